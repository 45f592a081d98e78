/*
 * Builds part of a per-host asset detail report in a Word document, chiefly a table showing which
 * of eighteen well-known TCP ports a scanned host listens on. The scan record's listening-port
 * list decides which port columns exist, its IsPortUp answers decide which of those columns get a
 * check mark, and the finished table is appended to the document body and also returned. The
 * smaller helpers cap row counts in summary mode, pick a plural suffix, drop a zero-length
 * bookmark, and turn flag strings into localized Yes/No or On/Off text. Visible text goes through
 * IL8NHelper._getstring with the class-level category, a string key and an English fallback.
 */
using System;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Lists;
using System.Windows.Forms.DataVisualization.Charting;
using MindFusion.Drawing;
using Newtonsoft.Json;
using NLog;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport2
    {
        public static Table AddListeningPortsTable(WordDocument assessmentDoc, SqlScanRecord sr, AssessmentData networkAssessment, PageChunkManager pcm)
        {
            // Only a record with a non-empty listening-port list gets a table; a null record, a
            // null list or an empty list all fall through to the "None Detected" paragraph at the
            // end, and the method then returns null instead of a table.
            if ((sr != null && sr.listeningPorts != null) && sr.listeningPorts.Count != 0)
            {
                // The table is created empty with the report's standard style, and the header and
                // data rows are added to it further down.
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                // One flag per known port, in the fixed order 21, 22, 23, 25, 53, 67, 80, 110,
                // 115, 143, 443, 1433, 1521, 3306, 3389, 5900, 8080, 39720. A flag turns on when
                // that port appears in the listening list, and it decides whether the port gets a
                // column in both rows.
                bool[] flagArray = new bool[18];
                // Column order comes from the flag order, not from the order of the list, so a
                // list of "443", "21" still puts FTP before HTTPS. A port listed twice only sets
                // its flag twice.
                foreach (string str in sr.listeningPorts)
                {
                    switch (str)
                    {
                        case "21":
                            flagArray[0] = true;
                            continue;
                        case "22":
                            flagArray[1] = true;
                            continue;
                        case "23":
                            flagArray[2] = true;
                            continue;
                        case "25":
                            flagArray[3] = true;
                            continue;
                        case "53":
                            flagArray[4] = true;
                            continue;
                        case "67":
                            flagArray[5] = true;
                            continue;
                        case "80":
                            flagArray[6] = true;
                            continue;
                        case "110":
                            flagArray[7] = true;
                            continue;
                        case "115":
                            flagArray[8] = true;
                            continue;
                        case "143":
                            flagArray[9] = true;
                            continue;
                        case "443":
                            flagArray[10] = true;
                            continue;
                        case "1433":
                            flagArray[11] = true;
                            continue;
                        case "1521":
                            flagArray[12] = true;
                            continue;
                        case "3306":
                            flagArray[13] = true;
                            continue;
                        case "3389":
                            flagArray[14] = true;
                            continue;
                        case "5900":
                            flagArray[15] = true;
                            continue;
                        case "8080":
                            flagArray[16] = true;
                            continue;
                        case "39720":
                            flagArray[17] = true;
                            continue;
                        // Ports outside the eighteen known ones are skipped, so a host listening
                        // only on unknown ports gets a table with just the IP and name columns.
                        default:
                            continue;
                    }
                }
                // The header row starts with the IP Address and Computer Name columns, which are
                // present whatever ports were found. A column for each flagged port follows.
                Row row1 = new Row();
                Cell cell1 = new Cell();
                cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "IP Address") + " ", (HorizontalAlignmentType)4, true, false, false));
                cell1.VerticalAlignment = (VerticalAlignmentType)2;
                row1.Add(cell1);
                Cell cell2 = new Cell();
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Computer Name") + " ", (HorizontalAlignmentType)4, true, false, false));
                cell2.VerticalAlignment = (VerticalAlignmentType)2;
                row1.Add(cell2);
                // Each port header cell holds two centred lines, the service name and then the
                // port and protocol. The flag tests here must stay in the same order as the cell
                // adds for the data row below, or the marks would sit under the wrong headings.
                if (flagArray[0])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "FTP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "(21/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[1])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "SSH"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "(22/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[2])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Telnet "), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "(23/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[3])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "SMTP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "(25/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[4])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "DNS"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "(53/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[5])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "DHCP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "(67/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[6])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "HTTP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "(80/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[7])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "POP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S63", "(110/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[8])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S64", "SFTP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "(115/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[9])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S66", "IMAP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S67", "(143/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[10])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S68", "HTTPS"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S69", "(443/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[11])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S70", "SQLServer"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S71", "(1433/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[12])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Oracle"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S73", "(1521/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[13])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S74", "MySQL"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "(3306/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[14])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "RDP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "(3389/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[15])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S78", "VNC"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S79", "(5900/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[16])
                {
                    Cell cell3 = new Cell();
                    // Port 8080 reuses the "S60" HTTP service label from port 80 and differs only
                    // in its "(8080/TCP)" second line.
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "HTTP"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S80", "(8080/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                if (flagArray[17])
                {
                    Cell cell3 = new Cell();
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "LimeWire"), (HorizontalAlignmentType)1, true, false, false));
                    cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82", "(39720/TCP)"), (HorizontalAlignmentType)1, true, false, false));
                    row1.Add(cell3);
                }
                // The row's Header property is set before the row goes to the helper that adds it
                // to the table at index 0 as the header row.
                row1.Header = (ExtendedBoolean)0;
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);
                // The data row always has the same cells as the header row: IP, computer name,
                // then one cell for each flagged port.
                Row row2 = new Row();
                // A cell is built for all eighteen ports, but only those whose flag is set are
                // added to the row later; the rest are discarded.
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
                Cell cell20 = new Cell();
                Cell cell21 = new Cell();
                Cell cell22 = new Cell();
                Cell cell23 = new Cell();
                // An empty centred paragraph, which is the content of a port cell when IsPortUp
                // says the port is not up.
                Paragraph content1 = OfficeWordAPIUtil.CreateParagraph("", (HorizontalAlignmentType)1, false, false, false);
                // A check-mark paragraph whose run is coloured with an empty colour string, used
                // for most up ports.
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("", (HorizontalAlignmentType)1, false, false, false);
                Run text1 = OfficeWordAPIUtil.Check_MarkRun();
                Run run1 = OfficeWordAPIUtil.CreateRunColor(text1, "");
                paragraph.Add(run1);
                // The same check mark coloured "red". It is used for ports 21, 23, 5900 and 39720
                // and marks them out from the other up ports.
                Paragraph content2 = OfficeWordAPIUtil.CreateParagraph("", (HorizontalAlignmentType)1, false, false, false);
                Run text2 = OfficeWordAPIUtil.Check_MarkRun();
                Run run2 = OfficeWordAPIUtil.CreateRunColor(text2, "red");
                content2.Add(run2);
                // The computer name is looked up from the assessment data by the record's IP and
                // shown next to the IP in the second column.
                string computersNameByIp = networkAssessment.GetComputersNameByIp(sr.Ip);
                cell4.Add(OfficeWordAPIUtil.CreateParagraph(sr.Ip, (HorizontalAlignmentType)4, false, false, false));
                cell5.Add(OfficeWordAPIUtil.CreateParagraph(computersNameByIp, (HorizontalAlignmentType)4, false, false, false));
                // Each cell gets its own Clone of the template paragraph, so no paragraph object
                // is shared between cells. The column itself exists because the port was in the
                // listening list, while the mark depends on IsPortUp, so a shown column can hold
                // the empty paragraph.
                cell6.Add(sr.IsPortUp("21") ? content2.Clone() : content1.Clone());
                cell7.Add(sr.IsPortUp("22") ? paragraph.Clone() : content1.Clone());
                cell8.Add(sr.IsPortUp("23") ? content2.Clone() : content1.Clone());
                cell9.Add(sr.IsPortUp("25") ? paragraph.Clone() : content1.Clone());
                cell10.Add(sr.IsPortUp("53") ? paragraph.Clone() : content1.Clone());
                cell11.Add(sr.IsPortUp("67") ? paragraph.Clone() : content1.Clone());
                cell12.Add(sr.IsPortUp("80") ? paragraph.Clone() : content1.Clone());
                cell13.Add(sr.IsPortUp("110") ? paragraph.Clone() : content1.Clone());
                cell14.Add(sr.IsPortUp("115") ? paragraph.Clone() : content1.Clone());
                cell15.Add(sr.IsPortUp("143") ? paragraph.Clone() : content1.Clone());
                cell16.Add(sr.IsPortUp("443") ? paragraph.Clone() : content1.Clone());
                cell17.Add(sr.IsPortUp("1433") ? paragraph.Clone() : content1.Clone());
                cell18.Add(sr.IsPortUp("1521") ? paragraph.Clone() : content1.Clone());
                cell19.Add(sr.IsPortUp("3306") ? paragraph.Clone() : content1.Clone());
                cell20.Add(sr.IsPortUp("3389") ? paragraph.Clone() : content1.Clone());
                cell21.Add(sr.IsPortUp("5900") ? content2.Clone() : content1.Clone());
                cell22.Add(sr.IsPortUp("8080") ? paragraph.Clone() : content1.Clone());
                cell23.Add(sr.IsPortUp("39720") ? content2.Clone() : content1.Clone());
                // The two fixed cells go first, to match the first two header cells.
                row2.Add(cell4);
                row2.Add(cell5);
                // Same flag tests in the same order as the header row, so each data cell sits
                // under its header. For example, if only 22 and 443 were listed, both rows end
                // with SSH and then HTTPS.
                if (flagArray[0])
                {
                    row2.Add(cell6);
                }
                if (flagArray[1])
                {
                    row2.Add(cell7);
                }
                if (flagArray[2])
                {
                    row2.Add(cell8);
                }
                if (flagArray[3])
                {
                    row2.Add(cell9);
                }
                if (flagArray[4])
                {
                    row2.Add(cell10);
                }
                if (flagArray[5])
                {
                    row2.Add(cell11);
                }
                if (flagArray[6])
                {
                    row2.Add(cell12);
                }
                if (flagArray[7])
                {
                    row2.Add(cell13);
                }
                if (flagArray[8])
                {
                    row2.Add(cell14);
                }
                if (flagArray[9])
                {
                    row2.Add(cell15);
                }
                if (flagArray[10])
                {
                    row2.Add(cell16);
                }
                if (flagArray[11])
                {
                    row2.Add(cell17);
                }
                if (flagArray[12])
                {
                    row2.Add(cell18);
                }
                if (flagArray[13])
                {
                    row2.Add(cell19);
                }
                if (flagArray[14])
                {
                    row2.Add(cell20);
                }
                if (flagArray[15])
                {
                    row2.Add(cell21);
                }
                if (flagArray[16])
                {
                    row2.Add(cell22);
                }
                if (flagArray[17])
                {
                    row2.Add(cell23);
                }
                // The single data row is added at index 1, directly under the header row at index
                // 0.
                ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                // Text size, check-mark font size (28) and alignment are applied after both rows
                // are in, so they reach every cell of the finished table.
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
                OfficeWordAPIUtil.TableAlignment(table);
                // The table is appended at the current end of the document body. It is also
                // returned, so the caller can keep working with it.
                assessmentDoc.Body.Add(table);
                return table;
            }
            // This paragraph takes the place of the table in the document when there is no port
            // data to show.
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), (HorizontalAlignmentType)4, false, true, false);
            return null;
        }

        /// <summary>
        /// Shortcut for the three-argument overload with a default cap of 2 rows.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount)
        {
            return NetworkLargeAssetDetailReport2.GetMaxRows(onlySummary, rowCount, 2);
        }

        /// <summary>
        /// With onlySummary false the count is returned unchanged. With onlySummary true it is
        /// capped at defaultCount: rowCount 5 with a default of 2 gives 2, and rowCount 1 gives 1.
        /// A negative rowCount is returned as it is in both modes, because it is below any positive
        /// cap.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int val1 = rowCount;
            if (onlySummary)
                val1 = rowCount >= defaultCount ? defaultCount : rowCount;
            return val1;
        }

        /// <summary>
        /// Returns the localized plural suffix for every count except exactly 1, which gets an
        /// empty string. So 0 and 3 both read as plural, while 1 reads as singular.
        /// </summary>
        private static string HasS(int count)
        {
            string str = IL8NHelper._getstring(category, "S83", "s");
            if (count == 1)
                str = "";
            return str;
        }

        /// <summary>
        /// Adds a zero-length bookmark at the current end of the body, with its start and end
        /// placed back to back, so it marks a position rather than a span of content. The pcm
        /// parameter is not used by this method.
        /// </summary>
        public static void AddBookmark(string bookmarkName, WordDocument document, PageChunkManager pcm)
        {
            // The bookmark ID comes from the name's hash code made non-negative. The start and end
            // get the same ID, which is what pairs them as one bookmark.
            long num = Math.Abs(bookmarkName.GetHashCode());
            BookmarkStart bookmarkStart = new BookmarkStart();
            bookmarkStart.Name = bookmarkName;
            bookmarkStart.ID = num;
            // The start has to be added before the end, so the pair appears in that order in the
            // body.
            document.Body.Add((IBlockElement)bookmarkStart);
            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = num;
            document.Body.Add((IBlockElement)bookmarkEnd);
        }

        /// <summary>
        /// The comparison ignores case, so "True", "YES" and "yes" all give the localized "Yes".
        /// Any other text, including "1" or an empty string, gives "No". val must not be null,
        /// because ToLower is called on it.
        /// </summary>
        public static string GetYesOrNo(string val)
        {
            return !(val.ToLower() == "true") && !(val.ToLower() == "yes") ? IL8NHelper._getstring(category, "S86", "No") : IL8NHelper._getstring(category, "S85", "Yes");
        }

        /// <summary>
        /// Works like GetYesOrNo, except that "on" is accepted as well as "true". So "ON" gives the
        /// localized "On", and any other non-null text, such as "off" or "false", gives "Off".
        /// </summary>
        public static string GetOnOrOff(string val)
        {
            return !(val.ToLower() == "true") && !(val.ToLower() == "on") ? IL8NHelper._getstring(category, "S164", "Off") : IL8NHelper._getstring(category, "S105", "On");
        }

    }

}
