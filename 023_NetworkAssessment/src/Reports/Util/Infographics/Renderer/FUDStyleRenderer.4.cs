/*
 * Lays out and draws parts of an infographic for a Word document. Each block is handed to a
 * renderer chosen by the block's type string, and the resulting cells are placed into a small grid
 * table according to each block's horizontal and vertical size. It also draws bitmaps for a risk
 * meter with an optional dotted trail and for a legend connector, and it holds presets for two
 * settings objects. The grid builders set the CenterTextBlocks and ImageBlockWidth fields before
 * each RenderBlock call; these fields persist from one block to the next, so a branch that does
 * not set them renders with whatever the previous block left.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.style;
using System;
using System.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    public partial class FUDStyleRenderer : InfographicMultiRenderer
    {
        public enum RendererLayout
        {
            TextHighTwoColumn,
            TextLeftTwoColumn,
            LimitedContentBottomRow,
            LeftSidebar,
            RightSidebar,
            NineGridPlusTwoSidebar,
            BottomRowContentWithLegend,
            LeftSidebarAltTwoBlock,
        }

        /// <summary>
        /// The values are fixed explicitly at 0 to 3, so any stored or cast integer keeps its
        /// meaning even if the members are reordered.
        /// </summary>
        public enum HeaderBackground
        {
            MapBlocks=0,
            GlobeGray=1,
            GlobePink=2,
            GlobeMint=3,
        }

        /// <summary>
        /// Holds the standard info options written by the SetRenderSettings presets below; each
        /// preset assigns all six fields, so switching presets leaves nothing behind from the
        /// previous one.
        /// </summary>
        private class StandardInfoBlockRenderSettings
        {
            public int MarginOverride;
            public int LabelSize;
            public int ValueSize;
            public bool ReverseTextColors;
            public bool ReverseTextOrder;
            public bool Center;
        }

        /// <summary>
        /// Holds the data list options written by the same presets; each preset assigns all sixteen
        /// fields, so one call fully replaces the previous configuration.
        /// </summary>
        private class DataListBlockRenderSettings
        {
            public int LabelSize;
            public int VeritcalMarginOverride;
            public int HorizontalMarginOverride;
            public int HeaderMarginOverride;
            public bool UseHeaderShading;
            public bool HeadingAltColor;
            public bool BoldHeadings;
            public bool BoldText;
            public int FontSize;
            public bool UseHeaderDivider;
            public bool UseRowDividers;
            public bool UseColumnDividers;
            public int ForcedRowSize;
            public bool MoreCellFillsRow;
            public bool UseExtraFormattingTable;
            public int MaxCharCountPerEntry;
        }

        /// <summary>
        /// Looks up the renderer delegate for the block's type string and invokes it with the block
        /// and style; the grid builders below place the Word cell it returns.
        /// </summary>
        public override Cell RenderBlock(IInfographicBlock block, InfographicStyle style)
        {
            return GetBlockRenderer(block.GetBlockType()).Invoke(block, style);
        }

        /// <summary>
        /// Null or empty overrides fall back to Calibri fonts. fontOverride changes the title and
        /// reference section, headerFontOverride changes only the header, and body text is always
        /// Calibri. Text is white on a dark gray (88, 89, 91) background, with black secondary and
        /// tertiary backgrounds.
        /// </summary>
        public static InfographicStyle GetDefaultStyle(string fontOverride = "", string headerFontOverride = "")
        {
            InfographicStyle infoStyle = new InfographicStyle();
            infoStyle.SetHeaderStyle(System.Drawing.Color.White, System.Drawing.Color.Black, String.IsNullOrEmpty(headerFontOverride) ? "Calibri Light" : headerFontOverride);
            infoStyle.SetTitleStyle(System.Drawing.Color.White, String.IsNullOrEmpty(fontOverride) ? "Calibri" : fontOverride);
            infoStyle.SetTextStyle(System.Drawing.Color.White, "Calibri");
            infoStyle.SetReferenceSectionStyleSingleFont(System.Drawing.Color.Black, System.Drawing.Color.White, String.IsNullOrEmpty(fontOverride) ? "Calibri" : fontOverride);
            infoStyle.BackgroundColor = System.Drawing.Color.FromArgb(88, 89, 91); //88,89,91
            infoStyle.SecondaryBackgroundColor = System.Drawing.Color.Black;
            infoStyle.TertiaryBackgroundColor = System.Drawing.Color.Black;
            return infoStyle;
        }

        /// <summary>
        /// Draws a 360-pixel-wide bitmap that is 665 tall with addTrail or square without it. It
        /// contains a translucent white disc in the top square with the scaled risk meter over it;
        /// with addTrail it also has a white tip circle at the disc's bottom edge and a dotted line
        /// running down to the bitmap bottom.
        /// </summary>
        private Image GetRiskMeterCircles(InfographicContent infographic, out int width, out int height, bool addTrail)
        {
            width = 360;
            height = 665;
            if (!addTrail)
                height = width;

            Bitmap output = new Bitmap(width, height);

            Bitmap riskMeter = InfographicUtil.GetRiskMeterImage(infographic.RiskScore, 2);
            int size = 290;
            // The meter is drawn at a width of 290, so the factor is its native width divided by
            // 290; the same factor is passed for both axes.
            float scale = (float)riskMeter.Width / (float)size;
            //bg circle
            Color bc = System.Drawing.Color.FromArgb(202, 255, 255, 255);
            // The disc has radius width/2 and is centred in the top width-by-width square; alpha
            // 202 makes it partly transparent.
            InfographicUtil.ScribeCircle(output, new Point(width / 2, width / 2), width / 2, bc);
            //trail
            int trailTipHeight = 25;
            if (addTrail)
            {
                // The tip is a 25-pixel-radius white circle centred on the disc's bottom edge at y
                // = width.
                InfographicUtil.ScribeCircle(output, new Point(width / 2, width), trailTipHeight, System.Drawing.Color.White);

                //draw dotted line
                int DotWidth = 4;
                int DotHeight = 6;
                int DotSpacer = 4;
                int DotModLength = DotHeight + DotSpacer;
                // Dots start 4 pixels below the tip circle (360 + 25 + 4 = 389) and repeat every
                // 10 pixels: 6 drawn rows, then 4 blank. Each dot spans x from 178 to 182
                // inclusive, which is 5 pixels.
                for (int dh = trailTipHeight + DotSpacer + width; dh < height; dh += DotModLength)
                {
                    for (int dw = (width - DotWidth) / 2; dw <= (width + DotWidth) / 2; dw += 1)
                    {
                        // The extra bound stops the last dot at the bitmap's bottom edge, so
                        // SetPixel never receives a row past height - 1.
                        for (int i = 0; i < DotHeight && (dh + i) < height; ++i)
                        {
                            output.SetPixel(dw, dh + i, System.Drawing.Color.White);
                        }
                    }
                }
            }
            // Placed 40 pixels from the top and centred horizontally for the 290-pixel width,
            // giving an x of (360 - 290) / 2 = 35.
            InfographicUtil.OverlayCompositeImage(output, riskMeter, (width - size) / 2, 40, scale, scale);

            // The out values are halved only after drawing, so the bitmap keeps its full size
            // while callers get half its dimensions: 180 by 332 with the trail, 180 by 180
            // without.
            height /= 2;
            width /= 2;

            return output;
        }

        /// <summary>
        /// Places blocks in a grid two positions across and three down, passing AddCell an across
        /// position, a down position and the two spans in that order. Blocks whose horizontal size
        /// is not Small span both across positions, and tall blocks span down. One or two blocks
        /// get fixed positions; three or more are placed first-fit, and a block with no room is not
        /// rendered. blockTableRowHeights goes straight to Build.
        /// </summary>
        private Table GetBlocksTable(InfographicContent infographic, InfographicStyle infographicStyle, int[] blockTableRowHeights)
        {
            LayoutTableHelper tableHelper = new LayoutTableHelper(3, 2);

            if (infographic.Blocks.Count == 1)
            {
                IInfographicBlock block = infographic.Blocks[0];
                if (block.HorizontalSize() != BlockSize.Small)
                {
                    // Wide blocks render with CenterTextBlocks on and ImageBlockWidth at 324,
                    // narrow ones with 162. These are fields, so they are set before the
                    // RenderBlock call that uses them.
                    CenterTextBlocks = true;
                    ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block, infographicStyle);
                    if (block.VerticalSize() != BlockSize.Small)
                    {
                        // A tall wide block on its own spans all three rows.
                        tableHelper.AddCell(cell, 0, 0, 2, 3);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 1);
                    }
                }
                else
                {
                    // A narrow single block goes at across position 1 without touching
                    // CenterTextBlocks or ImageBlockWidth, so it renders with whatever values they
                    // already hold.
                    Cell cell = RenderBlock(block, infographicStyle);
                    if (block.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 1, 0, 1, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 1, 0, 1, 1);
                    }
                }
            }
            else if (infographic.Blocks.Count == 2)
            {
                IInfographicBlock block1 = infographic.Blocks[0];
                IInfographicBlock block2 = infographic.Blocks[1];
                // block2Row is the first row below block1: 1 after a one-row block and 2 after a
                // tall one.
                int block2Row = 1;

                if (block1.HorizontalSize() != BlockSize.Small)
                {
                    CenterTextBlocks = true;
                    ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block1, infographicStyle);
                    if (block1.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 2);
                        block2Row = 2;
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 1);
                        block2Row = 1;
                    }
                }
                else
                {
                    Cell cell = RenderBlock(block1, infographicStyle);
                    if (block1.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 0, 0, 1, 2);
                        block2Row = 2;
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 1, 1);
                        block2Row = 1;
                    }

                    // When both blocks are narrow, block2 moves up to row 0 and sits beside block1
                    // at across position 1.
                    if (block2.HorizontalSize() == BlockSize.Small)
                    {
                        block2Row = 0;
                    }

                }

                if (block2.HorizontalSize() != BlockSize.Small)
                {
                    CenterTextBlocks = true;
                    ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block2, infographicStyle);
                    // block2 may span two rows only if it starts above row 2. For example, after a
                    // tall wide block1 it gets a single row at row 2, the last one.
                    if (block2.VerticalSize() != BlockSize.Small && block2Row < 2)
                    {
                        tableHelper.AddCell(cell, 0, block2Row, 2, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, block2Row, 2, 1);
                    }
                }
                else
                {
                    // A narrow block2 sits at across position 1, starting at block2Row, and spans
                    // two rows when tall.
                    CenterTextBlocks = false;
                    ImageBlockWidth = 162;
                    Cell cell = RenderBlock(block2, infographicStyle);
                    if (block2.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 1, block2Row, 1, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 1, block2Row, 1, 1);
                    }
                }

            }
            else if (infographic.Blocks.Count > 0)
            {
                //this layout is a massive fucking mess, but idk how to work it better
                //detect # of big columns and small collumns in each row
                int largeBlockCount = 0;
                int smallBlockCount = 0;
                foreach (IInfographicBlock block in infographic.Blocks)
                {
                    if (block.VerticalSize() == BlockSize.Large) largeBlockCount++;
                    if (block.HorizontalSize() == BlockSize.Large) smallBlockCount++;
                }

                // This occupancy grid is indexed [across, down], 2 by 3; a cell is marked once any
                // block covers it.
                bool[,] FillGrid = new bool[2, 3];

                // Blocks are placed in list order, each at the first free position found by
                // scanning down across position 0 and then down across position 1.
                foreach (IInfographicBlock block in infographic.Blocks)
                {
                    bool isBigCol = block.HorizontalSize() == BlockSize.Large;
                    bool isBigRow = block.VerticalSize() == BlockSize.Large;

                    // The shared render state is set per block before rendering: wide blocks are
                    // centred at 324, narrow ones uncentred at 162.
                    CenterTextBlocks = isBigCol;
                    ImageBlockWidth = isBigCol ? 324 : 162;

                    int i = 0;
                    int j = 0;
                    bool CanFill = false;
                    // The break inside the inner loop only leaves that loop; the CanFill check
                    // after it stops the outer loop, so i and j keep the position that was found.
                    for (i = 0; i < 2; ++i)
                    {
                        for (j = 0; j < 3; ++j)
                            if (!FillGrid[i, j])
                            {
                                // Fit rules: a wide block needs across position 0 with position 1
                                // free in the same row. A tall block needs j < 2 with the cell
                                // below free, and a wide tall block needs all four cells free. A
                                // narrow short block fits any free cell.
                                if (isBigCol)
                                    if (i == 0 && !FillGrid[i + 1, j])
                                        if (isBigRow)
                                            if (j < 2 && !FillGrid[i, j + 1] && !FillGrid[i + 1, j + 1])
                                            {
                                                CanFill = true;
                                                break;
                                            }
                                            else { }
                                        else
                                        {
                                            CanFill = true;
                                            break;
                                        }
                                    else { }
                                else
                                    if (isBigRow)
                                    if (j < 2 && !FillGrid[i, j + 1])
                                    {
                                        CanFill = true;
                                        break;
                                    }
                                    else { }
                                else
                                {
                                    CanFill = true;
                                    break;
                                }
                            }
                            else { }
                        if (CanFill) break;
                    }
                    // When nothing fits, CanFill stays false and the block is skipped without
                    // rendering. Example: one wide short block and then three narrow ones. The
                    // wide block takes row 0 across both positions, the next two take rows 1 and 2
                    // at across 0, and the last takes row 1 at across 1.
                    if (CanFill)
                    {
                        Cell cell = RenderBlock(block, infographicStyle);
                        if (isBigCol)
                        {
                            // Wide cells take the full table width, narrow ones half of it.
                            cell.Width = new Width { Type = TableWidthUnit.Percent, Value = 100 };
                        }
                        else
                        {
                            cell.Width = new Width { Type = TableWidthUnit.Percent, Value = 50 };
                        }
                        tableHelper.AddCell(cell, i, j, isBigCol ? 2 : 1, isBigRow ? 2 : 1);
                        // Every covered cell is marked so later blocks skip it.
                        FillGrid[i, j] = true;
                        if (isBigCol) FillGrid[i + 1, j] = true;
                        if (isBigRow) FillGrid[i, j + 1] = true;
                        if (isBigCol && isBigRow) FillGrid[i + 1, j + 1] = true;
                    }

                }
            }

            Table table = tableHelper.Build(0, false, blockTableRowHeights);
            return table;
        }

        /// <summary>
        /// Mirrors GetBlocksTable with the axes swapped: the occupancy grid is three across and two
        /// down, wide blocks span two across positions and tall blocks span both rows. Narrow cells
        /// get 33% and wide cells 67%, or 45% and 55% when there are exactly two blocks.
        /// </summary>
        private Table GetBlocksTableHorizontal(InfographicContent infographic, InfographicStyle infographicStyle, int[] blockTableRowHeights)
        {
            LayoutTableHelper tableHelper = new LayoutTableHelper(2, ColumnCountFirstRow);

            Width firstWidth = new Width { Type = TableWidthUnit.Percent, Value = 33 };
            Width secondWidth = new Width { Type = TableWidthUnit.Percent, Value = 67 };

            // The two-block case gets a closer 45/55 split.
            if (infographic.Blocks.Count == 2)
            {
                firstWidth.Value = 45;
                secondWidth.Value = 55;
            }

            if (infographic.Blocks.Count == 1)
            {
                IInfographicBlock block = infographic.Blocks[0];
                if (block.HorizontalSize() != BlockSize.Small)
                {
                    CenterTextBlocks = true;
                    ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block, infographicStyle);
                    cell.Width = secondWidth;
                    // A tall wide single block spans three across and two down; a short one spans
                    // two across and one down.
                    if (block.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 0, 0, 3, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 1);
                    }
                }
                else
                {
                    // A narrow single block goes at across position 1 and keeps the current
                    // CenterTextBlocks and ImageBlockWidth.
                    Cell cell = RenderBlock(block, infographicStyle);
                    cell.Width = firstWidth;
                    if (block.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 1, 0, 1, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 1, 0, 1, 1);
                    }
                }
            }
            else if (infographic.Blocks.Count == 2)
            {
                IInfographicBlock block1 = infographic.Blocks[0];
                IInfographicBlock block2 = infographic.Blocks[1];
                // block2Column becomes 2 only when block1 is narrow. In that case block2 takes the
                // narrow branch below even if it is wide.
                int block2Column = 1;

                if (block1.HorizontalSize() != BlockSize.Small)
                {
                    CenterTextBlocks = true;
                    // Only a SimpleGraphicBlock has ImageBlockWidth raised to 324 here; other wide
                    // block types keep the current value.
                    if (block1.GetBlockType() == "SimpleGraphicBlock")
                        ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block1, infographicStyle);
                    cell.Width = secondWidth;
                    if (block1.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 2, 1);
                    }
                }
                else
                {
                    Cell cell = RenderBlock(block1, infographicStyle);
                    cell.Width = firstWidth;
                    block2Column = 2;
                    if (block1.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 0, 0, 1, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 0, 0, 1, 1);
                    }
                }

                if (block2.HorizontalSize() != BlockSize.Small && block2Column < 2)
                {
                    CenterTextBlocks = true;
                    ImageBlockWidth = 324;
                    Cell cell = RenderBlock(block2, infographicStyle);
                    cell.Width = secondWidth;
                    if (block2.VerticalSize() != BlockSize.Small)
                    {

                        tableHelper.AddCell(cell, block2Column, 0, 2, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, block2Column, 0, 2, 1);
                    }
                }
                else
                {
                    CenterTextBlocks = false;
                    ImageBlockWidth = 162;
                    Cell cell = RenderBlock(block2, infographicStyle);
                    cell.Width = firstWidth;
                    if (block2.VerticalSize() != BlockSize.Small)
                    {
                        tableHelper.AddCell(cell, 1, block2Column, 1, 2);
                    }
                    else
                    {
                        tableHelper.AddCell(cell, 1, block2Column, 1, 1);
                    }
                }

            }
            else if (infographic.Blocks.Count > 0)
            {
                //this layout is a massive fucking mess, but idk how to work it better
                //detect # of big columns and small collumns in each row
                int largeBlockCount = 0;
                int smallBlockCount = 0;
                foreach (IInfographicBlock block in infographic.Blocks)
                {
                    if (block.VerticalSize() == BlockSize.Large) largeBlockCount++;
                    if (block.HorizontalSize() == BlockSize.Large) smallBlockCount++;
                }

                // This occupancy grid is indexed [across, down], 3 by 2. A wide block needs i < 2
                // with i + 1 free, and a tall block needs j == 0 with the row below free.
                bool[,] FillGrid = new bool[3, 2];

                // Uses the same first-fit placement as GetBlocksTable, scanning down each across
                // position in turn. For example, three narrow short blocks land at (0,0), (0,1)
                // and (1,0), and blocks that fit nowhere are not rendered.
                foreach (IInfographicBlock block in infographic.Blocks)
                {
                    bool isBigCol = block.HorizontalSize() == BlockSize.Large;
                    bool isBigRow = block.VerticalSize() == BlockSize.Large;

                    CenterTextBlocks = isBigCol;
                    ImageBlockWidth = isBigCol ? 324 : 162;

                    int i = 0;
                    int j = 0;
                    bool CanFill = false;
                    for (i = 0; i < 3; ++i)
                    {
                        for (j = 0; j < 2; ++j)
                            if (!FillGrid[i, j])
                            {
                                if (isBigCol)
                                    if (i < 2 && !FillGrid[i + 1, j])
                                        if (isBigRow)
                                            if (j == 0 && !FillGrid[i, j + 1] && !FillGrid[i + 1, j + 1])
                                            {
                                                CanFill = true;
                                                break;
                                            }
                                            else { }
                                        else
                                        {
                                            CanFill = true;
                                            break;
                                        }
                                    else { }
                                else
                                    if (isBigRow)
                                    if (j == 0 && !FillGrid[i, j + 1])
                                    {
                                        CanFill = true;
                                        break;
                                    }
                                    else { }
                                else
                                {
                                    CanFill = true;
                                    break;
                                }
                            }
                            else { }
                        if (CanFill) break;
                    }
                    if (CanFill)
                    {
                        Cell cell = RenderBlock(block, infographicStyle);
                        // This branch only runs for three or more blocks, so the widths here are
                        // always 67% for wide cells and 33% for narrow ones.
                        if (isBigCol)
                        {
                            cell.Width = secondWidth;
                        }
                        else
                        {
                            cell.Width = firstWidth;
                        }
                        tableHelper.AddCell(cell, i, j, isBigCol ? 2 : 1, isBigRow ? 2 : 1);
                        FillGrid[i, j] = true;
                        if (isBigCol) FillGrid[i + 1, j] = true;
                        if (isBigRow) FillGrid[i, j + 1] = true;
                        if (isBigCol && isBigRow) FillGrid[i + 1, j + 1] = true;
                    }

                }
            }

            Table table = tableHelper.Build(0, false, blockTableRowHeights);
            return table;
        }

        /// <summary>
        /// Draws a connector for itemCount legend entries spaced evenly across the width: a 2-pixel
        /// bar at mid-height running from the first entry's centre to the last, and a 2-pixel tick
        /// from mid-height down under each entry. For example, width 300 with 3 items gives spacing
        /// 100 and offset 50, a bar 200 long starting at x 50, and ticks at 50, 150 and 250.
        /// itemCount must be positive, because zero throws DivideByZeroException.
        /// </summary>
        private Image GetLegendConnectorImage(int width, int height, int itemCount, Color color)
        {
            Bitmap output = new Bitmap(width, height);
            int spacing = width / itemCount;
            int offset = spacing / 2;
            InfographicUtil.ScribeRect(output, color, (width - spacing), 2, offset, height / 2);
            for (int i = 0; i < itemCount; ++i)
            {
                int linePos = offset + i * spacing;
                InfographicUtil.ScribeRect(output, color, 2, height / 2, linePos, height / 2);
            }
            return output;
        }

        /// <summary>
        /// Gives all four sides of the cell a double-line border in the given colour, converted to
        /// the Word colour type.
        /// </summary>
        private void SetCellBorders(Cell cell, Color color)
        {
            Independentsoft.Office.Word.Color bc = new Independentsoft.Office.Word.Color(color);
            cell.TopBorder = new TopBorder { Color = bc, Style = StandardBorderStyle.Double };
            cell.BottomBorder = new BottomBorder { Color = bc, Style = StandardBorderStyle.Double };
            cell.LeftBorder = new LeftBorder { Color = bc, Style = StandardBorderStyle.Double };
            cell.RightBorder = new RightBorder { Color = bc, Style = StandardBorderStyle.Double };
        }

        /// <summary>
        /// Baseline preset: standard info is left-aligned, with labels at 28, values at 24 and a
        /// 240 margin. Data lists have bold text, no dividers or shading, a forced row size of 550
        /// and MoreCellFillsRow on.
        /// </summary>
        private void SetRenderSettingsDefault()
        {
            RenderSettingsStandardInfo.MarginOverride = 240;
            RenderSettingsStandardInfo.LabelSize = 28;
            RenderSettingsStandardInfo.ValueSize = 24;
            RenderSettingsStandardInfo.ReverseTextColors = false;
            RenderSettingsStandardInfo.ReverseTextOrder = false;
            RenderSettingsStandardInfo.Center = false;

            RenderSettingsDataList.LabelSize = 32;
            RenderSettingsDataList.VeritcalMarginOverride = -1;
            RenderSettingsDataList.HorizontalMarginOverride = -1;
            RenderSettingsDataList.HeaderMarginOverride = -1;
            RenderSettingsDataList.UseHeaderShading = false;
            RenderSettingsDataList.HeadingAltColor = false;
            RenderSettingsDataList.BoldHeadings = false;
            RenderSettingsDataList.BoldText = true;
            RenderSettingsDataList.FontSize = 24;
            RenderSettingsDataList.UseHeaderDivider = false;
            RenderSettingsDataList.UseRowDividers = false;
            RenderSettingsDataList.UseColumnDividers = false;
            RenderSettingsDataList.ForcedRowSize = 550;
            RenderSettingsDataList.MoreCellFillsRow = true;
            RenderSettingsDataList.UseExtraFormattingTable = false;
            RenderSettingsDataList.MaxCharCountPerEntry = -1;
        }
        /// <summary>
        /// Variant1 centres standard info and reverses its text colours and order, with values at
        /// 40 and labels at 24. Data lists get bold alternate-colour headings, a header divider,
        /// row dividers, a 60 vertical margin and the extra formatting table, with no forced row
        /// size.
        /// </summary>
        private void SetRenderSettingsVariant1()
        {
            RenderSettingsStandardInfo.MarginOverride = -1;
            RenderSettingsStandardInfo.LabelSize = 24;
            RenderSettingsStandardInfo.ValueSize = 40;
            RenderSettingsStandardInfo.ReverseTextColors = true;
            RenderSettingsStandardInfo.ReverseTextOrder = true;
            RenderSettingsStandardInfo.Center = true;

            RenderSettingsDataList.LabelSize = 28;
            RenderSettingsDataList.VeritcalMarginOverride = 60;
            RenderSettingsDataList.HorizontalMarginOverride = -1;
            RenderSettingsDataList.HeaderMarginOverride = -1;
            RenderSettingsDataList.UseHeaderShading = false;
            RenderSettingsDataList.HeadingAltColor = true;
            RenderSettingsDataList.BoldHeadings = true;
            RenderSettingsDataList.BoldText = true;
            RenderSettingsDataList.FontSize = 24;
            RenderSettingsDataList.UseHeaderDivider = true;
            RenderSettingsDataList.UseRowDividers = true;
            RenderSettingsDataList.UseColumnDividers = false;
            RenderSettingsDataList.ForcedRowSize = -1;
            RenderSettingsDataList.MoreCellFillsRow = true;
            RenderSettingsDataList.UseExtraFormattingTable = true;
            RenderSettingsDataList.MaxCharCountPerEntry = -1;
        }

        /// <summary>
        /// Variant2 keeps the baseline standard info values. Data lists get shaded, bold,
        /// alternate-colour headings, 60 margins with 120 for the header, row and column dividers,
        /// non-bold size-20 text, a forced row size of 900, MoreCellFillsRow off, and
        /// MaxCharCountPerEntry set to 110.
        /// </summary>
        private void SetRenderSettingsVariant2()
        {
            RenderSettingsStandardInfo.MarginOverride = 240;
            RenderSettingsStandardInfo.LabelSize = 28;
            RenderSettingsStandardInfo.ValueSize = 24;
            RenderSettingsStandardInfo.ReverseTextColors = false;
            RenderSettingsStandardInfo.ReverseTextOrder = false;
            RenderSettingsStandardInfo.Center = false;

            RenderSettingsDataList.LabelSize = 28;
            RenderSettingsDataList.VeritcalMarginOverride = 60;
            RenderSettingsDataList.HorizontalMarginOverride = 60;
            RenderSettingsDataList.HeaderMarginOverride = 120;
            RenderSettingsDataList.UseHeaderShading = true;
            RenderSettingsDataList.HeadingAltColor = true;
            RenderSettingsDataList.BoldHeadings = true;
            RenderSettingsDataList.BoldText = false;
            RenderSettingsDataList.FontSize = 20;
            RenderSettingsDataList.UseHeaderDivider = false;
            RenderSettingsDataList.UseRowDividers = true;
            RenderSettingsDataList.UseColumnDividers = true;
            RenderSettingsDataList.ForcedRowSize = 900;
            RenderSettingsDataList.MoreCellFillsRow = false;
            RenderSettingsDataList.UseExtraFormattingTable = false;
            RenderSettingsDataList.MaxCharCountPerEntry = 110;
        }
    }
}
