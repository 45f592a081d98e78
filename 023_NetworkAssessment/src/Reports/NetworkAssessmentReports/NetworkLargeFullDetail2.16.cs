/*
 * Builds parts of a Word report for a network assessment: a per-domain table showing which of 18
 * fixed TCP ports each scanned host listens on, plus two helpers that turn multi-line text into
 * Word runs or into paragraphs inside a table cell. AddListeningPortsTable sorts the scan records
 * by IP and first scans all of them to find which of the 18 ports occur anywhere. It then adds
 * only those port columns, in the same fixed order, to both the header row and every data row, so
 * the table narrows to the ports actually found. Data rows stop at the limit from
 * ComplianceHelper.GetMaxRows, and in summary mode a closing paragraph reports how many records
 * were left out. The text helpers split on both CRLF and LF and emit one run or one paragraph per
 * line; the cell helper also rewrites a leading timestamp through the report style.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text.RegularExpressions;
using Utility;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {

        /// <summary>
        /// Appends a heading and a listening-ports table for one domain to assessmentDoc. The
        /// caller's list is sorted in place, so its order changes after the call. firstTable only
        /// controls the spacing before the heading, data.onlySummary decides both the row limit and
        /// the closing note, and pcm is passed through to the call that places the finished table.
        /// </summary>
        public static void AddListeningPortsTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<NetworkAssessment.SQLite.Data.SqlScanRecord> list, bool firstTable, PageChunkManager pcm)
        {
            // A table that follows another one gets one extra empty paragraph before its heading,
            // so consecutive domain tables are spaced further apart than the first.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The heading text is the domain name itself, so each domain's table is introduced by
            // its own heading.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


            // The same ReportModernizationTableType constant is passed to the header-row and
            // data-row calls below, so the table is created and filled with one table type.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            //Sort List in Ascending Order
            SqlScanRecordComparerByIp IPComparer = new SqlScanRecordComparerByIp();
            // The sort happens before the port scan and before the rows are built, so the data
            // rows appear in the order defined by SqlScanRecordComparerByIp.
            list.Sort(IPComparer);


            //Check if any particular port exists in any row
            bool[] ports = new bool[18];
            // Sets ports[i] when any record lists the i-th fixed port; only flagged ports become
            // columns. For example, records listing {"22","8080"} and {"443","9999"} set ports[1],
            // ports[16] and ports[10], and 9999 is ignored because it is not among the 18.
            foreach (SqlScanRecord row in list)
            {


                // listeningPorts must not be null for any record, because both this loop and the
                // Contains calls below read it directly.
                foreach (string lPort in row.listeningPorts)
                {
                    // Matching is exact string equality, not numeric, so values such as "021" or "
                    // 21" set no flag and produce no column.
                    if (lPort == "21")
                    {
                        ports[0] = true;
                    }
                    else if (lPort == "22")
                    {

                        ports[1] = true;
                    }
                    else if (lPort == "23")
                    {

                        ports[2] = true;
                    }
                    else if (lPort == "25")
                    {
                        ports[3] = true;
                    }
                    else if (lPort == "53")
                    {

                        ports[4] = true;
                    }
                    else if (lPort == "67")
                    {
                        ports[5] = true;
                    }
                    else if (lPort == "80")
                    {
                        ports[6] = true;
                    }
                    else if (lPort == "110")
                    {

                        ports[7] = true;
                    }
                    else if (lPort == "115")
                    {
                        ports[8] = true;
                    }
                    else if (lPort == "143")
                    {
                        ports[9] = true;
                    }
                    else if (lPort == "443")
                    {
                        ports[10] = true;
                    }
                    else if (lPort == "1433")
                    {
                        ports[11] = true;
                    }
                    else if (lPort == "1521")
                    {
                        ports[12] = true;
                    }
                    else if (lPort == "3306")
                    {
                        ports[13] = true;
                    }
                    else if (lPort == "3389")
                    {
                        ports[14] = true;
                    }
                    else if (lPort == "5900")
                    {
                        ports[15] = true;
                    }
                    else if (lPort == "8080")
                    {
                        ports[16] = true;
                    }
                    else if (lPort == "39720")
                    {
                        // 39720 maps to the last index, 17, which is why the array has 18 slots; a
                        // new port needs a new slot here, a header block and a data cell in the
                        // same position.
                        ports[17] = true;
                    }
                }
            }

            //Add Table Header

            // Add ip and Computer to head
            Row tableHeaderRow = new Row();
            // The IP Address and Computer Name columns are always present at 6 percent width each,
            // while every port column added below is 5 percent.
            Cell headerCell1 = new Cell();
            // Header texts come from IL8NHelper._getstring with the "Full Detail Report" section
            // and a string key; the port labels below are fixed strings.
            headerCell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false));
            headerCell1.VerticalAlignment = VerticalAlignmentType.Center;
            headerCell1.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 6);
            tableHeaderRow.Add(headerCell1);

            Cell headerCell2 = new Cell();
            headerCell2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"), HorizontalAlignmentType.Left, true, false, false));
            headerCell2.VerticalAlignment = VerticalAlignmentType.Center;
            headerCell2.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 6);
            tableHeaderRow.Add(headerCell2);

            // Port header cells are appended in ports index order from 0 to 17; the data-row
            // section must append its cells in exactly the same order or values land under the
            // wrong header.
            if (ports[0])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                // Each port header holds two centred bold paragraphs: the service label, then the
                // port number and protocol.
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("FTP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(21/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[1])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("SSH", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(22/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[2])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(23/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[3])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(25/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[4])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("DNS", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(53/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[5])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(67/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[6])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(80/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[7])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("POP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(110/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }
            if (ports[8])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(115/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[9])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(143/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[10])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(443/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[11])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("SQL Server", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(1433/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[12])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(1521/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[13])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(3306/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[14])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("RDP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(3389/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[15])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("VNC", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(5900/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[16])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                // Port 8080 uses the same "HTTP" label as port 80, so only the second paragraph
                // tells the two columns apart.
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(8080/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }

            if (ports[17])
            {
                Independentsoft.Office.Word.Tables.Cell headerCell3 = new Independentsoft.Office.Word.Tables.Cell();
                headerCell3.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Center, true, false, false));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(39720/TCP)", HorizontalAlignmentType.Center, true, false, false));
                tableHeaderRow.Add(headerCell3);
            }


            // Changing the font size of entire header row
            OfficeWordAPIUtil.CreateRowWithNewFontSize(tableHeaderRow, OfficeWordAPIUtil.DefaultTableFontSize);

            // The header row is added with index 0 and every data row with index 1.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, tableHeaderRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            //add rows to table
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            // r is the 1-based number of the next data row to add and is compared against maxRows.
            var r = 1;
            foreach (var rec in list)
            {
                // One row per record; the twenty cells are filled for all ports first and only
                // those whose column exists are appended later.
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                // Cell mapping: cell0 is the IP, cell1 the computer name, cell3 through cell19
                // hold ports 21 through 8080 (cellN holds ports[N-3]), and cell2 holds port 39720
                // and is appended last.
                Cell cell0 = new Cell();
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();
                Cell cell6 = new Cell();
                Cell cell7 = new Cell();
                Cell cell8 = new Cell();
                Cell cell9 = new Cell();
                Cell cell10 = new Cell();
                Cell cell11 = new Cell();
                Cell cell12 = new Cell();
                Cell cell13 = new Cell();
                Cell cell14 = new Cell();
                Cell cell15 = new Cell();
                Cell cell16 = new Cell();
                Cell cell17 = new Cell();
                Cell cell18 = new Cell();
                Cell cell19 = new Cell();

                cell0.Add(OfficeWordAPIUtil.CreateParagraph(rec.ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                string shortname = "";
                // When the hostname string equals the IP the Computer Name cell stays empty;
                // otherwise it shows the result of Utility.GetComputerShortName in upper case.
                if (rec.ip != rec.hostname)
                    shortname = Utility.GetComputerShortName(rec.hostname).ToUpper();

                cell1.Add(OfficeWordAPIUtil.CreateParagraph(shortname, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                // Both runs come from Check_MarkRun and differ only in the style name later given
                // to CreateRunColor: checkMarkRow ends up holding the run made with "red",
                // xMarkRow the run made with "tabletext".
                Run blackCheck = OfficeWordAPIUtil.Check_MarkRun();
                Run redXmark = OfficeWordAPIUtil.Check_MarkRun();
                Run blackCheckTextSize = OfficeWordAPIUtil.CreateRunColor(redXmark, "tabletext");
                Run redXtextSize = OfficeWordAPIUtil.CreateRunColor(blackCheck, "red");
                // These paragraphs are created once per record and the same instances are added to
                // every cell in that row that needs them.
                Paragraph checkMarkRow = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
                checkMarkRow.Add(redXtextSize);
                Paragraph xMarkRow = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);
                xMarkRow.Add(blackCheckTextSize);

                // Ports the host does not list get this empty centred paragraph, so each port cell
                // still has content.
                Paragraph emptyParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false);

                // Ports 21, 23, 5900 and 39720 are marked with checkMarkRow (the "red" run); every
                // other port is marked with xMarkRow (the "tabletext" run).
                if (rec.listeningPorts.Contains("21"))
                {
                    cell3.Add(checkMarkRow);
                }
                else
                    cell3.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("22"))
                {
                    cell4.Add(xMarkRow);
                }
                else
                    cell4.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("23"))
                {
                    cell5.Add(checkMarkRow);
                }
                else
                    cell5.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("25"))
                {
                    cell6.Add(xMarkRow);
                }
                else
                    cell6.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("53"))
                {
                    cell7.Add(xMarkRow);
                }
                else
                    cell7.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("67"))
                {
                    cell8.Add(xMarkRow);
                }
                else
                    cell8.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("80"))
                {
                    cell9.Add(xMarkRow);
                }
                else
                    cell9.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("110"))
                {
                    cell10.Add(xMarkRow);
                }
                else
                    cell10.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("115"))
                {
                    cell11.Add(xMarkRow);
                }
                else
                    cell11.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("143"))
                {
                    cell12.Add(xMarkRow);
                }
                else
                    cell12.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("443"))
                {
                    cell13.Add(xMarkRow);
                }
                else
                    cell13.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("1433"))
                {
                    cell14.Add(xMarkRow);
                }
                else
                    cell14.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("1521"))
                {
                    cell15.Add(xMarkRow);
                }
                else
                    cell15.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("3306"))
                {
                    cell16.Add(xMarkRow);
                }
                else
                    cell16.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("3389"))
                {
                    cell17.Add(xMarkRow);
                }
                else
                    cell17.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("5900"))
                {
                    cell18.Add(checkMarkRow);
                }
                else
                    cell18.Add(emptyParagraph);

                if (rec.listeningPorts.Contains("8080"))
                {
                    cell19.Add(xMarkRow);
                }
                else
                    cell19.Add(emptyParagraph);

                // Port 39720 goes into cell2, which is appended after all other port cells to
                // match its header position.
                if (rec.listeningPorts.Contains("39720"))
                {
                    cell2.Add(checkMarkRow);
                }
                else
                    cell2.Add(emptyParagraph);

                // Once r exceeds maxRows the record is skipped after its cells are built; r is not
                // incremented on a skip, so every later record is skipped too. With 120 records
                // and a maxRows of 50, rows 1 to 50 are added and 70 records are left out.
                if (r > maxRows)
                    continue;

                // The two fixed columns go first, matching the two fixed header cells.
                row.Add(cell0);
                row.Add(cell1);

                int count = 2;

                // A port cell is added only when its column exists, in the same order as the
                // header, so a host that lacks a port present on another host shows the empty
                // paragraph in that column.
                if (ports[0])
                {
                    row.Add(cell3);
                    ++count;
                }

                if (ports[1])
                {
                    row.Add(cell4);
                    ++count;
                }
                if (ports[2])
                {
                    row.Add(cell5);
                    ++count;
                }

                if (ports[3])
                {
                    row.Add(cell6);
                    ++count;
                }

                if (ports[4])
                {
                    row.Add(cell7);
                    ++count;
                }

                if (ports[5])
                {
                    row.Add(cell8);
                    ++count;
                }

                if (ports[6])
                {
                    row.Add(cell9);
                    ++count;
                }

                if (ports[7])
                {
                    row.Add(cell10);
                    ++count;
                }

                if (ports[8])
                {
                    row.Add(cell11);
                    ++count;
                }

                if (ports[9])
                {
                    row.Add(cell12);
                    ++count;
                }

                if (ports[10])
                {
                    row.Add(cell13);
                    ++count;
                }

                if (ports[11])
                {
                    row.Add(cell14);
                    ++count;
                }

                if (ports[12])
                {
                    row.Add(cell15);
                    ++count;
                }

                if (ports[13])
                {
                    row.Add(cell16);
                    ++count;
                }

                if (ports[14])
                {
                    row.Add(cell17);
                    ++count;
                }

                if (ports[15])
                {
                    row.Add(cell18);
                    ++count;
                }

                if (ports[16])
                {
                    row.Add(cell19);
                    ++count;
                }

                if (ports[17])
                {
                    // cell2 (port 39720) is added last, lining up with the LimeWire header, which
                    // is also last.
                    row.Add(cell2);
                    ++count;
                }

                // Data rows get the same DefaultTableFontSize that was applied to the header row.
                OfficeWordAPIUtil.CreateRowWithNewFontSize(row, OfficeWordAPIUtil.DefaultTableFontSize);


                //Add row to the existing table
                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // r advances only after a row has actually been added to the table.
                ++r;
            }
            //Add current table to the report
            OfficeWordAPIUtil.TableTextSize(table);
            // The table is added to the document only after all rows are in, together with the
            // PageChunkManager passed in by the caller.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);


            // The note is written whenever onlySummary is true, whether or not any record was
            // actually left out.
            if (data.onlySummary)
            {
                // more is the record count minus maxRows; with 120 records and maxRows 50 the text
                // reads "70 " followed by the S432 string, the HasS result for 70, a space and the
                // S157 string.
                int more = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    more + " " +
                    IL8NHelper._getstring("Full Detail Report", "S432", "additional Listening Port row") +
                    ComplianceHelper.HasS(more, NetworkAssessment.Survey.Model.Survey.InFormModule.NA) + " " +
                    IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Turns text into one Run per line, with each line passed through
        /// NetworkAssessmentModel.CleanUpString. The runs carry no line breaks between them, so a
        /// caller that wants separate lines must add its own breaks.
        /// </summary>
        public static List<Run> GetRuns(string text)
        {
            // A null text yields an empty list instead of throwing.
            if (text == null)
                return new List<Run>();

            List<Run> list = new List<Run>();
            // With StringSplitOptions.None, empty lines are kept; "a\r\nb\n" splits into "a", "b"
            // and "", giving three runs, the last one empty.
            string[] execptionLines = text.Split(new[] { "\n", "\r\n" }, StringSplitOptions.None);

            foreach (string excep in execptionLines)
            {
                string exceptionLine = "";

                // Cleanup is applied to each line separately after splitting, so it never sees the
                // line separators.
                exceptionLine = NetworkAssessmentModel.CleanUpString(excep);


                // The list keeps the line order of the input, one run per line, including empty
                // ones.
                Run r = new Run(exceptionLine);
                list.Add(r);
            }

            // The returned count always equals the number of lines produced by the split.
            return list;
        }

        /// <summary>
        /// Appends each line of logString to the given cell as its own "tabletext" paragraph, after
        /// rewriting a timestamp at the start of the line through reportStyle. The same timeZone is
        /// used for every line.
        /// </summary>
        public static void AddComputerSummaryLogLinesToCell(string logString, string timeZone, IReportStyle reportStyle, Cell cell)
        {
            // Here OfficeApiUtil.CleanUpString runs on the whole string before splitting, unlike
            // GetRuns, which cleans line by line with a different helper.
            var logArray = OfficeApiUtil.CleanUpString(logString);
            // Both CRLF and LF endings are handled, and empty lines are kept, so they become empty
            // paragraphs in the cell.
            string[] splitString = logArray.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
            foreach (string line in splitString)
            {
                // The pattern is anchored with ^, so only a timestamp at the very start of a line
                // is rewritten: one or two digits, a dash, one or two digits, a dash, four digits,
                // a space, a time of three colon-separated 1-2 digit groups, a space and uppercase
                // AM or PM. Slash-separated dates, lowercase am/pm or a timestamp later in the
                // line are left unchanged. The matched text is passed to
                // GetDateFormattedWithTimeAndConvertTimeZone with timeZone, and its result
                // replaces it.
                var str = Regex.Replace(line, @"^\d{1,2}\-\d{1,2}\-\d{4} \d{1,2}:\d{1,2}:\d{1,2} [AP]M",
                    match => reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(match.ToString(), timeZone));

                // Every line, changed or not, becomes a left-aligned paragraph with the
                // "tabletext" style.
                Paragraph logLine = OfficeWordAPIUtil.CreateParagraph(str, HorizontalAlignmentType.Left, false,
                    false, false, "tabletext");
                // Paragraphs are appended after whatever the cell already holds, in the same order
                // as the log lines.
                cell.Add(logLine);
            }
        }

    }
}
