/*
 * Helpers that build spreadsheet worksheets: they set column widths or hide columns, write string
 * arrays into a row as formatted cells, draw checkmark cells, give sheets unique names and build
 * the discovery-tasks sheet. Callers keep their own row counter and pass it in for each row, while
 * the AddToSheet overloads advance the column themselves, starting at column 1 unless told
 * otherwise. Cells holding "!!checkmark-True!!" become a Wingdings check glyph, and
 * "!!checkmark-False!!" becomes an empty cell. CreateWorksheet keeps a per-title counter in the
 * shared workSheetNames dictionary, and GetMaxRows reads the shared _onlySummary flag.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;


namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class AssetInventory
    {
        /// <summary>
        /// Pairs column[c] with width[c] by index, so width must be at least as long as column.
        /// Each pair adds its own single-column entry to sheet.Columns.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for ( int c = 0; c < column.Length; c++)
            {
                SetColumnWidth(ref sheet, column[c], width[c]);
            }
        }
        /// <summary>
        /// The range includes both ends, so 2..4 adds three column entries of the same width. If
        /// startColumn is greater than endColumn, nothing is added.
        /// </summary>
        public static void SetColumnWidths (ref Worksheet sheet, int startColumn, int endColumn, int width)
        {
            for (int c = startColumn; c <= endColumn; c++) {
                SetColumnWidth(ref sheet,c, width);
            }
        }

        /// <summary>
        /// Adds a one-column entry that carries both the hidden flag and a width, so a column that
        /// is shown again still gets the given width.
        /// </summary>
        public static void SetColumnHidden (ref Worksheet sheet, int column, bool hide, int width)
        {
            Column sheetColumn = new Column();
            sheetColumn.FirstColumn = column;
            sheetColumn.LastColumn = column;
            sheetColumn.IsHidden = hide;
            sheetColumn.Width = width;
            sheet.Columns.Add(sheetColumn);
        }
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column sheetColumn = new Column();
            sheetColumn.FirstColumn = column;
            sheetColumn.LastColumn = column;
            sheetColumn.Width = width;
            sheet.Columns.Add(sheetColumn);
        }

        /// <summary>
        /// Writes one cell per element, starting at startColumn. For example, startColumn 3 with
        /// two strings fills columns 3 and 4 of the row.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int c = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];
                if (content == null)
                    content = "";
                // Trimming happens before the newline test. So "a\r\nb" still goes in as inline
                // rich text, but "a\r\n" trims to "a" and goes in as a plain cell.
                content = content.Trim();

                if (content.Contains(Environment.NewLine))
                {
                    Cell card = new Cell();
                    card.RichTextInline = new RichTextInline { Text = new Text(content, true) };
                    card.Format = format;
                    sheet[c++, row] = card;
                }
                else
                {
                    Cell card = new Cell(content);
                    card.Format = format;

                    // The checkmark markers are matched only in the single-line branch. A true
                    // marker swaps the caller's format for the shared Wingdings format.
                    if (content == "!!checkmark-False!!")
                    {
                        card.Value = "";
                    }
                    else if (content == "!!checkmark-True!!")
                    {
                        card.Format = _formatWingdings;
                        card.Value = "\uF0FC";
                    }
                    sheet[c++, row] = card;
                }
            }
        }
        /// <summary>
        /// Same as the overload above with startColumn 1.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>The first cell takes firstFormat, every other cell takes format.</summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat firstFormat, CellFormat format)
        {
            // Builds one format per cell so the array overload can be reused. An empty contents
            // array gives an empty formats array, and nothing is written.
            CellFormat[] formats = new CellFormat[contents.Length];
            for (int i = 0; i < formats.Length; i++)
                formats[i] = i == 0 ? firstFormat : format;
            AddToSheet(ref sheet, row, contents, formats);
        }

        /// <summary>
        /// Always writes from column 1, taking format[i] for cell i, so format must be at least as
        /// long as contents.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat[] format)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];
                // Null or empty input becomes a single space, and that space is exempt from
                // trimming. Any other whitespace-only string, such as "  ", trims down to "".
                if (string.IsNullOrEmpty(content))
                {
                    content = " ";
                }

                if (content != " ")
                {
                    content = content.Trim();
                }
                Cell card = new Cell(content);
                card.Format = format[i];

                if (content == "!!checkmark-False!!")
                {
                    card.Value = "";
                }
                else if (content == "!!checkmark-True!!")
                {
                    card.Format = _formatWingdings;
                    card.Value = "\uF0FC";
                }
                sheet[i + 1, row] = card;
            }
        }

        /// <summary>
        /// The row's parity picks the striped variant. For example, with modVal 0, row 4 gets the
        /// Alt format and row 5 the plain one. Clearing Value for an unchecked box keeps the chosen
        /// format, so the cell's fill still matches its row.
        /// </summary>
        public static void Checkmark(ref Worksheet sheet, int col, int row, bool isChecked, bool isRed, int modVal)
        {
            Cell card = new Cell("\uF0FC");
            if (isRed)
            {
                if (row % 2 == modVal )
                    card.Format = _formatWingdingsAltRedCheckmark;
                else
                    card.Format = _formatWingdingsRedCheckmark;
            } else
            {
                if (row % 2 == modVal)
                    card.Format = _formatWingdingsAltCheckmark;
                else
                    card.Format = _formatWingdingsCheckmark;
            }

            if (!isChecked)
                card.Value = "";

            sheet[col, row] = card;
        }

        /// <summary>
        /// The title is cut to 31 characters, Excel's limit for sheet names, and that cut title is
        /// the dictionary key. A repeated title raises its counter, but a suffix is added only when
        /// the cut title is over 30 characters: a 31-character title seen a second time becomes its
        /// first 30 characters plus "1". Repeated shorter titles come back unchanged.
        /// </summary>
        public static Worksheet CreateWorksheet(string title)
        {
            string result = title;
            result = OfficeApiXlsUtil.TruncateTo31Chars(result);

            if (workSheetNames.ContainsKey(result)) {
                workSheetNames[result]++;
                if (result.Length> 30) {
                    string truncate = result.Substring(0, 30);
                    result = truncate + workSheetNames[result];
                }

            } else {
                workSheetNames.Add (result,0);
            }
            Worksheet sheet = new Worksheet(result);
            return sheet;
        }
        /// <summary>
        /// Expands the row-wide flags into per-cell arrays. Every cell gets a border and black
        /// text, and the background is the header colour, then the alternate-row colour, then
        /// white, with forHeading winning when both flags are set.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment, bool forHeading, bool forAlternateRow, bool bold)
        {
            bool[] withBorders = new bool[contents.Length];
            bool[] withBold = new bool[contents.Length];
            System.Drawing.Color[] foregroundColor = new System.Drawing.Color[contents.Length];
            System.Drawing.Color[] backgroundColor = new System.Drawing.Color[contents.Length];
            for (int i = 0; i < contents.Length; i++)
            {
                withBorders[i] = true;
                withBold[i] = bold;

                foregroundColor[i] = System.Drawing.Color.Black;

                if (forHeading)
                    backgroundColor[i] = headerRowColor;
                else if (forAlternateRow)
                    backgroundColor[i] = alternateRowColor;
                else
                    backgroundColor[i] = System.Drawing.Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor, backgroundColor);
        }

        /// <summary>
        /// The arrays are indexed by cell, so each must be at least as long as contents. Cells are
        /// written from column 1.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents, HorizontalAlignment[] horizontalAlignment, bool[] withBorders, bool[] withBold, System.Drawing.Color[] foregroundColor, System.Drawing.Color[] backgroundColor)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                Cell card = CreateCell(contents[i], true);
                FormatCell(card, true);

                double dblValue;
                // Text that parses as a double under the current culture, such as "42" or "3.5",
                // is typed numeric; "4a" stays text.
                if (double.TryParse(contents[i], out dblValue))
                    card.Type = CellType.Numeric;

                card.Format.Alignment.HorizontalAlignment = horizontalAlignment[i];
                card.Format.Font.Color.Color = foregroundColor[i];
                card.Format.Font.Bold = withBold[i];

                card.Format.Fill.Pattern.ForegroundColor.Color = backgroundColor[i];
                card.Format.ApplyBorder = withBorders[i];

                // if we have checked / un-checked contents they will be stored as !!checkmark-True!! or / and !!checkmark-False!! now make it a
                // wingding true/false spot
                if (contents[i] == "!!checkmark-False!!")
                {
                    card.Value = "";
                }
                else if (contents[i] == "!!checkmark-True!!")
                {
                    card.Format.Font.Name = "Wingdings";
                    card.Value = "\uF0FC";
                }

                sheet[i + 1, row] = card;
            }
        }

        private static int GetMaxRows(int rowCount)
        {
            return GetMaxRows(rowCount, 2);
        }
        /// <summary>
        /// With _onlySummary set, the count is capped at defaultCount: rowCount 10 with the default
        /// of 2 gives 2, and rowCount 1 gives 1. Otherwise rowCount is returned as is.
        /// </summary>
        private static int GetMaxRows(int rowCount, int defaultCount)
        {
            int returnVal = rowCount;
            if (_onlySummary)               // only provide the defaultCount number of rows if onlySummary is true
            {
                returnVal = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }
            return returnVal;
        }
        public static void DiscoveryTasks(Workbook book, AssessmentData data)
        {
            Worksheet sheet = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Discovery Tasks"));
            int row = 1;

            // The first heading is blank because column 1 holds each task's checkmark.
            AddToSheet(ref sheet, row++, new string[] { "", IL8NHelper._getstring(category, "S2", "Task"), IL8NHelper._getstring(category, "S3", "Description") }, _formatHeader);

            List<DiscoveryTask> discoveryTasks = data.GetDiscoveryTasks(false, null, true);
            foreach (DiscoveryTask task in discoveryTasks)
                AddToSheet(ref sheet, row++, new string[] { "!!checkmark-" + task.discovered.ToString() + "!!", task.task, task.description }, _formatLeft);

            // Fixed widths for the checkmark, task and description columns: 10, 50 and 90.
            Column col1 = new Column();
            col1.FirstColumn = 1;
            col1.LastColumn = 1;
            col1.Width = 10;
            sheet.Columns.Add(col1);

            Column col2 = new Column();
            col2.FirstColumn = 2;
            col2.LastColumn = 2;
            col2.Width = 50;
            sheet.Columns.Add(col2);

            Column col3 = new Column();
            col3.FirstColumn = 3;
            col3.LastColumn = 3;
            col3.Width = 90;
            sheet.Columns.Add(col3);

            // The sheet is added to the book only after all rows and column widths are set.
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Returns true only when data is non-null and its domains table is empty. When data is
        /// null, DomainsTableIsEmpty is not called and the result is false.
        /// </summary>
        private static bool DomainsTableIsEmptyAndAssessmentDataNotNull(AssessmentData data)
        {
            bool returnVal = false;
            if (data != null)
            {
                if (data.DomainsTableIsEmpty())
                {
                    returnVal = true;
                }
            }
            return returnVal;
        }
    }
}
