/*
 * Builds parts of the Microsoft Cloud assessment reports: localized labels from IL8NHelper,
 * narrative and header cells for Excel worksheets, Word sections that show a table or a "not
 * available" message under a heading, and per-team lookup dictionaries read from the SQLite
 * assessment database. Every loader follows the same pattern. It runs one query through
 * data.db.GetDataTable, reads each column with SQLiteDatabase.GetStringFromDataRow, keeps the
 * first value seen for each key, and swallows any exception on a row so that one bad row only
 * drops itself. Most loaders take an optional onlyForSingleTeamId that narrows the query to one
 * team. The Word helpers write to the document passed in, in a fixed order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Independentsoft.Office.Word.Tables;

using NetworkAssessment.Util;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Net.NetworkInformation;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Word;
using Independentsoft.Office.Drawing;
using System.Data.SQLite;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Label category used by GetYesString, GetNoString, GetEnabledString and
        /// GetDisabledString; methods that declare a local category of their own hide this
        /// constant.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Key string whose value is this constant's name without the ENABLED_ITG_NEW_FEATURE_
        /// prefix.
        /// </summary>
        public const string ENABLED_ITG_NEW_FEATURE_EXPORT_AZURE_AD_GUEST_USERS_TO_IT_GLUE = "EXPORT_AZURE_AD_GUEST_USERS_TO_IT_GLUE";

        /// <summary>
        /// Writes three narrative lines into column 1, one per row from currRow, then leaves a
        /// blank row. currRow therefore advances by 4 in total: a caller passing 5 gets text on
        /// rows 5, 6 and 7 and continues at row 9.
        /// </summary>
        public static void AddOrganizationNarrativeTextToSheetAndIncrementCurrentRow(Worksheet overviewWS, ref int currRow)
        {
			// This local hides the class-level category, so these strings are looked up under the
			// Excel export category and not under "Microsoft Cloud".
			string category = "Azure AD Assessment Excel Export";
			overviewWS[1, currRow] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S7", "The organization is the highest-level entity in the Microsoft Cloud and represents the owner of the Azure AD environment. "));
            currRow += 1;
            overviewWS[1, currRow] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S8", "Below is a listing of the general contact information of the organization along with the configured technical notification email. "));
            currRow += 1;
            overviewWS[1, currRow] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S9", "Please ensure the information is accurate and up to date to avoid misdirected notices and delays in communication of key account and infrastructure issues."));
            currRow += 2;
        }
        /// <summary>
        /// Writes the "Property" and "Setting" header cells into the first two columns of row 1 and
        /// gives both the header format passed in.
        /// </summary>
        public static void SetOnPremiseSyncSheetPropertySettingCells(Worksheet onPremiseSyncSheet, CellFormat _formatHeader)
        {
			string category = "Azure AD Assessment Excel Export";
			onPremiseSyncSheet[1, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S28", "Property"));
            onPremiseSyncSheet[1, 1].Format = _formatHeader;
            onPremiseSyncSheet[2, 1] = new Independentsoft.Office.Spreadsheet.Cell(IL8NHelper._getstring(category, "S29", "Setting"));
            onPremiseSyncSheet[2, 1].Format = _formatHeader;
        }
        /// <summary>
        /// These four getters read their words from the Excel export category under keys S104 to
        /// S107. The GetYesString family below reads the same words from the "Microsoft Cloud"
        /// category under other keys, so each report gets its own translations.
        /// </summary>
        public static string GetYesStringAzureADExcel()
        {
            return IL8NHelper._getstring("Azure AD Assessment Excel Export", "S104", "Yes");
        }
        public static string GetNoStringAzureADExcel()
        {
            return IL8NHelper._getstring("Azure AD Assessment Excel Export", "S105", "No");
        }
        public static string GetEnabledStringAzureADExcel()
        {
            return IL8NHelper._getstring("Azure AD Assessment Excel Export", "S106", "Enabled");
        }
        public static string GetDisabledStringAzureADExcel()
        {
            return IL8NHelper._getstring("Azure AD Assessment Excel Export", "S107", "Disabled");
        }
        /// <summary>
        /// The label is read from the FullDetailExcelReport category and not from either category
        /// used by the other getters.
        /// </summary>
        public static string GetAzureADGuestUsersString()
        {
            return IL8NHelper._getstring("FullDetailExcelReport", "S689", "Azure AD Guest Users");
        }
        /// <summary>
        /// GetYesString, GetNoString, GetEnabledString and GetDisabledString all look up under the
        /// class constant category ("Microsoft Cloud"), with the English word as the default.
        /// </summary>
        public static string GetYesString()
        {
            return IL8NHelper._getstring(category, "S91", "Yes");
        }
        public static string GetNoString()
        {
            return IL8NHelper._getstring(category, "S92", "No");
        }
        public static string GetEnabledString()
        {
            return IL8NHelper._getstring(category, "S218", "Enabled");
        }
        public static string GetDisabledString()
        {
            return IL8NHelper._getstring(category, "S409", "Disabled");
        }
        /// <summary>
        /// The table is added only when it has more than one row, meaning a header plus at least
        /// one data row. A table with just a header becomes the italic message instead, and a null
        /// table adds nothing at all.
        /// </summary>
        public static void OutputTableOrNotAvailableMessage(Independentsoft.Office.Word.WordDocument doc, Independentsoft.Office.Word.Tables.Table table, string notAvailableMessage)
        {
            if (table != null)
            {
                if (table.Content.Count > 1)
                {
                    doc.Body.Add(table);
                }
                else
                {
                    AddParaItalics(doc, notAvailableMessage);
                }
            }
        }

        /// <summary>
        /// Wraps the single section text in a one-element array and delegates, so both overloads
        /// share the same layout rules.
        /// </summary>
        public static void OutputTableOrNotAvailableMessageMultiOrSingle(ref WordDocument doc, string h1Text, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, string sectionText, Independentsoft.Office.Word.Tables.Table table, string notAvailableMessage, PageChunkManager pcm, bool useH2Realinstead = false, bool useH3instead = false, bool adjustChunkingToColumnNumber = false,
            bool addPageBreak = false, bool colorRow2FirstColoredCell = false)
        {
            OutputTableOrNotAvailableMessageMultiOrSingle(ref doc, h1Text, bookmarkidAndTargetDict, ref count, new string[] { sectionText }, table, notAvailableMessage, pcm, useH2Realinstead, useH3instead, adjustChunkingToColumnNumber, addPageBreak, colorRow2FirstColoredCell);
        }

        /// <summary>
        /// Lays out one report section. A table with data rows goes through
        /// AddChunkable2NewlineH1SectionTextTable, which also receives count by ref. A header-only
        /// table is replaced by a spaced heading, the section texts and the italic message. A null
        /// table writes nothing, though a page break is still added when addPageBreak is set.
        /// </summary>
        public static void OutputTableOrNotAvailableMessageMultiOrSingle(ref WordDocument doc, string h1Text, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, string[] sectionTexts, Independentsoft.Office.Word.Tables.Table table, string notAvailableMessage, PageChunkManager pcm, bool useH2Realinstead = false, bool useH3instead = false, bool adjustChunkingToColumnNumber = false,
            bool addPageBreak = false, bool colorRow2FirstColoredCell = false)
        {
            // colorRow2FirstColoredCell shades the first cell of the first data row in the theme's primary colour.
            if (colorRow2FirstColoredCell && table != null && table.Content.Count > 1 && table.Content[1].Content.Count > 0)
            {
                // Content[1] is the first row after the header row, and Content[0] of that row is
                // its first cell. The guard above makes sure both exist before they are indexed.
                Independentsoft.Office.Word.Tables.Cell first = table.Content[1].Content[0];
                first.Shading = new Independentsoft.Office.Word.Shading(Independentsoft.Office.Word.ShadingPattern.Solid) { BackgroundColor = NetworkAssessment.Reports.Util.ReportModernUtil.GetThemePrimaryColor() };
                // The text colour is chosen to stay readable against the primary-colour background
                // just applied, so changing the shading colour also changes the text colour.
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(first, NetworkAssessment.Reports.Util.ReportModernUtil.GetBestReadableColorAgainstBackground(NetworkAssessment.Reports.Util.ReportModernUtil.GetThemePrimaryColor()));
            }
            if (table != null)
            {
                if (table.Content.Count > 1)
                {
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref doc, pcm, h1Text, bookmarkidAndTargetDict, ref count, sectionTexts, table, useH2Realinstead, useH3instead, false, adjustChunkingToColumnNumber);
                }
                else
                {
                    // Fallback path: the heading level is picked by priority. useH3instead wins
                    // over useH2Realinstead, and H1 is the default when neither flag is set.
                    NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                    if (useH3instead)
                    {
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH3(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    }
                    else if (useH2Realinstead)
                    {
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    }
                    else
                    {
                        NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH1(doc, h1Text, bookmarkidAndTargetDict, pcm);
                    }
                    // count goes up once for the heading written here, mirroring the by-ref count
                    // handed to the chunkable helper on the table path.
                    count += 1;
                    AddEmptyPara(doc);
                    // Each non-empty section text gets an empty paragraph before it. Null or empty
                    // entries are skipped and a null array writes no text, so the message still
                    // follows the heading.
                    if (sectionTexts != null) {
                        foreach (string sectionText in sectionTexts)
                        {
                            if (!string.IsNullOrEmpty(sectionText))
                            {
                                AddEmptyPara(doc);
                                AddPara(doc, sectionText);
                            }
                        }
                    }
                    AddEmptyPara(doc);
                    AddParaItalics(doc, notAvailableMessage);
                }
            }
            // The page break is independent of the table, so it is added even when the table was
            // null and nothing else was written.
            if (addPageBreak) NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes a heading, two empty paragraphs and the italic message, with no table or section
        /// text. usePlaintextInstead takes priority over both heading flags and writes the title as
        /// an ordinary paragraph. count is still incremented in that case.
        /// </summary>
        public static void OutputNotAvailableMessage(ref WordDocument doc, string h1Text, Dictionary<string, string> bookmarkidAndTargetDict, ref int count, string notAvailableMessage, PageChunkManager pcm, bool useH2Realinstead = false, bool useH3instead = false, bool usePlaintextInstead = false)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
            if (usePlaintextInstead)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPara(doc, h1Text);
            }
            else if (useH3instead)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH3(doc, h1Text, bookmarkidAndTargetDict, pcm);
            }
            else if (useH2Realinstead)
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH2Real(doc, h1Text, bookmarkidAndTargetDict, pcm);
            }
            else
            {
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH1(doc, h1Text, bookmarkidAndTargetDict, pcm);
            }
            count += 1;
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            AddParaItalics(doc, notAvailableMessage);
        }

        /// <summary>
        /// Returns an empty string when the key is absent, so callers can put the result into a
        /// cell without a null check. A value stored as null is still returned as null, and a null
        /// dictionary or key throws.
        /// </summary>
        public static string GetValueIfDictContainsKey<TKey>(TKey key, Dictionary<TKey, string> dict)
        {
            string returnValue = "";
            if (dict.ContainsKey(key))
            {
                returnValue = dict[key];
            }
            return returnValue;
        }

        /// <summary>
        /// When the key exists, the list stored in the dictionary is returned itself, so changes
        /// the caller makes show up in the dictionary. A missing key gives a new empty list.
        /// </summary>
        public static List<string> GetListValueIfDictContainsKey(string key, Dictionary<string, List<string>> dict)
        {
            List<string> returnValue = new List<string>();
            if (dict.ContainsKey(key))
            {
                returnValue = dict[key];
            }
            return returnValue;
        }
        /// <summary>
        /// Fills the caller's dictionaries, keyed by team id, from three queries run in order: web
        /// URL, archived flag, parent id and privacy from team joined to _Group; then display name
        /// and description from team; and, as a fallback, the same two fields from additionaldata.
        /// Existing entries are never overwritten, so values already in the dictionaries or seen
        /// first take precedence.
        /// </summary>
        public static void PopulateTeamsTableData(CloudData data, 
            ref Dictionary<string, string> teamIdsDisplayNameDict, 
            ref Dictionary<string, string> teamIdsDescriptionDict,
            ref Dictionary<string, string> teamIdsWebUrlDict,
            ref Dictionary<string, string> teamIdsIsArchivedDict,
            ref Dictionary<string, string> teamIdsParentIdsDict, 
            ref Dictionary<string, bool> isPrivateDict)
        {
            bool fallbackToOldAdditionalDataNames = false;

            DataTable datatable = new DataTable();
            // The left join keeps teams that have no matching _Group row. Their visibility reads
            // as null and they get no isPrivateDict entry.
            string queryResponse = data.db.GetDataTable("select g.visibility as visibility ,t.id as id,t.weburl as weburl,t.isarchived as isarchived,t.parentid as parentid from team t " +
                " left join _Group g on g.id=t.id   ", ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string weburl = SQLiteDatabase.GetStringFromDataRow(row, "weburl");
                    string isarchived = SQLiteDatabase.GetStringFromDataRow(row, "isarchived");
                    string parentid = SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                    // isPrivate is null when visibility is null. Otherwise it is true only for the
                    // exact, case-sensitive text "Private", so "private" or "Public" give false.
                    bool? isPrivate = (SQLiteDatabase.GetStringFromDataRow(row, "visibility") != null) ? ((SQLiteDatabase.GetStringFromDataRow(row, "visibility") == "Private")) : (bool?)null;
                    // The raw flag is passed through GetYesNoInsteadOfTrueFalse before storing, so
                    // teamIdsIsArchivedDict holds the converted text.
                    isarchived = GetYesNoInsteadOfTrueFalse(isarchived);
                    if (!teamIdsWebUrlDict.ContainsKey(id))
                    {
                        teamIdsWebUrlDict.Add(id, weburl);
                    }
                    if (!teamIdsIsArchivedDict.ContainsKey(id))
                    {
                        teamIdsIsArchivedDict.Add(id, isarchived);
                    }
                    if (!teamIdsParentIdsDict.ContainsKey(id))
                    {
                        teamIdsParentIdsDict.Add(id, parentid);
                    }
                    // Only teams with a known visibility are added, so a lookup for a team without
                    // a _Group row must check ContainsKey first.
                    if (isPrivate.HasValue && !isPrivateDict.ContainsKey(id)) {
                        isPrivateDict.Add(id, isPrivate.Value);
                    }
                }
                catch (Exception _) { }
            }

            // The flag is set to true as soon as the next query adds any new display name or
            // description. It stays false only when that query adds no new key, because the team
            // table is empty or every id is already present.
            fallbackToOldAdditionalDataNames = false;

            DataTable datatable2 = new DataTable();
            string queryResponse2 = data.db.GetDataTable($"select t.id as id, t.DisplayName as dn, t.Description as descr from team t ", ref datatable2);
            foreach (DataRow row in datatable2.Rows)
            {
                try
                {
                    string teamid = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string displayname = SQLiteDatabase.GetStringFromDataRow(row, "dn");
                    string description = SQLiteDatabase.GetStringFromDataRow(row, "descr");
                    
                    if (!teamIdsDisplayNameDict.ContainsKey(teamid))
                    {
                        fallbackToOldAdditionalDataNames = true;
                        teamIdsDisplayNameDict.Add(teamid, displayname);
                    }
                    if (!teamIdsDescriptionDict.ContainsKey(teamid))
                    {
                        fallbackToOldAdditionalDataNames = true;
                        teamIdsDescriptionDict.Add(teamid, description);
                    }
                }
                catch (Exception _) { }
            }

            // Worked case: if the team table yields team A with a name not yet in the dictionary,
            // the flag becomes true and additionaldata is never read. If the dictionaries already
            // held every id, or no team rows came back, additionaldata is queried for displayname
            // and description entries whose parentid is a team id.
            if (!fallbackToOldAdditionalDataNames)
            {
                DataTable hostnamesDataDT = new DataTable();
                string hostnamesAndIPsAdditionalDataQueryResponse = data.db.GetDataTable($"select * from additionaldata where parentid in (select distinct id from team) and ((LOWER(name) = 'displayname') OR (LOWER(name) = 'description'))", ref hostnamesDataDT);
                foreach (DataRow row in hostnamesDataDT.Rows)
                {
                    try
                    {
                        string teamid = SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                        string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                        string value = SQLiteDatabase.GetStringFromDataRow(row, "value");
                        // The match ignores case, in line with LOWER(name) in the query. A null
                        // name throws here, and the catch below skips that row.
                        if (name.ToLower().Equals("displayname"))
                        {
                            if (!teamIdsDisplayNameDict.ContainsKey(teamid))
                            {
                                teamIdsDisplayNameDict.Add(teamid, value);
                            }
                        }
                        if (name.ToLower().Equals("description"))
                        {
                            if (!teamIdsDescriptionDict.ContainsKey(teamid))
                            {
                                teamIdsDescriptionDict.Add(teamid, value);
                            }
                        }
                    }
                    catch (Exception e) { }
                }
            }
            try
            {
                // Sorting by display name and assigning the result to the ref parameter hands the
                // caller a new dictionary. The order exists only as the insertion order of that
                // rebuilt dictionary, and the dictionary the caller passed in is no longer
                // referenced by its variable.
                var myList = teamIdsDisplayNameDict.OrderBy(x => x.Value).ToList();
                teamIdsDisplayNameDict = myList.ToDictionary(t => t.Key, t => t.Value);
            }
            catch (Exception _) { }
        }
        /// <summary>
        /// Maps each team id to its owners: users whose parentId is the team id and whose label is
        /// 'Group Owners'. Grouping by team and user, with min() on each text column, turns
        /// duplicate user rows into one owner. The order by displayname carries into each team's
        /// list.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudTeamOwner>> GetTeamOwnerUserIdsAndTeamOwnersDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, List<MicrosoftCloudTeamOwner>> returnValue = new Dictionary<string, List<MicrosoftCloudTeamOwner>>();

            string query = "select t.id teamid,u.id id,min(u.displayname) displayname, min(u.givenname) givenname, min(u.surname) surname,min(u.jobtitle) jobtitle,min(u.mail) mail " +
            " from team t " +
            " inner join user u on u.parentId = t.id " +
            " where u.label = 'Group Owners' " +
            " group by t.id,u.id " +
            " order by displayname";

            // Single-team variant of the same query, with single quotes in the id doubled so that
            // it stays inside the SQL string literal.
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query = "select t.id teamid,u.id id,min(u.displayname) displayname, min(u.givenname) givenname, min(u.surname) surname,min(u.jobtitle) jobtitle,min(u.mail) mail " +
                " from team t " +
                " inner join user u on u.parentId = t.id " +
                " where u.label = 'Group Owners' " +
                " and teamid = '"+ onlyForSingleTeamId.Replace("'", "''") + "' " +
                " group by t.id,u.id " +
                " order by displayname";
            }

            DataTable datatable = new DataTable();
            string queryResponse = data.db.GetDataTable(query, ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string teamid = SQLiteDatabase.GetStringFromDataRow(row, "teamid");
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string displayname = SQLiteDatabase.GetStringFromDataRow(row, "displayname");
                    string givenname = SQLiteDatabase.GetStringFromDataRow(row, "givenname");
                    string surname = SQLiteDatabase.GetStringFromDataRow(row, "surname");
                    string jobtitle = SQLiteDatabase.GetStringFromDataRow(row, "jobtitle");
                    string mail = SQLiteDatabase.GetStringFromDataRow(row, "mail");

                    MicrosoftCloudTeamOwner teamOwner = new MicrosoftCloudTeamOwner(id, displayname, givenname, surname, jobtitle, mail);
                    // A team's list is created on its first owner, so teams without owners have no
                    // key at all.
                    if (!returnValue.ContainsKey(teamid)) returnValue[teamid] = new List<MicrosoftCloudTeamOwner>();
                                        returnValue[teamid].Add(teamOwner);
                }
                catch (Exception _) { }
            }

            return returnValue;
        }

        /// <summary>
        /// Maps each team id to members: users paired with teams whose parentid equals the user id.
        /// The left join on owners finds the same user listed as 'Group Owners' under that team. A
        /// non-null max(owners.id) therefore marks the member as an admin.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudTeamMember>> GetTeamMembersDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, List<MicrosoftCloudTeamMember>> returnValue = new Dictionary<string, List<MicrosoftCloudTeamMember>>();

            string query = "select u.id as id,t.id as teamid,max(u.displayname) as displayname,max(u.GivenName) as givenname," +
            " max(u.surname) as surname,max(u.jobtitle) as jobtitle,max(owners.id) as isowner " +
            " from user u " +
            " inner join team t on t.parentid = u.id" +
            " left join user owners on (owners.parentId = t.id and owners.label = 'Group Owners' and owners.id = u.id) ";

            // The optional filter is appended here so that the WHERE clause comes before the GROUP
            // BY that is added next. Building the query in this order keeps the SQL valid.
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query += $" where t.id = '{onlyForSingleTeamId.Replace("'", "''")}' ";
            }

            // Grouping by user and team gives one member per pair. Ordering by display name sets
            // the order of each team's list.
            query += " group by u.id,t.id order by u.displayname ";

            DataTable datatable = new DataTable();
            string queryResponse = data.db.GetDataTable(query, ref datatable);

            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    // IsAdmin is true exactly when the owner column came back non-empty. A row
                    // with a null TeamId throws on ContainsKey and is skipped by the catch.
                    MicrosoftCloudTeamMember member = new MicrosoftCloudTeamMember()
                    {
                        TeamId = SQLiteDatabase.GetStringFromDataRow(row, "teamid"),
                        UserId = SQLiteDatabase.GetStringFromDataRow(row, "id"),
                        DisplayName = SQLiteDatabase.GetStringFromDataRow(row, "displayname"),
                        GivenName = SQLiteDatabase.GetStringFromDataRow(row, "givenname"),
                        Surname = SQLiteDatabase.GetStringFromDataRow(row, "surname"),
                        JobTitle = SQLiteDatabase.GetStringFromDataRow(row, "jobtitle"),
                        IsAdmin = !String.IsNullOrEmpty(SQLiteDatabase.GetStringFromDataRow(row, "isowner"))
                    };

                    if (!returnValue.ContainsKey(member.TeamId)) returnValue[member.TeamId] = new List<MicrosoftCloudTeamMember>();
                    returnValue[member.TeamId].Add(member);
                }
                catch (Exception _) { }
            }

            return returnValue;
        }

        /// <summary>
        /// Maps each team id to its channels, using channel.parentid as the key. The full query
        /// keeps only channels whose parent is a team. The single-team query matches parentid
        /// directly without checking the team table.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudTeamChannel>> GetTeamIdAndTeamChannelsListDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, List<MicrosoftCloudTeamChannel>> returnValue = new Dictionary<string, List<MicrosoftCloudTeamChannel>>();

            DataTable datatable = new DataTable();

            string query = "select distinct id, parentid, displayname, description, email, weburl, tabs from channel " +
            " where parentid in (select distinct id from team)";

            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query = "select distinct id, parentid, displayname, description, email, weburl, tabs from channel " +
                $" where parentid = '{onlyForSingleTeamId.Replace("'", "''")}' ";
            }

            string queryResponse = data.db.GetDataTable(query, ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string parentid = SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                    string displayname = SQLiteDatabase.GetStringFromDataRow(row, "displayname");
                    string description = SQLiteDatabase.GetStringFromDataRow(row, "description");
                    string email = SQLiteDatabase.GetStringFromDataRow(row, "email");
                    string weburl = SQLiteDatabase.GetStringFromDataRow(row, "weburl");
                    string tabs = SQLiteDatabase.GetStringFromDataRow(row, "tabs");
                    MicrosoftCloudTeamChannel channel = new MicrosoftCloudTeamChannel(id, parentid, displayname, description, email, weburl, tabs);
                    // The first channel of a team creates its list. Later channels are added only
                    // if Contains, which uses the equality of MicrosoftCloudTeamChannel, finds no
                    // match. DISTINCT in the query already removes identical rows.
                    if (!returnValue.ContainsKey(parentid))
                    {
                        returnValue.Add(parentid, new List<MicrosoftCloudTeamChannel>() { channel });
                    }
                    else
                    {
                        if (!returnValue[parentid].Contains(channel))
                        {
                            returnValue[parentid].Add(channel);
                        }
                    }
                }
                catch (Exception e) { }
            }
            // Each team's list is sorted by DisplayName into a new dictionary. If a sort throws,
            // the exception is swallowed and only the teams sorted so far are returned.
            Dictionary<string, List<MicrosoftCloudTeamChannel>> sortedChannelsByDisplayName = new Dictionary<string, List<MicrosoftCloudTeamChannel>>();
            try
            {
                foreach (KeyValuePair<string, List<MicrosoftCloudTeamChannel>> entry in returnValue)
                {
                    List<MicrosoftCloudTeamChannel> myChannels = entry.Value;
                    myChannels = myChannels.OrderBy(o => o.DisplayName).ToList();
                    sortedChannelsByDisplayName.Add(entry.Key, myChannels);
                }
            }
            catch (Exception e) { }
            var sortedReturnValue = sortedChannelsByDisplayName;
            return sortedReturnValue;
        }

        /// <summary>
        /// Loads UserIdentity rows whose Id is the parentid of some team, keyed by that Id. In
        /// single-team mode, only the parentid of the given team is used. Callers therefore look up
        /// by a team's parentid, not by its team id. The first row per Id wins.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> GetTeamParentIdsAndTeamUserIdentityAuditEntriesDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> returnValue = new Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry>();

            DataTable datatable = new DataTable();
            string query = "Select DISTINCT * from UserIdentity WHERE Id IN (select distinct parentid from team)";

            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query = "Select DISTINCT * from UserIdentity WHERE Id IN (select distinct parentid from team where id = '"+onlyForSingleTeamId.Replace("'", "''")+"')";
            }

            string queryResponse = data.db.GetDataTable(query, ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(row, "id");
                    string userprincipalname = SQLiteDatabase.GetStringFromDataRow(row, "userprincipalname");
                    string displayname = SQLiteDatabase.GetStringFromDataRow(row, "displayname");
                    string ipaddress = SQLiteDatabase.GetStringFromDataRow(row, "ipaddress");
                    MicrosoftCloudTeamUserIdentityAuditEntry entry = new MicrosoftCloudTeamUserIdentityAuditEntry(id, userprincipalname, displayname, ipaddress);
                    if (!returnValue.ContainsKey(id))
                    {
                        returnValue.Add(id, entry);
                    }
                }
                catch (Exception e) { }
                // The sort sits inside the row loop, so the dictionary is rebuilt in DisplayName
                // order after every row. The final order covers all rows, and no sort runs when
                // the query returns nothing.
                try
                {
                    var sortedDefaultSharePointGroupAssignmentsByDisplayName = returnValue.OrderBy(x => x.Value.DisplayName);
                    returnValue = sortedDefaultSharePointGroupAssignmentsByDisplayName.ToDictionary(t => t.Key, t => t.Value);
                }
                catch (Exception e) { }
            }
            return returnValue;
        }

        /// <summary>
        /// Maps each team id (MemberSettings.ParentId) to its five member permission flags. Each
        /// flag is converted with GetYesNoInsteadOfTrueFalse. The first row per team wins, and
        /// teams without a MemberSettings row have no key.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudTeamMemberSettings> GetTeamIdsAndTeamMemberSettingsDict(CloudData data, string onlyForSingleTeamId = "") {
            Dictionary<string, MicrosoftCloudTeamMemberSettings> returnValue = new Dictionary<string, MicrosoftCloudTeamMemberSettings>();

            DataTable datatable = new DataTable();
            string query = "Select DISTINCT * from MemberSettings WHERE ParentId IN (select distinct id from team)";

            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query = "Select DISTINCT * from MemberSettings WHERE ParentId IN (select distinct id from team where id = '" + onlyForSingleTeamId.Replace("'", "''") + "')";
            }

            string queryResponse = data.db.GetDataTable(query, ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string parentid = SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                    string allowcreateupdatechannels = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowCreateUpdateChannels"));
                    string allowdeletechannels = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowDeleteChannels"));
                    string allowaddremoveapps = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowAddRemoveApps"));
                    string allowcreateupdateremovetabs = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowCreateUpdateRemoveTabs"));
                    string allowcreateupdateremoveconnectors = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowCreateUpdateRemoveConnectors"));

                    MicrosoftCloudTeamMemberSettings entry = new MicrosoftCloudTeamMemberSettings(parentid,
                        allowcreateupdatechannels, allowdeletechannels, allowaddremoveapps, allowcreateupdateremovetabs, allowcreateupdateremoveconnectors);

                    if (!returnValue.ContainsKey(parentid))
                    {
                        returnValue.Add(parentid, entry);
                    }
                }
                catch (Exception e) { }
            }
            return returnValue;
        }

        /// <summary>
        /// Same pattern as the member settings loader, limited to the two guest channel flags from
        /// GuestSettings and keyed by ParentId. The first row per team is kept.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudTeamGuestSettings> GetTeamIdsAndTeamGuestSettingsDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, MicrosoftCloudTeamGuestSettings> returnValue = new Dictionary<string, MicrosoftCloudTeamGuestSettings>();

            DataTable datatable = new DataTable();
            string query = "Select DISTINCT * from GuestSettings WHERE ParentId IN (select distinct id from team)";

            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                query = "Select DISTINCT * from GuestSettings WHERE ParentId IN (select distinct id from team where id = '" + onlyForSingleTeamId.Replace("'", "''") + "')";
            }

            string queryResponse = data.db.GetDataTable(query, ref datatable);
            foreach (DataRow row in datatable.Rows)
            {
                try
                {
                    string parentid = SQLiteDatabase.GetStringFromDataRow(row, "parentid");
                    string allowcreateupdatechannels = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowCreateUpdateChannels"));
                    string allowdeletechannels = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(row, "AllowDeleteChannels"));

                    MicrosoftCloudTeamGuestSettings entry = new MicrosoftCloudTeamGuestSettings(parentid,
                        allowcreateupdatechannels, allowdeletechannels);

                    // A duplicate ParentId row is ignored, so the first GuestSettings row returned
                    // for a team is the one used.
                    if (!returnValue.ContainsKey(parentid))
                    {
                        returnValue.Add(parentid, entry);
                    }
                }
                catch (Exception e) { }
            }

            return returnValue;
        }


    }
}
