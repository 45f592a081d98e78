/*
 * Builds the Technical Risk Treatment Plan as a Word document and returns it as bytes.
 * GenerateAssessmentDocumentBytes passes a memory stream to GenerateAssessmentDocument, which sets
 * up the page, headers, cover and table of contents. It then writes one bookmarked section for
 * each data area that has current data: network, security, data security and cloud. Each section
 * collects current issues, plus previous issues when a previous scan exists, and renders them
 * through ManagementPlanScan or ManagementPlanOldScan, which apply POAM mitigation, bucket by
 * score and call ManagementPlanTable. The has…Data fields are assigned before TableOfContent reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class CM2RiskTreatmentPlan
    {
        /// <summary>
        /// When true, ManagementPlanTable stops rendering an issue's line items at
        /// DISPLAYED_LINE_ITEMS_LIMIT and appends a note that points to the Excel file.
        /// </summary>
        private const bool LIMIT_DISPLAYED_ISSUE_LINE_ITEMS = true;
        /// <summary>
        /// Maximum number of line items rendered per issue. It is also the unresolved-item count at
        /// or above which the truncation note is added, so a count of exactly 100 also gets the
        /// note.
        /// </summary>
        private const int DISPLAYED_LINE_ITEMS_LIMIT = 100;
        /// <summary>
        /// File name quoted in the truncation note; in this class it is only used as text.
        /// </summary>
        private const string PLAN_EXCEL_FILENAME = "Technical Risk Treatment Plan Details.xlsx";

        /// <summary>
        /// Category key passed to IL8NHelper for most localized lookups here, each paired with a
        /// string id and an English fallback; the 'No issues detected' text uses the 'Asset Detail'
        /// category instead.
        /// </summary>
        public const string category = "CM2RiskTreatmentPlan";
        /// <summary>
        /// Title used for headers and the cover; GenerateAssessmentDocument replaces it with the S4
        /// 'Update' title when the snapshot flag is set.
        /// </summary>
        public string reportName = IL8NHelper._getstring(category, "S1", "Technical Risk Treatment Plan");
        public string reportAssessment = IL8NHelper._getstring(category, "S2", "Technical Review");
        public string moduleName = IL8NHelper._getstring(category, "S3", "TECHNICAL REVIEW");
        /// <summary>
        /// Assigned from the style passed to GenerateAssessmentDocument; used for page setup,
        /// headers, the report name list and the cover.
        /// </summary>
        public IReportStyle _reportStyle;
        /// <summary>
        /// Overwritten by each GenerateAssessmentDocumentBytes call from its forSnapshotReport
        /// argument.
        /// </summary>
        public bool _forSnapshotReport = false;

        /// <summary>
        /// Reassigned by GenerateAssessmentDocument on each run before the table of contents is
        /// built; each flag decides whether its section and its contents entry are written.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;
        public bool hasDataSecurityData = false;
        public bool hasCloudData = false;

        /// <summary>
        /// Fills the localized S42 template with the display limit, the real count and the Excel
        /// file name. With the English fallback and 250 items the result is '100 of 250 displayed.
        /// See Technical Risk Treatment Plan Details.xlsx report generated in Excel format.'
        /// </summary>
        private string GetIssueLineItemsLimitedText(int totalLineItems)
        {
            string textTemplate = IL8NHelper._getstring(category, "S42", "{0} of {1} displayed. See {2} report generated in Excel format.");
            string ret = string.Format(
                textTemplate,
                DISPLAYED_LINE_ITEMS_LIMIT,
                totalLineItems,
                PLAN_EXCEL_FILENAME
            );
            return ret;
        }

        /// <summary>
        /// Public entry point: stores the snapshot flag, renders the report into an in-memory
        /// stream and returns the stream's bytes. If no data area has current data, or an exception
        /// is thrown before the save, nothing is written, so the returned array is empty.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, CloudData currentCloudScanData, CloudData previousCloudScanData, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string poam, string cmoDevicesComplianceSerialized, bool forSnapshotReport = false)
        {
            // Must be set before GenerateAssessmentDocument runs, because that method reads it to
            // choose the report name.
            _forSnapshotReport = forSnapshotReport;

            var ms = new System.IO.MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentCloudScanData, previousCloudScanData, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, ms, reportStyle, savedServices, reportParameterCollection, poam, cmoDevicesComplianceSerialized);

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the document in a fixed order: page and style setup, cover, page break, data
        /// checks, table of contents, one section per data area, then the save to ms. Within each
        /// area the previous-scan issues are loaded first, because they are passed into the
        /// current-scan GetIssueDetails call as the comparison base; the section then uses the
        /// comparison layout when that old list is non-null.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, CloudData currentCloudScanData, CloudData previousCloudScanData, Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, System.IO.MemoryStream ms, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string poam, string cmoDevicesComplianceSerialized)
        {
            // The run date is set on the style from the current network data before the headers
            // and the cover are created further down.
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            // This report should say "Technical Risk Treatment Plan - Update" if generated at the tech snapshot report level
            if (_forSnapshotReport)
            {
                reportName = IL8NHelper._getstring(category, "S4", "Technical Risk Treatment Plan Update");
            }

            // Everything from deserialization to the save is inside one try; any exception is
            // logged and the document is not saved to the stream.
            try
            {
                // Check cmoDevicesComplianceSerialized not null
                var cmoDevicesComplianceData = null != cmoDevicesComplianceSerialized ?
                    CMGRCUtil.DeserializeCMoDeviceData(cmoDevicesComplianceSerialized) : null;

                // Portrait layout; the section's page size below comes from the same style's
                // portrait size.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphsUtil = new ChartsAndGraphs(theme);

                // A single section holds the whole body and uses the shared margins.
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName, _reportStyle, theme);
                // Two-entry name list: the assessment label, then the report name, which may be
                // the 'Update' variant. It is set just before the cover table is added.
                _reportStyle.ReportName = new List<string> { reportAssessment, reportName };
                _reportStyle.AddCoverTable(doc);

                //Add the page break before TOC
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Each flag is computed from current data only. The security check also takes the
                // deserialized device compliance data, which is null when no serialized string was
                // passed.
                hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, cmoDevicesComplianceData);
                hasDataSecurityData = ConsolidatedUtil.HasDataSecurityData(currentNetworkScanData, currentSurveys);
                hasCloudData = ConsolidatedUtil.HasCurrentMsCloudData(currentCloudScanData);
                // With no current data in any area, the method returns before Save, so ms stays
                // empty and the cover and page break built so far are discarded.
                if (!hasNetworkData && !hasSecurityData && !hasDataSecurityData && !hasCloudData)
                {
                    ReportLogger.Log("Report can't be generated, there isn't any nework,security, data security or cloud scan.");
                    return;
                }

                TableOfContent(doc, hasNetworkData, hasSecurityData, hasDataSecurityData);
                // A null POAM string falls back to a new empty POAM instead of null.
                var poamDeserialized = null != poam ? CMGRCUtil.DeserializePOAM(poam) : new POAM();

                // issue details are used as base to compare with the other item section if old scans are available
                List<IssueDetail> networkOldSurveyIssues = null;
                // The old list stays null when there is no previous network scan, which makes
                // NetworkManagmentPlan use the single-scan layout.
                List<IssueDetail> networkSurveyIssues = null;
                if (hasNetworkData)
                {
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        // Previous issues are built with a null comparison list of their own, then
                        // fed into the current call below as the comparison base.
                        networkOldSurveyIssues = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, null, previousOpenVasBuilder, savedServices, reportParameterCollection, false);
                    }
                    networkSurveyIssues = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, networkOldSurveyIssues, currentSurveys, null, currentOpenVasBuilder, savedServices, reportParameterCollection, false);

                    // The previous run date is turned into text only when a previous data set
                    // exists; otherwise null is passed.
                    NetworkManagmentPlan(doc, networkOldSurveyIssues, networkSurveyIssues, previousNetworkScanData != null ? previousNetworkScanData.runDate.ToString() : null, poamDeserialized);
                }

                List<IssueDetail> securityOldSurveyIssues = null;
                List<IssueDetail> securitySurveyIssues = null;
                if (hasSecurityData)
                {
                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                    {
                        // Security follows the same previous-then-current order; device compliance
                        // data is passed only for the current scan.
                        securityOldSurveyIssues = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, null, previousOpenVasBuilder, oldInternalScans, false, null, null);
                    }
                    securitySurveyIssues = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, securityOldSurveyIssues, currentSurveys, null, currentOpenVasBuilder, internalScans, false, cmoDevicesComplianceData, null);

                    SecurityManagmentPlan(doc, securityOldSurveyIssues, securitySurveyIssues, previousSecurityDataSet != null ? previousSecurityDataSet.RunDate.ToString() : null, poamDeserialized);
                }

                List<IssueDetail> dataSecurityOldSurveyIssues = null;
                List<IssueDetail> dataSecuritySurveyIssues = null;
                if (hasDataSecurityData)
                {
                    // Previous data-security presence is checked with the same helper as the
                    // current one, applied to the previous network data and the previous surveys.
                    if (ConsolidatedUtil.HasDataSecurityData(previousNetworkScanData, previousSurveys))
                    {
                        dataSecurityOldSurveyIssues = DataSecurityIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousCloudScanData, previousSurveys, null, savedServices, reportParameterCollection);
                    }
                    dataSecuritySurveyIssues = DataSecurityIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentCloudScanData, currentSurveys, dataSecurityOldSurveyIssues, savedServices, reportParameterCollection);
                    // Cfr is cleared on both lists before rendering, so ManagementPlanTable writes
                    // no bold Cfr line in this section. The old list may be null, which is why the
                    // second call is null-conditional.
                    dataSecuritySurveyIssues.ForEach(issue => issue.Cfr = ""); // clear Cfr column
                    dataSecurityOldSurveyIssues?.ForEach(issue => issue.Cfr = ""); // clear Cfr column
                    DataSecurityManagmentPlan(doc, dataSecurityOldSurveyIssues, dataSecuritySurveyIssues, previousNetworkScanData != null ? previousNetworkScanData.runDate.ToString() : null, poamDeserialized);
                }

                List<IssueDetail> cloudOldSurveyIssues = null;
                List<IssueDetail> cloudSurveyIssues = null;
                if (hasCloudData)
                {
                    if (ConsolidatedUtil.HasPreviousMsCloudData(previousCloudScanData))
                    {
                        // Cloud issues follow the same previous-then-current pattern.
                        cloudOldSurveyIssues = GrcCloudIssueUtil.GetIssueDetails(previousCloudScanData, previousSurveys, null, reportParameterCollection);
                    }
                    cloudSurveyIssues = GrcCloudIssueUtil.GetIssueDetails(currentCloudScanData, currentSurveys, cloudOldSurveyIssues, reportParameterCollection);

                    MsCloudManagmentPlan(doc, cloudOldSurveyIssues, cloudSurveyIssues, previousCloudScanData != null ? previousCloudScanData.runDate.ToString() : null, poamDeserialized);
                }
                // Reached only when every section was written without an exception.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // The full exception text goes to the report log; the caller still receives
                // whatever ms holds, which is nothing when the save was not reached.
                ReportLogger.Log("Error generating document: " + e.ToString());
            }
        }

        /// <summary>
        /// Adds a 'Table of Contents' heading and one numbered hyperlink for each present data
        /// area, in the order the sections are written. The bookmark names nmp, smp, dsmp and azmp
        /// must match the ones added by the section methods, or the links have no target.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData, bool hasDataSecurityData)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Numbers go in sequence to present areas only; with network and cloud data alone, the
            // cloud entry is number 2.
            int tableContentIndex = 1;
            // Modernized mode passes the number as a separate argument; the other mode prefixes
            // the link text with 'n - '.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (hasNetworkData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("nmp", IL8NHelper._getstring(category, "S6", "Network Management Plan"), tableContentIndex, doc);
                    tableContentIndex++;
                }
                if (hasSecurityData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("smp", IL8NHelper._getstring(category, "S7", "Security Management Plan"), tableContentIndex, doc);
                    tableContentIndex++;
                }
                if (hasDataSecurityData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("dsmp", IL8NHelper._getstring(category, "S18", "Data Security Management Plan"), tableContentIndex, doc);
                    tableContentIndex++;
                }
                // Reads the hasCloudData field, which GenerateAssessmentDocument assigns before
                // calling this method, because there is no cloud parameter.
                if (hasCloudData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("azmp", IL8NHelper._getstring(category, "S41", "Azure AD Management Plan"), tableContentIndex, doc);
                    tableContentIndex++;
                }
            }
            else
            {
                if (hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("nmp", IL8NHelper._getstring(category, "S6", "Network Management Plan"), tableContentIndex.ToString() + " - ", doc);
                    tableContentIndex++;
                }
                if (hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("smp", IL8NHelper._getstring(category, "S7", "Security Management Plan"), tableContentIndex.ToString() + " - ", doc);
                    tableContentIndex++;
                }
                if (hasDataSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("dsmp", IL8NHelper._getstring(category, "S18", "Data Security Management Plan"), tableContentIndex.ToString() + " - ", doc);
                    tableContentIndex++;
                }
                if (hasCloudData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("azmp", IL8NHelper._getstring(category, "S41", "Azure AD Management Plan"), tableContentIndex.ToString() + " - ", doc);
                    tableContentIndex++;
                }
            }
        }

        /// <summary>
        /// Single-scan layout. It applies POAM mitigation to the issues, buckets them by score and
        /// writes one titled table per non-empty bucket, or a 'No issues detected.' line when there
        /// are no issues. A null issueList is treated as empty.
        /// </summary>
        public void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList, POAM poam)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);

            var highIssues = new List<IssueDetail>();
            var mediumIssues = new List<IssueDetail>();
            var lowIssues = new List<IssueDetail>();

            if (null != issueList)
            {
                // POAM mitigation state is applied before bucketing, so the buckets and the tables
                // see the updated issues.
                CMGRCUtil.SetIssuesPoamMitigated(issueList, poam);
                CMGRCIssueDetailUtil.MoveMitigatedUnresolvedToResolved(issueList, poam);

                foreach (var issue in issueList)
                {
                    // Thresholds match GetDescription: above 70 is High, 51 to 70 is Medium, 50
                    // and below is Low. For example, 71 goes to High, 70 to Medium and 50 to Low.
                    if (issue.Score > 70)
                    {
                        highIssues.Add(issue);
                    }
                    else if (issue.Score > 50)
                    {
                        mediumIssues.Add(issue);
                    }
                    else
                    {
                        lowIssues.Add(issue);
                    }
                }
            }

            // Each non-empty bucket gets a risk-level header table, spacing and then its issue
            // table; empty buckets add nothing.
            if (highIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }

            // Also reached when issueList is null, because every bucket stays empty.
            if ((highIssues.Count + mediumIssues.Count + lowIssues.Count) == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Comparison layout, used when a previous scan exists. It adds a sentence naming the
        /// previous run date, marks issues that match completed POAM technical issues as mitigated,
        /// then buckets and renders the same way ManagementPlanScan does. Matching is done here by
        /// text rather than through the CMGRC POAM helpers.
        /// </summary>
        public void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate, POAM poam)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The sentence is shown only with a previous issue list and is made of three runs: the
            // lead-in text, the previous run date, and a period with the crossed-out note.
            if (oldIssueList != null)
            {
                Run item_1_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S11", "This Management Plan report reflects changes to the assessment done on "), false, false, false);
                Run item_1_2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
                Run item_1_3 = OfficeWordAPIUtil.CreateRun("." + IL8NHelper._getstring(category, "S12", " Items that have been fixed or remediated are crossed out."), false, false, false);
                Paragraph paragraph_1 = new Paragraph();
                paragraph_1.Add(item_1_1);
                paragraph_1.Add(item_1_2);
                paragraph_1.Add(item_1_3);
                doc.Body.Add(paragraph_1);
            }
            var highIssues = new List<IssueDetail>();
            var mediumIssues = new List<IssueDetail>();
            var lowIssues = new List<IssueDetail>();

            if (issueList != null)
            {
                foreach (var issue in issueList)
                {
                    // Only POAM entries whose ImplementationStatus is exactly 'Complete' count;
                    // the first match sets MitigationReason and leaves the inner loop.
                    foreach (var technicalIssue in poam.TechnicalIssues.Where(x => x.ImplementationStatus == "Complete"))
                    {
                        // The match ignores case and trailing periods and compares either the
                        // title with the name or the issue text with the description; for example
                        // 'Weak Passwords.' matches 'weak passwords'.
                        if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower()
                            || issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower())
                        {
                            issue.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                            break;
                        }
                        else if (technicalIssue.TechnicalIssueName.Contains("6"))
                        {
                            // For POAM names that contain '6', the name and the description are
                            // retried with every '6' replaced by '8', and then by 'six'. The
                            // description is also rewritten, although only the name was checked
                            // for '6'.
                            if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "8")
                                || issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "8"))
                            {
                                // Same reason text that ManagementPlanTable assigns to exempted
                                // issues, so both cases read alike in the report.
                                issue.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                                break;
                            }
                            else if (issue.Title.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueName.TrimEnd('.').ToLower().Replace("6", "six")
                                || issue.Issue.TrimEnd('.').ToLower() == technicalIssue.TechnicalIssueDesc.TrimEnd('.').ToLower().Replace("6", "six"))
                            {
                                issue.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                                break;
                            }
                        }
                    }

                    // Every issue is bucketed whether or not it was marked mitigated, so mitigated
                    // issues still appear and are struck through by ManagementPlanTable.
                    if (issue.Score > 70)
                    {
                        highIssues.Add(issue);
                    }
                    else if (issue.Score > 50)
                    {
                        mediumIssues.Add(issue);
                    }
                    else
                    {
                        lowIssues.Add(issue);
                    }
                }
            }

            if (highIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowIssues.Count > 0)
            {
                Table risk_tbl = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(risk_tbl);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }

            // The text is looked up under the 'Asset Detail' category, not this class's category.
            if ((highIssues.Count + mediumIssues.Count + lowIssues.Count) == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one four-column table for a bucket: Risk Score, Recommendation, Severity and
        /// Probability. Each row holds the score, struck when the issue is mitigated or no line
        /// item is left unstruck. It also holds the recommendation with an optional Cfr line, up to
        /// the display limit of de-duplicated line items with a checked or empty box, an optional
        /// truncation note, an exception explanation for mitigated issues, and severity and
        /// probability icons.
        /// </summary>
        private void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorts with IssueDetailComparer and then reverses, so rows come out in the comparer's
            // descending order. The caller's list is reordered in place.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            // Widths of the four columns, in header order; they sum to 100.
            int[] header_Width = new[] { 17, 50, 15, 18 };
            Table tbl1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            var headerPars = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Risk Score"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Recommendation"), HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Severity"), HorizontalAlignmentType.Center, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Probability"), HorizontalAlignmentType.Center, true, false, false)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(headerPars, header_Width, "Center", tbl1, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var issue in issueList)
            {
                var rowPars = new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false)
                };

                Run scoreRun = OfficeWordAPIUtil.CreateRun(issue.Score.ToString() ?? "", true, false, false);
                // Any MitigationReason set before this table is built strikes through the score.
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    scoreRun.SingleStrikethrough = ExtendedBoolean.True;
                }

                // Checks the runs at every third index starting at 1, the positions treated as
                // line-item text; if none of them is unstruck, the score is struck as well.
                StrikethroughScoreRunIfNoNonStrikethroughFound(issue, ref scoreRun);
                // ChangeRunFont returns the run to use, so the variable is reassigned to it, 8
                // above the default size, before it is added to the cell.
                scoreRun = OfficeWordAPIUtil.ChangeRunFont(scoreRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                rowPars[0].Add(scoreRun);


                //For the "Cfr" slot of IssueDetails
                if (!string.IsNullOrEmpty(issue.Cfr))
                {
                    // A non-empty Cfr is written in bold on its own line above the recommendation.
                    Run recRun = OfficeWordAPIUtil.CreateRun(issue.Cfr, true, false, false);
                    Run break_ = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    break_.Add(new Independentsoft.Office.Word.Break());
                    rowPars[1].Add(recRun);
                    rowPars[1].Add(break_);
                }

                // Prepared recommendation runs take precedence; the plain Recommendation string is
                // used only when there are none.
                if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                {
                    foreach (Run recRun in issue.RecommendationRuns)
                    {
                        rowPars[1].Add(recRun);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(issue.Recommendation))
                    {
                        rowPars[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                    }
                }

                // add things like "14 of 14 displayed. See FileName.xlsx report generated in excel format." when truncating
                if (LIMIT_DISPLAYED_ISSUE_LINE_ITEMS && issue.LineItemsUnresolved.Count >= DISPLAYED_LINE_ITEMS_LIMIT)
                {
                    // Triggered by the unresolved line-item count, which is separate from the runs
                    // counted in the loop below.
                    string limitDisplayLineItemsText = GetIssueLineItemsLimitedText(issue.LineItemsUnresolved.Count);
                    rowPars[1].Add(OfficeWordAPIUtil.CreateBreakThenRun(2, limitDisplayLineItemsText, false, false, false)); // one for new line, another for spacing
                }

                // Two break runs: the first holds two breaks to make a blank line before the
                // additional information, the second holds one break to end a line. The same
                // secondEmptyNewLineRun instance is added after every rendered line item.
                Run emptyNewLineRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                Run secondEmptyNewLineRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                // need two breaks for emptyNewLineRun
                emptyNewLineRun.Add(new Independentsoft.Office.Word.Break());
                emptyNewLineRun.Add(new Independentsoft.Office.Word.Break());
                secondEmptyNewLineRun.Add(new Independentsoft.Office.Word.Break());
                // Position within the repeating three-run pattern of AdditionalInformationRuns;
                // only position 1 is rendered.
                int issueLineItemCounter = 0;
                // Set when a struck line item is found on an issue that has no MitigationReason;
                // after the loop it gives the issue the POAM completion reason.
                bool foundExemptionLineItems = false;

                if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                {
                    rowPars[1].Add(emptyNewLineRun); // adding 2 to create blank line between recommendation and additional info

                    // Text of the line items already rendered for this issue, so a repeated text
                    // is rendered only once.
                    HashSet<string> addedLineItemText = new HashSet<string>(); // avoid dupes

                    // Counts rendered line items only; when it reaches DISPLAYED_LINE_ITEMS_LIMIT
                    // the loop stops, so at most 100 items are shown per issue.
                    var lineItemIndex = 0;
                    foreach (Independentsoft.Office.Word.Run lineItemRun in issue.AdditionalInformationRuns)
                    {
                        if (LIMIT_DISPLAYED_ISSUE_LINE_ITEMS && lineItemIndex >= DISPLAYED_LINE_ITEMS_LIMIT)
                        {
                            break;
                        }
                        var formatedLineItemRun = OfficeWordAPIUtil.ChangeRunFont(lineItemRun);
                        // The indent before the box and the smaller gap between the box and the
                        // text; new runs are created on each pass because each one is added to the
                        // cell.
                        Run spacerRunButNotReally = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                        Run insertBeforeLineItemRun = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                        // Every rendered line item of a mitigated issue is struck through,
                        // whatever its own state.
                        if (!string.IsNullOrEmpty(issue.MitigationReason))
                        {

                            formatedLineItemRun.SingleStrikethrough = ExtendedBoolean.True;
                        }

                        // Assumes AdditionalInformationRuns iterates in an object - run - spacer row pattern. Loop to hit object - skip spacer - and check for a previous string value to avoid dups.
                        switch (issueLineItemCounter % 3)
                        {
                            // Position 0 is passed over; the increment at the end of the loop
                            // moves the counter to 1.
                            case 0:
                                // "     " || "  " run - count 0
                                break;
                            // Position 1 is the line-item text. Its first content element is read
                            // as Text for the duplicate check. A duplicate, or a run whose first
                            // element is not readable as Text, is skipped with continue, which
                            // bypasses the counter increment, so the next run is also handled as
                            // position 1.
                            case 1:
                                string potentialDupeLineItemString = null;
                                try
                                {
                                    potentialDupeLineItemString = ((Independentsoft.Office.Word.Text)formatedLineItemRun.Content[0])?.Value;
                                    if (addedLineItemText.Contains(potentialDupeLineItemString))
                                    {
                                        // avoid dupes
                                        continue; // skipping spacing in next round
                                    }
                                    else
                                    {
                                        addedLineItemText.Add(potentialDupeLineItemString);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Cast or index failures are only written to the console, and
                                    // the run is not rendered.
                                    Console.WriteLine(e);
                                    continue; // skipping spacing in next round
                                }

                                // found strikethrough item - print check
                                if (lineItemRun.SingleStrikethrough == ExtendedBoolean.True)
                                {
                                    // A struck line item on an issue with no mitigation reason
                                    // counts as an exemption.
                                    if (string.IsNullOrEmpty(issue.MitigationReason))
                                    {
                                        foundExemptionLineItems = true;
                                    }

                                    // Struck items get a checked box and other items an empty box;
                                    // both use the same indent, gap and closing break.
                                    Run checkStreakRun = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    rowPars[1].Add(spacerRunButNotReally);
                                    rowPars[1].Add(checkStreakRun);
                                    rowPars[1].Add(insertBeforeLineItemRun);
                                    rowPars[1].Add(formatedLineItemRun);
                                }
                                else
                                {
                                    Run ogStreakRun = OfficeWordAPIUtil.BoxParagraph();
                                    rowPars[1].Add(spacerRunButNotReally);
                                    rowPars[1].Add(ogStreakRun);
                                    rowPars[1].Add(insertBeforeLineItemRun);
                                    rowPars[1].Add(formatedLineItemRun);
                                }

                                rowPars[1].Add(secondEmptyNewLineRun);

                                // Only rendered items count toward the display limit; skipped
                                // duplicates do not.
                                lineItemIndex++;
                                break;
                            // Position 2 resets the counter to 0 and skips the increment, so the
                            // following run is treated as position 0 and the cycle repeats every
                            // three runs.
                            case 2:
                                issueLineItemCounter = 0;
                                continue;
                            default:
                                break;
                        }
                        issueLineItemCounter++;
                    }
                }
                else
                {
                    // Without runs, the plain AdditionalInformation string follows a blank line;
                    // when that string is empty too, a single break ends the cell text.
                    if (!string.IsNullOrEmpty(issue.AdditionalInformation))
                    {
                        rowPars[1].Add(emptyNewLineRun);
                        rowPars[1].Add(OfficeWordAPIUtil.CreateRun(issue.AdditionalInformation, false, false, false));
                    }
                    else
                    {
                        rowPars[1].Add(secondEmptyNewLineRun);
                    }
                }

                if (foundExemptionLineItems)
                {
                    issue.MitigationReason = "Mitigation action completed. See the Plan of Action & Milestones for more details.";
                }

                // Mitigated issues end with a line break, a bold 'Exception Explanation:' label
                // and the reason text.
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    // adding items: empty_par + bold("Exception Explanation: ") + exemption text = something

                    Run spacerRun3 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    spacerRun3.Add(new Independentsoft.Office.Word.Break());
                    Run exceptionExplanationString = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S17", "Exception Explanation") + ": ", true, false, false);
                    Run mitigationString = OfficeWordAPIUtil.CreateRun(issue.MitigationReason, false, false, false);

                    rowPars[1].Add(spacerRun3);
                    rowPars[1].Add(exceptionExplanationString);
                    rowPars[1].Add(mitigationString);
                }

                // The severity and probability cells are rebuilt and filled with the icon that
                // GetDescription picks for each value.
                rowPars[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rowPars[2].Add(GetDescription(issue.Severity));
                rowPars[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                rowPars[3].Add(GetDescription(issue.Probability));

                // The row reuses the header widths so its columns line up with the header.
                ReportModernUtil.CreateRowReportModernization(rowPars, header_Width, tbl1, "", 1);
            }

            // The table is added to the body only after all rows are built.
            doc.Body.Add(tbl1);
        }

        /// <summary>
        /// Maps a value to the High, Medium or Low risk icon run using the same thresholds as the
        /// bucketing: above 70 is High, above 50 is Medium, otherwise Low. For example, 60 gives
        /// Medium.
        /// </summary>
        private Run GetDescription(int num)
        {
            Run desc = new Run();
            if (num > 70)
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (num > 50)
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                desc = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }

            return desc;
        }

        /// <summary>
        /// Adds the 'nmp' bookmark that the table of contents links to and a page-break H1 heading.
        /// It then writes the comparison layout when a previous issue list exists, or the
        /// single-scan layout otherwise.
        /// </summary>
        private void NetworkManagmentPlan(WordDocument doc, List<IssueDetail> networkOldSurveyIssues, List<IssueDetail> networkSurveyIssues, string rundate, POAM poam)
        {
            OfficeWordAPIUtil.AddBookmark("nmp", doc, null, null);
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S6", "Network Management Plan"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (networkOldSurveyIssues != null)
            {
                // The current list goes first and the previous list second, matching
                // ManagementPlanOldScan's parameter order.
                ManagementPlanOldScan(doc, networkSurveyIssues, networkOldSurveyIssues, rundate, poam);
            }
            else
            {
                ManagementPlanScan(doc, networkSurveyIssues, poam);
            }
        }

        /// <summary>
        /// Same pattern as NetworkManagmentPlan, under bookmark 'smp' and the Security Management
        /// Plan heading.
        /// </summary>
        private void SecurityManagmentPlan(WordDocument doc, List<IssueDetail> securityOldSurveyIssues, List<IssueDetail> securitySurveyIssues, string previousrundate, POAM poam)
        {
            OfficeWordAPIUtil.AddBookmark("smp", doc, null, null);
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S7", "Security Management Plan"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (securityOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, securitySurveyIssues, securityOldSurveyIssues, previousrundate, poam);
            }
            else
            {
                ManagementPlanScan(doc, securitySurveyIssues, poam);
            }
        }

        /// <summary>
        /// Same pattern as NetworkManagmentPlan, under bookmark 'dsmp' and the Data Security
        /// Management Plan heading.
        /// </summary>
        private void DataSecurityManagmentPlan(WordDocument doc, List<IssueDetail> dataSecurityOldSurveyIssues, List<IssueDetail> dataSecuritySurveyIssues, string rundate, POAM poam)
        {
            OfficeWordAPIUtil.AddBookmark("dsmp", doc, null, null);
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S18", "Data Security Management Plan"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (dataSecurityOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, dataSecuritySurveyIssues, dataSecurityOldSurveyIssues, rundate, poam);
            }
            else
            {
                ManagementPlanScan(doc, dataSecuritySurveyIssues, poam);
            }
        }

        /// <summary>
        /// Same pattern as NetworkManagmentPlan, under bookmark 'azmp' and the Azure AD Management
        /// Plan heading.
        /// </summary>
        private void MsCloudManagmentPlan(WordDocument doc, List<IssueDetail> msCloudOldSurveyIssues, List<IssueDetail> msCloudSurveyIssues, string rundate, POAM poam)
        {
            OfficeWordAPIUtil.AddBookmark("azmp", doc, null, null);
            OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S41", "Azure AD Management Plan"));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (msCloudOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, msCloudSurveyIssues, msCloudOldSurveyIssues, rundate, poam);
            }
            else
            {
                ManagementPlanScan(doc, msCloudSurveyIssues, poam);
            }
        }

        /// <summary>
        /// Strikes through the score run when no run at a line-item position of
        /// AdditionalInformationRuns (indices 1, 4, 7, and so on) lacks strikethrough.
        /// </summary>
        public void StrikethroughScoreRunIfNoNonStrikethroughFound(IssueDetail hid, ref Run scoreRun)
        {
            var foundNonStrikethroughLineItemLine = false;

            for (int i = 0; i < hid.AdditionalInformationRuns.Count; i++)
            {
                Run item = hid.AdditionalInformationRuns[i];
                // The position comes from the absolute index modulo 3; positions 0 and 2 are
                // treated as spacer runs and ignored.
                switch (i % 3)
                {
                    case 0:
                        // "     " or "  " run have count 0
                        break;
                    case 1:
                        if (item.SingleStrikethrough != ExtendedBoolean.True)
                        {
                            foundNonStrikethroughLineItemLine = true;
                        }
                        break;
                    // The continue has the same effect as break here, since nothing follows the
                    // switch in the loop body.
                    case 2:
                        continue;
                    default:
                        break;
                }
            }
            // strike the score through when every line item is struck through
            if (!foundNonStrikethroughLineItemLine)
            {
                // Only ever sets strikethrough, so a strike applied earlier for a mitigated issue
                // stays in place.
                scoreRun.SingleStrikethrough = ExtendedBoolean.True;
            }
        }
    }
}
