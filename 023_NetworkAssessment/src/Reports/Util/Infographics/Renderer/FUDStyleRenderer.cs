/*
 * Turns infographic block objects into Word table cells built with the Independentsoft Office Word
 * types. The constructor fills a dictionary that maps block type names to renderer methods, and it
 * stores the layout choices in fields. Each renderer casts the block to its concrete type and gets
 * its block format from the style. It picks the format's font override or the style's text font,
 * then builds shaded cells, paragraphs and nested tables and returns a single Cell. The renderers
 * share the two render-settings objects and the CenterTextBlocks and ImageBlockWidth fields, which
 * the constructor leaves at their defaults.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Types;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.Util.Infographics.Renderer
{
    public partial class FUDStyleRenderer : InfographicMultiRenderer
    {
        /// <summary>
        /// Keyed by block type name. Each value takes the block and the style and returns the
        /// finished cell for that block.
        /// </summary>
        private Dictionary<string, Func<IInfographicBlock, InfographicStyle, Cell>> _blockRenderers;

        //layout options
        private bool CenterTextBlocks = false;
        /// <summary>
        /// Image width used by SimpleGraphicBlockRenderer when the block format has no positive
        /// WidthOverride.
        /// </summary>
        private int ImageBlockWidth = 240;
        private bool UseFaceBackground = true;
        private HeaderBackground HeaderBackgroundGraphic;
        private bool RemoveWatermark;
        private bool LinkActionContent;
        private int ColumnCountFirstRow;
        private RendererLayout Layout;
        private bool IndentHeaderTitle;
        private int HighlightedHeaderWords;
        /// <summary>
        /// Created with default values and never replaced by the constructor, so every
        /// StandardInfoBlock and DataListBlock rendered by this instance shares these settings.
        /// </summary>
        private StandardInfoBlockRenderSettings RenderSettingsStandardInfo = new StandardInfoBlockRenderSettings();
        private DataListBlockRenderSettings RenderSettingsDataList = new DataListBlockRenderSettings();
        private Paragraph ColorKeyedIconBlockLegendPara = null;

        /// <summary>
        /// removeWatermark leaves out the faint world map laid over the header; without linkActionContient the
        /// reference links are shown as text, not links; columnCountFirstRow is the number of columns in the first
        /// row of the bottom-row blocks table.
        /// </summary>
        public FUDStyleRenderer(bool useFaceBackground = true, RendererLayout layout = RendererLayout.TextHighTwoColumn, bool indentHeaderTitle = false, int highlightedHeaderWords = 1, HeaderBackground headerBackground = HeaderBackground.MapBlocks,
            bool removeWatermark = false, bool linkActionContient = true, int columnCountFirstRow = 3)
        {
            // Every entry is a method group turned into a Func. A repeated key in this initializer
            // would make the constructor throw ArgumentException, because a collection initializer
            // calls Add.
            _blockRenderers = new Dictionary<string, Func<IInfographicBlock, InfographicStyle, Cell>>()
            {
                {"StandardInfoBlock", StandardInfoBlockRenderer },
                {"SimpleGraphicBlock", SimpleGraphicBlockRenderer },
                {"DataListBlock", DataListBlockRenderer },
                {"EmptyBlock", EmptyBlockRenderer },
                {"ChecklistBlock", ChecklistBlockRenderer },
                {"CategoryListBlock", CategoryListBlockRenderer },
                {"DataWithImageBlock", DataWithImageBlockRenderer },
                {"ListWithIconBlock", ListWithIconBlockRenderer },
                {"ColorKeyedIconBlock", ColorKeyedIconBlockRenderer },
                {"DynamicTextImageBlock", DynamicTextImageBlockRenderer },
                { "CategoryPercentageBlock", CategoryPercentageBlockRenderer }
            };
            // Only the constructor arguments are copied. CenterTextBlocks and ImageBlockWidth keep
            // their field defaults of false and 240.
            this.UseFaceBackground = useFaceBackground;
            this.Layout = layout;
            this.IndentHeaderTitle = indentHeaderTitle;
            this.HighlightedHeaderWords = highlightedHeaderWords;
            this.HeaderBackgroundGraphic = headerBackground;
            this.RemoveWatermark = removeWatermark;
            this.LinkActionContent = linkActionContient;
            this.ColumnCountFirstRow = columnCountFirstRow;
        }

        public Cell StandardInfoBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // The caller must pass a StandardInfoBlock. For any other type the as-cast yields null
            // and the next line throws a NullReferenceException.
            var typedBlock = block as StandardInfoBlock;
            var blockformat = style.GetBlockFormat(typedBlock.FormatIndex);
            // A null or empty FontOverride falls back to the style's text font. Only the value
            // paragraph below uses this font; the title paragraph uses style.TextFont directly.
            string font = string.IsNullOrEmpty(blockformat.FontOverride) ? style.TextFont : blockformat.FontOverride;
            Cell cell = InfographicUtil.GetPlainShadedCell(blockformat.BackColor);

            // The override is applied only when it is positive, and then to all four margins in
            // Dxa (twentieths of a point), so 120 gives 6 pt on each side. Zero or a negative
            // value keeps the cell's default margins.
            if (RenderSettingsStandardInfo.MarginOverride > 0)
            {
                cell.TopMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsStandardInfo.MarginOverride };
                cell.BottomMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsStandardInfo.MarginOverride };
                cell.LeftMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsStandardInfo.MarginOverride };
                cell.RightMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsStandardInfo.MarginOverride };
            }

            // Horizontal alignment comes only from CenterTextBlocks, which the constructor never
            // sets, so it is left unless the field is changed.
            HorizontalAlignmentType alignment = CenterTextBlocks ? HorizontalAlignmentType.Center : HorizontalAlignmentType.Left;
            int labelSize = RenderSettingsStandardInfo.LabelSize;
            int valueSize = RenderSettingsStandardInfo.ValueSize;
            // By default the title takes accent 0 and the value takes the fore color.
            // ReverseTextColors swaps the two.
            System.Drawing.Color labelColor = blockformat.GetAccent(0);
            System.Drawing.Color valueColor = blockformat.ForeColor;
            if (RenderSettingsStandardInfo.ReverseTextColors)
            {
                labelColor = blockformat.ForeColor;
                valueColor = blockformat.GetAccent(0);
            }

            // The title is upper-cased. A null title stays null through the ?. operator and is
            // passed on as null.
            Paragraph labelP = InfographicUtil.GetPara(typedBlock.Title?.ToUpper(), labelSize, style.TextFont, labelColor, alignment, true);
            // The prefix gets its trailing space only when it is non-empty, so a missing prefix
            // adds no leading space. For example, Prefix "$", Value "12" and Caption "hosts" give
            // "$ 12 hosts".
            string prefix = "";
            if (!string.IsNullOrEmpty(typedBlock.Prefix))
            {
                prefix = typedBlock.Prefix + " ";
            }
            Paragraph valueP = InfographicUtil.GetPara(prefix + typedBlock.Value + " " + typedBlock.Caption, valueSize, font, valueColor, alignment, true);

            // ReverseTextOrder puts the value paragraph above the title paragraph.
            if (RenderSettingsStandardInfo.ReverseTextOrder)
            {
                cell.Add(valueP);
                cell.Add(labelP);
            }
            else
            {
                cell.Add(labelP);
                cell.Add(valueP);
            }

            // This sets only the vertical alignment inside the cell; the horizontal alignment was
            // fixed above.
            if (RenderSettingsStandardInfo.Center)
            {
                cell.VerticalAlignment = VerticalAlignmentType.Center;
            }
            return cell;
        }

        public Cell SimpleGraphicBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var typedBlock = block as SimpleGraphicBlock;
            var blockformat = style.GetBlockFormat(typedBlock.FormatId);
            // For example, a width override of 0 gives 240. A 800x400 graphic then gets a height
            // of 240 / 800 * 400 = 120, which keeps the aspect ratio. The int cast truncates any
            // fraction.
            int width = blockformat.WidthOverride > 0 ? blockformat.WidthOverride : ImageBlockWidth;
            int height = blockformat.HeightOverride > 0 ? blockformat.HeightOverride : (int)((float)width / (float)typedBlock.Graphic.Width * (float)typedBlock.Graphic.Height);
            Cell cell = new Cell();
            Paragraph para = InfographicUtil.GetImagePara(width, height, typedBlock.Graphic);
            // The picture paragraph is centred only when CenterTextBlocks is set; otherwise the
            // paragraph keeps its default alignment.
            if (CenterTextBlocks)
            {
                para.HorizontalTextAlignment = HorizontalAlignmentType.Center;
            }
            cell.Add(para);
            return cell;
        }

        public Cell DataListBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var typedBlock = block as DataListBlock;
            var blockformat = style.GetBlockFormat(typedBlock.FormatIndex);
            string font = string.IsNullOrEmpty(blockformat.FontOverride) ? style.TextFont : blockformat.FontOverride;

            Cell cell = InfographicUtil.GetPlainShadedCell(blockformat.BackColor);
            // The label uses accent 0, the resolved font and left alignment. Where it is placed
            // depends on UseExtraFormattingTable at the end of the method.
            Paragraph labelP = InfographicUtil.GetPara(typedBlock.Label?.ToUpper(), RenderSettingsDataList.LabelSize, font, blockformat.GetAccent(0), HorizontalAlignmentType.Left, true);

            Table dataTable = new Table();
            // The inner data table always spans 100% of the block's cell.
            dataTable.Width = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 100 };
            // Unlike the standard info margins, these take effect at zero or above, so 0 removes
            // the cell padding. Only a negative value keeps the table's defaults.
            if (RenderSettingsDataList.VeritcalMarginOverride >= 0)
            {
                dataTable.CellTopMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.VeritcalMarginOverride };
                dataTable.CellBottomMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.VeritcalMarginOverride };
            }
            if (RenderSettingsDataList.HorizontalMarginOverride >= 0)
            {
                dataTable.CellRightMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.HorizontalMarginOverride };
                dataTable.CellLeftMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.HorizontalMarginOverride };
            }

            // A heading row is added only when Headings is non-null. It gets one cell per heading
            // string, whatever the number of data columns.
            Row headingRow = new Row();
            if (typedBlock.Headings != null)
            {
                System.Drawing.Color headingColor = blockformat.ForeColor;
                if (RenderSettingsDataList.HeadingAltColor)
                {
                    headingColor = blockformat.GetAccent(0);
                }
                // The same Shading instance is assigned to every heading cell when header shading
                // is on. It uses accent 1.
                Shading headingShading = null;
                if (RenderSettingsDataList.UseHeaderShading)
                {
                    headingShading = new Shading()
                    {
                        BackgroundColor = new Color(blockformat.GetAccent(1)),
                        Pattern = ShadingPattern.Clear
                    };
                }
                // Heading size is fixed here rather than taken from
                // RenderSettingsDataList.FontSize, which the data cells use.
                int headingFontSize = 24;
                foreach (string heading in typedBlock.Headings)
                {
                    Paragraph headingPara = InfographicUtil.GetPara(heading, headingFontSize, font, headingColor, HorizontalAlignmentType.Left, RenderSettingsDataList.BoldHeadings);
                    Cell headingCell = new Cell();
                    headingCell.Add(headingPara);
                    headingRow.Add(headingCell);
                    if (RenderSettingsDataList.UseHeaderDivider)
                    {
                        headingCell.BottomBorder = new BottomBorder() { Style = StandardBorderStyle.Single, Color = new Color(blockformat.ForeColor) };
                    }
                    if(headingShading != null)
                    {
                        headingCell.Shading = headingShading;
                    }
                    // The header margin override sets only the left and right margins of each
                    // heading cell, and like the table margins it accepts zero.
                    if (RenderSettingsDataList.HeaderMarginOverride >= 0)
                    {
                        headingCell.LeftMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.HeaderMarginOverride };
                        headingCell.RightMarginException = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = RenderSettingsDataList.HeaderMarginOverride };
                    }
                }
                dataTable.Add(headingRow);
            }

            // Data is read as an array of columns, each a list of entries, and table row i is made
            // of entry i from every column. rowCount counts the rows actually added, and
            // totalNumberOfValues becomes the length of the longest column.
            int rowCount = 0;
            int totalNumberOfValues = 0;
            for (int i = 0; i < typedBlock.RowsToShow; i++)
            {
                Row row = new Row();
                bool rowSet = false;
                // Every column adds exactly one cell per row. A column with fewer than i + 1
                // entries gets an empty cell so later columns stay in line.
                for (int j = 0; j < typedBlock.Data.Length; j++)
                {
                    if (typedBlock.Data[j].Count > i)
                    {
                        Cell dataCell = new Cell();
                        string dataText = typedBlock.Data[j][i];
                        // Truncation applies only when the limit is above 3, which leaves room for
                        // the ellipsis. With a limit of 10, a 16-character entry keeps its first 7
                        // characters plus "...", making 10 in all.
                        if (RenderSettingsDataList.MaxCharCountPerEntry > 3)
                        {
                            if (dataText.Length > RenderSettingsDataList.MaxCharCountPerEntry)
                            {
                                dataText = dataText.Substring(0, RenderSettingsDataList.MaxCharCountPerEntry - 3) + "...";
                            }
                        }
                        Paragraph dataP = InfographicUtil.GetPara(dataText, RenderSettingsDataList.FontSize, font, blockformat.ForeColor, HorizontalAlignmentType.Left, RenderSettingsDataList.BoldText);
                        dataCell.Add(dataP);
                        row.Add(dataCell);
                        rowSet = true;
                        if (RenderSettingsDataList.UseRowDividers)
                        {
                            dataCell.BottomBorder = new BottomBorder() { Style = StandardBorderStyle.Single, Color = new Color(blockformat.ForeColor) };
                        }
                        // The column divider goes on the right of every column except the last, so
                        // the table's outer edge has no extra border.
                        if(RenderSettingsDataList.UseColumnDividers && j < typedBlock.Data.Length - 1)
                        {
                            dataCell.RightBorder = new RightBorder() { Style = StandardBorderStyle.Single, Color = new Color(blockformat.ForeColor) };
                        }
                    }
                    else
                    {
                        Cell thinCell = new Cell();
                        row.Add(thinCell);
                        if (RenderSettingsDataList.UseColumnDividers && j < typedBlock.Data.Length - 1)
                        {
                            thinCell.RightBorder = new RightBorder() { Style = StandardBorderStyle.Single, Color = new Color(blockformat.ForeColor) };
                        }
                    }
                    // This is re-checked on each pass of the outer loop, but since the column
                    // lengths do not change it ends as the largest Data[j].Count.
                    if(typedBlock.Data[j].Count > totalNumberOfValues)
                    {
                        totalNumberOfValues = typedBlock.Data[j].Count;
                    }
                }
                // A row is added only if at least one column had an entry at index i. Rows past
                // the end of every column are dropped, which keeps rowCount equal to the rows
                // shown.
                if (rowSet)
                {
                    // A positive ForcedRowSize gives data rows an exact height. The heading and
                    // "more" rows keep automatic heights.
                    if(RenderSettingsDataList.ForcedRowSize > 0)
                    {
                        row.Height = new RowHeight(HeightRule.Exact, RenderSettingsDataList.ForcedRowSize);
                    }
                    dataTable.Add(row);
                    rowCount += 1;
                }
            }

            // If the longest column holds 12 entries and RowsToShow is 5, rowCount is 5 and the
            // extra row reads "+7" followed by MoreText. When every entry is shown, no such row is
            // added.
            if(totalNumberOfValues > rowCount)
            {
                Row moreRow = new Row();
                Cell moreCell = new Cell();
                Paragraph moreP = InfographicUtil.GetPara("+" + (totalNumberOfValues - rowCount).ToString() +" "+ typedBlock.MoreText, RenderSettingsDataList.FontSize, font, blockformat.ForeColor, HorizontalAlignmentType.Left, RenderSettingsDataList.BoldText);
                moreCell.Add(moreP);
                moreRow.Add(moreCell);
                // With MoreCellFillsRow, the first cell is marked First and every following cell
                // Continue, so the text spans the whole row. Otherwise the cells stay separate and
                // the first one gets a right border.
                if (RenderSettingsDataList.MoreCellFillsRow)
                {
                    moreCell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.First };
                }
                else
                {
                    moreCell.RightBorder = new RightBorder() { Style = StandardBorderStyle.Single, Color = new Color(blockformat.ForeColor) };
                }
                // One more cell is added for each remaining column, so the row has Data.Length
                // cells, matching the data rows.
                for (int i = 1; i < typedBlock.Data.Length; i++)
                {
                    Cell mc = new Cell();
                    if (RenderSettingsDataList.MoreCellFillsRow)
                    {
                        mc.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                    }
                    moreRow.Add(mc);
                }
                dataTable.Add(moreRow);
            }

            // In this layout the label gets its own white cell with a black bottom border. The
            // data table sits in a second cell padded by 240 Dxa (12 pt) left and right, and the
            // layout table that LayoutTableHelper builds is nested in the shaded block cell.
            if (RenderSettingsDataList.UseExtraFormattingTable)
            {
                LayoutTableHelper layoutTable = new LayoutTableHelper(2, 1);
                Cell labelCell = InfographicUtil.GetPlainShadedCell(System.Drawing.Color.White);
                labelCell.Add(labelP);
                labelCell.BottomBorder = new BottomBorder() { Color = new Color(System.Drawing.Color.Black), Style = StandardBorderStyle.Single };
                layoutTable.AddCell(labelCell, 0, 0, 1, 1);
                Cell spacerCell = new Cell();
                Width separatorWidth = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = 240 };
                spacerCell.LeftMarginException = separatorWidth;
                spacerCell.RightMarginException = separatorWidth;
                spacerCell.Add(dataTable);
                layoutTable.AddCell(spacerCell, 0, 1, 1, 1);
                cell.Add(layoutTable.Build());
            }
            else
            {
                // Otherwise the label paragraph and the data table go straight into the shaded
                // cell, one after the other.
                cell.Add(labelP);
                cell.Add(dataTable);
            }
            return cell;
        }

        public Cell EmptyBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            // Returns a blank cell and ignores both arguments, so a grid position can be filled
            // with nothing visible.
            return new Cell();
        }

        /// <summary>
        /// A very granular block with a title, and multiple "checkboxes" labels with values
        /// </summary>
        public Cell ChecklistBlockRenderer(IInfographicBlock block, InfographicStyle style)
        {
            var typedBlock = block as ChecklistBlock;
            var blockFormat = style.GetBlockFormat(typedBlock.FormatIndex);
            // The three accents are used for the cell borders, the shading of checked boxes and
            // the shading of unchecked boxes. The block format must supply at least indexes 0 to
            // 2.
            System.Drawing.Color borderColor = blockFormat.GetAccent(0);
            System.Drawing.Color greyColor = blockFormat.GetAccent(1);
            System.Drawing.Color redColor = blockFormat.GetAccent(2);
            string font = string.IsNullOrEmpty(blockFormat.FontOverride) ? style.TextFont : blockFormat.FontOverride;
            // These border and shading instances are shared by every bordered cell in the block
            // rather than built per cell.
            TopBorder checkTopBorder = new TopBorder() { Color = new Color(borderColor), Style = StandardBorderStyle.Single };
            BottomBorder checkBottomBorder = new BottomBorder() { Color = new Color(borderColor), Style = StandardBorderStyle.Single };
            LeftBorder checkLeftBorder = new LeftBorder() { Color = new Color(borderColor), Style = StandardBorderStyle.Single };
            RightBorder checkRightBorder = new RightBorder() { Color = new Color(borderColor), Style = StandardBorderStyle.Single };
            Shading checkBackShade = new Shading() { BackgroundColor = new Color(blockFormat.BackColor), Pattern = ShadingPattern.Clear };
            Shading checkedShade = new Shading() { BackgroundColor = new Color(greyColor), Pattern = ShadingPattern.Clear };
            Shading uncheckedShade = new Shading() { BackgroundColor = new Color(redColor), Pattern = ShadingPattern.Clear };

            RunContentColor rcColor = new RunContentColor() { Color = new Color(blockFormat.ForeColor) };

            Cell cell = new Cell();
            // The column count decides how many label cells the header row has and how many
            // checkbox cells each line row has.
            int checkCount = typedBlock.GetColumnCount();

            Table mainTable = new Table();
            mainTable.Width = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 100 };
            // Every cell in the table gets 120 Dxa (6 pt) of left and right padding.
            mainTable.CellLeftMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = 120 };
            mainTable.CellRightMargin = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Dxa, Value = 120 };

            // The header row exists only when DataLabel is non-empty. Without it, the table starts
            // directly with the line rows and no column widths are set.
            if (!string.IsNullOrEmpty(typedBlock.DataLabel))
            {
                //add the first cell
                Row labelRow = new Row();
                Cell labelTitleCell = new Cell();
                labelTitleCell.TopBorder = checkTopBorder;
                labelTitleCell.BottomBorder = checkBottomBorder;
                labelTitleCell.LeftBorder = checkLeftBorder;
                labelTitleCell.RightBorder = checkRightBorder;
                labelTitleCell.Shading = checkBackShade;
                var dataLabelPara = OfficeWordAPIUtil.CreateParagraph(typedBlock.DataLabel, HorizontalAlignmentType.Left, true);
                OfficeWordAPIUtil.ChangeParagraphFont(dataLabelPara, font);
                OfficeWordAPIUtil.ChangeParagraphTextColor(dataLabelPara, rcColor);
                labelTitleCell.Add(dataLabelPara);
                // The empty paragraph adds a blank line under the label inside the same cell.
                labelTitleCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));//whitespacer
                labelRow.Add(labelTitleCell);
                // When check labels are given, exactly checkCount label cells are made, even if
                // there are fewer labels than columns. Columns without a label get empty text and
                // a length weight of 1.
                if (typedBlock.CheckLabels != null && typedBlock.CheckLabels.Length > 0)
                {
                    //add the other cells if they want
                    Cell[] checkLabelCells = new Cell[checkCount];
                    int[] checkLabelLengths = new int[checkCount];
                    int totalCheckLabelLengths = 0;
                    for (int i = 0; i < checkCount; i++)
                    {
                        Cell checkboxLabelCell = new Cell();
                        checkboxLabelCell.TopBorder = checkTopBorder;
                        checkboxLabelCell.BottomBorder = checkBottomBorder;
                        checkboxLabelCell.LeftBorder = checkLeftBorder;
                        checkboxLabelCell.RightBorder = checkRightBorder;
                        checkboxLabelCell.Shading = checkBackShade;
                        string checkLabelStr = "";
                        int lengthOfLabel = 1;//min 1
                        if (i < typedBlock.CheckLabels.Length)
                        {
                            checkLabelStr = typedBlock.CheckLabels[i];
                            lengthOfLabel = checkLabelStr.Length;
                        }
                        var checkLabelText = OfficeWordAPIUtil.CreateParagraph(checkLabelStr, HorizontalAlignmentType.Center, true);
                        OfficeWordAPIUtil.ChangeParagraphFont(checkLabelText, font);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(checkLabelText, rcColor);
                        checkboxLabelCell.Add(checkLabelText);
                        labelRow.Add(checkboxLabelCell);
                        checkLabelCells[i] = checkboxLabelCell;
                        checkLabelLengths[i] = lengthOfLabel;
                        totalCheckLabelLengths += lengthOfLabel;
                    }
                    //spread the width out by % according to string length
                    for (int i = 0; i < checkCount; i++)
                    {
                        // The title cell takes 35% and the check columns share 65% in proportion
                        // to their label lengths. For labels "Yes" (3) and "Partial" (7), the
                        // total is 10, giving 3 * 65 / 10 = 19 and 7 * 65 / 10 = 45. Integer
                        // division can leave the sum slightly under 65.
                        int percentWidth = (checkLabelLengths[i] * 65) / totalCheckLabelLengths;
                        checkLabelCells[i].Width = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = percentWidth };
                    }
                }
                // The title width is set even when there are no check labels. In that case only
                // this cell has a width.
                labelTitleCell.Width = new Width() { Type = Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, Value = 35 };
                mainTable.Add(labelRow);
            }

            //now add the checkboxes and labels
            for (int i = 0; i < typedBlock.LineCount; i++)
            {
                Row checkboxRow = new Row();
                if (typedBlock.Lines.Count > i)
                {
                    var line = typedBlock.Lines[i];
                    Cell lineLabelCell = new Cell();
                    lineLabelCell.TopBorder = checkTopBorder;
                    lineLabelCell.BottomBorder = checkBottomBorder;
                    lineLabelCell.LeftBorder = checkLeftBorder;
                    lineLabelCell.RightBorder = checkRightBorder;
                    lineLabelCell.Shading = checkBackShade;
                    var lineLabel = OfficeWordAPIUtil.CreateParagraph(line.Label, HorizontalAlignmentType.Left, true);
                    OfficeWordAPIUtil.ChangeParagraphFont(lineLabel, font);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(lineLabel, rcColor);
                    lineLabelCell.Add(lineLabel);
                    checkboxRow.Add(lineLabelCell);
                    for (int j = 0; j < checkCount; j++)
                    {
                        Cell checkboxCell = new Cell();
                        checkboxCell.TopBorder = checkTopBorder;
                        checkboxCell.BottomBorder = checkBottomBorder;
                        checkboxCell.LeftBorder = checkLeftBorder;
                        checkboxCell.RightBorder = checkRightBorder;
                        // A box counts as checked only if Checks is non-null, has an entry at j
                        // and that entry is true. A null or short array marks the remaining boxes
                        // unchecked.
                        if (line.Checks != null && line.Checks.Length > j && line.Checks[j])
                        {
                            checkboxCell.Shading = checkedShade;
                            // Checked and unchecked text are both bold, centred and size 24. After
                            // that, the run color is set again to the fore color held in rcColor.
                            var linePara = InfographicUtil.GetPara(typedBlock.CheckedText, 24, font, blockFormat.ForeColor, HorizontalAlignmentType.Center, true);
                            OfficeWordAPIUtil.ChangeParagraphTextColor(linePara, rcColor);
                            checkboxCell.Add(linePara);
                        }
                        else
                        {
                            checkboxCell.Shading = uncheckedShade;
                            var linePara = InfographicUtil.GetPara(typedBlock.UncheckedText, 24, font, blockFormat.ForeColor, HorizontalAlignmentType.Center, true);
                            OfficeWordAPIUtil.ChangeParagraphTextColor(linePara, rcColor);
                            checkboxCell.Add(linePara);
                        }
                        checkboxRow.Add(checkboxCell);
                    }
                }
                else
                {
                    //add padding lines
                    Cell paddingCell = new Cell();
                    paddingCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                    paddingCell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
                    checkboxRow.Add(paddingCell);
                }
                mainTable.Add(checkboxRow);
            }

            cell.Add(mainTable);
            // An empty paragraph is added after the table, closing the block's cell.
            cell.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false));
            return cell;
        }
    }
}
