/*
 * Builds the security risk report as a Word document and writes it to a stream or returns it as
 * bytes. GenerateAssessmentDocument switches the thread culture to the assessment's culture. It
 * then sets up page size, styles, headers and a cover page, and adds a linked table of contents
 * followed by the report sections in a fixed order. Each section is gated by the optional custom
 * template and by whether its data exists. Section methods share one
 * SecurityClientRiskReport2Variables instance carrying the report style, the template and the id
 * of the last included section. The table of contents repeats the body's gating so its numbering
 * and bookmark targets match the sections actually written.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using System.Threading;
using System.Data;
using NetworkAssessment.Util.CustomReports;
using Utility;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using System.IO;
using ComplianceMonitor.Core;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.SecurityAssessmentReports {
    /// <summary>
    /// Static report builder: GenerateAssessmentDocument drives the whole document, and each public
    /// section method appends its heading, bookmark, text and table or chart to the same
    /// WordDocument.
    /// </summary>
    public class SecurityClientRiskReport2 {
        public const Boolean CUT_SHORT = false;
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring call in this class; the third
        /// argument of each call is the fallback text for that key.
        /// </summary>
        public const string category = "RiskReport";

        public const string _defaultFontName = "Calibri";
        
        /// <summary>
        /// Per-run state handed to every section method, so style, template and section bookkeeping
        /// travel with one generation instead of living in static fields of the report class.
        /// </summary>
        public class SecurityClientRiskReport2Variables
        {
            public IReportStyle _reportStyle;
            /// <summary>
            /// Every IncludeSection, GetSectionTitleAndText and GetCustomOrOriginalSectionTitle
            /// call in this class receives this value, so it decides which sections and which
            /// custom titles and texts appear.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Replaced in GenerateAssessmentDocument by the result of
            /// SecurityAssessment.GroupWifiScans over the current wifi scans, so any initial
            /// contents are discarded.
            /// </summary>
            public Dictionary<string, WifiNetwork> wifiScansGrouped = new Dictionary<string, WifiNetwork>();
            public int totalHigh = 0;
            public int totalMedium = 0;
            public int totalLow = 0;
            public int totalFalsePositive = 0;
            public int totalHosts = 0;
            public int totalOpenPorts = 0;

            public Dictionary<string, List<string>> dictIssuesIp =
                new Dictionary<string, List<string>>();

            public Dictionary<string, OpenVas7Nvt> dictNvt = new Dictionary<string, OpenVas7Nvt>();

            public Dictionary<string, List<string>> dictVulnerabilityResult =
                new Dictionary<string, List<string>>();

            /// <summary>
            /// Each section in GenerateAssessmentDocument compares this against its own section
            /// name; on a match it skips the trailing page break, so the last included section does
            /// not leave a blank page. The empty default matches no section name.
            /// </summary>
            public string lastIncludedSectionId = ""; //required since this string is public and written outside GenerateAssessmentDocument
        }

        /// <summary>
        /// Convenience wrapper: creates fresh per-run variables holding the passed template,
        /// renders into an in-memory stream with no cover image path, and returns the stream
        /// contents. Failures are logged inside GenerateAssessmentDocument rather than thrown. If
        /// an exception occurs before the save, nothing is written and an empty array is returned.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, string reportName = "Risk Report", bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null)
        {
            SecurityClientRiskReport2Variables securityClientRiskReport2Variables = new SecurityClientRiskReport2Variables();
            securityClientRiskReport2Variables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream outputMemStream = new MemoryStream();

            // The reportName argument becomes reportTitle in GenerateAssessmentDocument, where it
            // only selects which set of title strings is used.
            GenerateAssessmentDocument(theme, reportStyle, outputMemStream, data, reportParameterCollection, makeReadOnly, "", openVasBuilder, internalScans, oldInternalScans, wifiScans, surveyIssues, issueExceptionWorksheet, oldData, oldOpenVasBuilder, oldWifiScans, oldSurveyIssues, oldIssueExceptionWorksheet, scans, securityClientRiskReport2Variables, reportName, isBaseline);

            // ToArray copies the whole buffer regardless of the stream position, so the position
            // left after saving does not matter here.
            return outputMemStream.ToArray();
        }

        /// <summary>
        /// Assembles the full document in order: culture, page setup, titles and headers, cover,
        /// table of contents, then the sections. The document is saved to outStream only at the end
        /// of the try block. Any exception is logged and swallowed, and the caller's culture is
        /// restored afterwards in both the success and failure paths.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection, bool makeReadOnly, string coverImagePath, OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans,  List<OpenVas7Scan> oldInternalScans, List<WifiScan> wifiScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, SecurityAssessment oldData, OpenVasBuilder oldOpenVasBuilder, List<WifiScan> oldWifiScans, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, OpenVas7Scan[] scans, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, string reportTitle = "Risk Report", bool isBaseline = false)
        {
            //Note: An async version will need to be run on a the MainForm thread otherwise is can crash the application due to IL8N being "static"/weird
            var el = System.Threading.Thread.CurrentThread.CurrentCulture; // save for later so we don't screw up

            //Initial Variables
            securityClientRiskReport2Variables._reportStyle = reportStyle;

            // The culture switch and all document work sit inside this try so that a failure still
            // reaches the restore of the saved culture after the catch. An empty or null
            // data.Culture falls back to en-US; a non-empty culture name that CultureInfo rejects
            // throws and ends generation through the catch.
            try {
                
            //Setup save for later so we don't screw up
            if (String.IsNullOrEmpty(data.Culture)) Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US"); else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

            // The helper and chart instances are built from the theme, while most calls below go
            // through static members of the same helper classes.
            OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
            global::NetworkAssessment.Reports.Util.ChartsAndGraphs chartsAndGraphs = new global::NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);

            //Initial document
            Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
            // Page margins come from the shared static OfficeWordAPIUtil setting, and the portrait
            // page size comes from the report style; both are fixed for the single body section.
            PageMargins margins = OfficeWordAPIUtil.Margins;
            Section sect = new Section();
            sect.PageMargins = margins;
            sect.PageSize = securityClientRiskReport2Variables._reportStyle.GetPortraitPageSize();
            doc.Body.Section = sect;
            // Style definitions must be set on the document before content is added so that
            // headings such as "Heading 1" used by the section methods resolve to these styles.
            doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

            //temp
            securityClientRiskReport2Variables.wifiScansGrouped = SecurityAssessment.GroupWifiScans(wifiScans); //previously in TableOfContents

            //Titles
            String reportTitleText = IL8NHelper._getstring(category, "S1", "Risk Report");
            // These defaults are kept unchanged when reportTitle is neither "Risk Report" nor
            // "Baseline Risk Report"; only those two titles allow the custom template to override
            // the header and cover texts.
            String reportHeaderTitleText = IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT");
            String reportCoverTitleText = IL8NHelper._getstring(category, "S1", "Risk Report");
            String reportCoverHeaderTitleText = IL8NHelper._getstring(category, "S3", "Security Assessment");
            
            // For the plain title, each text is looked up in the template by its section name
            // ("Header Title", "Cover Page Title" and so on), with the localized string as the
            // fallback. The baseline branch differs only in using the S83 "Baseline Risk Report"
            // fallback for the two title texts.
            if (reportTitle == "Risk Report")
            {
                reportTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Risk Report"));
                reportHeaderTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"));
                reportCoverTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Risk Report"));
                reportCoverHeaderTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Security Assessment"));
            }
            else if (reportTitle == "Baseline Risk Report")
            {
                reportTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S83", "Baseline Risk Report"));
                reportHeaderTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"));
                reportCoverTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S83", "Baseline Risk Report"));
                reportCoverHeaderTitleText = CustomReportHelperNA.GetCustomOrOriginalSectionText(securityClientRiskReport2Variables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Security Assessment"));
            }
            // Headers and footers use the header texts, while the cover uses the cover texts
            // stored in ReportName just below; the two pairs can therefore differ when the
            // template customizes them separately.
            securityClientRiskReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, reportTitleText, reportHeaderTitleText, reportStyle, theme, "");
            // ReportName is set before AddCoverTable runs on the next line. The order of the list
            // is cover header text first, then cover title.
            securityClientRiskReport2Variables._reportStyle.ReportName = new List<string> { reportCoverHeaderTitleText, reportCoverTitleText };

            //Add Cover Page (i.e. Title Page)
            securityClientRiskReport2Variables._reportStyle.AddCoverTable(doc);
            // Ends the cover page so the table of contents starts on a new page.
            OfficeWordAPIUtil.AddPageBreakUnused(doc);

            //get vulnerabilities by nvt volume
            var nvtList = new Dictionary<string, OpenVas7Nvt>();
            var sortedNvtList = nvtList.Values.ToList();
            sortedNvtList.Sort(new OpenVas7NvtComparerByCvss());
            sortedNvtList.Reverse();

            var includeHowRiskScoreCalculated = false;

            #region TOC
            // The table of contents is written before any section exists; it only creates
            // hyperlinks to bookmark names, which the section code adds later under the same
            // names.
            TableOfContent(theme, doc, openVasBuilder, data, scans, securityClientRiskReport2Variables);
            OfficeWordAPIUtil.AddPageBreakUnused(doc);
            #endregion TOC

            // Computed once from the template and used by every section below to decide whether to
            // omit its trailing page break.
            securityClientRiskReport2Variables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(securityClientRiskReport2Variables.customReportTemplate);

            #region Discovery Tasks
            // The Discovery Tasks, Risk Score and Issues Summary bookmarks are added here before
            // calling the section method. The later sections add their own bookmarks inside their
            // methods.
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
            {
                OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);
                
                DiscoveryTasks(doc, data, openVasBuilder, wifiScans, securityClientRiskReport2Variables);
                if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Discovery Tasks"))
                    OfficeWordAPIUtil.AddPageBreakUnused(doc);
            }
            #endregion

            //Issue Lists
            var issueList =
                Util.SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(data, reportParameterCollection,
                    openVasBuilder, internalScans, wifiScans, issueExceptionWorksheet);
            // Survey issues, when supplied, are appended after the computed issues, so both score
            // calculations and the summary chart include them.
            if (surveyIssues != null) {
                issueList.AddRange(surveyIssues);
            }
            List<IssueDetail> oldIssueList = null;
            // The previous-assessment list is built only when the old assessment and its ad member
            // are both present; otherwise it stays null. RiskScore and IssuesSummary then work
            // with the current list only.
            if (oldData != null && oldData.ad != null)
            {
                oldIssueList =
                    Util.SecurityIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlan(oldData,
                        reportParameterCollection, oldOpenVasBuilder, oldInternalScans, oldWifiScans,
                        oldIssueExceptionWorksheet);
                if (oldSurveyIssues != null) {
                    oldIssueList.AddRange(oldSurveyIssues);
                }
            }

            // In baseline mode with a previous list, the current list goes through
            // AdjustNewIssuesToBaseline before any section reads issueList, so the risk score and
            // issue chart use the adjusted list.
            if (isBaseline && oldIssueList != null)
            {
                IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
            }
            

            #region Risk Score
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Risk Score"))
            {
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
               
                // Both lists are passed so the risk meter can show the current and the previous
                // score side by side.
                RiskScore(theme, doc, issueList, oldIssueList, securityClientRiskReport2Variables);
                if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Risk Score"))
                    OfficeWordAPIUtil.AddPageBreakUnused(doc);
            }
            #endregion

            #region Issues Summary
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
            {
                OfficeWordAPIUtil.AddBookmark("IssuesSummary", doc);
                
                // isBaseline only adds an explanatory sentence to the default section text; the
                // chart itself comes from the two lists.
                IssuesSummary(doc, issueList, oldIssueList, isBaseline, securityClientRiskReport2Variables);
                if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Issues Summary"))
                    OfficeWordAPIUtil.AddPageBreakUnused(doc);
            }
            #endregion

            #region External Vulnerabilities
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "External Vulnerabilities"))
            {
                // The section is written only when the builder reports scans. The table of
                // contents applies the same test, so an entry is never numbered for a section that
                // is skipped here.
                if (openVasBuilder.HasScans())
                {
                    ExternalVulnerabilities(theme, doc, openVasBuilder, securityClientRiskReport2Variables._reportStyle, securityClientRiskReport2Variables);
                    if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("External Vulnerabilities"))
                        OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }
            }
            #endregion

            #region Internal Vulnerabilities
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Internal Vulnerabilities"))
            {
                // Gated on the scans array rather than internalScans; the table of contents uses
                // the same Issue.HasInternalScans(scans) test.
                if (Issue.HasInternalScans(scans))
                {
                    InternalVulnerabilities(theme, doc, scans, securityClientRiskReport2Variables._reportStyle, securityClientRiskReport2Variables);
                    if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Internal Vulnerabilities"))
                        OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }
            }
            #endregion

            // Both computer-based sections require at least one computer in the assessment; with
            // an empty ComputerList neither appears, matching the table of contents.
            if (data.ComputerList.Count > 0)
            {
                #region Web Content
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Unrestricted Web Content"))
                {
                    WebContent(doc, data, securityClientRiskReport2Variables._reportStyle, securityClientRiskReport2Variables);
                    if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Unrestricted Web Content"))
                        OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }
                #endregion

                #region Local Policy Consistency
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Local Security Policy Consistency"))
                {
                    LocalSecurityPolicyConsistency(doc, data, securityClientRiskReport2Variables._reportStyle, securityClientRiskReport2Variables);
                    if (!securityClientRiskReport2Variables.lastIncludedSectionId.Equals("Local Security Policy Consistency"))
                        OfficeWordAPIUtil.AddPageBreakUnused(doc);
                }
                #endregion
            }

            #region DarkWebScanSummary
            // No page-break check follows this section because it is the final section added.
            if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Dark Web Scan Summary"))
            {
                // A dark web section is written only when a scan exists and did not error; the
                // same pair of checks gates its table-of-contents entry.
                if (DarkWebNA.hasDarkWebScan(data.ad) && !DarkWebNA.DwidScanErrored(data.ad))
                {
                    DarkWebScanSummary(doc, data, securityClientRiskReport2Variables._reportStyle, securityClientRiskReport2Variables);
                }
            }
            #endregion

            // Removes page breaks or empty lines left at the document end, for example when the
            // last included section was skipped for lack of data and the previous section still
            // added its break.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
            // Saving is the last step in the try block, so outStream receives nothing if any
            // earlier step throws.
            doc.Save(outStream);
            } catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }
            // Restores the culture captured before the try, which undoes the switch to the
            // assessment culture whether generation succeeded or was logged as failed.
            Thread.CurrentThread.CurrentCulture = el;
        }

        #region TOC

        /// <summary>
        /// Writes the contents page as hyperlinks to bookmarks. Each entry's condition mirrors the
        /// corresponding gate in GenerateAssessmentDocument, and sectionIndex increases only when
        /// an entry is written. Entries are therefore numbered consecutively without gaps. Example:
        /// with Discovery Tasks excluded and no external scans, Risk Score is 1, Issues Summary 2
        /// and Internal Vulnerabilities 3.
        /// </summary>
        public static void TableOfContent(
            ReportTheme theme,
            WordDocument doc,
            OpenVasBuilder openVasBuilder,
            SecurityAssessment data,
            OpenVas7Scan[] scans,
            SecurityClientRiskReport2Variables securityClientRiskReport2Variables
            )
        {
            int sectionIndex = 1;
            int subsectionIndex = 1;

            // The contents heading uses the same page-break-plus-H1 call as the sections, so it
            // starts on its own page after the cover.
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S45", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //Table of content is not a field.  It needs to look exactly like the real TOC field that looks like the following line:
            //TOC \\t "TheHeading,2,OtherHeading,2" \\o "1-3"\\h\\z\\u

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Modern layout: the index is passed as a number to the modernization helper,
                // which formats the entry itself.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S4", "Discovery Tasks"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", sectionTitle, sectionIndex, doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Risk Score", IL8NHelper._getstring(category, "S26", "Risk Score"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", sectionTitle, sectionIndex, doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Issues Summary", IL8NHelper._getstring(category, "S34", "Issues Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssuesSummary", sectionTitle, sectionIndex, doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "External Vulnerabilities"))
                {
                    // The title is looked up before the scan check, but the entry and the index
                    // increment happen only when scans exist.
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "External Vulnerabilities", IL8NHelper._getstring(category, "S37", "External Vulnerabilities"));
                    
                    if (openVasBuilder.HasScans())
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExternalVulnerabilities", sectionTitle, sectionIndex, doc);
                        sectionIndex++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Internal Vulnerabilities"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Internal Vulnerabilities", IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"));
                    
                    if (Issue.HasInternalScans(scans))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InternalVulnerabilities", sectionTitle, sectionIndex, doc);
                        sectionIndex++;
                    }
                }

                // Same ComputerList gate as the body, so web content and policy consistency
                // entries disappear together when no computers were assessed.
                if (data.ComputerList.Count > 0)
                {
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Unrestricted Web Content"))
                    {
                        String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Unrestricted Web Content", IL8NHelper._getstring(category, "S68", "Unrestricted Web Content"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WebContent", sectionTitle, sectionIndex, doc);
                        sectionIndex++;
                    }
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Local Security Policy Consistency"))
                    {
                        String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Local Security Policy Consistency", IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"));
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("LocalSecurityPolicyConsistency", sectionTitle, sectionIndex, doc);
                        sectionIndex++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Dark Web Scan Summary"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Dark Web Scan Summary", IL8NHelper._getstring(category, "S69", "Dark Web Scan Summary"));
                    if (DarkWebNA.hasDarkWebScan(data.ad) && !DarkWebNA.DwidScanErrored(data.ad))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DarkWebScanSummary", sectionTitle, sectionIndex, doc);
                        sectionIndex++;
                    }
                }
            }
            else //old version
            {
                // Legacy layout: the same conditions and order as the modern branch, but the
                // number is baked into a text prefix, for example "2 - " for the second entry.
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S4", "Discovery Tasks"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", sectionTitle, sectionIndex.ToString() + " - ", doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Risk Score", IL8NHelper._getstring(category, "S26", "Risk Score"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", sectionTitle, sectionIndex.ToString() + " - ", doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Issues Summary"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Issues Summary", IL8NHelper._getstring(category, "S34", "Issues Summary"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssuesSummary", sectionTitle, sectionIndex.ToString() + " - ", doc);
                    sectionIndex++;
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "External Vulnerabilities"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "External Vulnerabilities", IL8NHelper._getstring(category, "S37", "External Vulnerabilities"));
                    if (openVasBuilder.HasScans())
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalVulnerabilities", sectionTitle, sectionIndex.ToString() + " - ", doc);
                        sectionIndex++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Internal Vulnerabilities"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Internal Vulnerabilities", IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"));
                    if (Issue.HasInternalScans(scans))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalVulnerabilities", sectionTitle, sectionIndex.ToString() + " - ", doc);
                        sectionIndex++;
                    }
                }

                if (data.ComputerList.Count > 0)
                {
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Unrestricted Web Content"))
                    {
                        String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Unrestricted Web Content", IL8NHelper._getstring(category, "S68", "Unrestricted Web Content"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("WebContent", sectionTitle, sectionIndex.ToString() + " - ", doc);
                        sectionIndex++;
                    }
                    if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Local Security Policy Consistency"))
                    {
                        String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Local Security Policy Consistency", IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"));
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalSecurityPolicyConsistency", sectionTitle, sectionIndex.ToString() + " - ", doc);
                        sectionIndex++;
                    }
                }

                if (CustomReportHelperNA.IncludeSection(securityClientRiskReport2Variables.customReportTemplate, "Dark Web Scan Summary"))
                {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(securityClientRiskReport2Variables.customReportTemplate, "Dark Web Scan Summary", IL8NHelper._getstring(category, "S69", "Dark Web Scan Summary"));
                    if (DarkWebNA.hasDarkWebScan(data.ad) && !DarkWebNA.DwidScanErrored(data.ad))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("DarkWebScanSummary", sectionTitle, sectionIndex.ToString() + " - ", doc);
                        sectionIndex++;
                    }
                }
            }
        }

        #endregion

        #region Discovery Tasks
        /// <summary>
        /// Writes a three-column table (status mark, task name, description) with eight fixed task
        /// rows. The first column reflects the assessment data: boolean flags go through
        /// TrueFalseCheck, counts through NumberCheck, and the external row uses whether the
        /// builder has scans. The section title and intro text come from the template with
        /// localized fallbacks.
        /// </summary>
        public static void DiscoveryTasks(
            WordDocument doc,
            SecurityAssessment data,
            OpenVasBuilder openVasBuilder,
            List<WifiScan> wifiScans,
            SecurityClientRiskReport2Variables securityClientRiskReport2Variables
            )
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            // Fills sectionTitle and sectionTitleText through ref parameters. The template's
            // values apply when present, otherwise the localized defaults given here.
            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Discovery Tasks",
                IL8NHelper._getstring(category, "S4", "Discovery Tasks"),
                IL8NHelper._getstring(category, "S5", "The following discovery tasks were performed:")
            );
                

            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionTitleText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Column width values for the mark, task and description columns, in that order; they
            // sum to 100.
            int[] cellSpacing = new int[] { 5, 35, 60 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            Paragraph[] paragraph = new Paragraph[3];
            paragraph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            paragraph[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Task"), HorizontalAlignmentType.Left, true);
            paragraph[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Description"), HorizontalAlignmentType.Left, true);
            // The header row holds an empty first cell above the status marks and the localized
            // "Task" and "Description" labels.
            ReportModernUtil.CreateHeaderRowReportModernization(paragraph, cellSpacing, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            Row tableRow1 = new Row();
            Cell tableCell1_1 = new Cell();
            Cell tableCell1_2 = new Cell();
            Cell tableCell1_3 = new Cell();
            tableRow1.Add(tableCell1_1);
            tableRow1.Add(tableCell1_2);
            tableRow1.Add(tableCell1_3);
            // The row is attached to the table first and its three cells are filled afterwards.
            // The remaining task rows follow the same pattern.
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow1, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            // The first two rows both take their mark from data.testports, so the protocol leakage
            // and unrestricted protocol rows show the same status.
            tableCell1_1.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testports));
            tableCell1_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Detect System Protocol Leakage"), HorizontalAlignmentType.Left));
            tableCell1_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Detects outbound protocols that should not be allowed.")));

            Row tableRow2 = new Row();
            Cell tableCell2_1 = new Cell();
            Cell tableCell2_2 = new Cell();
            Cell tableCell2_3 = new Cell();
            tableRow2.Add(tableCell2_1);
            tableRow2.Add(tableCell2_2);
            tableRow2.Add(tableCell2_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            tableCell2_1.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testports));
            tableCell2_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Detect Unrestricted Protocols"), HorizontalAlignmentType.Left));
            tableCell2_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Detects system controls for protocols that should be allowed but restricted.")));

            Row tableRow3 = new Row();
            Cell tableCell3_1 = new Cell();
            Cell tableCell3_2 = new Cell();
            Cell tableCell3_3 = new Cell();
            tableRow3.Add(tableCell3_1);
            tableRow3.Add(tableCell3_2);
            tableRow3.Add(tableCell3_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            tableCell3_1.Add(OfficeWordAPIUtil.TrueFalseCheck(data.testurls));
            tableCell3_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Detect User Controls"), HorizontalAlignmentType.Left));
            tableCell3_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Determines if controls are in place for user web browsing.")));

            Row tableRow4 = new Row();
            Cell tableCell4_1 = new Cell();
            Cell tableCell4_2 = new Cell();
            Cell tableCell4_3 = new Cell();
            tableRow4.Add(tableCell4_1);
            tableRow4.Add(tableCell4_2);
            tableRow4.Add(tableCell4_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow4, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            // The wireless row's mark is driven by the number of wifi scans, not by a flag.
            tableCell4_1.Add(OfficeWordAPIUtil.NumberCheck(wifiScans.Count));
            tableCell4_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Detect Wireless Access"), HorizontalAlignmentType.Left));
            tableCell4_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Detects and determines if wireless networks are available and secured.")));

            Row tableRow5 = new Row();
            Cell tableCell5_1 = new Cell();
            Cell tableCell5_2 = new Cell();
            Cell tableCell5_3 = new Cell();
            tableRow5.Add(tableCell5_1);
            tableRow5.Add(tableCell5_2);
            tableRow5.Add(tableCell5_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow5, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            // The external vulnerability row is marked from the OpenVAS builder's HasScans, the
            // same test that gates the External Vulnerabilities section.
            tableCell5_1.Add(OfficeWordAPIUtil.TrueFalseCheck(openVasBuilder.HasScans()));
            tableCell5_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "External Security Vulnerabilities"), HorizontalAlignmentType.Left));
            tableCell5_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.")));

            Row tableRow6 = new Row();
            Cell tableCell6_1 = new Cell();
            Cell tableCell6_2 = new Cell();
            Cell tableCell6_3 = new Cell();
            tableRow6.Add(tableCell6_1);
            tableRow6.Add(tableCell6_2);
            tableRow6.Add(tableCell6_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow6, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            // The share permissions, domain policy and local policy rows all use the computer
            // count, so with zero computers all three get the same NumberCheck result.
            tableCell6_1.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            tableCell6_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Network Share Permissions"), HorizontalAlignmentType.Left));
            tableCell6_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "Documents access to file system shares.")));

            Row tableRow7 = new Row();
            Cell tableCell7_1 = new Cell();
            Cell tableCell7_2 = new Cell();
            Cell tableCell7_3 = new Cell();
            tableRow7.Add(tableCell7_1);
            tableRow7.Add(tableCell7_2);
            tableRow7.Add(tableCell7_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow7, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            tableCell7_1.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            tableCell7_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "Domain Security Policy"), HorizontalAlignmentType.Left));
            tableCell7_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Documents domain computer and domain controller security policies.")));

            Row tableRow8 = new Row();
            Cell tableCell8_1 = new Cell();
            Cell tableCell8_2 = new Cell();
            Cell tableCell8_3 = new Cell();
            tableRow8.Add(tableCell8_1);
            tableRow8.Add(tableCell8_2);
            tableRow8.Add(tableCell8_3);
            ReportModernUtil.AddRowToTableReportModernization(table, tableRow8, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
            tableCell8_1.Add(OfficeWordAPIUtil.NumberCheck(data.ComputerList.Count));
            tableCell8_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Local Security Policy"), HorizontalAlignmentType.Left));
            tableCell8_3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Documents and assesses consistency of local security policies.")));




            // Formatting runs after all rows exist so that it covers every cell: default text size
            // first, then the check and X marks enlarged to 28, then left alignment.
            OfficeWordAPIUtil.TableTextSize(table); //Change the font size to default
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table); //Make table left aligned since this is a summary 

            doc.Body.Add(table);
        }
        
        #endregion

        #region RiskScore
        /// <summary>
        /// Adds the risk score heading, intro text and a risk meter image. The meter receives the
        /// current score only when it is above zero, followed by the previous score when an old
        /// issue list exists. Example: a current score of 0 with an old score of 45 gives the meter
        /// the single value 45. The explanation sentence under the meter is written only when the
        /// current score is above zero; otherwise an empty paragraph is added in its place.
        /// </summary>
        public static void RiskScore(ReportTheme theme, WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, SecurityClientRiskReport2Variables securityClientRiskReport2Variables)
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Risk Score",
                IL8NHelper._getstring(category, "S26", "Risk Score"),
                IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " +
                IL8NHelper._getstring(category, "S49", "The score is risk associated with the highest risk issue.")
            );
                

            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionTitleText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            #region Risk Meter
            // The score is computed by Issue.CalculateRiskScore over the issue list already
            // adjusted for baseline mode.
            int riskScoreNew = Issue.CalculateRiskScore(issueList);
            var list = new List<int>();
            var scoreExplanationText = "";
            if (riskScoreNew > 0)
            {
                scoreExplanationText = IL8NHelper._getstring(category, "S42", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                list.Add(riskScoreNew);
            }
            if (oldIssueList != null)
            {
                int riskScoreOld = Issue.CalculateRiskScore(oldIssueList);
                list.Add(riskScoreOld);
            }
            // Both meter image resources are passed, and the helper draws the collected scores
            // onto the meter.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, list, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            #endregion

            //add blank line
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Called even when scoreExplanationText is empty, so the spacing below the meter stays
            // the same in both cases.
            OfficeWordAPIUtil.AddParagraph(doc, scoreExplanationText, HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        #endregion

        #region IssuesSummary
        /// <summary>
        /// Adds the issues heading and text, an issue bar chart built from current and previous
        /// issue counts, a caption explaining the score formula and a legend table. The chart
        /// drawing depends on the style's chart quality: Legacy, Standard2D or Transparent3D. Any
        /// other quality adds no chart, but the caption and legend are still written.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline, SecurityClientRiskReport2Variables securityClientRiskReport2Variables)
        {

            String sectionTitle = "";
            String sectionTitleText = "";

            String defaultText = IL8NHelper._getstring(category, "S35", "This section contains summary of issues detected during the Security Assessment. It is based on general industry-wide best practices and may indicate existing issues or points of interest.") + " " +
                IL8NHelper._getstring(category, "S48", "The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");

            // In baseline mode the extra sentence is appended to the default text only; a custom
            // template text replaces the whole default, including this sentence.
            if (isBaseline)
            {
                defaultText += " " + IL8NHelper._getstring(category, "S85", "Baseline reports do not include new issues that may have arisen since the previous scan.");
            }

            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Issues Summary",
                IL8NHelper._getstring(category, "S34", "Issues Summary"),
                defaultText
            );
                

            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionTitleText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int scoreNew = Issue.CalculateRiskScore(issueList);
            #region Bar Chart
            // Counts are derived from both lists; oldIssueList may be null when there is no
            // previous assessment.
            var issueCounts = IssueUtil.GetIssueList(issueList, oldIssueList);
            var chartSettings = new ExtraChartSettingsReportModernization(true, false, false);
            if (securityClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap n = ChartsAndGraphs.IssueBarGraph(issueCounts, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(n, HorizontalAlignmentType.Left));
                // Each bitmap is disposed once its image has been turned into a document
                // paragraph.
                n.Dispose();
            }
            else if (securityClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap n = ChartsAndGraphs.IssueBarGraphBigger(issueCounts, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"), false, new ChartSettings(securityClientRiskReport2Variables._reportStyle.GetAlphaValue()), chartSettings);
                // The bigger chart images are placed at width 640 and one third of their pixel
                // height; the Transparent3D branch differs only in the 3D flag passed as true.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Left));
                n.Dispose();
            }
            else if (securityClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap n = ChartsAndGraphs.IssueBarGraphBigger(issueCounts, IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score"), true, new ChartSettings(securityClientRiskReport2Variables._reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Left));
                n.Dispose();
            }
            #endregion


            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            // The caption is one centered paragraph with two runs: a bold label followed by the
            // plain formula text.
            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S44", "Overall Weighted Issue Score") + ": ", true);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S47", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
            para.Add(run1);
            para.Add(run2);
            doc.Body.Add(para);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The legend's 3D styling is tied to the Transparent3D chart quality so it matches the
            // chart drawn above.
            ReportModernUtil.IssueGraphLegendTableReportModernization(issueCounts, doc, securityClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(securityClientRiskReport2Variables._reportStyle.GetAlphaValue()));
        }
        #endregion

        #region External Vulnerabilities
        /// <summary>
        /// Adds the external vulnerability heading, bookmark, optional text and the scan summary.
        /// The summary depends on the concrete builder type: OpenVas5Builder uses ReportOpenVas5,
        /// OpenVas7Builder uses VulnerbilityScanDetailReport2. Any other builder type produces only
        /// the heading, bookmark and text. The optional headingFormatter rewrites the title before
        /// it is written.
        /// </summary>
        public static void ExternalVulnerabilities(ReportTheme theme, WordDocument doc, OpenVasBuilder openVasBuilder, IReportStyle _reportStyle, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, Func<string, String> headingFormatter = null)
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            // The default text is empty here, so unless the template supplies text,
            // AddSectionTextAndNewlineIfNotNullEmpty adds nothing.
            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "External Vulnerabilities",
                IL8NHelper._getstring(category, "S37", "External Vulnerabilities"),
                ""
            );

            if (headingFormatter != null)
            {
                sectionTitle = headingFormatter(sectionTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");
            // The bookmark name must match the "ExternalVulnerabilities" hyperlink target written
            // by TableOfContent.
            OfficeWordAPIUtil.AddBookmark("ExternalVulnerabilities", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);

            if (openVasBuilder is OpenVas5Builder) {
                var openVasBuilder5 = (OpenVas5Builder)openVasBuilder;
                var scans = openVasBuilder5.GetScans().ToArray();
                // Totals are computed on the same scans array before the summary is added to the
                // document.
                ReportOpenVas5.GetTotals(scans);
                ReportOpenVas5.AddSummary(doc, scans, true, _reportStyle);
            }
            else if (openVasBuilder is OpenVas7Builder) {
                // For OpenVAS 7 scans the modernized summary is used. The boolean argument that
                // differs from the internal section is true here and false there.
                var openVasBuilder7 = (OpenVas7Builder)openVasBuilder;
                var scans = openVasBuilder7.GetScans().ToArray();
                VulnerbilityScanDetailReport2.GetTotals(scans);
                VulnerbilityScanDetailReport2.AddSummaryReportModernization(theme, true, doc, scans, true, _reportStyle, true);
            }
        }
        #endregion

        #region Internal Vulnerabilities
        /// <summary>
        /// Adds the internal vulnerability heading, bookmark and text, a numbered list of the
        /// appliance ids found in the scans when there are any, and the modernized scan summary.
        /// GetTotals runs on the same array before the summary, as in the external section.
        /// </summary>
        public static void InternalVulnerabilities(ReportTheme theme, WordDocument doc, OpenVas7Scan[] scans, IReportStyle _reportStyle, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, Func<string, String> headingFormatter = null)
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Internal Vulnerabilities",
                IL8NHelper._getstring(category, "S38", "Internal Vulnerabilities"),
                IL8NHelper._getstring(category, "S50", "This section details the issues discovered in order of severity. For each issue, the affected nodes are also listed.")
            );
                
            if (headingFormatter != null)
            {
                sectionTitle = headingFormatter(sectionTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddBookmark("InternalVulnerabilities", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionTitleText, HorizontalAlignmentType.Left, false, false, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            

            VulnerbilityScanDetailReport2.GetTotals(scans);
            

            // When no ids are found, the "appliances used" line and the list are left out
            // entirely.
            var nvaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            if (nvaIds.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, VulnerabilitiesSummaryReport.appliancesUsedText(), HorizontalAlignmentType.Left);

                // Numbering is one-based: the id at index 0 is written as "1. " followed by the
                // id.
                for (var i = 0; i < nvaIds.Count; i++)
                {
                    var line = i + 1;
                    OfficeWordAPIUtil.AddParagraph(doc, line + ". " + nvaIds[i], HorizontalAlignmentType.Left);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            VulnerbilityScanDetailReport2.AddSummaryReportModernization(theme, true, doc, scans, false, _reportStyle, true);
        }
        #endregion

        #region DarkWebScanSummary
        /// <summary>
        /// Hex fill colors for the dark web table; the light gray one is passed to the row builder
        /// for each compromise row.
        /// </summary>
        private static Independentsoft.Office.Word.Color grayIOWColor = new Independentsoft.Office.Word.Color("D9D9D9");
        private static Independentsoft.Office.Word.Color lightgrayIOWColor = new Independentsoft.Office.Word.Color("F0F0F0");
        private static Independentsoft.Office.Word.Color yellowDiffIOWColor = new Independentsoft.Office.Word.Color("FFFF00");
        /// <summary>
        /// Adds the dark web heading and intro, a note about the per-domain row limit, and a
        /// four-column table of email, password or hash, compromise date and source. Outputs are
        /// sorted newest first and then by domain, email and password. Each email domain keeps at
        /// most a limited number of rows, with the limit depending on the scan type. The table is
        /// then handed to the helpers below, which list domains without findings and decide whether
        /// to add the table.
        /// </summary>
        public static void DarkWebScanSummary(WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, Func<string, String> headingFormatter = null)
        {
            String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                securityClientRiskReport2Variables.customReportTemplate,
                "Dark Web Scan Summary",
                IL8NHelper._getstring(category, "S69", "Dark Web Scan Summary")
            );

            if (headingFormatter != null)
            {
                sectionTitle = headingFormatter(sectionTitle);
            }

            // True when the template holds its own section text for this section; only then is the
            // template text written instead of the built-in intro paragraph.
            var customTextInUse = CustomReportHelperNA.SectionTextCustomDifferent(
                securityClientRiskReport2Variables.customReportTemplate,
                "Dark Web Scan Summary"
            );

            //Add Bookmark
            OfficeWordAPIUtil.AddBookmark("DarkWebScanSummary", doc);

            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (customTextInUse)
            {
                // The fallback passed to the text lookup is the section's own original text from
                // the template.
                string customSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    securityClientRiskReport2Variables.customReportTemplate,
                    "Dark Web Scan Summary",
                    CustomReportHelperNA.GetCustomReportSection(
                        securityClientRiskReport2Variables.customReportTemplate,
                        "Dark Web Scan Summary"
                    ).SectionOriginalText
                );

                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, customSectionText, HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {
                // The built-in intro is three runs in one paragraph: the localized lead-in, the
                // site name inside a hyperlink and colored with HyperLinkColor, and the closing
                // punctuation.
                var para1 = new Paragraph();
                var run1 = new Run(IL8NHelper._getstring(category, "S82", "The following results were retrieved using a preliminary scan of the Dark Web using ID Agent ("));
                var run2 = new Run("www.idagent.com");
                run2.Color = new RunContentColor(OfficeWordAPIUtil.HyperLinkColor);
                var hyperlink = new Hyperlink();
                hyperlink.Target = "https://www.idagent.com";

                var run3 = new Run(").");
                para1.Add(run1);
                hyperlink.Add(run2);
                para1.Add(hyperlink);
                para1.Add(run3);
                doc.Body.Add(para1);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The note text follows the scan type, using the same HasDwidTable test that selects
            // the row limit in the loop below.
            if (!DarkWebNA.HasDwidTable(data.ad))
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81", "Only the first 5 per domain are listed here."), HorizontalAlignmentType.Left,false,true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81000", "Only the first 100 per domain are listed here."), HorizontalAlignmentType.Left,false,true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Column width values for email, password or hash, date and source; they sum to 100.
            int[] cellSpacing = new int[] { 35, 25, 25, 15 };

            int headerFontSize = 18;

            //modify original header row to REMOVE header row text casing and replace to upper case
            Paragraph paragraphHeaderRowCell_0 = new Paragraph();
            // Each header label is upper-cased before being placed in its bold cell, so the header
            // appears in capitals whatever casing the localized string has.
            Run runHeaderRowCell_0 = new Run(IL8NHelper._getstring(category, "S71", "Email").ToUpper());
            runHeaderRowCell_0.FontSize = headerFontSize;
            paragraphHeaderRowCell_0.Add(runHeaderRowCell_0);
            Cell tableCellHeader_0 = OfficeWordAPIUtil.CreateCellBold(paragraphHeaderRowCell_0, cellSpacing[0]);

            Paragraph paragraphHeaderRowCell_1 = new Paragraph();
            Run runHeaderRowCell_1 = new Run(IL8NHelper._getstring(category, "S72", "Password/SHA1").ToUpper());
            runHeaderRowCell_1.FontSize = headerFontSize;
            paragraphHeaderRowCell_1.Add(runHeaderRowCell_1);
            Cell tableCellHeader_1 = OfficeWordAPIUtil.CreateCellBold(paragraphHeaderRowCell_1, cellSpacing[1]);

            Paragraph paragraphHeaderRowCell_2 = new Paragraph();
            paragraphHeaderRowCell_2.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            Run runHeaderRowCell_2 = new Run(IL8NHelper._getstring(category, "S73", "Compromise Date").ToUpper());
            runHeaderRowCell_2.FontSize = headerFontSize;
            paragraphHeaderRowCell_2.Add(runHeaderRowCell_2);
            Cell tableCellHeader_2 = OfficeWordAPIUtil.CreateCellBold(paragraphHeaderRowCell_2, cellSpacing[2]);

            Paragraph paragraphHeaderRowCell_3 = new Paragraph();
            paragraphHeaderRowCell_3.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            Run runHeaderRowCell_3 = new Run(IL8NHelper._getstring(category, "S76", "Source").ToUpper());
            runHeaderRowCell_3.FontSize = headerFontSize;
            paragraphHeaderRowCell_3.Add(runHeaderRowCell_3);
            Cell tableCellHeader_3 = OfficeWordAPIUtil.CreateCellBold(paragraphHeaderRowCell_3, cellSpacing[3]);

            Row tableRow = new Row();
            tableRow.Add(tableCellHeader_0);
            tableRow.Add(tableCellHeader_1);
            tableRow.Add(tableCellHeader_2);
            tableRow.Add(tableCellHeader_3);

            // The header row is added at index 0 through the header-row helper, before any data
            // rows.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
            tableRow.Header = Independentsoft.Office.ExtendedBoolean.False; //table of content we don't want to repeat header row, could possible confuse some readers


            #region darkWebCompromisesByDomain
            // i counts only the rows actually added and is passed to the row builder; dictClem
            // maps each email domain to the number of rows already added for it.
            int i = 0;
            var dictClem = new Dictionary<string, int>();

            var darkWebOutputs = DarkWebNA.GetDarkWebOutputsFromDarkWebIdTableOrIdAgentDarkNet(data.ad);
            try
            {
                // Compromise dates are parsed with en-US rules for sorting only. If any date fails
                // to parse, the exception is logged and the list keeps its original order, because
                // the assignment happens only after ToList completes.
                darkWebOutputs = darkWebOutputs.OrderByDescending(q => DateTime.Parse(q.CompromiseDate, new System.Globalization.CultureInfo("en-US")))
                .ThenBy(o => o.EmailDomain)
                .ThenBy(p => p.Email)
                .ThenBy(r => r.Password).ToList();
            }  catch (Exception e) {
                ReportLogger.Log(e);
            }
                
            

            foreach (var darkWebOutput in darkWebOutputs)
            {
                var darkWebOutputTexts = new List<string>();

                darkWebOutputTexts.Add(darkWebOutput.Email);

                // The password is shown only when it is non-empty and contains at least one
                // character other than '*'. A fully masked value such as "****", or an empty one,
                // is replaced by Sha1OrLastDocId.
                if (!String.IsNullOrEmpty(darkWebOutput.Password) && darkWebOutput.Password.Any(c => c != '*'))
                {
                    darkWebOutputTexts.Add(darkWebOutput.Password);
                }
                else
                {
                    darkWebOutputTexts.Add(darkWebOutput.Sha1OrLastDocId);
                }

                var compromiseDate = _reportStyle.GetDateFormatted(darkWebOutput.CompromiseDate);

                //Modify the Compromise Date for Digitalstakeout by one day so that it doesn't "appear" to exceed the scan date when it makes sense
                if (!DarkWebNA.HasDwidTable(data.ad))
                {
                    try
                    {
                        // Only when there is no table of the other scan type, the formatted date
                        // is parsed with the IL8N culture, moved back one day and formatted again.
                        // For example, day 15 becomes day 14. If parsing fails, the formatted date
                        // from the line above is kept.
                        var cd = DateTime.Parse(compromiseDate, IL8NHelper.GetInstance().CurrentCulture);
                        cd -= TimeSpan.FromDays(1);
                        compromiseDate = _reportStyle.GetDateFormatted(cd.ToString());
                    }
                    catch
                    {

                    }

                }

                darkWebOutputTexts.Add(compromiseDate);
                darkWebOutputTexts.Add(darkWebOutput.Source);

                // The limit is checked before counting. The first row of a domain stores 1, and
                // later rows are skipped once the count reaches the limit for the scan type. With
                // a limit of L, only the first L rows of each domain in sorted order appear.
                // Skipped rows still count for the domain lists built afterwards.
                if (dictClem.ContainsKey(darkWebOutput.EmailDomain))
                {
                    if (!DarkWebNA.HasDwidTable(data.ad) && dictClem[darkWebOutput.EmailDomain] >= Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT)
                    {
                        continue;
                    }
                    else if (DarkWebNA.HasDwidTable(data.ad) && dictClem[darkWebOutput.EmailDomain] >= Issue.COMPROMISED_PASSWORDS_DISPLAY_LIMIT_DARKWEBID_SUMMARYSECTIONS)
                    {
                        continue;
                    }
                    dictClem[darkWebOutput.EmailDomain]++;
                }
                else
                {
                    dictClem.Add(darkWebOutput.EmailDomain, 1);
                }

                // Row texts go in column order: email, password or hash, date, source.
                var tableRow1 = ReportModernUtil.CreateRowFromCellTextsCol1Col2LeftAlign(i, lightgrayIOWColor, darkWebOutputTexts, cellSpacing, false);
                ReportModernUtil.AddRowToTableReportModernization(table, tableRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                i++;
            }
            #endregion

            // These are the external domains that were checked on the dark web. The next helper
            // compares them with the domains found in the outputs.
            var externalDomainsToCheckDwid = data.ad.GetExternalDomainsToCheckDwid();

            bool outputtedNoCompromisesDomainTextAndBullets = false;
           
            // The ref flag reports whether the no-compromise bullets were written, and the second
            // helper uses it to decide how to finish the section.
            AddNoCompromisesDomainTextAndBullets(doc, externalDomainsToCheckDwid, darkWebOutputs, ref outputtedNoCompromisesDomainTextAndBullets);
            AddDarkWebScanSummarySectionAfterNoCompromises(doc, outputtedNoCompromisesDomainTextAndBullets, darkWebOutputs, table);
        }

        #endregion DarkWebScanSummary

        public static void AddNoCompromisesDomainTextAndBullets(WordDocument doc, string[] externalDomainsToCheckDwid, List<DarkWebNA.DarkWebOutput> darkWebOutputs, ref bool outputtedNoCompromisesDomainTextAndBullets)
        {
            //Look for any no compromise domains that had a scan at least
            HashSet<string> emailDomainsFound = new HashSet<string>();
            HashSet<string> noCompromiseDomainsFound = new HashSet<string>();
            char[] charsToTrim = { '@' };
            foreach (var darkWebOutput in darkWebOutputs)
            {
                // Uses every output, including rows skipped by the per-domain limit, so a domain
                // with findings is never listed as having none.
                emailDomainsFound.Add(darkWebOutput.EmailDomain.TrimStart(charsToTrim));
            }

            // Example: checked domains "@a.com" and "b.com" with outputs only for "@a.com" leave
            // just "b.com" as a bullet.
            foreach (var domainCheckedOut in externalDomainsToCheckDwid)
            {
                var domainCheckedOutStripped = domainCheckedOut.TrimStart(charsToTrim);
                if (!emailDomainsFound.Contains(domainCheckedOutStripped))
                {
                    noCompromiseDomainsFound.Add(domainCheckedOutStripped);
                }
            }
            List<string> noCompromiseBullets = new List<string>();
            // The bullets follow the HashSet's enumeration order, not the order of the checked
            // domain array.
            foreach (var noCompromiseDomain in noCompromiseDomainsFound)
            {
                noCompromiseBullets.Add(noCompromiseDomain.TrimStart(charsToTrim));
            }

            if (noCompromiseDomainsFound.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S86", "No indicators of compromise on the Dark Web were found for:"), HorizontalAlignmentType.Left, false, false, false);

                OfficeWordAPIUtil.AddBulletPointParagraphs(doc, noCompromiseBullets);

                OfficeWordAPIUtil.AddEmptyPara(doc);


                outputtedNoCompromisesDomainTextAndBullets = true;


            }
        }


        /// <summary>
        /// Finishes the dark web section based on two facts: whether no-compromise bullets were
        /// written and whether any outputs exist. With bullets and no outputs, nothing more is
        /// added, so the bullets stand in for an empty table. When there are outputs, the table is
        /// sized and added whether or not bullets were written. With neither, a "no entries" row is
        /// added first so the table is not left with only its header.
        /// </summary>
        public static void AddDarkWebScanSummarySectionAfterNoCompromises(WordDocument doc, bool outputtedNoCompromisesDomainTextAndBullets, List<DarkWebNA.DarkWebOutput> darkWebOutputs, Table table)
        {
            if (outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count == 0)
            {

            }
            else if (outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count > 0)
            {
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            else if (!outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count == 0)
            {
                // The no-entries row uses the default table font size, and TableTextSize then
                // applies the standard size to the whole table.
                OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
            else if (!outputtedNoCompromisesDomainTextAndBullets && darkWebOutputs.Count > 0)
            {
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);
            }
        }

        #region LocalSecurityPolicyConsistency
        /// <summary>
        /// Adds the policy consistency heading, bookmark, optional text and a percentage bar chart
        /// of the assessment's consistency values. The Legacy, Standard2D and Transparent3D chart
        /// qualities each draw the chart their own way; any other quality leaves the section
        /// without a chart.
        /// </summary>
        public static void LocalSecurityPolicyConsistency(WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, Func<string, String> headingFormatter = null)
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Local Security Policy Consistency",
                IL8NHelper._getstring(category, "S39", "Local Security Policy Consistency"),
                ""
            );
                

            if (headingFormatter != null)
            {
                sectionTitle = headingFormatter(sectionTitle);
            }

            // The bookmark comes before the heading, and its name matches the
            // "LocalSecurityPolicyConsistency" table-of-contents link.
            OfficeWordAPIUtil.AddBookmark("LocalSecurityPolicyConsistency", doc);

            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);

            Dictionary<string, int> dict = data.GetPolicyConsistency();
            // Copying into a SortedDictionary orders the bars by policy name using the default
            // string comparer. That comparer follows the current culture, which
            // GenerateAssessmentDocument has set from the assessment. Each int value is widened to
            // double for the percent chart.
            SortedDictionary<string, double> sorted = new SortedDictionary<string, double>();
            foreach (KeyValuePair<string, int> kvp in dict)
            {
                // Add throws on a duplicate key, which cannot occur here because the keys come
                // from another dictionary.
                sorted.Add(kvp.Key, kvp.Value);
            }

            var chartSettings = new ExtraChartSettingsReportModernization(true,true,true);
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap n = ChartsAndGraphs.BarChartPercent(sorted, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(n, HorizontalAlignmentType.Center));
                n.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap n = ChartsAndGraphs.BarChartPercentBigger(sorted, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                // The bigger chart is placed at width 640 and one third of its pixel height,
                // centered, unlike the left-aligned issue chart.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Center));
                n.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap n = ChartsAndGraphs.BarChartPercentBigger(sorted, "% " + IL8NHelper._getstring(category, "S40", "Policy Consistency"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Center));
                n.Dispose();
            }
        }

        #endregion

        #region WebContent
        /// <summary>
        /// Adds the unrestricted web content heading, bookmark, explanatory text and a centered bar
        /// chart of restriction percentages per site category, drawn according to the report
        /// style's chart quality. An unrecognized quality leaves the section without a chart.
        /// </summary>
        public static void WebContent(WordDocument doc, SecurityAssessment data, IReportStyle _reportStyle, SecurityClientRiskReport2Variables securityClientRiskReport2Variables, Func<string, String> headingFormatter = null)
        {
            String sectionTitle = "";
            String sectionTitleText = "";

            CustomReportHelperNA.GetSectionTitleAndText(
                securityClientRiskReport2Variables.customReportTemplate,
                ref sectionTitle,
                ref sectionTitleText,
                "Unrestricted Web Content",
                IL8NHelper._getstring(category, "S68", "Unrestricted Web Content"),
                IL8NHelper._getstring(category, "S84", "The assessment examined whether computers employ web content filters. The percentages below represent the number of potentially unsafe websites that are unrestricted by content category. A higher score indicates that users have unrestricted access to multiple websites that may pose a security threat. *Note that this data does not reflect the actual browsing activity of employees or users on the network.")
            );
                
            if (headingFormatter != null)
            {
                sectionTitle = headingFormatter(sectionTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, sectionTitle, "Heading 1");
            // The bookmark is added after the heading, and its name matches the "WebContent"
            // table-of-contents link.
            OfficeWordAPIUtil.AddBookmark("WebContent", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionTitleText);

            // The assessment already returns a sorted dictionary, so it goes to the chart as-is
            // without the copy done for policy consistency.
            SortedDictionary<string, double> dict = data.GetSiteCategoryRestrictionPcts();

            var chartSettings = new ExtraChartSettingsReportModernization(true,true,true);

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                
                Bitmap n = ChartsAndGraphs.BarChartPercent(dict, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(n, HorizontalAlignmentType.Center));
                n.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap n = ChartsAndGraphs.BarChartPercentBigger(dict, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Center));
                n.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap n = ChartsAndGraphs.BarChartPercentBigger(dict, IL8NHelper._getstring(category, "S41", "Content Filtering Assessment"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(n, 640, n.Height / 3, HorizontalAlignmentType.Center));
                n.Dispose();
            }
        }
        #endregion
        #region Computer Health

        /// <summary>
        /// Each comparison compares d2 to d1, so List.Sort with it orders disks in descending
        /// order. For example, totals of 100, 500 and 250 sort to 500, 250, 100. The other two sort
        /// by percent used and available space the same way.
        /// </summary>
        public static Comparison<myDisk> sortTotal = new Comparison<myDisk>((d1, d2) => d2.total.CompareTo(d1.total));
        public static Comparison<myDisk> sortPctUsed = new Comparison<myDisk>((d1, d2) => d2.pctUsed.CompareTo(d1.pctUsed));
        public static Comparison<myDisk> sortFreeSpace = new Comparison<myDisk>((d1, d2) => d2.avail.CompareTo(d1.avail));

        /// <summary>
        /// Disk record with its computer and drive names, available, used and total amounts, and
        /// the used and free percentages; the sort comparisons above read total, pctUsed and avail.
        /// </summary>
        public struct myDisk
        {
            public String computer;
            public String drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        };
        #endregion
    }
}
