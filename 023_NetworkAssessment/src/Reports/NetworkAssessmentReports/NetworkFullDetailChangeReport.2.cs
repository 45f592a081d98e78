/*
 * Assembles a landscape document that compares two assessment data sets, oldData and newData,
 * section by section, and then writes it either to the given stream or to a page-chunk manager.
 * GenerateAssessmentDocument sets the thread culture and picks header and cover text by report
 * type. It then adds the cover and the table of contents, followed by each section the custom
 * report template includes, and hands each table to a sibling helper that receives both data sets.
 * Two counters drive heading numbers: num for top-level sections and dsi for subsections inside a
 * domain, and each advances only when its section is actually written. The document is passed by
 * ref through the chunk-aware helpers, and any exception is printed to the console and swallowed
 * before the original thread culture is restored.
 */
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using NetworkDetectiveHelper;
using NetworkAssessment;
using System.Threading;
using NetworkAssessment.style;
using NetworkAssessment.Openvas;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// reportType is compared with ReportTypes.Types values cast to int. It selects the header
        /// and cover wording and which sections can appear at all. A value matching none of the
        /// listed types still produces a body, but this method then sets no headers, footers or
        /// ReportName for it. When pcm is null the finished document is saved to outStream;
        /// otherwise it goes to pcm.SaveChunk and outStream is not written here. vulnData,
        /// oldVulnData and previousOpenVasBuilder are only forwarded to helpers. openVasBuilder is
        /// forwarded too and also drives the external vulnerabilities section.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, NetworkFullDetailChangeReportVariables2 networkFullDetailChangeReportVariables, VulnerabilityScan vulnData, VulnerabilityScan oldVulnData, OpenVasBuilder openVasBuilder = null, int reportType = (int)ReportTypes.Types.NetworkAssessmentChangeReport, OpenVasBuilder previousOpenVasBuilder = null, PageChunkManager pcm = null)
        {
            // Both the caller's style and the style carried by newData get their run date from
            // newData, so code reading either style object sees the same date. This happens before
            // the try, so a failure in these calls propagates to the caller instead of being
            // swallowed.
            reportStyle.SetRunDateAd(newData, true);
            newData.reportStyle.SetRunDateAd(newData, true);

            // Captured before the culture is changed so it can be put back at the very end of the
            // method, after the catch has absorbed any failure.
            var oldOldThreadCurrentCulture = Thread.CurrentThread.CurrentCulture;

            // The variables object holds a reference to the caller's style, so the IsLandscape,
            // HeaderPadding, header and ReportName changes made below are visible on the caller's
            // reportStyle as well. Helpers that read _reportStyle see the same instance.
            networkFullDetailChangeReportVariables._reportStyle = reportStyle;

            try
            {
                // The thread culture affects how numbers and dates are formatted in the generated
                // text. A null or empty culture string falls back to en-US. A name the CultureInfo
                // constructor does not recognise throws, and that exception lands in the outer
                // catch, so no document is produced.
                if (string.IsNullOrEmpty(oldData.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(oldData.culture);
                }

                // This second assignment is the one left in effect, so the report is formatted
                // with newData's culture, or with en-US when it is empty. oldData.culture must
                // still be a valid name, because it is constructed first and an invalid one throws
                // before this point.
                if (string.IsNullOrEmpty(newData.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(newData.culture);
                }

                // These style settings are made before the page size is read and before
                // SetHeadersAndFooters and AddCoverTable run. Any of those style calls that read
                // these properties therefore see the landscape values. The padding value is passed
                // to the style exactly as given.
                networkFullDetailChangeReportVariables._reportStyle.IsLandscape = true;
                networkFullDetailChangeReportVariables._reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil apiStyle = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A new document is created on every call. Everything below appends to its body in
                // the order the calls run, so the order of the blocks in this method is the order
                // of sections in the finished report.
                Independentsoft.Office.Word.WordDocument document = new Independentsoft.Office.Word.WordDocument();

                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                // A single section carries the shared margins and the landscape page size for the
                // whole document. It is attached to the body before any content is added.
                Section docSection = new Section();
                docSection.PageMargins = pageMargins;

                docSection.PageSize = networkFullDetailChangeReportVariables._reportStyle.GetLandscapePageSize();

                document.Body.Section = docSection;

                // Style definitions and the list style are installed before any paragraph uses
                // "Heading 1" or "Heading 2" below.
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);

                // num is the top-level heading number. It is set to 1 only after the cover and the
                // table of contents, and each block increments it only after writing its heading,
                // so excluded or skipped sections leave no gaps. For example, with Discovery Tasks
                // excluded, Assessment Summary is headed "1 - ..." and the first matched domain "2
                // - ...".
                int num;

                // Only the network change report lets the custom template override the header and
                // cover wording. The other report types below use fixed localized strings,
                // whatever the template says.
                if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport) // Network change report 
                {
                    string headerTitle = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Change Report");
                    string headerAssessmentText = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");
                    string coverPageTitle = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Full Detail Report");
                    string coverPageAssessmentText = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment");

                    // Each value comes from GetCustomOrOriginalSectionText, which receives the
                    // template, a key such as "Header Title" and a localized default. These four
                    // resolved strings feed the headers and the cover lines.
                    headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        networkFullDetailChangeReportVariables.customReportTemplate,
                        "Header Title",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Change Report"));
                    headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        networkFullDetailChangeReportVariables.customReportTemplate,
                        "Header Assessment Text",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        networkFullDetailChangeReportVariables.customReportTemplate,
                        "Cover Page Title",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Change Report"));
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        networkFullDetailChangeReportVariables.customReportTemplate,
                        "Cover Page Assessment Text",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment"));
                    // Headers and footers are built from the two resolved header strings.
                    // ReportName then holds the two cover lines: the assessment text first and the
                    // title second.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document,
                        headerTitle,
                        headerAssessmentText);
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> {
                        coverPageAssessmentText,
                        coverPageTitle };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.GDPRAssessmentChangeReport) // GDPR change report 
                {
                    // The GDPR, HIPAA, Cyber Risk, NIST CSF, CMMC and UK GDPR branches each set a
                    // header pair and a two-line ReportName, and the second cover line always
                    // repeats the header title. GDPR and UK GDPR share the S200 header title and
                    // differ only in the assessment line.
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S200", "Network Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S201", "GDPR ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S202", "GDPR Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S200", "Network Change Summary Report") };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.HipaaAssessmentChangeReport) // HIPAA change report 
                {
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S203", "HIPAA Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S204", "HIPAA ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S205", "HIPAA Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S203", "HIPAA Change Summary Report") };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.CyberRiskAssessmentChangeReport) // Cyber Risk change report 
                {
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S206", "Cyber Risk Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S207", "CYBER RISK ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S208", "Cyber Risk Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S206", "Cyber Risk Change Summary Report") };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.NistCSFChangeReport) // NIST CSF change report 
                {
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S502", "NIST CSF Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S503", "NIST CSF ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S504", "NIST CSF Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S502", "NIST CSF Change Summary Report") };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.CMMCChangeReport) // CMMC change report 
                {
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S505", "CMMC Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S506", "CMMC ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S507", "CMMC Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S505", "CMMC Change Summary Report") };
                }
                else if (reportType == (int)Reports.ReportTypes.Types.UKGDPRAssessmentChangeReport) // UKGDPR change report 
                {
                    networkFullDetailChangeReportVariables._reportStyle.SetHeadersAndFooters(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S200", "Network Change Summary Report"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S508", "UK GDPR ASSESSMENT"));
                    networkFullDetailChangeReportVariables._reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S509", "UK GDPR Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S200", "Network Change Summary Report") };
                }

                // The cover table is added only after ReportName and the headers have been set for
                // the matching report type. For an unmatched reportType, the style keeps whatever
                // ReportName it already held.
                networkFullDetailChangeReportVariables._reportStyle.AddCoverTable(document);
                // Page-break and empty-paragraph helpers that take pcm receive the document by
                // ref, so they can replace the instance. That is why every later call uses the
                // same document variable rather than a copy saved earlier.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref document, pcm);

                // The table of contents is built before any section body. It receives the same
                // data sets, scan builders, report type, variables object and pcm that the section
                // code below uses.
                TableOfContents(ref document, newData, vulnData, oldData, openVasBuilder, reportType, previousOpenVasBuilder, networkFullDetailChangeReportVariables, pcm);
                // This is the id of the last section the template includes. In this method it is
                // checked only after Discovery Tasks, to decide whether a page break should follow
                // that section.
                networkFullDetailChangeReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkFullDetailChangeReportVariables.customReportTemplate);

                num = 1;
                // Every top-level block follows the same pattern. It asks the template whether the
                // section is included and resolves its title and intro text. It then writes a
                // numbered Heading 1 and a bookmark, an empty paragraph, the intro and the
                // section's table, and finally increments num.
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Discovery Tasks"))
                {
                    string title = "";
                    string text = "";
                    // title and text are filled in through ref. The localized title and the empty
                    // string passed last are the defaults offered for this section.
                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                        ref title,
                        ref text,
                        "Discovery Tasks",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "Discovery Tasks"),
                        "");

                    // The heading text is the number, a dash and the resolved title, for example
                    // "1 - Discovery Tasks" when this is the first section written.
                    OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                    // The bookmark is added right after the heading paragraph, giving the section
                    // the fixed anchor name "DiscoveryTasks". Renaming the string renames the
                    // anchor in the output.
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", document);
                    OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                    // Besides both data sets, Discovery Tasks receives the current scan builder,
                    // the previous one, the report type and pcm.
                    AddDiscoveryTasksTable(ref document, newData, oldData, vulnData, openVasBuilder, reportType, previousOpenVasBuilder, pcm);

                    // The page break is skipped only when Discovery Tasks is the template's last
                    // included section; otherwise the next section starts on a new page.
                    if (!networkFullDetailChangeReportVariables.lastIncludedSectionId.Equals("Discovery Tasks"))
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref document, pcm);
                    num++;
                }

                // Assessment Summary is written for every report type whenever the template
                // includes it.
                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Assessment Summary"))
                {
                    string title = "";
                    string text = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                        ref title,
                        ref text,
                        "Assessment Summary",
                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S32", "Assessment Summary"),
                        "");

                    OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                    OfficeWordAPIUtil.AddBookmark("AssessmentSummary", document);
                    OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                    // The summary table lives in NetworkFullDetailChangeReport2. It is the only
                    // call in this method that receives oldVulnData, so a comparison of the two
                    // vulnerability scans can only come from here.
                    NetworkFullDetailChangeReport2.AddAssessmentSummaryTable(ref document, newData, oldData, vulnData, oldVulnData, pcm, openVasBuilder, reportType, previousOpenVasBuilder);

                    // Unlike the break after Discovery Tasks, this break is unconditional. A break
                    // left at the very end of the document is handled by
                    // RemovePageBreaksOrNewlinesAtEndOfDocx before saving.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref document, pcm);
                    num++;
                }

                // Both lists are loaded through the same helper with the same report-type flag, so
                // the old and new lists are built under the same rule and their names can be
                // matched below.
                List<SqlDomain> domains = newData.GetDomainsAddOtherWorkgroupIfNegativeComputers(NetworkFullDetailChangeReport2.GetRenameNoDomainToOther(reportType));
                List<SqlDomain> oldDomains = oldData.GetDomainsAddOtherWorkgroupIfNegativeComputers(NetworkFullDetailChangeReport2.GetRenameNoDomainToOther(reportType));

                // Everything from here to the end of the body sits inside this block. That
                // includes the post-domain sections such as Non A/D Devices, Patch Summary, Local
                // Accounts and Appendix I, so when the new domain list is null none of them are
                // written.
                if ((newData != null) && (domains != null))
                {
                    // domaini numbers the bookmarks of domains that get a section, for example
                    // Domain0 and Domain1, and prefixes their subsection anchors, as in 0Users. It
                    // is kept separate from num.
                    int domaini = 0;

                    foreach (SqlDomain domain in domains)
                    {
                        // A failure inside one domain is printed, and the loop moves on to the
                        // next domain. Because num and domaini advance only at the end of this
                        // try, a domain that throws partway keeps whatever it already wrote but
                        // consumes no number. The next domain then reuses the same heading number
                        // and bookmark index.
                        try
                        {
                            var oldOrderedDomains = oldDomains;
                            // The lookup of old domains is keyed by lowercased name and is rebuilt
                            // for every new domain. If two old domains share a name ignoring case,
                            // Add throws every time, the catch swallows it each time, and no
                            // domain sections are written at all.
                            Dictionary<string, SqlDomain> odmLookup = new Dictionary<string, NetworkAssessment.SQLite.Data.SqlDomain>();

                            foreach (var d in oldOrderedDomains)
                            {
                                odmLookup.Add(d.Name.ToLower(), d);
                            }

                            // A domain found only in the new data has nothing to be compared with
                            // and is skipped entirely: it gets no heading, and num and domaini are
                            // not advanced. Domains found only in the old data are never visited,
                            // because the loop runs over the new list.
                            if (odmLookup.ContainsKey(domain.Name.ToLower()) == false)
                                continue;

                            var oldDomain = odmLookup[domain.Name.ToLower()];

                            // Either template key enables both kinds of heading. A workgroup is
                            // written when only "Domain: " is included, and a real domain when
                            // only "Workgroup: " is. When both are excluded, nothing for this
                            // domain is written and neither counter moves.
                            bool isDomainSectionIncluded = CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain: ");
                            bool isWorkgroupSectionIncluded = CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Workgroup: ");
                            if (isDomainSectionIncluded || isWorkgroupSectionIncluded)
                            {
                                // dsi numbers this domain's Heading 2 subsections and restarts at
                                // 1 for each domain. Each subsection increments it only when it is
                                // written. For example, with num at 3 and only Domain Controllers
                                // and Users included, the headings are 3.1 and 3.2.
                                int dsi = 1;
                                //Domain
                                if (domain.IsWorkgroup == false)
                                {
                                    string customTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate,
                                        "Domain: ",
                                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "Domain") + ": ");
                                    // The domain heading is the template title, defaulting to the
                                    // localized "Domain" plus ": ", with the domain name appended,
                                    // for example "3 - Domain: " followed by the name.
                                    OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + customTitle + domain.name, "Heading 1");
                                }
                                else
                                {
                                    string customTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkFullDetailChangeReportVariables.customReportTemplate,
                                        "Workgroup: ",
                                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S199", "Workgroup") + ": ");
                                    // For a workgroup, the domain object builds the heading from
                                    // the template title and from the same rename flag that was
                                    // used when the domain lists were loaded.
                                    OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + domain.GetWorkgroupColonDomainNameStringReplacedWithTranslatedOtherEndpoints(customTitle, NetworkFullDetailChangeReport2.GetRenameNoDomainToOther(reportType)), "Heading 1");
                                }
                                OfficeWordAPIUtil.AddBookmark("Domain" + domaini.ToString(), document);
                                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                // Domain Controllers, FSMO Roles, Organizational Units and Group
                                // Policy Objects are written only for real domains, never for
                                // workgroups. The last three also require the network change
                                // report type.
                                if (domain.IsWorkgroup == false)
                                {
                                    //Domain Controllers
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Controllers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Domain Controllers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "Domain Controllers"),
                                            "");

                                        // The count in the sentence below comes from the new data
                                        // only, while the table further down receives both data
                                        // sets.
                                        int domainControllerCount = newData.GetDomainControllers(domain.id).Count;

                                        // Subsection headings combine the domain number with dsi,
                                        // for example "3.1 - ...". Their bookmarks prefix a fixed
                                        // name with domaini, for example "0DomainControllers" for
                                        // the first domain that gets a section.
                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "DomainControllers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        OfficeWordAPIUtil.AddParagraph(document, domainControllerCount.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S34", "domain controllers discovered") + ":");

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        // This helper takes the old domain before the new one and
                                        // oldData before newData. Many of the later table helpers
                                        // take the new domain first, and their argument orders
                                        // differ from call to call, so keep each call's own order
                                        // when editing.
                                        AddDomainControllersTable(ref document, oldDomain, domain, oldData, newData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        // Each subsection ends with a plain empty paragraph and
                                        // then the chunk-aware variant, which receives the
                                        // document by ref together with pcm.
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    // FSMO Roles, Organizational Units and Group Policy Objects
                                    // appear only in the network change report, and only inside
                                    // the real-domain branch.
                                    if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "FSMO Roles"))
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "FSMO Roles",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S8", "FSMO Roles"),
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S35", "There are a set of roles needed to operate a Windows domain.  These roles are called Flexible Single Master Operation (FSMO, pronounced \"Fiz-mo\") roles."));

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "FSMORoles", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            // Unlike most sections, these three print their intro
                                            // with AddParagraphPreserveNewlines and follow it with
                                            // a fixed empty paragraph. Their defaults are
                                            // non-empty descriptions rather than the empty string.
                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            // The argument order here is the new domain, the old
                                            // domain, newData and then oldData.
                                            AddFsmoRolesTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }


                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Organizational Units"))
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "Organizational Units",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "Organizational Units"),
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S36", "Active Directory is organized into basic organizational units."));

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "OrganizationalUnits", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            // The OU list, like the group policy list below,
                                            // receives neither the document by ref nor pcm, unlike
                                            // the table helpers.
                                            AddOuList(document, domain, oldDomain, newData, oldData);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }

                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Group Policy Objects"))
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "Group Policy Objects",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "Group Policy Objects"),
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S37", "Lists Organization Units (OU) and applied group policies."));

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "GroupPolicyObjects", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            AddGroupPolicyList(document, domain, oldDomain, newData, oldData);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }

                                    }

                                }

                                // Users is written for domains and workgroups alike, and for every
                                // report type.
                                if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Users"))
                                {
                                    string title = "";
                                    string text = "";
                                    CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                        ref title,
                                        ref text,
                                        "Users",
                                        NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Users"),
                                        "");

                                    OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                    OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "Users", document);

                                    OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                    OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                    // The total counts this domain's users in the new data only.
                                    // The table below receives both data sets.
                                    OfficeWordAPIUtil.AddParagraph(document, newData.GetUsersForDomain(domain.id).Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S38", "total users"));

                                    OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                    // reportStyle is passed directly rather than through the
                                    // variables object. Both refer to the same instance, which was
                                    // set at the start of the method.
                                    AddUsersTable(ref document, domain, newData, oldDomain, oldData, reportStyle, pcm);

                                    OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                    OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                    dsi++;
                                }

                                // Security Groups need both the network change report type and a
                                // real domain.
                                if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                                {
                                    if (domain.IsWorkgroup == false)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Security Groups"))
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "Security Groups",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S12", "Security Groups"),
                                                "");

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "SecurityGroups", document);


                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                            AddSecurityGroupsTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }
                                    }
                                }

                                // Computer subsections come from ActiveDirectoryComputers, which
                                // runs for every report type and for workgroups as well as
                                // domains. It receives num, dsi and domaini by ref, so any change
                                // it makes carries into the numbering and bookmark prefixes of
                                // every subsection that follows.
                                ActiveDirectoryComputers(ref document, newData, oldData, domain, oldDomain, ref num, ref dsi, ref domaini, reportStyle, networkFullDetailChangeReportVariables, pcm);

                                // The server, share, application and DNS subsections below appear
                                // only in the network change report.
                                if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                                {
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MS SQL Servers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "MS SQL Servers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "MS SQL Servers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "MSSQLServers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        // The five server-table calls from here through the
                                        // mail-server section pass the new domain and newData
                                        // first, followed by the old domain and oldData.
                                        AddSqlServersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Web Servers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Web Servers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Web Servers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "WebServers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        AddWebServersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Time Servers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Time Servers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S16", "Time Servers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "TimeServers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        AddTimeServersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Printers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Printers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S18", "Printers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "Printers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        AddPrintersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Exchange Servers"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Exchange Servers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "Exchange Servers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "ExchangeServers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        AddExchangeServersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    // Mac database servers need Mac tables in the new data as well
                                    // as the template entry. The old data is not checked, and the
                                    // helper lives in NetworkFullDetailChangeReport2.
                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Database Servers") && newData.HasMacDataTables())
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "MacOS Database Servers",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S514", "MacOS Database Servers"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "MacOSDatabaseServers", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        NetworkFullDetailChangeReport2.AddMacDatabaseServersTable(ref document, domain, newData, oldDomain, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Network Shares"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Network Shares",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Network Shares"),
                                            "");

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "NetworkShares", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                        // The share helpers pass the new domain and the old domain
                                        // first, followed by newData and oldData, which differs
                                        // from the server tables above.
                                        AddNetworkSharesTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        dsi++;
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "NFS Shares"))
                                    {
                                        // NFS shares are written only when the new data has Linux
                                        // tables. Otherwise no heading is written and dsi stays
                                        // unchanged, so the next subsection takes this number.
                                        if (newData.HasLinuxDataTables())
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "NFS Shares",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S510", "NFS Shares"),
                                                "");

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "NFSShares", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                            AddNFSSharesTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "MacOS Shared Folders"))
                                    {
                                        // Mac shared folders likewise depend on Mac tables in the
                                        // new data. Note that the bookmark suffix is "MacShares",
                                        // not the section key.
                                        if (newData.HasMacDataTables())
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "MacOS Shared Folders",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S515", "MacOS Shared Folders"),
                                                "");

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "MacShares", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                            NetworkFullDetailChangeReport2.AddMacSharesTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }
                                    }

                                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Major Applications"))
                                    {
                                        string title = "";
                                        string text = "";
                                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                            ref title,
                                            ref text,
                                            "Major Applications",
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Major Applications"),
                                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S39", "This section only shows changes in number of computers with the particular version of the application listed."));

                                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                        OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "MajorApplications", document);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);

                                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                        // Each data set is queried with its own domain's id: the
                                        // old domain id for oldData and the new one for newData.
                                        int winSoftwareOldCount = oldData.GetWindowsMajorAppsForDomain(oldDomain.id).Count;
                                        int winSoftwareNewCount = newData.GetWindowsMajorAppsForDomain(domain.id).Count;

                                        int macSoftwareOldCount = oldData.GetMacOsMajorAppsForDomain(oldDomain.id).Count;
                                        int macSoftwareNewCount = newData.GetMacOsMajorAppsForDomain(domain.id).Count;

                                        // The Linux counts stay 0, and no Linux table is written,
                                        // unless the new data has Linux tables. The same new-data
                                        // check also guards the query against oldData.
                                        int linuxSoftwareOldCount = 0;
                                        int linuxSoftwareNewCount = 0;
                                        if (newData.HasLinuxDataTables())
                                        {
                                            linuxSoftwareOldCount = oldData.GetLinuxOsMajorAppsForDomain(oldDomain.id).Count;
                                            linuxSoftwareNewCount = newData.GetLinuxOsMajorAppsForDomain(domain.id).Count;
                                        }


                                        // A platform table appears when either data set has apps
                                        // for it, so a platform present in only one of the two
                                        // still gets a table. For example, 0 old and 4 new Mac
                                        // apps produces a Mac table, while 0 and 0 produces none.
                                        // The string argument is the platform label given to the
                                        // shared table helper.
                                        if (winSoftwareOldCount > 0 || winSoftwareNewCount > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S197", "Windows Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(document);
                                            AddApplicationsTable(ref document, domain, oldDomain, newData, oldData, "Windows", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        }

                                        if (macSoftwareOldCount > 0 || macSoftwareNewCount > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S198", "Mac OS Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(document);
                                            AddApplicationsTable(ref document, domain, oldDomain, newData, oldData, "Mac OS", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        }

                                        if (linuxSoftwareOldCount > 0 || linuxSoftwareNewCount > 0)
                                        {
                                            OfficeWordAPIUtil.AddParagraph(document, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S512", "Linux OS Applications"));
                                            OfficeWordAPIUtil.AddEmptyParagraph(document);
                                            AddApplicationsTable(ref document, domain, oldDomain, newData, oldData, "Linux OS", pcm);
                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 2);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                        }

                                        // dsi advances once for the Major Applications heading as
                                        // a whole, even when none of the three platform tables is
                                        // written.
                                        dsi++;
                                    }

                                    // Domain DNS is written for real domains only.
                                    if (domain.IsWorkgroup == false)
                                    {
                                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain DNS"))
                                        {
                                            string title = "";
                                            string text = "";
                                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                                ref title,
                                                ref text,
                                                "Domain DNS",
                                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "Domain DNS"),
                                                "");

                                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + "." + dsi.ToString() + " - " + title, "Heading 2");
                                            OfficeWordAPIUtil.AddBookmark(domaini.ToString() + "DomainDNS", document);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                            AddDnsTable(ref document, domain, oldDomain, newData, oldData, pcm);

                                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                            dsi++;
                                        }
                                    }

                                }

                                // Both counters advance once for each domain that reaches this
                                // point, after all its subsections. The next matched domain
                                // therefore gets the next heading number and bookmark index.
                                num++;
                                domaini++;
                            }
                        }
                        catch (Exception e)
                        {
                            // Only the exception is printed. Whatever this domain already added
                            // stays in the document.
                            Console.WriteLine(e);
                        }
                    }

                    // DHCP and Internet Access are written only in the network change report. They
                    // follow all domains and are numbered with whatever num value the domain loop
                    // left.
                    if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)//network report only
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Domain Service: DHCP"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Domain Service: DHCP",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S14", "Domain Service: DHCP"),
                                "");

                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("DomainServiceDHCP", document);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                            // The DHCP table is built from the two whole data sets rather than per
                            // domain.
                            AddDhcpTable(ref document, newData, oldData, pcm);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                            num++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Access"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Internet Access",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Internet Access"),
                                "");

                            // Internet Access needs a record in both data sets. If either is null,
                            // the title is still resolved but nothing is written and num is
                            // unchanged.
                            InternetAccess ia = newData.GetInternetAccess();
                            InternetAccess oldIa = oldData.GetInternetAccess();

                            if (ia != null && oldIa != null)
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                                OfficeWordAPIUtil.AddBookmark("InternetAccess", document);

                                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                AddInternetTable(ref document, newData, oldData, pcm);

                                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                num++;
                            }
                        }

                    }

                    // Non A/D Devices is written for every report type and compares the two whole
                    // data sets.
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Non A/D Devices"))
                    {
                        string title = "";
                        string text = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                            ref title,
                            ref text,
                            "Non A/D Devices",
                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S24", "Non A/D Devices"),
                            "");

                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                        OfficeWordAPIUtil.AddBookmark("NonA/DDevices", document);

                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                        AddNonActiveDirectoryServersTable(ref document, newData, oldData, pcm);

                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                        num++;
                    }

                    // Internet Domain and System Password Strength Assessment are written only in
                    // the network change report.
                    if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Internet Domain"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Internet Domain",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Internet Domain"),
                                "");

                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("InternetDomain", document);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                            AddExternalDomainsTable(ref document, newData, oldData, pcm);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                            num++;
                        }

                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "System Password Strength Assessment"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "System Password Strength Assessment",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "System Password Strength Assessment"),
                                "");

                            // The password section is shown when the new data reports that the
                            // password check ran or has values. The old data is not consulted for
                            // this decision.
                            if (newData.WasMBSAPasswordsRun() || newData.MBSAPasswordsHasValues())
                            {
                                OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                                OfficeWordAPIUtil.AddBookmark("SystemPasswordStrengthAssessment", document);

                                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                                AddMsbaRangesTable(ref document, newData, oldData, pcm);

                                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                                OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                                num++;
                            }
                        }

                    }

                    // Linux patch data counts as present when the row count read from
                    // linuxPkgsPatches in the new data is above zero. The table is queried only
                    // when the new data has Linux tables.
                    bool linuxMbsaExists = false;
                    if (newData.HasLinuxDataTables())
                    {
                        int linuxCount = 0;
                        newData.db.GetCountFromTable("linuxPkgsPatches", "", ref linuxCount);
                        linuxMbsaExists = linuxCount > 0;
                    }

                    // Patch Summary is open to every report type, but only when the new data has
                    // update results in either form or Linux patch rows were found. This data
                    // check wraps the template check, so missing data hides the section whatever
                    // the template includes.
                    if (newData.WasMBSAUpdatesRun() || newData.MbsaWindowsUpdateListHasValues() || linuxMbsaExists)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Patch Summary"))
                        {
                            string title = "";
                            string text = "";
                            // The intro default is looked up in the "Full Detail Report" category
                            // rather than in this class's category.
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Patch Summary",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S27", "Patch Summary"),
                                NetworkAssessment.IL8N.IL8NHelper._getstring("Full Detail Report", "S453", "This section contains the patching status of computers determined through Windows Update. Windows Update checks the local computer for all non-hidden updates. Missing updates in both areas are highlighted in red. Security and critical updates are bolded."));

                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("PatchSummary", document);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);

                            // The patch ranges come from the new data only, via the non-change
                            // report's helper, and are added without pcm.
                            NetworkFullDetail.AddPatchRangesSection(document, newData, false);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                            num++;
                        }
                    }


                    // Listening Ports is written only in the network change report.
                    if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Listening Ports"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Listening Ports",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Listening Ports"),
                                "");

                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("ListeningPorts", document);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                            AddListeningPortsTable(ref document, newData, oldData, pcm);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                            num++;
                        }

                    }

                    // external security vulnerabilities
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "External Security Vulnerabilities"))
                    {
                        string title = "";
                        string text = "";
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                            ref title,
                            ref text,
                            "External Security Vulnerabilities",
                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"),
                            NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S209", "This section contains an overview of external vulnerabilities detected during the scan, with items in red indicating a risk."));

                        // External vulnerabilities need a builder that has scans; otherwise no
                        // heading is written and num keeps its value. In this section the bookmark
                        // is added before the heading, the reverse of the other sections.
                        if (openVasBuilder != null && openVasBuilder.HasScans())
                        {
                            OfficeWordAPIUtil.AddBookmark("ExternalSecurityVulnerabilities", document);
                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddEmptyParagraph(document);
                            OfficeWordAPIUtil.AddParagraphPreserveNewlines(document, text);
                            OfficeWordAPIUtil.AddEmptyParagraph(document);
                            bool hideRedColors = false;
                            // Only the current builder's table is written here;
                            // previousOpenVasBuilder is not used in this section.
                            openVasBuilder.AddFullDetailTable(document, newData, hideRedColors);
                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                            OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                            num++;
                        }
                    }

                    // local accounts
                    if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Local Accounts"))
                    {
                        string title = "";
                        string text = "";
                        // The default title for Local Accounts is looked up in the
                        // FullDetailExcelReport category.
                        CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                            ref title,
                            ref text,
                            "Local Accounts",
                            NetworkAssessment.IL8N.IL8NHelper._getstring("FullDetailExcelReport", "S442", "Local Accounts"),
                            "");

                        OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                        OfficeWordAPIUtil.AddBookmark("LocalAccounts", document);

                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                        // The total adds Mac users to the local accounts when Mac tables exist,
                        // all from the new data. For example, 12 local accounts and 3 Mac users
                        // print "15 total local accounts".
                        int totalLocalAccountsCount = newData.GetLocalAccounts().Count;

                        if (newData.HasMacDataTables())
                        {
                            totalLocalAccountsCount += newData.GetMacUsers().Count;
                        }

                        OfficeWordAPIUtil.AddParagraph(document, totalLocalAccountsCount.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S214", "total local accounts"));

                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                        // As with Users, the caller's reportStyle is passed directly.
                        AddLocalAccountsTable(ref document, newData, oldData, reportStyle, pcm);

                        OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                        OfficeWordAPIUtil.AddChunkableEmptyPara(ref document, pcm);
                        num++;
                    }

                    //Appendix I
                    if (reportType == (int)Reports.ReportTypes.Types.NetworkAssessmentChangeReport)
                    {
                        if (CustomReportHelperNA.IncludeSection(networkFullDetailChangeReportVariables.customReportTemplate, "Appendix I: Detailed Computer Analysis"))
                        {
                            string title = "";
                            string text = "";
                            CustomReportHelperNA.GetSectionTitleAndText(networkFullDetailChangeReportVariables.customReportTemplate,
                                ref title,
                                ref text,
                                "Appendix I: Detailed Computer Analysis",
                                NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S40", "Appendix I: Detailed Computer Analysis"),
                                "");

                            OfficeWordAPIUtil.AddParagraphStyle(document, num.ToString() + " - " + title, "Heading 1");
                            OfficeWordAPIUtil.AddBookmark("AppendixIDetailedComputerAnalysis", document);

                            OfficeWordAPIUtil.AddEmptyParagraph(document, 1);

                            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(document, text);

                            AddDetailedServerTable(ref document, newData, oldData, pcm);
                        }
                    }
                }

                // This runs after every section so that any break or empty paragraphs left by the
                // last section written are dealt with before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

                // With a page-chunk manager, the final document goes to pcm.SaveChunk and
                // outStream is left untouched here. Without one, the document is saved straight to
                // outStream.
                if (pcm != null) { pcm.SaveChunk(document); }
                else
                { document.Save(outStream); }
            }
            catch (Exception e)
            {
                // Any failure is printed and swallowed, including an unknown culture name or an
                // error while saving. The caller gets no exception, and when the failure happens
                // before the save, nothing is written to outStream.
                Console.WriteLine(e.ToString());
            }

            // This restores the culture captured at entry. It sits after the catch, which swallows
            // every exception, so it runs both on success and after a handled failure.
            Thread.CurrentThread.CurrentCulture = oldOldThreadCurrentCulture;
        }
    }
}
