/*
 * Renders MindFusion bar and line charts into GDI+ bitmaps for reports. Each method first restyles
 * the chart it is given, in place. Fonts are scaled from OfficeWordAPIUtil.DefaultFontSize,
 * brushes and pens come from the class's shared TitleColor, SubTitleColor, XAxisColor, YAxisColor
 * and OutlineColor values, and bar charts also get their bar spacing, width and offset rescaled.
 * The chart control is then drawn into a temporary bitmap, which is stretched with bicubic
 * interpolation into a new bitmap of the chart's original width and height. The style changes stay
 * on the chart after the call, so calling a method twice on one chart compounds the bar rescaling.
 * Errors during drawing are written to the console, and the caller gets null or a partly drawn
 * bitmap instead of an exception.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using Brush = MindFusion.Drawing.Brush;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Rectangle = System.Drawing.Rectangle;


namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {

        
        /// <summary>
        /// Bar chart variant with larger X axis labels, at six tenths of the scaled base instead of
        /// four tenths, and a smaller title when the title is longer than 40 characters. Otherwise
        /// it follows the same steps as the BarChart overload of GetChartImageBigger. The optional
        /// settings can only turn lines or labels white; passing null keeps the default styling.
        /// </summary>
        public static Bitmap GetChartImageBiggerFont(BarChart chart, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            //code to resize chart images

            int originalWidth = chart.Width;
            // Width and height are read before any restyling and set the size of the returned
            // bitmap. The capture below is taken 16 pixels smaller in each direction and stretched
            // back to this size.
            int originalHeight = chart.Height;

            float axisLengthX = chart.XAxisSettings.AxisLength;
            float axisLengthY = chart.YAxisSettings.AxisLength;
            float axisTitleOffset = chart.TitleOffset;
            float axisSubTitleOffset = chart.SubTitleOffset;

            // The brushes come from static colors shared by the class, so every chart rendered
            // here uses the same palette. The light gray brush becomes the grid pen and the black
            // brush becomes the axis pen.
            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush axis_color = new SolidBrush(Color.FromArgb(221, 221, 221));
            Brush black_color = new SolidBrush(Color.Black);

            // Bar spacing is cut to 3/10 of its value, but a spacing of exactly 20 is first raised
            // to 100. So 20 ends at 30, while any other value, such as 50, ends at 15. Because the
            // chart keeps the result, a second call turns 30 into 9.
            if (chart.DistBtwBars == 20f)
            {
                chart.DistBtwBars = 100f;
            }
            chart.DistBtwBars *= 3.0f;
            chart.DistBtwBars /= 10.0f;

            // Same rule for bar width: exactly 30 is raised to 150 and ends at 45, and any other
            // width, such as 40, ends at 12.
            if (chart.BarWidth == 30f)
            {
                chart.BarWidth = 150f;
            }
            chart.BarWidth *= 3.0f;
            chart.BarWidth /= 10.0f;

            // An offset of exactly 5 is raised to 150 and ends at 45; any other offset is just
            // multiplied by 0.3. The exact float comparison only matches a value stored as exactly
            // 5.
            if (chart.Offset ==5f)
            {
                chart.Offset = 150f;
            }
            chart.Offset *= 3.0f;
            chart.Offset /= 10.0f;

            // The base font size is four below the Word default, then tripled, and each font takes
            // an integer fraction of it, truncated. For example, a default of 12 gives 8, then 24,
            // so X labels get 24*6/10 = 14 and the title gets 24*8/10 = 19. A default of 4 or less
            // gives sizes of zero or below, which the Font constructor rejects with an
            // ArgumentException raised outside the try block.
            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            defaultFontSize *= 3;

            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            chart.XAxisSettings.TitleLabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 10), FontStyle.Bold);
            // Titles longer than 40 characters get 8/14 of the base instead of 8/10; with a base
            // of 24 that is 13 instead of 19.
            if (chart.TitleText.Length >40)
            {
                chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 14), FontStyle.Bold);
            }
            chart.SubTitleFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10));

            // These default brushes and pens have to be set before the optional block below, which
            // overwrites some of them.
            chart.BorderType = BorderType.DropShadow;
            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;
            chart.XAxisSettings.LabelBrush = xBrush;
            chart.YAxisSettings.LabelBrush = yBrush;
            chart.XAxisSettings.TitleLabelBrush = xBrush;
            chart.AxisPen = new MindFusion.Drawing.Pen(black_color, 4);
            chart.GridPen = new MindFusion.Drawing.Pen(axis_color, 4);

            // Each flag paints a line or a label in white rather than removing it.
            // RemoveXAxisValues whitens only the X label brush, so the X axis title keeps xBrush.
            if (extraChartSettingsReportModernization != null)
            {
                // The axis pen and the axis shadow both switch to white, and the pen width drops
                // to 0.
                if (extraChartSettingsReportModernization.RemoveBlackLines)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.AxisPen = new MindFusion.Drawing.Pen(white_color, 0);
                    chart.AxisShadowBrush = white_color;
                }
                // Only the grid pen is changed here, to white at width 4.
                if (extraChartSettingsReportModernization.RemoveGrayLinesAndAxisLabels)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.GridPen = new MindFusion.Drawing.Pen(white_color, 4);
                }
                if (extraChartSettingsReportModernization.RemoveXAxisValues)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.XAxisSettings.LabelBrush = white_color;
                }
            }

            // This stays null if allocating the capture or drawing the chart fails. If a later
            // step fails, the bitmap already created is returned with whatever had been drawn into
            // it.
            Bitmap bitmap = null;

            try
            {
                // The capture is 16 pixels narrower and shorter than the control, so an 800 by 600
                // chart is captured at 784 by 584 and stretched back to 800 by 600. A width or
                // height of 16 or less makes the Bitmap constructor throw, which the catch turns
                // into a null return.
                Bitmap myBitmap = new Bitmap(chart.Width - 16, chart.Height -16);
                chart.DrawToBitmap(myBitmap, new Rectangle(0, 0, chart.Width - 16, chart.Height -16));
                bitmap = new Bitmap(originalWidth, originalHeight);
                // High-quality compositing, antialiased text, smoothing and bicubic interpolation
                // are set before DrawImage, so the stretch from the smaller capture comes out
                // smooth.
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(myBitmap, new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight));
                // Once the stretched copy is drawn, the temporary capture and the Graphics are
                // released; the returned bitmap is left for the caller to dispose.
                myBitmap.Dispose();
                g.Dispose();
            }
            catch (Exception ee)
            {
                // Failures are only logged to the console, so callers have to check the result for
                // null.
                Console.WriteLine(ee.ToString());
            }
         
            return bitmap;
        }
        /// <summary>
        /// Bar chart overload with the same steps as GetChartImageBiggerFont, but with X labels at
        /// 4/10 of the base and no title shrinking. With a base of 24, X labels are 9 and the title
        /// is 19 whatever the title's length.
        /// </summary>
        public static Bitmap GetChartImageBigger(BarChart chart, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            //code to resize chart images

            int originalWidth = chart.Width;
            int originalHeight = chart.Height;

            float axisLengthX = chart.XAxisSettings.AxisLength;
            float axisLengthY = chart.YAxisSettings.AxisLength;
            float axisTitleOffset = chart.TitleOffset;
            float axisSubTitleOffset = chart.SubTitleOffset;

            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush axis_color = new SolidBrush(Color.FromArgb(221, 221, 221));
            Brush black_color = new SolidBrush(Color.Black);

            // Same 3/10 rescaling of the chart's own geometry as in GetChartImageBiggerFont:
            // spacing 20 ends at 30, bar width 30 at 45 and offset 5 at 45.
            if (chart.DistBtwBars == 20f)
            {
                chart.DistBtwBars = 100f;
            }
            chart.DistBtwBars *= 3.0f;
            chart.DistBtwBars /= 10.0f;

            if (chart.BarWidth == 30f)
            {
                chart.BarWidth = 150f;
            }
            chart.BarWidth *= 3.0f;
            chart.BarWidth /= 10.0f;

            if (chart.Offset == 5f)
            {
                chart.Offset = 150f;
            }
            chart.Offset *= 3.0f;
            chart.Offset /= 10.0f;

            // With a default of 12 the base is 24, giving X labels 9; X title, Y labels, data
            // labels and legend 12; subtitle 14; and title 19.
            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            defaultFontSize *= 3;

            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 10), FontStyle.Bold);
            chart.XAxisSettings.TitleLabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 10), FontStyle.Bold);
            chart.SubTitleFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10));

            chart.BorderType = BorderType.DropShadow;
            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;
            chart.XAxisSettings.LabelBrush = xBrush;
            chart.YAxisSettings.LabelBrush = yBrush;
            chart.XAxisSettings.TitleLabelBrush = xBrush;
            chart.AxisPen = new MindFusion.Drawing.Pen(black_color, 4);
            chart.GridPen = new MindFusion.Drawing.Pen(axis_color, 4);

            // These are the same white-out flags as in GetChartImageBiggerFont, applied after the
            // defaults so that they take effect.
            if (extraChartSettingsReportModernization != null)
            {
                if (extraChartSettingsReportModernization.RemoveBlackLines)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.AxisPen = new MindFusion.Drawing.Pen(white_color, 0);
                    chart.AxisShadowBrush = white_color;
                }
                if (extraChartSettingsReportModernization.RemoveGrayLinesAndAxisLabels)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.GridPen = new MindFusion.Drawing.Pen(white_color, 4);
                }
                if (extraChartSettingsReportModernization.RemoveXAxisValues)
                {
                    var white_color = new SolidBrush(Color.White);
                    chart.XAxisSettings.LabelBrush = white_color;
                }
            }

            Bitmap bitmap = null;

            try
            {
                // Same 16-pixel-short capture and stretch; a failure leaves null or a partly drawn
                // bitmap, as above.
                Bitmap myBitmap = new Bitmap(chart.Width - 16, chart.Height - 16);
                chart.DrawToBitmap(myBitmap, new Rectangle(0, 0, chart.Width - 16, chart.Height - 16));
                bitmap = new Bitmap(originalWidth, originalHeight);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(myBitmap, new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight));
                myBitmap.Dispose();
                g.Dispose();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.ToString());
            }

            return bitmap;
        }
        /// <summary>
        /// Line chart overload that leaves bar geometry alone and takes no optional settings. The
        /// axis and grid pens both use OutlineColor, at widths 4 and 1, and the grid is dotted.
        /// </summary>
        public static Bitmap GetChartImageBigger(LineChart chart)
        {
            //code to resize chart images

            int originalWidth = chart.Width;
            int originalHeight = chart.Height;

            float axisLengthX = chart.XAxisSettings.AxisLength;
            float axisLengthY = chart.YAxisSettings.AxisLength;
            float axisTitleOffset = chart.TitleOffset;
            float axisSubTitleOffset = chart.SubTitleOffset;

            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush outlineBrush = new SolidBrush(OutlineColor.SystemColor);

            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;
            chart.XAxisSettings.LabelBrush = xBrush;
            chart.YAxisSettings.LabelBrush = yBrush;

            // With a default of 12 the base is 24, giving X and Y labels 9, data labels 24*3/10 =
            // 7, title 19, subtitle 14 and legend 12.
            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            defaultFontSize *= 3;

            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 10), FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 10), FontStyle.Bold);
            chart.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 3) / 10), FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 10), FontStyle.Bold);
            chart.SubTitleFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10));

            chart.AxisPen = new MindFusion.Drawing.Pen(outlineBrush, 4);
            chart.GridPen = new MindFusion.Drawing.Pen(outlineBrush, 1);
            chart.GridType = GridType.Dotted;

            Bitmap bitmap = null;

            try
            {
                // Line charts are captured 17 pixels short in each direction rather than 16 before
                // being stretched back to full size. A chart 17 pixels or smaller in either
                // direction makes the Bitmap constructor throw and yields null.
                Bitmap myBitmap = new Bitmap(chart.Width - 17, chart.Height - 17);
                chart.DrawToBitmap(myBitmap, new Rectangle(0, 0, chart.Width - 17, chart.Height - 17));
                bitmap = new Bitmap(originalWidth, originalHeight);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(myBitmap, new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight));
                g.Dispose();
                myBitmap.Dispose();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.ToString());
            }

            return bitmap;
        }
        /// <summary>
        /// Line chart variant whose X labels take 5/10 of the base. The isSGT flag raises the base
        /// multiplier from 3 to 4 and the Y label fraction from 4/10 to 6/10.
        /// </summary>
        public static Bitmap GetChartImageBiggerClientProgressReportBiggerFont(LineChart chart, bool isSGT = false)
        {
            //code to resize chart images

            int originalWidth = chart.Width;
            int originalHeight = chart.Height;

            float axisLengthX = chart.XAxisSettings.AxisLength;
            float axisLengthY = chart.YAxisSettings.AxisLength;
            float axisTitleOffset = chart.TitleOffset;
            float axisSubTitleOffset = chart.SubTitleOffset;

            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush outlineBrush = new SolidBrush(OutlineColor.SystemColor);

            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;
            chart.XAxisSettings.LabelBrush = xBrush;
            chart.YAxisSettings.LabelBrush = yBrush;

            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            // With a default of 12 the base is normally 24, giving X labels 12 and Y labels 9.
            // With isSGT it is 32, giving X labels 16, Y labels 19 and a title of 25.
            defaultFontSize *= isSGT ? 4 : 3;

            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10), FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 10), FontStyle.Bold);
            // This replaces the Y label font set just above, so with isSGT only the 6/10 size is
            // used.
            if (isSGT)
            {
                chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            }
            chart.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 3) / 10), FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 10), FontStyle.Bold);
            chart.SubTitleFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 10), FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, ((defaultFontSize * 5) / 10));

            chart.AxisPen = new MindFusion.Drawing.Pen(outlineBrush, 4);
            chart.GridPen = new MindFusion.Drawing.Pen(outlineBrush, 1);
            chart.GridType = GridType.Dotted;

            Bitmap bitmap = null;

            try
            {
                // Same 17-pixel-short capture and stretch as the other line chart overload.
                Bitmap myBitmap = new Bitmap(chart.Width - 17, chart.Height - 17);
                chart.DrawToBitmap(myBitmap, new Rectangle(0, 0, chart.Width - 17, chart.Height - 17));
                bitmap = new Bitmap(originalWidth, originalHeight);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(myBitmap, new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight));
                g.Dispose();
                myBitmap.Dispose();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.ToString());
            }

            return bitmap;
        }
        /// <summary>
        /// Smallest rendering of a line chart: the fonts use the untripled base and the pens are
        /// thinner.
        /// </summary>
        public static Bitmap GetChartImage(LineChart chart)
        {
            //code to resize chart images

            int originalWidth = chart.Width;
            int originalHeight = chart.Height;

            float axisLengthX = chart.XAxisSettings.AxisLength;
            float axisLengthY = chart.YAxisSettings.AxisLength;
            float axisTitleOffset = chart.TitleOffset;
            float axisSubTitleOffset = chart.SubTitleOffset;

            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush outlineBrush = new SolidBrush(OutlineColor.SystemColor);

            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;
            chart.XAxisSettings.LabelBrush = xBrush;
            chart.YAxisSettings.LabelBrush = yBrush;

            // There is no tripling here. With a default of 12 the base is 8, giving X labels 16/3
            // = 5, Y labels and legend 32/9 = 3, data labels 24/9 = 2, title 6 and subtitle 5.
            // Defaults below 7 bring some sizes down to 0, and the Font constructor then throws.
            int defaultFontSize = OfficeWordAPIUtil.DefaultFontSize - 4;

            chart.XAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 2) / 3), FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 9), FontStyle.Bold);
            chart.LabelFont = new Font(DefaultFontName, ((defaultFontSize * 3) / 9), FontStyle.Bold);
            chart.TitleFont = new Font(DefaultFontName, ((defaultFontSize * 8) / 10), FontStyle.Bold);
            chart.SubTitleFont = new Font(DefaultFontName, ((defaultFontSize * 6) / 9), FontStyle.Bold);
            chart.LegendFont = new Font(DefaultFontName, ((defaultFontSize * 4) / 9));

            // The pens are thinner than in the enlarged variants: the axis is width 1 and the grid
            // is width 0.
            chart.AxisPen = new MindFusion.Drawing.Pen(outlineBrush, 1);
            chart.GridPen = new MindFusion.Drawing.Pen(outlineBrush, 0);
            chart.GridType = GridType.Dotted;

            Bitmap bitmap = null;

            try
            {
                // The capture is taken at the chart's full size, so the DrawImage below into a
                // bitmap of the same size copies it without stretching.
                Bitmap myBitmap = new Bitmap(chart.Width , chart.Height );
                chart.DrawToBitmap(myBitmap, new Rectangle(0, 0, chart.Width, chart.Height));
                bitmap = new Bitmap(originalWidth, originalHeight);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(myBitmap, new System.Drawing.Rectangle(0, 0, originalWidth, originalHeight));
                g.Dispose();
                myBitmap.Dispose();
            }
            catch (Exception ee)
            {
                // As in the other methods, a failure is logged and the caller receives null or a
                // partly drawn bitmap.
                Console.WriteLine(ee.ToString());
            }

            return bitmap;
        }
    }
}
