/*
 * Builds a security risk report as a Word document in memory from an assessment, its vulnerability
 * and wireless scans, survey issues and, when given, an earlier assessment to compare against.
 * GenerateAssessmentDocument switches the thread culture, sets up the page, styles, headers and
 * cover, writes a table of contents, and then calls the section writers in a fixed order. Each
 * section is written only if the custom template includes it and its data is present, and a page
 * break follows unless it is the template's last included section. TableOfContent applies the same
 * checks in the same order, so its numbering and hyperlinks match the bookmarks the sections
 * place. A SecurityClientRiskReportVariables instance carries the style, template and last-section
 * id through every call, and any exception is logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.style;
using System.Drawing;
using NetworkAssessment.Properties;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds only static members, so all per-report state travels through parameters and the
    /// SecurityClientRiskReportVariables instance rather than through fields on this class.
    /// </summary>
    public class SecurityClientRiskReport
    {
        /// <summary>
        /// Key namespace for every IL8NHelper._getstring lookup in this class; each "S.." id is
        /// resolved under this category, with the English text as the fallback.
        /// </summary>
        public const string category = "RiskReport";
        /// <summary>
        /// Sorts disks by total size, largest first, because d2 is compared to d1; totals of 100
        /// and 250 come out as 250 then 100.
        /// </summary>
        public static System.Comparison<myDisk> sortTotal = delegate(myDisk d1, myDisk d2)
        {
            return d2.total.CompareTo(d1.total);
        };

        /// <summary>
        /// Same descending pattern on pctUsed: 90 sorts ahead of 40.
        /// </summary>
        public static System.Comparison<myDisk> sortPctUsed = delegate(myDisk d1, myDisk d2)
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };

        /// <summary>
        /// Descending on available space, so the disk with the most free space comes first.
        /// </summary>
        public static System.Comparison<myDisk> sortFreeSpace = delegate(myDisk d1, myDisk d2)
        {
            return d2.avail.CompareTo(d1.avail);
        };

        public const string _defaultFontName = "Calibri";
        /// <summary>
        /// Six-digit hex RGB shading for the dark-web table header cells.
        /// </summary>
        private static Independentsoft.Office.Word.Color grayIOWColor = new Independentsoft.Office.Word.Color("D9D9D9");
        /// <summary>
        /// Lighter hex RGB shading applied to every other data row of the dark-web table.
        /// </summary>
        private static Independentsoft.Office.Word.Color lightgrayIOWColor = new Independentsoft.Office.Word.Color("F0F0F0");
        private static Independentsoft.Office.Word.Color yellowDiffIOWColor = new Independentsoft.Office.Word.Color("FFFF00");

        /// <summary>
        /// Per-run state bag. One instance is created in GenerateAssessmentDocumentBytes (or
        /// supplied by a caller of GenerateAssessmentDocument) and passed to every section writer,
        /// so nothing about a single report lives in static fields.
        /// </summary>
        public class SecurityClientRiskReportVariables
        {
            /// <summary>
            /// Assigned at the start of GenerateAssessmentDocument; the section methods read page
            /// size, chart quality, alpha and date formatting from it.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Stays null unless a template is passed in; every CustomReportHelperNA call receives
            /// it unchanged, whether it is null or not.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Replaced by SecurityAssessment.GroupWifiScans during generation; the initial empty
            /// dictionary only matters if a caller reads it before that.
            /// </summary>
            public Dictionary<string, WifiNetwork> wifiScansGrouped = new Dictionary<string, WifiNetwork>();

            public int totalHigh = 0;
            public int totalMedium = 0;
            public int totalLow = 0;
            public int totalFalsePositive = 0;
            public int totalHosts = 0;
            public int totalOpenPorts = 0;
            public Dictionary<string, List<string>> dictIssuesIp = new Dictionary<string, List<string>>();
            public Dictionary<string, OpenVas7Nvt> dictNvt = new Dictionary<string, OpenVas7Nvt>();
            public Dictionary<string, List<string>> dictVulnerabilityResult = new Dictionary<string, List<string>>();
            /// <summary>
            /// Id of the template's last included section, set before any section is written. Each
            /// section compares it with its own id to decide whether to add a trailing page break.
            /// </summary>
            public string lastIncludedSectionId = "";
        }

        /// <summary>
        /// Per-drive size record; the three comparisons above order lists of these by total,
        /// percent used or available space.
        /// </summary>
        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }

        /// <summary>
        /// Convenience entry point that renders the report into a MemoryStream and returns its
        /// bytes. reportName becomes reportTitle, which only selects which header and cover strings
        /// are used.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly,
                OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet,
                SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Risk Report", bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null
        )
        {
            // A fresh variables object per call keeps each report's template and section state
            // apart.
            SecurityClientRiskReportVariables securityClientRiskReportVariables = new SecurityClientRiskReportVariables();
            securityClientRiskReportVariables.customReportTemplate = passedCustomReportTemplate;

            // GenerateAssessmentDocument logs and swallows its own exceptions. If anything throws
            // before doc.Save, this stream receives nothing and the returned array is empty.
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, reportParameterCollection, makeReadOnly, string.Empty, openVasBuilder, 
                    internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, securityClientRiskReportVariables, reportName, isBaseline);
            return outStream.ToArray();
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, string coverImagePath, 
					OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet,
                    SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, SecurityClientRiskReportVariables securityClientRiskReportVariables, 
		    string reportTitle = "Risk Report", bool isBaseline = false)
        {
            // The caller's culture is captured so it can be put back after generation, because the
            // steps below change the thread culture.
            CultureInfo currculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            securityClientRiskReportVariables._reportStyle = reportStyle;
            try
            {
                // Uses the assessment's own culture when one is set and falls back to en-US
                // otherwise. This affects culture-sensitive formatting done on this thread while
                // the document is built.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                OfficeWordAPIUtil API = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs ch = new ChartsAndGraphs(theme);
				
                WordDocument doc = new WordDocument();

                //Set up page size and orienation
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                // A single portrait section with the shared margins and the style's portrait page
                // size governs the whole body.
                Section docSection = new Section();
                     
                docSection.PageMargins = pageMargins;
                docSection.PageSize = securityClientRiskReportVariables._reportStyle.GetPortraitPageSize();
                
                doc.Body.Section = docSection;
                // Style definitions are installed before any content, so the "Heading 1" and
                // "tabletext" styles used later resolve to definitions in the document.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Groups the current wireless scans and stores the result on the shared variables
                // object.
                securityClientRiskReportVariables.wifiScansGrouped = SecurityAssessment.GroupWifiScans(wifiScans);
				
				// Localized defaults. These are kept as-is when reportTitle matches neither of the
				// two titles checked below.
				string topHeaderText = IL8NHelper._getstring(category, "S1", "Risk Report"); //"Risk Report";
                string sectionHeaderText = IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"); //"SECURITY ASSESSMENT";
                string reportName1 = IL8NHelper._getstring(category, "S1", "Risk Report"); //"Risk Report";
                string reportName2 = IL8NHelper._getstring(category, "S3", "Security Assessment"); //"Security Assessment";
				// For the two known titles, each string may be overridden by a custom template
				// section (such as "Header Title" or "Cover Page Title"), and the localized text
				// is the fallback. The baseline variant differs only in using S83 for the title
				// strings.
				if (reportTitle == "Risk Report")
                {
                    topHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Risk Report")); //"Risk Report";
                    sectionHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT")); //"SECURITY ASSESSMENT";
                    reportName1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Risk Report")); //"Risk Report";
					reportName2 = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Security Assessment")); //"Security Assessment";
                }
                else if (reportTitle == "Baseline Risk Report")
                {
					topHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S83", "Baseline Risk Report"));
                    sectionHeaderText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT")); //"SECURITY ASSESSMENT";
                    reportName1 = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S83", "Baseline Risk Report"));
                    reportName2 = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Security Assessment")); //"Security Assessment";
				}

                // Headers and footers take the possibly customized title and assessment text.
                securityClientRiskReportVariables._reportStyle.SetHeadersAndFooters(doc, topHeaderText, sectionHeaderText);
                // ReportName is set before AddCoverTable is called, in the order assessment text,
                // then report title.
                securityClientRiskReportVariables._reportStyle.ReportName = new List<string> { reportName2, reportName1 }; //{ "Security Assessment", "Risk Report"};

                // The cover goes first in the body, followed by a page break so the table of
                // contents starts on its own page.
                securityClientRiskReportVariables._reportStyle.AddCoverTable(doc); 
                OfficeWordAPIUtil.AddPageBreakUnused(doc);

                Dictionary<string, OpenVas7Nvt> dictNvt = new Dictionary<string, OpenVas7Nvt>();
                List<OpenVas7Nvt> issuesInDescendingOrder = dictNvt.Values.ToList();
                issuesInDescendingOrder.Sort(new OpenVas7NvtComparerByCvss());
                issuesInDescendingOrder.Reverse();
                
                // The table of contents is written before any section, using the same inclusion
                // checks as below, so its numbered hyperlinks line up with bookmarks added later.
                TableOfContent(doc, openVasBuilder, data, scans, securityClientRiskReportVariables);
                OfficeWordAPIUtil.AddPageBreakUnused(doc);

                // Must be set before the first section, since every section block compares its own
                // id with this value.
                securityClientRiskReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(securityClientRiskReportVariables.customReportTemplate);

                // For Discovery Tasks, Risk Score and Issues Summary the bookmark is added here,
                // before the section writer runs. The later sections add their own bookmarks
                // inside their methods.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Discovery Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);
                    DiscoveryTasks(doc, data, openVasBuilder, wifiScans, securityClientRiskReportVariables);
                    // No page break after the template's last included section, which keeps a
                    // blank page from trailing the document.
                    if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Discovery Tasks")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }
                // Current issues come from the assessment, scans, wireless data and the
                // issue-exception worksheet. Survey issues are appended when the caller supplies a
                // list.
                List<IssueDetail> issueList = SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection, openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // The comparison list stays null unless an earlier assessment with a non-null ad
                // is supplied; Risk Score and Issues Summary treat null as "no comparison".
                List<IssueDetail> oldIssueList = null;
                if (oldData != null && oldData.ad != null)
                {
                    oldIssueList= SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData, reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans, oldIssueExceptionWorksheet);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }
                // Baseline adjustment of the current issues against the earlier list happens only
                // when both a baseline run was requested and an earlier list exists.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                // Risk Score and Issues Summary receive the same issue lists, so the current score
                // matches in both sections.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Risk Score"))
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                    RiskScore(doc, issueList ,oldIssueList, securityClientRiskReportVariables);
                    if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Risk Score")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }

                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Issues Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark("IssuesSummary", doc);
                    IssuesSummary(doc, issueList, oldIssueList, isBaseline, securityClientRiskReportVariables);
                    if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Issues Summary")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }

                // External vulnerabilities need the template to include the section and the
                // builder to hold scans; TableOfContent uses the same two checks.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "External Vulnerabilities"))
                {
                    if (openVasBuilder.HasScans())
                    {
                        ExternalVulnerabilities(doc, openVasBuilder, securityClientRiskReportVariables._reportStyle, securityClientRiskReportVariables);
                        if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("External Vulnerabilities")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                    }
                }
                
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Internal Vulnerabilities"))
                {
                    // Internal vulnerabilities are gated on Issue.HasInternalScans over the passed
                    // scan array, not on internalScans.
                    if (Issue.HasInternalScans(scans))
                    {
                        InternalVulnerabilities(doc, scans, securityClientRiskReportVariables._reportStyle, securityClientRiskReportVariables);
                        if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Internal Vulnerabilities")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                    }
                }
                
                // Web content and local policy sections depend on per-computer data, so both are
                // skipped when the assessment has no computers.
                if (data.ComputerList.Count > 0)
                {
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Unrestricted Web Content"))
                    {
                        WebContent(doc, data, securityClientRiskReportVariables._reportStyle, securityClientRiskReportVariables);
                        if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Unrestricted Web Content")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                    }
                    
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Local Security Policy Consistency"))
                    {
                        LocalSecurityPolicyConsistency(doc, data, securityClientRiskReportVariables._reportStyle, securityClientRiskReportVariables);
                        if (!securityClientRiskReportVariables.lastIncludedSectionId.Equals("Local Security Policy Consistency")) OfficeWordAPIUtil.AddPageBreakUnused(doc);
                    }
                }

                // The dark web section is written only when a dark web scan exists and did not
                // error. It adds no page break afterwards because it is always the last section
                // written.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary"))
                {
                    if (DarkWebNA.hasDarkWebScan(data.ad) && !DarkWebNA.DwidScanErrored(data.ad))
                    {
                        DarkWebScanSummary(doc, data, securityClientRiskReportVariables._reportStyle, securityClientRiskReportVariables);
                    }
                }
                // Trims trailing page breaks or empty paragraphs left by the last written section
                // before the document is serialized.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }catch(Exception ex)
            {
                // Errors are logged and not rethrown, so callers get no exception; they see only a
                // missing or empty output.
                ReportLogger.Log("Error generating document: " + ex);
            }
            // Runs after both the success and the caught-failure paths, so the caller's culture is
            // always put back unless the logger itself throws.
            System.Threading.Thread.CurrentThread.CurrentCulture = currculture;

        }

        // **********************************
        // * Generate the Table of Contents *
        // **********************************
        public static void TableOfContent(Independentsoft.Office.Word.WordDocument doc, OpenVasBuilder openVasBuilder, SecurityAssessment data, OpenVas7Scan[] scans, SecurityClientRiskReportVariables securityClientRiskReportVariables)
        {
            // Numbers only the entries actually listed. If Discovery Tasks is excluded, Risk Score
            // becomes "1 - ".
            int TableOfContentNumber = 1;

            //Header 1
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S45", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Each entry's inclusion check mirrors the one in GenerateAssessmentDocument. The
            // bookmark names passed here must match the ones the sections add, or the hyperlinks
            // go nowhere.
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Discovery Tasks"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S4", "Discovery Tasks"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", title, TableOfContentNumber.ToString() + " - ", doc);
                TableOfContentNumber++;
            }

            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Risk Score"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Risk Score", IL8NHelper._getstring(category, "S26", "Risk Score"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", title, TableOfContentNumber.ToString() + " - ", doc);
                TableOfContentNumber++;
            }

            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Issues Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Issues Summary", IL8NHelper._getstring(category, "S34", "Issues Summary"));
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssuesSummary", title, TableOfContentNumber.ToString() + " - ", doc);
                TableOfContentNumber++;
            }

            // The title is resolved first, but the entry and counter increment are skipped when
            // there are no external scans, matching the body.
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "External Vulnerabilities"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "External Vulnerabilities", IL8NHelper._getstring(category, "S37", "External Vulnerabilities"));
                if (openVasBuilder.HasScans())
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalVulnerabilities", title, TableOfContentNumber.ToString() + " - ", doc);
                    TableOfContentNumber++;
                }
            }
            
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Internal Vulnerabilities"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Internal Vulnerabilities", IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"));
                if(Issue.HasInternalScans(scans))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalVulnerabilities", title, TableOfContentNumber.ToString() + " - ", doc);
                    TableOfContentNumber++;
                }
            }
            
            // Same computer-list gate as the body, so the web content and local policy entries
            // appear only when those sections will exist.
            if (data.ComputerList.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Unrestricted Web Content"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Unrestricted Web Content", IL8NHelper._getstring(category, "S68", "Unrestricted Web Content"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("WebContent", title, TableOfContentNumber.ToString() + " - ", doc);
                    TableOfContentNumber++;
                }
                
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Local Security Policy Consistency"))
                {
                    string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Local Security Policy Consistency", IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalSecurityPolicyConsistency", title, TableOfContentNumber.ToString() + " - ", doc);
                    TableOfContentNumber++;
                }
            }

            // Listed only for a present, non-errored dark web scan, matching the body's condition.
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary"))
            {
                string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary", IL8NHelper._getstring(category, "S69", "Dark Web Scan Summary"));
                if (DarkWebNA.hasDarkWebScan(data.ad) && !DarkWebNA.DwidScanErrored(data.ad))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DarkWebScanSummary", title, TableOfContentNumber.ToString() + " - ", doc);
                    TableOfContentNumber++;
                }
            }
        }

        // ************************
        // * Generate Discovery Tasks *
        // ************************
        public static void DiscoveryTasks(Independentsoft.Office.Word.WordDocument doc, SecurityAssessment data, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, SecurityClientRiskReportVariables securityClientRiskReportVariables)
        {
            string title = "";
            string text = "";
            // Fills title and text by reference, taking template values where present and the
            // localized defaults otherwise.
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Discovery Tasks", IL8NHelper._getstring(category, "S4", "Discovery Tasks"), IL8NHelper._getstring(category, "S5", "The following discovery tasks were performed:"));

            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, text, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Relative widths for the status, task and description columns; the three values add
            // up to 100.
            int[] widthOverride = { 5, 35, 60 };
            Table table = OfficeWordAPIUtil.BasicTable();  // Create a table with border

            Paragraph[] headers = new Paragraph[3];  // Create the headers
            // The status column header is left blank because its cells hold only a check or cross
            // mark.
            headers[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false);
            headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Task"), HorizontalAlignmentType.Left, true, false);
            headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Description"), HorizontalAlignmentType.Left, true, false);
            
            // Add header paragraphs to the table
            OfficeWordAPIUtil.CreateHeaderRow(headers, widthOverride, "", table);
            // Each of the eight task rows below follows the same pattern: new row and cells, cells
            // added in column order, row added to the table, then the cells filled.
            Row row;
            Cell cell_name, cell_description, cell_status;
            
            row = new Row();  
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell();  

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            // The status mark reflects whether port tests ran; the next row uses the same flag.
            cell_status.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testports));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Detect System Protocol Leakage"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Detects outbound protocols that should not be allowed."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row();  
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell();  

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            cell_status.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testports));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Detect Unrestricted Protocols"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Detects system controls for protocols that should be allowed but restricted."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row(); 
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell();  

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            // Browsing-control status follows whether URL tests ran.
            cell_status.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testurls));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Detect User Controls"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Determines if controls are in place for user web browsing."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row();  
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell(); 

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            // Wireless status comes from the count of wireless scans rather than a flag.
            cell_status.Add(OfficeWordAPIUtil.NumberCheck(wifiScans.Count));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Detect Wireless Access"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Detects and determines if wireless networks are available and secured."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row();  
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell(); 

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            // External status shows whether the OpenVas builder holds any scans.
            cell_status.Add(OfficeWordAPIUtil.TrueFalseCheck(openVasBuilder.HasScans()));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "External Security Vulnerabilities"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row(); 
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell(); 

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            // The share, domain policy and local policy rows all take their status from the number
            // of computers in the assessment.
            cell_status.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Network Share Permissions"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Documents access to file system shares."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row(); 
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell(); 

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            cell_status.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Domain Security Policy"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Documents domain computer and domain controller security policies."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            row = new Row(); 
            cell_status = new Cell();   
            cell_name = new Cell();  
            cell_description = new Cell(); 

            row.Add(cell_status);
            row.Add(cell_name);
            row.Add(cell_description);
            OfficeWordAPIUtil.AddRowToTable(table, row, 1);

            cell_status.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            cell_name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Local Security Policy"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell_description.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Documents and assesses consistency of local security policies."), HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            // Formatting passes run after all rows exist, so they reach every cell, including the
            // enlarged 28-size check and cross marks.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);
            doc.Body.Add(table);
        }

        // *****************
        // * Generate Risk Score *
        // *****************
        public static void RiskScore(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityClientRiskReportVariables securityClientRiskReportVariables)
        {
            string title = "";
            string text = "";
            // Default body text is two localized sentences joined by a space; a template's own
            // text replaces both.
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Risk Score", IL8NHelper._getstring(category, "S26", "Risk Score"), IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8NHelper._getstring(category, "S49", "The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, text, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Computed from the current issues only. Per the default text, the score reflects the
            // highest-risk issue.
            int riskScore = Issue.CalculateRiskScore(issueList);
            List<int> issueScores = new List<int>();
            string text1 = "";
            // The advisory sentence and the current score are included only for a positive score.
            // With a score of 0 the list gets no current value and the paragraph added below is
            // empty.
            if(riskScore > 0)
            {
                text1 = IL8NHelper._getstring(category, "S42", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                issueScores.Add(riskScore);
            }

            // When an earlier assessment exists, its score is appended after the current one. With
            // current 60 and old 45 the meter receives [60, 45]; with current 0 it receives just
            // [45].
            if(oldIssueList != null)
            {
                int oldRiskScore = Issue.CalculateRiskScore(oldIssueList);
                issueScores.Add(oldRiskScore);
            }

            // Both meter image variants are passed; which one is drawn is left to RiskMeterUtil.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, issueScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
			
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            OfficeWordAPIUtil.AddParagraph(doc, text1, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        // ************************************
        // * Generate Issues Summary *
        // ************************************
        public static void IssuesSummary(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline, SecurityClientRiskReportVariables securityClientRiskReportVariables)
        {
            string title = "";
            string text = "";
            // In baseline runs, a sentence is added noting that new issues since the previous scan
            // are left out.
            string defaultSectionText = IL8NHelper._getstring(category, "S35", "This section contains summary of issues detected during the Security Assessment. It is based on general industry-wide best practices and may indicate existing issues or points of interest.")+ " " + IL8NHelper._getstring(category, "S48", "The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            if(isBaseline)
            {
                defaultSectionText = defaultSectionText + " " + IL8NHelper._getstring(category, "S85", "Baseline reports do not include new issues that may have arisen since the previous scan."); 
            }
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Issues Summary", IL8NHelper._getstring(category, "S34", "Issues Summary"), defaultSectionText);

            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, text, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int riskScore = Issue.CalculateRiskScore(issueList);
            // Points per risk level are grouped in a sorted dictionary built from the current and
            // earlier lists; both the chart and the legend table below read it.
            SortedDictionary<int, List<IssueObj>> sortedPointsPerRisk = IssueUtil.GetIssueList(issueList,oldIssueList);

            // One of three chart renderings is chosen from the style's chart quality; any other
            // value adds no chart.
            if (securityClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap chartImage = ChartsAndGraphs.IssueBarGraph(sortedPointsPerRisk, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chartImage, HorizontalAlignmentType.Left));
                chartImage.Dispose();
            }
            else if (securityClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap chartImage = ChartsAndGraphs.IssueBarGraphBigger(sortedPointsPerRisk, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"), false, new ChartSettings(securityClientRiskReportVariables._reportStyle.GetAlphaValue()));
                // The larger bitmaps are placed at width 640 and a third of their pixel height, so
                // a 1200-pixel-tall image is placed at 400. Each bitmap is disposed right after
                // its paragraph is added.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartImage, 640, chartImage.Height / 3, HorizontalAlignmentType.Left));
                chartImage.Dispose();
            }
            else if (securityClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap chartImage = ChartsAndGraphs.IssueBarGraphBigger(sortedPointsPerRisk, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"), true, new ChartSettings(securityClientRiskReportVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chartImage, 640, chartImage.Height / 3, HorizontalAlignmentType.Left));
                chartImage.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // A centered caption joins a bold label run and a plain run spelling out the scoring
            // formula.
            Run runOverallIssueScore = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score") + ": ", true);
            Run runFormat = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S47", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            p.Add(runOverallIssueScore);
            p.Add(runFormat);
            doc.Body.Add(p);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The legend table reuses the sorted points and draws 3D styling only for the
            // Transparent3D quality.
            ChartsAndGraphs.IssueGraphLegendTable(sortedPointsPerRisk, doc, securityClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(securityClientRiskReportVariables._reportStyle.GetAlphaValue()));
        }

        // ******************************
        // * Generate External Vulnerabilities *
        // ******************************
        public static void ExternalVulnerabilities(Independentsoft.Office.Word.WordDocument doc, OpenVasBuilder openVasBuilder, IReportStyle _reportStyle, SecurityClientRiskReportVariables securityClientRiskReportVariables, Func<string, string> headingFormatter = null)
        {
            string title = "";
            string text = "";
            // The default text is empty, so a body paragraph appears only when the template
            // supplies text.
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "External Vulnerabilities", IL8NHelper._getstring(category, "S37", "External Vulnerabilities"), "");

			// Optional hook for callers to rewrite the heading; the calls in this file leave it
			// null.
			if (headingFormatter != null) {
				title = headingFormatter(title);
			}
            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            // The bookmark that the table of contents links to is added right after the heading.
            OfficeWordAPIUtil.AddBookmark("ExternalVulnerabilities", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);
            
            // The summary depends on the builder's runtime type. OpenVas5Builder is tested first;
            // a builder of neither type gets just the heading and text.
            if (openVasBuilder is OpenVas5Builder)
            {
                OpenVas5Builder _ov = (OpenVas5Builder)openVasBuilder;
                // The scans are copied to an array before being passed to the totals and summary
                // helpers.
                OpenVas5Scan[] scans = _ov.GetScans().ToArray();
                //Severities of Appliance report
                ReportOpenVas5.GetTotals(scans.ToArray());

                //Severities of Appliance report
                ReportOpenVas5.AddSummary(doc, scans, true, _reportStyle);
            } else
            if (openVasBuilder is OpenVas7Builder)
            {
                OpenVas7Builder _ov = (OpenVas7Builder)openVasBuilder;
                OpenVas7Scan[] scans = _ov.GetScans().ToArray();
                //Severities of Appliance report
                VulnerbilityScanDetailReport.GetTotals(scans.ToArray());
                //Severities of Appliance report
                VulnerbilityScanDetailReport.AddSummary(doc, scans, true, _reportStyle, true);
            }
        }

        // ******************************
        // * Generate Internal Vulnerabilities *
        // ******************************
        public static void InternalVulnerabilities(Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, IReportStyle _reportStyle, SecurityClientRiskReportVariables securityClientRiskReportVariables, Func<string, string> headingFormatter = null)
        {
            string title = "";
            string text = "";
            // The default text says issues are listed by severity with affected nodes; the
            // template may replace it.
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Internal Vulnerabilities", IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"), IL8NHelper._getstring(category, "S50", "This section details the issues discovered in order of severity. For each issue, the affected nodes are also listed."));

			if (headingFormatter != null) {
				title = headingFormatter(title);
			}
            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("InternalVulnerabilities", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, text, HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //Severities of Appliance report
            VulnerbilityScanDetailReport.GetTotals(scans);

            // When ids are returned, they are printed under an introductory sentence as a numbered
            // list.
            List<string> nvtList = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            if (nvtList.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, VulnerabilitiesSummaryReport.appliancesUsedText(), HorizontalAlignmentType.Left, false, false, false);
                for (int i = 0; i < nvtList.Count; i++)
                {
                    // Display numbers are 1-based: index 0 is shown as "1. " followed by the id.
                    int j = i + 1;
                    OfficeWordAPIUtil.AddParagraph(doc, j.ToString() + ". " + nvtList[i], HorizontalAlignmentType.Left, false, false, false);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            //Severities of Appliance report
            VulnerbilityScanDetailReport.AddSummary(doc, scans, false, _reportStyle, true);
        }

        // ***************************
        // *  Dark Web Scan Summary  * 
        // ***************************
        public static void DarkWebScanSummary(Independentsoft.Office.Word.WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReportVariables securityClientRiskReportVariables, Func<string, string> headingFormatter = null)
        {
            // The title uses the template override or the localized default. Whether the section
            // text differs from the original decides which intro paragraph is built.
            string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary", IL8NHelper._getstring(category, "S69", "Dark Web Scan Summary"));
            bool isSectionTextCustom = CustomReportHelperNA.SectionTextCustomDifferent(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary");
            if (headingFormatter != null)
            {
                title = headingFormatter(title);
            }

            // Here the bookmark is added before the page-broken heading, unlike the vulnerability
            // sections, which add it after.
            OfficeWordAPIUtil.AddBookmark("DarkWebScanSummary", doc);
            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (isSectionTextCustom)
            {
                // The custom text falls back to the section's stored original text when no
                // override applies.
                string summaryText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary", CustomReportHelperNA.GetCustomReportSection(securityClientRiskReportVariables.customReportTemplate, "Dark Web Scan Summary").SectionOriginalText);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, summaryText, HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {

                // The default intro is built from three runs, with the middle one wrapped in a
                // hyperlink and given the shared hyperlink color.
                Paragraph p1 = new Paragraph();
                Run r1 = new Run(IL8NHelper._getstring(category, "S82", "The following results were retrieved using a preliminary scan of the Dark Web using ID Agent ("));
                Run run2 = new Run("www.idagent.com");
                run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
                Hyperlink myHyper = new Hyperlink();
                myHyper.Target = "https://www.idagent.com";
                Run r3 = new Run(").");


                p1.Add(r1);
                myHyper.Add(run2);
                p1.Add(myHyper);
                p1.Add(r3);

                doc.Body.Add(p1);
            }
                      
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The note reports the per-domain display cap, which depends on whether the assessment
            // has a dark web id table; the loop below applies the matching limit constant.
            if (!DarkWebNA.HasDwidTable(data.ad))
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81", "Only the first 5 per domain are listed here."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); 
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81000", "Only the first 100 per domain are listed here."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table table = OfficeWordAPIUtil.BasicTable();

            // Relative column widths for email, password or hash, date and source; they add up to
            // 100. All header text uses run size 18.
            int[] colNums = new int[] { 28, 39, 20, 13 };
            int plainTableFontSize = 18;
            // Column headers with gray background
            // Email
            Paragraph paragraphEmail = new Paragraph();
            Run runEmail = new Run(IL8NHelper._getstring(category, "S71", "Email"));//"Email");
            runEmail.FontSize = plainTableFontSize;
            paragraphEmail.Add(runEmail);
            // Each of the four header cells is built the same way: a bold cell of its column
            // width, gray clear shading, single black borders on all sides and 50-twip margins.
            Cell cell = OfficeWordAPIUtil.CreateCellBold(paragraphEmail, colNums[0]);
            cell.Shading = new Shading(ShadingPattern.Clear);
            cell.Shading.BackgroundColor = grayIOWColor;
            cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
            cell.TopBorder.Color = OfficeWordAPIUtil.Black;
            cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
            cell.RightBorder.Color = OfficeWordAPIUtil.Black;
            cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            cell.BottomBorder.Color = OfficeWordAPIUtil.Black;
            cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            cell.LeftBorder.Color = OfficeWordAPIUtil.Black;

            cell.TopMarginException = new Width(TableWidthUnit.Twips, 50);
            cell.BottomMarginException = new Width(TableWidthUnit.Twips, 50);
            cell.RightMarginException = new Width(TableWidthUnit.Twips, 50);
            cell.LeftMarginException = new Width(TableWidthUnit.Twips, 50);

            // Password, Hash
            Paragraph paragraphFirst = new Paragraph();
            Run runFirst = new Run(IL8NHelper._getstring(category, "S72", "Password/SHA1"));//"Password/SHA1");
            runFirst.FontSize = plainTableFontSize;
            paragraphFirst.Add(runFirst);
            Cell cell2 = OfficeWordAPIUtil.CreateCellBold(paragraphFirst , colNums[1]);
            cell2.Shading = new Shading(ShadingPattern.Clear);
            cell2.Shading.BackgroundColor = grayIOWColor;
            cell2.TopBorder = new TopBorder(StandardBorderStyle.Single);
            cell2.TopBorder.Color = OfficeWordAPIUtil.Black;
            cell2.RightBorder = new RightBorder(StandardBorderStyle.Single);
            cell2.RightBorder.Color = OfficeWordAPIUtil.Black;
            cell2.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            cell2.BottomBorder.Color = OfficeWordAPIUtil.Black;
            cell2.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            cell2.LeftBorder.Color = OfficeWordAPIUtil.Black;

            cell2.TopMarginException = new Width(TableWidthUnit.Twips, 50);
            cell2.BottomMarginException = new Width(TableWidthUnit.Twips, 50);
            cell2.RightMarginException = new Width(TableWidthUnit.Twips, 50);
            cell2.LeftMarginException = new Width(TableWidthUnit.Twips, 50);

            // The date and source headers are centered; email and password stay left-aligned.
            Paragraph paragraphThird = new Paragraph();
            paragraphThird.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run runThird = new Run(IL8NHelper._getstring(category, "S73", "Compromise Date"));//"Compromise Date");
            runThird.FontSize = plainTableFontSize;
            paragraphThird.Add(runThird);
            Cell cell3 = OfficeWordAPIUtil.CreateCellBold(paragraphThird, colNums[2]);
            cell3.Shading = new Shading(ShadingPattern.Clear);
            cell3.Shading.BackgroundColor = grayIOWColor;
            cell3.TopBorder = new TopBorder(StandardBorderStyle.Single);
            cell3.TopBorder.Color = OfficeWordAPIUtil.Black;
            cell3.RightBorder = new RightBorder(StandardBorderStyle.Single);
            cell3.RightBorder.Color = OfficeWordAPIUtil.Black;
            cell3.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            cell3.BottomBorder.Color = OfficeWordAPIUtil.Black;
            cell3.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            cell3.LeftBorder.Color = OfficeWordAPIUtil.Black;

            cell3.TopMarginException = new Width(TableWidthUnit.Twips, 50);
            cell3.BottomMarginException = new Width(TableWidthUnit.Twips, 50);
            cell3.RightMarginException = new Width(TableWidthUnit.Twips, 50);
            cell3.LeftMarginException = new Width(TableWidthUnit.Twips, 50);


            Paragraph paragraphFourth = new Paragraph();
            paragraphFourth.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run runFourth = new Run(IL8NHelper._getstring(category, "S76", "Source"));//"Source");
            runFourth.FontSize = plainTableFontSize;
            paragraphFourth.Add(runFourth);
            Cell cell4 = OfficeWordAPIUtil.CreateCellBold(paragraphFourth, colNums[3]);
            cell4.Shading = new Shading(ShadingPattern.Clear);
            cell4.Shading.BackgroundColor = grayIOWColor;
            cell4.TopBorder = new TopBorder(StandardBorderStyle.Single);
            cell4.TopBorder.Color = OfficeWordAPIUtil.Black;
            cell4.RightBorder = new RightBorder(StandardBorderStyle.Single);
            cell4.RightBorder.Color = OfficeWordAPIUtil.Black;
            cell4.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            cell4.BottomBorder.Color = OfficeWordAPIUtil.Black;
            cell4.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
            cell4.LeftBorder.Color = OfficeWordAPIUtil.Black;

            cell4.TopMarginException = new Width(TableWidthUnit.Twips, 50);
            cell4.BottomMarginException = new Width(TableWidthUnit.Twips, 50);
            cell4.RightMarginException = new Width(TableWidthUnit.Twips, 50);
            cell4.LeftMarginException = new Width(TableWidthUnit.Twips, 50);


            // The header row is added before any data, and its Header flag is set to False so Word
            // does not repeat it as a header row.
            Row fieldsRow = new Row();
            fieldsRow.Add(cell);
            fieldsRow.Add(cell2);
            fieldsRow.Add(cell3);
            fieldsRow.Add(cell4);

            table.Add(fieldsRow);
            fieldsRow.Header = ExtendedBoolean.False;

            // count numbers only the rows actually added and drives the alternating shading.
            // dictWebsitesCount tracks how many rows each email domain has used.
            int count = 0;
            Dictionary<string, int> dictWebsitesCount = new Dictionary<string, int>();
            // Outputs come from the dark web id table or the older result source; the summary and
            // the no-compromise check below both use this full list.
            List<DarkWebNA.DarkWebOutput> darkWebOutputs = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data.ad);


            try
            {
                // Newest compromise first, dates parsed as en-US, then by domain, email and
                // password. If any date fails to parse, the exception is logged and the list keeps
                // its original order, because the assignment never happens.
                darkWebOutputs = darkWebOutputs.OrderByDescending(q => DateTime.Parse(q.CompromiseDate, new CultureInfo("en-US"))).ThenBy(o => o.EmailDomain).ThenBy(p => p.Email).ThenBy(r => r.Password).ToList();
            } catch(Exception ex)
            {
                ReportLogger.Log(ex);
            }

            // Each output becomes one four-cell row: email, secret, date and source.
            foreach (DarkWebNA.DarkWebOutput dWB in darkWebOutputs)
            {
                List<String> compromiseItems = new List<string>();
                compromiseItems.Add(dWB.Email);
                // A password is shown only if it contains a character other than '*'. For "****"
                // or an empty value, the Sha1OrLastDocId field is shown instead.
                if (!string.IsNullOrEmpty(dWB.Password) && dWB.Password.Any(c => c != '*'))
                {
                    compromiseItems.Add(dWB.Password);
                }
                else
                {
                    compromiseItems.Add(dWB.Sha1OrLastDocId);
                }
                // The date is first formatted by the report style. Without a dark web id table it
                // is then parsed in the IL8NHelper culture, moved back one day and formatted
                // again.
                string compromiseDate = _reportStyle.GetDateFormatted(dWB.CompromiseDate);
                if (!DarkWebNA.HasDwidTable(data.ad))
                {
                    try
                    {
                        // If parsing fails, the catch leaves compromiseDate as the already
                        // formatted value.
                        DateTime compromisePlusOne = DateTime.Parse(compromiseDate, IL8NHelper.GetInstance().CurrentCulture);
                        compromisePlusOne = compromisePlusOne - TimeSpan.FromDays(1);
                        compromiseDate = _reportStyle.GetDateFormatted(compromisePlusOne.ToString());
                    }catch(Exception e)
                    {

                    }
                }
				
                compromiseItems.Add(compromiseDate);
                compromiseItems.Add(dWB.Source);



                // The first row for a domain starts its count at 1. Later rows are admitted while
                // the count is below the limit for the current data source, so with a limit of 5
                // the sixth and later rows for that domain are skipped.
                if (dictWebsitesCount.ContainsKey(dWB.EmailDomain))
                {
                    // Limit the number of entries listed per domain
                    if (!DarkWebNA.HasDwidTable(data.ad) && dictWebsitesCount[dWB.EmailDomain] < Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                    {
                        dictWebsitesCount[dWB.EmailDomain] = dictWebsitesCount[dWB.EmailDomain] + 1;
                    } else if(DarkWebNA.HasDwidTable(data.ad) && dictWebsitesCount[dWB.EmailDomain] < Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT_DARKWEBID_SUMMARYSECTIONS)
                    {
                        dictWebsitesCount[dWB.EmailDomain] = dictWebsitesCount[dWB.EmailDomain] + 1;
                    }
                    else
                    {
                        // Skipped rows leave count unchanged, so shading keeps alternating over
                        // the rows that are visible.
                        continue;
                    }                    
                }
                else
                {
                    dictWebsitesCount.Add(dWB.EmailDomain, 1);
                }

                // Rows at even positions (0, 2, 4...) get light gray shading; odd rows use the
                // default background.
                if (count % 2 == 0)
                {
                    Row r = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(compromiseItems, colNums, lightgrayIOWColor);
                    table.Add(r);
                }
                else
                {
                    Row r = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(compromiseItems, colNums);
                    table.Add(r);
                }
                count++;
            }

            // Domains to check are passed with the full output list. The helper writes
            // no-compromise text for them and reports through the ref flag whether it did.
            string[] domains = data.ad.GetExternalDomainsToCheckDwid();
            bool outputtedNoCompromisesDomainTextAndBullets = false;
            SecurityClientRiskReport2.AddNoCompromisesDomainTextAndBullets(doc, domains, darkWebOutputs, ref outputtedNoCompromisesDomainTextAndBullets);

            // The table has been built but not yet placed; the helper decides whether it follows
            // the no-compromise text.
            AddDarkWebScanSummarySectionAfterNoCompromises(doc, outputtedNoCompromisesDomainTextAndBullets, darkWebOutputs, table);

        }

        /// <summary>
        /// Places the dark web table according to whether no-compromise text was written and
        /// whether any outputs exist.
        /// </summary>
        public static void AddDarkWebScanSummarySectionAfterNoCompromises(WordDocument doc, bool outputtedNoCompromisesDomainTextAndBullets, List<DarkWebNA.DarkWebOutput> darkWebOutputs, Table table)
        {
            // When no-compromise text was written and there are no outputs, the table is omitted
            // because that text already covers the result.
            if (outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count == 0)
            {
                //do nothing
            }
            else if (outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count > 0)
            {
                doc.Body.Add(table);
            }
            else if (!outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count == 0)
            {
                // With no outputs and no no-compromise text, a single "no entries" row is added so
                // the table is not left with only a header.
                OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                doc.Body.Add(table);
            }
            else if (!outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count > 0)
            {
                doc.Body.Add(table);
            }
        }

        // ******************************
        // *  Local Security Policy Consistency *
        // ******************************
        public static void LocalSecurityPolicyConsistency(WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReportVariables securityClientRiskReportVariables, Func<string, string> headingFormatter = null)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Local Security Policy Consistency", IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"), "");

			if (headingFormatter != null) {
				title = headingFormatter(title);
			}

            OfficeWordAPIUtil.AddBookmark("LocalSecurityPolicyConsistency", doc);
            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            // The integer consistency values are copied as doubles into a sorted dictionary, so
            // the chart bars come out ordered by policy name and the values are charted as
            // percentages unchanged.
            Dictionary<string, int> policyConsistency = data.GetPolicyConsistency();
            SortedDictionary<string, double> policyConsistencyPct = new SortedDictionary<string, double>();
            foreach (KeyValuePair<string, int> pair in policyConsistency)
            {
                policyConsistencyPct.Add(pair.Key, (double)pair.Value);
            }
            // The chart quality check uses the same three branches as Issues Summary; any other
            // value adds no chart, and each bitmap is disposed after placement.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap consistencyChart = ChartsAndGraphs.BarChartPercent(policyConsistencyPct, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(consistencyChart, HorizontalAlignmentType.Center));
                consistencyChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap consistencyChart = ChartsAndGraphs.BarChartPercentBigger(policyConsistencyPct, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(consistencyChart, 640, consistencyChart.Height / 3, HorizontalAlignmentType.Center));
                consistencyChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap consistencyChart = ChartsAndGraphs.BarChartPercentBigger(policyConsistencyPct, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(consistencyChart, 640, consistencyChart.Height / 3, HorizontalAlignmentType.Center));
                consistencyChart.Dispose();
            }

        }

        // **************************
        // * Generate Web Content *
        // **************************
        public static void WebContent(WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReportVariables securityClientRiskReportVariables, Func<string, string> headingFormatter = null)
        {
            string title = "";
            string text = "";
            CustomReportHelperNA.GetSectionTitleAndText(securityClientRiskReportVariables.customReportTemplate, ref title, ref text, "Unrestricted Web Content", IL8NHelper._getstring(category, "S68", "Unrestricted Web Content"), IL8NHelper._getstring(category, "S84", "The assessment examined whether computers employ web content filters. The percentages below represent the number of potentially unsafe websites that are unrestricted by content category. A higher score indicates that users have unrestricted access to multiple websites that may pose a security threat. *Note that this data does not reflect the actual browsing activity of employees or users on the network."));

			if (headingFormatter != null) {
				title = headingFormatter(title);
			}

            OfficeWordAPIUtil.AddPageBreakH1(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("WebContent", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);

            // Category restriction percentages arrive already sorted by category name and are
            // charted directly.
            SortedDictionary<string, double> siteCategoriesRestricted = data.GetSiteCategoryRestrictionPcts();
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap chart = ChartsAndGraphs.BarChartPercent(siteCategoriesRestricted, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap chart = ChartsAndGraphs.BarChartPercentBigger(siteCategoriesRestricted, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap chart = ChartsAndGraphs.BarChartPercentBigger(siteCategoriesRestricted, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center));
                chart.Dispose();
            }
            
        }

    }
}
