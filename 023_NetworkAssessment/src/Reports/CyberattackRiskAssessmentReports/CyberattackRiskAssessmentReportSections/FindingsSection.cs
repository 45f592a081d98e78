/*
 * Builds the findings part of the cyberattack risk report as a Word section. It writes a bookmark,
 * then either one sentence saying nothing was found or a summary paragraph followed by one colored
 * table per qualifying issue category. AddSection picks the path from
 * ReportParameters.GetAllIssues. AddSectionWithIssues sorts the categories, AddFindingsTable lays
 * out each table, and AddIssueToTable fills one row per issue. GetOfficeSection and GetHeader
 * supply the page margins and a header that repeats the section name set in the constructor.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues.TELBEVAN;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;
using Color = System.Drawing.Color;
using WordSection = Independentsoft.Office.Word.Sections.Section;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    class FindingsSection : CyberattackRiskSection
    {
        /// <summary>
        /// Width in points of the narrow colored strip and the gap cells; it is also reused as the
        /// title cell's left margin.
        /// </summary>
        private readonly int TABLE_GAP_SIZE = OfficeWordAPIUtil.InchesToPoints(.1f);
        /// <summary>
        /// Measured in pixels, not points, because it goes to the image scaling helper.
        /// </summary>
        private readonly int ICON_HEIGHT = Graphics.InchesToPx(.3f);
        /// <summary>
        /// Every row of a findings table gets this fixed height, including filler rows.
        /// </summary>
        private readonly int TABLE_ROW_HEIGHT = OfficeWordAPIUtil.InchesToPoints(.4f);
        /// <summary>
        /// Light grey fill for even-numbered issue rows and for the filler cell when a table has
        /// fewer than two issues.
        /// </summary>
        private readonly Color COLOR_ALT_ROW = Color.FromArgb(241, 241, 241);

        public FindingsSection(CyberattackRiskAssessment.ReportParameters reportParameters) : base(reportParameters)
        {
            // The bookmark id set here is what AddSection writes into the document before any
            // other content.
            Info = new Util.GenericReportObjects.SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S7", "Findings"),
                BookmarkId = SurveyResults.GetBookmarkId("Findings")
            };
        }

        public override void AddSection(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark(Info.BookmarkId, doc);
            // Any issue in any category selects the table layout; only a completely empty result
            // gets the single sentence.
            if (ReportParameters.GetAllIssues().Any())
            {
                AddSectionWithIssues(doc);
            }
            else
            {
                AddSectionNoIssues(doc);
            }
        }

        private void AddSectionNoIssues(WordDocument doc)
        {
            string noIssuesText = IL8NHelper._getstring(category, "S41", "There were no vulnerabilities or issues discovered on the systems that were scanned.");
            AddSectionTextPara(doc, noIssuesText);
        }

        private void AddSectionWithIssues(WordDocument doc)
        {
            string summaryText = IL8NHelper._getstring(category, "S42", "Here is a summary list of the vulnerabilities and issues detected in each category. A more detailed description of each of these vulnerabilities can be found in the last section of this report.");
            AddSectionTextPara(doc, summaryText);

            // Only high or medium severity categories get a table. They are sorted by Severity
            // value ascending, then fewer issues first, then by the fixed CategoryGridOrder rank.
            // Since OrderBy is stable, categories tied on severity and count always come out in
            // grid order.
            var tableCategories = ((TELBEVANIssueUtil.Category[])Enum.GetValues(typeof(TELBEVANIssueUtil.Category)))
                .Where((c) => CategoryHighOrMediumSeverity(c))
                .OrderBy((c) => ReportParameters.CategorySeverities[c])
                .ThenBy((c) => ReportParameters.Issues[c].Count)
                .ThenBy((c) => CategoryGridOrder(c));
            foreach (var tableCategory in tableCategories)
            {
                // Two empty paragraphs separate the summary text or the previous table from each
                // new table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                AddFindingsTable(doc, tableCategory);
            }
        }

        private void AddSectionTextPara(WordDocument doc, string sectionText)
        {
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(sectionText, HorizontalAlignmentType.Justify);
            doc.Body.Add(paragraph);
        }

        private void AddFindingsTable(WordDocument doc, TELBEVANIssueUtil.Category issueCategory)
        {
            List<TELBEVANIssueDetail> details = ReportParameters.Issues[issueCategory];
            Severity severity = ReportParameters.CategorySeverities[issueCategory];

            // One severity color drives the left strip, the title cell fill and the text of both
            // summary cells.
            Color colorTable = GetSeverityColor(severity);

            Independentsoft.Office.Word.Tables.Width tableGapWidth = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, TABLE_GAP_SIZE);
            // One title row plus one row per issue, but never fewer than three rows, so the icon,
            // severity and count cells always fit. Five issues give 6 rows; one issue gives 3.
            int tableRows = 1 + Math.Max(2, details.Count);
            // Six columns: colored strip, gap, summary, gap, issue number and issue title. AddCell
            // takes the column before the row, as the issue rows 1 to count show, followed by
            // optional column and row spans.
            LayoutTableHelper tableLayout = new LayoutTableHelper(tableRows, 6);

            Cell topMarginCell = InfographicUtil.GetPlainShadedCell(colorTable);
            topMarginCell.Width = tableGapWidth;
            // Spans rows 0 to 2 of column 0, forming a colored bar beside the three summary cells.
            tableLayout.AddCell(topMarginCell, 0, 0, 1, 3);

            Cell sideMarginCell = new Cell();
            sideMarginCell.Width = tableGapWidth;
            // The same empty cell is placed in both gap columns, in row 0 only.
            tableLayout.AddCell(sideMarginCell, 1, 0, 1, 1);
            tableLayout.AddCell(sideMarginCell, 3, 0, 1, 1);

            Cell summaryIconCell = GetBottomBorderCell();
            summaryIconCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(1.75f));
            // The category icon is scaled to ICON_HEIGHT and right-aligned in the cell.
            Paragraph summaryIconParagraph = InfographicUtil.GetHeightScaledImagePara(ICON_HEIGHT, ReportParameters.GetIconCopy(issueCategory));
            summaryIconParagraph.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            summaryIconCell.Add(summaryIconParagraph);
            tableLayout.AddCell(summaryIconCell, 2, 0);

            string severityText = GetSeverityString(severity);
            Cell summarySeverityCell = GetSummaryTextCell(severityText, colorTable);
            tableLayout.AddCell(summarySeverityCell, 2, 1);

            // The raw count is prefixed to the localized suffix; for example, three issues give "3
            // Issues Found" with the default text.
            string issueNumberText = details.Count.ToString() + " " + IL8NHelper._getstring(category, "S43", "Issues Found");
            Cell summaryIssueCell = GetSummaryTextCell(issueNumberText, colorTable);
            tableLayout.AddCell(summaryIssueCell, 2, 2);

            Cell summaryTitleCell = InfographicUtil.GetPlainShadedCell(colorTable);
            summaryTitleCell.VerticalAlignment = VerticalAlignmentType.Center;
            // The left cell margin reuses the gap width so the white title text does not touch the
            // cell edge.
            summaryTitleCell.LeftMarginException = tableGapWidth;
            string categoryText = GetCategoryString(issueCategory);
            Paragraph summaryTitlePaargraph = InfographicUtil.GetPara(categoryText, 20, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Justify, true);
            summaryTitleCell.Add(summaryTitlePaargraph);
            // The category title spans columns 4 and 5 of row 0, directly above the numbered issue
            // rows.
            tableLayout.AddCell(summaryTitleCell, 4, 0, 2, 1);

            for (int i = 0; i < details.Count; i++)
            {
                // Issue numbers start at 1 and double as the table row, because row 0 holds the
                // title.
                AddIssueToTable(tableLayout, details[i], i + 1);
            }

            //Check for uneven rows
            if (details.Count < 2)
            {
                // With one issue, row 2 would otherwise be empty beside the count cell. A grey
                // cell spanning columns 4 and 5 fills it, matching the shading an even row gets.
                tableLayout.AddCell(InfographicUtil.GetPlainShadedCell(COLOR_ALT_ROW), 4, 2, 2, 1);
            }

            // All rows share TABLE_ROW_HEIGHT, so a table is tableRows times 0.4 inch tall; with 3
            // rows that is 1.2 inches.
            int[] rowHeights = Enumerable.Repeat(TABLE_ROW_HEIGHT, tableRows).ToArray();
            Table table = tableLayout.Build(0, false, rowHeights);
            // Keeps a category's table from being split across pages.
            OfficeWordAPIUtil.SetTableKeepOnSamePage(table);
            doc.Body.Add(table);
        }

        private Cell GetBottomBorderCell()
        {
            Cell cell = new Cell();
            // The double-line bottom border separates the stacked icon, severity and count cells
            // in the summary column.
            cell.BottomBorder = new BottomBorder(StandardBorderStyle.DoubleLine);
            return cell;
        }

        private Cell GetSummaryTextCell(string text, Color color)
        {
            Cell cell = GetBottomBorderCell();

            // Summary text is bold, size 20, in the severity color.
            Paragraph paragraph = InfographicUtil.GetPara(text, 20, FONT_OPEN_SANS, color, HorizontalAlignmentType.Justify, true);
            cell.Add(paragraph);

            cell.VerticalAlignment = VerticalAlignmentType.Center;
            return cell;
        }

        private void AddIssueToTable(LayoutTableHelper tableLayout, TELBEVANIssueDetail issue, int row)
        {
            Cell issueNumberCell;
            Cell issueTitleCell;
            // Even rows get the grey fill and odd rows stay plain, so issue 1 is always unshaded,
            // issue 2 grey, and so on.
            if (row % 2 == 0)
            {
                issueNumberCell = InfographicUtil.GetPlainShadedCell(COLOR_ALT_ROW);
                issueTitleCell = InfographicUtil.GetPlainShadedCell(COLOR_ALT_ROW);
            }
            else
            {
                issueNumberCell = new Cell();
                issueTitleCell = new Cell();
            }

            issueNumberCell.VerticalAlignment = VerticalAlignmentType.Center;
            // The number column is fixed at half an inch.
            issueNumberCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(.5f));
            // Numbers are bold and centered; the titles below are justified and not bold.
            Paragraph issueNumberPara = InfographicUtil.GetPara(row + "", 18, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Center, true);
            issueNumberCell.Add(issueNumberPara);

            issueTitleCell.VerticalAlignment = VerticalAlignmentType.Center;
            Paragraph issueTitlePara = InfographicUtil.GetPara(issue.Title, 18, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Justify);
            issueTitleCell.Add(issueTitlePara);

            tableLayout.AddCell(issueNumberCell, 4, row);
            tableLayout.AddCell(issueTitleCell, 5, row);
        }

        public override WordSection GetOfficeSection()
        {
            // Starts from the report's section settings and overrides only the margins and the
            // header.
            WordSection section = ReportParameters.GetSectionCopy();
            int pageMargin = OfficeWordAPIUtil.InchesToPoints(.5f);
            // Half-inch margins everywhere except a bottom margin of 0.
            section.PageMargins = new PageMargins()
            {
                Bottom = 0,
                Top = pageMargin,
                Left = pageMargin,
                Right = pageMargin,
                Footer = pageMargin,
                Header = pageMargin
            };
            section.Header = GetHeader();
            return section;
        }

        private Header GetHeader()
        {
            Header section = new Header();

            // The uppercased section name in large light-blue Roboto Medium forms the header's
            // first line.
            Paragraph sectionTitlePara = InfographicUtil.GetPara(Info.SectionName.ToUpper(), 70, FONT_ROBOTO_MEDIUM, COLOR_LIGHT_BLUE, alignment: HorizontalAlignmentType.Justify);

            // The value of category is passed as the default text for S1, and the result is
            // uppercased.
            string cybersecurityText = IL8NHelper._getstring(category, "S1", category).ToUpper();
            Paragraph cybersecurityPara = InfographicUtil.GetPara(cybersecurityText, 40, FONT_OPEN_SANS, Color.Black, alignment: HorizontalAlignmentType.Justify, true);
            // With the exact rule the value is in twentieths of a point, so 20 * 20 gives a fixed
            // 20-point line under the large title.
            cybersecurityPara.Spacing = new Spacing()
            {
                LineRule = LineSpacingRule.Exact,
                Line = 20 * 20
            };

            section.Add(sectionTitlePara);
            section.Add(cybersecurityPara);
            // A trailing empty paragraph adds space between the header lines and whatever follows.
            section.Add(new Paragraph());
            return section;
        }

        /// <summary>
        /// The order in which the categories should appear in the grid
        /// Must appear from left to right, top to bottom
        /// </summary>
        private int CategoryGridOrder(TELBEVANIssueUtil.Category category)
        {
            switch (category)
            {
                case TELBEVANIssueUtil.Category.SystemConfiguration:
                    return 0;
                case TELBEVANIssueUtil.Category.Application:
                    return 1;
                case TELBEVANIssueUtil.Category.EndpointProtection:
                    return 2;
                case TELBEVANIssueUtil.Category.Patching:
                    return 3;
                case TELBEVANIssueUtil.Category.Encryption:
                    return 4;
                case TELBEVANIssueUtil.Category.SensitiveData:
                    return 5;
                case TELBEVANIssueUtil.Category.NetworkVulnerability:
                    return 6;
                case TELBEVANIssueUtil.Category.UserBehavior:
                    return 7;
                case TELBEVANIssueUtil.Category.ExternalThreat:
                    return 8;
                default:
                    // Unlisted categories rank last when this value is used as the final sort key.
                    return int.MaxValue;
            }
        }
    }
}
