/*
 * Builds and styles Word table rows for the modernized report layout and adds table-of-contents
 * hyperlinks, using the Independentsoft Office Word object model. The row methods that read
 * OfficeWordAPIUtil.ReportModernizationEnabled read it once and either apply modern styling or
 * pass the same arguments to the matching legacy OfficeWordAPIUtil method. Row creators build one
 * cell per paragraph with widths from pctWidth, then pass the row to an Add...ReportModernization
 * method. That method shades the cells, sets margins and borders by table type ('bottom border
 * gray', empty, or 'header color alternating rows') and appends the row to the table. Header
 * creators go through AddHeaderRowToTableReportModernization, ApplyHeaderRowOptions and
 * FinishHeaderRow, which keep adjusting the same row object. The hyperlink helpers reshape
 * subsection lists and forward them to AddHyperlinkToBookmarkOtherFileReportModernization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using NetworkAssessment.IL8N;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
    /// <summary>
    /// In modern mode, styles each cell of row and appends it to table; otherwise the legacy
    /// OfficeWordAPIUtil method does the work. The fifth cell (index 4) is special: when
    /// index4Color is not null it gets that background and white text, while every other cell gets
    /// the row color for the table type. Margin overrides use -1 to mean keep the default. The
    /// modern path returns the same row object that was passed in.
    /// </summary>
    public static Row AddRowToTableOverrideIndex4BackColorWhiteTextReportModernization(Table table, Row row,
            Color index4Color, string reportModernizationTableType, int overrideTopMarginException = -1, int overrideBottomMarginException = -1)
        {
            // Write booleans to variables to avoid repeated global API lookups
            bool isModern = OfficeWordAPIUtil.ReportModernizationEnabled;
            // The flag is read once into isModern; when it is false, all styling below is skipped
            // and control falls through to the legacy call at the end.
            if (isModern)
            {
                // A null or empty table type is styled like 'bottom border gray': cells other than
                // index 4 get TableRowColor, every cell gets a gray single-line bottom border, and
                // rows do not alternate colors.
                if (reportModernizationTableType == "bottom border gray" || string.IsNullOrEmpty(reportModernizationTableType))
                {
                    Independentsoft.Office.Word.Tables.Cell cell;
                    int rowIndex = table.Content.Count - 1; // 0-based row index for alternating logic
                    int currInd = 0;
                    // One BottomBorder object is built before the loop and assigned to each cell
                    // in turn, using the bottomBorderGray color held by this class.
                    var grAyFull = new Independentsoft.Office.Word.BottomBorder();
                    grAyFull.Style = Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER;
                    grAyFull.Color = ReportModernUtil.bottomBorderGray;
                    foreach (var cellRow in row.Content)
                    {
                        // The as cast yields null for any element that is not a Cell, so the row
                        // must hold only cells before it reaches this method.
                        cell = cellRow as Independentsoft.Office.Word.Tables.Cell;
                        Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                        // A new Shading with the Clear pattern is built for each cell, so setting
                        // its background does not affect any other cell.
                        Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);
                        // Example: for a six-cell row with a non-null index4Color, cells 0 to 3
                        // and cell 5 get TableRowColor, and cell 4 gets index4Color with white
                        // text. With index4Color null, all six cells get TableRowColor.
                        if (currInd == 4 && index4Color != null)
                        {
                            defaultShade.BackgroundColor = index4Color;
                            OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                        }
                        else
                        {
                            defaultShade.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                        }
                        cell.Shading = defaultShade;
                        // This runs for every cell after its shading is set, including the index-4
                        // cell that was just given white text.
                        ReplaceCellTextColorIfUsingDefault(cell, "tabletext");
                        // Default padding is ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION above and
                        // below and 150 dxa on each side; dxa is twentieths of a point, so 150 is
                        // 7.5 pt.
                        cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                        cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                        cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);
                        cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);
                        // -1 is the no-override sentinel, and any other value, 0 included,
                        // replaces the default set just above. Example: overrideTopMarginException
                        // 0 leaves the cell with no top padding, while the bottom keeps the
                        // default.
                        if (overrideTopMarginException != -1)
                        {
                            cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideTopMarginException);
                        }
                        if (overrideBottomMarginException != -1)
                        {
                            cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideBottomMarginException);
                        }
                        // Set bottom border gray
                        cell.BottomBorder = grAyFull; ;
                        currInd++;
                    }
                    // The row is appended only after all its cells are styled, so it enters the
                    // table already formatted.
                    table.Add(row);

                }
                else if (reportModernizationTableType == "header color alternating rows")
                {
                    Independentsoft.Office.Word.Tables.Cell cell;
                    // rowIndex is read before this row is added, so it equals the number of
                    // elements already in the table minus one. Example: with only a header row
                    // present, Count is 1 and rowIndex is 0, so the row gets TableAtlRowColor. The
                    // next row sees Count 2 and rowIndex 1, so it gets TableRowColor, which
                    // produces the alternating bands.
                    int rowIndex = table.Content.Count - 1; // 0-based row index for alternating logic
                    int currInd = 0;
                    // Even rowIndex values take this branch. The two parity branches differ only
                    // in the background given to cells other than index 4.
                    if (rowIndex % 2 == 0)
                    {
                        foreach (var cellRow in row.Content)
                        {

                            cell = cellRow as Independentsoft.Office.Word.Tables.Cell;
                            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                            Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);

                            if (currInd == 4 && index4Color != null)
                            {
                                defaultShade.BackgroundColor = index4Color;
                                OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                            }
                            else
                            {
                                // TableAtlRowColor is the band color for even rowIndex values.
                                defaultShade.BackgroundColor = OfficeWordAPIUtil.TableAtlRowColor;
                            }
                            cell.Shading = defaultShade;


                            ReplaceCellTextColorIfUsingDefault(cell, "tabletext");

                            // Add top and bottom margin exceptions
                            cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);
                            cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);

                            if (overrideTopMarginException != -1)
                            {
                                cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideTopMarginException);
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideBottomMarginException);
                            }
                            // Cells of alternating-row tables get single-line borders on all sides
                            // in TableRowColor at width 20, rather than the single gray bottom
                            // border of the other style.
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                // Add cell borders
                                OfficeWordAPIUtil.AddAllCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor
                                    , 20);

                            }
                            currInd++;
                        }
                    }
                    else
                    {
                        foreach (var cellRow in row.Content)
                        {

                            cell = cellRow as Independentsoft.Office.Word.Tables.Cell;
                            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                            Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);
                            if (currInd == 4 && index4Color != null)
                            {
                                defaultShade.BackgroundColor = index4Color;
                                OfficeWordAPIUtil.SetCellTextColor(cell, "white");
                            }
                            else
                            {
                                // Odd rowIndex values use TableRowColor, the same color as rows in
                                // the bottom-border style.
                                defaultShade.BackgroundColor = OfficeWordAPIUtil.TableRowColor;
                            }
                            cell.Shading = defaultShade;

                            ReplaceCellTextColorIfUsingDefault(cell, "tabletext");

                            // Add top and bottom margin exceptions
                            cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                            cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);
                            cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);

                            if (overrideTopMarginException != -1)
                            {
                                cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideTopMarginException);
                            }
                            if (overrideBottomMarginException != -1)
                            {
                                cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, overrideBottomMarginException);
                            }
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                // Add cell borders
                                OfficeWordAPIUtil.AddAllCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor, 20);

                            }

                            currInd++;
                        }
                    }

                    // Both parity branches fall through to this single append.
                    table.Add(row);
                }

                // A table type that matches neither string skips both branches, so the row is
                // returned unstyled and is not added to the table.
                return row;
            }
            // fallback to legacy behavior
            return OfficeWordAPIUtil.AddRowToTableOverrideIndex4BackColorWhiteText(
                table, row, index4Color);
        }


        /// <summary>
        /// Builds a row with one cell per paragraph, where cell i takes pctWidth[i], so pctWidth
        /// needs at least as many entries as contents. In modern mode the row is styled and added
        /// through AddRowToTableReportModernization with the configured table type. Otherwise the
        /// arguments, including rightBorderIndexUnused, go to OfficeWordAPIUtil.CreateRow.
        /// </summary>
        public static Row CreateRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents, int[] pctWidth,
    Table reportModernizationTable, string revisionId = "", int rightBorderIndexUnused = 1)
        {
            // Write booleans to variables to avoid repeated global API lookups
            bool isModern = OfficeWordAPIUtil.ReportModernizationEnabled;
            if (isModern)
            {
                Row row = new Row();
                // A null or empty revisionId leaves RevisionID unset rather than writing an empty
                // value.
                if (!string.IsNullOrEmpty(revisionId))
                {
                    row.RevisionID = revisionId;
                }
                int i = 0;
                foreach (Independentsoft.Office.Word.Paragraph par in contents)
                {
                    // i++ inside the index moves to the next width after each cell is made; a
                    // pctWidth shorter than contents throws IndexOutOfRangeException here.
                    Independentsoft.Office.Word.Tables.Cell c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);
                    row.Add(c);

                }
                
                // The number argument is fixed at 1 here, while the overload below forwards
                // numUnusedInModern in the same position.
                return AddRowToTableReportModernization(reportModernizationTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            }
            // fallback to legacy behavior
            return OfficeWordAPIUtil.CreateRow(contents, pctWidth, reportModernizationTable, revisionId, rightBorderIndexUnused);
        }

        /// <summary>
        /// Builds the row the same way as the overload above, but the number is a required int that
        /// is passed to both the modern and legacy paths. A call whose fourth argument is a string,
        /// such as (contents, widths, table, "id"), binds to the overload above; a call with an int
        /// there binds to this one.
        /// </summary>
        public static Row CreateRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents, int[] pctWidth,
    Table table, int numUnusedInModern, string revisionId = "")
        {
            // Write booleans to variables to avoid repeated global API lookups
            bool isModern = OfficeWordAPIUtil.ReportModernizationEnabled;
            if (isModern)
            {
                Row row = new Row();
                if (!string.IsNullOrEmpty(revisionId))
                {
                    row.RevisionID = revisionId;
                }
                int i = 0;
                foreach (Independentsoft.Office.Word.Paragraph par in contents)
                {
                    Independentsoft.Office.Word.Tables.Cell c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);
                    row.Add(c);

                }

                return AddRowToTableReportModernization(table, row, numUnusedInModern, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

            }
            // fallback to legacy behavior
            return OfficeWordAPIUtil.CreateRow(contents, pctWidth, table, numUnusedInModern);
        }
        /// <summary>
        /// In modern mode, styles a header row by table type and appends it to the table. Header
        /// cells get zero top and bottom cell margins and carry their vertical space as paragraph
        /// spacing, so the two margin overrides set Spacing.Before and Spacing.After on each
        /// paragraph. Bold and capitals are written on every run in both the true and false case.
        /// After styling, ApplyHeaderRowOptions adjusts margins, alignment and widths, and the row
        /// is flagged as a repeating header. The legacy path applies the same options before
        /// calling OfficeWordAPIUtil.AddHeaderRowToTable.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTableReportModernization(Independentsoft.Office.Word.Tables.Table table,
    Independentsoft.Office.Word.Tables.Row row, int num = 0,
    string reportModernizationTableType = null, bool ToUpper = true, bool IsBold = false,Color overrideHeaderShadingColor = null, int overrideTopMarginException = -1, int overrideBottomMarginException = -1, bool addAllCellBorders = false,
    int columnfactor = -1, bool borders = false, bool autoSizesizeAllColumns = false, bool addParagraphAligmentCenterCell = false, bool addColWidths = false)
        {
            // A null table type falls back to the configured one. An empty string is kept and,
            // like 'bottom border gray', selects the tertiary theme shading below.
            reportModernizationTableType ??= OfficeWordAPIUtil.ReportModernizationTableType;
            // borders is a second name for addAllCellBorders; if either is true, borders are
            // turned on.
            addAllCellBorders |= borders;
            // Write booleans to variables to avoid repeated global API lookups
            bool isModern = OfficeWordAPIUtil.ReportModernizationEnabled;
            if (isModern)
            {
                int i = 0;
                // The foreach casts each element of row.Content to Cell, and the inner loops cast
                // to Paragraph and Run, so a row holding anything else throws
                // InvalidCastException.
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    // Add all cell borders before the header occurs
                    if (reportModernizationTableType == "header color alternating rows" | addAllCellBorders)
                    {
                        // Borders go on before shading and spacing. They apply to alternating-row
                        // tables or whenever addAllCellBorders is set, in TableRowColor at width
                        // 20.
                        OfficeWordAPIUtil.AddAllCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor
                             , 20);
                    }

                    // Set shading for header cells
                    Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);
                    // The background depends on the type: the tertiary theme color for 'bottom
                    // border gray' or empty, and the primary theme color for 'header color
                    // alternating rows'. Any other type sets no background unless
                    // overrideHeaderShadingColor is given.
                    if (reportModernizationTableType == "bottom border gray" || string.IsNullOrEmpty(reportModernizationTableType))
                    {
                        defaultShade.BackgroundColor = GetThemeTertiaryColor();
                        if (IsTheme2020ModernBlack())
                        {
                            defaultShade.BackgroundColor = GetThemeTertiaryColor();
                        }
                    }
                    else if (reportModernizationTableType == "header color alternating rows")
                    {
                        defaultShade.BackgroundColor = GetThemePrimaryColor();
                        if (IsTheme2020ModernBlack())
                        {
                            defaultShade.BackgroundColor = GetThemePrimaryColor();
                        }

                    }
                    // A non-null override replaces whichever theme color was chosen above, for
                    // every table type.
                    if (overrideHeaderShadingColor != null)
                    {
                        defaultShade.BackgroundColor = overrideHeaderShadingColor;
                    }
                    cell.Shading = defaultShade;
                    // Set spacing for header cells
                    cell.BottomMarginException = new Width(TableWidthUnit.dxa, 0);
                    // Top and bottom cell margins are zeroed for headers; the vertical room comes
                    // from the paragraph spacing set in the loop below.
                    cell.TopMarginException = new Width(TableWidthUnit.dxa, 0);
                    // These 150 dxa side margins are replaced later by ApplyHeaderRowOptions when
                    // columnfactor is positive.
                    cell.RightMarginException = new Width(TableWidthUnit.dxa, 150);
                    cell.LeftMarginException = new Width(TableWidthUnit.dxa, 150);

                    foreach (Independentsoft.Office.Word.Paragraph par in cell.Content)
                    {
                        // Header cells need spacing to be set
                        par.Spacing = new Independentsoft.Office.Word.Spacing();
                        // The paragraph's spacing was just replaced by a new Spacing object, which
                        // discards any earlier values. Before and after then default to
                        // HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION.
                        par.Spacing.Before = HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;
                        par.Spacing.After = HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION;

                        // This uses the same -1 sentinel as the row methods, but here an override
                        // changes paragraph spacing, not cell margins. Example:
                        // overrideTopMarginException 0 removes the space above the header text.
                        if (overrideTopMarginException != -1)
                        {
                            par.Spacing.Before = overrideTopMarginException;
                        }
                        if (overrideBottomMarginException != -1)
                        {
                            par.Spacing.After = overrideBottomMarginException;
                        }

                        foreach (Independentsoft.Office.Word.Run r in par.Content)
                        {
                            // Every run first gets TableHeaderTextColor. Alternating-row tables
                            // then replace it with the color GetBestReadableColorAgainstBackground
                            // returns for the primary theme color, which is the background those
                            // headers get.
                            r.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.TableHeaderTextColor);
                            if (reportModernizationTableType == "header color alternating rows")
                            {
                                // set row text color

                                r.Color = new Independentsoft.Office.Word.RunContentColor(GetBestReadableColorAgainstBackground(GetThemePrimaryColor()));
                                if (IsTheme2020ModernBlack())
                                {
                                   
                                }
                            }
                            // Bold is written in both cases, so a run that arrived bold loses it
                            // unless IsBold is true.
                            if (IsBold)
                            {
                                r.Bold = Independentsoft.Office.ExtendedBoolean.True;
                            }
                            else
                            {
                                r.Bold = Independentsoft.Office.ExtendedBoolean.False;
                            }
                            // CapitalLetters shows the text in capitals without changing the
                            // stored characters. It is also written explicitly in both cases.
                            if (ToUpper)
                            {
                                r.CapitalLetters = Independentsoft.Office.ExtendedBoolean.True;
                            }
                            else
                            {
                                // explicitly set  to false
                                r.CapitalLetters = Independentsoft.Office.ExtendedBoolean.False;
                            }
                        }
                    }
                    i++;
                }
                // The options run after the styling loop, so a positive columnfactor overwrites
                // the 150 dxa side margins just set.
                ApplyHeaderRowOptions(table, row, columnfactor, autoSizesizeAllColumns, addParagraphAligmentCenterCell, addColWidths);
                // Header true marks the row to repeat at the top of each page the table spans.
                row.Header = Independentsoft.Office.ExtendedBoolean.True;
                table.Add(row);
                return row;
            }
            // fallback to legacy behavior
            ApplyHeaderRowOptions(table, row, columnfactor, autoSizesizeAllColumns, addParagraphAligmentCenterCell, addColWidths);
            // num is passed only on this legacy path; the modern path above does not use it.
            return OfficeWordAPIUtil.AddHeaderRowToTable(table, row, num);
        }

        /// <summary>
        /// columnfactor sets the side cell margins in steps of 15 (10 gives the usual 150);
        /// addColWidths gives cells without a width an equal share of the row.
        /// </summary>
        private static void ApplyHeaderRowOptions(Table table, Row row, int columnfactor, bool autoSizeAllColumns, bool centerCells, bool addColWidths)
        {
            foreach (Cell cell in row.Content)
            {
                // A columnfactor of 0 or below, including the default -1, leaves the margins
                // unchanged. Example: columnfactor 10 gives 15 * 10 = 150 dxa on each side,
                // matching the usual margin, and 20 gives 300.
                if (columnfactor > 0)
                {
                    cell.LeftMarginException = new Width(TableWidthUnit.dxa, 15 * columnfactor);
                    cell.RightMarginException = new Width(TableWidthUnit.dxa, 15 * columnfactor);
                }
                if (centerCells)
                {
                    // Centering sets the cell's vertical alignment and, through OfType, the
                    // horizontal alignment of every paragraph in it; content that is not a
                    // paragraph is skipped.
                    cell.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;
                    foreach (var par in cell.Content.OfType<Independentsoft.Office.Word.Paragraph>()) par.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
                }
                // Only cells with no Width get one, and the share uses integer division: with 3
                // cells each gets 100 / 3 = 33, and with 7 cells each gets 14.
                if (addColWidths && cell.Width == null) cell.Width = new Width(TableWidthUnit.Pct, 100 / row.Content.Count);
            }
            // AutoFit lets Word size the columns to their content instead of keeping the set
            // widths.
            if (autoSizeAllColumns) table.Layout = TableLayout.AutoFit;
        }



        /// <summary>
        /// creates a new row for the table for issue summaries. 
        /// </summary>
        /// <param name="contents">the content of the row</param>
        /// <param name="pctWidth">the width in percentages of the row</param>
        /// <param name="table">the table that is being bordered</param>
        /// <param name="revisionId">Revision ID, if any</param>
        public static Independentsoft.Office.Word.Tables.Row CreateRowIssueSummaryReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
          int[] pctWidth, Table table, string revisionId = "")
        {
            // There is no modern-mode check here. The row is always built the same way and handed
            // to AddRowToTableFirstCellTableRowColorIssueSummaryReportModernization.
            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

            if (!string.IsNullOrEmpty(revisionId))
            {
                row.RevisionID = revisionId;
            }
            int i = 0;
            foreach (Independentsoft.Office.Word.Paragraph par in contents)
            {
                // pctWidth must hold at least one entry per paragraph, or the index throws.
                Independentsoft.Office.Word.Tables.Cell c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);
                row.Add(c);

            }
            return AddRowToTableFirstCellTableRowColorIssueSummaryReportModernization(table, row);

        }

        /// <summary>
        /// Builds a header row for the vulnerability table from the paragraphs, choosing the cell
        /// factory by alignment, then colors it through
        /// AddHeaderRowToTableVulSpecialTableReportModernization. No modern-mode check is made.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row CreateHeaderRowVulSpecialTableReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
     int[] pctWidth, string alignment, Independentsoft.Office.Word.Tables.Table table)
        {
            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            int i = 0;
            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            // Lowering alignment first makes the comparison case-insensitive. 'center' and
            // 'bottom' pick aligned cells, any other text picks a plain cell, and a null alignment
            // throws NullReferenceException here.
            alignment = alignment.ToLower();
            foreach (Independentsoft.Office.Word.Paragraph par in contents)
            {
                Independentsoft.Office.Word.Tables.Cell c = new Independentsoft.Office.Word.Tables.Cell();
                if (alignment == "center")
                {
                    c = OfficeWordAPIUtil.CreateCenterAlignmentCell(par, pctWidth[i++]);
                }
                else if (alignment == "bottom")
                {
                    c = OfficeWordAPIUtil.CreateBottomAlignmentCell(par, pctWidth[i++]);
                }
                else
                {
                    c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);

                }
                // Only Run elements directly inside the source paragraph are recolored; the is
                // test skips other content. This color is replaced later by white text in the
                // styling method.
                foreach (var item in par.Content)
                {
                    if (item is Independentsoft.Office.Word.Run)
                    {
                        var r = item as Independentsoft.Office.Word.Run;
                        r.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.TableHeaderTextColor);
                    }
                }
                row.Add(c);
            }
            return AddHeaderRowToTableVulSpecialTableReportModernization(table, row);
        }


        /// <summary>
        /// Shades the first three cells with the high, medium and low risk colors and gives each of
        /// them width-60 borders in TableRowColor. It then sets the standard row margins on every
        /// cell, turns all text white and appends the row as a repeating header. Cells past index 2
        /// keep a Shading with no background color set. The method does not check whether modern
        /// reports are enabled.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTableVulSpecialTableReportModernization(Independentsoft.Office.Word.Tables.Table table,
    Independentsoft.Office.Word.Tables.Row row)
        {
            int i = 0;
            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                // Set notable header color for CVE header row
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);
                // Cells 0 and 2 use AddCellBorders with their first two flags swapped (false, true
                // versus true, false), while cell 1 gets borders on every side.
                if (i == 0)
                {
                    defaultShade.BackgroundColor = OfficeWordAPIUtil.HighRiskColor;
                    // Add cell borders
                    OfficeWordAPIUtil.AddCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor
                                , 60, false, true, true, true);
                }
                if (i == 1)
                {
                    defaultShade.BackgroundColor = OfficeWordAPIUtil.MediumRiskColor;

                    // Add cell borders
                    OfficeWordAPIUtil.AddAllCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor
                                , 60);
                }
                if (i == 2)
                {
                    defaultShade.BackgroundColor = OfficeWordAPIUtil.LowRiskColor;

                    // Add cell borders
                    OfficeWordAPIUtil.AddCellBorders(cell, Independentsoft.Office.Word.StandardBorderStyle.SINGLELINEBORDER, OfficeWordAPIUtil.TableRowColor
                                , 60, true, false, true, true);
                }


                cell.Shading = defaultShade;

                // Add top and bottom margin exceptions
                cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, ROW_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION);
                cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);
                cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.dxa, 150);

                foreach (Independentsoft.Office.Word.Paragraph par in cell.Content)
                {
                    // White replaces the TableHeaderTextColor set when the row was created. The
                    // foreach casts every paragraph element to Run.
                    foreach (Independentsoft.Office.Word.Run r in par.Content)
                    {
                        // CVE header row text color if different coloring paradigm will need to adapt
                        r.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.WhiteTextColor);
                    }
                }

                i++;
            }
            // The Header flag is set here regardless of how the row was built, so any row added
            // through this method becomes a repeating header.
            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            table.Add(row);
            return row;

        }

        /// <summary>
        /// A bold header row in the table style tableData; with isColumnHeaderMerged the header cells are joined
        /// into one cell spanning every column.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row CreateHeaderRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
    int[] pctWidth, string alignment, Independentsoft.Office.Word.Tables.Table table, bool isColumnHeaderMerged, string tableData)
        {
            // Delegates to the full overload with tableData as the table type, so the row is
            // built, styled and added before any merging happens.
            Independentsoft.Office.Word.Tables.Row row = CreateHeaderRowReportModernization(contents, pctWidth, alignment, table, reportModernizationTableType: tableData);
            // Merging needs more than one cell; a single-cell row is returned as built.
            if (isColumnHeaderMerged && row.Cells.Count > 1)
            {
                Independentsoft.Office.Word.Tables.Cell first = row.Cells[0];
                // Walking from the last cell down to index 1 keeps the remaining indices valid
                // while RemoveAt shrinks the list. Each removed cell's content is moved into the
                // first cell.
                for (int i = row.Cells.Count - 1; i > 0; i--)
                {
                    foreach (var element in row.Cells[i].Content) first.Add(element);
                    row.Cells.RemoveAt(i);
                }
                // GridSpan is set to the number of widths: four entries in pctWidth make the one
                // remaining cell span four grid columns.
                first.GridSpan = pctWidth.Length;
            }
            return row;
        }

        /// <summary>
        /// The general header builder. It makes one cell per paragraph with the factory chosen by
        /// alignment and colors the runs with TableHeaderTextColor. It then styles and adds the row
        /// through AddHeaderRowToTableReportModernization with num 0. Both paths end in
        /// FinishHeaderRow, which applies keepRowTogether, notFixedCell, pBPV and addRow to the
        /// returned row. Several parameters are alternative names for the same setting.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row CreateHeaderRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
    int[] pctWidth, string alignment, Independentsoft.Office.Word.Tables.Table table, bool ToUpper = true, bool IsBold = false, string reportModernizationTableType = null, Color overrideHeaderShadingColor = null, int overrideTopMarginException = -1, int overrideBottomMarginException = -1, bool addAllCellBorders = false,
    string tableType = null, string modernizationTableType = null, string tableStyle = null, string isModernized = null, bool keepRowTogether = false, bool isBold = false, bool addRow = true, bool notFixedCell = false, Independentsoft.Office.Word.Paragraph pBPV = null)
        {
            // The first non-null of reportModernizationTableType, tableType,
            // modernizationTableType, tableStyle and isModernized is used, and the configured type
            // otherwise. Example: passing only tableStyle 'header color alternating rows' selects
            // that style.
            reportModernizationTableType ??= tableType ?? modernizationTableType ?? tableStyle ?? isModernized ?? OfficeWordAPIUtil.ReportModernizationTableType;
            // isBold and IsBold are combined, so setting either to true makes the header bold.
            IsBold |= isBold;
            // Write booleans to variables to avoid repeated global API lookups
            bool isModern = OfficeWordAPIUtil.ReportModernizationEnabled;
            if (isModern)
            {
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                int i = 0;
                row.Header = Independentsoft.Office.ExtendedBoolean.True;
                // alignment is lowered for the comparisons below; a null alignment throws here.
                alignment = alignment.ToLower();
                foreach (Independentsoft.Office.Word.Paragraph par in contents)
                {
                    Independentsoft.Office.Word.Tables.Cell c = new Independentsoft.Office.Word.Tables.Cell();
                    if (alignment == "center")
                    {
                        c = OfficeWordAPIUtil.CreateCenterAlignmentCell(par, pctWidth[i++]);
                    }
                    else if (alignment == "bottom")
                    {
                        c = OfficeWordAPIUtil.CreateBottomAlignmentCell(par, pctWidth[i++]);
                    }
                    else
                    {
                        c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);

                    }
                    foreach (var item in par.Content)
                    {
                        if (item is Independentsoft.Office.Word.Run)
                        {
                            var r = item as Independentsoft.Office.Word.Run;
                            r.Color = new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.TableHeaderTextColor);
                        }
                    }
                    row.Add(c);
                }
                // FinishHeaderRow runs after the row has already been appended, which is why
                // addRow false works by removing it again.
                return FinishHeaderRow(table, AddHeaderRowToTableReportModernization(table, row, 0, reportModernizationTableType, ToUpper, IsBold, overrideHeaderShadingColor, overrideTopMarginException, overrideBottomMarginException, addAllCellBorders),
                    keepRowTogether, addRow, notFixedCell, pBPV);

            }
            // fallback to legacy behavior
            return FinishHeaderRow(table, OfficeWordAPIUtil.CreateHeaderRow(contents, pctWidth, alignment, table), keepRowTogether, addRow, notFixedCell, pBPV);
        }

        /// <summary>
        /// keepRowTogether keeps the row on one page, notFixedCell lets the cells size to their text, pBPV goes
        /// ahead of the text of the first cell and addRow false takes the row back out of the table.
        /// </summary>
        private static Independentsoft.Office.Word.Tables.Row FinishHeaderRow(Table table, Row row, bool keepRowTogether, bool addRow, bool notFixedCell, Independentsoft.Office.Word.Paragraph pBPV)
        {
            // CantSplit keeps the row from breaking across a page.
            if (keepRowTogether) row.CantSplit = Independentsoft.Office.ExtendedBoolean.True;
            // notFixedCell replaces every cell's width with Auto and value 0, discarding the
            // pctWidth values.
            if (notFixedCell) foreach (Cell c in row.Content) c.Width = new Width(TableWidthUnit.Auto, 0);
            // pBPV is inserted at position 0 of the first cell, ahead of its text; a row with no
            // cells is left unchanged.
            if (pBPV != null && row.Content.Count > 0) row.Content[0].Content.Insert(0, pBPV);
            // Removal happens last, so all the settings above still apply to the returned row.
            if (!addRow) table.Content.Remove(row);
            return row;
        }

        /// <summary>
        /// With repeat false the header row is not repeated at the top of each page.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row CreateHeaderRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
    int[] pctWidth, string alignment, Independentsoft.Office.Word.Tables.Table table, bool? repeat, bool IsBold, string reportModernizationTableType)
        {
            // Calls the full overload with ToUpper true. Only an explicit false clears the repeat
            // flag; null and true both keep the row as a repeating header.
            Row row = CreateHeaderRowReportModernization(contents, pctWidth, alignment, table, true, IsBold, reportModernizationTableType);
            if (repeat == false) row.Header = Independentsoft.Office.ExtendedBoolean.False;
            return row;
        }

        /// <summary>
        /// A large header gets twice the header spacing above and below its text; a hidden header is not added to the table.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row CreateHeaderRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents,
    int[] pctWidth, string alignment, Independentsoft.Office.Word.Tables.Table table, bool? largeHeader, bool? hiddenHeader, string reportModernizationTableType)
        {
            // largeHeader true doubles the header paragraph spacing, while false or null pass -1,
            // which keeps the default spacing. hiddenHeader true maps to addRow false, so the row
            // is built but removed from the table; null counts as not hidden.
            int spacing = largeHeader == true ? 2 * HEADER_TOP_BOTTOM_MARGIN_REPORTMODERNIZATION : -1;
            return CreateHeaderRowReportModernization(contents, pctWidth, alignment, table, reportModernizationTableType: reportModernizationTableType,
                overrideTopMarginException: spacing, overrideBottomMarginException: spacing, addRow: hiddenHeader != true);
        }

        /// <summary>
        /// Creates an issue color row. Has a special color to indicate issue level in table.
        /// </summary>
        /// <param name="contents">the content of the row</param>
        /// <param name="pctWidth">the width in percentages of the row</param>
        /// <param name="backgroundColor">The color enum for background color you would like</param>
        /// <param name="table">the table that is being formatted</param>
        public static void IssueColorHeaderRowReportModernization(Independentsoft.Office.Word.Paragraph[] contents, int[] pctWidth,
    Independentsoft.Office.Word.Color backgroundColor, Independentsoft.Office.Word.Color textColor, Independentsoft.Office.Word.Tables.Table table)
        {
            // Builds and appends a plain row without checking modern mode and without setting a
            // header flag. Every cell is vertically centered, and only the second cell (j == 1)
            // gets backgroundColor and textColor. Nothing is returned.
            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
            int i = 0;
            // j counts cells like i does. At the test below, i has already been advanced past the
            // width it read, so j still equals the current cell's index.
            int j = 0;

            foreach (Independentsoft.Office.Word.Paragraph par in contents)
            {
                Independentsoft.Office.Word.Tables.Cell c = OfficeWordAPIUtil.CreateCell(par, pctWidth[i++]);

                // Example: with three paragraphs only the middle cell is shaded, and a row with a
                // single paragraph gets no colored cell.
                if (j == 1)
                {
                    Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading defaultShade = new Independentsoft.Office.Word.Shading(shadingPattern);
                    defaultShade.BackgroundColor = backgroundColor;
                    c.Shading = defaultShade;
                    // Only Run elements directly in the paragraph take textColor; other elements
                    // are skipped.
                    foreach (var item in par.Content)
                    {
                        if (item is Independentsoft.Office.Word.Run)
                        {
                            var r = item as Independentsoft.Office.Word.Run;
                            r.Color = new Independentsoft.Office.Word.RunContentColor(textColor);
                        }
                    }
                }
                j++;

                c.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignmentType.Center;
                row.Add(c);
            }

            // AtLeast lets the row grow with its content but never shrink below 600 twips, which
            // is 30 points.
            row.Height = new Independentsoft.Office.Word.Tables.RowHeight(Independentsoft.Office.Word.HeightRule.AtLeast, 600);
            table.Add(row);
        }

        //
        //    TOC Functions
        //
        static public void AddHyperlinkToBookmarkReportModernization(String bookmarkId, String hyperlinkText,
    int num, Independentsoft.Office.Word.WordDocument document, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvps = null, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvpsToBold = null)
        {

            // Each key/value pair becomes a SubsectionData with the key as bookmarkId, the value
            // as hyperlinkText and no other file; a null list stays null. The main link also gets
            // null for its other file, and the bold list is forwarded unchanged.
            AddHyperlinkToBookmarkOtherFileReportModernization(bookmarkId, hyperlinkText, num, document, null,
                ((subsectionsIdsAndTextKvps != null) ? subsectionsIdsAndTextKvps.Select(kv=> new SubsectionData() { bookmarkId =kv.Key, hyperlinkText = kv.Value, otherfile = null}).ToList() : null), subsectionsIdsAndTextKvpsToBold);

        }

        /// <summary>
        /// Runs the bookmark id and every subsection key in both lists through
        /// SurveyResults.GetBookmarkId, keeping the texts and their order, then forwards to the int
        /// overload above. Null lists stay null rather than becoming empty.
        /// </summary>
        static public void AddHyperlinkToSafeBookmarkReportModernization(String bookmarkId, String hyperlinkText,
            int num, Independentsoft.Office.Word.WordDocument document, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvps = null, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvpsToBold = null)
        {
            string safeBookmarkId = SurveyResults.GetBookmarkId(bookmarkId);

            List<KeyValuePair<string, string>> safeSubsectionsIdsAndTextKvps = null;

            if (subsectionsIdsAndTextKvps != null)
            {
                safeSubsectionsIdsAndTextKvps = new List<KeyValuePair<string, string>>();
                foreach (var kvp in subsectionsIdsAndTextKvps)
                {
                    string safeSubBookmarkId = SurveyResults.GetBookmarkId(kvp.Key);
                    KeyValuePair<string, string> safeSub = new KeyValuePair<string, string>(safeSubBookmarkId, kvp.Value);
                    safeSubsectionsIdsAndTextKvps.Add(safeSub);
                }
            }

            List<KeyValuePair<string, string>> safeSubsectionsIdsAndTextKvpsToBold = null;

            if (subsectionsIdsAndTextKvpsToBold != null)
            {
                safeSubsectionsIdsAndTextKvpsToBold = new List<KeyValuePair<string, string>>();
                foreach (var kvp in subsectionsIdsAndTextKvpsToBold)
                {
                    string safeSubBookmarkId = SurveyResults.GetBookmarkId(kvp.Key);
                    KeyValuePair<string, string> safeSub = new KeyValuePair<string, string>(safeSubBookmarkId, kvp.Value);
                    safeSubsectionsIdsAndTextKvpsToBold.Add(safeSub);
                }
            }


            AddHyperlinkToBookmarkReportModernization(safeBookmarkId, hyperlinkText, num, document, safeSubsectionsIdsAndTextKvps, safeSubsectionsIdsAndTextKvpsToBold);

        }

        /// <summary>
        /// Works like the int overload but shows stringInsteadOfNum in place of a number and takes
        /// no list of subsections to bold.
        /// </summary>
        static public void AddHyperlinkToBookmarkReportModernization(String bookmarkId, String hyperlinkText,
    String stringInsteadOfNum, Independentsoft.Office.Word.WordDocument document, List<KeyValuePair<string, string>> subsectionsIdsAndTextKvps = null)
        {
            AddHyperlinkToBookmarkOtherFileReportModernization(bookmarkId, hyperlinkText, stringInsteadOfNum, document, null,
                ((subsectionsIdsAndTextKvps != null) ? subsectionsIdsAndTextKvps.Select(kv => new SubsectionData() { bookmarkId = kv.Key, hyperlinkText = kv.Value, otherfile = null }).ToList() : null));

        }

        //
        //    Special Exclusion Functions
        //

        // This function currently only handles the one subsection GDPR.
        static public bool OmitSubException(string hyperlinkText, List<SubsectionData> subsectionsIdsAndTextKvps = null)
        {
            // Long Title GDPR bookmark has only one subsection (of its four) which
            // needs to be omitted in the modernized version because of a problem
            // stemming from the data collection being mis-attributed.
            List<KeyValuePair<string, string>> longTitleBookmarksToOmit = new List<KeyValuePair<string, string>>()
            {
                // The short title while ending in Personal Data is not strictly correct
                new KeyValuePair<string, string>(IL8NHelper._getstring("GDPR Evidence Of Compliance", "S25", "PERSONAL DATA"), // "Short Title"
                IL8NHelper._getstring("GDPR Evidence Of Compliance", "S30", "AUTOMATED SCAN FOR PERSONAL DATA")) // Long Title
            };

            // The pair list holds the localized short and long titles. A match requires a non-null
            // subsection list with exactly one entry.
            if (subsectionsIdsAndTextKvps != null)
            {
                if (subsectionsIdsAndTextKvps.Count == 1) // Currently relevant
                {
                    foreach (var kvp in longTitleBookmarksToOmit)
                    {
                        // Both tests are case-sensitive suffix checks: the main link text must end
                        // with the short title, and the only subsection's text must end with the
                        // long title. Example, if the lookups return the titles written in the
                        // code: link 'Section PERSONAL DATA' with subsection 'AUTOMATED SCAN FOR
                        // PERSONAL DATA' returns true. A null hyperlinkText throws here.
                        if (hyperlinkText.EndsWith(kvp.Key) && subsectionsIdsAndTextKvps[0].hyperlinkText.EndsWith(kvp.Value))
                        {
                            return true;
                        }
                    }
                }
            }
            // Null, empty or multi-entry subsection lists return false, as do titles that do not
            // match.
            return false;
        }
    }
}
