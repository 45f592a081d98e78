/*
 * Reads group and user records from the SQLite assessment database into parallel dictionaries
 * keyed by object id, renders the on-premises sync group data as a Word table, and collects
 * administrator user ids. The populate methods fill caller-owned dictionaries through ref
 * parameters and keep only the first value seen for each id. They then swap the display-name
 * dictionary for a copy built from pairs sorted by display name. GetGroupsOnPremiseSyncTable walks
 * that dictionary's keys, looks each id up in the others to build string rows, and hands them to
 * MakeGroupsPremiseSyncTable, which drops columns, writes the header row and colours stale rows.
 * Most steps catch and discard exceptions, so a failure leaves partly filled dictionaries or a
 * shorter table rather than surfacing an error.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using Utility;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Fills ten id-keyed dictionaries, one per column of the on-premises sync groups table,
        /// from the _group rows that carry an on-premises domain name. The caller passes the same
        /// id set to GetGroupsOnPremiseSyncTable afterwards. Nothing is done when data is null, and
        /// the dictionaries may already hold entries, which are never overwritten.
        /// </summary>
        public static void PopulateGroupsOnPremiseSyncTable(CloudData data, ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idDescriptionDict, ref Dictionary<string, string> idMailDict, ref Dictionary<string, string> idMailEnabledDict, ref Dictionary<string, string> idMailNicknameDict, ref Dictionary<string, string> idSecurityEnabledDict, ref Dictionary<string, string> idDomainAndBiosNameDict, ref Dictionary<string, string> idAccountNameDict, ref Dictionary<string, string> idSyncEnabledDict, ref Dictionary<string, string> idLastSyncDict)
        {
            if (data != null)
            {
                try
                {
                    // The query's returned message is stored in msg but never checked; on failure
                    // the table simply stays without rows and the loop below does nothing.
                    DataTable dt = new DataTable();
                    // Filter only where domain name is not blank ( not null or blank in db table )
                    string msg = data.db.GetDataTable($"select * from _group where OnPremisesDomainName!=\" \"", ref dt);
                    // Each row is wrapped in its own try, so a row that throws stops only the
                    // remaining additions for that id, and later rows still load.
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                            string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                            string description = SQLiteDatabase.GetStringFromDataRow(dr, "Description");
                            string mail = SQLiteDatabase.GetStringFromDataRow(dr, "Mail");
                            // The three boolean columns are converted to yes/no wording here, so
                            // the dictionaries and the final table hold display text rather than
                            // raw true/false values.
                            string mailEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "MailEnabled"));
                            string mailNickname = SQLiteDatabase.GetStringFromDataRow(dr, "MailNickname");
                            string securityEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "SecurityEnabled"));
                            string onPremisesDomainName = SQLiteDatabase.GetStringFromDataRow(dr, "OnPremisesDomainName");
                            string onPremisesNetBiosName = SQLiteDatabase.GetStringFromDataRow(dr, "OnPremisesNetBiosName");
                            // Combines the domain and NetBIOS name into one cell, e.g. domain
                            // "corp.local" and NetBIOS name "CORP" give "corp.local (CORP)". Empty
                            // parts still leave the parentheses and space.
                            string onPremisesDomainAndNetBiosName = onPremisesDomainName + " (" + onPremisesNetBiosName + ")";
                            string onPremisesSamAccountName = SQLiteDatabase.GetStringFromDataRow(dr, "OnPremisesSamAccountName");
                            string onPremisesSyncEnabled = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "OnPremisesSyncEnabled"));
                            string onPremisesLastSyncDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "OnPremisesLastSyncDateTime");

                            // Each dictionary is guarded separately, so a duplicate id keeps the
                            // values from its first row, and an id already present from an earlier
                            // call is left untouched.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, displayName);
                            }
                            if (!idDescriptionDict.ContainsKey(id))
                            {
                                idDescriptionDict.Add(id, description);
                            }
                            if (!idMailDict.ContainsKey(id))
                            {
                                idMailDict.Add(id, mail);
                            }
                            if (!idMailEnabledDict.ContainsKey(id))
                            {
                                idMailEnabledDict.Add(id, mailEnabled);
                            }
                            if (!idMailNicknameDict.ContainsKey(id))
                            {
                                idMailNicknameDict.Add(id, mailNickname);
                            }
                            if (!idSecurityEnabledDict.ContainsKey(id))
                            {
                                idSecurityEnabledDict.Add(id, securityEnabled);
                            }
                            if (!idDomainAndBiosNameDict.ContainsKey(id))
                            {
                                idDomainAndBiosNameDict.Add(id, onPremisesDomainAndNetBiosName);
                            }
                            if (!idAccountNameDict.ContainsKey(id))
                            {
                                idAccountNameDict.Add(id, onPremisesSamAccountName);
                            }
                            if (!idSyncEnabledDict.ContainsKey(id))
                            {
                                // When the converted sync flag is empty, the value converted from
                                // "False" is stored instead. A group with no recorded sync flag
                                // therefore shows the same wording as one with sync turned off.
                                if (string.IsNullOrEmpty(onPremisesSyncEnabled.ToLower()))
                                {
                                    idSyncEnabledDict.Add(id, GetYesNoInsteadOfTrueFalse("False"));
                                }
                                else
                                {
                                    idSyncEnabledDict.Add(id, onPremisesSyncEnabled);
                                }

                            }
                            if (!idLastSyncDict.ContainsKey(id))
                            {
                                idLastSyncDict.Add(id, onPremisesLastSyncDateTime);
                            }

                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    // Sorting is attempted separately so that a failure here still leaves the
                    // dictionaries filled by the loop above.
                    try
                    {
                        var items = from pair in idDisplayNameDict
                                    orderby pair.Value ascending
                                    select pair;
                        // Replaces the caller's reference with a new dictionary built from the
                        // pairs ordered by display name. This works only because the parameter is
                        // ref. The keys are ids and stay unique, so ToDictionary cannot hit a
                        // duplicate key.
                        idDisplayNameDict = items.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception ex)
                    {

                    }

                }
                catch (Exception ex)
                {

                }
            }

        }


        /// <summary>
        /// Turns the dictionaries filled by PopulateGroupsOnPremiseSyncTable into header and row
        /// lists and delegates rendering to MakeGroupsPremiseSyncTable. One row is produced per key
        /// of idDisplayNameDict, so ids missing from that dictionary never appear even if other
        /// dictionaries hold them.
        /// </summary>
        public static Table GetGroupsOnPremiseSyncTable(IReportStyle reportStyle, CloudData data, WordDocument doc, Dictionary<string, string> idDisplayNameDict, Dictionary<string, string> idDescriptionDict, Dictionary<string, string> idMailDict, Dictionary<string, string> idMailEnabledDict, Dictionary<string, string> idMailNicknameDict, Dictionary<string, string> idSecurityEnabledDict, Dictionary<string, string> idDomainAndBiosNameDict, Dictionary<string, string> idAccountNameDict, Dictionary<string, string> idSyncEnabledDict, Dictionary<string, string> idLastSyncDict)
        {
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Header titles are localized through IL8NHelper with an English fallback; the paired
            // numbers are relative column widths that add up to 100. The column order must match
            // the cells added below, because MakeGroupsPremiseSyncTable reads the sync flag at
            // index 8 and the last sync date at index 9.
            List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>()
            {
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S112","Display Name"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S113","Description"), 11),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S120","Mail"), 11),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S224","Mail Enabled"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S201","Mail Nickname"),10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S226","Security Enabled"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S234","On Premise Domain (NetBIOS Name)"), 15),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S235","On Premise Account Name"), 10),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S236","Sync Enabled"), 7),
                new KeyValuePair<string, int>(IL8NHelper._getstring(category,"S237","Last Synced"), 12)
                };
            List<List<string>> dataRowsListOfListStrings = new List<List<string>>();
            // Iterates keys in the display-name dictionary's enumeration order, which is the order
            // produced by the sort in the populate step.
            foreach (string key in idDisplayNameDict.Keys)
            {
                // Every other column is looked up through GetValueIfDictContainsKey, so an id can
                // be missing from any of the other nine dictionaries without a
                // KeyNotFoundException here.
                string displayName = GetValueIfDictContainsKey<string>(key, idDisplayNameDict);
                string description = GetValueIfDictContainsKey<string>(key, idDescriptionDict);
                string mail = GetValueIfDictContainsKey<string>(key, idMailDict);
                string mailEnabled = GetValueIfDictContainsKey<string>(key, idMailEnabledDict); ;
                string mailNickName = GetValueIfDictContainsKey<string>(key, idMailNicknameDict); ;
                string securityEnabled = GetValueIfDictContainsKey<string>(key, idSecurityEnabledDict); ;
                string onPremisesDomainAndBiosName = GetValueIfDictContainsKey<string>(key, idDomainAndBiosNameDict); ;
                string onPremisesSamAccountName = GetValueIfDictContainsKey<string>(key, idAccountNameDict); ;
                string onPremisesSyncEnabled = GetValueIfDictContainsKey<string>(key, idSyncEnabledDict); ;
                string onPremisesLastSyncDate = GetValueIfDictContainsKey<string>(key, idLastSyncDict); ;

                List<string> cols = new List<string>();
                cols.Add(displayName);
                cols.Add(description);
                cols.Add(mail);
                cols.Add(mailEnabled);
                cols.Add(mailNickName);
                cols.Add(securityEnabled);
                cols.Add(onPremisesDomainAndBiosName);
                cols.Add(onPremisesSamAccountName);
                cols.Add(onPremisesSyncEnabled);
                // Only the last-synced value passes through the report style's date formatting and
                // time-zone conversion. Index 9 in the row list therefore holds the formatted
                // text, and the stale check later parses that text with the data's culture.
                cols.Add(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(onPremisesLastSyncDate));
                dataRowsListOfListStrings.Add(cols);
            }

            // One alignment per header column, all left. MakeGroupsPremiseSyncTable indexes this
            // list by the kept column position, so it needs at least as many entries as there are
            // columns.
            List<HorizontalAlignmentType> overrideAlignment = new List<HorizontalAlignmentType>()
            {
                HorizontalAlignmentType.Left,// "HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
                HorizontalAlignmentType.Left,//"HorizontalAlignmentType.Left"
            };

            // Only the first cell gets the right border; hyperlink colouring, the second-cell
            // border and forcing all columns stay off.
            t = MakeGroupsPremiseSyncTable(data, headerTitlesAndWidthsKvps, dataRowsListOfListStrings, true, false, false, false, overrideAlignment);
            return t;
        }

        /// <summary>
        /// Takes in a list of headerTitles and a list (rows) of lists (columns within each row) of strings as the data
        /// </summary>
        /// <param name="headerTitlesAndWidthsKvps"></param>
        /// <param name="dataRowsListOfListStrings"></param>
        /// <returns></returns>
        public static Table MakeGroupsPremiseSyncTable(CloudData data, List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder, bool colorHyperlinkText = false, bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Color> overrideBackColors = null, Dictionary<int, Color> indexesAndRightBorderColorsDict = null)
        {
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // With no data rows, a bare table without even a header row is returned.
            if (dataRowsListOfListStrings.Count == 0)
            {
                return t;
            }

            // GetTableColumnIndexesToKeep decides which column positions appear. Both the header
            // list and each row are filtered by the same indexes below, which keeps titles and
            // cells aligned.
            List<int> tableColumnIndexesToKeep = GetTableColumnIndexesToKeep(dataRowsListOfListStrings);

            // Forcing all columns discards the computed indexes and keeps 0 up to the cell count
            // of the first data row. For example, 10 cells gives indexes 0 to 9.
            if (alwaysIncludeAllColumns)
            {
                tableColumnIndexesToKeep.Clear();
                // If we for sure want to always have all columns, then the first row (with headers is used) as the length of colum number we want
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int c = 0; c < dataRowsListOfListStrings[0].Count; c++)
                    {
                        tableColumnIndexesToKeep.Add(c);
                    }
                }
            }

            // If no column survives, the table is returned without a header row.
            if (tableColumnIndexesToKeep.Count == 0)
            {
                return t;
            }

            List<KeyValuePair<string, int>> kvps = new List<KeyValuePair<string, int>>();
            // Filters header titles by position. Headers beyond the longest row are only kept when
            // their index happens to be in the list.
            for (int k = 0; k < headerTitlesAndWidthsKvps.Count; k++)
            {
                if (tableColumnIndexesToKeep.Contains(k))
                {
                    kvps.Add(headerTitlesAndWidthsKvps[k]);
                }
            }

            // Builds a filtered copy of every row; the original list is kept because the
            // stale-sync check below reads the unfiltered positions 8 and 9.
            List<List<string>> listOfListStrings = new List<List<string>>();
            foreach (List<string> dataCellListStrings in dataRowsListOfListStrings)
            {
                List<string> newCellsList = new List<string>();
                for (int d = 0; d < dataCellListStrings.Count; d++)
                {
                    if (tableColumnIndexesToKeep.Contains(d))
                    {
                        newCellsList.Add(dataCellListStrings[d]);
                    }
                }
                listOfListStrings.Add(newCellsList);
            }

            // The widths returned for the kept headers are used both for the header row and, via
            // colwidths, for every data cell in the same position.
            List<KeyValuePair<string, int>> adjustedHeaderColumnWidths = GetAdjustedRemainingHeaderColumnWidths(kvps);
            Paragraph[] headerRowParagraphs = new Paragraph[adjustedHeaderColumnWidths.Count];

            for (int h = 0; h < adjustedHeaderColumnWidths.Count; h++)
            {
                // By default the first header is left aligned and the rest centred; a supplied
                // overrideAlignment replaces whichever paragraph was just built.
                if (h == 0)
                {
                    headerRowParagraphs[h] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidths[h].Key, HorizontalAlignmentType.Left, true, false, false);
                }
                else
                {
                    headerRowParagraphs[h] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidths[h].Key, HorizontalAlignmentType.Center, true, false, false);
                }
                if (overrideAlignment != null)
                {
                    headerRowParagraphs[h] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidths[h].Key, overrideAlignment[h], true, false, false);
                }
            }

            // Copies the adjusted widths into an array so cell creation can index it by filtered
            // column position.
            int[] colwidths = new int[adjustedHeaderColumnWidths.Count];
            for (int w = 0; w < adjustedHeaderColumnWidths.Count; w++)
            {
                colwidths[w] = adjustedHeaderColumnWidths[w].Value;
            }

            // The header row is added before any data row, so it is always the table's first row.
            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, colwidths, "center", t, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            // The loop index r addresses both the filtered and the unfiltered row lists. This
            // works because the filtered list was built one entry per original row in the same
            // order.
            for (int r = 0; r < listOfListStrings.Count; r++)
            {

                List<string> cells = listOfListStrings[r];

                Row tr = new Row();
                Color textColor = new Color("black");
                bool colorRed = false;
                // Built for every row outside any try, so data.culture must be a name
                // CultureInfo.CreateSpecificCulture accepts or the whole table build throws.
                CultureInfo ci = CultureInfo.CreateSpecificCulture(data.culture);
                DateTime now = data.runDate;


                bool hasLastSyncHeader = false;
                bool hasSyncEnabledHeader = false;
                // The stale-sync highlight applies only when both the Last Synced and Sync Enabled
                // columns survived filtering. Presence is judged by comparing the kept titles with
                // the same localized strings used to create the headers.
                for (int h = 0; h < kvps.Count; h++)
                {
                    if (kvps[h].Key.Equals(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S237", "Last Synced")))
                    {
                        hasLastSyncHeader = true;
                        break;
                    }
                }
                for (int h = 0; h < kvps.Count; h++)
                {
                    if (kvps[h].Key.Equals(IL8NHelper._getstring(MicrosoftCloudReportHelperNA.category, "S236", "Sync Enabled")))
                    {
                        hasSyncEnabledHeader = true;
                        break;
                    }
                }
                if (hasLastSyncHeader & hasSyncEnabledHeader)//We have the headers we need to determine this
                {
                    // Reads from the unfiltered row so that positions 8 and 9 still mean Sync
                    // Enabled and Last Synced after columns were dropped.
                    List<string> unfilteredRows = dataRowsListOfListStrings[r];
                    try
                    {
                        // Rows with ten or fewer cells skip the check and stay black.
                        if (unfilteredRows.Count > 9) //Check if we have enough headers for this path
                        {
                            // A last-sync value that does not parse in the data's culture, such as
                            // an empty cell, throws and is caught below, so the row stays black.
                            DateTime lastSyncDate = DateTime.Parse(unfilteredRows[9], ci);
                            // Comparison is case-insensitive against the yes wording, which
                            // matches the converted flags stored by the populate step.
                            if (unfilteredRows[8].ToLower() == GetYesString().ToLower())
                            {

                                // A row turns red when its last sync is 15 or more days before the
                                // run date. For example, last sync on the 1st and run on the 16th
                                // gives the 16th <= the 16th, so it is red; a run on the 15th is
                                // not.
                                if (lastSyncDate.AddDays(15) <= data.runDate)
                                {
                                    textColor = new Independentsoft.Office.Word.Color("red");
                                    colorRed = true;
                                }
                            }
                        }
                    }
                    catch
                    { }
                }


                // colorRed goes into CreateParagraph's third argument, the slot the header row
                // sets to true, so stale rows get that formatting as well as red text.
                for (int c = 0; c < cells.Count; c++)
                {
                    string cell = cells[c];
                    Paragraph p = null;
                    if (c == 0)
                    {
                        p = OfficeWordAPIUtil.CreateParagraph(cell, HorizontalAlignmentType.Left, colorRed, false, false);
                    }
                    else
                    {
                        p = OfficeWordAPIUtil.CreateParagraph(cell, HorizontalAlignmentType.Center, colorRed, false, false);
                    }
                    // As in the header, a non-null overrideAlignment replaces the paragraph built
                    // just above, indexed by the filtered column position.
                    if (overrideAlignment != null)
                    {
                        p = OfficeWordAPIUtil.CreateParagraph(cell, overrideAlignment[c], colorRed, false, false);
                    }
                    // Cell width comes from colwidths at the same position, so every row must have
                    // no more kept cells than there are headers.
                    var tc = OfficeWordAPIUtil.CreateCell(p, colwidths[c]);
                    // Position-based borders are applied first, and any entry in
                    // indexesAndRightBorderColorsDict for the same column is assigned later and
                    // replaces them.
                    if (c == 0)
                    {
                        if (firstCellRightBlackBorder)
                        {

                            RightBorder rb2 = new RightBorder()
                            {
                                Style = StandardBorderStyle.Single,
                                Color = OfficeWordAPIUtil.TableHeaderBackgroundColor,
                            };
                            tc.RightBorder = rb2;
                        }
                    }
                    if (c == 1)
                    {
                        if (secondCellRightBlackBorder)
                        {

                            RightBorder rb2 = new RightBorder()
                            {
                                Style = StandardBorderStyle.Single,
                                Color = OfficeWordAPIUtil.TableHeaderBackgroundColor,
                            };
                            tc.RightBorder = rb2;
                        }
                    }
                    if (indexesAndRightBorderColorsDict != null)
                    {
                        if (indexesAndRightBorderColorsDict.ContainsKey(c))
                        {

                            RightBorder rb2 = new RightBorder()
                            {
                                Style = StandardBorderStyle.Single,
                                Color = indexesAndRightBorderColorsDict[c],
                            };
                            tc.RightBorder = rb2;
                        }
                    }


                    // Only cells whose text starts with "http" in any letter case get the
                    // hyperlink colour, and only when colorHyperlinkText is set.
                    if (colorHyperlinkText)
                    {
                        if (cell.ToLower().StartsWith("http"))
                        {
                            OfficeWordAPIUtil.ColorCellText(tc, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }
                    // The row's text colour, black or red, is applied to every cell after any
                    // hyperlink colouring.
                    OfficeWordAPIUtil.ColorCellText(tc, textColor);

                    tr.Add(tc);
                }
                // Without overrideBackColors each row is added with the standard style. When it is
                // given, it needs one colour per data row, because it is indexed by r.
                if (overrideBackColors == null)
                {
                    ReportModernUtil.AddRowToTableReportModernization(t, tr, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                else
                {
                    OfficeWordAPIUtil.AddRowToTableWithBackColor(t, tr, overrideBackColors[r]);
                }


            }

            // Text size is set once for the whole table after all rows are added.
            OfficeWordAPIUtil.TableTextSize(t);
            return t;
        }


        /// <summary>
        /// Returns true as soon as any user row has a non-empty SignInActivity value. It returns
        /// false for an empty user table or when no row has one.
        /// </summary>
        public static bool HasLastSignInActivityData(CloudData data)
        {
            DataTable dt = new DataTable();
            string msg = data.db.GetDataTable($"select * from user", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                // A row whose read throws is skipped rather than ending the scan.
                try
                {
                    if (SQLiteDatabase.GetStringFromDataRow(dr, "SignInActivity").Length > 0) return true;
                }
                catch { }
            }
            return false;
        }
        /// <summary>
        /// forItGlueFlexibleAssetUpsert should be false for all Report Deep Dives and Other Sections, this parameter is only used for client documentation creation.
        /// recomendation to pass in a creted empty dictionary ref for extra informations you may want to fill in.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="idDisplayNameDict"></param>
        /// <param name="idGivenNameDict"></param>
        /// <param name="idSurnameDict"></param>
        /// <param name="idJobTitleDict"></param>
        /// <param name="idMailDict"></param>
        /// <param name="idLastPswdChangeDate"></param>
        /// <param name="idLastSigninDate"></param>
        /// <param name="idIsEnabled"></param>
        /// <param name="forItGlueFlexibleAssetUpsert"></param>
        /// <param name="usersIdUserPrincipalNameDict"></param>
        public static void PopulateUsersTable(CloudData data, ref Dictionary<string, string> idDisplayNameDict, ref Dictionary<string, string> idGivenNameDict, ref Dictionary<string, string> idSurnameDict, ref Dictionary<string, string> idJobTitleDict, ref Dictionary<string, string> idMailDict, ref Dictionary<string, string> idLastPswdChangeDate, ref Dictionary<string, MicrosoftCloudLoginDate> idLastSigninDate, ref Dictionary<string, bool> idIsEnabled, bool forItGlueFlexibleAssetUpsert = false, Dictionary<string, string> usersIdUserPrincipalNameDict = null, bool loadDomainMembers = false, bool loadGuestMembers = false)
        {
            if (data != null)
            {
                try
                {
                    // The last mail activity per user is keyed by display name, and this step runs
                    // before the query. It later seeds a user's last sign-in entry, which a newer
                    // logon date can replace.
                    Dictionary<string, DateTime> userLastMailSent = new Dictionary<string, DateTime>();
                    PopulateDisplayNameAndLastActivityDateDict(data, 180, ref userLastMailSent);
                    DataTable dt = new DataTable();
                    // Builds the user query from the flags. For example, the upsert flag with only
                    // loadGuestMembers gives "select * from user where Label = 'Users' and
                    // usertype = 'Guest' ". With both member flags set, the two usertype tests are
                    // parenthesised so they combine correctly with the Label filter. With neither
                    // flag, every user row is read.
                    string sqlToGetUsersFromDataBase = "select * from user";
                    if (forItGlueFlexibleAssetUpsert)
                    {
                        sqlToGetUsersFromDataBase = "select * from user where Label = 'Users'";
                    }
                    if (loadDomainMembers || loadGuestMembers)
                    {
                        if (sqlToGetUsersFromDataBase.Contains("where"))
                            sqlToGetUsersFromDataBase += " and ";
                        else
                            sqlToGetUsersFromDataBase += " where ";

                        if (loadDomainMembers && !loadGuestMembers)
                            sqlToGetUsersFromDataBase += " usertype = 'Member' ";
                        else if (!loadDomainMembers && loadGuestMembers)
                            sqlToGetUsersFromDataBase += " usertype = 'Guest' ";
                        else
                            sqlToGetUsersFromDataBase += " (usertype = 'Member' or usertype = 'Guest') ";
                    }

                    string msg = data.db.GetDataTable(sqlToGetUsersFromDataBase, ref dt);

                    // The culture is used to parse sign-in dates below and must be a name
                    // CreateSpecificCulture accepts. Because it is created inside the outer try, a
                    // bad name makes the method leave every dictionary unfilled.
                    CultureInfo ci = CultureInfo.CreateSpecificCulture(data.culture);
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                            string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "DisplayName");
                            string givenName = SQLiteDatabase.GetStringFromDataRow(dr, "GivenName");
                            string surname = SQLiteDatabase.GetStringFromDataRow(dr, "Surname");
                            string jobTitle = SQLiteDatabase.GetStringFromDataRow(dr, "JobTitle");
                            string mail = SQLiteDatabase.GetStringFromDataRow(dr, "Mail");
                            string lastPasswordChangeDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "LastPasswordChangeDateTime");
                            string lastLoginDate = SQLiteDatabase.GetStringFromDataRow(dr, "SignInActivity");

                            // When the user row has no SignInActivity value, the date is read from
                            // the signinactivity table for that parent id instead. The flag
                            // records that the value is then a plain date rather than a JSON
                            // object.
                            bool priorVersionUsedForLastLoginDate = false;
                            if (string.IsNullOrEmpty(lastLoginDate))
                            {
                                data.db.GetStringFromDatabase("signinactivity", "lastsignindatetime", "parentid = \"" + id + "\"", ref lastLoginDate);

                                priorVersionUsedForLastLoginDate = true;
                            }

                            try
                            {
                                // An enabled entry is added only when AccountEnabled is non-empty.
                                // It is true only for "true" in any case, so a missing value
                                // leaves no entry and any other text gives false.
                                string accountEnabled = SQLiteDatabase.GetStringFromDataRow(dr, "AccountEnabled");
                                if (!string.IsNullOrEmpty(accountEnabled) && !idIsEnabled.ContainsKey(id)) idIsEnabled.Add(id, "true".Equals(accountEnabled.ToLower()));
                            }
                            catch { }

                            // As with groups, each dictionary keeps the first value seen for an id
                            // and never overwrites existing entries.
                            if (!idDisplayNameDict.ContainsKey(id))
                            {
                                idDisplayNameDict.Add(id, displayName);
                            }
                            if (!idGivenNameDict.ContainsKey(id))
                            {
                                idGivenNameDict.Add(id, givenName);
                            }
                            if (!idSurnameDict.ContainsKey(id))
                            {
                                idSurnameDict.Add(id, surname);
                            }
                            if (!idJobTitleDict.ContainsKey(id))
                            {
                                idJobTitleDict.Add(id, jobTitle);
                            }
                            if (!idMailDict.ContainsKey(id))
                            {
                                idMailDict.Add(id, mail);
                            }
                            if (!idLastPswdChangeDate.ContainsKey(id))
                            {
                                idLastPswdChangeDate.Add(id, lastPasswordChangeDateTime);
                            }
                            // A sign-in entry is created only when none exists and a login value
                            // was found. A user with mail activity but no login value therefore
                            // gets no entry.
                            if (!idLastSigninDate.ContainsKey(id) && !string.IsNullOrEmpty(lastLoginDate))
                            {
                                // Seeds the entry with the mail activity date; the logon parse
                                // below replaces it only when its date is later. For example, mail
                                // on 10 May and a logon on 5 May keep the mail date, while a logon
                                // on 12 May replaces it with a LOGON entry.
                                if (userLastMailSent.ContainsKey(displayName)) idLastSigninDate[id] = new MicrosoftCloudLoginDate() { LoginDate = userLastMailSent[displayName], ActivityType = MicrosoftCloudLoginDate.ActivityTypeEnum.OUTLOOK_ACTIVITY };
                                try
                                {
                                    if (!priorVersionUsedForLastLoginDate)
                                    {
                                        // The stored SignInActivity value is parsed as JSON and
                                        // its lastSignInDateTime property is used. If the property
                                        // is missing or parsing throws, the catch leaves whatever
                                        // the mail seed put there.
                                        JObject j = JObject.Parse(lastLoginDate);
                                        DateTime dt2;
                                        if (DateTime.TryParse(j["lastSignInDateTime"].ToString(), ci, DateTimeStyles.None, out dt2))
                                        {
                                            if (!idLastSigninDate.ContainsKey(id) || idLastSigninDate[id].LoginDate < dt2)
                                            {
                                                idLastSigninDate[id] = new MicrosoftCloudLoginDate() { LoginDate = dt2, ActivityType = MicrosoftCloudLoginDate.ActivityTypeEnum.LOGON };
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DateTime dt2;
                                        // The fallback value from the signinactivity table is
                                        // parsed directly and adjusted to universal time, unlike
                                        // the JSON path, which parses with DateTimeStyles.None.
                                        if (DateTime.TryParse(lastLoginDate, ci, DateTimeStyles.AdjustToUniversal, out dt2))
                                        {
                                            if (!idLastSigninDate.ContainsKey(id) || idLastSigninDate[id].LoginDate < dt2)
                                            {
                                                idLastSigninDate[id] = new MicrosoftCloudLoginDate() { LoginDate = dt2, ActivityType = MicrosoftCloudLoginDate.ActivityTypeEnum.LOGON };
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                }
                            }

                            // User principal names are collected only for the upsert case and only
                            // when the caller supplied a dictionary; the first value per id is
                            // kept.
                            if (forItGlueFlexibleAssetUpsert)
                            {
                                if (usersIdUserPrincipalNameDict != null)
                                {
                                    string upn = SQLiteDatabase.GetStringFromDataRow(dr, "userprincipalname");
                                    if (!usersIdUserPrincipalNameDict.ContainsKey(id))
                                    {
                                        usersIdUserPrincipalNameDict.Add(id, upn);
                                    }
                                }

                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    // Same re-sort as for groups: the caller's display-name reference is replaced
                    // with a dictionary built from pairs ordered by display name.
                    try
                    {
                        var items = from pair in idDisplayNameDict
                                    orderby pair.Value ascending
                                    select pair;
                        idDisplayNameDict = items.ToDictionary(t => t.Key, t => t.Value);
                    }
                    catch (Exception ex)
                    {

                    }

                }
                catch (Exception ex)
                {

                }
            }

        }
        /// <summary>
        /// Adds every user id holding one of the listed admin role templates to usersIdIsAdmin, and
        /// ids holding the role checked below also to usersIdIsGlobalAdmin. It then merges in the
        /// admin ids found from user registration details. The sets are HashSets, so repeated ids
        /// across rows or calls are harmless.
        /// </summary>
        public static bool GetAdminUserIds(CloudData data, ref HashSet<string> usersIdIsAdmin, ref HashSet<string> usersIdIsGlobalAdmin)
        {
            if (data != null)
            {
                try
                {
                    // Quotes and joins the template ids into an SQL IN list; for example, ids a
                    // and b become 'a','b'.
                    string adminRoleTemplates = "'" + string.Join("','", AzureActiveDirectoryAdminRoleTemplateIDs) + "'";
                    DataTable dt = new DataTable();
                    // Links each user row labelled DirectoryRoleMembers to its directory role
                    // through parentid. A user in several admin roles appears once per role.
                    string msg = data.db.GetDataTable($"select u.id as id, r.roletemplateid as role from User u " +
                        $" inner join directoryrole r on r.id=u.parentid " +
                        $" where u.label='DirectoryRoleMembers' and r.roletemplateid in ({adminRoleTemplates})", ref dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                            string role = SQLiteDatabase.GetStringFromDataRow(dr, "role");
                            usersIdIsAdmin.Add(id);
                            // Only this one role template id marks a user as global admin; every
                            // other listed template counts only as admin.
                            if (role == "62e90394-69f5-4237-9190-012177145e10")
                                usersIdIsGlobalAdmin.Add(id); //Based on Azure Directory Roles table
                        }
                        catch
                        {
                            // A row that throws ends the method at once with false. Ids added from
                            // earlier rows stay in both sets, and the registration-detail merge is
                            // skipped.
                            return false;
                        }
                    }

                    // Admin ids from the registration details are merged after the role query, so
                    // the result is the union of both sources.
                    HashSet<string> usersIdHasIsAdmin = GetAdminUserIdsFromUserRegistrationDetail(data);
                    usersIdIsAdmin.UnionWith(usersIdHasIsAdmin);
                }
                catch (Exception ex)
                {

                }
            }
            // False is returned only from a failing row. Null data or a caught query failure still
            // return true, with the sets unchanged or partly filled.
            return true;
        }
        /// <summary>
        /// Same role-based lookup as GetAdminUserIds, but without merging ids from user
        /// registration details, so it reflects directory role membership alone.
        /// </summary>
        public static bool GetAdminUserIdsFromUserAndDirectoryRole(CloudData data, ref HashSet<string> usersIdIsAdmin, ref HashSet<string> usersIdIsGlobalAdmin)
        {
            if (data != null)
            {
                try
                {
                    string adminRoleTemplates = "'" + string.Join("','", AzureActiveDirectoryAdminRoleTemplateIDs) + "'";
                    DataTable dt = new DataTable();
                    string msg = data.db.GetDataTable($"select u.id as id, r.roletemplateid as role from User u " +
                        $" inner join directoryrole r on r.id=u.parentid " +
                        $" where u.label='DirectoryRoleMembers' and r.roletemplateid in ({adminRoleTemplates})", ref dt);
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            string id = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                            string role = SQLiteDatabase.GetStringFromDataRow(dr, "role");
                            usersIdIsAdmin.Add(id);
                            if (role == "62e90394-69f5-4237-9190-012177145e10")
                                usersIdIsGlobalAdmin.Add(id);
                        }
                        catch
                        {
                            // As above, false means a row failed partway; ids added before that
                            // row stay in the sets.
                            return false;
                        }
                    }

                }
                catch (Exception ex)
                {

                }
            }
            // Returns true for null data and for a caught query failure as well as for a full
            // read.
            return true;
        }
    }
}
