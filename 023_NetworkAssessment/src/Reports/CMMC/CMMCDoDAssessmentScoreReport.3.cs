/*
 * Builds parts of the CMMC DoD assessment score report in a Word document: localized status
 * labels, two tables of point deductions, and helpers that add headings and paragraphs. The
 * two-column table takes three parallel lists that give each row its text, its style tokens and
 * its alignments. The four-column table turns plan-of-action rows into rows colored by status and
 * ends with a row that totals their point values. Both table builders pass every row through
 * AddColoredRowToDodLeftRightColTable, which adds the shared padding and black borders and then
 * appends the row. The status cells are colored by comparing them with these localized labels, so
 * the mapping and the coloring must use the same strings.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.CMMC.Util;

namespace NetworkAssessment.Reports.CMMC
{
    public partial class CMMCDoDAssessmentScoreReport
    {
        /// <summary>
        /// Returns true when the highest level is 3 or more: 3 or 4 gives true, 2 gives false.
        /// </summary>
        public bool HasLevel3(int maxlevel)
        {
            return maxlevel >= 3;
        }

        /// <summary>
        /// Adds exactly one of the two rows to rowlist, the one with the lower ResultDodPointValue.
        /// On a tie the not-implemented row wins. For example, values 3 and 5 add the row holding
        /// 3, and 4 and 4 add prNotImplemented. The list is changed in place, so the caller's list
        /// grows by one row on every call.
        /// </summary>
        public static void AddNotImplementedPlannedRow(ref List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> rowlist, CMMCCUIPlanofActionandMilestonesReport.PlanRow prNotImplemented, CMMCCUIPlanofActionandMilestonesReport.PlanRow prPlanned)
        {
            if (prNotImplemented.ResultDodPointValue < prPlanned.ResultDodPointValue)
                rowlist.Add(prNotImplemented);
            else if (prPlanned.ResultDodPointValue < prNotImplemented.ResultDodPointValue)
                rowlist.Add(prPlanned);
            else if (prNotImplemented.ResultDodPointValue == prPlanned.ResultDodPointValue)
                rowlist.Add(prNotImplemented);
        }

        /// <summary>
        /// Each label is looked up through IL8NHelper under its own key, and the English text is
        /// the fallback. The starred form is the same label with "*" appended, and
        /// GetFastDictDod4ColTable gives it the same green styling as the plain label.
        /// </summary>
        public static string implementedString() { return IL8NHelper._getstring(category, "S84", "Implemented"); }
        public static string implementedStarString() { return IL8NHelper._getstring(category, "S84", "Implemented") + "*"; }
        public static string partiallyImplementedString() { return IL8NHelper._getstring(category, "S219", "Partially Implemented"); }
        public static string notImplementedString() { return IL8NHelper._getstring(category, "S85", "Not Implemented"); }
        public static string plannedString() { return IL8NHelper._getstring(category, "S86", "Planned"); }
        public static string notApplicableString() { return IL8NHelper._getstring(category, "S87", "Not Applicable"); }

        /// <summary>
        /// Builds a table that is leftColWidth + rightColWidth percent wide, with one row per
        /// key/value pair. The colors and aligns lists are indexed in step with
        /// leftAndRightColKvps, so each must hold at least as many entries or the indexer throws.
        /// Each color pair holds a style token for the left cell (Key) and for the right cell
        /// (Value). A token that matches no known name is used directly as the cell's shading hex.
        /// </summary>
        public static Table GetFastDictTableDod2Col(int leftColWidth,
                                                        int rightColWidth,
                                                        List<KeyValuePair<string, string>> leftAndRightColKvps,
                                                        List<KeyValuePair<string, string>> leftAndRightColKvpsColors,
                                                        List<KeyValuePair<HorizontalAlignmentType,HorizontalAlignmentType>> leftAndRightColKvpsAligns)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, leftColWidth + rightColWidth);
            // With no pairs, the table is returned with its width set but no rows.
            if (leftAndRightColKvps.Count == 0)
            {
                return table;
            }
            int[] colwidths = new int[] { leftColWidth, rightColWidth };

            for (int j = 0; j < leftAndRightColKvps.Count; j++)
            {
                var o = leftAndRightColKvps[j];
                var kvpsColors = leftAndRightColKvpsColors[j];
                var kvpsAligns = leftAndRightColKvpsAligns[j];
                Row row = new Row();

                string left = o.Key;
                string right = o.Value;

                Paragraph para1;
                Cell leftpCell;
                // The left cell starts bold through CreateParagraph. The style branches below can
                // then set bold on or off.
                para1 = OfficeWordAPIUtil.CreateParagraph(left, HorizontalAlignmentType.Left, true, false, false);

                // The alignment passed to CreateParagraph is replaced here by the caller's
                // alignment for the left column.
                para1.HorizontalTextAlignment = kvpsAligns.Key;
                leftpCell = OfficeWordAPIUtil.CreateCell(para1, colwidths[0]);
                if (kvpsColors.Key.Equals(WHITEBG_BLACKTEXT))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, false);
                }
                else if (kvpsColors.Key.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, blueHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if(kvpsColors.Key.Equals(GREENBG_GREENTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, greenHighlightHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Key.Equals(REDBG_REDTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, redHighlightHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Key.Equals(ORANGEBG_BROWNTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, iowColorBrownForOrange);
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, orangeHighlightHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Key.Equals(YELLOWBG_BROWNTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, iowColorBrown);
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, yellowHighlightHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Key.Equals(GRAYBG_BLACKTEXT_BOLD))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(leftpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, grayHighlightHex);
                    leftpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "white");
                    OfficeWordAPIUtil.SetCellShadeHex(leftpCell, kvpsColors.Key);
                }
                row.Add(leftpCell);

                Paragraph para2;
                Cell rightpCell;
                para2 = OfficeWordAPIUtil.CreateParagraph(right, HorizontalAlignmentType.Left, false, false, false);
                para2.HorizontalTextAlignment = kvpsAligns.Value;
                rightpCell = OfficeWordAPIUtil.CreateCell(para2, colwidths[1]);
                OfficeWordAPIUtil.SetCellTextColor(rightpCell, "black");
                // numval stays 0 unless the right token contains "CALCULATE_NUMERIC" and the right
                // text parses as an int. Text such as "N/A" fails to parse and leaves 0, so it is
                // never treated as negative. For example, right "-3" gives -3, which turns the
                // text red in the numeric branches below.
                int numval = 0;
                if (kvpsColors.Value.Contains("CALCULATE_NUMERIC"))
                {
                    try
                    {
                        numval = int.Parse(right);
                    }
                    catch (Exception)
                    {
                        //intentionally ignored
                    }
                }
                // The three numeric styles differ only in how a negative value is shown. The first
                // uses red text, the second uses red bold text, and the third uses a red highlight
                // shade with the text left black. Zero and positive values keep black text in all
                // three.
                if (kvpsColors.Value.Equals(CALCULATE_NUMERIC_HEX_VCENTER))
                {
                    if (numval < 0)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(rightpCell, "red");
                    }
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Value.Equals(CALCULATE_NUMERIC_HEX_BOLD_IF_RED_VCENTER))
                {
                    if (numval < 0)
                    {
                        OfficeWordAPIUtil.SetCellTextColor(rightpCell, "red");
                        OfficeWordAPIUtil.SetCellTextBoldness(rightpCell, true);
                    }
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Value.Equals(CALCULATE_NUMERIC_HEX_HIGHLIGHT_IF_RED_VCENTER))
                {
                    if (numval < 0)
                    {
                        OfficeWordAPIUtil.SetCellShadeHex(rightpCell, redHighlightHex);
                    }
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Value.Equals(BOLD_BLACK_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(rightpCell, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(rightpCell, true);
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Value.Equals(BLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(rightpCell, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(rightpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(rightpCell, blueHex);
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Value.Equals(LIGHTBLUEHEX_WHITETEXT_BOLD_VCENTER))
                {
                    OfficeWordAPIUtil.SetCellTextColor(rightpCell, "white");
                    OfficeWordAPIUtil.SetCellTextBoldness(rightpCell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(rightpCell, lightBlueHex);
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (kvpsColors.Key.Equals(WHITEBG_BLACKTEXT))
                {
                    OfficeWordAPIUtil.SetCellTextColor(leftpCell, "black");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellShadeHex(rightpCell, kvpsColors.Value);
                    rightpCell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                row.Add(rightpCell);
                // Borders and padding are added here, after both cells are in the row, and the row
                // is appended to the table.
                AddColoredRowToDodLeftRightColTable(table, row);
            }
            return table;
        }

        /// <summary>
        /// Applies the common cell formatting to every cell in the row and then appends the row to
        /// the table. It also returns the row so that callers can keep a reference. Call it only
        /// after all cells have been added, because cells added later get none of this formatting.
        /// </summary>
        public static Row AddColoredRowToDodLeftRightColTable(Table table, Row row)
        {
            Independentsoft.Office.Word.Color color = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
            foreach (Cell cell in row.Content)
            {
                // 113 is applied both as paragraph spacing before and after, and as the left and
                // right cell margin in dxa (twentieths of a point), which is about 5.65 pt. Any
                // spacing CreateParagraph set earlier is replaced by a fresh Spacing object.
                int coldspc = 113;
                foreach (Paragraph para in cell.Content)
                {
                    para.Spacing = new Spacing();
                    para.Spacing.Before = coldspc;
                    para.Spacing.After = coldspc;
                }
                cell.LeftMarginException = new Width(TableWidthUnit.Dxa, coldspc);
                cell.RightMarginException = new Width(TableWidthUnit.Dxa, coldspc);

                // Each cell gets a single black border on all four sides, which draws a full grid
                // without relying on the table's own borders.
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single);
                ((Border)cell.TopBorder).Color = color;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);
                ((Border)cell.LeftBorder).Color = color;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                ((Border)cell.BottomBorder).Color = color;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                ((Border)cell.RightBorder).Color = color;
            }
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Builds the full-width table for one control family. It has a blue header row, one row
        /// per PlanRow, and a closing blue row with the sum of ResultDodPointValue. An empty list
        /// returns a table with no rows, so no header and no total row appear.
        /// </summary>
        public static Table GetFastDictDod4ColTable(List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> prs)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 100);
            if (prs.Count == 0)
            {
                return table;
            }
            // The column widths are percentages that add up to 100: 39 + 13 + 9 + 39.
            int[] colwidths = new int[4];
            colwidths[0] = 39;
            colwidths[1] = 13;
            colwidths[2] = 9;
            colwidths[3] = 39;

            Paragraph[] paras = new Paragraph[4];
            paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S89", "Security Requirement"), HorizontalAlignmentType.Center, true, false, false);
            paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S90", "Control Implementation Status"), HorizontalAlignmentType.Center, true, false, false);
            paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Control Point Value Deducted"), HorizontalAlignmentType.Center, true, false, false);
            paras[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Comments (DoD Supplied Guidance)"), HorizontalAlignmentType.Center, true, false, false);

            Row row1 = new Row();
            for (int i = 0; i < paras.Length; i++)
            {
                Cell cell = OfficeWordAPIUtil.CreateCell(paras[i], colwidths[i]);
                OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                OfficeWordAPIUtil.SetCellTextBoldness(cell, true);
                OfficeWordAPIUtil.SetCellShadeHex(cell, blueHex);
                cell.VerticalAlignment = VerticalAlignmentType.Center;
                row1.Add(cell);
            }
            // The header row is explicitly not marked as a Word header row, so it is not repeated
            // at the top of later pages.
            row1.Header = ExtendedBoolean.False;
            AddColoredRowToDodLeftRightColTable(table, row1);

            foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow pr in prs)
            {
                Row row = new Row();
                string ccn = pr.ColBControlNumber;
                string cis = pr.ColCControlImplementationStatus;
                string pv = pr.ResultDodPointValue + "";
                string dc = pr.DodComment;
                // Converts the plan-of-action status strings into this report's labels. A status
                // that matches none of them is shown unchanged and gets no status coloring below.
                // A not-applicable status also replaces the point value text with the NA string,
                // but the numeric value still counts toward the total.
                if (cis.Equals(CMMCCUIPlanofActionandMilestonesReport.yesString()))
                {
                    cis = implementedString();
                }
                else if (cis.Equals(CMMCCUIPlanofActionandMilestonesReport.yesWCcwString()))
                {
                    cis = implementedStarString();
                }
                else if (cis.Equals(CMMCCUIPlanofActionandMilestonesReport.noString()))
                {
                    cis = notImplementedString();
                }
                else if (cis.Equals(CMMCCUIPlanofActionandMilestonesReport.NAString()))
                {
                    cis = notApplicableString();
                    pv = CMMCCUIPlanofActionandMilestonesReport.NAString();
                }
                else if (cis.Equals(CMMCCUIPlanofActionandMilestonesReport.plannedString()))
                {
                    cis = plannedString();
                }

                Cell b0cell = null;

                Paragraph colAb0 = null;

                string eachb = ccn;
                string b0st = eachb;
                string b1st = "";

                // The control number is split at its first colon. The part up to and including the
                // colon is bold, and the rest follows as a plain run. For example, "ID: text"
                // shows a bold "ID:" followed by " text". Without a colon the whole string is one
                // plain paragraph.
                if (ccn.Contains(":"))
                {
                    int beginOffset = eachb.IndexOf(':');
                    b0st = eachb.Substring(0, beginOffset + 1);
                    b1st = eachb.Substring(beginOffset + 1);
                    colAb0 = OfficeWordAPIUtil.CreateParagraph(b0st, HorizontalAlignmentType.Left, true, false, false);
                    Run trun = new Run(b1st);
                    colAb0.Add(trun);
                }
                else
                {
                    colAb0 = OfficeWordAPIUtil.CreateParagraph(ccn, HorizontalAlignmentType.Left, false, false, false);
                }
                b0cell = OfficeWordAPIUtil.CreateCell(colAb0, colwidths[0]);
                OfficeWordAPIUtil.SetCellTextColor(b0cell, "black");
                row.Add(b0cell);

                Paragraph b1para = null;
                Cell b1cell = null;

                b1para = OfficeWordAPIUtil.CreateParagraph(cis, HorizontalAlignmentType.Center, true, false, false);
                b1cell = OfficeWordAPIUtil.CreateCell(b1para, colwidths[1]);
                // The status cell is colored by matching the label produced above. Implemented and
                // implemented-with-star share the green style. A partially-implemented label is
                // never produced by the mapping above, so that branch matches only when the row
                // already holds that exact label.
                if (cis.Equals(implementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, greenHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (cis.Equals(implementedStarString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, iowColorDarkGreen);
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, greenHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (cis.Equals(notImplementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, redHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (cis.Equals(partiallyImplementedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, iowColorBrownForOrange);
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, orangeHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (cis.Equals(plannedString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, iowColorBrown);
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, yellowHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (cis.Equals(notApplicableString()))
                {
                    OfficeWordAPIUtil.SetCellTextColor(b1cell, "black");
                    OfficeWordAPIUtil.SetCellTextBoldness(b1cell, true);
                    OfficeWordAPIUtil.SetCellShadeHex(b1cell, grayHighlightHex);
                    b1cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                row.Add(b1cell);

                Paragraph b2para = null;
                Cell b2cell = null;

                b2para = OfficeWordAPIUtil.CreateParagraph(pv, HorizontalAlignmentType.Center, false, false, false);
                b2cell = OfficeWordAPIUtil.CreateCell(b2para, colwidths[2]);
                b2cell.VerticalAlignment = VerticalAlignmentType.Center;
                row.Add(b2cell);

                Paragraph b3para = null;
                Cell b3cell = null;

                b3para = OfficeWordAPIUtil.CreateParagraph(dc, HorizontalAlignmentType.Left, false, false, false);
                b3cell = OfficeWordAPIUtil.CreateCell(b3para, colwidths[3]);
                row.Add(b3cell);

               AddColoredRowToDodLeftRightColTable(table, row);
            }
            // The total adds ResultDodPointValue over every row, including not-applicable rows
            // whose cell shows the NA text. For example, rows with 1, 3 and 5 give a total of 9.
            Row rowAs = new Row();
            int totald = 0;
            foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow r in prs)
            {
                totald += r.ResultDodPointValue;
            }
            string asl0st = IL8NHelper._getstring(category, "S93", "Total Points to be Deducted for this Control Family");
            // Only the label cell and the total cell hold text. The other two are empty strings
            // styled the same blue, so the row reads as one band across the table.
            string asl1st = "";
            string asl2st = totald + "";
            string asl3st = "";

            Paragraph ascol0para = null;
            Cell ascol0celld = null;
            ascol0para = OfficeWordAPIUtil.CreateParagraph(asl0st, HorizontalAlignmentType.Center, true, false, false);
            ascol0celld = OfficeWordAPIUtil.CreateCell(ascol0para, colwidths[0]);
            OfficeWordAPIUtil.SetCellTextColor(ascol0celld, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(ascol0celld, true);
            OfficeWordAPIUtil.SetCellShadeHex(ascol0celld, blueHex);
            ascol0celld.VerticalAlignment = VerticalAlignmentType.Center;
            rowAs.Add(ascol0celld);

            Paragraph ascol1para = null;
            Cell ascol1celld = null;
            ascol1para = OfficeWordAPIUtil.CreateParagraph(asl1st, HorizontalAlignmentType.Center, true, false, false);
            ascol1celld = OfficeWordAPIUtil.CreateCell(ascol1para, colwidths[1]);
            OfficeWordAPIUtil.SetCellTextColor(ascol1celld, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(ascol1celld, true);
            OfficeWordAPIUtil.SetCellShadeHex(ascol1celld, blueHex);
            ascol1celld.VerticalAlignment = VerticalAlignmentType.Center;
            rowAs.Add(ascol1celld);

            Paragraph ascol2para = null;
            Cell ascol2celld = null;
            ascol2para = OfficeWordAPIUtil.CreateParagraph(asl2st, HorizontalAlignmentType.Center, false, false, false);
            ascol2celld = OfficeWordAPIUtil.CreateCell(ascol2para, colwidths[2]);
            OfficeWordAPIUtil.SetCellTextColor(ascol2celld, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(ascol2celld, true);
            OfficeWordAPIUtil.SetCellShadeHex(ascol2celld, blueHex);
            ascol2celld.VerticalAlignment = VerticalAlignmentType.Center;
            rowAs.Add(ascol2celld);

            Paragraph ascol3para = null;
            Cell ascol3celld = null;
            ascol3para = OfficeWordAPIUtil.CreateParagraph(asl3st, HorizontalAlignmentType.Left, false, false, false);
            ascol3celld = OfficeWordAPIUtil.CreateCell(ascol3para, colwidths[3]);
            OfficeWordAPIUtil.SetCellTextColor(ascol3celld, "white");
            OfficeWordAPIUtil.SetCellTextBoldness(ascol3celld, true);
            OfficeWordAPIUtil.SetCellShadeHex(ascol3celld, blueHex);
            ascol3celld.VerticalAlignment = VerticalAlignmentType.Center;
            rowAs.Add(ascol3celld);

            AddColoredRowToDodLeftRightColTable(table, rowAs);
            return table;
        }

        /// <summary>
        /// Scans the raw plan-of-action statuses, before any conversion to labels. If at least one
        /// matches the with-CCW status, a blank paragraph and then the see-CCW paragraph are added
        /// once, however many rows match.
        /// </summary>
        public static void AddSeeCCWIfHasYesWCCW(WordDocument doc, List<CMMCCUIPlanofActionandMilestonesReport.PlanRow> prs)
        {
            bool hasYesCCW = false;
            foreach (CMMCCUIPlanofActionandMilestonesReport.PlanRow pr in prs)
            {
                if (pr.ColCControlImplementationStatus.Equals(CMMCCUIPlanofActionandMilestonesReport.yesWCcwString()))
                {
                    hasYesCCW = true;
                }
            }
            if (hasYesCCW)
            {
                AddEmptyPara(doc);
                CMMCEoCHelperNA.AddParaSeeCCW(doc);
            }
        }

        /// <summary>
        /// Builds one paragraph with a run for each string in allRuns, in list order. Formatting is
        /// chosen by string equality with the entries in the optional lists, so every run whose
        /// text equals a listed string gets that formatting, including duplicates. A null list
        /// applies no formatting of that kind.
        /// </summary>
        public static Paragraph GetSpecialFormattingParagraphAddPeriod(List<string> allRuns,
            List<string> underlineRuns = null,
            List<string> italicRuns = null,
            List<string> boldRuns = null,
            string textColor = null,
            bool addPeriod = true)
        {
            Independentsoft.Office.Word.Color color = null;
            RunContentColor runColor = null;
            // One color object is created and shared by all runs. A null or empty textColor leaves
            // every run with its default color.
            if (!string.IsNullOrEmpty(textColor))
            {
                color = OfficeWordAPIUtil.SetColor(textColor);
                runColor = new RunContentColor(color);
            }
            Paragraph para = new Paragraph();
            foreach (string allr in allRuns)
            {
                Run run = new Run(allr);
                if (underlineRuns != null)
                {
                    if (underlineRuns.Contains(allr))
                    {
                        run.Underline = singleUnderline;
                    }
                }
                if (italicRuns != null)
                {
                    if (italicRuns.Contains(allr))
                    {
                        run.Italic = italicOn;
                    }
                }
                if (boldRuns != null)
                {
                    if (boldRuns.Contains(allr))
                    {
                        run.Bold = italicOn;
                    }
                }
                if (!string.IsNullOrEmpty(textColor))
                {
                    run.Color = runColor;
                }
                para.Add(run);
            }
            // When addPeriod is true, periodRun is appended after all the runs, so the period sits
            // directly against the last run's text.
            if (addPeriod)
            {
                para.Add(periodRun);
            }
            return para;
        }

        /// <summary>
        /// AddBM runs before the heading is added, with the same text, which places the bookmark
        /// ahead of the heading paragraph. AddH2 follows the same order with the "Heading 2" style.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        /// <summary>
        /// Adds a left-aligned paragraph with all three style flags off. AddParaItalics below
        /// differs only in its second flag, which is true.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }
        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false); 
        }
    }
}
