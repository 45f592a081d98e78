/*
 * Builds a CMMC risk report as a Word document in memory and returns its bytes. The public entry
 * point can strip the previous-assessment inputs for a snapshot report. A private builder then
 * sets up page layout, styles, headers and a cover, gathers current and previous CMMC issue lists
 * through CmmcIssueUtil, and writes the sections in a fixed order. A CMMCRiskReportVariables2
 * instance carries the state shared across every step: data flags, issue lists, the
 * discovery-task, risk-score and issue lists filled while the contents are written, and the
 * consolidated issue dictionary. Contents links, section headings and bookmarks share names and
 * numbering, so the section order in the builder must stay in step with the contents list.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace NetworkAssessment.Reports.CMMC
{
    /// <summary>
    /// Keeps no per-report state beyond the category key; each call creates its own variables
    /// object, and the generation methods share data only through that object.
    /// </summary>
    public class CMMCRiskAnalysis2
    {
        public const string CMMC_RISK_REPORT_NAME = "CMMC Risk Report";

        /// <summary>
        /// Produces the finished .docx bytes by writing into a fresh MemoryStream and returning its
        /// contents. Exceptions raised inside the builder's try block are logged, not rethrown. An
        /// exception before the save step therefore leaves the stream empty, and the caller
        /// receives a zero-length array instead of an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(
            ReportTheme theme,
            IReportStyle reportStyle,
            AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            string[] savedServices,
            bool forBrivolorSnapshotReport = false)
        {
            // In snapshot mode every previous-assessment input is discarded. With previousSurveys
            // null, the previous-data check in the builder cannot pass, so the report shows
            // current results only, with no comparison values.
            if (forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }
            // The category field initialiser has already run when the instance was constructed, so
            // the key is set here; the same key selects the localized strings used throughout the
            // class.
            var cmmcRiskReportVariables = new CMMCRiskReportVariables2(category);
            // The flag is copied into the shared variables object because every later step reads
            // it from there rather than from the parameter.
            cmmcRiskReportVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, cmmcRiskReportVariables);
            return ms.ToArray();
        }

        /// <summary>
        /// Localization category passed to IL8NHelper._getstring together with each string id such
        /// as S22 or S45, and handed to the variables constructor; changing it changes which
        /// translations are looked up.
        /// </summary>
        public string category = "CMMCRiskReport";

        /// <summary>
        /// Writes the whole report into ms. The steps run in a fixed order: layout and cover, issue
        /// gathering, table of contents (which also fills the lists the sections read), the
        /// consolidated issue sum, then the numbered sections. The run-date steps before the try
        /// block are not covered by its catch.
        /// </summary>
        private void GenerateAssessmentDocument(
            ReportTheme theme,
            IReportStyle reportStyle,
            AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            MemoryStream ms,
            string[] savedServices,
            CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;

            // The run date is set both on the caller's style and on the style carried by the
            // current network data, and from here on the report uses the latter through the
            // variables object.
            reportStyle.SetRunDateAd(currentNetworkScanData);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);
            cmmcRiskReportVariables._reportStyle = currentNetworkScanData.reportStyle;
            if (cmmcRiskReportVariables.isForSnapshotBrivolorReport)
            {
                // Snapshot reports get a different title, which then reaches the headers, the
                // cover and the contents heading through reportName.
                cmmcRiskReportVariables.reportName = IL8NHelper._getstring(category, "S73", "CMMC Risk Update");
            }

            try
            {
                // Portrait orientation here matches the portrait page size taken from the same
                // style for the section below.
                cmmcRiskReportVariables._reportStyle.IsLandscape = false;
                cmmcRiskReportVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                Independentsoft.Office.Word.WordDocument doc = new WordDocument();

                // The margins come from a static shared by OfficeWordAPIUtil, and the page size
                // comes from the report style.
                PageMargins Margins = OfficeWordAPIUtil.Margins;
                Section section = new Section
                {
                    PageMargins = Margins,
                    PageSize = cmmcRiskReportVariables._reportStyle.GetPortraitPageSize()
                };
                doc.Body.Section = section;

                // The style set is installed before any content is added, since later headings
                // refer to styles by name such as "Heading 1".
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The list style is created once, before any content is added.
                OfficeWordAPIUtil.CreateListStyle(doc);

                // Headers and footers receive the report and module names. ReportName is then set
                // to the assessment label followed by the report name on the same style object,
                // just before the cover table is added.
                cmmcRiskReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, cmmcRiskReportVariables.reportName, cmmcRiskReportVariables.moduleName, reportStyle, theme);
                cmmcRiskReportVariables._reportStyle.ReportName = new List<string> { cmmcRiskReportVariables.reportAssessment, cmmcRiskReportVariables.reportName };
                cmmcRiskReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // These flags decide later whether network and security discovery tasks are listed
                // in the discovery table.
                cmmcRiskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                cmmcRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
                // CMMC data is treated as always present, so the issue-gathering block below
                // always runs and the contents always score the "CMMC" module.
                cmmcRiskReportVariables.hasCMMCData = true;

                if (cmmcRiskReportVariables.hasCMMCData)
                {
                    // Previous issues are gathered only when all four inputs are available:
                    // previous network data, previous security data, previous surveys and a
                    // previous OpenVAS builder. Otherwise nothing is added to the previous CMMC
                    // lists and hasPrevious is not set here.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData) && ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet) && previousSurveys != null && previousOpenVasBuilder != null)
                    {
                        // Each level is queried twice: once for controls not implemented
                        // (needPlanned false) and once for planned controls (needPlanned true).
                        // Only the Level 1 call takes savedServices, and the previous network and
                        // security detail lists of the variables object are passed with every
                        // call.
                        List<IssueDetail> previousCMMCIssueDetailLevel1 = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, savedServices, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        List<IssueDetail> previousCMMCIssueDetailLevel2 = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        List<IssueDetail> previousCMMCIssueDetailLevel3 = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        List<IssueDetail> previousCMMCPlannedIssueDetailLevel1 = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, savedServices, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        List<IssueDetail> previousCMMCPlannedIssueDetailLevel2 = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        List<IssueDetail> previousCMMCPlannedIssueDetailLevel3 = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail, cmmcRiskReportVariables.previousSecurityIssueDetail, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                        // Levels 1 to 3 are appended in that order, giving one combined
                        // not-implemented list and one combined planned list.
                        cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(previousCMMCIssueDetailLevel1);
                        cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(previousCMMCIssueDetailLevel2);
                        cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(previousCMMCIssueDetailLevel3);
                        cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(previousCMMCPlannedIssueDetailLevel1);
                        cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(previousCMMCPlannedIssueDetailLevel2);
                        cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(previousCMMCPlannedIssueDetailLevel3);
                        // hasPrevious is set only after both previous lists are filled; the
                        // Network, Security and CMMC issue dictionaries and the risk meter later
                        // read it to decide whether previous values are shown.
                        cmmcRiskReportVariables.hasPrevious = true;
                    }
                    // Current issues are gathered after the previous ones because each call
                    // receives the matching previous CMMC list, not-implemented or planned. When
                    // the block above was skipped, those lists received nothing from it.
                    List<IssueDetail> currentCMMCIssueDetailLevel1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, savedServices, cmmcRiskReportVariables.previousCMMCIssueDetail, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    List<IssueDetail> currentCMMCIssueDetailLevel2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    List<IssueDetail> currentCMMCIssueDetailLevel3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, needPlanned: false, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    List<IssueDetail> currentCMMCPlannedIssueDetailLevel1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, savedServices, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    List<IssueDetail> currentCMMCPlannedIssueDetailLevel2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    List<IssueDetail> currentCMMCPlannedIssueDetailLevel3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, needPlanned: true, isForSnapshotBrivolorReport: cmmcRiskReportVariables.isForSnapshotBrivolorReport);
                    // The same level 1 to 3 order is used for the current lists, so current and
                    // previous lists line up level by level.
                    cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(currentCMMCIssueDetailLevel1);
                    cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(currentCMMCIssueDetailLevel2);
                    cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(currentCMMCIssueDetailLevel3);
                    cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentCMMCPlannedIssueDetailLevel1);
                    cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentCMMCPlannedIssueDetailLevel2);
                    cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentCMMCPlannedIssueDetailLevel3);
                }

                // The highest CMMC level found in the current surveys only changes the contents
                // heading of a full report.
                int maxLevel = CMMCAssessorChecklist.CalculateMaxLevel(currentSurveys);
                // The table of contents must come before the sections. Besides writing the links,
                // it fills discoveryTask, riskScore and issueDictionary, which the sections read.
                TableOfContent(doc, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, cmmcRiskReportVariables, maxLevel, cmmcRiskReportVariables.reportName);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Section numbers run from 1 to 6: overview, discovery tasks, risk score, issue
                // graph, issue summary and planned summary. They match the order numbers of the
                // contents links, and in snapshot mode the sixth section and its link are both
                // left out.
                int num = 1;

                DisplayOverview(doc, cmmcRiskReportVariables, num);
                num++;

                OfficeWordAPIUtil.AddPageBreak(doc);
                
                // Combines every current issue list, planned ones included, into the dictionary
                // the issue graph draws. It must run before DisplayIssuesGraph, and
                // DisplayIssuesSummary later overwrites it.
                cmmcRiskReportVariables.consolidatedIssue = IssueSum(cmmcRiskReportVariables);

                DisplayDiscoveryTasks(doc, cmmcRiskReportVariables, num);
                num++;

                DisplayRiskScore(doc, cmmcRiskReportVariables, num);
                num++;

                DisplayIssuesGraph(doc, cmmcRiskReportVariables, num);
                num++;

                DisplayIssuesSummary(doc, cmmcRiskReportVariables, num);
                num++;

                // Snapshot reports skip the planned-controls summary; the contents omit its link
                // under the same condition.
                if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    DisplayPlannedIssuesSummary(doc, cmmcRiskReportVariables, num);
                }

                // Trailing page breaks or blank lines left by the last section are removed before
                // saving, so the document does not end on an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. The stream may then be empty or
                // incomplete, and the public method still returns whatever it holds.
                ReportLogger.Log("Error generating document: " + ex.ToString());
            }
        }

        /// <summary>
        /// Writes the contents heading and one hyperlink per section. As a side effect it resets
        /// and fills the discovery-task, risk-score and issue lists in the variables object. The
        /// bookmark names used here must match those added by the Display methods, or the links
        /// will have no target.
        /// </summary>
        private void TableOfContent(
            WordDocument doc,
            AssessmentData networkData,
            SecurityAssessment securityData,
            OpenVasBuilder openVasBuilder,
            List<WifiScan> wifiScans,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int maxlevel,
            string reportName)
        {
            int order = 1;
            int numBullets = 1;

            // In a full report the heading gets the highest survey level appended; for example,
            // maxlevel 2 gives reportName + " (Level 2)" with the default strings. Any other
            // level, and every snapshot report, leaves the name unchanged.
            string tofReportName = reportName;
            string level1String = IL8NHelper._getstring(category, "S61", "Level 1");
            string level2String = IL8NHelper._getstring(category, "S62", "Level 2");
            string level3String = IL8NHelper._getstring(category, "S63", "Level 3");
            if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
            {
                if (maxlevel == 1)
                {
                    tofReportName = reportName + " (" + level1String + ")";
                }
                else if (maxlevel == 2)
                {
                    tofReportName = reportName + " (" + level2String + ")";
                }
                else if (maxlevel == 3)
                {
                    tofReportName = reportName + " (" + level3String + ")";
                }
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, tofReportName, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Fresh lists are created on every call, so anything added earlier is discarded;
            // riskScorePlanned is reset as well.
            cmmcRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
            cmmcRiskReportVariables.riskScore = new List<RiskScoreStruct>();
            cmmcRiskReportVariables.riskScorePlanned = new List<RiskScoreStruct>();
            cmmcRiskReportVariables.issueDictionary = new List<IssuesStruct>();

            // Both branches build the same links and fill the same lists. The modern branch passes
            // the order number to a styled link, while the legacy branch prefixes the link text
            // with "n - " to match the numbered section headings.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", cmmcRiskReportVariables.t22, order, doc);
                order++;
                if (cmmcRiskReportVariables.hasNetworkData)
                {
                    // Network tasks are added before security tasks. The discovery table relies on
                    // each module's tasks being consecutive to print one group row per module.
                    cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                }
                if (cmmcRiskReportVariables.hasSecurityData)
                {
                    cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, cmmcRiskReportVariables));
                }
                if (cmmcRiskReportVariables.hasCMMCData)
                {
                    // Only the "CMMC" module is scored and listed, so riskScore and
                    // issueDictionary each end up with one entry.
                    GetRiskScore("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables.currentCMMCPlannedIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, cmmcRiskReportVariables);
                    GetIssuesStruct("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables);
                }
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("CMMCDiscoveryTasks", cmmcRiskReportVariables.t23, order, doc);
                order++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", cmmcRiskReportVariables.t21, order, doc);
                numBullets = 1;
                order++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueGraph", cmmcRiskReportVariables.t30, order, doc);
                numBullets = 1;
                order++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", cmmcRiskReportVariables.t39, order, doc);
                numBullets = 1;
                order++;
                if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    // The planned summary link is left out in snapshot mode, matching the section
                    // the builder skips.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("PlannedIssueSummary", IL8NHelper._getstring(category, "S67", "Issue Summary for Controls that are Planned to be Implemented"), order, doc);
                }
            }
            else
            {
                // Legacy links carry the number as text, for example "1 - " for the overview, the
                // same prefix the section headings use.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", cmmcRiskReportVariables.t22, order.ToString() + " - ", doc);
                order++;
                if (cmmcRiskReportVariables.hasNetworkData)
                {
                    cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                }
                if (cmmcRiskReportVariables.hasSecurityData)
                {
                    cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, cmmcRiskReportVariables));
                }
                if (cmmcRiskReportVariables.hasCMMCData)
                {
                    GetRiskScore("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables.currentCMMCPlannedIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, cmmcRiskReportVariables);
                    GetIssuesStruct("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables);
                }

                OfficeWordAPIUtil.AddHyperlinkToBookmark("CMMCDiscoveryTasks", cmmcRiskReportVariables.t23, order.ToString() + " - ", doc);
                order++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", cmmcRiskReportVariables.t21, order.ToString() + " - ", doc);
                numBullets = 1;
                order++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", cmmcRiskReportVariables.t30, order.ToString() + " - ", doc);
                numBullets = 1;
                order++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", cmmcRiskReportVariables.t39, order.ToString() + " - ", doc);
                numBullets = 1;
                order++;
                if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PlannedIssueSummary", IL8NHelper._getstring(category, "S67", "Issue Summary for Controls that are Planned to be Implemented"), order.ToString() + " - ", doc);
                }
            }
        }

        /// <summary>
        /// Writes section 1: a numbered heading, the "Overview" bookmark that the contents link
        /// targets, two introductory texts from the variables object, and two fixed localized
        /// paragraphs. Each block is followed by a blank paragraph.
        /// </summary>
        private void DisplayOverview(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + cmmcRiskReportVariables.t22, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t5,  HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t6, HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Holds one row of the discovery-task table. module groups the rows, isPassed chooses a
        /// check mark or an X, and task and description fill the other two columns.
        /// </summary>
        public struct DiscoveryTasksStruct
        {
            public string module;
            public bool isPassed;
            public string task;
            public string description;
        }

        /// <summary>
        /// Writes section 2, a three-column table (mark, task, description) of the tasks collected
        /// while the contents were written. A group row spanning all three columns is inserted
        /// whenever the module differs from the previous task's, so the tasks must arrive grouped
        /// by module.
        /// </summary>
        private void DisplayDiscoveryTasks(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            string currentModule = "";
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + cmmcRiskReportVariables.t23, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("CMMCDiscoveryTasks", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "The following discovery tasks were performed."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Relative widths of the mark, task and description columns, passed together with the
            // header row.
            int[] array = new int[3] { 5, 35, 60 };

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] array2 = new Paragraph[3];
            array2[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, true);
            array2[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Task"), HorizontalAlignmentType.Justified, true);
            array2[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Description"), HorizontalAlignmentType.Justified, true);
            ReportModernUtil.CreateHeaderRowReportModernization(array2, array, "", table, repeat: true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] array3 = new Paragraph[3];
            foreach (DiscoveryTasksStruct DiscoveryTask in cmmcRiskReportVariables.discoveryTask)
            {
                Cell cell = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                // On the first task of a new module, a single cell spanning three columns holds
                // the module name. Fresh cells are then created so the group cell is not reused in
                // the task row. With tasks Network, Network, Security, group rows appear before
                // the first and the third task.
                if (DiscoveryTask.module != currentModule)
                {
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(DiscoveryTask.module, HorizontalAlignmentType.Justified, true));
                    cell.GridSpan = 3;
                    Row row2 = new Row();
                    row2.Add(cell);
                    ReportModernUtil.AddRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    cell = new Cell();
                    cell2 = new Cell();
                    cell3 = new Cell();
                }
                // currentModule starts as an empty string, so the first task always gets a group
                // row unless its module is empty.
                currentModule = DiscoveryTask.module;
                // The first column holds only a check mark for a passed task or an X otherwise; no
                // text is written there.
                if (DiscoveryTask.isPassed)
                {
                    cell.Add(OfficeWordAPIUtil.Check_Mark());
                }
                else
                {
                    cell.Add(OfficeWordAPIUtil.X_Mark());
                }
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(DiscoveryTask.task, HorizontalAlignmentType.Justified));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(DiscoveryTask.description, HorizontalAlignmentType.Justified));
                Row row = new Row();
                row.Add(cell);
                row.Add(cell2);
                row.Add(cell3);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // Called with the whole table after each task row is added, setting the mark size
                // to 28.
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            }
            // The table is attached to the body only after all rows are built, and the section
            // ends with a page break.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Maps the network data's full, not condensed, discovery task list to rows under module
        /// "Network", using each task's discovered flag as the pass mark. An empty task list gives
        /// no rows and so no Network group row.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
        {
            List<DiscoveryTask> discoveryTasks = data.GetDiscoveryTasks(condensed: false);
            List<DiscoveryTasksStruct> list = new List<DiscoveryTasksStruct>();
            foreach (DiscoveryTask item in discoveryTasks)
            {
                DiscoveryTasksStruct discoveryTasksStruct = default(DiscoveryTasksStruct);
                discoveryTasksStruct.module = "Network";
                discoveryTasksStruct.isPassed = item.discovered;
                discoveryTasksStruct.task = item.task;
                discoveryTasksStruct.description = item.description;
                list.Add(discoveryTasksStruct);
            }
            return list;
        }

        /// <summary>
        /// Returns eight fixed "Security" rows whose pass marks come from the scan data. Both
        /// protocol tasks use testports and the user-control task uses testurls. Wireless passes
        /// when at least one Wi-Fi scan exists, external vulnerabilities when the OpenVAS builder
        /// has scans, and the share and two policy tasks when the computer list is not empty.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksSecurity(
            SecurityAssessment securityData,
            OpenVasBuilder openVasBuilder,
            List<WifiScan> wifiScans,
            CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            List<DiscoveryTasksStruct> list = new List<DiscoveryTasksStruct>();
            DiscoveryTasksStruct item = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testports,
                task = IL8NHelper._getstring(category, "S45", "Detect System Protocol Leakage"),
                description = IL8NHelper._getstring(category, "S46", "Detects outbound protocols that should not be allowed.")
            };
            DiscoveryTasksStruct item2 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testports,
                task = IL8NHelper._getstring(category, "S47", "Detect Unrestricted Protocols"),
                description = IL8NHelper._getstring(category, "S48", "Detects system controls for protocols that should be allowed but restricted.")
            };
            DiscoveryTasksStruct item3 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testurls,
                task = IL8NHelper._getstring(category, "S49", "Detect User Controls"),
                description = IL8NHelper._getstring(category, "S50", "Determines if controls are in place for user web browsing.")
            };
            DiscoveryTasksStruct item4 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = wifiScans.Count > 0,
                task = IL8NHelper._getstring(category, "S51", "Detect Wireless Access"),
                description = IL8NHelper._getstring(category, "S52", "Detects and determines if wireless networks are available and secured.")
            };
            DiscoveryTasksStruct item5 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = openVasBuilder.HasScans(),
                task = IL8NHelper._getstring(category, "S53", "External Security Vulnerabilities"),
                description = IL8NHelper._getstring(category, "S54", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.")
            };
            DiscoveryTasksStruct item6 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8NHelper._getstring(category, "S55", "Network Share Permissions"),
                description = IL8NHelper._getstring(category, "S56", "Documents access to file system shares.")
            };
            DiscoveryTasksStruct item7 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8NHelper._getstring(category, "S57", "Domain Security Policy"),
                description = IL8NHelper._getstring(category, "S58", "Documents domain computer and domain controller security policies.")
            };
            DiscoveryTasksStruct item8 = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8NHelper._getstring(category, "S59", "Local Security Policy"),
                description = IL8NHelper._getstring(category, "S60", "Documents and assesses consistency of local security policies.")
            };
            // The order of these Add calls sets the row order under the Security group row in the
            // table.
            list.Add(item);
            list.Add(item2);
            list.Add(item3);
            list.Add(item4);
            list.Add(item5);
            list.Add(item6);
            list.Add(item7);
            list.Add(item8);
            return list;
        }

        /// <summary>
        /// Holds a module name and its risk scores. The list contains scores only for non-empty
        /// issue lists, in the order current, current planned, previous, previous planned.
        /// </summary>
        public struct RiskScoreStruct
        {
            public string module;
            public List<int> riskScore;
        }

        /// <summary>
        /// Computes one score per non-empty list and appends a single RiskScoreStruct. Because
        /// empty lists are skipped, positions are not fixed: with current 5 issues, current planned
        /// none, previous 3 and previous planned 2, the list is [current, previous, previous
        /// planned], so index 1 holds the previous score. With all four lists empty, the list is
        /// empty.
        /// </summary>
        private static void GetRiskScore(
            string moduleString,
            List<IssueDetail> currentIssues,
            List<IssueDetail> previousIssues,
            List<IssueDetail> currentIssuesPlanned,
            List<IssueDetail> previousIssuesPlanned,
            CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            List<int> riskScore = new List<int>();
            if (currentIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(currentIssues));
            if (currentIssuesPlanned.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(currentIssuesPlanned));
            if (previousIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(previousIssues));
            if (previousIssuesPlanned.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(previousIssuesPlanned));
            RiskScoreStruct item = new RiskScoreStruct
            {
                module = moduleString,
                riskScore = riskScore
            };
            // Appended to the list that TableOfContent has just reset, so after one call it holds
            // this single entry.
            cmmcRiskReportVariables.riskScore.Add(item);

        }

        /// <summary>
        /// Builds the issue dictionary for a module and appends it to issueDictionary, passing null
        /// instead of an empty previous list.
        /// </summary>
        private static void GetIssuesStruct(
            string moduleString,
            List<IssueDetail> currentIssues,
            List<IssueDetail> previousIssues,
            CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            // Reassigning the parameter affects only this call; the caller's list stays as it was.
            if (previousIssues.Count == 0)
            {
                previousIssues = null;
            }
            IssuesStruct item = new IssuesStruct
            {
                module = moduleString,
                issues = IssueUtil.GetIssueList(currentIssues, previousIssues)
            };
            cmmcRiskReportVariables.issueDictionary.Add(item);
        }

        /// <summary>
        /// Renders the issue dictionary as a bar chart image inside a paragraph, choosing the
        /// drawing routine from the style's chart quality. Legacy uses the basic graph. Standard2D
        /// and Transparent3D use the larger graph with the 3D flag false or true and the style's
        /// alpha value. Any other quality returns an empty paragraph.
        /// </summary>
        private Paragraph ChartQualityIssueSummary(
            SortedDictionary<int, List<IssueObj>> issueDictionary,
            string graphText,
            CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            Paragraph paragraph = new Paragraph();
            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);

            if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bitmap = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, extraChartSettings);
                // Each image is scaled into 640 by 150 and centred; the bitmap is disposed only
                // after the paragraph has been built from it.
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 150, HorizontalAlignmentType.Center);
                bitmap.Dispose();
            }
            else if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bitmap3 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap3, 640, 150, HorizontalAlignmentType.Center);
                bitmap3.Dispose();
            }
            else if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bitmap4 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), extraChartSettings);
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap4, 640, 150, HorizontalAlignmentType.Center);
                bitmap4.Dispose();
            }

            return paragraph;
        }

        /// <summary>
        /// Reduces the risk scores to the values shown on the meter: the largest first entry across
        /// modules and, when hasPrevious is true, the largest second entry. A module with no scores
        /// is skipped, and a list with nothing collected defaults to 0. Example: one module with
        /// [72, 40] gives [72] without previous data and [72, 40] with it; an empty score list
        /// gives [0] or [0, 0].
        /// </summary>
        private List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            foreach (RiskScoreStruct item in riskScore)
            {
                if (item.riskScore.Count < 1)
                {
                    continue;
                }
                list.Add(item.riskScore.ElementAt(0));
                if (item.riskScore.Count >= 2)
                {
                    list2.Add(item.riskScore.ElementAt(1));
                }
            }
            if (list.Count == 0)
            {
                list.Add(0);
            }
            if (list2.Count == 0)
            {
                list2.Add(0);
            }
            List<int> list3 = new List<int>();
            // Each list holds at least one value at this point, so Max never runs on an empty
            // sequence.
            list3.Add(list.Max());
            if (cmmcRiskReportVariables.hasPrevious) list3.Add(list2.Max());
            return list3;
        }

        /// <summary>
        /// Writes section 3: explanation text, a centred bold title, and the risk meter image built
        /// from MaxRiskScore's one or two values. Closing text follows, then a note built from
        /// three runs so that only the risk score name is bold.
        /// </summary>
        private void DisplayRiskScore(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            bool risk_Meter = OfficeWordAPIUtil.Risk_Meter;
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + cmmcRiskReportVariables.t21, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(14, doc, cmmcRiskReportVariables.t21, HorizontalAlignmentType.Center, bold: true);
            List<int> maxScore = MaxRiskScore(cmmcRiskReportVariables.riskScore, cmmcRiskReportVariables);
            // The meter receives the one or two scores along with both meter flags from
            // OfficeWordAPIUtil.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, maxScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddParagraph(doc, "");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t29, HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S71", "*Note: The "));
            Run run2 = OfficeWordAPIUtil.CreateRun(cmmcRiskReportVariables.t21 + " ", bold: true);
            Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S69", "assignment is based on the issues identified for controls that are not implemented and for controls that are planned to be implemented."));
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified);
            paragraph.Add(run);
            paragraph.Add(run2);
            paragraph.Add(run3);
            doc.Body.Add(paragraph);
            
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 4 by drawing consolidatedIssue, so IssueSum must have filled it before
        /// this runs. The chart gets an empty title because a bold centred title paragraph is added
        /// just above it. A centred line explains the weighted score, and a closing note follows;
        /// both are built from runs so that only the labels are bold.
        /// </summary>
        private void DisplayIssuesGraph(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + cmmcRiskReportVariables.t30, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t31, HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(14, doc, cmmcRiskReportVariables.t30, HorizontalAlignmentType.Center, bold: true);
            doc.Body.Add(ChartQualityIssueSummary(cmmcRiskReportVariables.consolidatedIssue, "", cmmcRiskReportVariables));
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S30", "Weighted Score: "), bold: true);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S31", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            paragraph.Add(run);
            paragraph.Add(run2);
            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // The run variables are reused for the note, which starts with the same S71 prefix
            // used under the risk score.
            run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S71", "*Note: The "));
            run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S72", "Overall Issue Score "), bold: true);
            Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S70", "calculation is based on the issues identified for controls that are not implemented and for controls that are planned to be implemented."));
            paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified);
            paragraph.Add(run);
            paragraph.Add(run2);
            paragraph.Add(run3);
            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 5. For each module in issueDictionary, it rebuilds the not-implemented
        /// issue dictionary through GetIssueDetailDataSet, stores it in consolidatedIssue and
        /// writes it as a legend table, with 3D styling when the chart quality is Transparent3D.
        /// </summary>
        private void DisplayIssuesSummary(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + cmmcRiskReportVariables.t39, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            foreach(IssuesStruct IssueObj in cmmcRiskReportVariables.issueDictionary)
            {
                // In snapshot mode, a module whose name without spaces is "CyberLiability" (for
                // example "Cyber Liability") is skipped. The only module this class adds is
                // "CMMC", which never matches.
                if (cmmcRiskReportVariables.isForSnapshotBrivolorReport && (IssueObj.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                {
                    continue;
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // This overwrites the dictionary IssueSum built; the issue graph has already been
                // drawn from it by then.
                cmmcRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(IssueObj.module, cmmcRiskReportVariables);
                ReportModernUtil.IssueGraphLegendTableReportModernization(cmmcRiskReportVariables.consolidatedIssue, doc, cmmcRiskReportVariables._reportStyle.GetChartQuality() ==  IReportStyle.ChartQuality.Transparent3D, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()));
                
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes section 6, for full reports only. It runs the same loop as the issue summary with
        /// planned set, so the CMMC table shows issues for controls planned to be implemented,
        /// after an explanatory paragraph.
        /// </summary>
        private void DisplayPlannedIssuesSummary(
            WordDocument doc,
            CMMCRiskReportVariables2 cmmcRiskReportVariables,
            int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + " - " + IL8NHelper._getstring(category, "S67", "Issue Summary for Controls that are Planned to be Implemented"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("PlannedIssueSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S68", "The scores referenced below do impact the Risk Score and Issue Graph contained in the previous sections of this report. The purpose of the scores below are to assist in the prioritization of the planned control implementation."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            foreach (IssuesStruct IssueObj in cmmcRiskReportVariables.issueDictionary)
            {
                if (cmmcRiskReportVariables.isForSnapshotBrivolorReport && (IssueObj.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                {
                    continue;
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Passing true selects the planned CMMC lists in GetIssueDetailDataSet; for other
                // module names the flag has no effect.
                cmmcRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(IssueObj.module, cmmcRiskReportVariables, true);
                ReportModernUtil.IssueGraphLegendTableReportModernization(cmmcRiskReportVariables.consolidatedIssue, doc, cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()));

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Builds the issue dictionary for one module name. Network and Security use their detail
        /// lists, and CMMC uses the planned or the not-implemented lists depending on planned.
        /// Previous lists are passed only when hasPrevious is true, otherwise null. An unrecognised
        /// module name returns the empty dictionary created first.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, CMMCRiskReportVariables2 cmmcRiskReportVariables, bool planned = false)
        {
            SortedDictionary<int, List<IssueObj>> issueDictionary = new SortedDictionary<int, List<IssueObj>>();
            switch (module)
            {
                case "Network":
                    issueDictionary = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousNetworkIssueDetail : null);
                    break;

                case "Security":
                    issueDictionary = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousSecurityIssueDetail : null);
                    break;
                case "CMMC":
                        if (planned)
                        {
                            issueDictionary = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentCMMCPlannedIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousCMMCPlannedIssueDetail : null);
                        }
                        else
                        {
                            issueDictionary = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousCMMCIssueDetail : null);
                        }
                    break;
            }
            return issueDictionary;

        }

        /// <summary>
        /// Merges the current network, security, CMMC and planned CMMC issues into one list and,
        /// when hasPrevious is true, the four matching previous lists into another, then builds one
        /// dictionary from them. Planned issues are included in both, which the note under the
        /// issue graph describes. Without previous data, null is passed rather than an empty list.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> IssueSum(CMMCRiskReportVariables2 cmmcRiskReportVariables)
        {
            List<IssueDetail> currentIssueDetails = new List<IssueDetail>();
            currentIssueDetails.AddRange(cmmcRiskReportVariables.currentNetworkIssueDetail);
            currentIssueDetails.AddRange(cmmcRiskReportVariables.currentSecurityIssueDetail);
            currentIssueDetails.AddRange(cmmcRiskReportVariables.currentCMMCIssueDetail);
            currentIssueDetails.AddRange(cmmcRiskReportVariables.currentCMMCPlannedIssueDetail);

            List<IssueDetail> previousIssueDetails = new List<IssueDetail>();

            if (cmmcRiskReportVariables.hasPrevious)
            {
                previousIssueDetails.AddRange(cmmcRiskReportVariables.previousNetworkIssueDetail);
                previousIssueDetails.AddRange(cmmcRiskReportVariables.previousSecurityIssueDetail);
                previousIssueDetails.AddRange(cmmcRiskReportVariables.previousCMMCIssueDetail);
                previousIssueDetails.AddRange(cmmcRiskReportVariables.previousCMMCPlannedIssueDetail);

                return IssueUtil.GetIssueList(currentIssueDetails, previousIssueDetails);
            }
            else
                return IssueUtil.GetIssueList(currentIssueDetails, null);
        }
        /// <summary>
        /// Holds a module name with its issue dictionary, keyed by int; GetIssuesStruct creates one
        /// for each scored module.
        /// </summary>
        public struct IssuesStruct
        {
            public string module;
            public SortedDictionary<int, List<IssueObj>> issues;
        }
    }
}
