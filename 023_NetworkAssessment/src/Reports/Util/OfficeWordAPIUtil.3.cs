/*
 * Formats tables in Word documents built with the Independentsoft Office Word library. The
 * row-append helpers take a row that already holds its cells and style those cells with some mix
 * of background shading, cell margins and right borders on the leading cells, and only then add
 * the row to the table. The plain AddRowToTable overload picks its stripe colour from how many
 * rows the table already holds, so the order of calls decides the banding. The header helpers also
 * recolour every run's text and mark the row as a header. The remaining methods recolour, shade,
 * border or bold single cells, rows or columns of existing tables, using colours held in static
 * members of this partial class.
 */
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Fields.Enums;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using System;

namespace NetworkAssessment.Reports.Util
{
    
    public partial class OfficeWordAPIUtil
    {
        /// <summary>
        /// Appends a data row with banded shading and returns the same row so callers can keep
        /// editing it. The band comes from table.Content.Count - 1, read before the row is added.
        /// With only a header row present the count is 1, so rowNum is 0 and the row gets
        /// TableAtlRowColor. On the next call the count is 2, so rowNum is 1 and the row gets
        /// TableRowColor. On an empty table rowNum is -1, and -1 % 2 is -1 in C#, so that first row
        /// takes the TableRowColor branch.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddRowToTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num)
        {
            int rowNum = table.Content.Count - 1;
            int colNum = 0;

            // Built once per call and assigned to every cell whose index is below num, so all
            // dividers in the row use TableHeaderBackgroundColor.
            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            rightBorder.Color = TableHeaderBackgroundColor;

            if (rowNum % 2 == 0)
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                    shading.BackgroundColor = TableAtlRowColor;
                    cell.Shading = shading;

                    // Set cell margins
                    cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                    // num counts how many cells from the left get the right border. With num = 2
                    // on a four-cell row, cells 0 and 1 get it and cells 2 and 3 do not. A num of
                    // 0 or less gives no borders.
                    if (colNum < num)
                    {
                        cell.RightBorder = rightBorder;
                    }
                    colNum += 1;

                }
            }
            else
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                    Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                    shading.BackgroundColor = TableRowColor;
                    cell.Shading = shading;

                    // Set cell margins
                    cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                    if (colNum < num)
                    {
                        cell.RightBorder = rightBorder;
                    }
                    colNum += 1;


                }
            }

            // The row is added only after every cell is styled. Because the band was chosen from
            // the count taken before this Add, calling this method in sequence produces
            // alternating stripes.
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Uses the same row-position and leading-border logic as AddRowToTable but writes no
        /// shading. Cells keep whatever Shading they already carry, and only their margins and
        /// leading right borders change.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddRowToTableNoShading(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num)
        {


            int rowNum = table.Content.Count - 1;
            int colNum = 0;

            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            rightBorder.Color = TableHeaderBackgroundColor;

            if (rowNum % 2 == 0)
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    

                    // Set cell margins
                    cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                    if (colNum < num)
                    {
                        cell.RightBorder = rightBorder;
                    }
                    colNum += 1;

                }
            }
            else
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    

                    // Set cell margins
                    cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                    cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                    if (colNum < num)
                    {
                        cell.RightBorder = rightBorder;
                    }
                    colNum += 1;


                }
            }

            table.Add(row);
            return row;
        }


        /// <summary>
        /// In this overload the caller supplies the fill colour, so every cell gets iowColor
        /// whatever the row's position. Unlike the num overload, it returns nothing.
        /// </summary>
        public static void AddRowToTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int rowBorderThisColumnOnwards, Independentsoft.Office.Word.Color iowColor)
        {
            int rowNum = table.Content.Count - 1;
            int colNum = 0;

            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            rightBorder.Color = TableHeaderBackgroundColor;

            // Every cell gets the same iowColor, so any striping is up to the caller, for instance
            // by passing TableRowColor and TableAtlRowColor on successive rows.
            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = iowColor;
                cell.Shading = shading;

                // Set cell margins
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                // Only the first rowBorderThisColumnOnwards cells get the right border. Anything left over in the row
                // keeps its existing border.
                if (colNum < rowBorderThisColumnOnwards)
                {
                    cell.RightBorder = rightBorder;
                }
                colNum += 1;


            }

            // The method returns void, so a caller that needs the row afterwards must keep its own
            // reference.
            table.Add(row);
            
        }


        /// <summary>
        /// Works like the iowColor overload of AddRowToTable and adds a bottom border to every cell
        /// except the first. The bottom edge takes the other stripe colour: a row shaded
        /// TableRowColor gets a TableAtlRowColor edge, and the reverse. Any other iowColor leaves
        /// the border at whatever colour the new BottomBorder starts with.
        /// </summary>
        public static void AddRowToTableBottomGrayWhiteBorderExceptForFirstCol(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int rowBorderThisColumnOnwards, Independentsoft.Office.Word.Color iowColor)
        {
            int rowNum = table.Content.Count - 1;
            int colNum = 0;

            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            rightBorder.Color = TableHeaderBackgroundColor;

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = iowColor;
                cell.Shading = shading;

                // Set cell margins
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                // colNum 0 is the first column, which gets no bottom border from this method;
                // every later cell gets one.
                if(colNum > 0)
                {
                    Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder((StandardBorderStyle)60);
                    // Compares with Color's == operator against the shared static colours. Only a
                    // match to one of the two stripe colours sets a border colour.
                    if (iowColor == TableRowColor)
                    {
                        bottomBorder.Color = TableAtlRowColor;
                    } else if(iowColor == TableAtlRowColor)
                    {
                        bottomBorder.Color = TableRowColor;
                    }
                    cell.BottomBorder = bottomBorder;
                }

                if (colNum < rowBorderThisColumnOnwards)
                {
                    cell.RightBorder = rightBorder;
                }
                colNum += 1;


            }

            table.Add(row);

        }

        /// <summary>
        /// Converts a System.Drawing.Color through the library's Color constructor and shades the
        /// cell with it. It also sets all four cell margins to 50, whereas SetCellShadeHex and the
        /// string overload leave margins alone.
        /// </summary>
        public static void SetCellShade(Independentsoft.Office.Word.Tables.Cell cell, System.Drawing.Color colorString)
        {
            var color = new Independentsoft.Office.Word.Color(colorString);

            // Set cell margins
            cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 50);
            cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 50);
            cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);
            cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);


            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = color;
            cell.Shading = shading;
        }
       
        /// <summary>
        /// Sets shading only. The hex string goes straight to the library's Color constructor, so
        /// it must be in a form that constructor accepts. Margins and text colour are untouched.
        /// </summary>
        public static void SetCellShadeHex(Independentsoft.Office.Word.Tables.Cell cell, string hexColorString)
        {
            var iowColor = new Independentsoft.Office.Word.Color(hexColorString);

            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = iowColor;
            cell.Shading = shading;
        }

        /// <summary>
        /// Resolves colorString through SetColor and shades the cell. It recolours the text only
        /// when textString is not null, so passing null leaves existing run colours as they are.
        /// </summary>
        public static void SetCellShade(Independentsoft.Office.Word.Tables.Cell cell, string colorString, string textString = null)
        {
            var color = SetColor(colorString);

            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = color;
            cell.Shading = shading;


            if (textString != null) ColorCellText(cell, textString);
        }


        /// <summary>
        /// Always shades with TableAtlRowColor, the colour AddRowToTable uses when rowNum is even,
        /// and does not touch margins.
        /// </summary>
        public static void SetCellShade(Independentsoft.Office.Word.Tables.Cell cell)
        {
            var color = TableAtlRowColor;
            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = color;
            cell.Shading = shading;
        }

        
        /// <summary>
        /// Appends a row with right borders on the first num cells and changes no shading or
        /// margins. The borders are single-line borders created fresh for each cell with no colour
        /// set here, unlike the header-coloured borders of the other append helpers.
        /// </summary>
        public static void AddRowToTable_NoColor(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num)
        {
            int rowNum = table.Content.Count - 1;
            int colNum = 0;

            if(rowNum %2 == 0)
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    if (colNum < num)
                    {
                        cell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                    }
                    colNum += 1;

                }
            }
            else
            {
                foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                {
                    if (colNum < num)
                    {
                        cell.RightBorder = new Independentsoft.Office.Word.RightBorder(StandardBorderStyle.Single);
                    }
                    colNum += 1;


                }
            }

            table.Add(row);
        }

        /// <summary>
        /// Shades each cell with color and colours its text with textString by delegating to
        /// SetCellShade(cell, Color, Color). Returns the same row so calls can chain.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row SetCellShadeRow(Independentsoft.Office.Word.Tables.Row row, Independentsoft.Office.Word.Color color, Independentsoft.Office.Word.Color textString)
        {

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                
                SetCellShade(cell, color, textString);
            }

            return row;
        }

        /// <summary>
        /// Sets clear-pattern shading to color and then passes textString to ColorCellText. No
        /// margins or borders are changed.
        /// </summary>
        public static void SetCellShade(Independentsoft.Office.Word.Tables.Cell cell, Independentsoft.Office.Word.Color color, Independentsoft.Office.Word.Color textString)
        {
            

            Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
            shading.BackgroundColor = color;
            cell.Shading = shading;

            ColorCellText(cell, textString);

            
        }


        /// <summary>
        /// Applies SetCellTextColor to the single cell at cellIndex by counting cells while walking
        /// the row. A negative index or one past the end matches nothing, so the call does nothing
        /// instead of throwing.
        /// </summary>
        public static void SetRowCellColor(Independentsoft.Office.Word.Tables.Row row, int cellIndex, string colorString)
        {
            int tableCellCounter = 0;
            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                if (tableCellCounter == cellIndex)
                {
                    SetCellTextColor(cell, colorString);
                }


                tableCellCounter += 1;
            }
        }

        /// <summary>
        /// Uses the same index walk as SetRowCellColor but delegates to SetCellBackgroundColor. For
        /// example, cellIndex 2 on a five-cell row changes only the third cell, and cellIndex 7
        /// changes none.
        /// </summary>
        public static void SetRowCellBackgroundColor(Independentsoft.Office.Word.Tables.Row row, int cellIndex, string colorString)
        {
            int tableCellCounter = 0;
            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                if (tableCellCounter == cellIndex)
                {
                    SetCellBackgroundColor(cell, colorString);
                }


                tableCellCounter += 1;
            }
        }



        /// <summary>
        /// Shades one column in every row except the first one in table.Content. Each row is
        /// indexed directly with row.Content[columnIndex], so every later row must have a cell at
        /// that index. Every item in table.Content must also be a Row for the foreach cast to
        /// succeed. The System.Drawing.Color overload of SetCellShade is used, so these cells also
        /// get 50-unit margins.
        /// </summary>
        public static void SetColumnColorNonHeaders(Independentsoft.Office.Word.Tables.Table table, int columnIndex, System.Drawing.Color columnColor)
        {

            int tableRowCounter = 0;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                if(tableRowCounter > 0)
                {
                    Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)row.Content[columnIndex];
                    SetCellShade(cell, columnColor);
                }

                tableRowCounter += 1;
            }

        }

        /// <summary>
        /// Sets the text colour of one column from startRow onward. The default of 0 includes the
        /// first row, so pass 1 to skip a single header row. Every row from startRow on must have a
        /// cell at columnIndex.
        /// </summary>
        public static void SetColumnTextColor(Independentsoft.Office.Word.Tables.Table table, int columnIndex, Independentsoft.Office.Word.Color columnColor, int startRow = 0)
        {

            int tableRowCounter = 0;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                if (tableRowCounter >= startRow)
                {
                    Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)row.Content[columnIndex];
                    SetCellTextColor(cell, columnColor);
                }

                tableRowCounter += 1;
            }

        }

        /// <summary>
        /// Finds the row by its position in table.Content and shades all its cells with
        /// rowColorString resolved through SetColor. Each cell's text is recoloured by passing
        /// textColorString to ColorCellText.
        /// </summary>
        public static void SetRowColor(Independentsoft.Office.Word.Tables.Table table, int rowIndex, string rowColorString, string textColorString)
        {

            // The item at rowIndex must exist and must be a Row for this cast to succeed.
            Independentsoft.Office.Word.Tables.Row row = (Independentsoft.Office.Word.Tables.Row)table.Content[rowIndex];
            var color = SetColor(rowColorString);
            var textColor = SetColor(textColorString);
            

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = color;
                cell.Shading = shading;

                ColorCellText(cell, textColorString);
            }


        }

        /// <summary>
        /// Recolours the text of every cell in the row by passing textColorString to ColorCellText,
        /// and leaves shading alone.
        /// </summary>
        public static void SetRowTextColor(Independentsoft.Office.Word.Tables.Row row, string textColorString)
        {

            var textColor = SetColor(textColorString);


            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                ColorCellText(cell, textColorString);
            }


        }


        /// <summary>
        /// Shades the row found by index and leaves text colour untouched.
        /// </summary>
        public static void SetRowColor(Independentsoft.Office.Word.Tables.Table table, int rowIndex, string rowColorString)
        {

            Independentsoft.Office.Word.Tables.Row row = (Independentsoft.Office.Word.Tables.Row)table.Content[rowIndex];
            var color = SetColor(rowColorString);


            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = color;
                cell.Shading = shading;
            }


        }

        /// <summary>
        /// Works like the index overload but takes the row itself, so it can also style a row
        /// before it is added to a table.
        /// </summary>
        public static void SetRowColor(Independentsoft.Office.Word.Tables.Row row, string rowColorString)
        {

            var color = SetColor(rowColorString);


            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = color;
                cell.Shading = shading;
            }


        }

        /// <summary>
        /// Row-object form of the shading-plus-text overload: each cell gets the SetColor result as
        /// its fill and textColorString through ColorCellText.
        /// </summary>
        public static void SetRowColor(Independentsoft.Office.Word.Tables.Row row, string rowColorString, string textColorString)
        {

            var color = SetColor(rowColorString);
            var textColor = SetColor(textColorString);


            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {
                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = color;
                cell.Shading = shading;

                ColorCellText(cell, textColorString);
            }


        }


        /// <summary>
        /// Header row whose first cell gets no header fill, so it keeps any shading it already has.
        /// The text in every cell, including the first, is recoloured to TableHeaderTextColor. Top
        /// and bottom margins are 0 instead of the 10 used by AddHeaderRowToTable.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTableFirstCellNotShaded(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num)
        {
            int counter = 0;

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {

                Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
                rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
                rightBorder.Color = TableHeaderBackgroundColor;

                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = TableHeaderBackgroundColor;
                // counter is 0 only for the first cell, so the shading built above is not applied
                // to it.
                if (counter > 0) { cell.Shading = shading; }
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 0);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 0);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                if (counter < num)
                {
                    cell.RightBorder = rightBorder;
                }

                // Cells passed in must contain only paragraphs made of runs. The typed foreach
                // casts every cell item to Paragraph and every paragraph item to Run, so any other
                // content would make the cast throw. SetCellTextBoldness filters with is checks
                // instead.
                foreach (Independentsoft.Office.Word.Paragraph paragraph in cell.Content)
                {
                    foreach (Independentsoft.Office.Word.Run run in paragraph.Content)
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(TableHeaderTextColor);
                    }
                }


                counter += 1;

            }

            // Marking the row as a header lets Word repeat it at the top of each page when the
            // table breaks across pages.
            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Standard header row: every cell is filled with TableHeaderBackgroundColor, with 10-unit
        /// top and bottom margins, 50-unit side margins and header-coloured text. num defaults to
        /// 0, so no right borders are drawn unless the caller asks; with num = 3, cells 0 to 2 get
        /// one.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num = 0)
        {
            int counter = 0;

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {

                Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
                rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
                rightBorder.Color = TableHeaderBackgroundColor;

                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = TableHeaderBackgroundColor;
                cell.Shading = shading;
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 10);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 10);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                if (counter < num)
                {
                    cell.RightBorder = rightBorder;
                }

                foreach (Independentsoft.Office.Word.Paragraph paragraph in cell.Content)
                {
                    foreach (Independentsoft.Office.Word.Run run in paragraph.Content)
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(TableHeaderTextColor);
                    }
                }


                counter += 1;

            }

            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            table.Add(row);
            return row;
        }


        /// <summary>
        /// Applies the same style and colour to all four sides of one cell. A width of -1 means the
        /// Width property is left as each new border object sets it. Any other value, including 0,
        /// is written to all four sides.
        /// </summary>
        public static void AddAllCellBorders(Independentsoft.Office.Word.Tables.Cell cell, Independentsoft.Office.Word.StandardBorderStyle standardBorderStyle, Independentsoft.Office.Word.Color color, int width = -1)
        {

            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = standardBorderStyle;
            rightBorder.Color = color;

            Independentsoft.Office.Word.TopBorder topBorder = new Independentsoft.Office.Word.TopBorder();
            topBorder.Style = standardBorderStyle;
            topBorder.Color = color;

            Independentsoft.Office.Word.LeftBorder leftBorder = new Independentsoft.Office.Word.LeftBorder();
            leftBorder.Style = standardBorderStyle;
            leftBorder.Color = color;

            Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder();
            bottomBorder.Style = standardBorderStyle;
            bottomBorder.Color = color;

            if(width != -1)
            {
                topBorder.Width = width;
                rightBorder.Width = width;
                leftBorder.Width = width;
                bottomBorder.Width = width;
            }


            cell.TopBorder = topBorder;
            cell.RightBorder = rightBorder;
            cell.LeftBorder = leftBorder;
            cell.BottomBorder = bottomBorder;

        }


        /// <summary>
        /// Works like AddAllCellBorders, but each side is assigned only when its flag is true. A
        /// side whose flag is false keeps whatever border the cell already had. A width of -1 again
        /// leaves the width unset.
        /// </summary>
        public static void AddCellBorders(Independentsoft.Office.Word.Tables.Cell cell, Independentsoft.Office.Word.StandardBorderStyle standardBorderStyle, Independentsoft.Office.Word.Color color, int width, bool hasLeft, bool hasRight, bool hasTop, bool hasBottom )
        {
            Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
            rightBorder.Style = standardBorderStyle;
            rightBorder.Color = color;

            Independentsoft.Office.Word.TopBorder topBorder = new Independentsoft.Office.Word.TopBorder();
            topBorder.Style = standardBorderStyle;
            topBorder.Color = color;

            Independentsoft.Office.Word.LeftBorder leftBorder = new Independentsoft.Office.Word.LeftBorder();
            leftBorder.Style = standardBorderStyle;
            leftBorder.Color = color;

            Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder();
            bottomBorder.Style = standardBorderStyle;
            bottomBorder.Color = color;

            if (width != -1)
            {
                topBorder.Width = width;
                rightBorder.Width = width;
                leftBorder.Width = width;
                bottomBorder.Width = width;
            }

            if (hasTop) cell.TopBorder = topBorder;

            if (hasRight) cell.RightBorder = rightBorder;

            if (hasLeft) cell.LeftBorder = leftBorder;

            if (hasBottom) cell.BottomBorder = bottomBorder;

        }


        /// <summary>
        /// Header overload with a caller-chosen fill. The right border also uses backgroundColor,
        /// so the dividers on the first num cells match the fill rather than
        /// TableHeaderBackgroundColor. The text still uses TableHeaderTextColor.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num, Independentsoft.Office.Word.Color backgroundColor)
        {
            int counter = 0;

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {

                Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
                rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
                rightBorder.Color = backgroundColor;

                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = backgroundColor;
                cell.Shading = shading;
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 10);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 10);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 50);

                if (counter < num)
                {
                    cell.RightBorder = rightBorder;
                }

                foreach (Independentsoft.Office.Word.Paragraph paragraph in cell.Content)
                {
                    foreach (Independentsoft.Office.Word.Run run in paragraph.Content)
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(TableHeaderTextColor);
                    }
                }


                counter += 1;

            }

            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Has the same fill, borders and text colour as AddHeaderRowToTable, but all four cell
        /// margins are 0.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Row AddHeaderRowToTableSmaller(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row, int num)
        {
            int counter = 0;

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {

                Independentsoft.Office.Word.RightBorder rightBorder = new Independentsoft.Office.Word.RightBorder();
                rightBorder.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
                rightBorder.Color = TableHeaderBackgroundColor;

                Independentsoft.Office.Word.ShadingPattern shadingPattern = Independentsoft.Office.Word.ShadingPattern.Clear;
                Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(shadingPattern);
                shading.BackgroundColor = TableHeaderBackgroundColor;
                cell.Shading = shading;
                cell.TopMarginException = new Width(TableWidthUnit.Fiftieth, 0);
                cell.BottomMarginException = new Width(TableWidthUnit.Fiftieth, 0);
                cell.LeftMarginException = new Width(TableWidthUnit.Fiftieth, 00);
                cell.RightMarginException = new Width(TableWidthUnit.Fiftieth, 0);

                if (counter < num)
                {
                    cell.RightBorder = rightBorder;
                }

                foreach (Independentsoft.Office.Word.Paragraph paragraph in cell.Content)
                {
                    foreach (Independentsoft.Office.Word.Run run in paragraph.Content)
                    {
                        run.Color = new Independentsoft.Office.Word.RunContentColor(TableHeaderTextColor);
                    }
                }


                counter += 1;

            }

            row.Header = Independentsoft.Office.ExtendedBoolean.True;
            table.Add(row);
            return row;
        }

        /// <summary>
        /// Appends a totals row. Every cell gets a single-line top border, and its text is coloured
        /// through SetCellTextColor with the name "tabletext". No shading or margins are set, and
        /// nothing is returned.
        /// </summary>
        public static void AddTotalRowToTable(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row row)
        {

            foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
            {

                cell.TopBorder = new Independentsoft.Office.Word.TopBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);

                SetCellTextColor(cell, "tabletext");                


            }


            
            table.Add(row);
            
        }

        /// <summary>
        /// Sets or clears bold on every run in the paragraphs of the cell at columnIndex. The is
        /// checks skip cell items that are not paragraphs and paragraph items that are not runs.
        /// Any exception, such as an out-of-range columnIndex or a non-Cell item at that index, is
        /// caught and logged through ReportLogger rather than passed to the caller.
        /// </summary>
        public static void SetCellTextBoldness(Independentsoft.Office.Word.Tables.Row row, int columnIndex, bool isBold)
        {

            try
            {
                Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)row.Content[columnIndex];

                foreach (var paragraphOrTable in cell.Content)
                {

                    if (paragraphOrTable is Independentsoft.Office.Word.Paragraph)
                    {
                        Independentsoft.Office.Word.Paragraph paragraph = (Independentsoft.Office.Word.Paragraph)paragraphOrTable;

                        foreach (var contentType in paragraph.Content)
                        {

                            if (contentType is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)contentType;
                                // When isBold is false, this writes an explicit
                                // ExtendedBoolean.False instead of leaving the property unset.
                                run.Bold = isBold ? Independentsoft.Office.ExtendedBoolean.True : Independentsoft.Office.ExtendedBoolean.False;
                            }

                        }

                    }
                }

            } catch (Exception e)
            {
                ReportLogger.Log("Error settign boldness: " + e);
            }

            
        }

        /// <summary>
        /// Cell-level overload with the same filtering and logging as the row-and-index form, for
        /// callers that already hold the cell.
        /// </summary>
        public static void SetCellTextBoldness(Independentsoft.Office.Word.Tables.Cell cell, bool isBold)
        {
            try
            {

                foreach (var paragraphOrTable in cell.Content)
                {

                    if (paragraphOrTable is Independentsoft.Office.Word.Paragraph)
                    {
                        Independentsoft.Office.Word.Paragraph paragraph = (Independentsoft.Office.Word.Paragraph)paragraphOrTable;

                        foreach (var contentType in paragraph.Content)
                        {

                            if (contentType is Independentsoft.Office.Word.Run)
                            {
                                Independentsoft.Office.Word.Run run = (Independentsoft.Office.Word.Run)contentType;
                                run.Bold = isBold ? Independentsoft.Office.ExtendedBoolean.True : Independentsoft.Office.ExtendedBoolean.False;
                            }

                        }

                    }
                }

            }
            catch (Exception e)
            {
                ReportLogger.Log("Error settign boldness: " + e);
            }


        }



    }
}
