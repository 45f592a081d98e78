/*
 * Builds Excel worksheets with the Independentsoft spreadsheet library and adds them to a workbook
 * the caller supplies. The sheets cover Azure AD users, guest users and devices from CloudData,
 * survey topic tables, and a generic table built from header and row lists. Each sheet puts its
 * field headers across row 1 (the worksheet indexer takes the column first, then the row), writes
 * one record per row below it, and alternates _formatAlt and _formatLeft to band the rows. Column
 * widths are the longest text plus 7, capped at 105. The cloud methods read values from
 * dictionaries keyed per user or device and keep a lookup from key to sheet row, so all of a
 * record's fields land on one row. When no data is found, a sheet with a short not-available
 * message is added instead.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using Independentsoft.Office;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Tables;
using Column = Independentsoft.Office.Spreadsheet.Column;
using System.IO.Abstractions;
using System.Drawing;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using System.Net.Security;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        #region From NetworkAssessmentModel XLSXDocument
        /// <summary>
        /// Adds one users sheet to book. Values come from the dictionaries filled by
        /// MicrosoftCloudReportHelperNA.PopulateUsersTable, plus the admin and MFA sets. Fields are
        /// filled in header order, because the variable row is advanced once per field.
        /// </summary>
        public static void CloudUsers(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            // The yes/no and enabled/disabled texts are fetched once and reused for every cell
            // that shows a flag.
            string MicrosoftCloudReportYesString = MicrosoftCloudReportHelperNA.GetYesStringAzureADExcel();
            string MicrosoftCloudReportNoString = MicrosoftCloudReportHelperNA.GetNoStringAzureADExcel();
            string MicrosoftCloudReportEnabledString = MicrosoftCloudReportHelperNA.GetEnabledStringAzureADExcel();
            string MicrosoftCloudReportDisabledString = MicrosoftCloudReportHelperNA.GetDisabledStringAzureADExcel();
            string project = "Azure AD Assessment Excel Export";

            Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            // The same name is set again in the not-available branch, because that branch replaces
            // the worksheet object.
            worksheet.Name = IL8NHelper._getstring(category, "S474", "Azure AD Users");

            // Headers go across row 1, columns A to J. The fill code below depends on this order:
            // field 5 gets the first admin set, field 7 the MFA flags, field 8 mail, field 9
            // enabled state and field 10 login dates.
            worksheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S84", "Display Name"));
            worksheet[2, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S85", "Given Name"));
            worksheet[3, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S86", "Surname"));
            worksheet[4, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S87", "Job Title"));
            worksheet[5, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S88", "Admin"));
            worksheet[6, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S89", "Global Admin"));
            worksheet[7, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S90", "MFA Enabled"));
            worksheet[8, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S91", "Mail"));
            worksheet[9, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S92", "Enabled/Disabled"));
            worksheet[10, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S93", "Last Login"));

            // Despite its name, numberOfRows is the number of header fields, which are sheet
            // columns here. colWidths holds one width per field.
            int numberOfRows = 10;
            int[] colWidths = new int[numberOfRows];
            for (int i = 1; i <= numberOfRows; i++)
            {
                // Each width starts at the header text length, so a column is never narrower than
                // its header plus the padding added later.
                colWidths[i - 1] = worksheet[i, 1].Value.Length;
                worksheet[i, 1].Format = _formatHeader;
            }

            // Only dictionaries 0 to 4 are read below. Indexes 0 to 3 feed the first four fields,
            // and index 4 feeds the Mail field.
            Dictionary<string, string>[] cloudUsersDicts = new Dictionary<string, string>[6];
            for (int i = 0; i < cloudUsersDicts.Length; i++)
                cloudUsersDicts[i] = new Dictionary<string, string>();

            Dictionary<string, MicrosoftCloudLoginDate> loginDateDict = new Dictionary<string, MicrosoftCloudLoginDate>();
            Dictionary<string, bool> enableUsers = new Dictionary<string, bool>();

            // The helper fills all dictionaries through ref, together with the login dates and the
            // enabled flags used for fields 9 and 10.
            MicrosoftCloudReportHelperNA.PopulateUsersTable(cloudData, ref cloudUsersDicts[0], ref cloudUsersDicts[1], ref cloudUsersDicts[2],
            ref cloudUsersDicts[3], ref cloudUsersDicts[4], ref cloudUsersDicts[5], ref loginDateDict, ref enableUsers, false);

            // mfaUsers can be null. The MFA field is only written when it is not.
            HashSet<string> mfaUsers = MicrosoftCloudReportHelperNA.GetMFAUserIds(cloudData);
            HashSet<string> globalUsers = new HashSet<string>();
            HashSet<string> exchangeUsers = new HashSet<string>();

            // globalUsers and exchangeUsers are filled through ref. The returned flag decides
            // whether either set is written.
            bool hasAdmins = MicrosoftCloudReportHelperNA.GetAdminUserIds(cloudData, ref globalUsers, ref exchangeUsers);

            bool hasUsers = true;
            // The sheet counts as empty only when dictionaries 0 to 4 are all empty. Login dates,
            // enabled flags, admins or MFA data alone do not produce a users table.
            if (cloudUsersDicts[0].Count == 0
            && cloudUsersDicts[1].Count == 0
            && cloudUsersDicts[2].Count == 0
            && cloudUsersDicts[3].Count == 0
            && cloudUsersDicts[4].Count == 0)
            {
                hasUsers = false;
            }

            if (hasUsers == true)
            {
                // Maps a user key to its sheet row. The first dictionary that contains a key fixes
                // that user's row, and every later field for the key writes to that row.
                Dictionary<string, int> userLookup = new Dictionary<string, int>();
                // Here row walks the fields (sheet columns) and curCol walks the users (sheet
                // rows, starting at 2 under the header).
                int row = 1;
                int curCol = 2;
                int col = 0;
                // Dictionaries 0 to 3 map to fields 1 to 4, because row starts at 1 and advances
                // once per dictionary.
                for (int dictIndex = 0; dictIndex < 4; dictIndex++)
                {
                    // curCol restarts at 2 for each dictionary. A key not yet seen gets the row
                    // equal to 2 plus its position in this dictionary's enumeration.
                    curCol = 2;
                    foreach (KeyValuePair<string, string> kv in cloudUsersDicts[dictIndex])
                    {
                        col = 0;
                        // A known key writes into the row chosen when it was first seen. The field
                        // width still grows to fit the value.
                        if (userLookup.TryGetValue(kv.Key, out col))
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            if (colWidths[row - 1] < kv.Value.Length)
                                colWidths[row - 1] = kv.Value.Length;
                        }
                        else
                        {
                            userLookup.Add(kv.Key, curCol);
                            worksheet[row, curCol] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            if (colWidths[row - 1] < kv.Value.Length)
                                colWidths[row - 1] = kv.Value.Length;
                        }
                        // curCol advances for every entry, known or new. After the loop it equals
                        // 2 plus the entry count of dictionary 3, and the loops below use it as
                        // the exclusive end of the user rows. With 3 entries, users sit in rows 2
                        // to 4 and curCol is 5.
                        curCol++;
                    }
                    // After four dictionaries, row is 5, the Admin field.
                    row++;
                }

                // Fields 5 and 6 are pre-filled with the No text for every user row, so the admin
                // loops only need to overwrite the users that are listed.
                for (int i = 2; i < curCol; i++)
                {
                    worksheet[row, i] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportNoString);
                    worksheet[row + 1, i] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportNoString);
                }

                if (hasAdmins == true)
                {
                    // globalUsers are marked Yes in field 5. Keys with no row in userLookup are
                    // skipped, so admins missing from dictionaries 0 to 3 never show.
                    foreach (string email in globalUsers)
                    {
                        if (userLookup.TryGetValue(email, out col))
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportYesString);
                        }
                    }
                    row++;

                    // exchangeUsers are marked Yes in field 6, using the same lookup rule.
                    foreach (string email in exchangeUsers)
                    {
                        if (userLookup.TryGetValue(email, out col))
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportYesString);
                        }
                    }
                    row++;
                }
                else
                {
                    // Without admin data, both fields keep their pre-filled No values and row
                    // jumps past them to field 7.
                    row = row + 2;
                }

                // When mfaUsers is null, field 7 is not written here. The styling loop later fills
                // it with empty text rather than No.
                if (mfaUsers != null)
                {
                    foreach (string email in mfaUsers)
                    {
                        if (userLookup.TryGetValue(email, out col))
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportYesString);

                        }
                    }
                    // After the Yes marks, any user row still blank in field 7 gets No, so every
                    // row shows a value when MFA data exists.
                    for (int i = 2; i < curCol; i++)
                    {
                        if (worksheet[row, i] == null)
                        {
                            worksheet[row, i] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportNoString);
                        }
                    }
                }
                // This advance runs whether or not MFA data exists, which keeps Mail at field 8.
                row++;

                // Mail values from dictionary 4 go only to users already placed. A key found only
                // in dictionary 4 adds no row.
                foreach (KeyValuePair<string, string> kv in cloudUsersDicts[4])
                {
                    if (userLookup.TryGetValue(kv.Key, out col))
                    {
                        worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                        if (kv.Value.Length > colWidths[row - 1])
                        {
                            colWidths[row - 1] = kv.Value.Length;
                        }
                    }
                }
                row++;

                // Field 9 shows the enabled or disabled text. The width is measured from the text
                // actually written.
                foreach (KeyValuePair<string, bool> kv in enableUsers)
                {
                    if (userLookup.TryGetValue(kv.Key, out col))
                    {
                        if (kv.Value)
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportEnabledString);
                        }
                        else
                        {
                            worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportDisabledString);
                        }
                        if (worksheet[row, col].Value.Length > colWidths[row - 1])
                        {
                            colWidths[row - 1] = worksheet[row, col].Value.Length;
                        }
                    }
                }
                row++;

                // Field 10 holds LoginDate formatted with the report time zone. The width check
                // uses kv.Value.ToString(), the string form of the MicrosoftCloudLoginDate object,
                // not the formatted cell text.
                foreach (KeyValuePair<string, MicrosoftCloudLoginDate> kv in loginDateDict)
                {
                    if (userLookup.TryGetValue(kv.Key, out col))
                    {
                        worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(reportStyle.GetDateFormattedWithTimeZone(kv.Value.LoginDate.ToString()));
                        if (kv.Value.ToString().Length > colWidths[row - 1])
                        {
                            colWidths[row - 1] = kv.Value.ToString().Length;
                        }
                    }
                }
                // row ends at 11, one past the last field, and serves as the exclusive field bound
                // below.
                row++;

                // 105 is both the length above which a cell wraps and the upper limit for column
                // widths.
                double maxWidth = 105;
                for (int j = 2; j < curCol; j++)
                {
                    int maxRowHeight = 0;
                    for (int i = 1; i < row; i++)
                    {
                        // Blank cells get empty text, so every cell in the table area carries a
                        // format and has a non-null Value for the length checks below.
                        if (worksheet[i, j] == null)
                            worksheet[i, j] = new Independentsoft.Office.Spreadsheet.Cell("");

                        // Banding follows the sheet row parity: even rows, starting with the first
                        // user in row 2, get _formatAlt, and odd rows get _formatLeft.
                        if (j % 2 == 0)
                        {
                            worksheet[i, j].Format = _formatAlt;
                        }
                        else
                        {
                            worksheet[i, j].Format = _formatLeft;
                        }

                        // Wrapping is turned on for a cell longer than 105 characters only if it
                        // is also longer than any cell already wrapped in the same user row.
                        // maxRowHeight resets for each user.
                        if (worksheet[i, j].Value.Length > maxWidth)
                        {
                            if (worksheet[i, j].Value.Length > maxRowHeight)
                            {
                                worksheet[i, j].Format.ApplyAlignment = true;
                                worksheet[i, j].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                worksheet[i, j].Format.Alignment.WrapText = true;

                                maxRowHeight = worksheet[i, j].Value.Length;
                            }
                        }
                    }
                }

                // col is reused as a zero-based field counter to build one Column entry per field.
                col = 0;
                foreach (int width in colWidths)
                {
                    Independentsoft.Office.Spreadsheet.Column column = new Independentsoft.Office.Spreadsheet.Column();
                    column.FirstColumn = col + 1;
                    column.LastColumn = col + 1;
                    // A width of 12 gives 19 (12 + 7). A width of 110 is capped at 105.
                    if (width > maxWidth)
                    {
                        column.Width = maxWidth;
                    }
                    else
                    {
                        column.Width = width + 7;
                    }
                    worksheet.Columns.Add(column);
                    col++;
                }

                // The filter spans columns A to J and ends at row curCol, one row below the last
                // user under the curCol bound described above.
                worksheet.AutoFilter = new AutoFilter("A1:J" + curCol.ToString());
            }
            else
            {
                // A fresh worksheet drops the headers written earlier, so the sheet holds only the
                // message in A1, in the missing-content font.
                worksheet = new Worksheet();
                worksheet.Name = IL8NHelper._getstring(category, "S474", "Azure AD Users");
                worksheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S83", "Users") + IL8NHelper._getstring(project, "S103", " Table is not available."));
                worksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet[1, 1].Format.Font = _fontMissingContent;
            }

            // The sheet is added on both branches, so each call adds exactly one users sheet.
            book.Sheets.Add(worksheet);
        }

        /// <summary>
        /// Adds one guest users sheet with the same ten header fields as the users sheet. Each
        /// guest's values come as a string array from AzureADAssessmentExcel helpers, instead of
        /// from per-field dictionaries.
        /// </summary>
        public static void GuestUsers(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            string project = "Azure AD Assessment Excel Export";

            Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            worksheet.Name = MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString();

            worksheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S84", "Display Name"));
            worksheet[2, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S85", "Given Name"));
            worksheet[3, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S86", "Surname"));
            worksheet[4, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S87", "Job Title"));
            worksheet[5, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S88", "Admin"));
            worksheet[6, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S89", "Global Admin"));
            worksheet[7, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S90", "MFA Enabled"));
            worksheet[8, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S91", "Mail"));
            worksheet[9, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S92", "Enabled/Disabled"));
            worksheet[10, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S93", "Last Login"));

            int numberOfRows = 10;
            int[] colWidths = new int[numberOfRows];
            for (int i = 1; i <= numberOfRows; i++)
            {
                colWidths[i - 1] = worksheet[i, 1].Value.Length;
                worksheet[i, 1].Format = _formatHeader;
            }

            // The constructor receives true, the report style and the cloud data, and exposes
            // GuestUserIdAndDataDict, which is read below.
            MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues guestUsersValues = new MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues(true, reportStyle, cloudData);

            bool hasUserList = true;

            // Only the guest dictionary count decides between the table and the not-available
            // message.
            if (guestUsersValues.GuestUserIdAndDataDict.Count == 0)
            {
                hasUserList = false;
            }

            if (hasUserList == true)
            {
                int row;
                int curCol = 2;
                Dictionary<string, int> userLookup = new Dictionary<string, int>();
                row = 1;
                // Guests are written in dictionary enumeration order, one sheet row each, starting
                // at row 2.
                foreach (KeyValuePair<string, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData> keyValuePair in guestUsersValues.GuestUserIdAndDataDict)
                {
                    MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData tempMicrosoftCloudGuestUserData = keyValuePair.Value;

                    string[] rowOfVData = AzureADAssessmentExcel.GetGuestUserWorksheetColumnStringArrayFromMicrosoftCloudGuestUserData(
                        reportStyle,
                        tempMicrosoftCloudGuestUserData,
                        guestUsersValues);

                    // curCol++ passes the current row and then advances, so the next guest goes
                    // one row lower. The value 1 is the first field to write, and colWidths grows
                    // through ref to fit the values.
                    AzureADAssessmentExcel.AlterSheetAtRowWithStringArrayWithStartColumnAdjustColWidths(
                        ref worksheet,
                        curCol++,
                        rowOfVData,
                        1,
                        ref colWidths);
                }
                // Set to 11, one past the ten fields, matching the exclusive field bound used for
                // banding in the users sheet.
                row = 1 + colWidths.Length;
                // curCol and row go by ref, so the banding helper can change them before they size
                // the columns and set the filter range.
                AzureADAssessmentExcel.ApplyColorbandingAndAutowrap(ref curCol, ref row, worksheet);
                AzureADAssessmentExcel.SetGuestUsersWorksheetColumnWidths(ref row, colWidths, worksheet);
                // The post-increment passes curCol before it advances, so the filter ends at the
                // row after the last guest unless the helper changed curCol.
                worksheet.AutoFilter = new AutoFilter("A1:J" + curCol++.ToString());
            }
            else
            {
                // Unlike the users sheet, this keeps the header row and puts the message in column
                // 1 of row 2.
                SetGuestUsersTableIsNotAvailableForWorksheet(worksheet);
            }
            book.Sheets.Add(worksheet);
        }

        /// <summary>
        /// Renames the sheet to the guest users name and writes the not-available message into
        /// column 1, row 2. The cell gets a new CellFormat whose font comes from
        /// GetFontMissingContent.
        /// </summary>
        private static void SetGuestUsersTableIsNotAvailableForWorksheet(Worksheet userSheet)
        {
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = GetFontMissingContent();
            string project = "Azure AD Assessment Excel Export";

            userSheet.Name = MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString();
            userSheet[1, 2] = new Independentsoft.Office.Spreadsheet.Cell(MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString() + IL8NHelper._getstring(project, "S103", " Table is not available."));
            userSheet[1, 2].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            userSheet[1, 2].Format.Font = fontMissingContent;
        }

        /// <summary>
        /// Returns a new Arial 10-point bold italic font on every call, used for the guest
        /// not-available message.
        /// </summary>
        private static Independentsoft.Office.Spreadsheet.Font GetFontMissingContent()
        {
            Independentsoft.Office.Spreadsheet.Font fontMissingContent = new Independentsoft.Office.Spreadsheet.Font();
            fontMissingContent.Size = 10.0;
            fontMissingContent.Name = "Arial";
            fontMissingContent.Bold = true;
            fontMissingContent.Italic = true;
            return fontMissingContent;
        }

        /// <summary>
        /// Adds one devices sheet with eight header fields, columns A to H. Values come from nine
        /// dictionaries filled by PopulateDevicesTable and are placed with the same key-to-row
        /// lookup as the users sheet.
        /// </summary>
        public static void CloudDevices(Independentsoft.Office.Spreadsheet.Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            string project = "Azure AD Assessment Excel Export";

            Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            worksheet.Name = IL8NHelper._getstring(category, "S475", "Azure AD Devices");

            // Header order matters: the loop below writes dictionaries 0 to 4 and 6 to 8 into
            // fields 1 to 8 in this order.
            worksheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S95", "Display Name"));
            worksheet[2, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S96", "OS Name"));
            worksheet[3, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S97", "OS Version"));
            worksheet[4, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S98", "Physical IDs"));
            worksheet[5, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S99", "Profile Type"));
            worksheet[6, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S100", "Trust Type"));
            worksheet[7, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S101", "Approximate Last Sign In"));
            worksheet[8, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S102", "Owner"));

            int NumberOfRows = 8;

            // There are nine dictionaries, one more than the fields, because PopulateDevicesTable
            // fills nine and index 5 is never written.
            Dictionary<string, string>[] cloudDevicesDicts = new Dictionary<string, string>[NumberOfRows + 1];
            int[] colWidths = new int[NumberOfRows];
            for (int i = 1; i <= NumberOfRows; i++)
            {
                colWidths[i - 1] = worksheet[i, 1].Value.Length;
                worksheet[i, 1].Format = _formatHeader;
                cloudDevicesDicts[i - 1] = new Dictionary<string, string>();
            }
            // The loop above creates only indexes 0 to 7, so the ninth dictionary is created
            // separately.
            cloudDevicesDicts[NumberOfRows] = new Dictionary<string, string>();

            MicrosoftCloudReportHelperNA.PopulateDevicesTable(
                cloudData,
                ref cloudDevicesDicts[0],
                ref cloudDevicesDicts[1],
                ref cloudDevicesDicts[2],
                ref cloudDevicesDicts[3],
                ref cloudDevicesDicts[4],
                ref cloudDevicesDicts[5],
                ref cloudDevicesDicts[6],
                ref cloudDevicesDicts[7],
                ref cloudDevicesDicts[8]);

            bool hasValues = true;

            // Dictionary 5 is left out of the emptiness check, so data only in that dictionary
            // still gives the not-available sheet.
            if (cloudDevicesDicts[0].Count == 0 && cloudDevicesDicts[1].Count == 0 && cloudDevicesDicts[2].Count == 0
            && cloudDevicesDicts[3].Count == 0 && cloudDevicesDicts[4].Count == 0 && cloudDevicesDicts[6].Count == 0
            && cloudDevicesDicts[7].Count == 0 && cloudDevicesDicts[8].Count == 0)
            {
                hasValues = false;
            }

            if (hasValues == true)
            {

                Dictionary<string, int> DeviceLookup = new Dictionary<string, int>();
                int row = 1;
                int curCol = 2;
                int col = 0;

                // Because continue skips row++, index 5 uses no field. Indexes 0 to 4 go to fields
                // 1 to 5, then 6, 7 and 8 go to fields 6, 7 and 8, and row ends at 9.
                for (int i = 0; i <= NumberOfRows; i++)
                {
                    // As in the users sheet, curCol restarts at 2 for every dictionary, and a new
                    // key takes 2 plus its enumeration position.
                    curCol = 2;
                    col = 0;

                    // The dictionary at index 5 is not written to the sheet; index 7 holds the last sign in dates.
                    if (i == 5)
                    {
                        continue;
                    }
                    else if (i == 7)
                    {
                        foreach (KeyValuePair<string, string> kv in cloudDevicesDicts[i])
                        {
                            if (DeviceLookup.TryGetValue(kv.Key, out col))
                            {
                                // Time zone formatting only applies when the header cell text
                                // equals this exact English string. If the header text differs,
                                // the raw value is written unchanged.
                                if (worksheet[row, 1].Value == "Approximate Last Sign In")
                                {
                                    worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(reportStyle.GetDateFormattedWithTimeZone(kv.Value));
                                }
                                else
                                    worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            }
                            else
                            {
                                DeviceLookup.Add(kv.Key, curCol);
                                // Format with the time zone only on LastSignInDate.
                                if (worksheet[row, 1].Value == "Approximate Last Sign In")
                                {
                                    worksheet[row, curCol] = new Independentsoft.Office.Spreadsheet.Cell(reportStyle.GetDateFormattedWithTimeZone(kv.Value));
                                }
                                else
                                    worksheet[row, curCol] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            }
                            curCol++;
                        }
                    }
                    else
                    {
                        foreach (KeyValuePair<string, string> kv in cloudDevicesDicts[i])
                        {
                            if (DeviceLookup.TryGetValue(kv.Key, out col))
                            {
                                worksheet[row, col] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            }
                            else
                            {
                                DeviceLookup.Add(kv.Key, curCol);
                                worksheet[row, curCol] = new Independentsoft.Office.Spreadsheet.Cell(kv.Value);
                            }
                            curCol++;
                        }
                    }
                    row++;
                }

                // Unlike the users sheet, widths are measured here from the final cell text, so
                // formatted dates and blank fills are counted.
                double maxWidth = 105;
                for (int j = 2; j < curCol; j++)
                {
                    int maxRowHeight = 0;
                    for (int i = 1; i < row; i++)
                    {
                        if (worksheet[i, j] == null)
                            worksheet[i, j] = new Independentsoft.Office.Spreadsheet.Cell("");

                        if (j % 2 == 0)
                        {
                            worksheet[i, j].Format = _formatAlt;
                        }
                        else
                        {
                            worksheet[i, j].Format = _formatLeft;
                        }

                        if (worksheet[i, j].Value.Length > colWidths[i - 1])
                        {
                            colWidths[i - 1] = worksheet[i, j].Value.Length;
                        }
                        if (worksheet[i, j].Value.Length > maxWidth)
                        {
                            // As in the users sheet, a cell over 105 characters wraps only if it
                            // is longer than any cell already wrapped for the same device.
                            if (worksheet[i, j].Value.Length > maxRowHeight)
                            {
                                worksheet[i, j].Format.ApplyAlignment = true;
                                worksheet[i, j].Format.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
                                worksheet[i, j].Format.Alignment.WrapText = true;

                                maxRowHeight = worksheet[i, j].Value.Length;
                            }
                        }
                    }
                }

                // row is reused as a zero-based field counter to emit one Column per field.
                row = 0;
                foreach (int width in colWidths)
                {
                    Column column = new Column();
                    column.FirstColumn = row + 1;
                    column.LastColumn = row + 1;
                    if (width > maxWidth)
                    {
                        column.Width = maxWidth;
                    }
                    else
                    {
                        column.Width = width + 7;
                    }
                    worksheet.Columns.Add(column);
                    row++;
                }

                // After the loop, curCol is 2 plus the entry count of dictionary 8, so the filter
                // covers A1 down to that row in column H.
                worksheet.AutoFilter = new AutoFilter("A1:H" + curCol.ToString());
            }
            else
            {
                // The replacement sheet holds only the message in A1, without headers.
                worksheet = new Worksheet();
                worksheet.Name = IL8NHelper._getstring(category, "S475", "Azure AD Devices");
                worksheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(project, "S94", "Devices") + IL8NHelper._getstring(project, "S103", " Table is not available."));
                worksheet[1, 1].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                worksheet[1, 1].Format.Font = _fontMissingContent;
            }
            book.Sheets.Add(worksheet);
        }
        #endregion
        #region Report generation methods

        /// <summary>
        /// Adds a sheet for the survey topic with the additional users identifier. shareID is
        /// passed by value, so the table id increments inside AddWorksheetFromSurvey do not reach
        /// the caller.
        /// </summary>
        private static void AdditionalUsers(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessment.Survey.Model.Survey survey, int shareID)
        {
            AddWorksheetFromSurvey(book, survey, "USER_ACCESS_TABLE_ADDITIONAL_USERS", shareID);
        }

        /// <summary>
        /// Same as AdditionalUsers, for the additional asset topic identifier.
        /// </summary>
        private static void AdditionalAssets(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessment.Survey.Model.Survey survey, int shareID)
        {
            AddWorksheetFromSurvey(book, survey, "NIST_ADDITIONAL_ASSET_TABLE", shareID);
        }

        /// <summary>
        /// Same as AdditionalUsers, for the additional application topic identifier.
        /// </summary>
        private static void AdditionalApplications(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessment.Survey.Model.Survey survey, int shareID)
        {
            AddWorksheetFromSurvey(book, survey, "NIST_ADDITIONAL_APPLICATION_TABLE", shareID);
        }

        /// <summary>
        /// Adds one worksheet with an Excel table for every topic in any category whose Id equals
        /// topicId. Within one call, each added table takes the next shareID value.
        /// </summary>
        private static void AddWorksheetFromSurvey(Independentsoft.Office.Spreadsheet.Workbook book, NetworkAssessment.Survey.Model.Survey survey, string topicId, int shareID)
        {
            // With no categories, nothing is added.
            if (survey.Categories != null)
            {
                foreach (Category category in survey.Categories)
                {
                    foreach (Topic topic in category.Topics)
                    {
                        if (topic.Id != topicId)
                            continue;

                        Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
                        Independentsoft.Office.Spreadsheet.Tables.Table table = new Independentsoft.Office.Spreadsheet.Tables.Table();

                        // Add the header
                        var headerRow = 1;
                        int numColumns = topic.Table.Columns.Count();
                        string headerLastColumn = "";
                        int lastColumnNumber = 0;
                        int tableLastRow = 0;

                        for (int i = 0; i < numColumns; i++)
                        {
                            // The letter is 'A' plus the index, so 0 gives A and 2 gives C. This
                            // addressing only covers 26 columns.
                            string columnName = ((char)(65 + i)).ToString() ?? "";
                            headerLastColumn = columnName;
                            // Header text is translated in the context of the survey name before
                            // it is written.
                            string columnHeader = Reports.Util.SurveyResults.Translations(survey.Name, topic.Table.Columns[i].Header);
                            worksheet[columnName + headerRow] = new Independentsoft.Office.Spreadsheet.Cell(columnHeader);
                            worksheet[columnName + headerRow].Format = _formatHeader;
                        }

                        // Add the rows
                        var numRows = topic.Table.Rows.Count();

                        // Add an empty row if rows count is 0
                        if (numRows == 0)
                        {
                            // The placeholder is appended to topic.Table.Rows itself, so the
                            // survey model keeps the "No entries." row after this call.
                            var placeHolderRow = new InformTableRow();

                            for (int i = 0; i < topic.Table.Columns.Count; i++)
                            {
                                if (i == 0)
                                {
                                    string message = IL8NHelper._getstring(Reports.Util.SurveyResults.categoryResx, "S54", "No entries.");
                                    placeHolderRow.Cells.Add(new InformTableCell() { Value = message });
                                }
                                else
                                {
                                    placeHolderRow.Cells.Add(new InformTableCell() { Value = string.Empty });
                                }
                            }

                            topic.Table.Rows.Add(placeHolderRow);
                            numRows = 1;
                        }

                        // Cells are filled column by column. Row j of the topic table lands on
                        // sheet row j + 2, below the header.
                        for (int i = 0; i < numColumns; i++)
                        {
                            for (int j = 0; j < numRows; j++)
                            {
                                string columnName = ((char)(65 + i)).ToString() ?? "";
                                headerLastColumn = columnName;
                                lastColumnNumber = (65 + i);
                                int tableRow = j + headerRow + 1;
                                tableLastRow = tableRow;
                                string rowValue = Reports.Util.SurveyResults.Translations(survey.Name, (string)topic.Table.Rows[j].Cells[i].Value);
                                worksheet[columnName + tableRow] = new Independentsoft.Office.Spreadsheet.Cell(rowValue);
                                // _formatLeft is set first and replaced with _formatAlt for even
                                // j, so the first data row (sheet row 2) is banded.
                                worksheet[columnName + tableRow].Format = _formatLeft;
                                if (j % 2 == 0)
                                {
                                    worksheet[columnName + tableRow].Format = _formatAlt;
                                }
                            }
                        }

                        // Add the table to the worksheet
                        table.ID = shareID;
                        // The next matching topic in this call gets the next id.
                        shareID += 1;
                        table.Name = topic.Name;
                        // DisplayName drops spaces and hyphens, so "Asset - List" becomes
                        // "AssetList".
                        table.DisplayName = topic.Name.Replace(" ", "");
                        table.DisplayName = table.DisplayName.Replace("-", "");
                        // With 3 columns and 4 rows, the reference is "A1:C5".
                        table.Reference =  "A" + headerRow + ":" + headerLastColumn + tableLastRow;

                        // Update column information
                        int i2 = 1;
                        for (int i = 0; i < numColumns; i++)
                        {
                            string columnName = Reports.Util.SurveyResults.Translations(survey.Name, topic.Table.Columns[i].Header);
                            Independentsoft.Office.Spreadsheet.Tables.TableColumn tableColumn = new Independentsoft.Office.Spreadsheet.Tables.TableColumn(i + 1, columnName);
                            table.Columns.Add(tableColumn);

                            // Add column width
                            Column column = new Column();
                            column.FirstColumn = i2;
                            column.LastColumn = i2;
                            // Integer division splits 242 across the columns: 4 columns give 60
                            // each (60.5 truncated), and 5 give 48.
                            column.Width = 242 / numColumns;
                            worksheet.Columns.Add(column);
                            i2 += 1;
                        }
                        worksheet.Tables.Add(table);

                        // Limit title to 31 chars because Excel will throw an error on titles longer than 31.
                        // ref: https://support.office.com/en-ie/article/Invalid-file-path-or-sheet-name-for-profile-reports-9954374a-9edb-4a54-9bf7-9caba10e7537
                        worksheet.Name = Extend.Truncate(topic.Name, 31);
                        book.Sheets.Add(worksheet);
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// Adds one sheet from a header list and row lists. header[i] becomes column i + 1 in row
        /// 1, and each inner data list becomes one sheet row below it.
        /// </summary>
        public static void AddAzureTableWorksheet(Independentsoft.Office.Spreadsheet.Workbook book, string sheetName, List<string> header, List<List<string>> data, string notAvailableText)
        {
            Independentsoft.Office.Spreadsheet.Worksheet worksheet = new Independentsoft.Office.Spreadsheet.Worksheet();
            worksheet.Name = sheetName;

            // Despite its name, numerOfRows is the number of header entries, which are the sheet
            // columns.
            var numerOfRows = header.Count;
            int[] colWidths = new int[numerOfRows];
            for (int i = 1; i <= numerOfRows; i++)
            {
                worksheet[i, 1] = new Independentsoft.Office.Spreadsheet.Cell(header[i-1]);
                worksheet[i, 1].Format = _formatHeader;
                colWidths[i - 1] = header[i - 1].Length;
            }

            if (data.Count > 0)
            {
                // Data list index 0 goes to sheet row 2, so row n of data sits on sheet row n + 2.
                for(int currentRowIndex = 0; currentRowIndex < data.Count; currentRowIndex++)
                {
                    for (int currentColumnIndex = 0; currentColumnIndex < numerOfRows; currentColumnIndex++)
                    {
                        // A row list shorter than the header stops early and leaves its remaining
                        // cells unset. Values past the header count are never read, because the
                        // loop bound is the header count.
                        if(currentColumnIndex >= data[currentRowIndex].Count)
                        {
                            break;
                        }

                        var stringValue = data[currentRowIndex][currentColumnIndex];
                        worksheet[currentColumnIndex + 1, currentRowIndex + 2] = new Independentsoft.Office.Spreadsheet.Cell(stringValue);
                        // Even data indexes, starting with sheet row 2, get _formatAlt, and odd
                        // ones get _formatLeft.
                        worksheet[currentColumnIndex + 1, currentRowIndex + 2].Format = ((currentRowIndex % 2 == 0) ? _formatAlt : _formatLeft);

                        if (colWidths[currentColumnIndex] < stringValue.Length)
                        {
                            colWidths[currentColumnIndex] = stringValue.Length;
                        }
                    }
                }
            }
            else
            {
                // With no data, the header row stays and notAvailableText goes into A2 in the
                // missing-content format.
                worksheet[1, 2] = new Independentsoft.Office.Spreadsheet.Cell(notAvailableText);
                worksheet[1, 2].Format = _formatMissingContent;
            }

            int columnIndex = 0;
            foreach (int width in colWidths)
            {
                Column column = new Column();
                column.FirstColumn = columnIndex + 1;
                column.LastColumn = columnIndex + 1;
                // The same cap of 105 and padding of 7 as the other sheets: a width of 20 gives
                // 27.
                if (width > 105)
                {
                    column.Width = 105;
                }
                else
                {
                    column.Width = width + 7;
                }
                worksheet.Columns.Add(column);
                columnIndex++;
            }

            // With 4 headers and 10 data rows, the range ends at row 11 in the column named for
            // index 4. With no data it ends at row 1, the header row.
            worksheet.AutoFilter = new AutoFilter(string.Format("A1:{0}{1}", GetColumnNameByIndex(numerOfRows), data.Count + 1));

            book.Sheets.Add(worksheet);
        }
    }
}
