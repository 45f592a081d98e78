/*
 * Builds two Word tables that compare an older and a newer assessment of one domain: one lists
 * security groups whose status or members changed, and one lists applications whose computer
 * counts changed for a given OS type. Both methods follow the same path. They create a
 * modern-styled table with a header row and add one row per changed item. If no row was added,
 * they add a no-change row and drop the header; otherwise they shade the first column. They then
 * set the text size and hand the table to AddTableMultiOrSingleCountingColumns with the
 * PageChunkManager, which places it in assessmentDoc.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using NetworkAssessment.Reports.Util;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Adds the security-group change table for one domain pair. Each domain is looked up by
        /// its own id in its own AssessmentData. Only groups from the new data are walked, so a
        /// group that exists only in the old data never gets a row of its own.
        /// </summary>
        public static void AddSecurityGroupsTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table tableResults;
            tableResults = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // One width per heading, in the same order as col_heading; the three values sum to 100
            // and must stay in step with the heading count if a column is added or removed.
            int[] colWidths = { 25, 30, 45};
            Paragraph[] col_heading = new Paragraph[3];
            col_heading[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "Group"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S66", "Members"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);

            // The header row is created before any data row, so it becomes the first element of
            // the table content; the no-change branch at the end removes index 0 on that basis.
            ReportModernUtil.CreateHeaderRowReportModernization(col_heading, colWidths, "", tableResults, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            bool secGrpAdded = false;
            List<Group> ourGroups = newData.GetGroupsForDomain(newDomain.id);
            List<Group> oldGroups = oldData.GetGroupsForDomain(oldDomain.id);
            object oldObject = oldGroups;
            object newObject = ourGroups;
            // Both lists are passed to ApplyDifference as object references. The loop below reads
            // DiffStatus on the groups in ourGroups and on their members, so this call has to run
            // before the loop.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);
            for (int i = 0; i < ourGroups.Count; i++)
            {
                Group group = ourGroups[i];
                // Members are split by their current Enabled state into two comma-separated lists,
                // and counted for the per-group statistics line in the second column.
                StringBuilder sbEnabledMember = new StringBuilder();
                StringBuilder sbDisabledMember = new StringBuilder();

                int EnabledUserCount = 0;
                int DisabledUserCount = 0;

                // Only Added and Changed members set a flag. Members that are Deleted or Unchanged
                // are still listed and counted, but they do not cause a row by themselves.
                bool a_user_was_changed = false;
                bool a_user_was_added = false;
                foreach (User user in group.Members)
                {
                    // System users are skipped before anything else, so they set no flag and are
                    // not counted or listed. The member total shown later uses
                    // group.Members.Count, which still includes them, so the total can exceed
                    // Enabled plus Disabled.
                    if (NdHelper.IsSystemUser(user.UserName)) continue;
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        a_user_was_added = true;
                    }
                    else if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        a_user_was_changed = true;
                    }
                    // The enabled state comes from the user record in newData, found by domain id
                    // and display name, not from the member object itself. A member with no such
                    // record goes into neither list nor either count.
                    User newUser = newData.GetUserByDomainAndDisplayName(newDomain.id, user.DisplayName);
                    if (newUser != null) // may be in oldData but not in newData, so ignore it
                    {
                        // The value is lowercased before comparing, so any casing of "disabled"
                        // goes to the disabled list, and any other value, including an empty
                        // string, counts as enabled.
                        if (newUser.Enabled.ToLower() != "disabled")
                        {
                            EnabledUserCount++;
                            if (sbEnabledMember.Length > 0)
                                sbEnabledMember.Append(", ");
                            // Each entry is the display name followed by its diff status in
                            // parentheses, such as a name followed by " (Added)". A ", " separator
                            // is written before every entry except the first.
                            sbEnabledMember.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ")");
                        }
                        else
                        {
                            DisabledUserCount++;
                            if (sbDisabledMember.Length > 0)
                                sbDisabledMember.Append(", ");
                            sbDisabledMember.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ")");
                        }
                    }
                }

				// There are four parallel sets: nested group names, computer names, SIDs and other
				// names. In each, the dictionary maps an item to "Unchanged", "Added" or
				// "Deleted", the bool records whether any item was Added or Deleted, and the
				// string later receives the rendered list.
				string groupDetails = "";
                Dictionary<string, string> GroupNames = new Dictionary<string, string>();
                bool GroupNames_Changed = false;

                string ComputerNames = "";
                Dictionary<string, string> ComputerName = new Dictionary<string, string>();
                bool ComputerNames_Changed = false;

                string withSID_Changed = "";
                Dictionary<string, string> withSID = new Dictionary<string, string>();
                bool SIDs_Changed = false;

				string OtherNames = "";
                Dictionary<string, string> GetOtherNames = new Dictionary<string, string>();
                bool OtherNames_Changed = false;

                // The four sets are only compared when the group itself changed. For an Unchanged
                // group all four dictionaries stay empty, so any row it gets comes from member
                // flags alone and shows only the member lists.
                if (group.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
                {
                    bool account_in_secgroup_same = false;
                    Group account_in_secgroup_oldgroup = null;
                    // The old counterpart is found by an exact, case-sensitive name match. If
                    // several old groups share the name, the loop keeps the last one it meets.
                    foreach (Group tmpgroup in oldGroups)
                    {
                        if (tmpgroup.Name.Equals(group.Name))
                        {
                            account_in_secgroup_same = true;
                            account_in_secgroup_oldgroup = tmpgroup;
                        }
                    }
                    if (account_in_secgroup_same)
                    {
                        // Worked example: new GroupNames {A, B} and old {B, C} give A = Added and
                        // B = Unchanged here, then C = Deleted in the next loop, with
                        // GroupNames_Changed true.
                        foreach (string tmpgroup in group.GroupNames)
                        {
                            if (account_in_secgroup_oldgroup.GroupNames.Contains(tmpgroup))
                            {
                                GroupNames[tmpgroup] = "Unchanged";
                            }
                            if (!account_in_secgroup_oldgroup.GroupNames.Contains(tmpgroup))
                            {
                                GroupNames[tmpgroup] = "Added";
                                GroupNames_Changed = true; // //change in account in group
                            }
                        }

                        // The second pass walks the old collection and records only items missing
                        // from the new group, so no key is written as both Unchanged and Deleted.
                        foreach (string tmpgroup in account_in_secgroup_oldgroup.GroupNames)
                        {
                            if (!group.GroupNames.Contains(tmpgroup))
                            {
                                GroupNames[tmpgroup] = "Deleted";
                                GroupNames_Changed = true; // //change in account in group
                            }
                        }

                        // The same two-pass comparison is applied to computer names, and then
                        // repeated below for SIDs and other names, each with its own dictionary
                        // and flag.
                        foreach (string tmpComputer in group.ComputerNames)
                        {
                            if (account_in_secgroup_oldgroup.ComputerNames.Contains(tmpComputer))
                            {
                                ComputerName[tmpComputer] = "Unchanged";
                            }
                            if (!account_in_secgroup_oldgroup.ComputerNames.Contains(tmpComputer))
                            {
                                ComputerName[tmpComputer] = "Added";
                                ComputerNames_Changed = true; // //change in account in computer
                            }
                        }

                        foreach (string tmpComputer in account_in_secgroup_oldgroup.ComputerNames)
                        {
                            if (!group.ComputerNames.Contains(tmpComputer))
                            {
                                ComputerName[tmpComputer] = "Deleted";
                                ComputerNames_Changed = true; // //change in account in computer
                            }
                        }

                        foreach (string s in group.SIDs)
                        {
                            if (account_in_secgroup_oldgroup.SIDs.Contains(s))
                            {
                                withSID[s] = "Unchanged";
                            }
                            if (!account_in_secgroup_oldgroup.SIDs.Contains(s))
                            {
                                withSID[s] = "Added";
                                SIDs_Changed = true;
                            }
                        }

                        foreach (string s in account_in_secgroup_oldgroup.SIDs)
                        {
                            if (!group.SIDs.Contains(s))
                            {
                                withSID[s] = "Deleted";
                                SIDs_Changed = true;
                            }
                        }

                        foreach (string s in group.OtherNames)
                        {
                            if (account_in_secgroup_oldgroup.OtherNames.Contains(s))
                            {
                                GetOtherNames[s] = "Unchanged";
                            }
                            if (!account_in_secgroup_oldgroup.OtherNames.Contains(s))
                            {
                                GetOtherNames[s] = "Added";
                                OtherNames_Changed = true;
                            }
                        }

                        foreach (string s in account_in_secgroup_oldgroup.OtherNames)
                        {
                            if (!group.OtherNames.Contains(s))
                            {
                                GetOtherNames[s] = "Deleted";
                                OtherNames_Changed = true;
                            }
                        }
                    }

                    else
                    {
                        // No old group has this name, so every item in each of the four
                        // collections is marked Added. Each flag is set only when its collection
                        // is non-empty.
                        foreach (string tmpGroup in group.GroupNames)
                        {
                            GroupNames[tmpGroup] = "Added";
                            GroupNames_Changed = true; // change in account in group
                        }
                        foreach (string tmpComputer in group.ComputerNames)
                        {
                            ComputerName[tmpComputer] = "Added";
                            ComputerNames_Changed = true; // change in account in computer
                        }

                        foreach (string s in group.SIDs)
                        {
                            withSID[s] = "Added";
                            SIDs_Changed = true;
                        }

                        foreach (string s in group.OtherNames)
                        {
                            GetOtherNames[s] = "Added";
                            OtherNames_Changed = true;
                        }
                    }

                    // Each dictionary is rendered as "key (status)" joined by ", ". The running
                    // count stops a separator from being added after the last entry, so {A: Added,
                    // C: Deleted} becomes "A (Added), C (Deleted)".
                    int count = 0;
                    foreach (KeyValuePair<string, string> grp in GroupNames)
                    {
                        count++;
                        groupDetails = groupDetails + grp.Key + " (" + grp.Value + ")";
                        if (count < GroupNames.Count)
                            groupDetails += ", ";
                    }

                    int ComputerCount = 0;
                    foreach (KeyValuePair<string, string> grp in ComputerName)
                    {
                        ComputerNames = ComputerNames + grp.Key + " (" + grp.Value + ")";
                        ComputerCount++;
                        if (ComputerCount < ComputerName.Count)
                            ComputerNames += ", ";
                    }

                    int SIDsCount = 0;
                    foreach (KeyValuePair<string, string> grp in withSID)
                    {
                        withSID_Changed = withSID_Changed + grp.Key + " (" + grp.Value + ")";
                        SIDsCount++;
                        if (SIDsCount < withSID.Count)
                            withSID_Changed += ", ";
                    }

                    int OtherNamesCount = 0;
                    foreach (KeyValuePair<string, string> othr in GetOtherNames)
                    {
                        OtherNames = OtherNames + othr.Key + " (" + othr.Value + ")";
                        OtherNamesCount++;
                        if (OtherNamesCount < GetOtherNames.Count)
                            OtherNames += ", ";
                    }
                }

                // The four dictionaries can only be non-empty when the group's DiffStatus is not
                // Unchanged. A row is therefore written exactly when the group changed or a
                // non-system member was Added or Changed.
                if ((a_user_was_added || a_user_was_changed || group.DiffStatus != Diffable.DiffStatusOptions.Unchanged || GroupNames.Count > 0 || ComputerName.Count > 0 || withSID.Count > 0) || GetOtherNames.Count > 0)
                {
                    Row row = new Row();
                    Cell column1 = new Cell();
                    string str = string.Empty;
                    // The change-status text joins the group's own status with the member flags.
                    // For example, a Changed group with an added member gives "Changed, User
                    // Added" when the default strings are used.
                    if (group.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
                        str = group.DiffStatus.ToString() ?? "";
                    if (a_user_was_added)
                        str = str + ", " + IL8NHelper._getstring(category, "S67", "User Added");
                    if (a_user_was_changed)
                        str = str + ", " + IL8NHelper._getstring(category, "S68", "User Changed");
                    column1.Add(OfficeWordAPIUtil.CreateParagraph(str, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                    Cell column2 = new Cell();
                    column2.Add(OfficeWordAPIUtil.CreateParagraph(group.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    // The second paragraph shows where the group sits, as "(domain/OU/group)".
                    column2.Add(OfficeWordAPIUtil.CreateParagraph("(" + newDomain.Name + "/" + group.Ou + "/" + group.Name + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    if (group.Members.Count > 0)
                    {
                        // For example, 5 members, of which 3 are enabled, 1 is disabled and 1 is a
                        // system user, read "5 Total Users: 3 Enabled, 1 Disabled" with the
                        // default strings.
                        string memberStats =
                            group.Members.Count.ToString() + " " +
                            IL8NHelper._getstring(category, "S69", "Total") + " " +
                            IL8NHelper._getstring(category, "S11", "Users") + ": " +
                            EnabledUserCount.ToString() + " " + IL8NHelper._getstring(category, "S46", "Enabled") + ", " +
                            DisabledUserCount.ToString() + " " + IL8NHelper._getstring(category, "S70", "Disabled");
                        column2.Add(OfficeWordAPIUtil.CreateParagraph(memberStats, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }
                    // A totals line appears only when some item was Added or Deleted. The count
                    // includes Unchanged entries, so A Added, B Unchanged and C Deleted report 3.
                    if (GroupNames.Count > 0 & GroupNames_Changed)
                    {
                        string gr = GroupNames.Count.ToString() + " " + IL8NHelper._getstring(category, "S69", "Total") + " " + IL8NHelper._getstring(category, "S12", "Security Groups");
                        column2.Add(OfficeWordAPIUtil.CreateParagraph(gr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }
                    if (ComputerName.Count > 0 & ComputerNames_Changed)
                    {
                        string gr = ComputerName.Count.ToString() + " " + IL8NHelper._getstring(category, "S176", "Total Computers") + "";
                        column2.Add(OfficeWordAPIUtil.CreateParagraph(gr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }
                    if (withSID.Count > 0 & SIDs_Changed)
                    {
                        string gr = withSID.Count.ToString() + " " + IL8NHelper._getstring(category, "S69", "Total") + " " + IL8NHelper._getstring(category, "S194", "SIDs (Security Identifiers)");
                        column2.Add(OfficeWordAPIUtil.CreateParagraph(gr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }
                    if (GetOtherNames.Count > 0 & OtherNames_Changed)
                    {
                        string gr = GetOtherNames.Count.ToString() + " " + IL8NHelper._getstring(category, "S195", "Total Others");
                        column2.Add(OfficeWordAPIUtil.CreateParagraph(gr, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }

                    Cell column3 = new Cell();
                    // When there is nothing to list, an empty paragraph is still added, because
                    // the Word format requires every table cell to hold at least one paragraph.
                    if (sbDisabledMember.Length == 0 && sbEnabledMember.Length == 0 && GroupNames.Count == 0 && ComputerName.Count == 0 && withSID.Count == 0 && GetOtherNames.Count == 0)
                        column3.Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    else
                    {
                        if (sbEnabledMember.Length > 0)
                        {
                            // The ": " goes at the front of the list, so the bold label run is
                            // followed directly by the plain list, giving a label such as "Enabled
                            // Users" followed by ": " and the names.
                            sbEnabledMember.Insert(0, ": ");
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Enabled") + " " + IL8NHelper._getstring(category, "S11", "Users") + "", true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(sbEnabledMember.ToString(), false, false, false);
                            Paragraph pHeading = new Paragraph();
                            pHeading.Add(run1);
                            pHeading.Add(run5);
                            column3.Add(pHeading);
                        }

                        if (sbDisabledMember.Length > 0)
                        {
                            sbDisabledMember.Insert(0, ": ");
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S70", "Disabled") + " " + IL8NHelper._getstring(category, "S11", "Users") + "", true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(sbDisabledMember.ToString(), false, false, false);
                            Paragraph pDisabled = new Paragraph();
                            pDisabled.Add(run1);
                            pDisabled.Add(run5);
                            column3.Add(pDisabled);
                        }
                        // These four strings are only filled when the group itself changed. Each
                        // is prefixed in place with ": " and shown after a bold label, in the
                        // order security groups, computers, SIDs, others.
                        if (groupDetails.Length > 0)
                        {
                            groupDetails = ": " + groupDetails;
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Security Groups"), true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(groupDetails, false, false, false);
                            Paragraph pGroups = new Paragraph();
                            pGroups.Add(run1);
                            pGroups.Add(run5);
                            column3.Add(pGroups);
                        }
                        if (ComputerNames.Length > 0)
                        {
                            ComputerNames = ": " + ComputerNames;
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S193", "Computers"), true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(ComputerNames, false, false, false);
                            Paragraph pGroups = new Paragraph();
                            pGroups.Add(run1);
                            pGroups.Add(run5);
                            column3.Add(pGroups);
                        }
                        if (withSID_Changed.Length > 0)
                        {
                            withSID_Changed = ": " + withSID_Changed;
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S194", "SIDs (Security Identifiers)"), true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(withSID_Changed, false, false, false);
                            Paragraph pGroups = new Paragraph();
                            pGroups.Add(run1);
                            pGroups.Add(run5);
                            column3.Add(pGroups);
                        }
                        if (OtherNames.Length > 0)
                        {
                            OtherNames = ": " + OtherNames;
                            Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S196", "Others"), true, false, false);
                            Run run5 = OfficeWordAPIUtil.CreateRun(OtherNames, false, false, false);
                            Paragraph pGroups = new Paragraph();
                            pGroups.Add(run1);
                            pGroups.Add(run5);
                            column3.Add(pGroups);
                        }
                    }

                    row.Add(column1);
                    row.Add(column2);
                    row.Add(column3);
                    ReportModernUtil.AddRowToTableReportModernization(tableResults, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    // Any written row switches the table out of the no-change layout below.
                    secGrpAdded = true;
                }
            }

            // With no changed groups, a single no-change row spanning the three columns is added.
            // The header row, which is the first content element, is recoloured and then removed,
            // so only that message remains.
            if (!secGrpAdded)
            {
                AddNoChangeRowSecurityGroups(tableResults, 3);

                OfficeWordAPIUtil.SetRowColor(tableResults, 0, "white", "tablecolor");
                tableResults.Content.RemoveAt(0);
            }
            else
            {
                // Shading skips the header and applies only to the first column, which holds the
                // change status.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(tableResults, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(tableResults);

            // The finished table is passed to the document through the PageChunkManager, so its
            // placement is decided there rather than by appending directly.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, tableResults);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Adds the application change table for one domain pair and one OS type. Rows come from
        /// applications in the new data whose computer count differs from the old data; an
        /// application present only in the old data is never listed.
        /// </summary>
        public static void AddApplicationsTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, string osType, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table tableResults;
            tableResults = NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Five widths, one per heading, in the same order as col_heading; they sum to 100.
            int[] colWidths = { 50, 10, 15, 15, 10 };
            Paragraph[] col_heading = new Paragraph[5];
            col_heading[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S71", "Application Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Version"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[2] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S73", "Computers (Previous)"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[3] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S74", "Computers   (Current)"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
            col_heading[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(col_heading, colWidths, "", tableResults, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            bool appAdded = false;
            // These hold the per-key computer counts and are keyed exactly like the application
            // dictionaries they are built from.
            Dictionary<string, int> newAppDictionary = new Dictionary<string, int>();
            Dictionary<string, int> oldAppDictionary = new Dictionary<string, int>();

            Dictionary<string, Application> old_dicApps = new Dictionary<string, Application>();
            Dictionary<string, Application> new_dicApps = new Dictionary<string, Application>();

            // osType is compared exactly and case-sensitively against three values. Any other
            // value leaves both dictionaries empty, and the table ends up with only the no-change
            // row.
            if (osType.Equals("Windows"))
            {
                old_dicApps = oldData.GetWindowsMajorAppsForDomain(oldDomain.id);
                new_dicApps = newData.GetWindowsMajorAppsForDomain(newDomain.id);
            }
            else if (osType.Equals("Mac OS"))
            {
                old_dicApps = oldData.GetMacOsMajorAppsForDomain(oldDomain.id);
                new_dicApps = newData.GetMacOsMajorAppsForDomain(newDomain.id);
            }
            else if (osType.Equals("Linux OS"))
            {
                old_dicApps = oldData.GetLinuxOsMajorAppsForDomain(oldDomain.id);
                new_dicApps = newData.GetLinuxOsMajorAppsForDomain(newDomain.id);
            }

            // Dictionary keys are unique, so each key is seeded with 0 once and ends up holding
            // that application's count from the new data.
            foreach (string key in new_dicApps.Keys)
            {
                Application a = new_dicApps[key];
                if (!newAppDictionary.ContainsKey(key))
                {
                    newAppDictionary.Add(key, 0);
                }
                newAppDictionary[key] += a.count;
            }

            foreach (string key in old_dicApps.Keys)
            {
                Application a = old_dicApps[key];
                if (!oldAppDictionary.ContainsKey(key))
                {
                    oldAppDictionary.Add(key, 0);
                }
                oldAppDictionary[key] += a.count;
            } 

            // Rows follow the keys sorted with the default string comparer, which is
            // culture-sensitive. Only keys from the new data are used.
            List<string> sortedAppKeyList = new List<string>();
            foreach (string key in newAppDictionary.Keys)
            {
                sortedAppKeyList.Add(key);
            }
            sortedAppKeyList.Sort();

            int index = 0;
            foreach (string key in sortedAppKeyList)
            {
                index++;

                // The name and version shown come from the new entry; the key itself is never
                // displayed.
                string appName = new_dicApps[key].Name;
                string appVersion = new_dicApps[key].Version;
                int appNewCount = newAppDictionary[key];
                // An application that is missing from the old data counts as 0 previous computers.
                // For example, an application installed on 12 computers now and absent before
                // reports 0, 12 and +12.
                int appOldCount = 0;
                if (oldAppDictionary.ContainsKey(key))
                {
                    appOldCount = oldAppDictionary[key];
                }

                // Only applications whose count differs produce a row. For example, new 12 and old
                // 9 give +3 in green, while new 7 and old 10 give -3 in red.
                if (appNewCount != appOldCount)
                {
                    #region add row

                    int countDifference = 0;
                    try
                    {
                        countDifference = Convert.ToInt32(appNewCount) - Convert.ToInt32(appOldCount);
                    }
                    catch (Exception e)
                    {
                        string s = e.Message;
                    }
                    Row row = new Row();
                    Cell colAppName = new Cell();
                    Cell colAppVersion = new Cell();
                    Cell colApp1 = new Cell();
                    Cell colApp2 = new Cell();
                    Cell colAppD = new Cell();

                    colAppName.Add(OfficeWordAPIUtil.CreateParagraph(appName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    colAppVersion.Add(OfficeWordAPIUtil.CreateParagraph(appVersion, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    colApp1.Add(OfficeWordAPIUtil.CreateParagraph(appOldCount.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    colApp2.Add(OfficeWordAPIUtil.CreateParagraph(appNewCount.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    // A positive difference is prefixed with "+" and coloured green, a negative
                    // one keeps its minus sign and is coloured red, and zero uses the normal table
                    // text colour.
                    if (countDifference == 0)
                    {
                        colAppD.Add(OfficeWordAPIUtil.CreateParagraph(countDifference.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        OfficeWordAPIUtil.SetCellTextColor(colAppD, "tabletext");
                    }
                    else if (countDifference > 0)
                    {
                        colAppD.Add(OfficeWordAPIUtil.CreateParagraph("+" + countDifference.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        OfficeWordAPIUtil.SetCellTextColor(colAppD, "green");
                    }
                    else
                    {
                        colAppD.Add(OfficeWordAPIUtil.CreateParagraph(countDifference.ToString() ?? "", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        OfficeWordAPIUtil.SetCellTextColor(colAppD, "red");
                    }

                    row.Add(colAppName);
                    row.Add(colAppVersion);
                    row.Add(colApp1);
                    row.Add(colApp2);
                    row.Add(colAppD);
                    ReportModernUtil.AddRowToTableReportModernization(tableResults, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    #endregion
                    appAdded = true;
                }
            }
                        
            // Same fallback as the security-group table: a no-change row spanning all five columns
            // replaces the content, and the header row at index 0 is recoloured and removed.
            if (!appAdded)
            {
                AddNoChangeRow(tableResults, 5);

                OfficeWordAPIUtil.SetRowColor(tableResults, 0, "white", "tablecolor");
                tableResults.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(tableResults, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(tableResults);

            // As with the group table, the PageChunkManager decides how the finished table is
            // placed in the document.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, tableResults);
            Profiler.Trace("End");
        }

    }
}
