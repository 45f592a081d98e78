// Stand-in for Independentsoft.Office.Drawing.Tables (not served): a DrawingML table (a:tbl) for a slide's
// graphic frame.
using System.Collections.ObjectModel;

namespace Independentsoft.Office.Drawing.Tables
{
    public class Table
    {
        public bool BandedRows { get; set; }

        public TableGrid Grid { get; set; }

        public Collection<Row> Rows { get; } = new Collection<Row>();
    }

    public class TableGrid
    {
        public Collection<TableGridColumn> Columns { get; } = new Collection<TableGridColumn>();
    }

    public class TableGridColumn
    {
        public TableGridColumn(Unit width)
        {
            Width = width;
        }

        internal Unit Width { get; }
    }

    public class Row
    {
        public Collection<Cell> Cells { get; } = new Collection<Cell>();

        public Unit Height { get; set; }
    }

    public class Cell
    {
        public Word.ShapeTextBody ShapeTextBody { get; set; }

        /// <summary>Number of grid columns the cell spans (gridSpan).</summary>
        public int GridSpan { get; set; }

        /// <summary>The cell is covered by the span of the cell to its left (hMerge).</summary>
        public bool HorizontalMerge { get; set; }

        public LeftBorderLine LeftBorderLine { get; set; }

        public RightBorderLine RightBorderLine { get; set; }

        public TopBorderLine TopBorderLine { get; set; }

        public BottomBorderLine BottomBorderLine { get; set; }

        public SolidFill SolidFill { get; set; }
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class Table2010DesignOptions
    {
    }
}
