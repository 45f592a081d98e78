/*
 * Builds the printer, patch and endpoint-protection sections of a Word assessment report from an
 * AssessmentData source, using the Independentsoft Word object model. Each section method walks
 * grouped data (by domain, or by where the patch data came from), writes a Heading 2 title with
 * spacer paragraphs, then calls a table method that builds header rows and one or more body rows
 * per item, colours them and appends the table to the document body. Row counts go through
 * ComplianceHelper.GetMaxRows with the data's onlySummary flag, and every table method except the
 * shared-printer one ends in summary mode with a paragraph counting the entries left out. A
 * firstTable flag passed between calls decides whether an extra empty paragraph precedes each
 * heading. The endpoint section calls BuildDetectByServiceList before its tables and clears
 * detectByServiceList afterwards, so that list on the shared data object lives only for the
 * duration of that section.
 */
using ComplianceMonitor.Core;
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using System.Data;
using System.Drawing;
using Color = System.Drawing.Color;
using Utility;
using MindFusion.Common;
using System.Linq;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Drawing;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using LumenWorks.Framework.IO.Csv;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Holds only static members, so the class keeps no state between calls; every table and
    /// paragraph goes straight into the WordDocument passed in, in the order the methods are
    /// called.
    /// </summary>
    public class NetworkFullDetail2
    {

        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring lookup here, with a string
        /// id and an English fallback. AddNAInfoString also uses it to rebuild the localized "N/A"
        /// text it searches for, so both sides must use the same category.
        /// </summary>
        public const string category = "Full Detail Report";

        #region Printer
        /// <summary>
        /// Writes up to three kinds of printer tables in a fixed order: one per domain for locally
        /// discovered printers, then one for the "Networked (from SNMP)" bucket, then one per
        /// domain for shared printers. It returns the tables it created so the caller can
        /// post-process them. When the printer dictionary is empty, only the "No printers were
        /// discovered." paragraph is written, and shared printers are not examined at all.
        /// </summary>
        public static List<Table> AddPrintersSection(WordDocument assessmentDoc, AssessmentData data, int headingFontSize, int tableFontSize)
        {
            List<Table> r = new List<Table>();

            try
            {
                // Both results are SortedDictionary instances keyed by domain name, so the foreach
                // loops below emit tables in key order rather than in discovery order.
                SortedDictionary<string, List<SqlPrinter>> allPrinters = data.GetPrinters(true);
                SortedDictionary<string, List<SqlShare>> allSharedPrinters = data.GetSharedPrinters(true);

                // Early exit: the returned list is empty, which the caller sees the same way as a
                // section that failed inside the try block.
                if (allPrinters.Count < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                            IL8N.IL8NHelper._getstring(category, "S363", "No printers were discovered."),
                            HorizontalAlignmentType.Left, false, true);
                    return r;
                }

                // Starts true and is cleared after the first table of any kind. The helpers add
                // one extra leading empty paragraph when it is false, so only the first printer
                // table is not preceded by the additional spacer.
                bool firstTable = true;

                //
                // Printers first
                //

                foreach (KeyValuePair<string, List<SqlPrinter>> pair in allPrinters)
                {
                    string domainName = pair.Key;
                    List<SqlPrinter> printerList = pair.Value;

                    if (printerList.Count > 0)
                    {
                        // The SNMP bucket shares the dictionary with the real domains but has a
                        // different column layout (hostname, description, alerts), so it is
                        // skipped here and rendered separately below, after all the domain tables.
                        if (domainName == "Networked (from SNMP)")
                            continue; // skip this
                        Table t = AddPrintersTable(assessmentDoc, data, domainName, printerList, firstTable, (int)headingFontSize, (int)tableFontSize);
                        if (t != null)
                            r.Add(t);
                        firstTable = false;
                    }
                }

                //
                // Check for networked printers
                //

                if (allPrinters.ContainsKey("Networked (from SNMP)"))
                {
                    // The heading is the localized form of the bucket name, while the dictionary
                    // lookup still uses the literal English key, so translating S364 does not
                    // break the lookup.
                    Table n = AddNetworkedPrintersTable(assessmentDoc, data,
                        IL8N.IL8NHelper._getstring(category, "S364", "Networked (from SNMP)"), allPrinters["Networked (from SNMP)"], firstTable, (int)headingFontSize, (int)tableFontSize);
                    // An empty paragraph is added after this table only. The domain and shared
                    // tables get their spacing from the leading paragraphs inside their own
                    // builders instead.
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    if (n != null)
                        r.Add(n);
                    firstTable = false;
                }

                //
                // Shared printers last
                //

                foreach (KeyValuePair<string, List<SqlShare>> pair in allSharedPrinters)
                {
                    // Shared printers are SqlShare records rather than SqlPrinter records, so they
                    // go to a builder that lays out share permissions per user or group instead of
                    // printer properties.
                    string domain = pair.Key;
                    List<SqlShare> list = pair.Value;
                    if (list.Count > 0)
                    {
                        // Empty per-domain lists are skipped by the enclosing check, so a domain
                        // key with no shares produces no heading at all.
                        Table t = AddSharedPrinterTable(assessmentDoc, domain, list, firstTable, (int)headingFontSize, (int)tableFontSize);
                        if (t != null)
                            r.Add(t);
                        firstTable = false;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the section early. The tables already added to the document
                // stay there and are still returned in r, and the error goes only to the console.
                Console.WriteLine(e.ToString());
            }
            return r;
        }

        /// <summary>
        /// Builds the five-column table for SNMP-discovered printers: IP, name, hostname,
        /// description and alerts. Any printer with at least one alert has its entire row written
        /// in red. The headingFontSize and tableFontSize parameters are accepted for signature
        /// compatibility with the other builders.
        /// </summary>
        public static Table AddNetworkedPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            var comparer = new SqlPrinterComparerByIp();
            // Sorts the caller's list in place by IP, so the dictionary entry passed in by
            // AddPrintersSection is reordered as a side effect.
            printerList.Sort(comparer);

            // Together with the unconditional empty paragraph that follows, a non-first table gets
            // two blank paragraphs before its heading, and the first table gets one.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Creates the table with the shared report-modernization table type, the same table
            // type every table in this class uses.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Five equal shares of 100, one per header cell, passed along with the header
            // paragraphs so the header row sets the column layout.
            int[] columnWidthArray = new int[] { 20, 20, 20, 20, 20 };
            Paragraph[] headerTexts = new Paragraph[5];
            headerTexts[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S197", "Hostname"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S100", "Description"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S366", "Alerts"), HorizontalAlignmentType.Left, true, false, false);

            // create header row
            ReportModernUtil.CreateHeaderRowReportModernization(headerTexts, columnWidthArray, "", t);

            int rowsAdded = 0;
            // GetMaxRows decides how many printers are rendered from the summary flag and the list
            // size. The loop indexes printerList directly, so the returned value must not exceed
            // printerList.Count.
            int storedRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < storedRows; i++)
            {
                SqlPrinter sp = printerList[i];

                string alertString = "";
                // Joins alerts with newline characters. For example, alerts ["Low toner", "Paper
                // jam"] become "Low toner\nPaper jam" in one run, while a null or empty alert list
                // leaves alertString as "".
                if (sp.alerts != null && sp.alerts.Count > 0)
                {
                    alertString = sp.alerts[0];
                    for (int j = 1; j < sp.alerts.Count; j++)
                        alertString = alertString + "\n" + sp.alerts[j];
                }

                string ip = "";
                if (!string.IsNullOrEmpty(sp.ip))
                    ip = sp.ip;

                int fontSize = string.IsNullOrEmpty(alertString) ? (int)tableFontSize : (int)tableFontSize;
                // The colour choice depends only on whether any alert text exists; the Run-based
                // red branch below applies this decision to all five cells.
                string color = string.IsNullOrEmpty(alertString) ? "tabletext" : "red";

                // add printer row
                Row row = new Row();
                Cell c1 = new Cell();
                Cell c2 = new Cell();
                Cell c3 = new Cell();
                Cell c4 = new Cell();
                Cell c5 = new Cell();
                row.Add(c1);
                row.Add(c2);
                row.Add(c3);
                row.Add(c4);
                row.Add(c5);

                // The row is attached to the table while its cells are still empty. Because the
                // same Cell objects are filled afterwards, the content still ends up in the
                // table's row.
                ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                Paragraph r1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                Paragraph r2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                Paragraph r3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                Paragraph r4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                Paragraph r5 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                // Alert rows are built from explicitly coloured runs placed inside plain
                // paragraphs, so each value, and not just the alerts column, is coloured red.
                if (!string.IsNullOrEmpty(alertString))
                {
                    Run run1 = OfficeWordAPIUtil.CreateRunColor(ip, false, false, false, "red");
                    r1.Add(run1);
                    c1.Add(r1);

                    Run run2 = OfficeWordAPIUtil.CreateRunColor(sp.name, false, false, false, "red");
                    r2.Add(run2);
                    c2.Add(r2);

                    Run run3 = OfficeWordAPIUtil.CreateRunColor(sp.hostname, false, false, false, "red");
                    r3.Add(run3);
                    c3.Add(r3);

                    Run run4 = OfficeWordAPIUtil.CreateRunColor(sp.description, false, false, false, "red");
                    r4.Add(run4);
                    c4.Add(r4);

                    Run run5 = OfficeWordAPIUtil.CreateRunColor(alertString, false, false, false, "red");
                    r5.Add(run5);
                    c5.Add(r5);
                }
                else
                {
                    // Rows without alerts replace the placeholder paragraphs created above with
                    // new "tabletext" paragraphs, so those earlier empty paragraphs are discarded
                    // without being used.
                    r1 = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    c1.Add(r1);

                    r2 = OfficeWordAPIUtil.CreateParagraph(sp.name, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    c2.Add(r2);

                    r3 = OfficeWordAPIUtil.CreateParagraph(sp.hostname, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    c3.Add(r3);

                    r4 = OfficeWordAPIUtil.CreateParagraph(sp.description, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    c4.Add(r4);

                    r5 = OfficeWordAPIUtil.CreateParagraph(alertString, HorizontalAlignmentType.Left, false, false, false, "tabletext");
                    c5.Add(r5);
                }

                rowsAdded++;
            }

            // TableTextSize is applied after all rows exist, so it also covers the body cells, and
            // only then is the table attached to the document.
            OfficeWordAPIUtil.TableTextSize(t);
            assessmentDoc.Body.Add(t);

            // In summary mode the note reports printers beyond the cap. For example, with 25
            // printers and a cap of 10 from GetMaxRows, it reads "15 additional Printer" followed
            // by HasS's suffix for 15 and "with Full Report.".
            if (data.onlySummary)
            {
                int additionalCount = printerList.Count - storedRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    additionalCount.ToString() + " " +
                    IL8N.IL8NHelper._getstring(category, "S367", "additional Printer") + ComplianceHelper.HasS(additionalCount, Survey.Model.Survey.InFormModule.NA) + " " + IL8N.IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true);
            }

            return t;
        }

        /// <summary>
        /// Convenience overload that supplies NetworkLargeFullDetail._colorHeaderRowColor as the
        /// header colour and otherwise forwards every argument unchanged.
        /// </summary>
        public static Table AddPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            return AddPrintersTable(assessmentDoc, data, domainName, printerList, firstTable, (int)headingFontSize, (int)tableFontSize, NetworkLargeFullDetail._colorHeaderRowColor);
        }
        /// <summary>
        /// Builds the five-column table for one domain's printers: IP, name, accessed-from,
        /// location and comment. Each printer becomes a single uncoloured row created through
        /// CreateRowReportModernization.
        /// </summary>
        public static Table AddPrintersTable(WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlPrinter> printerList, bool firstTable, int headingFontSize, int tableFontSize, Color headerRowColor)
        {
            var comparer = new SqlPrinterComparerByAccessedFrom();
            // Sorts the caller's list in place by the accessed-from value, so printers reached
            // from the same machine end up next to each other.
            printerList.Sort(comparer);

            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] columnWidthArray = new int[] { 20, 20, 20, 20, 20 };
            Paragraph[] headerTexts = new Paragraph[5];
            headerTexts[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S365", "Printer Name"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S368", "Accessed From"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S369", "Location"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S370", "Comment"), HorizontalAlignmentType.Left, true, false, false);

            // create header row
            ReportModernUtil.CreateHeaderRowReportModernization(headerTexts, columnWidthArray, "", t);

            int rowsAdded = 0;
            // Same capping rule as the networked table. Only the first storedRows printers of the
            // sorted list are rendered, so in summary mode the omitted ones are those that sort
            // last.
            int storedRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < storedRows; i++)
            {
                SqlPrinter sp = printerList[i];

                // add printer row
                Paragraph[] paragraphs = new Paragraph[5];
                // Values are passed through as stored. Unlike the networked table there is no
                // empty-string substitution for the IP here, so any null handling is left to
                // CreateParagraph.
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(sp.ip, HorizontalAlignmentType.Left, false, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(sp.name, HorizontalAlignmentType.Left, false, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(sp.accessedFrom, HorizontalAlignmentType.Left, false, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(sp.location, HorizontalAlignmentType.Left, false, false, false);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(sp.comment, HorizontalAlignmentType.Left, false, false, false);
                
                // CreateRowReportModernization builds the row from the paragraphs and column
                // widths and attaches it to t, so no Row or Cell objects are handled in this
                // method.
                ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidthArray, t, "", 1);

                rowsAdded++;
            }

            OfficeWordAPIUtil.TableTextSize(t);
            assessmentDoc.Body.Add(t);

            if (data.onlySummary)
            {
                int additionalCount = printerList.Count - storedRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    additionalCount.ToString() + " " +
                    IL8N.IL8NHelper._getstring(category, "S367", "additional Printer") + ComplianceHelper.HasS(additionalCount, Survey.Model.Survey.InFormModule.NA) + " " + IL8N.IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true);
                // Unlike the networked table, a further empty paragraph follows the summary note,
                // which separates it from the next domain's heading.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }

            return t;
        }

        /// <summary>
        /// Convenience overload that supplies NetworkLargeFullDetail._colorHeaderRowColor and
        /// forwards the remaining arguments unchanged.
        /// </summary>
        public static Table AddSharedPrinterTable(WordDocument assessmentDoc, string domain, List<SqlShare> list, bool firstTable, int headingFontSize, int fontSize)
        {
            return AddSharedPrinterTable(assessmentDoc, domain, list, firstTable, (int)headingFontSize, (int)fontSize, NetworkLargeFullDetail._colorHeaderRowColor);
        }
        /// <summary>
        /// Builds the shared-printer permission table: share name, user or group, and three
        /// permission columns (Full Control, Change, Read) under a spanning heading. A share with
        /// trustees gets one row per trustee, with the share name cell merged vertically across
        /// them. A share without trustees gets a single row with blank permission cells.
        /// </summary>
        public static Table AddSharedPrinterTable(WordDocument assessmentDoc, string domain, List<SqlShare> list, bool firstTable, int headingFontSize, int fontSize, Color headingRowColor)
        {
            var comparer = new SqlShareComparer();
            // Sorts the caller's list in place with SqlShareComparer before any rows are emitted.
            list.Sort(comparer);

            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Unlike the other printer builders, there is no unconditional empty paragraph before
            // the heading, so a non-first table gets one spacer and the first table gets none.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domain, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // The first header row has three cells whose spans add up to five grid columns (1 + 1
            // + 3), matching the five cells of the second header row and of every body row.
            Row row1 = new Row();
            Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S371", "Shared Printer"), HorizontalAlignmentType.Left, true, false, false, 38, "center");
            Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S372", "User/Group"), HorizontalAlignmentType.Left, true, false, false, 35, "center");
            Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S373", "Share Permissions"), HorizontalAlignmentType.Center, true, false, false, 27, "bottom");
            // The "Share Permissions" heading spans the three permission columns, whose individual
            // labels sit in the second header row directly beneath it.
            c3.GridSpan = 3;

            c1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            c2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            c3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            row1.Add(c1);
            row1.Add(c2);
            row1.Add(c3);

            // The first two cells of the second header row are blank placeholders that continue
            // the vertical merge started above, so "Shared Printer" and "User/Group" appear as
            // single cells two rows tall.
            Row row2 = new Row();
            Cell c4 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30);
            Cell c5 = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Left, false, false, false, 30);
            Cell c6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S374", "Full Control"), HorizontalAlignmentType.Center, false, false, false, 9);
            Cell c7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S375", "Change"), HorizontalAlignmentType.Center, false, false, false, 9);
            Cell c8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S376", "Read"), HorizontalAlignmentType.Center, false, false, false, 9);

            c4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            c5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            c6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            c7.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            c8.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            row2.Add(c4);
            row2.Add(c5);
            row2.Add(c6);
            row2.Add(c7);
            row2.Add(c8);

            // Both header rows are added before any body rows, which keeps them at indexes 0 and 1
            // so the later SetRowColor call starting at 1 can reach the body.
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Marks both rows as heading rows so Word repeats the two-row header at the top of
            // each page the table runs onto.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row2);

            // One-based count of shares rather than trustee rows. Shading below uses its parity,
            // so every trustee row of the 2nd, 4th, 6th... share is shaded, giving a band per
            // share instead of per row.
            int entries = 0;
            foreach (SqlShare share in list)
            {
                entries = entries + 1;

                // A share without trustees still gets one row so it appears in the report. That
                // row is added with AddRowToTable_NoColor and never receives the even-share
                // shading applied in the trustee branch.
                if (share.trusteeList.Count == 0)
                {
                    Row r = new Row();
                    Cell[] cells = new Cell[5];
                    for (int i = 0; i < cells.Length; i++)
                        cells[i] = new Cell();

                    cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Left, false, false, false));
                    if (share.path != "")
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")", HorizontalAlignmentType.Left, false, false, false));
                    }
                    cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                    cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                    for (int i = 0; i < cells.Length; i++)
                    {
                        r.Add(cells[i]);
                    }
                    OfficeWordAPIUtil.AddRowToTable_NoColor(t, r, 1);
                }
                else
                {
                    // One row per trustee. Only the first row carries the share name and path;
                    // later rows continue the first cell's vertical merge, so the name cell spans
                    // the whole group.
                    for (int j = 0; j < share.trusteeList.Count; j++)
                    {
                        Trustee item = share.trusteeList[j];
                        Row r = new Row();
                        Cell[] cells = new Cell[5];
                        for (int i = 0; i < cells.Length; i++)
                            cells[i] = new Cell();

                        // As in the other builders, the empty row is attached before its cells
                        // exist. The cells are appended to r at the end of this iteration, so it
                        // is complete by the time the document is written.
                        ReportModernUtil.AddRowToTableReportModernization(t, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                        if (j == 0)
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                            if (share.path != "")
                            {
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.path + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }

                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        }
                        else
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                        }

                        // Removes the right border of the merged share-name cell so it reads as a
                        // label for the trustee rows beside it.
                        cells[0].RightBorder = new RightBorder(StandardBorderStyle.None);

                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(item.Name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                        // A missing or non-numeric AccessMask leaves mask at 0. Enum.Format then
                        // returns "0", because Mask has no zero-valued member, and none of the
                        // permission marks below are added.
                        uint mask;
                        uint.TryParse(item.AccessMask, out mask);

                        // For a [Flags] enum, format "g" lists the names of the set bits joined by
                        // ", ". For example, a mask of 3 gives "FileReadData, FileWriteData". If
                        // the value contains bits that no member covers, the whole number is
                        // returned as a decimal string instead of names.
                        string flagString = Enum.Format(typeof(Mask), (Mask)mask, "g");

                        // Stripping spaces before splitting on commas turns "FileReadData,
                        // FileWriteData" into the exact tokens ["FileReadData", "FileWriteData"],
                        // so the Contains checks below match whole flag names.
                        var flags = flagString.Replace(" ", string.Empty).Split(',').ToList();

                        // Full Control is detected by counting exactly 14 flag names, not by
                        // testing specific bits. For example, 2032127 (0x1F01FF) sets all nine
                        // File* bits plus Delete, ReadControl, WriteDac, WriteOwner and
                        // Synchronize, which gives 14 names. Any other combination of 14 named
                        // flags would also pass, while a mask that also includes a Generic* bit
                        // gives 15 names and fails.
                        if (flags.Count == 14)
                        {
                            // AceType is stored as a string, so it is compared with "0", the text
                            // of AccessAllowed. Any other value, including an empty one, produces
                            // an X mark instead of a check mark.
                            if (item.AceType == ((uint)AceType.AccessAllowed).ToString())
                                cells[2].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[2].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        }

                        // The Change column follows the FileWriteData bit alone. Whether the entry
                        // allows or denies it decides between a check mark and an X mark, and a
                        // clear bit leaves the cell empty.
                        if (flags.Contains("FileWriteData"))
                        {
                            if (item.AceType == ((uint)AceType.AccessAllowed).ToString())
                                cells[3].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[3].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        }

                        // The Read column follows the FileReadData bit alone, using the same
                        // allow/deny rule as the other two columns.
                        if (flags.Contains("FileReadData"))
                        {
                            if (item.AceType == ((uint)AceType.AccessAllowed).ToString())
                                cells[4].Add(OfficeWordAPIUtil.Check_Mark());
                            else
                                cells[4].Add(OfficeWordAPIUtil.X_Mark());
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
                        }

                        cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                        cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

                        for (int i = 0; i < cells.Length; i++)
                        {
                            r.Add(cells[i]);
                            // Shading is applied cell by cell as the row is assembled.
                            // Odd-numbered shares keep the colours assigned later by SetRowColor.
                            if (entries % 2 == 0)
                                OfficeWordAPIUtil.SetCellShade(cells[i]);
                        }
                    }
                }
            }

            // Colours the rows from index 1 onward with the table background and text colour
            // names. Index 1 is the second header row, so only the first header row is left out.
            OfficeWordAPIUtil.SetRowColor(t, 1, "tablebackground", "tablecolor");
            // Resizes the check and X marks in the table to 28 so they stand out against the
            // smaller text around them.
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(t, 28);
            assessmentDoc.Body.Add(t);

            return t;
        }
        #endregion Printer

        #region Patch

        /// <summary>
        /// Writes up to three patch tables in a fixed order: MBSA update output, the patch summary
        /// derived from Windows Updates, and Linux package patches. A heading is written only for a
        /// source that yields entries, and all three share AddPatchRangesTable.
        /// </summary>
        public static void AddPatchRangesSection(WordDocument assessmentDoc, AssessmentData data, bool isHipaa)
        {
            // Need this to determine where to put a new line
            bool first = false;

            // A non-empty MBSA result sets first, which adds one extra spacer before the Windows
            // Updates heading so the two tables are not crowded together.
            List<Msba> mbsaList = data.GetMbsaUpdatesOutput();
            if (mbsaList.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S52", "MBSA"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                AddPatchRangesTable(assessmentDoc, data, mbsaList, isHipaa);
                first = true;
            }

            // The variable is reused for the Windows Updates summary, which has the same Msba
            // shape, so the same table builder renders both sources.
            mbsaList = data.GetMbsaPatchSummaryFromWindowsUpdates();
            if (mbsaList.Count > 0)
            {
                if (first)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S455", "Windows Updates"), "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                AddPatchRangesTable(assessmentDoc, data, mbsaList, isHipaa);
            }

            // --- Linux Patches ---
            if (data.HasLinuxDataTables())
            {
                // Use -1 for maxRowsToGet to get ALL patch records for the Full Detail report
                List<linux.LinuxCompPkgPatchData> lPatches = data.GetLinuxPatches(-1);
                // Linux patch records are converted to Msba entries so the same IP / computer /
                // issue / result / assessment layout applies to them. An empty conversion result
                // produces neither a heading nor a table.
                List<Msba> linuxMbsaList = linux.LinuxCompPkgPatchDataAdapter.ToMsbaCollection(lPatches);

                if (linuxMbsaList.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S599", "Linux Updates"), "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    AddPatchRangesTable(assessmentDoc, data, linuxMbsaList, isHipaa);
                }
            }
            // ---------------------
        }

        /// <summary>
        /// Builds a five-column patch table with one row per issue. The IP and computer cells are
        /// merged vertically across each computer's issues. Text colour and weight reflect whether
        /// an issue failed and whether the computer has any critical failure, and isHipaa
        /// suppresses the red colouring throughout.
        /// </summary>
        public static void AddPatchRangesTable(WordDocument assessmentDoc, AssessmentData data, List<Msba> list, bool isHipaa)
        {
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Five column shares adding up to 100, with the IP column the narrowest.
            int[] columnWidthArray = new int[] { 10, 15, 25, 25, 25 };
            Paragraph[] headerTexts = new Paragraph[5];
            headerTexts[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S387", "Issue"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S331", "Result"), HorizontalAlignmentType.Left, true, false, false);
            headerTexts[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S386", "Assessment"), HorizontalAlignmentType.Left, true, false, false);

            // create header row
            ReportModernUtil.CreateHeaderRowReportModernization(headerTexts, columnWidthArray, "", t);

            // Count all the rows in the patch table
            int counter = 0;
            // Counts issues across all computers, including those with a null Score that the loop
            // below skips, so the cap is computed from the raw issue total.
            foreach (Msba msba in list)
                counter += msba.IssueList.Count;

            // GetMaxRows turns the summary flag and the issue total into maxRowsToStore. The loop
            // below counts rows against it.
            int maxRowsToStore = ComplianceHelper.GetMaxRows(data.onlySummary, counter);
            int rowsAdded = 0;

            int computerLoops = 0;
            bool addedAtLeastOneRow = false;
            foreach (Msba msba in list)
            {
                // A computer with no issues contributes no rows at all, not even a name row.
                if (msba.IssueList.Count < 1)
                    continue;

                // Computed once per computer so that every issue row for that machine can take its
                // IP/name style from the worst result: 2 for a critical failure, 1 for a
                // non-critical failure only, 0 otherwise.
                int overallCritical = GetOverallCritical(msba.IssueList);

                for (int i = 0; i < msba.IssueList.Count; i++)
                {
                    MbsaIssue issue = msba.IssueList[i];
                    // Issues without a Score are skipped entirely, so they neither produce a row
                    // nor count toward rowsAdded.
                    if (issue.Score == null)
                        continue; // not enough info to use this row

                    // add patch row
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

                    // The empty row is attached first and its five cells are filled afterwards;
                    // because the same Cell objects are used, the added paragraphs appear in the
                    // table.
                    ReportModernUtil.AddRowToTableReportModernization(t, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    bool merged = true;
                    // Only the computer's first issue carries the IP and name; later issues put
                    // empty paragraphs in those cells and continue the vertical merge, so one
                    // merged cell spans the whole group.
                    if (i == 0)
                    {
                        // Non-critical failures only (1) give plain red text, and a critical
                        // failure (2) gives bold red. Under HIPAA both cases drop to plain or bold
                        // "tabletext".
                        if (overallCritical == 1)
                        {
                            if (isHipaa)
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            }
                            else
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Left, false, false, false, "red"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, false, false, false, "red"));
                            }
                        }
                        else if (overallCritical == 2)
                        {
                            if (isHipaa)
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Left, true, false, false, "tabletext"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, true, false, false, "tabletext"));
                            }
                            else
                            {
                                cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Left, true, false, false, "red"));
                                cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, true, false, false, "red"));
                            }
                        }
                        else
                        {
                            // Computers without any failure get bold "tabletext" identifiers, so
                            // the name stands out from its issue rows without a warning colour.
                            cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer.ToUpper(), HorizontalAlignmentType.Left, true, false, false, "tabletext"));
                            cell1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, true, false, false, "tabletext"));
                        }
                    }
                    else
                    {
                        merged = false;
                        cell2.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                        cell1.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    }

                    // Restart on the first row and Continue on later rows is what joins the IP and
                    // name cells of a computer into one tall cell.
                    cell2.VerticallyMergedCell = new VerticallyMergedCell(merged == true ? MergeCellType.Restart : MergeCellType.Continue);
                    cell1.VerticallyMergedCell = new VerticallyMergedCell(merged == true ? MergeCellType.Restart : MergeCellType.Continue);

                    // This test is case-sensitive, unlike GetOverallCritical, which lowercases the
                    // score. A failed issue is bold unless its score also contains "non-critical";
                    // for example, "Failed (critical)" is bold red and "Failed (non-critical)" is
                    // plain red.
                    if (issue.Score.IndexOf("Failed") >= 0)
                    {
                        bool bold = false;
                        if (issue.Score.IndexOf("non-critical") < 0)
                            bold = true;

                        if (isHipaa)
                        {
                            // HIPAA output forces bold off and uses "tabletext", so a failed row
                            // looks like any other row apart from its text.
                            bold = false;
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, bold, false, false, "tabletext"));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, bold, false, false, "tabletext"));
                            cell5.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, bold, false, false, "tabletext"));
                        }
                        else
                        {
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, bold, false, false, "red"));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, bold, false, false, "red"));
                            cell5.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, bold, false, false, "red"));
                        }
                    }
                    else
                    {
                        // Issues whose score does not contain "Failed" are always plain
                        // "tabletext", whatever the computer's overall rating.
                        cell3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cell4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cell5.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    }

                    rowsAdded++;
                    if (rowsAdded > maxRowsToStore)
                        continue;
                }

                computerLoops++;
            }

            // Remove all formatting from the table
			if (OfficeWordAPIUtil.ReportModernizationEnabled == false)
			{
				// Legacy styling is applied only when report modernization is off; modern tables
				// keep the style set when they were created.
				OfficeWordAPIUtil.ApplyTableStyle(t, 1, true);
			}

			OfficeWordAPIUtil.TableTextSize(t);
            assessmentDoc.Body.Add(t);

            // In summary mode this note reports list.Count - maxRowsToStore. Note that list.Count
            // is the number of computers, while the cap is based on the issue total.
            if (data.onlySummary)
            {
                int additionalCount = list.Count - maxRowsToStore;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    additionalCount.ToString() + " " + IL8NHelper._getstring(category, "S389", "additional Patch row") + ComplianceHelper.HasS(additionalCount, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, false, true);
            }
        }

        /// <summary>
        /// Rates a computer's issues case-insensitively. It returns 2 as soon as any score contains
        /// "failed" without "non-critical", returns 1 if failures exist but all are non-critical,
        /// and returns 0 otherwise. For example, scores ["Passed", "Failed (non-critical)"] give 1,
        /// and adding "FAILED" gives 2. Null scores are ignored.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            int r = 0;

            foreach (MbsaIssue issue in list)
            {
                if (issue.Score == null)
                    continue;

                if (issue.Score.ToLower().IndexOf("failed") >= 0)
                {
                    // The early return makes a critical failure win regardless of position, while
                    // r = 1 can only be overwritten by that return, so order does not matter.
                    if (issue.Score.ToLower().IndexOf("non-critical") >= 0)
                        r = 1;
                    else
                        return 2;
                }
            }

            return r;
        }
        #endregion

        #region Endpoints

        /// <summary>
        /// used to add the security and backup table to the full detail report
        /// </summary>
        /// <param name="assessmentDoc"></param>
        /// <param name="data"></param>
        /// <param name="inactiveComputerIdentificationWorksheet"></param>
        /// <param name="isHipaa"></param>
        /// <param name="savedServices"></param>
        /// <returns></returns>
        public static List<Table> AddSecurityAndBackupSection(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey inactiveComputerIdentificationWorksheet, bool isHipaa, string[] savedServices)
        {
            // Collects computer ids marked "Verified Inactive" in the worksheet, then writes one
            // endpoint table per domain followed by one for computers without a domain. Each
            // domain's computers are first filtered by Include(runDate) and by that decommissioned
            // list. Every table created is returned and passed to AddNAInfoString.
            List<Table> r = new List<Table>();

            List<int> decommissionedComputerIds = new List<int>();
            // Without a worksheet no computer is treated as decommissioned, and only the Include
            // check filters computers.
            if (inactiveComputerIdentificationWorksheet != null)
            {
                // The worksheet can be laid out as table-style topics with per-row responses or as
                // plain topics with id "ICI_1000". Each layout stores the computer id in the first
                // tag of the answered item.
                bool isTabularSurvey = SurveyHelper.IsSurveyTabular(inactiveComputerIdentificationWorksheet);

                if (isTabularSurvey)
                {
                    foreach (Topic topic in SurveyHelper.GetTopicsWithStyle(inactiveComputerIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                    {
                        foreach (RowResponse rr in SurveyHelper.GetRowsWithResponse(topic, 5))
                        {
                            // Only an exact, case-sensitive "Verified Inactive" response counts;
                            // any other answer leaves the computer in the report.
                            if (!string.IsNullOrEmpty(rr.Response) && rr.Response == "Verified Inactive")
                            {
                                if (rr.Row.Tags.Count > 0)
                                {
                                    try
                                    {
                                        // A first tag that cannot be converted to an int is
                                        // silently ignored, and an id already collected is not
                                        // added twice.
                                        int computerId = Convert.ToInt32(rr.Row.Tags[0]);
                                        if (!decommissionedComputerIds.Contains(computerId))
                                        {
                                            decommissionedComputerIds.Add(computerId);
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The non-tabular form reads each "ICI_1000" topic's own Response and Tags,
                    // using the same "Verified Inactive" and first-tag rules as the tabular
                    // branch.
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000"))
                    {
                        if (!string.IsNullOrEmpty(topic.Response) && topic.Response == "Verified Inactive")
                        {
                            if (topic.Tags.Count > 0)
                            {
                                try
                                {
                                    int computerId = Convert.ToInt32(topic.Tags[0]);
                                    if (!decommissionedComputerIds.Contains(computerId))
                                    {
                                        decommissionedComputerIds.Add(computerId);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }

            // Must run before the tables are built, since the tables read endpoint software with
            // the same savedServices. The list it builds on data is cleared at the end of this
            // method.
            data.BuildDetectByServiceList(savedServices);

            // Get the domain names and computers for each of those domains
            bool firstTable = true;
            // Domains are processed in the order of data.domains. firstTable is cleared only after
            // a domain actually produces a table, so skipped domains do not change the spacing.
            foreach (SqlDomain domain in data.domains)
            {
                // The dictionary maps each display key to a computer id; its sorted keys set the
                // order of computers in the table.
                SortedDictionary<string, int> list = data.GetSortedComputersForDomainSectionBeforeNoDomainSection(domain.id);

                // Keys are collected and removed after enumeration, because removing entries from
                // a SortedDictionary while iterating over it would throw.
                List<string> remove = new List<string>();
                foreach (string key in list.Keys)
                {
                    int id = list[key];
                    Computer c = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    // Computers for which Include returns false for the assessment run date are
                    // dropped before the table is sized. This check loads only the base part of
                    // each computer's details.
                    if (!c.Include(data.runDate))
                    {
                        remove.Add(key);
                    }
                }

                // Every entry whose id appears in the decommissioned list is also queued for
                // removal. A key queued twice is harmless, because Remove on a missing key simply
                // returns false.
                foreach (int id in decommissionedComputerIds)
                {
                    foreach (KeyValuePair<string,int> pair in list)
                    {
                        if(pair.Value == id)
                        {
                            remove.Add(pair.Key);
                        }
                    }
                }

                foreach (string key in remove)
                {
                    list.Remove(key);
                }

                // A domain left with no computers after filtering produces no heading and no
                // table.
                if (list.Count > 0)
                {
                    Table t = AddSecurityAndBackupTable(assessmentDoc, data, domain.name.ToUpper(), list, firstTable, decommissionedComputerIds, isHipaa, savedServices);
                    if (t != null)
                    {
                        r.Add(t);
                        // Each table is checked separately, so the "N/A" legend is added after
                        // each table that contains an N/A value.
                        AddNAInfoString(assessmentDoc, t);
                    }
                    firstTable = false;
                }
            }

            // The no-domain part has its own try block: a failure there is logged and the domain
            // tables already written stay in the document and in the returned list.
            try
            {
                // Do the other computers finally, hencefore known as "No Domain"
                SortedDictionary<string, int> list = data.GetSortedNoDomainComputers();

                List<string> remove = new List<string>();
                foreach (string key in list.Keys)
                {
                    int id = list[key];
                    Computer c = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!c.Include(data.runDate))
                    {
                        remove.Add(key);
                    }
                }

                foreach (int id in decommissionedComputerIds)
                {
                    foreach (KeyValuePair<string, int> pair in list)
                    {
                        if (pair.Value == id)
                        {
                            remove.Add(pair.Key);
                        }
                    }
                }

                foreach (string key in remove)
                {
                    list.Remove(key);
                }

                if (list.Count > 0)
                {
                    // firstTable is passed as is but not updated afterwards, because no further
                    // tables follow this one.
                    Table t = AddSecurityAndBackupTable(assessmentDoc, data, IL8NHelper._getstring(category, "S342", "No Domain"), list, firstTable, decommissionedComputerIds, isHipaa, savedServices);
                    if (t != null)
                    {
                        r.Add(t);
                        AddNAInfoString(assessmentDoc, t);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex);
            }

            // Clears the detection list built at the start, so a later section starts without
            // leftover entries. This is skipped if an exception escapes the domain loop above,
            // which is outside the try block.
            data.detectByServiceList.Clear();
            return r;
        }

        /// <summary>
        /// used to add the notice that some entries have no information available
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="thetable"></param>
        public static void AddNAInfoString(WordDocument doc, Table thetable)
        {
            // Looks for the localized "N/A" text in the fourth cell (index 3) of rows with more
            // than 3 cells, or the seventh cell (index 6) of rows with more than 6 cells. In the
            // endpoint table these are the anti-virus and anti-spyware "Current" columns, which
            // AddSecurityAndBackupTable fills with "N/A" for products not reported by Security
            // Center. Once found, the legend "N/A - No information available." follows the table.
            bool add_n_a_string = false;
            string report_name_by_cat = category;
            // The five-cell first header row passes the index-3 test, but its fourth cell holds
            // "Firewall", so it never matches; body rows have eleven cells and pass both tests.
            foreach (Row row in thetable.Content)
            {
                if (!add_n_a_string)
                {
                    if (row.Content.Count > 3)
                    {
                        // Reads only the first run of the first paragraph in the cell, so the text
                        // has to sit in that position to be found.
                        Cell cell = (Cell)row.Content[3];
                        Paragraph para = (Paragraph)cell.Content[0];
                        Run run = (Run)para.Content[0];

                        foreach (Independentsoft.Office.IContentElement ce in run.GetContentElements())
                        {
                            string ceType = ce.GetType().ToString();

                            if (ce is Independentsoft.Office.Word.Text)
                            {
                                var textContentElement = (Independentsoft.Office.Word.Text)ce;
                                string text = textContentElement.Value;
                                // An exact comparison with the same lookup (category, "S492") that
                                // produced the cell text, so both sides stay in step in every
                                // language.
                                if (text.Equals(IL8NHelper._getstring(report_name_by_cat, "S492", "N/A")))
                                {
                                    add_n_a_string = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                if (!add_n_a_string)
                {
                    if (row.Content.Count > 6)
                    {
                        // The anti-spyware column is checked only while no match has been found
                        // yet, so scanning stops doing work after the first hit.
                        Cell cell = (Cell)row.Content[6];
                        Paragraph para = (Paragraph)cell.Content[0];
                        Run run = (Run)para.Content[0];

                        foreach (Independentsoft.Office.IContentElement ce in run.GetContentElements())
                        {
                            string ceType = ce.GetType().ToString();

                            if (ce is Independentsoft.Office.Word.Text)
                            {
                                var textContentElement = (Independentsoft.Office.Word.Text)ce;
                                string text = textContentElement.Value;
                                if (text.Equals(IL8NHelper._getstring(report_name_by_cat, "S492", "N/A")))
                                {
                                    add_n_a_string = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // add in the N/A string
            if (add_n_a_string)
            {
                // A blank paragraph separates the legend from the table just added.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S493", "N/A - No information available."), HorizontalAlignmentType.Left, false, false);
            }
        }

        /// <summary>
        /// Access-right bit values used to turn a trustee's numeric AccessMask into flag names with
        /// Enum.Format. The members cover bits 1 to 256, 65536 to 1048576, and five higher bits
        /// from 16777216 to 2147483648.
        /// </summary>
        [FlagsAttribute]
        enum Mask : uint
        {
            /// <summary>
            /// The nine low bits hold file-specific rights. FileWriteData and FileReadData are the
            /// two that the Change and Read columns test by name.
            /// </summary>
            FileReadData = 1u,
            FileWriteData = 2u,
            FileAppendData = 4u,
            FileReadEA = 8u,
            FileWriteEA = 16u,
            FileExecute = 32u,
            FileDeleteChild = 64u,
            FileReadAttributes = 128u,
            FileWriteAttributes = 256u,

            /// <summary>
            /// The higher rights; together with the nine file bits there are twenty named flags.
            /// The Full Control test counts 14 of them.
            /// </summary>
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
            GenericRead = 2147483648u
        }

        /// <summary>
        /// Entry kinds stored as numbers. Only AccessAllowed's value, compared as the string "0",
        /// is used to choose between a check mark and an X mark.
        /// </summary>
        [FlagsAttribute]
        enum AceType
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2,
        }

        /// <summary>
        /// Flag values for access-entry inheritance, each a separate bit from 1 to 16.
        /// </summary>
        [FlagsAttribute]
        enum AceFlags
        {
            ObjectInheritAce = 1,
            ContainerInheritAce = 2,
            NoPropagateInheritAce = 4,
            InheritOnlyAce = 8,
            InheritedAce = 16
        }

        /// <summary>
        /// Builds the endpoint table for one group of computers: a name column followed by
        /// anti-virus (name, on, current), anti-spyware (name, on, current), firewall (name, on)
        /// and backup (name, current) groups, 11 grid columns in all. A computer takes as many rows
        /// as its longest product list, with its name merged down the group. The rows of alternate
        /// computers get alternating row colours.
        /// </summary>
        public static Table AddSecurityAndBackupTable(WordDocument assessmentDoc, AssessmentData data, string domainName, SortedDictionary<string, int> list, bool firstTable, List<int> decommissionedComputerIds, bool isHipaa, string[] savedServices)
        {
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Created before the header rows, which are attached at index 0 in order, so the first
            // header row ends up above the second.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            Row headerRow1 = new Row();
            // Borders styled None in the white text colour, attached later to group headings and
            // to the last cell of some groups so no lines show there.
            BottomBorder whiteBottomBorder = new BottomBorder();
            whiteBottomBorder.Style = StandardBorderStyle.None;
            whiteBottomBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

            RightBorder whiteRightBorder = new RightBorder();
            whiteRightBorder.Style = StandardBorderStyle.None;
            whiteRightBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

            Cell nameHeading = OfficeWordAPIUtil.CreateCell(16,IL8NHelper._getstring(category, "S162", "Computer Name"), HorizontalAlignmentType.Left, true, false, false, 17, "center");
            nameHeading.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell antiVirusHeading = OfficeWordAPIUtil.CreateCell(16, IL8NHelper._getstring(category, "S390", "Anti-virus"), HorizontalAlignmentType.Center, true, false, false, 24, "center");
            antiVirusHeading.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            // The spans 3, 3, 2 and 2 plus the single name cell give 11 grid columns, matching the
            // 11 cells of the second header row and of each body row.
            antiVirusHeading.GridSpan = 3;

            Cell antiSpywareHeading = OfficeWordAPIUtil.CreateCell(16, IL8NHelper._getstring(category, "S391", "Anti-spyware"), HorizontalAlignmentType.Center, true, false, false, 24, "center");
            antiSpywareHeading.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            antiSpywareHeading.GridSpan = 3;

            Cell firewallHeading = OfficeWordAPIUtil.CreateCell(16, IL8NHelper._getstring(category, "S392", "Firewall"), HorizontalAlignmentType.Center, true, false, false, 14, "center");
            firewallHeading.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            firewallHeading.GridSpan = 2;

            Cell backupHeading = OfficeWordAPIUtil.CreateCell(16, IL8NHelper._getstring(category, "S393", "Backup"), HorizontalAlignmentType.Center, true, false, false, 20, "center");
            backupHeading.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            backupHeading.GridSpan = 2;

            headerRow1.Add(nameHeading);
            headerRow1.Add(antiVirusHeading);
            headerRow1.Add(antiSpywareHeading);
            headerRow1.Add(firewallHeading);
            headerRow1.Add(backupHeading);

            Row headerRow2 = new Row();
            Cell nameHeading2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 17, "");
            // In legacy mode, Continue joins this cell with "Computer Name" above so the name
            // heading spans both header rows.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Modern tables do not have underline for this row
                nameHeading2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            }
            else
            {
                nameHeading2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            }

            // Second-row labels, one per sub-column. The backup group's second cell uses the
            // "Current" string, and body rows fill it with the backup product's IsEnabled mark.
            Cell nameAntiVirus = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 10);
            nameAntiVirus.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell onAntiVirus = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Center, false, false, false, 5);
            onAntiVirus.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell curAntiVirus = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Center, false, false, false, 9);
            curAntiVirus.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell nameAntiSpyware = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 10);
            nameAntiSpyware.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell onAntiSpyware = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Center, false, false, false, 5);
            onAntiSpyware.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell curAntiSpyware = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Center, false, false, false, 9);
            curAntiSpyware.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell nameFW = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 10);
            nameFW.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell onFW = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S394", "On"), HorizontalAlignmentType.Center, false, false, false, 5);
            onFW.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell nameBackup = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 10);
            nameBackup.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            Cell onBackup = OfficeWordAPIUtil.CreateCell(10, IL8NHelper._getstring(category, "S395", "Current"), HorizontalAlignmentType.Center, false, false, false, 9);
            onBackup.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);

            headerRow2.Add(nameHeading2);
            headerRow2.Add(nameAntiVirus);
            headerRow2.Add(onAntiVirus);
            headerRow2.Add(curAntiVirus);
            headerRow2.Add(nameAntiSpyware);
            headerRow2.Add(onAntiSpyware);
            headerRow2.Add(curAntiSpyware);
            headerRow2.Add(nameFW);
            headerRow2.Add(onFW);
            headerRow2.Add(nameBackup);
            headerRow2.Add(onBackup);

            ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, headerRow2, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Both header rows are repeated at the top of each page when the table breaks across
            // pages.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerRow1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerRow2);

            // Borders are set after the cells have been added to header rows, and they override
            // whatever borders the header-row helper applied.
            antiVirusHeading.BottomBorder = whiteBottomBorder;
            antiSpywareHeading.BottomBorder = whiteBottomBorder;
            firewallHeading.BottomBorder = whiteBottomBorder;
            backupHeading.BottomBorder = whiteBottomBorder;

            curAntiVirus.RightBorder = whiteRightBorder;
            curAntiSpyware.RightBorder = whiteRightBorder;
            onFW.RightBorder = whiteRightBorder;

            // The cap applies to the computers in this group, not to the body rows; a computer
            // with three anti-virus products still uses one slot.
            int maxRowsToStore = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);

            int counter = 0;
            int tableAdd = 1;
            // Flipped once per rendered computer, so the first computer's rows get "altrow", the
            // second's "mainrow", and so on.
            bool toggleColorShade = false;
            foreach (KeyValuePair<string, int> pair in list)
            {
                counter++;

                // counter keeps counting past the cap, so after the loop it equals list.Count,
                // which gives the summary note its number. For example, 40 computers with a cap of
                // 25 report 15 more.
                if (counter > maxRowsToStore)
                    continue;

                string key = pair.Key;
                int id = pair.Value;

                // Checked after the cap count, so a decommissioned id still uses a slot. The
                // section method already removes these ids before calling.
                if (decommissionedComputerIds != null && decommissionedComputerIds.Contains(id))
                {
                    continue;
                }

                List<SecurityCenter> allAntiVirus = new List<SecurityCenter>();
                List<SecurityCenter> allAntiSpyware = new List<SecurityCenter>();
                List<SecurityCenter> allFirewall = new List<SecurityCenter>();
                List<SecurityCenter> allBackup = new List<SecurityCenter>();

                // Fills the four lists for this computer, filtered by the same savedServices that
                // were passed to BuildDetectByServiceList.
                data.GetEndpointSoftware(id, ref allAntiVirus, ref allAntiSpyware, ref allFirewall, ref allBackup, savedServices);

                // The computer's row count is its longest product list. For example, two
                // anti-virus products, one firewall and no anti-spyware or backup give 2 rows;
                // with no products at all, the floor of 1 still gives the computer one row.
                int maxForComputer = Math.Max(allAntiSpyware.Count, allAntiVirus.Count);
                maxForComputer = Math.Max(maxForComputer, allFirewall.Count);
                maxForComputer = Math.Max(maxForComputer, allBackup.Count);
                maxForComputer = Math.Max(maxForComputer, 1); // make sure at least 1 - blank line
                
                if (maxForComputer > 0) tableAdd++; // don't count no sub-table which is blank

                // Create the row in the table
                string value = "";

                string useColors = "tabletext";

                // The flag is read as a string from the computers table. Only a case-insensitive
                // "true" gives empty product groups the localized "None" text; otherwise they stay
                // blank.
                string wmiWorks = "";
                data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id, ref wmiWorks);

                if (wmiWorks.ToLower() == "true")
                {
                    value = IL8NHelper._getstring(category, "S94", "None");

                    if (!isHipaa)
                    {
                        // red will look cleaner than black when the computers are unreachable
                        useColors = "red";
                    }
                }

                toggleColorShade = !toggleColorShade;

                // Collects this computer's rows so the colour chosen by toggleColorShade can be
                // applied to all of them once the group is complete.
                List<Row> rowsInGroup = new List<Row>();

                // Row i shows the i-th entry of each of the four lists. A list shorter than the
                // row count leaves its cells blank in the later rows.
                for (int i = 0; i < maxForComputer; i++)
                {
                    Row r = new Row();
                    Cell[] cells = new Cell[11];
                    for (int j = 0; j < cells.Length; j++)
                        cells[j] = new Cell();

                    for (int j = 0; j < cells.Length; j++)
                        r.Add(cells[j]);

                    // The row is attached to the table with its 11 empty cells already in place,
                    // and the cells are filled afterwards.
                    ReportModernUtil.AddRowToTableReportModernization(t, r, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                    SecurityCenter av = null;
                    SecurityCenter afw = null;
                    SecurityCenter aspy = null;
                    SecurityCenter auto_backup = null;
                    // The Count checks already keep the index in range, so each product is either
                    // the i-th list entry or null.
                    try { if (allAntiVirus.Count > i) av = allAntiVirus[i]; } catch { }
                    try { if (allAntiSpyware.Count > i) aspy = allAntiSpyware[i]; } catch { }
                    try { if (allFirewall.Count > i) afw = allFirewall[i]; } catch { }
                    try { if (allBackup.Count > i) auto_backup = allBackup[i]; } catch { }

                    // The computer key is written only in the first row with Restart, and later
                    // rows Continue the merge, so one tall cell holds the name.
                    if (i == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(key, HorizontalAlignmentType.Left, false, false, false, "tabletext", 16));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    // Removing the right border of the name cell separates the name visually from
                    // the product groups only by spacing.
                    cells[0].RightBorder = new RightBorder(StandardBorderStyle.None);

                    // For a computer with no anti-virus entry, only its first row shows the "None"
                    // or blank value, in red unless isHipaa or when the wmiWorks flag is not
                    // "true". Later rows and the on/current cells stay empty.
                    if (av == null)
                    {
                        if (i == 0)
                        {
                            Run ce = OfficeWordAPIUtil.CreateRunColor(value, false, false, false, useColors);
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            para.Add(ce);
                            cells[1].Add(para);

                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                        else
                        {
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                    }
                    else
                    {
                        // Any source other than "sc" switches to the installed-services logo and
                        // marks the product as having no up-to-date information, so its Current
                        // column gets "N/A" instead of a mark.
                        var isLinux = false;
                        Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (av.from != "sc")
                        {
                            run = OfficeWordAPIUtil.InstalledServices_Logo();
                            isLinux = true;
                        }

                        // The product name is added after a space to the logo run, then the run's
                        // size is set to 14, so logo and name form a single run in one paragraph.
                        run.AddText(" " + av.Name);
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        run.FontSize = 14;
                        para.Add(run);

                        OfficeWordAPIUtil.SetParagraphTextColor(para, "tabletext");

                        cells[1].Add(para);
                        // The On column always reflects IsEnabled; only the Current column depends
                        // on where the entry came from.
                        cells[2].Add(OfficeWordAPIUtil.GetMark(av.IsEnabled));

                        if (isLinux)
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Center, false, false, false));
                        else
                            cells[3].Add(OfficeWordAPIUtil.GetMark(av.UpToDate));
                    }

                    // Anti-spyware uses the same three-cell rules as anti-virus in cells 4 to 6,
                    // including "N/A" under Current for entries not from "sc".
                    if (aspy == null)
                    {
                        if (i == 0)
                        {
                            Run ce = OfficeWordAPIUtil.CreateRunColor(value, false, false, false, useColors);
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            para.Add(ce);
                            cells[4].Add(para);

                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                        else
                        {
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                    }
                    else
                    {
                        var isLinux = false;
                        Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (aspy.from != "sc")
                        {
                            run = OfficeWordAPIUtil.InstalledServices_Logo();
                            isLinux = true;
                        }

                        run.AddText(" " + aspy.Name);
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        run.FontSize = 14;
                        para.Add(run);

                        OfficeWordAPIUtil.SetParagraphTextColor(para, "tabletext");

                        cells[4].Add(para);
                        cells[5].Add(OfficeWordAPIUtil.GetMark(aspy.IsEnabled));

                        if (isLinux)
                            cells[6].Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S492", "N/A"), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                        else
                            cells[6].Add(OfficeWordAPIUtil.GetMark(aspy.UpToDate));
                    }

                    // The firewall group has only name and on cells (7 and 8). A non-"sc" source
                    // changes only the logo, because there is no Current column to set to "N/A".
                    if (afw == null)
                    {
                        if (i == 0)
                        {
                            Run ce = OfficeWordAPIUtil.CreateRunColor(value, false, false, false, useColors);
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                            para.Add(ce);
                            cells[7].Add(para);

                            cells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        else
                        {
                            cells[7].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[8].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                    }
                    else
                    {
                        Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (afw.from != "sc")
                        {
                            run = OfficeWordAPIUtil.InstalledServices_Logo();
                        }

                        run.AddText(" " + afw.Name); // add a space as a visual separator
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                        run.FontSize = 14;
                        para.Add(run);

                        OfficeWordAPIUtil.SetParagraphTextColor(para, "tabletext");

                        cells[7].Add(para);
                        cells[8].Add(OfficeWordAPIUtil.GetMark(afw.IsEnabled));
                    }

                    // Backup fills cells 9 and 10 with the same logo and IsEnabled logic as the
                    // firewall group.
                    if (auto_backup == null)
                    {
                        if (i == 0)
                        {
                            Run ce = OfficeWordAPIUtil.CreateRunColor(value, false, false, false, useColors);
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                            para.Add(ce);
                            cells[9].Add(para);

                            cells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        else
                        {
                            cells[9].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            cells[10].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                        }
                    }
                    else
                    {
                        Independentsoft.Office.Word.Run run = OfficeWordAPIUtil.SecurityCenter_Logo();
                        if (auto_backup.from != "sc")
                        {
                            run = OfficeWordAPIUtil.InstalledServices_Logo();
                        }

                        run.AddText(" " + auto_backup.Name);
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext");
                        run.FontSize = 14;
                        para.Add(run);

                        OfficeWordAPIUtil.SetParagraphTextColor(para, "tabletext");

                        cells[9].Add(para);
                        cells[10].Add(OfficeWordAPIUtil.GetMark(auto_backup.IsEnabled));
                    }

                    // is computer shaded because last login > 30 days?
                    DataTable dt = new DataTable();
                    // Logon data is read for every row of the computer, so all of its rows get the
                    // same result.
                    data.db.GetDataTable("select lastLogon, lastLogonTimestamp from computers where id = " + id, ref dt);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow retRow = dt.Rows[0];
                        string lastLogon = SQLiteDatabase.GetStringFromDataRow(retRow, 0);
                        string lastLogonTimestamp = SQLiteDatabase.GetStringFromDataRow(retRow, 1);
                        string bestLogonSource = "";
                        // GetBestDateTime picks one time from the two logon columns and reports
                        // its source through the ref string, which this method does not use
                        // further.
                        DateTime lastLogonTime = AssessmentData.GetBestDateTime(lastLogon, lastLogonTimestamp, ref bestLogonSource);
                        try
                        {
                            DateTime runDate = data.runDate;
                            // A computer whose best logon is more than 30 days before the run date
                            // gets its text in the "disabled" colour. For example, a logon on day
                            // 0 and a run on day 31 is greyed, while a run on day 30 is not. Any
                            // exception here leaves the colours unchanged.
                            if (runDate > lastLogonTime.AddDays(30))
                                OfficeWordAPIUtil.SetRowTextColor(r, "disabled");
                        }
                        catch { }
                    }

                    // Apply table styles
					if (OfficeWordAPIUtil.ReportModernizationEnabled == false)
					{
						// In legacy mode, the table style is reapplied after each new row so the
						// rows added so far are styled as the table grows.
						OfficeWordAPIUtil.ApplyTableStyle(t, 2, true);
					}

					rowsInGroup.Add(r);
                }

                // go through the group adding and changing color
                if (toggleColorShade)
                {
                    // Every row of the computer gets the same colour, so alternating colours mark
                    // whole computers rather than individual rows.
                    foreach (Row row in rowsInGroup)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(row, "altrow");
                    }
                }
                else
                {
                    foreach (Row row in rowsInGroup)
                    {
                        OfficeWordAPIUtil.ChangeRowColor(row, "mainrow");
                    }
                }
            }

            // Adjust top level table text after adding new content
			if (OfficeWordAPIUtil.ReportModernizationEnabled == false)
			{
				// Text sizing runs only in legacy mode here, while the printer and patch tables
				// apply it in both modes.
				OfficeWordAPIUtil.TableTextSize(t);
			}

			assessmentDoc.Body.Add(t);

            if (data.onlySummary)
            {
                // counter ends at list.Count, so this is simply the number of computers beyond the
                // cap, including any decommissioned ones skipped inside the cap.
                int additionalCount = counter - maxRowsToStore;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    additionalCount.ToString() + " " + IL8NHelper._getstring(category, "S396", "additional Security Center entries with Full Report."),
                    HorizontalAlignmentType.Left, false, true);
            }
            
            return t;
        }

        #endregion // End of Endpoints for Full Detail Report

    }
}
