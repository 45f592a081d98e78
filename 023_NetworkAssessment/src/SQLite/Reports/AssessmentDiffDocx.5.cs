/*
 * Builds the comparison tables of an assessment diff report, one method per kind of item: Exchange
 * servers, printers, time servers, SQL Server instances and network shares. Each method follows
 * the same path. It adds a header row, pulls the items for one domain out of the old and new
 * AssessmentData, and passes both lists to NetworkAssessmentDiffer.ApplyDifference. It then walks
 * the lists, reading each item's DiffStatus to choose which rows to append. The methods share the
 * partial class's category, default font name and header color. Each one ends by appending its
 * table to the document body, so the order of calls sets the order of tables in the report.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NLog;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Appends a table of the Exchange servers in one domain that were deleted, added or
        /// changed between the old and new snapshots. A domain missing from either snapshot adds an
        /// empty list for that side.
        /// </summary>
        public static void AddExchangeServersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.DocGridLines2Accent1);
            var widths = new[] { 20, 40, 40 ,40 };
            // The header becomes row 0 of the table, which the coloring calls below address by
            // index. Each header text comes from IL8NHelper, with the English fallback as the last
            // argument.
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S58","Change Status"), IL8NHelper._getstring(category, "S59", "Computer Name"), IL8NHelper._getstring(category, "S77", "Server Type") }, HorizontalAlignmentType.Center, _defaultFontName, 22, fontBold: false, italics: false, widths);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);

            // Row 0 is colored now so the header keeps its color even when the table ends with
            // only the no-change row.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            // Set by any loop that writes a data row. It decides between the no-change row and the
            // highlighted status column at the end.
            bool tableHasData = false;
            // The result is grouped by domain name, and is indexed by oldDomain.name and
            // newDomain.name below.
            var oldServers = oldData.GetExchangeServers(true);
            var newServers = newData.GetExchangeServers(true);
            List<ExchangeServer> newList = new List<ExchangeServer>();
            List<ExchangeServer> oldList = new List<ExchangeServer>();
            // A domain absent from a snapshot leaves its list empty instead of making the
            // dictionary indexer throw KeyNotFoundException.
            if (oldServers.ContainsKey(oldDomain.name))
            {
                oldList.AddRange(oldServers[oldDomain.name]);
            }
            if (newServers.ContainsKey(newDomain.name))
            {
                newList.AddRange(newServers[newDomain.name]);
            }
            // ApplyDifference takes object references, so the lists are cast to object locals that
            // point at the same List instances. The loops below read DiffStatus from the elements
            // of oldList and newList themselves, not through oldTemp or newTemp.
            var oldTemp = (object)oldList;
            var newTemp = (object)newList;
            NetworkAssessmentDiffer.ApplyDifference(ref oldTemp, ref newTemp);

            // Deleted items exist only in the old snapshot, so only oldList is scanned for them.
            // Rows come out in list order, and every Deleted row comes before any Added or Changed
            // row.
            for (int i = 0; i < oldList.Count; i++)
            {
                ExchangeServer exchangeServer = oldList[i];
                if (exchangeServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    // A data row has three cells: the localized status, Name and Version, under
                    // the three header columns. The status cell is left-aligned and the others are
                    // centered.
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S47", "Deleted"), exchangeServer.Name, exchangeServer.Version }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            // Added items have no counterpart in the old snapshot, so they are looked for in
            // newList only.
            for (int i = 0; i < newList.Count; i++)
            {
                ExchangeServer exchangeServer = newList[i];
                if (exchangeServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S48", "Added"), exchangeServer.Name, exchangeServer.Version }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            // A Changed item produces two rows, the new values followed by the old ones, so each
            // pair sits together in the table.
            for (int i = 0; i < newList.Count; i++)
            {
                ExchangeServer exchangeServer = newList[i];
                if (exchangeServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // List.IndexOf finds the old counterpart by the element type's default
                    // equality. For a Changed item, oldList must therefore hold an element that
                    // compares equal to the new one, or the -1 result makes the indexer throw
                    // ArgumentOutOfRangeException.
                    ExchangeServer oldExchangeServer = oldList[oldList.IndexOf(exchangeServer)];
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), exchangeServer.Name, exchangeServer.Version }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldExchangeServer.Name, oldExchangeServer.Version }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            // With nothing to report, AddNoChangeRow receives the column count 3, which matches
            // the header.
            if (tableHasData == false)
            {
                AddNoChangeRow(table, 3);
            }
            else
            {
                // Column 0 holds the status words and is highlighted in yellow. That column
                // includes the header cell, so row 0 is recolored afterwards to restore the header
                // color.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            // Adding to Body appends, so the table follows whatever the caller wrote into the
            // document before this call.
            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Appends the printer comparison for one domain in five columns: status, printer name,
        /// print server host, location and comment. It follows the same steps as the Exchange
        /// table.
        /// </summary>
        public static void AddPrintersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.DocGridLines2Accent1);
            // Five columns of 20 each add up to 100.
            var widths = new[] { 20, 20, 20, 20, 20 };

            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] {
                IL8NHelper._getstring(category, "S58", "Change Status"),
                IL8NHelper._getstring(category, "S78", "Printer Name"),
                IL8NHelper._getstring(category, "S79", "Printer Server"),
                IL8NHelper._getstring(category, "S80", "Location"),
                IL8NHelper._getstring(category, "S81", "Comment") }, 
                HorizontalAlignmentType.Center, 
                _defaultFontName, 
                22, 
                fontBold: false, 
                italics: false, 
                widths);

            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            bool tableHasData = false;
            // Printer groups use a different key format from the other item kinds, as the lookups
            // below show.
            var oldPrinters = oldData.GetPrinters(true);
            var newPrinters = newData.GetPrinters(true);
            List<SqlPrinter> oldList = new List<SqlPrinter>();
            List<SqlPrinter> newList = new List<SqlPrinter>();

            // Printers are grouped under the domain name followed by " (from WMI)". Only a key
            // built to exactly that text finds them; otherwise the list stays empty.
            if (oldPrinters.ContainsKey($"{oldDomain.name} (from WMI)"))
            {
                oldList.AddRange(oldPrinters[$"{oldDomain.name} (from WMI)"]);
            }
            if (newPrinters.ContainsKey($"{newDomain.name} (from WMI)"))
            {
                newList.AddRange(newPrinters[$"{newDomain.name} (from WMI)"]);
            }
            var oldTemp = (object)oldList;
            var newTemp = (object)newList;
            // After this call, the loops rely on each SqlPrinter in both lists carrying the
            // DiffStatus that the three passes below test.
            NetworkAssessmentDiffer.ApplyDifference(ref oldTemp, ref newTemp);

            for (int i = 0; i < oldList.Count; i++)
            {
                SqlPrinter sqlPrinter = oldList[i];
                if (sqlPrinter.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    OfficeApiUtil.AddRowToTable(
                        table,
                        new[] {
                            IL8NHelper._getstring(category, "S47", "Deleted"),
                            sqlPrinter.name,
                            sqlPrinter.hostname,
                            sqlPrinter.location,
                            sqlPrinter.comment },
                        new[] {
                            HorizontalAlignmentType.Left,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center }, 
                        _defaultFontName, 
                        22, 
                        widths: widths
                    );
                    tableHasData = true;
                }
            }

            // Added printers come only from the new snapshot and follow all Deleted rows.
            for (int i = 0; i < newList.Count; i++)
            {
                SqlPrinter sqlPrinter = newList[i];
                if (sqlPrinter.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(
                        table,
                        new[] {
                            IL8NHelper._getstring(category, "S48", "Added"),
                            sqlPrinter.Name,
                            sqlPrinter.hostname,
                            sqlPrinter.location,
                            sqlPrinter.comment
                        },
                        new[] {
                            HorizontalAlignmentType.Left,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center},
                        _defaultFontName,
                        22,
                        widths: widths
                    );
                    tableHasData = true;
                }
            }

            for (int i = 0; i < newList.Count; i++)
            {
                SqlPrinter sqlPrinter = newList[i];
                // A Changed printer produces a Changed-New row from newList, immediately followed
                // by a Changed-Old row from the matching oldList entry.
                if (sqlPrinter.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The old printer is found by equality in oldList, as in the Exchange table.
                    // That match must exist for every printer marked Changed.
                    SqlPrinter oldSqlPrinter = oldList[oldList.IndexOf(sqlPrinter)];
                    OfficeApiUtil.AddRowToTable(
                        table,
                        new[] {
                            IL8NHelper._getstring(category, "S49", "Changed-New"),
                            sqlPrinter.Name,
                            sqlPrinter.hostname,
                            sqlPrinter.location,
                            sqlPrinter.comment
                        },
                        new[] {
                            HorizontalAlignmentType.Left,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center},
                        _defaultFontName,
                        22,
                        widths: widths
                    );
                    OfficeApiUtil.AddRowToTable(
                        table,
                        new[] {
                            IL8NHelper._getstring(category, "S50", "Changed-Old"),
                            oldSqlPrinter.Name,
                            oldSqlPrinter.hostname,
                            oldSqlPrinter.location,
                            oldSqlPrinter.comment
                        },
                        new[] {
                            HorizontalAlignmentType.Left,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center,
                            HorizontalAlignmentType.Center},
                        _defaultFontName,
                        22, 
                        widths: widths
                    );
                    tableHasData = true;
                }
            }

            // The count 5 matches the five header columns.
            if (tableHasData == false)
            {
                AddNoChangeRow(table, 5);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Appends the time server comparison for one domain in three columns: status, server name
        /// and IP address.
        /// </summary>
        public static void AddTimeServersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.DocGridLines2Accent1);
            // 33, 34 and 33 add up to 100.
            var widths = new[] { 33, 34, 33 };

            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S58", "Change Status"), IL8NHelper._getstring(category, "S82", "Time Server Name"), IL8NHelper._getstring(category, "S83", "IP Address") }, HorizontalAlignmentType.Center, _defaultFontName, 22, widths: widths);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            // Time servers are grouped by the plain domain name, like Exchange and SQL servers and
            // unlike the printer keys.
            var oldTimeServers = oldData.GetTimeServers(true);
            var newTimeServers = newData.GetTimeServers(true);
            List<TimeServer> oldList = new List<TimeServer>();
            List<TimeServer> newList = new List<TimeServer>();
            if (oldTimeServers.ContainsKey(oldDomain.name))
            {
                oldList.AddRange(oldTimeServers[oldDomain.name]);
            }
            if (newTimeServers.ContainsKey(newDomain.name))
            {
                newList.AddRange(newTimeServers[newDomain.name]);
            }
            var oldTemp = (object)oldList;
            var newTemp = (object)newList;
            NetworkAssessmentDiffer.ApplyDifference(ref oldTemp, ref newTemp);
            // The flag is declared after the diff, but nothing reads it before the loops, so its
            // position does not change the result.
            bool tableHasData = false;

            // Same three passes as the other tables, each in list order: Deleted rows from
            // oldList, then Added rows from newList, then Changed pairs from newList.
            for (int i = 0; i < oldList.Count; i++)
            {
                TimeServer timeServer = oldList[i];
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S47", "Deleted"), timeServer.Name, timeServer.Ipaddress }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center}, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            for (int i = 0; i < newList.Count; i++)
            {
                TimeServer timeServer = newList[i];
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S48", "Added"), timeServer.Name, timeServer.Ipaddress }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            for (int i = 0; i < newList.Count; i++)
            {
                TimeServer timeServer = newList[i];
                if (timeServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The Changed entry from newList locates its old version by equality, so that
                    // both Ipaddress values appear in consecutive rows.
                    TimeServer oldTimeServer = oldList[oldList.IndexOf(timeServer)];
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), timeServer.Name, timeServer.Ipaddress}, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center}, _defaultFontName, 22, widths: widths);
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), oldTimeServer.Name, oldTimeServer.Ipaddress}, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center}, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            if (tableHasData == false)
            {
                AddNoChangeRow(table, 3);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Appends the SQL Server comparison for one domain in six columns: status, computer,
        /// instance, version, database count and whether agent jobs are active.
        /// </summary>
        public static void AddSqlServersTable(WordDocument assessmentDoc, SqlDomain newDomain, AssessmentData newData, SqlDomain oldDomain, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.DocGridLines2Accent1);
            var widths = new[] { 16, 17, 16, 16, 16, 16 };

            // The database-count header is built as "# " plus the localized text, so the "#"
            // prefix is not part of the translated string.
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { 
                IL8NHelper._getstring(category, "S58" ,"Change Status"),
                IL8NHelper._getstring(category, "S59" , "Computer Name"),
                IL8NHelper._getstring(category,"S84","Instance"),
                IL8NHelper._getstring(category,"S72","Version"),
                $"# {IL8NHelper._getstring(category, "S85", "of Databases")}",
                IL8NHelper._getstring(category,"S86","Active SQL Agent Jobs?")
                }, HorizontalAlignmentType.Center, _defaultFontName, 22, fontBold: false, italics: false, widths);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

            bool tableHasData = false;
            // Called without an argument, unlike the other getters in this file. The result is
            // still keyed by domain name.
            var oldSqlServers = oldData.GetSqlServers();
            var newSqlServers = newData.GetSqlServers();
            List<SqlServer> oldList = new List<SqlServer>();
            List<SqlServer> newList = new List<SqlServer>();
            if (oldSqlServers.ContainsKey(oldDomain.name))
            {
                oldList.AddRange(oldSqlServers[oldDomain.name]);
            }
            if (newSqlServers.ContainsKey(newDomain.name))
            {
                newList.AddRange(newSqlServers[newDomain.name]);
            }
            var oldTemp = (object)oldList;
            var newTemp = (object)newList;
            NetworkAssessmentDiffer.ApplyDifference(ref oldTemp, ref newTemp);

            // Deleted instances are taken from oldList, and each row shows Server, Instance,
            // Version, DatabaseCount and EnabledJobsCount.
            for (int i = 0; i < oldList.Count; i++)
            {
                SqlServer sqlServer = oldList[i];
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S47", "Deleted"), sqlServer.Server, sqlServer.Instance, sqlServer.Version, sqlServer.DatabaseCount, sqlServer.EnabledJobsCount }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            for (int i = 0; i < newList.Count; i++)
            {
                SqlServer sqlServer = newList[i];
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S48","Added"), sqlServer.Server, sqlServer.Instance, sqlServer.Version, sqlServer.DatabaseCount, sqlServer.EnabledJobsCount }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            for (int i = 0; i < newList.Count; i++)
            {
                // For a Changed instance, the new row is written before the old instance is looked
                // up, so the pair still lands as new then old.
                SqlServer sqlServer = newList[i];
                if (sqlServer.DiffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S49", "Changed-New"), sqlServer.Server, sqlServer.Instance, sqlServer.Version, sqlServer.DatabaseCount, sqlServer.EnabledJobsCount }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    // The old SqlServer is found by the element type's equality within oldList.
                    SqlServer oldSqlServer = oldList[oldList.IndexOf(sqlServer)];
                    OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S50", "Changed-Old"), sqlServer.Server, oldSqlServer.Instance, oldSqlServer.Version, oldSqlServer.DatabaseCount, oldSqlServer.EnabledJobsCount }, new[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 22, widths: widths);
                    tableHasData = true;
                }
            }

            if (tableHasData == false)
            {
                // The count 6 matches the six header columns.
                AddNoChangeRow(table, 6);
            }
            else
            {
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }

        /// <summary>
        /// Appends a two-column table with one row per computer in the new snapshot that has shares
        /// marked Added or Changed. The parameters take both domains first and then both data sets,
        /// which differs from the other methods here.
        /// </summary>
        public static void AddNetworkSharesTable(WordDocument assessmentDoc, SqlDomain newDomain, SqlDomain oldDomain, AssessmentData newData, AssessmentData oldData)
        {
            Table table = new Table(StandardBorderStyle.DocGridLines2Accent1);
            var widths = new[] { 50, 50 };
            Row headerRow = OfficeApiUtil.AddRowToTable(table, new[] { IL8NHelper._getstring(category, "S87","Hosted By"), IL8NHelper._getstring(category, "S88", "Share UNC") }, HorizontalAlignmentType.Center, _defaultFontName, 22, fontBold: false, italics: false, widths);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            AddTableHeadingRowRepeat(headerRow);

            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            bool tableHasData = false;

            // Computers are fetched by domain id rather than by name. The diff runs over the whole
            // Computer lists, and the share statuses read below come from each computer's Shares
            // after that call.
            var newComputers = newData.GetComputerDetailsByDomain(newDomain.id);
            var oldComputers = oldData.GetComputerDetailsByDomain(oldDomain.id);
            var tempOldComputers = (object)oldComputers;
            var tempNewComputers = (object)newComputers;
            NetworkAssessmentDiffer.ApplyDifference(ref tempOldComputers, ref tempNewComputers);
            // Only computers in the new snapshot are walked, so a computer appears in the table
            // only if it is still present in the new data.
            for (int i = 0; i < newComputers.Count; i++)
            {
                bool computerHasData = false;
                Computer comp = newComputers[i];
                // Each computer gets a row with a name cell and a cell that collects one paragraph
                // per reported share. The row is built up front but only attached if something was
                // reported.
                var tableRow = new Row();
                var tableCellSummary = new Cell();
                var tableCell = new Cell();
                tableCellSummary.Add(OfficeApiUtil.CreateParagraph(comp.Name, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                foreach (var shr in comp.Shares)
                {
                    if (shr.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        // Each Added share becomes one paragraph: its name followed by the
                        // localized Added tag in parentheses.
                        tableCell.Add(OfficeApiUtil.CreateParagraph($"{shr.Name} ({IL8NHelper._getstring(category, "S48", "Added")})", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                        computerHasData = true;
                    }
                }
                // A second pass handles Changed shares, so they are listed after the Added ones.
                // They need the old computer, so a computer with no equal entry in oldComputers
                // contributes no Changed lines.
                foreach (var shr in comp.Shares)
                {
                    if (oldComputers.IndexOf(comp) >= 0)
                    {
                        var oldComp = oldComputers[oldComputers.IndexOf(comp)];
                        if (shr.DiffStatus == Diffable.DiffStatusOptions.Changed)
                        {
                            // The old share is found by equality within the old computer's Shares.
                            // The new and old names are then written as consecutive paragraphs in
                            // the same cell.
                            var oldShr = oldComp.Shares[oldComp.Shares.IndexOf(shr)];
                            tableCell.Add(OfficeApiUtil.CreateParagraph($"{shr.Name} ({IL8NHelper._getstring(category, "S49", "Changed-New")})", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                            tableCell.Add(OfficeApiUtil.CreateParagraph($"{oldShr.Name} ({IL8NHelper._getstring(category, "S50", "Changed-Old")})", HorizontalAlignmentType.Center, _defaultFontName, 20, false, false));
                            computerHasData = true;
                        }
                        
                    }
                }
                // Computers with no Added or Changed share are left out of the table. A computer
                // whose shares show neither status therefore gets no row.
                if (computerHasData)
                {
                    tableRow.Add(tableCellSummary);
                    tableRow.Add(tableCell);
                    table.Add(tableRow);
                    tableHasData = true;
                }
            }
            // If no computer was reported, the table holds only the header and the no-change row.
            if (tableHasData == false)
            {
                AddNoChangeRow(table, 5);
            }
            else
            {
                // Column 0 here holds the host computer names, so they are the cells highlighted
                // in yellow before the header color is restored.
                OfficeApiUtil.SetColumnColor(table, 0, System.Drawing.Color.Yellow);
                OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            }

            assessmentDoc.Body.Add(table);
        }
    }
}
