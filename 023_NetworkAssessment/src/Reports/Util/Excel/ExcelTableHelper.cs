/*
 * Writes a sequence of objects as a formatted Excel table through a WorksheetHelper cursor.
 * Columns and formats are set first with the fluent AddColumn, WithHeaderFormat and WithRowFormat
 * calls. Write then puts a header row at the cursor, one row per item built from each column's
 * Selector, and a single blank row when there are no items. FormatSheet wraps the written block in
 * a Table with an AutoFilter and sets the column widths. Table IDs come from an
 * ExcelTableIdTracker that several helpers can share, so tables written through one tracker get
 * distinct numbers and names.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Tables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Util.Excel
{
    /// <summary>
    /// One helper describes one table layout; each call to Write asks the tracker for a new table
    /// ID.
    /// </summary>
    public class ExcelTableHelper<T>
    {
        /// <summary>
        /// One table column: header text, width, how an item becomes cell text, an optional header
        /// format and an optional forced cell type. Format applies to the header cell only; data
        /// cells use the row formats.
        /// </summary>
        public class Column 
        {
            public string Header { get; set; }
            public int Width { get; set; }
            public Func<T, string> Selector { get; set; }
            public CellFormat Format { get; set; }
            public CellType? Type { get; set; }
        }

        /// <summary>
        /// Shared ID source; passing the same tracker to every helper for one workbook keeps table
        /// IDs and names from repeating.
        /// </summary>
        ExcelTableIdTracker _idCounter;
        List<Column> _columns;

        CellFormat _defaultHeadingFormat;
        /// <summary>
        /// Data row formats. _rowFormat2 is optional and, when set, is used for odd rows, starting
        /// with the first data row.
        /// </summary>
        CellFormat _rowFormat1;
        CellFormat _rowFormat2;

        public ExcelTableHelper(ExcelTableIdTracker reportTableTracker)
        {
            _idCounter = reportTableTracker;
            _columns = new List<Column>();
        }

        /// <summary>
        /// Column selection functions allow us to turn an object into a string
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public ExcelTableHelper<T> AddColumn(Column c)
        {
            _columns.Add(c);
            return this;
        }

        public ExcelTableHelper<T> WithHeaderFormat(CellFormat format)
        {
            _defaultHeadingFormat = format;
            return this;
        }

        public ExcelTableHelper<T> WithRowFormat(CellFormat rowFormat, CellFormat altRowFormat = null)
        {
            _rowFormat1 = rowFormat;
            _rowFormat2 = altRowFormat;
            return this;
        }

        /// <summary>
        /// Precondition: at least one column. The cursor is put back to startColumn after every row
        /// because writing cells moves it right.
        /// </summary>
        public void Write(WorksheetHelper worksheet, IEnumerable<T> data)
        {
            if (_columns.Count == 0) throw new System.Exception("Must specify columns");

            int startRow = worksheet.CurrentRow;
            int startColumn = worksheet.CurrentColumn;

            WriteHeader(worksheet);
            worksheet.Newline(1);
            worksheet.CurrentColumn = startColumn;

            // isOdd starts true, so the first data row counts as odd and gets the alternate format
            // when one is set.
            bool isOdd = true;
            foreach(var row in data)
            {
                WriteRow(worksheet, row, ref isOdd);
                worksheet.Newline(1);
                worksheet.CurrentColumn = startColumn;
            }

            // An empty table still gets one blank body row, so the table range covers the header
            // plus at least one row.
            if (!data.Any())
            {
                // Write an empty row
                WriteEmptyRow(worksheet);
                worksheet.Newline(1);
                worksheet.CurrentColumn = startColumn;
            }

            FormatSheet(worksheet, startColumn, startRow);
        }

        private void WriteHeader(WorksheetHelper worksheet)
        {
            foreach (var c in _columns)
            {
                worksheet.WriteCell(new Cell(c.Header), GetHeaderFormat(c));
                worksheet.CurrentColumn++;
            }
        }

        private void WriteRow(WorksheetHelper worksheet, T row, ref bool isOdd)
        {
            foreach (var c in _columns)
            {
                // A column without a Selector yields an empty cell, as does a selector that
                // returns null.
                string content = c.Selector?.Invoke(row) ?? ""; // Invoke the column selector to get our string value, or just return empty
                var cell = new Cell(content);
                if (c.Type != null)
                {
                    cell.Type = c.Type.Value; // CellType can force a particular cell to be a number type, string type, etc.
                }
                worksheet.WriteCell(cell, GetCellFormat(isOdd));
                worksheet.CurrentColumn++;
            }
            // Flipped once per row, not per cell, so every cell in a row shares one format.
            isOdd = !isOdd;
        }

        private void WriteEmptyRow(WorksheetHelper worksheet)
        {
            foreach (var c in _columns)
            {
                // The blank row uses the odd-row format, the same one a first data row would get.
                worksheet.WriteCell(new Cell(""), GetCellFormat(true));
                worksheet.CurrentColumn++;
            }
        }

        /// <summary>
        /// Runs after all cells are written, because the range's end is read from where the cursor
        /// stopped.
        /// </summary>
        private void FormatSheet(WorksheetHelper worksheet, int startColumn, int startRow)
        {
            Table t = new Table();
            // The tracker starts at 1 and counts up, so names come out as table1, table2 and so
            // on.
            t.ID = _idCounter.GetNewTableId();
            t.Name = $"table{t.ID}";
            t.DisplayName = $"table{t.ID}";
            // CurrentRow - 1 is taken as the last written row. Example: if the cursor starts at
            // row 5 and each Newline moves down one row, a header and 2 items end at row 7,
            // CurrentRow is 8, and with 3 columns the range ends at row 7 in the third column from
            // the start.
            t.Reference = $"{OfficeExcelAPIUtil.GetCellIndex(startRow, startColumn)}:{OfficeExcelAPIUtil.GetCellIndex(worksheet.CurrentRow - 1, startColumn + _columns.Count - 1)}";

            for (int i = 0; i < _columns.Count; i++)
            {
                var c = _columns[i];
                // Table column IDs are 1-based positions in _columns.
                TableColumn col = new TableColumn(i + 1, c.Header);
                t.Columns.Add(col);

                // Widths go on sheet columns 1 to n by position in _columns, whatever startColumn
                // is.
                Independentsoft.Office.Spreadsheet.Column colFormat = new Independentsoft.Office.Spreadsheet.Column();
                colFormat.FirstColumn = i + 1;
                colFormat.LastColumn = i + 1;
                colFormat.Width = c.Width;
                worksheet.Worksheet.Columns.Add(colFormat);
            }

            t.AutoFilter = new AutoFilter();
            worksheet.Worksheet.Tables.Add(t);
        }

        private CellFormat GetHeaderFormat(Column c)
        {
            return c.Format ?? _defaultHeadingFormat;
        }

        /// <summary>
        /// With no alternate format every row uses _rowFormat1; with one, the 1st, 3rd, 5th rows
        /// use the alternate and the even rows use the primary.
        /// </summary>
        private CellFormat GetCellFormat(bool odd)
        {
            if (odd && _rowFormat2 != null)
                return _rowFormat2;
            return _rowFormat1;
        }
    }

    /// <summary>
    /// Hands out table IDs 1, 2, 3 and so on, one per call.
    /// </summary>
    public class ExcelTableIdTracker
    {
        int nextId = 1;

        public int GetNewTableId()
        {
            return nextId++;
        }
    }
}
