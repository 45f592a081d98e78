/*
 * Builds parts of the vulnerability-scan executive summary Word document by appending tables,
 * spacer paragraphs and shapes to doc.Body in call order. Two private builders lay out the
 * scan-count row with the resolved count and the known-exploited section. Each fills cells with a
 * large number over a smaller label fetched by key, reading counts from the shared variables
 * object. The public first-page builder draws four rounded rectangles from fixed left/top values,
 * then appends each severity block in order: critical, high, medium, low, separated by empty
 * paragraphs whose font sizes set the vertical spacing. Paper size from the report style selects
 * alternate cell widths, spacer sizes and shape values, so the A4 and Letter layouts differ only
 * through those branches.
 */
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using System.Drawing.Imaging;
using System.Drawing;
using Utility;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        /// <summary>
        /// Appends a full-width, single-row table with three count columns, a narrow spacer and a
        /// right-hand column holding the resolved count. The widths 16+16+16+3+49 add up to exactly
        /// 100 percent of the table.
        /// </summary>
        private static void VulnerabilityCoverageSummaryScansPerformedVulnerabilitiesResolvedThirdTextRowTable(ref Independentsoft.Office.Word.WordDocument doc, VulScanExecutiveSummaryReportVariables vars, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.Alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Row row1 = new Row();
            Cell r1c1 = new Cell();
            Cell r1c2 = new Cell();
            Cell r1c3 = new Cell();
            Cell r1c4 = new Cell();
            Cell r1c5 = new Cell();

            r1c1.Width = new Width(TableWidthUnit.Percent, 16);
            r1c2.Width = new Width(TableWidthUnit.Percent, 16);
            r1c3.Width = new Width(TableWidthUnit.Percent, 16);
            r1c4.Width = new Width(TableWidthUnit.Percent, 3);
            r1c5.Width = new Width(TableWidthUnit.Percent, 49);

            // Only the first cell gets a right border, so a single vertical rule in
            // IOWC_GRAYSPACER separates the total scan count from the internal and external
            // columns.
            r1c1.RightBorder = new Independentsoft.Office.Word.RightBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
            r1c1.RightBorder.Width = 16;
            r1c1.RightBorder.Color = IOWC_GRAYSPACER;
            row1.Add(r1c1);
            row1.Add(r1c2);
            row1.Add(r1c3);
            row1.Add(r1c4);
            row1.Add(r1c5);

            table.Add(row1);

            Independentsoft.Office.Word.Paragraph r1c1p1 = new Independentsoft.Office.Word.Paragraph();
            r1c1p1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            // Concatenating with an empty string turns the count into its text form. The number
            // uses size 36 in the medium font above a size-24 label, and the next two cells repeat
            // that pattern.
            Independentsoft.Office.Word.Run r1c1p1r1 = OfficeWordAPIUtil.CreateRun(vars.Scans + "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            r1c1p1.Add(r1c1p1r1);
            r1c1.Add(r1c1p1);

            Independentsoft.Office.Word.Paragraph r1c1p2 = new Independentsoft.Office.Word.Paragraph();
            r1c1p2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            // Each label is fetched through IL8NHelper by its key: S20 here, S21 and S22 in the
            // next two cells, with the English text passed in the same call.
            Independentsoft.Office.Word.Run r1c1p2r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S20", "Scans"), false, false, false, RCC_BLACK, 24, ROBOTO_FONT);
            r1c1p2.Add(r1c1p2r1);
            r1c1.Add(r1c1p2);

            Independentsoft.Office.Word.Paragraph r1c2p1 = new Independentsoft.Office.Word.Paragraph();
            r1c2p1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Run r1c2p1r1 = OfficeWordAPIUtil.CreateRun(vars.InternalScans + "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            r1c2p1.Add(r1c2p1r1);
            r1c2.Add(r1c2p1);

            Independentsoft.Office.Word.Paragraph r1c2p2 = new Independentsoft.Office.Word.Paragraph();
            r1c2p2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Run r1c2p2r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Internal"), false, false, false, RCC_BLACK, 24, ROBOTO_FONT);
            r1c2p2.Add(r1c2p2r1);
            r1c2.Add(r1c2p2);

            Independentsoft.Office.Word.Paragraph r1c3p1 = new Independentsoft.Office.Word.Paragraph();
            r1c3p1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Run r1c3p1r1 = OfficeWordAPIUtil.CreateRun(vars.ExternalScans + "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            r1c3p1.Add(r1c3p1r1);
            r1c3.Add(r1c3p1);

            Independentsoft.Office.Word.Paragraph r1c3p2 = new Independentsoft.Office.Word.Paragraph();
            r1c3p2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Independentsoft.Office.Word.Run r1c3p2r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22", "External"), false, false, false, RCC_BLACK, 24, ROBOTO_FONT);
            r1c3p2.Add(r1c3p2r1);
            r1c3.Add(r1c3p2);

            // The fourth cell holds only an empty paragraph; it is the 3 percent gap between the
            // scan columns and the resolved column.
            Independentsoft.Office.Word.Paragraph r1c4p1 = new Independentsoft.Office.Word.Paragraph();

            r1c4.Add(r1c4p1);

            Independentsoft.Office.Word.Paragraph r1c5p1 = new Independentsoft.Office.Word.Paragraph();
            
            // A non-breaking space gives the spacer paragraph a run whose size the next step sets,
            // and that line height lowers the green count beneath it.
            Independentsoft.Office.Word.Run r1c5p1r1 = new Independentsoft.Office.Word.Run("\u00A0");
            r1c5p1.Add(r1c5p1r1);

            // A4 uses the shared downsized constant and any other paper size uses 16. The
            // known-exploited block later reverses this, using 28 on A4 and the constant
            // otherwise.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.ChangeParagraphFontSize(r1c5p1, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED);
            }
            else
            {
                OfficeWordAPIUtil.ChangeParagraphFontSize(r1c5p1, (int)16);
            }

            
            r1c5.Add(r1c5p1);

            Independentsoft.Office.Word.Paragraph r1c5p2 = new Independentsoft.Office.Word.Paragraph();
            r1c5p2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
            // The resolved count is the only value in this row drawn in RCC_GREEN, centered in the
            // 49 percent column.
            Independentsoft.Office.Word.Run r1c5p2r1 = OfficeWordAPIUtil.CreateRun(vars.VulnerabilitiesResolved + "", false, false, false, RCC_GREEN, 36, ROBOTO_MEDIUM_FONT);
            r1c5p2.Add(r1c5p2r1);
            r1c5.Add(r1c5p2);

            // The table reaches the document only here, after every cell has been filled.
            doc.Body.Add(table);
        }
        
        

        /// <summary>
        /// Appends the known-exploited section as three tables: a heading row with two icons and
        /// titles, a row holding a short explanatory sentence, and a full-width row showing the
        /// known-exploited count in red.
        /// </summary>
        private static void VulnerabilityCoverageSummaryVulnerabilitiesDetectedByDeviceKnownExploitedVulnerabilitiesDetectedTable(ref Independentsoft.Office.Word.WordDocument doc, global::NetworkAssessment.style.IReportStyle reportStyle, VulScanExecutiveSummaryReportVariables vars)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // The table is 94 percent wide and centered. On Letter the cells sum to 6+44+6+35+2 =
            // 93 percent; on A4 the fourth cell shrinks to 34 and the fifth is left off, giving 90
            // percent.
            table.Width = new Width(TableWidthUnit.Percent, 94);
            table.Alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Row row1 = new Row();
            Cell r1c1 = new Cell();
            Cell r1c2 = new Cell();
            Cell r1c3 = new Cell();
            Cell r1c4 = new Cell();
            Cell r1c5 = new Cell();

            r1c1.Width = new Width(TableWidthUnit.Percent, 6);
            r1c2.Width = new Width(TableWidthUnit.Percent, 44);
            r1c3.Width = new Width(TableWidthUnit.Percent, 6);
            r1c4.Width = new Width(TableWidthUnit.Percent, 35);
            r1c5.Width = new Width(TableWidthUnit.Percent, 2);

            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4) 
            {
                r1c4.Width = new Width(TableWidthUnit.Percent, 34);
            }

            row1.Add(r1c1);
            row1.Add(r1c2);
            row1.Add(r1c3);
            row1.Add(r1c4);

            // The 2 percent trailing cell is created for both paper sizes but attached to the row
            // only on Letter.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.Letter)
            {
                row1.Add(r1c5);
            }

            table.Add(row1);

            Independentsoft.Office.Word.Paragraph r1c1p1 = new Independentsoft.Office.Word.Paragraph();
            r1c1p1.VerticalTextAlignment = Independentsoft.Office.Word.VerticalTextAlignment.Center;
            // The pie image is drawn at 34 by 34 and requested right-aligned, so it sits toward
            // the heading text in the next cell.
            Independentsoft.Office.Word.Run r1c1p1r1 = OfficeApiUtil.GetRunFromImage(Resources.pie, 34, 34, Independentsoft.Office.Word.HorizontalAlignmentType.Right, ImageFormat.Png);
            r1c1p1.Add(r1c1p1r1);
            r1c1.Add(r1c1p1);

            Independentsoft.Office.Word.Paragraph r1c2p1 = new Independentsoft.Office.Word.Paragraph();
            // The heading and subheading each start with a space that sets them off from the icon.
            // The subheading is gray and smaller, 22 against 24.
            Independentsoft.Office.Word.Run r1c2p1r1 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S26", "Vulnerabilities Detected"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            r1c2p1.Add(r1c2p1r1);

            Independentsoft.Office.Word.Paragraph r1c2p2 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run r1c2p2r1 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S123", "by device"), false, false, false, RCC_GRAY, 22, ROBOTO_FONT);
            r1c2p2.Add(r1c2p2r1);

            r1c2.Add(r1c2p1);
            r1c2.Add(r1c2p2);


            // Both lines get line spacing 380, the same value used for the two heading lines in
            // the fourth cell.
            OfficeWordAPIUtil.SetParagraphLineSpacing(r1c2p1, 380);
            OfficeWordAPIUtil.SetParagraphLineSpacing(r1c2p2, 380);



            Independentsoft.Office.Word.Paragraph r1c3p1 = new Independentsoft.Office.Word.Paragraph();
            r1c3p1.VerticalTextAlignment = Independentsoft.Office.Word.VerticalTextAlignment.Center;
            Independentsoft.Office.Word.Run r1c3p1r1 = OfficeApiUtil.GetRunFromImage(Resources.yieldsigncircleblack, 34, 34, Independentsoft.Office.Word.HorizontalAlignmentType.Right, ImageFormat.Png);
            r1c3p1.Add(r1c3p1r1);
            // A non-breaking space after the image, in a right-aligned paragraph, leaves a small
            // gap between the icon and the text in the next cell.
            Independentsoft.Office.Word.Run emptyrun = new Independentsoft.Office.Word.Run("\u00A0");
            r1c3p1.Add(emptyrun);

            r1c3p1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Right;
            r1c3.Add(r1c3p1);


            // Known Exploited and Vulnerabilities Detected are separate paragraphs, each at line
            // spacing 380, so this heading always takes at least two lines.
            Independentsoft.Office.Word.Paragraph r1c4p1 = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Run r1c4p1r1 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S41", "Known Exploited"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            r1c4p1.Add(r1c4p1r1);
            OfficeWordAPIUtil.SetParagraphLineSpacing(r1c4p1, 380);
            r1c4.Add(r1c4p1);

            Independentsoft.Office.Word.Paragraph r1c4p2 = new Independentsoft.Office.Word.Paragraph();

            Independentsoft.Office.Word.Run r1c4p2r1 = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S42", "Vulnerabilities Detected"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            r1c4p2.Add(r1c4p2r1);
            OfficeWordAPIUtil.SetParagraphLineSpacing(r1c4p2, 380);
            r1c4.Add(r1c4p2);

            doc.Body.Add(table);

            // An empty paragraph at font size 9 separates the heading table from the description
            // table.
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 9);


            Table table2 = OfficeWordAPIUtil.BasicTable();
            // The second table is also 94 percent wide. On Letter its cells are 58, 34 and 3
            // percent; on A4 they become 56 and 33 and the third cell is left off, as in the
            // heading table.
            table2.Width = new Width(TableWidthUnit.Percent, 94);
            table2.Alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Row row1_2 = new Row();
            Cell r1c1_2 = new Cell();
            Cell r1c2_2 = new Cell();
            Cell r1c3_2 = new Cell();

            r1c1_2.Width = new Width(TableWidthUnit.Percent, 58);
            r1c2_2.Width = new Width(TableWidthUnit.Percent, 34);
            r1c3_2.Width = new Width(TableWidthUnit.Percent, 3);

            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                r1c1_2.Width = new Width(TableWidthUnit.Percent, 56);
                r1c2_2.Width = new Width(TableWidthUnit.Percent, 33);
            }

            row1_2.Add(r1c1_2);
            row1_2.Add(r1c2_2);

            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.Letter)
            {
                row1_2.Add(r1c3_2);
            }

            table2.Add(row1_2);

            // This paragraph goes into the second cell. That cell starts after 58 percent on
            // Letter or 56 on A4, close to where the heading table's fourth cell starts (6+44+6 =
            // 56). The first cell gets no content.
            Independentsoft.Office.Word.Paragraph r1c1_2p1 = new Independentsoft.Office.Word.Paragraph();

            // The sentence is split into three runs so the middle phrase can differ only in its
            // first flag. All three are gray, size 18, in the regular font.
            var phrases_r1c1_2p1 = new List<Independentsoft.Office.Word.Run> {
                OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S120", "Vulnerabilities confirmed to be "), false, false, false, RCC_GRAY, 18, ROBOTO_FONT),
                OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S121", "actively exploited"), true, false, false, RCC_GRAY, 18, ROBOTO_FONT),
                OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S122", " in the wild. These vulnerabilities require the highest priority for remediation."), false, false, false, RCC_GRAY, 18, ROBOTO_FONT),
            };

            foreach (Independentsoft.Office.Word.Run run in phrases_r1c1_2p1)
            {
                r1c1_2p1.Add(run);
            }

            // Line spacing 280 is tighter than the 380 used for the heading lines above.
            OfficeWordAPIUtil.SetParagraphLineSpacing(r1c1_2p1, 280);

            r1c2_2.Add(r1c1_2p1);

            doc.Body.Add(table2);



            // An empty paragraph separates the description from the count table.
            OfficeWordAPIUtil.AddEmptyPara(doc);

            // Kev Vul issues
            Table table3 = OfficeWordAPIUtil.BasicTable();
            // The third table spans the full width with a 51/49 split. This matches the 49 percent
            // right column of the scans row, so the red count lines up with the green resolved
            // count.
            table3.Width = new Width(TableWidthUnit.Percent, 100);
            table3.Alignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;

            Row row1_3 = new Row();
            Cell r1c1_3 = new Cell();
            Cell r1c2_3 = new Cell();

            r1c1_3.Width = new Width(TableWidthUnit.Percent, 51);
            r1c2_3.Width = new Width(TableWidthUnit.Percent, 49);

            row1_3.Add(r1c1_3);
            row1_3.Add(r1c2_3);

            table3.Add(row1_3);


            Independentsoft.Office.Word.Paragraph r1c2_3p1 = new Independentsoft.Office.Word.Paragraph();
            // This is the same non-breaking-space spacer as in the scans row; its font size lowers
            // the count below it.
            Independentsoft.Office.Word.Run emptyrun_r1c2_3p1 = new Independentsoft.Office.Word.Run("\u00A0");
            r1c2_3p1.Add(emptyrun_r1c2_3p1);

            // The paper-size choice is the reverse of the scans row: 28 on A4, and the downsized
            // constant otherwise.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.ChangeParagraphFontSize(r1c2_3p1, (int)28);
            }
            else
            {
                OfficeWordAPIUtil.ChangeParagraphFontSize(r1c2_3p1, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED);
            }


            r1c2_3.Add(r1c2_3p1);

            Independentsoft.Office.Word.Paragraph r1c2_3p2 = new Independentsoft.Office.Word.Paragraph();
            r1c2_3p2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
            // The known exploited count from vars is shown in red at size 36, centered under the
            // spacer.
            Independentsoft.Office.Word.Run r1c2_3p2r1 = OfficeWordAPIUtil.CreateRun(vars.KnownExploitedVulnerabilities + "", false, false, false, RCC_RED, 36, ROBOTO_MEDIUM_FONT);
            r1c2_3p2.Add(r1c2_3p2r1);
            r1c2_3.Add(r1c2_3p2);

            doc.Body.Add(table3);
        }


        /// <summary>
        /// Builds the first detailed-coverage page. It draws all four background rounded
        /// rectangles, then the month-to-month table, then the critical, high, medium and low
        /// blocks in that order. Each block is an icon-and-title table, numbers and text, bars, and
        /// a legend, separated by empty paragraphs of sizes 14, 12 and 8.
        /// </summary>
        public static void AddDetailedVulnerabilityCoverageFirstPage(ref Independentsoft.Office.Word.WordDocument doc, VulScanExecutiveSummaryReportVariables vars, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            

            // The rectangles get fixed left/top values instead of a place in the paragraph flow.
            // The spacer sizes below decide where each block's text lands relative to them, so
            // changing one spacer shifts every later block.
            DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesRoundedRectangle(ref doc, reportStyle);
            DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesRoundedRectangle(ref doc, reportStyle);
            DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesRoundedRectangle(ref doc, reportStyle);
            DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesRoundedRectangle(ref doc, reportStyle);

            DetailedVulnerabilityCoverageFirstPageDetailedVulnerabilityCoverageMonthToMonthAndSectionTextTable(ref doc, vars);

            OfficeWordAPIUtil.AddEmptyPara(doc);

            // Before the critical block the spacer is 37 on A4 and 17 on Letter. The later blocks
            // use 39 and 20.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 37);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 17);
            }

            DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesIconTextTable(ref doc);

            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 14);
            DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesNumbersAndTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);
            DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesIntExtAgentsBars(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
            DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesLegendTable(ref doc, vars);


            // High

            OfficeWordAPIUtil.AddEmptyPara(doc);        
            // The high, medium and low blocks all use the same 39 or 20 spacer, in step with the
            // equal 192 step between the rectangles' top values.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 39);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 20);
            }

            DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesIconTextTable(ref doc);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 14);
            DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesNumbersAndTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);
            DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesIntExtAgentsBars(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
            DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesLegendTable(ref doc, vars);

            // Medium

            OfficeWordAPIUtil.AddEmptyPara(doc);          
            // The medium block uses the same spacer sizes as the high block.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4)
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 39);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 20);
            }

            DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesIconTextTable(ref doc);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 14);
            DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesNumbersAndTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);
            DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesIntExtAgentsBars(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
            DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesLegendTable(ref doc, vars);

            // Low

            OfficeWordAPIUtil.AddEmptyPara(doc);
            // The low block repeats the spacer pattern once more, and its legend is the last
            // content this method appends.
            if (reportStyle.GetReportPaperSize() == IReportStyle.PaperSize.A4) 
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 39);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 20);
            }

            DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesIconTextTable(ref doc);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 14);
            DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesNumbersAndTextTable(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);
            DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesIntExtAgentsBars(ref doc, vars);
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 8);
            DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesLegendTable(ref doc, vars);


        }


        /// <summary>
        /// Draws the critical block's background: a 624 by 184 rounded rectangle with border value
        /// 48 at left 0, top 100. It is filled with HEX_GRAYSPACER, parsed from its HTML color
        /// string by ColorTranslator.FromHtml.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesRoundedRectangle(ref Independentsoft.Office.Word.WordDocument doc, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            System.Drawing.Color fillcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 184;
            int border = 48;
            int left = 0;
            int top = 100;

            // ConvertLetterToA4Values rewrites width, height, left and top in place through ref,
            // based on the report style; the literals above are only the starting values. The
            // trailing 0, 0 here differ from the 0, 1 passed for the medium and low rectangles.
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref left, ref top, 0, 0);

            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, border, fillcolor, left, top);
        }

        

        /// <summary>
        /// Same rectangle one step lower: top 292 = 100 + 184 height + 8 gap.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesRoundedRectangle(ref Independentsoft.Office.Word.WordDocument doc, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            System.Drawing.Color fillcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 184;
            int border = 48;
            int left = 0;
            int top = 292;
            

            // Like the critical rectangle, this one passes 0, 0 as the last two conversion
            // arguments.
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref left, ref top, 0, 0);

            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, border, fillcolor, left, top);
        }


        /// <summary>
        /// Top 484 = 292 + 192, the same 184 height plus an 8 gap.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesRoundedRectangle(ref Independentsoft.Office.Word.WordDocument doc, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            System.Drawing.Color fillcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 184;
            int border = 48;
            int left = 0;
            int top = 484;

            // The last conversion argument is 1 here and for the low rectangle, but 0 for the two
            // upper ones.
            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref left, ref top, 0, 1);

            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, border, fillcolor, left, top);
        }

        /// <summary>
        /// This is the lowest rectangle, at top 676 = 484 + 192. With the starting values its
        /// bottom edge is 676 + 184 = 860.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesRoundedRectangle(ref Independentsoft.Office.Word.WordDocument doc, global::NetworkAssessment.style.IReportStyle reportStyle)
        {
            System.Drawing.Color fillcolor = System.Drawing.ColorTranslator.FromHtml(HEX_GRAYSPACER);
            int width = 624;
            int height = 184;
            int border = 48;
            int left = 0;
            int top = 676;

            OfficeWordAPIUtil.ConvertLetterToA4Values(reportStyle, ref width, ref height, ref left, ref top, 0, 1);


            // Each rectangle call only adds its shape to doc. The text that sits over the
            // rectangles comes from the tables appended later in
            // AddDetailedVulnerabilityCoverageFirstPage.
            OfficeWordAPIUtil.AddRoundedRectangleFilledTrans(ref doc, width, height, border, fillcolor, left, top);
        }
    }
}
