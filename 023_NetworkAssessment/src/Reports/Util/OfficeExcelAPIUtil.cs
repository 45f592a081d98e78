/*
 * Responsible for creating Excel workbooks
 */

using System;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Tables;
using NetworkAssessment.style;
using System.Collections.Generic;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public class OfficeExcelAPIUtil
    {

        /// <summary>
        /// Splits 267 units per page evenly across the headers: three headers and pages 2 give 534
        /// / 3 = 178 each. At least one header is needed, because the last entry is indexed below.
        /// </summary>
        public static List<double> GetColumnWidthsEvenly(List<string> tableHeaders, decimal pages = 1)  
        {
            double totalWidth = (double)(267 * pages);
            double columnWidth = totalWidth / tableHeaders.Count;
            List<double> columnWidths = new List<double>();
            for (int i = 0; i < tableHeaders.Count; i++)
            {
                //this total will be evevly distributed such that the total width of the entire sheet is 267, 
                //which is roughly 198mm or the width of the contetn for a docx
                columnWidths.Add(columnWidth);
            }

            // Floating-point division can leave the summed widths slightly off the total, so the
            // difference is added to the last column to make them sum to totalWidth.
            double remainder = totalWidth - (columnWidth * tableHeaders.Count);
            columnWidths[tableHeaders.Count - 1] += remainder;

            return columnWidths;
        }

        /// <summary>
        /// Turns a 1-based header count into one letter, so 1 gives "A" and 3 gives "C". Only
        /// counts up to 26 map to letters.
        /// </summary>
        public static string GetLastColumnLetter(List<string> tableHeaders)
        {
            return ((char)(tableHeaders.Count + 64)).ToString() ?? "";
        }

        /// <summary>
        /// Zero-based: 0 gives "A" and 2 gives "C".
        /// </summary>
        public static string IndexToColumn(int number)
        {
            return ((char)(number + 65)).ToString() ?? "";
        }

        /// <summary>
        /// Both arguments are zero-based, so row 0, column 2 gives "C1".
        /// </summary>
        public static string GetCellIndex(int row, int column)
        {
            return IndexToColumn(column) + (row + 1).ToString(); 
        }

        /*
          columns are zero indexed
          rows are not
       */
        public static void AddSheet(ref Workbook book,
            string sheetTitleWithSpaces,
            string sheetTitleNoSpaces,
            List<string> tableHeaders,
            List<List<string>> tableData,
            int sheetID,
            List<double> columnWidths,
            bool outputNoEntriesIfNoData,
            string replaceNoEntriesText = "")
        {
            Worksheet sheet = new Worksheet();

            string lastColumnLetter = GetLastColumnLetter(tableHeaders);

            //add headers
            int row = 1;
            // Headers go in row 1, and the data loop then starts at row 2. After each loop, row
            // points one past the last written row.
            for (int c = 0; c < tableHeaders.Count; c++)
            {
                sheet[IndexToColumn(c) + row.ToString()] = new Cell(tableHeaders[c]);
            }
            row += 1;

            //add report data
            for (int r = 0; r < tableData.Count; r++)
            {
                // Each data row is written across its own cell count, which may differ from the
                // header count.
                for (int c = 0; c < tableData[r].Count; c++)
                {
                    sheet[IndexToColumn(c) + row.ToString()] = new Cell(tableData[r][c]);
                }
                row += 1;
            }


            //if requested replace the empty values with a message
            if (outputNoEntriesIfNoData)
            {
                // The placeholder appears only when there are no data rows. It goes in A2,
                // directly under the headers, and row advances so the table range includes it.
                if (tableData.Count == 0)
                {
                   
                    if (string.IsNullOrEmpty(replaceNoEntriesText))
                    {
                        // A localized string is looked up by section and key, with the English
                        // text as the fallback.
                        sheet["A" + row.ToString()] = new Cell(IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."));
                    }
                    else
                    {
                        sheet["A" + row.ToString()] = new Cell(replaceNoEntriesText);
                    }


                    

                    row += 1;
                }
            }


            /*
             * format the sheet nicely
             */
            Table table = new Table();
            table.ID = sheetID;
            table.Name = sheetTitleWithSpaces;
            table.DisplayName = sheetTitleNoSpaces;
            // row - 1 is the last filled row. Three headers and two data rows give "A1:C3", and no
            // data and no placeholder give "A1:C1".
            table.Reference = "A1:" + lastColumnLetter + (row - 1).ToString();
            table.AutoFilter = new AutoFilter("A1:" + lastColumnLetter + (row - 1).ToString());

            for (int i = 0; i < tableHeaders.Count; i++)
            {
                int index = i + 1;
                TableColumn col = new TableColumn(index, (string)tableHeaders[i]);
                table.Columns.Add(col);
            }
            sheet.Tables.Add(table);

            // Each width becomes a Column entry spanning a single 1-based column. The list is read
            // by position, so its length need not match the header count.
            for (int i = 0; i < columnWidths.Count; i++)
            {
                int index = i + 1;
                var columnWith = new Independentsoft.Office.Spreadsheet.Column();

                columnWith.FirstColumn = index;
                columnWith.LastColumn = index;
                columnWith.Width = columnWidths[i];

                sheet.Columns.Add(
                    columnWith

                   
               );
            }

            sheet.Name = sheetTitleWithSpaces;
            // Sheets appear in the workbook in the order AddSheet is called.
            book.Sheets.Add(sheet);
        }

        public static int GetColumnCountForRange(string startCol, string endCol)
        {

            // Only the first letter of each argument is compared, case-insensitively, so "a" to
            // "C" gives 3.
            char start = startCol.ToUpper()[0];
            char end = endCol.ToUpper()[0];
            int distance = (int)(end - start);

            return distance + 1;
        }

        public static Independentsoft.Office.Spreadsheet.Cell GetDateCell(string dateString)
        {
 

            // On a parse failure this returns an empty cell rather than throwing, so a bad date
            // leaves a blank.
            if(DateTime.TryParse(dateString, out DateTime formatedDate))
            {
                return new Cell(formatedDate);
            }
            else
            {
                return new Cell();
            }
         

        }

        public static PaperSize GetPageSizeForStyle(IReportStyle reportStyle)
        {
            PaperSize size;
            // Only A4 maps to A4. Every other value maps to Letter.
            switch (reportStyle.GetReportPaperSize())
            {
                case IReportStyle.PaperSize.A4:
                    size = PaperSize.A4;
                    break;
                case IReportStyle.PaperSize.Letter:
                    size = PaperSize.Letter;
                    break;
                default:
                    size = PaperSize.Letter;
                    break;
            }

            return size;
        }
    }
}
