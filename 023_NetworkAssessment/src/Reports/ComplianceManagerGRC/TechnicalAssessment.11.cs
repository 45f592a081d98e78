/*
 * Builds the Word report sections that list Hyper-V hosts with their guests, and printers, in a
 * compliance technical assessment. AddPrintersSection fetches printers grouped by key and shared
 * printers grouped by key. It writes one table per non-empty printer group, then the SNMP
 * networked group, then one table per non-empty shared-printer group. A firstTable flag passes
 * through these calls so that only tables after the first get a separating blank paragraph. Each
 * table builder sorts its list in place, writes a heading and header rows, and adds at most the
 * row count that ComplianceHelper.GetMaxRows allows. It then places the table through the
 * PageChunkManager and, in summary mode, appends a note counting the items left out.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Independentsoft.Office.Word;
using System.Linq;
using NetworkAssessment.Reports.Util;
using Utility.Profiling;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util;
using Table = Independentsoft.Office.Word.Tables.Table;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC {
    public partial class TechnicalAssessment {

        /// <summary>
        /// Writes a Heading 3 with the domain name, then one table for that domain's Hyper-V hosts.
        /// Each host yields one table row per guest DataRow, and the host cell is vertically merged
        /// down those rows. A host with no guest rows adds no table rows but still counts toward
        /// maxRows and the shading counter. The caller's list is reordered by the sort.
        /// </summary>
        public static void AddHyperVServersTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, string domainName, List<SQLite.Data.SqlHyperVServer> list, bool firstTable, PageChunkManager pcm) {
            // The blank paragraph separates this table from the one before it, so it is skipped
            // for the first table of the section.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Sorts the caller's list in place with SqlHyperVServerComparer, so the rows below and
            // any later use of the list see this order.
            SQLite.Data.SqlHyperVServerComparer comparer = new SQLite.Data.SqlHyperVServerComparer();
            list.Sort(comparer);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

            int[] tableColumnSizes = new int[] { 15, 15, 10, 25, 35 };

            // header 1
            Row headerRow1 = new Row();
            // The first header row has only two cells but covers five grid columns: Host takes one
            // column, and the guest-information cell spans the four guest columns through GridSpan
            // = 4.
            Cell hostCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S357", "Host"), HorizontalAlignmentType.Center, true, false, false, 15, "center");
            Cell guestOSCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S358", "Hyper-V Guest Information"), HorizontalAlignmentType.Center, true, false, false, 15, "");
            guestOSCell1.GridSpan = 4;
            headerRow1.Add(hostCell1);
            headerRow1.Add(guestOSCell1);

            // header 2
            Row headerRow2 = new Row();
            // The second header row puts an empty cell under Host, then the titles of the four
            // guest columns in the same order the data cells are filled below.
            Cell hostCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, 15, "");
            Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 15, "");
            Cell stateCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S360", "State"), HorizontalAlignmentType.Center, false, false, false, 10, "");
            Cell osCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S165", "Operating System"), HorizontalAlignmentType.Left, false, false, false, 25, "");
            Cell notesCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S361", "Notes"), HorizontalAlignmentType.Left, false, false, false, 25, "");
            headerRow2.Add(hostCell2);
            headerRow2.Add(nameCell);
            headerRow2.Add(stateCell);
            headerRow2.Add(osCell);
            headerRow2.Add(notesCell);

            // Both header rows are added in order, so the spanning title sits above the per-column
            // titles.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            // maxRows caps the number of hosts, not the number of guest rows, so every guest of
            // each host that is shown is listed. The loop reads list[i] up to maxRows and so
            // relies on maxRows not exceeding list.Count.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int rowCounter = 0;
            for (int i = 0; i < maxRows; ++i) {
                SQLite.Data.SqlHyperVServer hvServer = list[i];
                for (int j = 0; j < hvServer.hypervGuestRows.Count; ++j) {
                    DataRow hvGuest = hvServer.hypervGuestRows[j];
                    Row tableRow = new Row();
                    Cell[] cells = new Cell[5];
                    // Each guest row starts from five fresh, empty cells that are filled in column
                    // order: host, name, state, OS, notes.
                    for (int k = 0; k < cells.Length; k++) cells[k] = new Cell();

                    // The first guest of a host carries the host name and, when the host OS string
                    // is non-empty, the OS in parentheses on a second line. That cell starts a
                    // vertical merge. For a host with three guests, row one is Start and rows two
                    // and three are Continue, so Word shows a single host cell spanning three
                    // rows.
                    if (j == 0) {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(hvServer.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        if (hvServer.os != "") {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + hvServer.os + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }

                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                    }
                    else {
                        // A continuation cell still gets an empty paragraph, because a
                        // WordprocessingML table cell must hold at least one paragraph. Its merge
                        // type joins it to the Start cell above.
                        OfficeApiUtil.AddEmptyParagraph(cells[0]);
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    var vmname = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(hvGuest, "elementName");
                    var guestOS = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(hvGuest, "guestOperatingSystem");
                    var notes = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(hvGuest, "notes");
                    // enabledState comes out of the DataRow as a raw string, and
                    // HyperVGetStateString turns it into the text shown in the State column.
                    var state = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(hvGuest, "enabledState");
                    var stateString = SQLite.Data.AssessmentData.HyperVGetStateString(state);

                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(vmname, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(stateString, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(guestOS, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                    // Shading depends on rowCounter, which advances once per host rather than once
                    // per guest. All rows of one host therefore share a shade, and shading
                    // alternates between hosts. For example, host A with two guests gets counter 0
                    // and both rows are unshaded; host B then gets counter 1 and its rows are
                    // shaded.
                    for (int k = 0; k < cells.Length; k++) {
                        if (rowCounter % 2 == 1) {
                            OfficeWordAPIUtil.SetCellShade(cells[k]);
                        }
                        tableRow.Add(cells[k]);
                    }

                    ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, 10, 10, false, -1, "");
                }
                rowCounter++;
            }

            // The extra table style is applied only when the modern table type is exactly "header
            // color alternating rows" or report modernization is switched off.
            if ((OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows") || (OfficeWordAPIUtil.ReportModernizationEnabled == false)) {
                OfficeWordAPIUtil.ApplyTableStyle(table, 2, false, 1);
            }

            // The text size is set after all rows exist so that it covers header and data cells
            // alike.
            OfficeWordAPIUtil.TableTextSize(table);

            // The finished table goes into the document through the page chunk manager, and the
            // method returns nothing to its caller.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // In summary mode, a note reports how many hosts were left out. With 12 hosts and 10
            // rendered, skipped is 2, and the text reads "2 additional Hyper-V Server", then the
            // HasS suffix, then " with Full Report.". The count is of hosts, not guests.
            if (data.onlySummary) {
                int skipped = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, skipped.ToString() + " " + IL8NHelper._getstring(category, "S362", "additional Hyper-V Server") + ComplianceHelper.HasS(skipped, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Writes the whole printers section and returns every table it created, in document order.
        /// Any exception is caught and written to the console, and the method then returns the
        /// tables collected up to that point.
        /// </summary>
        public static List<Table> AddPrintersSection(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, int headingFontSize, int tableFontSize, PageChunkManager pcm) {
            Profiler.Trace("Start");
            List<Table> ReturnTables = new List<Table>();
            try {
                SortedDictionary<string, List<SQLite.Data.SqlPrinter>> printers = data.GetPrinters(false);
                SortedDictionary<string, List<SQLite.Data.SqlShare>> shares = data.GetSharedPrinters(false);

                // When no printers are found, only the "No printers were discovered." line is
                // written and an empty list is returned. Shared-printer tables are then not
                // written, even if shares were found.
                if (printers.Count < 1) {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S363", "No printers were discovered."),
                    HorizontalAlignmentType.Left, false, true, false);
                    return ReturnTables;
                }

                bool firstTable = true;

                foreach (KeyValuePair<string, List<SQLite.Data.SqlPrinter>> group in printers) {
                    string domain = group.Key;
                    List<SQLite.Data.SqlPrinter> list = group.Value;

                    // Empty groups are skipped entirely and leave firstTable unchanged, so the
                    // next real table is still treated as the first.
                    if (list.Count > 0) {
                        // The SNMP group is skipped here so that it is written after all the other
                        // groups. The match uses this literal key, while its heading below is
                        // looked up through S364.
                        if (domain == "Networked (from SNMP)") {
                            continue;
                        }

                        Table tableReturned = AddPrintersTable(ref assessmentDoc, data, domain, list, firstTable, headingFontSize, tableFontSize, pcm);
                        if (tableReturned != null) {
                            ReturnTables.Add(tableReturned);
                        }
                        firstTable = false;
                    }
                }

                // The networked table is followed by an extra blank paragraph, which the
                // per-domain tables do not get.
                if (printers.ContainsKey("Networked (from SNMP)")) {
                    Table tableReturned = AddNetworkedPrintersTable(ref assessmentDoc, data, IL8NHelper._getstring(category, "S364", "Networked (from SNMP)"), printers["Networked (from SNMP)"], firstTable, headingFontSize, tableFontSize, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    if (tableReturned != null) {
                        ReturnTables.Add(tableReturned);
                    }
                    firstTable = false;
                }

                // Each non-empty shared-printer group gets its own table, with the group key
                // passed as the heading text. These tables come last and continue the same
                // firstTable chain.
                foreach (KeyValuePair<string, List<SQLite.Data.SqlShare>> pair in shares) {
                    string acc = pair.Key;
                    List<SQLite.Data.SqlShare> list = pair.Value;
                    if (list.Count > 0) {
                        Table tableReturned = AddSharedPrinterTable(ref assessmentDoc, acc, list, firstTable, headingFontSize, tableFontSize, pcm);
                        if (tableReturned != null) {
                            ReturnTables.Add(tableReturned);
                        }
                        firstTable = false;
                    }
                }
            } catch (Exception e) {
                // The error is only printed. Tables already added to the document remain there,
                // and the partial list is returned.
                Console.WriteLine(e.ToString());
            }

            Profiler.Trace("End");
            return ReturnTables;
        }

        /// <summary>
        /// Writes a Heading 2 and one five-column table for printers found over SNMP, sorted in
        /// place by IP with SqlPrinterComparerByIp. A printer that has any alert is shown with
        /// every cell in red text.
        /// </summary>
        public static Table AddNetworkedPrintersTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, string domainName, List<SQLite.Data.SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize, PageChunkManager pcm) {
            Profiler.Trace("Start");
            SQLite.Data.SqlPrinterComparerByIp objsqlPrinterComparer = new SQLite.Data.SqlPrinterComparerByIp();
            printerList.Sort(objsqlPrinterComparer);

            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // This blank paragraph is always written, so every table after the first is preceded
            // by two blank paragraphs, and the first table by one.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // Five equal widths of 20 are passed to the header row builder, one for each column.
            int[] tableColumnSizes = new int[] { 20, 20, 20, 20, 20 };

            Paragraph[] cellValues = new Paragraph[5];

            cellValues[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S197", "Hostname"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S100", "Description"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S366", "Alerts"), HorizontalAlignmentType.Left, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(cellValues, tableColumnSizes, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            int rowCounter = 0;

            // In summary mode, GetMaxRows may cap the printer count. The loop reads printerList[i]
            // up to maxRows and relies on that cap being no larger than the list.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; ++i) {
                SQLite.Data.SqlPrinter p = printerList[i];

                // The alerts are joined with newlines in list order. For example, ["Low toner",
                // "Paper jam"] becomes "Low toner\nPaper jam". A null or empty alert list gives
                // "", which marks the row as normal.
                String alert = "";
                if ((p.alerts != null) && (p.alerts.Count > 0)) {
                    alert = p.alerts[0];
                    for (int alertsIndex = 1; alertsIndex < p.alerts.Count; alertsIndex++)
                        alert = alert + "\n" + p.alerts[alertsIndex];
                }

                // A null IP is normalized to "", so the IP cell always gets a string.
                string ip = "";
                if (!string.IsNullOrEmpty(p.ip))
                    ip = p.ip;

                int fontSize;
                string fontStyle;

                if (string.IsNullOrEmpty(alert)) {
                    fontSize = tableFontSize;
                    fontStyle = "tabletext";
                }
                else {
                    fontSize = tableFontSize;
                    fontStyle = "red";
                }

                // The row is appended to the table with five empty cells, and content is then
                // added to those same Cell objects below.
                Row tableRow = new Row();
                Cell cellIpaddress = new Cell();
                Cell cellName = new Cell();
                Cell cellHostname = new Cell();
                Cell cellDescription = new Cell();
                Cell cellAlert = new Cell();

                tableRow.Add(cellIpaddress);
                tableRow.Add(cellName);
                tableRow.Add(cellHostname);
                tableRow.Add(cellDescription);
                tableRow.Add(cellAlert);

                ReportModernUtil.AddRowToTableReportModernization(table, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                // Empty paragraphs are created up front. On the alert path, red runs are added
                // into them. On the normal path, they are replaced by new tabletext paragraphs.
                Paragraph ipaddress = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph name = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph hostname = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph description = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph alert_Renamed = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                // On the alert path, every column, not only Alerts, is written as a run colored
                // "red" through CreateRunColor, so the whole row stands out.
                if (!String.IsNullOrEmpty(alert)) {
                    Run runIP = OfficeWordAPIUtil.CreateRunColor(ip, false, false, false, "red");
                    ipaddress.Add(runIP);
                    cellIpaddress.Add(ipaddress);

                    Run runName = OfficeWordAPIUtil.CreateRunColor(p.name, false, false, false, "red");
                    name.Add(runName);
                    cellName.Add(name);

                    Run runHostname = OfficeWordAPIUtil.CreateRunColor(p.hostname, false, false, false, "red");
                    hostname.Add(runHostname);
                    cellHostname.Add(hostname);

                    Run runDescription = OfficeWordAPIUtil.CreateRunColor(p.description, false, false, false, "red");
                    description.Add(runDescription);
                    cellDescription.Add(description);

                    Run runAlert = OfficeWordAPIUtil.CreateRunColor(alert, false, false, false, "red");
                    alert_Renamed.Add(runAlert);
                    cellAlert.Add(alert_Renamed);

                }
                else {
                    ipaddress = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    cellIpaddress.Add(ipaddress);

                    name = OfficeWordAPIUtil.CreateParagraph(p.name, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    cellName.Add(name);

                    hostname = OfficeWordAPIUtil.CreateParagraph(p.hostname, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    cellHostname.Add(hostname);

                    description = OfficeWordAPIUtil.CreateParagraph(p.description, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    cellDescription.Add(description);

                    alert_Renamed = OfficeWordAPIUtil.CreateParagraph(alert, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    cellAlert.Add(alert_Renamed);
                }

                rowCounter++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            // The summary note counts omitted printers: with 15 printers and 10 rendered, it reads
            // "5 additional Printer" plus the HasS suffix and " with Full Report.".
            if (data.onlySummary) {
                int skipped = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, skipped.ToString() + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + ComplianceHelper.HasS(skipped, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                HorizontalAlignmentType.Left, false, true, false);
            }
            Profiler.Trace("End");
            return table;
        }

        /// <summary>
        /// This convenience overload forwards every argument and supplies _colorHeaderRowColor as
        /// the header row color.
        /// </summary>
        public static Table AddPrintersTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, string domainName, List<SQLite.Data.SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize, PageChunkManager pcm) {
            return AddPrintersTable(ref assessmentDoc, data, domainName, printerList, firstTable, headingFontSize, tableFontSize, _colorHeaderRowColor, pcm);
        }

        /// <summary>
        /// Writes a Heading 2 and one five-column table for a domain's printers: IP, name,
        /// accessed-from, location and comment. The list is sorted in place by
        /// SqlPrinterComparerByAccessedFrom before any rows are built.
        /// </summary>
        public static Table AddPrintersTable(ref WordDocument assessmentDoc, SQLite.Data.AssessmentData data, string domainName, List<SQLite.Data.SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize, System.Drawing.Color headerRowColor, PageChunkManager pcm) {

            SQLite.Data.SqlPrinterComparerByAccessedFrom objsqlPrinterComparer = new SQLite.Data.SqlPrinterComparerByAccessedFrom();
            printerList.Sort(objsqlPrinterComparer);

            // This follows the same spacing as the networked table: one blank paragraph always,
            // and a second when a table came before.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] tableColumnSizes = new int[] { 20, 20, 20, 20, 20 };

            Paragraph[] cellValues = new Paragraph[5];

            cellValues[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S368", "Accessed From"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S369", "Location"), HorizontalAlignmentType.Left, true, false, false);
            cellValues[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S370", "Comment"), HorizontalAlignmentType.Left, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(cellValues, tableColumnSizes, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null, -1, -1, false);

            int rowCounter = 0;

            // GetMaxRows uses the summary flag and the printer count to decide how many sorted
            // printers are rendered. The rest are reported in the note after the table.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; ++i) {
                var p = printerList[i];

                Paragraph[] cellEntries = new Paragraph[5];
                // The printer fields are passed in as they are, with no null-to-empty step like
                // the one the networked table applies to the IP.
                cellEntries[0] = OfficeWordAPIUtil.CreateParagraph(p.ip, HorizontalAlignmentType.Left, false, false, false);
                cellEntries[1] = OfficeWordAPIUtil.CreateParagraph(p.name, HorizontalAlignmentType.Left, false, false, false);
                cellEntries[2] = OfficeWordAPIUtil.CreateParagraph(p.accessedFrom, HorizontalAlignmentType.Left, false, false, false);
                cellEntries[3] = OfficeWordAPIUtil.CreateParagraph(p.location, HorizontalAlignmentType.Left, false, false, false);
                cellEntries[4] = OfficeWordAPIUtil.CreateParagraph(p.comment, HorizontalAlignmentType.Left, false, false, false);


                // CreateRowReportModernization builds a data row from the five paragraphs and the
                // column widths, rather than assembling cells by hand as the networked table does.
                ReportModernUtil.CreateRowReportModernization(cellEntries, tableColumnSizes, table, "", 1);

                rowCounter++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary) {
                int skipped = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, skipped.ToString() + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + ComplianceHelper.HasS(skipped, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true, false);
                // In summary mode, a blank paragraph follows the note. When the full list is
                // shown, no note or blank paragraph is added.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }

            return table;

        }

        /// <summary>
        /// This overload forwards to the version that takes a header color, supplying
        /// _colorHeaderRowColor, and returns that version's table.
        /// </summary>
        public static Table AddSharedPrinterTable(ref WordDocument assessmentDoc, string domain, List<SQLite.Data.SqlShare> list, bool firstTable, int headingFontSize, int fontSize, PageChunkManager pcm) {
            Profiler.Trace("Start");
            return AddSharedPrinterTable(ref assessmentDoc, domain, list, firstTable, headingFontSize, fontSize, _colorHeaderRowColor, pcm);
        }
    }
}
