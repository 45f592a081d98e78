/*
 * Builds part of a vulnerability-scan executive summary Word document: a one-line legend of
 * low-severity counts per source (internal, external, agents), and a weekly and a monthly page
 * that each show a vulnerability-over-time chart and a new-versus-resolved chart. Each page entry
 * method first draws two gray rounded rectangles at fixed offsets, then appends body content in a
 * fixed order: a header table with description, spacer paragraphs, an icon-and-title table, a
 * chart image and a legend, once per box. Box geometry is written in Letter values and rewritten
 * for A4 by ConvertLetterToA4Values, while spacer sizes and chart sizes branch on
 * GetReportPaperSize directly. Charts are rendered to bitmaps from the date lists and per-series
 * integer lists held in VulScanExecutiveSummaryReportVariables, then embedded as images. Every
 * label is fetched through IL8NHelper._getstring by key, with English text passed alongside, and
 * all styling comes from the class's shared colour and font constants.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;
using Independentsoft.Office;
namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        //
        // Detailed Vuln Coverage First Page Only vvv
        //
        private static void DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesLegendTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            // Builds one centred row holding one cell at 92 percent of page width. The cell's only
            // paragraph carries the whole legend line, so the three source entries sit inline
            // rather than in separate cells, and their spacing comes from the tab characters
            // appended to the counts.
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 92);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row0 = new Row();
            Cell cell01 = new Cell();
            Paragraph paragraph011 = new Paragraph();
            paragraph011.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell01.Add(paragraph011);
            row0.Add(cell01);
            table.Add(row0);
            // The table goes into the body before any runs are created. The runs below are then
            // added to paragraph011, the same object already placed in cell01.
            doc.Body.Add(table);
            // Each source gets a coloured rounded square from GetRoundedSquareLegendRun: green for
            // internal, blue for external and gray for agents. Each square is added directly
            // before its label in the add sequence at the end of the method.
            Run colorRun010 = GetRoundedSquareLegendRun(COLOR_INTERNALGREEN);
            Run colorRun011 = GetRoundedSquareLegendRun(COLOR_EXTERNALBLUE);
            Run colorRun012 = GetRoundedSquareLegendRun(COLOR_AGENTSGRAY);
            Run textRun010 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S21", "Internal"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            // The internal and external counts end with two tabs so the next coloured square
            // starts further along the line. The agents count is last and has none. For example,
            // an InternalLow of 5 becomes " 5\t\t".
            Run textRun011 = OfficeWordAPIUtil.CreateRun(" " + vars.InternalLow.ToString() + "\t\t", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            // Each count run has Bold set to ExtendedBoolean.False after creation, on top of the
            // flags passed to CreateRun.
            textRun011.Bold = ExtendedBoolean.False;
            Run textRun012 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S22", "External"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun013 = OfficeWordAPIUtil.CreateRun(" " + vars.ExternalLow.ToString() + "\t\t", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            textRun013.Bold = ExtendedBoolean.False;
            Run textRun014 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S49", "Agents"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun015 = OfficeWordAPIUtil.CreateRun(" " + vars.AgentsLow.ToString(), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            textRun015.Bold = ExtendedBoolean.False;
            // This add order defines the visible line: square, label and count for internal, then
            // the same for external, then for agents.
            paragraph011.Add(colorRun010);
            paragraph011.Add(textRun010);
            paragraph011.Add(textRun011);
            paragraph011.Add(colorRun011);
            paragraph011.Add(textRun012);
            paragraph011.Add(textRun013);
            paragraph011.Add(colorRun012);
            paragraph011.Add(textRun014);
            paragraph011.Add(textRun015);
        }
        //
        // Detailed Vuln Coverage First Page Only ^^^
        //

        //
        // Vuln Detection Over Time Weekly Page vvv
        //
        public static void AddVulnerabilityDetectionOverTimeWeeklyPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            // Both background rectangles are added before any text, at fixed vertical offsets of
            // 100 and 486 in Letter values. The headers, charts and legends that follow are pushed
            // down by the spacer paragraphs so they land inside those boxes. Changing any spacer
            // or element height here shifts content relative to the boxes.
            VulnerabilityDetectionOverTimeWeeklyPageOverTimeRoundedRectangle(ref doc, reportStyle);
            VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedRoundedRectangle(ref doc, reportStyle);
            VulnerabilityDetectionOverTimeWeeklyPageMonthToMonthAndSectionTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // A4 gets a taller spacer than Letter (40 versus 24) before the first chart title. The
            // rectangle geometry changes with paper size through ConvertLetterToA4Values, so this
            // spacer is chosen per paper size as well.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 40);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 24);
            }
            VulnerabilityDetectionOverTimeWeeklyPageOverTimeIconTitleWeekOverWeekTable(ref doc);
            // The chart, a 10-point spacer and the four-colour severity legend form the content of
            // the first box.
            VulnerabilityDetectionOverTimeWeeklyPageOverTimeChart(ref doc, reportStyle, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 10);
            VulnerabilityDetectionOverTimeLegend(ref doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // The gap between the first legend and the second title is again larger on A4 (44
            // versus 34), moving the second half down into the lower rectangle.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 44);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 34);
            }
            // The second half mirrors the first, using the new-versus-resolved title, chart and
            // two-entry legend.
            VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedIconTitleWeekOverWeekTable(ref doc);
            VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedChart(ref doc, reportStyle, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 10);
            NewVsResolvedLegend(ref doc);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageOverTimeRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            // HEX_GRAYSPACER is parsed as an HTML colour string by ColorTranslator.FromHtml. The
            // same fill is used for every box on both pages.
            System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            // Geometry is given for Letter paper. ConvertLetterToA4Values takes width, height and
            // both margins by ref and may rewrite them in place for an A4 report, so they must be
            // plain locals set before the call. The corner radius is not passed and stays 48 on
            // both paper sizes.
            int width = 624;
            int height = 378;
            int cornerRadius = 48;
            int marginX = 0;
            int marginY = 100;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle,
                ref width,
                ref height,
                ref marginX,
                ref marginY);
            // The converted values are used here, so on A4 the box is drawn with the rewritten
            // size and offset.
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width,
                height, cornerRadius, col, marginX, marginY);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 378;
            int cornerRadius = 48;
            int marginX = 0;
            // The lower box starts at 486, which is the upper box's top of 100 plus its height of
            // 378 plus an 8-unit gap, all in Letter values before conversion. Changing the height
            // of either box means moving this offset too.
            int marginY = 486;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle,
                ref width,
                ref height,
                ref marginX,
                ref marginY);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width,
                height, cornerRadius, col, marginX, marginY);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table innerTable = OfficeWordAPIUtil.BasicTable();
            // A full-width header row split 60/40. The left cell holds the section title at size
            // 28, and the right cell holds MonthToMonthString right-aligned at size 22.
            innerTable.Width = new Width(TableWidthUnit.Percent, 100);
            Row innerRow = new Row();
            Cell innerCell00 = new Cell();
            innerCell00.Width = new Width(TableWidthUnit.Percent, 60);
            Cell innerCell01 = new Cell();
            innerCell01.Width = new Width(TableWidthUnit.Percent, 40);
            innerRow.Add(innerCell00);
            innerRow.Add(innerCell01);
            OfficeWordAPIUtil.AddRowToTable(innerTable, innerRow);

            Paragraph innerParagraph00 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S127", "Vulnerability Detection Week Over Week"), HorizontalAlignmentType.Left, false,
                false, false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
            innerCell00.Add(innerParagraph00);

            Paragraph innerParagraph01 = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString, HorizontalAlignmentType.Right, false,
                false, false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
            innerCell01.Add(innerParagraph01);

            doc.Body.Add(innerTable);
            // A 12-point empty paragraph separates the header row from the gray description
            // paragraph below it.
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);

            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "A visual narrative of vulnerability trends over time, illustrating detection peaks and remediation efforts to evaluate risk momentum and ongoing progress."), HorizontalAlignmentType.Left, false,
                false, false, RCC_GRAY, 20, ROBOTO_FONT);
            // Line spacing of 320 is set on the description paragraph only, after CreateParagraph
            // has built it.
            OfficeWordAPIUtil.SetParagraphLineSpacing(paragraph, 320);
            doc.Body.Add(paragraph);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageOverTimeIconTitleWeekOverWeekTable(ref WordDocument doc)
        {
            // Two-cell title row at 94 percent width, centred and slightly wider than the 92
            // percent legend tables. The left cell holds a 34 by 34 icon followed by the chart
            // title. The right cell holds a gray right-aligned period label.
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 94);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row00 = new Row();
            Cell cell000 = new Cell();
            Cell cell001 = new Cell();
            row00.Add(cell000);
            row00.Add(cell001);
            table.Add(row00);
            Paragraph paragraph0000 = new Paragraph();
            paragraph0000.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run imgRun000 = OfficeApiUtil.GetRunFromImage(Resources.battery, 34, 34,
                HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            // Two leading spaces keep the title text from touching the icon run placed before it
            // in the same paragraph.
            Run textRun000 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S58", "Vulnerability Over Time"),
                false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            paragraph0000.Add(imgRun000);
            paragraph0000.Add(textRun000);
            cell000.Add(paragraph0000);
            // An 11-point empty paragraph goes into the right cell first, so the period label is
            // that cell's second paragraph and sits below the cell's top.
            OfficeWordAPIUtil.AddEmptyParaFontsize(cell001, 11);
            Paragraph paragraph0010 = new Paragraph();
            paragraph0010.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0010.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            Run textRun00 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S59", "week-over-week"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
            paragraph0010.Add(textRun00);
            cell001.Add(paragraph0010);
            doc.Body.Add(table);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageOverTimeChart(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            // The image is shown 576 wide by chartH high, while the bitmap passed to
            // DateValueChart gets 576 × 3 = 1728 and then chartW. chartW is three times chartH: 3
            // × 282 = 846 for Letter, and 911, one less than 3 × 304, for A4. Change both together
            // to keep the bitmap's proportions matching the displayed size.
            int chartW = 846;
            int chartH = 282;
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                chartW = 911;
                chartH = 304;
            }
            // Colours and series are paired by index: 0 critical, 1 high, 2 medium, 3 low.
            // Reordering one list without the other swaps colours against data.
            // VulnerabilityDetectionOverTimeLegend uses these four colours in the same order.
            List<Color> chartColor = new List<Color>
            {
                COLOR_PIECRITICAL, COLOR_PIEHIGH, COLOR_PIEMEDIUM, COLOR_PIELOW
            };
            List<List<int>> chartValues = new List<List<int>>
            {
                vars.VulnerabilitiesOverTimeCriticalWeeklyList,
                vars.VulnerabilitiesOverTimeHighWeeklyList,
                vars.VulnerabilitiesOverTimeMediumWeeklyList,
                vars.VulnerabilitiesOverTimeLowWeeklyList
            };
            // VulnerabilitiesOverTimeWeeklyDates is passed with the report's DateFormat alongside
            // the four weekly series lists.
            using (Bitmap weekChart = Graphics.DateValueChart(reportStyle.DateFormat,
                vars.VulnerabilitiesOverTimeWeeklyDates,
                chartValues, chartColor, 576 * 3, chartW))
            {
                // The run is built from the bitmap inside the using block, and weekChart is
                // disposed when the block ends. Any further use of the bitmap has to stay inside
                // the block.
                Run chartRun000 = OfficeApiUtil.GetRunFromImage(weekChart, 576, chartH,
                    HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
                Paragraph paragraph000 = new Paragraph();
                paragraph000.Add(chartRun000);
                // The paragraph is centred so the 576-wide image sits in the middle of the page,
                // inside the gray box.
                paragraph000.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(paragraph000);
            }
        }
        private static void VulnerabilityDetectionOverTimeLegend(ref WordDocument doc)
        {
            // Four equal 25 percent cells in a 92 percent centred table, one severity per cell.
            // Each cell holds a colour square followed by its localized label.
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 92);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row000 = new Row();
            Cell cell0000 = new Cell();
            Cell cell0001 = new Cell();
            Cell cell0002 = new Cell();
            Cell cell0003 = new Cell();
            cell0000.Width = new Width(TableWidthUnit.Percent, 25);
            cell0001.Width = new Width(TableWidthUnit.Percent, 25);
            cell0002.Width = new Width(TableWidthUnit.Percent, 25);
            cell0003.Width = new Width(TableWidthUnit.Percent, 25);
            Paragraph paragraph0000 = new Paragraph();
            Paragraph paragraph0001 = new Paragraph();
            Paragraph paragraph0002 = new Paragraph();
            Paragraph paragraph0003 = new Paragraph();
            paragraph0000.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0001.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0002.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0003.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell0000.Add(paragraph0000);
            cell0001.Add(paragraph0001);
            cell0002.Add(paragraph0002);
            cell0003.Add(paragraph0003);
            row000.Add(cell0000);
            row000.Add(cell0001);
            row000.Add(cell0002);
            row000.Add(cell0003);
            table.Add(row000);
            doc.Body.Add(table);
            Run colorRun0000 = GetRoundedSquareLegendRun(COLOR_PIECRITICAL);
            Run colorRun0001 = GetRoundedSquareLegendRun(COLOR_PIEHIGH);
            Run colorRun0002 = GetRoundedSquareLegendRun(COLOR_PIEMEDIUM);
            Run colorRun0003 = GetRoundedSquareLegendRun(COLOR_PIELOW);
            // Each label starts with a space so its text does not touch the coloured square before
            // it.
            Run textRun0000 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S29", "Critical"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun0001 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S30", "High"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun0002 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S31", "Medium"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun0003 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S32", "Low"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            // Squares and labels are paired per cell in the same critical, high, medium, low order
            // as the chart's colour list.
            paragraph0000.Add(colorRun0000);
            paragraph0000.Add(textRun0000);
            paragraph0001.Add(colorRun0001);
            paragraph0001.Add(textRun0001);
            paragraph0002.Add(colorRun0002);
            paragraph0002.Add(textRun0002);
            paragraph0003.Add(colorRun0003);
            paragraph0003.Add(textRun0003);
        }
        /// <summary>
        /// The same two-cell layout as the over-time title table, with a different icon and title.
        /// The right cell reuses the S59 week-over-week label and the 11-point spacer before it.
        /// </summary>
        private static void VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedIconTitleWeekOverWeekTable(ref WordDocument doc)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 94);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row00 = new Row();
            Cell cell000 = new Cell();
            Cell cell001 = new Cell();
            row00.Add(cell000);
            row00.Add(cell001);
            table.Add(row00);
            Paragraph paragraph0000 = new Paragraph();
            paragraph0000.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run imgRun000 = OfficeApiUtil.GetRunFromImage(Resources.yieldsigntrianglecirclenewresolved, 34, 34,
                HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run textRun000 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S62", "New vs. Resolved Vulnerabilities"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            paragraph0000.Add(imgRun000);
            paragraph0000.Add(textRun000);
            cell000.Add(paragraph0000);
            OfficeWordAPIUtil.AddEmptyParaFontsize(cell001, 11);
            Paragraph paragraph0010 = new Paragraph();
            paragraph0010.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0010.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            Run textRun00 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S59", "week-over-week"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
            paragraph0010.Add(textRun00);
            cell001.Add(paragraph0010);
            doc.Body.Add(table);
        }
        private static void VulnerabilityDetectionOverTimeWeeklyPageNewVsResolvedChart(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            int chartW = 846;
            int chartH = 282;
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                chartW = 911;
                chartH = 304;
            }
            // Two series are paired by index: new in red and resolved in green.
            // NewVsResolvedLegend uses these two colours in this order.
            List<Color> chartColor = new List<Color>
            {
                COLOR_REDDANGER, COLOR_GREENDANGER
            };
            List<List<int>> chartValues = new List<List<int>>
            {
                vars.NewVsResolvedNewWeeklyList,
                vars.NewVsResolvedResolvedWeeklyList
            };
            // The render and display sizes are the same as in the over-time chart, so both charts
            // take the same space in their boxes. Only the dates, series and colours differ.
            using (Bitmap weekChart = Graphics.DateValueChart(reportStyle.DateFormat,
                vars.NewVsResolvedWeeklyDates,
                chartValues, chartColor, 576 * 3, chartW))
            {
                Run chartRun000 = OfficeApiUtil.GetRunFromImage(weekChart, 576, chartH,
                    HorizontalAlignmentType.Center, System.Drawing.Imaging.ImageFormat.Png);
                Paragraph paragraph000 = new Paragraph();
                paragraph000.Add(chartRun000);
                paragraph000.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(paragraph000);
            }
        }
        private static void NewVsResolvedLegend(ref WordDocument doc)
        {
            // Keeps the four quarter-width cells of the severity legend but fills only the first
            // two. New and Resolved therefore sit at the same positions as Critical and High in
            // the legend above. Cells 2 and 3 receive no paragraph.
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 92);
            table.Alignment = HorizontalAlignmentType.Center;
            Row row000 = new Row();
            Cell cell0000 = new Cell();
            Cell cell0001 = new Cell();
            Cell cell0002 = new Cell();
            Cell cell0003 = new Cell();
            cell0000.Width = new Width(TableWidthUnit.Percent, 25);
            cell0001.Width = new Width(TableWidthUnit.Percent, 25);
            cell0002.Width = new Width(TableWidthUnit.Percent, 25);
            cell0003.Width = new Width(TableWidthUnit.Percent, 25);
            Paragraph paragraph0000 = new Paragraph();
            Paragraph paragraph0001 = new Paragraph();
            paragraph0000.VerticalTextAlignment = VerticalTextAlignment.Center;
            paragraph0001.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell0000.Add(paragraph0000);
            cell0001.Add(paragraph0001);
            row000.Add(cell0000);
            row000.Add(cell0001);
            row000.Add(cell0002);
            row000.Add(cell0003);
            table.Add(row000);
            doc.Body.Add(table);
            Run colorRun0000 = GetRoundedSquareLegendRun(COLOR_REDDANGER);
            Run colorRun0001 = GetRoundedSquareLegendRun(COLOR_GREENDANGER);
            // Labels are fetched by keys S63 and S64 and prefixed with a space, like the severity
            // labels.
            Run textRun0000 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S63", "New"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run textRun0001 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S64", "Resolved"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            paragraph0000.Add(colorRun0000);
            paragraph0000.Add(textRun0000);
            paragraph0001.Add(colorRun0001);
            paragraph0001.Add(textRun0001);
        }
        //
        // Vuln Detection Over Time Weekly Page ^^^
        //
        //
        // Vuln Detection Over Time Monthly Page
        //
        public static void AddVulnerabilityDetectionOverTimeMonthlyPage(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, IReportStyle reportStyle)
        {
            // The monthly page follows the weekly sequence step for step, with the same spacer
            // sizes per paper size and the same two shared legend methods. Only the title tables
            // and charts are monthly variants. These chart methods take vars before reportStyle,
            // the reverse of the weekly ones.
            VulnerabilityDetectionOverTimeMonthlyPageOverTimeRoundedRectangle(ref doc, reportStyle);
            VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedRoundedRectangle(ref doc, reportStyle);
            VulnerabilityDetectionOverTimeMonthlyPageMonthToMonthAndSectionTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // The same 40 versus 24 A4/Letter split as the weekly page. The boxes drawn by the
            // monthly rectangle methods have identical geometry, so the spacing must match.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 40);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 24);
            }
            VulnerabilityDetectionOverTimeMonthlyPageOverTimeIconTitleMonthOverMonthTable(ref doc);
            VulnerabilityDetectionOverTimeMonthlyPageOverTimeChart(ref doc, vars, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 10);
            VulnerabilityDetectionOverTimeLegend(ref doc);
            OfficeWordAPIUtil.AddEmptyPara(doc);
            // The same 44 versus 34 gap as on the weekly page, moving the new-versus-resolved half
            // into the lower box.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 44);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 34);
            }
            VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedIconTitleMonthOverMonthTable(ref doc);
            VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedChart(ref doc, vars, reportStyle);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 10);
            NewVsResolvedLegend(ref doc);
        }
        private static void VulnerabilityDetectionOverTimeMonthlyPageOverTimeRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            // The monthly upper box repeats the weekly geometry exactly: 624 by 378 at offset 100
            // with corner radius 48, converted for A4 in place before drawing.
            System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 378;
            int cornerRadius = 48;
            int marginX = 0;
            int marginY = 100;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle,
                ref width,
                ref height,
                ref marginX,
                ref marginY);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width,
                height, cornerRadius, col, marginX, marginY);
        }
        private static void VulnerabilityDetectionOverTimeMonthlyPageNewVsResolvedRoundedRectangle(ref WordDocument doc, IReportStyle reportStyle)
        {
            System.Drawing.Color col = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 378;
            int cornerRadius = 48;
            int marginX = 0;
            // The lower box again starts at 486, that is 100 + 378 + 8, keeping the monthly page
            // layout identical to the weekly one.
            int marginY = 486;
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle,
                ref width,
                ref height,
                ref marginX,
                ref marginY);
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width,
                height, cornerRadius, col, marginX, marginY);
        }
    }
}
