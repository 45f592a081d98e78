/*
 * Builds the executive summary page of the cyberattack risk report as one Word layout table, with
 * a light blue sidebar on the left and a content grid on the right. AddSection first sets the
 * sidebar and grid-item sizes in instance fields and then builds both cells. The sidebar and
 * content builders read those fields, so they must run after the sizes are set. The sidebar shows
 * the estimated data breach liability, a risk meter driven by the highest issue score and up to
 * four top issues. The content side shows the title, a three-by-three grid of issue categories
 * coloured by severity, a colour key and explanatory text. GetOfficeSection supplies the page
 * setup, with zero top, left and bottom margins and no header.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues.TELBEVAN;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = System.Drawing.Color;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    /// <summary>
    /// LayoutTableHelper calls here are consistent with (rows, columns) construction and with
    /// AddCell taking column, row, column span and row span. Build appears to take row heights
    /// before column widths: the category tile passes arrays named rowHeights and colWidths in that
    /// order, and every other array passed third has one entry per row.
    /// </summary>
    class ExecutiveSummarySection : CyberattackRiskSection
    {
        /// <summary>
        /// One inch, used as the height of the first row in both the sidebar table and the content
        /// table, so both start their content at the same depth on a page whose top margin is zero.
        /// </summary>
        private static int TOP_MARGIN = OfficeWordAPIUtil.InchesToPoints(1);

        /// <summary>
        /// These sizes are assigned at the start of AddSection, not in the constructor, so they
        /// stay zero until then. The Pt and Px fields are the inch values converted for Word
        /// measurements and for bitmap sizing.
        /// </summary>
        private float SidebarWidthInches;
        private int SidebarWidthPt;
        private float GridItemWidthInches;
        private int GridItemWidthPt;
        private int GridItemWidthPx;

        /// <summary>
        /// Only registers the localized section name and bookmark id; no layout work happens until
        /// AddSection.
        /// </summary>
        public ExecutiveSummarySection(CyberattackRiskAssessment.ReportParameters reportParameters) : base(reportParameters)
        {
            Info = new SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S6", "Executive Summary"),
                BookmarkId = SurveyResults.GetBookmarkId("ExecutiveSummary")
            };
        }

        public override void AddSection(WordDocument doc)
        {
            // These assignments must come before GetSideBarCell and GetContentCell, which read the
            // fields for cell widths, image sizes and grid geometry.
            SidebarWidthInches = 2.5f;
            SidebarWidthPt = OfficeWordAPIUtil.InchesToPoints(SidebarWidthInches);
            GridItemWidthInches = 1.5f;
            GridItemWidthPt = OfficeWordAPIUtil.InchesToPoints(GridItemWidthInches);
            GridItemWidthPx = Graphics.InchesToPx(GridItemWidthInches);

            // One row of three columns: the sidebar goes in column 0 and the content in column 2,
            // and no cell is placed in column 1.
            LayoutTableHelper layoutTableHelper = new LayoutTableHelper(1, 3);

            Cell sidebarCell = GetSideBarCell();
            Cell contentCell = GetContentCell();

            layoutTableHelper.AddCell(sidebarCell, 0, 0, 1, 1, null);
            layoutTableHelper.AddCell(contentCell, 2, 0, 1, 1, null);

            Table execTable = layoutTableHelper.Build(0, false, null, null); 

            doc.Body.Add(execTable); 

            Section sectionCopy = GetOfficeSection();
        }

        public override Section GetOfficeSection()
        {
            // Starts from a copy of the report's section so that page size and other settings
            // carry over; only the margins and the header are overridden here.
            Section section = ReportParameters.GetSectionCopy();

            int rightMargin = OfficeWordAPIUtil.InchesToPoints(0.5f);

            // Zero top, left and bottom margins let the full-height sidebar background run to the
            // page edges. The footer distance reuses the half-inch right margin.
            section.PageMargins = new PageMargins()
            {
                Bottom = 0,
                Top = 0,
                Left = 0,
                Right = rightMargin,
                Footer = rightMargin,
                Header = 0
            };

            OfficeWordAPIUtil.SetSectionNoHeader(section);

            return section;
        }


        /// <summary>
        /// Sidebar cell fixed at the 2.5 inch sidebar width set in AddSection.
        /// </summary>
        private Cell GetSideBarCell()
        {
            Cell paraCell = new Cell();
            paraCell.Width = new Width(TableWidthUnit.Point, SidebarWidthPt);
            paraCell.Add(GetSideBarTable());
            return paraCell;
        }

        /// <summary>
        /// Content cell fixed at 5 inches, independent of the sidebar and grid fields.
        /// </summary>
        private Cell GetContentCell()
        {
            Cell paraCell = new Cell();
            paraCell.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(5));
            paraCell.Add(GetContentTable());
            return paraCell;
        }

        private Table GetSideBarTable()
        {
            // Four rows in one column. Row 0 carries the background image, and rows 1 to 3 hold
            // the liability, risk meter and top-risk blocks.
            LayoutTableHelper tableHelper = new LayoutTableHelper(4, 1);

            Cell backgroundGridCell = new Cell();
            Cell liabilityCell = new Cell();
            Cell riskCell = new Cell();
            Cell topRiskCell = new Cell();

            tableHelper.AddCell(backgroundGridCell, 0, 0, 1, 1, null);
            tableHelper.AddCell(liabilityCell, 0, 1, 1, 1, null);
            tableHelper.AddCell(riskCell, 0, 2, 1, 1, null);
            tableHelper.AddCell(topRiskCell, 0, 3, 1, 1, null);

            int sideBarWidthPx = Graphics.InchesToPx(SidebarWidthInches);

            // A 1-by-1 light blue bitmap is stretched as a floating image to the sidebar width and
            // the full page height, painting the sidebar strip from the first row.
            Bitmap sideBarBgBitmap = InfographicUtil.GetRectangleImage(1, 1, COLOR_LIGHT_BLUE, null, 1, 1);
            Paragraph sideBarBgPara = InfographicUtil.GetFloatingImagePara(sideBarWidthPx,
                Graphics.InchesToPx(ReportParameters.PageHeightInches), sideBarBgBitmap, false, false);
            backgroundGridCell.Add(sideBarBgPara);

            PopulateLiabilityCell(liabilityCell);
            PopulateRiskMeterCell(riskCell);
            PopulateTopRiskCell(topRiskCell);

            // One entry per row: the one-inch top margin, 3 in for liability, 2.57 in for the risk
            // meter, and -1 for the top-risk row.
            int[] columnWidths = new int[] { TOP_MARGIN, OfficeWordAPIUtil.InchesToPoints(3), OfficeWordAPIUtil.InchesToPoints(2.57f), -1 };

            Table sideBarTable = tableHelper.Build(0, false, columnWidths, null);

            return sideBarTable;
        }

        private void PopulateLiabilityCell(Cell liabilityCell)
        {
            string headerText = IL8NHelper._getstring(category, "S22", "Potential Data Breach Liability").ToUpper();
            Paragraph headerPara = InfographicUtil.GetPara(headerText, 24, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Center, true, false, false);
            liabilityCell.Add(headerPara);

            // Empty paragraphs act as vertical spacing around the folder icon.
            liabilityCell.Add(new Paragraph());

            Paragraph icon = InfographicUtil.GetWidthScaledImagePara(Graphics.InchesToPx(.7f), TELBEVANResources.folderIcon);
            icon.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            liabilityCell.Add(icon);

            liabilityCell.Add(new Paragraph());


            // The white 46-size total comes from CalculateLiabilityTotal, already formatted with
            // the currency symbol.
            string total = CalculateLiabilityTotal();
            Paragraph totalPara = InfographicUtil.GetPara(total, 46, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Center, true, false, false);
            liabilityCell.Add(totalPara);
        }

        private void PopulateRiskMeterCell(Cell riskCell)
        {
            Paragraph riskMeterBlock = InfographicUtil.GetWidthScaledFloatingImagePara(Graphics.InchesToPx(2.79f), TELBEVANResources.es_riskMeterBlock);
            riskCell.Add(riskMeterBlock);

            // The overall score is the single highest risk score across all issues, not an
            // average. It drives both the meter image and the number printed beneath it.
            int overallScore = TELBEVANIssueUtil.GetHighestRiskScore(ReportParameters.GetAllIssues());

            Bitmap riskMeterBitmap = InfographicUtil.GetRiskMeterImage(overallScore, 3);
            Paragraph riskMeterImage = InfographicUtil.GetWidthScaledImagePara(Graphics.InchesToPx(2), riskMeterBitmap);
            riskMeterImage.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            riskCell.Add(riskMeterImage);

            // Two rows, one column: the header label on top and the score value below.
            LayoutTableHelper tableHelper = new LayoutTableHelper(2, 1);

            Cell headerCell = new Cell();
            Cell valueCell = new Cell();

            tableHelper.AddCell(headerCell, 0, 0, 1, 1, null);
            tableHelper.AddCell(valueCell, 0, 1, 1, 1, null);

            string headerText = IL8NHelper._getstring(category, "S23", "Overall Risk Score").ToUpper();
            Paragraph headerPara = InfographicUtil.GetPara(headerText, 24, FONT_ROBOTO, Color.Black, HorizontalAlignmentType.Center, true, false, false);
            headerCell.Add(headerPara);

            // The 0.4 inch side margins narrow the header inside the 1.81 inch table.
            Width margin = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(0.4f));
            headerCell.LeftMarginException = margin;
            headerCell.RightMarginException = margin;
            headerCell.TopMarginException = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(0.05f));

            // The score is always printed in the high-severity red, whatever its value.
            Paragraph valuePara = InfographicUtil.GetPara(overallScore.ToString(), 46, FONT_OPEN_SANS, COLOR_RED_HIGH, HorizontalAlignmentType.Center, true, false, false);
            valueCell.Add(valuePara);

            // Row heights for the header and value rows, in the same order as the cells added
            // above.
            int[] columnWidths = new int[] {(int) OfficeWordAPIUtil.InchesToPoints(0.44f), (int) OfficeWordAPIUtil.InchesToPoints(0.42f) };
            Table valueTable = tableHelper.Build(0, false, columnWidths, null);

            valueTable.Alignment = HorizontalAlignmentType.Center;
            valueTable.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(1.81f));
            riskCell.Add(valueTable);
        }

        private void PopulateTopRiskCell(Cell topRiskCell)
        {
            string headerText = IL8NHelper._getstring(category, "S24", "Top Risk");
            Paragraph headerPara = InfographicUtil.GetPara(headerText, 40, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Center, true, false, false);
            topRiskCell.Add(headerPara);

            topRiskCell.Add(new Paragraph());

            Table topIssueTable = new Table();

            // Table-wide top and bottom cell margins of 72 in point units space out the ranked
            // rows.
            Width cellMargin = new Width(TableWidthUnit.Point, 72);
            topIssueTable.CellTopMargin = cellMargin;
            topIssueTable.CellBottomMargin = cellMargin;

            // i is the rank printed in the first column, starting at 1.
            int i = 1;
            TopBorder rowBorder = new TopBorder(StandardBorderStyle.DashDotStroked_3pt45space_4pt45pxLine);
            rowBorder.Color = new Independentsoft.Office.Word.Color(Color.White);

            Width columnWidth = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(0.3f));
            // GetTopIssues yields at most four issues. With fewer, the table has fewer rows, and
            // with none it has no rows.
            foreach (TELBEVANIssueDetail issue in GetTopIssues())
            {
                Row row = new Row();

                Cell countCell = new Cell();
                countCell.VerticalAlignment = VerticalAlignmentType.Center;
                countCell.Width = columnWidth;
                countCell.Add(InfographicUtil.GetPara(i.ToString(), 40, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Both, true, false, false));

                row.Add(countCell);

                Cell titleCell = new Cell();
                titleCell.VerticalAlignment = VerticalAlignmentType.Center;
                titleCell.Add(InfographicUtil.GetPara(issue.Title, 20, FONT_OPEN_SANS, Color.White, HorizontalAlignmentType.Both, true, false, false));

                row.Add(titleCell);

                // The white dashed top border goes on every row except the first, so it separates
                // ranks instead of drawing a line above the list.
                if (i != 1)
                {
                    countCell.TopBorder = rowBorder;
                    titleCell.TopBorder = rowBorder;
                }

                topIssueTable.Add(row);

                i++;
            }

            topIssueTable.Alignment = HorizontalAlignmentType.Center;
            topIssueTable.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(2));

            topRiskCell.Add(topIssueTable);
        }

        /// <summary>
        /// Sums sensitive-data counts over every asset returned by
        /// GetSortedComputersDataBreach(true), prices each record at 233 converted to the theme
        /// currency, and formats the product. Example: counts of 10, 0 and 5 give 15; if the
        /// conversion leaves 233 unchanged, the total is 3495, shown as the currency symbol
        /// followed by 3,495, with N0 grouping and no decimals.
        /// </summary>
        private string CalculateLiabilityTotal()
        {
            int liability = 0;

            foreach (var assetID in ReportParameters.ScanData.AD.GetSortedComputersDataBreach(true).Values)
            {
                var sensitiveData = ReportParameters.ScanData.AD.GetSensitiveDataForComputerId(assetID);
                int count = 0;
                // count restarts at zero for each asset, and AddValuesToSensitiveDataCount fills
                // it through the ref parameter.
                DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(sensitiveData, ref count);

                liability += count;
            }

            // The per-record amount is converted once and then multiplied by the summed record
            // count.
            decimal convertedAmount = ReportParameters.ReportTheme.GetConvertedCurrencyAmount(233m);
            decimal liabilityTotal = convertedAmount * liability;
            return ReportParameters.ReportTheme.CurrencySymbol + liabilityTotal.ToString("N0");
        }

        /// <summary>
        /// Sorts all issues by score, highest first, and keeps at most four. OrderByDescending is a
        /// stable sort, so equal scores keep their order from GetAllIssues.
        /// </summary>
        private IEnumerable<TELBEVANIssueDetail> GetTopIssues()
        {
            IEnumerable<TELBEVANIssueDetail> highestIssues = ReportParameters.GetAllIssues().OrderByDescending(iss => iss.Score);

            return highestIssues.Take(4);
        }

        private Table GetContentTable()
        {
            // Ten rows by five columns. Row 1 holds the title, and rows 2, 4 and 6 hold category
            // tiles in columns 0, 2 and 4. Spacer cells sit in columns 1 and 3 of row 2, row 8
            // holds the colour key and row 9 the explanatory text; title, key and text span all
            // five columns.
            LayoutTableHelper tableHelper = new LayoutTableHelper(10, 5);

            int contentBorderWidth = OfficeWordAPIUtil.InchesToPoints(0.2f);
            // heightPx is derived from the grid item width in points. At 72 points per inch, 1.5
            // in is 108 points, and 1.0657 × 108 truncates to 115, so category rows come out
            // slightly taller than the tiles are wide.
            float sizeRatio = 1.0657f;
            int heightPx = (int)(sizeRatio * GridItemWidthPt);

            Cell titleCell = new Cell();
            Cell keyCell = new Cell();
            Cell textCell = new Cell();

            tableHelper.AddCell(titleCell, 0, 1, 5, 1, null);
            tableHelper.AddCell(keyCell, 0, 8, 5, 1, null);
            tableHelper.AddCell(textCell, 0, 9, 5, 1, null);

            PopulateTitleCell(titleCell);
            PopulateKeyCell(keyCell);
            PopulateTextCell(textCell);

            // The 0.2 inch spacer cell sets the width of columns 1 and 3; the same instance is
            // placed at both positions.
            Cell contentBorderCell = new Cell() { Width = new Width(TableWidthUnit.Point, contentBorderWidth) };
            tableHelper.AddCell(contentBorderCell, 1, 2, 1, 1, null);
            tableHelper.AddCell(contentBorderCell, 3, 2, 1, 1, null);

            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.SystemConfiguration), 0, 2, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.Application), 2, 2, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.EndpointProtection), 4, 2, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.Patching), 0, 4, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.Encryption), 2, 4, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.SensitiveData), 4, 4, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.NetworkVulnerability), 0, 6, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.UserBehavior), 2, 6, 1, 1, null);
            tableHelper.AddCell(GetIssueCategoryCell(TELBEVANIssueUtil.Category.ExternalThreat), 4, 6, 1, 1, null);

            // One height per row: the one-inch top margin, one inch for the title, category rows
            // at heightPx separated by 0.2 inch spacer rows, half an inch for the key, and -1 for
            // the text row.
            int[] colWidths = new int[] {
                TOP_MARGIN, 
                OfficeWordAPIUtil.InchesToPoints(1), 
                heightPx, contentBorderWidth, 
                heightPx, contentBorderWidth,
                heightPx, contentBorderWidth, 
                OfficeWordAPIUtil.InchesToPoints(1/2f), 
                -1 };

            Table contentTable = tableHelper.Build(0, false, colWidths, null);

            return contentTable;
        }

        private void PopulateTitleCell(Cell titleCell)
        {
            // The bookmark is attached to the title cell, so links to this section land on its
            // heading.
            Paragraph titlePara = InfographicUtil.GetPara(Info.SectionName.ToUpper(), 68, FONT_ROBOTO, COLOR_LIGHT_BLUE, HorizontalAlignmentType.Left, false, false, false);
            titleCell.Add(titlePara);
            OfficeWordAPIUtil.AddBookmarkToCell(titleCell, Info.BookmarkId);
        }

        private void PopulateKeyCell(Cell keyCell)
        {
            // One row of four columns, listing High, Medium, None and NA in that order.
            LayoutTableHelper tableHelper = new LayoutTableHelper(1, 4);

            tableHelper.AddCell(GetKeyCell(Severity.High), 0, 0, 1, 1, null);
            tableHelper.AddCell(GetKeyCell(Severity.Medium), 1, 0, 1, 1, null);
            tableHelper.AddCell(GetKeyCell(Severity.None), 2, 0, 1, 1, null);
            tableHelper.AddCell(GetKeyCell(Severity.NA), 3, 0, 1, 1, null);

            Table keyTable = tableHelper.Build(0, false, null, null);

            keyCell.Add(keyTable);
        }

        /// <summary>
        /// The bullet takes its colour from GetSeverityColor, the same mapping that colours each
        /// category tile's count, while the label text stays gray.
        /// </summary>
        private Cell GetKeyCell(Severity severity)
        {
            Cell cell = new Cell();
            Paragraph para = new Paragraph();

            Symbol bullet = new Symbol("006C", "Wingdings");
            Run bulletRun = new Run();
            bulletRun.Add(bullet);
            bulletRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(GetSeverityColor(severity)));
            bulletRun.FontSize = 24;
            para.Add(bulletRun);

            // The leading space separates the label from the bullet glyph in the same paragraph.
            string severityString = " " + GetSeverityString(severity);
            Run textRun = new Run(severityString);
            textRun.Color = new RunContentColor(new Independentsoft.Office.Word.Color(COLOR_GRAY_NA));
            textRun.AsciiFont = FONT_OPEN_SANS;
            textRun.FontSize = 20;
            para.Add(textRun);

            cell.Add(para);
            return cell;
        }

        private void PopulateTextCell(Cell textCell)
        {
            string title = IL8NHelper._getstring(category, "S38", "Why is this important?").ToUpper();
            Paragraph titlePara = InfographicUtil.GetPara(title, 37, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Both, true, false, false);
            // Spacing after the heading separates it from the body paragraph below.
            titlePara.Spacing = new Spacing() { After = 120 };
            textCell.Add(titlePara);

            string textString = IL8NHelper._getstring(category, "S39", "This \"blue team\" report summarizes our activities and findings for protecting your organization's information systems and networks. We use various tactics, techniques, and procedures (TTPs) to simulate an attack on the systems, assess the security posture, and identify potential weaknesses. This report documents the results, including the vulnerabilities discovered, and recommendations for improvement. The report is intended to serve as a reference for management to help guide their security efforts and prioritize resources.");
            Paragraph textPara = OfficeWordAPIUtil.CreateParagraph(textString, HorizontalAlignmentType.Both, false, false, false);
            textCell.Add(textPara);
        }

        /// <summary>
        /// Builds one category tile: a severity-coloured container image as background, the
        /// category title, its icon and the issue count in the severity colour. CategorySeverities
        /// and Issues are both indexed by the category, so every category passed in needs an entry
        /// in each.
        /// </summary>
        private Cell GetIssueCategoryCell(TELBEVANIssueUtil.Category issueCategory)
        {
            Cell issueCell = new Cell();
            issueCell.Width = new Width(TableWidthUnit.Point, GridItemWidthPt);

            Severity severity = ReportParameters.CategorySeverities[issueCategory];

            Color color = GetSeverityColor(severity);

            // Four rows by three columns. The background sits at column 0, row 0; the title at
            // column 1, row 1, spanning two columns; the icon at column 1, row 2; and the count at
            // column 2, row 3.
            LayoutTableHelper tableHelper = new LayoutTableHelper(4, 3);

            Cell backgroundCell = new Cell();
            Bitmap issueContainer = GetIssueCategoryContainer(severity);

            Paragraph containerPara = InfographicUtil.GetWidthScaledFloatingImagePara(GridItemWidthPx, issueContainer);

            backgroundCell.Add(containerPara);

            tableHelper.AddCell(backgroundCell, 0, 0, 1, 1, null);

            Cell titleCell = new Cell();
            string titleText = GetCategoryString(issueCategory).ToUpper();

            bool isSpaceBreakNeeded = false;
            // Measures the uppercase title in Roboto 16 against a 1.1 inch width; a result over
            // one line sets the flag, and the using block disposes the measurer.
            using (var textMeasurer = new TextMeasurer(FONT_ROBOTO, 16))
            {
                int textLines = textMeasurer.MeasureTextLines(titleText, OfficeWordAPIUtil.InchesToPoints(1.1f));
                isSpaceBreakNeeded = textLines > 1;
            }

            // A title that would wrap and contains a space is split at its first space. The first
            // word goes in one paragraph and the rest, rejoined with single spaces, in a second,
            // so "A B C" becomes "A" and "B C". A title with no space stays in one paragraph.
            if (isSpaceBreakNeeded && titleText.Contains(' '))
            {
                string[] titleSplit = titleText.Split(' ');
                Paragraph titlePara1 = InfographicUtil.GetPara(titleSplit[0], 16, FONT_ROBOTO, Color.Black, HorizontalAlignmentType.Both, false, false, false);

                Paragraph titlePara2 = InfographicUtil.GetPara(string.Join(" ", titleSplit.Skip(1)), 16, FONT_ROBOTO, Color.Black, HorizontalAlignmentType.Both, false, false, false);
                titleCell.Add(titlePara1);
                titleCell.Add(titlePara2);
            }
            else
            {
                Paragraph titlePara = InfographicUtil.GetPara(titleText, 16, FONT_ROBOTO, Color.Black, HorizontalAlignmentType.Both, false, false, false);
                titleCell.Add(titlePara);
            }

            tableHelper.AddCell(titleCell, 1, 1, 2, 1, null);

            Cell iconCell = new Cell();
            System.Drawing.Image icon = ReportParameters.GetIconCopy(issueCategory);
            Paragraph iconPara = InfographicUtil.GetWidthScaledFloatingImagePara(Graphics.InchesToPx(0.8f), icon);
            iconCell.Add(iconPara);
            tableHelper.AddCell(iconCell, 1, 2, 1, 1, null);

            Cell issueColCell = new Cell();
            // The shown number is the size of the category's issue list, so an empty list prints
            // 0.
            string issueCountText = ReportParameters.Issues[issueCategory].Count.ToString();
            Paragraph issueCountPara = InfographicUtil.GetPara(issueCountText, 34, FONT_ROBOTO, color, HorizontalAlignmentType.Center, false, false, false);

            string issueLabelText = IL8NHelper._getstring(category, "S40", "Issues");
            Paragraph issueLabelPara = InfographicUtil.GetPara(issueLabelText, 10, FONT_ROBOTO, color, HorizontalAlignmentType.Center, false, false, false);

            issueColCell.Add(issueCountPara);
            issueColCell.Add(issueLabelPara);

            tableHelper.AddCell(issueColCell, 2, 3, 1, 1, null);

            // A tenth of an inch serves as the unit for the tile's column widths and table width.
            int margin = OfficeWordAPIUtil.InchesToPoints(0.1f);
            

            // Row heights: 0.1 in, three units, 0.54 in, and -1 for the count row.
            int[] rowHeights = new int[] { OfficeWordAPIUtil.InchesToPoints(0.1f), margin * 3, OfficeWordAPIUtil.InchesToPoints(0.54f), -1 };
            // Column widths of 2, 7 and 4 units sum to the 13 units set as the table width below,
            // which fits inside the 1.5 inch tile.
            int[] colWidths = new int[] { margin * 2, margin * 7, margin * 4 };

            Table issueTable = tableHelper.Build(0, false, rowHeights, colWidths);

            issueTable.Width = new Width(TableWidthUnit.Point, margin * 13);

            issueCell.Add(issueTable);

            return issueCell;
        }

        /// <summary>
        /// High, Medium and None map to red, yellow and green blocks. NA and any other value fall
        /// through to the gray block, matching the four entries in the key.
        /// </summary>
        private Bitmap GetIssueCategoryContainer(Severity severity)
        {
            switch (severity)
            {
                case Severity.High: return TELBEVANResources.es_block_red;
                case Severity.Medium: return TELBEVANResources.es_block_yellow;
                case Severity.None: return TELBEVANResources.es_block_green;
                default: return TELBEVANResources.es_block_gray;
            }
        }
    }
}
