/*
 * Builds the users table of a Word report from per-user dictionaries, and reads admin and MFA
 * flags for users out of a SQLite database. The query helpers join the user table to a
 * registration-detail table by userprincipalname. They try the singular table name first and the
 * plural one when that gives no rows, and they return sets of user ids whose flag column reads
 * True. GetMFAUserIds uses the schema probe UserRegistrationDetailTableHasIsMfaCapable to choose
 * between the IsMfaCapable and isMfaregistered columns, and the admin query runs only when that
 * probe returns true. GetUsersTable turns the dictionaries and id sets into rows of strings and
 * hands them to MakeUsersTable. MakeUsersTable keeps the columns chosen by
 * GetTableColumnIndexesToKeep plus any forced ones, rescales their widths through
 * GetAdjustedRemainingHeaderColumnWidthsForUsers, and writes the header row and the data rows with
 * their borders and colors.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.Reports.Util.ReportModernUtil;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Returns the ids of users whose registration-detail row has isAdmin equal to True,
        /// ignoring case. The result is never null; it is empty when data is null, when the probe
        /// returns false, when no rows match or when the query throws.
        /// </summary>
        public static HashSet<string> GetAdminUserIdsFromUserRegistrationDetail(CloudData data)
        {
            HashSet<string> idsDict = new HashSet<string>();
            // The admin query runs only when the registration-detail table has an IsMfaCapable
            // column. With a table that lacks that column, this method returns an empty set even
            // if an isAdmin column exists.
            bool hasIsMfaCapable = UserRegistrationDetailTableHasIsMfaCapable(data);
            if (hasIsMfaCapable)
            {
                if (data != null)
                {
                    try
                    {
                        DataTable dt = new DataTable();
                        // Users are matched to registration details by userprincipalname. The
                        // status string in result is not examined in this method.
                        var result = data.db.GetDataTable("select u.id as id, d.isAdmin as isAdmin from user u inner join userregistrationdetail d on u.userprincipalname=d.userprincipalname ", ref dt);
                        // No rows means the singular table gave nothing, so the same query is
                        // retried against the plural table name into the same DataTable.
                        if (dt.Rows.Count == 0)
                        {
                            result = data.db.GetDataTable("select u.id as id, d.isAdmin as isAdmin from user u inner join userregistrationdetails d on u.userprincipalname=d.userprincipalname ", ref dt);
                        }
                        foreach(DataRow row in dt.Rows)
                        {
                            // A row that fails to read is skipped on its own, so one bad row does
                            // not drop the other admins.
                            try
                            {
                                string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                                string isAdmin = SQLiteDatabase.GetStringFromDataRow(row, "isAdmin");
                                // Only the text True counts, in any case: "true" or "TRUE" match,
                                // while "1" or "Yes" do not.
                                if (isAdmin.Equals("True", StringComparison.InvariantCultureIgnoreCase))
                                    idsDict.Add(id);
                            }
                            catch { }
                        }
                        
                    }
                    catch { }
                }
            }
            return idsDict;
        }

        /// <summary>
        /// Chooses the MFA column by schema. When the registration-detail table has IsMfaCapable,
        /// the capable users are returned; otherwise the users with isMfaregistered set. The result
        /// can be null, because both helpers return null on an empty result, a non-empty status
        /// string or a failing row.
        /// </summary>
        public static HashSet<string> GetMFAUserIds(CloudData data)
        {
            HashSet<string> idsDict = new HashSet<string>();
            bool hasIsMfaCapable = UserRegistrationDetailTableHasIsMfaCapable(data);
            if (hasIsMfaCapable)
            {
                idsDict = GetIsMfaCapableUserIds(data);
            }
            else
            {
                idsDict = GetIsMfaRegisteredUserIds(data);
            }
            return idsDict;
        }

        /// <summary>
        /// Returns the ids of users whose IsMfaCapable value reads True in any case. It returns
        /// null when the joined query yields no rows, returns a non-empty status string, or any row
        /// fails to read. It returns an empty set when data is null or the query throws, and
        /// otherwise the matching ids, which may still be empty.
        /// </summary>
        public static HashSet<string> GetIsMfaCapableUserIds(CloudData data)
        {
            HashSet<string> idsDict = new HashSet<string>();
            if (data != null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    var result = data.db.GetDataTable("select u.id as id, d.IsMfaCapable as IsMfaCapable from user u inner join userregistrationdetail d on u.userprincipalname=d.userprincipalname ", ref dt);
                    // Retries with the plural table name when the singular one gives no rows,
                    // reusing the same DataTable.
                    if (dt.Rows.Count == 0)
                    {
                        result = data.db.GetDataTable("select u.id as id, d.IsMfaCapable as IsMfaCapable from user u inner join userregistrationdetails d on u.userprincipalname=d.userprincipalname ", ref dt);
                    }
                    // The row check comes before the status check, so an empty result returns null
                    // whatever the status string says.
                    if (dt.Rows.Count == 0)
                        return null; // nothing found, table is there but empty, skip table
                    if (!string.IsNullOrEmpty(result))
                    {
                        return null; // error retrieving data, skip table
                    }
                    // Row reads are all-or-nothing here: unlike the admin query, one unreadable
                    // row discards every id gathered so far.
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                            string isCapable = SQLiteDatabase.GetStringFromDataRow(row, "IsMfaCapable");
                            if (isCapable.Equals("True", StringComparison.InvariantCultureIgnoreCase))
                                idsDict.Add(id);
                        }
                        catch
                        {
                            return null; // 1 error found, skip whole table
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Reached with an empty set when data is null or an exception escaped the query.
            // Callers cannot tell that apart from a tenant in which no user is MFA capable.
            return idsDict;
        }

        /// <summary>
        /// Has the same shape and the same null, empty and filled outcomes as
        /// GetIsMfaCapableUserIds, but reads the isMfaregistered column. GetMFAUserIds calls it
        /// only when the probe finds no IsMfaCapable column.
        /// </summary>
        public static HashSet<string> GetIsMfaRegisteredUserIds(CloudData data)
        {
            HashSet<string> idsDict = new HashSet<string>();
            if (data != null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    var result = data.db.GetDataTable("select u.id as id, d.isMfaregistered as isMfaregistered from user u inner join userregistrationdetail d on u.userprincipalname=d.userprincipalname ", ref dt);
                    if (dt.Rows.Count == 0)
                    {
                        result = data.db.GetDataTable("select u.id as id, d.isMfaregistered as isMfaregistered from user u inner join userregistrationdetails d on u.userprincipalname=d.userprincipalname ", ref dt);
                    }
                    if (dt.Rows.Count == 0)
                        return null; // nothing found, table is there but empty, skip table
                    if (!string.IsNullOrEmpty(result))
                    {
                        return null; // error retrieving data, skip table
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                            string isCapable = SQLiteDatabase.GetStringFromDataRow(row, "isMfaregistered");
                            // Only rows whose isMfaregistered text equals True, ignoring case, add
                            // their id. An id that appears on two matching rows is stored once by
                            // the set.
                            if (isCapable.Equals("True", StringComparison.InvariantCultureIgnoreCase))
                                idsDict.Add(id);
                        }
                        catch
                        {
                            return null; // 1 error found, skip whole table
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return idsDict;
        }

        public static bool UserRegistrationDetailTableHasIsMfaCapable(CloudData data)
        {
            if (data != null)
            {
                try
                {
                    DataTable dt = new DataTable();
                    var result = data.db.GetDataTable("PRAGMA table_info('UserRegistrationDetail')", ref dt);
                    if (dt.Rows.Count == 0){
                       result = data.db.GetDataTable("PRAGMA table_info('UserRegistrationDetails')", ref dt);
                    }
                    foreach (DataRow row in dt.Rows)
                    {
                        // name is the column-name field of each table_info row; other fields such
                        // as type are ignored.
                        var columnName = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        if (columnName.Equals("IsMfaCapable", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return true;
                        }
                    }
                }
                catch{ }
            }
            return false;
        }

        /// <summary>
        /// Produces one row per id in idDisplayNameDict, in that dictionary's enumeration order.
        /// Users missing from it never appear, and the other dictionaries and sets only fill cells
        /// for those ids. A null optional set or dictionary leaves its column blank rather than
        /// filling it with No.
        /// </summary>
        public static Table GetUsersTable(IReportStyle reportStyle, WordDocument doc, string dateformat, Dictionary<string, string> idDisplayNameDict, Dictionary<string, string> idGivenNameDict, Dictionary<string, string> idSurnameDict, Dictionary<string, string> idJobTitleDict, Dictionary<string, string> idMailDict, Dictionary<string, string> idLastPswdChangeDate, Dictionary<string, MicrosoftCloudLoginDate> usersIdLastSignInDate = null, Dictionary<string, bool> usersIdAlertColor = null, HashSet<string> usersIdIsAdmin = null, HashSet<string> usersIdIsMFA = null, HashSet<string> usersIdIsGlobalAdmin = null, Dictionary<string, bool> idIsEnabled = null)
        {
            Table table = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // The eleven headers must stay in the same order as the values appended to each
            // dataRow below. The numbers are relative widths, later turned into percentages. By
            // index, 5 is Global Admin, 6 is MFA Enabled and 9 is Last Login.
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S117", "Given Name"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S118", "Surname"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S119", "Job Title"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S386", "Admin"), 4),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S402", "Global Admin"), 4),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S387", "MFA Enabled"), 4),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S120", "Mail"), 8),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S410", "Enabled/ Disabled"), 6),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S383", "Last Login"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S243", "Last Password Change Date Time"), 7)
            };

            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();
            List<Color> overrideBackColors = new List<Color>();
            bool everythingTBD = false;// default no value
            // everythingTBD ends true only when idLastPswdChangeDate has at least one key and
            // every value is empty. Any non-empty value sets it false and stops the scan, and an
            // empty dictionary leaves it false. For example, values {"", ""} give true, while {"",
            // "x"} give false.
            foreach (string id in idLastPswdChangeDate.Keys)
            {
                if (!string.IsNullOrEmpty(MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idLastPswdChangeDate)))
                {
                    // value is actually there, use it in place of TBD
                    everythingTBD = false;
                    break;
                }
                everythingTBD = true;
            }
            foreach (string id in idDisplayNameDict.Keys)
            {
                string displayName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idDisplayNameDict);
                string givenName = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idGivenNameDict);
                string surname = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idSurnameDict);
                string jobtitle = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idJobTitleDict);
                string mail = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idMailDict);
                string lastpswdchangedate = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(id, idLastPswdChangeDate);
                // Yes or No only when the set is provided; the cell stays empty when the set is
                // null.
                string isAdmin = "";
                if(usersIdIsAdmin != null)
                    isAdmin = usersIdIsAdmin.Contains(id) ? GetYesString() : GetNoString();
                string isGblAdmin = "";
                if(usersIdIsGlobalAdmin != null)
                    isGblAdmin = usersIdIsGlobalAdmin.Contains(id) ? GetYesString() : GetNoString();
                string mfa = "";
                if (usersIdIsMFA != null)
                    mfa = usersIdIsMFA.Contains(id) ? GetYesString() : GetNoString();
                List<string> dataRow = new List<string>();
                dataRow.Add(displayName);
                dataRow.Add(givenName);
                dataRow.Add(surname);
                dataRow.Add(jobtitle);
                dataRow.Add(isAdmin);
                dataRow.Add(isGblAdmin);
                dataRow.Add(mfa);
                dataRow.Add(mail);
                // The Enabled/Disabled cell is blank both when no dictionary is passed and when
                // the id is absent from it.
                if (idIsEnabled != null)
                {
                    if (idIsEnabled.ContainsKey(id))
                    {
                        dataRow.Add(idIsEnabled[id] ? GetEnabledString() : GetDisabledString());
                    }
                    else
                    {
                        dataRow.Add("");
                    }
                }
                else
                {
                    dataRow.Add("");
                }
                if(usersIdLastSignInDate != null)
                {
                    // dateformat is only checked for null here; the formatting itself comes from
                    // reportStyle. A LOGON activity is shown with its time, and any other activity
                    // type with the date only.
                    if(dateformat!=null && usersIdLastSignInDate.ContainsKey(id))
                    {
                        if(usersIdLastSignInDate[id].ActivityType == MicrosoftCloudLoginDate.ActivityTypeEnum.LOGON)
                            dataRow.Add(reportStyle.GetDateFormattedWithTime(usersIdLastSignInDate[id].LoginDate.ToString()));
                        else
                            dataRow.Add(reportStyle.GetDateFormatted(usersIdLastSignInDate[id].LoginDate.ToString()));
                    }
                    else {
                        dataRow.Add(""); }
                }
                else {
                    dataRow.Add(""); }
                // When every password-change value was empty, the cells are left empty instead of
                // repeating TBD on each row. Otherwise, an empty value becomes the localized TBD
                // text.
                if (everythingTBD)
                {
                    dataRow.Add(lastpswdchangedate);
                }
                else
                    dataRow.Add(string.IsNullOrEmpty(lastpswdchangedate) ? IL8NHelper._getstring(category, "S244", "TBD") : lastpswdchangedate);

                // Adds one color per row, in the same order as the data rows. It is red for ids
                // flagged true in usersIdAlertColor, and the default text color otherwise,
                // including ids missing from that dictionary.
                if (usersIdAlertColor != null && usersIdAlertColor.ContainsKey(id) && usersIdAlertColor[id])
                    overrideBackColors.Add(SystemDrawingRed);
                else
                    overrideBackColors.Add(DefaultTextColor);

                dataRowsListOfListStrings.Add(dataRow);
            }
            // Left alignment for each position. MakeUsersTable indexes this list by position among
            // the kept columns, not by original column index.
            List<HorizontalAlignmentType> overrideAlignment =
                new List<HorizontalAlignmentType>
                {
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                };
            // By position, overrideBackColors lands in the overrideForegroundColors parameter, and
            // the back-color parameter is null. So the per-row red or default color goes to
            // ColorCellText on each cell, and the row background follows the TBD rule in
            // MakeUsersTable. The last argument forces columns 6 (MFA Enabled) and 9 (Last Login)
            // to be kept.
            table = MakeUsersTable(headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false, false, false, overrideAlignment, null, null, null, null, overrideBackColors, new List<int>() { 6 , 9});

            return table;
        }

        /// <summary>
        /// Column-indexed arguments (the alignment lists and border dictionaries) use the position
        /// among kept columns. overrideBackColors and overrideForegroundColors are indexed by row
        /// and need one entry per data row.
        /// </summary>
        public static Table MakeUsersTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Color> overrideBackColors = null, Dictionary< int, Color> indexesAndRightBorderColorsDict = null, List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Color> indexesAndAllBorderColorsDict = null, List<Color> overrideForegroundColors = null, List<int> addcolumnstokeep = null)
        {
            Table table = BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // With no data rows, the table is returned with no header row and without
            // TableTextSize.
            if (dataRowsListOfListStrings.Count == 0)
            {
                return table;
            }
            else
            {
                List<int> tableColumnIndexesToKeep = GetTableColumnIndexesToKeep<string>(dataRowsListOfListStrings);
                // Forced indexes are appended; a duplicate does no harm, because columns are later
                // selected with Contains.
                if (addcolumnstokeep != null)
                    tableColumnIndexesToKeep.AddRange(addcolumnstokeep);
                // alwaysIncludeAllColumns discards both the computed and the forced indexes and
                // keeps every column of the first row, 0 to Count-1.
                if (alwaysIncludeAllColumns)
                {
                    tableColumnIndexesToKeep.Clear();
                    if (dataRowsListOfListStrings.Count > 0)
                    {
                        for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                        {
                            tableColumnIndexesToKeep.Add(i);
                        }
                    }
                }
                // When nothing is kept, the bare table is also returned with no header.
                if (tableColumnIndexesToKeep.Count == 0)
                {
                    return table;
                }
                else
                {
                    List<KeyValuePair<string,int>> headerTitlesAndWidthsKvpsFiltered = new List<KeyValuePair<string, int>>();
                    // Looping over the original indexes keeps the filtered headers and cells in
                    // original column order whatever order tableColumnIndexesToKeep holds; kept
                    // {9, 6, 0} still yields columns 0, 6, 9.
                    for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
                    {
                        if (tableColumnIndexesToKeep.Contains(i))
                        {
                            headerTitlesAndWidthsKvpsFiltered.Add(headerTitlesAndWidthsKvps[i]);
                        }
                    }
                    List<List<string>> dataRowsListOfListStringsFiltered = new List<List<string>>();
                    foreach (List<string> descendentValuesTableRow in dataRowsListOfListStrings)
                    {
                        List<string> filteredDescendentValuesTableRow = new List<string>();
                        // Each row is filtered by its own length, so rows and headers must have
                        // the same number of entries for cells and widths to line up.
                        for (int i = 0; i < descendentValuesTableRow.Count; i++)
                        {
                            if (tableColumnIndexesToKeep.Contains(i))
                            {
                                filteredDescendentValuesTableRow.Add(descendentValuesTableRow[i]);
                            }
                        }
                        dataRowsListOfListStringsFiltered.Add(filteredDescendentValuesTableRow);
                    }
                    
                    // Replaces the relative widths with integer percentages of the table width.
                    List<KeyValuePair<string,int>> adjustedRemainingHeadersKvps = GetAdjustedRemainingHeaderColumnWidthsForUsers(headerTitlesAndWidthsKvpsFiltered);
                    Paragraph[] headerRow = new Paragraph[adjustedRemainingHeadersKvps.Count];
                    for (int i = 0; i < adjustedRemainingHeadersKvps.Count; i++)
                    {
                        // The first header is left-aligned and the rest are centered. A non-null
                        // overrideAlignment then replaces that choice for every header.
                        if (i == 0)
                        {
                            headerRow[i] =
                                CreateParagraph(adjustedRemainingHeadersKvps[i].Key,HorizontalAlignmentType.Left, true, false, false);
                        }
                        else
                        {
                            headerRow[i] = CreateParagraph(adjustedRemainingHeadersKvps[i].Key, HorizontalAlignmentType.Center, true, false, false);
                        }

                        if (overrideAlignment != null)
                        {
                            headerRow[i] = CreateParagraph(adjustedRemainingHeadersKvps[i].Key,
                                 overrideAlignment[i], true, false, false);
                        }
                    }
                    int[] cellWidths = new int[adjustedRemainingHeadersKvps.Count];
                    for (int i = 0; i < adjustedRemainingHeadersKvps.Count; i++)
                    {
                        cellWidths[i] = adjustedRemainingHeadersKvps[i].Value;
                    }
                    CreateHeaderRowReportModernization(headerRow, cellWidths, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);
                    for (int i = 0; i < dataRowsListOfListStringsFiltered.Count; i++)
                    {
                        List<string> descendentValuesTableRow = dataRowsListOfListStringsFiltered[i];
                        Row row = new Row();
                        // istbd is overwritten for every cell, so after the inner loop it holds
                        // the result for the last cell only. It ends true only when the last kept
                        // cell sits at index 5 and matches the localized TBD text, ignoring case.
                        bool istbd = false;
                        for (int j = 0; j < descendentValuesTableRow.Count; j++)
                        {
                            string columnVal = descendentValuesTableRow[j];
                            if(j == 5 && columnVal.ToLower() == IL8NHelper._getstring(category, "S244", "TBD").ToLower())
                            {
                                istbd = true;
                            }
                            else
                            {
                                istbd = false;
                            }
                            Paragraph tableRowCell = null;
                            if (j == 0)
                            {
                                tableRowCell = CreateParagraph(columnVal, HorizontalAlignmentType.Left, false, false, false);
                            }
                            else
                            {
                                    tableRowCell = CreateParagraph(columnVal, HorizontalAlignmentType.Center, false, false, false);
                            }

                            if (overrideAlignment != null)
                            {
                                tableRowCell = CreateParagraph(columnVal,
                                    overrideAlignment[j], false, false, false);
                            }
                            // overrideContentAlignment is applied after overrideAlignment, so for
                            // data cells it wins when both are given; headers use
                            // overrideAlignment only.
                            if (overrideContentAlignment != null)
                            {
                                tableRowCell = CreateParagraph(columnVal,
                                    overrideContentAlignment[j], false, false, false);
                            }
                            // cellWidths[j] requires each row to have no more cells than there are
                            // kept headers.
                            Cell c = CreateCell(tableRowCell, cellWidths[j]);
                            if (j == 0)
                            {
                                // The first-cell and second-cell borders use
                                // TableHeaderBackgroundColor. A right-border dictionary entry for
                                // the same index is set afterwards and replaces them.
                                if (firstCellRightBlackBorder)
                                {
                                    RightBorder rightBottomBorder = new RightBorder();
                                    rightBottomBorder.Style = StandardBorderStyle.Single;
                                    rightBottomBorder.Color = TableHeaderBackgroundColor;
                                    c.RightBorder = rightBottomBorder;
                                }
                            }
                            if(j == 1)
                            {
                                if (secondCellRightBlackBorder)
                                {
                                    RightBorder rightBottomBorder = new RightBorder();
                                    rightBottomBorder.Style = StandardBorderStyle.Single;
                                    rightBottomBorder.Color = TableHeaderBackgroundColor;
                                    c.RightBorder = rightBottomBorder;
                                }
                            }
                            if (indexesAndRightBorderColorsDict != null)
                            {
                                if(indexesAndRightBorderColorsDict.ContainsKey(j))
                                {
                                    RightBorder rightBottomBorder = new RightBorder();
                                    rightBottomBorder.Style = StandardBorderStyle.Single;
                                    rightBottomBorder.Color = indexesAndRightBorderColorsDict[j];
                                    c.RightBorder = rightBottomBorder;
                                }
                            }
                            if (indexesAndAllBorderColorsDict != null)
                            {
                                // Sets all four borders for a listed index; its right border
                                // replaces any right border set above.
                                if (indexesAndAllBorderColorsDict.ContainsKey(j))
                                {
                                    TopBorder Border = new TopBorder();
                                    Border.Style = StandardBorderStyle.Single;
                                    Border.Color = indexesAndAllBorderColorsDict[j];
                                    c.TopBorder = Border;

                                    RightBorder rightBottomBorder = new RightBorder();
                                    rightBottomBorder.Style = StandardBorderStyle.Single;
                                    rightBottomBorder.Color = indexesAndAllBorderColorsDict[j];
                                    c.RightBorder = rightBottomBorder;

                                    BottomBorder bottomBorder = new BottomBorder();
                                    bottomBorder.Style = StandardBorderStyle.Single;
                                    bottomBorder.Color = indexesAndAllBorderColorsDict[j];
                                    c.BottomBorder = bottomBorder;

                                    LeftBorder leftBorder = new LeftBorder();
                                    leftBorder.Style = StandardBorderStyle.Single;
                                    leftBorder.Color = indexesAndAllBorderColorsDict[j];
                                    c.LeftBorder = leftBorder;

                                }
                            }
                            if (overrideForegroundColors != null)
                            {
                                // The color is chosen by row i, so every cell of a row gets the
                                // same text color.
                                ColorCellText(c, overrideForegroundColors[i]);
                            }
                            // The hyperlink check runs after the row color, so for cells starting
                            // with http in any case, HyperLinkColor is the last color applied.
                            if (colorHyperlinkText)
                            {
                                if(columnVal.ToLower().StartsWith("http"))
                                {
                                    ColorCellText(c, HyperLinkColor);
                                }
                            }
                               row.Add(c);
                        }
                        // With no back-color list, a normal row is added unless istbd is set, in
                        // which case the override call gets black and index 5. With a list, the
                        // row's own color at index i is used.
                        if(overrideBackColors == null && !istbd)
                            AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                        else if (overrideBackColors == null & istbd)
                        {
                            AddRowToTableOverrideIndex4BackColorWhiteTextReportModernization(table, row, new Color("black"), OfficeWordAPIUtil.ReportModernizationTableType, 5);
                        }
                        else
                            AddRowToTableOverrideIndex4BackColorWhiteTextReportModernization(table, row, overrideBackColors[i], OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }
            }
            // Reached only on the path that built rows; the early returns above skip it.
            TableTextSize(table);
            return table;
        }

        /// <summary>
        /// Turns relative widths into integer percentages. The total comes from the unadjusted
        /// widths, and each width is nudged before dividing: below 5 gains 2 unless the header
        /// upper-cases to ADMIN, 7 or more loses 1, and 5 and 6 stay. With all eleven user columns,
        /// the total is 64 and the widths become 6,6,6,6,4,6,6,7,6,6,6. That gives
        /// 9,9,9,9,6,9,9,10,9,9,9, which sums to 97, and the remainder 3 raises the first column to
        /// 12.
        /// </summary>
        public static List<KeyValuePair<string,int>> GetAdjustedRemainingHeaderColumnWidthsForUsers(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvpsFiltered)
        {
            List<KeyValuePair<string, int>> adjustedRemainingHeadersKvps = new List<KeyValuePair<string, int>>();

            // widths override
            // total width equals 100%
            decimal totalWidth = 0;
            foreach (KeyValuePair<string, int> kvp in headerTitlesAndWidthsKvpsFiltered)
            {
                totalWidth += kvp.Value;
            }
            foreach (KeyValuePair<string, int> kvp in headerTitlesAndWidthsKvpsFiltered)
            {
                double width = kvp.Value;
                // The comparison is against the literal ADMIN, so only a header whose text
                // upper-cases to exactly that is exempt. "Global Admin" still gains 2.
                if (width < 5 && kvp.Key.ToUpper() != "ADMIN") // width is less than 5 percent
                {
                    width += 2;
                }
                else if (width >= 7) { width -= 1; }
                // The int cast truncates, so 6/64*100 = 9.375 becomes 9 and 7/64*100 = 10.9375
                // becomes 10.
                decimal roundedDownPercentageWidth = (decimal)width / totalWidth * 100;
                int result = (int)roundedDownPercentageWidth;
                adjustedRemainingHeadersKvps.Add(new KeyValuePair<string,int>(kvp.Key, result));
            }
            int sum = 0;
            foreach (KeyValuePair<string, int> kvp in adjustedRemainingHeadersKvps)
            {
                sum += kvp.Value;
            }
            // Adjusted widths are divided by the unadjusted total, so the sum can exceed 100. The
            // remainder is then negative and nothing changes. For example, keeping only MFA
            // Enabled (4) and Last Login (7) gives a total of 11, both widths become 6, each 54.5
            // truncates to 54, and the sum is 108.
            int remainder = 100 - sum;
            if (remainder > 0)
            {
                // Guards an empty header list, where the whole remainder of 100 would otherwise
                // have no column to go to.
                if (adjustedRemainingHeadersKvps.Count > 0)
                {
                    adjustedRemainingHeadersKvps[0] = new KeyValuePair<string, int>(adjustedRemainingHeadersKvps[0].Key, adjustedRemainingHeadersKvps[0].Value + remainder);
                }
            }
            return adjustedRemainingHeadersKvps;
        }
    }
}
