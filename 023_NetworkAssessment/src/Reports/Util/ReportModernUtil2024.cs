/*
 * Renders a two-series stacked horizontal bar chart into a 1920-pixel-wide GDI+ bitmap and adds
 * Word-document helpers for the modernized report layout. The chart method scales every bar
 * against the largest per-row total from GetMaxSum, draws an optional title band, and then draws
 * one block per row: a name, two bars placed end to end, and three value labels. The Word helpers
 * read static settings on OfficeWordAPIUtil (ReportModernizationEnabled, theme name, colors, table
 * type). When modernization is on they build their own tables; when it is off they call the
 * matching OfficeWordAPIUtil method. ReplaceBitmapColor and ColorMatchesColorWithTolerance are
 * standalone pixel helpers.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Charting;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Drawing;
using Color = System.Drawing.Color;
using System.Drawing.Drawing2D;
using System.Linq;
using TableCell = Independentsoft.Office.Word.Tables.Cell;
using TableRow = Independentsoft.Office.Word.Tables.Row;
using NetworkAssessment;
using NetworkAssessment.Reports;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        #region Graph Redraw

        /// <summary>
        /// Draws a bar graph in Modern Bar Graph Style (full width)
        /// </summary>
        /// <param name="name">Bar names</param>
        /// <param name="vals1">Bar values one</param>
        /// <param name="vals2">Bar values two</param>
        /// <param name="title">Title</param>
        /// <param name="subTitle">Sub Title</param>
        /// <param name="legend">Legend (list of two strings)</param>
        /// <param name="switchColors">Switch colors from normal theme</param>
        /// <param name="chartSettings">ChartSettings</param>
        /// <param name="prefix">prefix</param>
        /// <param name="suffix">suffix</param>
        /// <param name="BAR_MAX_WIDTH_PIXELS">Max width</param>
        /// <param name="extraChartSettings">optional Extra Chart Settings</param>
        /// <param name="stringFormat">Style of numeric characters in strings</param>
        /// <returns></returns>
        public static Bitmap ClusteredGraphBiggerReportModernization(string[] name, double[] vals1, double[] vals2, string title, string subTitle, List<string> legend, bool switchColors, bool is3D
            , ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null, string prefix = "", string suffix = "", int BAR_MAX_WIDTH_PIXELS = 987, string stringFormat = "0.##")
        {
            // LINQ Reverse plus ToArray builds new arrays, so the caller's arrays are left as they
            // are; the first item passed in is drawn as the bottom row.
            name = name.Reverse().ToArray();
            vals1 = vals1.Reverse().ToArray();
            vals2 = vals2.Reverse().ToArray();

            var BASE_IMG_HEIGHT = 135;
            bool noTitleAndSubTitle = false;

            int heightMultipler = 3;
            // Each row takes 90 px (30 * 3) below a 135 px header, plus a 30 px bottom margin; for
            // example, 4 rows give 4 * 90 + 135 + 30 = 525 px.
            int IMG_HEIGHT = vals1.Length * 30 * 3 + BASE_IMG_HEIGHT + 30;

            // The header-less layout is used only when both strings are empty. A subtitle with no
            // title takes the titled layout, which leaves the header band blank but still reserves
            // its 135 px.
            if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
            {
                noTitleAndSubTitle = true;
                // The division n * 135 / 10 is integer division done before the conversion to
                // decimal. For example, 3 rows give 261 + 40 + 60 = 361 px and 4 rows give 348 +
                // 54 + 60 = 462 px.
                decimal calcHeight = (vals1.Length * 29 * 3) + ((vals1.Length * BASE_IMG_HEIGHT) / 10) + 30 + 30;
                IMG_HEIGHT = (int)calcHeight;
            }

            // The width is fixed at 1920 whatever BAR_MAX_WIDTH_PIXELS is, so long labels to the
            // right of a full-length bar can run past the right edge and be clipped.
            Bitmap bmp = new Bitmap(1920, IMG_HEIGHT);
            // The row with the largest vals1 + vals2 gets a combined bar of about
            // BAR_MAX_WIDTH_PIXELS, and every other row is scaled against it. If every row sums to
            // zero, maxSum is 0 and the first decimal division throws; the catch then returns the
            // image as drawn up to that point.
            decimal maxSum = GetMaxSum(vals1, vals2);
            // count goes up once per row, so it always equals the loop index i.
            int count = 0;
            Color baseColor = OfficeWordAPIUtil.TitleColor.SystemColor;

            List<Color> chartColors = ChartsAndGraphs.TopTwoColorMapSolid();
            // Reversing the palette changes which colors land in chartColors[0] and
            // chartColors[1]. Those two colors fill vals1 and vals2 and tint their labels.
            if (switchColors) { chartColors.Reverse(); }

            SolidBrush myBrush = new SolidBrush(baseColor);

            SolidBrush unusedSpaceBrush = new SolidBrush(System.Drawing.Color.LightGray); //for unused space    

            Font stringFont = new Font("Arial", 27, FontStyle.Bold, GraphicsUnit.Point);

            int xOffset = 69; // 1920 - 1851
            int barHeight = 30;
            int recYOffsetAdjust = -6; // for bar two margin

            // The two drawing branches differ only in whether the header is drawn and in the
            // vertical spacing of the rows. A change to the row drawing has to be made in both
            // branches.
            if (!noTitleAndSubTitle)
            {
                try
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        #region Anti aliasing

                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality; //test for speed
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit; //antialiasing for text
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality; //for fonts   
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                        #endregion Anti aliasing

                        // A new Bitmap starts transparent, so clearing to white gives an opaque
                        // background. The white outline rectangles drawn below are then not
                        // visible.
                        g.Clear(System.Drawing.Color.White);

                        // Title only: one 53 pt centered line in the band from y 30 to y 135,
                        // where the rows begin.
                        if (!string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
                        {
                            #region Write Title
                            if (!string.IsNullOrEmpty(title))
                            {
                                g.DrawRectangle(new Pen(System.Drawing.Color.White), 0, 30, 1920, 105);
                                g.DrawString(title, new Font("Arial", 53, FontStyle.Bold), new SolidBrush(baseColor), new RectangleF(0, 30, 1920, 105), new StringFormat() { Alignment = StringAlignment.Center });
                            }
                            #endregion Write Title
                        }
                        // Title plus subtitle: a 41 pt band from y 30 to 93 and a 30 pt band from
                        // y 93 to 135. Together they fill the same 135 px header.
                        if (!string.IsNullOrEmpty(title) && !string.IsNullOrEmpty(subTitle))
                        {
                            #region Write Title and Subtitle   

                            g.DrawRectangle(new Pen(System.Drawing.Color.White), 0, 30, 1920, 63);
                            g.DrawString(title, new Font("Arial", 41, FontStyle.Bold), new SolidBrush(baseColor), new RectangleF(0, 30, 1920, 63), new StringFormat() { Alignment = StringAlignment.Center });

                            g.DrawRectangle(new Pen(System.Drawing.Color.White), 0, 93, 1920, 42);
                            g.DrawString(subTitle, new Font("Arial", 30, FontStyle.Bold), new SolidBrush(baseColor), new RectangleF(0, 93, 1920, 42), new StringFormat() { Alignment = StringAlignment.Center });

                            #endregion Write Title and Subtitle                                          
                        }

                        // Indexes from 0 to vals1.Length - 1 are read from name and vals2, and
                        // legend[0] and legend[1] are read for every row. All of them must be at
                        // least that long, or the catch stops the drawing at the first short
                        // index.
                        for (int i = 0; i < vals1.Length; i++)
                        {
                            #region DrawString
                            // Row i's name sits at y = 90 * i + 135, so row 0 is at 135 and row 1
                            // at 225.
                            Point loc = new Point(xOffset, 30 * count * heightMultipler + BASE_IMG_HEIGHT);
                            g.DrawString(name[i], stringFont, myBrush, loc);
                            #endregion

                            #region Rectangle 1
                            // The bar sits at (30 * i + 14) * 3 + 135 = 90 * i + 177. For row 0
                            // that is y 177 to 207, which is below the name and ends before row
                            // 1's name at 225.
                            Point loc2 = new Point(xOffset, (30 * count + 14) * heightMultipler + BASE_IMG_HEIGHT);
                            decimal percent = (decimal)vals1[i] / maxSum;
                            // The width is truncated to whole pixels. For example, vals1 = 30 and
                            // vals2 = 10 with maxSum = 80 give 0.375 * 987 = 370 px here and 0.125
                            // * 987 = 123 px for the second bar.
                            int width = (int)(percent * BAR_MAX_WIDTH_PIXELS);
                            Rectangle rec = new Rectangle(loc2.X, loc2.Y, width, barHeight);
                            SolidBrush myBrush2 = new SolidBrush(chartColors[0]);
                            g.FillRectangle(myBrush2, rec);
                            #endregion

                            #region Rectangle 2
                            decimal percent2 = (decimal)vals2[i] / maxSum;
                            int width2 = (int)(percent2 * BAR_MAX_WIDTH_PIXELS);
                            // The second bar starts where the first one ends (x = 69 + width), so
                            // the two series stack into one bar whose length shows the row total.
                            Rectangle rec2 = new Rectangle((int)loc2.X + width, loc2.Y, width2, barHeight);
                            SolidBrush myBrush3 = new SolidBrush(chartColors[1]);
                            g.FillRectangle(myBrush3, rec2);
                            #endregion

                            #region Strings
                            // Each label is prefix + number + suffix + space + text. With prefix
                            // "$", format "0.##" and value 12.5, s1 is "$12.5 " followed by
                            // legend[0]; s3 uses the localized "Total" string.
                            string s1 = prefix + vals1[i].ToString(stringFormat) + suffix + " " + legend[0];
                            string s2 = prefix + vals2[i].ToString(stringFormat) + suffix + " " + legend[1];
                            string s3 = prefix + (vals1[i] + vals2[i]).ToString(stringFormat) + suffix + " " + IL8N.IL8NHelper._getstring("ReportSummary", "S132", "Total");

                            SizeF stringSizeOne = new SizeF();
                            stringSizeOne = g.MeasureString(s1, stringFont);
                            // The labels begin 9 px after the end of the stacked bar and 6 px
                            // above its top edge, so the 27 pt text lines up roughly with the 30
                            // px bar.
                            Point loc3 = new Point(loc2.X + width + width2 + 9, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc3.X, loc3.Y, stringSizeOne.Width, stringSizeOne.Height);
                            g.DrawString(s1, stringFont, new SolidBrush(chartColors[0]), loc3);

                            SizeF stringSizeTwo = new SizeF();
                            stringSizeTwo = g.MeasureString(s2, stringFont);
                            // Each label's x position is the previous label's x plus its measured
                            // width, truncated to an int. This chains s1, s2 and s3 on one line
                            // without overlap.
                            Point loc4 = new Point(loc3.X + (int)stringSizeOne.Width, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc4.X, loc4.Y, stringSizeTwo.Width, stringSizeTwo.Height);
                            g.DrawString(s2, stringFont, new SolidBrush(chartColors[1]), loc4);

                            SizeF stringSizeThree = new SizeF();
                            stringSizeThree = g.MeasureString(s3, stringFont);
                            Point loc5 = new Point(loc4.X + (int)stringSizeTwo.Width, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc5.X, loc5.Y, stringSizeThree.Width, stringSizeThree.Height);
                            // The total is drawn in black, so it stands apart from the two
                            // series-colored labels.
                            g.DrawString(s3, stringFont, Brushes.Black, loc5);
                            #endregion

                            count++;
                        }
                    }
                }
                catch (Exception e)
                {
                    //i just want to catch all errors and recover
                    Console.WriteLine(e);
                }
            }


            // Header-less branch: rows start at y 30 and are spaced 102 px apart (34 * 3) instead
            // of 90 px.
            if (noTitleAndSubTitle)
            {
                try
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp))
                    {
                        #region Anti aliasing

                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality; //test for speed
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit; //antialiasing for text
                        g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality; //for fonts   
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                        #endregion Anti aliasing

                        g.Clear(System.Drawing.Color.White);

                        for (int i = 0; i < vals1.Length; i++)
                        {
                            #region DrawString
                            // Row i's name sits at y = 30 + 102 * i. For example, row 3 is at 336.
                            Point loc = new Point(xOffset, 30 + (34 * count * heightMultipler));
                            g.DrawString(name[i], stringFont, myBrush, loc);
                            #endregion

                            #region Rectangle 1
                            // The bar sits at 30 + (34 * i + 14) * 3 = 72 + 102 * i. For 4 rows,
                            // the last bar spans y 378 to 408, inside the 462 px image.
                            Point loc2 = new Point(xOffset, 30 + ((34 * count + 14) * heightMultipler));
                            decimal percent = (decimal)vals1[i] / maxSum;
                            int width = (int)(percent * BAR_MAX_WIDTH_PIXELS);
                            Rectangle rec = new Rectangle(loc2.X, loc2.Y, width, barHeight);
                            SolidBrush myBrush2 = new SolidBrush(chartColors[0]);
                            g.FillRectangle(myBrush2, rec);
                            #endregion

                            #region Rectangle 2
                            decimal percent2 = (decimal)vals2[i] / maxSum;
                            int width2 = (int)(percent2 * BAR_MAX_WIDTH_PIXELS);
                            Rectangle rec2 = new Rectangle((int)loc2.X + width, loc2.Y, width2, barHeight);
                            SolidBrush myBrush3 = new SolidBrush(chartColors[1]);
                            g.FillRectangle(myBrush3, rec2);
                            #endregion

                            #region Strings
                            string s1 = prefix + vals1[i].ToString(stringFormat) + suffix + " " + legend[0];
                            string s2 = prefix + vals2[i].ToString(stringFormat) + suffix + " " + legend[1];
                            string s3 = prefix + (vals1[i] + vals2[i]).ToString(stringFormat) + suffix + " " + IL8N.IL8NHelper._getstring("ReportSummary", "S132", "Total");

                            SizeF stringSizeOne = new SizeF();
                            stringSizeOne = g.MeasureString(s1, stringFont);
                            Point loc3 = new Point(loc2.X + width + width2 + 9, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc3.X, loc3.Y, stringSizeOne.Width, stringSizeOne.Height);
                            g.DrawString(s1, stringFont, new SolidBrush(chartColors[0]), loc3);

                            SizeF stringSizeTwo = new SizeF();
                            stringSizeTwo = g.MeasureString(s2, stringFont);
                            Point loc4 = new Point(loc3.X + (int)stringSizeOne.Width, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc4.X, loc4.Y, stringSizeTwo.Width, stringSizeTwo.Height);
                            g.DrawString(s2, stringFont, new SolidBrush(chartColors[1]), loc4);

                            SizeF stringSizeThree = new SizeF();
                            stringSizeThree = g.MeasureString(s3, stringFont);
                            Point loc5 = new Point(loc4.X + (int)stringSizeTwo.Width, (int)(loc2.Y + recYOffsetAdjust));
                            g.DrawRectangle(new Pen(System.Drawing.Color.White, 1), loc5.X, loc5.Y, stringSizeThree.Width, stringSizeThree.Height);
                            g.DrawString(s3, stringFont, Brushes.Black, loc5);
                            #endregion

                            count++;
                        }
                    }
                }
                catch (Exception e)
                {
                    //i just want to catch all errors and recover
                    Console.WriteLine(e);
                }
            }


            // The bitmap is returned even when drawing threw an exception, so a caller may get a
            // partly drawn or blank white image.
            return bmp;
        }

        #region Supporting

        /// <summary>
        /// Returns the largest vals1[i] + vals2[i], starting from 0. An empty input or all-negative
        /// sums give 0. Only vals1.Length entries are read, so vals2 must be at least that long.
        /// </summary>
        public static decimal GetMaxSum(double[] vals1, double[] vals2)
        {
            decimal maxSum = new decimal();
            for (int i = 0; i < vals1.Length; i++)
            {
                // Converting a double to decimal throws OverflowException for NaN, infinity or
                // values outside the decimal range.
                decimal sum = (decimal)(vals1[i] + vals2[i]);
                if (maxSum < sum)
                {
                    maxSum = sum;
                }
            }
            return maxSum;
        }

        /// <summary>
        /// Scans every pixel column by column with GetPixel and SetPixel and changes the bitmap in
        /// place. The cost grows with width times height; a 1920 x 525 chart is about one million
        /// calls.
        /// </summary>
        public static void ReplaceBitmapColor(ref Bitmap bmp, Color oldColor, Color newColor)
        {
            // loop pixels
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color pixel = bmp.GetPixel(x, y);
                    // Color equality is exact, including alpha. It also compares the named-color
                    // state, so a named color such as Color.White does not equal the unnamed ARGB
                    // value that GetPixel returns.
                    if (pixel == oldColor)
                    {
                        // replace pixel
                        bmp.SetPixel(x, y, newColor);
                    }
                }
            }
        }

        /// <summary>
        /// Each of R, G and B must lie strictly inside (target - tolerance, target + tolerance),
        /// and alpha is ignored. With tolerance 10 and target R 100, values 91 to 109 match and 90
        /// or 110 do not. A tolerance of 1 requires an exact match, and 0 or less never matches.
        /// </summary>
        public static bool ColorMatchesColorWithTolerance(Color currentColor, Color colorToMatch, int tolerance)
        {
            if (currentColor.R > colorToMatch.R - tolerance && currentColor.R < colorToMatch.R + tolerance
                    && currentColor.G > colorToMatch.G - tolerance && currentColor.G < colorToMatch.G + tolerance
                     && currentColor.B > colorToMatch.B - tolerance && currentColor.B < colorToMatch.B + tolerance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion Supporting

        #endregion

        #region Borders

        /// <summary>
        /// Returns true only when modernization is enabled and the original theme name is exactly
        /// one of the two strings below. string.Equals is ordinal and case-sensitive here.
        /// </summary>
        public static bool IsTheme2020ModernBlack()
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (!string.IsNullOrEmpty(OfficeWordAPIUtil.ReportModernizationThemeOriginalName))
                {
                    if (OfficeWordAPIUtil.ReportModernizationThemeOriginalName.Equals("Modern Graphite") || OfficeWordAPIUtil.ReportModernizationThemeOriginalName.Equals("2020 Modern Black"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Add bordered text block
        /// This method is the same as the selector in OfficeWordAPIUtil.AddBorderedTextBlock with Report Modernization enabled. 
        /// Generally used with a Paragraph on a Block.
        /// </summary>
        /// <param name="doc">WordDocument</param>
        /// <param name="paragraphs">Paragraphs to add</param>
        public static void AddBorderedTextBlockReportModernization(WordDocument doc, List<Paragraph> paragraphs)
        {
            // With modernization on, the paragraphs go into a single-cell, single-row table that
            // carries the border. Otherwise the standard OfficeWordAPIUtil method builds the
            // block.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable(); // make table around text again to add border
                // The table is set to 99 percent of the available width.
                table.Width = new Width(TableWidthUnit.Pct, 99);

                Independentsoft.Office.Word.Tables.Cell c = new Independentsoft.Office.Word.Tables.Cell();

                foreach (Paragraph paragraph in paragraphs)
                {
                    paragraph.AdjustRightIndent = 0; //AddBorderedTextBlock changes this
                    c.Content.Add(paragraph);
                }
                // An empty paragraph follows the given ones, so the cell still holds a paragraph
                // when the list is empty.
                c.Add(OfficeWordAPIUtil.CreateParagraph(""));

                // All four sides use the same single style, width 10 and the theme's table header
                // background color, so the block has a uniform frame.
                Independentsoft.Office.Word.LeftBorder leftborder = new Independentsoft.Office.Word.LeftBorder();
                leftborder.Style = StandardBorderStyle.BorderApaSingle;
                leftborder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                leftborder.Width = 10; //one px = 8

                Independentsoft.Office.Word.RightBorder rightborder = new Independentsoft.Office.Word.RightBorder();
                rightborder.Style = StandardBorderStyle.BorderApaSingle;
                rightborder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                rightborder.Width = 10;

                Independentsoft.Office.Word.TopBorder topBorder = new Independentsoft.Office.Word.TopBorder();
                topBorder.Style = StandardBorderStyle.BorderApaSingle;
                topBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                topBorder.Width = 10;

                Independentsoft.Office.Word.BottomBorder bottomborder = new Independentsoft.Office.Word.BottomBorder();
                bottomborder.Style = StandardBorderStyle.BorderApaSingle;
                bottomborder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                bottomborder.Width = 10;

                c.LeftBorder = leftborder;
                c.RightBorder = rightborder;
                c.TopBorder = topBorder;
                c.BottomBorder = bottomborder;

                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                row.Add(c);

                table.Add(row);
                // The table is appended to the end of the document body, after whatever was added
                // before.
                doc.Body.Add(table);
            }
            else
            {
                // The same doc and paragraph list are passed unchanged to the standard
                // implementation.
                OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);
            }
        }

        #endregion

        #region GDPR

        /// <summary>
        /// Adds a centered "No entries." row spanning the whole table, but only when the table
        /// holds nothing except its header row.
        /// </summary>
        public static void GDPRAddRowToTableNoEntriesReportModernization(Independentsoft.Office.Word.Tables.Table table, int tabletextsize)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // table.Content[0] must exist and must be a Row, or the index or the cast throws.
                Independentsoft.Office.Word.Tables.Row headerRow = (Row)table.Content[0];

                // Counts only the Cell items in the header row. A header cell that itself spans
                // several columns counts as one.
                int gridSpanSize = 0;
                foreach (var item in headerRow.Content)
                {
                    if (item is Independentsoft.Office.Word.Tables.Cell)
                    {
                        gridSpanSize++;
                    }
                }

                #region Row Cannot Begin Fix

                // Checking for exactly one element means a table that already has data rows gets
                // no placeholder.
                if (table.Content.Count == 1)
                {
                    Independentsoft.Office.Word.Tables.Cell cell = new Independentsoft.Office.Word.Tables.Cell();
                    string tableTitle = "GDPR Evidence Of Compliance";
                    Independentsoft.Office.Word.Paragraph noEntry = OfficeWordAPIUtil.CreateParagraph(global::NetworkAssessment.IL8N.IL8NHelper._getstring(tableTitle, "S225", "No entries."), HorizontalAlignmentType.Center, false, true, false);
                    noEntry = OfficeWordAPIUtil.ChangeParagraphFontSize(noEntry, tabletextsize);
                    cell.Add(noEntry);
                    // Setting GridSpan to the header's cell count makes the single placeholder
                    // cell as wide as the header.
                    cell.GridSpan = gridSpanSize;
                    Row rowTemp = new Row();
                    rowTemp.Add(cell);
                    // The row is added through the modernized row adder with the current
                    // ReportModernizationTableType.
                    ReportModernUtil.AddRowToTableReportModernization(table, rowTemp, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                }

                #endregion
            }
            else
            {
                // This branch uses DefaultTableFontSize, not the tabletextsize argument.
                OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
            }
        }

        #endregion
    }
}
