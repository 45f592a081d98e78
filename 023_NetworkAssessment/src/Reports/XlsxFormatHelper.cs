/*
 * Sets fixed column widths on a worksheet: the array method pairs column indexes with widths by
 * position and passes each pair to the single-column method, which adds one width entry.
 */
using Independentsoft.Office.Spreadsheet;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Microsoft.Win32;
using NetworkAssessment;

namespace NetworkAssessment.Reports
{
    public static class XlsxFormatHelper
    {
        public static void SetColumnWidths(ref Worksheet sheet, int[] columns, int[] widths)
        {
            // The loop is bounded by columns, so widths needs at least as many elements or
            // indexing throws.
            for(var i = 0; i < columns.Length; i++)
            {
                SetColumnWidth(ref sheet, columns[i], widths[i]);
            }
        }

        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            // Equal first and last columns make the entry cover exactly one column.
            var dataGridColumn = new Column { FirstColumn = column, LastColumn = column, Width = width };
            sheet.Columns.Add(dataGridColumn);
        }
    }
}
