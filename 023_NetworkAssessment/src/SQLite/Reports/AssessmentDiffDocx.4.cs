/*
 * Builds four Word tables that compare a previous network assessment with a current one: security
 * groups, installed Windows applications, web servers and servers outside any domain. Each method
 * creates a bordered table with a repeating, colored header row. It then pulls matching data from
 * both assessments and, for the group and server tables, passes the two collections through
 * NetworkAssessmentDiffer.ApplyDifference. Only added, deleted or changed entries become rows.
 * When no row is added, a single no-change row is written instead. Otherwise column 0 is
 * highlighted yellow before the table is appended to the document body.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
	    /// <summary>
	    /// Lists the domain's security groups that changed, or that gained added or changed
	    /// members, with member names split into enabled and disabled paragraphs.
	    /// </summary>
	    public static void AddSecurityGroupsTable(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
	    {
		    var securityTable = new Table(StandardBorderStyle.Single);

			
			// Relative widths of the status, group and member columns, summing to 100 and passed
			// to every row built with AddRowToTable.
			var sgWidths = new int[] { 25, 30, 45 };
		    Row headerRow = OfficeApiUtil.AddRowToTable(securityTable, new[] {IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S65", "Group"), IL8NHelper._getstring(category, "S66", "Members")}, HorizontalAlignmentType.Left, _defaultFontName, 20,
			    false, false, sgWidths);

			// Cell margins are set before any body row is added, and AddTableHeadingRowRepeat
			// marks the header to repeat when the table spans pages.
			securityTable.CellLeftMargin = new Width(TableWidthUnit.Nil, (float)50);
			securityTable.CellRightMargin = new Width(TableWidthUnit.Nil, (float)50);
			AddTableHeadingRowRepeat(headerRow);
			OfficeApiUtil.SetRowColor(securityTable, 0, _colorHeaderRowColor);
		    bool changesFound = false;
			// Groups are fetched per domain id, so newDomain must come from newData and oldDomain
			// from oldData.
			var newSecurityGroups = newData.GetGroupsForDomain(newDomain.id);
			var previousSecurityGroups = oldData.GetGroupsForDomain(oldDomain.id);

		    object previousSecurityGroupsObj = previousSecurityGroups;
		    object newSecurityGroupsObj = newSecurityGroups;

		    // The loop below reads DiffStatus on the new groups and their members as it stands
		    // after this call, which takes both lists boxed as object by reference.
		    NetworkAssessmentDiffer.ApplyDifference(ref previousSecurityGroupsObj, ref newSecurityGroupsObj);

		    // Only the new groups are walked, so a group present only in the old assessment gets
		    // no row here.
		    for (int i = 0; i < newSecurityGroups.Count; i++)
			{
				var group = newSecurityGroups[i];

				var sbEnabled = new StringBuilder();
				var sbDisabled = new StringBuilder();

				int enabled = 0;
				int disabled = 0;
				bool groupHasChanged = false;
				bool groupHasNewUser = false;
				// For each member, this records whether any member is Added or Changed and sorts
				// its name into the enabled or disabled list. Each entry is written as "Name
				// (Status) ", with ", " between entries.
				foreach (var user in group.Members)
			    {
				    if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
				    {
					    groupHasNewUser = true;

				    }
				    if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
				    {
					    groupHasChanged = true;

				    }
					// The enabled flag is looked up from the current assessment's user record for
					// the member's display name.
					var member = newData.GetUserByDomainAndDisplayName(newDomain.id, user.DisplayName);
				    // A member with no matching user record counts as enabled, and the test is
				    // case-insensitive. For example, members A (Added, "Enabled") and B
				    // (Unchanged, "Disabled") give enabled=1 and disabled=1, and the row is
				    // emitted because A was added.
				    if (member == null || member.Enabled.ToLower() != "disabled")
				    {
					    enabled = enabled + 1;
					    if (sbEnabled.Length > 0)
						    sbEnabled.Append(", ");
					    sbEnabled.Append(user.DisplayName + " (" + user.DiffStatus + ") ");
						
				    }
				    else
				    {
					    disabled = disabled + 1;
					    if (sbDisabled.Length > 0)
						    sbDisabled.Append(", ");
					    sbDisabled.Append(user.DisplayName + " (" + user.DiffStatus + ") ");
				    }
					
			    }

			    // A row is written for a group whose own status changed, or for an unchanged group
			    // with an added or changed member.
			    if ( groupHasNewUser || groupHasChanged || group.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
			    {
				    Row row = new Row();
				    Cell statusCell = new Cell();
				    string statusChange = string.Empty;
				    // The status text is built by appending localized suffixes. For example, an
				    // Added group with a new member produces "Added, User Added".
				    if (group.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
				    {
						statusChange = group.DiffStatus + "";

					}
				    if (groupHasNewUser)
				    {
					    statusChange = statusChange + ", " + IL8NHelper._getstring(category, "S67", "User Added");
				    }
				    if (groupHasChanged)
				    {
					    statusChange = statusChange + ", " + IL8NHelper._getstring(category, "S68", "User Changed");
				    }
				    statusCell.Add(OfficeApiUtil.CreateParagraph(statusChange, HorizontalAlignmentType.Left, _defaultFontName, 20, false,
					    false));
				    Cell groupCell = new Cell();
				    groupCell.Add(OfficeApiUtil.CreateParagraph(group.Name, HorizontalAlignmentType.Left, _defaultFontName, 20, false,
					    false));
				    // The second paragraph shows the group's path as domain/OU/group name.
				    groupCell.Add(OfficeApiUtil.CreateParagraph("(" + newDomain.Name+"/"+group.Ou +"/"+group.Name + ")", HorizontalAlignmentType.Left, _defaultFontName, 20, false,
					    false));
				    // The total line is skipped for empty groups. For example, three members with
				    // one disabled read "3 Total: 2 Enabled, 1 Disabled".
				    if (group.Members.Count > 0)
				    {
					    string totalLine = group.Members.Count + " " + IL8NHelper._getstring(category, "S69", "Total") + ": " + enabled + " " + IL8NHelper._getstring(category, "S46", "Enabled") + ", " + disabled + " " +IL8NHelper._getstring(category, "S70","Disabled");
					    groupCell.Add(OfficeApiUtil.CreateParagraph(totalLine, HorizontalAlignmentType.Left, _defaultFontName, 20, false,
						    false));
				    }
				    
				    Cell userMemberCell = new Cell();
				    // An empty paragraph keeps the member cell valid when there are no members.
				    if (sbDisabled.Length == 0 && sbEnabled.Length == 0)
				    {
					    userMemberCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 20, false,
						    false));
				    }
				    else
				    {
						// The ": " is inserted in front of the names so the bold label run and the
						// plain name run read as "Enabled: A (Added) ".
						if (sbEnabled.Length > 0)
					    {
							sbEnabled.Insert(0, ": ");
						    var enabledRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category,"S46","Enabled"), _defaultFontName, 20, true,
							    false);
						    var enabledUsers = OfficeApiUtil.CreateRun(sbEnabled.ToString(), _defaultFontName, 20, false,
							    false);
						    var enabledPara = new Paragraph();
					
						    enabledPara.Add(enabledRun);
						    enabledPara.Add(enabledUsers);
						    userMemberCell.Add(enabledPara);
					    }

					    if (sbDisabled.Length > 0)
					    {
							sbDisabled.Insert(0, ": ");
						    var disabledRun = OfficeApiUtil.CreateRun(IL8NHelper._getstring(category,"S70","Disabled"), _defaultFontName, 20,true, false);
							var disabledUsers = OfficeApiUtil.CreateRun(sbDisabled.ToString(), _defaultFontName, 20, false,
							    false);
						    var disabledPara = new Paragraph();
						    disabledPara.Add(disabledRun);
						    disabledPara.Add(disabledUsers);
					
						    userMemberCell.Add(disabledPara);
					    }
					
				    }
				    
				    row.Add(statusCell);
				    row.Add(groupCell);
				    row.Add(userMemberCell);

				    securityTable.Add(row);
				    changesFound = true;
				}
			}

		    // AddNoChangeRow receives the table's column count, 3 here.
		    if (!changesFound)
		    {
			    AddNoChangeRow(securityTable, 3);
		    }
		    else
		    {
			    // Coloring column 0 also covers the header cell, so the header row color is
			    // applied again afterwards.
			    OfficeApiUtil.SetColumnColor(securityTable, 0, System.Drawing.Color.Yellow);
			    OfficeApiUtil.SetRowColor(securityTable, 0, _colorHeaderRowColor);
		    }
		    assessmentDoc.Body.Add(securityTable);

		}

	    /// <summary>
	    /// Compares per-application install counts between the two assessments and lists every
	    /// application/version whose count differs.
	    /// </summary>
	    public static void AddApplicationsTable(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
	    {
		    var applicationTable = new Table(StandardBorderStyle.Single);

		    var appWidths = new int[] { 50,20, 10, 10, 10};
		    Row headerRow = OfficeApiUtil.AddRowToTable(applicationTable, new[]
		    {
			    IL8NHelper._getstring(category, "S71", "Application Name"), IL8NHelper._getstring(category, "S72", "Version"),
			    "# " + IL8NHelper._getstring(category, "S73", "Computers (Previous)"), "# " + IL8NHelper._getstring(category,"S74","Computers   (Current)"),
			    IL8NHelper._getstring(category, "S75", "Change")
				
		    },
		    HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, appWidths);

		    applicationTable.CellLeftMargin = new Width(TableWidthUnit.Nil, (float)50);
		    applicationTable.CellRightMargin = new Width(TableWidthUnit.Nil, (float)50);
		    AddTableHeadingRowRepeat(headerRow);
		    OfficeApiUtil.SetRowColor(applicationTable, 0, _colorHeaderRowColor);
			applicationTable.Width = new Width(TableWidthUnit.Percent, (float)100);


		    var changesFound = false;
		    // Both maps are keyed by the app dictionary keys and hold summed counts, so a key seen
		    // more than once accumulates.
		    var oldApps = new Dictionary<string, int>();
		    var newApps = new Dictionary<string, int>();
		    var previousApps = oldData.GetWindowsMajorAppsForDomain(oldDomain.id);
		    var nowApps = newData.GetWindowsMajorAppsForDomain(newDomain.id);

		    // Each pass creates the entry at 0 on first sight, then adds the application's count.
		    foreach (var key in nowApps.Keys)
		    {
				var application = nowApps[key];
			    if (!newApps.ContainsKey(key))
			    {
					newApps.Add(key, 0);
			    }
			    newApps[key] = newApps[key] + application.count;
		    }

			// The old counts are built the same way, but only for the lookup below.
			foreach (var key in previousApps.Keys)
			{
				var application = previousApps[key];
				if (!oldApps.ContainsKey(key))
				{
					oldApps.Add(key, 0);
				}
				oldApps[key] = oldApps[key] + application.count;
			}
		    
			//Diffs
		    var keys = new List<string>();
		    // Only keys present in the current assessment are reported, so an application that is
		    // absent now gets no row.
		    foreach (var key in newApps.Keys)
		    {
				keys.Add(key);
		    }

		    // Sorting the keys gives rows in alphabetical order of the "name-version" key.
		    keys.Sort();
		    int appCount = 0;
		    foreach (var key in keys)
		    {
			    appCount++;
			    // The key is split on '-'. Piece 0 is shown as the application name and piece 1 as
			    // the version.
			    var tmp = key.Split('-');
			    var appName = tmp[0];
			    var version = tmp[1];
			    // A key missing from the old map counts as 0 previous installs.
			    var newCount = newApps[key];
				var oldCount = 0;
				if (oldApps.ContainsKey(key))
				{
					oldCount = oldApps[key];
				}

				// Equal counts produce no row. For example, old 3 and new 5 give a row "3, 5, 2",
				// and an application new to this scan with 4 installs gives "0, 4, 4".
				if (newCount != oldCount)
				{
					int change = 0;
					try
					{
						change = Convert.ToInt32(newCount) - Convert.ToInt32(oldCount);
					}
					catch (Exception)
					{

					}
				    OfficeApiUtil.AddRowToTable(applicationTable, new[]
				    {
					    appName, version, oldCount + "", newCount+"", change + ""
				    },
					    new HorizontalAlignmentType[] {  HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName,
					    20, false, false, appWidths);
					changesFound = true;
				}
			}
		   

		    // AddNoChangeRow receives 5, the table's column count.
		    if (!changesFound)
		    {
			    AddNoChangeRow(applicationTable, 5);
		    }
		    else
		    {
			    OfficeApiUtil.SetColumnColor(applicationTable, 0, System.Drawing.Color.Yellow);
			    OfficeApiUtil.SetRowColor(applicationTable, 0, _colorHeaderRowColor);
		    }
		    assessmentDoc.Body.Add(applicationTable);
	    }

		/// <summary>
		/// The parameter order here is newDomain, newData, oldDomain, oldData, which differs from
		/// the other methods. The method reports deleted, added and changed hosts listening on port
		/// 80, 8080 or 443 for one domain.
		/// </summary>
		public static void AddWebServersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
	    {
		    var currentWebAppsTable = new Table(StandardBorderStyle.Single);

			var caWidths = new int[] { 25, 25, 25, 25 };
		    Row headerRow = OfficeApiUtil.AddRowToTable(currentWebAppsTable, new[] {IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S76", "Listening Port"), IL8NHelper._getstring(category, "S77", "Server Type") }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, caWidths);
		    currentWebAppsTable.CellLeftMargin = new Width(TableWidthUnit.Nil, (float)50);
		    currentWebAppsTable.CellRightMargin = new Width(TableWidthUnit.Nil, (float)50);
		    AddTableHeadingRowRepeat(headerRow);
		    OfficeApiUtil.SetRowColor(currentWebAppsTable, 0, _colorHeaderRowColor);
			currentWebAppsTable.Width = new Width(TableWidthUnit.Percent, (float)100);

		    bool changesFound = false;
		    // Both maps group scan records by domain name. A domain missing from either map leaves
		    // that list empty.
		    var allListeningPortsByDomainName = newData.GetAllListeningPorts();
		    var allOldListeningPortsByDomainName = oldData.GetAllListeningPorts();

		    // allPreviousListeningPorts is filled from newData for the new domain, and
		    // allNowListeningPorts from oldData for the old domain. The three passes below rely on
		    // that assignment.
		    var allPreviousListeningPorts = new List<SqlScanRecord>();
		    if (allListeningPortsByDomainName.ContainsKey(newDomain.name))
		    {
			    var tmp = allListeningPortsByDomainName[newDomain.name];
				allPreviousListeningPorts.AddRange(tmp);
		    }
		    var allNowListeningPorts = new List<SqlScanRecord>();
			if (allOldListeningPortsByDomainName.ContainsKey(oldDomain.name))
		    {
			    var tmp = allOldListeningPortsByDomainName[oldDomain.name];
				allNowListeningPorts.AddRange(tmp);
		    }

		    // prev and now are boxed views of those two lists for the by-reference diff call.
		    object prev = allNowListeningPorts;
		    object now = allPreviousListeningPorts;
			NetworkAssessmentDiffer.ApplyDifference(ref prev, ref now);

			// The first pass reports Deleted records from the old domain's list, naming hosts
			// through the old assessment and falling back to the IP.
			for (var i = 0; i < allNowListeningPorts.Count; i++)
		    {
				var webServer = allNowListeningPorts[i];
			    if (webServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
			    {
				    var ipv4 = webServer.Ip;
				    var name = oldData.GetComputersNameByIp(ipv4);
				    if (name == null)
				    {
					    name = ipv4;
				    }
				    bool foundPort = false;

				    // A record is skipped unless one of its ports is exactly "80", "8080" or "443"
				    // as a string.
				    List<String> ports = webServer.listeningPorts;
				    foreach (var port in ports)
				    {
					    if (port == "80" || port == "8080" || port == "443")
					    {
						    foundPort = true;
						    break;
					    }
				    }

				    if (!foundPort)
				    {
					    continue;
				    }
				    var status = string.Empty;

				    status = webServer.GetWebPortListeningStatus();
				    OfficeApiUtil.AddRowToTable(currentWebAppsTable, new[] { IL8NHelper._getstring(category, "S47", "Deleted"), name, status, webServer.webServerType }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    changesFound = true;
			    }
			}

		    // The second pass reports Added records from the new domain's list, with names
		    // resolved from the new assessment.
		    for (var i = 0; i < allPreviousListeningPorts.Count; i++)
		    {
				var webServer = allPreviousListeningPorts[i];
			    if (webServer.DiffStatus == Diffable.DiffStatusOptions.Added)
			    {
				    var ipv4 = webServer.Ip;
				    var name = newData.GetComputersNameByIp(ipv4);
				    if (name == null)
				    {
					    name = ipv4;
				    }
				    bool foundPort = false;

				    List<String> ports = webServer.listeningPorts;
				    foreach (var port in ports)
				    {
					    if (port == "80" || port == "8080" || port == "443")
					    {
						    foundPort = true;
						    break;
					    }
				    }

				    if (!foundPort)
				    {
					    continue;
				    }
				    var status = string.Empty;

				    status = webServer.GetWebPortListeningStatus();
				    OfficeApiUtil.AddRowToTable(currentWebAppsTable, new[] { IL8NHelper._getstring(category, "S48", "Added"), name, status, webServer.webServerType }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    changesFound = true;
			    }
				
		    }
		    // The third pass writes a Changed-New row followed by a Changed-Old row for each
		    // changed record.
		    for (var i = 0; i < allPreviousListeningPorts.Count; i++)
		    {
			    var webServer = allPreviousListeningPorts[i];
			    if (webServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
			    {
				    // IndexOf locates the old record that compares equal to the current one. Its
				    // result is used directly as an index.
				    var oldWebServer = allNowListeningPorts[allNowListeningPorts.IndexOf(webServer)];
				    var ipv4 = webServer.Ip;
				    var name = newData.GetComputersNameByIp(ipv4);
				    if (name == null)
				    {
					    name = ipv4;
				    }
				    bool foundPort = false;

				    List<String> ports = webServer.listeningPorts;
				    foreach (var port in ports)
				    {
					    if (port == "80" || port == "8080" || port == "443")
					    {
						    foundPort = true;
						    break;
					    }
				    }

				    if (!foundPort)
				    {
					    continue;
				    }
				    var status = string.Empty;

				    status = webServer.GetWebPortListeningStatus();

				    var oldIpv4 = oldWebServer.Ip;
				    var oldName = oldData.GetComputersNameByIp(oldIpv4);
				    if (oldName == null)
				    {
					    oldName = oldIpv4;
				    }
				    bool oldFoundPort = false;

				    List<String> oldPorts = oldWebServer.listeningPorts;
				    foreach (var port in oldPorts)
				    {
					    if (port == "80" || port == "8080" || port == "443")
					    {
						    oldFoundPort = true;
						    break;
					    }
				    }

				    // Both the new and the old record must listen on a web port. Otherwise the
				    // pair is skipped, and neither row is written.
				    if (!oldFoundPort)
				    {
					    continue;
				    }
				    var oldStatus = oldWebServer.GetWebPortListeningStatus();
					OfficeApiUtil.AddRowToTable(currentWebAppsTable, new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), name, status, webServer.webServerType }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    OfficeApiUtil.AddRowToTable(currentWebAppsTable, new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldName, oldStatus, oldWebServer.webServerType },new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    changesFound = true;
			    }

			}

		    // AddNoChangeRow receives 5 although this table has four columns.
		    if (!changesFound)
		    {
			    AddNoChangeRow(currentWebAppsTable, 5);
		    }
		    else
		    {
			    OfficeApiUtil.SetColumnColor(currentWebAppsTable, 0, System.Drawing.Color.Yellow);
			    OfficeApiUtil.SetRowColor(currentWebAppsTable, 0, _colorHeaderRowColor);
		    }

		    assessmentDoc.Body.Add(currentWebAppsTable);
		}


	    /// <summary>
	    /// Compares the hosts stored under the "No Domain" key in both assessments and reports
	    /// deleted, added and changed hosts with all listening ports, not only web ports.
	    /// </summary>
	    public static void AddNonActiveDirectoryServersTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
        {
		    var currentNonAdServer = new Table(StandardBorderStyle.Single);

			var caWidths = new int[] { 25, 25, 25, 25 };
		    Row headerRow = OfficeApiUtil.AddRowToTable(currentNonAdServer, new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S76", "Listening Port"), IL8NHelper._getstring(category, "S77", "Server Type") }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, caWidths);

		    currentNonAdServer.CellLeftMargin = new Width(TableWidthUnit.Nil, (float)50);
		    currentNonAdServer.CellRightMargin = new Width(TableWidthUnit.Nil, (float)50);
			AddTableHeadingRowRepeat(headerRow);

			OfficeApiUtil.SetRowColor(currentNonAdServer, 0, _colorHeaderRowColor);
			currentNonAdServer.Width = new Width(TableWidthUnit.Percent, (float)100);

            var changesFound = false;

			Dictionary<string, List<SqlScanRecord>> allPreviousListeningPorts = oldNetworkAssessment.GetAllListeningPorts();
			Dictionary<string, List<SqlScanRecord>> allCurrentListeningPorts = networkAssessment.GetAllListeningPorts();

            
			var previousComputers = new List<SqlScanRecord>();
			var currentComputers = new List<SqlScanRecord>();
			// A missing "No Domain" key leaves the empty list in place, so a first scan without
			// such hosts shows only additions.
			if (allPreviousListeningPorts.ContainsKey("No Domain"))
			{
				previousComputers = allPreviousListeningPorts["No Domain"];
			}
			if (allCurrentListeningPorts.ContainsKey("No Domain"))
			{
				currentComputers = allCurrentListeningPorts["No Domain"];
			}

			object previousComputersObj = previousComputers;
		    object currentComputersObj = currentComputers;

		    // All three passes below scan currentComputers and use the DiffStatus values set there
		    // after this call.
		    NetworkAssessmentDiffer.ApplyDifference(ref previousComputersObj, ref currentComputersObj);


		    // Deleted, Added and Changed entries are written in that order, so rows are grouped by
		    // status. Names are resolved through the current assessment, falling back to the IP.
		    for (var i = 0; i < currentComputers.Count; i++)
		    {
				var webServer = currentComputers[i];
				if (webServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
				{
					var ipv4 = webServer.Ip;
					var name = networkAssessment.GetComputersNameByIp(ipv4);
					if (name == null)
					{
						name = ipv4;
					}
					OfficeApiUtil.AddRowToTable(currentNonAdServer, new[] { IL8NHelper._getstring(category, "S47", "Deleted"), name, webServer.GetPortListeningStatus(), webServer.webServerType }, new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
					changesFound = true;
				}
		    }


		    for (var i = 0; i < currentComputers.Count; i++)
		    {
			    var webServer = currentComputers[i];
			    if (webServer.DiffStatus == Diffable.DiffStatusOptions.Added)
			    {
				    var ipv4 = webServer.Ip;
				    var name = networkAssessment.GetComputersNameByIp(ipv4);
				    if (name == null)
				    {
					    name = ipv4;
				    }
					OfficeApiUtil.AddRowToTable(currentNonAdServer, new[] { IL8NHelper._getstring(category, "S48", "Added"), name, webServer.GetPortListeningStatus(), webServer.webServerType },
						new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    changesFound = true;
			    }
		    }
		    for (var i = 0; i < currentComputers.Count; i++)
		    {
			    var webServer = currentComputers[i];
			    if (webServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
			    {
				    // IndexOf finds the previous record that compares equal to the current one,
				    // which supplies the Changed-Old row.
				    var oldWebServer = previousComputers[previousComputers.IndexOf(webServer)];
				    var ipv4 = webServer.Ip;
				    var name = networkAssessment.GetComputersNameByIp(ipv4);
				    if (name == null)
				    {
					    name = ipv4;
				    }
				    OfficeApiUtil.AddRowToTable(currentNonAdServer, new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), name, webServer.GetPortListeningStatus(), webServer.webServerType },
					    new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    changesFound = true;
				    // The Changed-Old row is written only when a previous record was found. Its
				    // name comes from the old assessment.
				    if (oldWebServer != null)
				    {
						var oldIpv4 = oldWebServer.Ip;
						var oldName = oldNetworkAssessment.GetComputersNameByIp(oldIpv4);
						if (oldName == null)
						{
							oldName = oldIpv4;
						}
						OfficeApiUtil.AddRowToTable(currentNonAdServer, new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldName, oldWebServer.GetPortListeningStatus(), oldWebServer.webServerType },
							new[] { HorizontalAlignmentType.Center, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left }, _defaultFontName, 22, false, false, caWidths);
				    }
				    
			    }

		    }

		    // AddNoChangeRow receives 4, matching the four header columns.
		    if (!changesFound)
            {
                AddNoChangeRow(currentNonAdServer, 4);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(currentNonAdServer, 0, System.Drawing.Color.Yellow);
				OfficeApiUtil.SetRowColor(currentNonAdServer, 0, _colorHeaderRowColor);
                
            }
            assessmentDoc.Body.Add(currentNonAdServer);
        }
    }
}
