/*
 * Builds parts of a Word assessment report with the Independentsoft Office API, mainly two tables.
 * AddListeningPortsTable turns one scan record's listening ports into a header row plus one
 * content row, with a column only for each recognized port that was reported. AddPatchStatusTable
 * lists the issues of one Msba result and highlights those whose score mentions "critical". The
 * other helpers cap row counts, pick a plural suffix, drop a named bookmark into the body, and map
 * loose "true"/"yes"/"on" strings to localized labels. Every visible label goes through
 * IL8NHelper._getstring with the shared category and a key, and the English text is passed
 * alongside each key.
 */
using System;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Collections.Concurrent;
using NetworkAssessment.Reports.Util;
using System.Runtime.Serialization.Formatters.Binary;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeAssetDetailReport
    {
        #region Listening Ports
        /// <summary>
        /// Appends the table to the end of assessmentDoc's body and returns it. If sr is null or
        /// has no listening ports, it appends a centered "None Detected" paragraph and returns
        /// null. The pcm argument is not read here.
        /// </summary>
        public static Table AddListeningPortsTable(WordDocument assessmentDoc, SqlScanRecord sr, AssessmentData networkAssessment, PageChunkManager pcm)
        {
            if (sr != null && sr.listeningPorts != null && sr.listeningPorts.Count > 0)
            {
                Table listeningTable = OfficeWordAPIUtil.BasicTable();

                // One flag per recognized port, indexes 0 through 17 in the order of the chain
                // below. A flag turns a column on in both the header row and the content row, so
                // the two rows stay aligned only if both use the same flags in the same order.
                bool[] columnEnable = new bool[tableFontSize];

                // Ports are compared as exact strings, so any value not in this chain adds no
                // column. A port that appears twice just sets the same flag again. For example,
                // {"22", "443", "8080", "9999"} sets flags 1, 10 and 16 only.
                foreach (string port in sr.listeningPorts)
                {
                    if (port == "21")
                    {
                        columnEnable[0] = true;
                    }
                    else if (port == "22")
                    {
                        columnEnable[1] = true;
                    }
                    else if (port == "23")
                    {
                        columnEnable[2] = true;
                    }
                    else if (port == "25")
                    {
                        columnEnable[3] = true;
                    }
                    else if (port == "53")
                    {
                        columnEnable[4] = true;
                    }
                    else if (port == "67")
                    {
                        columnEnable[5] = true;
                    }
                    else if (port == "80")
                    {
                        columnEnable[6] = true;
                    }
                    else if (port == "110")
                    {
                        columnEnable[7] = true;
                    }
                    else if (port == "115")
                    {
                        columnEnable[8] = true;
                    }
                    else if (port == "143")
                    {
                        columnEnable[9] = true;
                    }
                    else if (port == "443")
                    {
                        columnEnable[10] = true;
                    }
                    else if (port == "1433")
                    {
                        columnEnable[11] = true;
                    }
                    else if (port == "1521")
                    {
                        columnEnable[12] = true;
                    }
                    else if (port == "3306")
                    {
                        columnEnable[13] = true;
                    }
                    else if (port == "3389")
                    {
                        columnEnable[14] = true;
                    }
                    else if (port == "5900")
                    {
                        columnEnable[15] = true;
                    }
                    else if (port == "8080")
                    {
                        columnEnable[16] = true;
                    }
                    else if (port == "39720")
                    {
                        columnEnable[17] = true;
                    }
                }

                // The header always starts with the IP and computer-name columns, then adds one
                // two-line cell per enabled port: a service label and a port caption. For the
                // example above the header reads IP Address, Computer Name, SSH (22/TCP), HTTPS
                // (443/TCP), HTTP (8080/TCP), five columns in all.
                Row headerRow = new Row();
                Cell cell1 = new Cell();
                cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "IP Address") + " ", HorizontalAlignmentType.Center, true, false, false));
                cell1.VerticalAlignment = VerticalAlignmentType.Center;
                headerRow.Add(cell1);

                Cell cell2 = new Cell();
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Computer Name") + " ", HorizontalAlignmentType.Center, true, false, false));
                cell2.VerticalAlignment = VerticalAlignmentType.Center;
                headerRow.Add(cell2);

                if (columnEnable[0])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "FTP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "(21/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[1])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "SSH"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "(22/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[2])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Telnet "), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "(23/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[3])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "SMTP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "(25/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[4])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "DNS"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "(53/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[5])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "DHCP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "(67/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[6])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "(80/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[7])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "POP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S63", "(110/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[8])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S64", "SFTP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "(115/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[9])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S66", "IMAP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S67", "(143/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[10])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S68", "HTTPS"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S69", "(443/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[11])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S70", "SQLServer"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S71", "(1433/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[12])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S72", "Oracle"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S73", "(1521/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[13])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S74", "MySQL"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S75", "(3306/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[14])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S76", "RDP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S77", "(3389/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[15])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S78", "VNC"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S79", "(5900/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[16])
                {
                    Cell cell = new Cell();
                    // Port 8080 reuses key S60, the same "HTTP" label as port 80. Only its caption
                    // key, S80, tells the two columns apart.
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S80", "(8080/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }
                if (columnEnable[17])
                {
                    Cell cell = new Cell();
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S81", "LimeWire"), HorizontalAlignmentType.Left, true, false, false));
                    cell.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S82", "(39720/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                    headerRow.Add(cell);
                }

                // The row is flagged as not being a Word header row before it goes in at position
                // 0. Content goes in at position 1 further down.
                headerRow.Header = ExtendedBoolean.False;
                OfficeWordAPIUtil.AddHeaderRowToTable(listeningTable, headerRow, 0);

                // All eighteen port cells are created and filled whether or not their column is
                // enabled. Only the enabled ones are added to the row further down, so the cells
                // that aren't used are simply discarded.
                Row contentRow = new Row();

                Cell firstCell = new Cell();
                Cell cell1p1 = new Cell();
                Cell ports1 = new Cell();
                Cell ports2 = new Cell();
                Cell ports3 = new Cell();
                Cell ports4 = new Cell();
                Cell ports5 = new Cell();
                Cell ports6 = new Cell();
                Cell ports7 = new Cell();
                Cell ports8 = new Cell();
                Cell ports9 = new Cell();
                Cell ports10 = new Cell();
                Cell ports11 = new Cell();
                Cell ports12 = new Cell();
                Cell ports13 = new Cell();
                Cell ports14 = new Cell();
                Cell ports15 = new Cell();
                Cell ports16 = new Cell();
                Cell ports17 = new Cell();
                Cell ports18 = new Cell();

                // An empty paragraph that serves as a template for a port that is not up, so the
                // cell still holds a paragraph.
                Paragraph placeholderRun = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                // Both mark templates start from the same Check_MarkRun. This one is given an
                // empty color string, while the next one is given "red". Which template a port
                // gets is fixed per port in the assignments below.
                Paragraph greenSingleCheckMarkPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Run greenSingleCheckMarkRun = OfficeWordAPIUtil.Check_MarkRun();
                greenSingleCheckMarkRun = OfficeWordAPIUtil.CreateRunColor(greenSingleCheckMarkRun, "");
                greenSingleCheckMarkPara.Add(greenSingleCheckMarkRun);

                Paragraph xMarkPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Run xMarkRun = OfficeWordAPIUtil.Check_MarkRun();
                xMarkRun = OfficeWordAPIUtil.CreateRunColor(xMarkRun, "red");
                xMarkPara.Add(xMarkRun);

                // The computer name is looked up by IP in the shared assessment data rather than
                // read from the scan record.
                string name;
                name = networkAssessment.GetComputersNameByIp(sr.Ip);

                // Mark each listening port that was detected as up

                firstCell.Add(OfficeWordAPIUtil.CreateParagraph(sr.Ip, HorizontalAlignmentType.Center, false, false, false));
                cell1p1.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center, false, false, false));
                // Each cell receives a Clone of a template, not the template object itself, so the
                // same paragraph is never added to more than one cell. Ports 21, 23, 5900 and
                // 39720 get the red mark when up; all others get the other mark. A port counts as
                // up only when sr.IsPortUp returns true for it; otherwise the cell gets an empty
                // paragraph.
                ports1.Add((sr.IsPortUp("21")) ? xMarkPara.Clone() : placeholderRun.Clone());
                ports2.Add((sr.IsPortUp("22")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports3.Add((sr.IsPortUp("23")) ? xMarkPara.Clone() : placeholderRun.Clone());
                ports4.Add((sr.IsPortUp("25")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports5.Add((sr.IsPortUp("53")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports6.Add((sr.IsPortUp("67")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports7.Add((sr.IsPortUp("80")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports8.Add((sr.IsPortUp("110")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports9.Add((sr.IsPortUp("115")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports10.Add((sr.IsPortUp("143")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports11.Add((sr.IsPortUp("443")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports12.Add((sr.IsPortUp("1433")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports13.Add((sr.IsPortUp("1521")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports14.Add((sr.IsPortUp("3306")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports15.Add((sr.IsPortUp("3389")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports16.Add((sr.IsPortUp("5900")) ? xMarkPara.Clone() : placeholderRun.Clone());
                ports17.Add((sr.IsPortUp("8080")) ? greenSingleCheckMarkPara.Clone() : placeholderRun.Clone());
                ports18.Add((sr.IsPortUp("39720")) ? xMarkPara.Clone() : placeholderRun.Clone());

                // The IP and name cells always come first, matching the header. The flag checks
                // below must keep the same order as the header block, or values would land under
                // the wrong port label.
                contentRow.Add(firstCell);
                contentRow.Add(cell1p1);
                int listeningPortTotalColumns = 2;
                if (columnEnable[0])
                {
                    contentRow.Add(ports1);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[1])
                {
                    contentRow.Add(ports2);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[2])
                {
                    contentRow.Add(ports3);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[3])
                {
                    contentRow.Add(ports4);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[4])
                {
                    contentRow.Add(ports5);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[5])
                {
                    contentRow.Add(ports6);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[6])
                {
                    contentRow.Add(ports7);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[7])
                {
                    contentRow.Add(ports8);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[8])
                {
                    contentRow.Add(ports9);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[9])
                {
                    contentRow.Add(ports10);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[10])
                {
                    contentRow.Add(ports11);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[11])
                {
                    contentRow.Add(ports12);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[12])
                {
                    contentRow.Add(ports13);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[13])
                {
                    contentRow.Add(ports14);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[14])
                {
                    contentRow.Add(ports15);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[15])
                {
                    contentRow.Add(ports16);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[16])
                {
                    contentRow.Add(ports17);
                    listeningPortTotalColumns++;
                }
                if (columnEnable[17])
                {
                    contentRow.Add(ports18);
                    listeningPortTotalColumns++;
                }

                // The finished content row goes in at position 1, right after the header at
                // position 0. The table gets one content row per call, since it covers a single
                // scan record.
                OfficeWordAPIUtil.AddRowToTable(listeningTable, contentRow, 1);

                // Formatting runs only after both rows are in, so it reaches every cell. The mark
                // size of 28 is applied to the mark runs on their own, after the general text
                // size.
                OfficeWordAPIUtil.TableTextSize(listeningTable);
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(listeningTable, 28);
                OfficeWordAPIUtil.TableAlignment(listeningTable);

                // The table is appended at the current end of the body. Whatever the caller wants
                // in front of it, such as a heading or a bookmark, must already be in place.
                assessmentDoc.Body.Add(listeningTable);

                return listeningTable;
            }
            else
            {
                 // On empty or null input only this paragraph is written; nothing is returned to
                 // the caller but null.
                 OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }

            // Reached only from the "None Detected" branch; the table branch returns earlier.
            return null;
        }
        #endregion

        /// <summary>
        /// Short form that uses a cap of 2 rows when only a summary is wanted.
        /// </summary>
        static private int GetMaxRows(bool onlySummary, int rowCount)
        {
            return GetMaxRows(onlySummary, rowCount, 2);
        }

        /// <summary>
        /// Returns rowCount unchanged unless onlySummary is set. In that case it returns the
        /// smaller of rowCount and defaultCount. With summary on and a cap of 2, rowCount 5 gives 2
        /// and rowCount 1 gives 1; with summary off, 5 stays 5.
        /// </summary>
        static private int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int maxRows = rowCount;
            if (onlySummary)
            {
                // A rowCount equal to defaultCount returns defaultCount, which is the same value,
                // so the >= only changes which side is picked, not the result.
                maxRows = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }

            return maxRows;
        }

        /// <summary>
        /// Picks a plural suffix for a count shown next to a word. Only a count of exactly 1 gets
        /// an empty suffix. Zero, negative and larger counts all get the localized S83 text, whose
        /// default is "s".
        /// </summary>
        static private string HasS(int count)
        {
            string hasS = IL8NHelper._getstring(category, "S83", "s");
            if (count == 1)
            {
                // The singular case is plain empty and is not localized, unlike the plural suffix
                // above.
                hasS = "";
            }
            return hasS;
        }

        /// <summary>
        /// Writes a bookmark start and end back to back at the current end of the body, so the
        /// bookmark marks a point rather than a span of content. Call it just before adding the
        /// content it should lead to. The pcm argument is not used.
        /// </summary>
        static public void AddBookmark(string bookmarkName, WordDocument document, PageChunkManager pcm)
        {
            // The id comes from the name's hash code made non-negative. The same name gives the
            // same id within one run, and the start and end are tied by using that one id. A null
            // bookmarkName throws here, before anything is added to the document.
            long id = Math.Abs(bookmarkName.GetHashCode());

            //bookmark begin
            BookmarkStart bookmarkStart = new BookmarkStart();

            bookmarkStart.Name = bookmarkName;
            bookmarkStart.ID = id;
            // The start must go in before the end so the pair appears in order in the body.
            document.Body.Add(bookmarkStart);

            //bookmark end
            BookmarkEnd bookmarkEnd = new BookmarkEnd();
            bookmarkEnd.ID = id;
            document.Body.Add(bookmarkEnd);
        }

        /// <summary>
        /// Matching ignores case because the input is lowercased, so "TRUE", "Yes" and "yes" all
        /// give the localized Yes. Every other value, including an empty string, gives No. A null
        /// val throws on ToLower.
        /// </summary>
        public static string GetYesOrNo(string val)
        {
            if ((val.ToLower() == "true") || (val.ToLower() == "yes"))
                return IL8NHelper._getstring(category, "S85", "Yes");
            else
                return IL8NHelper._getstring(category, "S86", "No");
        }

        /// <summary>
        /// Same matching as GetYesOrNo, but it accepts "on" instead of "yes" and returns the
        /// localized On or Off labels. "true" counts as On, and a null val throws.
        /// </summary>
        public static string GetOnOrOff(string val)
        {
            if ((val.ToLower() == "true") || (val.ToLower() == "on"))
                return IL8NHelper._getstring(category, "S105", "On");
            else
                return IL8NHelper._getstring(category, "S164", "Off");
        }

        /// <summary>
        /// Always builds the three-column table with its header and returns it. It is appended to
        /// the body only when msba is present. When msba is null, an "N/A" paragraph is written
        /// instead, and the returned table holds just the header and is not in the document. The
        /// pcm argument is not read.
        /// </summary>
        public static Table AddPatchStatusTable(WordDocument assessmentDoc, Msba msba, bool isHipaa, PageChunkManager pcm)
        {
            Table patchTable = OfficeWordAPIUtil.BasicTable();
            // Widths for the Issue, Score and Assessment columns, given as relative sizes 50, 25
            // and 25. The same array is reused for the plain rows so they line up with the header.
            int[] patchwidth = { 50, 25, 25 };
            Paragraph[] row1Cell = new Paragraph[3];
            row1Cell[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Issue"), HorizontalAlignmentType.Center, true, false, false);
            row1Cell[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Score"), HorizontalAlignmentType.Center, true, false, false);
            row1Cell[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S93", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(row1Cell, patchwidth, "", patchTable);

            if (msba != null)
            {
                foreach (MbsaIssue SingleMbsaIssue in msba.IssueList)
                {
                    // Issues with a null Score are skipped entirely and produce no row.
                    if (SingleMbsaIssue.Score != null)
                    {
                        // The test lowercases Score, so "Critical", "CRITICAL" and "non-critical"
                        // all take this highlighted branch. Any other non-null score becomes a
                        // plain row.
                        if (SingleMbsaIssue.Score.ToLower().IndexOf("critical") >= 0)
                        {
                            // This second test runs on Score as written, so it is case-sensitive,
                            // unlike the lowercased test above. "non-critical" sets nonCritical
                            // and the row is not bolded; "Critical" leaves it false and the row is
                            // bolded.
                            bool nonCritical = (SingleMbsaIssue.Score.IndexOf("non-critical") >= 0) ? true : false;

                            Row newStatusRow = new Row();
                            Cell patchScoreCell1 = new Cell();
                            Cell patchScoreCell2 = new Cell();
                            Cell patchScoreCell3 = new Cell();

                            newStatusRow.Add(patchScoreCell1);
                            newStatusRow.Add(patchScoreCell2);
                            newStatusRow.Add(patchScoreCell3);

                            // The row is added to the table while its three cells are still empty;
                            // the runs are filled into those same cell objects below.
                            OfficeWordAPIUtil.AddRowToTable(patchTable, newStatusRow, 1);
                            // The second argument is !nonCritical: critical rows render in bold
                            // and non-critical rows do not. All three runs use the same flag, so
                            // the whole row is styled the same way.
                            Run r1 = OfficeWordAPIUtil.CreateRun(SingleMbsaIssue.Issue, !nonCritical, false, false);
                            // Red is applied to all three runs only when isHipaa is false. HIPAA
                            // reports keep the default run color, so bold is the only thing that
                            // marks these rows there.
                            if (!isHipaa)
                            {
                                r1.Color = new RunContentColor(new Color("Red"));
                            }
                            Paragraph con1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            con1.Add(r1);

                            Run r2 = OfficeWordAPIUtil.CreateRun(SingleMbsaIssue.Score, !nonCritical, false, false);
                            if (!isHipaa)
                            {
                                r2.Color = new RunContentColor(new Color("Red"));
                            }
                            Paragraph con2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            con2.Add(r2);

                            Run r3 = OfficeWordAPIUtil.CreateRun(SingleMbsaIssue.Result, !nonCritical, false, false);
                            if (!isHipaa)
                            {
                                r3.Color = new RunContentColor(new Color("Red"));
                            }
                            Paragraph con3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            con3.Add(r3);

                            patchScoreCell1.Add(con1);
                            patchScoreCell2.Add(con2);
                            patchScoreCell3.Add(con3);
                        }
                        else
                        {
                            // Rows without "critical" in their score use the plain paragraph path
                            // with the column widths and no run-level styling.
                            Paragraph[] Paragraphs = new Paragraph[3];
                            Paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(SingleMbsaIssue.Issue, HorizontalAlignmentType.Center, false, false, false);
                            Paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(SingleMbsaIssue.Score, HorizontalAlignmentType.Center, false, false, false);
                            Paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(SingleMbsaIssue.Result, HorizontalAlignmentType.Center, false, false, false);

                            OfficeWordAPIUtil.CreateRow(Paragraphs, patchwidth, patchTable, 1);
                        }
                    }
                }

                // Text sizing runs after all issue rows are added so it covers every cell, and
                // before the table is appended.
                OfficeWordAPIUtil.TableTextSize(patchTable);

                assessmentDoc.Body.Add(patchTable);
            }
            else
            {
                // A null msba gives a single centered "N/A" paragraph in the document in place of
                // the table.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S94", "N/A"), HorizontalAlignmentType.Center, false, true, false);
            }

            // Returned even when msba is null, so callers cannot use a null return to tell that
            // nothing was added to the document.
            return patchTable;
        }
    }
}
