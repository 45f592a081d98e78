/*
 * Builds spreadsheet cell formats for compliance monitor reports and implements
 * ICMoReportCellFormatter. Both methods create a new format on each call, with a solid fill in
 * backgroundColor, a font in foregroundColor with the given boldness and name, wrapped text and
 * the given alignments. They differ only in borders: one draws thin black lines on all four sides,
 * and the other sets ApplyBorder to false and attaches no border.
 */
using NetworkAssessment.Reports.ComplianceMonitor.Interfaces;

using System;
using System.Drawing;

namespace NetworkAssessment.Reports.ComplianceMonitor.Util
{
    public class CMoReportCellFormatter : ICMoReportCellFormatter
    {
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildSolidBorderCellFormat(Color foregroundColor, Color backgroundColor, bool bold, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment, string fontName)
        {
            // A solid pattern's foreground colour paints the whole cell, so backgroundColor goes
            // here as the cell background.
            var patternFill = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            patternFill.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
            patternFill.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            var fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fill.Pattern = patternFill;

            var dataFont = new Independentsoft.Office.Spreadsheet.Font();
            // The font colour is carried by a DataBarColor object holding foregroundColor.
            dataFont.Color = new Independentsoft.Office.Spreadsheet.DataBarColor();
            dataFont.Color.Color = foregroundColor;
            dataFont.Bold = bold;
            dataFont.Name = fontName;

            var dataFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            dataFormat.Fill = fill;
            dataFormat.Font = dataFont;

            // One border object is shared by all four sides, so every side is drawn the same way.
            var fillBorder = new Independentsoft.Office.Spreadsheet.Styles.Border();
            fillBorder.Color = new Independentsoft.Office.Spreadsheet.Styles.BorderColor(Color.Black);
            fillBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            // Replaces the None set on the line before, so the border ends up thin.
            fillBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            dataFormat.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            dataFormat.Border.Bottom = fillBorder;
            dataFormat.Border.Left = fillBorder;
            dataFormat.Border.Right = fillBorder;
            dataFormat.Border.Top = fillBorder;
            dataFormat.ApplyBorder = true;

            dataFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            dataFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            dataFormat.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping lets long values grow the row height instead of spilling into neighbouring
            // cells.
            dataFormat.Alignment.WrapText = true;

            return dataFormat;
        }

        /// <summary>
        /// The defaults give regular Calibri text, centred vertically and aligned left, so callers
        /// can pass just the two colours.
        /// </summary>
        public Independentsoft.Office.Spreadsheet.Styles.CellFormat BuildBorderlessCellFormat(Color foregroundColor, Color backgroundColor, bool bold = false, Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment verticalAlignment = Independentsoft.Office.Spreadsheet.Styles.VerticalAlignment.Center, Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment horizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left, string fontName = "Calibri")
        {
            var patternFill = new Independentsoft.Office.Spreadsheet.Styles.PatternFill();
            patternFill.Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid;
            patternFill.ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor();
            patternFill.ForegroundColor.Color = backgroundColor;

            var fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fill.Pattern = patternFill;

            var dataFont = new Independentsoft.Office.Spreadsheet.Font();
            dataFont.Color = new Independentsoft.Office.Spreadsheet.DataBarColor();
            dataFont.Color.Color = foregroundColor;
            dataFont.Bold = bold;
            dataFont.Name = fontName;

            var dataFormat = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
            dataFormat.Fill = fill;
            dataFormat.Font = dataFont;
            // No Border object is created in this method, and ApplyBorder is false.
            dataFormat.ApplyBorder = false;

            dataFormat.Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment();
            dataFormat.Alignment.HorizontalAlignment = horizontalAlignment;
            dataFormat.Alignment.VerticalAlignment = verticalAlignment;
            dataFormat.Alignment.WrapText = true;

            return dataFormat;
        }
    }
}
