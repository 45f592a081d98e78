/*
 * Builds a Word table comparing listening ports between a new and an old network assessment, and
 * adds it to the report document. AddListeningPortsTable flattens each assessment's listening-port
 * records into one list, then scans the new list to decide which of eighteen fixed ports get a
 * column. It writes a header row for those columns and then one candidate row per record in the
 * new assessment, pairing it with the matching old record or a blank one. Each port cell's text
 * comes from GetPortParagraph, and a row is kept only if its text shows a change. The finished
 * table is sized and placed into the document through the shared PageChunkManager.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {
        /// <summary>
        /// The document is passed by ref only so it can be handed on by ref to
        /// AddTableMultiOrSingleCountingColumns at the end. Both assessments are read and never
        /// modified. The pcm argument is used only by that final placement call.
        /// </summary>
        public static void AddListeningPortsTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            // The table starts empty and gets exactly one header row at index 0, followed by any
            // changed data rows.
            Table table = OfficeWordAPIUtil.BasicTable();

            // GetAllListeningPorts returns records grouped under string keys. Only the grouped
            // values are used here, so the grouping is dropped and every record from every group
            // is treated the same.
            Dictionary<string, List<SqlScanRecord>> dict = networkAssessment.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> dict2 = oldNetworkAssessment.GetAllListeningPorts();
            // Flat lists make the later IndexOf lookup possible across all groups at once. Records
            // appear in the order the dictionary yields its groups.
            List<SqlScanRecord> newAssessment = new List<SqlScanRecord>();
            List<SqlScanRecord> oldAssessment = new List<SqlScanRecord>();
            foreach (List<SqlScanRecord> list in dict.Values)
            {
                newAssessment.AddRange(list);
            }
            foreach (List<SqlScanRecord> list in dict2.Values)
            {
                oldAssessment.AddRange(list);
            }
            // There is one flag per supported port, in a fixed order: 21, 22, 23, 25, 53, 67, 80,
            // 110, 115, 143, 443, 1433, 1521, 3306, 3389, 5900, 8080, 39720. Index k must mean the
            // same port in the detection loop, the header blocks and the data-row blocks, or
            // headers and cells will not line up. Columns are chosen from the new assessment only,
            // so a port seen only in the old records gets no column.
            bool[] toShow = new bool[18];
            // figure which ports to show by going through each port.
            foreach (SqlScanRecord thisRecord in newAssessment)
            {
                // Ports are compared as exact strings, so a value such as "21/tcp" or " 21" sets
                // no flag, and ports outside the eighteen are ignored. For example, a record
                // listing "80" and "3389" sets toShow[6] and toShow[14].
                foreach (string thisPort in thisRecord.listeningPorts)
                {
                    if (thisPort == "21")
                    {
                        toShow[0] = true;
                    }
                    else if (thisPort == "22")
                    {
                        toShow[1] = true;
                    }
                    else if (thisPort == "23")
                    {
                        toShow[2] = true;
                    }
                    else if (thisPort == "25")
                    {
                        toShow[3] = true;
                    }
                    else if (thisPort == "53")
                    {
                        toShow[4] = true;
                    }
                    else if (thisPort == "67")
                    {
                        toShow[5] = true;
                    }
                    else if (thisPort == "80")
                    {
                        toShow[6] = true;
                    }
                    else if (thisPort == "110")
                    {
                        toShow[7] = true;
                    }
                    else if (thisPort == "115")
                    {
                        toShow[8] = true;
                    }
                    else if (thisPort == "143")
                    {
                        toShow[9] = true;
                    }
                    else if (thisPort == "443")
                    {
                        toShow[10] = true;
                    }
                    else if (thisPort == "1433")
                    {
                        toShow[11] = true;
                    }
                    else if (thisPort == "1521")
                    {
                        toShow[12] = true;
                    }
                    else if (thisPort == "3306")
                    {
                        toShow[13] = true;
                    }
                    else if (thisPort == "3389")
                    {
                        toShow[14] = true;
                    }
                    else if (thisPort == "5900")
                    {
                        toShow[15] = true;
                    }
                    else if (thisPort == "8080")
                    {
                        toShow[16] = true;
                    }
                    else if (thisPort == "39720")
                    {
                        toShow[17] = true;
                    }
                }
            }
            //create the header row for the table
            Row headerRow = new Row();
            // The computer column is always present, at 10 percent width. Its header text comes
            // from IL8NHelper._getstring with the class's category, the key "S101" and the literal
            // "Computer".
            Cell computerHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 10 } };
            computerHead.Add(
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Computer"),
                    HorizontalAlignmentType.Center, true, false, false));
            headerRow.Add(computerHead);
            // Every port column header has the same shape: a 5 percent wide cell holding a bold
            // service label and a second line "port/TCP". If all eighteen ports are shown, the
            // widths total 10 + 18 × 5 = 100 percent.
            if (toShow[0])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("FTP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("21/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[1])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("SSH",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("22/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[2])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("Telnet",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("23/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[3])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("SMTP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("25/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[4])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("DNS",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("53/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[5])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("DHCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("67/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[6])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("HTTP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("80/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[7])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("POP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("110/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[8])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("SFTP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("115/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[9])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("IMAP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("143/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[10])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("HTTPS",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("443/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[11])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("SQLServer",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("1433/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[12])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("Oracle",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("1521/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[13])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("MySQL",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("3306/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[14])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("RDP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("3389/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[15])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("VNC",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("5900/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[16])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                // Port 8080 gets the same "HTTP" label as port 80, so the "8080/TCP" second line
                // is what tells the two columns apart.
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("HTTP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("8080/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            if (toShow[17])
            {
                Cell portHead = new Cell { Width = new Width { Type = TableWidthUnit.Percent, Value = 5 } };
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("LimeWire",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                portHead.Add(
                    OfficeWordAPIUtil.CreateParagraph("39720/TCP",
                        HorizontalAlignmentType.Left, true, false,
                        false));
                headerRow.Add(portHead);
            }
            //add the header to the table
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow, 0);

            // Only records from the new assessment drive rows, so a host found only in the old
            // assessment gets no row here.
            for (int i = 0; i < newAssessment.Count; i++)
            {
                SqlScanRecord thisRecord = newAssessment[i];
                SqlScanRecord thatRecord = null;
                // The match depends on how SqlScanRecord decides equality, because List.IndexOf
                // uses the type's Equals. IndexOf is then called a second time to fetch the same
                // element.
                if (oldAssessment.IndexOf(thisRecord) >= 0)
                {
                    thatRecord = oldAssessment[oldAssessment.IndexOf(thisRecord)];
                }
                else
                {
                    // When there is no old counterpart, an empty SqlScanRecord stands in as the
                    // old side. GetPortParagraph then compares the new record against a record
                    // with no prior data.
                    thatRecord = new SqlScanRecord();
                }
                Row dataRow = new Row();
                // All eighteen cells are built for every record even when their column is hidden.
                // The toShow checks below decide which cells reach the row.
                Cell computerCell = new Cell();
                Cell port21Cell = new Cell();
                Cell port22Cell = new Cell();
                Cell port23Cell = new Cell();
                Cell port25Cell = new Cell();
                Cell port53Cell = new Cell();
                Cell port67Cell = new Cell();
                Cell port80Cell = new Cell();
                Cell port110Cell = new Cell();
                Cell port115Cell = new Cell();
                Cell port143Cell = new Cell();
                Cell port443Cell = new Cell();
                Cell port1433Cell = new Cell();
                Cell port1521Cell = new Cell();
                Cell port3306Cell = new Cell();
                Cell port3389Cell = new Cell();
                Cell port5900Cell = new Cell();
                Cell port8080Cell = new Cell();
                Cell port39720Cell = new Cell();
                // The display name is looked up in the new assessment by the record's IP. A null
                // or empty result falls back to the raw IP string, so the first cell is never left
                // blank because of a failed lookup.
                String computerName =
                    networkAssessment.GetComputersNameByIp(thisRecord.Ip);
                if (string.IsNullOrEmpty(computerName))
                {
                    computerName = thisRecord.Ip;
                }
                //add the host Ip to the beginning of the line
                computerCell.Add(
                    OfficeWordAPIUtil.CreateParagraph(computerName,
                        HorizontalAlignmentType.Center, false, false,
                        false));
                // GetPortParagraph gets the new record, its old counterpart, the port string and a
                // six-digit hex colour. Ports 21, 23, 5900 and 39720 pass "FF0000"; every other
                // port passes "000000". The port strings here must match the ones tested in the
                // detection loop.
                port21Cell.Add(GetPortParagraph(thisRecord,thatRecord,"21","FF0000"));    
                port22Cell.Add(GetPortParagraph(thisRecord,thatRecord,"22","000000"));    
                port23Cell.Add(GetPortParagraph(thisRecord,thatRecord,"23","FF0000"));    
                port25Cell.Add(GetPortParagraph(thisRecord,thatRecord,"25","000000"));    
                port53Cell.Add(GetPortParagraph(thisRecord,thatRecord,"53","000000"));    
                port67Cell.Add(GetPortParagraph(thisRecord,thatRecord,"67","000000"));    
                port80Cell.Add(GetPortParagraph(thisRecord,thatRecord,"80","000000"));    
                port110Cell.Add(GetPortParagraph(thisRecord,thatRecord,"110","000000"));    
                port115Cell.Add(GetPortParagraph(thisRecord,thatRecord,"115","000000"));    
                port143Cell.Add(GetPortParagraph(thisRecord,thatRecord,"143","000000"));    
                port443Cell.Add(GetPortParagraph(thisRecord,thatRecord,"443","000000"));    
                port1433Cell.Add(GetPortParagraph(thisRecord,thatRecord,"1433","000000"));    
                port1521Cell.Add(GetPortParagraph(thisRecord,thatRecord,"1521","000000"));    
                port3306Cell.Add(GetPortParagraph(thisRecord,thatRecord,"3306","000000"));    
                port3389Cell.Add(GetPortParagraph(thisRecord,thatRecord,"3389","000000"));    
                port5900Cell.Add(GetPortParagraph(thisRecord,thatRecord,"5900","FF0000"));    
                port8080Cell.Add(GetPortParagraph(thisRecord,thatRecord,"8080","000000"));    
                port39720Cell.Add(GetPortParagraph(thisRecord,thatRecord,"39720","FF0000"));    

                // The computer cell goes first so it sits under the computer header. The port
                // cells then follow in the same index order as the header blocks.
                dataRow.Add(computerCell);
                int numPorts = 0;
                // Each block mirrors the matching header block above. Reordering or removing one
                // block without the other would shift every later cell under the wrong header.
                if (toShow[0])
                {
                    dataRow.Add(port21Cell);
                    numPorts++;
                }
                if (toShow[1])
                {
                    dataRow.Add(port22Cell);
                    numPorts++;
                }
                if (toShow[2])
                {
                    dataRow.Add(port23Cell);
                    numPorts++;
                }
                if (toShow[3])
                {
                    dataRow.Add(port25Cell);
                    numPorts++;
                }
                if (toShow[4])
                {
                    dataRow.Add(port53Cell);
                    numPorts++;
                }
                if (toShow[5])
                {
                    dataRow.Add(port67Cell);
                    numPorts++;
                }
                if (toShow[6])
                {
                    dataRow.Add(port80Cell);
                    numPorts++;
                }
                if (toShow[7])
                {
                    dataRow.Add(port110Cell);
                    numPorts++;
                }
                if (toShow[8])
                {
                    dataRow.Add(port115Cell);
                    numPorts++;
                }
                if (toShow[9])
                {
                    dataRow.Add(port143Cell);
                    numPorts++;
                }
                if (toShow[10])
                {
                    dataRow.Add(port443Cell);
                    numPorts++;
                }
                if (toShow[11])
                {
                    dataRow.Add(port1433Cell);
                    numPorts++;
                }
                if (toShow[12])
                {
                    dataRow.Add(port1521Cell);
                    numPorts++;
                }
                if (toShow[13])
                {
                    dataRow.Add(port3306Cell);
                    numPorts++;
                }
                if (toShow[14])
                {
                    dataRow.Add(port3389Cell);
                    numPorts++;
                }
                if (toShow[15])
                {
                    dataRow.Add(port5900Cell);
                    numPorts++;
                }
                if (toShow[16])
                {
                    dataRow.Add(port8080Cell);
                    numPorts++;
                }
                if (toShow[17])
                {
                    dataRow.Add(port39720Cell);
                    numPorts++;
                }
                // A row is kept only when its text, as produced by Row.ToString, contains "Added"
                // or "Deleted". That text is what GetPortParagraph puts into the cells. Only cells
                // added to the row are checked, so a change on a hidden port column cannot keep a
                // row. If no row passes, the table holds just the header.
                if (dataRow.ToString().Contains("Added") || dataRow.ToString().Contains("Deleted"))
                {
                    // Each kept row is passed with index 1, the same value for every row, after
                    // the header inserted at 0.
                    OfficeWordAPIUtil.AddRowToTable(table, dataRow, 1);
                }
            }
            // Text sizing runs once, after all rows are in, so it covers the header and every kept
            // data row together.
            OfficeWordAPIUtil.TableTextSize(table);
           // This final step places the table into the document and receives pcm, the
           // PageChunkManager, which it uses along with the table's column count.
           OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table); 
        }
    }
}
