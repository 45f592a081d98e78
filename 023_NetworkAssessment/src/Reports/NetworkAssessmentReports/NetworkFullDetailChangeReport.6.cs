/*
 * Builds two comparison tables for a Word report, one for security groups and one for installed
 * applications, each comparing a new assessment's domain data against an older one. Both methods
 * follow the same flow: create a basic table and a localized header row, add one row per item that
 * differs, then either add a "no change" row or shade the first column, size the text, and pass
 * the table to the PageChunkManager-aware placement helper. The groups table depends on
 * NetworkAssessmentDiffer.ApplyDifference setting DiffStatus on groups and members before any row
 * is built, and it computes its own added/deleted lists for nested groups, computers, SIDs and
 * other names. The applications table compares per-application install counts between the two
 * assessments for the chosen operating system.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// This class will create the full change report of an environment between 2 assessments.
    /// </summary>
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// Appends a three-column table (change status, group, members) listing each group from the
        /// new assessment that changed or has added or changed members, then places it in
        /// assessmentDoc through pcm. newDomain and oldDomain supply the domain ids used to read
        /// groups and users from newData and oldData.
        /// </summary>
        public static void AddSecurityGroupsTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

            // One width per header paragraph below; the three values sum to 100 and must stay in
            // step with the number of cells each data row gets.
            int[] columnWidths = { 25, 30, 45 };
            Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[]{
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "Group"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S66", "Members"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false)
            };

            // The header row must exist before data rows are added, because the no-change path
            // further down works on the first entry of table.Content.
            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, columnWidths, "", table);

            // Set once any data row is written; it decides between the no-change row and the
            // column shading at the end.
            bool hasChanges = false;
            List<Group> newGroups = newData.GetGroupsForDomain(newDomain.id);
            List<Group> oldGroups = oldData.GetGroupsForDomain(oldDomain.id);

            // ApplyDifference takes its lists by ref as object, so they are passed through these
            // locals; the loop reads newGroups and oldGroups directly and relies on the DiffStatus
            // marks set on the existing items.
            object oldGroupsObj = oldGroups;
            object newGroupsObj = newGroups;
            NetworkAssessmentDiffer.ApplyDifference(ref oldGroupsObj, ref newGroupsObj);

            // Only groups from the new assessment are visited, so a group present only in
            // oldGroups gets no row of its own.
            for (int i = 0; i < newGroups.Count; i++)
            {
                Group newGroup = newGroups[i];
                // Enabled and disabled members are gathered separately so the third cell can show
                // them under two labels.
                System.Text.StringBuilder sbEnabledUsers = new System.Text.StringBuilder();
                System.Text.StringBuilder sbDisabledUsers = new System.Text.StringBuilder();

                int userTotal = 0;
                int disabledUserTotal = 0;
                bool hasUserChanges = false;
                bool hasUserAdded = false;
                foreach (User user in newGroup.Members)
                {
                    // System accounts are skipped before any flag or count, so they never mark a
                    // group as changed and never appear in the member lists.
                    if (NdHelper.IsSystemUser(user.UserName, ""))
                        continue;

                    // These flags feed both the row condition and the status text; a member marked
                    // Deleted sets neither.
                    if (user.DiffStatus == Diffable.DiffStatusOptions.Added)
                        hasUserAdded = true;
                    else if (user.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        hasUserChanges = true;

                    // The member's enabled state is read from the new assessment by domain and
                    // display name; if no user is found the member is neither counted nor listed,
                    // though its Added or Changed flag has already been set above.
                    User newUser = newData.GetUserByDomainAndDisplayName(newDomain.id, user.DisplayName);
                    if (newUser != null)
                    {
                        // The comparison ignores case, and any Enabled value other than "disabled"
                        // counts the member as enabled.
                        if (newUser.Enabled.ToLower() != "disabled")
                        {
                            userTotal++;
                            // The separator goes before every entry except the first, giving for
                            // example "Ann (Added), Bob (Unchanged)".
                            if (sbEnabledUsers.Length > 0)
                            {
                                sbEnabledUsers.Append(", ");
                            }
                            // Each entry carries the member's DiffStatus name in parentheses,
                            // whatever that status is.
                            sbEnabledUsers.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ")");
                        }
                        else
                        {
                            disabledUserTotal++;
                            if (sbDisabledUsers.Length > 0)
                            {
                                sbDisabledUsers.Append(", ");
                            }
                            sbDisabledUsers.Append(user.DisplayName + " (" + user.DiffStatus.ToString() + ")");
                        }
                    }
                }

                //Group Names
                string newNestGroups;
                // Each map goes from an item name to "Unchanged", "Added" or "Deleted"; being a
                // Dictionary, a name appears once, and its entries are later listed in enumeration
                // order, not sorted.
                Dictionary<string, string> newNestGroupDiffMap = new Dictionary<string, string>();
                // The has...Change flags are true only when some entry is Added or Deleted; a map
                // can be non-empty while its flag stays false.
                bool hasNestedGroupChange;

                // Computer Names
                string newComputerList;
                Dictionary<string, string> compDiffMap = new Dictionary<string, string>();
                bool hasComputerChange;

                //SIDs
                string sids;
                Dictionary<string, string> sidDiffMap = new Dictionary<string, string>();
                bool hasSIDChange;

                //Other
                string other;
                Dictionary<string, string> otherDiffMap = new Dictionary<string, string>();
                bool hasOtherChange;

                // All four joined strings and flags are reset for every group so that nothing
                // carries over from the previous one.
                newNestGroups = "";
                hasNestedGroupChange = false;

                newComputerList = "";
                hasComputerChange = false;

                sids = "";
                hasSIDChange = false;

                other = "";
                hasOtherChange = false;

                // The membership comparison runs only for groups that ApplyDifference did not mark
                // Unchanged; for an Unchanged group the four maps stay empty and a row appears
                // only through added or changed members.
                if (newGroup.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
                {
                    bool hasOldGroup = false;
                    Group oldGroup = null;

                    // The old group is found by an exact, case-sensitive name match; there is no
                    // break, so if several old groups share the name the last one is used.
                    foreach (var postNestGroup in oldGroups)
                    {
                        if (postNestGroup.Name.Equals(newGroup.Name))
                        {
                            hasOldGroup = true;
                            oldGroup = postNestGroup;
                        }
                    }
                    if (hasOldGroup)
                    {

                        // Names present in both lists are Unchanged and names only in the new list
                        // are Added; the loop below then adds names found only in the old list as
                        // Deleted.
                        foreach (var str in newGroup.GroupNames)
                        {
                            if (oldGroup.GroupNames.Contains(str))
                            {
                                newNestGroupDiffMap[str] = "Unchanged";
                            }
                            else
                            {
                                newNestGroupDiffMap[str] = "Added";
                                hasNestedGroupChange = true;
                            }
                        }

                        // Example: new {A, B} and old {B, C} give A Added, B Unchanged, C Deleted,
                        // and the flag is set.
                        foreach (var delCheck in oldGroup.GroupNames)
                        {
                            if (!newGroup.GroupNames.Contains(delCheck))
                            {
                                newNestGroupDiffMap[delCheck] = "Deleted";
                                hasNestedGroupChange = true;
                            }

                        }

                        // Computer names are compared the same way as nested groups: Unchanged,
                        // Added, then Deleted for old-only entries.
                        foreach (string comp in newGroup.ComputerNames)
                        {
                            if (oldGroup.ComputerNames.Contains(comp))
                            {
                                compDiffMap[comp] = "Unchanged";
                            }
                            else
                            {
                                compDiffMap[comp] = "Added";
                                hasComputerChange = true;
                            }
                        }

                        // Old-only computer names become Deleted so that removals from the group
                        // still show in the report.
                        foreach (var delCheck in oldGroup.ComputerNames)
                        {
                            if (!newGroup.ComputerNames.Contains(delCheck))
                            {
                                compDiffMap[delCheck] = "Deleted";
                                hasComputerChange = true;
                            }
                        }

                        // SIDs follow the same three-way comparison between the new and old group.
                        foreach (string sid in newGroup.SIDs)
                        {
                            if (oldGroup.SIDs.Contains(sid))
                            {
                                sidDiffMap[sid] = "Unchanged";
                            }
                            else
                            {
                                sidDiffMap[sid] = "Added";
                                hasSIDChange = true;
                            }
                        }

                        // Old-only SIDs are reported as Deleted.
                        foreach (var delCheck in oldGroup.SIDs)
                        {
                            if (!newGroup.SIDs.Contains(delCheck))
                            {
                                sidDiffMap[delCheck] = "Deleted";
                                hasSIDChange = true;
                            }
                        }

                        // Other names use the same comparison, ending with Deleted for entries
                        // found only in the old group.
                        foreach (string other1 in newGroup.OtherNames)
                        {
                            if (oldGroup.OtherNames.Contains(other1))
                            {
                                otherDiffMap[other1] = "Unchanged";
                            }
                            else
                            {
                                otherDiffMap[other1] = "Added";
                                hasOtherChange = true;
                            }
                        }

                        foreach (var delCheck in oldGroup.OtherNames)
                        {
                            if (!newGroup.OtherNames.Contains(delCheck))
                            {
                                otherDiffMap[delCheck] = "Deleted";
                                hasOtherChange = true;
                            }
                        }
                    }
                    else //if new Group
                    {
                        // With no old group of the same name, every nested group, computer, SID
                        // and other name is reported as Added and each flag is set whenever its
                        // list is non-empty.
                        foreach (var str in newGroup.GroupNames)
                        {
                            newNestGroupDiffMap[str] = "Added";
                            hasNestedGroupChange = true;
                        }

                        foreach (string comp in newGroup.ComputerNames)
                        {
                            compDiffMap[comp] = "Added";
                            hasComputerChange = true;
                        }

                        foreach (string sid in newGroup.SIDs)
                        {
                            sidDiffMap[sid] = "Added";
                            hasSIDChange = true;
                        }

                        foreach (string other1 in newGroup.OtherNames)
                        {
                            otherDiffMap[other1] = "Added";
                            hasOtherChange = true;
                        }
                    }

                    // Each map is joined as "name (status)" with ", " between entries; comparing
                    // the running count with the map's Count keeps a separator off the end.
                    // Example: two entries give "X (Added), Y (Deleted)".
                    int ngCount = 0;
                    foreach (KeyValuePair<string, string> pair in newNestGroupDiffMap)
                    {
                        string nestedGroupValue = pair.Key;
                        string statusValue = pair.Value;
                        newNestGroups += nestedGroupValue + " (" + statusValue + ")";
                        ngCount++;
                        if (ngCount < newNestGroupDiffMap.Count)
                            newNestGroups += ", ";
                    }

                    int compCount = 0;
                    foreach (KeyValuePair<string, string> pair in compDiffMap)
                    {
                        string computerValue = pair.Key;
                        string statusValue = pair.Value;
                        newComputerList += computerValue + " (" + statusValue + ")";
                        compCount++;
                        if (compCount < compDiffMap.Count)
                            newComputerList += ", ";
                    }

                    int sidCount = 0;
                    foreach (KeyValuePair<string, string> pair in sidDiffMap)
                    {
                        string sidValue = pair.Key;
                        string statusValue = pair.Value;
                        sids += sidValue + " (" + statusValue + ")";
                        sidCount++;
                        if (sidCount < sidDiffMap.Count)
                            sids += ", ";
                    }

                    int otherCount = 0;
                    foreach (KeyValuePair<string, string> pair in otherDiffMap)
                    {
                        string otherValue = pair.Key;
                        string statusValue = pair.Value;
                        other += otherValue + " (" + statusValue + ")";
                        otherCount++;
                        if (otherCount < otherDiffMap.Count)
                            other += ", ";
                    }
                }



                // A row is written for a group whose own status is not Unchanged or that has an
                // added or changed member; the map tests can only be true inside that first case,
                // since the maps are filled only there.
                if (hasUserAdded || hasUserChanges || (newGroup.DiffStatus != Diffable.DiffStatusOptions.Unchanged) || newNestGroupDiffMap.Count > 0 || compDiffMap.Count > 0 || sidDiffMap.Count > 0 || otherDiffMap.Count > 0)
                {

                    Row r = new Row();
                    Cell status = new Cell();
                    // The status starts empty for an Unchanged group, so each member note is
                    // appended with a leading ", ". Example: Changed plus an added member gives
                    // "Changed, User Added"; an Unchanged group with a changed member gives ",
                    // User Changed".
                    string statusVal = string.Empty;
                    if (newGroup.DiffStatus != Diffable.DiffStatusOptions.Unchanged)
                        statusVal = newGroup.DiffStatus.ToString();

                    if (hasUserAdded)
                        statusVal = statusVal + ", " + IL8NHelper._getstring(category, "S67", "User Added");
                    if (hasUserChanges)
                        statusVal = statusVal + ", " + IL8NHelper._getstring(category, "S68", "User Changed");

                    status.Add(OfficeWordAPIUtil.CreateParagraph(statusVal, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    Cell group = new Cell();
                    // The group cell holds the name, then a domain/OU/name path, then optional
                    // summary lines.
                    group.Add(OfficeWordAPIUtil.CreateParagraph(newGroup.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    group.Add(OfficeWordAPIUtil.CreateParagraph("(" + newDomain.Name + "/" + newGroup.Ou + "/" + newGroup.Name + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));

                    if (newGroup.Members.Count > 0)
                    {
                        // The total uses Members.Count, which includes skipped system accounts and
                        // members not found by display name, while the enabled and disabled
                        // numbers count only the members that were listed. Example: 5 members with
                        // one system account might give "5 Total Users: 3 Enabled, 1 Disabled".
                        string userSummary = newGroup.Members.Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S69", "Total") + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "Users") + ": "
                            + userTotal.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Enabled") + ", "
                            + disabledUserTotal.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S70", "Disabled");
                        group.Add(OfficeWordAPIUtil.CreateParagraph(userSummary, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    // A count line is added only when the nested-group list has at least one Added
                    // or Deleted entry; a list of only Unchanged names gets no count here but is
                    // still listed in the third cell.
                    if (newNestGroupDiffMap.Count > 0 && hasNestedGroupChange)
                    {

                        string nestedGroupSummary = newNestGroupDiffMap.Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S69", "Total") + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S12", "Security Groups");
                        group.Add(OfficeWordAPIUtil.CreateParagraph(nestedGroupSummary, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    // Same rule for computers: the total is shown only when some computer was
                    // added or removed.
                    if (compDiffMap.Count > 0 && hasComputerChange)
                    {

                        string compSummary = compDiffMap.Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S176", "Total Computers");
                        group.Add(OfficeWordAPIUtil.CreateParagraph(compSummary, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }


                    // The SID total is shown only when the SID list actually changed.
                    if (sidDiffMap.Count > 0 && hasSIDChange)
                    {

                        string sidSummary = sidDiffMap.Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S69", "Total") + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S194", "SIDs (Security Identifiers)");
                        group.Add(OfficeWordAPIUtil.CreateParagraph(sidSummary, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    // The total of other names is shown only when that list has an Added or
                    // Deleted entry.
                    if (otherDiffMap.Count > 0 && hasOtherChange)
                    {

                        string otherSummary = otherDiffMap.Count.ToString() + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S195", "Total Others");
                        group.Add(OfficeWordAPIUtil.CreateParagraph(otherSummary, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }

                    Cell users = new Cell();
                    // When there is nothing to list, an empty paragraph is added so the third cell
                    // is not left without content.
                    if ((sbDisabledUsers.Length == 0 && sbEnabledUsers.Length == 0) && (newNestGroupDiffMap.Count == 0 && compDiffMap.Count == 0  && sidDiffMap.Count == 0 && otherDiffMap.Count == 0))
                    {
                        users.Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                    }
                    else
                    {
                        if (sbEnabledUsers.Length > 0)
                        {
                            // The ": " is put at the start of the list so the bold label and the
                            // plain run read as "Enabled Users: Ann (Added)".
                            sbEnabledUsers.Insert(0, ": ");
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Enabled") + " " + IL8NHelper._getstring(category, "S11", "Users"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(sbEnabledUsers.ToString(), false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);
                        }
                        // Disabled members get their own bold-labelled paragraph, built like the
                        // enabled one.
                        if (sbDisabledUsers.Length > 0)
                        {
                            sbDisabledUsers.Insert(0, ": ");
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S70", "Disabled") + " " + IL8NHelper._getstring(category, "S11", "Users"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(sbDisabledUsers.ToString(), false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);
                        }
                        // The joined nested-group string is non-empty only when its map had
                        // entries, which happens only for groups not marked Unchanged.
                        if (newNestGroups.Length > 0)
                        {
                            newNestGroups = ": " + newNestGroups;
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Security Groups"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(newNestGroups, false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);

                        }
                        // Computers are listed with the same label-then-list layout.
                        if (newComputerList.Length > 0)
                        {
                            newComputerList = ": " + newComputerList;
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S193", "Computers"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(newComputerList, false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);

                        }
                        // SIDs are listed with the same label-then-list layout.
                        if (sids.Length > 0)
                        {
                            sids = ": " + sids;
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S194", "SIDs (Security Identifiers)"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(sids, false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);

                        }
                        // Other names are listed last, with the same layout.
                        if (other.Length > 0)
                        {
                            other = ": " + other;
                            Independentsoft.Office.Word.Run boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S196", "Others"), true, false, false);
                            Independentsoft.Office.Word.Run normalRun = OfficeWordAPIUtil.CreateRun(other, false, false, false);

                            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
                            para.Add(boldRun);
                            para.Add(normalRun);
                            users.Add(para);
                        }
                    }


                    // Cells are added in header order: status, group, members.
                    r.Add(status);
                    r.Add(group);
                    r.Add(users);

                    // Each data row is handed to AddRowToTable with 1 as its last argument.
                    OfficeWordAPIUtil.AddRowToTable(table, r, 1);

                    hasChanges = true;
                }
            }
            // With no changed group, a no-change row spanning three columns is added, the first
            // table entry is coloured, and that first entry is then removed from table.Content.
            if (!hasChanges)
            {
                AddNoChangeRowSecurityGroups(table, 3);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // When rows exist, the first (status) column of the data rows is shaded light
                // gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(table);

            // The table is placed last, after all rows and formatting are done, using pcm for
            // placement in the document.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }


        /// <summary>
        /// Appends a five-column table of applications whose install count differs between the old
        /// and new assessment for the given osType, then places it in assessmentDoc through pcm.
        /// </summary>
        public static void AddApplicationsTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, string osType, PageChunkManager pcm)
        {
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // Five widths to match the five header paragraphs below; together they sum to 100.
            int[] columnWidths = { 50, 20, 10, 10, 10 }; // Adjust column widths as needed
            Independentsoft.Office.Word.Paragraph[] paragraphs = new Independentsoft.Office.Word.Paragraph[]{
               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S71", "Application Name"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
               OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Version"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
               OfficeWordAPIUtil.CreateParagraph("# "+IL8NHelper._getstring(category, "S73", "Computers (Previous)"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
               OfficeWordAPIUtil.CreateParagraph("# "+IL8NHelper._getstring(category, "S74", "Computers   (Current)"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false),
               OfficeWordAPIUtil.CreateParagraph( IL8NHelper._getstring(category, "S75", "Change"),Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false)
            };

            OfficeWordAPIUtil.CreateHeaderRow(paragraphs, columnWidths, "", table);


            // Set once any changed application row is written; it picks the no-change path or the
            // column shading at the end.
            bool hasChanges = false;
            Dictionary<string, int> newAppVersionCountMap = new Dictionary<string, int>();
            Dictionary<string, int> oldAppVersionCountMap = new Dictionary<string, int>();
            Dictionary<string, Application> oldAppsMap = new Dictionary<string, Application>();
            Dictionary<string, Application> newAppsMap = new Dictionary<string, Application>();
            // osType must be exactly "Windows", "Mac OS" or "Linux OS"; any other value leaves
            // both maps empty, so the table ends up with only the no-change row.
            if (osType.Equals("Windows"))
            {
                oldAppsMap = oldData.GetWindowsMajorAppsForDomain(oldDomain.id);
                newAppsMap = newData.GetWindowsMajorAppsForDomain(newDomain.id);
            }
            else if (osType.Equals("Mac OS"))
            {
                oldAppsMap = oldData.GetMacOsMajorAppsForDomain(oldDomain.id);
                newAppsMap = newData.GetMacOsMajorAppsForDomain(newDomain.id);
            }
            else if (osType.Equals("Linux OS"))
            {
                oldAppsMap = oldData.GetLinuxOsMajorAppsForDomain(oldDomain.id);
                newAppsMap = newData.GetLinuxOsMajorAppsForDomain(newDomain.id);
            }

            // Because dictionary keys are unique, each key is visited once and its total is just
            // that application's count; the same holds for the old map below.
            foreach (string key in newAppsMap.Keys)
            {
                Application app = newAppsMap[key];
                if (!newAppVersionCountMap.ContainsKey(key))
                    newAppVersionCountMap.Add(key, 0);
                newAppVersionCountMap[key] += app.count;
            }

            // Old counts are collected under the same keys so the two assessments can be matched
            // key by key.
            foreach (string key in oldAppsMap.Keys)
            {
                Application app = oldAppsMap[key];
                if (!oldAppVersionCountMap.ContainsKey(key))
                    oldAppVersionCountMap.Add(key, 0);
                oldAppVersionCountMap[key] += app.count;
            }

            // Create a list of strings
            List<String> myStrings = new List<String>();

            // Add any number of items to the list
            foreach (string key in newAppVersionCountMap.Keys)
            {
                // The row list is built only from the new assessment's keys, so an application
                // present only in the old assessment never gets a row.
                myStrings.Add(key);
            }

            // Sort the list in ascending order
            myStrings.Sort();

            // rowId is incremented for each key but is not used in building any row.
            int rowId = 0;
            foreach (string key in myStrings)
            {
                rowId++;
                // Name and version are taken from the new assessment's entry for the key.
                string appName = newAppsMap[key].Name;
                string appVersion = newAppsMap[key].Version;
                int newCount = newAppVersionCountMap[key];
                // An application with no old entry is compared against 0. Example: a new
                // application on 3 computers shows 0 and 3 with a change of +3.
                int oldCount = 0;
                if (oldAppVersionCountMap.ContainsKey(key))
                    oldCount = oldAppVersionCountMap[key];

                // Rows are written only when the counts differ, so an application with the same
                // count in both assessments is left out.
                if (newCount != oldCount)
                {
                    int result = 0;
                    try
                    {
                        // The change is new minus old. Example: old 4 and new 7 give 3, shown as
                        // "+3" in green; old 5 and new 2 give -3, shown in red.
                        result = Convert.ToInt32(newCount) - Convert.ToInt32(oldCount);
                    }
                    catch (Exception error)
                    {
                        // If the subtraction throws, the message is kept only in a local and
                        // result stays 0.
                        string errString = error.Message;
                    }

                    // Cells are filled in header order: name, version, previous count, current
                    // count, change.
                    Row r = new Row();


                        Cell name = new Cell();
                        Cell version = new Cell();
                        Cell old = new Cell();
                        Cell ncount = new Cell();
                        Cell cval = new Cell();
                        // add name cell
                        name.Add(OfficeWordAPIUtil.CreateParagraph(appName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        // add version cell
                        version.Add(OfficeWordAPIUtil.CreateParagraph(appVersion, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        // add count cell
                        old.Add(OfficeWordAPIUtil.CreateParagraph(oldCount.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));

                        ncount.Add(OfficeWordAPIUtil.CreateParagraph(newCount.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));

                        // A zero change is shown in the table's normal text colour; since rows are
                        // written only for differing counts, this happens only when the
                        // subtraction failed.
                        if (result == 0)
                        {
                            // add change cell
                            cval.Add(OfficeWordAPIUtil.CreateParagraph(result.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        OfficeWordAPIUtil.SetCellTextColor(cval, "tabletext");
                        }
                        else if (result > 0)
                        {
                            // add change cell
                            cval.Add(OfficeWordAPIUtil.CreateParagraph("+" + result.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        // Growth is shown with an explicit "+" sign in green; a negative number
                        // already carries its own minus sign.
                        OfficeWordAPIUtil.SetCellTextColor(cval, "green");
                    }
                        else
                        {
                            // add change cell
                            cval.Add(OfficeWordAPIUtil.CreateParagraph(result.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        // Decreases are shown in red.
                        OfficeWordAPIUtil.SetCellTextColor(cval, "red");
                    }

                        r.Add(name);
                        r.Add(version);
                        r.Add(old);
                        r.Add(ncount);
                        r.Add(cval);

                        // The finished row is handed to AddRowToTable with 1, as in the groups
                        // table.
                        OfficeWordAPIUtil.AddRowToTable(table, r, 1);

                        hasChanges = true;
                }
            }

            // With no changed application, a no-change row for five columns is added, the first
            // table entry is coloured, and that first entry is then removed from table.Content.
            if (!hasChanges)
            {
                AddNoChangeRow(table, 5);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // When rows exist, the first (application name) column of the data rows is shaded
                // light gray.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            // Placement happens after text sizing so the table goes into the document in its final
            // form.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

        }
    } //end of class definition
} //end of namespace definition
