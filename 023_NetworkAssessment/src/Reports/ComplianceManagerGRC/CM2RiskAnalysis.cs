/*
 * Builds a Word risk-analysis report in memory and returns it as bytes.
 * GenerateAssessmentDocumentBytes prepares a CM2RiskReportVariables object with the deserialized
 * POAM and device-compliance data, then hands it to GenerateAssessmentDocument. That method
 * decides which of four areas (network, security, data security, Azure AD) have current data,
 * builds current and previous issue lists for each, and marks POAM-mitigated issues. The page
 * writers then run in a fixed order against that one shared object: TableOfContent fills the
 * discovery-task, risk-score and issue lists that later pages read. IssueSum sets the overall
 * issue set shown in the graph page, and the summary page then replaces it area by area. In
 * snapshot mode every previous data set is dropped before any of this starts, so no earlier
 * assessment feeds the issue lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Table = Independentsoft.Office.Word.Tables.Table;
using UnderlineValues = Independentsoft.Office.Word.UnderlineValues;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Openvas;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NLog.LayoutRenderers;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Holds no per-report state apart from category. Everything a single report needs lives in the
    /// CM2RiskReportVariables instance created in GenerateAssessmentDocumentBytes and passed down
    /// to each page writer.
    /// </summary>
    public class CM2RiskAnalysis
    {
        /// <summary>
        /// Category key for every IL8NHelper string lookup in this class, each given alongside an
        /// English default text. It is also the name handed to the CM2RiskReportVariables
        /// constructor.
        /// </summary>
        public string category = "CM2RiskReport";

        public const string RISK_REPORT_NAME = "Technical Risk Analysis";
        /// <summary>
        /// Returns the finished .docx as a byte array. A null poam gives an empty POAM, and a null
        /// device-compliance string leaves that data null. When no area has current data, or when
        /// generation throws before the document is saved, nothing is written to the stream and an
        /// empty array comes back.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,  IReportStyle reportStyle,
                                                        AssessmentData currentNetworkScanData,
                                                        AssessmentData previousNetworkScanData,
                                                        SecurityAssessment currentSecurityDataSet, 
                                                        SecurityAssessment previousSecurityDataSet,
                                                        CloudData currentCloudScanData, 
                                                        CloudData previousCloudScanData,
                                                        Survey.Model.Survey currentIssueExceptionWorksheet,
                                                        Survey.Model.Survey previousIssueExceptionWorksheet,
                                                        List<WifiScan> currentWiFiScans,
                                                        List<WifiScan> previousWiFiScans, 
                                                        OpenVasBuilder currentOpenVasBuilder, 
                                                        OpenVasBuilder previousOpenVasBuilder,
                                                        List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans,
                                                        List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans,
                                                        List<Survey.Model.Survey> currentSurveys, 
                                                        List<Survey.Model.Survey> previousSurveys, 
                                                        NetworkAssessmentModel assessmentData,
                                                        global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan[] scans, 
                                                        string[] savedServices,
                                                        Issue.ReportParameterCollection reportParameterCollection,
                                                        string poam,
                                                        string cmoDevicesComplianceSerialized, bool forNISTSnapshotReport = false)
        {
            // A snapshot report covers only the current assessment. Nulling every previous input
            // here means the later steps receive null in place of each earlier network, security,
            // cloud, worksheet, Wi-Fi, external-scan and survey data set.
            if (forNISTSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousCloudScanData = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }

            // Per-call state shared by every later step. Issue lists, flags, discovery tasks,
            // scores and the consolidated issue set are all written into it and read back by the
            // page writers.
            CM2RiskReportVariables riskReportVariables = new CM2RiskReportVariables(category);
            // The risk-score, graph and summary pages read this flag to leave out entries whose
            // module is CyberLiability.
            riskReportVariables.isForSnapshotBrivolorReport = forNISTSnapshotReport;

            // A missing POAM becomes an empty POAM object. SetIssuesPoamMitigated and the security
            // branch of DisplayIssuesSummary both read poam, so it must not be null.
            riskReportVariables.poam = poam != null ? CMGRCUtil.DeserializePOAM(poam) : new POAM();
            // Device compliance stays null when no serialized data is given. It feeds the
            // security-data check and the current security issue list.
            riskReportVariables.cMoDeviceCompliance = cmoDevicesComplianceSerialized != null ? CMGRCUtil.DeserializeCMoDeviceData(cmoDevicesComplianceSerialized) : null;

            // Snapshot reports get their own localized title. Otherwise the report name already
            // held by the variables object is used.
            if (forNISTSnapshotReport)
            {
                riskReportVariables.reportName = IL8NHelper._getstring(category, "S12", "Technical Risk Analysis Update");
            }

            // GenerateAssessmentDocument saves into this stream as its very last step. ToArray
            // copies whatever was written, which is nothing on the early-return path.
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentCloudScanData, previousCloudScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, reportParameterCollection, riskReportVariables);
            return ms.ToArray();
        }
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle,
                                                AssessmentData currentNetworkScanData, 
                                                AssessmentData previousNetworkScanData,
                                                SecurityAssessment currentSecurityDataSet, 
                                                SecurityAssessment previousSecurityDataSet,
                                                CloudData currentCloudScanData, 
                                                CloudData previousCloudScanData,
                                                Survey.Model.Survey currentIssueExceptionWorksheet, 
                                                Survey.Model.Survey previousIssueExceptionWorksheet,
                                                List<WifiScan> currentWiFiScans, 
                                                List<WifiScan> previousWiFiScans,
                                                OpenVasBuilder currentOpenVasBuilder, 
                                                OpenVasBuilder previousOpenVasBuilder,
                                                List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans,
                                                List<global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> oldInternalScans,
                                                List<Survey.Model.Survey> currentSurveys, 
                                                List<Survey.Model.Survey> previousSurveys,
                                                NetworkAssessmentModel assessmentData, 
                                                global::NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan[] scans, 
                                                MemoryStream ms,
                                                string[] savedServices,
                                                Issue.ReportParameterCollection reportParameterCollection,
                                                CM2RiskReportVariables riskReportVariables)
        {
            // The run date is taken from the current network scan before the style object is used
            // for headers, the cover table and page size.
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;

            // Stored on the shared variables so every page writer and ChartQualityIssueSummary
            // read chart quality and alpha from the same style instance.
            riskReportVariables._reportStyle = reportStyle;

            // Any exception below is caught and logged. A failure therefore ends in an unsaved
            // document instead of reaching the caller.
            try
            {
                // Portrait orientation and header padding are set on the style before the page
                // size and headers are derived from it.
                riskReportVariables._reportStyle.IsLandscape = false;
                riskReportVariables._reportStyle.HeaderPadding = 80;

                var officeAPI = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                // The whole report uses a single portrait section with the shared margins. All
                // later paragraphs and tables are appended to this one body.
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = riskReportVariables._reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;
                // Styles and the list style are installed before any content is added. The
                // "Heading 1" and "Heading 2" names used throughout are applied as paragraph
                // styles afterwards.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                OfficeWordAPIUtil.CreateListStyle(doc);

                // Headers and footers carry the report name and module name, so a snapshot title
                // set earlier also appears here.
                riskReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, riskReportVariables.reportName, riskReportVariables.moduleName, riskReportVariables._reportStyle, theme, "");

                // The cover table shows the assessment and the report name. A page break then
                // separates it from the table of contents.
                riskReportVariables._reportStyle.ReportName = new List<string>() {riskReportVariables.reportAssessment, riskReportVariables.reportName };
                riskReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Each flag decides whether that area's issues, scores, graphs and summaries
                // appear at all. The security check also takes the device-compliance data into
                // account.
                riskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                riskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, riskReportVariables.cMoDeviceCompliance);
                riskReportVariables.hasDataSecurityData = ConsolidatedUtil.HasDataSecurityData(currentNetworkScanData, currentSurveys);
                riskReportVariables.hasCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentCloudScanData);

                //give error if theres no data to report
                if (!riskReportVariables.hasNetworkData && !riskReportVariables.hasSecurityData && !riskReportVariables.hasDataSecurityData && !riskReportVariables.hasCloudData)
                {
                    // With all four flags false, the method returns before doc.Save, leaving the
                    // stream empty.
                    ReportLogger.Log("Report can't be generated, there isn't any nework,security, data security or cloud scan.");
                    return;
                }

                //Check for previous data
                if (riskReportVariables.hasNetworkData)
                {
                    // Network counts, OS counts, computers and disks are collected only when
                    // current network data exists.
                    NetworkDepend(currentNetworkScanData, riskReportVariables);
                    // Any area with earlier data sets hasPrevious for the whole report. From then
                    // on, every area passes its previous list to the issue-list builders in
                    // GetIssueDetailDataSet and IssueSum.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        // The previous list is built first because the current call below takes it
                        // as an argument. POAM status is applied to it separately.
                        riskReportVariables.previousNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, null, previousOpenVasBuilder, savedServices, reportParameterCollection, false);
                        riskReportVariables.hasPrevious = true;

                        CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.previousNetworkIssueDetail, riskReportVariables.poam);
                    }

                    // The previous list is passed as it stands, so the helper receives whatever
                    // that field holds when no earlier scan exists.
                    riskReportVariables.currentNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, riskReportVariables.previousNetworkIssueDetail, currentSurveys, null, currentOpenVasBuilder, savedServices, reportParameterCollection, false);

                    // POAM marking is applied to the current list too, so both sides of any
                    // comparison carry the same mitigation status.
                    CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.currentNetworkIssueDetail, riskReportVariables.poam);
                }

                if (riskReportVariables.hasSecurityData)
                {
                    // Site-category restriction percentages and policy consistency are stored
                    // before the issue lists are built.
                    SecurityDepend(currentSecurityDataSet, riskReportVariables);

                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                    {
                        // The previous security list receives oldInternalScans and no
                        // device-compliance data. Only the current list below gets internalScans
                        // and cMoDeviceCompliance.
                        riskReportVariables.previousSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, null, previousOpenVasBuilder, oldInternalScans, false, null, null);
                        riskReportVariables.hasPrevious = true;
                        CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.previousSecurityIssueDetail, riskReportVariables.poam);
                    }

                    // As with network data, the previous security list is the baseline argument
                    // for the current one.
                    riskReportVariables.currentSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, riskReportVariables.previousSecurityIssueDetail, currentSurveys, null, currentOpenVasBuilder, internalScans, false, riskReportVariables.cMoDeviceCompliance, null);
                    CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.currentSecurityIssueDetail, riskReportVariables.poam);
                }

                if (riskReportVariables.hasDataSecurityData)
                {
                    // Earlier data-security data is detected from the earlier network scan and
                    // surveys, the same inputs used for the current check.
                    if (ConsolidatedUtil.HasDataSecurityData(previousNetworkScanData, previousSurveys))
                    {
                        riskReportVariables.previousDataSecurityIssueDetail = DataSecurityIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousCloudScanData, previousSurveys, null, savedServices, reportParameterCollection);
                        riskReportVariables.hasPrevious = true;
                        CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.previousDataSecurityIssueDetail, riskReportVariables.poam);
                    }
                    
                    // The current data-security list takes the previous list as its baseline, then
                    // gets POAM marking like the other areas.
                    riskReportVariables.currentDataSecurityIssueDetail = DataSecurityIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentCloudScanData, currentSurveys, riskReportVariables.previousDataSecurityIssueDetail, savedServices, reportParameterCollection);
                    CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.currentDataSecurityIssueDetail, riskReportVariables.poam);
                    // Cfr is cleared on every data-security issue, current and previous. The
                    // previous list may never have been built, hence the null-conditional call.
                    riskReportVariables.currentDataSecurityIssueDetail.ForEach(issue => issue.Cfr = "");
                    riskReportVariables.previousDataSecurityIssueDetail?.ForEach(issue => issue.Cfr = "");
                }

                if (riskReportVariables.hasCloudData)
                {
                    // Cloud issues follow the same order: previous first (if present) with POAM
                    // marking, then current with the previous list as baseline.
                    if (ConsolidatedUtil.HasPreviousMsCloudData(previousCloudScanData))
                    {
                        riskReportVariables.previousCloudIssueDetail = GrcCloudIssueUtil.GetIssueDetails(previousCloudScanData, previousSurveys, null, reportParameterCollection);
                        riskReportVariables.hasPrevious = true;
                        CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.previousCloudIssueDetail, riskReportVariables.poam);
                    }

                    riskReportVariables.currentCloudIssueDetail = GrcCloudIssueUtil.GetIssueDetails(currentCloudScanData, currentSurveys, riskReportVariables.previousCloudIssueDetail, reportParameterCollection);
                    CMGRCUtil.SetIssuesPoamMitigated(riskReportVariables.currentCloudIssueDetail, riskReportVariables.poam);
                }

                
                //Report Sections
                TableOfContent(doc, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, riskReportVariables);
                // Page break after the table of contents, so the Overview starts on a new page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Order matters here. TableOfContent has already filled discoveryTask, riskScore
                // and issueDictionary, and the pages below only read those lists.
                DisplayOverview(doc, riskReportVariables);

                // Overall issue set across all areas, drawn as the first chart on the graph page.
                // DisplayIssuesSummary later overwrites this field per area, so it must run after
                // DisplayIssuesGraph.
                riskReportVariables.consolidatedIssue = IssueSum(riskReportVariables);

                DisplayDiscoveryTasks(doc, riskReportVariables);

                DisplayRiskScore(doc, riskReportVariables);

                DisplayIssuesGraph(doc, riskReportVariables);

                DisplayIssuesSummary(doc, riskReportVariables);
                
                // Trailing page breaks or empty paragraphs are removed just before saving the
                // document into the stream.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // Failures are only logged. The caller still receives ms.ToArray(), which is empty
                // unless Save had begun writing.
                ReportLogger.Log("Error generating document: " + ex);
            }
        }

        //Renders the Table of Contents
        private void TableOfContent(WordDocument doc, 
                                    AssessmentData networkData,
                                    SecurityAssessment securityData,
                                    OpenVasBuilder openVasBuilder,
                                    List<WifiScan> wifiScans,
                                    CM2RiskReportVariables riskReportVariables)
        {
            // i numbers the top-level entries and j numbers sub-entries within the current entry.
            // j goes back to 1 after each group.
            int i = 1, j = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // These three lists are recreated here and filled in a fixed area order: Network,
            // Security, Data Security, Azure AD. That order sets the row and chart order on every
            // later page.
            riskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
            riskReportVariables.riskScore = new List<RiskScoreStruct>();
            riskReportVariables.issueDictionary = new List<IssuesStruct>();

            if (riskReportVariables.hasNetworkData)
            {
                // Network discovery tasks come from the scan data itself, one row per task.
                riskReportVariables.discoveryTask.AddRange(DiscoveryTasksNetwork(networkData));
                GetRiskScore("Network", riskReportVariables.currentNetworkIssueDetail, riskReportVariables.previousNetworkIssueDetail, riskReportVariables);
                GetIssuesStruct("Network", riskReportVariables.currentNetworkIssueDetail, riskReportVariables.previousNetworkIssueDetail, riskReportVariables);
            }
            if (riskReportVariables.hasSecurityData)
            {
                riskReportVariables.discoveryTask.AddRange(DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, riskReportVariables));

                // The score and issue entry labels ("Network", "Security", "Data Security", "Azure
                // AD") must match the cases in GetIssueDetailDataSet, or the summary page finds no
                // issues for that area.
                GetRiskScore("Security", riskReportVariables.currentSecurityIssueDetail, riskReportVariables.previousSecurityIssueDetail, riskReportVariables);
                GetIssuesStruct("Security", riskReportVariables.currentSecurityIssueDetail, riskReportVariables.previousSecurityIssueDetail, riskReportVariables);
            }
            // Data Security adds a score and an issue set but no discovery tasks.
            if (riskReportVariables.hasDataSecurityData)
            {
                GetRiskScore("Data Security", riskReportVariables.currentDataSecurityIssueDetail, riskReportVariables.previousDataSecurityIssueDetail,riskReportVariables);
                GetIssuesStruct("Data Security", riskReportVariables.currentDataSecurityIssueDetail, riskReportVariables.previousDataSecurityIssueDetail, riskReportVariables);
            }
            if (riskReportVariables.hasCloudData)
            {
                // Cloud discovery rows are labelled "Microsoft Cloud", while its score and issue
                // entries use "Azure AD".
                riskReportVariables.discoveryTask.AddRange(DiscoveryTasksMicrosoftCloud());
                GetRiskScore("Azure AD", riskReportVariables.currentCloudIssueDetail, riskReportVariables.previousCloudIssueDetail, riskReportVariables);
                GetIssuesStruct("Azure AD", riskReportVariables.currentCloudIssueDetail, riskReportVariables.previousCloudIssueDetail, riskReportVariables);
            }

            // The modern layout has five top-level entries, and Risk Score, Issue Graph and Issue
            // Summary each get one sub-entry per area with data. Example with network and cloud
            // data only: 1 Overview, 2 Discovery Tasks, 3 Risk Score with 3.1 Network Risk Score
            // and 3.2 Azure AD Risk Score, 4 Issue Graph with 4.1 and 4.2, then 5 Issue Summary
            // with 5.1 and 5.2.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", riskReportVariables.t22, i, doc);
                i++;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", riskReportVariables.t23, i, doc);
                i++;

                List<KeyValuePair<string, string>> _content_tags = new List<KeyValuePair<string, string>>();
                if (riskReportVariables.hasNetworkData)
                {
                    // Each key is a bookmark name. It matches the bookmark DisplayRiskScore adds:
                    // the module with spaces removed plus "RiskScore", so "Data Security" becomes
                    // DataSecurityRiskScore and "Azure AD" becomes AzureADRiskScore.
                    _content_tags.Add(new KeyValuePair<string, string>("NetworkRiskScore", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S14", "Network Risk Score"))));
                    j++;
                }
                if (riskReportVariables.hasSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("SecurityRiskScore", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S15", "Security Risk Score"))));
                    j++;
                }
                if (riskReportVariables.hasDataSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("DataSecurityRiskScore", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S57", "Data Security Risk Score"))));
                    j++;
                }
                if (riskReportVariables.hasCloudData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("AzureADRiskScore", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S60", "Azure AD Risk Score"))));
                    j++;
                }
                // The group's own link goes to the RiskScore bookmark, with the collected
                // sub-entries attached. j is then reset so the next group starts again at .1.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", riskReportVariables.t21, i, doc, _content_tags);
                j = 1;
                i++;

                _content_tags = new List<KeyValuePair<string, string>>();
                if (riskReportVariables.hasNetworkData)
                {
                    // These keys match the bookmarks DisplayIssuesGraph adds from the module name
                    // plus "IssueGraph".
                    _content_tags.Add(new KeyValuePair<string, string>("NetworkIssueGraph", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S16", "Network Issue Graph"))));
                    j++;
                }
                if (riskReportVariables.hasSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("SecurityIssueGraph", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S17", "Security Issue Graph"))));
                    j++;
                }
                if (riskReportVariables.hasDataSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("DataSecurityIssueGraph", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S58", "Data Security Issue Graph"))));
                    j++;
                }
                if (riskReportVariables.hasCloudData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("AzureADIssueGraph", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S61", "Azure AD Issue Graph"))));
                    j++;
                }
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueGraph", riskReportVariables.t30, i, doc, _content_tags);
                j = 1;
                i++;

                _content_tags = new List<KeyValuePair<string, string>>();
                if (riskReportVariables.hasNetworkData)
                {
                    // These keys match the bookmarks DisplayIssuesSummary adds under each area's
                    // Heading 2.
                    _content_tags.Add(new KeyValuePair<string, string>("NetworkIssueSummary", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S18", "Network"))));
                    j++;
                }
                if (riskReportVariables.hasSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("SecurityIssueSummary", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S19", "Security"))));
                    j++;
                }
                if (riskReportVariables.hasDataSecurityData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("DataSecurityIssueSummary", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S59", "Data Security"))));
                    j++;
                }
                if (riskReportVariables.hasCloudData)
                {
                    _content_tags.Add(new KeyValuePair<string, string>("AzureADIssueSummary", string.Format("{0}.{1} {2}", i, j, IL8NHelper._getstring(category, "S62", "Azure AD"))));
                    j++;
                }
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", riskReportVariables.t39, i, doc, _content_tags);
                j = 1;
                i++;
            }
            else
            { 
                // The legacy layout links only Overview, Discovery Tasks and Issue Summary, with
                // per-area sub-entries numbered like "3.1 - ". The Risk Score and Issue Graph
                // pages are still written, just not listed here.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", riskReportVariables.t22, i.ToString() + " - ", doc);
                i++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", riskReportVariables.t23, i.ToString() + " - ", doc);
                i++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", riskReportVariables.t39, i.ToString() + " - ", doc);
                if (riskReportVariables.hasNetworkData)
                {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueSummary", IL8NHelper._getstring(category, "S18", "Network"), i.ToString() + "." + j.ToString() + " - ", doc, 1);
                        j++;
                }
                if (riskReportVariables.hasSecurityData)
                {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueSummary", IL8NHelper._getstring(category, "S19", "Security"), i.ToString() + "." + j.ToString() + " - ", doc, 1);
                        j++;
                }
                if (riskReportVariables.hasDataSecurityData)
                {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("DataSecurityIssueSummary", IL8NHelper._getstring(category, "S59", "Data Security"), i.ToString() + "." + j.ToString() + " - ", doc, 1);
                        j++;
                }
                if (riskReportVariables.hasCloudData)
                {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("AzureADIssueSummary", IL8NHelper._getstring(category, "S62", "Azure AD"), i.ToString() + "." + j.ToString() + " - ", doc, 1);
                        j++;
                }
                // Sub-numbering is reset after the Issue Summary group, matching the modern
                // branch.
                j = 1;
                i++;
            }
        }

        //Writes the Overview page
        private void DisplayOverview(WordDocument doc, CM2RiskReportVariables riskReportVariables)
        {
            // The heading plus the "Overview" bookmark form the target of the first
            // table-of-contents link.
            OfficeWordAPIUtil.AddParagraphStyle(doc, riskReportVariables.t22, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Two paragraphs from the variables object come first, then two fixed localized
            // paragraphs, each followed by a blank line.
            OfficeWordAPIUtil.AddParagraph(doc, riskReportVariables.t5);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, riskReportVariables.t6);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S20", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S21", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        //Writes the Discvoery Tasks page
        private void DisplayDiscoveryTasks(WordDocument doc, CM2RiskReportVariables riskReportVariables)
        {
            // Holds the module of the previous row. Starting empty guarantees the first task gets
            // a module header row.
            string prevShape = "";
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, riskReportVariables.t23, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "The following discovery tasks were performed."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Widths for the three columns: pass/fail mark, task name and description.
            int[] widths = { 5, 35, 60 };
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] p = new Paragraph[3];
            p[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Task"), HorizontalAlignmentType.Left, true);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Description"), HorizontalAlignmentType.Left, true);

            // The header row goes in before any data rows, so the column widths are fixed by it.
            ReportModernUtil.CreateHeaderRowReportModernization(p, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

            var p1 = new Paragraph[3];
            foreach (DiscoveryTasksStruct p2 in riskReportVariables.discoveryTask)
            {
                var cell1 = new Cell();
                var cell2 = new Cell();
                var cell3 = new Cell();
                // A full-width header row (GridSpan 3) is inserted whenever the module changes.
                // Tasks must therefore arrive grouped by module, which the area order in
                // TableOfContent provides: Network, then Security, then Microsoft Cloud. Fresh
                // cells are created afterwards because cell1 now belongs to the header row.
                if (p2.module != prevShape)
                {
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(p2.module, HorizontalAlignmentType.Left, true));
                    cell1.GridSpan = 3;
                    var rowModule = new Row();
                    rowModule.Add(cell1);
                    ReportModernUtil.AddRowToTableReportModernization(table, rowModule, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    cell1 = new Cell();
                    cell2 = new Cell();
                    cell3 = new Cell();
                }

                prevShape = p2.module;

                // isPassed picks a check mark or an X mark for the first column.
                if (p2.isPassed)
                    cell1.Add(OfficeWordAPIUtil.Check_Mark());
                else
                    cell1.Add(OfficeWordAPIUtil.X_Mark());
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(p2.task));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(p2.description));
                var row = new Row();
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                // Resizes the marks across the whole table on every pass, so the final call covers
                // every row added.
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            }
            // The table is attached to the body only after all rows are built.
            doc.Body.Add(table);
        }

        //Writes the Risk Score page
        private void DisplayRiskScore(WordDocument doc, CM2RiskReportVariables riskReportVariables)
        {
            // Selects the meter image style used for each per-area meter below.
            bool meter = OfficeWordAPIUtil.Risk_Meter;
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, riskReportVariables.t21, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S25", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // maxRiskScore holds the highest current score and, when hasPrevious is true, the
            // highest previous score. The meter at the top of the page is drawn from these values.
            List<int> maxRiskScore = MaxRiskScore(riskReportVariables.riskScore, riskReportVariables);
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, maxRiskScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddParagraph(doc, "");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            int[] widths = { 15, 85 };
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Paragraph[] p = new Paragraph[2];
            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Issue Type"), HorizontalAlignmentType.Left, true);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Risk Score"), HorizontalAlignmentType.Left, true);

            ReportModernUtil.CreateHeaderRowReportModernization(p, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);

            var p1 = new Paragraph[2];
            foreach (RiskScoreStruct p3 in riskReportVariables.riskScore)
            {
                // In snapshot mode an entry whose module, with spaces removed, is CyberLiability
                // gets no row.
                if (riskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((p3.module.Replace(" ", "") + "RiskScore").Equals("CyberLiabilityRiskScore"))
                    {
                        continue;
                    }
                }

                var cell1 = new Cell();
                var cell2 = new Cell();
                Paragraph p2 = new Paragraph();

                // The modern branch scales the meter to a width of about 500 while keeping its
                // aspect ratio. With ratio = 500 / Width, an 800 x 310 image gives 500 x 193,
                // since 193.75 is truncated by the int cast.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    var img = RiskMeterUtil.GetRiskMeterImage(p3.riskScore, meter, OfficeWordAPIUtil.Risk_Meter2020);
                    decimal ratio = (decimal)500 / img.Width;
                    decimal width = ratio * img.Width;
                    decimal height = ratio * img.Height;

                    p2 = ChartsAndGraphs.GetParagraphFromImageScale(img, (int)width, (int)height, HorizontalAlignmentType.Center);

                    img.Dispose();
                }
                else
                {
                    // The legacy branch always places the meter at 500 x 194, whatever the
                    // bitmap's own size.
                    Bitmap image = RiskMeterUtil.GetRiskMeterImage(p3.riskScore, meter, OfficeWordAPIUtil.Risk_Meter2020);
                    p2 = ChartsAndGraphs.GetParagraphFromImageScale(image, 500, 194, HorizontalAlignmentType.Center);

                    image.Dispose();
                }

                cell1.Add(OfficeWordAPIUtil.CreateParagraph(p3.module, HorizontalAlignmentType.Left, true));
                cell2.Add(p2);

                var row = new Row();
                row.Add(cell1);
                row.Add(cell2);

                // The bookmark name matches the modern table-of-contents key, for example
                // NetworkRiskScore.
                OfficeWordAPIUtil.AddBookmark(p3.module.Replace(" ", "") + "RiskScore", doc);

                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.SetRowColor(row, "white", "tabletext");
            }

            // The closing text appears only when at least one area produced a score entry. It and
            // the blank paragraph land in the body before the table, which is appended last.
            if(riskReportVariables.riskScore.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, riskReportVariables.t29);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            doc.Body.Add(table);
        }

        //Writes the Issues Graph page
        private void DisplayIssuesGraph(WordDocument doc, CM2RiskReportVariables riskReportVariables)
        {
            // Heading and "IssueGraph" bookmark for the modern table-of-contents link.
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, riskReportVariables.t30, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, riskReportVariables.t31);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Titled overall chart built from consolidatedIssue as set by IssueSum, covering every
            // area together.
            OfficeWordAPIUtil.AddParagraph(14, doc, riskReportVariables.t30, HorizontalAlignmentType.Center, true);
            doc.Body.Add(ChartQualityIssueSummary(riskReportVariables.consolidatedIssue, "", riskReportVariables));
            // A centered legend line combining a bold label with the weighted-score formula text.
            var s1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S27", "Weighted Score: "), true);
            var s2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S28", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            var paragraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            paragraph.Add(s1);
            paragraph.Add(s2);
            doc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // One chart per area, in issueDictionary order. The bookmark is added for every area
            // not skipped by snapshot mode.
            foreach (IssuesStruct p1 in riskReportVariables.issueDictionary)
            {
                if (riskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((p1.module.Replace(" ", "") + "IssueGraph").Equals("CyberLiabilityIssueGraph"))
                    {
                        continue;
                    }
                }

                OfficeWordAPIUtil.AddBookmark(p1.module.Replace(" ", "") + "IssueGraph", doc);
                // Areas whose name contains NIST get a bookmark but no title or chart.
                if (p1.module.Contains("NIST"))
                {
                }
                else
                {
                    string graphString = p1.module + " " + IL8NHelper._getstring(category, "S6", "Issue Graph");
                    OfficeWordAPIUtil.AddParagraph(14, doc, graphString, HorizontalAlignmentType.Center, true);
                    doc.Body.Add(ChartQualityIssueSummary(p1.issues, "", riskReportVariables));
                }
            }
        }

        //Writes the Issues Summary page
        public void DisplayIssuesSummary(WordDocument doc, CM2RiskReportVariables m2RiskReportVariables)
        {
            // Written last because it overwrites consolidatedIssue for each area. The
            // "IssueSummary" bookmark is the target of the group's table-of-contents link.
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, m2RiskReportVariables.t39, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            foreach (IssuesStruct p1 in m2RiskReportVariables.issueDictionary)
            {
                // Snapshot mode drops the CyberLiability summary the same way as the graph and
                // score pages.
                if (m2RiskReportVariables.isForSnapshotBrivolorReport)
                {
                    if ((p1.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                    {
                        continue;
                    }
                }

                if (p1.module.Contains("NIST"))
                {
                }
                else
                {

                    // Each area gets a Heading 2 and a bookmark named from the module with spaces
                    // removed plus "IssueSummary".
                    OfficeWordAPIUtil.AddParagraphStyle(doc, p1.module + " Issue Summary", "Heading 2");
                    OfficeWordAPIUtil.AddBookmark(p1.module.Replace(" ", "") + "IssueSummary", doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    
                        // Replaces the shared consolidatedIssue with this area's issues.
                        // HasNoIssues is checked right after, and the legend table below draws
                        // from this same field.
                        m2RiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(p1.module, m2RiskReportVariables);
                        bool noIssue = m2RiskReportVariables.HasNoIssues();

                    if (noIssue)
                    {
                        // Uses the "Asset Detail" category for this string, not the class
                        // category.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true);
                    }
                    else
                    {
                        // Applies to any module whose name contains "Security", which includes
                        // "Data Security", and only when the POAM lists vulnerability-scan issues.
                        // The dictionary is rebuilt key by key around the same issue objects, so
                        // the changed exception texts stay on those objects.
                        if ((p1.module).Contains("Security") && m2RiskReportVariables.poam.VulScanIssues != null)
                        {
                            var consolidatedIssue = new SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>>();
                            foreach (KeyValuePair<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> kvp in m2RiskReportVariables.consolidatedIssue)
                            {
                                var list = new List<global::NetworkAssessment.Reports.Util.IssueObj>();
                                foreach (var issue in kvp.Value)
                                {
                                    // Only these four vulnerability issue codes get their
                                    // exception text rewritten. All other issues are copied across
                                    // unchanged.
                                    if (issue.issueCodeId == "SecurityIssueType.SecurityInternalVulCritical" ||
                                        issue.issueCodeId == "SecurityIssueType.SecurityInternalVulMedium" ||
                                        issue.issueCodeId == "SecurityIssueType.SecurityExternalVulCritical" ||
                                        issue.issueCodeId == "SecurityIssueType.SecurityExternalVulMedium")
                                    {
                                        var issueExecption = new List<string>();
                                        if (issue.issueException != null)
                                        {
                                            foreach (var exc in issue.issueException)
                                            {
                                                // The compensating-control reference is replaced by
                                                // a POAM mitigation note. Any other exception text
                                                // is kept as is, in its original order.
                                                if (exc == "See Compensating Control Worksheet")
                                                {
                                                    issueExecption.Add("Mitigation action completed. See the Plan of Action & Milestones for more details.");
                                                }
                                                else
                                                {
                                                    issueExecption.Add(exc);
                                                }
                                            }
                                        }
                                        // Assigned even when issueException was null, so these
                                        // four issue types always leave with a list, possibly
                                        // empty.
                                        issue.issueException = issueExecption;
                                        list.Add(issue);
                                    }
                                    else
                                    {
                                        list.Add(issue);
                                    }
                                }
                                consolidatedIssue.Add(kvp.Key, list);
                            }
                            m2RiskReportVariables.consolidatedIssue = consolidatedIssue;
                        }

                        // Chart settings use the style's alpha value. The transparency flag below
                        // is true only for the Transparent3D quality.
                        ChartSettings chartSettings = new ChartSettings(m2RiskReportVariables._reportStyle.GetAlphaValue());

                        ReportModernUtil.IssueGraphLegendTableReportModernization(m2RiskReportVariables.consolidatedIssue, doc, m2RiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, chartSettings);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
                
            }
        }

        //Builds the network discovery tasks
        private List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
        {
            // Each network discovery task becomes one row under "Network", marked passed when its
            // discovered flag is set.
            List<global::NetworkAssessment.SQLite.Data.DiscoveryTask> discoveryTasks = data.GetDiscoveryTasks(false, null, false);

            List<DiscoveryTasksStruct> dList = new List<DiscoveryTasksStruct>();
            foreach (var task in discoveryTasks)
            {
                DiscoveryTasksStruct drt = new DiscoveryTasksStruct();
                drt.module = "Network";
                drt.isPassed = task.discovered;
                drt.task = task.task;
                drt.description = task.description;

                dList.Add(drt);
            }

            return dList;
        }
        /// <summary>
        /// Builds eight fixed Security rows, each with its pass flag taken from collected data. The
        /// two protocol rows use testports, user controls uses testurls, and wireless needs at
        /// least one Wi-Fi scan. External vulnerabilities needs scans in the builder, and the last
        /// three need a non-empty computer list. wifiScans and openVasBuilder must not be null
        /// here.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, CM2RiskReportVariables riskReportVariables)
        {
            List<DiscoveryTasksStruct> dList = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct d1 = new DiscoveryTasksStruct();
            d1.module = "Security";
            d1.isPassed = securityData.testports;
            d1.task = IL8NHelper._getstring(category, "S41", "Detect System Protocol Leakage");
            d1.description = IL8NHelper._getstring(category, "S42", "Detects outbound protocols that should not be allowed.");

            DiscoveryTasksStruct d2 = new DiscoveryTasksStruct();
            d2.module = "Security";
            d2.isPassed = securityData.testports;
            d2.task = IL8NHelper._getstring(category, "S43", "Detect Unrestricted Protocols");
            d2.description = IL8NHelper._getstring(category, "S44", "Detects system controls for protocols that should be allowed but restricted.");

            DiscoveryTasksStruct d3 = new DiscoveryTasksStruct();
            d3.module = "Security";
            d3.isPassed = securityData.testurls;
            d3.task = IL8NHelper._getstring(category, "S45", "Detect User Controls");
            d3.description = IL8NHelper._getstring(category, "S46", "Determines if controls are in place for user web browsing.");

            DiscoveryTasksStruct d4 = new DiscoveryTasksStruct();
            d4.module = "Security";
            d4.isPassed = wifiScans.Count > 0;
            d4.task = IL8NHelper._getstring(category, "S47", "Detect Wireless Access");
            d4.description = IL8NHelper._getstring(category, "S48", "Detects and determines if wireless networks are available and secured.");

            DiscoveryTasksStruct d5 = new DiscoveryTasksStruct();
            d5.module = "Security";
            d5.isPassed = openVasBuilder.HasScans();
            d5.task = IL8NHelper._getstring(category, "S49", "External Security Vulnerabilities");
            d5.description = IL8NHelper._getstring(category, "S50", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.");

            DiscoveryTasksStruct d6 = new DiscoveryTasksStruct();
            d6.module = "Security";
            d6.isPassed = securityData.ComputerList.Count > 0;
            d6.task =IL8NHelper._getstring(category, "S51", "Network Share Permissions");
            d6.description = IL8NHelper._getstring(category, "S52", "Documents access to file system shares.");

            DiscoveryTasksStruct d7 = new DiscoveryTasksStruct();
            d7.module = "Security";
            d7.isPassed = securityData.ComputerList.Count > 0;
            d7.task = IL8NHelper._getstring(category, "S53", "Domain Security Policy");
            d7.description = IL8NHelper._getstring(category, "S54", "Documents domain computer and domain controller security policies.");

            DiscoveryTasksStruct d8 = new DiscoveryTasksStruct();
            d8.module = "Security";
            d8.isPassed = securityData.ComputerList.Count > 0;
            d8.task = IL8NHelper._getstring(category, "S55", "Local Security Policy");
            d8.description = IL8NHelper._getstring(category, "S56", "Documents and assesses consistency of local security policies.");


            // Added in this order, which is the row order under the Security header on the
            // Discovery Tasks page.
            dList.Add(d1);
            dList.Add(d2);
            dList.Add(d3);
            dList.Add(d4);
            dList.Add(d5);
            dList.Add(d6);
            dList.Add(d7);
            dList.Add(d8);

            return dList;
        }
        /// <summary>
        /// A single Microsoft Cloud row that is always shown as passed.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksMicrosoftCloud()
        {
            List<DiscoveryTasksStruct> dList = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct d1 = new DiscoveryTasksStruct();
            d1.module = "Microsoft Cloud";
            d1.isPassed = true;
            d1.task = IL8NHelper._getstring(category, "S63", "Microsoft Cloud Scan");
            d1.description = IL8NHelper._getstring(category, "S64", "Performed Microsoft Cloud Scan.");

            dList.Add(d1);

            return dList;
        }

        /// <summary>
        /// Builds a list of zero, one or two scores: one from currentIssues when it is non-empty,
        /// then one from previousIssues when it is non-empty. MaxRiskScore reads position 0 into
        /// its current pool and position 1 into its previous pool. Both lists must be non-null,
        /// since Count is read on each.
        /// </summary>
        private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, CM2RiskReportVariables riskReportVariables)
        {
            List<int> riskScore = new List<int>();

            if (currentIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(currentIssues));
            if (previousIssues.Count > 0)
                riskScore.Add(Issue.CalculateRiskScore(previousIssues));

            RiskScoreStruct p = new RiskScoreStruct();
            p.module = moduleString;
            p.riskScore = riskScore;

            riskReportVariables.riskScore.Add(p);
        }
        /// <summary>
        /// An empty previous list is turned into null, so IssueUtil.GetIssueList gets no baseline
        /// at all rather than an empty one. currentIssues is passed unchanged.
        /// </summary>
        private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, CM2RiskReportVariables riskReportVariables)
        {
            if (previousIssues.Count == 0)
            {
                previousIssues = null;
            }

            IssuesStruct p = new IssuesStruct();
            p.module = moduleString;
            p.issues = IssueUtil.GetIssueList(currentIssues, previousIssues);
            riskReportVariables.issueDictionary.Add(p);
        }

        //Adds issue graph
        private Paragraph ChartQualityIssueSummary(SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> issueDictionary, string graphText, CM2RiskReportVariables riskReportVariables)
        {
            // The chart type follows the style's chart quality. Legacy draws IssueBarGraph at 640
            // wide and full image height. Standard2D and Transparent3D draw IssueBarGraphBigger
            // (3D only for Transparent3D) at 640 wide and a third of the bitmap height, so an
            // 1800-pixel-high bitmap is placed at 600. Any other quality returns this empty
            // paragraph.
            Paragraph p = new Paragraph();
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, false, false);

            if (riskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap Image = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, extraChartSettingsReportModernization);
                p = ChartsAndGraphs.GetParagraphFromImageScale(Image, 640, Image.Height, HorizontalAlignmentType.Center);
                // Each bitmap is disposed right after it has been turned into a paragraph.
                Image.Dispose();
            }
            else if (riskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap Image = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(riskReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                p = ChartsAndGraphs.GetParagraphFromImageScale(Image, 640, Image.Height / 3, HorizontalAlignmentType.Center);
                Image.Dispose();
            }
            else if(riskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap Image = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(riskReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                p = ChartsAndGraphs.GetParagraphFromImageScale(Image, 640, Image.Height / 3, HorizontalAlignmentType.Center);
                Image.Dispose();
            }

            return p;
        }

        /// <summary>
        /// Stores web-port, printer, SQL server and MX record counts, OS counts with unknown
        /// systems labelled "Unidentified OS", base computer details and the disk list on the
        /// shared variables.
        /// </summary>
        private void NetworkDepend(AssessmentData data, CM2RiskReportVariables riskReportVariables) //this is generally only added if networkdata exists
        {
            var summaryInfo = data.GetSummaryInformation();

            riskReportVariables._webServerCount = data.GetWebPortsCount();
            riskReportVariables._printerCount = data.GetPrinterCount();
            riskReportVariables._sqlServerCount = data.GetSqlServersCount();
            riskReportVariables._mxRecordCount = data.GetMxRecordsCount();

            riskReportVariables._osCounts = data.GetOperatingSystemCounts("Unidentified OS");
            riskReportVariables._allComputers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            riskReportVariables._diskList = DiskUtil.GetDiskList(data);
        }
        /// <summary>
        /// Stores site-category restriction percentages and policy consistency from the security
        /// data on the shared variables.
        /// </summary>
        private void SecurityDepend(SecurityAssessment securityData, CM2RiskReportVariables riskReportVariables)
        {
            riskReportVariables._restrictionPcts = securityData.GetSiteCategoryRestrictionPcts();
            riskReportVariables._policyConsistency = securityData.GetPolicyConsistency();
        }
        
        /// <summary>
        /// Walks each area's score list. Index 0 goes to the current pool; index 1, if present,
        /// goes to the previous pool and sets hasPrevious. Empty pools are padded with 0 so Max
        /// never throws. Example: lists [70, 55], [40] and [] give current [70, 40] and previous
        /// [55], so the result is [70, 55]. If hasPrevious was already true but no area has a
        /// second score, the result is [max, 0].
        /// </summary>
        private List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, CM2RiskReportVariables riskReportVariables)
        {
            List<int> currentRiskScore = new List<int>();
            List<int> previousRiskScore = new List<int>();
            foreach (RiskScoreStruct riskScoreModule in riskScore)
            {
                if (riskScoreModule.riskScore.Count < 1)
                {
                    continue;
                }
                else
                {
                    currentRiskScore.Add(riskScoreModule.riskScore.ElementAt(0));
                }
                if (riskScoreModule.riskScore.Count < 2)
                {
                    continue;
                }
                else
                {
                    previousRiskScore.Add(riskScoreModule.riskScore.ElementAt(1));
                    riskReportVariables.hasPrevious = true;
                }
            }

            if(currentRiskScore.Count == 0)
            {
                currentRiskScore.Add(0);
            }

            if(previousRiskScore.Count == 0)
            {
                previousRiskScore.Add(0);
            }

            List<int> maxRiskScore = new List<int>();
            maxRiskScore.Add(currentRiskScore.Max());
            if (riskReportVariables.hasPrevious)
                maxRiskScore.Add(previousRiskScore.Max());

            return maxRiskScore;
        }
        /// <summary>
        /// The module must be one of the four labels used in TableOfContent; any other value
        /// returns an empty dictionary. hasPrevious is report-wide, so every area passes its own
        /// previous field as it stands once any area had earlier data.
        /// </summary>
        private SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> GetIssueDetailDataSet(string module, CM2RiskReportVariables riskReportVariables)
        {
            var newIssueDictionary = new SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>>();

            switch (module)
            {
                case "Network":
                    newIssueDictionary = IssueUtil.GetIssueList(riskReportVariables.currentNetworkIssueDetail, riskReportVariables.hasPrevious ? riskReportVariables.previousNetworkIssueDetail : null);
                    break;
                case "Security":
                    newIssueDictionary = IssueUtil.GetIssueList(riskReportVariables.currentSecurityIssueDetail, riskReportVariables.hasPrevious ? riskReportVariables.previousSecurityIssueDetail : null);
                    break;
                case "Data Security":
                    newIssueDictionary = IssueUtil.GetIssueList(riskReportVariables.currentDataSecurityIssueDetail, riskReportVariables.hasPrevious ? riskReportVariables.previousDataSecurityIssueDetail : null);
                    break;
                case "Azure AD":
                    newIssueDictionary = IssueUtil.GetIssueList(riskReportVariables.currentCloudIssueDetail, riskReportVariables.hasPrevious ? riskReportVariables.previousCloudIssueDetail : null);
                    break;
                default:
                    break;
            }
            return newIssueDictionary;
        }

        /// <summary>
        /// Merges the four current lists, and when hasPrevious also the four previous lists, into
        /// one issue set for the overall chart on the graph page. AddRange needs each list it is
        /// given to be non-null.
        /// </summary>
        private SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> IssueSum(CM2RiskReportVariables riskReportVariables)
        {
            var currentIssue = new List<IssueDetail>();
            currentIssue.AddRange(riskReportVariables.currentNetworkIssueDetail);
            currentIssue.AddRange(riskReportVariables.currentSecurityIssueDetail);
            currentIssue.AddRange(riskReportVariables.currentDataSecurityIssueDetail);
            currentIssue.AddRange(riskReportVariables.currentCloudIssueDetail);

            var previousIssue = new List<IssueDetail>();
            if (riskReportVariables.hasPrevious)
            {
                previousIssue.AddRange(riskReportVariables.previousNetworkIssueDetail);
                previousIssue.AddRange(riskReportVariables.previousSecurityIssueDetail);
                previousIssue.AddRange(riskReportVariables.previousDataSecurityIssueDetail);
                previousIssue.AddRange(riskReportVariables.previousCloudIssueDetail);
                return IssueUtil.GetIssueList(currentIssue, previousIssue);
            }

            return IssueUtil.GetIssueList(currentIssue, null);
        }

        //Struct used to pass variables to discovery tasks
        public struct DiscoveryTasksStruct { public string module; public bool isPassed; public string task; public string description; }

        //struct for issues
        public struct IssuesStruct { public string module; public SortedDictionary<int, List<global::NetworkAssessment.Reports.Util.IssueObj>> issues; }

        //struct for risk score
        public struct RiskScoreStruct { public string module; public List<int> riskScore; }
    }
}
