/*
 * Builds a fixed set of spreadsheet cell formats once, when the object is constructed, and exposes
 * them as read-only properties for report code to apply to cells. Title, subtitle and text formats
 * only set font size and weight. Header and alternating-row formats share one thin light-blue top
 * and bottom border and differ in their solid fill colour. Plain and alternating rows both wrap
 * text and align it to the top, so the two can be used in turn to band table rows.
 */
using System.Drawing;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using Font = Independentsoft.Office.Spreadsheet.Font;

namespace NetworkAssessment.Reports.Util.Excel
{
    public class StandardExcelFormats
    {
        public CellFormat TitleFormat { get; private set; }
        public CellFormat SubtitleFormat { get; private set; }

        public CellFormat TextFormat { get; private set; }

        public CellFormat HeaderFormat { get; private set; }

        public CellFormat RowFormat { get; private set; }

        public CellFormat AltRowFormat { get; private set; }

        public StandardExcelFormats()
        {
            // All formats are created here, so every property is already set once the constructor
            // returns and callers never see a null format.
            GetCellFormats();
        }

        private void GetCellFormats()
        {
            TitleFormat = new CellFormat
            {
                Font = new Font()
                {
                    Size = 20,
                    Bold = true
                }
            };

            SubtitleFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Size = 12,
                    Bold = true
                }
            };

            TextFormat = new CellFormat()
            {
                Font= new Font()
                {
                    Size = 9
                }
            };

            // One border value is built and assigned to the top and bottom edges of both the
            // header and the alternating-row formats, so those edges draw the same line.
            var blueBorder = new Border(new BorderColor(ColorTranslator.FromHtml("#8EA9DB")), BorderStyle.Thin);

            // Header cells get bold white text on a solid darker blue fill, framed above and below
            // by the shared border.
            HeaderFormat = new CellFormat()
            {
                Font = new Font()
                {
                    Color = new DataBarColor(Color.White),
                    Bold = true
                },
                Border = new CellBorder()
                {
                    Top = blueBorder,
                    Bottom = blueBorder
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#4472C4"))
                    }
                }
            };

            // Plain rows have no fill or border. Paired with AltRowFormat, which has both, this
            // gives striped tables.
            RowFormat = new CellFormat()
            {
                Alignment = new CellAlignment
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top
                }
            };

            // Alignment matches RowFormat, so only the fill and borders change from one row to the
            // next.
            AltRowFormat = new CellFormat()
            {
                Alignment = new CellAlignment
                {
                    WrapText = true,
                    VerticalAlignment = VerticalAlignment.Top
                },
                Border = new CellBorder()
                {
                    Top = blueBorder,
                    Bottom = blueBorder
                },
                Fill = new Fill()
                {
                    Pattern = new PatternFill()
                    {
                        Type = PatternType.Solid,
                        ForegroundColor = new ForegroundColor(ColorTranslator.FromHtml("#D9E1F2"))
                    }
                }
            };
        }
    }
}
