/*
 * Turns OpenVas7Scan results into an Excel workbook written to a stream, using the Independentsoft
 * spreadsheet library. GenerateDocument, or GenerateDocumentBytes around a MemoryStream, first
 * rebuilds the static cell formats in Init. If scans is null or empty it writes a single message
 * sheet. Otherwise it sorts the scans by IP and adds three tabs in this order: a per-host summary,
 * one row per reported finding, and a host-by-port grid. All sheets fill rows through the
 * AddToSheet overloads, which trim text, turn parseable numbers into numeric cells and replace
 * checkmark markers; totals rows use SUM and MAX formulas whose column letters come from
 * BuildColumnIndexToLetterMapping. Errors are logged and not rethrown.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Linq;

namespace NetworkAssessment
{
    /// <summary>
    /// Every member is static, so the formats and the report style are shared by all workbooks
    /// built in the process, and each Generate call reassigns them.
    /// </summary>
    public class ReportOpenVas7Excel
    {
        /// <summary>
        /// Each format field stays null until Init runs. The suffixes tell the alignment, the text
        /// colour and which border side Init makes thick over the thin defaults from
        /// BuildCellFormat; for example, _formatRight_LeftTopThick is right aligned with thick left
        /// and top edges. _formatLeft is also the format CreateDefaultForEmptyCells gives to blank
        /// filler cells.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeft = null;
        /// <summary>
        /// Left aligned with a light blue fill; AddHostSummarySheet uses it for the host cell of
        /// flagged scans.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeftHighlight = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeft_TopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatLeft_RightTopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRight = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRight_LeftThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRight_TopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRight_LeftTopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRightRed = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRightRedBold = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRightRed_TopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatRightRedBold_TopThick = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatHeader = null;
        /// <summary>
        /// The Wingdings formats centre a glyph at the bottom of the cell. The Alt variants use
        /// alternateRowColor as the fill, and the Red, Green and Gray variants change the glyph
        /// colour. The AddToSheet overloads use _formatWingdings for checkmark cells.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdings = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsAlt = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsRed = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsAltRed = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsGreen = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsAltGreen = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsGray = null;
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatWingdingsAltGray = null;
        /// <summary>
        /// Bold header fill with a thick right edge. AddOpenPortsSheet puts it on the last port
        /// header, which divides the port columns from the Total column.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat _formatHeaderThick = null;
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring lookup in this class,
        /// together with an S-numbered key and an English text.
        /// </summary>
        private static string category = "VulnerabilityScanExcelReport";
        /// <summary>
        /// Pale yellow fill used by the Alt Wingdings formats.
        /// </summary>
        public static System.Drawing.Color alternateRowColor = System.Drawing.Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Grey fill for _formatHeader and _formatHeaderThick.
        /// </summary>
        public static System.Drawing.Color headerRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color fadedColor = System.Drawing.Color.FromArgb(153, 153, 153);
        public static System.Drawing.Color headerVulnColor = System.Drawing.Color.FromArgb(161, 182, 205);
        /// <summary>
        /// Glyph colour for the two Gray Wingdings formats.
        /// </summary>
        public static System.Drawing.Color dotGrayColor = System.Drawing.Color.FromArgb(192, 192, 192);
        /// <summary>
        /// Set by both Generate methods at their start; those methods pass their own reportStyle
        /// parameter straight on to SetA4LetterLandscape.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle = null;
        /// <summary>
        /// Creates every format field anew with BuildCellFormat, then sets one or two border sides
        /// to Thick where the name asks for it. BuildCellFormat gives each side its own Border
        /// object, so changing Top here leaves the other three sides thin. A caller still holding a
        /// format from an earlier run keeps the old object.
        /// </summary>
        public static void Init()
        {
            _formatHeaderThick = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatHeaderThick.Border.Right.Style = BorderStyle.Thick;
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            // Same fill colour as the two borderless formats of the information block in
            // AddHostSummarySheet.
            _formatLeftHighlight = BuildCellFormat(Color.Black, ColorTranslator.FromHtml("#E7F1FD"), false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeft_TopThick = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatLeft_TopThick.Border.Top.Style = BorderStyle.Thick;
        
            // Right-aligned formats hold numbers. The thick left edge marks the per-host Total
            // column in AddOpenPortsSheet, and the thick top edge marks the totals row.
            _formatRight_LeftTopThick = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRight_LeftTopThick.Border.Left.Style = BorderStyle.Thick;
            _formatRight_LeftTopThick.Border.Top.Style = BorderStyle.Thick;
            _formatRight_TopThick = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRight_TopThick.Border.Top.Style = BorderStyle.Thick;
            _formatRight_LeftThick = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRight_LeftThick.Border.Left.Style = BorderStyle.Thick;
            _formatRight = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            // Red text is used for medium counts, and bold red text for high counts.
            _formatRightRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRedBold = BuildCellFormat(Color.Red, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRed_TopThick = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRed_TopThick.Border.Top.Style = BorderStyle.Thick;
            _formatRightRedBold_TopThick = BuildCellFormat(Color.Red, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Right, "Calibri");
            _formatRightRedBold_TopThick.Border.Top.Style = BorderStyle.Thick;

            // Plain bold header used for the first row of all three data sheets.
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAlt = BuildCellFormat(Color.Black, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsRed = BuildCellFormat(Color.Red, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltRed = BuildCellFormat(Color.Red, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            // Only the Green pair is bold among the Wingdings formats.
            _formatWingdingsGreen = BuildCellFormat(Color.Green, Color.White, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGreen = BuildCellFormat(Color.Green, alternateRowColor, true, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsGray = BuildCellFormat(dotGrayColor, Color.White, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
            _formatWingdingsAltGray = BuildCellFormat(dotGrayColor, alternateRowColor, false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Bottom, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Center, "Wingdings");
        }

        /// <summary>
        /// Buffers the whole workbook in memory. GenerateDocument logs errors and does not throw
        /// them, so when it fails this returns whatever bytes were saved before the error, possibly
        /// an empty array, instead of raising an exception.
        /// </summary>
        public static byte[] GenerateDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data, OpenVas7Scan[] scans)
        {
            MemoryStream stream = new MemoryStream();
            ReportOpenVas7Excel.GenerateDocument(reportStyle, stream, data, scans);
            return stream.ToArray();
        }
        /// <summary>
        /// Same buffering as GenerateDocumentBytes, for the one-sheet "no data" workbook.
        /// </summary>
        public static byte[] GenerateNoScanDataDocumentBytes(IReportStyle reportStyle)
        {
            MemoryStream stream = new MemoryStream();
            ReportOpenVas7Excel.GenerateNoScanDataDocument(reportStyle, stream);
            return stream.ToArray();
        }
        /// <summary>
        /// Writes a workbook with one sheet. Both its tab name and cell A1 hold the S24 text;
        /// CreateWorksheet cuts the tab name to 31 characters, while A1 keeps the full text.
        /// </summary>
        public static void GenerateNoScanDataDocument(IReportStyle reportStyle, Stream outStream)
        {
            // The culture is captured before any work and written back after the try/catch, so on
            // this path it is restored after success and after a logged failure alike.
            System.Globalization.CultureInfo originalCultureInfo = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // Init runs so that the static formats match this call, even though this sheet
                // uses no custom format.
                Init();
                Independentsoft.Office.Spreadsheet.Workbook book = new Independentsoft.Office.Spreadsheet.Workbook();
                Independentsoft.Office.Spreadsheet.Worksheet sheet1 = CreateWorksheet(IL8NHelper._getstring(category, "S24", "No vulnerability data available."));
                sheet1["A1"] = new Cell(IL8NHelper._getstring(category, "S24", "No vulnerability data available."));
                book.Sheets.Add(sheet1);

                // report settings
                OfficeApiXlsUtil.CleanWorkbook(book);
                // Page setup is applied to the finished workbook before Save, because Save writes
                // the book as it stands at that moment.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

                // SAVE the document
                book.Save(outStream);
            }
            catch (Exception exc)
            {
                // The exception is only logged, so outStream may be left empty or partly written.
                ReportLogger.Log("Error generating document: " + exc);
            }

            // restore culture after manipulating it for date formatting
            Thread.CurrentThread.CurrentCulture = originalCultureInfo;
        }
        /// <summary>
        /// Has three outcomes: a null array gives the S24 message sheet, an empty array gives the
        /// S25 message sheet, and anything else gives the three data tabs. Each outcome cleans the
        /// workbook, sets the page layout and saves it to outStream.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, OpenVas7Scan[] scans)
        {
            System.Globalization.CultureInfo originalCultureInfo = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                Init();
                Independentsoft.Office.Spreadsheet.Workbook book = new Independentsoft.Office.Spreadsheet.Workbook();

                // Null and empty arrays get different messages: S24 when there is no data at all,
                // S25 when scans exist but the array holds none.
                if (scans == null)
                {
                    // add blank sheet if no data
                    Independentsoft.Office.Spreadsheet.Worksheet sheet1 = CreateWorksheet(IL8NHelper._getstring(category, "S24", "No vulnerability data available."));
                    sheet1["A1"] = new Cell(IL8NHelper._getstring(category, "S24", "No vulnerability data available."));

                    book.Sheets.Add(sheet1);

                    // report settings
                    OfficeApiXlsUtil.CleanWorkbook(book);
                    OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

                    // SAVE the document
                    book.Save(outStream);

                    // skip further processing
                    return;
                }

                // An empty array reaches this branch; a single scan already gets the full report.
                if (scans.Length < 1)
                {
                    // add blank sheet if no data
                    Independentsoft.Office.Spreadsheet.Worksheet sheet1 = CreateWorksheet(IL8NHelper._getstring(category, "S25", "No vulnerabilities detected."));
                    sheet1["A1"] = new Cell(IL8NHelper._getstring(category, "S25", "No vulnerabilities detected."));

                    book.Sheets.Add(sheet1);

                    // report settings
                    OfficeApiXlsUtil.CleanWorkbook(book);
                    OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

                    // SAVE the document
                    book.Save(outStream);

                    // skip further processing
                    return;
                }

                // Sort Scans by IP
                List<OpenVas7Scan> scanList = new List<OpenVas7Scan>(scans);
                OpenVas7ScanComparerByIp comp = new OpenVas7ScanComparerByIp();
                scanList.Sort(comp);

                // do the work
                AddHostSummarySheet(book, scanList);
                AddScanDetailsSheet(book, scanList);
                AddOpenPortsSheet(book, scanList);

                // report settings
                OfficeApiXlsUtil.CleanWorkbook(book);
                // The same clean and page-setup steps as the empty branches, applied after all
                // three tabs exist.
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);

                // SAVE the document
                book.Save(outStream);
            }
            catch (Exception exc)
            {
                // Any error in the sheet builders ends generation here; tabs already added are not
                // saved, because Save is never reached.
                ReportLogger.Log("Error generating document: " + exc);
            }

            // restore culture after manipulating it for date formatting
            Thread.CurrentThread.CurrentCulture = originalCultureInfo;
        }

        /// <summary>
        /// Convenience overload that builds a format with non-italic text.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Builds a format with a solid fill and a font. With a solid pattern, the pattern's
        /// ForegroundColor is the cell background, so backgroundColor goes there while
        /// foregroundColor becomes the font colour. All four borders are thin and black, alignment
        /// comes from the arguments, and text wraps.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;


            Fill fill = new Fill();
            fill.Pattern = patternFill;

            
            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            //create border styles
            Border borderBottom = new Border();
            // Each side gets its own Border so that Init and AddHostSummarySheet can change one
            // side's Style without touching the others. The final style after these two
            // assignments is Thin.
            borderBottom.Color = new BorderColor(Color.Black);
            borderBottom.Style = BorderStyle.None;
            borderBottom.Style = BorderStyle.Thin;
            Border borderLeft = new Border();
            borderLeft.Color = new BorderColor(Color.Black);
            borderLeft.Style = BorderStyle.None;
            borderLeft.Style = BorderStyle.Thin;
            Border borderRight = new Border();
            borderRight.Color = new BorderColor(Color.Black);
            borderRight.Style = BorderStyle.None;
            borderRight.Style = BorderStyle.Thin;
            Border borderTop = new Border();
            borderTop.Color = new BorderColor(Color.Black);
            borderTop.Style = BorderStyle.None;
            borderTop.Style = BorderStyle.Thin;

            format.Border = new CellBorder();
            format.Border.Bottom = borderBottom;
            format.Border.Left = borderLeft;
            format.Border.Right = borderRight;
            format.Border.Top = borderTop;
            // Borders always apply for formats built here, unlike CreateCell, where withBorder
            // decides.
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping is on for every format from this method, so long text in the detail sheet
            // grows the row height instead of running into the next column.
            format.Alignment.WrapText = true;

            return format;
        }
        /// <summary>
        /// Builds a text cell with a white fill, black font, left alignment and wrapping. One
        /// Border object serves all four sides, so changing any side's Style changes every side.
        /// The only caller here, the private AddToSheet, replaces this format with its own right
        /// after the call.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Cell CreateCell(string text, bool withBorder)
        {
            Independentsoft.Office.Spreadsheet.Cell cell = new Independentsoft.Office.Spreadsheet.Cell(text);

            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = Color.White;


            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Independentsoft.Office.Spreadsheet.Font font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = Color.Black;

            CellFormat format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            //create border style shared by all sides
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;

            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            // With withBorder false the border settings stay on the format but are not applied.
            format.ApplyBorder = withBorder;

            cell.Format = format;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left;
            format.Alignment.WrapText = true;

            return cell;
        }
        /// <summary>
        /// Set width for a particular column
        /// </summary>
        /// <param name="column">Column number, 1-based</param>
        /// <param name="width">Width in pt</param>
        public static void SetColumnWidth(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int column, int width)
        {
            Column newColumn = new Column();
            newColumn.FirstColumn = column;
            newColumn.LastColumn = column;
            newColumn.Width = width;
            sheet.Columns.Add(newColumn);
        }
        /// <summary>
        /// Writes contents into one row from left to right, starting at startColumn, with the same
        /// format for every cell. For example, {"Host", " 12 ", null} at startColumn 2 gives text
        /// "Host" in B, numeric 12 in C and an empty text cell in D.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, Independentsoft.Office.Spreadsheet.Styles.CellFormat format, int startColumn)
        {
            // sheet, row, & columns are 1 based
            int col = startColumn;

            for (int i = 0; i < contents.Length; i++)
            {
                string val = contents[i];
                // Null becomes "" before Trim, which would otherwise throw on null.
                if (val == null) val = "";
                val = val.Trim();
                Cell cell = new Cell(val);

                // Attempt to convert to a number if possible
                double result = 0.0;
                // Parsing uses the thread's current culture, while storing uses InvariantCulture
                // so the file holds a '.' decimal point. Under a comma-decimal culture, "7,5"
                // becomes numeric 7.5 and is stored as "7.5".
                if (double.TryParse(val, out result))
                {
                    cell.Type = CellType.Numeric;
                    cell.Value = result.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                cell.Format = format;
                if (val == "!!checkmark-False!!")
                    cell.Value = "";
                else if (val == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                // Post-increment puts element i at column startColumn + i.
                sheet[col++, row] = cell;
            }
        }
        /// <summary>
        /// Starts the row at column 1.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, Independentsoft.Office.Spreadsheet.Styles.CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }
        /// <summary>
        /// Uses format[i] for contents[i] and always starts at column 1. format must have at least
        /// as many entries as contents, or indexing throws IndexOutOfRangeException. A null or
        /// empty value becomes a single space that is not trimmed, so it stays a non-numeric text
        /// cell.
        /// </summary>
        public static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, Independentsoft.Office.Spreadsheet.Styles.CellFormat[] format)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                string val = contents[i];
                if (string.IsNullOrEmpty(val)) { val = " "; }  //can't leave empty cell for library we are working with
                if (val != " ") { val = val.Trim(); }
                Cell cell = new Cell(val);

                double result = 0.0;
                if (Double.TryParse(val, out result))
                {
                    cell.Type = CellType.Numeric;
                    cell.Value = result.ToString(System.Globalization.CultureInfo.InvariantCulture);
                }

                // The True marker overrides format[i] with _formatWingdings, so the checkmark
                // ignores the per-column format.
                cell.Format = format[i];
                if (val == "!!checkmark-False!!") 
                    cell.Value = "";
                else if (val == "!!checkmark-True!!")
                {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }
                sheet[i+1, row] = cell;
            }
        }

        /// <summary>
        /// Every sheet in this class is created here, so all tab names pass through the
        /// 31-character cut.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Worksheet CreateWorksheet(string title)
        {
            string titleTruncated = title;

            // Excel Sheet/TabName character length limit 
            titleTruncated = OfficeApiXlsUtil.TruncateTo31Chars(titleTruncated);
            Independentsoft.Office.Spreadsheet.Worksheet sheet = new Independentsoft.Office.Spreadsheet.Worksheet(titleTruncated);

            return sheet;
        }

        /// <summary>
        /// Takes the column before the row, unlike the public overloads, and does not trim
        /// contents. The cell starts from CreateCell, then its format is replaced by the one passed
        /// in. For the True marker, this overload changes the font name of the cell's format to
        /// Wingdings instead of swapping in _formatWingdings.
        /// </summary>
        private static void AddToSheet(ref Independentsoft.Office.Spreadsheet.Worksheet sheet, int col, int row, string contents, Independentsoft.Office.Spreadsheet.Styles.CellFormat format)
        {
            Cell cell = CreateCell(contents, true);

            double result = 0.0;
            if (Double.TryParse(contents, out result))
            {
                cell.Type = CellType.Numeric;
                cell.Value = result.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            cell.Format = format;
            if (contents == "!!checkmark-False!!") 
                cell.Value = "";
            else if (contents == "!!checkmark-True!!")
            {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "\uF0FC";
            }
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Builds the port grid. Row 1 holds "Host", an optional Scanned By column, one column per
        /// distinct port seen on any host, and "Total". Each host row has 1 under every port it has
        /// open and its port count under Total. The last row holds SUM formulas per column.
        /// </summary>
        public static void AddOpenPortsSheet(Independentsoft.Office.Spreadsheet.Workbook book, List<OpenVas7Scan> scans)
        {

            // tab 3
            Independentsoft.Office.Spreadsheet.Worksheet sheet1 = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Open Ports"));

            // Build Ports list
            Dictionary<string, GenericPort> discoveredPortList = new Dictionary<string, GenericPort>();
            // First pass: collects the union of ports over all hosts under keys such as "443/TCP".
            // Only the first sighting creates a GenericPort, and TCP and UDP with the same number
            // are separate entries.
            foreach (OpenVas7Scan scan in scans)
            {
                ScanRecord rec = new ScanRecord();
                rec.Ip = scan.ip;
                rec.Hostname = scan.hostname;

                foreach (int port in scan.nmapData.tcpPorts)
                {
                    string portKey = port.ToString() + "/TCP";
                    if (!discoveredPortList.ContainsKey(portKey))
                    {
                        GenericPort newPort = new GenericPort(port, "TCP");
                        discoveredPortList.Add(portKey, newPort);
                    }
                }
                foreach (int port in scan.nmapData.udpPorts)
                {
                    string portKey = port.ToString() + "/UDP";
                    if (!discoveredPortList.ContainsKey(portKey))
                    {
                        GenericPort newPort = new GenericPort(port, "UDP");
                        discoveredPortList.Add(portKey, newPort);
                    }
                }
            }

            // Sort list by port number using custom IComparer made in the class file
            List<GenericPort> sortedPorts = new List<GenericPort>();
            foreach (KeyValuePair<string, GenericPort> kvp in discoveredPortList)
            {
                sortedPorts.Add(kvp.Value);
            }
            GenericPortComparerByPortNumber comp = new GenericPortComparerByPortNumber();
            sortedPorts.Sort(comp);

            int col = 1, row = 1;
            // Maps a header text to its 1-based column. It is filled with port.display but
            // searched with keys built as port + "/TCP" or "/UDP", so a host's port is marked only
            // where display has exactly that text.
            Dictionary<string, int> portColumns = new Dictionary<string, int>();

            List<string> sheetRow = new List<string>();
            sheetRow.Add(IL8NHelper._getstring(category, "S6", "Host"));
            col = 2;

            // These starting values assume no Scanned By column; they are corrected after the
            // header once ndaIds is known. With 3 ports and no ndaIds, ports go in B to D and
            // Total in E (column 5 = 3 + 2); with ndaIds they go in C to E and Total in F.
            int firstPortCol = 2;
            int totalCol = sortedPorts.Count + firstPortCol;

            // Check if any vuln ID is there: ndaId
            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans.ToArray());
            // When any scan yields an ndaId, column 2 becomes Scanned By, at width 15, for every
            // row.
            if (ndaIds.Count > 0)
            {
                sheetRow.Add(VulnerabilitiesSummaryReport.ScannedByCapsText());
                SetColumnWidth(ref sheet1, col, 15);
                // Dictionary.Add throws on a repeated key, so every port display text must differ
                // from the others and from this label.
                portColumns.Add(VulnerabilitiesSummaryReport.ScannedByCapsText(), col);
                col++;
            }

            foreach (GenericPort port in sortedPorts)
            {
                sheetRow.Add(port.display);

                SetColumnWidth(ref sheet1, col, 12);
                portColumns.Add(port.display, col);
                col++;
            }
            sheetRow.Add(IL8NHelper._getstring(category, "S5", "Total"));

            // add header row
            AddToSheet(ref sheet1, row, sheetRow.ToArray(), _formatHeader, 1);

            // Column 1 is 40 wide either way; only firstPortCol and totalCol depend on the branch.
            if (ndaIds.Count > 0)
            {
                SetColumnWidth(ref sheet1, 1, 40);
                firstPortCol = 3;
                totalCol = sortedPorts.Count + firstPortCol;
            }
            else
            {
                SetColumnWidth(ref sheet1, 1, 40);
            }

            // reset the last port header cell with _formatHeaderThick
            Independentsoft.Office.Spreadsheet.Cell c = sheet1[sheetRow.Count - 1, 1];
            c.Format = _formatHeaderThick;

            row = 2;
            int totalCount = 0;
            
            // Second pass: one row per host from row 2, in IP order.
            foreach (OpenVas7Scan scan in scans)
            {
                col = 1;
                string hostName = scan.ip;
                if (scan.hostname != "")
                    hostName += " (" + scan.hostname + ")";
                AddToSheet(ref sheet1, row, new string[] { hostName }, _formatLeft, col++);

                // A host without an ndaId leaves column 2 empty in its row.
                // CreateDefaultForEmptyCells later puts a blank cell there, as long as there is at
                // least one port column.
                if (!string.IsNullOrEmpty(scan.ndaId))
                {
                    AddToSheet(ref sheet1, row, new string[] { scan.ndaId }, _formatLeft, col++);
                }

                // "1" parses as a number, so each open port becomes numeric 1, which the SUM
                // formulas below can add. Ports with no header column are skipped.
                foreach (int port in scan.nmapData.tcpPorts)
                {
                    string portKey = port.ToString() + "/TCP";
                    if (portColumns.ContainsKey(portKey))
                    {
                        AddToSheet(ref sheet1, row, new string[] { "1" }, _formatRight, portColumns[portKey]);
                    }
                }
                foreach (int port in scan.nmapData.udpPorts)
                {
                    string portKey = port.ToString() + "/UDP";
                    if (portColumns.ContainsKey(portKey))
                    {
                        AddToSheet(ref sheet1, row, new string[] { "1" }, _formatRight, portColumns[portKey]);
                    }
                }

                // If total value exists, set format
                if(sheet1[totalCol - 1, row] != null)
                {
                    if (sheet1[totalCol - 1, row].Format == null)
                    {
                        sheet1[totalCol - 1, row].Format = _formatRight;
                    }
                }
                else
                {
                    // Create a new Cell instance and assign the format, and set it to the cell
                    Cell newCell = new Cell();
                    newCell.Format = _formatRight;
                    sheet1[totalCol - 1, row] = newCell;
                }

                // Add total for the whole line
                int total = scan.nmapData.tcpPorts.Count + scan.nmapData.udpPorts.Count;

                AddToSheet(ref sheet1, row, new string[] { total.ToString() }, _formatRight_LeftThick, totalCol);
                row++;

                totalCount += total;
            }

            // Sized to the Total column index, sortedPorts.Count + firstPortCol, which is the
            // highest column the totals loop looks up.
            Dictionary<int, string> columnIndexToLetterMapping = BuildColumnIndexToLetterMapping(sortedPorts.Count + firstPortCol);

            // Add total per port
            AddToSheet(ref sheet1, row, new string[] { IL8NHelper._getstring(category, "S5", "Total") + ": " + scans.Count.ToString() }, _formatLeft_TopThick);
            // i runs from 0 to sortedPorts.Count, covering every port column plus the Total
            // column. With 3 hosts in rows 2 to 4, no ndaIds and ports in B to D, row 5 gets
            // SUM(B2:B4) through SUM(E2:E4).
            for (int i = 0; i < (sortedPorts.Count + 1); ++i)
            {
                string colLetter = columnIndexToLetterMapping[i + firstPortCol];

                Cell c2 = new Cell();
                // The range runs from row 2, the first host row, to row - 1, the last host row.
                string formula = "SUM(" + colLetter + "2:" + colLetter + (row - 1).ToString() + ")";
                c2.Formula = new Formula(formula);
                c2.Format = _formatRight_TopThick;

                sheet1[i + firstPortCol, row] = c2;
            }

            // The SUM loop starts at column 3 in this case, so column 2 of the totals row gets
            // only an empty thick-top cell to carry the border line across.
            if (ndaIds.Count > 0)
            {
                Cell c3 = new Cell();
                c3.Format = _formatRight_TopThick;
                sheet1[2, row] = c3;
            }

            // Fills rows 1 to the totals row and columns 1 to sortedPorts.Count + 1 wherever no
            // cell exists yet.
            CreateDefaultForEmptyCells(ref sheet1, 1, row, 1, (sortedPorts.Count + 1));

            book.Sheets.Add(sheet1);
        }

        /// <summary>
        /// Both ranges are inclusive. Existing cells are written back as they are; only null
        /// positions get a new empty cell in _formatLeft.
        /// </summary>
        public static void CreateDefaultForEmptyCells(ref Independentsoft.Office.Spreadsheet.Worksheet ws, int startRow, int endRow, int startCol, int endCol)
        {
            for (int row = startRow; row <= endRow; row++)
            {
                for (int col = startCol; col <= endCol; col++)
                {
                    Cell c2 = ws[col, row];
                    if (c2 == null)
                    {
                        c2 = new Cell("");
                        c2.Format = _formatLeft;
                    }
                    ws[col, row] = c2;
                }
            }
        }



        /// <summary>
        /// Builds one row per scan in IP order with open ports, the four issue counts and the
        /// highest CVSS, followed by a totals row of SUM formulas and a MAX for CVSS. If any scan
        /// is flagged, it also fills column 10, rows 1 to 7, with an explanatory text block and two
        /// hyperlinks.
        /// </summary>
        public static void AddHostSummarySheet(Independentsoft.Office.Spreadsheet.Workbook book, List<OpenVas7Scan> scans)
        {
            // tab 1
            Independentsoft.Office.Spreadsheet.Worksheet sheet2 = CreateWorksheet(IL8NHelper._getstring(category, "S4", "Host Summary"));

            // headers
            int row = 1;// (i.e. row 1)
            List<string> hostSummaryHeaders = new List<string>();
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S6", "Host"));

            // Check if any vuln ID is there: ndaId
            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans.ToArray());
            if (ndaIds.Count > 0)
            {
                hostSummaryHeaders.Add(VulnerabilitiesSummaryReport.ScannedByCapsText());
            }

            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S1", "Open Ports"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S7", "High"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S8", "Medium"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S9", "Low"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S10", "False Positive"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S11", "Highest CVSS"));

            AddToSheet(ref sheet2, row++, hostSummaryHeaders.ToArray(), _formatHeader, 1);

            // The SUM loop covers totalCol columns starting at firstCol, which is B to F or C to
            // G, the five count columns. The Highest CVSS column is totalled with MAX instead.
            int firstCol = 2;
            int totalCol = 5;
            if (ndaIds.Count > 0)
            {
                SetColumnWidth(ref sheet2, 1, 40);
                SetColumnWidth(ref sheet2, 2, 15);
                firstCol = 3;
            }
            else
            {
                SetColumnWidth(ref sheet2, 1, 40);
            }

            // Becomes true at the first scan whose flag is set and stays true; it controls whether
            // the information block is added.
            bool isScannedByInStatusBar = false;

            // loop
            foreach (OpenVas7Scan scan in scans)
            {
                string hostName = scan.ip;
                if (scan.hostname != "")
                    hostName += " (" + scan.hostname + ")";

                if (!isScannedByInStatusBar)
                {
                    if (scan.isUnitrends)
                        isScannedByInStatusBar = true;
                }

                List<string> hostSummaryRow = new List<string>();
                hostSummaryRow.Add(hostName);

                if (ndaIds.Count > 0)
                {
                    if(!string.IsNullOrEmpty(scan.ndaId))
                        hostSummaryRow.Add(scan.ndaId);
                    else
                        hostSummaryRow.Add("");
                }

                hostSummaryRow.Add(scan.nmapData.TotalPortsCount().ToString());
                hostSummaryRow.Add(scan.totalIssuesHigh.ToString());
                hostSummaryRow.Add(scan.totalIssuesMedium.ToString());
                hostSummaryRow.Add(scan.totalIssuesLow.ToString());
                hostSummaryRow.Add(scan.totalIssuesFalsePositive.ToString());
                // Formatted with one decimal in the current culture, for example 7.5 as "7.5";
                // AddToSheet parses it back into a numeric cell.
                hostSummaryRow.Add(scan.cvssHighest.ToString("0.0"));

                // Must match hostSummaryRow index by index, because AddToSheet reads format[i]: 7
                // entries without Scanned By and 8 with it. A flagged scan's host cell gets the
                // highlight fill, a non-zero High count is bold red, a non-zero Medium count is
                // red, and the rest are plain right aligned.
                List<Independentsoft.Office.Spreadsheet.Styles.CellFormat> cellsFormat = new List<Independentsoft.Office.Spreadsheet.Styles.CellFormat>();
                if (scan.isUnitrends)
                    cellsFormat.Add(_formatLeftHighlight);
                else
                    cellsFormat.Add(_formatLeft);

                if (ndaIds.Count > 0)
                {
                    cellsFormat.Add(_formatRight);
                }

                cellsFormat.Add(_formatRight);
                if (scan.totalIssuesHigh > 0)
                    cellsFormat.Add(_formatRightRedBold);
                else
                    cellsFormat.Add(_formatRight);
                if (scan.totalIssuesMedium > 0)
                    cellsFormat.Add(_formatRightRed);
                else
                    cellsFormat.Add(_formatRight);

                cellsFormat.Add(_formatRight);
                cellsFormat.Add(_formatRight);
                cellsFormat.Add(_formatRight);

                AddToSheet(ref sheet2, row++, hostSummaryRow.ToArray(), cellsFormat.ToArray());
            }
            // The totals row sits directly below the last host row; its first cell shows the host
            // count.
            AddToSheet(ref sheet2, row, new string[] { IL8NHelper._getstring(category, "S5", "Total") + ": " + scans.Count.ToString() }, _formatLeft_TopThick);

            // Twenty letters (A to T) is more than the highest column used here, H.
            Dictionary<int, string> columnIndexToLetterMapping = BuildColumnIndexToLetterMapping(20);
            string colLetter = "";

            Cell lastOutput = null;
            string totalFormula = "";
            for (int i = 0; i < totalCol; ++i)
            {
                colLetter = columnIndexToLetterMapping[i + firstCol];

                lastOutput = new Cell();
                // With 4 hosts in rows 2 to 5 and no ndaIds, row 6 gets SUM(B2:B5) through
                // SUM(F2:F5).
                totalFormula = "SUM(" + colLetter + "2:" + colLetter + (row - 1).ToString() + ")";
                lastOutput.Formula = new Formula(totalFormula);
                lastOutput.Format = _formatRight_TopThick;

                sheet2[i + firstCol, row] = lastOutput;
            }

            // The MAX column letter is fixed: H when Scanned By exists and G otherwise, matching
            // the Highest CVSS position.
            if (ndaIds.Count > 0)
            {
                lastOutput = new Cell();
                totalFormula = "MAX(H2:H" + (row - 1).ToString() + ")";
                lastOutput.Formula = new Formula(totalFormula);
                lastOutput.Format = _formatRight_TopThick;

                sheet2["H" + row.ToString()] = lastOutput;

                // Column 2 is outside the SUM loop in this case, so it gets an empty thick-top
                // cell to continue the border.
                Cell c3 = new Cell();
                c3.Format = _formatRight_TopThick;
                sheet2[2, row] = c3;
            }
            else
            {
                lastOutput = new Cell();
                totalFormula = "MAX(G2:G" + (row - 1).ToString() + ")";
                lastOutput.Formula = new Formula(totalFormula);
                lastOutput.Format = _formatRight_TopThick;

                sheet2["G" + row.ToString()] = lastOutput;
            }

            // Adds explanatory text next to the table for flagged hosts. Its two link cells get
            // clickable external hyperlinks.
            if (isScannedByInStatusBar)
            {
                Run runAgent = new Run();
                string linkAgent = "https://access.redhat.com/security/updates/backporting";
                Text textAgent = new Text(linkAgent);
                runAgent.Text = textAgent;
                runAgent.Color = new DataBarColor(Color.Blue);

                Hyperlink hrefAgent = new Hyperlink
                {
                    ToolTip = linkAgent,
                    Reference = linkAgent,
                    Location = linkAgent,
                    IsExternal = true
                };

                Run runAgent2 = new Run();
                string linkAgent2 = "https://helpdesk.pridavex.com/hc/en-gb/articles/5288222740753-Vul-Scan-False-Positives-on-Linux-distros-using-Backport-releases";
                Text textAgent2 = new Text(linkAgent2);
                runAgent2.Text = textAgent2;
                runAgent2.Color = new DataBarColor(Color.Blue);

                Hyperlink hrefAgent2 = new Hyperlink
                {
                    ToolTip = linkAgent2,
                    Reference = linkAgent2,
                    Location = linkAgent2,
                    IsExternal = true
                };

                string mainText = "Potential False Positives";
                string textAgent2Copy = "The highlighted devices have been detected as Unitrends backup appliances running CentOS. CentOS Linux backports security updates from RedHat, which does not change external version identification at this time (also called fingerprinting). As a result, vulnerability scanners cannot detect the backport versions of packages for generic scans. However, Unitrends independently verifies the security of its platform, so it is possible this vulnerability should be marked as a false positive from the VulScan admin console. You can independently validate false positives by accessing the appliance via SSH and checking individual package's backport version.";
                string textAgentSeeAlso = "You can learn more about Backporting security updates at the following resources:";
                string textRedHatLine = "RedHat Backporting Security Fixes - ";
                string textVulscanLine = "VulScan KB Article - ";

                // List order decides the rows: item n goes to column 10, row n. This puts the two
                // link strings in rows 5 and 7, where the hyperlinks are attached below.
                List<string> additionalAgentInfo = new List<string>();
                additionalAgentInfo.Add(mainText);
                additionalAgentInfo.Add(textAgent2Copy);
                additionalAgentInfo.Add(textAgentSeeAlso);
                additionalAgentInfo.Add(textRedHatLine);
                additionalAgentInfo.Add(linkAgent);
                additionalAgentInfo.Add(textVulscanLine);
                additionalAgentInfo.Add(linkAgent2);

                // Same light blue as _formatLeftHighlight, with all four borders removed so the
                // block reads as one panel.
                Independentsoft.Office.Spreadsheet.Styles.CellFormat noBorderFormat = BuildCellFormat(Color.Black, ColorTranslator.FromHtml("#E7F1FD"), false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
                noBorderFormat.Border.Left.Style = BorderStyle.None;
                noBorderFormat.Border.Right.Style = BorderStyle.None;
                noBorderFormat.Border.Top.Style = BorderStyle.None;
                noBorderFormat.Border.Bottom.Style = BorderStyle.None;

                // Column 10 is made 100 wide so the long paragraph wraps within a readable width.
                SetColumnWidth(ref sheet2, 10, 100);

                int col = 1;
                foreach (string s in additionalAgentInfo)
                {
                    // This overload takes the column first, so the fixed 10 is the column and
                    // col++ supplies rows 1 to 7.
                    AddToSheet(ref sheet2, 10, col++, s, noBorderFormat);
                }

                // Blue underlined text on the same fill, for the two cells that carry hyperlinks.
                Independentsoft.Office.Spreadsheet.Styles.CellFormat noBorderLinkFormat = BuildCellFormat(Color.Blue, ColorTranslator.FromHtml("#E7F1FD"), false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, "Calibri");
                noBorderLinkFormat.Font.Underline = new Underline(UnderlineType.Single);
                noBorderLinkFormat.Border.Left.Style = BorderStyle.None;
                noBorderLinkFormat.Border.Right.Style = BorderStyle.None;
                noBorderLinkFormat.Border.Top.Style = BorderStyle.None;
                noBorderLinkFormat.Border.Bottom.Style = BorderStyle.None;

                // Links in column 10, rows 5 and 7
                sheet2[10, 5].Hyperlink = hrefAgent;
                // These cells already exist from the loop above; the indexer reads them here to
                // attach a link and restyle them.
                sheet2[10, 5].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                sheet2[10, 5].Format = noBorderLinkFormat;

                sheet2[10, 7].Hyperlink = hrefAgent2;
                sheet2[10, 7].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                sheet2[10, 7].Format = noBorderLinkFormat;
            }

            book.Sheets.Add(sheet2);
        }


        /// <summary>
        /// Writes one row per result of each NVT of each host, skipping results whose severity is
        /// "Log". Severity is spread over four 0/1 columns so they can be summed. A detection
        /// result longer than Excel's cell limit spills onto extra rows below.
        /// </summary>
        public static void AddScanDetailsSheet(Independentsoft.Office.Spreadsheet.Workbook book, List<OpenVas7Scan> scans)
        {
            // tab 2
            Independentsoft.Office.Spreadsheet.Worksheet sheet3 = CreateWorksheet(IL8NHelper._getstring(category, "S12", "Scan Details"));

            // headers
            int row = 1;// (i.e. row 1)
            // 17 headers without Scanned By and 18 with it; the column widths set at the end cover
            // exactly up to the last one.
            List<string> hostSummaryHeaders = new List<string>();
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S6", "Host"));

            // Check if any vuln ID is there: ndaId
            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans.ToArray());
            if (ndaIds.Count > 0)
            {
                hostSummaryHeaders.Add(VulnerabilitiesSummaryReport.ScannedByCapsText());
            }

            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S13", "CVSS"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S7", "High"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S8", "Medium"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S9", "Low"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S10", "False Positive"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S14", "Port"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S15", "Protocol"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S16", "NVT Description"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S17", "NVT OID"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S26", "Related CVE"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S18", "Summary"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S19", "Impact"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S21", "Vulnerability Detection Insight"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S20", "Solution"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S22", "Vulnerability Detection Method"));
            hostSummaryHeaders.Add(IL8NHelper._getstring(category, "S23", "References"));

            AddToSheet(ref sheet3, row++, hostSummaryHeaders.ToArray(), _formatHeader, 1);

            if (ndaIds.Count > 0)
            {
                SetColumnWidth(ref sheet3, 1, 40);
                SetColumnWidth(ref sheet3, 2, 15);
            }
            else
            {
                SetColumnWidth(ref sheet3, 1, 40);
            }

            // loop
            foreach (OpenVas7Scan scan in scans)
            {
                string hostName = scan.ip;
                if (scan.hostname != "")
                    hostName += " (" + scan.hostname + ")";
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        // Log results produce no row at all.
                        if (result.severity == "Log") { continue; }

                        List<string> row1 = new List<string>();
                        List<Independentsoft.Office.Spreadsheet.Styles.CellFormat> trFormat = new List<Independentsoft.Office.Spreadsheet.Styles.CellFormat>();

                        // Add host name
                        row1.Add(hostName);
                        trFormat.Add(_formatLeft);

                        if (ndaIds.Count > 0)
                        {
                            if (!string.IsNullOrEmpty(scan.ndaId))
                            {
                                row1.Add(scan.ndaId);
                            }
                            else
                            {
                                row1.Add("");
                            }
                            trFormat.Add(_formatLeft);
                        }

                        // Add cvss 
                        row1.Add(result.cvss.ToString());
                        trFormat.Add(_formatRight);

                        // Add severity counters
                        if (result.severity == "High")
                        {
                            row1.Add("1"); trFormat.Add(_formatRightRedBold);
                        }
                        else
                        {
                            row1.Add("0");
                            trFormat.Add(_formatRight);
                        }
                        if (result.severity == "Medium")
                        {
                            row1.Add("1");
                            trFormat.Add(_formatRightRed);
                        }
                        else
                        {
                            row1.Add("0");
                            trFormat.Add(_formatRight);
                        }
                        if (result.severity == "Low")
                        {
                            row1.Add("1");
                            trFormat.Add(_formatRight);
                        }
                        else
                        {
                            row1.Add("0");
                            trFormat.Add(_formatRight);
                        }
                        if (result.severity == "False Positive")
                        {
                            row1.Add("1");
                            trFormat.Add(_formatRight);
                        }
                        else
                        {
                            row1.Add("0");
                            trFormat.Add(_formatRight);
                        }

                        string port = "";
                        // A port of 0 or less leaves the cell blank instead of showing the number.
                        if (nvt.port > 0) port = nvt.port.ToString();
                        row1.Add(port);
                        trFormat.Add(_formatRight);

                        row1.Add(nvt.portProtocol);
                        trFormat.Add(_formatLeft);

                        row1.Add(nvt.nvtName);
                        trFormat.Add(_formatLeft);

                        row1.Add(nvt.nvtOid);
                        trFormat.Add(_formatLeft);

                        if (string.IsNullOrEmpty(result.cves))
                            row1.Add("");
                        else
                            row1.Add(result.cves);
                        trFormat.Add(_formatLeft);

                        row1.Add(result.summary);
                        trFormat.Add(_formatLeft);

                        // Stays 0 unless the text is split. After the first chunk is added,
                        // row1.Count equals that chunk's 1-based column: 13 without Scanned By and
                        // 14 with it. This is where the extra chunks go.
                        int startColumnForAdditionalRows = 0;
                        List<string> listDesc = new List<string>();
                        // The detection result must not be null here, because
                        // CheckIfTextLengthIsLongerThanCellLimit reads its Length.
                        if (!CheckIfTextLengthIsLongerThanCellLimit(result.vulnerabilityDetectionResult))
                        {
                            row1.Add(result.vulnerabilityDetectionResult);
                            trFormat.Add(_formatLeft);
                        }
                        else
                        {
                            // A 70000-character result yields chunks of 32767, 32767 and 4466; the
                            // first goes in this row.
                            listDesc = SplitTextByExcelCellLimit(result.vulnerabilityDetectionResult);
                            row1.Add(listDesc[0]);
                            trFormat.Add(_formatLeft);
                            startColumnForAdditionalRows = row1.Count;
                        }

                        row1.Add(result.impact);
                        trFormat.Add(_formatLeft);

                        row1.Add(result.solution);
                        trFormat.Add(_formatLeft);

                        row1.Add(result.vulnerabilityInsight);
                        trFormat.Add(_formatLeft);

                        row1.Add(result.references);
                        trFormat.Add(_formatLeft);

                        AddToSheet(ref sheet3, row++, row1.ToArray(), trFormat.ToArray());

                        // Each further chunk gets its own row in the same column, with the other
                        // columns left empty. row advances for each one, so the next result starts
                        // below them.
                        if (listDesc.Count > 1)
                        {
                            for (int i = 1; i < listDesc.Count; i++)
                            {
                                AddToSheet(ref sheet3, row++, new string[] { listDesc[i] }, _formatLeft, startColumnForAdditionalRows);
                            }
                        }
                    }

                }
            }

            // Five width-9 columns follow Host (and Scanned By): CVSS and the four counters.
            // Eleven width-40 columns follow for the text fields. Without ndaIds this covers
            // columns 2 to 6 and 7 to 17; with ndaIds, 3 to 7 and 8 to 18.
            int col = 2;

            // Check if any vuln ID is there: ndaId
            if (ndaIds.Count > 0)
            {
                col = 3;
            }

            SetColumnWidth(ref sheet3, col++, 9);
            SetColumnWidth(ref sheet3, col++, 9);
            SetColumnWidth(ref sheet3, col++, 9);
            SetColumnWidth(ref sheet3, col++, 9);
            SetColumnWidth(ref sheet3, col++, 9);

            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);
            SetColumnWidth(ref sheet3, col++, 40);

            book.Sheets.Add(sheet3);
        }

        /// <summary>
        /// Returns true from 32768 characters up; exactly 32767 still fits in one cell. text must
        /// not be null.
        /// </summary>
        public static bool CheckIfTextLengthIsLongerThanCellLimit(string text)
        {
            // Excel hard limit [simple and formatted inline strings] - 32,767 characters
            return text.Length > 32767;
        }

        /// <summary>
        /// Cuts text into consecutive pieces of at most 32767 characters, and only the last piece
        /// may be shorter. An empty string gives an empty list; the one caller calls it only for
        /// longer text, so it always gets at least two pieces.
        /// </summary>
        public static List<string> SplitTextByExcelCellLimit(string text)
        {
            int chunkSize = 32767; // Max characters per chunk
            List<string> listResultArr = new List<string>();

            for (int i = 0; i < text.Length; i += chunkSize)
            {
                // The last piece takes only the remaining characters; for 70000 characters that is
                // 70000 - 65534 = 4466.
                int length = Math.Min(chunkSize, text.Length - i); // Ensure we don't go out of bounds
                string fragment = text.Substring(i, length);

                listResultArr.Add(fragment);
            }

            return listResultArr;
        }



        /// <summary>
        /// Maps 1-based column numbers to letter names: 1 to A, 26 to Z, 27 to AA, 52 to AZ and 53
        /// to BA. extra starts at 64, one below 'A', which means no prefix letter. Each time
        /// startIndex passes 90 ('Z'), extra rises by one, adding or advancing the first letter,
        /// and startIndex wraps back to 'A'.
        /// </summary>
        public static Dictionary<int, string> BuildColumnIndexToLetterMapping(int maxColumns)
        {
            Dictionary<int, string> mapping = new Dictionary<int, string>();

            // ASCII codes for 'A' is 65, and for 'Z' is 90
            int extra = (char)64;
            int startIndex = (char)65;
            for (int i = 0; i < maxColumns; i++)
            {
                if (startIndex > (char)90)
                {
                    extra++;
                    startIndex = (char)65;
                }
                string key = @"" + (char)startIndex;
                // A prefix is added only once extra has reached 65, which is from key 27 on.
                if (extra > 64)
                    key = @"" + (char)extra + (char)startIndex;
                mapping.Add(i + 1, key);
                startIndex++;
            }

            return mapping;
        }


    }
}
