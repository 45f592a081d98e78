/*
 * Builds an Excel workbook that documents a Microsoft cloud tenant and, optionally, Azure
 * resources, then writes it to a stream the caller supplies. GenerateAssessmentDocument is the
 * entry point. It creates one Workbook and passes it to a fixed sequence of sheet builders, so the
 * call order is the tab order. Each cloud builder in this class reads its rows through the cloud
 * report helpers, lays them out and appends one worksheet. Many builders share one scheme:
 * headings in row 1, per-attribute dictionaries keyed by an entity id merged into rows through a
 * key-to-row map, then a pass that bands rows, wraps long text and sizes columns against
 * CELLWIDTHLIMIT. Most builders that find no data replace the sheet with a single styled "not
 * available" message.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Attributes;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Holds only static sheet builders and format helpers. It keeps no instance state; the only
    /// shared values are constants and the two static narrative arrays.
    /// </summary>
    public class AzureADAssessmentExcel
    {
        #region public vars
        /// <summary>
        /// Localization category passed to every IL8NHelper._getstring lookup in this class. Each
        /// lookup also supplies a key such as "S16" and the English default text that the call
        /// receives.
        /// </summary>
        public const string category = "Azure AD Assessment Excel Export";
        #endregion

        #region private vars
        private const int indexToCol = 1;
        /// <summary>
        /// Overview-sheet narrative lines. CloudOrganization localizes them with keys built from
        /// the row each line lands on. The four entries therefore map to keys S2 through S5 only
        /// while the title stays in row 1 and the narrative starts in row 3.
        /// </summary>
        private static string[] overViewNarrativeText = new[] {
            "This report provides an assessment of the Azure Active Directory environment, including cross application configurations along with users and groups. ",
            "The Azure AD forms the basis of access control and global configuration for the Microsoft Cloud. ",
            "In some cases, Azure AD is used in conjunction with on-premise Active Directory in a hybrid configuration.",
            "This report documents the various configuration settings and entities for audit purposes and can be used as point in time documentation for disaster recovery purposes."};

        /// <summary>
        /// Organization-section narrative lines. CloudOrganization writes these as given, without
        /// any localization lookup, so they always appear in English.
        /// </summary>
        private static string[] organizationNarrativeText = new[] {
            "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. ",
            "Below is a listing of the general contact information of the organization along with the configured technical notification email. ",
            "Please ensure the information is accurate and up to date to avoid misdirected notices and delays in communication of key account and infrastructure issues."
        };
        /// <summary>
        /// Column width cap and wrap threshold. A measured width above 105 is clamped to 105, and a
        /// body cell whose text is longer than 105 characters is set to wrap, subject to the
        /// per-row tracker each styling pass keeps.
        /// </summary>
        private const double CELLWIDTHLIMIT = 105;
        /// <summary>
        /// Padding added to any measured width at or below CELLWIDTHLIMIT. For example, a column
        /// whose longest text is 12 characters gets width 19, while one measured at 110 is clamped
        /// to 105 and gets no padding.
        /// </summary>
        private const double HEADERBUTTONPAD = 7;
        #endregion

        #region cell formatting
        /// <summary>
        /// Thin border with a fresh default color object. The column-heading and clear-banding
        /// formats use one such border for all four sides.
        /// </summary>
        private static Border GetStandardBorder()
        {
            Border returnBorder = new Border();
            returnBorder.Color = new BorderColor();
            returnBorder.Style = BorderStyle.Thin;
            return returnBorder;
        }
        /// <summary>
        /// Report-title format with 18-point bold text. Only the Overview title cell uses it. The
        /// local border object it builds is never attached, so the format ends with an empty
        /// CellBorder.
        /// </summary>
        private static CellFormat GetCellFormatTitleFormat()
        {
            Independentsoft.Office.Spreadsheet.Font giveFont = new Independentsoft.Office.Spreadsheet.Font();
            giveFont.Size = 18;
            giveFont.Bold = true;

            CellFormat giveFormat = new CellFormat();
            giveFormat.Font = giveFont;
            giveFormat.ApplyFont = true;

            Border giveBorder = new Border();
            giveBorder.Color = new BorderColor();
            giveBorder.Style = BorderStyle.Thin;
            giveFormat.Border = new CellBorder();

            return giveFormat;
        }
        /// <summary>
        /// Section-heading format with 14-point bold text. It is used for the Organization heading
        /// and the technical notification heading on the Overview sheet.
        /// </summary>
        private static CellFormat GetCellFormatSectionHeadingFormat()
        {
            Independentsoft.Office.Spreadsheet.Font giveFont = new Independentsoft.Office.Spreadsheet.Font();
            giveFont.Size = 14;
            giveFont.Bold = true;

            CellFormat giveFormat = new CellFormat();
            giveFormat.Font = giveFont;
            giveFormat.ApplyFont = true;

            return giveFormat;
        }
        /// <summary>
        /// Format for row 1 of every table: a solid light gray fill, 12-point bold centered text
        /// and thin borders on all four sides, so the headings stand apart from the banded body
        /// rows.
        /// </summary>
        private static CellFormat GetCellFormatColumnHeadingFill()
        {
            Fill giveFill = new Fill();
            giveFill.Pattern = new PatternFill();
            giveFill.Pattern.Type = PatternType.Solid;
            giveFill.Pattern.ForegroundColor = new ForegroundColor();
            // With a solid pattern the foreground color is the one shown, so light gray is the
            // visible fill. The black background color does not show.
            giveFill.Pattern.ForegroundColor.Color = System.Drawing.Color.LightGray;
            giveFill.Pattern.BackgroundColor = new BackgroundColor();
            giveFill.Pattern.BackgroundColor.Color = System.Drawing.Color.Black;

            Independentsoft.Office.Spreadsheet.Font giveFont = new Independentsoft.Office.Spreadsheet.Font();
            giveFont.Size = 12;
            giveFont.Bold = true;

            CellFormat giveCellFormat = new CellFormat();
            giveCellFormat.Fill = giveFill;
            giveCellFormat.Font = giveFont;
            giveCellFormat.Alignment = new CellAlignment();
            // Only horizontal alignment is set. Vertical alignment and wrapping keep their
            // defaults for heading cells.
            giveCellFormat.Alignment.HorizontalAlignment = HorizontalAlignment.Center;
            giveCellFormat.ApplyFill = true;
            giveCellFormat.ApplyFont = true;
            giveCellFormat.Border = new CellBorder();
            Border giveBorder = GetStandardBorder();
            giveCellFormat.Border.Bottom = giveBorder;
            giveCellFormat.Border.Left = giveBorder;
            giveCellFormat.Border.Right = giveBorder;
            giveCellFormat.Border.Top = giveBorder;

            return giveCellFormat;
        }
        /// <summary>
        /// Format for even-numbered body rows: a solid pale fill built from RGB 255, 255, 220 with
        /// thin borders on every side. Each styling pass pairs it with
        /// GetCellFormatClearBandingFormat by row parity.
        /// </summary>
        private static CellFormat GetCellFormatColorBandingFormat()
        {
            Fill giveFill = new Fill();
            giveFill.Pattern = new PatternFill();
            giveFill.Pattern.Type = PatternType.Solid;
            giveFill.Pattern.ForegroundColor = new ForegroundColor();
            // Solid fill again uses the foreground color; the black background below is not
            // displayed.
            System.Drawing.Color giveColor = System.Drawing.Color.FromArgb(255, 255, 220);
            giveFill.Pattern.ForegroundColor.Color = giveColor;
            giveFill.Pattern.BackgroundColor = new BackgroundColor();
            giveFill.Pattern.BackgroundColor.Color = System.Drawing.Color.Black;

            Border giveBorder = new Border();
            giveBorder.Color = new BorderColor();
            giveBorder.Style = BorderStyle.Thin;

            CellFormat giveFormat = new CellFormat();
            giveFormat.Fill = giveFill;
            giveFormat.ApplyFill = true;
            giveFormat.Border = new CellBorder();
            giveFormat.Border.Bottom = giveBorder;
            giveFormat.Border.Left = giveBorder;
            giveFormat.Border.Right = giveBorder;
            giveFormat.Border.Top = giveBorder;

            return giveFormat;
        }
        /// <summary>
        /// Format for odd-numbered body rows: thin borders on every side and no fill. Alternating
        /// it with the colored format produces the banding.
        /// </summary>
        private static CellFormat GetCellFormatClearBandingFormat()
        {
            CellFormat giveFormat = new CellFormat();
            giveFormat.Border = new CellBorder();
            Border giveBorder = GetStandardBorder();
            giveFormat.Border.Bottom = giveBorder;
            giveFormat.Border.Left = giveBorder;
            giveFormat.Border.Right = giveBorder;
            giveFormat.Border.Top = giveBorder;
            return giveFormat;
        }
        /// <summary>
        /// Font for the placeholder messages shown when a table has no data: 10-point Arial, bold
        /// and italic.
        /// </summary>
        private static Independentsoft.Office.Spreadsheet.Font GetFontMissingContent()
        {
            Independentsoft.Office.Spreadsheet.Font giveFont = new Independentsoft.Office.Spreadsheet.Font();
            giveFont.Size = 10;
            giveFont.Name = "Arial";
            giveFont.Bold = true;
            giveFont.Italic = true;
            return giveFont;
        }
        #endregion

        #region generate document
        /// <summary>
        /// Entry point. Cloud sheets are built only when cloudData is non-null and Azure sheets
        /// only when azureData is non-null. When both are null, the page setup and save steps still
        /// run on a workbook with no sheets added here.
        /// </summary>
        public static void GenerateAssessmentDocument(IReportStyle reportStyle, 
            System.IO.Stream outStream,
            CloudData cloudData, 
            AzureData azureData, 
            List<Survey.Model.Survey> currentSurveys,
            string[] savedServices)
        {
            // The thread culture is captured before any sheet is built and written back at the
            // end. The thread then leaves with the culture it entered with, as long as page setup
            // and save complete without throwing.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            Workbook workbook = new Workbook();

            // One try block covers every builder. An exception in any builder stops the ones after
            // it, and the sheets already added still reach the save below.
            try
            {
                if (cloudData != null)
                {
                    // Overview comes first, so it becomes the first tab. The remaining cloud
                    // sheets follow in this exact order.
                    CloudOrganization(workbook, cloudData);
                    CloudDomains(workbook, cloudData);
                    CloudSupportedServices(workbook, cloudData);
                    CloudOnPremiseSync(workbook, cloudData, reportStyle);
                    CloudApplications(workbook, cloudData, savedServices);
                    CloudWebURLs(workbook, cloudData);
                    CloudOrganizationContacts(workbook, cloudData);
                    CloudProxyAddresses(workbook, cloudData);
                    CloudServicePlans(workbook, cloudData);
                    CloudSubscribedSKUs(workbook, cloudData);
                    CloudPartnerRelationships(workbook, cloudData);
                    CloudGroupsCloudOnly(workbook, cloudData);
                    CloudGroupsOnPremiseSynced(workbook, cloudData, reportStyle);
                    CloudUsers(workbook, cloudData, reportStyle);
                    // The Guest Users sheet is inserted between Users and Devices in the tab
                    // order.
                    AddGuestUsersWorksheet(cloudData, reportStyle, workbook);
                    CloudDevices(workbook, cloudData, reportStyle);
                }

                if (azureData != null)
                {
                    // The Azure sheet methods belong to another report class. They receive the
                    // same workbook, so anything they add follows the cloud sheets.
                    SQLite.Reports.FullDetailExcelReport.AzureSubscriptions(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureResourceGroups(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureLoadBalancers(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureVirtualMachines(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureAppServices(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureCloudServiceSlots(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureCloudServiceRoles(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureSQLServers(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureDatabases(workbook, azureData);
                    SQLite.Reports.FullDetailExcelReport.AzureCloudServices(workbook, azureData);
                }
            }
            catch (Exception ex)
            {
                // Only the exception text reaches the console. The caller gets no error and still
                // receives whatever workbook was built before the failure.
                Console.WriteLine(ex.ToString());
            }

            // Page setup runs outside the try block and after all builders. It therefore runs on
            // whatever sheets exist, including a workbook cut short by a builder failure.
            OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref workbook, true);
            // Saving happens once, after page setup. Everything written to the workbook before
            // this point is what the stream receives.
            workbook.Save(outStream);

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }
        /// <summary>
        /// Builds the Guest Users sheet from the per-user rows of MicrosoftCloudGuestUsersValues.
        /// Order matters here: headings must exist before widths are seeded from their lengths, and
        /// every data row must be written before the banding, width and filter steps scan them.
        /// </summary>
        public static void AddGuestUsersWorksheet(NetworkAssessment.SQLite.Data.CloudData cloudData, NetworkAssessment.style.IReportStyle reportStyle, Workbook workbook)
        {
            Worksheet guestUsersWorksheet = new Worksheet();
            
            SetGuestUsersWorksheetHeaderTitles(guestUsersWorksheet);

            // The array is allocated by SetGuestUsersWorksheetHeadingColumnWidths through the ref
            // argument, with one slot per heading column, so it is non-null only after that call.
            int[] widthCount = null; ;
            SetGuestUsersWorksheetHeadingColumnWidths(guestUsersWorksheet, ref widthCount);

            // Guest user rows arrive keyed by user id in GuestUserIdAndDataDict. An empty
            // dictionary selects the placeholder branch and leaves only the headings and the
            // message.
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mgv = new MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues (true, reportStyle, cloudData,false,null);
            bool containsDataForTable = true;
            if (mgv.GuestUserIdAndDataDict.Count == 0)
            {
                containsDataForTable = false;
            }

            if (containsDataForTable)
            {
                // startColumn stays 1, which keeps each widthCount slot aligned with the sheet
                // column of the same position when
                // AlterSheetAtRowWithStringArrayWithStartColumnAdjustColWidths grows widths.
                int currCol, startColumn = 1;
                int nextRow = 2;

                currCol = 1;
                // Each guest user becomes one row starting at row 2, in dictionary enumeration
                // order. nextRow ends one past the last data row: three users fill rows 2 to 4 and
                // leave nextRow at 5.
                foreach (KeyValuePair<string, MicrosoftCloudGuestUserData> dictEntry in mgv.GuestUserIdAndDataDict)
                {
                    MicrosoftCloudGuestUserData mcgud = dictEntry.Value;
                    string[] colOrder = GetGuestUserWorksheetColumnStringArrayFromMicrosoftCloudGuestUserData(reportStyle, mcgud, mgv);
                    // nextRow++ passes the current row and then advances, so consecutive users
                    // land on consecutive rows without gaps.
                    AlterSheetAtRowWithStringArrayWithStartColumnAdjustColWidths(ref guestUsersWorksheet, nextRow++, colOrder, startColumn, ref widthCount);
                }
                // With ten heading columns this sets currCol to 11. The banding loop stops before
                // currCol, so it covers columns 1 through 10.
                currCol = 1 + widthCount.Length;

                // Banding must follow the row writes. It fills empty positions with blank cells
                // and decides wrapping from the final text, so running it earlier would miss cells
                // written later.
                ApplyColorbandingAndAutowrap(ref nextRow, ref currCol, guestUsersWorksheet);
                // Column widths are applied after banding. SetGuestUsersWorksheetColumnWidths
                // resets currCol to 0 and counts it back up to the number of columns.
                SetGuestUsersWorksheetColumnWidths(ref currCol, widthCount, guestUsersWorksheet);

                // The filter spans columns A to J, from the heading row to row nextRow, which is
                // one past the last data row.
                guestUsersWorksheet.AutoFilter = new AutoFilter("A1:J" + nextRow.ToString());
                // The note goes in column 1 at nextRow + 1, leaving one blank row under the table.
                // It reuses the same localized note key and text as the Users sheet.
                guestUsersWorksheet[1, nextRow + 1] = new Cell(IL8NHelper._getstring(category,"S117","Note: This table lists only accounts that have administrative access through a built-in administrator role. Some accounts may be given specific administrative privileges through custom roles and permissions."));
            }
            else
            {
                // Without guest data the sheet keeps its styled headings in row 1 and gets the
                // placeholder message in row 2, unlike the other builders, which start a fresh
                // sheet.
                SetGuestUsersTableIsNotAvailableForWorksheet(guestUsersWorksheet);
            }
            // The sheet is added only after either branch has finished writing it.
            workbook.Sheets.Add(guestUsersWorksheet);
        }
        /// <summary>
        /// Flattens one guest user into cell strings in the order AddToContentValuesStringList
        /// appends them. Cells are placed by position, so that order must match the ten headings
        /// for values to sit under the right column.
        /// </summary>
        public static string[] GetGuestUserWorksheetColumnStringArrayFromMicrosoftCloudGuestUserData(IReportStyle reportStyle, MicrosoftCloudGuestUserData mcgud, MicrosoftCloudGuestUsersValues mcguv)
        {
            List<string> contents = new List<string>();
            mcgud.AddToContentValuesStringList(ref contents);
            return contents.ToArray();
        }
        /// <summary>
        /// Writes contents into one row, starting at startColumn and moving right, and raises
        /// colWidths to the longest trimmed text at each position. colWidths is indexed by position
        /// in contents, not by sheet column, so it needs at least contents.Length slots and matches
        /// the sheet columns only when startColumn is 1.
        /// </summary>
        public static void AlterSheetAtRowWithStringArrayWithStartColumnAdjustColWidths(ref Worksheet sheet, int row, string[] contents, int startColumn, ref int[] colWidths)
        {
            Independentsoft.Office.Spreadsheet.Cell cell;
            int col;

            col = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];
                // A null entry becomes empty text, so it produces an empty text cell and counts as
                // width 0.
                if (content == null) content = "";
                content = content.Trim();
                cell = new Independentsoft.Office.Spreadsheet.Cell();
                int temp = 0;
                // Text that parses as a 32-bit integer is stored as a number. For example, " 42 "
                // trims to "42" and becomes the numeric cell 42, while "4.2" or a value beyond
                // Int32 range stays text.
                if (Int32.TryParse(content, out temp))
                {
                    cell = new Independentsoft.Office.Spreadsheet.Cell(temp);
                }
                else
                {
                    cell = new Independentsoft.Office.Spreadsheet.Cell(content);
                }
                // Width is measured on the trimmed text, even when the cell is stored as a number.
                if (content.Length > colWidths[i])
                {
                    colWidths[i] = content.Length;
                }
                // The sheet indexer takes the column first, then the row, and col advances once
                // per content item.
                sheet[col++, row] = cell;
            }
        }
        /// <summary>
        /// Names the sheet and writes the ten guest-user headings across row 1.
        /// SetGuestUsersWorksheetHeadingColumnWidths reads these cells, so this method must run
        /// before it.
        /// </summary>
        private static void SetGuestUsersWorksheetHeaderTitles(Worksheet guestUsersheet)
        {
            guestUsersheet.Name = IL8NHelper._getstring(category,"S118","Guest Users");
            guestUsersheet[1, 1] = new Cell(IL8NHelper._getstring(category,"S84","Display Name"));
            guestUsersheet[2, 1] = new Cell(IL8NHelper._getstring(category,"S85","Given Name"));
            guestUsersheet[3, 1] = new Cell(IL8NHelper._getstring(category,"S86","Surname"));
            guestUsersheet[4, 1] = new Cell(IL8NHelper._getstring(category,"S87","Job Title"));
            guestUsersheet[5, 1] = new Cell(IL8NHelper._getstring(category,"S88","Admin"));
            guestUsersheet[6, 1] = new Cell(IL8NHelper._getstring(category,"S89","Global Admin"));
            guestUsersheet[7, 1] = new Cell(IL8NHelper._getstring(category,"S90","MFA Enabled"));
            guestUsersheet[8, 1] = new Cell(IL8NHelper._getstring(category,"S91","Mail"));
            guestUsersheet[9, 1] = new Cell(IL8NHelper._getstring(category,"S92","Enabled/Disabled"));
            guestUsersheet[10, 1] = new Cell(IL8NHelper._getstring(category,"S93","Last Login"));
        }
        /// <summary>
        /// Replaces colWidths with a new ten-slot array seeded from the heading text lengths, and
        /// gives each heading cell the column-heading format. A column with short data is therefore
        /// still sized to fit its heading.
        /// </summary>
        private static void SetGuestUsersWorksheetHeadingColumnWidths(Worksheet guestUsersheet, ref int[] colWidths)
        {
            CellFormat cellFormatHeadingFill = GetCellFormatColumnHeadingFill();

            int numColumns = 10;
            colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = guestUsersheet[c, 1].Value.Length;
                guestUsersheet[c, 1].Format = cellFormatHeadingFill;
            }
        }
        /// <summary>
        /// Adds one Column entry per width, with 1-based column numbers, using the shared cap rule:
        /// 20 becomes 27 and 110 becomes 105. currCol is reset to 0 and left equal to the number of
        /// columns added.
        /// </summary>
        public static void SetGuestUsersWorksheetColumnWidths(ref int currCol, int[] colWidths, Worksheet guestUsersheet)
        {
            currCol = 0;
            foreach (int width in colWidths)
            {
                Column column = new Column();
                column.FirstColumn = currCol + 1;
                column.LastColumn = currCol + 1;
                if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                guestUsersheet.Columns.Add(column);
                currCol++;
            }
        }
        /// <summary>
        /// Styles body rows 2 to currRow - 1 across columns 1 to currCol - 1, so callers pass
        /// values one past the last row and the last column. Even rows take the colored format and
        /// odd rows the border-only format.
        /// </summary>
        public static void ApplyColorbandingAndAutowrap(ref int currRow, ref int currCol, Worksheet guestUsersheet)
        {
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            for (int currRowTracker = 2; currRowTracker < currRow; currRowTracker++)
            {
                // wrapTracker restarts for each row and holds the length of the longest cell
                // already wrapped in that row.
                int wrapTracker = 0;
                for (int currColTracker = 1; currColTracker < currCol; currColTracker++)
                {
                    // Each gap gets an empty cell, so every position in the table carries a border
                    // and its banding color.
                    if (guestUsersheet[currColTracker, currRowTracker] == null) guestUsersheet[currColTracker, currRowTracker] = new Cell("");
                    if ((currRowTracker % 2) == 0)
                    {
                        guestUsersheet[currColTracker, currRowTracker].Format = cellFormatColorBanding;
                    }
                    else guestUsersheet[currColTracker, currRowTracker].Format = cellFormatClearBanding;
                    // A cell wraps only if its text is longer than CELLWIDTHLIMIT and also longer
                    // than the longest cell already wrapped in this row. With 150 characters in
                    // column 2 and 120 in column 5, column 2 wraps and column 5 does not, because
                    // 120 is not above 150.
                    if (guestUsersheet[currColTracker, currRowTracker].Value.Length > CELLWIDTHLIMIT && guestUsersheet[currColTracker, currRowTracker].Value.Length > wrapTracker)
                    {
                        guestUsersheet[currColTracker, currRowTracker].Format.ApplyAlignment = true;
                        guestUsersheet[currColTracker, currRowTracker].Format.Alignment = new CellAlignment();
                        guestUsersheet[currColTracker, currRowTracker].Format.Alignment.WrapText = true;
                        wrapTracker = guestUsersheet[currColTracker, currRowTracker].Value.Length;
                    }
                }
            }
        }
        /// <summary>
        /// Names the sheet and writes the placeholder into column 1, row 2, below any headings, in
        /// the missing-content font.
        /// </summary>
        private static void SetGuestUsersTableIsNotAvailableForWorksheet(Worksheet guestUsersheet)
        {
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            guestUsersheet.Name = IL8NHelper._getstring(category,"S118","Guest Users");
            // The sheet title and the suffix are looked up separately and concatenated. The suffix
            // default begins with a space, so the English text reads "Guest Users Table is not
            // available."
            guestUsersheet[1, 2] = new Cell(IL8NHelper._getstring(category, "S118", "Guest Users") + IL8NHelper._getstring(category, "S103", " Table is not available."));
            guestUsersheet[1, 2].Format = new CellFormat();
            guestUsersheet[1, 2].Format.Font = fontMissingContent;
        }
        /// <summary>
        /// Writes one dictionary into column currCol. Each value goes on the row recorded for its
        /// key in guestUserIdIndex; a new key goes on the current row, and that row is recorded for
        /// it. currRow restarts at 2 and advances once per entry whichever branch runs, and currCol
        /// moves on by one at the end.
        /// </summary>
        public static void FillColumnWithDictValuesAndMoveOntoNext(
              ref int currRow
            , ref int currCol
            , Dictionary<string, string> guestUserIdValueDict
            , ref Dictionary<string, int> guestUserIdIndex
            , Worksheet guestUsersheet
            , int[] colWidths
            )
        {
            currRow = 2;
            foreach (KeyValuePair<string, string> userEntry in guestUserIdValueDict)
            {
                int index = 0;
                if (guestUserIdIndex.TryGetValue(userEntry.Key, out index))
                {
                    guestUsersheet[currCol, index] = new Cell(userEntry.Value);
                    // colWidths is indexed at currCol - 1, so sheet column 1 uses slot 0 and the
                    // array needs at least currCol slots.
                    if (colWidths[currCol - 1] < userEntry.Value.Length) colWidths[currCol - 1] = userEntry.Value.Length;
                }
                else
                {
                    guestUserIdIndex.Add(userEntry.Key, currRow);
                    guestUsersheet[currCol, currRow] = new Cell(userEntry.Value);
                    if (colWidths[currCol - 1] < userEntry.Value.Length) colWidths[currCol - 1] = userEntry.Value.Length;
                }
                currRow++;
            }
            currCol++;
        }
        #endregion

        #region create worksheets

        /// <summary>
        /// Reads proxy addresses joined to their owning organization contact or group. It returns
        /// one five-string list per distinct result row, in this order: label, display name,
        /// description, mail, proxy address. It returns null rather than an empty list when the
        /// query yields no rows, and CloudProxyAddresses relies on that to show its placeholder.
        /// </summary>
        public static List<List<string>> populateProxyAddressData(CloudData cloudData)
        {
            List<List<string>> returnList = new List<List<string>>();
            DataTable dataTable = new DataTable();
            // Both joins are LEFT joins on parentid. A proxy address whose parent id matches
            // neither a contact nor a group still appears, with empty name, description and mail.
            string query = cloudData.db.GetDataTable(@"SELECT distinct proxyaddresses.label, proxyaddresses.parentid, proxyaddresses.proxyaddresses, orgcontact.displayname AS OrgDisplayName, orgcontact.mail AS OrgMail, _group.displayname AS GroupDisplayName, _group.description, _group.mail AS GroupMail
                                                FROM ((proxyaddresses
                                                LEFT JOIN orgcontact ON proxyaddresses.parentid = orgcontact.id)
                                                LEFT JOIN _group ON proxyaddresses.parentid = _group.id)", ref dataTable);
            // No rows means null, which the caller treats as having no table.
            if (dataTable.Rows.Count == 0)
            {
                return null;
            }

            foreach (DataRow dr in dataTable.Rows)
            {
                string label = SQLiteDatabase.GetStringFromDataRow(dr, "Label");
                string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "GroupDisplayName");
                // Group values win. The contact's display name is used only when the group value
                // is null or empty, and mail below follows the same rule.
                if (string.IsNullOrEmpty(displayName))
                {
                    displayName = SQLiteDatabase.GetStringFromDataRow(dr, "OrgDisplayName");
                }
                // Description has no fallback and comes from the group columns alone.
                string description = SQLiteDatabase.GetStringFromDataRow(dr, "Description");
                string mail = SQLiteDatabase.GetStringFromDataRow(dr, "GroupMail");
                if (string.IsNullOrEmpty(mail))
                {
                    mail = SQLiteDatabase.GetStringFromDataRow(dr, "OrgMail");
                }
                string proxyEntry = SQLiteDatabase.GetStringFromDataRow(dr, "ProxyAddresses");
                // List position fixes the sheet column: label first, proxy address last, matching
                // the five headings of the Proxy Addresses sheet.
                List<string> tempList = new List<string>();
                tempList.Add(label);
                tempList.Add(displayName);
                tempList.Add(description);
                tempList.Add(mail);
                tempList.Add(proxyEntry);
                returnList.Add(tempList);
            }
            return returnList;
        }

        /// <summary>
        /// Builds the Overview sheet in order: title, narrative, an Organization section with a
        /// two-column key/value table, then the technical notification addresses. currRow tracks
        /// the next row and skips blank spacer rows between sections. Every write goes to column 1
        /// except the table values, which go to column 2.
        /// </summary>
        public static void CloudOrganization(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet overviewSheet = new Worksheet();
            // The same key, S1, supplies both the tab name and the title cell, so the two always
            // match.
            overviewSheet.Name = IL8NHelper._getstring(category,"S1","Overview");
            //print report title #1
            int currRow = 1;
            overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S1","Overview"));
            overviewSheet[1, currRow].Format = cellFormatTitleFormat;
            // Row 2 stays blank, so the narrative starts at row 3.
            currRow += 2;
            //print narrative text #1
            foreach (string narrative in overViewNarrativeText)
            {
                // The localization key is derived from the row: rows 3 to 6 give keys S2 to S5.
                // Moving the narrative to other rows changes which keys are looked up.
                overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S" + (currRow - 1).ToString(),narrative));
                currRow++;
            }
            // After the four narrative rows currRow is 7. One blank row then puts the Organization
            // heading at row 8 and its narrative at rows 10 to 12.
            currRow++;
            overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S6","Organization"));
            overviewSheet[1, currRow].Format = cellFormatSectionHeadingFormat;
            currRow += 2;
            //print narrative text #2
            foreach (string narrative in organizationNarrativeText)
            {
                overviewSheet[1, currRow] = new Cell(narrative);
                currRow++;
            }
            currRow++;
            //print organization table
            List<KeyValuePair<string, string>> organizationData = new List<KeyValuePair<string, string>>();
            // The helper appends the organization fields as key/value pairs into the list passed
            // by reference. Their order becomes the table's row order.
            MicrosoftCloudReportHelperNA.PopulateOrgInfoTable(cloudData, ref organizationData);
            int[] colWidths = new int[2];
            int currCol = 0;
            if (organizationData.Count > 0 && organizationData != null)
            {
                // Table labels are localized by position. The first item is looked up with key
                // S10, the second with S11, and so on, so a label's key depends on where it sits
                // in the list.
                int illValue = 10;
                foreach (KeyValuePair<string, string> item in organizationData)
                {
                    overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S"+illValue.ToString(),item.Key));
                    // Width is measured on the English key passed in, not on the localized text
                    // written to the cell.
                    if (item.Key.Length > colWidths[0]) colWidths[0] = item.Key.Length;
                    overviewSheet[2, currRow] = new Cell(item.Value);
                    if (item.Value.Length > colWidths[1]) colWidths[1] = item.Value.Length;
                    currRow++;
                    illValue++;
                }
                // The Overview uses its own width formula rather than the CELLWIDTHLIMIT cap:
                // width + ceil(width / 4) + 5. Twenty characters give 20 + 5 + 5 = 30, and seven
                // give 7 + 2 + 5 = 14.
                foreach (int width in colWidths)
                {
                    Independentsoft.Office.Spreadsheet.Column column = new Independentsoft.Office.Spreadsheet.Column();
                    column.FirstColumn = currCol + 1;
                    column.LastColumn = currCol + 1;
                    column.Width = width + Math.Ceiling(((double)width) / 4.0) + 5;
                    overviewSheet.Columns.Add(column);
                    currCol++;
                }
            }
            else {
                // With no organization data, a single italic message takes the table's place and
                // no column widths are set.
                overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S108","Overview Organization Table is not available"));
                overviewSheet[1, currRow].Format = new CellFormat();
                overviewSheet[1, currRow].Format.Font = fontMissingContent;
            }
            // Moves two rows past the last table row or the placeholder, leaving one blank row
            // before the notification section.
            currRow += 2;
            List<string> technicalNotificationEmails = new List<string>();
            // The helper appends each technical notification address to the list. An empty list
            // selects the plain message below.
            MicrosoftCloudReportHelperNA.PopulateTechnicalNotificationsList(cloudData, ref technicalNotificationEmails);
            // Each address takes its own row in column 1, under a section heading. When there are
            // none, an unstyled message takes the heading's place.
            if (technicalNotificationEmails.Count > 0)
            {
                overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category, "S110", "Technical Notifications sent to:"));
                overviewSheet[1, currRow].Format = cellFormatSectionHeadingFormat;
                currRow++;
                foreach (string email in technicalNotificationEmails)
                {
                    overviewSheet[1, currRow++] = new Cell(email);
                    
                }
            }
            else
            {
                overviewSheet[1, currRow] = new Cell(IL8NHelper._getstring(category,"S116","Technical Notifications data is not available."));
                currRow++;
            }
            // The Overview sheet is added last in this method, so it is complete when it enters
            // the workbook.
            workbook.Sheets.Add(overviewSheet);
        }
        /// <summary>
        /// Builds the Domains sheet. The domain name goes in column 1 and seven attributes in
        /// columns 2 to 8, each attribute delivered by the helper as its own dictionary keyed by
        /// domain.
        /// </summary>
        public static void CloudDomains(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet DomainsSheet = new Worksheet();
            DomainsSheet.Name = IL8NHelper._getstring(category,"S16","Domains");

            int currRow = 1;
            // cols bounds the dictionary loop at cols - 1, so seven dictionaries are read for the
            // eight columns.
            int cols = 8;
            DomainsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S17", "Domain"));
            // Each heading is styled right after it is written, so all eight row-1 cells carry the
            // heading format before any data lands.
            DomainsSheet[1, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S18", "Parent Domain"));
            DomainsSheet[2, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S19", "Authentication Type"));
            DomainsSheet[3, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S20", "Is Admin Managed"));
            DomainsSheet[4, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S21", "Is Default"));
            DomainsSheet[5, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[6, 1] = new Cell(IL8NHelper._getstring(category, "S22", "Is Initial"));
            DomainsSheet[6, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[7, 1] = new Cell(IL8NHelper._getstring(category, "S23", "Is Root"));
            DomainsSheet[7, 1].Format = cellFormatColumnHeadingFill;
            DomainsSheet[8, 1] = new Cell(IL8NHelper._getstring(category, "S24", "Is Verified"));
            DomainsSheet[8, 1].Format = cellFormatColumnHeadingFill;

            int numColumns = 8;
            int[] colWidths = new int[numColumns];
            // Seven dictionaries feed eight columns, because the domain name column comes from the
            // keys of the first dictionary.
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[7];
            for (int c = 1; c <= numColumns; c++)
            {
                // Widths start at the heading lengths. Only the first seven slots also get a
                // dictionary, matching the array size.
                colWidths[c - 1] = DomainsSheet[c, 1].Value.Length;
                if (c <= 7) { dictionaries[c - 1] = new Dictionary<string, string>(); }
            }

            MicrosoftCloudReportHelperNA.PopulateDomainsTableData(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictionaries[6]);

            try
            {
                // Dictionaries 3 and 4 are rebuilt in key order. If rebuilding throws, the empty
                // catch leaves the original dictionary in place and the sheet is still built.
                dictionaries[3] = dictionaries[3].OrderBy(x => x.Key).ToDictionary(t => t.Key, t => t.Value);
                dictionaries[4] = dictionaries[4].OrderBy(x => x.Key).ToDictionary(t => t.Key, t => t.Value);
            }
            catch(Exception)
            {

            }
            bool containsDataForTable = true;
            // The table is treated as missing only when all seven dictionaries are empty. Any
            // single entry is enough to build it.
            if (dictionaries[0].Count == 0 &&  dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[5].Count == 0 && dictionaries[6].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                // currCol counts the dictionary passes, starting at 2. After seven passes it
                // reaches 9, which bounds the wrap loop to columns 1 to 8.
                int currCol = 2;
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currentIndexSlot = 0;
                // Pass i writes dictionary i into column 2 + i. The first pass also writes each
                // key into column 1.
                for (int i = 0; i < cols-1; i++)
                {
                    // Each dictionary restarts at row 2 and places entries in its own enumeration
                    // order. Row n of every column therefore describes the same domain only when
                    // all seven dictionaries list their keys in the same order.
                    currRow = 2;
                    foreach (KeyValuePair<string, string> dictEntry in dictionaries[i])
                    {
                        if (userIdIndex.TryGetValue(dictEntry.Key, out currentIndexSlot))
                        {
                            if (i == 0)
                            {
                                // Only the first pass writes the domain key, so column 1 reflects
                                // the keys of dictionaries[0].
                                DomainsSheet[1, currentIndexSlot] = new Cell(dictEntry.Key);
                                if (DomainsSheet[1, currentIndexSlot].Value.Length > colWidths[i]) colWidths[i] = DomainsSheet[1, currentIndexSlot].Value.Length;
                            }
                            DomainsSheet[2 + i, currentIndexSlot] = new Cell(dictEntry.Value);
                            if (DomainsSheet[2 + i, currentIndexSlot].Value.Length > colWidths[i]) colWidths[i] = DomainsSheet[2 + i, currentIndexSlot].Value.Length;
                        }
                        else
                        {
                            if (i == 0)
                            {
                                DomainsSheet[1, currRow] = new Cell(dictEntry.Key);
                                if (DomainsSheet[1, currRow].Value.Length > colWidths[i]) colWidths[i] = DomainsSheet[1, currRow].Value.Length;
                            }
                            DomainsSheet[2 + i, currRow] = new Cell(dictEntry.Value);
                            if (DomainsSheet[2 + i, currRow].Value.Length > colWidths[i]) colWidths[i] = DomainsSheet[2 + i, currRow].Value.Length;
                        }
                        if (DomainsSheet[2 + i, currRow] == null)
                        {
                            DomainsSheet[2 + i, currRow] = new Cell();
                        }
                        // Banding is applied as cells are written, and row parity picks the
                        // format: row 2 is colored, row 3 border-only, and so on. The key column
                        // is styled only on the first pass.
                        if (i == 0)
                        {
                            if ((currRow % 2) == 0)
                            {
                                DomainsSheet[1, currRow].Format = cellFormatColorBanding;
                            }
                            else DomainsSheet[1, currRow].Format = cellFormatClearBanding;
                        }
                        if ((currRow % 2) == 0)
                        {
                            DomainsSheet[2 + i, currRow].Format = cellFormatColorBanding;
                        }
                        else DomainsSheet[2 + i, currRow].Format = cellFormatClearBanding;
                        currRow++;
                    }
                    currCol++;
                }
                // currRow is one past the last row written by the final dictionary, and that sets
                // the filter's lower edge.
                DomainsSheet.AutoFilter = new AutoFilter("A1:H" + currRow.ToString());
                // This pass only adds wrapping, because formats were already set during writing.
                // It reads every cell's Value, so every position in the range must already hold a
                // cell.
                for (int i = 2; i < currRow; i++)
                {
                    for (int wrapTracker = 0, j = 1; j < currCol; j++)
                    {
                        // The same per-row rule as elsewhere: a cell wraps only when it exceeds
                        // CELLWIDTHLIMIT and the longest cell already wrapped in that row.
                        if (DomainsSheet[j, i].Value.Length > CELLWIDTHLIMIT && DomainsSheet[j, i].Value.Length > wrapTracker)
                        {
                            DomainsSheet[j, i].Format.ApplyAlignment = true;
                            DomainsSheet[j, i].Format.Alignment = new CellAlignment();
                            DomainsSheet[j, i].Format.Alignment.WrapText = true;
                            wrapTracker = DomainsSheet[j, i].Value.Length;
                        }
                    }
                }
                // Widths use the cap rule. Values above 105 become 105, and the rest get 7 added.
                currCol = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currCol + 1;
                    column.LastColumn = currCol + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    DomainsSheet.Columns.Add(column);
                    currCol++;
                }
            }
            else
            {
                // The placeholder branch discards the sheet with its headings and starts a fresh
                // worksheet, so only the message remains under the Domains tab name.
                DomainsSheet = new Worksheet();
                DomainsSheet.Name = IL8NHelper._getstring(category, "S16", "Domains");
                DomainsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S16", "Domains") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                DomainsSheet[1, 1].Format = new CellFormat();
                DomainsSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(DomainsSheet);
        }

        /// <summary>
        /// Builds a two-column sheet: the domain goes in column 1 and its supported services,
        /// joined by newlines, in column 2, with each row's height scaled to its service count. In
        /// this method currRow counts columns and nextRow counts rows.
        /// </summary>
        public static void CloudSupportedServices(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet SupportedServicesSheet = new Worksheet();
            SupportedServicesSheet.Name = IL8NHelper._getstring(category, "S25", "Supported Services");
            SupportedServicesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S17", "Domain"));
            // Both headings are styled in the loop below, which also seeds the widths from their
            // lengths.
            SupportedServicesSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S25", "Supported Services"));
            
            Dictionary<string, List<string>> dict = new Dictionary<string, List<string>>();

            int numColumns = 2;
            int[] colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = SupportedServicesSheet[c, 1].Value.Length;
                SupportedServicesSheet[c, 1].Format = cellFormatColumnHeadingFill;
            }

            // The helper fills a map from domain to its list of services. An empty map selects the
            // placeholder.
            MicrosoftCloudReportHelperNA.PopulateSupportedServicesTable(cloudData, ref dict);
            if (dict.Count != 0)
            {
                int currRow = 1;
                int nextRow = 2;
                // rowHeight holds a line count per sheet row. Slot 0 is the heading, fixed at 1,
                // and slot n - 1 belongs to row n. Data slots start at 0 and gain one per service.
                int[] rowHeight = new int[dict.Count + 1];
                rowHeight[0] = 1;
                foreach (KeyValuePair<string,List<string>> entry in dict)
                {
                    //Write Key on the far left of the matrix
                    currRow = 1;
                    string concatString = "";
                    int i = 0;
                    List<string> list = new List<string>();
                    // Column 1 of row nextRow holds the domain key, and its width grows to the
                    // longest domain.
                    SupportedServicesSheet[currRow, nextRow] = new Cell(entry.Key);
                    if (SupportedServicesSheet[currRow, nextRow].Value.Length > colWidths[currRow-1]) colWidths[currRow-1] = SupportedServicesSheet[currRow, nextRow].Value.Length;

                    // Row parity picks the banding format, here and for the services cell below.
                    if ((nextRow % 2) == 0)
                    {
                        SupportedServicesSheet[currRow, nextRow].Format = cellFormatColorBanding;
                    }
                    else SupportedServicesSheet[currRow, nextRow].Format = cellFormatClearBanding;
                    currRow++;
                    //Values

                    i = 0;
                    // Services are joined with a newline between items. Column 2 grows to the
                    // longest single service plus one, not to the length of the joined text.
                    if (dict.TryGetValue(entry.Key, out list))
                    {
                        string tempString = "";
                        foreach(string listItem in entry.Value)
                        {
                            tempString += listItem;
                            if (!listItem.Equals(entry.Value.Last())) { tempString += System.Environment.NewLine; }
                            // For example, a domain on row 2 with three services leaves
                            // rowHeight[1] at 3, which later becomes a 45-point row.
                            rowHeight[nextRow-1]++;
                            if (listItem.Length > colWidths[currRow-1]) colWidths[currRow - 1] = listItem.Length + 1;
                        }
                        // One cell holds every service for the domain, one per line.
                        SupportedServicesSheet[currRow, nextRow] = new Cell(tempString);
                    }
                    if ((nextRow % 2) == 0)
                    {
                        SupportedServicesSheet[currRow, nextRow].Format = cellFormatColorBanding;
                    }
                    else SupportedServicesSheet[currRow, nextRow].Format = cellFormatClearBanding;
                    nextRow++;
                }
                // Wrap pass over the data rows. Cells that wrap here are also given top vertical
                // alignment.
                for (int wrapTracker = 2; wrapTracker < nextRow; wrapTracker++)
                {
                    int currcolumntracker = 0;
                    for (int finalExpansion = 1; finalExpansion < currRow; finalExpansion++)
                    {
                        if (SupportedServicesSheet[finalExpansion, wrapTracker] == null) SupportedServicesSheet[finalExpansion, wrapTracker] = new Cell("");
                        if (SupportedServicesSheet[finalExpansion, wrapTracker].Value.Length > CELLWIDTHLIMIT && SupportedServicesSheet[finalExpansion, wrapTracker].Value.Length > currcolumntracker)
                        {
                            SupportedServicesSheet[finalExpansion, wrapTracker].Format.ApplyAlignment = true;
                            SupportedServicesSheet[finalExpansion, wrapTracker].Format.Alignment = new CellAlignment();
                            SupportedServicesSheet[finalExpansion, wrapTracker].Format.Alignment.WrapText = true;
                            SupportedServicesSheet[finalExpansion, wrapTracker].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                            currcolumntracker = SupportedServicesSheet[finalExpansion, wrapTracker].Value.Length;
                        }
                    }
                }
                currRow = 0;
                // Widths use the cap rule: above 105 becomes 105, otherwise 7 is added. Column 2
                // was sized from single services, so a long list still gets a narrow column.
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    SupportedServicesSheet.Columns.Add(column);
                    currRow++;
                }
                nextRow = 0;
                // Heights are assigned by enumerating the sheet's rows in order, so the nth row
                // gets rowHeight[n] lines times 15 points, heading included. nextRow ends as the
                // number of rows enumerated and becomes the filter's last row.
                foreach (Independentsoft.Office.Spreadsheet.Row row in SupportedServicesSheet.Rows)
                {
                    row.Height = rowHeight[nextRow] *15;
                    row.HasCustomHeight = true;
                    nextRow++;
                }
                SupportedServicesSheet.AutoFilter = new AutoFilter("A1:B" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder, so no headings remain.
                SupportedServicesSheet = new Worksheet();
                SupportedServicesSheet.Name = IL8NHelper._getstring(category, "S25", "Supported Services");
                SupportedServicesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S25", "Supported Services") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                SupportedServicesSheet[1, 1].Format = new CellFormat();
                SupportedServicesSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(SupportedServicesSheet);
        }

        /// <summary>
        /// Builds a Property/Setting sheet from the sync-settings dictionary, one setting per row
        /// starting at row 2.
        /// </summary>
        public static void CloudOnPremiseSync(Workbook workbook, CloudData cloudData, IReportStyle reportStyle)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet OnPremiseSyncSheet = new Worksheet();
            OnPremiseSyncSheet.Name = IL8NHelper._getstring(category, "S27", "On Premise Sync");
            OnPremiseSyncSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S28", "Property"));
            OnPremiseSyncSheet[1, 1].Format = cellFormatColumnHeadingFill;
            OnPremiseSyncSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S29", "Setting"));
            OnPremiseSyncSheet[2, 1].Format = cellFormatColumnHeadingFill;

            int numColumns = 2;
            int[] colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = OnPremiseSyncSheet[c, 1].Value.Length;
            }
            Dictionary<string, string> dict = new Dictionary<string, string>();
            // The helper fills a property-to-value map. An empty map selects the placeholder.
            MicrosoftCloudReportHelperNA.PopulateOnPremiseSyncTable(cloudData, ref dict);
            if (dict.Count != 0)
            {
                int currRow = 2;
                int currCol = 1;
                foreach (KeyValuePair<string,string> var in dict)
                {
                    currCol = 1;
                    // The property name goes in column 1, and column 1's width grows to the
                    // longest name.
                    OnPremiseSyncSheet[currCol, currRow] = new Cell(var.Key);
                    if (OnPremiseSyncSheet[currCol, currRow].Value.Length > colWidths[0]) colWidths[0] = OnPremiseSyncSheet[currCol, currRow].Value.Length;
                    currCol++;
                    
                    // An empty setting gets fixed text only for the two keys Issue supplies: the
                    // sync-enabled key reads "On-Premise Never Synced" and the last-synced key
                    // reads "<never>". Every non-empty value, whatever its key, passes through the
                    // report style's date formatter with time zone conversion.
                    if (string.IsNullOrEmpty(var.Value))
                    {
                        if(var.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncEnabledString()))
                        {
                            OnPremiseSyncSheet[currCol, currRow] = new Cell(IL8NHelper._getstring(category, "S111", "On-Premise Never Synced"));
                        }
                        if (var.Key.Equals(Issue.GetMicrosoftCloudOnPremiseSyncLastSyncedString()))
                        {
                            OnPremiseSyncSheet[currCol, currRow] = new Cell(IL8NHelper._getstring(category, "S112", "<never>"));
                        }
                    }
                    else OnPremiseSyncSheet[currCol, currRow] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(var.Value,null));

                    // Width is measured on the text finally written, so a formatted date is sized
                    // as displayed.
                    if (OnPremiseSyncSheet[currCol, currRow].Value.Length > colWidths[1]) colWidths[1] = OnPremiseSyncSheet[currCol, currRow].Value.Length;
                    currRow++;
                }
                // The last row leaves currCol at 2, so j runs over both columns, inclusive, for
                // banding and wrapping.
                for (int i = 2; i < currRow; i++)
                {
                    int wrapTracker = 0;
                    for (int j = 1; j <= currCol; j++)
                    {
                        // Empty positions get blank cells before styling, so the banding covers
                        // the whole table.
                        if (OnPremiseSyncSheet[j, i] == null) OnPremiseSyncSheet[j, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            OnPremiseSyncSheet[j, i].Format = cellFormatColorBanding;
                        }
                        else OnPremiseSyncSheet[j, i].Format = cellFormatClearBanding;

                        if (OnPremiseSyncSheet[j, i].Value.Length > CELLWIDTHLIMIT && OnPremiseSyncSheet[j, i].Value.Length > wrapTracker)
                        {
                            OnPremiseSyncSheet[j, i].Format.ApplyAlignment = true;
                            OnPremiseSyncSheet[j, i].Format.Alignment = new CellAlignment();
                            OnPremiseSyncSheet[j, i].Format.Alignment.WrapText = true;
                            wrapTracker = OnPremiseSyncSheet[j, i].Value.Length;
                        }
                    }
                }
                //set width
                currCol = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currCol + 1;
                    column.LastColumn = currCol + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    OnPremiseSyncSheet.Columns.Add(column);
                    currCol++;
                }
                // currRow is one past the last setting row and bounds the filter on columns A and
                // B.
                OnPremiseSyncSheet.AutoFilter = new AutoFilter("A1:B" + currRow.ToString());
            }
            else
            {
                // Fresh worksheet carrying only the placeholder message.
                OnPremiseSyncSheet = new Worksheet();
                OnPremiseSyncSheet.Name = IL8NHelper._getstring(category, "S27", "On Premise Sync");
                OnPremiseSyncSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S27", "On Premise Sync") + IL8NHelper._getstring(category,"S103"," Table is not available."));
                OnPremiseSyncSheet[1, 1].Format = new CellFormat();
                OnPremiseSyncSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(OnPremiseSyncSheet);
        }

        /// <summary>
        /// Builds the Applications sheet. PopulateApplicationsTable fills seven per-attribute
        /// dictionaries keyed by application, plus a URL-type map, but only dictionaries 0, 1, 4
        /// and 5 become columns 1 to 4. savedServices is passed straight through to that helper.
        /// </summary>
        public static void CloudApplications(Workbook workbook, CloudData cloudData, string[] savedServices)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet ApplicationsSheet = new Worksheet();
            ApplicationsSheet.Name = IL8NHelper._getstring(category, "S30", "Applications");

            // Four headings set the column count that the width array and styling loop use.
            ApplicationsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S31", "Display Names"));
            ApplicationsSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S32", "App ID"));
            ApplicationsSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S33", "Sign In Audience"));
            ApplicationsSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S34", "Is Fallback Public Client"));

            int numColumns = 4;
            int[] colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = ApplicationsSheet[c, 1].Value.Length;
                ApplicationsSheet[c, 1].Format = cellFormatColumnHeadingFill;
            }
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[7];
            for(int i=0; i < 7; i++)
            {
                dictionaries[i] = new Dictionary<string, string>();
            }
            Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>> applicationIdWebUrlTypeDict = new Dictionary<string, Dictionary<MicrosoftCloudReportHelperNA.ApplicationInfoUrlType, string>>();
            Dictionary<string, string> appIdAndServiceName = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateApplicationsTable(cloudData, savedServices, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictionaries[6] , ref applicationIdWebUrlTypeDict, ref appIdAndServiceName, false);
            bool containsDataForTable = true;
            // The table counts as present when any of the seven dictionaries or the URL map has
            // entries, even if the four displayed dictionaries are empty.
            if (applicationIdWebUrlTypeDict.Count == 0 && dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[5].Count == 0 && dictionaries[6].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                // This array fixes the column order: display name, app id, sign-in audience and
                // fallback public client flag, matching the four headings.
                Dictionary<string, string>[] allDictionaries = new Dictionary<string, string>[]{ dictionaries[0], dictionaries[1], dictionaries[4], dictionaries[5] }; ;
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                // currRow is the column index here. The first dictionary assigns rows from 2 in
                // enumeration order and records each key in userIdIndex. Later dictionaries put a
                // known key on its recorded row, so the columns line up by application key.
                foreach (Dictionary<string,string> dict in allDictionaries)
                {
                    nextRow = 2;
                    int i = 0;
                    foreach (KeyValuePair<string,string> dictEntry in dict)
                    {
                        if(userIdIndex.TryGetValue(dictEntry.Key, out i))
                        {
                            ApplicationsSheet[currRow, i] = new Cell(dictEntry.Value);
                        }
                        else
                        {
                            userIdIndex.Add(dictEntry.Key, nextRow);
                            ApplicationsSheet[currRow, nextRow] = new Cell(dictEntry.Value);
                        }
                        // nextRow advances once per entry in either branch. After the loop it is 2
                        // plus the entry count of the last dictionary processed, and that value
                        // bounds the styling pass and the filter.
                        nextRow++;
                    }
                    currRow++;
                }
                // Styling pass over rows 2 to nextRow - 1 and columns 1 to 4. It fills gaps with
                // empty cells, bands rows by parity, grows column widths and wraps long text; j
                // holds the longest wrapped length in the row.
                for (int i = 2; i < nextRow; i++)
                {
                    for (int j = 0, k = 1; k < currRow; k++)
                    {
                        if (ApplicationsSheet[k, i] == null) ApplicationsSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            ApplicationsSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else ApplicationsSheet[k, i].Format = cellFormatClearBanding;
                        // Widths grow here rather than during writing, so they reflect every cell
                        // in the styled range.
                        if (ApplicationsSheet[k, i].Value.Length > colWidths[k - 1]) colWidths[k - 1] = ApplicationsSheet[k, i].Value.Length;
                        if (ApplicationsSheet[k, i].Value.Length > CELLWIDTHLIMIT && ApplicationsSheet[k, i].Value.Length > j)
                        {
                            ApplicationsSheet[k, i].Format.ApplyAlignment = true;
                            ApplicationsSheet[k, i].Format.Alignment = new CellAlignment();
                            ApplicationsSheet[k, i].Format.Alignment.WrapText = true;
                            j = ApplicationsSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    ApplicationsSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter covers columns A to D down to row nextRow.
                ApplicationsSheet.AutoFilter = new AutoFilter("A1:D" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet holding only the placeholder.
                ApplicationsSheet = new Worksheet();
                ApplicationsSheet.Name = IL8NHelper._getstring(category, "S30", "Applications");
                ApplicationsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S30", "Applications") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                ApplicationsSheet[1, 1].Format = new CellFormat();
                ApplicationsSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(ApplicationsSheet);
        }

        /// <summary>
        /// Builds the Web URLs sheet with one row per application that has at least one URL.
        /// Dictionary 0 maps an application key to its name, and dictionaries 1 to 3 map the same
        /// key to its home page, redirect and logout URLs.
        /// </summary>
        public static void CloudWebURLs(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet WebURLsSheet = new Worksheet();
            WebURLsSheet.Name = IL8NHelper._getstring(category, "S35", "Web URLs");
            WebURLsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S36", "Application"));
            WebURLsSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S37", "Home Page URL"));
            WebURLsSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S38", "Redirect URIs"));
            WebURLsSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S39", "Logout URL"));


            int numColumns = 4;
            int[] colWidths = new int[numColumns];
            // There is one dictionary per column, with the name dictionary first so the URL
            // dictionaries sit at indexes 1 to 3.
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[4];            
            for (int c = 1; c <= numColumns; c++)
            {
                WebURLsSheet[c, 1].Format = cellFormatColumnHeadingFill;
                colWidths[c - 1] = WebURLsSheet[c, 1].Value.Length;
                dictionaries[c - 1] = new Dictionary<string, string>();                
            }
            // The helper fills the four dictionaries by reference; all of them are keyed by the
            // same application key.
            MicrosoftCloudReportHelperNA.PopulateWebUrlsTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3]);

            bool containsDataForTable = true;
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0)
            {
                containsDataForTable = false;
            }
            // A non-empty name dictionary is not enough. Unless some URL dictionary holds a
            // non-empty value, the placeholder is shown.
            bool foundWebUrls = false;
            for (int i = 1; i < dictionaries.Length; i++)
            {
                foreach (string url in dictionaries[i].Values)
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        foundWebUrls = true;
                    }
                }
            }
            if (containsDataForTable & foundWebUrls)
            {
                
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                // Rows are built as whole Row objects and appended, not written through the
                // indexer, so each row's cell order is name, home page, redirect, logout. An app
                // with only a redirect URI yields name, "", redirect, "".
                foreach (KeyValuePair<string,string> appericationDataPair in dictionaries[0])
                {                    
                    Independentsoft.Office.Spreadsheet.Row tempRow = new Independentsoft.Office.Spreadsheet.Row();
                    tempRow.Cells.Add(new Cell(appericationDataPair.Value));
                    int i = 0;
                    // currRow counts columns. It is reset to 2 for each application and advanced
                    // three times, so it ends at 5, which bounds the styling loop to columns 1 to
                    // 4.
                    currRow = 2;
                    bool foundUrlInPair = false;
                    string url = "";
                    for (int j = 1; j < dictionaries.Length; j++)
                    {
                        // A missing key leaves url null from TryGetValue, and that is handled
                        // exactly like an empty URL.
                        dictionaries[j].TryGetValue(appericationDataPair.Key, out url);
                        if (!string.IsNullOrEmpty(url))
                        {
                            tempRow.Cells.Add(new Cell(url));
                            foundUrlInPair = true;
                        }
                        else
                        {
                            tempRow.Cells.Add(new Cell(""));
                        }
                        currRow++;
                    }
                    // Applications without any URL are dropped. nextRow counts only appended rows,
                    // so it ends one past the last data row.
                    if (foundUrlInPair)
                    {
                        WebURLsSheet.Rows.Add(tempRow);
                        nextRow++;
                    }
                }
                // Styling pass: fills gaps, bands by parity, grows widths to the cell text and
                // wraps text beyond the cap using the per-row tracker j.
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        if (WebURLsSheet[k,i] == null) WebURLsSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            WebURLsSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else WebURLsSheet[k, i].Format = cellFormatClearBanding;
                        if (WebURLsSheet[k, i].Value.Length > colWidths[k - 1]) colWidths[k - 1] = WebURLsSheet[k, i].Value.Length;
                        if (WebURLsSheet[k, i].Value.Length > CELLWIDTHLIMIT && WebURLsSheet[k, i].Value.Length > j)
                        {
                            WebURLsSheet[k, i].Format.ApplyAlignment = true;
                            WebURLsSheet[k, i].Format.Alignment = new CellAlignment();
                            WebURLsSheet[k, i].Format.Alignment.WrapText = true;
                            j = WebURLsSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    WebURLsSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter spans columns A to D from the heading to row nextRow.
                WebURLsSheet.AutoFilter = new AutoFilter("A1:D" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder, dropping the headings.
                WebURLsSheet = new Worksheet();
                WebURLsSheet.Name = IL8NHelper._getstring(category, "S35", "Web URLs");
                WebURLsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S35", "Web URLs") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                WebURLsSheet[1, 1].Format = new CellFormat();
                WebURLsSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(WebURLsSheet);
        }

        /// <summary>
        /// Builds the Organization Contacts sheet from five dictionaries keyed by contact, one per
        /// column: display name, mail, mail nickname, given name and surname.
        /// </summary>
        public static void CloudOrganizationContacts(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet OrganizationContactsSheet = new Worksheet();
            OrganizationContactsSheet.Name = IL8NHelper._getstring(category, "S40", "Organization Contacts");
            OrganizationContactsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S41", "Display Name"));
            OrganizationContactsSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S42", "Mail"));
            OrganizationContactsSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S43", "Mail Nickname"));
            OrganizationContactsSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S44", "Given Name"));
            OrganizationContactsSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S45", "Surname"));


            int numColumns = 5;
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns];
            int[] colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = OrganizationContactsSheet[c, 1].Value.Length;
                OrganizationContactsSheet[c, 1].Format = cellFormatColumnHeadingFill;
                dictionaries[c - 1] = new Dictionary<string, string>();
            }
            // The helper fills the five dictionaries by reference, in the same order as the
            // headings.
            MicrosoftCloudReportHelperNA.PopulateOrgContactsTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4]);
            bool containsDataForTable = true;
            // The placeholder is used only when all five dictionaries are empty.
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                // currRow is the column index, from 1 to 5. Each dictionary restarts nextRow at 2.
                // A key seen before goes to its recorded row, and a new key is recorded at the
                // current nextRow.
                foreach (Dictionary<string, string> dictionary in dictionaries)
                {
                    nextRow = 2;
                    int currentIndexSlot = 0;
                    foreach (KeyValuePair<string, string> userEntry in dictionary)
                    {                        
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            OrganizationContactsSheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            OrganizationContactsSheet[currRow, nextRow] = new Cell(userEntry.Value);
                        }
                        nextRow++;
                    }
                    currRow++;
                }
                // Styling pass over rows 2 to nextRow - 1 and every written column. It creates
                // missing cells, bands, grows widths and wraps.
                for (int i = 2; i < nextRow; i++)
                {
                    for (int j = 0, k = 1; k < currRow; k++)
                    {
                        if (OrganizationContactsSheet[k, i] == null) OrganizationContactsSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            OrganizationContactsSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else OrganizationContactsSheet[k, i].Format = cellFormatClearBanding;
                        if (OrganizationContactsSheet[k, i].Value.Length > colWidths[k - 1])
                        {
                            colWidths[k - 1] = OrganizationContactsSheet[k, i].Value.Length;
                        }
                        if (OrganizationContactsSheet[k, i].Value.Length > CELLWIDTHLIMIT && OrganizationContactsSheet[k, i].Value.Length > j)
                        {
                            OrganizationContactsSheet[k, i].Format.ApplyAlignment = true;
                            OrganizationContactsSheet[k, i].Format.Alignment = new CellAlignment();
                            OrganizationContactsSheet[k, i].Format.Alignment.WrapText = true;
                            j = OrganizationContactsSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    OrganizationContactsSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter spans columns A to E down to row nextRow, which comes from the last
                // dictionary's entry count.
                OrganizationContactsSheet.AutoFilter = new AutoFilter("A1:E" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder.
                OrganizationContactsSheet = new Worksheet();
                OrganizationContactsSheet.Name = IL8NHelper._getstring(category, "S40", "Organization Contacts");
                OrganizationContactsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S40", "Organization Contacts") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                OrganizationContactsSheet[1, 1].Format = new CellFormat();
                OrganizationContactsSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(OrganizationContactsSheet);
        }

        /// <summary>
        /// Builds the Proxy Addresses sheet from populateProxyAddressData, one row per result list,
        /// with its five strings in columns 1 to 5.
        /// </summary>
        public static void CloudProxyAddresses(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet ProxyAddressesSheet = new Worksheet();

            ProxyAddressesSheet.Name = IL8NHelper._getstring(category, "S46", "Proxy Addresses");
            ProxyAddressesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S47", "Label"));
            ProxyAddressesSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S48", "Display Name"));
            ProxyAddressesSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S49", "Description"));
            ProxyAddressesSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S50", "Mail"));
            ProxyAddressesSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S51", "Proxy Addresses"));


            int numColumns = 5;
            int[] colWidths = new int[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = ProxyAddressesSheet[c, 1].Value.Length;
                // Headings are styled, and their lengths seed the widths that the data rows can
                // only raise.
                ProxyAddressesSheet[c, 1].Format = cellFormatColumnHeadingFill;
            }
            List<List<string>> proxyListFull = populateProxyAddressData(cloudData);
            int currRow = 1;
            int nextRow = 2;
            // Null means the query returned nothing, and it selects the placeholder.
            if (proxyListFull != null)
            {
                if (proxyListFull.Count > 0)
                {
                    // Rows are sorted by label, then by display name, before writing. LINQ
                    // ordering is stable, so rows that tie keep the query's order.
                    proxyListFull = proxyListFull.OrderBy(list => list[0])
                                                        .ThenBy(list => list[1]).ToList();
                }
                foreach (List<string> proxyList in proxyListFull)
                {
                    currRow = 1;
                    // currRow is the column index. With five strings per list it ends at 6, which
                    // bounds the styling loop to columns 1 to 5.
                    foreach (string content in proxyList)
                    {
                        ProxyAddressesSheet[currRow, nextRow] = new Cell(content);
                        // Widths grow while writing here, so the styling pass below only bands and
                        // wraps.
                        if (colWidths[currRow - 1] < content.Length) colWidths[currRow - 1] = content.Length;
                        currRow++;                        
                    }
                    nextRow++;
                }
                // Banding and wrapping over every data row, using the same per-row wrap tracker as
                // the other sheets.
                for (int i = 2; i < nextRow; i++)
                {
                    for (int j = 0, k = 1; k < currRow; k++)
                    {
                        if (ProxyAddressesSheet[k, i] == null) ProxyAddressesSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            ProxyAddressesSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else ProxyAddressesSheet[k, i].Format = cellFormatClearBanding;
                        if (ProxyAddressesSheet[k, i].Value.Length > CELLWIDTHLIMIT && ProxyAddressesSheet[k, i].Value.Length > j)
                        {
                            ProxyAddressesSheet[k, i].Format.ApplyAlignment = true;
                            ProxyAddressesSheet[k, i].Format.Alignment = new CellAlignment();
                            ProxyAddressesSheet[k, i].Format.Alignment.WrapText = true;
                            j = ProxyAddressesSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    ProxyAddressesSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter covers columns A to E down to row nextRow, one past the last proxy
                // row.
                ProxyAddressesSheet.AutoFilter = new AutoFilter("A1:E" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet holding only the placeholder message.
                ProxyAddressesSheet = new Worksheet();
                ProxyAddressesSheet.Name = IL8NHelper._getstring(category, "S46", "Proxy Addresses");
                ProxyAddressesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S46", "Proxy Addresses") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                ProxyAddressesSheet[1, 1].Format = new CellFormat();
                ProxyAddressesSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(ProxyAddressesSheet);
        }

        /// <summary>
        /// Builds the Service Plans sheet from three dictionaries keyed by service plan, holding
        /// the name, provisioning status and applies-to value, merged into rows by key.
        /// </summary>
        public static void CloudServicePlans(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet ServicePlansSheet = new Worksheet();
            ServicePlansSheet.Name = IL8NHelper._getstring(category, "S52", "Service Plans");
            ServicePlansSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S53", "Service Plan Name"));
            ServicePlansSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S54", "Provisioning Status"));
            ServicePlansSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S55", "Applies To"));

            int numColumns = 3;
            int[] colWidths = new int[numColumns];
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = ServicePlansSheet[c, 1].Value.Length;
                ServicePlansSheet[c, 1].Format = cellFormatColumnHeadingFill;
                dictionaries[c - 1] = new Dictionary<string, string>();
            }
            // The helper fills the three dictionaries by reference in heading order.
            MicrosoftCloudReportHelperNA.PopulateServicePlansTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2]);
            Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
            bool containsDataForTable = true;
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                int currRow = 1;
                int nextRow = 2;
                // currRow is the column index. The first dictionary fixes each plan's row in
                // userIdIndex, and later dictionaries reuse that row for known keys.
                foreach (Dictionary<string, string> dictionary in dictionaries)
                {
                    nextRow = 2;
                    int currentIndexSlot = 0;
                    foreach (KeyValuePair<string, string> userEntry in dictionary)
                    {
                        currentIndexSlot = 0;
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            ServicePlansSheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            ServicePlansSheet[currRow, nextRow] = new Cell(userEntry.Value);
                        }
                        nextRow++;
                    }
                    currRow++;
                }
                // Styling pass: gaps become empty cells, rows are banded, widths grow to the cell
                // text and long text wraps.
                for (int i = 2; i < nextRow; i++)
                {
                    for (int j = 0, k = 1; k < currRow; k++)
                    {
                        if (ServicePlansSheet[k, i] == null) ServicePlansSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            ServicePlansSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else ServicePlansSheet[k, i].Format = cellFormatClearBanding;
                        if (ServicePlansSheet[k, i].Value.Length > colWidths[k - 1])
                        {
                            colWidths[k - 1] = ServicePlansSheet[k, i].Value.Length;
                        }
                        if (ServicePlansSheet[k, i].Value.Length > CELLWIDTHLIMIT && ServicePlansSheet[k, i].Value.Length > j)
                        {
                            ServicePlansSheet[k, i].Format.ApplyAlignment = true;
                            ServicePlansSheet[k, i].Format.Alignment = new CellAlignment();
                            ServicePlansSheet[k, i].Format.Alignment.WrapText = true;
                            j = ServicePlansSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    ServicePlansSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter spans columns A to C down to row nextRow.
                ServicePlansSheet.AutoFilter = new AutoFilter("A1:C" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder.
                ServicePlansSheet = new Worksheet();
                ServicePlansSheet.Name = IL8NHelper._getstring(category, "S52", "Service Plans");
                ServicePlansSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S52", "Service Plans") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                ServicePlansSheet[1, 1].Format = new CellFormat();
                ServicePlansSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(ServicePlansSheet);
        }

        /// <summary>
        /// Builds the Subscribed SKUs sheet with eight columns. Dictionaries 0 to 5 and 7 give text
        /// columns keyed by SKU. Column 7 comes from a separate map of SKU to service plan names
        /// and is shown as a newline-separated list with a taller row.
        /// </summary>
        public static void CloudSubscribedSKUs(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet SubscribedSKUsSheet = new Worksheet();
            SubscribedSKUsSheet.Name = IL8NHelper._getstring(category, "S56", "Subscribed SKUs");
            SubscribedSKUsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S57", "SKU Part Number"));
            SubscribedSKUsSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S58", "Capability Status"));
            SubscribedSKUsSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S59", "Consumed Units"));
            SubscribedSKUsSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S60", "Prepaid Units Enabled"));
            SubscribedSKUsSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S61", "Prepaid Units Suspended"));
            SubscribedSKUsSheet[6, 1] = new Cell(IL8NHelper._getstring(category, "S62", "Prepaid Units Warning"));
            SubscribedSKUsSheet[7, 1] = new Cell(IL8NHelper._getstring(category, "S63", "Service Plans"));
            SubscribedSKUsSheet[8, 1] = new Cell(IL8NHelper._getstring(category, "S64", "Applies To"));
            int numColumns = 8;
            int[] colWidths = new int[numColumns];
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = SubscribedSKUsSheet[c, 1].Value.Length;
                SubscribedSKUsSheet[c, 1].Format = cellFormatColumnHeadingFill;
                dictionaries[c - 1] = new Dictionary<string, string>();
            }
            Dictionary<string, List<string>> dictForSkuPartNumberAndServices = new Dictionary<string, List<string>>();
            // dictionaries[6] is not passed. The helper's service map takes that position, and
            // dictionaries[7] supplies the Applies To column.
            MicrosoftCloudReportHelperNA.PopulateSubscribedSKUsTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictForSkuPartNumberAndServices, ref dictionaries[7]);
            Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
            bool containsDataForTable = true;
            // The table is treated as missing only when every passed dictionary and the service
            // map are empty.
            if (dictForSkuPartNumberAndServices.Count == 0 && dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[5].Count == 0 && dictionaries[7].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                // bodyHieghts counts text lines per sheet row. It is sized from the SKU count plus
                // the heading row; slot 0 is the heading, fixed at 1, and slot n - 1 belongs to
                // row n.
                int[] bodyHieghts = new int[dictionaries[0].Count + 1];
                bodyHieghts[0] = 1;
                int currRow = 1;
                int nextRow = 2;
                int currentIndexSlot;
                for (int i =0; i < dictionaries.Length; i++)
                {
                    nextRow = 2;
                    currentIndexSlot = 0;
                    // Column 7 comes from the service-plan map instead of dictionaries[6]. Each
                    // list is joined with newlines, each name adds one line to its row's height,
                    // and the width tracks the longest single name plus one.
                    if (i == 6)
                    {
                        foreach (KeyValuePair<string, List<string>> userEntry in dictForSkuPartNumberAndServices)
                        {                            
                            if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                            {
                                string serviceString = "";
                                foreach (string service in userEntry.Value)
                                {
                                    serviceString +=  service;
                                    if (!service.Equals(userEntry.Value.Last())) { serviceString += System.Environment.NewLine; }
                                    // A known key uses its recorded row, so the height slot is
                                    // that row minus one. For example, a SKU on row 3 with four
                                    // plans raises bodyHieghts[2] from 0 to 4, giving a 60-point
                                    // row.
                                    bodyHieghts[currentIndexSlot - 1]++;
                                    if (service.Length > colWidths[currRow - 1]) colWidths[currRow - 1] = service.Length + 1;
                                }
                                SubscribedSKUsSheet[currRow, (currentIndexSlot)] = new Cell(serviceString);

                            }
                            else
                            {
                                userIdIndex.Add(userEntry.Key, nextRow);
                                string serviceString = "";
                                foreach (string service in userEntry.Value)
                                {
                                    serviceString += service;
                                    if (!service.Equals(userEntry.Value.Last())) { serviceString += System.Environment.NewLine; }
                                    bodyHieghts[nextRow-1]++;
                                    if (service.Length > colWidths[currRow - 1]) colWidths[currRow - 1] = service.Length + 1;
                                }
                                SubscribedSKUsSheet[currRow, nextRow] = new Cell(serviceString);
                            }
                            nextRow++;                            
                        }
                    }
                    else
                    {
                        // The other columns use the key-to-row map like the rest of the sheets:
                        // first sight records a row, and repeats reuse it.
                        foreach (KeyValuePair<string, string> userEntry in dictionaries[i])
                        {                            
                            if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                            {
                                SubscribedSKUsSheet[currRow, (currentIndexSlot)] = new Cell(userEntry.Value);                                
                            }
                            else
                            {
                                userIdIndex.Add(userEntry.Key, nextRow);                                
                                SubscribedSKUsSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            }
                            nextRow++;
                        }
                    }
                    currRow++;
                }
                // Styling pass over the data rows and columns 1 to 8, with j tracking the longest
                // wrapped length in each row.
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        // An empty value is replaced with a single-space cell before styling.
                        if (String.IsNullOrEmpty(SubscribedSKUsSheet[k, i].Value)) SubscribedSKUsSheet[k, i] = new Cell(" ");
                        if ((i % 2) == 0)
                        {
                            SubscribedSKUsSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else SubscribedSKUsSheet[k, i].Format = cellFormatClearBanding;
                        // Column 7 is left out of width growth here, because its joined text
                        // counts every plan; its width was already set from single plan names.
                        if (k != 7 && SubscribedSKUsSheet[k, i].Value.Length > colWidths[k - 1] && (object)SubscribedSKUsSheet[k, i].Value != null) colWidths[k - 1] = SubscribedSKUsSheet[k, i].Value.Length;
                        // Cells outside column 7 that wrap are also top-aligned. Column 7 wraps
                        // under the same length rule but keeps its default vertical alignment.
                        if (k != 7 && SubscribedSKUsSheet[k, i].Value.Length > CELLWIDTHLIMIT && SubscribedSKUsSheet[k, i].Value.Length > j)
                        {
                            SubscribedSKUsSheet[k, i].Format.ApplyAlignment = true;
                            SubscribedSKUsSheet[k, i].Format.Alignment = new CellAlignment();
                            SubscribedSKUsSheet[k, i].Format.Alignment.WrapText = true;
                            SubscribedSKUsSheet[k, i].Format.Alignment.VerticalAlignment = VerticalAlignment.Top;
                            j = SubscribedSKUsSheet[k, i].Value.Length;
                        }
                        if (k == 7 && SubscribedSKUsSheet[k, i].Value.Length > CELLWIDTHLIMIT && SubscribedSKUsSheet[k, i].Value.Length > j)
                        {
                            SubscribedSKUsSheet[k, i].Format.ApplyAlignment = true;
                            SubscribedSKUsSheet[k, i].Format.Alignment = new CellAlignment();
                            SubscribedSKUsSheet[k, i].Format.Alignment.WrapText = true;
                            j = SubscribedSKUsSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    SubscribedSKUsSheet.Columns.Add(column);
                    currRow++;
                }
                nextRow = 0;
                // Row heights follow the enumeration order of the sheet's rows. The heading gets 1
                // line, or 15 points, and each data row its line count times 15. nextRow ends as
                // the row count and becomes the filter's last row.
                foreach (Independentsoft.Office.Spreadsheet.Row row in SubscribedSKUsSheet.Rows)
                {
                    row.Height = bodyHieghts[nextRow] * 15;
                    row.HasCustomHeight = true;
                    nextRow++;
                }

                SubscribedSKUsSheet.AutoFilter = new AutoFilter("A1:H" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder, so no headings remain.
                SubscribedSKUsSheet = new Worksheet();
                SubscribedSKUsSheet.Name = IL8NHelper._getstring(category, "S56", "Subscribed SKUs");
                SubscribedSKUsSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S56", "Subscribed SKUs") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                SubscribedSKUsSheet[1, 1].Format = new CellFormat();
                SubscribedSKUsSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(SubscribedSKUsSheet);
        }

        /// <summary>
        /// Builds the Partner Relationships sheet with display name, default domain and contract
        /// type columns, merged into rows by partner key.
        /// </summary>
        public static void CloudPartnerRelationships(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet PartnerRelationshipSheet = new Worksheet();
            PartnerRelationshipSheet.Name = IL8NHelper._getstring(category, "S113", "Partner Relationships");
            PartnerRelationshipSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S95", "Display Name "));
            PartnerRelationshipSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S114", "Default Domain Name"));
            PartnerRelationshipSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S115", "Contract Type"));
            int numColumns = 3;
            int[] colWidths = new int[numColumns];
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = PartnerRelationshipSheet[c, 1].Value.Length;
                dictionaries[c - 1] = new Dictionary<string, string>();
                PartnerRelationshipSheet[c, 1].Format = cellFormatColumnHeadingFill;
            }
            // The argument order puts the helper's first out-dictionary in column 3, and its
            // second and third in columns 1 and 2.
            MicrosoftCloudReportHelperNA.PopulatePartnerRelationshipTable(cloudData, ref dictionaries[2], ref dictionaries[0], ref dictionaries[1]);            
            bool containsDataForTable = true;
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                int currentIndexSlot;
                // currRow is the column index. Widths grow during writing, so the later pass only
                // bands and wraps.
                foreach (Dictionary<string, string> dictionary in dictionaries)
                {
                    nextRow = 2;
                    foreach (KeyValuePair<string, string> userEntry in dictionary)
                    {
                        currentIndexSlot = 0;
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            PartnerRelationshipSheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            PartnerRelationshipSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        nextRow++;
                    }
                    currRow++;
                }
                // Banding and wrapping over rows 2 to nextRow - 1, creating empty cells where no
                // dictionary supplied a value.
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        if (PartnerRelationshipSheet[k, i] == null) PartnerRelationshipSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            PartnerRelationshipSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else PartnerRelationshipSheet[k, i].Format = cellFormatClearBanding;
                        if (PartnerRelationshipSheet[k, i].Value.Length > CELLWIDTHLIMIT && PartnerRelationshipSheet[k, i].Value.Length > j)
                        {
                            PartnerRelationshipSheet[k, i].Format.ApplyAlignment = true;
                            PartnerRelationshipSheet[k, i].Format.Alignment = new CellAlignment();
                            PartnerRelationshipSheet[k, i].Format.Alignment.WrapText = true;
                            j = PartnerRelationshipSheet[k, i].Value.Length;
                        }
                    }
                }
                // The filter spans columns A to C. It is set before the widths, and the two steps
                // do not depend on each other.
                PartnerRelationshipSheet.AutoFilter = new AutoFilter("A1:C" + nextRow.ToString());
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    PartnerRelationshipSheet.Columns.Add(column);
                    currRow++;
                }
            }
            else
            {
                // Fresh worksheet for the placeholder.
                PartnerRelationshipSheet = new Worksheet();
                PartnerRelationshipSheet.Name = IL8NHelper._getstring(category, "S113", "Partner Relationships");
                PartnerRelationshipSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S113", "Partner Relationships") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                PartnerRelationshipSheet[1, 1].Format = new CellFormat();
                PartnerRelationshipSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(PartnerRelationshipSheet);
        }

        /// <summary>
        /// Builds the cloud-only groups sheet from seven dictionaries keyed by group, one per
        /// column, merged into rows by key. Column widths grow while writing, and the later pass
        /// only bands and wraps.
        /// </summary>
        public static void CloudGroupsCloudOnly(Workbook workbook, CloudData cloudData)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet GroupsCloudOnlySheet = new Worksheet();
            GroupsCloudOnlySheet.Name = IL8NHelper._getstring(category,"S65","Groups - Cloud Only");
            GroupsCloudOnlySheet[1, 1] = new Cell(IL8NHelper._getstring(category,"S66","Display Name "));
            GroupsCloudOnlySheet[2, 1] = new Cell(IL8NHelper._getstring(category,"S67","Description"));
            GroupsCloudOnlySheet[3, 1] = new Cell(IL8NHelper._getstring(category,"S68","Mail"));
            GroupsCloudOnlySheet[4, 1] = new Cell(IL8NHelper._getstring(category,"S69","Mail Enabled"));
            GroupsCloudOnlySheet[5, 1] = new Cell(IL8NHelper._getstring(category,"S70","Mail Nickname"));
            GroupsCloudOnlySheet[6, 1] = new Cell(IL8NHelper._getstring(category,"S71","Security Enabled"));
            GroupsCloudOnlySheet[7, 1] = new Cell(IL8NHelper._getstring(category,"S72","Visibility"));
            int numColumns = 7;
            int[] colWidths = new int[numColumns];
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns];
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = GroupsCloudOnlySheet[c, 1].Value.Length;
                dictionaries[c - 1] = new Dictionary<string, string>();
                GroupsCloudOnlySheet[c, 1].Format = cellFormatColumnHeadingFill;
            }
            // The helper fills all seven dictionaries by reference, in heading order.
            MicrosoftCloudReportHelperNA.PopulateGroupsCloudOnlyTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictionaries[6]);
            bool containsDataForTable = true;
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[5].Count == 0 && dictionaries[6].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                int currentIndexSlot;
                // currRow is the column index. userIdIndex fixes each group's row the first time
                // its key appears.
                foreach (Dictionary<string, string> dictionary in dictionaries)
                {
                    nextRow = 2;
                    foreach (KeyValuePair<string, string> userEntry in dictionary)
                    {
                        currentIndexSlot = 0;
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            GroupsCloudOnlySheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            GroupsCloudOnlySheet[currRow, nextRow] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        nextRow++;
                    }
                    currRow++;
                }
                // Styling pass: empty positions get blank cells, rows are banded by parity and
                // long text wraps.
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        if (GroupsCloudOnlySheet[k, i] == null) GroupsCloudOnlySheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            GroupsCloudOnlySheet[k, i].Format = cellFormatColorBanding;
                        }
                        else GroupsCloudOnlySheet[k, i].Format = cellFormatClearBanding;
                        if (GroupsCloudOnlySheet[k, i].Value.Length > CELLWIDTHLIMIT && GroupsCloudOnlySheet[k, i].Value.Length > j)
                        {
                            GroupsCloudOnlySheet[k, i].Format.ApplyAlignment = true;
                            GroupsCloudOnlySheet[k, i].Format.Alignment = new CellAlignment();
                            GroupsCloudOnlySheet[k, i].Format.Alignment.WrapText = true;
                            j = GroupsCloudOnlySheet[k, i].Value.Length;
                        }
                    }
                }
                // The filter spans columns A to G down to row nextRow.
                GroupsCloudOnlySheet.AutoFilter = new AutoFilter("A1:G" + nextRow.ToString());
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    GroupsCloudOnlySheet.Columns.Add(column);
                    currRow++;
                }
            }
            else
            {
                // Fresh worksheet for the placeholder.
                GroupsCloudOnlySheet = new Worksheet();
                GroupsCloudOnlySheet.Name = IL8NHelper._getstring(category, "S65", "Groups - Cloud Only");
                GroupsCloudOnlySheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S65", "Groups - Cloud Only") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                GroupsCloudOnlySheet[1, 1].Format = new CellFormat();
                GroupsCloudOnlySheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(GroupsCloudOnlySheet);
        }

        /// <summary>
        /// Builds the synced-groups sheet. The helper fills ten dictionaries, and dictionaries[7]
        /// is skipped, so dictionaries 0 to 6 fill columns 1 to 7 and dictionaries 8 and 9 fill
        /// columns 8 and 9.
        /// </summary>
        public static void CloudGroupsOnPremiseSynced(Workbook workbook, CloudData cloudData, IReportStyle reportStyle)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet GroupsOnPremiseSyncedSheet = new Worksheet();
            GroupsOnPremiseSyncedSheet.Name = IL8NHelper._getstring(category,"S73","Groups - On Premise Synced");
            GroupsOnPremiseSyncedSheet[1, 1] = new Cell(IL8NHelper._getstring(category,"S74","Display Name"));
            GroupsOnPremiseSyncedSheet[2, 1] = new Cell(IL8NHelper._getstring(category,"S75","Description"));
            GroupsOnPremiseSyncedSheet[3, 1] = new Cell(IL8NHelper._getstring(category,"S76","Mail"));
            GroupsOnPremiseSyncedSheet[4, 1] = new Cell(IL8NHelper._getstring(category,"S77","Mail Enabled"));
            GroupsOnPremiseSyncedSheet[5, 1] = new Cell(IL8NHelper._getstring(category,"S78","Mail Nickname"));
            GroupsOnPremiseSyncedSheet[6, 1] = new Cell(IL8NHelper._getstring(category,"S79","Security Enabled"));
            GroupsOnPremiseSyncedSheet[7, 1] = new Cell(IL8NHelper._getstring(category,"S80","On Premise Domain (NetBIOS Name)"));
            GroupsOnPremiseSyncedSheet[8, 1] = new Cell(IL8NHelper._getstring(category,"S81","Sync Enabled"));
            GroupsOnPremiseSyncedSheet[9, 1] = new Cell(IL8NHelper._getstring(category,"S82","Last Synced"));

            int numColumns = 9;
            int[] colWidths = new int[numColumns];
            // The array has one more slot than there are columns, because one helper output is not
            // shown.
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns + 1];

            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = GroupsOnPremiseSyncedSheet[c, 1].Value.Length;
                GroupsOnPremiseSyncedSheet[c, 1].Format = cellFormatColumnHeadingFill;
                dictionaries[c - 1] = new Dictionary<string, string>();
            }
            dictionaries[9] = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateGroupsOnPremiseSyncTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictionaries[6], ref dictionaries[7], ref dictionaries[8], ref dictionaries[9]);
            bool containsDataForTable = true;
            // The placeholder is used only when all ten dictionaries are empty, including the one
            // that is not displayed.
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[5].Count == 0 && dictionaries[6].Count == 0 && dictionaries[7].Count == 0 && dictionaries[8].Count == 0 && dictionaries[9].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
                int currRow = 1;
                int nextRow = 2;
                int currentIndexSlot = 0;
                for(int i = 0; i < 10; i++)
                {
                    nextRow = 2;
                    // continue also skips the currRow increment, and that is what shifts
                    // dictionaries 8 and 9 onto columns 8 and 9.
                    if(i == 7) { continue; }
                    foreach (KeyValuePair<string, string> userEntry in dictionaries[i])
                    {
                        currentIndexSlot = 0;                        
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            // Dates are converted only where the column's heading cell in row 1
                            // reads exactly "Last Synced"; other values are written unchanged.
                            // Width is measured on the raw value, not on the formatted date.
                            if (GroupsOnPremiseSyncedSheet[currRow, 1].Value == "Last Synced") {
                                GroupsOnPremiseSyncedSheet[currRow, (currentIndexSlot)] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(userEntry.Value, null)); 
                            }
                            else GroupsOnPremiseSyncedSheet[currRow, (currentIndexSlot)] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            if (GroupsOnPremiseSyncedSheet[currRow, 1].Value == "Last Synced")
                            {
                                GroupsOnPremiseSyncedSheet[currRow, nextRow] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(userEntry.Value, null));
                            }
                            else GroupsOnPremiseSyncedSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        nextRow++;
                    }
                    currRow++;
                }
                // Styling pass over columns 1 to 9: fills gaps, bands rows and wraps long text.
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        if (GroupsOnPremiseSyncedSheet[k, i] == null) GroupsOnPremiseSyncedSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            GroupsOnPremiseSyncedSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else GroupsOnPremiseSyncedSheet[k, i].Format = cellFormatClearBanding;
                        if (GroupsOnPremiseSyncedSheet[k, i].Value.Length > CELLWIDTHLIMIT && GroupsOnPremiseSyncedSheet[k, i].Value.Length > j)
                        {
                            GroupsOnPremiseSyncedSheet[k, i].Format.ApplyAlignment = true;
                            GroupsOnPremiseSyncedSheet[k, i].Format.Alignment = new CellAlignment();
                            GroupsOnPremiseSyncedSheet[k, i].Format.Alignment.WrapText = true;
                            j = GroupsOnPremiseSyncedSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    GroupsOnPremiseSyncedSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter covers columns A to I.
                GroupsOnPremiseSyncedSheet.AutoFilter = new AutoFilter("A1:I" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder.
                GroupsOnPremiseSyncedSheet = new Worksheet();
                GroupsOnPremiseSyncedSheet.Name = IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced");
                GroupsOnPremiseSyncedSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S73", "Groups - On Premise Synced") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                GroupsOnPremiseSyncedSheet[1, 1].Format = new CellFormat();
                GroupsOnPremiseSyncedSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(GroupsOnPremiseSyncedSheet);
        }

        /// <summary>
        /// Builds the Users sheet. Columns 1 to 4 come from the name and job-title dictionaries,
        /// merged by user id. Columns 5 to 10 are then filled by looking each user id up in
        /// userIdIndex, so only users already placed by the first four dictionaries get admin, MFA,
        /// mail, status or login values.
        /// </summary>
        public static void CloudUsers(Workbook workbook, CloudData cloudData, IReportStyle reportStyle)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet UsersSheet = new Worksheet();
            UsersSheet.Name = IL8NHelper._getstring(category, "S83", "Users");
            UsersSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S84", "Display Name"));
            UsersSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S85", "Given Name"));
            UsersSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S86", "Surname"));
            UsersSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S87", "Job Title"));
            UsersSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S88", "Admin"));
            UsersSheet[6, 1] = new Cell(IL8NHelper._getstring(category, "S89", "Global Admin"));
            UsersSheet[7, 1] = new Cell(IL8NHelper._getstring(category, "S90", "MFA Enabled"));
            UsersSheet[8, 1] = new Cell(IL8NHelper._getstring(category, "S91", "Mail"));
            UsersSheet[9, 1] = new Cell(IL8NHelper._getstring(category, "S92", "Enabled/Disabled"));
            UsersSheet[10, 1] = new Cell(IL8NHelper._getstring(category, "S93", "Last Login"));
            int numColumns = 10;
            int[] colWidths = new int[numColumns];
            
            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = UsersSheet[c, 1].Value.Length;
                UsersSheet[c, 1].Format = cellFormatColumnHeadingFill;
            }
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[6];
            for (int i = 0; i < dictionaries.Length; i++) dictionaries[i] = new Dictionary<string, string>();
            Dictionary<string, MicrosoftCloudLoginDate> userIdToLastLogin = new Dictionary<string, MicrosoftCloudLoginDate>();
            Dictionary<string, bool> userIdToIsEnabledDict = new Dictionary<string, bool>();
            // The helper fills six dictionaries, a last-login map and an enabled map.
            // dictionaries[4] later supplies mail for column 8.
            MicrosoftCloudReportHelperNA.PopulateUsersTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4]
                , ref dictionaries[5], ref userIdToLastLogin, ref userIdToIsEnabledDict, false, null, true, false);
            
            Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
            HashSet<string> mfaProtectedUserIds;
            HashSet<string> allAzureAdminRoleUserIds = new HashSet<string>();
            HashSet<string> globalAppAdminRoleUserIds = new HashSet<string>();
            // The MFA set may be null. The admin call fills both admin id sets and returns a flag
            // that decides whether they are applied.
            mfaProtectedUserIds = MicrosoftCloudReportHelperNA.GetMFAUserIds(cloudData);
            bool hasAdminUsers = MicrosoftCloudReportHelperNA.GetAdminUserIds(cloudData, ref allAzureAdminRoleUserIds, ref globalAppAdminRoleUserIds );
            bool containsDataForTable = true;
            // Only dictionaries 0 to 4 decide whether the table exists.
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0) containsDataForTable = false;
            
            if (containsDataForTable)
            {
                int currRow = 1; int nextRow = 2; int currentIndexSlot = 0;

                // currRow is the column index. Passes 0 to 3 fill columns 1 to 4 and leave currRow
                // at 5.
                for (int i = 0; i < 4; i++)
                {
                    nextRow = 2;
                    foreach (KeyValuePair<string, string> userEntry in dictionaries[i])
                    {
                        currentIndexSlot = 0;                        
                        if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                        {
                            UsersSheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;                            
                        }
                        else
                        {
                            userIdIndex.Add(userEntry.Key, nextRow);
                            UsersSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            if (colWidths[currRow - 1] < userEntry.Value.Length) colWidths[currRow - 1] = userEntry.Value.Length;
                        }
                        nextRow++;
                    }
                    currRow++;
                }

                
                // Admin and Global Admin start as "No" for rows 2 to nextRow - 1, where nextRow
                // comes from the job-title pass. Ids found in the admin sets are flipped to "Yes"
                // below.
                for (int nextColTracker = 2; nextColTracker < nextRow; nextColTracker++)
                {
                    UsersSheet[currRow, nextColTracker] = new Cell(IL8NHelper._getstring(category, "S105", "No"));
                    UsersSheet[currRow + 1, nextColTracker] = new Cell(IL8NHelper._getstring(category, "S105", "No"));                      
                }



                // Admin ids mark column 5 and global admin ids mark column 6. Ids without a row
                // are ignored.
                if (hasAdminUsers)
                {
                    foreach (string adminId in allAzureAdminRoleUserIds)
                    {
                        if (userIdIndex.TryGetValue(adminId, out currentIndexSlot))
                        {
                            UsersSheet[currRow, currentIndexSlot] = new Cell(IL8NHelper._getstring(category, "S104", "Yes"));
                        }
                    }
                    currRow++;
                    foreach (string gAdmin in globalAppAdminRoleUserIds)
                    {
                        if (userIdIndex.TryGetValue(gAdmin, out currentIndexSlot))
                        {
                            UsersSheet[currRow, currentIndexSlot] = new Cell(IL8NHelper._getstring(category, "S104", "Yes"));
                        }
                    }
                    currRow++;
                }
                else
                {
                    // Without admin data both columns stay "No", and currRow still jumps two
                    // columns so MFA lands in column 7.
                    currRow = currRow + 2;
                }
                
                // With an MFA set, listed users get "Yes" and every other row in the range gets
                // "No". Without one, the MFA column stays empty until the styling pass adds blank
                // cells.
                if (mfaProtectedUserIds != null)
                {
                    foreach (string mfaId in mfaProtectedUserIds)
                    {
                        if (userIdIndex.TryGetValue(mfaId, out currentIndexSlot))
                        {
                            UsersSheet[currRow, currentIndexSlot] = new Cell(IL8NHelper._getstring(category, "S104", "Yes"));
                        }
                    }
                    //Normalize row to say enabled or no
                    for (int nextColTracker = 2; nextColTracker < nextRow; nextColTracker++)
                    {
                        if ((object)UsersSheet[currRow, nextColTracker] == null) { UsersSheet[currRow, nextColTracker] = new Cell(IL8NHelper._getstring(category, "S105", "No")); }
                    }
                }
                currRow++;

                // Mail from dictionaries[4] goes in column 8, and its width grows to the longest
                // address.
                foreach (KeyValuePair<string, string> mailData in dictionaries[4])
                {
                    if (userIdIndex.TryGetValue(mailData.Key, out currentIndexSlot))
                    {
                        UsersSheet[currRow, currentIndexSlot] = new Cell(mailData.Value);
                        if (mailData.Value.Length > colWidths[currRow - 1])
                        { colWidths[currRow - 1] = mailData.Value.Length; }
                    }

                }
                currRow++;
                // Column 9 shows Enabled or Disabled from the enabled map, with the width measured
                // on the localized word.
                foreach (KeyValuePair<string, bool> enabledData in userIdToIsEnabledDict)
                {
                    if (userIdIndex.TryGetValue(enabledData.Key, out currentIndexSlot))
                    {
                        if (enabledData.Value) UsersSheet[currRow, currentIndexSlot] = new Cell(IL8NHelper._getstring(category, "S106", "Enabled"));
                        else UsersSheet[currRow, currentIndexSlot] = new Cell(IL8NHelper._getstring(category, "S107", "Disabled"));
                        if (UsersSheet[currRow, currentIndexSlot].Value.Length > colWidths[currRow - 1])
                        { colWidths[currRow - 1] = UsersSheet[currRow, currentIndexSlot].Value.Length; }
                    }
                }

                currRow++;
                // Column 10 takes the login date's ToString text, which follows the current thread
                // culture, and the report style then reformats it with time zone conversion.
                foreach (KeyValuePair<string, MicrosoftCloudLoginDate> lastLoginData in userIdToLastLogin)
                {
                    if (userIdIndex.TryGetValue(lastLoginData.Key, out currentIndexSlot))
                    {
                        String lastLogin = reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(lastLoginData.Value.LoginDate.ToString(), null);
                        UsersSheet[currRow, currentIndexSlot] = new Cell(lastLogin);
                        if (lastLogin.Length > colWidths[currRow - 1])
                        { colWidths[currRow - 1] = lastLogin.Length; }
                    }
                }
                // currRow ends at 11, so styling covers columns 1 to 10.
                currRow++;
                for (int i = 2; i < nextRow; i++)
                {
                    int j = 0;
                    for (int k = 1; k < currRow; k++)
                    {
                        if (UsersSheet[k, i] == null) UsersSheet[k, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            UsersSheet[k, i].Format = cellFormatColorBanding;
                        }
                        else UsersSheet[k, i].Format = cellFormatClearBanding;
                        if (UsersSheet[k, i].Value.Length > CELLWIDTHLIMIT && UsersSheet[k, i].Value.Length > j)
                        {
                            UsersSheet[k, i].Format.ApplyAlignment = true;
                            UsersSheet[k, i].Format.Alignment = new CellAlignment();
                            UsersSheet[k, i].Format.Alignment.WrapText = true;
                            j = UsersSheet[k, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    UsersSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter spans columns A to J down to row nextRow.
                UsersSheet.AutoFilter = new AutoFilter("A1:J" + nextRow.ToString());
                // The note sits in column 1 at nextRow + 1, one blank row under the table.
                UsersSheet[1, nextRow + 1] = new Cell(IL8NHelper._getstring(category,"S117","Note: This table lists only accounts that have administrative access through a built-in administrator role. Some accounts may be given specific administrative privileges through custom roles and permissions."));
            }
            else
            {
                // Fresh worksheet for the placeholder.
                UsersSheet = new Worksheet();
                UsersSheet.Name = IL8NHelper._getstring(category, "S83", "Users");
                UsersSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S83", "Users") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                UsersSheet[1, 1].Format = new CellFormat();
                UsersSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(UsersSheet);
        }

        /// <summary>
        /// Builds the Devices sheet. Nine dictionaries are filled and dictionaries[5] is skipped,
        /// so dictionaries 0 to 4 fill columns 1 to 5 and 6 to 8 fill columns 6 to 8, with rows
        /// aligned by device key.
        /// </summary>
        public static void CloudDevices(Workbook workbook, CloudData cloudData, IReportStyle reportStyle)
        {
            CellFormat cellFormatTitleFormat = GetCellFormatTitleFormat();
            CellFormat cellFormatSectionHeadingFormat = GetCellFormatSectionHeadingFormat();
            CellFormat cellFormatColumnHeadingFill = GetCellFormatColumnHeadingFill();
            CellFormat cellFormatColorBanding = GetCellFormatColorBandingFormat();
            CellFormat cellFormatClearBanding = GetCellFormatClearBandingFormat();
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();

            Worksheet DevicesSheet = new Worksheet();
            DevicesSheet.Name = IL8NHelper._getstring(category, "S94", "Devices");
            DevicesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S95", "Display Name"));            
            DevicesSheet[2, 1] = new Cell(IL8NHelper._getstring(category, "S96", "OS Name"));
            DevicesSheet[3, 1] = new Cell(IL8NHelper._getstring(category, "S97", "OS Version"));
            DevicesSheet[4, 1] = new Cell(IL8NHelper._getstring(category, "S98", "Physical IDs"));
            DevicesSheet[5, 1] = new Cell(IL8NHelper._getstring(category, "S99", "Profile Type"));
            DevicesSheet[6, 1] = new Cell(IL8NHelper._getstring(category, "S100", "Trust Type"));
            DevicesSheet[7, 1] = new Cell(IL8NHelper._getstring(category, "S101", "Approximate Last Sign In"));
            DevicesSheet[8, 1] = new Cell(IL8NHelper._getstring(category, "S102", "Owner"));
            int numColumns = 8;
            int[] colWidths = new int[numColumns];
            // The ninth slot exists because one helper output is skipped when writing.
            Dictionary<string, string>[] dictionaries = new Dictionary<string, string>[numColumns + 1]; // + 1 for Owner          

            for (int c = 1; c <= numColumns; c++)
            {
                colWidths[c - 1] = DevicesSheet[c, 1].Value.Length;
                DevicesSheet[c, 1].Format = cellFormatColumnHeadingFill;
                dictionaries[c - 1] = new Dictionary<string, string>();
            }
            dictionaries[8] = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateDevicesTable(cloudData, ref dictionaries[0], ref dictionaries[1], ref dictionaries[2], ref dictionaries[3], ref dictionaries[4], ref dictionaries[5], ref dictionaries[6], ref dictionaries[7], ref dictionaries[8], null);
            Dictionary<string, int> userIdIndex = new Dictionary<string, int>();
            bool containsDataForTable = true;
            // The data check leaves out dictionaries[5], matching the dictionary that is never
            // written.
            if (dictionaries[0].Count == 0 && dictionaries[1].Count == 0 && dictionaries[2].Count == 0 && dictionaries[3].Count == 0 && dictionaries[4].Count == 0 && dictionaries[6].Count == 0 && dictionaries[7].Count == 0 && dictionaries[8].Count == 0)
            {
                containsDataForTable = false;
            }
            if (containsDataForTable)
            {
                
                int currRow = 1;
                int nextRow = 2;
                int currentIndexSlot = 0;                
                for (int i = 0; i <= numColumns; i++)
                {
                    nextRow = 2;
                    currentIndexSlot = 0;
                    // continue skips the currRow increment, so dictionaries[6] lands in column 6.
                    if (i == 5) { continue;  }
                    else if (i == 7)
                    {                        
                        foreach (KeyValuePair<string, string> userEntry in dictionaries[i])
                        {                            
                            if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                            {
                                // Only dictionaries[7], in column 7, takes this branch. Dates are
                                // converted only when that column's heading reads exactly
                                // "Approximate Last Sign In"; otherwise the value is written
                                // unchanged.
                                if (DevicesSheet[currRow, 1].Value == "Approximate Last Sign In")
                                {
                                    DevicesSheet[currRow, (currentIndexSlot)] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(userEntry.Value, null));  
                                }
                                else DevicesSheet[currRow, (currentIndexSlot)] = new Cell(userEntry.Value);

                            }
                            else
                            {
                                userIdIndex.Add(userEntry.Key, nextRow);
                                if (DevicesSheet[currRow, 1].Value == "Approximate Last Sign In")
                                {
                                    DevicesSheet[currRow, nextRow] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(userEntry.Value, null));

                                }
                                else DevicesSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            }
                            nextRow++;
                        }
                    }
                    else {
                        foreach (KeyValuePair<string, string> userEntry in dictionaries[i])
                        {
                            if (userIdIndex.TryGetValue(userEntry.Key, out currentIndexSlot))
                            {
                                DevicesSheet[currRow, currentIndexSlot] = new Cell(userEntry.Value);
                            }
                            else
                            {
                                userIdIndex.Add(userEntry.Key, nextRow);
                                DevicesSheet[currRow, nextRow] = new Cell(userEntry.Value);
                            }
                            nextRow++;
                        }
                    }
                    currRow++;
                }
                // The styling pass also computes the column widths, since no width is measured
                // while writing.
                for (int i = 2; i < nextRow; i++)
                {
                    int wrapTracker = 0;
                    for (int finalExpansion = 1; finalExpansion < currRow; finalExpansion++)
                    {
                        if (DevicesSheet[finalExpansion, i] == null) DevicesSheet[finalExpansion, i] = new Cell("");
                        if ((i % 2) == 0)
                        {
                            DevicesSheet[finalExpansion, i].Format = cellFormatColorBanding;
                        }
                        else DevicesSheet[finalExpansion, i].Format = cellFormatClearBanding;
                        if (DevicesSheet[finalExpansion, i].Value.Length > colWidths[finalExpansion - 1])
                        {
                            colWidths[finalExpansion - 1] = DevicesSheet[finalExpansion, i].Value.Length;
                        }
                        if (DevicesSheet[finalExpansion, i].Value.Length > CELLWIDTHLIMIT && DevicesSheet[finalExpansion, i].Value.Length > wrapTracker)
                        {
                            DevicesSheet[finalExpansion, i].Format.ApplyAlignment = true;
                            DevicesSheet[finalExpansion, i].Format.Alignment = new CellAlignment();
                            DevicesSheet[finalExpansion, i].Format.Alignment.WrapText = true;
                            wrapTracker = DevicesSheet[finalExpansion, i].Value.Length;
                        }
                    }
                }
                currRow = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = currRow + 1;
                    column.LastColumn = currRow + 1;
                    if (width > CELLWIDTHLIMIT) { column.Width = CELLWIDTHLIMIT; } else { column.Width = width + HEADERBUTTONPAD; }
                    DevicesSheet.Columns.Add(column);
                    currRow++;
                }
                // The filter covers columns A to H down to row nextRow.
                DevicesSheet.AutoFilter = new AutoFilter("A1:H" + nextRow.ToString());
            }
            else
            {
                // Fresh worksheet for the placeholder.
                DevicesSheet = new Worksheet();
                DevicesSheet.Name = IL8NHelper._getstring(category, "S94", "Devices");
                DevicesSheet[1, 1] = new Cell(IL8NHelper._getstring(category, "S94", "Devices") + IL8NHelper._getstring(category, "S103", " Table is not available."));
                DevicesSheet[1, 1].Format = new CellFormat();
                DevicesSheet[1, 1].Format.Font = fontMissingContent;
            }
            workbook.Sheets.Add(DevicesSheet);
        }

        #endregion
    }
}
