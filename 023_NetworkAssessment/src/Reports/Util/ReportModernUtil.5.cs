/*
 * Adds the issue legend to a Word report as one two-column table per issue when report
 * modernization is on; otherwise it passes the whole job to ChartsAndGraphs.IssueGraphLegendTable.
 * Group key 1 is treated as maintenance and shows only index 0 of each issue's sums. Every other
 * group compares index 0, labelled Current, with index 1, labelled Previous, across sums,
 * multipliers and exception strings. Two passes run over all groups: the first draws scored
 * maintenance issues and security or compliance issues that carry an exception marker, and the
 * second draws the rest with struck-through text. A single rowCount, shared across groups and
 * passes, picks each table's colour from the BuildColorMapping palette, and reused two-slot
 * paragraph buffers feed each row to the ReportModernUtil row helpers before the table is appended
 * to doc.Body.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Linq;
using ExtendedBoolean = Independentsoft.Office.ExtendedBoolean;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Changes doc in place and returns nothing; the keys of dataSet set the group order. Every
        /// IssueObj needs at least one issueSum element. Issues outside key 1 need at least two
        /// elements in issueSum and issueMultiplier, because ElementAt throws
        /// ArgumentOutOfRangeException past the end of a list. is3D and chartSettings reach only
        /// BuildColorMapping, or the legacy method in the else branch.
        /// </summary>
        public static void IssueGraphLegendTableReportModernization(SortedDictionary<int, List<IssueObj>> dataSet, Independentsoft.Office.Word.WordDocument doc, bool is3D, ChartSettings chartSettings)
        {
            // With the flag off, nothing below runs: no widths, palettes or counters are computed,
            // and the else branch at the bottom receives the same four arguments.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Placeholder only: every drawn issue replaces tbl with a fresh table from
                // BasicTableReportModernization before adding rows, so this instance never reaches
                // doc.Body.
                Independentsoft.Office.Word.Tables.Table tbl = new Independentsoft.Office.Word.Tables.Table();

                // Index into the palette from BuildColorMapping. It starts at 0 once and is never
                // reset, so it keeps counting across groups and across both passes. It advances
                // after each non-zero maintenance issue and each issue in the three marked
                // security branches of the first pass, and after each second-pass maintenance
                // issue whose percent is not 0.0.
                int rowCount = 0;

                // Overall totals from GetTotalIssueScore. Element 0 is the denominator for every
                // share built from issueSum[0], and element 1 for shares built from issueSum[1],
                // so the list needs two elements once any non-maintenance issue is handled.
                List<int> totalIssueScore = ChartsAndGraphs.GetTotalIssueScore(dataSet);

                // Relative widths of the two columns passed to every row helper. The narrow left
                // column holds the big score number, an arrow or an empty spacer, and the right
                // column holds the labelled text. The pair is widened below when scores have more
                // digits.
                int[] defaultTableWidthProportions = { 14, 87 };

                // Largest issueSum[0] over every issue in every group, maintenance or not; it
                // serves only to choose the column widths.
                int maxNumber = 0;

                //loop to get best score width proportion
                foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
                {
                    List<IssueObj> issues = new List<IssueObj>();
                    issues = ChartsAndGraphs.OrderData(entry.Value);
                    foreach (IssueObj issue in issues)
                    {
                        // Only the current sum at index 0 is measured, since that is the number
                        // the headers print; issueSum must have that element or ElementAt throws.
                        int issueSum = issue.issueSum.ElementAt(0);
                        if (issueSum > maxNumber)
                        {
                            maxNumber = issueSum;
                        }
                    }
                }

                // The four checks are not exclusive: each later match overwrites the earlier one,
                // so the highest threshold reached wins. For example, a maxNumber of 2,500,000
                // passes the 100,000 and 1,000,000 checks and ends at 19/81. A maxNumber of 99,999
                // keeps the default 14/87.
                if (maxNumber >= 100000)
                {
                    defaultTableWidthProportions = new int[] { 16, 84 };
                }
                if (maxNumber >= 1000000)
                {
                    defaultTableWidthProportions = new int[] { 19, 81 };
                }
                if (maxNumber >= 10000000)
                {
                    defaultTableWidthProportions = new int[] { 22, 78 };
                }
                if (maxNumber >= 100000000)
                {
                    defaultTableWidthProportions = new int[] { 25, 75 };
                }

                // Two-slot row buffers shared by all issues: slot 0 feeds the left column and slot
                // 1 the right. Each row sets both slots just before calling a row helper, so the
                // contents of one issue do not leak into the next.
                Paragraph[] ScoreParagraphs = new Paragraph[2];
                Paragraph[] CurrentScoreParagraphs = new Paragraph[2];
                Paragraph[] PreviousScoreParagraphs = new Paragraph[2];
                Paragraph[] IssueParagraphs = new Paragraph[2];
                Paragraph[] RecommendationParagraphs = new Paragraph[2];
                Paragraph[] ExemptionParagraphs = new Paragraph[2];
                Paragraph[] CFRParagraphs = new Paragraph[2];


                // First pass. It draws maintenance issues with a non-zero current sum, and
                // security or compliance issues whose exception elements contain at least one of
                // the two marker strings. The second pass below draws the remaining issues, so
                // every first-pass table of every group comes before any second-pass table.
                foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
                {
                    // Key 1 is the maintenance group: only index 0 values appear, with no previous
                    // score, arrow or exception rows.
                    if (entry.Key == 1) //maintenance
                    {
                        List<IssueObj> issues = new List<IssueObj>();
                        issues = ChartsAndGraphs.OrderData(entry.Value);
                        // Reverses whatever order OrderData returns. The second pass orders and
                        // reverses the same way, so issues keep one relative order in both passes.
                        issues.Reverse();
                        foreach (IssueObj issue in issues)
                        {
                            int IssueSum = issue.issueSum.ElementAt(0);
                            // Zero-sum issues are left for the second pass. The continue also
                            // skips rowCount++ at the end of the loop body, so palette slots go
                            // only to drawn issues.
                            if (IssueSum == 0)
                            {
                                continue;
                            }
                            else
                            {
                                // Each issue gets its own table, so the legend is a series of
                                // separate tables rather than one table with many rows.
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);
                                // The palette is rebuilt for every issue from the group's issue
                                // count and indexed by rowCount. Example: a group whose ordered
                                // sums are 40, 0 and 25 uses colors[0] for 40 and colors[1] for
                                // 25, because the zero issue did not advance rowCount.
                                List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Color cellColor = new Color(colors.ElementAt(rowCount));
                                byte R, G, B;
                                byte A;
                                R = colors.ElementAt(rowCount).R;
                                G = colors.ElementAt(rowCount).G;
                                B = colors.ElementAt(rowCount).B;
                                A = (byte)(chartSettings.colorAlphaValue);
                                System.Drawing.Color currentColor = System.Drawing.Color.FromArgb(A, R, G, B);
                                string argb = currentColor.Name;

                                // Share of the overall current total taken by this issue. It is
                                // printed with double.ToString, so its decimal separator follows
                                // the current culture.
                                double percent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));

                                // Header row: the sum sits right-aligned in the left cell, tinted
                                // with the issue's palette colour, beside the title and its
                                // per-item score. With the default strings, a title of Patch level
                                // and an issueScore of 5 read Patch level (5pts each).
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, IssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                OfficeWordAPIUtil.SetParagraphTextColor(ScoreParagraphs[0], cellColor);
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " (" + issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                                ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, cellColor, OfficeWordAPIUtil.WhiteTextColor, tbl);
                                // Every detail row leaves the left column empty, so the labelled
                                // text lines up under the header title.
                                CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph currentScoreParagraph = new Paragraph();
                                // Labels come from IL8NHelper._getstring with a section, a key and
                                // a default. A space is appended after each label, so the default
                                // text ends in two spaces before the value run.
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                // Shows how the sum arises: issueScore times the unmitigated
                                // count, then issueSum[0] and its share. With the default strings,
                                // an issueScore of 5, 4 unmitigated items, a sum of 20 and a share
                                // of 12.5 print 5pts x4 = 20: 12.5%. The count and the sum are
                                // printed as stored; nothing checks one against the other.
                                Run currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.GetUnmitigatedIssueCount().ToString() + " = " + issue.issueSum.ElementAt(0).ToString() + ": " + percent.ToString() + "%", false, false, false);
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");
                                // The requirement row is added only when issueCFR has text; a null
                                // or empty value leaves it out of the table.
                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S16","Requirement: ") + " ", true, false, false);
                                    Run CFRText = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                    // issueCFR is split on semicolons and each piece becomes one
                                    // line of the run. itemCount counts down from the number of
                                    // pieces, and a break follows every piece while more remain.
                                    // A;B;C prints A, break, B, break, C. A;B; yields a final
                                    // empty piece, so the run ends with a break and nothing after
                                    // it.
                                    int itemCount = issue.issueCFR.Split(';').Length;

                                    foreach (string element in issue.issueCFR.Split(';'))
                                    {
                                        if (itemCount <= 1)
                                            CFRText.AddText(element);
                                        else
                                        {
                                            CFRText.AddText(element);
                                            CFRText.AddBreak();
                                        }
                                        itemCount--;
                                    }

                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;

                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }


                                // The issue and recommendation rows are added for every drawn
                                // issue, unlike the conditional requirement row.
                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S17","Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S18","Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");

                                // The finished table goes into doc.Body, followed by two empty
                                // paragraphs that separate it from the next issue's table.
                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            }
                            // Reached only for drawn issues, because the zero-sum continue above
                            // bypasses it.
                            rowCount++;
                        }
                    }
                    else //security or compliance
                    {
                        // Non-maintenance groups compare index 0 (Current) with index 1 (Previous)
                        // of each issue's sums, multipliers and exception strings.
                        List<IssueObj> issues = new List<IssueObj>();
                        issues = ChartsAndGraphs.OrderData(entry.Value);
                        issues.Reverse();

                        foreach (IssueObj issue in issues)
                        {

                            // Picks the branch by exception markers. Let C mean element 0 contains
                            // Xx-No Current Issue-xX, and P mean element 1 contains Xx-No Previous
                            // Issue-xX. Neither C nor P: the issue is left for the second pass. C
                            // without P: the next branch. P without C: the branch after that.
                            // Both: the final else. Contains is used, so the marker anywhere
                            // inside the string counts.
                            if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && !ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                continue;
                            }
                            else if (ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && !ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                // C without P: element 1 lacks its marker, and this method treats
                                // that as a previous-report exception. The previous score is
                                // struck through, and a Previous Exception Explanation row shows
                                // element 1.
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);
                                List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Color cellColor = new Color(colors.ElementAt(rowCount));

                                // Share of the current total, printed on the current-score row.
                                double percent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));

                                int currentIssueSum = issue.issueSum.ElementAt(0);

                                // Provisional index-1 values; the check below decides whether they
                                // survive.
                                double prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                int prevIssueSum = issue.issueSum.ElementAt(1);

                                // This repeats the element-1 test that chose this branch, so here
                                // the first arm runs. The previous sum and percent become 0, and
                                // the arrow below compares the current sum with zero.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    prevPercent = 0.0;
                                    prevIssueSum = 0;
                                }
                                else
                                {
                                    prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                    prevIssueSum = issue.issueSum.ElementAt(1);
                                }

                                // The header shows the current sum in the palette colour; index 1
                                // appears only on the previous-score row.
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, currentIssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                OfficeWordAPIUtil.SetParagraphTextColor(ScoreParagraphs[0], cellColor);
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " (" + issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                                ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, cellColor, OfficeWordAPIUtil.WhiteTextColor, tbl);


                                Paragraph pArrowParagraph = new Paragraph();
                                // The arrow goes into the first cell of tbl's first content
                                // element, read right after the header call. The explicit casts
                                // throw InvalidCastException if that element is not a Row or its
                                // first element is not a Cell.
                                Row pArrow_row = (Row)tbl.Content.ElementAt(0);
                                Cell pArrow_cell = (Cell)pArrow_row.Content.ElementAt(0);
                                int pArrowValue = 0;
                                // The arrow shows the size of the change, never its sign. Current
                                // 30 against previous 12 adds an up arrow labelled 18, and current
                                // 5 against 9 adds a down arrow labelled 4. Equal sums add
                                // nothing. On this branch the previous sum is 0, so any positive
                                // current sum gets an up arrow equal to itself.
                                if (currentIssueSum - prevIssueSum > 0)
                                {
                                    
                                    pArrowValue = currentIssueSum - prevIssueSum;
                                    // UpArrow and DownArrow build the arrow paragraph from the
                                    // label text, which is then right-aligned to sit under the
                                    // right-aligned score.
                                    pArrowParagraph = OfficeWordAPIUtil.UpArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (currentIssueSum - prevIssueSum < 0)
                                {
                                    pArrowValue = prevIssueSum - currentIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.DownArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (currentIssueSum - prevIssueSum == 0)
                                {
                                    //no arrow needed since there is no change
                                }
                                CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph currentScoreParagraph = new Paragraph();
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                Run currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.GetUnmitigatedIssueCount().ToString() + " = " + issue.issueSum.ElementAt(0).ToString() + ": " + percent.ToString() + "%", false, false, false);
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");

                                // The previous-score row is built by hand as a Row of two cells,
                                // emptyCell on the left and the text cell on the right. It is then
                                // handed to AddRowToTableIssueSummaryReportModernization instead
                                // of CreateRowIssueSummaryReportModernization.
                                Cell emptyCell = new Cell();
                                Cell PreviousScorePanel = new Cell();
                                Paragraph PreviousScoreParagraphTextParagraph = new Paragraph();
                                Run PreviousScoreParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S19", "Previous Score: ") + " ", true, false, false);
                                // Uses issueMultiplier[1] and issueSum[1] as stored, but with
                                // prevPercent, which was zeroed on this path. A previous
                                // multiplier of 3 and sum of 15 therefore read 5pts x3 = 15: 0%.
                                Run PreviousScoreText = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.issueMultiplier.ElementAt(1).ToString() + " = " + issue.issueSum.ElementAt(1).ToString() + ": " + prevPercent.ToString() + "%", false, false, false);
                                // The strike-through marks the previous score as excepted; on this
                                // path element 1 lacks its marker, so both runs are struck.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    PreviousScoreParagraphTitle.SingleStrikethrough = ExtendedBoolean.True;
                                    PreviousScoreText.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreParagraphTitle);
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreText);
                                PreviousScorePanel.Add(PreviousScoreParagraphTextParagraph);

                                Row newRow = new Row();
                                newRow.Add(emptyCell);
                                newRow.Add(PreviousScorePanel);
                                ReportModernUtil.AddRowToTableIssueSummaryReportModernization(tbl, newRow, 1);

                                // Colours the left cell of the previous-score row red when the sum
                                // went up and green when it went down; equal sums leave it as it
                                // is.
                                if (currentIssueSum - prevIssueSum > 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "red");

                                }
                                else if (currentIssueSum - prevIssueSum < 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "green");
                                }

                                // The requirement row is built as in the maintenance path: pieces
                                // split on semicolons, with a break after all but the last.
                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S16", "Requirement: ") + " ", true, false, false);
                                    Run CFRText = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                    int itemCount = issue.issueCFR.Split(';').Length;
                                    foreach (string element in issue.issueCFR.Split(';'))
                                    {
                                        if (itemCount <= 1)
                                            CFRText.AddText(element);
                                        else
                                        {
                                            CFRText.AddText(element);
                                            CFRText.AddBreak();
                                        }
                                        itemCount--;
                                    }
                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;
                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }

                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S17", "Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S18","Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");

                                // Shows element 1 as the previous exception explanation, labelled
                                // by joining the S21 and S20 strings with a space.
                                // issueException.ElementAt(1) is read directly, so that list needs
                                // two elements.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    //first cell is for table spacing
                                    Paragraph[] prevExceptionParagaph = new Paragraph[2];
                                    prevExceptionParagaph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    prevExceptionParagaph[1] = new Paragraph();
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S21","Previous") + " " + IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false));
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(issue.issueException.ElementAt(1), false, false, false));

                                    ReportModernUtil.CreateRowIssueSummaryReportModernization(prevExceptionParagaph, defaultTableWidthProportions, tbl, "");
                                }

                                // The table is appended and rowCount advances, so the next issue
                                // in this group or a later one takes the next palette slot.
                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                rowCount++;
                            }
                            else if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                // P without C: element 0 lacks its marker, so the current score is
                                // the excepted one. It is struck through, the header uses
                                // OfficeWordAPIUtil.Disabled, and an Exception Explanation row
                                // shows element 0.
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);

                                
                                List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Color cellColor = new Color(colors.ElementAt(rowCount));

                                // On this path prevIssueSum and prevPercent start from index 0,
                                // while currentIssueSum and currentPercent below read index 1.
                                double prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));
                                int prevIssueSum = issue.issueSum.ElementAt(0);

                                // This repeats the element-0 test that chose this branch, so the
                                // first arm runs and the index-0 sum and percent become 0. The
                                // header number, the arrow and the current-score share all use
                                // these zeroed values.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX"))
                                {
                                    prevPercent = 0.0;
                                    prevIssueSum = 0;
                                }
                                else
                                {
                                    prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                    prevIssueSum = issue.issueSum.ElementAt(1);
                                }

                                // Index-1 sum and its share of totalIssueScore[1], shown on the
                                // previous-score row and used as the other side of the arrow.
                                double currentPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                int currentIssueSum = issue.issueSum.ElementAt(1);


                                // The header number is the zeroed prevIssueSum, printed in
                                // OfficeWordAPIUtil.Disabled on a header drawn in the same colour
                                // instead of a palette colour.
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, prevIssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                OfficeWordAPIUtil.SetParagraphTextColor(ScoreParagraphs[0], OfficeWordAPIUtil.Disabled);
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " (" + issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                                ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, tbl);


                                Paragraph pArrowParagraph = new Paragraph();
                                Row pArrow_row = (Row)tbl.Content.ElementAt(0);
                                Cell pArrow_cell = (Cell)pArrow_row.Content.ElementAt(0);
                                int pArrowValue = 0;
                                // The same magnitude-only arrow, with the difference taken as
                                // prevIssueSum minus currentIssueSum. With prevIssueSum at 0 and
                                // an index-1 sum of 15, the difference is -15 and a down arrow
                                // labelled 15 is added. An index-1 sum of 0 adds no arrow.
                                if (prevIssueSum - currentIssueSum > 0)
                                {
                                    pArrowValue = prevIssueSum - currentIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.UpArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (prevIssueSum - currentIssueSum < 0)
                                {
                                    pArrowValue = currentIssueSum - prevIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.DownArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (prevIssueSum - currentIssueSum == 0)
                                {
                                    //no arrow needed since there is no change
                                }

                                CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph currentScoreParagraph = new Paragraph();
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                // Prints issueSum[0] as stored next to prevPercent, which is 0
                                // here; for example 5pts x4 = 20: 0%.
                                Run currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.GetUnmitigatedIssueCount().ToString() + " = " + issue.issueSum.ElementAt(0).ToString() + ": " + prevPercent.ToString() + "%", false, false, false);
                                // Strikes both the label and the calculation when element 0 lacks
                                // its marker, which holds throughout this branch.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX"))
                                {
                                    currentScoreTextTitle.SingleStrikethrough = ExtendedBoolean.True;
                                    currentScoreCalc.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");
                                

                                Cell emptyCell = new Cell();
                                Cell PreviousScorePanel = new Cell();
                                Paragraph PreviousScoreParagraphTextParagraph = new Paragraph();
                                Run PreviousScoreParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S19", "Previous Score: ") + " ", true, false, false);
                                // The previous line keeps real values: issueMultiplier[1],
                                // issueSum[1] and currentPercent, the share of totalIssueScore[1].
                                // It is not struck on this path.
                                Run PreviousScoreText = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.issueMultiplier.ElementAt(1).ToString() + " = " + issue.issueSum.ElementAt(1).ToString() + ": " + currentPercent.ToString() + "%", false, false, false);
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreParagraphTitle);
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreText);
                                PreviousScorePanel.Add(PreviousScoreParagraphTextParagraph);

                                Row newRow = new Row();
                                newRow.Add(emptyCell);
                                newRow.Add(PreviousScorePanel);
                                ReportModernUtil.AddRowToTableIssueSummaryReportModernization(tbl, newRow, 1);


                                // Red when prevIssueSum exceeds currentIssueSum, green when it is
                                // lower. With prevIssueSum zeroed, any positive index-1 sum turns
                                // the cell green.
                                if (prevIssueSum - currentIssueSum > 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "red");
                                }
                                else if (prevIssueSum - currentIssueSum < 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "green");
                                }




                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S16", "Requirement: ") + " ", true, false, false);
                                    Run CFRText = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                    int itemCount = issue.issueCFR.Split(';').Length;
                                    foreach (string element in issue.issueCFR.Split(';'))
                                    {
                                        if (itemCount <= 1)
                                            CFRText.AddText(element);
                                        else
                                        {
                                            CFRText.AddText(element);
                                            CFRText.AddBreak();
                                        }
                                        itemCount--;
                                    }
                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;
                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }

                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S17", "Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S18", "Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");

                                // Shows element 0 under the plain Exception Explanation label,
                                // without the Previous prefix, because here the current report
                                // holds the exception. ElementAt(0) needs issueException to have
                                // that element.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX"))
                                {
                                    //first cell is for table spacing
                                    Paragraph[] prevExceptionParagaph = new Paragraph[2];
                                    prevExceptionParagaph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    prevExceptionParagaph[1] = new Paragraph();
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false));
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(issue.issueException.ElementAt(0), false, false, false));

                                    ReportModernUtil.CreateRowIssueSummaryReportModernization(prevExceptionParagaph, defaultTableWidthProportions, tbl, "");
                                }

                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                rowCount++;
                            }
                            else
                            {
                                // Both markers present: neither report has an exception, so the
                                // header uses the palette colour, no score is struck, and the
                                // arrow compares issueSum[0] with issueSum[1].
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);
                                List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Color cellColor = new Color(colors.ElementAt(rowCount));
                                double percent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));


                                // Index-1 sum and share, which the check below keeps on this path.
                                double prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                int prevIssueSum = issue.issueSum.ElementAt(1);



                                int currentIssueSum = issue.issueSum.ElementAt(0);

                                // This repeats the element-1 test that chose this branch. Here
                                // element 1 contains the marker, so the else arm runs, recomputes
                                // the same index-1 values and leaves prevIssueSum equal to
                                // issueSum[1].
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    prevPercent = 0.0;
                                    prevIssueSum = 0;
                                }
                                else
                                {
                                    prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                    prevIssueSum = issue.issueSum.ElementAt(1);
                                }

                                // The header shows the current sum tinted with the palette colour,
                                // as in the maintenance path.
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, currentIssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                OfficeWordAPIUtil.SetParagraphTextColor(ScoreParagraphs[0], cellColor);
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " (" + issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs","S14","pts each)"), HorizontalAlignmentType.Left, true, false, false);
                                ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, cellColor, OfficeWordAPIUtil.WhiteTextColor, tbl);


                                Paragraph pArrowParagraph = new Paragraph();
                                Row pArrow_row = (Row)tbl.Content.ElementAt(0);
                                Cell pArrow_cell = (Cell)pArrow_row.Content.ElementAt(0);
                                int pArrowValue = 0;
                                // Example: current 12 and previous 20 give a down arrow labelled 8
                                // under the header number; current 20 and previous 12 give an up
                                // arrow labelled 8.
                                if (currentIssueSum - prevIssueSum > 0)
                                {
                                    pArrowValue = currentIssueSum - prevIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.UpArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (currentIssueSum - prevIssueSum < 0)
                                {
                                    pArrowValue = prevIssueSum - currentIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.DownArrow(pArrowValue.ToString());
                                    pArrowParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
                                    pArrow_cell.Add(pArrowParagraph);
                                }
                                else if (currentIssueSum - prevIssueSum == 0)
                                {
                                    //no arrow needed since there is no change
                                }
                                CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph currentScoreParagraph = new Paragraph();
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                Run currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.GetUnmitigatedIssueCount().ToString() + " = " + issue.issueSum.ElementAt(0).ToString() + ": " + percent.ToString() + "%", false, false, false);
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");
                                

                                Cell emptyCell = new Cell();
                                Cell PreviousScorePanel = new Cell();
                                Paragraph PreviousScoreParagraphTextParagraph = new Paragraph();
                                Run PreviousScoreParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S19", "Previous Score: ") + " ", true, false, false);
                                Run PreviousScoreText = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + issue.issueMultiplier.ElementAt(1).ToString() + " = " + issue.issueSum.ElementAt(1).ToString() + ": " + prevPercent.ToString() + "%", false, false, false);
                                // The strike-through applies only when element 1 lacks its marker,
                                // which does not happen on this path, so the previous score prints
                                // normally.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    PreviousScoreParagraphTitle.SingleStrikethrough = ExtendedBoolean.True;
                                    PreviousScoreText.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreParagraphTitle);
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreText);
                                PreviousScorePanel.Add(PreviousScoreParagraphTextParagraph);

                                Row newRow = new Row();
                                newRow.Add(emptyCell);
                                newRow.Add(PreviousScorePanel);
                                ReportModernUtil.AddRowToTableIssueSummaryReportModernization(tbl, newRow, 1);


                                
                                // Example: current 12 against previous 20 turns the left cell of
                                // the previous-score row green; current 20 against 12 turns it
                                // red.
                                if (currentIssueSum - prevIssueSum > 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "red");
                                }
                                else if (currentIssueSum - prevIssueSum < 0)
                                {
                                    OfficeWordAPIUtil.SetCellTextColor(emptyCell, "green");
                                }

                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S16", "Requirement: ") + " ", true, false, false);
                                    Run CFRText = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                    int itemCount = issue.issueCFR.Split(';').Length;
                                    foreach (string element in issue.issueCFR.Split(';'))
                                    {
                                        if (itemCount <= 1)
                                            CFRText.AddText(element);
                                        else
                                        {
                                            CFRText.AddText(element);
                                            CFRText.AddBreak();
                                        }
                                        itemCount--;
                                    }
                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;
                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }

                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S17", "Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S18", "Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");



                                // This is guarded by the same element-1 test, so no previous
                                // exception row is added here; both markers mean there is no
                                // exception text to show.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                                {
                                    //first cell is for table spacing
                                    Paragraph[] prevExceptionParagaph = new Paragraph[2];
                                    prevExceptionParagaph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    prevExceptionParagaph[1] = new Paragraph();
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S21", "Previous") +  " " + IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false));
                                    prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(issue.issueException.ElementAt(1), false, false, false));

                                    ReportModernUtil.CreateRowIssueSummaryReportModernization(prevExceptionParagaph, defaultTableWidthProportions, tbl, "");
                                }

                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                // rowCount advances, so the next drawn issue takes the next
                                // palette slot.
                                rowCount++;

                            }
                        }
                    }
                }

                // Second pass. It draws what the first pass left out: maintenance issues whose
                // current sum is not above zero, and security or compliance issues with neither
                // marker. It starts only after the first pass has finished every group, so these
                // tables follow all first-pass tables.
                List<IssueObj> RemainingIssueObjs = new List<IssueObj>();

                foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
                {
                    if (entry.Key == 1) //maintenance
                    {
                        // Reassigned for each group; the empty list created above only gives the
                        // variable a starting value.
                        RemainingIssueObjs = ChartsAndGraphs.OrderData(entry.Value);
                        RemainingIssueObjs.Reverse();

                        foreach (IssueObj issue in RemainingIssueObjs)
                        {
                            int IssueSum = issue.issueSum.ElementAt(0);
                            // Positive sums were drawn in the first pass; this loop handles sums
                            // of zero or below.
                            if (IssueSum > 0)
                            {
                                continue;
                            }
                            else
                            {
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);
                                // The percent drives the styling below. When GetPercentage returns
                                // exactly 0.0, the score part of the title, the calculation and
                                // the recommendation are struck through and the Disabled colour is
                                // used.
                                double percent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, IssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                // The title paragraph ends with a space, and the (score pts each)
                                // part is added as three separate runs. Each run can then be
                                // struck through while the title stays plain.
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " ", HorizontalAlignmentType.Left, true, false, false);
                                Run openParen = OfficeWordAPIUtil.CreateRun("(", true, true, false);
                                if (percent == 0.0)
                                {
                                    openParen.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                Run openNum = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + "", true, true, false);
                                if (percent == 0.0)
                                {
                                    openNum.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                Run closeParen = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S14", "pts each)"), true, true, false);
                                if (percent == 0.0)
                                {
                                    closeParen.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                ScoreParagraphs[1].Add(openParen);
                                ScoreParagraphs[1].Add(openNum);
                                ScoreParagraphs[1].Add(closeParen);
                                // Only a non-zero percent takes a palette colour and advances
                                // rowCount; a 0.0 percent uses OfficeWordAPIUtil.Disabled and
                                // leaves rowCount as it is. Unlike the first pass, the score
                                // number itself is not tinted.
                                if (percent == 0.0)
                                {
                                    ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, tbl);
                                }
                                else
                                {
                                    List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                    Color cellColor = new Color(colors.ElementAt(rowCount));
                                    ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, cellColor, OfficeWordAPIUtil.WhiteTextColor, tbl);
                                    rowCount++;
                                }



                                if (percent == 0.0)
                                {
                                    CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                }
                                else
                                {
                                    CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                }
                                Paragraph currentScoreParagraph = new Paragraph();
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                int umic = issue.GetUnmitigatedIssueCount();
                                // umic is read once and printed beside IssueSum and the percent.
                                // Only the calculation run is struck for a 0.0 percent; the
                                // Current Score label stays plain.
                                Run currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + umic.ToString() + " = " + IssueSum.ToString() + ": " + percent.ToString() + "%", false, false, false);
                                if (percent == 0.0)
                                {
                                    currentScoreCalc.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");
                                

                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S16", "Requirement: ") + " ", true, false, false);
                                    // Unlike the first pass, issueCFR goes into one run as it is,
                                    // so semicolons stay in the text instead of becoming line
                                    // breaks.
                                    Run CFRText = OfficeWordAPIUtil.CreateRun(issue.issueCFR, false, false, false);
                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;

                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }

                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S17", "Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S18","Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                // The recommendation text is struck through for a 0.0 percent,
                                // while its label stays plain.
                                if (percent == 0.0)
                                {
                                    RecommendationText.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");

                                ExemptionParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph ExceptionParagraph = new Paragraph();
                                Run ExceptionParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false);
                                // Every issue drawn here gets an Exception Explanation row with
                                // whatever GetIssueExceptionElementOrEmpty returns for element 0,
                                // with none of the marker checks used for the other groups.
                                Run ExceptionText = OfficeWordAPIUtil.CreateRun(ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0), false, false, false);
                                ExceptionParagraph.Add(ExceptionParagraphTitle);
                                ExceptionParagraph.Add(ExceptionText);
                                ExemptionParagraphs[1] = ExceptionParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(ExemptionParagraphs, defaultTableWidthProportions, tbl, "");
                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            }
                        }

                    }
                    else //security or compliance
                    {
                        // Security or compliance issues are ordered and reversed again, so they
                        // keep the first pass's relative order.
                        RemainingIssueObjs = ChartsAndGraphs.OrderData(entry.Value);
                        RemainingIssueObjs.Reverse();

                        foreach (IssueObj issue in RemainingIssueObjs)
                        {
                            // The three clauses cover every marker combination except neither
                            // present, which is the only case drawn below. && binds tighter than
                            // ||, so each clause is one combination.
                            if (ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX") || ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && !ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX") || !ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Contains("Xx-No Current Issue-xX") && ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                //continue since issue is in a different array
                                continue;

                            }
                            else
                            {
                                // Neither marker: both elements count as exceptions, so the title
                                // score, the calculations and the recommendation are struck
                                // through and the header uses OfficeWordAPIUtil.Disabled. This
                                // branch never advances rowCount, so consecutive issues drawn here
                                // read the same palette slot.
                                tbl = ReportModernUtil.BasicTableReportModernization("issue summary", -1, -1);
                                List<System.Drawing.Color> colors = ChartsAndGraphs.BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Color cellColor = new Color(colors.ElementAt(rowCount));
                                double percent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(0), issue.issueSum.ElementAt(0));

                                double prevPercent = ChartsAndGraphs.GetPercentage(totalIssueScore.ElementAt(1), issue.issueSum.ElementAt(1));
                                int prevIssueSum = issue.issueSum.ElementAt(1);

                                int currentIssueSum = issue.issueSum.ElementAt(0);

                                // The header number is still tinted with the palette colour,
                                // although the header itself is drawn with the Disabled colour.
                                ScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(32, currentIssueSum.ToString(), HorizontalAlignmentType.Right, true, false, false);
                                OfficeWordAPIUtil.SetParagraphTextColor(ScoreParagraphs[0], cellColor);
                                ScoreParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(24, issue.issueTitle + " ", HorizontalAlignmentType.Left, true, false, false);
                                Run openParen = OfficeWordAPIUtil.CreateRun("(", true, true, false);
                                openParen.SingleStrikethrough = ExtendedBoolean.True;
                                Run openNum = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + "", true, true, false);
                                openNum.SingleStrikethrough = ExtendedBoolean.True;
                                Run closeParen = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S14", "pts each)"), true, true, false);
                                closeParen.SingleStrikethrough = ExtendedBoolean.True;
                                ScoreParagraphs[1].Add(openParen);
                                ScoreParagraphs[1].Add(openNum);
                                ScoreParagraphs[1].Add(closeParen);
                                ReportModernUtil.IssueColorHeaderRowReportModernization(ScoreParagraphs, defaultTableWidthProportions, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, tbl);


                                CurrentScoreParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph currentScoreParagraph = new Paragraph();
                                Run currentScoreTextTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S13", "Current Score: ") + " ", true, false, false);
                                Run currentScoreCalc = new Run();
                                // This uses Equals, not Contains. On this path element 0 does not
                                // contain the marker, so it cannot equal it and the struck arm
                                // runs. Both arms print issueSum[0] with the literal 0.0 passed
                                // through ToString instead of a computed share. The S15 default
                                // here has a trailing space: pts x .
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 0).Equals("Xx-No Current Issue-xX"))
                                {
                                    currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x ") + issue.GetUnmitigatedIssueCount().ToString() + " = " + currentIssueSum.ToString() + ": " + 0.0.ToString() + "%", false, false, false);
                                    currentScoreCalc.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                else
                                {
                                    currentScoreCalc = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs","S15","pts x ") + issue.GetUnmitigatedIssueCount().ToString() + " = " + currentIssueSum.ToString() + ": " + 0.0.ToString() + "%", false, false, false);
                                }
                                currentScoreParagraph.Add(currentScoreTextTitle);
                                currentScoreParagraph.Add(currentScoreCalc);
                                CurrentScoreParagraphs[1] = currentScoreParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(CurrentScoreParagraphs, defaultTableWidthProportions, tbl, "");
                                

                                // The row is added to the table before its cells are filled; the
                                // arrow and the previous-score text are added to emptyCell and
                                // PreviousScorePanel afterwards.
                                Row newRow = new Row();
                                Cell emptyCell = new Cell();
                                Cell PreviousScorePanel = new Cell();
                                newRow.Add(emptyCell);
                                newRow.Add(PreviousScorePanel);
                                ReportModernUtil.AddRowToTableIssueSummaryReportModernization(tbl, newRow, 1);

                                Paragraph pArrowParagraph = new Paragraph();
                                int pArrowValue = 0;

                                // Here the arrow goes into the previous-score row's left cell
                                // rather than the header. For equal sums an empty paragraph is
                                // added instead, so the cell is never left without a paragraph.
                                // Example: current 7 against previous 10 puts a down arrow
                                // labelled 3 there.
                                if (currentIssueSum - prevIssueSum > 0)
                                {
                                    pArrowValue = currentIssueSum - prevIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.UpArrow(pArrowValue.ToString());
                                }
                                else if (currentIssueSum - prevIssueSum < 0)
                                {
                                    pArrowValue = prevIssueSum - currentIssueSum;
                                    pArrowParagraph = OfficeWordAPIUtil.DownArrow(pArrowValue.ToString());
                                }
                                else if (currentIssueSum - prevIssueSum == 0)
                                {
                                    pArrowParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                }
                                // The arrow or empty paragraph is added to the left cell, with the
                                // default alignment that UpArrow, DownArrow or CreateParagraph
                                // gives it.
                                emptyCell.Add(pArrowParagraph);

                                Paragraph PreviousScoreParagraphTextParagraph = new Paragraph();
                                Run PreviousScoreParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S19", "Previous Score: ") + " ", true, false, false);
                                Run PreviousScoreText = new Run();
                                // The same Equals test on element 1: without an exact marker the
                                // text is struck. The S15 string is followed by an extra space,
                                // then issueMultiplier[1], prevIssueSum and a literal 0 share.
                                if (!ChartsAndGraphs.GetIssueExceptionElementOrEmpty(issue, 1).Equals("Xx-No Previous Issue-xX"))
                                {
                                    PreviousScoreText = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs","S15","pts x") + " " + issue.issueMultiplier.ElementAt(1).ToString() + " = " + prevIssueSum.ToString() + ": " + 0.0.ToString() + "%", false, false, false);
                                    PreviousScoreText.SingleStrikethrough = ExtendedBoolean.True;
                                }
                                else
                                {
                                    PreviousScoreText = OfficeWordAPIUtil.CreateRun(issue.issueScore.ToString() + IL8NHelper._getstring("ChartsAndGraphs", "S15", "pts x") + " " + issue.issueMultiplier.ElementAt(1).ToString() + " = " + prevIssueSum.ToString() + ": " + 0.0.ToString() + "%", false, false, false);
                                }
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreParagraphTitle);
                                PreviousScoreParagraphTextParagraph.Add(PreviousScoreText);
                                PreviousScorePanel.Add(PreviousScoreParagraphTextParagraph);

                                if (!string.IsNullOrEmpty(issue.issueCFR))
                                {
                                    CFRParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Paragraph CFRParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    Run CFRParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S16", "Requirement: ") + " ", true, false, false);
                                    // The requirement text goes in as one run, with semicolons
                                    // kept, as in the maintenance second pass.
                                    Run CFRText = OfficeWordAPIUtil.CreateRun(issue.issueCFR, false, false, false);
                                    CFRParagraph.Add(CFRParagraphTitle);
                                    CFRParagraph.Add(CFRText);
                                    CFRParagraphs[1] = CFRParagraph;
                                    CreateRowIssueSummaryReportModernization(CFRParagraphs, defaultTableWidthProportions, tbl, "");
                                }

                                IssueParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph IssueParagraph = new Paragraph();
                                Run IssueParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs", "S17", "Issue: ") + " ", true, false, false);
                                Run IssueText = OfficeWordAPIUtil.CreateRun(issue.issueIssue, false, false, false);
                                IssueParagraph.Add(IssueParagraphTitle);
                                IssueParagraph.Add(IssueText);
                                IssueParagraphs[1] = IssueParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(IssueParagraphs, defaultTableWidthProportions, tbl, "");

                                RecommendationParagraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph RecommendationParagraph = new Paragraph();
                                Run RecommendationParagraphTitle = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S18","Recommendation: ") + " ", true, false, false);
                                Run RecommendationText = OfficeWordAPIUtil.CreateRun(issue.issueRecomendation, false, false, false);
                                // The recommendation is always struck through on this path.
                                RecommendationText.SingleStrikethrough = ExtendedBoolean.True;
                                RecommendationParagraph.Add(RecommendationParagraphTitle);
                                RecommendationParagraph.Add(RecommendationText);
                                RecommendationParagraphs[1] = RecommendationParagraph;
                                ReportModernUtil.CreateRowIssueSummaryReportModernization(RecommendationParagraphs, defaultTableWidthProportions, tbl, "");



                                // These rows index issueException directly, so a list too short
                                // for index 0 or 1 throws inside the try. If the second index
                                // fails after the first row was added, that row stays in the table
                                // and only the previous exception row is lost.
                                try
                                {
                                    // Element 0 is shown as the exception explanation unless it is
                                    // exactly the current marker; string != compares values, not
                                    // references.
                                    if (issue.issueException[0] != "Xx-No Current Issue-xX")
                                    {
                                        //first cell is for table spacing
                                        Paragraph[] currentExceptionParagaph = new Paragraph[2];
                                        currentExceptionParagaph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                        currentExceptionParagaph[1] = new Paragraph();
                                        currentExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false));
                                        currentExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(issue.issueException[0], false, false, false));

                                        ReportModernUtil.CreateRowIssueSummaryReportModernization(currentExceptionParagaph, defaultTableWidthProportions, tbl, "");
                                    }

                                    // Element 1 is added as the previous exception only when it is
                                    // not the previous marker and differs from element 0, so an
                                    // exception carried over unchanged appears once. Example: both
                                    // elements holding the same text give one Exception
                                    // Explanation row and no Previous row.
                                    if (issue.issueException[1] != "Xx-No Previous Issue-xX" && issue.issueException[0] != issue.issueException[1])
                                    {
                                        //first cell is for table spacing
                                        Paragraph[] prevExceptionParagaph = new Paragraph[2];
                                        prevExceptionParagaph[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                        prevExceptionParagaph[1] = new Paragraph();
                                        prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring("ChartsAndGraphs","S21","Previous") + " " + IL8NHelper._getstring("ChartsAndGraphs","S20","Exception Explanation: ") + " ", true, false, false));
                                        prevExceptionParagaph[1].Add(OfficeWordAPIUtil.CreateRun(issue.issueException[1], false, false, false));

                                        ReportModernUtil.CreateRowIssueSummaryReportModernization(prevExceptionParagaph, defaultTableWidthProportions, tbl, "");
                                    }
                                }
                                catch (Exception)
                                {
                                    //this happens when issue from old report with out exception is added to latest report
                                }
                                


                                // The table is appended even when the try stopped partway, and
                                // rowCount is left unchanged.
                                doc.Body.Add(tbl);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            }
                        }
                    }
                }
            }
            else
            {
                // Legacy layout: the same four arguments go to
                // ChartsAndGraphs.IssueGraphLegendTable, which builds the whole legend when
                // modernization is off.
                ChartsAndGraphs.IssueGraphLegendTable(dataSet, doc, is3D, chartSettings);
            }
            

        }
    }



}
