/*
 * Builds the printer section of the detail report. The printers are sorted by their accessed-from
 * value, a Heading 2 with the domain name opens the section, and a five-column table follows with
 * IP address, printer name, accessed from, location and comment. The short overload forwards to
 * the full one with the class-wide header colour. In summary-only mode the table holds just the
 * number of rows GetMaxRows allows, and a closing note counts the printers left for the full
 * report. The finished table is placed in the document through the page chunk manager and also
 * returned to the caller.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Survey.Model.Survey;
using NetworkAssessment.Util;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Linq;
using Utility.Profiling;
using NetworkAssessment.SQLite.Data;
using Table = Independentsoft.Office.Word.Tables.Table;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        /// <summary>
        ///     This method adds the Printer table to DetailReport
        /// </summary>
        /// <param name="assessmentDoc">WordDocument </param>
        /// <param name="data">AssessmentData of WHD </param>
        /// <param name="domainName">Domain name of network</param>
        /// <param name="printerList">SqlPrinter list from WHD database</param>
        /// <param name="firstTable">Whether firstTable or not</param>
        /// <param name="headingFontSize">Font size of table heading</param>
        /// <param name="tableFontSize">Font size of table content</param>
        public static Table AddPrintersTable(ref WordDocument assessmentDoc, AssessmentData data,
                                             string domainName, List<SqlPrinter> printerList, bool firstTable,
                                             int headingFontSize, int tableFontSize, PageChunkManager pcm)
        {
            // Passes the shared _colorHeaderRowColor, so callers that have no colour of their own
            // get the standard header colour.
            return AddPrintersTable(ref assessmentDoc, data, domainName, printerList, firstTable, headingFontSize,
                                    tableFontSize, _colorHeaderRowColor, pcm);
        }

        public static Table AddPrintersTable(ref WordDocument assessmentDoc, AssessmentData data,
                                      string domainName, List<SqlPrinter> printerList, bool firstTable,
                                      int headingFontSize, int tableFontSize, Color headerRowColor, PageChunkManager pcm)
        {
            // List.Sort works in place, so the caller's printerList is reordered as well, and the
            // rows below follow the comparer's order.
            var comparer = new SqlPrinterComparerByAccessedFrom();
            printerList.Sort(comparer);

            // Only tables after the first get an extra blank paragraph, which separates them from
            // the table before.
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
            Paragraph header3 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S368", "Accessed From"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header4 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S369", "Location"),
                                                                  HorizontalAlignmentType.Left, true, false, false);
            Paragraph header5 = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring("Full Detail Report", "S370", "Comment"),
                                                                  HorizontalAlignmentType.Left, true, false, false);

            // Five equal widths of 20 split the table evenly; the array must have one entry for
            // each header paragraph and each row cell.
            int[] columnWidths = { 20, 20, 20, 20, 20 };

            Paragraph[] header = { header1, header2, header3, header4, header5 };

            OfficeWordAPIUtil.CreateHeaderRow(header, columnWidths, "", basicTable);

            #endregion

            #region Add Printers to the PrinterTable

            var addedMemberCount = 0;
            // GetMaxRows decides how many printers are printed from the summary flag and the list
            // size; the loop indexes printerList directly, so this value must not exceed
            // printerList.Count.
            int rows = ComplianceHelper.GetMaxRows(data.onlySummary, printerList.Count);
            for(var i = 0; i < rows; ++i)
            {
                SqlPrinter ap = printerList[i];

                #region Add to PrintTable
                Paragraph[] computerItems = { OfficeWordAPIUtil.CreateParagraph(ap.ip, HorizontalAlignmentType.Left, false, false, false),
                                                OfficeWordAPIUtil.CreateParagraph(ap.name, HorizontalAlignmentType.Left, false, false,false),
                                                OfficeWordAPIUtil.CreateParagraph(ap.accessedFrom, HorizontalAlignmentType.Left, false,false,false),
                                                OfficeWordAPIUtil.CreateParagraph(ap.location, HorizontalAlignmentType.Left,false,false,false),
                                                OfficeWordAPIUtil.CreateParagraph(ap.comment, HorizontalAlignmentType.Left, false,false,false)
                };
                // Each printer becomes one row of five plain paragraphs, in the same column order
                // as the header array.
                OfficeWordAPIUtil.CreateRow(computerItems, columnWidths, basicTable, 1);
                #endregion

                ++addedMemberCount;
            }

            // Text sizing runs after the loop, so it reaches the header and every data row.
            OfficeWordAPIUtil.TableTextSize(basicTable);

            // The table goes into the document only once all of its rows exist.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, basicTable);

            #endregion

            // Add Summary Message if needed
            if(data.onlySummary)
            {
                // Example: if GetMaxRows returned 10 for 30 printers, this is 20. The note then
                // reads the count, the translated "additional Printer" text, the suffix HasS gives
                // for that count, and "with Full Report.".
                var additionalCPCount = printerList.Count - rows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, additionalCPCount + " "
                                                              + IL8N.IL8NHelper._getstring("Full Detail Report", "S367", "additional Printer")
                                                              + ComplianceHelper.HasS(additionalCPCount, InFormModule.NA)
                                                              + " " + IL8N.IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                                               HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc,1);
            }

            // Trace marker for the end of the table build, recorded before the table is handed
            // back.
            Profiler.Trace("End");
            return basicTable;
        }
    }
}
