/*
 * Builds the Vulnerability Coverage Summary page of the executive summary Word document. The
 * public entry point first places absolutely positioned shapes: tinted rounded rectangles, a
 * severity highlight box and a donut chart bitmap. It then appends tables and paragraphs to the
 * body in normal flow, using empty paragraphs of chosen font sizes as vertical spacers so that
 * each block lands over its shape. vars.Severity drives the colours, the icon and the severity
 * label. The highlight step writes vars.SeverityText, which the header table reads later, so the
 * highlight must run before that table.
 */
using NetworkAssessment.Properties;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Pictures;
using Independentsoft.Office.Word.TextBoxes;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.VmlDrawings;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using NetworkAssessment.IL8N;
using System.Drawing.Imaging;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        /// <summary>
        /// Shapes are added before any flowing content, and each flow block follows a spacer sized
        /// for the paper. Changing a spacer's font size, or the order of the calls, moves every
        /// later block relative to the fixed rectangles behind it.
        /// </summary>
        public static void AddVulnerabilityCoverageSummaryPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            VulnerabilityCoverageSummaryOverallRiskRoundedRectangle(ref doc, vars, reportStyle);
            VulnerabilityCoverageSummaryOverallRiskSeverityHighlight(ref doc, vars, reportStyle);
            VulnerabilityCoverageSummaryDevicesScannedRoundRectangle(ref doc, reportStyle);
            VulnerabilityCoverageSummaryScansPerformedRoundRectangle(ref doc, reportStyle);
            VulnerabilityCoverageSummaryVulnerabilitiesResolvedRoundRectangle(ref doc, reportStyle);
            VulnerabilityCoverageSummaryVulnerabilitiesDetectedBySeverityRoundRectangle(ref doc, reportStyle);
            VulnerabilityCoverageSummaryKnownExploitedVulnerabilitiesDetectedRoundRectangle(ref doc, reportStyle);
            VulnerabilityCoverageSummaryVulnerabilitiesDetectedByDeviceImage(ref doc, vars, reportStyle);

            // This title block is the first flowing content, so it starts at the top of the body
            // above the first rectangle.
            VulnerabilityCoverageSummaryVulnerabilityPostureOverviewMonthToMonthAndSectionTextTable(ref doc, vars);
            // A4 gets a larger gap (62 versus 46). The shapes' coordinates are converted for A4,
            // so the flowing text has to be pushed down to match.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 62);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 46);
            }
            // The 1-point spacer below keeps the header row and the severity table visually joined
            // while still separating them as two tables.
            VulnerabilityCoverageSummaryIconOverallRiskAndSeverityHeaderTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
            VulnerabilityCoverageSummarySeverityTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 40);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 28);
            }
            // Sits inside the full-width devices-scanned rectangle drawn at y = 218.
            VulnerabilityCoverageSummaryDevicesScannedTotalDevicesTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 4);

            // Its 4-point and 20-point spacers bracket the bar so the vulnerable/secure table sits
            // directly below it within the same rectangle.
            VulnerabilityCoverageSummaryRedGreenBar(ref doc, vars, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 20);

            // The trailing spacers (11, then 57 on A4 or 36 on Letter) move the flow down into the
            // two side-by-side rectangles that start at y = 341.
            VulnerabilityCoverageSummaryVulnerableDevicesSecureDevicesTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 11);
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 57);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 36);
            }
            // Three text-row tables share the scans-performed and vulnerabilities-resolved
            // rectangles. Mixed spacers (34, an empty default paragraph, 13) set the distance
            // between rows.
            VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedTable(ref doc, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
            VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedSecondTextRowTable(ref doc, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 34);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 13);
            VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedThirdTextRowTable(ref doc, vars, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 10);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // On A4 the final gap is two sized spacers (26 and 82). Letter uses a default-size
            // empty paragraph plus 60, so the last table reaches the rectangles at y = 606.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 26);
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 82);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 60);
            }
            // Last block on the page; it fills the two lower rectangles for detections by device
            // and known exploited vulnerabilities.
            VulnerabilityCoverageSummaryVulnerabilitiesDetectedByDeviceKnownExploitedVulnerabilitiesDetectedTable(ref doc, reportStyle, vars);
        }

        /// <summary>
        /// Full-width band behind the overall risk area. Its fill colour comes from the public
        /// severity colour helper, so the same choice can be reused elsewhere.
        /// </summary>
        private static void VulnerabilityCoverageSummaryOverallRiskRoundedRectangle(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(GetOverallRiskRoundedRectangleColorHex(vars));
            int width = 624;
            int height = 106;
            int shadowDepth = 48;
            int x = 0;
            int y = 101;
            // Coordinates are given in Letter terms and passed by reference, so the report style's
            // converter may rewrite them for A4 before drawing.
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 0);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Critical, High and Medium each map to their own colour. Any other severity, for example
        /// Low, falls through to the low constant set first.
        /// </summary>
        public static string GetOverallRiskRoundedRectangleColorHex(VulScanExecutiveSummaryReportVariables vars)
        {
            // Starting from the low value means an unmatched severity never leaves the string
            // empty.
            string hex = HEX_OVERALLRISKROUNDEDRECTANGLELOW;
            if (vars.Severity == Severity.Critical)
            {
                hex = "#811508"; 
            }
            else if (vars.Severity == Severity.High)
            {
                hex = HEX_OVERALLRISKROUNDEDRECTANGLEHIGH;
            }
            else if (vars.Severity == Severity.Medium)
            {
                hex = "#D97008"; 
            }

            return hex;
        }

        /// <summary>
        /// Draws a bordered rounded box for the severity area and, as a side effect, stores the
        /// localized severity label in vars.SeverityText for the header table.
        /// </summary>
        private static void VulnerabilityCoverageSummaryOverallRiskSeverityHighlight(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            Color highlightColor = ColorTranslator.FromHtml(HEX_BGLOW);
            // SeverityText is assigned only for Critical, High and Medium. For any other severity
            // the existing value is left as it was, while the colour stays at the low background.
            if (vars.Severity == Severity.Critical) { highlightColor = ColorTranslator.FromHtml(HEX_BGCRITICAL); vars.SeverityText = IL8NHelper._getstring(category, "S29", "Critical"); }
            else if (vars.Severity == Severity.High) { highlightColor = ColorTranslator.FromHtml(HEX_BGHIGH); vars.SeverityText = IL8NHelper._getstring(category, "S30", "High"); }
            else if (vars.Severity == Severity.Medium) { highlightColor = ColorTranslator.FromHtml(HEX_BGMEDIUM); vars.SeverityText = IL8NHelper._getstring(category, "S31", "Medium"); }
            int indentationFromPageLeft = 72;
            int shadowDepth = 32;
            int borderWidth = 3;
            int width = 538;
            int height = 118;
            // A4 makes the box narrower but taller (518 by 130 instead of 538 by 118). Unlike the
            // other shapes, these sizes are set directly rather than passed through the converter.
            if(reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                width = 518;
                height = 130;
            }
            // Placed by indentation from the page's left edge (72) rather than by x/y coordinates
            // like the filled rectangles.
            OfficeWordAPIUtil.AddRoundedRectangle(ref doc, indentationFromPageLeft, shadowDepth, borderWidth, highlightColor, width, height);
        }

        /// <summary>
        /// Second full-width band, 624 wide. It starts at y = 218, which is 11 below the end of the
        /// overall risk band (101 + 106 = 207).
        /// </summary>
        private static void VulnerabilityCoverageSummaryDevicesScannedRoundRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 112;
            int shadowDepth = 48;
            int x = 0;
            int y = 218;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 0);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Left half of the middle row: 304 wide at x = 0. The right half starts at x = 320,
        /// leaving a 16-unit gutter, and 320 + 304 = 624 matches the full-band width.
        /// </summary>
        private static void VulnerabilityCoverageSummaryScansPerformedRoundRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 304;
            int height = 254;
            int shadowDepth = 24;
            int x = 0;
            int y = 341;
            // The last converter argument here is 2, while the bottom row uses 1 and the
            // full-width bands use 0, so each row can be converted differently for A4.
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 2);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Right-hand partner of the scans-performed rectangle, with the same size and y, and
        /// offset to x = 320.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerabilitiesResolvedRoundRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 304;
            int height = 254;
            int shadowDepth = 24;
            // x = 320 equals 304 + 16, placing this box just right of the left box plus the
            // gutter.
            int x = 320;
            int y = 341;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 2);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Bottom row starts at y = 606, which is 11 below the middle row's end (341 + 254 = 595),
        /// keeping the same spacing as the bands above.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerabilitiesDetectedBySeverityRoundRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 304;
            int height = 254;
            int shadowDepth = 24;
            int x = 0;
            int y = 606;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 1);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Right-hand partner of the bottom-left rectangle at x = 320, y = 606.
        /// </summary>
        private static void VulnerabilityCoverageSummaryKnownExploitedVulnerabilitiesDetectedRoundRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            Color roundedRectangleColor = ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 304;
            int height = 254;
            int shadowDepth = 24;
            int x = 320;
            int y = 606;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref x, ref y, 0, 1);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, shadowDepth, roundedRectangleColor, x, y);
        }

        /// <summary>
        /// Renders the donut chart with its legend into an 810 by 447 bitmap and places it at a
        /// fixed position inside the overall risk area.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerabilitiesDetectedByDeviceImage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            int imgXPos = 270;
            int imgYPos = 149;
            int csvIndentationFromPaper = 19;
            int transMaxWidth = 690;
            // Legend labels are localized and passed in the fixed order Total, Critical, High,
            // Medium, Low. The chart builder receives them as a list, so reordering here changes
            // what its legend shows.
            List<string> legendTextList = new List<string>() { IL8NHelper._getstring(category, "S28", "Total"), IL8NHelper._getstring(category, "S29", "Critical"), IL8NHelper._getstring(category, "S30", "High"), IL8NHelper._getstring(category, "S31", "Medium"), IL8NHelper._getstring(category, "S32", "Low") };
            // A4 uses a smaller indentation (15 versus 19) and a larger maximum width (752 versus
            // 690) for the image.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                csvIndentationFromPaper = 15;
                transMaxWidth = 752;
            }
            // The bitmap is disposed when the using block ends, so AddBitmapXY must have finished
            // reading it before it returns.
            using (Bitmap devicesVulnerable = GraphicsForDonut.CreateDonutChartBitmapWithLegend(vars, 810, 447, legendTextList))
            {
                OfficeWordAPIUtil.AddBitmapXY(ref doc, imgXPos, imgYPos, csvIndentationFromPaper, transMaxWidth, devicesVulnerable);
            }
        }
        /// <summary>
        /// Writes the page title and the month-to-month string on one row, then a justified grey
        /// description paragraph below it.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerabilityPostureOverviewMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // The table spans the full text width; the 60/40 cell split keeps the title on the
            // left and the right-aligned date text on the right.
            table.Width = new Width(TableWidthUnit.Pct, 100);
            Row row = new Row();
            Cell cell1 = new Cell();
            cell1.Width = new Width(TableWidthUnit.Pct, 60);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Pct, 40);
            row.Add(cell1);
            row.Add(cell2);
            // The row is added before the cells are filled; the cells are then populated through
            // the same references.
            OfficeWordAPIUtil.AddRowToTable(table, row);

            Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S119", "Vulnerability Coverage Summary"),
                HorizontalAlignmentType.Left, false, false, false, RCC_BLACK, 28, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            cell1.Add(paragraph1);

            Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString,
                HorizontalAlignmentType.Right, false, false, false, RCC_BLACK, 22, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            cell2.Add(paragraph2);

            // The table goes into the body before the spacer and description, so they follow it in
            // that order.
            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);

            // Justified alignment (Both) spreads the description across the full width.
            Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(
                IL8NHelper._getstring(category, "S11", "A consolidated view of the organization's security status, reflecting the overall risk environment and effectiveness of vulnerability management during the reporting period."),
                HorizontalAlignmentType.Both, false, false, false, RCC_GRAY, 20, VulScanExecutiveSummaryReport.ROBOTO_FONT);
            // Line spacing of 320 is set on the paragraph before it is added to the body.
            OfficeWordAPIUtil.SetParagraphLineSpacing(paragraph3, 320);
            doc.Body.Add(paragraph3);
        }

        /// <summary>
        /// Builds a centred two-cell row: the severity icon with the "Overall Risk" label on the
        /// left, and the coloured severity word on the right.
        /// </summary>
        private static void VulnerabilityCoverageSummaryIconOverallRiskAndSeverityHeaderTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // At 94% of the width and centred, the row is inset from the edges so it sits inside
            // the severity highlight box.
            table.Width = new Width(TableWidthUnit.Pct, 94);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row = new Row();
            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            // Only the second cell has a width (11%); the first cell takes the rest of the row.
            cell2.Width = new Width(TableWidthUnit.Pct, 11);
            row.Add(cell1);
            row.Add(cell2);
            table.Add(row);

            Paragraph paragraph1 = new Paragraph();
            paragraph1.VerticalTextAlignment = VerticalTextAlignment.Center;
            // The icon and the text run share one vertically centred paragraph, and the two
            // leading spaces in the label separate the text from the icon.
            Run imgRun = GetOverallRiskSeverityIconRun(vars);
            Run textRun = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S12", "Overall Risk"), false, false, false,
                RCC_BLACK, 22, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            paragraph1.Add(imgRun);
            paragraph1.Add(textRun);
            cell1.Add(paragraph1);

            // A 9-point empty paragraph comes first in the cell and pushes the severity word down
            // so it lines up with the icon row.
            OfficeWordAPIUtil.AddEmptyParaFontsize(cell2, 9);

            Paragraph paragraph2 = new Paragraph();
            paragraph2.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // Text colour comes from the same severity branching used for the rectangles, and the
            // text itself is the SeverityText set earlier by the highlight step.
            RunContentColor runContentColor = GetSeverityHeaderRunContentColor(vars);
            Run textRun2 = OfficeWordAPIUtil.CreateRun(vars.SeverityText, false, false, false,
                runContentColor, 24, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            paragraph2.Add(textRun2);
            cell2.Add(paragraph2);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Maps severity to a Word run colour for the severity header. Critical, High and Medium
        /// each have their own value; any other severity uses the low colour.
        /// </summary>
        public static RunContentColor GetSeverityHeaderRunContentColor(VulScanExecutiveSummaryReportVariables vars)
        {
            // The System.Drawing colour is wrapped in the Word library's colour type, and then in
            // a RunContentColor, as run creation requires.
            RunContentColor runContentColor = new RunContentColor(new Independentsoft.Office.Word.Color(ColorTranslator.FromHtml(HEX_SEVERITYHEADERLOW)));
            if (vars.Severity == Severity.Critical) { runContentColor = new RunContentColor(new Independentsoft.Office.Word.Color(ColorTranslator.FromHtml(HEX_SEVERITYHEADERCRITICAL))); }
            else if (vars.Severity == Severity.High) { runContentColor = new RunContentColor(new Independentsoft.Office.Word.Color(ColorTranslator.FromHtml("#811508"))); }
            else if (vars.Severity == Severity.Medium) { runContentColor = new RunContentColor(new Independentsoft.Office.Word.Color(ColorTranslator.FromHtml(HEX_SEVERITYHEADERMEDIUM))); }
            return runContentColor;
        }

        /// <summary>
        /// Wraps the severity bitmap as an inline 34 by 34 PNG image run, aligned left, so it can
        /// share a paragraph with text.
        /// </summary>
        private static Run GetOverallRiskSeverityIconRun(VulScanExecutiveSummaryReportVariables vars)
        {
            // Any change to the icon size here also affects how the label beside it lines up
            // vertically.
            Run run = OfficeApiUtil.GetRunFromImage(GetOverallRiskSeverityBitmap(vars), 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);

            return run;
        }

        /// <summary>
        /// Chooses one of four yield-sign bitmaps from the project resources by severity, with the
        /// low icon as the default.
        /// </summary>
        public static Bitmap GetOverallRiskSeverityBitmap(VulScanExecutiveSummaryReportVariables vars)
        {
            // Starts from the low bitmap, so a severity other than Critical, High or Medium still
            // returns an image.
            Bitmap bmp = Resources.yieldsignlow;
            if (vars.Severity == Severity.Critical) { bmp = Resources.yieldsigncritical; }
            else if (vars.Severity == Severity.High) { bmp = Resources.yieldsignhigh; }
            else if (vars.Severity == Severity.Medium) { bmp = Resources.yieldsignmedium; }

            return bmp;
        }
    }
}
