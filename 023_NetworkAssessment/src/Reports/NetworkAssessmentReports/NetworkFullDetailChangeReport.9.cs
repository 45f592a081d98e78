/*
 * Builds the change-report tables that compare an old and a new assessment snapshot for SQL Server
 * instances, network shares, NFS share directories and internet access, and adds each table to the
 * Word document. Every method follows the same sequence: create a basic table, add a localized
 * header row, fill data rows, apply the text size, then hand the table to
 * AddTableMultiOrSingleCountingColumns with the shared PageChunkManager. The SQL server and
 * network share tables read the DiffStatus on each entry after
 * NetworkAssessmentDiffer.ApplyDifference has processed the two lists. The NFS table compares raw
 * rows by computer and directory itself. When a diff table gets no rows, it is replaced by a
 * no-change row.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using System.Drawing;
using Independentsoft.Office.Word.Enums;
using System;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using System.Linq;
using NetworkAssessment.Util;
namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// Writes one row per removed or added SQL Server instance and two rows for each changed
        /// one, with the change status in the first column. Instances are looked up by domain name,
        /// not id, in each snapshot.
        /// </summary>
        public static void AddSqlServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Table sqlAccountsTable = OfficeWordAPIUtil.BasicTable();

            // Six widths, one per header paragraph below; CreateRow is given the same array, so
            // every row must have exactly six paragraphs.
            int[] colSizes = new int[] {
                TableSizes.SIXTEEN,
                TableSizes.SEVENTEEN,
                TableSizes.SIXTEEN,
                TableSizes.SIXTEEN,
                TableSizes.SIXTEEN,
                TableSizes.SIXTEEN
            };

            Paragraph[] headerStrings = new Paragraph[6];
            headerStrings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true);
            headerStrings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Left, true);
            headerStrings[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Instance"), HorizontalAlignmentType.Left, true);
            headerStrings[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Version"), HorizontalAlignmentType.Left, true);
            headerStrings[4] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring(category, "S85", "of Databases"), HorizontalAlignmentType.Left, true);
            headerStrings[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S86", "Active SQL Agent Jobs?"), HorizontalAlignmentType.Left, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerStrings, colSizes, "center", sqlAccountsTable);

            bool addedRows = false;

            // Both snapshots are grouped by domain name. A domain missing from a snapshot leaves
            // its list empty, so every entry on the other side can show up as added or deleted.
            var sqlServersOld = oldData.GetSqlServers();
            var sqlServersNew = newData.GetSqlServers();

            List<SqlServer> sqlServersReportDataOld = new List<SqlServer>();
            List<SqlServer> sqlServersReportDataNew = new List<SqlServer>();

            if (sqlServersOld.ContainsKey(oldDomain.name))
            {
                sqlServersReportDataOld.AddRange(sqlServersOld[oldDomain.name]);
            }

            if (sqlServersNew.ContainsKey(newDomain.name))
            {
                sqlServersReportDataNew.AddRange(sqlServersNew[newDomain.name]);
            }

            // ApplyDifference takes its arguments as ref object, so the lists are held in object
            // locals first. The loops below go on using the original list variables and read
            // whatever DiffStatus the differ left on each entry.
            object dataOldObj = sqlServersReportDataOld;
            object dataNewObj = sqlServersReportDataNew;

            NetworkAssessmentDiffer.ApplyDifference(ref dataOldObj, ref dataNewObj);

            // First pass: only old-side entries marked Deleted appear here, so deleted rows come
            // before all added and changed rows in the table.
            for (int oldIdx = 0; oldIdx < sqlServersReportDataOld.Count; oldIdx++)
            {
                SqlServer sqlServer = sqlServersReportDataOld[oldIdx];

                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] rowData = new Paragraph[6];
                    rowData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"));
                    rowData[1] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Server);
                    rowData[2] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Instance);
                    rowData[3] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Version);
                    rowData[4] = OfficeWordAPIUtil.CreateParagraph(sqlServer.DatabaseCount);
                    rowData[5] = OfficeWordAPIUtil.CreateParagraph(sqlServer.EnabledJobsCount);
                   
                    OfficeWordAPIUtil.CreateRow(rowData, colSizes, sqlAccountsTable);
                    addedRows = true;
                }
            }


            // Second pass over the new list writes entries marked Added, each as one row after all
            // the deleted rows.
            for (int newIdx = 0; newIdx < sqlServersReportDataNew.Count; newIdx++)
            {
                SqlServer sqlServer = sqlServersReportDataNew[newIdx];

                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] rowData = new Paragraph[6];
                    rowData[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"));
                    rowData[1] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Server);
                    rowData[2] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Instance);
                    rowData[3] = OfficeWordAPIUtil.CreateParagraph(sqlServer.Version);
                    rowData[4] = OfficeWordAPIUtil.CreateParagraph(sqlServer.DatabaseCount);
                    rowData[5] = OfficeWordAPIUtil.CreateParagraph(sqlServer.EnabledJobsCount);

                    OfficeWordAPIUtil.CreateRow(rowData, colSizes, sqlAccountsTable);
                    addedRows = true;
                }
            }

            // Third pass writes each Changed entry as a pair of rows, the new values first and the
            // old values directly below, so a reader can compare adjacent rows.
            for (int newIdx = 0; newIdx < sqlServersReportDataNew.Count; newIdx++)
            {
                SqlServer nSqlServer = sqlServersReportDataNew[newIdx];

                if (nSqlServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    Paragraph[] rowDataNew = new Paragraph[6];
                    rowDataNew[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"));
                    rowDataNew[1] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.Server);
                    rowDataNew[2] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.Instance);
                    rowDataNew[3] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.Version);
                    rowDataNew[4] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.DatabaseCount);
                    rowDataNew[5] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.EnabledJobsCount);
                    OfficeWordAPIUtil.CreateRow(rowDataNew, colSizes, sqlAccountsTable);

                    // The old counterpart is found with IndexOf, which matches by SqlServer
                    // equality rather than by position. Both lists may therefore be in different
                    // orders.
                    SqlServer oldSqlServer = sqlServersReportDataOld[sqlServersReportDataOld.IndexOf(nSqlServer)];

                    Paragraph[] rowDataOld = new Paragraph[6];
                    rowDataOld[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"));
                    // The name column of the old row repeats the new entry's Server value. Only
                    // instance, version, database count and job count come from the old entry.
                    rowDataOld[1] = OfficeWordAPIUtil.CreateParagraph(nSqlServer.Server);
                    rowDataOld[2] = OfficeWordAPIUtil.CreateParagraph(oldSqlServer.Instance);
                    rowDataOld[3] = OfficeWordAPIUtil.CreateParagraph(oldSqlServer.Version);
                    rowDataOld[4] = OfficeWordAPIUtil.CreateParagraph(oldSqlServer.DatabaseCount);
                    rowDataOld[5] = OfficeWordAPIUtil.CreateParagraph(oldSqlServer.EnabledJobsCount);
                    OfficeWordAPIUtil.CreateRow(rowDataOld, colSizes, sqlAccountsTable);

                    addedRows = true;
                }
            }

            // With no diff rows, a no-change row spanning the six columns is added, row 0 is
            // recoloured, and the table's first content entry is removed.
            if (!addedRows)
            {
                AddNoChangeRow(sqlAccountsTable, totalColumns: 6);
                OfficeWordAPIUtil.SetRowColor(sqlAccountsTable, 0, "white", "tablecolor");
                sqlAccountsTable.Content.RemoveAt(0);
            }
            else
            {
                // Greys the first column of every non-header row, which in this table is the
                // change status column.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(sqlAccountsTable, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(sqlAccountsTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, sqlAccountsTable);
        }

        /// <summary>
        /// Lists, per computer in the new snapshot, the shares that are new or changed since the
        /// old snapshot. Computers without such shares get no row. Shares present only in the old
        /// data are not listed.
        /// </summary>
        public static void AddNetworkSharesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Table sqlAccountsTable = OfficeWordAPIUtil.BasicTable();

            int[] colSizes = new int[] {TableSizes.FIFTY,  TableSizes.FIFTY };

            Paragraph[] headerStrings = new Paragraph[2];
            headerStrings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Hosted By"), HorizontalAlignmentType.Left, true);
            headerStrings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S88", "Share UNC"), HorizontalAlignmentType.Left, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerStrings, colSizes, "", sqlAccountsTable);

            bool addedRows = false;

            // Computers come from a per-domain cached, sorted lookup keyed by domain id. The share
            // lists assigned below are stored on those Computer objects.
            List<Computer> newComputersList = newData.GetSortedComputersDataForDomainWithCache(newDomain.id).Values.ToList();
            List<Computer> oldComputersList = oldData.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList();

            Dictionary<int, List<Share>> computersShares = newData.GetDomainSharesByComputerId(newDomain.id);
            Dictionary<int, List<Share>> computersSharesOld = oldData.GetDomainSharesByComputerId(oldDomain.id);

            // Attaches shares to each computer. Computers without an entry in the id map get an
            // empty list, so the share loop below never sees a null list.
            foreach (var comp in newComputersList)
            {
                if(computersShares.ContainsKey(comp.Id))
                    comp.Shares = computersShares[comp.Id];
                else
                    comp.Shares = new List<Share>();
            }

            foreach (var comp in oldComputersList)
            {
                if (computersSharesOld.ContainsKey(comp.Id))
                    comp.Shares = computersSharesOld[comp.Id];
                else
                    comp.Shares = new List<Share>();
            }


            // Each new computer gets two cells: its name, and one paragraph per reported share.
            // The row is built up front but only added once at least one share line has been
            // written.
            for (int i =0; i < newComputersList.Count; i++)
            {
                bool addRow = false;
                Computer newComputer = newComputersList[i];

                Row sqlServerRow = new Row();

                Independentsoft.Office.Word.Tables.Cell computerNameCell = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell shareCell = new Independentsoft.Office.Word.Tables.Cell();

                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(newComputer.Name));

                Computer oldComputer = null;
                // IndexOf matches computers by equality. A computer that is not in the old list
                // skips the diff, so every one of its shares is reported as Added through the
                // oldComputer == null check.
                if (oldComputersList.IndexOf(newComputer) >= 0)
                {
                    oldComputer = oldComputersList[oldComputersList.IndexOf(newComputer)];

                    object sharesOldObj = oldComputer.Shares;
                    object sharesNewObj = newComputer.Shares;

                    NetworkAssessmentDiffer.ApplyDifference(ref sharesOldObj, ref sharesNewObj);
                }

                foreach (var share in newComputer.Shares)
                {
                    // Example: a computer new since the last run that has shares A and B gets one
                    // row listing "A (Added)" and "B (Added)", whatever DiffStatus the shares
                    // carry.
                    if (oldComputer == null || share.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        shareCell.Add(OfficeWordAPIUtil.CreateParagraph(share.Name + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")"));
                        addRow = true;
                    }
                    else if(oldComputer != null && share.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        // For a changed share, the old version is found with IndexOf on the old
                        // computer's list and written under the new one. The cell then shows the
                        // new name followed by the old name.
                        var oldComputerShare = oldComputer.Shares[oldComputer.Shares.IndexOf(share)];
                        shareCell.Add(OfficeWordAPIUtil.CreateParagraph(share.Name + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")"));
                        shareCell.Add(OfficeWordAPIUtil.CreateParagraph(oldComputerShare.Name + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")"));
                        addRow = true;
                    }
                }

                // Computers whose shares are all unchanged are skipped, so the table holds only
                // computers with something to report.
                if (!addRow)
                {
                    continue;
                }

                sqlServerRow.Add(computerNameCell);
                sqlServerRow.Add(shareCell);

                OfficeWordAPIUtil.AddRowToTable(sqlAccountsTable, sqlServerRow);
                addedRows = true;
            }

            // addedRows is true as soon as any computer row has been added. Otherwise the
            // no-change row replaces the table content, as in the SQL table.
            if (!addedRows)
            {
                AddNoChangeRow(sqlAccountsTable, totalColumns:5);
                OfficeWordAPIUtil.SetRowColor(sqlAccountsTable, 0, "white", "tablecolor");
                sqlAccountsTable.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(sqlAccountsTable, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(sqlAccountsTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, sqlAccountsTable);
        }

        /// <summary>
        /// Reports NFS share directories per host that exist in only one snapshot. Rows are matched
        /// on computer name (column 1) and directory (column 2). No changed state is produced,
        /// because a directory is either present or absent.
        /// </summary>
        public static void AddNFSSharesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Table sqlAccountsTable = OfficeWordAPIUtil.BasicTable();

            int[] colSizes = new int[] { TableSizes.FIFTY, TableSizes.FIFTY };

            Paragraph[] headerStrings = new Paragraph[2];
            headerStrings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Hosted By"), HorizontalAlignmentType.Left, true);
            headerStrings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S511", "Share Directory"), HorizontalAlignmentType.Left, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerStrings, colSizes, "", sqlAccountsTable);

            bool addedRows = false;


            var nfsRowsCurrent = newData.GetNetworkFileSystemShareLinuxByDomain(newDomain.id);
            var nfsRowsOld = oldData.GetNetworkFileSystemShareLinuxByDomain(oldDomain.id);

            // Keeps the current rows whose (computer, directory) pair is absent from the old rows,
            // and the reverse on the next line. Each Exists call scans the whole other list, so
            // the cost grows with the product of the two row counts.
            var diffNew  = nfsRowsCurrent.Where(r1 => !nfsRowsOld.Exists(r2 => r2[1] == r1[1] && r2[2] == r1[2])).ToList();
            var diffOld = nfsRowsOld.Where(r1 => !nfsRowsCurrent.Exists(r2 => r2[1] == r1[1] && r2[2] == r1[2])).ToList();

            // Maps each computer name to its differing directories with their status. This groups
            // all additions and removals of one host into a single table row.
            Dictionary<string, Dictionary<string, Diffable.DiffStatusOptions>> computerToShare = 
                new Dictionary<string, Dictionary<string, Diffable.DiffStatusOptions>>();

            // process new rows
            foreach (var diff in diffNew)
            {
                string compName = diff[1];

                if (!computerToShare.ContainsKey(compName))
                {
                    computerToShare[compName] = new Dictionary<string, Diffable.DiffStatusOptions>();
                }

                // Dictionary.Add throws on a duplicate key, so a directory may occur only once per
                // computer among the current-only rows.
                computerToShare[compName].Add(diff[2], Diffable.DiffStatusOptions.Added);
            }

            // process old rows
            foreach (var diff in diffOld)
            {
                string compName = diff[1];

                if (!computerToShare.ContainsKey(compName))
                {
                    computerToShare[compName] = new Dictionary<string, Diffable.DiffStatusOptions>();
                }

                // A directory cannot be both current-only and old-only, so within one snapshot
                // this Add clashes only with a repeat of the same pair in the old rows.
                computerToShare[compName].Add(diff[2], Diffable.DiffStatusOptions.Deleted);
            }

            // Rows are ordered by computer name with the default string comparer. Within a row,
            // the added directories are inserted before the deleted ones.
            foreach (var item in computerToShare.OrderBy(r => r.Key))
            {
                Independentsoft.Office.Word.Tables.Cell diffCell1 = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell diffCell2 = new Independentsoft.Office.Word.Tables.Cell();

                diffCell1.Add(OfficeWordAPIUtil.CreateParagraph(item.Key));

                // Example: old has (srv1,/data) and (srv1,/home), new has (srv1,/data) and
                // (srv2,/exp). This gives the rows srv1 with "/home (Deleted)" and srv2 with "/exp
                // (Added)". /data matches on both sides and is omitted.
                foreach (var item2 in item.Value.Keys)
                {
                    // Only Added and Deleted are ever stored in the map, so the empty modifier is
                    // only a default.
                    string modifier = "";

                    var status = item.Value[item2];

                    if(status == Diffable.DiffStatusOptions.Added)
                    {
                        modifier = " (" + IL8NHelper._getstring(category, "S48", "Added") + ")";
                    }
                    else if (status == Diffable.DiffStatusOptions.Deleted)
                    {
                        modifier = " (" + IL8NHelper._getstring(category, "S47", "Deleted") + ")";
                    }

                    diffCell2.Add(OfficeWordAPIUtil.CreateParagraph(item2 + modifier));
                }

                Row r = new Row();
                r.Add(diffCell1);
                r.Add(diffCell2);


                OfficeWordAPIUtil.AddRowToTable(sqlAccountsTable, r);
            }

            // Set after the loop, because rows are added for exactly the computers collected in
            // the map.
            addedRows = computerToShare.Count > 0;

            if (!addedRows)
            {
                AddNoChangeRow(sqlAccountsTable, totalColumns: 5);
                OfficeWordAPIUtil.SetRowColor(sqlAccountsTable, 0, "white", "tablecolor");
                sqlAccountsTable.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(sqlAccountsTable, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(sqlAccountsTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, sqlAccountsTable);
        }

        /// <summary>
        /// Shows the latency and traceroute results of both snapshots side by side in one row. That
        /// row is built only when the snapshot passed as networkAssessment has internet access
        /// data. Otherwise the table keeps just its header.
        /// </summary>
        public static void AddInternetTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            // Adds a bookmark named with the localized section title to the document before the
            // table.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S23", "Internet Access"), assessmentDoc);

                Table internetTable = OfficeWordAPIUtil.BasicTable();

            int[] colSizes = new int[] { TableSizes.FIFTY, TableSizes.FIFTY };
            Independentsoft.Office.Word.Paragraph[] headerStrings = new Independentsoft.Office.Word.Paragraph[2];

            headerStrings[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S89", "Internet Access [Previous]"), HorizontalAlignmentType.Left, true);
            headerStrings[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S90", "Internet Access [Current]"), HorizontalAlignmentType.Left, true);
            OfficeWordAPIUtil.CreateHeaderRow(headerStrings, colSizes, "", internetTable);

                // When this is null, the whole row block is skipped and the old snapshot's data is
                // not read either.
                InternetAccess internetAccess = networkAssessment.GetInternetAccess();

                if (internetAccess != null)
                {
                    Row newAssess = new Row();

                    Independentsoft.Office.Word.Tables.Cell internetTests = new Independentsoft.Office.Word.Tables.Cell();
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Latency Tests") + ": ", HorizontalAlignmentType.Left, true, true));
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com") + ": " + internetAccess.MsToGoogle + " ms"));
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internetAccess.MsToYahoo + " ms"));
                    // The two empty paragraphs put vertical space between the latency figures and
                    // the traceroute heading.
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph(""));
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph(""));
                    internetTests.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Left, true, true));
                    
                    if (internetAccess != null && internetAccess.TracerouteToGoogle != null)
                    {
                        // Splits the traceroute on either line ending. StringSplitOptions.None
                        // keeps empty entries, so blank lines and a trailing newline become empty
                        // paragraphs.
                        string[] routeToGoogle = internetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                        foreach (var trace in routeToGoogle)
                        {
                            internetTests.Add(OfficeWordAPIUtil.CreateParagraph(trace));
                        }
                    }

                    // The variable is reused. From here on it refers to the old snapshot's data,
                    // which may be null even though the current data was present.
                    internetAccess = oldNetworkAssessment.GetInternetAccess();

                Independentsoft.Office.Word.Tables.Cell oldInternetTests = new Independentsoft.Office.Word.Tables.Cell();
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Latency Tests") + ": ", HorizontalAlignmentType.Left, true, true));
                // The null-conditional makes a missing old value print as nothing, giving text
                // like "Retrieval time for Google.com:  ms" instead of throwing.
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S92", "Retrieval time for Google.com") + ": " + internetAccess?.MsToGoogle + " ms"));
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph("      " + IL8NHelper._getstring(category, "S93", "Retrieval time for Yahoo.com") + ": " + internetAccess?.MsToYahoo + " ms"));
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph(""));
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph(""));
                oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S94", "Internet trace route to Google.com") + ": ", HorizontalAlignmentType.Left, true, true));

                // The null check guards both the missing old data and a missing traceroute before
                // Split is called.
                if (internetAccess != null && internetAccess.TracerouteToGoogle != null)
                    {
                        string[] routeToGoogle = internetAccess.TracerouteToGoogle.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

                        foreach (var trace in routeToGoogle)
                        {
                        oldInternetTests.Add(OfficeWordAPIUtil.CreateParagraph(trace));
                        }
                    }

                // Cells are added in the order current, then old. A row must hold one cell per
                // header column.
                newAssess.Add(internetTests);
                newAssess.Add(oldInternetTests);
                OfficeWordAPIUtil.AddRowToTable(internetTable, newAssess);
            }
            
                // Runs even when no row was added, so a table with only the header is still sized
                // and placed in the document.
                OfficeWordAPIUtil.TableTextSize(internetTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, internetTable);
        }
    }
}
