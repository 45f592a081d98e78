/*
 * Static helpers that append rows to Independentsoft Word tables and style every cell of the row
 * on the way: background shading, cell margins, black single-line borders and run text color. Most
 * appending helpers band the table by reading the table's element count before adding the row:
 * with rowCount = Count - 1, an even value picks TableAtlRowColor and an odd one TableRowColor. A
 * header row added first therefore counts, and the first data row gets TableAtlRowColor. The
 * helpers that return a Row mutate the caller's row, append it with table.Add and return that same
 * instance. Two further helpers insert one full-width "no entries" row only when the table holds
 * just its first row, and two others restyle a row or cell without adding it.
 */
using System.Collections.Generic;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        /// <summary>
        /// Banded append that leaves the first two cells of the row unshaded, so whatever shading
        /// they already carry is kept, while every later cell gets the band color. All cells,
        /// shaded or not, get margins of 50 in TableWidthUnit.Twenties.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddRowToTableNoShadeOn0And1(Table table, Independentsoft.Office.Word.Tables.Row row)
        {
            // The parity comes from the table as it stands before this row is added. With a header
            // row only, Count is 1 and rowCount 0, so the row takes TableAtlRowColor; the next
            // call sees Count 2 and rowCount 1 and uses TableRowColor. For an empty table rowCount
            // is -1, and -1 % 2 is -1 in C#, so the odd branch runs.
            int rowCount = table.Content.Count - 1;

            if (rowCount % 2 == 0)
            {
                int cellCount = 0;
                foreach (Cell cell in row.Content)
                {
                    // cellCount counts from 0, so only the third cell onward is shaded; a row of
                    // two or fewer cells gets margins but no shading at all.
                    if (cellCount > 1)
                    {
                        ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                        Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                        shading.BackgroundColor = TableAtlRowColor;
                        cell.Shading = shading;
                    }
                    // Margins are set outside the cellCount test so that the unshaded first two
                    // cells are padded the same as the rest.
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cellCount += 1;
                }
            }
            else
            {
                // Odd branch: the same per-cell rules as above, with TableRowColor as the band
                // color.
                int j = 0;
                foreach (Cell cell in row.Content)
                {
                    if (j > 1)
                    {
                        ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                        Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                        shading.BackgroundColor = TableRowColor;
                        cell.Shading = shading;
                    }
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    j++;
                }
            }

            // The row is added only after its color has been chosen; adding it first would raise
            // Count by one and flip the banding for every row.
            table.Add(row);

            return row;
        }

        /// <summary>
        /// Banded append that shades every cell of the row with the band color picked from the
        /// table's current parity and gives each cell 50 Twenties margins on all four sides.
        /// </summary>
        public static Row AddRowToTable(Table table, Row row)
        {
            // Same parity rule as the other banded helpers: Count 1 (header only) gives rowCount 0
            // and TableAtlRowColor, and an empty table gives -1 and TableRowColor.
            int rowCount = table.Content.Count - 1;


            if (rowCount % 2 == 0)
            {
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableAtlRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                }
            }
            else
            {
                // Odd rowCount: every cell takes TableRowColor instead.
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                }
            }

            // Added after shading, so the next call sees a Count one higher and alternates to the
            // other color.
            table.Add(row);

            return row;
        }
        /// <summary>
        /// Banded append with caller-chosen colors: the first cell of the row always gets
        /// firstColHeaderColor, and the other cells get firstRowColor on an even rowCount or
        /// secondRowColor on an odd one.
        /// </summary>
        public static Row AddRowToTable(Table table, Row row, Independentsoft.Office.Word.Color firstColHeaderColor, Independentsoft.Office.Word.Color firstRowColor, Independentsoft.Office.Word.Color secondRowColor)
        {
            // Example: a table holding a header and two data rows has Count 3, so rowCount is 2
            // and the new row's cells after the first take firstRowColor.
            int rowCount = table.Content.Count - 1;


            if (rowCount % 2 == 0)
            {
                int cCount = 0;
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    // The band color is set first and then overwritten for the first cell, so cell
                    // 0 never shows the band color.
                    shading.BackgroundColor = firstRowColor;

                    if (cCount == 0)
                    {
                        shading.BackgroundColor = firstColHeaderColor;
                    }

                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);

                    cCount += 1;
                }
            }
            else
            {
                // Odd rowCount: same first-cell rule, with secondRowColor for the remaining cells.
                int cCount = 0;
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = secondRowColor;
                    if (cCount == 0)
                    {
                        shading.BackgroundColor = firstColHeaderColor;
                    }
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);

                    cCount += 1;
                }
            }

            // Parity was read before this Add, as in the other banded helpers.
            table.Add(row);


            return row;
        }
        /// <summary>
        /// Unbanded append: every cell gets the single backColor and 50 Twenties margins, whatever
        /// the table's row count.
        /// </summary>
        public static Row AddRowToTableWithBackColor(Table table, Row row, Independentsoft.Office.Word.Color backColor)
        {
            foreach (Cell cell in row.Content)
            {
                ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                shading.BackgroundColor = backColor;
                cell.Shading = shading;
                cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
            }

            table.Add(row);


            return row;
        }
        /// <summary>
        /// Unbanded append where each cell gets its own color and the four margins come from the
        /// caller instead of the fixed 50.
        /// </summary>
        public static Row AddRowToTableWithBackColorsWithMargins(Table table, Row row, List<Independentsoft.Office.Word.Color> backColors, int leftMargin, int rightMargin, int topMargin, int bottomMargin)
        {
            for (int cellCounter = 0; cellCounter < row.Content.Count; cellCounter++)
            {
                Cell cell = (Cell)row.Content[cellCounter];
                ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                // Colors are matched to cells by position, so backColors needs at least as many
                // entries as the row has cells; a shorter List makes its indexer throw before the
                // row is added. Extra entries are ignored.
                shading.BackgroundColor = backColors[cellCounter];
                cell.Shading = shading;
                // Each margin parameter goes to the side of the same name, in
                // TableWidthUnit.Twenties.
                cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, leftMargin);
                cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, rightMargin);
                cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, topMargin);
                cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, bottomMargin);
            }

            table.Add(row);

            return row;
        }
        /// <summary>
        /// Banded append where cells 1 and 2 can be given their own colors; every other cell takes
        /// the band color for the table's current parity.
        /// </summary>
        public static Row AddRowToTableOverrideIndex1And2BackColor(Table table, Row row, Independentsoft.Office.Word.Color index1Color, Independentsoft.Office.Word.Color index2Color)
        {
            int rowCount = table.Content.Count - 1;

            if (rowCount % 2 == 0)
            {
                for (int cellCounter = 0; cellCounter < row.Content.Count; cellCounter++)
                {
                    Cell cell = (Cell)row.Content[cellCounter];
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);

                    // i is the margin for this cell: it stays 0 for a cell given an override color
                    // and becomes 50 for a cell that takes the band color.
                    int i = 0;

                    // A null override falls through to the band color. Example: with index1Color
                    // null and index2Color set, cell 1 gets the band color and margin 50, while
                    // cell 2 gets index2Color and margin 0.
                    if (cellCounter == 1 && index1Color != null)
                    {
                        shading.BackgroundColor = index1Color;
                    }
                    else if (cellCounter == 2 && index2Color != null)
                    {
                        shading.BackgroundColor = index2Color;
                    }
                    else
                    {
                        shading.BackgroundColor = TableAtlRowColor;
                        i = 50;
                        //default
                    }
                    cell.Shading = shading;

                    // The same value i is used on all four sides, so overridden cells have no
                    // padding and band-colored cells have 50.
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                }
            }
            else
            {
                // Odd rowCount: identical override rules, with TableRowColor as the fallback.
                for (int cellCounter = 0; cellCounter < row.Content.Count; cellCounter++)
                {
                    Cell cell = (Cell)row.Content[cellCounter];
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);

                    int i = 0;

                    if (cellCounter == 1 && index1Color != null)
                    {
                        shading.BackgroundColor = index1Color;
                    }
                    else if (cellCounter == 2 && index2Color != null)
                    {
                        shading.BackgroundColor = index2Color;
                    }
                    else
                    {
                        shading.BackgroundColor = TableRowColor;
                        i = 50;
                        //default
                    }
                    cell.Shading = shading;

                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                }
            }

            // Parity was taken from the count before this Add.
            table.Add(row);

            return row;
        }
        /// <summary>
        /// Banded append where the fifth cell (index 4) can get its own color with its text passed
        /// "white" through SetCellTextColor; all other cells take the band color.
        /// </summary>
        public static Row AddRowToTableOverrideIndex4BackColorWhiteText(Table table, Row row, Independentsoft.Office.Word.Color index4Color)
        {
            int rowCount = table.Content.Count - 1;

            if (rowCount % 2 == 0)
            {
                for (int cellCounter = 0; cellCounter < row.Content.Count; cellCounter++)
                {
                    Cell cell = (Cell)row.Content[cellCounter];
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);

                    // As in the index 1 and 2 variant, i gives 0 margins to the overridden cell
                    // and 50 to band-colored cells.
                    int i = 0;

                    // A row with fewer than five cells, or a null index4Color, never takes this
                    // branch, so every cell then gets the band color and margin 50.
                    if (cellCounter == 4 && index4Color != null)
                    {
                        shading.BackgroundColor = index4Color;
                        // The text color is changed only for the overridden cell; text in the
                        // other cells is left as it is.
                        SetCellTextColor(cell, "white");
                    }
                    else
                    {
                        shading.BackgroundColor = TableAtlRowColor;
                        i = 50;
                        //default
                    }
                    cell.Shading = shading;

                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                }
            }
            else
            {
                // Odd rowCount: same rules with TableRowColor as the fallback.
                for (int cellCounter = 0; cellCounter < row.Content.Count; cellCounter++)
                {
                    Cell cell = (Cell)row.Content[cellCounter];
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);

                    int i = 0;

                    if (cellCounter == 4 && index4Color != null)
                    {
                        shading.BackgroundColor = index4Color;
                        SetCellTextColor(cell, "white");
                    }
                    else
                    {
                        shading.BackgroundColor = TableRowColor;
                        i = 50;
                        //default
                    }
                    cell.Shading = shading;

                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, i);
                }
            }

            table.Add(row);

            return row;
        }
        /// <summary>
        /// Banded append that shades every cell like the two-argument AddRowToTable and also gives
        /// each cell a single black bottom border.
        /// </summary>
        public static Row AddRowToTableWithBottomBlackLine(Table table, Row row)
        {
            int rowCount = table.Content.Count - 1;

            // The border is built once before the loop and the same object is assigned to every
            // cell of the row.
            Independentsoft.Office.Word.BottomBorder bottom = new Independentsoft.Office.Word.BottomBorder();
            bottom.Style = StandardBorderStyle.Single;
            bottom.Color = Black;

            // Same parity rule: rowCount 0 (header only) gives TableAtlRowColor.
            if (rowCount % 2 == 0)
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableAtlRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomBorder = bottom;
                }
            }
            else
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomBorder = bottom;
                }
            }

            // Added after styling so the parity read above describes this row's own position.
            table.Add(row);

            return row;
        }
        /// <summary>
        /// Banded append with the same shading and margins as the two-argument AddRowToTable, plus
        /// a single black border on all four sides of each cell.
        /// </summary>
        public static Row AddRowToTableWithAllBlackLineBorders(Table table, Row row)
        {
            int rowCount = table.Content.Count - 1;

            // The four border objects are created once per call and the same ones are assigned to
            // every cell.
            Independentsoft.Office.Word.TopBorder top = new Independentsoft.Office.Word.TopBorder();
            top.Style = StandardBorderStyle.Single;
            top.Color = Black;

            Independentsoft.Office.Word.BottomBorder bottom = new Independentsoft.Office.Word.BottomBorder();
            bottom.Style = StandardBorderStyle.Single;
            bottom.Color = Black;

            Independentsoft.Office.Word.LeftBorder left = new Independentsoft.Office.Word.LeftBorder();
            left.Style = StandardBorderStyle.Single;
            left.Color = Black;

            Independentsoft.Office.Word.RightBorder right = new Independentsoft.Office.Word.RightBorder();
            right.Style = StandardBorderStyle.Single;
            right.Color = Black;


            // Even rowCount: TableAtlRowColor; odd: TableRowColor, read before the row is added.
            if (rowCount % 2 == 0)
            {
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableAtlRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.TopBorder = top;
                    cell.BottomBorder = bottom;
                    cell.LeftBorder = left;
                    cell.RightBorder = right;
                }
            }
            else
            {
                foreach (Cell cell in row.Content)
                {
                    ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                    shading.BackgroundColor = TableRowColor;
                    cell.Shading = shading;
                    cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                    cell.TopBorder = top;
                    cell.BottomBorder = bottom;
                    cell.LeftBorder = left;
                    cell.RightBorder = right;
                }
            }

            table.Add(row);

            return row;
        }
        /// <summary>
        /// Appends a header-styled row with no banding: every cell gets TableHeaderBackgroundColor,
        /// black single borders on all sides and TableHeaderTextColor on its text.
        /// </summary>
        public static Row AddHeaderRowToTableWithAllBlackLineBorders(Table table, Row row, int num)
        {
            Independentsoft.Office.Word.TopBorder top = new Independentsoft.Office.Word.TopBorder();
            top.Style = StandardBorderStyle.Single;
            top.Color = Black;

            Independentsoft.Office.Word.BottomBorder bottom = new Independentsoft.Office.Word.BottomBorder();
            bottom.Style = StandardBorderStyle.Single;
            bottom.Color = Black;

            Independentsoft.Office.Word.LeftBorder left = new Independentsoft.Office.Word.LeftBorder();
            left.Style = StandardBorderStyle.Single;
            left.Color = Black;

            Independentsoft.Office.Word.RightBorder right = new Independentsoft.Office.Word.RightBorder();
            right.Style = StandardBorderStyle.Single;
            right.Color = Black;

            int cellCounter = 0;
            foreach (Cell cell in row.Content)
            {
                ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                shading.BackgroundColor = TableHeaderBackgroundColor;
                cell.Shading = shading;
                // Header cells get 10 Twenties at top and bottom and 50 on left and right, so they
                // sit tighter vertically than the 50-all-round data rows.
                cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 10);
                cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 10);
                cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.TopBorder = top;
                cell.BottomBorder = bottom;
                cell.LeftBorder = left;
                cell.RightBorder = right;

                // Only runs already inside the cell when this is called are recolored; text added
                // to the cell afterwards keeps its own color.
                foreach (Paragraph par in cell.Content)
                {
                    foreach (Run run in par.Content)
                    {
                        run.Color = new RunContentColor(TableHeaderTextColor);
                    }
                }

                cellCounter++;
            }

            // Marks the row as a table header row; in Word a header row is repeated at the top of
            // each page the table spans.
            row.Header = Independentsoft.Office.ExtendedBoolean.True;


            // Once this row is added it counts toward later banding, so the next banded row sees
            // rowCount 0 and takes TableAtlRowColor.
            table.Add(row);

            return row;
        }
        /// <summary>
        /// Restyles a row without adding it to any table: every cell is reshaded with the color
        /// SetColor returns for the given name, and its margins are reset to 50 Twenties.
        /// </summary>
        public static Row ChangeRowColor(Row row, string backgroundColor)
        {
            foreach (Cell cell in row.Content)
            {
                ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(pattern);
                // SetColor is called once per cell with the same name.
                shading.BackgroundColor = SetColor(backgroundColor);
                cell.Shading = shading;
                cell.TopMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.BottomMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.RightMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
                cell.LeftMarginException = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twenties, 50);
            }

            return row;
        }
        /// <summary>
        /// Adds a localized "No entries." row spanning the full width, but only when the table
        /// contains nothing except its first row.
        /// </summary>
        public static void GDPRAddRowToTableNoEntries(Table table, int tabletextsize)
        {
            // The first element of the table is read and cast to Row before the count check, so
            // the table must already hold at least one element, normally its header row.
            Row row = (Row)table.Content[0];
            int count = 0;
            // Only Cell elements of the first row are counted, so the span matches that row's
            // column count even if it holds other kinds of content.
            foreach (object o in ((Row)row).Content)
            {
                if (o is Cell)
                    count += 1;
            }


            // Count 1 means only the first row exists; with any data row present, nothing is
            // added.
            if (table.Content.Count == 1)
            {
                Cell textCell = new Cell();
                string ID = "GDPR Evidence Of Compliance";
                // The text comes from IL8NHelper._getstring with this ID and key, with "No
                // entries." as the fallback text, centered and then resized to tabletextsize.
                Paragraph cellParagraph = CreateParagraph(IL8NHelper._getstring(ID, "S225", "No entries."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                cellParagraph = ChangeParagraphFontSize(cellParagraph, tabletextsize);
                textCell.Add(cellParagraph);
                // Example: a header with four cells gives count 4, so the single cell spans all
                // four grid columns.
                textCell.GridSpan = count;
                Row emptyRow = new Row();
                emptyRow.Add(textCell);

                // Appended through the AddRowToTable overload that takes an int as its third
                // argument, not through the banded two-argument version.
                AddRowToTable(table, emptyRow, 0);
            }
        }
        /// <summary>
        /// Same as the localized version, but the caller supplies the message text and the row is
        /// appended with AddRowToTable_NoColor.
        /// </summary>
        public static void AddRowToTableNoEntriesCustom(Table table, int tabletextsize, string noEntriesString)
        {
            Row row = (Row)table.Content[0];
            int count = 0;
            // Every element of the first row is counted here, not only those that are Cell, since
            // the foreach casts each one to Cell.
            foreach (Cell cell in row.Content)
            {
                count++;
            }


            // Runs only when the table holds just its first row; otherwise the method returns
            // without change.
            if (table.Content.Count == 1)
            {
                Cell textCell = new Cell();
                Paragraph cellParagraph = CreateParagraph(noEntriesString, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                cellParagraph = ChangeParagraphFontSize(cellParagraph, tabletextsize);
                textCell.Add(cellParagraph);
                // The message cell spans as many grid columns as the first row has elements.
                textCell.GridSpan = count;
                Row emptyRow = new Row();
                emptyRow.Add(textCell);

                AddRowToTable_NoColor(table, emptyRow, 0);
            }
        }
        /// <summary>
        /// Colors every run in the cell whose text contains word: green when colorChange is true,
        /// red when it is false.
        /// </summary>
        public static void ChangeWordColor(Cell cell, string word, bool colorChange)
        {
            // The new Color is replaced on both branches, so only the green or red value from
            // SetColor is ever applied.
            Independentsoft.Office.Word.Color color = new Independentsoft.Office.Word.Color();
            if (colorChange)
                color = SetColor("green");
            else
                color = SetColor("red");
            foreach (Paragraph par in cell.Content)
            {
                foreach (Run run in par.Content)
                {

                    // The match uses the run's ToString with string.Contains, which is ordinal and
                    // case-sensitive, and the whole run is recolored, not just the matched part;
                    // an empty word matches every run.
                    if (run.ToString().Contains(word))
                    {
                        run.Color = new RunContentColor(color);
                    }
                }
            }
        }
    }

}
