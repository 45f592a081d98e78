/*
 * Builds an Excel workbook that lists cyberattack-risk issues, one row per affected item, and
 * returns it as bytes. GenerateAssessmentDocumentBytes sets the thread culture, calls Init to
 * build the shared cell formats, and then has AddIssuesSheets collect issues grouped by category.
 * OutputSheetsUsingIssuesData then writes them into five columns: category, severity, title, issue
 * text and affected item. Border formats are chosen per row so that the category, severity, title
 * and issue cells of one issue read as a single boxed block beside its list of affected items.
 * When a sheet reaches the spreadsheet row limit, it is added to the workbook and writing
 * continues on a new, uniquely named sheet.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections.CyberattackRiskSection;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;
using Color = System.Drawing.Color;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports
{
    /// <summary>
    /// Holds the formats built by Init as instance state, so Init must run before AddToSheet or
    /// OutputSheetsUsingIssuesData use them.
    /// </summary>
    public class CyberattackRiskAssessmentIssueDetailReport
    {
        /// <summary>
        /// Serves as the section key for every IL8NHelper lookup below, alongside keys S1 to S7 and
        /// their English defaults.
        /// </summary>
        public const string category = "Cyberattack Risk Assessment Issue Detail Report";

        public const bool DEBUG_TEST_SINGLE_ISSUE_OUTPUTTING_2097151_LINEITEMS = false;
        public const bool DEBUG_TEST_SINGLE_ISSUE_OUTPUTTING_1048575_LINEITEMS = false;

        /// <summary>
        /// Produces the finished .xlsx as a byte array, building the whole workbook in a
        /// MemoryStream. If any step throws, the exception is logged and the method still returns
        /// whatever the stream holds, which may be nothing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(AssessmentData ad, SecurityAssessment sa, 
            string[] savedServices, Openvas.OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, Issue.ReportParameterCollection reportParameterCollection)
        {
            using (var m = new MemoryStream())
            {
                // Kept so that the caller's culture can be put back after the report has been
                // built under the assessment's culture.
                var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

                try
                {
                    // The report culture affects number and text handling while sheets are built,
                    // including the culture-sensitive sort of affected items later on. An empty or
                    // null culture falls back to en-US.
                    if (string.IsNullOrEmpty(ad.culture))
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                    }
                    else
                    {
                        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(ad.culture);
                    }

                    // Must come before any cell is written, because the format fields stay null
                    // until Init fills them.
                    Init();

                    var book = new Independentsoft.Office.Spreadsheet.Workbook();

                    AddIssuesSheets(book, ad, sa, savedServices, openVasBuilder, wifiScans, reportParameterCollection);

                    // Cleanup and page setup run on the complete workbook, so they see every
                    // overflow sheet as well as the last one.
                    OfficeApiXlsUtil.CleanWorkbook(book);
                    OfficeApiXlsUtil.SetA4LetterLandscape(ad.reportStyle, ref book, setShowRulerLinesOfAllSheets: true);

                    book.Save(m);
                }
                catch (Exception ex)
                {
                    // Errors are logged rather than rethrown, so callers get a byte array and
                    // never an exception from this step.
                    global::NetworkAssessment.Util.ReportLogger.Log(ex);
                }

                // Reached after a logged failure as well as after success, because the catch above
                // swallows the exception.
                Thread.CurrentThread.CurrentCulture = currentCulture;

                byte[] ret = m.ToArray();
                return ret;
            }
        }

        /// <summary>
        /// Each format is shared by many cells. The border variants are combined per row to draw
        /// one closed box around an issue's cells in columns A to D.
        /// </summary>
        public CellFormat _formatHeader;
        public CellFormat _formatOnlyBorderTopLeftRight;
        public CellFormat _formatOnlyBorderLeftRight;
        public CellFormat _formatOnlyBorderBottomLeftRight;
        public CellFormat _formatOnlyBorderBottomWhiteLeftRightBlack;
        public CellFormat _formatAllBorders;
        public CellFormat _formatWingdings;
        /// <summary>
        /// A light gray (217, 217, 217) used only as the fill of the header row.
        /// </summary>
        public System.Drawing.Color headerRowColor = System.Drawing.Color.FromArgb(217, 217, 217);

        /// <summary>
        /// Builds every shared format once per report. Apart from the header (bold, gray fill,
        /// top-aligned) and the Wingdings format used for the True checkmark marker, all of them
        /// are black Calibri text on white that differ only in which cell edges get a border.
        /// </summary>
        public void Init()
        {
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri", false);
            _formatOnlyBorderTopLeftRight = BuildCellFormatOnlyTopLeftRightBorder(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri", false);
            _formatOnlyBorderLeftRight = BuildCellFormatOnlyLeftRightBorder(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri", false);
            _formatOnlyBorderBottomLeftRight = BuildCellFormatOnlyBottomLeftRightBorder(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri", false);     
            _formatOnlyBorderBottomWhiteLeftRightBlack = BuildCellFormatOnlyBorderBottomWhiteLeftRightBlack();
            _formatAllBorders = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri", false);     
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Center, "Wingdings", false);
        }

        /// <summary>
        /// Gives a cell a thin black border on all four sides, a solid background, the given font
        /// and alignment, and wrapped text. The four border variants below repeat this body and
        /// differ only in which sides receive a border.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            // With a solid pattern fill, the pattern's foreground color is what paints the cell,
            // so the background argument goes here and not into a background-color property.
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            // The font color is set through a DataBarColor object, the color type this library's
            // Font exposes.
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();

            format.Fill = fill;
            format.Font = font;
            // A single Border instance is assigned to all four sides. Its style is first set to
            // None and then overwritten with Thin, so only Thin takes effect.
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            border.Style = BorderStyle.Thin;
            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping lets long issue descriptions grow the row height instead of spilling into
            // the next column.
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Leaves out the bottom edge. It is used on the first row of an issue block, so the block
        /// stays open downward into the rows that follow.
        /// </summary>
        public static CellFormat BuildCellFormatOnlyTopLeftRightBorder(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();

            format.Fill = fill;
            format.Font = font;
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            border.Style = BorderStyle.Thin;
            format.Border = new CellBorder();
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Draws left and right edges only. It is used on the middle rows of a multi-row issue
        /// block, so the block looks like one tall cell.
        /// </summary>
        public static CellFormat BuildCellFormatOnlyLeftRightBorder(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();

            format.Fill = fill;
            format.Font = font;
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            border.Style = BorderStyle.Thin;
            format.Border = new CellBorder();
            format.Border.Left = border;
            format.Border.Right = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Leaves out the top edge. It closes the block on the row of an issue's last affected
        /// item.
        /// </summary>
        public static CellFormat BuildCellFormatOnlyBottomLeftRightBorder(Color foregroundColor,Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();

            format.Fill = fill;
            format.Font = font;
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            border.Style = BorderStyle.Thin;
            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Takes no arguments and is fixed to black Calibri on white, bottom-left aligned. The left
        /// and right edges are black, while the bottom edge is a thin white line.
        /// </summary>
        public static CellFormat BuildCellFormatOnlyBorderBottomWhiteLeftRightBlack()
        {
            Color foregroundColor = Color.Black;
            Color backgroundColor = Color.White;
            bool bold = false;
            VerticalAlignment verticalAlignment = VerticalAlignment.Bottom;
            HorizontalAlignment horizontalAlignment = HorizontalAlignment.Left;
            string fontName = "Calibri";
            bool italic = false;

            PatternFill patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            Fill fill = new Fill();
            fill.Pattern = patternFill;

            Font font = new Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = italic;

            CellFormat format = new CellFormat();

            format.Fill = fill;
            format.Font = font;
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            border.Style = BorderStyle.Thin;
            // A separate white Border is needed for the bottom edge, since the black one is shared
            // with the other sides. In column A, the white bottom hides the line between issues of
            // the same category so that the category cell reads as one continuous block.
            Border noBorder = new Border();

            noBorder.Color = new BorderColor(Color.White);
            noBorder.Style = BorderStyle.None;

            noBorder.Style = BorderStyle.Thin;
            format.Border = new CellBorder();
            format.Border.Bottom = noBorder;
            format.Border.Left = border;
            format.Border.Right = border;
            format.ApplyBorder = true;
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Writes the strings into consecutive cells of one row, starting at startColumn. The sheet
        /// indexer here takes the column first and then the row. Every cell gets the given format
        /// unless the value is a checkmark marker.
        /// </summary>
        public void AddToSheet(Independentsoft.Office.Spreadsheet.Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            // add the rows to the sheet
            int column = startColumn;

            for (int i = 0; i < contents.Length; i++)
            {
                string cont = contents[i];

                if (cont == null)
                {
                    cont = "";
                }

                // Null entries become empty strings before trimming, so every content element
                // still takes up one column and the columns after it stay aligned.
                cont = cont.Trim();

                // Only the current platform's newline sequence is detected here. Text containing
                // it is written as inline rich text with xml:space preserved, so that its line
                // breaks and spacing survive in the file.
                if (cont.Contains(Environment.NewLine))
                {
                    Cell cell = new Cell();
                    cell.RichTextInline = new RichTextInline { Text = new Text(cont, xmlSpacePreserve: true) };
                    cell.Format = format;

                    sheet[column++, row] = cell;
                }
                else
                {
                    Cell cell = new Cell(cont);
                    cell.Format = format;

                    // Two marker strings are replaced rather than written as text. The False
                    // marker leaves the cell empty, while the True marker becomes the character
                    // U+F0FC shown in the Wingdings format.
                    if (cont == "!!checkmark-False!!")
                        cell.Value = "";
                    else if (cont == "!!checkmark-True!!")
                    {
                        cell.Format = _formatWingdings;
                        cell.Value = "\uF0FC";
                    }

                    sheet[column++, row] = cell;
                }
            }
        }

        public void AddIssuesSheets(Independentsoft.Office.Spreadsheet.Workbook book, AssessmentData ad, SecurityAssessment sa, 
            string[] savedServices, Openvas.OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, global::NetworkAssessment.Issue.ReportParameterCollection reportParameterCollection)
        {
            // Tracks the names of sheets already added, so that each overflow sheet gets a
            // distinct name. It is still empty when the first name is made.
            List<string> addedSheetNames = new List<string>();

            string sheetNameBeforeTruncation = IL8N.IL8NHelper._getstring(category, "S1", "Issues");
            // The localized name is cut to at most 31 characters, the longest sheet name a
            // spreadsheet accepts, and made unique against the names used so far.
            string uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
            var sheet = new Independentsoft.Office.Spreadsheet.Worksheet();

            sheet.Name = uniqueTruncatedSheetName;

            // Widths for columns A to E (category, risk level, issue, explanation, affected). The
            // same widths are set again on every overflow sheet.
            XlsxFormatHelper.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 21, 13, 49, 72, 112 });

            int currentRow = 1;

            // Writes the header into row 1 and leaves currentRow at 2, where the first issue row
            // goes.
            AddHeadersAndIncrementRow(sheet, ref currentRow);

            DataCollection dc = new DataCollection(ad, sa, savedServices, openVasBuilder, wifiScans, reportParameterCollection);
            // Each dictionary entry maps a category to its issue details, and every detail carries
            // a score, title, issue text and affected items. The order in which the entries are
            // enumerated is the order the categories appear in.
            Dictionary<Category, List<TELBEVANIssueDetail>> categoryIssueDetailsDict = GetAllTelbevanIssuesByCategory(dc);

            OutputSheetsUsingIssuesData(book,  ref sheet, ref currentRow, ref addedSheetNames, sheetNameBeforeTruncation, ref uniqueTruncatedSheetName, categoryIssueDetailsDict);
        }


        /// <summary>
        /// Writes every issue detail as a block that starts at the current row and takes one row
        /// per affected item. The sheet, row, name list and current name are passed by ref because
        /// a rollover replaces them, and the caller's variables must follow the new sheet. Sheets
        /// that have filled up are added to the book during the loop, and the last sheet is added
        /// at the end.
        /// </summary>
        public void OutputSheetsUsingIssuesData(Independentsoft.Office.Spreadsheet.Workbook book, ref Independentsoft.Office.Spreadsheet.Worksheet sheet, ref int row, ref List<string> addedSheetNames, string sheetNameBeforeTruncation, ref string uniqueTruncatedSheetName, Dictionary<Category, List<TELBEVANIssueDetail>> telbevanIssuesDict)
        {
            if (telbevanIssuesDict.Count > 0)
            {
                foreach (var telbevanIssues in telbevanIssuesDict)
                {
                    var category = telbevanIssues.Key;
                    var telbevanIssueDetails = telbevanIssues.Value;

                    if (telbevanIssueDetails.Count > 0)
                    {
                        string categoryString = GetCategoryString(category);
                        foreach (var cad in telbevanIssueDetails)
                        {
                            // Counts the rows already used (row - 1) plus the rows this issue will
                            // take. For example, with row at 1,000,000 and 50,000 affected items,
                            // 999,999 + 50,000 = 1,049,999, which is more than 1,048,576, the row
                            // limit of a sheet.
                            int numberOfRowsNeeded = (row - 1) + cad.AffectedItems.Count;

                            // If the whole issue won't fit, the sheet is started over before the
                            // issue instead of splitting it. The new sheet gets a header row, and
                            // the category is repeated in A2 so that the block is labeled.
                            if (numberOfRowsNeeded > 1048576)
                            {
                                book.Sheets.Add(sheet);
                                addedSheetNames.Add(uniqueTruncatedSheetName);
                                uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
                                // The current name was added to the list just before this line, so
                                // the name built for the new sheet is unique against it.
                                sheet = new Worksheet(uniqueTruncatedSheetName);

                                XlsxFormatHelper.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 21, 13, 49, 72, 112 });

                                row = 1;

                                AddHeadersAndIncrementRow(sheet, ref row);

                                sheet["A" + row.ToString()] = new Cell(categoryString);
                                sheet["A" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;
                            }
                            // Only the first issue of a category shows the category text. Later
                            // issues get an empty A cell, so that a border format can be applied
                            // to it further down.
                            if (cad == telbevanIssueDetails[0])
                            {
                                sheet["A" + row.ToString()] = new Cell(categoryString);
                                sheet["A" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;
                            }
                            else
                            {
                                if (sheet["A" + row.ToString()] == null)
                                {
                                    sheet["A" + row.ToString()] = new Cell("");
                                }
                            }

                            // The numeric score is mapped to a severity level and then to its
                            // display text for column B.
                            var shrSeverity = GetSeverityByScore(cad.Score);
                            var severity = GetSeverityString(shrSeverity);

                            sheet["B" + row.ToString()] = new Cell(severity);
                            sheet["B" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                            // Marks the block's first row. Rows after it get side-only borders,
                            // while this row keeps the top-bordered formats set just above.
                            int startRowIndexForIssue = row;

                            sheet["C" + row.ToString()] = new Cell(cad.Title);
                            sheet["C" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                            sheet["D" + row.ToString()] = new Cell(cad.Issue);
                            sheet["D" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                            var aiList = new List<string>();

                            // The affected items are copied before sorting, so the issue's own
                            // list is not reordered. The default string sort follows the culture
                            // set for the report.
                            aiList.AddRange(cad.AffectedItems);

                            aiList.Sort();

                            foreach (var item in aiList)
                            {
                                int currentRowIndex = row - 1;

                                // Catches an issue whose items alone run past the last row. Once
                                // row 1,048,576 has been written, row is 1,048,577 and row - 1
                                // equals the limit. The remaining items then go on a new sheet,
                                // below a header and a repeated category, severity, title and
                                // issue.
                                if (currentRowIndex == 1048576)
                                {
                                    book.Sheets.Add(sheet);
                                    addedSheetNames.Add(uniqueTruncatedSheetName);
                                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
                                    sheet = new Worksheet(uniqueTruncatedSheetName);

                                    XlsxFormatHelper.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 21, 13, 49, 72, 112 });

                                    row = 1;
                                    startRowIndexForIssue = row;

                                    AddHeadersAndIncrementRow(sheet, ref row);

                                    sheet["A" + row.ToString()] = new Cell(categoryString);
                                    sheet["A" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                                    sheet["B" + row.ToString()] = new Cell(severity);
                                    sheet["B" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                                    sheet["C" + row.ToString()] = new Cell(cad.Title);
                                    sheet["C" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;

                                    sheet["D" + row.ToString()] = new Cell(cad.Issue);
                                    sheet["D" + row.ToString()].Format = _formatOnlyBorderTopLeftRight;
                                }

                                var ls = aiList[aiList.Count - 1];
                               
                                // Decides how column A closes. The last issue of a category gets a
                                // black bottom edge that ends the category box, while earlier
                                // issues get the white bottom edge that keeps the box open.
                                bool lastIssueInCategory = cad == telbevanIssueDetails[telbevanIssueDetails.Count - 1];

                                // The row for the last affected item gets bottom-border formats in
                                // columns A to D. Empty cells are created first because the
                                // indexer returns null for cells that were never written.
                                if (item.Equals(ls))
                                {
                                    if (sheet["A" + row.ToString()] == null)
                                    {
                                        sheet["A" + row.ToString()] = new Cell("");
                                    }
                                    if (lastIssueInCategory)
                                    {
                                        sheet["A" + row.ToString()].Format = _formatOnlyBorderBottomLeftRight;
                                    }
                                    else
                                    {
                                        sheet["A" + row.ToString()].Format = _formatOnlyBorderBottomWhiteLeftRightBlack;
                                    }

                                    if (sheet["B" + row.ToString()] == null)
                                    {
                                        sheet["B" + row.ToString()] = new Cell("");
                                    }
                                    sheet["B" + row.ToString()].Format = _formatOnlyBorderBottomLeftRight;

                                    if (sheet["C" + row.ToString()] == null)
                                    {
                                        sheet["C" + row.ToString()] = new Cell("");
                                    }
                                    sheet["C" + row.ToString()].Format = _formatOnlyBorderBottomLeftRight;

                                    if (sheet["D" + row.ToString()] == null)
                                    {
                                        sheet["D" + row.ToString()] = new Cell("");
                                    }
                                    sheet["D" + row.ToString()].Format = _formatOnlyBorderBottomLeftRight;
                                }
                                else if (row != startRowIndexForIssue)
                                {
                                    // Rows between the first and the last item get side-only
                                    // borders, so columns A to D read as one tall cell. The first
                                    // row needs no change here because it already has top borders.
                                    if (sheet["A" + row.ToString()] == null)
                                    {
                                        sheet["A" + row.ToString()] = new Cell("");
                                    }
                                    sheet["A" + row.ToString()].Format = _formatOnlyBorderLeftRight;

                                    if (sheet["B" + row.ToString()] == null)
                                    {
                                        sheet["B" + row.ToString()] = new Cell("");
                                    }
                                    sheet["B" + row.ToString()].Format = _formatOnlyBorderLeftRight;

                                    if (sheet["C" + row.ToString()] == null)
                                    {
                                        sheet["C" + row.ToString()] = new Cell("");
                                    }
                                    sheet["C" + row.ToString()].Format = _formatOnlyBorderLeftRight;

                                    if (sheet["D" + row.ToString()] == null)
                                    {
                                        sheet["D" + row.ToString()] = new Cell("");
                                    }
                                    sheet["D" + row.ToString()].Format = _formatOnlyBorderLeftRight;
                                }
                          
                                // Each affected item goes in column E with borders on all sides,
                                // and then the row advances to the next item.
                                sheet["E" + row.ToString()] = new Cell(item);
                                sheet["E" + row.ToString()].Format = _formatAllBorders;
                                row += 1;
                            }
                        }
                    }
                }
            }
            else
            {
                // With no categories at all, the sheet holds only the header and a localized "No
                // entries." line in A2.
                var noEntries = IL8N.IL8NHelper._getstring(category, "S7", "No entries.");

                sheet["A" + row.ToString()] = new Cell(noEntries);
                row += 1;
            }

            // Adds the sheet currently being filled, which is the only sheet when no rollover
            // happened, and otherwise the last of several.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Writes the five localized column titles (S2 to S6) into columns A to E of the given row
        /// in the header format, then moves row to the next line through the ref parameter.
        /// </summary>
        public void AddHeadersAndIncrementRow(Independentsoft.Office.Spreadsheet.Worksheet sheet, ref int row)
        {
            AddToSheet(sheet, row++, new string[] { IL8N.IL8NHelper._getstring(category, "S2", "Category"), IL8N.IL8NHelper._getstring(category, "S3", "Risk Level"), IL8N.IL8NHelper._getstring(category, "S4", "Issue"), IL8N.IL8NHelper._getstring(category, "S5", "Why is this important?"), IL8N.IL8NHelper._getstring(category, "S6", "Affected")  }, _formatHeader, 1);
        }
    }
}
