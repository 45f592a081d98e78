/*
 * Builds the per-domain server and share sections of the Word assessment report, covering SQL
 * Server, web, time and Exchange servers, network shares and listening ports. Each Add…Section
 * method fetches a domain-keyed dictionary from NetworkAssessmentModel and writes a "none
 * discovered" paragraph when that dictionary is empty. Otherwise it passes each non-empty list to
 * the matching Add…Table method, upper-casing the domain as the heading and holding back the list
 * under an empty or null key so it is written last under a localized "No Domain" heading. A
 * firstDomainTable flag runs through these calls so that only tables after the first get a spacer
 * paragraph. In summary mode each table is capped by GetMaxRows and followed by a line giving the
 * count of rows left out.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Color = System.Drawing.Color;
using Table = Independentsoft.Office.Word.Tables.Table;
using NetworkAssessment.IL8N;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;

namespace NetworkAssessment.Ported
{    
    public partial class ReportDocx
    {
        /// <summary>
        /// Writes one domain's SQL Server table: an optional spacer, the domain heading, a
        /// repeating shaded header row, one row per server up to the summary cap, and a trailing
        /// "additional" note in summary mode. Server values go into the cells as they are, in list
        /// order.
        /// </summary>
        public static void AddSqlServersTable(WordDocument assessmentDoc, bool onlySummary, string domainName,
            List<SqlServer> sqlServerList, bool firstTable)
        {
            // A caller sets firstTable for the first table of a section, so the spacer only
            // separates consecutive domain tables and never appears above the first one.
            if (!firstTable)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, _defaultFontName, 22, false,
                    true);
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Left, _defaultFontName,
                domianHeadingSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));
            Table table = new Table(StandardBorderStyle.GridAccent5);
            // There are five equal column shares, one for each header cell. The same array is
            // passed with every data row so the columns stay aligned.
            int[] table_columnAlignmentsAndWidths = {20, 20, 20, 20, 20};
            Row table_FirstRow = OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    IL8NHelper._getstring(category, "S344", "MS SQL Server Name"),
                    IL8NHelper._getstring(category, "S345", "Instance"),
                    IL8NHelper._getstring(category, "S346", "Version"),
                    "# " + IL8NHelper._getstring(category, "S249", "of Databases"),
                    IL8NHelper._getstring(category, "S348", "Active SQL Agent Jobs?")
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths,
                ShadingPattern.Clear);
            // Cell side margins are in Dxa units, twentieths of a point, so 50 gives 2.5 pt of
            // padding on each side.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            // The header row is marked to repeat, so a table that breaks across pages shows its
            // column titles again. Row 0 is then shaded as the header.
            AddTableHeadingRowRepeat(table_FirstRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // The cap is taken from the full list size. rowCount starts at 1 because table row 0
            // is the header, so rowCount is also the table index of the row about to be added.
            int maxRows = GetMaxRows(onlySummary, sqlServerList.Count);
            int rowCount = 1;
            for (int i = 0; i < sqlServerList.Count; i++)
            {
                SqlServer sqlServer = sqlServerList[i];
                // The cap is tested before the row is added, so at most maxRows data rows are
                // written. With maxRows 10 the loop breaks when rowCount reaches 11.
                if (rowCount > maxRows)
                {
                    break;
                }
                OfficeApiUtil.AddRowToTable(table,
                    new string[]
                    {
                        sqlServer.Server, sqlServer.Instance, sqlServer.Version, sqlServer.DatabaseCount,
                        sqlServer.EnabledJobsCount
                    }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false,
                    table_columnAlignmentsAndWidths, ShadingPattern.Clear);
                // Odd i lands on even table rows (i = 1 is table row 2), so every second data row
                // gets the pale yellow band, beginning with the second.
                if (i%2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, Color.FromArgb(255, 255, 220));
                }
                rowCount++;
            }

            assessmentDoc.Body.Add(table);
            // The leftover count is the full list size minus the cap. For example, 14 servers with
            // maxRows 10 gives "4 additional Sql Server" plus the HasS(rows) text and "with Full
            // Report.". The line is written whenever onlySummary is true, including when rows is
            // 0.
            if (onlySummary)
            {
                int rows = sqlServerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    rows
                    + " " + IL8NHelper._getstring(category, "S202", "additional Sql Server")
                    + HasS(rows)
                    + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, _defaultFontName, 22, false, true);
            }
        }

        /// <summary>
        /// Lays out the web server section. It writes one table per named domain and then the
        /// no-domain table, or a single "none discovered" paragraph when the model returns no
        /// domains at all.
        /// </summary>
        public static void AddWebServersSection(WordDocument assessmentDoc, bool onlySummary,
            NetworkAssessmentModel data)
        {
            Dictionary<string, List<WebServer>> allWebServers = data.GetAllWebServers();
            // Only a completely empty dictionary produces the message. If every domain has an
            // empty list, neither the message nor any table is written.
            if (allWebServers.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S350", "No web servers were discovered."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true);
            }
            else
            {
                bool firstDomainTable = true;
                System.Collections.IDictionaryEnumerator it = allWebServers.GetEnumerator();
                List<WebServer> noDomainList = null;
                // Tables appear in the dictionary's enumeration order. Keys are upper-cased only
                // for display and do not affect that order.
                while (it.MoveNext())
                {
                    List<WebServer> webservers = (List<WebServer>) it.Value;
                    if (webservers.Count > 0)
                    {
                        String domainName = (String) it.Key;
                        // An empty-key list is kept aside rather than written now, which places
                        // the "No Domain" table after all named domains.
                        if (String.IsNullOrEmpty(domainName))
                        {
                            noDomainList = webservers;
                        }
                        else
                        {
                            domainName = domainName.ToUpper();
                            AddWebServersTable(assessmentDoc, onlySummary, domainName, webservers,
                                firstDomainTable);
                            // The flag is cleared only after a table has actually been written, so
                            // skipped empty lists do not cause a stray spacer later.
                            firstDomainTable = false;
                        }
                    }
                }

                // The deferred list receives the current flag, so if it is the only table it also
                // gets no leading spacer.
                if (noDomainList != null)
                {
                    AddWebServersTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"),
                        noDomainList, firstDomainTable);
                }
            }

        }

        /// <summary>
        /// Writes one domain's web server table, sorted by IP address, with the IP, host name,
        /// listening ports and server type for each server.
        /// </summary>
        public static void AddWebServersTable(WordDocument assessmentDoc, bool onlySummary, string domainName,
            List<WebServer> webServerList, bool firstTable)
        {
            // This spacer paragraph carries the heading colour, unlike the plain spacers used by
            // the SQL and time tables. It holds no text.
            if (!firstTable)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, _defaultFontName, 22, false,
                    true, new Independentsoft.Office.Word.Color(domianHeadingColor));
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName,
                HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true,
                new Independentsoft.Office.Word.Color(domianHeadingColor));
            // List.Sort with this comparer reorders the caller's list in place, so the model's
            // list stays in IP order after the report is built.
            WebServerComparerByIp comparer = new WebServerComparerByIp();
            webServerList.Sort(comparer);
            Table table = new Table(StandardBorderStyle.GridAccent5);
            // The four width shares total 100, and the IP column gets the smallest share of 14.
            int[] table_columnAlignmentsAndWidths = {14, 25, 25, 36};
            Row table_FirstRow = OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    IL8NHelper._getstring(category, "S154", "IP Address"),
                    IL8NHelper._getstring(category, "S208", "Web Server Name"),
                    IL8NHelper._getstring(category, "S184", "Listening Port(s)"),
                    IL8NHelper._getstring(category, "S247", "Server Type")
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths,
                ShadingPattern.Clear);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            // A fixed layout makes the table keep the given column widths rather than resizing
            // them to fit the cell contents.
            table.Layout = TableLayout.Fixed;
            AddTableHeadingRowRepeat(table_FirstRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            int maxRows = GetMaxRows(onlySummary, webServerList.Count);
            int rowCount = 1;
            for (int i = 0; i < webServerList.Count; i++)
            {
                WebServer webserver = webServerList[i];
                if (rowCount > maxRows)
                {
                    break;
                }
                String computerName = String.Empty;
                if (webserver.IpAddress != webserver.ComputerName)
                {
                    computerName = webserver.ComputerName;
                }

                OfficeApiUtil.AddRowToTable(table,
                    new string[]
                    {
                        webserver.IpAddress, computerName, webserver.ListeningPorts, webserver.ServerType
                    }, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths,
                    ShadingPattern.Clear);
                // rowCount equals the table row index here, so the even test shades data rows 2,
                // 4, 6 and leaves the first data row unshaded.
                if (rowCount % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, Color.FromArgb(255, 255, 220));
                }
                rowCount++;
            }

            // The first column width is set after all rows exist. The value is 36 * 50 = 1800.
            OfficeApiUtil.SetColumnWidthPoints(table, 0, 36 * 50);
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                // The note uses font size 20, smaller than the 22 used for the body paragraphs.
                // The count is the list size minus the cap, so 25 servers with a cap of 10 reads
                // "15 additional Web Server" and so on.
                int rows = webServerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    rows + " " + IL8NHelper._getstring(category, "S251", "additional Web Server") + HasS(rows) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left,
                    _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Builds the time server section with the same grouping as the other sections: named
        /// domains are upper-cased and written in enumeration order, and any empty-key group
        /// follows under "No Domain".
        /// </summary>
        public static void AddTimeServersSection(WordDocument assessmentDoc, bool onlySummary,
            NetworkAssessmentModel data)
        {
            Dictionary<string, List<TimeServer>> allTimeServers = data.GetAllTimeServers();
            if (allTimeServers.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(category, "S195", "No time servers were discovered."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true);
            }
            else
            {
                bool firstDomainTable = true;
                System.Collections.IDictionaryEnumerator it = allTimeServers.GetEnumerator();
                List<TimeServer> noDomainList = null;
                while (it.MoveNext())
                {
                    List<TimeServer> timeservers = (List<TimeServer>)it.Value;
                    if (timeservers.Count > 0)
                    {
                        String domainName = (String)it.Key;
                        if (String.IsNullOrEmpty(domainName))
                        {
                            noDomainList = timeservers;
                        }
                        else
                        {
                            domainName = domainName.ToUpper();
                            AddTimeServersTable(assessmentDoc, onlySummary, domainName, timeservers, firstDomainTable);
                            firstDomainTable = false;
                        }
                    }
                }
                // The spacer flag is passed unchanged, so a no-domain table that turns out to be
                // the only table starts without a spacer.
                if (noDomainList != null)
                    AddTimeServersTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"),
                        noDomainList, firstDomainTable);
            }

        }

        /// <summary>
        /// Writes one domain's time server table with two equal columns, the server name and its IP
        /// address.
        /// </summary>
        public static void AddTimeServersTable(WordDocument assessmentDoc, bool onlySummary, string domainName,
            List<TimeServer> timeServerList, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, _defaultFontName, 22, false,
                    true);
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName,
                HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true,
                new Independentsoft.Office.Word.Color(domianHeadingColor));
            Table table = new Table(StandardBorderStyle.GridAccent5);
            int[] table_columnAlignmentsAndWidths = {50, 50};
            Row table_FirstRow = OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    IL8NHelper._getstring(category, "S264", "Time Server Name"),
                    IL8NHelper._getstring(category, "S154", "IP Address")
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths,
                ShadingPattern.Clear);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            AddTableHeadingRowRepeat(table_FirstRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // rowCount starts at 0 here, and the loop is driven directly by maxRows instead of a
            // break on the cap.
            int rowCount = 0;
            int maxRows = GetMaxRows(onlySummary, timeServerList.Count);
            // The loop reads timeServerList[i] for every i below maxRows, so it relies on
            // GetMaxRows returning no more than the list size.
            for (int i = 0; i < maxRows; i++)
            {
                TimeServer timeserver = (TimeServer)timeServerList[i];
                OfficeApiUtil.AddRowToTable(table,
                    new string[] { timeserver.Name, timeserver.Ipaddress }, HorizontalAlignmentType.Left, _defaultFontName,
                    22, false, false, table_columnAlignmentsAndWidths, ShadingPattern.Clear);
                // The odd test on the 0-based counter picks the second, fourth and later servers.
                // The index passed to SetRowColor is i, the server's position in the list, which
                // counts the header as row 0.
                if (rowCount % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, i, Color.FromArgb(255, 255, 220));
                }
                rowCount++;
            }
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                // The count of time servers left out in summary mode is the list size minus the
                // number written.
                int rows = timeServerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    rows + " " + IL8NHelper._getstring(category, "S304", "additional Time Server") + HasS(rows) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left,
                    _defaultFontName, 20, false, true);
            }

        }

        /// <summary>
        /// Builds the Exchange server section. The "none discovered" text appears only when the
        /// model returns no domain keys, and empty per-domain lists are skipped silently.
        /// </summary>
        public static void AddExchangeServersSection(WordDocument assessmentDoc, bool onlySummary,
            NetworkAssessmentModel data)
        {
            Dictionary<string, List<ExchangeServer>> allExchangeServers = data.GetAllExchangeServers();
            if (allExchangeServers.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(category, "S203", "No Exchange servers were discovered."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true);
            }
            else
            {
                bool firstDomainTable = true;
                System.Collections.IDictionaryEnumerator it = allExchangeServers.GetEnumerator();
                List<ExchangeServer> noDomainList = null;
                while (it.MoveNext())
                {
                    List<ExchangeServer> exchangeServers = (List<ExchangeServer>)it.Value;
                    if (exchangeServers.Count > 0)
                    {
                        String domainName = (String)it.Key;
                        if (String.IsNullOrEmpty(domainName))
                        {
                            noDomainList = exchangeServers;
                        }
                        else
                        {
                            domainName = domainName.ToUpper();
                            AddExchangeServersTable(assessmentDoc, onlySummary, domainName, exchangeServers, firstDomainTable);
                            firstDomainTable = false;
                        }
                    }
                }
                // The no-domain group is written last, so it always follows every named-domain
                // table.
                if (noDomainList != null)
                    AddExchangeServersTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"), noDomainList, firstDomainTable);
            }

        }

        /// <summary>
        /// Writes one domain's Exchange table. The second column is titled with the localized
        /// "Type" string but is filled from each server's Version property.
        /// </summary>
        public static void AddExchangeServersTable(WordDocument assessmentDoc, bool onlySummary, String domainName,
            List<ExchangeServer> exchangeServerList, bool firstTable)
        {
            // The spacer comes from AddEmptyParagraph rather than an AddParagraph call with an
            // empty string.
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName,
                HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true,
                new Independentsoft.Office.Word.Color(domianHeadingColor));
            Table table = new Table(StandardBorderStyle.GridAccent5);
            int[] table_columnAlignmentsAndWidths = {50, 50};
            Row table_FirstRow = OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    IL8NHelper._getstring(category, "S336", "Exchange Server Name"),
                    IL8NHelper._getstring(category, "S278", "Type")
                },
                HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths,
                ShadingPattern.Clear);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            AddTableHeadingRowRepeat(table_FirstRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            int maxRows = GetMaxRows(onlySummary, exchangeServerList.Count);
            // rowCount starts at 1 to match the table index after the header row, so the even test
            // below shades data rows 2, 4 and later.
            int rowCount = 1;
            // As with the time servers, the loop indexes the list up to maxRows directly, so the
            // cap must not exceed the list size.
            for (int i = 0; i < maxRows; i++)
            {
                ExchangeServer exchangeserver = (ExchangeServer)exchangeServerList[i];
                OfficeApiUtil.AddRowToTable(table,
                    new string[] {exchangeserver.Name, exchangeserver.Version}, HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, false, table_columnAlignmentsAndWidths, ShadingPattern.Clear);
                if (rowCount%2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, Color.FromArgb(255, 255, 220));
                }
                rowCount++;
            }
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                int rows = exchangeServerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    rows + " " + IL8NHelper._getstring(category, "S351", "additional Exchange Server") +
                    HasS(rows) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
            }
        }

        /// <summary>
        /// Builds the network share section, with one table per host domain and the no-domain group
        /// written last.
        /// </summary>
        public static void AddNetworkSharesSection(WordDocument assessmentDoc, bool onlySummary,
            NetworkAssessmentModel data)
        {
            Dictionary<string, List<NetworkShares>> networkShares = data.GetAllNetworkShares();
            if (networkShares.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(category, "S337", "No network shares were discovered."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true);
            }
            else
            {
                bool firstDomainTable = true;
                System.Collections.IDictionaryEnumerator it = networkShares.GetEnumerator();
                List<NetworkShares> noDomainList = null;
                while (it.MoveNext())
                {
                    List<NetworkShares> shares = (List<NetworkShares>)it.Value;
                    if (shares.Count > 0)
                    {
                        String domainName = (String)it.Key;
                        if (String.IsNullOrEmpty(domainName))
                        {
                            noDomainList = shares;
                        }
                        else
                        {
                            domainName = domainName.ToUpper();
                            AddNetworkSharesTable(assessmentDoc, onlySummary, domainName, shares, firstDomainTable);
                            firstDomainTable = false;
                        }
                    }
                }
                if (noDomainList != null)
                    AddNetworkSharesTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"),
                        noDomainList, firstDomainTable);
            }

        }

        /// <summary>
        /// Writes one domain's share table, one row per host, with all of that host's shares joined
        /// into a single comma-separated cell.
        /// </summary>
        public static void AddNetworkSharesTable(WordDocument assessmentDoc, bool onlySummary, String domainName,
            List<NetworkShares> list, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }

            OfficeApiUtil.AddParagraph(assessmentDoc, domainName,
                HorizontalAlignmentType.Left, _defaultFontName, domianHeadingSize, false, true,
                new Independentsoft.Office.Word.Color(domianHeadingColor));
            var table = new Table(StandardBorderStyle.GridAccent5);
            // These width shares total 90 rather than 100. The first column is set again after the
            // rows are added.
            int[] table_columnAlignmentsAndWidths = {26, 64};
            Row table_FirstRow = OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    IL8NHelper._getstring(category, "S377", "Hosted By"),
                    IL8NHelper._getstring(category, "S378", "Share UNC")
                },
                HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, table_columnAlignmentsAndWidths,
                ShadingPattern.Clear);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            table.Layout = TableLayout.Fixed;
            AddTableHeadingRowRepeat(table_FirstRow);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            int maxRows = GetMaxRows(onlySummary, list.Count);
            int rowCount = 1;
            for (int i = 0; i < list.Count; i++)
            {
                if (rowCount > maxRows)
                {
                    break;
                }
                var ns = list[i];
                // Data rows are built by hand from Row, Cell and Paragraph objects instead of
                // AddRowToTable. As a result they take no font name, size or width array and use
                // the library's default run formatting.
                var newRow = new Row();
                var cell1 = new Cell();
                var cell2 = new Cell();
                var p1 = new Paragraph();
                p1.Add(new Run(ns.ComputerName));
                cell1.Add(p1);
                var sb = new StringBuilder();
                // The Shares text is split on each newline character separately, with empty pieces
                // dropped, so "\r\n", "\n" and blank lines all act as one separator. For example,
                // "C$\r\nDATA\r\n" gives the pieces C$ and DATA.
                var shares = ns.Shares.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (var s in shares)
                {
                    sb.Append(s).Append(", ");
                }
                // This strips the trailing ", " from the last piece, so the example above becomes
                // "C$, DATA". When there are no shares the builder stays empty and nothing is
                // trimmed.
                if (sb.Length > 2)
                {
                    sb.Length -= 2;
                }
                var p2 = new Paragraph();
                var r1 = new Run(sb.ToString());
                p2.Add(r1);
                cell2.Add(p2);
                newRow.Add(cell1);
                newRow.Add(cell2);
                table.Add(newRow);
                // rowCount matches the table index of the row just added, so even values shade the
                // second, fourth and later hosts.
                if (rowCount % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowCount, Color.FromArgb(255, 255, 220));
                }
                rowCount++;
            }
            // The first column, Hosted By, is given 60 * 60 = 3600 through SetColumnWidthPoints
            // once all rows exist.
            OfficeApiUtil.SetColumnWidthPoints(table, 0, 60 * 60);
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                // The count covers hosts, not individual shares. Three hosts left out reads "3
                // additional Network Share" plus the HasS(rows) text, whatever number of shares
                // those hosts carry.
                int rows = list.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    rows + " " + IL8NHelper._getstring(category, "S379", "additional Network Share") + HasS(rows) + " " +
                    IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left,
                    _defaultFontName, 20, false, true);
            }

        }

        /// <summary>
        /// Builds the listening port section from ScanRecord lists keyed by domain. Unlike the
        /// other sections, it also passes the whole model to each table call.
        /// </summary>
        public static void AddListeningPortsSection(WordDocument assessmentDoc, bool onlySummary,
            NetworkAssessmentModel data)
        {
            Dictionary<String, List<ScanRecord>> listeningPorts = data.GetAllListeningPorts();
            if (listeningPorts.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(category, "S397", "No listening ports were discovered."),
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 22, false, true);
            }
            else
            {
                bool firstDomainTable = true;
                System.Collections.IDictionaryEnumerator it = listeningPorts.GetEnumerator();
                List<ScanRecord> noDomainList = null;
                while (it.MoveNext())
                {
                    List<ScanRecord> scanRecords = (List<ScanRecord>)it.Value;
                    // Lists with no records are skipped, so a domain whose scan found nothing gets
                    // no heading and does not clear the first-table flag.
                    if (scanRecords.Count > 0)
                    {
                        String domainName = (String)it.Key;
                        if (String.IsNullOrEmpty(domainName))
                        {
                            noDomainList = scanRecords;
                        }
                        else
                        {
                            domainName = domainName.ToUpper();
                            AddListeningPortsTable(assessmentDoc, onlySummary, domainName, scanRecords, firstDomainTable,
                                data);
                            firstDomainTable = false;
                        }
                    }
                }
                // The no-domain records are written after every named domain, using the same model
                // reference and the current spacer flag.
                if (noDomainList != null)
                    AddListeningPortsTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"),
                    noDomainList, firstDomainTable, data);
            }

        }
    }
}
