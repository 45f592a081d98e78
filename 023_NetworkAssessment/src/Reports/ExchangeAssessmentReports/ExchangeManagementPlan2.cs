/*
 * Builds a portrait Word report that opens with a cover page and then gives a management plan. The
 * plan places every issue that has no mitigation reason into a High, Medium or Low band by score,
 * and each band becomes its own table. GenerateAssessmentDocument sets the thread culture and
 * configures the static _reportStyle. It then gathers issues from the current assessment, from the
 * optional previous assessment and from any survey issues. It passes them to one of two
 * ManagementPlan overloads, which call ManagementPlanTable once for each non-empty band.
 * Exceptions are logged rather than thrown, and the caller's culture is restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Headers_and_Footers;
using Independentsoft.Office.Word.Notes;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Specialized;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;

    /// <summary>
    /// Stateless apart from the static _reportStyle; every member is static, so callers use the
    /// class without an instance.
    /// </summary>
    public class ExchangeManagementPlan2
    {
        /// <summary>
        /// Static, so each GenerateAssessmentDocument call replaces it, and its settings
        /// (orientation, padding, report name) belong to whichever call ran last.
        /// </summary>
        private static style.IReportStyle _reportStyle;
        private static string category = "Exchange Management Plan";

        /// <summary>
        /// Renders into a memory buffer and returns its contents. Generation errors are logged
        /// rather than thrown, so a failure before doc.Save returns an empty array instead of
        /// raising an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Exchange Management Plan", bool isBaseline = false)
        {
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, stream, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet, reportName, isBaseline);
            return stream.ToArray();
        }

        /// <summary>
        /// Writes the finished .docx to outStream. Nothing is written when any step before saving
        /// throws. oldData, oldSurveyIssues and oldIssueExceptionWorksheet may be null; when
        /// oldData is null the plan has no comparison note.
        /// </summary>
        public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Exchange Management Plan", bool isBaseline = false)
        {
            System.Globalization.CultureInfo currentCIintl = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;
            try
            {
                // An empty or null Culture falls back to en-US. An unrecognised culture name
                // throws, which the catch logs, and no document is saved. A null data throws here
                // as well.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                // These layout values are set on the shared style object before it builds headers,
                // page size and the cover table.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                // The section takes the shared margins and the style's portrait page size, to
                // match IsLandscape = false above.
                Independentsoft.Office.Word.Sections.PageMargins _margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = _margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Style definitions are assigned before headers and body content are added, so
                // later paragraphs can refer to named styles such as "Heading 1".
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Only the default name is localised through key S1. A caller-supplied name is
                // used exactly as given.
                if (reportName == "Exchange Management Plan")
                {
                    reportName = IL8NHelper._getstring(category, "S1", category);
                }

                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S2", "EXCHANGE ASSESSMENT"), reportStyle, theme, "");

                // ReportName is set just before AddCoverTable, which is the next call that takes
                // the style.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S4", "Exchange Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);

                // The page break separates the cover from the management plan content.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Stays null when there is no previous assessment. Both the baseline step and the
                // choice of overload depend on that null.
                List<IssueDetail> oldIssueAll = null;
                if (oldData != null)
                {
                    // The previous assessment's issues are computed with null for the prior-issue
                    // list, because there is nothing older to compare them with.
                    oldIssueAll = ExchangeIssueUtil.GetIssueDetails(oldData, oldIssueExceptionWorksheet, null, reportParameterCollection);
                    if (oldSurveyIssues != null)
                    {
                        oldIssueAll.AddRange(oldSurveyIssues);
                    }
                }

                // Current issues receive oldIssueAll, which is null when there is no previous
                // data. Survey issues are then appended unchanged.
                List<IssueDetail> issueAll = ExchangeIssueUtil.GetIssueDetails(data, issueExceptionWorksheet, oldIssueAll, reportParameterCollection);
                if (surveyIssues != null)
                {
                    issueAll.AddRange(surveyIssues);
                }

                // The baseline adjustment runs only when the caller requested a baseline and
                // previous issues exist; otherwise isBaseline has no effect.
                if (isBaseline && oldIssueAll != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueAll, oldIssueAll);
                }

                // Previous data selects the overload that adds the "changes since" note with the
                // earlier run date. Without it, the simpler overload is used, and it requires
                // every issue to be an ExchangeIssueDetail.
                if (oldData != null)
                {
                    ManagementPlan(doc, issueAll, oldIssueAll, oldData.runDate);
                }
                else
                {
                    ManagementPlan(doc, issueAll);
                }


                // Reached only if every step above succeeded. The document is written in a single
                // call at the end.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers get no signal except the
                // missing output.
                ReportLogger.Log("Error generating report: " + ex);
            }
            // Sits outside the try block, so the culture is restored after both a successful run
            // and a logged failure.
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCIintl;
        }


        /// <summary>
        /// Gets image for description
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private static Run GetDescription(int number)
        {
            // Maps a 0–100 style value to a risk icon, using the same thresholds as the banding in
            // ManagementPlan. For example, 71 gives High, 70 and 51 give Medium, and 50 or
            // anything lower (zero or negative included) gives Low. The initial empty Run is
            // always replaced.
            Run image = new Run();
            if (number > 70)
            {
                image = OfficeWordAPIUtil.RiskLevelLogo_High();
            }
            else if (number > 50)
            {
                image = OfficeWordAPIUtil.RiskLevelLogo_Medium();
            }
            else
            {
                image = OfficeWordAPIUtil.RiskLevelLogo_Low();
            }
            return image;
        }
        /// <summary>
        /// Creates the TABLE for management plan
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="issueList"></param>
        private static void ManagementPlanTable(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList)
        {
            //Sort the list and reverse the order.
            issueList.Sort(new IssueDetailComparer());
            // The comparer sort followed by Reverse puts rows in the opposite of the comparer's
            // order. The sort changes the list passed in, in place.
            issueList.Reverse();
            // Widths for the four columns (score, recommendation, severity, probability), which
            // add up to 100.
            int[] columnsize = { 17, 50, 15, 18 };
            //Header row
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Independentsoft.Office.Word.Paragraph[] headerText = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", " Risk Score"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Recommendation"), HorizontalAlignmentType.Left, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Severity"), HorizontalAlignmentType.Center, true, false, false), OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Probability"), HorizontalAlignmentType.Center, true, false, false) };
            // The header row is added first, so data rows follow it in the same table.
            ReportModernUtil.CreateHeaderRowReportModernization(headerText, columnsize, "Center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            // Each element is cast to ExchangeIssueDetail, so an element of any other IssueDetail
            // type throws InvalidCastException here.
            foreach (ExchangeIssueDetail issue in issueList)
            {
                Independentsoft.Office.Word.Paragraph[] rowText = new Independentsoft.Office.Word.Paragraph[4];
                rowText[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                Run riskScoreRun = OfficeWordAPIUtil.CreateRun(issue.Score.ToString(), true, false, false);
                // An issue with a mitigation reason gets no row at all. The lists built by
                // ManagementPlan already exclude such issues, so this check always passes for
                // them.
                if (String.IsNullOrEmpty(issue.MitigationReason))
                {
                    // The score is shown bold and 8 points above the default size so that it
                    // stands out in the first column.
                    riskScoreRun = OfficeWordAPIUtil.ChangeRunFont(riskScoreRun, OfficeWordAPIUtil.DefaultFontSize + 8, true);
                    rowText[0].Add(riskScoreRun);

                    rowText[1] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                    // When present, the Cfr text appears bold at the top of the recommendation
                    // cell, followed by its own line break.
                    if (!String.IsNullOrEmpty(issue.Cfr))
                    {
                        Run cfrRun = OfficeWordAPIUtil.CreateRun(issue.Cfr, true, false, false);
                        Run newLineRunCfr = new Run();
                        newLineRunCfr.Add(new Independentsoft.Office.Word.Break());
                        rowText[1].Add(cfrRun);
                        rowText[1].Add(newLineRunCfr);
                    }

                    // Pre-built recommendation runs take priority. The plain Recommendation string
                    // is used only when there are no runs.
                    if (issue.RecommendationRuns != null && issue.RecommendationRuns.Count > 0)
                    {
                        foreach (Run run in issue.RecommendationRuns)
                        {
                            rowText[1].Add(run);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(issue.Recommendation))
                        {
                            rowText[1].Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation, false, false, false));
                        }
                    }

                    //Add some space
                    Run newLineRun = new Run();
                    newLineRun.Add(new Independentsoft.Office.Word.Break());
                    newLineRun.Add(new Independentsoft.Office.Word.Break());
                    Run newLineRunInner = new Run();
                    newLineRunInner.Add(new Independentsoft.Office.Word.Break());

                    // cnt cycles 0, 1, 2 over the runs, and only the run seen when cnt is 1 is
                    // rendered. For example, with five runs, only indices 1 and 4 appear, and
                    // indices 0, 2 and 3 are skipped.
                    int cnt = 0;
                    if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
                    {
                        rowText[1].Add(newLineRun);
                        foreach (Run run in issue.AdditionalInformationRuns)
                        {
                            Run run1 = OfficeWordAPIUtil.ChangeRunFont(run);
                            // The five leading spaces indent the box, and the two spaces separate
                            // it from the item text.
                            Run spaceRun1 = OfficeWordAPIUtil.CreateRun("     ", false, false, false);
                            Run spaceRun2 = OfficeWordAPIUtil.CreateRun("  ", false, false, false);
                            if (cnt == 1)
                            {
                                // The original run's strikethrough is checked, not the copy with
                                // the changed font. The default value draws a box with a check
                                // mark, and any other value draws an empty box. Both branches
                                // leave cnt at 2.
                                if (run.SingleStrikethrough == default(ExtendedBoolean))
                                {
                                    Run boxRun2 = OfficeWordAPIUtil.BoxWithCheckParagraph();
                                    rowText[1].Add(spaceRun1);
                                    rowText[1].Add(boxRun2);
                                    rowText[1].Add(spaceRun2);
                                    rowText[1].Add(run1);
                                    rowText[1].Add(newLineRunInner);
                                    cnt++;
                                    continue;
                                }
                                else
                                {
                                    Run boxRun = OfficeWordAPIUtil.BoxParagraph();
                                    rowText[1].Add(spaceRun1);
                                    rowText[1].Add(boxRun);
                                    rowText[1].Add(spaceRun2);
                                    rowText[1].Add(run1);
                                    rowText[1].Add(newLineRunInner);
                                }
                            }
                            else if (cnt == 2)
                            {
                                // The third run of each group is dropped and the cycle restarts,
                                // so the next run is skipped again.
                                cnt = 0;
                                continue;
                            }
                            cnt++;
                        }
                    }
                    else
                    {
                        // The fallback string is placed after the double break. If there is no
                        // additional information at all, the cell ends with a single break.
                        if (!String.IsNullOrEmpty(issue.AdditionalInformation))
                        {
                            rowText[1].Add(newLineRun);
                            rowText[1].Add(OfficeWordAPIUtil.CreateRun(issue.AdditionalInformation, false, false, false));
                        }
                        else
                        {
                            rowText[1].Add(newLineRunInner);
                        }
                    }

                    rowText[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    // Severity and probability reuse GetDescription, so they share the score's 70
                    // and 50 thresholds.
                    rowText[2].Add(GetDescription(issue.Severity));

                    rowText[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    rowText[3].Add(GetDescription(issue.Probability));
                    ReportModernUtil.CreateRowReportModernization(rowText, columnsize, table, "", 1);
                }
            }
            // The table is appended to the document only after all its rows have been built.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Creates management plan
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="issueList"></param>
        public static void ManagementPlan(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, string oldAdRunDate)
        {
            // Used when a previous assessment exists. It writes the heading and intro, adds a note
            // naming the earlier run date, and then creates the banded tables. Elements are
            // handled as IssueDetail here, but ManagementPlanTable still casts each one to
            // ExchangeIssueDetail.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "The Management Plan is a special presentation of Issues and Risk by their criticality.  The Management Plan provides guidance for which issues to address by priority.  Fixing lower issues will not affect the overall risk score, but will affect the overall issue score.  Overall risk is mitigated by fixing issues with higher risk scores first."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The comparison note appears only when a previous issue list was supplied. It joins
            // three runs into one paragraph, with the date run between the two localised texts.
            if (oldIssueList != null)
            {
                Run blueRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S23", "This plan reflects changes from the Management Plan from the assessment on "), false, false, false);
                Run colorRun = OfficeWordAPIUtil.CreateRun(oldAdRunDate, false, false, true);
                Run anotherColorRun = OfficeWordAPIUtil.CreateRun(". " + IL8NHelper._getstring(category, "S24", "Items that have been addressed are crossed out."), false, false, false);
                Paragraph changePara = new Paragraph();
                changePara.Add(blueRun);
                changePara.Add(colorRun);
                changePara.Add(anotherColorRun);
                doc.Body.Add(changePara);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Every issue goes into exactly one band by score, but an issue with a mitigation
            // reason is left out of all three.
            List<IssueDetail> high = new List<IssueDetail>();
            List<IssueDetail> medium = new List<IssueDetail>();
            List<IssueDetail> low = new List<IssueDetail>();

            foreach (IssueDetail issue in issueList)
            {
                // For example, a score of 71 goes to High, 70 and 51 go to Medium, and 50 or lower
                // (zero or negative included) goes to Low.
                if (issue.Score > 70)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium.Add(issue);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low.Add(issue);
                    }
                }

            }

            // A band with no issues produces no header and no table. Bands always appear in the
            // order High, Medium, Low.
            if (high.Count > 0)
            {

                Table headersHigh = OfficeWordAPIUtil.RiskTableHeaders("High");
                doc.Body.Add(headersHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, high);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (medium.Count > 0)
            {
                Table headersMedium = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                doc.Body.Add(headersMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, medium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (low.Count > 0)
            {
                Table headersLow = OfficeWordAPIUtil.RiskTableHeaders("Low");
                doc.Body.Add(headersLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, low);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // This message appears when the list is empty and also when every issue has a
            // mitigation reason. It is taken from the "Asset Detail" category rather than this
            // class's category.
            if ((high.Count + medium.Count + low.Count) == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Used when there is no previous assessment, so it adds no comparison note. The foreach
        /// casts every element to ExchangeIssueDetail, and an element of another type throws there.
        /// </summary>
        public static void ManagementPlan(Independentsoft.Office.Word.WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Management Plan"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Key S14 carries the same default text as S22 in the other overload, so the two can
            // be translated separately.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Management Plan is a special presentation of Issues and Risk by their criticality.  The Management Plan provides guidance for which issues to address by priority.  Fixing lower issues will not affect the overall risk score, but will affect the overall issue score.  Overall risk is mitigated by fixing issues with higher risk scores first."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<ExchangeIssueDetail> high = new List<ExchangeIssueDetail>();
            List<ExchangeIssueDetail> medium = new List<ExchangeIssueDetail>();
            List<ExchangeIssueDetail> low = new List<ExchangeIssueDetail>();

            foreach (ExchangeIssueDetail issue in issueList)
            {
                if (issue.Score > 70)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        high.Add(issue);
                    }
                }
                else if (issue.Score > 50)
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        medium.Add(issue);
                    }
                }
                else
                {
                    if (String.IsNullOrEmpty(issue.MitigationReason))
                    {
                        low.Add(issue);
                    }
                }

            }

            if (high.Count > 0)
            {
                Table headersHigh = OfficeWordAPIUtil.RiskTableHeaders("High");
                doc.Body.Add(headersHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Cast and ToList create a new IssueDetail list, so the in-place sort in
                // ManagementPlanTable changes that copy and leaves the band list as it was.
                ManagementPlanTable(doc, (List<IssueDetail>)high.Cast<IssueDetail>().ToList());
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (medium.Count > 0)
            {
                Table headersMedium = OfficeWordAPIUtil.RiskTableHeaders("Medium");
                doc.Body.Add(headersMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, (List<IssueDetail>)medium.Cast<IssueDetail>().ToList());
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (low.Count > 0)
            {
                Table headersLow = OfficeWordAPIUtil.RiskTableHeaders("Low");
                doc.Body.Add(headersLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(doc, (List<IssueDetail>)low.Cast<IssueDetail>().ToList());
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // This mirrors the other overload: an empty list, or one in which every issue is
            // mitigated, produces the "No issues detected" line.
            if ((high.Count + medium.Count + low.Count) == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Asset Detail", "S165", "No issues detected") + ".", HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }
    }
}
