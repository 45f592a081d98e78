/*
 * Builds one category's part of a cyberattack risk report in a Word document. It produces a page
 * header showing the category name, severity, issue count and icon, and a findings table listing
 * every issue in that category. The constructor reads the category's name, bookmark and severity
 * from the shared ReportParameters, and the severity color then tints the header text and the
 * table's top row. AddSection places a bookmark and then appends the table to the document body,
 * while GetOfficeSection returns a copied section whose header is rebuilt for this category.
 * Issues are sorted by score, highest first, and each one becomes a four-row block with
 * alternating shading.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static NetworkAssessment.Reports.Util.Infographics.InfographicUtil;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using static NetworkAssessment.Reports.Util.SurveyResults;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;
using Color = System.Drawing.Color;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections {
    //sub-class to represnet a single category section. contains a table that provides detailed findings for all the issues in that category.
    class DetailedFindingsSubSection : CyberattackRiskSection {
        protected Category IssueCategory;
        private Severity CategorySeverity;
        private Color SeverityColor;
        /// <summary>
        /// Light gray background used for even-numbered issue blocks.
        /// </summary>
        private readonly Color COLOR_ALT_ROW = Color.FromArgb(241, 241, 241);
        /// <summary>
        /// Color of the vertical divider between an issue's description and its affected-items
        /// list.
        /// </summary>
        private readonly Color COLOR_DIVIDER = Color.FromArgb(200, 200, 200);

        public DetailedFindingsSubSection(ReportParameters reportParameters, Category issueCategory) : base(reportParameters) {
            IssueCategory = issueCategory;
            string category = GetCategoryString(issueCategory);
            Info = new Reports.Util.GenericReportObjects.SectionInfo() {
                SectionName = category,
                BookmarkId = GetBookmarkId(category)
            };
            // The category must already have an entry in CategorySeverities. The severity is read
            // once here and its color is reused for the header and the findings table.
            CategorySeverity = ReportParameters.CategorySeverities[IssueCategory];
            SeverityColor = CyberattackRiskSection.GetSeverityColor(CategorySeverity);
        }

        public override void AddSection(WordDocument doc) {
            // The bookmark goes in before the table, so anything linking to BookmarkId lands at
            // the start of this category's findings.
            AddBookmark(Info.BookmarkId, doc);
            AddFindingsTable(doc);
        }

        public override Section GetOfficeSection() {
            Section section = ReportParameters.GetSectionCopy();
            // Only the returned section gets the category-specific header; MainSection's header is
            // cloned in GetHeader, not changed.
            section.Header = GetHeader();
            return section;
        }

        private Header GetHeader() {
            Header header = ReportParameters.MainSection.Header.Clone();
            // The cells below are placed at indices 0 to 3 in the first argument with 0 in the
            // second, giving one left-to-right line: title, severity, issue count, icon.
            Reports.Util.Infographics.LayoutTableHelper ltHelper = new Reports.Util.Infographics.LayoutTableHelper(1, 4);
            Cell sectionTitleCell = new Cell();
            Paragraph sectionTitlePara = GetPara(Info.SectionName, 50, FONT_ROBOTO, SeverityColor, HorizontalAlignmentType.Left);
            sectionTitleCell.Add(sectionTitlePara);
            ltHelper.AddCell(sectionTitleCell, 0, 0, 1, 1);
            Cell severityCell = new Cell();
            Paragraph severityPara = GetPara(GetSeverityString(CategorySeverity), 20, FONT_OPEN_SANS, SeverityColor, HorizontalAlignmentType.Right, true, false, true);
            severityCell.Add(severityPara);
            severityCell.VerticalAlignment = VerticalAlignmentType.Center;
            ltHelper.AddCell(severityCell, 1, 0, 1, 1);
            Cell issuesCountCell = new Cell();
            Paragraph issuesCountPara = GetPara(GetHeaderIssuesString(), 20, FONT_OPEN_SANS, SeverityColor, HorizontalAlignmentType.Right, true, false, true);
            issuesCountCell.Add(issuesCountPara);
            issuesCountCell.VerticalAlignment = VerticalAlignmentType.Center;
            ltHelper.AddCell(issuesCountCell, 2, 0, 1, 1);
            Cell iconCell = new Cell();
            // The category icon is scaled to half an inch tall, and its width follows from the
            // image's own proportions.
            Paragraph iconPara = GetHeightScaledImagePara(Graphics.InchesToPx(0.5f), ReportParameters.GetIconCopy(IssueCategory));
            iconPara.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            iconCell.Add(iconPara);
            iconCell.VerticalAlignment = VerticalAlignmentType.Center;
            ltHelper.AddCell(iconCell, 3, 0, 1, 1);
            Table layoutTable = ltHelper.Build();
            // Empty paragraphs before and after the layout table add space around it inside the
            // cloned header.
            header.Add(new Paragraph());
            header.Add(layoutTable);
            header.Add(new Paragraph());
            return header;
        }

        private string GetHeaderIssuesString() {
            // The count picks the singular or plural label: 1 gives "1 issue found", while 0 or 3
            // give "0 issues found" or "3 issues found".
            int issueCount = ReportParameters.Issues[IssueCategory].Count;
            string issuesStr = (issueCount == 1) ? 
                IL8NHelper._getstring(category, "S51", "issue found") : 
                IL8NHelper._getstring(category, "S52", "issues found");
            return issueCount.ToString() + " " + issuesStr;
        }

        private void AddFindingsTable(WordDocument doc) {
            List<TELBEVANIssueDetail> issues = ReportParameters.Issues[IssueCategory];
            Table findingsTable = new Table();
            findingsTable.Add(GetFindingsHeaderRow());
            // Numbering starts at 1, so the first block is unshaded, the second gray, and so on.
            // The same number is printed in the block's first column.
            int rowNum = 1;
            // The LINQ orderby is stable, so issues with equal scores keep their original list
            // order.
            var sortedIssues = from issue in issues orderby issue.Score descending select issue;
            foreach (TELBEVANIssueDetail issue in sortedIssues) {
                AddIssueToTable(findingsTable, issue, rowNum);
                rowNum++;
            }
            doc.Body.Add(findingsTable);
        }

        private Row GetFindingsHeaderRow() {
            // The same shaded cell object fills both outer columns, framing the title cell in the
            // severity color.
            Cell borderCell = GetPlainShadedCell(SeverityColor);
            Cell mainCell = GetPlainShadedCell(SeverityColor);
            Width margin = new Width(TableWidthUnit.Point, InchesToPoints(0.1f));
            mainCell.TopMarginException = margin;
            mainCell.BottomMarginException = margin;
            string text = IL8NHelper._getstring(category, "S53", "Findings");
            Paragraph para = GetPara(text, 22, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Left);
            mainCell.Add(para);
            mainCell.VerticalAlignment = VerticalAlignmentType.Center;
            Row row = new Row(borderCell, mainCell, borderCell);
            // The findings banner is marked as not a header row, so it is not repeated when the
            // table spans pages.
            row.Header = ExtendedBoolean.False;
            return row;
        }

        private void AddIssueToTable(Table table, TELBEVANIssueDetail issue, int rowNum) {
            // A single template cell supplies the shading for every column of this block. Cells
            // that receive content are clones, so text added to them never lands in the blank
            // columns that reuse the template.
            Cell cell = GetCell(rowNum % 2 == 0);
            // Each issue's number and title are colored by that issue's own score, not by the
            // category's severity.
            Color scoreColor = CyberattackRiskSection.GetSeverityColor(GetSeverityByScore(issue.Score));
            Row headerRow = new Row(cell, cell, cell);
            // The header row is a fixed 0.2-inch spacer; the footer row below copies it to close
            // the block.
            headerRow.Height = new RowHeight(HeightRule.Exact, InchesToPoints(0.2f));
            Cell iconCell = cell.Clone();
            Paragraph iconPara = GetPara(rowNum.ToString(), 22, FONT_OPEN_SANS, scoreColor, HorizontalAlignmentType.Center, true);
            iconCell.Add(iconPara);
            iconCell.Width = new Width(TableWidthUnit.Point, InchesToPoints(0.5f));
            Cell titleCell = cell.Clone();
            Paragraph titlePara = GetPara(issue.Title, 22, FONT_OPEN_SANS, scoreColor, HorizontalAlignmentType.Left, true);
            titleCell.Add(titlePara);
            // First content row: issue number in a half-inch column, title in the middle, blank
            // third column.
            Row contentRow = new Row(iconCell, titleCell, cell);
            Width exceptionMargin = new Width(TableWidthUnit.Point, InchesToPoints(0.25f));
            Cell descCell = cell.Clone();
            string whyText = IL8NHelper._getstring(category, "S38", "Why is this important?");
            Paragraph whyPara = GetPara(whyText, 20, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Left, true);
            Paragraph descPara = GetPara(issue.Issue, 20, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Left);
            descCell.Add(whyPara);
            descCell.Add(descPara);
            // A single right border on the description cell draws the divider, and the margins on
            // both sides of it keep text away from the line.
            descCell.RightBorder = new RightBorder(StandardBorderStyle.Single);
            descCell.RightBorder.Color = new Independentsoft.Office.Word.Color(COLOR_DIVIDER);
            descCell.RightMarginException = exceptionMargin;
            descCell.TopMarginException = new Width(TableWidthUnit.Point, InchesToPoints(0.1f));
            Cell affectedCell = cell.Clone();
            affectedCell.Width = new Width(TableWidthUnit.Point, InchesToPoints(2.5f));
            affectedCell.LeftMarginException = exceptionMargin;
            affectedCell.BottomMarginException = new Width(TableWidthUnit.Point, InchesToPoints(0.1f));
            foreach (Paragraph para in CyberattackRiskSection.GetAffectedParagraphs(issue)) {
                affectedCell.Add(para);
            }
            // Second content row: blank under the number, description in the middle, and the
            // 2.5-inch affected-items list on the right.
            Row contentRow2 = new Row(cell, descCell, affectedCell);
            // The footer is cloned before SetTableRowKeepWithNext is applied, so it lacks that
            // setting. The first three rows stay together, while a page break can still fall after
            // a block.
            Row footerRow = headerRow.Clone();
            SetTableRowKeepWithNext(headerRow);
            SetTableRowKeepWithNext(contentRow);
            SetTableRowKeepWithNext(contentRow2);
            table.Add(headerRow);
            table.Add(contentRow);
            table.Add(contentRow2);
            table.Add(footerRow);
        }

        /// <summary>
        /// Even row numbers get the gray shaded cell and odd ones a plain new Cell, alternating the
        /// background from one issue to the next.
        /// </summary>
        private Cell GetCell(bool altRowShading) {
            if (altRowShading) return GetPlainShadedCell(COLOR_ALT_ROW);
            return new Cell();
        }
    }
}
