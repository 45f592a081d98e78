/*
 * Builds a one-page Word infographic: a full-page background image with a pointed gradient band, a
 * header table with the title and subtitle, and a body table with a rendered content block, a
 * reference section with citations, and the report's header image. Content blocks become table
 * cells through renderer functions stored in a dictionary keyed by block type name. RenderBlock
 * looks up the renderer through GetBlockRenderer and falls back to ErrorRenderer for any type
 * without an entry. Render is the entry point. It resets the CenterTextBlocks and ImageBlockWidth
 * fields, then raises them for a single-block layout before rendering that block, and
 * SimpleGraphicBlockRenderer reads ImageBlockWidth. Page geometry switches between two sets of
 * pixel sizes depending on the page height the report style supplies.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    /// <summary>
    /// Implements IInfographicRenderer by building the whole WordDocument in Render. Block
    /// renderers are public so they can also be called directly, but RenderBlock is the dispatching
    /// path.
    /// </summary>
    public class PointedGradientRenderer : IInfographicRenderer
    {
        /// <summary>
        /// Maps a block type name to the function that turns that block into a Cell. The keys come
        /// from nameof on the block classes, so a block is matched only when its GetBlockType()
        /// returns exactly the class name string.
        /// </summary>
        private Dictionary<string, System.Func<IInfographicBlock, InfographicStyle, Cell>> _blockRenderers;

        /// <summary>
        /// Per-render layout flag that Render resets to false and sets to true when there is
        /// exactly one block. It is instance state, so it carries over between calls unless Render
        /// resets it.
        /// </summary>
        private bool CenterTextBlocks = false;

        /// <summary>
        /// Default image width for graphic blocks when the block format gives no width override.
        /// Render raises it to 480 for a single-block layout, and resets it to 240 at the start of
        /// every call.
        /// </summary>
        private int ImageBlockWidth = 240;

        /// <summary>
        /// Registers one renderer per supported block type. Adding a new block type needs an entry
        /// here, or its blocks will render as the error cell.
        /// </summary>
        public PointedGradientRenderer()
        {
            _blockRenderers = new Dictionary<string, System.Func<IInfographicBlock, InfographicStyle, Cell>>
            {
                { nameof(StandardInfoBlock), StandardInfoBlockRenderer },
                { nameof(SimpleGraphicBlock), SimpleGraphicBlockRenderer },
                { nameof(DataListBlock), DataListBlockRenderer },
                { nameof(EmptyBlock), EmptyBlockRenderer },
                { nameof(ChecklistBlock), ChecklistBlockRenderer },
                { nameof(CategoryListBlock), CategoryListBlockRenderer },
                { nameof(DataWithImageBlock), DataWithImageBlockRenderer },
                { nameof(ListWithIconBlock), ListWithIconBlockRenderer }
            };
        }

        public Cell StandardInfoBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            StandardInfoBlock cBlock = block as StandardInfoBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatIndex);

            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell segmentCell = new Cell();

            return segmentCell;
        }

        public Cell SimpleGraphicBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            SimpleGraphicBlock cBlock = block as SimpleGraphicBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatId);
            // Width comes from the format override when it is positive, otherwise from
            // ImageBlockWidth. Height keeps the graphic's aspect ratio unless overridden. For
            // example, width 240 with an 800x600 graphic gives 240 / 800 * 600 = 180, with the
            // float division keeping the fraction before the int cast.
            var width = blockFormat.WidthOverride > 0 ? blockFormat.WidthOverride : ImageBlockWidth;
            var height = blockFormat.HeightOverride > 0 ? blockFormat.HeightOverride : (int)((float)width / cBlock.Graphic.Width * cBlock.Graphic.Height);

            Cell segmentCell = new Cell();

            return segmentCell;
        }

        public Cell DataListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            DataListBlock cBlock = block as DataListBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatIndex);

            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell segmentCell = new Cell();

            return segmentCell;
        }

        public Cell EmptyBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            return new Cell();
        }

        public Cell ChecklistBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            ChecklistBlock cBlock = block as ChecklistBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatIndex);

            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;
                       
            Cell segmentCell = new Cell();

            return segmentCell;
        }

        /// <summary>
        /// Renders a two-column table with an optional label row, then one row per category: the
        /// category name on the left and its items on the right. An optional final row spanning
        /// both columns gives the overall overflow count. The `as` cast yields null for any other
        /// block type, and the following member access then throws, so this must only be reached
        /// through a dispatch that matched the type.
        /// </summary>
        public Cell CategoryListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            CategoryListBlock cBlock = block as CategoryListBlock;
            Cell segmentCell = new Cell();
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;
            
            var segmentTable = InfographicUtil.GetBasicMarginTable(40);
            Width halfWidth = new Width() { Type = TableWidthUnit.Percentage, Value = 50 };
            // The label row is added when at least one of the two labels is non-empty. A missing
            // label leaves its half-width cell shaded but without text.
            if (!string.IsNullOrEmpty(cBlock.CategoryLabel) || !string.IsNullOrEmpty(cBlock.ContentLabel))
            {
                {
                    Row labelRow = new Row();
                    // Label cells use the inverse of the content colours. They are shaded with
                    // ForeColor and their text is drawn in BackColor, so the header reads as a
                    // solid bar above the lighter content rows.
                    Cell leftLabelCell = InfographicUtil.GetPlainShadedCell(blockFormat.ForeColor);
                    Cell rightLabelCell = InfographicUtil.GetPlainShadedCell(blockFormat.ForeColor);
                    leftLabelCell.Width = halfWidth;
                    rightLabelCell.Width = halfWidth;

                    RunContentColor color = new RunContentColor() { Color = new Color(blockFormat.BackColor) };
                    if (!string.IsNullOrEmpty(cBlock.CategoryLabel))
                    {
                        var para = OfficeWordAPIUtil.CreateParagraph(cBlock.CategoryLabel, HorizontalAlignmentType.Center, true, false, false, "", 20);
                        OfficeWordAPIUtil.ChangeParagraphFont(para, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(para, color);
                        leftLabelCell.Add(para);
                    }
                    if (!string.IsNullOrEmpty(cBlock.ContentLabel))
                    {
                        var para = OfficeWordAPIUtil.CreateParagraph(cBlock.ContentLabel, HorizontalAlignmentType.Center, true, false, false, "", 20);
                        OfficeWordAPIUtil.ChangeParagraphFont(para, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(para, color);
                        rightLabelCell.Add(para);
                    }
                    labelRow.Add(leftLabelCell);
                    labelRow.Add(rightLabelCell);
                    segmentTable.Add(labelRow);
                }
            }
            // A single pair of thick borders in the first accent colour is shared by every content
            // row. The bottom border separates rows and the left border on the right cell divides
            // the two columns.
            LeftBorder lBorder = new LeftBorder()
            {
                Color = new Color(blockFormat.GetAccent(0)),
                Style = StandardBorderStyle.Thick
            };
            BottomBorder bBorder = new BottomBorder()
            {
                Color = new Color(blockFormat.GetAccent(0)),
                Style = StandardBorderStyle.Thick
            };
            var textColor = new RunContentColor() { Color = new Color(blockFormat.ForeColor) };
            // Each category produces exactly one row, however many items it has. The items stack
            // as separate paragraphs inside the right cell, so row height grows with the item
            // count.
            foreach (CategoryListBlock.Category category in cBlock.Contents)
            {
                Row contentRow = new Row();
                Cell leftCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                Cell rightCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);

                contentRow.Add(leftCell);
                contentRow.Add(rightCell);
                leftCell.BottomBorder = bBorder;
                rightCell.BottomBorder = bBorder;
                rightCell.LeftBorder = lBorder;
                leftCell.Width = halfWidth;
                rightCell.Width = halfWidth;

                var para = OfficeWordAPIUtil.CreateParagraph(category.Name, HorizontalAlignmentType.Left, false, false, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(para, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(para, textColor);
                leftCell.Add(para);

                foreach (string item in category.Items)
                {
                    var para2 = OfficeWordAPIUtil.CreateParagraph(item, HorizontalAlignmentType.Left, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(para2, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(para2, textColor);
                    rightCell.Add(para2);
                }

                // Shows how many items were left out of this category. For example,
                // AdditionalCount 3 with CategoryMoreText "more" adds the line "+3 more" under the
                // listed items. A count of zero or less adds nothing.
                if (category.AdditionalCount > 0)
                {
                    var para2 = OfficeWordAPIUtil.CreateParagraph($"+{category.AdditionalCount} {cBlock.CategoryMoreText}", HorizontalAlignmentType.Left, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(para2, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(para2, textColor);
                    rightCell.Add(para2);
                }
                
                segmentTable.Add(contentRow);
            }

            // The overall overflow row merges its two cells with Start/End horizontal merge
            // markers. Its text goes in the left (start) cell, and this row does not get the
            // column-dividing left border.
            if (cBlock.AdditionalCount > 0)
            {
                Row contentRow = new Row();
                Cell leftCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                Cell rightCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);

                contentRow.Add(leftCell);
                contentRow.Add(rightCell);
                leftCell.BottomBorder = bBorder;
                rightCell.BottomBorder = bBorder;

                leftCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Start
                };

                rightCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.End
                };

                var para = OfficeWordAPIUtil.CreateParagraph($"+{cBlock.AdditionalCount} {cBlock.OverallMoreText}", HorizontalAlignmentType.Left, false, false, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(para, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(para, textColor);
                leftCell.Add(para);

                segmentTable.Add(contentRow);
            }
            segmentCell.Add(segmentTable);

            return segmentCell;
        }

        public Cell DataWithImageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            DataWithImageBlock cBlock = block as DataWithImageBlock;

            Cell segmentCell = new Cell();
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            return segmentCell;
        }

        public Cell ListWithIconBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            ListWithIconBlock cBlock = block as ListWithIconBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(cBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell segmentCell = new Cell();
            return segmentCell;
        }

        /// <summary>
        /// Fallback for block types with no registered renderer. It returns a cell with a centred
        /// bold message in red naming the unrecognised type, so the document still builds instead
        /// of throwing.
        /// </summary>
        public Cell ErrorRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var para = OfficeWordAPIUtil.CreateParagraph("RENDERER DOES NOT SUPPORT BLOCK TYPE '" + block.GetBlockType() + "'", HorizontalAlignmentType.Center, true, false, false, "red");
            Cell cell = new Cell();
            cell.Add(para);
            return cell;
        }

        /// <summary>
        /// Looks up the renderer by the exact type-name string. Any name not in the dictionary,
        /// including a differently cased one, gets ErrorRenderer.
        /// </summary>
        private System.Func<IInfographicBlock, InfographicStyle, Cell> GetBlockRenderer(string blockType)
        {
            if (_blockRenderers.ContainsKey(blockType))
            {
                return _blockRenderers[blockType];
            }
            else
            {
                return ErrorRenderer;
            }
        }

        /// <summary>
        /// Builds the page in body order: floating background image, header table, an empty
        /// separator paragraph, then the body table. The infographic's MainTextTitle,
        /// ReferenceSection, ReferenceSection.Title and Blocks are dereferenced without checks, so
        /// they must be non-null.
        /// </summary>
        public WordDocument Render(InfographicContent infographic, InfographicStyle infographicStyle, style.IReportStyle reportStyle)
        {
            // Restores the defaults first, so a previous single-block render cannot leave the 480
            // width or the centring flag set for this one.
            CenterTextBlocks = false;
            ImageBlockWidth = 240;

            WordDocument wordDocument = new WordDocument();
            Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
            // Margins of 360 twips on top, left and right, with none at the bottom, so the body
            // table can reach the lower page edge.
            Independentsoft.Office.Word.Sections.PageMargins pageMargins = new Independentsoft.Office.Word.Sections.PageMargins()
            {
                Top = 360,
                Left = 360,
                Right = 360,
                Bottom = 0
            };

            section.PageMargins = pageMargins;
            section.PageSize = reportStyle.GetPortraitPageSize();
            wordDocument.Body.Section = section;
            wordDocument.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

            OfficeWordAPIUtil.CreateListStyle(wordDocument);

            // isLetter is true whenever the page height differs from 15840. That case uses a
            // taller, narrower site size (745x1073 instead of 768x1008) and, further down, wider
            // body column and table widths.
            bool isLetter = section.PageSize.Height != 15840;
            int siteW = 768;
            int siteH = 1008;
            int sectionH = 336;
            if (isLetter)
            {
                siteH = 1073;
                siteW = 745;
            }
            // Four gradient colours drawn from the style's additional colours in the order 1, 2,
            // 1, 0, so colour 1 appears twice.
            var colors = new System.Drawing.Color[] { infographicStyle.GetAdditionalColor(1), infographicStyle.GetAdditionalColor(2), infographicStyle.GetAdditionalColor(1), infographicStyle.GetAdditionalColor(0) };
            // Offsets use integer division, so the order of operations matters. With siteW 768
            // they are 768/6*2 = 256 and 768*2/5*2 = 307*2 = 614. With siteW 745 they are 124*2 =
            // 248 and 298*2 = 596.
            var offsets = new int[] { siteW / 6 * 2, siteW * 2 / 5 * 2 };
            // Shape dimensions are doubled site sizes. With siteW 768 and sectionH 336 this passes
            // 1536, 672, 1152 (768*3/4*2) and 504 (336*3/4*2), plus the unscaled sectionH.
            var pointedGradient = InfographicUtil.GetPointedGradientShape(siteW * 2, sectionH * 2, siteW * 3 / 4 * 2, sectionH * 3 / 4 * 2, sectionH, colors, offsets);

            // The background bitmap is created at twice the site size and placed as a floating
            // image at siteW x siteH. This puts the gradient behind all the tables added
            // afterwards.
            var image = InfographicUtil.GetRectangleImage(siteW * 2, siteH * 2, infographicStyle.BackgroundColor, pointedGradient, 1f, 1f);
            wordDocument.Body.Add(InfographicUtil.GetFloatingImagePara(siteW, siteH, image));

            // The header grid holds a logo cell, a narrow spacer, the title, a bar cell and the
            // subtitle. Percentage widths are set on the logo, spacer and title cells, and
            // explicit column widths are passed to Build below.
            LayoutTableHelper headerSectionHelper = new LayoutTableHelper(3, 3);
            Cell headerLogoCell = new Cell();
            headerLogoCell.Width = new Width() { Type = TableWidthUnit.Percentage, Value = 30 };
            headerSectionHelper.AddCell(headerLogoCell, 0, 0, 1, 3);
            Cell headerSpaceCell = new Cell();
            headerSpaceCell.Width = new Width() { Type = TableWidthUnit.Percentage, Value = 5 };
            headerSectionHelper.AddCell(headerSpaceCell, 1, 0, 1, 1);
            Cell headerTitleCell = new Cell();
            headerTitleCell.Width = new Width() { Type = TableWidthUnit.Percentage, Value = 65 };
            headerSectionHelper.AddCell(headerTitleCell, 2, 0, 1, 1);
            Cell headerBarCell = new Cell();
            headerSectionHelper.AddCell(headerBarCell, 1, 1, 2, 1);
            Cell headerSubtitleCell = new Cell();
            headerSectionHelper.AddCell(headerSubtitleCell, 2, 2, 1, 1);

            // Pushes the title down inside its cell with a 640-twip top margin.
            headerTitleCell.TopMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 640 };

            // An empty or null HeaderTitle leaves the title cell blank. Otherwise a multi-word
            // title is split so that its last word gets a larger size and the accent colour.
            if (!string.IsNullOrEmpty(infographic.HeaderTitle))
            {
                // Splitting on single spaces means repeated spaces produce empty entries. For
                // example, "Network Assessment Report" becomes "Network Assessment" at size 60 and
                // "Report" at size 98, while a one-word title takes the else branch at size 60.
                string[] splitTitle = infographic.HeaderTitle.Split(' ');
                if (splitTitle.Length > 1)
                {
                    string lastWord = splitTitle[splitTitle.Length - 1];
                    string rest = string.Join(" ", splitTitle.Take(splitTitle.Length - 1));

                    Independentsoft.Office.Word.Paragraph title1 = InfographicUtil.GetPara(rest, 60, infographicStyle.HeaderFont, infographicStyle.HeaderTextColor, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
                    headerTitleCell.Add(title1);
                    Independentsoft.Office.Word.Paragraph title2 = InfographicUtil.GetPara(lastWord, 98, infographicStyle.HeaderFont, infographicStyle.HeaderTextAccentColor, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
                    headerTitleCell.Add(title2);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph title1 = InfographicUtil.GetPara(infographic.HeaderTitle, 60, infographicStyle.HeaderFont, infographicStyle.HeaderTextColor, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
                    headerTitleCell.Add(title1);
                }
            }
            if (!string.IsNullOrEmpty(infographic.HeaderSubtitle))
            {
                Independentsoft.Office.Word.Paragraph title1 = InfographicUtil.GetPara(infographic.HeaderSubtitle, 36, infographicStyle.HeaderFont, infographicStyle.HeaderTextColor, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
                headerSubtitleCell.Add(title1);
            }

            // Three column widths for the three-column header grid, passed to Build along with the
            // cells' own percentage widths.
            var widths = new int[] { 2392, 533, 1902 };

            wordDocument.Body.Add(headerSectionHelper.Build(0, false, widths));
            Independentsoft.Office.Word.Paragraph separator = new Independentsoft.Office.Word.Paragraph();
            wordDocument.Body.Add(separator);

            // The body grid has five columns, matching the five entries of widths2. The first gap
            // cell holds the main text title banner, the main content cell holds the rendered
            // block, the citation cell holds the reference section, and the reference cell holds
            // the report header image.
            LayoutTableHelper bodySectionHelper = new LayoutTableHelper(5, 2);
            Cell gapCell1 = new Cell();
            bodySectionHelper.AddCell(gapCell1, 0, 0, 2, 1);
            Cell mainContentCell = new Cell();
            mainContentCell.Width = new Width() { Type = TableWidthUnit.Percentage, Value = 60 };
            bodySectionHelper.AddCell(mainContentCell, 0, 1, 1, 3);
            Cell gapCell2 = new Cell();
            bodySectionHelper.AddCell(gapCell2, 0, 4, 1, 1);
            Cell citationCell = new Cell();
            citationCell.Width = new Width() { Type = TableWidthUnit.Percentage, Value = 40 };
            bodySectionHelper.AddCell(citationCell, 1, 2, 1, 1);
            Cell referenceCell = new Cell();
            bodySectionHelper.AddCell(referenceCell, 1, 3, 1, 2);

            // The rounded rectangle behind the main text title is drawn at twice its display size:
            // 900x100 for a 450x50 floating image.
            int imgWidth = 225 * 2;
            int imgHeight = 50;
            var citationFormatImage = InfographicUtil.GetRoundedRectImage(imgWidth * 2, imgHeight * 2, imgHeight, infographicStyle.ReferenceSectionBackColor);
            var citationFormatPara = InfographicUtil.GetFloatingImagePara(imgWidth, imgHeight, citationFormatImage);
            // The title paragraph is the floating banner image followed by a "  |" run in the
            // banner colour and then the upper-cased MainTextTitle. The whole paragraph then gets
            // the title font.
            Run cittationTitle = new Run(infographic.MainTextTitle.ToUpper());
            cittationTitle.FontSize =  32;
            cittationTitle.Color = new RunContentColor(new Color(infographicStyle.TitleColor));
            Run squareRun = new Run("  |");
            squareRun.FontSize = 50;
            squareRun.Color = new RunContentColor(new Color(infographicStyle.ReferenceSectionBackColor));

            citationFormatPara.Add(squareRun);
            citationFormatPara.Add(cittationTitle);

            OfficeWordAPIUtil.ChangeParagraphFont(citationFormatPara, infographicStyle.TitleFont);
            gapCell1.Add(citationFormatPara);


            // Cell margin exceptions are in twips. The citation cell gets 240 twips on each side,
            // and the main content cell later gets 360 on the left and 240 on the right.
            gapCell1.LeftMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 360 };
            citationCell.LeftMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 120 * 2};
            citationCell.RightMarginException = new Width() { Type = TableWidthUnit.Twips, Value = 120 * 2};

            // The reference section title is upper-cased and centred at size 44 in its own font
            // and colour.
            Independentsoft.Office.Word.Paragraph citationTitlePara = InfographicUtil.GetPara(infographic.ReferenceSection.Title.ToUpper(), 44, infographicStyle.ReferenceSectionTitleFont, infographicStyle.ReferenceSectionTitleTextColor, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
            citationCell.Add(citationTitlePara);
            citationCell.Add(separator);

            // Reference text entries accumulate as runs in one paragraph until an entry has
            // EndOfParagraph set. That paragraph is then given the section font, centred and added
            // to the citation cell, and a fresh one is started. Runs after the last flagged entry
            // stay in a paragraph that is not added.
            Independentsoft.Office.Word.Paragraph currentSectionPara = new Independentsoft.Office.Word.Paragraph();
            RunContentColor textColor = new RunContentColor(new Color(infographicStyle.ReferenceSectionTextColor));
            foreach (var text in infographic.ReferenceSection.Contents)
            {
                Run textRun = new Run(text.Text);
                if(text.Emphasis)
                {
                    textRun.Italic = Independentsoft.Office.ExtendedBoolean.On;
                }
                textRun.Color = textColor;
                textRun.FontSize = (int)(20 * 1.3);
                currentSectionPara.Add(textRun);

                // A non-empty citation becomes a superscript " [x]" run right after its text run,
                // in the same colour and size (20 * 1.3 = 26 after the int cast).
                if (!string.IsNullOrEmpty(text.Citation))
                {
                    Run citationRun = new Run(" [" + text.Citation + "]");
                    citationRun.VerticalAlignment = VerticalAlignment.Superscript;
                    citationRun.Color = textColor;
                    citationRun.FontSize = (int)(20 * 1.3);
                    currentSectionPara.Add(citationRun);
                }
                if (text.EndOfParagraph)
                {
                    OfficeWordAPIUtil.ChangeParagraphFont(currentSectionPara, infographicStyle.ReferenceSectionFont);
                    currentSectionPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    citationCell.Add(currentSectionPara);
                    currentSectionPara = new Independentsoft.Office.Word.Paragraph();
                }
            }
            var imagePara = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run imageRun = new Run();

            // The header image is inserted at 192x48 only when the style has non-empty image
            // bytes. The run and its centred paragraph are added to the reference cell either way.
            if(reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
            {
                var image2 = Graphics.GetPicture(reportStyle.HeaderImage, 192, 48);
                imageRun.Add(image2);
            }
            imagePara.Add(imageRun);
            imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            referenceCell.Add(imagePara);

            // Only the exactly-one-block case builds a layout. It widens graphics to 480 and sets
            // the centring flag before rendering, so the renderer sees those values. With any
            // other block count blocksLayout stays null, and the null-conditional passes null to
            // mainContentCell.Add.
            LayoutTableHelper blocksLayout = null;
            if (infographic.Blocks.Count == 1)
            {
                CenterTextBlocks = true;
                ImageBlockWidth = 480;

                blocksLayout = new LayoutTableHelper(1, 1);
                Cell blockCell = RenderBlock(infographic.Blocks[0], infographicStyle);
                blocksLayout.AddCell(blockCell, 0, 0, 1, 1);
            }

            mainContentCell.LeftMarginException = new Width() { Type = TableWidthUnit.Twips, Value =  360 };
            mainContentCell.RightMarginException = new Width() { Type = TableWidthUnit.Twips, Value =  120 * 2 };
            mainContentCell.Add(blocksLayout?.Build(0, false));

            // Five body column widths: 1000, 2116, 5739, 420 and 436. When isLetter is true, the
            // third column widens to 6731.
            var widths2 = new int[] { 500 * 2, 1058 * 2, 5739, 210 * 2, 218 * 2 };
            if (isLetter)
            {
                widths2[2] = 6731;
            }
            var footerTable = bodySectionHelper.Build(0, false, widths2);
            
            // The overall table width is fixed to 11164 twips when isLetter is true and 11524
            // otherwise, set after Build so it overrides whatever width Build chose.
            if(isLetter)
            {
                footerTable.Width = new Width() { Type = TableWidthUnit.Twips, Value = 11164 };
            }
            else
            {
                footerTable.Width = new Width() { Type = TableWidthUnit.Twips, Value = 11524 };
            }
            
            wordDocument.Body.Add(footerTable);

            return wordDocument;
        }

        /// <summary>
        /// Dispatches on GetBlockType() and invokes the matching renderer with the same style.
        /// Unknown types produce the error cell rather than an exception.
        /// </summary>
        public Cell RenderBlock(IInfographicBlock block, InfographicStyle style)
        {
            return GetBlockRenderer(block.GetBlockType()).Invoke(block, style);
        }
    }
}
