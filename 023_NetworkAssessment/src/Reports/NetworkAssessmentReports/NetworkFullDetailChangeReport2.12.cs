/*
 * Builds three change-report tables for one domain by comparing an older and a newer assessment:
 * time servers, SQL Server instances, and network shares per computer. Each method creates a
 * styled table and header row, pulls the domain's items from both AssessmentData sets, and runs
 * NetworkAssessmentDiffer.ApplyDifference before reading each item's DiffStatus. The time-server
 * and SQL methods write rows for Deleted, then Added, then Changed items, each Changed item giving
 * its new row followed by its old row. The share method instead collects Added and Changed shares
 * into one cell per computer. A wasChange flag picks the ending: a no-change row when nothing
 * differs, otherwise a gray first column, and then the table goes into the referenced document
 * through the PageChunkManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Diagramming.Serialization;
using MindFusion.Diagramming.Layout;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Drawing;
using MindFusion.Gauges;
using MindFusion.Gauges.Renderers;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment;
using Utility;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using Autofac;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// add domain time servers table
        /// </summary>
        public static void AddTimeServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            // Paired with the End trace at the bottom; the method has no early return, so both
            // traces run unless a call in between throws.
            Profiler.Trace("Start");

            // The same modernization table type is passed here and to the header row, so the table
            // and its header are built with one style.
            var timeServerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Three widths, one per column, summing to 100; every row below builds exactly three
            // paragraphs to match them.
            var widths = new[] { 33, 34, 33 };

            #region build header row
            // Header texts are looked up through IL8NHelper by key within category, with the
            // English text passed alongside; the keys S47 to S50 used below supply the status
            // labels.
            var timeServerTableHeaderCellParas = new[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true ),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S82", "Time Server Name"), HorizontalAlignmentType.Left, true ),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S83", "IP Address"), HorizontalAlignmentType.Left, true )
            };
            // The header paragraphs are bold and left-aligned, and the row is kept together; the
            // empty string is passed where the SQL table passes "center".
            ReportModernUtil.CreateHeaderRowReportModernization(
                timeServerTableHeaderCellParas, widths, "", timeServerTable, keepRowTogether: true,
                tableType: OfficeWordAPIUtil.ReportModernizationTableType);
            #endregion

            // grab all the time servers in the assessment, into lists by domain
            // if the domains were the same, then they wouldn't have gotten this far
            var oldTimeServersByDomain = oldData.GetTimeServers(true);
            // Both results are dictionaries keyed by domain name, as the ContainsKey checks below
            // show; the same true argument is passed to both sides.
            var newTimeServersByDomain = newData.GetTimeServers(true);

            // get lists of the old and new time servers from the specific domain
            List<TimeServer> oldDomainTimeServers = new List<TimeServer>();
            List<TimeServer> newDomainTimeServers = new List<TimeServer>();
            // A domain with no entry on one side leaves that list empty instead of failing on the
            // indexer, so the comparison still runs with two lists.
            if (oldTimeServersByDomain.ContainsKey(oldDomain.name))
            {
                oldDomainTimeServers.AddRange(oldTimeServersByDomain[oldDomain.name]);
            }
            if (newTimeServersByDomain.ContainsKey(newDomain.name))
            {
                newDomainTimeServers.AddRange(newTimeServersByDomain[newDomain.name]);
            }

            // compare the time servers
            object oldTimeServersObject = oldDomainTimeServers;
            object newTimeServersObject = newDomainTimeServers;
            // The loops below read DiffStatus on the items of these two lists, so this call has to
            // come before them; the lists travel as object because the parameters are ref object.
            NetworkAssessmentDiffer.ApplyDifference(ref oldTimeServersObject, ref newTimeServersObject);

            // flag if there were any changes
            bool wasChange = false;

            // Rows come out grouped in a fixed order: deleted servers from the old list first,
            // then added ones, then changed pairs, rather than interleaved by name.
            for (int i = 0; i < oldDomainTimeServers.Count; i++)
            {
                var timeServer = oldDomainTimeServers[i];

                // iterate the old time servers, adding the deleted ones
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Cells follow the header order: status label, server name, IP address.
                    var timeServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted") ),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Name),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Ipaddress)
                    };
                    ReportModernUtil.CreateRowReportModernization(timeServerRow, widths, timeServerTable, "", 1);

                    wasChange = true;
                }
            }
            // Added items are read from the new list, so this loop and the next both walk it.
            for (int i = 0; i < newDomainTimeServers.Count; i++)
            {
                var timeServer = newDomainTimeServers[i];

                // iterate the new time servers adding the new ones
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var timeServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added") ),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Name),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Ipaddress)
                    };
                    ReportModernUtil.CreateRowReportModernization(timeServerRow, widths, timeServerTable, "", 1);

                    wasChange = true;
                }
            }
            // A Changed server yields two rows, new values first and old values immediately after,
            // so each pair reads together.
            for (int i = 0; i < newDomainTimeServers.Count; i++)
            {
                var timeServer = newDomainTimeServers[i];

                // iterate the new time servers adding the changed ones
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // add new
                    var timeServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New") ),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Name),
                        OfficeWordAPIUtil.CreateParagraph(timeServer.Ipaddress)
                    };
                    ReportModernUtil.CreateRowReportModernization(timeServerRow, widths, timeServerTable, "", 1);

                    // add old
                    var oldTimeServer = oldDomainTimeServers[oldDomainTimeServers.IndexOf(timeServer)];
                    // The old entry came from IndexOf on the old list, which matches by Equals, so
                    // an equal old item must exist even though its fields differ; a result of -1
                    // would make the indexer throw ArgumentOutOfRangeException.
                    var timeServerRowOld = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old") ),
                        OfficeWordAPIUtil.CreateParagraph(oldTimeServer.Name),
                        OfficeWordAPIUtil.CreateParagraph(oldTimeServer.Ipaddress)
                    };
                    ReportModernUtil.CreateRowReportModernization(timeServerRowOld, widths, timeServerTable, "", 1);

                    wasChange = true;
                }
            }

            // With nothing changed, a three-column no-change row is added, row 0 is set to white,
            // and the first content entry, which this method created first as the header, is
            // removed so the message stands alone.
            if (!wasChange)
            {
                AddNoChangeRow(timeServerTable, 3);
                OfficeWordAPIUtil.SetRowColor(timeServerTable, 0, "white");
                timeServerTable.Content.RemoveAt(0);
            }
            else
            {
                // When there are changes, the Change Status column is shaded light gray in the
                // data rows only.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(timeServerTable, 0, System.Drawing.Color.LightGray);
            }
            // Text sizing runs once the set of rows is final, after either branch above.
            OfficeWordAPIUtil.TableTextSize(timeServerTable);
            // The finished table, the document passed by ref and pcm are handed to
            // AddTableMultiOrSingleCountingColumns to place the table in the report.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, timeServerTable);

            Profiler.Trace("End");
        }

        /// <summary>
        /// add sqlservers table
        /// </summary>
        public static void AddSqlServersTable(ref WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            var sqlServerTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Six widths, one per column: status, computer name, instance, version, database count
            // and active job count.
            var widths = new[] { 16, 17, 16, 16, 16, 16 };

            #region build header row
            
            var sqlServerTableHeaderCellParas = new[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Left, true ),
OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Computer Name"), HorizontalAlignmentType.Left, true ),
OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S84", "Instance"), HorizontalAlignmentType.Left, true ),
OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Version"), HorizontalAlignmentType.Left, true ),
OfficeWordAPIUtil.CreateParagraph("# " + IL8N.IL8NHelper._getstring(category, "S85", "of Databases"), HorizontalAlignmentType.Left, true ),
OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S86", "Active SQL Agent Jobs?"), HorizontalAlignmentType.Left, true )
            };
            // Unlike the time-server header, this header row is given "center" as its alignment
            // argument.
            ReportModernUtil.CreateHeaderRowReportModernization(
                sqlServerTableHeaderCellParas, widths, "center", sqlServerTable, keepRowTogether: true,
                tableType: OfficeWordAPIUtil.ReportModernizationTableType);
            #endregion

            // flag if there was a change
            bool wasChange = false;

            // grab all the old sql servers from the assessment, into lists by domain
            // if the domains were the same, then they wouldn't have gotten this far
            var oldSqlServersByDomain = oldData.GetSqlServers();
            // GetSqlServers takes no argument, unlike GetTimeServers, but its result is likewise
            // keyed by domain name.
            var newSqlServersByDomain = newData.GetSqlServers();

            // get lists of the old and new sql servers from the specific domain
            List<SqlServer> oldDomainSqlServers = new List<SqlServer>();
            List<SqlServer> newDomainSqlServers = new List<SqlServer>();
            // As with time servers, a domain missing on either side gives an empty list, so the
            // comparison still runs with one side empty.
            if (oldSqlServersByDomain.ContainsKey(oldDomain.name))
            {
                oldDomainSqlServers.AddRange(oldSqlServersByDomain[oldDomain.name]);
            }
            if (newSqlServersByDomain.ContainsKey(newDomain.name))
            {
                newDomainSqlServers.AddRange(newSqlServersByDomain[newDomain.name]);
            }

            // compare the sql servers
            object oldSqlServersObject = oldDomainSqlServers;
            object newSqlServersObject = newDomainSqlServers;
            // The Deleted, Added and Changed loops below depend on the DiffStatus values read
            // after this call.
            NetworkAssessmentDiffer.ApplyDifference(ref oldSqlServersObject, ref newSqlServersObject);

            // Row order matches the time-server table, and any row of any kind sets wasChange.
            for (int i = 0; i < oldDomainSqlServers.Count; i++)
            {
                var sqlServer = oldDomainSqlServers[i];

                // iterate the old sql servers, adding the deleted ones
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // Cells follow the header order; the last two fill the database count and
                    // active SQL Agent jobs columns.
                    var sqlServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted") ),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Server),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Instance),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Version),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.DatabaseCount),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.EnabledJobsCount)
                    };
                    ReportModernUtil.CreateRowReportModernization(sqlServerRow, widths, sqlServerTable, "", 1);

                    wasChange = true;
                }
            }
            for (int i = 0; i < newDomainSqlServers.Count; i++)
            {
                var sqlServer = newDomainSqlServers[i];

                // iterate the new servers adding the new ones
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    var sqlServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added") ),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Server),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Instance),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Version),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.DatabaseCount),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.EnabledJobsCount)
                    };
                    ReportModernUtil.CreateRowReportModernization(sqlServerRow, widths, sqlServerTable, "", 1);

                    wasChange = true;
                }
            }
            // Changed instances produce a new row, then an old row found through IndexOf on the
            // old list, which needs an equal old entry or the indexer throws.
            for (int i = 0; i < newDomainSqlServers.Count; i++)
            {
                var sqlServer = newDomainSqlServers[i];

                // iterate the new servers adding the changed ones
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // add new
                    var sqlServerRow = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S49", "Changed-New") ),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Server),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Instance),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Version),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.DatabaseCount),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.EnabledJobsCount)
                    };
                    ReportModernUtil.CreateRowReportModernization(sqlServerRow, widths, sqlServerTable, "", 1);

                    // add old
                    var oldSqlServer = oldDomainSqlServers[oldDomainSqlServers.IndexOf(sqlServer)];
                    var sqlServerRowOld = new[] {
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S50", "Changed-Old") ),
                        OfficeWordAPIUtil.CreateParagraph(sqlServer.Server),
                        OfficeWordAPIUtil.CreateParagraph(oldSqlServer.Instance),
                        OfficeWordAPIUtil.CreateParagraph(oldSqlServer.Version),
                        OfficeWordAPIUtil.CreateParagraph(oldSqlServer.DatabaseCount),
                        OfficeWordAPIUtil.CreateParagraph(oldSqlServer.EnabledJobsCount)
                    };
                    // Added straight after the new row so each changed instance appears as an
                    // adjacent pair.
                    ReportModernUtil.CreateRowReportModernization(sqlServerRowOld, widths, sqlServerTable, "", 1);

                    wasChange = true;
                }
            }

            if (!wasChange)
            {
                // The no-change ending mirrors the time-server table, here with a six-column
                // no-change row.
                AddNoChangeRow(sqlServerTable, 6);
                OfficeWordAPIUtil.SetRowColor(sqlServerTable, 0, "white");
                sqlServerTable.Content.RemoveAt(0);
            }
            else
            {
                OfficeWordAPIUtil.SetColumnColorNonHeaders(sqlServerTable, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(sqlServerTable);
            // Sized and placed in the document exactly as the time-server table is.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, sqlServerTable);

            Profiler.Trace("End");
        }

        /// <summary>
        /// add network shares table
        /// </summary>
        public static void AddNetworkSharesTable(ref WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            Profiler.Trace("Start");


            var networkShareTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Two equal columns: the hosting computer, and a cell that lists its changed shares
            // one paragraph each.
            var widths = new[] { 50, 50 };

            #region build header row
            var networkShareTableHeaderCellParas = new[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S87", "Hosted By"), HorizontalAlignmentType.Left, true ),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S88", "Share UNC"), HorizontalAlignmentType.Left, true )
            };
            ReportModernUtil.CreateHeaderRowReportModernization(
                networkShareTableHeaderCellParas, widths, "", networkShareTable, keepRowTogether: true,
                tableType: OfficeWordAPIUtil.ReportModernizationTableType);
            #endregion

            // flag if there was any changes
            bool wasChange = false;

            // iterate computers
            var newComputers = newData.GetSortedComputersDataForDomainWithCache(newDomain.id).Values.ToList();
            // Both sides are fetched by the domain's id, not its name as the other tables do, and
            // use the values of the cached sorted computer dictionaries in their stored order.
            var oldComputers = oldData.GetSortedComputersDataForDomainWithCache(oldDomain.id).Values.ToList();
            // Share lookups are dictionaries keyed by computer Id, fetched once per side rather
            // than once per computer.
            var newShares = newData.GetDomainSharesByComputerId(newDomain.id);
            var oldShares = oldData.GetDomainSharesByComputerId(oldDomain.id);

            // get the shares for each computer, outside of the main loop
            foreach(var computer in newComputers)
            {
                // Shares is written onto the computer objects themselves; a computer with no entry
                // gets an empty list, so the share loop below always has a list to walk.
                if(newShares.ContainsKey(computer.Id))
                {
                    computer.Shares = newShares[computer.Id];
                }
                else
                {
                    computer.Shares = new List<Share>();
                }
            }
            // The old computers get the same treatment, since the differ and the changed-share
            // lookup read oldComputer.Shares.
            foreach(var computer in oldComputers)
            {
                if(oldShares.ContainsKey(computer.Id))
                {
                    computer.Shares = oldShares[computer.Id];
                }
                else
                {
                    computer.Shares = new List<Share>();
                }
            }

            
            // Only computers in the new assessment are walked and only Added or Changed shares are
            // written, so computers found only in the old data and shares marked Deleted produce
            // no row here.
            for (int i = 0; i < newComputers.Count; i++)
            {
                var newComputer = newComputers[i];

                // flag if a computer has changes, we want to hide this one if not
                bool computerHasChanged = false;

                // new row
                var networkShareRow = new Row();

                // The row and both cells are built for every computer but are attached to the
                // table only if computerHasChanged ends true.
                var computerNameCell = new Cell();
                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(newComputer.Name));

                var networkShareCell = new Cell();


                // try to grab the same computer from the old list
                Computer oldComputer = null;
                // IndexOf matches by Equals and is evaluated twice; with no equal old computer,
                // oldComputer stays null and no diff runs for this computer.
                if (oldComputers.IndexOf(newComputer) >= 0)
                {
                    oldComputer = oldComputers[oldComputers.IndexOf(newComputer)];

                    // apply changes
                    var ob = (object)oldComputer.Shares;
                    var nb = (object)newComputer.Shares;
                    // Diffing runs per matched computer on its two share lists, so each share's
                    // DiffStatus reflects only this computer's old and new shares.
                    NetworkAssessmentDiffer.ApplyDifference(ref ob, ref nb);
                }

                // add shares
                foreach (var share in newComputer.Shares)
                {
                    // NEW and CHANGED will be added, but CHANGED is combined with the old
                    if (oldComputer == null || share.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        // With no old computer, every share is reported as Added whatever its
                        // DiffStatus; for example, a share named Docs on a newly seen computer
                        // gives the paragraph "Docs (Added)" with the English texts.
                        networkShareCell.Add(OfficeWordAPIUtil.CreateParagraph(share.Name + " (" + IL8NHelper._getstring(category, "S48", "Added") + ")"));
                        computerHasChanged = true;
                    }
                    else if (oldComputer != null && share.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        // add both new and old for changed shares
                        var oldShare = oldComputer.Shares[oldComputer.Shares.IndexOf(share)];

                        // A changed share adds two paragraphs to the same cell, new name then old
                        // name; the old share comes from IndexOf in the old computer's list, so an
                        // equal entry must exist there.
                        networkShareCell.Add(OfficeWordAPIUtil.CreateParagraph(share.Name + " (" + IL8NHelper._getstring(category, "S49", "Changed-New") + ")"));
                        networkShareCell.Add(OfficeWordAPIUtil.CreateParagraph(oldShare.Name + " (" + IL8NHelper._getstring(category, "S50", "Changed-Old") + ")"));
                        computerHasChanged = true;
                    }
                }

                // only add computers that have changes
                if (computerHasChanged)
                {
                    // Cells are added in header order, hosting computer first.
                    networkShareRow.Add(computerNameCell);
                    networkShareRow.Add(networkShareCell);
                    // Unlike the other two tables, a prebuilt Row is added whole rather than
                    // passed as an array of paragraphs.
                    ReportModernUtil.AddRowToTableReportModernization(networkShareTable, networkShareRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    wasChange = true;
                }
            }

            // The no-change ending matches the other tables: a no-change row, a white first row,
            // and removal of the first content entry.
            if (!wasChange)
            {
                AddNoChangeRow(networkShareTable, 5);
                OfficeWordAPIUtil.SetRowColor(networkShareTable, 0, "white");
                networkShareTable.Content.RemoveAt(0);
            }
            else
            {
                // Shades the Hosted By column in the data rows only.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(networkShareTable, 0, System.Drawing.Color.LightGray);
            }
            OfficeWordAPIUtil.TableTextSize(networkShareTable);
            // Sized and placed the same way as the other two tables, closing before the End trace.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, networkShareTable);

            Profiler.Trace("End");
        }
    }
}
