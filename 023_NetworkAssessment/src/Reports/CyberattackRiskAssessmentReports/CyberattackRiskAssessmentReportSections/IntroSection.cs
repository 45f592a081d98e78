/*
 * Builds the report's introduction page. A two-by-two layout table holds the title block at top
 * right, a tall graphic at bottom left and the explanatory text at bottom right, and a section
 * break then gives the page its own margins and no header. AddSection collects the cells from
 * GetTitleCell, GetTextCell and GetGraphicCell and sizes the rows for A4 or other paper. It then
 * closes the section with the settings from GetOfficeSection.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using System.Drawing;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;
using Color = System.Drawing.Color;
using WordSection = Independentsoft.Office.Word.Sections.Section;

using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    class IntroSection : CyberattackRiskSection
    {
        public IntroSection(CyberattackRiskAssessment.ReportParameters reportParameters) : base(reportParameters)
        {
            Info = new Util.GenericReportObjects.SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S2", "Introduction"),
            };
        }

        public override void AddSection(WordDocument doc)
        {
            OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
            // Two rows by two columns; the top-left cell is left empty.
            LayoutTableHelper tableLayout = new LayoutTableHelper(2, 2);

            Cell title = GetTitleCell();
            tableLayout.AddCell(title, 1, 0);

            Cell text = GetTextCell();
            tableLayout.AddCell(text, 1, 1);

            Cell picture = GetGraphicCell();
            tableLayout.AddCell(picture, 0, 1);

            // The second row is 6.9 inches on A4 and 6.25 inches otherwise, following A4's taller
            // page.
            int tableHeight = ReportParameters.isA4 ? OfficeWordAPIUtil.InchesToPoints(6.9f) : OfficeWordAPIUtil.InchesToPoints(6.25f);
            int[] rowHeights = new int[] { OfficeWordAPIUtil.InchesToPoints(1.25f), tableHeight };
            // The first column, which holds the graphic, is fixed at 2 inches; -1 is passed for
            // the second.
            int[] widths = new int[] { OfficeWordAPIUtil.InchesToPoints(2f), -1 };
            Table table = tableLayout.Build(0, false, rowHeights, widths);
            doc.Body.Add(table);

            // EndSection runs after the table is added, closing the intro section with these
            // margins and no header.
            WordSection noHeaderSection = GetOfficeSection();
            OfficeWordAPIUtil.EndSection(doc, noHeaderSection);
        }

        private WordSection GetOfficeSection()
        {
            WordSection section = ReportParameters.GetSectionCopy();
            int pageMargin = OfficeWordAPIUtil.InchesToPoints(.75f);
            // A left margin of 0 lets the graphic column start at the page edge; the top is 1.5
            // inches, and no header margin is set.
            section.PageMargins = new PageMargins()
            {
                Bottom = 0,
                Top = OfficeWordAPIUtil.InchesToPoints(1.5f),
                Left = 0,
                Right = pageMargin,
                Footer = pageMargin
            };
            OfficeWordAPIUtil.SetSectionNoHeader(section);
            return section;
        }

        private Cell GetTitleCell()
        {
            Cell titleCell = new Cell();
            Paragraph titlePara = InfographicUtil.GetPara(Info.SectionName.ToUpper(), 80, FONT_ROBOTO, COLOR_LIGHT_BLUE, HorizontalAlignmentType.Justify, true);
            // After = 0 and an exact 40-point line (20 * 40 twentieths) keep the large title tight
            // against the subtitle below it.
            titlePara.Spacing = new Spacing()
            {
                After = 0,
                LineRule = LineSpacingRule.Exact,
                Line = 20 * 40
            };
            titleCell.Add(titlePara);

            // The value of category itself is passed as the default text for S1.
            string cybersecurityText = IL8NHelper._getstring(category, "S1", category);
            Paragraph cybersecurityPara = InfographicUtil.GetPara(cybersecurityText.ToUpper(), 36, FONT_OPEN_SANS, Color.Black, HorizontalAlignmentType.Justify, true);
            titleCell.Add(cybersecurityPara);

            titleCell.BottomBorder = GetDivideBorder();

            return titleCell;
        }

        private Cell GetTextCell()
        {
            Cell introTextCell = new Cell();
            Independentsoft.Office.Word.Tables.Width marginWidth = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(.5f));
            // Half-inch top and bottom cell margins keep the text away from the title's border
            // above and the divider below.
            introTextCell.TopMarginException = marginWidth;
            introTextCell.BottomMarginException = marginWidth;
            // The empty middle entry becomes a blank paragraph between the two texts.
            string[] paragraphs = new string[]
            {
                IL8NHelper._getstring(category, "S3", "A cyberattack risk assessment is a systematic examination of your organization's potential vulnerabilities to cyber-attacks and the likelihood of such attacks occurring. It involves identifying, analyzing, and prioritizing potential security threats, and evaluating the current security measures in place to mitigate those threats."),
                "",
                IL8NHelper._getstring(category, "S4", "The goal of a cyberattack risk assessment is to identify areas of risk and recommend steps that can be taken to reduce the risk of a successful attack, thereby improving the overall security posture of your organization."),
            };
            // A single Spacing object, with exact 18-point lines, is assigned to all three
            // paragraphs.
            Spacing spacing = new Spacing()
            {
                LineRule = LineSpacingRule.Exact,
                Line = 20 * 18
            };
            foreach (string text in paragraphs)
            {
                Paragraph intro1Para = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Justify);
                // Body text is set to size 22 after the paragraph is created.
                OfficeWordAPIUtil.ChangeParagraphFontSize(intro1Para, 22);
                intro1Para.Spacing = spacing;
                introTextCell.Add(intro1Para);
            }

            introTextCell.BottomBorder = GetDivideBorder();
            return introTextCell;
        }

        private Cell GetGraphicCell()
        {
            Cell graphicCell = new Cell();
            Bitmap bitmap = Properties.Resources.TELBEVANReport_introductionGraphic;
            // Page height in inches: 11.69 for A4, 11 for other paper.
            float height = ReportParameters.isA4 ? 11.69f : 11; //11.69
            // The image leaves 3.25 inches of page height free; on 11-inch paper that is 7.75
            // inches, converted to pixels.
            int pxHeight = Graphics.InchesToPx(height - 3.25f);
            // The float cast avoids integer division, which would give 0 for any image taller than
            // it is wide. A 600 by 1200 bitmap gives a ratio of 0.5, so the width is half the
            // pixel height.
            float ratio = (float)bitmap.Width / bitmap.Height;
            int pxWidth = (int)(pxHeight * ratio);
            Paragraph graphicPara = InfographicUtil.GetFloatingImagePara(pxWidth, pxHeight, bitmap, false, false);
            graphicCell.Add(graphicPara);
            return graphicCell;
        }

        private BottomBorder GetDivideBorder()
        {
            // The same double light-blue line is used under both the title cell and the text cell.
            BottomBorder divideBorder = new BottomBorder(StandardBorderStyle.DoubleLine);
            divideBorder.Color = new Independentsoft.Office.Word.Color(COLOR_LIGHT_BLUE);
            return divideBorder;
        }
    }
}
