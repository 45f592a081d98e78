/*
 * Builds a Word table that compares the listening ports of two assessments, a current one and an
 * older one, and appends it to the given document. AddListeningPortsTable flattens each
 * assessment's per-key port records into one list. It then picks which of eighteen well-known
 * ports get a column, based on the current records alone. A header row is built from that choice,
 * followed by one row per current record, with each port cell produced by GetPortParagraph from
 * the current record and its matching old record. A row is kept only when its text shows an added
 * or deleted port.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Collections.Generic;
using Independentsoft.Office.Word.Settings;
using System;
using System.Linq;
using MindFusion.Diagramming;


namespace NetworkAssessment.SQLite.Reports
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Iterates only the current assessment's records, so a host that appears only in
        /// oldNetworkAssessment never gets a row of its own. The finished table is always added to
        /// the document body, even when no data row passes the filter and only the header remains.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment)
        {
            // Single borders on every cell; the 50-unit fixed left and right margins keep cell
            // text off the borders.
            Table ports = new Table(StandardBorderStyle.Single);
            ports.CellLeftMargin = new Width(TableWidthUnit.Fixed, 50);
            ports.CellRightMargin = new Width(TableWidthUnit.Fixed, 50);
            // Both dictionaries group SqlScanRecord lists by a string key. The key is discarded
            // here, because the rows are built from a flat list of records.
            Dictionary<string, List<SqlScanRecord>> tempPortList = networkAssessment.GetAllListeningPorts();
            Dictionary<string, List<SqlScanRecord>> tempOldPortList = oldNetworkAssessment.GetAllListeningPorts();
            // Flat copies of all records, in dictionary enumeration order; this order becomes the
            // row order of the table.
            List<SqlScanRecord> portList = new List<SqlScanRecord>();
            List<SqlScanRecord> oldPortList = new List<SqlScanRecord>();
            foreach (List<SqlScanRecord> list in tempPortList.Values)
            {
                portList.AddRange(list);
            }
            // The old records are flattened the same way so that a matching old record can be
            // found per host with IndexOf further down.
            foreach (List<SqlScanRecord> list in tempOldPortList.Values)
            {
                oldPortList.AddRange(list);
            }
            // One flag per column, in the fixed order 21, 22, 23, 25, 53, 67, 80, 110, 115, 143,
            // 443, 1433, 1521, 3306, 3389, 5900, 8080, 39720. The same index order is used for the
            // header cells and for the data cells. A flag becomes true when any current record
            // lists that port, so columns with no current listener are left out entirely.
            bool[] show = new bool[18];
            // Only current records set flags. A port that appears only in the old assessment gets
            // no column unless some current host also lists it.
            foreach (SqlScanRecord portRecord in portList)
            {
                // Matching is an exact string comparison, so a value such as "021" or "21/tcp"
                // matches nothing. Ports outside the eighteen listed here are ignored and produce
                // no column.
                foreach (string port in portRecord.listeningPorts)
                {
                    if (port == "21")
                    {
                        show[0] = true;
                    }
                    else if (port == "22")
                    {
                        show[1] = true;
                    }
                    else if (port == "23")
                    {
                        show[2] = true;
                    }
                    else if (port == "25")
                    {
                        show[3] = true;
                    }
                    else if (port == "53")
                    {
                        show[4] = true;
                    }
                    else if (port == "67")
                    {
                        show[5] = true;
                    }
                    else if (port == "80")
                    {
                        show[6] = true;
                    }
                    else if (port == "110")
                    {
                        show[7] = true;
                    }
                    else if (port == "115")
                    {
                        show[8] = true;
                    }
                    else if (port == "143")
                    {
                        show[9] = true;
                    }
                    else if (port == "443")
                    {
                        show[10] = true;
                    }
                    else if (port == "1433")
                    {
                        show[11] = true;
                    }
                    else if (port == "1521")
                    {
                        show[12] = true;
                    }
                    else if (port == "3306")
                    {
                        show[13] = true;
                    }
                    else if (port == "3389")
                    {
                        show[14] = true;
                    }
                    else if (port == "5900")
                    {
                        show[15] = true;
                    }
                    else if (port == "8080")
                    {
                        show[16] = true;
                    }
                    else if (port == "39720")
                    {
                        // Index 17 is the last slot, so the array length of 18 covers every branch
                        // above.
                        show[17] = true;
                    }
                }
            }

            // Add a header row to the table
            Row row0 = new Row();
            // The computer column takes 10 percent of the width and each port column takes 5
            // percent. With all eighteen ports shown, that is 10 + 18 × 5 = 100 percent.
            Cell a0 = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percent,
                    Value = 10
                }
            };
            // The label comes from IL8NHelper using the class's category and the key "S101", with
            // "Computer" also passed to the call. Like every other cell, it uses the default font
            // at size 16 with both flags off.
            a0.Add(OfficeApiUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S101", "Computer"), HorizontalAlignmentType.Center, _defaultFontName, 16, false, false));
            row0.Add(a0);

            // Each header block checks the same show index that the data row checks later, so the
            // headers and the data cells stay in the same column order. If the order of these
            // blocks changes, the order of the row1.Add checks further down must change with it.
            if (show[0])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                // Each port header has two paragraphs: a short service name, then the port number
                // with "/TCP".
                a1.Add(OfficeApiUtil.CreateParagraph("FTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("21/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[1])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("SSH", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("22/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[2])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("23/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[3])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("25/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[4])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("DNS", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("53/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[5])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("67/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[6])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("80/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[7])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("POP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("110/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[8])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("115/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[9])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("143/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[10])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("443/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[11])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("SQLServer", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("1433/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[12])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("1521/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[13])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("3306/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[14])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("RDP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("3389/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[15])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("VNC", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("5900/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[16])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                // Port 8080 is labelled "HTTP" like port 80. The second line, "8080/TCP", is what
                // tells the two columns apart.
                a1.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("8080/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            if (show[17])
            {
                Cell a1 = new Cell
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percent,
                        Value = 5
                    }
                };
                a1.Add(OfficeApiUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                a1.Add(OfficeApiUtil.CreateParagraph("39720/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false));
                row0.Add(a1);
            }

            // The header row is added first, so it sits at index 0, which is the index SetRowColor
            // colours next.
            ports.Add(row0);
            // _colorHeaderRowColor is applied to row 0 only; the data rows keep their default
            // colour.
            OfficeApiUtil.SetRowColor(ports, 0, _colorHeaderRowColor);

            // Each current record produces one candidate row. The row is added to the table only
            // if the filter at the end of the loop body accepts it.
            for (int i = 0; i < portList.Count; i++)
            {
                SqlScanRecord record = portList[i];
                SqlScanRecord oldRecord = null;
                // The old record is located through List.IndexOf, which uses SqlScanRecord's
                // equality, so what counts as the same host depends on how that type compares.
                // IndexOf runs a second time on the next line, which scans the old list again to
                // fetch the index.
                if (oldPortList.IndexOf(record) >= 0)
                {
                    oldRecord = oldPortList[oldPortList.IndexOf(record)];
                }
                else
                {
                    // With no matching old record, an empty SqlScanRecord is used instead.
                    // GetPortParagraph then compares the current record against a record that has
                    // no old data.
                    oldRecord = new SqlScanRecord();
                }
                // All nineteen cells are created and filled for every record, whether or not their
                // column is shown. Only the cells whose show flag is set are attached to the row.
                Row row1 = new Row();
                Cell a11 = new Cell();
                Cell a12 = new Cell();
                Cell a13 = new Cell();
                Cell a14 = new Cell();
                Cell a15 = new Cell();
                Cell a16 = new Cell();
                Cell a17 = new Cell();
                Cell a18 = new Cell();
                Cell a19 = new Cell();
                Cell a20 = new Cell();
                Cell a21 = new Cell();
                Cell a22 = new Cell();
                Cell a23 = new Cell();
                Cell a24 = new Cell();
                Cell a25 = new Cell();
                Cell a26 = new Cell();
                Cell a27 = new Cell();
                Cell a28 = new Cell();
                Cell a29 = new Cell();

                // The name is looked up by IP in the current assessment. When the lookup returns
                // null or empty, the IP itself is shown, so the first cell always has text.
                string name = networkAssessment.GetComputersNameByIp(record.Ip);
                if (string.IsNullOrEmpty(name))
                {
                    name = record.Ip;
                }
                a11.Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Center, _defaultFontName, 16, false, false));

                // Each call passes the current record, the old record, the port as a string and a
                // six-digit hex colour. Ports 21, 23, 5900 and 39720 pass "FF0000"; all the others
                // pass "000000".
                a12.Add(GetPortParagraph(record, oldRecord, "21", "FF0000"));

                a13.Add(GetPortParagraph(record, oldRecord, "22", "000000"));

                a14.Add(GetPortParagraph(record, oldRecord, "23", "FF0000"));

                a15.Add(GetPortParagraph(record, oldRecord, "25", "000000"));

                a16.Add(GetPortParagraph(record, oldRecord, "53", "000000"));

                a17.Add(GetPortParagraph(record, oldRecord, "67", "000000"));

                a18.Add(GetPortParagraph(record, oldRecord, "80", "000000"));

                a19.Add(GetPortParagraph(record, oldRecord, "110", "000000"));

                a20.Add(GetPortParagraph(record, oldRecord, "115", "000000"));

                a21.Add(GetPortParagraph(record, oldRecord, "143", "000000"));

                a22.Add(GetPortParagraph(record, oldRecord, "443", "000000"));

                a23.Add(GetPortParagraph(record, oldRecord, "1433", "000000"));

                a24.Add(GetPortParagraph(record, oldRecord, "1521", "000000"));

                a25.Add(GetPortParagraph(record, oldRecord, "3306", "000000"));

                a26.Add(GetPortParagraph(record, oldRecord, "3389", "000000"));

                a27.Add(GetPortParagraph(record, oldRecord, "5900", "FF0000"));

                a28.Add(GetPortParagraph(record, oldRecord, "8080", "000000"));

                // The port strings here must match the strings tested in the show loop above. If
                // they differ, a column's header and its data would refer to different ports.
                a29.Add(GetPortParagraph(record, oldRecord, "39720", "FF0000"));

                // The name cell always comes first, matching the unconditional a0 in the header
                // row.
                row1.Add(a11);
                // The cells are attached in the same show-index order as the header cells, so the
                // cell count and column positions of each data row match row0.
                if (show[0])
                {
                    row1.Add(a12);
                }
                if (show[1])
                {
                    row1.Add(a13);
                }
                if (show[2])
                {
                    row1.Add(a14);
                }
                if (show[3])
                {
                    row1.Add(a15);
                }
                if (show[4])
                {
                    row1.Add(a16);
                }
                if (show[5])
                {
                    row1.Add(a17);
                }
                if (show[6])
                {
                    row1.Add(a18);
                }
                if (show[7])
                {
                    row1.Add(a19);
                }
                if (show[8])
                {
                    row1.Add(a20);
                }
                if (show[9])
                {
                    row1.Add(a21);
                }
                if (show[10])
                {
                    row1.Add(a22);
                }
                if (show[11])
                {
                    row1.Add(a23);
                }
                if (show[12])
                {
                    row1.Add(a24);
                }
                if (show[13])
                {
                    row1.Add(a25);
                }
                if (show[14])
                {
                    row1.Add(a26);
                }
                if (show[15])
                {
                    row1.Add(a27);
                }
                if (show[16])
                {
                    row1.Add(a28);
                }
                if (show[17])
                {
                    row1.Add(a29);
                }

                // The row's text must contain "Added" or "Deleted" for the row to be kept. This is
                // a case-sensitive substring check on Row.ToString, so any host whose rendered
                // cells contain neither word is dropped from the table. Hidden columns cannot
                // trigger it, because their cells were never added to row1. Each check builds the
                // string from the row again.
                if ((row1.ToString().Contains("Added") || row1.ToString().Contains("Deleted")))
                {
                    ports.Add(row1);
                }
            }
            // The table is added after all the rows, so its position in the document is whatever
            // comes after the content already in assessmentDoc.Body.
            assessmentDoc.Body.Add(ports);
        }
    }
}
