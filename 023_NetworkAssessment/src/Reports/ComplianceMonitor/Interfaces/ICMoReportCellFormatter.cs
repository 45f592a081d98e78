using System;
using System.Drawing;

namespace NetworkAssessment.Reports.ComplianceMonitor.Interfaces
{
    public interface ICMoReportCellFormatter
    {
        Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildSolidBorderCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName);
        Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildBorderlessCellFormat(Color foregroundColor, Color backgroundColor, bool bold = false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, string fontName = "Calibri");
    }
}
