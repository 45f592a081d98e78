
/*
 * Builds several server and printer sections of a Word assessment report: Exchange, DHCP, Hyper-V,
 * macOS database servers and printers. The section methods read grouped records from
 * AssessmentData and pass each non-empty group to a table builder. Each builder writes a heading,
 * a header row and one row per record, then adds the table through the PageChunkManager. When
 * AssessmentData.onlySummary is set, ComplianceHelper.GetMaxRows caps the rows and a closing
 * paragraph counts the records left out. Every call writes straight into the same WordDocument, so
 * the order of calls sets the order of content in the report.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using MindFusion.Drawing;

using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

using static NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        #region Section 10: Exchange Servers Table Creation

        /// <summary>
        /// Adds an Exchange Servers Table (Heading+Table+Paragraph) to the passed WordDocument (TOC page)
        /// </summary>
        public static void AddExchangeServersTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<ExchangeServer> servers, bool firstTable, PageChunkManager pcm)
        {
            // When this is not the first domain table, a blank centred paragraph is written first
            // so it sits apart from the table above; the first table follows the section text
            // directly.
            if (!firstTable)
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, false, true);
            // The domain name becomes a Heading 3 paragraph, so each domain group gets its own
            // heading in the document's heading structure.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The two column widths add up to 100 and are used for both the header row and each
            // data row, so the columns line up.
            int[] headerRowAndColumnWidths = { 50, 50 };
            Paragraph[] headerRowParagraphs = new Paragraph[2];
            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S336", "Exchange Server Name"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S278", "Type"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerRowAndColumnWidths, "", table, true);
            // GetMaxRows takes the summary flag and the server count and returns the row cap; the
            // loop below stops once that many rows are written.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            // The counter starts at 1, so the check i > maxRows allows exactly maxRows rows. For
            // example, with maxRows 3 the rows at indexes 0, 1 and 2 are written and index 3
            // breaks.
            int i = 1;
            for (int index = 0; index < servers.Count; index++)
            {
                ExchangeServer server = servers[index];
                if (i > maxRows)
                {
                    break;
                }
                Paragraph[] paragraphs = new Paragraph[2];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(server.Name, HorizontalAlignmentType.Center, false, false, false);
                // The second column is headed "Type" but is filled from the server's Version
                // value.
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(server.Version, HorizontalAlignmentType.Center, false, false, false);
                ReportModernUtil.CreateRowReportModernization(paragraphs, headerRowAndColumnWidths, table);
                i++;
            }
            // Text size is set after all rows exist, so the rows added in the loop are included.
            OfficeWordAPIUtil.TableTextSize(table);
            // The table is only added to the document here, after it is fully built; the
            // PageChunkManager is passed along with it.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            if (data.onlySummary)
            {
                // The number of left-out servers is the total minus the row cap. For example, 25
                // servers with a cap of 10 gives "15 additional Exchange Server", followed by
                // whatever HasS returns for 15 and then "with Full Report."
                int remainingServers = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingServers + " " +
                    IL8NHelper._getstring("Full Detail Report", "S351", "additional Exchange Server") + ComplianceHelper.HasS(remainingServers) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true);
            }
            return;
        }

        #endregion

        #region Section 11: Dhcp (DNS/DHCP) Servers Table

        /// <summary>
        /// Adds a DHCP Servers Table (Heading+Table+Paragraph) to the passed WordDocument (TOC page)
        /// </summary>
        public static void AddDhcpServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm)
        {
            // GetDhcpServers supplies the whole list; this section uses a single table and no
            // domain grouping.
            List<Dhcp> servers = data.GetDhcpServers();
            // With no DHCP servers there is no table or heading, only a centred note that none
            // were found.
            if (servers.Count > 0)
            {
                AddDhcpServersTable(ref assessmentDoc, data, servers, pcm);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S352", "No DHCP Servers were discovered."), HorizontalAlignmentType.Center, false, true);
            }
            // The profiler trace runs on both branches, once the table or the note has been
            // written.
            Profiler.Trace("End");

            return;
        }

        /// <summary>
        /// Adds DHCP Servers Table Table (Heading+Table+Paragraph) to the passed Word Document
        /// </summary>
        public static void AddDhcpServersTable(ref WordDocument assessmentDoc, AssessmentData data, List<Dhcp> servers, PageChunkManager pcm)
        {
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The three widths add up to 100, matching the three header paragraphs below.
            int[] headerRowAndColumnWidths = { 20, 30, 50 };
            Paragraph[] headerRowParagraphs = new Paragraph[3];
            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S163", "IP Address(es)"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S353", "Server Name"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S354", "Errors (last 24 hours)"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerRowAndColumnWidths, "", table, true);
            // The row cap works as in the Exchange table: the counter starts at 1 and the loop
            // breaks once it passes maxRows.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int i = 1;
            for (int index = 0; index < servers.Count; index++)
            {
                Dhcp server = servers[index];
                if (i > maxRows)
                {
                    break;
                }
                Paragraph[] paragraphs = new Paragraph[3];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(server.Ip, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(server.Name, HorizontalAlignmentType.Center, false, false, false);
                // The errors column is always written as an empty paragraph, so the column appears
                // in every row with no content.
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                ReportModernUtil.CreateRowReportModernization(paragraphs, headerRowAndColumnWidths, table);
                i++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            // In summary mode a line counts the DHCP servers left out, worked out as the list
            // count minus the cap.
            if (data.onlySummary)
            {
                int remainingServers = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingServers + " " +
                    IL8NHelper._getstring("Full Detail Report", "S355", "additional DHCP Server") + ComplianceHelper.HasS(remainingServers) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true);
            }
            return;
        }

        #endregion

        #region Section 12: Hyper-V Servers

        /// <summary>
        /// Adds Hyper-V Servers section (Title+Paragraph+[Table+Paragraph]{all vSwitches}
        /// </summary>
        public static void AddHyperVServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {

            // The flag from GetRenameNoDomainToOther goes to the query and also picks which
            // leftover key ("Other" or "No Domain") is looked up after the loop. SortedDictionary
            // returns groups in key order.
            SortedDictionary<string, List<SqlHyperVServer>> hostGroups = data.GetHyperVServers(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
            // firstTable stays true until a table is written; the Hyper-V table builder uses it to
            // skip the leading spacer, and the end of this method uses it to choose the "none
            // discovered" message.
            bool firstTable = true;

            foreach (var keyValuePair in hostGroups)
            {
                string key = keyValuePair.Key;
                if (key == "No Domain") continue; // "No Domain" groups go at the end. Otherwise "Other" collides.

                List<SqlHyperVServer> servers = keyValuePair.Value;
                if (servers.Count > 0)
                {
                    // Domain keys are upper-cased for the heading only; the key itself is
                    // unchanged.
                    AddHyperVServersTable(ref assessmentDoc, data, key.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }
            // Only one trailing group is looked up, and the flag decides which: "Other" when
            // renaming is on, "No Domain" when it is off. Its heading text comes from
            // GetOtherOrNoDomainString with the same flag.
            if (GetRenameNoDomainToOther(networkLargeFullDetail2Variables))
            {
                // Add the "No Domain" and/or "Other" group at the end (there can only be one or the other)
                if (hostGroups.ContainsKey("Other"))
                {
                    AddHyperVServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), hostGroups["Other"], firstTable, pcm);
                    firstTable = false;
                }
            } else
            {
                // Add the "No Domain" and/or "Other" group at the end (there can only be one or the other)
                if (hostGroups.ContainsKey("No Domain"))
                {
                    AddHyperVServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), hostGroups["No Domain"], firstTable, pcm);
                    firstTable = false;
                }
            }



            // If no group had any servers, firstTable is still true and only the "No Hyper-V
            // Servers" note is written.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S356", "No Hyper-V Servers were discovered."), HorizontalAlignmentType.Center, false, true);
            }
            else
            {
                Profiler.Trace("End");
            }

        }

        /// <summary>
        /// Adds a Hyper-V Servers Table (Heading+Table+Paragraph) to the passed WordDocument (TOC page)
        /// </summary>
        public static void AddHyperVServersTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlHyperVServer> list, bool firstTable, PageChunkManager pcm)
        {
            // For every table after the first, one empty paragraph separates it from the previous
            // table.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            SqlHyperVServerComparer comparer = new SqlHyperVServerComparer();
            // The list passed in is sorted in place with SqlHyperVServerComparer, so the caller's
            // list is reordered too. Sorting has to happen before the row cap, so the first
            // maxRows hosts in comparer order are the ones shown.
            list.Sort(comparer);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Unlike the other builders, this table is created with two extra arguments of 10 and
            // 10; the same pair is passed when header and data rows are added below.
            Table hyperVServersTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            int[] headerWidths = { 15, 15, 10, 25, 35 };
            Row headerRow_1 = new Row();
            Cell hostServerCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S357", "Host"), HorizontalAlignmentType.Left, true, false, false, 15, "center");

            Cell guestServerCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S358", "Hyper-V Guest Information"), HorizontalAlignmentType.Left, true, false, false, 15, "");
            // The guest header spans four grid columns. Together with the Host cell this gives
            // five columns, matching the five cells in the second header row and in each data row.
            guestServerCell.GridSpan = 4;
            headerRow_1.Add(hostServerCell);
            headerRow_1.Add(guestServerCell);

            // Add Header Row
            Row headerRow_2 = new Row();
            // The second header row starts with an empty cell under "Host", so the guest
            // sub-headings line up under the spanning cell above.
            Cell hostServerCell_2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, 15, "");
            Cell guestNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, 15, "");
            Cell stateCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S360", "State"), HorizontalAlignmentType.Left, false, false, false, 10, "");
            Cell guestOsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Center, false, false, false, 25, "");
            Cell notesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S361", "Notes"), HorizontalAlignmentType.Center, false, false, false, 25, "");
            headerRow_2.Add(hostServerCell_2);
            headerRow_2.Add(guestNameCell);
            headerRow_2.Add(stateCell);
            headerRow_2.Add(guestOsCell);
            headerRow_2.Add(notesCell);

            // Both header rows are added at position 0 with the same options, first the Host/Guest
            // banner and then the column names.
            ReportModernUtil.AddHeaderRowToTableReportModernization(hyperVServersTable, headerRow_1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(hyperVServersTable, headerRow_2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);

            int j = 0;
            // The loop runs over hosts, not guests, and takes list[i] directly. The cap therefore
            // limits how many hosts are shown, while every guest of a shown host still gets a row.
            for (int i = 0; i < maxRows; i++)
            {
                // Add Data Rows for Host server
                SqlHyperVServer server = list[i];

                for (int n = 0; n < server.hypervGuestRows.Count; n++)
                {
                    DataRow dRow = server.hypervGuestRows[n]; // Row from query results containing a guest virtual machine
                    Row row = new Row();
                    Cell[] hypervCells = new Cell[5];
                    for (int k = 0; k < hypervCells.Length; k++)
                        hypervCells[k] = new Cell();

                    // The first guest row of a host holds the host name, plus its OS in brackets
                    // when os is not empty, and starts a vertical merge. Later guest rows hold an
                    // empty paragraph and continue the merge, so in the output the host cell spans
                    // all its guest rows.
                    if (n == 0)
                    {
                        hypervCells[0].Add(OfficeWordAPIUtil.CreateParagraph(server.name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        if (server.os != "")
                        {
                            hypervCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + server.os + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        hypervCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(hypervCells[0]);
                        hypervCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // Each guest value is read by column name from the DataRow. The raw
                    // enabledState text is turned into a readable label by
                    // AssessmentData.HyperVGetStateString.
                    string elementName = SQLiteDatabase.GetStringFromDataRow(dRow, "elementName");
                    string guestOperatingSystem = SQLiteDatabase.GetStringFromDataRow(dRow, "guestOperatingSystem");
                    string notes = SQLiteDatabase.GetStringFromDataRow(dRow, "notes");
                    string stateString = SQLiteDatabase.GetStringFromDataRow(dRow, "enabledState");
                    string state = AssessmentData.HyperVGetStateString(stateString);

                    hypervCells[1].Add(OfficeWordAPIUtil.CreateParagraph(elementName, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    hypervCells[2].Add(OfficeWordAPIUtil.CreateParagraph(state, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    hypervCells[3].Add(OfficeWordAPIUtil.CreateParagraph(guestOperatingSystem, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    hypervCells[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    for (int k = 0; k < hypervCells.Length; k++)
                    {
                        // j counts hosts, not rows, so shading alternates per host: every guest
                        // row of the second host is shaded, none of the third, and so on. A host
                        // with no guest rows adds no rows but still moves j on.
                        if (j % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(hypervCells[k]);
                        row.Add(hypervCells[k]);
                    }

                    ReportModernUtil.AddRowToTableReportModernization(hyperVServersTable, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
                }
                // j is incremented after all of a host's guest rows, which is what makes the
                // shading follow host boundaries.
                j++;
            }


            // An extra table style is applied only for the "header color alternating rows" table
            // type, or when report modernization is turned off.
            if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows" || !OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.ApplyTableStyle(hyperVServersTable, 2, false, 1);
            }

            OfficeWordAPIUtil.TableTextSize(hyperVServersTable);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, hyperVServersTable);
            if (data.onlySummary)
            {
                // The summary note counts hosts left out (list count minus maxRows), not guest
                // machines.
                int remainingServers = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingServers + " " +
                    IL8NHelper._getstring("Full Detail Report", "S362", "additional Hyper-V Server") + ComplianceHelper.HasS(remainingServers) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true);

            }
            return;
        }

        #endregion

        #region macOS database servers

        /// <summary>
        /// Adds macOS Servers section. 
        /// </summary>
        public static void AddMacDatabaseServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {

            // GetMacDatabasesByDomain returns a plain Dictionary. The loop sorts it with OrderBy
            // so domains appear in key order, as the SortedDictionary does in the other sections.
            Dictionary<string, List<MacDatabase>> hostGroups = data.GetMacDatabasesByDomain();
            bool firstTable = true;

            foreach (var keyValuePair in hostGroups.OrderBy(kvp => kvp.Key))
            {
                string key = keyValuePair.Key;
                if (key == "No Domain") continue; // "No Domain" groups go at the end. Otherwise "Other" collides.

                List<MacDatabase> servers = keyValuePair.Value;
                if (servers.Count > 0)
                {
                    AddMacDatabaseServersTable(ref assessmentDoc, data, key.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }
            // Unlike the Hyper-V section, the trailing group here is always looked up under "No
            // Domain" whatever the rename flag is; only its heading text changes with the flag.
            if (hostGroups.ContainsKey("No Domain"))
            {
                AddMacDatabaseServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), hostGroups["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            // firstTable still being true means no group had any databases, so only the "No macOS
            // Servers" note is written.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S604", "No macOS Servers were discovered."), HorizontalAlignmentType.Center, false, true);
            }
            else
            {
                Profiler.Trace("End");
            }
        }

        /// <summary>
        /// Adds a macOS Database Servers Table (Heading+Table+Paragraph) to the passed WordDocument (TOC page)
        /// </summary>
        public static void AddMacDatabaseServersTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<MacDatabase> servers, bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable)
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Center, false, true);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The four widths add up to 100 and are shared by the header row and every data row.
            int[] headerRowAndColumnWidths = { 14, 25, 25, 36 };
            Paragraph[] headerRowParagraphs = new Paragraph[4];
            headerRowParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S353", "Server Name"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S606", "Database Name"), HorizontalAlignmentType.Center, true, false, false);
            headerRowParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S38", "Version"), HorizontalAlignmentType.Left, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(headerRowParagraphs, headerRowAndColumnWidths, "", table, true);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int i = 1;
            // Servers are sorted in place with MacDatabaseIpComparer after the cap is computed but
            // before any rows are written, so the cap keeps the first entries in comparer order.
            // The caller's list is reordered as well.
            servers.Sort(new MacDatabaseIpComparer());
            foreach (MacDatabase server in servers)
            {
                // The counter starts at 1, so exactly maxRows databases are written before the
                // break, as in the Exchange and DHCP tables.
                if (i > maxRows)
                {
                    break;
                }
                Paragraph[] paragraphs = new Paragraph[4];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(server.IpAddress, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(server.ComputerName, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(server.Name, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(server.Version, HorizontalAlignmentType.Left, false, false, false);
                ReportModernUtil.CreateRowReportModernization(paragraphs, headerRowAndColumnWidths, table);
                i++;
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
            if (data.onlySummary)
            {
                // Each MacDatabase entry is one database, so the summary count is of database
                // entries beyond the cap and not of distinct machines.
                int remainingServers = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, remainingServers + " " +
                    IL8NHelper._getstring("Full Detail Report", "S605", "additional macOS database Server") + ComplianceHelper.HasS(remainingServers) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true);
            }
        }

        #endregion


        #region Section 15: Printers Tables

        /// <summary>
        /// Adds Printers Section (Heading+Paragraph+[Table+Paragraph])
        /// </summary>
        public static List<Table> AddPrintersSection(ref WordDocument assessmentDoc, AssessmentData data, int headingFontSize, int tableFontSize, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // The returned list collects each non-null table built here, in the order the tables
            // were written to the document.
            List<Table> tableList = new List<Table>();

            try
            {
                // Both dictionaries are keyed by group name and sorted by key, and both queries
                // get the same rename flag.
                SortedDictionary<string, List<SqlPrinter>> hardwareDictionary = data.GetPrinters(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

                SortedDictionary<string, List<SqlShare>> printerSharedDictionary = data.GetSharedPrinters(GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

                // When the hardware dictionary is empty, the method writes the "no printers" note
                // and returns at once. The shared-printer dictionary is then never used, even if
                // it has entries.
                if (hardwareDictionary.Count < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S363", "No printers were discovered."), HorizontalAlignmentType.Center, false, true);
                    return tableList;
                }

                // One firstTable flag runs across all three groups (domain, networked and shared),
                // so only the very first table in the section skips the leading spacer.
                bool firstTable = true;
                #region Active Domain
                foreach (var keyValuePair in hardwareDictionary)
                {
                    string domainName = keyValuePair.Key;
                    List<SqlPrinter> printerList = keyValuePair.Value;
                    if (printerList.Count > 0)
                    {
                        // The SNMP group is skipped here and added after every domain group,
                        // whatever its place in the sorted key order.
                        if (domainName == "Networked (from SNMP)") continue; // Networked Printers (SNMP) will go at the end. Printers without an IP (and therefore SNMP) will be added here.

                        Table table = AddPrintersTable(ref assessmentDoc, data, domainName, printerList, firstTable,
                            headingFontSize, tableFontSize, pcm);
                        // A builder may return null; such a result is left out of the returned
                        // list, but firstTable is still cleared because a group was processed.
                        if (table != null)
                        {
                            tableList.Add(table);
                        }

                        firstTable = false;
                    }
                }
                #endregion
                #region Networked Printers

                if (hardwareDictionary.ContainsKey("Networked (from SNMP)"))
                {
                    // The networked group is read with the fixed key "Networked (from SNMP)",
                    // while its heading uses the localized S364 text, so the lookup key and the
                    // shown heading can differ.
                    Table table = AddNetworkedPrintersTable(ref assessmentDoc, data, IL8NHelper._getstring("Full Detail Report", "S364", "Networked (from SNMP)"), hardwareDictionary["Networked (from SNMP)"], firstTable,
                        headingFontSize, tableFontSize, pcm);
                    // Only the networked table is followed by an extra empty paragraph before the
                    // shared-printer tables.
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    if (table != null)
                    {
                        tableList.Add(table);
                    }
                    firstTable = false;
                }

                #endregion
                #region Shared Printers

                // Shared printers come from the separate share dictionary and are written last,
                // one table per domain group with entries. This builder is not passed
                // AssessmentData.
                foreach (var share in printerSharedDictionary)
                {
                    string domainName = share.Key;
                    List<SqlShare> printerList = share.Value;
                    if (printerList.Count > 0)
                    {
                        Table table = AddSharedPrinterTable(ref assessmentDoc, domainName, printerList, firstTable,
                            headingFontSize, tableFontSize, pcm);
                        if (table != null)
                        {
                            tableList.Add(table);
                        }

                        firstTable = false;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            // The profiler trace and the return run after both normal completion and a caught
            // exception, but not after the early return for an empty hardware dictionary.
            Profiler.Trace("End");
            return tableList;
        }

        #endregion
    }
}
