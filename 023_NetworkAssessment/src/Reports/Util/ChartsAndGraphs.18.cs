/*
 * Configures MindFusion line and pie charts for summary reports and renders them into
 * System.Drawing bitmaps. Each builder fills in data, legend, colors and a 700 by 270 size, then
 * passes the chart to the matching GetChartImageSummaryReport or GetPieChartSummaryReport
 * overload. That overload changes the same chart object, setting shared gray brushes, fonts and
 * pens, so anything it sets replaces what the builder chose. It then draws the control to an
 * offscreen bitmap and copies that into the returned image with high-quality settings, after which
 * the builder disposes the chart. Rendering errors are written to the console and return null or
 * an unfinished bitmap instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Ionic.Zip;
using System.Linq;
using System.Web;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using MindFusion.Drawing;
using Pen = MindFusion.Drawing.Pen;
using Brush = MindFusion.Drawing.Brush;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Possible intervals for date-time axes, numbered from zero, so
        /// default(ChartDateTimeInterval) is Undefined.
        /// </summary>
        public enum ChartDateTimeInterval
        {
            Undefined,
            Yearly,
            Quarterly,
            Monthly,
            Weekly,
            Daily,
            Hours6,
            Hourly,
            Minutes15,
            Minutes2,
        }

        /// <summary>
        /// Public mutable static that starts at 1 and is shared by every caller and thread of this
        /// class.
        /// </summary>
        public static int uniqueNumber = 1;

        /// <summary>
        /// Builds a line chart with one or two Y series over the shared X labels, caps the Y axis
        /// 50 above maxValue and returns the rendered bitmap, or null if rendering failed early.
        /// </summary>
        public static Bitmap LineChartSummaryReport(string title, ArrayList dataPoints, ArrayList dataPoints2, List<string> seriesNames, ArrayList legendName, int maxValue)
        {
            var chartColorMap = SummaryReportColorMap();
            LineChart chart = new LineChart();
            // The flags are combined, so the chart draws smoothed lines and also a marker at each
            // point.
            chart.LineType = LineTypes.Spline | LineTypes.Scatter;
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.Anchoring;
            chart.XData.Clear();
            chart.YData.Clear();
            // legendName is both the single X data series and the X label list, so its length
            // should match each Y series.
            chart.XData.Add(legendName);
            chart.YData.Add(dataPoints);
            // The second Y series is optional and is added only when dataPoints2 is not null.
            if (dataPoints2 != null)
                chart.YData.Add(dataPoints2);

            chart.GridType = GridType.HorizontalAndVertical;
            chart.XAxisSettings.LabelType = AxisLabelType.Sparse;
            chart.XLabels = legendName;
            chart.XAxisSettings.DataFormat = DataFormat.DateTime;

            chart.XAxisSettings.DateTimeFormat = DateTimeFormat.HourAndMinute;
            chart.XAxisSettings.RotationAngle = 30;
            chart.XAxisSettings.AxisLength = 1500;
            chart.XAxisSettings.DrawTicksUniformly = true;

            // Leaves headroom above the highest value, so maxValue 120 gives an axis top of 170.
            chart.YAxisSettings.MaxValue = maxValue+50;
            chart.YAxisSettings.NumberFormat = NumberFormat.Integer;

            chart.LegendAlignment = Alignment.Near;
            chart.LegendPosition = Position.Right;
            chart.LegendWidth = 250;
            // With null seriesNames the chart keeps its default legend labels.
            if (seriesNames != null)
                chart.LegendLabels = seriesNames;
            chart.LegendBorder = Border.All;

            // The default style collections are emptied so that index 0 and index 1 below style
            // the first and second Y series.
            chart.ChartPens.Clear();
            chart.ShapePens.Clear();
            chart.ShapeSizes.Clear();
            chart.ShapeBrushes.Clear();
            chart.Shapes.Clear();

            // ElementAt throws ArgumentOutOfRangeException unless SummaryReportColorMap returns at
            // least two colors.
            chart.ChartPens.Add(new Pen(chartColorMap.ElementAt(0), 7));
            chart.ShapePens.Add(new Pen(chartColorMap.ElementAt(0), 7));
            chart.ShapeBrushes.Add(new SolidBrush(chartColorMap.ElementAt(0)));
            chart.Shapes.Add(Shape.Plus);
            chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);


            // The second style set is added even when dataPoints2 is null, in which case it goes
            // unused.
            chart.ChartPens.Add(new Pen(chartColorMap.ElementAt(1), 7));
            chart.ShapePens.Add(new Pen(chartColorMap.ElementAt(1), 7));
            chart.ShapeBrushes.Add(new SolidBrush(chartColorMap.ElementAt(1)));
            chart.Shapes.Add(Shape.Rectangle);
            chart.ShapeSizes.Add(21);

            chart.YAxisSettings.AxisLength = 690;
            chart.YAxisSettings.NumberFormat = NumberFormat.Integer;

            chart.BorderType = BorderType.Double3D;
            if (!string.IsNullOrEmpty(title))
                chart.TitleText = title;
            int width = 700;
            int height = 270;
            chart.Size = new Size(width, height);
            // The renderer replaces GridType with Horizontal and sets fonts and brushes before
            // drawing.
            Bitmap chartImage = GetChartImageSummaryReport(chart);
            // Disposing the chart here leaves the caller as the only owner of the returned bitmap.
            chart.Dispose();
            return chartImage;
        }
        /// <summary>
        /// Turns item counts into pie slices for the entries TopFive selects, plus one Other slice
        /// for the remaining total, each labelled with its percentage.
        /// </summary>
        public static Bitmap PieChartChartSummaryReport(Dictionary<string, int> items, string title)
        {
            // This is the caller's dictionary, not a copy.
            Dictionary<string, int> itemsCount = items;
            int totalSum = TotalSum(itemsCount);
            List<Color> chartColorMap = SummaryReportColorMap2();
            Dictionary<string, int> topFive = TopFive(itemsCount);
            Dictionary<string, int> otherItems = Other(topFive, itemsCount);
            int otherSum = TotalSum(otherItems);
            PieChart chart = new PieChart();
            chart.PieType = PieType.Pie2D;
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.Anchoring;
            chart.PointerLength = 0;
            List<double> data = new List<double>();
            List<string> dataText = new List<string>();
            // Share of the total held by the entries that Other returns, as a fraction between 0
            // and 1.
            double othrVal = (double)otherSum / totalSum;
            foreach (var x in topFive)
            {
                double val = ((double)x.Value / totalSum);
                // Rounded to three decimals and then scaled, so 25 of 200 gives 0.125 and a slice
                // of 12.5 labelled "Name (12.5%)"; Math.Round rounds midpoints to even by default.
                double valRnd = 100 * Math.Round(val, 3);
                data.Add(valRnd);
                var valText = x.Key;
                dataText.Add(valText + " (" + valRnd + "%)");

            }
            // The Other slice is added only when the leftover share is nonzero, so it is omitted
            // when the selected entries cover the whole total.
            if (othrVal != 0)
            {
                double valRnd = 100 * Math.Round(othrVal, 3);
                data.Add(valRnd);
                dataText.Add("Other" + " (" + valRnd + "%) ");
            }

            chart.LegendLabels = dataText;
            chart.LegendPosition = Position.Right;
            chart.LegendAlignment = Alignment.Center;
            chart.LegendBorder = Border.All;
            chart.LegendWidth = 200;
            chart.Data.Clear();

            // One solid brush per color from SummaryReportColorMap2, in the same order as the
            // slices in data.
            BrushCollection customBrushCollection = new BrushCollection();
            foreach (Color myColors in chartColorMap)
            {
                customBrushCollection.Add(new SolidBrush(myColors));
            }
            chart.ChartBrushes = customBrushCollection;
            chart.Data = data;
            // Outer labels show each slice's percentage, and the legend shows the text built
            // above.
            chart.OuterLabelType = LabelType.Percentage;
            chart.MultiColoredLabels = true;
            chart.StartAngle = 45;
            chart.Size = new Size(700, 270);
            chart.TitleText = title;
            Bitmap chartImage = GetPieChartSummaryReport(chart);
            chart.Dispose();
            return chartImage;
        }
        /// <summary>
        /// Renders a bar chart into a bitmap after scaling its bar geometry, fonts and pens, and
        /// changes the chart passed in.
        /// </summary>
        public static Bitmap GetChartImageSummaryReport(BarChart chart)
        {
            int width = chart.Width;
            int height = chart.Height;
            float xAxisLength = chart.XAxisSettings.AxisLength;
            float yAxisLength = chart.YAxisSettings.AxisLength;
            float titleOffset = chart.TitleOffset;
            float subTitleOffset = chart.SubTitleOffset;
            Brush titleBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush legendBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush labelBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush gridBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush lineBrush = new SolidBrush(Color.Black);
            //First set all the special values that you want...
            if (chart.DistBtwBars == 20)
            {
                chart.DistBtwBars = 100;
            }
            // Spacing is reduced to three tenths, with an exact 20 first replaced by 100, so 20
            // ends as 30 and 40 ends as 12; calling this twice on the same chart scales it again.
            chart.DistBtwBars *= 3;
            chart.DistBtwBars = chart.DistBtwBars / 10;
            // Same rule for bar width: an exact 30 becomes 150 and then 45.
            if (chart.BarWidth == 30)
            {
                chart.BarWidth = 150;
            }
            chart.BarWidth *= 3;
            chart.BarWidth = chart.BarWidth / 10;
            // Same rule for offset: an exact 5 becomes 150 and then 45.
            if (chart.Offset == 5)
            {
                chart.Offset = 150;
            }
            chart.Offset *= 3;
            chart.Offset = chart.Offset / 10;

            // Every font size below is a fraction of this constant, computed with integer
            // arithmetic that multiplies first and then truncates on division.
            int sizeOfFonts = MINUTES_IN_1_HOUR;

            // The X axis title uses DefaultFontName, while the other text uses Arial.
            chart.XAxisSettings.LabelFont = new Font("Arial", sizeOfFonts * 6 / 10, FontStyle.Bold);
            chart.XAxisSettings.TitleLabelFont = new Font(DefaultFontName, sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font("Arial", sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.LabelFont = new Font("Arial", sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.TitleFont = new Font("Arial", sizeOfFonts * 8 / 10, FontStyle.Bold);
            chart.LegendFont = new Font("Arial", sizeOfFonts * 5 / 10);
            chart.BorderType = BorderType.Double3D;
            chart.TitleBrush = titleBrush;
            chart.LegendBrush = legendBrush;
            chart.XAxisSettings.LabelBrush = legendBrush;
            chart.YAxisSettings.LabelBrush = labelBrush;
            chart.XAxisSettings.TitleLabelBrush = legendBrush;
            // Thick black axis lines and gray grid lines, both 4 units wide.
            chart.AxisPen = new Pen(lineBrush, 4);
            chart.GridPen = new Pen(gridBrush, 4);
            Bitmap chartImage = null;
            try
            {
                // The control is drawn at its own size into a temporary bitmap first, so it can be
                // copied into chartImage.
                Bitmap mybitmap = new Bitmap(chart.Width, chart.Height);
                chart.DrawToBitmap(mybitmap, new Rectangle(0, 0, chart.Width, chart.Height));
                // width and height were read at the start and are not changed, so the copy has the
                // same size as the control.
                chartImage = new Bitmap(width, height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(chartImage);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(mybitmap, new Rectangle(0, 0, width, height));
                mybitmap.Dispose();
                g.Dispose();
            }
            catch (Exception err)
            {

                // Errors are only logged, so the result is null if the first allocation failed, or
                // an allocated but blank bitmap if a later step failed.
                Console.WriteLine(err.ToString());

            }
            return chartImage;
        }

        /// <summary>
        /// Renders a line chart the same way as the bar overload, but without geometry scaling,
        /// with thin axis pens and with the grid forced to horizontal lines.
        /// </summary>
        public static Bitmap GetChartImageSummaryReport(LineChart chart)
        {
            int width = chart.Width;
            int height = chart.Height;
            float xAxisLength = chart.XAxisSettings.AxisLength;
            float yAxisLength = chart.YAxisSettings.AxisLength;
            float titleOffset = chart.TitleOffset;
            float subTitleOffset = chart.SubTitleOffset;
            Brush titleBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush legendBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush labelBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush gridBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush lineBrush = new SolidBrush(Color.Black);

            chart.TitleBrush = titleBrush;
            chart.XAxisSettings.LabelBrush = legendBrush;
            chart.LegendBrush = legendBrush;
            chart.XAxisSettings.TitleLabelBrush = legendBrush;
            chart.YAxisSettings.LabelBrush = labelBrush;
            int sizeOfFonts = MINUTES_IN_1_HOUR;
            // Unlike the other fonts, the X label size is divided by MINUTES_IN_15_MINUTES rather
            // than 10, still in integer arithmetic.
            chart.XAxisSettings.LabelFont = new Font("Arial", sizeOfFonts * 6 / MINUTES_IN_15_MINUTES, FontStyle.Bold);
            chart.XAxisSettings.TitleLabelFont = new Font("Arial", sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.YAxisSettings.LabelFont = new Font("Arial", sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.LabelFont = new Font("Arial", sizeOfFonts * 5 / 10, FontStyle.Bold);
            chart.TitleFont = new Font("Arial", sizeOfFonts * 8 / 10, FontStyle.Bold);
            chart.LegendFont = new Font("Arial", sizeOfFonts * 5 / 10);
            // Gray axis pen of width 1 and a zero-width grid pen.
            chart.AxisPen = new Pen(gridBrush, 1);
            chart.GridPen = new Pen(gridBrush, 0);
            // Overrides the HorizontalAndVertical grid set by LineChartSummaryReport.
            chart.GridType = GridType.Horizontal;
            Bitmap chartImage = null;
            try
            {
                Bitmap mybitmap = new Bitmap(chart.Width, chart.Height);
                chart.DrawToBitmap(mybitmap, new Rectangle(0, 0, chart.Width, chart.Height));
                chartImage = new Bitmap(width, height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(chartImage);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(mybitmap, new Rectangle(0, 0, width, height));
                g.Dispose();
                mybitmap.Dispose();
            }
            catch (Exception err)
            {
                // As in the bar overload, a failure leaves chartImage null or blank and is only
                // logged.
                Console.WriteLine(err.ToString());

            }
            return chartImage;
        }
        /// <summary>
        /// Sets small fixed fonts, a radius of 30 and gray title and legend brushes on the pie
        /// chart, then rasterizes it with the same two-bitmap copy.
        /// </summary>
        public static Bitmap GetPieChartSummaryReport(PieChart chart)
        {
            int width = chart.Width;
            int height = chart.Height;
            float titleOffset = chart.TitleOffset;
            float subTitleOffset = chart.SubTitleOffset;
            float legendOffset = chart.LegendOffset;
            Brush titleBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush legendBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush labelBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush gridBrush = new SolidBrush(Color.FromArgb(97, 97, 97));
            Brush lineBrush = new SolidBrush(Color.Black);

            // Fixed point sizes are used here, not the constant-based sizes of the other
            // overloads.
            chart.LegendFont = new Font("Arial", 3, FontStyle.Bold);
            chart.TitleFont = new Font("Arial", 6, FontStyle.Bold);
            chart.BorderType = BorderType.Double3D;
            chart.RadiusLength = 30;
            chart.TitleBrush = titleBrush;
            // The legend reuses the title brush.
            chart.LegendBrush = titleBrush;

            // A failed draw returns null or an unfinished bitmap, as in the other overloads.
            Bitmap chartImage = null;
            try
            {
                Bitmap mybitmap = new Bitmap(chart.Width, chart.Height);
                chart.DrawToBitmap(mybitmap, new Rectangle(0, 0, chart.Width, chart.Height));
                chartImage = new Bitmap(width, height);
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(chartImage);
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.Flush();
                g.DrawImage(mybitmap, new Rectangle(0, 0, width, height));
                g.Dispose();
                mybitmap.Dispose();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.ToString());
            }
            return chartImage;
        }
    }
}
