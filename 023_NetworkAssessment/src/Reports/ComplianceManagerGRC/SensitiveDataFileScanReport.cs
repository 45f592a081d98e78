// Ignore Spelling: Xlsx

using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util.Excel;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using static NetworkAssessment.Reports.Util.OfficeExcelAPIUtil;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Builds an Excel workbook that lists files found to hold sensitive data, drawn from two
    /// optional sources: per-computer assessment findings and a DWP scan data set.
    /// GenerateAssessmentDocumentBytes first resets the shared fields (workbook, formats, table ID
    /// counter). Then, for each source that is not null, it gathers rows, writes a seven-row
    /// preamble that ends with the column header on row 7, writes the data rows and wraps them in
    /// an Excel table. It then applies the page layout and hands the workbook to the page chunk
    /// manager. A sheet that would pass 262144 rows is closed and saved as its own chunk, the
    /// workbook is cleared, and writing continues on a new, uniquely named sheet. Any exception is
    /// logged and not rethrown.
    /// </summary>
    public class SensitiveDataFileScanReport
    {
        /// <summary>
        /// Used as the category argument of every IL8NHelper._getstring lookup in this class,
        /// together with a key such as "S1" and an English text.
        /// </summary>
        public const string CATEGORY = "Sensitive Data File Scan";

        /// <summary>
        /// Assessment source; when null, the network sheets are skipped entirely.
        /// </summary>
        internal AssessmentData Ad;
        /// <summary>
        /// DWP source; when null, the DWP sheets are skipped entirely.
        /// </summary>
        internal DWPScanData Dwp;
        internal IReportStyle ReportStyle;
        /// <summary>
        /// Receives each finished workbook through SaveChunk, which can happen more than once per
        /// report when sheets overflow.
        /// </summary>
        internal PageChunkManager Pcm;

        /// <summary>
        /// Starts at 1 in Initialize and is incremented after each table is built. Network and DWP
        /// tables therefore get distinct IDs across the whole report, including after the workbook
        /// is cleared between chunks.
        /// </summary>
        internal int TableId;
        /// <summary>
        /// Derived from the report style once and applied to every new worksheet.
        /// </summary>
        internal PaperSize WorkbookSize;
        internal StandardExcelFormats Formats;
        /// <summary>
        /// Holds only the sheets of the current chunk, because it is cleared after each
        /// intermediate SaveChunk.
        /// </summary>
        internal Workbook Book;

        /// <summary>
        /// Every other member reads these fields, so this must run first; it also gives a reused
        /// instance a fresh workbook and a table ID counter back at 1.
        /// </summary>
        internal void Initialize(IReportStyle reportStyle, AssessmentData ad, DWPScanData dwpData, PageChunkManager pcm)
        {
            Ad = ad;
            Dwp = dwpData;
            ReportStyle = reportStyle;
            Pcm = pcm;
            TableId = 1;
            WorkbookSize = GetPageSizeForStyle(ReportStyle);
            Formats = new StandardExcelFormats();
            Book = new Workbook();
        }

        /// <summary>
        /// Returns nothing; the caller receives the output only through the workbooks passed to
        /// Pcm.SaveChunk.
        /// </summary>
        public void GenerateAssessmentDocumentBytes(
            IReportStyle reportStyle,
            AssessmentData ad,
            DWPScanData dwpData,
            PageChunkManager pcm)
        {
            // A failure anywhere is logged and swallowed, so the caller gets no signal; chunks
            // already handed to Pcm before the failure are not undone here.
            try
            {
                Initialize(reportStyle, ad, dwpData, pcm);

                // Generate the network scan worksheets
                if (Ad != null)
                {
                    // Comes back as a fully built list that is already sorted and capped at 25
                    // rows per computer and file.
                    var networkRows = GetNetworkRows();
                    AddNetworkWorksheets(networkRows);
                }

                // Generate the obvenia workplace scan worksheets
                if (Dwp != null)
                {
                    // GetDwpRows is an iterator, so the DWP data is only read while the rows are
                    // being written to the sheets.
                    var dwpRows = GetDwpRows();
                    AddDwpWorksheets(dwpRows);
                }

                // Set the landscape, number of pages to fit on a single page
                OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref Book, true);

                // Save the worksheet
                Pcm.SaveChunk(Book);
            }
            catch (Exception ex)
            {
                // Last step of the catch; nothing is rethrown, so the method simply ends.
                ReportLogger.Log(ex);
            }
        }

        /// <summary>
        /// Matches "server" in the lower-cased OS text, so "Windows Server Standard" gives Server
        /// and "Windows 10 Pro" gives Workstation; a null or empty value gives "-".
        /// </summary>
        internal string GetDeviceTypeString(string os)
        {
            if (string.IsNullOrEmpty(os))
                return "-";

            return os.ToLower().Contains("server") ? IL8NHelper._getstring(CATEGORY, "S10", "Server") : IL8NHelper._getstring(CATEGORY, "S11", "Workstation");
        }

        // These worksheets are generated for the network scan portion of the SDFSR
        internal void AddNetworkWorksheets(IEnumerable<TableRow> networkRows)
        {
            // A 1-based sheet row index, passed by ref to the helpers, each of which advances it.
            var row = 1;
            // Stays empty until a sheet overflows, and is local to this method, so network sheet
            // names are kept unique only among themselves.
            List<string> addedSheetNames = new List<string>();
            var sheetNameBeforeTruncation = IL8NHelper._getstring(CATEGORY, "S1", "Sensitive Data File Scan Report");
            // Limited to 31 characters, the Excel sheet-name limit.
            var uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
            // On return, row is 8: the title is on 1, the subtitle on 4, the text on 5 and the
            // header on 7.
            var sheet = GetNewNetworkWorksheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
            // Stays 0 only when networkRows is empty; the loop sets it to row - 1 before writing
            // each item, so a single item leaves it at 7.
            var rowsWritten = 0;
            OutputNetworkWorksheetContentRows(ref sheet, networkRows, sheetNameBeforeTruncation, ref row, ref rowsWritten, ref uniqueTruncatedSheetName, addedSheetNames);
            // Prevents a table that covers only the header row when there is no data.
            if (rowsWritten > 0)
            {
                SetTableNetworkWorksheet(sheet, uniqueTruncatedSheetName, ref row);
            }
            // The last or only sheet is added even when empty, so the section always yields a
            // sheet with its title and header.
            Book.Sheets.Add(sheet);
        }

        /// <summary>
        /// All position state is passed by ref so that, after a split, the caller sees the new
        /// sheet, its name and its row and can finish the table on it.
        /// </summary>
        internal void OutputNetworkWorksheetContentRows(ref Worksheet sheet, IEnumerable<TableRow> networkRows, string sheetNameBeforeTruncation, ref int row, ref int rowsWritten, ref string uniqueTruncatedSheetName, List<string> addedSheetNames)
        {
            // Output rows
            foreach (var item in networkRows)
            {
                // Counts every used row, including the seven preamble rows, not just data rows.
                rowsWritten = row - 1;
                // The split happens when the row about to be written would be 262145. Each sheet
                // therefore ends at row 262144, which holds 262137 data rows below the preamble.
                if ((rowsWritten + 1) > 262144) // Because of the 1-based index, the last row index is the same as the max number of rows. Don't exceed that.
                {
                    // At this point row - 1 is 262144, so the table covers A7:F262144 before the
                    // sheet leaves the workbook.
                    SetTableNetworkWorksheet(sheet, uniqueTruncatedSheetName, ref row);

                    // Start a new sheet to ensure memory and performance stay within accepted limits
                    // Avoids "System.NullReferenceException: Object reference not set to an instance of an object." error
                    // Also Avoid excel data reference errors by moving past a row count (less than) 1048575.
                    Book.Sheets.Add(sheet);

                    // Set the landscape, number of pages to fit on a single page
                    OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref Book, true);

                    // Save the worksheet
                    Pcm.SaveChunk(Book);

                    // Clear the Book of all data. Another page chunk has been deemed necessary. Must make a new page chunk
                    Book.Sheets.Clear();
                    // The finished sheet's name is recorded only now, so the next lookup returns a
                    // different name.
                    addedSheetNames.Add(uniqueTruncatedSheetName);
                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);

                    // Increment the Worksheet and restart the row index value to 1.
                    row = 1;
                    rowsWritten = 0;
                    // This leaves row at 8 again, and the current item is then written on the new
                    // sheet, so no item is lost at the split.
                    sheet = GetNewNetworkWorksheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
                }

                // Odd rows get RowFormat and even rows AltRowFormat, so the first data row, 8, is
                // always in the alternate format, on every sheet.
                CellFormat format = Formats.AltRowFormat;
                if (row % 2 == 1)
                    format = Formats.RowFormat;

                // Every row needs a non-null Device; otherwise the report ends through the catch
                // in GenerateAssessmentDocumentBytes.
                sheet["A" + row.ToString()] = new Cell(item.Device.Name);
                sheet["A" + row.ToString()].Format = format;

                // The device type is worked out from the OS text, not stored on the row.
                sheet["B" + row.ToString()] = new Cell(GetDeviceTypeString(item.Device.osBestValue));
                sheet["B" + row.ToString()].Format = format;

                sheet["C" + row.ToString()] = new Cell(item.Device.IpAddresses);
                sheet["C" + row.ToString()].Format = format;

                sheet["D" + row.ToString()] = new Cell(item.File);
                sheet["D" + row.ToString()].Format = format;

                sheet["E" + row.ToString()] = new Cell(item.DataType);
                sheet["E" + row.ToString()].Format = format;

                sheet["F" + row.ToString()] = new Cell(item.Data);
                sheet["F" + row.ToString()].Format = format;

                row += 1;
            }
        }

        /// <summary>
        /// Expects row to be 1 on entry, because SetTableNetworkWorksheet assumes the header is on
        /// row 7; it leaves row at 8.
        /// </summary>
        internal Worksheet GetNewNetworkWorksheetWithTitleNameText(string uniqueTruncatedSheetName, ref int row)
        {
            var sheet = new Worksheet();
            sheet.PageSetupSettings.PaperSize = WorkbookSize;
            sheet.Name = uniqueTruncatedSheetName;

            // The title is the first domain's name, or an empty string when there are no domains.
            var titleDomain = Ad.GetDomains().FirstOrDefault()?.Name ?? "";
            sheet["A" + row.ToString()] = new Cell(titleDomain);
            sheet["A" + row.ToString()].Format = Formats.TitleFormat;
            // Leaves rows 2 and 3 blank, so the subtitle lands on row 4.
            row += 3;

            // Subtitle
            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S2", "Files Identified as Containing Sensitive Data"));
            sheet["A" + row.ToString()].Format = Formats.SubtitleFormat;
            row += 1;

            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S3", "The following systems were scanned using a deep scan that detected Sensitive Data"));
            sheet["A" + row.ToString()].Format = Formats.TextFormat;
            // Leaves row 6 blank, which puts the header on row 7.
            row += 2;

            // Table Header
            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S4", "Device Name"));
            sheet["A" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["B" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S5", "Device Type"));
            sheet["B" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["C" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S6", "Device IP Address(es)"));
            sheet["C" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S7", "File Path"));
            sheet["D" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["E" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S8", "Type"));
            sheet["E" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S9", "Sensitive Data"));
            sheet["F" + row.ToString()].Format = Formats.HeaderFormat;

            row += 1;

            // Set Column Widths
            XlsxFormatHelper.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6 }, new int[] { 30, 20, 40, 70, 20, 70 });
            return sheet;
        }

        /// <summary>
        /// The row argument must be one past the last data row: with data on rows 8 to 20, row is
        /// 21 and the reference is "A7:F20".
        /// </summary>
        internal void SetTableNetworkWorksheet(Worksheet sheet, string uniqueTruncatedSheetName, ref int row)
        {
            // Excel table names cannot contain spaces, so "Sensitive Data File Scan Report"
            // becomes "SensitiveDataFileScanReport"; hyphens are stripped as well.
            var displayName = uniqueTruncatedSheetName.Replace(" ", "");
            displayName = displayName.Replace("-", "");

            var dataTable = new Table
            {
                ID = TableId,
                Name = uniqueTruncatedSheetName,
                DisplayName = displayName,
                Reference = $"A7:F{row - 1}",
                AutoFilter = new AutoFilter($"A7:F{row - 1}")
            };

            // Incremented only after the current table has taken its ID.
            TableId++;
            var table_column_DeviceName = new TableColumn(1, IL8NHelper._getstring(CATEGORY, "S4", "Device Name"));
            var table_column_DeviceType = new TableColumn(2, IL8NHelper._getstring(CATEGORY, "S5", "Device Type"));
            var table_column_DeviceIPs = new TableColumn(3, IL8NHelper._getstring(CATEGORY, "S6", "Device IP Address(es)"));
            var table_column_FilePath = new TableColumn(4, IL8NHelper._getstring(CATEGORY, "S7", "File Path"));
            var table_column_Type = new TableColumn(5, IL8NHelper._getstring(CATEGORY, "S8", "Type"));
            var table_column_Data = new TableColumn(6, IL8NHelper._getstring(CATEGORY, "S9", "Sensitive Data"));

            dataTable.Columns.Add(table_column_DeviceName);
            dataTable.Columns.Add(table_column_DeviceType);
            dataTable.Columns.Add(table_column_DeviceIPs);
            dataTable.Columns.Add(table_column_FilePath);
            dataTable.Columns.Add(table_column_Type);
            dataTable.Columns.Add(table_column_Data);

            sheet.Tables.Add(dataTable);
        }

        /// <summary>
        /// Each finding of the four lookups becomes one row. HIPAA rows get the fixed label "ePHI"
        /// and their de-duplicated triggers; GDPR rows use the trigger term as the type and the
        /// personal data as the data; PCI rows use the card type and number; PII rows use the PII
        /// type and value.
        /// </summary>
        internal IEnumerable<TableRow> GetNetworkRows()
        {
            var allComputerFindings = new List<TableRow>();
            foreach (var computerId in Ad.GetComputers("id > 0").Values)
            {
                // Loaded once per computer and shared by all of its rows, so grouping by Device
                // keeps one computer's rows together whether or not Computer overrides equality.
                Computer computer = Ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                // Hipaa
                allComputerFindings.AddRange(Ad.GetHipaaDeepItemsForComputer(computerId).Select(item => new TableRow()
                {
                    Device = computer,
                    File = item.Filename,
                    DataType = "ePHI",
                    Data = GetUniqueHipaaTriggers(item)
                }));

                // Gdpr
                allComputerFindings.AddRange(Ad.GetGdprDataItemsForComputer(computerId).Select(item => new TableRow()
                {
                    Device = computer,
                    File = item.FilePath,
                    DataType = item.TriggerTerm,
                    Data = item.PersonalData,
                }));

                // PCI
                allComputerFindings.AddRange(Ad.GetPanDataItemsForComputer(computerId).Select(item => new TableRow()
                {
                    Device = computer,
                    File = item.FileName,
                    DataType = item.CardType,
                    Data = item.CardNumber
                }));

                // PII
                allComputerFindings.AddRange(Ad.GetPiiFilesItemsForComputer(computerId).Select(item => new TableRow()
                {
                    Device = computer,
                    File = item.FileName,
                    DataType = item.PiiType,
                    Data = item.Pii,
                }));
            }

            // comment out below to see uncapped 25 display caps
            SortAndTruncateTableRows25EntriesPerComputerAlterLastEntryFileString(ref allComputerFindings);

            // Returns the list built by the sort-and-cap step, which replaced the reference
            // through its ref parameter.
            return allComputerFindings;
        }

        /// <summary>
        /// OrderBy on Device uses the default comparer, so Computer must be comparable. Because
        /// OrderBy is stable and GroupBy keeps the order of its elements, the 25 rows kept for a
        /// file are the first in the order the rows were added (HIPAA, GDPR, PCI, PII). For
        /// example, 30 findings in one file keep 25 rows, and the 25th row's File becomes the path
        /// followed by the notice.
        /// </summary>
        internal static void SortAndTruncateTableRows25EntriesPerComputerAlterLastEntryFileString(ref List<TableRow> rows)
        {
            // Order by computer then by File
            rows = rows
                  .OrderBy(r => r.Device)
                  .ThenBy(r => r.File)
                  .ToList();

            // To each item inside of TableRows for each Computer Device, limit display entries to 25 each file, if the
            // display entries hit a cap of 25, alter the last (25th) entry to say so in the sensitive data column
            // eg: "c:\\users\\our_user_1\\desktop\\user_1_top_secret_i_stole_from_from.txt": {
            //        "SSN": [
            //            "423-42-4242"
            //        ],
            //        "... Truncated findings to 25 instances."
            //    ],
            // Must be operating on existing list and changing references if list must be altered for new values
            var updatedRowsList = rows
                .GroupBy(row => new { Computer = row.Device, File = row.File })
                .SelectMany(g =>
                {
                    // Each group is one computer and one file path, so the cap applies per file,
                    // not per computer.
                    var totalRows = g.Count();
                    var filteredRows = g.ToList();
                    if (totalRows > 25)
                    {
                        filteredRows = g.Take(25).ToList();
                        if (filteredRows.Count == 25)
                        {
                            // The notice goes on the File text, so it appears in the file path
                            // column, not the data column; the grouping is already done, so the
                            // change does not regroup rows.
                            filteredRows[24].File += IL8NHelper._getstring(CATEGORY, "S12", "... Truncated findings to 25 instances.");
                        }
                    }
                    return filteredRows;
                })
                .ToList();
            // Assigning the new list through ref is what lets the caller see the capped rows.
            rows = updatedRowsList;
        }

        /// <summary>
        /// Splits on commas without trimming and removes exact, case-sensitive duplicates, keeping
        /// the order in which each first appears: "SWIFT,SWIFT,IBAN" becomes "SWIFT,IBAN". With
        /// more than 25 distinct triggers, the first 25 are kept and the notice is appended
        /// straight after the last one, with no comma.
        /// </summary>
        internal string GetUniqueHipaaTriggers(HipaaDeepDataItem hipaaItem)
        {
            // Because the wild cards triggers often are adjacent to each other ("SWIFT,SWIFT,SWIFT"), distinct the items before joining
            List<string> distinctTriggers = hipaaItem.MatchingTriggers.Split(',').Distinct().ToList();
            if (distinctTriggers.Count > 25)
            {
                string triggersString = string.Join(",", distinctTriggers.Take(25));
                triggersString += IL8NHelper._getstring(CATEGORY, "S12", "... Truncated findings to 25 instances.");
                return triggersString;
            }
            else
                return string.Join(",", distinctTriggers);
        }

        // These worksheets are generated for the obvenia workplace scan portion of the SDFSR
        internal void AddDwpWorksheets(IEnumerable<DwpTableRow> dwpRows)
        {
            var row = 1;
            // A separate list from the network section, so DWP sheet names are checked only
            // against other DWP sheets.
            List<string> addedSheetNames = new List<string>();
            // Same pattern as AddNetworkWorksheets, but with its own sheet name key and seven
            // columns.
            var sheetNameBeforeTruncation = IL8NHelper._getstring(CATEGORY, "S13", "DWP PII File Scan Report");
            var uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
            // On return, row is 8, with the header on row 7.
            var sheet = GetNewDwpWorksheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
            var rowsWritten = 0;
            OutputDwpWorksheetContentRows(ref sheet, dwpRows, sheetNameBeforeTruncation, ref row, ref rowsWritten, ref uniqueTruncatedSheetName, 
                addedSheetNames);
            // Stays 0 only when there are no DWP rows, so no empty table is made.
            if (rowsWritten > 0)
            {
                SetTableDwpWorksheet(sheet, uniqueTruncatedSheetName, ref row);
            }
            // Added even without data, so this section always produces a sheet.
            Book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Same flow as OutputNetworkWorksheetContentRows, but writes columns A to G; the DWP
        /// source is read here as the lazy rows are enumerated.
        /// </summary>
        internal void OutputDwpWorksheetContentRows(ref Worksheet sheet, IEnumerable<DwpTableRow> dwpRows, string sheetNameBeforeTruncation, ref int row, ref int rowsWritten, ref string uniqueTruncatedSheetName, List<string> addedSheetNames)
        {
            // Output rows
            foreach (var item in dwpRows)
            {
                rowsWritten = row - 1;
                if ((rowsWritten + 1) > 262144) // Because of the 1-based index, the last row index is the same as the max number of rows. Don't exceed that.
                {
                    // Here row - 1 is 262144, so the table covers A7:G262144.
                    SetTableDwpWorksheet(sheet, uniqueTruncatedSheetName, ref row);
    
                    // Start a new sheet to ensure memory and performance stay within accepted limits
                    // Avoids "System.NullReferenceException: Object reference not set to an instance of an object." error
                    // Also Avoid excel data reference errors by moving past a row count (less than) 1048575.
                    Book.Sheets.Add(sheet);
    
                    // Set the landscape, number of pages to fit on a single page
                    OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref Book, true);
    
                    // Save the worksheet
                    Pcm.SaveChunk(Book);
    
                    // Clear the Book of all data. Another page chunk has been deemed necessary. Must make a new page chunk
                    Book.Sheets.Clear();
                    // The name is recorded only after the sheet is done, so the next generated
                    // name differs.
                    addedSheetNames.Add(uniqueTruncatedSheetName);
                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(addedSheetNames, sheetNameBeforeTruncation, 31);
    
                    // Increment the Worksheet and restart the row index value to 1.
                    row = 1;
                    rowsWritten = 0;
                    // Resets row to 8; the current item then goes on the new sheet.
                    sheet = GetNewDwpWorksheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
                }

                // The same odd/even banding as the network rows, starting with AltRowFormat on row
                // 8.
                CellFormat format = Formats.AltRowFormat;
                if (row % 2 == 1)
                    format = Formats.RowFormat;

                sheet["A" + row.ToString()] = new Cell(item.Project);
                sheet["A" + row.ToString()].Format = format;

                sheet["B" + row.ToString()] = new Cell(item.Folder);
                sheet["B" + row.ToString()].Format = format;

                sheet["C" + row.ToString()] = new Cell(item.Owner);
                sheet["C" + row.ToString()].Format = format;

                sheet["D" + row.ToString()] = new Cell(item.File);
                sheet["D" + row.ToString()].Format = format;

                // Location holds the full source path and fills the column headed "Path"; column D
                // gets only the file name.
                sheet["E" + row.ToString()] = new Cell(item.Location);
                sheet["E" + row.ToString()].Format = format;

                sheet["F" + row.ToString()] = new Cell(item.Type);
                sheet["F" + row.ToString()].Format = format;

                sheet["G" + row.ToString()] = new Cell(item.Data);
                sheet["G" + row.ToString()].Format = format;

                row += 1;
            }
        }

        /// <summary>
        /// Like the network preamble, but the title is the DWP URL; row must be 1 on entry so that
        /// the header lands on row 7.
        /// </summary>
        internal Worksheet GetNewDwpWorksheetWithTitleNameText(string uniqueTruncatedSheetName, ref int row)
        {
            var sheet = new Worksheet();
            sheet.PageSetupSettings.PaperSize = WorkbookSize;
            sheet.Name = uniqueTruncatedSheetName;

            sheet["A" + row.ToString()] = new Cell(Dwp.GetUrl());
            sheet["A" + row.ToString()].Format = Formats.TitleFormat;
            row += 3;

            // Subtitle
            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S2", "Files Identified as Containing Sensitive Data"));
            sheet["A" + row.ToString()].Format = Formats.SubtitleFormat;
            row += 1;

            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S3", "The following systems were scanned using a deep scan that detected Sensitive Data"));
            sheet["A" + row.ToString()].Format = Formats.TextFormat;
            // Leaves row 6 blank, so the header below is on row 7.
            row += 2;

            // Table Header
            sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S14", "Project"));
            sheet["A" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["B" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S15", "Folder"));
            sheet["B" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["C" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S16", "File Owner"));
            sheet["C" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["D" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S17", "File"));
            sheet["D" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["E" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S18", "Path"));
            sheet["E" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["F" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S19", "Type"));
            sheet["F" + row.ToString()].Format = Formats.HeaderFormat;

            sheet["G" + row.ToString()] = new Cell(IL8NHelper._getstring(CATEGORY, "S20", "Sensitive Data"));
            sheet["G" + row.ToString()].Format = Formats.HeaderFormat;

            row += 1;

            // Widths for columns A to G; the file and path columns are widest, at 65.
            XlsxFormatHelper.SetColumnWidths(ref sheet, new int[] { 1, 2, 3, 4, 5, 6, 7 }, new int[] { 30, 20, 20, 65, 65, 20, 30 });
            return sheet;
        }


        /// <summary>
        /// The row argument must be one past the last data row; this uses the same shared TableId
        /// counter as the network tables.
        /// </summary>
        internal void SetTableDwpWorksheet(Worksheet sheet, string uniqueTruncatedSheetName, ref int row)
        {
            // Same space and hyphen stripping as the network tables, so the name can serve as an
            // Excel table name.
            var displayName = uniqueTruncatedSheetName.Replace(" ", "");
            displayName = displayName.Replace("-", "");

            var dataTable = new Table
            {
                ID = TableId,
                Name = uniqueTruncatedSheetName,
                DisplayName = displayName,
                Reference = $"A7:G{row - 1}",
                AutoFilter = new AutoFilter($"A7:G{row - 1}")
            };

            TableId++;
            var table_column_Project = new TableColumn(1, IL8NHelper._getstring(CATEGORY, "S14", "Project"));
            var table_column_Folder = new TableColumn(2, IL8NHelper._getstring(CATEGORY, "S15", "Folder"));
            var table_column_Owner = new TableColumn(3, IL8NHelper._getstring(CATEGORY, "S16", "File Owner"));
            var table_column_FileName = new TableColumn(4, IL8NHelper._getstring(CATEGORY, "S17", "File"));
            var table_column_Path = new TableColumn(5, IL8NHelper._getstring(CATEGORY, "S18", "Path"));
            var table_column_Type = new TableColumn(6, IL8NHelper._getstring(CATEGORY, "S19", "Type"));
            var table_column_Data = new TableColumn(7, IL8NHelper._getstring(CATEGORY, "S20", "Sensitive Data"));

            dataTable.Columns.Add(table_column_Project);
            dataTable.Columns.Add(table_column_Folder);
            dataTable.Columns.Add(table_column_Owner);
            dataTable.Columns.Add(table_column_FileName);
            dataTable.Columns.Add(table_column_Path);
            dataTable.Columns.Add(table_column_Type);
            dataTable.Columns.Add(table_column_Data);

            sheet.Tables.Add(dataTable);
        }

        /// <summary>
        /// One row per PII entry, each repeating its file's project, folder, owner, name and path;
        /// a file with no entries produces no rows. Unlike the network rows, these are neither
        /// sorted nor capped.
        /// </summary>
        internal IEnumerable<DwpTableRow> GetDwpRows()
        {
            foreach (var file in Dwp.GetSensitiveDataFiles())
            {
                // Project and folder are worked out once per file from its source path and reused
                // for each of its entries.
                DWPScanData.ParseSourcePath(file.SourcePath, out string project, out string folder);
                foreach (var item in file.PIIEntries)
                {
                    yield return new DwpTableRow
                    {
                        Project = project,
                        Folder = folder,
                        Owner = file.OwnerName,
                        File = file.FileName,
                        Location = file.SourcePath,
                        Type = item.Type,
                        Data = item.Value
                    };
                }

                project = null;
                folder = null;
            }
        }

        /// <summary>
        /// File is settable because the 25-row cap appends the truncation notice to it.
        /// </summary>
        public class TableRow
        {
            public Computer Device { get; set; }
            public string File { get; set; }
            public string DataType { get; set; }
            public string Data { get; set; }
        }

        /// <summary>
        /// Holds one line of the DWP sheets, with one property per column A to G in the order the
        /// properties are declared.
        /// </summary>
        internal class DwpTableRow
        {
            public string Project { get; set; }
            public string Folder { get; set; }
            public string Owner { get; set; }
            public string File { get; set; }
            public string Location { get; set; }
            public string Type { get; set; }
            public string Data { get; set; }
        }
    }
}
