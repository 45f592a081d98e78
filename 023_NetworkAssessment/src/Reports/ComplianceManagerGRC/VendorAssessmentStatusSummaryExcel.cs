/*
 * Builds an Excel workbook with two sheets, vendor assessment status and assessment results, from
 * a list of VendorAssessmentData. Generate buffers the workbook in memory, while
 * GenerateAssessmentDocument calls Init to rebuild the shared CellFormat fields, sorts vendors by
 * name, adds the status sheet and then the results sheet, and saves to the stream. Both sheets
 * share one layout: a title in A1, headers in row 3 and one vendor per row from row 4. Column A
 * holds the vendor name, and column B holds the status text and fill chosen by GetStatusString and
 * GetStatusFormat. Any exception is logged and swallowed, so callers get no error signal.
 */
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceManagerGRC.Interfaces;
using NetworkAssessment.Reports.ComplianceManagerGRC.Models;
using NetworkAssessment.Reports.ComplianceManagerGRC.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public class VendorAssessmentStatusSummaryExcel : IVendorAssessmentStatusSummaryExcel
    {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, together
        /// with an S-numbered key and an English fallback string.
        /// </summary>
        private static string category = "Vendor Assessment Status Summary Excel";

        private Dictionary<string, int> workSheetNames = new Dictionary<string, int>();
        /// <summary>
        /// These formats are null until Init runs. Every cell styled with the same format refers to
        /// the same CellFormat instance, so changing a field's properties after cells are built
        /// restyles all of them.
        /// </summary>
        public CellFormat _formatTitle;
        public CellFormat _formatLeft;
        public CellFormat _formatHeader;
        public CellFormat _formatCovered;
        public CellFormat _formatPartiallyCovered;
        public CellFormat _formatNotCovered;
        public CellFormat _formatUnsure;
        public CellFormat _formatNotAssessed;
        public CellFormat _formatText;

        /// <summary>
        /// Init uses these as background fills: green for covered and complete, yellow for
        /// partially covered, not started and incomplete, red for not covered and expired, gray for
        /// unsure, and headerRowColor for header cells.
        /// </summary>
        public static Color fillGreen = Color.FromArgb(127, 224, 193);
        public static Color fillYellow = Color.FromArgb(251, 230, 140);
        public static Color fillRed = Color.FromArgb(252, 158, 158);
        public static Color fillGray = Color.FromArgb(204, 204, 204);
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);


        /// <summary>
        /// MemoryStream.ToArray copies whatever GenerateAssessmentDocument wrote, so the result is
        /// an empty array when a failure happens before the save.
        /// </summary>
        public byte[] Generate(List<VendorAssessmentData> data, string dateFormat, string timeZoneFormat)
        {
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(data, ms, dateFormat, timeZoneFormat);
            byte[] ret = new byte[0];
            ret = ms.ToArray();
            return ret;
        }

        public void GenerateAssessmentDocument(List<VendorAssessmentData> data, Stream outStream, string dateFormat, string timeZoneFormat)
        {
            // Preserve the original culture settings so they are restored later
            var _origculture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // Init must run before either sheet is added, because both add methods read the
                // format fields it assigns.
                Init();
                workSheetNames.Clear();

                Workbook book = new Workbook();

                // OrderBy builds a new sorted list and leaves the caller's list untouched. Both
                // sheets iterate this same list, so a vendor sits on the same row number in each
                // sheet.
                data = data.OrderBy(d => d.VendorName).ToList();

                // Sheets appear in the order they are added, so the status sheet is the first tab.
                AddAssessmentStatusSheet(book, data, dateFormat, timeZoneFormat);
                AddAssessmentResultsSheet(book, data);

                Independentsoft.Office.OfficeDocument doc = book;
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The catch swallows every Exception, so control always reaches the culture
                // restore below. A failure such as an unknown time zone ID aborts the whole
                // workbook instead of a single row.
                ReportLogger.Log(e);
            }

            // Restore the original culture settings so nothing unintended is affected later.
            Thread.CurrentThread.CurrentCulture = _origculture;
        }

        #region Status Sheet

        private void AddAssessmentStatusSheet(Workbook book, List<VendorAssessmentData> data, string dateFormat, string timeZoneFormat)
        {
            // CreateWorksheet cuts the tab name to 31 characters, but the A1 title cell keeps the
            // full localized text.
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Vendor Assessments Status"));
            sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S1", "Vendor Assessments Status")) { Format = _formatTitle };

            sheet["A3"] = new Cell(IL8NHelper._getstring(category, "S2", "Vendor Name")) { Format = _formatHeader };
            sheet["B3"] = new Cell(IL8NHelper._getstring(category, "S3", "Assessment Status")) { Format = _formatHeader };
            sheet["C3"] = new Cell(IL8NHelper._getstring(category, "S4", "Last Update Date")) { Format = _formatHeader };
            sheet["D3"] = new Cell(IL8NHelper._getstring(category, "S5", "Completion Date")) { Format = _formatHeader };
            sheet["E3"] = new Cell(IL8NHelper._getstring(category, "S6", "Expiration Date")) { Format = _formatHeader };

            // Row 1 holds the title, row 2 stays blank and row 3 holds the headers, so data starts
            // at row 4. The numeric indexer takes the column first, with 1 to 5 matching headers A
            // to E.
            int row = 4;
            foreach (VendorAssessmentData vendor in data)
            {
                // A vendor counts as completed when no controls remain not assessed. This flag
                // only decides column D.
                bool completed = vendor.NotAssessed == 0;

                sheet[1, row] = new Cell(vendor.VendorName) { Format = _formatLeft };
                sheet[2, row] = new Cell(GetStatusString(vendor.Status)) { Format = GetStatusFormat(vendor.Status) };
                // The completion date is converted into the zone whose ID is timeZoneFormat and
                // then formatted with dateFormat. FindSystemTimeZoneById throws on an unknown ID.
                // When no date is set, the text is "Not Started". This string goes into column C
                // under the Last Update Date header.
                string completedString = vendor.CompletionDate.HasValue ? TimeZoneInfo.ConvertTime(vendor.CompletionDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : IL8NHelper._getstring(category, "S7", "Not Started");
                sheet[3, row] = new Cell(completedString) { Format = _formatLeft }; // Last Update Date : completion date
                // Column D shows "Never" unless completed is true, in which case it copies column
                // C. Example: NotAssessed = 0 with no CompletionDate gives C = "Not Started" and D
                // = "Not Started".
                string lastUpdateDateString = IL8NHelper._getstring(category, "S20", "Never");
                if (completed)
                {
                    lastUpdateDateString = completedString;
                }
                sheet[4, row] = new Cell(lastUpdateDateString) { Format = _formatLeft }; // Completion Date
                // Expiration uses the same zone conversion and format as the completion date and
                // shows "N/A" when no value is set.
                sheet[5, row] = new Cell(vendor.ExpirationDate.HasValue ? TimeZoneInfo.ConvertTime(vendor.ExpirationDate.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat) : IL8NHelper._getstring(category, "S8", "N/A")) { Format = _formatLeft };

                row++;
            }

            // Leaves one blank row before the note. With three vendors on rows 4 to 6, row is 7
            // after the loop, so the note lands in A8. With an empty list, it lands in A5.
            row++;
            sheet[1, row] = new Cell(IL8NHelper._getstring(category, "S9", "Note: The Expiration Date assigned is calculated based on the Completion Date plus the number of days associated with the Vendor Assessment's Certification Period specified in the Vendor Assessment set up process.")) { Format = _formatText };

            // Column A is widened to 44 for vendor names, and columns B to E are set to 25.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5 }, new int[] { 44, 25, 25, 25, 25 });

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// The match is exact and case-sensitive. Null or any unlisted value falls to the default
        /// and reads "Needs Attention", the same text as "notstarted".
        /// </summary>
        private string GetStatusString(string status)
        {
            switch (status)
            {
                case "complete":
                    return IL8NHelper._getstring(category, "S10", "Completed");
                case "notstarted":
                    return IL8NHelper._getstring(category, "S11", "Needs Attention");
                case "incomplete":
                    return IL8NHelper._getstring(category, "S21", "Incomplete");
                case "expired":
                    return IL8NHelper._getstring(category, "S12", "Expired");
                default:
                    return IL8NHelper._getstring(category, "S11", "Needs Attention");
            }

        }

        /// <summary>
        /// Keeps the fill in step with GetStatusString: complete is green, expired is red, and
        /// notstarted, incomplete and any other value are yellow.
        /// </summary>
        private CellFormat GetStatusFormat(string status)
        {
            switch (status)
            {
                case "complete":
                    return _formatCovered;
                case "notstarted":
                case "incomplete":
                    return _formatPartiallyCovered;
                case "expired":
                    return _formatNotCovered;
                default:
                    return _formatPartiallyCovered;
            }
        }
        #endregion Assessment Status

        #region Assessment Results

        /// <summary>
        /// Uses the same title, header and row layout as the status sheet, with control counts in
        /// columns C to H.
        /// </summary>
        private void AddAssessmentResultsSheet(Workbook book, List<VendorAssessmentData> data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S13", "Vendor Assessments Results"));
            sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S13", "Vendor Assessments Results")) { Format = _formatTitle };

            sheet["A3"] = new Cell(IL8NHelper._getstring(category, "S2", "Vendor Name")) { Format = _formatHeader };
            sheet["B3"] = new Cell(IL8NHelper._getstring(category, "S3", "Assessment Status")) { Format = _formatHeader };            
            sheet["C3"] = new Cell(IL8NHelper._getstring(category, "S14", "Total Controls")) { Format = _formatHeader };
            sheet["D3"] = new Cell(IL8NHelper._getstring(category, "S15", "Covered")) { Format = _formatHeader };
            sheet["E3"] = new Cell(IL8NHelper._getstring(category, "S16", "Partially Covered")) { Format = _formatHeader };
            sheet["F3"] = new Cell(IL8NHelper._getstring(category, "S17", "Not Covered")) { Format = _formatHeader };
            sheet["G3"] = new Cell(IL8NHelper._getstring(category, "S18", "Unsure")) { Format = _formatHeader };
            sheet["H3"] = new Cell(IL8NHelper._getstring(category, "S19", "Not Assessed")) { Format = _formatHeader };

            int row = 4;
            foreach (VendorAssessmentData vendor in data)
            {
                sheet[1, row] = new Cell(vendor.VendorName) { Format = _formatLeft };
                sheet[2, row] = new Cell(GetStatusString(vendor.Status)) { Format = GetStatusFormat(vendor.Status) };                
                // Each count column uses the format of its category, so D is green, E yellow, F
                // red, G gray, and C and H have a white fill.
                sheet[3, row] = new Cell(vendor.TotalControls) { Format = _formatLeft };
                sheet[4, row] = new Cell(vendor.Covered) { Format = _formatCovered };
                sheet[5, row] = new Cell(vendor.PartiallyCovered) { Format = _formatPartiallyCovered };
                sheet[6, row] = new Cell(vendor.NotCovered) { Format = _formatNotCovered };
                sheet[7, row] = new Cell(vendor.Unsure) { Format = _formatUnsure };
                sheet[8, row] = new Cell(vendor.NotAssessed) { Format = _formatNotAssessed };
                
                row++;
            }

            // Sets one width per column, A to H, with the same 44/25 split as the status sheet.
            SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new int[] { 44, 25, 25, 25, 25, 25, 25, 25 });
            book.Sheets.Add(sheet);
        }

        #endregion Assessment Results

        #region Excel Helpers / Formatting

        /// <summary>
        /// Builds fresh format objects on every call. The title and note formats pass useBorder and
        /// wrapText as false, so they get no border, no fill and no wrapping, and the long note in
        /// column A can spill across the neighbouring cells.
        /// </summary>
        public void Init()
        {
            _formatTitle = BuildCellFormat(Color.Black, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Arial", false, 14, false, false);
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Aptos Narrow");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Justify, HorizontalAlignment.Left, "Calibri");
            _formatCovered = BuildCellFormat(Color.Black, fillGreen, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatPartiallyCovered = BuildCellFormat(Color.Black, fillYellow, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatNotCovered = BuildCellFormat(Color.Black, fillRed, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatUnsure = BuildCellFormat(Color.Black, fillGray, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatNotAssessed = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Aptos Narrow");
            _formatText = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Center, HorizontalAlignment.Left, "Aptos Narrow", false, 11, false, false);
        }

        /// <summary>
        /// Uses the full overload with italic false, size 11, border on and wrap on.
        /// </summary>
        public CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Returns a CellFormat object with formatting attributes to be applied to a Cell.
        /// </summary>
        public CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic, int fontSize = 11, bool useBorder = true, bool wrapText = true)
        {
            // The backgroundColor fill is attached to the format only when useBorder is true, so
            // borderless formats show no background whatever colour is passed.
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
            font.Size = fontSize;

            CellFormat format = new CellFormat();

            if (useBorder)
            {
                format.Fill = fill;
            }
            
            format.Font = font;

            // One Border object is shared by all four sides: black and thin when useBorder is
            // true, otherwise none. ApplyBorder is set in both cases.
            Border border = new Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;

            if (useBorder)
            {
                border.Style = BorderStyle.Thin;
            }            
            else
            {
                border.Style = BorderStyle.None;
            }
            

            format.Border = new CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            format.ApplyBorder = true;
            
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = wrapText;

            return format;
        }

        /// <summary>
        /// Instantiate a Worksheet of sheetName title, ensuring it is no longer than the maximum length allowed by Excel
        /// </summary>
        public Worksheet CreateWorksheet(string title)
        {
            string t = title;

            // Sheet names can only be 31 characters in length
            t = OfficeApiXlsUtil.TruncateTo31Chars(t);

            Worksheet toReturn = new Worksheet(t);
            

            return toReturn;
        }

        /// <summary>
        /// Pairs column[i] with width[i]. The width array must be at least as long as the column
        /// array, or indexing throws, and any extra widths are ignored.
        /// </summary>
        public void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
                SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Adds a Column entry spanning exactly one column. Calling this twice for the same column
        /// adds two entries rather than replacing the first.
        /// </summary>
        public void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.Width = width;
            sheet.Columns.Add(c);
        }

        #endregion Excel Helpers / Formatting

    }
}
