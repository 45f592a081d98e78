/*
 * Builds the landscape "Technical Review" Word report for a network assessment in a single pass
 * over the assessment database, the optional surveys and the optional external scan results. The
 * method sets the thread culture, styles the document and adds the cover and table of contents. It
 * then writes each section only when the custom report template includes it and, for most
 * data-driven sections, only when the matching rows exist. Section numbers live in a running
 * counter, and each domain gets its own numbered section whose sub-sections are numbered by a
 * per-domain counter. Page breaks go through the PageChunkManager, which may split the output into
 * several document chunks. Bookmark ids gathered in a shared dictionary let the first chunk's
 * links be rewritten after the last chunk is saved.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;

using NetworkDetectiveHelper;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util.CustomReports;
using System.Linq.Expressions;
using NetworkAssessment.IL8N;
using System.Windows.Forms.VisualStyles;


namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        #region Private_Methods
        /// <summary>
        /// Writes the whole report in one fixed order: cover, table of contents, discovery and
        /// summary, optional Azure, then either the scanned-endpoint block or the per-domain
        /// sections, then network-wide sections, and finally the survey-driven Additional sections.
        /// networkLargeFullDetail2Variables.customReportTemplate is read for nearly every section
        /// decision, so it has to hold the template before the call. A non-null
        /// userIdentificationWorksheet switches many sections from template text to fixed wording.
        /// openVasBuilder may be null, and then the external vulnerability section is skipped.
        /// Failures are logged, not thrown, so the caller sees a normal return either way.
        /// </summary>
        public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, OpenVasBuilder openVasBuilder, Survey.Model.Survey userIdentificationWorksheet, Stream outStream, String[] savedServices, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, Survey.Model.Survey applicationInventorySurvey, Survey.Model.Survey assetInventorySurvey, Survey.Model.Survey userAccessSurvey)
        {
            // Paired with the "End" trace at the bottom, which runs after the catch block, so both
            // marks are written even when generation fails and the error is only logged.
            Profiler.Trace("Start");
            //Create the bookmark dictionary and put it in networkLargeFullDetail2Variables for safekeeping
            networkLargeFullDetail2Variables.bookmarkidAndTargetDict = new Dictionary<string, string>();

            // Store the current culture so we can restore it when we return to the program, but specify an en-US culture
            // because there is a bug in the Independentsoft library that will throw an out of bounds memory exception when
            // building the SpeedTest table if the system locale uses the Persian calendar. 
            System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            // Copies the data's report style onto the shared variables object before anything
            // else. The later layout settings (landscape, header padding, report name) and the
            // header, footer and cover calls all go through this field, so it must be assigned
            // first.
            networkLargeFullDetail2Variables._reportStyle = data.reportStyle;
            // Stored in a class-level field rather than a local, so the value stays after this
            // call returns and is overwritten by the next report generation. It is set before any
            // section is written.
            alternateRowColor = networkLargeFullDetail2Variables._reportStyle.GetAlternateRowColor();
            // The user identification worksheet acts as a switch for the whole report: when it is
            // present, the Group Policy, Users, Service Accounts, Computers, Aging, Major
            // Applications, password and patch sections print fixed English sentences instead of
            // the template or localized text. Several table helpers also receive this flag.
            bool showGpsAndSchemaUpgradeHistory = (userIdentificationWorksheet != null);

            // The try block covers everything from the culture switch to the final chunk save. Any
            // exception skips the rest of the report and lands in the catch below, after which the
            // saved culture is restored.
            try
            {
                // A null or empty data.culture falls back to en-US. Any other value goes straight
                // to the CultureInfo constructor, which throws CultureNotFoundException for an
                // unknown name; that exception is caught below, so the report is abandoned and the
                // culture is restored.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                //==================//
                //   Build Report   //
                //==================//
                networkLargeFullDetail2Variables._reportStyle.IsLandscape = true;  // Yes, we're going to force landscape for this report
                // Both layout settings are changed before the page size, headers, footers and
                // cover table are built below, so those later calls see the landscape orientation
                // and the padding.
                networkLargeFullDetail2Variables._reportStyle.HeaderPadding = 151; // This bizarre header padding number will get us past the logo
                
                OfficeWordAPIUtil ow = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                // A new document with a single section is created here. Its margins come from the
                // shared OfficeWordAPIUtil.Margins and its page size from the landscape size of
                // the report style, so every page of this chunk is landscape.
                WordDocument wordDocument = new WordDocument();
                PageMargins pm = OfficeWordAPIUtil.Margins;
                Section s = new Section();
                s.PageMargins = pm;
                s.PageSize = networkLargeFullDetail2Variables._reportStyle.GetLandscapePageSize();
                // The configured section is attached as the body's section before any content is
                // added, so headers and footers set on the document below belong to this landscape
                // layout.
                wordDocument.Body.Section = s;
                // Replaces the document's whole style set, so it has to come before any call that
                // adds styles to the document, such as the list style on the next line. The
                // "Heading 1" and "Heading 2" names used for every section title below are
                // expected to come from this set.
                wordDocument.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(wordDocument);

                // The header and the cover use the same key, with the category value itself as the
                // fallback text. The report name and the header's report label have their own
                // keys, with English fallbacks in two different letter cases.
                string headerTitle = IL8NHelper._getstring(category, "S1", category);
                string headerTitleReportName = IL8NHelper._getstring(category, "S3", "TECHNICAL REVIEW");
                string coverTitle = IL8NHelper._getstring(category, "S1", category);
                string reportName = IL8NHelper._getstring(category, "S2", "Technical Review");
                // Headers and footers are set once here for the document being built. The last
                // argument is passed as an empty string.
                networkLargeFullDetail2Variables._reportStyle.SetHeadersAndFootersReportModernization(wordDocument, headerTitle, headerTitleReportName, reportStyle, theme, string.Empty);
                // The list holds the report name first and the cover title second. It is assigned
                // before AddCoverTable is called on the same style object, so the cover is built
                // with these two strings.
                networkLargeFullDetail2Variables._reportStyle.ReportName = new List<string> { reportName, coverTitle };
                networkLargeFullDetail2Variables._reportStyle.AddCoverTable(wordDocument);


                // The first break separates the cover from the table of contents. It goes through
                // the chunk manager like every other break in this method, so the document
                // variable is passed by ref and may be swapped for a new one. Later lines
                // therefore always use the variable, never a copy of it taken earlier.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);

                // The table of contents is written before any section exists. It gets the same
                // variables object that carries the bookmark dictionary created at the top of the
                // method, along with the data and the external scan builder.
                TableOfContent(ref wordDocument, data, openVasBuilder, networkLargeFullDetail2Variables);

                int sectionNumber = 3; //each section will increment this number by 1

                // check for domains - used to determine if additiona sections required
                bool hasDomains = false;
                // The domain list drives the rest of the layout. A null list skips every
                // per-domain and network-wide section through Local Accounts. An empty list skips
                // only the per-domain loop and still writes the network-wide sections.
                List<SqlDomain> domains = data.GetDomains();
                // hasDomains becomes true only when the list is non-null and holds at least one
                // entry. When it stays false, the "Scanned Endpoints" block below takes the place
                // of the per-domain computer and aging listings.
                if (data != null && domains != null)
                {
                    if (domains.Count > 0)
                    {
                        hasDomains = true;
                    }
                }

                // These counters decide later whether the password, patch, internet, speed-test
                // and internet-domain sections get a heading at all. The second argument of
                // GetCountFromTable is a condition on the table's rows, and an empty string counts
                // every row.
                int mbsaPasswordDataComputerCount = 0;
                int mbsaPatchDataComputerCount = 0;
                int windowsUpdatesDataComputerCount = 0;
                data.db.GetCountFromTable("mbsas", "", ref mbsaPasswordDataComputerCount);
                // Only rows whose updatesOutput is non-empty are counted. For example, with 10
                // mbsas rows of which 4 have updates output, the password count is 10 and the
                // patch count is 4.
                data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref mbsaPatchDataComputerCount);
                // A count is forced to zero when that MBSA output was not produced in English. The
                // section that depends on it then shows no heading unless another condition in
                // that section's test holds (for patches, Windows Update or Mac patch rows).
                if (!data.WasMBSAPasswordsRunInEnglish())
                {
                    mbsaPasswordDataComputerCount = 0;
                }
                if (!data.WasMBSAUpdatesRunInEnglish())
                {
                    mbsaPatchDataComputerCount = 0;
                }

                // The macPatches table is queried only when the Mac data tables exist, so a
                // database without them is never asked for that table. The count then stays at
                // zero.
                int macPatchDataComputerCount = 0;
                if (data.HasMacDataTables())
                {
                    data.db.GetCountFromTable("macPatches", "", ref macPatchDataComputerCount);
                }

                // The Windows Update row count is one of the four alternatives that can turn on
                // the Patch Summary section.
                data.db.GetCountFromTable("windowsUpdates", "", ref windowsUpdatesDataComputerCount);

                int internetAccessDataComputerCount = 0;
                // A zero internet access count suppresses the Internet Access heading and table
                // even when the template includes that section.
                data.db.GetCountFromTable("internetAccess", "", ref internetAccessDataComputerCount);

                int ndtDataComputerCount = 0;
                // This counts every speed-test row, errors included. The speed-test section later
                // counts the error-free rows separately to choose between the gauges and a "not
                // reachable" message.
                data.db.GetCountFromTable("ndts", "", ref ndtDataComputerCount);

                int externalDomainsDataComputerCount = 0;
                // A zero count here suppresses the Internet Domain section, whatever the template
                // says.
                data.db.GetCountFromTable("externalDomains", "", ref externalDomainsDataComputerCount);

                //==== Discovery Tasks and Assessment Summary ====

                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);

                // This id is compared against each section's template key before its trailing page
                // break. The section it names does not add a break after itself, so the document
                // does not end on a blank page. The final cleanup below also strips trailing
                // breaks.
                string customReportSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkLargeFullDetail2Variables.customReportTemplate);

                // Numbering of the visible top-level sections starts at 1 here. For example, with
                // both Discovery Tasks and Assessment Summary included, they become sections 1 and
                // 2, and the Azure helper or the first domain starts at 3.
                sectionNumber = 1;
                // When the domains table is empty, the Printers, Network Shares and Remote
                // Listening Ports sections switch to default wording that does not mention domain
                // or workgroup grouping.
                bool domainsTableIsEmpty = false;
                if (data != null)
                {
                    domainsTableIsEmpty = data.DomainsTableIsEmpty();
                }

                // Every optional section follows the same order: check the template, add the
                // bookmark, add the heading or table, advance the counter, then break the page
                // unless this is the last included section.
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    // The bookmark id comes from the localized resource, so the same localized
                    // string must be used wherever this bookmark is referenced.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S70", "DiscoveryTasks"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    // The section number is passed by value, and this method advances it
                    // afterwards. Writing the heading number is left to the table helper.
                    AddDiscoveryTasksTable(ref wordDocument, data, pcm, networkLargeFullDetail2Variables, sectionNumber);
                    ++sectionNumber;
                    if (!customReportSectionId.Equals("Discovery Tasks"))
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S73", "AssessmentSummary"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    // showGpsAndSchemaUpgradeHistory and openVasBuilder are passed on so the
                    // summary can reflect the worksheet mode and any external scan results.
                    AddAssessmentSummaryTable(ref wordDocument, data, openVasBuilder, showGpsAndSchemaUpgradeHistory, pcm, networkLargeFullDetail2Variables, sectionNumber);
                    ++sectionNumber;
                    if (!customReportSectionId.Equals("Assessment Summary"))
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                }

                // The Azure helper gets the counter by ref and advances it itself, so the sections
                // after it continue from wherever it stopped. It also receives the bookmark
                // dictionary directly, not the whole variables object.
                bool azureSectionExists = CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure");
                if (azureSectionExists)
                {
                    AzureSectionModernizedNonmodernizedSupported(ref wordDocument, reportStyle, pcm, data, savedServices, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, ref sectionNumber, customReportSectionId, networkLargeFullDetail2Variables.customReportTemplate, reportParameterCollection);
                }

                //==============================
                // ACTIVE DIRECTORY INFORMATION |
                //==============================
                if (!hasDomains)
                {
                    // Without domains, one "Scanned Endpoints" top-level section lists computers
                    // and server and workstation aging. Its heading, its three sub-sections and
                    // its breaks are written without checking the template for inclusion.
                    string endpointSectionTitle = IL8NHelper._getstring(category, "S495002", "Scanned Endpoints");
                    string endpointSectionText = IL8NHelper._getstring(category, "S495003", "This section and corresponding sub-sections contain a comprehensive view of the scanned endpoints.");

                    // Unlike most bookmarks in this method, the ids in this block are literal
                    // strings and are not localized.
                    OfficeWordAPIUtil.AddBookmark("ScannedEndpoints", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    //add main level header for this section
                    OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + " - " + endpointSectionTitle, "Heading 1");
                    // The intro text is added with the fifth flag set to true, unlike the
                    // sub-section texts below, which pass false.
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, endpointSectionText, HorizontalAlignmentType.Justify, false, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                    // Sub-section numbers restart at 1 for this block. For example, when it is
                    // section 3, its parts are numbered 3.1, 3.2 and 3.3.
                    int subSection = 1;

                    // This placeholder domain has id -1 and is marked as a workgroup. It stands in
                    // for a real domain so the computer and aging table helpers, which need a
                    // domain argument, can list every scanned endpoint.
                    SqlDomain computerHolderDomain = new SqlDomain() { id = -1, IsWorkgroup = true, Name = "No Domain" };

                    //add a new heading for the active directory computers list
                    OfficeWordAPIUtil.AddBookmark("ScannedEndpointsComputerEndpoints", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    string computerServerWorkstationSectionTitle = IL8NHelper._getstring(category, "S495004", "Computer Endpoints");
                    string computerServerWorkstationSectionText = IL8NHelper._getstring(category, "S495005", "This section contains a listing of all computers from scanned endpoints. Computers which have not logged in for over 30 days are highlighted in red.");
                    // The heading joins the two counters with a dot. For example, section 3 and
                    // subSection 1 give "3.1 - Computer Endpoints", and the counter then moves to
                    // 2 for the next part.
                    OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + computerServerWorkstationSectionTitle, "Heading 2");
                    subSection++;
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, computerServerWorkstationSectionText, HorizontalAlignmentType.Justify, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    // The same computer table helper is used by the per-domain Computers section,
                    // here with the placeholder domain. The final false argument matches that
                    // call.
                    AddComputersActiveInactiveTables(ref wordDocument, data, computerHolderDomain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm, false);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);

                    bool moreThanZeroComputers = true;
                    if (moreThanZeroComputers)
                    {

                        // These aging sub-sections are not checked against the template for
                        // inclusion. GetSectionTitleAndText still fills the title and text from
                        // the template's "Server Aging" entry or the localized defaults.
                        OfficeWordAPIUtil.AddBookmark("ScannedEndpointsServerAging", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        string serverSectionTitle = "";
                        string serverSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref serverSectionTitle, ref serverSectionText, "Server Aging", IL8NHelper._getstring(category, "S25", "Server Aging"), IL8NHelper._getstring(category, "S97", "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));

                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + serverSectionTitle, "Heading 2");
                        subSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, serverSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The placeholder domain is passed so the aging table covers the scanned
                        // endpoints rather than a single real domain.
                        AddServerAgingTable(ref wordDocument, data, computerHolderDomain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm);
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);


                        OfficeWordAPIUtil.AddBookmark("ScannedEndpointsWorkstationAging", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        string workstationSectionTitle = "";
                        string workstationSectionText = "";
                        // The Workstation Aging key and defaults are the same ones the per-domain
                        // Workstation Aging section uses further down, so a template customisation
                        // appears in both places.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref workstationSectionTitle, ref workstationSectionText, "Workstation Aging", IL8NHelper._getstring(category, "S27", "Workstation Aging"), IL8NHelper._getstring(category, "S99", "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));

                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + workstationSectionTitle, "Heading 2");
                        subSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, workstationSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The block ends with a page break after each of its three tables, so the
                        // next top-level section starts on a new page.
                        AddWorkstationAgingTable(ref wordDocument, data, computerHolderDomain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm);
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    // The counter advances once for the whole Scanned Endpoints block, after all
                    // of its sub-sections.
                    ++sectionNumber;
                }


                // With a non-null list the loop runs once per domain or workgroup, even when
                // hasDomains is false because the list is empty. The network-wide sections after
                // the loop also sit inside this null check.
                if (domains != null)
                {
                    // This zero-based index is appended to the "Domain" prefix of each sub-section
                    // bookmark, so ids stay unique across domains. For example, the second
                    // domain's controllers bookmark is "Domain1DC" with the default strings.
                    int currentDomainIdx = 0;
                    foreach (SqlDomain domain in domains)
                    {
                        //add a bookmark for this domain and corresponding FSMO

                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString(), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);

                        //add a section header for this domain/workgroup
                        if (domain.IsWorkgroup)
                        {
                            // The template key for workgroups includes the trailing colon,
                            // "Workgroup:", and has to match that spelling exactly.
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:"))
                            {
                                string workgroupSectionTitle = "";
                                string workgroupSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref workgroupSectionTitle, ref workgroupSectionText, "Workgroup:", IL8NHelper._getstring(category, "S71", "Workgroup:"), IL8NHelper._getstring(category, "S77", "This section and corresponding sub-sections contain a comprehensive view of the workgroup."));

                                // The title and the upper-cased name are joined with a space. For
                                // example, for section 4 and a workgroup named corp with the
                                // default title, the heading is "4 - Workgroup: CORP".
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + " - " + workgroupSectionTitle + " " + domain.name.ToUpper(), "Heading 1");
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, workgroupSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                        }
                        else
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                            {
                                string domainSectionTitle = "";
                                string domainSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref domainSectionTitle, ref domainSectionText, "Domain", IL8NHelper._getstring(category, "S7", "Domain"), IL8NHelper._getstring(category, "S78", "This section and corresponding sub-sections contain a comprehensive view of the domain."));

                                // Trimming any trailing colons and then adding ": " leaves exactly
                                // one colon. Both a default title of "Domain" and a custom title
                                // of "Domain:" give "4 - Domain: CORP".
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + " - " + domainSectionTitle.TrimEnd(':') + ": " + domain.name.ToUpper(), "Heading 1");
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, domainSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                        }

                        // sub-section number
                        int subSection = 1;

                        // Domain controllers, FSMO roles, organizational units and group policy
                        // objects are written only for real domains. Workgroup entries skip
                        // straight to Users.
                        if (!domain.IsWorkgroup)
                        {

                            // DOMAIN CONTROLLERS
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers"))
                            {
                                string domainControllerSectionTitle = "";
                                string domainControllerSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref domainControllerSectionTitle, ref domainControllerSectionText, "Domain Controllers", IL8NHelper._getstring(category, "S10", "Domain Controllers"), IL8NHelper._getstring(category, "S80", "This section contains a listing of all domain controllers and their corresponding status."));

                                // Unlike the other domain sub-sections, the controllers part adds
                                // an empty paragraph before its bookmark, separating it from the
                                // domain's intro text.
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S9", "DC"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + domainControllerSectionTitle, "Heading 2");
                                subSection++;
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, domainControllerSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                // The controllers table is built for this domain only, from the
                                // data and the domain passed in.
                                AddDomainControllersTable(ref wordDocument, data, domain, pcm);
                                if (!customReportSectionId.Equals("Domain Controllers"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }


                            //==============//
                            // FSMO Roles   |
                            //==============//
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                            {
                                string fsmoSectionTitle = "";
                                string fsmoSectionText = "";
                                // The default FSMO title and text come from the localized
                                // resources. The template may override either one.
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref fsmoSectionTitle, ref fsmoSectionText, "FSMO Roles", IL8NHelper._getstring(category, "S12", "FSMO Roles"), IL8NHelper._getstring(category, "S82", "This section contains a listing of all FSMO (Flexible Single Master Operation) roles, which are needed to operate a Windows domain."));

                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S11", "FSMO"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + fsmoSectionTitle, "Heading 2");
                                subSection++;
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, fsmoSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                // The FSMO table gets the same arguments as the controllers table.
                                // The break after it follows the same last-section rule.
                                AddFsmoRolesTable(ref wordDocument, data, domain, pcm);
                                if (!customReportSectionId.Equals("FSMO Roles"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }


                            //=================//
                            // Organizational  |
                            // Units           |
                            //=================//
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units"))
                            {
                                string ouSectionTitle = "";
                                string ouSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref ouSectionTitle, ref ouSectionText, "Organizational Units", IL8NHelper._getstring(category, "S14", "Organizational Units"), IL8NHelper._getstring(category, "S84", "This section contains a hierarchical view of all organizational units from within Active Directory."));

                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S13", "OU"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + ouSectionTitle, "Heading 2");
                                subSection++;

                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                // Inside this branch for real domains, only an empty domain name
                                // reaches the "no organizational units" message. A named domain
                                // gets the section text and the OU hierarchy.
                                if (domain.IsWorkgroup || domain.name == "")
                                {
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, IL8NHelper._getstring(category, "S594", "Workgroup networks do not have organizational units."), HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, ouSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    // The OU list is produced by the shared compliance helper with
                                    // the NA module value, not by a method of this class.
                                    ComplianceHelper.AddOuList(wordDocument, data, domain, Survey.Model.Survey.InFormModule.NA);
                                }
                                if (!customReportSectionId.Equals("Organizational Units"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }


                            //========================//
                            // Group Policy Objects   |
                            //========================//
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects"))
                            {
                                string gpoSectionTitle = "";
                                string gpoSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref gpoSectionTitle, ref gpoSectionText, "Group Policy Objects", IL8NHelper._getstring(category, "S16", "Group Policy Objects"), IL8NHelper._getstring(category, "S86", "This section contains a hierarchical view of all group policy objects from within Active Directory. Policies highlighted in green represent enabled policies."));

                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S15", "GP"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + gpoSectionTitle, "Heading 2");
                                subSection++;

                                // The same empty-name test as the OU section decides whether a "no
                                // group policies" message replaces the policy list.
                                if (domain.IsWorkgroup || domain.name == "")
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, IL8NHelper._getstring(category, "S595", "Workgroup networks do not have group policies."), HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                }
                                else
                                {
                                    // In worksheet mode the policy text is a fixed English
                                    // sentence, without the note about green highlighting that the
                                    // default localized text carries.
                                    if (showGpsAndSchemaUpgradeHistory)
                                    {
                                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                        OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains a hierarchical view of all group policy objects from within Active Directory. ", HorizontalAlignmentType.Justify, false, false, false);
                                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    }
                                    else
                                    {
                                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, gpoSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    }

                                    // The flag is passed on, so the policy list can change its own
                                    // content in worksheet mode as well.
                                    AddGroupPolicyList(ref wordDocument, data, domain, showGpsAndSchemaUpgradeHistory);
                                }
                                if (!customReportSectionId.Equals("Group Policy Objects"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }
                        }

                        // USERS
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                        {
                            // Only the title is taken from the template here. The body text is
                            // chosen further down, depending on worksheet mode and on whether the
                            // template text was changed.
                            string userSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users", IL8NHelper._getstring(category, "S17", "Users"));
                            // The bookmark suffix reuses the localized "Users" string, which is
                            // also the default section title, so both follow the same translation.
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S17", "Users"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + userSectionTitle, "Heading 2");
                                subSection++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + userSectionTitle, "Heading 2");
                                subSection++;
                            }

                            // The compromised-credential paragraph is built in advance but added
                            // to the body only in the non-worksheet branches below. Worksheet mode
                            // never shows it.
                            var paragraphdw = new Paragraph();

                            // The notice is assembled only when the data has the table that
                            // HasDwidOrIdAgentTable checks for. Otherwise the paragraph stays
                            // empty and is never added.
                            if (data.HasDwidOrIdAgentTable())
                            {
                                var dwid1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S589", "Accounts where compromised credentials were found using "));
                                // The service name run is passed true as its last flag, unlike the
                                // plain text runs around it.
                                var dwid2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S590", "Dark Web ID"), false, false, true);

                                var dwid3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S591", " after the most recent password change have their Password Last Set dates highlighted in "));

                                // "RED" is followed by a period and coloured red, matching the
                                // highlight used for these dates in the users table.
                                var dwidRed = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S483", "RED") + ".", colorName: "red");

                                paragraphdw.Add(dwid1);
                                paragraphdw.Add(dwid2);
                                paragraphdw.Add(dwid3);
                                paragraphdw.Add(dwidRed);

                                // When the check reports a hundred live-search rows, an extra
                                // sentence explains that such searches return only the most recent
                                // 100 compromises.
                                var moreThan100 = data.HasDarkWebZeroCompromiseObjectHasHundredLivesearchObjectRows();
                                if (moreThan100)
                                {
                                    var dwid4 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S592", "Non-monitored domains in Dark Web ID utilize Live Search which only return the most recent 100 compromises."));
                                    paragraphdw.Add(dwid4);
                                }
                            }

                            // Worksheet mode prints one fixed localized sentence and skips both
                            // the template text and the highlight legend.
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraph(wordDocument, IL8NHelper._getstring(category, "S498", "This section contains a list of accounts with information on each account."), HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                            else
                            {
                                // Custom template text replaces the whole multi-run legend. The
                                // credential notice follows it only when the custom text is
                                // non-empty, so blank custom text shows neither.
                                bool textHasChanged = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Users");
                                if (textHasChanged)
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    // The section's original text is passed as the fallback to
                                    // GetCustomOrOriginalSectionText, after
                                    // SectionTextCustomDifferent has already reported that the
                                    // template text differs.
                                    string customSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Users", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Users").SectionOriginalText);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, customSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                    if (data.HasDwidOrIdAgentTable())
                                    {
                                        if (!string.IsNullOrEmpty(customSectionText))
                                        {
                                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                            wordDocument.Body.Add(paragraphdw);
                                        }
                                    }
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    // The default legend is one paragraph of six runs: plain
                                    // sentences, each followed by a red or red-bold colour name,
                                    // explaining the inactive, never-expiring and expired password
                                    // highlights.
                                    Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S480", "This section contains a list of accounts with information on each account. Disabled accounts are highlighted in gray. Inactive users, defined as those that have not logged in 30 days, are highlighted in the Last Login column in") + " ");
                                    Run r2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S481", "RED BOLD") + ". ", colorName: "red", isBold: true);

                                    Run r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S482", "Accounts where passwords are set to never expire are highlighted in the Password Expires column in") + " ");
                                    Run r4 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S483", "RED") + ". ", colorName: "red");

                                    Run r5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S484", "Users with passwords that have expired are indicated in the Password Expires column in") + " ");
                                    Run r6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S481", "RED BOLD") + ". ", colorName: "red", isBold: true);

                                    Paragraph text1 = new Paragraph();
                                    text1.Add(r1);
                                    text1.Add(r2);
                                    text1.Add(r3);
                                    text1.Add(r4);
                                    text1.Add(r5);
                                    text1.Add(r6);

                                    // The legend is added to the body directly, not through a
                                    // helper, because it mixes plain and coloured runs.
                                    wordDocument.Body.Add(text1);

                                    // Without custom text, the credential notice follows the
                                    // legend whenever the table exists, with an empty paragraph
                                    // between them.
                                    if (data.HasDwidOrIdAgentTable())
                                    {
                                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                        wordDocument.Body.Add(paragraphdw);
                                    }
                                }
                                // This trailing empty paragraph is added for both the custom and
                                // the default text, but not in worksheet mode, which adds its own
                                // spacing.
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }

                            // Workgroups get a separate users table. Domains use the active and
                            // inactive tables, with the service-account flag false and the
                            // worksheet passed along.
                            if (domain.IsWorkgroup)
                            {
                                AddWorkgroupUsersTable(ref wordDocument, data, domain, pcm);
                            }
                            else
                            {
                                AddUsersActiveInactiveTables(ref wordDocument, data, domain, false, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);
                            }
                            // Like the other sub-sections, Users ends with a page break unless it
                            // is the last included section.
                            if (!customReportSectionId.Equals("Users"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }


                        //=================//
                        //Service accounts //
                        //=================//
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts"))
                        {
                            String serviceSectionTitle = "";
                            String serviceSectionText = "";
                            // The service account title and text come from the template's "Service
                            // Accounts" entry, with localized defaults.
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref serviceSectionTitle, ref serviceSectionText, "Service Accounts", IL8NHelper._getstring(category, "S19", "Service Accounts"), IL8NHelper._getstring(category, "S479", "This section contains a list of service accounts with information on each account."));


                            // The bookmark is added before the heading, as in the other
                            // sub-sections, so a link lands at the start of the heading.
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S18", "SA"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + serviceSectionTitle, "Heading 2");
                                subSection++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + serviceSectionTitle, "Heading 2");
                                subSection++;
                            }

                            // Worksheet mode uses a fixed English sentence. Otherwise the template
                            // text or the localized default is printed.
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains a list of service accounts with information on each account.", HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, serviceSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }

                            // The same users table helper is called with the service-account flag
                            // set to true, so it lists service accounts instead of regular users.
                            AddUsersActiveInactiveTables(ref wordDocument, data, domain, true, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables);
                            if (!customReportSectionId.Equals("Service Accounts"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }



                        //====================//
                        // Security Groups    |
                        //====================//


                        //dont have endpoint visibility into this.
                        if (!domain.IsWorkgroup)
                        {

                            // Security groups are listed only for real domains. Their table comes
                            // from the shared compliance helper with the NA module value.
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups"))
                            {
                                string sgSectionTitle = "";
                                string sgSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sgSectionTitle, ref sgSectionText, "Security Groups", IL8NHelper._getstring(category, "S21", "Security Groups"), IL8NHelper._getstring(category, "S93", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));
                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S20", "SG"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + sgSectionTitle, "Heading 2");
                                subSection++;

                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                // The section text goes directly before the table, without the
                                // trailing empty paragraph that other sub-sections add.
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, sgSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                ComplianceHelper.AddSecurityGroupsTable(ref wordDocument, data, domain, Survey.Model.Survey.InFormModule.NA, pcm);
                                if (!customReportSectionId.Equals("Security Groups"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }
                        }


                        //========================//
                        // Computers              |
                        //========================//



                        bool computersInWorkgroupSectionExists = CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup");
                        bool activeComputersSectionExists = CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers");
                        if (activeComputersSectionExists || computersInWorkgroupSectionExists)
                        {
                            // One bookmark id serves both the workgroup and the domain variant of
                            // the computers part.
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S22", "Computers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);

                            //add a new section header for this domain's computers
                            if (domain.IsWorkgroup)
                            {
                                // The workgroup variant reads the "Computers in Workgroup" entry
                                // for its title and text, with localized defaults.
                                String compInWorkgroupSectionTitle = "";
                                String compInWorkgroupSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref compInWorkgroupSectionTitle, ref compInWorkgroupSectionText, "Computers in Workgroup", IL8NHelper._getstring(category, "S74", "Computers in Workgroup"), IL8NHelper._getstring(category, "S75", "This section contains a listing of all computers from Workgroup. Computers which have not logged in for over 30 days are marked as Inactive Computers and highlighted in red."));

                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + compInWorkgroupSectionTitle, "Heading 2");
                                subSection++;
                                // In worksheet mode, the workgroup computers text sits between two
                                // chunkable page breaks rather than empty paragraphs, so it
                                // appears on a page of its own.
                                if (showGpsAndSchemaUpgradeHistory)
                                {
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                                    OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains a listing of all computers from Workgroup. ", HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, compInWorkgroupSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                }
                            }
                            else
                            {
                                String compInActiveDirectorySectionTitle = "";
                                String compInActiveDirectorySectionText = "";
                                // The domain variant uses the "Active Directory Computers" entry.
                                // Its default text also mentions gray highlighting for disabled
                                // computers.
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref compInActiveDirectorySectionTitle, ref compInActiveDirectorySectionText, "Active Directory Computers", IL8NHelper._getstring(category, "S494", "Active Directory Computers"), IL8NHelper._getstring(category, "S461", "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers and highlighted in red. Disabled computers are highlighted in gray."));

                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + compInActiveDirectorySectionTitle, "Heading 2");
                                subSection++;
                                if (showGpsAndSchemaUpgradeHistory)
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    // The worksheet-mode sentence leaves out the red and gray
                                    // highlight notes that the default text includes.
                                    OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers.", HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, compInActiveDirectorySectionText, HorizontalAlignmentType.Justify, false, false, false);
                                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                }
                            }

                            // The same computer table helper as the Scanned Endpoints block is
                            // called, here with the real domain, the worksheet flag and false as
                            // its last argument.
                            AddComputersActiveInactiveTables(ref wordDocument, data, domain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm, false);

                            // The page break is skipped when either computers key is the last
                            // included section, since one block stands for both variants.
                            if (!customReportSectionId.Equals("Active Directory Computers") && !customReportSectionId.Equals("Computers in Workgroup"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }


                        //==================//
                        // Server Aging     |
                        //==================//
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                        {
                            string serverAgeSectionTitle = "";
                            string serverAgeSectionText = "";
                            // The aging sub-sections use the same keys and defaults as the Scanned
                            // Endpoints block, so a template edit changes both.
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref serverAgeSectionTitle, ref serverAgeSectionText, "Server Aging", IL8NHelper._getstring(category, "S25", "Server Aging"), IL8NHelper._getstring(category, "S97", "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));

                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S24", "ServerAging"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + serverAgeSectionTitle, "Heading 2");
                                subSection++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + serverAgeSectionTitle, "Heading 2");
                                subSection++;
                            }
                            // The worksheet-mode sentence leaves out the red and bold highlight
                            // note of the default text.
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraph(wordDocument, "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, serverAgeSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            }
                            // The aging table gets this domain, not the placeholder, so it lists
                            // only this domain's servers.
                            AddServerAgingTable(ref wordDocument, data, domain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm);
                            if (!customReportSectionId.Equals("Server Aging"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }



                        //==================//
                        // Workstation Aging|
                        //==================//
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                        {
                            string workstationAgeSectionTitle = "";
                            string workstationAgeSectionText = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref workstationAgeSectionTitle, ref workstationAgeSectionText, "Workstation Aging", IL8NHelper._getstring(category, "S27", "Workstation Aging"), IL8NHelper._getstring(category, "S99", "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));

                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + IL8NHelper._getstring(category, "S26", "WorkstationAging"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + workstationAgeSectionTitle, "Heading 2");
                                subSection++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + workstationAgeSectionTitle, "Heading 2");
                                subSection++;
                            }
                            // Workstation Aging adds its empty paragraph before choosing the text,
                            // so both modes share the same spacing, unlike Server Aging, which
                            // adds it in each branch.
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                OfficeWordAPIUtil.AddParagraph(wordDocument, "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", HorizontalAlignmentType.Justify, false, false, false);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, workstationAgeSectionText, HorizontalAlignmentType.Justify, false, false, false);
                            }

                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            // The workstation aging table follows the same pattern as the server
                            // aging table, for this domain.
                            AddWorkstationAgingTable(ref wordDocument, data, domain, showGpsAndSchemaUpgradeHistory, reportStyle, pcm);
                            if (!customReportSectionId.Equals("Workstation Aging"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }


                        //==============================
                        // ACTIVE DIRECTORY DNS
                        //==============================
                        if (!domain.IsWorkgroup)
                        {

                            //===========================================
                            // DOMAIN DNS
                            //===========================================
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                            {
                                string dnsSectionTitle = "";
                                string dnsSectionText = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref dnsSectionTitle, ref dnsSectionText, "Domain DNS", IL8NHelper._getstring(category, "S29", "Domain DNS"), IL8NHelper._getstring(category, "S102", "This section contains a listing of all IP addresses and hostnames from DNS, with conflicting entries highlighted in red."));
                                // The "DNS" suffix of this bookmark is a literal, not localized,
                                // unlike the other suffixes in the loop.
                                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + currentDomainIdx.ToString() + "DNS", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                                OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + subSection.ToString() + " - " + dnsSectionTitle, "Heading 2");
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                                // The section text is handed to the DNS table helper instead of
                                // being printed here, and subSection is not advanced, since DNS is
                                // the domain's last sub-section.
                                AddDnsTable(ref wordDocument, data, domain, showGpsAndSchemaUpgradeHistory, pcm, dnsSectionText);
                                if (!customReportSectionId.Equals("Domain DNS"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }
                        }
                        // Both counters advance at the end of each iteration. The next domain gets
                        // the next section number even when the template excluded every part of
                        // this one, which still left its bookmark in the document.
                        ++sectionNumber;
                        currentDomainIdx++;
                    }


                    //===========================================
                    // NON ACTIVE DIRECTORY DEVICES
                    //===========================================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
                    {
                        string adDevicesSectionTitle = "";
                        string adDevicesSectionText = "";
                        // Non A/D devices form a top-level section after all domains, with a
                        // default text about devices outside any domain or workgroup.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref adDevicesSectionTitle, ref adDevicesSectionText, "Non A/D Devices", IL8NHelper._getstring(category, "S33", "Non A/D Devices"), IL8NHelper._getstring(category, "S79", "This section contains a listing of all devices which were not joined to a domain or workgroup."));
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S32", "NonAdDevices"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        // The post-increment prints the current number and then advances it. For
                        // example, with sectionNumber at 5, the heading reads "5 - Non A/D
                        // Devices" and the next section gets 6.
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + adDevicesSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, adDevicesSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        // The helper returns the table it added, so the code below can check
                        // whether any device rows were written.
                        Table adDevicesTable = ComplianceHelper.AddNonActiveDirectoryServersTable(ref wordDocument, data, Survey.Model.Survey.InFormModule.NA, pcm, true);

                        // With at least one row, a footnote explains the asterisk on devices
                        // scanned more than once. An empty table is followed by a localized "none
                        // discovered" message instead.
                        if (OfficeWordAPIUtil.TableHasAtLeastOneRow(adDevicesTable))
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                            OfficeWordAPIUtil.AddParagraph(wordDocument, "* Indicates that the device was scanned more than one time during the network scanning process.", HorizontalAlignmentType.Justify, false, false, false);
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                            OfficeWordAPIUtil.AddParagraph(wordDocument, IL8NHelper._getstring(category, "S495009", "No Non A/D Devices were discovered."), HorizontalAlignmentType.Justify, false, true, false);
                        }

                        // The trailing break follows the last-section rule with the "Non A/D
                        // Devices" key.
                        if (!customReportSectionId.Equals("Non A/D Devices"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    // This flag records whether any part of the server group was written. It
                    // decides the single page break after the group, including parts added by the
                    // two Linux helpers, which receive it by ref.
                    bool displayedSSDHeading = false;
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
                    {
                        displayedSSDHeading = true;
                        string ssdHeading = "";
                        string ssdSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref ssdHeading, ref ssdSectionText, "Servers", IL8NHelper._getstring(category, "S34", "Servers"), IL8NHelper._getstring(category, "S81", "This section and corresponding sub-sections contain a comprehensive listing of servers by type, which are then categorized by domain or workgroup membership."));
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S34", "Servers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        // The group heading uses sectionNumber without advancing it. Its
                        // sub-sections take the same number with their own counter, and the number
                        // advances only after the whole group.
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + " - " + ssdHeading, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, ssdSectionText, HorizontalAlignmentType.Justify, false, false, false);
                    }

                    // The server sub-section counter starts at 1 whether or not the group heading
                    // was written. For example, with sectionNumber 6, the first included server
                    // type is numbered 6.1.
                    int serverSubSection = 1;
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers"))
                    {
                        displayedSSDHeading = true;
                        string sqlSectionTitle = "";
                        string sqlSectionText = "";
                        // Unlike the top-level sections, the server sub-sections pass an empty
                        // default text, so their heading and table have no intro unless the
                        // template supplies one.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sqlSectionTitle, ref sqlSectionText, "MS SQL Servers", IL8NHelper._getstring(category, "S36", "MS SQL Servers"), "");
                        // Two empty paragraphs separate each server sub-section from the previous
                        // content, since no page break is added between them.
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S35", "MsSqlServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + sqlSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, sqlSectionText);

                        // The SQL server listing is written by a method of this class from the
                        // data alone.
                        AddSqlServersSection(ref wordDocument, data, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
                    {
                        displayedSSDHeading = true;
                        string websitesSectionTitle = "";
                        string websitesSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref websitesSectionTitle, ref websitesSectionText, "Web Servers", IL8NHelper._getstring(category, "S38", "Web Servers"), "");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S37", "WebServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + websitesSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, websitesSectionText);

                        // The web server listing follows the same pattern as the SQL server part:
                        // heading, optional text, then the helper's tables.
                        AddWebServersSection(ref wordDocument, data, pcm);
                    }


                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
                    {
                        displayedSSDHeading = true;
                        string timeServerSectionTitle = "";
                        string timeServerSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref timeServerSectionTitle, ref timeServerSectionText, "Time Servers", IL8NHelper._getstring(category, "S40", "Time Servers"), "");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S39", "TimeServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + timeServerSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, timeServerSectionText);
                        // Time servers are listed by the shared compliance helper with the NA
                        // module and two boolean options, true and false.
                        ComplianceHelper.AddTimeServersSection(ref wordDocument, data, Survey.Model.Survey.InFormModule.NA, pcm, true, false);
                    }


                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
                    {
                        displayedSSDHeading = true;
                        string exchangeServerSectionTitle = "";
                        string exchangeServerSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref exchangeServerSectionTitle, ref exchangeServerSectionText, "Exchange Servers", IL8NHelper._getstring(category, "S42", "Exchange Servers"), "");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S41", "ExchangeServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + exchangeServerSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, exchangeServerSectionText);
                        // The Exchange server listing comes from a method of this class.
                        AddExchangeServersSection(ref wordDocument, data, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
                    {
                        displayedSSDHeading = true;
                        string dhcpSectionTitle = "";
                        string dhcpSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref dhcpSectionTitle, ref dhcpSectionText, "DHCP Servers", IL8NHelper._getstring(category, "S44", "DHCP Servers"), "");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S43", "DHCPServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + dhcpSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, dhcpSectionText);

                        // The DHCP server listing comes from a method of this class.
                        AddDhcpServersSection(ref wordDocument, data, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
                    {
                        displayedSSDHeading = true;
                        string hyperVSectionTitle = "";
                        string hyperVSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref hyperVSectionTitle, ref hyperVSectionText, "Hyper-V Servers", IL8NHelper._getstring(category, "S46", "Hyper-V Servers"), "");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S45", "HyperVServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + hyperVSectionTitle, "Heading 2");
                        serverSubSection++;
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, hyperVSectionText);
                        // The Hyper-V server listing comes from a method of this class, with the
                        // same heading and numbering pattern as the other server types.
                        AddHyperVServersSection(ref wordDocument, data, pcm);
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                    {
                        displayedSSDHeading = true;
                        string vmwareSectionTitle = "";
                        string vmwareSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref vmwareSectionTitle, ref vmwareSectionText, "VMware Servers", IL8NHelper._getstring(category, "S475", "VMware Servers"), "");
                        // This part needs both the template entry and the data check. Without the
                        // data, no heading is written and the sub-section number is not used.
                        if (data.HaveVMwareData())
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S474", "VMwareServers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + vmwareSectionTitle, "Heading 2");
                            serverSubSection++;
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, vmwareSectionText);
                            AddVMwareServersSection(ref wordDocument, data, pcm);
                        }
                    }

                    // The Mac database server part depends only on the Mac data tables being
                    // present, not on the template. Its bookmark is a literal id.
                    if (data.HasMacDataTables())
                    {
                        displayedSSDHeading = true;
                        string macOSDBServerSectionTitle = IL8NHelper._getstring(category, "S638", "MacOS Database Servers");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 2);
                        OfficeWordAPIUtil.AddBookmark("MacDatabaseServers", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber.ToString() + "." + serverSubSection.ToString() + " - " + macOSDBServerSectionTitle, "Heading 2");
                        serverSubSection++;
                        AddMacDatabaseServerSection(ref wordDocument, data, pcm);
                    }

                    // Both Linux server helpers get the flag and the sub-section counter by ref,
                    // so they can mark the group as written and continue its numbering. For
                    // example, after 6.1 and 6.2 the Linux part would be 6.3.
                    GenerateSectionLinuxDatabaseServers(ref wordDocument, data, pcm, ref displayedSSDHeading, networkLargeFullDetail2Variables, sectionNumber, ref serverSubSection);


                    GenerateSectionLinuxMailServers(ref wordDocument, data, pcm, ref displayedSSDHeading, networkLargeFullDetail2Variables, sectionNumber, ref serverSubSection);

                    // A single page break closes the whole server group when anything in it was
                    // written.
                    if (displayedSSDHeading)
                    {
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    // The counter moves past the number the server group used, ready for Printers.
                    ++sectionNumber;
                    //==============================
                    // PRINTERS                     |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
                    {
                        string printersSectionTitle = "";
                        string printersSectionText = "";
                        string defaultPrinterSectionText = IL8NHelper._getstring(category, "S83", "This section contains a listing of all printers categorized by a combination of domain or workgroup membership and method of access. Alerts for SNMP-enabled printers are also displayed in red.");
                        // With an empty domains table, the default printer text leaves out the
                        // domain or workgroup grouping. Custom template text still takes priority
                        // over either default.
                        if (domainsTableIsEmpty)
                        {
                            defaultPrinterSectionText = IL8NHelper._getstring(category, "S495006", "This section contains a listing of all printers detected and categorized by method of access. Alerts for SNMP-enabled printers are also displayed in red.");
                        }
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref printersSectionTitle, ref printersSectionText, "Printers", IL8NHelper._getstring(category, "S47", "Printers"), defaultPrinterSectionText);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S47", "Printers"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        // The post-increment gives Printers the current number and advances the
                        // counter for the next section.
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + printersSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, printersSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The printers helper gets the default body and table font sizes
                        // explicitly.
                        AddPrintersSection(ref wordDocument, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize, pcm);
                        if (!customReportSectionId.Equals("Printers"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    //==============================
                    // NETWORK SHARES                     |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
                    {
                        string networkSharesSectionTitle = "";
                        string networkSharesSectionText = "";
                        string defaultNetworkShareSectionText = IL8NHelper._getstring(category, "S85", "This section contains a listing of all network shares categorized first by domain or workgroup membership, and then by machine.");
                        if (domainsTableIsEmpty)
                        {
                            // Network Shares uses the same empty-domains switch for its default
                            // text as Printers.
                            defaultNetworkShareSectionText = IL8NHelper._getstring(category, "S495007", "This section contains a listing of all network shares detected, and then by machine.");
                        }
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref networkSharesSectionTitle, ref networkSharesSectionText, "Network Shares", IL8NHelper._getstring(category, "S49", "Network Shares"), defaultNetworkShareSectionText);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S48", "NetworkShares"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + networkSharesSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, networkSharesSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The shares listing comes first. The Linux filesystem details follow it
                        // inside the same section when the Linux data tables exist.
                        AddNetworkSharesSection(ref wordDocument, data, pcm);

                        // Since we're already in that section, lets add the Linux Filesystem Implementation details here
                        if (data.HasLinuxDataTables())
                        {
                            // The Linux filesystem details come from the static helper of the
                            // NetworkLargeFullDetail2 report, and share this document and chunk
                            // manager.
                            NetworkAssessmentReports.NetworkLargeFullDetail2.AddNetworkFileSystemSectionToDocument(ref wordDocument, data, pcm);
                        }

                        if (!customReportSectionId.Equals("Network Shares"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    //==============================
                    // Major Applications           |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
                    {
                        // Only the title is read from the template here. The text depends on
                        // worksheet mode and on whether the template text was changed.
                        string applicationSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", IL8NHelper._getstring(category, "S51", "Major Applications"));
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S50", "MajorApplications"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + applicationSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);

                        // Worksheet mode prints the first sentence only, without the gray
                        // highlight explanation.
                        if (showGpsAndSchemaUpgradeHistory)
                        {
                            OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.", HorizontalAlignmentType.Justify, false, false, false);
                        }
                        else
                        {
                            bool textHasChanged = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications");
                            if (textHasChanged)
                            {
                                string customSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications").SectionOriginalText);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, customSectionText, HorizontalAlignmentType.Justify, false, false, false);
                            }
                            else
                            {
                                // The default text joins two localized sentences with spaces. It
                                // ends just before the word "highlighted", which gets its own run
                                // so it can be shaded.
                                Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S118", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.") + " " + IL8NHelper._getstring(category, "S119", "Applications that appear on more than three computers are") + " ");
                                Run r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S87", "highlighted"));
                                // The light gray highlight on this run matches the gray shading
                                // the major applications table uses for applications on more than
                                // three computers.
                                r2.HighlightColor = HighlightColor.LightGray;
                                Run r3 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S120", "in gray for easy recognition."));

                                Paragraph text1 = new Paragraph();
                                text1.Add(r1);
                                text1.Add(r2);
                                text1.Add(r3);
                                // AfterLines is set to zero so no extra space follows the
                                // paragraph before the table.
                                text1.Spacing = new Spacing() { AfterLines = 0 };
                                wordDocument.Body.Add(text1);
                            }
                        }

                        // The major applications table is built with the CM2 module value, while
                        // the other shared compliance helpers in this method get NA.
                        ComplianceHelper.AddMajorAppsSection(ref wordDocument, data, showGpsAndSchemaUpgradeHistory, Survey.Model.Survey.InFormModule.CM2, pcm, true, false);
                        if (!customReportSectionId.Equals("Major Applications"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    //==============================
                    // System Password Assessment   |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
                    {
                        string mbsaSectionTitle = "";
                        string mbsaSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref mbsaSectionTitle, ref mbsaSectionText, "System Password Strength Assessment", IL8NHelper._getstring(category, "S53", "System Password Strength Assessment"), IL8NHelper._getstring(category, "S122", "This section contains password strength analysis in order to determine risk. Systems with security risks are highlighted in red."));

                        // The heading is added only when password data exists and MBSA passwords
                        // were run. Otherwise the included section produces nothing and takes no
                        // section number. For example, MBSA output in another language zeroes the
                        // count above and hides this section.
                        if (mbsaPasswordDataComputerCount > 0 && data.WasMBSAPasswordsRun())
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S52", "MBSA"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + mbsaSectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                // The worksheet-mode sentence mentions MBSA directly, unlike the
                                // template text.
                                OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains password strength analysis through MBSA in order to determine risk.", HorizontalAlignmentType.Justify, false, false, false);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, mbsaSectionText, HorizontalAlignmentType.Justify, false, false, false);
                            }
                            // The password ranges table follows the text. The break after it
                            // follows the last-section rule.
                            AddMsbaRangesTable(ref wordDocument, data, pcm);
                            if (!customReportSectionId.Equals("System Password Strength Assessment"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }
                    }
                    //==============================
                    // Patch Summary                |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
                    {
                        string patchSummarySectionTitle = "";
                        string patchSummarySectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref patchSummarySectionTitle, ref patchSummarySectionText, "Patch Summary", IL8NHelper._getstring(category, "S55", "Patch Summary"), IL8NHelper._getstring(category, "S453", "This section contains the patching status of computers determined through Windows Update. Windows Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Security and critical updates are bolded."));

                        // Any one of four conditions is enough: MBSA patch rows, Windows Update
                        // rows, MBSA updates having been run, or Mac patch rows. For example, a
                        // Mac-only assessment with patch rows still gets Patch Summary.
                        if ((mbsaPatchDataComputerCount > 0 ||
                              windowsUpdatesDataComputerCount > 0 ||
                              data.WasMBSAUpdatesRun()) || macPatchDataComputerCount > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S54", "PatchSummary"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + patchSummarySectionTitle, "Heading 1");
                            if (showGpsAndSchemaUpgradeHistory)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                // The worksheet-mode text describes both MBSA and Windows Update,
                                // while the default text mentions Windows Update only.
                                OfficeWordAPIUtil.AddParagraph(wordDocument, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer and Windows Update. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. ", HorizontalAlignmentType.Justify, false, false, false);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, patchSummarySectionText, HorizontalAlignmentType.Justify, false, false, false);
                            }
                            // The patch ranges helper gets the worksheet flag, so its tables can
                            // also differ in that mode.
                            AddPatchRangesSection(ref wordDocument, data, showGpsAndSchemaUpgradeHistory, pcm);
                            if (!customReportSectionId.Equals("Patch Summary"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }
                    }

                    //==============================
                    // Endpoint Security and Backup |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
                    {
                        // The title comes from the template. The intro text is either the
                        // template's changed text or the default paragraph with logos built below.
                        string securityBackupSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", IL8NHelper._getstring(category, "S57", "Endpoint Security and Backup"));
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S56", "SecurityAndBackup"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + securityBackupSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);

                        // Changed template text replaces only the first paragraph. The column
                        // legend and the table below are added either way.
                        bool textHasChanged = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup");
                        if (textHasChanged)
                        {
                            string customSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup").SectionOriginalText);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, customSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        }
                        else
                        {
                            // The default paragraph mixes text runs with two logo elements, each
                            // placed just before the source it names.
                            var r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S126", "This section contains a listing of detected anti-virus, anti-spyware, firewall, and backup information as detected through") + " ");
                            var c = OfficeWordAPIUtil.SecurityCenter_Logo();
                            var r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S127", "Security Center"), false, true, true);
                            var r3 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S90", "and/or") + " ");
                            var c2 = OfficeWordAPIUtil.InstalledServices_Logo();
                            var r4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S128", "Installed Services"), false, true, true);
                            var r5 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S92", "for major vendors. This list is categorized by domain or workgroup membership."));

                            // The paragraph is created empty with justified alignment, and the
                            // runs and logos are appended in reading order.
                            Paragraph securityInfoParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);

                            securityInfoParagraph.Add(r1);
                            securityInfoParagraph.Add(c);
                            securityInfoParagraph.Add(r2);
                            securityInfoParagraph.Add(r3);
                            securityInfoParagraph.Add(c2);
                            securityInfoParagraph.Add(r4);
                            securityInfoParagraph.Add(r5);

                            wordDocument.Body.Add(securityInfoParagraph);
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);

                        // The legend explains the red "None" name, empty cells, and the check and
                        // X marks used in the table. It is added whether the intro text is custom
                        // or default.
                        Run r6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S130", "The 'Name' column contains either the name of the product,") + " ");
                        Run r7 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S94", "None"), false, false, false, "red");
                        Run r8 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S131", "indicating the that machine returned information but no product was found, or <empty> indicating that information was not obtainable. Additionally, a status of") + " ");
                        // The check and X runs come from the same helpers that draw those marks in
                        // the table, so the legend shows the same symbols.
                        Run r9 = OfficeWordAPIUtil.Check_MarkRun();
                        Run r10 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S132", "indicates 'yes',") + " ");
                        Run r11 = OfficeWordAPIUtil.X_MarkRun();
                        Run r12 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S134", "indicates 'no', or <empty> indicates that a status was not available."));

                        Paragraph text = new Paragraph();

                        text.Add(r6);
                        text.Add(r7);
                        text.Add(r8);
                        text.Add(r9);
                        text.Add(r10);
                        text.Add(r11);
                        text.Add(r12);

                        wordDocument.Body.Add(text);

                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument, 1);

                        // The third argument is passed as null. savedServices and the worksheet
                        // flag are handed on to the security and backup tables.
                        AddSecurityAndBackupSection(ref wordDocument, data, null, showGpsAndSchemaUpgradeHistory, savedServices, pcm);
                        if (!customReportSectionId.Equals("Endpoint Security and Backup"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }


                    //==============================
                    // Remote Listening Ports       |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
                    {
                        string listeningPortsSectionTitle = "";
                        string listeningPortsSectionText = "";
                        string defaultListeningPortSectionText = IL8NHelper._getstring(category, "S96", "This section contains a list of common ports/protocols assessed, and is categorized by domain or workgroup membership.  Items with a red check indicate a potential risk.");
                        if (domainsTableIsEmpty)
                        {
                            // An empty domains table switches the default listening-ports text to
                            // wording about scanned endpoints.
                            defaultListeningPortSectionText = IL8NHelper._getstring(category, "S495008", "This section contains a list of common ports/protocols assessed for scanned endpoints. Items with a red check indicate a potential risk.");
                        }
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref listeningPortsSectionTitle, ref listeningPortsSectionText, "Remote Listening Ports", IL8NHelper._getstring(category, "S59", "Remote Listening Ports"), defaultListeningPortSectionText);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S58", "ListeningPorts"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + listeningPortsSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, listeningPortsSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The listening ports table follows, and the page break follows the
                        // last-section rule.
                        AddListeningPortsSection(ref wordDocument, data, pcm);
                        if (!customReportSectionId.Equals("Remote Listening Ports"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }

                    //==============================
                    // Internet Access              |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
                    {
                        string internetSectionTitle = "";
                        string internetSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref internetSectionTitle, ref internetSectionText, "Internet Access", IL8NHelper._getstring(category, "S61", "Internet Access"), IL8NHelper._getstring(category, "S138", "This section lists the latency between the computer and both Google and Yahoo, as well as a trace route to Google for further diagnostics if needed."));

                        // The section appears only when internet access rows exist. Otherwise
                        // nothing is written and the section number is not used.
                        if (internetAccessDataComputerCount > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S60", "InternetAccess"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + internetSectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, internetSectionText, HorizontalAlignmentType.Justify, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            AddInternetTable(ref wordDocument, data, pcm);
                            if (!customReportSectionId.Equals("Internet Access"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }
                    }

                    //==============================
                    // Speed Test                   |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
                    {
                        string speedSectionTitle = "";
                        string speedSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref speedSectionTitle, ref speedSectionText, "External Speed Test", IL8NHelper._getstring(category, "S63", "External Speed Test"), IL8NHelper._getstring(category, "S141", "This section displays upload and download speed."));

                        // The heading is written whenever any speed-test rows exist, even when
                        // every one recorded an error.
                        if (ndtDataComputerCount > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S62", "SpeedTest"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + speedSectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);

                            int availableNdtWithoutErrorCount = 0;
                            // Only rows with an empty error field count as usable. With none, a
                            // localized message about unreachable servers replaces the gauges and
                            // table, and no page break is added after it.
                            data.db.GetCountFromTable("ndts", "error = ''", ref availableNdtWithoutErrorCount);
                            if (availableNdtWithoutErrorCount < 1)
                            {
                                OfficeWordAPIUtil.AddParagraph(wordDocument, IL8NHelper._getstring(category, "S140", "No NDT servers were reachable. Outbound port 7123 may be blocked."), HorizontalAlignmentType.Justify, false, false, false);
                            }
                            else
                            {
                                // The server list is loaded once and passed to the table, then
                                // cleared after both the gauges and the table are added.
                                List<Ndt> ndts = data.GetNdtServer();
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, speedSectionText, HorizontalAlignmentType.Justify, false, false, false);
                                OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                                AddSpeedtestGauges(ref wordDocument, data, pcm);
                                // The gauges come from the data and the table from the loaded
                                // server list, so the two calls take different inputs.
                                AddSpeedtestTable(ref wordDocument, data, ndts, pcm);
                                ndts.Clear();

                                // The trailing break is added only in the branch that rendered
                                // results.
                                if (!customReportSectionId.Equals("External Speed Test"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                            }
                        }
                    }
                    //==============================
                    // Internet Domain Info         |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
                    {
                        string domainSectionTitle = "";
                        string domainSectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref domainSectionTitle, ref domainSectionText, "Internet Domain", IL8NHelper._getstring(category, "S65", "Internet Domain"), IL8NHelper._getstring(category, "S143", "This section contains the WHOIS and MX records for domains added to this assessment. WHOIS information helps determine domain ownership and renewal, while MX records indicate the server responsible for handling email requests (this may redirect elsewhere if acting as a spam filtering service)."));

                        // The Internet Domain section needs at least one external domain row.
                        if (externalDomainsDataComputerCount > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S64", "InternetDomain"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + domainSectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, domainSectionText, HorizontalAlignmentType.Justify, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            AddExternalDomainsTable(ref wordDocument, data, pcm);
                            if (!customReportSectionId.Equals("Internet Domain"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }
                    }

                    //==============================
                    // OpenVas External Security    |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
                    {

                        string externalSecuritySectionTitle = "";
                        string externalSecuritySectionText = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref externalSecuritySectionTitle, ref externalSecuritySectionText, "External Security Vulnerabilities", IL8NHelper._getstring(category, "S67", "External Security Vulnerabilities"), IL8NHelper._getstring(category, "S145", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."));
                        // A null builder or one without scans skips the section entirely, even
                        // when the template includes it.
                        if (openVasBuilder != null && openVasBuilder.HasScans())
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S66", "ExternalScan"), wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + externalSecuritySectionTitle, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, externalSecuritySectionText, HorizontalAlignmentType.Justify, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                            // The builder writes its detail tables straight into the document, not
                            // through the chunk manager, using the data and the worksheet flag.
                            openVasBuilder.AddFullDetailTableReportModernization(wordDocument, data, showGpsAndSchemaUpgradeHistory);
                            if (!customReportSectionId.Equals("External Security Vulnerabilities"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                        }
                    }

                    //==============================
                    // Local Accounts               |
                    //==============================
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
                    {
                        string localAccountsSectionTitle = "";
                        string localAccountsSectionText = "";
                        // The default title comes from the FullDetailExcelReport resource
                        // category, while the default text uses this report's category.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref localAccountsSectionTitle, ref localAccountsSectionText, "Local Accounts", IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"), IL8NHelper._getstring(category, "S499", "This section contains a list of local accounts with information on each account."));
                        OfficeWordAPIUtil.AddBookmark("LocalAccounts", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + localAccountsSectionTitle, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(wordDocument, localAccountsSectionText, HorizontalAlignmentType.Justify, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                        // The local accounts table ends the block of sections that runs only when
                        // the domain list is non-null.
                        AddLocalAccountsTable(ref wordDocument, data, pcm);
                        if (!customReportSectionId.Equals("Local Accounts"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                    }
                }

                //==============================
                // Additional Users             |
                //==============================
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Users"))
                {
                    // The three Additional sections sit outside the domain null check, so they
                    // depend only on the template and their surveys.
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Additional Users", IL8NHelper._getstring(category, "S596", "Additional Users"), string.Empty);
                    OfficeWordAPIUtil.AddBookmark("AdditionalUsers", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + sectionTitle, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    // The users survey fills this section. The section text read above is not
                    // written here.
                    AdditionalUsers(ref wordDocument, userAccessSurvey, pcm);
                    // This break is added whatever section comes next. The cleanup below removes
                    // trailing breaks if Additional Users ends the document.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                }

                //==============================
                // Additional Assets            |
                //==============================
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Assets"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Additional Assets", IL8NHelper._getstring(category, "S600", "Additional Assets"), string.Empty);
                    OfficeWordAPIUtil.AddBookmark("AdditionalAssets", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + sectionTitle, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    // The asset survey fills this section, which also ends with an unconditional
                    // break.
                    AdditionalAssets(ref wordDocument, assetInventorySurvey, pcm);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref wordDocument, pcm);
                }

                //==============================
                // Additional Applications      |
                //==============================
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Additional Applications"))
                {
                    string sectionTitle = "";
                    string sectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitle, ref sectionText, "Additional Applications", IL8NHelper._getstring(category, "S608", "Additional Applications"), string.Empty);
                    OfficeWordAPIUtil.AddBookmark("AdditionalApplications", wordDocument, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(wordDocument, sectionNumber++.ToString() + " - " + sectionTitle, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
                    // The application survey fills the last possible section. No page break
                    // follows it.
                    AdditionalApplications(ref wordDocument, applicationInventorySurvey, pcm);
                }

                //save the last version
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);

                // The document is cleaned before the final save, after trailing breaks and
                // newlines have been removed.
                OfficeApiUtil.CleanDoc(wordDocument);
                // This saves the last chunk. Earlier chunks are saved through the chunkable page
                // breaks during generation.
                pcm.SaveChunk(wordDocument);

                // Once every chunk exists, the first document is rewritten using the dictionary of
                // bookmark ids and targets collected during generation, so its links resolve to
                // bookmarks in the other chunks.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(networkLargeFullDetail2Variables.bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // The exception goes to the console and the report log and is not rethrown. Chunks
                // already saved stay in place and the caller gets no error.
                Console.WriteLine(e.ToString());
                ReportLogger.Log("Error generating document: " + e);
            }
            // The culture is restored after the try and catch, so it runs after both a normal
            // finish and a caught exception.
            Thread.CurrentThread.CurrentCulture = culture;
            // The end trace follows the culture restore, so the profiled span includes the whole
            // generation and its error handling.
            Profiler.Trace("End");
        }



        #endregion
    }
}
