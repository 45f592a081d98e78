/*
 * Builds the full-detail sections of a network assessment Word report: printer and shared-printer
 * tables, patch tables from MBSA, Windows Update and Linux data, and per-domain security-center
 * and backup tables. Each section method pulls grouped records from AssessmentData, walks the
 * groups in key order and calls a matching table method. That method writes a heading, builds an
 * Independentsoft table through OfficeWordAPIUtil, fills rows and appends the table to the
 * document body. A firstTable flag passed between them decides whether an extra spacer paragraph
 * precedes each heading. When data.onlySummary is set, ComplianceHelper.GetMaxRows supplies a row
 * limit and a trailing paragraph states how many more entries the full report holds. The security
 * section reads survey answers to exclude computers, and data.detectByServiceList is cleared once
 * its tables are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using Color = System.Drawing.Color;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System.Collections.Concurrent;
using System.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

using NetworkAssessment.Survey;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// All members are static and the class holds no instance state. Callers pass the WordDocument
    /// and AssessmentData into every method. The private flag enums at the end are used to turn
    /// share permission masks into names for the shared printer table.
    /// </summary>
    public class NetworkFullDetail
    {
        /// <summary>
        /// Category key for every IL8NHelper._getstring lookup here; each lookup also passes a
        /// string id and an English fallback text.
        /// </summary>
        public const string category = "Full Detail Report";
        /// <summary>
        /// These three values match what GetOverallCritical returns: 2 once any failed issue lacks
        /// "non-critical", 1 when every failure is non-critical, and 0 when nothing failed.
        /// </summary>
        public const int GETOVERALLCRITICAL_FAILEDCRITICAL = 2;
        public const int GETOVERALLCRITICAL_FAILEDNONCRITICAL = 1;
        public const int GETOVERALLCRITICAL_NOTFAILED = 0;

        #region Printers Full Detail

        /// <summary>
        /// Creates the network printer full detail tables and adds it to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment document.</param>
        /// <param name="data">The assessment data.</param>
        public static List<Independentsoft.Office.Word.Tables.Table> AddPrintersSection(WordDocument assessmentDoc, AssessmentData data, int headingFontSize, int tableFontSize)
        {
            // Collects each table built so the caller gets them back; if an exception is caught,
            // the tables gathered up to that point are still returned.
            List<Independentsoft.Office.Word.Tables.Table> tables = new List<Independentsoft.Office.Word.Tables.Table>();
            try
            {
                // Both lookups give lists grouped under a domain-name key; being SortedDictionary
                // instances, they are enumerated in the default string sort order of their keys.
                SortedDictionary<string, List<SqlPrinter>> printerData = data.GetPrinters(true);
                SortedDictionary<string, List<SqlShare>> sharedPrinterData = data.GetSharedPrinters(true);
                // add printer name & IP
                //foreach domain.
                if (printerData.Count < 1)
                {
                    // With no printer groups at all the method writes the S363 message and returns
                    // here, so shared printers are not reported even when sharedPrinterData has
                    // entries.
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S363", "No printers were discovered."), HorizontalAlignmentType.Center, false, true, false);
                    return tables;
                } 
                // first starts true so the first table written gets no extra leading spacer; every
                // table emitted after it, including the SNMP and shared ones, sees false.
                bool first = true;
                foreach (KeyValuePair<string, List<SqlPrinter>> kvp in printerData)
                {
                    string domainName = kvp.Key;
                    List<SqlPrinter> printerList = kvp.Value;
                    if (printerList.Count <= 0) continue;
                    // The SNMP group is held back from this loop so it comes after all domain
                    // tables and uses its own column layout from AddNetworkedPrintersTable.
                    if (domainName == "Networked (from SNMP)") continue;

                    Independentsoft.Office.Word.Tables.Table table = AddPrintersTable(assessmentDoc, data, domainName, printerList, first, headingFontSize, tableFontSize);
                    // A null result is left out of the returned list, but first is still cleared,
                    // since the callee may already have written a heading.
                    if (table != null)
                    {
                        tables.Add(table);
                    }
                    first = false;
                }

                // The group is looked up by its untranslated key, while the heading shown in the
                // document uses the localized S364 text.
                if (printerData.ContainsKey("Networked (from SNMP)"))
                {
                    Independentsoft.Office.Word.Tables.Table table = AddNetworkedPrintersTable(assessmentDoc, data, IL8NHelper._getstring(category, "S364", "Networked (from SNMP)"), printerData["Networked (from SNMP)"], first, headingFontSize, tableFontSize);
                    // This blank paragraph is written after the callee has already appended the
                    // table and any summary note to the body.
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    if (table != null)
                    {
                        tables.Add(table);
                    }
                    first = false;
                }

                //foreach shared printer domain.
                foreach (KeyValuePair<string, List<SqlShare>> kvp in sharedPrinterData)
                {
                    string domainName = kvp.Key;
                    List<SqlShare> sharedList = kvp.Value;
                    // Shared printer groups come last; empty groups are skipped and each non-empty
                    // one is drawn by AddSharedPrinterTable with the default header colour.
                    if (sharedList.Count <= 0) continue;
                    Independentsoft.Office.Word.Tables.Table table = AddSharedPrinterTable(assessmentDoc, domainName, sharedList, first, headingFontSize, tableFontSize);
                    if (table != null)
                    {
                        tables.Add(table);
                    }
                    first = false;
                }
            } 
            catch (Exception e) 
            {
                // Any failure ends the whole section; the exception text goes only to the console
                // and the caller receives the partial list.
                Console.WriteLine(e.ToString());
            }
            return tables;
        }

        /// <summary>
        /// Adds the network printer full detail table to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment document.</param>
        /// <param name="data">The assessment data.</param>
        /// <param name="domainName">Name of the domain.</param>
        public static Independentsoft.Office.Word.Tables.Table AddNetworkedPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            // Sorts the caller's list in place by IP, so the list keeps this order after the
            // method returns.
            SqlPrinterComparerByIp comparer = new SqlPrinterComparerByIp();
            printerList.Sort(comparer);
            // Later tables get one extra empty paragraph, then every table gets the same blank,
            // Heading 2, blank sequence around the group name.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // Five equal columns of 20 each, summing to 100.
            int[] widths = { 20, 20, 20, 20, 20 };
            Paragraph[] p = new Paragraph[5];
            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Center, true, false, false);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S197", "Hostname"), HorizontalAlignmentType.Center, true, false, false);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S100", "Description"), HorizontalAlignmentType.Center, true, false, false);
            p[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S366", "Alerts"), HorizontalAlignmentType.Center, true, false, false);
            // The header row is built from the five bold, centred label paragraphs and these
            // widths.
            OfficeWordAPIUtil.CreateHeaderRow(p, widths, "", table);

            int rows = 0;
            // The loop indexes printerList directly from 0 to max_rows, so it relies on GetMaxRows
            // not returning more than printerList.Count.
            int max_rows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int x = 0; x < max_rows; x++)
            {
                SqlPrinter printer = printerList[x];

                // Alerts are joined with newlines; e.g. alerts ["A", "B"] give "A\nB". A null or
                // empty alert list leaves alerts empty, which selects the normal row style below.
                string alerts = "";
                if (printer.alerts != null && printer.alerts.Count > 0)
                {
                    alerts = printer.alerts[0];
                    for (int z = 1; z < printer.alerts.Count; z++)
                    {
                        alerts = alerts + "\n" + printer.alerts[z];
                    }
                }

                // A null IP becomes an empty string before it is written into the IP cell.
                string ip = "";
                if (!String.IsNullOrEmpty(printer.ip))
                    ip = printer.ip;

                int fontSize = string.IsNullOrEmpty(alerts) ? tableFontSize : tableFontSize;
                string textColor = string.IsNullOrEmpty(alerts) ? "tabletext" : "red";
                // The row is built with five empty cells and handed to AddRowToTable before the
                // cells get their paragraphs.
                Independentsoft.Office.Word.Tables.Row r = new Row();
                Cell cellIP = new Cell();
                Cell cellName = new Cell();
                Cell cellAccessedFrom = new Cell();
                Cell cellDescription = new Cell();
                Cell cellAlerts = new Cell();
                r.Add(cellIP);
                r.Add(cellName);
                r.Add(cellAccessedFrom);
                r.Add(cellDescription);
                r.Add(cellAlerts);
                OfficeWordAPIUtil.AddRowToTable(table, r, 1);

                Paragraph p0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph p3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph p4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                // A printer with any alert has all five cells written as red runs inside blank
                // centred paragraphs. The third cell carries the hostname and the fourth the
                // description, following the header order rather than the run variable names.
                if (!string.IsNullOrEmpty(alerts))
                {
                    Run ipRun = OfficeWordAPIUtil.CreateRunColor(ip, false, false, false, "red");
                    p0.Add(ipRun);
                    cellIP.Add(p0);

                    Run nameRun = OfficeWordAPIUtil.CreateRunColor(printer.name, false, false, false, "red");
                    p1.Add(nameRun);
                    cellName.Add(p1);

                    Run descriptionRun = OfficeWordAPIUtil.CreateRunColor(printer.hostname, false, false, false, "red");
                    p2.Add(descriptionRun);
                    cellAccessedFrom.Add(p2);

                    Run alertsRun = OfficeWordAPIUtil.CreateRunColor(printer.description, false, false, false, "red");
                    p3.Add(alertsRun);
                    cellDescription.Add(p3);

                    Run item5Run = OfficeWordAPIUtil.CreateRunColor(alerts, false, false, false, "red");
                    p4.Add(item5Run);
                    cellAlerts.Add(p4);
                }
                else
                {
                    // Without alerts each paragraph made above is replaced by a fresh one in the
                    // tabletext colour, so the blank paragraphs are never used on this path.
                    p0 = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cellIP.Add(p0);

                    p1 = OfficeWordAPIUtil.CreateParagraph(printer.name, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cellName.Add(p1);

                    p2 = OfficeWordAPIUtil.CreateParagraph(printer.hostname, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cellAccessedFrom.Add(p2);

                    p3 = OfficeWordAPIUtil.CreateParagraph(printer.description, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cellDescription.Add(p3);

                    p4 = OfficeWordAPIUtil.CreateParagraph(alerts, HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cellAlerts.Add(p4);
                }
                rows++;
            }

            // Text sizing is applied once all rows exist, and the table is appended to the body
            // before the summary note so that the note follows it.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            if (data.onlySummary)
            {
                // Count of printers not shown; e.g. 25 printers with max_rows 10 gives 15. The
                // note then reads "15", the S367 text, ComplianceHelper.HasS's output for 15, and
                // the S157 text.
                int subtract = printerList.Count - max_rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, subtract.ToString() + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + (ComplianceHelper.HasS(subtract, Survey.Model.Survey.InFormModule.NA)) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
            return table;
        }

        /// <summary>
        /// Adds the network printer full detail table to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment document.</param>
        /// <param name="data">The assessment data.</param>
        /// <param name="domainName">Name of the domain.</param>
        /// <param name="printerList">The list of printer objects</param>
        public static Independentsoft.Office.Word.Tables.Table AddPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            // Delegates to the full overload, passing NetworkLargeFullDetail._colorHeaderRowColor
            // as the header colour.
            return AddPrintersTable(assessmentDoc, data, domainName, printerList, firstTable, headingFontSize, tableFontSize, NetworkLargeFullDetail._colorHeaderRowColor);
        }
        public static Independentsoft.Office.Word.Tables.Table AddPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize, Color headerRowColor)
        {
            // Domain printers are sorted in place by their accessed-from value before any row is
            // written.
            SqlPrinterComparerByAccessedFrom comparer = new SqlPrinterComparerByAccessedFrom();
            printerList.Sort(comparer);
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Same heading sequence as the SNMP table: an extra blank for non-first tables, then
            // blank, Heading 2 with the domain name, blank.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 20, 20, 20, 20, 20 };
            Paragraph[] p = new Paragraph[5];
            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Center, true, false, false);
            // Unlike the SNMP layout, the third and fifth columns here are Accessed From and
            // Comment, and the fourth is Location.
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S368", "Accessed From"), HorizontalAlignmentType.Center, true, false, false);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S369", "Location"), HorizontalAlignmentType.Center, true, false, false);
            p[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S370", "Comment"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(p, widths, "", table);

            int rows = 0;
            int max_rows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            // Each printer becomes one row of IP, name, accessed-from, location and comment, built
            // through CreateRow with the header widths; there is no alert colouring in this
            // layout.
            for (int x = 0; x < max_rows; x++)
            {
                SqlPrinter printer = printerList[x];

                Paragraph[] p1 = new Paragraph[5]; 
                p1[0] = OfficeWordAPIUtil.CreateParagraph(printer.ip, HorizontalAlignmentType.Center, false, false, false);
                p1[1] = OfficeWordAPIUtil.CreateParagraph(printer.name, HorizontalAlignmentType.Center, false, false, false);
                p1[2] = OfficeWordAPIUtil.CreateParagraph(printer.accessedFrom, HorizontalAlignmentType.Center, false, false, false);
                p1[3] = OfficeWordAPIUtil.CreateParagraph(printer.location, HorizontalAlignmentType.Center, false, false, false);
                p1[4] = OfficeWordAPIUtil.CreateParagraph(printer.comment, HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.CreateRow(p1, widths, table, 1);
                rows++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            if (data.onlySummary)
            {
                // Same remainder arithmetic as the SNMP table; e.g. 12 printers with a limit of 10
                // give "2" before the S367 text.
                int subtract = printerList.Count - max_rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, subtract.ToString() + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + (ComplianceHelper.HasS(subtract, Survey.Model.Survey.InFormModule.NA)) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
                // Unlike the SNMP table, this layout adds one more empty paragraph after the
                // summary note.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }
            return table;
        }
        

        #endregion

        #region Shared Printers Full Detail

        /// <summary>
        /// Adds the shared printer full detail table to the assessment doc.
        /// </summary>
        /// <param name="assessmentDoc">The assessment doc.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        public static Independentsoft.Office.Word.Tables.Table AddSharedPrinterTable(WordDocument assessmentDoc, string domain, List<SqlShare> list, bool firstTable, int headingFontSize, int fontSize)
        {
            // Delegates to the full overload with NetworkLargeFullDetail._colorHeaderRowColor as
            // the heading row colour.
            return AddSharedPrinterTable(assessmentDoc, domain, list, firstTable, headingFontSize, fontSize, NetworkLargeFullDetail._colorHeaderRowColor);
        }
        public static Independentsoft.Office.Word.Tables.Table AddSharedPrinterTable(WordDocument assessmentDoc, string domain, List<SqlShare> list, bool firstTable, int headingFontSize, int fontSize, Color headingRowColor)
        {
            // Shares are sorted in place with SqlShareComparer before rows are emitted.
            SqlShareComparer comparer = new SqlShareComparer();
            list.Sort(comparer);
            // Only non-first tables get a leading blank; unlike the printer tables, no blank
            // always precedes the heading here.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            // The top header row has Shared Printer (38), User/Group (35) and Share Permissions
            // (27) spanning three grid columns. That gives five grid columns, which match the five
            // cells of every data row.
            Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.Tables.Cell header1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S371", "Shared Printer"), HorizontalAlignmentType.Center, true, false, false, 38, "center");
            Independentsoft.Office.Word.Tables.Cell header2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S372", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 35, "center");
            Independentsoft.Office.Word.Tables.Cell header3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S373", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 27, "bottom");
            header3.GridSpan = 3;
            
            // All three top header cells get Restart vertical-merge marks.
            header1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            header2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            header3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);//set vertical cell
            headerRow.Add(header1);
            headerRow.Add(header2);
            headerRow.Add(header3);

            Independentsoft.Office.Word.Tables.Row childheader = new Independentsoft.Office.Word.Tables.Row();
            // The second header row puts a single-space cell under each of the first two columns,
            // then Full Control, Change and Read at width 9 each under Share Permissions.
            Independentsoft.Office.Word.Tables.Cell h1 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 30, "");
            Independentsoft.Office.Word.Tables.Cell h2 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 30, "");
            Independentsoft.Office.Word.Tables.Cell h3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S374", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            Independentsoft.Office.Word.Tables.Cell h4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S375", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            Independentsoft.Office.Word.Tables.Cell h5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S376", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "");
            
            // In the second header row the first two cells are marked None, while the three
            // permission labels are marked Restart.
            h1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            h2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
            h3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);//set vertical cell
            h4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);//set vertical cell
            h5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);//set vertical cell
            childheader.Add(h1);
            childheader.Add(h2);
            childheader.Add(h3);
            childheader.Add(h4);
            childheader.Add(h5);

            // Both header rows are added to the table and then passed to AddTableHeadingRowRepeat,
            // in top-then-child order.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, headerRow,0);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, childheader, 0);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerRow);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(childheader);

            // count numbers shares from 1 and drives the alternate shading: the trustee rows of
            // every even-numbered share are shaded.
            int count = 0;
            foreach (SqlShare share in list)
            {
                count++;
                // A share with no trustees gets one row: the name, the path in parentheses when
                // path is not empty, and four empty cells. That row is added through
                // AddRowToTable_NoColor and is never shaded.
                if (share.trusteeList.Count == 0)
                {
                    Independentsoft.Office.Word.Tables.Row tableRow = new Independentsoft.Office.Word.Tables.Row();
                    Independentsoft.Office.Word.Tables.Cell[] row = new Independentsoft.Office.Word.Tables.Cell[5];
                    for (int x = 0; x < row.Length; x++)
                        row[x] = new Independentsoft.Office.Word.Tables.Cell();
                    row[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Center, false, false, false));
                    if (share.path != "")
                    {
                        row[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")", HorizontalAlignmentType.Center, false, false, false));
                    }
                    // All five cells of the trustee-less row are marked Restart.
                    row[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    row[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    row[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    row[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    row[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    row[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    row[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    row[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    row[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    for (int x = 0; x < row.Length; x++)
                    {
                        tableRow.Add(row[x]);
                    }
                    OfficeWordAPIUtil.AddRowToTable_NoColor(table, tableRow, 1);
                }
                else
                {
                    // Shares with trustees get one row per trustee; e.g. three trustees give three
                    // rows, and only the first shows the share name and path.
                    for (int q = 0; q < share.trusteeList.Count; q++)
                    {
                        Trustee t = share.trusteeList[q];
                        Independentsoft.Office.Word.Tables.Row tableRow = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell[] row = new Independentsoft.Office.Word.Tables.Cell[5];
                        for (int x = 0; x < row.Length; x++)
                            row[x] = new Independentsoft.Office.Word.Tables.Cell();
                        // The row is added to the table while still empty; its five cells are
                        // attached to it at the end of this iteration.
                        OfficeWordAPIUtil.AddRowToTable(table, tableRow, 1);
                        // The first trustee row writes the name cell with a Restart mark; later
                        // rows write empty text with a None mark, so the share name appears only
                        // once per share.
                        if (q == 0)
                        {
                            row[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            if (share.path != "")
                            {
                                row[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            row[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            row[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            row[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                        // Every trustee row gets a single right border on the name column,
                        // separating it from the trustee columns.
                        row[0].RightBorder = new RightBorder(StandardBorderStyle.Single);
                        // The trustee's name fills the User/Group column.
                        row[1].Add(OfficeWordAPIUtil.CreateParagraph(t.Name, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        uint mask = 0;

                        // An AccessMask that fails uint.TryParse, including null or non-numeric
                        // text, leaves mask at 0.
                        uint.TryParse(t.AccessMask, out mask);
                        // Enum.Format with "g" on this [Flags] enum yields the comma-separated
                        // names of the set flags. E.g. mask 3 gives "FileReadData, FileWriteData",
                        // which becomes [FileReadData, FileWriteData] once spaces are removed and
                        // the string is split. A value holding bits that no flag covers, 0
                        // included, is formatted as a number and matches none of the tests below.
                        string test1 = Enum.Format(typeof(Mask), mask, "g");

                        List<string> masks = test1.Replace(" ", string.Empty).Split(',').ToList();
                        // Full Control is marked only when exactly 14 flag names were produced. In
                        // the mask 3 example the count is 2, so this cell stays blank while Change
                        // and Read are marked.
                        if (masks.Count == 14)
                        {
                            // AceType "0" gets a check mark and any other type string gets an X; 0
                            // is the value AceType.AccessAllowed has in the enum below.
                            if (t.AceType == "0")
                                row[2].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                row[2].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            row[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }
                        // Change follows the FileWriteData name and Read the FileReadData name,
                        // each shown with the same check or X decided by AceType; a missing name
                        // leaves an empty left-aligned paragraph.
                        if (masks.Contains("FileWriteData"))
                        {
                            if (t.AceType == "0")
                                row[3].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                row[3].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            row[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }
                        if (masks.Contains("FileReadData"))
                        {
                            if (t.AceType == "0")
                                row[4].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                row[4].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            row[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        }

                        // The user/group and permission cells of each trustee row all get Restart
                        // marks.
                        row[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        row[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        row[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        row[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        for (int x = 0; x < row.Length; x++)
                        {
                            tableRow.Add(row[x]);
                            // Shading depends on the share's count, not the row, so all trustee
                            // rows of one share look alike and the next share alternates.
                            if (count % 2 == 0)
                                OfficeWordAPIUtil.SetCellShade(row[x]);
                        }
                    }
                }
            }

            // Styling runs after all rows exist. It applies the table style, calls SetRowColor
            // from row 1 with the tablebackground and tablecolor names, sets the text size, gives
            // check and X marks size 28, then sets alignment before the table goes into the body.
            OfficeWordAPIUtil.ApplyTableStyle(table, 0, true, 0);
            OfficeWordAPIUtil.SetRowColor(table, 1, "tablebackground", "tablecolor");
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);
            assessmentDoc.Body.Add(table);
            return table;
        }

        #endregion

        #region Patching Full Detail

        /// <summary>
        /// Adds the patch ranges table to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment Doc.</param>
        /// <param name="data">The assessment data.</param>
        public static void AddPatchRangesSection(WordDocument assessmentDoc, AssessmentData data, bool isHipaa)
        {
            // addSpacer records whether the MBSA table was written, so an extra blank paragraph
            // separates it from a following Windows Updates table.
            bool addSpacer = false;
            List<Msba> list = data.GetMbsaUpdatesOutput();
            // Each of the three patch sources writes its heading and table only when it has
            // records, so any of them can be absent from the report.
            if (list.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S52", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                
                AddPatchRangesTable(assessmentDoc, data, list, isHipaa);
                addSpacer = true;
            }

            // Windows Update summaries arrive as Msba records as well, so AddPatchRangesTable
            // renders them with the same columns as MBSA output.
            List<Msba> mbsaSummaryData = data.GetMbsaPatchSummaryFromWindowsUpdates(-1);
            if (mbsaSummaryData.Count > 0)
            {
                if (addSpacer)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S455", "Windows Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                AddPatchRangesTable(assessmentDoc, data, mbsaSummaryData, isHipaa);
                
            }

            // Pull Linux patching data
            if (data.HasLinuxDataTables())
            {
                // Linux patches are read only when the Linux tables exist.
                // LinuxCompPkgPatchDataAdapter then converts them into Msba records so the same
                // table code can render them.
                var linuxPatches = data.GetLinuxPatches(-1);
                var converted = NetworkAssessment.linux.LinuxCompPkgPatchDataAdapter.ToMsbaCollection(linuxPatches);

                if (converted.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S599", "Linux Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    AddPatchRangesTable(assessmentDoc, data, converted, isHipaa);
                }
            }


        }

        /// <summary>
        /// Adds the patch ranges table to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment Doc.</param>
        /// <param name="data">The assessment data.</param>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, AssessmentData data, List<Msba> list, bool isHipaa)
        {
            // Widths 10, 15, 25, 25, 25 sum to 100. The fourth column, headed with the S331 text,
            // receives each issue's Score, and the fifth, headed with the S386 text, receives its
            // Result.
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 10, 15, 25, 25, 25 };
            Paragraph[] p = new Paragraph[5];
            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Center, true, false, false);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S387", "Issue"), HorizontalAlignmentType.Center, true, false, false);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S331", "Result"), HorizontalAlignmentType.Center, true, false, false);
            p[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S386", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(p, widths, "", table);
            // count totals issues across all computers, including any with a null Score that are
            // skipped below, and is the figure passed to GetMaxRows.
            int count = 0;
            foreach (Msba msba in list)
                count += msba.IssueList.Count;
            int max_rows = ComplianceHelper.GetMaxRows(data.onlySummary, count);
            int computer_count = 0;
            int mbsa_count = 0;
            foreach (Msba msba in list)
            { 
                // Computers without issues add no rows.
                if (msba.IssueList.Count < 1)
                    continue;
                // critical is worked out once per computer from all its issues and sets the colour
                // and weight of the IP and name on that computer's first row.
                int critical = GetOverallCritical(msba.IssueList);
                for (int x = 0; x < msba.IssueList.Count; x++)
                {
                    MbsaIssue i = msba.IssueList[x];
                    // Issues with a null Score produce no row.
                    if (i.Score == null)
                        continue;
                    Row row = new Row();

                    Cell cell1 = new Cell();
                    Cell cell2 = new Cell();
                    Cell cell3 = new Cell();
                    Cell cell4 = new Cell();
                    Cell cell5 = new Cell();

                    row.Add(cell1);
                    row.Add(cell2);
                    row.Add(cell3);
                    row.Add(cell4);
                    row.Add(cell5);

                    // The row goes into the table with five empty cells, which are filled below.
                    OfficeWordAPIUtil.AddRowToTable(table, row, 1);


                    // Only the row for issue index 0 shows the IP and upper-cased computer name
                    // with a Restart merge mark; later rows of the same computer carry empty text
                    // with a None mark.
                    bool MergeCell = true;
                    if (x == 0)
                    {
                        // critical 1 (non-critical failures only) gives red text that is not bold,
                        // and critical 2 (a critical failure) gives red bold text. With isHipaa
                        // the colour stays tabletext and only the weight differs between the two.
                        if (critical == 1)
                        {
                            if (isHipaa)
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                            }
                            else
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, false, false, false, "red"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, false, false, false, "red"));
                            }
                        }
                        else if (critical == 2)
                        {
                            if (isHipaa)
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            }
                            else
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "red"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "red"));
                            }
                        }
                        else
                        {
                            // critical 0, no failures, shows the IP and name bold in tabletext
                            // whether or not isHipaa is set.
                            cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                            cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, true, false, false, "tabletext"));
                        }
                    }
                    else
                    {
                        MergeCell = false;
                        cell2.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        cell1.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                    }
                    cell2.VerticallyMergedCell = new VerticallyMergedCell((MergeCell) ? MergeCellType.Restart : MergeCellType.None);
                    cell1.VerticallyMergedCell = new VerticallyMergedCell((MergeCell) ? MergeCellType.Restart : MergeCellType.None);

                    // A Score containing the case-sensitive substring "Failed" marks a failed
                    // issue. E.g. "Failed (non-critical)" is red and not bold, while a failed
                    // score without "non-critical" is red and bold. With isHipaa the three cells
                    // use tabletext and are never bold.
                    if (i.Score.IndexOf("Failed") >= 0)
                    {
                        bool bold = false;
                        if (i.Score.IndexOf("non-critical") < 0)
                            bold = true;
                        if (isHipaa)
                        {
                            bold = false;
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(i.Issue, HorizontalAlignmentType.Center, bold, false, false, "tabletext"));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(i.Score, HorizontalAlignmentType.Center, bold, false, false, "tabletext"));
                            cell5.Add(OfficeWordAPIUtil.CreateParagraph(i.Result, HorizontalAlignmentType.Center, bold, false, false, "tabletext"));
                        }
                        else
                        {
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(i.Issue, HorizontalAlignmentType.Center, bold, false, false, "red"));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(i.Score, HorizontalAlignmentType.Center, bold, false, false, "red"));
                            cell5.Add(OfficeWordAPIUtil.CreateParagraph(i.Result, HorizontalAlignmentType.Center, bold, false, false, "red"));
                        }
                    }
                    else
                    {
                        // Any other score is written as plain tabletext, not bold.
                        cell3.Add(OfficeWordAPIUtil.CreateParagraph(i.Issue, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cell4.Add(OfficeWordAPIUtil.CreateParagraph(i.Score, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        cell5.Add(OfficeWordAPIUtil.CreateParagraph(i.Result, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    mbsa_count++;
                    if (mbsa_count > max_rows)
                        continue;
                }
                computer_count++;
            }
            // The table style is applied from row 1, then text size is set and the table is
            // appended to the body.
            OfficeWordAPIUtil.ApplyTableStyle(table, 1, true, 0);
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);

            if (data.onlySummary)
            {
                // The remainder reported is list.Count, the number of Msba records, minus
                // max_rows, followed by the S389 text, HasS's output for that number and the S157
                // text.
                int subtract = list.Count - max_rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, subtract.ToString() + " " + IL8NHelper._getstring(category, "S389", "additional Patch row") + (ComplianceHelper.HasS(subtract, Survey.Model.Survey.InFormModule.NA)) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        /// <summary>
        /// Gets the overall critical state of a list of MBSA issues.
        /// </summary>
        /// <param name="list">The list of issues.</param>
        /// <returns></returns>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            // Issues are scanned in order. A null Score, or one without "failed" in any case, is
            // ignored; a failure containing "non-critical" sets 1 and keeps scanning; any other
            // failure returns 2 at once. E.g. scores ["Passed", "Failed (non-critical)", "Failed"]
            // hold 1 after the second and return 2 at the third, and an empty list returns 0.
            int overall_critical = 0;
            foreach (MbsaIssue i in list)
            {
                if (i.Score == null || i.Score.ToLower().IndexOf("failed") < 0)
                    continue;
                if (i.Score.ToLower().IndexOf("non-critical") >= 0)
                    overall_critical = 1;
                else
                    return 2;
            }
            return overall_critical;
        }

        #endregion

        #region Security Center and Backups.

        /// <summary>
        /// Adds the backup and security tables to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment Doc.</param>
        /// <param name="data">The assessment data.</param>
        public static List<Independentsoft.Office.Word.Tables.Table> AddSecurityAndBackupSection(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey inactiveComputerIdentificationWorksheet, bool isHipaa, string[] savedServices)
        {
            // decommissionedComputerIds gathers the computer ids that the worksheet marks
            // "Verified Inactive"; those computers are removed from every table below.
            List<Independentsoft.Office.Word.Tables.Table> tables = new List<Independentsoft.Office.Word.Tables.Table>();
            List<int> decommissionedComputerIds = new List<int>();
            if (inactiveComputerIdentificationWorksheet != null)
            {
                // Tabular worksheets hold the answer in column 5 of the rows of each table-styled
                // topic, with the computer id in the row's first tag. Other worksheets use topics
                // with id ICI_1000 and take the id from their first tag.
                var tabularSurvey = SurveyHelper.IsSurveyTabular(inactiveComputerIdentificationWorksheet);
                if (tabularSurvey)
                {
                    foreach (var tableTopic in SurveyHelper.GetTopicsWithStyle(inactiveComputerIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                    {
                        foreach (var tableRowResponse in SurveyHelper.GetRowsWithResponse(tableTopic, 5)) // column 5
                        {
                            if (!string.IsNullOrEmpty(tableRowResponse.Response) && tableRowResponse.Response == "Verified Inactive")
                            {
                                if (tableRowResponse.Row.Tags.Count > 0)
                                {
                                    try
                                    {
                                        // A tag that does not convert to an int is skipped by the
                                        // empty catch, and the Contains test keeps each id only
                                        // once.
                                        int id = Convert.ToInt32(tableRowResponse.Row.Tags[0]);
                                        if (!decommissionedComputerIds.Contains(id))
                                        {
                                            decommissionedComputerIds.Add(id);
                                        }
                                    }
                                    catch (Exception) { }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000"))
                    {
                        if (!string.IsNullOrEmpty(t.Response) && t.Response == "Verified Inactive")
                        {
                            if (t.Tags.Count > 0)
                            {
                                try
                                {
                                    // Same conversion and de-duplication as the tabular case.
                                    int id = Convert.ToInt32(t.Tags[0]);
                                    if (!decommissionedComputerIds.Contains(id))
                                    {
                                        decommissionedComputerIds.Add(id);
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
            }
            // Called before any table is built; savedServices is also passed down to
            // GetEndpointSoftware for each computer, and data.detectByServiceList is cleared at
            // the end of the method.
            data.BuildDetectByServiceList(savedServices);
            bool first = true;
            foreach (SqlDomain domain in data.domains)
            {
                // Per domain, computers come as name-to-id pairs sorted by name.
                SortedDictionary<string, int> computers = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);
                // Keys to drop are collected first and removed afterwards, since a
                // SortedDictionary cannot be changed while it is being enumerated.
                List<string> removeKey = new List<string>();
                foreach (string computerName in computers.Keys)
                {
                    int id = computers[computerName];
                    Computer computerDetail = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    // Computers whose Include check fails for data.runDate are dropped from the
                    // table.
                    if (!(computerDetail.Include(data.runDate)))
                    {
                        removeKey.Add(computerName);
                    }
                }
                // Decommissioned ids are matched against the dictionary values. A computer already
                // listed by the Include test may be listed twice, which is harmless because Remove
                // on a missing key just returns false.
                foreach (int id in decommissionedComputerIds)
                {
                    foreach (KeyValuePair<string, int> kvp in computers)
                    {
                        if(kvp.Value == id)
                        {
                            removeKey.Add(kvp.Key);
                        }
                    }
                }

                foreach (string key in removeKey)
                {
                    computers.Remove(key);
                }

                // A domain with no computers left writes nothing and leaves first unchanged.
                if (computers.Count > 0)
                {
                    // Domain names are upper-cased for the heading, and each table written is
                    // followed by the N/A legend when AddNAInfoString finds an N/A cell.
                    Independentsoft.Office.Word.Tables.Table table = AddSecurityAndBackupTable(assessmentDoc, data, domain.name.ToUpper(), computers, first, decommissionedComputerIds, isHipaa, savedServices);
                    if (table != null)
                    {
                        tables.Add(table);
                        AddNAInfoString(assessmentDoc, table);
                    }
                    first = false;
                }
            }
            // Computers without a domain are handled last, with the same filtering and the
            // localized S342 heading. Failures in this block are logged through ReportLogger, and
            // domain tables built before them stay in the returned list.
            try
            {
                // Get Computers not part of a domain.
                SortedDictionary<string, int> computers = data.GetSortedNoDomainComputers();
                List<string> removeKey = new List<string>();
                foreach (string computerName in computers.Keys)
                {
                    int id = computers[computerName];
                    Computer computerDetail = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!(computerDetail.Include(data.runDate)))
                    {
                        removeKey.Add(computerName);
                    }
                }
                foreach (int id in decommissionedComputerIds)
                {
                    foreach (KeyValuePair<string, int> kvp in computers)
                    {
                        if (kvp.Value == id)
                        {
                            removeKey.Add(kvp.Key);
                        }
                    }
                }

                foreach (string key in removeKey)
                {
                    computers.Remove(key);
                }

                if (computers.Count > 0)
                {
                    Independentsoft.Office.Word.Tables.Table table = AddSecurityAndBackupTable(assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), computers, first, decommissionedComputerIds, isHipaa, savedServices);
                    if (table != null)
                    {
                        tables.Add(table);
                        AddNAInfoString(assessmentDoc, table);
                    }
                }
            }
            catch (Exception excpt)
            {
                NetworkAssessment.Util.ReportLogger.Log("Error adding section: " + excpt);
            }

            // Reached after the no-domain block whether or not it failed, since that block catches
            // its own exceptions.
            data.detectByServiceList.Clear();
            return tables;
        }

        /// <summary>
        /// Scans table rows until an N/A is found. A row with more than 3 cells has cell 3 checked
        /// and a row with more than 6 cells has cell 6 checked, each by reading the text elements
        /// of the first run of the cell's first paragraph. These are the anti-virus and
        /// anti-spyware Current columns, where installed-service products get the S492 text. On any
        /// match, a blank paragraph and the S493 legend are appended after the table.
        /// </summary>
        public static void AddNAInfoString(WordDocument doc, Independentsoft.Office.Word.Tables.Table thetable)
        {
            bool isNAList = false;
            string cat = NetworkFullDetail.category;
            foreach (Independentsoft.Office.Word.Tables.Row t in thetable.Content)
            {
                if (!isNAList)
                {
                    if (t.Content.Count > 3)
                    {
                        // The casts expect the cell's first content to be a Paragraph and that
                        // paragraph's first content to be a Run.
                        Independentsoft.Office.Word.Tables.Cell c = (Independentsoft.Office.Word.Tables.Cell)t.Content[3];
                        Paragraph p = (Paragraph)c.Content[0];
                        Independentsoft.Office.Word.Run r = (Independentsoft.Office.Word.Run) p.Content[0];
                        foreach (Independentsoft.Office.IContentElement i in r.GetContentElements())
                        {
                            string name = i.GetType().ToString();
                            if (i is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text t1 = (Independentsoft.Office.Word.Text)i;
                                // Matching compares against the same localized S492 string the
                                // security table writes, so both stay in step under any language.
                                if (t1.Value.Equals(IL8NHelper._getstring(cat, "S492", "N/A")))
                                {
                                    isNAList = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Cell 6 is checked only when cell 3 of the same row did not already match.
                if (!isNAList)
                {
                    if (t.Content.Count > 6)
                    {
                        Independentsoft.Office.Word.Tables.Cell c = (Independentsoft.Office.Word.Tables.Cell)t.Content[6];
                        Paragraph p = (Paragraph)c.Content[0];
                        Independentsoft.Office.Word.Run r = (Independentsoft.Office.Word.Run)p.Content[0];
                        foreach (Independentsoft.Office.IContentElement i in r.GetContentElements())
                        {
                            string name = i.GetType().ToString();
                            if (i is Independentsoft.Office.Word.Text)
                            {
                                Independentsoft.Office.Word.Text t1 = (Independentsoft.Office.Word.Text)i;
                                if (t1.Value.Equals(IL8NHelper._getstring(cat, "S492", "N/A")))
                                {
                                    isNAList = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (isNAList == true)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S493", "N/A - No information available."), HorizontalAlignmentType.Center, false, false, false);
            }
        }

        /// <summary>
        /// Adds the backup and security table to the assessment document.
        /// </summary>
        /// <param name="assessmentDoc">The assessment Doc.</param>
        /// <param name="data">The assessment data.</param>
        /// <param name="domainName">Name of the domain.</param>
        public static Independentsoft.Office.Word.Tables.Table AddSecurityAndBackupTable(WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, int> list, bool firstTable, List<int> decommissionedComputerIds, bool isHipaa, string[] savedServices)
        {
            // Same heading sequence as the printer tables: an extra blank for non-first tables,
            // then blank, Heading 2 with the group name, blank.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
            
            //Table 1//
            Row table1row = new Row();

            // White bottom and right borders mark off the header groups; they are assigned to the
            // header cells after both header rows are added.
            BottomBorder border1 = new BottomBorder();
            border1.Style = StandardBorderStyle.Single;
            border1.Color = OfficeWordAPIUtil.WhiteTextColor;
            
            RightBorder border2 = new RightBorder();
            border2.Style = StandardBorderStyle.Single;
            border2.Color = OfficeWordAPIUtil.WhiteTextColor;

            Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, 18, "center");
            cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S390", "Anti-virus"), HorizontalAlignmentType.Left, true, false, false, 24, "center");
            cell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell2.GridSpan = 3;
            
            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S391", "Anti-spyware"), HorizontalAlignmentType.Left, true, false, false, 24, "center");
            cell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell3.GridSpan = 3;

            Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S392", "Firewall"), HorizontalAlignmentType.Left, true, false, false, 14, "center");
            cell4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell4.GridSpan = 2;

            Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S393", "Backup"), HorizontalAlignmentType.Left, true, false, false, 20, "center");
            cell5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            cell5.GridSpan = 2;
            
            table1row.Add(cell1);
            table1row.Add(cell2);
            table1row.Add(cell3);
            table1row.Add(cell4);
            table1row.Add(cell5);
            
            //Table 2//
            Row table2row = new Row();

            Independentsoft.Office.Word.Tables.Cell cell6 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, 18, "");
            cell6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);

            Independentsoft.Office.Word.Tables.Cell cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, 10, "");
            cell7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Left, false, false, false, 4, "");
            cell8.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Left, false, false, false, 10, "");
            cell9.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, 10, "");
            cell10.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell11 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Left, false, false, false, 4, "");
            cell11.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell12 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Left, false, false, false, 10, "");
            cell12.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell13 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, 10, "");
            cell13.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell14 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Left, false, false, false, 4, "");
            cell11.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell15 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Left, false, false, false, 10, "");
            cell12.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Independentsoft.Office.Word.Tables.Cell cell16 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Center, false, false, false, 10, "");
            cell13.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            
            table2row.Add(cell6);
            table2row.Add(cell7);
            table2row.Add(cell8);
            table2row.Add(cell9);
            table2row.Add(cell10);
            table2row.Add(cell11);
            table2row.Add(cell12);
            table2row.Add(cell13);
            table2row.Add(cell14);
            // cell16 is appended before cell15, so the backup group reads Name and then the S395
            // text, over data columns 9 and 10.
            table2row.Add(cell16);
            table2row.Add(cell15);

            // Both header rows are added first and then passed to AddTableHeadingRowRepeat, top
            // row first.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, table1row,0);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, table2row,0);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(table1row);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(table2row);

            cell2.BottomBorder = border1;
            cell3.BottomBorder = border1;
            cell4.BottomBorder = border1;
            cell5.BottomBorder = border1;
            cell9.RightBorder = border2;
            cell12.RightBorder = border2;
            cell14.RightBorder = border2;
            // computer_count rises before the max_rows test, so computers past the limit are
            // counted but not drawn; e.g. 12 computers with max_rows 10 draw 10 and report 2 more.
            int max_rows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int computer_count = 0;
            int autogenerated_row_count = 1;
            foreach (KeyValuePair<string, int> kvp in list)
            {
                computer_count++;
                if (computer_count > max_rows)
                    continue;
                string computerName = kvp.Key;
                int id = kvp.Value;
                // Ids in decommissionedComputerIds are skipped here as well, after they have been
                // counted in computer_count.
                if (decommissionedComputerIds != null && decommissionedComputerIds.Contains(id))
                {
                    continue;
                }
                List<SecurityCenter> productsAv = new List<SecurityCenter>();
                List<SecurityCenter> productsAs = new List<SecurityCenter>();
                List<SecurityCenter> productsFirewall = new List<SecurityCenter>();
                List<SecurityCenter> productsBackup = new List<SecurityCenter>();
                // GetEndpointSoftware fills the four product lists for this computer, using
                // savedServices.
                data.GetEndpointSoftware(id, ref productsAv, ref productsAs, ref productsFirewall, ref productsBackup, savedServices);
                // One row is drawn per product index, enough for the longest list and never fewer
                // than one; e.g. 2 anti-virus, 1 anti-spyware, no firewall and 3 backup products
                // give 3 rows.
                int max = Math.Max(productsAs.Count, productsAv.Count);
                max = Math.Max(max, productsFirewall.Count);
                max = Math.Max(max, productsBackup.Count);
                max = Math.Max(max, 1);
                if (max > 0) autogenerated_row_count++;
                // When computers.wmiWorks reads "true" in any case, an empty product group on the
                // first row shows the localized S94 None text, red unless isHipaa. Otherwise the
                // group is left blank.
                string wmiWorks_text = "";
                string wmiWorks_textColor = "tabletext";
                string wmiWorks = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id.ToString(), ref wmiWorks);
                if (wmiWorks.ToLower() == "true")
                {
                    wmiWorks_text = IL8NHelper._getstring(category, "S94", "None");
                    if (!isHipaa)
                    {
                        wmiWorks_textColor = "red";
                    }
                }
                for (int q = 0; q < max; q++)
                {
                    Row tableRow = new Row();
                    // Eleven cells: 0 computer name, 1-3 anti-virus name/On/Current, 4-6
                    // anti-spyware, 7-8 firewall name/On, 9-10 backup name/On.
                    Independentsoft.Office.Word.Tables.Cell[] row = new Independentsoft.Office.Word.Tables.Cell[11];
                    for (int x = 0; x < row.Length; x++)
                        row[x] = new Independentsoft.Office.Word.Tables.Cell();
                    for (int x = 0; x < row.Length; x++)
                        tableRow.Add(row[x]);
                    // The row joins the table with its cells empty; each group below adds
                    // paragraphs into those cells.
                    OfficeWordAPIUtil.AddRowToTable(table, tableRow);

                    SecurityCenter av = null;
                    SecurityCenter As = null;
                    SecurityCenter firewall = null;
                    SecurityCenter backup = null;

                    // Each lookup is guarded by the list length, so a list shorter than max leaves
                    // that product null and its group is drawn empty on that row.
                    try { if (q < productsAv.Count) av = productsAv[q]; }
                    catch { }
                    try { if (q < productsAs.Count) As = productsAs[q]; }
                    catch { }
                    try { if (q < productsFirewall.Count) firewall = productsFirewall[q]; }
                    catch { }
                    try { if (q < productsBackup.Count) backup = productsBackup[q]; }
                    catch { }
                    // The computer name appears only on the first product row; later rows get
                    // empty text and a None merge mark.
                    if (q == 0)
                    {
                        row[0].Add(OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    }
                    else
                    {
                        row[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        row[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                    }
                    row[0].RightBorder = new RightBorder(StandardBorderStyle.Single);
                    if (av == null)
                    {
                        // The None or blank text appears only on the first row; later rows of an
                        // empty group get empty cells marked None.
                        if (q == 0)
                        {
                            Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.CreateRunColor(wmiWorks_text, false, false, false, wmiWorks_textColor);
                            Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            parA.Add(runA);
                            row[1].Add(parA);
                            row[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        }
                        else
                        {
                            row[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                    }
                    else
                    {
                        // A product whose from value is "sc" gets the SecurityCenter logo and any
                        // other source gets the installed-services logo. For anti-virus and
                        // anti-spyware, the Current column of an installed-service product shows
                        // the S492 N/A text instead of an UpToDate mark, which AddNAInfoString
                        // later detects.
                        bool isInstalledService = false;
                        Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (av.from != "sc")
                        {
                            runA = OfficeWordAPIUtil.InstalledServices_Logo();
                            isInstalledService = true;
                        }
                        runA.AddText(" " + av.Name);
                        Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                        parA.Add(runA);
                        OfficeWordAPIUtil.SetParagraphTextColor(parA, "tabletext");
                        row[1].Add(parA);

                        // The On column comes from GetMark on IsEnabled and the Current column
                        // from GetMark on UpToDate.
                        row[2].Add(OfficeWordAPIUtil.GetMark(av.IsEnabled));
                        if (isInstalledService)
                            row[3].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Left, false, false, false));
                        else
                            row[3].Add(OfficeWordAPIUtil.GetMark(av.UpToDate));
                    }
                    if (As == null)
                    {
                        if (q == 0)
                        {
                            Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.CreateRunColor(wmiWorks_text, false, false, false, wmiWorks_textColor);
                            Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            parA.Add(runA);
                            row[4].Add(parA);
                            row[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        }
                        else
                        {
                            row[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[6].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                    }
                    else
                    {
                        bool isInstalledService = false;
                        Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.SecurityCenter_Logo();
                        // Anti-spyware follows the same logo, On and Current rules as anti-virus,
                        // in columns 4 to 6.
                        if (As.from != "sc")
                        {
                            runA = OfficeWordAPIUtil.InstalledServices_Logo();
                            isInstalledService = true;
                        }
                        runA.AddText(" " + As.Name);
                        Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                        parA.Add(runA);
                        OfficeWordAPIUtil.SetParagraphTextColor(parA, "tabletext");
                        row[4].Add(parA);

                        row[5].Add(OfficeWordAPIUtil.GetMark(As.IsEnabled));
                        if (isInstalledService)
                            row[6].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        else
                            row[6].Add(OfficeWordAPIUtil.GetMark(As.UpToDate));
                    }

                    if (firewall == null)
                    {
                        if (q == 0)
                        {
                            Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.CreateRunColor(wmiWorks_text, false, false, false, wmiWorks_textColor);
                            Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                            parA.Add(runA);
                            row[7].Add(parA);
                            row[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        else
                        {
                            row[7].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[7].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[8].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }
                    }
                    else
                    {
                        // Firewall and backup show only the logo, the name and an On mark; they
                        // have no Current column.
                        Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (firewall.from != "sc")
                        {
                            runA = OfficeWordAPIUtil.InstalledServices_Logo();
                        }
                        runA.AddText(" " + firewall.Name);
                        Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        parA.Add(runA);
                        OfficeWordAPIUtil.SetParagraphTextColor(parA, "tabletext");
                        row[7].Add(parA);
                        row[8].Add(OfficeWordAPIUtil.GetMark(firewall.IsEnabled));
                    }
                    if (backup == null)
                    {
                        if (q == 0)
                        {
                            Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.CreateRunColor(wmiWorks_text, false, false, false, wmiWorks_textColor);
                            Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                            parA.Add(runA);
                            row[9].Add(parA);
                            row[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        }
                        else
                        {
                            row[9].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                            row[9].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                            row[10].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.None);
                        }

                    }
                    else
                    {
                        Independentsoft.Office.Word.Run runA = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (backup.from != "sc")
                        {
                            runA = OfficeWordAPIUtil.InstalledServices_Logo();
                        }
                        runA.AddText(" " + backup.Name);
                        Paragraph parA = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                        parA.Add(runA);
                        OfficeWordAPIUtil.SetParagraphTextColor(parA, "tabletext");
                        row[9].Add(parA);

                        row[10].Add(OfficeWordAPIUtil.GetMark(backup.IsEnabled));
                    }

                    // Each product row queries lastLogon and lastLogonTimestamp for the computer,
                    // and GetBestDateTime picks one date from them. When data.runDate is more than
                    // 30 days after that date the row text gets the disabled colour; e.g. a best
                    // date 45 days before the run date greys the row, 20 days does not. Errors in
                    // the comparison are swallowed.
                    DataTable datalastLogon = new DataTable();
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + id.ToString(), ref datalastLogon);
                    if (datalastLogon.Rows.Count > 0)
                    {
                        DataRow r = datalastLogon.Rows[0];
                        string lastLogon = SQLiteDatabase.GetStringFromDataRow(r, 0);
                        string lastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(r, 1);
                        string source = "";
                        DateTime compareDate = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref source);
                        try
                        {
                            DateTime assessmentDate = data.runDate;
                            if (assessmentDate > compareDate.AddDays(30))
                                OfficeWordAPIUtil.SetRowTextColor(tableRow, "disabled");
                        }
                        catch { }
                    }
                    // The table style is applied again after each row is added.
                    OfficeWordAPIUtil.ApplyTableStyle(table, 2, true, 0);
                }
            }

            // Text sizing is applied once all computers are drawn, then the table goes into the
            // body.
            OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            if (data.onlySummary)
            {
                // The remainder reported is computer_count minus max_rows; e.g. 12 counted with a
                // limit of 10 gives "2" before the S396 text.
                int x = computer_count - max_rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, x.ToString() + " " + IL8NHelper._getstring(category, "S396", "additional Security Center entries with Full Report."), HorizontalAlignmentType.Center, false, true, false);
            }
            return table;
        }
        #endregion

        /// <summary>
        /// Flag values for ACE inheritance bits, each a separate power of two.
        /// </summary>
        [Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16,
        }

        /// <summary>
        /// AccessAllowed has the value 0, and AddSharedPrinterTable treats an AceType string of "0"
        /// as allow when it picks a check mark.
        /// </summary>
        [Flags]
        private enum AceType : int
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2,
        }

        /// <summary>
        /// Access-right bits named by Enum.Format in AddSharedPrinterTable, where the names
        /// FileWriteData and FileReadData decide the Change and Read marks and the count of names
        /// decides Full Control. The values follow the Windows access mask layout, from the low
        /// specific rights up to the generic rights in the top four bits.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 1u,
            FileWriteData = 2u,
            FileAppendData = 4u,
            FileReadEA = 8u,
            FileWriteEA = 16u,
            FileExecute = 32u,
            FileDeleteChild = 64u,
            FileReadAttributes = 128u,
            FileWriteAttributes = 256u,
            Delete = 65536u,
            ReadControl = 131072u,
            WriteDac = 262144u,
            WriteOwner = 524288u,
            Synchronize = 1048576u,
            AccessSystemSecurity = 16777216u,
            MaximumAllowed = 33554432u,
            GenericAll = 268435456u,
            GenericExecute = 536870912u,
            GenericWrite = 1073741824u,
            GenericRead = 2147483648u,
        }
    }
}
