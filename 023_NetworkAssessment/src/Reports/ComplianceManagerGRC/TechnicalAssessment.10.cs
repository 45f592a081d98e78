/*
 * Builds the server-inventory sections of a Word assessment report for SQL Server, web, Exchange,
 * DHCP and Hyper-V servers. The web, Exchange and Hyper-V section methods read servers grouped by
 * domain from AssessmentData, emit a table for each non-empty domain in the dictionary's sorted
 * key order, render the "No Domain" group last, and write a "none discovered" line when no table
 * was produced. Each table method writes a Heading 3 caption, a header row and one row per server
 * up to ComplianceHelper.GetMaxRows, then places the table through
 * AddTableMultiOrSingleCountingColumns with the shared PageChunkManager. In summary mode a
 * trailing sentence reports how many servers were left out. Content is appended to the document in
 * call order, so calling order decides the report's layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Utility;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Writes one domain's SQL Server table. When firstTable is false, a blank paragraph is
        /// written first so that consecutive domain tables are separated, while the first table
        /// sits directly under whatever came before it.
        /// </summary>
        public static void AddSqlServersTable(ref WordDocument assessmentDoc,  AssessmentData data, String domainName, List<SqlServer> servers, bool firstTable, PageChunkManager pcm) {

            if (!firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "");
            }

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Five equal column widths that add up to 100, matching the five header cells below;
            // the width array, header array and row arrays must keep the same length.
            int[] width = new int[] { 20, 20, 20, 20, 20 };

            Paragraph[] tRow = new Paragraph[] {
                CreateParagraph(IL8NHelper._getstring(category, "S344", "MS SQL Server Name"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S345", "Instance"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S346", "Version"), HorizontalAlignmentType.Left, true),
                CreateParagraph("# " + IL8NHelper._getstring(category, "S347", "of Databases"), HorizontalAlignmentType.Left, true),
                CreateParagraph(IL8NHelper._getstring(category, "S348", "Active SQL Agent Jobs?"), HorizontalAlignmentType.Left, true)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(tRow, width, "", table, true);

            // GetMaxRows decides the row cap from the summary flag and the server count. The same
            // value is later used to work out how many servers were hidden, so both uses must stay
            // in step.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            // rowCount starts at 1 and the loop stops once it exceeds maxRows, so at most maxRows
            // rows are written. For example, with maxRows 10 and 15 servers, rows 1 to 10 are
            // written and the loop breaks on the eleventh.
            int rowCount = 1;
            for (int c = 0; c < servers.Count; c++)
            {
                SqlServer server = servers[c];
                if (rowCount > maxRows)
                {
                    break;
                }
                string serverName = server.Server;
                string instanceName = server.Instance;
                string version = server.Version;
                string databaseCount = server.DatabaseCount;
                string jobsCount = server.EnabledJobsCount;
                // Only the two count columns fall back to the localized "<unknown>" text when
                // blank. Server, instance and version are written exactly as stored.
                databaseCount = AssessmentData.DefaultStringIfBlank(databaseCount, IL8NHelper._getstring(category, "S201", "<unknown>"));
                jobsCount = AssessmentData.DefaultStringIfBlank(jobsCount, IL8NHelper._getstring(category, "S201", "<unknown>"));


                Paragraph[] row = new Paragraph[] {
                    CreateParagraph(serverName, HorizontalAlignmentType.Center),
                    CreateParagraph(instanceName, HorizontalAlignmentType.Center),
                    CreateParagraph(version, HorizontalAlignmentType.Left),
                    CreateParagraph(databaseCount, HorizontalAlignmentType.Left),
                    CreateParagraph(jobsCount, HorizontalAlignmentType.Left),
                };

                ReportModernUtil.CreateRowReportModernization(row, width, table, "");
                rowCount++;
            }

            // Text size is applied after all rows exist, so that the data rows are included and
            // not only the header.
            OfficeWordAPIUtil.TableTextSize(table);

            // The finished table is handed to the page chunk manager as the last step. Rows added
            // after this call would not be part of what it places.
            AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // In summary mode the note is written without checking numHidden. With 15 servers and
            // maxRows 10 it reads "5 additional Sql Server" plus HasS(5) and "with Full Report.";
            // if GetMaxRows returns the full count, the number printed is 0.
            if (data.onlySummary)
            {
                int numHidden = servers.Count - maxRows;
                AddParagraph(assessmentDoc, numHidden + " " + IL8NHelper._getstring(category, "S202", "additional Sql Server") + ComplianceHelper.HasS(numHidden) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
            }
        }

        public static void AddWebServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // The dictionary is keyed by domain name and iterates in sorted key order, so domain
            // tables appear alphabetically by their stored key.
            SortedDictionary<String, List<SqlWebServer>> domainToWebServers = data.GetWebServers(true);
            // firstTable stays true until some table is written. It does two jobs: it controls the
            // separator paragraph in each table method, and after the loops it decides whether the
            // "no servers" line is needed.
            bool firstTable = true;
            foreach (KeyValuePair<string, List<SqlWebServer>> pair in domainToWebServers)
            {
                string domainName = pair.Key;
                // The "No Domain" group is skipped here so it can be rendered after every named
                // domain, under a localized caption instead of the raw key.
                if (domainName.Equals("No Domain"))
                {
                    continue;
                }
                List<SqlWebServer> servers = pair.Value;
                if (servers.Count > 0)
                {
                    // Domain captions are upper-cased for display. The "No Domain" caption below
                    // is used as the localized string returns it.
                    AddWebServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            // Unlike the named domains, this group has no Count check. If the key is present with
            // an empty list, a heading and an empty table are written and the "none discovered"
            // line is suppressed.
            if (domainToWebServers.ContainsKey("No Domain"))
            {
                AddWebServersTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S342","No Domain"), domainToWebServers["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            // Reached with firstTable still true only when no named domain had servers and there
            // was no "No Domain" key.
            if (firstTable == true)
            {
                AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S350", "No Web Servers were discovered."));
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one domain's web server table, with columns for IP, short host name, listening
        /// ports and server type.
        /// </summary>
        public static void AddWebServersTable(ref WordDocument assessmentDoc, AssessmentData data, String domainName, List<SqlWebServer> servers, bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable) AddParagraph(assessmentDoc, "");
            AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Widths 14, 25, 25 and 36 add up to 100, giving the server-type column the most room.
            int[] width = new int[] { 14, 25, 25, 36 };

            Paragraph[] tRow = new Paragraph[] {
                CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S208", "Web Server Name"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S184", "Listening Port(s)"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S247", "Server Type"), HorizontalAlignmentType.Left, true),
            };

            ReportModernUtil.CreateHeaderRowReportModernization(tRow, width, "", table, true);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            // Sorting by IP happens before the row cap is applied, so summary mode keeps the first
            // servers in comparer order. List.Sort reorders the caller's list in place.
            SqlWebServerComparerByIp comparerByIp = new SqlWebServerComparerByIp();
            servers.Sort(comparerByIp);
            int rowCount = 1;
            for (int c = 0; c < servers.Count; c++)
            {
                var sqlWebServer = servers[c];
                if (rowCount > maxRows)
                {
                    break;
                }

                // The host name is reduced to its short form and upper-cased, so the table shows
                // only the short computer name rather than the full stored host name.
                String computerName = Utility.GetComputerShortName(sqlWebServer.hostname).ToUpper();

                Paragraph[] row = new Paragraph[] {
                    CreateParagraph(sqlWebServer.ip, HorizontalAlignmentType.Center),
                    CreateParagraph(computerName, HorizontalAlignmentType.Center),
                    CreateParagraph(sqlWebServer.portStr, HorizontalAlignmentType.Center),
                    CreateParagraph(sqlWebServer.serverType, HorizontalAlignmentType.Left),
                };

                ReportModernUtil.CreateRowReportModernization(row, width, table, "");
                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(table);

            AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                int numHidden = servers.Count - maxRows;
                // Same hidden-count note as the SQL table, built from this table's maxRows and the
                // unsorted total count.
                AddParagraph(assessmentDoc, numHidden + " " + IL8NHelper._getstring(category, "S251", "additional Web Server") + ComplianceHelper.HasS(numHidden) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
            }
        }

        public static void AddExchangeServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // Exchange servers come from GetRealExchangeServers with false and are grouped and
            // ordered by domain in the same way as the web servers.
            SortedDictionary<String, List<ExchangeServer>> domainToServers = data.GetRealExchangeServers(false);
            bool firstTable = true;
            foreach (KeyValuePair<string, List<ExchangeServer>> pair in domainToServers)
            {
                string domainName = pair.Key;
                if (domainName.Equals("No Domain"))
                {
                    continue;
                }
                List<ExchangeServer> servers = pair.Value;
                if (servers.Count > 0)
                {
                    AddExchangeServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            // The "No Domain" group is written last under its localized caption, and, as with web
            // servers, without checking whether its list is empty.
            if (domainToServers.ContainsKey("No Domain"))
            {
                AddExchangeServersTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), domainToServers["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            if (firstTable == true)
            {
                AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S349", "No Exchange Servers were discovered."));
            }
            Profiler.Trace("End");
        }

        /// <summary>
        /// Writes one domain's Exchange table with two equal-width columns.
        /// </summary>
        public static void AddExchangeServersTable(ref WordDocument assessmentDoc, AssessmentData data, String domainName, List<ExchangeServer> servers, bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable) AddParagraph(assessmentDoc, "");
            AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] width = new int[] { 50, 50 };

            Paragraph[] tRow = new Paragraph[] {
                CreateParagraph(IL8NHelper._getstring(category, "S336", "Exchange Server Name"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S278", "Type"), HorizontalAlignmentType.Center, true)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(tRow, width, "", table, true);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int rowCount = 1;
            for (int c = 0; c < servers.Count; c++)
            {
                ExchangeServer exchangeServer = servers[c];
                if (rowCount > maxRows)
                {
                    break;
                }

                // The "Type" column is filled from the server's Version field.
                Paragraph[] row = new Paragraph[] {
                    CreateParagraph(exchangeServer.Name, HorizontalAlignmentType.Center),
                    CreateParagraph(exchangeServer.Version, HorizontalAlignmentType.Center),
                };

                ReportModernUtil.CreateRowReportModernization(row, width, table, "");
                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(table);

            AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // In summary mode the trailing note counts the Exchange servers beyond maxRows.
            if (data.onlySummary)
            {
                int numHidden = servers.Count - maxRows;
                AddParagraph(assessmentDoc, numHidden + " " + IL8NHelper._getstring(category, "S351", "additional Exchange Server") + ComplianceHelper.HasS(numHidden) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
            }
        }
        /// <summary>
        /// DHCP servers are a single flat list with no domain grouping, so exactly one of two
        /// outcomes is written: a table or the "No DHCP Servers" line.
        /// </summary>
        public static void AddDhcpServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            List<Dhcp> servers = data.GetDhcpServers();
            if (servers.Count > 0)
            {
                AddDhcpServersTable(ref assessmentDoc, data, servers, pcm);
            }
            else
            {
                AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S352", "No DHCP Servers were discovered."));
            }
            Profiler.Trace("End");
        }
        /// <summary>
        /// Unlike the other table methods, this one writes no heading and no separator paragraph;
        /// the table follows the caller's content directly.
        /// </summary>
        public static void AddDhcpServersTable(ref WordDocument assessmentDoc, AssessmentData data, List<Dhcp> servers, PageChunkManager pcm)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] width = new int[] { 20, 30, 50 };

            Paragraph[] tRow = new Paragraph[] {
                CreateParagraph(IL8NHelper._getstring(category, "S163", "IP Address(es)"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S353", "Server Name"), HorizontalAlignmentType.Center, true),
                CreateParagraph(IL8NHelper._getstring(category, "S354", "Errors (last 24 hours)"), HorizontalAlignmentType.Center, true)
            };

            ReportModernUtil.CreateHeaderRowReportModernization(tRow, width, "", table, true);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int rowCount = 1;
            for (int c = 0; c < servers.Count; c++)
            {
                Dhcp dhcpServer = servers[c];
                if (rowCount > maxRows)
                {
                    break;
                }

                // The "Errors (last 24 hours)" column is always written as an empty cell.
                Paragraph[] row = new Paragraph[] {
                    CreateParagraph(dhcpServer.Ip, HorizontalAlignmentType.Center),
                    CreateParagraph(dhcpServer.Name, HorizontalAlignmentType.Center),
                    CreateParagraph("", HorizontalAlignmentType.Center),
                };

                ReportModernUtil.CreateRowReportModernization(row, width, table, "");
                rowCount++;
            }

            OfficeWordAPIUtil.TableTextSize(table);

            AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // The hidden count is total DHCP servers minus maxRows, for example 12 servers
                // with maxRows 10 gives "2 additional DHCP Server" plus HasS(2).
                int numHidden = servers.Count - maxRows;
                AddParagraph(assessmentDoc, numHidden + " " + IL8NHelper._getstring(category, "S355", "additional DHCP Server") + ComplianceHelper.HasS(numHidden) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."));
            }
        }

        public static void AddHyperVServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            Profiler.Trace("Start");
            // Hyper-V servers come from GetHyperVServers with false and follow the same
            // domain-ordered pattern, with "No Domain" rendered last.
            SortedDictionary<String, List<SqlHyperVServer>> domainToServers = data.GetHyperVServers(false);
            bool firstTable = true;
            foreach (KeyValuePair<string, List<SqlHyperVServer>> pair in domainToServers)
            {
                string domainName = pair.Key;
                if (domainName.Equals("No Domain"))
                {
                    continue;
                }
                List<SqlHyperVServer> servers = pair.Value;
                if (servers.Count > 0)
                {
                    AddHyperVServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            // As in the other sections, a present "No Domain" key always produces a table and
            // clears firstTable, even when its list is empty.
            if (domainToServers.ContainsKey("No Domain"))
            {
                AddHyperVServersTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), domainToServers["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            if (firstTable == true)
            {
                // Written only when no Hyper-V table of any domain was produced.
                AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S356", "No Hyper-V Servers were discovered."));
            }
            Profiler.Trace("End");
        }
    }
}
