/*
 * Builds a one-sheet Excel workbook that lists monitored devices and shows, for each selected
 * standard, whether each device is aligned with it. Generate creates a memory stream and calls
 * GenerateDocument. GenerateDocument writes the title block and header row through
 * AddHeadersAndTitle, then one row per device through AddDevices, and saves the workbook to the
 * stream. Both steps share one column layout: five fixed columns A to E, then one column per
 * standard from column 6 on, in list order. Cell styles come from BuildCellFormat and column
 * widths from SetColumnWidths.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ColorTranslator = System.Drawing.ColorTranslator;
using Column = Independentsoft.Office.Spreadsheet.Column;
using Font = Independentsoft.Office.Spreadsheet.Font;
using HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment;
using MergedCell = Independentsoft.Office.Spreadsheet.MergedCell;
using VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment;

namespace NetworkAssessment.Reports.ComplianceMonitor
{
    public class DevicesExcelExport
    {
        /// <summary>
        /// Localization category passed with keys S1 to S13 to every IL8NHelper._getstring call in
        /// this class.
        /// </summary>
        private const string category = "Compliance Monitor Devices Excel Export";

        /// <summary>
        /// Returns whatever GenerateDocument saved to the stream. That method logs exceptions and
        /// does not rethrow them, so a failed build can yield an empty array.
        /// </summary>
        public byte[] Generate(List<CMoDeviceReport> devices, List<CMoStandardReport> standards, string dateFormat, string timeZoneFormat)
        {
            var outStream = new MemoryStream();
            GenerateDocument(devices, standards, outStream, dateFormat, timeZoneFormat);
            return outStream.ToArray();
        }

        public void GenerateDocument(List<CMoDeviceReport> devices, List<CMoStandardReport> standards, MemoryStream outStream, string dateFormat, string timeZoneFormat)
        {
            // Captured so the thread culture is assigned back after generation, on both the
            // success path and the logged-failure path.
            var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try
            {
                var wb = new Workbook();
                var sheet = new Worksheet(IL8NHelper._getstring(category, "S1", "Device Configuration Status"));

                // Headers must come first: they set the column widths and fill rows 1 to 8, and
                // AddDevices writes from row 9 on.
                AddHeadersAndTitle(sheet, dateFormat, timeZoneFormat, standards);
                AddDevices(sheet, devices, standards);


                // The sheet is added to the workbook before Save, so the saved file contains it.
                wb.Sheets.Add(sheet);
                wb.Save(outStream);
            }
            catch (Exception e)
            {
                // Any exception is logged here and not rethrown, for example an unknown time zone
                // ID in the date cell or a missing compliance key.
                ReportLogger.Log(e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        public void AddHeadersAndTitle(Worksheet sheet, string dateFormat, string timeZoneFormat, List<CMoStandardReport> standards)
        {
            var header_format = BuildCellFormat(Color.White, Color.FromArgb(68, 114, 196), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            // Columns 1 to 5 hold name, IP addresses, OS, benchmark and level, and the name column
            // is wider at 30. Each standard adds one column of width 20 from 6 on, so three
            // standards give columns 6, 7 and 8.
            var cCols = new List<int> { 1, 2, 3, 4, 5 };
            var cWidths = new List<int> { 30, 20, 20, 20, 20 };
            var cCurrentColumn = 6;
            foreach (var standard in standards)
            {
                cCols.Add(cCurrentColumn++);
                cWidths.Add(20);
            }
            SetColumnWidths(ref sheet, cCols.ToArray(), cWidths.ToArray());
            // The summary text in A4 spans A to H whatever the number of standard columns.
            var mergedCell = new MergedCell("A4:H4");
            sheet.MergedCells.Add(mergedCell);
            var titleFont = new Font
            {
                Size = 20,
                Name = "Calibri",
                Bold = true
            };
            sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S2", "Monitored Device Configuration Alignment Status"));
            sheet["A1"].Format = new CellFormat();
            sheet["A1"].Format.Font = titleFont;
            var summaryTitleFont = new Font
            {
                Size = 12,
                Name = "Calibri",
                Bold = true
            };
            sheet["A3"] = new Cell(IL8NHelper._getstring(category, "S3", "Monitored Device Inventory"));
            sheet["A3"].Format = new CellFormat();
            sheet["A3"].Format.Font = summaryTitleFont;
            var summaryTextFont = new Font { Size = 10, Name = "Calibri" };
            // Top alignment and wrapping let the long description sit inside the merged A4 range.
            var summaryFormat = new CellAlignment
            {
                VerticalAlignment = VerticalAlignment.Top,
                WrapText = true
            };
            var summaryTextCellFormat = new CellFormat
            {
                Font = summaryTextFont,
                Alignment = summaryFormat
            };
            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S4", "The table below details the computer devices that are being monitored against the selected Benchmarks configurations associated with each device's operating system and the standards referenced below."));
            sheet["A4"].Format = summaryTextCellFormat;
            sheet["A6"] = new Cell(IL8NHelper._getstring(category, "S5", "Date:"));
            sheet["A6"].Format = new CellFormat();
            sheet["A6"].Format.Font = summaryTitleFont;
            // Converts the current UTC time to the zone named by timeZoneFormat, then formats it
            // with dateFormat plus a 12-hour clock and AM/PM designator. FindSystemTimeZoneById
            // throws for an unknown ID, which ends the whole document.
            sheet["B6"] = new Cell(TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat + " h:mm tt"));
            sheet["A8"] = new Cell(IL8NHelper._getstring(category, "S6", "Device Name")) { Format = header_format };
            sheet["B8"] = new Cell(IL8NHelper._getstring(category, "S7", "IP Address(es)")) { Format = header_format };
            sheet["C8"] = new Cell(IL8NHelper._getstring(category, "S8", "Operating System")) { Format = header_format };
            sheet["D8"] = new Cell(IL8NHelper._getstring(category, "S9", "Benchmark")) { Format = header_format };
            sheet["E8"] = new Cell(IL8NHelper._getstring(category, "S10", "Benchmark Profile Level")) { Format = header_format };
            // Standard headers go in row 8 from column 6, in the same order AddDevices uses for
            // each device's compliance cells.
            var hCurrentCell = 6;
            foreach (var standard in standards)
            {
                sheet[hCurrentCell++, 8] = new Cell(standard.StandardFullName) { Format = header_format };
            }
        }

        public void AddDevices(Worksheet sheet, List<CMoDeviceReport> devices, List<CMoStandardReport> standards)
        {
            var rowData = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Center, "Calibri");
            var titleNoChangesData = BuildCellFormat(Color.Black, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            var titleChangesData = BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            var alignedData = BuildCellFormat(Color.FromArgb(0, 97, 0), Color.FromArgb(198, 239, 206), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            var notAlignedData = BuildCellFormat(Color.FromArgb(156, 0, 6), Color.FromArgb(255, 199, 206), true, VerticalAlignment.Center, HorizontalAlignment.Center, "Calibri");
            // Device rows start at 9, directly under the header row 8.
            int currentRow = 9;
            foreach (var device in devices)
            {
                // Reset for each device so its compliance cells start again at column 6, under the
                // first standard header.
                var currentStandardRow = 6;
                // Uses the red bold name format if any value in the device's dictionary is false,
                // even one for a standard not in the list; otherwise the name is black and bold.
                if (device.StandardCompliances.ContainsValue(false))
                {
                    sheet["A" + currentRow] = new Cell(device.Name) { Format = titleChangesData };
                }
                else
                {
                    sheet["A" + currentRow] = new Cell(device.Name) { Format = titleNoChangesData };
                }
                sheet["B" + currentRow] = new Cell(device.IpAddresses) { Format = rowData };
                sheet["C" + currentRow] = new Cell(device.OSDetailedName) { Format = rowData };
                sheet["D" + currentRow] = new Cell(device.BenchmarkType) { Format = rowData };
                // Appends the level number to the localized prefix, so SelectedLevel 2 gives the
                // "Level " text followed by 2.
                sheet["E" + currentRow] = new Cell(IL8NHelper._getstring(category, "S11", "Level ") + device.SelectedLevel) { Format = rowData };
                foreach (var standard in standards)
                {
                    // Looked up by StandardId. A standard missing from the device's dictionary
                    // throws KeyNotFoundException, which GenerateDocument logs, and the export
                    // stops there.
                    if (device.StandardCompliances[standard.StandardId])
                    {
                        sheet[currentStandardRow++, currentRow] = new Cell(IL8NHelper._getstring(category, "S12", "Aligned")) { Format = alignedData };
                    }
                    else
                    {
                        sheet[currentStandardRow++, currentRow] = new Cell(IL8NHelper._getstring(category, "S13", "Not Aligned")) { Format = notAlignedData };
                    }
                }
                currentRow++;
            }
        }

        /// <summary>
        /// Creates a new format on each call, with a solid fill of backgroundColor, a font of
        /// foregroundColor, thin black borders on all four sides and wrapped text. The solid
        /// pattern's foreground colour is what fills the cell.
        /// </summary>
        private Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName)
        {
            var patternFill = new PatternFill
            {
                Type = PatternType.Solid,
                ForegroundColor = new ForegroundColor { Color = backgroundColor }
            };

            var fill = new Fill { Pattern = patternFill };

            var dataFont = new Font
            {
                Color = new DataBarColor { Color = foregroundColor },
                Bold = bold,
                Name = fontName
            };

            var dataFormat = new CellFormat
            {
                Fill = fill,
                Font = dataFont
            };

            var sideBorder = new Border { Color = new BorderColor(Color.Black) };
            // The next assignment replaces this one, so the border ends up thin.
            sideBorder.Style = BorderStyle.None;
            sideBorder.Style = BorderStyle.Thin;

            var rightBorder = new Border { Color = new BorderColor(Color.Black) };
            rightBorder.Style = BorderStyle.None;
            rightBorder.Style = BorderStyle.Thin;

            // One Border object serves top, bottom and left; the right side uses a separate object
            // with the same settings.
            dataFormat.Border = new CellBorder
            {
                Bottom = sideBorder,
                Left = sideBorder,
                Right = rightBorder,
                Top = sideBorder
            };
            dataFormat.ApplyBorder = true;

            dataFormat.Alignment = new CellAlignment
            {
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment,
                WrapText = true
            };

            return dataFormat;
        }

        /// <summary>
        /// Pairs the arrays by index, so width needs at least as many entries as column.
        /// </summary>
        private void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
            {
                SetColumnWidth(ref sheet, column[i], width[i]);
            }
        }

        private void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            // Each column gets its own single-column range, with FirstColumn equal to LastColumn.
            var col = new Column
            {
                FirstColumn = column,
                LastColumn = column,
                Width = width
            };
            sheet.Columns.Add(col);
        }
    }
}
