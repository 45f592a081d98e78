/*
 * Builds Word table cells and rows for reports with the Independentsoft.Office.Word object model.
 * Most CreateCell overloads only reorder or fill in arguments and funnel into a few base forms.
 * Each base form makes a Cell, sets its width in percent, adds one paragraph from CreateParagraph,
 * and passes the cell through CellAlignment to set its vertical alignment. Other helpers change
 * finished cells or paragraphs in place: text size, text colour, strikethrough, shading and a
 * trailing asterisk. The CreateBoxedRow methods turn a list of strings and a parallel width array
 * into a Row of cells with black borders, differing only in which cells are bold, aligned or
 * shaded.
 */
namespace NetworkAssessment.Reports.Util
{
    using Independentsoft.Office;
    using Independentsoft.Office.Word;
    using Independentsoft.Office.Word.Tables;
    using System;
    using System.Collections.Generic;

    public partial class OfficeWordAPIUtil
    {
        //Set Text Size example SetCellTextSize(row, 1, 24); (first row of a table, second columnn, font size of 12)
        public static void SetCellTextSize(Row row, int columnIndex, int fontsizeTimes2)
        {
            // Any failure is logged and swallowed, so the caller never sees an exception. This
            // includes a columnIndex out of range or an element at that index that is not a Cell.
            // Runs resized before the failure keep their new size.
            try
            {
                // A hard cast, so a non-Cell element at columnIndex throws here and goes straight
                // to the catch block.
                Cell firstCell = (Cell)row.Content[columnIndex];

                foreach (Object o in firstCell.Content)
                {
                    // Only paragraphs placed directly in the cell are visited, and only Runs
                    // placed directly in them; runs inside hyperlinks or nested tables keep their
                    // size.
                    if (o is Paragraph)
                    {
                        Paragraph p = (Paragraph)o;

                        foreach (Object obj in p.Content)
                        {
                            if (obj is Run)
                            {
                                Run run = (Run)obj;
                                run.FontSize = fontsizeTimes2;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error settign boldness: " + e);
            }
        }

        /// <summary>
        /// The width is always read as a percentage (TableWidthUnit.Pct). No vertical alignment is
        /// set here, so the cell keeps the library default unless a caller sets one, as the Center
        /// and Bottom helpers and the boxed rows do.
        /// </summary>
        public static Cell CreateCell(Paragraph paragraph, int widthPer)
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, widthPer);
            cell.Add(paragraph);
            return cell;
        }

        /// <summary>
        /// A call with only a paragraph and a width binds to the two-parameter form above, because
        /// C# prefers the overload that needs no default filled in; this form runs only when a
        /// third argument is passed.
        /// </summary>
        public static Cell CreateCell(Paragraph paragraph, int cellWidth, string verticalAlignment = "top")
        {
            return CellAlignment(CreateCell(paragraph, cellWidth), verticalAlignment);
        }

        /// <summary>
        /// Every element of paragraph.Content must be a Run, because the foreach casts each one; a
        /// hyperlink or other element throws InvalidCastException before the cell is filled.
        /// </summary>
        public static Cell CreateCellBold(Paragraph paragraph, int pctWidth)
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, pctWidth);
            foreach(Run r in paragraph.Content)
            {
                r.Bold = ExtendedBoolean.True;
            }
            cell.Add(paragraph);
            return cell;
        }

        /// <summary>
        /// The same cell is changed in place and returned so calls can be chained. Every top-level
        /// element must be a Paragraph and every paragraph child a Run, or the foreach casts throw.
        /// </summary>
        public static Cell StrikethroughCell(Cell cell)
        {
            foreach (Paragraph newparagraph in cell.Content)
            {
                foreach (Run newrun in newparagraph.Content)
                {
                    newrun.SingleStrikethrough = ExtendedBoolean.True;
                }
            }
            return cell;
        }

        /// <summary>
        /// Builds the same cell as CreateCell(Paragraph, int): percent width, paragraph added,
        /// alignment left at the default.
        /// </summary>
        public static Cell CreateCellAuto(Paragraph paragraph, int pctWidth)
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, pctWidth);
            cell.Add(paragraph);
            return cell;
        }

        /// <summary>The form the callers name: width in percent, valign the cell's vertical alignment, fontSize in half-points (0 keeps the default).</summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType alignment = HorizontalAlignmentType.Left, int width = 0, bool bold = false, bool italic = false, bool underline = false, string valign = "top", int fontSize = 0)
        {
            // A size of 20 goes to the font-size overload and gives 10-point text; 0 or a negative
            // value skips the size change entirely.
            if (fontSize > 0)
                return CreateCell(fontSize, text, alignment, bold, italic, underline, width, valign);
            // Seven arguments bind to the overload that takes a string alignment last. C# prefers
            // it over the form with a trailing textColor, because that form would need its default
            // filled in.
            return CreateCell(text, alignment, bold, italic, underline, width, valign);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignment, int width, bool bold)
        {
            // Six arguments bind to the six-parameter overload, so the cell ends up top-aligned.
            return CreateCell(text, horizontalAlignment, bold, false, false, width);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, double width, string cellAlignment = "top")
        {
            // Math.Round uses banker's rounding by default, so a width of 32.5 becomes 32 and 33.5
            // becomes 34.
            return CreateCell(text, horizontalAlignmentType, bold, italic, underline, (int)Math.Round(width), cellAlignment);
        }

        public static Cell CreateCell(string text, bool bold, int width, string alignment)
        {
            // Here the string is the vertical alignment; horizontal alignment is fixed to Left.
            return CreateCell(text, HorizontalAlignmentType.Left, bold, false, false, width, alignment);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, int widthpct)
        {
            return CreateCell(text, horizontalAlignmentType, bold, false, false, widthpct);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, int widthPer, string textalighment, string textColor = "")
        {
            // Forwards with bold false to the overload below. That one then adds false italic and
            // underline and reaches the base form that passes textColor to CreateParagraph.
            return CreateCell(text, horizontalAlignmentType, false, widthPer, textalighment, textColor);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, int widthPer, string textalighment, string textColor = "")
        {
            return CreateCell(text, horizontalAlignmentType, bold, false, false, widthPer, textalighment, textColor);
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool isHeader, int cellWidth, string verticalAlignment)
        {
            // isHeader is used only as the bold flag; the resulting cell goes through
            // CellAlignment a second time with the given vertical alignment.
            return CellAlignment(CreateCell(text, horizontalAlignmentType, isHeader, false, false, cellWidth), verticalAlignment);
        }

        /// <summary>A header cell is bold; hasBorder draws a single black line on every side.</summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool isHeader, bool isBold, bool hasBorder, int cellWidth, VerticalAlignmentType verticalAlignment = VerticalAlignmentType.Top)
        {
            // Either flag makes the text bold. The six-argument call makes the cell top-aligned
            // first, and the next line then overrides that with the enum value.
            Cell cell = CreateCell(text, horizontalAlignmentType, isHeader || isBold, false, false, cellWidth);
            cell.VerticalAlignment = verticalAlignment;
            if (hasBorder) AddAllCellBorders(cell, StandardBorderStyle.Single, Black);
            return cell;
        }

        /// <summary>Positional calls with six arguments resolve here; the cell is top-aligned.</summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType alignment, bool bold, bool italic, bool underline, int tableWidth)
        {
            return CreateCell(text, alignment, bold, italic, underline, tableWidth, "top");
        }

        /// <summary>
        /// Most string overloads end here. Its paragraph gets no colour argument, unlike the
        /// textColor form further down.
        /// </summary>
        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool isItalic = false, bool isUnderlined = false, int width = 0, string alignment = "top")
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, width);
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, bold, isItalic, isUnderlined);
            cell.Add(paragraph);
            CellAlignment(cell, alignment);
            return cell;
        }

        public static Cell CreateCell(int fontsize, string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, int cellWidthPct, string cellAlignment = "top")
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, cellWidthPct);
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline);
            // The paragraph returned by ChangeParagraphFontSize is the one added to the cell, so
            // this works whether that helper changes the paragraph in place or returns a new one.
            paragraph = ChangeParagraphFontSize(paragraph, fontsize);
            cell.Add(paragraph);
            CellAlignment(cell, cellAlignment);
            return cell;
        }

        public static Cell CreateCell(Paragraph paragraph, int cellWidthPct, string cellAlignment, Independentsoft.Office.Word.Color textColor, Independentsoft.Office.Word.Color backgroundColor)
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, cellWidthPct);
            cell.Add(paragraph);
            CellAlignment(cell, cellAlignment);
            // The shading and text colour come last, after the paragraph is in the cell, so any
            // text colouring done by SetCellShade can reach runs that already exist.
            SetCellShade(cell, backgroundColor, textColor);

            return cell;
        }

        public static Cell CreateCellPoints(Paragraph paragraph, int cellWidthPct, string cellAlignment, Independentsoft.Office.Word.Color textColor, Independentsoft.Office.Word.Color backgroundColor)
        {
            Cell cell = new Cell();
            // Same as the percent form above, except the width is read in TableWidthUnit.Point
            // units and not as a percentage.
            cell.Width = new Width(TableWidthUnit.Point, cellWidthPct);
            cell.Add(paragraph);
            CellAlignment(cell, cellAlignment);
            SetCellShade(cell, backgroundColor, textColor);

            return cell;
        }

        public static Cell CreateCell(string text, HorizontalAlignmentType horizontalAlignmentType, bool bold, bool italic, bool underline, int width, string align, string textColor = "")
        {
            Cell cell = new Cell();
            cell.Width = new Width(TableWidthUnit.Pct, width);
            // textColor is passed through to CreateParagraph; callers that omit it pass an empty
            // string.
            Paragraph paragraph = CreateParagraph(text, horizontalAlignmentType, bold, italic, underline, textColor);
            cell.Add(paragraph);
            CellAlignment(cell, align);
            return cell;
        }

        public static Cell CreateCenterAlignmentCell(Paragraph paragraph, int pctWidth)
        {
            Cell cell = CreateCell(paragraph, pctWidth);
            // Overwrites whatever alignment the basic CreateCell left, so the paragraph sits in
            // the vertical middle of the cell.
            cell.VerticalAlignment = VerticalAlignmentType.Center;
            return cell;
        }

        public static Cell CreateBottomAlignmentCell(Paragraph paragraph, int pctWidth)
        {
            Cell cell = CreateCell(paragraph, pctWidth);
            cell.VerticalAlignment = VerticalAlignmentType.Bottom;
            return cell;
        }

        public static void AddEmptyParagraph(Cell cell)
        {
            // Forwards to the NetworkAssessment.OfficeApiUtil implementation, so both utility
            // classes add the same kind of empty paragraph.
            NetworkAssessment.OfficeApiUtil.AddEmptyParagraph(cell);
        }

        public static void AddParagraphToCellAtIndex(Row row, Int32 cellIndex, Paragraph paragraph)
        {
            // Returns without change for a null row, a negative index or a null paragraph.
            if (!((row != null) && (cellIndex >= 0)) || paragraph == null)
            {
                return;
            }

            // The as cast yields null when the element at cellIndex is not a Cell, and the
            // paragraph is then quietly dropped.
            Cell cell = row.Content[cellIndex] as Cell;
            if (cell != null)
            {
                cell.Content.Add(paragraph);
            }
        }

        //Default alignment for CellAlignment is top
        public static Cell CellAlignment(Cell cell, string alignment = "top")
        {
            // ToLower makes the match case-insensitive, so "Center" and "BOTTOM" work. Any other
            // text, including "top", "middle" or "", gives Top. A null alignment throws
            // NullReferenceException.
            switch (alignment.ToLower())
            {
                case "center":
                    cell.VerticalAlignment = VerticalAlignmentType.Center;
                    break;
                case "bottom":
                    cell.VerticalAlignment = VerticalAlignmentType.Bottom;
                    break;
                default:
                    cell.VerticalAlignment = VerticalAlignmentType.Top;
                    break;
            }
            return cell;
        }

        public static Cell CreateCellWithHyperlink(string bookmarkId, string hyperlinkText, int pctWidth)
        {
            Paragraph hyperlinkParagraph = new Paragraph();
            // Zero space after the paragraph keeps the link line as tight as plain cell text.
            hyperlinkParagraph.Spacing = new Spacing { After = 0 };

            // Create a hyperlink element
            Run run1 = new Run();
            // Pairs the class's HyperLinkColor with the Hyperlink theme colour, so the run is
            // coloured like a link even where the theme colour is not applied.
            run1.Color = new RunContentColor(HyperLinkColor, ThemeColor.Hyperlink);
            // Anchor makes this an internal jump to the bookmark named bookmarkId rather than an
            // external URL. History marks the link to be recorded as visited once followed.
            Hyperlink hyperlink1 = new Hyperlink { History = ExtendedBoolean.True, Anchor = bookmarkId, ToolTip = "Jump to " + hyperlinkText };
            RunProperties runProperties1 = new RunProperties();
            Text text1 = new Text(hyperlinkText);

            run1.Add(text1);
            hyperlink1.Add(run1);
            // The hyperlink, not the bare run, goes into the paragraph, so the text is clickable.
            hyperlinkParagraph.Add(hyperlink1);

            // Create a cell with the hyperlink paragraph
            Cell hyperlinkCell = new Cell();
            hyperlinkCell.Add(hyperlinkParagraph);
            return hyperlinkCell;
        }
        public static void AddAsterisk(Cell cell)
        {
            //add asterisk to the last text object in cell
            Text text = null;
            // Walks every content element of the cell in document order and keeps the last Text it
            // meets, so the asterisk lands after the final piece of text even when it sits in a
            // later paragraph.
            foreach (IContentElement element in cell.GetContentElements())
            {
                string elementType = element.GetType().ToString();
                if (element is Text)
                {
                    text = (Text)element;
                    if (text.Value is null)
                    {
                        continue;
                    }
                }
            }
            if (text != null)
            {
                // A cell with no Text element is left unchanged. Each call appends one more
                // asterisk, so calling twice gives "**".
                text.Value += "*";
            }
        }
        public static void SetCellTextColor(Cell cell, string textColor)
        {
            // SetColor turns the string form into a library Color before the Color overload does
            // the work.
            Color color = SetColor(textColor);
            SetCellTextColor(cell, color);
        }

        public static void SetCellTextColor(Cell cell, Color color)
        {
            foreach (Object o in cell.Content)
            {
                foreach (Object obj in cell.Content)
                {
                    // Each Run placed directly in a top-level paragraph of the cell gets the
                    // colour; runs inside hyperlinks or nested tables do not.
                    if (obj is Paragraph)
                    {
                        Paragraph p = (Paragraph)obj;
                        foreach (Object getRun in p.Content)
                        {
                            if (getRun is Run)
                            {
                                Run run = (Run)getRun;

                                // A fresh RunContentColor replaces any theme colour the run had,
                                // including the hyperlink colour set by CreateCellWithHyperlink.
                                run.Color = new RunContentColor(color);
                            }
                        }
                    }
                }
            }
        }

        public static void SetCellBackgroundColor(Cell cell, string textColor)
        {
            Color color = SetColor(textColor);
            SetCellBackgroundColor(cell, color);
        }

        public static void SetCellBackgroundColor(Cell cell, Color color)
        {
            // The Clear pattern draws no hatching, so the cell is filled with just the background
            // colour. Any earlier shading object is replaced whole.
            ShadingPattern shadingPattern1 = ShadingPattern.Clear;
            Shading shading1 = new Shading(shadingPattern1);
            shading1.BackgroundColor = color;
            cell.Shading = shading1;
        }

        public static void SetFooterColor(Paragraph footer, string textColor)
        {
            Color color = SetColor(textColor);
            // Every element of footer.Content must be a Run, because the foreach casts each one.
            foreach (Run run in footer.Content)
            {
                if (run != null)
                {
                    run.Color = new RunContentColor(color);
                }
            }
        }

        /// <summary>
        /// pctWidth must have at least as many entries as cellTexts, or pctWidth[index] throws. The
        /// first cell is left-aligned and the others are centred. For ["Item","5","5"], cells 1 and
        /// 2 are light blue; for ["Item","5","6"], cell 1 is light blue and cell 2 yellow.
        /// </summary>
        public static Row CreateBoxedRowFirstCellLeftAlignRestCenterHighlight3rdDiffColorIfNoMatch2ndSameColorIfMatch(List<string> cellTexts, int[] pctWidth, Color iowYellowColor, Color iowLightBlueColor)
        {
            Row row = new Row();

            for (Int32 index = 0; index < cellTexts.Count; index++)
            {

                Paragraph newParagraph = new Paragraph();
                newParagraph.Add(new Run(cellTexts[index]));
                if (index == 0)
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
                Cell cell = CreateCell(newParagraph, pctWidth[index]);
                // Every cell is boxed with a single 3/4-point black line on each side, so adjacent
                // cells show one continuous grid.
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.LeftBorder.Color = Black;
                // Inner margins of 50 in TableWidthUnit.Point units on all sides, set per cell
                // instead of taken from the table.
                cell.TopMarginException = new Width(TableWidthUnit.Point, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Point, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Point, 50);
                // A single-cell row gets no shading, which also keeps secondToLastCellIndex from
                // going negative.
                if (cellTexts.Count > 1)
                {
                    int lastCellIndex = cellTexts.Count - 1;
                    int secondToLastCellIndex = cellTexts.Count - 2;
                    if (index == 1)
                    {
                        cell.Shading = new Shading(ShadingPattern.Clear);
                        cell.Shading.BackgroundColor = iowLightBlueColor;
                        //read me, this is the second cell background highlight color, also used for the last cell if it matches
                    }
                    // The last cell's shading is set after the index-1 step, so with two texts
                    // cell 1 is both second and last and ends up with the last-cell colour.
                    if (index == lastCellIndex)
                    {
                        // With two texts this compares cell 1 with cell 0, so ["A","A"] gives
                        // light blue and ["A","B"] yellow. A null last text throws here.
                        if (cellTexts[lastCellIndex].Equals(cellTexts[secondToLastCellIndex]))
                        {
                            cell.Shading = new Shading(ShadingPattern.Clear);
                            cell.Shading.BackgroundColor = iowLightBlueColor;
                            //READ ME 3rd cell highlighted same color if match others
                        }
                        else
                        {
                            cell.Shading = new Shading(ShadingPattern.Clear);
                            cell.Shading.BackgroundColor = iowYellowColor;
                            //READ ME 3rd cell highlighted different color if no match others.  
                        }
                    }
                }
                row.Add(cell);
            }
            return row;
        }

        public static Row CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(List<string> cellTexts, int[] pctWidth, Color iowColor, bool bold = false)
        {
            Row row = new Row();

            for (Int32 index = 0; index < cellTexts.Count; index++)
            {
                Paragraph newParagraph = new Paragraph();
                Run run = new Run(cellTexts[index]);
                // 16 half-points, that is 8-point text, for every cell in the row.
                run.FontSize = 16;
                if (bold)
                {
                    run.Bold = ExtendedBoolean.True;
                }
                newParagraph.Add(run);
                // The first two cells are left-aligned and only the rest are centred, unlike the
                // other boxed rows.
                if (index == 0 || index == 1)
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
                Cell cell = new Cell();
                cell = CreateCell(newParagraph, pctWidth[index]);
                // Every cell, the first included, gets the same iowColor background.
                cell.Shading = new Shading(ShadingPattern.Clear);
                cell.Shading.BackgroundColor = iowColor;
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Point, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Point, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Point, 50);

                row.Add(cell);
            }
            return row;
        }

        public static Row CreateBoxedRowFirstCellLeftAlignRestCenter(List<string> cellTexts, int[] pctWidth, Color iowColor, bool bold)
        {
            Row row = new Row();

            for (Int32 index = 0; index < cellTexts.Count; index++)
            {
                Paragraph newParagraph = new Paragraph();
                Run run = new Run(cellTexts[index]);
                if (bold)
                {
                    run.Bold = ExtendedBoolean.True;
                }
                newParagraph.Add(run);
                if (index == 0)
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
                Cell cell = new Cell();
                cell = CreateCell(newParagraph, pctWidth[index]);
                // All cells share one background colour; bold, when asked for, applies to every
                // cell.
                cell.Shading = new Shading(ShadingPattern.Clear);
                cell.Shading.BackgroundColor = iowColor;
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Point, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Point, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Point, 50);

                row.Add(cell);
            }
            return row;
        }

        public static Row CreateBoxedRowFirstCellBoldLeftAlignRestCenterLightGrayIfBlank(List<string> cellTexts, int[] pctWidth, Color iowlightgrayColor)
        {
            Row row = new Row();
            for (Int32 index = 0; index < cellTexts.Count; index++)
            {
                Paragraph newParagraph = new Paragraph();
                Run run = new Run(cellTexts[index]);
                // Only the first cell is bold; its text is also left-aligned while the others are
                // centred.
                if(index == 0)
                {
                    run.Bold = ExtendedBoolean.True;
                }
                newParagraph.Add(run);
                if (index == 0)
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
                Cell cell = new Cell();
                cell = CreateCell(newParagraph, pctWidth[index]);
                // Only a truly empty string counts as blank here, so a cell holding a space stays
                // unshaded. A null text throws on Length.
                if(cellTexts[index].Length == 0)
                {
                    cell.Shading = new Shading(ShadingPattern.Clear);
                    cell.Shading.BackgroundColor = iowlightgrayColor;
                }
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Point, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Point, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Point, 50);

                row.Add(cell);
            }
            return row;
        }

        /// <summary>
        /// Cells after the first are coloured by which of the texts at positions 1 to 6 they first
        /// equal, using sixcolors[0] to sixcolors[5] in that order. sixcolors needs an entry for
        /// each position that can match.
        /// </summary>
        public static Row CreateBoxedRowFirstCellLeftAlignRestCenterColorsForMatching(List<string> cellTexts, int[] pctWidth, List<System.Drawing.Color> sixcolors)
        {
            Row row = new Row();
            List<Cell> cells = new List<Cell>();

            for (Int32 index = 0; index < cellTexts.Count; index++)
            {
                Paragraph newParagraph = new Paragraph();
                newParagraph.Add(new Run(cellTexts[index]));
                if (index == 0)
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                }
                else
                {
                    newParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                }
                Cell cell = CreateCell(newParagraph, pctWidth[index]);
                cell.TopBorder = new TopBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.TopBorder.Color = Black;
                cell.RightBorder = new RightBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.RightBorder.Color = Black;
                cell.BottomBorder = new BottomBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.BottomBorder.Color = Black;
                cell.LeftBorder = new LeftBorder(StandardBorderStyle.Single_Width3_4pt);
                cell.LeftBorder.Color = Black;
                cell.TopMarginException = new Width(TableWidthUnit.Point, 50);
                cell.BottomMarginException = new Width(TableWidthUnit.Point, 50);
                cell.RightMarginException = new Width(TableWidthUnit.Point, 50);
                cell.LeftMarginException = new Width(TableWidthUnit.Point, 50);
                cells.Add(cell);
            }

            // Starts at 1, so the first cell is never coloured by matching, only by the blank rule
            // below.
            for (Int32 index = 1; index < cells.Count; index++)
            {
                Cell currentCell = cells[index];
                bool matchFound = false;
                // matchFound is always false at this point; each later block runs only while no
                // earlier position has matched, so the lowest matching position wins.
                if (!matchFound)
                {
                    if (cellTexts.Count > 1)
                    {
                        // Cell 1 always equals itself and takes sixcolors[0]. For
                        // ["Name","A","B","A"], cell 1 gets sixcolors[0], cell 2 sixcolors[1], and
                        // cell 3 also sixcolors[0] because it matches position 1 first.
                        if (cellTexts[index] == cellTexts[1])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[0]);
                            matchFound = true;
                        }
                    }
                }
                if (!matchFound)
                {
                    if (cellTexts.Count > 2)
                    {
                        if (cellTexts[index] == cellTexts[2])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[1]);
                            matchFound = true;
                        }
                    }
                }
                if (!matchFound)
                {
                    if (cellTexts.Count > 3)
                    {
                        if (cellTexts[index] == cellTexts[3])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[2]);
                            matchFound = true;
                        }
                    }
                }
                if (!matchFound)
                {
                    if (cellTexts.Count > 4)
                    {
                        if (cellTexts[index] == cellTexts[4])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[3]);
                            matchFound = true;
                        }
                    }
                }
                if (!matchFound)
                {
                    if (cellTexts.Count > 5)
                    {
                        if (cellTexts[index] == cellTexts[5])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[4]);
                            matchFound = true;
                        }
                    }
                }
                // A cell whose text equals none of the texts at positions 1 to 6 is left unshaded;
                // this happens only for cells at index 7 or later.
                if (!matchFound)
                {
                    if (cellTexts.Count > 6)
                    {
                        if (cellTexts[index] == cellTexts[6])
                        {
                            currentCell.Shading = new Shading(ShadingPattern.Clear);
                            currentCell.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(sixcolors[5]);
                            matchFound = true;
                        }
                    }
                }
            }

            // Runs after the matching pass, so a null, empty or whitespace-only text always ends
            // with a white background, even if it matched another blank cell and got a colour.
            for (Int32 index = 0; index < cells.Count; index++)
            {
                if (string.IsNullOrWhiteSpace(cellTexts[index]))
                {
                    cells[index].Shading = new Shading(ShadingPattern.Clear);
                    cells[index].Shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.White);
                }
                row.Add(cells[index]);
            }

            return row;
        }

    }
}
