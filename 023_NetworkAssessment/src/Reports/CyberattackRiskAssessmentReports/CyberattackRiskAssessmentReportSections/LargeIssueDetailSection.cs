/*
 * Lays out one full-page detail block for a single issue in the cyberattack risk report.
 * AddSection builds an outer layout table from a title cell, a spacer, a content cell, a category
 * icon and a sidebar, then appends it to the document body. The sidebar stacks four parts: a
 * category label in the severity color, a risk meter drawn from the issue score, an
 * affected-computers block and an explanatory text. Subclasses set Info and SectionText in their
 * constructors and supply the content through SetContentCell, which runs only while AddSection
 * builds the table.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Util;
using System;
using System.Drawing;
using Color = System.Drawing.Color;
using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    internal abstract class LargeIssueDetailSection : CyberattackRiskSection
    {
        /// <summary>
        /// The issue this section describes. Its Score and IssueCategory drive the severity color,
        /// risk meter and icon.
        /// </summary>
        protected TELBEVANIssueDetail IssueDetail { get; private set; }
        /// <summary>
        /// Derived once from the score in the constructor and reused for the category label color.
        /// </summary>
        protected Severity IssueSeverity { get; private set; }
        /// <summary>
        /// Set by each subclass constructor and shown as the "why is this important" body text in
        /// the sidebar.
        /// </summary>
        protected string SectionText { get; set; }

        private readonly Color COLOR_RISK_BORDER = Color.FromArgb(208, 208, 208);

        public LargeIssueDetailSection(CyberattackRiskAssessment.ReportParameters reportParameters, TELBEVANIssueDetail issue) : base(reportParameters)
        {
            IssueDetail = issue;
            // Severity is fixed at construction, so later changes to the score are not reflected
            // in the label color.
            IssueSeverity = GetSeverityByScore(IssueDetail.Score);
        }

        public override void AddSection(WordDocument doc)
        {
            // In the AddCell calls below, the first index runs 0–2 and the second 0–1, which
            // matches the three columns and two rows declared here.
            LayoutTableHelper sectionTable = new LayoutTableHelper(rows: 2, cols: 3);
            sectionTable.AddCell(GetTitleCell(), 0, 0, 1, 1);
            sectionTable.AddCell(GetSpacerCell(), 1, 0, 1, 1);
            sectionTable.AddCell(GetContentCell(), 0, 1, 1, 1);
            sectionTable.AddCell(GetIconCell(), 2, 0, 1, 1);
            sectionTable.AddCell(GetSidebarCell(), 2, 1, 1, 1);
            // Two widths are passed: 1.2 inches, and the page height minus 3 inches. A page height
            // of 11 inches gives 8 inches.
            int[] tableColumnWidths = new int[]
            {
                OfficeWordAPIUtil.InchesToPoints(1.2f),
                OfficeWordAPIUtil.InchesToPoints(ReportParameters.PageHeightInches - 3)
            };
            Table sectionTableDoc = sectionTable.Build(0, false, tableColumnWidths);
            doc.Body.Add(sectionTableDoc);
        }

        /// <summary>
        /// Detail sections stay out of the table of contents. ToCSection checks this flag before
        /// adding a row.
        /// </summary>
        public override bool ShowInToC() { return false; }

        private Cell GetTitleCell()
        {
            Cell titleCell = new Cell();
            Paragraph titlePara = InfographicUtil.GetPara(Info.SectionName.ToUpper()
                , 50
                , FONT_OPEN_SANS
                , COLOR_LIGHT_BLUE
                , HorizontalAlignmentType.Left
                , true
                , false
                , false);
            titleCell.Add(titlePara);
            // The bookmark uses Info.BookmarkId set by the subclass, giving ToC hyperlinks an
            // anchor.
            OfficeWordAPIUtil.AddBookmarkToCell(titleCell, Info.BookmarkId);
            return titleCell;
        }

        private Cell GetSpacerCell()
        {
            Cell spacerCell = new Cell();
            // A fixed half-inch width separates the title from the icon column.
            spacerCell.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(0.5f));
            return spacerCell;
        }

        private Cell GetContentCell()
        {
            Cell contentCell = new Cell();
            // The subclass fills the cell here. This is the only point where SetContentCell is
            // called.
            SetContentCell(contentCell);
            return contentCell;
        }

        private Cell GetIconCell()
        {
            Cell iconCell = new Cell();
            // The image is scaled to 0.85 inch tall and picked by issue category through
            // ReportParameters.GetIconCopy.
            Paragraph iconPara = InfographicUtil.GetHeightScaledImagePara(heightPx: Graphics.InchesToPx(0.85f), image: ReportParameters.GetIconCopy(IssueDetail.IssueCategory));
            iconPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            iconCell.Add(iconPara);
            return iconCell;
        }

        private Cell GetSidebarCell()
        {
            Cell sidebarCell = new Cell();
            // A fixed 2.5-inch width for the sidebar column.
            sidebarCell.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(2.5f));
            LayoutTableHelper sidebarLayout = new LayoutTableHelper(rows: 4, cols: 1);

            // Each helper places its part at (0, n), with n running from 0 to 3 down the four-row,
            // one-column layout.
            AddSidebarCategory(sidebarLayout);
            AddSidebarRiskMeter(sidebarLayout);
            AddSidebarComputers(sidebarLayout);
            AddSidebarText(sidebarLayout);

            int[] colWidths = new int[]
            {
                OfficeWordAPIUtil.InchesToPoints(0.8f),
                OfficeWordAPIUtil.InchesToPoints(2f)
            };

            Table sidebarTable = sidebarLayout.Build(0, false, colWidths);
            sidebarCell.Add(sidebarTable);
            return sidebarCell;
        }

        private void AddSidebarCategory(LayoutTableHelper sidebarLayout)
        {
            Cell cell = new Cell();
            LayoutTableHelper categoryTable = new LayoutTableHelper(1, 1);
            Cell titleCell = new Cell();

            categoryTable.AddCell(titleCell, 0, 0, 1, 1);
            // The category text is upper-cased and drawn in the severity color, so the label's
            // color reflects the score.
            string titleString = GetCategoryString(IssueDetail.IssueCategory).ToUpper();
            Paragraph titlePara = InfographicUtil.GetPara(titleString
                , 28
                , FONT_ROBOTO
                , GetSeverityColor(IssueSeverity)
                , HorizontalAlignmentType.Center
                , true
                , false
                , false);
            titleCell.Add(titlePara);
            Table categoryTableDoc = categoryTable.Build(0, false, new int[] { OfficeWordAPIUtil.InchesToPoints(0.75f) });
            // The inner table is centered at 2 inches wide, while its single column is built at
            // 0.75 inch.
            categoryTableDoc.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(2.0f));
            categoryTableDoc.Alignment = HorizontalAlignmentType.Center;
            // A double rule of width 15 under the label separates it from the risk meter below.
            titleCell.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
            titleCell.BottomBorder.Width = 15;

            cell.Add(categoryTableDoc);

            sidebarLayout.AddCell(cell, 0, 0, 1, 1);
        }

        private void AddSidebarRiskMeter(LayoutTableHelper sidebarLayout)
        {
            Cell cell = new Cell();
            // Bottom alignment keeps the meter and its caption pressed toward the next sidebar
            // row.
            cell.VerticalAlignment = VerticalAlignmentType.Bottom;
            int score = IssueDetail.Score;
            // The meter image comes from the raw score, not from IssueSeverity.
            Bitmap riskMeter = InfographicUtil.GetRiskMeterImage(score, 3);
            // The meter is scaled to 2 inches wide.
            Paragraph meterPara = InfographicUtil.GetWidthScaledImagePara(Graphics.InchesToPx(2), riskMeter);
            meterPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            cell.Add(meterPara);
            string titleString = IL8NHelper._getstring(category, "S70", "Risk").ToUpper();
            Paragraph titlePara = InfographicUtil.GetPara(titleString
                , 20
                , FONT_ROBOTO
                , Color.Black
                , HorizontalAlignmentType.Center
                , true
                , false
                , false);
            // Spacing before the caption separates it from the meter image.
            titlePara.Spacing = new Spacing() { Before = 100 * 2 };
            cell.Add(titlePara);
            sidebarLayout.AddCell(cell, 0, 1, 1, 1);
        }

        private void AddSidebarComputers(LayoutTableHelper sidebarLayout)
        {
            Cell sidebarCell = new Cell();
            // A three-row frame: a double top rule, the affected-computer paragraphs in the
            // middle, and a double bottom rule.
            LayoutTableHelper sectionTable = new LayoutTableHelper(rows: 3, cols: 1);

            Cell topCell = new Cell();
            topCell.TopBorder = new TopBorder(StandardBorderStyle.Double);
            topCell.TopBorder.Width = 15;
            sectionTable.AddCell(topCell, 0, 0, 1, 1);
            Cell bottomCell = new Cell();
            bottomCell.BottomBorder = new BottomBorder(StandardBorderStyle.Double);
            bottomCell.BottomBorder.Width = 15;
            // The cells are added out of order, but the indices place the bottom cell in row 2 and
            // the middle cell in row 1.
            sectionTable.AddCell(bottomCell, 0, 2, 1, 1);
            Cell middleCell = new Cell();
            sectionTable.AddCell(middleCell, 0, 1, 1, 1);
            // One paragraph is added for each entry returned by GetAffectedParagraphs for this
            // issue.
            foreach (Paragraph p in GetAffectedParagraphs(IssueDetail))
            {
                middleCell.Add(p);
            }

            int lineHeight = OfficeWordAPIUtil.InchesToPoints(0.25f);
            // The border rows are fixed at a quarter inch, while the middle row gets -1 instead of
            // a fixed height.
            int[] rowHeights = new int[] { lineHeight, -1, lineHeight };
            Table sectionTableDoc = sectionTable.Build(0, false, rowHeights, null);
            sectionTableDoc.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(2.0f));
            sectionTableDoc.Alignment = HorizontalAlignmentType.Center;

            sidebarCell.Add(sectionTableDoc);
            sidebarLayout.AddCell(sidebarCell, 0, 2, 1, 1);
        }

        private void AddSidebarText(LayoutTableHelper sidebarLayout)
        {
            Cell cell = new Cell();
            // Top and side margins inset the text from the sidebar edges.
            cell.TopMarginException = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(.15f));
            Width sideMarginWidth = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(.3f));
            cell.RightMarginException = sideMarginWidth;
            cell.LeftMarginException = sideMarginWidth;
            string title = IL8NHelper._getstring(category, "S44", @"Why is this important?");
            Paragraph titlePara = InfographicUtil.GetPara(title, 22, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Left, true, false, false);
            cell.Add(titlePara);
            // An empty paragraph acts as a gap between the heading and the body text.
            cell.Add(new Paragraph());

            // SectionText comes from the subclass. If the subclass never sets it, the value passed
            // here is null.
            Paragraph textPara = InfographicUtil.GetPara(SectionText, 16, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Left, false, false, false);
            cell.Add(textPara);
            sidebarLayout.AddCell(cell, 0, 3, 1, 1);
        }

        protected void AddFillImageToCell(Cell cell, Image img)
        {
            // The target width is the page width minus 3.75 inches, in pixels. The height keeps
            // the image's aspect ratio: an 800×400 image scaled to 1000 px wide becomes 1000 ×
            // (400 / 800) = 500 px tall.
            int width = Graphics.InchesToPx(ReportParameters.PageWidthInches - 3.75f);
            int height = (int)(width * ((float)img.Height / (float)img.Width));
            Paragraph imgParagraph = InfographicUtil.GetImagePara(width, height, img);
            cell.Add(imgParagraph);
        }

        /// <summary>
        /// Implementations add the section's main graphic to the given cell.
        /// </summary>
        protected abstract void SetContentCell(Cell contentCell);
    }
}
