/*
 * Builds change tables for a Word assessment report by comparing one domain's Exchange servers,
 * printers and time servers between an older and a newer assessment. Each method takes the same
 * path: it makes a header row and pulls the domain's entries from both data sets into lists.
 * NetworkAssessmentDiffer.ApplyDifference then marks each entry's DiffStatus, and the method
 * writes Deleted rows from the old list, Added rows from the new list, and for each Changed entry
 * a new row followed by its matching old row. If nothing differs, the table gets a no-change row
 * and loses its header; otherwise the status column is shaded. All labels come from IL8NHelper
 * using the class's shared category field, and the finished table goes to the document through the
 * PageChunkManager.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {

        /// <summary>
        /// Adds a three-column table of Exchange server changes for one domain. Each side is looked
        /// up with its own domain object's name, so the old and new domains do not need to share
        /// one object. The column headed Server Type is filled from each server's Version.
        /// </summary>
        public static void AddExchangeServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Table t = OfficeWordAPIUtil.BasicTable();

            // The widths sum to 100 and must have one entry per header paragraph and per paragraph
            // in every data row built below.
            int[] headerWidths = { 20, 40, 40 };
            Paragraph[] headerParagraphs = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59","Computer Name"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77","Server Type"), HorizontalAlignmentType.Left, true, false, false) };
            // This header is the first row the method adds; the no-change branch at the end
            // depends on that when it removes content index 0.
            OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, headerWidths, "", t);

            // Set by every row written below, and read at the end to choose between the no-change
            // layout and the shaded status column.
            bool foundDiff = false;
            var oldExChangeServers = oldData.GetExchangeServers(true);
            var newExchangeServers = newData.GetExchangeServers(true);


            List<ExchangeServer> newEx = new List<ExchangeServer>();
            List<ExchangeServer> oldEx = new List<ExchangeServer>();
            // A domain with no entry in the lookup leaves its list empty instead of failing on the
            // indexer, so a domain found in only one assessment is still diffed against an empty
            // side.
            if (oldExChangeServers.ContainsKey(oldDomain.name))
            {
                oldEx.AddRange(oldExChangeServers[oldDomain.name]);
            }
            
            if (newExchangeServers.ContainsKey(newDomain.name))
            {
                newEx.AddRange(newExchangeServers[newDomain.name]);
            }

            // The lists are passed by ref, so the differ can set DiffStatus on them or replace
            // them. The loops below read the lists only after this call returns.
            NetworkAssessmentDiffer.ApplyDifference(ref oldEx, ref newEx);
            // Row order is fixed: Deleted entries in old-list order, then Added entries in
            // new-list order, then Changed pairs. Example: old {A, B} and new {B', C}, with B
            // changed, give Deleted A, Added C, Changed-New B', Changed-Old B.
            for (var i = 0; i < oldEx.Count; i++)
            {
                var ex = oldEx[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Version, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newEx.Count; i++)
            {
                var ex = newEx[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Version, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newEx.Count; i++)
            {
                var ex = newEx[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // IndexOf uses the element type's equality, so a Changed entry must compare
                    // equal to its old counterpart for the old values to be found. The new row is
                    // written before the old one, which keeps each pair adjacent.
                    int indexInOld = oldEx.IndexOf(ex);
                    var oldVersion = oldEx[indexInOld];

                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Version, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);

                    Paragraph[] paras2 = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.Version, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras2, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            // When no row was written, AddNoChangeRow gets the column count (3 here), row 0 is
            // recoloured, and content index 0, the header added at the start, is removed.
            if (!foundDiff)
            {
                AddNoChangeRow(t, 3);
                OfficeWordAPIUtil.SetRowColor(t, 0, "white", "tablecolor");

                t.Content.RemoveAt(0);
                
            } else
            {
                // Shades only column 0, the status column, in non-header rows, so the Deleted,
                // Added and Changed labels stand apart from the data.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(t, 0, System.Drawing.Color.LightGray);
            }

            // Text sizing runs for both branches and must stay after every row is added, since the
            // table is then handed to the document through pcm.
            OfficeWordAPIUtil.TableTextSize(t);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);
        }

        /// <summary>
        /// Adds a five-column printer change table. Unlike the Exchange and time server tables,
        /// printers are looked up by a label built from the domain plus a " (from WMI)" suffix, not
        /// by the plain domain name.
        /// </summary>
        public static void AddPrintersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Table t = OfficeWordAPIUtil.BasicTable();

            // Five equal widths of 20 make 100, one for each header and for each field in the data
            // rows.
            int[] headerWidths = { 20, 20, 20, 20, 20};
            Paragraph[] headerParagraphs = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S78","Printer Name"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S79","Printer Server"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S80","Location"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81","Comment"), HorizontalAlignmentType.Left, true, false, false)
                                             };
            OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, headerWidths, "", t);

            bool foundDiff = false;
            var oldPrinters = oldData.GetPrinters(true);
            var newPrinters = newData.GetPrinters(true); 


            List<SqlPrinter> oldPs = new List<SqlPrinter>();
            List<SqlPrinter> newPs = new List<SqlPrinter>();
            // Key rule: the names "No Domain" and "Other" use the Name property unchanged, and any
            // other domain uses name upper-cased; both then get " (from WMI)" appended. Example:
            // name "corp.local" becomes "CORP.LOCAL (from WMI)". A key that does not match leaves
            // the list empty and does not throw.
            string oldDomName = (oldDomain.name == "No Domain" || oldDomain.name == "Other") ? oldDomain.Name : oldDomain.name.ToUpper();
            oldDomName += " (from WMI)";
            if (oldPrinters.ContainsKey(oldDomName))
            {
                oldPs.AddRange(oldPrinters[oldDomName]);
            }

            // The same key rule is applied to the new domain separately, because the two
            // assessments carry their own domain objects.
            string newDomName = (newDomain.name == "No Domain" || newDomain.name == "Other") ? newDomain.Name : newDomain.name.ToUpper();
            newDomName += " (from WMI)";
            if (newPrinters.ContainsKey(newDomName))
            {
                newPs.AddRange(newPrinters[newDomName]);
            }

            // The diff must run before the loops, which read only the DiffStatus that it sets.
            NetworkAssessmentDiffer.ApplyDifference(ref oldPs, ref newPs);
            // Deleted printers can exist only in the old list, so this loop scans oldPs; the Added
            // and Changed loops scan newPs.
            for (var i = 0; i < oldPs.Count; i++)
            {
                var ex = oldPs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.hostname, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.location, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.comment, HorizontalAlignmentType.Left, false, false, false)
                    };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newPs.Count; i++)
            {
                var ex = newPs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.hostname, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.location, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.comment, HorizontalAlignmentType.Left, false, false, false)
                    };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newPs.Count; i++)
            {
                var ex = newPs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Pairs the changed printer with its old entry through the type's equality.
                    // Both rows list name, hostname, location and comment in the same order, so
                    // the values line up under the five headers.
                    int indexInOld = oldPs.IndexOf(ex);
                    var oldVersion = oldPs[indexInOld];

                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.hostname, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.location, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.comment, HorizontalAlignmentType.Left, false, false, false)
                    };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);

                    Paragraph[] paras2 = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.hostname, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.location, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.comment, HorizontalAlignmentType.Left, false, false, false)
                    };

                    OfficeWordAPIUtil.CreateRow(paras2, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            // Same no-change handling as the Exchange table, but with 5 columns so the row fills
            // the wider table.
            if (!foundDiff)
            {
                AddNoChangeRow(t, 5);
                OfficeWordAPIUtil.SetRowColor(t, 0, "white", "tablecolor");

                t.Content.RemoveAt(0);

            }
            else
            {
                // Only column 0 is shaded, leaving the four printer fields unshaded.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(t, 0, System.Drawing.Color.LightGray);
            }

            // Sizing and hand-off come last, after all rows, exactly as in the other two tables.
            OfficeWordAPIUtil.TableTextSize(t);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);
        }

        /// <summary>
        /// Adds a three-column time server change table. Like the Exchange table it is looked up by
        /// the plain domain name, and it shows each server's name and IP address.
        /// </summary>
        public static void AddTimeServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Table t = OfficeWordAPIUtil.BasicTable();

            // 33 + 34 + 33 keeps the three widths at a total of 100.
            int[] headerWidths = { 33, 34, 33 };
            Paragraph[] headerParagraphs = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82","Time Server Name"), HorizontalAlignmentType.Left, true, false, false),
                                             OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S83", "IP Address"), HorizontalAlignmentType.Left, true, false, false) };
            OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, headerWidths, "", t);

            var oldTimeServers = oldData.GetTimeServers(true);
            var newTimeServers = newData.GetTimeServers(true);


            List<TimeServer> newTs = new List<TimeServer>();
            List<TimeServer> oldTs = new List<TimeServer>();
            // A domain missing from either assessment's lookup simply leaves that side's list
            // empty.
            if (oldTimeServers.ContainsKey(oldDomain.name))
            {
                oldTs.AddRange(oldTimeServers[oldDomain.name]);
            }

            if (newTimeServers.ContainsKey(newDomain.name))
            {
                newTs.AddRange(newTimeServers[newDomain.name]);
            }

            // Runs before foundDiff is declared; only the flag's value after the three loops
            // matters.
            NetworkAssessmentDiffer.ApplyDifference(ref oldTs, ref newTs);
            bool foundDiff = false;
            // Same fixed order as the other tables: Deleted from the old list, then Added and
            // Changed from the new list.
            for (var i = 0; i < oldTs.Count; i++)
            {
                var ex = oldTs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Ipaddress, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newTs.Count; i++)
            {
                var ex = newTs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Ipaddress, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            for (var i = 0; i < newTs.Count; i++)
            {
                var ex = newTs[i];
                if (ex.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old entry is found by the element type's equality, so the Changed-Old
                    // row shows the earlier Name and Ipaddress right under the new values.
                    int indexInOld = oldTs.IndexOf(ex);
                    var oldVersion = oldTs[indexInOld];

                    Paragraph[] paras = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(ex.Ipaddress, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras, headerWidths, t, 1);

                    Paragraph[] paras2 = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.Name, HorizontalAlignmentType.Left, false, false, false),
                                          OfficeWordAPIUtil.CreateParagraph(oldVersion.Ipaddress, HorizontalAlignmentType.Left, false, false, false) };

                    OfficeWordAPIUtil.CreateRow(paras2, headerWidths, t, 1);
                    foundDiff = true;
                }
            }

            // With no differences, the header added first is dropped and only the no-change row
            // spanning 3 columns is kept.
            if (!foundDiff)
            {
                AddNoChangeRow(t, 3);
                OfficeWordAPIUtil.SetRowColor(t, 0, "white", "tablecolor");

                t.Content.RemoveAt(0);

            } else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(t, 0, System.Drawing.Color.LightGray);
            }

            // Must remain after the branch above so that the no-change row or the shaded rows are
            // sized together with the rest of the table.
            OfficeWordAPIUtil.TableTextSize(t);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);
        }
    }
}
