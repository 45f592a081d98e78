/*
 * Builds Word tables that describe one team's channels, tabs, identity audit entry and settings,
 * plus a table of audit changes made to one target resource. Each table builder looks its key up
 * in a dictionary supplied by the caller and returns an empty base table when the key is absent.
 * Otherwise it turns the found data into header/width pairs and lists of string rows, which go to
 * GetFastTableReportModernization or GetFastTable, or to GetFastDictTable for the settings. The
 * target resource table pairs every deduplicated audit activity with every deduplicated modified
 * property and caps the result at 5000 rows. When that cap forces property names out, they are
 * reported back through a ref list.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Web;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
	public partial class MicrosoftCloudReportHelperNA
	{
		// The team tables below build the classic or the modern layout, as ReportModernizationEnabled says.
		public static Table GetOwnerTable(WordDocument doc, string teamId, Dictionary<string, List<MicrosoftCloudTeamOwner>> teamOwnersDict)
			=> GetOwnerTableReportModernization(doc, teamId, teamOwnersDict);

		/// <summary>
		/// Forwards its arguments unchanged to the matching modernization method, which then
		/// chooses the layout by reading ReportModernizationEnabled; the next three wrappers do the
		/// same.
		/// </summary>
		public static Table GetTeamMemberTable(WordDocument doc, string teamId, Dictionary<string, List<MicrosoftCloudTeamMember>> teamMembersDict)
			=> GetTeamMemberTableReportModernization(doc, teamId, teamMembersDict);

		public static Table GetChannelTable(WordDocument doc, Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdsAndTeamChannelsListDict, string teamId)
			=> GetChannelTableReportModernization(doc, teamIdsAndTeamChannelsListDict, teamId);

		public static Table GetTabsTable(WordDocument doc, Dictionary<string, List<MicrosoftCloudTeamChannelTab>> channelIdsTeamsTabValuesDict, Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdsAndTeamChannelsListDict, string teamId)
			=> GetTabsTableReportModernization(doc, channelIdsTeamsTabValuesDict, teamIdsAndTeamChannelsListDict, teamId);

		public static Table GetUserIdentityAuditEntriesTable(WordDocument doc, Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> teamParentIdsAndTeamUserIdentityAuditEntriesDict, string teamParentId)
			=> GetUserIdentityAuditEntriesTableReportModernization(doc, teamParentIdsAndTeamUserIdentityAuditEntriesDict, teamParentId);

		/// <summary>
		/// Lists the channels stored for one team, one row per channel, in the order of the team's
		/// list.
		/// </summary>
		public static Table GetChannelTableReportModernization(WordDocument doc, Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdsAndTeamChannelsListDict, string teamId)
		{
			// When the team has no channels, the empty table returned here comes from
			// ReportModernUtil whatever ReportModernizationEnabled holds.
			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			if (!teamIdsAndTeamChannelsListDict.ContainsKey(teamId))
			{
				return table;
			}

			List<MicrosoftCloudTeamChannel> channels = teamIdsAndTeamChannelsListDict[teamId];

			// The widths 17, 17, 17, 32 and 17 add up to 100, with the widest column given to the
			// URL.
			var headersAndColWidthList = new List<KeyValuePair<string, int>>()
													   {
															new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 17),
															new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S113", "Description"), 17),
															new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S123", "Email"), 17),
															new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S114", "Web URL"), 32),
															new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S125", "Tabs"), 17),
													   };

			var rows = new List<List<string>>();
			// Each row holds five cells in header order; values are copied as they are, so a null
			// property yields a null cell.
			foreach (var channel in channels)
			{
				var displayName = channel.DisplayName;
				var description = channel.Description;
				var email = channel.Email;
				var webURL = channel.WebURL;
				var tabs = channel.Tabs;
				List<string> row = new List<string>();
				row.Add(displayName);
				row.Add(description);
				row.Add(email);
				row.Add(webURL);
				row.Add(tabs);
				rows.Add(row);
			}

			// Both builders get the same header list, rows and flag values; only the layout
			// differs.
			table = OfficeWordAPIUtil.ReportModernizationEnabled ?
				GetFastTableReportModernization(headersAndColWidthList, rows, true, true, false, false) :
				GetFastTable(headersAndColWidthList, rows, true, true, false, false);

			return table;
		}

		/// <summary>
		/// Builds a one-row table, because the dictionary maps each parent id to a single audit
		/// entry rather than to a list.
		/// </summary>
		public static Table GetUserIdentityAuditEntriesTableReportModernization(WordDocument doc, Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> teamParentIdsAndTeamUserIdentityAuditEntriesDict, string teamParentId)
		{
			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			if (!teamParentIdsAndTeamUserIdentityAuditEntriesDict.ContainsKey(teamParentId))
			{
				return table;
			}

			MicrosoftCloudTeamUserIdentityAuditEntry identityEntry = teamParentIdsAndTeamUserIdentityAuditEntriesDict[teamParentId];

			// Three columns with widths 34, 33 and 33, which add up to 100.
			var headersAndColWidthList = new List<KeyValuePair<string, int>>()
												{
													 new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S126", "User Principal Name"), 34),
													 new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 33),
													 new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S128", "IP Address"), 33),

												};

			var rows = new List<List<string>>();
			List<string> orig = new List<string>();
			orig.Add(identityEntry.UserPrincipalName);
			orig.Add(identityEntry.DisplayName);
			orig.Add(identityEntry.IpAddress);
			rows.Add(orig);

			table = OfficeWordAPIUtil.ReportModernizationEnabled ?
				GetFastTableReportModernization(headersAndColWidthList, rows, true, true, false, false) :
				GetFastTable(headersAndColWidthList, rows, true, true, false, false);

			return table;
		}


		#region Settings

		/// <summary>
		/// Builds a two-column name/value table of the member permissions. An empty team lookup
		/// returns OfficeWordAPIUtil.BasicTable rather than the modern base table used above.
		/// </summary>
		public static Table GetMemberSettingsTable(WordDocument doc, Dictionary<string, MicrosoftCloudTeamMemberSettings> teamIdsAndTeamMemberSettingsDict, string teamId)
		{
			Table table = OfficeWordAPIUtil.BasicTable();
			if (!teamIdsAndTeamMemberSettingsDict.ContainsKey(teamId))
			{
				return table;
			}

			MicrosoftCloudTeamMemberSettings teamMemberSettings = teamIdsAndTeamMemberSettingsDict[teamId];

			var keyValueList = new List<KeyValuePair<string, string>>();
			// A setting whose value is null or empty gets no row at all, so a team with no set
			// values yields an empty key/value list.
			if (!string.IsNullOrEmpty(teamMemberSettings.AllowCreateUpdateChannels))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S129", "Allow Create Update Channels"), teamMemberSettings.AllowCreateUpdateChannels));
			}
			if (!string.IsNullOrEmpty(teamMemberSettings.AllowDeleteChannels))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S130", "Allow Delete Channels"), teamMemberSettings.AllowDeleteChannels));
			}
			if (!string.IsNullOrEmpty(teamMemberSettings.AllowAddRemoveApps))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S131", "Allow Add Remove Apps"), teamMemberSettings.AllowAddRemoveApps));
			}
			if (!string.IsNullOrEmpty(teamMemberSettings.AllowCreateUpdateRemoveTabs))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S132", "Allow Create Update Remove Tabs"), teamMemberSettings.AllowCreateUpdateRemoveTabs));
			}
			if (!string.IsNullOrEmpty(teamMemberSettings.AllowCreateUpdateRemoveConnectors))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S133", "Allow Create Update Remove Connectors"), teamMemberSettings.AllowCreateUpdateRemoveConnectors));
			}

			// GetFastDictTable receives 30 and 70 together with the pairs, in the same order as
			// the checks above.
			table = GetFastDictTable(30, 70, keyValueList);
			return table;
		}

		/// <summary>
		/// Only the two channel permissions are read for guests; any other guest settings are not
		/// shown.
		/// </summary>
		public static Table GetGuestSettingsTable(WordDocument doc, Dictionary<string, MicrosoftCloudTeamGuestSettings> teamIdsAndTeamGuestSettingsDict, string teamId)
		{
			Table table = OfficeWordAPIUtil.BasicTable();
			if (!teamIdsAndTeamGuestSettingsDict.ContainsKey(teamId))
			{
				return table;
			}

			MicrosoftCloudTeamGuestSettings teamGuestSettings = teamIdsAndTeamGuestSettingsDict[teamId];

			var keyValueList = new List<KeyValuePair<string, string>>();
			if (!string.IsNullOrEmpty(teamGuestSettings.AllowCreateUpdateChannels))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S129", "Allow Create Update Channels"), teamGuestSettings.AllowCreateUpdateChannels));
			}
			if (!string.IsNullOrEmpty(teamGuestSettings.AllowDeleteChannels))
			{
				keyValueList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S130", "Allow Delete Channels"), teamGuestSettings.AllowDeleteChannels));
			}

			// A one-item list holding GetYesString's result is passed to GetFastDictTable as its
			// extra argument.
			List<string> columnValues = new List<string>()
				{
					GetYesString()
				};

			table = GetFastDictTable(30, 70, keyValueList, columnValues);
			return table;
		}

		/// <summary>
		/// Same pattern as the member settings, but the null/empty check lives in
		/// AddToKvpListIfValueNotNullEmpty, which receives the list by ref.
		/// </summary>
		public static Table GetMessagingSettingsTable(WordDocument doc, Dictionary<string, MicrosoftCloudTeamMessagingSettings> teamIdsAndTeamMessagingSettingsDict, string teamId)
		{
			Table table = OfficeWordAPIUtil.BasicTable();
			if (!teamIdsAndTeamMessagingSettingsDict.ContainsKey(teamId))
			{
				return table;
			}

			MicrosoftCloudTeamMessagingSettings teamMessagingSettings = teamIdsAndTeamMessagingSettingsDict[teamId];

			var keyValueList = new List<KeyValuePair<string, string>>();
			// The order of these calls sets the order of the rows in the finished table.
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S136", "Allow User Edit Messages"), teamMessagingSettings.AllowUserEditMessages);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S137", "Allow User Delete Messages"), teamMessagingSettings.AllowUserDeleteMessages);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S138", "Allow Owner Delete Messages"), teamMessagingSettings.AllowOwnerDeleteMessages);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S139", "Allow Team Mentions"), teamMessagingSettings.AllowTeamMentions);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S140", "Allow Channel Mentions"), teamMessagingSettings.AllowChannelMentions);

			table = GetFastDictTable(30, 70, keyValueList);
			return table;
		}

		/// <summary>
		/// Same shape as the messaging table, with four settings in a fixed order.
		/// </summary>
		public static Table GetFunSettingsTable(WordDocument doc, Dictionary<string, MicrosoftCloudTeamFunSettings> teamIdsAndTeamFunSettingsDict, string teamId)
		{
			Table table = OfficeWordAPIUtil.BasicTable();
			if (!teamIdsAndTeamFunSettingsDict.ContainsKey(teamId))
			{
				return table;
			}

			MicrosoftCloudTeamFunSettings teamFunSettings = teamIdsAndTeamFunSettingsDict[teamId];

			var keyValueList = new List<KeyValuePair<string, string>>();
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S141", "Allow Giphy"), teamFunSettings.AllowGiphy);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S142", "Giphy Content Rating"), teamFunSettings.GiphyContentRating);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S143", "Allow Stickers and Memes"), teamFunSettings.AllowStickersAndMemes);
			AddToKvpListIfValueNotNullEmpty(ref keyValueList, IL8NHelper._getstring(category, "S144", "Allow Custom Memes"), teamFunSettings.AllowCustomMemes);

			table = GetFastDictTable(30, 70, keyValueList);
			return table;
		}
		#endregion

		/// <summary>
		/// Lists the tabs of every channel in one team. It reads the channel list only for the
		/// channel ids, then reads the tabs for each id from the second dictionary.
		/// </summary>
		public static Table GetTabsTableReportModernization(WordDocument doc, Dictionary<string, List<MicrosoftCloudTeamChannelTab>> channelIdsTeamsTabValuesDict, Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdsAndTeamChannelsListDict, string teamId)
		{
			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			if (!teamIdsAndTeamChannelsListDict.ContainsKey(teamId))
			{
				return table;
			}

			List<MicrosoftCloudTeamChannel> channels = teamIdsAndTeamChannelsListDict[teamId];
			List<string> channelIds = new List<string>();

			// Collects distinct ids in first-seen order so that a channel listed twice does not
			// repeat its tabs; for example, channels A, B, A give the ids A, B.
			foreach (var channel in channels)
			{
				if (!channelIds.Contains(channel.ChannelId))
				{
					channelIds.Add(channel.ChannelId);
				}
			}

			var headersAndColWidthList = new List<KeyValuePair<string, int>>()
													   {
							new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S145", "Channel Display Name"), 20),
							new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S146", "Tab Display Name"), 20),
							new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S114", "Web URL"), 20),
							new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S148", "Configuration"), 20),
							new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S149", "Teams App"), 20),

													   };

			var rows = new List<List<string>>();

			// A channel with no entry in the tab dictionary adds no rows. A team whose channels
			// have no tabs therefore yields a table with headers and no rows.
			foreach(var channelId in channelIds)
			{
				if (channelIdsTeamsTabValuesDict.ContainsKey(channelId))
				{
					var tabs = channelIdsTeamsTabValuesDict[channelId];
					foreach (var tab in tabs)
					{
						List<string> row = new List<string>();
						row.Add(tab.ChannelDisplayName);
						row.Add(tab.TabDisplayName);
						row.Add(tab.TeamsTabWebURL);
						row.Add(tab.Configuration);
						row.Add(tab.TeamsApp);
						rows.Add(row);
					}
				}
			}

			// The flag values here differ from those in the channel table, and both layouts
			// receive the same values.
			table = OfficeWordAPIUtil.ReportModernizationEnabled ? 
				GetFastTableReportModernization(headersAndColWidthList, rows, false, true, true, false) :
				GetFastTable(headersAndColWidthList, rows, false, true, true, false);

			return table;
		}

		/// <summary>
		/// Builds the change history of one target resource. Every kept audit activity is paired
		/// with every kept modified property, giving columns for time, activity, initiator,
		/// property name, old value and new value.
		/// </summary>
		public static Table GetTargetResourceTable(WordDocument doc, Dictionary<string, List<MicrosoftCloudActivityTypeTargetResourceRow>> targetResourcesIdAndAuditDataDict, Dictionary<string, List<MicrosoftCloudTargetResourceModifiedPropertyRow>> targetResourcesIdAndModifiedProperties, ref List<string> omittedModifiedPropertyDisplaynames, string targetResourceId, IReportStyle reportStyle, Dictionary<string, string> directoryAuditIdAndUserPrincipalNamesDict)
		{
			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
			// Both dictionaries must hold the id; if either lacks it, the empty modern base table
			// is returned.
			if (!targetResourcesIdAndAuditDataDict.ContainsKey(targetResourceId) || !targetResourcesIdAndModifiedProperties.ContainsKey(targetResourceId))
			{
				return table;
			}

			// Any exception while building falls through to the catch below, which returns the
			// empty base table instead of a partial one.
			try
			{
				List<MicrosoftCloudTargetResourceModifiedPropertyRow> modifiedPropertyRows = targetResourcesIdAndModifiedProperties[targetResourceId];
				List<MicrosoftCloudActivityTypeTargetResourceRow> auditDataRows = targetResourcesIdAndAuditDataDict[targetResourceId];
				var headersAndColWidthList = new List<KeyValuePair<string, int>>()
										{
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S150", "Time"), 8),
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S151", "Activity"), 16),
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S152", "Initiated By"), 16),
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S112", "Display Name"), 16),
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S154", "Old Value"), 23),
											new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S155", "New Value"), 23),


										};

				var rows = new List<List<string>>();

				// The alignments and the column colors are handed only to the classic GetFastTable
				// call; the modern call receives neither.
				List<HorizontalAlignmentType> rowHorizontalAlignments = new List<HorizontalAlignmentType>()
							{
								HorizontalAlignmentType.LEFT,
								HorizontalAlignmentType.LEFT,
								HorizontalAlignmentType.LEFT,
								HorizontalAlignmentType.LEFT,
								HorizontalAlignmentType.LEFT,
								HorizontalAlignmentType.LEFT,
							};

				Independentsoft.Office.Word.Color blackColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);

				Dictionary<int, Independentsoft.Office.Word.Color> colIdxAndColor = new Dictionary<int, Independentsoft.Office.Word.Color>()
											{
												{0, blackColor},
												{1, blackColor},
												{2, blackColor},
												{3, blackColor},
												{4, blackColor},
												{5, blackColor}
											};

				// One color per entry of the modified property list as it was received, worked out
				// before the filtering below.
				List<Independentsoft.Office.Word.Color> rowColors = new List<Independentsoft.Office.Word.Color>();
				Independentsoft.Office.Word.Color altRowColor = OfficeWordAPIUtil.TableAtlRowColor;
				Independentsoft.Office.Word.Color rowColor = OfficeWordAPIUtil.TableRowColor;

				// The first entry gets the alternate color. A later entry keeps the previous color
				// when its ModifiedPropertiesId is exactly one above the previous id, and
				// otherwise switches color. For ids 5, 6, 9, 10 this gives alt, alt, normal,
				// normal.
				for (int i = 0; i < modifiedPropertyRows.Count; i++)
				{
					if (i > 0)
					{
						var modifiedPropertiesId = modifiedPropertyRows[i].ModifiedPropertiesId;
						var prevModifiedPropertiesId = modifiedPropertyRows[i - 1].ModifiedPropertiesId;
						var previousColor = rowColors[i - 1];
						if (modifiedPropertiesId - prevModifiedPropertiesId == 1)
						{
							rowColors.Add(previousColor);
						}
						else
						{
							// These are reference comparisons. They match because every entry
							// added to rowColors is one of the two instances read into altRowColor
							// and rowColor above.
							if ((object)previousColor == (object)altRowColor)
							{
								rowColors.Add(rowColor);
							}
							else if ((object)previousColor == (object)rowColor)
							{
								rowColors.Add(altRowColor);
							}
						}
					}
					else
					{
						rowColors.Add(altRowColor);
					}
				}

				// Above 5000 entries, LastDirSyncTime rows are dropped before deduplication as a
				// first step toward the cap.
				if (modifiedPropertyRows.Count > 5000)
				{
					modifiedPropertyRows = GetDisplayedModifiedPropertiesListWithoutLastDirSyncTime(modifiedPropertyRows);
				}
				// Both lists are deduplicated before pairing, so repeated entries do not multiply
				// the row count.
				modifiedPropertyRows = GetDedupedDisplayedModifiedPropertiesList(modifiedPropertyRows);
				auditDataRows = GetDedupedDisplayedActivityList(auditDataRows, directoryAuditIdAndUserPrincipalNamesDict);
				// When deduplication still leaves more than 5000 properties, whole display names
				// are dropped, starting with the most frequent, until fewer than 5000 rows remain.
				if (modifiedPropertyRows.Count > 5000)
				{
					var skipnames = new List<string>();
					// GroupBy keeps the order in which names first appear, and OrderByDescending
					// is stable, so names with equal counts are dropped in that order.
					var modPropertyCounts = modifiedPropertyRows.GroupBy(p => p.ModifiedPropertiesDisplayName).Select(g => new { Name = g.Key, Occurences = g.Count() }).OrderByDescending(r => r.Occurences).ToList();
					var totalCount = modifiedPropertyRows.Count;
					foreach (var modProps in modPropertyCounts)
					{
						skipnames.Add(modProps.Name);
						totalCount -= modProps.Occurences;
						// For example, with 7000 rows where name X has 1500 and Y has 800, the
						// total falls to 5500 after X and to 4700 after Y. Both names are skipped
						// and 4700 rows remain.
						if (totalCount < 5000)
						{
							break;
						}
					}
					modifiedPropertyRows = modifiedPropertyRows.Where(mp => !skipnames.Contains(mp.ModifiedPropertiesDisplayName)).ToList();

					// The caller's list collects the dropped names so they can be reported
					// elsewhere; it grows across calls and is never cleared here.
					omittedModifiedPropertyDisplaynames.AddRange(skipnames);
				}
				// Rows form a cross product capped at 5000. With 3 activities and 2000 properties,
				// the first two activities fill 4000 rows and the third adds only 1000.
				foreach (var auditDataRow in auditDataRows)
				{
					if (rows.Count >= 5000)
						break;
					foreach (var modifiedProperty in modifiedPropertyRows)
					{
						if (rows.Count >= 5000)
							break;
						List<string> row = new List<string>();

						// The activity time is formatted and converted through the report style.
						row.Add(reportStyle.GetDateFormattedWithTimeZoneAndConvertTimeZone(auditDataRow.ActivityDateTime));
						row.Add(auditDataRow.ActivityDisplayName);
						// A known user principal name for the directory audit id wins over the
						// target type fallback below.
						if (directoryAuditIdAndUserPrincipalNamesDict.ContainsKey(auditDataRow.DirectoryAuditId))
						{
							row.Add(directoryAuditIdAndUserPrincipalNamesDict[auditDataRow.DirectoryAuditId]);
						}
						else
						{
							// The type defaults to an empty string: a null Type becomes empty
							// through the null-coalescing operator, and any exception thrown while
							// reading it is swallowed.
							string auditType = "";
							try
							{
								auditType = auditDataRow.Type ?? ""; // to be used when directoryAuditId doesnt exist
							} 
							catch (Exception)
							{
								// continue as empty string value is default
							}
							// The comparisons are exact and case-sensitive. "User" and any unknown
							// type leave the cell empty, and ServicePrincipal is shown as two
							// words.
							if (auditType.Equals("User"))
							{
								row.Add("");
							}
							else if (auditType.Equals("Device"))
							{
								row.Add("Device");
							}
							else if (auditType.Equals("Group"))
							{
								row.Add("Group");
							}
							else if (auditType.Equals("ServicePrincipal"))
							{
								row.Add("Service Principal");
							}
							else if (auditType.Equals("Application"))
							{
								row.Add("Application");
							}
							else
							{
								row.Add("");
							}

						}
						row.Add(modifiedProperty.ModifiedPropertiesDisplayName);
						row.Add(modifiedProperty.ModifiedPropertiesOldValue);
						row.Add(modifiedProperty.ModifiedPropertiesNewValue);


						rows.Add(row);
					}
				}
				// Only the classic layout receives the row colors, alignments and column colors
				// built above.
				table = OfficeWordAPIUtil.ReportModernizationEnabled ?
				GetFastTableReportModernization(headersAndColWidthList, rows, false, false, false, true) :
				GetFastTable(headersAndColWidthList, rows, false, false, false, true, null, rowColors, null, rowHorizontalAlignments, colIdxAndColor);

				return table;
			}
			catch (Exception)
			{
				// Returns the base table created before the try block, so a failure anywhere in
				// the building produces an empty table.
				return table;
			}
		}

		/// <summary>
		/// Returns a new list without the rows whose display name is exactly "LastDirSyncTime", in
		/// the original order. A null display name throws on the Equals call.
		/// </summary>
		public static List<MicrosoftCloudTargetResourceModifiedPropertyRow> GetDisplayedModifiedPropertiesListWithoutLastDirSyncTime(List<MicrosoftCloudTargetResourceModifiedPropertyRow> origlist)
		{
			var newlist = new List<MicrosoftCloudTargetResourceModifiedPropertyRow>();

			foreach (var row in origlist)
			{
				if (!row.ModifiedPropertiesDisplayName.Equals("LastDirSyncTime"))
				{
					newlist.Add(row);
				}
			}

			return newlist;
		}

		/// <summary>
		/// Keeps the first row for each key from GetModifiedPropertiesListHashKey and drops later
		/// rows with the same key, keeping the original order.
		/// </summary>
		public static List<MicrosoftCloudTargetResourceModifiedPropertyRow> GetDedupedDisplayedModifiedPropertiesList(List<MicrosoftCloudTargetResourceModifiedPropertyRow> origlist)
		{
			var newlist = new List<MicrosoftCloudTargetResourceModifiedPropertyRow>();

			var propertiesSet = new HashSet<string>();
			foreach (var item in origlist)
			{
				// The HashSet makes each membership test constant time on average, so the whole
				// pass stays linear in the list length.
				var keyHash = GetModifiedPropertiesListHashKey(item);
				if (!propertiesSet.Contains(keyHash))
				{
					newlist.Add(item);
					propertiesSet.Add(keyHash);
				}
			}

			return newlist;
		}

		/// <summary>
		/// Keeps the first activity for each key from GetActivityAuditListHashKey, in the original
		/// order; that key builder also receives the principal name dictionary.
		/// </summary>
		public static List<MicrosoftCloudActivityTypeTargetResourceRow> GetDedupedDisplayedActivityList(List<MicrosoftCloudActivityTypeTargetResourceRow> origlist, Dictionary<string, string> directoryAuditIdAndUserPrincipalNamesDict)
		{
			var newlist = new List<MicrosoftCloudActivityTypeTargetResourceRow>();

			var activityAuditLists = new HashSet<string>();
			foreach (var item in origlist)
			{
				var keyHash = GetActivityAuditListHashKey(directoryAuditIdAndUserPrincipalNamesDict, item);
				if (!activityAuditLists.Contains(keyHash))
				{
					newlist.Add(item);
					activityAuditLists.Add(keyHash);
				}
			}

			return newlist;
		}
	}


}
