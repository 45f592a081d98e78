/*
 * Builds a CMMC risk report as a Word document in memory and returns it as a byte array.
 * GenerateAssessmentDocumentBytes clears every previous-assessment input for the snapshot variant
 * and hands off to GenerateAssessmentDocument. That method gathers CMMC issue details for levels 1
 * to 3, regular and planned, with previous data gathered before current. It then writes the cover,
 * table of contents and numbered sections. A single CMMCRiskReportVariables instance carries the
 * shared state: TableOfContent fills the discovery task, risk score and issue lists that the later
 * Display methods read, and IssueSum must set consolidatedIssue before the issue graph is drawn.
 * Failures are logged, not thrown.
 */
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.CMMC
{
	/// <summary>
	/// Stateless apart from the category field, so each report run builds its own
	/// CMMCRiskReportVariables, which carries all per-run data between the private steps below.
	/// </summary>
	public class CMMCRiskAnalysis
	{
		public const string CMMC_RISK_REPORT_NAME = "CMMC Risk Report";
		/// <summary>
		/// One row of the discovery tasks table. Rows with the same module are grouped under one
		/// module heading row, and isPassed chooses between a check mark and an X mark.
		/// </summary>
		public struct DiscoveryTasksStruct
		{
			public string module;
			public bool isPassed;
			public string task;
			public string description;
		}

		/// <summary>
		/// Pairs a module name with the issue dictionary built by IssueUtil.GetIssueList. The
		/// module name is later used in GetIssueDetailDataSet to pick which issue lists to rebuild
		/// for the summary tables.
		/// </summary>
		public struct IssuesStruct
		{
			public string module;
			public SortedDictionary<int, List<IssueObj>> issues;
		}

		/// <summary>
		/// Holds up to four scores, in the order current, current planned, previous, previous
		/// planned. A score is added only when its issue list is non-empty, so the positions shift
		/// when a list is empty.
		/// </summary>
		public struct RiskScoreStruct
		{
			public string module;
			public List<int> riskScore;
		}
		/// <summary>
		/// Passed as the first argument to every IL8NHelper._getstring lookup and to
		/// CMMCRiskReportVariables, so localized strings for this report resolve under this key.
		/// </summary>
		public string category = "CMMCRiskReport";
		/// <summary>
		/// Public entry point. It returns the finished .docx as bytes. When
		/// forBrivolorSnapshotReport is true, all previous-assessment inputs are discarded before
		/// generation, so the report shows current data only.
		/// </summary>
		public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, string[] savedServices, bool forBrivolorSnapshotReport = false)
		{
			//the snapshot report doesn't use previous report data
			if (forBrivolorSnapshotReport)
			{
				// Setting these to null makes the HasPreviousNetworkScanData /
				// HasPreviousSecurityData / null checks in GenerateAssessmentDocument fail, so
				// hasPrevious stays false and no previous issue lists are gathered.
				previousNetworkScanData = null;
				previousSecurityDataSet = null;
				previousIssueExceptionWorksheet = null;
				previousWiFiScans = null;
				previousOpenVasBuilder = null;
				previousSurveys = null;
			}

			// The variables object holds every list, flag and localized string shared by the
			// section writers. It must be created per call so that runs do not share state.
			var cmmcRiskReportVariables = new CMMCRiskReportVariables(category);
			cmmcRiskReportVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

			// The document is saved into this stream only at the very end of a successful run. If
			// generation throws, the stream stays empty and an empty array is returned.
			MemoryStream ms = new MemoryStream();

			GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, cmmcRiskReportVariables);

			return ms.ToArray();
		}

		private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, MemoryStream ms, string[] savedServices, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			// The run date is set on both the passed style and the network data's own style, but
			// only the network data's style is kept for the rest of the report.
			reportStyle.SetRunDateAd(currentNetworkScanData, false);
			currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);
			cmmcRiskReportVariables._reportStyle = currentNetworkScanData.reportStyle;
			
			if (cmmcRiskReportVariables.isForSnapshotBrivolorReport)
			{
				// The snapshot variant replaces the report title. The title feeds the page
				// headers, the cover table and the table of contents heading, which all read
				// reportName after this point.
				cmmcRiskReportVariables.reportName = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S73", "CMMC Risk Update");
			}

			try
			{
				// The report is portrait-only. This flag and GetPortraitPageSize below must agree,
				// or the headers and cover would be laid out for a different orientation than the
				// page.
				cmmcRiskReportVariables._reportStyle.IsLandscape = false;
				cmmcRiskReportVariables._reportStyle.HeaderPadding = 80;
				var officeWordApi = new OfficeWordAPIUtil(theme);
				var chartsAndGraphsUtil = new ChartsAndGraphs(theme);

				// A single section carries the margins and page size for the whole body. The
				// styles and list style must exist before any paragraph references "Heading 1" or
				// list formatting.
				var doc = new Independentsoft.Office.Word.WordDocument();
				var pageMargins = OfficeWordAPIUtil.Margins;
				var section = new Independentsoft.Office.Word.Sections.Section();
				section.PageMargins = pageMargins;
				section.PageSize = cmmcRiskReportVariables._reportStyle.GetPortraitPageSize();
				doc.Body.Section = section;

				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				OfficeWordAPIUtil.CreateListStyle(doc);

				// Headers and footers use reportName and moduleName. The cover table then reads
				// ReportName as a two-line list of the assessment label followed by the report
				// name.
				cmmcRiskReportVariables._reportStyle.SetHeadersAndFooters(doc, cmmcRiskReportVariables.reportName, cmmcRiskReportVariables.moduleName);
				cmmcRiskReportVariables._reportStyle.ReportName = new List<string> { cmmcRiskReportVariables.reportAssessment, cmmcRiskReportVariables.reportName };
				cmmcRiskReportVariables._reportStyle.AddCoverTable(doc);
				// The page break after the cover keeps the table of contents on its own page.
				OfficeWordAPIUtil.AddPageBreak(doc);

				// These flags decide which discovery task groups TableOfContent adds: network rows
				// only when there is current network data, security rows only when there is
				// current security data.
				cmmcRiskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
				cmmcRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
				// hasCMMCData is assigned true here, so the CMMC issue gathering below and the
				// risk score and issue struct building in TableOfContent always run.
				cmmcRiskReportVariables.hasCMMCData = true;

				if (cmmcRiskReportVariables.hasCMMCData)
				{
					// Previous data is used only when all four sources are present: network scan,
					// security data, surveys and the OpenVAS builder. If any is missing, the
					// previous lists stay empty and hasPrevious stays false.
					if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData) && ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet) && previousSurveys != null && previousOpenVasBuilder != null)
					{
						// Level 1 is the only level call that also receives savedServices. For the
						// previous assessment, null is passed where the current calls pass a
						// previous issue list, because there is nothing older to compare against.
						// The false argument selects the non-planned result.
						var l1prev = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, savedServices, null, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
						var l2prev = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, null, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
						var l3prev = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, null, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
						// The same three level calls are repeated with true, and their results are
						// collected into the separate planned lists. This keeps not-implemented
						// and planned-to-be-implemented issues apart for the two summary sections.
						var l1prevPlanned = CmmcIssueUtil.GetIssueDetailsLevel1(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, savedServices, null, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
						var l2prevPlanned = CmmcIssueUtil.GetIssueDetailsLevel2(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, null, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
						var l3prevPlanned = CmmcIssueUtil.GetIssueDetailsLevel3(previousNetworkScanData, previousSecurityDataSet, previousWiFiScans,
							previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, cmmcRiskReportVariables.previousNetworkIssueDetail,
							cmmcRiskReportVariables.previousSecurityIssueDetail, null, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);

						// Levels are appended in order 1, 2, 3, so the combined previous list
						// holds level 1 issues first.
						cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(l1prev);
						cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(l2prev);
						cmmcRiskReportVariables.previousCMMCIssueDetail.AddRange(l3prev);

						cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(l1prevPlanned);
						cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(l2prevPlanned);
						cmmcRiskReportVariables.previousCMMCPlannedIssueDetail.AddRange(l3prevPlanned);
						// hasPrevious gates every later use of previous data: the second risk
						// meter value, and the previous lists passed to GetIssueList in IssueSum
						// and GetIssueDetailDataSet.
						cmmcRiskReportVariables.hasPrevious = true;
					}

					// The current level calls receive the already-filled previousCMMCIssueDetail,
					// which is why the previous block has to run first. Without previous data, an
					// empty list is passed instead.
					var l1current = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, savedServices, cmmcRiskReportVariables.previousCMMCIssueDetail, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
					var l2current = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
					var l3current = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, false, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
					// Current planned issues are paired with the previous planned list rather than
					// the previous regular list, so planned items are matched like with like.
					var currentPlannedl1 = CmmcIssueUtil.GetIssueDetailsLevel1(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, savedServices, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
					var currentPlannedl2 = CmmcIssueUtil.GetIssueDetailsLevel2(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);
					var currentPlannedl3 = CmmcIssueUtil.GetIssueDetailsLevel3(currentNetworkScanData, currentSecurityDataSet, currentWiFiScans, currentSurveys, currentIssueExceptionWorksheet,
						currentOpenVasBuilder, cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, true, cmmcRiskReportVariables.isForSnapshotBrivolorReport);


					cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(l1current);
					cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(l2current);
					cmmcRiskReportVariables.currentCMMCIssueDetail.AddRange(l3current);
					cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentPlannedl1);
					cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentPlannedl2);
					cmmcRiskReportVariables.currentCMMCPlannedIssueDetail.AddRange(currentPlannedl3);
				}
				// The maximum level derived from the current surveys only affects the table of
				// contents heading suffix.
				var maxlevel = CMMCAssessorChecklist.CalculateMaxLevel(currentSurveys);
				// TableOfContent does more than write links. It creates and fills discoveryTask,
				// riskScore and issueDictionary, which DisplayDiscoveryTasks, DisplayRiskScore and
				// the summaries read later, so it must run before them.
				TableOfContent(doc, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, cmmcRiskReportVariables, maxlevel, cmmcRiskReportVariables.reportName);
				OfficeWordAPIUtil.AddPageBreak(doc);

				// Section numbers start at 1 and increase once per section, in the same order
				// TableOfContent numbers its links. Reordering sections here requires the same
				// change there, or the numbers in the headings and the contents will disagree.
				int num = 1;

				DisplayOverview(doc, cmmcRiskReportVariables, num);
				num++;
				OfficeWordAPIUtil.AddPageBreak(doc);

				//consolidated issue summary must be called before risk score or else it will be null
				cmmcRiskReportVariables.consolidatedIssue = IssueSum(cmmcRiskReportVariables);
				DisplayDiscoveryTasks(doc, cmmcRiskReportVariables, num);
				num++;

				// DisplayRiskScore reads the riskScore list built in TableOfContent, while
				// DisplayIssuesGraph reads consolidatedIssue set just above. DisplayIssuesSummary
				// then overwrites consolidatedIssue per module, so the graph must come before the
				// summaries.
				DisplayRiskScore(doc, cmmcRiskReportVariables, num);
				num++;

				DisplayIssuesGraph(doc, cmmcRiskReportVariables, num);
				num++;

				DisplayIssuesSummary(doc, cmmcRiskReportVariables, num);
				num++;

				// The planned issue summary is left out of the snapshot variant, matching the
				// contents entry that TableOfContent also omits for it.
				if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
				{
					DisplayPlannedIssuesSummary(doc, cmmcRiskReportVariables, num);
				}

				// Trailing page breaks or empty lines added by the last section are removed so the
				// document does not end on a blank page.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
				doc.Save(ms);

			}
			catch (Exception e)
			{
				// The exception is logged and swallowed. The caller still gets a byte array, which
				// is empty when the failure happened before Save.
				ReportLogger.Log("Error generating document: " + e);
			}
		}

		//CMMC section - add table of contents
		private void TableOfContent(Independentsoft.Office.Word.WordDocument doc, AssessmentData networkData, SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, CMMCRiskReportVariables cmmcRiskReportVariables, int maxlevel, string reportName)
		{
			// Numbering runs 1 to 5, or 1 to 4 for the snapshot variant, in the same sequence
			// GenerateAssessmentDocument uses for its section headings.
			int num = 1;
			int subnum = 1;

			string rName = reportName;
			string level1 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S61", "Level 1");
			string level2 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S62", "Level 2");
			string level3 = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S63", "Level 3");

			// The level suffix is only added outside the snapshot variant. A maxlevel outside 1 to
			// 3 leaves the title unchanged. For example, reportName "CMMC Risk Report" with
			// maxlevel 2 becomes "CMMC Risk Report (Level 2)".
			if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
			{
				if (maxlevel == 1)
				{
					rName = reportName + " (" + level1 + ")";
				}
				else if (maxlevel == 2)
				{
					rName = reportName + " (" + level2 + ")";
				}
				else if (maxlevel == 3)
				{
					rName = reportName + " (" + level3 + ")";
				}
			}

			OfficeWordAPIUtil.AddParagraphStyle(doc, rName, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			// Each link's bookmark name must equal the name passed to AddBookmark in the matching
			// Display method. Here that is "Overview" in DisplayOverview.
			OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", cmmcRiskReportVariables.t22, num + " - ", doc);
			num = num + 1;

			// These lists are recreated on every call, so TableOfContent must run exactly once per
			// report before any section reads them.
			cmmcRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
			cmmcRiskReportVariables.riskScore = new List<RiskScoreStruct>();
			cmmcRiskReportVariables.riskScorePlanned = new List<RiskScoreStruct>();
			cmmcRiskReportVariables.issueDictionary = new List<IssuesStruct>();

			// Network tasks are added before security tasks. DisplayDiscoveryTasks relies on rows
			// of the same module being adjacent to emit a single heading row per module.
			if (cmmcRiskReportVariables.hasNetworkData)
				cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
			if (cmmcRiskReportVariables.hasSecurityData)
				cmmcRiskReportVariables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, cmmcRiskReportVariables));

			if (cmmcRiskReportVariables.hasCMMCData)
			{
				// The risk score gets all four CMMC lists. The issue struct gets only the regular
				// current and previous lists, and the planned lists are handled separately through
				// GetIssueDetailDataSet.
				GetRiskScore("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables.currentCMMCPlannedIssueDetail, cmmcRiskReportVariables.previousCMMCPlannedIssueDetail, cmmcRiskReportVariables);
				GetIssuesStruct("CMMC", cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.previousCMMCIssueDetail, cmmcRiskReportVariables);
			}
			

			// The remaining links follow the section order Discovery Tasks, Risk Score, Issue
			// Graph, Issue Summary, then Planned Issue Summary.
			OfficeWordAPIUtil.AddHyperlinkToBookmark("CMMCDiscoveryTasks", cmmcRiskReportVariables.t23, num + " - ", doc);
			num = num + 1;

			OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", cmmcRiskReportVariables.t21, num + " - ", doc);
			subnum = 1;
			num = num + 1;

			OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", cmmcRiskReportVariables.t30, num + " - ", doc);
			subnum = 1;
			num = num + 1;
			OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", cmmcRiskReportVariables.t39, num + " - ", doc);
			subnum = 1;
			num = num + 1;

			// The planned summary link is skipped for the snapshot variant, in step with the
			// section itself being skipped in GenerateAssessmentDocument.
			if (!cmmcRiskReportVariables.isForSnapshotBrivolorReport)
			{
				OfficeWordAPIUtil.AddHyperlinkToBookmark("PlannedIssueSummary", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S67", "Issue Summary for Controls that are Planned to be Implemented"), num + " - ", doc);
			}
		}
		//CMMC section - display overview
		private void DisplayOverview(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{

			// The heading number comes from the caller so it matches the contents entry. The
			// bookmark placed right after it is the target of the "Overview" hyperlink.
			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + cmmcRiskReportVariables.t22, "Heading 1");
			OfficeWordAPIUtil.AddBookmark("Overview", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// t5 and t6 are localized intro paragraphs held on the variables object. The two
			// further paragraphs are looked up directly under this report's category.
			OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t5, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t6, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
		}
		//CMMC section - dispay discovery tasks
		private void DisplayDiscoveryTasks(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{
			// Tracks the module of the previous row so that a heading row is inserted only when
			// the module changes.
			string moduleString = "";
			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + cmmcRiskReportVariables.t23, "Heading 1");
			OfficeWordAPIUtil.AddBookmark("CMMCDiscoveryTasks", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S24", "The following discovery tasks were performed."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Relative widths for the mark, task and description columns. The header row, built
			// with three cells, uses the same widths.
			int[] columnWidth = { 5, 35, 60 };

			var table = OfficeWordAPIUtil.BasicTable();
			var th = new Independentsoft.Office.Word.Paragraph[3];
			th[0] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false);
			th[1] = OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Task"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false);
			th[2] = OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "Description"), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false);
			OfficeWordAPIUtil.CreateHeaderRow(th, columnWidth, "", table);
			Independentsoft.Office.Word.Paragraph[] p = new Independentsoft.Office.Word.Paragraph[3];

			// The list is read in its stored order, network then security, as built in
			// TableOfContent.
			foreach (var dt in cmmcRiskReportVariables.discoveryTask)
			{
				Cell take = new Cell();
				Cell task = new Cell();
				Cell desc = new Cell();
				// On a module change, a single cell spanning all three columns is added as a
				// heading row. The cell variables are then replaced with fresh cells, because the
				// first cell now belongs to the heading row.
				if (dt.module != moduleString)
				{
					take.Add(OfficeWordAPIUtil.CreateParagraph(dt.module, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false));
					take.GridSpan = 3;
					Row moduleRow = new Row();
					moduleRow.Add(take);
					OfficeWordAPIUtil.AddRowToTable(table, moduleRow, 0);
					take = new Cell();
					task = new Cell();
					desc = new Cell();
				}

				moduleString = dt.module;

				// A passed task shows a check mark and any other task shows an X mark in the first
				// column.
				if (dt.isPassed)
					take.Add(OfficeWordAPIUtil.Check_Mark());
				else
					take.Add(OfficeWordAPIUtil.X_Mark());

				task.Add(OfficeWordAPIUtil.CreateParagraph(dt.task, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false));
				desc.Add(OfficeWordAPIUtil.CreateParagraph(dt.description, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false));
				Row TableRow = new Row();
				TableRow.Add(take);
				TableRow.Add(task);
				TableRow.Add(desc);
				OfficeWordAPIUtil.AddRowToTable(table, TableRow, 1);
				// The mark font size is applied to the whole table after each row is added, so
				// every mark, including the last row's, ends up at size 28.
				OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);

			}

			// The table is added to the body only after all rows are built. The page break then
			// starts the risk score section on a new page.
			doc.Body.Add(table);
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
		//CMMC section - display risk score
		private void DisplayRiskScore(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{
			bool large = OfficeWordAPIUtil.Risk_Meter;

			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + cmmcRiskReportVariables.t21, "Heading 1");
			OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(14, doc, cmmcRiskReportVariables.t21, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
			// MaxRiskScore reduces the per-module scores to one value, or two when previous data
			// exists. The meter image is drawn from that list.
			var riskScores = MaxRiskScore(cmmcRiskReportVariables.riskScore, cmmcRiskReportVariables);
			RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, riskScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

			OfficeWordAPIUtil.AddParagraph(doc, "", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t29, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			// The note is built from three runs so that only the risk score title in the middle is
			// bold.
			var noteRun1 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S71", "*Note: The "), false, false, false);
			var noteRun2 = OfficeWordAPIUtil.CreateRun(cmmcRiskReportVariables.t21 + " ", true, false, false);
			var noteRun3 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S69", "assignment is based on the issues identified for controls that are not implemented and for controls that are planned to be implemented."), false, false, false);

			var para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			para.Add(noteRun1);
			para.Add(noteRun2);
			para.Add(noteRun3);
			doc.Body.Add(para);

			OfficeWordAPIUtil.AddPageBreak(doc);

		}
		//CMMC section - display issues graph
		private void DisplayIssuesGraph(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{

			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + cmmcRiskReportVariables.t30, "Heading 1");
			OfficeWordAPIUtil.AddBookmark("IssueGraph", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			OfficeWordAPIUtil.AddParagraph(doc, cmmcRiskReportVariables.t31, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			OfficeWordAPIUtil.AddParagraph(14, doc, cmmcRiskReportVariables.t30, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);

			
			// consolidatedIssue here is still the value IssueSum set in
			// GenerateAssessmentDocument, which combines network, security, CMMC and planned CMMC
			// issues. The summary sections overwrite it afterward.
			doc.Body.Add(ChartQualityIssueSummary(cmmcRiskReportVariables.consolidatedIssue, "", cmmcRiskReportVariables));

			// Two runs make a centered legend line with a bold label, placed under the chart.
			var paraRun1 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "Weighted Score: "), true, false, false);
			var paraRun2 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			var para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
			para.Add(paraRun1);
			para.Add(paraRun2);
			doc.Body.Add(para);

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			// The same note pattern as the risk score section: a plain lead-in, a bold term, then
			// plain text.
			paraRun1 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S71", "*Note: The "), false, false, false);
			paraRun2 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S72", "Overall Issue Score "), true, false, false);
			var paraRun3 = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S70", "calculation is based on the issues identified for controls that are not implemented and for controls that are planned to be implemented."), false, false, false);

			para = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			para.Add(paraRun1);
			para.Add(paraRun2);
			para.Add(paraRun3);
			doc.Body.Add(para);
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
		//CMMC section - display issues summary
		private void DisplayIssuesSummary(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{

			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + cmmcRiskReportVariables.t39, "Heading 1");
			OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// One legend table is written per IssuesStruct entry, keyed by module name.
			foreach (var module in cmmcRiskReportVariables.issueDictionary)
			{
				if (cmmcRiskReportVariables.isForSnapshotBrivolorReport)
				{
					// For the snapshot variant, a module whose name without spaces is
					// "CyberLiability" is skipped. For example, "Cyber Liability" becomes
					// "CyberLiabilityIssueSummary" and matches.
					if ((module.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
					{
						continue;
					}
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				// The issue data is rebuilt from the module name rather than taken from
				// module.issues. For "CMMC" it uses the regular, non-planned lists because the
				// third argument is false.
				cmmcRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(module.module, cmmcRiskReportVariables, false);
				// The legend table is drawn in its 3D form only when the report style's chart
				// quality is Transparent3D. The style's alpha value is passed through
				// ChartSettings.
				ChartsAndGraphs.IssueGraphLegendTable(cmmcRiskReportVariables.consolidatedIssue, doc,
					cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()));
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			}
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
		//CMMC section - display planned issues summary
		private void DisplayPlannedIssuesSummary(Independentsoft.Office.Word.WordDocument doc, CMMCRiskReportVariables cmmcRiskReportVariables, int num)
		{

			// The heading text is the same localized string used for the contents link. The
			// bookmark name "PlannedIssueSummary" must match that link.
			OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S67", "Issue Summary for Controls that are Planned to be Implemented"), "Heading 1");
			OfficeWordAPIUtil.AddBookmark("PlannedIssueSummary", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S68", "The scores referenced below do impact the Risk Score and Issue Graph contained in the previous sections of this report. The purpose of the scores below are to assist in the prioritization of the planned control implementation."), Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			foreach (var module in cmmcRiskReportVariables.issueDictionary)
			{
				if (cmmcRiskReportVariables.isForSnapshotBrivolorReport)
				{
					if ((module.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
					{
						continue;
					}
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				// Passing true makes GetIssueDetailDataSet use the planned CMMC lists for the
				// "CMMC" module. Network and Security modules ignore the flag.
				cmmcRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(module.module, cmmcRiskReportVariables, true);
				ChartsAndGraphs.IssueGraphLegendTable(cmmcRiskReportVariables.consolidatedIssue, doc,
					cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()));
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			}
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
		//CMMC section - get discovery tasks for network
		private List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
		{
			// Each network discovery task becomes one row tagged "Network", with its discovered
			// flag used as the pass mark.
			var discovertTasks = data.GetDiscoveryTasks();
			var result = new List<DiscoveryTasksStruct>();
			foreach (var dt in discovertTasks)
			{
				DiscoveryTasksStruct s;
				s = new DiscoveryTasksStruct();
				s.module = "Network";
				s.isPassed = dt.discovered;
				s.task = dt.task;
				s.description = dt.description;
				result.Add(s);
			}
			return result;

		}
		//CMMC section - get discovery tasks for security
		private List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			// Always produces eight security rows in a fixed order. Only the pass marks depend on
			// the data.
			var result = new List<DiscoveryTasksStruct>();
			// The first two tasks both pass or fail together, because both read
			// securityData.testports.
			var Task1 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.testports, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S45", "Detect System Protocol Leakage"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Detects outbound protocols that should not be allowed.") };
			var Task2 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.testports, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S47", "Detect Unrestricted Protocols"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Detects system controls for protocols that should be allowed but restricted.") };
			var Task3 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.testurls, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Detect User Controls"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S50", "Determines if controls are in place for user web browsing.") };
			// Wireless access passes when at least one WiFi scan exists.
			var Task4 = new DiscoveryTasksStruct { module = "Security", isPassed = wifiScans.Count > 0, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S51", "Detect Wireless Access"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S52", "Detects and determines if wireless networks are available and secured.") };
			// External vulnerability scanning passes when the OpenVAS builder reports any scans.
			var Task5 = new DiscoveryTasksStruct { module = "Security", isPassed = openVasBuilder.HasScans(), task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S53", "External Security Vulnerabilities"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S54", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.") };
			// The last three tasks all pass when the security data lists at least one computer,
			// and all fail when it lists none.
			var Task6 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S55", "Network Share Permissions"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S56", "Documents access to file system shares.") };
			var Task7 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S57", "Domain Security Policy"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S58", "Documents domain computer and domain controller security policies.") };
			var Task8 = new DiscoveryTasksStruct { module = "Security", isPassed = securityData.ComputerList.Count > 0, task = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S59", "Local Security Policy"), description = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S60", "Documents and assesses consistency of local security policies.") };

			result.Add(Task1);
			result.Add(Task2);
			result.Add(Task3);
			result.Add(Task4);
			result.Add(Task5);
			result.Add(Task6);
			result.Add(Task7);
			result.Add(Task8);

			return result;
		}

		/// <summary>
		/// Adds one RiskScoreStruct for the module to riskScore. Scores are computed by
		/// Issue.CalculateRiskScore only for non-empty lists. For example, with current scoring 70,
		/// current planned empty, and previous scoring 50, the list is [70, 50].
		/// </summary>
		private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, List<IssueDetail> currentIssuesPlanned, List<IssueDetail> previousIssuesPlanned, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			var rs2 = new List<int>();
			if (currentIssues.Count > 0)
				rs2.Add(Issue.CalculateRiskScore(currentIssues));

			if (currentIssuesPlanned.Count > 0)
				rs2.Add(Issue.CalculateRiskScore(currentIssuesPlanned));

			if (previousIssues.Count > 0)
				rs2.Add(Issue.CalculateRiskScore(previousIssues));

			if (previousIssuesPlanned.Count > 0)
				rs2.Add(Issue.CalculateRiskScore(previousIssuesPlanned));
			RiskScoreStruct r = new RiskScoreStruct { module = moduleString, riskScore = rs2 };
			cmmcRiskReportVariables.riskScore.Add(r);
		}

		/// <summary>
		/// Builds the module's issue dictionary from current and previous issues and appends it to
		/// issueDictionary, which the summary sections iterate.
		/// </summary>
		private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			// An empty previous list is replaced with null, so GetIssueList receives null instead
			// of an empty list when there is no previous data.
			if (previousIssues.Count == 0)
			{
				previousIssues = null;
			}
			IssuesStruct i = new IssuesStruct { module = moduleString, issues = IssueUtil.GetIssueList(currentIssues, previousIssues) };
			cmmcRiskReportVariables.issueDictionary.Add(i);
		}

		/// <summary>
		/// Renders the issue bar graph as an image paragraph in the style's chart quality, scaled
		/// to 640 by 150. Any chart quality other than the three handled returns an empty
		/// paragraph.
		/// </summary>
		private Independentsoft.Office.Word.Paragraph ChartQualityIssueSummary(SortedDictionary<int, List<IssueObj>> issueDictionary,
	string graphText, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			Independentsoft.Office.Word.Paragraph chartParagraph = new Independentsoft.Office.Word.Paragraph();
			// Set when key 1 of the dictionary holds more than 100 entries. Each chart branch then
			// builds its settings with RemoveBlackLines enabled.
			bool blackLinesVersion = false;

			//with too many rows in too small a space some lines aren't filled in,
			//so check the number of rows and use the version with no black lines
			try
			{
				// Indexing a missing key throws KeyNotFoundException, and a null dictionary throws
				// too. The catch leaves blackLinesVersion false in both cases, so the normal chart
				// settings are used.
				if (issueDictionary[1].Count > 100)
					blackLinesVersion = true;
			}
			catch (Exception)
			{
				//prevent no row crash
			}

			// Legacy uses IssueBarGraph. Standard2D and Transparent3D both use
			// IssueBarGraphBigger, differing only in the boolean third argument.
			if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				if (blackLinesVersion)
				{
					var chartSettingsLegacy = new ExtraChartSettingsReportModernization(true);
					chartSettingsLegacy.RemoveBlackLines = true;
					var bitmapLegacy = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, chartSettingsLegacy);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmapLegacy, 640, 150);
					bitmapLegacy.Dispose();
				}
				else
				{
					var bitmapLegacy = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmapLegacy, 640, 150);
					bitmapLegacy.Dispose();
				}

			}
			else if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				// Each bitmap is disposed once it has been turned into a paragraph, so the
				// returned paragraph must not depend on the bitmap staying alive.
				if (blackLinesVersion)
				{
					var settings2D = new ExtraChartSettingsReportModernization(true);
					settings2D.RemoveBlackLines = true;
					var bitmap2D = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), settings2D);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2D, 640, 150);
					bitmap2D.Dispose();
				}
				else
				{
					var bitmap2D = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), null);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2D, 640, 150);
					bitmap2D.Dispose();
				}

			} else if (cmmcRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				if (blackLinesVersion)
				{
					var settings3D = new ExtraChartSettingsReportModernization(true);
					settings3D.RemoveBlackLines = true;
					var bitmap3D = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), settings3D);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap3D, 640, 150);
					bitmap3D.Dispose();
				}
				else
				{
					var bitmap3D = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(cmmcRiskReportVariables._reportStyle.GetAlphaValue()), null);
					chartParagraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap3D, 640, 150);
					bitmap3D.Dispose();
				}

			}

			// Returns the new empty paragraph created at the start when no chart-quality branch
			// matched.
			return chartParagraph;
		}



		/// <summary>
		/// Collects position 0 of every module's score list into one list and position 1 into
		/// another, then takes the maximum of each. Empty collections count as 0. For example,
		/// modules with [70, 40] and [55] give score1 = [70, 55] and score2 = [40], so the result
		/// is [70], or [70, 40] when hasPrevious is true.
		/// </summary>
		private List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			var score1 = new List<int>();
			var score2 = new List<int>();
			foreach (var r in riskScore)
			{
				// A module with no scores contributes nothing. A module with a single score
				// contributes only to the first list.
				if (r.riskScore.Count < 1)
					continue;
				score1.Add(r.riskScore.ElementAt(0));
				if (r.riskScore.Count < 2)
					continue;
				score2.Add(r.riskScore.ElementAt(1));
			}
			// The 0 default keeps Max from throwing on an empty list when no module had any
			// issues.
			if (score1.Count == 0)
				score1.Add(0);
			if (score2.Count == 0)
				score2.Add(0);

			var result = new List<int>();
			result.Add(score1.Max());
			// The second value is added only when previous data was gathered, so the risk meter
			// receives one or two values.
			if (cmmcRiskReportVariables.hasPrevious)
				result.Add(score2.Max());

			return result;
		}

		/// <summary>
		/// Rebuilds an issue dictionary for a module name. Previous lists are included only when
		/// hasPrevious is true. An unrecognized module name returns an empty dictionary.
		/// </summary>
		private SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, CMMCRiskReportVariables cmmcRiskReportVariables, bool planned = false)
		{
			var result = new SortedDictionary<int, List<IssueObj>>();
			// Only "Network", "Security" and "CMMC" are matched. The planned flag matters only in
			// the "CMMC" case.
			switch (module)
			{
				case "Network":
					result = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentNetworkIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousNetworkIssueDetail : null);
					break;
				case "Security":
					result = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentSecurityIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousSecurityIssueDetail : null);
					break;
				case "CMMC":
					if (planned)
						result = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentCMMCPlannedIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousCMMCPlannedIssueDetail : null);
					else
						result = IssueUtil.GetIssueList(cmmcRiskReportVariables.currentCMMCIssueDetail, cmmcRiskReportVariables.hasPrevious ? cmmcRiskReportVariables.previousCMMCIssueDetail : null);
					break;
			}
			return result;
		}



		/// <summary>
		/// Merges network, security, CMMC and planned CMMC issues into one current list, and
		/// likewise one previous list when hasPrevious is true. The merged dictionary feeds the
		/// overall issue graph.
		/// </summary>
		private SortedDictionary<int, List<IssueObj>> IssueSum(CMMCRiskReportVariables cmmcRiskReportVariables)
		{
			var allCurrentIssues = new List<IssueDetail>();
			allCurrentIssues.AddRange(cmmcRiskReportVariables.currentNetworkIssueDetail);
			allCurrentIssues.AddRange(cmmcRiskReportVariables.currentSecurityIssueDetail);
			allCurrentIssues.AddRange(cmmcRiskReportVariables.currentCMMCIssueDetail);
			allCurrentIssues.AddRange(cmmcRiskReportVariables.currentCMMCPlannedIssueDetail);
			var allPreviousIssues = new List<IssueDetail>();
			// Without previous data, null rather than an empty list is passed to GetIssueList,
			// matching how GetIssuesStruct and GetIssueDetailDataSet signal no previous data.
			if (cmmcRiskReportVariables.hasPrevious)
			{
				allPreviousIssues.AddRange(cmmcRiskReportVariables.previousNetworkIssueDetail);
				allPreviousIssues.AddRange(cmmcRiskReportVariables.previousSecurityIssueDetail);
				allPreviousIssues.AddRange(cmmcRiskReportVariables.previousCMMCIssueDetail);
				allPreviousIssues.AddRange(cmmcRiskReportVariables.previousCMMCPlannedIssueDetail);
				return IssueUtil.GetIssueList(allCurrentIssues, allPreviousIssues);
			}
			else
				return IssueUtil.GetIssueList(allCurrentIssues, null);
		}



	}
}
