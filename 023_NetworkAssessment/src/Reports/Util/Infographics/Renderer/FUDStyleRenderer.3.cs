/*
 * Builds a Word document in which each InfographicContent becomes a fixed-layout page, followed by
 * a page break. For each infographic it paints a background bitmap at twice the canvas size and
 * places it as a page-sized floating image: a header shape or globe artwork, an optional face
 * overlay, a sidebar panel and a world watermark. It then lays the title, reference section, risk
 * meter, provider logo and rendered blocks into nested LayoutTableHelper grids whose shape is
 * picked by the inherited Layout property. The page height sets a power flag that swaps in other
 * pixel sizes and grid arrays. RenderBlock, GetBlocksTable, GetRiskMeterCircles and
 * GetLegendConnectorImage turn blocks into cells and images, and the SetRenderSettings calls
 * change how later RenderBlock calls draw. Trailing breaks are stripped once at the end, and
 * hyperlink targets are cleared when LinkActionContent is false.
 */
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetworkAssessment.style;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using StandardBorderStyle = Independentsoft.Office.Word.StandardBorderStyle;
using Border = Independentsoft.Office.Word.Border;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using WordColor = Independentsoft.Office.Word.Color;
using TableWidth = Independentsoft.Office.Word.Tables.Width;
using ExtendedBoolean = Independentsoft.Office.ExtendedBoolean;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    /// <summary>
    /// Renderer for the FUD Infographic. This infographic is intended to promote cybersecurity offerings.
    /// The layout of this infographic is fixed, but there are certain options that are set by the infographic content. Most notably, the risk value controls the risk meter that is included in the layout.
    /// </summary>
    public partial class FUDStyleRenderer : InfographicMultiRenderer
    {
        /// <inheritdoc />
        public override WordDocument Render(IEnumerable<InfographicContent> infographics,
            InfographicStyle infographicStyle, IReportStyle reportStyle)
        {
            // These two inherited settings are assigned once per Render call, not per infographic.
            // The RightSidebar path later sets CenterTextBlocks to true, and nothing in the loop
            // sets it back, so any infographic rendered after one of those in the same call starts
            // with it still true.
            CenterTextBlocks = false;
            ImageBlockWidth = 162;
            // Render settings are reset to the default only here, before the loop.
            // SetRenderSettingsVariant1 and SetRenderSettingsVariant2 are called inside the loop
            // and are never followed by another reset, so block rendering for a later infographic
            // starts from whichever variant an earlier one selected last.
            SetRenderSettingsDefault();
            // One WordDocument collects every infographic. Each iteration appends its own
            // background paragraph, grids and a page break to the same Body, so the document's
            // page order follows the order of the infographics sequence.
            var document = new WordDocument();

            // All four margins are zero, so the page-sized floating background added for each
            // infographic begins at the page corner. The grids below get their placement only from
            // the widths and arrays passed to Build and from their spacer cells.
            var margins = new PageMargins {Top = 0, Left = 0, Right = 0, Bottom = 0};

            // A single section carries the zero margins and the report style's portrait page size
            // for the whole document. Its height is read just below to choose between the two
            // pixel canvases, so a report style with a different page height changes geometry
            // throughout the method.
            var section = new Section()
            {
                PageMargins = margins,
                PageSize = reportStyle.GetPortraitPageSize()
            };

            document.Body.Section = section;

            // Paragraph and list styles are created once for the whole document before any content
            // exists, so every infographic page shares the same style definitions.
            document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            OfficeWordAPIUtil.CreateListStyle(document);

            // power is true for any portrait page height other than 15840. It replaces the 816 ×
            // 1056 pixel canvas with 791 × 1124, and many branches below hold a second set of
            // Build arrays, widths and end points chosen by it. A size change for one case usually
            // needs the matching change in the other.
            bool power = section.PageSize.Height != 15840;

            // Each infographic gets the full pipeline below: background bitmap, header grid,
            // layout-specific lower grids, optional addendum and a page break. Nothing built for
            // one infographic is reused by the next, except the render settings carried over on
            // the base class.
            foreach (var infographic in infographics)
            {
                // Pixel geometry of the page canvas. With the default sizes pxSideGraphicWidth =
                // 336 * 4 / 5 = 268, because integer division drops the .8, pxSideGraphicWidthHalf
                // = 168 and pxTrueSideGraphicWidth = 816 * 3 / 4 = 612. These are computed before
                // the power override just below, so they keep these values even when pxWidth
                // becomes 791.
                var pxWidth = 816;
                var pxHeight = 1056;
                var pxGraphicHeight = 336;
                var pxSideGraphicWidth = pxGraphicHeight * 4 / 5;
                var pxSideGraphicWidthHalf = pxGraphicHeight / 2;
                var pxTrueSideGraphicWidth = pxWidth * 3 / 4;

                // Only the canvas width and height change on power pages. pxGraphicHeight stays
                // 336, so the header band, the face overlay offset and the nine-grid sidebar
                // geometry use the same vertical numbers on both page heights.
                if (power)
                {
                    pxHeight = 1124;
                    pxWidth = 791;
                }

                // bgImage is drawn at twice the canvas size in each dimension: 1632 × 2112 by
                // default, or 1582 × 2248 on power pages. It is assigned only when
                // HeaderBackgroundGraphic is MapBlocks or one of the three globe values; the face,
                // sidebar and watermark steps below all draw onto it.
                Bitmap bgImage = null;
                // Layouts with a full-height sidebar or a bottom legend panel get a plain
                // rectangle background. Every other layout gets a rectangle with a rounded
                // lower-right corner.
                var sidebar = Layout == RendererLayout.LeftSidebar
                              || Layout == RendererLayout.RightSidebar
                              || Layout == RendererLayout.NineGridPlusTwoSidebar
                              || Layout == RendererLayout.BottomRowContentWithLegend
                              || Layout == RendererLayout.LeftSidebarAltTwoBlock;

                if (HeaderBackgroundGraphic == HeaderBackground.MapBlocks)
                {
                    // For MapBlocks the header is a pointed solid shape in BackgroundColor, with
                    // every size doubled to match the canvas. At default sizes these are 1632 ×
                    // 672 with the inner measurements 1224, 536 and 336. The shape is handed to
                    // the background builder below rather than drawn on its own.
                    var headerBkgShape = InfographicUtil.GetPointedSolidShape(pxWidth * 2, pxGraphicHeight * 2,
                        pxTrueSideGraphicWidth * 2,
                        pxSideGraphicWidth * 2,
                        pxSideGraphicWidthHalf * 2, infographicStyle.BackgroundColor);

                    if (sidebar)
                    {
                        // Sidebar layouts take the shape on a plain SecondaryBackgroundColor
                        // rectangle covering the whole doubled canvas, so the sidebar panel drawn
                        // later sits on a square-cornered page.
                        bgImage = InfographicUtil.GetRectangleImage(pxWidth * 2,
                            pxHeight * 2,
                            infographicStyle.SecondaryBackgroundColor, headerBkgShape);
                    }
                    else
                    {
                        // The corner size is pxWidth / 5 * 2, evaluated left to right with integer
                        // division. On the default canvas 816 / 5 = 163, times 2 = 326. On power
                        // pages 791 / 5 = 158, which gives 316.
                        bgImage = InfographicUtil.GetRoundedRectLowerRightImage(pxWidth * 2,
                            pxHeight * 2,
                            pxWidth / 5 * 2,
                            infographicStyle.SecondaryBackgroundColor, headerBkgShape);
                    }
                }
                else if (HeaderBackgroundGraphic == HeaderBackground.GlobeGray
                         || HeaderBackgroundGraphic == HeaderBackground.GlobePink
                         || HeaderBackgroundGraphic == HeaderBackground.GlobeMint)
                {
                    // Globe headers make the same rectangle choice as MapBlocks but pass no header
                    // shape. The header artwork comes from a bitmap resource composited on top
                    // afterwards.
                    if (sidebar)
                    {
                        bgImage = InfographicUtil.GetRectangleImage(pxWidth * 2,
                            pxHeight * 2,
                            infographicStyle.SecondaryBackgroundColor);
                    }
                    else
                    {
                        bgImage = InfographicUtil.GetRoundedRectLowerRightImage(pxWidth * 2,
                            pxHeight * 2,
                            pxWidth / 5 * 2,
                            infographicStyle.SecondaryBackgroundColor);
                    }

                    // The outer condition admits only the three globe values, and each has a
                    // matching branch, so gearImage is always assigned before it is measured
                    // below.
                    Bitmap gearImage = null;

                    if (HeaderBackgroundGraphic == HeaderBackground.GlobeGray)
                    {
                        gearImage = Resources.infographics_globe_header_gray;
                    }
                    else if (HeaderBackgroundGraphic == HeaderBackground.GlobePink)
                    {
                        gearImage = Resources.infographics_globe_header_pink;
                    }
                    else if (HeaderBackgroundGraphic == HeaderBackground.GlobeMint)
                    {
                        gearImage = Resources.infographics_globe_header_mint;
                    }

                    // The factor is the resource width divided by the doubled canvas width. A
                    // 3264-pixel-wide resource on the 1632-pixel canvas gives 2.0. The same factor
                    // is passed for both axes, and the artwork is composited at the top-left
                    // corner at full opacity.
                    var gearResize = (float)gearImage.Width / ((float)pxWidth * 2);
                    InfographicUtil.OverlayCompositeImage(bgImage, gearImage, 0, 0, gearResize, gearResize, 1f);
                }

                // The face artwork is composited onto whatever background was built above. It
                // starts at y = pxGraphicHeight * 2 (672), just under the doubled header band, and
                // uses the same width-based factor as the globe artwork.
                if (UseFaceBackground)
                {
                    var faceImage = Resources.infographic_hacker_bkg;
                    var faceResize = (float)faceImage.Width / ((float)pxWidth * 2f);
                    InfographicUtil.OverlayCompositeImage(bgImage, faceImage, 0, pxGraphicHeight * 2, faceResize,
                        faceResize, 1f);
                }

                // NineGridPlusTwoSidebar paints its right-hand panel in TertiaryBackgroundColor as
                // two shapes. The first is a tall cell whose top edge is a diagonal; the second is
                // a short cell whose two bottom corners are rounded.
                if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                {
                    var sidebarHeight = 1090;
                    var pxSidebarCorner = 70;

                    var filledColor = infographicStyle.TertiaryBackgroundColor;

                    // Top panel cell at default sizes: x = 816 * 3 / 4 * 2 = 1224, y = 336, width
                    // = 816 / 4 * 2 = 408, and height = 1090 − 70 = 1020. Its right edge is
                    // therefore the right edge of the 1632-pixel canvas. The y origin, the fixed
                    // 1090 and the 70 corner are not changed by power.
                    var sidebarTopCell = new Rectangle(pxWidth * 3 / 4 * 2, pxGraphicHeight,
                        pxWidth / 4 * 2, sidebarHeight - pxSidebarCorner);
                    // Slope of the top diagonal: 336 / 408 ≈ 0.82. The line therefore drops by
                    // pxGraphicHeight across the full cell width.
                    var sidebarHeaderEndGradient = (float)pxGraphicHeight / (float)(pxWidth / 4 * 2);
                    // The predicate accepts every y greater than pxGraphicHeight. Otherwise it
                    // accepts only points on or below the line y = 336 − 0.82·x. At x = 0 that
                    // needs y ≥ 336, and at x = 408 any y ≥ 0 passes, so the filled top edge
                    // climbs toward the right-hand side.
                    InfographicUtil.ScribeSimpleShape(bgImage, sidebarTopCell, (x, y) =>
                        {
                            if (y > pxGraphicHeight)
                            {
                                return true;
                            }

                            return y >= pxGraphicHeight - sidebarHeaderEndGradient * x;
                        },
                        filledColor);

                    // The bottom cell starts where the top one ends, at 336 + 1020 = 1356, and is
                    // pxSidebarCorner (70) tall, the same as the corner radius, so each rounded
                    // corner fills its full height.
                    var sidebarBottomCell = new Rectangle(pxWidth * 3 / 4 * 2,
                        pxGraphicHeight + sidebarHeight - pxSidebarCorner,
                        pxWidth / 4 * 2, pxSidebarCorner);
                    // radius2 = 70² = 4900. rightFullEdge = 408 − 70 = 338 marks the x where the
                    // right-hand corner arc begins.
                    var radius2 = pxSidebarCorner * pxSidebarCorner;
                    var rightFullEdge = pxWidth / 4 * 2 - pxSidebarCorner;
                    InfographicUtil.ScribeSimpleShape(bgImage, sidebarBottomCell, (x, y) =>
                        {
                            // Left corner: x² + y² < 2·70·x rearranges to (x − 70)² + y² < 70², a
                            // disc of radius 70 centred at (70, 0). The right branch is a disc of
                            // the same radius centred at (338, 0), and everything between them is
                            // filled. For example, x = 0 is never filled, while x = 70 is filled
                            // for every y below 70.
                            if (x < pxSidebarCorner)
                            {
                                return x * x + y * y < 2 * pxSidebarCorner * x;
                            }
                            else if (x > rightFullEdge)
                            {
                                return (x - rightFullEdge) * (x - rightFullEdge) + y * y < radius2;
                            }

                            return true;
                        },
                        filledColor);
                }

                // The world watermark is added only for MapBlocks headers with RemoveWatermark
                // off, at 25% opacity. Default placement is x = 816 / 7 * 3 * 2 − 20 = 116 * 6 −
                // 20 = 676 and y = 336. The factor divides the resource width by 816 * 2 * 4 / 7 =
                // 932, after integer truncation of 932.57.
                if (HeaderBackgroundGraphic == HeaderBackground.MapBlocks && !RemoveWatermark)
                {
                    var overlay = Resources.infographics_world_overlay;
                    var x = pxWidth / 7 * 3 * 2 - 20;
                    var y = pxGraphicHeight;
                    var resize = (float)overlay.Width / (float)(pxWidth * 2 * 4 / 7);
                    // The nine-grid layout halves both offsets, giving (338, 168), and divides the
                    // factor by 1.3.
                    if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                    {
                        x /= 2;
                        y /= 2;
                        resize /= 1.3f;
                    }

                    // LeftSidebar lifts the watermark by 150 pixels on the doubled canvas, from y
                    // = 336 to y = 186.
                    if (Layout == RendererLayout.LeftSidebar)
                    {
                        pxGraphicHeight -= 75;
                        pxSideGraphicWidth -= 75;
                        pxSideGraphicWidthHalf -= 75;
                        y -= 150;
                    }

                    InfographicUtil.OverlayCompositeImage(bgImage, overlay, x, y, resize, resize, .25f);
                }

                // The finished background becomes a floating image at canvas size (816 × 1056, or
                // 791 × 1124 on power pages). It is half the bitmap's pixel size in each
                // dimension, and it is added as the first body element of each infographic, ahead
                // of its grids.
                var titleSection = InfographicUtil.GetFloatingImagePara(pxWidth, pxHeight, bgImage, false, false);
                document.Body.Add(titleSection);

                // secondaryText is an empty paragraph that no line ever fills. The same instance
                // is appended to the body after the header grid and into several cells below as
                // spacing.
                var secondaryText = new Paragraph();

                // Header grid. In every helper in this method, the array passed to Build has one
                // entry per unit of the first constructor argument (three here). AddCell's third
                // argument stays within that first dimension and its second argument within the
                // second. The last two AddCell arguments are the column and row spans, as the
                // nine-grid loop's colSpan and rowSpan variables show. The comments below call the
                // second argument the column and the third the row.
                var innerTable = new LayoutTableHelper(3, 4);

                int leftWidth = 8;
                int rightWidth = 8;
                // Percent widths of the first two columns. Because && binds tighter than ||, this
                // test reads as TextLeftTwoColumn OR (BottomRowContentWithLegend AND GlobePink).
                // BottomRowContentWithLegend with any other header, and layouts not listed, keep 8
                // and 8.
                if (Layout == RendererLayout.TextLeftTwoColumn
                    || Layout == RendererLayout.BottomRowContentWithLegend
                    && HeaderBackgroundGraphic == HeaderBackground.GlobePink)
                {
                    leftWidth = 4;
                    rightWidth = 4;
                }
                else if (Layout == RendererLayout.LimitedContentBottomRow)
                {
                    leftWidth = 4;
                    rightWidth = 24;
                }
                else if (Layout == RendererLayout.RightSidebar)
                {
                    leftWidth = 4;
                    rightWidth = 28;
                }
                else if (Layout == RendererLayout.LeftSidebar 
                         || Layout == RendererLayout.NineGridPlusTwoSidebar)
                {
                    leftWidth = 4;
                    rightWidth = 40;
                }

                // The two narrow leading columns sit in row 1 at columns 0 and 1. The
                // reference-image and logo branches below also place cells at column 1 of row 1
                // for several layouts.
                var colCell1 = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, leftWidth) };
                innerTable.AddCell(colCell1, 0, 1, 1, 1);
                var colCell2 = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, rightWidth)};
                innerTable.AddCell(colCell2, 1, 1, 1, 1);
                var cellExtra = new Cell();
                // The title cell cellExtra starts at column 2 of row 1 and spans two columns in
                // every layout except RightSidebar. RightSidebar gives it a single 40% column,
                // leaving column 3 for its logo cell. The width is 64% for GlobePink legend and
                // LeftSidebarAltTwoBlock, and 58% for the rest. TextHighTwoColumn leaves it unset.
                if (Layout == RendererLayout.TextHighTwoColumn)
                {
                    innerTable.AddCell(cellExtra, 2, 1, 2, 1);
                }
                else if (Layout == RendererLayout.RightSidebar)
                {
                    cellExtra.Width = new TableWidth(TableWidthUnit.Percent, 40);
                    innerTable.AddCell(cellExtra, 2, 1, 1, 1);
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend && HeaderBackgroundGraphic == HeaderBackground.GlobePink)
                {
                    cellExtra.Width = new TableWidth(TableWidthUnit.Percent, 64);
                    innerTable.AddCell(cellExtra, 2, 1, 2, 1);
                }
                else if (Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    cellExtra.Width = new TableWidth(TableWidthUnit.Percent, 64);
                    innerTable.AddCell(cellExtra, 2, 1, 2, 1);
                }
                else
                {
                    cellExtra.Width = new TableWidth(TableWidthUnit.Percent, 58);
                    innerTable.AddCell(cellExtra, 2, 1, 2, 1);
                }

                // Title styling. headerFontSize sizes the leading highlighted words and the middle
                // run. lineSpacing stays −1 except in the two legend-style layouts; because only
                // positive values are applied below, −1 means no exact spacing is set.
                // highlightTitle is passed as GetPara's last argument.
                var headerFontSize = 64;
                var highlightTitle = false;
                var lineSpacing = -1;
                if (Layout == RendererLayout.LeftSidebar)
                {
                    headerFontSize = 60;
                }
                else if (Layout == RendererLayout.RightSidebar)
                {
                    headerFontSize = 44;
                    // RightSidebar also switches the middle run of a three-or-more-word title to
                    // an explicit non-bold setting below.
                    highlightTitle = true;
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend
                         || Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    headerFontSize = 80;
                    lineSpacing = 800;
                }

                // titleFontSize and titleLine style the large final word, or each title word in
                // the nine-grid layout. LeftSidebar enlarges them to 112 and 920. The two
                // legend-style layouts shrink them to 72 and 640 and pass false instead of true as
                // GetPara's last argument.
                var titleFontSize = 92;
                var titleLine = 760;
                var boldTitle = true;
                if (Layout == RendererLayout.LeftSidebar)
                {
                    titleFontSize = 112;
                    titleLine = 920;
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend
                         || Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    titleFontSize = 72;
                    boldTitle = false;
                    titleLine = 640;
                }

                // Subtitle size and exact line height. Only BottomRowContentWithLegend and
                // LeftSidebarAltTwoBlock change them, to 48 and 440.
                var subtitleFontSize = 40;
                var subtitleLine = 320;
                if (Layout == RendererLayout.BottomRowContentWithLegend
                    || Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    subtitleFontSize = 48;
                    subtitleLine = 440;
                }

                // Title split. With three or more words, the first HighlightedHeaderWords words go
                // in HeaderTextAccentColor2, the words up to the last follow in HeaderTextColor in
                // the same paragraph, and the last word becomes a separate large paragraph. For
                // example, "your network is at risk" with HighlightedHeaderWords = 2 gives "YOUR
                // NETWORK" and " IS AT", then "RISK". A null or empty HeaderTitle adds no title
                // paragraphs.
                if (!string.IsNullOrEmpty(infographic.HeaderTitle))
                {
                    // The split is on single spaces, so two spaces in a row produce an empty word
                    // that is counted like any other.
                    var words = infographic.HeaderTitle.Split(' ');
                    if (words.Length > 1)
                    {
                        // lastWord is used as the big title only outside the nine-grid layout,
                        // which prints its own list of title lines instead.
                        var lastWord = words[words.Length - 1];
                        if (words.Length > 2)
                        {
                            var headless = string.Join(" ", words.Take(HighlightedHeaderWords));

                            // The highlighted prefix is upper-cased and left-aligned in the header
                            // font. The middle run appended to this paragraph below does not get
                            // its own font, which is why the header font is reapplied to the whole
                            // paragraph afterwards.
                            var headlessPara = InfographicUtil.GetPara(headless.ToUpper(), headerFontSize,
                                infographicStyle.HeaderFont,
                                infographicStyle.HeaderTextAccentColor2, HorizontalAlignmentType.Left, highlightTitle);

                            if (Layout != RendererLayout.NineGridPlusTwoSidebar)
                            {
                                var subTitle = new List<string>();
                                for (var i = HighlightedHeaderWords; i < words.Length - 1; i++)
                                {
                                    subTitle.Add(words[i]);
                                }

                                var subTitleString = string.Join(" ", subTitle);
                                // The middle run takes words from index HighlightedHeaderWords up
                                // to, but not including, the last word. With five words and a
                                // value of 2, that is indices 2 and 3. The leading space separates
                                // it from the highlighted prefix in the same paragraph.
                                var otherText = new Run(" " + subTitleString.ToUpper());
                                otherText.FontSize = headerFontSize;
                                otherText.Color = new RunContentColor() {Color = new WordColor(infographicStyle.HeaderTextColor)};
                                if (highlightTitle)
                                {
                                    otherText.Bold = ExtendedBoolean.False;
                                }

                                headlessPara.Add(otherText);
                            }

                            if (lineSpacing > 0)
                            {
                                // Exact spacing applies only when lineSpacing was set positive
                                // above, which happens for BottomRowContentWithLegend and
                                // LeftSidebarAltTwoBlock at 800.
                                headlessPara.Spacing = new Spacing() {LineRule = LineSpacingRule.Exact, Line = lineSpacing};
                            }

                            OfficeWordAPIUtil.ChangeParagraphFont(headlessPara, infographicStyle.HeaderFont);

                            // Every title paragraph goes into cellExtra in order: prefix line,
                            // title line or lines, then the subtitle below, so they stack in the
                            // header's title column.
                            cellExtra.Add(headlessPara);
                        }
                        else
                        {
                            // With exactly two words, the first becomes the accent line with no
                            // middle run and the second is the big title. For example, "cyber
                            // risk" gives "CYBER" above "RISK".
                            var headPara = string.Join(" ", words.Take(words.Length - 1));
                            var firstText = InfographicUtil.GetPara(headPara.ToUpper(), headerFontSize,
                                infographicStyle.HeaderFont,
                                infographicStyle.HeaderTextAccentColor2, HorizontalAlignmentType.Left,
                                highlightTitle);
                            // The same exact spacing rule as the three-word branch: it is applied
                            // only in the two legend-style layouts.
                            if (lineSpacing > 0)
                            {
                                firstText.Spacing = new Spacing() {LineRule = LineSpacingRule.Exact, Line = lineSpacing};
                            }

                            cellExtra.Add(firstText);
                        }

                        // The nine-grid layout prints every word from index 1 onward as its own
                        // title paragraph at titleFontSize and exact line titleLine. For example,
                        // "cyber risk report" with HighlightedHeaderWords = 1 gives the accent
                        // line "CYBER" followed by lines "RISK" and "REPORT".
                        if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                        {
                            for (int i = 1; i < words.Length; i++)
                            {
                                var rightTitle = words[i].ToUpper();
                                if (IndentHeaderTitle)
                                {
                                    rightTitle = "    " + rightTitle;
                                }

                                // Title lines use TitleFont and HeaderTextAccentColor. This is a
                                // different font and colour pair from the highlighted prefix,
                                // which uses HeaderFont and HeaderTextAccentColor2.
                                var secondText = InfographicUtil.GetPara(rightTitle, titleFontSize,
                                    infographicStyle.TitleFont,
                                    infographicStyle.HeaderTextAccentColor, HorizontalAlignmentType.Left, boldTitle);
                                secondText.Spacing = new Spacing()
                                {
                                    LineRule = LineSpacingRule.Exact,
                                    Line = titleLine
                                };
                                cellExtra.Add(secondText);
                            }
                        }
                        else
                        {
                            // IndentHeaderTitle prefixes four spaces to the text itself rather
                            // than setting a paragraph indent, so the offset scales with the title
                            // font size.
                            lastWord = lastWord.ToUpper();
                            if (IndentHeaderTitle)
                            {
                                lastWord = "    " + lastWord;
                            }

                            // The big title gets exact line spacing titleLine (760 by default),
                            // which fixes its line height regardless of the 92-size font.
                            var secondText = InfographicUtil.GetPara(lastWord, titleFontSize,
                                infographicStyle.TitleFont,
                                infographicStyle.HeaderTextAccentColor, HorizontalAlignmentType.Left, boldTitle);
                            secondText.Spacing = new Spacing()
                            {
                                LineRule = LineSpacingRule.Exact,
                                Line = titleLine
                            };
                            cellExtra.Add(secondText);
                        }
                    }
                    else
                    {
                        // A one-word title skips the split and is shown as a single upper-case
                        // paragraph at fixed size 60, in HeaderTextColor with the last argument
                        // false, whatever the layout.
                        var singlePara = InfographicUtil.GetPara(infographic.HeaderTitle.ToUpper(), 60,
                            infographicStyle.HeaderFont,
                            infographicStyle.HeaderTextColor, HorizontalAlignmentType.Left, false);
                        cellExtra.Add(singlePara);
                    }
                }

                if (!string.IsNullOrEmpty(infographic.HeaderSubtitle))
                {
                    // The subtitle follows the title lines in the same cell, upper-cased in
                    // HeaderTextColor. It uses exact line subtitleLine: 320, or 440 for the two
                    // legend-style layouts. The subtitle's presence also shifts the header Build
                    // array for the Layout member whose value is 0, further below.
                    var subtitle = InfographicUtil.GetPara(infographic.HeaderSubtitle.ToUpper(),
                        subtitleFontSize,
                        infographicStyle.HeaderFont,
                        infographicStyle.HeaderTextColor, HorizontalAlignmentType.Left);
                    subtitle.Spacing = new Spacing()
                    {
                        LineRule = LineSpacingRule.Exact,
                        Line = subtitleLine
                    };
                    cellExtra.Add(subtitle);
                }

                if (Layout == RendererLayout.TextHighTwoColumn)
                {
                    // TextHighTwoColumn adds a 58% column at column 2 of row 2, under the title.
                    // It holds a thin accent bar, the shared spacing paragraph, the upper-cased
                    // main text title and the main text paragraphs at size 21.
                    var outerCell = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 58) };
                    var collapseAccent = InfographicUtil.GetRectangleImage(4, 4, infographicStyle.HeaderTextColor);
                    // The accent bar is a 4 × 4 bitmap in HeaderTextColor placed at 460 × 4, so
                    // the single colour is stretched into a line.
                    var accentImage = InfographicUtil.GetImagePara(460, 4, collapseAccent);
                    outerCell.Add(accentImage);
                    outerCell.Add(secondaryText);

                    if (!string.IsNullOrEmpty(infographic.MainTextTitle))
                    {
                        var titleText = InfographicUtil.GetPara(infographic.MainTextTitle.ToUpper(), 40,
                            infographicStyle.TitleFont,
                            infographicStyle.TitleColor, HorizontalAlignmentType.Left);
                        outerCell.Add(titleText);
                    }

                    foreach (var category in infographic.MainText)
                    {
                        // Each MainText entry becomes its own left-aligned paragraph. An empty
                        // list leaves only the accent bar, spacing and optional title in the cell.
                        var mainText = InfographicUtil.GetPara(category, 21, infographicStyle.TextFont,
                            infographicStyle.TextColor, HorizontalAlignmentType.Left);
                        outerCell.Add(mainText);
                    }

                    innerTable.AddCell(outerCell, 2, 2, 1, 1);
                }

                // A reference image is placed in the header grid only for the four layouts below.
                // For other layouts, or when ReferenceSection or its Image is null, nothing is
                // added here.
                if (infographic.ReferenceSection?.Image != null)
                {
                    if (Layout == RendererLayout.TextLeftTwoColumn)
                    {
                        var cell = new Cell();
                        var refImage = new Bitmap(infographic.ReferenceSection.Image);
                        // Render an additional fraction for image to mostly touch the corner
                        var imageHeight = refImage.Height * 3 / 2;
                        // The reference image is copied onto a canvas half again as tall, so a
                        // 400-pixel-high image gives 600. The space below the copy is where the
                        // dotted line is drawn.
                        var extendedRefImage = new Bitmap(refImage.Width, imageHeight);
                        InfographicUtil.OverlayCompositeImage(extendedRefImage, refImage, 0, 0, 1, 1, 1f);

                        // A white dotted line runs down at x = 165 from y = 680 to 10 pixels above
                        // the canvas bottom. 680 is fixed, so the line's length depends on how
                        // tall the extended canvas is.
                        var diagonalCenter = 165;
                        InfographicUtil.DrawDottedLine(extendedRefImage, new Point(diagonalCenter, 680),
                            new Point(diagonalCenter, extendedRefImage.Height - 10), 8,
                            60, Color.White, false, 35);

                        var para = InfographicUtil.GetFloatingImagePara(200, 300, extendedRefImage, false, false);
                        cell.Add(para);
                        // The extended image is placed at column 1 of row 2 as a 200 × 300
                        // floating image.
                        innerTable.AddCell(cell, 1, 2, 1, 1);
                    }
                    else if (Layout == RendererLayout.LimitedContentBottomRow)
                    {
                        var cell = new Cell();
                        // LimitedContentBottomRow draws its own 1000 × 1500 canvas. It first draws
                        // a white ring of radius 350 centred at (350, 570), then two dotted lines
                        // that leave the ring where the horizontal chord 200 pixels below the
                        // centre meets it.
                        var refImage = new Bitmap(1000, 1500);
                        int outsideRadius = 350;
                        InfographicUtil.ScribeRing(refImage, new Point(outsideRadius, outsideRadius + 220), outsideRadius, 3, Color.White);
                        int smallerRadius = 200;
                        // halfWidth is half that chord: √(350² − 200²) = √82500 ≈ 287.2, which
                        // truncates to 287. The lines therefore start at x = 63 and x = 637, at y
                        // = 350 + 220 + 200 = 770.
                        int halfWidth = (int)(Math.Sqrt(outsideRadius * outsideRadius - smallerRadius * smallerRadius));
                        int startCord = outsideRadius + 220 + smallerRadius;
                        var bottomEdge = 1400;
                        var endPoint = new Point(870, 900);
                        // On power pages the left vertical line runs to y = 1470 instead of 1400,
                        // and the right diagonal ends at (920, 860) instead of (870, 900).
                        if (power)
                        {
                            bottomEdge = 1470;
                            endPoint = new Point(920, 860);
                        }
                        InfographicUtil.DrawDottedLine(refImage, new Point(outsideRadius - halfWidth, startCord), new Point(outsideRadius - halfWidth, bottomEdge), 4, 40, Color.White, false, 20);
                        InfographicUtil.DrawDottedLine(refImage, new Point(outsideRadius + halfWidth, startCord),
                            endPoint, 4, 40, Color.White, true, 20);
                        var overTheTopImage = new Bitmap(infographic.ReferenceSection.Image);
                        // The reference image is composited at the top-left with factor width /
                        // 500, on top of the ring and lines. The whole canvas is then shown at 500
                        // × 750, half its pixel size.
                        var overlayResize = (float)overTheTopImage.Width / ((float)500);
                        InfographicUtil.OverlayCompositeImage(refImage, overTheTopImage, 0, 0, overlayResize, overlayResize, 1f);
                        var para =  InfographicUtil.GetFloatingImagePara(500, 750, refImage, false, false);
                        cell.Add(para);

                        // The finished canvas goes to column 1 of row 1.
                        innerTable.AddCell(cell, 1, 1, 1, 1);
                    }
                    else if (Layout == RendererLayout.LeftSidebar || Layout == RendererLayout.RightSidebar)
                    {
                        // Both sidebar layouts give the reference image a rightWidth-percent cell
                        // at column 1 of row 1, with three empty paragraphs above it. The image is
                        // 200 wide with its height from the aspect ratio; a 400 × 300 image gives
                        // 0.75 × 200 = 150.
                        var refCell = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, rightWidth) };
                        innerTable.AddCell(refCell, 1, 1, 1, 1);
                        refCell.Add(new Paragraph());
                        refCell.Add(new Paragraph());
                        var refImage = new Bitmap(infographic.ReferenceSection.Image);
                        var imageRatio = refImage.Height / (float)refImage.Width;
                        var para = InfographicUtil.GetFloatingImagePara(200, (int)(imageRatio * 200f), refImage, false, false);
                        refCell.Add(new Paragraph());
                        refCell.Add(para);
                    }
                    else if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                    {
                        // The nine-grid layout centres the cell vertically and uses 300 width. A
                        // 600 × 900 image gives ratio 1.5 and a 450-high picture.
                        var refCell = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, rightWidth) };
                        refCell.VerticalAlignment = VerticalAlignmentType.Center;
                        innerTable.AddCell(refCell, 1, 1, 1, 1);
                        var refImage = new Bitmap(infographic.ReferenceSection.Image);
                        var imageRatio = refImage.Height / (float)refImage.Width;
                        var para = InfographicUtil.GetFloatingImagePara(300, (int)(imageRatio * 300f), refImage, false, false);
                        refCell.Add(para);
                    }
                }

                // RightSidebar's logo cell sits at column 3 spanning two rows. The logo is sized 2
                // by 0.5 inches through Graphics.InchesToPx. The paragraph and its run are added
                // even when there is no header image.
                if (Layout == RendererLayout.RightSidebar)
                {
                    var ggLogo = new Paragraph();

                    var ggImage = new Run();
                    if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                    {
                        // Provider logo in bottom corner, nothing rendered without one
                        ggImage.Add(Graphics.GetPicture(reportStyle.HeaderImage, Graphics.InchesToPx(2f), Graphics.InchesToPx(.5f)));
                    }
                    ggLogo.Add(ggImage);

                    var gCell = new Cell();
                    innerTable.AddCell(gCell, 3, 0, 1, 2);
                    gCell.Add(ggLogo);
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend || Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    var ggLogo = new Paragraph();

                    var ggImage = new Run();
                    if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                    {
                        // Provider logo in bottom corner, nothing rendered without one
                        ggImage.Add(Graphics.GetPicture(reportStyle.HeaderImage, 192, 48));
                    }

                    ggLogo.Add(ggImage);

                    var gCell = new Cell();
                    innerTable.AddCell(gCell, 1, 1, 1, 1);
                    gCell.Add(ggLogo);
                }

                // Build array for the three-row header grid. The defaults are 404, 1937 and 1938.
                // The edits below either replace the last entry or, for NineGridPlusTwoSidebar,
                // the whole array.
                var mainMarginsTwips = new[] { 404, 1937, 1938 };
                if (Layout == RendererLayout.LimitedContentBottomRow || Layout == RendererLayout.LeftSidebar)
                {
                    // Right side premargin no longer needed
                    mainMarginsTwips[2] = 0;
                }
                else if (Layout == RendererLayout.RightSidebar)
                {
                    // Indicates whitespace in middle of table for right sidebar.
                    mainMarginsTwips[2] = 500;
                }
                else if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                {
                    // The nine-grid layout uses its own three entries, 904, 2937 and 438, for a
                    // taller first row and a shorter last row than the defaults.
                    mainMarginsTwips = new[] { 904, 2937, 438 };
                }
                else if (Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    // LeftSidebarAltTwoBlock only replaces the last entry, giving 404, 1937, 1040.
                    mainMarginsTwips[2] = 1040;
                }

                // For the Layout member whose value is 0, a missing subtitle moves 416 from the
                // second entry to the third. From the defaults, 404, 1937, 1938 becomes 404, 1521,
                // 2354; the total 4279 is unchanged.
                if ((int)Layout == 0 && string.IsNullOrEmpty(infographic.HeaderSubtitle))
                {
                    mainMarginsTwips[1] -= 416;
                    mainMarginsTwips[2] += 416;
                }

                // BottomRowContentWithLegend with any header other than GlobePink moves 400 from
                // the third entry to the first. From the defaults this gives 804, 1937, 1538,
                // again with an unchanged total.
                if (Layout == RendererLayout.BottomRowContentWithLegend && HeaderBackgroundGraphic != HeaderBackground.GlobePink)
                {
                    mainMarginsTwips[0] += 400;
                    mainMarginsTwips[2] -= 400;
                }

                // The header grid and the spacing paragraph go into the body before any lower-half
                // table, so every layout's lower tables follow them in reading order.
                document.Body.Add(innerTable.Build(0,
                    false, mainMarginsTwips));
                document.Body.Add(secondaryText);

                // lower half cells
                if (Layout == RendererLayout.NineGridPlusTwoSidebar)
                {
                    // Nine-grid lower half: a four-column outer table. The same 550-point cell
                    // instance is registered at columns 0 and 2, the block grid goes in column 1
                    // and a 3000-point footer column at column 3 holds the side blocks and logo.
                    var  lowerHalf = new LayoutTableHelper(1, 4);

                    var bottomMargin = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 550) };
                    var midMargin = new Cell();
                    var footer = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 3000) };

                    lowerHalf.AddCell(bottomMargin, 0, 0, 1, 1);
                    lowerHalf.AddCell(midMargin, 1, 0, 1, 1);
                    lowerHalf.AddCell(bottomMargin, 2, 0, 1, 1);
                    lowerHalf.AddCell(footer, 3, 0, 1, 1);
                    // innerLHalf has six rows and three columns. Row 0 holds the empty leftBoxes
                    // cell, row 1 the main text across all columns, rows 2 to 4 the 3 × 3 block
                    // grid, and row 5 the key image.
                    var innerLHalf = new LayoutTableHelper(6, 3);

                    var leftBoxes = new Cell();
                    innerLHalf.AddCell(leftBoxes, 0, 0, 3, 1);

                    var rightTop = new Cell();
                    innerLHalf.AddCell(rightTop, 0, 1, 3, 1);

                    var rightBottom = new Cell();
                    innerLHalf.AddCell(rightBottom, 0, 5, 3, 1);

                    // Main text lines are size 32, and each entry becomes its own paragraph in row
                    // 1.
                    foreach (var stext in infographic.MainText)
                    {
                        var para = InfographicUtil.GetPara(stext, 32, infographicStyle.TextFont,
                            infographicStyle.TextColor, HorizontalAlignmentType.Left);
                        rightTop.Add(para);
                    }

                    // Fills a 3 × 3 grid, with slot i at column i % 3 and row i / 3 + 2, taking
                    // blocks in list order. occupiedSlots holds slots covered by an earlier span;
                    // they are skipped without consuming a block. Slots reached after the blocks
                    // run out get empty cells.
                    Image ltShape = null;
                    int assessmentCategoriesCount = 0;
                    var occupiedSlots = new HashSet<int>();
                    for (int i = 0; i < 9; i++)
                    {
                        if (occupiedSlots.Contains(i))
                        {
                            continue;
                        }

                        var centerBlock = false;
                        var flipLarge = false;
                        Cell cell;
                        if (assessmentCategoriesCount < infographic.Blocks.Count)
                        {
                            var semiBlock = infographic.Blocks[assessmentCategoriesCount];
                            // A horizontally large block takes two columns, but not when it lands
                            // in the right-most column. There the loop moves on without advancing
                            // assessmentCategoriesCount, so the same block is tried at the start
                            // of the next row. For example, blocks [small, small, wide] put the
                            // wide block at slot 3, spanning slots 3 and 4, and slot 2 gets no
                            // cell.
                            if (semiBlock.HorizontalSize() == BlockSize.Large)
                            {
                                if (i % 3 == 2)
                                {
                                    // Can't fit a wide block in the right most column, will just skip
                                    continue;
                                }
                                
                                centerBlock = true;
                            }

                            // A vertically large block spans two rows only in slots 0 to 5; in the
                            // bottom row it is placed one row tall. If it is also wide it covers a
                            // 2 × 2 square: placed at slot 0, it marks slots 1, 3 and 4.
                            if (semiBlock.VerticalSize() == BlockSize.Large)
                            {
                                if (i < 6)
                                {
                                    // Tall blocks only fit above the bottom row
                                    flipLarge = true;
                                }
                            }

                            // RenderBlock uses whatever render settings are current on the
                            // instance. In the first infographic of a call that is the default;
                            // later ones may inherit a variant set by an earlier infographic.
                            cell = RenderBlock(semiBlock, infographicStyle);

                            assessmentCategoriesCount++;

                            // ltShape keeps the KeyImage of the last ColorKeyedIconBlock placed in
                            // the grid. That image is shown small in row 5 after the loop.
                            if (semiBlock is ColorKeyedIconBlock)
                            {
                                ltShape = (semiBlock as ColorKeyedIconBlock).KeyImage;
                            }
                        }
                        else
                        {
                            cell = new Cell();
                        }

                        int colSpan = 1;
                        int rowSpan = 1;

                        // Marking i + 3 reserves the cell directly below, because the grid is
                        // three slots wide.
                        if (flipLarge)
                        {
                            rowSpan = 2;
                            occupiedSlots.Add(i + 3);
                            if (centerBlock)
                            {
                                colSpan = 2;
                                occupiedSlots.Add(i + 1);
                                occupiedSlots.Add(i + 4);
                            }
                        }
                        else if (centerBlock)
                        {
                            // A wide block in a one-row span reserves only the next slot to its
                            // right.
                            colSpan = 2;
                            occupiedSlots.Add(i + 1);
                        }

                        // Every grid cell is set to 33% width, whatever its colSpan.
                        cell.Width = new TableWidth(TableWidthUnit.Percent, 33);
                        innerLHalf.AddCell(cell, i % 3, i / 3 + 2, colSpan, rowSpan);
                    }

                    // The key image is shown 35 high with its width from the aspect ratio. A 200 ×
                    // 50 image gives 4 × 35 = 140.
                    if (ltShape != null)
                    {
                        var shapeScale = (float) ltShape.Width / (float) ltShape.Height;
                        var smallPara = InfographicUtil.GetImagePara((int) (shapeScale * 35), 35, ltShape);

                        rightBottom.Add(smallPara);
                        rightBottom.VerticalAlignment = VerticalAlignmentType.Center;
                    }

                    // Six entries for innerLHalf's six rows. On power pages the three block rows
                    // grow from 2045 to 2550 and the last row shrinks from 1300 to 828.
                    var ltMarginsTwips = new[] { 1040, 1985, 2045, 2045, 2045, 1300 };
                    if (power)
                    {
                        ltMarginsTwips = new[] { 1040, 1985, 2550, 2550, 2550, 828 };
                    }

                    midMargin.Add(innerLHalf.Build(0, false, ltMarginsTwips));

                    // Side column: the first block after those the grid consumed is placed first,
                    // spanning two rows if vertically large; otherwise one more block goes below
                    // it. For example, with 12 blocks and nine small ones in the grid, blocks 9
                    // and 10 go here.
                    var sideHalf = new LayoutTableHelper(3, 1);

                    if (assessmentCategoriesCount < infographic.Blocks.Count)
                    {
                        var centerBlock = infographic.Blocks[assessmentCategoriesCount];
                        var centerCell = RenderBlock(centerBlock, infographicStyle);

                        sideHalf.AddCell(centerCell, 0, 0, 1, centerBlock.VerticalSize() == BlockSize.Large ? 2 : 1);
                        assessmentCategoriesCount++;

                        // Requires at least one additional row
                        if (centerBlock.VerticalSize() != BlockSize.Large &&
                            assessmentCategoriesCount < infographic.Blocks.Count)
                        {
                            var bottomBlock = infographic.Blocks[assessmentCategoriesCount];
                            var bottomCell = RenderBlock(bottomBlock, infographicStyle);

                            // The bottom block takes row 1 of the side table, the row a tall
                            // centre block would otherwise span.
                            sideHalf.AddCell(bottomCell, 0, 1, 1, 1);
                        }
                    }

                    // The provider logo sits in row 2 of the side table, centred horizontally and
                    // vertically, at 192 × 48. Without a header image an empty centred paragraph
                    // is still added.
                    var provLogo = new Cell();
                    provLogo.VerticalAlignment = VerticalAlignmentType.Center;
                    var pBar = new Paragraph();
                    var ggImage = new Run();
                    if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                    {
                        ggImage.Add(Graphics.GetPicture(reportStyle.HeaderImage, 192, 48));
                    }

                    pBar.Add(ggImage);
                    pBar.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    provLogo.Add(pBar);

                    sideHalf.AddCell(provLogo, 0, 2, 1, 1);

                    // Three entries for sideHalf's rows. Power pages only raise the logo row from
                    // 1760 to 3145.
                    var totMarginsTwips3 = new[] { 3230, 3230, 1760 };
                    if (power)
                    {
                        totMarginsTwips3[2] = 3145;
                    }

                    footer.Add(sideHalf.Build(0, false, totMarginsTwips3));

                    // lowerHalf is built with null instead of an array, unlike the inner tables,
                    // and is the last body element this layout adds.
                    document.Body.Add(lowerHalf.Build(0, false, null));
                }
                else if (Layout == RendererLayout.LeftSidebar || Layout == RendererLayout.RightSidebar)
                {
                    // Larger 3-cell tables
                    var midFullTable = new LayoutTableHelper(1, 5);
                    // spacers
                    var spacer1 = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 5) };
                    // Five-column band for both sidebar layouts: a 5% spacer, a 40% side column, a
                    // spacer, a 45% middle column and a spacer, totalling 100%. One spacer1 cell
                    // instance is registered at columns 0, 2 and 4.
                    midFullTable.AddCell(spacer1, 0, 0, 1, 1);
                    midFullTable.AddCell(spacer1, 2, 0, 1, 1);
                    midFullTable.AddCell(spacer1, 4, 0, 1, 1);

                    var side = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 40) };
                    midFullTable.AddCell(side, 1, 0, 1, 1);

                    var midLimited = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 45) };
                    midFullTable.AddCell(midLimited, 3, 0, 1, 1);

                    if (Layout == RendererLayout.LeftSidebar)
                    {
                        // LeftSidebar middle column: lLHalf has six rows and three columns. lSide
                        // spans row 0, the white-shaded leftBoxes spans rows 1–2, blocks go in
                        // rows 3 and 4, and lBottom with the risk meter spans row 5.
                        var lLHalf = new LayoutTableHelper(6, 3);

                        var lSide = new Cell();
                        lLHalf.AddCell(lSide, 0, 0, 3, 1);

                        var leftBoxes = new Cell();
                        lLHalf.AddCell(leftBoxes, 0, 1, 3, 2);

                        var lBottom = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 100) };
                        lLHalf.AddCell(lBottom, 0, 5, 3, 1);

                        var ml2 =
                            InfographicUtil.GetPara(infographic.MainTextTitle?.ToUpper(), 44, infographicStyle.TitleFont,
                                infographicStyle.TitleColor, HorizontalAlignmentType.Left, true);
                        ml2.Spacing = new Spacing()
                            { Line = 400, LineRule = LineSpacingRule.Exact };
                        lSide.Add(ml2);
                        lSide.Add(secondaryText);
                        // Main text is split at the first empty entry. Entries before it go to
                        // lSide at size 28; entries after it go into the shaded box in
                        // HeaderTextAccentColor. For example, ["a", "b", "", "c"] gives cnt = 2,
                        // so the loop below starts at index 3 and places "c" in the box. Without
                        // an empty entry, cnt equals Count and the box gets no text.
                        int cnt = 0;
                        foreach (string s in infographic.MainText)
                        {
                            if (string.IsNullOrEmpty(s))
                            {
                                break;
                            }

                            cnt++;
                            var lSide2 = InfographicUtil.GetPara(s, 28, infographicStyle.TextFont,
                                infographicStyle.TextColor, HorizontalAlignmentType.Left, true);
                            lSide.Add(lSide2);
                        }

                        // lBottomHalf is a one-row, three-column table. Its middle cell holds the
                        // text after the empty entry, with 5% side spacers from one shared cell
                        // instance.
                        var lBottomHalf = new LayoutTableHelper(1, 3);
                        var sideSpacer = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 5) };

                        lBottomHalf.AddCell(sideSpacer, 0, 0, 1, 1);
                        lBottomHalf.AddCell(sideSpacer, 2, 0, 1, 1);

                        var bSide = new Cell();
                        lBottomHalf.AddCell(bSide, 1, 0, 1, 1);
                        for (int i = cnt + 1; i < infographic.MainText.Count; i++)
                        {
                            var lSide2 = InfographicUtil.GetPara(infographic.MainText[i], 28, infographicStyle.TextFont,
                                infographicStyle.HeaderTextAccentColor, HorizontalAlignmentType.Left, true);
                            bSide.Add(lSide2);
                        }

                        leftBoxes.Add(new Paragraph());
                        leftBoxes.Add(lBottomHalf.Build(0, false, null));
                        leftBoxes.Add(OfficeWordAPIUtil.CreateParagraph(" ", HorizontalAlignmentType.Left));
                        // The white shading covers the whole leftBoxes cell, including the empty
                        // paragraph and the single-space paragraph wrapped around the inner table.
                        leftBoxes.Shading = new Shading()
                        {
                            Pattern = ShadingPattern.Clear,
                            BackgroundColor = new WordColor(Color.White)
                        };

                        // The risk meter image is drawn from RiskScore with 2 as
                        // GetRiskMeterImage's second argument. It is placed 120 wide with its
                        // height from the aspect ratio, so a 400 × 300 bitmap gives 90.
                        var riskImg = InfographicUtil.GetRiskMeterImage(infographic.RiskScore, 2);
                        var imgRatio = (float)riskImg.Height / (float)riskImg.Width;
                        var increasedSize = (int)(120f * imgRatio);
                        var imgPara = InfographicUtil.GetImagePara((120), increasedSize, riskImg);
                        imgPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                        // The shared spacing paragraph is added twice above the meter.
                        lBottom.Add(secondaryText);
                        lBottom.Add(secondaryText);
                        lBottom.Add(imgPara);

                        // With more than two blocks, every block but the last fills the rows 3–4
                        // area, up to four blocks. Block i goes to column (i / 2) * 2 and row i %
                        // 2 + 3, so blocks 0–3 land in column 0 rows 3 and 4, then column 2 rows 3
                        // and 4. The last block is kept for the side column built below.
                        if (infographic.Blocks.Count > 2)
                        {
                            var whiteShade = InfographicUtil.GetPlainShadedCell(Color.White);
                            whiteShade.Width = new TableWidth(TableWidthUnit.Point, 100);

                            for (int i = 0; i < infographic.Blocks.Count - 1 && i < 4; i++)
                            {
                                var bb = RenderBlock(infographic.Blocks[i], infographicStyle);

                                var row = i / 2;
                                var col = i % 2 + 3;
                                row *= 2;
                                lLHalf.AddCell(bb, row, col, 1, 1);
                            }

                            // One 100-point white cell instance fills column 1, between the two
                            // block columns: in row 3 always, and in row 4 only when there are
                            // more than four blocks.
                            lLHalf.AddCell(whiteShade, 1, 3, 1, 1);
                            if (infographic.Blocks.Count > 4)
                            {
                                lLHalf.AddCell(whiteShade, 1, 4, 1, 1);
                            }
                        }
                        else if (infographic.Blocks.Count > 0)
                        {
                            var lineOne = RenderBlock(infographic.Blocks[0], infographicStyle);
                            // With one or two blocks, block 0 spans all three columns of rows 3
                            // and 4 instead. With two blocks, block 1 also appears in the side
                            // column below.
                            lLHalf.AddCell(lineOne, 0, 3, 3, 2);
                        }

                        // Six entries for lLHalf's rows. On power pages the first grows from 3309
                        // to 3990 and rows 3–4 from 2362 to 2592.
                        var lMarginsTwips = new[] { 3309, 1606, 221, 2362, 2362, 2045 };
                        if (power)
                        {
                            lMarginsTwips = new[] { 3990, 1606, 221, 2592, 2592, 2045 };
                        }

                        midLimited.Add(lLHalf.Build(0, false, lMarginsTwips));
                    }
                    else
                    {
                        // Sidebar begin
                        // header, full-width refsection
                        var rSide = new LayoutTableHelper(4, 4);

                        // RightSidebar middle column: rSide has four rows and four columns. Column
                        // 1 holds the risk circles in row 0, the title pill in row 1, the
                        // reference text in row 2 and the last block in row 3; the last two span
                        // two columns. One 10% spacer instance fills columns 0, 2 and 3 of row 0.
                        var hSide = new Cell();
                        var refSideBox = new Cell();
                        var refSideText = new Cell();

                        rSide.AddCell(hSide, 1, 0, 1, 1);
                        rSide.AddCell(refSideBox, 1, 1, 1, 1);
                        rSide.AddCell(refSideText, 1, 2, 2, 1);

                        var rSpacer = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 10) };
                        rSide.AddCell(rSpacer, 0, 0, 1, 1);
                        rSide.AddCell(rSpacer, 2, 0, 1, 1);
                        rSide.AddCell(rSpacer, 3, 0, 1, 1);

                        // GetRiskMeterCircles returns the image and its display size through out
                        // parameters, which are used unchanged for the image paragraph. The last
                        // argument is false here and true only for TextHighTwoColumn elsewhere.
                        var riskImg = GetRiskMeterCircles(infographic, out int sizeW, out int sizeH, false);
                        var imgPara = InfographicUtil.GetImagePara(sizeW, sizeH, riskImg);
                        imgPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        hSide.Add(imgPara);

                        // The pill behind the reference title is drawn 500 × 100 with radius 50
                        // and placed at 250 × 50. The centred title paragraph at size 22 follows
                        // it in the same cell.
                        var refBoxImg = InfographicUtil.GetRoundedRectImageAllCorners(500, 100, 50,
                            infographicStyle.ReferenceSectionBackColor);
                        var refBoxPara = InfographicUtil.GetFloatingImagePara(250, 50, refBoxImg, true, false);
                        refSideBox.Add(refBoxPara);

                        var refSectionName =
                            InfographicUtil.GetPara(infographic.ReferenceSection.Title?.ToUpper(), 22,
                                infographicStyle.ReferenceSectionTitleFont,
                                infographicStyle.ReferenceSectionTitleTextColor, HorizontalAlignmentType.Center, false);
                        refSideBox.Add(refSectionName);

                        // Reference contents are gathered into one paragraph until an item has
                        // EndOfParagraph set. Then font, size 22 and colour are applied to that
                        // paragraph, it is added, and a new one is started. Items after the last
                        // EndOfParagraph are never added.
                        var refSideParagraph = new Paragraph();
                        // multiLink requires more than one link. With a single link, citations are
                        // left out and the link is not numbered.
                        bool multiLink = infographic.ReferenceSection.Links.Count > 1;
                        var refS2TextColor = new RunContentColor
                            {Color = new WordColor(infographicStyle.ReferenceSectionTextColor)};
                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            var refSection1 = new Run(stext.Text);
                            if (stext.Emphasis)
                            {
                                refSection1.Bold = ExtendedBoolean.False;
                            }

                            refSideParagraph.Add(refSection1);

                            // Citations are added as superscript " [n]" runs directly after their
                            // text run, in the same paragraph, before any end-of-paragraph flush.
                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(" [" + stext.Citation + "]");
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refSideParagraph.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refSideParagraph, infographicStyle.ReferenceSectionFont);
                                OfficeWordAPIUtil.ChangeParagraphFontSize(refSideParagraph, 22);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(refSideParagraph, refS2TextColor);
                                refSideText.Add(refSideParagraph);
                                refSideParagraph = new Paragraph();
                            }
                        }

                        // Link list: the shared spacing paragraph twice, an optional lead-in line,
                        // then one hyperlink paragraph per link. With several links each is
                        // prefixed "1:", "2:" and so on in the text colour, followed by the link
                        // in the link colour. The tooltip repeats the target.
                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            refSideText.Add(secondaryText);
                            refSideText.Add(secondaryText);
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 22,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                refSideText.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkTextSide = new Hyperlink();
                                linkTextSide.History = ExtendedBoolean.True;
                                linkTextSide.Target = link;
                                linkTextSide.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 22;
                                    rL1num.Color = refS2TextColor;
                                    linkTextSide.Add(rL1num);
                                }

                                var linkRunSide = new Run(link);
                                linkRunSide.FontSize = 22;
                                linkRunSide.Color = refLinkTextColor;
                                linkTextSide.Add(linkRunSide);

                                var linkParaSide = new Paragraph();
                                linkParaSide.Add(linkTextSide);
                                refSideText.Add(linkParaSide);
                                // The link font is applied after the paragraph is already in the
                                // cell; it changes the same paragraph object that was just added.
                                OfficeWordAPIUtil.ChangeParagraphFont(linkParaSide, infographicStyle.ReferenceSectionLinkFont);
                            }
                        }

                        // Determine if last block component
                        if (infographic.Blocks.Count > 1)
                        {
                            // The last block goes under the reference text, rendered after
                            // SetRenderSettingsVariant1. It is drawn only when there are two or
                            // more blocks; a single block is used only by the impact cards in the
                            // side column.
                            SetRenderSettingsVariant1();
                            var lastBlock = infographic.Blocks[infographic.Blocks.Count - 1];
                            var lastCell = RenderBlock(lastBlock, infographicStyle);
                            rSide.AddCell(lastCell, 1, 3, 2, 1);
                        }

                        // Four entries for rSide's rows. On power pages the reference-text row
                        // grows from 4162 to 5055.
                        var rMarginsTwips = new[] { 2920, 1000, 4162, 3803 };
                        if (power)
                        {
                            rMarginsTwips = new[] { 2920, 1000, 5055, 3803 };
                        }

                        midLimited.Add(rSide.Build(0, false, rMarginsTwips));
                    }

                    if (Layout == RendererLayout.LeftSidebar)
                    {
                        // Sidebar left reference section
                        var rmlHalf = new LayoutTableHelper(6, 3);

                        // LeftSidebar side column: rmlHalf has six rows and three columns. Row 0
                        // has one 200-point spacer instance at columns 0 and 2. Row 1 holds the
                        // background box at column 0 and the title pill at column 1. Column 1 then
                        // holds the reference text (row 2), the last block (row 3), the links (row
                        // 4) and the logo (row 5).
                        var rmlSide = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 200) };
                        rmlHalf.AddCell(rmlSide, 0, 0, 1, 1);
                        rmlHalf.AddCell(rmlSide, 2, 0, 1, 1);

                        var rml1 = new Cell();
                        rmlHalf.AddCell(rml1, 0, 1, 1, 1);
                        var rml2 = new Cell();
                        rmlHalf.AddCell(rml2, 1, 1, 1, 1);
                        var rml3 = new Cell();
                        rmlHalf.AddCell(rml3, 1, 2, 1, 1);
                        var rml4 = new Cell();
                        rmlHalf.AddCell(rml4, 1, 4, 1, 1);
                        var rml5 = new Cell();
                        rmlHalf.AddCell(rml5, 1, 5, 1, 1);

                        // The background box is drawn 650 × 1150 with radius 100 and placed as a
                        // 325 × 575 floating image.
                        var refBackBox =
                            InfographicUtil.GetRoundedRectImageAllCorners(650, 1150, 100,
                                infographicStyle.ReferenceSectionBackColor);
                        var refBackPara = InfographicUtil.GetFloatingImagePara(325, 575, refBackBox, false, false);
                        rml1.Add(refBackPara);
                        // The white title pill is drawn 500 × 100 and placed at 250 × 50, after
                        // the shared spacing paragraph. The title follows at 28, centred.
                        var titleBox = InfographicUtil.GetRoundedRectImageAllCorners(500, 100, 50, Color.White);
                        var titleBoxPara = InfographicUtil.GetFloatingImagePara(250, 50, titleBox, true, false);
                        rml2.Add(secondaryText);
                        rml2.Add(titleBoxPara);
                        var l5text = InfographicUtil.GetPara(infographic.ReferenceSection.Title?.ToUpper(), 28,
                            infographicStyle.ReferenceSectionTitleFont,
                            infographicStyle.ReferenceSectionTitleTextColor, HorizontalAlignmentType.Center, true);
                        rml2.Add(l5text);
                        var refSideLimited = new Paragraph();
                        bool multiLink = infographic.ReferenceSection.Links.Count > 1;
                        var refS2TextColor =
                            new RunContentColor() {Color = new WordColor(infographicStyle.ReferenceSectionTextColor)};
                        // Reference text follows the same gathering rule as the middle column:
                        // flush on EndOfParagraph, trailing items dropped, bracketed citations
                        // only with more than one link. Here paragraphs are size 24 and go into
                        // rml3.
                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            var refSection1 = new Run(stext.Text);
                            refSection1.Bold = ExtendedBoolean.False;
                            if (stext.Emphasis)
                            {
                                refSection1.Italic = ExtendedBoolean.False;
                            }

                            refSideLimited.Add(refSection1);

                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(" [" + stext.Citation + "]");
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refSideLimited.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refSideLimited, infographicStyle.ReferenceSectionFont);
                                OfficeWordAPIUtil.ChangeParagraphFontSize(refSideLimited, 24);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(refSideLimited, refS2TextColor);
                                rml3.Add(refSideLimited);
                                refSideLimited = new Paragraph();
                            }
                        }

                        // Links go into rml4 at size 15, after one shared spacing paragraph. They
                        // are numbered only when there is more than one. Unlike the RightSidebar
                        // list, no separate link font is applied.
                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            rml4.Add(secondaryText);
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                rml4.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkTextLimited = new Hyperlink();
                                linkTextLimited.History = ExtendedBoolean.True;
                                linkTextLimited.Target = link;
                                linkTextLimited.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 15;
                                    rL1num.Color = refS2TextColor;
                                    linkTextLimited.Add(rL1num);
                                }

                                var linkRunLimited = new Run(link);
                                linkRunLimited.FontSize = 15;
                                linkRunLimited.Color = refLinkTextColor;
                                linkTextLimited.Add(linkRunLimited);

                                var linkParLimited = new Paragraph();
                                linkParLimited.Add(linkTextLimited);
                                rml4.Add(linkParLimited);
                            }
                        }

                        // With two or more blocks the last one lands at column 1 of row 3. With
                        // exactly two blocks, block 0 spans the middle column and block 1 appears
                        // here.
                        if (infographic.Blocks.Count > 1)
                        {
                            var lastCell = RenderBlock(infographic.Blocks[infographic.Blocks.Count - 1], infographicStyle);
                            rmlHalf.AddCell(lastCell, 1, 3, 1, 1);
                        }

                        // The logo row is centred vertically and gets an empty run when no header
                        // image exists.
                        var lowLogo = new Paragraph();
                        var lowImage = new Run();
                        if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                        {
                            lowImage.Add(Graphics.GetPicture(reportStyle.HeaderImage, 192, 48));
                        }

                        lowLogo.Add(lowImage);
                        rml5.Add(lowLogo);
                        rml5.VerticalAlignment = VerticalAlignmentType.Center;

                        // Six entries for rmlHalf's rows. Power pages change only the first, from
                        // 2022 to 3000.
                        var rmlMarginsTwips = new[] { 2022, 1261, 3438, 2986, 961, 1521 };
                        if (power)
                        {
                            rmlMarginsTwips = new[] { 3000, 1261, 3438, 2986, 961, 1521 };
                        }

                        side.Add(rmlHalf.Build(0, false, rmlMarginsTwips));
                    }
                    else
                    {
                        // Sidebar right
                        // Header, impact cards
                        var lSide = new LayoutTableHelper(8, 2);

                        // RightSidebar side column: lSide has eight rows and two columns. The main
                        // text is in row 1, the result caption in row 2, and the card table in a
                        // cell spanning rows 3–7. A 10% spacer sits at column 1 of row 1.
                        var lSideHeader = new Cell();
                        lSide.AddCell(lSideHeader, 0, 1, 1, 1);

                        var leftBoxes = new Cell();
                        lSide.AddCell(leftBoxes, 0, 2, 1, 1);

                        var lSideEval = new Cell();
                        lSide.AddCell(lSideEval, 0, 7, 1, 1);

                        var rSpacer = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 10) };
                        lSide.AddCell(rSpacer, 1, 1, 1, 1);

                        // Main text
                        foreach (var stext in infographic.MainText)
                        {
                            // Main text lines here are size 20, each its own paragraph.
                            var para = InfographicUtil.GetPara(stext, 20, infographicStyle.TextFont, infographicStyle.TextColor, HorizontalAlignmentType.Left);
                            lSideHeader.Add(para);
                        }

                        // The assessment result caption is upper-cased at 36 and centred, and
                        // appears only when it is non-empty.
                        if (!string.IsNullOrEmpty(infographic.AssessmentResultCaption))
                        {
                            // result caption
                            var resultCaptionText = InfographicUtil.GetPara(infographic.AssessmentResultCaption.ToUpper(),
                                36, infographicStyle.TitleFont,
                                infographicStyle.TextColor, HorizontalAlignmentType.Center, true);
                            leftBoxes.Add(resultCaptionText);
                        }

                        // Impact cards: each card and the colour-key cell get the same four white
                        // single borders. CenterTextBlocks and SetRenderSettingsVariant1 are set
                        // before RenderBlock, so the cards render in that mode, and both stay set
                        // afterwards.
                        if (infographic.Blocks.Count > 0)
                        {
                            var bbTable = new LayoutTableHelper(5, 1);
                            var variantLeft = new LeftBorder();
                            variantLeft.Style = StandardBorderStyle.Single;
                            variantLeft.Color = new WordColor(Color.White);

                            var variantRight = new RightBorder();
                            variantRight.Style = StandardBorderStyle.Single;
                            variantRight.Color = new WordColor(Color.White);

                            var variantTopBlock = new TopBorder();
                            variantTopBlock.Style = StandardBorderStyle.Single;
                            variantTopBlock.Color = new WordColor(Color.White);

                            var variantBottom = new BottomBorder();
                            variantBottom.Style = StandardBorderStyle.Single;
                            variantBottom.Color = new WordColor(Color.White);
                            CenterTextBlocks = true;
                            SetRenderSettingsVariant1();
                            // One card when there is a single block; otherwise every block but the
                            // last, capped at four, because the last block is drawn in the middle
                            // column. For example, 3 blocks give cards 0 and 1, and 7 blocks give
                            // cards 0–3.
                            var impactBlocksToUse = 1;
                            if (infographic.Blocks.Count > 1)
                            {
                                impactBlocksToUse = Math.Min(infographic.Blocks.Count - 1, 4);
                            }

                            // render 1-4 impact cards
                            for (var i = 0; i < impactBlocksToUse; i++)
                            {
                                // Card i takes row i of bbTable's single column, so at most rows
                                // 0–3 are used and row 4 stays free for the colour key.
                                var block = infographic.Blocks[i];
                                var cell = RenderBlock(block, infographicStyle);
                                cell.LeftBorder = variantLeft;
                                cell.RightBorder = variantRight;
                                cell.TopBorder = variantTopBlock;
                                cell.BottomBorder = variantBottom;
                                bbTable.AddCell(cell, 0, i, 1, 1);
                            }

                            // With any ColorKey entries, row 4 gets a centred single-row table
                            // with 120-point left and right cell margins and one cell per entry.
                            if (infographicStyle.ColorKey.Count > 0)
                            {
                                var thirdCell = new Cell();
                                var ckColorTable = new Table();
                                var ckColorRow = new Row();
                                ckColorTable.Add(ckColorRow);
                                ckColorTable.Alignment = HorizontalAlignmentType.Center;
                                ckColorTable.CellRightMargin = new TableWidth(TableWidthUnit.Point, 120);
                                ckColorTable.CellLeftMargin = new TableWidth(TableWidthUnit.Point, 120);
                                thirdCell.Add(ckColorTable);
                                thirdCell.LeftBorder = variantLeft;
                                thirdCell.RightBorder = variantRight;
                                thirdCell.TopBorder = variantTopBlock;
                                thirdCell.BottomBorder = variantBottom;
                                thirdCell.VerticalAlignment = VerticalAlignmentType.Top;
                                bbTable.AddCell(thirdCell, 0, 4, 1, 1);

                                // Each key shows a 10-pixel circle in the key's colour above the
                                // upper-cased key name in that same colour, at size 16 with 60
                                // before it.
                                var colorSize = 5;
                                foreach (var key in infographicStyle.ColorKey)
                                {
                                    var ckImg = InfographicUtil.GetCircleImage(colorSize * 2, key.Value);
                                    var ckPara = InfographicUtil.GetImagePara(colorSize * 2, colorSize * 2,
                                        ckImg);
                                    ckPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                                    var ckText =
                                        InfographicUtil.GetPara(key.Key.ToUpper(), 16, infographicStyle.TextFont, key.Value,
                                            HorizontalAlignmentType.Center);
                                    ckText.Spacing = new Spacing() {Before = 60};

                                    var ckCell = new Cell();
                                    ckCell.Add(ckPara);
                                    ckCell.Add(ckText);
                                    ckColorRow.Add(ckCell);
                                }
                            }

                            // Five entries for bbTable's rows. The four card rows use the same
                            // value as entries 3–6 of cMarginsTwips below (1760, or 1958 on power
                            // pages), and the key row's 870 matches its last entry.
                            var widthAdjust = power ? 1958 : 1760;
                            var bbMarginsTwips = new[]
                            {
                                widthAdjust, widthAdjust, widthAdjust, widthAdjust, 870
                            };

                            var topCell = new Cell();
                            var tableWrapper = bbTable.Build(0, false, bbMarginsTwips);
                            // Only Width.Value is changed on the table Build returned, so the
                            // width unit it set is kept and the number becomes 98.
                            tableWrapper.Width.Value = 98;
                            topCell.Add(tableWrapper);
                            tableWrapper.Alignment = HorizontalAlignmentType.Center;

                            // topCell sits at column 0 and spans rows 3–7.
                            lSide.AddCell(topCell, 0, 3, 1, 5);
                        }

                        // Eight entries for lSide's rows. On power pages the four card rows grow
                        // from 1760 to 1958, matching bbMarginsTwips.
                        var cMarginsTwips = new[] { 1217, 2446, 612, 1760, 1760, 1760, 1760, 870 };
                        if (power)
                        {
                            cMarginsTwips = new[] { 1217, 2446, 612, 1958, 1958, 1958, 1958, 870 };
                        }

                        side.Add(lSide.Build(0, false, cMarginsTwips));
                    }

                    // The five-column band is built with null and added after both columns are
                    // filled.
                    document.Body.Add(midFullTable.Build(0, false, null));
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend)
                {
                    // BottomRowContentWithLegend lower half: lLHalf has two rows and five columns.
                    // Row 0 has 40% cells at columns 1 and 3; the right one holds the reference
                    // title pill. Row 1 holds the main text under the left cell and the reference
                    // section under the right.
                    var lLHalf = new LayoutTableHelper(2, 5);

                    var leftPre = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 40) };
                    lLHalf.AddCell(leftPre, 1, 0, 1, 1);

                    var rightPre = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 40) };
                    lLHalf.AddCell(rightPre, 3, 0, 1, 1);

                    var leftBoxes = new Cell();
                    lLHalf.AddCell(leftBoxes, 1, 1, 1, 1);

                    var refSection = new Cell();
                    lLHalf.AddCell(refSection, 3, 1, 1, 1);

                    // Main text here is size 26, one paragraph per entry.
                    foreach (var stext in infographic.MainText)
                    {
                        var mainText = InfographicUtil.GetPara(stext, 26, infographicStyle.TextFont,
                            infographicStyle.TextColor, HorizontalAlignmentType.Left);
                        leftBoxes.Add(mainText);
                    }

                    // right side
                    {
                        // The pill is drawn 520 × 60 with radius 30 and placed at 260 × 30. The
                        // title run is appended to the pill's own paragraph, which gets exact 400
                        // line spacing and the title font.
                        var refImage =
                            InfographicUtil.GetRoundedRectImageAllCorners(520, 60, 30,
                                infographicStyle.ReferenceSectionBackColor);
                        var refImage2 = InfographicUtil.GetFloatingImagePara(260, 30, refImage, true, false);
                        refImage2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        rightPre.Add(refImage2);

                        var refTitle = new Run(infographic.ReferenceSection.Title?.ToUpper());
                        refTitle.Color = new RunContentColor(new WordColor(infographicStyle.ReferenceSectionTitleTextColor));
                        refTitle.FontSize = 28;
                        refImage2.Add(refTitle);
                        refImage2.Spacing = new Spacing()
                        {
                            LineRule = LineSpacingRule.Exact,
                            Line = 400
                        };
                        OfficeWordAPIUtil.ChangeParagraphFont(refImage2, infographicStyle.ReferenceSectionTitleFont);

                        // Here a reference paragraph starts as a GetPara from its first item,
                        // passing Emphasis as GetPara's last argument. Later items are appended as
                        // size-26 runs. refOther is reset to null on EndOfParagraph, so the next
                        // item starts a new paragraph, and items after the last end marker are
                        // never added.
                        Paragraph refOther = null;
                        // multiLink is true for any non-empty link list here. Even a single link
                        // is numbered "1:", and citations show as bare superscript text at size
                        // 22, with no brackets.
                        var multiLink = infographic.ReferenceSection.Links.Count > 0;
                        var refS2TextColor = new RunContentColor(new WordColor(infographicStyle.ReferenceSectionTextColor));

                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            if (refOther == null)
                            {
                                refOther = InfographicUtil.GetPara(stext.Text, 26, infographicStyle.ReferenceSectionFont,
                                    infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left,
                                    stext.Emphasis);
                            }
                            else
                            {
                                var refSection1 = new Run(stext.Text);
                                refSection1.FontSize = 26;
                                refSection1.Color = refS2TextColor;
                                refOther.Add(refSection1);
                            }

                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(stext.Citation);
                                citationSuper.FontSize = 22;
                                citationSuper.Color = refS2TextColor;
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refOther.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refOther, infographicStyle.ReferenceSectionFont);
                                refSection.Add(refOther);
                                refOther = null;
                            }
                        }

                        // The link block starts with a new empty paragraph rather than the shared
                        // spacing one. Links are size 15 with no separate link font.
                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            refSection.Add(new Paragraph());
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                refSection.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkText = new Hyperlink();
                                linkText.History = ExtendedBoolean.True;
                                linkText.Target = link;
                                linkText.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 15;
                                    rL1num.Color = refS2TextColor;
                                    linkText.Add(rL1num);
                                }

                                var linkRun = new Run(link);
                                linkRun.FontSize = 15;
                                linkRun.Color = refLinkTextColor;
                                linkText.Add(linkRun);

                                var linkPar = new Paragraph();
                                linkPar.Add(linkText);
                                refSection.Add(linkPar);
                            }
                        }
                    }


                    // Two entries for lLHalf's rows. On power pages the second grows from 4336 to
                    // 5215.
                    var totMarginsTwips = new[] { 936, 4336 };
                    if (power)
                    {
                        totMarginsTwips = new[] { 936, 5215 };
                    }


                    document.Body.Add(
                        lLHalf.Build(0, false, totMarginsTwips));
                }
                else if (Layout == RendererLayout.LeftSidebarAltTwoBlock)
                {
                    // LeftSidebarAltTwoBlock lower half: lLHalf has three rows and five columns.
                    // leftPre is at column 1 of row 0 and the title pill spans columns 2–3 of row
                    // 0. The main-text and block table spans rows 1–2 of column 1, the reference
                    // text is at column 3 of row 1, and block 0 or its legend graph is at column 3
                    // of row 2.
                    var lLHalf = new LayoutTableHelper(3, 5);

                    var leftPre = new Cell();
                    lLHalf.AddCell(leftPre, 1, 0, 1, 1);

                    var rightPre = new Cell()
                        { Width = new TableWidth(TableWidthUnit.Percent, 45) };
                    lLHalf.AddCell(rightPre, 2, 0, 2, 1);

                    var rightHeader = new Cell()
                        { Width = new TableWidth(TableWidthUnit.Percent, 40) };
                    lLHalf.AddCell(rightHeader, 1, 1, 1, 2);

                    var rightSidebar = new Cell()
                        { Width = new TableWidth(TableWidthUnit.Percent, 35) };
                    lLHalf.AddCell(rightSidebar, 3, 1, 1, 1);

                    // mainTable has four rows and three columns. A 120-point cell at column 0 of
                    // row 0 holds a tall rounded box, drawn 650 × 1146 with radius 40 and placed
                    // at 325 × 573. The main text goes at column 1 of row 1, a second 120-point
                    // cell at column 2 of row 0, and block 1 at column 1 of row 2.
                    var mainTable = new LayoutTableHelper(4, 3);

                    var spacerSize = 120;
                    var blockPreSpacer = new Cell()
                        { Width = new TableWidth(TableWidthUnit.Point, spacerSize) };
                    mainTable.AddCell(blockPreSpacer, 0, 0, 1, 1);

                    var blockSpacer = InfographicUtil.GetRoundedRectImageAllCorners(650, 1146, 40, infographicStyle.BackgroundColor);
                    var blockPara = InfographicUtil.GetFloatingImagePara(325, 573, blockSpacer, false, false);
                    blockPreSpacer.Add(blockPara);

                    var mainImages = new Cell();
                    mainTable.AddCell(mainImages, 1, 1, 1, 1);

                    var mainSidebar = new Cell()
                        { Width = new TableWidth(TableWidthUnit.Point, spacerSize) };
                    mainTable.AddCell(mainSidebar, 2, 0, 1, 1);

                    foreach (var stext in infographic.MainText)
                    {
                        var mainTextPara = InfographicUtil.GetPara(stext, 24, infographicStyle.TextFont,
                            infographicStyle.TextColor, HorizontalAlignmentType.Left);
                        mainImages.Add(mainTextPara);
                    }

                    // Block 1 is rendered after SetRenderSettingsVariant2, and that variant stays
                    // in effect for block 0 rendered further down.
                    if (infographic.Blocks.Count > 1)
                    {
                        SetRenderSettingsVariant2();
                        var mainBlock = RenderBlock(infographic.Blocks[1], infographicStyle);
                        mainTable.AddCell(mainBlock, 1, 2, 1, 1);
                    }

                    // Four entries for mainTable's rows; the first and last reuse spacerSize
                    // (120).
                    var blocksTableWidths = new[]
                        { spacerSize, 2596, 5749, spacerSize };
                    rightHeader.Add(mainTable.Build(0, false, blocksTableWidths));

                    var refImage =
                        InfographicUtil.GetRoundedRectImageAllCorners(840, 100, 35,
                            infographicStyle.ReferenceSectionBackColor);
                    var refImage2 = InfographicUtil.GetFloatingImagePara(420, 50, refImage, true, false);
                    refImage2.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    rightPre.Add(refImage2);

                    var refTitle = new Run(infographic.ReferenceSection.Title?.ToUpper());
                    refTitle.Color = new RunContentColor(new WordColor(infographicStyle.ReferenceSectionTitleTextColor));
                    refTitle.FontSize = 48;
                    refImage2.Add(refTitle);
                    refImage2.Spacing = new Spacing()
                    {
                        LineRule = LineSpacingRule.Exact,
                        Line = 680
                    };
                    OfficeWordAPIUtil.ChangeParagraphFont(refImage2, infographicStyle.ReferenceSectionTitleFont);

                    // Same gathering as the legend layout, at size 24 into rightSidebar. A
                    // non-empty link list numbers every link and adds bare superscript citations,
                    // and items after the last end marker are dropped.
                    Paragraph refOther = null;
                    var multiLink = infographic.ReferenceSection.Links.Count > 0;
                    var refS2TextColor = new RunContentColor(new WordColor(infographicStyle.ReferenceSectionTextColor));

                    foreach (var stext in infographic.ReferenceSection.Contents)
                    {
                        if (refOther == null)
                        {
                            refOther = InfographicUtil.GetPara(stext.Text, 24,
                                infographicStyle.ReferenceSectionFont,
                                infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left,
                                stext.Emphasis);
                        }
                        else
                        {
                            var refSection1 = new Run(stext.Text);
                            refSection1.FontSize = 24;
                            refSection1.Color = refS2TextColor;
                            refOther.Add(refSection1);
                        }

                        if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                        {
                            var citationSuper = new Run(stext.Citation);
                            citationSuper.FontSize = 22;
                            citationSuper.Color = refS2TextColor;
                            citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                            refOther.Add(citationSuper);
                        }

                        if (stext.EndOfParagraph)
                        {
                            OfficeWordAPIUtil.ChangeParagraphFont(refOther,
                                infographicStyle.ReferenceSectionFont);
                            rightSidebar.Add(refOther);
                            refOther = null;
                        }
                    }

                    if (infographic.ReferenceSection.Links.Count > 0)
                    {
                        rightSidebar.Add(new Paragraph());
                        var refLinkTextColor =
                            new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                        if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                        {
                            var refLink =
                                InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                    infographicStyle.ReferenceSectionFont,
                                    infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                            rightSidebar.Add(refLink);
                        }

                        for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                        {
                            var link = infographic.ReferenceSection.Links[linkNo];

                            var linkText = new Hyperlink();
                            linkText.History = ExtendedBoolean.True;
                            linkText.Target = link;
                            linkText.ToolTip = "Jump to " + link;

                            if (multiLink)
                            {
                                var rL1num = new Run($"{linkNo + 1}:");
                                rL1num.FontSize = 15;
                                rL1num.Color = refS2TextColor;
                                linkText.Add(rL1num);
                            }

                            var linkRun = new Run(link);

                            linkRun.FontSize = 15;
                            linkRun.Color = refLinkTextColor;
                            linkText.Add(linkRun);

                            var linkPar = new Paragraph();
                            linkPar.Add(linkText);
                            rightSidebar.Add(linkPar);
                        }
                    }

                    if (infographic.Blocks.Count > 0)
                    {
                        // Block 0 is rendered after the Variant2 setting above. A
                        // CategoryPercentageBlock is wrapped in a graph table with three rows and
                        // n columns, where n is its colour count: the block spans row 0, a
                        // connector image spans row 1, and each colour gets a legend cell in row
                        // 2. Any other block type is placed directly.
                        var observedRiskBlock = infographic.Blocks[0];
                        var observedRiskCell = RenderBlock(observedRiskBlock, infographicStyle);

                        if (observedRiskBlock is CategoryPercentageBlock)
                        {
                            var categoryColors = (observedRiskBlock as CategoryPercentageBlock).Colors;
                            var graphTable = new LayoutTableHelper(3, categoryColors.Count);
                            graphTable.AddCell(observedRiskCell, 0, 0, categoryColors.Count, 1);

                            var legendCell = new Cell();
                            graphTable.AddCell(legendCell, 0, 1, categoryColors.Count, 1);
                            var legItemW = 284;
                            var legItemH = 40;
                            // The connector image is drawn at 568 × 80 and placed at 284 × 40.
                            // GetLegendConnectorImage receives the colour count and
                            // ReferenceSectionTextColor.
                            var legConnector = GetLegendConnectorImage(legItemW * 2, legItemH * 2, categoryColors.Count,
                                infographicStyle.ReferenceSectionTextColor);

                            var legPara = InfographicUtil.GetFloatingImagePara(legItemW, legItemH, legConnector, true, false);
                            legendCell.Add(legPara);

                            for (int i = 0; i < categoryColors.Count; i++)
                            {
                                // Legend cell widths use integer division: 3 colours give 33%
                                // each, and 7 give 14%.
                                var ckz = new Cell()
                                    {Width = new TableWidth(TableWidthUnit.Percent, 100 / categoryColors.Count)};

                                var key = categoryColors[i];
                                var ckImg = InfographicUtil.GetCircleImage(30, key.Value);
                                // Each legend circle is drawn 30 pixels wide and placed at 22 ×
                                // 22. Its label follows after an empty paragraph, at 24, in
                                // ReferenceSectionTextColor.
                                var ckPara = InfographicUtil.GetImagePara(22, 22, ckImg);
                                ckPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                                ckz.Add(ckPara);
                                ckz.Add(new Paragraph());

                                key = categoryColors[i];

                                var ckText = InfographicUtil.GetPara(key.Key, 24, infographicStyle.TextFont,
                                    infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Center);
                                ckz.Add(ckText);
                                graphTable.AddCell(ckz, i, 2, 1, 1);
                            }

                            var graphShellCell = new Cell();
                            // Three entries for the graph table's rows; only the legend-label row
                            // gets a non-zero value.
                            var graphTableWidth = new[] { 0, 400, 0 };
                            graphShellCell.Add(graphTable.Build(0, false, graphTableWidth));
                            lLHalf.AddCell(graphShellCell, 3, 2, 1, 1);
                        }
                        else
                        {
                            lLHalf.AddCell(observedRiskCell, 3, 2, 1, 1);
                        }
                    }

                    // Three entries for lLHalf's rows. On power pages the second grows from 3343
                    // to 4024 and the third from 5329 to 6415.
                    var lastMarginsTwips = new[] { 1296, 3343, 5329 };
                    if (power)
                    {
                        lastMarginsTwips = new[] { 1296, 4024, 6415 };
                    }


                    document.Body.Add(lLHalf.Build(0, false, lastMarginsTwips));
                }
                else
                {
                    // TEXTLEFT TWO COLUMN, TEXTHIGH TWO COLUMN, LIMITED BOTTOM + RIGHT TEXT BOX
                    var lowerHalf = new LayoutTableHelper(1, 2);
                    // top sub-column
                    var lowerHalfLeft = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 50) };
                    // Remaining layouts, including any Layout value not matched above: lowerHalf
                    // has two columns, 50/50, or 55/45 on power pages. The left column holds
                    // blocks or text; the right holds the risk circles, reference section and
                    // logo.
                    var lowerHalfRight = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 50) };

                    if (power)
                    {
                        lowerHalfLeft.Width = new TableWidth(TableWidthUnit.Percent, 55);
                        lowerHalfRight.Width = new TableWidth(TableWidthUnit.Percent, 45);
                    }

                    lowerHalf.AddCell(lowerHalfLeft, 0, 0, 1, 1);
                    lowerHalf.AddCell(lowerHalfRight, 1, 0, 1, 1);

                    // combinedScreenTable has three rows and three columns. Row 0 holds the 80%
                    // risk cell at column 1 between 10% separators (one instance) at columns 0 and
                    // 2. screenContent sits in row 1, and the logo spans all three columns of row
                    // 2.
                    var combinedScreenTable = new LayoutTableHelper(3, 3);

                    // risk meter
                    var limTextUpGraph = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 80) };
                    combinedScreenTable.AddCell(limTextUpGraph, 1, 0, 1, 1);

                    // Logo region
                    var limitedImgerary = new Cell();
                    combinedScreenTable.AddCell(limitedImgerary, 0, 2, 3, 1);

                    var leftSep = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 10) };
                    combinedScreenTable.AddCell(leftSep, 0, 0, 1, 1);
                    combinedScreenTable.AddCell(leftSep, 2, 0, 1, 1);

                    var screenContent = new Cell();

                    // screenContent spans columns 0–1 of row 1 in most layouts.
                    // LimitedContentBottomRow uses column 1 only.
                    if (Layout != RendererLayout.LimitedContentBottomRow)
                    {
                        combinedScreenTable.AddCell(screenContent, 0, 1, 2, 1);
                    }
                    else
                    {
                        combinedScreenTable.AddCell(screenContent, 1, 1, 1, 1);
                    }

                    // inGlobeNow, true only for TextHighTwoColumn, is passed as
                    // GetRiskMeterCircles' last argument. The returned size is used as-is for the
                    // image paragraph.
                    var inGlobeNow = Layout == RendererLayout.TextHighTwoColumn;

                    var riskImgTwo = GetRiskMeterCircles(infographic, out int sizeW, out int sizeH, inGlobeNow);
                    var imgParaTwo = InfographicUtil.GetImagePara(sizeW, sizeH, riskImgTwo);
                    imgParaTwo.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    limTextUpGraph.Add(imgParaTwo);

                    // LimitedContentBottomRow gets no logo here; its logo goes into the addendum
                    // table at the end of the page.
                    if (Layout != RendererLayout.LimitedContentBottomRow)
                    {
                        var lowLogoTwo = new Paragraph();
                        var lowImageTwo = new Run();
                        if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                        {
                            lowImageTwo.Add(Graphics.GetPicture(reportStyle.HeaderImage, 192, 48));
                        }
                        lowLogoTwo.Add(lowImageTwo);
                        lowLogoTwo.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        limitedImgerary.Add(lowLogoTwo);
                        limitedImgerary.VerticalAlignment = VerticalAlignmentType.Center;
                    }

                    // TextHighTwoColumn reference section: the title at 48, centred, then spacing,
                    // then reference paragraphs at 24 under the same gathering rule. That rule
                    // flushes on EndOfParagraph, drops trailing items and uses bracketed citations
                    // only with several links. Another spacing paragraph and the links at 15
                    // follow.
                    if (Layout == RendererLayout.TextHighTwoColumn)
                    {
                        // Section
                        var refSectionName =
                            InfographicUtil.GetPara(infographic.ReferenceSection.Title.ToUpper(), 48,
                                infographicStyle.ReferenceSectionTitleFont,
                                infographicStyle.ReferenceSectionTitleTextColor, HorizontalAlignmentType.Center);
                        screenContent.Add(refSectionName);

                        screenContent.Add(secondaryText);
                        var refSideParagraph = new Paragraph();
                        bool multiLink = infographic.ReferenceSection.Links.Count > 1;
                        var refS2TextColor = new RunContentColor
                            {Color = new WordColor(infographicStyle.ReferenceSectionTextColor)};
                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            var refSection1 = new Run(stext.Text);
                            if (stext.Emphasis)
                            {
                                refSection1.Bold = ExtendedBoolean.False;
                            }

                            refSideParagraph.Add(refSection1);

                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(" [" + stext.Citation + "]");
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refSideParagraph.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refSideParagraph, infographicStyle.ReferenceSectionFont);
                                OfficeWordAPIUtil.ChangeParagraphFontSize(refSideParagraph, 24);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(refSideParagraph, refS2TextColor);
                                screenContent.Add(refSideParagraph);
                                refSideParagraph = new Paragraph();
                            }
                        }

                        screenContent.Add(secondaryText);

                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                screenContent.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkTextSide = new Hyperlink();
                                linkTextSide.History = ExtendedBoolean.True;
                                linkTextSide.Target = link;
                                linkTextSide.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 15;
                                    rL1num.Color = refS2TextColor;
                                    linkTextSide.Add(rL1num);
                                }

                                var linkRunSide = new Run(link);
                                linkRunSide.FontSize = 15;
                                linkRunSide.Color = refLinkTextColor;
                                linkTextSide.Add(linkRunSide);

                                var linkParaSide = new Paragraph();
                                linkParaSide.Add(linkTextSide);
                                screenContent.Add(linkParaSide);
                            }
                        }

                        // Three entries for combinedScreenTable's rows. On power pages the first
                        // drops from 4985 to 4965 and the second grows from 4595 to 5602.
                        var twoUpgraphTwips = new[] { 4985, 4595, 1000 };
                        if (power)
                        {
                            twoUpgraphTwips = new[] { 4965, 5602, 1000 };
                        }


                        lowerHalfRight.Add(
                            combinedScreenTable.Build(0, false, twoUpgraphTwips));
                    }
                    else if (Layout == RendererLayout.TextLeftTwoColumn)
                    {
                        // Three widths for GetBlocksTable, summing to 2103 + 2103 + 2104 = 6310,
                        // which is also the second entry of twoLeftRefTwips below. On power pages
                        // both become 7297 (2432 + 2432 + 2433).
                        var blocks4Widths = new[] { 2103, 2103, 2104 };
                        if (power)
                        {
                            blocks4Widths = new[] { 2432, 2432, 2433 };
                        }

                        var blocksTable = GetBlocksTable(infographic, infographicStyle, blocks4Widths);
                        screenContent.Add(blocksTable);

                        var twoLeftRefTwips = new[] { 3270, 6310, 1000 };
                        if (power)
                        {
                            twoLeftRefTwips = new[] { 3270, 7297, 1000 };
                        }

                        lowerHalfRight.Add(
                            combinedScreenTable.Build(0, false, twoLeftRefTwips));
                    }
                    else if (Layout == RendererLayout.LimitedContentBottomRow)
                    {
                        // Image box
                        var textBlockImgBkg = InfographicUtil.GetRoundedRectImageAllCorners(500, 80, 40, infographicStyle.BackgroundColor);
                        // The pill is drawn 500 × 80 with radius 40 and placed at 250 × 40. Its
                        // paragraph receives a "  |" run at size 40 in BackgroundColor, the pill's
                        // own colour, followed by the title run at 24.
                        var textBgPara = InfographicUtil.GetFloatingImagePara(250, 40, textBlockImgBkg, false, false);
                        screenContent.Add(textBgPara);

                        var textBoxUnique = new Run(infographic.ReferenceSection.Title?.ToUpper());
                        textBoxUnique.Color = new RunContentColor(new WordColor(infographicStyle.ReferenceSectionTitleTextColor));
                        textBoxUnique.FontSize = 24;

                        var textBoxLine = new Run("  |");
                        textBoxLine.Color = new RunContentColor(new WordColor(infographicStyle.BackgroundColor));
                        textBoxLine.FontSize = 40;
                        textBgPara.Add(textBoxLine);
                        textBgPara.Add(textBoxUnique);
                        OfficeWordAPIUtil.ChangeParagraphFont(textBgPara, infographicStyle.ReferenceSectionTitleFont);

                        // Two empty paragraphs separate the pill from the reference text, which
                        // follows the same gathering rule at size 24.
                        screenContent.Add(new Paragraph());
                        screenContent.Add(new Paragraph());
                        var refSideParagraph = new Paragraph();
                        bool multiLink = infographic.ReferenceSection.Links.Count > 1;
                        var refS2TextColor = new RunContentColor
                            {Color = new WordColor(infographicStyle.ReferenceSectionTextColor)};
                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            var refSection1 = new Run(stext.Text);
                            if (stext.Emphasis)
                            {
                                refSection1.Bold = ExtendedBoolean.False;
                            }

                            refSideParagraph.Add(refSection1);

                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(" [" + stext.Citation + "]");
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refSideParagraph.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refSideParagraph, infographicStyle.ReferenceSectionFont);
                                OfficeWordAPIUtil.ChangeParagraphFontSize(refSideParagraph, 24);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(refSideParagraph, refS2TextColor);
                                screenContent.Add(refSideParagraph);
                                refSideParagraph = new Paragraph();
                            }
                        }

                        screenContent.Add(secondaryText);

                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                screenContent.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkTextSide = new Hyperlink();
                                linkTextSide.History = ExtendedBoolean.True;
                                linkTextSide.Target = link;
                                linkTextSide.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 15;
                                    rL1num.Color = refS2TextColor;
                                    linkTextSide.Add(rL1num);
                                }

                                var linkRunSide = new Run(link);
                                linkRunSide.FontSize = 15;
                                linkRunSide.Color = refLinkTextColor;
                                linkTextSide.Add(linkRunSide);

                                var linkParaSide = new Paragraph();
                                linkParaSide.Add(linkTextSide);
                                screenContent.Add(linkParaSide);
                            }
                        }

                        // Three entries for combinedScreenTable's rows, with 0 for the logo row
                        // this layout leaves empty. On power pages the second grows from 4509 to
                        // 5214.
                        var limitSectionTwips = new[] { 4163, 4509, 0 };
                        if (power)
                        {
                            limitSectionTwips = new[] { 4163, 5214, 0 };
                        }

                        lowerHalfRight.Add(
                            combinedScreenTable.Build(0, false, limitSectionTwips));
                    }

                    // innerLowerTable has two rows and three columns. Row 0 has 10% cells (one
                    // instance) at columns 0 and 2 around the 80% assessCategories cell. The
                    // layout-specific content goes at column 1 of row 1.
                    var innerLowerTable = new LayoutTableHelper(2, 3);

                    var leftLineShade = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 10) };
                    innerLowerTable.AddCell(leftLineShade, 0, 0, 1, 1);
                    innerLowerTable.AddCell(leftLineShade, 2, 0, 1, 1);

                    // Actual content
                    var assessCategories = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 80) };
                    innerLowerTable.AddCell(assessCategories, 1, 0, 1, 1);

                    if (Layout == RendererLayout.TextHighTwoColumn)
                    {
                        // Four widths for GetBlocksTable. On power pages the three block entries
                        // sum to 3 × 3478 = 10434, the same as the second entry of fourUpTwips
                        // below.
                        var blocks4Widths = new[] { 1000, 3193, 3193, 3194 };
                        if (power)
                        {
                            blocks4Widths = new[] { 1000, 3478, 3478, 3478 };
                        }
                        var blocksTable = GetBlocksTable(infographic, infographicStyle, blocks4Widths);
                        var assessCategoriesCell = new Cell();
                        assessCategoriesCell.Add(blocksTable);
                        innerLowerTable.AddCell(assessCategoriesCell, 1, 1, 1, 1);

                        var fourUpTwips = new[] { 1000, 9418 };
                        if (power)
                        {
                            fourUpTwips = new[] { 1000, 10434 };
                        }
                        // 4 across for 1 per page
                        lowerHalfLeft.Add(innerLowerTable.Build(0, false, fourUpTwips));
                    }
                    else if (Layout == RendererLayout.TextLeftTwoColumn)
                    {
                        // leftSideTable has five rows and four columns. Row 0 holds the warning
                        // circle (column 0), the pill with its dotted line (column 1) and the main
                        // text title (column 2). Column 2 then carries the main text, the
                        // reference title, the reference text and the links down rows 1–4, while
                        // column 1 holds an empty 500-point cell and the reference pill.
                        var leftSideTable = new LayoutTableHelper(5, 4);

                        var leftImageBackdrop = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 400) };
                        var leftTextBox = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 500) };
                        var leftBoxRow2 = new Cell();
                        var leftBoxRow2r = new Cell();
                        var leftPre1 = new Cell();
                        var leftPre2 = new Cell();
                        var leftEnd1 = new Cell();
                        var leftEnd2 = new Cell();
                        var leftEnd3 = new Cell();

                        leftSideTable.AddCell(leftImageBackdrop, 0, 0, 1, 1);
                        leftSideTable.AddCell(leftBoxRow2, 1, 0, 1, 1);
                        leftSideTable.AddCell(leftBoxRow2r, 2, 0, 1, 1);
                        leftSideTable.AddCell(leftTextBox, 1, 1, 1, 1);
                        leftSideTable.AddCell(leftPre1, 2, 1, 1, 1);
                        leftSideTable.AddCell(leftPre2, 1, 2, 1, 1);
                        leftSideTable.AddCell(leftEnd1, 2, 2, 1, 1);
                        leftSideTable.AddCell(leftEnd2, 2, 3, 1, 1);
                        leftSideTable.AddCell(leftEnd3, 2, 4, 1, 1);

                        // The pill is drawn 600 × 120 with right corners of radius 60, copied onto
                        // an 800 × 120 canvas. A white dotted line runs from (600, 60) to (600 +
                        // bkgImageHeight, 110): x = 720 by default, or 760 on power pages. The
                        // canvas is shown at 400 × 60.
                        var bkgImageWidth = 300;
                        var bkgImageHeight = power ? 160 : 120;
                        var bkgTextBlockImg = InfographicUtil.GetRoundedRectImageRightCorners(bkgImageWidth * 2, 120, 60,
                            infographicStyle.BackgroundColor);
                        var bkgTextBgImg = new Bitmap(bkgImageWidth * 2 + 200, 120);
                        InfographicUtil.OverlayCompositeImage(bkgTextBgImg, bkgTextBlockImg, 0, 0, 1, 1, 1f);
                        InfographicUtil
                            .DrawDottedLine(bkgTextBgImg,
                                new Point(bkgImageWidth * 2, 60),
                                new Point(bkgImageWidth * 2 + bkgImageHeight, 110), 4, 30,
                                Color.White, true, 18);

                        var textBgPara = InfographicUtil.GetFloatingImagePara(bkgImageWidth + 100, 60, bkgTextBgImg,
                            false, false);
                        leftBoxRow2.Add(textBgPara);

                        // The warning badge is a 78-pixel circle with the alert-triangle resource
                        // composited at (20, 30), placed at 55 × 55.
                        var warningCircle = InfographicUtil.GetCircleImage(78, Color.White, 10,
                            Color.FromArgb(66, 65, 67));
                        InfographicUtil.OverlayCompositeImage(warningCircle, Resources.infographics_alert_triangle, 20, 30, 1f, 1f,
                            1f);
                        var warningCircle2 = InfographicUtil.GetFloatingImagePara(55, 55,
                            warningCircle, false, true);
                        leftImageBackdrop.Add(warningCircle2);

                        var leftPre1per = InfographicUtil.GetPara(infographic.MainTextTitle?.ToUpper(), 24,
                            infographicStyle.TitleFont,
                            infographicStyle.TitleColor, HorizontalAlignmentType.Left);
                        leftBoxRow2r.Add(leftPre1per);
                        leftBoxRow2r.VerticalAlignment = VerticalAlignmentType.Top;

                        // The reference pill is drawn 600 × 90 with radius 45 and placed at 300 ×
                        // 45.
                        var refBoxImageWidth = bkgImageWidth * 2;
                        var refBoxImageHeight = 90;
                        var bkgRefTextBlockImg =
                            InfographicUtil.GetRoundedRectImageAllCorners(refBoxImageWidth, refBoxImageHeight,
                                refBoxImageHeight / 2,
                                infographicStyle.BackgroundColor);
                        var bkgRefTextBgImg = InfographicUtil.GetFloatingImagePara(bkgImageWidth, refBoxImageHeight / 2,
                            bkgRefTextBlockImg,
                            false, false);
                        leftPre2.Add(bkgRefTextBgImg);

                        var leftEnd1per = InfographicUtil.GetPara(infographic.ReferenceSection.Title?.ToUpper(), 24,
                            infographicStyle.TitleFont,
                            infographicStyle.TitleColor, HorizontalAlignmentType.Left);
                        leftEnd1.Add(leftEnd1per);
                        leftEnd1.VerticalAlignment = VerticalAlignmentType.Top;

                        leftPre1.Add(new Paragraph());

                        foreach (var stext in infographic.MainText)
                        {
                            var mainTextPara = InfographicUtil.GetPara(stext, 21, infographicStyle.TextFont,
                                infographicStyle.TextColor, HorizontalAlignmentType.Left);
                            leftPre1.Add(mainTextPara);
                        }

                        leftEnd2.Add(new Paragraph());
                        // Reference text uses the same gathering rule at size 24 and goes into
                        // leftEnd2 after one empty paragraph.
                        var refTextPara = new Paragraph();
                        bool multiLink = infographic.ReferenceSection.Links.Count > 1;
                        var refS2TextColor = new RunContentColor
                            {Color = new WordColor(infographicStyle.ReferenceSectionTextColor)};
                        foreach (var stext in infographic.ReferenceSection.Contents)
                        {
                            var refSection1 = new Run(stext.Text);
                            if (stext.Emphasis)
                            {
                                refSection1.Bold = ExtendedBoolean.False;
                            }

                            refTextPara.Add(refSection1);

                            if (multiLink && !string.IsNullOrEmpty(stext.Citation))
                            {
                                var citationSuper = new Run(" [" + stext.Citation + "]");
                                citationSuper.VerticalAlignment = VerticalAlignment.Superscript;
                                refTextPara.Add(citationSuper);
                            }

                            if (stext.EndOfParagraph)
                            {
                                OfficeWordAPIUtil.ChangeParagraphFont(refTextPara, infographicStyle.ReferenceSectionFont);
                                OfficeWordAPIUtil.ChangeParagraphFontSize(refTextPara, 24);
                                OfficeWordAPIUtil.ChangeParagraphTextColor(refTextPara, refS2TextColor);
                                leftEnd2.Add(refTextPara);
                                refTextPara = new Paragraph();
                            }
                        }

                        // Links go into leftEnd3 at size 15, after an optional lead-in, and are
                        // numbered only with more than one link.
                        if (infographic.ReferenceSection.Links.Count > 0)
                        {
                            var refLinkTextColor =
                                new RunContentColor(new WordColor(infographicStyle.ReferenceSectionLinkTextColor));
                            if (!string.IsNullOrEmpty(infographic.ReferenceSection.ReferenceLinkText))
                            {
                                var refLink =
                                    InfographicUtil.GetPara(infographic.ReferenceSection.ReferenceLinkText, 15,
                                        infographicStyle.ReferenceSectionFont,
                                        infographicStyle.ReferenceSectionTextColor, HorizontalAlignmentType.Left);
                                leftEnd3.Add(refLink);
                            }

                            for (var linkNo = 0; linkNo < infographic.ReferenceSection.Links.Count; linkNo++)
                            {
                                var link = infographic.ReferenceSection.Links[linkNo];

                                var linkTextSide = new Hyperlink();
                                linkTextSide.History = ExtendedBoolean.True;
                                linkTextSide.Target = link;
                                linkTextSide.ToolTip = "Jump to " + link;

                                if (multiLink)
                                {
                                    var rL1num = new Run($"{linkNo + 1}:");
                                    rL1num.FontSize = 15;
                                    rL1num.Color = refS2TextColor;
                                    linkTextSide.Add(rL1num);
                                }

                                var linkRunSide = new Run(link);
                                linkRunSide.FontSize = 15;
                                linkRunSide.Color = refLinkTextColor;
                                linkTextSide.Add(linkRunSide);

                                var linkParaSide = new Paragraph();
                                linkParaSide.Add(linkTextSide);
                                leftEnd3.Add(linkParaSide);
                            }
                        }

                        // Five entries for leftSideTable's rows. On power pages the second and
                        // fourth grow from 2784 and 2783 to 3292 and 3291.
                        var limLeftTwips = new[] { 884, 2784, 663, 2783, 1000 };
                        if (power)
                        {
                            limLeftTwips = new[] { 884, 3292, 663, 3291, 1000 };
                        }

                        var fourDownSection = new Cell();
                        fourDownSection.Add(leftSideTable.Build(0, false, limLeftTwips));
                        innerLowerTable.AddCell(fourDownSection, 1, 1, 1, 1);

                        // Two entries for innerLowerTable's rows. On power pages the second grows
                        // from 8114 to 9130.
                        var fourDownTwips = new[] { 2304, 8114 };
                        if (power)
                        {
                            fourDownTwips = new[] { 2304, 9130 };
                        }

                        lowerHalfLeft.Add(innerLowerTable.Build(0, false,
                            fourDownTwips));
                    }
                    else if (Layout == RendererLayout.LimitedContentBottomRow)
                    {
                        // assessCell has three rows and three columns. Row 0 holds a 557-point
                        // cell at column 0 and a cell at column 2 that is 371 points wide, or 756
                        // on power pages. The title goes at column 1 of row 1 and the main text at
                        // column 1 of row 2.
                        var assessCell = new LayoutTableHelper(3, 3);
                        var limitedSpacerOne = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 557) };
                        assessCell.AddCell(limitedSpacerOne, 0, 0, 1, 1);
                        var smallTextBoxWidth = 371;
                        if (power)
                        {
                            smallTextBoxWidth = 756;
                        }
                        var limitTextBoxOne = new Cell() { Width = new TableWidth(TableWidthUnit.Point, smallTextBoxWidth) };
                        assessCell.AddCell(limitTextBoxOne, 2, 0, 1, 1);

                        var limitedLowerLeftImg = new Cell();
                        var limitedLowerRightText = new Cell();
                        assessCell.AddCell(limitedLowerLeftImg, 1, 1, 1, 1);
                        assessCell.AddCell(limitedLowerRightText, 1, 2, 1, 1);

                        var assessWidths = new[] { 667, 1000, 1898 };

                        assessCategories.Add(assessCell.Build(0, false, assessWidths));

                        // The main text title is split after its first word. That word is shown in
                        // HeaderTextAccentColor2 and the rest, taken by Substring after the first
                        // space, in TitleColor, both at 36 and centred. "critical findings
                        // summary" gives "CRITICAL" above "FINDINGS SUMMARY". A one-word title is
                        // a single paragraph in TitleColor.
                        if (!string.IsNullOrEmpty(infographic.MainTextTitle))
                        {
                            var constantTextOne = infographic.MainTextTitle.Split(' ');

                            if (constantTextOne.Length > 1)
                            {
                                var textBlockOne = constantTextOne[0];
                                var textBlockTwo = infographic.MainTextTitle.Substring(textBlockOne.Length + 1);
                                var limitedHalfTextOne = InfographicUtil.GetPara(textBlockOne.ToUpper(), 36,
                                    infographicStyle.TitleFont,
                                    infographicStyle.HeaderTextAccentColor2, HorizontalAlignmentType.Center);
                                var limitedHalfTextTwo = InfographicUtil.GetPara(textBlockTwo.ToUpper(), 36,
                                    infographicStyle.TitleFont,
                                    infographicStyle.TitleColor, HorizontalAlignmentType.Center);
                                limitedLowerLeftImg.Add(limitedHalfTextOne);
                                limitedLowerLeftImg.Add(limitedHalfTextTwo);
                            }
                            else
                            {
                                Paragraph limitedHalfTexfinitet =
                                    InfographicUtil.GetPara(infographic.MainTextTitle.ToUpper(), 36,
                                        infographicStyle.TitleFont,
                                        infographicStyle.TitleColor, HorizontalAlignmentType.Center);
                                limitedLowerLeftImg.Add(limitedHalfTexfinitet);
                            }
                        }


                        // Main text lines here are size 20 and fill column 1 of row 2.
                        foreach (var stext in infographic.MainText)
                        {
                            var mainTextPara = InfographicUtil.GetPara(stext, 20, infographicStyle.TextFont,
                                infographicStyle.TextColor, HorizontalAlignmentType.Left);
                            limitedLowerRightText.Add(mainTextPara);
                        }

                        // limTextLowGraph is a single row: a 400-point warning badge, a 500-point
                        // pill drawn 600 × 120 with radius 50 and placed at 300 × 50, then the
                        // upper-cased assessment caption at 24. A null caption reaches GetPara as
                        // null.
                        var limTextLowGraph = new LayoutTableHelper(1, 3);
                        var limTextLeft = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 400) };
                        var limTextRight = new Cell() { Width = new TableWidth(TableWidthUnit.Point, 500) };
                        var limTextBoxThree = new Cell();
                        limTextLowGraph.AddCell(limTextLeft, 0, 0, 1, 1);
                        limTextLowGraph.AddCell(limTextRight, 1, 0, 1, 1);
                        limTextLowGraph.AddCell(limTextBoxThree, 2, 0, 1, 1);

                        var limTextBkgTextWidth = 300;
                        var limTextBkgTextHeight = 50;
                        var limTextBkgText = InfographicUtil.GetRoundedRectImageRightCorners(limTextBkgTextWidth * 2, 120,
                            limTextBkgTextHeight, infographicStyle.BackgroundColor);
                        var limTextBkgHeight = InfographicUtil.GetFloatingImagePara(limTextBkgTextWidth, limTextBkgTextHeight,
                            limTextBkgText, false, false);
                        limTextRight.Add(limTextBkgHeight);
                        limTextRight.VerticalAlignment = VerticalAlignmentType.Top;

                        // This badge uses Color.Gray for the third GetCircleImage colour, where
                        // the TextLeftTwoColumn badge uses a specific ARGB value.
                        var warningCircle = InfographicUtil.GetCircleImage(78, Color.White, 10, Color.Gray);
                        InfographicUtil.OverlayCompositeImage(warningCircle, Resources.infographics_alert_triangle, 20, 30, 1f, 1f,
                            1f);
                        var warningCircle2 = InfographicUtil.GetFloatingImagePara(55, 55,
                            warningCircle, false, true);
                        limTextLeft.Add(warningCircle2);

                        var limTextCaboose =
                            InfographicUtil.GetPara(infographic.AssessmentResultCaption?.ToUpper(), 24,
                                infographicStyle.TitleFont,
                                infographicStyle.TitleColor, HorizontalAlignmentType.Left);
                        limTextBoxThree.Add(limTextCaboose);
                        limTextBoxThree.VerticalAlignment = VerticalAlignmentType.Top;

                        var limTextLowArea = new Cell();
                        limTextLowArea.Add(limTextLowGraph.Build(0, false, new int[] { 761 }));
                        limTextLowArea.VerticalAlignment = VerticalAlignmentType.Center;
                        innerLowerTable.AddCell(limTextLowArea, 1, 1, 1, 1);
                        // Two entries: 6000 and the remainder 8672 − 6000 = 2672, or 9377 − 6000 =
                        // 3377 on power pages, so they sum to 8672 or 9377.
                        var limT4Widths = new[]
                            { 6000, 8672 - 6000 };
                        if (power)
                        {
                            limT4Widths = new[]
                            {
                                6000, 9377 - 6000
                            };
                        }

                        lowerHalfLeft.Add(innerLowerTable.Build(0, false, limT4Widths));
                    }

                    // lowerHalf is built with null after both of its columns are filled.
                    document.Body.Add(lowerHalf.Build(0, false, null));
                }

                // LimitedContentBottomRow adds an addendum table after an empty paragraph. It has
                // a 5% cell at column 0 of row 0, the 30% logo cell at column 4 of row 1, and the
                // horizontal block table spanning three columns and two rows from column 1 of row
                // 0.
                if (Layout == RendererLayout.LimitedContentBottomRow)
                {
                    document.Body.Add(new Paragraph());
                    var lowerAddendumTable = new LayoutTableHelper(2, 5);

                    var loweraddSpacer1 = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 5) };

                    var lowerHelperCellA = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 30) };

                    lowerAddendumTable.AddCell(loweraddSpacer1, 0, 0, 1, 1);
                    lowerAddendumTable.AddCell(lowerHelperCellA, 4, 1, 1, 1);

                    var lowerAddendumIcons = new Paragraph();

                    var ggImageUteLp = new Run();
                    if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
                    {
                        ggImageUteLp.Add(Graphics.GetPicture(reportStyle.HeaderImage, 192, 48));
                    }
                    lowerAddendumIcons.Add(ggImageUteLp);
                    lowerAddendumIcons.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    lowerHelperCellA.Add(lowerAddendumIcons);

                    // blocks2Widths is passed to GetBlocksTableHorizontal and is also used as the
                    // addendum's two-entry Build array.
                    var blocks2Widths = new[] { 1581, 1581 };

                    var blocksTableHoriz = GetBlocksTableHorizontal(infographic, infographicStyle, blocks2Widths);
                    var limitedColAssesCell = new Cell();
                    limitedColAssesCell.Add(blocksTableHoriz);
                    lowerAddendumTable.AddCell(limitedColAssesCell, 1, 0, 3, 2);

                    document.Body
                        .Add(lowerAddendumTable.Build(0, false, blocks2Widths));
                }
                else if (Layout == RendererLayout.BottomRowContentWithLegend)
                {
                    document.Body.Add(new Paragraph());

                    // BottomRowContentWithLegend addendum, after an empty paragraph: up to three
                    // blocks in a seven-column row. A colour legend follows when one of them
                    // supplies colours.
                    List<KeyValuePair<string, Color>> bottomPanelBlocksX = null;
                    var ultimateBottom = new LayoutTableHelper(1, 7);

                    var bottomSepX = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 5) };
                    var bottomSepY = new Cell() { Width = new TableWidth(TableWidthUnit.Percent, 10) };
                    ultimateBottom.AddCell(bottomSepX, 0, 0, 1, 1);
                    ultimateBottom.AddCell(bottomSepX, 6, 0, 1, 1);
                    ultimateBottom.AddCell(bottomSepY, 2, 0, 1, 1);
                    ultimateBottom.AddCell(bottomSepY, 4, 0, 1, 1);

                    // Block i goes at column 2i + 1 (1, 3 or 5) at 23% width, between 5% outer
                    // separators and 10% inner ones: 2·5 + 2·10 + 3·23 = 99%. Each separator cell
                    // instance is registered at two positions.
                    var goblinSize = Math.Min(3, infographic.Blocks.Count);
                    for (var i = 0; i < goblinSize; i++)
                    {
                        var shortI = i * 2 + 1;
                        var block = infographic.Blocks[i];
                        var blockCell = RenderBlock(block, infographicStyle);
                        blockCell.Width = new TableWidth(TableWidthUnit.Percent, 23);
                        ultimateBottom.AddCell(blockCell, shortI, 0, 1, 1);
                        // The legend takes the Colors of the first CategoryPercentageBlock with a
                        // non-null list among these blocks; later category blocks do not replace
                        // it.
                        if (bottomPanelBlocksX == null && block is CategoryPercentageBlock)
                        {
                            var catBlock = block as CategoryPercentageBlock;
                            if (catBlock.Colors != null)
                            {
                                bottomPanelBlocksX = catBlock.Colors;
                            }
                        }
                    }

                    var ultimateTableWidth = new[] { 3667 };

                    document.Body.Add(ultimateBottom.Build(0, false, ultimateTableWidth));

                    // The legend is a divider (a 100 × 10 bitmap placed at 600 × 1) followed by a
                    // single-row table with one cell per colour at 100 / n percent. Four colours
                    // give 25%. Each cell has a circle drawn 50 wide and placed at 25 × 25, plus a
                    // bold label at 20.
                    if (bottomPanelBlocksX != null)
                    {
                        document.Body.Add(new Paragraph());
                        var bottomDivider = InfographicUtil.GetRectangleImage(100, 10, infographicStyle.BackgroundColor);
                        var priceDivider = InfographicUtil.GetImagePara(600, 1, bottomDivider);
                        priceDivider.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                        document.Body.Add(priceDivider);

                        document.Body.Add(new Paragraph());
                        var temBlahTable = new LayoutTableHelper(1, bottomPanelBlocksX.Count);

                        var pPercentWidth = 100 / bottomPanelBlocksX.Count;

                        for (var i = 0; i < bottomPanelBlocksX.Count; i++)
                        {
                            var ckz = new Cell()
                                { Width = new TableWidth(TableWidthUnit.Percent, pPercentWidth) };

                            var key = bottomPanelBlocksX[i];
                            var ckImg = InfographicUtil.GetCircleImage(50, key.Value);
                            var ckPara = InfographicUtil.GetImagePara(25, 25, ckImg);
                            ckPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

                            ckz.Add(ckPara);
                            ckz.Add(new Paragraph());

                            key = bottomPanelBlocksX[i];

                            var ckText = InfographicUtil.GetPara(key.Key, 20, infographicStyle.TextFont, infographicStyle.TextColor,
                                HorizontalAlignmentType.Center, true);
                            ckz.Add(ckText);
                            temBlahTable.AddCell(ckz, i, 0, 1, 1);
                        }

                        var bottomPanelFin = temBlahTable.Build(0, false, new int[] { 1000 });
                        // The legend table's width is overwritten to 9000 points and it is
                        // centred, replacing whatever width Build produced.
                        bottomPanelFin.Width = new TableWidth(TableWidthUnit.Point, 9000);
                        bottomPanelFin.Alignment = HorizontalAlignmentType.Center;
                        document.Body.Add(bottomPanelFin);
                    }
                }

                // Each infographic ends with a page break, so the next one starts on a new page
                // over its own background.
                OfficeWordAPIUtil.AddPageBreak(document);
            }

            // Runs once after the loop, after the break appended for the last infographic.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

            // When LinkActionContent is false, every Hyperlink anywhere in the finished document
            // has its Target set to null. This covers the links built in all layouts; their runs
            // and tooltips are left in place.
            if (!LinkActionContent)
                foreach (Hyperlink link in document.GetContentElements().OfType<Hyperlink>())
                    link.Target = null;

            return document;
        }
    }
}
