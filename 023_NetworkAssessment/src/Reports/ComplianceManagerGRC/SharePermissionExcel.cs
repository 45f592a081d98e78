/*
 * Builds an Excel workbook that lists share permissions, folder (file-system) permissions and
 * per-user effective permissions for the computers and shares in the assessment data, and passes
 * it to a PageChunkManager in one or more saved chunks. GenerateAssessmentDocument first stores
 * the paper size, cell formats, domain name and the computer and share maps in fields. It then
 * runs three sections in a fixed order, and each writes title rows, a header on row 7, banded data
 * rows and an Excel table. When a sheet passes the row cap, the section saves the workbook as a
 * chunk, clears it and continues on a newly named sheet. One table id counter is passed by
 * reference through all sections. The rows come from lazy iterators that drop hidden admin and
 * special shares, and the per-user iterator matches trustees and folder entries to a user by name
 * suffix and group membership.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static NetworkAssessment.Reports.SecurityAssessmentReports.SecuritySharePermissionReportExcel;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    /// <summary>
    /// Instances keep all working state in fields rather than parameters. The formats,
    /// WorkbookSize, DomainName, Computers and Shares must be filled before any section method
    /// runs, and GenerateAssessmentDocument fills them in that order.
    /// </summary>
    public class SharePermissionExcel
    {
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring call in this class, together with
        /// string ids S1 to S24.
        /// </summary>
        public const string CATEGORY = "Share Permission Excel";
        /// <summary>
        /// Assessment data source. GenerateAssessmentDocumentBytes sets it, and every lookup of
        /// domains, computers, shares, users, groups and SIDs goes through it.
        /// </summary>
        public AssessmentData Ad;
        /// <summary>
        /// Supplies the paper size and is passed to SetA4LetterLandscape before each chunk is
        /// saved.
        /// </summary>
        public IReportStyle ReportStyle;

        /// <summary>
        /// Name of the first domain that Ad returns, or null when there is none. Every data row
        /// writes it into column A, and every sheet title appends it.
        /// </summary>
        public string DomainName;
        /// <summary>
        /// Maps computer id to computer name and is filled by GetComputersAndShares. Its keys drive
        /// both share-row iterators.
        /// </summary>
        public Dictionary<int, string> Computers;
        /// <summary>
        /// Shares for each computer id, keyed by the same ids as Computers. The iterators index it
        /// with Computers' keys, so both must come from the same GetComputersAndShares call.
        /// </summary>
        public Dictionary<int, List<Share>> Shares;

        /// <summary>
        /// Paper size given to each new worksheet's page setup. It is chosen in
        /// GenerateAssessmentDocument, so the sheet builders must run after that choice.
        /// </summary>
        private PaperSize WorkbookSize;

        /// <summary>
        /// These formats are null until GetCellFormats runs, so it must be called before any cell
        /// is written.
        /// </summary>
        public CellFormat TitleFormat;
        public CellFormat SubtitleFormat;
        public CellFormat TextFormat;
        public CellFormat HeaderFormat;
        public CellFormat RowFormat;
        public CellFormat AltRowFormat;

        public const bool DEBUG_TEST_PERMISSIONS_FOR_SHARES_2097151_LINEITEMS = false;
        public const bool DEBUG_TEST_PERMISSIONS_FOR_SHARES_1048577_LINEITEMS = false;

        /// <summary>
        /// Per-sheet row cap of 1024 * 256 = 262144, well below Excel's limit of 1,048,576 rows.
        /// The header is on row 7 and data starts on row 8, so a sheet holds data rows 8 through
        /// 262144, which is 262137 rows, before the section rolls over to a new sheet.
        /// </summary>
        private int GetExcelSheetMaxRows()
        {
            return 1024 * 256;
        }

        /// <summary>
        /// Entry point that stores the style and data, then generates the report. It returns
        /// nothing; all output leaves through pcm.SaveChunk.
        /// </summary>
        public void GenerateAssessmentDocumentBytes(IReportStyle reportStyle, AssessmentData ad, PageChunkManager pcm)
        {
            Ad = ad;
            ReportStyle = reportStyle;
            GenerateAssessmentDocument(pcm);
        }

        /// <summary>
        /// Worked example: with 600,000 share-permission rows, the first section fills two sheets
        /// of 262137 rows and saves each as a chunk during rollover. It leaves a third sheet with
        /// 75,726 rows in the book, and the final save below or a later rollover writes that sheet.
        /// </summary>
        public void GenerateAssessmentDocument(PageChunkManager pcm)
        {
            try
            {
                var book = new Workbook();

                // The paper size is compared by its string form. Any value other than A4 or Letter
                // falls back to Letter.
                string paperSizeFormat = ReportStyle.GetReportPaperSize().ToString();
                switch (paperSizeFormat)
                {
                    case "A4":
                        WorkbookSize = PaperSize.A4;
                        break;
                    case "Letter":
                        WorkbookSize = PaperSize.Letter;
                        break;
                    default:
                        WorkbookSize = PaperSize.Letter;
                        break;
                }

                // Formats, the domain name and the computer and share maps must be in place before
                // the sections below read them.
                GetCellFormats();

                // Only the first domain is used for titles and column A, even though the per-user
                // section walks every domain.
                DomainName = Ad.GetDomains().FirstOrDefault()?.Name;

                GetComputersAndShares();

                // Table ids start at 1 and all three sections share them by reference, so ids keep
                // rising across sheets and chunks. For example, three single-sheet sections get
                // ids 1, 2 and 3.
                int tableId = 1;
                // Order matters here. Each section leaves its last sheet in the book unsaved. A
                // later section's rollover therefore saves that sheet in the same chunk as its own
                // full sheet, and the final SaveChunk saves whatever remains.
                AddPermissionsForShareSheets(pcm, book, ref tableId);
                AddFileSystemSharePermissionsSheets(pcm, book, ref tableId);
                AddPermissionsByUserSheets(pcm, book, ref tableId);

                // Orientation is set on the sheets still in the book just before the last save, in
                // the same way each rollover does.
                OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref book, true);

                pcm.SaveChunk(book);
            }
            catch (Exception exc)
            {
                // The exception is logged and not rethrown, so the caller sees a normal return.
                // Chunks already saved by rollovers stay saved, and the final chunk is skipped
                // when the failure comes before it.
                ReportLogger.Log(exc);
            }
        }

        /// <summary>
        /// Writes the share-permission section. Each trustee of a kept share gets one row, and a
        /// share with no trustees gets one row with blank trustee cells.
        /// </summary>
        public void AddPermissionsForShareSheets(PageChunkManager pcm, Workbook book, ref int tableId)
        {
            int row = 1;
            // Holds the sheet names this section has used so far. It starts empty, and each
            // rolled-over name is added before the next one is requested. The length is capped at
            // 31 characters, which is Excel's limit for sheet names.
            List<string> uniqueNames = new List<string>();
            string name = IL8NHelper._getstring(CATEGORY, "S3", "Permissions for Share"); //Permissions for Share
            string uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);

            // The builder moves row past the title block and the header, leaving it at 8, the
            // first data row.
            Worksheet sheet = GetNewPermissionsForShareSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
            // ToList runs the whole iterator before writing, so every row is held in memory and
            // Count bounds the loop.
            List<SharePermissionRow> sharePermissionRows = GetSharePermissionRows().ToList();
            int index = 0;
            for (int i = 0; i < sharePermissionRows.Count; i++)
            {
                // index is the last row filled so far (row - 1). The rollover fires when row
                // passes the cap, which is when row reaches 262145 after row 262144 has been
                // written.
                index = row - 1;
                if (index + 1 > GetExcelSheetMaxRows())
                {
                    // Closes the full sheet. It adds a table from A7 to the last written row, puts
                    // the sheet in the book, sets orientation, saves the book as a chunk, then
                    // empties the book so the next chunk starts without it.
                    SetTablePermissionsForShare(sheet, uniqueTruncatedSheetName, ref row, ref tableId);

                    book.Sheets.Add(sheet);
                    OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref book, true);
                    pcm.SaveChunk(book);
                    book.Sheets.Clear();

                    uniqueNames.Add(uniqueTruncatedSheetName);
                    // A new name is requested against the names already used. The sheet is then
                    // rebuilt with titles and header, which puts row back at 8.
                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);
                    row = 1;
                    index = 0;
                    sheet = GetNewPermissionsForShareSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
                }

                // Rows are banded by row number: odd rows get RowFormat, and even rows get
                // AltRowFormat with its fill and borders. The first data row, 8, is therefore
                // shaded.
                CellFormat selectedFormat = AltRowFormat;
                if (row % 2 == 1)
                {
                    selectedFormat = RowFormat;
                }
                sheet[$"A{row}"] = new Cell(DomainName);
                sheet[$"A{row}"].Format = selectedFormat;
                sheet[$"B{row}"] = new Cell(sharePermissionRows[i].ComputerName ?? "");
                sheet[$"B{row}"].Format = selectedFormat;
                // The share cell shows the name with its path in parentheses. The type text comes
                // from MapDiskTypeExcel, brought in through the static import of the security
                // report class.
                sheet[$"C{row}"] = new Cell(FormatShareName(sharePermissionRows[i].Share) ?? "");
                sheet[$"C{row}"].Format = selectedFormat;
                sheet[$"D{row}"] = new Cell(MapDiskTypeExcel(sharePermissionRows[i].Share.Type) ?? "");
                sheet[$"D{row}"].Format = selectedFormat;
                // For a row built from a share with no trustees, Trustee is null. The name cell is
                // then empty and the three mark columns stay blank.
                sheet[$"E{row}"] = new Cell(sharePermissionRows[i].TrusteeName() ?? "");
                sheet[$"E{row}"].Format = selectedFormat;
                // Each flag needs an allow entry (AceType "0"), so trustees with any other ACE
                // type show no marks.
                sheet[$"F{row}"] = new Cell(sharePermissionRows[i].FullControl() ? "X" : "");
                sheet[$"F{row}"].Format = selectedFormat;
                sheet[$"G{row}"] = new Cell(sharePermissionRows[i].Change() ? "X" : "");
                sheet[$"G{row}"].Format = selectedFormat;
                sheet[$"H{row}"] = new Cell(sharePermissionRows[i].Read() ? "X" : "");
                sheet[$"H{row}"].Format = selectedFormat;
                row++;
            }

            // index stays 0 when no data row was written. The sheet then keeps only its titles and
            // header and gets no table; otherwise a table covers the remaining rows.
            if (index > 0)
            {
                SetTablePermissionsForShare(sheet, uniqueTruncatedSheetName, ref row, ref tableId);
            }

            // The last sheet is added but not saved here. Either a later section's rollover or the
            // final SaveChunk in GenerateAssessmentDocument writes it.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Creates a named sheet with a title, subtitle, description and an eight-column header,
        /// moving row by reference. Starting at 1, it puts the title on row 1, the subtitle on 4,
        /// the text on 5 and the header on 7, and returns with row at 8.
        /// SetTablePermissionsForShare hard-codes A7 as the table's top, so this layout and that
        /// reference must change together.
        /// </summary>
        public Worksheet GetNewPermissionsForShareSheetWithTitleNameText(string uniqueTruncatedSheetName, ref int row)
        {
            Worksheet sheet = new Worksheet();
            sheet.PageSetupSettings.PaperSize = WorkbookSize;
            sheet.Name = uniqueTruncatedSheetName;
            string domainTitle = IL8NHelper._getstring(CATEGORY, "S1", "Shares for Domain:") + " " + DomainName;
            string subtitle = IL8NHelper._getstring(CATEGORY, "S3", "Permissions for Share");
            string text = IL8NHelper._getstring(CATEGORY, "S4", "The list below details the share permissions granted to each user account within the above domain.");

            sheet[$"A{row}"] = new Cell(domainTitle);
            sheet[$"A{row}"].Format = TitleFormat;
            row += 3;

            sheet[$"A{row}"] = new Cell(subtitle);
            sheet[$"A{row}"].Format = SubtitleFormat;
            row++;

            sheet[$"A{row}"] = new Cell(text);
            sheet[$"A{row}"].Format = TextFormat;
            row += 2;

            sheet[$"A{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            sheet[$"A{row}"].Format = HeaderFormat;
            sheet[$"B{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S10", "Computer"));
            sheet[$"B{row}"].Format = HeaderFormat;
            sheet[$"C{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            sheet[$"C{row}"].Format = HeaderFormat;
            sheet[$"D{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            sheet[$"D{row}"].Format = HeaderFormat;
            sheet[$"E{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S13", "User/Group"));
            sheet[$"E{row}"].Format = HeaderFormat;
            sheet[$"F{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S14", "Full Control"));
            sheet[$"F{row}"].Format = HeaderFormat;
            sheet[$"G{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S15", "Change"));
            sheet[$"G{row}"].Format = HeaderFormat;
            sheet[$"H{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S16", "Read"));
            sheet[$"H{row}"].Format = HeaderFormat;
            row++;

            // Column indices are 1-based and pair by position with the widths, so both arrays must
            // stay the same length.
            int[] columnIndices = new int[] {  1, 2, 3, 4, 5, 6, 7, 8 };
            var columnWidths = new int[] { 30, 25, 80, 20, 40, 15, 15, 15 };
            XlsxFormatHelper.SetColumnWidths(ref sheet, columnIndices, columnWidths);

            return sheet;
        }

        /// <summary>
        /// Adds an Excel table with an autofilter over the header on row 7 and the data through row
        /// - 1, then increments the shared table id. The column captions use the same strings as
        /// the header cells, so the table header matches the sheet.
        /// </summary>
        public void SetTablePermissionsForShare(Worksheet sheet, string uniqueTruncatedSheetName, ref int row, ref int tableId)
        {
            // Excel table names may not contain spaces, so spaces and hyphens are removed for
            // DisplayName. For example, "Permissions for Share" becomes "PermissionsforShare".
            string displayName = uniqueTruncatedSheetName.Replace(" ", "");
            displayName = displayName.Replace("-", "");

            Independentsoft.Office.Spreadsheet.Tables.Table table = new Independentsoft.Office.Spreadsheet.Tables.Table();
            table.ID = tableId;
            tableId++;
            table.Name = uniqueTruncatedSheetName;
            table.DisplayName = displayName;
            // row is one past the last written row here. With data on rows 8 to 20, row is 21 and
            // the range is A7:H20.
            table.Reference = $"A7:H{row - 1}";
            table.AutoFilter = new AutoFilter($"A7:H{row - 1}");
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column1 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(1, IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column2 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(2, IL8NHelper._getstring(CATEGORY, "S10", "Computer"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column3 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(3, IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column4 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(4, IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column5 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(5, IL8NHelper._getstring(CATEGORY, "S13", "User/Group"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column6 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(6, IL8NHelper._getstring(CATEGORY, "S14", "Full Control"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column7 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(7, IL8NHelper._getstring(CATEGORY, "S15", "Change"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column8 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(8, IL8NHelper._getstring(CATEGORY, "S16", "Read"));
            table.Columns.Add(column1);
            table.Columns.Add(column2);
            table.Columns.Add(column3);
            table.Columns.Add(column4);
            table.Columns.Add(column5);
            table.Columns.Add(column6);
            table.Columns.Add(column7);
            table.Columns.Add(column8);
            sheet.Tables.Add(table);
        }

        /// <summary>
        /// Follows the same rollover and banding pattern as the share section, but writes one row
        /// per folder ACL entry in seven columns. A share with no folder entries gets one row whose
        /// identity, rights and type cells are empty.
        /// </summary>
        public void AddFileSystemSharePermissionsSheets(PageChunkManager pcm, Workbook book, ref int tableId)
        {
            int row = 1;
            List<string> uniqueNames = new List<string>();
            string name = IL8NHelper._getstring(CATEGORY, "S5", "File System Share Permissions"); //File System Share Permissions
            string uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);

            Worksheet sheet = GetNewFileSystemSharePermissionsSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
            // The list is built up front, as in the share section.
            List<FileSystemPermissionRow> fileSystemPermissionRows = GetFileSystemPermissionRows().ToList();
            int index = 0;
            for (int i = 0; i < fileSystemPermissionRows.Count; i++)
            {
                index = row - 1;
                if (index + 1 > GetExcelSheetMaxRows())
                {
                    SetTableFileSystemSharePermissions(sheet, uniqueTruncatedSheetName, ref row, ref tableId);

                    book.Sheets.Add(sheet);
                    OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref book, true);
                    pcm.SaveChunk(book);
                    book.Sheets.Clear();

                    uniqueNames.Add(uniqueTruncatedSheetName);
                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);
                    row = 1;
                    index = 0;
                    sheet = GetNewFileSystemSharePermissionsSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
                }

                CellFormat selectedFormat = AltRowFormat;
                if (row % 2 == 1)
                {
                    selectedFormat = RowFormat;
                }
                sheet[$"A{row}"] = new Cell(DomainName);
                sheet[$"A{row}"].Format = selectedFormat;
                sheet[$"B{row}"] = new Cell(fileSystemPermissionRows[i].ComputerName ?? "");
                sheet[$"B{row}"].Format = selectedFormat;
                sheet[$"C{row}"] = new Cell(FormatShareName(fileSystemPermissionRows[i].Share) ?? "");
                sheet[$"C{row}"].Format = selectedFormat;
                sheet[$"D{row}"] = new Cell(MapDiskTypeExcel(fileSystemPermissionRows[i].Share.Type) ?? "");
                sheet[$"D{row}"].Format = selectedFormat;
                // The identity, rights and type text come from the resolvers below, and each
                // returns empty text when FolderSecurity is null.
                sheet[$"E{row}"] = new Cell(ResolveFSIdentityString(fileSystemPermissionRows[i].FolderSecurity) ?? "");
                sheet[$"E{row}"].Format = selectedFormat;
                sheet[$"F{row}"] = new Cell(ResolveFSRightsString(fileSystemPermissionRows[i].FolderSecurity) ?? "");
                sheet[$"F{row}"].Format = selectedFormat;
                sheet[$"G{row}"] = new Cell(ResolveFSTypeString(fileSystemPermissionRows[i].FolderSecurity) ?? "");
                sheet[$"G{row}"].Format = selectedFormat;
                row++;
            }

            // The same rule as before applies: with no data rows the sheet has only titles and a
            // header, and no table.
            if (index > 0)
            {
                SetTableFileSystemSharePermissions(sheet, uniqueTruncatedSheetName, ref row, ref tableId);
            }

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Uses the same layout as the share-permission builder (title on 1, subtitle on 4, text on
        /// 5, header on 7, returning row 8) but with seven columns.
        /// SetTableFileSystemSharePermissions covers them as A7:G.
        /// </summary>
        public Worksheet GetNewFileSystemSharePermissionsSheetWithTitleNameText(string uniqueTruncatedSheetName, ref int row)
        {
            Worksheet sheet = new Worksheet();
            sheet.PageSetupSettings.PaperSize = WorkbookSize;
            sheet.Name = uniqueTruncatedSheetName;
            string domainTitle = IL8NHelper._getstring(CATEGORY, "S1", "Shares for Domain:") + " " + DomainName;
            string subtitle = IL8NHelper._getstring(CATEGORY, "S5", "File System Share Permissions");
            string text = IL8NHelper._getstring(CATEGORY, "S6", "The list below details the file system permissions granted to each user account within the above domain.");

            sheet[$"A{row}"] = new Cell(domainTitle);
            sheet[$"A{row}"].Format = TitleFormat;
            row += 3;

            sheet[$"A{row}"] = new Cell(subtitle);
            sheet[$"A{row}"].Format = SubtitleFormat;
            row++;

            sheet[$"A{row}"] = new Cell(text);
            sheet[$"A{row}"].Format = TextFormat;
            row += 2;

            sheet[$"A{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            sheet[$"A{row}"].Format = HeaderFormat;
            sheet[$"B{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S10", "Computer"));
            sheet[$"B{row}"].Format = HeaderFormat;
            sheet[$"C{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            sheet[$"C{row}"].Format = HeaderFormat;
            sheet[$"D{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            sheet[$"D{row}"].Format = HeaderFormat; ;
            sheet[$"E{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S13", "User/Group"));
            sheet[$"E{row}"].Format = HeaderFormat;
            sheet[$"F{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S17", "File System Permissions"));
            sheet[$"F{row}"].Format = HeaderFormat;
            sheet[$"G{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S18", "Type"));
            sheet[$"G{row}"].Format = HeaderFormat;
            row++;

            // Seven indices pair with seven widths. Column F is wide because it holds
            // comma-separated rights lists.
            int[] columnIndices = new int[] {  1, 2, 3, 4, 5, 6, 7 };
            var columnWidths = new int[] { 30, 25, 80, 15, 40, 60, 10 };
            XlsxFormatHelper.SetColumnWidths(ref sheet, columnIndices, columnWidths);

             return sheet;
        }

        /// <summary>
        /// Builds a table over A7:G{row - 1} for the seven-column folder sheet. It otherwise
        /// matches SetTablePermissionsForShare, including the shared id increment.
        /// </summary>
        public void SetTableFileSystemSharePermissions(Worksheet sheet, string uniqueTruncatedSheetName, ref int row, ref int tableId)
        {
            string displayName = uniqueTruncatedSheetName.Replace(" ", "");
            displayName = displayName.Replace("-", "");

            Independentsoft.Office.Spreadsheet.Tables.Table table = new Independentsoft.Office.Spreadsheet.Tables.Table();
            table.ID = tableId;
            tableId++;
            table.Name = uniqueTruncatedSheetName;
            table.DisplayName = displayName;
            table.Reference = $"A7:G{row - 1}";
            table.AutoFilter = new AutoFilter($"A7:G{row - 1}");
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column1 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(1, IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column2 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(2, IL8NHelper._getstring(CATEGORY, "S10", "Computer"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column3 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(3, IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column4 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(4, IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column5 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(5, IL8NHelper._getstring(CATEGORY, "S13", "User/Group"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column6 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(6, IL8NHelper._getstring(CATEGORY, "S17", "File System Permissions"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column7 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(7, IL8NHelper._getstring(CATEGORY, "S18", "Type"));
            table.Columns.Add(column1);
            table.Columns.Add(column2);
            table.Columns.Add(column3);
            table.Columns.Add(column4);
            table.Columns.Add(column5);
            table.Columns.Add(column6);
            table.Columns.Add(column7);
            sheet.Tables.Add(table);
        }

        /// <summary>
        /// Per-user section. It writes one row for each user and share pair where the user still
        /// has some share rights and some folder permissions after denies are removed.
        /// </summary>
        public void AddPermissionsByUserSheets(PageChunkManager pcm, Workbook book, ref int tableId)
        {
            int row = 1;
            List<string> uniqueNames = new List<string>();
            string name = IL8NHelper._getstring(CATEGORY, "S7", "Share Permissions by User"); //Share Permissions by User
            string uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);

            Worksheet sheet = GetNewPermissionsByUserSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
            // The rows are read lazily, so user lookups and group matching happen while the sheet
            // is being written, not before.
            IEnumerable<UserPermissionRow> userPermissionRows = GetUserPermissionRows();
            int index = 0;
            foreach (UserPermissionRow rowData in userPermissionRows)
            {
                index = row - 1;
                if (index + 1 > GetExcelSheetMaxRows())
                {
                    SetTablePermissionsByUser(sheet, uniqueTruncatedSheetName, ref row, ref tableId);

                    book.Sheets.Add(sheet);
                    OfficeApiXlsUtil.SetA4LetterLandscape(ReportStyle, ref book, true);
                    pcm.SaveChunk(book);
                    book.Sheets.Clear();

                    uniqueNames.Add(uniqueTruncatedSheetName);
                    uniqueTruncatedSheetName = OfficeApiXlsUtil.GetUniqueTruncatedText(uniqueNames, name, 31);
                    row = 1;
                    index = 0;
                    sheet = GetNewPermissionsByUserSheetWithTitleNameText(uniqueTruncatedSheetName, ref row);
                }

                CellFormat selectedFormat = AltRowFormat;
                if (row % 2 == 1)
                {
                    selectedFormat = RowFormat;
                }
                // Column A takes the DomainName field, as in the other sections. The row's own
                // Domain property is not written.
                sheet[$"A{row}"] = new Cell(DomainName);
                sheet[$"A{row}"].Format = selectedFormat;
                sheet[$"B{row}"] = new Cell(rowData.User ?? "");
                sheet[$"B{row}"].Format = selectedFormat;
                sheet[$"C{row}"] = new Cell(FormatShareName(rowData.Share) ?? "");
                sheet[$"C{row}"].Format = selectedFormat;
                sheet[$"D{row}"] = new Cell(MapDiskTypeExcel(rowData.Share.Type) ?? "");
                sheet[$"D{row}"].Format = selectedFormat;
                // Folder permissions are joined with ", ", so ["Read", "Synchronize"] becomes
                // "Read, Synchronize".
                sheet[$"E{row}"] = new Cell(string.Join(", ", rowData.Perms) ?? "");
                sheet[$"E{row}"].Format = selectedFormat;
                // These marks come from the effective share rights (allows minus denies). Full
                // Control needs exactly 14 entries, Change needs FileWriteData and Read needs
                // FileReadData.
                sheet[$"F{row}"] = new Cell(rowData.Rights.Count == 14 ? "X" : "");
                sheet[$"F{row}"].Format = selectedFormat;
                sheet[$"G{row}"] = new Cell(rowData.Rights.Contains("FileWriteData") ? "X" : "");
                sheet[$"G{row}"].Format = selectedFormat;
                sheet[$"H{row}"] = new Cell(rowData.Rights.Contains("FileReadData") ? "X" : "");
                sheet[$"H{row}"].Format = selectedFormat;
                row++;
            }

            if (index > 0)
            {
                SetTablePermissionsByUser(sheet, uniqueTruncatedSheetName, ref row, ref tableId);
            }

            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Builds the per-user sheet. The title uses "Accounts for Domain:" and column B is User,
        /// with the same row positions as the other builders so that A7:H still holds.
        /// </summary>
        public Worksheet GetNewPermissionsByUserSheetWithTitleNameText(string uniqueTruncatedSheetName, ref int row)
        {
            Worksheet sheet = new Worksheet();
            sheet.PageSetupSettings.PaperSize = WorkbookSize;
            sheet.Name = uniqueTruncatedSheetName;
            string domainTitle = IL8NHelper._getstring(CATEGORY, "S2", "Accounts for Domain:") + " " + DomainName;
            string subtitle = IL8NHelper._getstring(CATEGORY, "S7", "Share Permissions by User");
            string text = IL8NHelper._getstring(CATEGORY, "S8", "The list below details the share and file system permissions granted to each user account within the above domain.");

            sheet[$"A{row}"] = new Cell(domainTitle);
            sheet[$"A{row}"].Format = TitleFormat;
            row += 3;

            sheet[$"A{row}"] = new Cell(subtitle);
            sheet[$"A{row}"].Format = SubtitleFormat;
            row++;

            sheet[$"A{row}"] = new Cell(text);
            sheet[$"A{row}"].Format = TextFormat;
            row += 2;

            sheet[$"A{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            sheet[$"A{row}"].Format = HeaderFormat;
            sheet[$"B{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S19", "User"));
            sheet[$"B{row}"].Format = HeaderFormat;
            sheet[$"C{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            sheet[$"C{row}"].Format = HeaderFormat;
            sheet[$"D{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            sheet[$"D{row}"].Format = HeaderFormat;
            sheet[$"E{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S20", "Share Permissions"));
            sheet[$"E{row}"].Format = HeaderFormat;
            sheet[$"F{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S14", "Full Control"));
            sheet[$"F{row}"].Format = HeaderFormat;
            sheet[$"G{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S15", "Change"));
            sheet[$"G{row}"].Format = HeaderFormat;
            sheet[$"H{row}"] = new Cell(IL8NHelper._getstring(CATEGORY, "S16", "Read"));
            sheet[$"H{row}"].Format = HeaderFormat;
            row++;

            int[] columnIndices = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };
            var columnWidths = new int[] { 30, 25, 80, 15, 70, 15, 15, 15 };
            XlsxFormatHelper.SetColumnWidths(ref sheet, columnIndices, columnWidths);

            return sheet;
        }

        /// <summary>
        /// Table for the per-user sheet over A7:H{row - 1}, with captions that match its header
        /// row.
        /// </summary>
        public void SetTablePermissionsByUser(Worksheet sheet, string uniqueTruncatedSheetName, ref int row, ref int tableId)
        {
            string displayName = uniqueTruncatedSheetName.Replace(" ", "");
            displayName = displayName.Replace("-", "");

            Independentsoft.Office.Spreadsheet.Tables.Table table = new Independentsoft.Office.Spreadsheet.Tables.Table();
            table.ID = tableId;
            tableId++;
            table.Name = uniqueTruncatedSheetName;
            table.DisplayName = displayName;
            table.Reference = $"A7:H{row - 1}";
            table.AutoFilter = new AutoFilter($"A7:H{row - 1}");
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column1 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(1, IL8NHelper._getstring(CATEGORY, "S9", "Domain"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column2 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(2, IL8NHelper._getstring(CATEGORY, "S19", "User"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column3 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(3, IL8NHelper._getstring(CATEGORY, "S11", "Share"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column4 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(4, IL8NHelper._getstring(CATEGORY, "S12", "Share Type"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column5 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(5, IL8NHelper._getstring(CATEGORY, "S20", "Share Permissions"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column6 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(6, IL8NHelper._getstring(CATEGORY, "S14", "Full Control"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column7 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(7, IL8NHelper._getstring(CATEGORY, "S15", "Change"));
            Independentsoft.Office.Spreadsheet.Tables.TableColumn column8 = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(8, IL8NHelper._getstring(CATEGORY, "S16", "Read"));
            table.Columns.Add(column1);
            table.Columns.Add(column2);
            table.Columns.Add(column3);
            table.Columns.Add(column4);
            table.Columns.Add(column5);
            table.Columns.Add(column6);
            table.Columns.Add(column7);
            table.Columns.Add(column8);
            sheet.Tables.Add(table);
        }

        /// <summary>
        /// Loads the computers that have shares and fetches the share list for each id, so Shares
        /// has exactly the keys of Computers.
        /// </summary>
        public void GetComputersAndShares()
        {
            Computers = Ad.GetAllComputersWithShares();
            Shares = new Dictionary<int, List<Share>>();
            foreach (int id in Computers.Keys)
            {
                Shares[id] = Ad.GetSharesForComputer(id);
            }
        }

        /// <summary>
        /// Builds the six formats shared by all sheets. The header has white bold text on a solid
        /// fill. Data rows wrap text and align to the top, and alternate rows add a light fill and
        /// thin top and bottom borders.
        /// </summary>
        public void GetCellFormats()
        {
            TitleFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Size = 20,
                    Bold = true
                }
            };

            SubtitleFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Size = 12,
                    Bold = true
                }
            };

            TextFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Size = 9
                }
            };

            // One Border instance is reused by both the header format and the alternate-row
            // format.
            Border thinBorder = new Border(new BorderColor(ColorTranslator.FromHtml("#8EA9DB")), BorderStyle.Thin);

            HeaderFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Color = new DataBarColor(Color.White),
                    Bold = true
                },
                Border = new CellBorder()
                {
                    Top = thinBorder,
                    Bottom = thinBorder
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#4472C4"))
                    }
                }
            };

            RowFormat = new CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top
                }
            };

            AltRowFormat = new CellFormat()
            {
                Alignment = new CellAlignment()
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top
                },
                Border = new CellBorder()
                {
                    Top = thinBorder,
                    Bottom = thinBorder
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#D9E1F2"))
                    }
                }
            };
        }

        /// <summary>
        /// Appends the path in parentheses with no space, so share "Data" at "D:\Data" gives
        /// "Data(D:\Data)". A null or empty path leaves just the name.
        /// </summary>
        private string FormatShareName(Share s)
        {
            return s.Name + (string.IsNullOrEmpty(s.Path) ? "" : $"({s.Path})");
        }

        /// <summary>
        /// Turns a folder ACL identity into a readable name. Only identities starting with "S-"
        /// (SID strings) are looked up, first as a user by display name and then as a group by
        /// name. A match is prefixed with the domain and a backslash unless DomainName is empty.
        /// Unresolved SIDs and names that are not SIDs are returned as stored.
        /// </summary>
        private string ResolveFSIdentityString(FolderSecurity fs)
        {
            if (fs == null) return "";
            string name = fs.Identity;
            if (fs.Identity.StartsWith("S-"))
            {
                User u = Ad.GetUserBySid(fs.Identity);
                if (u != null)
                {
                    name = u.DisplayName;
                    if (DomainName != "")
                    {
                        name = DomainName + @"\" + name;
                    }
                }
                else
                {
                    var g = Ad.GetGroupBySid(fs.Identity);
                    if (g != null)
                    {
                        name = g.Name;
                        if (DomainName != "")
                        {
                            name = DomainName + @"\" + name;
                        }
                    }
                }
            }

            return name;
        }

        /// <summary>
        /// Rights text starting with "-" or with a character that Utility.IsInteger accepts is
        /// shown as "Special (value)", so "-1" becomes "Special (-1)". Named rights and empty text
        /// pass through unchanged.
        /// </summary>
        private string ResolveFSRightsString(FolderSecurity fs)
        {
            if (fs == null) return "";

            string str = fs.Rights;
            if (str != "")
            {
                string prefix = str.Substring(0, 1);
                if (prefix == "-" || Utility.IsInteger(prefix))
                    str = IL8NHelper._getstring(CATEGORY, "S23", "Special") + " (" + fs.Rights + ")"; //Special
            }

            return str;
        }

        /// <summary>
        /// "Allow" must match exactly, but any type starting with "d" in any case maps to Deny.
        /// Anything else, including other casings of Allow, gives empty text.
        /// </summary>
        private string ResolveFSTypeString(FolderSecurity fs)
        {
            if (fs == null) 
            { 
                return ""; 
            }
            else if (fs.Type == "Allow")
            {
                return 
                    IL8NHelper._getstring(CATEGORY, "S21", "Allow"); 
            }
            else if (fs.Type.ToLower().StartsWith("d"))
            {
                return 
                    IL8NHelper._getstring(CATEGORY, "S22", "Deny"); 
            }
            else return "";
        }

        /// <summary>
        /// Shares left out of all three sections: hidden admin shares and those whose type is
        /// exactly "IPC, Special" or "Special".
        /// </summary>
        private bool SkipShare(Share s)
        {
            if (s.IsHiddenAdminShare())
                return true;
            else if (s.Type == "IPC, Special" || s.Type == "Special")
                return true;
            return false;
        }

        /// <summary>
        /// One line of the share-permission sheet. The flag methods read TrusteeRightsList only
        /// after checking Trustee, which is null for a share with no trustees.
        /// </summary>
        public class SharePermissionRow
        {
            public string ComputerName { get; set; }
            public Share Share { get; set; }
            public Trustee Trustee { get; set; }
            public List<string> TrusteeRightsList { get; set; }

            public string TrusteeName()
            {
                return Trustee?.Name ?? "";
            }

            /// <summary>
            /// True only for an allow entry (AceType "0") whose rights list has exactly 14 entries.
            /// </summary>
            public bool FullControl()
            {
                if (Trustee == null || Trustee.AceType != "0")
                    return false;
                return TrusteeRightsList.Count == 14;
            }

            /// <summary>
            /// True for an allow entry whose rights include FileWriteData. Read below works the
            /// same way with FileReadData.
            /// </summary>
            public bool Change()
            {
                if (Trustee == null || Trustee.AceType != "0")
                    return false;
                return TrusteeRightsList.Contains(@"FileWriteData");
            }

            public bool Read()
            {
                if (Trustee == null || Trustee.AceType != "0")
                    return false;
                return TrusteeRightsList.Contains(@"FileReadData");
            }
        }
        /// <summary>
        /// One line of the folder sheet. FolderSecurity is null for a share with no folder ACL
        /// entries.
        /// </summary>
        class FileSystemPermissionRow
        {
            public string ComputerName { get; set; }
            public Share Share { get; set; }
            public FolderSecurity FolderSecurity { get; set; }
        }
        /// <summary>
        /// One line of the per-user sheet. Rights holds the effective share rights and Perms the
        /// effective folder permissions, both already reduced by denies.
        /// </summary>
        class UserPermissionRow
        {
            public string Domain { get; set; }
            public string User { get; set; }
            public Share Share { get; set; }
            public List<string> Rights { get; set; }
            public List<string> Perms { get; set; }
        }
        /// <summary>
        /// Yields rows lazily for each computer and share in dictionary order, skipping excluded
        /// shares. Each trustee's permission list is computed once, here.
        /// </summary>
        private IEnumerable<SharePermissionRow> GetSharePermissionRows()
        {
            foreach (int cid in Computers.Keys)
            {
                string computer = Computers[cid];
                foreach (Share share in Shares[cid])
                {
                    if (SkipShare(share)) continue;
                    // A kept share with no trustees still appears once, so no kept share is
                    // missing from the sheet.
                    if (share.TrusteeList.Count == 0)
                    {
                        yield return new SharePermissionRow()
                        {
                            ComputerName = computer,
                            Share = share
                        };
                    }
                    else
                    {
                        foreach (Trustee t in share.TrusteeList)
                        {
                            yield return new SharePermissionRow()
                            {
                                ComputerName = computer,
                                Share = share,
                                Trustee = t,
                                TrusteeRightsList = t.GetPermissionList()
                            };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the shares the same way as GetSharePermissionRows, but yields one row per folder
        /// ACL entry instead of one per trustee.
        /// </summary>
        private IEnumerable<FileSystemPermissionRow> GetFileSystemPermissionRows()
        {
            foreach (int cid in Computers.Keys)
            {
                string computer = Computers[cid];
                foreach (Share share in Shares[cid])
                {
                    if (SkipShare(share)) continue;
                    if (share.FolderSecurityList.Count == 0)
                    {
                        yield return new FileSystemPermissionRow()
                        {
                            ComputerName = computer,
                            Share = share
                        };
                    }
                    else
                    {
                        foreach (FolderSecurity fs in share.FolderSecurityList)
                        {
                            yield return new FileSystemPermissionRow()
                            {
                                ComputerName = computer,
                                Share = share,
                                FolderSecurity = fs
                            };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each domain, works out each user's groups, then checks every share on every
        /// computer, not only that domain's. It assigns user.GroupList on the User objects it
        /// receives, and the trustee and folder matchers read that list.
        /// </summary>
        private IEnumerable<UserPermissionRow> GetUserPermissionRows()
        {
            foreach (var domain in Ad.GetDomains())
            {
                string domainName = domain.Name;
                // The query below turns group-to-members into member-to-group-names, ignoring case
                // on the member key. For example, groups A{u1,u2} and B{u1} give u1 to [A,B] and
                // u2 to [A].
                var groupsAndMembers = Ad.GetGroupsAndMembers(domain.id);

                //cache this so it's not calculated N^2 times
                var groupsByMember = groupsAndMembers
                    .SelectMany(cg => cg.memberList
                        .Select(m => new KeyValuePair<string, string>(m, cg.name)))
                    .GroupBy(t => t.Key, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.Select(t => t.Value).ToList(), StringComparer.OrdinalIgnoreCase);

                foreach (User user in Ad.GetUsersForDomain(domain.id))
                {
                    // Groups are looked up by the user's DisplayName, while the later matching
                    // uses UserName. A user in no group gets an empty list, so the matchers never
                    // see a null list from this path.
                    if (!groupsByMember.TryGetValue(user.DisplayName, out var groups))
                    {
                        user.GroupList = new List<string>();
                    }
                    else
                    {
                        user.GroupList = groups;
                    }

                    // AllShares covers all computers, and SkipShare is applied here as in the
                    // other sections.
                    foreach (Share share in AllShares())
                    {
                        if (SkipShare(share)) continue;
                        var rights = GetUserRightsForShare(share, user);
                        // Folder permissions are computed only when share rights exist. If either
                        // set is empty, the pair is dropped.
                        if (rights.Count == 0)
                            continue;
                        
                        var perms = GetUserPermsForShare(share, user);
                        if (perms.Count == 0)
                            continue;
                        
                        //There are some rights and permissions
                        {
                            var urRow = new UserPermissionRow()
                            {
                                Domain = domainName,
                                User = user.UserName,
                                Share = share,
                                Rights = rights,
                                Perms = perms
                            };
                            yield return urRow;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flattens Shares in dictionary order, including shares that SkipShare would exclude;
        /// callers do the filtering.
        /// </summary>
        private IEnumerable<Share> AllShares()
        {
            foreach (var list in Shares.Values)
            {
                foreach (Share share in list)
                    yield return share;
            }
        }

        /// <summary>
        /// Computes effective share rights. Rights from matching allow trustees (AceType "0") are
        /// pooled, rights from any other matching trustee are pooled as denies, and denies are
        /// subtracted. Except also removes duplicates: allows [FileReadData, FileWriteData,
        /// FileReadData] minus denies [FileWriteData] gives [FileReadData].
        /// </summary>
        private List<string> GetUserRightsForShare(Share share, User user)
        {
            var rightsAllowed = new List<string>();
            var rightsDenied = new List<string>();
            foreach (var trustee in GetTrusteeMatches(user, share))
            {
                if (trustee.AceType == "0")
                {
                    rightsAllowed.AddRange(trustee.GetPermissionList());
                }
                else //deny
                {
                    rightsDenied.AddRange(trustee.GetPermissionList());
                }
            }
            var finalUserRightsForShare = rightsAllowed.Except(rightsDenied).ToList();
            return finalUserRightsForShare;
        }
        //helper method for the above (GetUserRightsForShare)
        private IEnumerable<Trustee> GetTrusteeMatches(User u, Share s)
        {
            // A trustee matches when its lowercased name ends in a backslash plus the user name
            // ("DOM\User1" for user "user1"), or is in AssessmentData.genericGroupNames. It also
            // matches when it equals a stored group name exactly (it is lowercase at that point),
            // or ends in a backslash plus a lowercased group name. GroupList must be set first.
            string uName = @"\" + u.UserName.ToLower();
            foreach (Trustee t in s.TrusteeList)
            {
                string tName = t.Name.ToLower();
                bool match = tName.EndsWith(uName) ||
                             AssessmentData.genericGroupNames.Contains(tName)
                             || u.GroupList.Contains(tName) ||
                             u.GroupList.Any(g => tName.EndsWith(@"\" + g.ToLower()));
                if (match)
                {
                    yield return t;
                }
            }
        }

        /// <summary>
        /// Computes effective folder permissions from the matching ACL entries. Named rights have
        /// their spaces removed, are split on commas and are pooled by Type, where anything other
        /// than "Allow" counts as a deny. A Rights value that is wholly an integer is not split;
        /// only the first such value is kept.
        /// </summary>
        private List<string> GetUserPermsForShare(Share share, User user)
        {
            var permsAllowed = new List<string>();
            var permsDenied = new List<string>();

            string special = "";
            foreach (var fsInfo in GetFSMatches(user, share))
            {
                // The integer test here covers the whole Rights string, while
                // ResolveFSRightsString looks only at the first character.
                if (Utility.IsInteger(fsInfo.Rights))
                {
                    if(special == "") special = fsInfo.Rights;
                }
                else if (fsInfo.Type == "Allow")
                {
                    // For example, "Read, Synchronize" becomes ["Read", "Synchronize"].
                    permsAllowed.AddRange(fsInfo.Rights.Replace(" ", "").Split(new char[] { ',' }));
                }
                else
                {
                    permsDenied.AddRange(fsInfo.Rights.Replace(" ", "").Split(new char[] { ',' }));
                }
            }
            {
                // Duplicates are removed before subtracting. Allows "Read, Write" with a deny of
                // "Write" leave [Read].
                permsAllowed = permsAllowed.Distinct().ToList();
                permsDenied = permsDenied.Distinct().ToList();
                var finalUserPermsForShare = permsAllowed.Except(permsDenied).ToList();
                // The integer fallback is used only when no named permission survives. For
                // example, allows [Write] minus denies [Write] with a stored "-1" gives
                // [FullControl], and any other stored integer n gives "Special (n)".
                if (finalUserPermsForShare.Count == 0 && special != "")
                {
                    if (special == "-1")
                        finalUserPermsForShare.Add(IL8NHelper._getstring(CATEGORY, "S24", "FullControl")); //Full Control
                    else
                        finalUserPermsForShare.Add(IL8NHelper._getstring(CATEGORY, "S23", "Special") + " (" + special + ")"); //Special
                }
                return finalUserPermsForShare;
            }
        }

        //helper method for the above (GetUserPermsForShare)
        private IEnumerable<FolderSecurity> GetFSMatches(User u, Share s)
        {
            // Uses the same four matching rules as GetTrusteeMatches, applied to folder ACL
            // identities instead of trustee names.
            string uName = @"\" + u.UserName.ToLower();
            foreach (FolderSecurity fs in s.FolderSecurityList)
            {
                string fsId = fs.Identity.ToLower();
                bool match = fsId.EndsWith(uName) ||
                             AssessmentData.genericGroupNames.Contains(fsId)
                             || u.GroupList.Contains(fsId) ||
                             u.GroupList.Any(g => fsId.EndsWith(@"\" + g.ToLower()));
                if (match)
                {
                    yield return fs;
                }
            }
        }
    }
}
