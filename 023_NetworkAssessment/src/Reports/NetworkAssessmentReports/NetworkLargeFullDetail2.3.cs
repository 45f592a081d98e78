/*
 * Builds the landscape Word full-detail assessment report. It prepares styles, headers, the cover
 * page and the table of contents, then walks a fixed order of sections; each is written only when
 * the custom report template includes it, and several also need matching rows in the assessment
 * database. Heading 1 numbers come from sectionid and Heading 2 numbers from
 * secondarySubsectionid. All bookmarks go into one shared bookmarkidAndTargetDict, and page breaks
 * and the final save go through the PageChunkManager. The thread culture is switched to the
 * assessment culture for the build and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using MindFusion.Charting;
using MindFusion.Common;
using MindFusion.Diagramming;
using MindFusion.Drawing;
using MindFusion.Gauges;
using Newtonsoft.Json;
using NLog;

using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using static NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Entry point for one report build. Every section writer below receives word by ref and
        /// mostly the same pcm, so they all append to one growing document.
        /// networkLargeFullDetail2Variables carries the custom template, the working style and the
        /// bookmark dictionary between them. A non-null userIdentificationWorksheet switches many
        /// sections to fixed English text through addField. Exceptions are logged and swallowed, so
        /// the caller sees a normal return even when generation stopped part way.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, PageChunkManager pcm, AssessmentData data, OpenVasBuilder openVasBuilder, 
            Survey.Model.Survey userIdentificationWorksheet, Stream outStream, string[] savedServices, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables, ReportParameterCollection reportParameterCollection)
        {
            // The Profiler marks bracket the whole build. The matching "End" mark comes after the
            // catch, so it is written whether or not generation failed.
            Profiler.Trace("Start");

            // A fresh dictionary is created on every call. Each AddBookmark below records into it,
            // and the final OverWriteFirstDocxWithCorrectOtherFileBookmarks reads it, so entries
            // from an earlier run on the same variables object cannot carry into this document.
            networkLargeFullDetail2Variables.bookmarkidAndTargetDict = new Dictionary<string, string>();
            // The caller's culture is captured before anything changes it, so the last statement
            // can put it back after the report has been formatted in the assessment culture.
            var defaultCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The run date is set both on the style passed in and on the style attached to data,
            // and both objects are used later. reportStyle goes to the headers call and several
            // table writers, while data.reportStyle becomes the working _reportStyle.
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            // From here on the working style is data.reportStyle. The landscape flag, header
            // padding, cover names, page size and headers/footers are all read from or set on this
            // object, not on the reportStyle parameter.
            networkLargeFullDetail2Variables._reportStyle = data.reportStyle;
            // The alternate row colour is read once from the working style and stored in the class
            // member alternateRowColor before any table is written.
            alternateRowColor = networkLargeFullDetail2Variables._reportStyle.GetAlternateRowColor();

            // addField is true only when a survey worksheet is supplied. In that mode several
            // sections ignore template text and write a fixed English sentence, and the flag is
            // also forwarded to several table writers. For example, the Service Accounts intro
            // then becomes the literal sentence in its addField branch instead of the S479 or
            // custom text.
            bool addField = userIdentificationWorksheet != null;

            // Everything from the culture switch to the final save sits inside one try. A failure
            // in any section ends the build at that point and drops to the catch, so later
            // sections, the last chunk save and the bookmark rewrite are not done.
            try
            {
                // A null or empty data.culture falls back to en-US; otherwise the stored culture
                // name is used. An unknown culture name throws here, inside the try, so no section
                // is written at all.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // The working style is forced to landscape with a header padding of 151. This
                // happens before the page size, the headers and the cover table are built from it.
                networkLargeFullDetail2Variables._reportStyle.IsLandscape = true;
                networkLargeFullDetail2Variables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil owau = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);

                // The document has a single section. Its margins come from the shared
                // OfficeWordAPIUtil.Margins and its page size is the landscape size from the
                // working style, matching the IsLandscape flag set above.
                WordDocument word = new WordDocument();
                PageMargins margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = networkLargeFullDetail2Variables._reportStyle.GetLandscapePageSize();
                word.Body.Section = section;

                // The style definitions are replaced before any content is added, so the named
                // styles used below ("Heading 1", "Heading 2") resolve against this set. List
                // styles are then added on top of it.
                word.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(word);

                // Set default report headers
                string reportTitle = IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report");
                string headerText = IL8N.IL8NHelper._getstring("Full Detail Report", "S2", "NETWORK ASSESSMENT");
                // having default values here, incase these specified ids are missing custom report completely.
                string coverPageTitle = IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report");
                string coverPageAssessmentText = IL8N.IL8NHelper._getstring("Full Detail Report", "S3", "Network Assessment");
                // Each of the four titles is resolved twice. First it is read plainly from IL8N,
                // then it goes through the custom template, which gives the template's text for
                // that id or the same IL8N string as a fallback. With no template customisation
                // the value stays the same; for example, reportTitle remains the S1 string.
                reportTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Title",
                    IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
                headerText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Assessment Text",
                    IL8N.IL8NHelper._getstring("Full Detail Report", "S2", "NETWORK ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Title",
                    IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
                coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Assessment Text",
                    IL8N.IL8NHelper._getstring("Full Detail Report", "S3", "Network Assessment"));

                // Two report categories replace the header and cover wording. The cyber risk
                // category takes its header text and cover assessment text from its own S2 and S3
                // strings. The NIST category takes all four from NIST strings, with the header
                // title using S2 and the header text using S1. Template overrides still win in
                // both cases, and any other category keeps the values above.
                if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME))
                {
                    reportTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Title",
                    IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
                    headerText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Assessment Text",
                        IL8N.IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S2", "CYBER RISK ASSESSMENT"));
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Title",
                        IL8N.IL8NHelper._getstring("Full Detail Report", "S1", "Full Detail Report"));
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Assessment Text",
                        IL8N.IL8NHelper._getstring(CYBER_RISK_NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME, "S3", "Cyber Risk Assessment"));
                }
                else if (networkLargeFullDetail2Variables.affectedTextCategory.Equals(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME))
                {
                    reportTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Title",
                        IL8N.IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S2", NIST_FULL_DETAIL_REPORT_CATEGORY_NAME));
                    headerText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Header Assessment Text",
                        IL8N.IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S1", "NIST CSF ASSESSMENT"));
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Title",
                        IL8N.IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S3", NIST_FULL_DETAIL_REPORT_CATEGORY_NAME));
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Cover Page Assessment Text",
                        IL8N.IL8NHelper._getstring(NIST_FULL_DETAIL_REPORT_CATEGORY_NAME, "S2", "NIST CSF Assessment"));
                }

                // Headers and footers are set once for the whole section from the final title
                // strings. Any change to how titles are chosen must therefore happen before this
                // call.
                networkLargeFullDetail2Variables._reportStyle.SetHeadersAndFootersReportModernization(word, reportTitle, headerText, reportStyle, theme);

                // add cover page
                networkLargeFullDetail2Variables._reportStyle.ReportName = new List<string>() { coverPageAssessmentText, coverPageTitle };
                networkLargeFullDetail2Variables._reportStyle.AddCoverTable(word);
                // Page breaks go through the chunk manager rather than straight into the document.
                // This one separates the cover from the table of contents.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);

                // add table of contents
                TableOfContent(ref word, data, openVasBuilder, networkLargeFullDetail2Variables);

                // This starting value of 3 is replaced by 1 before the first numbered heading, so
                // only the later assignment drives heading numbers.
                int sectionid = 3;
                bool onlyOneNoDomain = false;

                // The domain list may include an extra Other workgroup, depending on the rename
                // flag from GetRenameNoDomainToOther. The same flag is passed to every helper that
                // prints domain names, so their wording agrees.
                List<SqlDomain> domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
                if (data != null && domains != null)
                {
                    // onlyOneNoDomain becomes true whenever at least one domain or workgroup is
                    // returned. As a result, the "Domain: No Domain" section below is written only
                    // when the list is null or empty.
                    if (domains.Count > 0)
                    {
                        onlyOneNoDomain = true;
                    }

                }

                // These row counts gate later sections. msbaPwdEntries counts all mbsas rows,
                // while msbaUpdatesEntries counts only rows with a non-empty updatesOutput. The
                // Linux and Mac patch counts are read only when their tables exist and otherwise
                // stay 0.
                int msbaPwdEntries = 0;
                int msbaUpdatesEntries = 0;
                int linuxUpdatesEntries = 0;
                int macUpdatesEntries = 0;
                data.db.GetCountFromTable("mbsas", "", ref msbaPwdEntries);
                data.db.GetCountFromTable("mbsas", "updatesOutput != ''", ref msbaUpdatesEntries);
                linuxUpdatesEntries = 0;
                if (data.HasLinuxDataTables())
                {
                    data.db.GetCountFromTable("linuxPkgsPatches", "", ref linuxUpdatesEntries);
                }
                macUpdatesEntries = 0;
                if (data.HasMacDataTables())
                {
                    data.db.GetCountFromTable("macPatches", "", ref macUpdatesEntries);
                }

                // MBSA counts are zeroed when the matching MBSA run was not in English. This hides
                // System Password Strength Assessment and removes MBSA from the Patch Summary
                // test; for example, 40 mbsas rows from a non-English password run count as 0.
                if (!data.WasMBSAPasswordsRunInEnglish())
                    msbaPwdEntries = 0;
                if (!data.WasMBSAUpdatesRunInEnglish())
                    msbaUpdatesEntries = 0;

                // The Windows Update, internet access, speed test and external domain counts
                // decide whether Patch Summary, Internet Access, External Speed Test and Internet
                // Domain are written. When a count is zero, the section gets no heading and uses
                // no number.
                int wuEntries = 0;
                data.db.GetCountFromTable("windowsUpdates", "", ref wuEntries);

                int wanEntries = 0;
                data.db.GetCountFromTable("internetAccess", "", ref wanEntries);

                int ndtEntries = 0;
                data.db.GetCountFromTable("ndts", "", ref ndtEntries);

                int externalDomainEntries = 0;
                data.db.GetCountFromTable("externalDomains", "", ref externalDomainEntries);

                // This break follows the table of contents, so the first numbered section starts
                // on a fresh page.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);

                // Each section below skips its trailing page break when its id equals
                // lastSectionId. This keeps the last included section from leaving an empty page,
                // and the cleanup before saving also strips any trailing breaks.
                var lastSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkLargeFullDetail2Variables.customReportTemplate);
                
                // Heading 1 numbering starts here. sectionid advances only when a numbered section
                // is written, except for domains and the servers block, which always take a
                // number. Example: with Discovery Tasks and Assessment Summary included and Azure
                // adding nothing, the first domain section is 3.
                sectionid = 1;
                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    // Bookmark names are the translated ids, recorded into the shared dictionary.
                    // The bookmark is placed before the heading so it marks the start of the
                    // section.
                    OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S70", "DiscoveryTasks"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);

                    // The writer gets the current sectionid to number its own heading. The counter
                    // is advanced here by the caller only after the section has been written.
                    AddDiscoveryTasksTable(ref word, data, pcm, networkLargeFullDetail2Variables, sectionid);
                    sectionid++;
                    if (!lastSectionId.Equals("Discovery Tasks"))
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Assessment Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S73", "AssessmentSummary"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);

                    // The title and text are written by their own call, then the summary table
                    // follows. The table gets the rename flag so its domain names match the domain
                    // sections.
                    AddAssessmentSummarySectionTitleSectionText(ref word, data, networkLargeFullDetail2Variables, sectionid);
                    AddAssessmentSummaryTable(ref word, data, openVasBuilder, addField, pcm, false, GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
                    sectionid++;
                    if (!lastSectionId.Equals("Assessment Summary")) OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                }

                if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Azure"))
                {
                    // Azure receives sectionid by ref and handles its own bookmark, heading and
                    // page break. It may advance the number by any amount, including none, and the
                    // following sections continue from whatever value it leaves.
                    AzureSectionModernizedNonmodernizedSupported(ref word, reportStyle, pcm, data, savedServices,
                        networkLargeFullDetail2Variables.bookmarkidAndTargetDict, ref sectionid, lastSectionId, networkLargeFullDetail2Variables.customReportTemplate, reportParameterCollection);
                }

                if (!onlyOneNoDomain)
                {
                    // Reached only when the domain list is null or empty. The heading uses the
                    // template title or the S31 default, and the text, template or S76 default, is
                    // justified.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain: No Domain"))
                    {
                        string sectionTitleNoDomain = "";
                        string sectionTextNoDomain = "";
                        // GetSectionTitleAndText fills both ref strings from the template entry
                        // for this id, with the two IL8N strings given as defaults. This is the
                        // pattern used by most sections below.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleNoDomain, ref sectionTextNoDomain, "Domain: No Domain",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S31", "Domain: No Domain"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S76", "No domain controllers were discovered."));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S30", "NoDomain"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + " - " + sectionTitleNoDomain, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextNoDomain, HorizontalAlignmentType.Justify, false, true, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                        sectionid++;
                    }
                }

                if (domains != null)
                {
                    // domainNumber counts loop iterations from 0 and forms every per-domain
                    // bookmark. With default strings, the first domain's DC bookmark is "Domain" +
                    // 0 + "DC" = "Domain0DC". It increases for every domain, whether or not that
                    // domain's sections are written.
                    int domainNumber = 0;
                    int secondarySubsectionid;
                    foreach (SqlDomain domain in domains)
                    {
                        // The per-domain bookmark is added even when the domain or workgroup
                        // heading section is excluded from the template.
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber, word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);//Domain
                                                                                                                                                                                                                                     
                        if (domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workgroup:"))
                            {
                                string sectionTitleDomain = "";
                                string sectionTextDomain = "";
                                // The untranslated default text is kept in a variable so it can be
                                // passed to the replacement helper next to the resolved text. The
                                // helper may rewrite the resolved text by ref for this workgroup.
                                string origWorkGrouupSectionText = IL8N.IL8NHelper._getstring("Full Detail Report", "S77", "This section and corresponding sub-sections contain a comprehensive view of the workgroup.");
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleDomain, ref sectionTextDomain, "Workgroup:",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S71", "Workgroup:"),
                                    origWorkGrouupSectionText);
                                SetReplacedOtherWorkgroupOrNoDomainColonSectionText(domain, origWorkGrouupSectionText, ref sectionTextDomain);
                                // The workgroup heading is built by the domain object from the
                                // resolved title plus a trailing space, using the rename flag, and
                                // is prefixed with the section number.
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + " - " + domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(sectionTitleDomain + " ", GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), "Heading 1");
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextDomain);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                        }
                        else
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain"))
                            {
                                string sectionTitleDomain = "";
                                string sectionTextDomain = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleDomain, ref sectionTextDomain, "Domain",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S78", "This section and corresponding sub-sections contain a comprehensive view of the domain."));
                                // Trailing colons are trimmed from the title before ": " and the
                                // upper-cased domain name are added. So "Domain" and "Domain:"
                                // both give "3 - Domain: CORP" for a domain named corp at section
                                // 3.
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + " - " + sectionTitleDomain.TrimEnd(':') + ": " + domain.name.ToUpper(), "Heading 1");
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextDomain);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                        }
                        // Subsection numbers restart at 1 for every domain and advance only when a
                        // subsection heading is written.
                        secondarySubsectionid = 1;

                        // Domain controllers, FSMO roles, organizational units and group policy
                        // objects are written only for real domains; workgroups skip this whole
                        // block.
                        if (!domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain Controllers"))
                            {
                                string sectionTitleDC = "";
                                string sectionTextDC = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleDC, ref sectionTextDC, "Domain Controllers",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S10", "Domain Controllers"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S80", "This section contains a listing of all domain controllers and their corresponding status."));

                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);

                                // The DC bookmark joins the domain prefix, domainNumber and the S9
                                // suffix, so each domain gets its own target for the table of
                                // contents.
                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S9", "DC"),
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain
                                // Heading 2 numbers join the domain number and the subsection
                                // counter, for example "3.1 - Domain Controllers". The counter is
                                // advanced right after, so the next included subsection becomes
                                // .2.
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleDC, "Heading 2");

                                secondarySubsectionid++;
                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextDC);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                AddDomainControllersTable(ref word, data, domain, pcm); //DCs
                                if (!lastSectionId.Equals("Domain Controllers"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "FSMO Roles"))
                            {

                                string sectionTitleFSMO = "";
                                string sectionTextFSMO = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleFSMO, ref sectionTextFSMO, "FSMO Roles",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S12", "FSMO Roles"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S82", "This section contains a listing of all FSMO (Flexible Single Master Operation) roles, which are needed to operate a Windows domain."));

                                // FSMO uses the same bookmark scheme with the S11 suffix, giving
                                // "Domain0FSMO" for the first domain with default strings.
                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S11", "FSMO"),
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleFSMO, "Heading 2");
                                secondarySubsectionid++;
                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextFSMO);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                AddFsmoRolesTable(ref word, data, domain, pcm);
                                if (!lastSectionId.Equals("FSMO Roles"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Organizational Units"))
                            {
                                string sectionTitleOU = "";
                                string sectionTextOU = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleOU, ref sectionTextOU, "Organizational Units",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S14", "Organizational Units"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S84", "This section contains a hierarchical view of all organizational units from within Active Directory."));

                                // The OU bookmark uses the S13 suffix. The list itself is written
                                // through ComplianceHelper with the NA module value, and no pcm is
                                // passed to it.
                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S13", "OU"),
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleOU, "Heading 2");
                                secondarySubsectionid++;
                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextOU);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                ComplianceHelper.AddOuList(word, data, domain, Survey.Model.Survey.InFormModule.NA); //OUs
                                if (!lastSectionId.Equals("Organizational Units"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }

                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Group Policy Objects"))
                            {
                                string sectionTitleGPO = "";
                                string sectionTextGPO = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleGPO, ref sectionTextGPO, "Group Policy Objects",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S16", "Group Policy Objects"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S86", "This section contains a hierarchical view of all group policy objects from within Active Directory. Policies highlighted in green represent enabled policies."));

                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S15", "GP"),
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleGPO, "Heading 2");
                                secondarySubsectionid++;

                                // In worksheet mode the GPO intro is a fixed sentence that omits
                                // the green-highlight note of the S86 default; otherwise the
                                // template or default text is used. The same addField flag goes to
                                // the list writer.
                                if (addField)
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    OfficeWordAPIUtil.AddParagraph(word, "This section contains a hierarchical view of all group policy objects from within Active Directory. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextGPO);
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                }
                                AddGroupPolicyList(ref word, data, domain, addField); //GPOs
                                if (!lastSectionId.Equals("Group Policy Objects"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }
                        }
                        
                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Users"))
                        {
                            Profiler.Trace("Start Users");
                            // Users takes only its title from the template here. Its text is
                            // handled below, because the default intro is built from coloured runs
                            // rather than plain text.
                            string subSectionTitleUsers = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Users",
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S17", "Users"));
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S17", "Users"),
                                word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain Users
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + subSectionTitleUsers, "Heading 2");
                                secondarySubsectionid++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + subSectionTitleUsers, "Heading 2");
                                secondarySubsectionid++;
                            }
                            // The Dark Web paragraph is built up front but placed into the body
                            // only in two cases below: non-empty custom Users text, or the default
                            // Users text. In worksheet mode it is never added. Without a Dark Web
                            // data table it stays empty and is not added.
                            Independentsoft.Office.Word.Paragraph paragraph = new Independentsoft.Office.Word.Paragraph();
                            if (data.HasDwidOrIdAgentTable())
                            {
                                Run run1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S589", "Accounts where compromised credentials were found using "));
                                Run run2 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S590", "Dark Web ID"),false,false,true);
                                Run run3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S591", " after the most recent password change have their Password Last Set dates highlighted in "));
                                Run run4 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring("Full Detail Report", "S483", "RED") + ".", color:"red");
                                paragraph.Add(run1);
                                paragraph.Add(run2);
                                paragraph.Add(run3);
                                paragraph.Add(run4);
                                // A Live Search note is appended to the Dark Web paragraph only
                                // when this data check returns true.
                                bool b = data.HasDarkWebZeroCompromiseObjectHasHundredLivesearchObjectRows();
                                if (b)
                                {
                                    Run run5 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S592", "Non-monitored domains in Dark Web ID utilize Live Search which only return the most recent 100 compromises."));
                                    paragraph.Add(run5);
                                } 
                            }

                            if (addField)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraph(word, IL8N.IL8NHelper._getstring("Full Detail Report", "S498", "This section contains a list of accounts with information on each account."), alignParagraph: HorizontalAlignmentType.Justify);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                            else
                            {
                                // When the template text differs from the original, the custom
                                // text is written as it is and the built-in coloured legend is
                                // left out. The Dark Web paragraph follows only if that custom
                                // text is non-empty.
                                bool sectionTextDifferent = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Users");
                                if (sectionTextDifferent)
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    // The fallback for the custom lookup is the template section's
                                    // own SectionOriginalText, so the template entry for "Users"
                                    // is read twice here.
                                    string find = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Users", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Users").SectionOriginalText);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, find);
                                    //req  make a paragraph if there is custom text for users, before the next paragraph which contains no text.

                                    if (data.HasDwidOrIdAgentTable())
                                    {
                                        if (!string.IsNullOrEmpty(find))
                                        {
                                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                                            word.Body.Add(paragraph);
                                        }
                                    }
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    // The default intro is assembled from runs so that the legend
                                    // words appear in the colours they describe. "RED BOLD" runs
                                    // use the bold flag with red, and "RED" is red only.
                                    Run run6 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S480", "This section contains a list of accounts with information on each account. Disabled accounts are highlighted in gray. Inactive users, defined as those that have not logged in 30 days, are highlighted in the Last Login column in") + " ");
                                    Run run7 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring("Full Detail Report", "S481", "RED BOLD") + ". ", true, color: "red");
                                    Run run8 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S482", "Accounts where passwords are set to never expire are highlighted in the Password Expires column in") + " ");
                                    Run run9 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring("Full Detail Report", "S483","RED") + ". ", color: "red");
                                    Run run10 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S484", "Users with passwords that have expired are indicated in the Password Expires column in") + " ");
                                    Run run11 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring("Full Detail Report", "S481", "RED BOLD") + ". ", true, color: "red");
                                    Independentsoft.Office.Word.Paragraph paragraph1 = new Independentsoft.Office.Word.Paragraph();
                                    paragraph1.Add(run6);
                                    paragraph1.Add(run7);
                                    paragraph1.Add(run8);
                                    paragraph1.Add(run9);
                                    paragraph1.Add(run10);
                                    paragraph1.Add(run11);
                                    word.Body.Add(paragraph1);

                                    if (data.HasDwidOrIdAgentTable())
                                    {
                                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                                        word.Body.Add(paragraph);
                                    }
                                } 
                                // One trailing empty paragraph closes either non-worksheet intro
                                // before the table.
                                OfficeWordAPIUtil.AddEmptyParagraph(word); 
                            }

                            // Workgroups use the workgroup users table. Domains use the
                            // active/inactive tables with the service-account flag false; the
                            // Service Accounts section calls the same writer with true.
                            if (domain.IsWorkgroup)
                            {
                                AddWorkgroupUsersTable(ref word, data, domain, pcm); //enabled
                                Profiler.Trace("AddWorkgroupUsersTable Finished");
                            }
                            else
                            {
                                AddUsersActiveInactiveTables(ref word, data, domain, false, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables); //Users Active and Inactive
                                Profiler.Trace("AddUsersActiveInactiveTables Finished");
                            }

                            if (!lastSectionId.Equals("Users"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Service Accounts"))
                        {
                            string sectionTitleSA = "";
                            string sectionTextSA = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleSA, ref sectionTextSA, "Service Accounts",
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S19", "Service Accounts"),
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S479", "This section contains a list of service accounts with information on each account."));

                            // The service accounts bookmark uses the S18 suffix and is added
                            // before the heading, for domains and workgroups alike.
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S18", "SA"),
                                word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain Service Accounts

                            // Both branches write the same Heading 2 and advance the subsection
                            // counter.
                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleSA, "Heading 2");
                                secondarySubsectionid++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleSA, "Heading 2");
                                secondarySubsectionid++;
                            }

                            if (addField)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraph(word, "This section contains a list of service accounts with information on each account.", alignParagraph: HorizontalAlignmentType.Justify);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextSA);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                            // The same active/inactive writer as Users, with the fourth argument
                            // true, produces the service account tables. The worksheet and the
                            // passed-in reportStyle are forwarded as well.
                            AddUsersActiveInactiveTables(ref word, data, domain, true, userIdentificationWorksheet, reportStyle, pcm, networkLargeFullDetail2Variables); //Service Accounts  
                            if (!lastSectionId.Equals("Service Accounts"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }


                        if (!domain.IsWorkgroup)
                        {
                            // Security Groups are domain-only. Unlike most subsections, no empty
                            // paragraph separates the text from the table that ComplianceHelper
                            // writes.
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Security Groups"))
                            {
                                string sectionTitleSG = "";
                                string sectionTextSG = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleSG, ref sectionTextSG, "Security Groups",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S21", "Security Groups"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S93", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));

                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S20", "SG"),
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain Security Groups

                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleSG, "Heading 2");
                                secondarySubsectionid++;

                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextSG);
                                ComplianceHelper.AddSecurityGroupsTable(ref word, data, domain, Survey.Model.Survey.InFormModule.NA, pcm); //SecGroups
                                if (!lastSectionId.Equals("Security Groups"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }
                        }

                        // The computers subsection is written when either template id is included,
                        // and the domain type picks which title and text are used. A workgroup
                        // therefore still gets its computers list when only "Active Directory
                        // Computers" is included, titled as workgroup computers.
                        bool computersInWorkgroupSectionIncluded = CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Computers in Workgroup");
                        bool adComputersSectionIncluded = CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Active Directory Computers");
                        bool includeComputersSubsection = (adComputersSectionIncluded || computersInWorkgroupSectionIncluded);
                        if (includeComputersSubsection)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S22", "Computers"),
                                word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm);
                            if (domain.IsWorkgroup)
                            {
                                string sectionTitleCW = "";
                                string sectionTextCW = "";

                                string origComputersInWorkGrouupSectionTitle = IL8N.IL8NHelper._getstring("Full Detail Report", "S74", "Computers in Workgroup");
                                string origComputersInWorkGrouupSectionText = IL8N.IL8NHelper._getstring("Full Detail Report", "S75", "This section contains a listing of all computers from Workgroup. Computers which have not logged in for over 30 days are marked as Inactive Computers and highlighted in red.");
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleCW, ref sectionTextCW, "Computers in Workgroup",
                                    origComputersInWorkGrouupSectionTitle,
                                    origComputersInWorkGrouupSectionText);
                                // The workgroup title and text go, with their untranslated
                                // defaults, to replacement helpers that may rewrite them by ref
                                // for this workgroup.
                                SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupTitle(domain, origComputersInWorkGrouupSectionTitle, ref sectionTitleCW);
                                SetReplacedOtherWorkgroupOrNoDomainComputersInWorkgroupSectionText(domain, origComputersInWorkGrouupSectionText, ref sectionTextCW);

                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleCW, "Heading 2");
                                secondarySubsectionid++;

                                // In worksheet mode the fixed sentence is framed by page breaks
                                // instead of empty paragraphs.
                                if (addField)
                                {
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                                    OfficeWordAPIUtil.AddParagraph(word, "This section contains a listing of all computers from Workgroup. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextCW);
                                    OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                                }
                            }
                            else if (!domain.IsWorkgroup)
                            {
                                string sectionTitleCAD = "";
                                string sectionTextCAD = "";
                                CustomReportHelperNA.GetSectionTitleAndText
                                    (networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleCAD, ref sectionTextCAD, "Active Directory Computers",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S494", "Active Directory Computers"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S461", "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers and highlighted in red. Disabled computers are highlighted in gray."));
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleCAD, "Heading 2");
                                secondarySubsectionid++;

                                if (addField)
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    OfficeWordAPIUtil.AddParagraph(word, "This section contains a listing of all computers from Active Directory. Computers which have not logged in for over 30 days are marked as inactive computers.", alignParagraph: HorizontalAlignmentType.Justify);
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                    OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextCAD);
                                    OfficeWordAPIUtil.AddEmptyParagraph(word);
                                }
                            }
                            // One table writer serves both branches and receives addField and the
                            // passed-in reportStyle.
                            AddComputersActiveInactiveTables(ref word, data, domain, addField, reportStyle, pcm); //Domain Computers Active Inactive
                            // The break is skipped when either computers id is the last included
                            // section, since both share this one subsection.
                            if (!lastSectionId.Equals("Active Directory Computers") && !lastSectionId.Equals("Computers in Workgroup"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Server Aging"))
                        {
                            string sectionTitleSA = "";
                            string sectionTextSA = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleSA, ref sectionTextSA, "Server Aging",
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S25", "Server Aging"),
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S97", "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));



                            // The server aging bookmark uses the S24 suffix. Aging subsections are
                            // written for domains and workgroups alike.
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S24", "ServerAging"),
                                word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Domain Server Aging

                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleSA, "Heading 2");
                                secondarySubsectionid++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleSA, "Heading 2");
                                secondarySubsectionid++;
                            }

                            // The worksheet sentence drops the red and bold highlighting note that
                            // the S97 default carries.
                            if (addField)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraph(word, "This section is an indicator of the age of the active servers based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", alignParagraph: HorizontalAlignmentType.Justify);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextSA);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                            }
                            AddServerAgingTable(ref word, data, domain, addField, reportStyle, pcm);
                            if (!lastSectionId.Equals("Server Aging"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }

                        if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Workstation Aging"))
                        {
                            string sectionTitleWSA = "";
                            string sectionTextWSA = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleWSA, ref sectionTextWSA, "Workstation Aging",
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S27", "Workstation Aging"),
                                IL8N.IL8NHelper._getstring("Full Detail Report", "S99", "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Older systems are highlighted in red and much older systems are bolded. Excludes computers that we were unable to retrieve an OS Install Date."));


                            // Workstation aging follows the same pattern with the S26 bookmark
                            // suffix.
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + IL8N.IL8NHelper._getstring("Full Detail Report", "S26", "WorkstationAging"),
                                word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Workstation Aging

                            if (domain.IsWorkgroup)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleWSA, "Heading 2");
                                secondarySubsectionid++;
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleWSA, "Heading 2");
                                secondarySubsectionid++;
                            }
                            // Workstation Aging puts a single empty paragraph before the text for
                            // both branches instead of inside each branch.
                            OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                            if (addField)
                            {
                                OfficeWordAPIUtil.AddParagraph(word, "This section is an indicator of the age of the active workstations based on the date their operating system was installed. The actual age of the server may vary if the operating system was re-installed for any reason. Excludes computers that we were unable to retrieve an OS Install Date.", alignParagraph: HorizontalAlignmentType.Justify);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextWSA);
                            }
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            AddWorkstationAgingTable(ref word, data, domain, addField, reportStyle, pcm);
                            if (!lastSectionId.Equals("Workstation Aging"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }

                        if (!domain.IsWorkgroup)
                        {
                            if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Domain DNS"))
                            {
                                string sectionTitleDNS = "";
                                string sectionTextDNS = "";
                                CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleDNS, ref sectionTextDNS, "Domain DNS",
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S29", "Domain DNS"),
                                    IL8N.IL8NHelper._getstring("Full Detail Report", "S102", "This section contains a listing of all IP addresses and hostnames from DNS, with conflicting entries highlighted in red."));

                                // The DNS bookmark suffix is the literal "DNS" rather than a
                                // translated string, for example "Domain0DNS".
                                OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S7", "Domain") + domainNumber + "DNS",
                                    word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //DNS
                                // The DNS heading does not advance secondarySubsectionid; it is
                                // the last subsection written for a domain, and the counter resets
                                // for the next one. The section text is passed to AddDnsTable
                                // instead of being written here.
                                OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleDNS, "Heading 2");
                                OfficeWordAPIUtil.AddEmptyParagraph(word, 1);

                                AddDnsTable(ref word, data, domain, addField, pcm, sectionTextDNS);
                                if (!lastSectionId.Equals("Domain DNS"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }
                        }

                        // One Heading 1 number is used per domain, even when none of its sections
                        // were included.
                        sectionid++;
                        domainNumber++;
                    }
                    // Everything from Non A/D Devices to the appendix sits inside the domains !=
                    // null block, so none of it is written when the domain list is null.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Non A/D Devices"))
                    {
                        string sectionTitleNA = "";
                        string sectionTextNA = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleNA, ref sectionTextNA, "Non A/D Devices",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S33", "Non A/D Devices"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S79", "This section contains a listing of all devices which were not joined to a domain or workgroup."));

                        // Sections from here on use fixed bookmark names without domainNumber,
                        // since each appears once per report.
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S32", "NonAdDevices"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //NON-AD Section

                        // Post-increment: the heading shows the current number and then the
                        // counter moves on. For example, sectionid 5 gives "5 - Non A/D Devices"
                        // and leaves 6.
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleNA, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextNA);
                        ComplianceHelper.AddNonActiveDirectoryServersTable(ref word, data, Survey.Model.Survey.InFormModule.NA, pcm, false); //NA devices
                        if (!lastSectionId.Equals("Non A/D Devices"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }
                    //Servers Section
                    bool anyServerOptionSectionIncluded = false;
                    // The Servers heading uses sectionid without advancing it. The server
                    // subsections below are numbered under it, and the counter moves on only at
                    // the Printers marker.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleS = "";
                        string sectionTextS = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleS, ref sectionTextS, "Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S34", "Servers"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S81", "This section and corresponding sub-sections contain a comprehensive listing of servers by type, which are then categorized by domain or workgroup membership."));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S34", "Servers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Servers Section

                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + " - " + sectionTitleS, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word, 1);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextS);
                    }

                    // Server subsections count from 1 again, independent of where the last
                    // domain's counter ended.
                    secondarySubsectionid = 1;

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MS SQL Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleMS = "";
                        string sectionTextMS = "";
                        // Server subsections default to empty text.
                        // AddSectionTextAndNewlineIfNotNullEmpty writes text only when the
                        // template supplies some.
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleMS, ref sectionTextMS, "MS SQL Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S36", "MS SQL Servers"),
                            "");

                        // Two empty paragraphs separate consecutive server subsections, which
                        // share pages instead of breaking between them.
                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S35", "MsSqlServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //MS SQL Servers Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleMS, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextMS);
                        AddSqlServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Web Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleW = "";
                        string sectionTextW = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleW, ref sectionTextW, "Web Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S38", "Web Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S37", "WebServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Web Servers Section
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleW, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextW);
                        AddWebServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Time Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleTIME = "";
                        string sectionTextTIME = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleTIME, ref sectionTextTIME, "Time Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S40", "Time Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S39", "TimeServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Time Servers Section
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleTIME, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextTIME);
                        // Time servers are written through ComplianceHelper with the rename flag,
                        // so domain names match the domain sections.
                        ComplianceHelper.AddTimeServersSection(ref word, data, Survey.Model.Survey.InFormModule.NA, pcm, false, GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Exchange Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleEXCH = "";
                        string sectionTextEXCH = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleEXCH, ref sectionTextEXCH, "Exchange Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S42", "Exchange Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S41", "ExchangeServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Exchange Servers Section
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleEXCH, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextEXCH);
                        AddExchangeServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "DHCP Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleDHCP = "";
                        string sectionTextDHCP = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleDHCP, ref sectionTextDHCP, "DHCP Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S44", "DHCP Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S43", "DHCPServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //DHCP Servers Section
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleDHCP, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextDHCP);
                        // DHCP is the only server writer here that does not receive the variables
                        // object.
                        AddDhcpServersSection(ref word, data, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Hyper-V Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleHYPV = "";
                        string sectionTextHYPV = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleHYPV, ref sectionTextHYPV, "Hyper-V Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S46", "Hyper-V Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S45", "HyperVServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Hyper-V Servers Section
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleHYPV, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextHYPV);
                        AddHyperVServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "VMware Servers"))
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleVM = "";
                        string sectionTextVM = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleVM, ref sectionTextVM, "VMware Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S475", "VMware Servers"),
                            "");

                        // The VMware heading and table appear only when VMware data exists. The
                        // flag for the closing page break was already set when the section was
                        // found to be included.
                        if (data.HaveVMwareData())
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S474", "VMwareServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //VMware Servers Section
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleVM, "Heading 2");
                            secondarySubsectionid++;

                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextVM);
                            AddVMwareServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                        }
                    }

                    // Mac database servers need both template inclusion and Mac tables; without
                    // the tables the page-break flag is not set by this section.
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "MacOS Database Servers") && data.HasMacDataTables())
                    {
                        anyServerOptionSectionIncluded = true;
                        string sectionTitleMDS = "";
                        string sectionTextMDS = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleMDS, ref sectionTextMDS, "MacOS Database Servers",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S603", "MacOS Database Servers"),
                            "");

                        OfficeWordAPIUtil.AddEmptyParagraph(word, 2);
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S602", "MacDBServers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //MacDB Servers Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid + "." + secondarySubsectionid + " - " + sectionTitleMDS, "Heading 2");
                        secondarySubsectionid++;

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(word, sectionTextMDS);
                        AddMacDatabaseServersSection(ref word, data, pcm, networkLargeFullDetail2Variables);
                    }

                    // Only add page break after Servers section if anything was added after all the OfficeWordAPIUtil section header and covernote code
                    if (anyServerOptionSectionIncluded)
                    {
                        // Servers get one page break after all subsections instead of one per
                        // subsection, and none when no server option was included.
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    // The counter advances here whether or not any server heading was written. The
                    // next Heading 1 is therefore numbered one past the servers number.
                    sectionid++; //Printers Section

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Printers"))
                    {
                        string sectionTitlePrint = "";
                        string sectionTextPrint = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitlePrint, ref sectionTextPrint, "Printers",
                          IL8N.IL8NHelper._getstring("Full Detail Report", "S47", "Printers"),
                          IL8N.IL8NHelper._getstring("Full Detail Report", "S83", "This section contains a listing of all printers categorized by a combination of domain or workgroup membership and method of access. Alerts for SNMP-enabled printers are also displayed in red."));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S47", "Printers"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Network Printers Section                   
                        // Printers is numbered by post-increment. Its writer receives the default
                        // text and table font sizes explicitly.
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitlePrint, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextPrint);
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        AddPrintersSection(ref word, data, OfficeWordAPIUtil.DefaultFontSize, OfficeWordAPIUtil.DefaultTableFontSize, pcm, networkLargeFullDetail2Variables); //Printers
                        if (!lastSectionId.Equals("Printers"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Network Shares"))
                    { 
                        string sectionTitleNS = "";
                        string sectionTextNS = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleNS, ref sectionTextNS, "Network Shares",
                          IL8N.IL8NHelper._getstring("Full Detail Report", "S49", "Network Shares"),
                          IL8N.IL8NHelper._getstring("Full Detail Report", "S85", "This section contains a listing of all network shares categorized first by domain or workgroup membership, and then by machine."));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S48", "NetworkShares"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Network Shares Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleNS, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextNS);
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        AddNetworkSharesSection(ref word, data, pcm, networkLargeFullDetail2Variables); //Network Shares

                        // The network file system part follows the shares only when Linux tables
                        // exist. It stays inside the same section, before its page break.
                        if (data.HasLinuxDataTables())
                        {
                            AddNetworkFileSystemSectionToDocument(ref word, data, pcm);           //Network FIle System
                        }

                        if (!lastSectionId.Equals("Network Shares"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications"))
                    {
                        // Major Applications resolves only its title here. The intro depends on
                        // worksheet mode and on whether the template text was customised.
                        string sectionTitleMaMa = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S51", "Major Applications"));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S50", "MajorApplications"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Major Applications Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleMaMa, "Heading 1");

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        if (addField)
                        {
                            OfficeWordAPIUtil.AddParagraph(word, "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.", alignParagraph: HorizontalAlignmentType.Justify);
                        }
                        else
                        {
                            bool sectionTextDifferent = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications");
                            if (sectionTextDifferent)
                            {
                                // Custom text replaces the whole default intro, including the
                                // gray-highlight explanation.
                                string find = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Major Applications").SectionOriginalText);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, find);
                            }
                            else
                            {
                                // The default intro uses three runs so that only the word for
                                // highlighted carries a gray highlight, as the text describes.
                                Run run6 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S118", "This section contains a listing of major applications with corresponding version numbers and the number of computers the application was detected on.") + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S119", "Applications that appear on more than three computers are") + " ");
                                Run run7 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S87","highlighted"));
                                run7.HighlightColor = HighlightColor.Default;
                                // The highlight is assigned twice; the last value, Gray25, is the
                                // one kept.
                                run7.HighlightColor = HighlightColor.Gray25;
                                Run run8 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S120", "in gray for easy recognition."));
                                Independentsoft.Office.Word.Paragraph paragraph2 = new Independentsoft.Office.Word.Paragraph();
                                paragraph2.Add(run6);
                                paragraph2.Add(run7);
                                paragraph2.Add(run8);
                                // Spacing after the paragraph is set to zero lines before it is
                                // added to the body.
                                paragraph2.Spacing = new Spacing() { AfterLines = 0 };
                                word.Body.Add(paragraph2);
                            }    
                        }

                        // The major apps table is written through ComplianceHelper with addField,
                        // the NA module value and the rename flag.
                        ComplianceHelper.AddMajorAppsSection(ref word, data, addField, Survey.Model.Survey.InFormModule.NA, pcm, false, GetRenameNoDomainToOther(networkLargeFullDetail2Variables)); //Major Apps
                        if (!lastSectionId.Equals("Major Applications"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "System Password Strength Assessment"))
                    {
                        string sectionTitleSpsa = "";
                        string sectionTextSpsa = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleSpsa, ref sectionTextSpsa, "System Password Strength Assessment",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S53", "System Password Strength Assessment"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S122", "This section contains password strength analysis in order to determine risk. Systems with security risks are highlighted in red."));

                        // This section needs both a positive row count after the English check and
                        // a run check. Rows from a non-English MBSA run were zeroed, so the
                        // section is skipped even though rows exist.
                        if (msbaPwdEntries > 0 && data.WasMBSAPasswordsRun())
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S52", "MBSA"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Patch Status Fast
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleSpsa, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(word);

                            if (addField)
                            {
                                OfficeWordAPIUtil.AddParagraph(word, "This section contains password strength analysis through MBSA in order to determine risk.", alignParagraph: HorizontalAlignmentType.Justify);
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextSpsa);
                            }
                            // The ranges table is written straight after the intro, with no empty
                            // paragraph between them.
                            AddMsbaRangesTable(ref word, data, pcm);
                            if (!lastSectionId.Equals("System Password Strength Assessment"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Patch Summary"))
                    {
                        string sectionTitlePS = "";
                        string sectionTextPS = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitlePS, ref sectionTextPS, "Patch Summary",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S55", "Patch Summary"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S453", "This section contains the patching status of computers determined through Windows Update. Windows Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Security and critical updates are bolded."));

                        // The section is written when any of the four counts is positive or MBSA
                        // updates were run. Example: MBSA 0, Windows Update 12, Linux 0 and Mac 0
                        // writes it; all four at 0 writes it only if WasMBSAUpdatesRun returns
                        // true.
                        if (!(msbaUpdatesEntries <= 0 && wuEntries <= 0 && linuxUpdatesEntries <= 0 && macUpdatesEntries <= 0) || data.WasMBSAUpdatesRun())
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S54", "PatchSummary"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Patch Summary                       
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitlePS, "Heading 1");

                            if (addField)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                // The worksheet text names only the sources whose tables exist:
                                // Linux and Mac, Linux only, Mac only, or neither. MBSA and
                                // Windows Update are mentioned in every variant.
                                if (data.HasLinuxDataTables())
                                {
                                    if (data.HasMacDataTables())
                                    {
                                        OfficeWordAPIUtil.AddParagraph(word, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates, macOS SoftwareUpdate, and Linux Package Managers. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. macOS SoftwareUpdate and Linux Package Managers check the remote repos for available updates, bug fixes and patches. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    }
                                    else
                                    {
                                        OfficeWordAPIUtil.AddParagraph(word, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates and Linux Package Managers. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. Linux Package Managers checks the remote repos for available updates, bug fixes and patches. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    }
                                }
                                else
                                {
                                    if (data.HasMacDataTables())
                                    {
                                        OfficeWordAPIUtil.AddParagraph(word, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer, Windows Updates and macOS SoftwareUpdate. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. MacOS SoftwareUpdate checks the remote repos for available updates, bug fixes and patches. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    }
                                    else
                                    {
                                        OfficeWordAPIUtil.AddParagraph(word, "This section contains the patching status of computers determined through the Microsoft Baseline Security Analyzer and Windows Update. MBSA gathers data through a remote scan and looks primarily for Security Updates. Windows Update checks the local computer for all non-hidden updates. ", alignParagraph: HorizontalAlignmentType.Justify);
                                    }
                                }
                            }
                            else
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(word);
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextPS);
                            }
                            // The patch ranges writer gets addField but not the variables object.
                            AddPatchRangesSection(ref word, data, addField, pcm);
                            if (!lastSectionId.Equals("Patch Summary"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup"))
                    {
                        string sectionTitleEsb = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S57", "Endpoint Security and Backup"));
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S56", "SecurityAndBackup"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Security and Backup Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleEsb, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        // Custom text replaces the logo intro, but the legend paragraph below is
                        // written in both cases.
                        bool sectionTextDifferent = CustomReportHelperNA.SectionTextCustomDifferent(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup");
                        if (sectionTextDifferent)
                        {
                            string find = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup", CustomReportHelperNA.GetCustomReportSection(networkLargeFullDetail2Variables.customReportTemplate, "Endpoint Security and Backup").SectionOriginalText);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, find);
                        }
                        else
                        {
                            // The default intro interleaves logo runs with styled product names so
                            // each data source appears next to its icon. The paragraph is created
                            // justified and empty, then filled run by run.
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S126", "This section contains a listing of detected anti-virus, anti-spyware, firewall, and backup information as detected through") + " ");
                            Run run2 = OfficeWordAPIUtil.SecurityCenter_Logo();
                            Run run3 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S127", "Security Center"), false, true, true);
                            Run run4 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S90", "and/or") + " ");
                            Run run5 = OfficeWordAPIUtil.InstalledServices_Logo();
                            Run run6 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S128", "Installed Services"), false, true, true);
                            Run run7 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S92", "for major vendors. This list is categorized by domain or workgroup membership."));
                            Independentsoft.Office.Word.Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph("", alignParagraph: HorizontalAlignmentType.Justify);
                            paragraph3.Add(run1);
                            paragraph3.Add(run2);
                            paragraph3.Add(run3);
                            paragraph3.Add(run4);
                            paragraph3.Add(run5);
                            paragraph3.Add(run6);
                            paragraph3.Add(run7);
                            word.Body.Add(paragraph3);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        // The legend explains the red None value and the check and X marks shown
                        // in the tables. It is always written after the intro, whether that intro
                        // is custom or default.
                        Run run9 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring("Full Detail Report", "S130", "The 'Name' column contains either the name of the product,") + " ");
                        Run run10 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring("Full Detail Report", "S94", "None"), color:"red");
                        Run run11 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S131", "indicating the that machine returned information but no product was found, or <empty> indicating that information was not obtainable. Additionally, a status of") + " ");
                        Run run12 = OfficeWordAPIUtil.Check_MarkRun();
                        Run run13 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S132", "indicates 'yes',") + " ");
                        Run run14 = OfficeWordAPIUtil.X_MarkRun();
                        Run run15 = OfficeWordAPIUtil.CreateRun(" " + IL8N.IL8NHelper._getstring("Full Detail Report", "S134", "indicates 'no', or <empty> indicates that a status was not available."));
                        Independentsoft.Office.Word.Paragraph paragraph4 = new Independentsoft.Office.Word.Paragraph();
                        paragraph4.Add(run9);
                        paragraph4.Add(run10);
                        paragraph4.Add(run11);
                        paragraph4.Add(run12);
                        paragraph4.Add(run13);
                        paragraph4.Add(run14);
                        paragraph4.Add(run15);
                        word.Body.Add(paragraph4);
                        OfficeWordAPIUtil.AddEmptyParagraph(word, 1);

                        // The third argument is null; addField, the saved services and the
                        // variables object are forwarded to the security and backup writer.
                        AddSecurityAndBackupSection(ref word, data, null, addField, savedServices, pcm, networkLargeFullDetail2Variables); //SecBackup
                        
                        if (!lastSectionId.Equals("Endpoint Security and Backup"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Remote Listening Ports"))
                    {
                        string sectionTitleRlp = "";
                        string sectionTextRlp = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleRlp, ref sectionTextRlp, "Remote Listening Ports",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S59", "Remote Listening Ports"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S96", "This section contains a list of common ports/protocols assessed, and is categorized by domain or workgroup membership.  Items with a red check indicate a potential risk."));

                        // Listening ports are numbered by post-increment and written with the
                        // template or S96 text.
                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S58", "ListeningPorts"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Listening Ports Section                   
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleRlp, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextRlp);
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        AddListeningPortsSection(ref word, data, pcm, networkLargeFullDetail2Variables); //Listening Ports
                        if (!lastSectionId.Equals("Remote Listening Ports"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Access"))
                    {
                        string sectionTitleIa = "";
                        string sectionTextIa = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleIa, ref sectionTextIa, "Internet Access",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S61", "Internet Access"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S138", "This section lists the latency between the computer and both Google and Yahoo, as well as a trace route to Google for further diagnostics if needed."));

                        // Without internet access rows, the section gets no bookmark, heading or
                        // number even when the template includes it.
                        if (wanEntries > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S60", "InternetAccess"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Internet Access Section
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleIa, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextIa);
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            AddInternetTable(ref word, data, pcm); //Internet Access
                            if (!lastSectionId.Equals("Internet Access"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }
                    }
                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Speed Test"))
                    {
                        string sectionTitleEST = "";
                        string sectionTextEST = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleEST, ref sectionTextEST, "External Speed Test",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S63", "External Speed Test"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S141", "This section displays upload and download speed."));

                        if (ndtEntries > 0)
                        {
                            // The speed test bookmark and heading are written whenever ndts has
                            // rows, before knowing whether any test succeeded.
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S62", "SpeedTest"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Speed tests Section
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleEST, "Heading 1");

                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            // The count is of ndts rows whose error column is empty. If there are
                            // none, only the unreachable-server message is written: no template
                            // text, no gauges, no table and no page break.
                            int failedSpeedTests = 0;
                            data.db.GetCountFromTable("ndts", "error = ''", ref failedSpeedTests);
                            if (failedSpeedTests < 1)
                            {
                                OfficeWordAPIUtil.AddParagraph(word, IL8N.IL8NHelper._getstring("Full Detail Report", "S140", "No NDT servers were reachable. Outbound port 7123 may be blocked."), alignParagraph: HorizontalAlignmentType.Justify);
                            }
                            else
                            {
                                // The server list is loaded only on the success path. It is handed
                                // to the summary table and cleared afterwards.
                                List<Ndt> ndtTestList = data.GetNdtServer();
                                OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextEST);
                                OfficeWordAPIUtil.AddEmptyParagraph(word);

                                // The gauges are written before the summary table, both through
                                // the chunk manager.
                                AddSpeedtestGauges(ref word, data, pcm); //GaugeGraphs
                                AddSpeedtestTable(ref word, data, ndtTestList, pcm); //Speed tests Summary
                                ndtTestList.Clear();
                                if (!lastSectionId.Equals("External Speed Test"))
                                    OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                            }
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Internet Domain"))
                    {
                        string sectionTitleInd = "";
                        string sectionTextInd = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleInd, ref sectionTextInd, "Internet Domain",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S65", "Internet Domain"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S143", "This section contains the WHOIS and MX records for domains added to this assessment. WHOIS information helps determine domain ownership and renewal, while MX records indicate the server responsible for handling email requests (this may redirect elsewhere if acting as a spam filtering service)."));

                        // WHOIS and MX data appear only when external domains were recorded;
                        // otherwise the section uses no number.
                        if (externalDomainEntries > 0)
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S64", "InternetDomain"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Internet Domain Section
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleInd, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextInd);

                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            AddExternalDomainsTable(ref word, data, pcm); //External Domains
                            if (!lastSectionId.Equals("Internet Domain"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "External Security Vulnerabilities"))
                    {
                        string sectionTitleEsv = "";
                        string sectionTextEsv = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleEsv, ref sectionTextEsv, "External Security Vulnerabilities",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S67", "External Security Vulnerabilities"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S145", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."));

                        // OpenVAS results need a builder and at least one scan. A null builder
                        // skips the section without using a number. The builder writes its table
                        // straight into word, without pcm.
                        if (openVasBuilder != null && openVasBuilder.HasScans())
                        {
                            OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S66", "ExternalScan"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Scan Results Section
                            OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleEsv, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextEsv);
                            OfficeWordAPIUtil.AddEmptyParagraph(word);
                            openVasBuilder.AddFullDetailTableReportModernization(word, data, addField);
                            if (!lastSectionId.Equals("External Security Vulnerabilities"))
                                OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                        }
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Local Accounts"))
                    {
                        string sectionTitleLa = "";
                        string sectionTextLa = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleLa, ref sectionTextLa, "Local Accounts",
                            IL8N.IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S499", "This section contains a list of local accounts with information on each account."));

                        // The Local Accounts bookmark is the literal id rather than a translated
                        // string, and its default title comes from the Excel report's S442 entry.
                        OfficeWordAPIUtil.AddBookmark("LocalAccounts", word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Local Accounts Section                     
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionid++ + " - " + sectionTitleLa, "Heading 1");

                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextLa);
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        AddLocalAccountsTable(ref word, data, pcm, reportStyle);
                        if (!lastSectionId.Equals("Local Accounts"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }

                    if (CustomReportHelperNA.IncludeSection(networkLargeFullDetail2Variables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
                    {
                        string sectionTitleAI = "";
                        string sectionTextAI = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkLargeFullDetail2Variables.customReportTemplate, ref sectionTitleAI, ref sectionTextAI, "Appendix I: Detailed Computer Analysis",
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S69", "Appendix I: Detailed Computer Analysis"),
                            IL8N.IL8NHelper._getstring("Full Detail Report", "S147", "This section provides additional information on the servers, workstations, and devices in this report. Details are obtained via RPC, WMI or local scan."));

                        OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring("Full Detail Report", "S68", "AppendixI"), word, networkLargeFullDetail2Variables.bookmarkidAndTargetDict, pcm); //Appendix I Section
                        // The appendix heading has no number and does not advance sectionid.
                        OfficeWordAPIUtil.AddParagraphStyle(word, sectionTitleAI, "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(word, sectionTextAI);
                        OfficeWordAPIUtil.AddEmptyParagraph(word);
                        // The detailed server table receives the saved services, the passed-in
                        // reportStyle and the variables object.
                        AddDetailedServerTable(ref word, data, savedServices, pcm, reportStyle, networkLargeFullDetail2Variables);
                        if (!lastSectionId.Equals("Appendix I: Detailed Computer Analysis"))
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref word, pcm);
                    }
                }

                // The finishing order matters. Trailing breaks are stripped and the document is
                // cleaned before the last chunk is saved.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(word);
                OfficeApiUtil.CleanDoc(word);
                pcm.SaveChunk(word);
                // After the last chunk is saved, the first file is rewritten with bookmark targets
                // from the shared dictionary. The dictionary is complete only once every section
                // has run.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(networkLargeFullDetail2Variables.bookmarkidAndTargetDict); 

            }
            catch (Exception e)
            {
                // The failure is written to the console and the report log but not rethrown. Steps
                // after the failing point, including the final save and the bookmark rewrite, do
                // not run.
                Console.WriteLine(e.ToString());
                ReportLogger.Log("Error generating document: " + e);
            }


            Profiler.Trace("End");

            // The culture is restored both after success and after a caught exception, since the
            // catch does not rethrow.
            System.Threading.Thread.CurrentThread.CurrentCulture = defaultCulture;
        }


    }
}
