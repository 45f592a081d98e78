/*
 * Builds the network client risk report as a Word document: it gathers issue, asset, user,
 * storage, aging and speed-test data from an AssessmentData object and writes the report to a
 * stream. GenerateAssessmentDocument is the driver. It fixes the thread culture, precomputes asset
 * counts, builds the issue lists and writes a title page and a table of contents. It then calls
 * one section method per section that the custom report template includes, in a fixed order. Every
 * method shares one NetworkClientRiskReportVariables instance, which holds the report style, the
 * cached counts, the template and the id of the last included section. The table of contents is
 * written before any section, so its inclusion checks must stay in step with the checks that
 * decide whether each section is emitted.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Reports;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using DiscoveryTask = NetworkAssessment.SQLite.Data.DiscoveryTask;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	/// <summary>
	/// Static report builder. Every section method takes the shared WordDocument and the per-run
	/// variables object and appends its content to the end of the document body, so the order of
	/// calls sets the order of the sections.
	/// </summary>
	public class NetworkClientRiskReport
	{
		/// <summary>
		/// IL8N category passed to every IL8NHelper._getstring lookup in this class. The S-numbered
		/// keys are resolved within this category, with the English text as the fallback.
		/// </summary>
		public const string category = "ReportSummary";
		/// <summary>
		/// Shared static profiler for the whole class. Most methods bracket their work with
		/// Trace("Start") and Trace("End"), although early returns in DiskCapacityCharts and
		/// AddSpeedtestGauges leave some runs without an End trace.
		/// </summary>
		public static global::Utility.Profiling.ProfilerLogger Profiler = new global::Utility.Profiling.ProfilerLogger(false, @"C:\temp\NetworkClientRiskReportProfileLog.txt");

		/// <summary>
		/// Per-run state handed to every section method. A fresh instance is created for each
		/// document, so cached counts and the completion flag never leak from one report into
		/// another when the bytes entry point is used.
		/// </summary>
		public class NetworkClientRiskReportVariables
		{
			/// <summary>
			/// Style used by all section methods for chart quality, alpha value and layout.
			/// GenerateAssessmentDocument assigns it before any section runs.
			/// </summary>
			public IReportStyle _reportStyle;
			public int _inactiveUsers;
			public int _inactiveComputers;
			/// <summary>
			/// Asset counts filled once by SetAssetSummary_Data. The Total Discovered Assets
			/// section and its table-of-contents entry both use these four counts to decide whether
			/// that section appears.
			/// </summary>
			public int _webServerCount;
			public int _printerCount;
			public int _sqlServerCount;
			public int _mxRecordCount;
			/// <summary>
			/// Operating-system support counts filled by SetAssetSummary_Data only when the Active
			/// Computers section is included; otherwise they stay at zero. AssetSummary_ActiveOSes
			/// charts them.
			/// </summary>
			public int _osSupportedCount;
			public int _osExtendedSupportCount;
			public int _osNotSupportedCount;
			public int _osUnknown;
			/// <summary>
			/// Custom template that decides which sections are included and supplies custom titles
			/// and texts. A null value is passed straight to the CustomReportHelperNA calls.
			/// </summary>
			public CustomReportTemplate customReportTemplate = null;
			/// <summary>
			/// Guard that makes SetAssetSummary_Data run its data queries only once per variables
			/// instance, even though it is called both from the driver and from
			/// AssetSummary_TotalDiscoveredAssets.
			/// </summary>
			public bool SetAssetSummary_DataCompleted = false;
			/// <summary>
			/// Set by AssetSummary_TotalDiscoveredAssets to report whether that section produced
			/// any content. It is returned to the caller, which uses it to decide whether to add a
			/// page break.
			/// </summary>
			public bool displaySection = true;
			/// <summary>
			/// Id of the last section the template includes. Each section adds a trailing page
			/// break only when it is not this section, so the document does not end on an empty
			/// page.
			/// </summary>
			public string lastIncludedSectionId = "";
		}

		/// <summary>
		/// Generate Assessment document bytes.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
			IReportStyle reportStyle,
			AssessmentData data,
			bool makeReadOnly,
			Survey.Model.Survey survey,
			List<IssueDetail> surveyIssues,
			Survey.Model.Survey issueExceptionWorksheet,
			AssessmentData oldData,
			Survey.Model.Survey oldSurvey,
			List<IssueDetail> oldSurveyIssues,
			Survey.Model.Survey oldIssueExceptionWorksheet,
			string[] savedServices,
			Issue.ReportParameterCollection reportParameterCollection,
			string reportName = "Risk Report",
			bool isBaseline = false,
            CustomReportTemplate passedCustomReportTemplate = null
            )
		{
			// Wraps GenerateAssessmentDocument so that it writes to an in-memory stream and
			// returns the bytes. If generation fails before the save, the error is logged inside
			// the callee and the returned array is empty, not an exception.
			Profiler.Trace("Start");
			// A new variables object per call keeps the cached asset counts and the
			// SetAssetSummary_DataCompleted flag from a previous report out of this run. The
			// custom template is the only field seeded from the arguments.
			NetworkClientRiskReportVariables nrv = new NetworkClientRiskReportVariables();
			nrv.customReportTemplate = passedCustomReportTemplate;
			MemoryStream ms = new MemoryStream();
			GenerateAssessmentDocument(theme, reportStyle, ms, data, makeReadOnly, survey, surveyIssues, issueExceptionWorksheet, oldData, oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, nrv, reportName, isBaseline);
			Profiler.Trace("End");
			// ToArray copies the whole stream contents regardless of the stream's current position
			// after Save.
			return ms.ToArray();
		}

		/// <summary>
		/// Generates a Network Assessment document
		/// </summary>
		/// <param name="reportStyle">IReportStyle that defines the report style</param>
		/// <param name="outStream">Stream to write the document to</param>
		/// <param name="data">AssessmentData object</param>
		public static void GenerateAssessmentDocument(ReportTheme theme,IReportStyle reportStyle,
			Stream outStream,
			AssessmentData data,
			bool makeReadOnly,
			Survey.Model.Survey survey,
			List<IssueDetail> surveyIssues,
			Survey.Model.Survey issueExceptionWorksheet,
			AssessmentData oldData,
			Survey.Model.Survey oldSurvey,
			List<IssueDetail> oldSurveyIssues,
			Survey.Model.Survey oldIssueExceptionWorksheet,
			string[] savedServices,
			Issue.ReportParameterCollection reportParameterCollection,
            NetworkClientRiskReportVariables networkClientRiskReportVariables,
			string reportName = "Risk Report",
			bool isBaseline = false)
		{
			// Main driver. The order matters. Run dates and service detection are prepared outside
			// the try, so failures there propagate to the caller. Inside the try the culture is
			// switched, counts are cached, the title page, issues and table of contents are built,
			// and then each included section is appended before a single save.
			Profiler.Trace("Start");
			// Captured before anything changes so that the culture can be restored at the end,
			// whether generation succeeds or is caught by the handler below.
			CultureInfo defaultCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// Run dates are set on both the passed style and the style carried by the data object,
			// because later code reads from each of them.
			reportStyle.SetRunDateAd(data, false);
			data.reportStyle.SetRunDateAd(data, false);

			networkClientRiskReportVariables._reportStyle = reportStyle;
			Issue.LogIssueOutput("BuildDetectByServiceList start " + DateTime.Now.ToString() + "\n");
			// Runs before the try block, so an exception here reaches the caller with the thread
			// culture still unchanged.
			data.BuildDetectByServiceList(savedServices);
			Issue.LogIssueOutput("BuildDetectByServiceList done " + DateTime.Now.ToString() + "\n");
			try
			{
				long start = DateTime.Now.Ticks;
				// The report culture comes from the data, with en-US as the fallback for a null or
				// empty value. It affects formatting and also the float.Parse of speed strings in
				// AddSpeedtestGauges. An unknown culture name throws and lands in the catch below,
				// so nothing is saved.
				if (string.IsNullOrEmpty(data.culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
				// Must run before TableOfContent, which reads the cached MX, web, printer and SQL
				// counts to decide whether to list Total Discovered Assets. Without this call
				// those counts would still be zero when the table is built.
				SetAssetSummary_Data(data, networkClientRiskReportVariables);

#region Generate Document
				//We can't use landscape here because charts which fit at 7.5 inches
				//overlap the column at 8 inches.  IE actually fits at 8 inches.
				networkClientRiskReportVariables._reportStyle.IsLandscape = false;
				//useable height 10.5 landscape
				//10 portrait
				networkClientRiskReportVariables._reportStyle.HeaderPadding = 80;

				OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs cag = new ChartsAndGraphs(theme);


				#region Document Creation
				// A single portrait section is used for the whole document. Its page size comes
				// from the style, which has just been forced to portrait.
				WordDocument wordDocument = new WordDocument();
				PageMargins margins = OfficeWordAPIUtil.Margins;
				Section section = new Section();
				section.PageMargins = margins;
				section.PageSize = networkClientRiskReportVariables._reportStyle.GetPortraitPageSize();

				wordDocument.Body.Section = section;
				wordDocument.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

				// Localized defaults are used for any reportName other than the two handled below;
				// only those two names let the custom template override the header and cover
				// texts.
				string headerPrefixText = IL8NHelper._getstring(category, "S1", "Risk Report");
				string headerSuffixText = IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT");

				string titlePageTitle = IL8NHelper._getstring(category, "S1", "Risk Report");
				string titlePageSuffixText = IL8NHelper._getstring(category, "S3", "Network Assessment");
				
				// For example, reportName "Baseline Risk Report" with no custom header title gives
				// the header prefix from key S177. Any other name, such as "Quarterly", keeps the
				// S1 defaults set above.
				if (reportName == "Risk Report")
				{
					headerPrefixText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S1", "Risk Report"));
					headerSuffixText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

					titlePageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S1", "Risk Report"));
					titlePageSuffixText =CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));
				}
				else if (reportName == "Baseline Risk Report")
				{
					headerPrefixText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category, "S177", "Baseline Risk Report"));

					headerSuffixText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

					titlePageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category, "S177", "Baseline Risk Report"));
					titlePageSuffixText = CustomReportHelperNA.GetCustomOrOriginalSectionText(networkClientRiskReportVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category, "S3", "Network Assessment"));
				}

				networkClientRiskReportVariables._reportStyle.SetHeadersAndFooters(wordDocument, headerPrefixText, headerSuffixText);
				// The cover table takes a two-item list with the assessment text first and the
				// title second.
				networkClientRiskReportVariables._reportStyle.ReportName = new List<string>() { titlePageSuffixText, titlePageTitle };
				networkClientRiskReportVariables._reportStyle.AddCoverTable(wordDocument);

				OfficeWordAPIUtil.AddPageBreak(wordDocument);

                // Read once here, before the first section runs, because every page-break decision
                // below compares against it.
                networkClientRiskReportVariables.lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(networkClientRiskReportVariables.customReportTemplate);
                #endregion
                
                // The previous-period issues are computed without a prior list, passing null as
                // the third argument, and then extended with the old survey issues. The result
                // stays null when there is no oldData.
                List<IssueDetail> oldIssueList = null;
				if (oldData != null)
				{
					oldIssueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(
                        oldData, 
                        oldIssueExceptionWorksheet, 
                        null, 
                        savedServices, 
                        reportParameterCollection);
					if (oldSurveyIssues != null)
					{
						oldIssueList.AddRange(oldSurveyIssues);
					}
					Issue.LogIssueOutput("oldIssueList done " + DateTime.Now.ToString() + "\n");
				}

				// The current issue list receives the old list as its comparison input, so it must
				// be built after oldIssueList. Survey issues are appended afterwards.
				List<IssueDetail> issueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(
                    data,
                    issueExceptionWorksheet,
                    oldIssueList,
                    savedServices,
                    reportParameterCollection);
				if (surveyIssues != null)
				{
					issueList.AddRange(surveyIssues);
					Issue.LogIssueOutput("IssueList done " + DateTime.Now.ToString() + "\n");
				}
				//extra verbiage for issue summary section if they are determined to have issues carried over from
				//last year's baseline
				if (isBaseline && oldIssueList != null)
				{
					// Only for baseline reports that have old data: adjusts the current list
					// against the previous one before the Risk Score and Issue Summary sections
					// use it.
					IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
					Issue.LogIssueOutput("AdjustNewIssuesToBaseline done " + DateTime.Now.ToString() + "\n");
				}

				#region Calculations
				// Computed once here for the table-of-contents entry and for the Storage section
				// gate. DiskCapacityCharts rebuilds its own list.
				System.Collections.Generic.List<DiskUtil.myDisk> diskList = DiskUtil.GetDiskList(data);
				Issue.LogIssueOutput("GetDiskList done " + DateTime.Now.ToString() + "\n");

				#endregion
				#region Table of Contents

				// The table of contents is written before the sections it links to. Each entry
				// targets a bookmark that a section adds later, so the bookmark names on both
				// sides must stay identical.
				TableOfContent(wordDocument, survey, data, diskList, networkClientRiskReportVariables);
				Issue.LogIssueOutput("TableOfContent done " + DateTime.Now.ToString() + "\n");
				OfficeWordAPIUtil.AddPageBreak(wordDocument);
				#endregion

				// Each block below follows the same pattern. It asks the template whether the
				// section is included, adds the bookmark anchor if the section adds it here,
				// writes the section, and adds a page break unless this is the last included
				// section.
				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate,"Discovery Tasks"))
                {
					//Anchor
					OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", wordDocument,null,null);

					DiscoveryTasks(wordDocument, data, networkClientRiskReportVariables);
					Issue.LogIssueOutput("DiscoveryTasks done " + DateTime.Now.ToString() + "\n");
				}

				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Risk Score"))
				{
					//Anchor
					OfficeWordAPIUtil.AddBookmark("RiskScore", wordDocument, null, null);
					RiskScore(wordDocument, issueList, oldIssueList, networkClientRiskReportVariables);

					// Skipping the page break for the last included section avoids a blank final
					// page; for example, a template that ends with Risk Score gets no break after
					// the risk meter.
					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Risk Score"))
						OfficeWordAPIUtil.AddPageBreak(wordDocument);

					Issue.LogIssueOutput("RiskScore done " + DateTime.Now.ToString() + "\n");

				}

				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Issue Summary"))
				{
					//Anchor
					OfficeWordAPIUtil.AddBookmark("IssueSummary", wordDocument, null, null);
					IssueSummary(wordDocument, issueList, oldIssueList, isBaseline, networkClientRiskReportVariables);

					// Trailing page breaks or newlines left by the issue legend are cleared before
					// the conditional break, so at most one break follows this section.
					OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);


					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Issue Summary"))
						OfficeWordAPIUtil.AddPageBreak(wordDocument);
					Issue.LogIssueOutput("IssueSummary done " + DateTime.Now.ToString() + "\n");

				}


                

                // The title and text are read even when no survey exists. The heading, anchor and
                // table are written only when the survey has at least one key point; the
                // table-of-contents entry uses the same condition.
                if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "IT SWOT Summary"))
                {
					string titleSWOT = "";
					string contentSWOT = "";

					CustomReportHelperNA.GetSectionTitleAndText(networkClientRiskReportVariables.customReportTemplate,
						ref titleSWOT,
						ref contentSWOT, "IT SWOT Summary",
						IL8NHelper._getstring(category, "S4", "IT SWOT Summary"), ""
						);

					//if we don't have a survey we don't have a swot summary.
					if (survey != null && SurveyHelper.GetKeyPoints(survey).Count > 0)
					{
						//Anchor
						OfficeWordAPIUtil.AddBookmark("ITSWOTSummary", wordDocument, null, null);
						OfficeWordAPIUtil.AddParagraphStyle(wordDocument, titleSWOT, "Heading 1");
						OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);
						OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(wordDocument, contentSWOT);
						SwotDocx.AddSwotTable(wordDocument, survey);

						if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("IT SWOT Summary"))
							OfficeWordAPIUtil.AddPageBreak(wordDocument);
					}
					Issue.LogIssueOutput("SWOT done " + DateTime.Now.ToString() + "\n");
				}

				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Internet Speed Test Results"))
				{
					// Any exception while building the gauges is swallowed, for example a speed
					// string whose first token float.Parse cannot read in the current culture. The
					// remaining sections are still generated.
					try
					{
						List<Ndt> servers = data.GetNdtServer();
						if (!string.IsNullOrEmpty(data.downloadSpeed))
						{
							AddSpeedtestGauges(wordDocument, data, networkClientRiskReportVariables);
							OfficeWordAPIUtil.AddEmptyParagraph(wordDocument,2);



							Issue.LogIssueOutput("AddSpeedtestGauges done " + DateTime.Now.ToString() + "\n");
						}
					}
					catch (Exception)
					{
					}
				}

				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Total Discovered Assets"))
                {
					// The page break and the log line are added only when the method reports that
					// it wrote content, that is when at least one of the MX, web, printer or SQL
					// counts is nonzero.
					if (AssetSummary_TotalDiscoveredAssets(wordDocument, data, networkClientRiskReportVariables))
                    {
						if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Total Discovered Assets"))
							OfficeWordAPIUtil.AddPageBreak(wordDocument);

						Issue.LogIssueOutput("AssetSummary_TotalDiscoveredAssets done " + DateTime.Now.ToString() + "\n");
					}
                }
				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Active Computers"))
				{
					AssetSummary_ActiveComputers(wordDocument, data, networkClientRiskReportVariables);
					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Active Computers"))
						OfficeWordAPIUtil.AddPageBreak(wordDocument);

					Issue.LogIssueOutput("AssetSummary_ActiveComputers done " + DateTime.Now.ToString() + "\n");
				}
				// All Computers and Inactive Computers share one method, which checks each
				// inclusion itself. It is called when either section is included.
				bool an = CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: All Computers");
				bool inactiveComp = CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Inactive Computers");
				if (an || inactiveComp)
				{
					AssetSummary_AllInactiveComputers(wordDocument, data, networkClientRiskReportVariables);

					// No break is added if either of the two sections handled by that method is
					// the last included one.
					if (
						(
						!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: All Computers")
						&& !networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Inactive Computers"))
						)
						OfficeWordAPIUtil.AddPageBreak(wordDocument);


					Issue.LogIssueOutput("AssetSummary_AllInactiveComputers done " + DateTime.Now.ToString() + "\n");
				}

				// The Users section also appends the security group chart. SecurityGroup compares
				// against the "Asset Summary: Users" id for its own page break.
				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Users"))
				{

					AssetSummary_Users(wordDocument, data, networkClientRiskReportVariables);

					Issue.LogIssueOutput("AssetSummary_Users done " + DateTime.Now.ToString() + "\n");


					SecurityGroup(wordDocument, data, networkClientRiskReportVariables);

					Issue.LogIssueOutput("SecurityGroup done " + DateTime.Now.ToString() + "\n");
				}
				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Storage"))
				{
					// The disk list computed above gates the whole section, matching the
					// table-of-contents condition; an empty list produces no heading and no break.
					if (diskList.Count != 0)
					{
						OfficeWordAPIUtil.AddEmptyParagraph(wordDocument);

						DiskCapacityCharts(wordDocument, data, networkClientRiskReportVariables);
						Issue.LogIssueOutput("DiskCapacityCharts done " + DateTime.Now.ToString() + "\n");

						if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Storage"))
							OfficeWordAPIUtil.AddPageBreak(wordDocument);
					}
				}

				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Server Aging"))
				{
					ServerAgingCharts(wordDocument, data, networkClientRiskReportVariables);
					Issue.LogIssueOutput("ServerAgingCharts done " + DateTime.Now.ToString() + "\n");


					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Server Aging"))
						OfficeWordAPIUtil.AddPageBreak(wordDocument);
				}

				// The final section in the fixed order. It adds no page break of its own; the trim
				// below handles whatever trails.
				if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Workstation Aging"))
				{
					WorkstationAgingCharts(wordDocument, data, networkClientRiskReportVariables);
					Issue.LogIssueOutput("WorkstationAgingCharts done " + DateTime.Now.ToString() + "\n");

				}

				// Removes trailing page breaks or newlines left by whichever section was last, so
				// the document does not end with an empty page.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);

				#region save Document
				// The only write to the output stream. An exception raised earlier skips it, and
				// the stream stays empty.
				wordDocument.Save(outStream);
				Issue.LogIssueOutput("SAVING doc done " + DateTime.Now.ToString() + "\n");
				#endregion
#endregion
			}
			catch (Exception ex)
			{
				// Failures are logged and not rethrown, so callers cannot tell a failed run apart
				// from a successful one except by the empty output.
				Profiler.Trace("Exception" + ex.Message);
				ReportLogger.Log("Error generating document: " + ex.ToString());

			}
			// Runs after both the success path and the catch, restoring the thread culture
			// captured at the start.
			System.Threading.Thread.CurrentThread.CurrentCulture = defaultCulture;
			Profiler.Trace("End");

		}

		/// <summary>
		/// TOC
		/// </summary>
		/// <param name="doc"></param>
		public static void TableOfContent(WordDocument doc,
			Survey.Model.Survey survey,
			AssessmentData data,
			System.Collections.Generic.List<NetworkAssessment.Reports.Util.DiskUtil.myDisk> diskList,
            NetworkClientRiskReportVariables networkClientRiskReportVariables
			)
		{
			// Writes numbered hyperlinks to section bookmarks. Each entry repeats the gate the
			// matching section uses, so a section that produces nothing does not get a dangling
			// entry.
			Profiler.Trace("Start");
			// Incremented only when an entry is written, so numbers stay contiguous. For example,
			// with Discovery Tasks and Issue Summary included but Risk Score excluded, the entries
			// are "1 - " and "2 - ".
			int sectionNumber = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Discovery Tasks"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Discovery Tasks", IL8NHelper._getstring(category, "S5", "Discovery Tasks"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Risk Score"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Risk Score", IL8NHelper._getstring(category, "S46", "Risk Score"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Issue Summary"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Issue Summary", IL8NHelper._getstring(category, "S54", "Issue Summary"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "IT SWOT Summary"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "IT SWOT Summary", IL8NHelper._getstring(category, "S4", "IT SWOT Summary"));
				// Same condition as the SWOT block in the driver: a survey with at least one key
				// point.
				if (survey != null && SurveyHelper.GetKeyPoints(survey).Count > 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("SWOTSummary", title, sectionNumber.ToString() + " - ", doc);
					sectionNumber++;
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Internet Speed Test Results"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Internet Speed Test Results", IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"));
				List<Ndt> servers = data.GetNdtServer();
				// Only the download speed is checked here. AddSpeedtestGauges also returns early
				// when the upload speed is empty.
				if (!string.IsNullOrEmpty(data.downloadSpeed))
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("SpeedTest", title, sectionNumber.ToString() + " - ", doc);
					sectionNumber++;
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Total Discovered Assets"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Total Discovered Assets", IL8NHelper._getstring(category, "S57", "Asset Summary: Total Discovered Assets"));
				// Mirrors AssetSummary_TotalDiscoveredAssets: the entry appears only when one of
				// the four cached counts is nonzero, so it depends on SetAssetSummary_Data having
				// run first.
				if (networkClientRiskReportVariables._mxRecordCount != 0 || networkClientRiskReportVariables._webServerCount != 0 || networkClientRiskReportVariables._printerCount != 0 || networkClientRiskReportVariables._sqlServerCount != 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Total Discovered Assets"), title, sectionNumber.ToString() + " - ", doc);
					sectionNumber++;
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Active Computers"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Active Computers", IL8NHelper._getstring(category, "S101", "Asset Summary: Active Computers"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Active Computers"), title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: All Computers"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: All Computers", IL8NHelper._getstring(category, "S103", "Asset Summary: All Computers"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: All Computers"), title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Inactive Computers"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Inactive Computers", IL8NHelper._getstring(category, "S105", "Asset Summary: Inactive Computers"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Inactive Computers"), title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Users"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Users", IL8NHelper._getstring(category, "S65", "Asset Summary: Users"));
				// Matches AssetSummary_Users, which writes nothing when there are no enabled
				// users.
				if (data.GetEnabledUsersCount() != 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Users"), title, sectionNumber.ToString() + " - ", doc);
					sectionNumber++;
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Storage"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Storage", IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"));
				// Uses the disk list passed in by the driver, the same list that gates the Storage
				// section.
				if (diskList.Count != 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("Asset Summary: Storage"), title, sectionNumber.ToString() + " - ", doc);
					sectionNumber++;
				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Server Aging"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Server Aging", IL8NHelper._getstring(category, "S75", "Server Aging"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("ServerAging", title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Workstation Aging"))
			{
				string title = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(networkClientRiskReportVariables.customReportTemplate, "Workstation Aging", IL8NHelper._getstring(category, "S78", "Workstation Aging"));
				OfficeWordAPIUtil.AddHyperlinkToBookmark("WorkstationAging", title, sectionNumber.ToString() + " - ", doc);
				sectionNumber++;
			}
			Profiler.Trace("End");
		}

		/// <summary>
		/// Discovery Tasks
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void DiscoveryTasks(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables)
		{
			// Writes the heading, intro text and a three-column table of discovery tasks, then a
			// page break unless this is the last included section.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Discovery Tasks",
				IL8NHelper._getstring(category, "S5", "Discovery Tasks"),
				IL8NHelper._getstring(category, "S6", "The following discovery tasks were performed:")
				);
			OfficeWordAPIUtil.AddParagraphStyle(doc, titleText, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Relative widths for the mark, task and description columns; together they sum to
			// 100.
			int[] columnWidths = new int[] { 5, 35, 60 };
			Table table = OfficeWordAPIUtil.BasicTable();
			Paragraph[] headers = new Paragraph[3];
			headers[0] = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
			headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S107", "Task"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
			headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S108", "Description"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
			OfficeWordAPIUtil.CreateHeaderRow(headers, columnWidths, "", table);

			// One row per task returned by the data; an empty list leaves only the header row.
			List<DiscoveryTask> tasks = data.GetDiscoveryTasks(false, null, false);
			foreach (DiscoveryTask task in tasks)
			{
				Cell markCell = new Cell();
				Cell taskCell = new Cell();
				Cell descriptionCell = new Cell();
				if (task.discovered)
					markCell.Add(OfficeWordAPIUtil.Check_Mark());
				else
					markCell.Add(OfficeWordAPIUtil.X_Mark());
				taskCell.Add(OfficeWordAPIUtil.CreateParagraph(task.task, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
				descriptionCell.Add(OfficeWordAPIUtil.CreateParagraph(task.description, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
				Row row = new Row();
				row.Add(markCell);
				row.Add(taskCell);
				row.Add(descriptionCell);
				OfficeWordAPIUtil.AddRowToTable(table, row, 1);
				// The mark colour is applied after the row has been added to the table, choosing
				// the checkmark or xmark colour from the same discovered flag that picked the
				// symbol.
				if (task.discovered)
					OfficeWordAPIUtil.SetCellTextColor(markCell, "checkmark");
				else
					OfficeWordAPIUtil.SetCellTextColor(markCell, "xmark");
			}
			OfficeWordAPIUtil.TableTextSize(table);
			// Enlarges the check and X glyphs in every row to size 28 after the general table text
			// size has been applied, so the general sizing does not override it.
			OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
			OfficeWordAPIUtil.TableAlignment(table);
			doc.Body.Add(table);

			if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Discovery Tasks"))
				OfficeWordAPIUtil.AddPageBreak(doc);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Risk Score
		/// </summary>
		/// <param name="doc"></param>
		public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, NetworkClientRiskReportVariables networkClientRiskReportVariables)
		{
			// Writes the heading and text, then a risk meter drawn from one or two scores, and a
			// warning paragraph only when the current score is above zero.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Risk Score",
				IL8NHelper._getstring(category, "S46", "Risk Score"),
				IL8NHelper._getstring(category, "S47", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8NHelper._getstring(category, "S138", "The score is risk associated with the highest risk issue.")
				);
			OfficeWordAPIUtil.AddParagraphStyle(doc, titleText, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// The default text states that the score follows the highest-risk issue.
			// Issue.CalculateRiskScore turns the list into a value the text places between 0 and
			// 100.
			int riskScore = Issue.CalculateRiskScore(issueList);
			List<int> scores = new List<int>();
			string riskText = "";
			// A zero current score leaves riskText empty and omits the score from the list; the
			// empty paragraph is still added below.
			if (riskScore > 0)
			{
				riskText = IL8NHelper._getstring(category, "S98", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + " ";
				scores.Add(riskScore);
			}
			// The previous score is added whenever old issues exist. With current 72 and old 55
			// the list is [72, 55]; with current 0 and old 55 it is [55].
			if (oldIssueList != null)
			{
				int oldRiskScore = Issue.CalculateRiskScore(oldIssueList);
				scores.Add(oldRiskScore);
			}
			RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, riskText, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Issue Summary
		/// </summary>
		/// <param name="doc"></param>
		public static void IssueSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline, NetworkClientRiskReportVariables networkClientRiskReportVariables)
		{
			// Writes the issue summary heading and text, a bar graph of issues in the style's
			// chart quality, the score-formula line and a legend table.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";
			string defaultText = IL8NHelper._getstring(category, "S55", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
			// The baseline sentence is appended only to the default text; a custom section text
			// from the template takes its place.
			if (isBaseline && oldIssueList != null)
				defaultText += " Baseline reports do not include new issues that may have arisen since the previous scan.";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Issue Summary",
				IL8NHelper._getstring(category, "S54", "Issue Summary"),
				defaultText
				);
			OfficeWordAPIUtil.AddParagraphStyle(doc, titleText, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			int riskScore = Issue.CalculateRiskScore(issueList);
			// Groups the current issues, with the old list for comparison, into a sorted
			// dictionary keyed by integer. Both the bar graph and the legend table are built from
			// it.
			SortedDictionary<int, List<IssueObj>> issues = IssueUtil.GetIssueList(issueList, oldIssueList);

			// Exactly one of three chart variants is drawn. A chart quality outside Legacy,
			// Standard2D and Transparent3D adds no chart, but the formula line and legend are
			// still written.
			if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
			{
				Bitmap bitmap = ChartsAndGraphs.IssueBarGraph(issues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap bitmap = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				// Scaled to a width of 640 and one third of the bitmap height; a 1200-pixel-tall
				// bitmap is placed 400 high.
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap bitmap = ChartsAndGraphs.IssueBarGraphBigger(issues, IL8NHelper._getstring(category, "S97", "Overall Issue Score"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// One left-aligned paragraph of two runs: the bold label "Overall Issue Score: "
			// followed by the plain formula description.
			Run scoreLabelRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S97", "Overall Issue Score") + ": ", true, false, false);
			Run scoreFormulaRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S110", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
			Paragraph scoreParagraph = OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
			scoreParagraph.Add(scoreLabelRun);
			scoreParagraph.Add(scoreFormulaRun);
			doc.Body.Add(scoreParagraph);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// The legend uses 3D styling only for Transparent3D and the same alpha setting as the
			// chart.
			ChartsAndGraphs.IssueGraphLegendTable(issues, doc, networkClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
			Profiler.Trace("End");
		}

        public static void AssetSummary_ActiveOSes(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables)
        {
            // Bar chart of the four OS support counts cached by SetAssetSummary_Data. It is called
            // only from AssetSummary_ActiveComputers, whose inclusion is the same condition that
            // fills those counts.
            Profiler.Trace("Start");
            // A SortedDictionary orders the bars by localized label, not by insertion order, and
            // Add throws if two translated labels are equal.
            SortedDictionary<string, int> chartData2 = new SortedDictionary<string, int>();
            chartData2.Add(IL8NHelper._getstring(category, "S112", "Supported"), networkClientRiskReportVariables._osSupportedCount);
            chartData2.Add(IL8NHelper._getstring(category, "S113", "Extended Support"), networkClientRiskReportVariables._osExtendedSupportCount);
            chartData2.Add(IL8NHelper._getstring(category, "S114", "Unsupported"), networkClientRiskReportVariables._osNotSupportedCount);
            chartData2.Add(IL8NHelper._getstring(category, "S115", "Unknown"), networkClientRiskReportVariables._osUnknown);
            if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bitmap = ChartsAndGraphs.BarChart(chartData2, IL8NHelper._getstring(category, "S64", "Operating System Support"), "", IL8NHelper._getstring(category, "S134", "Number of computers"), new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData2, IL8NHelper._getstring(category, "S64", "Operating System Support"), "", IL8NHelper._getstring(category, "S134", "Number of computers"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData2, IL8NHelper._getstring(category, "S64", "Operating System Support"), "", IL8NHelper._getstring(category, "S134", "Number of computers"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }

            Profiler.Trace("End");
        }

		public static void AssetSummary_ActiveComputers(WordDocument doc,
			AssessmentData data,
            NetworkClientRiskReportVariables networkClientRiskReportVariables,
            Func<string, string> headingFormatter = null)
        {
			// Starts on a new page with a heading and anchors. If any operating systems are known,
			// it adds a pie chart and legend of active computers by OS, followed by the OS support
			// chart.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";

			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Asset Summary: Active Computers",
				IL8NHelper._getstring(category, "S101", "Asset Summary: Active Computers"),
				IL8NHelper._getstring(category, "S102", "Active Computers are defined as computers that were either actively responding at the time of the scan or have checked in with Active Directory or Microsoft Entra ID within the past 30 days.")
				);
			// Callers can rewrite the heading, for example to add a prefix. The driver passes no
			// formatter, so the template title is used unchanged.
			if (headingFormatter != null)
			{
				titleText = headingFormatter(titleText);
			}

			// Trailing breaks are cleared first because the heading below carries its own page
			// break; otherwise the previous section's break and this one would stack into a blank
			// page.
			OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

			OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");


            //Anchor
            OfficeWordAPIUtil.AddBookmark("AssetComputers", doc,null,null);
            // Two anchors are added: a fixed name and the id derived from the section name, which
            // is the id TableOfContent links to.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Active Computers"), doc, null,null);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);



			// The counts for all computers only gate the chart. The chart itself uses the active
			// counts filled by the next call; the inactive counts are filled as well but are not
			// used in this method.
			SortedDictionary<string,int> computers = data.GetOperatingSystemCounts("Unidentified OS");
			if (computers.Count > 0)
			{
				SortedDictionary<string, int> computers2 = new SortedDictionary<string, int>();
				SortedDictionary<string, int> noncomputers2 = new SortedDictionary<string,int>();
				data.GetOperatingSystemCountsForActiveAndInactive(ref computers2, ref noncomputers2, "Unidentified OS");


				Dictionary<string, int> chartData = new Dictionary<string, int>();
				chartData = computers2.ToDictionary(x => x.Key, x => x.Value);
				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					// The subtitle shows the sum of all values; for example {"Windows 10": 40,
					// "Windows 11": 12} gives "Total (52)".
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(chartData, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")");
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S62", "Active Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				ChartsAndGraphs.PieChartLegendTable(chartData, doc, IL8NHelper._getstring(category, "S111", "Operating System"), networkClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				AssetSummary_ActiveOSes(doc, data, networkClientRiskReportVariables);

			}
			Profiler.Trace("End");
		}

        public static void SetAssetSummary_Data(AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables)
        {
            // Caches the MX, web, printer and SQL counts, plus the OS support counts when Active
            // Computers is included. The flag makes repeat calls on the same variables object
            // return without querying again.
            Profiler.Trace("Start");
            if(networkClientRiskReportVariables.SetAssetSummary_DataCompleted == false)
            {
                Issue.LogIssueOutput("SetAssetSummary_Data start " + DateTime.Now.ToString() + "\n");
                networkClientRiskReportVariables._webServerCount = data.GetWebPortsCount();
                Issue.LogIssueOutput("GetWebPortsCount done " + DateTime.Now.ToString() + "\n");
                networkClientRiskReportVariables._printerCount = data.GetPrinterCount();
                Issue.LogIssueOutput("GetPrinterCount done " + DateTime.Now.ToString() + "\n");
                networkClientRiskReportVariables._sqlServerCount = data.GetSqlServersCount();
                Issue.LogIssueOutput("GetSqlServersCount done " + DateTime.Now.ToString() + "\n");
                networkClientRiskReportVariables._mxRecordCount = data.GetMxRecordsCount();
                Issue.LogIssueOutput("GetMxRecordsCount done " + DateTime.Now.ToString() + "\n");

                // The OS support query runs only when Active Computers is included, the only
                // section that charts these counts. The "done" log line is written only on this
                // branch.
                bool tf = CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Active Computers");
                if (tf)
                {
                    //As far as I can tell this is only used in AssetSummary_ActiveOSes
                    data.GetOsSupportedCounts(ref networkClientRiskReportVariables._osSupportedCount, ref networkClientRiskReportVariables._osExtendedSupportCount, ref networkClientRiskReportVariables._osNotSupportedCount, ref networkClientRiskReportVariables._osUnknown);
                    Issue.LogIssueOutput("GetOsSupportedCounts done " + DateTime.Now.ToString() + "\n");

                    Issue.LogIssueOutput("SetAssetSummary_Data done " + DateTime.Now.ToString() + "\n");

                }
                // Set even when the OS branch is skipped, so a later call never fills the OS
                // counts for this run.
                networkClientRiskReportVariables.SetAssetSummary_DataCompleted = true;
            }
            Profiler.Trace("End");

        }

        public static bool AssetSummary_TotalDiscoveredAssets(WordDocument doc,
			AssessmentData data,
            NetworkClientRiskReportVariables networkClientRiskReportVariables,
            Func<string, string> headingFormatter = null)
		{
			// Adds the asset bar chart only when at least one of the MX, web, printer or SQL
			// counts is nonzero, and returns whether it did so. With all four at zero nothing is
			// written, even if computers exist.
			Profiler.Trace("Start");
            string titleText = "";
			string sectionContent = "";
            CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Asset Summary: Total Discovered Assets",
				IL8NHelper._getstring(category, "S57", "Asset Summary: Total Discovered Assets"),
				""
				);
            if (headingFormatter != null)
            {
				titleText = headingFormatter(titleText);
			}
            // Makes the method usable on its own. When the driver has already called it on the
            // same variables object, this call does nothing.
            SetAssetSummary_Data(data, networkClientRiskReportVariables);

            // Reset to false on each call, so a true value from an earlier call does not carry
            // over when the counts are now all zero.
            networkClientRiskReportVariables.displaySection = false;

            if (networkClientRiskReportVariables._mxRecordCount != 0 || networkClientRiskReportVariables._webServerCount != 0 || networkClientRiskReportVariables._printerCount != 0 || networkClientRiskReportVariables._sqlServerCount != 0)
            {
				networkClientRiskReportVariables.displaySection = true;
				//only execute this title page section if section is visible
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);


				OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

				//Anchor
				OfficeWordAPIUtil.AddBookmark("AssetSummary", doc, null, null);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Total Discovered Assets"), doc, null, null);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

				OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

				int macos_cnt = data.GetComputersMacOsCount();
				int linux_cnt = data.GetComputersLinuxCount();
				int comp_cnt = data.GetComputerCount();
				// Windows is whatever remains after Mac and Linux; 50 computers with 5 Mac and 3
				// Linux gives 42.
				int windows_cnt = comp_cnt - macos_cnt - linux_cnt;

				// Sorted by localized label, so the bars appear in alphabetical order of their
				// names, not in the order added below.
				SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();

				chartData.Add(IL8NHelper._getstring(category, "S116", "Computers"), comp_cnt);
				chartData.Add(IL8NHelper._getstring(category, "S117", "Windows"), windows_cnt);
				chartData.Add(IL8NHelper._getstring(category, "S118", "Mac OS"), macos_cnt);
				chartData.Add(IL8NHelper._getstring(category, "S119", "Linux"), linux_cnt);
				chartData.Add(IL8NHelper._getstring(category, "S120", "MX Records"), networkClientRiskReportVariables._mxRecordCount);
				chartData.Add(IL8NHelper._getstring(category, "S121", "MS SQL Servers"), networkClientRiskReportVariables._sqlServerCount);
				chartData.Add(IL8NHelper._getstring(category, "S122", "Web Servers"), networkClientRiskReportVariables._webServerCount);
				chartData.Add(IL8NHelper._getstring(category, "S123", "Printers"), networkClientRiskReportVariables._printerCount);
				chartData.Add(IL8NHelper._getstring(category, "S124", "Exchange Servers"), data.GetExchangeServerCount());

				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChart(chartData, "", "", IL8NHelper._getstring(category, "S58", "Number of assets"), new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S58", "Number of assets"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 325, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S58", "Number of assets"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 325, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
			}
			Profiler.Trace("End");
			// The caller uses this value to decide whether to add a page break and a log line
			// after the section.
			return (networkClientRiskReportVariables.displaySection);

		}

        public static void AssetSummary_AllInactiveComputers(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables, Func<string, string> headingFormatter = null)
		{
			// Handles two sections in one call, each checked separately against the template. All
			// Computers starts on a new page; Inactive Computers follows with a plain heading.
			Profiler.Trace("Start");

			// All Computers pie chart of every computer's OS; it includes machines that are no
			// longer active.
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: All Computers"))
			{
                string titleText = "";
				string sectionContent = "";
				CustomReportHelperNA.GetSectionTitleAndText(
					networkClientRiskReportVariables.customReportTemplate,
					ref titleText,
					ref sectionContent, "Asset Summary: All Computers",
					IL8NHelper._getstring(category, "S103", "Asset Summary: All Computers"),
					IL8NHelper._getstring(category, "S104", "The list of all computers includes computers that may no longer be active but have entries in Active Directory (in a domain environment) or Microsoft Entra ID.")
					);
				if (headingFormatter != null)
				{
					titleText = headingFormatter(titleText);
				}
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
				OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

				//Anchor
				OfficeWordAPIUtil.AddBookmark("AssetAllComputer", doc, null, null);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: All Computers"), doc, null,null);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				SortedDictionary<string, int> computers = data.GetOperatingSystemCounts("Unidentified OS");

				Dictionary<string, int> chartData = new Dictionary<string, int>();
				chartData = computers.ToDictionary(x => x.Key, x => x.Value);

				// Without OS counts only the heading and text appear, and no trailing page break
				// is added for this part.
				if (computers.Count > 0)
				{

					if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
					{
						Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(chartData, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")");
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}
					else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
					{
						Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}
					else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
					{
						Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S61", "Total Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					ChartsAndGraphs.PieChartLegendTable(chartData, doc, IL8NHelper._getstring(category, "S111", "Operating System"), networkClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					// The page break belongs to the All Computers part, so when Inactive Computers
					// is also included it begins on the next page.
					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: All Computers"))
						OfficeWordAPIUtil.AddPageBreak(doc);

				}
			}
			if (CustomReportHelperNA.IncludeSection(networkClientRiskReportVariables.customReportTemplate, "Asset Summary: Inactive Computers"))
			{
				string titleText = "";
				string sectionContent = "";

				CustomReportHelperNA.GetSectionTitleAndText(
	networkClientRiskReportVariables.customReportTemplate,
	ref titleText,
	ref sectionContent, "Asset Summary: Inactive Computers",
	IL8NHelper._getstring(category, "S105", "Asset Summary: Inactive Computers"),
	IL8NHelper._getstring(category, "S106", "Inactive computers are computers that could not be scanned or have not checked into Active Directory or Microsoft Entra ID in the past 30 days.")
	);
				if (headingFormatter != null)
				{
					titleText = headingFormatter(titleText);
				}
				// A plain heading without a built-in break. It relies on the break added after the
				// All Computers chart, or on whatever precedes it when All Computers is excluded.
				OfficeWordAPIUtil.AddParagraphStyle(doc, titleText, "Heading 1");


				//Anchor
				OfficeWordAPIUtil.AddBookmark("AssetInactiveComputer", doc, null, null);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Inactive Computers"), doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, sectionContent, Independentsoft.Office.Word.HorizontalAlignmentType.Center);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


				SortedDictionary<string, int> activeCounts = new SortedDictionary<string, int>();
				SortedDictionary<string, int> inactiveCounts = new SortedDictionary<string, int>();
				// Fills both dictionaries, but only the inactive counts are charted here. Unlike
				// the All Computers part there is no count check, so the chart and legend are
				// built even from an empty dictionary.
				data.GetOperatingSystemCountsForActiveAndInactive(ref activeCounts, ref inactiveCounts, "Unidentified OS");


				Dictionary<string, int> chartData = new Dictionary<string, int>();
				chartData = inactiveCounts.ToDictionary(x => x.Key, x => x.Value);
				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(chartData, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")");
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(chartData, IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System"), IL8NHelper._getstring(category, "S132", "Total") + " (" + chartData.Values.Sum().ToString() + ")", true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}

				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				ChartsAndGraphs.PieChartLegendTable(chartData, doc, IL8NHelper._getstring(category, "S111", "Operating System"), networkClientRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
			}
			Profiler.Trace("End");
		}

		/// <summary>
		/// Users
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void AssetSummary_Users(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables, Func<string, string> headingFormatter = null)
		{
			// Writes two pie charts, recent versus stale logins among enabled users and enabled
			// versus disabled users, but only when at least one enabled user exists.
			Profiler.Trace("Start");
			if (data.GetEnabledUsersCount() != 0)
			{
				string titleText = "";
				string sectionContent = "";
				CustomReportHelperNA.GetSectionTitleAndText(
					networkClientRiskReportVariables.customReportTemplate,
					ref titleText,
					ref sectionContent, "Asset Summary: Users",
					IL8NHelper._getstring(category, "S65", "Asset Summary: Users"),""
					);
				if (headingFormatter != null)
                {
					titleText = headingFormatter(titleText);
				}
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);


				OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

				//Anchor
				OfficeWordAPIUtil.AddBookmark("AssetUser", doc, null, null);
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Users"), doc, null,null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

				int totalUsers;
				Dictionary<string, int> chartData;
				totalUsers = data.GetEnabledUsersCount();
				int totalDisabled = data.GetDisabledUsersCount();

				int totalActiveUsers = data.GetEnabledUsersWithinThirtyDaysCount();
				// Stale users are enabled users without a login in the past 30 days; 120 enabled
				// with 95 recent logins gives 25.
				int totalInactiveUsers = totalUsers - data.GetEnabledUsersWithinThirtyDaysCount();

				// The counts are built into the labels, for example "Last Login within 30 days -
				// 95 ", so the legend shows the numbers alongside the slices.
				string[] labels1 = new string[] { IL8NHelper._getstring(category, "S125", "Last Login within 30 days") + " - " + totalActiveUsers.ToString() + " ", IL8NHelper._getstring(category, "S126", "Last Login older than 30 days") + " - " + totalInactiveUsers.ToString() + " " };
				double[] seriesData1 = new double[] { totalActiveUsers, totalInactiveUsers };
				//dictionary doesn't guarantee order, but apparently it happens to work anyway.
				chartData = new Dictionary<string, int>();
				for (int i = 0; i < labels1.Length; i++) chartData.Add(labels1[i], (int)seriesData1[i]);

				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChart(chartData, IL8NHelper._getstring(category, "S136", "Users Logged in"));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartBigger(chartData, IL8NHelper._getstring(category, "S136", "Users Logged in"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 250, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartBigger(chartData, IL8NHelper._getstring(category, "S136", "Users Logged in"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 250, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


				// Second chart: enabled against disabled accounts, labelled with their counts the
				// same way.
				string[] labels = new string[] { IL8NHelper._getstring(category, "S68", "Enabled Users") + " - " + totalUsers.ToString() + " ", IL8NHelper._getstring(category, "S127", "Disabled Users") + " - " + totalDisabled.ToString() + " " };
				double[] seriesData = new double[] { totalUsers, totalDisabled };
				Dictionary<string, int> chartData2 = new Dictionary<string, int>();
				for (int i = 0; i < labels.Length; i++) chartData2.Add(labels[i], (int)seriesData[i]);


				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChart(chartData2, IL8NHelper._getstring(category, "S70", "Total Users"));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartBigger(chartData2, IL8NHelper._getstring(category, "S70", "Total Users"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 250, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.PieChartBigger(chartData2, IL8NHelper._getstring(category, "S70", "Total Users"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 250, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				}

				// The page break comes after the user charts, before the security group chart that
				// the driver adds next.
				if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Users"))
					OfficeWordAPIUtil.AddPageBreak(doc);

			}
			Profiler.Trace("End");
		}

		/// <summary>
		/// Security Group
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void SecurityGroup(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables)
		{
			// Bar chart of security group member counts. The three admin-related groups go first,
			// then the largest other groups, up to eight bars.
			Profiler.Trace("Start");
			// Fixed size of eight matches the cut-off in the loop below, which stops once eight
			// entries are filled.
			string[] adgroups = new string[8];
			double[] adgroupi = new double[8];

			//first try to get only groups from computers that are being scanned
			System.Collections.Generic.Dictionary<string, int> ADGroups = new System.Collections.Generic.Dictionary<string, int>();
			// Groups with the same name in different domains are merged by summing their member
			// counts; "Domain Users" with 30 and 20 members gives 50.
			foreach (SqlDomain domain in data.GetDomains())
			{
				foreach (Group g in data.GetGroupsForDomainForRiskReport(domain.id))
				{
					if (ADGroups.ContainsKey(g.Name))
						ADGroups[g.Name] += g.Members.Count;
					else
						ADGroups.Add(g.Name, g.Members.Count);
				}
			}

			// Any exception while building or drawing the chart is swallowed. With no groups at
			// all nothing is added, not even the page break.
			try
			{
				if (ADGroups.Count > 0)
				{
					int index = 0;
					// Administrators, Domain Admins and Domain Users take the first slots in this
					// fixed order whenever they exist.
					if (ADGroups.ContainsKey("Administrators"))
					{
						adgroups[index] = "Administrators";
						adgroupi[index++] = (double)ADGroups["Administrators"];
					}
					if (ADGroups.ContainsKey("Domain Admins"))
					{
						adgroups[index] = "Domain Admins";
						adgroupi[index++] = (double)ADGroups["Domain Admins"];
					}
					if (ADGroups.ContainsKey("Domain Users"))
					{
						adgroups[index] = "Domain Users";
						adgroupi[index++] = (double)ADGroups["Domain Users"];
					}

					// The remaining groups are taken in descending member count, and the three
					// already placed are skipped, so none appears twice.
					System.Linq.IOrderedEnumerable<string> sortedADGroupsList = ADGroups.Keys.OrderByDescending(k => ADGroups[k]);
					foreach (string s in sortedADGroupsList)
					{
						if (s == "Administrators" || s == "Domain Admins" || s == "Domain Users") continue;

						adgroups[index] = s;
						adgroupi[index++] = (double)ADGroups[s];
						// Stops after the eighth entry. With all three admin groups present that
						// leaves five other groups, which matches the chart subtitle.
						if (index > 7) break;
					}

					// Rebuilding into a SortedDictionary orders the bars alphabetically by group
					// name, so the selection order above decides which groups appear but not
					// where.
					SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();
					for (int i = 0; i < index; i++) chartData.Add(adgroups[i], (int)adgroupi[i]);

					if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
					{
						Bitmap bitmap = ChartsAndGraphs.BarChart(chartData, IL8NHelper._getstring(category, "S74", "Security Group Distribution"), IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}
					else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
					{
						Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, IL8NHelper._getstring(category, "S74", "Security Group Distribution"), IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 330, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}
					else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
					{
						Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, IL8NHelper._getstring(category, "S74", "Security Group Distribution"), IL8NHelper._getstring(category, "S96", "(Admin Groups + Top 5 Non-Admin Groups)"), "", true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 330, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
						bitmap.Dispose();
					}

					// Compares against the Users section id because this chart is emitted as part
					// of that section.
					if (!networkClientRiskReportVariables.lastIncludedSectionId.Equals("Asset Summary: Users"))
						OfficeWordAPIUtil.AddPageBreak(doc);
				}
			}
			catch { }
			Profiler.Trace("End");
		}

		/// <summary>
		/// Server Aging
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void ServerAgingCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables, Func<string, string> headingFormatter = null)
		{
			// Charts the average, newest and oldest OS install age in months for computers whose
			// OS name contains "SERVER", or writes a message when no age can be computed.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Server Aging",
				IL8NHelper._getstring(category, "S75", "Server Aging"),
				""
				);
			if (headingFormatter != null)
			{
				titleText = headingFormatter(titleText);
			}
			// Only trailing newlines are stripped here, unlike the other sections, which also
			// remove trailing page breaks before their page-break heading.
			OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);
			OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

			//Anchor
			OfficeWordAPIUtil.AddBookmark("ServerAging", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

			List<Computer> computers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
			List<Computer> servers = new List<Computer>();
			foreach (Computer computer in computers)
			{
				// A server needs OS details with an install date, and an OS name containing
				// "SERVER" in any letter case, such as "Windows Server 2019".
				if (computer.Os != null && !string.IsNullOrEmpty(computer.Os.InstallDate) && computer.osBestValue.ToUpper().Contains("SERVER"))
					servers.Add(computer);
			}

			// Start values that any real age replaces; the count check below keeps them out of the
			// chart when no server qualifies.
			int oldest = int.MinValue;
			int newest = int.MaxValue;
			double count = 0;
			double totalAge = 0;
			foreach (Computer server in servers)
			{
				try
				{
					int age = server.GetOsInstallAgeInMonths(data.runDate);
					// A negative age is skipped here and does not count toward the average.
					if (age < 0)
						continue;
					if (age > oldest)
						oldest = age;
					if (age < newest)
						newest = age;
					count++;
					totalAge += age;
				}
				catch (Exception)
				{
				}
			}

			// Reached when no server had a usable age, through missing data, a negative age or an
			// exception.
			if (count > 0)
			{
				double average = totalAge / count;
				// Math.Round uses banker's rounding by default: ages 24 and 37 average 30.5 and
				// round to 30, while an average of 31.5 rounds to 32.
				average = Math.Round(average, 0);
				SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();
				chartData.Add(IL8NHelper._getstring(category, "S128", "Average System Age"), Convert.ToInt32(average));
				chartData.Add(IL8NHelper._getstring(category, "S129", "Newest System"), newest);
				chartData.Add(IL8NHelper._getstring(category, "S130", "Oldest System"), oldest);

				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChart(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 175, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 175, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}
			else
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S77", "No Server Aging data could be determined."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
			}
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Workstation Aging
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void WorkstationAgingCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables, Func<string, string> headingFormatter = null)
		{
			// Same chart as ServerAgingCharts, but for computers whose OS name does not contain
			// "SERVER" and which pass Include for the run date.
			Profiler.Trace("Start");
			string titleText = "";
			string sectionContent = "";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Workstation Aging",
				IL8NHelper._getstring(category, "S78", "Workstation Aging"),
				""
				);
			if (headingFormatter != null)
			{
				titleText = headingFormatter(titleText);
			}
			OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
			OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

			//Anchor
			OfficeWordAPIUtil.AddBookmark("WorkstationAging", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

			List<Computer> computers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
			List<Computer> workstations = new List<Computer>();
			foreach (Computer computer in computers)
			{
				// Besides the install date and the non-server check, a workstation is kept only if
				// Include returns true for the run date.
				if (computer.Os != null && !string.IsNullOrEmpty(computer.Os.InstallDate) && !computer.osBestValue.ToUpper().Contains("SERVER") && computer.Include(data.runDate))
					workstations.Add(computer);
			}

			int oldest = int.MinValue;
			int newest = int.MaxValue;
			double count = 0;
			double totalAge = 0;
			foreach (Computer workstation in workstations)
			{
				try
				{
					// Negative ages are not skipped here. They count toward the average and the
					// newest value; for example ages -2, 10 and 50 give an average of 19.33,
					// rounded to 19.
					int age = workstation.GetOsInstallAgeInMonths(data.runDate);
					if (age > oldest)
						oldest = age;
					if (age < newest)
						newest = age;
					count++;
					totalAge += age;
				}
				catch (Exception)
				{
				}
			}

			if (count > 0)
			{
				double average = totalAge / count;
				average = Math.Round(average, 0);
				SortedDictionary<string, int> chartData = new SortedDictionary<string, int>();
				chartData.Add(IL8NHelper._getstring(category, "S128", "Average System Age"), Convert.ToInt32(average));
				// Only the displayed newest value is clamped to zero; in the -2, 10, 50 example
				// the chart shows 0, 19 and 50.
				chartData.Add(IL8NHelper._getstring(category, "S129", "Newest System"), newest > 0 ? newest : 0);
				chartData.Add(IL8NHelper._getstring(category, "S130", "Oldest System"), oldest);

				if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChart(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 175, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bitmap = ChartsAndGraphs.BarChartBigger(chartData, "", "", IL8NHelper._getstring(category, "S133", "Number of months"), true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, 175, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
					bitmap.Dispose();
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}
			else
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S80", "No Workstation Aging data could be determined."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
			}
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			Profiler.Trace("End");
		}

		/// <summary>
		/// Disk capacity charts
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="data"></param>
		public static void DiskCapacityCharts(WordDocument doc, AssessmentData data, NetworkClientRiskReportVariables networkClientRiskReportVariables, Func<string, string> headingFormatter = null)
		{
			// Three clustered charts of drives: by total capacity, by percent used and by free
			// space. It returns early without a heading when there are no disks.
			Profiler.Trace("Start");
			// Rebuilds the disk list rather than taking the driver's copy, so the method can also
			// be called on its own.
			List<DiskUtil.myDisk> diskList = DiskUtil.GetDiskList(data);
			if (diskList.Count == 0)
			{
				Profiler.Trace("End");
				return;
			}

			string titleText = "";
			string sectionContent = "";
			CustomReportHelperNA.GetSectionTitleAndText(
				networkClientRiskReportVariables.customReportTemplate,
				ref titleText,
				ref sectionContent, "Asset Summary: Storage",
				IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"),
				""
				);
			if (headingFormatter != null)
			{
				titleText = headingFormatter(titleText);
			}
			OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
			OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");

			//Anchor
			OfficeWordAPIUtil.AddBookmark("AssetStorage", doc, null, null);
			OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("Asset Summary: Storage"), doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

			string[] labels = null;
			double[] series1 = null;
			double[] series2 = null;
			List<string> legend = new List<string>();

			// Fills the labels and two series by sorting on total size; the legend order, used
			// then free, must match the series order.
			DiskUtil.SortDiskByTotal(diskList, ref labels, ref series1, ref series2, false);
			legend.Add(IL8NHelper._getstring(category, "S95", "GB Used"));
			legend.Add(IL8NHelper._getstring(category, "S94", "GB Free"));
			if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraph(labels, series1, series2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", legend, false, null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", legend, false, false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S89", "Top 10 Drive Capacity"), "", legend, false, true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			// The arrays are reset and the legend cleared before each sort so that the next chart
			// is built only from fresh data.
			labels = null;
			series1 = null;
			series2 = null;
			legend.Clear();
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			DiskUtil.SortDiskByPctUsed(diskList, ref labels, ref series1, ref series2, false);
			legend.Add(IL8NHelper._getstring(category, "S91", "% Used"));
			legend.Add(IL8NHelper._getstring(category, "S92", "% Free"));
			if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraph(labels, series1, series2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", legend, false, null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", legend, false, false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S90", "Top 10 Drive % Used"), "", legend, false, true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
				bitmap.Dispose();
			}
			labels = null;
			series1 = null;
			series2 = null;
			legend.Clear();
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			// For the free-space chart the legend order is reversed, free then used, to match the
			// series order that this sort produces.
			DiskUtil.SortDiskByFreeSpace(diskList, ref labels, ref series1, ref series2, false);
			legend.Add(IL8NHelper._getstring(category, "S94", "GB Free"));
			legend.Add(IL8NHelper._getstring(category, "S95", "GB Used"));
			if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraph(labels, series1, series2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", legend, true, null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", legend, true, false, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
			}
			else if (networkClientRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap bitmap = ChartsAndGraphs.ClusteredGraphBigger(labels, series1, series2, IL8NHelper._getstring(category, "S93", "Top 10 Drive Free Space"), "", legend, true, true, new ChartSettings(networkClientRiskReportVariables._reportStyle.GetAlphaValue()), null);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
			}
			legend.Clear();
			Profiler.Trace("End");
		}

	#region "Speedtest"
	/// <summary>
	/// Default-sized gauge of 356 by 256, the size AddSpeedtestGauges uses for both meters.
	/// </summary>
	public static OvalGauge GetBandwidthMeter(float speedValue)
	{
		return GetBandwidthMeter(speedValue, 356, 256);	
	}

	public static OvalGauge GetBandwidthMeter(float speedValue, int width, int height)
	{
		Profiler.Trace("Start");
		// White background so that the gauge blends with the white-filled bitmap it is drawn onto.
		BandwidthGauge bandwidthMeter = new BandwidthGauge(width, height);
		bandwidthMeter.BackColor = System.Drawing.Color.White;
		bandwidthMeter.SetPointerValue(speedValue);
		Profiler.Trace("End");
		return bandwidthMeter;
	}

	public static void AddSpeedtestGauges(WordDocument doc,
			AssessmentData data,
            NetworkClientRiskReportVariables networkClientRiskReportVariables,
            Func<string, string> headingFormatter = null)
    {
        // Writes a speed-test section: a heading, a table row with the download and upload texts,
        // and a row of messages from SpeedMeterUtil. It returns early when either speed is missing
        // or the NDT servers reported errors.
        Profiler.Trace("Start");

        string titleText = "";
        string sectionContent = "";

        CustomReportHelperNA.GetSectionTitleAndText(
            networkClientRiskReportVariables.customReportTemplate,
            ref titleText,
            ref sectionContent, "Internet Speed Test Results",
            IL8NHelper._getstring(category, "S85", "Internet Speed Test Results"),
            ""
            );
        // The title is looked up before these checks, but nothing is written to the document when
        // either speed string is empty.
        if (string.IsNullOrEmpty(data.uploadSpeed)) return;
        if (string.IsNullOrEmpty(data.downloadSpeed)) return;

		if (headingFormatter != null)
		{
			titleText = headingFormatter(titleText);
		}
		OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);


		OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, titleText, "Heading 1");
		//Anchor
		OfficeWordAPIUtil.AddBookmark("SpeedTest", doc, null, null);
		OfficeWordAPIUtil.AddEmptyParagraph(doc);
		OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionContent);

		List<Ndt> servers = data.GetNdtServer();
		// Servers with recorded errors produce only a message paragraph after the heading, with no
		// table.
		if (servers.Count > 0 && data.GetNdtErrorCount() > 0)
		{
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S86", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Center);
			return;
		}
		Table speedtable = new Table();
		Row speedTableRow1 = new Row();

		Cell cell1 = new Cell();
		Paragraph cellParagraph1 = new Paragraph();
		Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S87", "Download Speed") + ": ", false, false, false);
		Run run2 = OfficeWordAPIUtil.CreateRun(data.downloadSpeed, true, false, false);
		cellParagraph1.Add(run);
		cellParagraph1.Add(run2);
		cellParagraph1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Left;
		cell1.Add(cellParagraph1);

		Cell cell2 = new Cell();
		Paragraph cellParagraph2 = new Paragraph();
		Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S88", "Upload Speed") + ": ", false, false, false);
		Run run4 = OfficeWordAPIUtil.CreateRun(data.uploadSpeed, true, false, false);
		cellParagraph2.Add(run3);
		cellParagraph2.Add(run4);
		cellParagraph2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Left;
		cell2.Add(cellParagraph2);

		speedTableRow1.Add(cell1);
		speedTableRow1.Add(cell2);
		speedtable.Add(speedTableRow1);

		// Only the first space-separated token is parsed; "94.3 Mbps" gives 94.3. Parsing uses the
		// culture set by the driver, so with de-DE the value must be written "94,3".
		string[] uploadSpeed = data.uploadSpeed.Split(' ');
		float uploadSpeedFloat = float.Parse(uploadSpeed[0]);
		OvalGauge bandwidthMeterUpload = GetBandwidthMeter(uploadSpeedFloat);
		// The bitmap is 50 pixels larger in each direction, and the gauge is drawn at an offset of
		// 25, giving a 25-pixel white margin on every side.
		Bitmap bitmap = new Bitmap(bandwidthMeterUpload.Width + 50, bandwidthMeterUpload.Height + 50);
		System.Drawing.Graphics graphics2 = System.Drawing.Graphics.FromImage(bitmap);
		graphics2.FillRectangle(Brushes.White, 0, 0, bandwidthMeterUpload.Width + 50, bandwidthMeterUpload.Height + 50);
		bandwidthMeterUpload.DrawToBitmap(bitmap, new Rectangle(25, 25, bandwidthMeterUpload.Width, bandwidthMeterUpload.Height));
		MemoryStream ms = new MemoryStream();
		bitmap.Save(ms, ImageFormat.Png);
		byte[] bitmapData = ms.ToArray();

		// The picture is placed 100 pixels smaller than the bitmap in each dimension; the default
		// 406 by 306 bitmap becomes 306 by 206.
		DrawingObject piechart = Graphics.GetPicture(bitmapData, bitmap.Width - 100, bitmap.Height - 100);

		string[] downloadSpeed = data.downloadSpeed.Split(' ');
		float downloadSpeedFloat = float.Parse(downloadSpeed[0]);
		OvalGauge bandwidthMeterDownload = GetBandwidthMeter(downloadSpeedFloat);
		Bitmap bitmap2 = new Bitmap(bandwidthMeterDownload.Width + 50, bandwidthMeterDownload.Height + 50);
		System.Drawing.Graphics graphics3 = System.Drawing.Graphics.FromImage(bitmap2);
		graphics3.FillRectangle(Brushes.White, 0, 0, bandwidthMeterDownload.Width + 50, bandwidthMeterDownload.Height + 50);
		bandwidthMeterDownload.DrawToBitmap(bitmap2, new Rectangle(25, 25, bandwidthMeterDownload.Width, bandwidthMeterDownload.Height));
		MemoryStream ms2 = new MemoryStream();
		bitmap2.Save(ms2, ImageFormat.Png);
		byte[] bitmapData2 = ms2.ToArray();

		DrawingObject gauge2 = Graphics.GetPicture(bitmapData2, bitmap2.Width - 100, bitmap2.Height - 100);

		Paragraph speedMessageDownload = null;
		Paragraph speedMessageUpload = null;
		// Fills the two message paragraphs from the parsed speeds; both are null until this call
		// returns.
		SpeedMeterUtil.TestSpeed(uploadSpeedFloat, downloadSpeedFloat, ref speedMessageDownload, ref speedMessageUpload);

		// The second row holds the two messages from SpeedMeterUtil.TestSpeed, one per cell,
		// beneath the speed texts in the first row.
		Row speedTableRow2 = new Row();
		Cell speedMessageCellDownload = new Cell();
		Cell speedMessageCellUpload = new Cell();
		speedMessageCellDownload.Add(speedMessageUpload);
		speedMessageCellUpload.Add(speedMessageDownload);
		speedTableRow2.Add(speedMessageCellDownload);
		speedTableRow2.Add(speedMessageCellUpload);
		speedtable.Add(speedTableRow2);
		doc.Body.Add(speedtable);
		Profiler.Trace("End");
	}
	#endregion
	}
}
