/*
 * Reads Teams, directory audit, secure score and Outlook activity data from the assessment's
 * SQLite database through data.db and reshapes it into dictionaries and chart series for the
 * Microsoft cloud reports. Most methods follow one pattern: build a SQL query, fill a DataTable
 * with GetDataTable, turn each row into a model object inside its own try block, and keep only the
 * first row seen for each key. The Teams getters take an optional team id that narrows each query
 * to that one team. GetChannelIdsTeamsTabValuesDict combines the outputs of
 * GetChannelIdsTeamsTabDict and GetTeamsTabsIdsConfigurationsDict with team channel and team name
 * maps supplied by the caller. The Populate methods write into collections passed by ref: some
 * append to them, and some replace the caller's reference with a reordered copy.
 */
using Independentsoft.Office.Excel.Charts;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {

        /// <summary>
        /// Reads MessagingSettings rows whose ParentId is a team id and returns them keyed by team
        /// id, with the five permission flags passed through GetYesNoInsteadOfTrueFalse. An empty
        /// onlyForSingleTeamId covers every team, and any other value narrows the query to that
        /// team. When nothing matches, the result is an empty dictionary rather than null.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudTeamMessagingSettings> GetTeamIdsAndTeamMessagingSettingsDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, MicrosoftCloudTeamMessagingSettings> teamIdsAndTeamMessagingSettingsDict = new Dictionary<string, MicrosoftCloudTeamMessagingSettings>();

            DataTable dt = new DataTable();
            // DISTINCT * drops only rows that are identical in every column, so one team can still
            // return several differing rows; the ContainsKey check below keeps whichever of them
            // arrives first.
            string selectSql = "Select DISTINCT * from MessagingSettings WHERE ParentId IN (select distinct id from team)";
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                // Single quotes in the id are doubled so the value stays inside the SQL string
                // literal; an id such as ab'c is sent as ab''c.
                selectSql = "Select DISTINCT * from MessagingSettings WHERE ParentId IN (select distinct id from team where id = '" + onlyForSingleTeamId.Replace("'", "''") + "')";
            }
            string dtResult = data.db.GetDataTable(selectSql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                // A row whose read or construction throws is skipped, and the loop carries on with
                // the next row.
                try
                {
                    string teamId = SQLiteDatabase.GetStringFromDataRow(dr, "parentid");
                    string allowUserEditMessages = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowUserEditMessages"));
                    string allowUserDeleteMessages = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowUserDeleteMessages"));
                    string allowOwnerDeleteMessages = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowOwnerDeleteMessages"));
                    string allowTeamMentions = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowTeamMentions"));
                    string allowChannelMentions = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowChannelMentions"));

                    MicrosoftCloudTeamMessagingSettings teamMessagingSettings = new MicrosoftCloudTeamMessagingSettings(teamId, allowUserEditMessages, allowUserDeleteMessages, allowOwnerDeleteMessages, allowTeamMentions, allowChannelMentions);

                    if (!teamIdsAndTeamMessagingSettingsDict.ContainsKey(teamId))
                    {
                        teamIdsAndTeamMessagingSettingsDict.Add(teamId, teamMessagingSettings);
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return teamIdsAndTeamMessagingSettingsDict;
        }
        /// <summary>
        /// Same shape as the messaging lookup but for FunSettings: GiphyContentRating is kept as
        /// stored, while the three allow flags are turned into yes/no text. The first row per team
        /// id wins.
        /// </summary>
        public static Dictionary<string, MicrosoftCloudTeamFunSettings> GetTeamIdsAndTeamFunSettingsDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, MicrosoftCloudTeamFunSettings> teamIdsAndTeamFunSettingsDict = new Dictionary<string, MicrosoftCloudTeamFunSettings>();

            DataTable dt = new DataTable();
            string selectSql = "Select DISTINCT * from FunSettings WHERE ParentId IN (select distinct id from team)";
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                selectSql = "Select DISTINCT * from FunSettings WHERE ParentId IN (select distinct id from team where id = '" + onlyForSingleTeamId.Replace("'", "''") + "')";
            }
            string dtResult = data.db.GetDataTable(selectSql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string teamId = SQLiteDatabase.GetStringFromDataRow(dr, "parentid");
                    string allowGiphy = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowGiphy"));
                    string giphyContentRating = SQLiteDatabase.GetStringFromDataRow(dr, "GiphyContentRating");
                    string allowStickersandMemes = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowStickersandMemes"));
                    string allowCustomMemes = GetYesNoInsteadOfTrueFalse(SQLiteDatabase.GetStringFromDataRow(dr, "AllowCustomMemes"));

                    MicrosoftCloudTeamFunSettings teamMessagingSettings = new MicrosoftCloudTeamFunSettings(teamId, allowGiphy, giphyContentRating, allowStickersandMemes, allowCustomMemes);

                    if (!teamIdsAndTeamFunSettingsDict.ContainsKey(teamId))
                    {
                        teamIdsAndTeamFunSettingsDict.Add(teamId, teamMessagingSettings);
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return teamIdsAndTeamFunSettingsDict;
        }

        /// <summary>
        /// Maps each Teams tab id to the contenturl of its configuration row.
        /// configuration.parentid holds a teamstab id, so the keys line up with
        /// MicrosoftCloudTeamsTab.TeamsTabId, which is how GetChannelIdsTeamsTabValuesDict looks
        /// them up.
        /// </summary>
        public static Dictionary<string, string> GetTeamsTabsIdsConfigurationsDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, string> teamsTabsIdsConfigurationsDict = new Dictionary<string, string>();

            DataTable dt = new DataTable();
            string selectSql = "select distinct parentid, contenturl from configuration where parentid in (select distinct id from teamstab)";
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                // For a single team the filter walks team to channel to teamstab, because tabs
                // belong to channels and channels belong to the team.
                selectSql = "select distinct parentid, contenturl from configuration where parentid in (select distinct id from teamstab where parentid in (select id from channel where parentid = '" + onlyForSingleTeamId.Replace("'", "''") + "'))";
            }
            string dtResult = data.db.GetDataTable(selectSql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string parentId = SQLiteDatabase.GetStringFromDataRow(dr, "parentid");
                    string contentUrl = SQLiteDatabase.GetStringFromDataRow(dr, "contenturl");

                    // If a tab has several distinct content urls, only the first one returned is
                    // kept.
                    if (!teamsTabsIdsConfigurationsDict.ContainsKey(parentId))
                    {
                        teamsTabsIdsConfigurationsDict.Add(parentId, contentUrl);
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return teamsTabsIdsConfigurationsDict;
        }

        /// <summary>
        /// Groups tabs by their channel, since teamstab.parentid holds a channel id. Unlike the
        /// settings lookups, every distinct tab of a channel is kept in a list, in the order the
        /// query returns them.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudTeamsTab>> GetChannelIdsTeamsTabDict(CloudData data, string onlyForSingleTeamId = "")
        {
            Dictionary<string, List<MicrosoftCloudTeamsTab>> channelIdsTeamsTabDict = new Dictionary<string, List<MicrosoftCloudTeamsTab>>();

            DataTable dt = new DataTable();
            string selectSql = "select distinct id, parentid, displayname, weburl, teamsapp from teamstab where parentid in (select distinct id from channel)";
            if (!String.IsNullOrEmpty(onlyForSingleTeamId))
            {
                // The single-team form keeps only tabs on channels whose parent is the given team
                // id.
                selectSql = "select distinct id, parentid, displayname, weburl, teamsapp from teamstab where parentid in (select distinct id from channel where parentid = '" + onlyForSingleTeamId.Replace("'", "''") + "')";
            }
            string dtResult = data.db.GetDataTable(selectSql, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string parentId = SQLiteDatabase.GetStringFromDataRow(dr, "parentid");
                    string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayname");
                    string id =  SQLiteDatabase.GetStringFromDataRow(dr, "id");
                    string weburl =  SQLiteDatabase.GetStringFromDataRow(dr, "weburl");
                    string teamsApp =  SQLiteDatabase.GetStringFromDataRow(dr, "teamsapp");

                    MicrosoftCloudTeamsTab teamsTab = new MicrosoftCloudTeamsTab(parentId, displayName, id, weburl, teamsApp);

                    if (!channelIdsTeamsTabDict.ContainsKey(parentId))
                    {
                        channelIdsTeamsTabDict.Add(parentId, new List<MicrosoftCloudTeamsTab> { teamsTab });
                    }
                    else
                    {
                        // List.Contains compares with MicrosoftCloudTeamsTab's Equals. Unless that
                        // type overrides it, a freshly built instance never matches an existing
                        // one, and every row is added.
                        if (!channelIdsTeamsTabDict[parentId].Contains(teamsTab))
                        {
                            channelIdsTeamsTabDict[parentId].Add(teamsTab);
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }

            return channelIdsTeamsTabDict;
        }

        /// <summary>
        /// Joins the four caller-supplied lookups into report rows. For each team, each of its
        /// channels, and each tab on that channel, it builds a MicrosoftCloudTeamChannelTab
        /// carrying the team and channel names plus the tab's content url. Channels without tabs
        /// get no entry. The result is keyed by channel id, and each list is sorted.
        /// </summary>
        public static Dictionary<string, List<MicrosoftCloudTeamChannelTab>> GetChannelIdsTeamsTabValuesDict(CloudData data,
            Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdsAndTeamChannelsListDict,
            Dictionary<string, string> teamIdsDisplayNameDict,
            Dictionary<string, List<MicrosoftCloudTeamsTab>> channelIdsTeamsTabDict,
            Dictionary<string, string> teamsTabsIdsConfigurationsDict)
        {
            Dictionary<string, List<MicrosoftCloudTeamChannelTab>> channelIdsTeamsTabValuesDict = new Dictionary<string, List<MicrosoftCloudTeamChannelTab>>();
            foreach (KeyValuePair<string, List<MicrosoftCloudTeamChannel>> kvp in teamIdsAndTeamChannelsListDict)
            {
                string teamId = kvp.Key;
                string teamDisplayName = GetValueIfDictContainsKey(teamId, teamIdsDisplayNameDict);
                foreach (MicrosoftCloudTeamChannel channel in kvp.Value)
                {
                    string channelId = channel.ChannelId;
                    string channelDisplayName = channel.DisplayName;
                    if (channelIdsTeamsTabDict.ContainsKey(channelId))
                    {
                        foreach (MicrosoftCloudTeamsTab tab in channelIdsTeamsTabDict[channelId])
                        {
                            string tabDisplayName = tab.TabDisplayName;
                            string tabId = tab.TeamsTabId;
                            string tabWebURL = tab.TeamsTabWebURL;
                            string teamsApp = tab.TeamsApp;
                            // The configuration is keyed by tab id, matching the keys produced by
                            // GetTeamsTabsIdsConfigurationsDict.
                            string tabConfiguration = GetValueIfDictContainsKey(tabId, teamsTabsIdsConfigurationsDict);

                            MicrosoftCloudTeamChannelTab mcta = new MicrosoftCloudTeamChannelTab(channelId, teamId, channelDisplayName, teamDisplayName,
                                tabDisplayName, tabId,
                                tabWebURL, teamsApp, tabConfiguration);

                            // A channel id listed under more than one team collects rows from all
                            // of them in one list; the Contains check again depends on how the row
                            // type defines Equals.
                            if (!channelIdsTeamsTabValuesDict.ContainsKey(channelId))
                            {
                                channelIdsTeamsTabValuesDict.Add(channelId, new List<MicrosoftCloudTeamChannelTab> { mcta });
                            }
                            else
                            {
                                if (!channelIdsTeamsTabValuesDict[channelId].Contains(mcta))
                                {
                                    channelIdsTeamsTabValuesDict[channelId].Add(mcta);
                                }
                            }
                        }
                    }
                }
            }

            // A second pass copies each list into a new dictionary, sorted by channel name and
            // then tab name. Rows in one list normally share the channel's name, so tabs end up
            // alphabetical, e.g. Files, Notes, Wiki. OrderBy is stable, so tabs with equal names
            // keep their earlier relative order.
            Dictionary<string, List<MicrosoftCloudTeamChannelTab>> channelIdTeamsTabValuesDictEx = new Dictionary<string, List<MicrosoftCloudTeamChannelTab>>();
            try
            {
                foreach (KeyValuePair<string, List<MicrosoftCloudTeamChannelTab>> kvp in channelIdsTeamsTabValuesDict)
                {
                    List<MicrosoftCloudTeamChannelTab> list = kvp.Value;
                    list = list.OrderBy(o => o.ChannelDisplayName).ThenBy(p => p.TabDisplayName).ToList();
                    channelIdTeamsTabValuesDictEx.Add(kvp.Key, list);
                }
            }
            catch (Exception ex)
            {

            }

            return channelIdTeamsTabValuesDictEx;
        }

        /// <summary>
        /// Returns the first non-empty TargetResourcesDisplayName in list order, or "" when the
        /// list is empty or every name is null or empty. For names "", "Policy A", "Other" it
        /// returns "Policy A".
        /// </summary>
        public static string GetTargetResourceDisplayNameFromList(List<MicrosoftCloudActivityTypeTargetResourceRow> list)
        {
            string targetResourcesDisplayName = "";
            foreach (MicrosoftCloudActivityTypeTargetResourceRow mctrr in list)
            {
                if (!string.IsNullOrEmpty(mctrr.TargetResourcesDisplayName))
                {
                    targetResourcesDisplayName = mctrr.TargetResourcesDisplayName;
                    break;
                }
            }

            return targetResourcesDisplayName;
        }

        /// <summary>
        /// Adds pairs of audit id and user principal name to the caller's dictionary, joining
        /// initiatedby.user to user.id. The dictionary is filled in place rather than replaced, so
        /// it must be non-null. Keys already present keep their value, and an audit with several
        /// initiating users keeps the name from its first row.
        /// </summary>
        public static void PopulateDirectoryAuditIdAndUserPrincipalNamesDict(CloudData data, ref Dictionary<string, string> directoryAuditIdAndUserPrincipalNamesDict)
        {
            DataTable dt = new DataTable();
            string dtResult = data.db.GetDataTable("select distinct initiatedby.parentid as directoryAuditId, user as userId, userprincipalname from initiatedby join user on (initiatedby.user = user.id)", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string directoryAuditId = SQLiteDatabase.GetStringFromDataRow(dr, "directoryAuditId");
                    string userPrincipalName = SQLiteDatabase.GetStringFromDataRow(dr, "userprincipalname");
                    if (!directoryAuditIdAndUserPrincipalNamesDict.ContainsKey(directoryAuditId))
                    {
                        directoryAuditIdAndUserPrincipalNamesDict.Add(directoryAuditId, userPrincipalName);
                    }
                }
                catch (Exception ex)
                {

                }
            }

        }

        /// <summary>
        /// Groups every audit row that touched a target resource under that resource's id, then
        /// reorders the dictionary. The SQL ordering makes each list run by directory audit id, and
        /// no duplicate check is made. On return, the caller's variable points to a new dictionary:
        /// resources with a display name come first, ordered by that name, followed by those
        /// without one, ordered by id.
        /// </summary>
        public static void PopulateAuditTargetResourcesDicts(CloudData data, ref Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> targetResourcesIdAndValuesListDict)
        {
            DataTable dt = new DataTable();
            string dtResult = data.db.GetDataTable(@"select targetresources.id as targetResourcesId, targetresources.displayname as targetResourcesDisplayName,
                             directoryaudit.id as directoryAuditId, directoryaudit.activitydatetime, directoryaudit.activitydisplayname, 
                             targetresources.userprincipalname, targetresources.type
                             from directoryaudit 
                             join targetresources on (directoryaudit.id=targetresources.parentid) 
                             order by targetresourcesid, directoryauditid ", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string targetResourcesId = SQLiteDatabase.GetStringFromDataRow(dr, "targetResourcesId");
                    string targetResourcesDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "targetResourcesDisplayName");
                    string directoryAuditId = SQLiteDatabase.GetStringFromDataRow(dr, "directoryAuditId");
                    string activityDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "activitydatetime");
                    string activityDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "activitydisplayname");
                    string userPrincipalName = SQLiteDatabase.GetStringFromDataRow(dr, "userprincipalname");
                    string type = SQLiteDatabase.GetStringFromDataRow(dr, "type");

                    MicrosoftCloudActivityTypeTargetResourceRow row = new MicrosoftCloudActivityTypeTargetResourceRow(targetResourcesId,
                        targetResourcesDisplayName, directoryAuditId, activityDateTime, activityDisplayName, userPrincipalName, type);
                    if (!targetResourcesIdAndValuesListDict.ContainsKey(targetResourcesId))
                    {
                        targetResourcesIdAndValuesListDict.Add(targetResourcesId, new List<MicrosoftCloudActivityTypeTargetResourceRow> { row });
                    }
                    else
                    {
                        targetResourcesIdAndValuesListDict[targetResourcesId].Add(row);
                    }
                }
                catch (Exception ex)
                {
                }
            }

            //sort targetResourcesIdAndValuesListDict so targetresourcesdisplayname == "" first
            try
            {
                // Each resource sorts by its first non-empty name, so unnamed ones sort first
                // under "", with ties broken by id. x.Value[0] always exists because every list is
                // created with one row.
                var temp = targetResourcesIdAndValuesListDict.OrderBy(x => GetTargetResourceDisplayNameFromList(x.Value)).ThenBy(x => x.Value[0].TargetResourcesId).ToDictionary(t => t.Key, t => t.Value);
                targetResourcesIdAndValuesListDict = temp;
            }
            catch (Exception ex)
            {
            }
            

            // The rebuild moves unnamed resources after the named ones while keeping the sorted
            // order within each group. Example: A named "Policy", B unnamed and C named "App" sort
            // to B, C, A, and are then inserted as C, A, B. A Dictionary that only receives Adds
            // enumerates in insertion order in the .NET implementation.
            Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> tempDict = new Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> ();
            foreach (KeyValuePair<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> kvp in targetResourcesIdAndValuesListDict)
            {
                string targetResourcesDisplayName = GetTargetResourceDisplayNameFromList(kvp.Value);
                if(!string.IsNullOrEmpty(targetResourcesDisplayName))
                {
                    tempDict.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (KeyValuePair<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> kvp in targetResourcesIdAndValuesListDict)
            {
                string targetResourcesDisplayName = GetTargetResourceDisplayNameFromList(kvp.Value);
                if (string.IsNullOrEmpty(targetResourcesDisplayName))
                {
                    tempDict.Add(kvp.Key, kvp.Value);
                }
            }

            // Assigning through ref replaces the caller's reference. The dictionary originally
            // passed in keeps the rows it was filled with, in their original order.
            targetResourcesIdAndValuesListDict = tempDict;
        }

        /// <summary>
        /// Collects changed properties per target resource id, each list ordered by
        /// modifiedproperties.id. Rows are appended to the caller's dictionary without removing
        /// duplicates or reordering keys. The LIKE filter leaves out properties whose display name
        /// starts with MethodExecutionResult., and SQLite's LIKE ignores ASCII case by default.
        /// </summary>
        public static void PopulateTargetResourcesModifiedPropertyValues(CloudData data, ref Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> targetResourcesIdAndValuesListDict)
        {
            DataTable dt = new DataTable();
            string dtResult = data.db.GetDataTable(@"select distinct targetresources.id as targetResourcesId, targetresources.displayname as targetResourcesDisplayName,
                             modifiedproperties.id as modifiedPropertiesId, modifiedproperties.displayname, modifiedproperties.oldvalue, modifiedproperties.newvalue 
                             from targetresources
                             join modifiedproperties on (targetresources.id=modifiedproperties.parentid) 
                             where modifiedproperties.displayname not like 'MethodExecutionResult.%'
                             order by targetresourcesid, modifiedproperties.id ", ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                try
                {
                    string targetResourcesId = SQLiteDatabase.GetStringFromDataRow(dr, "targetResourcesId");
                    string targetResourcesDisplayName = SQLiteDatabase.GetStringFromDataRow(dr, "targetResourcesDisplayName");
                    // The property id is read as an int, unlike the string ids elsewhere in this
                    // file.
                    int modifiedPropertiesId = SQLiteDatabase.GetIntFromDataRow(dr, "modifiedPropertiesId");
                    string displayName = SQLiteDatabase.GetStringFromDataRow(dr, "displayname");
                    string oldValue = SQLiteDatabase.GetStringFromDataRow(dr, "oldvalue");
                    string newValue = SQLiteDatabase.GetStringFromDataRow(dr, "newvalue");

                    MicrosoftCloudTargetResourceModifiedPropertyRow row = new MicrosoftCloudTargetResourceModifiedPropertyRow(targetResourcesId,
                        targetResourcesDisplayName, modifiedPropertiesId, displayName, oldValue, newValue);
                    if (!targetResourcesIdAndValuesListDict.ContainsKey(targetResourcesId))
                    {
                        targetResourcesIdAndValuesListDict.Add(targetResourcesId, new List<MicrosoftCloudTargetResourceModifiedPropertyRow> { row });
                    }
                    else
                    {
                        targetResourcesIdAndValuesListDict[targetResourcesId].Add(row);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }


        /// <summary>
        /// Fills three chart series from secure score snapshots created within 30 days of
        /// data.runDate: current score for the blue bars, max score for the green line, and the
        /// all-tenants average for the black line. Entries already in the lists stay and are sorted
        /// together with the new ones. Because the sorted copies are assigned through ref, the
        /// caller's variables end up pointing at new lists.
        /// </summary>
        public static void PopulateSecureScoreHistoricalDataLast30Days(CloudData data, ref List<KeyValuePair<DateTime, decimal>> currentScoreBlueBarDateTimeDecimalListKvp,
            ref List<KeyValuePair<DateTime, decimal>> maxScoreGreenLineDateTimeDecimalListKvp,
            ref List<KeyValuePair<DateTime, decimal>> averageScoreBlackLineDateTimeDecimalListKvp,
            bool maxScoreEnabled)
        {
            Dictionary<string, MicrosoftCloudSecureScoreData> secureScoreIdAndValuesDict = new Dictionary<string, MicrosoftCloudSecureScoreData>();
            Dictionary<string, double> secureScoreIdAverageScoreDict = new Dictionary<string, double>();

            CultureInfo culture = CultureInfo.CreateSpecificCulture(data.culture);

            DataTable dtAverageComparativeScores = new DataTable();
            // Only the AllTenants basis feeds the average; if several such rows share a parent,
            // the first one is kept.
            string result = data.db.GetDataTable("select * from averagecomparativescores where parentid in (select id from securescore) and basis = 'AllTenants'", ref dtAverageComparativeScores);
            foreach (DataRow dr in dtAverageComparativeScores.Rows)
            {
                try
                {
                    string parentId = SQLiteDatabase.GetStringFromDataRow(dr, "parentid");
                    double averageScore = SQLiteDatabase.GetDoubleFromDataRow(dr, "averagescore");

                    if (!secureScoreIdAverageScoreDict.ContainsKey(parentId))
                    {
                        secureScoreIdAverageScoreDict.Add(parentId, averageScore);
                    }
                }
                catch (Exception ex)
                {

                }
            }



            DataTable dtSecureScrore = new DataTable();
            // A snapshot is selected only if it has at least one averagecomparativescores row of
            // any basis. A snapshot without an AllTenants row gets an average of 0.
            string result2 = data.db.GetDataTable("select * from securescore where id in (select parentid from averagecomparativescores)", ref dtSecureScrore);
            foreach (DataRow dr in dtSecureScrore.Rows)
            {
                try
                {
                    string id = SQLiteDatabase.GetStringFromDataRow(dr, "id");
                    double currentScore = SQLiteDatabase.GetDoubleFromDataRow(dr, "currentscore");
                    double maxScore = SQLiteDatabase.GetDoubleFromDataRow(dr, "maxscore");
                    string createdDateTime = SQLiteDatabase.GetStringFromDataRow(dr, "createddatetime");
                    double averageScore = 0;
                    if (secureScoreIdAverageScoreDict.ContainsKey(id))
                    {
                        averageScore = secureScoreIdAverageScoreDict[id];
                    }

                    MicrosoftCloudSecureScoreData mcssd = new MicrosoftCloudSecureScoreData(id, currentScore, maxScore, createdDateTime, averageScore);
                    if (!secureScoreIdAndValuesDict.ContainsKey(id))
                    {
                        secureScoreIdAndValuesDict.Add(id, mcssd);
                    }
                }
                catch (Exception ex)
                {
                }
            }


            foreach (KeyValuePair<string, MicrosoftCloudSecureScoreData> kvp in secureScoreIdAndValuesDict)
            {
                try
                {
                    // CreatedDateTime is parsed with data.culture. A value that does not parse
                    // throws, and that snapshot is left out of all three series.
                    DateTime createdDateTimeParsed = DateTime.Parse(kvp.Value.CreatedDateTime, culture);
                    // The window is inclusive: runDate <= created + 30 days. A snapshot made
                    // exactly 30 days before the run date counts, while one made 30 days and an
                    // hour before does not. Snapshots dated after runDate also pass.
                    if (data.runDate <= createdDateTimeParsed.AddDays(30))
                    {
                        //add to blue bar list
                        double currentScore = kvp.Value.CurrentScore;
                        double maxScore = kvp.Value.MaxScore;
                        // new decimal(double) throws for NaN, infinity or out-of-range values.
                        // That drops the whole snapshot, because this conversion runs before any
                        // of the Adds.
                        decimal averageScore = new decimal(kvp.Value.AverageScore);

                        currentScoreBlueBarDateTimeDecimalListKvp.Add(new KeyValuePair<DateTime, decimal>(createdDateTimeParsed, new decimal(currentScore)));
                        maxScoreGreenLineDateTimeDecimalListKvp.Add(new KeyValuePair<DateTime, decimal>(createdDateTimeParsed, new decimal(maxScore)));
                        // A zero average is treated as absent, so the black line can have fewer
                        // points than the bars.
                        if (averageScore != 0)
                            averageScoreBlackLineDateTimeDecimalListKvp.Add(new KeyValuePair<DateTime, decimal>(createdDateTimeParsed, averageScore));
                    }
                }
                catch (Exception ex)
                {

                }
            }

            // Turning max score off empties the green list, including any entries the caller
            // passed in.
            if (!maxScoreEnabled)
            {
                maxScoreGreenLineDateTimeDecimalListKvp.Clear();
            }

            currentScoreBlueBarDateTimeDecimalListKvp = currentScoreBlueBarDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();
            if (maxScoreEnabled)
            {
                maxScoreGreenLineDateTimeDecimalListKvp = maxScoreGreenLineDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();
            }
            averageScoreBlackLineDateTimeDecimalListKvp = averageScoreBlackLineDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();
        }

        /// <summary>
        /// Turns the stored Outlook activity report for the period named by dayParam into three
        /// daily series of sent, received and read counts. Each report row holds a JSON array whose
        /// elements are dated by position, not by their own fields. Results are appended to the
        /// caller's lists without sorting, so each row's points arrive newest first.
        /// </summary>
        public static void PopulateEmailsData(CloudData data, int dayParam, 
            ref List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLastDaysKvpList, 
            ref List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLastDaysKvpList,
            ref List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLastDaysKvpList)
        {
            CultureInfo culture = CultureInfo.CreateSpecificCulture(data.culture);

            try
            {
                DataTable dt = new DataTable();
                // The report name is built from dayParam; a dayParam of 7 looks up
                // OutlookActivitySummaryD7.
                string result = data.db.GetDataTable("select data from reports where name = 'OutlookActivitySummaryD" + dayParam + "'", ref dt);
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                        string data2 = SQLiteDatabase.GetStringFromDataRow(dr, "data");
                        Newtonsoft.Json.Linq.JArray reportRefreshDateJArray = Newtonsoft.Json.Linq.JArray.Parse(data2);
                        // This is reset for every report row, so each row's array counts back from
                        // its own first element's refresh date.
                        DateTime? reportRefreshDateDateTime = null;
                        foreach (Newtonsoft.Json.Linq.JToken jt in reportRefreshDateJArray.Children())
                        {
                            if (reportRefreshDateDateTime == null)
                            {
                                string reportRefreshDate = (string)jt["reportRefreshDate"];
                                // Only the first element's reportRefreshDate is read. If it is
                                // missing or does not parse, the exception ends this row's loop
                                // before anything is added, and the row contributes no points.
                                reportRefreshDateDateTime = DateTime.Parse(reportRefreshDate, culture);
                            }
                            else
                            {
                                // Example: a refresh date of day D dates the first element D, the
                                // second D-1 and the third D-2.
                                reportRefreshDateDateTime = reportRefreshDateDateTime.Value.AddDays(-1);
                            }

                            // A missing or non-numeric count becomes 0, but the day is still
                            // added. This keeps the sent, received and read lists aligned element
                            // for element.
                            long send = 0;
                            try
                            {
                                string sendString = (string)jt["send"];
                                send = Int64.Parse(sendString);
                            }
                            catch (Exception ex)
                            {

                            }
                            dateTimeAndEmailsSentLastDaysKvpList.Add(new KeyValuePair<DateTime, long>(reportRefreshDateDateTime.Value, send));

                            long receive = 0;
                            try
                            {
                                string receiveString = (string)jt["receive"];
                                receive = Int64.Parse(receiveString);
                            }
                            catch (Exception ex)
                            {

                            }
                            dateTimeAndEmailsReceivedLastDaysKvpList.Add(new KeyValuePair<DateTime, long>(reportRefreshDateDateTime.Value, receive));

                            long read = 0;
                            try
                            {
                                string readString = (string)jt["read"];
                                read = Int64.Parse(readString);
                            }
                            catch (Exception ex)
                            {

                            }
                            dateTimeAndEmailsReadLastDaysKvpList.Add(new KeyValuePair<DateTime, long>(reportRefreshDateDateTime.Value, read));
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
