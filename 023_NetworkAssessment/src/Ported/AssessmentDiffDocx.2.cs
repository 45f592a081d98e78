/*
 * Writes the change sections of a Word assessment report that compares a new scan with an old one.
 * The sections cover group policies per OU, the OU list, FSMO roles and DHCP servers. Each method
 * reads DiffStatus flags already set on the model objects. Deleted items are taken from the old
 * data, and Added or Changed items from the new data. A changed item is paired with its old
 * counterpart through List.IndexOf, so matching depends on that type's Equals. Output is appended
 * to the document body in call order, and a section with nothing to report gets a "No Change"
 * paragraph or row, except the OU list.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        #region internal methods

        /// <summary>
        /// Makes two passes over the new domain's OUs. The first pass only decides whether any
        /// group policy changed. The second writes the domain, then every OU, then that OU's
        /// deleted, added and changed policies in that order. If nothing changed, it writes a
        /// single centred "No Change" paragraph instead.
        /// </summary>
        public static void AddGroupPolicyList(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain)
        {
            // Set to true on the first policy change found; it chooses between the full listing
            // and the "No Change" paragraph.
            bool appended = false;

            // Only OUs of the new domain are scanned, so deleted policies are seen only under OUs
            // that also exist in the old domain. An OU found only in the old domain adds nothing
            // here or in the listing below.
            foreach (Ou ou in newDomain.Ous)
            {
                if (oldDomain.Ous.IndexOf(ou) >= 0)
                {
                    // IndexOf finds the old OU equal to the new one, and that index is used again
                    // to fetch it.
                    Ou oldOu = oldDomain.Ous[oldDomain.Ous.IndexOf(ou)];
                    foreach (GroupPolicy gp in oldOu.GroupPolicies)
                        if (gp.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                            appended = true;
                }
                // Added and Changed flags live on the new domain's policies, while Deleted ones
                // exist only on the old side.
                foreach (GroupPolicy gp in ou.GroupPolicies)
                    if (gp.DiffStatus == Diffable.DiffStatusOptions.Added || gp.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        appended = true;
            }

            if (appended)
            {
                // The second argument places the domain at level 0, OUs at level 1 and policies at
                // level 2. Once any change exists, every OU of the new domain is listed, even
                // those with no changed policy.
                AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);
                foreach (Ou ou in newDomain.Ous)
                {
                    // Builds the OU line; the policy counts are appended only when the OU has
                    // policies.
                    string v = ou.Name;

                    // loop through listing # of enabled gp
                    int enabledGps = 0;
                    // Enabled is a string compared exactly with "True", so any other value,
                    // including different casing, counts as disabled.
                    foreach (GroupPolicy gp in ou.GroupPolicies)
                        if (gp.Enabled == "True")
                            enabledGps++;

                    // With the default strings, an OU "Sales" with 3 policies, 2 of them enabled,
                    // becomes "Sales (3-GPO, 2-Enabled)". An OU with no policies keeps its bare
                    // name.
                    if (ou.GroupPolicies.Count > 0)
                        v += " (" + ou.GroupPolicies.Count.ToString() + "-" + IL8NHelper._getstring(category,"S45","GPO") + ", " + enabledGps.ToString() + "-" + IL8NHelper._getstring(category,"S46","Enabled") + ")";

                    // The OU line is written before any of its policy lines, so they appear
                    // beneath it.
                    AddListParagraph(v, 1, true, "Black", assessmentDoc);

                    // OU may not exist in old domain yet.
                    if (oldDomain.Ous.IndexOf(ou) >= 0)
                    {
                        // Deleted policies are missing from the new OU, so they are read from the
                        // matching old OU.
                        Ou oldOu = oldDomain.Ous[oldDomain.Ous.IndexOf(ou)];

                        foreach (GroupPolicy gp in oldOu.GroupPolicies)
                            if (gp.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                            {
                                // An enabled policy is written with true and Green, and a disabled
                                // one with false and Black. The added and changed lines below
                                // follow the same rule.
                                if (gp.Enabled == "True")
                                    AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S47","Deleted") + ")", 2, true, "Green", assessmentDoc);
                                else
                                    AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S47","Deleted") + ")", 2, false, "Black", assessmentDoc);
                            }                            
                    }

                    // Added policies come second, after the deleted ones, within the same OU.
                    foreach (GroupPolicy gp in ou.GroupPolicies)
                        if (gp.DiffStatus == Diffable.DiffStatusOptions.Added)
                        {
                            if (gp.Enabled == "True")
                                AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S48","Added") + ")", 2, true, "Green", assessmentDoc);
                            else
                                AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S48","Added") + ")", 2, false, "Black", assessmentDoc);
                        }

                    // Each changed policy produces two lines, the new state followed by the old
                    // one.
                    foreach (GroupPolicy gp in ou.GroupPolicies)
                        if (gp.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            // save to temp old ou instance
                            Ou oldOu = oldDomain.Ous[oldDomain.Ous.IndexOf(ou)];
                            // The old policy is found by equality within the old OU, so its
                            // DisplayName and Enabled may differ from the new ones.
                            GroupPolicy oldgp = oldOu.GroupPolicies[oldOu.GroupPolicies.IndexOf(gp)];

                            // highlight new
                            if (gp.Enabled == "True")
                                AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S49","Changed-New") + ")", 2, true, "Green", assessmentDoc);
                            else
                                AddListParagraph(gp.DisplayName + " (" + IL8NHelper._getstring(category,"S49","Changed-New") + ")", 2, false, "Black", assessmentDoc);

                            // highlight old
                            if (oldgp.Enabled == "True")
                                AddListParagraph(oldgp.DisplayName + " (" + IL8NHelper._getstring(category,"S50","Changed-Old") + ")", 2, true, "Green", assessmentDoc);
                            else
                                AddListParagraph(oldgp.DisplayName + " (" + IL8NHelper._getstring(category,"S50","Changed-Old") + ")", 2, false, "Black", assessmentDoc);
                        }
                }
            }
            else
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category,"S51","No Change"), HorizontalAlignmentType.Center, _defaultFontName, 22, false, true);
        }

        /// <summary>
        /// Lists the domain's OUs that were deleted, then those added, then those changed, each as
        /// a level 1 line under the domain name. Unlike the other sections, no "No Change" text is
        /// written, so the domain heading appears on its own when nothing differs.
        /// </summary>
        public static void AddOuList(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain)
        {
            // The domain heading is written unconditionally, before any OU is checked.
            AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);

            List<Ou> oldOus = oldDomain.Ous;
            // Sorting uses Ou's default comparison, so each of the three groups below comes out in
            // that order.
            oldOus.Sort();
            List<Ou> newOus = newDomain.Ous;
            newOus.Sort();

            foreach (Ou ou in oldOus)
            {
                // Deleted OUs exist only in the old list, and Added ones only in the new list.
                // Their label is the enum name itself rather than a localized string, unlike
                // changed rows.
                if (ou.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    string v = ou.Name;
                    v += " (" + ou.DiffStatus.ToString() + ") ";

                    // When GetCountDescription returns text, the line is written with true, Black
                    // and a yellow highlight. An empty description gives a plain line such as
                    // "Sales (Deleted) ".
                    string desc = ou.GetCountDescription();
                    v += desc;

                    if (desc != string.Empty)
                        AddListParagraph(v, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    else
                        AddListParagraph(v, 1, false, "Black", assessmentDoc);
                }
            }

            // Added OUs go through the same label and highlight steps as the deleted ones above.
            foreach (Ou ou in newOus)
            {
                if (ou.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    string v = ou.Name;
                    v += " (" + ou.DiffStatus.ToString() + ") ";

                    string desc = ou.GetCountDescription();
                    v += desc;

                    if (desc != string.Empty)
                        AddListParagraph(v, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    else
                        AddListParagraph(v, 1, false, "Black", assessmentDoc);
                }
            }

            // Each changed OU gives two lines, the new state first and then the old OU found by
            // equality in the old domain.
            foreach (Ou ou in newOus)
            {
                if (ou.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old OU is needed because its count description can differ from the new
                    // one.
                    Ou oldOu = oldDomain.Ous[oldDomain.Ous.IndexOf(ou)];
                    string v = ou.Name;
                    v += " (" + IL8NHelper._getstring(category,"S49","Changed-New") + ") ";
                    string desc = ou.GetCountDescription();
                    v += desc;

                    if (desc != string.Empty)
                        AddListParagraph(v, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    else
                        AddListParagraph(v, 1, false, "Black", assessmentDoc);

                    // The old line is highlighted on its own description, so only one of the pair
                    // may be highlighted.
                    string z = oldOu.Name;
                    z += " (" + IL8NHelper._getstring(category,"S50","Changed-Old") + ") ";
                    string desc2 = oldOu.GetCountDescription();
                    z += desc2;

                    if (desc2 != string.Empty)
                        AddListParagraph(z, 1, true, "Black", HighlightColor.Yellow, assessmentDoc);
                    else
                        AddListParagraph(z, 1, false, "Black", assessmentDoc);
                }
            }
        }

        /// <summary>
        /// Builds a four-column table of FSMO role changes. It holds deleted rows from the old
        /// domain, added rows from the new domain, and a new/old pair for each changed role. The
        /// table is added to the document only after all rows are in place.
        /// </summary>
        public static void AddFsmoRolesTable(WordDocument assessmentDoc, Domain newDomain, Domain oldDomain)
        {
            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.TableNormal);
            // Four equal columns whose percentages sum to 100, as the inline comment requires.
            int[] percentage = { 25, 25, 25, 25 }; // total must be 100.
            // The first header cell uses the Role label, while data rows put the status or changed
            // label in that column.
            Row row = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category,"S52","Role"), IL8NHelper._getstring(category,"S52","Role"), IL8NHelper._getstring(category,"S53","Domain Controller"), IL8NHelper._getstring(category,"S54","Best Practice") }, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, percentage);
            // Cell margins are 50 twips on each side, and the table spans the full page width.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            // Records whether any data row was added, which selects the "No Change" row or the
            // status-column colouring.
            bool didSomething = false;

            // deleted
            for (int i = 0; i < oldDomain.FsmoRoles.Count; i++)
            {
                // Deleted roles exist only in the old domain, so they are read from there.
                FsmoRole r = oldDomain.FsmoRoles[i];
                if (r.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Status is shown as the enum name, while changed rows below use localized
                    // labels.
                    OfficeApiUtil.AddRowToTable(table, new string[] { r.DiffStatus.ToString()??"", r.Role, r.DomainController, r.BestPractice.ToString()??"" }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, percentage);
                    didSomething = true;
                }
            }

            // added
            for (int i = 0; i < newDomain.FsmoRoles.Count; i++)
            {
                // Added roles are read from the new domain.
                FsmoRole r = newDomain.FsmoRoles[i];
                if (r.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, new string[] { r.DiffStatus.ToString()??"", r.Role, r.DomainController, r.BestPractice.ToString()??"" }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, percentage);
                    didSomething = true;
                }
            }

            // changed
            for (int i = 0; i < newDomain.FsmoRoles.Count; i++)
            {
                FsmoRole r = newDomain.FsmoRoles[i];
                if (r.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Finds the old counterpart by equality to fill the "Changed-Old" row.
                    int oldIndex = oldDomain.FsmoRoles.IndexOf(r);
                    // If no old counterpart is found, the new role itself is used, so the old row
                    // repeats the new values instead of failing.
                    FsmoRole r2 = oldIndex >= 0 ? oldDomain.FsmoRoles[oldIndex] : r;
                    OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category,"S49","Changed-New"), r.Role, r.DomainController, r.BestPractice.ToString()??"" }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, percentage);
                    OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category,"S50","Changed-Old"), r2.Role, r2.DomainController, r2.BestPractice.ToString()??"" }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, false, false, percentage);
                    didSomething = true;
                }
            }

            // With no data rows, a single "No Change" row spanning the four columns follows the
            // header.
            if (!didSomething)
                AddNoChangeRow(table, 4);
            else
            {
                // The first column is coloured yellow to mark the status cells. The header row
                // colour is applied again afterwards so the header keeps its own colour in that
                // column.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            // The table joins the document body only here, after every row is built.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Builds a three-column table of DHCP server changes: deleted servers from the old model,
        /// added servers from the new model, and new/old row pairs for changed servers. Each row is
        /// built cell by cell because the third cell holds one paragraph per event log entry.
        /// </summary>
        public static void AddDhcpTable(WordDocument assessmentDoc, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.TableNormal);
            // The event column gets half the width, since it holds the longest text.
            int[] percentage = { 25, 25, 50 }; // total must be 100.
            // The header uses size 20, while data cells below use 22.
            Row row = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category,"S55","IP Address(es)"), IL8NHelper._getstring(category,"S56","Server Name"), IL8NHelper._getstring(category,"S57","Errors (last 24 hours)") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, percentage);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            bool didSomething = false;

            // deleted
            foreach (Dhcp d in oldData.DhcpServers)
            {
                if (d.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Set as soon as one matching server is found, before its row is built.
                    didSomething = true;

                    Row dataRow = new Row();
                    Cell dataCell1 = new Cell();
                    // The first cell combines the IP with a localized status label, for example
                    // "<ip> (Deleted)".
                    dataCell1.Add(OfficeApiUtil.CreateParagraph(d.Ip + " (" + IL8NHelper._getstring(category,"S47","Deleted") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell2 = new Cell();
                    dataCell2.Add(OfficeApiUtil.CreateParagraph(d.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell3 = new Cell();
                    // An exception while formatting events is swallowed. Events already added stay
                    // in the cell, and the row is still added to the table.
                    try
                    {
                        foreach (Event log in d.EventlogEntries)
                        {
                            // Each entry joins Date, Time, Eventid and Message with single spaces,
                            // then passes through CleanUpString before tabs are removed.
                            string entry = log.Date + " " + log.Time + " " + log.Eventid + " " + log.Message;
                            entry = CleanUpString(entry);
                            entry = entry.Replace("\t", string.Empty);
                            dataCell3.Add(OfficeApiUtil.CreateParagraph(entry, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    // A Word table cell must contain at least one paragraph, so a server with no
                    // events gets an empty one.
                    if (d.EventlogEntries.Count < 1)
                        dataCell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

                    dataRow.Add(dataCell1);
                    dataRow.Add(dataCell2);
                    dataRow.Add(dataCell3);
                    table.Add(dataRow);
                }
            }

            // added
            foreach (Dhcp d in newData.DhcpServers)
            {
                // Added servers are read from the new model and formatted exactly like deleted
                // ones, apart from the label.
                if (d.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    didSomething = true;

                    Row dataRow = new Row();
                    Cell dataCell1 = new Cell();
                    dataCell1.Add(OfficeApiUtil.CreateParagraph(d.Ip + " (" + IL8NHelper._getstring(category,"S48","Added") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell2 = new Cell();
                    dataCell2.Add(OfficeApiUtil.CreateParagraph(d.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell3 = new Cell();
                    try
                    {
                        // Events are formatted the same way as for deleted servers: joined with
                        // spaces, cleaned, then stripped of tabs.
                        foreach (Event log in d.EventlogEntries)
                        {
                            string entry = log.Date + " " + log.Time + " " + log.Eventid + " " + log.Message;
                            entry = CleanUpString(entry);
                            entry = entry.Replace("\t", string.Empty);
                            dataCell3.Add(OfficeApiUtil.CreateParagraph(entry, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    // An empty paragraph again keeps a server with no events from leaving the cell
                    // empty.
                    if (d.EventlogEntries.Count < 1)
                        dataCell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

                    dataRow.Add(dataCell1);
                    dataRow.Add(dataCell2);
                    dataRow.Add(dataCell3);
                    table.Add(dataRow);
                }
            }

            // changed
            foreach (Dhcp d in newData.DhcpServers)
            {
                // A changed server produces two rows, the new state first and the old state
                // second.
                if (d.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    didSomething = true;

                    // The old server is found by equality in the old model, so its IP, name and
                    // events come from the old scan.
                    Dhcp d2 = oldData.DhcpServers[oldData.DhcpServers.IndexOf(d)];
                    Row dataRow = new Row();
                    Cell dataCell1 = new Cell();
                    dataCell1.Add(OfficeApiUtil.CreateParagraph(d.Ip + " (" + IL8NHelper._getstring(category,"S49","Changed-New") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell2 = new Cell();
                    dataCell2.Add(OfficeApiUtil.CreateParagraph(d.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    Cell dataCell3 = new Cell();
                    try
                    {
                        // Events in the new row come from the new scan only.
                        foreach (Event log in d.EventlogEntries)
                        {
                            string entry = log.Date + " " + log.Time + " " + log.Eventid + " " + log.Message;
                            entry = CleanUpString(entry);
                            entry = entry.Replace("\t", string.Empty);
                            dataCell3.Add(OfficeApiUtil.CreateParagraph(entry, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    if (d.EventlogEntries.Count < 1)
                        dataCell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

                    dataRow.Add(dataCell1);
                    dataRow.Add(dataCell2);
                    dataRow.Add(dataCell3);
                    table.Add(dataRow);

                    // The second row reuses the cell variables but creates new instances, so the
                    // first row is left as it was.
                    dataRow = new Row();
                    dataCell1 = new Cell();
                    dataCell1.Add(OfficeApiUtil.CreateParagraph(d2.Ip + " (" + IL8NHelper._getstring(category,"S50","Changed-Old") + ")", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    dataCell2 = new Cell();
                    dataCell2.Add(OfficeApiUtil.CreateParagraph(d2.Name, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                    dataCell3 = new Cell();
                    try
                    {
                        // Events in the old row come from the old scan, so the two rows can list
                        // different entries.
                        foreach (Event log in d2.EventlogEntries)
                        {
                            string entry = log.Date + " " + log.Time + " " + log.Eventid + " " + log.Message;
                            entry = CleanUpString(entry);
                            entry = entry.Replace("\t", string.Empty);
                            dataCell3.Add(OfficeApiUtil.CreateParagraph(entry, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));
                        }
                    }
                    catch { }
                    // The empty-paragraph rule also applies to the old server's event cell.
                    if (d2.EventlogEntries.Count < 1)
                        dataCell3.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false));

                    dataRow.Add(dataCell1);
                    dataRow.Add(dataCell2);
                    dataRow.Add(dataCell3);
                    table.Add(dataRow);
                }
            }

            // With no data rows, a "No Change" row spanning the three columns is added.
            if (!didSomething)
                AddNoChangeRow(table, 3);
            else
            {
                // As in the FSMO table, the yellow status column is applied first, and the header
                // colour is reapplied on top of it.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            // The table is appended after all rows and colours are set.
            assessmentDoc.Body.Add(table);
        }

        #endregion
    }
}
