/*
 * Builds a NIST CSF risk treatment plan as a Word document and returns it as bytes.
 * GenerateAssessmentDocumentBytes records the snapshot flag and passes a memory stream to
 * GenerateAssessmentDocument, which sets up the page layout, headers, cover and table of contents.
 * It then derives issue lists for the previous and current network, security and NIST data, and
 * each previous list is fed into the matching current one. Each section writer adds a bookmark and
 * a numbered heading, then uses the comparison layout when a previous list exists and the plain
 * layout otherwise. Both layouts group unmitigated issues into High, Medium and Low bands and
 * render each band through ManagementPlanTable.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// Holds per-run state between calls: the data flags, the snapshot flag and the active report
    /// style are written during generation and read by the table-of-contents and section methods,
    /// so an instance should not produce two documents at once.
    /// </summary>
    public class NISTRiskTreatmentPlan2
    {
        /// <summary>
        /// Set from the current network data in GenerateAssessmentDocument and used to decide
        /// whether the network section and its table-of-contents entry appear.
        /// </summary>
        public bool hasNetworkData = false;
        /// <summary>
        /// Set from the current security data in GenerateAssessmentDocument and used to decide
        /// whether the security section and its table-of-contents entry appear.
        /// </summary>
        public bool hasSecurityData = false;
        /// <summary>
        /// Resource section name passed to IL8NHelper for every report string that belongs to this
        /// report.
        /// </summary>
        public const string category = "NISTRiskTreatmentPlan";
        /// <summary>
        /// Goes into the page headers and the cover; in snapshot mode GenerateAssessmentDocument
        /// replaces it with the "S16" string before either is built.
        /// </summary>
        public string reportName = IL8NHelper._getstring("NISTRiskTreatmentPlan", "S1", "NIST CSF Risk Treatment Plan");
        public string reportAssessment = IL8NHelper._getstring("NISTRiskTreatmentPlan", "S2", "NIST CSF Assessment");
        public string moduleName = IL8NHelper._getstring("NISTRiskTreatmentPlan", "S3", "NIST CSF ASSESSMENT");

        /// <summary>
        /// Replaced during generation with the style carried by the current network data, not the
        /// style passed in by the caller.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// When true, the NIST section and its table-of-contents entry are left out and the report
        /// title changes; TableOfContent reads this field, so it must be set before generation
        /// starts.
        /// </summary>
        public bool _forNISTSnapshotReport = false;

        /// <summary>
        /// Entry point that returns the finished document as a byte array. reportStyle is passed
        /// twice to the builder, once for the unused style parameter and once as the style whose
        /// run date is set. If generation throws, the builder logs the exception and this method
        /// returns whatever the stream holds, which is empty when the failure happens before Save.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
           List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, bool forNISTSnapshotReport = false)
        {
            // Must be assigned before GenerateAssessmentDocument runs, because the title, the
            // table of contents and the NIST section all check this flag.
            _forNISTSnapshotReport = forNISTSnapshotReport;
            var ms = new MemoryStream();
            this.GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData,
                ms, reportStyle, savedServices, reportParameterCollection);

            // ToArray copies the stream's contents no matter where its position is, so there is no
            // need to rewind after Save.
            return ms.ToArray();
        }

        /// <summary>
        /// Writes the full report into ms in a fixed order: cover, table of contents, network plan,
        /// security plan, NIST plan. The first two statements run outside the try, so a null
        /// currentNetworkScanData or reportStyle throws to the caller instead of being logged.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss, AssessmentData currentNetworkScanData, AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet, Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
           List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, MemoryStream ms, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Stamps the run date on both the caller's style and the network data's own style;
            // only the latter is used for the rest of the build.
            reportStyle.SetRunDateAd(currentNetworkScanData);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);

            _reportStyle = currentNetworkScanData.reportStyle;

            // The title has to change before the headers and cover are built at the next steps,
            // since both read reportName.
            if (_forNISTSnapshotReport)
            {
                reportName = IL8NHelper._getstring(category, "S16", "NIST CSF Risk Treatment Plan Update");
            }

            try
            {

                // The layout settings go on _reportStyle before the headers and footers are
                // created from it below.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Headers and footers are built from reportName and moduleName, so any change to
                // those names must happen above this line.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, moduleName, _reportStyle, theme);
                // The cover table reads ReportName, so it is assigned before AddCoverTable is
                // called.
                _reportStyle.ReportName = new List<string>() { reportAssessment, reportName };
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The flags are stored in fields because TableOfContent and the section blocks
                // below both depend on them, and the same conditions keep the contents entries and
                // the section numbers in step.
                hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);

                TableOfContent(doc, hasNetworkData, hasSecurityData);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Incremented after each section that is written, so numbers stay consecutive
                // whatever is skipped; for example, with no network data the security plan becomes
                // section 1 and the NIST plan section 2.
                int sectionNum = 1;

                // These stay null when the matching data is missing; later, a null previous list
                // makes a section use the plain layout instead of the comparison layout.
                List<IssueDetail> networkOldSurveyIssues = null;
                List<IssueDetail> networkSurveyIssues = null;
                if (hasNetworkData)
                {
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        // The previous issues are built first and given null as their own prior
                        // list, so the comparison goes back only one assessment.
                        networkOldSurveyIssues = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices,
                            reportParameterCollection, true);
                    }
                    
                    // The current issue list receives the previous list, which may be null, so the
                    // issue utility can relate current issues to earlier ones.
                    networkSurveyIssues = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, networkOldSurveyIssues, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices,
                        reportParameterCollection, true);
                    
                    // Passes the previous run date for the comparison sentence; it is null when
                    // there is no previous network data, and that sentence is only written when a
                    // previous list exists.
                    NetworkManagmentPlan(doc, networkOldSurveyIssues, networkSurveyIssues, previousNetworkScanData?.runDate.ToString(), sectionNum++);                   
                }

                List<IssueDetail> securityOldSurveyIssues = null;
                List<IssueDetail> securitySurveyIssues = null;
                if (hasSecurityData)
                {
                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet)) 
                    {
                        securityOldSurveyIssues = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans);
                    }
                    
                    securitySurveyIssues = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, securityOldSurveyIssues, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, internalScans);

                    // The break goes here but not before the network section, because a page break
                    // already follows the table of contents.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    SecurityManagmentPlan(doc, securityOldSurveyIssues, securitySurveyIssues, previousSecurityDataSet?.RunDate.ToString(), sectionNum++);
                }

                List<IssueDetail> previousNISTIssueDetail = null;
                List<IssueDetail> currentNISTIssueDetail = null;

                // NIST data is checked separately from the network and security flags, so a NIST
                // plan can be produced even when both of the sections above were skipped and their
                // issue lists are null.
                bool hasPreviousNIST = ConsolidatedUtil.HasPreviousNISTData(previousSurveys, previousNetworkScanData, previousSecurityDataSet, previousOpenVasBuilder);
                bool hasCurrentNIST = ConsolidatedUtil.HasCurrentNISTData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);

                if (hasPreviousNIST)
                {
                    // The previous NIST details are built from the previous network and security
                    // issue lists, then passed into the current call so it can compare against
                    // them.
                    previousNISTIssueDetail = NistIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, networkOldSurveyIssues, securityOldSurveyIssues);
                    currentNISTIssueDetail = NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, networkSurveyIssues, securitySurveyIssues, previousNISTIssueDetail);
                }
                else
                {
                    // With no previous NIST data, previousNISTIssueDetail is still null here, and
                    // that later selects the plain layout in NISTManagementPlan.
                    currentNISTIssueDetail = NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, networkSurveyIssues, securitySurveyIssues, previousNISTIssueDetail);
                }

                // In snapshot mode the NIST details above are still computed, but no section is
                // written for them.
                if (!_forNISTSnapshotReport)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The date shown in the NIST comparison sentence comes from the previous
                    // network scan, not from the previous security data.
                    NISTManagementPlan(doc, previousNISTIssueDetail, currentNISTIssueDetail, previousNetworkScanData?.runDate.ToString(), sectionNum++);
                }

                // The document is written to the stream only after every section is added, so a
                // failure at any earlier step leaves the stream empty.
                doc.Save(ms);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so the caller receives a byte array
                // either way.
                ReportLogger.Log("Error generating document: " + ex);
            }

        }

        /// <summary>
        /// Writes a heading, then one hyperlink for each section that GenerateAssessmentDocument
        /// will emit. The bookmark names "nmp", "smp" and "nistmp" must match those added by the
        /// section methods, and the conditions must match the section conditions so the numbers
        /// line up.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Counts the entries actually listed; with security data only and no snapshot, the
            // security plan gets 1 and the NIST plan gets 2, the same as the section headings.
            int pageNumbering = 1;
            // The modern and classic paths list the same entries; they differ only in how the link
            // is built and in whether the number is passed as an int or as text with a " - "
            // suffix.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (hasNetworkData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("nmp", IL8NHelper._getstring(category, "S5", "Network Management Plan"), pageNumbering, doc);
                    pageNumbering++;
                }

                if (hasSecurityData)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("smp", IL8NHelper._getstring(category, "S6", "Security Management Plan"), pageNumbering, doc);
                    pageNumbering++;
                }

                if (!_forNISTSnapshotReport)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("nistmp", IL8NHelper._getstring(category, "S7", "NIST CSF Risk Management Plan"), pageNumbering, doc);
                    pageNumbering++;
                }
            }
            else
            {
                if (hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("nmp", IL8NHelper._getstring(category, "S5", "Network Management Plan"), pageNumbering.ToString() + " - ", doc);
                    pageNumbering++;
                }

                if (hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("smp", IL8NHelper._getstring(category, "S6", "Security Management Plan"), pageNumbering.ToString() + " - ", doc);
                    pageNumbering++;
                }
                if (!_forNISTSnapshotReport)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("nistmp", IL8NHelper._getstring(category, "S7", "NIST CSF Risk Treatment Plan"), pageNumbering.ToString() + " - ", doc);
                    pageNumbering++;
                }
            }
        }

        /// <summary>
        /// Plain layout for a section with no previous assessment: intro text, then one High,
        /// Medium and Low table for each band that has unmitigated issues, or a "No issues
        /// detected" line when every band is empty.
        /// </summary>
        public void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);

            var issueListHigh = new List<IssueDetail>();
            var issueListMedium = new List<IssueDetail>();
            var issueListLow = new List<IssueDetail>();
            // A null list is treated like an empty one and leads to the "No issues detected"
            // message.
            if (issueList != null)
            {
                foreach (var issue in issueList)
                {
                    // The bands use strict thresholds: a score of 71 is High, 70 and 51 are
                    // Medium, and 50 or below is Low. These are the same cut-offs GetDescription
                    // uses for its icons.
                    if (issue.Score > 70)
                    {
                        // Issues that have a mitigation reason are left out of every band, so a
                        // fully mitigated list also ends in the "No issues detected" message.
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListHigh.Add(issue);
                        }

                    }
                    else if (issue.Score > 50)
                    {

                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListMedium.Add(issue);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListLow.Add(issue);
                        }
                    }
                }
            }

            if (issueListHigh.Count > 0)
            {
                // Each band writes a separate header table above its issue table; the band label
                // chooses the header through RiskTableHeaders.
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issueListMedium.Count > 0)
            {
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issueListLow.Count > 0)
            {
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // This condition counts issues after filtering, so it holds both for an empty input
            // and for one where every issue was mitigated.
            if (issueListHigh.Count + issueListMedium.Count + issueListLow.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

        }

        /// <summary>
        /// Comparison layout used when a previous assessment exists. It works like
        /// ManagementPlanScan but adds a sentence naming the earlier run date and saying that fixed
        /// items are crossed out. Only issueList is grouped into bands; oldIssueList is used only
        /// to decide whether that sentence appears.
        /// </summary>
        public void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
        {

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The section callers shown here only call this method with a non-null old list, so in
            // those paths the sentence is always written.
            if (oldIssueList != null)
            {
                // The sentence is built from three runs so the date can be formatted differently
                // from the text around it.
                Run runFirst = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "This Management Plan report reflects changes to the assessment done on "));
                Run runDate = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
                Run runOriginal = OfficeWordAPIUtil.CreateRun("." + IL8NHelper._getstring(category, "S10", " Items that have been fixed or remediated are crossed out."));

                Paragraph mixedString = new Paragraph();
                mixedString.Add(runFirst);
                mixedString.Add(runDate);
                mixedString.Add(runOriginal);

                doc.Body.Add(mixedString);
            }

            var issueListHigh = new List<IssueDetail>();
            var issueListMedium = new List<IssueDetail>();
            var issueListLow = new List<IssueDetail>();
            // Same banding and mitigation filter as ManagementPlanScan; any change to the
            // thresholds needs to be made in both places and in GetDescription.
            if (issueList != null)
            {
                foreach (var issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListHigh.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {

                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListMedium.Add(issue);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(issue.MitigationReason))
                        {
                            issueListLow.Add(issue);
                        }
                    }
                }
            }

            if (issueListHigh.Count > 0)
            {
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issueListMedium.Count > 0)
            {
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issueListLow.Count > 0)
            {
                Table cfrHeaders = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(cfrHeaders);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, issueListLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issueListHigh.Count + issueListMedium.Count + issueListLow.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justify, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Renders one band's issues as a four-column table (score, recommendation with additional
        /// details, severity icon, probability icon) and appends it to the document body after all
        /// rows are built.
        /// </summary>
        private void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorts the caller's list in place with IssueDetailComparer and then reverses it, so
            // rows appear in the reverse of the comparer's order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();

            // The four widths add up to 100 and are passed to both the header row and every data
            // row so the columns line up.
            int[] columnwidths = { 17, 50, 15, 18 };

            Table NISTEntityTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            var headers = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Risk Score"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Recommendation"), HorizontalAlignmentType.Justify, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Severity"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Probability"), HorizontalAlignmentType.Left, true)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headers, columnwidths, "Center", NISTEntityTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            foreach (var entity in issueList)
            {

                // These are placeholder cells; the score cell keeps its paragraph, and the other
                // three are replaced with new paragraphs below.
                var row = new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Left,true),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify),
                    OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Left,true),
                    OfficeWordAPIUtil.CreateParagraph("",HorizontalAlignmentType.Left,true)
                };
                // The callers have already removed mitigated issues, so this check is a second
                // filter; any issue that still has a reason gets no row.
                if (string.IsNullOrEmpty(entity.MitigationReason))
                {
                    Run run1 = OfficeWordAPIUtil.CreateRun(""+entity.Score);
                    // Makes the score larger than the body text by 8 and bold, so the number
                    // stands out in the first column.
                    run1 = OfficeWordAPIUtil.ChangeRunFont(run1, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    row[0].Add(run1);

                    row[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify);

                    // A non-empty Cfr is shown in bold on its own line above the recommendation
                    // text.
                    if (!String.IsNullOrEmpty(entity.Cfr))
                    {
                        Run run2 = OfficeWordAPIUtil.CreateRun(entity.Cfr, true);
                        Run newLine1 = OfficeWordAPIUtil.CreateRun("");
                        newLine1.Add(new Break());

                        row[1].Add(run2);
                        row[1].Add(newLine1);
                    }

                    // Formatted recommendation runs take precedence; the plain Recommendation
                    // string is used only when no runs are present.
                    if(entity.RecommendationRuns != null && entity.RecommendationRuns.Count > 0)
                    {
                        foreach(Run runItem in entity.RecommendationRuns)
                        {
                            row[1].Add(runItem);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(entity.Recommendation))
                        {
                            row[1].Add(OfficeWordAPIUtil.CreateRun(entity.Recommendation));
                        }
                    }



                    // newLine2 adds a blank line before additional information, and newLine3 ends
                    // a line with a single break.
                    Run newLine2 = OfficeWordAPIUtil.CreateRun("");
                    newLine2.Add(new Break());
                    newLine2.Add(new Break());

                    Run newLine3 = OfficeWordAPIUtil.CreateRun("");
                    newLine3.Add(new Break());

                    int boxCounter = 0;
                    // Formatted additional-information runs are rendered as boxed items; without
                    // them the plain AdditionalInformation string follows a blank line, and with
                    // neither the cell just ends with one break.
                    if (entity.AdditionalInformationRuns != null && entity.AdditionalInformationRuns.Count > 0)
                    {
                        row[1].Add(newLine2);

                        // Tracks the text of items already rendered for this issue so a repeated
                        // line is shown only once.
                        HashSet<string> allLines = new HashSet<string>();
                        foreach (Run runItem in entity.AdditionalInformationRuns)
                        {
                            // The reformatted copy is what gets displayed, while the strikethrough
                            // test below reads the original runItem.
                            Run tempRunItem = OfficeWordAPIUtil.ChangeRunFont(runItem);
                            Run indentRun = OfficeWordAPIUtil.CreateRun("     ");
                            Run charSpaceRun = OfficeWordAPIUtil.CreateRun("  ");

                            // The counter chooses which runs are displayed. A run seen at 0 only
                            // moves the counter to 1, and only runs seen at 1 are shown. After a
                            // struck-through item the counter reaches 2, so the next run resets it
                            // to 0 and is skipped; for example, runs A,B,C,D,E show only B and E
                            // when B is struck through.
                            if (boxCounter == 1)
                            {
                                Run boxText;

                                try
                                {
                                    // The key is the text of the run's first content item; a run
                                    // whose first item is not Text, or that has no content, throws
                                    // here and is skipped with the counter unchanged.
                                    string key = ((Text)tempRunItem.Content[0])?.Value;

                                    // A duplicate key is skipped without advancing the counter, so
                                    // the next run is checked again at the same position.
                                    if (allLines.Contains(key))
                                    {
                                        continue;
                                    }

                                    allLines.Add(key);
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(ex);
                                    continue;
                                }

                                // Struck-through items get an empty box, and all others get a
                                // checked box; the checked-box branch also increments the counter
                                // itself, on top of the increment after the if.
                                if (runItem.SingleStrikethrough == ExtendedBoolean.True)
                                {
                                    boxText = OfficeWordAPIUtil.BoxParagraph();
                                    row[1].Add(indentRun);
                                    row[1].Add(boxText);
                                    row[1].Add(charSpaceRun);
                                    row[1].Add(tempRunItem);
                                    row[1].Add(newLine3);
                                }
                                else
                                {
                                    Run boxTextCheck = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    row[1].Add(indentRun);
                                    row[1].Add(boxTextCheck);
                                    row[1].Add(charSpaceRun);
                                    row[1].Add(tempRunItem);
                                    row[1].Add(newLine3);
                                    boxCounter++;
                                }
                            }
                            else if (boxCounter == 2)
                            {
                                boxCounter = 0;
                                continue;
                            }

                            boxCounter++;
                        }
                    }
                    else
                    {
                        // Fallback for issues with no formatted additional information: the plain
                        // string is shown after a blank line, or a single break ends the cell.
                        if (!String.IsNullOrEmpty(entity.AdditionalInformation))
                        {
                            row[1].Add(newLine2);
                            row[1].Add(OfficeWordAPIUtil.CreateRun(entity.AdditionalInformation));
                        }
                        else
                        {
                            row[1].Add(newLine3);
                        }
                    }

                    // Severity and probability are shown as risk-level icons chosen by
                    // GetDescription, not as numbers.
                    row[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
                    row[2].Add(GetDescription(entity.Severity));

                    row[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
                    row[3].Add(GetDescription(entity.Probability));
                    ReportModernUtil.CreateRowReportModernization(row, columnwidths, NISTEntityTable, "", 1);
                }
            }
            doc.Body.Add(NISTEntityTable);

        }

        /// <summary>
        /// Maps a score to a risk-level icon with the same strict cut-offs as the bands: 85 gives
        /// High, 60 gives Medium and 50 gives Low. The empty Run created first is always replaced.
        /// </summary>
        private Run GetDescription(int num)
        {
            Run logoName = new Run();
            if (num > 70)//red
            {
                logoName = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (num > 50)//yellow
            {
                logoName = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else//green
            {
                logoName = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return logoName;
        }

        /// <summary>
        /// Adds the "nmp" bookmark that the table-of-contents link targets, then a numbered
        /// heading. A non-null previous list selects the comparison layout, and a null list selects
        /// the plain layout.
        /// </summary>
        private void NetworkManagmentPlan(WordDocument doc, List<IssueDetail> networkOldSurveyIssues, List<IssueDetail> networkSurveyIssues, string rundate, int sectionNum)
        {
            OfficeWordAPIUtil.AddBookmark("nmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum.ToString() + " - " + IL8NHelper._getstring(category, "S5", "Network Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Note the argument order in the call below: ManagementPlanOldScan takes the current
            // list first and the old list second.
            if (networkOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, networkSurveyIssues, networkOldSurveyIssues, rundate);
            }
            else
            {
                ManagementPlanScan(doc, networkSurveyIssues);
            }
        }

        /// <summary>
        /// Same structure as the network section but with the "smp" bookmark; the previous run date
        /// comes from the previous security data set.
        /// </summary>
        private void SecurityManagmentPlan(WordDocument doc, List<IssueDetail> securityOldSurveyIssues, List<IssueDetail> securitySurveyIssues, string previousrundate, int sectionNum)
        {
            OfficeWordAPIUtil.AddBookmark("smp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum.ToString() + " - " + IL8NHelper._getstring(category, "S6", "Security Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (securityOldSurveyIssues != null)
            {

                ManagementPlanOldScan(doc, securitySurveyIssues, securityOldSurveyIssues, previousrundate);
            }
            else
            {
                ManagementPlanScan(doc, securitySurveyIssues);
            }
        }

        /// <summary>
        /// Adds the "nistmp" bookmark and heading, then chooses the layout by whether previous NIST
        /// details were built. It is called only outside snapshot mode, which matches the
        /// table-of-contents condition.
        /// </summary>
        private void NISTManagementPlan(WordDocument doc, List<IssueDetail> previousNISTIssueDetail, List<IssueDetail> currentNISTIssueDetail, string rundate, int sectionNum)
        {
            OfficeWordAPIUtil.AddBookmark("nistmp", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum.ToString() + " - " + IL8NHelper._getstring(category, "S7", "NIST CSF Risk Treatment Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (previousNISTIssueDetail != null)
            {
                ManagementPlanOldScan(doc, currentNISTIssueDetail, previousNISTIssueDetail, rundate);
            }
            else
            {
                ManagementPlanScan(doc, currentNISTIssueDetail);
            }
        }
    }
}
