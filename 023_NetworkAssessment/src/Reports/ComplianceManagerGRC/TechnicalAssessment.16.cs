/*
 * Renders a Word table listing, for each scanned host of a domain, which of 18 tracked TCP ports
 * it listens on, and turns multi-line text into Word runs. The ports method sorts the records by
 * IP, takes one pass over every record to find which tracked ports occur anywhere, and builds only
 * those port columns. It then takes a second pass that emits one row per record, up to a row limit
 * drawn from the summary setting. Rows are built in the same column order as the header, and the
 * finished table goes into the document through the page chunk manager. In summary mode a closing
 * paragraph states how many rows were left out.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {

        /// <summary>
        /// Writes a heading and a listening-port table for one domain into assessmentDoc, followed
        /// in summary mode by a count of omitted rows. firstTable only controls leading spacing.
        /// The caller's list is reordered in place. An empty list yields a table with just the IP
        /// Address and Computer Name header columns and no data rows.
        /// </summary>
        public static void AddListeningPortsTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            List<SqlScanRecord> list,
            bool firstTable,
            PageChunkManager pcm)
        {
            // Tables after the first get one extra empty paragraph, so successive domain sections
            // are spaced further apart than the first one.
            if (!firstTable) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The domain name becomes the section heading for this table.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            SqlScanRecordComparerByIp comparerIp = new SqlScanRecordComparerByIp();
            // Sorting happens before any row is built, so the table is in the comparer's IP order.
            // That order also decides which records survive the row limit below. The sort mutates
            // the list the caller passed in.
            list.Sort(comparerIp);
            // One flag per tracked port, in the fixed order 21, 22, 23, 25, 53, 67, 80, 110, 115,
            // 143, 443, 1433, 1521, 3306, 3389, 5900, 8080, 39720. The header block and the row
            // block both index it in this same order, so a port column appears only when at least
            // one record lists that port.
            bool[] ColumnArray = new bool[18];
            foreach (var sqlScanRecord in list)
            {
                // Ports are compared as exact strings. A value such as "21/tcp" or " 21" matches
                // nothing, and any port outside the 18 tracked ones is ignored without a column.
                foreach (var port in sqlScanRecord.listeningPorts)
                {
                    // Each matching port sets its own flag. Once set, a flag stays true for the
                    // rest of the list, so duplicates or repeated hosts cannot clear it.
                    if (port == "21")
                    {
                        ColumnArray[0] = true;
                    }
                    else if (port == "22")
                    {
                        ColumnArray[1] = true;
                    }
                    else if (port == "23")
                    {
                        ColumnArray[2] = true;
                    }
                    else if (port == "25")
                    {
                        ColumnArray[3] = true;
                    }
                    else if (port == "53")
                    {
                        ColumnArray[4] = true;
                    }
                    else if (port == "67")
                    {
                        ColumnArray[5] = true;
                    }
                    else if (port == "80")
                    {
                        ColumnArray[6] = true;
                    }
                    else if (port == "110")
                    {
                        ColumnArray[7] = true;
                    }
                    else if (port == "115")
                    {
                        ColumnArray[8] = true;
                    }
                    else if (port == "143")
                    {
                        ColumnArray[9] = true;
                    }
                    else if (port == "443")
                    {
                        ColumnArray[10] = true;
                    }
                    else if (port == "1433")
                    {
                        ColumnArray[11] = true;
                    }
                    else if (port == "1521")
                    {
                        ColumnArray[12] = true;
                    }
                    else if (port == "3306")
                    {
                        ColumnArray[13] = true;
                    }
                    else if (port == "3389")
                    {
                        ColumnArray[14] = true;
                    }
                    else if (port == "5900")
                    {
                        ColumnArray[15] = true;
                    }
                    else if (port == "8080")
                    {
                        ColumnArray[16] = true;
                    }
                    else if (port == "39720")
                    {
                        // Index 17 is the last slot of the 18-element array; adding a tracked port
                        // means growing the array and adding matching header and row branches at
                        // the same position.
                        ColumnArray[17] = true;
                    }
                }
            }

            //Header Assessments Table
            Row headerRow = new Row();
            // The IP Address and Computer Name columns are always present, whatever ports were
            // found.
            Cell ipAddresHeaderCell = new Cell();
            ipAddresHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false));
            ipAddresHeaderCell.VerticalAlignment = VerticalAlignmentType.Center;
            // Fixed columns take 6 percent of the table width each, while every port column below
            // is set to 5 percent.
            ipAddresHeaderCell.Width = new Width(TableWidthUnit.Percent, 6);
            headerRow.Add(ipAddresHeaderCell);

            Cell computerNameHeaderCell = new Cell();
            computerNameHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Left, true, false, false));
            computerNameHeaderCell.VerticalAlignment = VerticalAlignmentType.Center;
            computerNameHeaderCell.Width = new Width(TableWidthUnit.Percent, 6);
            headerRow.Add(computerNameHeaderCell);

            // Each port header is added only when its flag is set, and it holds two centered bold
            // paragraphs: the service name and a "(port/TCP)" line.
            if (ColumnArray[0])
            {
                Cell ftpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                ftpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("FTP", HorizontalAlignmentType.Center, true, false, false));
                ftpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(21/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(ftpHeaderCell);
            }
            if (ColumnArray[1])
            {
                Cell sshHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                sshHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("SSH", HorizontalAlignmentType.Center, true, false, false));
                sshHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(22/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(sshHeaderCell);
            }
            if (ColumnArray[2])
            {
                Cell telnetHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                telnetHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Center, true, false, false));
                telnetHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(23/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(telnetHeaderCell);
            }
            if (ColumnArray[3])
            {
                Cell smtpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                smtpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Center, true, false, false));
                smtpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(25/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(smtpHeaderCell);
            }
            if (ColumnArray[4])
            {
                Cell dnsHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                dnsHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("DNS", HorizontalAlignmentType.Center, true, false, false));
                dnsHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(53/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(dnsHeaderCell);
            }
            if (ColumnArray[5])
            {
                Cell dhcpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                dhcpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Center, true, false, false));
                dhcpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(67/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(dhcpHeaderCell);
            }
            if (ColumnArray[6])
            {
                Cell httpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                httpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, true, false, false));
                httpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(80/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(httpHeaderCell);
            }
            if (ColumnArray[7])
            {
                Cell popHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                popHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("POP", HorizontalAlignmentType.Center, true, false, false));
                popHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(110/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(popHeaderCell);
            }
            if (ColumnArray[8])
            {
                Cell sftpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                sftpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Center, true, false, false));
                sftpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(115/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(sftpHeaderCell);
            }
            if (ColumnArray[9])
            {
                Cell imapHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                imapHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Center, true, false, false));
                imapHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(143/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(imapHeaderCell);
            }
            if (ColumnArray[10])
            {
                Cell httpsHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                httpsHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Center, true, false, false));
                httpsHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(443/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(httpsHeaderCell);
            }
            if (ColumnArray[11])
            {
                Cell mssqlHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                mssqlHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("SQL Server", HorizontalAlignmentType.Center, true, false, false));
                mssqlHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(1433/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(mssqlHeaderCell);
            }
            if (ColumnArray[12])
            {
                Cell oracleHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                oracleHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Center, true, false, false));
                oracleHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(1521/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(oracleHeaderCell);
            }
            if (ColumnArray[13])
            {
                Cell mysqlHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                mysqlHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Center, true, false, false));
                mysqlHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(3306/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(mysqlHeaderCell);
            }
            if (ColumnArray[14])
            {
                Cell rdpHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                rdpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("RDP", HorizontalAlignmentType.Center, true, false, false));
                rdpHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(3389/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(rdpHeaderCell);
            }
            if (ColumnArray[15])
            {
                Cell vncHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                vncHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("VNC", HorizontalAlignmentType.Center, true, false, false));
                vncHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(5900/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(vncHeaderCell);
            }
            if (ColumnArray[16])
            {
                // Port 8080 is labelled HTTP like port 80; the second paragraph with the port
                // number is what tells the two columns apart.
                Cell httpAltHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                httpAltHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, true, false, false));
                httpAltHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(8080/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(httpAltHeaderCell);
            }
            if (ColumnArray[17])
            {
                Cell limewireHeaderCell = new Cell { Width = new Width(TableWidthUnit.Percent, 5) };
                limewireHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Center, true, false, false));
                limewireHeaderCell.Add(OfficeWordAPIUtil.CreateParagraph("(39720/TCP)", HorizontalAlignmentType.Center, true, false, false));
                headerRow.Add(limewireHeaderCell);
            }

            // The default table font size is applied to the header row before it is handed to the
            // table.
            OfficeWordAPIUtil.CreateRowWithNewFontSize(headerRow, OfficeWordAPIUtil.DefaultTableFontSize);
            // The header row goes in at position 0 so it sits above every data row added later.
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true,
                false, null, -1, -1, false);

            // The row limit depends on whether only a summary is requested and on the total record
            // count. The same value is later used to report how many rows were dropped.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            // Starts at 1 and is only incremented after a row is actually appended, so it is
            // always one more than the number of data rows in the table.
            int counter = 1;
            //next we loop through our list and create are data rows
            foreach (var rec in list)
            {
                // A fresh row and a full set of 20 cells are created for every record, including
                // records that end up being skipped by the row limit.
                Row row = new Row();
                Cell ipAddress = new Cell();
                Cell computerName = new Cell();
                Cell soft21 = new Cell();
                Cell soft22 = new Cell();
                Cell soft23 = new Cell();
                Cell soft25 = new Cell();
                Cell soft53 = new Cell();
                Cell soft67 = new Cell();
                Cell soft80 = new Cell();
                Cell soft110 = new Cell();
                Cell soft115 = new Cell();
                Cell soft143 = new Cell();
                Cell soft443 = new Cell();
                Cell soft1433 = new Cell();
                Cell soft1521 = new Cell();
                Cell soft3306 = new Cell();
                Cell soft3389 = new Cell();
                Cell soft5900 = new Cell();
                Cell soft8080 = new Cell();
                Cell soft39720 = new Cell();


                // The IP cell uses the "tabletext" style, as does the computer name cell.
                ipAddress.Add(OfficeWordAPIUtil.CreateParagraph(rec.ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                string chname = "";
                // When the hostname equals the IP, no name was resolved and the cell stays empty.
                // Otherwise the short form of the hostname is shown in upper case.
                if (rec.ip != rec.hostname) chname = Utility.GetComputerShortName(rec.hostname).ToUpper();
                computerName.Add(OfficeWordAPIUtil.CreateParagraph(chname, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                // Both runs start as the same check-mark glyph. One is coloured "red", used for
                // ports 21, 23, 5900 and 39720, and the other takes the "tabletext" colour, used
                // for every other tracked port.
                Run redCheck = OfficeWordAPIUtil.Check_MarkRun();
                Run greenCheck = OfficeWordAPIUtil.Check_MarkRun();
                Run greenCheckRun = OfficeWordAPIUtil.CreateRunColor(greenCheck, "tabletext");
                Run redCheckRun = OfficeWordAPIUtil.CreateRunColor(redCheck, "red");
                Paragraph redCheckParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                redCheckParagraph.Add(redCheckRun);
                Paragraph greenCheckParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                greenCheckParagraph.Add(greenCheckRun);
                // Ports the host does not listen on get a centered paragraph with no text, so each
                // cell still holds a paragraph.
                Paragraph emptyCheckParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                // Presence per host uses the same exact-string test as the flag pass. A cell
                // marked here is therefore always in a column that the header includes.
                if (rec.listeningPorts.Contains("21"))
                {
                    // Port 21 is shown with the red check.
                    soft21.Add(redCheckParagraph);
                }
                else soft21.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("22"))
                {
                    soft22.Add(greenCheckParagraph);
                }
                else soft22.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("23"))
                {
                    // Port 23 also gets the red check.
                    soft23.Add(redCheckParagraph);
                }
                else soft23.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("25"))
                {
                    soft25.Add(greenCheckParagraph);
                }
                else soft25.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("53"))
                {
                    soft53.Add(greenCheckParagraph);
                }
                else soft53.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("67"))
                {
                    soft67.Add(greenCheckParagraph);
                }
                else soft67.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("80"))
                {
                    soft80.Add(greenCheckParagraph);
                }
                else soft80.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("110"))
                {
                    soft110.Add(greenCheckParagraph);
                }
                else soft110.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("115"))
                {
                    soft115.Add(greenCheckParagraph);
                }
                else soft115.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("143"))
                {
                    soft143.Add(greenCheckParagraph);
                }
                else soft143.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("443"))
                {
                    soft443.Add(greenCheckParagraph);
                }
                else soft443.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("1433"))
                {
                    soft1433.Add(greenCheckParagraph);
                }
                else soft1433.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("1521"))
                {
                    soft1521.Add(greenCheckParagraph);
                }
                else soft1521.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("3306"))
                {
                    soft3306.Add(greenCheckParagraph);
                }
                else soft3306.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("3389"))
                {
                    soft3389.Add(greenCheckParagraph);
                }
                else soft3389.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("5900"))
                {
                    // Port 5900 is shown with the red check.
                    soft5900.Add(redCheckParagraph);
                }
                else soft5900.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("8080"))
                {
                    soft8080.Add(greenCheckParagraph);
                }
                else soft8080.Add(emptyCheckParagraph);
                if (rec.listeningPorts.Contains("39720"))
                {
                    // Port 39720 is the last red-check port; all the green branches above differ
                    // only in the paragraph they add.
                    soft39720.Add(redCheckParagraph);
                }
                else soft39720.Add(emptyCheckParagraph);



                //Truncate table after max rows build.
                if (counter > maxRows)
                {
                    // Once the limit is reached the record's cells are discarded and the row is
                    // never added. Because counter only grows on appended rows, every later record
                    // is skipped too. For example, with maxRows 25 and 40 records, records 1 to 25
                    // in IP order are shown and the remaining 15 are not.
                    continue;
                }
                // The two fixed cells come first, matching the first two header cells.
                row.Add(ipAddress);
                row.Add(computerName);
                int colAmount = 2;
                // Port cells are appended under exactly the same flags and in the same order as
                // the header cells. This keeps every data row the same width as the header and
                // each check under its own port column.
                if (ColumnArray[0])
                {
                    row.Add(soft21);
                    colAmount++;
                }
                if (ColumnArray[1])
                {
                    row.Add(soft22);
                    colAmount++;
                }
                if (ColumnArray[2])
                {
                    row.Add(soft23);
                    colAmount++;
                }
                if (ColumnArray[3])
                {
                    row.Add(soft25);
                    colAmount++;
                }
                if (ColumnArray[4])
                {
                    row.Add(soft53);
                    colAmount++;
                }
                if (ColumnArray[5])
                {
                    row.Add(soft67);
                    colAmount++;
                }
                if (ColumnArray[6])
                {
                    row.Add(soft80);
                    colAmount++;
                }
                if (ColumnArray[7])
                {
                    row.Add(soft110);
                    colAmount++;
                }
                if (ColumnArray[8])
                {
                    row.Add(soft115);
                    colAmount++;
                }
                if (ColumnArray[9])
                {
                    row.Add(soft143);
                    colAmount++;
                }
                if (ColumnArray[10])
                {
                    row.Add(soft443);
                    colAmount++;
                }
                if (ColumnArray[11])
                {
                    row.Add(soft1433);
                    colAmount++;
                }
                if (ColumnArray[12])
                {
                    row.Add(soft1521);
                    colAmount++;
                }
                if (ColumnArray[13])
                {
                    row.Add(soft3306);
                    colAmount++;
                }
                if (ColumnArray[14])
                {
                    row.Add(soft3389);
                    colAmount++;
                }
                if (ColumnArray[15])
                {
                    row.Add(soft5900);
                    colAmount++;
                }
                if (ColumnArray[16])
                {
                    row.Add(soft8080);
                    colAmount++;
                }
                if (ColumnArray[17])
                {
                    row.Add(soft39720);
                    colAmount++;
                }

                // Data rows get the same default font size as the header.
                OfficeWordAPIUtil.CreateRowWithNewFontSize(row, OfficeWordAPIUtil.DefaultTableFontSize);

                // The finished row is appended to the table with the same table type used for the
                // header.
                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType,
                    -1, -1, false, -1, "");
                // Incremented only after a row has been added, which is what makes the limit check
                // above count shown rows.
                counter++;

            }//end of foreach (var rec in list)


            // Text sizing is applied to the whole table once all rows are in place.
            OfficeWordAPIUtil.TableTextSize(t);

            // The table is inserted into the document through the page chunk manager, and the
            // document reference may be replaced by this call.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);
            // The omitted-rows note is written only in summary mode, because only then can the
            // limit drop rows.
            if (data.onlySummary)
            {
                // Dropped rows are the total minus the limit; for example, 40 records with a limit
                // of 25 give 15.
                int left = list.Count - maxRows;
                // Builds the count, the localized row phrase, the suffix ComplianceHelper.HasS
                // returns for that count, and the localized closing phrase into one paragraph. The
                // paragraph is added with the fourth CreateParagraph flag set.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, left.ToString() + " " + IL8NHelper._getstring(category, "S432", "additional Listening Port row") + ComplianceHelper.HasS(left, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Splits text into one Run per line so each line can be placed separately in a Word
        /// paragraph. A null input gives an empty list.
        /// </summary>
        public static List<Run> GetRuns(string text)
        {
            // Null is handled before splitting, so callers receive an empty list instead of an
            // exception.
            if (text == null) return new List<Run>();
            List<Run> result = new List<Run>();

            // Both "\n" and "\r\n" end a line, and empty entries are kept. For example, "a\r\nb\n"
            // yields "a", "b" and "" as three runs, and an empty string yields one run. A lone
            // "\r" is not treated as a line break.
            var parts = text.Split(new[] { "\n", "\r\n" }, StringSplitOptions.None);

            foreach (var line in parts)
            {
                string outStr = "";
                // Each line is passed through NetworkAssessmentModel.CleanUpString before becoming
                // a run, so the run holds the cleaned text, not the raw line.
                outStr = NetworkAssessmentModel.CleanUpString(line);
                // One run is added per line, in input order, including runs for empty lines.
                Run newRun = new Run(outStr);
                result.Add(newRun);
            }
            return result;
        }
    }
}
