/*
 * Builds a Word document for one infographic page: a header strip, a rounded-rectangle background
 * picture, and a three-row main table holding the title, the main text, a risk meter with a
 * reference panel, and a grid of content blocks. Render drives the whole page and sends each
 * content block through RenderBlock. RenderBlock looks up a per-type renderer by the block's type
 * key and falls back to ErrorRenderer, and each renderer returns one table cell. Several renderers
 * read the instance fields CenterTextBlocks and ImageBlockWidth, which Render resets at its start
 * and changes right before rendering particular blocks, so those fields must be set before the
 * RenderBlock call they should affect. Constructor flags choose whether the first block is
 * emphasized, whether the grid adds spacing, and whether block lines are removed after rendering.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.style;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Color = Independentsoft.Office.Word.Color;
using Image = System.Drawing.Image;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    /// <summary>
    /// Keeps layout state in instance fields that Render rewrites while it works, so two Render
    /// calls running at the same time on one instance would overwrite each other's CenterTextBlocks
    /// and ImageBlockWidth values.
    /// </summary>
    public class RoundedRectStyleRenderer : IInfographicRenderer
    {
        /// <summary>
        /// Maps each block type key to the method that turns a block of that type into a table
        /// cell. It is filled once in the constructor and read only through GetBlockRenderer, so a
        /// type without an entry here is drawn by ErrorRenderer.
        /// </summary>
        private Dictionary<string, Func<IInfographicBlock, InfographicStyle, Cell>> _blockRenderers;

        /// <summary>
        /// When true, Render gives the first block its own centered slot with a wider image in the
        /// two-block and many-block layouts; it has no effect with zero or one block.
        /// </summary>
        private bool EmphasizeFirstBlock = false;
        /// <summary>
        /// Passed to LayoutTableHelper.Build as its second argument in every grid layout except the
        /// emphasized two-block case, which passes false. Its initializer is false, but the
        /// constructor always overwrites it, and the constructor's addSpacing parameter defaults to
        /// true.
        /// </summary>
        private bool AddSpacing = false;
        /// <summary>
        /// Read by StandardInfoBlockRenderer, SimpleGraphicBlockRenderer and
        /// DataWithImageBlockRenderer to choose centered over left alignment. It is not a
        /// constructor argument: Render sets it false at its start and true only for a lone block,
        /// for both blocks of the emphasized pair, or for the emphasized first block.
        /// </summary>
        private bool CenterTextBlocks = false;
        /// <summary>
        /// When true, RenderBlock clears the borders of the Cell elements found among each rendered
        /// block's content elements.
        /// </summary>
        private bool HideNodeLines = false;
        /// <summary>
        /// When true, RenderBlock clears the borders of the outer cell that holds each rendered
        /// block.
        /// </summary>
        private bool HideBorderLines = false;

        /// <summary>
        /// Default picture width used when a block format has no positive WidthOverride; the height
        /// is then scaled to keep the picture's proportions. Render resets it to 240 and raises it
        /// to 480 for a lone block or to 300 for emphasized blocks.
        /// </summary>
        private int ImageBlockWidth = 240;

        /// <summary>
        /// Only records the four flags and builds the renderer table; no document work happens
        /// until Render is called.
        /// </summary>
        public RoundedRectStyleRenderer(bool emphasizeFirstBlock = false, bool addSpacing = true, bool hideNodeLines = false, bool hideBorderLines = false)
        {
            // Adding a block type means adding its key and renderer here. The collection
            // initializer calls Add, which throws on a repeated key, so every key listed must be
            // distinct.
            _blockRenderers = new Dictionary<string, Func<IInfographicBlock, InfographicStyle, Cell>>
            {
                { StandardInfoBlock.Key, StandardInfoBlockRenderer },
                { SimpleGraphicBlock.Key, SimpleGraphicBlockRenderer },
                { DataListBlock.Key, DataListBlockRenderer },
                { EmptyBlock.Key, EmptyBlockRenderer },
                { ChecklistBlock.Key, ChecklistBlockRenderer },
                { CategoryListBlock.Key, CategoryListBlockRenderer },
                { DataWithImageBlock.Key, DataWithImageBlockRenderer },
                { ListWithIconBlock.Key, ListWithIconBlockRenderer },
            };

            // These assignments replace the field initializers, so instances start with the
            // constructor's defaults, notably AddSpacing = true.
            this.EmphasizeFirstBlock = emphasizeFirstBlock;
            this.AddSpacing = addSpacing;
            this.HideNodeLines = hideNodeLines;
            this.HideBorderLines = hideBorderLines;
        }

        /// <summary>
        /// Draws a key-figure block on a cell shaded with the format's background color: a title, a
        /// blank line, one paragraph that joins the prefix, a large value and an optional smaller
        /// caption, and a closing blank line. The block must be a StandardInfoBlock, because the
        /// 'as' cast yields null for any other type and the next line would then throw.
        /// </summary>
        public Cell StandardInfoBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            StandardInfoBlock standardBlock = block as StandardInfoBlock;
            // The block picks its colors and font from the shared style by FormatIndex, so blocks
            // of one infographic can look different while drawing from the same style.
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(standardBlock.FormatIndex);

            // A null or empty FontOverride falls back to the style's text font; every text-drawing
            // renderer below resolves the font the same way.
            String font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell cell = InfographicUtil.GetPlainShadedCell(blockFormat.BackColor);

            RunContentColor foreColor = new RunContentColor
            {
                Color = new Color(blockFormat.ForeColor)
            };
            // Alignment follows CenterTextBlocks as Render had set it at the moment this block is
            // rendered.
            HorizontalAlignmentType textJustification = CenterTextBlocks ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left;

            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(standardBlock.Title, textJustification, false, false, false, "", 28);
            OfficeWordAPIUtil.ChangeParagraphFont(paragraph, font);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, foreColor);
            cell.Add(paragraph);

            // This one empty paragraph object is added to the cell twice, as the gap after the
            // title and as the closing gap after the stat line.
            Paragraph spacePara = OfficeWordAPIUtil.CreateParagraph("", textJustification, false, false, false);

            cell.Add(spacePara);

            //Important Stat
            string prefix = standardBlock.Prefix;
            // The space is added only when a prefix exists, so an empty prefix leaves no leading
            // space; a prefix of "$" becomes "$ " followed by the value run.
            if (!string.IsNullOrEmpty(prefix))
            {
                prefix += " ";
            }

            paragraph = OfficeWordAPIUtil.CreateParagraph(prefix, textJustification, false, false, false, "", 24);
            // The value is its own run so it can be larger (36) than the paragraph's 24 and is set
            // explicitly to not bold.
            Run runner = new Run(standardBlock.Value);
            runner.FontSize = 36;
            runner.Bold = ExtendedBoolean.False;
            paragraph.Add(runner);
            // The caption run starts with a space so it reads "value caption"; with no caption the
            // paragraph ends at the value.
            if (!string.IsNullOrEmpty(standardBlock.Caption))
            {
                runner = new Run(" " + standardBlock.Caption);
                runner.FontSize = 24;
                paragraph.Add(runner);
            }

            OfficeWordAPIUtil.ChangeParagraphFont(paragraph, font);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, foreColor);
            cell.Add(paragraph);

            cell.Add(spacePara);

            return cell;
        }

        /// <summary>
        /// Draws a picture-only block. The width is the format's WidthOverride or ImageBlockWidth,
        /// and the height is the format's HeightOverride or the width scaled by the picture's
        /// aspect ratio.
        /// </summary>
        public Cell SimpleGraphicBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            SimpleGraphicBlock graphicBlock = block as SimpleGraphicBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(graphicBlock.FormatId);

            int width = blockFormat.WidthOverride > 0 ? blockFormat.WidthOverride : ImageBlockWidth;
            // The float cast keeps width / Graphic.Width from being cut to zero by integer
            // division; only the final product is truncated. Example with no overrides: width 240
            // and an 800 × 400 graphic give 240 / 800 × 400 = 120.
            int height = blockFormat.HeightOverride > 0 ? blockFormat.HeightOverride : (int)((float)width / graphicBlock.Graphic.Width * graphicBlock.Graphic.Height);

            Cell cell = new Cell();

            Paragraph imagePara = InfographicUtil.GetImagePara(width, height, graphicBlock.Graphic);
            // The paragraph is centered only when Render has set CenterTextBlocks; otherwise it
            // keeps the alignment GetImagePara gives it.
            if (CenterTextBlocks)
            {
                imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            cell.Add(imagePara);

            return cell;
        }

        /// <summary>
        /// Delegates the whole list drawing to InfographicUtil.GetShadedInfoListCell, passing the
        /// resolved font, the format's colors and the block's label, row limit, data and headings.
        /// </summary>
        public Cell DataListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            DataListBlock data = block as DataListBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(data.FormatIndex);

            String font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            // The lambda turns a count into the overflow line; a count of 5 with MoreText "items"
            // gives "+5 items".
            Cell cell = InfographicUtil.GetShadedInfoListCell(font, blockFormat.BackColor, blockFormat.ForeColor, data.Label, data.RowsToShow,
                i => string.Format("+{0} {1}", i, data.MoreText), data.Data, data.Headings);

            return cell;
        }

        /// <summary>
        /// Returns a blank cell so an EmptyBlock still occupies its position in the layout table.
        /// </summary>
        public Cell EmptyBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            return new Cell();
        }

        /// <summary>
        /// Draws a grid with one label column and GetColumnCount() check columns, an optional
        /// heading row, and exactly LineCount body rows. Accent 0 colors every dotted border,
        /// accent 1 shades checked cells, accent 2 shades unchecked cells, and label cells use the
        /// format's background color.
        /// </summary>
        public Cell ChecklistBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            ChecklistBlock checkListBlock = block as ChecklistBlock;
            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(checkListBlock.FormatIndex);

            System.Drawing.Color color0 = blockFormat.GetAccent(0);
            System.Drawing.Color color1 = blockFormat.GetAccent(1);
            System.Drawing.Color color2 = blockFormat.GetAccent(2);

            String font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            // These four border objects, like the three shadings below, are built once and the
            // same instances are assigned to every bordered cell in the grid.
            TopBorder topBorder = new TopBorder
            {
                Color = new Color(color0),
                Style = StandardBorderStyle.Dotted
            };
            BottomBorder bottomBorder = new BottomBorder
            {
                Color = new Color(color0),
                Style = StandardBorderStyle.Dotted
            };
            LeftBorder leftBorder = new LeftBorder
            {
                Color = new Color(color0),
                Style = StandardBorderStyle.Dotted
            };
            RightBorder rightBorder = new RightBorder
            {
                Color = new Color(color0),
                Style = StandardBorderStyle.Dotted
            };

            Shading shadingLabel = new Shading
            {
                BackgroundColor = new Color(blockFormat.BackColor),
                Pattern = ShadingPattern.Clear
            };

            Shading shadingChecked = new Shading
            {
                BackgroundColor = new Color(color1),
                Pattern = ShadingPattern.Clear
            };

            Shading shadingUnchecked = new Shading
            {
                BackgroundColor = new Color(color2),
                Pattern = ShadingPattern.Clear
            };

            RunContentColor foreColor = new RunContentColor
            {
                Color = new Color(blockFormat.ForeColor)
            };

            Cell cell = new Cell();
            int checkColumnCount = checkListBlock.GetColumnCount();

            // Cell margins are in Dxa, twentieths of a point, so 120 gives 6 points of padding on
            // the left and right of each cell.
            Table table = new Table
            {
                //Sets the table width to 100% of the page width
                Width = new Width
                {
                    Type = TableWidthUnit.Pct,
                    Value = 100
                },

                CellLeftMargin = new Width
                {
                    Type = TableWidthUnit.Dxa,
                    Value = 120
                },

                CellRightMargin = new Width
                {
                    Type = TableWidthUnit.Dxa,
                    Value = 120
                }
            };

            // The heading row exists only when DataLabel is non-empty. Column widths are set only
            // inside this branch, so without a heading row no cell in the table gets a width.
            if (!string.IsNullOrEmpty(checkListBlock.DataLabel))
            {
                Row headingRow = new Row();
                Cell headingLabelCell = new Cell();

                headingLabelCell.TopBorder = topBorder;
                headingLabelCell.BottomBorder = bottomBorder;
                headingLabelCell.LeftBorder = leftBorder;
                headingLabelCell.RightBorder = rightBorder;
                headingLabelCell.Shading = shadingLabel;

                Paragraph headingPara = OfficeWordAPIUtil.CreateParagraph(checkListBlock.DataLabel, HorizontalAlignmentType.Left, true, false, false, "", 28);
                OfficeWordAPIUtil.ChangeParagraphFont(headingPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(headingPara, foreColor);
                headingLabelCell.Add(headingPara);
                // The blank paragraph under the heading label adds height to the header row.
                headingLabelCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                headingRow.Add(headingLabelCell);

                // Check-column heading cells are made only when CheckLabels has entries; otherwise
                // the heading row holds only the label cell.
                if (checkListBlock.CheckLabels != null && checkListBlock.CheckLabels.Length > 0)
                {
                    // One heading cell is made for every check column, even when CheckLabels is
                    // shorter than the column count.
                    Cell[] headingCells = new Cell[checkColumnCount];
                    int[] lengths = new int[checkColumnCount];
                    int totalLength = 0;

                    for (int j = 0; j < checkColumnCount; j++)
                    {
                        Cell headingCheckCell = new Cell();

                        headingCheckCell.TopBorder = topBorder;
                        headingCheckCell.BottomBorder = bottomBorder;
                        headingCheckCell.LeftBorder = leftBorder;
                        headingCheckCell.RightBorder = rightBorder;
                        headingCheckCell.Shading = shadingLabel;

                        // Columns past the end of CheckLabels get an empty label and a width
                        // weight of 1, so they still get a small share of the width.
                        string label = "";
                        int labelLength = 1;
                        if (j < checkListBlock.CheckLabels.Length)
                        {
                            label = checkListBlock.CheckLabels[j];
                            labelLength = label.Length;
                        }

                        Paragraph headingCheckLabelPara = OfficeWordAPIUtil.CreateParagraph(label, HorizontalAlignmentType.Center, true, false, false, "", 28);
                        OfficeWordAPIUtil.ChangeParagraphFont(headingCheckLabelPara, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(headingCheckLabelPara, foreColor);
                        headingCheckCell.Add(headingCheckLabelPara);

                        headingRow.Add(headingCheckCell);
                        headingCells[j] = headingCheckCell;

                        lengths[j] = labelLength;
                        totalLength += labelLength;
                    }

                    // The label column takes a fixed 25 percent and the check columns split the
                    // other 75 in proportion to their label lengths, using integer division.
                    // Example: labels "Yes" and "Partial" give lengths 3 and 7, total 10, so
                    // widths 3 × 75 / 10 = 22 and 7 × 75 / 10 = 52; rounding down can leave the
                    // row a little under 100.
                    for (int j = 0; j < checkColumnCount; j++)
                    {
                        int width = lengths[j] * 75 / totalLength;//75 is totalWidth-25
                        headingCells[j].Width = new Width
                        {
                            Type = TableWidthUnit.Pct,
                            Value = width
                        };
                    }
                }

                headingLabelCell.Width = new Width
                {
                    Type = TableWidthUnit.Pct,
                    Value = 25
                };

                table.Add(headingRow);
            }

            // Exactly LineCount rows are written whatever the number of Lines, so a block with
            // fewer lines still reserves LineCount rows.
            for (int i = 0; i < checkListBlock.LineCount; i++)
            {
                Row checkLineRow = new Row();

                // Rows past the end of Lines become a single cell with no borders or shading and
                // two empty paragraphs, used only as vertical filler.
                if (checkListBlock.Lines.Count > i)
                {
                    ChecklistBlock.CheckListLine line = checkListBlock.Lines[i];

                    Cell labelCell = new Cell();

                    labelCell.TopBorder = topBorder;
                    labelCell.BottomBorder = bottomBorder;
                    labelCell.LeftBorder = leftBorder;
                    labelCell.RightBorder = rightBorder;
                    labelCell.Shading = shadingLabel;

                    Paragraph labelPara = OfficeWordAPIUtil.CreateParagraph(line.Label, HorizontalAlignmentType.Left, true, false, false, "", 28);
                    OfficeWordAPIUtil.ChangeParagraphFont(labelPara, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(labelPara, foreColor);
                    labelCell.Add(labelPara);
                    checkLineRow.Add(labelCell);

                    for (int j = 0; j < checkColumnCount; j++)
                    {
                        Cell checkCell = new Cell();

                        checkCell.TopBorder = topBorder;
                        checkCell.BottomBorder = bottomBorder;
                        checkCell.LeftBorder = leftBorder;
                        checkCell.RightBorder = rightBorder;

                        // A column is checked only when Checks exists, is long enough and holds
                        // true at j; a missing or short Checks array leaves the remaining columns
                        // unchecked, showing UncheckedText on accent 2.
                        if (line.Checks != null && line.Checks.Length > j && line.Checks[j])
                        {
                            checkCell.Shading = shadingChecked;

                            Paragraph checkedPara = OfficeWordAPIUtil.CreateParagraph(checkListBlock.CheckedText, HorizontalAlignmentType.Center, true, false, false, "", 28);
                            OfficeWordAPIUtil.ChangeParagraphFont(checkedPara, font);
                            OfficeWordAPIUtil.ChangeParagraphTextColor(checkedPara, foreColor);
                            checkCell.Add(checkedPara);
                        }
                        else
                        {
                            checkCell.Shading = shadingUnchecked;

                            Paragraph uncheckedPara = OfficeWordAPIUtil.CreateParagraph(checkListBlock.UncheckedText, HorizontalAlignmentType.Center, true, false, false, "", 28);
                            OfficeWordAPIUtil.ChangeParagraphFont(uncheckedPara, font);
                            OfficeWordAPIUtil.ChangeParagraphTextColor(uncheckedPara, foreColor);
                            checkCell.Add(uncheckedPara);
                        }

                        checkLineRow.Add(checkCell);
                    }
                }
                else
                {
                    Cell checkCell = new Cell();
                    checkCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    checkCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                    checkLineRow.Add(checkCell);
                }

                table.Add(checkLineRow);
            }

            // The empty paragraph after the nested table gives the cell a closing paragraph, which
            // WordprocessingML expects as a table cell's last element.
            cell.Add(table);

            cell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            return cell;
        }

        /// <summary>
        /// Draws a two-column table of category names and their items, with an optional heading row
        /// and an optional merged overflow row. An optional floating background picture is added
        /// before the table, and blank paragraphs after it pad the block up to LineCount item
        /// lines.
        /// </summary>
        public Cell CategoryListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            CategoryListBlock catlistBlock = block as CategoryListBlock;
            Cell cell = new Cell();

            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(catlistBlock.FormatId);

            String font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Table categoryTable = new Table();

            categoryTable.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 100
            };

            categoryTable.CellRightMargin = new Width
            {
                Type = TableWidthUnit.Dxa,
                Value = 120
            };
            categoryTable.CellLeftMargin = new Width
            {
                Type = TableWidthUnit.Dxa,
                Value = 120
            };

            // Accent 0 colors the dotted lines: bottom borders separate rows and left borders
            // divide the name column from the content column.
            Color lineColor = new Color(blockFormat.GetAccent(0));
            BottomBorder bottomBorder = new BottomBorder
            {
                Color = lineColor,
                Style = StandardBorderStyle.Dotted
            };

            LeftBorder leftBorder = new LeftBorder
            {
                Color = lineColor,
                Style = StandardBorderStyle.Dotted
            };

            RunContentColor foreColor = new RunContentColor
            {
                Color = new Color(blockFormat.ForeColor)
            };

            // Counts only item lines and per-category "+N" lines written into content cells;
            // heading, category-name and overall overflow lines are not counted against LineCount.
            int linesUsed = 0;

            // A heading row is drawn when either label is present; both heading cells get the
            // bottom separator and the content heading also gets the column divider.
            if (!string.IsNullOrEmpty(catlistBlock.CategoryLabel) || !string.IsNullOrEmpty(catlistBlock.ContentLabel))
            {
                Row headingRow = new Row();

                Cell categoryHeadingLabelCell = new Cell();
                categoryHeadingLabelCell.BottomBorder = bottomBorder;

                Paragraph categoryHeadingParagraph = OfficeWordAPIUtil.CreateParagraph(catlistBlock.CategoryLabel, HorizontalAlignmentType.Left, true, false, false, "", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(categoryHeadingParagraph, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(categoryHeadingParagraph, foreColor);
                categoryHeadingLabelCell.Add(categoryHeadingParagraph);
                categoryHeadingLabelCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                headingRow.Add(categoryHeadingLabelCell);

                Cell contentHeadingLabelCell = new Cell();
                contentHeadingLabelCell.BottomBorder = bottomBorder;
                contentHeadingLabelCell.LeftBorder = leftBorder;

                Paragraph contentHeadingPara = OfficeWordAPIUtil.CreateParagraph(catlistBlock.ContentLabel, HorizontalAlignmentType.Center, true, false, false, "", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(contentHeadingPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(contentHeadingPara, foreColor);
                contentHeadingLabelCell.Add(contentHeadingPara);
                contentHeadingLabelCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                headingRow.Add(contentHeadingLabelCell);

                categoryTable.Add(headingRow);
            }

            if (catlistBlock.Contents.Count > 0)
            {
                // Each category becomes one row: its name on the left, and its items stacked and
                // centered in the content cell on the right.
                for (int maincat = 0; maincat < catlistBlock.Contents.Count; maincat++)
                {
                    CategoryListBlock.Category category = catlistBlock.Contents[maincat];

                    Row categoryRow = new Row();

                    Cell categoryCell = new Cell();
                    Paragraph categoryParagraph = OfficeWordAPIUtil.CreateParagraph(category.Name, HorizontalAlignmentType.Left, false, false, false, "", 22);
                    OfficeWordAPIUtil.ChangeParagraphFont(categoryParagraph, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(categoryParagraph, foreColor);
                    categoryCell.Add(categoryParagraph);

                    categoryRow.Add(categoryCell);

                    Cell contentCell = new Cell();
                    contentCell.LeftBorder = leftBorder;

                    foreach (string item in category.Items)
                    {
                        Paragraph line = OfficeWordAPIUtil.CreateParagraph(item, HorizontalAlignmentType.Center, false, false, false, "", 22);
                        OfficeWordAPIUtil.ChangeParagraphFont(line, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(line, foreColor);
                        contentCell.Add(line);
                        ++linesUsed;
                    }

                    // A category with hidden items adds a line such as "+3 " followed by
                    // CategoryMoreText, built from its AdditionalCount.
                    if (category.AdditionalCount > 0)
                    {
                        Paragraph line = OfficeWordAPIUtil.CreateParagraph(string.Format("+{0} {1}", category.AdditionalCount, catlistBlock.CategoryMoreText), HorizontalAlignmentType.Center, false, false, false, "", 22);
                        OfficeWordAPIUtil.ChangeParagraphFont(line, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(line, foreColor);
                        contentCell.Add(line);
                        ++linesUsed;
                    }

                    categoryRow.Add(contentCell);

                    categoryTable.Add(categoryRow);

                    // The bottom borders are assigned after the row is already in the table, which
                    // still takes effect because the row holds these same cell objects. The last
                    // category gets no bottom line, so the table has no closing separator.
                    if (maincat < catlistBlock.Contents.Count - 1)
                    {
                        categoryCell.BottomBorder = bottomBorder;
                        contentCell.BottomBorder = bottomBorder;
                    }
                }
            }

            // The overall overflow line spans both columns: moreCell starts a horizontal merge and
            // continueCell carries it on, so AdditionalCount 4 shows "+4 " followed by
            // OverallMoreText across the full width.
            if (catlistBlock.AdditionalCount > 0)
            {
                Row moreRow = new Row();
                Cell moreCell = new Cell();
                Paragraph moreParagraph = OfficeWordAPIUtil.CreateParagraph(string.Format("+{0} {1}", catlistBlock.AdditionalCount, catlistBlock.OverallMoreText), HorizontalAlignmentType.Left, false, false, false, "", 22);
                OfficeWordAPIUtil.ChangeParagraphFont(moreParagraph, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(moreParagraph, foreColor);
                moreCell.Add(moreParagraph);

                moreCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Start
                };
                Cell continueCell = new Cell
                {
                    HorizontallyMergedCell = new HorizontallyMergedCell()
                    {
                        Type = MergeCellType.Continue
                    }
                };

                moreRow.Add(moreCell);
                moreRow.Add(continueCell);

                categoryTable.Add(moreRow);
            }

            // The background picture is sized like a SimpleGraphicBlock, by override or
            // ImageBlockWidth with the height from its aspect ratio, and is added to the cell as a
            // floating picture ahead of the table.
            if (catlistBlock.Background != null)
            {
                int width = blockFormat.WidthOverride > 0 ? blockFormat.WidthOverride : ImageBlockWidth;
                int height = blockFormat.HeightOverride > 0 ? blockFormat.HeightOverride : (int)((float)width / catlistBlock.Background.Width * catlistBlock.Background.Height);

                cell.Add(InfographicUtil.GetFloatingImagePara(width, height, catlistBlock.Background, true, false));
            }

            cell.Add(categoryTable);

            // Adds one empty paragraph per unused line: with LineCount 8 and 5 counted lines,
            // three blank paragraphs follow the table. Nothing is added when the count already
            // meets or exceeds LineCount.
            if (linesUsed < catlistBlock.LineCount)
            {
                for (int add = 0; add < catlistBlock.LineCount - linesUsed; ++add)
                {
                    cell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                }
            }

            return cell;
        }

        /// <summary>
        /// Draws an optional bold title, then a one-row, two-cell table: a 34 percent column of
        /// stacked values with captions and a 66 percent column holding the picture, right aligned
        /// inside its cell.
        /// </summary>
        public Cell DataWithImageBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            DataWithImageBlock dataBlock = block as DataWithImageBlock;
            Cell cell = new Cell();

            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(dataBlock.FormatId);

            String font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            if (!string.IsNullOrEmpty(dataBlock.Label))
            {
                // Only this title follows CenterTextBlocks; the values and captions below are
                // always left aligned.
                Paragraph titleParagraph = OfficeWordAPIUtil.CreateParagraph(dataBlock.Label, CenterTextBlocks ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left, true, false, false, "", 32);
                OfficeWordAPIUtil.ChangeParagraphFont(titleParagraph, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(titleParagraph, new RunContentColor() { Color = new Color(blockFormat.ForeColor) });
                cell.Add(titleParagraph);
            }

            // The table from GetBasicMarginTable(0) gets a 120 Dxa top cell margin so each cell's
            // content starts a little below the title.
            Table table = InfographicUtil.GetBasicMarginTable(0);
            table.CellTopMargin = new Width
            {
                Type = TableWidthUnit.Dxa,
                Value = 120
            };

            Row row = new Row();

            Cell textCell = new Cell();
            Cell imageCell = new Cell();
            // BlockImagePosition 1 puts the image cell first, on the left; any other value keeps
            // the text cell first. Widths are set per cell, so each keeps its width in either
            // order.
            row.Add(dataBlock.BlockImagePosition == 1 ? imageCell : textCell);
            row.Add(dataBlock.BlockImagePosition == 1 ? textCell : imageCell);

            table.Add(row);

            textCell.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 34
            };

            imageCell.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 66
            };

            Paragraph spacerPara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

            // Each caption/value pair uses its own accent, pair 0 accent 0, pair 1 accent 1 and so
            // on, for both the large bold value (40) and the small caption (18) beneath it.
            for (int i = 0; i < dataBlock.CaptionsAndData.Count; i++)
            {
                string label = dataBlock.CaptionsAndData[i].Key;
                string dataString = dataBlock.CaptionsAndData[i].Value;

                RunContentColor foreColor = new RunContentColor()
                {
                    Color = new Color(blockFormat.GetAccent(i))
                };
                Paragraph dataPara = OfficeWordAPIUtil.CreateParagraph(dataString, HorizontalAlignmentType.Left, true, false, false, "", 40);
                OfficeWordAPIUtil.ChangeParagraphFont(dataPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(dataPara, foreColor);
                textCell.Add(dataPara);

                Paragraph labelPara = OfficeWordAPIUtil.CreateParagraph(label, HorizontalAlignmentType.Left, false, false, false, "", 18);
                OfficeWordAPIUtil.ChangeParagraphFont(labelPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(labelPara, foreColor);
                textCell.Add(labelPara);

                // The same spacer paragraph instance is appended three times after every pair to
                // separate the figures.
                textCell.Add(spacerPara);
                textCell.Add(spacerPara);
                textCell.Add(spacerPara);
            }

            // The picture size follows the same rule as the other image blocks: override or
            // ImageBlockWidth, with the height scaled from the graphic's aspect ratio.
            int width = blockFormat.WidthOverride > 0 ? blockFormat.WidthOverride : ImageBlockWidth;
            int height = blockFormat.HeightOverride > 0 ? blockFormat.HeightOverride : (int)((float)width / dataBlock.Graphic.Width * dataBlock.Graphic.Height);
            Paragraph imagePara = InfographicUtil.GetImagePara(width, height, dataBlock.Graphic);
            imagePara.HorizontalTextAlignment = HorizontalAlignmentType.Right;
            imageCell.Add(imagePara);

            cell.Add(table);

            return cell;
        }

        /// <summary>
        /// Draws a right-aligned list on a cell shaded with the format's background:
        /// AddExtraLineBreaksFirst leading blank lines, then exactly Count slots, and an overflow
        /// line when there are more items than slots. Each slot holds an item, its text colored by
        /// the accent at IconIndex and its icon after the text, or a blank paragraph once items run
        /// out.
        /// </summary>
        public Cell ListWithIconBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            ListWithIconBlock iconList = block as ListWithIconBlock;

            InfographicStyle.BlockFormat blockFormat = style.GetBlockFormat(iconList.FormatId);

            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;

            Cell listCell = new Cell();
            listCell.Shading = new Shading()
            {
                BackgroundColor = new Color(blockFormat.BackColor),
                Pattern = ShadingPattern.Clear
            };

            for (int i = 0; i < iconList.AddExtraLineBreaksFirst; i++)
                listCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false));
            // Items past Count are not drawn; they only feed the overflow count below.
            for (int i = 0; i < iconList.Count; i++)
            {
                if (i >= iconList.Items.Count)
                {
                    //Spacing row
                    listCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Right, false, false, false));
                    continue;
                }

                ListWithIconBlock.ListItem item = iconList.Items[i];

                //Content row
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(item.Text, HorizontalAlignmentType.Right, false, false, false, "", 20);
                OfficeWordAPIUtil.ChangeParagraphFont(paragraph, font);
                // The text color is the accent at IconIndex, so an item's text matches the accent
                // slot of its icon even when no icon image exists at that index.
                OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(new Color(blockFormat.GetAccent(item.IconIndex))));

                // The icon is added only when IconIndex falls inside Icons. The image is cloned
                // before ImageToByte and drawn as a square, IconWidth on each side, in a run after
                // the text.
                if (item.IconIndex < iconList.Icons.Count)
                {
                    byte[] icon = OfficeWordAPIUtil.ImageToByte(iconList.Icons[item.IconIndex].Clone() as Image);
                    DrawingObject iconDrawing = Graphics.GetPicture(icon, iconList.IconWidth, iconList.IconWidth);
                    Run run = new Run();
                    run.Add(iconDrawing);
                    paragraph.Add(run);
                }

                listCell.Add(paragraph);
            }

            // Example: 7 items with Count 5 draws items 0 to 4 and then "+2 " followed by
            // MoreText, in the format's ForeColor at size 24.
            if (iconList.Items.Count > iconList.Count)
            {
                //More row
                Paragraph moreParagraph = OfficeWordAPIUtil.CreateParagraph(string.Format("+{0} {1}", iconList.Items.Count - iconList.Count, iconList.MoreText), HorizontalAlignmentType.Right, false, false, false, "", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(moreParagraph, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(moreParagraph, new RunContentColor(new Color(blockFormat.ForeColor)));
                listCell.Add(moreParagraph);
            }

            return listCell;
        }

        /// <summary>
        /// Fallback for block types with no entry in _blockRenderers: a centered, bold, red message
        /// naming the type, so an unsupported block appears in the document instead of stopping the
        /// render.
        /// </summary>
        public Cell ErrorRenderer(IInfographicBlock block, InfographicStyle style)
        {
            Paragraph errorPara = OfficeWordAPIUtil.CreateParagraph("RENDERER DOES NOT SUPPORT BLOCK TYPE '" + block.GetBlockType() + "'", HorizontalAlignmentType.Center, true, false, false, "red");
            Cell cell = new Cell();
            cell.Add(errorPara);
            return cell;
        }

        /// <summary>
        /// Returns the registered renderer for the type key, or ErrorRenderer for a key with no
        /// entry.
        /// </summary>
        private Func<IInfographicBlock, InfographicStyle, Cell> GetBlockRenderer(string blockType)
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
        /// Builds the document in a fixed order: header table, floating rounded-rectangle
        /// background, then the main table. The main table has three rows of four columns. The
        /// fourth-column cell of row two merges down into row three, and the second and third
        /// columns of row three merge into bottomLeft, which receives the assessment caption and
        /// all blocks.
        /// </summary>
        public WordDocument Render(InfographicContent infographic, InfographicStyle infographicStyle, IReportStyle reportStyle)
        {
            // Reset here because the block-layout branches below change these fields and leave
            // them changed, so a previous Render on the same instance may have altered them.
            ImageBlockWidth = 240;
            CenterTextBlocks = false;

            WordDocument document = new WordDocument();

            //Margins for the portrait page
            PageMargins margins = new PageMargins
            {
                Top = 720,
                Left = 360,
                Right = 0,
                Bottom = 360
            };

            //Settings for the portrait pages
            Section section1 = new Section
            {
                //Sets the margins on the page
                PageMargins = margins,
                //Sets the dimensions of the page
                PageSize = reportStyle.GetPortraitPageSize()
            };

            // The section's margins are in twips (twentieths of a point): 720 at the top, 360 on
            // the left and bottom, and none on the right.
            document.Body.Section = section1;

            document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            OfficeWordAPIUtil.CreateListStyle(document);

            // portrait is true for any page height other than 15840, and only that flag switches
            // the background size below.
            bool portrait = section1.PageSize.Height != 15840;

            Table headerTable = OfficeWordAPIUtil.BasicTable();

            Paragraph[] arrParagraph = new Paragraph[2];
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Paragraph graphicPara = new Paragraph();
            Run graphicRun = new Run();

            // The header picture is added only when the report style supplies non-empty image
            // bytes, at 192 × 48 (four times as wide as tall); otherwise the run stays empty but
            // the paragraph is still placed in cell3.
            if (reportStyle.HeaderImage != null && reportStyle.HeaderImage.Length > 0)
            {
                DrawingObject graph1 = Graphics.GetPicture(reportStyle.HeaderImage, (int)(48 * 4), (int)48f);
                graphicRun.Add(graph1);
            }
            graphicPara.Add(graphicRun);
            graphicPara.HorizontalTextAlignment = HorizontalAlignmentType.Center;

            RunContentColor titleColor = new RunContentColor
            {
                Color = new Color(infographicStyle.HeaderTextColor)
            };

            // Title and subtitle each appear only when non-empty, and both use the header font,
            // header color and size 36.
            if (!string.IsNullOrEmpty(infographic.HeaderTitle))
            {
                Paragraph titlePara = OfficeWordAPIUtil.CreateParagraph(infographic.HeaderTitle, HorizontalAlignmentType.Left, true, false, false, "black", 36);
                OfficeWordAPIUtil.ChangeParagraphFont(titlePara, infographicStyle.HeaderFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(titlePara, titleColor);

                cell2.Add(titlePara);
            }

            if (!string.IsNullOrEmpty(infographic.HeaderSubtitle))
            {
                Paragraph subTitlePara = OfficeWordAPIUtil.CreateParagraph(infographic.HeaderSubtitle, HorizontalAlignmentType.Left, true, false, false, "black", 36);
                OfficeWordAPIUtil.ChangeParagraphFont(subTitlePara, infographicStyle.HeaderFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(subTitlePara, titleColor);

                cell2.Add(subTitlePara);
            }

            cell3.Add(graphicPara);

            // The header row is spacer, title cell, image cell, spacer. The same spacer cell
            // object is added at both ends, so its 4 percent width applies to each: 4 + 60 + 32 +
            // 4 = 100.
            Cell cell = new Cell();
            Row tmpRow = new Row();

            tmpRow.Add(cell);
            tmpRow.Add(cell2);
            tmpRow.Add(cell3);
            tmpRow.Add(cell);

            cell.Width = new Width(TableWidthUnit.Pct, 4);
            cell2.Width = new Width(TableWidthUnit.Pct, 60);
            cell3.Width = new Width(TableWidthUnit.Pct, 32);

            OfficeWordAPIUtil.AddRowToTable(headerTable, tmpRow, 0);
            document.Body.Add(headerTable);

            // Displayed size of the background picture; the portrait branch changes it to 767 ×
            // 970.
            int normalWidth = 800;
            int normalHeight = 907;
            if (portrait)
            {
                normalHeight = 970;
                normalWidth = normalWidth - 33;
            }

            // The rounded rectangle is drawn at twice the displayed size and shown at normalWidth
            // × normalHeight, with a corner radius of one third of the width; for 800 × 907 that
            // is a 1600 × 1814 bitmap with radius 266.
            Image bgImage = InfographicUtil.GetRoundedRectImage(normalWidth * 2, normalHeight * 2, normalWidth / 3, infographicStyle.BackgroundColor, null, 1, 1);
            byte[] bgImageBytes = OfficeWordAPIUtil.ImageToByte(bgImage);
            // The background is placed in its own paragraph, added to the body between the header
            // table and the main table.
            DrawingObject graph = Graphics.GetPictureFloatingBackground(bgImageBytes, normalWidth, normalHeight, 20, false, false);

            Run run = new Run();
            run.Add(graph);

            Paragraph paragraph = new Paragraph();
            paragraph.Add(run);

            document.Body.Add(paragraph);

            Table table = OfficeWordAPIUtil.BasicTable();

            Row row1 = new Row();
            Row row2 = new Row();
            Row row3 = new Row();

            // leftArrow is one cell object reused in every row as the 4 percent gutter column.
            Cell leftArrow = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Pct,
                    Value = 4
                }
            };

            Cell titleCell = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Pct,
                    Value = 56
                }
            };

            Cell riskScoreCell = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Pct,
                    Value = 36
                }
            };

            // Row one is gutter, title, gutter, risk area, with widths 4 + 56 + 4 + 36 = 100
            // percent.
            row1.Add(leftArrow);
            row1.Add(titleCell);
            row1.Add(leftArrow);
            row1.Add(riskScoreCell);

            Cell middleArrow = new Cell();

            // middleCell starts a vertical merge that bottomRight continues in row three, so the
            // risk meter and reference panel column runs down beside the blocks.
            Cell middleCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell
                {
                    Type = MergeCellType.Start
                }
            };

            row2.Add(leftArrow);
            row2.Add(middleArrow);
            row2.Add(leftArrow);
            row2.Add(middleCell);

            // In row three, bottomLeft starts a horizontal merge that bottomMiddle continues,
            // giving the blocks the width of the title column and the gutter after it.
            Cell bottomLeft = new Cell
            {
                HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Start
                }
            };
            Cell bottomMiddle = new Cell
            {
                HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Continue
                }
            };
            Cell bottomRight = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell()
                {
                    Type = MergeCellType.Continue
                }
            };

            row3.Add(leftArrow);
            row3.Add(bottomLeft);
            row3.Add(bottomMiddle);
            row3.Add(bottomRight);

            table.Add(row1);
            table.Add(row2);
            table.Add(row3);

            // The first character of the title is drawn at 48 and the rest at 28, neither bold;
            // "Summary" becomes a large "S" followed by "ummary".
            if (!string.IsNullOrEmpty(infographic.MainTextTitle))
            {
                string titleText = infographic.MainTextTitle;
                string c1 = titleText[0] + "";
                string c2 = titleText.Substring(1);

                Paragraph titleParagraph = new Paragraph();

                Run titleRun = new Run(c1);
                titleRun.FontSize = 48f;
                titleRun.Bold = ExtendedBoolean.False;
                Run titleRun2 = new Run(c2);
                titleRun2.FontSize = 28f;
                titleRun2.Bold = ExtendedBoolean.False;

                titleParagraph.Add(titleRun);
                titleParagraph.Add(titleRun2);

                OfficeWordAPIUtil.ChangeParagraphTextColor(titleParagraph, new RunContentColor() { Color = new Color(infographicStyle.TitleColor) });
                OfficeWordAPIUtil.ChangeParagraphFont(titleParagraph, infographicStyle.TitleFont);
                titleCell.Add(titleParagraph);
            }
            else
            {
                // Without a title, two empty paragraphs still give the title cell content.
                titleCell.Add(new Paragraph());
                titleCell.Add(new Paragraph());
            }

            // The MainText paragraphs are framed by one blank paragraph above and one below in row
            // two's text cell.
            middleArrow.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            RunContentColor infoColor = new RunContentColor()
            {
                Color = new Color(infographicStyle.TextColor)
            };

            foreach (string text in infographic.MainText)
            {
                Paragraph infoPara = OfficeWordAPIUtil.CreateParagraph(text, HorizontalAlignmentType.Left, false, false, false, "black", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(infoPara, infographicStyle.TextFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(infoPara, infoColor);
                middleArrow.Add(infoPara);
            }

            middleArrow.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            // The risk meter picture is built from RiskScore and shown at 245 × 119, centered
            // above the optional caption.
            Image riskMeterImage = InfographicUtil.GetRiskMeterImage(infographic.RiskScore, 1);
            Paragraph riskImagePara = InfographicUtil.GetImagePara(245, 119, riskMeterImage);
            riskImagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            middleCell.Add(riskImagePara);

            if (!string.IsNullOrEmpty(infographic.RiskCaption))
            {
                Paragraph riskScorePara = OfficeWordAPIUtil.CreateParagraph(infographic.RiskCaption, HorizontalAlignmentType.Center, true, false, false, "black", 24);
                OfficeWordAPIUtil.ChangeParagraphFont(riskScorePara, infographicStyle.RiskFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(riskScorePara, new RunContentColor() { Color = new Color(infographicStyle.RiskTextColor) });
                middleCell.Add(riskScorePara);
            }

            middleCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            //Reference Section
            int refWidth = 250;
            // The reference panel background is a 500 × 1300 bitmap with corner radius 250 / 3 =
            // 83, shown at 250 × 650 as a floating picture in middleCell ahead of the reference
            // table.
            int refHeight = 650;

            Image backgroundImage = InfographicUtil.GetRoundedRectImage(refWidth * 2, refHeight * 2, refWidth / 3, infographicStyle.ReferenceSectionBackColor, null, 1f, 1f);
            middleCell.Add(InfographicUtil.GetFloatingImagePara(refWidth, refHeight, backgroundImage, true, false));

            Table refTable = new Table();

            // The row reuses refTextCell on both sides as 15 percent margins around the 70 percent
            // content cell: 15 + 70 + 15 = 100.
            Row refRow1 = new Row();
            Cell refTextCell = new Cell();
            Cell refImageCell = new Cell();
            refTable.Add(refRow1);
            refRow1.Add(refTextCell);
            refRow1.Add(refImageCell);
            refRow1.Add(refTextCell);

            //Sets the table width to 100% of the page width
            refTable.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 100
            };

            refTextCell.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 15
            };

            refImageCell.Width = new Width
            {
                Type = TableWidthUnit.Pct,
                Value = 70
            };

            //Section title
            Paragraph refTitle = OfficeWordAPIUtil.CreateParagraph(infographic.ReferenceSection.Title, HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.ChangeParagraphFont(refTitle, infographicStyle.ReferenceSectionTitleFont);
            OfficeWordAPIUtil.ChangeParagraphFontSize(refTitle, 28);
            OfficeWordAPIUtil.ChangeParagraphTextColor(refTitle, new RunContentColor(new Color(infographicStyle.ReferenceSectionTitleTextColor)));
            refImageCell.Add(refTitle);

            //Sets some spacing between the section title and the section text
            refImageCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            //Section text
            RunContentColor refTextColor = new RunContentColor(new Color(infographicStyle.ReferenceSectionTextColor));
            // Fragments collect into one paragraph until a fragment marks EndOfParagraph: the
            // first fragment creates the paragraph, later ones append size-24 runs, and font and
            // color are applied only when the paragraph is closed and added. Fragments after the
            // last EndOfParagraph are not added to the cell.
            Paragraph refSectionParagraph = null;
            foreach (var refText in infographic.ReferenceSection.Contents)
            {
                if (refSectionParagraph == null)
                {
                    refSectionParagraph = OfficeWordAPIUtil.CreateParagraph(refText.Text, HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(refSectionParagraph, 24);
                }
                else
                {
                    Run refSectionRun = new Run(refText.Text);
                    refSectionRun.FontSize = 24;
                    refSectionParagraph.Add(refSectionRun);
                }

                // A citation becomes a superscript run " [citation]" placed right after its
                // fragment's text.
                if (!string.IsNullOrEmpty(refText.Citation))
                {
                    Run refSectionRun = new Run(" [" + refText.Citation + "]");
                    refSectionRun.VerticalAlignment = VerticalAlignment.Superscript;
                    refSectionRun.FontSize = 24;
                    refSectionParagraph.Add(refSectionRun);
                }

                if (refText.EndOfParagraph)
                {
                    OfficeWordAPIUtil.ChangeParagraphFont(refSectionParagraph, infographicStyle.ReferenceSectionFont);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(refSectionParagraph, refTextColor);
                    refImageCell.Add(refSectionParagraph);
                    refSectionParagraph = null;
                }
            }

            //Set some spacing between link area
            refImageCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
            refImageCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

            //Add links to the important links section
            RunContentColor linkTextColor = new RunContentColor(new Color(infographicStyle.ReferenceSectionLinkTextColor));
            // Each link becomes its own hyperlink paragraph numbered from 1, with the number in
            // the reference text color and the address in the link color, both at size 13; the
            // tooltip reads "Jump to " plus the address.
            for (int i = 0; i < infographic.ReferenceSection.Links.Count; i++)
            {
                string addy = infographic.ReferenceSection.Links[i];

                Run hyPerNumbersText = new Run(string.Format("{0}.", i + 1))
                {
                    FontSize = 13f,
                    Color = refTextColor,
                    Bold = ExtendedBoolean.False,
                };
                Run hyPerText = new Run(addy)
                {
                    FontSize = 13f,
                    Color = linkTextColor,
                    Bold = ExtendedBoolean.False,
                };
                Hyperlink hyper = new Hyperlink
                {
                    History = ExtendedBoolean.True,
                    Target = addy,
                    ToolTip = "Jump to " + addy,
                };
                hyper.Add(hyPerNumbersText);
                hyper.Add(hyPerText);

                Paragraph hyperPara = new Paragraph();
                hyperPara.Add(hyper);
                refImageCell.Add(hyperPara);

                // The link font is applied after the paragraph is in the cell, which still takes
                // effect because the cell holds this same paragraph object.
                OfficeWordAPIUtil.ChangeParagraphFont(hyperPara, infographicStyle.ReferenceSectionLinkFont);
            }

            //Add image below important links
            if (infographic.ReferenceSection.Image != null)
            {
                // The optional image gets a second row whose first cell spans all three columns,
                // with refNothingCell continuing the merge twice, and two blank lines above the
                // picture.
                Row refRow2 = new Row();
                Cell refCenterCell = new Cell();
                Cell refNothingCell = new Cell();
                refCenterCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Start
                };
                refNothingCell.HorizontallyMergedCell = new HorizontallyMergedCell()
                {
                    Type = MergeCellType.Continue
                };

                refCenterCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));
                refCenterCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false));

                int imgWidth = 214;
                // The image is scaled to 214 wide by its own ratio; a 400 × 300 image becomes 214
                // × 160 after truncation.
                int imgHeight = (int)((float)infographic.ReferenceSection.Image.Height / infographic.ReferenceSection.Image.Width * imgWidth);

                Paragraph infographicImagePara = InfographicUtil.GetImagePara(imgWidth, imgHeight, infographic.ReferenceSection.Image);
                infographicImagePara.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                refCenterCell.Add(infographicImagePara);

                refRow2.Add(refCenterCell);
                refRow2.Add(refNothingCell);
                refRow2.Add(refNothingCell);

                refTable.Add(refRow2);
            }

            //Add the reference section table to the layout
            middleCell.Add(refTable);

            // The assessment caption goes into bottomLeft before the block layout, so it sits
            // above the blocks.
            if (!string.IsNullOrEmpty(infographic.AssessmentResultCaption))
            {
                Paragraph titlePara = OfficeWordAPIUtil.CreateParagraph(infographic.AssessmentResultCaption, HorizontalAlignmentType.Left, true, false, false, "", 32);
                OfficeWordAPIUtil.ChangeParagraphFont(titlePara, infographicStyle.TextFont);
                OfficeWordAPIUtil.ChangeParagraphTextColor(titlePara, new RunContentColor() { Color = new Color(infographicStyle.TitleColor) });
                bottomLeft.Add(titlePara);
            }

            // The layout depends on the block count: one block is centered alone with image width
            // 480; two blocks use a fixed two-block layout; three or more fill a grid of (count +
            // 1) / 2 rows. With zero blocks bottomLeft holds only the caption, if any.
            if (infographic.Blocks.Count == 1)
            {
                CenterTextBlocks = true;
                ImageBlockWidth = 480;

                // The single block is wrapped in a one-row table built by
                // GetBasicMarginTable(120).
                Table blockTable = InfographicUtil.GetBasicMarginTable(120);
                Row blockRow = new Row();
                blockRow.Add(RenderBlock(infographic.Blocks[0], infographicStyle));
                blockTable.Add(blockRow);

                bottomLeft.Add(blockTable);
            }
            else if (infographic.Blocks.Count == 2)
            {
                // Both blocks of the emphasized pair render with centered text and image width
                // 300, because the fields are not reset between them, and the layout is built with
                // spacing off regardless of AddSpacing.
                if (EmphasizeFirstBlock)
                {
                    ImageBlockWidth = 300;
                    CenterTextBlocks = true;

                    // LayoutTableHelper(2, 3): the emphasized block is added at (0, 0) with span
                    // arguments 3 and 1, a 10 percent gutter fills (0, 1) and (2, 1), and the
                    // second block sits at (1, 1) between the gutters.
                    var layout = new LayoutTableHelper(2, 3);

                    Cell emphasizedCell = RenderBlock(infographic.Blocks[0], infographicStyle);
                    layout.AddCell(emphasizedCell, 0, 0, 3, 1);

                    Cell gutterCell = new Cell();
                    gutterCell.Width = new Width
                    {
                        Type = TableWidthUnit.Pct,
                        Value = 10
                    };
                    //All cells that are not the left side of the first block
                    layout.AddCell(gutterCell, 0, 1);
                    // The same gutterCell object fills both gutter positions, so its single width
                    // setting applies to each.
                    layout.AddCell(gutterCell, 2, 1);

                    Cell secondaryCell = RenderBlock(infographic.Blocks[1], infographicStyle);
                    layout.AddCell(secondaryCell, 1, 1);

                    Table layoutTable = layout.Build(120, false);

                    bottomLeft.Add(layoutTable);
                }
                else
                {
                    // Without emphasis the two blocks go to (0, 0) and (1, 0) and render with the
                    // values Render reset at its start: left-aligned text and image width 240.
                    int count = 2;

                    var layout = new LayoutTableHelper(1, count);

                    Cell firstCell = RenderBlock(infographic.Blocks[0], infographicStyle);
                    layout.AddCell(firstCell, 0, 0);

                    Cell secondCell = RenderBlock(infographic.Blocks[1], infographicStyle);
                    layout.AddCell(secondCell, 1, 0);

                    Table layoutTable = layout.Build(120, AddSpacing);

                    bottomLeft.Add(layoutTable);
                }
            }
            else if (infographic.Blocks.Count > 0)
            {
                // Integer division rounds up: 5 blocks give (5 + 1) / 2 = 3 rows and 4 blocks give
                // 2.
                int rows = (infographic.Blocks.Count + 1) / 2;//add rounds up

                if (EmphasizeFirstBlock)
                {
                    CenterTextBlocks = true;
                    ImageBlockWidth = 300;

                    // The helper gets one more than rows as its first argument, and 1 or 2 as its
                    // second depending on whether the emphasized block is horizontally Small.
                    var layout = new LayoutTableHelper(rows + 1, infographic.Blocks[0].HorizontalSize() == BlockSize.Small ? 1 : 2);

                    Cell emphasizedCell = RenderBlock(infographic.Blocks[0], infographicStyle);
                    layout.AddCell(emphasizedCell, 0, 0, 2, 1);

                    // Reset so every remaining block renders left-aligned at the default width.
                    CenterTextBlocks = false;
                    ImageBlockWidth = 240;

                    // Example with 5 blocks: rows = 3 and the other 4 blocks take i = 0 to 3,
                    // giving cellX 0, 1, 2, 0 and cellY 0, 0, 0, 1. fourthHalfCutoff = 5 − 1 − 3 =
                    // 1, so a Large block at i = 1 or 2 gets 2 as its first span argument.
                    int fourthHalfCutoff = infographic.Blocks.Count - 1 - rows;
                    for (int i = 0; i < infographic.Blocks.Count - 1; i++)
                    {
                        int cellX = i % rows;
                        int cellY = i / rows;

                        // lastRowAdjusted is true only for the final block when its cellX is not
                        // the last one and it is not vertically Small; in the 5-block example i =
                        // 3 has cellX 0 < 2, so it gets 2 as its second span argument.
                        bool lastRowAdjusted = i == infographic.Blocks.Count - 2 && cellX < rows - 1 && infographic.Blocks[i + 1].VerticalSize() != BlockSize.Small;
                        bool largeBlockOnWideRow = cellY == 0 && cellX >= fourthHalfCutoff && infographic.Blocks[i + 1].HorizontalSize() == BlockSize.Large;

                        Cell blockCell = RenderBlock(infographic.Blocks[i + 1], infographicStyle);
                        // SimpleGraphicBlock cells get a PaddingOverflow with Right set; every
                        // other type uses the helper's default padding.
                        if (infographic.Blocks[i + 1].GetBlockType() == SimpleGraphicBlock.Key)
                        {
                            layout.AddCell(blockCell, cellY, cellX + 1, largeBlockOnWideRow ? 2 : 1, lastRowAdjusted ? 2 : 1, new LayoutTableHelper.PaddingOverflow() { Right = true });
                        }
                        else
                        {
                            layout.AddCell(blockCell, cellY, cellX + 1, largeBlockOnWideRow ? 2 : 1, lastRowAdjusted ? 2 : 1);
                        }
                    }

                    bottomLeft.Add(layout.Build(120, AddSpacing));
                }
                else
                {
                    var layout = new LayoutTableHelper(rows, 2);

                    // Example with 5 blocks: rows = 3, and i = 0 to 4 give cellX 0, 1, 2, 0, 1 and
                    // cellY 0, 0, 0, 1, 1. fourthHalfCutoff = 2, so only a Large block at i = 2,
                    // whose cellX has no block at cellY 1, gets a span of 2.
                    int fourthHalfCutoff = infographic.Blocks.Count - rows;
                    for (int i = 0; i < infographic.Blocks.Count; i++)
                    {
                        int cellX = i % rows;
                        int cellY = i / rows;

                        bool largeBlockOnWideRow = cellY == 0 && cellX >= fourthHalfCutoff && infographic.Blocks[i].HorizontalSize() == BlockSize.Large;

                        Cell blockCell = RenderBlock(infographic.Blocks[i], infographicStyle);
                        if (infographic.Blocks[i].GetBlockType() == SimpleGraphicBlock.Key)
                        {
                            layout.AddCell(blockCell, cellY, cellX, largeBlockOnWideRow ? 2 : 1, 1, new LayoutTableHelper.PaddingOverflow() { Right = true });
                        }
                        else
                        {
                            layout.AddCell(blockCell, cellY, cellX, largeBlockOnWideRow ? 2 : 1);
                        }
                    }

                    bottomLeft.Add(layout.Build(120, AddSpacing));
                }
            }

            // The main table is added last, after the header table and the background paragraph.
            document.Body.Add(table);

            return document;
        }

        /// <summary>
        /// Renders one block through its type's renderer, then removes lines as the flags ask. Each
        /// cell chosen for clearing loses all four borders; the border objects themselves are left
        /// untouched, so other cells that share them keep their borders.
        /// </summary>
        public Cell RenderBlock(IInfographicBlock block, InfographicStyle style)
        {
            Cell cell = GetBlockRenderer(block.GetBlockType()).Invoke(block, style);
            // Node lines are the lines a block draws between its entries; border lines are those around the block.
            var linedCells = new List<Cell>();
            // OfType<Cell> keeps only content elements that are cells themselves; paragraphs and
            // tables among them are skipped.
            if (HideNodeLines) linedCells.AddRange(cell.GetContentElements().OfType<Cell>());
            if (HideBorderLines) linedCells.Add(cell);
            foreach (Cell lined in linedCells)
            {
                lined.TopBorder = null;
                lined.BottomBorder = null;
                lined.LeftBorder = null;
                lined.RightBorder = null;
            }
            return cell;
        }

        /// <summary>
        /// Static baseline style with fixed colors and font names for the header, title, body text,
        /// risk text and reference section, which takes a single font and white as its second
        /// color, on a beige background. It uses no renderer instance state.
        /// </summary>
        public static InfographicStyle GetDefaultStyle()
        {
            InfographicStyle style = new InfographicStyle();
            style.SetHeaderStyle(System.Drawing.Color.FromArgb(68, 84, 106), "Sans variable");
            style.SetTitleStyle(System.Drawing.Color.FromArgb(232, 80, 91), "Franklin Gothic Demi Cond (Headings)");
            style.SetTextStyle(System.Drawing.Color.FromArgb(68, 84, 106), "Franklin Gothic Book");
            style.SetRiskTextStyle(System.Drawing.Color.FromArgb(68, 84, 106), "Sans variable");
            style.SetReferenceSectionStyleSingleFont(System.Drawing.Color.FromArgb(232, 80, 91), System.Drawing.Color.White, "Franklin Gothic Book");
            style.BackgroundColor = System.Drawing.Color.Beige;

            return style;
        }
    }
}
