/*
 * Builds and fills Independentsoft spreadsheet worksheets for report output. It holds a set of
 * shared static CellFormat objects, overloads that create formats and cells, and helpers that
 * write rows, checkmarks, column widths, sheet names and internal hyperlinks. The format fields
 * are built by BuildCellFormat during type initialization, and the static constructor then gives
 * the fields named Thick a thick right border, so those differ from their twins only after
 * initialization. The AddToSheet overloads place strings into 1-based columns of one row, mark
 * numeric text as General, and turn the two checkmark marker strings into an empty value or a
 * Wingdings glyph. Worksheet names are truncated and, in CreateWorksheetWithSanitizedUniqueName,
 * also have characters replaced and are made unique without regard to case; CleanWorkbook and
 * SetA4LetterLandscape then walk every sheet of a finished workbook.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using System.Collections.Generic;
using System.Drawing;
using NetworkAssessment.style;
using NLog;

namespace NetworkAssessment
{
    /// <summary>
    /// All members are static; apart from the shared format and color fields, the class keeps no
    /// state between calls.
    /// </summary>
    public class OfficeApiXlsUtil
    {
        /// <summary>
        /// Background for banded rows: every format named Alt uses it, Checkmark picks it by row
        /// parity, and the bool-driven AddToSheet uses it when forAlternateRow is set.
        /// </summary>
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Background of header rows, used by the Header formats and by the forHeading branch of
        /// the bool-driven AddToSheet.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);
        /// <summary>
        /// Font color of the Fade formats.
        /// </summary>
        public static Color fadedColor = Color.FromArgb(153, 153, 153);
        /// <summary>
        /// Background used only by _formatHeaderVuln.
        /// </summary>
        public static Color headerVulnColor = Color.FromArgb(161, 182, 205);
        /// <summary>
        /// Font color of the Gray Wingdings formats.
        /// </summary>
        public static Color dotGrayColor = Color.FromArgb(192, 192, 192);

        /// <summary>
        /// Row limit of one .xlsx worksheet (2^20); the constants below are successive halves, 2^19
        /// down to 2^16, and the last equals the row limit of the older .xls format.
        /// </summary>
        public const int EXCEL_SHEET_MAX_ROWS = 1048576;
        public const int EXCEL_SHEET_MAX_ROWS_524288 = 524288;
        public const int EXCEL_SHEET_MAX_ROWS_262144 = 262144;
        public const int EXCEL_SHEET_MAX_ROWS_131072 = 131072;
        public const int EXCEL_SHEET_MAX_ROWS_65536 = 65536;

        /// <summary>
        /// Fallback name used by CreateWorksheetWithSanitizedUniqueName when sanitizing leaves an
        /// empty title.
        /// </summary>
        public const string DefaultSheetName = "Sheet";

        /// <summary>
        /// Six-argument calls bind to the six-parameter BuildCellFormat, because C# prefers a
        /// candidate that needs no default values over overloads with optional parameters; that
        /// overload forwards with italic false. In the field names, Alt means the banded
        /// background, Red a red font, Fade the faded gray font and Header the header background.
        /// </summary>
        public static CellFormat _formatHeaderSub = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        /// <summary>
        /// This and the other Thick fields are built identical to their plain twins here; only the
        /// static constructor gives them a thick right border.
        /// </summary>
        public static CellFormat _formatHeaderSubThick = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatHeaderThick = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatLeftThick = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAltThick = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatLeft = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        /// <summary>
        /// Seven positional arguments select the seven-parameter overload, again the one without
        /// optional parameters, so the font is italic.
        /// </summary>
        public static CellFormat _formatLeftItalic = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri", true);
        public static CellFormat _formatLeftRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatLeftRedRight = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
        public static CellFormat _formatLeftRedBold = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatCenter = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
        public static CellFormat _formatCenterRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
        public static CellFormat _formatRight = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
        public static CellFormat _formatRightRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
        public static CellFormat _formatTop = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatFade = OfficeApiXlsUtil.BuildCellFormat(fadedColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAlt = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAltItalic = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri", true);
        public static CellFormat _formatAltRight = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
        public static CellFormat _formatAltTop = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAltRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAltRedBold = OfficeApiXlsUtil.BuildCellFormat(Color.Red, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatAltFade = OfficeApiXlsUtil.BuildCellFormat(fadedColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        /// <summary>
        /// Same settings _formatHeaderThick has before the static constructor runs: bold on the
        /// header background.
        /// </summary>
        public static CellFormat _formatHeader = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatHeaderVuln = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerVulnColor, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
        public static CellFormat _formatHeaderCenter = OfficeApiXlsUtil.BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");        
        /// <summary>
        /// Centered Wingdings formats for the checkmark glyph; AddToSheet swaps _formatWingdings in
        /// for the marker !!checkmark-True!!. The Green variants are bold and the others are not.
        /// </summary>
        public static CellFormat _formatWingdings = OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAlt = OfficeApiXlsUtil.BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltRed = OfficeApiXlsUtil.BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsGreen = OfficeApiXlsUtil.BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltGreen = OfficeApiXlsUtil.BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsGray = OfficeApiXlsUtil.BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltGray = OfficeApiXlsUtil.BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsRedThick = OfficeApiXlsUtil.BuildCellFormat(Color.Red, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltRedThick = OfficeApiXlsUtil.BuildCellFormat(Color.Red, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsGreenThick = OfficeApiXlsUtil.BuildCellFormat(Color.Green, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltGreenThick = OfficeApiXlsUtil.BuildCellFormat(Color.Green, alternateRowColor, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsGrayThick = OfficeApiXlsUtil.BuildCellFormat(dotGrayColor, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        public static CellFormat _formatWingdingsAltGrayThick = OfficeApiXlsUtil.BuildCellFormat(dotGrayColor, alternateRowColor, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");

        /// <summary>
        /// Static field initializers run before this body, so every format touched here already
        /// exists. Setting Right.Style thickens only the right edge, because the seven-parameter
        /// BuildCellFormat gives Right its own Border object while Bottom, Left and Top share
        /// another. On a format from the ten-parameter overload, all four sides share one object,
        /// so the same assignment would thicken every edge.
        /// </summary>
        static OfficeApiXlsUtil()
        {
            _formatHeaderThick.Border.Right.Style = BorderStyle.Thick;
            _formatLeftThick.Border.Right.Style = BorderStyle.Thick;
            _formatAltThick.Border.Right.Style = BorderStyle.Thick;
            _formatHeaderSubThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGrayThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltGreenThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsRedThick.Border.Right.Style = BorderStyle.Thick;
            _formatWingdingsAltRedThick.Border.Right.Style = BorderStyle.Thick;
        }

        /// <summary>
        /// Forwards with italic false; every six-argument call in the class binds here.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, String fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

		/// <summary>
		/// Builds a format with a solid fill of backgroundColor, a font of foregroundColor, a thin
		/// black border on all sides and wrapped text. The fill color goes into the pattern's
		/// ForegroundColor because a solid OOXML pattern fill shows its foreground color. No font
		/// size is set here, unlike the ten-parameter overload.
		/// </summary>
		public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, String fontName, bool italic)
		{
			PatternFill patternFillBackground = new PatternFill();
			patternFillBackground.Type = PatternType.Solid;
			patternFillBackground.ForegroundColor = new ForegroundColor();
			patternFillBackground.ForegroundColor.Color = backgroundColor;

			Fill fill = new Fill();
			fill.Pattern = patternFillBackground;

			// Create the font.
			Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
			// The font color is carried by a DataBarColor object whose Color is then set.
			font.Color = new DataBarColor();
			font.Color.Color = foregroundColor;
			font.Bold = bold;
			font.Name = fontName;
			font.Italic = italic;

			//setup the desired cell format
			CellFormat v2CellFormat = new CellFormat();
			v2CellFormat.Fill = fill;
			v2CellFormat.Font = font;

			//setup the border color
            Border neborder = new Border();
			neborder.Color = new BorderColor(System.Drawing.Color.Black);
			neborder.Style = BorderStyle.None;
            neborder.Style = BorderStyle.Thin;

            //setup the border color
            Border neborder2 = new Border();
            // A second Border object reserved for the right edge, so the static constructor can
            // restyle that edge without touching the other three.
            neborder2.Color = new BorderColor(System.Drawing.Color.Black);
            neborder2.Style = BorderStyle.None;
            neborder2.Style = BorderStyle.Thin;

            v2CellFormat.Border = new CellBorder();
            // Bottom, Left and Top point at the same Border instance, so a style change made
            // through any one of them shows on all three.
            v2CellFormat.Border.Bottom = neborder;
            v2CellFormat.Border.Left = neborder;
            v2CellFormat.Border.Right = neborder2;
            v2CellFormat.Border.Top = neborder;
            v2CellFormat.ApplyBorder = true;

            //set a cell alignment
            v2CellFormat.Alignment = new CellAlignment();
			v2CellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
			v2CellFormat.Alignment.VerticalAlignment = verticalAlignment;
			// Wrap is always on in this overload; the ten-parameter overload takes it as an
			// argument.
			v2CellFormat.Alignment.WrapText = true;

			return v2CellFormat;
		}

        /// <summary>
        /// Full form with font size, optional fill and border, and wrap control. With
        /// useBorderAndFill false, no fill is attached and the border gets style None, though
        /// ApplyBorder stays true. An int in eighth place selects this overload, as does the
        /// wrapText-first overload below, which forwards here.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, String fontName, bool italic, int fontSize = 11, bool useBorderAndFill = true, bool wrapText = true)
        {
            PatternFill patternFillBackground = new PatternFill();
            patternFillBackground.Type = PatternType.Solid;
            patternFillBackground.ForegroundColor = new ForegroundColor();
            patternFillBackground.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFillBackground;

            // Create the font.
            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;
            font.Size = fontSize;

            //setup the desired cell format
            CellFormat v2CellFormat = new CellFormat();
            if (useBorderAndFill)
            {
                v2CellFormat.Fill = fill;
            }
            v2CellFormat.Font = font;

            //setup the border color
            Border neborder = new Border();
            neborder.Color = new BorderColor(System.Drawing.Color.Black);
            neborder.Style = BorderStyle.None;
            neborder.Style = useBorderAndFill ? BorderStyle.Thin : BorderStyle.None;

            // All four sides share neborder here, unlike the seven-parameter overload, so changing
            // Border.Right.Style on this result changes every side.
            v2CellFormat.Border = new CellBorder();
            v2CellFormat.Border.Bottom = neborder;
            v2CellFormat.Border.Left = neborder;
            v2CellFormat.Border.Right = neborder;
            v2CellFormat.Border.Top = neborder;
            v2CellFormat.ApplyBorder = true;

            //set a cell alignment
            v2CellFormat.Alignment = new CellAlignment();
            v2CellFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            v2CellFormat.Alignment.VerticalAlignment = verticalAlignment;
            v2CellFormat.Alignment.WrapText = wrapText;

            return v2CellFormat;
        }

        /// <summary>
        /// The third argument here is wrapText, not bold; bold and italic come last with defaults
        /// and are passed on in the matching slots. Six or seven positional arguments never reach
        /// this overload, since the overloads without optional parameters win, so it is chosen by
        /// eight positional arguments that end in two bools.
        /// </summary>
        public static CellFormat BuildCellFormat(Color fontColor, Color backColor, bool wrapText, VerticalAlignment vertical, HorizontalAlignment horizantal, String fontName, bool bold = false, bool italic = false)
        {
            return BuildCellFormat(fontColor, backColor, bold, vertical, horizantal, fontName, italic, 11, true, wrapText);
        }

        /// <summary>
        /// Builds a cell whose new format has a white fill, a black font, thin black borders, left
        /// alignment and wrapped text; withBorder only sets ApplyBorder, while the border styles
        /// are always defined. Each call creates its own format objects, which lets the
        /// array-driven AddToSheet change color, bold and alignment per cell. No font name or size
        /// is set.
        /// </summary>
        public static Cell CreateCell(String text, bool withBorder)
        {
            Cell cell = new Cell(text);
            PatternFill patternFillBackground = new PatternFill();
            patternFillBackground.Type = PatternType.Solid;
            patternFillBackground.ForegroundColor = new ForegroundColor();
            patternFillBackground.ForegroundColor.Color = System.Drawing.Color.White;

            Fill fill = new Fill();
            fill.Pattern = patternFillBackground;

            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = System.Drawing.Color.Black;

            CellFormat cellFormat = new CellFormat();
            cellFormat.Fill = fill;
            cellFormat.Font = font;

            Border neborder = new Border();
            neborder.Color = new BorderColor(System.Drawing.Color.Black);
            neborder.Style = BorderStyle.None;
            neborder.Style = BorderStyle.Thin;

            cellFormat.Border = new CellBorder();
            cellFormat.Border.Bottom = neborder;
            cellFormat.Border.Left = neborder;
            cellFormat.Border.Right = neborder;
            cellFormat.Border.Top = neborder;
            cellFormat.ApplyBorder = withBorder;

            cell.Format = cellFormat;

            cellFormat.Alignment = new CellAlignment();
            cellFormat.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            cellFormat.Alignment.WrapText = true;

            return cell;
        }
        
        /// <summary>
        /// Applies verticalAlignment to rows rowStart up to but not including rowEnd in one column
        /// by changing the Alignment of each cell's existing format. Any exception for a row is
        /// swallowed and the loop continues, so positions without a cell, format or alignment are
        /// left as they are.
        /// </summary>
        public static void SetCellVerticalAlignment(ref Worksheet sheet, int rowStart, int rowEnd, int col, VerticalAlignment verticalAlignment)
        {
            for (int i = rowStart; i < rowEnd; ++i)
            {
                try
                {
                    sheet[col, i].Format.Alignment.VerticalAlignment = verticalAlignment;
                }
                catch
                {
                    //just eat it if this fails
                }
            }
        }

        /// <summary>
        /// Pairs column[i] with width[i]; width needs at least as many entries as column.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; ++i)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// The range is inclusive: startColumn 2 and endColumn 4 give columns 2, 3 and 4 the same
        /// width.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int startColumn, int endColumn, int width)
        {
            for (int i = startColumn; i <= endColumn; ++i)
                SetColumnWidth(ref sheet, i, width);
        }

        /// <summary>
        /// Adds a new single-column Column entry. Nothing checks for an entry already present for
        /// that column, so repeated calls add more entries.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide, int width)
        {
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.IsHidden = hide;
            c.Width = width;
            sheet.Columns.Add(c);
        }

        /// <summary>
        /// Uses width 30 for the column.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide)
        {
            SetColumnHidden(ref sheet, column, hide, 30);
        }

        /// <summary>
        /// Adds a Column entry whose FirstColumn and LastColumn are both column; like
        /// SetColumnHidden, it appends without looking for an existing entry.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.Width = width;
            sheet.Columns.Add(c);
        }

        /// <summary>
        /// Sizes each column from colStart to colEnd inclusive, each over rows rowStart to rowEnd -
        /// 1.
        /// </summary>
        public static void AutoSizeColumns(ref Worksheet sheet, int rowStart, int rowEnd, int colStart, int colEnd)
        {
            for (int i = colStart; i <= colEnd; ++i)
                AutoSizeColumn(ref sheet, rowStart, rowEnd, i);
        }

        /// <summary>
        /// The width is the length, in characters, of the longest Value text in rows rowStart to
        /// rowEnd - 1, capped at 255. For example, values of length 8 and 14 give width 14, and an
        /// empty row range gives width 0.
        /// </summary>
        public static void AutoSizeColumn(ref Worksheet sheet, int rowStart, int rowEnd, int col)
        {
            int maxCount = 0;
            for (int i = rowStart; i < rowEnd; ++i)
            {
                // Cells and values are read without null checks, so every position in the range
                // must hold a cell with a value.
                maxCount = Math.Max(sheet[col, i].Value.ToString().Length, maxCount);
            }

            // 255 is the largest column width Excel accepts.
            maxCount = Math.Min(maxCount, 255);
            //let's tell the sheet the width
            Column column = new Column();
            column.FirstColumn = col;
            column.LastColumn = col;
            column.Width = maxCount;
            sheet.Columns.Add(column);
        }

        public static void AutoSizeRows(ref Worksheet sheet, int rowStart, int rowEnd, int col)
        {
            int maxCount = 0;
            for (int i = rowStart; i < rowEnd; ++i)
            {
                maxCount = Math.Max(sheet[col, i].Value.ToString().Length, maxCount);
            }
        }

        /// <summary>
        /// Writes contents into one row starting at startColumn, with every cell given the same
        /// format. Null entries become empty strings and every entry is trimmed. The marker
        /// !!checkmark-False!! leaves an empty cell with the given format. The marker
        /// !!checkmark-True!! replaces the format with _formatWingdings, dropping any banded
        /// background, and stores the glyph.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents, CellFormat format, int startColumn)
        {
            int start_column = startColumn;
            for (int i = 0; i < contents.Length; ++i)
            {
                String contentText = contents[i] ?? "";

                //some code still likes to add trailing white space so remove that
                contentText = contentText.Trim();
                Cell cell = new Cell(contentText);

                //set it to a real number if possible to prevent numbers from having commas and being left aligned
                double num;
                // The check uses the current culture. The marker strings never parse as numbers,
                // so their cell type is left at the Cell default.
                if (double.TryParse(contentText, out num))
                    cell.Type = CellType.General;

                cell.Format = format;
                
                if (contentText == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (contentText == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                // The column index advances after each write, so entry i lands in column
                // startColumn + i; for example, startColumn 3 with three entries fills columns 3,
                // 4 and 5.
                sheet[start_column++, row] = cell;
            }
        }

        /// <summary>
        /// Starts at column 1.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Writes contents into columns 1 to contents.Length with a separate format per column;
        /// format needs at least contents.Length entries. Null or empty entries become a single
        /// space, kept untrimmed so the cell is not empty. Other entries are trimmed, so a
        /// whitespace-only string such as two spaces ends up empty. The markers behave as in the
        /// single-format overload.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents, CellFormat[] format)
        {
            for (int i = 0; i < contents.Length; ++i)
            {
                String content = contents[i];
                if (String.IsNullOrEmpty(content))
                {
                    content = " ";
                }

                if (content != " ")
                {
                    content = content.Trim();
                }

                Cell cell = new Cell(content);

                //set it to a real number if possible to prevent numbers from having commas and being left aligned
                double num;
                if (double.TryParse(content, out num))
                    cell.Type = CellType.General;

                cell.Format = format[i];
                if (content == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (content == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                // Column i + 1, because the worksheet indexer takes the column first and counts
                // from 1.
                sheet[i + 1, row] = cell;
            }
        }

        /// <summary>
        /// Writes a checkmark cell at col, row. Rows whose parity equals modVal get the banded
        /// background: with modVal 0, row 4 (4 % 2 == 0) is banded and row 5 is not. isRed picks
        /// the red font variants. An unchecked cell keeps the same format with an empty value, so
        /// the banding and borders still show.
        /// </summary>
        public static void Checkmark(ref Worksheet sheet, int col, int row, bool isChecked, bool isRed, int modVal)
        {
            Cell theCbCell = new Cell("\uF0FC");
            if (isRed)
            {
                if (row % 2 == modVal)
                    theCbCell.Format = _formatWingdingsAltRed;
                else
                    theCbCell.Format = _formatWingdingsRed;
            }
            else
            {
                if (row % 2 == modVal)
                    theCbCell.Format = _formatWingdingsAlt;
                else
                    theCbCell.Format = _formatWingdings;
            }
            if (!isChecked)
                theCbCell.Value = "";
            sheet[col, row] = theCbCell;
        }

        /// <summary>
        /// Only truncates the title to 31 characters. Unlike
        /// CreateWorksheetWithSanitizedUniqueName, it neither replaces characters nor checks
        /// uniqueness, and a null title throws inside TruncateTo31Chars.
        /// </summary>
        public static Worksheet CreateWorksheet(String title)
        {
            /*
             *Each worksheet in a workbook must have a unique name. 
             *The name must not exceed 31 characters and must not contain any of the following characters : \ / ? * [ ]
             */
            String worksheetName = title;
            worksheetName = TruncateTo31Chars(worksheetName);

            // Create a worksheet with a name.
            Worksheet worksheet = new Worksheet(worksheetName);
            return worksheet;
        }

        /// <summary>
        /// Uses <paramref name="existingNames"/> to create a unique worksheet name compliant with Excel requirements
        /// </summary>
        /// <remarks>
        /// From MSDN, the sheet name requirements are as follows:
        /// https://msdn.microsoft.com/en-us/library/office/ff691786.aspx
        /// The following are additional requirements for the Name property. 
        ///      1. Any character, including spaces, can be used in a name; however, a name can't end in a single quotation 
        ///          mark (').To specify a name that contains a space, precede the name with an apostrophe. To specify 
        ///          an apostrophe, use two apostrophes.
        ///      2. A name can't contain an exclamation point (!).
        ///      3. Only the first 31 characters of the name are shown on the sheet tab. The full name must be unique.
        /// </remarks>
        /// <param name="title">Title of a worksheet that needs sanity check</param>
        /// <param name="existingNames">List of existing names to avoid clashing with</param>
        /// <returns>Worksheet...</returns>
        public static Worksheet CreateWorksheetWithSanitizedUniqueName(String title, IReadOnlyCollection<string> existingNames)
        {
            //Only disallowed characters are the brackets in the list bellow
            title = Regex.Replace(title, @"[\:\\\/\*\?\[\]]", " ");

            //searching for ' or ! must be considered as a non-issue due to manner in which we construct the hyperlink that utilizes these characters

            //Also replace multiple spaces should be replaced with single spaces.
            title = Regex.Replace(title, @"\s+", " ").Trim();

            // For example, "Hosts: [A/B]" becomes "Hosts   A B " after the replacement, then
            // "Hosts A B" after collapsing and trimming. A title made only of replaced characters
            // and spaces ends up empty and falls back to DefaultSheetName. A null title throws in
            // Regex.Replace before this point.
            if (title.Length == 0)
            {
                title = OfficeApiXlsUtil.DefaultSheetName;
            }

            // A null collection is treated as no existing names. The names are copied into a new
            // list, and the new name is not added to it or to existingNames, so the caller must
            // record the name before creating the next sheet.
            List<string> namesList = (existingNames != null) ? existingNames.ToList() : null;
            if (namesList == null)
            {
                namesList = new List<string>();
            }

            // 31 is the sheet-name length limit. Clashes are resolved in GetUniqueTruncatedText,
            // which compares names without regard to case, so "Hosts" clashes with "HOSTS".
            String uniqueTruncatedWorksheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(namesList, title, 31);
            Worksheet worksheet = new Worksheet(uniqueTruncatedWorksheetName);
            return worksheet;
        }

        /// <summary>
        /// Keeps the first 31 characters and returns shorter text unchanged. Null input throws on
        /// the Length access.
        /// </summary>
        public static String TruncateTo31Chars(String text)
        {
            String value = text;
            if (value.Length > 31)
                value = value.Substring(0, 31);

            return value;
        }

        /// <summary>
        /// Text longer than 31 characters becomes its first 28 characters plus "...", 31 in total;
        /// text of 31 characters or fewer is returned unchanged. For example, a 40-character title
        /// becomes 28 characters and the ellipsis.
        /// </summary>
        public static String TruncateTo28Chars(String text)
        {
            String value = text;
            if (value.Length > 31)
                value = value.Substring(0, 28) + "...";

            return value;
        }

        //TruncateTo32767Chars - Max 32767 is Max string length in half of Excel Cell that will be utilized for Hyperlink

        public static String TruncateTo32767Chars(String text)
        {
            String value = text;
            //save 3 chars when truncation was needed
            if (value.Length > 32767)
            {
                // For example, a 40,000-character string becomes its first 32764 characters plus
                // "...", exactly 32767 characters; text at or under the limit is untouched.
                value = value.Substring(0, 32764) + "...";
            }

            return value;
        }

        /// <summary>
        /// Unlike TruncateTo31Chars, this accepts null and empty input and returns it as is.
        /// howManyChars must not be negative when the text is non-empty, because Substring rejects
        /// a negative length.
        /// </summary>
        public static String TruncateToChars(String text, int howManyChars)
        {
            String value = text;

            if (!String.IsNullOrEmpty(value))
            {
                if (value.Length > howManyChars)
                {
                    value = value.Substring(0, howManyChars);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns untruncatedText cut to truncateToCharsInitially if that result is not already in
        /// addedText, ignoring case. Otherwise it appends -1, -2 and so on to a base cut two
        /// characters shorter. Each time the counter reaches a breakpoint (9, 99, 1089, each the
        /// previous one times 11), the base shrinks by one more character so the longer suffix
        /// still fits. addedText is only read, never updated.
        /// </summary>
        public static String GetUniqueTruncatedText(List<string> addedText, String untruncatedText, int truncateToCharsInitially)
        {
            //Hopefully the truncated sheet is a unique name
            String uniqueTruncatedText = TruncateToChars(untruncatedText, truncateToCharsInitially);

            //Check to make sure it's unique
            if (!addedText.Contains(uniqueTruncatedText, StringComparer.OrdinalIgnoreCase))
            {
                //It is so return this name as unique
                return uniqueTruncatedText;
            }
            else
            {
                //It is not so attach a number to its name until it achieves uniqueness
                int amountOfCharsToTruncateInitially = truncateToCharsInitially - 2;
                // For example, with limit 31 and a 40-character name, the base is its first 29
                // characters, so base-1 through base-9 are each 31 characters long.
                int attachementCounter = 1;
                int breakpoint = 9;

                String initiallyTruncatedText = TruncateToChars(untruncatedText, amountOfCharsToTruncateInitially);

                //we'll use the amountOfCharsToTruncateInitially version as a base that we'll append discriminant numbers onto for the worksheet name
                //hopefully the initially truncated text is unique
                //BUT if not there's uniqueness testing in the while look that will catch that case and eventually make it unique
                String appendedTruncatedText = initiallyTruncatedText + "-" + attachementCounter.ToString();

                while (addedText.Contains(appendedTruncatedText, StringComparer.OrdinalIgnoreCase))
                {
                    attachementCounter++;
                    appendedTruncatedText = initiallyTruncatedText + "-" + attachementCounter.ToString();

                    // When the counter reaches 9, the candidate already built still uses the
                    // 29-character base. The base then drops to 28, so names from -10 on are again
                    // 31 long. At 99 the breakpoint becomes 99 * 10 + 99 = 1089 and the base drops
                    // to 27, matching the width of -100.
                    if (attachementCounter == breakpoint)
                    {
                        breakpoint = breakpoint * 10 + breakpoint;
                        amountOfCharsToTruncateInitially--;
                        initiallyTruncatedText = TruncateToChars(untruncatedText, amountOfCharsToTruncateInitially);
                    }
                }
                // The loop ends only on a name absent from addedText, so the result is unique
                // within that list.
                return appendedTruncatedText;
            }
        }

        /// <summary>
        /// Builds an internal hyperlink cell in blue, single-underlined Calibri 11, with no border
        /// or fill set. The target is the sheet name in single quotes, so names with spaces work,
        /// followed by ! and the cell reference: sheet Hosts and B2 give #'Hosts'!B2.
        /// </summary>
        public static Cell CreateSheetCellHyperlinkCell(string hyperlinkText, string worksheetNameToJumpTo, string cellLetterNumberToJumpTo)
        {
            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Name = "Calibri";
            font.Size = 11;
            font.Family = 2;
            font.Underline = new Independentsoft.Office.Spreadsheet.Underline(Independentsoft.Office.Spreadsheet.UnderlineType.Single);
            font.Color = new DataBarColor(Color.Blue);

            CellFormat cellFormat = new CellFormat();
            cellFormat.Font = font;

            Cell cell = new Cell(hyperlinkText);
            cell.Hyperlink = new Hyperlink("#'" + worksheetNameToJumpTo + "'!" + cellLetterNumberToJumpTo);
            cell.Format = cellFormat;
            return cell;
        }

        /// <summary>
        /// Removes characters U+0000 to U+001F, which include tab, line feed and carriage return,
        /// from every sheet name and from the values of Text, SharedString and FormulaString cells.
        /// Cells of other types, such as numbers, are left alone, and a null sheet name stays null.
        /// </summary>
        public static void CleanWorkbook(Workbook wb)
        {
            Regex ascii = new System.Text.RegularExpressions.Regex(@"[\u0000-\u001F]");
            foreach (Worksheet sheet in wb.Sheets)
            {
                //Regex cntrl chrs  specification:   @"[\p{Cc}]+";
                sheet.Name = (sheet.Name != null) ? ascii.Replace(sheet.Name, "") : null;

                List<Cell> cells = sheet.GetCells();

                foreach (Cell cell in cells)
                {
                    if (cell.Value != null &&
                        (cell.Type == CellType.Text || cell.Type == CellType.SharedString || cell.Type == CellType.FormulaString)
                        )
                        cell.Value = ascii.Replace(cell.Value, "");
                }
            }

        
        }

        /// <summary>
        /// Walks every sheet of book. The paper size is set only when the style reports A4 or
        /// Letter, and any other size leaves it as it was. isLandscape false leaves the orientation
        /// untouched rather than setting portrait, and setShowRulerLinesOfAllSheets only ever turns
        /// ShowRuler on.
        /// </summary>
        public static void SetA4LetterLandscape(IReportStyle reportStyle, ref Workbook book, bool isLandscape = true, bool setShowRulerLinesOfAllSheets = false)
        {
            foreach (Worksheet worksheet in book.Sheets)
            {
                if (setShowRulerLinesOfAllSheets)
                {
                    worksheet.ShowRuler = true;
                }

                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    worksheet.PageSetupSettings.PaperSize = PaperSize.A4;
                }
                else if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.Letter)
                {
                    worksheet.PageSetupSettings.PaperSize = PaperSize.Letter;
                }

                if (isLandscape)
                {
                    worksheet.PageSetupSettings.Orientation = Orientation.Landscape;
                }
            }
        }

        /// <summary>
        /// Expands the three flags into per-column arrays: every cell is bordered and black, with
        /// the same bold setting. forHeading wins over forAlternateRow, so setting both gives the
        /// header background.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents, HorizontalAlignment[] horizontalAlignment,
            bool forHeading, bool forAlternateRow, bool bold)
        {
            bool[] withBorder = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            Color[] foregroundColor = new Color[contents.Length];
            Color[] backgroundColor = new Color[contents.Length];

            for (int i = 0; i < contents.Length; ++i)
            {
                withBorder[i] = true;
                withBold[i] = bold;
                foregroundColor[i] = Color.Black;

                if (forHeading)
                    backgroundColor[i] = headerRowColor;
                else if (forAlternateRow)
                    backgroundColor[i] = alternateRowColor;
                else
                    backgroundColor[i] = Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorder, withBold, foregroundColor, backgroundColor);
        }

        /// <summary>
        /// Per-column font colors on a white background, bordered and not bold.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents,
                                      HorizontalAlignment[] horizontalAlignment,
                                      Color[] foregroundColor)
        {
            bool[] withBorder = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            Color[] backgroundColor = new Color[contents.Length];
            for (int i = 0; i < contents.Length; ++i)
            {
                withBorder[i] = true;
                withBold[i] = false;
                backgroundColor[i] = Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorder, withBold, foregroundColor, backgroundColor);
        }

        /// <summary>
        /// Black on white, bordered and not bold, with the given per-column alignment.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents, HorizontalAlignment[] horizontalAlignment)
        {
            bool[] withBorder = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            Color[] foregroundColor = new Color[contents.Length];
            Color[] backgroundColor = new Color[contents.Length];

            for (int i = 0; i < contents.Length; ++i)
            {
                withBorder[i] = true;
                withBold[i] = false;
                foregroundColor[i] = Color.Black;
                backgroundColor[i] = Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorder, withBold, foregroundColor, backgroundColor);
        }

        /// <summary>
        /// A plain row: left-aligned black text on white, with borders.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents)
        {
            HorizontalAlignment[] horizontalAlignment = new HorizontalAlignment[contents.Length];
            bool[] withBorder = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            Color[] foregroundColor = new Color[contents.Length];
            Color[] backgroundColor = new Color[contents.Length];
            for (int i = 0; i < contents.Length; ++i)
            {
                horizontalAlignment[i] = HorizontalAlignment.Left;
                withBorder[i] = true;
                withBold[i] = false;
                foregroundColor[i] = Color.Black;
                backgroundColor[i] = Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment,
                                            withBorder, withBold,
                                            foregroundColor, backgroundColor);
        }

        /// <summary>
        /// Base writer for the array overloads. Each cell starts from the new format CreateCell
        /// builds, then gets its column's alignment, font color, bold, background and border flag,
        /// and lands in column i + 1. Every array must have at least contents.Length entries.
        /// Unlike the CellFormat overloads, entries are neither trimmed nor null-replaced, and
        /// !!checkmark-True!! only switches the font to Wingdings, keeping the column's colors and
        /// background.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, String[] contents,
                                      HorizontalAlignment[] horizontalAlignment,
                                      bool[] withBorders, bool[] withBold,
                                      Color[] foregroundColor, Color[] backgroundColor)
        {
            for (int i = 0; i < contents.Length; ++i)
            {
                Cell cell = CreateCell(contents[i], true);

                //set it to a real number if possible to prevent numbers from having commas and being left aligned
                double num;
                if (double.TryParse(contents[i], out num))
                    cell.Type = CellType.General;

                cell.Format.Alignment.HorizontalAlignment = horizontalAlignment[i];
                cell.Format.Font.Color.Color = foregroundColor[i];
                cell.Format.Font.Bold = withBold[i];
                // The background is the pattern ForegroundColor of the solid fill that CreateCell
                // set up.
                cell.Format.Fill.Pattern.ForegroundColor.Color = backgroundColor[i];
                cell.Format.ApplyBorder = withBorders[i];

                if (contents[i] == "!!checkmark-False!!")
                {
                    cell.Value = "";
                }
                else if (contents[i] == "!!checkmark-True!!")
                {
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "\uF0FC";
                }

                sheet[i + 1, row] = cell;
            }
        }

        /// <summary>
        /// Writes one cell at col, row. The given format replaces the one CreateCell built, and
        /// contents is not trimmed. For !!checkmark-True!!, the Wingdings font name is set on the
        /// format the cell now holds, keeping its colors and alignment.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int col, int row, String contents,
                                      CellFormat format)
        {
            Cell cell = CreateCell(contents, true);

            //set it to a real number if possible to prevent numbers from having commas and being left aligned
            double num;
            if (double.TryParse(contents, out num))
                cell.Type = CellType.General;

            cell.Format = format;
            

            if (contents == "!!checkmark-False!!")
            {
                cell.Value = "";
            }
            else if (contents == "!!checkmark-True!!")
            {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "\uF0FC";
            }
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Adds a Column entry that makes column 1 WORKSHEET_COLUMN_WIDTH_FULLSCREEN (270) wide.
        /// </summary>
        public static void SetFirstCellToFullWidth(ref Worksheet ws)
        {
            Column column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 1;
            column.Width = WORKSHEET_COLUMN_WIDTH_FULLSCREEN;
            ws.Columns.Add(column);
        }

        public const int WORKSHEET_COLUMN_WIDTH_FULLSCREEN = 270;
        /// <summary>
        /// 108 is 40% of the 270 full-screen width.
        /// </summary>
        public const int WORKSHEET_COLUMN_WIDTH_PERCENT40 = 108;

        /// <summary>
        /// Same as SetFirstCellToFullWidth, but with the 40% width of 108.
        /// </summary>
        public static void SetFirstCellToPercent40Width(ref Worksheet ws)     
        {            
            Column column = new Column();
            column.FirstColumn = 1;
            column.LastColumn = 1;
            column.Width = WORKSHEET_COLUMN_WIDTH_PERCENT40;
            ws.Columns.Add(column);
        }

        /// <summary>
        /// Returns a new format on each call, with the same settings as _formatWingdings, so
        /// changing the result leaves the shared field and other callers unaffected.
        /// </summary>
        public static CellFormat GetFormatWingdings()
        {
            return OfficeApiXlsUtil.BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Center, "Wingdings");
        }
    }
}
