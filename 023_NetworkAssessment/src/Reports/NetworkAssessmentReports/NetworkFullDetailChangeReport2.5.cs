/*
 * Writes the change-report sections for group policies, OUs, FSMO roles and DHCP servers into a
 * Word document by comparing an older and a newer AssessmentData. Each method loads matching lists
 * from both snapshots and passes them by ref to NetworkAssessmentDiffer.ApplyDifference. It then
 * reads each item's DiffStatus: Deleted items come from the old list, and Added and Changed items
 * from the new list. A Changed item is paired with its old counterpart through the old list's
 * IndexOf. The GPO and OU methods write nested list paragraphs through AddListParagraph, while the
 * FSMO and DHCP methods build a table and hand it to OfficeWordAPIUtil with a PageChunkManager.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Utility;
using Newtonsoft.Json;
using NLog;
using Utility.Profiling;
using Directory = System.IO.Directory;
using File = System.IO.File;
using IL8N = NetworkAssessment.IL8N.IL8NHelper;
using FormDocType = Independentsoft.Office.Word.FormDocType;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using Convert = System.Convert;
using Anchor = Independentsoft.Office.Word.Anchor;
using Independentsoft.Office.Word.Drawing;
using System.Drawing;
using System.Drawing.Imaging;
using MindFusion.Diagramming.Export;
using Independentsoft.Office.Word.Enums;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using SizeF = System.Drawing.SizeF;
using Brush = System.Drawing.Brush;
using NetworkDetectiveHelper;
using Independentsoft.Office.Skins.Html.Html;
using Independentsoft.Office.Skins.Html.Skins;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Image = Independentsoft.Office.Word.Drawing.Image;
using DateTime = System.DateTime;
using MindFusion.Diagramming.Layout;
using Path = System.IO.Path;
using NetworkAssessment.SQLite.Data;
using System.Net.Mail;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Actions;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Lists, under a domain heading, each OU of the new snapshot with its GPO counts and the
        /// GPOs deleted, added or changed since the old snapshot. A first pass only decides whether
        /// any GPO changed at all, and a second pass writes the output. A domain with no GPO
        /// changes therefore gets a single centred no-change paragraph and no heading.
        /// </summary>
        public static void AddGroupPolicyList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            Profiler.Trace("Start");
            // Set by the first pass. It stays false when no old OU holds a Deleted GPO and no new
            // OU holds an Added or Changed GPO.
            var GPhasChanges = false;
            var newDomainList = newData.GetOusForDomain(newDomain.id);
            var oldDomainList = oldData.GetOusForDomain(oldDomain.id);
            // Both lists are passed by ref, and DiffStatus is read only after this call. Every
            // check below depends on the statuses left on the old and new items at this point.
            NetworkAssessmentDiffer.ApplyDifference(ref oldDomainList, ref newDomainList);

            foreach (var newDomainOu in newDomainList)
            {
                // Deleted GPOs are read only from the old OU. The matching old OU is found by the
                // old list's IndexOf, which uses the equality defined by the Ou type; new OUs with
                // no old match skip this check.
                if (oldDomainList.IndexOf(newDomainOu) >= 0)
                {
                    var oldDomainOu = oldDomainList[oldDomainList.IndexOf(newDomainOu)];
                    foreach (var gpo in oldDomainOu.GroupPolicies)
                    {
                        if (gpo.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            GPhasChanges = true;
                        }
                    }
                }
                // Added and Changed GPOs are read from the new OU. Deleted is not tested here, so
                // only the old side can report a deletion.
                foreach (var gpo in newDomainOu.GroupPolicies)
                {
                    if (gpo.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        GPhasChanges = true;
                    }
                    else if (gpo.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        GPhasChanges = true;
                    }
                }
            }

            if (GPhasChanges)
            {
                AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);
                var ouCount = newDomainList.Count;

                // Every OU in the new list is written, including unchanged ones, so the change
                // lines appear nested under their OUs within the whole tree.
                foreach (Ou newDomainOu in newDomainList)
                  {

                      var ouName = newDomainOu.Name;
                      var enabledGPOs = 0;
                      foreach (var gpo in newDomainOu.GroupPolicies)
                      {
                          // Enabled is a string compared ordinally with bool.TrueString ("True"),
                          // so any other spelling or casing counts as not enabled.
                          if (gpo.Enabled == bool.TrueString)
                          {
                              enabledGPOs++;
                          }
                      }
                      // The count suffix is added only when the OU has GPOs. For example, OU
                      // "Sales" with three GPOs, two of them enabled, becomes "Sales (3-GPO,
                      // 2-Enabled)" when the lookups return "GPO" and "Enabled".
                      if (newDomainOu.GroupPolicies.Count > 0)
                      {
                          ouName = ouName + " (" + newDomainOu.GroupPolicies.Count.ToString() + "-" + IL8N.IL8NHelper._getstring(category, "S45", "GPO") + ", " + enabledGPOs.ToString() + "-" + IL8N.IL8NHelper._getstring(category, "S46", "Enabled") + ")";
                      }
                      // The numeric argument is 0 for the domain, 1 for an OU and 2 for a GPO
                      // line, giving three levels of nesting.
                      AddListParagraph(ouName, 1, true, "Black", assessmentDoc);
                      if (oldDomainList.IndexOf(newDomainOu) >= 0)
                      {
                          var oldDomainOu = oldDomainList[oldDomainList.IndexOf(newDomainOu)];
                          // Deleted GPOs are listed first, from the old OU. Enabled ones get true
                          // and "Green", and the others get false and "Black", the same scheme as
                          // the added and changed lines below.
                          foreach (var gpo in oldDomainOu.GroupPolicies)
                          {
                              if (gpo.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                              {
                                  if (gpo.Enabled == bool.TrueString)
                                  {
                                      AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, true, "Green", assessmentDoc);
                                  }
                                  else
                                  {
                                      AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S47", "Deleted") + ")", 2, false, "Black", assessmentDoc);
                                  }
                              }
                          }
                      }
                      // Added GPOs follow the deleted ones, and changed pairs come last, so each
                      // OU's change lines appear in that order.
                      foreach (var gpo in newDomainOu.GroupPolicies)
                      {
                          if (gpo.DiffStatus == Diffable.DiffStatusOptions.Added)
                          {
                              if (gpo.Enabled == bool.TrueString)
                              {
                                  AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S48", "Added") + ")", 2, true, "Green", assessmentDoc);
                              }
                              else
                              {
                                  AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S48", "Added") + ")", 2, false, "Black", assessmentDoc);
                              }
                          }
                      }
                      foreach (var gpo in newDomainOu.GroupPolicies)
                      {
                          if (gpo.DiffStatus == Diffable.DiffStatusOptions.Changed)
                          {
                              // A Changed GPO is paired with its old version by looking up the OU
                              // and then the GPO through IndexOf on the old lists. The new line is
                              // written before the old one, and each gets its own enabled
                              // colouring, so a GPO whose Enabled value differs shows two colours.
                              var oldDomainOu = oldDomainList[oldDomainList.IndexOf(newDomainOu)];
                              var oldgpo = oldDomainOu.GroupPolicies[oldDomainOu.GroupPolicies.IndexOf(gpo)];
                              if (gpo.Enabled == bool.TrueString)
                              {
                                  AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, true, "Green", assessmentDoc);
                              }
                              else
                              {
                                  AddListParagraph(gpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S49", "Changed-New") + ")", 2, false, "Black", assessmentDoc);
                              }
                              if (oldgpo.Enabled == bool.TrueString)
                              {
                                  AddListParagraph(oldgpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, true, "Green", assessmentDoc);
                              }
                              else
                              {
                                  AddListParagraph(oldgpo.DisplayName + " (" + IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old") + ")", 2, false, "Black", assessmentDoc);
                              }
                          }
                      }
                  }
            }
            else
            {
                // Reached only when the first pass found nothing, so this paragraph replaces the
                // whole section, including the domain heading.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S51", "No Change"),
                    alignment: HorizontalAlignmentType.CENTER);
            }
            Profiler.Trace($"End");
        }

        /// <summary>
        /// Writes the domain heading and then lines only for OUs that were deleted, added or
        /// changed between the snapshots; unchanged OUs are omitted. There is no no-change
        /// fallback, so a domain without OU changes shows just its heading.
        /// </summary>
        public static void AddOuList(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            Profiler.Trace("Start");
            var newDomainList = newData.GetOusForDomain(newDomain.id);
            var oldDomainList = oldData.GetOusForDomain(oldDomain.id);
            NetworkAssessmentDiffer.ApplyDifference(ref oldDomainList, ref newDomainList);

            AddListParagraph(newDomain.Name ?? "", 0, true, "Black", assessmentDoc);
            var ouCount = newDomainList.Count;
            
            // Sorting happens after the diff and before output, so each group of lines follows
            // Ou's own ordering. List.Sort throws InvalidOperationException if Ou provides no
            // comparison.
            oldDomainList.Sort();
            newDomainList.Sort();
            foreach (var oldDomainOu in oldDomainList)
            {
                // Deleted OUs are read from the old list and written before the added and changed
                // ones.
                if (oldDomainOu.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    var oldName = oldDomainOu.Name;
                    // The status text here is the enum name from ToString, not a localized label.
                    // A deleted OU named "Finance" therefore reads "Finance (Deleted) " followed
                    // by its count description.
                    oldName = oldName + " (" + oldDomainOu.DiffStatus.ToString() + ") ";
                    var countdiscription = oldDomainOu.GetCountDescription();
                    oldName += countdiscription;

                    // A non-empty count description gets true and a red highlight; an empty one
                    // gets false, black and no highlight. The same rule applies to every line this
                    // method writes.
                    if (countdiscription != string.Empty)
                    {
                        AddListParagraph(oldName, 1, true, "Black", Independentsoft.Office.Word.HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(oldName, 1, false, "Black", assessmentDoc);
                    }

                }
            }
            foreach (var newDomainOu in newDomainList)
            {
                if (newDomainOu.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var newName = newDomainOu.Name;
                    newName = newName + " (" + newDomainOu.DiffStatus.ToString() + ") ";
                    var countdiscription = newDomainOu.GetCountDescription();
                    newName += countdiscription;
                    if (countdiscription != string.Empty)
                    {
                        AddListParagraph(newName, 1, true, "Black", Independentsoft.Office.Word.HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(newName, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            foreach (var newDomainOu in newDomainList)
            {
                if (newDomainOu.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is looked up by IndexOf on the old list, which relies on
                    // Ou equality matching the same OU across both snapshots.
                    var oldDomainOu = oldDomainList[oldDomainList.IndexOf(newDomainOu)];

                    var newName = newDomainOu.Name;
                    // Changed lines use the localized S49 and S50 labels, unlike the Deleted and
                    // Added lines above. The new line comes first, then the old one, each with its
                    // own count description.
                    newName = newName + " (" + IL8N.IL8NHelper._getstring(category, "S49", "Changed-New") + ") ";
                    var countdiscription = newDomainOu.GetCountDescription();
                    newName += countdiscription;
                    if (countdiscription != string.Empty)
                    {
                        AddListParagraph(newName, 1, true, "Black", Independentsoft.Office.Word.HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(newName, 1, false, "Black", assessmentDoc);
                    }

                    var oldName = oldDomainOu.Name;
                    oldName = oldName + " (" + IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old") + ") ";
                    countdiscription = oldDomainOu.GetCountDescription();
                    oldName += countdiscription;
                    if (countdiscription != string.Empty)
                    {
                        AddListParagraph(oldName, 1, true, "Black", Independentsoft.Office.Word.HighlightColor.Red, assessmentDoc);
                    }
                    else
                    {
                        AddListParagraph(oldName, 1, false, "Black", assessmentDoc);
                    }
                }
            }
            Profiler.Trace($"End");
        }

        /// <summary>
        /// Builds a four-column table of FSMO role changes for one domain and adds it to the
        /// document through the page chunk manager. fsmoRoles holds the old snapshot and
        /// newFsmoRoles the new one. Rows appear as deleted roles, then added roles, then changed
        /// new/old pairs.
        /// </summary>
        public static void AddFsmoRolesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType , -1, -1);
            // Four equal widths, one per heading and per cell in each row built below.
            int[] columnwidths = new int[] { 25, 25, 25, 25 };
            Independentsoft.Office.Word.Paragraph[] headings = new Independentsoft.Office.Word.Paragraph[4];
            headings[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.CENTER, true);
            headings[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S52", "Role"), HorizontalAlignmentType.CENTER, true);
            headings[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S53", "Domain Controller"), HorizontalAlignmentType.CENTER, true);
            headings[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S54", "Best Practice"), HorizontalAlignmentType.CENTER, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headings, columnwidths, "", table);
            var changesfound = false;

            var fsmoRoles = oldData.GetFsmoRolesForDomain(oldDomain.id);
            var newFsmoRoles = newData.GetFsmoRolesForDomain(newDomain.id);
            NetworkAssessmentDiffer.ApplyDifference(ref fsmoRoles, ref newFsmoRoles);

            // The first pass walks the old list to find Deleted roles. Its status column shows the
            // enum name rather than a localized label.
            for (var i = 0; i < fsmoRoles.Count; i++)
            {
                var fsmoRole = fsmoRoles[i];
                if (fsmoRole.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4];
                    row[0] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.DiffStatus.ToString() ?? "");
                    row[1] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.Role);
                    row[2] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.DomainController);
                    row[3] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.BestPractice.ToString() ?? "");
                    ReportModernUtil.CreateRowReportModernization(row, columnwidths, table);
                    changesfound = true;
                }
            }

            for (var i = 0; i < newFsmoRoles.Count; i++)
            {
                var fsmoRole = newFsmoRoles[i];
                if (fsmoRole.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Independentsoft.Office.Word.Paragraph[] row = new Independentsoft.Office.Word.Paragraph[4];
                    row[0] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.DiffStatus.ToString() ?? "");
                    row[1] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.Role);
                    row[2] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.DomainController);
                    row[3] = OfficeWordAPIUtil.CreateParagraph(fsmoRole.BestPractice.ToString() ?? "");
                    ReportModernUtil.CreateRowReportModernization(row, columnwidths, table);
                    changesfound = true;
                }
            }

            // Changed roles are written only when the old list holds a match by IndexOf. A Changed
            // role with no match adds no rows and leaves changesfound unchanged.
            for (var i = 0; i < newFsmoRoles.Count; i++)
            {
                var fsmorole = newFsmoRoles[i];
                if (fsmorole.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    if (fsmoRoles.IndexOf(fsmorole) > -1)
                    {
                        var oldFsmorole = fsmoRoles[fsmoRoles.IndexOf(fsmorole)];
                        Independentsoft.Office.Word.Paragraph[] rownew = new Independentsoft.Office.Word.Paragraph[4];
                        rownew[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S49", "Changed-New"));
                        rownew[1] = OfficeWordAPIUtil.CreateParagraph(fsmorole.Role);
                        rownew[2] = OfficeWordAPIUtil.CreateParagraph(fsmorole.DomainController);
                        rownew[3] = OfficeWordAPIUtil.CreateParagraph(fsmorole.BestPractice.ToString() ?? "");
                        ReportModernUtil.CreateRowReportModernization(rownew, columnwidths, table);

                        Independentsoft.Office.Word.Paragraph[] rowold = new Independentsoft.Office.Word.Paragraph[4];
                        rowold[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old"));
                        rowold[1] = OfficeWordAPIUtil.CreateParagraph(oldFsmorole.Role);
                        rowold[2] = OfficeWordAPIUtil.CreateParagraph(oldFsmorole.DomainController);
                        rowold[3] = OfficeWordAPIUtil.CreateParagraph(oldFsmorole.BestPractice.ToString() ?? "");
                        ReportModernUtil.CreateRowReportModernization(rowold, columnwidths, table);

                        changesfound = true;
                    }
                }
            }

            // With no changes, the table gets a single no-change row across four columns. Row 0 is
            // then recoloured, and the first entry of table.Content is removed.
            if (!changesfound)
            {
                AddNoChangeRow(table, 4);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                // With changes present, the non-header cells of column 0, the status column, are
                // shaded light grey.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);

            // assessmentDoc is forwarded by ref, so the caller sees any document reference this
            // call assigns.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace($"End");
        }

        /// <summary>
        /// Builds a three-column table of DHCP servers deleted, added or changed across the whole
        /// snapshot rather than per domain, listing each server's event-log entries in the last
        /// column. Rows are assembled cell by cell so that the event cell can hold one paragraph
        /// per entry.
        /// </summary>
        public static void AddDhcpTable(ref WordDocument assessmentDoc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType,  -1, -1);
            // The error column gets 50, twice the width of each of the other two columns.
            int[] columnwidths = new int[] { 25, 25, 50 };
            Independentsoft.Office.Word.Paragraph[] headings = new Independentsoft.Office.Word.Paragraph[3];
            headings[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S55", "IP Addresses"), HorizontalAlignmentType.CENTER, true);
            headings[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S56", "Server Name"), HorizontalAlignmentType.CENTER, true);
            headings[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S57", "Errors (last 24 hours)"), HorizontalAlignmentType.CENTER, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headings, columnwidths, "", table);
            var changesfound = false;

            // dhcpRoles is the old snapshot and newDhcpRoles the new one. Deleted rows are read
            // from the first list, and Added and Changed rows from the second.
            var dhcpRoles = oldData.GetDhcpServers();
            var newDhcpRoles = newData.GetDhcpServers();
            NetworkAssessmentDiffer.ApplyDifference(ref dhcpRoles, ref newDhcpRoles);

            foreach (var dts in dhcpRoles)
            {
                if (dts.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    changesfound = true;

                    Row dtableRow = new Row();
                    Cell cc = new Cell();
                    // The status label is appended to the IP in the first cell, giving the IP
                    // followed by " (Deleted)" when the lookup returns "Deleted".
                    cc.Add(OfficeWordAPIUtil.CreateParagraph(dts.Ip + " (" + IL8N.IL8NHelper._getstring(category, "S47", "Deleted") + ")"));
                    Cell rr = new Cell();
                    rr.Add(OfficeWordAPIUtil.CreateParagraph(dts.Name));
                    Cell ev = new Cell();
                    // Each event becomes its own paragraph of date, time, event id and message
                    // joined by single spaces. The text is passed through CleanUpString and then
                    // stripped of tab characters. Any exception while enumerating ends the loop
                    // silently and keeps the paragraphs already added.
                    try
                    {
                        foreach (var evt in dts.EventlogEntries)
                        {
                            var ss = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                            ss = CleanUpString(ss);
                            ss = ss.Replace("\t", string.Empty);

                            ev.Add(OfficeWordAPIUtil.CreateParagraph(ss));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    // A server with no events still gets an empty paragraph in its cell, because a
                    // Word table cell needs at least one paragraph to be valid.
                    if (dts.EventlogEntries.Count < 1)
                    {
                        ev.Add(OfficeWordAPIUtil.CreateParagraph(""));

                    }
                    dtableRow.Add(cc);
                    dtableRow.Add(rr);
                    dtableRow.Add(ev);
                    table.Add(dtableRow);
                }
            }
            foreach (var dts in newDhcpRoles)
            {
                if (dts.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    changesfound = true;

                    // Added servers are built the same way as deleted ones, with the Added label
                    // on the IP.
                    Row dtableRow = new Row();
                    Cell cc = new Cell();
                    cc.Add(OfficeWordAPIUtil.CreateParagraph(dts.Ip + " (" + IL8N.IL8NHelper._getstring(category, "S48", "Added") + ")"));
                    Cell rr = new Cell();
                    rr.Add(OfficeWordAPIUtil.CreateParagraph(dts.Name));
                    Cell ev = new Cell();
                    try
                    {
                        foreach (var evt in dts.EventlogEntries)
                        {
                            var ss = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                            ss = CleanUpString(ss);
                            ss = ss.Replace("\t", string.Empty);

                            ev.Add(OfficeWordAPIUtil.CreateParagraph(ss));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    if (dts.EventlogEntries.Count < 1)
                        ev.Add(OfficeWordAPIUtil.CreateParagraph(""));
                    dtableRow.Add(cc);
                    dtableRow.Add(rr);
                    dtableRow.Add(ev);
                    table.Add(dtableRow);
                }
            }

            foreach (var dts in newDhcpRoles)
            {

                if (dts.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    changesfound = true;
                    // The old server is fetched by IndexOf on the old list, which relies on the
                    // item's equality matching the same server in both snapshots.
                    var olddts = dhcpRoles[dhcpRoles.IndexOf(dts)];

                    Row dtableRow = new Row();
                    Cell cc = new Cell();
                    cc.Add(OfficeWordAPIUtil.CreateParagraph(dts.Ip + " (" + IL8N.IL8NHelper._getstring(category, "S49", "Changed-New") + ")"));
                    Cell rr = new Cell();
                    rr.Add(OfficeWordAPIUtil.CreateParagraph(dts.Name));
                    Cell ev = new Cell();
                    try
                    {
                        foreach (var evt in dts.EventlogEntries)
                        {
                            var ss = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                            ss = CleanUpString(ss);
                            ss = ss.Replace("\t", string.Empty);
                            

                            ev.Add(OfficeWordAPIUtil.CreateParagraph(ss));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                  

                    if (dts.EventlogEntries.Count < 1)
                    {
                        ev.Add(OfficeWordAPIUtil.CreateParagraph(""));
                    }
                    dtableRow.Add(cc);
                    dtableRow.Add(rr);
                    dtableRow.Add(ev);
                    table.Add(dtableRow);
                    // The old row reuses the variables but gets new Row and Cell objects, so the
                    // two rows share no cells. Its events come from the old server's entries.
                    dtableRow = new Row();
                    cc = new Cell();
                    cc.Add(OfficeWordAPIUtil.CreateParagraph(olddts.Ip + " (" + IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old") + ")"));
                    rr = new Cell();
                    rr.Add(OfficeWordAPIUtil.CreateParagraph(olddts.Name));
                    ev = new Cell();
                    try
                    {
                        foreach (var evt in olddts.EventlogEntries)
                        {
                            var ss = evt.Date + " " + evt.Time + " " + evt.Eventid + " " + evt.Message;
                            ss = CleanUpString(ss);
                            ss = ss.Replace("\t", string.Empty);

                            ev.Add(OfficeWordAPIUtil.CreateParagraph(ss));
                        }
                    }
                    catch
                    {
                        // ignored
                    }

                    if (olddts.EventlogEntries.Count < 1)
                        ev.Add(OfficeWordAPIUtil.CreateParagraph(""));
                    dtableRow.Add(cc);
                    dtableRow.Add(rr);
                    dtableRow.Add(ev);
                    table.Add(dtableRow);
                }
            }



            // Same no-change handling as the FSMO table, with the no-change row spanning three
            // columns instead of four.
            if (!changesfound)
            {
                AddNoChangeRow(table, 3);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            OfficeWordAPIUtil.TableTextSize(table);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace($"End");
        }
    }
}
