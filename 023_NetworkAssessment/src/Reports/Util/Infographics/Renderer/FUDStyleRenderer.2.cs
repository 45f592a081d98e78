/*
 * Builds the Word table cells for several kinds of infographic block, each renderer taking a block
 * plus an InfographicStyle and returning one Cell. Every renderer except the dynamic one first
 * resolves a BlockFormat from the block's FormatId and uses the format's font override, falling
 * back to the style's TextFont. Colours come from that format's BackColor, ForeColor and indexed
 * accents. GetBlockRenderer maps a block type string through _blockRenderers, and any type missing
 * from that map is routed to ErrorRenderer. ColorKeyedIconBlockRenderer shares one cached legend
 * paragraph across calls through the ColorKeyedIconBlockLegendPara member.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.Reports.Util.Infographics;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    public partial class FUDStyleRenderer : InfographicMultiRenderer
    {
        // Block rendering methods
        public Cell CategoryListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // The block must be a CategoryListBlock; the 'as' cast yields null for any other type
            // and the next line dereferences it.
            CategoryListBlock catBlock = block as CategoryListBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(catBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell blockCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
            Table categoryTable = InfographicUtil.GetBasicMarginTable(40);
            // Both columns of the category table are given 50 percent, so the header, content and
            // overflow rows line up on the same two-column grid.
            Width formerHalfColumnWidth = new Width() { Type = TableWidthUnit.Percent, Value = 50 };
            // The first half dark border header row
            var HeaderUpperTopBorder = new TopBorder() { Color = new Independentsoft.Office.Word.Color(blockFormat.BackColor), Style = StandardBorderStyle.Single, Width = 16 };
            // These back-colour border objects are reused later as the outer left and right edges
            // of every content and overflow row, so the frame colour matches across the whole
            // table.
            var HeaderUpperLeftBorder = new LeftBorder() { Color = new Independentsoft.Office.Word.Color(blockFormat.BackColor), Style = StandardBorderStyle.Single, Width = 16 };
            var HeaderUpperRightBorder = new RightBorder() { Color = new Independentsoft.Office.Word.Color(blockFormat.BackColor), Style = StandardBorderStyle.Single, Width = 16 };

            // The header row is emitted when at least one of the two labels is non-empty; a
            // missing label leaves its half of the header as an empty foreground-coloured cell.
            if (!string.IsNullOrEmpty(catBlock.CategoryLabel) || !string.IsNullOrEmpty(catBlock.ContentLabel))
            {
                Row headerRow = new Row();

                // Header cells are filled with the foreground colour while their text uses the
                // back colour, which inverts the colours used in the body rows below.
                Cell headerLeftBorderCell = InfographicUtil.GetPlainShadedCell(blockFormat.ForeColor);
                Cell headerRightBorderCell = InfographicUtil.GetPlainShadedCell(blockFormat.ForeColor);
                headerLeftBorderCell.Width = formerHalfColumnWidth;
                headerRightBorderCell.Width = formerHalfColumnWidth;
                headerLeftBorderCell.TopBorder = HeaderUpperTopBorder;
                headerLeftBorderCell.LeftBorder = HeaderUpperLeftBorder;
                headerRightBorderCell.TopBorder = HeaderUpperTopBorder;
                headerRightBorderCell.RightBorder = HeaderUpperRightBorder;

                Independentsoft.Office.Word.RunContentColor catHeaderTextColor = new Independentsoft.Office.Word.RunContentColor() { Color = new Independentsoft.Office.Word.Color(blockFormat.BackColor) };
                if (!string.IsNullOrEmpty(catBlock.CategoryLabel))
                {
                    Paragraph categoryHeaderPara = OfficeWordAPIUtil.CreateParagraph(catBlock.CategoryLabel.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(categoryHeaderPara, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(categoryHeaderPara, catHeaderTextColor);
                    headerLeftBorderCell.Add(categoryHeaderPara);
                }
                if (!string.IsNullOrEmpty(catBlock.ContentLabel))
                {
                    Paragraph categoryHeaderRightPara = OfficeWordAPIUtil.CreateParagraph(catBlock.ContentLabel.ToUpper(), HorizontalAlignmentType.Center, true, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(categoryHeaderRightPara, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(categoryHeaderRightPara, catHeaderTextColor);
                    headerRightBorderCell.Add(categoryHeaderRightPara);
                }
                headerRow.Add(headerLeftBorderCell);
                headerRow.Add(headerRightBorderCell);
                categoryTable.Add(headerRow);
            }
            // Row separators and the vertical split between name and items both use accent 0. One
            // instance of each border object is shared by every row.
            BottomBorder contentTableBotBorder = new BottomBorder() { Color = new Independentsoft.Office.Word.Color(blockFormat.GetAccent(0)), Style = StandardBorderStyle.Basic };
            LeftBorder contentTableSplitBorder = new LeftBorder() { Color = new Independentsoft.Office.Word.Color(blockFormat.GetAccent(0)), Style = StandardBorderStyle.Basic };
            Independentsoft.Office.Word.RunContentColor normalTextColor = new Independentsoft.Office.Word.RunContentColor() { Color = new Independentsoft.Office.Word.Color(blockFormat.ForeColor) };
            // Each content entry becomes one row: its Name on the left and each of its Items as a
            // centred paragraph in the right cell.
            foreach (var content in catBlock.Contents)
            {
                Row tableRow = new Row();
                Cell subHeadingCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                Cell itemsCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                tableRow.Add(subHeadingCell);
                tableRow.Add(itemsCell);
                subHeadingCell.BottomBorder = contentTableBotBorder;
                subHeadingCell.LeftBorder = HeaderUpperLeftBorder;
                itemsCell.BottomBorder = contentTableBotBorder;
                itemsCell.LeftBorder = contentTableSplitBorder;
                itemsCell.RightBorder = HeaderUpperRightBorder;
                subHeadingCell.Width = formerHalfColumnWidth;
                itemsCell.Width = formerHalfColumnWidth;
                Paragraph subHeadingPara = OfficeWordAPIUtil.CreateParagraph(content.Name, HorizontalAlignmentType.Left, default, default, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(subHeadingPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(subHeadingPara, normalTextColor);
                subHeadingCell.Add(subHeadingPara);
                foreach (var item in content.Items)
                {
                    Paragraph itemPara = OfficeWordAPIUtil.CreateParagraph(item, HorizontalAlignmentType.Center, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(itemPara, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(itemPara, normalTextColor);
                    itemsCell.Add(itemPara);
                }
                // Per-category overflow, for example AdditionalCount 3 with CategoryMoreText
                // "more" appends "+3 more" under that category's items.
                if (content.AdditionalCount > 0)
                {
                    Paragraph itemPara = OfficeWordAPIUtil.CreateParagraph($"+{content.AdditionalCount} {catBlock.CategoryMoreText}", HorizontalAlignmentType.Center, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(itemPara, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(itemPara, normalTextColor);
                    itemsCell.Add(itemPara);
                }

                categoryTable.Add(tableRow);
            }
            // Block-wide overflow gets its own row whose two cells are merged horizontally (Start
            // then Continuation). Only the first cell receives the "+N OverallMoreText" paragraph.
            if (catBlock.AdditionalCount > 0)
            {
                Row itemRow = new Row();
                Cell additionalCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                Cell additionalCell2 = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
                itemRow.Add(additionalCell);
                itemRow.Add(additionalCell2);

                additionalCell.BottomBorder = contentTableBotBorder;
                additionalCell.LeftBorder = HeaderUpperLeftBorder;
                additionalCell2.BottomBorder = contentTableBotBorder;
                additionalCell2.RightBorder = HeaderUpperRightBorder;

                additionalCell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Start };
                additionalCell2.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continuation };

                Paragraph itemPara = OfficeWordAPIUtil.CreateParagraph($"+{catBlock.AdditionalCount} {catBlock.OverallMoreText}", HorizontalAlignmentType.Left, default, default, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(itemPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(itemPara, normalTextColor);
                additionalCell.Add(itemPara);

                categoryTable.Add(itemRow);
            }

            blockCell.Add(categoryTable);
            // The trailing blank paragraph follows the nested table so the block cell does not end
            // on the table element.
            Paragraph blockPara = OfficeWordAPIUtil.CreateParagraph(" ",  HorizontalAlignmentType.Left, default, default, false);
            blockCell.Add(blockPara);
            return blockCell;
        }

        public Cell DataWithImageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // As in the other renderers, a block of the wrong type makes this cast null and the
            // following line throws.
            DataWithImageBlock dataImageBlock = block as DataWithImageBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(dataImageBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell blockCell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);
            Table table = InfographicUtil.GetBasicMarginTable(0);
            table.Width = new Width() { Type = TableWidthUnit.Percent, Value = 100 };
            // Dxa units are twentieths of a point, so 120 gives a 6 pt left margin inside each
            // cell.
            table.CellLeftMargin = new Width() { Type = TableWidthUnit.Dxa, Value = 120 };

            Row row = new Row();
            Cell leftCell = new Cell();
            Cell rightCell = new Cell();
            // With BlockImagePosition 1, the 75 percent image cell is added first and the 25
            // percent text cell second, putting the image on the left. Any other value keeps text
            // left and image right.
            row.Add(dataImageBlock.BlockImagePosition == 1 ? rightCell : leftCell);
            row.Add(dataImageBlock.BlockImagePosition == 1 ? leftCell : rightCell);
            table.Add(row);

            // Exactly fixes the row at 3200 twentieths of a point (160 pt) whatever the content,
            // so long caption lists do not make the row taller.
            row.Height = new RowHeight(HeightRule.Exactly, 3200);
            leftCell.Width = new Width() { Type = TableWidthUnit.Percent, Value = 25 };
            rightCell.Width = new Width() { Type = TableWidthUnit.Percent, Value = 75 };

            // This single empty paragraph instance is added after every caption/data pair to space
            // them apart.
            Paragraph spacingPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            // captions and data in leftCell
            for (int i = 0; i < dataImageBlock.CaptionsAndData.Count; i++)
            {
                string label = dataImageBlock.CaptionsAndData[i].Key;
                string data = dataImageBlock.CaptionsAndData[i].Value;
                // Pair i uses accent i, so each caption/data pair can be coloured differently. The
                // large value (size 40, bold) is written above its smaller caption (size 18).
                Independentsoft.Office.Word.RunContentColor textColor = new Independentsoft.Office.Word.RunContentColor() { Color = new Independentsoft.Office.Word.Color(blockFormat.GetAccent(i)) };

                Paragraph dataPara = OfficeWordAPIUtil.CreateParagraph(data, HorizontalAlignmentType.Left, true, false, false, "", 40);
                OfficeWordAPIUtil.ChangeParagraphFont(dataPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(dataPara, textColor);
                leftCell.Add(dataPara);

                Paragraph labelPara = OfficeWordAPIUtil.CreateParagraph(label, HorizontalAlignmentType.Left, false, false, false, "", 18);
                OfficeWordAPIUtil.ChangeParagraphFont(labelPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(labelPara, textColor);
                leftCell.Add(labelPara);

                leftCell.Add(spacingPara);
            }

            // image on right
            int imageBlockWidth = blockFormat.WidthOverride > 0 ? blockFormat.WidthOverride : this.ImageBlockWidth;
            // Without a height override, the height keeps the graphic's aspect ratio, e.g. width
            // 300 for a 600x400 graphic gives 300 / 600 * 400 = 200. The float cast stops integer
            // division from truncating the ratio to 0.
            int imageBlockHeight = blockFormat.HeightOverride > 0 ? blockFormat.HeightOverride : (int)((float)imageBlockWidth / dataImageBlock.Graphic.Width * dataImageBlock.Graphic.Height);
            Paragraph imagePara = InfographicUtil.GetImagePara(imageBlockWidth, imageBlockHeight, dataImageBlock.Graphic);
            imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            rightCell.Add(imagePara);

            blockCell.Add(table);
            SetCellBorders(blockCell, Color.Black);
            return blockCell;
        }

        public Cell ListWithIconBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var listWithIconBlock = block as ListWithIconBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(listWithIconBlock.FormatId);
            var font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;
            var blockCell = new Cell();
            blockCell.Shading = new Shading() { BackgroundColor = new Independentsoft.Office.Word.Color(blockFormat.BackColor), Pattern = ShadingPattern.Clear };

            // Right and top margins of 120 twentieths of a point (6 pt) keep the right-aligned
            // list off the cell edges.
            blockCell.RightMarginException = new Width() { Type = TableWidthUnit.Dxa, Value = 120 };
            blockCell.TopMarginException = new Width() { Type = TableWidthUnit.Dxa, Value = 120 };

            // AddExtraLineBreaksFirst empty paragraphs are added before the list, pushing the
            // items down.
            for (int i = 0; i < listWithIconBlock.AddExtraLineBreaksFirst; i++)
                blockCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false));
            // Count sets how many line slots are drawn. With Count 5 and 3 items, two empty
            // paragraphs pad the remaining slots. With 7 items, only 5 are drawn and the overflow
            // line below reads "+2 MoreText".
            for (int i = 0; i < listWithIconBlock.Count; i++)
            {
                if (i < listWithIconBlock.Items.Count)
                {
                    ListWithIconBlock.ListItem item = listWithIconBlock.Items[i];
                    var itemPara = OfficeWordAPIUtil.CreateParagraph(item.Text, HorizontalAlignmentType.Right, false, false, false, "", 20);
                    OfficeWordAPIUtil.ChangeParagraphFont(itemPara, font);
                    // The text colour is the accent at IconIndex, so text and icon share a colour
                    // key even when no icon exists for that index.
                    OfficeWordAPIUtil.ChangeParagraphTextColor(itemPara, new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(blockFormat.GetAccent(item.IconIndex))));

                    // An icon is appended after the text run only when IconIndex is within Icons;
                    // otherwise the line shows text alone.
                    if (item.IconIndex < listWithIconBlock.Icons.Count)
                    {
                        // A clone of the stored icon is converted to bytes. IconWidth is passed
                        // for both dimensions, so icons render square.
                        byte[] imgBytes = OfficeWordAPIUtil.ImageToByte(listWithIconBlock.Icons[item.IconIndex].Clone() as Image);
                        var drawingObj = Graphics.GetPicture(imgBytes, listWithIconBlock.IconWidth, listWithIconBlock.IconWidth);
                        var run = new Run();
                        run.Add(drawingObj);
                        itemPara.Add(run);
                    }
                    blockCell.Add(itemPara);
                }
                else
                {
                    blockCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false));
                }
            }
            // The overflow line uses size 24 in the foreground colour rather than an accent, so it
            // stands apart from the keyed items.
            if (listWithIconBlock.Items.Count > listWithIconBlock.Count)
            {
                Paragraph morePara = OfficeWordAPIUtil.CreateParagraph($"+{listWithIconBlock.Items.Count - listWithIconBlock.Count} {listWithIconBlock.MoreText}", HorizontalAlignmentType.Right, false, false, false, "", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(morePara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(morePara, new Independentsoft.Office.Word.RunContentColor(new Independentsoft.Office.Word.Color(blockFormat.ForeColor)));
                blockCell.Add(morePara);
            }

            SetCellBorders(blockCell, Color.Black);
            return blockCell;
        }

        public Cell ColorKeyedIconBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var colIconBlock = block as ColorKeyedIconBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(colIconBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            var blockCell = new Cell();
            // The icon is fixed at 70x70 and centred, followed by an empty paragraph as spacing
            // before the label.
            var iconPara = InfographicUtil.GetImagePara(70, 70, colIconBlock.Icon);
            iconPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            blockCell.Add(iconPara);
            blockCell.Add(new Paragraph());

            // The rounded-rectangle label background is drawn at 280x60 in the block's own Color,
            // then placed as a floating image at 140x30, half its pixel size. The upper-cased
            // label run is added to that same paragraph so it sits over the shape.
            Image textImage = InfographicUtil.GetRoundedRectImageAllCorners(280, 60, 25, colIconBlock.Color);
            Paragraph labelContainerPara = InfographicUtil.GetFloatingImagePara(140, 30, textImage, fitContainHeight: true, shrinkToFit: false);
            labelContainerPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            // The null-conditional lets a null Label pass through to the Run instead of throwing
            // on ToUpper.
            Run labelRun = new Run(colIconBlock.Label?.ToUpper());
            labelRun.Color = new Independentsoft.Office.Word.RunContentColor() { Color = new Independentsoft.Office.Word.Color(blockFormat.ForeColor) };
            labelRun.FontSize = 32;
            labelContainerPara.Add(labelRun);

            OfficeWordAPIUtil.ChangeParagraphFont(labelContainerPara, font);

            blockCell.Add(labelContainerPara);
            // The NineGridPlusTwoSidebar layout gets no legend under each icon block; every other
            // layout appends one.
            if (Layout != RendererLayout.NineGridPlusTwoSidebar)
            {
                // The legend paragraph is built once, from the KeyImage of the first block
                // rendered, and the same paragraph object is then appended to every later block.
                // KeyImages on later blocks are ignored.
                if (ColorKeyedIconBlockLegendPara == null)
                {
                    // The legend is scaled to 20 high while keeping its aspect ratio, e.g. a
                    // 200x40 key gives factor 5 and width 100.
                    float scalingFactor = (float)colIconBlock.KeyImage.Width / colIconBlock.KeyImage.Height;
                    int scaledWidthPixels = (int)(scalingFactor * 20);
                    Paragraph keyParaGraph = InfographicUtil.GetImagePara(width: scaledWidthPixels, height: 20, image: colIconBlock.KeyImage);
                    keyParaGraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    ColorKeyedIconBlockLegendPara = keyParaGraph;
                }
                blockCell.Add(ColorKeyedIconBlockLegendPara);
            }
            return blockCell;
        }

        public Cell DynamicTextImageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // A direct cast is used here, so a block of another type throws InvalidCastException.
            // Rendering is left entirely to the block's SelfRender, and style is not consulted.
            var dynamicTextImageBlock = (DynamicTextImageBlock)block;
            return dynamicTextImageBlock.SelfRender();
        }

        public Cell CategoryPercentageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var catPercBlock = block as CategoryPercentageBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(catPercBlock.FormatId);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;
            var blockCell = new Cell();
            // The title banner is built only when Title is non-empty. It places a
            // rounded-rectangle image and the centred title text (accent 0) in adjacent positions
            // of a LayoutTableHelper, with column widths 1 and 577.
            if (!string.IsNullOrEmpty(catPercBlock.Title))
            {
                var topTable = new LayoutTableHelper(2, 3);
                var topImgCell = new Cell() { Width = new Width(TableWidthUnit.Dxa, 2445) };
                topTable.AddCell(topImgCell, 1, 0);
                // The 350x77 rounded rectangle is drawn in the block back colour and shown as a
                // floating image at 175x39, half its pixel size.
                Image chartHeaderImage = InfographicUtil.GetRoundedRectImageAllCorners(350, 77, 25, blockFormat.BackColor);
                Paragraph topImgPara = InfographicUtil.GetFloatingImagePara(175, 39, chartHeaderImage, true, false);
                topImgCell.Add(topImgPara);

                Cell topTextCell = new Cell();
                Paragraph titlePara = InfographicUtil.GetPara(catPercBlock.Title, 20, font, blockFormat.GetAccent(0), HorizontalAlignmentType.Center, true);
                titlePara.Spacing = new Independentsoft.Office.Word.Spacing() { LineRule = LineSpacingRule.Auto, Line = 220 };
                topTextCell.Add(titlePara);
                topTextCell.VerticalAlignment = VerticalAlignmentType.Center;
                topTable.AddCell(topTextCell, 1, 1);
                int[] cols = new int[] { 1, 577 };
                blockCell.Add(topTable.Build(col: cols));
                blockCell.Add(new Paragraph());
                blockCell.Add(new Paragraph());
            }

            // The main layout puts the donut chart at position (1,0) and the label text at (1,1).
            // Column widths are 754, 1100 and 754.
            var table = new LayoutTableHelper(3, 3);
            var leftTextCell = new Cell();
            table.AddCell(leftTextCell, 1, 0);
            var rightTextCell = new Cell() { Width = new Width(TableWidthUnit.Dxa, 1188) };
            rightTextCell.VerticalAlignment = VerticalAlignmentType.Center;
            table.AddCell(rightTextCell, 1, 1);

            Paragraph overallLabel = InfographicUtil.GetPara(catPercBlock.Label, 36, font, blockFormat.ForeColor, alignment: HorizontalAlignmentType.Center, bold: true);
            rightTextCell.Add(overallLabel);

            Paragraph overallSubLabel = InfographicUtil.GetPara(catPercBlock.SubLabel, 18, font, blockFormat.ForeColor, alignment: HorizontalAlignmentType.Center);
            rightTextCell.Add(overallSubLabel);

            // Maps each segment's starting angle in radians to its colour. SortedDictionary keeps
            // the segments ordered by angle for the ring drawing.
            SortedDictionary<double, Color> progressions = new SortedDictionary<double, Color>();
            double total = 0;
            // Colours with no matching percentage are skipped and get no segment. Each percentage
            // is treated as a fraction of a full turn: for A 0.25 then B 0.5, A starts at 0 and B
            // at pi/2, and total ends at 3*pi/2.
            foreach (var kv in catPercBlock.Colors)
            {
                string key = kv.Key;
                if (!catPercBlock.Percentages.ContainsKey(key))
                {
                    continue;
                }
                // Because the key is the running total, a category with percentage 0 shares its
                // start angle with the next one, and that next entry overwrites its colour.
                progressions[total] = kv.Value;
                double perc = catPercBlock.Percentages[key] * Math.PI * 2;
                total += perc;
            }

            // The ring image is 175 pixels with 75 as the second size argument. The progressions
            // and pi/2 are passed as the remaining arguments, and the result is shown as a 175x175
            // floating image.
            Image donutChart = InfographicUtil.GetSegmentedRingImage(175, 75, progressions, Math.PI / 2);
            Paragraph donutChartPara = InfographicUtil.GetFloatingImagePara(175, 175, donutChart, true);
            
            leftTextCell.Add(donutChartPara);
            int[] arr = new int[] { 754, 1100, 754 };
            blockCell.Add(table.Build(col: arr));
            return blockCell;
        }

        // Block renderers mapping
        private Func<IInfographicBlock, InfographicStyle, Cell> GetBlockRenderer(string blockType)
        {
            // Block types are matched exactly against the keys of _blockRenderers. Anything
            // unregistered gets ErrorRenderer, so the document shows a visible message instead of
            // the build throwing.
            if (_blockRenderers.ContainsKey(blockType))
            {
                return _blockRenderers[blockType];
            }
            return ErrorRenderer;
        }

        public Cell ErrorRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // The message names the unsupported type from GetBlockType, in bold red and centred,
            // inside a plain cell with no style formatting.
            Paragraph para = OfficeWordAPIUtil.CreateParagraph("RENDERER DOES NOT SUPPORT BLOCK TYPE '" + block.GetBlockType() + "'", HorizontalAlignmentType.Center, true, color: "red");
            Cell cell = new Cell();
            cell.Add(para);
            return cell;
        }
    }
}
