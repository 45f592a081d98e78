/*
 * Builds a Word risk report from one network scan's AssessmentData, with optional previous-scan
 * data and survey results, and writes it to a stream or returns it as bytes.
 * GenerateAssessmentDocument drives the run: it switches the thread culture, fills the asset
 * counts, adds the header, cover page and table of contents, then calls one static method per
 * section in a fixed order, each gated by the custom report template. Per-run state such as the
 * report style, template, asset counts and last included section id travels in a
 * NetworkClientRiskReport2Variables instance passed to every method. Section methods draw charts
 * as bitmaps chosen by the style's chart quality and change layout when
 * OfficeWordAPIUtil.ReportModernizationEnabled is set. The table of contents is written before the
 * sections but after the asset counts, because several of its entries repeat the sections' data
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Locking;
using System.Drawing;
using MindFusion.Gauges.WinForms;
using System.IO.Compression;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Reports;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Every method is static, and per-run values are passed in a NetworkClientRiskReport2Variables
    /// instance rather than kept on the class. Apart from the two constants, the only static field
    /// is Profiler, so one instance of it serves every report generated in the process.
    /// </summary>
    public class NetworkClientRiskReport2
    {
        /// <summary>
        /// Shared by all methods and runs; each method traces a Start and End pair, and the driver
        /// adds extra marks around collecting the old and new issue lists so their cost can be seen
        /// separately.
        /// </summary>
        static public ProfilerLogger Profiler = new ProfilerLogger(false, "C:\\temp\\NetworkClientRiskReport2ProfileLog.txt");
        /// <summary>
        /// Mutable state for one report run. GenerateAssessmentDocumentBytes creates a fresh
        /// instance per report, so the counts and the SetAssetSummary_DataCompleted flag do not
        /// carry over between reports. Callers that invoke section methods directly must set
        /// customReportTemplate and _reportStyle first, because the chart branches dereference
        /// _reportStyle.
        /// </summary>
        public class NetworkClientRiskReport2Variables
        {
            /// <summary>
            /// Assigned from the reportStyle argument at the start of GenerateAssessmentDocument;
            /// every chart branch reads GetChartQuality and GetAlphaValue from it, and the driver
            /// also sets its orientation and header padding.
            /// </summary>
            public IReportStyle _reportStyle;
            public int _inactiveUsers;
            public int _inactiveComputers;
            /// <summary>
            /// These four counts are filled by SetAssetSummary_Data. Any one of them being nonzero
            /// is what makes Total Discovered Assets appear, both in the table of contents and in
            /// the body; computer counts play no part in that test.
            /// </summary>
            public int _webServerCount;
            public int _printerCount;
            public int _sqlServerCount;
            public int _mxRecordCount;
            /// <summary>
            /// The four OS support counts are filled only when the template includes Active
            /// Computers; otherwise they keep their default of zero. AssetSummary_ActiveOSes charts
            /// them.
            /// </summary>
            public int _osSupportedCount;
            public int _osExtendedSupportCount;
            public int _osNotSupportedCount;
            public int _osUnknown;

            /// <summary>
            /// Passed to every IncludeSection, GetSectionTitleAndText and GetCustomOr... call; it
            /// is null when GenerateAssessmentDocumentBytes receives no template.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
            /// <summary>
            /// Guard that makes SetAssetSummary_Data query the data once per instance, even though
            /// the driver and AssetSummary_TotalDiscoveredAssets both call it. It becomes true only
            /// after every fetch has succeeded.
            /// </summary>
            public bool SetAssetSummary_DataCompleted = false;
            /// <summary>
            /// Cleared and set by AssetSummary_TotalDiscoveredAssets and returned from it; the
            /// driver uses that result to decide whether to add a page end after the section.
            /// </summary>
            public bool displaySection = true;

            /// <summary>
            /// Id of the final section the template includes, taken from GetLastIncludedSectionId.
            /// Each section compares it with its own id and leaves out the new-page section end
            /// when the two match, so nothing is appended after the last section.
            /// </summary>
            public string lastIncludedSectionId = "";
        }

        public const bool CUT_SHORT = false;

        /// <summary>
        /// Category passed with every IL8NHelper._getstring call in this class; the S-numbered keys
        /// and their English default texts are looked up under it.
        /// </summary>
        public const String category = "ReportSummary";

        /// <summary>
        /// Convenience wrapper: it builds a fresh variables object holding the template, renders
        /// into a MemoryStream and returns the stream's contents. GenerateAssessmentDocument logs
        /// and swallows its own exceptions, and it writes to the stream only through doc.Save at
        /// the end. A failure before saving therefore gives an empty array, not an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, bool makeReadOnly,
            NetworkAssessment.Survey.Model.Survey survey, List<IssueDetail> surveyIssues, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            AssessmentData oldData, NetworkAssessment.Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
            string reportName = "Risk Report", bool isBaseline = false, CustomReportTemplate passedCustomReportTemplate = null)
        {
            Profiler.Trace("Start");
            NetworkClientRiskReport2Variables networkClientRiskReport2Variables = new NetworkClientRiskReport2Variables();

            networkClientRiskReport2Variables.customReportTemplate = passedCustomReportTemplate;

            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, makeReadOnly, survey, surveyIssues, issueExceptionWorksheet,
                oldData,
                oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, 
                networkClientRiskReport2Variables,
                reportName, isBaseline);

            Profiler.Trace("End");

            // ToArray copies the whole buffer whatever the current position is, so the stream does
            // not need rewinding after Save.
            return outStream.ToArray();
        }

        /// <summary>
        /// Order matters here. The culture is switched before any text or number is formatted.
        /// Asset counts are computed before the table of contents reads them. Both issue lists are
        /// built before Risk Score and Issue Summary use them. The table of contents is written
        /// before the sections so it follows the cover page. Sections are skipped when the template
        /// excludes them, and a section that is not last is followed by a new-page section end.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, bool makeReadOnly, 
            NetworkAssessment.Survey.Model.Survey survey, List<IssueDetail> surveyIssues, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet,
            AssessmentData oldData, NetworkAssessment.Survey.Model.Survey oldSurvey, List<IssueDetail> oldSurveyIssues, NetworkAssessment.Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            string reportName = "Risk Report", bool isBaseline = false)
        {
            Profiler.Trace("Start");
            // Captured so it can be restored at the end. The restore sits after the try/catch, so
            // it runs both when rendering succeeds and when an exception was caught and logged.
            CultureInfo origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Called on the passed style and on the style stored in data, with the same arguments;
            // the code does not assume that the two references point to the same object.
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            networkClientRiskReport2Variables._reportStyle = reportStyle;

            // This runs before the try block, so an exception here goes straight to the caller,
            // before the thread culture has been changed.
            data.BuildDetectByServiceList(savedServices);
            try
            {
                long startTicks = DateTime.Now.Ticks;

                // When data carries no culture name, en-US is used. A name that CultureInfo does
                // not recognise throws CultureNotFoundException, which the catch below logs, and
                // in that case no document is written.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Counts are filled now because TableOfContent, which runs before any section,
                // tests the MX, web server, printer and SQL server counts to decide whether to
                // list Total Discovered Assets.
                SetAssetSummary_Data(data, networkClientRiskReport2Variables);

                // The report is fixed to portrait, and the section below takes its page size from
                // GetPortraitPageSize to match.
                networkClientRiskReport2Variables._reportStyle.IsLandscape = false;
                networkClientRiskReport2Variables._reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil myOfficeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs myChartsAndGraphs = new ChartsAndGraphs(theme);

                // The document gets a single Section. Its margins and page size are set before the
                // headers and footers are attached to the document.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section s = new Section();
                s.PageMargins = margins;
                s.PageSize = networkClientRiskReport2Variables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = s;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // These localized defaults stay in use when reportName matches neither branch
                // below; in that case the template's header and cover texts are never consulted.
                string headerReportName = IL8NHelper._getstring(category, "S1", "Risk Report");
                string headerAssessmentText = IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");
                string coverPageTitle = IL8NHelper._getstring(category, "S1", "Risk Report");
                string coverPageAssessmentText = IL8NHelper._getstring(category, "S3", "Network Assessment");

                // Only these two exact report names take titles from the custom template. C#
                // string equality is ordinal and case-sensitive, so any other spelling keeps the
                // defaults above.
                if (reportName == "Risk Report")
                {
                    headerReportName = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Header Title", IL8NHelper._getstring(category, "S1", "Risk Report")); 
                    headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT")); 
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Cover Page Title", IL8NHelper._getstring(category, "S1", "Risk Report")); 
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment")); 
                }
                else if (reportName == "Baseline Risk Report")
                {
                    // The same four lookups as the branch above, except that both titles default
                    // to the baseline report name.
                    headerReportName = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Header Title", IL8NHelper._getstring(category, "S177", "Baseline Risk Report"));
                    headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
                    coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Cover Page Title", IL8NHelper._getstring(category, "S177", "Baseline Risk Report"));
                    coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReport2Variables.customReportTemplate,
                        "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));
                }

                // Header and footer text are set from the resolved names before the cover page is
                // added.
                networkClientRiskReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc,
                    headerReportName, headerAssessmentText, reportStyle, theme);

                // AddCoverTable reads ReportName, so it has to be assigned first. The assessment
                // text goes into the list first and the title second.
                networkClientRiskReport2Variables._reportStyle.ReportName = new List<string> { coverPageAssessmentText, coverPageTitle };

                networkClientRiskReport2Variables._reportStyle.AddCoverTable(doc);

                // Separates the cover page from the table of contents that follows.
                OfficeWordAPIUtil.AddPageBreak(doc);

                bool extraPageBreakOnTOC = false;

                // Computed once, after the template is known and before any section runs, because
                // every section and the driver compare against it.
                networkClientRiskReport2Variables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkClientRiskReport2Variables.customReportTemplate);

                // Stays null when there is no previous scan; the baseline adjustment, the old risk
                // score and the issue grouping all use that null to tell that no old data exists.
                List<IssueDetail> oldIssueList = null;
                if (oldData != null)
                {
                    Profiler.Trace("Get old issues");
                    // Old issues are built with null as the previous-issue argument, while the
                    // current run below receives oldIssueList. Old survey issues are appended
                    // before that call, so they are part of the list the current calculation
                    // compares against.
                    oldIssueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData, oldIssueExceptionWorksheet, null, savedServices, reportParameterCollection);
                    Profiler.Trace("Get old issues end");
                    if (oldSurveyIssues != null)
                    {
                        oldIssueList.AddRange(oldSurveyIssues);
                    }
                }
                Profiler.Trace("Get new issues");
                List<IssueDetail> issueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionWorksheet, oldIssueList, savedServices, reportParameterCollection);
                Profiler.Trace("Get new issues end");
                // Survey issues are appended after the scan issues are built. They count toward
                // the risk score and the issue summary, but they were not part of what the issue
                // calculation compared.
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                // Some reports need some issues adjusted because they are not in the context of new and resolved issues.  
                //   If requested in isBaseline, any issues in the issuelist are removed if they are in the old issuelist list.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                
                // Built once here for the Storage checks in the table of contents and below;
                // DiskCapacityCharts builds its own list again from data.
                List<DiskUtil.myDisk> diskList = DiskUtil.GetDiskList(data);
                TableOfContent(theme, doc, survey, data, diskList, networkClientRiskReport2Variables);
                // Trims breaks or empty lines left at the end of the table of contents, so the
                // first section's heading follows without extra trailing space.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // Each section below uses the same pattern: an IncludeSection gate, a bookmark
                // that a table-of-contents link targets (added here or inside the section method),
                // the content, and a new-page section end unless the section is the template's
                // last one.
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);
                    // DiscoveryTasks ends its own page, so nothing follows it here; most sections
                    // below have their page end added by the driver.
                    DiscoveryTasks(doc, data, networkClientRiskReport2Variables);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                    // The current and old lists go in separately, so the risk meter can receive
                    // both the current score and the previous scan's score.
                    RiskScore(theme, doc, issueList, oldIssueList, networkClientRiskReport2Variables);
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Risk Score"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Issue Summary"))
                {
                    OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
                    // Trailing breaks are trimmed before the section end, so leftover empty lines
                    // do not come before the new page.
                    IssueSummary(doc, issueList, oldIssueList, isBaseline, networkClientRiskReport2Variables);
                    OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Issue Summary"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "IT SWOT Summary"))
                {
                    // Title and text are resolved even when the section is later skipped because
                    // there are no key points.
                    string swotSectionTitle = "";
                    string swotSectionText = "";
                    CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref swotSectionTitle, ref swotSectionText, "IT SWOT Summary", IL8NHelper._getstring(category, "S4", "IT SWOT Summary"), "");

                    // The section appears only if a survey exists and has at least one key point;
                    // TableOfContent applies the same test, so the numbering of later entries
                    // stays in step.
                    if (survey != null && SurveyHelper.GetKeyPoints(survey).Count > 0)
                    {
                        OfficeWordAPIUtil.AddBookmark("ITSWOTSummary", doc);
                        OfficeWordAPIUtil.AddPageBreakH1(doc, swotSectionTitle);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, swotSectionText);
                        NetworkAssessment.Survey.Reports.SwotDocx.AddSwotTable(doc, survey);
                        if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("IT SWOT Summary"))
                            OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Internet Speed Test Results"))
                {
                    // Any exception in this section, such as a speed string that does not parse,
                    // is swallowed here. Content already added to the document before the failure,
                    // such as the heading, stays in place.
                    try
                    {
                        List<Ndt> serverList = data.GetNdtServer();

                        // Only the download speed is tested here; both gauge methods also return
                        // early, before adding anything, when the upload speed is empty.
                        if (!string.IsNullOrEmpty(data.downloadSpeed))
                        {
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                // Make our own section with our own speedo meters, MindFusion is not reliable
                                AddSpeedtestGauges2020(doc, data, networkClientRiskReport2Variables);
                            }
                            else
                            {
                                // The legacy gauge path accepts an override title; the call here
                                // passes none, so the template title is used.
                                AddSpeedtestGauges(doc, data, networkClientRiskReport2Variables);
                            }
                            // Two empty paragraphs, not a new-page section end, follow the speed
                            // test section.
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                    catch (Exception) { }
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Total Discovered Assets"))
                {
                    // The page end is added only when the section was actually drawn, which needs
                    // at least one nonzero MX, web server, printer or SQL server count.
                    if (AssetSummary_TotalDiscoveredAssets(doc, data, networkClientRiskReport2Variables))
                        if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Total Discovered Assets"))
                            OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Active Computers"))
                {
                    AssetSummary_ActiveComputers(doc, data, networkClientRiskReport2Variables);
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Active Computers"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                // One method renders both the All and the Inactive computer sections and checks
                // each again inside. The page end here is skipped if either of them is the
                // template's last section.
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: All Computers") ||
                    CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Inactive Computers"))
                {
                    AssetSummary_AllInactiveComputers(doc, data, networkClientRiskReport2Variables);
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: All Computers") &&
                        !networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Inactive Computers"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Users"))
                {
                    // Users and the security group chart share one template entry. Both methods
                    // handle their own page ending, so nothing is added here.
                    AssetSummary_Users(doc, data, networkClientRiskReport2Variables);
                    SecurityGroup(doc, data, networkClientRiskReport2Variables);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Storage"))
                {
                    // Tested here as well as inside DiskCapacityCharts, so an empty disk list adds
                    // neither content nor a page end.
                    if (diskList.Count != 0)
                    {
                        DiskCapacityCharts(doc, data, networkClientRiskReport2Variables);
                        if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Storage"))
                            OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                    }
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Server Aging"))
                {
                    ServerAgingCharts(doc, data, networkClientRiskReport2Variables);
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Server Aging"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }

                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Workstation Aging"))
                {
                    // Workstation Aging is the last section in the sequence and is not followed by
                    // a page end.
                    WorkstationAgingCharts(doc, data, networkClientRiskReport2Variables);
                }

                // Final trim of trailing breaks, then the document is saved; this is the only
                // point where outStream is written.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Every rendering error ends up here: it is logged, nothing is saved, and
                // execution continues to the culture restore below.
                ReportLogger.Log("Error generating document: " + e);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the table-of-contents heading and one link per section to be rendered, in the
        /// same order the driver adds the sections. Several entries repeat the body's data checks:
        /// survey key points, download speed, the four asset counts, enabled users and the disk
        /// list. The two branches differ only in the link helper. The modern one receives the
        /// running number, and the legacy one writes it as a text prefix. Must run after
        /// SetAssetSummary_Data.
        /// </summary>
        public static void TableOfContent(ReportTheme theme, WordDocument doc, NetworkAssessment.Survey.Model.Survey survey,
            AssessmentData data, List<DiskUtil.myDisk> diskList, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Running number shown beside each entry. It increases only after a link is
                // written, so excluded or empty sections leave no gaps: with Discovery Tasks
                // excluded and no survey, Risk Score is 1 and Issue Summary is 2.
                int sectionId = 1;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    // Link text is resolved through the template, with the localized section name
                    // passed as the default argument.
                    string discoveryTasksSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Discovery Tasks", IL8NHelper._getstring(category, "S5", "Discovery Tasks")); 
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", discoveryTasksSectionTitle,
                        sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    string riskScoreSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Risk Score", IL8NHelper._getstring(category, "S46", "Risk Score"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", riskScoreSectionTitle,
                        sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Issue Summary"))
                {
                    string issueSummarySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Issue Summary", IL8NHelper._getstring(category, "S54", "Issue Summary"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", issueSummarySectionTitle,
                        sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "IT SWOT Summary"))
                {
                    string swotSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "IT SWOT Summary", IL8NHelper._getstring(category, "S4", "IT SWOT Summary"));

                    // Same survey test as the driver uses, so the SWOT entry takes a number only
                    // when the section is drawn.
                    if (survey != null && SurveyHelper.GetKeyPoints(survey).Count > 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SWOTSummary", swotSectionTitle,
                            sectionId, doc);
                        sectionId++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Internet Speed Test Results"))
                {
                    string speedSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Internet Speed Test Results", IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"));

                    List<Ndt> serverList = data.GetNdtServer();
                    // Repeats the driver's download-speed test for the speed test section.
                    if (!string.IsNullOrEmpty(data.downloadSpeed))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SpeedTest", speedSectionTitle,
                            sectionId, doc);
                        sectionId++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Total Discovered Assets"))
                {
                    string totalSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Total Discovered Assets", IL8NHelper._getstring(category, "S57", "Asset Summary: Total Discovered Assets"));
                    // Reads counts that SetAssetSummary_Data must already have filled. Had this
                    // run first, all four would still be zero and the entry would be left out.
                    if (networkClientRiskReport2Variables._mxRecordCount != 0 || networkClientRiskReport2Variables._webServerCount != 0
                        || networkClientRiskReport2Variables._printerCount != 0 || networkClientRiskReport2Variables._sqlServerCount != 0)
                    {
                        // Asset summary links target SurveyResults.GetBookmarkId ids; the section
                        // methods add bookmarks with the same ids.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: Total Discovered Assets"),
                            totalSectionTitle, sectionId, doc);
                        sectionId++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Active Computers"))
                {
                    string activeSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Active Computers", IL8NHelper._getstring(category, "S101", "Asset Summary: Active Computers"));
                    
                    // Active Computers is linked whenever it is included, because its section
                    // always writes at least a heading.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: Active Computers"),
                        activeSectionTitle, sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: All Computers"))
                {
                    string allCompsSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: All Computers", IL8NHelper._getstring(category, "S103", "Asset Summary: All Computers"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: All Computers"),
                        allCompsSectionTitle, sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Inactive Computers"))
                {
                    string inactiveSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Inactive Computers", IL8NHelper._getstring(category, "S105", "Asset Summary: Inactive Computers"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: Inactive Computers"),
                        inactiveSectionTitle, sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Users"))
                {
                    string usersSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Users", IL8NHelper._getstring(category, "S65", "Asset Summary: Users"));
                    // Same enabled-user test as AssetSummary_Users, which writes nothing, not even
                    // a heading, when there are no enabled users.
                    if (data.GetEnabledUsersCount() != 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: Users"),
                            usersSectionTitle, sectionId, doc);
                        sectionId++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Storage"))
                {
                    string storageSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Storage", IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"));
                    // Uses the disk list the driver built, the same test the driver applies before
                    // calling DiskCapacityCharts.
                    if (diskList.Count != 0)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("Asset Summary: Storage"),
                            storageSectionTitle, sectionId, doc);
                        sectionId++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Server Aging"))
                {
                    string agingSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Server Aging", IL8NHelper._getstring(category, "S75", "Server Aging"));
                    // The literal bookmark ids for the two aging sections match the ones
                    // ServerAgingCharts and WorkstationAgingCharts add.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ServerAging", agingSectionTitle,
                        sectionId, doc);
                    sectionId++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Workstation Aging"))
                {
                    string agingSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Workstation Aging", IL8NHelper._getstring(category, "S78", "Workstation Aging"));
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WorkstationAging", agingSectionTitle,
                        sectionId, doc);
                    sectionId++;
                }
            }
            else
            {
                // Legacy branch with the same entries and tests; the number becomes a text prefix,
                // so with the first three sections included the third link reads "3 - " followed
                // by the Issue Summary title.
                int counter = 1;
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Discovery Tasks"))
                {
                    string discoveryTasksSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Discovery Tasks", IL8NHelper._getstring(category, "S5", "Discovery Tasks"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", discoveryTasksSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Risk Score"))
                {
                    string riskScoreSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Risk Score", IL8NHelper._getstring(category, "S46", "Risk Score"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", riskScoreSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Issue Summary"))
                {
                    string issueSummarySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Issue Summary", IL8NHelper._getstring(category, "S54", "Issue Summary"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", issueSummarySectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "IT SWOT Summary"))
                {
                    string swotSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "IT SWOT Summary", IL8NHelper._getstring(category, "S4", "IT SWOT Summary"));
                    if (survey != null && SurveyHelper.GetKeyPoints(survey).Count > 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("SWOTSummary", swotSectionTitle, (counter).ToString() + " - ", doc);
                        counter++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Internet Speed Test Results"))
                {
                    string speedSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Internet Speed Test Results", IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"));
                    List<Ndt> serverList = data.GetNdtServer();
                    if (!string.IsNullOrEmpty(data.downloadSpeed))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("SpeedTest", speedSectionTitle, (counter).ToString() + " - ", doc);
                        counter++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Total Discovered Assets"))
                {
                    string totalSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Total Discovered Assets", IL8NHelper._getstring(category, "S57", "Asset Summary: Total Discovered Assets"));
                    if (networkClientRiskReport2Variables._mxRecordCount != 0 || networkClientRiskReport2Variables._webServerCount != 0 
                        || networkClientRiskReport2Variables._printerCount != 0 || networkClientRiskReport2Variables._sqlServerCount != 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Total Discovered Assets"),
                            totalSectionTitle, (counter).ToString() + " - ", doc);
                        counter++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Active Computers"))
                {
                    string activeSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Active Computers", IL8NHelper._getstring(category, "S101", "Asset Summary: Active Computers"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Active Computers"),
                        activeSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: All Computers"))
                {
                    string allCompsSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: All Computers", IL8NHelper._getstring(category, "S103", "Asset Summary: All Computers"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: All Computers"),
                        allCompsSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Inactive Computers"))
                {
                    string inactiveSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Inactive Computers", IL8NHelper._getstring(category, "S105", "Asset Summary: Inactive Computers"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Inactive Computers"),
                        inactiveSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Users"))
                {
                    string usersSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Users", IL8NHelper._getstring(category, "S65", "Asset Summary: Users"));
                    if (data.GetEnabledUsersCount() != 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Users"),
                            usersSectionTitle, (counter).ToString() + " - ", doc);
                        counter++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Storage"))
                {
                    string storageSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Asset Summary: Storage", IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"));
                    if (diskList.Count != 0)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Storage"),
                            storageSectionTitle, (counter).ToString() + " - ", doc);
                        counter++;
                    }
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Server Aging"))
                {
                    string agingSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Server Aging", IL8NHelper._getstring(category, "S75", "Server Aging"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ServerAging", agingSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Workstation Aging"))
                {
                    string agingSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReport2Variables.customReportTemplate,
                        "Workstation Aging", IL8NHelper._getstring(category, "S78", "Workstation Aging"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("WorkstationAging", agingSectionTitle, (counter).ToString() + " - ", doc);
                    counter++;
                }
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Renders a three-column table: a check or cross mark, the task name and its description,
        /// one row per entry from data.GetDiscoveryTasks(false), in the order returned. With no
        /// tasks only the header row is produced. Unlike most sections, it adds its own new-page
        /// section end unless it is the template's last section.
        /// </summary>
        public static void DiscoveryTasks(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            string discoTitle = "";
            string discoText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref discoTitle, ref discoText, "Discovery Tasks",  IL8NHelper._getstring(category, "S5", "Discovery Tasks"), 
                    IL8NHelper._getstring(category, "S6", "The following discovery tasks were performed:"));

            // Heading added with a page break; the explanation text follows, centred.
            OfficeWordAPIUtil.AddPageBreakH1(doc, discoTitle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, discoText, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The three widths add up to 100, one for each header paragraph and each row cell
            // below.
            int[] srcCols = new int[3] { 5, 35, 60 };//determines column widths in table
            Table discoveryTasksTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1);

            Paragraph[] header = new Paragraph[3];
            // The first header cell is empty because that column holds only the mark.
            header[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
            // The header text is the same in both layouts; only the formatting flag passed to
            // CreateParagraph differs.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Task"), HorizontalAlignmentType.Center, false, false, false);
                header[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Description"), HorizontalAlignmentType.Center, false, false, false);
            }
            else
            {
                header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Task"), HorizontalAlignmentType.Center, true, false, false);
                header[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Description"), HorizontalAlignmentType.Center, true, false, false);
            }
            ReportModernUtil.CreateHeaderRowReportModernization(header, srcCols, "",
                discoveryTasksTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            List<DiscoveryTask> discoTaskList = data.GetDiscoveryTasks(false);
            
            Paragraph[] paragraph = new Paragraph[3];
            // Each task gets new cells and a new row, so no cell objects are shared between rows.
            foreach (DiscoveryTask dt in discoTaskList)
            {
                Cell cell0 = new Cell();//class that represents a cell
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();

                // dt.discovered decides both the mark and, further down, the colour key applied to
                // it.
                if (dt.discovered) { cell0.Add(OfficeWordAPIUtil.Check_Mark()); }
                else { cell0.Add(OfficeWordAPIUtil.X_Mark()); }

                cell1.Add(OfficeWordAPIUtil.CreateParagraph(dt.task, HorizontalAlignmentType.Center));
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(dt.description, HorizontalAlignmentType.Center));

                Row tr = new Row();//class that represents a row
                tr.Add(cell0);
                tr.Add(cell1);
                tr.Add(cell2);

                ReportModernUtil.AddRowToTableReportModernization(discoveryTasksTable, tr, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // The colour is set after the row has been handed to
                // AddRowToTableReportModernization; the key matches the mark placed in the cell.
                if (dt.discovered) OfficeWordAPIUtil.SetCellTextColor(cell0, "checkmark");
                else OfficeWordAPIUtil.SetCellTextColor(cell0, "xmark");
            }

            // Table-wide text size, mark font size 28 and alignment are applied after all rows
            // have been added.
            OfficeWordAPIUtil.TableTextSize(discoveryTasksTable);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(discoveryTasksTable, 28);
            OfficeWordAPIUtil.TableAlignment(discoveryTasksTable);
            // The table is added to the body only once it is complete.
            doc.Body.Add(discoveryTasksTable);

            if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Discovery Tasks"))
                OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
            Profiler.Trace("End");
        }


        /// <summary>
        /// Writes the heading, explanation text, a risk meter image and, for a positive score, a
        /// sentence below it. The score comes from Issue.CalculateRiskScore on the current list
        /// and, when a previous scan exists, on the old list as well; both scores are passed to the
        /// meter.
        /// </summary>
        public static void RiskScore(ReportTheme theme, WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            string riskScoreTitle = "";
            string riskScoreText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref riskScoreTitle, ref riskScoreText, "Risk Score", IL8NHelper._getstring(category, "S46", "Risk Score"),
                    IL8NHelper._getstring(category, "S47", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " "
                    + IL8NHelper._getstring(category, "S138", "The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddPageBreakH1(doc, riskScoreTitle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, riskScoreText, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // oldIssueScores holds the current score first, added only when it is above zero, then
            // the old score when an old list exists. For example, current 72 with old 85 gives
            // [72, 85], current 72 without old data gives [72], and current 0 without old data
            // gives an empty list.
            int issueScore = Issue.CalculateRiskScore(issueList);
            List<int> oldIssueScores = new List<int>();
            string RISK_METER_NAME = "";
            if (issueScore > 0)
            {
                // The explanatory sentence is set only for a positive score; at zero an empty
                // paragraph is written in its place.
                RISK_METER_NAME = IL8NHelper._getstring(category, "S98", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                oldIssueScores.Add(issueScore);
            }
            if (oldIssueList != null)
            {
                int oldIssueScore = Issue.CalculateRiskScore(oldIssueList);
                oldIssueScores.Add(oldIssueScore);
            }

            // Both the legacy and the 2020 meter images are handed over with the score list.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, oldIssueScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, RISK_METER_NAME, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes the issue summary: heading, explanatory text, a bar chart of issues grouped by
        /// IssueUtil.GetIssueList, a line explaining how the score is derived, and a legend table.
        /// For a baseline report with previous data, the default text gains a sentence saying new
        /// issues are not included, in line with the driver's AdjustNewIssuesToBaseline step.
        /// </summary>
        public static void IssueSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            string issueSummaryTitle = "";
            string issueSummaryText = "";

            // The extra baseline sentence is appended to the default text only; a custom text from
            // the template is resolved through the same call.
            if (isBaseline && oldIssueList != null)
            {
                CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref issueSummaryTitle, ref issueSummaryText, "Issue Summary", IL8NHelper._getstring(category, "S54", "Issue Summary"),
                        IL8NHelper._getstring(category, "S55", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.") +
                        " Baseline reports do not include new issues that may have arisen since the previous scan.");
            }
            else
            {
                CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref issueSummaryTitle, ref issueSummaryText, "Issue Summary", IL8NHelper._getstring(category, "S54", "Issue Summary"),
                        IL8NHelper._getstring(category, "S55", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."));
            }

            OfficeWordAPIUtil.AddPageBreakH1(doc, issueSummaryTitle);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (isBaseline && oldIssueList != null)
            {
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, issueSummaryText, HorizontalAlignmentType.Center, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, issueSummaryText, HorizontalAlignmentType.Center, false, false, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int issueScore = Issue.CalculateRiskScore(issueList);
            // Groups the current issues into an int-keyed sorted dictionary of IssueObj lists,
            // with the old list passed alongside. The same dictionary feeds both the chart and the
            // legend.
            SortedDictionary<int, List<NetworkAssessment.Reports.Util.IssueObj>> dictOfIssues = NetworkAssessment.Reports.Util.IssueUtil.GetIssueList(issueList, oldIssueList);
            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
            // The chart follows the style's chart quality. Legacy inserts the bitmap at its own
            // size. Standard2D and Transparent3D call the Bigger variant with the 3D flag off or
            // on and scale it to 640 wide by one third of its height, so a 900-pixel-high bitmap
            // is placed at 640 by 300. Any other quality adds no chart, though the legend is still
            // written.
            if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issueBarGraph = ChartsAndGraphs.IssueBarGraph(dictOfIssues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"), extraChartSettings);//gets the bar graph of issues sophistication
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(issueBarGraph, HorizontalAlignmentType.Center));
                // Each bitmap is disposed right after it has been turned into a paragraph.
                issueBarGraph.Dispose();
            }
            else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap issueBarGraphBigger = ChartsAndGraphs.IssueBarGraphBigger(dictOfIssues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"),
                    false
                    , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                    extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarGraphBigger, 640, (issueBarGraphBigger.Height / 3), HorizontalAlignmentType.Center));
                issueBarGraphBigger.Dispose();
            }
            else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap issueBarGraphBigger = ChartsAndGraphs.IssueBarGraphBigger(dictOfIssues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"),
                    true
                    , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                    extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarGraphBigger, 640, (issueBarGraphBigger.Height / 3), HorizontalAlignmentType.Center));
                issueBarGraphBigger.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // One left-aligned paragraph: a bold label run followed by a plain run with the
            // formula text.
            Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S97", "Overall Issue Score") + ": ", true);
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S110", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false);
            p.Add(r1);
            p.Add(r2);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The legend uses transparency only for Transparent3D, matching the chart drawn above,
            // and receives the same alpha value.
            ReportModernUtil.IssueGraphLegendTableReportModernization(dictOfIssues, doc,
            networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));

            Profiler.Trace("End");
        }

        /// <summary>
        /// Fills the shared count fields from data once per variables instance. On the first call
        /// the web server, printer, SQL server and MX record counts are fetched. The four OS
        /// support counts are fetched only when the template includes Active Computers, the section
        /// whose OS chart reads them. Later calls only trace and return.
        /// </summary>
        public static void SetAssetSummary_Data(AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            if (!networkClientRiskReport2Variables.SetAssetSummary_DataCompleted)
            {
                // These four counts are the ones the table of contents and
                // AssetSummary_TotalDiscoveredAssets test to decide whether Total Discovered
                // Assets appears.
                networkClientRiskReport2Variables._webServerCount = data.GetWebPortsCount();
                networkClientRiskReport2Variables._printerCount = data.GetPrinterCount();
                networkClientRiskReport2Variables._sqlServerCount = data.GetSqlServersCount();
                networkClientRiskReport2Variables._mxRecordCount = data.GetMxRecordsCount();
                // Skipped when Active Computers is excluded, which leaves the four OS fields at
                // zero.
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Active Computers"))
                {
                    data.GetOsSupportedCounts(ref networkClientRiskReport2Variables._osSupportedCount, ref networkClientRiskReport2Variables._osExtendedSupportCount, ref networkClientRiskReport2Variables._osNotSupportedCount, ref networkClientRiskReport2Variables._osUnknown);
                }
                // Set only after every fetch above has succeeded; if one throws, the flag stays
                // false and a later call queries again.
                networkClientRiskReport2Variables.SetAssetSummary_DataCompleted = true;
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Charts how many active computers fall into each OS support category, using the counts
        /// SetAssetSummary_Data stored. The dictionary is sorted, so bars appear in the
        /// alphabetical order of the localized labels rather than the order added. If two labels
        /// localized to the same text, Add would throw ArgumentException.
        /// </summary>
        public static void AssetSummary_ActiveOSes(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            SortedDictionary<string, int> dict = new SortedDictionary<string, int>();
            dict.Add(IL8NHelper._getstring(category, "S112", "Supported"), networkClientRiskReport2Variables._osSupportedCount);
            dict.Add(IL8NHelper._getstring(category, "S113", "Extended Support"), networkClientRiskReport2Variables._osExtendedSupportCount);
            dict.Add(IL8NHelper._getstring(category, "S114", "Unsupported"), networkClientRiskReport2Variables._osNotSupportedCount);
            dict.Add(IL8NHelper._getstring(category, "S115", "Unknown"), networkClientRiskReport2Variables._osUnknown);

            // Modern layout: the title is written as an H2 heading above the chart and then
            // blanked, so the chart itself carries no title. Bigger variants are scaled to 640 by
            // one third of the bitmap height.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                string graphTitle = IL8NHelper._getstring(category, "S64", "Operating System Support");
                OfficeWordAPIUtil.AddH2(doc, graphTitle);
                graphTitle = "";
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChart(dict, graphTitle, "", "", new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, graphTitle, "", "", false
                        ,new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, graphTitle, "", "", true
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }

            }
            else
            {
                // Legacy layout: the title and a "Number of computers" axis label are drawn inside
                // the chart, and the Bigger variants are scaled to a fixed 640 by 200.
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChart(dict, IL8NHelper._getstring(category, "S64", "Operating System Support"), "",
                        IL8NHelper._getstring(category, "S134", "Number of computers"), new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, IL8NHelper._getstring(category, "S64", "Operating System Support"), "",
                        IL8NHelper._getstring(category, "S134", "Number of computers"), false
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 200, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, IL8NHelper._getstring(category, "S64", "Operating System Support"), "",
                        IL8NHelper._getstring(category, "S134", "Number of computers"), true
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 200, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }

            }

            Profiler.Trace("End");
        }

        /// <summary>
        /// Renders the Active Computers section: heading with two bookmarks and explanatory text,
        /// then, when any OS counts exist, a PieChartTopFive chart of operating systems, its legend
        /// table and the support-category chart from AssetSummary_ActiveOSes. headingFormatter,
        /// when given, rewrites the title before it is written.
        /// </summary>
        public static void AssetSummary_ActiveComputers(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            string activeTitle = "";
            string activeText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref activeTitle, ref activeText, "Asset Summary: Active Computers", IL8NHelper._getstring(category, "S101", "Asset Summary: Active Computers"),
                    IL8NHelper._getstring(category, "S102", "Active Computers are defined as computers that were either actively responding at the time of the scan or have checked in with Active Directory or Microsoft Entra ID within the past 30 days."));

            // Applied only to the heading text; the bookmark ids and template lookups keep the
            // original section name.
            if (headingFormatter != null)
            {
                activeTitle = headingFormatter(activeTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, activeTitle);
            // Two bookmarks: "AssetComputers", and the GetBookmarkId id that the table-of-contents
            // link targets.
            OfficeWordAPIUtil.AddBookmark("AssetComputers", doc);
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Active Computers"), doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, activeText, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // This total only decides whether anything is charted; when it is empty the section
            // keeps just its heading and text.
            SortedDictionary<string, int> os = data.GetOperatingSystemCounts("Unidentified OS");
            if (os.Count > 0)
            {
                SortedDictionary<string, int> operatingSystems = new SortedDictionary<string, int>();
                SortedDictionary<string, int> activeOperatingSystems = new SortedDictionary<string,int>();

                // The chart uses the first collection filled by
                // GetOperatingSystemCountsForActiveAndInactive, the same position
                // AssetSummary_AllInactiveComputers names as active.
                data.GetOperatingSystemCountsForActiveAndInactive(ref operatingSystems, ref activeOperatingSystems, "Unidentified OS");
                
                Dictionary<string, int> operatingSystemsDict = new Dictionary<string, int>();
                operatingSystemsDict = operatingSystems.ToDictionary(x=>x.Key,x=>x.Value);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The subtitle carries the sum of all counts, so counts of 12 and 8 give the
                    // localized "Total" followed by " (20)".
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFive(operatingSystemsDict, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(operatingSystemsDict, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    // Bigger pie charts are placed at a fixed 640 by 300 in both quality variants.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(operatingSystemsDict, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ReportModernUtil.PieChartLegendTableReportModernization(operatingSystemsDict, doc, IL8NHelper._getstring(category, "S111", "Operating System"),
                    networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                    OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Called only after a pie chart has been drawn, so the support-category chart is
                // also skipped when there are no OS counts.
                AssetSummary_ActiveOSes(doc, data, networkClientRiskReport2Variables);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Renders Total Discovered Assets and returns whether it drew anything. displaySection is
        /// cleared first and set only when an MX, web server, printer or SQL server count is
        /// nonzero; computer counts alone do not make the section appear. It calls
        /// SetAssetSummary_Data itself, which does nothing more if the driver already ran it.
        /// </summary>
        public static bool AssetSummary_TotalDiscoveredAssets(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            string totalTitle = "";
            string totalText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref totalTitle, ref totalText, "Asset Summary: Total Discovered Assets", IL8NHelper._getstring(category, "S57", "Asset Summary: Total Discovered Assets"), "");

            if (headingFormatter != null)
            {
                totalTitle = headingFormatter(totalTitle);
            }
            // Ensures the counts exist when this method is used outside the driver; the completed
            // flag prevents a second round of queries.
            SetAssetSummary_Data(data, networkClientRiskReport2Variables);
            networkClientRiskReport2Variables.displaySection = false;
            // Without this condition nothing is written, not even the heading, and the method
            // returns false.
            if (networkClientRiskReport2Variables._mxRecordCount != 0 || networkClientRiskReport2Variables._webServerCount != 0 || networkClientRiskReport2Variables._printerCount != 0 || networkClientRiskReport2Variables._sqlServerCount != 0)
            {
                networkClientRiskReport2Variables.displaySection = true;
                OfficeWordAPIUtil.AddPageBreakH1(doc, totalTitle);
                OfficeWordAPIUtil.AddBookmark("AssetSummary", doc);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Total Discovered Assets"), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, totalText);
                int macComputerCount = data.GetComputersMacOsCount();
                int linuxComputerCount = data.GetComputersLinuxCount();
                int computerCount = data.GetComputerCount();
                // Windows is derived rather than counted: 50 computers with 5 Mac and 3 Linux give
                // 42.
                int wincompCount = computerCount - macComputerCount - linuxComputerCount;
                // A sorted dictionary keyed by localized labels, so bars appear alphabetically by
                // label. Duplicate label text would make Add throw.
                SortedDictionary<string, int> dict = new SortedDictionary<string, int>();
                dict.Add(IL8NHelper._getstring(category, "S116", "Computers"), computerCount);
                dict.Add(IL8NHelper._getstring(category, "S117", "Windows"), wincompCount);
                dict.Add(IL8NHelper._getstring(category, "S118", "Mac OS"), macComputerCount);
                dict.Add(IL8NHelper._getstring(category, "S119", "Linux"), linuxComputerCount);
                dict.Add(IL8NHelper._getstring(category, "S120", "MX Records"), networkClientRiskReport2Variables._mxRecordCount);
                dict.Add(IL8NHelper._getstring(category, "S121", "MS SQL Servers"), networkClientRiskReport2Variables._sqlServerCount);
                dict.Add(IL8NHelper._getstring(category, "S122", "Web Servers"), networkClientRiskReport2Variables._webServerCount);
                dict.Add(IL8NHelper._getstring(category, "S123", "Printers"), networkClientRiskReport2Variables._printerCount);
                // The Exchange server count is read directly from data and is not kept in the
                // variables object.
                dict.Add(IL8NHelper._getstring(category, "S124", "Exchange Servers"), data.GetExchangeServerCount());

                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChart(dict, IL8NHelper._getstring(category, "S58", "Total Discovered Assets"), "", "",
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, IL8NHelper._getstring(category, "S58", "Total Discovered Assets"), "", "", false
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    // Bigger charts here are placed at a fixed 640 by 325.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 325, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(dict, IL8NHelper._getstring(category, "S58", "Total Discovered Assets"), "", "", true
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 325, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
            }
            Profiler.Trace("End");
            return networkClientRiskReport2Variables.displaySection;
        }

        /// <summary>
        /// Renders up to two sections, depending on the template: All Computers, a pie of every OS
        /// count, and Inactive Computers, a pie of the second collection from
        /// GetOperatingSystemCountsForActiveAndInactive. Each has its own heading, bookmarks, text
        /// and legend. The All block ends its page only when it drew a chart. The Inactive block
        /// adds no page end of its own; the driver adds it unless one of these two sections is
        /// last.
        /// </summary>
        public static void AssetSummary_AllInactiveComputers(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            // Gate checked again here because the driver calls this method when either of the two
            // sections is included.
            if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: All Computers"))
            {
                string allComputersTitle = "";
                string allComputersText = "";

                CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref allComputersTitle, ref allComputersText, "Asset Summary: All Computers", IL8NHelper._getstring(category, "S103", "Asset Summary: All Computers"),
                        IL8NHelper._getstring(category, "S104", "The list of all computers includes computers that may no longer be active but have entries in Active Directory (in a domain environment) or Microsoft Entra ID."));
                if (headingFormatter != null)
                {
                    allComputersTitle = headingFormatter(allComputersTitle);
                }
                OfficeWordAPIUtil.AddPageBreakH1(doc, allComputersTitle);
                OfficeWordAPIUtil.AddBookmark("AssetAllComputer", doc);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: All Computers"), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, allComputersText, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // All operating systems, active and inactive, counted with the same label argument
                // as the active section.
                SortedDictionary<string, int> os = data.GetOperatingSystemCounts("Unidentified OS");
                Dictionary<string, int> operatingSystemsDict = new Dictionary<string, int>();
                operatingSystemsDict = os.ToDictionary(x => x.Key, x => x.Value);
                // With no OS counts, only the heading and text are written and the page end below
                // is skipped too.
                if (os.Count > 0)
                {
                    if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChartTopFive(operatingSystemsDict, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"),
                            IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")");
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(operatingSystemsDict, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"),
                            IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(operatingSystemsDict, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"),
                            IL8NHelper._getstring(category, "S132", "Total") + " (" + operatingSystemsDict.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                        bmp.Dispose();
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    ReportModernUtil.PieChartLegendTableReportModernization(operatingSystemsDict, doc, IL8NHelper._getstring(category, "S111", "Operating System"),
                        networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                        OfficeWordAPIUtil.ReportModernizationTableType);

                    // The All block ends its own page because the Inactive block may follow it
                    // within the same call.
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: All Computers"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }
            }
            // Checked independently of the All block, so either section can appear alone.
            if (CustomReportHelperNA.IncludeSection(networkClientRiskReport2Variables.customReportTemplate, "Asset Summary: Inactive Computers"))
            {
                string inactiveComputersTitle = "";
                string inactiveComputersText = "";

                CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref inactiveComputersTitle, ref inactiveComputersText, "Asset Summary: Inactive Computers", IL8NHelper._getstring(category, "S105", "Asset Summary: Inactive Computers"),
                        IL8NHelper._getstring(category, "S106", "Inactive computers are computers that could not be scanned or have not checked into Active Directory or Microsoft Entra ID in the past 30 days."));

                if (headingFormatter != null)
                {
                    inactiveComputersTitle = headingFormatter(inactiveComputersTitle);
                }
                OfficeWordAPIUtil.AddPageBreakH1(doc, inactiveComputersTitle);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Inactive Computers"), doc);
                OfficeWordAPIUtil.AddBookmark("AssetInactiveComputer", doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, inactiveComputersText, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                SortedDictionary<string, int> activeOs = new SortedDictionary<string, int>();
                SortedDictionary<string, int> disabledOs = new SortedDictionary<string, int>();
                // The second collection holds the inactive counts charted here; the first is the
                // active set used by AssetSummary_ActiveComputers.
                data.GetOperatingSystemCountsForActiveAndInactive(ref activeOs, ref disabledOs, "Unidentified OS");
                Dictionary<string, int> disabledOperatingSystemsDict = new Dictionary<string, int>();
                disabledOperatingSystemsDict = disabledOs.ToDictionary(x => x.Key, x => x.Value);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFive(disabledOperatingSystemsDict, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + disabledOperatingSystemsDict.Values.Sum().ToString() + ")");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(disabledOperatingSystemsDict, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + disabledOperatingSystemsDict.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(disabledOperatingSystemsDict, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"),
                        IL8NHelper._getstring(category, "S132", "Total") + " (" + disabledOperatingSystemsDict.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 300, HorizontalAlignmentType.Center));
                    bmp.Dispose();
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                ReportModernUtil.PieChartLegendTableReportModernization(disabledOperatingSystemsDict, doc, IL8NHelper._getstring(category, "S111", "Operating System"),
                    networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()),
                        OfficeWordAPIUtil.ReportModernizationTableType);
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes nothing, not even a heading, when there are no enabled users; TableOfContent
        /// applies the same test. Otherwise it writes heading, bookmarks and text, then a pie of
        /// enabled users split by last login within or older than 30 days. In the legacy layout a
        /// second pie of enabled versus disabled users follows and the section ends its page. In
        /// the modern layout the page ending is left to SecurityGroup.
        /// </summary>
        public static void AssetSummary_Users(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            if (data.GetEnabledUsersCount() != 0)
            {
                string usersTitle = "";
                string usersText = "";

                CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                       ref usersTitle, ref usersText,
                       "Asset Summary: Users", IL8NHelper._getstring(category, "S65", "Asset Summary: Users"), "");

                if (headingFormatter != null)
                {
                    usersTitle = headingFormatter(usersTitle);
                }
                OfficeWordAPIUtil.AddPageBreakH1(doc, usersTitle);
                OfficeWordAPIUtil.AddBookmark("AssetUser", doc);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Users"), doc);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, usersText);
                int enabledUsers = data.GetEnabledUsersCount();
                int disableUsers = data.GetDisabledUsersCount();
                int within30Days = data.GetEnabledUsersWithinThirtyDaysCount();
                // Derived by subtraction: 120 enabled users with 90 logged in within 30 days gives
                // 30 older.
                int over30Days = enabledUsers - data.GetEnabledUsersWithinThirtyDaysCount();
                // Each label carries its count and a trailing space, so the pie legend shows the
                // numbers, as in "Last Login within 30 days - 90 ".
                string[] labels2 = { IL8NHelper._getstring(category, "S125", "Last Login within 30 days") + " - " + within30Days.ToString() + " ", IL8NHelper._getstring(category, "S126", "Last Login older than 30 days") + " - " + over30Days.ToString() + " " };
                // Values are held as doubles and cast back to int when put into the dictionary.
                double[] userDataLogin = { within30Days, over30Days };
                Dictionary<String, int> usersDictBar2 = new Dictionary<string, int>();
                for (int i = 0; i < labels2.Length; i++)
                    usersDictBar2.Add(labels2[i], (int)userDataLogin[i]);
                // Modern layout: an H4 heading replaces the chart title, and every quality is
                // placed left-aligned at 550 by 215.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    string graphTitle = IL8NHelper._getstring(category, "S136", "Users Logged in");
                    OfficeWordAPIUtil.AddH4(doc, graphTitle);
                    graphTitle = "";

                    if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChart(usersDictBar2, graphTitle);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        bmp.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChartBigger(usersDictBar2, graphTitle, false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        bmp.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap bmp = ChartsAndGraphs.PieChartBigger(usersDictBar2, graphTitle, true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        bmp.Dispose();
                    }
                }
                else
                {
                    // Legacy layout: the title is drawn inside the chart and Bigger variants are
                    // centred at 640 by 250.
                    if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap barChart = ChartsAndGraphs.PieChart(usersDictBar2, IL8NHelper._getstring(category, "S136", "Users Logged in"));//puts it on the page
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        barChart.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap barChart = ChartsAndGraphs.PieChartBigger(usersDictBar2, IL8NHelper._getstring(category, "S136", "Users Logged in"), false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 250, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        barChart.Dispose();
                    }
                    else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap barChart = ChartsAndGraphs.PieChartBigger(usersDictBar2, IL8NHelper._getstring(category, "S136", "Users Logged in"), true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 250, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        barChart.Dispose();
                    }
                    // Second legacy pie compares enabled and disabled users, with the counts again
                    // embedded in the labels.
                    string[] labels = { IL8NHelper._getstring(category, "S68", "Enabled Users") + " - " + enabledUsers.ToString() + " ", IL8NHelper._getstring(category, "S127", "Disabled Users") + " - " + disableUsers.ToString() + " " };//these are the labels for the pie chart
                    double[] userData = { enabledUsers, disableUsers
                    };//wedge proportions for the pie chart
                    Dictionary<String, int> usersDictBar = new Dictionary<string, int>();//holds the labels and proportions for the pie chart
                    for (int i = 0; i < labels.Length; i++)
                        usersDictBar.Add(labels[i], (int)userData[i]);
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        string graphTitle = IL8NHelper._getstring(category, "S70", "Total Users");
                        OfficeWordAPIUtil.AddH4(doc, graphTitle);
                        graphTitle = "";

                        if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bmp = ChartsAndGraphs.PieChart(usersDictBar, graphTitle);
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap bmp = ChartsAndGraphs.PieChartBigger(usersDictBar, graphTitle, false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bmp = ChartsAndGraphs.PieChartBigger(usersDictBar, graphTitle, true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, 215, HorizontalAlignmentType.Left));
                        }
                    }
                    else
                    {

                        if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap barChart = ChartsAndGraphs.PieChart(usersDictBar, IL8NHelper._getstring(category, "S70", "Total Users"));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap barChart = ChartsAndGraphs.PieChartBigger(usersDictBar, IL8NHelper._getstring(category, "S70", "Total Users"), false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 250, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap barChart = ChartsAndGraphs.PieChartBigger(usersDictBar, IL8NHelper._getstring(category, "S70", "Total Users"), true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 250, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                        }
                    }

                    // Ends the page here only in the legacy layout; SecurityGroup, called next by
                    // the driver, may add its own page end as well.
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Users"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Charts member counts of security groups across all domains. Administrators, Domain
        /// Admins and Domain Users come first when present, then the largest other groups, up to
        /// eight bars in all. Nothing is written when no groups are found. Gathering counts happens
        /// outside the try, so a failure there reaches the driver's catch; failures while ranking
        /// or drawing are swallowed here.
        /// </summary>
        public static void SecurityGroup(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            string[] securityGroupLabels = new string[8];//these are the labels for the chart
            double[] securityGroupData = new double[8];//bar values for the chart
            Dictionary<string, int> securityGroupCountDict = new Dictionary<string, int>();

            // Groups with the same name in different domains are summed: Domain Admins with 3
            // members in one domain and 2 in another counts as 5.
            foreach (SqlDomain d in data.GetDomains())
            {
                foreach (Group g in data.GetGroupsForDomainForRiskReport(d.id))
                {
                    if (securityGroupCountDict.ContainsKey(g.Name))
                        securityGroupCountDict[g.Name] += g.Members.Count;
                    else
                        securityGroupCountDict.Add(g.Name, g.Members.Count);
                }
            }

            // The catch below swallows every exception from ranking and drawing; anything already
            // added to the document stays.
            try
            {
                if (securityGroupCountDict.Count > 0)
                {
                    // Serves as both the next free slot in the two eight-element arrays and the
                    // number of bars so far.
                    int numberOfAdded = 0;
                    // Add the Admins Group first
                    if (securityGroupCountDict.ContainsKey("Administrators"))
                    {
                        // Fixed groups are taken first in a set order, each only if present, so
                        // they are never displaced by a larger group.
                        securityGroupLabels[numberOfAdded] = "Administrators";
                        securityGroupData[numberOfAdded++] = securityGroupCountDict["Administrators"];
                    }

                    // Add the Domain Admins next
                    if (securityGroupCountDict.ContainsKey("Domain Admins"))
                    {
                        securityGroupLabels[numberOfAdded] = "Domain Admins";
                        securityGroupData[numberOfAdded++] = securityGroupCountDict["Domain Admins"];
                    }
                    if (securityGroupCountDict.ContainsKey("Domain Users"))
                    {
                        securityGroupLabels[numberOfAdded] = "Domain Users";
                        securityGroupData[numberOfAdded++] = securityGroupCountDict["Domain Users"];
                    }

                    // Orders the remaining names by member count, largest first; the query is
                    // evaluated when the loop below enumerates it.
                    var keysInDecreasingOrder = securityGroupCountDict.Keys.OrderByDescending(k => securityGroupCountDict[k]);
                    foreach (string key in keysInDecreasingOrder)
                    {
                        if (key == "Administrators" || key == "Domain Admins" || key == "Domain Users")
                            continue;

                        // numberOfAdded includes the fixed groups, so the loop stops once eight
                        // slots are filled: five other groups when all three fixed ones are
                        // present, up to eight when none are. This also keeps the index inside the
                        // arrays.
                        securityGroupLabels[numberOfAdded] = key;
                        securityGroupData[numberOfAdded++] = securityGroupCountDict[key];
                        // Only show the five largest non-admin groups
                        if (numberOfAdded > 7)
                        {
                            break;
                        }
                    }

                    // Copied into a sorted dictionary, so bars appear alphabetically by group
                    // name; the ranking above only decides which groups are kept.
                    SortedDictionary<string, int> usersDictGroup = new SortedDictionary<string, int>();
                    for (int i = 0; i < numberOfAdded; i++)
                        usersDictGroup.Add(securityGroupLabels[i], (int)securityGroupData[i]);

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        string graphTitle = IL8NHelper._getstring(category, "S74", "Security Group Distribution") + " " + IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)");
                        OfficeWordAPIUtil.AddH4(doc, graphTitle);
                        graphTitle = "";
                        ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, 38);
                        if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bmp = ChartsAndGraphs.BarChart(usersDictGroup, graphTitle, "", "", new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                            // Modern layout scales to 550 wide and 86 percent of the height. For
                            // the Bigger variants the height is first divided by three in integer
                            // arithmetic, so 1200 gives 400 and then 344.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, (int)(bmp.Height * 0.86), HorizontalAlignmentType.Left));
                            bmp.Dispose();
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap bmp = ChartsAndGraphs.BarChartBigger(usersDictGroup, graphTitle, "", "", false
                                , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, (int)(bmp.Height / 3 * 0.86), HorizontalAlignmentType.Left));
                            bmp.Dispose();
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bmp = ChartsAndGraphs.BarChartBigger(usersDictGroup, graphTitle, "", "", true
                                , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 550, (int)(bmp.Height / 3 * 0.86), HorizontalAlignmentType.Left));
                            bmp.Dispose();
                        }
                    }
                    else
                    {
                        if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            // Legacy layout draws the title and the admin-plus-top-groups subtitle
                            // inside the chart.
                            Bitmap barChart = ChartsAndGraphs.BarChart(usersDictGroup, IL8NHelper._getstring(category, "S74", "Security Group Distribution"),
                                IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                            barChart.Dispose();
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap barChart = ChartsAndGraphs.BarChartBigger(usersDictGroup, IL8NHelper._getstring(category, "S74", "Security Group Distribution"),
                                IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 330, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                            barChart.Dispose();
                        }
                        else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap barChart = ChartsAndGraphs.BarChartBigger(usersDictGroup, IL8NHelper._getstring(category, "S74", "Security Group Distribution"),
                                IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, 330, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                            barChart.Dispose();
                        }
                    }
                    // Ends the page only when a chart was drawn and Users is not the template's
                    // last section.
                    if (!networkClientRiskReport2Variables.lastIncludedSectionId.Equals("Asset Summary: Users"))
                        OfficeWordAPIUtil.ReportModernizationHelperSectionEnd_NewPage(doc);
                }
            }
            catch { }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Charts OS install age in months for computers that have an OS record with an install
        /// date and whose best OS value contains "SERVER" in any letter case: the rounded average,
        /// the newest and the oldest. A computer is left out when its age is negative or the age
        /// calculation throws. When none remain, a message replaces the chart. The heading and
        /// bookmark are written either way.
        /// </summary>
        public static void ServerAgingCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            string agingServerTitle = "";
            string agingServerText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref agingServerTitle, ref agingServerText, "Server Aging", IL8NHelper._getstring(category, "S75", "Server Aging"), "");

            if (headingFormatter != null)
            {
                agingServerTitle = headingFormatter(agingServerTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, agingServerTitle);
            OfficeWordAPIUtil.AddBookmark("ServerAging", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, agingServerText);
            // Base computer details only; the filter below needs just the OS record, install date
            // and best OS value.
            var computers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            List<Computer> includedComputers = new List<Computer>();
            foreach (Computer c in computers)
            {
                // The case-insensitive match is done by upper-casing osBestValue before searching
                // for "SERVER".
                if ((c.Os != null) && !string.IsNullOrEmpty(c.Os.InstallDate) && c.osBestValue.ToUpper().Contains("SERVER"))
                {
                    includedComputers.Add(c);
                }
            }

            // Sentinels replaced by the first server counted; they are read only when at least one
            // server was counted, so they never reach the chart.
            int maxOsInMonths = int.MinValue;
            int minOsInMonths = int.MaxValue;
            // Kept as a double so the average below is computed without integer division.
            double includedServers = 0;

            double totalMonthsCount = 0;

            foreach (Computer c in includedComputers)
            {
                try
                {
                    // Age is measured against the scan's run date, not the current date.
                    int months = c.GetOsInstallAgeInMonths(data.runDate);
                    // Negative ages are skipped here, so they affect neither the average nor the
                    // minimum.
                    if (months < 0)
                    {
                        continue;
                    }
                    if (months > maxOsInMonths)
                    {
                        maxOsInMonths = months;
                    }
                    if (months < minOsInMonths)
                    {
                        minOsInMonths = months;
                    }
                    includedServers++;
                    totalMonthsCount += months;
                }
                catch (Exception )
                {
                    continue;
                }
            }

            if (includedServers > 0)
            {
                // Ages of 10, 25 and 40 months give an average of 25, newest 10 and oldest 40.
                double avg = totalMonthsCount / includedServers;

                // Math.Round with no mode rounds halves to even, so 12.5 becomes 12 and 13.5
                // becomes 14.
                avg = Math.Round(avg, 0);
                // Sorted by the localized labels, so the bar order follows those labels rather
                // than the order added.
                SortedDictionary<String, int> servOSAgingDict = new SortedDictionary<string, int>();
                servOSAgingDict.Add(IL8NHelper._getstring(category, "S128", "Average System Age"), Convert.ToInt32(avg));
                servOSAgingDict.Add(IL8NHelper._getstring(category, "S129", "Newest System"), minOsInMonths);
                servOSAgingDict.Add(IL8NHelper._getstring(category, "S130", "Oldest System"), maxOsInMonths);
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChart(servOSAgingDict, agingServerTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "",
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it            
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(servOSAgingDict, agingServerTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "",false
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    // Bigger variants are scaled to one third of both bitmap dimensions.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, bmp.Width / 3, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it            
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(servOSAgingDict, agingServerTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "", true
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, bmp.Width / 3, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it            
                    bmp.Dispose();
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                // Written instead of a chart when no server had a usable age.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S77", "No Server Aging data could be determined."), HorizontalAlignmentType.Center, false, true, false);
            }

            // Two empty paragraphs close the section whether or not a chart was drawn.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Same statistics as ServerAgingCharts, for computers whose best OS value lacks "SERVER"
        /// and for which c.Include(data.runDate) is true. Unlike the server chart, negative ages
        /// are counted; only the newest value is clamped to zero. The heading is added with AddH1
        /// instead of the page-break variant.
        /// </summary>
        public static void WorkstationAgingCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            string agingWorkstationTitle = "";
            string agingWorkstationText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref agingWorkstationTitle, ref agingWorkstationText, "Workstation Aging", IL8NHelper._getstring(category, "S78", "Workstation Aging"), "");

            if (headingFormatter != null)
            {
                agingWorkstationTitle = headingFormatter(agingWorkstationTitle);
            }
            // Plain H1 heading; any page break before this section comes from the page end added
            // after the previous one.
            OfficeWordAPIUtil.AddH1(doc, agingWorkstationTitle);
            OfficeWordAPIUtil.AddBookmark("WorkstationAging", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, agingWorkstationText);

            int maxOsInMonths = int.MinValue;
            int minOsInMonths = int.MaxValue;
            // Counter kept as a double so the average below avoids integer division.
            double includedComputers = 0;
            double totalMonthsCount = 0;
            var computers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            List<Computer> includedWorkstations = new List<Computer>();
            foreach (Computer c in computers)
            {
                // c.Include(data.runDate) is an extra condition that the server filter does not
                // apply.
                if ((c.Os != null) && !string.IsNullOrEmpty(c.Os.InstallDate) && !c.osBestValue.ToUpper().Contains("SERVER") && c.Include(data.runDate))
                {
                    includedWorkstations.Add(c);
                }
            }

            foreach (Computer c in includedWorkstations)
            {
                try
                {
                    // No negative-age skip here: a negative value lowers the average and the
                    // minimum.
                    int months = c.GetOsInstallAgeInMonths(data.runDate);
                    if (months > maxOsInMonths)
                    {
                        maxOsInMonths = months;
                    }
                    if (months < minOsInMonths)
                    {
                        minOsInMonths = months;
                    }
                    includedComputers++;
                    totalMonthsCount += months;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            if (includedComputers > 0)
            {
                double avg = totalMonthsCount / includedComputers;
                avg = Math.Round(avg, 0);
                SortedDictionary<String, int> compOSAgingDict = new SortedDictionary<string, int>();
                compOSAgingDict.Add(IL8NHelper._getstring(category, "S128", "Average System Age"), Convert.ToInt32(avg));
                // Ages of -2, 14 and 30 months give an average of 14, newest 0 after clamping, and
                // oldest 30.
                compOSAgingDict.Add(IL8NHelper._getstring(category, "S129", "Newest System"), minOsInMonths > 0 ? minOsInMonths : 0);
                compOSAgingDict.Add(IL8NHelper._getstring(category, "S130", "Oldest System"), maxOsInMonths);
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChart(compOSAgingDict, agingWorkstationTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "",
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it             
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(compOSAgingDict, agingWorkstationTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "", false
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, bmp.Width / 3, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it             
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.BarChartBigger(compOSAgingDict, agingWorkstationTitle, "(" + IL8NHelper._getstring(category, "S133", "Number of months") + ")", "", true
                        , new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, bmp.Width / 3, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it             
                    bmp.Dispose();
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S80", "No Workstation Aging data could be determined."), HorizontalAlignmentType.Center, false, true, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Draws three clustered charts from the same disk list: sorted by total size with GB used
        /// and free, by percent used, and by free space. Returns before writing anything when there
        /// are no disks. Each DiskUtil sort fills the label array and two value arrays through ref
        /// parameters, and the arrays are nulled and the series names cleared between charts so
        /// each chart gets only its own data.
        /// </summary>
        public static void DiskCapacityCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables,
            System.Func<string, string> headingFormatter = null)
        {
            Profiler.Trace("Start");
            // Rebuilt here instead of taking the driver's list, so the method also works when
            // called directly.
            List<DiskUtil.myDisk> diskList = DiskUtil.GetDiskList(data);
            if (diskList.Count == 0)
            {
                return;
            }
            string agingStorageTitle = "";
            string agingStorageText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref agingStorageTitle, ref agingStorageText, "Asset Summary: Storage", IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"), "");

            if (headingFormatter != null)
            {
                agingStorageTitle = headingFormatter(agingStorageTitle);
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, agingStorageTitle);
            OfficeWordAPIUtil.AddBookmark("AssetStorage", doc);
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Storage"), doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, agingStorageText);

            string[] csets = null;
            double[] set1 = null;
            double[] set2 = null;
            List<string> setse = new List<string>();
            // Fills csets with drive labels and set1 and set2 with the two value series for the
            // total-size view.
            DiskUtil.SortDiskByTotal(diskList, ref csets, ref set1, ref set2);
            setse.Add(IL8NHelper._getstring(category, "S95", "GB Used"));
            setse.Add(IL8NHelper._getstring(category, "S94", "GB Free"));
            // Modern layout: an H2 heading replaces the chart title, and charts are left-aligned
            // at 576 wide.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                string graphTitle = IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity");
                OfficeWordAPIUtil.AddH2(doc, graphTitle);
                graphTitle = "";
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, graphTitle, "", setse, false, extraChartSettings);//puts it on the page
                    // Legacy chart height is 90 percent of the bitmap: 500 gives 450.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, false, false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    // Bigger variant height is divided by three in integer arithmetic, then
                    // multiplied by 0.9: 1500 gives 500, then 450.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, false, true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
            }
            else
            {
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", setse, false);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", setse, false, false,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    // Legacy layout scales Bigger charts to 640 wide by one third of their height.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", setse, false, true,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
            }
            // Reset so the next sort starts from null arrays and an empty series-name list.
            csets = null;
            set1 = null;
            set2 = null;
            setse.Clear();
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Percent-used view, with "% Used" and "% Free" as the series names.
            DiskUtil.SortDiskByPctUsed(diskList, ref csets, ref set1, ref set2);
            setse.Add(IL8NHelper._getstring(category, "S91", "% Used"));
            setse.Add(IL8NHelper._getstring(category, "S92", "% Free"));
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                string graphTitle = IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used");
                OfficeWordAPIUtil.AddH2(doc, graphTitle);
                graphTitle = "";
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, graphTitle, "", setse, false, extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, false, false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, false, true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                    bmp.Dispose();
                }
            }
            else
            {
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", setse, false);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", setse, false, false,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", setse, false, true,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                    bmp.Dispose();
                }
            }
            csets = null;
            set1 = null;
            set2 = null;
            setse.Clear();
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Free-space view: series names are added in the opposite order to the first chart,
            // and the seventh chart argument is true here while the two earlier charts pass false.
            DiskUtil.SortDiskByFreeSpace(diskList, ref csets, ref set1, ref set2);
            setse.Add(IL8NHelper._getstring(category, "S94", "GB Free"));
            setse.Add(IL8NHelper._getstring(category, "S95", "GB Used"));
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                string graphTitle = IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space");
                OfficeWordAPIUtil.AddH2(doc, graphTitle);
                graphTitle = "";
                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, graphTitle, "", setse, true, extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height * 0.9), HorizontalAlignmentType.Left));
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, true, false, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, graphTitle, "", setse, true, true, new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 576, (int)(bmp.Height / 3 * 0.9), HorizontalAlignmentType.Left));
                }
            }
            else
            {
                if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraph(csets, set1, set2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", setse, true);//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", setse, true, false,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                }
                else if (networkClientRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.ClusteredGraphBigger(csets, set1, set2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", setse, true, true,
                        new ChartSettings(networkClientRiskReport2Variables._reportStyle.GetAlphaValue()));//puts it on the page
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center));//puts the image in the paragraph and centers it
                }
            }
            setse.Clear();

            Profiler.Trace("End");
        }

        /// <summary>
        /// Uses a fixed 356 by 256 gauge size.
        /// </summary>
        static public MindFusion.Gauges.WinForms.OvalGauge GetBandwidthMeter(Single speedValue)
        {
            return GetBandwidthMeter(speedValue, 356, 256);
        }

        /// <summary>
        /// Builds a BandwidthGauge with a white background and its pointer set to speedValue; the
        /// caller draws it into a bitmap.
        /// </summary>
        static public MindFusion.Gauges.WinForms.OvalGauge GetBandwidthMeter(Single speedValue, int width, int height)
        {
            Profiler.Trace("Start");
            BandwidthGauge g = new BandwidthGauge(width, height);
            g.BackColor = System.Drawing.Color.White;
            g.SetPointerValue(speedValue);

            Profiler.Trace("End");
            return g;
        }

        /// <summary>
        /// Legacy speed-test section: a two-row table, the first row holding the download and
        /// upload text as stored, the second holding paragraphs built by SpeedMeterUtil.TestSpeed
        /// from the parsed numbers. Returns before any output when either speed string is empty,
        /// and after the heading with a message when NDT servers exist and errors were recorded.
        /// overrideSectionTitle, when non-empty, replaces the template title.
        /// </summary>
        public static void AddSpeedtestGauges(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables, string overrideSectionTitle = "")
        {
            Profiler.Trace("Start");
            string speedTestTitle = "";
            string speedTestText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref speedTestTitle, ref speedTestText, "Internet Speed Test Results", IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"), "");

            // The override replaces only the heading text; the template's section text is still
            // used.
            if (!string.IsNullOrEmpty(overrideSectionTitle))
            {
                speedTestTitle = overrideSectionTitle;
            }
            // Both speed tests come before any document output, so an empty value leaves no
            // heading behind.
            if (string.IsNullOrEmpty(data.uploadSpeed))
            {
                Profiler.Trace("End");
                return;
            }
            if (string.IsNullOrEmpty(data.downloadSpeed))
            {
                Profiler.Trace("End");
                return;
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, speedTestTitle);
            OfficeWordAPIUtil.AddBookmark("SpeedTest", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, speedTestText);

            List<Ndt> serverList = data.GetNdtServer();
            // The error message is shown only when at least one NDT server is listed and errors
            // were counted; the method then returns without a table.
            if (serverList.Count > 0)
            {
                if (data.GetNdtErrorCount() > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S86", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", HorizontalAlignmentType.Center, false, false, false);
                    Profiler.Trace("End");
                    return;
                }
            }
            // Built directly with the Independentsoft table types, without the
            // report-modernization table helpers.
            Independentsoft.Office.Word.Tables.Table t = new Independentsoft.Office.Word.Tables.Table();
            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell downloadCell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph downloadParagraph = new Paragraph();
            Run downloadRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S87", "Download Speed") + ": ", false, false, false);
            Run downloadRunData = OfficeWordAPIUtil.CreateRun(data.downloadSpeed, true, false, false);
            downloadParagraph.Add(downloadRun1);
            downloadParagraph.Add(downloadRunData);
            downloadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            downloadCell.Add(downloadParagraph);

            Independentsoft.Office.Word.Tables.Cell uploadCell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph uploadParagraph = new Paragraph();
            Run uploadRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S88", "Upload Speed") + ": ", false, false, false);
            Run uploadRunData = OfficeWordAPIUtil.CreateRun(data.uploadSpeed, true, false, false);
            uploadParagraph.Add(uploadRun1);
            uploadParagraph.Add(uploadRunData);
            uploadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            uploadCell.Add(uploadParagraph);
            r.Add(downloadCell);
            r.Add(uploadCell);
            t.Add(r);

            // The first space-separated token is parsed with the thread's current culture, which
            // the driver set from data.culture. Text that does not parse throws FormatException,
            // which the driver's speed-test handler catches.
            string[] uploadParts = data.uploadSpeed.Split(' ');
            Single uploadSpeed = Single.Parse(uploadParts[0]);
            OvalGauge uploadBandwidthMeter = GetBandwidthMeter(uploadSpeed);
            // The bitmap is 50 pixels larger in each direction, with the gauge drawn at a 25-pixel
            // offset on a white fill: a 356 by 256 gauge gives a 406 by 306 bitmap.
            Bitmap uploadBitmap = new Bitmap(uploadBandwidthMeter.Width + 50, uploadBandwidthMeter.Height + 50);
            System.Drawing.Graphics g;
            g = System.Drawing.Graphics.FromImage(uploadBitmap);
            g.FillRectangle(Brushes.White, 0, 0, uploadBandwidthMeter.Width + 50, uploadBandwidthMeter.Height + 50);
            uploadBandwidthMeter.DrawToBitmap(uploadBitmap, new Rectangle(25, 25, uploadBandwidthMeter.Width, uploadBandwidthMeter.Height));
            MemoryStream ms = new MemoryStream();
            uploadBitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            byte[] uploadPng = ms.ToArray();
            // Picture size is the bitmap size minus 100 in each direction, so 406 by 306 gives 306
            // by 206.
            DrawingObject uploadDrawing = global::NetworkAssessment.Graphics.GetPicture(uploadPng, uploadBitmap.Width - 100, uploadBitmap.Height - 100);

            string[] downloadParts = data.downloadSpeed.Split(' ');
            Single downloadSpeed = Single.Parse(downloadParts[0]);
            OvalGauge downloadBandwidthMeter = GetBandwidthMeter(downloadSpeed);
            Bitmap downloadBitmap = new Bitmap(downloadBandwidthMeter.Width + 50, downloadBandwidthMeter.Height + 50);
            System.Drawing.Graphics g1;
            g1 = System.Drawing.Graphics.FromImage(downloadBitmap);
            g1.FillRectangle(Brushes.White, 0, 0, downloadBandwidthMeter.Width + 50, downloadBandwidthMeter.Height + 50);
            downloadBandwidthMeter.DrawToBitmap(downloadBitmap, new Rectangle(25, 25, downloadBandwidthMeter.Width, downloadBandwidthMeter.Height));
            MemoryStream ms1 = new MemoryStream();
            downloadBitmap.Save(ms1, System.Drawing.Imaging.ImageFormat.Png);
            byte[] downloadPng = ms1.ToArray();
            DrawingObject downloadDrawing = global::NetworkAssessment.Graphics.GetPicture(downloadPng, downloadBitmap.Width - 100, downloadBitmap.Height - 100);

            Paragraph local_download = null;
            Paragraph local_upload = null;
            // TestSpeed fills both paragraphs through ref parameters from the parsed numbers.
            SpeedMeterUtil.TestSpeed(uploadSpeed, downloadSpeed, ref local_download, ref local_upload);

            Independentsoft.Office.Word.Tables.Row r1 = new Independentsoft.Office.Word.Tables.Row();

            Independentsoft.Office.Word.Tables.Cell cel1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell cel2 = new Independentsoft.Office.Word.Tables.Cell();
            cel1.Add(local_upload);
            cel2.Add(local_download);

            r1.Add(cel1);
            r1.Add(cel2);
            t.Add(r1);

            doc.Body.Add(t);

            Profiler.Trace("End");
        }

        /// <summary>
        /// Modern speed-test section with the same early exits and text row as AddSpeedtestGauges.
        /// Its second row holds two speedometer pictures drawn by
        /// RiskMeterUtil.DrawInternetSpeedometer2020, download on the left and upload on the right,
        /// matching the text row. Each speed string must contain a number, a space and a unit.
        /// Without the unit token the index into the split parts throws, and the driver's handler
        /// swallows the exception.
        /// </summary>
        public static void AddSpeedtestGauges2020(WordDocument doc, AssessmentData data, NetworkClientRiskReport2Variables networkClientRiskReport2Variables)
        {
            Profiler.Trace("Start");
            string speedTestTitle = "";
            string speedTestText = "";

            CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReport2Variables.customReportTemplate,
                   ref speedTestTitle, ref speedTestText, "Internet Speed Test Results", IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"), "");

            // Upload and download are tested before any output, as in the legacy method.
            if (string.IsNullOrEmpty(data.uploadSpeed))
            {
                Profiler.Trace("End");
                return;
            }
            if (string.IsNullOrEmpty(data.downloadSpeed))
            {
                Profiler.Trace("End");
                return;
            }
            OfficeWordAPIUtil.AddPageBreakH1(doc, speedTestTitle);
            OfficeWordAPIUtil.AddBookmark("SpeedTest", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, speedTestText);

            // Same NDT error test as the legacy method: message after the heading, then return.
            List<Ndt> serverList = data.GetNdtServer();
            if (serverList.Count > 0)
            {
                if (data.GetNdtErrorCount() > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S86", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", HorizontalAlignmentType.Center, false, false, false);
                    Profiler.Trace("End");
                    return;
                }
            }
            Independentsoft.Office.Word.Tables.Table t = new Independentsoft.Office.Word.Tables.Table();
            Independentsoft.Office.Word.Tables.Row r = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell downloadCell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph downloadParagraph = new Paragraph();
            Run downloadRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S87", "Download Speed") + ": ", false, false, false);
            Run downloadRunData = OfficeWordAPIUtil.CreateRun(data.downloadSpeed, true, false, false);
            downloadParagraph.Add(downloadRun1);
            downloadParagraph.Add(downloadRunData);
            downloadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            downloadCell.Add(downloadParagraph);

            Independentsoft.Office.Word.Tables.Cell uploadCell = new Independentsoft.Office.Word.Tables.Cell();
            Paragraph uploadParagraph = new Paragraph();
            Run uploadRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S88", "Upload Speed") + ": ", false, false, false);
            Run uploadRunData = OfficeWordAPIUtil.CreateRun(data.uploadSpeed, true, false, false);
            uploadParagraph.Add(uploadRun1);
            uploadParagraph.Add(uploadRunData);
            uploadParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            uploadCell.Add(uploadParagraph);
            r.Add(downloadCell);
            r.Add(uploadCell);
            t.Add(r);

            // Number and unit are split on a space; the number is parsed with the thread's current
            // culture.
            string[] uploadParts = data.uploadSpeed.Split(' ');
            Single uploadSpeed = Single.Parse(uploadParts[0]);
            // The unit token is passed to the speedometer drawing together with the value.
            string uploadUnit = uploadParts[1];
            Bitmap uploadBitmap = RiskMeterUtil.DrawInternetSpeedometer2020(uploadSpeed, uploadUnit);
            byte[] uploadPng = OfficeWordAPIUtil.BmpToBytes(uploadBitmap);
            // Both pictures are placed at the same fixed 312 by 297 size, whatever the bitmap's
            // dimensions.
            DrawingObject uploadDrawing = global::NetworkAssessment.Graphics.GetPicture(uploadPng, 312, 297);

            string[] downloadParts = data.downloadSpeed.Split(' ');
            Single downloadSpeed = Single.Parse(downloadParts[0]);
            string downloadUnit = downloadParts[1];
            Bitmap downloadBitmap = RiskMeterUtil.DrawInternetSpeedometer2020(downloadSpeed, downloadUnit);
            byte[] downloadPng = OfficeWordAPIUtil.BmpToBytes(downloadBitmap);
            DrawingObject downloadDrawing = global::NetworkAssessment.Graphics.GetPicture(downloadPng, 312, 297);

            // Each drawing is wrapped in its own run and paragraph so it can be added to a table
            // cell.
            Independentsoft.Office.Word.Paragraph uploadPar = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run uploadRun = new Independentsoft.Office.Word.Run();
            uploadRun.Add(uploadDrawing);
            uploadPar.Add(uploadRun);
            Independentsoft.Office.Word.Paragraph downloadPar = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run downloadRun = new Independentsoft.Office.Word.Run();
            downloadRun.Add(downloadDrawing);
            downloadPar.Add(downloadRun);

            Independentsoft.Office.Word.Tables.Row r1 = new Independentsoft.Office.Word.Tables.Row();

            Independentsoft.Office.Word.Tables.Cell cel1 = new Independentsoft.Office.Word.Tables.Cell();
            Independentsoft.Office.Word.Tables.Cell cel2 = new Independentsoft.Office.Word.Tables.Cell();
            // Download goes in the first cell and upload in the second, the same order as the text
            // row above.
            cel1.Add(downloadPar);
            cel2.Add(uploadPar);

            r1.Add(cel1);
            r1.Add(cel2);
            t.Add(r1);

            doc.Body.Add(t);

            Profiler.Trace("End");
        }
    }
}
