using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office;
using Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.Util.Infographics
{
    public class LayoutTableHelper
    {
        private int _columns;
        private int _rows;
        private Cell[,] _cells;
        private Dictionary<Cell, PaddingOverflow> _paddingOverflows; //allows a cell's padding to hang out outside the boundaries of other cells

        public bool UseFullWidth { get; set; } = true;

        public LayoutTableHelper(int rows, int cols)
        {
            _rows = rows;
            _columns = cols;
            _cells = new Cell[cols, rows];
            _paddingOverflows = new Dictionary<Cell, PaddingOverflow>();
        }

        public void AddCell(Cell cell, int column, int row, int columnSpan = 1, int rowSpan = 1, PaddingOverflow padOverflow = null)
        {
            _cells[column, row] = cell;

            bool merges = false;
            if (columnSpan > 1)
            {
                cell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };
                merges = true;
            }
            if (rowSpan > 1)
            {
                cell.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                merges = true;
            }
            if (merges)
            {
                for (int c = column; c < column + columnSpan; c++)
                {
                    for (int r = row; r < row + rowSpan; r++)
                    {
                        if (c == column && r == row) continue; //This cell is the original one; skip over it

                        //Add "blank" cells for the cell to span over
                        Cell cellArea = new Cell();

                        if (r == row)//first cell of row
                            cellArea.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                        else
                            cellArea.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

                        if (c == column)//leftmost cell
                            cellArea.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };
                        else
                            cellArea.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };

                        //Copy the "master" cell's borders to the "non-master" cell
                        cellArea.TopBorder = cell.TopBorder;
                        cellArea.BottomBorder = cell.BottomBorder;
                        cellArea.LeftBorder = cell.LeftBorder;
                        cellArea.RightBorder = cell.RightBorder;

                        _cells[c, r] = cellArea;
                    }
                }
            }

            if (padOverflow != null)
                _paddingOverflows[cell] = padOverflow;
        }

        /// <summary>
        /// A layout table without cell margins or padding cells, placed at align; fitInPageWidth stretches it over
        /// the page width, otherwise the column widths decide its width.
        /// </summary>
        public Table Build(TablesHelper.Align align, bool fitInPageWidth, int[] rowHeights = null, int[] columnWidths = null)
        {
            UseFullWidth = fitInPageWidth;
            Table table = Build(0, false, rowHeights, columnWidths);
            table.Alignment = align == TablesHelper.Align.Center ? HorizontalAlignmentType.Center : align == TablesHelper.Align.End ? HorizontalAlignmentType.Right : HorizontalAlignmentType.Left;
            return table;
        }

        /// <summary>A layout table with the given column widths in twips.</summary>
        public Table Build(int[] col) => Build(columnWidths: col);

        public Table Build(int defaultMargin = 0, bool addPaddingCells = false, int[] rowHeights = null, int[] columnWidths = null)
        {
            //Create a new table; use the rendering code to get a basic table(that's centered in the page, has invisible borders, cells padded, etc)
            Table table = InfographicUtil.GetBasicMarginTable(defaultMargin);
            //if UseFullWidth is set to false, don't set the table's width(and eventually all column widths).
            //This allows Word to determine the necessary width by looking at the content within the cells.
            if (!UseFullWidth)
                table.Width = null;

            //Fill unassigned cells with empty cells
            for (int c = 0; c < _columns; c++)
                for (int r = 0; r < _rows; r++)
                    if (_cells[c, r] == null)
                        _cells[c, r] = new Cell();

            for (int r = 0; r < _rows; r++)
            {
                Row row = new Row();

                if (rowHeights != null && rowHeights.Length > r)
                {
                    if (rowHeights[r] > 0)
                    {
                        row.Height = new RowHeight() { HeightRule = HeightRule.Min, Value = rowHeights[r] }; //"Minimum" settings can be overridden by content in cells that need more height. Supposedly(in theory, maybe?? it doesn't appear to work as it should)
                    }
                }

                for (int c = 0; c < _columns; c++)
                {
                    row.Add(_cells[c, r]);

                    if (columnWidths != null && columnWidths.Length > c)
                    {

                        if (columnWidths[c] > 0)
                        {
                            _cells[c, 0].Width = new Width() { Type = TableWidthUnit.Twips, Value = columnWidths[c] };
                        }
                    }
                    PaddingOverflow p = null;
                    if (addPaddingCells  && _paddingOverflows.ContainsKey(_cells[c, r]))
                        p = _paddingOverflows[_cells[c, r]];

                    
                    if (addPaddingCells)
                    {
                        if(c < (_columns -1))
                        {
                            //Add padding right border
                            Cell padding = GetPaddingCell();
                            padding.Width = new Width() { Type = TableWidthUnit.Percent, Value = 4 };

                            //If this cell spans to the right, or has an overflowing padding that needs the space
                            if(_cells[c + 1, r].HorizontallyMergedCell?.Type == MergeCellType.Continue || (p != null && p.Right))
                            {
                                padding.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                                if (_cells[c, r].HorizontallyMergedCell == null) _cells[c, r].HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };
                            }
                            else
                                padding.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };

                            row.Add(padding);
                        }
                        if(c != 0)
                        {
                            if(p != null && p.Left)
                            {
                                _cells[c, r].HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                            }
                        }
                        if(r != 0)
                        {
                            if(p != null && p.Top)
                            {
                                _cells[c, r].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
                            }
                        }
                    }
                }

                table.Add(row);

                if (addPaddingCells)
                {
                    if(r < (_rows - 1))
                    { 
                        //Add padding bottom border

                        Row bottomPadding = new Row();

                        for(int c = 0; c < (_columns * 2) - 1; c++) //padding might overflow to an empty cell. so need to have cells for the content cells as well as empty cells.
                        {
                            Cell padding = GetPaddingCell();

                            PaddingOverflow p = null;
                            if (c % 2 == 0) //normal cell
                            {
                                int col = c / 2;
                                if (_paddingOverflows.ContainsKey(_cells[col, r]))
                                    p = _paddingOverflows[_cells[col, r]];

                                if (_cells[col, r + 1].VerticallyMergedCell?.Type == MergeCellType.Continue || (p != null && p.Bottom)) 
                                {
                                    padding.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
                                    if (_cells[col, r].VerticallyMergedCell == null) _cells[col, r].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                                }
                                else
                                    padding.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                            }
                            else
                            {
                                int col = c / 2;
                                if(     _cells[col, r + 1].VerticallyMergedCell?.Type == MergeCellType.Continue //support for "L" shaped overflow; do not allow it to bridge over transparent cells(that would be thousands of times more effort)
                                    &&  _cells[col + 1, r].HorizontallyMergedCell?.Type == MergeCellType.Continue)
                                {
                                    padding.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
                                    padding.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                                }
                                else
                                {
                                    //If not "L" shaped, don't bridge over; start over.
                                    padding.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                                    padding.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };
                                }
                            }

                            bottomPadding.Add(padding);
                        }

                        table.Add(bottomPadding);
                    }
                }
            }

            return table;
        }

        private Cell GetPaddingCell()
        {
            Cell padding = new Cell();
            padding.BottomMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 0 };
            padding.TopMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 0 };
            padding.LeftMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 0 };
            padding.RightMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 0 };

            return padding;
        }

        public class PaddingOverflow
        {
            public bool Top;
            public bool Bottom;
            public bool Left;
            public bool Right;
        }
    }
}
