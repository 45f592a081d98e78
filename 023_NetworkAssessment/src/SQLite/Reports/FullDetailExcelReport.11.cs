/*
 * Builds Excel worksheets for an assessment workbook: user, guest-user and device sheets from
 * cloud directory data, plus table sheets for Azure subscriptions, resource groups and load
 * balancers. Each builder writes a header row and fills data rows from row 2. It then applies
 * alternating row formats, sets column widths from the longest text capped at 105, adds an
 * AutoFilter over the table and appends the sheet to the workbook. When no data is found, it
 * writes a not-available message instead. The user and device sheets line up values from several
 * per-field dictionaries into one row per key through a key-to-row map. The Azure sheets share
 * AddAzureTableWorksheet, which places list values by position under the headers.
 */
using MindFusion.Diagramming;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using static NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftCloudReportHelperNA;
using NetworkAssessment.IL8N;
namespace NetworkAssessment.SQLite.Reports
{
    using NetworkAssessment.SQLite.Data;
    using NetworkAssessment.style;

    using Independentsoft.Office;
    using Independentsoft.Office.Spreadsheet;
    using Independentsoft.Office.Spreadsheet.Drawing;
    using Independentsoft.Office.Spreadsheet.Styles;

     public partial class FullDetailExcelReport
    {
        /// <summary>
        /// Writes one column per field and one row per user. Columns 1 to 4 come from the first
        /// four dictionaries filled by PopulateUsersTable, columns 5 to 7 are Yes/No flags from the
        /// admin and MFA id sets, column 8 comes from the fifth dictionary, column 9 from the
        /// enabled map and column 10 from the last-login map. The dictionary keys are also looked
        /// up as user ids when the id sets are applied.
        /// </summary>
        public static void CloudUsers(Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            // Yes/No and Enabled/Disabled texts written into the flag and state columns below.
            string cText = MicrosoftCloudReportHelperNA.GetYesStringAzureADExcel();
            string dText = MicrosoftCloudReportHelperNA.GetNoStringAzureADExcel();
            string eText = MicrosoftCloudReportHelperNA.GetEnabledStringAzureADExcel();
            string fText = MicrosoftCloudReportHelperNA.GetDisabledStringAzureADExcel();
            // Resource name passed to IL8NHelper for this sheet's column headers, note and
            // message.
            string resource = "Azure AD Assessment Excel Export";

            Worksheet userSheet = new Worksheet();
            userSheet.Name = IL8NHelper._getstring(category, "S474", "Azure AD Users");
            // Cells are addressed as [column, row], so these ten headers fill columns 1 to 10 of
            // row 1.
            userSheet[1, 1] = new Cell(IL8NHelper._getstring(resource, "S84", "Display Name"));
            userSheet[2, 1] = new Cell(IL8NHelper._getstring(resource, "S85", "Given Name"));
            userSheet[3, 1] = new Cell(IL8NHelper._getstring(resource, "S86", "Surname"));
            userSheet[4, 1] = new Cell(IL8NHelper._getstring(resource, "S87", "Job Title"));
            userSheet[5, 1] = new Cell(IL8NHelper._getstring(resource, "S88", "Admin"));
            userSheet[6, 1] = new Cell(IL8NHelper._getstring(resource, "S89", "Global Admin"));
            userSheet[7, 1] = new Cell(IL8NHelper._getstring(resource, "S90", "MFA Enabled"));
            userSheet[8, 1] = new Cell(IL8NHelper._getstring(resource, "S91", "Mail"));
            userSheet[9, 1] = new Cell(IL8NHelper._getstring(resource, "S92", "Enabled/Disabled"));
            userSheet[10, 1] = new Cell(IL8NHelper._getstring(resource, "S93", "Last Login"));

            // Widths start at each header's text length and grow with longer cell text; the array
            // index is the column number minus one.
            const int colQtyUserSheet = 10;
            int[] userSheetWidths = new int[colQtyUserSheet];
            for (int c = 1; c <= colQtyUserSheet; c++)
            {
                userSheetWidths[c - 1] = userSheet[c, 1].Value.Length;
                userSheet[c, 1].Format = _formatHeader;
            }

            // Per-field dictionaries keyed per user, filled by ref together with the last-login
            // and enabled maps.
            Dictionary<string, string>[] userDictArray = new Dictionary<string, string>[6];
            for (int d = 0; d < userDictArray.Length; d++)
                userDictArray[d] = new Dictionary<string, string>();
            var lastLoginDict = new Dictionary<string, MicrosoftCloudLoginDate>();
            var isEnabledDict = new Dictionary<string, bool>();

            MicrosoftCloudReportHelperNA.PopulateUsersTable(cloudData, ref userDictArray[0], ref userDictArray[1], ref userDictArray[2], ref userDictArray[3], ref userDictArray[4], ref userDictArray[5], ref lastLoginDict, ref isEnabledDict, false, null, true, false);
            HashSet<string> mfaUserIds = MicrosoftCloudReportHelperNA.GetMFAUserIds(cloudData);
            HashSet<string> globalAdminRoleMemberUserIdHashSet = new HashSet<string>();
            HashSet<string> adminRoleMemberUserIdHashSet = new HashSet<string>();
            // When this returns false, the Admin and Global Admin columns keep the No values
            // prefilled below.
            var isAdminUserIdsVerified = MicrosoftCloudReportHelperNA.GetAdminUserIds(cloudData, ref globalAdminRoleMemberUserIdHashSet, ref adminRoleMemberUserIdHashSet);
            bool userResultsAreAvailable;
            userResultsAreAvailable = true;

            // If the first five field dictionaries are all empty, the sheet is replaced by a
            // single not-available message.
            if (userDictArray[0].Count == 0 && userDictArray[1].Count == 0 && userDictArray[2].Count == 0 && userDictArray[3].Count == 0 && userDictArray[4].Count == 0)
            {
                userResultsAreAvailable = false;
            }

            if (userResultsAreAvailable)
            {
                // cellDict maps each user key to its sheet row, fixed by the first dictionary that
                // lists the key; later columns look rows up here so that values for one user line
                // up.
                Dictionary<string, int> cellDict = new Dictionary<string, int>();
                // In this method dataSheetRow is passed as the first indexer argument, so it
                // counts columns, while row counts sheet rows.
                int dataSheetCol;
                int dataSheetRow = 1;
                int row = 2;

                // A key seen before is written at its stored row; a new key takes the current
                // position counter, which restarts at 2 for each dictionary and advances on every
                // entry. Example: dictionary 0 lists keys a, b, giving rows 2 and 3; dictionary 1
                // listing b, a then writes b at row 3 and a at row 2.
                for (int i = 0; i < 4; i++)
                {
                    row = 2;
                    foreach (KeyValuePair<string, string> item in userDictArray[i])
                    {
                        int r = 0;
                        if (cellDict.TryGetValue(item.Key, out r))
                        {
                            userSheet[dataSheetRow, r] = new Cell(item.Value);
                            if (userSheetWidths[dataSheetRow - 1] < item.Value.Length)
                                userSheetWidths[dataSheetRow - 1] = item.Value.Length;
                        }
                        else
                        {
                            cellDict.Add(item.Key, row);
                            userSheet[dataSheetRow, row] = new Cell(item.Value);
                            if (userSheetWidths[dataSheetRow - 1] < item.Value.Length)
                                userSheetWidths[dataSheetRow - 1] = item.Value.Length;
                        }
                        // The counter advances even for known keys, so after the loop row is 2
                        // plus the entry count of the fourth dictionary, and it bounds every later
                        // row loop.
                        row += 1;
                    }
                    dataSheetRow += 1;
                }
                // Prefill Admin (column 5) and Global Admin (column 6) with No for every row; the
                // id sets below overwrite matching users with Yes.
                for (int r = 2; r < row; r++)
                {
                    userSheet[dataSheetRow, r] = new Cell(dText);
                    userSheet[dataSheetRow + 1, r] = new Cell(dText);
                }

                // Ids that have no entry in cellDict have no row and are skipped.
                if (isAdminUserIdsVerified)
                {
                    foreach (string userId in adminRoleMemberUserIdHashSet)
                    {
                        if (cellDict.TryGetValue(userId, out dataSheetCol))
                        {
                            userSheet[dataSheetRow, dataSheetCol] = new Cell(cText);
                        }
                    }
                    dataSheetRow += 1;

                    foreach (string userId in globalAdminRoleMemberUserIdHashSet)
                    {
                        if (cellDict.TryGetValue(userId, out dataSheetCol))
                        {
                            userSheet[dataSheetRow, dataSheetCol] = new Cell(cText);
                        }
                    }
                    dataSheetRow += 1;
                }
                else
                {
                    // Skip both admin columns so that the MFA column still lands at column 7.
                    dataSheetRow += 2;
                }

                // With a null MFA set, column 7 gets no values here and is later filled with empty
                // cells.
                if (mfaUserIds != null)
                {
                    foreach (string mfaId in mfaUserIds)
                    {
                        if (cellDict.TryGetValue(mfaId, out dataSheetCol))
                        {
                            userSheet[dataSheetRow, dataSheetCol] = new Cell(cText);
                        }
                    }
                    // Only cells not already set to Yes receive No.
                    for (int r = 2; r < row; r++)
                        if (userSheet[dataSheetRow, r] == null)
                        {
                            userSheet[dataSheetRow, r] = new Cell(dText);
                        }
                }
                dataSheetRow += 1;

                // Column 8 takes its values from the fifth dictionary; keys without a row are
                // ignored, so this column cannot add users.
                foreach (KeyValuePair<string, string> item in userDictArray[4])
                {
                    if (cellDict.TryGetValue(item.Key, out dataSheetCol))
                    {
                        userSheet[dataSheetRow, dataSheetCol] = new Cell(item.Value);
                        if (item.Value.Length > userSheetWidths[dataSheetRow - 1])
                        {
                            userSheetWidths[dataSheetRow - 1] = item.Value.Length;
                        }
                    }
                }
                dataSheetRow += 1;

                // Column 9: a true value writes the enabled text, and a false value writes the
                // disabled text.
                foreach (KeyValuePair<string, bool> item in isEnabledDict)
                {
                    if (cellDict.TryGetValue(item.Key, out dataSheetCol))
                    {
                        if (item.Value)
                        {
                            userSheet[dataSheetRow, dataSheetCol] = new Cell(eText);
                        }
                        else
                        {
                            userSheet[dataSheetRow, dataSheetCol] = new Cell(fText);
                        }
                        if (userSheet[dataSheetRow, dataSheetCol].Value.Length > userSheetWidths[dataSheetRow - 1])
                        {
                            userSheetWidths[dataSheetRow - 1] = userSheet[dataSheetRow, dataSheetCol].Value.Length;
                        }
                    }
                }
                dataSheetRow += 1;

                foreach (KeyValuePair<string, MicrosoftCloudLoginDate> item in lastLoginDict)
                {
                    if (cellDict.TryGetValue(item.Key, out dataSheetCol))
                    {
                        // The login date is converted and formatted through the report style, and
                        // the column width is grown from the length of item.Value.ToString().
                        userSheet[dataSheetRow, dataSheetCol] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(item.Value.LoginDate.ToString(), null));
                        if (item.Value.ToString().Length > userSheetWidths[dataSheetRow - 1])
                        {
                            userSheetWidths[dataSheetRow - 1] = item.Value.ToString().Length;
                        }
                    }
                }
                dataSheetRow += 1;

                // Rows 2 to row-1 and columns 1 to 10 (dataSheetRow is now 11): empty cells are
                // created so that each gets a format, even rows use _formatAlt and odd rows use
                // _formatLeft.
                const int maxColumnWidth = 105;
                for (int r = 2; r < row; r++)
                {
                    int OptimalWrapWidth = 0;
                    for (int c = 1; c < dataSheetRow; c++)
                    {
                        if (userSheet[c, r] == null) userSheet[c, r] = new Cell("");
                        if ((r % 2) == 0)
                        {
                            userSheet[c, r].Format = _formatAlt;
                        }
                        else
                        {
                            userSheet[c, r].Format = _formatLeft;
                        }

                        // OptimalWrapWidth holds the longest wrapped value so far in the row, so a
                        // cell gets wrap only if it is longer than 105 characters and longer than
                        // any earlier wrapped cell in that row.
                        if ((userSheet[c, r].Value.Length > maxColumnWidth) && (userSheet[c, r].Value.Length > OptimalWrapWidth))
                        {
                            userSheet[c, r].Format.ApplyAlignment = true;
                            userSheet[c, r].Format.Alignment = new CellAlignment();
                            userSheet[c, r].Format.Alignment.WrapText = true;
                            OptimalWrapWidth = userSheet[c, r].Value.Length;
                        }
                    }
                }
                // Each column width is the tracked length plus 7, or exactly 105 when the length
                // exceeds 105. Example: a widest value of 12 characters gives 19, and one of 300
                // gives 105.
                dataSheetCol = 0;
                foreach (int width in userSheetWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = dataSheetCol + 1;
                    col.LastColumn = dataSheetCol + 1;
                    if (width > maxColumnWidth)
                    {
                        col.Width = maxColumnWidth;
                    }
                    else
                    {
                        col.Width = width + 7;
                    }
                    userSheet.Columns.Add(col);
                    dataSheetCol += 1;
                }

                // Add the AutoFilter.
                userSheet.AutoFilter = new AutoFilter(string.Format("A1:J{0}", row));
                // The note goes in column 1, one row below row, while the filter range ends at
                // row. Example: three users fill rows 2 to 4, so row is 5, the filter spans A1:J5
                // and the note sits in row 6.
                userSheet[1, row + 1] = new Cell(IL8NHelper._getstring(resource, "S117", "Note: This table lists only accounts that have administrative access through a built-in administrator role. Some accounts may be given specific administrative privileges through custom roles and permissions."));
            }
            else
            {
                // A fresh worksheet drops the headers written above, leaving only the name and the
                // message in cell A1.
                userSheet = new Worksheet();
                userSheet.Name = IL8NHelper._getstring(category, "S474", "Azure AD Users");
                userSheet[1, 1] = new Cell(IL8NHelper._getstring(resource, "S83", "Users") + IL8NHelper._getstring(resource, "S103", " Table is not available."));
                userSheet[1, 1].Format = new CellFormat();
                userSheet[1, 1].Format.Font = _fontMissingContent;
            }
            book.Sheets.Add(userSheet);
        }


        /// <summary>
        /// Uses the same ten headers as the user sheet, but each guest is one complete row built by
        /// AzureADAssessmentExcel helpers from MicrosoftCloudGuestUsersValues. With no guests, the
        /// header row stays and the message goes below it.
        /// </summary>
        public static void GuestUsers(Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            string resource = "Azure AD Assessment Excel Export";

            Worksheet userSheet = new Worksheet();
            userSheet.Name = MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString();
            userSheet[1, 1] = new Cell(IL8NHelper._getstring(resource, "S84", "Display Name"));
            userSheet[2, 1] = new Cell(IL8NHelper._getstring(resource, "S85", "Given Name"));
            userSheet[3, 1] = new Cell(IL8NHelper._getstring(resource, "S86", "Surname"));
            userSheet[4, 1] = new Cell(IL8NHelper._getstring(resource, "S87", "Job Title"));
            userSheet[5, 1] = new Cell(IL8NHelper._getstring(resource, "S88", "Admin"));
            userSheet[6, 1] = new Cell(IL8NHelper._getstring(resource, "S89", "Global Admin"));
            userSheet[7, 1] = new Cell(IL8NHelper._getstring(resource, "S90", "MFA Enabled"));
            userSheet[8, 1] = new Cell(IL8NHelper._getstring(resource, "S91", "Mail"));
            userSheet[9, 1] = new Cell(IL8NHelper._getstring(resource, "S92", "Enabled/Disabled"));
            userSheet[10, 1] = new Cell(IL8NHelper._getstring(resource, "S93", "Last Login"));

            const int colQtyUserSheet = 10;
            int[] userSheetWidths = new int[colQtyUserSheet];
            for (int c = 1; c <= colQtyUserSheet; c++)
            {
                userSheetWidths[c - 1] = userSheet[c, 1].Value.Length;
                userSheet[c, 1].Format = _formatHeader;
            }

            var guestUsersValues = new MicrosoftCloudGuestUsersValues(true, reportStyle, cloudData, false, (Dictionary<string, string>)null);
            // GuestUserIdAndDataDict holds one entry per guest, and its count alone decides
            // whether the table is shown.
            var guestUserIdAndDataDict = guestUsersValues.GuestUserIdAndDataDict;

            bool guestResultsAreAvailable;
            guestResultsAreAvailable = true;
            
            if (guestUserIdAndDataDict.Count == 0)
            {
                guestResultsAreAvailable = false;
            }
            if (guestResultsAreAvailable)
            {
                int dataSheetRow = 2;
                int dataSheetCol;
                Dictionary<string, int> cellDict = new Dictionary<string, int>();
                dataSheetCol = 1;

                // Each guest's values are written from column 1 on row dataSheetRow, which is
                // post-incremented, so after the loop it is 2 plus the guest count;
                // userSheetWidths is passed by ref along with the row.
                foreach (KeyValuePair<string, MicrosoftCloudGuestUserData> item in guestUserIdAndDataDict)
                {
                    var microsoftCloudGuestUserData = item.Value;
                    var stringArrayGuestUserValues = AzureADAssessmentExcel.GetGuestUserWorksheetColumnStringArrayFromMicrosoftCloudGuestUserData(reportStyle, microsoftCloudGuestUserData, guestUsersValues);
                    AzureADAssessmentExcel.AlterSheetAtRowWithStringArrayWithStartColumnAdjustColWidths(ref userSheet, dataSheetRow++, stringArrayGuestUserValues, 1, ref userSheetWidths);
                }
                // dataSheetCol becomes one past the last header column (11) before it is passed by
                // ref to the banding and width helpers; the AutoFilter then uses dataSheetRow as
                // those helpers leave it.
                dataSheetCol = 1 + userSheetWidths.Length;

                AzureADAssessmentExcel.ApplyColorbandingAndAutowrap(ref dataSheetRow, ref dataSheetCol, userSheet);
                AzureADAssessmentExcel.SetGuestUsersWorksheetColumnWidths(ref dataSheetCol, userSheetWidths, userSheet);

                // Add the AutoFilter.
                userSheet.AutoFilter = new AutoFilter(string.Format("A1:J{0}", dataSheetRow++));
            }
            else
            {
                // The headers in row 1 are kept, and only the message is added.
                SetGuestUsersTableIsNotAvailableForWorksheet(userSheet);
            }

            book.Sheets.Add(userSheet);
        }

        /// <summary>
        /// Resets the sheet name and writes the guest-users not-available message into column 1,
        /// row 2, with the missing-content font.
        /// </summary>
        public static void SetGuestUsersTableIsNotAvailableForWorksheet(Worksheet userSheet)
        {
            string resource = "Azure AD Assessment Excel Export";

            userSheet.Name = MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString();
            userSheet[1, 2] = new Cell(MicrosoftCloudReportHelperNA.GetAzureADGuestUsersString() + IL8NHelper._getstring(resource, "S103", " Table is not available."));
            userSheet[1, 2].Format = new CellFormat();
            userSheet[1, 2].Format.Font = _fontMissingContent;
        }

        /// <summary>
        /// Builds the device sheet from nine dictionaries filled by PopulateDevicesTable. Index 5
        /// is not written to the sheet, so indexes 0 to 4 land in columns 1 to 5 and indexes 6 to 8
        /// in columns 6 to 8. Rows are lined up per device key as in CloudUsers, and the sign-in
        /// column is formatted through the report style.
        /// </summary>
        public static void CloudDevices(Workbook book, CloudData cloudData, IReportStyle reportStyle)
        {
            string resource = "Azure AD Assessment Excel Export";
            Worksheet deviceSheet = new Worksheet();
            deviceSheet.Name = IL8NHelper._getstring(category, "S475", "Azure AD Devices");
            deviceSheet[1, 1] = new Cell(IL8NHelper._getstring(resource, "S95", "Display Name"));
            deviceSheet[2, 1] = new Cell(IL8NHelper._getstring(resource, "S96", "OS Name"));
            deviceSheet[3, 1] = new Cell(IL8NHelper._getstring(resource, "S97", "OS Version"));
            deviceSheet[4, 1] = new Cell(IL8NHelper._getstring(resource, "S98", "Physical IDs"));
            deviceSheet[5, 1] = new Cell(IL8NHelper._getstring(resource, "S99", "Profile Type"));
            deviceSheet[6, 1] = new Cell(IL8NHelper._getstring(resource, "S100", "Trust Type"));
            deviceSheet[7, 1] = new Cell(IL8NHelper._getstring(resource, "S101", "Approximate Last Sign In"));
            deviceSheet[8, 1] = new Cell(IL8NHelper._getstring(resource, "S102", "Owner"));

            const int colQtydeviceSheet = 8;
            // This holds one dictionary more than there are columns; the ninth is created after
            // the loop.
            Dictionary<string, string>[] devicesDictArray = new Dictionary<string, string>[colQtydeviceSheet + 1];
            int[] deviceSheetWidths = new int[colQtydeviceSheet];
            for (int c = 1; c <= colQtydeviceSheet; c++)
            {
                deviceSheetWidths[c - 1] = deviceSheet[c, 1].Value.Length;
                deviceSheet[c, 1].Format = _formatHeader;
                devicesDictArray[c - 1] = new Dictionary<string, string>();
            }
            devicesDictArray[8] = new Dictionary<string, string>();
            MicrosoftCloudReportHelperNA.PopulateDevicesTable(cloudData, ref devicesDictArray[0], ref devicesDictArray[1], ref devicesDictArray[2], ref devicesDictArray[3], ref devicesDictArray[4], ref devicesDictArray[5], ref devicesDictArray[6], ref devicesDictArray[7], ref devicesDictArray[8], null);

            bool deviceResultsAreAvailable;
            deviceResultsAreAvailable = true;
            
            // The availability check leaves out index 5, as the column loop below does.
            if (devicesDictArray[0].Count == 0 && devicesDictArray[1].Count == 0 && devicesDictArray[2].Count == 0 && devicesDictArray[3].Count == 0 &&
                devicesDictArray[4].Count == 0 && devicesDictArray[6].Count == 0 && devicesDictArray[7].Count == 0 && devicesDictArray[8].Count == 0)
            {
                deviceResultsAreAvailable = false;
            }

            if (deviceResultsAreAvailable)
            {
                Dictionary<string, int> cellDict = new Dictionary<string, int>();
                // dataSheetcol advances only for dictionaries that become columns, while
                // dataSheetrow is the per-dictionary position counter starting at row 2.
                int dataSheetcol = 1;
                int dataSheetrow = 2;
                int r;

                for (int i = 0; i <= colQtydeviceSheet; i++)
                {
                    dataSheetrow = 2;
                    r = 0;
                    // Index 5 is skipped without advancing the column, and index 7 takes the date
                    // branch.
                    if (i != 5)
                    {
                        if (i != 7)
                        {
                            foreach (KeyValuePair<string, string> item in devicesDictArray[i])
                            {
                                if (cellDict.TryGetValue(item.Key, out r))
                                {
                                    deviceSheet[dataSheetcol, r] = new Cell(item.Value);
                                }
                                else
                                {
                                    cellDict.Add(item.Key, dataSheetrow);
                                    deviceSheet[dataSheetcol, dataSheetrow] = new Cell(item.Value);
                                }
                                dataSheetrow += 1;
                            }
                        }
                        else
                        {
                            foreach (KeyValuePair<string, string> item in devicesDictArray[i])
                            {
                                if (cellDict.TryGetValue(item.Key, out r))
                                {
                                    // A date is converted only when this column's header equals
                                    // the localized Approximate Last Sign In text, which is the
                                    // header of column 7, where index 7 is written.
                                    if (deviceSheet[dataSheetcol, 1].Value == IL8NHelper._getstring(resource, "S101", "Approximate Last Sign In"))
                                    {
                                        deviceSheet[dataSheetcol, r] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(item.Value, null));
                                    }
                                    else
                                        deviceSheet[dataSheetcol, r] = new Cell(item.Value);
                                }
                                else
                                {
                                    cellDict.Add(item.Key, dataSheetrow);
                                    if (deviceSheet[dataSheetcol, 1].Value == IL8NHelper._getstring(resource, "S101", "Approximate Last Sign In"))
                                    {
                                        deviceSheet[dataSheetcol, dataSheetrow] = new Cell(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(item.Value, null));
                                    }
                                    else
                                        deviceSheet[dataSheetcol, dataSheetrow] = new Cell(item.Value);
                                }
                                dataSheetrow += 1;
                            }
                        }
                        dataSheetcol += 1;
                    }
                }

                const int maxColumnWidth = 105;
                // Here c is the sheet row and r the column. Rows end at the counter left by the
                // last dictionary (index 8), and columns end at 9, one past the eight written
                // columns. Unlike CloudUsers, widths are grown here from every data cell rather
                // than while filling.
                for (int c = 2; c < dataSheetrow; c++)
                {
                    int OptimalWrapWidth = 0;
                    for (r = 1; r < dataSheetcol; r++)
                    {
                        if (deviceSheet[r, c] == null) deviceSheet[r, c] = new Cell("");
                        if ((c % 2) == 0)
                        {
                            deviceSheet[r, c].Format = _formatAlt;
                        }
                        else
                        {
                            deviceSheet[r, c].Format = _formatLeft;
                        }
                        if (deviceSheet[r, c].Value.Length > deviceSheetWidths[r - 1])
                        {
                            deviceSheetWidths[r - 1] = deviceSheet[r, c].Value.Length;
                        }
                        if ((deviceSheet[r, c].Value.Length > maxColumnWidth) && (deviceSheet[r, c].Value.Length > OptimalWrapWidth))
                        {
                            deviceSheet[r, c].Format.ApplyAlignment = true;
                            deviceSheet[r, c].Format.Alignment = new CellAlignment();
                            deviceSheet[r, c].Format.Alignment.WrapText = true;
                            OptimalWrapWidth = deviceSheet[r, c].Value.Length;
                        }
                    }
                }

                // r is reused as a zero-based column counter for the widths, which follow the same
                // rule of plus 7 with a cap of 105.
                r = 0;
                foreach (int width in deviceSheetWidths)
                {
                    Column col = new Column();
                    col.FirstColumn = r + 1;
                    col.LastColumn = r + 1;
                    if (width > maxColumnWidth)
                    {
                        col.Width = maxColumnWidth;
                    }
                    else
                    {
                        col.Width = width + 7;                            
                    }
                    deviceSheet.Columns.Add(col);
                    r += 1;
                }

                // Add the AutoFilter.
                deviceSheet.AutoFilter = new AutoFilter(string.Format("A1:H{0}", dataSheetrow));
            }
            else
            {
                // A fresh worksheet drops the headers, leaving only the name and the message in
                // cell A1.
                deviceSheet = new Worksheet();
                deviceSheet.Name = IL8NHelper._getstring(category, "S475", "Azure AD Devices");
                deviceSheet[1, 1] = new Cell(IL8NHelper._getstring(resource, "S94", "Devices") + IL8NHelper._getstring(resource, "S103", " Table is not available."));
                deviceSheet[1, 1].Format = new CellFormat();
                deviceSheet[1, 1].Format.Font = _fontMissingContent;
            }
            book.Sheets.Add(deviceSheet);
        }

        /// <summary>
        /// Builds a table sheet with the headers in row 1 and each inner list as one row from row
        /// 2. Values are placed by position under the headers, so each row's values must be ordered
        /// like the header list.
        /// </summary>
        public static void AddAzureTableWorksheet(Workbook book, string sheetName, List<string> header, List<List<string>> data, string notAvailableText)
        {
            Worksheet worksheet = new Worksheet();
            worksheet.Name = sheetName;

            int colQty = header.Count;
            int[] sheetWidths = new int[colQty];
            for (int c = 1; c <= colQty; c++)
            {
                worksheet[c, 1] = new Cell(header[c - 1]);
                worksheet[c, 1].Format = _formatHeader;
                sheetWidths[c - 1] = header[c - 1].Length;
            }
            
            // With no rows, the not-available text goes in A2 with _formatMissingContent, and the
            // filter covers only the header row.
            if (data.Count > 0)
            {
                for (int r = 0; r < data.Count; r++)
                {
                    // Values beyond the header count are not written, and a short row stops at its
                    // last value, leaving the remaining cells empty.
                    for (int c = 0; c < colQty; c++)
                    {
                        if (c >= data[r].Count) break;

                        string s = data[r][c];
                        worksheet[c + 1, r + 2] = new Cell(s);
                        // r is the zero-based data index, so the first data row (sheet row 2) gets
                        // _formatAlt, matching the even-row banding of the other sheets.
                        worksheet[c + 1, r + 2].Format = (r % 2) == 0 ? _formatAlt : _formatLeft;
                        if (sheetWidths[c] < s.Length)
                            sheetWidths[c] = s.Length;
                    }
                }
            }
            else
            {
                worksheet[1, 2] = new Cell(notAvailableText);
                worksheet[1, 2].Format = _formatMissingContent;
            }

            // Widths follow the same rule as the other sheets: the length plus 7, or 105 when the
            // length exceeds 105.
            int dataSheetCol = 0;
            foreach (int width in sheetWidths)
            {
                Column col = new Column();
                col.FirstColumn = dataSheetCol + 1;
                col.LastColumn = dataSheetCol + 1;
                if (width > 105)
                {
                    col.Width = 105;
                }
                else
                {
                    col.Width = width + 7;
                }
                worksheet.Columns.Add(col);
                dataSheetCol += 1;
            }

            // The filter runs from A1 to the last header column and the last data row. Example: 6
            // headers and 4 rows give A1:F5, and 15 headers with no rows give A1:O1.
            worksheet.AutoFilter = new AutoFilter(string.Format("A1:{0}{1}", GetColumnNameByIndex(colQty), data.Count + 1));

            book.Sheets.Add(worksheet);
        }


        // One-based column index to its letters: 1 gives "A", 27 gives "AA".
        private static string GetColumnNameByIndex(int col)
        {
            string name = "";
            // Subtracting 1 before each step makes 26 map to Z instead of a zero digit. Example:
            // 28 gives 27 % 26 = 1, which is B; then col = 27 / 26 = 1, which gives A, so the
            // result is AB. Zero or less returns an empty string.
            for (; col > 0; col = (col - 1) / 26)
                name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }

        /// <summary>
        /// Builds the subscription sheet with six columns; each returned row's values are placed
        /// under these headers by position.
        /// </summary>
        public static void AzureSubscriptions(Workbook book, AzureData azureData)
        {
            AddAzureTableWorksheet(
                book,
                IL8NHelper._getstring(category, "S476", "Azure Subscriptions"),
                new List<string> {
                    IL8NHelper._getstring(category, "S477", "Id"),
                    IL8NHelper._getstring(category, "S478", "Subscription Id"),
                    IL8NHelper._getstring(category, "S479", "Entity Type"),
                    IL8NHelper._getstring(category, "S480", "Display Name"),
                    IL8NHelper._getstring(category, "S481", "Unique Key"),
                    IL8NHelper._getstring(category, "S482", "State"),
                },
                MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(azureData, false),
                IL8NHelper._getstring(category, "S483", "Azure Subscription Data is not available.")
            );
        }

        /// <summary>
        /// In the resource group headers, Entity Type comes before Subscription Id, unlike the
        /// subscription sheet; values are still matched by position.
        /// </summary>
        public static void AzureResourceGroups(Workbook book, AzureData azureData)
        {
            AddAzureTableWorksheet(
                book,
                IL8NHelper._getstring(category, "S484", "Azure Resource Groups"),
                new List<string> {
                    IL8NHelper._getstring(category, "S477", "Id"),
                    IL8NHelper._getstring(category, "S479", "Entity Type"),
                    IL8NHelper._getstring(category, "S478", "Subscription Id"),
                    IL8NHelper._getstring(category, "S485", "Name"),
                    IL8NHelper._getstring(category, "S489", "Type"),
                    IL8NHelper._getstring(category, "S486", "Location"),
                    IL8NHelper._getstring(category, "S481", "Unique Key"),
                },
                MicrosoftAzureReportHelperNA.GetAzureResourceGroupData(azureData),
                IL8NHelper._getstring(category, "S487", "Azure Resource Group Data is not available.")
            );
        }

        /// <summary>
        /// The load balancer sheet has fifteen columns, so its filter range runs to column O; its
        /// not-available text comes from MicrosoftAzureReportHelperNA rather than IL8NHelper.
        /// </summary>
        public static void AzureLoadBalancers(Workbook book, AzureData azureData)
        {
            AddAzureTableWorksheet(
                book,
                IL8NHelper._getstring(category, "S488", "Azure Load Balancers"),
                new List<string> {
                    IL8NHelper._getstring(category, "S477", "Id"),
                    IL8NHelper._getstring(category, "S479", "Entity Type"),
                    IL8NHelper._getstring(category, "S485", "Name"),
                    IL8NHelper._getstring(category, "S489", "Type"),
                    IL8NHelper._getstring(category, "S486", "Location"),
                    IL8NHelper._getstring(category, "S481", "Unique Key"),
                    IL8NHelper._getstring(category, "S490", "Public IP Address"),
                    IL8NHelper._getstring(category, "S491", "Load Balancing Rule"),
                    IL8NHelper._getstring(category, "S492", "Health Probe"),
                    IL8NHelper._getstring(category, "S493", "Inbound NAT Rules"),
                    IL8NHelper._getstring(category, "S494", "Backend Address Pools"),
                    IL8NHelper._getstring(category, "S495", "Resource Group Id"),
                    IL8NHelper._getstring(category, "S496", "Resource Group Name"),
                    IL8NHelper._getstring(category, "S478", "Subscription Id"),
                    IL8NHelper._getstring(category, "S497", "Subscription Display Name"),
                },
                MicrosoftAzureReportHelperNA.GetAzureLoadBalancerData(azureData),
                MicrosoftAzureReportHelperNA.GetStringAzureLoadBalancerDataIsNotAvailablePeriod()
            );
        }
    }
}
