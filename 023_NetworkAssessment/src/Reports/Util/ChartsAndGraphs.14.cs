/*
 * Writes the legend for an issue chart into a Word document as a series of two-column tables, one
 * per issue, each followed by two empty paragraphs. Issues are grouped by dictionary key. Key 1
 * uses only current-period values at index 0. Every other key also reads previous-period values at
 * index 1 and adds a row with an arrow showing the change. In each exception list, an element
 * holding its marker string means that period has no exception; any other text is printed as the
 * exception explanation. A first pass writes the entries that still score, and a second pass over
 * the same data writes the zero-scored or fully excepted ones, greyed and struck through, after
 * all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Abstractions;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using MindFusion.Charting.Export;
using System.Drawing;
using Label = MindFusion.Charting.Label;
using Color = System.Drawing.Color;
using Independentsoft.Office;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using Autofac;
using Independentsoft.Office.Charts.Model;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Shapes;
using NetworkDetectiveHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Appends legend tables straight to doc.Body and returns nothing; is3D and chartSettings
        /// only feed BuildColorMapping and the alpha value. Output order is all first-pass tables
        /// for every key, then all second-pass tables, so greyed entries never sit between active
        /// ones. Outside key 1, each issue's issueSum and issueMultiplier and the computed totals
        /// need at least two elements. Otherwise ElementAt(1) throws ArgumentOutOfRangeException
        /// and the document is left with whatever tables were already added.
        /// </summary>
        public static void IssueGraphLegendTable(SortedDictionary<int, List<IssueObj>> dataSet, WordDocument doc, Boolean is3D, ChartSettings chartSettings)
        {
            // The empty table only gives the variable a value. Every branch that writes an entry
            // first replaces it with OfficeWordAPIUtil.BasicTable(), so each issue gets its own
            // table and rows never carry over from one issue to the next.
            Table headerTable = new Table();
            // Shared by both passes and every key. It indexes the color list, so each colored band
            // takes the next color in order. It advances after every table written in the first
            // pass and after each colored table in the second.
            int counter = 0;
            // Element 0 is the current-period total and element 1 the previous-period total,
            // matching the indexes of each issue's issueSum. Each issue's percentage is its own
            // sum measured against the total of the same period.
            List<int> totalIssueScore = GetTotalIssueScore(dataSet);
            // Column widths for every two-cell row. The narrow left cell holds a score or a change
            // arrow, and the wide right cell holds the label and text. The same array goes to
            // every CreateRow and IssueColorRow call.
            int[] tableSizeSetting = new int[] { 10, 90 };
            // SortedDictionary enumerates keys in ascending order, so within each pass the key 1
            // group, when present, is written before any higher key.
            foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
            {
                // Key 1 is treated as a single period and never reads index 1. Any other key is
                // treated as a comparison of the current period with the previous one.
                if (entry.Key == 1)
                {
                    // create legend data
                    List<IssueObj> data = new List<IssueObj>();
                    // OrderData's result is reversed before use. The second pass applies the same
                    // two steps, so both passes visit issues in the same sequence and colors are
                    // handed out in that sequence.
                    data = OrderData(entry.Value);
                    data.Reverse();
                    foreach (IssueObj dataObj in data)
                    {
                        // The current-period sum appears both in the left cell and after the
                        // equals sign of the score equation. Only a value of exactly zero is
                        // skipped below.
                        int issueScore = dataObj.issueSum.ElementAt(0);
                        // legend for chart
                        if (issueScore == 0)
                        {
                            // Zero-sum issues are left to the second pass, which checks for sums
                            // not above zero and writes them with a grey band and struck text.
                            // Skipping here also means they take no color slot at this point.
                            continue;
                        }
                        else
                        {
                            headerTable = OfficeWordAPIUtil.BasicTable();
                            // The mapping is rebuilt for each issue with the same arguments, sized
                            // by the number of issues under this key, and counter picks the entry.
                            // ElementAt throws ArgumentOutOfRangeException once counter reaches
                            // the length of the returned list. That list must therefore be at
                            // least as long as the number of tables that have advanced counter so
                            // far.
                            List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                            Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));
                            // convert color to hex string
                            byte R = colors.ElementAt(counter).R;
                            byte G = colors.ElementAt(counter).G;
                            byte B = colors.ElementAt(counter).B;
                            // create alpha component
                            byte A = (byte)chartSettings.colorAlphaValue;
                            Color updatedColor = Color.FromArgb(A, R, G, B);
                            String issueHexColor = updatedColor.Name;

                            // This issue's share of the current-period total, as returned by
                            // GetPercentage. It is printed after the equation, followed by a
                            // percent sign.
                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));

                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            // The title is followed by the per-item points in parentheses. For an
                            // issue titled Open Ports with issueScore 10, the cell reads "Open
                            // Ports (10" followed by the S14 string.
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " (" + (dataObj.issueScore).ToString() + IL8NHelper._getstring(APIcategory, "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                            // The title row is painted with the color picked by counter and white
                            // text. The empty left cell keeps the same two-column layout as the
                            // rows beneath.
                            OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, issueColor, OfficeWordAPIUtil.WhiteTextColor, headerTable);

                            // The left cell of the score row shows the current-period sum,
                            // centered under the colored band.
                            conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph(issueScore.ToString(), HorizontalAlignmentType.Center, false, false, false);

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            // Builds the equation from issueScore, the S15 string, the unmitigated
                            // count, the stored sum and the percentage. With issueScore 10, an
                            // unmitigated count of 3 and a stored sum of 30, the text is "10",
                            // then S15, then "3 = 30: ", then the percentage and "%". The sum is
                            // read from issueSum rather than multiplied here, so the printed
                            // product is whatever was stored.
                            Run rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + issueScore.ToString() + ": " + percentage.ToString() + "%", false, false, false);
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            // CreateRow appends this two-cell row under the title, using the
                            // shared column widths.
                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);
            
                            // The requirement row is written only when issueCFR has text; a null
                            // or empty value leaves it out entirely.
                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                // cfrCounter counts the segments still to write, so a line break
                                // follows every segment except the last. For "A;B;C" it starts at
                                // 3: A and B each get a break because 3 and 2 exceed 1, and C is
                                // written without one. Text with no semicolon gives one segment
                                // and no break. Adjacent semicolons give empty segments that still
                                // add breaks.
                                int cfrCounter = dataObj.issueCFR.Split(';').Length;
                                foreach (String text in dataObj.issueCFR.Split(';'))
                                {
                                    if (cfrCounter <= 1)
                                    {
                                        cfrRun2.AddText(text);
                                    }
                                    else
                                    {
                                        cfrRun2.AddText(text);
                                        cfrRun2.AddBreak();
                                    }
                                    cfrCounter--;
                                }
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }
                            
                            // The issue description row follows the requirement row, or the score
                            // row when there is no requirement.
                            secondRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p = new Paragraph();
                            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r2 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p.Add(r1);
                            p.Add(r2);
                            secondRow[1] = p;
                            OfficeWordAPIUtil.CreateRow(secondRow, tableSizeSetting, headerTable, "", 1);

                            
                            // The recommendation row is the last row of a key 1 entry. Key 1
                            // tables are added without the TableTextSize call that comparison
                            // tables receive.
                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p1 = new Paragraph();
                            Run r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r4 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            p1.Add(r3);
                            p1.Add(r4);
                            ThirdRow[1] = p1;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            // insert table
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            // Advances only after a colored table is written, so zero-sum issues
                            // skipped above use no color slot in this pass.
                            counter++;
                        }
                    }
                }
                else
                {
                    // create legend data
                    List<IssueObj> data = new List<IssueObj>();
                    // Same ordering as the key 1 branch, reversed OrderData output, so color order
                    // follows the same walk.
                    data = OrderData(entry.Value);
                    data.Reverse();
                    foreach (IssueObj dataObj in data)
                    {
                        // Both exception elements lack their marker, meaning both periods carry an
                        // exception. These issues are written greyed out by the second pass, which
                        // picks exactly this combination.
                        if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX") && !GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                        {
                            continue;
                        }
                        // 100% green and N/A previous
                        else if (GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX") && !GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                        {
                            // The current element holds its marker and the previous one does not,
                            // so the issue is active now but was excepted before. The table gets a
                            // colored band, a current equation shown normally, a struck previous
                            // equation and the previous exception explanation.
                            headerTable = OfficeWordAPIUtil.BasicTable();
                            List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                            Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));

                            // if previous wasn't 0 percent...create delta values

                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));
                            // The current-period sum drives the left cell and the change arrow;
                            // the percentage above goes only into the equation text.
                            int currentIssueScore = dataObj.issueSum.ElementAt(0);
                            double percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                            int previousIssueScore = dataObj.issueSum.ElementAt(1);

                            // In this branch the previous element never holds its marker, so the
                            // previous score and percentage are set to 0. The change is therefore
                            // measured against zero.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                percentage2 = 0;
                                previousIssueScore = 0;
                            }
                            else
                            {
                                percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                                previousIssueScore = dataObj.issueSum.ElementAt(1);

                            }

                            // delta holds the size of the change, always written as a non-negative
                            // number; the arrow direction carries the sign.
                            int delta = 0;
                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " (" + (dataObj.issueScore).ToString() + IL8NHelper._getstring(APIcategory, "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                            // The title band uses the issue's chart color, so this entry matches
                            // its color in the chart like any key 1 entry.
                            OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, issueColor, OfficeWordAPIUtil.WhiteTextColor, headerTable);

                            // The left cell shows the current-period sum. The previous value
                            // appears only in the change row below.
                            conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph(currentIssueScore.ToString(), HorizontalAlignmentType.Center, false, false, false);

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            Run rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + dataObj.issueSum.ElementAt(0).ToString() + ": " + percentage.ToString() + "%", false, false, false);
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);

                            // logic for Up and Down red and green arrows and deltas
                            // create text for sous cell
                            Paragraph arrowUpOrDown = new Paragraph();
                            // With the previous score forced to 0 in this branch, a current sum of
                            // 30 gives a difference of 30, so UpArrow("30") is used and the cell
                            // is later colored red. A current sum of 0 gives no arrow, only an
                            // empty paragraph.
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                delta = currentIssueScore - previousIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.UpArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                delta = previousIssueScore - currentIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.DownArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore == 0)
                            {
                                arrowUpOrDown = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            }
                            // The change row is assembled by hand rather than with CreateRow,
                            // because its left cell holds the arrow paragraph instead of plain
                            // text. It is appended with AddRowToTable after both cells are filled.
                            Cell centerCell = new Cell();
                            Cell newCell = new Cell();
                            centerCell.Add(arrowUpOrDown);
                            Paragraph pb = new Paragraph();
                            Run rc = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S19", "Previous Score: ") + " ", true, true, false);
                            // The previous equation still prints the stored issueSum[1] and
                            // issueMultiplier[1]. Only percentage2 was zeroed above, so the struck
                            // text can show a non-zero sum beside "0%".
                            Run rd = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.issueMultiplier.ElementAt(1).ToString() + " = " + dataObj.issueSum.ElementAt(1).ToString() + ": " + percentage2.ToString() + "%", false, false, false);
                            // The previous exception is present here, so the label and equation
                            // are struck through to show the earlier score did not count.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                rc.SingleStrikethrough = ExtendedBoolean.True;
                                rd.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            pb.Add(rc);
                            pb.Add(rd);
                            newCell.Add(pb);
                            Row deltaRow = new Row();
                            deltaRow.Add(centerCell);
                            deltaRow.Add(newCell);
                            OfficeWordAPIUtil.AddRowToTable(headerTable, deltaRow, 1);
                            // Text color is set after the row is in the table. An increase is red
                            // and a decrease green; an unchanged score keeps the default color and
                            // the empty paragraph.
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "red");
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "green");
                            }

                            // The requirement row uses the same semicolon splitting as key 1, with
                            // a break after every segment but the last.
                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                int cfrCounter = dataObj.issueCFR.Split(';').Length;
                                foreach (String text in dataObj.issueCFR.Split(';'))
                                {
                                    if (cfrCounter <= 1)
                                    {
                                        cfrRun2.AddText(text);
                                    }
                                    else
                                    {
                                        cfrRun2.AddText(text);
                                        cfrRun2.AddBreak();
                                    }
                                    cfrCounter--;
                                }
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }

                            // Issue and recommendation rows follow the same pattern as in key 1,
                            // here after the change and requirement rows.
                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p2 = new Paragraph();
                            Run r5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r6 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p2.Add(r5);
                            p2.Add(r6);
                            ThirdRow[1] = p2;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            FifthRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p3 = new Paragraph();
                            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r8 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            p3.Add(r7);
                            p3.Add(r8);
                            FifthRow[1] = p3;
                            OfficeWordAPIUtil.CreateRow(FifthRow, tableSizeSetting, headerTable, "", 1);

                            // The previous element lacks its marker, so its text is shown under
                            // the S21 and S20 labels. issueException[1] is read by direct index
                            // here, not through GetIssueExceptionElementOrEmpty.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                Paragraph[] PrevRow = new Paragraph[2];
                                PrevRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                PrevRow[1] = new Paragraph();
                                PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S21", "Previous") + " " + IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false));
                                PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(dataObj.issueException[1], false, false, false));
                                OfficeWordAPIUtil.CreateRow(PrevRow, tableSizeSetting, headerTable, "", 1);
                            }

                            // insert table
                            OfficeWordAPIUtil.TableTextSize(headerTable);
                            // TableTextSize runs on every comparison table just before it is
                            // inserted, after all its rows exist.
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            // Colored entries in the comparison branches also advance the shared
                            // counter, so key 1 and other keys never reuse an index within a pass.
                            counter++;
                        }
                        else if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX") && GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                        {
                            // The current element lacks its marker and the previous one holds it,
                            // so the issue is excepted now but was active before. The band is
                            // greyed, the current equation struck, and the current exception
                            // explanation appended.
                            headerTable = OfficeWordAPIUtil.BasicTable();
                            List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                            // A color is still looked up by counter here even though the band
                            // below uses OfficeWordAPIUtil.Disabled. This table advances counter
                            // like the other first-pass branches.
                            Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));

                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));
                            int currentIssueScore = dataObj.issueSum.ElementAt(0);
                            // In this branch the current element never holds its marker, so the
                            // current score and percentage are set to 0. The left cell and the
                            // change arrow therefore show the drop to zero.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX"))
                            {
                                percentage = 0;
                                currentIssueScore = 0;
                            }
                            else
                            {
                                percentage = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                                currentIssueScore = dataObj.issueSum.ElementAt(1);
                            }
                            
                            // The previous values are taken as stored, with no reset, because the
                            // previous period had no exception.
                            double percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                            int previousIssueScore = dataObj.issueSum.ElementAt(1);

                            int delta = 0;
                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " (" + (dataObj.issueScore).ToString() + IL8NHelper._getstring(APIcategory, "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                            // OfficeWordAPIUtil.Disabled replaces the issue color for the title
                            // band, marking the entry as excepted in the current period.
                            OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, headerTable);

                            // Shows 0 because currentIssueScore was zeroed above, while the struck
                            // equation beside it still prints the stored issueSum[0].
                            conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph(currentIssueScore.ToString(), HorizontalAlignmentType.Center, false, false, false);

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            Run rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + dataObj.issueSum.ElementAt(0).ToString() + ": " + percentage.ToString() + "%", false, false, false);
                            // Striking both runs of the current equation shows that its score is
                            // excepted. The percentage in it is the zeroed value.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX"))
                            {
                                ra.SingleStrikethrough = ExtendedBoolean.True;
                                rb.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);

                            // logic for Up and Down red and green arrows and deltas
                            // create text for sous cell
                            Paragraph arrowUpOrDown = new Paragraph();
                            // Current is 0 here. A previous sum of 40 gives a difference of -40,
                            // so DownArrow("40") is used and the cell turns green. A previous sum
                            // of 0 leaves an empty paragraph and no color.
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                delta = currentIssueScore - previousIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.UpArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                delta = previousIssueScore - currentIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.DownArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore == 0)
                            {
                                arrowUpOrDown = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            }
                            Cell centerCell = new Cell();
                            Cell newCell = new Cell();
                            centerCell.Add(arrowUpOrDown);
                            Paragraph pb = new Paragraph();
                            Run rc = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S19", "Previous Score: ") + " ", true, true, false);
                            // The previous equation is not struck here, because the previous
                            // period had no exception and its score counted.
                            Run rd = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.issueMultiplier.ElementAt(1).ToString() + " = " + dataObj.issueSum.ElementAt(1).ToString() + ": " + percentage2.ToString() + "%", false, false, false);
                            pb.Add(rc);
                            pb.Add(rd);
                            newCell.Add(pb);
                            Row deltaRow = new Row();
                            deltaRow.Add(centerCell);
                            deltaRow.Add(newCell);
                            OfficeWordAPIUtil.AddRowToTable(headerTable, deltaRow, 1);
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "red");
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "green");
                            }

                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                int cfrCounter = dataObj.issueCFR.Split(';').Length;
                                foreach (String text in dataObj.issueCFR.Split(';'))
                                {
                                    if (cfrCounter <= 1)
                                    {
                                        cfrRun2.AddText(text);
                                    }
                                    else
                                    {
                                        cfrRun2.AddText(text);
                                        cfrRun2.AddBreak();
                                    }
                                    cfrCounter--;
                                }
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }

                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p2 = new Paragraph();
                            Run r5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r6 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p2.Add(r5);
                            p2.Add(r6);
                            ThirdRow[1] = p2;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            FifthRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p3 = new Paragraph();
                            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r8 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            p3.Add(r7);
                            p3.Add(r8);
                            FifthRow[1] = p3;
                            OfficeWordAPIUtil.CreateRow(FifthRow, tableSizeSetting, headerTable, "", 1);

                            // The current element lacks its marker in every case reaching this
                            // branch, so the current exception explanation row is always added. It
                            // reads issueException[0] directly.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX"))
                            {
                                Paragraph[] gg = new Paragraph[2];
                                gg[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                gg[1] = new Paragraph();
                                gg[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false));
                                gg[1].Add(OfficeWordAPIUtil.CreateRun(dataObj.issueException[0], false, false, false));
                                OfficeWordAPIUtil.CreateRow(gg, tableSizeSetting, headerTable, "", 1);
                            }

                            // insert table
                            OfficeWordAPIUtil.TableTextSize(headerTable);
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            // counter advances even though this table shows a grey band, so the
                            // next colored entry skips the color slot looked up for this one.
                            counter++;
                        }
                        else
                        {
                            // Both elements hold their markers, so neither period has an
                            // exception. This is the plain comparison: colored band, both
                            // equations unstruck, and no exception rows.
                            headerTable = OfficeWordAPIUtil.BasicTable();
                            List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                            Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));

                            // if previous wasn't 0 percent...create delta values

                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));
                            int currentIssueScore = dataObj.issueSum.ElementAt(0);
                            double percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                            int previousIssueScore = dataObj.issueSum.ElementAt(1);

                            // The previous element holds its marker in this branch, so the else
                            // path runs and recomputes the same previous values already read
                            // above.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                percentage2 = 0;
                                previousIssueScore = 0;
                            }
                            else
                            {
                                percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                                previousIssueScore = dataObj.issueSum.ElementAt(1);

                            }

                            int delta = 0;
                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " (" + (dataObj.issueScore).ToString() + IL8NHelper._getstring(APIcategory, "S14", "pts each)"), HorizontalAlignmentType.Left, true, false, false);
                            OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, issueColor, OfficeWordAPIUtil.WhiteTextColor, headerTable);

                            conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph(currentIssueScore.ToString(), HorizontalAlignmentType.Center, false, false, false);

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            Run rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + dataObj.issueSum.ElementAt(0).ToString() + ": " + percentage.ToString() + "%", false, false, false);
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);

                            // logic for Up and Down red and green arrows and deltas
                            // create text for sous cell
                            Paragraph arrowUpOrDown = new Paragraph();
                            // Both sums are taken as stored. For current 30 and previous 50 the
                            // difference is -20, giving DownArrow("20") and a green cell. For
                            // current 50 and previous 30 it is UpArrow("20") and red.
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                delta = currentIssueScore - previousIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.UpArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                delta = previousIssueScore - currentIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.DownArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore == 0)
                            {
                                arrowUpOrDown = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            }
                            Cell centerCell = new Cell();
                            Cell newCell = new Cell();
                            centerCell.Add(arrowUpOrDown);
                            Paragraph pb = new Paragraph();
                            Run rc = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S19", "Previous Score: ") + " ", true, true, false);
                            Run rd = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + dataObj.issueMultiplier.ElementAt(1).ToString() + " = " + dataObj.issueSum.ElementAt(1).ToString() + ": " + percentage2.ToString() + "%", false, false, false);
                            // Never true in this branch, since the previous element holds its
                            // marker, so the previous equation stays unstruck.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                rc.SingleStrikethrough = ExtendedBoolean.True;
                                rd.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            pb.Add(rc);
                            pb.Add(rd);
                            newCell.Add(pb);
                            Row deltaRow = new Row();
                            deltaRow.Add(centerCell);
                            deltaRow.Add(newCell);
                            OfficeWordAPIUtil.AddRowToTable(headerTable, deltaRow, 1);
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "red");
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(centerCell, "green");
                            }

                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun("", false, false, false);
                                int cfrCounter = dataObj.issueCFR.Split(';').Length;
                                foreach (String text in dataObj.issueCFR.Split(';'))
                                {
                                    if (cfrCounter <= 1)
                                    {
                                        cfrRun2.AddText(text);
                                    }
                                    else
                                    {
                                        cfrRun2.AddText(text);
                                        cfrRun2.AddBreak();
                                    }
                                    cfrCounter--;
                                }
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }

                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p2 = new Paragraph();
                            Run r5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r6 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p2.Add(r5);
                            p2.Add(r6);
                            ThirdRow[1] = p2;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            FifthRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p3 = new Paragraph();
                            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r8 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            p3.Add(r7);
                            p3.Add(r8);
                            FifthRow[1] = p3;
                            OfficeWordAPIUtil.CreateRow(FifthRow, tableSizeSetting, headerTable, "", 1);

                            // Skipped here for the same reason, so a fully active comparison entry
                            // ends with its recommendation row.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                            {
                                Paragraph[] PrevRow = new Paragraph[2];
                                PrevRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                PrevRow[1] = new Paragraph();
                                PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S21", "Previous") + " " + IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false));
                                PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(dataObj.issueException[1], false, false, false));
                                OfficeWordAPIUtil.CreateRow(PrevRow, tableSizeSetting, headerTable, "", 1);
                            }

                            // insert table
                            OfficeWordAPIUtil.TableTextSize(headerTable);
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            counter++;
                        }
                    }

                }
            }
            // The second pass walks the same dataset again and writes only what the first pass
            // left out. Every table it writes lands after all first-pass tables. counter continues
            // from where the first pass stopped.
            List<IssueObj> conditionalData = new List<IssueObj>();
            foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
            {
                if (entry.Key == 1)
                {
                    // create legend data
                    conditionalData = OrderData(entry.Value);
                    conditionalData.Reverse();
                    foreach (IssueObj dataObj in conditionalData)
                    {
                        // Same current-period sum as the first pass. Issues above zero were
                        // already written there, so this pass takes sums of zero or less.
                        int issueScore = dataObj.issueSum.ElementAt(0);
                        // legend for chart
                        if (issueScore > 0)
                        {
                            continue;
                        }
                        else
                        {
                            // Each entry again gets a fresh table, so nothing from an earlier
                            // issue leaks into it.
                            headerTable = OfficeWordAPIUtil.BasicTable();

                            // Whether this equals exactly 0 decides the whole look of the entry:
                            // grey band and strikes, or issue color and counter advance.
                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));

                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            // The title is split into separate runs here, unlike the first pass,
                            // so the parenthesized points can be struck through on their own while
                            // the title stays readable.
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " ", HorizontalAlignmentType.Left, true, false, false);
                            Run r9 = OfficeWordAPIUtil.CreateRun("(", true, true, false);
                            Run r10 = OfficeWordAPIUtil.CreateRun((dataObj.issueScore).ToString(), true, true, false);
                            Run r11 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S14", "pts each)"), true, true, false);
                            // When GetPercentage returned exactly 0, the "(", the points and the
                            // S14 string are struck, marking the per-item score as not counting.
                            if (percentage == 0)
                            {
                                r9.SingleStrikethrough = ExtendedBoolean.True;
                                r10.SingleStrikethrough = ExtendedBoolean.True;
                                r11.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            firstRow[1].Add(r9);
                            firstRow[1].Add(r10);
                            firstRow[1].Add(r11);
                            // A zero percentage gets the Disabled band and uses no color.
                            // Otherwise the next color is taken and counter advances, with the
                            // same ElementAt bound as in the first pass.
                            if (percentage == 0)
                            {
                                OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, headerTable);
                            }
                            else
                            {
                                List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                                Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));
                                OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, issueColor, OfficeWordAPIUtil.WhiteTextColor, headerTable);
                                counter++;
                            }


                            // For a zero percentage the left cell prints the literal "0" rather
                            // than issueScore. The two agree for a zero sum but differ for a
                            // negative one.
                            if (percentage == 0)
                            {
                                conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph((0).ToString(), HorizontalAlignmentType.Center, false, false, false);
                            }
                            else
                            {
                                conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph(issueScore.ToString(), HorizontalAlignmentType.Center, false, false, false);
                            }

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            // The unmitigated count is stored in a local only to build the
                            // equation. The equation shape matches the first pass, and only its
                            // value run is struck when the percentage is 0.
                            int multiplier = dataObj.GetUnmitigatedIssueCount();
                            Run rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + "" + multiplier.ToString() + " = " + issueScore.ToString() + ": " + percentage.ToString() + "%", false, false, false);
                            if (percentage == 0)
                            {
                                rb.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);

                            // Unlike the first pass, issueCFR is written as a single run here, so
                            // semicolons stay in the text instead of becoming line breaks.
                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun(dataObj.issueCFR, false, false, false);
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }

                            secondRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p = new Paragraph();
                            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r2 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p.Add(r1);
                            p.Add(r2);
                            secondRow[1] = p;
                            OfficeWordAPIUtil.CreateRow(secondRow, tableSizeSetting, headerTable, "", 1);

                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p1 = new Paragraph();
                            Run r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r4 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            // Only the recommendation text is struck; its label stays plain,
                            // matching how the score equation is handled above.
                            if (percentage == 0)
                            {
                                r4.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            p1.Add(r3);
                            p1.Add(r4);
                            ThirdRow[1] = p1;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            // The exception explanation row is always added for these entries,
                            // even when the percentage is not 0.
                            FifthRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p3 = new Paragraph();
                            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false);
                            // Read through GetIssueExceptionElementOrEmpty rather than by direct
                            // index, unlike the other explanation rows in this method.
                            Run r8 = OfficeWordAPIUtil.CreateRun(GetIssueExceptionElementOrEmpty(dataObj, 0), false, false, false);
                            p3.Add(r7);
                            p3.Add(r8);
                            FifthRow[1] = p3;
                            OfficeWordAPIUtil.CreateRow(FifthRow, tableSizeSetting, headerTable, "", 1);


                            // insert table
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }

                }
                else
                {
                    // create legend data
                    conditionalData = OrderData(entry.Value);
                    // Same reversed ordering as every other walk, so greyed comparison entries
                    // follow the same issue order as the active ones.
                    conditionalData.Reverse();
                    foreach (IssueObj dataObj in conditionalData)
                    {
                        // only issues with both a current and a previous exception
                        if (GetIssueExceptionElementOrEmpty(dataObj, 0).Contains("Xx-No Current Issue-xX") || GetIssueExceptionElementOrEmpty(dataObj, 1).Contains("Xx-No Previous Issue-xX"))
                        {
                            continue;
                        }
                        else
                        {
                            // A color is looked up but not used below, and counter is not advanced
                            // by these tables, so they take no color slot.
                            headerTable = OfficeWordAPIUtil.BasicTable();
                            List<Color> colors = BuildColorMapping(entry.Value.Count, is3D, chartSettings);
                            Independentsoft.Office.Word.Color issueColor = new Independentsoft.Office.Word.Color(colors.ElementAt(counter));

                            double percentage = GetPercentage(totalIssueScore.ElementAt(0), dataObj.issueSum.ElementAt(0));
                            // Both sums are kept as stored, with no zeroing. The arrow below
                            // reflects the raw change even though both equations print 0%.
                            int currentIssueScore = dataObj.issueSum.ElementAt(0);
                            double percentage2 = GetPercentage(totalIssueScore.ElementAt(1), dataObj.issueSum.ElementAt(1));
                            int previousIssueScore = dataObj.issueSum.ElementAt(1);

                            int delta = 0;
                            // do for each issue in legend
                            Paragraph[] firstRow = new Paragraph[2];
                            Paragraph[] conditionalRow = new Paragraph[2];
                            Paragraph[] secondRow = new Paragraph[2];
                            Paragraph[] ThirdRow = new Paragraph[2];
                            Paragraph[] FifthRow = new Paragraph[2];
                            Paragraph[] SixthRow = new Paragraph[2];
                            Paragraph[] CFRrow = new Paragraph[2];

                            // Title runs as in key 1, but the parenthesized points are always
                            // struck here, since both periods are excepted.
                            firstRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            firstRow[1] = OfficeWordAPIUtil.CreateParagraph(dataObj.issueTitle + " ", HorizontalAlignmentType.Left, true, false, false);
                            Run r9 = OfficeWordAPIUtil.CreateRun("(", true, true, false);
                            r9.SingleStrikethrough = ExtendedBoolean.True;
                            Run r10 = OfficeWordAPIUtil.CreateRun((dataObj.issueScore).ToString(), true, true, false);
                            r10.SingleStrikethrough = ExtendedBoolean.True;
                            Run r11 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S14", "pts each)"), true, true, false);
                            r11.SingleStrikethrough = ExtendedBoolean.True;
                            firstRow[1].Add(r9);
                            firstRow[1].Add(r10);
                            firstRow[1].Add(r11);
                            // The band is always Disabled for these entries.
                            OfficeWordAPIUtil.IssueColorRow(firstRow, tableSizeSetting, OfficeWordAPIUtil.Disabled, OfficeWordAPIUtil.WhiteTextColor, headerTable);

                            // The left cell always shows "0" because neither period's score
                            // counts.
                            conditionalRow[0] = OfficeWordAPIUtil.CreateParagraph((0).ToString(), HorizontalAlignmentType.Center, false, false, false);

                            Paragraph pc = new Paragraph();
                            Run ra = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S13", "Current Score: ") + " ", true, true, false);
                            Run rb = new Run();
                            // Issues reaching this point have no marker in element 0, so this test
                            // holds and the current equation is struck. The Equals check compares
                            // whole strings, while the filter above used Contains.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 0).Equals("Xx-No Current Issue-xX"))
                            {
                                // This uses "pts x " as the S15 fallback, unlike the other calls,
                                // and prints a literal 0 as the percentage instead of the computed
                                // value.
                                rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x ") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + currentIssueScore.ToString() + ": " + (0).ToString() + "%", false, false, false);
                                rb.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            else
                            {
                                rb = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x ") + "" + dataObj.GetUnmitigatedIssueCount().ToString() + " = " + currentIssueScore.ToString() + ": " + (0).ToString() + "%", false, false, false);
                            }
                            pc.Add(ra);
                            pc.Add(rb);
                            conditionalRow[1] = pc;

                            OfficeWordAPIUtil.CreateRow(conditionalRow, tableSizeSetting, headerTable, "", 1);
                            //header table
                            Row hearderTableRow = new Row();
                            Cell headerTableCell1 = new Cell();
                            Cell headerTableCell2 = new Cell();
                            hearderTableRow.Add(headerTableCell1);
                            hearderTableRow.Add(headerTableCell2);
                            OfficeWordAPIUtil.AddRowToTable(headerTable, hearderTableRow, 1);

                            // logic for Up and Down red and green arrows and deltas
                            // create text for cell
                            Paragraph arrowUpOrDown = new Paragraph();
                            // For current 30 and previous 50 this gives DownArrow("20"). No text
                            // color is set on these cells, so the arrow keeps the default color.
                            if (currentIssueScore - previousIssueScore > 0)
                            {
                                delta = currentIssueScore - previousIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.UpArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore < 0)
                            {
                                delta = previousIssueScore - currentIssueScore;
                                arrowUpOrDown = OfficeWordAPIUtil.DownArrow(delta.ToString());
                            }
                            else if (currentIssueScore - previousIssueScore == 0)
                            {
                                arrowUpOrDown = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            }
                            headerTableCell1.Add(arrowUpOrDown);
                            Paragraph pb = new Paragraph();
                            Run rc = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S19", "Previous Score: ") + " ", true, true, false);
                            Run rd = new Run();
                            // Element 1 has no marker in every case reaching here, so the previous
                            // equation is struck. A space is placed between the S15 string and the
                            // multiplier.
                            if (!GetIssueExceptionElementOrEmpty(dataObj, 1).Equals("Xx-No Previous Issue-xX"))
                            {
                                rd = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + " " + dataObj.issueMultiplier.ElementAt(1).ToString() + " = " + previousIssueScore.ToString() + ": " + (0).ToString() + "%", false, false, false);
                                rd.SingleStrikethrough = ExtendedBoolean.True;
                            }
                            else
                            {
                                rd = OfficeWordAPIUtil.CreateRun(dataObj.issueScore.ToString() + IL8NHelper._getstring(APIcategory, "S15", "pts x") + " " + dataObj.issueMultiplier.ElementAt(1).ToString() + " = " + previousIssueScore.ToString() + ": " + (0).ToString() + "%", false, false, false);
                            }
                            pb.Add(rc);
                            pb.Add(rd);
                            headerTableCell2.Add(pb);

                            // Requirement text is written as one run, as in the key 1 second pass,
                            // with semicolons left in place.
                            if (!String.IsNullOrEmpty(dataObj.issueCFR))
                            {
                                CFRrow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Paragraph pa = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                Run cfrRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S16", "Requirement: ") + " ", true, true, false);
                                Run cfrRun2 = OfficeWordAPIUtil.CreateRun(dataObj.issueCFR, false, false, false);
                                pa.Add(cfrRun1);
                                pa.Add(cfrRun2);
                                CFRrow[1] = pa;

                                OfficeWordAPIUtil.CreateRow(CFRrow, tableSizeSetting, headerTable, "", 1);
                            }

                            ThirdRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p2 = new Paragraph();
                            Run r5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S17", "Issue: ") + " ", true, true, false);
                            Run r6 = OfficeWordAPIUtil.CreateRun(dataObj.issueIssue, false, false, false);
                            p2.Add(r5);
                            p2.Add(r6);
                            ThirdRow[1] = p2;
                            OfficeWordAPIUtil.CreateRow(ThirdRow, tableSizeSetting, headerTable, "", 1);

                            FifthRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                            Paragraph p3 = new Paragraph();
                            Run r7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S18", "Recommendation: ") + " ", true, true, false);
                            Run r8 = OfficeWordAPIUtil.CreateRun(dataObj.issueRecomendation, false, false, false);
                            // The recommendation is always struck here, since no period's score
                            // counts for these entries.
                            r8.SingleStrikethrough = ExtendedBoolean.True;
                            p3.Add(r7);
                            p3.Add(r8);
                            FifthRow[1] = p3;
                            OfficeWordAPIUtil.CreateRow(FifthRow, tableSizeSetting, headerTable, "", 1);

                            // Any exception thrown inside is caught and discarded, for example one
                            // from reading a missing exception element. Rows added before the
                            // throw stay, and the table is still styled and inserted below.
                            try
                            {
                                // Strings compare by value here. Element 0 reached this point
                                // without its marker, so when it can be read the current
                                // explanation row is written.
                                if (dataObj.issueException[0] != "Xx-No Current Issue-xX")
                                {
                                    Paragraph[] gg = new Paragraph[2];
                                    gg[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    gg[1] = new Paragraph();
                                    gg[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false));
                                    gg[1].Add(OfficeWordAPIUtil.CreateRun(dataObj.issueException[0], false, false, false));
                                    OfficeWordAPIUtil.CreateRow(gg, tableSizeSetting, headerTable, "", 1);
                                }
                                // The previous explanation is added only when it differs from the
                                // current one, so an unchanged exception appears once. Both
                                // elements "Accepted risk" give one row; "Accepted risk" then
                                // "Scheduled" give two.
                                if (dataObj.issueException[1] != "Xx-No Previous Issue-xX" && dataObj.issueException[0] != dataObj.issueException[1])
                                {
                                    Paragraph[] PrevRow = new Paragraph[2];
                                    PrevRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    PrevRow[1] = new Paragraph();
                                    PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(APIcategory, "S21", "Previous") + " " + IL8NHelper._getstring(APIcategory, "S20", "Exception Explanation: ") + " ", true, true, false));
                                    PrevRow[1].Add(OfficeWordAPIUtil.CreateRun(dataObj.issueException[1], false, false, false));
                                    OfficeWordAPIUtil.CreateRow(PrevRow, tableSizeSetting, headerTable, "", 1);
                                }
                            }
                            catch (Exception) { }

                            // insert table
                            OfficeWordAPIUtil.TableTextSize(headerTable);
                            // Inserted after TableTextSize, like the other comparison tables. Two
                            // empty paragraphs then separate it from the next entry.
                            doc.Body.Add(headerTable);
                            // large empty spaces
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                }
            }
        }
    }
}
