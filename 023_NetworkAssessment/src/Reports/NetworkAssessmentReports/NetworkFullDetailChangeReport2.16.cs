/*
 * Builds a Word table that compares the listening TCP ports of each scanned host between a current
 * and an older network assessment, as part of the partial NetworkFullDetailChangeReport2 class.
 * AddListeningPortsTable merges each assessment's per-IP scan records into one flat list. It picks
 * which of 18 fixed ports get a column by scanning only the current records, then writes a header
 * with a hostname column and one column per chosen port. Each current record is paired with an
 * equal old record, or with an empty one, and GetPortParagraph fills one cell per port from that
 * pair. A host row is kept only if its text contains "Added" or "Deleted", and the finished table
 * is sized and appended to the document.
 */
using System;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Collections.Generic;
using Utility;
using Utility.Network;
using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {

        /// <summary>
        /// Appends the listening-ports change table to assessmentDoc. The document is passed by ref
        /// only so it can be handed on by ref to AddTableMultiOrSingleCountingColumns at the end.
        /// pcm is not used here except in that final call. Rows come only from networkAssessment's
        /// records, so a host that appears only in oldNetworkAssessment gets no row.
        /// </summary>
        public static void AddListeningPortsTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            // Start and End traces bracket the whole method, so the profiler sees the full cost of
            // building the table.
            Profiler.Trace("Start");
            // The table is created in the same ReportModernizationTableType style that is later
            // passed when adding the header and body rows, so all three calls must use the same
            // type.
            var unusedPortServiceTbl = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Both maps are keyed per IP with a list of scan records as the value. Only the values
            // are used below, so the keys play no part in matching old and new records.
            var ipListeningPortMap = networkAssessment.GetAllListeningPorts();
            var oldIpListeningPortMap = oldNetworkAssessment.GetAllListeningPorts();
            // The two flat lists drive the rest of the method. Entries in tempSqlScanRecords
            // become table rows, and oldTempSqlScanRecords is only searched for a matching earlier
            // record.
            List<SqlScanRecord> tempSqlScanRecords = new List<SqlScanRecord>();
            List<SqlScanRecord> oldTempSqlScanRecords = new List<SqlScanRecord>();
            foreach (List<SqlScanRecord> sqlScanRecords in ipListeningPortMap.Values)
            {
                tempSqlScanRecords.AddRange(sqlScanRecords);
            }
            foreach (List<SqlScanRecord> sqlScanRecords in oldIpListeningPortMap.Values)
            {
                oldTempSqlScanRecords.AddRange(sqlScanRecords);
            }
            // One flag per fixed port, indexed 0 to 17 in this order: 21, 22, 23, 25, 53, 67, 80,
            // 110, 115, 143, 443, 1433, 1521, 3306, 3389, 5900, 8080, 39720. The same
            // index-to-port mapping is repeated in the header block and in the row block below.
            // Adding, removing or reordering a port means changing all three places together, or
            // header and body columns will no longer line up.
            var portExistArray = new bool[18];
            foreach (var sqlScanRecord in tempSqlScanRecords)
            {
                // Ports are compared as exact strings, so " 80" or "080" sets no flag. A port seen
                // on several hosts, or listed twice on one host, just sets the same flag again.
                // For example, one host listing "22" and another listing "443" set flags 1 and 10,
                // which later gives an SSH column and an HTTPS column.
                foreach (string port in sqlScanRecord.listeningPorts)
                {
                    // Only ports from the current assessment set flags. A port that was open only
                    // in the old assessment therefore gets no column, and its change cannot appear
                    // in this table.
                    if (port == "21")
                    {
                        portExistArray[0] = true;
                    }
                    else if (port == "22")
                    {
                        portExistArray[1] = true;
                    }
                    else if (port == "23")
                    {
                        portExistArray[2] = true;
                    }
                    else if (port == "25")
                    {
                        portExistArray[3] = true;
                    }
                    else if (port == "53")
                    {
                        portExistArray[4] = true;
                    }
                    else if (port == "67")
                    {
                        portExistArray[5] = true;
                    }
                    else if (port == "80")
                    {
                        portExistArray[6] = true;
                    }
                    else if (port == "110")
                    {
                        portExistArray[7] = true;
                    }
                    else if (port == "115")
                    {
                        portExistArray[8] = true;
                    }
                    else if (port == "143")
                    {
                        portExistArray[9] = true;
                    }
                    else if (port == "443")
                    {
                        portExistArray[10] = true;
                    }
                    else if (port == "1433")
                    {
                        portExistArray[11] = true;
                    }
                    else if (port == "1521")
                    {
                        portExistArray[12] = true;
                    }
                    else if (port == "3306")
                    {
                        portExistArray[13] = true;
                    }
                    else if (port == "3389")
                    {
                        portExistArray[14] = true;
                    }
                    else if (port == "5900")
                    {
                        portExistArray[15] = true;
                    }
                    else if (port == "8080")
                    {
                        portExistArray[16] = true;
                    }
                    else if (port == "39720")
                    {
                        portExistArray[17] = true;
                    }
                }
            }


            // Header cells are added in the same index order as the flags. The hostname cell
            // always comes first, and port cells appear only for set flags. With no current
            // records, the header holds just the hostname cell.
            Row rowHead = new Row();
            // Header
 
            Cell cHostnameHeader = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 10 } };
            // The hostname column is 10 percent wide and each port column is 5 percent. With all
            // 18 ports present, the declared widths sum to 100 percent (10 + 18 × 5). The heading
            // text comes from the localized string lookup, with "Computer" passed as the fallback
            // argument.
            cHostnameHeader.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Computer"), HorizontalAlignmentType.Center, true));
            rowHead.Add(cHostnameHeader);

            // Each port header cell holds two paragraphs, the service name and then the "port/TCP"
            // label. Ports 80 and 8080 both use the name "HTTP" and differ only by the second
            // line.
            if (portExistArray[0])
            {
                Cell cFTP = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cFTP.Add(OfficeWordAPIUtil.CreateParagraph("FTP", HorizontalAlignmentType.Left, true));
                cFTP.Add(OfficeWordAPIUtil.CreateParagraph("21/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cFTP);
            }
            if (portExistArray[1])
            {
                Cell cSsh = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cSsh.Add(OfficeWordAPIUtil.CreateParagraph("SSH", HorizontalAlignmentType.Left, true));
                cSsh.Add(OfficeWordAPIUtil.CreateParagraph("22/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cSsh);
            }
            if (portExistArray[2])
            {
                Cell cTelnet = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cTelnet.Add(OfficeWordAPIUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Left, true));
                cTelnet.Add(OfficeWordAPIUtil.CreateParagraph("23/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cTelnet);
            }
            if (portExistArray[3])
            {
                Cell cSmtp = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cSmtp.Add(OfficeWordAPIUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Left, true));
                cSmtp.Add(OfficeWordAPIUtil.CreateParagraph("25/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cSmtp);
            }
            if (portExistArray[4])
            {
                Cell cDns = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cDns.Add(OfficeWordAPIUtil.CreateParagraph("DNS", HorizontalAlignmentType.Left, true));
                cDns.Add(OfficeWordAPIUtil.CreateParagraph("53/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cDns);
            }
            if (portExistArray[5])
            {
                Cell cDhcp = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cDhcp.Add(OfficeWordAPIUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Left, true));
                cDhcp.Add(OfficeWordAPIUtil.CreateParagraph("67/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cDhcp);
            }
            if (portExistArray[6])
            {
                Cell cHttp = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cHttp.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, true));
                cHttp.Add(OfficeWordAPIUtil.CreateParagraph("80/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cHttp);
            }
            if (portExistArray[7])
            {
                Cell cPop = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cPop.Add(OfficeWordAPIUtil.CreateParagraph("POP", HorizontalAlignmentType.Left, true));
                cPop.Add(OfficeWordAPIUtil.CreateParagraph("110/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cPop);
            }
            if (portExistArray[8])
            {
                Cell cSftp = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cSftp.Add(OfficeWordAPIUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Left, true));
                cSftp.Add(OfficeWordAPIUtil.CreateParagraph("115/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cSftp);
            }
            if (portExistArray[9])
            {
                Cell cIMap = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cIMap.Add(OfficeWordAPIUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Left, true));
                cIMap.Add(OfficeWordAPIUtil.CreateParagraph("143/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cIMap);
            }
            if (portExistArray[10])
            {
                Cell cHttps = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cHttps.Add(OfficeWordAPIUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Left, true));
                cHttps.Add(OfficeWordAPIUtil.CreateParagraph("443/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cHttps);
            }
            if (portExistArray[11])
            {
                Cell cSqlserver = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cSqlserver.Add(OfficeWordAPIUtil.CreateParagraph("SQLServer", HorizontalAlignmentType.Left, true));
                cSqlserver.Add(OfficeWordAPIUtil.CreateParagraph("1433/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cSqlserver);
            }
            if (portExistArray[12])
            {
                Cell cOracle = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cOracle.Add(OfficeWordAPIUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Left, true));
                cOracle.Add(OfficeWordAPIUtil.CreateParagraph("1521/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cOracle);
            }
            if (portExistArray[13])
            {
                Cell cMySQL = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cMySQL.Add(OfficeWordAPIUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Left, true));
                cMySQL.Add(OfficeWordAPIUtil.CreateParagraph("3306/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cMySQL);
            }
            if (portExistArray[14])
            {
                Cell cRdp = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cRdp.Add(OfficeWordAPIUtil.CreateParagraph("RDP", HorizontalAlignmentType.Left, true));
                cRdp.Add(OfficeWordAPIUtil.CreateParagraph("3389/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cRdp);
            }
            if (portExistArray[15])
            {
                Cell cVnc = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cVnc.Add(OfficeWordAPIUtil.CreateParagraph("VNC", HorizontalAlignmentType.Left, true));
                cVnc.Add(OfficeWordAPIUtil.CreateParagraph("5900/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cVnc);
            }
            if (portExistArray[16])
            {
                Cell cHttp2 = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cHttp2.Add(OfficeWordAPIUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, true));
                cHttp2.Add(OfficeWordAPIUtil.CreateParagraph("8080/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cHttp2);
            }
            // This is the last header column, matching flag 17 (port 39720). It must remain the
            // last one, because the row block appends cLimeWire last as well.
            if (portExistArray[17])
            {
                Cell cLimeWire = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                cLimeWire.Add(OfficeWordAPIUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Left, true));
                cLimeWire.Add(OfficeWordAPIUtil.CreateParagraph("39720/TCP", HorizontalAlignmentType.Left, true));
                rowHead.Add(cLimeWire);
            }

            // The header is added with row index 0, and body rows are added with index 1 below.
            ReportModernUtil.AddHeaderRowToTableReportModernization(unusedPortServiceTbl, rowHead, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            // One candidate row is built for each current scan record, in the order the map values
            // produced them. The same IP can appear in several records, and each one still yields
            // its own candidate row.
            for (int i = 0; i < tempSqlScanRecords.Count; i++)
            {
                var sqlScanRecord = tempSqlScanRecords[i];
                // The old counterpart is found with List.IndexOf, which relies on SqlScanRecord's
                // equality. The lookup runs twice, once to test and once to fetch. If several old
                // records compare equal, the first one is used.
                SqlScanRecord oldSqlScanRecord = null;
                if (oldTempSqlScanRecords.IndexOf(sqlScanRecord) >= 0)
                {
                    oldSqlScanRecord = oldTempSqlScanRecords[oldTempSqlScanRecords.IndexOf(sqlScanRecord)];
                }
                else
                {
                    // When no old record matches, an empty SqlScanRecord stands in as the earlier
                    // state. GetPortParagraph then compares the current ports against that empty
                    // record.
                    oldSqlScanRecord = new SqlScanRecord();
                }

                // All 19 cells are created and filled for every record, even for ports with no
                // column. Only the cells whose flag is set are attached to the row later, so
                // unused cells are simply discarded.
                Row rowTemp = new Row();

                Cell cHostname = new Cell();
                Cell cFTP = new Cell();
                Cell cSsh = new Cell();
                Cell cTelnet = new Cell();
                Cell cSmtp = new Cell();
                Cell cDns = new Cell();
                Cell cDhcp = new Cell();
                Cell cHttp = new Cell();
                Cell cPop = new Cell();
                Cell cSftp = new Cell();
                Cell cIMap = new Cell();
                Cell cHttps = new Cell();
                Cell cSqlserver = new Cell();
                Cell cOracle = new Cell();
                Cell cMySQL = new Cell();
                Cell cRdp = new Cell();
                Cell cVnc = new Cell();
                Cell cHttp2 = new Cell();
                Cell cLimeWire = new Cell();

                // Hostname
                var hostname = networkAssessment.GetComputersNameByIp(sqlScanRecord.Ip);
                if (string.IsNullOrEmpty(hostname))
                {
                    hostname = sqlScanRecord.Ip;
                }

                // After the centred hostname, each port cell is filled by GetPortParagraph from
                // the current record, the old record, the port string and an RGB hex string.
                // "FF0000" is passed for ports 21, 23, 5900 and 39720, and "000000" for every
                // other port.
                cHostname.Add(OfficeWordAPIUtil.CreateParagraph(hostname, HorizontalAlignmentType.Center, false));

                // FTP
                cFTP.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "21", "FF0000"));
                // Ssh
                cSsh.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "22", "000000"));
                // Telnet
                cTelnet.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "23", "FF0000"));
                // Smtp
                cSmtp.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "25", "000000"));
                // DNS
                cDns.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "53", "000000"));
                // DHCP
                cDhcp.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "67", "000000"));
                // HTTP
                cHttp.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "80", "000000"));
                // Pop
                cPop.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "110", "000000"));
                // Sftp
                cSftp.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "115", "000000"));
                // IMap
                cIMap.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "143", "000000"));
                // Https
                cHttps.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "443", "000000"));
                // SqlServer
                cSqlserver.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "1433", "000000"));
                // Oracle
                cOracle.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "1521", "000000"));
                // MySQL
                cMySQL.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "3306", "000000"));
                // RDP
                cRdp.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "3389", "000000"));
                // VNC
                cVnc.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "5900", "FF0000"));
                // HTTP
                cHttp2.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "8080", "000000"));
                // LimeWire
                cLimeWire.Add(GetPortParagraph(sqlScanRecord, oldSqlScanRecord, "39720", "FF0000"));

                // Cells are attached in the same flag order as the header, so each body cell falls
                // under its own port column. totalCountTemp tallies the attached port cells but is
                // not read afterwards.
                rowTemp.Add(cHostname);

                int totalCountTemp = 0;
                if (portExistArray[0])
                {
                    rowTemp.Add(cFTP);
                    totalCountTemp++;
                }
                if (portExistArray[1])
                {
                    rowTemp.Add(cSsh);
                    totalCountTemp++;
                }
                if (portExistArray[2])
                {
                    rowTemp.Add(cTelnet);
                    totalCountTemp++;
                }
                if (portExistArray[3])
                {
                    rowTemp.Add(cSmtp);
                    totalCountTemp++;
                }
                if (portExistArray[4])
                {
                    rowTemp.Add(cDns);
                    totalCountTemp++;
                }
                if (portExistArray[5])
                {
                    rowTemp.Add(cDhcp);
                    totalCountTemp++;
                }
                if (portExistArray[6])
                {
                    rowTemp.Add(cHttp);
                    totalCountTemp++;
                }
                if (portExistArray[7])
                {
                    rowTemp.Add(cPop);
                    totalCountTemp++;
                }
                if (portExistArray[8])
                {
                    rowTemp.Add(cSftp);
                    totalCountTemp++;
                }
                if (portExistArray[9])
                {
                    rowTemp.Add(cIMap);
                    totalCountTemp++;
                }
                if (portExistArray[10])
                {
                    rowTemp.Add(cHttps);
                    totalCountTemp++;
                }
                if (portExistArray[11])
                {
                    rowTemp.Add(cSqlserver);
                    totalCountTemp++;
                }
                if (portExistArray[12])
                {
                    rowTemp.Add(cOracle);
                    totalCountTemp++;
                }
                if (portExistArray[13])
                {
                    rowTemp.Add(cMySQL);
                    totalCountTemp++;
                }
                if (portExistArray[14])
                {
                    rowTemp.Add(cRdp);
                    totalCountTemp++;
                }
                if (portExistArray[15])
                {
                    rowTemp.Add(cVnc);
                    totalCountTemp++;
                }
                if (portExistArray[16])
                {
                    rowTemp.Add(cHttp2);
                    totalCountTemp++;
                }
                if (portExistArray[17])
                {
                    rowTemp.Add(cLimeWire);
                    totalCountTemp++;
                }


                // A host row is kept only if the row's string form contains "Added" or "Deleted".
                // Hosts whose port cells carry neither word are dropped, so a comparison with no
                // port changes yields a table with only the header row.
                if (rowTemp.ToString().Contains("Added") || rowTemp.ToString().Contains("Deleted"))
                {
                    ReportModernUtil.AddRowToTableReportModernization(unusedPortServiceTbl, rowTemp, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                }
            }


            // Text sizing is applied once, after all rows are in place, so it covers the header
            // and every kept body row.
            OfficeWordAPIUtil.TableTextSize(unusedPortServiceTbl);
            // The finished table is handed to the document together with the page chunk manager.
            // This call is the only use of both the ref document and pcm in the method.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, unusedPortServiceTbl);
            // The End trace is reached only if no earlier step throws, so a failure while building
            // the table leaves a Start with no matching End.
            Profiler.Trace("End");
        }
    }
}
