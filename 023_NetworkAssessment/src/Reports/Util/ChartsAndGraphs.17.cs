/*
 * Renders MindFusion charts into System.Drawing bitmaps for reports. The two pie methods restyle a
 * pie chart the caller passes in (fonts, offsets, radius, brushes). They draw it 17 pixels smaller
 * in each dimension and stretch that image with bicubic interpolation onto a bitmap of the chart's
 * full size. The two horizontal bar methods each build their own BarChart from a name-to-count
 * dictionary, draw it onto a white bitmap and dispose the chart. The summary report method builds
 * a vertical chart from a delimited data string and one of the color maps, then hands the finished
 * chart to GetChartImageSummaryReport for rendering.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Changes the passed chart in place, so the caller sees the new fonts, offsets and radius
        /// afterwards. The legend and subtitle offsets are read from the chart and then scaled
        /// down, so a second call on the same chart halves the legend offset again.
        /// isExtVulPieChart only swaps in a smaller title font. Returns null if rendering fails
        /// before the output bitmap is created.
        /// </summary>
        public static System.Drawing.Bitmap GetPieChartImageBigger(PieChart chart, bool isExtVulPieChart = false)
        {
            // The output size is taken here, before any restyling, and the final image is
            // stretched back to exactly these dimensions.
            int w = chart.Width;
            int h = chart.Height;
            
            float titleOffset = chart.TitleOffset;
            float subTitleOffset = chart.SubTitleOffset;
            float legendOffset = chart.LegendOffset;
            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xAxisBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yAxisBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush outlineBrush = new SolidBrush(OutlineColor.SystemColor);
            // The Word default size minus 4, tripled, is the base for every font below. For
            // example, a default of 12 gives 8 * 3 = 24, so labels are 24 / 8 = 3 and the legend
            // is 24 / 6 = 4.
            var fontSize = OfficeWordAPIUtil.DefaultFontSize - 4;
            fontSize = fontSize * 3;

            chart.LabelFont = new System.Drawing.Font(DefaultFontName, fontSize / 8, System.Drawing.FontStyle.Bold);
            chart.LegendFont = new System.Drawing.Font(DefaultFontName, fontSize / 6);
            chart.TitleFont = new System.Drawing.Font(DefaultFontName, ((fontSize - 5)/ 4), System.Drawing.FontStyle.Bold);
            // The title font divisor goes from 4 to 5 here, so this chart type gets a noticeably
            // smaller title than the standard bigger pie.
            if (isExtVulPieChart)
            {
                chart.TitleFont = new System.Drawing.Font(DefaultFontName, ((fontSize - 5) / 5), System.Drawing.FontStyle.Bold);
            }
            chart.SubTitleFont = new System.Drawing.Font(DefaultFontName, ((fontSize - 6) / 4), System.Drawing.FontStyle.Bold);
            // Halves the legend offset and takes three quarters of the subtitle offset, pulling
            // both closer to the pie on the enlarged image.
            chart.LegendOffset = legendOffset / 2;
            chart.SubTitleOffset = subTitleOffset * 3/4;
            chart.LegendPen = new Pen(outlineBrush, 0.5f);
            chart.BorderType = BorderType.SingleLine;
            // The radius is reset to a fixed 75 on every call and then cut to three quarters
            // (about 56), so any radius the caller set is discarded.
            chart.RadiusLength = 75;
            chart.RadiusLength = chart.RadiusLength * 3 / 4;
            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;

            System.Drawing.Bitmap bitmap = null;
            try
            {
                // The chart is drawn 17 pixels short in each direction, so a 400x300 chart is
                // captured at 383x283 and then scaled up to 400x300 below. Any chart 17 pixels or
                // smaller in a dimension makes the Bitmap constructor throw, and the catch below
                // handles it.
                System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(chart.Width - 17, chart.Height - 17);
                chart.DrawToBitmap(tempBitmap, new System.Drawing.Rectangle(0, 0, chart.Width - 17, chart.Height - 17));
                bitmap = new System.Drawing.Bitmap(w, h);

                System.Drawing.Graphics chartGraphics2 = System.Drawing.Graphics.FromImage(bitmap);
                // High-quality compositing, smoothing and bicubic interpolation keep text and pie
                // edges from blurring when the smaller capture is stretched.
                chartGraphics2.CompositingQuality = CompositingQuality.HighQuality;
                chartGraphics2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                chartGraphics2.SmoothingMode = SmoothingMode.HighQuality;
                chartGraphics2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                chartGraphics2.Flush();
                chartGraphics2.DrawImage(tempBitmap, new System.Drawing.Rectangle(0, 0, w, h));
                chartGraphics2.Dispose();
                tempBitmap.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            
            return bitmap;
        }
        /// <summary>
        /// The standard-size pie renderer. It uses the same capture-and-stretch steps as
        /// GetPieChartImageBigger, but with larger font divisors applied to the unscaled base (Word
        /// default minus 4, so a default of 12 gives labels and legend of 8 / 4 = 2). It also sets
        /// a smaller fixed radius of 37 and leaves the legend offset unchanged.
        /// </summary>
        public static System.Drawing.Bitmap GetPieChartImage(PieChart chart )
        {
            int w = chart.Width;
            int h = chart.Height;
            float titleOffset = chart.TitleOffset;
            float subTitleOffset = chart.SubTitleOffset;
            float legendOffset = chart.LegendOffset;
            Brush titleBrush = new SolidBrush(TitleColor.SystemColor);
            Brush subTitleBrush = new SolidBrush(SubTitleColor.SystemColor);
            Brush xAxisBrush = new SolidBrush(XAxisColor.SystemColor);
            Brush yAxisBrush = new SolidBrush(YAxisColor.SystemColor);
            Brush outlineBrush = new SolidBrush(OutlineColor.SystemColor);
            var fontSize = OfficeWordAPIUtil.DefaultFontSize - 4;
            chart.LabelFont = new System.Drawing.Font(DefaultFontName, fontSize / 4, System.Drawing.FontStyle.Bold);
            chart.LegendFont = new System.Drawing.Font(DefaultFontName, fontSize / 4);
            chart.TitleFont = new System.Drawing.Font(DefaultFontName, (fontSize - 5) / 2, System.Drawing.FontStyle.Bold);
            chart.SubTitleFont = new System.Drawing.Font(DefaultFontName, ((fontSize - 6) / 2), System.Drawing.FontStyle.Bold);
            // SizeChange multiplies a non-zero value by its second argument, so passing 0 turns
            // any finite subtitle offset into 0, and an offset that is already 0 stays 0.
            chart.SubTitleOffset = SizeChange(subTitleOffset,0);
            // A pen width of 0 gives the thinnest legend outline, compared with 0.5 in the bigger
            // variant.
            chart.LegendPen = new Pen(outlineBrush, 0);
            chart.BorderType = BorderType.SingleLine;
            chart.RadiusLength = 37;
            chart.TitleBrush = titleBrush;
            chart.SubTitleBrush = subTitleBrush;

            System.Drawing.Bitmap bitmap = null;
            try
            {
                System.Drawing.Bitmap tempBitmap = new System.Drawing.Bitmap(chart.Width - 17, chart.Height - 17);
                chart.DrawToBitmap(tempBitmap, new System.Drawing.Rectangle(0, 0, chart.Width - 17, chart.Height - 17));
                bitmap = new System.Drawing.Bitmap(w, h);

                System.Drawing.Graphics chartGraphics2 = System.Drawing.Graphics.FromImage(bitmap);
                chartGraphics2.CompositingQuality = CompositingQuality.HighQuality;
                chartGraphics2.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                chartGraphics2.SmoothingMode = SmoothingMode.HighQuality;
                chartGraphics2.InterpolationMode = InterpolationMode.HighQualityBicubic;
                chartGraphics2.Flush();
                chartGraphics2.DrawImage(tempBitmap, new System.Drawing.Rectangle(0, 0, w, h));
                chartGraphics2.Dispose();
                tempBitmap.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            
            return bitmap;
        }
        /// <summary>
        /// Builds a horizontal cylinder-bar chart with one bar per dictionary entry, labelled by
        /// key and showing the count at the bar's end. It differs from GetBarChart only in its
        /// cylinder bars, the 30-pixel top label offset and the alpha that
        /// chartSettings.colorAlphaValue applies to the bar color.
        /// </summary>
        public static System.Drawing.Image GetBarChart3D(Dictionary<string, int> items, int w, int h, string title, ChartSettings chartSettings)
        {
            var colors = new List<Color>
            {
                Color.FromArgb(65, 129, 204)
            };

            int width = w;
            int height = h;

            BarChart barChart = new BarChart();
            barChart.Width = width;
            barChart.Height = height;
            barChart.BackColor = Color.White;
            barChart.BarType = MindFusion.Charting.BarType.Cylinder;
            // Pushes the value labels at the bar ends outward so they do not overlap the rounded
            // cylinder tops.
            barChart.TopLabelOffset = 30;
            barChart.ResizeType = ResizeType.AutoFit;
            barChart.Horizontal = true;            
            barChart.XAxisSettings.DataFormat = DataFormat.Single;
            barChart.XAxisSettings.LabelType = AxisLabelType.Values;
            barChart.XAxisSettings.LabelAtTheAxis = true;
            barChart.XAxisSettings.AxisLength = 500;
            barChart.DistBtwBars = 5;
            barChart.YAxisSettings.DataFormat = DataFormat.Text;
            barChart.YAxisSettings.LabelType = AxisLabelType.LabelList;
            barChart.YAxisSettings.RotationAngle = 45;
            barChart.BarWidth = 50;
            barChart.BorderType = BorderType.SingleLine;
            barChart.XAxisSettings.NumberFormat = NumberFormat.Integer;

            barChart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(DefaultFontName, 10);
            
            barChart.XAxisSettings.LabelFont = new System.Drawing.Font(DefaultFontName, 10);
            barChart.YAxisSettings.LabelFont = new System.Drawing.Font(DefaultFontName, 15);
            barChart.LabelFont = new System.Drawing.Font(DefaultFontName, 15);

            List<int> totals = new List<int>();
            List<string> legend = new List<string>();
            List<string> lblC = new List<string>();

            int maxValue = 0;
            // Walks the dictionary once to collect names, counts and the largest count. The counts
            // drive the bar lengths, and the largest count sizes the value axis.
            foreach (var key in items.Keys)
            {
                int val = items[key];
                legend.Add(key);
                lblC.Add(val.ToString() ?? "");
                totals.Add(val);
                maxValue = Math.Max(maxValue, val);
            }

            // Names and values are reversed together, so each label stays paired with its bar
            // while the drawing order of the entries is flipped.
            legend.Reverse();
            totals.Reverse();

            // The single base color is given the caller's alpha, so every bar is drawn in the same
            // translucent blue.
            BrushCollection brushCollection = new BrushCollection();
            foreach (var color in colors)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
            
            barChart.ChartBrushes = brushCollection;
            barChart.Data = totals;
            barChart.YLabels = legend;
            // The category axis spans exactly one unit per entry, from 0 up to the number of keys.
            barChart.YAxisSettings.MaxValue = totals.Count;
            barChart.YAxisSettings.MinValue = 0;
            barChart.YAxisSettings.AxisLength = 75;
            barChart.YAxisSettings.LabelAlignment = System.Drawing.StringAlignment.Far;
            barChart.YAxisSettings.LabelAtTheAxis = false;
            barChart.YGridLabelsOrientation = LabelOrientation.Horizontal;
            barChart.TopLabelFormat = NumberFormat.Integer;
            barChart.TopLabelType = LabelType.Values;
            barChart.XAxisSettings.MinValue = 0;
            // Leaves 10% headroom past the longest bar, with a floor of 10. A largest count of 40
            // gives an axis maximum of 44, a largest count of 5 gives 5.5, which is raised to 10,
            // and an empty dictionary also ends at 10.
            barChart.XAxisSettings.MaxValue = 1.1 * maxValue;
            barChart.XAxisSettings.MaxValue = Math.Max(10, barChart.XAxisSettings.MaxValue);
            barChart.Size = new System.Drawing.Size(width, height);

            // A title is set only when one is given, so a null or empty title leaves the chart
            // without a title or title spacing.
            if (!string.IsNullOrEmpty(title))
            {
                barChart.TitleFont = new System.Drawing.Font(DefaultFontName, 24);
                barChart.TitleText = title;
                barChart.TitleOffset = 10;
            }
            // The bitmap is filled white first so any area the chart does not paint stays white
            // rather than transparent. SetResolution changes only the stored DPI, not the pixel
            // dimensions.
            var bmp = new System.Drawing.Bitmap(width - 16, height - 16);
            OfficeApiUtil.FillBmpWithColor(bmp, Color.White);
            bmp.SetResolution(600, 600);
            barChart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, width - 17, height - 17));

            // The chart is disposed once it has been drawn, so only the returned bitmap outlives
            // this call, and the caller owns it.
            barChart.Dispose();

            return bmp;
        }
        /// <summary>
        /// Same construction as GetBarChart3D, but it uses Bar3D bars, the opaque base color and no
        /// top label offset. Keep the two methods in step when changing shared axis or font
        /// settings.
        /// </summary>
        public static System.Drawing.Image GetBarChart(Dictionary<string, int> items, int w, int h, string title)
        {
            var colors = new List<Color>
            {
                Color.FromArgb(65, 129, 204)
            };
            
            int width = w;
            int height = h;

            BarChart barChart = new BarChart();
            barChart.Width = width;
            barChart.Height = height;
            barChart.BackColor = Color.White;
            barChart.BarType = MindFusion.Charting.BarType.Bar3D;
            barChart.ResizeType = ResizeType.AutoFit;
            barChart.Horizontal = true;
            barChart.XAxisSettings.DataFormat = DataFormat.Single;
            barChart.XAxisSettings.LabelType = AxisLabelType.Values;
            barChart.XAxisSettings.LabelAtTheAxis = true;
            barChart.XAxisSettings.AxisLength = 500;
            barChart.DistBtwBars = 5;
            barChart.YAxisSettings.DataFormat = DataFormat.Text;
            barChart.YAxisSettings.LabelType = AxisLabelType.LabelList;
            barChart.YAxisSettings.RotationAngle = 45;
            barChart.BarWidth = 50;
            barChart.BorderType = BorderType.SingleLine;
            barChart.XAxisSettings.NumberFormat = NumberFormat.Integer;

            barChart.XAxisSettings.TitleLabelFont = new System.Drawing.Font(DefaultFontName, 10);

            barChart.XAxisSettings.LabelFont = new System.Drawing.Font(DefaultFontName, 10);
            barChart.YAxisSettings.LabelFont = new System.Drawing.Font(DefaultFontName, 15);
            barChart.LabelFont = new System.Drawing.Font(DefaultFontName, 15);

            List<int> totals = new List<int>();
            List<string> legend = new List<string>();
            List<string> lblC = new List<string>();

            int maxValue = 0;
            foreach (var key in items.Keys)
            {
                int val = items[key];
                legend.Add(key);
                lblC.Add(val.ToString() ?? "");
                totals.Add(val);
                maxValue = Math.Max(maxValue, val);
            }

            // Keeps labels and counts aligned while flipping the order, exactly as in
            // GetBarChart3D.
            legend.Reverse();
            totals.Reverse();

            BrushCollection brushCollection = new BrushCollection();
            foreach (var color in colors)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            barChart.ChartBrushes = brushCollection;
            barChart.Data = totals;
            barChart.YLabels = legend;
            barChart.YAxisSettings.MaxValue = totals.Count;
            barChart.YAxisSettings.MinValue = 0;
            barChart.YAxisSettings.AxisLength = 75;
            barChart.YAxisSettings.LabelAlignment = System.Drawing.StringAlignment.Far;
            barChart.YAxisSettings.LabelAtTheAxis = false;
            barChart.YGridLabelsOrientation = LabelOrientation.Horizontal;
            barChart.TopLabelFormat = NumberFormat.Integer;
            barChart.TopLabelType = LabelType.Values;
            barChart.XAxisSettings.MinValue = 0;
            // Same headroom rule: 110% of the largest count, but never below 10.
            barChart.XAxisSettings.MaxValue = 1.1 * maxValue;
            barChart.XAxisSettings.MaxValue = Math.Max(10, barChart.XAxisSettings.MaxValue);
            barChart.Size = new System.Drawing.Size(width, height);

            if (!string.IsNullOrEmpty(title))
            {
                barChart.TitleFont = new System.Drawing.Font(DefaultFontName, 24);
                barChart.TitleText = title;
                barChart.TitleOffset = 10;
            }
            var bmp = new System.Drawing.Bitmap(width - 16, height - 16);
            OfficeApiUtil.FillBmpWithColor(bmp, Color.White);
            bmp.SetResolution(600, 600);
            barChart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, width - 17, height - 17));

            barChart.Dispose();

            return bmp;
        }
        /// <summary>
        /// Scales a value by a factor only when the value is non-zero, and returns 0 unchanged.
        /// With a factor of 0, as in GetPieChartImage, any finite input comes back as 0.
        /// </summary>
        public static float SizeChange(float number, float num2)
        {
            if (number != 0)
            {
                number = number* num2;
            }

            return number;
        }
        /// <summary>
        /// A fixed three-color palette. BarChartVerticalBarChartSummaryReport builds its bar
        /// brushes from it in this order.
        /// </summary>
        public static List<Color> SummaryReportColorMap()
        {
            var colors = new List<Color>();
            colors.Add(Color.FromArgb(68, 114, 196));
            colors.Add(Color.FromArgb(237, 125, 49));
            colors.Add(Color.FromArgb(165, 165, 165));
            return colors;
        }
        /// <summary>
        /// A six-color palette in a fixed order, with the same grey as the last entry of
        /// SummaryReportColorMap.
        /// </summary>
        public static List<Color> SummaryReportColorMap2()
        {
            var colors = new List<Color>();
            colors.Add(Color.FromArgb(202, 91, 90));
            colors.Add(Color.FromArgb(95, 177, 242));
            colors.Add(Color.FromArgb(228, 130, 89));
            colors.Add(Color.FromArgb(108, 164, 86));
            colors.Add(Color.FromArgb(225, 225, 65));
            colors.Add(Color.FromArgb(165, 165, 165));
            return colors;
        }

        /// <summary>
        /// Builds a vertical paraboloid bar chart at a fixed 700x270 size. seriesNames label the
        /// bar clusters and legendName supplies the legend entries. The chart is rendered by
        /// GetChartImageSummaryReport, and the chart is disposed only after that call has returned
        /// the image.
        /// </summary>
        public static System.Drawing.Bitmap BarChartVerticalBarChartSummaryReport(string title, string dataPoints, List<string> seriesNames, List<string> legendName)
        {
            var colors = SummaryReportColorMap();

            BarChart barChart = new BarChart();
            barChart.BarType = MindFusion.Charting.BarType.Paraboloid;
            barChart.Horizontal = false;

            int width = 700;
            int height = 270;

            // Commas and semicolons are both treated as separators here, so every number in the
            // string counts toward the axis maximum whichever separator it follows.
            char[] delimiters = new char[] { ',', ';'};
            string[] split = dataPoints.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
            List<int> totals = new List<int>();

            foreach (var oneVal in split)
            {
                // Int32.Parse throws on any entry that is not an integer, and a null dataPoints
                // throws on Split, so malformed input ends the method with an exception.
                totals.Add(Int32.Parse(oneVal));
            }

            barChart.Size = new System.Drawing.Size(width, height);
            barChart.BackColor = Color.White;
            barChart.ResizeType = ResizeType.None;
            barChart.BorderType = BorderType.SingleLine;
            barChart.BarWidth = 500;
            barChart.DistBtwSeries = 350;
            // Fixed margins and ResizeType.None keep the layout at the hard-coded 700x270 instead
            // of fitting the chart to its content.
            barChart.ChartMargins = new Margins(21, 30, 45, 0);
            barChart.ClusterLabels = seriesNames;
            BrushCollection brushCollection = new BrushCollection();
            foreach (var color in colors)
            {
                brushCollection.Add(new SolidBrush(color));
            }
            barChart.ChartBrushes = brushCollection;
            barChart.TopLabelFormat = NumberFormat.Integer;
            barChart.TopLabelType = LabelType.Values;
            barChart.TitleText = title;
            // Existing data is cleared and then replaced by a SeriesCollection built from the raw
            // string. The local totals list only serves to size the Y axis.
            barChart.Data.Clear();
            barChart.Data = new SeriesCollection(dataPoints);
            barChart.XAxisSettings.LabelType = AxisLabelType.LabelList;
            barChart.XAxisSettings.AxisLength = 1500;
            barChart.XAxisSettings.DataFormat = DataFormat.Text;
            barChart.XAxisSettings.LabelOffset = 10;
            barChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            barChart.LegendWidth = 800;
            barChart.LegendOffset = 30f;
            barChart.LegendLabels = legendName;
            // The legend is laid out in two centred columns below the chart, inside a raised
            // border.
            barChart.LegendColumns = 2;
            barChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            barChart.LegendBorder = MindFusion.Charting.Border.Raised;
            barChart.YAxisSettings.LabelType = AxisLabelType.Values;
            barChart.YAxisSettings.DataFormat = DataFormat.Single;
            barChart.YAxisSettings.NumberFormat = NumberFormat.Integer;
            barChart.YAxisSettings.MinValue = 0;
            barChart.YAxisSettings.AxisLength = 690;
            // The Y axis runs from 0 to the largest parsed value plus 50. For "10,20;5,40" the
            // largest value is 40, giving a maximum of 90. If dataPoints contains no numbers, Max
            // throws InvalidOperationException.
            barChart.YAxisSettings.MaxValue = totals.Max() + 50;
            barChart.GridType = MindFusion.Charting.GridType.RadarGrid;
            barChart.BorderType = BorderType.SingleLine;

            // The chart has to be fully configured before this call, because the helper produces
            // the image from its current state.
            var bitmap = GetChartImageSummaryReport(barChart);
            barChart.Dispose();

            return bitmap;
        }        
    }
}
