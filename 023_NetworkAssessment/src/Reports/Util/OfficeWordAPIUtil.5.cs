/*
 * Builds Independentsoft Word table rows, cells, paragraphs and runs for the network assessment
 * reports. Row builders pair each paragraph or text with the entry at the same position in a width
 * array, make the cell through the shared CreateCell, CreateCellAuto, CreateCenterAlignmentCell or
 * CreateBottomAlignmentCell helpers, style its borders and runs, and then either return the row or
 * pass it to AddRowToTable, AddHeaderRowToTable or a sibling helper. Colour helpers turn string
 * keys into colours through SetColor and write them as cell shading or run colours. The static
 * ReportModernizationEnabled flag decides whether an empty colour string changes a colour. Most
 * CreateParagraph overloads forward to the colour-aware CreateParagraph, so text, alignment and
 * run formatting are handled in one place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        #region NetworkAssessmentAddin
        /// <summary>
        /// Returns a row that is not yet in any table; the caller adds it. pctWidth needs at least
        /// as many entries as cellTexts, because cell i reads pctWidth[i]. The first two cells are
        /// left aligned and the rest centred. For example, texts {"Host","Port","Open","Closed"}
        /// give Left, Left, Center, Center. Every cell gets black thick-thin-small-gap borders on
        /// all four sides and 50-twip margins on each side.
        /// </summary>
        public static Row CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(List<string> cellTexts, int[] pctWidth)
        {
            Row row = new Row();
            
            for (int i = 0; i < cellTexts.Count; i++)
            {
                Paragraph para = new Paragraph();
                Run run = new Run(cellTexts[i]);
                // Only this variant sets an explicit run size; the one-left-column variant below
                // keeps the run's default size.
                run.FontSize = 16;
                para.Add(run);
                if (i == 0 || i == 1)
                {
                    para.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }

                Cell cell = new Cell();
                // CreateCell supplies the width and content, and the borders and margin exceptions
                // set below override whatever border it gave the cell.
                cell = CreateCell(para, pctWidth[i]);

                cell.TopBorder = new TopBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Twip, 50);
                
                row.Add(cell);
            }
            return row;
        }

        /// <summary>
        /// Same boxed styling as the variant above, but only cell 0 is left aligned and the run
        /// size is not set. With three texts the alignments are Left, Center, Center. An empty
        /// cellTexts gives an empty row.
        /// </summary>
        public static Row CreateBoxedRowFirstCellLeftAlignRestCenter(List<string> cellTexts, int[] pctWidth)
        {
            Row row = new Row();

            for (int i = 0; i < cellTexts.Count; i++)
            {
                Paragraph para = new Paragraph();                
                para.Add(new Run(cellTexts[i])); 
                if (i == 0)
                {
                    para.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }                
                else
                {
                    para.HorizontalTextAlignment = HorizontalAlignmentType.Center;                    
                }

                Cell cell = new Cell();
                cell = CreateCell(para, pctWidth[i]);

                cell.TopBorder = new TopBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Thick_thin_small_gap);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Twip, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Twip, 50);

                row.Add(cell);
            }
            return row;
        }

        /// <summary>
        /// Each paragraph becomes one cell with the width at the same position, and the finished
        /// row goes through AddRowToTable, whose result is returned. When revisionId is null or
        /// empty, the row keeps no revision ID.
        /// </summary>
        public static Row CreateRow(Paragraph[] contents, int[] pctWidth, Table table, string revisionId = "", int rightBorderIndex = 1)
        {
            Row row = new Row();

            if (!string.IsNullOrEmpty(revisionId))
            {
                row.RevisionID = revisionId;
            }

            // i is incremented while the width is read, so inside the loop it is already the
            // 1-based position of the current cell. With the default rightBorderIndex of 1, only
            // the first cell gets the divider. rightBorderIndex 3 marks the third cell, and 0 or a
            // value past the last cell marks none.
            int i = 0;
            // One single-line right border in the table header background colour, assigned to the
            // chosen cell.
            RightBorder rb = new RightBorder();            
            rb.Style = StandardBorderStyle.Single;
            rb.Color = TableHeaderBackgroundColor;
            foreach (Paragraph temp in contents)
            {
                Cell cell = CreateCell(temp, pctWidth[i++]);
                if (i == rightBorderIndex)
                {
                    cell.RightBorder = rb;                                        
                }
                row.Add(cell);
            }

            return AddRowToTable(table, row);            
        }

        /// <summary>
        /// Like CreateRow but through CreateCellAuto, and no border is set here. pctWidth must be
        /// at least as long as contents.
        /// </summary>
        public static Row CreateRowNoBorder(Paragraph[] contents, int[] pctWidth, Table table)
        {
            Row row = new Row();

            int i = 0;
            foreach (Paragraph temp in contents)
            {
                Cell cell = CreateCellAuto(temp, pctWidth[i++]);
                row.Add(cell);
            }

            return AddRowToTable(table, row);
        }

        /// <summary>
        /// Gives the first num cells the single right border in the header background colour. With
        /// num = 2 and four paragraphs, cells 0 and 1 get it and cells 2 and 3 do not. num of 0 or
        /// less marks none, and num at or above the cell count marks all. The same RightBorder
        /// instance is assigned to each marked cell.
        /// </summary>
        public static Row CreateRow(Paragraph[] contents, int[] pctWidth, Table table, int num)
        {
            Row row = new Row();

            int i = 0;
            RightBorder rb = new RightBorder();
            rb.Style = StandardBorderStyle.Single;
            rb.Color = TableHeaderBackgroundColor;                                   
            int j = 0;
            foreach (Paragraph temp in contents)
            {
                Cell cell = CreateCell(temp, pctWidth[i++]);
                if (j < num)
                {                    
                    cell.RightBorder = rb;
                }                
                row.Add(cell);
                j++;
            }

            return AddRowToTable(table, row);
        }

        /// <summary>
        /// Restyles the cells already in row and then adds the row to table through AddRowToTable.
        /// Nothing is returned, so the caller keeps its own reference to row.
        /// </summary>
        public static void CreateRowWithRightBorder(Row row, Table table)
        {
            RightBorder rb = new RightBorder();
            rb.Style = StandardBorderStyle.Single;
            rb.Color = TableHeaderBackgroundColor;

            LeftBorder lb = new LeftBorder();
            lb.Style = StandardBorderStyle.DottedDash;

            TopBorder tb = new TopBorder();
            tb.Style = StandardBorderStyle.DottedDash;

            BottomBorder bb = new BottomBorder();
            bb.Style = StandardBorderStyle.DottedDash;

            RightBorder rbTemp = new RightBorder();
            rbTemp.Style = StandardBorderStyle.DottedDash;

            List<Cell> cells = new List<Cell>();

            // Null entries in row.Content are skipped; every other entry is cast to Cell and gets
            // dotted-dash left, top, bottom and right borders. The same four border objects are
            // shared by all cells.
            foreach (Cell cell in row.Content)
            {
                if (null != cell)
                {
                    cell.LeftBorder = lb;
                    cell.TopBorder = tb;
                    cell.BottomBorder = bb;
                    cell.RightBorder = rbTemp;                    
                    cells.Add(cell);
                }               
            }
            // The first cell's dotted right border becomes a single line in the header background
            // colour, but only when the row has at least two non-null cells. A one-cell row keeps
            // its dotted right edge.
            if (cells.Count >= 2)
            {
                cells[0].RightBorder = rb;
            }
            AddRowToTable(table, row);
        }

        /// <summary>
        /// Applies ParagraphIndentation with the same level to each item of the cell; the foreach
        /// casts every item to Paragraph.
        /// </summary>
        public static void CellIndentation(Cell cell, int lvl)
        {
            foreach (Paragraph para in cell.Content)
            {
                ParagraphIndentation(para, lvl);
            }
        }

        /// <summary>
        /// Sets or clears bold on each run in the row's paragraphs. Cell items that are not
        /// paragraphs, and paragraph items that are not runs, are skipped, so mixed content does
        /// not throw here.
        /// </summary>
        public static void SetRowTextBoldness(Row row, bool isBold)
        {
            foreach (Cell cell in row.Content)
            {
                foreach (var item in cell.Content)
                {
                    if (item is Paragraph)
                    {
                        var paragraph = (Paragraph)item;
                        foreach (var content in paragraph.Content)
                        {
                            if (content is Run)
                            {
                                var run = (Run)content;
                                run.Bold = isBold? ExtendedBoolean.True : ExtendedBoolean.False;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a row that is not added to any table. Each cell is centred through
        /// CreateCenterAlignmentCell, shaded with the value0 pattern in backgroundColor, and gets
        /// textColor on each of its runs.
        /// </summary>
        public static Row CreateCenterAlignmentRow(Paragraph[] contents, int[] pctWidth, Color backgroundColor, Color textColor)
        {
            Row row = new Row();

            int i = 0;
            foreach (Paragraph temp in contents)
            {
                Cell cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                
                ShadingPattern pattern = new ShadingPattern();
                pattern = ShadingPattern.value0;
                Shading shd = new Shading(pattern);
                shd.BackgroundColor =  backgroundColor;
                cell.Shading = shd;

                // Runs are recoloured through the source paragraph temp after the cell is built,
                // so this relies on the cell holding that same paragraph object.
                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(textColor);
                    }
                }

                row.Add(cell);
            }

            return row;
        }

        /// <summary>
        /// The same header row with the names other reports give the arguments; classification is the alignment.
        /// </summary>
        public static Row CreateHeaderRow(Table table, Paragraph[] headerRow, int[] sizes, string classification) => CreateHeaderRow(headerRow, sizes, classification, table);

        /// <summary>
        /// Marks the row as a table header and passes it to AddHeaderRowToTable with 0. alignment
        /// is lower-cased first, so "Center" and "CENTER" both pick the centred cell; any value
        /// other than "center" or "bottom" falls back to CreateCell. A null alignment throws at
        /// ToLower. Each run gets TableHeaderTextColor.
        /// </summary>
        public static Row CreateHeaderRow(Paragraph[] contents, int[] pctWidth, string alignment, Table table)
        {
            Row row = new Row();           
            int i = 0;
            row.Header = ExtendedBoolean.True;
            alignment = alignment.ToLower();                     
            foreach (Paragraph temp in contents)
            {
                Cell cell = new Cell();
                if (alignment == "center")
                {
                    cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                }
                else if (alignment == "bottom")
                {
                    cell = CreateBottomAlignmentCell(temp, pctWidth[i++]);
                }
                else
                {
                    cell = CreateCell(temp, pctWidth[i++]);
                }

                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(TableHeaderTextColor);
                    }
                }

                row.Add(cell);
            }

            return AddHeaderRowToTable(table, row, 0);
        }

        

        /// <summary>
        /// Same branching as the header row above. Here the backgroundColor argument is written as
        /// the run text colour and is also passed as the fourth argument to AddHeaderRowToTable.
        /// </summary>
        public static Row CreateHeaderRow(Paragraph[] contents, int[] pctWidth, string alignment, Table table, Color backgroundColor)
        {
            Row row = new Row();
            int i = 0;
            row.Header = ExtendedBoolean.True;
            alignment = alignment.ToLower();
            foreach (Paragraph temp in contents)
            {
                Cell cell = new Cell();
                if (alignment == "center")
                {
                    cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                }
                else if (alignment == "bottom")
                {
                    cell = CreateBottomAlignmentCell(temp, pctWidth[i++]);
                }
                else
                {
                    cell = CreateCell(temp, pctWidth[i++]);
                }

                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(backgroundColor);
                    }
                }

                row.Add(cell);
            }

            return AddHeaderRowToTable(table, row, 0, backgroundColor);
        }
        /// <summary>
        /// Same header cell building as CreateHeaderRow, with header text colour, but the row goes
        /// to AddHeaderRowToTableWithAllBlackLineBorders.
        /// </summary>
        public static Row CreateHeaderRowWithAllBlackLineBorders(Paragraph[] contents, int[] pctWidth, string alignment, Table table)
        {
            Row row = new Row();
            int i = 0;
            row.Header = ExtendedBoolean.True;
            alignment = alignment.ToLower();
            foreach (Paragraph temp in contents)
            {
                Cell cell = new Cell();
                if (alignment == "center")
                {
                    cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                }
                else if (alignment == "bottom")
                {
                    cell = CreateBottomAlignmentCell(temp, pctWidth[i++]);
                }
                else
                {
                    cell = CreateCell(temp, pctWidth[i++]);
                }

                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(TableHeaderTextColor);
                    }
                }

                row.Add(cell);
            }

            return AddHeaderRowToTableWithAllBlackLineBorders(table, row, 0);
        }

        /// <summary>
        /// Same header cell building again, but the row goes to AddHeaderRowToTableSmaller. The
        /// three variants differ only in the table helper they call.
        /// </summary>
        public static Row CreateHeaderRowSmaller(Paragraph[] contents, int[] pctWidth, string alignment, Table table)
        {
            Row row = new Row();
            int i = 0;
            row.Header = ExtendedBoolean.True;
            alignment = alignment.ToLower();
            foreach (Paragraph temp in contents)
            {
                Cell cell = new Cell();
                if (alignment == "center")
                {
                    cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                }
                else if (alignment == "bottom")
                {
                    cell = CreateBottomAlignmentCell(temp, pctWidth[i++]);
                }
                else
                {
                    cell = CreateCell(temp, pctWidth[i++]);
                }

                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(TableHeaderTextColor);
                    }
                }

                row.Add(cell);
            }

            return AddHeaderRowToTableSmaller(table, row, 0);
        }

        /// <summary>
        /// CreateRowWithAligment - create row with alignment
        /// </summary>
        public static Row CreateRowWithAligment(Row row, string alignment, string revisionId = "")
        {
            // Builds a new row holding the cells of row; only revisionId, when not empty, is set
            // on the new row itself. alignment is lower-cased, so case does not matter.
            Row row_new = new Row();
            alignment = alignment.ToLower();
            if (!string.IsNullOrEmpty(revisionId))
            {
                row_new.RevisionID = revisionId;
            }
            
            foreach (Cell cell in row.Content)
            {
                // "center" and "bottom" set the vertical alignment of each cell; any other value
                // adds the cell with its vertical alignment unchanged.
                if (alignment == "center")
                {
                    cell.VerticalAlignment = VerticalAlignmentType.Center;
                }
                else if (alignment == "bottom")
                {
                    cell.VerticalAlignment = VerticalAlignmentType.Bottom;
                }
                row_new.Add(cell);
            }

            return row_new;            
        }

        /// <summary>
        /// Builds a header-flagged row and hands it to AddTotalRowToTable; nothing is returned.
        /// Unlike the header builders, alignment is not lower-cased, so only the exact strings
        /// "Center" and "Bottom" match, and "center" falls through to CreateCell.
        /// </summary>
        public static void CreateTotalRow(Paragraph[] contents, int[] pctWidth, string alignment, Table table)
        {

            Row row = new Row();
            int i = 0;
            Cell cell = new Cell();
            row.Header = ExtendedBoolean.True;
            foreach (Paragraph temp in contents)
            {                
                if (alignment == "Center")
                {
                    cell = CreateCenterAlignmentCell(temp, pctWidth[i++]);
                }
                else if (alignment == "Bottom")
                {
                    cell = CreateBottomAlignmentCell(temp, pctWidth[i++]);
                }
                else
                {
                    cell = CreateCell(temp, pctWidth[i++]);
                }

                foreach (var content in temp.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;
                        run.Color = new RunContentColor(TableHeaderTextColor);
                    }
                }

                row.Add(cell);
            }

            AddTotalRowToTable(table, row);
        }

        /// <summary>
        /// Returns the row without adding it to a table. The size passed to ChangeRunFont is
        /// DefaultTableFontSize only when fontSizeName is exactly "table"; any other name passes 0.
        /// Every item in each paragraph's content must be a Run, because the inner foreach casts to
        /// Run.
        /// </summary>
        public static Row CreateRowWithNewFontSize(Paragraph[] contents, int[] pctWidth,  string fontSizeName)
        {
            Row row = new Row();

            int i = 0;
            int fontSize = 0;
            if(fontSizeName == "table")
            {
                fontSize = OfficeWordAPIUtil.DefaultTableFontSize;
            }

            foreach (Paragraph temp in contents)
            {
                foreach (Run tempRun in temp.Content)
                {
                    ChangeRunFont(tempRun, fontSize, true);
                }
                
                Cell cell = CreateCell(temp, pctWidth[i++]);                
                row.Add(cell);
                // i has already been incremented, so i == 1 means the cell just added is the first
                // one. Only that cell gets a single right border.
                if(i == 1)
                {
                    cell.RightBorder = new RightBorder(StandardBorderStyle.Single);
                }
            }

            return row;
        }

        /// <summary>
        /// Walks each cell of tableRow and changes run sizes in place. For paragraphs the size goes
        /// through ChangeRunFont; for hyperlinks, FontSize is set directly on each run. Content in
        /// either must be Run items only, since both loops cast. The cell objects of tableRow are
        /// not moved into returnRow.
        /// </summary>
        public static Row CreateRowWithNewFontSize(Row tableRow, int fontSizeName)
        {
            Row returnRow = new Row();

            Paragraph paragraph = new Paragraph();
            foreach(Cell cell in tableRow.Content)
            {
                Cell cellNew = new Cell();
                foreach (var tempPara in cell.Content)
                {
                    if(tempPara is Paragraph)
                    {
                        paragraph = (Paragraph)tempPara;
                        foreach (Run tempRun in paragraph.Content)
                        {
                            ChangeRunFont(tempRun, fontSizeName, true);
                        }
                    }                    
                    if (tempPara is Hyperlink)
                    {
                        var hyperLink = (Hyperlink)tempPara;
                        foreach (Run tempRun in hyperLink.Content)
                        {
                            tempRun.FontSize = fontSizeName;
                        }
                    }
                }
            }            
            return returnRow;
        }

        /// <summary>
        /// Builds a row and adds it with table.Add rather than AddRowToTable. Only the second cell
        /// (j == 1) is styled: shading with the value0 pattern in backgroundColor, single bottom
        /// and left borders, and textColor on its runs. With three paragraphs, cells 0 and 2 keep
        /// plain CreateCell output. A row with one paragraph gets no styled cell.
        /// </summary>
        public static void IssueColorRow(Paragraph[] contents, int[] pctWidth, Color backgroundColor, Color textColor, Table table)
        {
            Row row = new Row();
            int i = 0;
            int j = 0;
            foreach (Paragraph temp in contents)
            {
                Cell cell = CreateCell(temp, pctWidth[i++]);
                if (j == 1)
                {
                    ShadingPattern pattern = new ShadingPattern();
                    pattern = ShadingPattern.value0;
                    Shading shd = new Shading(pattern);
                    shd.BackgroundColor = backgroundColor;
                    cell.Shading = shd;

                    cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
                    cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single);

                    foreach (var content in temp.Content)
                    {
                        if (content is Run)
                        {
                            var run = (Run)content;
                            run.Color = new RunContentColor(textColor);
                        }
                    }
                }
                j++;
                
                row.Add(cell);
            }
            
            table.Add(row);
        }

        /// <summary>
        /// Both colour strings go through SetColor. The shading set in the loop is then replaced by
        /// ColorCell, which shades the cell with the same background and also colours its runs. The
        /// table argument is not read.
        /// </summary>
        public static void ColorRow(Row row, string backgroundString, string textString, Table table)
        {
            Color backgroundColor = SetColor(backgroundString);
            Color textColor = SetColor(textString);

            foreach (Cell cell in row.Content)
            {
                ShadingPattern pattern = new ShadingPattern();
                pattern = ShadingPattern.value0;
                Shading shd = new Shading(pattern);
                shd.BackgroundColor = backgroundColor;
                cell.Shading = shd;

                ColorCell(cell, backgroundString, textString);
            }
        }

        /// <summary>
        /// Shades the cell with the value0 pattern and recolours every run. Every cell item must be
        /// a Paragraph and every paragraph item a Run; the foreach casts throw InvalidCastException
        /// otherwise.
        /// </summary>
        public static void ColorCell(Cell cell, string backgroundString, string textString)
        {
            Color backgroundColor = SetColor(backgroundString);
            Color textColor = SetColor(textString);
            ShadingPattern pattern = new ShadingPattern();
            pattern = ShadingPattern.value0;
            Shading shd = new Shading(pattern);
            shd.BackgroundColor = backgroundColor;
            cell.Shading = shd;

            foreach (Paragraph paragraph in cell.Content)
            {
                foreach (Run content in paragraph.Content)
                {
                    var run = content;
                    run.Color = new RunContentColor(textColor);
                }
            }
        }
        /// <summary>
        /// Recolours each run in the cell with SetColor(textString); when no colour is passed, the
        /// key "ccw" is used. The same Paragraph and Run casts as ColorCell apply, and the cell
        /// shading is left alone.
        /// </summary>
        public static void ColorCellText(Cell cell, string textString = "ccw")
        {
            Color textColor = SetColor(textString);
            foreach (Paragraph paragraph in cell.Content)
            {
                foreach (Run content in paragraph.Content)
                {
                    var run = content;
                    run.Color = new RunContentColor(textColor);                        
                }
            }
        }

        /// <summary>
        /// Takes a ready Color, so SetColor is not involved. Paragraph items that are not runs are
        /// skipped, but every cell item is still cast to Paragraph.
        /// </summary>
        public static void ColorCellText(Cell cell, Color textColorString)
        {
            Color textColor = textColorString;
            foreach (Paragraph paragraph in cell.Content)
            {
                foreach (var content in paragraph.Content)
                {
                    if (content is Run)
                    {
                        var run = (Run)content;                        
                        run.Color = new RunContentColor(textColor);
                    }
                }
            }
        }

        /// <summary>
        /// Makes every run bold; unlike SetRowTextBoldness, it casts each item to Paragraph and Run
        /// instead of testing types.
        /// </summary>
        public static void BoldRowText(Row row)
        {
            foreach (Cell cell in row.Content)
            {
                foreach (Paragraph paragraph in cell.Content)
                {
                    foreach (Run content in paragraph.Content)
                    {
                        var run = content;
                        run.Bold = ExtendedBoolean.True;
                    }
                }
            }
        }
        public static void ColorRowText(Row row, string textString)
        {
            // With ReportModernizationEnabled, a null or empty colour leaves the row unchanged.
            // With the flag off, the string, empty or not, goes to SetColor for each cell through
            // ColorCellText.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (string.IsNullOrEmpty(textString))
                {
                    return;
                }
            }

            foreach (Cell cell in row.Content)
            {
                ColorCellText(cell, textString);                
            }
        }

        /// <summary>
        /// columnIndex is a zero-based index into row.Content, and the item there must be a Cell;
        /// out-of-range indices throw.
        /// </summary>
        public static void SetCellTextColor(Row row, int columnIndex, string textColor)
        {
            var cell = (Cell)row.Content[columnIndex];
            ColorCellText(cell, textColor);
        }

        /// <summary>
        /// Converts a System.Drawing.Color into the Word Color and sets it as value0 shading only;
        /// the text colour stays as it was.
        /// </summary>
        public static void ColorCell(Cell cell, System.Drawing.Color colorString)
        {
            Color backgroundColor = new Color(colorString);
            ShadingPattern pattern = new ShadingPattern();
            pattern = ShadingPattern.value0;
            Shading shd = new Shading(pattern);
            shd.BackgroundColor = backgroundColor;
            cell.Shading = shd;
        }

        /// <summary>
        /// Shorthand for centre alignment, usable where a constant is required, such as default
        /// parameter values.
        /// </summary>
        public const HorizontalAlignmentType CenterAlign = HorizontalAlignmentType.Center;

        /// <summary>
        /// A color goes through SetColor; with ReportModernizationEnabled an empty color keeps the run's
        /// default colour, and no color (null) never changes it.
        /// </summary>
        public static Paragraph CreateParagraph(string text = "", HorizontalAlignmentType alignment = HorizontalAlignmentType.Left, bool bold = false, bool italic = false, bool underline = false, string color = null)
        {
            // CreateRun applies the bold, italic and underline flags; only the colour is decided
            // here.
            Run run = CreateRun(text, bold, italic, underline);
            // Example: with ReportModernizationEnabled true, color "" leaves the run uncoloured,
            // while with the flag false "" still goes through SetColor(""). A non-empty key such
            // as "tabletext" is always resolved and applied.
            if (color != null && !(ReportModernizationEnabled && color == ""))
                run.Color = new RunContentColor(SetColor(color));
            Paragraph para = new Paragraph();
            para.HorizontalTextAlignment = alignment;
            para.Add(run);
            return para;
        }

        /// <summary>
        /// These short overloads all forward with color: null, so their runs keep the default
        /// colour; the named argument also keeps the call from binding to another overload with the
        /// same types.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType alignParagraph) => CreateParagraph(text, alignParagraph, false, false, false, color: null);

        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType alignment, bool bold, bool italic) => CreateParagraph(text, alignment, bold, italic, false, color: null);

        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType alignment, bool bold, bool italic, bool underLine) => CreateParagraph(text, alignment, bold, italic, underLine, color: null);

        /// <summary>
        /// style is passed as the sixth positional argument and binds to the colour-aware overload,
        /// so it is treated as a colour key, not as a paragraph style name.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType alignment, bool bold, bool italic, string style) => CreateParagraph(text, alignment, bold, italic, false, style);

        /// <summary>
        /// center picks Center or Left alignment; no other alignment can be chosen through this
        /// overload.
        /// </summary>
        public static Paragraph CreateParagraph(string text, bool center, bool isbold = false) => CreateParagraph(text, center ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left, isbold, false, false, color: null);

        public static Paragraph CreateParagraph(string text, bool boldTitle) => CreateParagraph(text, HorizontalAlignmentType.Left, boldTitle, false, false, color: null);

        /// <summary>
        /// styleID and tableStyle name the text colour by its SetColor key ("tabletext"); fontSize is in
        /// half-points, as in ChangeParagraphFontSize.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType alignment, bool bold, bool italic, bool underline, string styleID = null, string tableStyle = null, int fontSize = 0)
        {
            // styleID wins over tableStyle when both are given; when both are null, no colour is
            // applied.
            Paragraph para = CreateParagraph(text, alignment, bold, italic, underline, color: styleID ?? tableStyle);
            // fontSize 0 or below leaves the run size unchanged; a positive value is applied
            // through ChangeParagraphFontSize.
            return fontSize > 0 ? ChangeParagraphFontSize(para, fontSize) : para;
        }

        /// <summary>
        /// The flag names of other report versions; hasBorder draws a single line under the paragraph.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool isBold = false, bool isItalic = false, bool hasBorder = false,
            bool boldFont = false, bool text_bold = false, bool text_italic = false, bool text_underline = false)
        {
            // Bold is set when any of isBold, boldFont or text_bold is true, and italic when
            // either isItalic or text_italic is true. Only text_underline sets underline.
            Paragraph para = CreateParagraph(text, horizontalAlignmentType, isBold || boldFont || text_bold, isItalic || text_italic, text_underline, color: null);
            if (hasBorder)
                para.BottomBorder = new BottomBorder(StandardBorderStyle.Single);
            return para;
        }

        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool isBold)
        {
            // Binds to the five-flag overload above, which forwards with no colour, so the
            // paragraph is neither italic nor underlined.
            return CreateParagraph(text, horizontalAlignmentType, isBold, false, false);
        }

        /// <summary>
        /// A paragraph in the paragraph style textStyleName (none when empty). A plaintext paragraph holds the text
        /// as a bare run, without the bold/italic/underline run formatting.
        /// </summary>
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool plaintext, bool bold, bool italic, string textStyleName, bool underline = false)
        {
            // When plaintext is true, the bold, italic and underline flags are ignored and the
            // text goes in as a bare Run; otherwise the formatted overload builds the paragraph.
            Paragraph para = plaintext ? new Paragraph() : CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            if (plaintext) para.Add(new Run(text));
            // Set again because the plaintext branch starts from a new Paragraph with no
            // alignment.
            para.HorizontalTextAlignment = horizontalAlignmentType;
            if (!string.IsNullOrEmpty(textStyleName)) para.StyleName = textStyleName;
            return para;
        }

        public static void AddParagraph(WordDocument doc, string text, bool plaintext)
        {
            // Appends one left-aligned paragraph to the document body with no paragraph style.
            // plaintext chooses a bare run or the formatted overload path.
            doc.Body.Add(CreateParagraph(text, HorizontalAlignmentType.Left, plaintext, false, false, textStyleName: null));
        }

        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, Color textColor)
        {
            Run run = CreateRun(text, bold, italic, underline);
            // The colour is applied as given, without SetColor and without the
            // ReportModernizationEnabled check.
            run.Color = new RunContentColor(textColor);
            Paragraph para = new Paragraph();
            para.HorizontalTextAlignment = horizontalAlignmentType;
            para.Add(run);
            return para;
        }
        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, bool strikeOut)
        {
            // Strike-out is handled by the five-argument CreateRun; no colour or size is set here.
            Run run = CreateRun(text, bold, italic, underline, strikeOut);            
            Paragraph para = new Paragraph();
            para.HorizontalTextAlignment = horizontalAlignmentType;
            para.Add(run);
            return para;            
        }

        public static Paragraph CreateParagraph(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, string textColor, int fontsize)
        {
            Run run = CreateRun(text, bold, italic, underline);
            // Unlike the colour-aware overload, the string is always resolved through SetColor,
            // even when it is empty, whatever ReportModernizationEnabled is.
            Color textColorAssigned = SetColor(textColor);
            run.Color = new RunContentColor(textColorAssigned);
            Paragraph para = new Paragraph();
            para.HorizontalTextAlignment = horizontalAlignmentType;            
            para.Add(run);            
            // The size is applied to the whole paragraph after the run is added, through
            // ChangeParagraphFontSize.
            para = ChangeParagraphFontSize(para, fontsize);
            return para;
        }

        public static Paragraph CreateParagraph(
            string text, 
            HorizontalAlignmentType horizontalAlignmentType, 
            bool isbold, bool isitalic, 
            bool isunderline, 
            RunContentColor runContentColor, 
            int fontsize, 
            string asciiFont)
        {
            // Colour, ASCII font and size are written straight onto the run, so a null
            // runContentColor or asciiFont is passed through unchanged.
            Run run = CreateRun(text, isbold, isitalic, isunderline);
            run.Color = runContentColor;
            run.AsciiFont = asciiFont;
            run.FontSize = fontsize;        
            Paragraph para = new Paragraph();
            para.HorizontalTextAlignment = horizontalAlignmentType;
            para.Add(run);            
            return para;
        }

        /// <summary>
        /// The same run with its options named as other report versions name them; sizeInPt is the
        /// run size in the same unit as fontsize above.
        /// </summary>
        public static Run CreateRun(string text, RunContentColor color, int sizeInPt, string font, bool bold = false, bool italic = false, bool underline = false)
            => CreateRun(text, bold, italic, underline, color, sizeInPt, font);

        /// <summary>
        /// Builds the formatted run through the four-argument CreateRun and then sets colour, ASCII
        /// font name and size on it directly.
        /// </summary>
        public static Run CreateRun(string text, bool bold, bool italic, bool underline, RunContentColor runContentColor, int fontsize, string fontName)
        {
            Run run = CreateRun(text, bold, italic, underline);
            run.Color = runContentColor;
            run.AsciiFont = fontName;
            run.FontSize = fontsize;
            return run;
        }
        #endregion NetworkAssessmentAddin
       
    }
}
