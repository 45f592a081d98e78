/*
 * Builds a one-sheet Excel workbook describing a device's benchmark alignment and returns it as a
 * byte array. GenerateDeviceDetailsReport runs three writers in a fixed order, and each one starts
 * from the row where the previous block ended. The device summary ends at row 9, the table header
 * goes on row 11, and scan rows follow from row 12. Each scan row's label and colours come from
 * its alignment flags, checked in one precedence: Excepted, then Excluded, then Aligned, otherwise
 * not aligned. Labels are looked up through IL8NHelper with English fallbacks, and cell styles
 * come from the injected cell formatter.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.ComplianceMonitor.Dtos;
using NetworkAssessment.Reports.ComplianceMonitor.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.ComplianceMonitor
{
    public class DeviceDetailsExcelExport : IDeviceDetailsExcelExport
    {
        /// <summary>
        /// Localisation category passed to every IL8NHelper lookup. Key S15 is used twice in it:
        /// for the column G header and for the Excepted status label.
        /// </summary>
        private const string category = "Device Details Excel";
        private readonly ICMoReportCellFormatter cellFormatter;

        public DeviceDetailsExcelExport(ICMoReportCellFormatter cellFormatter)
        {
            this.cellFormatter = cellFormatter;
        }

        public byte[] GenerateDeviceDetailsReport(CMoDeviceDetailReportDto deviceDetails, List<CMoDeviceScanDetailReportDto> scanData, string timeZoneFormat, string dateFormat)
        {
            var stream = new MemoryStream();
            // The thread culture is captured here and put back in the finally block. Whatever
            // culture the building steps leave on the thread is then undone before the caller
            // continues.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                var workbook = new Workbook();
                var sheetName = IL8NHelper._getstring(category, "S1", "Device Alignment Status");
                Worksheet sheet = new Worksheet(sheetName);
                int previousBlockRow = AddTemplateData(sheet, deviceDetails, timeZoneFormat, dateFormat);
                previousBlockRow = AddTableHeader(sheet, previousBlockRow);
                AddScanDataDetails(sheet, previousBlockRow, scanData);
                // Widths map to columns in order: A gets 20, B gets 7, and C through G get 30. The
                // seven values match the seven table columns written by AddTableHeader.
                SetColumnsWidth(sheet, 20, 7, 30, 30, 30, 30, 30);
                workbook.Sheets.Add(sheet);
                // Save writes the whole workbook into the memory stream. ToArray then copies the
                // bytes out before the finally block disposes the stream.
                workbook.Save(stream);
                byte[] resultBytes = stream.ToArray();
                return resultBytes;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                stream.Dispose();
            }
        }

        /// <summary>
        /// Writes the label/value pairs in columns A and B, then returns 9, the fixed row of the
        /// Date line. The returned row does not depend on the content, so AddTableHeader always
        /// places the table at the same spot after this block.
        /// </summary>
        public virtual int AddTemplateData(Worksheet sheet, CMoDeviceDetailReportDto deviceDetails, string timeZoneFormat, string dateFormat)
        {
            int row = 9;
            var titleFont = new Font() { Size = 20, Name = "Calibri", Bold = true };
            sheet["A1"] = new Cell(IL8NHelper._getstring(category, "S2", "Monitored Device Configuration Benchmark and Alignment Status Detail")) { Format = new CellFormat() { Font = titleFont } };

            var titleBoldBigFont = new Font() { Size = 11, Name = "Calibri", Bold = true };
            var titleBoldFormat = new CellFormat() { Font = titleBoldBigFont, Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center } };
            var valueFormat = new CellFormat() { Font = new Font() { Size = 11, Name = "Calibri", Bold = false }, Alignment = new CellAlignment() { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center } };
            sheet["A3"] = new Cell(IL8NHelper._getstring(category, "S3", "Device:")) { Format = titleBoldFormat };
            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S4", "Type:")) { Format = titleBoldFormat };
            sheet["A5"] = new Cell(IL8NHelper._getstring(category, "S5", "Operating System:")) { Format = titleBoldFormat };
            sheet["A6"] = new Cell(IL8NHelper._getstring(category, "S6", "Benchmark:")) { Format = titleBoldFormat };
            sheet["A7"] = new Cell(IL8NHelper._getstring(category, "S7", "Benchmark Level:")) { Format = titleBoldFormat };
            sheet["A9"] = new Cell(IL8NHelper._getstring(category, "S8", "Date:")) { Format = titleBoldFormat };
            sheet["B3"] = new Cell(deviceDetails.DeviceName) { Format = valueFormat };
            sheet["B4"] = new Cell(deviceDetails.DeviceType) { Format = valueFormat };
            sheet["B5"] = new Cell(deviceDetails.DeviceOs) { Format = valueFormat };
            sheet["B6"] = new Cell(deviceDetails.DeviceBenchmark) { Format = valueFormat };
            sheet["B7"] = new Cell(deviceDetails.DeviceBenchmarkLevel) { Format = valueFormat };
            // The current UTC time is converted to the zone whose system id is timeZoneFormat. An
            // unknown id makes FindSystemTimeZoneById throw, and the exception propagates out of
            // GenerateDeviceDetailsReport. The result is formatted as the caller's date pattern
            // followed by 12-hour time and an AM/PM designator.
            sheet["B9"] = new Cell(TimeZoneInfo.ConvertTime(DateTime.UtcNow, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat + " h:mm tt")) { Format = valueFormat };

            return row;
        }

        /// <summary>
        /// Puts the seven column titles two rows below the previous block, leaving one blank row
        /// between them. With the 9 returned by AddTemplateData, the titles land on row 11. The
        /// method returns that row so the data rows can follow it.
        /// </summary>
        public virtual int AddTableHeader(Worksheet sheet, int previousBlockRow)
        {
            int row = previousBlockRow + 2;
            var titleCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.White, Color.FromArgb(68, 114, 196), true);

            sheet[$"A{row}"] = new Cell(IL8NHelper._getstring(category, "S9", "Alignment Status")) { Format = titleCellFormat };
            sheet[$"B{row}"] = new Cell(IL8NHelper._getstring(category, "S10", "Level")) { Format = titleCellFormat };
            sheet[$"C{row}"] = new Cell(IL8NHelper._getstring(category, "S11", "Configuration Source")) { Format = titleCellFormat };
            sheet[$"D{row}"] = new Cell(IL8NHelper._getstring(category, "S12", "Configuration Title")) { Format = titleCellFormat };
            sheet[$"E{row}"] = new Cell(IL8NHelper._getstring(category, "S13", "Benchmark Value")) { Format = titleCellFormat };
            sheet[$"F{row}"] = new Cell(IL8NHelper._getstring(category, "S14", "Current Value")) { Format = titleCellFormat };
            sheet[$"G{row}"] = new Cell(IL8NHelper._getstring(category, "S15", "Exception")) { Format = titleCellFormat };

            return row;
        }

        /// <summary>
        /// Writes one row per scan item in list order, starting on the row after the header (row 12
        /// in the standard layout). An empty list leaves only the header; a null list fails at the
        /// foreach.
        /// </summary>
        public virtual void AddScanDataDetails(Worksheet sheet, int previousBlockRow, List<CMoDeviceScanDetailReportDto> scanData)
        {
            int row = previousBlockRow + 1;

            foreach (var item in scanData)
            {
                var alignment = GetAlignmentName(item.Alignment);
                var generalFormat = GetGeneralFormat(item.Alignment);

                // Columns A, B, C, E and G share the general format. Column D (title) and column F
                // (current value) get their own formats for the same alignment.
                sheet[$"A{row}"] = new Cell(alignment) { Format = generalFormat };
                sheet[$"B{row}"] = new Cell(item.Level) { Format = generalFormat };
                sheet[$"C{row}"] = new Cell(item.ConfigurationSource) { Format = generalFormat };
                sheet[$"D{row}"] = new Cell(item.ConfigurationTitle) { Format = GetTitleFormat(item.Alignment) };
                sheet[$"E{row}"] = new Cell(item.BenchmarkValue) { Format = generalFormat };
                sheet[$"F{row}"] = new Cell(item.CurrentValue) { Format = GetCurrentValueFormat(item.Alignment) };
                sheet[$"G{row}"] = new Cell(item.Exception) { Format = generalFormat };

                row++;
            }
        }

        /// <summary>
        /// Builds all four candidate formats on each call and returns one. An item carrying both
        /// Excepted and Excluded is treated as Excepted, because that flag is tested first. Only
        /// rows with none of the three flags reach the final return, whose first colour (166, 28,
        /// 10) differs from the black used in the general format.
        /// </summary>
        public virtual CellFormat GetCurrentValueFormat(CMoScanAlignment alignment)
        {
            var commonCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.Black, Color.White);
            var excludedMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(166, 28, 10), Color.FromArgb(255, 237, 235));
            var excludedButNotMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.Black, Color.FromArgb(255, 247, 214));
            var excludedCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(189, 178, 188), Color.White);

            if (alignment.HasFlag(CMoScanAlignment.Excepted))
            {
                return excludedButNotMonitoredCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Excluded))
            {
                return excludedCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Aligned))
            {
                return commonCellFormat;
            }

            return excludedMonitoredCellFormat;
        }

        /// <summary>
        /// All four candidates share the first colour (21, 110, 245), so title cells differ only by
        /// the second colour. For that colour, Excluded and Aligned both pass white, leaving
        /// Excepted and the not-aligned fall-through as the only distinct cases.
        /// </summary>
        public virtual CellFormat GetTitleFormat(CMoScanAlignment alignment)
        {
            var commonCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(21, 110, 245), Color.White);
            var excludedMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(21, 110, 245), Color.FromArgb(255, 237, 235));
            var excludedButNotMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(21, 110, 245), Color.FromArgb(255, 247, 214));
            var excludedCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(21, 110, 245), Color.White);

            if (alignment.HasFlag(CMoScanAlignment.Excepted))
            {
                return excludedButNotMonitoredCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Excluded))
            {
                return excludedCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Aligned))
            {
                return commonCellFormat;
            }

            return excludedMonitoredCellFormat;
        }

        /// <summary>
        /// Uses the same second colours as GetCurrentValueFormat. The one difference is the
        /// not-aligned case, which keeps black as the first colour, so only the current value
        /// column stands out in that case.
        /// </summary>
        public virtual CellFormat GetGeneralFormat(CMoScanAlignment alignment)
        {
            var commonCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.Black, Color.White);
            var excludedMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.Black, Color.FromArgb(255, 237, 235));
            var excludedButNotMonitoredCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.Black, Color.FromArgb(255, 247, 214));
            var excludedCellFormat = cellFormatter.BuildBorderlessCellFormat(Color.FromArgb(189, 178, 188), Color.White);

            if (alignment.HasFlag(CMoScanAlignment.Excepted))
            {
                return excludedButNotMonitoredCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Excluded))
            {
                return excludedCellFormat;
            }

            if (alignment.HasFlag(CMoScanAlignment.Aligned))
            {
                return commonCellFormat;
            }

            return excludedMonitoredCellFormat;
        }

        /// <summary>
        /// Uses the same flag precedence as the three format methods, so a row's text label and its
        /// colours always describe the same status. Reordering the checks here without reordering
        /// them there would make the label and the colour disagree.
        /// </summary>
        public virtual string GetAlignmentName(CMoScanAlignment alignment)
        {
            if (alignment.HasFlag(CMoScanAlignment.Excepted))
            {
                return IL8NHelper._getstring(category, "S15", "Exception");
            }

            if (alignment.HasFlag(CMoScanAlignment.Excluded))
            {
                return IL8NHelper._getstring(category, "S16", "Exclusion");
            }

            if (alignment.HasFlag(CMoScanAlignment.Aligned))
            {
                return IL8NHelper._getstring(category, "S17", "Aligned");
            }

            return IL8NHelper._getstring(category, "S18", "Not Aligned");
        }

        /// <summary>
        /// Column indices are 1-based, so array position 0 becomes column 1 (A). Each Column entry
        /// spans a single index, with the first and last set to the same value, so every width
        /// applies to exactly one column.
        /// </summary>
        internal void SetColumnsWidth(Worksheet sheet, params int[] columnWidths)
        {
            for (int i = 0; i < columnWidths.Length; i++)
            {
                var column = new Column(i + 1, i + 1)
                {
                    Width = columnWidths[i],
                };

                sheet.Columns.Add(column);
            }
        }
    }
}
