/*
 * Builds three change-comparison tables for a Word report, one each for Exchange servers, Mac
 * databases and printers, by comparing an older assessment of a domain with a newer one. Each
 * method follows the same path: it builds a styled table with a header row, pulls the item list
 * for the matching domain out of each assessment's per-domain dictionary, and passes both lists to
 * NetworkAssessmentDiffer.ApplyDifference, which marks each item's DiffStatus. It then writes rows
 * in a fixed order: Deleted items from the old side, Added items from the new side, then a
 * Changed-New and Changed-Old pair for each changed item. If nothing differs, the header is
 * dropped and a no-change row is shown instead. The finished table is passed to the shared page
 * chunk manager so it lands in assessmentDoc.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Windows;
using System.Drawing;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NLog;
using Utility.Profiling;
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Writes the Exchange server change table for one domain pair. The result goes into
        /// assessmentDoc through pcm rather than being returned.
        /// </summary>
        public static void AddExchangeServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            // The Start and End traces bracket the whole method, so profiling covers data lookup,
            // diffing and table layout together.
            Profiler.Trace("Start");
            // The table type passed here has to match the one given to the header row below, so
            // the header and body share one style.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            
            // The widths add up to 100 (20 + 40 + 40), so they read as percentage shares of the
            // row: a narrow status column and two wider data columns.
            int[] columnWidth = new int[] { 20, 40, 40 };
            Paragraph[] header_paragraphs = new Paragraph[3];
            header_paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "Server Type"), HorizontalAlignmentType.Center, true, false, false);
            // The header goes in first, so it is row 0; the no-change branch below depends on that
            // when it removes row 0.
            ReportModernUtil.CreateHeaderRowReportModernization(header_paragraphs, columnWidth, "", table, largeHeader: true, hiddenHeader: false, OfficeWordAPIUtil.ReportModernizationTableType);
            
            // Set by any loop that writes a row. It alone decides between the no-change layout and
            // the shaded status column at the end.
            bool has_diffs = false;
            // Both assessments return dictionaries keyed by domain name. Each side looks up its
            // own domain's name, because the two domains are separate objects.
            var oldList = oldData.GetExchangeServers(true);
            var newList = newData.GetExchangeServers(true);
            var currentlist = new List<ExchangeServer>();
            var previouslist = new List<ExchangeServer>();
            // If a domain has no entry, its list stays empty, and every item on the other side is
            // left for the differ to classify against nothing.
            if (oldList.ContainsKey(oldDomain.name))
                previouslist.AddRange(oldList[oldDomain.name]);
            if (newList.ContainsKey(newDomain.name))
                currentlist.AddRange(newList[newDomain.name]);
            // Boxing the lists as object keeps references to the same List instances. The loops
            // below read the original list variables, so they see the DiffStatus marks that
            // ApplyDifference sets on the items inside them.
            object oldObject = previouslist;
            object newObject = currentlist;
            // Must run before the three loops: they branch only on DiffStatus, which is what this
            // call sets on the items of both lists.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);
            // Deleted items exist only in the old list, so this pass walks previouslist. Their
            // rows come first in the table.
            for (int i = 0; i < previouslist.Count; ++i)
            {
                ExchangeServer cur = previouslist[i];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paragraphs = new Paragraph[3];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // Added items are looked for in the new list. They follow all Deleted rows whatever
            // their position in the source data.
            for (int x = 0; x < currentlist.Count; ++x)
            {
                ExchangeServer cur = currentlist[x];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paragraphs = new Paragraph[3];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // A third pass over the new list picks out Changed items, so changed pairs always come
            // after every Added row.
            for (int j = 0; j < currentlist.Count; ++j)
            {
                ExchangeServer cur = currentlist[j];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // IndexOf uses the element type's equality to find the old counterpart of a
                    // changed item. This works only if the differ's paired items compare equal; a
                    // -1 index would make the list indexer throw ArgumentOutOfRangeException.
                    ExchangeServer old = previouslist[previouslist.IndexOf(cur)];
                    // Each change produces two adjacent rows: the new values first, labelled
                    // Changed-New, then the old values, labelled Changed-Old, so readers see the
                    // current state above the previous one.
                    Paragraph[] paragraphss = new Paragraph[3];
                    paragraphss[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[1] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[2] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphss, columnWidth, table, "", 1);
                    Paragraph[] paragraphs = new Paragraph[3];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(old.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(old.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // When no row was written, the table holds only the header. AddNoChangeRow appends the
            // placeholder for three columns.
            if (!has_diffs)
            {
                AddNoChangeRow(table, 3);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                // Removing row 0 drops the header, leaving only what AddNoChangeRow appended, so
                // an unchanged section shows no empty column headings. Row 0 is recoloured first,
                // before the removal shifts the rows.
                table.Content.RemoveAt(0);
            }
            else
            {
                // Only when there are real rows is the status column (index 0) shaded, setting the
                // Deleted/Added/Changed labels apart from the data columns.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            // Text sizing is applied before this call, so the table handed to pcm is final. The
            // call places it in the document passed by ref.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");
        }
        /// <summary>
        /// Writes the Mac database change table, using the same steps as the Exchange table but
        /// with five columns per item.
        /// </summary>
        public static void AddMacDatabaseServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            
            // Five widths that sum to 100 (15 + 15 + 25 + 25 + 20). Every header and data row must
            // supply exactly five paragraphs to line up with them.
            int[] columnWidth = new int[] { 15, 15, 25, 25, 20 };
            Paragraph[] header_paragraphs = new Paragraph[5];
            header_paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S83", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "Server Name"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S516", "Database Name"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Version"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(header_paragraphs, columnWidth, "", table, largeHeader: true, hiddenHeader: false, OfficeWordAPIUtil.ReportModernizationTableType);
            
            bool has_diffs = false;
            // Mac databases come from a dedicated by-domain lookup and are keyed by the plain
            // domain name, unlike the printer lookup further down.
            var oldList = oldData.GetMacDatabasesByDomain();
            var newList = newData.GetMacDatabasesByDomain();
            var currentlist = new List<NetworkAssessment.macos.MacDatabase>();
            var previouslist = new List<NetworkAssessment.macos.MacDatabase>();
            // A domain missing from either dictionary leaves that list empty instead of throwing,
            // because ContainsKey guards the indexer.
            if (oldList.ContainsKey(oldDomain.name))
                previouslist.AddRange(oldList[oldDomain.name]);
            if (newList.ContainsKey(newDomain.name))
                currentlist.AddRange(newList[newDomain.name]);
            object oldObject = previouslist;
            object newObject = currentlist;
            // Marks each MacDatabase's DiffStatus. The Deleted, Added and Changed passes below
            // depend on these marks alone.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);
            for (int i = 0; i < previouslist.Count; ++i)
            {
                NetworkAssessment.macos.MacDatabase cur = previouslist[i];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.IpAddress, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.ComputerName, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            for (int x = 0; x < currentlist.Count; ++x)
            {
                NetworkAssessment.macos.MacDatabase cur = currentlist[x];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.IpAddress, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.ComputerName, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // Changed databases are listed after every Added row, each as a new-then-old pair
            // covering IP address, computer name, database name and version.
            for (int j = 0; j < currentlist.Count; ++j)
            {
                NetworkAssessment.macos.MacDatabase cur = currentlist[j];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Finds the old record by equality, as in the Exchange table. Only the fields
                    // shown in the row are written out, whatever made the item count as changed.
                    NetworkAssessment.macos.MacDatabase old = previouslist[previouslist.IndexOf(cur)];
                    Paragraph[] paragraphss = new Paragraph[5];
                    paragraphss[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[1] = OfficeWordAPIUtil.CreateParagraph(cur.IpAddress, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[2] = OfficeWordAPIUtil.CreateParagraph(cur.ComputerName, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[3] = OfficeWordAPIUtil.CreateParagraph(cur.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[4] = OfficeWordAPIUtil.CreateParagraph(cur.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphss, columnWidth, table, "", 1);
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(old.IpAddress, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(old.ComputerName, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(old.Name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(old.Version, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // The same no-change handling as above, sized for five columns, so the placeholder
            // spans the full table width.
            if (!has_diffs)
            {
                AddNoChangeRow(table, 5);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");
        }
        /// <summary>
        /// Writes the printer change table. Printer dictionaries are keyed by a decorated domain
        /// name, and the list variables are used the other way round from the two methods above.
        /// </summary>
        public static void AddPrintersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            
            // Five equal columns of 20, again adding up to 100.
            int[] columnWidth = new int[] { 20, 20, 20, 20, 20 };
            Paragraph[] header_paragraphs = new Paragraph[5];
            header_paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S78", "Printer Name"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S79", "Printer Server"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S80", "Location"), HorizontalAlignmentType.Center, true, false, false);
            header_paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "Comment"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(header_paragraphs, columnWidth, "", table, largeHeader: true, hiddenHeader: false, OfficeWordAPIUtil.ReportModernizationTableType);
            
            bool has_diffs = false;
            // Both calls pass true, like the Exchange lookup. The dictionaries they return are
            // keyed differently from the Mac database ones, as the key building below shows.
            var oldList = oldData.GetPrinters(true);
            var newList = newData.GetPrinters(true);
            var currentlist = new List<SqlPrinter>();
            var previouslist = new List<SqlPrinter>();
            // Builds the lookup key. Any domain other than "No Domain" or "Other" is upper-cased,
            // so "corp" becomes "CORP (from WMI)". For those two names the Name member is used
            // instead, and the suffix is always added.
            string prevName = (oldDomain.name != "No Domain" && oldDomain.name != "Other" ? oldDomain.name.ToUpper() : oldDomain.Name) + " (from WMI)";
            if (oldList.ContainsKey(prevName))
                currentlist.AddRange(oldList[prevName]);
            // The new-side key is built the same way, so both lookups follow one naming rule even
            // when the two domains differ in case.
            string curName = (newDomain.name != "No Domain" && newDomain.name != "Other" ? newDomain.name.ToUpper() : newDomain.Name) + " (from WMI)";
            if (newList.ContainsKey(curName))
                previouslist.AddRange(newList[curName]);
            // Here the old-data printers are in currentlist and passed as the old object, and the
            // new-data printers are in previouslist. The loops below read the variables in that
            // same swapped way.
            object oldObject = currentlist;
            object newObject = previouslist;
            // Marks DiffStatus on the printers in both lists before the loops run.
            NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);
            // Walks currentlist, which holds the old-data printers, for Deleted entries, so
            // removed printers come from the earlier assessment.
            for (int i = 0; i < currentlist.Count; ++i)
            {
                SqlPrinter cur = currentlist[i];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.hostname, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(cur.location, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(cur.comment, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // Walks previouslist, which holds the new-data printers, for Added entries.
            for (int x = 0; x < previouslist.Count; ++x)
            {
                SqlPrinter cur = previouslist[x];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(cur.name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(cur.hostname, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(cur.location, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(cur.comment, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // Changed printers are also taken from the new-data list. Each produces a Changed-New
            // row followed by a Changed-Old row.
            for (int y = 0; y < previouslist.Count; ++y)
            {
                SqlPrinter cur = previouslist[y];
                if (cur.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old counterpart is looked up by equality in the old-data list
                    // (currentlist). A printer that does not compare equal to its differ pair
                    // would give -1 here.
                    SqlPrinter old = currentlist[currentlist.IndexOf(cur)];
                    Paragraph[] paragraphss = new Paragraph[5];
                    paragraphss[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[1] = OfficeWordAPIUtil.CreateParagraph(cur.name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[2] = OfficeWordAPIUtil.CreateParagraph(cur.hostname, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[3] = OfficeWordAPIUtil.CreateParagraph(cur.location, HorizontalAlignmentType.Center, false, false, false);
                    paragraphss[4] = OfficeWordAPIUtil.CreateParagraph(cur.comment, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphss, columnWidth, table, "", 1);
                    Paragraph[] paragraphs = new Paragraph[5];
                    paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(old.name, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(old.hostname, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(old.location, HorizontalAlignmentType.Center, false, false, false);
                    paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(old.comment, HorizontalAlignmentType.Center, false, false, false);
                    ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidth, table, "", 1);
                    has_diffs = true;
                }
            }
            // With no printer differences, the header is replaced by a five-column no-change row,
            // the same as in the other two tables.
            if (!has_diffs)
            {
                AddNoChangeRow(table, 5);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            // Text size is set last, after all rows and colours, so it also covers the no-change
            // row.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");
        }
    }
}
