/*
 * Writes the report's table of contents page. AddSection adds a decorative header row, a large
 * title, and then the entry list. It ends the page's section with header-less section settings.
 * The entry list walks the given sections in order and skips any whose ShowInToC is false. Each
 * kept section gets a row with a hyperlink to its bookmark, a dotted leader and a page-number
 * field. When a section has subsections, the table built so far is flushed to the document. The
 * subsection links are then written as plain paragraphs, and a fresh table is started, so the
 * parent row stays above its children.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.GenericReportObjects;
using NetworkAssessment.Reports.Util.Infographics;
using System.Collections.Generic;
using System.Drawing;
using Color = Independentsoft.Office.Word.Color;
using Table = Independentsoft.Office.Word.Tables.Table;
using static NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessment;
namespace NetworkAssessment.Reports.CyberattackRiskAssessmentReports.CyberattackRiskAssessmentReportSections
{
    internal class ToCSection : CyberattackRiskSection
    {
        /// <summary>
        /// The sections to list, in report order. Each section's Info.BookmarkId is the hyperlink
        /// and page-number target.
        /// </summary>
        private List<CyberattackRiskSection> ReportSections { get; set; }

        public ToCSection(CyberattackRiskAssessment.ReportParameters reportParameters, List<CyberattackRiskSection> reportSections) : base(reportParameters)
        {
            ReportSections = reportSections;
            Info = new SectionInfo()
            {
                SectionName = IL8NHelper._getstring(category, "S5", @"Content")
            };
        }

        public override void AddSection(WordDocument doc)
        {
            Table topSubtitleDecoration = GetTopSubtitleDecoration();
            doc.Body.Add(topSubtitleDecoration);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph titleParagraph = InfographicUtil.GetPara(Info.SectionName.ToUpper(), 108, FONT_ROBOTO_LIGHT, COLOR_LIGHT_BLUE, HorizontalAlignmentType.Left, false, false, false);
            doc.Body.Add(titleParagraph);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            AddToCTable(doc);
            // The section break uses settings from GetOfficeSection, which have no header.
            OfficeWordAPIUtil.EndSection(doc, GetOfficeSection());
        }

        private Section GetOfficeSection()
        {
            // The section settings come from ReportParameters.GetSectionCopy, and the header is
            // removed from them.
            Section sect = ReportParameters.GetSectionCopy();
            OfficeWordAPIUtil.SetSectionNoHeader(sect);
            return sect;
        }

        private Table GetTopSubtitleDecoration()
        {
            Table decoTable = new Table();
            decoTable.Width = new Width(TableWidthUnit.Pct, 100);
            Row decoRow = new Row();
            Cell decoCell0 = new Cell();
            Cell decoCell1 = new Cell();
            decoRow.Add(decoCell0);
            decoRow.Add(decoCell1);
            decoTable.Add(decoRow);
            decoCell0.VerticalAlignment = VerticalAlignmentType.Bottom;
            decoCell1.VerticalAlignment = VerticalAlignmentType.Bottom;
            // Looks up key S1 and passes category itself as the fallback text, then upper-cases
            // the result.
            string pageNumText = IL8NHelper._getstring(category, "S1", category).ToUpper();
            Paragraph pageNumPara = InfographicUtil.GetPara(pageNumText, 20, FONT_OPEN_SANS, System.Drawing.Color.Black, HorizontalAlignmentType.Right, true, false, false);
            decoCell1.Add(pageNumPara);
            int topTableCell0Width = 0;
            // The measurer is created in a using block because it is disposable and is needed only
            // for this one measurement.
            using (TextMeasurer tm = new TextMeasurer(FONT_OPEN_SANS, 20, true))
            {
                int pageNumPtWidth = tm.MeasureTextPtWidth(pageNumText, OfficeWordAPIUtil.InchesToPoints(4.0f));
                int totalWidth = OfficeWordAPIUtil.InchesToPoints(ReportParameters.PageWidthInches - 1.5f);
                // The left cell takes whatever width the right-hand text leaves: with a total of
                // 504 points and a measured text width of 104, the left cell gets 400.
                topTableCell0Width = totalWidth - pageNumPtWidth;
            }
            decoCell0.Width = new Width(TableWidthUnit.Point, topTableCell0Width);
            Bitmap colorBar = InfographicUtil.GetRectangleImage(1, 1, COLOR_LIGHT_BLUE);

            // Integer division: a 400-point cell gives a bar 26 wide. The bar is a 1×1 image
            // stretched to that width and 4 high.
            int barWidth = (int)(topTableCell0Width / 15);
            Paragraph barPara = InfographicUtil.GetImagePara(barWidth, 4, colorBar);
            barPara.Spacing = new Spacing()
            {
                LineRule = LineSpacingRule.Exactly,
                Line = 0
            };
            decoCell0.Add(barPara);
            return decoTable;
        }

        private void AddToCTable(WordDocument doc)
        {
            PageNumTableOfContentsHelper tocHelper = new PageNumTableOfContentsHelper();
            Table tocTable = new Table();
            tocTable.Width = new Width(TableWidthUnit.Pct, 100);

            // Only sections whose ShowInToC is true get a row. Detail sections return false and
            // are skipped.
            foreach (CyberattackRiskSection curSection in ReportSections)
            {
                if (curSection.ShowInToC())
                {
                    // tocTable is passed by reference because the row builder may flush it and
                    // replace it with a new, empty table.
                    AddSectionRow(ref tocTable, curSection, tocHelper, doc);
                }
            }

            // Only the rows left after the last flush are added here. If the final listed section
            // had subsections, the table is empty and nothing more is added.
            if (tocTable.Content.Count > 0)
            {
                tocHelper.AddToCToDoc(tocTable, doc);
            }
        }

        private void AddSectionRow(ref Table tocTable, CyberattackRiskSection section, PageNumTableOfContentsHelper tocHelper, WordDocument doc)
        {
            Row tocRow = new Row();
            Cell linkCell = new Cell();
            Cell pageNumCell = new Cell();
            tocRow.Add(linkCell);
            tocRow.Add(pageNumCell);
            // The row joins the table before any flush below, so a parent's row is written ahead
            // of its subsections.
            tocTable.Add(tocRow);
            Paragraph spacerPara = new Paragraph();
            spacerPara.Spacing = new Spacing()
            {
                LineRule = LineSpacingRule.Exactly,
                Line = 10 * 20
            };

            // A narrow right-hand column for the page number, 0.375 inch wide.
            pageNumCell.Width = new Width(TableWidthUnit.Point, OfficeWordAPIUtil.InchesToPoints(0.375f));
            // The page number is tied to the section's bookmark, the same target as the hyperlink.
            Paragraph pageNumPara = tocHelper.GetPageNumPara(section.Info.BookmarkId, appendRightTag: true);
            pageNumPara.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            OfficeWordAPIUtil.ChangeParagraphFont(pageNumPara, FONT_OPEN_SANS);
            OfficeWordAPIUtil.ChangeParagraphFontSize(pageNumPara, 20);
            pageNumCell.Add(spacerPara);
            pageNumCell.Add(pageNumPara);


            Paragraph sectionLinkPara = GetSectionLinkPara(section.Info, isSubsection: false);
            Paragraph dottedTabPara = GetDottedTabPara(section.HasSubsections);

            linkCell.Add(sectionLinkPara);
            linkCell.Add(dottedTabPara);
            if (section.HasSubsections)
            {
                // The table, now ending with this parent row, goes into the document before the
                // subsection paragraphs so the order in the output matches.
                tocHelper.AddToCToDoc(tocTable, doc);
                foreach (CyberattackRiskSection subsection in section.Subsections)
                {
                    if (subsection.ShowInToC())
                    {
                        // Each subsection that passes ShowInToC is written as body paragraphs with
                        // a link and a dotted line but no page number.
                        AddSubsection(doc, subsection.Info);
                    }
                }
                // A fresh full-width table is started so any rows that follow come after the
                // subsections.
                tocTable = new Table();
                tocTable.Width = new Width(TableWidthUnit.Pct, 100);
            }
            else
            {
                // Sections without subsections get the spacer at the bottom of the link cell as
                // well.
                linkCell.Add(spacerPara);
            }
        }

        private void AddSubsection(WordDocument doc, SectionInfo section)
        {
            Paragraph sectionLinkPara = GetSectionLinkPara(section, isSubsection: true);
            Paragraph dottedTabPara = GetDottedTabPara(indent: true);
            dottedTabPara.Spacing = new Spacing()
            {
                LineRule = LineSpacingRule.Exactly,
                Line = 5 * 20
            };
            // The subsection paragraphs are added straight to the body, between the flushed table
            // and the next table.
            doc.Body.Add(sectionLinkPara);
            doc.Body.Add(dottedTabPara);
        }

        private Paragraph GetSectionLinkPara(SectionInfo section, bool isSubsection)
        {
            Paragraph sectionLinkPara = new Paragraph();
            Hyperlink sectionLink = new Hyperlink();
            sectionLink.History = Independentsoft.Office.ExtendedBoolean.False;
            // The anchor is the bookmark name, which the detail sections place on their title
            // cells.
            sectionLink.Anchor = section.BookmarkId;
            sectionLink.ToolTip = "Jump to " + section.SectionName;
            Run sectionLinkRun = new Run(section.SectionName.ToUpper());
            sectionLinkRun.AsciiFont = FONT_OPEN_SANS;
            sectionLinkRun.Bold = Independentsoft.Office.ExtendedBoolean.False;
            sectionLinkRun.FontSize = 20;
            sectionLink.Add(sectionLinkRun);
            // Subsections are shown in light blue after a four-space run, and top-level entries in
            // black.
            if (isSubsection)
            {
                sectionLinkRun.Color = new RunContentColor(new Color(COLOR_LIGHT_BLUE));
                sectionLinkPara.Add(new Run("    "));
            }
            else
            {
                sectionLinkRun.Color = new RunContentColor(new Color(System.Drawing.Color.Black));
            }
            sectionLinkPara.Add(sectionLink);
            return sectionLinkPara;
        }

        private Paragraph GetDottedTabPara(bool indent)
        {
            Tab dottedTab = new Tab();
            // The right-aligned tab sits at the page width minus 1.375 inches. Its dot leader
            // fills the gap up to that point.
            dottedTab.Position = OfficeWordAPIUtil.InchesToPoints(ReportParameters.PageWidthInches - 1.375f);
            dottedTab.Leader = TabLeaderCharacter.Dot;
            dottedTab.Type = TabType.Right;
            Run dotRun = new Run();
            dotRun.AddTab();
            Paragraph dottedTabPara = new Paragraph();
            // An indented line gets four leading spaces and gray dots to match the subsection link
            // style.
            if (indent)
            {
                Run indentRun = new Run("    ");
                dottedTabPara.Add(indentRun);
                dotRun.Color = RCC_GRAY;
            }
            dottedTabPara.Tabs.Add(dottedTab);
            dottedTabPara.Add(dotRun);
            return dottedTabPara;
        }

        /// <summary>
        /// A shared gray (#DDDDDD) for the dotted leaders on indented lines.
        /// </summary>
        private static readonly RunContentColor RCC_GRAY = new RunContentColor(new Color("#DDDDDD"));
    }
}
