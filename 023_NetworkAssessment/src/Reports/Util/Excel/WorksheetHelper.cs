/*
 * Wraps a worksheet with a row and column cursor so callers write cells in sequence. They set or
 * advance CurrentRow and CurrentColumn, call WriteCell, and use Newline to jump to the start of a
 * later row. Writes past the row limit are dropped and logged only once per helper.
 */
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Util;

namespace NetworkAssessment.Reports.Util.Excel
{
    public class WorksheetHelper
    {
        // https://docs.microsoft.com/en-us/office/client-developer/excel/excel-specifications-and-limits
        public const int MAX_SHEET_ROWS = 1048576;
        
        public Worksheet Worksheet { get; private set; }
        
        public int CurrentColumn { get; set; }
        
        public int CurrentRow { get; set; }

        private bool _errorLogged = false;

        public WorksheetHelper(Worksheet worksheet)
        {
            Worksheet = worksheet;
        }

        public string CurrentCellIndex()
        {
            return OfficeExcelAPIUtil.GetCellIndex(CurrentRow, CurrentColumn);
        }

        public Cell GetCurrentCell()
        {
            return Worksheet[CurrentCellIndex()];
        }

        public void WriteCell(Cell value, CellFormat format = null)
        {
            // A row past the limit is skipped without writing anything. Only the first such
            // attempt is logged.
            if (CurrentRow > MAX_SHEET_ROWS)
            {
                LogTooManyRows();
                return;
            }

            if (format != null)
            {
                // The format is set on the caller's Cell object itself before that cell is stored.
                // WriteCell never moves the cursor, so callers must advance CurrentColumn
                // themselves.
                value.Format = format;
            }

            Worksheet[CurrentCellIndex()] = value;
        }

        public void Newline(int count = 1)
        {
            // Going back to column 0 starts each new row at its first cell. For example, with
            // CurrentRow at 3, Newline(2) leaves row 5, column 0.
            CurrentColumn = 0;
            CurrentRow += count;
        }

        private void LogTooManyRows()
        {
            // This flag keeps a long run of overflowing writes from producing one log entry per
            // cell.
            if (!_errorLogged)
            {
                ReportLogger.Log($"Tried to write too many rows " +
                    $"to excel sheet {((Sheet) Worksheet).Name}." +
                    $" Max rows {MAX_SHEET_ROWS}");
                _errorLogged = true;
            }
        }
    }
}
