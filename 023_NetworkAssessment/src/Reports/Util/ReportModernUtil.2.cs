/*
 * Styles Word table rows for generated reports and appends them to tables built with the
 * Independentsoft Office Word library. Each method applies its styling to every cell of the row it
 * is given: shading, cell margins, borders and sometimes paragraph spacing or text color. Only
 * then does it call table.Add, so a row's stripe color is chosen from how many rows the table held
 * before the add. The two general entry points check OfficeWordAPIUtil.ReportModernizationEnabled
 * and hand the row to the OfficeWordAPIUtil counterparts when it is off. Otherwise they switch on
 * a table-type string, and ReplaceCellTextColorIfUsingDefault recolors cell text along the way.
 */
using System;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Adds a row to an issue summary table with striped shading. Every cell gets a 150 margin
        /// on all four sides, and the stripe color follows the parity of the table's row count
        /// before the add.
        /// </summary>
        public static void AddRowToTableIssueSummaryReportModernization(Table table, Row row, int num)
        {
            // Parity example: a table holding only a header row gives 0, which is even, so the new
            // row takes TableAtlRowColor; with two rows it gives 1 and takes TableRowColor. An
            // empty table gives -1, and -1 % 2 is -1 in C#, so it takes the default color.
            int rows = table.Content.Count - 1;
            int count = 0;

            if (rows % 2 == 0)
            {//alt color
                foreach (Cell blah in row.Content)
                {
                    ShadingPattern solid = ShadingPattern.Solid;

                    Shading shading = new Shading(solid);
                    shading.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                    blah.Shading = shading;
                    // The margins are set after the shading and match the default-color branch
                    // below, so both stripes get the same padding.
                    blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);

                    count++;
                }
            }
            else
            {//default color
                foreach (Cell blah in row.Content)
                {
                    ShadingPattern solid = ShadingPattern.Solid;

                    Shading shading = new Shading(solid);
                    shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                    blah.Shading = shading;

                    blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                    count++;
                }
            }

            // The add comes last so the next call sees one more row and flips the stripe.
            table.Add(row);
        }

        /// <summary>
        /// Adds a table-of-contents row: all cells share TableRowColor shading, with a slim 10
        /// top/bottom margin and 150 at the sides. A right border divides the first num cells, and
        /// the third cell gets a light bottom border.
        /// </summary>
        public static void AddRowToTableReportModernizationToC(Table table, Row row, int num)
        {
            int rows = table.Content.Count - 1;
            int count = 0;


            // The same RightBorder instance is assigned to each qualifying cell of this row rather
            // than a new one per cell.
            RightBorder right = new RightBorder();
            right.Style = StandardBorderStyle.Single;
            right.Color = BLACK_50_PERCENT_WELREDEX;
            right.Width = 15;

            foreach (Cell blah in row.Content)
            {
                ShadingPattern solid = ShadingPattern.Solid;

                Shading shading = new Shading(solid);
                shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                blah.Shading = shading;
                // The top and bottom margins here are much smaller than the 150 used by the other
                // row methods, which keeps contents entries tight.
                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 10);
                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 10);
                blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);

                // Cells are counted from 0, so with num = 2 on a three-cell row only cells 0 and 1
                // get the right border and the last cell has none; num of 0 or less gives no right
                // borders.
                if (count < num)
                {
                    blah.RightBorder = right;
                }

                // Only the cell at index 2 gets this bottom border; a row with fewer than three
                // cells gets none.
                if (count == 2)
                {//Bottom border, black 14%
                    BottomBorder bottom = new BottomBorder();
                    bottom.Style = StandardBorderStyle.Single;
                    bottom.Color = BLACK_14_PERCENT_WELREDEX;
                    bottom.Width = 15;
                    blah.BottomBorder = bottom;
                }

                count++;
            }

            table.Add(row);
        }

        /// <summary>
        /// Recolors the text runs in a cell to the color named by colorText, resolved through
        /// OfficeWordAPIUtil.SetColor. Only runs that pass the default-color test on the Color
        /// property are changed, so a deliberately colored run is meant to keep its color.
        /// </summary>
        public static void ReplaceCellTextColorIfUsingDefault(Cell cell, string colorText)
        {
            // The name is resolved once per call and reused for every run changed below.
            Independentsoft.Office.Word.Color color = OfficeWordAPIUtil.SetColor(colorText);

            RunContentColor defaultColor = new RunContentColor(OfficeWordAPIUtil.DefaultTextColor);
            RunContentColor tableRowColor = new RunContentColor(OfficeWordAPIUtil.TableRowTextColor);

            foreach (var contentCheck in cell.Content)
            {// if color is blank (null), replace it with the color specified from UI

                foreach (var each in cell.Content)
                {
                    // Only paragraphs directly inside the cell are visited; text in a nested table
                    // or other non-paragraph content is left as is.
                    if (each is Paragraph)
                    {
                        Paragraph p = (Paragraph)each;
                        foreach (var run in p.Content)
                        {
                            // Paragraph content that is not a Run, such as other inline elements,
                            // is skipped.
                            if (run is Run)
                            {
                                Run r = (Run)run;

                                // A run whose Color is null always passes. A run that already
                                // holds a color object is left alone unless it is the very same
                                // object as one of the two built above, because the casts to
                                // object make these reference comparisons, not value comparisons.
                                if ((object)r.Color == (object)defaultColor || (object)r.Color == (object)tableRowColor || r.Color == null)//only setting the text color when we are using the default color
                                {
                                    // Each recolored run gets its own new RunContentColor built
                                    // from the resolved color.
                                    r.Color = new RunContentColor(color);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Main row-adding entry point for modernized report tables. It first normalizes its
        /// options, may redirect the row into a nested table, and then styles each cell by table
        /// type before adding the row. It returns the row in the modernized path, or whatever
        /// OfficeWordAPIUtil.AddRowToTable returns when modernization is off.
        /// </summary>
        public static Row AddRowToTableReportModernization(Table table, Row row, int numUnused = 1, string reportModernizationTableType = null, int overrideTopMarginException = -1, int overrideBottomMarginException = -1, bool keepBackgroundColor = false, int overrideRowCount = -1, string revisionId = "",
            bool red = false, bool addColWidths = false, int index = -1, int columnfactor = -1, bool appendAfterLastTableIfAvailable = false, int startingRowIndexBasedOnPreviousTables = -1, string modernizationTableType = null)
        {
            // Precedence is the explicit reportModernizationTableType, then the
            // modernizationTableType alias, then the global default; for example passing only
            // modernizationTableType "cyber insurance survey" selects that branch.
            reportModernizationTableType ??= modernizationTableType ?? OfficeWordAPIUtil.ReportModernizationTableType;
            // index and startingRowIndexBasedOnPreviousTables give the stripe row number like overrideRowCount.
            if (overrideRowCount < 0) overrideRowCount = index >= 0 ? index : startingRowIndexBasedOnPreviousTables;
            // Text is colored red before any cell styling below runs, and this also happens when
            // modernization is off.
            if (red) OfficeWordAPIUtil.ColorRowText(row, "red");
            // Cells without a width take the width of the same column in the table's first row.
            if (addColWidths && table.Content.Count > 0)
            {
                // The loop stops at the shorter of the two rows, and a cell that already has a
                // width keeps it. If the first-row cell has no width, the null-conditional Clone
                // leaves the new cell's width null.
                for (int c = 0; c < row.Content.Count && c < table.Content[0].Content.Count; c++)
                    row.Content[c].Width ??= table.Content[0].Content[c].Width?.Clone();
            }
            // The row goes into a table nested in the last cell of the table when there is one.
            if (appendAfterLastTableIfAvailable && table.Content.Count > 0)
            {
                // From here on, table may be the nested table, so the stripe count and the final
                // add both use the nested table's row count, in both the modernized and the
                // fallback path.
                Row lastRow = table.Content[table.Content.Count - 1];
                Cell lastCell = lastRow.Content.Count > 0 ? lastRow.Content[lastRow.Content.Count - 1] : null;
                // Only one level is followed, and only when the last cell's last content item is
                // itself a Table; otherwise the row goes into the table that was passed in.
                if (lastCell != null && lastCell.Content.Count > 0 && lastCell.Content[lastCell.Content.Count - 1] is Table inner) table = inner;
            }
            if (!String.IsNullOrEmpty(revisionId))
            {
                // An empty or null revisionId leaves any RevisionID already on the row unchanged.
                row.RevisionID = revisionId;
            }

            // The options handled above (red text, column widths, nested-table redirect, revision
            // id) are applied in both paths; the type branches and columnfactor apply only when
            // modernization is on.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Plain style: every row gets the same shading and a gray bottom border, with no
                // striping. An empty type string also lands here.
                if (reportModernizationTableType == "bottom border gray" || String.IsNullOrEmpty(reportModernizationTableType))
                {
                    int rows = overrideRowCount >= 0 ? overrideRowCount : table.Content.Count - 1;
                    int count = 0;

                    // One BottomBorder instance is built per call and shared by all cells of the
                    // row.
                    BottomBorder bottom = new BottomBorder();
                    bottom.Style = StandardBorderStyle.Single;
                    bottom.Color = bottomBorderGray;

                    foreach (Cell blah in row.Content)
                    {
                        ShadingPattern solid = ShadingPattern.Solid;
                        Shading shading = new Shading(solid);

                        // With keepBackgroundColor the new Shading is never assigned, so each cell
                        // keeps whatever shading it already had.
                        if (!keepBackgroundColor)
                        {
                            shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                            blah.Shading = shading;
                        }

                        // Text still set to the default color is switched to the "tabletext"
                        // color, so this runs even when the background is kept.
                        ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");

                        if (blah.Content != null && blah.Content.Count == 1 && blah.Content[0] is Paragraph)
                        {//since margins don't work with cells that contain only a paragraph need to override ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION and set 
                         //paragraph spcaing before and after instead to 
                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                            Paragraph p = (Paragraph)blah.Content[0];
                            // A new Spacing replaces any spacing the paragraph had. Example:
                            // overrideTopMarginException 0 gives Before = 0, while After keeps
                            // ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION.
                            p.Spacing = new Spacing();
                            p.Spacing.Before = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                            p.Spacing.After = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                            if (overrideTopMarginException != -1)
                            {
                                p.Spacing.Before = overrideTopMarginException;
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                p.Spacing.After = overrideBottomMarginException;
                            }
                        }
                        else
                        {
                            // Cells with several items, or a single non-paragraph item, take the
                            // vertical padding as cell margins instead; the overrides replace the
                            // margins here rather than the paragraph spacing.
                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            if (overrideTopMarginException != -1)
                            {
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                            }
                        }

                        // Side margins are fixed at 150 here, but the columnfactor step after the
                        // branches can replace them.
                        blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                        blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                        blah.BottomBorder = bottom;
                        count++;
                    }

                    // The row is added only after every cell is styled.
                    table.Add(row);
                }
                else if (reportModernizationTableType == "header color alternating rows")
                {
                    // Striped style: the parity of the stripe number picks the color, the same
                    // single-paragraph spacing rule applies, and thin borders in the row color are
                    // drawn around every cell.
                    int rows = overrideRowCount >= 0 ? overrideRowCount : table.Content.Count - 1;
                    int count = 0;

                    // Example: with no override and a table of three rows, rows is 2, which is
                    // even, so this row takes TableAtlRowColor and the next one added takes
                    // TableRowColor.
                    if (rows % 2 == 0)
                    {//alt color
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;
                            Shading shading = new Shading(solid);

                            if (!keepBackgroundColor)
                            {
                                shading.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                                blah.Shading = shading;
                            }

                            ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");

                            if (blah.Content != null && blah.Content.Count == 1 && blah.Content[0] is Paragraph)
                            {//since margins don't work with cells that contain only a paragraph need to override ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION and set 
                             //paragraph spcaing before and after instead to 
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                                Paragraph p = (Paragraph)blah.Content[0];
                                p.Spacing = new Spacing();
                                p.Spacing.Before = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                                p.Spacing.After = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                                if (overrideTopMarginException != -1)
                                {
                                    p.Spacing.Before = overrideTopMarginException;
                                }
                                if (overrideBottomMarginException != -1)
                                {
                                    p.Spacing.After = overrideBottomMarginException;
                                }
                            }
                            else
                            {
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                                if (overrideTopMarginException != -1)
                                {
                                    blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                                }
                                if (overrideBottomMarginException != -1)
                                {
                                    blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                                }
                            }

                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                OfficeWordAPIUtil.AddAllCellBorders(blah, StandardBorderStyle.Single, OfficeWordAPIUtil.TableRowColor, 20);//set to 100% of this color so it looks like there are not borders plus have it light gray so when creating a pdf there seams 
                                                                                                                                          //don't border on left and right side
                            }

                            count++;
                        }
                    }
                    else
                    {//default color
                        // Odd stripe numbers take the default row color; apart from that color
                        // this loop matches the alternate one above.
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;
                            Shading shading = new Shading(solid);

                            if (!keepBackgroundColor)
                            {
                                shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                                blah.Shading = shading;
                            }

                            ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");
                        
                            if (blah.Content != null && blah.Content.Count == 1 && blah.Content[0] is Paragraph)
                            {//since margins don't work with cells that contain only a paragraph need to override ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION and set 
                                //paragraph spcaing before and after instead to 
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 0);
                                Paragraph p = (Paragraph)blah.Content[0];
                                p.Spacing = new Spacing();
                                p.Spacing.Before = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                                p.Spacing.After = ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                                if (overrideTopMarginException != -1)
                                {
                                    p.Spacing.Before = overrideTopMarginException;
                                }
                                if (overrideBottomMarginException != -1)
                                {
                                    p.Spacing.After = overrideBottomMarginException;
                                }
                            }
                            else
                            {
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                                if (overrideTopMarginException != -1)
                                {
                                    blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                                }
                                if (overrideBottomMarginException != -1)
                                {
                                    blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                                }
                            }

                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                OfficeWordAPIUtil.AddAllCellBorders(blah, StandardBorderStyle.Single, OfficeWordAPIUtil.TableRowColor, 20);//set to 100% of this color so it looks like there are not borders plus have it light gray so when creating a pdf there seams 
                                                                                                                                          //don't border on left and right side
                            }

                            count++;
                        }
                    }

                    table.Add(row);
                }
                else if (reportModernizationTableType == "cyber insurance survey")
                {
                    // Survey style: striped like the branch above but with uniform 50 margins on
                    // all sides, no text recoloring and no per-cell borders; trailing empty
                    // paragraphs are trimmed afterwards.
                    int rows = overrideRowCount >= 0 ? overrideRowCount : table.Content.Count - 1;

                    if (rows % 2 == 0)
                    {//alt color
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;

                            Shading shading = new Shading(solid);

                            if (!keepBackgroundColor)
                            {
                                shading.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                            }
                            // Unlike the other branches, the Shading is assigned even when
                            // keepBackgroundColor is true, so the cell's shading is replaced by a
                            // solid one with no background color set by this code.
                            blah.Shading = shading;

                            // These margins are the same for both stripes and ignore the top and
                            // bottom override parameters.
                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                        }
                    }
                    else
                    {//default color
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;

                            Shading shading = new Shading(solid);

                            if (!keepBackgroundColor)
                            {
                                shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                            }
                            blah.Shading = shading;

                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 50);
                        }
                    }

                    foreach (Cell blah in row.Content)
                    {//get rid of extra paragraphs, so we don't have excess space in long tables in the cyber insurance document
                        if (blah.Content.Count > 0)
                        {
                            Paragraph p = blah.Content[blah.Content.Count - 1] as Paragraph;
                            if (p != null)
                            {
                                // Emptiness is judged by comparing the paragraph's ToString with
                                // that of a fresh Paragraph. At most one trailing empty paragraph
                                // is removed per cell, and a cell whose only item is an empty
                                // paragraph keeps it.
                                if (p.ToString().Equals(new Paragraph().ToString()) && blah.Content.Count > 1)
                                {//is empty paragraph and there are more than one paragraph in the cell so remove it
                                    blah.Content.RemoveAt(blah.Content.Count - 1);//remove trailing paragraph
                                    // After the removal, the new last item is re-read, since the
                                    // spacing below goes on whatever paragraph now ends the cell.
                                    p = blah.Content[blah.Content.Count - 1] as Paragraph;
                                    if (p == null)
                                    {
                                        // If the cell now ends with something other than a
                                        // paragraph, such as a table, no spacing is applied to
                                        // that cell.
                                        continue;
                                    }
                                }
                                // A new Spacing with After = 260 replaces any earlier spacing on
                                // the last paragraph, including spacing set by an earlier branch.
                                Spacing sp = new Spacing();
                                sp.After = 260;
                                p.Spacing = sp;
                            }
                        }
                    }

                    // The row is added to the table only after the trimming, so the table receives
                    // the trimmed cells.
                    table.Add(row);
                }

                // columnfactor sets the side cell margins in steps of 15 (10 gives the usual 150).
                if (columnfactor > 0)
                {
                    // This runs after whichever branch ran and replaces both side margins.
                    // Example: columnfactor 4 gives 60 on each side, and a value of 0 or less
                    // keeps the branch's margins.
                    foreach (Cell c in row.Content)
                    {
                        c.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 15 * columnfactor);
                        c.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 15 * columnfactor);
                    }
                }
                // For a type string that matches none of the three branches, the row is styled
                // only by columnfactor and returned without being added to the table.
                return row;
            }
            else
            {
                // In the fallback path numUnused is passed on, and the return value is whatever
                // the unmodernized helper returns.
                return OfficeWordAPIUtil.AddRowToTable(table, row, numUnused);
            }
        }

        /// <summary>
        /// Variant of the main entry point that lets the cells at index 1 and 2 take their own
        /// background colors. It supports the plain and striped types, always uses cell margins for
        /// vertical padding, and has no keep-background, nested-table or column options; it falls
        /// back to OfficeWordAPIUtil.AddRowToTableOverrideIndex1And2BackColor when modernization is
        /// off.
        /// </summary>
        public static Row AddRowToTableOverrideIndex1And2BackColorReportModernization(Table table, Row row, Color index1Color, Color index2Color, string reportModernizationTableType, int overrideTopMarginException = -1, int overrideBottomMarginException = -1)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (reportModernizationTableType == "bottom border gray" || String.IsNullOrEmpty(reportModernizationTableType))
                {
                    // The stripe number always comes from the table's current row count here;
                    // there is no override parameter.
                    int rows = table.Content.Count - 1;
                    int count = 0;

                    // All cells of the row share this one gray bottom border.
                    BottomBorder bottom = new BottomBorder();
                    bottom.Style = StandardBorderStyle.Single;
                    bottom.Color = bottomBorderGray;

                    foreach (Cell blah in row.Content)
                    {
                        ShadingPattern solid = ShadingPattern.Solid;

                        Shading shading = new Shading(solid);
                        // Cells are counted from 0. Example: four cells with index1Color set and
                        // index2Color null give cell 1 the given color, and cells 0, 2 and 3 the
                        // row color.
                        if (count == 1 && index1Color != null)
                        {
                            shading.BackgroundColor = index1Color;
                        }
                        else if (count == 2 && index2Color != null)
                        {
                            shading.BackgroundColor = index2Color;
                        }
                        else
                        {
                            shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                        }
                        blah.Shading = shading;

                        // Recoloring runs after the shading, on every cell including the two
                        // specially colored ones.
                        ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");

                        // Unlike AddRowToTableReportModernization, a cell holding a single
                        // paragraph still gets the vertical padding as cell margins, not as
                        // paragraph spacing.
                        blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                        blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                        blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                        blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                       
                        // The overrides are applied after the defaults so that -1 keeps
                        // ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION.
                        if (overrideTopMarginException != -1)
                        {
                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                        }
                        if (overrideBottomMarginException != -1)
                        {
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                        }
                        blah.BottomBorder = bottom;
                        count++;
                    }

                    table.Add(row);
                }
                else if (reportModernizationTableType == "header color alternating rows")
                {
                    // Parity picks the fallback color only; cells 1 and 2 with a non-null override
                    // color show that color on either stripe.
                    int rows = table.Content.Count - 1;
                    int count = 0;

                    if (rows % 2 == 0)
                    {//alt color
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;

                            Shading shading = new Shading(solid);
                            if (count == 1 && index1Color != null)
                            {
                                shading.BackgroundColor = index1Color;
                            }
                            else if (count == 2 && index2Color != null)
                            {
                                shading.BackgroundColor = index2Color;
                            }
                            else
                            {
                                // When no override applies, the cell takes the alternate stripe
                                // color, not the default row color.
                                shading.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                            }
                            blah.Shading = shading;

                            ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");

                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
               
                            if (overrideTopMarginException != -1)
                            {
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                            }
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                // Every cell, including the two specially colored ones, gets
                                // borders in the default row color with width 20.
                                OfficeWordAPIUtil.AddAllCellBorders(blah, StandardBorderStyle.Single, OfficeWordAPIUtil.TableRowColor, 20);//set to 100% of this color so it looks like there are not borders plus have it light gray so when creating a pdf there seams 
                                                                                                                                          //don't border on left and right side
                            }

                            count++;
                        }
                    }
                    else
                    {//default color
                        foreach (Cell blah in row.Content)
                        {
                            ShadingPattern solid = ShadingPattern.Solid;

                            Shading shading = new Shading(solid);
                            if (count == 1 && index1Color != null)
                            {
                                shading.BackgroundColor = index1Color;
                            }
                            else if (count == 2 && index2Color != null)
                            {
                                shading.BackgroundColor = index2Color;
                            }
                            else
                            {
                                // On odd stripe numbers the fallback is the default row color.
                                shading.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                            }
                            blah.Shading = shading;

                            ReportModernUtil.ReplaceCellTextColorIfUsingDefault(blah, "tabletext");

                            blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            blah.RightMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
                            blah.LeftMarginException = new Width(TableWidthUnit.FiftiethPercent, 150);
               
                            if (overrideTopMarginException != -1)
                            {
                                blah.TopMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideTopMarginException);
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                blah.BottomMarginException = new Width(TableWidthUnit.FiftiethPercent, overrideBottomMarginException);
                            }
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                OfficeWordAPIUtil.AddAllCellBorders(blah, StandardBorderStyle.Single, OfficeWordAPIUtil.TableRowColor, 20);//set to 100% of this color so it looks like there are not borders plus have it light gray so when creating a pdf there seams 
                                                                                                                                          //don't border on left and right side
                            }

                            count++;
                        }
                    }

                    // As in the plain branch, the add comes after all cells of the row are styled.
                    table.Add(row);
                }

                // A type string that matches neither branch returns the row without styling it or
                // adding it to the table.
                return row;
            }
            else
            {
                // The override colors are passed on unchanged, and the fallback helper's return
                // value is passed back as is.
                return OfficeWordAPIUtil.AddRowToTableOverrideIndex1And2BackColor(table, row, index1Color, index2Color);
            }
        }
    }
}
