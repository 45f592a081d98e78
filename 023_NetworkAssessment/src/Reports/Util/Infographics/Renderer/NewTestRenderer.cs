/*
 * Builds a one-page Word infographic. Render sets up a portrait section with a full-page
 * background, then fills a header cell, a title cell, a reference cell, a main-text cell and a
 * risk-meter cell, and places them through a LayoutTableHelper into one layout table. Content
 * blocks become table cells through renderer methods that are looked up by block-type name in a
 * dictionary built in the constructor; ErrorRenderer is the fallback for names it does not hold.
 * ContentLayoutHelper gives the reference and main-text sections the same title bar and returns a
 * padded inner cell for the caller to fill. A block is rendered only when the infographic holds
 * exactly one.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    public class NewTestRenderer : IInfographicRenderer
    {


        /// <summary>
        /// Maps the string returned by IInfographicBlock.GetBlockType() to the method that renders
        /// that block kind. The dictionary uses the default case-sensitive comparer, so a key must
        /// match the type name exactly or the block falls through to ErrorRenderer.
        /// </summary>
        Dictionary<String, Func<IInfographicBlock, InfographicStyle, Cell>> _blockRenderers;

        bool CenterTextBlocks = false;
        /// <summary>
        /// Default image width used by SimpleGraphicBlockRenderer when the selected format has no
        /// positive WidthOverride.
        /// </summary>
        int ImageBlockWidth = 240;

        public NewTestRenderer()
        {
            

            // Each renderer shares the signature (block, style) -> Cell, so GetBlockRenderer can
            // hand back any of them and RenderBlock can invoke it without knowing the concrete
            // block type.
            _blockRenderers = new Dictionary<string, Func<IInfographicBlock, InfographicStyle, Cell>>
            {
                { "StandardInfoBlock", StandardInfoBlockRenderer },
                { "SimpleGraphicBlock", SimpleGraphicBlockRenderer },
                { "DataListBlock", DataListBlockRenderer },
                { "EmptyBlock", EmptyBlockRenderer },
                { "ChecklistBlock", ChecklistBlockRenderer },
                { "CategoryListBlock", CategoryListBlockRenderer },
                { "DataWithImageBlock", DataWithImageBlockRenderer },
                { "ListWithIconBlock", ListWithIconBlockRenderer }
            };
        }

        public Cell StandardInfoBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // The "as" cast gives null when the block is not a StandardInfoBlock, and the next
            // line would then throw on FormatIndex. The dispatch key is what keeps the block type
            // and this cast in step.
            StandardInfoBlock convertedBlock = block as StandardInfoBlock;

            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatIndex);
            // A non-empty FontOverride on the block's format wins; otherwise the style-wide
            // TextFont is used. The other renderers repeat the same fallback.
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            Cell rendered = new Cell();

            return rendered;
        }

        public Cell SimpleGraphicBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {

            SimpleGraphicBlock convertedBlock = block as SimpleGraphicBlock;


            // This block kind selects its format by FormatId, while some other kinds use
            // FormatIndex; both go through style.GetBlockFormat.
            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatId);

            // A positive WidthOverride replaces the default ImageBlockWidth. Zero or a negative
            // value means no override.
            int width = selectedFormat.WidthOverride > 0 ? selectedFormat.WidthOverride : ImageBlockWidth;
            // Without a height override, the height is scaled to keep the graphic's aspect ratio.
            // For example, width 240 with an 800x400 graphic gives 240 / 800 * 400 = 120. The
            // float math is truncated toward zero by the int cast, and a graphic of width 0 would
            // make the division produce infinity or NaN before the cast.
            int height = selectedFormat.HeightOverride > 0 ? selectedFormat.HeightOverride : (int) ((float) width / (float) convertedBlock.Graphic.Width * (float) convertedBlock.Graphic.Height);

            Cell rendered = new Cell();

            return rendered;
        }

        public Cell DataListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {

            DataListBlock convertedBlock = block as DataListBlock;


            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatIndex);
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            Cell rendered = new Cell();

            return rendered;
        }
        public Cell EmptyBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // Returns a blank cell, so an empty block still takes up its slot in the layout.
            return new Cell();
        }

        public Cell ChecklistBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            ChecklistBlock convertedBlock = block as ChecklistBlock;

            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatIndex);
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            Cell rendered = new Cell();

            return rendered;
        }

        public Cell CategoryListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // CategoryListBlock is drawn as a nested two-column table. The left column holds
            // category names and the right column holds each category's items, with an optional
            // header row above and an optional overflow row below.
            CategoryListBlock convertedBlock = block as CategoryListBlock;
            Cell rendered = new Cell();

            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatId);
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            // Every row in this table gets two cells, each 50 percent wide, so the header,
            // category and overflow rows all line up on the same two columns.
            Table listTable = InfographicUtil.GetBasicMarginTable(40);

            Width width50Percent = new Width()
            {
                Type = TableWidthUnit.Percent,
                Value = 50
            };

            // The header row is added if either label is set. Both header cells are still created,
            // so the row keeps two columns even when one label is empty.
            if (!string.IsNullOrEmpty(convertedBlock.CategoryLabel) || !string.IsNullOrEmpty(convertedBlock.ContentLabel))
            {
                Row categoryHeaderRow = new Row();
                // The header colours are inverted compared with the body: the cells are shaded
                // with the format's ForeColor, and the text uses BackColor through blackColor.
                Cell categoryLabelCell = InfographicUtil.GetPlainShadedCell(selectedFormat.ForeColor);
                Cell contentLabelCell = InfographicUtil.GetPlainShadedCell(selectedFormat.ForeColor);
                categoryLabelCell.Width = width50Percent;
                contentLabelCell.Width = width50Percent;
                RunContentColor blackColor = new RunContentColor()
                {
                    Color = new Independentsoft.Office.Word.Color(selectedFormat.BackColor)
                };

                if (!string.IsNullOrEmpty(convertedBlock.CategoryLabel))
                {
                    Paragraph categoryLabelText = OfficeWordAPIUtil.CreateParagraph(convertedBlock.CategoryLabel, HorizontalAlignmentType.Center, true, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(categoryLabelText, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(categoryLabelText, blackColor);
                    categoryLabelCell.Add(categoryLabelText);
                }
                if (!string.IsNullOrEmpty(convertedBlock.ContentLabel))
                {
                    Paragraph contentLabelText = OfficeWordAPIUtil.CreateParagraph(convertedBlock.ContentLabel, HorizontalAlignmentType.Center, true, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(contentLabelText, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(contentLabelText, blackColor);
                    contentLabelCell.Add(contentLabelText);
                }

                categoryHeaderRow.Add(categoryLabelCell);
                categoryHeaderRow.Add(contentLabelCell);
                listTable.Add(categoryHeaderRow);
            }


            // The same BottomBorder and LeftBorder objects are assigned to every body cell, so all
            // rows share one accent colour taken from accent 0 of the format.
            BottomBorder cornerShadow = new Independentsoft.Office.Word.BottomBorder()
            {
                Color = new Independentsoft.Office.Word.Color(selectedFormat.GetAccent(0)),
                Style = StandardBorderStyle.Single
            };
            LeftBorder sideShadow = new Independentsoft.Office.Word.LeftBorder()
            {
                Color = new Independentsoft.Office.Word.Color(selectedFormat.GetAccent(0)),
                Style = StandardBorderStyle.Single
            };

            RunContentColor fontColor = new RunContentColor()
            {
                Color = new Independentsoft.Office.Word.Color(selectedFormat.ForeColor)
            };

            // Add the Category rows
            foreach (CategoryListBlock.Category cat in convertedBlock.Contents)
            {
                Row textRow = new Row();
                // Both body cells are shaded with the format's BackColor, and the text uses
                // ForeColor, the reverse of the header.
                Cell textCell = InfographicUtil.GetPlainShadedCell(selectedFormat.BackColor);
                Cell listCell = InfographicUtil.GetPlainShadedCell(selectedFormat.BackColor);
                textRow.Add(textCell);
                textRow.Add(listCell);
                textCell.BottomBorder = cornerShadow;
                listCell.BottomBorder = cornerShadow;
                // Only the item cell gets a left border, which draws the divider between the name
                // column and the item column.
                listCell.LeftBorder = sideShadow;
                textCell.Width = width50Percent;
                listCell.Width = width50Percent;

                Paragraph categoryNameText = OfficeWordAPIUtil.CreateParagraph(cat.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(categoryNameText, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(categoryNameText, fontColor);
                textCell.Add(categoryNameText);

                // Each item becomes its own paragraph in the right-hand cell. A category with no
                // items leaves that cell empty apart from any overflow line.
                foreach (string item in cat.Items)
                {
                    Paragraph itemText = OfficeWordAPIUtil.CreateParagraph(item, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(itemText, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(itemText, fontColor);
                    listCell.Add(itemText);
                }

                // Hidden items are summarised in one line after the listed ones. For example,
                // AdditionalCount 3 with CategoryMoreText "more" renders "+3 more".
                if (cat.AdditionalCount > 0)
                {
                    Paragraph itemText = OfficeWordAPIUtil.CreateParagraph($"+{cat.AdditionalCount} {convertedBlock.CategoryMoreText}", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(itemText, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(itemText, fontColor);
                    listCell.Add(itemText);
                }

                listTable.Add(textRow);
            }

            // A block-level AdditionalCount adds a closing row that reports how many categories
            // were left out, using OverallMoreText in the same "+N text" form.
            if (convertedBlock.AdditionalCount > 0)
            {
                Row textRow = new Row();
                Cell textCell = InfographicUtil.GetPlainShadedCell(selectedFormat.BackColor);
                Cell listCell = InfographicUtil.GetPlainShadedCell(selectedFormat.BackColor);
                textRow.Add(textCell);
                textRow.Add(listCell);
                textCell.BottomBorder = cornerShadow;
                listCell.BottomBorder = cornerShadow;
                // Restart on the first cell and Continue on the second merge the two cells
                // horizontally, so the overflow text spans the full table width. The text goes
                // only into textCell.
                textCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Restart
                };
                listCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Continue
                };

                Paragraph itemText = OfficeWordAPIUtil.CreateParagraph($"+{convertedBlock.AdditionalCount} {convertedBlock.OverallMoreText}", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(itemText, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(itemText, fontColor);
                textCell.Add(itemText);

                listTable.Add(textRow);
            }

            // The nested table is the only content of the returned cell. It is added even when
            // Contents is empty and no header or overflow row was produced.
            rendered.Add(listTable);
            return rendered;
        }

        public Cell DataWithImageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            DataWithImageBlock convertedBlock = block as DataWithImageBlock;
            Cell rendered = new Cell();

            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatId);
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            return rendered;
        }

        public Cell ListWithIconBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {

            ListWithIconBlock convertedBlock = block as ListWithIconBlock;

            InfographicStyle.BlockFormat selectedFormat = style.GetBlockFormat(convertedBlock.FormatId);
            String font = string.IsNullOrEmpty(selectedFormat.FontOverride) ? style.TextFont : selectedFormat.FontOverride;

            Cell rendered = new Cell();


            return rendered;
        }

        /// <summary>
        /// Fallback for block types missing from _blockRenderers. It puts the unsupported type name
        /// into the cell, so a missing renderer shows up in the generated document instead of
        /// throwing an exception.
        /// </summary>
        public Cell ErrorRenderer(IInfographicBlock block, InfographicStyle style)
        {

            Paragraph text = OfficeWordAPIUtil.CreateParagraph($"RENDERER DOES NOT SUPPORT BLOCK TYPE '{block.GetBlockType()}'", HorizontalAlignmentType.Center, true, false, false, "red");

            Cell rendered = new Cell();
            rendered.Add(text);
            return rendered;
        }

        /// <summary>
        /// Looks up the renderer for a block-type name and returns ErrorRenderer when the name is
        /// not registered. Callers therefore always get a callable delegate.
        /// </summary>
        Func<IInfographicBlock, InfographicStyle, Cell> GetBlockRenderer(string blockType)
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
        /// Builds the whole page in this order: section and styles, then the background image, then
        /// each content cell, then the layout table. The background paragraph is added to the body
        /// before the layout table.
        /// </summary>
        public WordDocument Render(InfographicContent infographic, InfographicStyle infographicStyle, IReportStyle reportStyle)
        {

            WordDocument document = new WordDocument();

            // Left, right and top margins are equal; the bottom margin is 0, so the layout can run
            // to the bottom edge of the page.
            PageMargins overridePageMargins = new PageMargins();
            overridePageMargins.Top = 360;  // .25 in
            overridePageMargins.Left = 360;
            overridePageMargins.Right = 360;
            overridePageMargins.Bottom = 0;

            Section currentSection = new Section()
            {
                PageMargins = overridePageMargins,
                PageSize = reportStyle.GetPortraitPageSize()
            };
            document.Body.Section = currentSection;

            // Style definitions are assigned before CreateListStyle is called on the same
            // document.
            document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            OfficeWordAPIUtil.CreateListStyle(document);

            // cells to be played into our layout table
            Cell logoCell = new Cell();
            Cell headerCell = new Cell();
            Cell referenceCell = new Cell();
            Cell mainTextCell = new Cell();
            Cell riskScoreCell = new Cell();

            LayoutTableHelper layout = new LayoutTableHelper(6, 4);

            // Empty paragraph that is added to the reference body after the text paragraphs and
            // before the numbered links, to separate the two.
            Paragraph nextColBuffer = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);


            // Set a light background over the entire page
            int backgroundImageWidth = 768;
            int backgroundImageHeight = 1008;
            // The background bitmap is generated at twice the size it is placed at (1536x2016
            // pixels drawn into a 768x1008 floating image), so it is drawn at double resolution.
            System.Drawing.Image backgroundImage = InfographicUtil.GetRectangleImage(backgroundImageWidth * 2, backgroundImageHeight * 2, infographicStyle.BackgroundColor);
            document.Body.Add(InfographicUtil.GetFloatingImagePara(backgroundImageWidth, backgroundImageHeight, backgroundImage));

            // If branding is enabled, add the image
            if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
            {

                // The picture is requested at 192x48 and right-aligned in its paragraph.
                DrawingObject logo = global::NetworkAssessment.Graphics.GetPicture(reportStyle.HeaderImage, 192, 48);
                Run logoRun = new Run();
                logoRun.Add(logo);

                Paragraph logoPara = new Independentsoft.Office.Word.Paragraph();
                logoPara.Add(logoRun);
                logoPara.HorizontalTextAlignment = HorizontalAlignmentType.Right;

                headerCell.Add(logoPara);
            }

            // The text in the narrow 15 percent title column is rotated through TextDirection, so
            // the title and subtitle run vertically.
            logoCell.TextDirection = TextDirection.FromTopRightToBottomLeft; // for centering in weird cell
            logoCell.Width = new Width()
            {
                Type = TableWidthUnit.Percent,
                Value = 15
            };


            // Title block
            if (!string.IsNullOrEmpty(infographic.HeaderTitle))
            {
                Paragraph titleText = OfficeWordAPIUtil.CreateParagraph(infographic.HeaderTitle, HorizontalAlignmentType.Right, true, false, false, fontSize: 60);
                OfficeWordAPIUtil.ChangeParagraphFont(titleText, infographicStyle.HeaderFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(titleText, new RunContentColor
                {
                    Color = new Independentsoft.Office.Word.Color(infographicStyle.HeaderTextColor)
                });
                logoCell.Add(titleText);
            }
            if (!string.IsNullOrEmpty(infographic.HeaderSubtitle))
            {
                Paragraph subtitleText = OfficeWordAPIUtil.CreateParagraph(infographic.HeaderSubtitle, HorizontalAlignmentType.Right, true, false, false, fontSize: 30);
                OfficeWordAPIUtil.ChangeParagraphFont(subtitleText, infographicStyle.HeaderFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(subtitleText, new RunContentColor()
                {
                    Color = new Independentsoft.Office.Word.Color(infographicStyle.HeaderTextAccentColor)
                });
                logoCell.Add(subtitleText);
            }



            // Start Reference REF CELL/////////////////////////////////////////////////////////
            Cell referenceContents = ContentLayoutHelper(referenceCell,
                infographic.ReferenceSection.Title,
                infographicStyle.ReferenceSectionTitleFont,
                infographicStyle.ReferenceSectionTitleTextColor,
                infographicStyle.ReferenceSectionBackColor
            );

            // Reference text arrives as pieces that build up into one paragraph until a piece has
            // EndOfParagraph set. Pieces after the last such marker are never added to the cell.
            Paragraph parentParagraph = null;
            RunContentColor referenceColor = new RunContentColor()
            {
                Color = new Independentsoft.Office.Word.Color(infographicStyle.ReferenceSectionTextColor)
            };
            foreach (InfographicReferenceSection.RefSectionText body in infographic.ReferenceSection.Contents)
            {
                // The first piece of a paragraph creates it through CreateParagraph, with its size
                // set to 24. Later pieces are appended as runs at the same size, so the text flows
                // on in one paragraph.
                if (parentParagraph == null)
                {
                    parentParagraph = OfficeWordAPIUtil.CreateParagraph(body.Text, HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(parentParagraph, 24);
                }
                else
                {
                    Run runFromString = new Run(body.Text);
                    runFromString.FontSize = 24;
                    parentParagraph.Add(runFromString);
                }

                // Superscript ref links
                if (!string.IsNullOrEmpty(body.Citation))
                {
                    // A citation is appended as a superscript " [citation]" run directly after its
                    // piece. For example, citation "2" renders as " [2]" raised above the line.
                    Run supRef = new Run($" [{body.Citation}]");
                    supRef.VerticalAlignment = VerticalAlignment.Superscript;
                    supRef.FontSize = 24;
                    parentParagraph.Add(supRef);
                }

                if (body.EndOfParagraph)
                {
                    // Font and colour are applied once the paragraph is complete. The paragraph is
                    // then added, and the variable is reset so the next piece starts a new
                    // paragraph.
                    OfficeWordAPIUtil.ChangeParagraphFont(parentParagraph, infographicStyle.ReferenceSectionFont);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(parentParagraph, referenceColor);
                    referenceContents.Add(parentParagraph);
                    parentParagraph = null;
                }
            }
            referenceContents.Add(nextColBuffer);

            // Add links to bottom of reference
            RunContentColor linkColor = new RunContentColor(new Independentsoft.Office.Word.Color(infographicStyle.ReferenceSectionLinkTextColor));
            // Each link becomes its own paragraph containing a hyperlink whose visible text is a
            // 1-based number followed by the address. For example, the first entry of Links shows
            // as "1." then the address.
            for (int i = 0; i < infographic.ReferenceSection.Links.Count; i++)
            {
                string link = infographic.ReferenceSection.Links[i];

                Run linkIndexRun = new Run($"{i + 1}.");
                // Both runs are size 13 and explicitly not bold. The number uses the reference
                // text colour and the address uses the separate link colour.
                linkIndexRun.FontSize = 13;
                linkIndexRun.Color = referenceColor;
                linkIndexRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                Run urlRun = new Run(link);
                urlRun.FontSize = 13;
                urlRun.Color = linkColor;
                urlRun.Bold = Independentsoft.Office.ExtendedBoolean.False;

                Hyperlink linkToSite = new Independentsoft.Office.Word.Hyperlink()
                {
                    History = Independentsoft.Office.ExtendedBoolean.True,
                    Target = link,
                    ToolTip = "Jump to " + link
                };

                linkToSite.Add(linkIndexRun);
                linkToSite.Add(urlRun);

                Paragraph linkPara = new Paragraph();
                linkPara.Add(linkToSite);
                referenceContents.Add(linkPara);
                // The link font is applied after the paragraph has been added to the cell; its
                // runs are already in place at that point.
                OfficeWordAPIUtil.ChangeParagraphFont(linkPara, infographicStyle.ReferenceSectionLinkFont);
            }




            // A 550x3 bar in the reference back colour is added to referenceCell itself, after the
            // nested table that ContentLayoutHelper created. It therefore appears below the whole
            // reference body.
            Image embelishmentImage = InfographicUtil.GetRectangleImage(550, 3, infographicStyle.ReferenceSectionBackColor);
            Paragraph embelishmentPara = InfographicUtil.GetImagePara(550, 3, embelishmentImage);
            referenceCell.Add(embelishmentPara);
            // End Reference REF CELL/////////////////////////////////////////////////////////


            // Start Main text MAIN TEXT CELL////////////////////////////////////////////////
            Cell mainTextContents = ContentLayoutHelper(mainTextCell,
                infographic.MainTextTitle,
                infographicStyle.TitleFont,
                infographicStyle.TitleColor,
                infographicStyle.ReferenceSectionBackColor);

            // Each MainText string becomes one paragraph at size 24 in the style's text font and
            // colour. An empty list leaves only the title bar and the blank starting paragraph.
            foreach (String para in infographic.MainText)
            {
                Paragraph mainTextPara = OfficeWordAPIUtil.CreateParagraph(para, HorizontalAlignmentType.Left, false, false, false, fontSize: 24);
                OfficeWordAPIUtil.ChangeParagraphFont(mainTextPara, infographicStyle.TextFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(mainTextPara, new RunContentColor
                {
                    Color = new Independentsoft.Office.Word.Color((infographicStyle.TextColor))
                });
                mainTextContents.Add(mainTextPara);
            }
            // End Main text MAIN TEXT CELL////////////////////////////////////////////////


            // Start Risk score RISK SCORE CELL/////////////////////////////////////////////////////////
            riskScoreCell.VerticalAlignment = VerticalAlignmentType.Center;
            // The risk meter column is 29 percent wide and vertically centred, with a left margin
            // of 120 points that pushes the meter inward.
            riskScoreCell.Width = new Width()
            {
                Type = TableWidthUnit.Percent,
                Value = 29
            };
            riskScoreCell.LeftMarginException = new Width()
            {
                Type = TableWidthUnit.Points,
                Value = 120
            };
            // The meter bitmap is generated from infographic.RiskScore and placed at 180x90,
            // left-aligned within the margin set above.
            Image riskScoreImage = InfographicUtil.GetRiskMeterImage(infographic.RiskScore);
            Paragraph RiskScorePara = InfographicUtil.GetImagePara(180, 90, riskScoreImage);
            RiskScorePara.HorizontalTextAlignment = HorizontalAlignmentType.Left;
            riskScoreCell.Add(RiskScorePara);
            // End Risk score RISK SCORE CELL/////////////////////////////////////////////////////////


            layout.AddCell(logoCell, 0, 0, 1, 6);           // Title column
            layout.AddCell(headerCell, 1, 0, 3, 1);         // Logo row
            layout.AddCell(referenceCell, 1, 1, 3, 1);      // Reference column
            layout.AddCell(mainTextCell, 1, 2, 3, 1);       // Main text column
            layout.AddCell(riskScoreCell, 3, 5, 1, 1);

            // With zero blocks or more than one, no block is rendered and its grid area is left to
            // the layout helper.
            if (infographic.Blocks.Count == 1)
            {
                Cell block3Contents = RenderBlock(infographic.Blocks[0], infographicStyle);
                layout.AddCell(block3Contents, 1, 3, 2, 3);

                // The block cell gets 120-point margins on both sides, set after it has been
                // handed to the layout helper.
                Width margin = new Width() { Type = TableWidthUnit.Points, Value = 120 };
                block3Contents.LeftMarginException = margin;
                block3Contents.RightMarginException = margin;

            }

            // Six widths passed to Build, used for the layout table's columns.
            int[] colWidths = {  800, 3700, 3750, 2100, 2100, 2100 };


            Table layoutTable = layout.Build(0, false, colWidths);


            document.Body.Add(layoutTable);

            return document;
        }

        /// <summary>
        /// Dispatches on the block's own type name. Unknown types reach ErrorRenderer, so this
        /// method always returns a cell unless the chosen renderer throws.
        /// </summary>
        public Cell RenderBlock(IInfographicBlock block, InfographicStyle style)
        {
            return GetBlockRenderer(block.GetBlockType()).Invoke(block, style);
        }

        /// <summary>
        /// Builds a section heading into contentCell and returns the middle cell of a padded
        /// three-cell table beneath it. Callers add their body content to the returned cell, while
        /// extra items added to contentCell appear after that table.
        /// </summary>
        private Cell ContentLayoutHelper(Cell contentCell, string title, string font, System.Drawing.Color titleColor, System.Drawing.Color titleBarColor)
        {
            // Main title, reference title, reference column contents
            Image pageTitleImage = InfographicUtil.GetRoundedRectImage(1000, 60, 30, titleBarColor);
            Paragraph pageTitlePara = InfographicUtil.GetFloatingImagePara(500, 30, pageTitleImage);
            contentCell.Add(pageTitlePara);

            // A " |" run at size 40 in the bar colour comes before the title text in the heading
            // paragraph.
            Run verticalBar = new Run(" |")
            {
                FontSize = 40,
                Color = new RunContentColor()
                {
                    Color = new Independentsoft.Office.Word.Color(titleBarColor)
                }
            };

            pageTitlePara.Add(verticalBar);

            // The title is upper-cased. A null title would make ToUpper throw, so callers must
            // pass a string.
            Run pageTitleRun = new Run(title.ToUpper());
            pageTitleRun.Color = new RunContentColor()
            {
                Color = new Independentsoft.Office.Word.Color((titleColor))
            };
            pageTitleRun.FontSize = 30;
            pageTitlePara.Add(pageTitleRun);
            OfficeWordAPIUtil.ChangeParagraphFont(pageTitlePara, font);


            // Table to hold reference body
            Table embeddedTable = InfographicUtil.GetBasicMarginTable(0);
            // The row is a 2 percent left padding cell, the content cell, and a 20 percent right
            // padding cell; the content cell takes the remaining width.
            Cell sideColPadding = new Cell();
            sideColPadding.Width = new Width()
            {
                Type = TableWidthUnit.Percent,
                Value = 2
            };
            Cell rightColPadding = new Cell();
            rightColPadding.Width = new Width()
            {
                Type = TableWidthUnit.Percent,
                Value = 20
            };
            Cell embeddedContentCol = new Cell();
            // The content cell starts with an empty paragraph, so it is never empty even if the
            // caller adds nothing to it.
            embeddedContentCol.Add(new Paragraph());

            Row embeddedContentRow = new Row();
            embeddedContentRow.Add(sideColPadding);
            embeddedContentRow.Add(embeddedContentCol);
            embeddedContentRow.Add(rightColPadding);
            embeddedTable.Add(embeddedContentRow);

            contentCell.Add(embeddedTable);

            // Only the inner cell is returned. The heading and the nested table already sit in
            // contentCell, which the caller keeps for the layout.
            return embeddedContentCol;
        }
    }
}
