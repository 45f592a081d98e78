/*
 * Appends the detailed vulnerability coverage blocks for high, medium and low severity to the
 * executive summary Word document. Each method builds one table or paragraph and adds it to the
 * end of doc.Body, so the order of the calls decides the order on the page. A severity section
 * here is made of a heading table with a yield-sign icon and title, a four-column figures table, a
 * bar image that splits the counts across internal, external and agents, and, for high and medium,
 * a legend table. Every count comes from the shared VulScanExecutiveSummaryReportVariables object.
 * Every label comes from IL8NHelper._getstring with the class-level category, a string key and an
 * English fallback.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace NetworkAssessment.Reports.VulScan
{
    public partial class VulScanExecutiveSummaryReport
    {
        /// <summary>
        /// Adds the high-severity legend: a centered one-row, one-cell table at 92% width that
        /// holds a single paragraph with a colored square, a label and a count for each of
        /// internal, external and agents. The table goes into doc.Body before its paragraph is
        /// filled. The runs still show up because the cell holds that same paragraph object, which
        /// is filled afterwards. Apart from the counts it reads, the body matches the medium legend
        /// method below line for line.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageHighSeverityVulnerabilitiesLegendTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 92);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();
            Cell cell1 = new Cell();

            Paragraph p = new Paragraph();
            // Vertical centering keeps the square markers and the text on the same line visually
            // level.
            p.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell1.Add(p);

            row.Add(cell1);

            miscTable.Add(row);

            doc.Body.Add(miscTable);

            // There is one marker per source, in the order internal, external, agents. The p.Add
            // calls below follow that same order, so each color sits directly before its own
            // label.
            Run rounedSquareInternal = GetRoundedSquareLegendRun(COLOR_INTERNALGREEN);
            Run rounedSquareExternal = GetRoundedSquareLegendRun(COLOR_EXTERNALBLUE);
            Run rounedSquareAgents = GetRoundedSquareLegendRun(COLOR_AGENTSGRAY);

            // The leading space keeps the label apart from the marker before it.
            Run textRunInternal = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Internal"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            // The count follows its label with a space and is then padded by two tabs, which open
            // the gap before the next marker. For example, an InternalHigh of 12 gives the text "
            // 12" followed by two tabs. Bold is set to False on the run after it has been created.
            Run intCount = OfficeWordAPIUtil.CreateRun(" " + vars.InternalHigh.ToString() + "\t\t", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); intCount.Bold = ExtendedBoolean.False;

            Run textRunExternal = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "External"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            Run extCount = OfficeWordAPIUtil.CreateRun(" " + vars.ExternalHigh.ToString() + "\t\t", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); extCount.Bold = ExtendedBoolean.False;

            Run textRunAgents = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Agents"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            // The agents count is the last item on the line, so unlike the internal and external
            // counts it has no trailing tabs.
            Run agentsCount = OfficeWordAPIUtil.CreateRun(" " + vars.AgentsHigh.ToString(), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); agentsCount.Bold = ExtendedBoolean.False;

            // The run order here is the left-to-right order of the legend. Each group is marker,
            // label, then count.
            p.Add(rounedSquareInternal);
            p.Add(textRunInternal);
            p.Add(intCount);
            p.Add(rounedSquareExternal);
            p.Add(textRunExternal);
            p.Add(extCount);
            p.Add(rounedSquareAgents);
            p.Add(textRunAgents);
            p.Add(agentsCount);

        }

        /// <summary>
        /// Adds the medium-severity heading: a centered 94%-width single-cell table with one
        /// paragraph, holding the medium yield-sign image and the title text. Unlike the legend
        /// methods, this one finishes the paragraph and puts it in the cell before the table is
        /// added to the body. The low-severity heading method below uses the same layout.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesIconTextTable(ref WordDocument doc)
        {
            // Yield sign icon + Medium Severity Vulnerabilities
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 94);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();
            Cell cell1 = new Cell();

            row.Add(cell1);

            miscTable.Add(row);

            Paragraph p = new Paragraph();
            p.VerticalTextAlignment = VerticalTextAlignment.Center;

            // The icon is taken from the yieldsignmedium resource, is 34 by 34, is left-aligned
            // and is embedded as PNG.
            Run yieldSignImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.yieldsignmedium, 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);
            // Two leading spaces separate the icon from the title. The title uses the medium font
            // at size 24, which is larger than the size 20 used for labels elsewhere in this file.
            Run textRun = OfficeWordAPIUtil.CreateRun("  " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S51", "Medium Severity Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 24, fontName: VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);

            p.Add(yieldSignImage);
            p.Add(textRun);
            cell1.Add(p);

            doc.Body.Add(miscTable);
        }

        /// <summary>
        /// Adds the medium-severity figures table: one row of four 25%-wide cells. Each cell stacks
        /// a large number, a padding paragraph and then one or two label paragraphs. The columns
        /// are, in order, total, known exploited, devices affected and resolved. The table is added
        /// to doc.Body only after every cell is filled. The low-severity figures method below keeps
        /// the same layout and label keys and only reads the Low counts.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesNumbersAndTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 94);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();

            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();

            // With four cells at 25% each, the columns fill the whole table width equally.
            cell1.Width = new Width(TableWidthUnit.Percentage, 25);
            cell2.Width = new Width(TableWidthUnit.Percentage, 25);
            cell3.Width = new Width(TableWidthUnit.Percentage, 25);
            cell4.Width = new Width(TableWidthUnit.Percentage, 25);

            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            miscTable.Add(row);

            // Create padding para
            Paragraph paddingPara = OfficeWordAPIUtil.GetEmptyParaFontsize(1);

            // Column one holds the total medium vulnerability count. Number runs use size 36, and
            // label runs below use size 20 in the regular font.
            Paragraph totalMediumVulnerabilitiesPara = new Paragraph();
            totalMediumVulnerabilitiesPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run numberRun = OfficeWordAPIUtil.CreateRun(vars.TotalMediumVulnerabilities.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            totalMediumVulnerabilitiesPara.Add(numberRun);
            cell1.Add(totalMediumVulnerabilitiesPara);
            // A single padding paragraph instance is added to all four cells, between each cell's
            // number and its labels.
            cell1.Add(paddingPara);

            // The label is split across two centered paragraphs, Total and Vulnerabilities, so
            // each word sits on its own line under the number.
            Paragraph cell1Text1 = new Paragraph();
            cell1Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell1Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Total"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell1Text1.Add(cell1Text1Run);
            cell1.Add(cell1Text1);

            Paragraph cell1Text2 = new Paragraph();
            cell1Text2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell1Text2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell1Text2.Add(cell1Text2Run);
            cell1.Add(cell1Text2);

            // Despite its name, this paragraph carries the known-exploited medium count for column
            // two.
            Paragraph totalHighVulnerabilitiesPara = new Paragraph();
            totalHighVulnerabilitiesPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run numberRun2 = OfficeWordAPIUtil.CreateRun(vars.KnownExploitedMediumVulnerabilities.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            totalHighVulnerabilitiesPara.Add(numberRun2);
            cell2.Add(totalHighVulnerabilitiesPara);
            cell2.Add(paddingPara);

            Paragraph cell2Text1 = new Paragraph();
            cell2Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // Column two has only one label paragraph. The whole Known Exploited Vulnerabilities
            // string goes in one run, and the table wraps it inside the 25% cell.
            Run cell2Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "Known Exploited Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell2Text1.Add(cell2Text1Run);
            cell2.Add(cell2Text1);

            // Column three shows the number of devices affected by medium vulnerabilities. Its
            // label is split into Devices and Affected paragraphs, in the same way as column one.
            Paragraph devicesAffectedPara = new Paragraph();
            devicesAffectedPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run numberRun3 = OfficeWordAPIUtil.CreateRun(vars.DevicesAffectedMedium.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            devicesAffectedPara.Add(numberRun3);
            cell3.Add(devicesAffectedPara);
            cell3.Add(paddingPara);

            Paragraph cell3Text1 = new Paragraph();
            cell3Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell3Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S116", "Devices"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell3Text1.Add(cell3Text1Run);
            cell3.Add(cell3Text1);

            Paragraph cell3Text2 = new Paragraph();
            cell3Text2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell3Text2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S117", "Affected"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell3Text2.Add(cell3Text2Run);
            cell3.Add(cell3Text2);

            Paragraph resolvedVulnsPara = new Paragraph();
            resolvedVulnsPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The resolved count is drawn in RCC_GREEN. It is the only number in this table that
            // is not black.
            Run numberRun4 = OfficeWordAPIUtil.CreateRun(vars.ResolvedVulnerabilitiesMedium.ToString() ?? "", false, false, false, RCC_GREEN, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            resolvedVulnsPara.Add(numberRun4);
            cell4.Add(resolvedVulnsPara);
            cell4.Add(paddingPara);

            // Resolved
            Paragraph resolvedVulnsPara2 = new Paragraph();
            resolvedVulnsPara2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedVulnsPara2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Resolved"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            resolvedVulnsPara2.Add(resolvedVulnsPara2Run);
            cell4.Add(resolvedVulnsPara2);

            // Vulnerabilities
            Paragraph resolvedVulnsPara3 = new Paragraph();
            resolvedVulnsPara3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedVulnsPara3Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            resolvedVulnsPara3.Add(resolvedVulnsPara3Run);
            cell4.Add(resolvedVulnsPara3);

            // Adding the table only now means the document never holds a partly built figures row.
            doc.Body.Add(miscTable);
        }

        /// <summary>
        /// Draws the medium-severity bars for the internal, external and agents counts as a bitmap
        /// and adds it to the body in its own centered paragraph. The counts come from
        /// vars.InternalMedium, ExternalMedium and AgentsMedium, in that order.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesIntExtAgentsBars(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            // The bitmap is drawn with 1716 as its size argument and the downsized findings font
            // size. The 1716 passed here is three times the 572 width given to the run below, so
            // the image is drawn larger than the size it is placed at.
            using (Bitmap bmp = global::NetworkAssessment.Graphics.CreateIntExtAgentsBars(vars.InternalMedium, vars.ExternalMedium, vars.AgentsMedium, 1716, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED))
            {
                // The run embeds the bitmap as PNG at 572 by 7, which makes a wide, very thin
                // strip.
                Run bmpRun = OfficeApiUtil.GetRunFromImage(bmp, Convert.ToInt32(572), Convert.ToInt32(7), HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);

                Paragraph pgBmpRun = new Paragraph();
                pgBmpRun.Add(bmpRun);
                // The paragraph's center alignment places the strip on the page, whatever
                // alignment is passed to GetRunFromImage.
                pgBmpRun.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                // The paragraph is added to the body while still inside the using block. The
                // bitmap is disposed only when the block ends, after the run and paragraph have
                // been built from it.
                doc.Body.Add(pgBmpRun);
            }
        }

        /// <summary>
        /// Adds the medium-severity legend in the same way as the high legend above: a 92%-width
        /// centered single-cell table that is added to the body first, and then its paragraph is
        /// filled with marker, label and count for each source. The counts read are InternalMedium,
        /// ExternalMedium and AgentsMedium.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageMediumSeverityVulnerabilitiesLegendTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 92);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();
            Cell cell1 = new Cell();

            Paragraph p = new Paragraph();
            p.VerticalTextAlignment = VerticalTextAlignment.Center;
            cell1.Add(p);

            row.Add(cell1);

            miscTable.Add(row);

            doc.Body.Add(miscTable);

            // Markers come in the internal, external, agents order, matching the bars drawn by the
            // method above.
            Run rounedSquareInternal = GetRoundedSquareLegendRun(COLOR_INTERNALGREEN);
            Run rounedSquareExternal = GetRoundedSquareLegendRun(COLOR_EXTERNALBLUE);
            Run rounedSquareAgents = GetRoundedSquareLegendRun(COLOR_AGENTSGRAY);

            Run textRunInternal = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S21", "Internal"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            // As in the high legend, the internal and external counts end in two tabs to space the
            // groups, and the counts are not bold.
            Run intCount = OfficeWordAPIUtil.CreateRun(" " + vars.InternalMedium.ToString() + "\t\t", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); intCount.Bold = ExtendedBoolean.False;

            Run textRunExternal = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S22", "External"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            Run extCount = OfficeWordAPIUtil.CreateRun(" " + vars.ExternalMedium.ToString() + "\t\t", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); extCount.Bold = ExtendedBoolean.False;

            Run textRunAgents = OfficeWordAPIUtil.CreateRun(" " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S49", "Agents"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            // The agents count closes the line, so it has no trailing tabs.
            Run agentsCount = OfficeWordAPIUtil.CreateRun(" " + vars.AgentsMedium.ToString(), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT); agentsCount.Bold = ExtendedBoolean.False;

            // The runs are added in groups of three (marker, label, count), so the legend reads
            // the same way as the high one.
            p.Add(rounedSquareInternal);
            p.Add(textRunInternal);
            p.Add(intCount);
            p.Add(rounedSquareExternal);
            p.Add(textRunExternal);
            p.Add(extCount);
            p.Add(rounedSquareAgents);
            p.Add(textRunAgents);
            p.Add(agentsCount);

        }

        /// <summary>
        /// Adds the low-severity heading table. It has the same layout as the medium heading, with
        /// the yieldsignlow icon and the S55 title key.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesIconTextTable(ref WordDocument doc)
        {
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 94);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();
            Cell cell1 = new Cell();

            row.Add(cell1);

            miscTable.Add(row);

            Paragraph p = new Paragraph();
            p.VerticalTextAlignment = VerticalTextAlignment.Center;

            // The icon is the yieldsignlow resource, at the same 34 by 34 size and PNG format as
            // the medium icon, so the headings line up.
            Run yieldSignImage = OfficeApiUtil.GetRunFromImage(Properties.Resources.yieldsignlow, 34, 34, HorizontalAlignmentType.Left, ImageFormat.Png);
            // The title has two leading spaces to keep it apart from the icon, and uses the medium
            // font at size 24.
            Run textRun = OfficeWordAPIUtil.CreateRun("  " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S55", "Low Severity Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 24, fontName: VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);

            p.Add(yieldSignImage);
            p.Add(textRun);
            cell1.Add(p);

            doc.Body.Add(miscTable);
        }

        /// <summary>
        /// Adds the low-severity figures table: four equal columns for total, known exploited,
        /// devices affected and resolved, filled from the Low counts in vars. The layout and label
        /// keys match the medium figures table.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesNumbersAndTextTable(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            Table miscTable = OfficeWordAPIUtil.BasicTable();
            miscTable.Width = new Width(TableWidthUnit.Percentage, 94);
            miscTable.Alignment = HorizontalAlignmentType.Center;

            Row row = new Row();

            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();

            cell1.Width = new Width(TableWidthUnit.Percentage, 25);
            cell2.Width = new Width(TableWidthUnit.Percentage, 25);
            cell3.Width = new Width(TableWidthUnit.Percentage, 25);
            cell4.Width = new Width(TableWidthUnit.Percentage, 25);

            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);

            miscTable.Add(row);

            // Create padding para
            Paragraph paddingPara = OfficeWordAPIUtil.GetEmptyParaFontsize(1);

            // Despite the medium in its name, this paragraph shows TotalLowVulnerabilities in
            // column one.
            Paragraph totalMediumVulnerabilitiesPara = new Paragraph();
            totalMediumVulnerabilitiesPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run numberRun = OfficeWordAPIUtil.CreateRun(vars.TotalLowVulnerabilities.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            totalMediumVulnerabilitiesPara.Add(numberRun);
            cell1.Add(totalMediumVulnerabilitiesPara);
            // As in the medium table, one padding paragraph instance is shared by all four cells.
            cell1.Add(paddingPara);

            Paragraph cell1Text1 = new Paragraph();
            cell1Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell1Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S28", "Total"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell1Text1.Add(cell1Text1Run);
            cell1.Add(cell1Text1);

            Paragraph cell1Text2 = new Paragraph();
            cell1Text2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell1Text2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell1Text2.Add(cell1Text2Run);
            cell1.Add(cell1Text2);

            // Despite its name, this paragraph shows the known-exploited low count in column two.
            Paragraph totalHighVulnerabilitiesPara = new Paragraph();
            totalHighVulnerabilitiesPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run numberRun2 = OfficeWordAPIUtil.CreateRun(vars.KnownExploitedLowVulnerabilities.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            totalHighVulnerabilitiesPara.Add(numberRun2);
            cell2.Add(totalHighVulnerabilitiesPara);
            cell2.Add(paddingPara);

            Paragraph cell2Text1 = new Paragraph();
            cell2Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell2Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S33", "Known Exploited Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell2Text1.Add(cell2Text1Run);
            cell2.Add(cell2Text1);

            Paragraph devicesAffectedPara = new Paragraph();
            devicesAffectedPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // Column three takes DevicesAffectedLow, with its label split into Devices and
            // Affected.
            Run numberRun3 = OfficeWordAPIUtil.CreateRun(vars.DevicesAffectedLow.ToString() ?? "", false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            devicesAffectedPara.Add(numberRun3);
            cell3.Add(devicesAffectedPara);
            cell3.Add(paddingPara);

            Paragraph cell3Text1 = new Paragraph();
            cell3Text1.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell3Text1Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S116", "Devices"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell3Text1.Add(cell3Text1Run);
            cell3.Add(cell3Text1);

            Paragraph cell3Text2 = new Paragraph();
            cell3Text2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run cell3Text2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S117", "Affected"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            cell3Text2.Add(cell3Text2Run);
            cell3.Add(cell3Text2);

            Paragraph resolvedVulnsPara = new Paragraph();
            resolvedVulnsPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The resolved low count is shown in RCC_GREEN, in the same way as the medium table.
            Run numberRun4 = OfficeWordAPIUtil.CreateRun(vars.ResolvedVulnerabilitiesLow.ToString() ?? "", false, false, false, RCC_GREEN, 36, VulScanExecutiveSummaryReport.ROBOTO_MEDIUM_FONT);
            resolvedVulnsPara.Add(numberRun4);
            cell4.Add(resolvedVulnsPara);
            cell4.Add(paddingPara);

            // Resolved
            Paragraph resolvedVulnsPara2 = new Paragraph();
            resolvedVulnsPara2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedVulnsPara2Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S48", "Resolved"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            resolvedVulnsPara2.Add(resolvedVulnsPara2Run);
            cell4.Add(resolvedVulnsPara2);

            // Vulnerabilities
            Paragraph resolvedVulnsPara3 = new Paragraph();
            resolvedVulnsPara3.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            Run resolvedVulnsPara3Run = OfficeWordAPIUtil.CreateRun(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S46", "Vulnerabilities"), false, false, false, VulScanExecutiveSummaryReport.RCC_BLACK, 20, fontName: VulScanExecutiveSummaryReport.ROBOTO_FONT);
            resolvedVulnsPara3.Add(resolvedVulnsPara3Run);
            cell4.Add(resolvedVulnsPara3);


            // The table is added to the body only after all four columns are complete.
            doc.Body.Add(miscTable);
        }

        /// <summary>
        /// Draws the low-severity bars from InternalLow, ExternalLow and AgentsLow and adds them as
        /// a centered image paragraph. The drawing size and placed size are the same as for the
        /// medium bars.
        /// </summary>
        private static void DetailedVulnerabilityCoverageFirstPageLowSeverityVulnerabilitiesIntExtAgentsBars(ref WordDocument doc, VulScanExecutiveSummaryReportVariables vars)
        {
            // The 1716 size argument and the downsized font size are the same as in the medium
            // bars, so the two strips share one scale of drawing.
            using (Bitmap bmp = global::NetworkAssessment.Graphics.CreateIntExtAgentsBars(vars.InternalLow, vars.ExternalLow, vars.AgentsLow, 1716, TOP_VULNERABILITY_FINDINGS_ISSUE_STRING_FONTSIZE_DOWNSIZED))
            {
                // The image is placed at 572 by 7 as PNG, the same as the medium strip.
                Run bmpRun = OfficeApiUtil.GetRunFromImage(bmp, Convert.ToInt32(572), Convert.ToInt32(7), HorizontalAlignmentType.Left, System.Drawing.Imaging.ImageFormat.Png);

                Paragraph pgBmpRun = new Paragraph();
                pgBmpRun.Add(bmpRun);
                pgBmpRun.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                // The paragraph is added to the body before the using block disposes the bitmap.
                doc.Body.Add(pgBmpRun);
            }
        }


    }
}
