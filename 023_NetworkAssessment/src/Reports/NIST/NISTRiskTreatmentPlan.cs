/*
 * Builds a Word risk treatment plan from current and, where present, previous assessment data, and
 * returns it as bytes. GenerateAssessmentDocumentBytes hands a memory stream to
 * GenerateAssessmentDocument. That method lays out a cover, a table of contents and up to three
 * numbered sections: network, security and NIST CSF. For each section it gathers issue details,
 * computing previous-run details first so they can be passed into the current-run call. It then
 * renders them through ManagementPlanScan or ManagementPlanOldScan, which bucket issues by score
 * and pass each bucket to ManagementPlanTable. Table of contents links point at bookmarks placed
 * by the section methods, so names and numbering must agree on both sides.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkDetectiveHelper;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// Holds per-call state: the data flags, the snapshot flag and the active report style are set
    /// during generation and read by the section and table of contents methods.
    /// </summary>
    public class NISTRiskTreatmentPlan
    {
        /// <summary>
        /// Key under which the localized strings of this report are looked up; the "No issues
        /// detected" text is the one lookup here that uses a different key.
        /// </summary>
        public const string category = "NISTRiskTreatmentPlan";

        /// <summary>
        /// Set during generation from the current data sets; they decide whether the network and
        /// security sections and their table of contents entries appear.
        /// </summary>
        public bool hasNetworkData = false;
        public bool hasSecurityData = false;

        /// <summary>
        /// Default title. GenerateAssessmentDocument replaces it with the update title in snapshot
        /// mode; since it is an instance field, the replacement stays for later calls on the same
        /// object.
        /// </summary>
        public string reportName = IL8NHelper._getstring(category, "S1", "NIST CSF Risk Treatment Plan");
        public string reportAssessment = IL8NHelper._getstring(category, "S2", "NIST CSF Assessment");
        public string moduleName = IL8NHelper._getstring(category, "S3", "NIST CSF ASSESSMENT");

        /// <summary>
        /// Set on every call to GenerateAssessmentDocumentBytes; when true, the NIST section and
        /// its table of contents entry are left out and the title becomes the update title.
        /// </summary>
        public bool _forNISTSnapshotReport = false;
        /// <summary>
        /// Taken from the current network scan data's style rather than the style parameter, and
        /// used for page setup, headers, footers and the cover.
        /// </summary>
        public IReportStyle _reportStyle;

        /// <summary>
        /// Entry point: records the snapshot flag, renders the whole document into a memory stream
        /// and returns its contents.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans, List<WifiScan> previousWiFiScans, Openvas.OpenVasBuilder currentOpenVasBuilder, Openvas.OpenVasBuilder previousOpenVasBuilder,
            List<Openvas.OpenVas7.OpenVas7Scan> internalScans, List<Openvas.OpenVas7.OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
            bool forNISTSnapshotReport = false)
        {

            _forNISTSnapshotReport = forNISTSnapshotReport;

            // The document is written to this stream only at the end of a successful build, so a
            // failure before the save leaves it empty and the caller gets a zero-length array.
            MemoryStream msNetworkFindings = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, msNetworkFindings, reportStyle, savedServices, reportParameterCollection);

            return msNetworkFindings.ToArray();
        }

        /// <summary>
        /// Builds the document in a fixed order: page setup, headers, cover, table of contents,
        /// then the sections that have data. Any exception is logged, and the document is then not
        /// saved.
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle diss, AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData, SecurityAssessment currentSecurityDataSet, SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet, Survey.Model.Survey previousIssueExceptionWorksheet, List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans, Openvas.OpenVasBuilder currentOpenVasBuilder, Openvas.OpenVasBuilder previousOpenVasBuilder, List<Openvas.OpenVas7.OpenVas7Scan> internalScans,
            List<Openvas.OpenVas7.OpenVas7Scan> oldInternalScans, List<Survey.Model.Survey> currentSurveys, List<Survey.Model.Survey> previousSurveys, NetworkAssessmentModel assessmentData, MemoryStream ms,
            IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {

            // Both the passed style and the style carried by the current network data get the run
            // date, because all later layout goes through the latter via _reportStyle.
            reportStyle.SetRunDateAd(currentNetworkScanData, false);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData, false);

            var prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = currentNetworkScanData.reportStyle;

            // This must happen before SetHeadersAndFooters and AddCoverTable, so that headers and
            // the cover show the update title.
            if (_forNISTSnapshotReport)
            {
                reportName = IL8NHelper._getstring(category, "S16", "NIST CSF Risk Treatment Plan Update");
            }

            try
            {
                // Portrait layout with an 80 header padding; the page size below is taken from the
                // same style so margins and orientation match.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs chartsAndGraphsUtil = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section docsection = new Section();
                docsection.PageMargins = margins;
                docsection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = docsection;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                _reportStyle.SetHeadersAndFooters(doc, reportName, moduleName);

                // The cover shows these two lines in this order, so ReportName must be assigned
                // before AddCoverTable runs.
                _reportStyle.ReportName = new List<string>() { reportAssessment, reportName };

                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The flags are computed before the table of contents because it lists only the
                // sections that will be rendered.
                hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet, null);

                TableOfContent(doc, hasNetworkData, hasSecurityData);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Incremented only for rendered sections, mirroring the count in TableOfContent so
                // heading numbers match the linked entries.
                int sectionCount = 1;

                List<IssueDetail> previousNetworkIssueDetails = null;
                List<IssueDetail> currentNetworkIssueDetails = null;
                if (hasNetworkData)
                {
                    // Previous details exist only when previous network data does; otherwise the
                    // list stays null, and the network section then uses the plain single-scan
                    // layout.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        previousNetworkIssueDetails = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet,
                             previousOpenVasBuilder, savedServices, reportParameterCollection, true);
                    }

                    // The previous list, or null, is passed in so the current details can be set
                    // against the earlier run.
                    currentNetworkIssueDetails = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, previousNetworkIssueDetails, currentSurveys, currentIssueExceptionWorksheet,
                        currentOpenVasBuilder, savedServices, reportParameterCollection, true);
                    // When there is no previous data, the null-conditional gives a null date
                    // string, which is not used because the single-scan layout is chosen.
                    NetworkManagmentPlan(doc, previousNetworkIssueDetails, currentNetworkIssueDetails, previousNetworkScanData?.runDate.ToString(), sectionCount++);
                }

                List<IssueDetail> previousSecurityIssueDetails = null;
                List<IssueDetail> currentSecurityIssueDetails = null;
                if (hasSecurityData)
                {
                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                    {
                        previousSecurityIssueDetails = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans,
                             null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans);
                    }
                    currentSecurityIssueDetails = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, previousSecurityIssueDetails, currentSurveys, currentIssueExceptionWorksheet,
                        currentOpenVasBuilder, internalScans);

                    // The security and NIST sections each start on a new page; the network section
                    // follows the page break after the table of contents directly.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    SecurityManagmentPlan(doc, previousSecurityIssueDetails, currentSecurityIssueDetails, previousSecurityDataSet?.RunDate.ToString(), sectionCount++);
                }

                List<IssueDetail> previousNISTIssueDetail = null;
                List<IssueDetail> currentNISTIssueDetail = null;
                // NIST details are built even in snapshot mode, but the NIST section is only
                // written when the report is not a snapshot.
                bool HasPreviousNISTData = ConsolidatedUtil.HasPreviousNISTData(previousSurveys, previousNetworkScanData, previousSecurityDataSet, previousOpenVasBuilder);
                bool HasCurrentNISTData = ConsolidatedUtil.HasCurrentNISTData(currentSurveys, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder);
                // Previous NIST details are built from the previous network and security details
                // computed above, which are null when those sections had no previous data.
                if (HasPreviousNISTData)
                {
                    previousNISTIssueDetail = NistIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, currentSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder,
                        previousNetworkIssueDetails, previousSecurityIssueDetails, null);

                    currentNISTIssueDetail = NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, currentNetworkIssueDetails, currentSecurityIssueDetails,
                        previousNISTIssueDetail);
                }
                else
                {
                    // previousNISTIssueDetail is still null here, so the NIST section falls back
                    // to the single-scan layout.
                    currentNISTIssueDetail = NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, currentNetworkIssueDetails, currentSecurityIssueDetails,
                        previousNISTIssueDetail);
                }
                

                if (!_forNISTSnapshotReport)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The NIST section shows the previous network scan's run date in its
                    // comparison sentence.
                    NISTManagementPlan(doc,  previousNISTIssueDetail, currentNISTIssueDetail, previousNetworkScanData?.runDate.ToString(), sectionCount++);
                }

                // Reached only when every step above succeeded; this is the single place the
                // stream receives content.
                doc.Save(ms);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers learn of failure only
                // through the empty byte array.
                ReportLogger.Log("Error generating document: " + e?.ToString());
            }
        }

        /// <summary>
        /// Writes the table of contents as numbered hyperlinks to the "nmp", "smp" and "nistmp"
        /// bookmarks that the section methods place before their headings.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool hasNetworkData, bool hasSecurityData)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Numbering skips absent sections. For example, with no network data, security data
            // present and no snapshot flag, the entries read "1 - Security Management Plan" and "2
            // - NIST CSF Risk Treatment Plan".
            int sectionCount = 1;

            if (hasNetworkData)
            {

                OfficeWordAPIUtil.AddHyperlinkToBookmark("nmp", IL8NHelper._getstring(category, "S5", "Network Management Plan"), sectionCount + " - ", doc);
                sectionCount++;
            }
            if (hasSecurityData)
            {

                OfficeWordAPIUtil.AddHyperlinkToBookmark("smp", IL8NHelper._getstring(category, "S6", "Security Management Plan"), sectionCount + " - ", doc);
                sectionCount++;
            }
            if (!_forNISTSnapshotReport)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("nistmp", IL8NHelper._getstring(category, "S7", "NIST CSF Risk Treatment Plan"), sectionCount + " - ", doc);
                sectionCount++;
            }
        }

        // Scanned report
        public void ManagementPlanScan(WordDocument doc, List<IssueDetail> issueList)
        {
            // Renders one section's issues without comparison to an earlier run: an explanatory
            // paragraph, then up to three risk tables, from high to low.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justified);
            List<IssueDetail> highRiskIssuesToAdd = new List<IssueDetail>();
            List<IssueDetail> mediumRiskIssuesToAdd = new List<IssueDetail>();
            List<IssueDetail> lowRiskIssuesToAdd = new List<IssueDetail>();

            // A null list is treated as having no issues, which leads to the "No issues detected"
            // paragraph.
            if (issueList != null)
            {
                foreach (var issue in issueList)
                {
                    // Buckets by score: above 70 is high, above 50 up to 70 is medium, and
                    // anything else is low. A score of 71 is high, 70 is medium and 50 is low.
                    if (issue.Score > 70)
                    {
                        // Issues with a mitigation reason are left out of every bucket, so they
                        // never reach a table.
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            highRiskIssuesToAdd.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            mediumRiskIssuesToAdd.Add(issue);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            lowRiskIssuesToAdd.Add(issue);
                        }
                    }
                }
            }

            // Each non-empty bucket gets a risk-level header table, then its issue table, with
            // spacing paragraphs around them; empty buckets produce nothing.
            if (highRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // Shown when the list is null, empty or fully mitigated.
            if (highRiskIssuesToAdd.Count + mediumRiskIssuesToAdd.Count + lowRiskIssuesToAdd.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justified, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        public void ManagementPlanOldScan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
        {
            // Same layout as ManagementPlanScan, plus a sentence naming the earlier assessment's
            // run date.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "This ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The earlier list is only checked for null here; whether an item appears crossed out
            // depends on the strikethrough of the current issue's own runs, which
            // ManagementPlanTable reads.
            if (oldIssueList != null)
            {
                var run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S9", "This Management Plan report reflects changes to the assessment done on "));
                // The date run is created with its own formatting flags so it stands out between
                // the two localized text runs.
                var run2 = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
                var run3 = OfficeWordAPIUtil.CreateRun("." + IL8NHelper._getstring(category, "S10", " Items that have been fixed or remediated are crossed out."));
                var para = new Paragraph();
                para.Add(run);
                para.Add(run2);
                para.Add(run3);
                doc.Body.Add(para);
            }

            List<IssueDetail> highRiskIssuesToAdd = new List<IssueDetail>();
            List<IssueDetail> mediumRiskIssuesToAdd = new List<IssueDetail>();
            List<IssueDetail> lowRiskIssuesToAdd = new List<IssueDetail>();

            // Same thresholds and mitigation filter as ManagementPlanScan: above 70 is high, above
            // 50 is medium, and everything else is low.
            if (issueList != null)
            {
                foreach (var issue in issueList)
                {
                    if (issue.Score > 70)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            highRiskIssuesToAdd.Add(issue);
                        }
                    }
                    else if (issue.Score > 50)
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            mediumRiskIssuesToAdd.Add(issue);
                        }
                    }
                    else
                    {
                        if (String.IsNullOrEmpty(issue.MitigationReason))
                        {
                            lowRiskIssuesToAdd.Add(issue);
                        }
                    }
                }
            }

            // The bucket tables are written in high, medium, low order, each preceded by its
            // risk-level header table.
            if (highRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, highRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (mediumRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, mediumRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (lowRiskIssuesToAdd.Count > 0)
            {
                var highTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, lowRiskIssuesToAdd);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // Shown when no unmitigated issue is left, even if the comparison sentence was already
            // written.
            if (highRiskIssuesToAdd.Count + mediumRiskIssuesToAdd.Count + lowRiskIssuesToAdd.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Justified, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Builds one four-column table (score, recommendation, severity, probability) with one row
        /// per unmitigated issue.
        /// </summary>
        private void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            // Sorting reorders the caller's list in place; after the reversal, rows run in the
            // opposite order to IssueDetailComparer.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            // Relative column widths, with the recommendation column taking the largest share.
            var widths = new int[] { 10, 60, 12, 20 };
            Table headerTable = OfficeWordAPIUtil.BasicTable();
            Paragraph[] headerTitles = new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Risk Score"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Recommendation"), HorizontalAlignmentType.Justified, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Severity"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Probability"), HorizontalAlignmentType.Center, true) };
            OfficeWordAPIUtil.CreateHeaderRow(headerTitles, widths, "Center", headerTable);

            foreach (var rec in issueList)
            {
                Paragraph[] row = new Paragraph[4];
                // The score cell is created before the mitigation check, but it is only used when
                // a row is added.
                row[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                var score = OfficeWordAPIUtil.CreateRun(rec.Score.ToString() ?? "", true);

                if (String.IsNullOrEmpty(rec.MitigationReason)) // mitigated risks get no row
                {
                    //Score
                    score = OfficeWordAPIUtil.ChangeRunFont(score, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    // The score is drawn 8 points above the default font size so it stands out in
                    // its cell.
                    row[0].Add(score);

                    //Recommendation
                    row[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified);
                    // A non-empty Cfr value is written in bold on its own line, above the
                    // recommendation.
                    if (!String.IsNullOrEmpty(rec.Cfr))
                    {
                        var cfr = OfficeWordAPIUtil.CreateRun(rec.Cfr ?? "", true);
                        var cfrBreak = OfficeWordAPIUtil.CreateRun("");
                        cfrBreak.Add(new Break());
                        row[1].Add(cfr);
                        row[1].Add(cfrBreak);
                    }

                    // Prebuilt recommendation runs take precedence; the plain Recommendation
                    // string is used only when there are none.
                    if (rec.RecommendationRuns != null && rec.RecommendationRuns.Count > 0)
                    {
                        foreach (Independentsoft.Office.Word.Run r in rec.RecommendationRuns)
                        {
                            row[1].Add(r);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(rec.Recommendation))
                            row[1].Add(OfficeWordAPIUtil.CreateRun(rec.Recommendation ?? ""));
                    }

                    // A double break separates the recommendation from the additional information;
                    // a single break ends each checkbox line.
                    var lineBreak = OfficeWordAPIUtil.CreateRun("");
                    lineBreak.Add(new Break());
                    lineBreak.Add(new Break());

                    var checkBoxBreak = OfficeWordAPIUtil.CreateRun("");
                    checkBoxBreak.Add(new Break());

                    // Additional Information For exceptions list
                    var i = 0;
                    // The runs are read in groups of three, and only the middle run of each group
                    // is written. For example, with runs a to f, runs b and e become checkbox
                    // lines, while a, c, d and f are skipped; i moves 0, 1, 2 and then resets to
                    // 0.
                    if (rec.AdditionalInformationRuns != null && rec.AdditionalInformationRuns.Count > 0)
                    {
                        row[1].Add(lineBreak);
                        // Created fresh for each issue, so duplicate text is suppressed only
                        // within one issue's additional information.
                        HashSet<string> runcontentset = new HashSet<string>();
                        foreach (var addInfoRun in rec.AdditionalInformationRuns)
                        {
                            var def = OfficeWordAPIUtil.ChangeRunFont(addInfoRun);
                            var space = OfficeWordAPIUtil.CreateRun("     ");
                            var space2 = OfficeWordAPIUtil.CreateRun("  ");
                            if (i == 1)
                            {
                                try
                                {
                                    // If the text was already seen, or the first content element
                                    // is missing or is not text, the run is skipped without
                                    // advancing i. The next run then takes the checkbox slot.
                                    var info = ((Independentsoft.Office.Word.Text)def.Content[0])?.Value;
                                    if (runcontentset.Contains(info))
                                        continue;
                                    else
                                        runcontentset.Add(info);
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                    continue;
                                }

                                // A run without strikethrough gets the box-with-check glyph, and a
                                // struck-through run gets the plain box. Both paths leave i at 2,
                                // so the next run is skipped.
                                if (addInfoRun.SingleStrikethrough == 0)
                                {
                                    var box = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    row[1].Add(space);
                                    row[1].Add(box);
                                    row[1].Add(space2);
                                    row[1].Add(def);
                                    row[1].Add(checkBoxBreak);
                                    i++;
                                    continue;
                                }
                                else
                                {
                                    var box = OfficeWordAPIUtil.BoxParagraph();
                                    row[1].Add(space);
                                    row[1].Add(box);
                                    row[1].Add(space2);
                                    row[1].Add(def);
                                    row[1].Add(checkBoxBreak);
                                }
                            }
                            else if (i == 2)
                            {
                                // Ends a group of three; the run at this position is not written,
                                // and counting starts over at the next run.
                                i = 0;
                                continue;
                            }
                            i++;
                        }
                    }
                    else
                    {
                        // Without additional information runs, the plain string is placed after
                        // the double break; if that string is also empty, only a single break
                        // closes the cell.
                        if (!String.IsNullOrEmpty(rec.AdditionalInformation))
                        {
                            row[1].Add(lineBreak);
                            row[1].Add(OfficeWordAPIUtil.CreateRun(rec.AdditionalInformation ?? ""));
                        }
                        else
                        {
                            row[1].Add(checkBoxBreak);
                        }
                    }

                    //Severity          
                    row[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    // Severity and probability use the same 70 and 50 thresholds as the buckets;
                    // for example, severity 60 shows the medium logo and probability 80 shows the
                    // high logo.
                    row[2].Add(GetDescription(rec.Severity));

                    //Probability
                    row[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    row[3].Add(GetDescription(rec.Probability));

                    // A row is added only for unmitigated issues, so a list made only of mitigated
                    // issues yields a table with just the header row.
                    OfficeWordAPIUtil.CreateRow(row, widths, headerTable, "", 1);
                }
            }

            doc.Body.Add(headerTable);
        }

        /// <summary>
        /// Maps a 0 to 100 style value to a risk-level logo run: above 70 is high, above 50 is
        /// medium, and anything else, including zero or negative values, is low.
        /// </summary>
        private Run GetDescription(int num)
        {
            var desc = new Run();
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

        // Generates the Network Management Plan section
        private void NetworkManagmentPlan(WordDocument doc, List<IssueDetail> networkOldSurveyIssues,
            List<IssueDetail> networkSurveyIssues, string rundate, int sectionNum)
        {
            // The bookmark goes in before the heading so the table of contents link lands on the
            // heading; the name must match the one used in TableOfContent.
            OfficeWordAPIUtil.AddBookmark("nmp", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum + " - " + IL8NHelper._getstring(category, "S5", "Network Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // A non-null previous list, which exists only when previous network data exists,
            // selects the comparison layout.
            if (networkOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, networkSurveyIssues, networkOldSurveyIssues, rundate);
            }
            else
            {
                ManagementPlanScan(doc, networkSurveyIssues);
            }

            return;
        }

        // Generates the Security Management Plan section
        private void SecurityManagmentPlan(WordDocument doc, List<IssueDetail> securityOldSurveyIssues,
             List<IssueDetail> securitySurveyIssues, string previousrundate, int sectionNum)
        {
            // Uses the "smp" bookmark, which TableOfContent links to when security data is
            // present.
            OfficeWordAPIUtil.AddBookmark("smp", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum + " - " + IL8NHelper._getstring(category, "S6", "Security Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The previous security list is non-null only when previous security data existed, and
            // that selects the comparison layout with the previous run date.
            if (securityOldSurveyIssues != null)
            {
                ManagementPlanOldScan(doc, securitySurveyIssues, securityOldSurveyIssues, previousrundate);
            }
            else
            {
                ManagementPlanScan(doc, securitySurveyIssues);
            }

            return;
        }

        // Generates the NIST Management Plan section
        private void NISTManagementPlan(WordDocument doc,  List<IssueDetail> previousNISTIssueDetail,
            List<IssueDetail> currentNISTIssueDetail, string rundate, int sectionNum)
        {
            // Uses the "nistmp" bookmark; this section is written only outside snapshot mode,
            // matching the table of contents entry.
            OfficeWordAPIUtil.AddBookmark("nistmp", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNum + " - " + IL8NHelper._getstring(category, "S7", "NIST CSF Risk Treatment Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The previous NIST list is non-null only when previous NIST data was found, and that
            // selects the comparison layout.
            if (previousNISTIssueDetail != null)
            {
                ManagementPlanOldScan(doc, currentNISTIssueDetail, previousNISTIssueDetail, rundate);
            }
            else
            {
                ManagementPlanScan(doc, currentNISTIssueDetail);
            }

            return;
        }
    }
}
