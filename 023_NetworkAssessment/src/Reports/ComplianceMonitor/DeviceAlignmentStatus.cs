/*
 * Builds a three-sheet Excel workbook that reports how monitored devices line up against selected
 * standards, starting from a JSON snapshot. GenerateDocumentBytes deserializes the snapshot and
 * hands it to GenerateDocument, which fills a configuration sheet, an exceptions sheet and an
 * exclusions sheet in that order, then saves the workbook into a memory stream. Each sheet is
 * built in two passes: a header method writes the title, legend, explanatory text, date and column
 * headers, and a data method then writes one row per device from a fixed start row just below the
 * header row. Every sheet writes the five device columns first and then one column per selected
 * standard, in the order of the standards list, so headers and data stay aligned. All colour and
 * border styling comes from cell formats built once in the constructor and reused for every cell.
 */
using ComplianceMonitor.Core.Dtos;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Font = Independentsoft.Office.Spreadsheet.Font;
using VerticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment;

namespace NetworkAssessment.Reports.ComplianceMonitor
{
    /// <summary>
    /// Instances hold only read-only formats, so one instance can render any number of snapshots;
    /// every sheet layout detail (rows, merged ranges, legend cells) is hard-coded in the methods
    /// below.
    /// </summary>
    public class DeviceAlignmentStatus
    {
        /// <summary>
        /// Category passed with an S-numbered key and English default text in every IL8NHelper
        /// lookup in this class.
        /// </summary>
        private const string category = "Compliance Monitor Devices Excel Export";

        /// <summary>
        /// Shared formats created once in the constructor and assigned by reference to many cells
        /// across all three sheets, so changing one here restyles every cell that uses it.
        /// </summary>
        private readonly CellFormat _formatLeft;
        private readonly CellFormat _formatAlignedDevice;
        private readonly CellFormat _formatNotAlignedDevice;
        /// <summary>
        /// The four standard formats form the colour tiers chosen by GetAlignmentFormat and shown
        /// in the legend: green for aligned, yellow for high, orange for medium and red for low,
        /// N/A or any nonzero count.
        /// </summary>
        private readonly CellFormat _formatAlignedStandard;
        private readonly CellFormat _formatHighStandard;
        private readonly CellFormat _formatMediumStandard;
        private readonly CellFormat _formatNotAlignedStandard;
        private readonly CellFormat _formatHeader;

        public DeviceAlignmentStatus()
        {
            // Header cells get white bold text on a blue fill; all formats use Calibri and the
            // thin light-blue border that BuildCellFormat adds.
            _formatHeader = BuildCellFormat(Color.White, Color.FromArgb(68, 114, 196), true, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Top, HorizontalAlignment.Left, "Calibri");
            _formatAlignedDevice = BuildCellFormat(Color.Black, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            // Device names use red text when GetDeviceCompliance reports the device as not
            // aligned, and black otherwise.
            _formatNotAlignedDevice = BuildCellFormat(Color.Red, Color.White, true, VerticalAlignment.Center, HorizontalAlignment.Left, "Calibri");
            _formatAlignedStandard = BuildCellFormat(Color.FromArgb(0, 97, 0), Color.FromArgb(198, 239, 206), true, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatHighStandard = BuildCellFormat(Color.FromArgb(204, 153, 0), Color.FromArgb(255, 255, 153), true, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatMediumStandard = BuildCellFormat(Color.FromArgb(166, 72, 0), Color.FromArgb(255, 183, 101), true, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
            _formatNotAlignedStandard = BuildCellFormat(Color.FromArgb(156, 0, 6), Color.FromArgb(255, 199, 206), true, VerticalAlignment.Center, HorizontalAlignment.Right, "Calibri");
        }

        /// <summary>
        /// Returns the saved workbook bytes, or an empty array when the JSON is null, cannot be
        /// deserialized, or any exception escapes; failures are logged, never rethrown.
        /// </summary>
        public byte[] GenerateDocumentBytes(string serializedSnapshot, IReportStyle reportStyle)
        {
            using (var outStream = new MemoryStream())
            {
                try
                {
                    // The literal JSON "null" deserializes to a null snapshot without throwing,
                    // which the next check turns into an empty result.
                    CMoSiteDevicesAlignmentStatusSnapshot snapshot = JsonConvert.DeserializeObject<CMoSiteDevicesAlignmentStatusSnapshot>(serializedSnapshot);
                    if (snapshot == null)
                    {
                        ReportLogger.Log(new InvalidOperationException("Failed to deserialize device alignment status snapshot."));
                        return Array.Empty<byte>();
                    }

                    // A null reportStyle throws here and is caught by the general handler below,
                    // giving an empty array.
                    GenerateDocument(snapshot, outStream, reportStyle.DateFormat, reportStyle.TimeZone);

                    // GenerateDocument logs its own exceptions instead of throwing, so this
                    // returns whatever bytes the stream holds after that call.
                    return outStream.ToArray();
                }
                catch (JsonException ex)
                {
                    ReportLogger.Log(ex);

                    return Array.Empty<byte>();
                }
                catch (Exception ex)
                {
                    ReportLogger.Log(ex);

                    return Array.Empty<byte>();
                }
            }
        }

        /// <summary>
        /// Builds the three sheets in a fixed order and saves them into outStream; any exception,
        /// including an unknown time zone id in AddDateHeader, is logged and the workbook is not
        /// saved.
        /// </summary>
        public void GenerateDocument(
            CMoSiteDevicesAlignmentStatusSnapshot snapshot,
            MemoryStream outStream,
            string dateFormat,
            string timeZoneFormat)
        {
            // Save culture to set back at the end
            System.Globalization.CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            // The culture restore sits after the try/catch, so it runs whether or not an exception
            // was logged.
            try
            {
                // Create document
                var document = new Workbook();

                // Add Configuration sheet
                Worksheet sheetConfiguration = new Worksheet(IL8NHelper._getstring(category, "S1", "Device Configuration Status"));
                // The header pass must use the same standards list as the data pass, because both
                // assign standard columns by list position starting at index 6.
                AddHeadersAndTitleConfiguration(sheetConfiguration, dateFormat, timeZoneFormat, snapshot.SelectedStandards, snapshot.SnapshotDate);
                AddDeviceConfigurationStatus(sheetConfiguration, snapshot.Devices, snapshot.SelectedStandards);
                document.Sheets.Add(sheetConfiguration);

                // Add Exceptions sheet
                Worksheet sheetExceptions = new Worksheet(IL8NHelper._getstring(category, "S22", "Monitored Devices Exceptions"));
                AddHeadersAndTitleExceptions(sheetExceptions, dateFormat, timeZoneFormat, snapshot.SelectedStandards, snapshot.SnapshotDate);
                AddDeviceExceptions(sheetExceptions, snapshot.Devices, snapshot.SelectedStandards);
                document.Sheets.Add(sheetExceptions);

                // Add Exclusions sheet
                Worksheet sheetExclusions = new Worksheet(IL8NHelper._getstring(category, "S28", "Monitored Devices Exclusions"));
                AddHeadersAndTitleExclusions(sheetExclusions, dateFormat, timeZoneFormat, snapshot.SelectedStandards, snapshot.SnapshotDate);
                AddDeviceExclusions(sheetExclusions, snapshot.Devices, snapshot.SelectedStandards);
                document.Sheets.Add(sheetExclusions);

                // Only a fully built workbook reaches Save; if any earlier step throws, nothing is
                // written to the stream.
                document.Save(outStream);
            }
            catch (Exception ex)
            {
                ReportLogger.Log(ex);
            }

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Lays out the configuration sheet: title in A1, subtitle in A3, the four-tier legend in
        /// J2:K5, merged text blocks in rows 4, 6, 8, 9 and 11, the date in row 13 and column
        /// headers in row 15, matching the data start row of 16 used by
        /// AddDeviceConfigurationStatus.
        /// </summary>
        public void AddHeadersAndTitleConfiguration(
            Worksheet sheet,
            string dateFormat,
            string timeZoneFormat,
            List<CMoStandardSnapshot> standards,
            DateTime snapshotDate)
        {
            SetupColumnWidths(sheet, standards);

            // Merged ranges let the long wrapped paragraphs span several columns; rows 6, 8 and 9
            // reach column I, and rows 4 and 11 stop at H.
            var mergeTitle = new MergedCell("A4:H4");
            var mergeLegend1 = new MergedCell("A6:I6");
            var mergeLegend2 = new MergedCell("A8:I8");
            var mergeLegend3 = new MergedCell("A9:I9");
            var mergeLegend4 = new MergedCell("A11:H11");
            sheet.MergedCells.Add(mergeTitle);
            sheet.MergedCells.Add(mergeLegend1);
            sheet.MergedCells.Add(mergeLegend2);
            sheet.MergedCells.Add(mergeLegend3);
            sheet.MergedCells.Add(mergeLegend4);

            AddTitleCell(sheet, "A1", IL8NHelper._getstring(category, "S2", "Monitored Device Configuration Alignment Status"), 20);
            AddSubtitleCell(sheet, "A3", IL8NHelper._getstring(category, "S3", "Monitored Device Inventory"));
            AddLegend(sheet);

            // One wrap-text format instance is created and shared by all five paragraph cells.
            CellFormat mergedCellsFormat = CreateWrapTextFormat();
            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S4", "The table below details the computer devices that are being monitored against the selected Benchmarks configurations associated with each device's operating system and the standards referenced below.")) { Format = mergedCellsFormat };
            sheet["A6"] = new Cell(IL8NHelper._getstring(category, "S14", "OS configurations associated with a device that have been assigned an \"exception\" to one or more OS configurations associated with a standard that have been counted as \"Aligned\" with the standard, are denoted with an asterisk (*).")) { Format = mergedCellsFormat };
            sheet["A8"] = new Cell(IL8NHelper._getstring(category, "S15", "OS configurations associated with a device that have been assigned an \"exclusion\" to one or more OS configurations associated the Benchmark used to monitor a device and mapped to a standard, are denoted with an asterisk (**).")) { Format = mergedCellsFormat };
            sheet["A9"] = new Cell(IL8NHelper._getstring(category, "S16", "Exclusions to OS configurations contained within a Benchmark that are mapped to a Standard are removed from the total count of OS configurations related to a specific device monitored with the Benchmark.")) { Format = mergedCellsFormat };
            sheet["A11"] = new Cell(IL8NHelper._getstring(category, "S17", "See the Monitored Devices Exceptions worksheet and the Monitored Devices Exclusions worksheet for the list of devices that has OS configurations that are assigned exceptions or exclusions.")) { Format = mergedCellsFormat };

            AddDateHeader(sheet, "A13", "B13", snapshotDate, dateFormat, timeZoneFormat);
            AddDeviceHeaders(sheet, 15, standards);
        }

        /// <summary>
        /// Lays out the exceptions sheet: title in A1, subtitle in A3, a two-entry legend in J2:K3,
        /// text in A4, date in row 6 and headers in row 8, so data must start at row 9.
        /// </summary>
        public void AddHeadersAndTitleExceptions(
            Worksheet sheet,
            string dateFormat,
            string timeZoneFormat,
            List<CMoStandardSnapshot> standards,
            DateTime snapshotDate)
        {
            SetupColumnWidths(sheet, standards);

            var mergeTitle = new MergedCell("A4:H4");
            sheet.MergedCells.Add(mergeTitle);

            AddTitleCell(sheet, "A1", IL8NHelper._getstring(category, "S23", "Monitored Devices Exceptions Summary"), 20);
            AddSubtitleCell(sheet, "A3", IL8NHelper._getstring(category, "S24", "Monitored Device Inventory Assigned Exceptions"));
            AddSimpleLegend(sheet, "S26", "No Exceptions", "S27", "Exceptions");

            CellFormat headerFormat = CreateWrapTextFormat();

            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S25", "The table below details the computer devices that are being monitored against the selected Benchmarks and Standards where one or more OS configurations have been assigned an exception.")) { Format = headerFormat };
            AddDateHeader(sheet, "A6", "B6", snapshotDate, dateFormat, timeZoneFormat);
            // Each standard header gets the localized suffix appended, so a standard named "X"
            // becomes "X Exceptions".
            AddDeviceHeaders(sheet, 8, standards, IL8NHelper._getstring(category, "S27", "Exceptions"));
        }

        /// <summary>
        /// Mirrors the exceptions header layout with exclusion texts; header row 8 again pairs with
        /// data start row 9 in AddDeviceExclusions.
        /// </summary>
        public void AddHeadersAndTitleExclusions(
            Worksheet sheet,
            string dateFormat,
            string timeZoneFormat,
            List<CMoStandardSnapshot> standards,
            DateTime snapshotDate)
        {
            SetupColumnWidths(sheet, standards);

            var mergeTitle = new MergedCell("A4:H4");
            sheet.MergedCells.Add(mergeTitle);

            AddTitleCell(sheet, "A1", IL8NHelper._getstring(category, "S29", "Monitored Devices Exclusions Summary"), 20);
            AddSubtitleCell(sheet, "A3", IL8NHelper._getstring(category, "S30", "Monitored Device Inventory Assigned Exclusions"));
            AddSimpleLegend(sheet, "S32", "No Exclusions", "S33", "Exclusions");

            CellFormat wrapTextFormat = CreateWrapTextFormat();

            sheet["A4"] = new Cell(IL8NHelper._getstring(category, "S31", "The table below details the computer devices that are being monitored against the selected Benchmarks and Standards where one or more OS configurations have been assigned an exclusion.")) { Format = wrapTextFormat };
            AddDateHeader(sheet, "A6", "B6", snapshotDate, dateFormat, timeZoneFormat);
            AddDeviceHeaders(sheet, 8, standards, IL8NHelper._getstring(category, "S33", "Exclusions"));
        }

        /// <summary>
        /// Writes one row per device starting at row 16, directly under the header row 15, with the
        /// alignment cell for each selected standard in column order.
        /// </summary>
        public void AddDeviceConfigurationStatus(
            Worksheet sheet,
            List<CMoDeviceStatusSnapshot> devices,
            List<CMoStandardSnapshot> standards)
        {
            // This start row is tied to the header row passed to AddDeviceHeaders in
            // AddHeadersAndTitleConfiguration; moving one means moving the other.
            int row = 16;

            foreach (var device in devices)
            {
                AddDeviceBaseInfo(sheet, row, device);

                // Add standard alignment data
                int col = 6;
                foreach (var standard in standards)
                {
                    // Each of the three lists may be null, which the null-conditional turns into a
                    // null match; with duplicate StandardId entries only the first is used.
                    var alignment = device.StandardsAlignment?.FirstOrDefault(sa => sa.StandardId == standard.Id);
                    var exceptionCount = device.ExceptionsCountPerStandard?.FirstOrDefault(ex => ex.StandardId == standard.Id);
                    var exclusionCount = device.ExclusionsCountPerStandard?.FirstOrDefault(ex => ex.StandardId == standard.Id);

                    if (alignment != null)
                    {
                        // Colour is chosen from the rule ratio alone; the asterisk suffix does not
                        // change it.
                        var cellFormat = GetAlignmentFormat(alignment.AlignedRules, alignment.TotalRules);
                        var suffix = string.Empty;
                        // One asterisk marks exceptions and two mark exclusions, so a device with
                        // both gets three: 8 aligned of 10 rules, 2 exceptions and 1 exclusion
                        // gives "8 / 10***", coloured medium because 80% is not above 80.
                        if (exceptionCount != null && exceptionCount.ExceptedExcludedCount > 0)
                        {
                            suffix += "*";
                        }
                        if (exclusionCount != null && exclusionCount.ExceptedExcludedCount > 0)
                        {
                            suffix += "**";
                        }
                        sheet[col++, row] = new Cell($"{alignment.AlignedRules} / {alignment.TotalRules}{suffix}") { Format = cellFormat };
                    }
                    else
                    {
                        // A standard with no alignment entry for this device is shown as N/A in
                        // the red low-tier format.
                        sheet[col++, row] = new Cell("N/A") { Format = _formatNotAlignedStandard };
                    }
                }

                row++;
            }
        }

        /// <summary>
        /// Exceptions data begins at row 9, one below the header row 8 written by
        /// AddHeadersAndTitleExceptions.
        /// </summary>
        public void AddDeviceExceptions(
            Worksheet sheet,
            List<CMoDeviceStatusSnapshot> devices,
            List<CMoStandardSnapshot> standards)
        {
            AddDeviceCountData(sheet, devices, standards, 9, d => d.ExceptionsCountPerStandard);
        }

        public void AddDeviceExclusions(
            Worksheet sheet,
            List<CMoDeviceStatusSnapshot> devices,
            List<CMoStandardSnapshot> standards)
        {
            AddDeviceCountData(sheet, devices, standards, 9, d => d.ExclusionsCountPerStandard);
        }

        /// <summary>
        /// Shared body for the exceptions and exclusions sheets; dataSelector chooses which
        /// per-standard count list to read, and each cell holds the count as a number rather than
        /// text.
        /// </summary>
        private void AddDeviceCountData(
            Worksheet sheet,
            List<CMoDeviceStatusSnapshot> devices,
            List<CMoStandardSnapshot> standards,
            int startRow,
            Func<CMoDeviceStatusSnapshot, List<StandardsExceptionExclusionCount>> dataSelector)
        {
            int row = startRow;

            foreach (var device in devices)
            {
                AddDeviceBaseInfo(sheet, row, device);

                int col = 6;
                foreach (var standard in standards)
                {
                    // The selector result may be null; the first entry with a matching StandardId
                    // wins.
                    var exceptionCount = dataSelector(device)?.FirstOrDefault(ex => ex.StandardId == standard.Id);
                    if (exceptionCount != null)
                    {
                        // Any count above zero is shown yellow and a count of zero green, so a
                        // device with 3 exceptions for a standard shows 3 on yellow; a negative
                        // count would also be green.
                        sheet[col++, row] = new Cell(exceptionCount.ExceptedExcludedCount)
                        {
                            Format = (exceptionCount.ExceptedExcludedCount > 0) ? _formatHighStandard : _formatAlignedStandard
                        };
                    }
                    else
                    {
                        // No entry for this standard gives N/A in red, the same as on the
                        // configuration sheet.
                        sheet[col++, row] = new Cell("N/A") { Format = _formatNotAlignedStandard };
                    }
                }

                row++;
            }
        }

        /// <summary>
        /// Fills columns A to E for one device row; the name colour reflects overall compliance
        /// across all of the device's alignment entries, not only the selected standards.
        /// </summary>
        private void AddDeviceBaseInfo(Worksheet sheet, int row, CMoDeviceStatusSnapshot device)
        {
            sheet["A" + row.ToString()] = new Cell(device.Name) { Format = GetDeviceCompliance(device) ? _formatAlignedDevice : _formatNotAlignedDevice };
            sheet["B" + row.ToString()] = new Cell(device.IpAddresses) { Format = _formatLeft };
            sheet["C" + row.ToString()] = new Cell(device.OS) { Format = _formatLeft };
            sheet["D" + row.ToString()] = new Cell(device.BenchmarkName) { Format = _formatLeft };
            // The localized "Level " prefix is joined to the level number, giving text such as
            // "Level 1".
            sheet["E" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S11", "Level ") + device.BenchmarkLevel.ToString()) { Format = _formatLeft };
        }

        /// <summary>
        /// Sets widths for the five device columns (30 for the name, 20 for the rest), 20 for each
        /// standard column, and pads with width-20 columns up to index 11 so the legend in columns
        /// J and K is sized even when few standards are selected.
        /// </summary>
        private void SetupColumnWidths(Worksheet sheet, List<CMoStandardSnapshot> standards)
        {
            List<int> columns = new List<int> { 1, 2, 3, 4, 5 };
            List<int> widths = new List<int> { 30, 20, 20, 20, 20 };

            // With 2 standards, columns 6 and 7 are added, col ends at 8, and the loop adds 8 to
            // 11; with 7 or more standards col passes 11 and nothing is padded.
            int col = 6;
            foreach (var standard in standards)
            {
                columns.Add(col++);
                widths.Add(20);
            }

            // fill the rest
            if (col <= 11)
            {
                for (int i = col; i <= 11; i++)
                {
                    columns.Add(i);
                    widths.Add(20);
                }
            }

            SetColumnWidths(ref sheet, columns.ToArray(), widths.ToArray());
        }

        /// <summary>
        /// Each call builds a fresh format with only a bold Calibri font of the given size, so
        /// titles have no fill or border.
        /// </summary>
        private void AddTitleCell(Worksheet sheet, string cellAddress, string text, int fontSize)
        {
            var titleFormat = new Font();
            titleFormat.Size = fontSize;
            titleFormat.Name = "Calibri";
            titleFormat.Bold = true;
            sheet[cellAddress] = new Cell(text);
            sheet[cellAddress].Format = new CellFormat();
            sheet[cellAddress].Format.Font = titleFormat;
        }

        /// <summary>
        /// Same as AddTitleCell but fixed at 12 pt bold.
        /// </summary>
        private void AddSubtitleCell(Worksheet sheet, string cellAddress, string text)
        {
            var subtitleFormat = new Font();
            subtitleFormat.Size = 12;
            subtitleFormat.Name = "Calibri";
            subtitleFormat.Bold = true;
            sheet[cellAddress] = new Cell(text);
            sheet[cellAddress].Format = new CellFormat();
            sheet[cellAddress].Format.Font = subtitleFormat;
        }

        /// <summary>
        /// Legend cells in column K are empty cells carrying the tier formats, so the swatch
        /// colours are the exact formats GetAlignmentFormat assigns; the label percentages must be
        /// kept in step with that method's thresholds.
        /// </summary>
        private void AddLegend(Worksheet sheet)
        {
            sheet["J2"] = new Cell(IL8NHelper._getstring(category, "S18", "Aligned (100%)")) { Format = _formatLeft };
            sheet["K2"] = new Cell() { Format = _formatAlignedStandard };

            sheet["J3"] = new Cell(IL8NHelper._getstring(category, "S19", "High (> 80%)")) { Format = _formatLeft };
            sheet["K3"] = new Cell() { Format = _formatHighStandard };

            sheet["J4"] = new Cell(IL8NHelper._getstring(category, "S20", "Medium (30-80%)")) { Format = _formatLeft };
            sheet["K4"] = new Cell() { Format = _formatMediumStandard };

            sheet["J5"] = new Cell(IL8NHelper._getstring(category, "S21", "Low (< 30%)")) { Format = _formatLeft };
            sheet["K5"] = new Cell() { Format = _formatNotAlignedStandard };
        }

        /// <summary>
        /// Two-entry legend for the count sheets: green for zero and yellow for a nonzero count,
        /// matching the formats chosen in AddDeviceCountData.
        /// </summary>
        private void AddSimpleLegend(Worksheet sheet, string key1, string text1, string key2, string text2)
        {
            sheet["J2"] = new Cell(IL8NHelper._getstring(category, key1, text1)) { Format = _formatLeft };
            sheet["K2"] = new Cell() { Format = _formatAlignedStandard };

            sheet["J3"] = new Cell(IL8NHelper._getstring(category, key2, text2)) { Format = _formatLeft };
            sheet["K3"] = new Cell() { Format = _formatHighStandard };
        }

        /// <summary>
        /// Returns a new 10 pt, top-aligned, wrapping format on each call for the merged paragraph
        /// cells; it has no border or fill.
        /// </summary>
        private CellFormat CreateWrapTextFormat()
        {
            var font = new Font
            {
                Size = 10.0,
                Name = "Calibri"
            };

            var alignment = new CellAlignment
            {
                VerticalAlignment = VerticalAlignment.Top,
                WrapText = true
            };

            return new CellFormat
            {
                Font = font,
                Alignment = alignment
            };
        }

        /// <summary>
        /// Writes a bold localized label in labelCell and the snapshot date, shifted into the named
        /// time zone, as text in valueCell.
        /// </summary>
        private void AddDateHeader(Worksheet sheet, string labelCell, string valueCell, DateTime snapshotDate, string dateFormat, string timeZoneFormat)
        {
            var titleFormat = new Font();
            titleFormat.Size = 12;
            titleFormat.Name = "Calibri";
            titleFormat.Bold = true;

            sheet[labelCell] = new Cell(IL8NHelper._getstring(category, "S5", "Date:"));
            sheet[labelCell].Format = new CellFormat();
            sheet[labelCell].Format.Font = titleFormat;

            // FindSystemTimeZoneById throws for an unknown id, and ConvertTime takes the source
            // zone from the DateTime's Kind; the result is formatted with dateFormat under the
            // thread's current culture.
            sheet[valueCell] = new Cell(TimeZoneInfo.ConvertTime(snapshotDate, TimeZoneInfo.FindSystemTimeZoneById(timeZoneFormat)).ToString(dateFormat));
        }

        /// <summary>
        /// Writes the five fixed header cells and one header per standard from index 6, in the same
        /// list order the data methods use, so each header sits above its data column.
        /// </summary>
        private void AddDeviceHeaders(Worksheet sheet, int row, List<CMoStandardSnapshot> standards, string suffix = null)
        {
            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S6", "Device Name")) { Format = _formatHeader };
            sheet["B" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S7", "IP Address(es)")) { Format = _formatHeader };
            sheet["C" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S8", "Operating System")) { Format = _formatHeader };
            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S9", "Benchmark")) { Format = _formatHeader };
            sheet["E" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S10", "Benchmark Profile Level")) { Format = _formatHeader };

            int col = 6;
            foreach (var standard in standards)
            {
                string standardHeaderText = suffix != null ? $"{standard.Name} {suffix}" : standard.Name;
                sheet[col++, row] = new Cell(standardHeaderText) { Format = _formatHeader };
            }
        }

        /// <summary>
        /// A device counts as compliant only if it has at least one alignment entry and every entry
        /// with rules is fully aligned; entries with zero total rules are skipped, so a device
        /// whose entries all have zero rules is compliant.
        /// </summary>
        private bool GetDeviceCompliance(CMoDeviceStatusSnapshot device)
        {
            if (device.StandardsAlignment == null || device.StandardsAlignment.Count == 0)
                return false;

            foreach (var standard in device.StandardsAlignment)
            {
                if (standard.TotalRules > 0 && standard.AlignedRules < standard.TotalRules)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a rule ratio to a tier: 10/10 is aligned, 9/10 (90%) high, 8/10 (80%) medium
        /// because the high test is strictly above 80, 3/10 (30%) medium, and 2/10 low; zero total
        /// rules returns low without dividing.
        /// </summary>
        private CellFormat GetAlignmentFormat(int alignedRules, int totalRules)
        {
            if (totalRules == 0) return _formatNotAlignedStandard;

            var percentage = (double)alignedRules / totalRules * 100.0;

            // Aligned counts above the total give more than 100% and also land in the aligned
            // tier.
            if (percentage >= 100.0) return _formatAlignedStandard;
            if (percentage > 80.0) return _formatHighStandard;
            if (percentage >= 30.0) return _formatMediumStandard;

            return _formatNotAlignedStandard;
        }

        /// <summary>
        /// Builds a bordered, wrapping format with a solid fill; in a spreadsheet solid pattern
        /// fill, the pattern's foreground colour is the visible cell colour, which is why
        /// backgroundColor is stored there.
        /// </summary>
        private CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            var patternFill = new PatternFill();
            patternFill.Type = PatternType.Solid;
            patternFill.ForegroundColor = new ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            var fill = new Fill();
            fill.Pattern = patternFill;

            var font = new Font();
            // The font colour is held in a DataBarColor object whose Color property carries the
            // text colour.
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;

            var format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            var cellBorder = new Border();
            cellBorder.Color = new BorderColor(ColorTranslator.FromHtml("#8EA9DB"));
            // The last assignment wins, so the border style is Thin.
            cellBorder.Style = BorderStyle.None;
            cellBorder.Style = BorderStyle.Thin;

            // The same Border object is shared by all four sides, so every side gets the same
            // colour and style.
            format.Border = new CellBorder();
            format.Border.Bottom = cellBorder;
            format.Border.Left = cellBorder;
            format.Border.Right = cellBorder;
            format.Border.Top = cellBorder;
            format.ApplyBorder = true;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;

            return format;
        }

        /// <summary>
        /// Walks the two arrays as parallel lists, so width[i] applies to column[i]; width must be
        /// at least as long as column.
        /// </summary>
        private void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++)
            {
                SetColumnWidth(ref sheet, column[i], width[i]);
            }
        }

        /// <summary>
        /// Adds a column definition covering a single column, since FirstColumn and LastColumn are
        /// the same index.
        /// </summary>
        private void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            var column1 = new Column();
            column1.FirstColumn = column;
            column1.LastColumn = column;
            column1.Width = width;
            sheet.Columns.Add(column1);
        }
    }
}
