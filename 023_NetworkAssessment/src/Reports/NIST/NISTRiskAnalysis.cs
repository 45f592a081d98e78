/*
 * Builds a NIST risk-analysis Word document from network, security and NIST CSF assessment results
 * and returns it as a byte array. GenerateAssessmentDocumentBytes sets up a per-run
 * NISTRiskReportVariables object. The private pipeline then stores every intermediate result in
 * that object: issue-detail lists, risk scores, discovery tasks and grouped issue dictionaries.
 * TableOfContent both writes the contents page and fills the discoveryTask, riskScore and
 * issueDictionary lists. Because of that, it must run before the Display methods that read those
 * lists. Each section's bookmark name is built from the module name, so the table-of-contents
 * hyperlinks resolve to the sections written later.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// Produces the NIST risk report. Each call gets a fresh NISTRiskReportVariables instance, so
    /// no report state is kept on this class between runs.
    /// </summary>
    public class NISTRiskAnalysis
    {
        /// <summary>
        /// Fixed display name for this report type.
        /// </summary>
        public const string NIST_RISK_REPORT_NAME = "NIST Risk Report";

        /// <summary>
        /// One table row of the risk-score section. The module label is paired with up to two
        /// scores: current first, then previous.
        /// </summary>
        public struct RiskScoreStruct
        {
            public string module;
            /// <summary>
            /// Holds zero, one or two entries, filled by GetRiskScore; an empty list is skipped by
            /// MaxRiskScore.
            /// </summary>
            public List<int> riskScore;
        }
        /// <summary>
        /// One row of the discovery-tasks table. isPassed chooses between a check mark and an X
        /// mark.
        /// </summary>
        public struct DiscoveryTasksStruct
        {
            public string module;
            public bool isPassed;
            public string task;
            public string description;
        }
        /// <summary>
        /// Issues for one module, grouped by the integer key of a sorted dictionary, ready for
        /// charting and legend tables.
        /// </summary>
        public struct IssuesStruct
        {
            public string module;
            public SortedDictionary<int, List<IssueObj>> issues;
        }

        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class, so localized
        /// strings resolve within the NISTRiskReport group.
        /// </summary>
        public string category = "NISTRiskReport";

        /// <summary>
        /// Entry point. It renders the whole document into a memory stream and returns its bytes.
        /// Generation errors are caught and logged inside GenerateAssessmentDocument, so a failure
        /// before the document is saved yields an empty array rather than an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
           AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData,
           SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
           Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
           List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
           OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder,
           List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
           List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys,
           NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, bool forNISTSnapshotReport = false)
        {

            // Snapshot mode drops every previous-period input, so none of the "has previous"
            // checks below can pass and the report shows current data only.
            if (forNISTSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }


            // The variables object carries all state between the steps of the pipeline. It is
            // passed explicitly instead of being stored on the class.
            var nistRiskReportVariables = new NISTRiskReportVariables(this.category);
            nistRiskReportVariables.isForSnapshotBrivolorReport = forNISTSnapshotReport;
            // Snapshot mode also replaces the report name, which is used for the headers, footers
            // and cover.
            if (forNISTSnapshotReport)
            {
                nistRiskReportVariables.reportName = IL8NHelper._getstring(this.category, "S61", "NIST CSF Risk Analysis Update");
            }


            // The document is saved into this stream by GenerateAssessmentDocument. The buffer is
            // copied out before the stream is disposed.
            using (var ms = new MemoryStream())
            {
                GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet,
                    currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder,
                    internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, reportParameterCollection, nistRiskReportVariables);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Runs the fixed order of steps: style setup, cover, data loading, table of contents, then
        /// the sections. The Display steps depend on lists that earlier steps populate. Any
        /// exception is logged and swallowed, so the stream stays empty if saving was never
        /// reached.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder,
            List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
            List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, MemoryStream ms, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, NISTRiskReportVariables nistRiskReportVariables)
        {
            // The run date is set on both the style passed in and the style attached to the
            // current network data. The latter is the one used for the rest of the document.
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);

            CultureInfo prevCultureInfo = Thread.CurrentThread.CurrentCulture;

            // Every later formatting call goes through this style object taken from the current
            // network data, not through the reportStyle parameter.
            nistRiskReportVariables._reportStyle = currentNetworkScanData.reportStyle;

            try
            {
                // The report is laid out in portrait, which matches the portrait page size applied
                // to the section below.
                nistRiskReportVariables._reportStyle.IsLandscape = false;
                nistRiskReportVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument document = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = nistRiskReportVariables._reportStyle.GetPortraitPageSize();

                document.Body.Section = section;

                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);
                // Headers and footers are set before the cover table and before any content, so
                // they apply to the single section of the document.
                nistRiskReportVariables._reportStyle.SetHeadersAndFooters(document, nistRiskReportVariables.reportName, nistRiskReportVariables.moduleName);
                // The cover shows two lines: the assessment label followed by the report name,
                // which may have been replaced for snapshot mode.
                nistRiskReportVariables._reportStyle.ReportName = new List<String>() { nistRiskReportVariables.reportAssessment, nistRiskReportVariables.reportName };
                nistRiskReportVariables._reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document); // after cover!

                // These flags decide which modules appear in every later section and in the table
                // of contents.
                nistRiskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                nistRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
                // The NIST CSF module is included only for the full report, never in snapshot
                // mode.
                nistRiskReportVariables.hasNISTData = !nistRiskReportVariables.isForSnapshotBrivolorReport;

                if (nistRiskReportVariables.hasNetworkData)
                {
                    NetworkDepend(currentNetworkScanData, nistRiskReportVariables);
                    // Previous network issues are loaded only when previous scan data exists;
                    // setting hasPrevious here turns on comparison output across the report.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        nistRiskReportVariables.previousNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, reportParameterCollection, true);
                        nistRiskReportVariables.hasPrevious = true;
                    }
                    // The current issue details receive the previous details as an argument, so
                    // current issues are computed with the previous period available for
                    // comparison.
                    nistRiskReportVariables.currentNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, nistRiskReportVariables.previousNetworkIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, reportParameterCollection, true);
                }
                if (nistRiskReportVariables.hasSecurityData)
                {
                    SecurityDepend(currentSecurityDataSet, nistRiskReportVariables);
                    // Same pattern as the network block. The previous call passes null in the slot
                    // where the current call passes previous details.
                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                    {
                        nistRiskReportVariables.previousSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans, false);
                        nistRiskReportVariables.hasPrevious = true;
                    }
                    nistRiskReportVariables.currentSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, nistRiskReportVariables.previousSecurityIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, internalScans, false);
                }
                if (nistRiskReportVariables.hasNISTData)
                {
                    // Previous NIST issues need all four previous inputs: network data, security
                    // data, surveys and the OpenVAS builder. The network and security issue
                    // details computed above are also passed in.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData) && ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet) && previousSurveys != null && previousOpenVasBuilder != null)
                    {
                        nistRiskReportVariables.previousNISTIssueDetail = Util.NistIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail);
                        nistRiskReportVariables.hasPrevious = true;
                    }
                    // The NIST issue detail is derived from the current network and security issue
                    // details, so those blocks must run first.
                    nistRiskReportVariables.currentNISTIssueDetail = Util.NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousNISTIssueDetail);
                }

                // Besides writing the contents page, this call fills the discovery-task,
                // risk-score and issue-dictionary lists that the Display methods below read.
                TableOfContent(document, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, nistRiskReportVariables);

                OfficeWordAPIUtil.AddPageBreak(document);

                DisplayOverview(document, nistRiskReportVariables);

                // The combined issue dictionary is computed here for the consolidated chart in
                // DisplayIssuesGraph. DisplayIssuesSummary overwrites this field later, so that
                // graph must be drawn first.
                nistRiskReportVariables.consolidatedIssue = IssueSum(nistRiskReportVariables);

                DisplayDiscoveryTasks(document, nistRiskReportVariables);

                DisplayRiskScore(document, nistRiskReportVariables);

                DisplayIssuesGraph(document, nistRiskReportVariables);

                DisplayIssuesSummary(document, nistRiskReportVariables);

                // Trims trailing page breaks or empty lines left by the last section before
                // saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

                document.Save(ms);
            }
            catch (Exception ex)
            {
                // The exception is only logged and not rethrown. The caller cannot tell a failure
                // from an empty result except by the length of the returned bytes.
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

        /// <summary>
        /// Writes numbered hyperlinks to the bookmarks that the Display methods create later.
        /// Sub-entries are numbered only for modules that have data. Example with network and NIST
        /// data but no security data: Risk Score is section 3, with 3.1 Network Risk Score and 3.2
        /// NIST CSF Risk Score. The Issue Graph and Issue Summary entries restart at .1. It also
        /// resets and fills the three shared lists.
        /// </summary>
        private void TableOfContent(WordDocument doc, AssessmentData networkData, SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, NISTRiskReportVariables nistRiskReportVariables)
        {
            int section = 1;
            int subSection = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", nistRiskReportVariables.t22, section + " - ", doc);
            section++;

            // The lists are recreated here on every run. The Display methods assume they have been
            // filled by this method.
            nistRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
            nistRiskReportVariables.riskScore = new List<RiskScoreStruct>();
            nistRiskReportVariables.issueDictionary = new List<IssuesStruct>();

            if (nistRiskReportVariables.hasNetworkData)
            {
                // Network tasks are added before security tasks. DisplayDiscoveryTasks relies on
                // tasks of one module being contiguous to print a single module heading row per
                // group.
                nistRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                // The module strings "Network", "Security" and "NIST" become bookmark prefixes and
                // switch keys in GetIssueDetailDataSet, so they must stay consistent with those
                // places.
                GetRiskScore("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
                GetIssuesStruct("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
            }
            if (nistRiskReportVariables.hasSecurityData)
            {
                nistRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, nistRiskReportVariables));
                GetRiskScore("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
                GetIssuesStruct("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
            }
            if (nistRiskReportVariables.hasNISTData)
            {
                GetRiskScore("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
                GetIssuesStruct("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
            }

            // Discovery Tasks and Risk Score take sections 2 and 3 in every report; the subsection
            // counter starts at 1 for the risk-score entries.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", nistRiskReportVariables.t23, section + " - ", doc);
            section++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", nistRiskReportVariables.t21, section + " - ", doc);

            if (nistRiskReportVariables.hasNetworkData)
            {
                // Bookmark name "NetworkRiskScore" matches the module name with spaces removed
                // plus "RiskScore", as built in DisplayRiskScore.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkRiskScore", IL8NHelper._getstring(category, "S13", "Network Risk Score"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityRiskScore", IL8NHelper._getstring(category, "S14", "Security Risk Score"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasNISTData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTRiskScore", IL8NHelper._getstring(category, "S15", "NIST CSF Risk Score"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }

            // The counter restarts for each group so that the Issue Graph entries begin again at
            // .1.
            subSection = 1;
            section++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", nistRiskReportVariables.t30, section + " - ", doc);
            if (nistRiskReportVariables.hasNetworkData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueGraph", IL8NHelper._getstring(category, "S16", "Network Issue Graph"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueGraph", IL8NHelper._getstring(category, "S17", "Security Issue Graph"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasNISTData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTIssueGraph", IL8NHelper._getstring(category, "S18", "NIST CSF Issue Graph"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }

            // Same restart for the Issue Summary group. Its bookmarks are built in
            // DisplayIssuesSummary from the module name plus "IssueSummary".
            subSection = 1;
            section++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", nistRiskReportVariables.t39, section + " - ", doc);
            if (nistRiskReportVariables.hasNetworkData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueSummary", IL8NHelper._getstring(category, "S19", "Network"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueSummary", IL8NHelper._getstring(category, "S20", "Security"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }
            if (nistRiskReportVariables.hasNISTData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTIssueSummary", IL8NHelper._getstring(category, "S21", "NIST CSF"), section + "." + subSection + " - ", doc, 1);
                subSection++;
            }

            subSection = 1;
            section++;
        }

        /// <summary>
        /// Writes the overview section and its "Overview" bookmark, which is the target of the
        /// first table-of-contents link. It shows two texts from the variables object followed by
        /// two fixed localized paragraphs.
        /// </summary>
        private void DisplayOverview(WordDocument doc, NISTRiskReportVariables nistRiskReportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, nistRiskReportVariables.t22, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Overview", doc, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t5, HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t6, HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Renders the discovery tasks as a three-column table: pass mark, task, description. A
        /// full-width module row is inserted whenever the module changes from the previous task.
        /// </summary>
        private void DisplayDiscoveryTasks(WordDocument doc, NISTRiskReportVariables nistRiskReportVariables)
        {
            // Starts empty so that the first task always triggers a module heading row.
            string moduleTitle = "";

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t23, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "The following discovery tasks were performed."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Relative column widths for the mark, task and description columns.
            int[] colWidth = new int[] { 5, 35, 60 };
            Table table = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerParagraph = new Paragraph[3];
            headerParagraph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
            headerParagraph[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Task"), HorizontalAlignmentType.Center, true);
            headerParagraph[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Description"), HorizontalAlignmentType.Center, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerParagraph, colWidth, "", table);

            Paragraph[] contentParagraphs = new Paragraph[3];

            foreach (var discoveryTask in nistRiskReportVariables.discoveryTask)
            {
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();

                // Module heading row: one cell spans all three columns. The cells are then
                // recreated because cell1 now belongs to the heading row.
                if (discoveryTask.module != moduleTitle)
                {
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(discoveryTask.module, HorizontalAlignmentType.Center, true));
                    cell1.GridSpan = 3;
                    Row moduleRow = new Row();
                    moduleRow.Add(cell1);
                    OfficeWordAPIUtil.AddRowToTable(table, moduleRow, 0);
                    cell1 = new Cell();
                    cell2 = new Cell();
                    cell3 = new Cell();
                }
                // Remembered after each task, so the next task with the same module adds no
                // heading row.
                moduleTitle = discoveryTask.module;

                if (discoveryTask.isPassed)
                    cell1.Add(OfficeWordAPIUtil.Check_Mark());
                else
                    cell1.Add(OfficeWordAPIUtil.X_Mark());
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(discoveryTask.task, HorizontalAlignmentType.Center, false));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(discoveryTask.description, HorizontalAlignmentType.Center, false));

                Row contentRow = new Row();
                contentRow.Add(cell1);
                contentRow.Add(cell2);
                contentRow.Add(cell3);

                OfficeWordAPIUtil.AddRowToTable(table, contentRow, 1);
                // Resizes the check and X marks across the table after each row, so rows added
                // earlier keep the size 28 as well.
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            }

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes an overall risk meter built from the highest current and previous scores of all
        /// modules. It then adds a two-column table with one meter image per module.
        /// </summary>
        private void DisplayRiskScore(WordDocument doc, NISTRiskReportVariables nistRiskReportVariables)
        {
            bool Hulk = OfficeWordAPIUtil.Risk_Meter;

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t21, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Returns the highest current score and, when any previous data exists, the highest
            // previous score. The meter draws one or two values accordingly.
            List<int> maxRiskScores = MaxRiskScore(nistRiskReportVariables.riskScore, nistRiskReportVariables);
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, maxRiskScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddParagraph(doc, "", HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            int[] colWidth = new int[] { 15, 85 };
            Table table = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerParagraph = new Paragraph[2];
            headerParagraph[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Issue Type"), HorizontalAlignmentType.Center, true);
            headerParagraph[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Risk Score"), HorizontalAlignmentType.Center, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerParagraph, colWidth, "", table);

            Paragraph[] contentParagraphs = new Paragraph[2];

            // One row per entry added by GetRiskScore, in the order Network, Security, NIST for
            // the modules present.
            foreach (RiskScoreStruct item in nistRiskReportVariables.riskScore)
            {
                if (nistRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    // In snapshot mode, a module whose name without spaces is "CyberLiability"
                    // gets no row.
                    if ((item.module.Replace(" ", "") + "RiskScore").Equals("CyberLiabilityRiskScore"))
                    {
                        continue;
                    }
                }

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();

                // Each module's meter is drawn from its own one or two scores and then scaled into
                // a 500 by 194 picture paragraph.
                Bitmap image = RiskMeterUtil.GetRiskMeterImage(item.riskScore, Hulk, OfficeWordAPIUtil.Risk_Meter2020);
                Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(image, 500, 194, HorizontalAlignmentType.Left);
                // The bitmap is released as soon as the paragraph has been built from it.
                image.Dispose();
                // Any module name containing "NIST" is shown under the label "NIST CSF".
                if (item.module.Contains("NIST"))
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph("NIST CSF", HorizontalAlignmentType.Center, true));
                else
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(item.module, HorizontalAlignmentType.Center, true));
                cell2.Add(paragraph);

                Row contentRow = new Row();
                contentRow.Add(cell1);
                contentRow.Add(cell2);

                // Bookmark name must equal the table-of-contents target, such as
                // "SecurityRiskScore" for module "Security".
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "RiskScore", doc, null);
                OfficeWordAPIUtil.AddRowToTable(table, contentRow, 1);
                OfficeWordAPIUtil.SetRowColor(contentRow, "white", "tabletext");
            }

            // The closing text is added only when at least one module produced an entry, counted
            // before any snapshot skips.
            if (nistRiskReportVariables.riskScore.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t29, HorizontalAlignmentType.Center);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Draws the consolidated issue chart built by IssueSum, an explanation of the weighted
        /// score, and then one chart per module from issueDictionary, each under a bookmark
        /// matching the table of contents.
        /// </summary>
        private void DisplayIssuesGraph(WordDocument doc, NISTRiskReportVariables nistRiskReportVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t30, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t31, HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(14, doc, nistRiskReportVariables.t30, HorizontalAlignmentType.Left, true);

            // Uses consolidatedIssue as set by IssueSum. This must run before
            // DisplayIssuesSummary, which replaces that field.
            doc.Body.Add(ChartQualityIssueSummary(nistRiskReportVariables.consolidatedIssue, "", nistRiskReportVariables));

            // The bold label and the formula text are two runs placed in one paragraph.
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S30", "Weighted Score: "), true);
            Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S31", "Risk Score x Number of Incidents = Total points: Total percent (%)"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            paragraph.Add(run);
            paragraph.Add(run2);
            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            foreach (IssuesStruct item in nistRiskReportVariables.issueDictionary)
            {
                if (nistRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    // In snapshot mode, the same CyberLiability module filter as in
                    // DisplayRiskScore applies to the graphs.
                    if ((item.module.Replace(" ", "") + "IssueGraph").Equals("CyberLiabilityIssueGraph"))
                    {
                        continue;
                    }
                }

                // The bookmark is placed before the heading so that the "NetworkIssueGraph"-style
                // link lands at the start of the module's chart.
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "IssueGraph", doc, null);
                if (item.module.Contains("NIST"))
                {
                    string heading = "NIST CSF " + IL8NHelper._getstring(category, "S32", "Issue Graph");
                    OfficeWordAPIUtil.AddParagraph(14, doc, heading, HorizontalAlignmentType.Left, true);
                }
                else
                {
                    string heading = item.module + " " + IL8NHelper._getstring(category, "S32", "Issue Graph");
                    OfficeWordAPIUtil.AddParagraph(14, doc, heading, HorizontalAlignmentType.Left, true);
                }
                doc.Body.Add(ChartQualityIssueSummary(item.issues, "", nistRiskReportVariables));
            }
        }

        /// <summary>
        /// Writes one legend table per module under a level-2 heading and a bookmark like
        /// "NISTIssueSummary". The table data is rebuilt for each module by GetIssueDetailDataSet.
        /// </summary>
        private void DisplayIssuesSummary(WordDocument doc, NISTRiskReportVariables nistRiskReportVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t39, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            foreach (IssuesStruct item in nistRiskReportVariables.issueDictionary)
            {
                if (nistRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((item.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                    {
                        continue;
                    }
                }
                if (item.module.Contains("NIST"))
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "NIST CSF Issue Summary", "Heading 2");
                else
                    OfficeWordAPIUtil.AddParagraphStyle(doc, item.module + " Issue Summary", "Heading 2");
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "IssueSummary", doc, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Overwrites the shared consolidatedIssue field with this module's issues. After
                // the loop it holds the last module's data, not the combined set.
                nistRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(item.module, nistRiskReportVariables);
                // The 3D flag is passed only when the chart quality is Transparent3D; the alpha
                // value comes from the same style.
                ChartsAndGraphs.IssueGraphLegendTable(nistRiskReportVariables.consolidatedIssue, doc, nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Converts the network assessment's discovery tasks into table rows labeled "Network". A
        /// task counts as passed when its discovered flag is set.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
        {
            List<DiscoveryTask> discoveryTasks = data.GetDiscoveryTasks(false);
            List<DiscoveryTasksStruct> result = new List<DiscoveryTasksStruct>();
            foreach (var discoveryTask in discoveryTasks)
            {
                DiscoveryTasksStruct struc = new DiscoveryTasksStruct();
                struc.module = "Network";
                struc.isPassed = discoveryTask.discovered;
                struc.task = discoveryTask.task;
                struc.description = discoveryTask.description;
                result.Add(struc);
            }
            return result;
        }

        /// <summary>
        /// Builds eight fixed security tasks in table order. Several share one source flag: both
        /// protocol tasks use testports, and the last three pass when the computer list is
        /// non-empty. wifiScans and openVasBuilder must be non-null because Count and HasScans are
        /// read from them.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, NISTRiskReportVariables nistRiskReportVariables)
        {
            List<DiscoveryTasksStruct> result = new List<DiscoveryTasksStruct>();
            DiscoveryTasksStruct struc1 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.testports, task = IL8NHelper._getstring(category, "S45", "Detect System Protocol Leakage"), description = IL8NHelper._getstring(category, "S46", "Detects outbound protocols that should not be allowed.") };
            DiscoveryTasksStruct struc2 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.testports, task = IL8NHelper._getstring(category, "S47", "Detect Unrestricted Protocols"), description = IL8NHelper._getstring(category, "S48", "Detects system controls for protocols that should be allowed but restricted.") };
            DiscoveryTasksStruct struc3 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.testurls, task = IL8NHelper._getstring(category, "S49", "Detect User Controls"), description = IL8NHelper._getstring(category, "S50", "Determines if controls are in place for user web browsing.") };
            DiscoveryTasksStruct struc4 = new DiscoveryTasksStruct() { module = "Security", isPassed = wifiScans.Count > 0, task = IL8NHelper._getstring(category, "S51", "Detect Wireless Access"), description = IL8NHelper._getstring(category, "S52", "Detects and determines if wireless networks are available and secured.") };
            DiscoveryTasksStruct struc5 = new DiscoveryTasksStruct() { module = "Security", isPassed = openVasBuilder.HasScans(), task = IL8NHelper._getstring(category, "S53", "External Security Vulnerabilities"), description = IL8NHelper._getstring(category, "S54", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.") };
            DiscoveryTasksStruct struc6 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = IL8NHelper._getstring(category, "S55", "Network Share Permissions"), description = IL8NHelper._getstring(category, "S56", "Documents access to file system shares.") };
            DiscoveryTasksStruct struc7 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = IL8NHelper._getstring(category, "S57", "Domain Security Policy"), description = IL8NHelper._getstring(category, "S58", "Documents domain computer and domain controller security policies.") };
            DiscoveryTasksStruct struc8 = new DiscoveryTasksStruct() { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = IL8NHelper._getstring(category, "S59", "Local Security Policy"), description = IL8NHelper._getstring(category, "S60", "Documents and assesses consistency of local security policies.") };
            result.Add(struc1);
            result.Add(struc2);
            result.Add(struc3);
            result.Add(struc4);
            result.Add(struc5);
            result.Add(struc6);
            result.Add(struc7);
            result.Add(struc8);
            return result;
        }

        /// <summary>
        /// Appends one RiskScoreStruct for the module. Index 0 holds the current score and index 1
        /// the previous one when both lists contain issues; an empty list adds no score. Both lists
        /// must be non-null because Count is read from each.
        /// </summary>
        private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, NISTRiskReportVariables nistRiskReportVariables)
        {
            List<int> riskScore = new List<int>();
            if (currentIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(currentIssues));
            if (previousIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(previousIssues));
            RiskScoreStruct struc = new RiskScoreStruct
            {
                module = moduleString,
                riskScore = riskScore,
            };

            nistRiskReportVariables.riskScore.Add(struc);

        }
        /// <summary>
        /// Groups a module's current issues, with previous issues for comparison, into a sorted
        /// dictionary and appends it to issueDictionary.
        /// </summary>
        private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, NISTRiskReportVariables nistRiskReportVariables)
        {
            // An empty previous list is turned into null, so GetIssueList receives null instead of
            // an empty comparison set.
            if (previousIssues.Count == 0)
            {
                previousIssues = null;
            }
            IssuesStruct struc = new IssuesStruct
            {
                module = moduleString,
                issues = IssueUtil.GetIssueList(currentIssues, previousIssues)
            };
            nistRiskReportVariables.issueDictionary.Add(struc);
        }

        /// <summary>
        /// Renders an issue dictionary as a bar-chart picture according to the style's chart
        /// quality. For any other quality value an empty paragraph is returned.
        /// </summary>
        private Paragraph ChartQualityIssueSummary(SortedDictionary<int, List<IssueObj>> issueDictionary, string graphText, NISTRiskReportVariables nistRiskReportVariables)
        {
            Paragraph paragraph = new Paragraph();
            if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bitmap2 = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, null);
                // Legacy charts keep their own height at a width of 640.
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2, 640, bitmap2.Height, HorizontalAlignmentType.Left);
                bitmap2.Dispose();
            }
            else if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bitmap2 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()));
                // The larger chart bitmap is placed at a width of 640 and a third of its pixel
                // height.
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2, 640, bitmap2.Height / 3, HorizontalAlignmentType.Left);
                bitmap2.Dispose();
            }
            else if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as Standard2D, except the chart is drawn with the 3D flag set to true.
                Bitmap bitmap2 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()));
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2, 640, bitmap2.Height / 3, HorizontalAlignmentType.Left);
                bitmap2.Dispose();
            }
            return paragraph;
        }

        /// <summary>
        /// Copies network counts, operating-system counts, computer details and the disk list into
        /// the variables object. "Unidentified OS" is the label passed for operating systems the
        /// data cannot identify.
        /// </summary>
        private void NetworkDepend(AssessmentData data, NISTRiskReportVariables nistRiskReportVariables)
        {
            SummaryInformation summaryInformation = data.GetSummaryInformation();

            nistRiskReportVariables._webServerCount = data.GetWebPortsCount();
            nistRiskReportVariables._printerCount = data.GetPrinterCount();
            nistRiskReportVariables._sqlServerCount = data.GetSqlServersCount();
            nistRiskReportVariables._mxRecordCount = data.GetMxRecordsCount();

            nistRiskReportVariables._osCounts = data.GetOperatingSystemCounts("Unidentified OS");
            nistRiskReportVariables._allComputers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            nistRiskReportVariables._diskList = DiskUtil.GetDiskList(data);
        }

        /// <summary>
        /// Stores the site-category restriction percentages and the policy-consistency result of
        /// the security assessment in the variables object.
        /// </summary>
        private void SecurityDepend(SecurityAssessment securityData, NISTRiskReportVariables nistRiskReportVariables)
        {
            nistRiskReportVariables._restrictionPcts = securityData.GetSiteCategoryRestrictionPcts();

            nistRiskReportVariables._policyConsistency = securityData.GetPolicyConsistency();
        }

        /// <summary>
        /// Reduces the per-module score pairs to one or two overall values. Example: Network [70,
        /// 50], Security [40], NIST [] gives newScore [70, 40] and oldScore [50], so the result is
        /// [70, 50] and hasPrevious is set. With no scores at all the result is [0]. If hasPrevious
        /// was already true with no previous scores, the result is [max, 0].
        /// </summary>
        private List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, NISTRiskReportVariables nistRiskReportVariables)
        {
            List<int> newScore = new List<int>();
            List<int> oldScore = new List<int>();
            foreach (RiskScoreStruct item in riskScore)
            {
                // Modules with no issues in either period contribute nothing.
                if (item.riskScore.Count < 1)
                {
                    continue;
                }
                else
                {
                    newScore.Add(item.riskScore.ElementAt(0));
                    if (item.riskScore.Count < 2)
                    {
                        continue;
                    }
                    oldScore.Add(item.riskScore.ElementAt(1));
                    // Any module with a previous score turns on comparison for the whole report,
                    // in addition to the flags set while loading data.
                    nistRiskReportVariables.hasPrevious = true;
                }
            }
            // A zero placeholder keeps Max from throwing on an empty list.
            if (newScore.Count == 0)
            {
                newScore.Add(0);
            }
            if (oldScore.Count == 0)
            {
                oldScore.Add(0);
            }

            List<int> reply = new List<int>();
            reply.Add(newScore.Max());

            // The previous maximum is returned only when comparison is on, so the meter draws a
            // second value only in that case.
            if (nistRiskReportVariables.hasPrevious)
                reply.Add(oldScore.Max());

            return reply;
        }

        /// <summary>
        /// Rebuilds the issue dictionary for one module by name. The previous list is passed
        /// whenever hasPrevious is set for the report as a whole, unlike GetIssuesStruct, which
        /// decides per module. Any module name other than the three cases returns an empty
        /// dictionary.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, NISTRiskReportVariables nistRiskReportVariables)
        {
            SortedDictionary<int, List<IssueObj>> reply = new SortedDictionary<int, List<IssueObj>>();
            switch (module)
            {
                case "Network":
                    reply = IssueUtil.GetIssueList(nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousNetworkIssueDetail : null);
                    break;
                case "Security":
                    reply = IssueUtil.GetIssueList(nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousSecurityIssueDetail : null);
                    break;
                case "NIST":
                    reply = IssueUtil.GetIssueList(nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousNISTIssueDetail : null);
                    break;
            }
            return reply;
        }

        /// <summary>
        /// Merges the current issue details of all three modules and, when hasPrevious is set, the
        /// previous ones too. The merged lists are grouped into one dictionary for the consolidated
        /// chart. Every list added must be non-null, since List.AddRange throws on null.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> IssueSum(NISTRiskReportVariables nistRiskReportVariables)
        {
            List<IssueDetail> curIssueDetailTemp = new List<IssueDetail>();

            curIssueDetailTemp.AddRange(nistRiskReportVariables.currentNetworkIssueDetail);
            curIssueDetailTemp.AddRange(nistRiskReportVariables.currentSecurityIssueDetail);
            curIssueDetailTemp.AddRange(nistRiskReportVariables.currentNISTIssueDetail);

            List<IssueDetail> preIssueDetailTemp = new List<IssueDetail>();
            // Without previous data, null is passed as the comparison set, matching how the
            // per-module helpers signal "no previous period".
            if (nistRiskReportVariables.hasPrevious)
            {
                preIssueDetailTemp.AddRange(nistRiskReportVariables.previousNetworkIssueDetail);
                preIssueDetailTemp.AddRange(nistRiskReportVariables.previousSecurityIssueDetail);
                preIssueDetailTemp.AddRange(nistRiskReportVariables.previousNISTIssueDetail);

                return IssueUtil.GetIssueList(curIssueDetailTemp, preIssueDetailTemp);
            }
            else
                return IssueUtil.GetIssueList(curIssueDetailTemp, null);
        }

    }

}
