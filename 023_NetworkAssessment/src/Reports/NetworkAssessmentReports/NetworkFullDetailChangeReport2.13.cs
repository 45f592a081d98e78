/*
 * Builds the Word tables that compare a current assessment with an earlier one, covering Linux NFS
 * shares, Mac shares and internet access for this partial report class. Each method starts a
 * modern-style table with a two-column header at widths 50 and 50, fills it with rows, applies the
 * table text size and hands the table to AddTableMultiOrSingleCountingColumns with the page chunk
 * manager. Profiler traces wrap each method. The two share tables list only the host and share
 * pairs that differ between the runs, tagged Added or Deleted, and fall back to a no-change row
 * when nothing differs. The internet table places one cell for each run side by side.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using LumenWorks.Framework.IO.Csv;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Escher;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using Utility.Profiling;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word.FormFields;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// Each row of the NFS table is a host, with all its changed shares stacked as paragraphs
        /// in the second cell. The domains are matched by id, so the old and new domain objects can
        /// carry different ids for the same network.
        /// </summary>
        public static void AddNFSSharesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] headerColumnWidths = new int[] { 50, 50 };
            Paragraph[] headerRowParagraphs = new Paragraph[2];

            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Hosted By"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S511", "Share Directory"), HorizontalAlignmentType.Center, true, false, false);


            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerColumnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            var isUpdated = false;
            // Each returned row is indexed as domain, host, share, and only indices 1 and 2 are
            // used below.
            var nfsRowsCurrent = newData.GetNetworkFileSystemShareLinuxByDomain(newDomain.id); // domain - host - share
            var nfsRowsOld = oldData.GetNetworkFileSystemShareLinuxByDomain(oldDomain.id); // domain - host - share

            // A share counts as added when no old row has the same host and share, and as deleted
            // in the opposite case; the domain column is ignored. Exists scans the whole other
            // list for each row. For example, current {(h1,/a),(h1,/b)} and old {(h1,/a)} give one
            // added pair (h1,/b) and no deleted pairs.
            var addedRows = nfsRowsCurrent.Where(r1 => !nfsRowsOld.Exists(r2 => r2[1] == r1[1] && r2[2] == r1[2])).ToList();
            var deletedRows = nfsRowsOld.Where(r1 => !nfsRowsCurrent.Exists(r2 => r2[1] == r1[1] && r2[2] == r1[2])).ToList();

            // Groups the changes as host to share to status. A pair cannot be both added and
            // deleted, so Add only meets an existing key if one list repeats a pair, and
            // Dictionary.Add then throws ArgumentException.
            var rows = new Dictionary<string, Dictionary<string, Diffable.DiffStatusOptions>>();
            foreach (var r in addedRows)
            {
                var host = r[1];
                var share = r[2];
                if (!rows.ContainsKey(host))
                {
                    rows[host] = new Dictionary<string, Diffable.DiffStatusOptions>();
                }
                rows[host].Add(share, Diffable.DiffStatusOptions.Added);
            }
            foreach (var r in deletedRows)
            {
                var host = r[1];
                var share = r[2];
                if (!rows.ContainsKey(host))
                {
                    rows[host] = new Dictionary<string, Diffable.DiffStatusOptions>();
                }
                rows[host].Add(share, Diffable.DiffStatusOptions.Deleted);
            }


            // Hosts are sorted with the default string comparer, so each host gets exactly one
            // table row.
            foreach (var r in rows.OrderBy(r => r.Key))
            {
                Cell domainCell = new Cell();
                Cell sharesCell = new Cell();
                //Para
                domainCell.Add(OfficeWordAPIUtil.CreateParagraph(r.Key, HorizontalAlignmentType.Center, false, false, false));
                foreach (var s in r.Value.Keys)
                {
                    // Only Added or Deleted are ever stored, so one of the two labels is always
                    // appended.
                    string diffLabel = "";
                    Diffable.DiffStatusOptions diff = r.Value[s];
                    if (diff == (Diffable.DiffStatusOptions.Added))
                    {
                        diffLabel = " (" + IL8NHelper._getstring(category, "S48", "Added") + ")";
                    }
                    else if (diff == Diffable.DiffStatusOptions.Deleted)
                    {
                        diffLabel = " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")";

                    }
                    // The label is appended to the share text, e.g. "/b (Added)", and is looked up
                    // through the localisation helper.
                    sharesCell.Add(OfficeWordAPIUtil.CreateParagraph(s + diffLabel, HorizontalAlignmentType.Center, false, false, false));
                }

                //Row/Cell
                Row row1 = new Row();
               
                row1.Add(domainCell);
                row1.Add(sharesCell);
                // Passes the filled host cell and shares cell to the table helper as one row.
                ReportModernUtil.AddRowToTableReportModernization(table, row1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // A non-empty dictionary means at least one pair was added or deleted.
            isUpdated = rows.Count > 0;
            if (!isUpdated)
            {
                // With no changes, a no-change row is added, the row at index 0 is recoloured, and
                // then the first content element is removed. The removal must come after the
                // colour call, because that call addresses index 0.
                AddNoChangeRow(table, 5);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            { // set the color of the first column non-headers, only when there are changes
                // The grey shading of the host column is applied only when real change rows exist.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");
        }
        /// <summary>
        /// Mac shares are compared as flat host and share pairs, with one table row per pair rather
        /// than one row per host. Nothing is sorted: all added rows come first, in the order of the
        /// new data, followed by the deleted rows.
        /// </summary>
        public static void AddMacSharesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] headerColumnWidths = new int[] { 50, 50 };
            Paragraph[] headerRowParagraphs = new Paragraph[2];

            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Hosted By"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S511", "Share Directory"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerColumnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            var isUpdated = false;
            // The share data is keyed by domain Name rather than id, and each entry maps a host to
            // its list of shares.
            var old = oldData.GetMacShareDataByDomain();
            var current = newData.GetMacShareDataByDomain();
            // A domain missing from a snapshot is treated as having no shares. If the old snapshot
            // lacks the domain and the new one has host H with shares A and B, the result is two
            // Added rows.
            var OldDomainShares = old.ContainsKey(oldDomain.Name) ? old[oldDomain.Name] : new Dictionary<string, List<string>>();
            var NewDomainShares = current.ContainsKey(newDomain.Name) ? current[newDomain.Name] : new Dictionary<string, List<string>>();

            // Flattens host to list into (host, share) tuples so that the two snapshots can be
            // compared pair by pair.
            List<Tuple<string, string>> oldShares = new List<Tuple<string, string>>();
            
            foreach (var k in OldDomainShares.Keys)
            {
                foreach (var s in OldDomainShares[k])
                {
                    oldShares.Add(new Tuple<string, string>(k, s));
                }
            }
            List<Tuple<string, string>> newShares = new List<Tuple<string, string>>();
            foreach (var k in NewDomainShares.Keys)
            {
                foreach (var s in NewDomainShares[k])
                {
                    newShares.Add(new Tuple<string, string>(k, s));
                }
            }
            // Tuple equality compares item values, so Contains matches equal host and share
            // strings. These queries are lazy and are evaluated again by the Any calls further
            // down.
            var addedRows = newShares.Where(s => !oldShares.Contains(s));
            var deletedRows = oldShares.Where(s => !newShares.Contains(s));
            // A repeated pair in the new data produces a repeated Added row, because no
            // de-duplication happens here.
            foreach (var tuple in addedRows)
            {
                var host = tuple.Item1;
                var share = tuple.Item2;
                Row row = new Row();
                Cell hostnameCell = new Cell();
                Cell shareCell = new Cell();
                row.Add(hostnameCell);
                row.Add(shareCell);
                hostnameCell.Add(OfficeWordAPIUtil.CreateParagraph(host, HorizontalAlignmentType.Center, false, false, false));
                shareCell.Add(OfficeWordAPIUtil.CreateParagraph(share + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")", HorizontalAlignmentType.Center, false, false, false));
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            foreach (var tuple in deletedRows)
            {
                var host = tuple.Item1;
                var share = tuple.Item2;
                Row row = new Row();
                Cell hostnameCell = new Cell();
                Cell shareCell = new Cell();
                row.Add(hostnameCell);
                row.Add(shareCell);
                hostnameCell.Add(OfficeWordAPIUtil.CreateParagraph(host, HorizontalAlignmentType.Center, false, false, false));
                shareCell.Add(OfficeWordAPIUtil.CreateParagraph(share + " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")", HorizontalAlignmentType.Center, false, false, false));
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
           
            // True when either lazy query yields at least one pair, which is the same condition
            // under which rows were written above.
            isUpdated = addedRows.Any() || deletedRows.Any();
            if (!isUpdated)
            {
                // Same no-change handling as the NFS table: recolour index 0, then remove the
                // first content element.
                AddNoChangeRow(table, 2);
                OfficeWordAPIUtil.SetRowColor(table, 0, "white", "tablecolor");
                table.Content.RemoveAt(0);
            }
            else
            { // set the color of the first column non-headers, only when there are changes
                OfficeWordAPIUtil.SetColumnColorNonHeaders(table, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");

        }
        
        /// <summary>
        /// Builds a single data row that holds the latency figures and the Google traceroute for
        /// both runs. Only the current run's data decides whether that row is written at all.
        /// </summary>
        public static void AddInternetTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // Adds a bookmark named with the localised section title before the table is built.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", "Internet Access"), assessmentDoc, null, null);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            int[] headerColumnWidths = new int[] { 50, 50 };
            Paragraph[] headerRowParagraphs = new Paragraph[2];

            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S89", "Internet Access [Previous]"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S90", "Internet Access [Current]"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerColumnWidths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            var internet = networkAssessment.GetInternetAccess();
            // When the current run has no internet data, the old run is not read and the table
            // keeps only its header.
            if (internet != null)
            {
                Row row = new Row();
                Cell currentCell = new Cell();
                currentCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Latency Tests") + ": ", HorizontalAlignmentType.Center, true, true, false));
                // The millisecond values are concatenated as they stand, with " ms" appended and a
                // six-space indent.
                currentCell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com") + ": " + internet.MsToGoogle + " ms", HorizontalAlignmentType.Center, false, false, false));
                currentCell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internet.MsToYahoo + " ms", HorizontalAlignmentType.Center, false, false, false));
                currentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                currentCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));


                currentCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Center, true, true, false));

                if (internet != null && internet.TracerouteToGoogle != null)
                {
                    // Splits on either line ending and keeps empty entries, so "a\r\nb\n" becomes
                    // "a", "b" and an empty paragraph. Each traceroute line becomes its own
                    // centred paragraph.
                    string[] lines = internet.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (var line in lines)
                    {
                        currentCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                    }
                }

                // The variable is reused for the old run, whose result may be null even though the
                // current one was not.
                internet = oldNetworkAssessment.GetInternetAccess();

                Cell oldCell = new Cell();
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Latency Tests") + ": " , HorizontalAlignmentType.Center, true, true, false));
                // When there is no old data, the null-conditional access gives an empty value, so
                // the text reads ":  ms" with no number.
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com") + ": " + internet?.MsToGoogle + " ms", HorizontalAlignmentType.Center, false, false, false));
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internet?.MsToYahoo + " ms", HorizontalAlignmentType.Center, false, false, false));
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                oldCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Center, true, true, false));

                // This guard is needed for the old run, since its data was never checked before
                // this point.
                if (internet != null && internet.TracerouteToGoogle != null)
                {
                    string[] lines = internet.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);
                    foreach (var line in lines)
                    {
                        oldCell.Add(OfficeWordAPIUtil.CreateParagraph(line, HorizontalAlignmentType.Center, false, false, false));
                    }
                }
                

                // The cells are added in this order, the cell built from networkAssessment first
                // and then the one built from oldNetworkAssessment.
                row.Add(currentCell);
                row.Add(oldCell);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
         
            // This step also runs when no data row was written, so a table with only its header is
            // still placed in the document.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            Profiler.Trace("End");
        }
    }
}
