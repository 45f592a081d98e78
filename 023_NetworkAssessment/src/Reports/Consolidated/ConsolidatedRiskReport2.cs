/*
 * Builds one Word report that merges issue data from the network, security, Exchange, HIPAA, PCI
 * and Microsoft Cloud assessments, plus cyber-liability worksheets in the two cyber-risk variants,
 * and returns it as bytes. GenerateAssessmentDocumentBytes picks the variant and its localized
 * texts. GenerateAssessmentDocument then fills one shared ConsolidatedRiskReport2Variables object:
 * it detects which modules have current data, gathers previous and current issue details for each
 * module, and caches counts that later sections test. TableOfContent writes the contents page and
 * also fills the discovery-task, risk-score and issue lists that the display methods read, so the
 * call order in GenerateAssessmentDocument matters. Section numbers come from counters that
 * GetSectionNumHeadingString increments on the shared object, so the contents numbering stays
 * correct only while sections are written in the same order and under the same conditions as their
 * contents entries.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Microsoft.SqlServer.Server;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.ExchangeAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using Utility;
using static Independentsoft.Office.Word.Sections.Section;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using Arc = Independentsoft.Office.Word.Arc;
using Section = Independentsoft.Office.Word.Sections.Section;
using NetworkAssessment.Survey.Model;
using MindFusion.Diagramming;
using NetworkAssessment.Survey.Builders.Hipaa;
using System.Reflection;
using MindFusion.Gauges.Compass;
using LumenWorks.Framework.IO.Csv;
using Ionic.Zip;
using NLog;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Gauges;
using System.IO.Compression;
using System.Threading.Tasks;
using Ionic.Zlib;
using System.Security.Principal;
using static NetworkAssessment.Openvas.OpenVas7Builder;
using System.Data.SQLite;
using MindFusion.Diagramming.Layout;
using System.Drawing.Drawing2D;
using Independentsoft.Office.Word.Graphs;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Reports.Consolidated.Util;



namespace NetworkAssessment.Reports.Consolidated
{
	/// <summary>
	/// The class keeps no fields of its own apart from constants. All state for a run travels in
	/// the ConsolidatedRiskReport2Variables instance passed from method to method, which is created
	/// fresh in GenerateAssessmentDocumentBytes for each call.
	/// </summary>
	public class ConsolidatedRiskReport2
	{
		/// <summary>
		/// These are display names. GenerateAssessmentDocumentBytes compares the caller's
		/// passedReportName with the two cyber names to choose a variant. Each name is also the
		/// fallback text for the S1 report title in its own category.
		/// </summary>
		public const string CONSOLIDATED_RISK_REPORT_NAME = "Consolidated Risk Report";
		public const string CYBER_RISK_ANALYSIS_REPORT_NAME = "Cyber Risk Analysis Report";
		public const string CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME = "Cyber Risk Analysis Update";

		/// <summary>
		/// These category names are stored in affectedTextCategory. The two cyber names also serve
		/// as localization categories for the cyber-specific strings. The consolidated name is the
		/// category for every shared heading and label, and it is the default value of
		/// passedReportName.
		/// </summary>
		public const string CONSOLIDATED_RISK_REPORT_CATEGORY_NAME = "ConsolidatedRiskReport";
		public const string CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME = "CyberRiskAnalysisReport";
		public const string CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME = "CyberRiskAnalysisSnapshot";

        /// <summary>
        /// Returns true for both the Cyber Risk Analysis Report and its snapshot update. These are
        /// the variants that add the Cyber Liability module, gather network and security issues
        /// through NetworkIssueUtil and SecurityIssueUtil, hide discovery tasks that did not pass,
        /// and leave out the internal vulnerability pages. Equals is called on
        /// affectedTextCategory, so that field must already be set, as
        /// GenerateAssessmentDocumentBytes does before any other call.
        /// </summary>
        public static bool IsCyberRiskOrCyberRiskSnapshot(ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
        {
            if (consolidatedRiskReport2Variables.affectedTextCategory.Equals(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME) ||
            consolidatedRiskReport2Variables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                return true;
            }
            else
            {
                return false;
            }

        }

		/// <summary>
		/// Entry point. It chooses the variant from passedReportName, loads the localized texts
		/// into a new variables object, renders the document into a MemoryStream and returns the
		/// stream's contents. The default passedReportName is a category name and matches neither
		/// cyber display name, so callers that omit it get the consolidated variant. If rendering
		/// fails, the failure is logged and no exception reaches this method; the array returned is
		/// then empty when the failure happened before Save.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(Customization.ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string passedReportName = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME, bool forBrivolorSnapshotReport = false, CloudData currentMsCloudData = null, CloudData previousMsCloudData = null)
		{
            // The snapshot variant compares nothing with an earlier run. These seven
            // previous-period inputs are set to null here, so each later check for previous data
            // receives null for them.
            if (forBrivolorSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousExchangeDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }
            
            // Every later step reads this one object and writes to it: flags, issue lists, cached
            // counts, section counters and the report style.
            ConsolidatedRiskReport2Variables dictionaryVariables = new ConsolidatedRiskReport2Variables();

            // This flag is read later to leave Cyber Liability out of the contents, the risk-score
            // table and meter, the issue graphs, the summaries and the combined issue list, even
            // though affectedTextCategory still marks a cyber variant.
            dictionaryVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // category keeps the consolidated name for the whole run. It is the localization
            // category for most section headings and table labels. Only affectedTextCategory
            // changes with the variant.
            dictionaryVariables.category = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;


            // Example: a passedReportName of "Cyber Risk Analysis Update" matches the second
            // branch and selects the snapshot category. Any other text, including the default
            // category string, falls through to the consolidated category.
            if (passedReportName.Equals(CYBER_RISK_ANALYSIS_REPORT_NAME))
            {
                dictionaryVariables.affectedTextCategory = CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME;
            }
            else if (passedReportName.Equals(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME))
            {
                dictionaryVariables.affectedTextCategory = CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME;
            }
            else
            {
                dictionaryVariables.affectedTextCategory = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;
            }




            // The consolidated texts are loaded for every variant. For the two cyber variants, the
            // blocks below then overwrite each of these twelve fields. Each lookup passes a
            // category, a key and the English text as its third argument.
            dictionaryVariables.reportName = IL8NHelper._getstring(dictionaryVariables.category, "S1", CONSOLIDATED_RISK_REPORT_NAME);
			dictionaryVariables.reportAssessment = IL8NHelper._getstring(dictionaryVariables.category, "S2", "Consolidated Assessment");
			// moduleName and reportAssessment read the same key, S2, so they always hold the same
			// text. moduleName is passed to the header and footer setup. reportAssessment becomes
			// the first entry of the ReportName list that the cover table is built from.
			dictionaryVariables.moduleName = IL8NHelper._getstring(dictionaryVariables.category, "S2", "Consolidated Assessment");
			dictionaryVariables.t22 = IL8NHelper._getstring(dictionaryVariables.category, "S22", "Consolidated Risk Report Overview");
			dictionaryVariables.t23 = IL8NHelper._getstring(dictionaryVariables.category, "S23", "Consolidated Discovery Tasks");
			dictionaryVariables.t21 = IL8NHelper._getstring(dictionaryVariables.category, "S21", "Consolidated Risk Score");
			dictionaryVariables.t30 = IL8NHelper._getstring(dictionaryVariables.category, "S30", "Consolidated Issue Graph");
			dictionaryVariables.t39 = IL8NHelper._getstring(dictionaryVariables.category, "S39", "Consolidated Issue Summary");
			dictionaryVariables.t31 = IL8NHelper._getstring(dictionaryVariables.category, "S31", "This section contains a summary of issues detected during the Consolidated Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
			dictionaryVariables.t29 = IL8NHelper._getstring(dictionaryVariables.category, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Consolidated Risk Report.");
			dictionaryVariables.t6 = IL8NHelper._getstring(dictionaryVariables.category, "S6", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Consolidated Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security, Exchange, SQL Server) and compliance assessments (HIPAA and PCI) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis. ");
			dictionaryVariables.t5 = IL8NHelper._getstring(dictionaryVariables.category, "S5", "The Consolidated Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Consolidated Risk Score and a high-level overview of the health and security of the network.");

            // The texts that name the report differ between the full cyber report and the snapshot
            // update, so each has its own category for keys S1, S22, S29, S6 and S5.
            if (dictionaryVariables.affectedTextCategory.Equals(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME))
            {
                dictionaryVariables.reportName = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S1", CYBER_RISK_ANALYSIS_REPORT_NAME);
                dictionaryVariables.t22 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S22", "Cyber Risk Analysis Report Overview");
                dictionaryVariables.t29 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Cyber Risk Analysis Report.");
                dictionaryVariables.t6 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S6", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Cyber Risk Score, the report also presents separate risk scores for Cyber Liability, Network, and Security. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
                dictionaryVariables.t5 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S5", "The Cyber Risk Analysis Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Cyber Risk Score and a high-level overview of the health and security of the network.");
            }
            else if (dictionaryVariables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                dictionaryVariables.reportName = IL8NHelper._getstring(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S1", CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME);
                dictionaryVariables.t22 = IL8NHelper._getstring(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S22", "Cyber Risk Analysis Update Overview");
                dictionaryVariables.t29 = IL8NHelper._getstring(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Cyber Risk Analysis Update.");
                dictionaryVariables.t6 = IL8NHelper._getstring(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S6", "The update details the scan tasks undertaken to discover security issues. In addition to the overall Cyber Risk Score, the update also presents separate risk scores for Network and Security. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
                dictionaryVariables.t5 = IL8NHelper._getstring(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S5", "The Cyber Risk Analysis Update aggregates risk analysis from multiple assessments performed on the network, providing you with both a Cyber Risk Score and a high-level overview of the health and security of the network.");
            }

            // The remaining headings are shared by both cyber variants and always come from the
            // full cyber report's category. The snapshot category is never asked for S2, S21, S23,
            // S30, S31 or S39.
            if (dictionaryVariables.affectedTextCategory.Equals(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME) ||
                dictionaryVariables.affectedTextCategory.Equals(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                dictionaryVariables.reportAssessment = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                dictionaryVariables.moduleName = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                dictionaryVariables.t23 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S23", "Cyber Risk Discovery Tasks");
                dictionaryVariables.t21 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S21", "Cyber Risk Score");
                dictionaryVariables.t30 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S30", "Cyber Risk Issue Graph");
                dictionaryVariables.t39 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S39", "Cyber Risk Issue Summary");

                dictionaryVariables.t31 = IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S31", "This section contains a summary of issues detected during the Cyber Risk Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            }






            

            // GenerateAssessmentDocument saves the finished .docx into this stream. ToArray
            // returns whatever was written, which is nothing if rendering failed before Save.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentExchangeDataSet, previousExchangeDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, reportParameterCollection, dictionaryVariables, currentMsCloudData, previousMsCloudData);
			return ms.ToArray();
		}


		/// <summary>
		/// Renders the whole document into ms. The steps run in a fixed order: style and page
		/// setup, cover page, detection of module data, issue gathering (previous before current),
		/// contents, overview, combined issues, discovery tasks, risk score, issue graph and
		/// summaries, and finally the detail sections for each module. Anything thrown inside the
		/// try block is logged and swallowed. The SetRunDateAd calls before the try block are
		/// outside that guard, so their exceptions reach the caller.
		/// </summary>
		private static void GenerateAssessmentDocument(Customization.ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, ExchangeAssessment2 currentExchangeDataSet, ExchangeAssessment2 previousExchangeDataSet, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, OpenVas7Scan[] scans, MemoryStream ms, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables, CloudData currentMsCloudData, CloudData previousMsCloudData) {
			var originalCulture = Thread.CurrentThread.CurrentCulture;
			// Both the caller's style and the network data's own style receive the run date. The
			// network data's style is the one stored in _reportStyle and used for every later
			// layout call, so currentNetworkScanData must not be null, even when the report has no
			// network section.
			reportStyle.SetRunDateAd(currentNetworkScanData, true);
			currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, true);
            consolidatedRiskReport2Variables._reportStyle = currentNetworkScanData.reportStyle;

			try
			{
                // The style is forced to portrait with a header padding of 80, whatever it held
                // before, to match the GetPortraitPageSize call below.
                consolidatedRiskReport2Variables._reportStyle.IsLandscape = false;
				consolidatedRiskReport2Variables._reportStyle.HeaderPadding = 80;
				OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

				// One section with the standard margins and the style's portrait page size becomes
				// the body section before any content is added.
				WordDocument wordDocument = new WordDocument();
				PageMargins pageMargins = OfficeWordAPIUtil.Margins;
				Section section = new Section();
				section.PageMargins = pageMargins;
				section.PageSize = consolidatedRiskReport2Variables._reportStyle.GetPortraitPageSize();
				wordDocument.Body.Section = section;




				// Styles and list styles must exist before any heading or list is written.
				// Headers, footers and the cover table follow, and a page break then separates the
				// cover from the contents page.
				wordDocument.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(wordDocument);
                // Headers and footers take the variant's reportName and moduleName, so the texts
                // loaded in GenerateAssessmentDocumentBytes must already be in place.
                consolidatedRiskReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(wordDocument, consolidatedRiskReport2Variables.reportName, consolidatedRiskReport2Variables.moduleName, reportStyle, theme);
                consolidatedRiskReport2Variables._reportStyle.ReportName = new List<string> { consolidatedRiskReport2Variables.reportAssessment, consolidatedRiskReport2Variables.reportName };
				consolidatedRiskReport2Variables._reportStyle.AddCoverTable(wordDocument);

				OfficeWordAPIUtil.AddPageBreakNew(wordDocument);



				// Each has-flag decides whether a module's issues, contents entries, scores and
				// detail pages appear. All flags are computed before any issue is gathered. The
				// HIPAA and PCI checks read the current network, security, survey and Wi-Fi inputs
				// together rather than a single input.
				consolidatedRiskReport2Variables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                // The consolidated report counts OpenVAS results, internal scans and Wi-Fi scans
                // as security data even without a security dataset. The cyber variants require the
                // security dataset itself.
                if (consolidatedRiskReport2Variables.affectedTextCategory.Equals(CONSOLIDATED_RISK_REPORT_CATEGORY_NAME))
                {
                    consolidatedRiskReport2Variables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(currentSecurityDataSet, currentOpenVasBuilder, internalScans, currentWiFiScans);
                }
                else
                {
                    consolidatedRiskReport2Variables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, null);
                }
                
				// Exchange and Microsoft Cloud each depend only on their own current input.
				consolidatedRiskReport2Variables.hasExchangeData = ConsolidatedUtil.HasCurrentExchangeData(currentExchangeDataSet);
				consolidatedRiskReport2Variables.hasHIPAAData = ConsolidatedUtil.HasCurrentHIPAAData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
				consolidatedRiskReport2Variables.hasPCIData = ConsolidatedUtil.HasCurrentPCIData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedRiskReport2Variables.hasMsCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentMsCloudData);

                // hasCLData is computed only for the cyber variants. The consolidated report never
                // sets it here, and every later Cyber Liability step is also guarded by the
                // variant check.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
				    consolidatedRiskReport2Variables.hasCLData = ConsolidatedUtil.HasCurrentCLData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);
                }

                // NetworkDepend caches the asset counts that ToCNetwork and NetworkSection test,
                // so it must run before TableOfContent.
                if (consolidatedRiskReport2Variables.hasNetworkData) {
					NetworkDepend(currentNetworkScanData, consolidatedRiskReport2Variables);
                    // The cyber variants gather network issues through NetworkIssueUtil and the
                    // consolidated report through ConsolidatedUtil. In both paths the previous
                    // issues are gathered first, because the current call takes them as its
                    // comparison argument. The previous call passes null in that slot.
                    if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                    {
						// If there was a previous scan, get just those issues so that they can be flagged during current issue detail processing.
                        if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                        {
							consolidatedRiskReport2Variables.previousNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, reportParameterCollection, false);
                            // hasPrevious is a single flag for the whole report. Previous data for
                            // any module sets it, and later steps use it to decide whether to
                            // include the previous lists of every module.
                            consolidatedRiskReport2Variables.hasPrevious = true;
                        }

                        consolidatedRiskReport2Variables.currentNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, consolidatedRiskReport2Variables.previousNetworkIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, reportParameterCollection, false);
                    }
                    else
                    {
                        if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData)) {
							consolidatedRiskReport2Variables.previousNetworkIssueDetail = ConsolidatedUtil.GetNetworkIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSurveys, null, reportStyle, savedServices, reportParameterCollection);
							consolidatedRiskReport2Variables.hasPrevious = true;
						}
						// In the consolidated path, reportStyle is the style object passed in by
						// the caller, not the network data's style held in _reportStyle.
						consolidatedRiskReport2Variables.currentNetworkIssueDetail = ConsolidatedUtil.GetNetworkIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSurveys, consolidatedRiskReport2Variables.previousNetworkIssueDetail, reportStyle, savedServices, reportParameterCollection);
                    }
				}

				if (consolidatedRiskReport2Variables.hasSecurityData) {
					// SecurityDepend caches the web restriction percentages and the policy
					// consistency results that ToCSecrity and SecuritySection test.
					SecurityDepend(currentSecurityDataSet, consolidatedRiskReport2Variables);
                    if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                    {
						// If there was a previous scan, get just those issues so that they can be flagged during current issue detail processing.
                        if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                        {
							consolidatedRiskReport2Variables.previousSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans, false, null, null);
                            consolidatedRiskReport2Variables.hasPrevious = true;
                        }
                        // The current security pass receives the previous security issues as its
                        // comparison input, and internalScans where the previous pass received
                        // oldInternalScans.
                        consolidatedRiskReport2Variables.currentSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, consolidatedRiskReport2Variables.previousSecurityIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, internalScans, false, null, null);
                    }
                    else
                    {
                        // In the consolidated variant, the previous security pass runs when any
                        // previous security-related source exists. This mirrors the broader test
                        // used for hasSecurityData above.
                        if (ConsolidatedUtil.HasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(previousSecurityDataSet, previousOpenVasBuilder, oldInternalScans, previousWiFiScans))
                        {
                            consolidatedRiskReport2Variables.previousSecurityIssueDetail = ConsolidatedUtil.GetSecurityIssueDetails(previousIssueExceptionWorksheet, previousSecurityDataSet, reportParameterCollection, previousOpenVasBuilder, oldInternalScans, previousWiFiScans, previousSurveys, null);
                            consolidatedRiskReport2Variables.hasPrevious = true;
                        }
                        consolidatedRiskReport2Variables.currentSecurityIssueDetail = ConsolidatedUtil.GetSecurityIssueDetails(currentIssueExceptionWorksheet, currentSecurityDataSet, reportParameterCollection, currentOpenVasBuilder, internalScans, currentWiFiScans, currentSurveys, consolidatedRiskReport2Variables.previousSecurityIssueDetail);
                    }

				}

				// Exchange issue gathering follows the same pattern: previous first, then current
				// with the previous list as input. It has no separate path for the cyber variants.
				if (consolidatedRiskReport2Variables.hasExchangeData) {
					if (ConsolidatedUtil.HasPreviousExchangeData(previousExchangeDataSet)) {
						consolidatedRiskReport2Variables.previousExchangeIssueDetail = ConsolidatedUtil.GetExchangeIssueDetails(previousIssueExceptionWorksheet, previousExchangeDataSet, previousSurveys, null, reportParameterCollection);
						consolidatedRiskReport2Variables.hasPrevious = true;
					}
					consolidatedRiskReport2Variables.currentExchangeIssueDetail = ConsolidatedUtil.GetExchangeIssueDetails(currentIssueExceptionWorksheet, currentExchangeDataSet, currentSurveys, consolidatedRiskReport2Variables.previousExchangeIssueDetail, reportParameterCollection);
				}

                // Microsoft Cloud issues follow the same pattern through MicrosoftCloudIssueUtil
                // and use only the cloud data, the surveys and the report parameters.
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    if (ConsolidatedUtil.HasPreviousMsCloudData(previousMsCloudData))
                    {
                        consolidatedRiskReport2Variables.previousMsCloudIssueDetail = MicrosoftCloudIssueUtil.GetIssueDetails(previousMsCloudData, previousSurveys, null, reportParameterCollection);
                        consolidatedRiskReport2Variables.hasPrevious = true;
                    }
                    consolidatedRiskReport2Variables.currentMsCloudIssueDetail = MicrosoftCloudIssueUtil.GetIssueDetails(currentMsCloudData, currentSurveys, consolidatedRiskReport2Variables.previousMsCloudIssueDetail, reportParameterCollection);
                }

                if (consolidatedRiskReport2Variables.hasHIPAAData) {
					// SetHIPAASurveys picks the HIPAA worksheets out of the full survey list. The
					// previous set is built only when previous HIPAA data exists, and the issue
					// details receive these filtered lists rather than all surveys.
					consolidatedRiskReport2Variables.currentHIPAASurveys = SetHIPAASurveys(currentSurveys);

					if (ConsolidatedUtil.HasPreviousHIPAAData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans)) {
						consolidatedRiskReport2Variables.previousHIPAASurveys = SetHIPAASurveys(previousSurveys);
						consolidatedRiskReport2Variables.previousHIPAAIssueDetail = ConsolidatedUtil.GetHIPPAIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReport2Variables.previousHIPAASurveys, previousWiFiScans, previousOpenVasBuilder, savedServices);
						consolidatedRiskReport2Variables.hasPrevious = true;
					}
					consolidatedRiskReport2Variables.currentHIPAAIssueDetail = ConsolidatedUtil.GetHIPPAIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReport2Variables.currentHIPAASurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
				}

				if (consolidatedRiskReport2Variables.hasPCIData) {
					consolidatedRiskReport2Variables.currentsPCISurveys = SetPCISurveys(currentSurveys);

					// External scans come from the OpenVAS builders cast to OpenVas7Builder. A
					// null builder gives a null list. A builder of any other type makes the cast
					// throw InvalidCastException, which the outer catch logs, and the run then
					// ends without a saved document.
					List<OpenVas7Scan> oldExternalScans = (previousOpenVasBuilder != null) ? ((OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList() : null;
					List<OpenVas7Scan> _externalScans = (currentOpenVasBuilder != null) ? ((OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList() : null;

					if (ConsolidatedUtil.HasPreviousPCIData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans)) {
						consolidatedRiskReport2Variables.previousPCISurveys = SetPCISurveys(previousSurveys);
						consolidatedRiskReport2Variables.previousPCIIssueDetail = ConsolidatedUtil.GetPCIIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReport2Variables.previousPCISurveys, previousWiFiScans, oldExternalScans, savedServices, oldInternalScans);
						consolidatedRiskReport2Variables.hasPrevious = true;
					}
					// The PCI details read the same current inputs as HIPAA, plus the external and
					// internal scan lists.
					consolidatedRiskReport2Variables.currentPCIIssueDetail = ConsolidatedUtil.GetPCIIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReport2Variables.currentsPCISurveys, currentWiFiScans, _externalScans, savedServices, internalScans);
				}

                // The cyber-liability block runs after the network and security blocks because
                // CyberInsuranceIssueUtil takes their previous and current issue details as
                // inputs. It also casts the OpenVAS builders in the same way as the PCI block.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (consolidatedRiskReport2Variables.hasCLData)
                    {
                        consolidatedRiskReport2Variables.currentsCLSurveys = SetCLSurveys(currentSurveys);

                        List<OpenVas7Scan> oldExternalScans = (previousOpenVasBuilder != null) ? ((OpenVas7Builder)previousOpenVasBuilder).GetScans().ToList() : null;
                        List<OpenVas7Scan> _externalScans = (currentOpenVasBuilder != null) ? ((OpenVas7Builder)currentOpenVasBuilder).GetScans().ToList() : null;

                        if (ConsolidatedUtil.HasPreviousCLData(previousSurveys, previousNetworkScanData, previousSecurityDataSet))
                        {
                            consolidatedRiskReport2Variables.previousCLSurveys = SetCLSurveys(previousSurveys);
                            // The previous cyber-liability pass receives null as its comparison
                            // input. The current pass at the next call receives
                            // previousCLIssueDetail.
                            consolidatedRiskReport2Variables.previousCLIssueDetail = CyberInsuranceIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReport2Variables.previousCLSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, consolidatedRiskReport2Variables.previousNetworkIssueDetail, consolidatedRiskReport2Variables.previousSecurityIssueDetail, null);
                            consolidatedRiskReport2Variables.hasPrevious = true;
                        }
                        consolidatedRiskReport2Variables.currentCLIssueDetail = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReport2Variables.currentsCLSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.previousCLIssueDetail);
                    }


                }

                // Fills the mailbox size, quota, user and database dictionaries by reference.
                // ToCExchange and ExchangeSection read mailboxSizeDictionary.Count, so this call
                // must come before TableOfContent.
                if (consolidatedRiskReport2Variables.hasExchangeData) {
					Exchange2.Data.ExchangeReportLogic2.GetQuotaDictionaries(currentExchangeDataSet, ref consolidatedRiskReport2Variables.mailboxSizeDictionary, ref consolidatedRiskReport2Variables.mailboxQuotaDictionary, ref consolidatedRiskReport2Variables.usersDictionary, ref consolidatedRiskReport2Variables.mailboxDatabaseDictionary);
				}
				// Besides writing the contents, TableOfContent builds discoveryTask, riskScore and
				// issueDictionary, which every display call below reads. Moving it after those
				// calls would leave the lists unset.
				TableOfContent(wordDocument, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, currentExchangeDataSet, consolidatedRiskReport2Variables, scans);
				OfficeWordAPIUtil.AddPageBreakNew(wordDocument);

				// DisplayOverview is the first caller of GetSectionNumHeadingString, so it
				// receives the first section number, matching Overview as contents entry 1.
				DisplayOverview(wordDocument, consolidatedRiskReport2Variables);
				OfficeWordAPIUtil.AddPageBreakNew(wordDocument);
				
				// The combined issue dictionary is built here and drawn by DisplayIssuesGraph.
				// DisplayIssuesSummary later overwrites this same field with each module's
				// dictionary, so the graph must be drawn before the summaries.
				consolidatedRiskReport2Variables.consolidatedIssue = IssueSum(consolidatedRiskReport2Variables);

				// These four sections take the next section numbers in the order Discovery Tasks,
				// Risk Score, Issue Graph, Issue Summary, matching contents entries 2 to 5.
				DisplayDiscoveryTasks(wordDocument, consolidatedRiskReport2Variables);
				DisplayRiskScore(wordDocument, consolidatedRiskReport2Variables);

				DisplayIssuesGraph(wordDocument, consolidatedRiskReport2Variables);
				DisplayIssuesSummary(wordDocument, consolidatedRiskReport2Variables);
                
                // The detail sections follow in the order network, security, Exchange, the same
                // order TableOfContent numbers them, so their headings continue from the summary
                // section's number.
                NetworkSection(wordDocument, currentNetworkScanData, consolidatedRiskReport2Variables);
				SecuritySection(theme, wordDocument, currentOpenVasBuilder, currentSecurityDataSet, scans, consolidatedRiskReport2Variables);
				ExchangeSection(wordDocument, currentExchangeDataSet, consolidatedRiskReport2Variables);
				// HIPAA and PCI are called here but add no content, and TableOfContent lists no
				// detail entries for them.
				HIPAASection(wordDocument);
				PCISection(wordDocument);

				// Trailing page breaks or empty lines left by the last section are removed before
				// the document is saved into ms.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);
				wordDocument.Save(ms);
			}
			catch (Exception e) {
				ReportLogger.Log("Error generating document: " + e);
			}
		}

        /// <summary>
        /// Writes the contents page and, as a side effect, rebuilds the discovery-task, risk-score
        /// and issue lists on the shared variables. Both branches produce the same entries and
        /// numbers. The modern branch passes each number, with a list of (bookmark, label)
        /// sub-entries, to ReportModernUtil. The other branch writes each entry as a hyperlink with
        /// an "N - " or "N.M - " prefix. Entries follow a fixed sequence: Overview, Discovery
        /// Tasks, Risk Score, Issue Graph, Issue Summary, then the network, security and Exchange
        /// detail entries.
        /// </summary>
        private static void TableOfContent(WordDocument doc, AssessmentData networkData, SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, ExchangeAssessment2 exchangeData, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables, OpenVas7Scan[] scans)
		{
            // num is the top-level entry number and subcount the sub-entry number, reset to 1
            // after each group. Example, consolidated report with only network and security data:
            // Overview 1, Discovery Tasks 2, Risk Score 3 with 3.1 and 3.2, Issue Graph 4 with 4.1
            // and 4.2, Issue Summary 5 with 5.1 and 5.2, and network detail entries from 6.
            int num = 1;
			int subcount = 1;

			// The contents heading uses a plain Heading 1 with no number and takes no section
			// number, so Overview stays section 1.
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S12", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", consolidatedRiskReport2Variables.t22, num, doc);
                num++;

                // The three lists are created fresh here, so TableOfContent must run once per
                // report, before any display method.
                consolidatedRiskReport2Variables.discoveryTask = new List<DiscoveryTasksStruct>();
                consolidatedRiskReport2Variables.riskScore = new List<RiskScoreStruct>();
                consolidatedRiskReport2Variables.issueDictionary = new List<IssuesStruct>();

                // Cyber Liability is added first so that it leads the risk-score table, the graphs
                // and the summaries. The snapshot variant leaves it out. HIPAA and PCI add scores
                // and issues below but no discovery tasks.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            // GetRiskScore and GetIssuesStruct read Count on both lists, so a
                            // module's previous detail list must be non-null even when no previous
                            // data exists.
                            GetRiskScore("Cyber Liability", consolidatedRiskReport2Variables.currentCLIssueDetail, consolidatedRiskReport2Variables.previousCLIssueDetail, consolidatedRiskReport2Variables);
                            GetIssuesStruct("Cyber Liability", consolidatedRiskReport2Variables.currentCLIssueDetail, consolidatedRiskReport2Variables.previousCLIssueDetail, consolidatedRiskReport2Variables);
                        }
                    }
                }

                // The order of these blocks fixes the row order of the discovery-task table, the
                // risk-score table, the graphs and the summaries. The sub-entry lists below repeat
                // the same order and conditions, so the numbering stays aligned with the document.
                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                    GetRiskScore("Network", consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.previousNetworkIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Network", consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.previousNetworkIssueDetail, consolidatedRiskReport2Variables);
                }

				if (consolidatedRiskReport2Variables.hasSecurityData)
                {
					consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, consolidatedRiskReport2Variables));
					GetRiskScore("Security", consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.previousSecurityIssueDetail, consolidatedRiskReport2Variables);
					GetIssuesStruct("Security", consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.previousSecurityIssueDetail, consolidatedRiskReport2Variables);
				}

				if (consolidatedRiskReport2Variables.hasExchangeData)
                {
					consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksExchange(consolidatedRiskReport2Variables));
					GetRiskScore("Exchange", consolidatedRiskReport2Variables.currentExchangeIssueDetail, consolidatedRiskReport2Variables.previousExchangeIssueDetail, consolidatedRiskReport2Variables);
					GetIssuesStruct("Exchange", consolidatedRiskReport2Variables.currentExchangeIssueDetail, consolidatedRiskReport2Variables.previousExchangeIssueDetail, consolidatedRiskReport2Variables);
				}

				if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
					GetRiskScore("HIPAA", consolidatedRiskReport2Variables.currentHIPAAIssueDetail, consolidatedRiskReport2Variables.previousHIPAAIssueDetail, consolidatedRiskReport2Variables);
					GetIssuesStruct("HIPAA", consolidatedRiskReport2Variables.currentHIPAAIssueDetail, consolidatedRiskReport2Variables.previousHIPAAIssueDetail, consolidatedRiskReport2Variables);
				}

				if (consolidatedRiskReport2Variables.hasPCIData)
                {
					GetRiskScore("PCI", consolidatedRiskReport2Variables.currentPCIIssueDetail, consolidatedRiskReport2Variables.previousPCIIssueDetail, consolidatedRiskReport2Variables);
					GetIssuesStruct("PCI", consolidatedRiskReport2Variables.currentPCIIssueDetail, consolidatedRiskReport2Variables.previousPCIIssueDetail, consolidatedRiskReport2Variables);
				}

                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksMsCloud(consolidatedRiskReport2Variables));
                    GetRiskScore("Microsoft Cloud", consolidatedRiskReport2Variables.currentMsCloudIssueDetail, consolidatedRiskReport2Variables.previousMsCloudIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Microsoft Cloud", consolidatedRiskReport2Variables.currentMsCloudIssueDetail, consolidatedRiskReport2Variables.previousMsCloudIssueDetail, consolidatedRiskReport2Variables);
                }

                // The discovery tasks entry has no sub-entries, even though tasks were collected
                // above.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", consolidatedRiskReport2Variables.t23, num, doc);
                num++;

                // Each sub-entry key is the module name without spaces followed by "RiskScore",
                // the same bookmark that DisplayRiskScore adds for each module. For example,
                // "Microsoft Cloud" gives "MicrosoftCloudRiskScore". The links resolve only while
                // the module strings passed to GetRiskScore stay in step with these keys.
                List<KeyValuePair<string, string>> discoveryTasksVariables = new List<KeyValuePair<string, string>>();

                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            // Cyber-liability labels come from the cyber category. The other
                            // labels come from the consolidated category.
                            discoveryTasksVariables.Add(new KeyValuePair<string, string>("CyberLiabilityRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S103", "Cyber Liability Risk Score")));
                            subcount++;
                        }
                    }
                }

                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("NetworkRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S26", "Network Risk Score")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("SecurityRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S28", "Security Risk Score")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("ExchangeRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S24", "Exchange Risk Score")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("HIPAARiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S25", "HIPAA Risk Score")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("PCIRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S27", "PCI Risk Score")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    discoveryTasksVariables.Add(new KeyValuePair<string, string>("MicrosoftCloudRiskScore", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S104", "Microsoft Cloud Risk Score")));
                    subcount++;
                }


                // Example: a cyber report with cyber-liability, network and security data writes
                // Risk Score as 3, with 3.1 Cyber Liability, 3.2 Network and 3.3 Security.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", consolidatedRiskReport2Variables.t21, num, doc, discoveryTasksVariables, null);

                // subcount starts again at 1 for the next group, and num moves on to the Issue
                // Graph entry.
                subcount = 1;
                num++;
                
                // Same module order and conditions as the risk-score sub-entries. The bookmarks
                // end in "IssueGraph"; DisplayIssuesGraph adds one before each module's chart.
                List<KeyValuePair<string, string>> issueGraphVariables = new List<KeyValuePair<string, string>>();

                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            issueGraphVariables.Add(new KeyValuePair<string, string>("CyberLiabilityIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S102", "Cyber Liability Issue Graph")));
                            subcount++;
                        }
                    }
                }


                if (consolidatedRiskReport2Variables.hasNetworkData) {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("NetworkIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S36", "Network Issue Graph")));
                    subcount++;
                }
				if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("SecurityIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S38", "Security Issue Graph")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("ExchangeIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S34", "Exchange Issue Graph")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("HIPAAIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S35", "HIPAA Issue Graph")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("PCIIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S37", "PCI Issue Graph")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    issueGraphVariables.Add(new KeyValuePair<string, string>("MicrosoftCloudIssueGraph", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S105", "Microsoft Cloud Issue Graph")));
                    subcount++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueGraph", consolidatedRiskReport2Variables.t30, num, doc, issueGraphVariables, null);

                subcount = 1;
                num++;
                
                // Bookmarks ending in "IssueSummary" are added by DisplayIssuesSummary right after
                // each module's numbered Heading 2.
                List<KeyValuePair<string, string>> issueSummaryVariables = new List<KeyValuePair<string, string>>();

                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            issueSummaryVariables.Add(new KeyValuePair<string, string>("CyberLiabilityIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S101", "Cyber Liability")));
                            subcount++;
                        }
                    }
                }

                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("NetworkIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S42", "Network")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("SecurityIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S44", "Security")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("ExchangeIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S40", "Exchange")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("HIPAAIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S41", "HIPAA")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("PCIIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S43", "PCI")));
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    issueSummaryVariables.Add(new KeyValuePair<string, string>("MicrosoftCloudIssueSummary", num + "." + subcount + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S106", "Microsoft Cloud")));
                    subcount++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", consolidatedRiskReport2Variables.t39, num, doc, issueSummaryVariables, null);
                subcount = 1;
                num++;

                // Detail entries continue from the current num, and each helper returns the next
                // free number. Their conditions copy those in NetworkSection, SecuritySection and
                // ExchangeSection, so a change to one must be made in the other.
                if (consolidatedRiskReport2Variables.hasNetworkData) num = ToCNetwork(doc, networkData, num, consolidatedRiskReport2Variables);
				if (consolidatedRiskReport2Variables.hasSecurityData) num = ToCSecrity(doc, num, openVasBuilder, securityData, consolidatedRiskReport2Variables, scans);
				if (consolidatedRiskReport2Variables.hasExchangeData) num = ToCExchange(doc, exchangeData, num, consolidatedRiskReport2Variables);
				
			}
            else
            {

                // Non-modern branch: the same lists, order and numbering, written as separate
                // hyperlinks whose text prefix carries the number. Sub-entries are written with an
                // "N.M - " prefix and an extra trailing argument of 1.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", consolidatedRiskReport2Variables.t22, num.ToString() + " - ", doc);
                num++;

                consolidatedRiskReport2Variables.discoveryTask = new List<DiscoveryTasksStruct>();
                consolidatedRiskReport2Variables.riskScore = new List<RiskScoreStruct>();
                consolidatedRiskReport2Variables.issueDictionary = new List<IssuesStruct>();

                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            GetRiskScore("Cyber Liability", consolidatedRiskReport2Variables.currentCLIssueDetail, consolidatedRiskReport2Variables.previousCLIssueDetail, consolidatedRiskReport2Variables);
                            GetIssuesStruct("Cyber Liability", consolidatedRiskReport2Variables.currentCLIssueDetail, consolidatedRiskReport2Variables.previousCLIssueDetail, consolidatedRiskReport2Variables);
                        }
                    }
                }


                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                    GetRiskScore("Network", consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.previousNetworkIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Network", consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.previousNetworkIssueDetail, consolidatedRiskReport2Variables);
                }

                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, consolidatedRiskReport2Variables));
                    GetRiskScore("Security", consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.previousSecurityIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Security", consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.previousSecurityIssueDetail, consolidatedRiskReport2Variables);
                }

                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksExchange(consolidatedRiskReport2Variables));
                    GetRiskScore("Exchange", consolidatedRiskReport2Variables.currentExchangeIssueDetail, consolidatedRiskReport2Variables.previousExchangeIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Exchange", consolidatedRiskReport2Variables.currentExchangeIssueDetail, consolidatedRiskReport2Variables.previousExchangeIssueDetail, consolidatedRiskReport2Variables);
                }

                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    GetRiskScore("HIPAA", consolidatedRiskReport2Variables.currentHIPAAIssueDetail, consolidatedRiskReport2Variables.previousHIPAAIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("HIPAA", consolidatedRiskReport2Variables.currentHIPAAIssueDetail, consolidatedRiskReport2Variables.previousHIPAAIssueDetail, consolidatedRiskReport2Variables);
                }

                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    GetRiskScore("PCI", consolidatedRiskReport2Variables.currentPCIIssueDetail, consolidatedRiskReport2Variables.previousPCIIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("PCI", consolidatedRiskReport2Variables.currentPCIIssueDetail, consolidatedRiskReport2Variables.previousPCIIssueDetail, consolidatedRiskReport2Variables);
                }

                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    consolidatedRiskReport2Variables.discoveryTask.AddRange(DiscoveryTasksMsCloud(consolidatedRiskReport2Variables));
                    GetRiskScore("Microsoft Cloud", consolidatedRiskReport2Variables.currentMsCloudIssueDetail, consolidatedRiskReport2Variables.previousMsCloudIssueDetail, consolidatedRiskReport2Variables);
                    GetIssuesStruct("Microsoft Cloud", consolidatedRiskReport2Variables.currentMsCloudIssueDetail, consolidatedRiskReport2Variables.previousMsCloudIssueDetail, consolidatedRiskReport2Variables);
                }

                OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", consolidatedRiskReport2Variables.t23, num.ToString() + " - ", doc);
                num++;
                // Here the Risk Score entry is written first and its sub-entries follow it
                // directly. num advances only after the whole group.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", consolidatedRiskReport2Variables.t21, num.ToString() + " - ", doc);
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityRiskScore", IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S103", "Cyber Liability Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                            subcount++;
                        }
                    }
                }

                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkRiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S26", "Network Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityRiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S28", "Security Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeRiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S24", "Exchange Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAARiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S25", "HIPAA Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIRiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S27", "PCI Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudRiskScore", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S104", "Microsoft Cloud Risk Score"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                subcount = 1;
                num++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", consolidatedRiskReport2Variables.t30, num.ToString() + " - ", doc);
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityIssueGraph", IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S102", "Cyber Liability Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                            subcount++;
                        }
                    }
                }

                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S36", "Network Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S38", "Security Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S34", "Exchange Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAAIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S35", "HIPAA Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S37", "PCI Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudIssueGraph", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S105", "Microsoft Cloud Issue Graph"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                subcount = 1;
                num++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", consolidatedRiskReport2Variables.t39, num.ToString() +  " - ", doc);
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityIssueSummary", IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S101", "Cyber Liability"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                            subcount++;
                        }
                    }
                }

                if (consolidatedRiskReport2Variables.hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S42", "Network"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S44", "Security"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasExchangeData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S40", "Exchange"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasHIPAAData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAAIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S41", "HIPAA"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasPCIData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S43", "PCI"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                if (consolidatedRiskReport2Variables.hasMsCloudData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudIssueSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S106", "Microsoft Cloud"), num.ToString() + "." + subcount.ToString() + " - ", doc, 1);
                    subcount++;
                }
                subcount = 1;
                num++;

                // Same detail helpers and conditions as the modern branch; each returns the next
                // number for the one after it.
                if (consolidatedRiskReport2Variables.hasNetworkData) num = ToCNetwork(doc, networkData, num, consolidatedRiskReport2Variables);
                if (consolidatedRiskReport2Variables.hasSecurityData) num = ToCSecrity(doc, num, openVasBuilder, securityData, consolidatedRiskReport2Variables, scans);
                if (consolidatedRiskReport2Variables.hasExchangeData) num = ToCExchange(doc, exchangeData, num, consolidatedRiskReport2Variables);
            }
		}

		/// <summary>
		/// Writes the numbered overview heading and its bookmark, the variant-specific t5 and t6
		/// paragraphs, and then two fixed paragraphs, each followed by an empty paragraph.
		/// </summary>
		private static void DisplayOverview(WordDocument doc, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			// The closing paragraphs always use the consolidated category, whichever variant is
			// being built.
			string category = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;

			OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReport2Variables.t22, consolidatedRiskReport2Variables), "Heading 1");
			// The "Overview" bookmark is the target of the first contents entry.
			OfficeWordAPIUtil.AddBookmark("Overview", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReport2Variables.t5, HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReport2Variables.t6, HorizontalAlignmentType.Both);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."), HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
		}

		/// <summary>
		/// Writes a three-column table of the tasks collected in TableOfContent, grouped by module.
		/// A full-width module row is inserted whenever a task's module differs from the previous
		/// task's, so tasks must arrive grouped by module, which the AddRange calls in
		/// TableOfContent ensure. Each task row shows a check or X mark, the task name and its
		/// description. A page break follows the table.
		/// </summary>
		private static void DisplayDiscoveryTasks(WordDocument doc, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			string module = "";
			OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReport2Variables.t23, consolidatedRiskReport2Variables), "Heading 1");
			OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S13", "The following discovery tasks were performed."), HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Widths for the mark, task and description columns. They sum to 100.
			int[] widths = new int[]{5, 35, 60};
			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			Paragraph[] header = new Paragraph[3];
			header[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Both, true);
			header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S14", "Task"), HorizontalAlignmentType.Both, true);
			header[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S15", "Description"), HorizontalAlignmentType.Both, true);

			ReportModernUtil.CreateHeaderRowReportModernization(header, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

			Paragraph[] data = new Paragraph[3];


			foreach (DiscoveryTasksStruct obj in consolidatedRiskReport2Variables.discoveryTask)
			{
                // The cyber variants list only tasks that passed, so an X-mark row never appears
                // in their table.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (!obj.isPassed)
                    {
                        continue;
                    }
                }

				Cell mark = new Cell();
				Cell task = new Cell();
				Cell description = new Cell();
				// module starts empty, so the first task always opens a module row. After that row
				// is added, the cells are replaced, so the mark, task and description go into a
				// new row rather than the cell just used for the module label.
				if (obj.module != module) {
					mark.Add(OfficeWordAPIUtil.CreateParagraph(obj.module, HorizontalAlignmentType.Both, true));
					mark.GridSpan = 3;
					Row newRow = new Row();
					newRow.Add(mark);
					ReportModernUtil.AddRowToTableReportModernization(table, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
					mark = new Cell();
					task = new Cell();
					description = new Cell();
				}
				module = obj.module;
				// isPassed picks the mark. For Exchange and Microsoft Cloud tasks it is always
				// true.
				if (obj.isPassed)
					mark.Add(OfficeWordAPIUtil.Check_Mark());
				else mark.Add(OfficeWordAPIUtil.X_Mark());
				task.Add(OfficeWordAPIUtil.CreateParagraph(obj.task, HorizontalAlignmentType.Both, false));
				description.Add(OfficeWordAPIUtil.CreateParagraph(obj.description, HorizontalAlignmentType.Both, false));
				Row row = new Row();
				row.Add(mark);
				row.Add(task);
				row.Add(description);

				ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
				// The font size of every mark already in the table is reset after each row is
				// added, so the last call covers all rows.
				OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
			}
			doc.Body.Add(table);
			OfficeWordAPIUtil.AddPageBreakNew(doc);
		}

        /// <summary>
        /// Writes the risk score section: a meter for the highest current score across modules
        /// (plus the highest previous score when present), then a two-column table with one meter
        /// per module. All module bookmarks are added to the body before the table, because the
        /// table itself is only appended after the loop.
        /// </summary>
        private static void DisplayRiskScore(WordDocument doc, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
        {
			// The Risk_Meter setting is passed on as the legacy flag when each module's meter is
			// drawn.
			bool isLegacy = OfficeWordAPIUtil.Risk_Meter;

			OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReport2Variables.t21, consolidatedRiskReport2Variables), "Heading 1");
			OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S20", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."), HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// MaxRiskScore reduces the module scores to one current value and, when hasPrevious is
			// set, one previous value. It can also set hasPrevious itself.
			List<int> maxRiskScore = MaxRiskScore(consolidatedRiskReport2Variables.riskScore, consolidatedRiskReport2Variables);
			RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, maxRiskScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
			OfficeWordAPIUtil.AddParagraph(doc, "", HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			int[] widths = new int[]{15, 85};
			Table scoreTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType); 
			Paragraph[] header = new Paragraph[2];
			header[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S16", "Module"), HorizontalAlignmentType.Both, true);
			header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S17", "Risk Score"), HorizontalAlignmentType.Both, true);
			ReportModernUtil.CreateHeaderRowReportModernization(header, widths, "", scoreTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
			Paragraph[] data = new Paragraph[2];
			foreach (RiskScoreStruct obj in consolidatedRiskReport2Variables.riskScore)
			{
                // The snapshot skips the Cyber Liability row. The test rebuilds the bookmark name,
                // so it matches the module string "Cyber Liability" with spaces ignored.
                if (consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                {
                    if ((obj.module.Replace(" ", "") + "RiskScore").Equals("CyberLiabilityRiskScore"))
                    {
                        continue;
                    }
                }

				Cell module = new Cell();
				Cell entry = new Cell();
				if (OfficeWordAPIUtil.ReportModernizationEnabled)
				{
					// The modern layout scales the meter to a width of 500 and keeps its aspect
					// ratio: multiple is 500 divided by the width. Example: a 1000 x 388 bitmap
					// gives multiple 0.5 and is placed at 500 x 194. The bitmap is disposed once
					// the paragraph has been built from it.
					Bitmap std = RiskMeterUtil.GetRiskMeterImage(obj.riskScore, isLegacy, OfficeWordAPIUtil.Risk_Meter2020);
					decimal multiple = 500.0M / std.Width;
					decimal new_width = multiple * std.Width;
					decimal new_height = multiple * std.Height;
					Paragraph picture = ChartsAndGraphs.GetParagraphFromImageScale(std, (int)new_width, (int)new_height, HorizontalAlignmentType.Center);
					std.Dispose();
					module.Add(OfficeWordAPIUtil.CreateParagraph(obj.module, HorizontalAlignmentType.Both, true));
					entry.Add(picture);
				}
				else
				{
					// The other layout always places the meter at 500 x 194, whatever the bitmap's
					// own size.
					Bitmap std = RiskMeterUtil.GetRiskMeterImage(obj.riskScore, isLegacy, OfficeWordAPIUtil.Risk_Meter2020);
					Paragraph picture_scale = ChartsAndGraphs.GetParagraphFromImageScale(std, 500, 194, HorizontalAlignmentType.Center);
					std.Dispose();
					module.Add(OfficeWordAPIUtil.CreateParagraph(obj.module, HorizontalAlignmentType.Both, true));
					entry.Add(picture_scale);
				}
				Row newRow = new Row();
				newRow.Add(module);
				newRow.Add(entry);
                // The bookmark name is, for example, "NetworkRiskScore" or
                // "MicrosoftCloudRiskScore", matching the contents keys built in TableOfContent.
                OfficeWordAPIUtil.AddBookmark((obj.module.Replace(" ", "") + "RiskScore"), doc);
                OfficeWordAPIUtil.AddRowToTable(scoreTable, newRow, 1);
				OfficeWordAPIUtil.SetRowColor(newRow, "white", "tabletext");
			}
			// The findings paragraph t29 is written only when at least one module score exists. It
			// is placed before the table.
			if (consolidatedRiskReport2Variables.riskScore.Count > 0) {
				OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReport2Variables.t29, HorizontalAlignmentType.Both);
			}
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			doc.Body.Add(scoreTable);
			OfficeWordAPIUtil.AddPageBreakNew(doc);
		}

		/// <summary>
		/// Writes the issue graph section: the variant's explanatory t31 text, the combined chart
		/// built from consolidatedIssue (set by IssueSum), the weighted-score legend line, and then
		/// one bookmarked chart per module in issueDictionary order, followed by a page break.
		/// </summary>
		private static void DisplayIssuesGraph(WordDocument doc, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReport2Variables.t30, consolidatedRiskReport2Variables), "Heading 1");
			OfficeWordAPIUtil.AddBookmark("IssueGraph", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReport2Variables.t31, HorizontalAlignmentType.Both);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The combined chart is titled with the section heading text t30. Each module chart
            // below is titled with the module name followed by the localized "Issue Graph".
            doc.Body.Add(ChartQualityIssueSummaryReportModernization(consolidatedRiskReport2Variables.consolidatedIssue, consolidatedRiskReport2Variables.t30, consolidatedRiskReport2Variables));

			Run runReg = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S32", "Weighted Score: "), true);
			Run runTitled = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S33", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			Paragraph paragraphReg = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
			paragraphReg.Add(runReg);
			paragraphReg.Add(runTitled);
			doc.Body.Add(paragraphReg);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            foreach (IssuesStruct issue in consolidatedRiskReport2Variables.issueDictionary)
            {
                // The snapshot skips the Cyber Liability chart and its bookmark, so no contents
                // entry is needed for it, and none is written.
                if (consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                {
                    if ((issue.module.Replace(" ", "") + "IssueGraph").Equals("CyberLiabilityIssueGraph"))
                    {
                        continue;
                    }
                }

                OfficeWordAPIUtil.AddBookmark((issue.module.Replace(" ", "") + "IssueGraph"), doc);
                doc.Body.Add(ChartQualityIssueSummaryReportModernization(issue.issues, issue.module + " " + IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S64", "Issue Graph"), consolidatedRiskReport2Variables));
            }
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

		/// <summary>
		/// For each module in issueDictionary, writes a numbered Heading 2 and bookmark, rebuilds
		/// that module's issue dictionary with GetIssueDetailDataSet, and stores it in
		/// consolidatedIssue, replacing the combined dictionary drawn earlier. The subsections are
		/// numbered under the section number just issued for the Issue Summary heading.
		/// </summary>
		private static void DisplayIssuesSummary(WordDocument doc, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReport2Variables.t39, consolidatedRiskReport2Variables), "Heading 1");
			OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            foreach (IssuesStruct issue in consolidatedRiskReport2Variables.issueDictionary)
            {
                if (consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                {
                    if ((issue.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                    {
                        continue;
                    }
                }

                // isSubsection produces headings such as "5.2 - Security Issue Summary": the
                // section number stays the same and only the subsection counter rises.
                OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(issue.module + " Issue Summary", consolidatedRiskReport2Variables, true), "Heading 2");
                OfficeWordAPIUtil.AddBookmark((issue.module.Replace(" ", "") + "IssueSummary"), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The dictionary is rebuilt from the stored details rather than taken from
                // issueDictionary. It includes previous issues for every module whenever
                // hasPrevious is set.
                consolidatedRiskReport2Variables.consolidatedIssue = GetIssueDetailDataSet(issue.module, consolidatedRiskReport2Variables);

                // When hasIssue is true, the "No issues detected" text is written instead of the
                // legend table. It is set when the dictionary has no entries or when any of its
                // lists is empty. Example: two keys with lists of 3 and 0 items print the text;
                // lists of 3 and 1 items print the table.
                bool hasIssue = false;
                foreach (KeyValuePair<int, List<IssueObj>> issueEntry in consolidatedRiskReport2Variables.consolidatedIssue)
                {
                    if (issueEntry.Value.Count == 0)
                    {
                        hasIssue = true;
                    }
                }
                if (consolidatedRiskReport2Variables.consolidatedIssue.Count == 0)
                {
                    hasIssue = true;
                }

                if (hasIssue)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Both, false, true);
                } else
                {
                    // The legend table uses 3D styling only when the chart quality is
                    // Transparent3D, and it uses the style's alpha value.
                    ReportModernUtil.IssueGraphLegendTableReportModernization(consolidatedRiskReport2Variables.consolidatedIssue, doc, consolidatedRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(consolidatedRiskReport2Variables._reportStyle.GetAlphaValue()));
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            // Trailing page breaks or empty lines at the end of the summaries are removed before
            // the detail sections are appended.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
		}

		/// <summary>
		/// Adds the Exchange detail entries and returns the next free number. Summary and Mobile
		/// Devices are always listed. The mailbox chart needs a non-empty mailboxSizeDictionary and
		/// the distribution lists need at least one group. ExchangeSection applies the same tests,
		/// so the two stay in step.
		/// </summary>
		private static int ToCExchange(WordDocument doc, ExchangeAssessment2 _exchangeData, int num, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables) {
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExchangeSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S46", "Exchange Summary"), num, doc);
				num++;
                if (consolidatedRiskReport2Variables.mailboxSizeDictionary.Count > 0) {
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MailboxSizeChart", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S47", "Mailbox Size versus Quota"), num, doc);
					num++;
				}
				// _exchangeData must be non-null here, since distributionGroups is read directly.
				if (_exchangeData.distributionGroups.Count > 0) {
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DistributionLists", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S48", "Distribution Lists"), num, doc);
					num++;
				}
				ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MobileDeviceUsers", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S49", "Mobile Devices"), num, doc);
				num++;
				return num;
			}
			else
			{
				OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S46", "Exchange Summary"), num.ToString() + " - ", doc);
				num++;
                if (consolidatedRiskReport2Variables.mailboxSizeDictionary.Count > 0) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxSizeChart", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S47", "Mailbox Size versus Quota"), num.ToString() + " - ", doc);
					num++;
				}
				if (_exchangeData.distributionGroups.Count > 0) {
					OfficeWordAPIUtil.AddHyperlinkToBookmark("DistributionLists", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S48", "Distribution Lists"), num.ToString() + " - ", doc);
					num++;
				}
				OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceUsers", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S49", "Mobile Devices"), num.ToString() + " - ", doc);
				num++;
				return num;
			}
		}

		/// <summary>
		/// Adds the network detail entries in the order NetworkSection writes them. Speed test
		/// needs speed-test data and an upload or download value. The asset summary needs a
		/// non-zero MX, web server, printer or SQL server count. The computer entries need
		/// operating system counts, users need enabled users, aging needs computer details, and
		/// storage needs disks. All counts except users come from NetworkDepend.
		/// </summary>
		private static int ToCNetwork(WordDocument doc, AssessmentData data, int num, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				if (data.HasSpeedTestData())
				{
					List<Ndt> ndts = data.GetNdtServer();
					if (!string.IsNullOrEmpty(data.uploadSpeed) || !string.IsNullOrEmpty(data.downloadSpeed))
					{
						ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SpeedTest", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S51", "Internet Speed Test Results"), num, doc);
						num++;
					}
				}
				if (consolidatedRiskReport2Variables._mxRecordCount != 0 || consolidatedRiskReport2Variables._webServerCount != 0 || consolidatedRiskReport2Variables._printerCount != 0 || consolidatedRiskReport2Variables._sqlServerCount != 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S52", "Asset Summary: Total Discovered Assets"), num, doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._osCounts.Count > 0)
				{

					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetComputers", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S53", "Asset Summary: Active Computers"), num, doc);
					num++;
					// One operating-system condition produces three entries (active, all and
					// inactive computers), so num advances by three. The inactive label comes from
					// the ReportSummary category.
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetAllComputer", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S54", "Asset Summary: All Computers"), num, doc);
					num++;
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetInactiveComputer", IL8NHelper._getstring("ReportSummary", "S105", "Asset Summary: Inactive Computers"), num, doc);
					num++;
				}
				if (data.GetEnabledUsersCount() != 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetUser", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S55", "Asset Summary: Users"), num, doc);
					num++;
				}
				// Server and workstation aging share one condition and therefore take two
				// consecutive numbers.
				if (consolidatedRiskReport2Variables._allComputers.Count > 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ServerAging", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S56", "Server Aging"), num, doc);
					num++;
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WorkstationAging", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S57", "Workstation Aging"), num, doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._diskList.Count > 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("AssetStorage", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S58", "Asset Summary: Storage"), num, doc);
					num++;
				}
				return num;
			}
			else
			{
				if (data.HasSpeedTestData())
				{
					List<Ndt> ndts = data.GetNdtServer();
					if (!string.IsNullOrEmpty(data.uploadSpeed) || !string.IsNullOrEmpty(data.downloadSpeed))
					{
						OfficeWordAPIUtil.AddHyperlinkToBookmark("SpeedTest", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S51", "Internet Speed Test Results"), num.ToString() + " - ", doc);
						num++;
					}
				}
				if (consolidatedRiskReport2Variables._mxRecordCount != 0 || consolidatedRiskReport2Variables._webServerCount != 0 || consolidatedRiskReport2Variables._printerCount != 0 || consolidatedRiskReport2Variables._sqlServerCount != 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S52", "Asset Summary: Total Discovered Assets"), num.ToString() + " - ", doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._osCounts.Count > 0)
				{

					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetComputers", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S53", "Asset Summary: Active Computers"), num.ToString() + " - ", doc);
					num++;
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetAllComputer", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S54", "Asset Summary: All Computers"), num.ToString() + " - ", doc);
					num++;
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetInactiveComputer", IL8NHelper._getstring("ReportSummary", "S105", "Asset Summary: Inactive Computers"), num.ToString() + " - ", doc);
					num++;
				}
				if (data.GetEnabledUsersCount() != 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetUser", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S55", "Asset Summary: Users"), num.ToString() + " - ", doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._allComputers.Count > 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ServerAging", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S56", "Server Aging"), num.ToString() + " - ", doc);
					num++;
					OfficeWordAPIUtil.AddHyperlinkToBookmark("WorkstationAging", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S57", "Workstation Aging"), num.ToString() + " - ", doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._diskList.Count > 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetStorage", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S58", "Asset Summary: Storage"), num.ToString() + " - ", doc);
					num++;
				}
				return num;
			}
		}

		/// <summary>
		/// Adds the security detail entries under the same conditions SecuritySection uses and
		/// returns the next number. _openVasBuilder and _securityData must be non-null, since
		/// HasScans and .ad are read directly. Internal vulnerabilities are listed only outside the
		/// cyber variants.
		/// </summary>
		private static int ToCSecrity(WordDocument doc, int num, OpenVasBuilder _openVasBuilder, SecurityAssessment _securityData, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables, OpenVas7Scan[] scans) {
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				if (_openVasBuilder.HasScans())
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExternalVulnerabilities", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S60", "External Vulnerabilities"), num, doc);
					num++;
				}

                

                if (!IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (Issue.HasInternalScans(scans))
                    {

                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InternalVulnerabilities", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S61", "Internal Vulnerabilities"), num, doc);
                        num++;
                    }
                }

				

				// The web content and policy consistency entries depend on the lists cached by
				// SecurityDepend.
				if (consolidatedRiskReport2Variables._restrictionPcts.Count > 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WebContent", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S65", "Unrestricted Web Content"), num, doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._policyConsistency.Count > 0)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("LocalSecurityPolicyConsistency", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S62", "Local Security Policy Consistency"), num, doc);
					num++;
				}
				if (DarkWebNA.hasDarkWebScan(_securityData.ad))
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DarkWebScanSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S66", "Dark Web Scan Summary"), num, doc);
					num++;
				}
				return num;
			}
			else
			{
				if (_openVasBuilder.HasScans())
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalVulnerabilities", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S60", "External Vulnerabilities"), num.ToString() + " - ", doc);
					num++;
				}

                if (!IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (Issue.HasInternalScans(scans))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalVulnerabilities", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S61", "Internal Vulnerabilities"), num.ToString() + " - ", doc);
                        num++;
                    }
                }

				if (consolidatedRiskReport2Variables._restrictionPcts.Count > 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("WebContent", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S65", "Unrestricted Web Content"), num.ToString() + " - ", doc);
					num++;
				}
				if (consolidatedRiskReport2Variables._policyConsistency.Count > 0)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalSecurityPolicyConsistency", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S62", "Local Security Policy Consistency"), num.ToString() + " - ", doc);
					num++;
				}
				if (DarkWebNA.hasDarkWebScan(_securityData.ad))
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("DarkWebScanSummary", IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S66", "Dark Web Scan Summary"), num.ToString() + " - ", doc);
					num++;
				}
				return num;
			}
		}

		/// <summary>
		/// Writes the network detail pages by delegating to NetworkClientRiskReport2, using a fresh
		/// variables object filled from the network data and given the consolidated report style.
		/// Each delegate receives a lambda around GetSectionNumHeadingString, so its headings
		/// continue the consolidated numbering instead of starting again. The conditions match
		/// ToCNetwork. GetNdtServer is called before the hasNetworkData check, so networkData must
		/// be non-null.
		/// </summary>
		private static void NetworkSection(WordDocument doc, AssessmentData networkData, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables) {
			List<Ndt> ndts = networkData.GetNdtServer();
			if (consolidatedRiskReport2Variables.hasNetworkData) {
				NetworkClientRiskReport2.NetworkClientRiskReport2Variables _variables = new NetworkClientRiskReport2.NetworkClientRiskReport2Variables();
				// SetAssetSummary_Data fills the helper's own variables object. Its _reportStyle
				// is set afterwards, so the helper lays out pages with the consolidated style.
				NetworkClientRiskReport2.SetAssetSummary_Data(networkData, _variables);
                _variables._reportStyle = consolidatedRiskReport2Variables._reportStyle;

				if (networkData.HasSpeedTestData()) {
					if (!string.IsNullOrEmpty(networkData.uploadSpeed) || !string.IsNullOrEmpty(networkData.downloadSpeed)) {
						if (OfficeWordAPIUtil.ReportModernizationEnabled) {
							string title = "";
							string text = "";
							// The title and text may come from the helper's custom report
							// template. The localized heading is passed as the fallback argument,
							// and the title is numbered right after.
							CustomReportHelperNA.GetSectionTitleAndText(_variables.customReportTemplate, ref title, ref text, "Internet Speed Test Results", IL8NHelper._getstring("ReportSummary", "S85", "Internet Speed Test Results"));
                            title = GetSectionNumHeadingString(title, consolidatedRiskReport2Variables);
							OfficeWordAPIUtil.AddPageBreakH1(doc, title);
							OfficeWordAPIUtil.AddBookmark("SpeedTest", doc);
							OfficeWordAPIUtil.AddEmptyParagraph(doc);
							OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, text);
							List<Ndt> _networkDiagnosticServers = networkData.GetNdtServer();
							// When NDT servers exist but at least one error was recorded, a
							// message replaces the speed table and gauges.
							if (_networkDiagnosticServers.Count > 0 && networkData.GetNdtErrorCount() > 0) {
								OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("ReportSummary", "S86", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", HorizontalAlignmentType.Both);
							} else {
								// Two-row table: the first row holds the download and upload text,
								// the second row the matching gauges, with download on the left in
								// both rows.
								Table table = new Table();
								Row row = new Row();
								Cell cellLeft = new Cell();
								Paragraph paragraphLeft = new Paragraph();
								Run run1Left = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ReportSummary", "S87", "Download Speed") + ": ");
								Run run2Left = OfficeWordAPIUtil.CreateRun(networkData.downloadSpeed, true);
								paragraphLeft.Add(run1Left);
								paragraphLeft.Add(run2Left);
								paragraphLeft.HorizontalTextAlignment = HorizontalAlignmentType.Center;
								cellLeft.Add(paragraphLeft);

								Cell cellRight = new Cell();
								Paragraph paragraphRight = new Paragraph();
								Run run1Right = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ReportSummary", "S88", "Upload Speed") + ": ");
								Run run2Right = OfficeWordAPIUtil.CreateRun(networkData.uploadSpeed, true);
								paragraphRight.Add(run1Right);
								paragraphRight.Add(run2Right);
								paragraphRight.HorizontalTextAlignment = HorizontalAlignmentType.Center;
								cellRight.Add(paragraphRight);
								row.Add(cellLeft);
								row.Add(cellRight);
								table.Add(row);

								// Speeds are expected as "<number> <unit>". For example, "94.2
								// Mbps" gives 94.2 and "Mbps". float.Parse follows the current
								// thread culture. A value with no space, or with a first part that
								// is not a number, throws; the outer catch then ends the run
								// without a saved document.
								string[] upload = networkData.uploadSpeed.Split(' ');
								float value_upload = float.Parse(upload[0]);
								string unit_upload = upload[1];
								Bitmap image_upload = RiskMeterUtil.DrawInternetSpeedometer2020(value_upload, unit_upload);
								byte[] ms_upload = OfficeWordAPIUtil.BmpToBytes(image_upload);
								// Both gauges are placed at the same fixed 312 by 297 size.
								DrawingObject picture_upload = Graphics.GetPicture(ms_upload, 312, 297);

								string[] download = networkData.downloadSpeed.Split(' ');
								float value_download = float.Parse(download[0]);
								string unit_download = download[1];
								Bitmap image_download = RiskMeterUtil.DrawInternetSpeedometer2020(value_download, unit_download);
								byte[] ms_download = OfficeWordAPIUtil.BmpToBytes(image_download);
								DrawingObject picture_download = Graphics.GetPicture(ms_download, 312, 297);

								Paragraph paragraph_upload = new Paragraph();
								Run run_upload = new Run();
								run_upload.Add(picture_upload);
								paragraph_upload.Add(run_upload);
								Paragraph paragraph_download = new Paragraph();
								Run run_download = new Run();
								run_download.Add(picture_download);
								paragraph_download.Add(run_download);

								Row newRow = new Row();
								Cell download_cell = new Cell();
								Cell upload_cell = new Cell();
								download_cell.Add(paragraph_download);
								upload_cell.Add(paragraph_upload);
								newRow.Add(download_cell);
								newRow.Add(upload_cell);
								table.Add(newRow);
								doc.Body.Add(table);
							}
						} else {
							// The non-modern layout passes the numbered title to
							// AddSpeedtestGauges, which writes the section itself.
							string title = "";
							string text = "";
							CustomReportHelperNA.GetSectionTitleAndText(_variables.customReportTemplate, ref title, ref text, "Internet Speed Test Results", IL8NHelper._getstring("ReportSummary", "S85", "Internet Speed Test Results"));
                            title = GetSectionNumHeadingString(title, consolidatedRiskReport2Variables);
                            NetworkClientRiskReport2.AddSpeedtestGauges(doc, networkData, _variables, title);
						}
					}
				}

				if (consolidatedRiskReport2Variables._mxRecordCount != 0 || consolidatedRiskReport2Variables._webServerCount != 0 || consolidatedRiskReport2Variables._printerCount != 0 || consolidatedRiskReport2Variables._sqlServerCount != 0) {
					// Each asset page is followed by a page break. The users page is followed by
					// SecurityGroup, which gets no heading function and so takes no section number
					// from here.
					NetworkClientRiskReport2.AssetSummary_TotalDiscoveredAssets(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
					OfficeWordAPIUtil.AddPageBreakNew(doc);
				}
				if (consolidatedRiskReport2Variables._osCounts.Count > 0) {
					NetworkClientRiskReport2.AssetSummary_ActiveComputers(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					NetworkClientRiskReport2.AssetSummary_AllInactiveComputers(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
					OfficeWordAPIUtil.AddPageBreakNew(doc);
				}
				if (networkData.GetEnabledUsersCount() != 0) {
					NetworkClientRiskReport2.AssetSummary_Users(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
					NetworkClientRiskReport2.SecurityGroup(doc, networkData, _variables);
				}
				if (consolidatedRiskReport2Variables._allComputers.Count > 0) {
					NetworkClientRiskReport2.ServerAgingCharts(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					NetworkClientRiskReport2.WorkstationAgingCharts(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
				if (consolidatedRiskReport2Variables._diskList.Count > 0) {
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					NetworkClientRiskReport2.DiskCapacityCharts(doc, networkData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
			}
		}

		/// <summary>
		/// Writes the security detail pages through SecurityClientRiskReport2. Each page is
		/// preceded by a page break and numbered through GetSectionNumHeadingString. The conditions
		/// match ToCSecrity: external scans, internal scans outside the cyber variants, web content
		/// restrictions, policy consistency and a dark web scan.
		/// </summary>
		private static void SecuritySection(Customization.ReportTheme theme, WordDocument doc, OpenVasBuilder openVasBuilder, SecurityAssessment securityData, OpenVas7Scan[] scans, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables) {
			if (consolidatedRiskReport2Variables.hasSecurityData) {
				SecurityClientRiskReport2.SecurityClientRiskReport2Variables _variables = new SecurityClientRiskReport2.SecurityClientRiskReport2Variables();
				if (openVasBuilder.HasScans()) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					SecurityClientRiskReport2.ExternalVulnerabilities(theme, doc, openVasBuilder, consolidatedRiskReport2Variables._reportStyle, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}

                if (!IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
                {
                    if (Issue.HasInternalScans(scans))
                    {
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                        SecurityClientRiskReport2.InternalVulnerabilities(theme, doc, scans, consolidatedRiskReport2Variables._reportStyle, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
                    }
                }

				if (consolidatedRiskReport2Variables._restrictionPcts.Count > 0) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					SecurityClientRiskReport2.WebContent(doc, securityData, consolidatedRiskReport2Variables._reportStyle, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
				if (consolidatedRiskReport2Variables._policyConsistency.Count > 0) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					SecurityClientRiskReport2.LocalSecurityPolicyConsistency(doc, securityData, consolidatedRiskReport2Variables._reportStyle, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
				if (DarkWebNA.hasDarkWebScan(securityData.ad)) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					SecurityClientRiskReport2.DarkWebScanSummary(doc, securityData, consolidatedRiskReport2Variables._reportStyle, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
			}
		}

		/// <summary>
		/// Writes the Exchange detail pages through ExchangeClientRiskReport2, after copying in the
		/// mailbox size, quota and user dictionaries that GetQuotaDictionaries filled earlier. Each
		/// page is preceded by a page break. The summary and mobile device pages are always
		/// written, matching ToCExchange.
		/// </summary>
		private static void ExchangeSection(WordDocument doc, ExchangeAssessment2 _exchangeData, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables) {
			if (consolidatedRiskReport2Variables.hasExchangeData) {
				ExchangeClientRiskReport2.ExchangeClientRiskReport2Variables _variables = new ExchangeClientRiskReport2.ExchangeClientRiskReport2Variables();
                _variables.mailboxSizeDictionary = consolidatedRiskReport2Variables.mailboxSizeDictionary;
                _variables.mailboxQuotaDictionary = consolidatedRiskReport2Variables.mailboxQuotaDictionary;
                _variables.usersDictionary = consolidatedRiskReport2Variables.usersDictionary;
				_variables._reportStyle = consolidatedRiskReport2Variables._reportStyle;

				OfficeWordAPIUtil.AddPageBreakNew(doc);
				ExchangeClientRiskReport2.ExchangeSummary(doc, _exchangeData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				if (consolidatedRiskReport2Variables.mailboxSizeDictionary.Count > 0) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					ExchangeClientRiskReport2.MailboxSizeChart(doc, _exchangeData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
				if (_exchangeData.distributionGroups.Count > 0) {
					OfficeWordAPIUtil.AddPageBreakNew(doc);
					ExchangeClientRiskReport2.DistributionLists(doc, _exchangeData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
				}
				OfficeWordAPIUtil.AddPageBreakNew(doc);
				ExchangeClientRiskReport2.MobileDeviceUsers(doc, _exchangeData, _variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReport2Variables));
			}
		}

		private static void HIPAASection(WordDocument doc)
		{
			return;
		}

		private static void PCISection(WordDocument doc)
		{
			return;
		}

		/// <summary>
		/// One row of the discovery tasks table. module labels the group row. isPassed selects the
		/// check or X mark and, in the cyber variants, whether the row is shown at all.
		/// </summary>
		public struct DiscoveryTasksStruct
		{
			public string module;
			public bool isPassed;
			public string task;
			public string description;
		}

		/// <summary>
		/// riskScore holds zero to two values. The score of the current issues is added first when
		/// there are current issues, then the score of the previous issues when there are previous
		/// issues. MaxRiskScore reads element 0 and element 1.
		/// </summary>
		public struct RiskScoreStruct
		{
			public string module;
			public List<int> riskScore;
		}

		/// <summary>
		/// issues is a SortedDictionary keyed by int, so it is enumerated in ascending key order.
		/// Each key maps to the issues that IssueUtil.GetIssueList produced.
		/// </summary>
		public struct IssuesStruct
		{
			public string module;
			public SortedDictionary<int, List<IssueObj>> issues;
		}

		/// <summary>
		/// Converts each stored network discovery task into a table row under the "Network" module.
		/// Its discovered flag becomes isPassed, and the original order is kept.
		/// </summary>
		private static List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
		{
			List<DiscoveryTask> tasks = data.GetDiscoveryTasks();
			List<DiscoveryTasksStruct> val = new List<DiscoveryTasksStruct>();
			foreach (SQLite.Data.DiscoveryTask task in tasks)
			{
				DiscoveryTasksStruct discoveryTasksStruct = default(DiscoveryTasksStruct);
				discoveryTasksStruct.module = "Network";
				discoveryTasksStruct.isPassed = task.discovered;
				discoveryTasksStruct.task = task.task;
				discoveryTasksStruct.description = task.description;
				val.Add(discoveryTasksStruct);
			}
			return val;
		}

		/// <summary>
		/// Builds eight security tasks in a fixed order. The two protocol tasks pass when testports
		/// is set, user controls when testurls is set, wireless when any Wi-Fi scan exists,
		/// external vulnerabilities when the builder has scans, and the share and policy tasks when
		/// the computer list is not empty. wifiScans and openVasBuilder must be non-null.
		/// </summary>
		private static List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<DiscoveryTasksStruct> tasks = new List<DiscoveryTasksStruct>();
			DiscoveryTasksStruct antiVirus = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.testports,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S67", "Detect System Protocol Leakage"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S68", "Detects outbound protocols that should not be allowed.")
			};
			DiscoveryTasksStruct networkBestPractices = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.testports,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S69", "Detect Unrestricted Protocols"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S70", "Detects system controls for protocols that should be allowed but restricted.")
			};
			DiscoveryTasksStruct diagnostics = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.testurls,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S71", "Detect User Controls"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S72", "Determines if controls are in place for user web browsing.")
			};
			DiscoveryTasksStruct wireless = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = wifiScans.Count > 0,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S73", "Detect Wireless Access"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S74", "Detects and determines if wireless networks are available and secured.")
			};
			DiscoveryTasksStruct vulnerability = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = openVasBuilder.HasScans(),
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S75", "External Security Vulnerabilities"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S76", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.")
			};
			DiscoveryTasksStruct shares = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.ComputerList.Count > 0,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S77", "Network Share Permissions"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S78", "Documents access to file system shares.")
			};
			DiscoveryTasksStruct domainSecurity = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.ComputerList.Count > 0,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S79", "Domain Security Policy"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S80", "Documents domain computer and domain controller security policies.")
			};
			DiscoveryTasksStruct localSecurity = new DiscoveryTasksStruct
			{
				module = "Security",
				isPassed = securityData.ComputerList.Count > 0,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S81", "Local Security Policy"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S82", "Documents and assesses consistency of local security policies.")
			};
			tasks.Add(antiVirus);
			tasks.Add(networkBestPractices);
			tasks.Add(diagnostics);
			tasks.Add(wireless);
			tasks.Add(vulnerability);
			tasks.Add(shares);
			tasks.Add(domainSecurity);
			tasks.Add(localSecurity);
			return tasks;
		}

		/// <summary>
		/// Builds nine Exchange tasks in a fixed order, each always marked passed. The list is
		/// requested only when Exchange data exists.
		/// </summary>
		private static List<DiscoveryTasksStruct> DiscoveryTasksExchange(ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<DiscoveryTasksStruct> tasks = new List<DiscoveryTasksStruct>();
			DiscoveryTasksStruct exchangeProperties = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S83", "Exchange Properties"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S84", "Documents Exchange Server properties.")
			};
			DiscoveryTasksStruct mailboxProperties = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S85", "Mailbox Properties"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S86", "Documents all mailbox properties.")
			};
			DiscoveryTasksStruct userProperties = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S87", "User Properties"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S88", "Documents all user properties.")
			};
			DiscoveryTasksStruct mailboxPermissions = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S89", "Mailbox Permissions"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S90", "Discovers mailbox permissions by mailbox and by Active Directory user.")
			};
			DiscoveryTasksStruct retentionPolicies = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S91", "Retention Policies"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S92", "Documents all mailbox retention policies and associated mailboxes.")
			};
			DiscoveryTasksStruct distributionLists = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S93", "Distribution Lists"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S94", "Records distribution lists along with their members and associated groups.")
			};
			DiscoveryTasksStruct publicFolders = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S95", "Public Folders"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S96", "Discovers and documents mobile device users and devices.")
			};
			DiscoveryTasksStruct mobileDeviceUsers = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S97", "Mobile Device Users"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S98", "Documents and assesses consistency of local security policies.")
			};
			DiscoveryTasksStruct mailboxSizes = new DiscoveryTasksStruct
			{
				module = "Exchange",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S99", "Analyze Mailbox Sizes and Quotas"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S100", "Compares mailbox usage to allocated quotas.")
			};
			tasks.Add(exchangeProperties);
			tasks.Add(mailboxProperties);
			tasks.Add(userProperties);
			tasks.Add(mailboxPermissions);
			tasks.Add(retentionPolicies);
			tasks.Add(distributionLists);
			tasks.Add(publicFolders);
			tasks.Add(mobileDeviceUsers);
			tasks.Add(mailboxSizes);
			return tasks;
		}

		/// <summary>
		/// Builds a single Microsoft Cloud task that is always marked passed.
		/// </summary>
		private static List<DiscoveryTasksStruct> DiscoveryTasksMsCloud(ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<DiscoveryTasksStruct> tasks = new List<DiscoveryTasksStruct>();
			DiscoveryTasksStruct msCloudScan = new DiscoveryTasksStruct
			{
				module = "Microsoft Cloud",
				isPassed = true,
				task = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S107", "Microsoft Cloud Scan"),
				description = IL8NHelper._getstring(consolidatedRiskReport2Variables.category, "S108", "Performed Microsoft Cloud Scan.")
			};
			tasks.Add(msCloudScan);
			return tasks;
		}

		/// <summary>
		/// Appends one RiskScoreStruct for the module, scoring each non-empty list with
		/// Issue.CalculateRiskScore. Example: 4 current issues and no previous ones give a
		/// one-element list. Both lists must be non-null, because Count is read on each.
		/// </summary>
		private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<int> riskScores = new List<int>();
			if (currentIssues.Count > 0) riskScores.Add(Issue.CalculateRiskScore(currentIssues));
			if (previousIssues.Count > 0) riskScores.Add(Issue.CalculateRiskScore(previousIssues));
			RiskScoreStruct riskScore = new RiskScoreStruct
			{
				module = moduleString,
				riskScore = riskScores
			};
			consolidatedRiskReport2Variables.riskScore.Add(riskScore);
		}

		/// <summary>
		/// Appends one IssuesStruct for the module. An empty previous list is turned into null
		/// before IssueUtil.GetIssueList is called, so an empty earlier run is treated the same as
		/// having none. previousIssues must be non-null, since Count is read first.
		/// </summary>
		private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			if (previousIssues.Count == 0)
            {
				previousIssues = null;
            }
			IssuesStruct issueStruct = new IssuesStruct
            {
                module = moduleString,
                issues = IssueUtil.GetIssueList(currentIssues, previousIssues)
            };
			consolidatedRiskReport2Variables.issueDictionary.Add(issueStruct);
		}

		/// <summary>
		/// Picks six HIPAA worksheets by title, in a fixed order, taking the first match for each.
		/// A null first match is skipped. A lookup that throws, for example when [0] is taken from
		/// a result with no match, is caught and logged; the list returned then holds only the
		/// worksheets found before that point.
		/// </summary>
		public static List<Survey.Model.Survey> SetHIPAASurveys(List<Survey.Model.Survey> surveys)
		{
			List<Survey.Model.Survey> _surveys = new List<Survey.Model.Survey>();

			Survey.Model.Survey onSiteSurvey = null;
			Survey.Model.Survey securitySurvey = null;
			Survey.Model.Survey userIdentificationSurvey = null;
			Survey.Model.Survey networkIdentificationSurvey = null;
			Survey.Model.Survey computerIdentificationSurvey = null;
			Survey.Model.Survey inactiveComputerSurvey = null;

			try {
				onSiteSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_ONSITESURVEY)[0];
				if (onSiteSurvey != null) _surveys.Add(onSiteSurvey);

				securitySurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
				if (securitySurvey != null) _surveys.Add(securitySurvey);

				userIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_USERIDENTIFICATION)[0];
				if (userIdentificationSurvey != null) _surveys.Add(userIdentificationSurvey);

				networkIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
				if (networkIdentificationSurvey != null) _surveys.Add(networkIdentificationSurvey);

				computerIdentificationSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
				if (computerIdentificationSurvey != null) _surveys.Add(computerIdentificationSurvey);


				inactiveComputerSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Model.Hipaa.HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION)[0];
				if (inactiveComputerSurvey != null) _surveys.Add(inactiveComputerSurvey);
			}
			catch (Exception e) {
				ReportLogger.Log("Error generating document: " + e);
			}
			return _surveys;
		}

		/// <summary>
		/// Picks fourteen PCI worksheets by title, in a fixed order, taking the first match for
		/// each. The failure handling matches SetHIPAASurveys: the first lookup that throws ends
		/// the sequence, and the worksheets found so far are returned.
		/// </summary>
		public static List<Survey.Model.Survey> SetPCISurveys(List<Survey.Model.Survey> surveys)
		{
			List<Survey.Model.Survey> _surveys = new List<Survey.Model.Survey>();

			Survey.Model.Survey cardholderSurvey = null;
			Survey.Model.Survey servicesSurvey = null;
			Survey.Model.Survey preSurvey = null;
			Survey.Model.Survey postSurvey = null;
			Survey.Model.Survey externalPortSecuritySurvey = null;
			Survey.Model.Survey serverFunctionIdSurvey = null;
			Survey.Model.Survey antiVirusSurvey = null;
			Survey.Model.Survey verifySurvey = null;
			Survey.Model.Survey userIdSurvey = null;
			Survey.Model.Survey compensatingSurvey = null;
			Survey.Model.Survey panSurvey = null;
			Survey.Model.Survey gate1 = null;
			Survey.Model.Survey gate2 = null;
			Survey.Model.Survey detSelection = null;

			try {
				cardholderSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
				if (cardholderSurvey != null) _surveys.Add(cardholderSurvey);

				servicesSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES)[0];
				if (servicesSurvey != null) _surveys.Add(servicesSurvey);

				preSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ)[0];
				if (preSurvey != null) _surveys.Add(preSurvey);

				postSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_POSTQ)[0];
				if (postSurvey != null) _surveys.Add(postSurvey);

				externalPortSecuritySurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET)[0];
				if (externalPortSecuritySurvey != null) _surveys.Add(externalPortSecuritySurvey);

				serverFunctionIdSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET)[0];
				if (serverFunctionIdSurvey != null) _surveys.Add(serverFunctionIdSurvey);

				antiVirusSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];
				if (antiVirusSurvey != null) _surveys.Add(antiVirusSurvey);

				verifySurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ)[0];
				if (verifySurvey != null) _surveys.Add(verifySurvey);

				userIdSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET)[0];
				if (userIdSurvey != null) _surveys.Add(userIdSurvey);

				compensatingSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET)[0];
				if (compensatingSurvey != null) _surveys.Add(compensatingSurvey);

				panSurvey = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET)[0];
				if (panSurvey != null) _surveys.Add(panSurvey);

				gate1 = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_GATE1)[0];
				if (gate1 != null) _surveys.Add(gate1);

				gate2 = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_GATE2)[0];
				if (gate2 != null) _surveys.Add(gate2);

				detSelection = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_DETAILEDSCANSELECTION)[0];
				if (detSelection != null) _surveys.Add(detSelection);
			}
			catch (Exception e) {
				ReportLogger.Log("Error generating document: " + e);
			}
			return _surveys;
		}

        /// <summary>
        /// Picks eight cyber-liability worksheets by title, in a fixed order, taking the first
        /// match for each. The first lookup that throws ends the sequence after logging, and the
        /// worksheets found up to that point are returned.
        /// </summary>
        public static List<Survey.Model.Survey> SetCLSurveys(List<Survey.Model.Survey> surveys)
        {
            List<Survey.Model.Survey> _surveys = new List<Survey.Model.Survey>();

            Survey.Model.Survey cyberLiabilityWorksheet = null;
            Survey.Model.Survey cyberLiabilityWorksheetSelection = null;
            Survey.Model.Survey cyberLiabilityUserReview = null;
            Survey.Model.Survey compensatingControlsWorksheet = null;
            Survey.Model.Survey antiVirusVerification = null;
            Survey.Model.Survey fileScanSelection = null;
            Survey.Model.Survey fileScanValidation = null;
            Survey.Model.Survey externalPortUse = null;

            try
            {
                cyberLiabilityWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET)[0];
                if (cyberLiabilityWorksheet != null) _surveys.Add(cyberLiabilityWorksheet);

                cyberLiabilityWorksheetSelection = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_INSURANCE_SELECTION_WORKSHEET)[0];
                if (cyberLiabilityWorksheetSelection != null) _surveys.Add(cyberLiabilityWorksheetSelection);

                cyberLiabilityUserReview = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET)[0];
                if (cyberLiabilityUserReview != null) _surveys.Add(cyberLiabilityUserReview);

                compensatingControlsWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET)[0];
                if (compensatingControlsWorksheet != null) _surveys.Add(compensatingControlsWorksheet);

                antiVirusVerification = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET)[0];
                if (antiVirusVerification != null) _surveys.Add(antiVirusVerification);

                fileScanSelection = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_FILE_SCAN_SELECTION_WORKSHEET)[0];
                if (fileScanSelection != null) _surveys.Add(fileScanSelection);

                fileScanValidation = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET)[0];
                if (fileScanValidation != null) _surveys.Add(fileScanValidation);

                externalPortUse = SurveyHelper.GetSurveysWithTitle(surveys, CyberLiabilityConstants.TITLE_EXTERNALPORTUSEWORKSHEET)[0];
                if (externalPortUse != null) _surveys.Add(externalPortUse);
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }
            return _surveys;
        }


        /// <summary>
        /// Draws an issue bar chart in the style's chart quality and wraps it in a paragraph 640
        /// wide. Legacy keeps the bitmap's height. Standard2D and Transparent3D use the larger
        /// chart and a third of its height; for example, a bitmap 1200 tall is placed at 400. Any
        /// other quality returns an empty paragraph.
        /// </summary>
        private static Paragraph ChartQualityIssueSummaryReportModernization(SortedDictionary<int, List<IssueObj>> issueDictionary, string graphText, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true);
			Paragraph paragraph = new Paragraph();
			if (consolidatedRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				Bitmap graph = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, extraChartSettings);
				paragraph = ChartsAndGraphs.GetParagraphFromImageScale(graph, 640, graph.Height, HorizontalAlignmentType.Center);
				graph.Dispose();
			}
			else if (consolidatedRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				// The third argument chooses 2D here and 3D in the next branch, and the alpha
				// value comes from the report style.
				Bitmap graph = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(consolidatedRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
				paragraph = ChartsAndGraphs.GetParagraphFromImageScale(graph, 640, graph.Height / 3, HorizontalAlignmentType.Center);
				graph.Dispose();
			}
            else if (consolidatedRiskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap graph = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(consolidatedRiskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettings);
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(graph, 640, graph.Height / 3, HorizontalAlignmentType.Center);
                graph.Dispose();
            }
			return paragraph;
		}

		/// <summary>
		/// Caches the counts and lists that decide which network detail pages and contents entries
		/// appear: web ports, printers, SQL servers, MX records, operating system counts (with
		/// "Unidentified OS" as the label argument), base computer details and disks. The summary
		/// information read here is not stored.
		/// </summary>
		private static void NetworkDepend(AssessmentData data, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			SummaryInformation summary = data.GetSummaryInformation();
            consolidatedRiskReport2Variables._webServerCount = data.GetWebPortsCount();
            consolidatedRiskReport2Variables._printerCount = data.GetPrinterCount();
            consolidatedRiskReport2Variables._sqlServerCount = data.GetSqlServersCount();
            consolidatedRiskReport2Variables._mxRecordCount = data.GetMxRecordsCount();

            consolidatedRiskReport2Variables._osCounts = data.GetOperatingSystemCounts("Unidentified OS");
            consolidatedRiskReport2Variables._allComputers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            consolidatedRiskReport2Variables._diskList = DiskUtil.GetDiskList(data);

        }

        /// <summary>
        /// Caches the web site category restriction percentages and the policy consistency results.
        /// Their Count decides whether the web content and policy consistency pages appear.
        /// </summary>
        private static void SecurityDepend(SecurityAssessment securityData, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
            consolidatedRiskReport2Variables._restrictionPcts = securityData.GetSiteCategoryRestrictionPcts();
            consolidatedRiskReport2Variables._policyConsistency = securityData.GetPolicyConsistency();
		}

		/// <summary>
		/// Returns the highest current score across modules, plus the highest previous score when
		/// hasPrevious is set. Example: Network [40, 55] and Security [70] give current maxima {40,
		/// 70} and previous {55}, so the result is [70, 55]. The snapshot ignores Cyber Liability.
		/// A module with two values also sets hasPrevious.
		/// </summary>
		private static List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<int> maxScore = new List<int>();
			List<int> maxPreviousScore = new List<int>();
			foreach (RiskScoreStruct val in riskScore)
            {
                if (consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                {
                    if (val.module.Equals("Cyber Liability"))
                    {
                        continue;
                    }
                }

                if (val.riskScore.Count >= 1)
                {
                    maxScore.Add(val.riskScore.ElementAt(0));
                    if (val.riskScore.Count >= 2)
                    {
                        maxPreviousScore.Add(val.riskScore.ElementAt(1));
                        consolidatedRiskReport2Variables.hasPrevious = true;
                    }
                }
            }
            if (maxScore.Count == 0)
            {
               // make sure we're not trying to get a max value from an empty set.
               maxScore.Add(0);
            }
            // The same zero guard for the previous list. Its 0 is reported only when hasPrevious
            // is set.
            if (maxPreviousScore.Count == 0)
            {
                maxPreviousScore.Add(0);
            }

			List<int> maxRiskScore = new List<int>();
			maxRiskScore.Add(maxScore.Max());
            // hasPrevious may already be true from issue gathering even when no module score has a
            // second value. In that case the previous value reported is the 0 placeholder.
            if (consolidatedRiskReport2Variables.hasPrevious)
            {
                maxRiskScore.Add(maxPreviousScore.Max());
            } 
			return maxRiskScore;

		}

		/// <summary>
		/// Rebuilds one module's issue dictionary from the stored detail lists. The module string
		/// must be one of the literal names used in TableOfContent. An unknown name, or Cyber
		/// Liability in the snapshot, returns an empty dictionary. Previous details are included
		/// for every module only when hasPrevious is set.
		/// </summary>
		private static SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			SortedDictionary<int, List<IssueObj>> issueDictionary = new SortedDictionary<int, List<IssueObj>>();
			switch (module)
			{
                case "Cyber Liability":
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentCLIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousCLIssueDetail : null);
                    }
                    break;
				case "Network":
					issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentNetworkIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousNetworkIssueDetail : null);
					break;
				case "Security":
					issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentSecurityIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousSecurityIssueDetail : null);
					break;
				case "Exchange":
					issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentExchangeIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousExchangeIssueDetail : null);
					break;
				case "HIPAA":
					issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentHIPAAIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousHIPAAIssueDetail : null);
					break;
				case "PCI":
					issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentPCIIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousPCIIssueDetail : null);
					break;
                case "Microsoft Cloud":
                    issueDictionary = IssueUtil.GetIssueList(consolidatedRiskReport2Variables.currentMsCloudIssueDetail, consolidatedRiskReport2Variables.hasPrevious ? consolidatedRiskReport2Variables.previousMsCloudIssueDetail : null);
                    break;
            }

			return issueDictionary;
		}

		/// <summary>
		/// Joins the current issue lists of Cyber Liability (full cyber report only), Network,
		/// Security, Exchange, HIPAA and PCI into one list and, when hasPrevious is set, the
		/// matching previous lists into a second one, then builds a single dictionary with
		/// IssueUtil.GetIssueList. AddRange throws on null, so each list read here must be
		/// non-null, even for modules without data.
		/// </summary>
		private static SortedDictionary<int, List<IssueObj>> IssueSum(ConsolidatedRiskReport2Variables consolidatedRiskReport2Variables)
		{
			List<IssueDetail> consolidatedIssue = new List<IssueDetail>();

			if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
			{
                if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReport2Variables.hasCLData)
                    {
                        consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentCLIssueDetail);
                    }
                }
                
			}

			consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentNetworkIssueDetail);
			consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentSecurityIssueDetail);
			consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentExchangeIssueDetail);
			consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentHIPAAIssueDetail);
			consolidatedIssue.AddRange(consolidatedRiskReport2Variables.currentPCIIssueDetail);

			List<IssueDetail> oldConsolidatedIssue = new List<IssueDetail>();
			if (consolidatedRiskReport2Variables.hasPrevious) {

				if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReport2Variables))
				{
                    if (!consolidatedRiskReport2Variables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReport2Variables.hasCLData)
                        {
                            oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousCLIssueDetail);
                        }
                    }
				}

				oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousNetworkIssueDetail);
				oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousSecurityIssueDetail);
				oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousExchangeIssueDetail);
				oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousHIPAAIssueDetail);
				oldConsolidatedIssue.AddRange(consolidatedRiskReport2Variables.previousPCIIssueDetail);

				// With no previous data, null is passed rather than an empty list, in the same way
				// GetIssuesStruct does.
				return IssueUtil.GetIssueList(consolidatedIssue, oldConsolidatedIssue);
			} else {
				return IssueUtil.GetIssueList(consolidatedIssue, null);
			}
		}

        /// <summary>
        /// Numbers a heading from the counters on crrv, which it also advances. A top-level call
        /// increments sectionNumber and resets subsectionNumber to 0. A subsection call increments
        /// only subsectionNumber. Example: from section 4, a top-level call returns "5 - Issue
        /// Summary", and two subsection calls then return "5.1 - Network Issue Summary" and "5.2 -
        /// Security Issue Summary". Calls must follow document order for the numbers to match the
        /// contents.
        /// </summary>
        private static string GetSectionNumHeadingString(string heading, ConsolidatedRiskReport2Variables crrv, bool isSubsection = false)
        {
            if (isSubsection)
            {
                crrv.subsectionNumber++;
                return string.Format("{0}.{1} - {2}", crrv.sectionNumber, crrv.subsectionNumber, heading);
            }
            else
            {
                crrv.sectionNumber++;
                crrv.subsectionNumber = 0;
                return string.Format("{0} - {1}", crrv.sectionNumber, heading);
            }
        }
    }
}
