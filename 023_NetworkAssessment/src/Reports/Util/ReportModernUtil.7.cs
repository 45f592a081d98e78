/*
 * Renders horizontal bar charts as 1920-pixel-wide bitmaps, one row per dictionary entry, with a
 * text label above each bar and the value printed just past the bar's end. Both methods follow the
 * same steps: size the canvas from the item count and whether a title or subtitle is present, draw
 * the optional centred headings, then lay out rows at a fixed vertical pitch. Each bar's length is
 * scaled against the largest value so the biggest bar spans the full drawable width. One method
 * keeps the caller's order; the other orders by value, largest first. Drawing errors are caught
 * and printed, and the bitmap is returned in whatever state it reached.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {

        /// <summary>
        /// Draws entries in the enumeration order of a copy of the input, with no sorting; when
        /// neither heading is given, riskLevelColorMap swaps the generated palette for a risk-level
        /// palette.
        /// </summary>
        public static Bitmap BarChartBiggerReportModernizationUnsorted(Dictionary<string, int> itemsUnsorted, string title, string subTitle, string xAxis, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null, string prefix = "", string suffix = "", bool riskLevelColorMap = false)
        {
            // The copy is what is enumerated and measured below, so the caller's dictionary is
            // only read.
            Dictionary<string, int> items = itemsUnsorted.ToDictionary(pair => pair.Key, pair => pair.Value);

            // Vertical space reserved above the first row: 120 for a title band and 90 for a
            // subtitle band, so 210 when both are present.
            int extraheight = 0;
            if (!string.IsNullOrEmpty(title))
            {
                extraheight += 120;
            }
            if (!string.IsNullOrEmpty(subTitle))
            {
                extraheight += 90;
            }
            bool noTitleOrSubtitle = false;
            // Each row is 90 px tall (30 * 3), plus headings and a 30 px bottom margin; for
            // example, 4 items with both headings give 4*90 + 210 + 30 = 600 px.
            int height = (items.Count * 30 * 3) + extraheight + 30;
            if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
            {
                noTitleOrSubtitle = true;
                extraheight = 0;
                // Without headings the row pitch shrinks to 87 px and the rows are shifted down 30
                // px, with 60 px of margin in total; for example, 4 items give 4*87 + 60 = 408 px.
                height = (items.Count * 29 * 3) + extraheight + 30 + 30;
            }


            // Width is fixed, so long labels or value texts that run past 1920 px are clipped.
            Bitmap bmp = new Bitmap(1920, height);
            // maxWidth is the pixel length of the bar for the largest value; left is the shared
            // x-offset of labels and bars.
            int maxWidth = 1563;
            int left = 69;
            int barHeight = 30;
            // Negative offset lifts the value label 6 px so its text sits roughly centred on the
            // 30 px bar.
            int moveUp = -6;

            // The two branches differ only in heading drawing and row geometry (90 px rows offset
            // by extraheight versus 87 px rows offset by 30).
            if (!noTitleOrSubtitle)
            {
                try
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        graphics.Clear(Color.White);
                        int count = 0;

                        Color textColor;

                        textColor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        // One colour is generated per item and indexed by row position, so Colors
                        // must have at least items.Count entries.
                        List<Color> Colors = ChartsAndGraphs.BuildColorMapping(items.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));

                        SolidBrush p = new SolidBrush(textColor);
                        Font f = new Font("Arial", 27f, FontStyle.Bold, GraphicsUnit.Point);

                        // Title is centred in a 90 px band starting at y = 30, ending at y = 120.
                        if (!string.IsNullOrEmpty(title))
                        {
                            string titleString = title;
                            Font drawFont = new Font("Arial", 53, FontStyle.Bold);
                            SolidBrush drawBrush = new SolidBrush(textColor);
                            float x = 0.0F;
                            float y = 30f;
                            float drawWidth = 1920f;
                            float drawHeight = 90f;
                            RectangleF drawRect = new RectangleF(x, y, drawWidth, drawHeight);
                            Pen drawPen = new Pen(Color.White);
                            graphics.DrawRectangle(drawPen, x, y, drawWidth, drawHeight);
                            StringFormat drawFormat = new StringFormat();
                            drawFormat.Alignment = StringAlignment.Center;
                            graphics.DrawString(titleString, drawFont, drawBrush, drawRect, drawFormat);
                        }

                        // Subtitle is centred in a 90 px band starting at y = 120, directly below
                        // the title band.
                        if (!string.IsNullOrEmpty(subTitle))
                        {
                            string subTitleString = subTitle;
                            Font drawFont = new Font("Arial", 45, FontStyle.Bold);
                            SolidBrush drawBrush = new SolidBrush(textColor);
                            float x = 0.0F;
                            float y = 120f;
                            float drawWidth = 1920f;
                            float drawHeight = 90f;
                            RectangleF drawRect = new RectangleF(x, y, drawWidth, drawHeight);
                            Pen drawPen = new Pen(Color.White);
                            graphics.DrawRectangle(drawPen, x, y, drawWidth, drawHeight);
                            StringFormat drawFormat = new StringFormat();
                            drawFormat.Alignment = StringAlignment.Center;

                            graphics.DrawString(subTitleString, drawFont, drawBrush, drawRect, drawFormat);
                        }


                        foreach (KeyValuePair<string, int> entry in items)
                        {
                            int x = left;
                            int y = 0;

                            // Label sits at the top of its 90 px row, below the headings; with
                            // both headings, row 0 is at 210 and row 1 at 300.
                            y = (30 * count * 3) + extraheight;
                            Point location = new Point(x, y);

                            graphics.DrawString(entry.Key, f, p, location);

                            int x2 = left;
                            int y2 = 0;

                            // Equals 90*count + 42 + extraheight, so the bar starts 42 px below
                            // its label and ends 72 px into the row; the last bar ends 18 px
                            // before the next row would begin.
                            y2 = ((30 * count) + 14) * 3 + extraheight;
                            decimal barWidthPercent = 0;
                            // With a maximum of zero or less the ratio stays 0, which avoids
                            // dividing by zero and draws every bar with zero width.
                            if (items.Values.Max() > 0)
                            {
                                // The decimal cast keeps the division from being integer division;
                                // for example, 50 against a maximum of 200 gives 0.25.
                                barWidthPercent = entry.Value / (decimal)items.Values.Max();
                            }
                            // Truncates toward zero: 0.25 * 1563 = 390.75 becomes a 390 px bar.
                            int barWidthNum = (int)(barWidthPercent * maxWidth);

                            Rectangle barSizeRect = new Rectangle(x2, y2, barWidthNum, barHeight);
                            SolidBrush brush = new SolidBrush(Colors[count]);
                            graphics.FillRectangle(brush, barSizeRect);

                            // Value text starts 9 px right of the bar end; for a 390 px bar that
                            // is x = 69 + 390 + 9 = 468.
                            Point barValueLabelLoaction = new Point(x2 + barWidthNum + 9, y2 + moveUp);

                            graphics.DrawString(prefix + entry.Value.ToString() + suffix, f, p, barValueLabelLoaction);

                            count += 1;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // The bitmap is still returned after an error, so a failure mid-loop yields a
                    // chart with only the rows drawn so far.
                    Console.WriteLine(ex);
                }
            }
            else
            {
                try
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        graphics.Clear(Color.White);
                        int count = 0;

                        Color textColor;

                        textColor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        List<Color> Colors = ChartsAndGraphs.BuildColorMapping(items.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));

                        // This palette replaces the generated one wholesale; if it holds fewer
                        // colours than there are items, Colors[count] throws and the catch leaves
                        // the remaining rows undrawn.
                        if(riskLevelColorMap == true)
                        {
                            Colors = ChartsAndGraphs.RiskLevelColorMap();
                        }

                        SolidBrush p = new SolidBrush(textColor);
                        Font f = new Font("Arial", 27f, FontStyle.Bold, GraphicsUnit.Point);



                        foreach (KeyValuePair<string, int> entry in items)
                        {
                            int x = left;
                            int y = 0;

                            // Row pitch is 87 px with a 30 px top margin: row 0 label at 30, row 1
                            // at 117.
                            y = 30 + (29 * count * 3);
                            Point location = new Point(x, y);

                            graphics.DrawString(entry.Key, f, p, location);

                            int x2 = left;
                            int y2 = 0;

                            // Equals 87*count + 72, so each bar sits 42 px below its label; the
                            // last bar ends 45 px above the bottom edge (87N + 15 against a height
                            // of 87N + 60).
                            y2 = 30 + ((29 * count) + 14) * 3;
                            decimal barWidthPercent = 0;
                            if (items.Values.Max() > 0)
                            {
                                barWidthPercent = entry.Value / (decimal)items.Values.Max();
                            }
                            int barWidthNum = (int)(barWidthPercent * maxWidth);




                            Rectangle barSizeRect = new Rectangle(x2, y2, barWidthNum, barHeight);
                            SolidBrush brush = new SolidBrush(Colors[count]);
                            graphics.FillRectangle(brush, barSizeRect);

                            Point barValueLabelLoaction = new Point(x2 + barWidthNum + 9, y2 + moveUp);

                            graphics.DrawString(prefix + entry.Value.ToString() + suffix, f, p, barValueLabelLoaction);

                            count += 1;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

            }


            // The caller receives the Bitmap and is responsible for disposing it.
            return bmp;

        }
        /// <summary>
        /// Same layout as the unsorted variant but for double values, drawing rows from the largest
        /// value to the smallest; it takes no risk-level palette option.
        /// </summary>
        public static Bitmap BarChartBiggerReportModernization(SortedDictionary<string, double> itemsUnsorted, string title, string subTitle, string xAxis, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null ,string prefix = "", string suffix = "")
        {
            // OrderByDescending is a stable sort, so entries with equal values keep the ascending
            // key order of the SortedDictionary.
            var items = itemsUnsorted.OrderByDescending(entry => entry.Value);
            // Materialised once so that Count, Max and the drawing loop all see the same ordered
            // set; iterating the copy is relied on to follow insertion order.
            Dictionary<string, double> itemsAdjusted = items.ToDictionary(pair => pair.Key, pair => pair.Value);
            int extraheight = 0;
            if (!string.IsNullOrEmpty(title))
            {
                extraheight += 120;
            }
            if (!string.IsNullOrEmpty(subTitle))
            {
                extraheight += 90;
            }
            bool noTitleOrSubtitle = false;
            // Same height rule as the unsorted chart: 90 px per row, plus the heading allowance
            // and a 30 px margin.
            int height = (itemsAdjusted.Count * 30 * 3) + extraheight + 30;
            if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
            {
                noTitleOrSubtitle = true;
                extraheight = 0;
                // Heading-less layout uses an 87 px pitch and 60 px total margin, matching the row
                // positions computed in the else branch.
                height = (itemsAdjusted.Count * 29 * 3) + extraheight + 30 + 30;
            }


            Bitmap bmp = new Bitmap(1920, height);
            int maxWidth = 1563;
            int left = 69;
            int barHeight = 30;
            int moveUp = -6; 

            if (!noTitleOrSubtitle)
            {
                try
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        graphics.Clear(Color.White);
                        int count = 0;

                        Color textColor;

                        textColor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        // Colours follow the descending order, so the first colour in the mapping
                        // always goes to the largest value.
                        List<Color> Colors = ChartsAndGraphs.BuildColorMapping(itemsAdjusted.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));
                        SolidBrush p = new SolidBrush(textColor);
                        Font f = new Font("Arial", 27f, FontStyle.Bold, GraphicsUnit.Point);

                        if (!string.IsNullOrEmpty(title))
                        {
                            string titleString = title;
                            Font drawFont = new Font("Arial", 53, FontStyle.Bold);
                            SolidBrush drawBrush = new SolidBrush(textColor);
                            float x = 0.0F;
                            float y = 30f;
                            float drawWidth = 1920f;
                            float drawHeight = 90f;
                            RectangleF drawRect = new RectangleF(x, y, drawWidth, drawHeight);
                            Pen drawPen = new Pen(Color.White);
                            graphics.DrawRectangle(drawPen, x, y, drawWidth, drawHeight);
                            StringFormat drawFormat = new StringFormat();
                            drawFormat.Alignment = StringAlignment.Center;
                            graphics.DrawString(titleString, drawFont, drawBrush, drawRect, drawFormat);
                        }

                        if (!string.IsNullOrEmpty(subTitle))
                        {
                            string subTitleString = subTitle;
                            Font drawFont = new Font("Arial", 45, FontStyle.Bold);
                            SolidBrush drawBrush = new SolidBrush(textColor);
                            float x = 0.0F;
                            float y = 120f;
                            float drawWidth = 1920f;
                            float drawHeight = 90f;
                            RectangleF drawRect = new RectangleF(x, y, drawWidth, drawHeight);
                            Pen drawPen = new Pen(Color.White);
                            graphics.DrawRectangle(drawPen, x, y, drawWidth, drawHeight);
                            StringFormat drawFormat = new StringFormat();
                            drawFormat.Alignment = StringAlignment.Center;

                            graphics.DrawString(subTitleString, drawFont, drawBrush, drawRect, drawFormat);
                        }


                        foreach (KeyValuePair<string, double> entry in itemsAdjusted)
                        {
                            int x = left;
                            int y = 0;

                            // Same row geometry as the unsorted chart: label at 90*count +
                            // extraheight, bar 42 px lower.
                            y = (30 * count * 3) + extraheight;
                            Point location = new Point(x, y);

                            graphics.DrawString(entry.Key, f, p, location);

                            int x2 = left;
                            int y2 = 0;

                            y2 = ((30 * count) + 14) * 3 + extraheight;
                            double barWidthPercent = 0;
                            // Because rows are ordered descending, the maximum equals the first
                            // row's value, so row 0 always gets the full 1563 px bar when that
                            // value is positive.
                            if (itemsAdjusted.Values.Max() > 0)
                            {
                                // Double division needs no cast; for example, 7.5 against 30.0
                                // gives 0.25, which becomes a 390 px bar.
                                barWidthPercent = entry.Value / itemsAdjusted.Values.Max();
                            }
                            int barWidthNum = (int)(barWidthPercent * maxWidth);




                            Rectangle barSizeRect = new Rectangle(x2, y2, barWidthNum, barHeight);
                            SolidBrush brush = new SolidBrush(Colors[count]);
                            graphics.FillRectangle(brush, barSizeRect);

                            Point barValueLabelLoaction = new Point(x2 + barWidthNum + 9, y2 + moveUp);

                            // The value is printed with double's default ToString, so formatting
                            // follows the current culture and whole numbers show without decimals
                            // (12.0 prints as "12").
                            graphics.DrawString(prefix + entry.Value.ToString() + suffix, f, p, barValueLabelLoaction);

                            count += 1;
                        }
                    }

                }
                catch (Exception ex)
                {
                    // As in the unsorted chart, the exception is only printed and the partly drawn
                    // bitmap is still returned.
                    Console.WriteLine(ex);
                }
            }
            else
            {
                try
                {
                    using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
                    {
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                        graphics.CompositingQuality = CompositingQuality.HighQuality;
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        graphics.Clear(Color.White);
                        int count = 0;

                        Color textColor;

                        textColor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        List<Color> Colors = ChartsAndGraphs.BuildColorMapping(itemsAdjusted.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));

                        SolidBrush p = new SolidBrush(textColor);
                        Font f = new Font("Arial", 27f, FontStyle.Bold, GraphicsUnit.Point);



                        foreach (KeyValuePair<string, double> entry in itemsAdjusted)
                        {
                            int x = left;
                            int y = 0;

                            // Label at 30 + 87*count, the same heading-less pitch as the unsorted
                            // chart.
                            y = 30 + (29 * count * 3);
                            Point location = new Point(x, y);

                            graphics.DrawString(entry.Key, f, p, location);

                            int x2 = left;
                            int y2 = 0;

                            // Bar at 87*count + 72, 42 px below its label.
                            y2 = 30 + ((29 * count) + 14) * 3;
                            double barWidthPercent = 0;
                            if (itemsAdjusted.Values.Max() > 0)
                            {
                                barWidthPercent = entry.Value / itemsAdjusted.Values.Max();
                            }
                            int barWidthNum = (int)(barWidthPercent * maxWidth);




                            Rectangle barSizeRect = new Rectangle(x2, y2, barWidthNum, barHeight);
                            SolidBrush brush = new SolidBrush(Colors[count]);
                            graphics.FillRectangle(brush, barSizeRect);

                            Point barValueLabelLoaction = new Point(x2 + barWidthNum + 9, y2 + moveUp);

                            graphics.DrawString(prefix + entry.Value.ToString() + suffix, f, p, barValueLabelLoaction);

                            count += 1;
                        }
                    }

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }

            }


            // Returned undisposed for the caller to own, as in the unsorted variant.
            return bmp;

        }

    }

}
