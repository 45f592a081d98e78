/*
 * Builds the comparison sections of a Word report that sets a newer assessment against an older
 * one: group policies per OU, the OU list, FSMO roles and DHCP servers. Each method pulls the same
 * collection from both AssessmentData sets and hands the pair to
 * NetworkAssessmentDiffer.ApplyDifference. It then reads the DiffStatus left on the items. Deleted
 * entries come from the old list and Added entries from the new list. Changed entries are written
 * as a new line followed by the matching old one, which is found by IndexOf. Output goes straight
 * into the passed WordDocument, using the class-level category, default font and header color
 * fields.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office.Packaging;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json;
using Utility;
using Row = Independentsoft.Office.Word.Tables.Row;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Writes a domain heading, then every OU of the new domain with its policy counts, then
        /// the deleted, added and changed group policies under each OU. If no policy differs, it
        /// writes a centered no-change paragraph instead. OUs and policies are matched through
        /// List.IndexOf, so matching follows the Equals of Ou and GroupPolicy.
        /// </summary>
        public static void AddGroupPolicyList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            bool hasDifference = false;
            // Each list is scoped to one domain, and each domain record supplies the id for its
            // own data set.
            List<Ou> newOus = newData.GetOusForDomain(newDomain.id);
            List<Ou> oldOus = oldData.GetOusForDomain(oldDomain.id);
            // ApplyDifference takes object references, so the lists are passed through these
            // locals. Everything below reads DiffStatus from the items of oldOus and newOus
            // themselves, not from oldObjects or newObjects.
            object oldObjects = oldOus;
            object newObjects = newOus;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObjects, ref newObjects);
            // This first pass only decides whether anything changed, so the heading and OU lines
            // are written only when at least one policy is Deleted, Added or Changed. Deleted
            // policies are checked only under OUs that also occur in newOus; a deleted policy
            // under an OU absent from newOus does not count.
            foreach (Ou newOu in newOus)
            {
                if (oldOus.IndexOf(newOu) >= 0)
                {
                    Ou oldOu = oldOus[oldOus.IndexOf(newOu)];
                    foreach (GroupPolicy deletedGroupPolicy in oldOu.GroupPolicies)
                    {
                        if (deletedGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            hasDifference = true;
                        }
                    }
                }
                // Added and Changed policies are read from the new OU, and either status marks a
                // difference.
                foreach (GroupPolicy newGroupPolicy in newOu.GroupPolicies)
                {
                    if (newGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        hasDifference = true;
                    }
                    else if (newGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        hasDifference = true;
                    }
                }
            }
            if (hasDifference)
            {
                // The second argument is 0 for the domain line, 1 for an OU and 2 for a policy. A
                // null domain name gives an empty heading.
                AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);
                int count = newOus.Count;
                // Once any difference exists, every new OU is listed, including OUs whose policies
                // did not change.
                foreach (Ou newOu in newOus)
                {
                    string s = newOu.Name;
                    int enabledCount = 0;
                    foreach (GroupPolicy newGroupPolicy in newOu.GroupPolicies)
                    {
                        // Enabled is a string, and only the exact text "True" counts. "true" or
                        // "1" is treated as not enabled.
                        if (newGroupPolicy.Enabled == "True")
                        {
                            enabledCount++;
                        }
                    }
                    // The count suffix is added only when the OU has policies. For example, an OU
                    // named Sales with 3 policies, 2 of them "True", becomes "Sales (3-X, 2-Y)",
                    // where X and Y are the S45 and S46 strings from IL8NHelper.
                    if (newOu.GroupPolicies.Count > 0) s = s + " (" + newOu.GroupPolicies.Count + "-" + IL8NHelper._getstring(category, "S45", "GPO") + ", " + enabledCount + "-" + IL8NHelper._getstring(category, "S46", "Enabled") + ")";
                    AddListParagraph(s, 1, true, "Black", assessmentDoc);
                    // Deleted policies exist only on the old copy of the OU, so they are reached
                    // through the matching old OU. An OU with no old counterpart shows no
                    // deletions.
                    if (oldOus.IndexOf(newOu) >= 0)
                    {
                        Ou oldOu = oldOus[oldOus.IndexOf(newOu)];
                        foreach (GroupPolicy deletedGroupPolicy in oldOu.GroupPolicies)
                        {
                            if (deletedGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                            {
                                // Enabled policies are written with true and "Green", others with
                                // false and "Black". The added and changed lines below use the
                                // same split.
                                if (deletedGroupPolicy.Enabled == "True")
                                {
                                    AddListParagraph(deletedGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, true, "Green", assessmentDoc);
                                }
                                else
                                {
                                    AddListParagraph(deletedGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, false, "Black", assessmentDoc);
                                }
                            }
                        }
                    }
                    // Policies are grouped by status: all deletions for an OU come first, then
                    // additions, then changes, rather than following list order.
                    foreach (GroupPolicy newGroupPolicy in newOu.GroupPolicies)
                    {
                        if (newGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Added)
                        {
                            if (newGroupPolicy.Enabled == "True")
                            {
                                AddListParagraph(newGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", 2, true, "Green", assessmentDoc);
                            }
                            else
                            {
                                AddListParagraph(newGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", 2, false, "Black", assessmentDoc);
                            }
                        }
                    }

                    foreach (GroupPolicy newGroupPolicy in newOu.GroupPolicies)
                    {
                        if (newGroupPolicy.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            // The old OU and the old policy are found again by IndexOf. A Changed
                            // policy is therefore printed as its new state followed by its old
                            // state, each colored by its own Enabled value.
                            Ou oldOu = oldOus[oldOus.IndexOf(newOu)];
                            GroupPolicy oldGroupPolicy = oldOu.GroupPolicies[oldOu.GroupPolicies.IndexOf(newGroupPolicy)];
                            if (newGroupPolicy.Enabled == "True")
                            {
                                AddListParagraph(newGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, true, "Green", assessmentDoc);
                            }
                            else
                            {
                                AddListParagraph(newGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, false, "Black", assessmentDoc);
                            }
                            if (oldGroupPolicy.Enabled == "True")
                            {
                                AddListParagraph(oldGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, true, "Green", assessmentDoc);
                            }
                            else
                            {
                                AddListParagraph(oldGroupPolicy.DisplayName + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, false, "Black", assessmentDoc);
                            }
                        }
                    }
                }
            }
            else
            {
                // This single centered paragraph at size 22 replaces the whole section, including
                // the domain heading.
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S51", "No Change"), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
            }
        }
        /// <summary>
        /// Lists the OUs of one domain that differ between the two assessments, under a domain
        /// heading: deleted ones, then added ones, then changed ones as new/old pairs. Unchanged
        /// OUs are omitted. When nothing differs, only the domain heading is written.
        /// </summary>
        public static void AddOuList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            List<Ou> newOus = newData.GetOusForDomain(newDomain.id);
            List<Ou> oldOus = oldData.GetOusForDomain(oldDomain.id);
            object oldObjects = oldOus;
            object newObjects = newOus;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObjects, ref newObjects);
            AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);
            int count = newOus.Count;
            // Sorting happens after ApplyDifference has set DiffStatus. Within each of the three
            // groups, the OUs therefore appear in the order given by Ou's own comparison.
            oldOus.Sort();
            newOus.Sort();
            foreach (Ou oldOu in oldOus)
            {
                // Deleted OUs exist only in the old list, so they are read from oldOus.
                if (oldOu.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    string s = oldOu.Name;
                    // Concatenating the enum writes its name, so a line reads like "Finance
                    // (Deleted) " followed by the count description. The Changed lines below use
                    // the localized S49 and S50 labels instead.
                    s = s + " (" + oldOu.DiffStatus + ") ";
                    string s2 = oldOu.GetCountDescription();
                    s += s2;
                    // An OU with a non-empty count description is written with true and a yellow
                    // highlight. An OU with an empty description is written with false and no
                    // highlight.
                    if (s2 != String.Empty)
                    {
                        AddListParagraph(s, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(s, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            foreach (Ou newOu in newOus)
            {
                if (newOu.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string s = newOu.Name;
                    s = s + " (" + newOu.DiffStatus + ") ";
                    string s2 = newOu.GetCountDescription();
                    s += s2;
                    if (s2 != String.Empty)
                    {
                        AddListParagraph(s, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(s, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            foreach (Ou newOu in newOus)
            {
                if (newOu.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The changed OU is paired with its old counterpart by IndexOf. Each half of
                    // the pair decides its own highlight from its own count description.
                    Ou oldOu = oldOus[oldOus.IndexOf(newOu)];
                    string s = newOu.Name;
                    s = s + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ") ";
                    string s2 = newOu.GetCountDescription();
                    s += s2;
                    if (s2 != String.Empty)
                    {
                        AddListParagraph(s, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(s, 1, false, "Black", assessmentDoc);
                    }
                    s = oldOu.Name;
                    s = s + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ") ";
                    s2 = oldOu.GetCountDescription();
                    s += s2;
                    if (s2 != String.Empty)
                    {
                        AddListParagraph(s, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(s, 1, false, "Black", assessmentDoc);
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds a four-column table of FSMO role differences: status, role, domain controller and
        /// best-practice value. Each deleted or added role gets one row. Each changed role gets a
        /// new row followed by an old row.
        /// </summary>
        public static void AddFsmoRolesTable(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.Single);
            // Gives the four columns equal widths.
            int[] cellWidths = new int[] { 25, 25, 25, 25 };
            // The heading row is the table's row 0, and SetRowColor and AddTableHeadingRowRepeat
            // both act on it. The first heading sits over the column that holds the diff status.
            Row headingRow = OfficeApiUtil.AddRowToTable(table, new[]
            {
                IL8NHelper._getstring(category, "S52", "Role"),
                IL8NHelper._getstring(category, "S52", "Role"),
                IL8NHelper._getstring(category, "S53", "Domain Controller"),
                IL8NHelper._getstring(category, "S54", "Best Practice"),
            }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, cellWidths);

            // Dxa is twentieths of a point, so each cell gets 2.5 pt of padding on the left and on
            // the right.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 100);
            AddTableHeadingRowRepeat(headingRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // Set by every data row that is emitted. It stays false only when no role is Deleted,
            // Added or Changed.
            bool hasDifference = false;
            // Old roles are fetched by the old domain's id and new roles by the new domain's id.
            List<FsmoRole> oldFsmoRoles = oldData.GetFsmoRolesForDomain(oldDomain.id);
            List<FsmoRole> newFsmoRoles = newData.GetFsmoRolesForDomain(newDomain.id);
            object oldObjects = oldFsmoRoles;
            object newObjects = newFsmoRoles;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObjects, ref newObjects);
            for (int index = 0; index < oldFsmoRoles.Count; index++)
            {
                FsmoRole oldFsmoRole = oldFsmoRoles[index];
                if (oldFsmoRole.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // The status cell is left-aligned and the other three are centered. The status
                    // cell shows the enum name, whereas Changed rows use the localized labels.
                    OfficeApiUtil.AddRowToTable(table, new[]
                    {
                        oldFsmoRole.DiffStatus.ToString() ?? "", oldFsmoRole.Role,
                        oldFsmoRole.DomainController, oldFsmoRole.BestPractice.ToString() ?? ""
                    }, new[]
                    {
                        HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center
                    }, _defaultFontName, 22, false, false, cellWidths);
                    hasDifference = true;
                }
            }
            for (int index = 0; index < newFsmoRoles.Count; index++)
            {
                FsmoRole newFsmoRole = newFsmoRoles[index];
                if (newFsmoRole.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, new[]
                    {
                        newFsmoRole.DiffStatus.ToString() ?? "", newFsmoRole.Role,
                        newFsmoRole.DomainController, newFsmoRole.BestPractice.ToString() ?? ""
                    }, new[]
                    {
                        HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center
                    }, _defaultFontName, 22, false, false, cellWidths);
                    hasDifference = true;
                }
            }
            for (int index = 0; index < newFsmoRoles.Count; index++)
            {
                FsmoRole newFsmoRole = newFsmoRoles[index];
                if (newFsmoRole.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old role is looked up by IndexOf, that is by FsmoRole equality. The old
                    // row therefore shows the previous domain controller and best-practice value
                    // for the same role.
                    FsmoRole oldFsmoRole = oldFsmoRoles[oldFsmoRoles.IndexOf(newFsmoRole)];
                    OfficeApiUtil.AddRowToTable(table, new[]
                    {
                        IL8NHelper._getstring(category, "S49", "Changed-New"), newFsmoRole.Role,
                        newFsmoRole.DomainController, newFsmoRole.BestPractice.ToString() ?? ""
                    }, new[]
                    {
                        HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center
                    }, _defaultFontName, 22, false, false, cellWidths);
                    OfficeApiUtil.AddRowToTable(table, new[]
                    {
                        IL8NHelper._getstring(category, "S50", "Changed-Old"), oldFsmoRole.Role,
                        oldFsmoRole.DomainController, oldFsmoRole.BestPractice.ToString() ?? ""
                    }, new[]
                    {
                        HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center
                    }, _defaultFontName, 22, false, false, cellWidths);
                    hasDifference = true;
                }
            }
            // AddNoChangeRow receives the column count, 4 here, which matches the heading.
            if (!hasDifference)
            {
                AddNoChangeRow(table, 4);
            }
            else
            {
                // Column 0 is shaded yellow to mark the status column. The header row color is set
                // again afterwards, so it is the last color applied to row 0, including the
                // heading cell of that column.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            // The table is appended to the document body only after all of its rows are in place.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Adds a three-column table of DHCP servers that differ between the two assessments: IP
        /// with its status label, server name, and event log entries. Unlike the other sections, it
        /// compares the full server lists of both data sets, not one domain's.
        /// </summary>
        public static void AddDhcpTable(WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.Single);
            // The event column gets twice the width of each of the other two.
            int[] cellWidths = new int[] { 25, 25, 50 };
            // Heading text uses size 20, while data rows use 22.
            Row headingRow = OfficeApiUtil.AddRowToTable(table, new[] {
                IL8NHelper._getstring(category, "S55", "IP Address(es)"),
                IL8NHelper._getstring(category, "S56", "Server Name"),
                IL8NHelper._getstring(category, "S57", "Errors (last 24 hours)") },
                HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, cellWidths);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Dxa, 50);
            AddTableHeadingRowRepeat(headingRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            bool hasDifference = false;
            List<Dhcp> oldDhcpServer = oldData.GetDhcpServers();
            List<Dhcp> newDhcpServer = newData.GetDhcpServers();
            object oldObjects = oldDhcpServer;
            object newObjects = newDhcpServer;
            NetworkAssessmentDiffer.ApplyDifference(ref oldObjects, ref newObjects);
            // Deleted servers exist only in the old list, so they are read from oldDhcpServer
            // together with their own event entries.
            foreach (Dhcp oldDhcp in oldDhcpServer)
            {
                if (oldDhcp.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    hasDifference = true;
                    // Rows are built cell by cell rather than through AddRowToTable, because the
                    // third cell holds one paragraph per event entry.
                    Row row = new Row();
                    Cell cell = new Cell();
                    cell.Add(OfficeApiUtil.CreateParagraph(oldDhcp.Ip + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell);
                    Cell cell2 = new Cell();
                    cell2.Add(OfficeApiUtil.CreateParagraph(oldDhcp.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell2);
                    Cell cell3 = new Cell();
                    // Any exception while reading entries is swallowed. Paragraphs added before
                    // the exception stay in the cell, and the row is still written.
                    try
                    {
                        foreach (Event eventlogEntry in oldDhcp.EventlogEntries)
                        {
                            // Each entry becomes "Date Time Eventid Message". It is passed through
                            // CleanUpString and then stripped of tab characters before becoming
                            // its own paragraph.
                            string s = eventlogEntry.Date + " " + eventlogEntry.Time + " " + eventlogEntry.Eventid + " " + eventlogEntry.Message;
                            s = CleanUpString(s);
                            s = s.Replace("\t", string.Empty);
                            cell3.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    // A server without entries still gets one empty paragraph, because a Word
                    // table cell must contain at least one paragraph.
                    if (oldDhcp.EventlogEntries.Count < 1)
                    {
                        cell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }
                    row.Add(cell3);
                    table.Add(row);
                }
            }
            // Added servers come only from the new list and carry the S48 label after the IP.
            foreach (Dhcp newDhcp in newDhcpServer)
            {
                if (newDhcp.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    hasDifference = true;
                    Row row = new Row();
                    Cell cell = new Cell();
                    cell.Add(OfficeApiUtil.CreateParagraph(newDhcp.Ip + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell);
                    Cell cell2 = new Cell();
                    cell2.Add(OfficeApiUtil.CreateParagraph(newDhcp.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell2);
                    Cell cell3 = new Cell();
                    try
                    {
                        foreach (Event eventlogEntry in newDhcp.EventlogEntries)
                        {
                            string s = eventlogEntry.Date + " " + eventlogEntry.Time + " " + eventlogEntry.Eventid + " " + eventlogEntry.Message;
                            s = CleanUpString(s);
                            s = s.Replace("\t", string.Empty);
                            cell3.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    if (newDhcp.EventlogEntries.Count < 1)
                        cell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

                    row.Add(cell3);
                    table.Add(row);
                }
            }
            // A changed server produces two rows. The new state comes first with the S49 label.
            // The old state follows with the S50 label and the old server's own event entries.
            foreach (Dhcp newDhcp in newDhcpServer)
            {
                if (newDhcp.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    hasDifference = true;
                    // The old server is found by IndexOf, that is by Dhcp equality, not by
                    // position.
                    Dhcp oldDhcp = oldDhcpServer[oldDhcpServer.IndexOf(newDhcp)];
                    Row row = new Row();
                    Cell cell = new Cell();
                    cell.Add(OfficeApiUtil.CreateParagraph(newDhcp.Ip + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell);
                    Cell cell2 = new Cell();
                    cell2.Add(OfficeApiUtil.CreateParagraph(newDhcp.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell2);
                    Cell cell3 = new Cell();
                    try
                    {
                        foreach (Event eventlogEntry in newDhcp.EventlogEntries)
                        {
                            string s = eventlogEntry.Date + " " + eventlogEntry.Time + " " + eventlogEntry.Eventid + " " + eventlogEntry.Message;
                            s = CleanUpString(s);
                            s = s.Replace("\t", string.Empty);
                            cell3.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    if (newDhcp.EventlogEntries.Count < 1)
                    {
                        cell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }
                    row.Add(cell3);
                    table.Add(row);
                    // row, cell, cell2 and cell3 are reassigned to fresh objects here, since the
                    // previous instances already belong to the table.
                    row = new Row();
                    cell = new Cell();
                    cell.Add(OfficeApiUtil.CreateParagraph(oldDhcp.Ip + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell);
                    cell2 = new Cell();
                    cell2.Add(OfficeApiUtil.CreateParagraph(oldDhcp.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    row.Add(cell2);
                    cell3 = new Cell();
                    try
                    {
                        foreach (Event eventlogEntry in oldDhcp.EventlogEntries)
                        {
                            string s = eventlogEntry.Date + " " + eventlogEntry.Time + " " + eventlogEntry.Eventid + " " + eventlogEntry.Message;
                            s = CleanUpString(s);
                            s = s.Replace("\t", string.Empty);
                            cell3.Add(OfficeApiUtil.CreateParagraph(s, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    if (oldDhcp.EventlogEntries.Count < 1)
                    {
                        cell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    }
                    row.Add(cell3);
                    table.Add(row);
                }
            }

            // AddNoChangeRow receives 3, matching this table's column count.
            if (!hasDifference)
            {
                AddNoChangeRow(table, 3);
            }
            else
            {
                // The same ordering as in the FSMO table applies: yellow on the first column
                // first, then the header color reapplied to row 0.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }
            // The table is added to the body only after every row has been built.
            assessmentDoc.Body.Add(table);
        }
    }
}
