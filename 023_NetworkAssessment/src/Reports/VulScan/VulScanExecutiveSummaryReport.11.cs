/*
 * Builds the "Most Recent Internal Scans" and "Most Recent External Scans" appendix sections of
 * the vulnerability scan executive summary Word report, appending tables, images and spacer
 * paragraphs straight to doc.Body. For each scan kind, a title-table method (battery icon, title
 * and an optional severity colour legend) pairs with a body method. The body method renders either
 * one fixed-height "no scans" placeholder table, when the scan list exists but is empty, or
 * exactly five rows built from the first five scans. Each row is a date/totals/devices table, a
 * severity bar chart image, a thin separator line and spacer paragraphs. Body elements appear in
 * the order they are added, so call order decides layout, and paper size (A4 or not) switches
 * heights, widths and spacer sizes throughout.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Imaging;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {

        #region APPENDIX: MOST RECENT INTERNAL AND EXTERNAL SCANS

        /// <summary>
        /// Appends the heading table for the internal scans section: a two-column row whose left
        /// cell holds the battery icon and the localized title, and whose right cell holds the
        /// severity legend only when there is at least one internal scan.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentInternalScansIconTitleTable(
            ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // Every table in this section is 94 percent wide and centred, so the heading, scan
            // rows, placeholder and separator lines share the same left and right edges.
            table.Width = new Width(TableWidthUnit.PCT, 94);
            table.Alignment = HorizontalAlignmentType.CENTER;
            Row topRow = new Row();
            Cell leftCell = new Cell();
            Cell rightCell = new Cell();
            leftCell.Width = new Width(TableWidthUnit.PCT, 50);
            rightCell.Width = new Width(TableWidthUnit.PCT, 50);
            topRow.Add(leftCell);
            topRow.Add(rightCell);
            table.Add(topRow);

            Paragraph topRowLeftSide = new Paragraph();
            topRowLeftSide.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
            // The battery image is placed at 34 by 34 and rendered as PNG; the title run below is
            // drawn at size 24 in the medium Roboto weight.
            Run batteryRun = OfficeApiUtil.GetRunFromImage(NetworkAssessment.Properties.Resources.battery, 34, 34, HorizontalAlignmentType.LEFT, System.Drawing.Imaging.ImageFormat.Png);
            Run internalScansTitleRun = OfficeWordAPIUtil.CreateRun(
                "  " + IL8NHelper._getstring(category, "S73", "Most Recent Internal Scans"),
                false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            topRowLeftSide.Add(batteryRun);
            topRowLeftSide.Add(internalScansTitleRun);
            leftCell.Add(topRowLeftSide);

            // This spacer paragraph is added before the legend check, so the right cell still
            // holds a paragraph when no legend is drawn, because a Word table cell must contain at
            // least one paragraph.
            OfficeWordAPIUtil.AddEmptyParaFontsize(rightCell, 12);

            // The legend is skipped when vars is null, when the list is null, or when it is empty,
            // leaving only the spacer in the right cell.
            if (vars != null && vars.MostRecentInternalScans != null
                && vars.MostRecentInternalScans.Count > 0)
            {
                Paragraph topRowRightSide = new Paragraph();
                topRowRightSide.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                topRowRightSide.HorizontalTextAlignment = HorizontalAlignmentType.RIGHT;

                // The swatches are appended below in Critical, High, Medium, Low order, each
                // directly followed by its label, so the legend reads left to right from most to
                // least severe.
                Run squareCriticalRun = GetRoundedSquareLegendRun(COLOR_PIECRITICAL);
                Run squareHighRun = GetRoundedSquareLegendRun(COLOR_PIEHIGH);
                Run squareMediumRun = GetRoundedSquareLegendRun(COLOR_PIEMEDIUM);
                Run squareLowRun = GetRoundedSquareLegendRun(COLOR_PIELOW);
                // Non-breaking spaces pad each label, one before and two after, so a swatch stays
                // attached to its word and the legend does not wrap between a colour and its
                // label.
                Run criticalRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S29", "Critical") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                Run highRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S30", "High") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                Run mediumRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S31", "Medium") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                // Low is the last legend entry, so it gets only the leading non-breaking space and
                // no trailing gap.
                Run lowRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S32", "Low"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);

                topRowRightSide.Add(squareCriticalRun);
                topRowRightSide.Add(criticalRun);
                topRowRightSide.Add(squareHighRun);
                topRowRightSide.Add(highRun);
                topRowRightSide.Add(squareMediumRun);
                topRowRightSide.Add(mediumRun);
                topRowRightSide.Add(squareLowRun);
                topRowRightSide.Add(lowRun);

                rightCell.Add(topRowRightSide);
            }

            // The whole heading table is appended only after it is fully built, so it lands in the
            // body after whatever the caller added before this call.
            doc.Body.Add(table);
            return;
        }

        /// <summary>
        /// Appends the internal scans body. A non-null, empty list gives one placeholder table with
        /// an image and a "no scans" message. Any other case renders five fixed rows, filling the
        /// first ones from the list and leaving the rest blank, then adds trailing padding that
        /// depends on how many scans were present.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentInternalScans(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            // Only a list that exists and has zero entries takes the placeholder path; a null vars
            // or null list goes to the five-row branch instead.
            if (vars != null && vars.MostRecentInternalScans != null
                && vars.MostRecentInternalScans.Count == 0)
            {
                Table emptyTable = OfficeWordAPIUtil.BasicTable();
                emptyTable.Width = new Width(TableWidthUnit.PCT, 94);
                emptyTable.Alignment = HorizontalAlignmentType.CENTER;

                Row topRow = new Row();

                //Oct 30 2021, change row height
                int rowHeight = 4864;
                // A4 gets a taller exact row height than the default size, 5170 instead of 4864,
                // so the placeholder fills the space the five scan rows would take on that paper.
                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    rowHeight = 5170;
                }
                // HeightRule.EXACTLY pins the row to rowHeight whatever the cell holds, so the
                // placeholder's size does not depend on the image or message length.
                topRow.Height = new RowHeight(HeightRule.EXACTLY, rowHeight);
                Cell leftCell = new Cell();
                leftCell.Width = new Width(TableWidthUnit.PCT, 100);
                leftCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                topRow.Add(leftCell);
                emptyTable.Add(topRow);

                Paragraph leftParagraphRun = new Paragraph();
                leftParagraphRun.HorizontalTextAlignment = HorizontalAlignmentType.CENTER;
                leftParagraphRun.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                // The empty-box image is placed at 211 by 80 and centred in the single full-width
                // cell.
                Run emptyBoxRun = OfficeApiUtil.GetRunFromImage(NetworkAssessment.Properties.Resources.emptybox,
                    211, 80, HorizontalAlignmentType.CENTER, System.Drawing.Imaging.ImageFormat.Png);
                leftParagraphRun.Add(emptyBoxRun);
                leftCell.Add(leftParagraphRun);

                // A blank paragraph separates the image from the gray message text beneath it.
                OfficeWordAPIUtil.AddEmptyPara(leftCell);
                Paragraph noScans = OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S136", "No internal vulnerability scans were performed during the selected reporting period"),
                        HorizontalAlignmentType.CENTER,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);
                leftCell.Add(noScans);

                doc.Body.Add(emptyTable);
            }
            else
            {
                //Instantiate a cell border style for the first four rows
                BottomBorder tableSpacingLine = new BottomBorder();
                // One border object, a single gray line of width 8, is built once and assigned to
                // the spacing cell of each of the first four rows.
                tableSpacingLine.Style = StandardBorderStyle.SINGLE;
                tableSpacingLine.Width = 8;
                tableSpacingLine.Color = IOWC_GRAYSPACER;

                //Don't add spacing line separator at end there is no row to trace it to

                //If scans datetime is missing fill in up to 4 "EMPTY" rows (spacing looks bad if not full 5 rows)
                int lastPopulatedIndex = 0;
                // lastPopulatedIndex is the zero-based index of the last scan in the list, e.g. 3
                // scans give 2. It stays 0 when the list is empty; the padding method checks the
                // count again itself.
                if (vars.MostRecentInternalScans.Count > 0)
                {
                    lastPopulatedIndex = vars.MostRecentInternalScans.Count - 1;
                }
                // The loop always emits exactly five rows: scans past the fifth are not shown, and
                // missing positions become rows with empty text so the section keeps the same
                // height.
                for (int scansIteration = 0; scansIteration < 5; scansIteration++)
                {
                    // Each scan row is its own one-row table with two half-width, vertically
                    // centred cells: date and total on the left, scanned devices right-aligned on
                    // the right.
                    Table internalScan1Table = OfficeWordAPIUtil.BasicTable();
                    internalScan1Table.Width = new Width(TableWidthUnit.PCT, 94);
                    internalScan1Table.Alignment = HorizontalAlignmentType.CENTER;
                    Row topRow = new Row();

                    Cell leftCell = new Cell();
                    Cell rightCell = new Cell();
                    leftCell.Width = new Width(TableWidthUnit.PCT, 50);
                    rightCell.Width = new Width(TableWidthUnit.PCT, 50);
                    leftCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                    rightCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                    topRow.Add(leftCell);
                    topRow.Add(rightCell);

                    internalScan1Table.Add(topRow);
                    // The row table is added to the body here, before the bar chart and separator
                    // that follow it in this iteration, which fixes their vertical order on the
                    // page.
                    doc.Body.Add(internalScan1Table);

                    Row spacingRow = new Row();
                    // The spacing row is exactly 1 high, so only its bottom border shows, as a
                    // thin line between scan rows.
                    spacingRow.Height = new RowHeight(HeightRule.EXACTLY, 1);
                    Cell spacingRowCell = new Cell();
                    spacingRowCell.Width = new Width(TableWidthUnit.PCT, 100);
                    spacingRow.Add(spacingRowCell);

                    VulScanExecutiveSummaryScan scan = null;
                    // The index check leaves scan null for positions beyond the list, e.g. with 2
                    // scans, iterations 2, 3 and 4 get null and print blank rows.
                    if (vars != null && vars.MostRecentInternalScans != null
                        && scansIteration >= 0 && scansIteration < vars.MostRecentInternalScans.Count)
                    {
                        scan = vars.MostRecentInternalScans[scansIteration];
                    }

                    //Set cell bordering for 4 rows
                    if (scansIteration != 4)
                    {
                        spacingRowCell.BottomBorder = tableSpacingLine;
                    }

                    // Both texts default to empty strings, so a blank row still builds its runs
                    // and paragraphs and keeps the same structure and height as a filled row.
                    String datetimePrint = "";
                    String totalVulsPrint = "";
                    if (scan != null)
                    {
                        // The date text comes from reportStyle, so the report style controls its
                        // format.
                        datetimePrint = reportStyle.GetDateFormatted(scan.ScannedTime);
                        // A tab separates the date from the gray "Total Vulnerabilities" text that
                        // follows it in the same paragraph.
                        totalVulsPrint = "\t" + IL8NHelper._getstring(category, "S65002", "Total Vulnerabilities: ") + scan.GetTotalVulnerabilities();
                    }

                    Paragraph mostRecentScanDatetimeParagraph = new Paragraph();
                    mostRecentScanDatetimeParagraph.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                    Run mostRecentScanDatetime = OfficeWordAPIUtil.CreateRun(
                        datetimePrint,
                        false, false, false,
                        RCC_BLACK,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE,
                        ROBOTO_MEDIUM_FONT);
                    Run totalVulunerabilitiesText = OfficeWordAPIUtil.CreateRun(
                        totalVulsPrint,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);

                    mostRecentScanDatetimeParagraph.Add(mostRecentScanDatetime);
                    mostRecentScanDatetimeParagraph.Add(totalVulunerabilitiesText);
                    leftCell.Add(mostRecentScanDatetimeParagraph);

                    String scanDevicesPrint = "";
                    if (scan != null)
                    {
                        // The device count is appended after the localized label, e.g. "Scanned
                        // Devices: 12" when ScannedDevices is 12.
                        scanDevicesPrint =
                            IL8NHelper._getstring(category, "S65003", "Scanned Devices: ") + scan.ScannedDevices;
                    }

                    Paragraph scanDevicesParagraph = new Paragraph();
                    scanDevicesParagraph.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                    scanDevicesParagraph.HorizontalTextAlignment = HorizontalAlignmentType.RIGHT;
                    Run scanDevicesRun = OfficeWordAPIUtil.CreateRun(
                        scanDevicesPrint,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);
                    scanDevicesParagraph.Add(scanDevicesRun);
                    rightCell.Add(scanDevicesParagraph);

                    // The bar chart width is 0x24C by default and 0x235 on A4; the spacer before
                    // the chart is also larger on A4, 8 instead of 5.
                    int barChartPageWidth = 0x24C;
                    if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                    {
                        barChartPageWidth = 0x235;
                        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
                    } else
                    {
                        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 5);
                    }
                    // The severity bar image is generated at three times the placed width and 36
                    // high, then scaled down to barChartPageWidth by 35. The using block disposes
                    // the generated image once the paragraph has been built and added.
                    using (var barChartNoReal = Graphics.CreateSeverityBars(scan, vars, barChartPageWidth * 3, 36))
                    {
                        //Force Image Size
                        Paragraph severityBarChart = ChartsAndGraphs.GetParagraphFromImageScale(barChartNoReal, barChartPageWidth, 35, HorizontalAlignmentType.CENTER);

                        doc.Body.Add(severityBarChart);
                    }

                    // The separator is a separate table holding the 1-high spacing row. A size-1
                    // empty paragraph goes in first, so the chart and the line are not directly
                    // adjacent.
                    Table internalScans1SpacingLineTableRow = OfficeWordAPIUtil.BasicTable();
                    internalScans1SpacingLineTableRow.Width = new Width(TableWidthUnit.PCT, 94);
                    internalScans1SpacingLineTableRow.Alignment = HorizontalAlignmentType.CENTER;
                    internalScans1SpacingLineTableRow.Add(spacingRow);
                    OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
                    doc.Body.Add(internalScans1SpacingLineTableRow);

                    Paragraph internalScansPagebreakPara = new Paragraph();
                    // The paragraph receives page-break spacing settings from
                    // SetPageBreakParagraphSpacing and is added after every row, including the
                    // fifth.
                    OfficeWordAPIUtil.SetPageBreakParagraphSpacing(internalScansPagebreakPara);
                    doc.Body.Add(internalScansPagebreakPara);
                    // A spacer of 8 on A4 or 5 otherwise separates this row from the next; after
                    // the fifth row none is added, and the trailing padding below takes over.
                    if (scansIteration != 4)
                    {
                        if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                        {
                            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
                        } else
                        {
                            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 5);
                        }
                    }
                }

                // Trailing padding depends on how many scans filled the five rows, so the external
                // scans section that follows starts at a consistent position.
                AppendixMostRecentScansPageMostRecentInternalScansAddEmptyParaAtEndToPositionMostRecentExternalScansSection(ref doc, vars, lastPopulatedIndex, reportStyle);

            }
        } //End of Microsoft Word API PNG implementation

        /// <summary>
        /// Adds one extra empty paragraph after the internal rows to position the external section,
        /// driven by the last populated index. It does nothing when vars or the list is null, when
        /// the list is empty, or when the index is 4 or more, i.e. five or more scans.
        /// </summary>
        public static void AppendixMostRecentScansPageMostRecentInternalScansAddEmptyParaAtEndToPositionMostRecentExternalScansSection(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars, int lastPopulatedIndex, IReportStyle reportStyle)
        {
            //Second empty paragraph to position most recent external scan section
            if (vars != null && vars.MostRecentInternalScans != null
                        && vars.MostRecentInternalScans.Count > 0)
            {
                bool isA4PaperSize = reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4;
                //Secondary empty para breaking off
                int emptyParaCount;
                // Each index maps to a value one lower on A4 than on other paper. For example, a
                // single scan gives index 0 and the value 5, or 4 on A4; four scans give index 3
                // and the value 2, or 1 on A4.
                switch (lastPopulatedIndex)
                {
                    //Description here is zero based count 0, 1, 2, 3, 4
                    case 0:
                        emptyParaCount = (isA4PaperSize ? 4 : 5);
                        break;
                    case 1:
                        emptyParaCount = (isA4PaperSize ? 3 : 4);
                        break;
                    case 2:
                        emptyParaCount = (isA4PaperSize ? 2 : 3);
                        break;
                    case 3:
                        emptyParaCount = (isA4PaperSize ? 1 : 2);
                        break;
                    // Index 4 or higher means all five rows are filled, so the method returns
                    // without adding anything.
                    default:
                        return;
                }
                // The chosen value is passed as the second argument of AddEmptyParaFontsize, the
                // same argument other calls in this file use for spacer size.
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, emptyParaCount);
            }
        }

        /// <summary>
        /// Appends the heading table for the external scans section. It uses the same layout as the
        /// internal heading, but shows the external title and checks the external list before
        /// drawing the legend.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentExternalScansIconTitleTable(
            ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.PCT, 94);
            table.Alignment = HorizontalAlignmentType.CENTER;
            Row topRow = new Row();
            Cell leftCell = new Cell();
            Cell rightCell = new Cell();
            leftCell.Width = new Width(TableWidthUnit.PCT, 50);
            rightCell.Width = new Width(TableWidthUnit.PCT, 50);
            topRow.Add(leftCell);
            topRow.Add(rightCell);
            table.Add(topRow);

            Paragraph topRowLeftSide = new Paragraph();
            topRowLeftSide.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
            Run batteryRun = OfficeApiUtil.GetRunFromImage(NetworkAssessment.Properties.Resources.battery, 34, 34, HorizontalAlignmentType.LEFT, System.Drawing.Imaging.ImageFormat.Png);
            // Despite its name, this run carries the localized "Most Recent External Scans" title.
            Run internalScansTitleRun = OfficeWordAPIUtil.CreateRun(
                "  " + IL8NHelper._getstring(category, "S76", "Most Recent External Scans"),
                false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            topRowLeftSide.Add(batteryRun);
            topRowLeftSide.Add(internalScansTitleRun);
            leftCell.Add(topRowLeftSide);

            OfficeWordAPIUtil.AddEmptyParaFontsize(rightCell, 12);

            // The legend is drawn only when the external list exists and has entries; otherwise
            // the right cell keeps only its size-12 spacer paragraph.
            if (vars != null && vars.MostRecentExternalScans != null
                && vars.MostRecentExternalScans.Count > 0)
            {
                Paragraph topRowRightSide = new Paragraph();
                topRowRightSide.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                topRowRightSide.HorizontalTextAlignment = HorizontalAlignmentType.RIGHT;

                Run squareCriticalRun = GetRoundedSquareLegendRun(COLOR_PIECRITICAL);
                Run squareHighRun = GetRoundedSquareLegendRun(COLOR_PIEHIGH);
                Run squareMediumRun = GetRoundedSquareLegendRun(COLOR_PIEMEDIUM);
                Run squareLowRun = GetRoundedSquareLegendRun(COLOR_PIELOW);
                Run criticalRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S29", "Critical") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                Run highRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S30", "High") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                Run mediumRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S31", "Medium") + "\u00A0\u00A0", false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
                Run lowRun = OfficeWordAPIUtil.CreateRun("\u00A0" + IL8NHelper._getstring(category, "S32", "Low"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);

                topRowRightSide.Add(squareCriticalRun);
                topRowRightSide.Add(criticalRun);
                topRowRightSide.Add(squareHighRun);
                topRowRightSide.Add(highRun);
                topRowRightSide.Add(squareMediumRun);
                topRowRightSide.Add(mediumRun);
                topRowRightSide.Add(squareLowRun);
                topRowRightSide.Add(lowRun);

                rightCell.Add(topRowRightSide);
            }

            doc.Body.Add(table);
            return;
        }

        /// <summary>
        /// Appends the external scans body. It mirrors the internal body with the external list and
        /// message: a placeholder for an existing empty list, otherwise five fixed rows. Unlike the
        /// internal body, it adds no trailing padding after the fifth row.
        /// </summary>
        private static void AppendixMostRecentScansPageMostRecentExternalScans(ref WordDocument doc, IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            //Instantiate a cell border style for the first four rows
            BottomBorder tableSpacingLine = new BottomBorder();
            // The border is built before the branch, but only the five-row path assigns it, to the
            // spacing cells of the first four rows.
            tableSpacingLine.Style = StandardBorderStyle.SINGLE;
            tableSpacingLine.Width = 8;
            tableSpacingLine.Color = IOWC_GRAYSPACER;

            // As in the internal body, only a non-null, empty list takes the placeholder path; a
            // null vars or null list goes to the five-row loop.
            if (vars != null && vars.MostRecentExternalScans != null
                && vars.MostRecentExternalScans.Count == 0)
            {
                Table emptyTable = OfficeWordAPIUtil.BasicTable();
                emptyTable.Width = new Width(TableWidthUnit.PCT, 94);
                emptyTable.Alignment = HorizontalAlignmentType.CENTER;

                Row topRow = new Row();

                //Oct 30 2021, change row height
                int rowHeight = 4864;
                // A4 again uses the taller exact height, 5170 instead of 4864, so the placeholder
                // matches the five-row layout on that paper.
                if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                {
                    rowHeight = 5170;
                }
                topRow.Height = new RowHeight(HeightRule.EXACTLY, rowHeight);
                
                Cell leftCell = new Cell();
                leftCell.Width = new Width(TableWidthUnit.PCT, 100);
                leftCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                topRow.Add(leftCell);
                emptyTable.Add(topRow);

                Paragraph leftParagraphRun = new Paragraph();
                leftParagraphRun.HorizontalTextAlignment = HorizontalAlignmentType.CENTER;
                leftParagraphRun.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                Run emptyBoxRun = OfficeApiUtil.GetRunFromImage(NetworkAssessment.Properties.Resources.emptybox,
                    211, 80, HorizontalAlignmentType.CENTER, System.Drawing.Imaging.ImageFormat.Png);
                leftParagraphRun.Add(emptyBoxRun);
                leftCell.Add(leftParagraphRun);

                OfficeWordAPIUtil.AddEmptyPara(leftCell);
                // The gray message reuses the downsized font size and Roboto font of the row
                // detail text, keeping the placeholder consistent with filled rows.
                Paragraph noScans = OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S137", "No external vulnerability scans were performed during the selected reporting period"),
                        HorizontalAlignmentType.CENTER,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);
                leftCell.Add(noScans);

                doc.Body.Add(emptyTable);
            }
            else
            {
                //If scans datetime is missing fill in up to 4 "EMPTY" rows (spacing looks bad if not full 5 rows)
                for (int scansIteration = 0; scansIteration < 5; scansIteration++)
                {
                    // Five rows are always emitted, each as its own two-cell table; positions
                    // without a scan print empty text but still get a bar chart, a separator and
                    // spacers.
                    Table internalScan1Table = OfficeWordAPIUtil.BasicTable();
                    internalScan1Table.Width = new Width(TableWidthUnit.PCT, 94);
                    internalScan1Table.Alignment = HorizontalAlignmentType.CENTER;
                    Row topRow = new Row();

                    Cell leftCell = new Cell();
                    Cell rightCell = new Cell();
                    leftCell.Width = new Width(TableWidthUnit.PCT, 50);
                    rightCell.Width = new Width(TableWidthUnit.PCT, 50);
                    leftCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                    rightCell.VerticalAlignment = VerticalAlignmentType.CENTER;
                    topRow.Add(leftCell);
                    topRow.Add(rightCell);

                    internalScan1Table.Add(topRow);
                    doc.Body.Add(internalScan1Table);

                    Row spacingRow = new Row();
                    spacingRow.Height = new RowHeight(HeightRule.EXACTLY, 1);
                    Cell spacingRowCell = new Cell();
                    spacingRowCell.Width = new Width(TableWidthUnit.PCT, 100);
                    spacingRow.Add(spacingRowCell);

                    VulScanExecutiveSummaryScan scan = null;
                    // The bounds check leaves scan null for positions at or past the list count,
                    // which makes the texts below stay empty.
                    if (vars != null && vars.MostRecentExternalScans != null
                        && scansIteration >= 0 && scansIteration < vars.MostRecentExternalScans.Count)
                    {
                        scan = vars.MostRecentExternalScans[scansIteration];
                    }

                    //Set cell bordering for 4 rows
                    if (scansIteration != 4)
                    {
                        spacingRowCell.BottomBorder = tableSpacingLine;
                    }

                    String datetimePrint = "";
                    String totalVulsPrint = "";
                    if (scan != null)
                    {
                        // The date is formatted by reportStyle, and the tab-prefixed localized
                        // total follows it in the same left-cell paragraph.
                        datetimePrint = reportStyle.GetDateFormatted(scan.ScannedTime);
                        totalVulsPrint = "\t" + IL8NHelper._getstring(category, "S65002", "Total Vulnerabilities: ") + scan.GetTotalVulnerabilities();
                    }

                    Paragraph mostRecentScanDatetimeParagraph = new Paragraph();
                    mostRecentScanDatetimeParagraph.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                    Run mostRecentScanDatetime = OfficeWordAPIUtil.CreateRun(
                        datetimePrint,
                        false, false, false,
                        RCC_BLACK,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_REGULAR_SIZE,
                        ROBOTO_MEDIUM_FONT);
                    Run totalVulunerabilitiesText = OfficeWordAPIUtil.CreateRun(
                        totalVulsPrint,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);

                    mostRecentScanDatetimeParagraph.Add(mostRecentScanDatetime);
                    mostRecentScanDatetimeParagraph.Add(totalVulunerabilitiesText);
                    leftCell.Add(mostRecentScanDatetimeParagraph);

                    String scanDevicesPrint = "";
                    if (scan != null)
                    {
                        scanDevicesPrint =
                            IL8NHelper._getstring(category, "S65003", "Scanned Devices: ") + scan.ScannedDevices;
                    }

                    Paragraph scanDevicesParagraph = new Paragraph();
                    scanDevicesParagraph.VerticalTextAlignment = VerticalTextAlignment.BOTTOM;
                    scanDevicesParagraph.HorizontalTextAlignment = HorizontalAlignmentType.RIGHT;
                    Run scanDevicesRun = OfficeWordAPIUtil.CreateRun(
                        scanDevicesPrint,
                        false, false, false,
                        RCC_GRAY,
                        TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED,
                        ROBOTO_FONT);
                    scanDevicesParagraph.Add(scanDevicesRun);
                    rightCell.Add(scanDevicesParagraph);

                    // The same widths as the internal section, 0x24C or 0x235 on A4, keep the two
                    // sections' bar charts aligned.
                    int barChartPageWidth = 0x24C;
                    if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                    {
                        barChartPageWidth = 0x235;
                        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
                    } else
                    {
                        OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 5);
                    }
                    // The bar image is drawn at three times the placed width and scaled to
                    // barChartPageWidth by 35; the generated image is disposed at the end of the
                    // block.
                    using (var barChartNoReal = Graphics.CreateSeverityBars(scan, vars, barChartPageWidth * 3, 36))
                    {
                        //Force Image Size
                        Paragraph severityBarChart = ChartsAndGraphs.GetParagraphFromImageScale(barChartNoReal, barChartPageWidth, 35, HorizontalAlignmentType.CENTER);
                        doc.Body.Add(severityBarChart);
                    }

                    Table internalScans1SpacingLineTableRow = OfficeWordAPIUtil.BasicTable();
                    internalScans1SpacingLineTableRow.Width = new Width(TableWidthUnit.PCT, 94);
                    internalScans1SpacingLineTableRow.Alignment = HorizontalAlignmentType.CENTER;
                    internalScans1SpacingLineTableRow.Add(spacingRow);
                    // A size-1 empty paragraph sits between the chart and the separator table,
                    // matching the internal rows.
                    OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 1);
                    doc.Body.Add(internalScans1SpacingLineTableRow);

                    Paragraph internalScansPagebreakPara = new Paragraph();
                    OfficeWordAPIUtil.SetPageBreakParagraphSpacing(internalScansPagebreakPara);
                    doc.Body.Add(internalScansPagebreakPara);
                    // Only the first four rows get a following spacer, 8 on A4 or 5 otherwise; the
                    // fifth row ends with the page-break spacing paragraph.
                    if (scansIteration != 4)
                    {
                        if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
                        {
                            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
                        } else
                        {
                            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 5);
                        }
                    }
                }
            }
        } //End of Microsoft Word API PNG implementation
        #endregion
    }
}
