/*
 * Appends the opening blocks of the Detailed Vulnerability Coverage page to a Word document: a
 * header row with the month-to-month string, an explanatory paragraph, then a section each for
 * critical and high severity findings. Each section is an icon-and-caption table, a four-column
 * table of counts, and a bar image drawn from the internal, external and agent counts. The
 * critical section also gets a colour legend. Every method adds to doc.Body in turn, so the order
 * in which they are called sets the order on the page. The counts come from a
 * VulScanExecutiveSummaryReportVariables instance. Strings come from IL8NHelper._getstring with
 * the class-level category. Colours and font names are class-level values such as RCC_BLACK and
 * ROBOTO_MEDIUM_FONT.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.VulScan;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        /// <summary>
        /// Writes the page header: a full-width, two-cell table with the localized section title on
        /// the left and vars.MonthToMonthString on the right. A 12-point spacer follows, then a
        /// gray explanatory paragraph. The table goes into doc.Body before the spacer and
        /// paragraph, so the header always sits above the explanation.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageDetailedVulnerabilityCoverageMonthToMonthAndSectionTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            outer_table.Width = new Width(TableWidthUnit.Percent, 100);

            Row topRow = new Row();
            Cell cell1 = new Cell();
            // The two cells split the row 60/40, so the title gets the wider share and the
            // month-to-month text sits right-aligned in the rest.
            cell1.Width = new Width(TableWidthUnit.Percent, 60);
            Cell cell2 = new Cell();
            cell2.Width = new Width(TableWidthUnit.Percent, 40);
            topRow.Add(cell1);
            topRow.Add(cell2);

            OfficeWordAPIUtil.AddRowToTable(outer_table, topRow);

            // Each _getstring call passes the category, a string key such as "S43", and the
            // English text for that key. The title is drawn at size 28, larger than the size 22
            // used for the month-to-month text beside it.
            Paragraph detailed_vulnerability_coverage_title = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "Detailed Vulnerability Coverage"), HorizontalAlignmentType.Left, isbold: false, isitalic: false, isunderline: false, RCC_BLACK, 28, ROBOTO_MEDIUM_FONT);
            cell1.Add(detailed_vulnerability_coverage_title);

            Paragraph monthToMonthParagraph = OfficeWordAPIUtil.CreateParagraph(vars.MonthToMonthString, HorizontalAlignmentType.Right, isbold: false, isitalic: false, isunderline: false, RCC_BLACK, 22, ROBOTO_MEDIUM_FONT);
            cell2.Add(monthToMonthParagraph);

            doc.Body.Add(outer_table);

            // A size-12 empty paragraph separates the header table from the explanation below it.
            OfficeWordAPIUtil.AddEmptyParaFontsize(doc, 12);

            Paragraph explain_para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S44", "Detailed evaluation of the organization's infrastructure for vulnerabilities across internal, external, and agent-scanned environments."), HorizontalAlignmentType.Left, isbold: false, isitalic: false, isunderline: false, RCC_GRAY, 20, ROBOTO_FONT);
            // Widens the line spacing of the multi-line explanation only; the header table keeps
            // the default.
            OfficeWordAPIUtil.SetParagraphLineSpacing(explain_para, 320);
            doc.Body.Add(explain_para);
        }



        /// <summary>
        /// Adds the critical-severity heading as a one-cell table: the yieldsigncritical resource
        /// image followed by the localized caption on the same line.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesIconTextTable(ref WordDocument doc)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            // Uses 94% width, centered, the same as the counts table below, so the heading and the
            // numbers line up on both sides.
            outer_table.Width = new Width(TableWidthUnit.Percent, 94);
            outer_table.Alignment = HorizontalAlignmentType.Center;
            Row firstRow = new Row();
            Cell cell = new Cell();
            firstRow.Add(cell);
            outer_table.Add(firstRow);
            Paragraph p1 = new Paragraph();
            // Vertical centering keeps the size-24 caption level with the middle of the image
            // rather than its baseline.
            p1.VerticalTextAlignment = VerticalTextAlignment.Center;
            // The image resource is placed at 34 by 34 and left-aligned within the run.
            Run r1 = OfficeApiUtil.GetRunFromImage(
                    Properties.Resources.yieldsigncritical
                , 34, 34, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            // The two leading spaces give a gap between the icon and the caption text.
            Run r2 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S45", "Critical Severity Vulnerabilities"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            p1.Add(r1);
            p1.Add(r2);
            cell.Add(p1);
            doc.Body.Add(outer_table);
        }

        /// <summary>
        /// Builds the critical-severity counts table: one row of four equal 25% cells. From left to
        /// right they show total, known exploited, devices affected and resolved. Each cell stacks
        /// a size-36 number, a size-1 spacer and one or two size-20 caption paragraphs. The table
        /// is added to doc.Body only after all four cells are filled.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesNumbersAndTextTable(ref WordDocument doc,
                 VulScanExecutiveSummaryReportVariables vars)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            outer_table.Width = new Width(TableWidthUnit.Percent, 94);
            outer_table.Alignment = HorizontalAlignmentType.Center;
            Row topRow = new Row();
            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();
            cell1.Width = new Width(TableWidthUnit.Percent, 25);
            cell2.Width = new Width(TableWidthUnit.Percent, 25);
            cell3.Width = new Width(TableWidthUnit.Percent, 25);
            cell4.Width = new Width(TableWidthUnit.Percent, 25);
            topRow.Add(cell1);
            topRow.Add(cell2);
            topRow.Add(cell3);
            topRow.Add(cell4);
            outer_table.Add(topRow);
            // A single size-1 empty paragraph object is created once and added to each of the four
            // cells, just below the number.
            Paragraph emptyPara = OfficeWordAPIUtil.GetEmptyParaFontsize(1);
            Paragraph total_vulns = new Paragraph();
            total_vulns.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The count is turned into text with ToString, and the run is built in the medium font
            // at size 36 so the figure stands out above its caption.
            Run total_vulns_num = OfficeWordAPIUtil.CreateRun(vars.TotalCriticalVulnerabilities.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            total_vulns.Add(total_vulns_num);
            cell1.Add(total_vulns);
            cell1.Add(emptyPara);
            // The caption is split into two centered paragraphs, "Total" and "Vulnerabilities", so
            // it wraps at a fixed point instead of where the narrow 25% cell would break it.
            Paragraph totalParagraph = new Paragraph();
            totalParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run totalrun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S28", "Total"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            totalParagraph.Add(totalrun);
            cell1.Add(totalParagraph);
            Paragraph vulns = new Paragraph();
            vulns.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run vulnsrun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            vulns.Add(vulnsrun);
            cell1.Add(vulns);

            // The known exploited column takes its count from
            // vars.KnownExploitedCriticalVulnerabilities. Its caption is a single paragraph, so
            // this cell is one caption line shorter than the others.
            Paragraph known_exploited_vulnerabilities_num = new Paragraph();
            known_exploited_vulnerabilities_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run known_exploited_vulnerabilities_num_run = OfficeWordAPIUtil.CreateRun(vars.KnownExploitedCriticalVulnerabilities.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            known_exploited_vulnerabilities_num.Add(known_exploited_vulnerabilities_num_run);
            cell2.Add(known_exploited_vulnerabilities_num);
            cell2.Add(emptyPara);
            Paragraph kevParagraph = new Paragraph();
            kevParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run kevRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S33", "Known Exploited Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            kevParagraph.Add(kevRun);
            cell2.Add(kevParagraph);

            // Devices affected follows the same two-line caption pattern, using keys S116 and
            // S117.
            Paragraph devices_affected_num = new Paragraph();
            devices_affected_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run devices_affected_num_run = OfficeWordAPIUtil.CreateRun(vars.DevicesAffectedCritical.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            devices_affected_num.Add(devices_affected_num_run);
            cell3.Add(devices_affected_num);
            cell3.Add(emptyPara);
            Paragraph deviceParagraph = new Paragraph();
            deviceParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run deviceRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "Devices"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            deviceParagraph.Add(deviceRun);
            cell3.Add(deviceParagraph);
            Paragraph affectedParagraph = new Paragraph();
            affectedParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run affectedRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "Affected"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            affectedParagraph.Add(affectedRun);
            cell3.Add(affectedParagraph);

            Paragraph resolved_vulnerabilities_num = new Paragraph();
            resolved_vulnerabilities_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // Only the resolved count is drawn in RCC_GREEN; the other three numbers and all
            // captions use RCC_BLACK.
            Run resolved_vulnerabilities_num_run = OfficeWordAPIUtil.CreateRun(vars.ResolvedVulnerabilitiesCritical.ToString() ?? "", false, false, false, RCC_GREEN, 36, ROBOTO_MEDIUM_FONT);
            resolved_vulnerabilities_num.Add(resolved_vulnerabilities_num_run);
            cell4.Add(resolved_vulnerabilities_num);
            cell4.Add(emptyPara);
            Paragraph resolvedParagraph = new Paragraph();
            resolvedParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S48", "Resolved"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            resolvedParagraph.Add(resolvedRun);
            cell4.Add(resolvedParagraph);
            Paragraph vulnerabilitiesParagraph = new Paragraph();
            vulnerabilitiesParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run vulnerabilitiesRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            vulnerabilitiesParagraph.Add(vulnerabilitiesRun);
            cell4.Add(vulnerabilitiesParagraph);
            doc.Body.Add(outer_table);
        }
        /// <summary>
        /// Draws the internal, external and agent critical counts as one bar image and adds it as a
        /// centered paragraph of its own.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesIntExtAgentsBars(ref WordDocument doc,
            VulScanExecutiveSummaryReportVariables vars)
        {
            // The bitmap is requested at width 1716, exactly three times the 572 width passed when
            // it is placed, so the image is scaled down by a third in the document. The using
            // block disposes the bitmap when it ends.
            using (Bitmap bitmap = Graphics.CreateIntExtAgentsBars(
                    vars.InternalCritical, vars.ExternalCritical, vars.AgentsCritical, 1716, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED))
            {
                // The image run is built inside the using block, so it is created before the
                // bitmap is disposed.
                Run imageRun = OfficeApiUtil.GetRunFromImage(bitmap, 572, 7, HorizontalAlignmentType.Left,
                    System.Drawing.Imaging.ImageFormat.Png);
                Paragraph imagePara = new Paragraph();
                imagePara.Add(imageRun);
                imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(imagePara);
            }
        }

        /// <summary>
        /// Returns a run that holds a small rounded square in the given colour, for use as a legend
        /// swatch. With sqWidth and sqHeight of 18, the bitmap is 108 by 108. The third argument is
        /// 18 * 3 / 2 = 27, using integer division. The bitmap is turned into bytes and wrapped by
        /// Graphics.GetPicture with the arguments 12 and 12.
        /// </summary>
        public static Run GetRoundedSquareLegendRun(Color color)
        {
            Run output = new Run();
            int sqWidth = 18;
            int sqHeight = 18;
            int shadowThickness = 2;
            // shadowThickness is used here only as the divisor of the third argument. If sqWidth
            // is changed, the third argument changes with it: for example, 20 gives 20 * 3 / 2 =
            // 30.
            using (Bitmap bitmap = Graphics.GetAllRoundedRectImage(sqWidth * 6, sqHeight * 6, sqWidth * 3 / shadowThickness,
                        color, null, 1, 1))
            {
                // The bytes and the picture are taken inside the using block, before the bitmap is
                // disposed.
                byte[] sqImgBytes = OfficeWordAPIUtil.ImageToByte(bitmap);
                DrawingObject dr = Graphics.GetPicture(sqImgBytes, 12, 12);
                output.Add(dr);
            }

            return output;
        }


        /// <summary>
        /// Builds the legend for the critical bars: a one-cell, 92%-wide centered table holding one
        /// paragraph. The paragraph has a coloured swatch, label and count for each of internal,
        /// external and agents, in that order.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageCriticalSeverityVulnerabilitiesLegendTable(ref WordDocument doc,
            VulScanExecutiveSummaryReportVariables vars)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            outer_table.Width = new Width(TableWidthUnit.Percent, 92);
            outer_table.Alignment = HorizontalAlignmentType.Center;
            Row firstRow = new Row();
            Cell cell = new Cell();
            Paragraph p1 = new Paragraph();
            p1.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell.Add(p1);
            firstRow.Add(cell);
            outer_table.Add(firstRow);
            // The table is added to doc.Body before p1 gets its runs; the swatches and labels are
            // added to p1 further down.
            doc.Body.Add(outer_table);
            // Green, blue and gray swatches are made for internal, external and agents through
            // GetRoundedSquareLegendRun.
            Run greenRun = GetRoundedSquareLegendRun(COLOR_INTERNALGREEN);
            Run blueRun = GetRoundedSquareLegendRun(COLOR_EXTERNALBLUE);
            Run grayRun = GetRoundedSquareLegendRun(COLOR_AGENTSGRAY);
            Run internalLabel = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S21", "Internal"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            // Two tabs follow the internal and external counts to spread the three entries across
            // the line. Bold is then set to False explicitly on each number run.
            Run internalNum = OfficeWordAPIUtil.CreateRun(" " + vars.InternalCritical.ToString() + "\t\t", false, false, false, RCC_BLACK, 20, ROBOTO_FONT); internalNum.Bold = Independentsoft.Office.ExtendedBoolean.False;
            Run externalLabel = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S22", "External"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            Run externalNum = OfficeWordAPIUtil.CreateRun(" " + vars.ExternalCritical.ToString() + "\t\t", false, false, false, RCC_BLACK, 20, ROBOTO_FONT); externalNum.Bold = Independentsoft.Office.ExtendedBoolean.False;
            Run agentLabel = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S49", "Agents"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            // The agents count comes last on the line, so no tabs follow it.
            Run agentNum = OfficeWordAPIUtil.CreateRun(" " + vars.AgentsCritical.ToString(), false, false, false, RCC_BLACK, 20, ROBOTO_FONT); agentNum.Bold = Independentsoft.Office.ExtendedBoolean.False;
            // The order of the Add calls sets the order on the line: swatch, label, then number
            // for each group.
            p1.Add(greenRun);
            p1.Add(internalLabel);
            p1.Add(internalNum);
            p1.Add(blueRun);
            p1.Add(externalLabel);
            p1.Add(externalNum);
            p1.Add(grayRun);
            p1.Add(agentLabel);
            p1.Add(agentNum);
        }

        /// <summary>
        /// Same layout as the critical heading, but with the yieldsignhigh image and the "High
        /// Severity Vulnerabilities" caption (key S50).
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesIconTextTable(ref WordDocument doc)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            outer_table.Width = new Width(TableWidthUnit.Percent, 94);
            outer_table.Alignment = HorizontalAlignmentType.Center;
            Row firstRow = new Row();
            Cell cell = new Cell();
            firstRow.Add(cell);
            outer_table.Add(firstRow);
            Paragraph p1 = new Paragraph();
            p1.VerticalTextAlignment = VerticalTextAlignment.Center;
            Run r1 = OfficeApiUtil.GetRunFromImage(
                    Properties.Resources.yieldsignhigh
                , 34, 34, HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);
            Run r2 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category, "S50", "High Severity Vulnerabilities"), false, false, false, RCC_BLACK, 24, ROBOTO_MEDIUM_FONT);
            p1.Add(r1);
            p1.Add(r2);
            cell.Add(p1);
            doc.Body.Add(outer_table);
        }

        /// <summary>
        /// Same four-column layout as the critical counts table, filled from the High fields of
        /// vars. Keeping the widths, font sizes and caption keys matched with the critical version
        /// keeps the two sections looking the same.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesNumbersAndTextTable(ref WordDocument doc,
                 VulScanExecutiveSummaryReportVariables vars)
        {
            Table outer_table = OfficeWordAPIUtil.BasicTable();
            outer_table.Width = new Width(TableWidthUnit.Percent, 94);
            outer_table.Alignment = HorizontalAlignmentType.Center;
            Row topRow = new Row();
            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();
            cell1.Width = new Width(TableWidthUnit.Percent, 25);
            cell2.Width = new Width(TableWidthUnit.Percent, 25);
            cell3.Width = new Width(TableWidthUnit.Percent, 25);
            cell4.Width = new Width(TableWidthUnit.Percent, 25);
            topRow.Add(cell1);
            topRow.Add(cell2);
            topRow.Add(cell3);
            topRow.Add(cell4);
            outer_table.Add(topRow);
            Paragraph emptyPara = OfficeWordAPIUtil.GetEmptyParaFontsize(1);
            Paragraph total_vulns = new Paragraph();
            total_vulns.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The total comes from vars.TotalHighVulnerabilities; the remaining cells use
            // KnownExploitedHighVulnerabilities, DevicesAffectedHigh and
            // ResolvedVulnerabilitiesHigh.
            Run total_vulns_num = OfficeWordAPIUtil.CreateRun(vars.TotalHighVulnerabilities.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            total_vulns.Add(total_vulns_num);
            cell1.Add(total_vulns);
            cell1.Add(emptyPara);
            Paragraph totalParagraph = new Paragraph();
            totalParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run totalrun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S28", "Total"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            totalParagraph.Add(totalrun);
            cell1.Add(totalParagraph);
            Paragraph vulns = new Paragraph();
            vulns.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run vulnsrun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            vulns.Add(vulnsrun);
            cell1.Add(vulns);

            Paragraph known_exploited_vulnerabilities_num = new Paragraph();
            known_exploited_vulnerabilities_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run known_exploited_vulnerabilities_num_run = OfficeWordAPIUtil.CreateRun(vars.KnownExploitedHighVulnerabilities.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            known_exploited_vulnerabilities_num.Add(known_exploited_vulnerabilities_num_run);
            cell2.Add(known_exploited_vulnerabilities_num);
            cell2.Add(emptyPara);
            Paragraph kevParagraph = new Paragraph();
            kevParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run kevRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S33", "Known Exploited Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            kevParagraph.Add(kevRun);
            cell2.Add(kevParagraph);

            Paragraph devices_affected_num = new Paragraph();
            devices_affected_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run devices_affected_num_run = OfficeWordAPIUtil.CreateRun(vars.DevicesAffectedHigh.ToString() ?? "", false, false, false, RCC_BLACK, 36, ROBOTO_MEDIUM_FONT);
            devices_affected_num.Add(devices_affected_num_run);
            cell3.Add(devices_affected_num);
            cell3.Add(emptyPara);
            Paragraph deviceParagraph = new Paragraph();
            deviceParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run deviceRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S116", "Devices"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            deviceParagraph.Add(deviceRun);
            cell3.Add(deviceParagraph);
            Paragraph affectedParagraph = new Paragraph();
            affectedParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run affectedRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S117", "Affected"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            affectedParagraph.Add(affectedRun);
            cell3.Add(affectedParagraph);

            Paragraph resolved_vulnerabilities_num = new Paragraph();
            resolved_vulnerabilities_num.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // As in the critical table, only the resolved figure is drawn in RCC_GREEN.
            Run resolved_vulnerabilities_num_run = OfficeWordAPIUtil.CreateRun(vars.ResolvedVulnerabilitiesHigh.ToString() ?? "", false, false, false, RCC_GREEN, 36, ROBOTO_MEDIUM_FONT);
            resolved_vulnerabilities_num.Add(resolved_vulnerabilities_num_run);
            cell4.Add(resolved_vulnerabilities_num);
            cell4.Add(emptyPara);
            Paragraph resolvedParagraph = new Paragraph();
            resolvedParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S48", "Resolved"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            resolvedParagraph.Add(resolvedRun);
            cell4.Add(resolvedParagraph);
            Paragraph vulnerabilitiesParagraph = new Paragraph();
            vulnerabilitiesParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run vulnerabilitiesRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, RCC_BLACK, 20, ROBOTO_FONT);
            vulnerabilitiesParagraph.Add(vulnerabilitiesRun);
            cell4.Add(vulnerabilitiesParagraph);
            doc.Body.Add(outer_table);
        }
        /// <summary>
        /// Same as the critical bars but drawn from InternalHigh, ExternalHigh and AgentsHigh. No
        /// legend table is added for this section.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesIntExtAgentsBars(ref WordDocument doc,
            VulScanExecutiveSummaryReportVariables vars)
        {
            using (Bitmap bitmap = Graphics.CreateIntExtAgentsBars(
                    vars.InternalHigh, vars.ExternalHigh, vars.AgentsHigh, 1716, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED))
            {
                // The same 1716 and 572 widths are used as for the critical bars, so both images
                // appear at the same scale.
                Run imageRun = OfficeApiUtil.GetRunFromImage(bitmap, 572, 7, HorizontalAlignmentType.Left,
                    System.Drawing.Imaging.ImageFormat.Png);
                Paragraph imagePara = new Paragraph();
                imagePara.Add(imageRun);
                imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                doc.Body.Add(imagePara);
            }
        }


    }
}
