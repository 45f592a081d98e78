/*
 * Builds the printer tables of the large full-detail network assessment Word report. Each table
 * builder sorts the caller's list in place, writes spacing paragraphs and a "Heading 2" title with
 * the domain name, and builds a five-column header row from localized labels. It then adds one row
 * per printer up to the limit from ComplianceHelper.GetMaxRows, applies table text sizing, and
 * places the table in the document through the PageChunkManager. In summary mode it adds a note
 * counting the printers left out. The shorter overloads only forward to a fuller overload with
 * _colorHeaderRowColor, so the document's content order follows the order in which callers invoke
 * these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail2
    {
        // *****************************************************************
        // ************* START NETWORK PRINTER TABLE
        #region NETWORK_PRINTER_TABLE

        /// <summary>
        /// Add Network Printers Table
        /// </summary>
        public static Table AddNetworkedPrintersTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            List<SqlPrinter> printerList,
            bool firstTable,
            int headingFontSize, int tableFontSize, PageChunkManager pcm)
        {
            // List.Sort reorders the caller's list in place, so the caller sees the new order
            // after this returns; the rows below follow this sorted order.
            SqlPrinterComparerByIp printerComparer = new SqlPrinterComparerByIp();
            printerList.Sort(printerComparer);

            // Only tables after the first get one extra leading blank paragraph, so consecutive
            // domain tables stay separated while the first one starts closer to the preceding
            // content.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The domain name becomes the table's section heading, followed by a blank paragraph
            // before the table itself.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Create a table
            var newTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Five equal widths, one per header paragraph; the header array and each data row must
            // keep exactly five entries to match.
            int[] columnWidths = { 20, 20, 20, 20, 20 };


            // HEADER ROW
            Paragraph[] paragraphs = new Paragraph[5];
            // Header labels are fetched through IL8NHelper._getstring with the "Full Detail
            // Report" section and a key per column, then centered and bold.
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S365", "Printer Name"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S197", "Hostname"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S100", "Description"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S366", "Alerts"),
                HorizontalAlignmentType.Center, true, false, false);

            // The header row is created before any data row, so it stays the first row of the
            // table.
            ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, columnWidths, "", newTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            int count = 0;

            // The loop below reads printerList[i] for every i under maxRows, so this value must
            // not exceed printerList.Count; in summary mode it also decides how many printers are
            // reported as omitted at the end.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; i++)
            {

                SqlPrinter sqlPrinter = printerList[i];


                // Alerts are joined with newline separators, so ["Toner low", "Offline"] becomes
                // "Toner low\nOffline"; a null or empty alert list leaves the string empty, and
                // that emptiness selects the plain styling below.
                string alerts = "";
                if ((sqlPrinter.alerts != null) && (sqlPrinter.alerts.Count > 0))
                {
                    alerts = sqlPrinter.alerts[0];
                    for (int j = 1; j < sqlPrinter.alerts.Count; j++)
                        alerts = alerts + "\n" + sqlPrinter.alerts[j];
                }

                // A null IP is replaced with an empty string so the first cell always gets a
                // non-null text.
                string printerIp = "";
                if (!String.IsNullOrEmpty(sqlPrinter.ip))
                    printerIp = sqlPrinter.ip;

                int fontSize = (string.IsNullOrEmpty(alerts)) ? tableFontSize : tableFontSize;
                string tableTextLegacy =
                    (string.IsNullOrEmpty(alerts)) ? "tabletext" : "red";
                // The five cells are attached to the row and the row is passed to the table first;
                // the cells are filled with paragraphs afterwards through the same cell objects.
                Row tableRow = new Row();

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();

                tableRow.Add(cell1);
                tableRow.Add(cell2);
                tableRow.Add(cell3);
                tableRow.Add(cell4);
                tableRow.Add(cell5);

                // *************************** SPLIT ROW ANCHOR ****************************
                ReportModernUtil.AddRowToTableReportModernization(newTable, tableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                // *************************** BEGIN POPULATING ROW WITH DATA *************
                // ROW WITH DATA
                Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("",
                    HorizontalAlignmentType.Center, false, false, false);
                // These empty paragraphs are only used by the alert branch; the plain branch
                // replaces each with a new styled paragraph.
                Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph("",
                    HorizontalAlignmentType.Center, false, false, false);
                Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph("",
                    HorizontalAlignmentType.Center, false, false, false);
                Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph("",
                    HorizontalAlignmentType.Center, false, false, false);
                Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph("",
                    HorizontalAlignmentType.Center, false, false, false);

                // A printer with any alert gets every cell, not only the Alerts cell, written as
                // red runs, which marks the whole row.
                if (!String.IsNullOrEmpty(alerts))
                {
                    Run runIpAddress = OfficeWordAPIUtil.CreateRunColor(printerIp, false, false, false, "red");
                    paragraph1.Add(runIpAddress);
                    cell1.Add(paragraph1);
                    Run runPrinterName = OfficeWordAPIUtil.CreateRunColor(sqlPrinter.name, false, false, false, "red");
                    paragraph2.Add(runPrinterName);
                    cell2.Add(paragraph2);
                    Run runHostName = OfficeWordAPIUtil.CreateRunColor(sqlPrinter.hostname, false, false, false, "red");
                    paragraph3.Add(runHostName);
                    cell3.Add(paragraph3);
                    Run runDescription = OfficeWordAPIUtil.CreateRunColor(sqlPrinter.description, false, false, false, "red");
                    paragraph4.Add(runDescription);
                    cell4.Add(paragraph4);
                    Run runAlerts = OfficeWordAPIUtil.CreateRunColor(alerts, false, false, false, "red");
                    paragraph5.Add(runAlerts);
                    cell5.Add(paragraph5);

                }
                else
                {
                    // Without alerts each cell gets a fresh paragraph with the "tabletext" style;
                    // the Alerts cell then holds the empty string.
                    paragraph1 = OfficeWordAPIUtil.CreateParagraph(printerIp,
                        HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell1.Add(paragraph1);
                    paragraph2 = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.name,
                        HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell2.Add(paragraph2);
                    paragraph3 = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.hostname,
                        HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell3.Add(paragraph3);
                    paragraph4 = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.description,
                        HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell4.Add(paragraph4);
                    paragraph5 = OfficeWordAPIUtil.CreateParagraph(alerts,
                        HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell5.Add(paragraph5);
                }

                count++;
            }

            // Text sizing runs once after all rows exist, so it covers the header and every data
            // row together.
            OfficeWordAPIUtil.TableTextSize(newTable);

            // The finished table is handed to the document through the PageChunkManager only after
            // all rows are built; assessmentDoc is passed by ref to this helper.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, newTable);

            // In summary mode a centered note reports how many printers were not listed, followed
            // by the localized "with Full Report." text.
            if (data.onlySummary)
            {
                // For example, 25 printers with maxRows of 10 give 15, so the note starts with "15
                // additional Printer" followed by whatever ComplianceHelper.HasS returns for 15.
                int overageRowCount = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                overageRowCount.ToString() + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S367", "additional Printer") +
                ComplianceHelper.HasS(overageRowCount, NetworkAssessment.Survey.Model.Survey.InFormModule.NA) + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                HorizontalAlignmentType.Center, false, true, false);
            }

            // The same table already placed in the document is returned to the caller.
            return newTable;
        }

        #endregion NETWORK_PRINTER_TABLE
        // **************** END NETWORK PRINTER TABLE
        // *****************************************************************




        // *****************************************************************
        // ************* START PRINTER TABLE
        #region PRINTER_TABLE

        /// <summary>
        /// Add Printers Table
        /// Uses _colorHeaderRowColor
        /// </summary>
        public static Table AddPrintersTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            List<SqlPrinter> printerList,
            bool firstTable,
            int headingFontSize, int tableFontSize, PageChunkManager pcm)
        {
            // Forwards to the fuller overload, supplying _colorHeaderRowColor for the header color
            // argument.
            return AddPrintersTable(ref assessmentDoc, data, domainName, printerList, firstTable, headingFontSize, tableFontSize, _colorHeaderRowColor, pcm);
        }

        /// <summary>
        /// Add Printers Table
        /// Uses headerRowColor
        /// </summary>
        public static Table AddPrintersTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            string domainName,
            List<SqlPrinter> printerList,
            bool firstTable,
            int headingFontSize, int tableFontSize, System.Drawing.Color headerRowColor, PageChunkManager pcm)
        {
            // Sorts the caller's list in place with SqlPrinterComparerByAccessedFrom before rows
            // are written, so table order follows that comparer.
            SqlPrinterComparerByAccessedFrom accessedFromComparer = new SqlPrinterComparerByAccessedFrom();
            printerList.Sort(accessedFromComparer);

            // Same spacing rule as the networked table: an extra blank paragraph only when this is
            // not the first table.
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Create a table
            var newTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Five equal column widths matching the five header paragraphs and the five paragraphs
            // built per row.
            int[] columnWidths = { 20, 20, 20, 20, 20 };

            // HEADER ROW
            Paragraph[] paragraphs = new Paragraph[5];
            // Columns here are IP Address, Printer Name, Accessed From, Location and Comment, with
            // labels fetched through IL8NHelper._getstring.
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S365", "Printer Name"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S368", "Accessed From"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S369", "Location"),
                HorizontalAlignmentType.Center, true, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S370", "Comment"),
                HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, columnWidths, "", newTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            int count = 0;

            // Same row limit as the networked table; printerList[i] is read for each i below
            // maxRows, so it must stay within the list's count.
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; i++)
            {

                SqlPrinter sqlPrinter = printerList[i];

                // A new five-entry array is built for each printer, so the header paragraphs
                // already given to the header row are not overwritten.
                paragraphs = new Paragraph[5];
                // Field values go in as they are, with no empty-string replacement for a null IP,
                // unlike the networked printer table.
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.ip, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.name, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.accessedFrom, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.location, HorizontalAlignmentType.Center, false, false, false);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(sqlPrinter.comment, HorizontalAlignmentType.Center, false, false, false);

                // Each row is created from the paragraphs and the shared widths, with no
                // alert-based coloring.
                ReportModernUtil.CreateRowReportModernization(paragraphs, columnWidths, newTable, "", 1);

                count++;
            }

            // Text sizing is applied to the whole table after all rows are added.
            OfficeWordAPIUtil.TableTextSize(newTable);

            // The table is placed into the document through the PageChunkManager before the
            // summary note, so the note follows the table.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, newTable);

            if (data.onlySummary)
            {
                // The omitted count is the list size minus the rows written; with 8 printers and
                // maxRows of 8 the note would read "0 additional Printer" plus the HasS suffix.
                int overageRowCount = printerList.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                overageRowCount.ToString() + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S367", "additional Printer") +
                ComplianceHelper.HasS(overageRowCount, NetworkAssessment.Survey.Model.Survey.InFormModule.NA) + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                HorizontalAlignmentType.Center, false, true, false);
                // Unlike the networked table, the summary note here is followed by one extra blank
                // paragraph.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            }

            // The table already placed in the document is returned.
            return newTable;
        }

        #endregion PRINTER_TABLE
        // **************** END PRINTER TABLE
        // *****************************************************************



        // *****************************************************************
        // ************* START SHARED PRINTER TABLE
        #region SHARED_PRINTER_TABLE

        /// <summary>
        /// Add Shared Printer Table
        /// </summary>
        public static Table AddSharedPrinterTable(
            ref WordDocument assessmentDoc,
            string domain,
            List<SqlShare> list,
            bool firstTable,
            int headingFontSize, int fontSize, PageChunkManager pcm)
        {
            // Forwards to the overload that takes a header color, supplying _colorHeaderRowColor
            // and passing the other arguments through unchanged.
            return AddSharedPrinterTable(ref assessmentDoc, domain, list, firstTable, headingFontSize, fontSize, _colorHeaderRowColor, pcm);
        }

        #endregion SHARED_PRINTER_TABLE
        // **************** END SHARED PRINTER TABLE
        // *****************************************************************
    }
}
