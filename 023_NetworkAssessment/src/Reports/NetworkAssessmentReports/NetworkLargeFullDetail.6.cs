/*
 * Builds the networked-printers table. Printers are sorted by IP, a Heading 2 with the domain
 * opens the section, and a five-column table lists IP address, printer name, hostname, description
 * and alerts. Each printer's alerts are joined into one multi-line string. A printer with at least
 * one alert has all five cells written as red runs, while the others use the tabletext style. In
 * summary-only mode the row count comes from GetMaxRows, and a closing paragraph reports how many
 * printers are left for the full report. The table is placed through the page chunk manager and
 * returned.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.Survey.Model.Survey;
using NetworkAssessment.Util;
using Utility.Profiling;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        ///     This method adds printers in the table format
        /// </summary>
        /// <param name="assessmentDoc">WordDocument </param>
        /// <param name="data">AssessmentData of WHD </param>
        /// <param name="domainName">Domain name of network</param>
        /// <param name="printerList">SqlPrinter list from WHD database</param>
        /// <param name="firstTable">Whether firstTable or not</param>
        /// <param name="headingFontSize">Font size of table heading</param>
        /// <param name="tableFontSize">Font size of table content</param>
        public static Table AddNetworkedPrintersTable(ref WordDocument assessmentDoc, AssessmentData data,
                                                      string domainName, List<SqlPrinter> printerList, bool firstTable,
                                                      int headingFontSize, int tableFontSize, PageChunkManager pcm)
        {
            // Sorts the caller's list in place by the IP comparer, so the row order follows that
            // comparer.
            var comparer = new SqlPrinterComparerByIp();
            printerList.Sort(comparer);

            // Only tables after the first get an extra blank paragraph ahead of the heading.
            if(!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table basicTable = OfficeWordAPIUtil.BasicTable();

            #region PrinterTable Row Headings

            Paragraph header1 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header2 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S365", "Printer Name"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header4 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S197", "Hostname"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header5 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S100", "Description"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header6 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S366", "Alerts"),
                                                                  HorizontalAlignmentType.Left, true, false, false);

            // Five equal widths; the header array and each row must supply exactly five cells in
            // this order.
            int[] columnWidths = { 20, 20, 20, 20, 20 };

            Paragraph[] header = { header1, header2, header4, header5, header6 };

            OfficeWordAPIUtil.CreateHeaderRow(header, columnWidths, "", basicTable);

            #endregion

            #region Add Printers to the PrinterTable

            var addedMemberCount = 0;
            // GetMaxRows sets how many printers are printed; since printerList is indexed
            // directly, this value must stay within its Count.
            int rows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for(var i = 0; i < rows; ++i)
            {
                SqlPrinter ap = printerList[i];

                var alert = "";
                // Alerts are joined with newlines. For example, ["Low toner", "Door open"] becomes
                // "Low toner\nDoor open". A null or empty list leaves alert empty, and that empty
                // value selects the normal styling.
                if(ap.alerts != null && ap.alerts.Count > 0)
                {
                    alert = ap.alerts[0];
                    for(var j = 1; j < ap.alerts.Count; ++j)
                        alert += "\n" + ap.alerts[j];
                }

                string ip = "";
                // A null IP becomes an empty string, so the IP cell always gets text.
                if(!string.IsNullOrEmpty(ap.ip)) ip = ap.ip;

                int fontSize = string.IsNullOrEmpty(alert) ? tableFontSize : (tableFontSize);
                string color = string.IsNullOrEmpty(alert) ? "tabletext" : "red";

                var row = new Row();
                var ip_Cell = new Cell();
                var name_Cell = new Cell();
                var hostname_Cell = new Cell();
                var description_Cell = new Cell();
                var alert_Cell = new Cell();

                // Cells are added to the row in header order, and their content is filled in after
                // the row is attached to the table.
                row.Add(ip_Cell);
                row.Add(name_Cell);
                row.Add(hostname_Cell);
                row.Add(description_Cell);
                row.Add(alert_Cell);

                OfficeWordAPIUtil.AddRowToTable(basicTable, row, 1);

                // These empty paragraphs are used only in the alert branch, which adds coloured
                // runs to them; the other branch replaces them.
                Paragraph para_ip = OfficeWordAPIUtil
                   .CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph para_name = OfficeWordAPIUtil
                   .CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph para_hostname = OfficeWordAPIUtil
                   .CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph para_description = OfficeWordAPIUtil
                   .CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph para_alert = OfficeWordAPIUtil
                   .CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                // With an alert, every column of the row is written in red, not only the alert
                // cell, so the whole printer stands out.
                if(!string.IsNullOrEmpty(alert))
                {
                    Run run_alert_ip = OfficeWordAPIUtil.CreateRunColor(ip, false, false, false, "red");
                    para_ip.Add(run_alert_ip);
                    ip_Cell.Add(para_ip);

                    Run run_alert_name = OfficeWordAPIUtil.CreateRunColor(ap.name, false, false, false, "red");
                    para_name.Add(run_alert_name);
                    name_Cell.Add(para_name);

                    Run run_alert_hostname = OfficeWordAPIUtil.CreateRunColor(ap.hostname, false, false, false, "red");
                    para_hostname.Add(run_alert_hostname);
                    hostname_Cell.Add(para_hostname);

                    Run run_alert_description = OfficeWordAPIUtil.CreateRunColor(ap.description, false,
                                                                                 false, false, "red");
                    para_description.Add(run_alert_description);
                    description_Cell.Add(para_description);

                    Run run_alert_alert = OfficeWordAPIUtil.CreateRunColor(alert, false, false, false, "red");
                    para_alert.Add(run_alert_alert);
                    alert_Cell.Add(para_alert);
                }
                else
                {
                    // Without an alert, each cell gets a fresh paragraph in the tabletext style;
                    // the alert column gets the empty alert string.
                    para_ip = OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left, false,
                                                                false, false, "tabletext");
                    ip_Cell.Add(para_ip);

                    para_name = OfficeWordAPIUtil.CreateParagraph(ap.name, HorizontalAlignmentType.Left, false,
                                                                  false, false, "tabletext");
                    name_Cell.Add(para_name);

                    para_hostname = OfficeWordAPIUtil.CreateParagraph(ap.hostname, HorizontalAlignmentType.Left, false,
                                                                      false, false, "tabletext");
                    hostname_Cell.Add(para_hostname);

                    para_description = OfficeWordAPIUtil.CreateParagraph(ap.description, HorizontalAlignmentType.Left,
                                                                         false, false, false, "tabletext");
                    description_Cell.Add(para_description);

                    para_alert = OfficeWordAPIUtil.CreateParagraph(alert, HorizontalAlignmentType.Left,
                                                                   false, false, false, "tabletext");
                    alert_Cell.Add(para_alert);
                }

                ++addedMemberCount;
            }

            // Text sizing runs once after all rows are built, so it covers every row.
            OfficeWordAPIUtil.TableTextSize(basicTable);

            // The table enters the document only after it is complete.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, basicTable);

            #endregion

            // Add Summary Message if needed
            if(data.onlySummary)
            {
                // Example: if GetMaxRows allowed 10 of 25 printers, the note reports 15 additional
                // printers, with the HasS suffix for that count.
                var additionalCPCount = printerList.Count - rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalCPCount + " "
                                                              + IL8N.IL8NHelper._getstring("Full Detail Report", "S367", "additional Printer")
                                                              + ComplianceHelper.HasS(additionalCPCount, InFormModule.NA)
                                                              + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                                               HorizontalAlignmentType.Left, false, true, false);
            }

            // Trace marker for the end of the networked-printers table.
            Profiler.Trace("End");
            return basicTable;
        }
    }
}
