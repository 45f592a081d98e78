/*
 * Builds the device and guest-user content of a Microsoft cloud assessment Word report from the
 * SQLite data held in CloudData, plus small paragraph and label helpers. PopulateDevicesTable
 * queries the device, physicalids and user tables and fills a set of caller-owned dictionaries
 * keyed by device id. GetDevicesTable then walks the keys of the display-name dictionary and reads
 * the other dictionaries to build one row per device, so the populate step must run first on the
 * same dictionaries. The login-date helpers treat DateTime.MinValue as "no date" and return an
 * empty string. Most data-reading paths swallow exceptions, so bad or missing data gives partial
 * or empty output instead of stopping the report.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Properties;
using Independentsoft.Office.Word.Tables.Properties;
using NetworkAssessment;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.style;
using NetworkAssessment.Itglue;
using System.Data;
using MindFusion.Diagramming.Export.Visio;
using NetworkAssessment.SQLite.Data;
using System.Threading;
using System.Globalization;
using NetworkAssessment.IL8N;
using Newtonsoft.Json.Linq;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Fills each dictionary with one entry per device id, and only adds an id that is not
        /// already present, so values already in a dictionary are kept. Only idDisplayNameDict is
        /// reassigned, to a sorted copy, which is why it has to be passed by ref for the caller to
        /// see the order. Passing a null idOwnerMailDict skips owner mail collection.
        /// </summary>
        public static void PopulateDevicesTable(CloudData data, ref Dictionary<String, String> idDisplayNameDict, ref Dictionary<String, String> idOsNameDict, ref Dictionary<String, String> idOsVersionDict, ref Dictionary<String, String> idPhysicalIdDict, ref Dictionary<String, String> idProfileTypeDict, ref Dictionary<String, String> idSystemLabelDict, ref Dictionary<String, String> idTrustTypeDict, ref Dictionary<String, String> idLastLoginDict, ref Dictionary<String, String> idOwnerDict, Dictionary<String, String> idOwnerMailDict = null)
        {
            // With no data nothing runs and every dictionary is left as the caller passed it.
            if (data != null)
            {
                try
                {
                    DataTable devicesTable = new DataTable();
                    // The inner joins keep only devices that have a physicalids row and an owning
                    // user, and GROUP BY collapses them to one row per deviceid. Devices dropped
                    // here are picked up by the fallback query further down. The returned error
                    // string is not inspected; an empty table simply yields no rows from this
                    // pass.
                    var err = data.db.GetDataTable("SELECT device.*, physicalids.physicalids AS RealPhysicalIds, user.displayname AS Owner, user.mail\r\n                                                FROM ((device \r\n                                                INNER JOIN physicalids on device.id=physicalids.parentid)\r\n                                                INNER JOIN user on user.id=device.parentid)\r\n                                                GROUP BY device.deviceid", ref devicesTable);

                    // Despite their names, both maps are keyed by display name. The first holds
                    // the newest sign-in time seen for that name, and the second holds the row
                    // chosen for that name, so only one device per display name survives this
                    // pass.
                    Dictionary<string, DateTime> physicalidOldestLoginTimeDict = new Dictionary<string, DateTime>();
                    Dictionary<string, DataRow> physicalidOldestLoginTimeDictDataRow = new Dictionary<string, DataRow>();
                    foreach (DataRow row in devicesTable.Rows)
                    {
                        string displayname = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                        string compareLogin = SQLiteDatabase.GetStringFromDataRow(row, "ApproximateLastSignInDateTime");
                        bool success = true;
                        // Tries the thread's culture first and then en-US. NoCurrentDateDefault
                        // makes a time-only string take the date 1 January of year 1 rather than
                        // today.
                        if (!DateTime.TryParse(compareLogin, Thread.CurrentThread.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out DateTime compareLastLoginDateTime))
                            if (!DateTime.TryParse(compareLogin, new CultureInfo("en-US"), DateTimeStyles.NoCurrentDateDefault, out compareLastLoginDateTime))
                                success = false;

                        // A row whose time cannot be parsed skips the comparison and always
                        // replaces the stored row for its name, while the stored time stays as it
                        // was. For example, with rows for one name in the order A (day 10), B (day
                        // 5) and C (unparseable), A is stored, B is skipped as older, and C then
                        // replaces A's row.
                        if (success)
                        {
                            if (physicalidOldestLoginTimeDict.ContainsKey(displayname))
                            {
                                // Only a strictly older time is skipped, so a later row with an
                                // equal time replaces the earlier one.
                                if (compareLastLoginDateTime < physicalidOldestLoginTimeDict[displayname])//Usually azureADDevice == windowsAD, use the NEWEST LOGIN TIME ON EITHER (since computers stay connected to AzureAD after their windowsAD pass is expired)
                                {
                                    continue;
                                }
                            }
                            physicalidOldestLoginTimeDict[displayname] = compareLastLoginDateTime;
                        }
                        physicalidOldestLoginTimeDictDataRow[displayname] = row;
                    }

                    // Second pass: one row per display name, copied into every dictionary under
                    // that row's device id.
                    foreach (DataRow row in physicalidOldestLoginTimeDictDataRow.Values)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                            string displayName = SQLiteDatabase.GetStringFromDataRow(row, "DisplayName");
                            string osName = SQLiteDatabase.GetStringFromDataRow(row, "OperatingSystem");
                            string osVersion = SQLiteDatabase.GetStringFromDataRow(row, "OperatingSystemVersion");
                            string physicalIds = SQLiteDatabase.GetStringFromDataRow(row, "RealPhysicalIds");
                            string profileType = SQLiteDatabase.GetStringFromDataRow(row, "ProfileType");
                            string systemLabels = SQLiteDatabase.GetStringFromDataRow(row, "SystemLabels");
                            string trustType = SQLiteDatabase.GetStringFromDataRow(row, "TrustType");
                            string approximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(row, "ApproximateLastSignInDateTime");
                            string mail = SQLiteDatabase.GetStringFromDataRow(row, "Mail");
                            // Owner is shown as "name (mail)". An empty mail still leaves the
                            // empty parentheses.
                            string owner = SQLiteDatabase.GetStringFromDataRow(row, "Owner") + " (" + mail + ")";
                            // The ContainsKey guards let a caller call this again with the same
                            // dictionaries without Add throwing on a duplicate id.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, displayName);
                            }
                            if (!idOsNameDict.ContainsKey(id))
                            {
                                idOsNameDict.Add(id, osName);
                            }
                            if (!idOsVersionDict.ContainsKey(id))
                            {
                                idOsVersionDict.Add(id, osVersion);
                            }
                            if (!idPhysicalIdDict.ContainsKey(id))
                            {
                                idPhysicalIdDict.Add(id, physicalIds);
                            }
                            if (!idProfileTypeDict.ContainsKey(id))
                            {
                                idProfileTypeDict.Add(id, profileType);
                            }
                            if (!idSystemLabelDict.ContainsKey(id))
                            {
                                idSystemLabelDict.Add(id, systemLabels);
                            }
                            if (!idTrustTypeDict.ContainsKey(id))
                            {
                                idTrustTypeDict.Add(id, trustType);
                            }
                            if (!idLastLoginDict.ContainsKey(id))
                            {
                                idLastLoginDict.Add(id, approximateLastSignInDateTime);
                            }
                            if (!idOwnerDict.ContainsKey(id))
                            {
                                idOwnerDict.Add(id, owner);
                            }
                            // The optional mail map holds just the address, separate from the
                            // combined owner text above.
                            if (idOwnerMailDict != null)
                            {
                                if (!idOwnerMailDict.ContainsKey(id))
                                {
                                    idOwnerMailDict.Add(id, mail);
                                }
                            }

                        }
                        catch (Exception)
                        {
                            //Skip if there's an issue
                        }
                    }

                    //*** FALL BACK: If no physical id (for whatever reason), use other GetDataTable ***
                    DataTable devicesTableAndNoPhysicalid = new DataTable();
                    // Lists every distinct device id and fills in any id that has no display-name
                    // entry yet. This covers devices excluded by the joins above. It also covers
                    // ids that lost the per-name selection, so those devices still appear, with
                    // "N/A" for physical ids and owner.
                    data.db.GetDataTable("select distinct id from device", ref devicesTableAndNoPhysicalid);
                    foreach (DataRow row in devicesTableAndNoPhysicalid.Rows)
                    {
                        string id = SQLiteDatabase.GetStringFromDataRow(row, "Id");
                        if (!idDisplayNameDict.ContainsKey(id))//No physical id
                        {
                            DataTable idTable = new DataTable();
                            // Single quotes in the id are doubled so they stay inside the SQL
                            // string literal, and limit 1 keeps one row per id.
                            data.db.GetDataTable("select * from device where id = '" + id.Replace("'", "''") + "' limit 1", ref idTable);
                            foreach (DataRow rowid in idTable.Rows)
                            {
                                string displayName = SQLiteDatabase.GetStringFromDataRow(rowid, "DisplayName");
                                string osName = SQLiteDatabase.GetStringFromDataRow(rowid, "OperatingSystem");
                                string osVersion = SQLiteDatabase.GetStringFromDataRow(rowid, "OperatingSystemVersion");
                                string profileType = SQLiteDatabase.GetStringFromDataRow(rowid, "ProfileType");
                                string systemLabels = SQLiteDatabase.GetStringFromDataRow(rowid, "SystemLabels");
                                string trustType = SQLiteDatabase.GetStringFromDataRow(rowid, "TrustType");
                                string approximateLastSignInDateTime = SQLiteDatabase.GetStringFromDataRow(rowid, "ApproximateLastSignInDateTime");
                                if (!idDisplayNameDict.ContainsKey(id))
                                {
                                    idDisplayNameDict.Add(id, displayName);
                                }
                                if (!idOsNameDict.ContainsKey(id))
                                {
                                    idOsNameDict.Add(id, osName);
                                }
                                if (!idOsVersionDict.ContainsKey(id))
                                {
                                    idOsVersionDict.Add(id, osVersion);
                                }
                                if (!idPhysicalIdDict.ContainsKey(id))
                                {
                                    // No physical id data is joined here, so a fixed "N/A"
                                    // placeholder is stored.
                                    idPhysicalIdDict.Add(id, "N/A");
                                }
                                if (!idProfileTypeDict.ContainsKey(id))
                                {
                                    idProfileTypeDict.Add(id, profileType);
                                }
                                if (!idSystemLabelDict.ContainsKey(id))
                                {
                                    idSystemLabelDict.Add(id, systemLabels);
                                }
                                if (!idTrustTypeDict.ContainsKey(id))
                                {
                                    idTrustTypeDict.Add(id, trustType);
                                }
                                if (!idLastLoginDict.ContainsKey(id))
                                {
                                    idLastLoginDict.Add(id, approximateLastSignInDateTime);
                                }
                                if (!idOwnerDict.ContainsKey(id))
                                {
                                    // The owner is "N/A" for the same reason, and idOwnerMailDict
                                    // is not filled on this path at all.
                                    idOwnerDict.Add(id, "N/A");
                                }
                            }
                        }
                    }
                    try
                    {
                        // Orders entries by display name, ascending. ToDictionary builds a new
                        // dictionary in that order, and GetDevicesTable emits rows in the order
                        // its keys enumerate.
                        var sortedNameDict = from entry in idDisplayNameDict orderby entry.Value ascending select entry;
                        idDisplayNameDict = sortedNameDict.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception) { }//Worst case they won't be sorted exception using lambda (system problem)
                }
                catch (Exception) { }//Don't break the entire report - this is additional content
            }
        }

        /// <summary>
        /// Produces one table row per key of idDisplayNameDict. The other dictionaries are looked
        /// up by the same id, so they must come from the same PopulateDevicesTable call. The doc
        /// parameter is not read here.
        /// </summary>
        public static Table GetDevicesTable( IReportStyle reportStyle, WordDocument doc, Dictionary<string,string> idDisplayNameDict, Dictionary<string, string> idOsNameDict, Dictionary<string, string> idOsVersionDict, Dictionary<string, string> idPhysicalIdDict, Dictionary<string, string> idProfileTypeDict, Dictionary<string, string> idSystemLabelDict, Dictionary<string, string> idTrustTypeDict, Dictionary<string, string> idLastLoginDict, Dictionary<string, string> idOwnerDict)
        {
            Table devicesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Nine header and number pairs handed to the table builder. Their order must match the
            // cell order of each row below.
            List<KeyValuePair<String, int>> deviceColumnNamesLengthPairs = new List<KeyValuePair<String, int>> { new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 8), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S247", "OS Name"), 8), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S248", "OS Version"), 9), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S249", "Physical IDs"), 14), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S250", "Profile Type"), 10), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S251", "System Labels"), 10), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S252", "Trust Type"), 8), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S253", "Approximate Last Sign In"), 12), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S254", "Owner"), 20) };
            List<List<String>> deviceValues = new List<List<string>>();
            foreach (string idKey in idDisplayNameDict.Keys)
            {
                string displayName = GetValueIfDictContainsKey(idKey, idDisplayNameDict);
                string osName = GetValueIfDictContainsKey(idKey, idOsNameDict);
                string osVersion = GetValueIfDictContainsKey(idKey, idOsVersionDict);
                string physicalIds = GetValueIfDictContainsKey(idKey, idPhysicalIdDict);
                string profileType = GetValueIfDictContainsKey(idKey, idProfileTypeDict);
                string systemLabels = GetValueIfDictContainsKey(idKey, idSystemLabelDict);
                string trustType = GetValueIfDictContainsKey(idKey, idTrustTypeDict);
                string approximateLastSignInDateTime = GetValueIfDictContainsKey(idKey, idLastLoginDict);
                string owner = GetValueIfDictContainsKey(idKey, idOwnerDict);
                List<String> deviceValueRow = new List<String>
                {
                    displayName,
                    osName,
                    osVersion,
                    physicalIds,
                    profileType,
                    systemLabels,
                    trustType,
                    reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(approximateLastSignInDateTime),
                    owner
                };
                deviceValues.Add(deviceValueRow);
            }

            // Both builders receive the same headers, rows and flags. The modernization setting
            // only chooses which one lays out the table.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                devicesTable = GetFastTableReportModernization(deviceColumnNamesLengthPairs, deviceValues, true, false, false);
            }
            else
            {
                devicesTable = GetFastTable(deviceColumnNamesLengthPairs, deviceValues, true, false, false);
            }
            return devicesTable;
        }

        /// <summary>
        /// Appends one paragraph to the end of the body, made of a bullet run followed by the text,
        /// with a left indent of 360.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Indentation();
            paragraph.Indentation.Left = 360;
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));
            doc.Body.Add(paragraph);
        }

        /// <summary>
        /// Appends a paragraph without justified alignment. The two wrappers below add italics, or
        /// bold and italics, on top of this.
        /// </summary>
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, paragraphAlignmentJustified: false);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, paragraphAlignmentJustified: false, italics: true);
        }

        /// <summary>
        /// Appends a blank paragraph, for example to put space between blocks.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, paragraphAlignmentJustified: false, bold: true, italics: true);
        }

        /// <summary>
        /// Returns an empty string when the value is unavailable, whatever the bool holds.
        /// Otherwise it returns the localized Yes or No from the Excel export string category.
        /// </summary>
        public static String GetStringYesIfTrueNoIfFalseBlankIfUnavailable(bool value, bool available)
        {
            String valueStr = "";
            if (!available)
            {
                return valueStr;
            }
            else
            {
                valueStr = value ? NetworkAssessment.IL8N.IL8NHelper._getstring("Azure AD Assessment Excel Export", "S104", "Yes") : NetworkAssessment.IL8N.IL8NHelper._getstring("Azure AD Assessment Excel Export", "S105", "No");
                return valueStr;
            }
        }

        /// <summary>
        /// Localized Enabled or Disabled text from the same Excel export category.
        /// </summary>
        public static string GetStringEnabledIfTrueDisabledIfFalse(bool value)
        {
            return value ? NetworkAssessment.IL8N.IL8NHelper._getstring("Azure AD Assessment Excel Export", "S106", "Enabled") : NetworkAssessment.IL8N.IL8NHelper._getstring("Azure AD Assessment Excel Export", "S107", "Disabled");
        }

        /// <summary>
        /// DateTime.MinValue means no sign-in was recorded, so the cell is left blank. Otherwise
        /// the date is turned into text with ToString in the current culture and handed to the
        /// report style, which formats it with time zone details.
        /// </summary>
        public static String GetMicrosoftCloudLoginDateFormattedWithTimeZoneForExcel(IReportStyle reportStyle, MicrosoftCloudLoginDate lastSignIn)
        {
            //Includes times
            return (lastSignIn.LoginDate != DateTime.MinValue) ? reportStyle.GetDateFormattedWithTimeZone(lastSignIn.LoginDate.ToString()) : "";
        }

        /// <summary>
        /// Blank for DateTime.MinValue. A LOGON activity is shown with its time, and any other
        /// activity type is shown as a date only.
        /// </summary>
        public static String GetMicrosoftCloudLoginDateFormattedNoTimeZoneForDocxDataExplorer(IReportStyle reportStyle, MicrosoftCloudLoginDate lastSignIn)
        {
            //The reason for NoTimeZone is because timezones are much more clear displays in excel but we simply can't get the utt info to display well in word so azure export timezones are just not available for word

            //This version of export does not support timezones
            return (lastSignIn.LoginDate != DateTime.MinValue) ?
            (lastSignIn.ActivityType == MicrosoftCloudLoginDate.ActivityTypeEnum.LOGON ?
                reportStyle.GetDateFormattedWithTime(lastSignIn.LoginDate.ToString() ?? "")
                : reportStyle.GetDateFormatted(lastSignIn.LoginDate.ToString() ?? ""))
            : "";
        }

        /// <summary>
        /// Blank for DateTime.MinValue. Otherwise a new ItglueExporter instance formats the date's
        /// string form.
        /// </summary>
        public static string GetMicrosoftCloudLoginDateFormattedForItgExport(MicrosoftCloudLoginDate lastSignIn)
        {
            return (lastSignIn.LoginDate != DateTime.MinValue) ? new ItglueExporter().GetITGlueDateYYYYMMDD(lastSignIn.LoginDate.ToString()) : "";
        }

        /// <summary>
        /// Returns true only when a user-to-registration-detail join gives at least one row and no
        /// error string came back. A null CloudData, a query error or an exception all give false.
        /// </summary>
        public static Boolean HasMFADataAvailable(CloudData data)
        {
            if (data != null)
            {
                try
                {
                    DataTable userTable = new DataTable();
                    // Joins users to their registration details on userprincipalname. Only whether
                    // rows exist matters; the selected values are not read.
                    var err = data.db.GetDataTable("select u.id as id, d.isMfaregistered as isMfaregistered from user u inner join userregistrationdetail d on u.userprincipalname=d.userprincipalname ", ref userTable);
                    // If the singular table name gives no rows, the plural name is tried. Its
                    // error string then replaces the first one, so only the last query's error is
                    // checked below.
                    if (userTable.Rows.Count == 0)//Fallback for compatibility
                        err = data.db.GetDataTable("select u.id as id, d.isMfaregistered as isMfaregistered from user u inner join userregistrationdetails d on u.userprincipalname=d.userprincipalname ", ref userTable);
                    if (!string.IsNullOrEmpty(err))
                    {
                        //This is ok, not all users will have MFA info, we'll just skip
                        return false;
                    }

                    if (userTable.Rows.Count > 0)
                    {
                        //Has custom data
                        return true;
                    }
                }
                catch (Exception) { }//Worst case we'll just not ask for the mfa license
            }
            return false;//If no data, return false
        }

        /// <summary>
        /// Builds the guest-user table from prebuilt per-guest data. Each row's cells come from the
        /// guest's own data, followed by the password-change date as the eleventh column. A
        /// parallel color list marks alert rows. The doc and dateformat parameters are not read
        /// here.
        /// </summary>
        public static Table GetGuestUsersTable(IReportStyle reportStyle, WordDocument doc, string dateformat, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUsersValues mcguv)
        {
            Table usersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            List<KeyValuePair<String, int>> userColumnNamesLengthPairs = new List<KeyValuePair<String, int>> { new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 6), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S117", "Given Name"), 6), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S118", "Surname"), 6), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S119", "Job Title"), 6), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S386", "Admin"), 4), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S402", "Global Admin"), 4), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S387", "MFA Enabled"), 4), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S120", "Mail"), 8), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S410", "Enabled/ Disabled"), 6), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S383", "Last Login"), 7), new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S243", "Last Password Change Date Time"), 7) };
            List<List<String>> userValues = new List<List<string>>();
            List<Color> doNotDisturbColumns = new List<Color>();

            // Ends true only when the dictionary is non-empty and every guest has an empty
            // password-change date. The first non-empty date sets it to false and stops the scan,
            // and an empty dictionary leaves it false.
            bool hadLastPswdChangeDate = false;
            foreach (KeyValuePair<String, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData> dataKV in mcguv.GuestUserIdAndDataDict)
            {
                MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData data = dataKV.Value;
                if (!String.IsNullOrEmpty(data.LastPswdChangeDate))
                {
                    hadLastPswdChangeDate = false;
                    break;
                }
                else
                {
                    hadLastPswdChangeDate = true;
                }
            }

            foreach (KeyValuePair<String, MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData> dataKV in mcguv.GuestUserIdAndDataDict)
            {
                MicrosoftCloudReportHelperNA.MicrosoftCloudGuestUserData data = dataKV.Value;
                List<String> userValueRow = new List<String>();
                data.AddToContentValuesStringList(ref userValueRow);
                string lastPswdChangeDate = data.LastPswdChangeDate;
                // When true, every date is empty and is added as is. When false, empty dates are
                // shown as the localized "TBD". For example, with three guests of which one has a
                // date, the other two show "TBD"; with all three empty, all three cells stay
                // blank.
                if (hadLastPswdChangeDate)
                {
                    userValueRow.Add(lastPswdChangeDate);
                }
                else
                {
                    userValueRow.Add(String.IsNullOrEmpty(lastPswdChangeDate) ? IL8NHelper._getstring(category, "S244", "TBD") : lastPswdChangeDate);
                }
                // Rows flagged for alert are marked red; the others get the default text color.
                if (data.IsAlertColor)
                {
                    doNotDisturbColumns.Add(OfficeWordAPIUtil.SystemDrawingRed);
                }
                else
                {
                    doNotDisturbColumns.Add(OfficeWordAPIUtil.DefaultTextColor);//Make sure we always have a color for this mapping, otherwise it will cause a one-off when sorting in later reports
                }
                userValues.Add(userValueRow);
            }

            List<HorizontalAlignmentType> userHorizontalAlignment = new List<HorizontalAlignmentType> { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left };
            // Rows, headers, alignments and the per-row color list go to MakeUsersTable. The color
            // at index i applies to row i, so both lists must stay the same length and in the same
            // order.
            usersTable = MakeUsersTable(userColumnNamesLengthPairs, userValues, true, false, false, false, userHorizontalAlignment, null, null, null, null, doNotDisturbColumns, new List<int> { 6, 9 });

            return usersTable;
        }
    }
}
