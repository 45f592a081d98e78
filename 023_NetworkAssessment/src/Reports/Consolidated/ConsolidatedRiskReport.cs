/*
 * Builds a Word risk report with the Independentsoft.Office.Word library, combining issue results
 * from the network, security, Exchange, HIPAA, PCI and Microsoft cloud modules and, for the two
 * cyber risk variants, cyber liability. Where previous data exists it compares it with the current
 * run. GenerateAssessmentDocumentBytes picks the variant from the passed report name and loads
 * localized texts into one shared ConsolidatedRiskReportVariables object.
 * GenerateAssessmentDocument then fills that object with has-data flags, issue details and count
 * collections, and writes the sections in a fixed order. TableOfContent must run before the
 * Display methods, because it also builds the risk score, issue and discovery task lists they
 * read. Heading numbers come from counters on the shared object, so the section order must match
 * the numbering used in the table of contents.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;
using NetworkAssessment.Reports;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office;
using Independentsoft.Office.Word.Tables;
using System.Windows.Forms;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Exchange2.Data;
using System.Threading;
using System.Globalization;
using System.Data.Odbc;
using System.Data.Common;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Consolidated;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using DiskUtil = NetworkAssessment.Reports.Util.DiskUtil;

namespace NetworkAssessment.Reports.Consolidated
{
    /// <summary>
    /// Static report builder: no instance state is kept; every step reads and writes the
    /// ConsolidatedRiskReportVariables object passed along, so one object belongs to one document
    /// run.
    /// </summary>
    public class ConsolidatedRiskReport
    {

        /// <summary>
        /// Display names that GenerateAssessmentDocumentBytes compares with passedReportName to
        /// pick the report variant; comparison is exact and case-sensitive through string.Equals.
        /// </summary>
        public const string CONSOLIDATED_RISK_REPORT_NAME = "Consolidated Risk Report";
        public const string CYBER_RISK_ANALYSIS_REPORT_NAME = "Cyber Risk Analysis Report";
        public const string CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME = "Cyber Risk Analysis Update";
        /// <summary>
        /// Category keys used both as localization categories for IL8NHelper lookups and as the
        /// values of affectedTextCategory that IsCyberRiskOrCyberRiskSnapshot tests.
        /// </summary>
        public const string CONSOLIDATED_RISK_REPORT_CATEGORY_NAME = "ConsolidatedRiskReport";
        public const string CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME = "CyberRiskAnalysisReport";
        public const string CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME = "CyberRiskAnalysisSnapshot";

        /// <summary>
        /// One row of the risk score table and one input to MaxRiskScore, built by GetRiskScore for
        /// each module that has data.
        /// </summary>
        public struct RiskScoreStruct
        {
            public string module;
            /// <summary>
            /// Holds up to two scores: GetRiskScore adds the current score only when current issues
            /// exist and then the previous score only when previous issues exist, so with no
            /// current issues but some previous ones the previous score ends up at index 0.
            /// </summary>
            public List<int> riskScore;
        }

        /// <summary>
        /// One module's issues as returned by IssueUtil.GetIssueList, kept in ascending key order
        /// by the SortedDictionary; DisplayIssuesGraph draws one chart per entry and
        /// DisplayIssuesSummary one heading per entry.
        /// </summary>
        public struct IssuesStruct
        {
            public string module;
            /// <summary>
            /// Keys and list contents come from IssueUtil.GetIssueList; this class only counts
            /// lists and passes the dictionary on to chart and legend helpers.
            /// </summary>
            public SortedDictionary<int, List<IssueObj>> issues;
        }

        /// <summary>
        /// One row of the discovery task table; module doubles as the group header text, so rows of
        /// the same module must be contiguous in the list for a single header to appear.
        /// </summary>
        public struct DiscoveryTasksStruct
        {
            public string module;
            /// <summary>
            /// Chooses the check mark or X mark in the table, and for the cyber variants a false
            /// value hides the row entirely.
            /// </summary>
            public bool isPassed;
            public string task;
            public string description;
        }

        /// <summary>
        /// Tells the two cyber variants apart from the consolidated one; affectedTextCategory must
        /// already be set, since Equals is called on it, and GenerateAssessmentDocumentBytes always
        /// sets it before any caller reaches this.
        /// </summary>
        public static bool IsCyberRiskOrCyberRiskSnapshot(ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            if (consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME) ||
                consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Public entry point: chooses the report variant, loads its localized texts, renders the
        /// document into a MemoryStream and returns its bytes. The previous-run parameters may be
        /// passed even for a first run; every previous block later is guarded by a HasPrevious
        /// check. passedReportName defaults to a category key rather than a display name, which
        /// lands in the consolidated branch.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, 
            NetworkAssessment.style.IReportStyle reportStyle,
            NetworkAssessment.SQLite.Data.AssessmentData currentNetworkScanData,
            NetworkAssessment.SQLite.Data.AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            NetworkAssessment.Exchange2.Data.ExchangeAssessment2 currentExchangeDataSet,
            NetworkAssessment.Exchange2.Data.ExchangeAssessment2 previousExchangeDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder,
            NetworkAssessment.Openvas.OpenVasBuilder previousOpenVasBuilder,
            List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            string passedReportName = ConsolidatedRiskReport.CONSOLIDATED_RISK_REPORT_CATEGORY_NAME,
            bool forBrivolorSnapshotReport = false,
            CloudData currentMsCloudData = null,
            CloudData previousMsCloudData = null)
        {
            // For the snapshot flag, seven previous inputs are set to null so that the later
            // comparisons see no previous data for them; oldInternalScans and previousMsCloudData
            // are left as passed.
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

            // Created once per call and threaded through every helper; it carries the texts,
            // has-data flags, issue lists and the heading counters for this single document.
            ConsolidatedRiskReportVariables consolidatedRiskReportVariables = new ConsolidatedRiskReportVariables();
            consolidatedRiskReportVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;

            // category stays the consolidated key for every variant, so texts looked up with it
            // come from the consolidated category; only affectedTextCategory changes with the
            // variant.
            consolidatedRiskReportVariables.category = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;

            // set affectedTextCategory
            if (passedReportName.Equals(CYBER_RISK_ANALYSIS_REPORT_NAME))
            {
                consolidatedRiskReportVariables.affectedTextCategory = CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME;
            }
            else if (passedReportName.Equals(CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME))
            {
                consolidatedRiskReportVariables.affectedTextCategory = CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME;
            }
            else
            {
                consolidatedRiskReportVariables.affectedTextCategory = CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;
            }

            // Consolidated texts are loaded first for every variant; the blocks below overwrite
            // only some of them, so any field not overwritten keeps its consolidated wording. Key
            // S2 feeds both reportAssessment and moduleName.
            consolidatedRiskReportVariables.reportName = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S1",CONSOLIDATED_RISK_REPORT_NAME);
            consolidatedRiskReportVariables.reportAssessment = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S2","Consolidated Assessment");
            consolidatedRiskReportVariables.moduleName = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S2","Consolidated Assessment");
            consolidatedRiskReportVariables.t22 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S22","Consolidated Risk Report Overview");
            consolidatedRiskReportVariables.t23 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S23","Consolidated Discovery Tasks");
            consolidatedRiskReportVariables.t21 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S21","Consolidated Risk Score");
            consolidatedRiskReportVariables.t30 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S30","Consolidated Issue Graph");
            consolidatedRiskReportVariables.t39 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S39", "Consolidated Issue Summary");
            consolidatedRiskReportVariables.t31 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S31","This section contains a summary of issues detected during the Consolidated Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            consolidatedRiskReportVariables.t29 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S29","Several critical issues were identified. Identified issues should be investigated and addressed according to the Consolidated Risk Report.");
            consolidatedRiskReportVariables.t6 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S6","The report details the scan tasks undertaken to discover security issues. In addition to the overall Consolidated Risk Score, the report also presents separate risk scores for all IT assessments (Network, Security, Exchange, SQL Server) and compliance assessments (HIPAA and PCI) performed on the network environment. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis. ");
            consolidatedRiskReportVariables.t5 = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S5","The Consolidated Risk Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Consolidated Risk Score and a high-level overview of the health and security of the network.");

            // Cyber Risk Analysis Report: replaces the report name, overview title,
            // critical-issues statement and the two overview paragraphs, all read from the cyber
            // analysis category.
            if (consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME))
            {
                consolidatedRiskReportVariables.reportName = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S1", ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_NAME);
                consolidatedRiskReportVariables.t22 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S22", "Cyber Risk Analysis Report Overview");
                consolidatedRiskReportVariables.t29 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Cyber Risk Analysis Report.");

                consolidatedRiskReportVariables.t6 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S6", "The report details the scan tasks undertaken to discover security issues. In addition to the overall Cyber Risk Score, the report also presents separate risk scores for Cyber Liability, Network, and Security. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
                consolidatedRiskReportVariables.t5 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S5", "The Cyber Risk Analysis Report aggregates risk analysis from multiple assessments performed on the network, providing you with both a Cyber Risk Score and a high-level overview of the health and security of the network.");
            }
            else if (consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                // Snapshot variant: same fields as the cyber analysis branch but from the snapshot
                // category, with wording that speaks of an update instead of a report.
                consolidatedRiskReportVariables.reportName = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S1", ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_NAME);
                consolidatedRiskReportVariables.t22 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S22", "Cyber Risk Analysis Update Overview");
                consolidatedRiskReportVariables.t29 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S29", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Cyber Risk Analysis Update.");

                consolidatedRiskReportVariables.t6 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S6", "The update details the scan tasks undertaken to discover security issues. In addition to the overall Cyber Risk Score, the update also presents separate risk scores for Network and Security. This includes a summary of individual issues, as well as their severity and weighting within the risk analysis.");
                consolidatedRiskReportVariables.t5 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME, "S5", "The Cyber Risk Analysis Update aggregates risk analysis from multiple assessments performed on the network, providing you with both a Cyber Risk Score and a high-level overview of the health and security of the network.");
            }

            // Texts shared by both cyber variants are read from the cyber analysis category even
            // for the snapshot variant, so a localization entry there applies to both.
            if (consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME) ||
                consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CYBER_RISK_PROFILE_ANALYSIS_SNAPSHOT_REPORT_CATEGORY_NAME))
            {
                // reportAssessment and moduleName again share key S2; they end up in the cover
                // table and the header and footer text respectively.
                consolidatedRiskReportVariables.reportAssessment = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                consolidatedRiskReportVariables.moduleName = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S2", "Cyber Risk Assessment");
                consolidatedRiskReportVariables.t23 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S23", "Cyber Risk Discovery Tasks");
                consolidatedRiskReportVariables.t21 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S21", "Cyber Risk Score");
                consolidatedRiskReportVariables.t30 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S30", "Cyber Risk Issue Graph");
                consolidatedRiskReportVariables.t39 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S39", "Cyber Risk Issue Summary");
                consolidatedRiskReportVariables.t31 = IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S31", "This section contains a summary of issues detected during the Cyber Risk Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
            }


            // GenerateAssessmentDocument saves the finished document into this stream; if it fails
            // before Save the stream stays empty.
            MemoryStream memstream = new MemoryStream();
            ConsolidatedRiskReport.GenerateAssessmentDocument(theme,
                reportStyle,
                currentNetworkScanData,
                previousNetworkScanData,
                currentSecurityDataSet,
                previousSecurityDataSet,
                currentExchangeDataSet,
                previousExchangeDataSet,
                currentIssueExceptionWorksheet,
                previousIssueExceptionWorksheet,
                currentWiFiScans,
                previousWiFiScans,
                currentOpenVasBuilder,
                previousOpenVasBuilder,
                internalScans,
                oldInternalScans,
                currentSurveys,
                previousSurveys,
                assessmentData,
                scans,
                memstream,
                savedServices,
                reportParameterCollection,
                consolidatedRiskReportVariables,
                currentMsCloudData,
                previousMsCloudData);
            // ToArray copies the stream contents regardless of its position, so no rewind is
            // needed; on a logged failure before Save the result is an empty array.
            return memstream.ToArray();
        }

        /// <summary>
        /// Fills the shared variables object and writes the whole document into ms. Order matters
        /// throughout: issue details must exist before TableOfContent builds the score and issue
        /// lists, and those lists must exist before the Display methods run. Any exception inside
        /// the try is logged and swallowed, so the caller cannot tell failure from success except
        /// by the bytes it gets back.
        /// </summary>
        private static void GenerateAssessmentDocument(ReportTheme theme,
            NetworkAssessment.style.IReportStyle reportStyle,
            NetworkAssessment.SQLite.Data.AssessmentData currentNetworkScanData,
            NetworkAssessment.SQLite.Data.AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            NetworkAssessment.Exchange2.Data.ExchangeAssessment2 currentExchangeDataSet,
            NetworkAssessment.Exchange2.Data.ExchangeAssessment2 previousExchangeDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            NetworkAssessment.Openvas.OpenVasBuilder currentOpenVasBuilder,
            NetworkAssessment.Openvas.OpenVasBuilder previousOpenVasBuilder,
            List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            MemoryStream ms,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            ConsolidatedRiskReportVariables consolidatedRiskReportVariables,
            CloudData currentMsCloudData,
            CloudData previousMsCloudData)
        {

            CultureInfo cultureInfo = Thread.CurrentThread.CurrentCulture;

            // Both calls run outside the try, so currentNetworkScanData must be non-null and a
            // failure here reaches the caller instead of being logged.
            reportStyle.SetRunDateAd(currentNetworkScanData, true);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, true);

            // From here on every layout call uses the style held by the current network data; the
            // reportStyle parameter is passed only to the ConsolidatedUtil network issue builder.
            consolidatedRiskReportVariables._reportStyle = currentNetworkScanData.reportStyle;

            try
            {
                // These settings are written onto the style object held by currentNetworkScanData,
                // so they stay on it after this call; the section is set to the portrait page size
                // to match.
                consolidatedRiskReportVariables._reportStyle.IsLandscape = false;
                consolidatedRiskReportVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                // One section carries the margins and page size for the whole body; the section
                // numbering and page breaks below all live in it.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section sect = new Independentsoft.Office.Word.Sections.Section();
                sect.PageMargins = margins;


                sect.PageSize = consolidatedRiskReportVariables._reportStyle.GetPortraitPageSize();

                doc.Body.Section = sect;

                // Style definitions and the list style are created before any paragraph uses
                // "Heading 1" or "Heading 2", which the heading helpers rely on by name.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // set header and cover page
                consolidatedRiskReportVariables._reportStyle.SetHeadersAndFooters(doc, consolidatedRiskReportVariables.reportName, consolidatedRiskReportVariables.moduleName);
                // The two-entry ReportName list, assessment name then report name, is assigned
                // before the cover table is added.
                consolidatedRiskReportVariables._reportStyle.ReportName = new List<string>() { consolidatedRiskReportVariables.reportAssessment, consolidatedRiskReportVariables.reportName };
                consolidatedRiskReportVariables._reportStyle.AddCoverTable(doc);

                // reset pages
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // check for data
                consolidatedRiskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);

                // The consolidated variant counts an OpenVAS builder, internal scans or WiFi scans
                // as security data even without a security dataset; both cyber variants look only
                // at the security dataset.
                if (consolidatedRiskReportVariables.affectedTextCategory.Equals(ConsolidatedRiskReport.CONSOLIDATED_RISK_REPORT_CATEGORY_NAME))
                {
                    consolidatedRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(currentSecurityDataSet, currentOpenVasBuilder, internalScans, currentWiFiScans);
                }
                else
                {
                    consolidatedRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, null);
                }

                // Each flag gates its module everywhere later: issue details, discovery tasks,
                // risk score rows, issue graphs, summaries, table of contents entries and detail
                // sections.
                consolidatedRiskReportVariables.hasExchangeData = ConsolidatedUtil.HasCurrentExchangeData(currentExchangeDataSet);
                consolidatedRiskReportVariables.hasHIPAAData = ConsolidatedUtil.HasCurrentHIPAAData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedRiskReportVariables.hasPCIData = ConsolidatedUtil.HasCurrentPCIData(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentWiFiScans);
                consolidatedRiskReportVariables.hasMsCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentMsCloudData);

                // Cyber liability data is checked only for the cyber variants; in the consolidated
                // variant hasCLData keeps whatever value the new variables object started with.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                {
                    consolidatedRiskReportVariables.hasCLData = ConsolidatedUtil.HasCurrentCLData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);
                }

                // issue details and depends
                if (consolidatedRiskReportVariables.hasNetworkData)
                {
                    // Fills the asset counts and lists that both ToCNetwork and NetworkSection
                    // test, so it must run before TableOfContent.
                    NetworkDepend(currentNetworkScanData, consolidatedRiskReportVariables);

                    // The cyber variants build network issues with NetworkIssueUtil and the
                    // consolidated variant with ConsolidatedUtil; either way the previous set is
                    // built first with null as its own previous, then passed into the current
                    // build for comparison.
                    if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                    {
                        if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                        {
                            consolidatedRiskReportVariables.previousNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, reportParameterCollection, false);
                            // hasPrevious is one flag for all modules: previous data in any single
                            // module sets it, and IssueSum, MaxRiskScore and GetIssueDetailDataSet
                            // then read the previous lists of every module.
                            consolidatedRiskReportVariables.hasPrevious = true;
                        }
                        consolidatedRiskReportVariables.currentNetworkIssueDetail =
                            NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, consolidatedRiskReportVariables.previousNetworkIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, reportParameterCollection, false);
                    }
                    else
                    {
                        if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                        {
                            consolidatedRiskReportVariables.previousNetworkIssueDetail = ConsolidatedUtil.GetNetworkIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSurveys,
                                null, reportStyle, savedServices, reportParameterCollection);
                            consolidatedRiskReportVariables.hasPrevious = true;
                        }
                        consolidatedRiskReportVariables.currentNetworkIssueDetail = ConsolidatedUtil.GetNetworkIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSurveys,
                            consolidatedRiskReportVariables.previousNetworkIssueDetail, reportStyle, savedServices, reportParameterCollection);
                    }
                }

                if (consolidatedRiskReportVariables.hasSecurityData)
                {
                    // Loads the web-restriction and policy-consistency collections that ToCSecrity
                    // and SecuritySection test; needed before TableOfContent.
                    SecurityDepend(currentSecurityDataSet, consolidatedRiskReportVariables);

                    if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                    {
                        if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                        {
                            consolidatedRiskReportVariables.previousSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans, false, null, null);
                            consolidatedRiskReportVariables.hasPrevious = true;
                        }
                        consolidatedRiskReportVariables.currentSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, consolidatedRiskReportVariables.previousSecurityIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, internalScans, false, null, null);
                    }
                    else
                    {
                        // In the consolidated variant previous security data counts as present
                        // when any of the previous dataset, OpenVAS builder, internal scans or
                        // WiFi scans exist, mirroring the check used for the current run.
                        if (ConsolidatedUtil.HasPreviousSecurityDataOrOpenVasBuilderOrInternalScansOrWifiScans(
                            previousSecurityDataSet,
                            previousOpenVasBuilder,
                            oldInternalScans,
                            previousWiFiScans)) // PROD-22661
                        {
                            consolidatedRiskReportVariables.previousSecurityIssueDetail = ConsolidatedUtil.GetSecurityIssueDetails(previousIssueExceptionWorksheet, previousSecurityDataSet, reportParameterCollection, previousOpenVasBuilder, oldInternalScans, previousWiFiScans, previousSurveys, null);
                            consolidatedRiskReportVariables.hasPrevious = true;
                        }
                        consolidatedRiskReportVariables.currentSecurityIssueDetail = ConsolidatedUtil.GetSecurityIssueDetails(currentIssueExceptionWorksheet, currentSecurityDataSet, reportParameterCollection, currentOpenVasBuilder, internalScans, currentWiFiScans, currentSurveys, consolidatedRiskReportVariables.previousSecurityIssueDetail);
                    }
                }

                if (consolidatedRiskReportVariables.hasExchangeData)
                {
                    // Exchange issue details are built the same way for all variants: previous
                    // first, then current with the previous list for comparison.
                    if (ConsolidatedUtil.HasPreviousExchangeData(previousExchangeDataSet))
                    {
                        consolidatedRiskReportVariables.previousExchangeIssueDetail = ConsolidatedUtil.GetExchangeIssueDetails(previousIssueExceptionWorksheet, previousExchangeDataSet, previousSurveys, null, reportParameterCollection);
                        consolidatedRiskReportVariables.hasPrevious = true;
                    }
                    consolidatedRiskReportVariables.currentExchangeIssueDetail = ConsolidatedUtil.GetExchangeIssueDetails(currentIssueExceptionWorksheet, currentExchangeDataSet, currentSurveys, consolidatedRiskReportVariables.previousExchangeIssueDetail, reportParameterCollection);
                }
                if (consolidatedRiskReportVariables.hasMsCloudData)
                {
                    // Microsoft cloud details follow the same previous-then-current pattern;
                    // previousMsCloudData is not cleared by the snapshot flag, so it can still
                    // produce a previous set there.
                    if (ConsolidatedUtil.HasPreviousMsCloudData(previousMsCloudData))
                    {
                        consolidatedRiskReportVariables.previousMsCloudIssueDetail = MicrosoftCloudIssueUtil.GetIssueDetails(previousMsCloudData, previousSurveys, null, reportParameterCollection);
                        consolidatedRiskReportVariables.hasPrevious = true;
                    }

                    consolidatedRiskReportVariables.currentMsCloudIssueDetail = MicrosoftCloudIssueUtil.GetIssueDetails(currentMsCloudData, currentSurveys, consolidatedRiskReportVariables.previousMsCloudIssueDetail, reportParameterCollection);
                }
                if (consolidatedRiskReportVariables.hasHIPAAData)
                {
                    // HIPAA issues are built from the HIPAA worksheets picked out of all current
                    // surveys by SetHIPAASurveys, not from the whole survey list.
                    consolidatedRiskReportVariables.currentHIPAASurveys = ConsolidatedRiskReport.SetHIPAASurveys(currentSurveys);

                    if (ConsolidatedUtil.HasPreviousHIPAAData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
                    {
                        consolidatedRiskReportVariables.previousHIPAASurveys = ConsolidatedRiskReport.SetHIPAASurveys(previousSurveys);
                        // The previous HIPAA build receives the previously filtered surveys
                        // together with the previous network, security, WiFi and OpenVAS inputs.
                        consolidatedRiskReportVariables.previousHIPAAIssueDetail = ConsolidatedUtil.GetHIPPAIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReportVariables.previousHIPAASurveys, previousWiFiScans, previousOpenVasBuilder, savedServices);
                        consolidatedRiskReportVariables.hasPrevious = true;
                    }
                    consolidatedRiskReportVariables.currentHIPAAIssueDetail = ConsolidatedUtil.GetHIPPAIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReportVariables.currentHIPAASurveys, currentWiFiScans, currentOpenVasBuilder, savedServices);
                }

                if (consolidatedRiskReportVariables.hasPCIData)
                {
                    // PCI issues use the PCI worksheets picked out by SetPCISurveys; the typo-like
                    // field name currentsPCISurveys is the one the variables object declares.
                    consolidatedRiskReportVariables.currentsPCISurveys = ConsolidatedRiskReport.SetPCISurveys(currentSurveys);

                    // The OpenVasBuilder is cast through object to OpenVas7Builder to read its
                    // scans as a list; a null builder gives a null list, and a builder of another
                    // type throws, which the outer catch logs.
                    List<OpenVas7Scan> currentpciopenvasscans = (currentOpenVasBuilder != null) ? ((OpenVas7Builder)(object)currentOpenVasBuilder).GetScans().ToList() : null;
                    List<OpenVas7Scan> previouspciopenvasscans = (previousOpenVasBuilder != null) ? ((OpenVas7Builder)(object)previousOpenVasBuilder).GetScans().ToList() : null;
                    if (ConsolidatedUtil.HasPreviousPCIData(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousWiFiScans))
                    {
                        consolidatedRiskReportVariables.previousPCISurveys = ConsolidatedRiskReport.SetPCISurveys(previousSurveys);
                        consolidatedRiskReportVariables.previousPCIIssueDetail = ConsolidatedUtil.GetPCIIssueDetails(previousIssueExceptionWorksheet, previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReportVariables.previousPCISurveys, previousWiFiScans, previouspciopenvasscans, savedServices, oldInternalScans);
                        consolidatedRiskReportVariables.hasPrevious = true;
                    }
                    consolidatedRiskReportVariables.currentPCIIssueDetail = ConsolidatedUtil.GetPCIIssueDetails(currentIssueExceptionWorksheet, currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReportVariables.currentsPCISurveys, currentWiFiScans, currentpciopenvasscans, savedServices, internalScans);
                }

                // Cyber liability issues are derived from the network and security issue details
                // computed above, so this block must stay after those two blocks.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        consolidatedRiskReportVariables.currentsCLSurveys = ConsolidatedRiskReport.SetCLSurveys(currentSurveys);

                        // These scan lists are built the same way as for PCI but are not passed to
                        // the cyber liability builder, which receives the builders themselves.
                        List<OpenVas7Scan> currentclopenvasscans = (currentOpenVasBuilder != null) ? ((OpenVas7Builder)(object)currentOpenVasBuilder).GetScans().ToList() : null;
                        List<OpenVas7Scan> previousclopenvasscans = (previousOpenVasBuilder != null) ? ((OpenVas7Builder)(object)previousOpenVasBuilder).GetScans().ToList() : null;
                        if (ConsolidatedUtil.HasPreviousCLData(previousSurveys, previousNetworkScanData, previousSecurityDataSet))
                        {
                            consolidatedRiskReportVariables.previousCLSurveys = ConsolidatedRiskReport.SetCLSurveys(previousSurveys);
                            // The previous cyber liability set is built from previous network and
                            // security details, and the current set gets it as its comparison
                            // base.
                            consolidatedRiskReportVariables.previousCLIssueDetail = CyberInsuranceIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, consolidatedRiskReportVariables.previousCLSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, consolidatedRiskReportVariables.previousNetworkIssueDetail, consolidatedRiskReportVariables.previousSecurityIssueDetail, null);
                            consolidatedRiskReportVariables.hasPrevious = true;
                        }
                        consolidatedRiskReportVariables.currentCLIssueDetail = CyberInsuranceIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, consolidatedRiskReportVariables.currentsCLSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, consolidatedRiskReportVariables.currentNetworkIssueDetail, consolidatedRiskReportVariables.currentSecurityIssueDetail, consolidatedRiskReportVariables.previousCLIssueDetail);
                    }
                }


                if (consolidatedRiskReportVariables.hasExchangeData)
                {
                    // Fills the mailbox size, quota, user and database dictionaries by ref;
                    // ToCExchange and ExchangeSection test mailboxSizeDictionary, so this must run
                    // before TableOfContent.
                    ExchangeReportLogic2.GetQuotaDictionaries(currentExchangeDataSet, ref consolidatedRiskReportVariables.mailboxSizeDictionary, ref consolidatedRiskReportVariables.mailboxQuotaDictionary, ref consolidatedRiskReportVariables.usersDictionary, ref consolidatedRiskReportVariables.mailboxDatabaseDictionary);
                }

                // Beyond writing the contents list, this call creates and fills the discovery
                // task, risk score and issue lists that every Display method below reads.
                TableOfContent(doc, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, currentExchangeDataSet, consolidatedRiskReportVariables, scans);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // Sections are written in the same order the contents list numbers them: overview
                // 1, discovery tasks 2, risk score 3, issue graph 4, issue summary 5, then the
                // detail sections from 6. Moving a call changes the heading numbers but not the
                // contents list.
                DisplayOverview(doc, consolidatedRiskReportVariables);
                OfficeWordAPIUtil.AddPageBreakNew(doc);
                // The combined issue set is computed here for DisplayIssuesGraph;
                // DisplayIssuesSummary later overwrites consolidatedIssue per module, so the graph
                // must be drawn before the summary runs.
                consolidatedRiskReportVariables.consolidatedIssue = ConsolidatedRiskReport.IssueSum(consolidatedRiskReportVariables);
                DisplayDiscoveryTasks(doc, consolidatedRiskReportVariables);
                DisplayRiskScore(doc, consolidatedRiskReportVariables);
                DisplayIssuesGraph(doc, consolidatedRiskReportVariables);
                DisplayIssuesSummary(doc, consolidatedRiskReportVariables);
                // Each detail section checks its own has-data flag internally, so these calls are
                // safe to make for modules without data.
                NetworkSection(doc, currentNetworkScanData, consolidatedRiskReportVariables);
                SecuritySection(doc, currentOpenVasBuilder, currentSecurityDataSet, scans, consolidatedRiskReportVariables);
                ExchangeSection(doc, currentExchangeDataSet, consolidatedRiskReportVariables);
                HIPAASection(doc);
                PCISection(doc);

                // Trims what the last section left at the end of the body before saving, so the
                // document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                // saving document to memory stream
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown; the caller still receives whatever the
                // stream holds, which is empty when the failure came before Save.
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
        }

        /// <summary>
        /// Writes the hyperlinked contents list and also builds the per-module lists used later:
        /// discovery tasks, risk scores and issue structs. Numbering uses i for top-level entries
        /// and j for sub-entries. With all modules present in the consolidated variant the contents
        /// read 1 overview, 2 discovery tasks, 3 risk score with 3.1 to 3.6, 4 issue graph, 5 issue
        /// summary, then detail entries from 6.
        /// </summary>
        private static void TableOfContent(WordDocument doc, AssessmentData networkData, SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, ExchangeAssessment2 exchangeData, ConsolidatedRiskReportVariables consolidatedRiskReportVariables, OpenVas7Scan[] scans)
        {
            // num
            int i = 1;
            int j = 1; // sub num

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", consolidatedRiskReportVariables.t22, i + " - ", doc); i++;

            // The three lists are recreated on every call, so the Display methods only see entries
            // added below.
            consolidatedRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
            consolidatedRiskReportVariables.riskScore = new List<RiskScoreStruct>();
            consolidatedRiskReportVariables.issueDictionary = new List<IssuesStruct>();

            // Cyber liability is added first so it leads the risk score, graph and summary lists;
            // the snapshot flag leaves it out of every list.
            if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
            {
                if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        ConsolidatedRiskReport.GetRiskScore("Cyber Liability", consolidatedRiskReportVariables.currentCLIssueDetail, consolidatedRiskReportVariables.previousCLIssueDetail, consolidatedRiskReportVariables);
                        ConsolidatedRiskReport.GetIssuesStruct("Cyber Liability", consolidatedRiskReportVariables.currentCLIssueDetail, consolidatedRiskReportVariables.previousCLIssueDetail, consolidatedRiskReportVariables);
                    }
                }
            }
            // Module order here (network, security, Exchange, HIPAA, PCI, Microsoft cloud) is the
            // order of the risk score rows, issue graphs and summary subsections, and must match
            // the sub-entry order written below. HIPAA and PCI add no discovery tasks.
            if (consolidatedRiskReportVariables.hasNetworkData)
            {
                consolidatedRiskReportVariables.discoveryTask.AddRange(ConsolidatedRiskReport.DiscoveryTasksNetwork(networkData));
                ConsolidatedRiskReport.GetRiskScore("Network", consolidatedRiskReportVariables.currentNetworkIssueDetail, consolidatedRiskReportVariables.previousNetworkIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("Network",consolidatedRiskReportVariables.currentNetworkIssueDetail, consolidatedRiskReportVariables.previousNetworkIssueDetail, consolidatedRiskReportVariables);
            }

            if (consolidatedRiskReportVariables.hasSecurityData)
            {
                consolidatedRiskReportVariables.discoveryTask.AddRange(ConsolidatedRiskReport.DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, consolidatedRiskReportVariables));
                ConsolidatedRiskReport.GetRiskScore("Security", consolidatedRiskReportVariables.currentSecurityIssueDetail, consolidatedRiskReportVariables.previousSecurityIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("Security", consolidatedRiskReportVariables.currentSecurityIssueDetail, consolidatedRiskReportVariables.previousSecurityIssueDetail, consolidatedRiskReportVariables);
            }

            if (consolidatedRiskReportVariables.hasExchangeData)
            {
                consolidatedRiskReportVariables.discoveryTask.AddRange(ConsolidatedRiskReport.DiscoveryTasksExchange(consolidatedRiskReportVariables));
                ConsolidatedRiskReport.GetRiskScore("Exchange", consolidatedRiskReportVariables.currentExchangeIssueDetail, consolidatedRiskReportVariables.previousExchangeIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("Exchange", consolidatedRiskReportVariables.currentExchangeIssueDetail, consolidatedRiskReportVariables.previousExchangeIssueDetail, consolidatedRiskReportVariables);
            }
            if (consolidatedRiskReportVariables.hasHIPAAData)
            {
                ConsolidatedRiskReport.GetRiskScore("HIPAA", consolidatedRiskReportVariables.currentHIPAAIssueDetail, consolidatedRiskReportVariables.previousHIPAAIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("HIPAA", consolidatedRiskReportVariables.currentHIPAAIssueDetail, consolidatedRiskReportVariables.previousHIPAAIssueDetail, consolidatedRiskReportVariables);
            }

            if (consolidatedRiskReportVariables.hasPCIData)
            {
                ConsolidatedRiskReport.GetRiskScore("PCI", consolidatedRiskReportVariables.currentPCIIssueDetail, consolidatedRiskReportVariables.previousPCIIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("PCI", consolidatedRiskReportVariables.currentPCIIssueDetail, consolidatedRiskReportVariables.previousPCIIssueDetail, consolidatedRiskReportVariables);
            }

            if (consolidatedRiskReportVariables.hasMsCloudData)
            {
                consolidatedRiskReportVariables.discoveryTask.AddRange(ConsolidatedRiskReport.DiscoveryTasksMsCloud(consolidatedRiskReportVariables));
                ConsolidatedRiskReport.GetRiskScore("Microsoft Cloud", consolidatedRiskReportVariables.currentMsCloudIssueDetail, consolidatedRiskReportVariables.previousMsCloudIssueDetail, consolidatedRiskReportVariables);
                ConsolidatedRiskReport.GetIssuesStruct("Microsoft Cloud", consolidatedRiskReportVariables.currentMsCloudIssueDetail, consolidatedRiskReportVariables.previousMsCloudIssueDetail, consolidatedRiskReportVariables);
            }

            // Discovery tasks take number 2 and i moves to 3; the risk score entry keeps i
            // unchanged because its sub-entries are numbered i.j.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", consolidatedRiskReportVariables.t23, i + " - ", doc); i++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", consolidatedRiskReportVariables.t21, i + " - ", doc);

            if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
            {
                if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        // The snapshot and has-data guards repeat the ones used when the score
                        // list was built, so the sub-entry numbering lines up with the rows
                        // DisplayRiskScore writes.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityRiskScore", IL8N.IL8NHelper._getstring(ConsolidatedRiskReport.CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S103", "Cyber Liability Risk Score"), i + "." + j + " - ", doc, 1); j++;
                    }
                }
            }

            if (consolidatedRiskReportVariables.hasNetworkData)
            {
                // Bookmark names are the module name with spaces removed plus "RiskScore", the
                // same names DisplayRiskScore builds from RiskScoreStruct.module.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkRiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S26", "Network Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityRiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S28", "Security Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasExchangeData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeRiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S24", "Exchange Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasHIPAAData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAARiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S25", "HIPAA Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasPCIData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIRiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S27", "PCI Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasMsCloudData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudRiskScore", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S104", "Microsoft Cloud Risk Score"), i + "." + j + " - ", doc, 1); j++;
            }

            // j restarts at 1 for each new top-level entry, and i advances to the number of the
            // next block.
            j = 1;
            i++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", consolidatedRiskReportVariables.t30, i + " - ", doc);

            if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
            {
                if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityIssueGraph", IL8N.IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S102", "Cyber Liability Issue Graph"), i + "." + j + " - ", doc, 1); j++;
                    }
                }
            }

            // Issue graph sub-entries follow the same module order and guards as the risk score
            // sub-entries, and link to bookmarks built as module name without spaces plus
            // "IssueGraph".
            if (consolidatedRiskReportVariables.hasNetworkData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S36", "Network Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S38", "Security Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasExchangeData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S34", "Exchange Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasHIPAAData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAAIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S35", "HIPAA Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasPCIData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S37", "PCI Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasMsCloudData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudIssueGraph", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S105", "Microsoft Cloud Issue Graph"), i + "." + j + " - ", doc, 1); j++;
            }

            j = 1;
            i++;
            // The summary sub-entries i.j correspond to the Heading 2 subsections
            // DisplayIssuesSummary numbers with its subsection counter, as long as both walk the
            // modules in the same order.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", consolidatedRiskReportVariables.t39, i + " - ", doc);

            if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
            {
                if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("CyberLiabilityIssueSummary", IL8N.IL8NHelper._getstring(CYBER_RISK_ANALYSIS_REPORT_CATEGORY_NAME, "S101", "Cyber Liability"), i + "." + j + " - ", doc, 1); j++;
                    }
                }
            }

            if (consolidatedRiskReportVariables.hasNetworkData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S42", "Network"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasSecurityData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S44", "Security"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasExchangeData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S40", "Exchange"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasHIPAAData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("HIPAAIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S41", "HIPAA"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasPCIData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("PCIIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S43", "PCI"), i + "." + j + " - ", doc, 1); j++;
            }
            if (consolidatedRiskReportVariables.hasMsCloudData)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MicrosoftCloudIssueSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S106", "Microsoft Cloud"), i + "." + j + " - ", doc, 1); j++;
            }

            // After the five fixed blocks i points to the first detail section; each ToC helper
            // returns the next free number so the three modules number consecutively.
            j = 1;
            i++;

            // The helpers run in network, security, Exchange order, the same order as the section
            // writers in GenerateAssessmentDocument.
            if (consolidatedRiskReportVariables.hasNetworkData)
                i = ToCNetwork(doc, networkData, i, consolidatedRiskReportVariables);
            if (consolidatedRiskReportVariables.hasSecurityData)
                i = ToCSecrity(doc, i, openVasBuilder, securityData, consolidatedRiskReportVariables, scans);
            if (consolidatedRiskReportVariables.hasExchangeData)
                i = ToCExchange(doc, exchangeData, i, consolidatedRiskReportVariables);

        }

        /// <summary>
        /// First top-level heading, numbered 1 through GetSectionNumHeadingString, followed by the
        /// two variant-specific paragraphs t5 and t6 and two fixed paragraphs that are always read
        /// from the consolidated category.
        /// </summary>
        private static void DisplayOverview(WordDocument doc, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            string category = ConsolidatedRiskReport.CONSOLIDATED_RISK_REPORT_CATEGORY_NAME;

            // display t5 (overview 1) | CONSOLIDATED
            OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReportVariables.t22, consolidatedRiskReportVariables), "Heading 1");
            // Target of the "Overview" hyperlink written at the top of the contents list.
            OfficeWordAPIUtil.AddBookmark("Overview", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // display tx {overview 2)
            OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReportVariables.t5, HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReportVariables.t6, HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S7", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S11", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the discovery task table. Each time the module changes, a header row spanning all
        /// three columns is inserted, then one row per task with a check or X mark. For the cyber
        /// variants failed tasks are skipped before the header check, so a module whose tasks all
        /// failed gets no header at all.
        /// </summary>
        private static void DisplayDiscoveryTasks(WordDocument doc, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            // Starts empty so the first task always triggers a header row, since no module name is
            // empty.
            string moduleCheck = "";

            // Add Heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReportVariables.t23, consolidatedRiskReportVariables), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Add Paragraph
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S13", "The following discovery tasks were performed."), HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Init table
            int[] tableCellWidthArray = new int[] { 5, 35, 60 };
            Independentsoft.Office.Word.Tables.Table tableDiscTask = OfficeWordAPIUtil.BasicTable();

            // Add header row
            Independentsoft.Office.Word.Paragraph[] parArrayHeader = new Independentsoft.Office.Word.Paragraph[3];
            parArrayHeader[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, true);
            parArrayHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S14", "Task"), HorizontalAlignmentType.Justified, true);
            parArrayHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S15", "Description"), HorizontalAlignmentType.Justified, true);
            OfficeWordAPIUtil.CreateHeaderRow(parArrayHeader, tableCellWidthArray, "", tableDiscTask);

            // Add rows
            Independentsoft.Office.Word.Paragraph[] parArray = new Independentsoft.Office.Word.Paragraph[3];
            foreach (DiscoveryTasksStruct struc in consolidatedRiskReportVariables.discoveryTask)
            {
                // Cyber variants list only passed tasks; the consolidated variant lists all of
                // them with their marks.
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                {
                    if (!struc.isPassed) continue;
                }

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Row row;

                // header row for category
                if (struc.module != moduleCheck)
                {
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(struc.module, HorizontalAlignmentType.Justified, true));
                    cell1.GridSpan = 3;
                    Row rowHeader = new Row();
                    rowHeader.Add(cell1);
                    OfficeWordAPIUtil.AddRowToTable(tableDiscTask, rowHeader, 0);
                    // cell1 was just used by the header row, so fresh cells are needed for the
                    // task row itself.
                    cell1 = new Cell();
                    cell2 = new Cell();
                    cell3 = new Cell();
                }

                moduleCheck = struc.module;

                // insert tableRow | insert cell | *insert par* | insert par into the cell |
                if (struc.isPassed)
                    cell1.Add(OfficeWordAPIUtil.Check_Mark());
                else
                    cell1.Add(OfficeWordAPIUtil.X_Mark());
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(struc.task, HorizontalAlignmentType.Justified, false));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(struc.description, HorizontalAlignmentType.Justified, false));

                row = new Row();
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                OfficeWordAPIUtil.AddRowToTable(tableDiscTask, row, 1);
                // Runs after every added row, reapplying the mark font size to the whole table so
                // newly added marks get it too.
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(tableDiscTask, 28);
            }

            // finish
            doc.Body.Add(tableDiscTask);
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Writes the overall risk meter and a table with one meter per module. The overall meter
        /// shows the highest current score across modules, plus the highest previous score when
        /// hasPrevious is set.
        /// </summary>
        private static void DisplayRiskScore(WordDocument doc, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            bool riskMeter = OfficeWordAPIUtil.Risk_Meter;

            // Add Heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReportVariables.t21, consolidatedRiskReportVariables), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Add Paragraph
            OfficeWordAPIUtil.AddParagraph(doc,IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S20","The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."),HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // MaxRiskScore returns one or two values and may also set hasPrevious; the meter
            // helper draws them in that order.
            List<int> maxRiskScore = ConsolidatedRiskReport.MaxRiskScore(consolidatedRiskReportVariables.riskScore, consolidatedRiskReportVariables);
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, maxRiskScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddParagraph(doc, "", HorizontalAlignmentType.Justified, false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // init table
            int[] tableCellWidthArray = new int[] { 15, 85 };
            Independentsoft.Office.Word.Tables.Table tableRiskScore = OfficeWordAPIUtil.BasicTable();

            // add header row
            Independentsoft.Office.Word.Paragraph[] parArrayHeader = new Independentsoft.Office.Word.Paragraph[2];
            parArrayHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S16", "Module"), HorizontalAlignmentType.Justified, true);
            parArrayHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S17", "Risk Score"), HorizontalAlignmentType.Justified, true);
            OfficeWordAPIUtil.CreateHeaderRow(parArrayHeader, tableCellWidthArray, "", tableRiskScore);

            // add scores
            Independentsoft.Office.Word.Paragraph[] parArray = new Independentsoft.Office.Word.Paragraph[2];
            foreach (RiskScoreStruct struc in consolidatedRiskReportVariables.riskScore)
            {
                // With the snapshot flag only the "Cyber Liability" module builds the name
                // "CyberLiabilityRiskScore", so only that row is skipped.
                if (consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((struc.module.Replace(" ", "") + "RiskScore").Equals("CyberLiabilityRiskScore"))
                    {
                        continue;
                    }
                }

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();

                // Each module's score list is drawn as a meter bitmap, scaled into a 500 by 194
                // picture paragraph and then disposed, since only the paragraph goes into the
                // cell.
                Bitmap hbm = RiskMeterUtil.GetRiskMeterImage(struc.riskScore, riskMeter, OfficeWordAPIUtil.Risk_Meter2020);
                Paragraph iPara = ChartsAndGraphs.GetParagraphFromImageScale(hbm, 500, 194, HorizontalAlignmentType.Center);
                hbm.Dispose();

                cell1.Add(OfficeWordAPIUtil.CreateParagraph(struc.module, HorizontalAlignmentType.Justified, true));
                cell2.Add(iPara);

                Row row = new Row();
                row.Add(cell1);
                row.Add(cell2);

                // add bookmarks
                OfficeWordAPIUtil.AddBookmark(struc.module.Replace(" ","") + "RiskScore", doc, null, null);
                OfficeWordAPIUtil.AddRowToTable(tableRiskScore, row, 1);
                OfficeWordAPIUtil.SetRowColor(row, "white", "tabletext");
            }
            // add extra statement
            if(consolidatedRiskReportVariables.riskScore.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReportVariables.t29, HorizontalAlignmentType.Justified, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // finish
            doc.Body.Add(tableRiskScore);
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }

        /// <summary>
        /// Draws the overall issue chart from the combined set IssueSum produced, a weighted score
        /// legend line, then one chart per module, each preceded by its bookmark. It must run
        /// before DisplayIssuesSummary, which overwrites consolidatedIssue.
        /// </summary>
        private static void DisplayIssuesGraph(WordDocument doc, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {

            // Add Heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReportVariables.t30, consolidatedRiskReportVariables), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Add Paragraph
            OfficeWordAPIUtil.AddParagraph(doc, consolidatedRiskReportVariables.t31, HorizontalAlignmentType.Justified, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            doc.Body.Add(ConsolidatedRiskReport.ChartQualityIssueSummary(consolidatedRiskReportVariables.consolidatedIssue, consolidatedRiskReportVariables.t30, consolidatedRiskReportVariables));

            // PROD-24906 - Weighted Score Statement
            Run tempRunW = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S32", "Weighted Score: "), true);
            Run tempRunX = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S33", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Independentsoft.Office.Word.Paragraph weightTempPar = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
            weightTempPar.Add(tempRunW);
            weightTempPar.Add(tempRunX);
            doc.Body.Add(weightTempPar);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            foreach (ConsolidatedRiskReport.IssuesStruct issuestruct in consolidatedRiskReportVariables.issueDictionary)
            {
                // The snapshot skip mirrors the one in DisplayRiskScore: only "Cyber Liability"
                // yields "CyberLiabilityIssueGraph".
                if (consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((issuestruct.module.Replace(" ", "") + "IssueGraph").Equals("CyberLiabilityIssueGraph"))
                    {
                        continue;
                    }
                }
                OfficeWordAPIUtil.AddBookmark(issuestruct.module.Replace(" ", "") + "IssueGraph", doc, null, null);
                // The chart title is the module name plus the localized "Issue Graph" text, for
                // example "Network Issue Graph" with the default text.
                doc.Body.Add(ConsolidatedRiskReport.ChartQualityIssueSummary(issuestruct.issues, issuestruct.module + " " + IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S64","Issue Graph"), consolidatedRiskReportVariables));
            }
            OfficeWordAPIUtil.AddPageBreakNew(doc);
        }
        /// <summary>
        /// Writes the fifth top-level heading and one numbered Heading 2 subsection per module,
        /// each with either an issue legend table or a no-issues line. The subsection counter was
        /// reset by the top-level heading, so modules number 5.1, 5.2 and on in issueDictionary
        /// order.
        /// </summary>
        private static void DisplayIssuesSummary(WordDocument doc, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {

            // Add Heading
            OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(consolidatedRiskReportVariables.t39, consolidatedRiskReportVariables), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            foreach (ConsolidatedRiskReport.IssuesStruct issuestruct in consolidatedRiskReportVariables.issueDictionary)
            {
                if (consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((issuestruct.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                    {
                        continue;
                    }
                }

                // Passing true makes GetSectionNumHeadingString add to the subsection counter
                // instead of starting a new section.
                OfficeWordAPIUtil.AddParagraphStyle(doc, GetSectionNumHeadingString(issuestruct.module + " Issue Summary", consolidatedRiskReportVariables, true), "Heading 2");
                OfficeWordAPIUtil.AddBookmark(issuestruct.module.Replace(" ", "") + "IssueSummary", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The module's issues are recomputed from the stored detail lists instead of being
                // taken from issuestruct, and the result replaces consolidatedIssue for the rest
                // of the run.
                consolidatedRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(issuestruct.module, consolidatedRiskReportVariables);


                // handle empty issue collections (don't make table)
                bool _consolidatedEmpty = false;
                foreach (KeyValuePair<int, List<IssueObj>> io in consolidatedRiskReportVariables.consolidatedIssue)
                {
                    if (io.Value.Count == 0)
                    {
                        _consolidatedEmpty = true;
                    }
                }
                if (consolidatedRiskReportVariables.consolidatedIssue.Count == 0)
                    _consolidatedEmpty = true;

                if (_consolidatedEmpty)
                {
                    // The no-issues text comes from the "Asset Detail" localization category, not
                    // from this report's category.
                    OfficeWordAPIUtil.AddParagraph(doc,
                        IL8N.IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + "."
                        , HorizontalAlignmentType.Justified,
                        false, true, false);
                }
                else
                {
                    // insert issue summary table
                    ChartsAndGraphs.IssueGraphLegendTable(consolidatedRiskReportVariables.consolidatedIssue, doc, consolidatedRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D, new ChartSettings(consolidatedRiskReportVariables._reportStyle.GetAlphaValue()));
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            // Clears trailing page breaks or newlines after the last module so the detail sections
            // follow without an empty page.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
        }

        /// <summary>
        /// Adds the Exchange detail entries and returns the next free number. Conditions must
        /// mirror ExchangeSection: summary and mobile devices always, mailbox sizes only with
        /// entries in mailboxSizeDictionary, distribution lists only with groups. Starting at 8
        /// with both optional entries present it writes 8 to 11 and returns 12.
        /// </summary>
        private static int ToCExchange(WordDocument doc, ExchangeAssessment2 _exchangeData, int num, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S46", "Exchange Summary"), num + " - ", doc); num++;

            if (consolidatedRiskReportVariables.mailboxSizeDictionary.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MailboxSizeChart", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S47", "Mailbox Size versus Quota"), num + " - ", doc); num++;
            }
            if (_exchangeData.distributionGroups.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DistributionLists", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S48", "Distribution Lists"), num + " - ", doc); num++;
            }
            OfficeWordAPIUtil.AddHyperlinkToBookmark("MobileDeviceUsers", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S49", "Mobile Devices"), num + " - ", doc); num++;

            return num;
        }

        /// <summary>
        /// Adds the network detail entries under the same conditions NetworkSection uses, and
        /// returns the next free number.
        /// </summary>
        private static int ToCNetwork(WordDocument doc, AssessmentData data, int num, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            if (data.HasSpeedTestData())
            {
                List<Ndt> ndtList = data.GetNdtServer();
                if (!String.IsNullOrEmpty(data.uploadSpeed) || !String.IsNullOrEmpty(data.downloadSpeed))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SpeedTest", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S51", "Internet Speed Test Results"), num + " - ", doc); num++;
                }
            }

            // The asset summary entry appears unless the MX record, web server and printer counts
            // are all zero, and always when the SQL server count is non-zero; with counts 0, 0, 0
            // and 2 SQL servers it still appears.
            if (!(consolidatedRiskReportVariables._mxRecordCount == 0 && consolidatedRiskReportVariables._webServerCount == 0 && consolidatedRiskReportVariables._printerCount == 0)
                || consolidatedRiskReportVariables._sqlServerCount != 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S52", "Asset Summary: Total Discovered Assets"), num + " - ", doc); num++;
            }

            // Any operating system counts add three entries at once, the third read from the
            // "ReportSummary" category.
            if (consolidatedRiskReportVariables._osCounts.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetComputers", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S53", "Asset Summary: Active Computers"), num + " - ", doc); num++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetAllComputer", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S54", "Asset Summary: All Computers"), num + " - ", doc); num++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetInactiveComputer", IL8N.IL8NHelper._getstring("ReportSummary", "S105", "Asset Summary: Inactive Computers"), num + " - ", doc); num++;
            }

            if (data.GetEnabledUsersCount() != 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetUser", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S55", "Asset Summary: Users"), num + " - ", doc); num++;
            }

            // Any computer details add both the server and the workstation aging entries.
            if (consolidatedRiskReportVariables._allComputers.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ServerAging", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S56", "Server Aging"), num + " - ", doc); num++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("WorkstationAging", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S57", "Workstation Aging"), num + " - ", doc); num++;
            }

            if (consolidatedRiskReportVariables._diskList.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("AssetStorage", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S58", "Asset Summary: Storage"), num + " - ", doc); num++;
            }

            return num;
        }

        /// <summary>
        /// Adds the security detail entries under the same conditions SecuritySection uses, and
        /// returns the next free number; the OpenVAS builder and security data are dereferenced, so
        /// both must be non-null here.
        /// </summary>
        private static int ToCSecrity(WordDocument doc, int num, OpenVasBuilder _openVasBuilder, SecurityAssessment _securityData, ConsolidatedRiskReportVariables consolidatedRiskReportVariables, OpenVas7Scan[] scans)
        {
            if (_openVasBuilder.HasScans())
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExternalVulnerabilities", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S60", "External Vulnerabilities"), num + " - ", doc); num++;
            }

            // Internal vulnerabilities are listed only for the consolidated variant, matching
            // SecuritySection.
            if (!IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
            {
                if (Issue.HasInternalScans(scans))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("InternalVulnerabilities", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S61", "Internal Vulnerabilities"), num + " - ", doc); num++;
                }
            }

            if (consolidatedRiskReportVariables._restrictionPcts.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("WebContent", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S65", "Unrestricted Web Content"), num + " - ", doc); num++;
            }

            if (consolidatedRiskReportVariables._policyConsistency.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("LocalSecurityPolicyConsistency", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S62", "Local Security Policy Consistency"), num + " - ", doc); num++;
            }

            // The dark web entry depends on the ad member of the security data, checked through
            // DarkWebNA.hasDarkWebScan.
            if (DarkWebNA.hasDarkWebScan(_securityData.ad))
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DarkWebScanSummary", IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S66", "Dark Web Scan Summary"), num + " - ", doc); num++;
            }

            return num;
        }

        /// <summary>
        /// Collects the first survey for each of six fixed HIPAA worksheet titles, in that order.
        /// Each lookup indexes [0] directly, so an empty result throws; the catch logs it and the
        /// surveys found so far are returned. For example, with no survey for the third title only
        /// the first two are returned and the rest are never looked up.
        /// </summary>
        public static List<Survey.Model.Survey> SetHIPAASurveys(List<Survey.Model.Survey> surveys)
        {
            List<Survey.Model.Survey> childSurveys = new List<Survey.Model.Survey>();
            Survey.Model.Survey survey1 = null;
            Survey.Model.Survey survey2 = null;
            Survey.Model.Survey survey3 = null;
            Survey.Model.Survey survey4 = null;
            Survey.Model.Survey survey5 = null;
            Survey.Model.Survey survey6 = null;
            try
            {
                survey1 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_ONSITESURVEY)[0];
                // The null check only drops a null first element; a missing title does not reach
                // it because the indexing has already thrown.
                if (survey1 != null)
                    childSurveys.Add(survey1);

                survey2 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_SECURITYEXCEPTION)[0];
                if (survey2 != null)
                    childSurveys.Add(survey2);

                survey3 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_USERIDENTIFICATION)[0];
                if (survey3 != null)
                    childSurveys.Add(survey3);

                survey4 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_NETWORKIDENTIFICATION)[0];
                if (survey4 != null)
                    childSurveys.Add(survey4);

                survey5 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_COMPUTERIDENTIFICATION)[0];
                if (survey5 != null)
                    childSurveys.Add(survey5);

                survey6 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Model.Hipaa.HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION)[0];
                if (survey6 != null)
                    childSurveys.Add(survey6);
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            return childSurveys;
        }

        /// <summary>
        /// Same pattern as SetHIPAASurveys over fourteen PCI worksheet titles; the first title with
        /// no matching survey ends the lookups, and the list found up to that point is returned
        /// after the error is logged.
        /// </summary>
        public static List<Survey.Model.Survey> SetPCISurveys(List<Survey.Model.Survey> surveys)
        {
            List<Survey.Model.Survey> childSurveys = new List<Survey.Model.Survey>();
            Survey.Model.Survey survey1 = null;
            Survey.Model.Survey survey2 = null;
            Survey.Model.Survey survey3 = null;
            Survey.Model.Survey survey4 = null;
            Survey.Model.Survey survey5 = null;
            Survey.Model.Survey survey6 = null;
            Survey.Model.Survey survey7 = null;
            Survey.Model.Survey survey8 = null;
            Survey.Model.Survey survey9 = null;
            Survey.Model.Survey survey10 = null;
            Survey.Model.Survey survey11 = null;
            Survey.Model.Survey survey12 = null;
            Survey.Model.Survey survey13 = null;
            Survey.Model.Survey survey14 = null;
            try
            {
                survey1 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT)[0];
                if (survey1 != null)
                    childSurveys.Add(survey1);

                survey2 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES)[0];
                if (survey2 != null)
                    childSurveys.Add(survey2);

                survey3 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_PRESQ)[0];
                if (survey3 != null)
                    childSurveys.Add(survey3);

                survey4 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_POSTQ)[0];
                if (survey4 != null)
                    childSurveys.Add(survey4);

                survey5 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_EXTERNALPORTSECURITYWORKSHEET)[0];
                if (survey5 != null)
                    childSurveys.Add(survey5);

                survey6 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET)[0];
                if (survey6 != null)
                    childSurveys.Add(survey6);

                survey7 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];
                if (survey7 != null)
                    childSurveys.Add(survey7);

                survey8 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_VERIFYQ)[0];
                if (survey8 != null)
                    childSurveys.Add(survey8);

                survey9 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_USERIDWORKSHEET)[0];
                if (survey9 != null)
                    childSurveys.Add(survey9);

                survey10 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET)[0];
                if (survey10 != null)
                    childSurveys.Add(survey10);

                survey11 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET)[0];
                if (survey11 != null)
                    childSurveys.Add(survey11);

                survey12 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_GATE1)[0];
                if (survey12 != null)
                    childSurveys.Add(survey12);

                survey13 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_GATE2)[0];
                if (survey13 != null)
                    childSurveys.Add(survey13);

                survey14 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.PCI.PciConstants.TITLE_DETAILEDSCANSELECTION)[0];
                if (survey14 != null)
                    childSurveys.Add(survey14);
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            return childSurveys;
        }

        /// <summary>
        /// Same pattern over eight cyber liability worksheet titles, first match per title; a title
        /// with no survey stops the remaining lookups and the list built so far is returned.
        /// </summary>
        public static List<Survey.Model.Survey> SetCLSurveys(List<Survey.Model.Survey> surveys)
        {
            List<Survey.Model.Survey> childSurveys = new List<Survey.Model.Survey>();
            Survey.Model.Survey survey1 = null;
            Survey.Model.Survey survey2 = null;
            Survey.Model.Survey survey3 = null;
            Survey.Model.Survey survey4 = null;
            Survey.Model.Survey survey5 = null;
            Survey.Model.Survey survey6 = null;
            Survey.Model.Survey survey7 = null;
            Survey.Model.Survey survey8 = null;

            try
            {
                survey1 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET)[0];
                if (survey1 != null)
                {
                    childSurveys.Add(survey1);
                }

                survey2 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_INSURANCE_SELECTION_WORKSHEET)[0];
                if (survey2 != null)
                {
                    childSurveys.Add(survey2);
                }
                survey3 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET)[0];
                if (survey3 != null)
                {
                    childSurveys.Add(survey3);
                }
                survey4 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET)[0];
                if (survey4 != null)
                {
                    childSurveys.Add(survey4);
                }
                survey5 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET)[0];
                if (survey5 != null)
                {
                    childSurveys.Add(survey5);
                }
                survey6 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_FILE_SCAN_SELECTION_WORKSHEET)[0];
                if (survey6 != null)
                {
                    childSurveys.Add(survey6);
                }
                survey7 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_FILE_SCAN_VALIDATION_WORKSHEET)[0];
                if (survey7 != null)
                {
                    childSurveys.Add(survey7);
                }
                survey8 = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, NetworkAssessment.Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_EXTERNALPORTUSEWORKSHEET)[0];
                if (survey8 != null)
                {
                    childSurveys.Add(survey8);
                }
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            return childSurveys;
        }

        /// <summary>
        /// Looks up eleven fixed NIST-related worksheet titles and keeps the first match for each.
        /// Unlike the HIPAA, PCI and cyber liability helpers, it checks for a null or empty result,
        /// so a missing title is skipped and the loop goes on to the next one.
        /// </summary>
        public static List<Survey.Model.Survey> SetNistSurveys(List<Survey.Model.Survey> surveys)
        {
            List<Survey.Model.Survey> childSurveys = new List<Survey.Model.Survey>();
            List<string> surveyTitles = new List<string>() {
                "NIST Antivirus Verification Worksheet",
                "NIST Application Inventory Worksheet",
                "NIST Asset Inventory Worksheet",
                "Compensating Control Worksheet",
                "NIST CSF Detect Worksheet",
                "NIST External Information System Worksheet",
                "NIST CSF Identify Worksheet",
                "NIST CSF Protect Worksheet",
                "NIST CSF Recover Worksheet",
                "NIST CSF Respond Worksheet",
                "NIST User Access Review Worksheet"
            };
            try
            {
                foreach (var surveyTitle in surveyTitles)
                {
                    var ndiTemplateSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, surveyTitle);
                    if (ndiTemplateSurvey != null && ndiTemplateSurvey.Count > 0)
                    {
                        childSurveys.Add(ndiTemplateSurvey[0]);
                    }
                }
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            return childSurveys;
        }

        /// <summary>
        /// Picks the first survey for each title in a list that grows with cmmcLevel: six base
        /// worksheets for any level, twelve for "1", and twenty-one for "2" (six base, six added
        /// for levels 1 and 2, nine for level 2 only). Any other value, including "3" or " 2", gets
        /// only the six base titles because the comparisons are exact.
        /// </summary>
        public static List<Survey.Model.Survey> SetCmmcSurveys(List<Survey.Model.Survey> surveys, string cmmcLevel)
        {
            List<Survey.Model.Survey> childSurveys = new List<Survey.Model.Survey>();
            List<string> surveyTitles = new List<string>() {
                "External Port Use Worksheet",
                "Antivirus Verification Worksheet",
                "User Access Review Worksheet",
                "Asset Inventory Worksheet",
                "Application Inventory Worksheet",
                "External Information System Worksheet"
            };
            if (cmmcLevel == "1" || cmmcLevel == "2")
            {
                surveyTitles.Add("CMMC Access Control Worksheet");
                surveyTitles.Add("CMMC Identification and Authentication Worksheet");
                surveyTitles.Add("CMMC Media Protection Worksheet");
                surveyTitles.Add("CMMC Physical Protection Worksheet");
                surveyTitles.Add("CMMC System and Communications Protection Worksheet");
                surveyTitles.Add("CMMC System and Information Integrity Worksheet");
            }
            if (cmmcLevel == "2")
            {
                surveyTitles.Add("CMMC Audit and Accountability Worksheet");
                surveyTitles.Add("CMMC Awareness and Training Worksheet");
                surveyTitles.Add("CMMC Configuration Management Worksheet");
                surveyTitles.Add("CMMC Incident Response Worksheet");
                surveyTitles.Add("CMMC Maintenance Worksheet");
                surveyTitles.Add("CMMC Personnel Security Worksheet");
                surveyTitles.Add("CMMC Recovery Worksheet");
                surveyTitles.Add("CMMC Risk Management Worksheet");
                surveyTitles.Add("CMMC Security Assessment Worksheet");
            }
            try
            {
                // Missing titles are skipped by the null-and-count check, so only an exception
                // from the lookup itself ends the loop early.
                foreach (var surveyTitle in surveyTitles)
                {
                    var cmmcTemplateSurvey = Survey.Util.SurveyHelper.GetSurveysWithTitle(surveys, surveyTitle);
                    if (cmmcTemplateSurvey != null && cmmcTemplateSurvey.Count > 0)
                    {
                        childSurveys.Add(cmmcTemplateSurvey[0]);
                    }
                }
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
            return childSurveys;
        }

        /// <summary>
        /// Writes the network detail sections by reusing NetworkClientRiskReport's writers. Each
        /// condition mirrors ToCNetwork so that every contents entry has a matching heading. A
        /// lambda around GetSectionNumHeadingString is passed so those writers number their
        /// headings with this report's counters instead of their own.
        /// </summary>
        private static void NetworkSection(WordDocument doc, AssessmentData networkData, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<Ndt> ndtList = networkData.GetNdtServer();

            // network section
            if (consolidatedRiskReportVariables.hasNetworkData)
            {

                // A fresh network report variables object is filled with asset summary data from
                // networkData and then given this report's style, so the reused writers lay out
                // pages the same way.
                NetworkAssessmentReports.NetworkClientRiskReport.NetworkClientRiskReportVariables networkClientRiskReportVariables = new NetworkAssessmentReports.NetworkClientRiskReport.NetworkClientRiskReportVariables();
                NetworkAssessmentReports.NetworkClientRiskReport.SetAssetSummary_Data(networkData, networkClientRiskReportVariables);

                // PROD-12943
                networkClientRiskReportVariables._reportStyle = consolidatedRiskReportVariables._reportStyle;

                // Network Speed Results Gauges ***********************************************
                if (networkData.HasSpeedTestData())
                {
                    // Speed test gauges need speed test data and at least one of upload or
                    // download speed, the same check ToCNetwork uses for its entry.
                    if (!String.IsNullOrEmpty(networkData.uploadSpeed) || !String.IsNullOrEmpty(networkData.downloadSpeed))
                    {
                        NetworkAssessmentReports.NetworkClientRiskReport.AddSpeedtestGauges(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                    }
                }

                // Total Discovered Assets ****************************************************
                if (!(consolidatedRiskReportVariables._mxRecordCount == 0 && consolidatedRiskReportVariables._webServerCount == 0 && consolidatedRiskReportVariables._printerCount == 0) 
                    || consolidatedRiskReportVariables._sqlServerCount != 0)
                {
                    NetworkAssessmentReports.NetworkClientRiskReport.AssetSummary_TotalDiscoveredAssets(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Computer Summary ***********************************************************
                if (consolidatedRiskReportVariables._osCounts.Count > 0)
                {
                    // Active and inactive computer summaries both depend on operating system
                    // counts, as do the three matching contents entries.
                    NetworkAssessmentReports.NetworkClientRiskReport.AssetSummary_ActiveComputers(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                    NetworkAssessmentReports.NetworkClientRiskReport.AssetSummary_AllInactiveComputers(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Users **********************************************************************
                if (networkData.GetEnabledUsersCount() != 0)
                {
                    // The security group table is written after the users summary and is given no
                    // heading callback, so it takes no section number.
                    NetworkAssessmentReports.NetworkClientRiskReport.AssetSummary_Users(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                    NetworkAssessmentReports.NetworkClientRiskReport.SecurityGroup(doc, networkData, networkClientRiskReportVariables);
                }

                // Server and Workstation Aging ***********************************************
                if (consolidatedRiskReportVariables._allComputers.Count > 0)
                {
                    // Both aging charts are written when any computer details were collected by
                    // NetworkDepend.
                    NetworkAssessmentReports.NetworkClientRiskReport.ServerAgingCharts(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                    NetworkAssessmentReports.NetworkClientRiskReport.WorkstationAgingCharts(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Disk Information ***********************************************************
                if (consolidatedRiskReportVariables._diskList.Count > 0)
                {
                    // An extra empty paragraph separates the storage charts from the previous
                    // section.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    NetworkAssessmentReports.NetworkClientRiskReport.DiskCapacityCharts(doc, networkData, networkClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }
            }
        }
        /// <summary>
        /// Writes the security detail sections through SecurityClientRiskReport's writers, each
        /// preceded by a page break and numbered through the same heading callback. The conditions
        /// mirror ToCSecrity, including the internal vulnerability section being left out of the
        /// cyber variants.
        /// </summary>
        private static void SecuritySection(WordDocument doc, OpenVasBuilder openVasBuilder, SecurityAssessment securityData, OpenVas7Scan[] scans, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            // Security check
            if (consolidatedRiskReportVariables.hasSecurityData)
            {

                // A new, empty security report variables object is used; the style is passed to
                // each writer directly instead of being stored on it.
                SecurityAssessmentReports.SecurityClientRiskReport.SecurityClientRiskReportVariables securityClientRiskReportVariables = new SecurityAssessmentReports.SecurityClientRiskReport.SecurityClientRiskReportVariables();

                // External Vulnerabilities ***************************************************
                if (openVasBuilder.HasScans())
                {
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    SecurityAssessmentReports.SecurityClientRiskReport.ExternalVulnerabilities(doc, openVasBuilder, consolidatedRiskReportVariables._reportStyle, securityClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Internal Vulnerabilities ***************************************************
                if (!IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                {
                    // Internal vulnerabilities are drawn from the scans array passed into the
                    // report, not from the internalScans list used for issue details.
                    if (Issue.HasInternalScans(scans))
                    {
                        OfficeWordAPIUtil.AddPageBreakNew(doc);
                        SecurityAssessmentReports.SecurityClientRiskReport.InternalVulnerabilities(doc, scans, consolidatedRiskReportVariables._reportStyle, securityClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                    }
                }

                // Web Content ****************************************************************
                // for website category restrictions
                if (consolidatedRiskReportVariables._restrictionPcts.Count > 0)
                {
                    // Web content is shown when SecurityDepend found any site category restriction
                    // percentages.
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    SecurityAssessmentReports.SecurityClientRiskReport.WebContent(doc, securityData, consolidatedRiskReportVariables._reportStyle, securityClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Local Security Policy ******************************************************
                if (consolidatedRiskReportVariables._policyConsistency.Count > 0)
                {
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    SecurityAssessmentReports.SecurityClientRiskReport.LocalSecurityPolicyConsistency(doc, securityData, consolidatedRiskReportVariables._reportStyle, securityClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Dark Web *******************************************************************
                if (DarkWebNA.hasDarkWebScan(securityData.ad))
                {
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    SecurityAssessmentReports.SecurityClientRiskReport.DarkWebScanSummary(doc, securityData, consolidatedRiskReportVariables._reportStyle, securityClientRiskReportVariables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }
            }
        }

        /// <summary>
        /// Writes the Exchange detail sections through ExchangeClientRiskReport2's writers, sharing
        /// the dictionaries filled in GenerateAssessmentDocument. The summary and mobile device
        /// sections are always written; the other two depend on data, matching ToCExchange.
        /// </summary>
        private static void ExchangeSection(WordDocument doc, ExchangeAssessment2 _exchangeData, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            // Exchange check
            if (consolidatedRiskReportVariables.hasExchangeData)
            {

                ExchangeAssessmentReports.ExchangeClientRiskReport2.ExchangeClientRiskReport2Variables exchangeClientRiskReport2Variables = new ExchangeAssessmentReports.ExchangeClientRiskReport2.ExchangeClientRiskReport2Variables();

                // The dictionaries are shared by reference, so the Exchange writers see exactly
                // what GetQuotaDictionaries filled earlier.
                exchangeClientRiskReport2Variables.mailboxSizeDictionary = consolidatedRiskReportVariables.mailboxSizeDictionary;
                exchangeClientRiskReport2Variables.mailboxQuotaDictionary = consolidatedRiskReportVariables.mailboxQuotaDictionary;
                exchangeClientRiskReport2Variables.usersDictionary = consolidatedRiskReportVariables.usersDictionary;
                exchangeClientRiskReport2Variables._reportStyle = consolidatedRiskReportVariables._reportStyle;

                // reset pages
                OfficeWordAPIUtil.AddPageBreakNew(doc);


                // Exchange Summary ***********************************************************
                ExchangeAssessmentReports.ExchangeClientRiskReport2.ExchangeSummary(doc, _exchangeData, exchangeClientRiskReport2Variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));

                // Mailbox Size Charts ********************************************************
                if (consolidatedRiskReportVariables.mailboxSizeDictionary.Count > 0)
                {
                    // The mailbox size chart appears only with mailbox size entries, the same test
                    // used for its contents entry.
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    ExchangeAssessmentReports.ExchangeClientRiskReport2.MailboxSizeChart(doc, _exchangeData, exchangeClientRiskReport2Variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Distribution Lists *********************************************************
                if (_exchangeData.distributionGroups.Count > 0)
                {
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    ExchangeAssessmentReports.ExchangeClientRiskReport2.DistributionLists(doc, _exchangeData, exchangeClientRiskReport2Variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
                }

                // Mobile Device Users ********************************************************
                OfficeWordAPIUtil.AddPageBreakNew(doc);
                ExchangeAssessmentReports.ExchangeClientRiskReport2.MobileDeviceUsers(doc, _exchangeData, exchangeClientRiskReport2Variables, (string s) => GetSectionNumHeadingString(s, consolidatedRiskReportVariables));
            }
        }

        private static void HIPAASection(WordDocument doc)
        {

        }

        private static void PCISection(WordDocument doc)
        {

        }

        /// <summary>
        /// Turns the network data's discovery tasks into table rows under the fixed module name
        /// "Network", using each task's discovered flag as its pass state.
        /// </summary>
        private static List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
        {
            List<DiscoveryTask> retVal = data.GetDiscoveryTasks(false, null, false);
            List<DiscoveryTasksStruct> structList = new List<DiscoveryTasksStruct>();

            foreach (DiscoveryTask dTask in retVal)
            {
                DiscoveryTasksStruct str;
                str = new DiscoveryTasksStruct();
                str.module = "Network";
                str.isPassed = dTask.discovered;
                str.task = dTask.task;
                str.description = dTask.description;

                structList.Add(str);
            }
            return structList;
        }

        /// <summary>
        /// Builds eight fixed security discovery rows in a fixed order. Pass states come from the
        /// data: both port tasks use testports, the URL task uses testurls, wireless access needs
        /// at least one WiFi scan, external vulnerabilities need OpenVAS scans, and the three
        /// policy and share tasks need a non-empty computer list. All three data arguments are
        /// dereferenced, so none may be null.
        /// </summary>
        private static List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<DiscoveryTasksStruct> structList = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct str_port = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testports,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S67","Detect System Protocol Leakage"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S68","Detects outbound protocols that should not be allowed.")
            };

            DiscoveryTasksStruct str_portrestrict = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testports,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S69","Detect Unrestricted Protocols"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S70","Detects system controls for protocols that should be allowed but restricted.")
            };

            DiscoveryTasksStruct str_url = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.testurls,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S71","Detect User Controls"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S72","Determines if controls are in place for user web browsing.")
            };

            // With an empty WiFi scan list this row is marked failed, and in the cyber variants it
            // is hidden.
            DiscoveryTasksStruct str_wifi = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = wifiScans.Count > 0,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S73","Detect Wireless Access"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S74","Detects and determines if wireless networks are available and secured.")
            };

            DiscoveryTasksStruct str_openvas = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = openVasBuilder.HasScans(),
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S75","External Security Vulnerabilities"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S76","Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.")
            };

            // The share, domain policy and local policy rows share one condition, so they always
            // pass or fail together.
            DiscoveryTasksStruct str_file = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S77","Network Share Permissions"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S78","Documents access to file system shares.")
            };

            DiscoveryTasksStruct str_group = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S79","Domain Security Policy"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S80","Documents domain computer and domain controller security policies.")
            };

            DiscoveryTasksStruct str_local = new DiscoveryTasksStruct
            {
                module = "Security",
                isPassed = securityData.ComputerList.Count > 0,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S81","Local Security Policy"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S82","Documents and assesses consistency of local security policies.")
            };

            structList.Add(str_port);
            structList.Add(str_portrestrict);
            structList.Add(str_url);
            structList.Add(str_wifi);
            structList.Add(str_openvas);
            structList.Add(str_file);
            structList.Add(str_group);
            structList.Add(str_local);

            return structList;
        }
        /// <summary>
        /// Nine fixed Exchange discovery rows, all marked passed, since the method is called only
        /// when hasExchangeData is set.
        /// </summary>
        private static List<DiscoveryTasksStruct> DiscoveryTasksExchange(ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<DiscoveryTasksStruct> structList = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct str_exch = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S83","Exchange Properties"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S84","Documents Exchange Server properties.")
            };

            DiscoveryTasksStruct str_mail = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S85","Mailbox Properties"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S86","Documents all mailbox properties.")
            };

            DiscoveryTasksStruct str_user = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S87","User Properties"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S88","Documents all user properties.")
            };

            DiscoveryTasksStruct str_perm = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S89","Mailbox Permissions"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S90","Discovers mailbox permissions by mailbox and by Active Directory user.")
            };

            DiscoveryTasksStruct str_policies = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S91","Retention Policies"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S92","Documents all mailbox retention policies and associated mailboxes.")
            };

            DiscoveryTasksStruct str_lists = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S93","Distribution Lists"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S94","Records distribution lists along with their members and associated groups.")
            };

            DiscoveryTasksStruct str_devices = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S95","Public Folders"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S96","Discovers and documents mobile device users and devices.")
            };

            DiscoveryTasksStruct str_users = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S97","Mobile Device Users"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S98","Documents and assesses consistency of local security policies.")
            };

            DiscoveryTasksStruct str_usage = new DiscoveryTasksStruct
            {
                module = "Exchange",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S99","Analyze Mailbox Sizes and Quotas"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category,"S100","Compares mailbox usage to allocated quotas.")
            };

            structList.Add(str_exch);
            structList.Add(str_mail);
            structList.Add(str_user);
            structList.Add(str_perm);
            structList.Add(str_policies);
            structList.Add(str_lists);
            structList.Add(str_devices);
            structList.Add(str_users);
            structList.Add(str_usage);

            return structList;
        }

        /// <summary>
        /// A single Microsoft cloud discovery row, marked passed, added only when hasMsCloudData is
        /// set.
        /// </summary>
        private static List<DiscoveryTasksStruct> DiscoveryTasksMsCloud(ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<DiscoveryTasksStruct> structList = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct str_cloud = new DiscoveryTasksStruct
            {
                module = "Microsoft Cloud",
                isPassed = true,
                task = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S107", "Microsoft Cloud Scan"),
                description = IL8N.IL8NHelper._getstring(consolidatedRiskReportVariables.category, "S108", "Performed Microsoft Cloud Scan.")
            };

            structList.Add(str_cloud);

            return structList;
        }

        /// <summary>
        /// Appends one module's score row to the shared list. For example, non-empty current issues
        /// with an empty previous list give [current score]; both non-empty give [current,
        /// previous]; both empty give an empty list, which MaxRiskScore skips. Both lists must be
        /// non-null, since Count is read on each.
        /// </summary>
        private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<int> rs = new List<int>();
            if (currentIssues.Count > 0) rs.Add(Issue.CalculateRiskScore(currentIssues));
            if (previousIssues.Count > 0) rs.Add(Issue.CalculateRiskScore(previousIssues));

            ConsolidatedRiskReport.RiskScoreStruct str = new ConsolidatedRiskReport.RiskScoreStruct
            {
                module = moduleString,
                riskScore = rs
            };

            consolidatedRiskReportVariables.riskScore.Add(str);
        }

        /// <summary>
        /// Appends one module's issue dictionary; an empty previous list is passed to GetIssueList
        /// as null, and reassigning the parameter leaves the caller's list untouched.
        /// </summary>
        private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            if (previousIssues.Count == 0)
            {
                previousIssues = null;
            }
            IssuesStruct str = new IssuesStruct
            {
                module = moduleString,
                issues = IssueUtil.GetIssueList(currentIssues, previousIssues)
            };
            consolidatedRiskReportVariables.issueDictionary.Add(str);
        }

        /// <summary>
        /// Renders an issue dictionary as a bar chart picture paragraph in the chart style the
        /// report style selects. Legacy keeps the bitmap's own height; the other two styles use the
        /// larger chart and a third of its height, so a 900 pixel high bitmap is placed 300 high,
        /// always 640 wide. A chart quality matching none of the three returns an empty paragraph.
        /// </summary>
        private static Independentsoft.Office.Word.Paragraph ChartQualityIssueSummary(SortedDictionary<int, List<IssueObj>> issueDictionary, string graphText, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            if (consolidatedRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText);
                para = ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height, HorizontalAlignmentType.Center);
                // Each bitmap is disposed only after the picture paragraph has been built from it.
                bmp.Dispose();
            }
            else if (consolidatedRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(consolidatedRiskReportVariables._reportStyle.GetAlphaValue()));
                para = ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center);
                bmp.Dispose();
            }
            else if (consolidatedRiskReportVariables._reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap bmp = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(consolidatedRiskReportVariables._reportStyle.GetAlphaValue()));
                para = ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, bmp.Height / 3, HorizontalAlignmentType.Center);
                bmp.Dispose();
            }
            return para;
        }

        /// <summary>
        /// Stores the two security collections that decide whether the web content and local policy
        /// sections and their contents entries appear; they are only read behind hasSecurityData
        /// checks.
        /// </summary>
        private static void SecurityDepend(SecurityAssessment securityData, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            consolidatedRiskReportVariables._restrictionPcts = securityData.GetSiteCategoryRestrictionPcts();
            consolidatedRiskReportVariables._policyConsistency = securityData.GetPolicyConsistency();
        }

        /// <summary>
        /// Stores the network counts and lists that decide which asset, aging and storage sections
        /// appear; every reader sits behind a hasNetworkData check, so they are only needed when
        /// network data exists.
        /// </summary>
        private static void NetworkDepend(AssessmentData data, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            SummaryInformation si = data.GetSummaryInformation();
            consolidatedRiskReportVariables._webServerCount = data.GetWebPortsCount();
            consolidatedRiskReportVariables._printerCount = data.GetPrinterCount();
            consolidatedRiskReportVariables._sqlServerCount = data.GetSqlServersCount();
            consolidatedRiskReportVariables._mxRecordCount = data.GetMxRecordsCount();
            // Operating systems without a name are counted under the label "Unidentified OS".
            consolidatedRiskReportVariables._osCounts = data.GetOperatingSystemCounts("Unidentified OS");
            consolidatedRiskReportVariables._allComputers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);

            consolidatedRiskReportVariables._diskList = DiskUtil.GetDiskList(data);
        }

        /// <summary>
        /// Reduces the per-module scores to the highest current and highest previous score. With
        /// Network [40, 55], Security [70] and Exchange [], current scores are [40, 70] and
        /// previous [55], giving [70, 55] when hasPrevious is set. It sets hasPrevious itself
        /// whenever a module has two scores. With no scores at all it returns [0], or [0, 0] if
        /// hasPrevious was already set.
        /// </summary>
        private static List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<int> currentMaxRiskScore = new List<int>();
            List<int> previousMaxRiskScore = new List<int>();

            foreach (RiskScoreStruct struc in riskScore)
            {
                if (consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    // The snapshot flag drops cyber liability from both maxima, matching the
                    // skipped row in the table.
                    if (struc.module.Equals("Cyber Liability"))
                    {
                        continue;
                    }
                }

                if (struc.riskScore.Count < 1)
                {
                    continue;
                }
                else
                {
                    currentMaxRiskScore.Add(struc.riskScore.ElementAt(0));

                    if (struc.riskScore.Count < 2)
                    {
                        continue;
                    }
                    else
                    {
                        previousMaxRiskScore.Add(struc.riskScore.ElementAt(1));
                        consolidatedRiskReportVariables.hasPrevious = true;
                    }
                }

            }
            // A zero placeholder keeps Max from throwing on an empty list.
            if (currentMaxRiskScore.Count == 0)
            {
                currentMaxRiskScore.Add(0);
            }

            if (previousMaxRiskScore.Count == 0)
            {
                previousMaxRiskScore.Add(0);
            }
            List<int> maxRiskScore = new List<int>();
            maxRiskScore.Add(currentMaxRiskScore.Max());
            if (consolidatedRiskReportVariables.hasPrevious) maxRiskScore.Add(previousMaxRiskScore.Max());
            return maxRiskScore;
        }

        /// <summary>
        /// Recomputes one module's issue dictionary from the stored detail lists, keyed by the same
        /// module names TableOfContent uses. A name that matches no case returns an empty
        /// dictionary, which DisplayIssuesSummary reports as no issues. The previous list is used
        /// whenever the single hasPrevious flag is set, even if only another module had previous
        /// data.
        /// </summary>
        private static SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            SortedDictionary<int, List<IssueObj>> tempDict = new SortedDictionary<int, List<IssueObj>>();
            switch (module)
            {
                case "Cyber Liability":
                    // With the snapshot flag the cyber liability case leaves the dictionary empty.
                    if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                    {
                        tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentCLIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousCLIssueDetail : null);
                    }
                    break;
                case "Network":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentNetworkIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousNetworkIssueDetail : null);
                    break;
                case "Security":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentSecurityIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousSecurityIssueDetail : null);
                    break;
                case "Exchange":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentExchangeIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousExchangeIssueDetail : null);
                    break;
                case "HIPAA":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentHIPAAIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousHIPAAIssueDetail : null);
                    break;
                case "PCI":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentPCIIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousPCIIssueDetail : null);
                    break;
                case "Microsoft Cloud":
                    tempDict = IssueUtil.GetIssueList(consolidatedRiskReportVariables.currentMsCloudIssueDetail, consolidatedRiskReportVariables.hasPrevious ? consolidatedRiskReportVariables.previousMsCloudIssueDetail : null);
                    break;
            }
            return tempDict;
        }

        /// <summary>
        /// Combines current issue details across modules into one dictionary for the overall graph:
        /// cyber liability (only for the cyber variants, without the snapshot flag and with data),
        /// then network, security, Exchange, HIPAA and PCI. The previous set is built the same way
        /// only when hasPrevious is set; otherwise null is passed as the previous list.
        /// </summary>
        private static SortedDictionary<int, List<IssueObj>> IssueSum(ConsolidatedRiskReportVariables consolidatedRiskReportVariables)
        {
            List<IssueDetail> currentDataSet = new List<IssueDetail>();

            if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables)) {
                if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if (consolidatedRiskReportVariables.hasCLData)
                    {
                        currentDataSet.AddRange(consolidatedRiskReportVariables.currentCLIssueDetail);
                    }
                }
            }
            // AddRange throws on null, so each of these lists must exist even for modules without
            // data.
            currentDataSet.AddRange(consolidatedRiskReportVariables.currentNetworkIssueDetail);
            currentDataSet.AddRange(consolidatedRiskReportVariables.currentSecurityIssueDetail);
            currentDataSet.AddRange(consolidatedRiskReportVariables.currentExchangeIssueDetail);
            currentDataSet.AddRange(consolidatedRiskReportVariables.currentHIPAAIssueDetail);
            currentDataSet.AddRange(consolidatedRiskReportVariables.currentPCIIssueDetail);

            List<IssueDetail> previousDataSet = new List<IssueDetail>();

            if (consolidatedRiskReportVariables.hasPrevious)
            {
                if (IsCyberRiskOrCyberRiskSnapshot(consolidatedRiskReportVariables))
                {
                    if (!consolidatedRiskReportVariables.isForSnapshotBrivolorReport)
                    {
                        if (consolidatedRiskReportVariables.hasCLData)
                        {
                            previousDataSet.AddRange(consolidatedRiskReportVariables.previousCLIssueDetail);
                        }
                    }
                }
                previousDataSet.AddRange(consolidatedRiskReportVariables.previousNetworkIssueDetail);
                previousDataSet.AddRange(consolidatedRiskReportVariables.previousSecurityIssueDetail);
                previousDataSet.AddRange(consolidatedRiskReportVariables.previousExchangeIssueDetail);
                previousDataSet.AddRange(consolidatedRiskReportVariables.previousHIPAAIssueDetail);
                previousDataSet.AddRange(consolidatedRiskReportVariables.previousPCIIssueDetail);
                return IssueUtil.GetIssueList(currentDataSet, previousDataSet);
            }
            else
                return IssueUtil.GetIssueList(currentDataSet, null);
        }

        /// <summary>
        /// Produces numbered heading text and advances the shared counters, so the order of calls
        /// decides the numbers. With sectionNumber at 4, a top-level call returns "5 - Heading" and
        /// resets the subsection counter; the next two subsection calls return "5.1 - ..." and "5.2
        /// - ...". Every call uses up a number, whether or not its heading is written.
        /// </summary>
        private static string GetSectionNumHeadingString(string heading, ConsolidatedRiskReportVariables crrv, bool isSubsection = false)
        {
            if (isSubsection)
            {
                crrv.subsectionNumber += 1;
                return String.Format("{0}.{1} - {2}", crrv.sectionNumber, crrv.subsectionNumber, heading);
            }
            else
            {
                crrv.sectionNumber += 1;
                crrv.subsectionNumber = 0;
                return String.Format("{0} - {1}", crrv.sectionNumber, heading);
            }
        }
    }
}
