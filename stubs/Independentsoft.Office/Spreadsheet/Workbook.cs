// Stand-in for Independentsoft.Office.Spreadsheet (not served): workbook and worksheets; Save writes a .xlsx
// through DocumentFormat.OpenXml (WorkbookWriter).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Independentsoft.Office.Spreadsheet.Styles;

namespace Independentsoft.Office.Spreadsheet
{
    /// <summary>A document of this namespace that can be saved to a stream.</summary>
    public abstract class OfficeDocument : Independentsoft.Office.OfficeDocument
    {
    }

    /// <summary>The workbook's shared styles: the cell style formats (cellStyleXfs) added to the defaults.</summary>
    public class WorkbookStyles
    {
        internal WorkbookStyles()
        {
        }

        public Collection<MasterCellFormat> MasterCellFormats { get; } = new Collection<MasterCellFormat>();
    }

    public class Workbook : OfficeDocument
    {
        public Collection<Sheet> Sheets { get; } = new Collection<Sheet>();

        public WorkbookStyles Styles { get; } = new WorkbookStyles();

        /// <summary>Writes the workbook to the stream as a .xlsx package.</summary>
        public override void Save(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                WorkbookWriter.Write(this, buffer);
                buffer.Position = 0;
                buffer.CopyTo(stream);
            }
        }

        /// <summary>Writes the workbook to a file; an existing file is replaced only when overwrite is set.</summary>
        public void Save(string path, bool overwrite)
        {
            if (!overwrite && File.Exists(path)) throw new IOException("The file " + path + " already exists.");
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                Save(file);
            }
        }

        /// <summary>The workbook as .xlsx bytes.</summary>
        public byte[] GetBytes()
        {
            using (var buffer = new MemoryStream())
            {
                WorkbookWriter.Write(this, buffer);
                return buffer.ToArray();
            }
        }
    }

    /// <summary>A sheet of a workbook; Worksheet is the one kind written.</summary>
    public abstract class Sheet
    {
        public string Name { get; set; }
    }

    public class Worksheet : Sheet
    {
        public Worksheet()
        {
        }

        public Worksheet(string name)
        {
            Name = name;
        }

        /// <summary>The rows from row 1 on; inserting a row moves the rows below it down.</summary>
        public Collection<Row> Rows { get; } = new Collection<Row>();

        public Collection<Column> Columns { get; } = new Collection<Column>();

        public Collection<MergedCell> MergedCells { get; } = new Collection<MergedCell>();

        public Collection<Tables.Table> Tables { get; } = new Collection<Tables.Table>();

        public AutoFilter AutoFilter { get; set; }

        public Drawing.DrawingObjects DrawingObjects { get; set; }

        public PageSetupSettings PageSetupSettings { get; } = new PageSetupSettings();

        public SheetProtection SheetProtection { get; set; }

        /// <summary>Default row height in points; 0 keeps the application's default.</summary>
        public int DefaultRowHeight { get; set; }

        /// <summary>Whether the sheet view shows the rulers; null keeps the application's default.</summary>
        public bool? ShowRuler { get; set; }

        /// <summary>The cell at a reference such as "B3", or null when there is none.</summary>
        public Cell this[string reference]
        {
            get { ParseReference(reference, out int column, out int row); return this[column, row]; }
            set { ParseReference(reference, out int column, out int row); this[column, row] = value; }
        }

        /// <summary>The cell at a column letter ("B") and row number.</summary>
        public Cell this[string column, int row]
        {
            get { ParseReference(column + row.ToString(CultureInfo.InvariantCulture), out int c, out int r); return this[c, r]; }
            set { ParseReference(column + row.ToString(CultureInfo.InvariantCulture), out int c, out int r); this[c, r] = value; }
        }

        /// <summary>The cell at a column and row, both counted from 1, or null when there is none.</summary>
        public Cell this[int column, int row]
        {
            get
            {
                if (column < 1 || row < 1 || row > Rows.Count) return null;
                Row r = Rows[row - 1];
                if (r == null || column > r.Cells.Count) return null;
                return r.Cells[column - 1];
            }
            set
            {
                if (column < 1 || row < 1) throw new ArgumentOutOfRangeException(column < 1 ? nameof(column) : nameof(row));
                while (Rows.Count < row) Rows.Add(new Row());
                Row r = Rows[row - 1] ?? (Rows[row - 1] = new Row());
                while (r.Cells.Count < column) r.Cells.Add(null);
                r.Cells[column - 1] = value;
            }
        }

        /// <summary>Every cell of the sheet, row by row.</summary>
        public List<Cell> GetCells()
        {
            var cells = new List<Cell>();
            foreach (Row r in Rows)
            {
                if (r == null) continue;
                foreach (Cell c in r.Cells)
                {
                    if (c != null) cells.Add(c);
                }
            }
            return cells;
        }

        internal static void ParseReference(string reference, out int column, out int row)
        {
            column = 0;
            row = 0;
            int i = 0;
            string text = (reference ?? "").Replace("$", "").Trim().ToUpperInvariant();
            while (i < text.Length && text[i] >= 'A' && text[i] <= 'Z')
            {
                column = column * 26 + (text[i] - 'A' + 1);
                i++;
            }
            if (i == 0 || i == text.Length || !int.TryParse(text.Substring(i), NumberStyles.None, CultureInfo.InvariantCulture, out row))
                throw new ArgumentException("Not a cell reference: " + reference);
        }

        internal static string ColumnName(int column)
        {
            string name = "";
            while (column > 0)
            {
                int m = (column - 1) % 26;
                name = (char)('A' + m) + name;
                column = (column - m - 1) / 26;
            }
            return name;
        }
    }
}
