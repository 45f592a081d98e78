/*
 * Builds one domain's section of the report: a heading and a Word table that marks, for each
 * scanned computer, which of eighteen fixed TCP ports it listens on. A first pass over all records
 * finds which of those ports are open on at least one host, and only those port columns are
 * emitted. A second pass builds one body row per record in the same column order as the header.
 * Rows past the limit from ComplianceHelper.GetMaxRows get no cells, and a note then gives the
 * count of hidden rows. GetRuns turns multi-line text into one Run per cleaned line.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NLog;
using Table = Independentsoft.Office.Word.Tables.Table;
using Utility;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {

        /// <summary>
        /// Writes the listening-ports section for one domain into assessmentDoc. Eighteen parallel
        /// pieces share one port order: the detection chain, the header blocks, the per-record
        /// cells and the append blocks. Index 0 is port 21 and index 17 is port 39720. Adding or
        /// removing a port means changing all four in step. If only some are changed, header and
        /// body columns stop lining up. The caller's list is sorted in place, and data.onlySummary
        /// decides whether rows are capped.
        /// </summary>
        public static void AddListeningPortsTable(ref WordDocument assessmentDoc, AssessmentData data, String domainName, List<SqlScanRecord> list,
            bool firstTable, PageChunkManager pcm)
        {
            // Tables after the first get one extra blank paragraph, which puts more space between
            // consecutive domain sections.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The domain name becomes a "Heading 2" paragraph, between blank paragraphs, above its
            // table.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The table starts empty. The header row is inserted at position 0 and body rows are
            // added as records are walked.
            Table listeningPortsTable = OfficeWordAPIUtil.BasicTable();

            SqlScanRecordComparerByIp comparerByIp = new SqlScanRecordComparerByIp();
            // This sorts the caller's list itself, not a copy, using SqlScanRecordComparerByIp.
            // The rows below follow that order, and the caller sees the reordered list afterwards.
            list.Sort(comparerByIp);

            /*
                FTP, TCP, "21", 
                SSH, TCP, "22", 
                Telnet, TCP, "23", 
                SMTP, TCP, "25", 
                DNS, TCP, "53",
                DHCP, TCP, "67",
                HTTP, TCP, "80",
                POP, TCP, "110", 
                SFTP, TCP, "115", 
                IMAP, TCP, "143",
                HTTPS, TCP, "443",
                SQLServer, TCP, "1433", 
                Oracle, TCP, "1521", 
                MySQL, TCP, "3306", 
                RDP, TCP, "3389",
                VNC, TCP, "5900",
                HTTP, TCP, "8080",
                LimeWire, TCP, "39720", 
            */
            bool[] listeningPortsArry = new[] { false, false, false, false, false, false, false, false, false, false,
                false, false, false, false, false, false, false, false };

            // Detection pass: a flag is set when any record lists that port. For example, if only
            // one host of fifty has 3389, index 14 is true and the RDP column appears for every
            // row. The match is an exact string compare, so values like "021" or " 21" set no
            // flag, and ports outside the eighteen are ignored.
            foreach (var r in list)
            {
                foreach (var listeningPort in r.listeningPorts)
                {
                    // The else-if chain can match at most one flag per port string. A record
                    // listing the same port twice just sets the same flag again.
                    if (listeningPort == "21")
                    {
                        listeningPortsArry[0] = true;
                    }
                    else if (listeningPort == "22")
                    {
                        listeningPortsArry[1] = true;
                    }
                    else if (listeningPort == "23")
                    {
                        listeningPortsArry[2] = true;
                    }
                    else if (listeningPort == "25")
                    {
                        listeningPortsArry[3] = true;
                    }
                    else if (listeningPort == "53")
                    {
                        listeningPortsArry[4] = true;
                    }
                    else if (listeningPort == "67")
                    {
                        listeningPortsArry[5] = true;
                    }
                    else if (listeningPort == "80")
                    {
                        listeningPortsArry[6] = true;
                    }
                    else if (listeningPort == "110")
                    {
                        listeningPortsArry[7] = true;
                    }
                    else if (listeningPort == "115")
                    {
                        listeningPortsArry[8] = true;
                    }
                    else if (listeningPort == "143")
                    {
                        listeningPortsArry[9] = true;
                    }
                    else if (listeningPort == "443")
                    {
                        listeningPortsArry[10] = true;
                    }
                    else if (listeningPort == "1433")
                    {
                        listeningPortsArry[11] = true;
                    }
                    else if (listeningPort == "1521")
                    {
                        listeningPortsArry[12] = true;
                    }
                    else if (listeningPort == "3306")
                    {
                        listeningPortsArry[13] = true;
                    }
                    else if (listeningPort == "3389")
                    {
                        listeningPortsArry[14] = true;
                    }
                    else if (listeningPort == "5900")
                    {
                        listeningPortsArry[15] = true;
                    }
                    else if (listeningPort == "8080")
                    {
                        listeningPortsArry[16] = true;
                    }
                    else if (listeningPort == "39720")
                    {
                        listeningPortsArry[17] = true;
                    }
                }
            }

            // The header always starts with the IP and computer name columns. Their labels come
            // from IL8NHelper._getstring with the report section and string key.
            Row headerRow = new Row();
            Cell ipCell = new Cell();
            ipCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"),
                HorizontalAlignmentType.Center, true));
            ipCell.VerticalAlignment = VerticalAlignmentType.Center;
            headerRow.Add(ipCell);

            Cell computerCell = new Cell();
            computerCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S162", "Computer Name"),
                HorizontalAlignmentType.Center, true));
            computerCell.VerticalAlignment = VerticalAlignmentType.Center;
            headerRow.Add(computerCell);

            // Each port header cell holds two paragraphs, the service name and "(port/TCP)", and
            // has a width of 5 percent. With all eighteen flags set, the port columns request 90
            // percent together, leaving the rest for the two text columns.
            if (listeningPortsArry[0])
            {
                Cell headerCell2 = new Cell();
                headerCell2.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell2.Add(OfficeWordAPIUtil.CreateParagraph("FTP", HorizontalAlignmentType.Justify, true));
                headerCell2.Add(OfficeWordAPIUtil.CreateParagraph("(21/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell2);
            }

            if (listeningPortsArry[1])
            {
                Cell headerCell3 = new Cell();
                headerCell3.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("SSH", HorizontalAlignmentType.Justify, true));
                headerCell3.Add(OfficeWordAPIUtil.CreateParagraph("(22/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell3);
            }

            if (listeningPortsArry[2])
            {
                Cell headerCell4 = new Cell();
                headerCell4.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell4.Add(OfficeWordAPIUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Justify, true));
                headerCell4.Add(OfficeWordAPIUtil.CreateParagraph("(23/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell4);
            }

            if (listeningPortsArry[3])
            {
                Cell headerCell5 = new Cell();
                headerCell5.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell5.Add(OfficeWordAPIUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Justify, true));
                headerCell5.Add(OfficeWordAPIUtil.CreateParagraph("(25/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell5);
            }

            if (listeningPortsArry[4])
            {
                Cell headerCell6 = new Cell();
                headerCell6.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell6.Add(OfficeWordAPIUtil.CreateParagraph("DNS", HorizontalAlignmentType.Justify, true));
                headerCell6.Add(OfficeWordAPIUtil.CreateParagraph("(53/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell6);
            }

            if (listeningPortsArry[5])
            {
                Cell headerCell7 = new Cell();
                headerCell7.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell7.Add(OfficeWordAPIUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Justify, true));
                headerCell7.Add(OfficeWordAPIUtil.CreateParagraph("(67/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell7);
            }

            if (listeningPortsArry[6])
            {
                Cell headerCell8 = new Cell();
                headerCell8.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell8.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Justify, true));
                headerCell8.Add(OfficeWordAPIUtil.CreateParagraph("(80/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell8);
            }

            if (listeningPortsArry[7])
            {
                Cell headerCell9 = new Cell();
                headerCell9.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell9.Add(OfficeWordAPIUtil.CreateParagraph("POP", HorizontalAlignmentType.Justify, true));
                headerCell9.Add(OfficeWordAPIUtil.CreateParagraph("(110/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell9);
            }

            if (listeningPortsArry[8])
            {
                Cell headerCell10 = new Cell();
                headerCell10.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell10.Add(OfficeWordAPIUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Justify, true));
                headerCell10.Add(OfficeWordAPIUtil.CreateParagraph("(115/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell10);
            }

            if (listeningPortsArry[9])
            {
                Cell headerCell11 = new Cell();
                headerCell11.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell11.Add(OfficeWordAPIUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Justify, true));
                headerCell11.Add(OfficeWordAPIUtil.CreateParagraph("(143/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell11);
            }

            if (listeningPortsArry[10])
            {
                Cell headerCell12 = new Cell();
                headerCell12.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell12.Add(OfficeWordAPIUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Justify, true));
                headerCell12.Add(OfficeWordAPIUtil.CreateParagraph("(443/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell12);
            }

            if (listeningPortsArry[11])
            {
                Cell headerCell13 = new Cell();
                headerCell13.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell13.Add(OfficeWordAPIUtil.CreateParagraph("SQLServer", HorizontalAlignmentType.Justify, true));
                headerCell13.Add(OfficeWordAPIUtil.CreateParagraph("(1433/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell13);
            }

            if (listeningPortsArry[12])
            {
                Cell headerCell14 = new Cell();
                headerCell14.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell14.Add(OfficeWordAPIUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Justify, true));
                headerCell14.Add(OfficeWordAPIUtil.CreateParagraph("(1521/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell14);
            }

            if (listeningPortsArry[13])
            {
                Cell headerCell15 = new Cell();
                headerCell15.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell15.Add(OfficeWordAPIUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Justify, true));
                headerCell15.Add(OfficeWordAPIUtil.CreateParagraph("(3306/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell15);
            }

            if (listeningPortsArry[14])
            {
                Cell headerCell16 = new Cell();
                headerCell16.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell16.Add(OfficeWordAPIUtil.CreateParagraph("RDP", HorizontalAlignmentType.Justify, true));
                headerCell16.Add(OfficeWordAPIUtil.CreateParagraph("(3389/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell16);
            }

            if (listeningPortsArry[15])
            {
                Cell headerCell17 = new Cell();
                headerCell17.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell17.Add(OfficeWordAPIUtil.CreateParagraph("VNC", HorizontalAlignmentType.Justify, true));
                headerCell17.Add(OfficeWordAPIUtil.CreateParagraph("(5900/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell17);
            }

            if (listeningPortsArry[16])
            {
                Cell headerCell18 = new Cell();
                headerCell18.Width = new Width(TableWidthUnit.Percentage, 5);
                // Port 8080 is also labelled "HTTP", so the second line with the port number is
                // the only thing that tells this column apart from the port 80 column.
                headerCell18.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Justify, true));
                headerCell18.Add(OfficeWordAPIUtil.CreateParagraph("(8080/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell18);
            }

            if (listeningPortsArry[17])
            {
                Cell headerCell19 = new Cell();
                headerCell19.Width = new Width(TableWidthUnit.Percentage, 5);
                headerCell19.Add(OfficeWordAPIUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Justify, true));
                headerCell19.Add(OfficeWordAPIUtil.CreateParagraph("(39720/TCP)", HorizontalAlignmentType.Justify, true));
                headerRow.Add(headerCell19);
            }

            // Set a smaller, but still readable, font size and page contents won't be truncated after converted to pdf.
            OfficeWordAPIUtil.CreateRowWithNewFontSize(headerRow, OfficeWordAPIUtil.DefaultTableFontSize);

            // Row 0 is the header. SetRowColor later colors this same row index, so the header
            // must stay at position 0.
            OfficeWordAPIUtil.AddHeaderRowToTable(listeningPortsTable, headerRow, 0);

            // maxRows caps how many records get visible cells. It depends on data.onlySummary and
            // the record count. row is a 1-based counter of filled rows.
            var maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int row = 1;
            // Second pass: one body row per record, in sorted order, whether or not it falls
            // within maxRows.
            foreach (var r in list)
            {
                Row bodyRow = new Row();

                // The row object is attached to the table before any cells exist. Cells appended
                // to it below therefore end up in the table.
                OfficeWordAPIUtil.AddRowToTable(listeningPortsTable, bodyRow, 1);
                OfficeWordAPIUtil.CreateRowWithNewFontSize(bodyRow, OfficeWordAPIUtil.DefaultTableFontSize);

                // Every port cell is built for every record, even for columns that are hidden.
                // Only the ones whose flag is set are appended further down.
                Cell ipCell2 = new Cell();
                Cell nameCell2 = new Cell();
                Cell ftp21Cell = new Cell();
                Cell ssh22Cell = new Cell();
                Cell telnet23Cell = new Cell();
                Cell smtp25Cell = new Cell();
                Cell dns53Cell = new Cell();
                Cell dhcp67Cell = new Cell();
                Cell http80Cell = new Cell();
                Cell pop110Cell = new Cell();
                Cell sftp115Cell = new Cell();
                Cell imap143Cell = new Cell();
                Cell https443Cell = new Cell();
                Cell sqlServer1433Cell = new Cell();
                Cell oracle1521Cell = new Cell();
                Cell mySql3306Cell = new Cell();
                Cell rdp3389Cell = new Cell();
                Cell vnc5900Cell = new Cell();
                Cell http8080Cell = new Cell();
                Cell limeWire37920Cell = new Cell();

                // The IP cell gets a single right border in the table header background color,
                // which marks the IP column off from the rest of the row.
                ipCell2.Add(OfficeWordAPIUtil.CreateParagraph(r.ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                {
                    RightBorder ipCellRightBorder = new RightBorder();
                    ipCellRightBorder.Style = StandardBorderStyle.Single;
                    ipCellRightBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                    ipCell2.RightBorder = ipCellRightBorder;
                }

                // The name stays empty when the hostname equals the IP, meaning no separate name
                // is known. Otherwise the short form of the hostname is shown in upper case, so
                // "host01.example.local" would show as its short name in capitals.
                string name = "";
                if (r.ip != r.hostname)
                    name = Utility.GetComputerShortName(r.hostname).ToUpper();

                nameCell2.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                // Two separate mark runs are created so each can be colored differently. One uses
                // the "tabletext" color and the other uses "red".
                Run run_r_mark = OfficeWordAPIUtil.Check_MarkRun();
                Run run_x_mark = OfficeWordAPIUtil.Check_MarkRun();

                {
                    run_x_mark = OfficeWordAPIUtil.CreateRunColor(run_x_mark, "tabletext");
                    run_r_mark = OfficeWordAPIUtil.CreateRunColor(run_r_mark, "red");
                }

                // These three paragraphs are reused for every cell in this row: _r holds the red
                // mark, _x the normal mark, and _e is empty for ports the host does not list.
                Paragraph oParagraph_r = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify);
                oParagraph_r.Add(run_r_mark);

                Paragraph oParagraph_x = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify);
                oParagraph_x.Add(run_x_mark);

                Paragraph oParagraph_e = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify);

                // Ports 21, 23, 5900 and 39720 get the red mark. Every other port gets the
                // normal-colored mark. Changing which ports are highlighted means swapping
                // oParagraph_r and oParagraph_x in these blocks.
                if (r.listeningPorts.Contains("21"))
                {
                    ftp21Cell.Add(oParagraph_r);
                }
                else
                    ftp21Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("22"))
                {
                    ssh22Cell.Add(oParagraph_x);
                }
                else
                    ssh22Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("23"))
                {
                    telnet23Cell.Add(oParagraph_r);
                }
                else
                    telnet23Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("25"))
                {
                    smtp25Cell.Add(oParagraph_x);
                }
                else
                    smtp25Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("53"))
                {
                    dns53Cell.Add(oParagraph_x);
                }
                else
                    dns53Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("67"))
                {
                    dhcp67Cell.Add(oParagraph_x);
                }
                else
                    dhcp67Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("80"))
                {
                    http80Cell.Add(oParagraph_x);
                }
                else
                    http80Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("110"))
                {
                    pop110Cell.Add(oParagraph_x);
                }
                else
                    pop110Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("115"))
                {
                    sftp115Cell.Add(oParagraph_x);
                }
                else
                    sftp115Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("143"))
                {
                    imap143Cell.Add(oParagraph_x);
                }
                else
                    imap143Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("443"))
                {
                    https443Cell.Add(oParagraph_x);
                }
                else
                    https443Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("1433"))
                {
                    sqlServer1433Cell.Add(oParagraph_x);
                }
                else
                    sqlServer1433Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("1521"))
                {
                    oracle1521Cell.Add(oParagraph_x);
                }
                else
                    oracle1521Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("3306"))
                {
                    mySql3306Cell.Add(oParagraph_x);
                }
                else
                    mySql3306Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("3389"))
                {
                    rdp3389Cell.Add(oParagraph_x);
                }
                else
                    rdp3389Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("5900"))
                {
                    vnc5900Cell.Add(oParagraph_r);
                }
                else
                    vnc5900Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("8080"))
                {
                    http8080Cell.Add(oParagraph_x);
                }
                else
                    http8080Cell.Add(oParagraph_e);

                if (r.listeningPorts.Contains("39720"))
                {
                    limeWire37920Cell.Add(oParagraph_r);
                }
                else
                    limeWire37920Cell.Add(oParagraph_e);

                // The row counter only advances when a row is filled. Once row passes maxRows,
                // every later record is skipped as well. For example, with maxRows 10 and 25
                // records, records 1 to 10 get cells and records 11 to 25 leave empty rows.
                if (row > maxRows)
                    continue; // skip filling the row if Show All Computers is not enabled.

                // The IP and name cells always come first, matching the two fixed header cells.
                bodyRow.Add(ipCell2);
                bodyRow.Add(nameCell2);

                // First two cells are ip column and name column.
                int nCellIndex = 2;

                // Cells are appended in the same flag order as the header blocks. A cell whose
                // flag is false is left out here, just as its header cell was left out.
                if (listeningPortsArry[0])
                {
                    bodyRow.Add(ftp21Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[1])
                {
                    bodyRow.Add(ssh22Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[2])
                {
                    bodyRow.Add(telnet23Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[3])
                {
                    bodyRow.Add(smtp25Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[4])
                {
                    bodyRow.Add(dns53Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[5])
                {
                    bodyRow.Add(dhcp67Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[6])
                {
                    bodyRow.Add(http80Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[7])
                {
                    bodyRow.Add(pop110Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[8])
                {
                    bodyRow.Add(sftp115Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[9])
                {
                    bodyRow.Add(imap143Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[10])
                {
                    bodyRow.Add(https443Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[11])
                {
                    bodyRow.Add(sqlServer1433Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[12])
                {
                    bodyRow.Add(oracle1521Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[13])
                {
                    bodyRow.Add(mySql3306Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[14])
                {
                    bodyRow.Add(rdp3389Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[15])
                {
                    bodyRow.Add(vnc5900Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[16])
                {
                    bodyRow.Add(http8080Cell);
                    ++nCellIndex;
                }

                if (listeningPortsArry[17])
                {
                    bodyRow.Add(limeWire37920Cell);
                    ++nCellIndex;
                }

                ++row;
            }

            // Styling runs only after every row exists, so text size, table style and the row 0
            // colors apply to the full table.
            OfficeWordAPIUtil.TableTextSize(listeningPortsTable);
            OfficeWordAPIUtil.TableStyle(listeningPortsTable);
            OfficeWordAPIUtil.SetRowColor(listeningPortsTable, 0, "tablebackground", "tablecolor");
            // The finished table goes into the document through the page chunk manager. This
            // happens only after all rows and styling are in place.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, listeningPortsTable);
            // In summary mode a centered note tells how many rows were hidden. surplus is
            // list.Count minus maxRows, so 25 records and a cap of 10 give "15 additional
            // Listening Port row", then the suffix from ComplianceHelper.HasS for 15, then "with
            // Full Report.".
            if (data.onlySummary)
            {
                var surplus = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, surplus + " " + IL8NHelper._getstring("Full Detail Report", "S432", "additional Listening Port row") + ComplianceHelper.HasS(surplus, global::NetworkAssessment.Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                    HorizontalAlignmentType.Center, false, true, false);
            }

            // Marks the end of this method for the profiler.
            Profiler.Trace("End");
        }

        /// <summary>
        /// Turns possibly multi-line text into Runs, one per line, each passed through
        /// NetworkAssessmentModel.CleanUpString. The list itself holds no break elements between
        /// the runs.
        /// </summary>
        public static List<Run> GetRuns(String text)
        {
            // Null text yields an empty list. An empty string yields one Run for the single empty
            // line.
            if (text == null)
                return new List<Run>();

            // Split scans left to right, so a "\r\n" is matched as one separator at its "\r". A
            // lone "\r" is not a separator and stays in the line for CleanUpString.
            // StringSplitOptions.None keeps empty lines, so "a\n\nb" gives three runs, the middle
            // one empty.
            List<Run> list = new List<Run>();
            // Need to replace new line character with "" otherwise it will break
            String[] noLineChar = text.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.None);

            foreach (var line in noLineChar)
            {
                string testLine = "";
                // Each line is cleaned separately, so anything CleanUpString removes or replaces
                // is handled line by line.
                testLine = NetworkAssessmentModel.CleanUpString(line);
                Run oRun = new Run(testLine);
                list.Add(oRun);
            }

            return list;
        }

    }
}
