/*
 * Builds the Network Management Plan Word report and returns it as a byte array.
 * GenerateAssessmentDocumentBytes writes into an in-memory stream: when no assessment data is
 * given it produces a one-paragraph apology document, otherwise the full report. The full path
 * sets the thread culture and page setup, adds headers and a cover page, then collects issues for
 * the current and the optional previous assessment. ManagementPlan sorts the issues that have no
 * mitigation reason into high (score above 70), medium (above 50) and low groups, and
 * ManagementPlanTable renders each group. Both generate methods store the caller's style in the
 * static _reportStyle and restore the thread culture before returning.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Pictures;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public class NetworkManagementPlan2
    {
        /// <summary>
        /// Static and overwritten by each generate method before use, so it always holds the style
        /// passed to the most recent call; the later property writes and header calls go through
        /// this reference.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Category key for the IL8NHelper lookups in this class; the third argument of each lookup
        /// is the default English text.
        /// </summary>
        private static String category = "Network Management Plan";
        /// <summary>
        /// Chooses between the apology and the full report on data alone; the old-assessment
        /// arguments may be null, in which case no comparison is made.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, List<IssueDetail> surveyIssues, NetworkAssessment.Survey.Model.Survey issueExceptionSurvey, AssessmentData oldData, List<IssueDetail> oldSurveyIssues, NetworkAssessment.Survey.Model.Survey oldIssueExceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string reportName = "Network Management Plan", bool isBaseline = false)
        {
            // Neither generate method rethrows, so if generation fails before Save the array
            // returned below can be empty.
            MemoryStream outStream = new MemoryStream();
            if (data == null) { GenerateApologyDocument(theme, reportStyle, outStream); }
            else { GenerateAssessmentDocument(theme, reportStyle, outStream, data, surveyIssues, issueExceptionSurvey, oldData, oldSurveyIssues, oldIssueExceptionSurvey, savedServices, reportParameterCollection, reportName, isBaseline); }
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes a portrait document holding a single justified paragraph, used when there is no
        /// assessment data to report on.
        /// </summary>
        public static void GenerateApologyDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream)
        {
            // Saved so the culture can be put back after the document is written.
            CultureInfo tmpCultureInfo = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // Fixed to en-US because there is no assessment data to supply a culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Create Word document
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S1", "This report is only available with newer scan files."), HorizontalAlignmentType.Justify);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is only printed; execution continues to the culture restore below,
                // and nothing may have been written to the stream.
                Console.WriteLine(ex.Message);
            }
            // Reached on both success and failure, because the catch above handles every Exception
            // and does not rethrow.
            Thread.CurrentThread.CurrentCulture = tmpCultureInfo;
        }

        /// <summary>
        /// Order matters: run dates and the service list are set up first, then culture, page
        /// setup, headers, cover page and page break, and only then the issue lists and plan tables
        /// before the single Save.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, List<IssueDetail> surveyIssues, NetworkAssessment.Survey.Model.Survey issueExceptionSurvey, AssessmentData oldData, List<IssueDetail> oldSurveyIssues, NetworkAssessment.Survey.Model.Survey oldIssueExceptionSurvey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, string reportName = "Network Management Plan", bool isBaseline = false)
        {
            CultureInfo tmpCultureInfo = Thread.CurrentThread.CurrentCulture;
            // These three calls sit outside the try block, so an exception here reaches the caller
            // instead of being printed, and the thread culture has not yet been changed.
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            _reportStyle = reportStyle;
            data.BuildDetectByServiceList(savedServices);
            try
            {
                // Uses the assessment's own culture when it has one and en-US otherwise; an
                // unrecognised culture name throws inside the try, so nothing is saved and an
                // empty stream results.
                if (string.IsNullOrEmpty(data.culture)) { Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US"); } else { Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture); }
                
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil doc2 = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Create Word document
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = sec;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Only the default English name is replaced by its localized form; any other
                // report name is used as given.
                if (reportName == "Network Management Plan")
                {
                    reportName = IL8NHelper._getstring(category, "S2", "Network Management Plan");
                }
                // ReportName is given two entries, the localized assessment title and the report
                // name, before AddCoverTable adds the cover table.
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, "", reportStyle, theme, "");
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S4", "Network Assessment"), reportName };
                _reportStyle.AddCoverTable(doc);
                // Ends the cover page so the plan starts on a new page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                List<IssueDetail> issueList;
                List<IssueDetail> oldIssueList = null;

                // The previous issue list must be built first because it is passed into the
                // current issue query below as its comparison list.
                if (oldData != null)
                {
                    oldIssueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData, oldIssueExceptionSurvey, null, savedServices, reportParameterCollection);
                    // Survey issues are appended after the query, so they join the list alongside
                    // the issues the query returns.
                    if (oldSurveyIssues != null) { oldIssueList.AddRange(oldSurveyIssues); }
                }
                issueList = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionSurvey, oldIssueList, savedServices, reportParameterCollection);
                if (surveyIssues != null) { issueList.AddRange(surveyIssues); }
                // The baseline adjustment needs both lists, so it is skipped when there is no
                // previous assessment.
                if (isBaseline && oldIssueList != null) { IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList); }

                // The previous run date is passed only in the comparison case, where it appears in
                // the change notice.
                if (oldData != null) { ManagementPlan(doc, issueList, oldIssueList, oldData.runDate); }
                else { ManagementPlan(doc, issueList); }
                doc.Save(outStream);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            Thread.CurrentThread.CurrentCulture = tmpCultureInfo;
        }

        /// <summary>
        /// Picks the risk icon for a 0–100 style value: above 70 is high, 51 to 70 medium, anything
        /// else low; for example 71 gives high, 70 medium and 50 low.
        /// </summary>
        private static Run GetDescription(int num)
        {
            Run desc = new Run();
            if (num > 70) { desc = OfficeWordAPIUtil.RiskLevelLogo_High(); }
            else if (num > 50) { desc = OfficeWordAPIUtil.RiskLevelLogo_Medium(); }
            else { desc = OfficeWordAPIUtil.RiskLevelLogo_Low(); }
            return desc;
        }

        /// <summary>
        /// Adds one table of issues to the document body; the list is sorted and reversed in place,
        /// so the caller's list order changes.
        /// </summary>
        private static void ManagementPlanTable(WordDocument doc, List<IssueDetail> issueList)
        {
            issueList.Sort(new IssueDetailComparer());
            // Reverses whatever order IssueDetailComparer produces, turning an ascending sort into
            // a descending one.
            issueList.Reverse();
            // Percent-style widths for the score, recommendation, severity and probability
            // columns; they sum to 100.
            int[] ColumnWidths = { 17, 50, 15, 18 };
            Table clientIssuesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            Paragraph[] headers = new Paragraph[] { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Risk Score"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Justify, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headers, ColumnWidths, "Center", clientIssuesTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (IssueDetail detail in issueList)
            {
                Paragraph[] rows = new Paragraph[4];
                rows[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                Run scoreRun = OfficeWordAPIUtil.CreateRun(detail.Score.ToString() ?? "", true);
                // Only issues without a mitigation reason get a row; the lists ManagementPlan
                // passes in are already filtered this way.
                if (String.IsNullOrEmpty(detail.MitigationReason))
                {
                    // The score is shown bold at eight points above the default size.
                    scoreRun = OfficeWordAPIUtil.ChangeRunFont(scoreRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    rows[0].Add(scoreRun);
                    rows[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify);
                    // A non-empty Cfr value becomes a bold title followed by a line break ahead of
                    // the recommendation text.
                    if (!String.IsNullOrEmpty(detail.Cfr))
                    {
                        Run cfrTitle = OfficeWordAPIUtil.CreateRun(detail.Cfr, true);
                        Run extraLine = OfficeWordAPIUtil.CreateRun("");
                        extraLine.Add(new Break());
                        rows[1].Add(cfrTitle);
                        rows[1].Add(extraLine);
                    }

                    // Formatted recommendation runs take precedence; the plain Recommendation
                    // string is used only when there are none.
                    if (detail.RecommendationRuns != null && detail.RecommendationRuns.Count > 0)
                    {
                        foreach (Run rec in detail.RecommendationRuns)
                            rows[1].Add(rec);
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(detail.Recommendation))
                            rows[1].Add(OfficeWordAPIUtil.CreateRun(detail.Recommendation));
                    }

                    // Two breaks separate the recommendation from the additional information; the
                    // single-break run below ends each checklist line or an empty section.
                    Run extraLine2 = OfficeWordAPIUtil.CreateRun("");
                    extraLine2.Add(new Break());
                    extraLine2.Add(new Break());

                    Run extraLine3 = OfficeWordAPIUtil.CreateRun("");
                    extraLine3.Add(new Break());

                    // count cycles 0, 1, 2, so only every third run starting at the second is
                    // shown: with five runs, those at positions 1 and 4 appear and positions 0, 2
                    // and 3 are skipped.
                    int count = 0;
                    if (detail.AdditionalInformationRuns != null && detail.AdditionalInformationRuns.Count > 0)
                    {
                        rows[1].Add(extraLine2);
                        foreach (Run additionalInfo in detail.AdditionalInformationRuns)
                        {
                            Run addInfoText = OfficeWordAPIUtil.ChangeRunFont(additionalInfo);
                            Run space1 = OfficeWordAPIUtil.CreateRun("     ");
                            Run space2 = OfficeWordAPIUtil.CreateRun("  ");
                            // Both inner branches leave count at 2: the first by incrementing
                            // before continue, the second by falling through to the increment
                            // after the if.
                            if (count == 1)
                            {
                                // A run whose SingleStrikethrough is False gets a checked box; any
                                // other value, including True, gets an empty box.
                                if (additionalInfo.SingleStrikethrough == Independentsoft.Office.ExtendedBoolean.False)
                                {
                                    Run checkBox = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    rows[1].Add(space1);
                                    rows[1].Add(checkBox);
                                    rows[1].Add(space2);
                                    rows[1].Add(addInfoText);
                                    rows[1].Add(extraLine3);
                                    count++;
                                    continue;
                                }
                                else
                                {
                                    Run checkBox = OfficeWordAPIUtil.BoxParagraph();
                                    rows[1].Add(space1);
                                    rows[1].Add(checkBox);
                                    rows[1].Add(space2);
                                    rows[1].Add(addInfoText);
                                    rows[1].Add(extraLine3);
                                }
                            }
                            else
                            if (count == 2)
                            {
                                // Resets the cycle and skips this run, so it is never added to the
                                // cell.
                                count = 0;
                                continue;
                            }
                            count++;
                        }
                    }
                    else
                    {
                        // Without formatted runs, the plain AdditionalInformation text follows two
                        // breaks; when that is empty too, only one break ends the cell.
                        if (!String.IsNullOrEmpty(detail.AdditionalInformation))
                        {
                            rows[1].Add(extraLine2);
                            rows[1].Add(OfficeWordAPIUtil.CreateRun(detail.AdditionalInformation));
                        }
                        else
                        {
                            rows[1].Add(extraLine3);
                        }
                    }

                    rows[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    // Severity and probability share GetDescription's thresholds, so each shows a
                    // high, medium or low icon.
                    rows[2].Add(GetDescription(detail.Severity));
                    rows[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                    rows[3].Add(GetDescription(detail.Probability));
                    // The final argument is passed through to the row builder unchanged.
                    ReportModernUtil.CreateRowReportModernization(rows, ColumnWidths, clientIssuesTable, "", 1);
                }
            }
            // The table is added to the body only after all rows are built, so it follows the
            // heading table the caller added just before.
            doc.Body.Add(clientIssuesTable);
        }
        /// <summary>
        /// Comparison form of the plan: adds a note naming the previous assessment's date, then the
        /// same risk groups as the overload below; the old list is only checked for null here.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, DateTime oldAdRunDate)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S13","Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S14","The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            
            if (oldIssueList != null)
            {
                Run oldAdRunDateText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "This Management Plan report reflects changes to the assessment done on"));
                // ToShortDateString uses the thread culture, which the caller set from the
                // assessment before this call.
                Run oldAdRunDateTime = OfficeWordAPIUtil.CreateRun(oldAdRunDate.ToShortDateString() + ".", false, false, true);
                Run crossoutText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22", "Items that have been fixed or remediated are crossed out."));
                Paragraph buildKey = new Paragraph();
                buildKey.Add(oldAdRunDateText);
                buildKey.Add(oldAdRunDateTime);
                buildKey.Add(crossoutText);
                doc.Body.Add(buildKey);
            }

            // Issues are grouped by the same thresholds GetDescription uses: above 70, above 50,
            // and everything else.
            List<IssueDetail> highIssues = new List<IssueDetail>();
            List<IssueDetail> mediumIssues = new List<IssueDetail>();
            List<IssueDetail> lowIssues = new List<IssueDetail>();
            foreach(IssueDetail i in issueList)
            {
                // An issue with a mitigation reason is placed in no group at all, whatever its
                // score.
                if (i.Score > 70) { if (String.IsNullOrEmpty(i.MitigationReason)) { highIssues.Add(i); } }
                else if (i.Score > 50) { if (String.IsNullOrEmpty(i.MitigationReason)) { mediumIssues.Add(i); } }
                else { if (String.IsNullOrEmpty(i.MitigationReason)) { lowIssues.Add(i); } }

            }

            // Each non-empty group gets an empty paragraph, its RiskTableHeaders banner table, a
            // spacer, its issue table and another spacer; empty groups add nothing.
            if (highIssues.Count > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, highIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }
            if (mediumIssues.Count > 0)
            {
                Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(mediumTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, mediumIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }
            if (lowIssues.Count > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, lowIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }

            // Reached when the list is empty or every issue has a mitigation reason; the text
            // comes from the Asset Detail category, not this class's category.
            if (highIssues.Count + mediumIssues.Count + lowIssues.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected")+".", HorizontalAlignmentType.Justify, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    
        /// <summary>
        /// Plan without a previous assessment: no change notice and no blank paragraph after the
        /// introduction, otherwise the same grouping and tables as the comparison form.
        /// </summary>
        public static void ManagementPlan(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S13","Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S14","The Management Plan ranks individual issues based upon their potential risk to the network while providing guidance on which issues to address by priority. Fixing issues with lower Risk Scores will not lower the Overall Risk Score but will reduce the global Issue Score. To mitigate global risk and improve the health of the network, address issues with higher Risk Scores first."), HorizontalAlignmentType.Justify);

            List<IssueDetail> highIssues = new List<IssueDetail>();
            List<IssueDetail> mediumIssues = new List<IssueDetail>();
            List<IssueDetail> lowIssues = new List<IssueDetail>();
            foreach (IssueDetail i in issueList)
            {
                // Same thresholds and mitigation filter as the comparison form, so both forms put
                // a given issue in the same group.
                if (i.Score > 70) { if (String.IsNullOrEmpty(i.MitigationReason)) { highIssues.Add(i); } }
                else if (i.Score > 50) { if (String.IsNullOrEmpty(i.MitigationReason)) { mediumIssues.Add(i); } }
                else { if (String.IsNullOrEmpty(i.MitigationReason)) { lowIssues.Add(i); } }
            }

            if (highIssues.Count > 0)
            {
                Table highTable = OfficeWordAPIUtil.RiskTableHeaders("High");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(highTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, highIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }
            if (mediumIssues.Count > 0)
            {
                Table mediumTable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(mediumTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, mediumIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }
            if (lowIssues.Count > 0)
            {
                Table lowTable = OfficeWordAPIUtil.RiskTableHeaders("Low");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(lowTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
                ManagementPlanTable(doc, lowIssues);
                OfficeWordAPIUtil.AddEmptyParagraph(doc,1);
            }

            // With nothing to list, a single "No issues detected." paragraph, padded by empty
            // paragraphs, stands in for the tables.
            if (highIssues.Count + mediumIssues.Count + lowIssues.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected")+".", HorizontalAlignmentType.Justify, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
