/*
 * Builds MindFusion line charts for reports and renders each one to a System.Drawing Bitmap. The
 * two multi-series methods flatten a map of series name to date-to-count data into parallel
 * per-series X and Y lists. They track the earliest and latest date across all series to bound the
 * date axis, and attach one pen, marker shape, brush and size per series position for positions 0
 * to 4. The two CPU methods plot a single date-to-value map against a Y axis fixed at 0 to 100,
 * using the first and last collected dates as the axis span. Every method configures a new chart,
 * hands it to a rendering helper of the partial class, disposes the chart and returns the bitmap.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using Utility;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {

        /// <summary>
        /// Draws named growth series as straight-spline lines on a 1920 by 1014 canvas, with thick
        /// pens and large markers. Series appear in the sorted key order of the outer dictionary,
        /// and points appear in the ascending date order of each inner dictionary. The X axis runs
        /// from the earliest to the latest date found in any series. It defaults to monthly MMM-yy
        /// labels, and OverwriteChartDateFormatFixedTimeSpan may change these for the given
        /// interval. The caller owns the returned Bitmap, and the chart used to draw it is disposed
        /// before return.
        /// </summary>
        public static Bitmap UserAndComputerGrowthLineChart2D(
            SortedDictionary<string, SortedDictionary<DateTime, int>> series,
            string title,
            ChartSettings chartSettings,
            ChartDateTimeInterval chartDateTimeInterval)
        {

            Boolean is3D = false;
            // Grey text brush for labels, legend, title and axis, and a lighter grey brush for the
            // grid lines.
            MindFusion.Drawing.Brush textFontBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));
            MindFusion.Drawing.Brush axisGridLineBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(214, 214, 214));
            LineChart lineChart = new LineChart();
            lineChart.LineType = LineTypes.StraightSpline;
            lineChart.BackColor = Color.White;
            lineChart.ResizeType = ResizeType.NoResize;

            // Both start at the opposite extreme so that the first date seen replaces them. If
            // every inner dictionary is empty, they stay at DateTime.MaxValue and
            // DateTime.MinValue and go to the axis unchanged.
            DateTime earliestDateTimeWithAValue = DateTime.MaxValue;
            DateTime lastDateTimeWithAValue = DateTime.MinValue;

            List<Color> colorMapping = new List<Color>();
            // Colors are resolved through chartSettings, so the same hex value can come out
            // differently for different settings. Index 0 goes with the first series position and
            // index 1 with the second.
            colorMapping.Add(GetSystemDrawingColorFromHexAndChartSettings(HighVsLowRiskBlueHex, chartSettings));
            colorMapping.Add(GetSystemDrawingColorFromHexAndChartSettings("92D050", chartSettings));

            List<List<DateTime>> xAxis = new List<List<DateTime>>();
            List<List<int>> yAxes = new List<List<int>>();
            List<string> shortNameSeriesList = new List<string>();

            // Outer keys iterate in sorted order, so the series order here matches the legend and
            // the pen lists built below.
            foreach (string seriesName in series.Keys)
            {
                SortedDictionary<DateTime, int> singleSeries = series[seriesName];
                List<DateTime> seriesXAxis = new List<DateTime>();
                List<int> seriesYAxis = new List<int>();
                string shortSeriesName = seriesName;
                // Names over 20 characters are cut, so a 25-character name becomes its first 20
                // characters plus "...", 23 characters in all.
                if (shortSeriesName.Length > 20)
                {
                    shortSeriesName = shortSeriesName.Substring(0, 20) + "...";
                }
                shortNameSeriesList.Add(shortSeriesName);
                // Inner keys iterate in ascending date order, so each series' X list is already
                // sorted. For two series spanning days 5 to 60 and days 30 to 100, the running
                // minimum and maximum end at day 5 and day 100.
                foreach (DateTime dateTime in singleSeries.Keys)
                {
                    int yValue = singleSeries[dateTime];
                    seriesXAxis.Add(dateTime);
                    seriesYAxis.Add(yValue);
                    if (dateTime < earliestDateTimeWithAValue)
                    {
                        earliestDateTimeWithAValue = dateTime;
                    }
                    if (dateTime > lastDateTimeWithAValue)
                    {
                        lastDateTimeWithAValue = dateTime;
                    }
                }
                xAxis.Add(seriesXAxis);
                yAxes.Add(seriesYAxis);
            }

            // XData and YData are lists of lists indexed first by series. Each inner pair stays
            // the same length because every date and its count are added together.
            lineChart.XData = xAxis;
            lineChart.YData = yAxes;

            // The legend takes the full series names, in the same sorted order as the data.
            lineChart.LegendLabels = series.Keys.ToList();
            lineChart.LegendPosition = Position.Top;
            lineChart.LegendBorder = Border.Solid;
            lineChart.LegendColumns = 2;
            lineChart.LegendAlignment = Alignment.Center;
            lineChart.LegendBrush = textFontBrush;
            // Axis lines are width 4 here, against width 1 in GetBackupLineChart; grid lines use
            // width 0.
            lineChart.AxisPen = new MindFusion.Drawing.Pen(textFontBrush, 4.0f);
            lineChart.GridPen = new MindFusion.Drawing.Pen(axisGridLineBrush, 0.0f);
            lineChart.GridType = GridType.Solid;
            // Date labels default to a custom MMM-yy format with a 30-day step between them.
            lineChart.XAxisSettings.LabelType = AxisLabelType.Template;
            lineChart.XAxisSettings.DataFormat = DataFormat.DateTime;
            lineChart.XAxisSettings.DateTimeFormat = DateTimeFormat.Custom;
            lineChart.XAxisSettings.CustomDateTimeFormat = "MMM-yy";
            lineChart.XAxisSettings.TimeSpan = TimeSpan.FromDays(30);
            lineChart.XAxisSettings.StartDateTime = earliestDateTimeWithAValue;
            lineChart.XAxisSettings.EndDateTime = lastDateTimeWithAValue;

            // This call runs after the defaults above are set, so anything it assigns for the
            // chosen interval replaces them. The rotation, length and brush set below are applied
            // after it.
            OverwriteChartDateFormatFixedTimeSpan(lineChart, chartDateTimeInterval);


            lineChart.XAxisSettings.RotationAngle = 12;
            lineChart.XAxisSettings.AxisLength = 1215;
            lineChart.XAxisSettings.LabelBrush = textFontBrush;
            // The pen, shape, size and brush collections are cleared so that only the entries
            // added below exist. Each block adds one entry to every collection, which keeps them
            // aligned by series position. Series beyond the fifth get no block.
            lineChart.ChartPens.Clear();
            lineChart.ShapePens.Clear();
            lineChart.ShapeSizes.Clear();
            lineChart.ShapeBrushes.Clear();
            lineChart.Shapes.Clear();
            if (series.Keys.Count() > 0)
            {
                // First series position: the line pen is width 18, the marker outline is width 30,
                // and a Star2 marker is sized by MINUTES_IN_15_MINUTES.
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(0), 18.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(0), 30.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(colorMapping.ElementAt(0)));
                lineChart.Shapes.Add(Shape.Star2);
                lineChart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);

            }
            if (series.Keys.Count() > 1)
            {
                // The second position uses a Square marker with a fixed size of 21, the only block
                // not sized by that constant.
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(1), 18.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(1), 30.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(colorMapping.ElementAt(1)));
                lineChart.Shapes.Add(Shape.Square);
                lineChart.ShapeSizes.Add(21);
            }
            // The third, fourth and fifth positions follow the same pattern with Triangle1,
            // Diamond and again Star2 markers, taking colors by position from colorMapping.
            if (series.Keys.Count() > 2)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(2), 18.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(2), 30.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(colorMapping.ElementAt(2)));
                lineChart.Shapes.Add(Shape.Triangle1);
                lineChart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }
            if (series.Keys.Count() > 3)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(3), 18.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(3), 30.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(colorMapping.ElementAt(3)));
                lineChart.Shapes.Add(Shape.Diamond);
                lineChart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }
            if (series.Keys.Count() > 4)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(4), 18.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(colorMapping.ElementAt(4), 30.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(colorMapping.ElementAt(4)));
                lineChart.Shapes.Add(Shape.Star2);
                lineChart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }
            // Y labels are formatted as integers, matching the int counts in the input.
            lineChart.YAxisSettings.AxisLength = 624;
            lineChart.YAxisSettings.NumberFormat = NumberFormat.Int;
            lineChart.YAxisSettings.LabelBrush = textFontBrush;
            lineChart.BorderType = BorderType.FlatRectangle;

            if (!string.IsNullOrEmpty(title))
            {
                lineChart.TitleText = title;
                lineChart.TitleBrush = textFontBrush;
            }
            // The chart is rendered at 1920 by 1014; the first height assigned is replaced before
            // use.
            int width = 1920;
            int height = 882;
            height = 1014;
            lineChart.Size = new Size(width, height);

            // Renders with the larger-font helper. The chart is disposed right after because only
            // the returned Bitmap is needed.
            Bitmap returnChart = GetChartImageBiggerClientProgressReportBiggerFont(lineChart, false);
            lineChart.Dispose();
            return returnChart;
        }


        /// <summary>
        /// Draws a backup count chart with the same flattening as UserAndComputerGrowthLineChart2D,
        /// at 640 by 420. It uses smooth splines, year-month labels, thin lines and small markers.
        /// Pen and marker colors come by series position from TopFiveColorMap, for positions 0 to
        /// 4.
        /// </summary>
        public static Bitmap GetBackupLineChart(
            SortedDictionary<string, SortedDictionary<DateTime, int>> series, string title)
        {

            List<Color> colorMapping = BuildColorMapping(series.Keys.Count(), false, new ChartSettings());

            MindFusion.Drawing.Brush textFontBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));

            MindFusion.Drawing.Brush axisGridLineBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(214, 214, 214));
            LineChart lineChart = new LineChart();
            lineChart.LineType = LineTypes.SmoothSpline;
            lineChart.BackColor = Color.White;
            lineChart.ResizeType = ResizeType.NoResize;

            // The same running minimum and maximum as the growth chart. Empty input leaves
            // MaxValue and MinValue as the axis bounds.
            DateTime earliestDateTimeWithAValue = DateTime.MaxValue;
            DateTime lastDateTimeWithAValue = DateTime.MinValue;

            // The pens below take their colors from this list by index.
            List<Color> usedColors = TopFiveColorMap();
            List<List<DateTime>> xAxis = new List<List<DateTime>>();
            List<List<int>> yAxes = new List<List<int>>();
            List<string> shortNameSeriesList = new List<string>();

            foreach (string seriesName in series.Keys)
            {
                SortedDictionary<DateTime, int> singleSeries = series[seriesName];
                List<DateTime> seriesXAxis = new List<DateTime>();
                List<int> seriesYAxis = new List<int>();
                string shortSeriesName = seriesName;
                if (shortSeriesName.Length > 20)
                {
                    shortSeriesName = shortSeriesName.Substring(0, 20) + "...";
                }
                shortNameSeriesList.Add(shortSeriesName);
                foreach (DateTime dateTime in singleSeries.Keys)
                {
                    int yValue = singleSeries[dateTime];
                    seriesXAxis.Add(dateTime);
                    seriesYAxis.Add(yValue);
                    if (dateTime < earliestDateTimeWithAValue)
                    {
                        earliestDateTimeWithAValue = dateTime;
                    }
                    if (dateTime > lastDateTimeWithAValue)
                    {
                        lastDateTimeWithAValue = dateTime;
                    }
                }
                xAxis.Add(seriesXAxis);
                yAxes.Add(seriesYAxis);
            }

            lineChart.XData = xAxis;
            lineChart.YData = yAxes;

            lineChart.LegendLabels = series.Keys.ToList();
            lineChart.LegendBrush = textFontBrush;
            lineChart.AxisPen = new MindFusion.Drawing.Pen(textFontBrush, 1f);
            lineChart.GridPen = new MindFusion.Drawing.Pen(axisGridLineBrush, 0.0f);
            lineChart.GridType = GridType.Solid;
            lineChart.XAxisSettings.LabelType = AxisLabelType.Template;
            lineChart.XAxisSettings.DataFormat = DataFormat.DateTime;
            // No TimeSpan or custom format is set here, so the axis uses the library's YearMonth
            // label format between the earliest and latest dates.
            lineChart.XAxisSettings.DateTimeFormat = DateTimeFormat.YearMonth;
            lineChart.XAxisSettings.StartDateTime = earliestDateTimeWithAValue;
            lineChart.XAxisSettings.EndDateTime = lastDateTimeWithAValue;
            lineChart.XAxisSettings.RotationAngle = 30;
            lineChart.XAxisSettings.AxisLength = 450;
            lineChart.XAxisSettings.LabelBrush = textFontBrush;
            lineChart.ChartPens.Clear();
            lineChart.ShapePens.Clear();
            lineChart.ShapeSizes.Clear();
            lineChart.ShapeBrushes.Clear();
            lineChart.Shapes.Clear();
            // Adds one pen, marker and brush per series position, up to five, all in step. Line
            // pens are width 0 and marker outlines width 1. Marker sizes are 5, except 7 for the
            // Square.
            if (series.Keys.Count() > 0)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(0), 0.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(0), 1.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(usedColors.ElementAt(0)));
                lineChart.Shapes.Add(Shape.Star2);
                lineChart.ShapeSizes.Add(5);

            }
            if (series.Keys.Count() > 1)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(1), 0.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(1), 1.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(usedColors.ElementAt(1)));
                lineChart.Shapes.Add(Shape.Square);
                lineChart.ShapeSizes.Add(7);
            }
            if (series.Keys.Count() > 2)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(2), 0.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(2), 1.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(usedColors.ElementAt(2)));
                lineChart.Shapes.Add(Shape.Triangle1);
                lineChart.ShapeSizes.Add(5);
            }
            if (series.Keys.Count() > 3)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(3), 0.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(3), 1.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(usedColors.ElementAt(3)));
                lineChart.Shapes.Add(Shape.Diamond);
                lineChart.ShapeSizes.Add(5);
            }
            if (series.Keys.Count() > 4)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(4), 0.0f));
                lineChart.ShapePens.Add(new MindFusion.Drawing.Pen(usedColors.ElementAt(4), 1.0f));
                lineChart.ShapeBrushes.Add(new MindFusion.Drawing.SolidBrush(usedColors.ElementAt(4)));
                lineChart.Shapes.Add(Shape.Star2);
                lineChart.ShapeSizes.Add(5);
            }
            lineChart.YAxisSettings.AxisLength = 320f;
            lineChart.YAxisSettings.NumberFormat = NumberFormat.Int;
            lineChart.YAxisSettings.LabelBrush = textFontBrush;
            lineChart.BorderType = BorderType.FlatRectangle;

            if (!string.IsNullOrEmpty(title))
            {
                lineChart.TitleText = title;
                lineChart.TitleBrush = textFontBrush;
            }

            int width = 640;
            int height = 420;
            lineChart.Size = new Size(width, height);

            // Renders with the standard-size helper, then disposes the chart; the caller owns the
            // Bitmap.
            Bitmap returnChart = GetChartImage(lineChart);
            lineChart.Dispose();
            return returnChart;
        }



        /// <summary>
        /// Plots one series of CPU values on a 1920 by 1260 canvas. It draws a 3D straight-line
        /// chart with depth 50 when is3D is set, and a flat chart otherwise. The Y axis range is
        /// fixed at 0 to 100 rather than derived from the data. items must hold at least one entry,
        /// because the axis bounds read the first and last collected dates and an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Bitmap CpuUsageHistoryLineChartBigger(
            SortedDictionary<DateTime, int> items, string title, bool is3D, ChartSettings chartSettings)
        {

            List<Color> colorMapping = BuildColorMapping(1, is3D, chartSettings);

            MindFusion.Drawing.Brush textFontBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));

            LineChart lineChart = new LineChart();
            if (is3D)
            {
                lineChart.LineType = LineTypes.StraightLines3D;
                lineChart.Depth3D = 50;
            }
            else
            {
                lineChart.LineType = LineTypes.StraightLines;
            }
            lineChart.BackColor = Color.White;
            lineChart.ResizeType = ResizeType.NoResize;

            int total = 0;
            foreach (int value in items.Values)
            {
                total = total + value;
            }



            List<Double> cpuUsage = new List<Double>();
            List<DateTime> dxAxis = new List<DateTime>();
            List<Double> yDouble = new List<Double>();
            Dictionary<String, Double> yDictionaryDouble = new Dictionary<string, Double>();
            // Keys iterate in ascending time order, so dxAxis[0] is the earliest sample and the
            // last element is the latest. Each int is widened to double for YData.
            foreach (DateTime dateTime in items.Keys)
            {
                dxAxis.Add(dateTime);
                yDouble.Add((Double)items[dateTime]);
            }
            lineChart.XData = dxAxis;
            lineChart.YData = yDouble;
            
            lineChart.ChartPens.Clear();
            // In 3D mode the line takes its alpha from chartSettings.colorAlphaValue; in 2D it is
            // fully opaque. Both lines are width 1.
            if (is3D)
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(Color.FromArgb(chartSettings.colorAlphaValue, 60, 133, 133), 1.0f));
            }
            else
            {
                lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(Color.FromArgb(60, 133, 133), 1.0f));
            }
            lineChart.XAxisSettings.LabelType = AxisLabelType.Template;
            lineChart.XAxisSettings.DataFormat = DataFormat.DateTime;
            // Labels show hour and minute only, so samples at the same time of day on different
            // days get identical labels.
            lineChart.XAxisSettings.DateTimeFormat = DateTimeFormat.HourMinute;
            // The axis bounds are the first and last sample times. With a single sample, both are
            // the same instant.
            lineChart.XAxisSettings.StartDateTime = dxAxis[0];
            lineChart.XAxisSettings.EndDateTime = dxAxis[dxAxis.Count - 1];
            lineChart.XAxisSettings.RotationAngle = 24;
            lineChart.XAxisSettings.LabelBrush = textFontBrush;
            lineChart.YAxisSettings.LabelBrush = textFontBrush;
            lineChart.XAxisSettings.AxisLength = 1350f;
            lineChart.YAxisSettings.AxisLength = 1050;
            lineChart.YAxisSettings.MinValue = 0;
            lineChart.YAxisSettings.MaxValue = 100;
            lineChart.BorderType = BorderType.FlatRectangle;
            // Margins are zero here, against 5 on each side in CpuUsageHistoryLineChart.
            lineChart.ChartMargins = new Margins(0, 0, 0, 0);
            if (!string.IsNullOrEmpty(title))
            {
                lineChart.TitleText = title;
                lineChart.TitleBrush = textFontBrush;
            }

            int width = 1920;
            int height = 1260;
            lineChart.Size = new Size(width, height);

            // Renders with the larger-size helper, then disposes the chart once the Bitmap exists.
            Bitmap returnChart = GetChartImageBigger(lineChart);
            lineChart.Dispose();
            return returnChart;
        }


        /// <summary>
        /// Draws a 640 by 420 version of the CPU history chart. It is always flat, with an opaque
        /// line of width 0, 30-degree labels and margins of 5. The same precondition holds: items
        /// must not be empty, because the axis bounds read the first and last collected times.
        /// </summary>
        public static Bitmap CpuUsageHistoryLineChart(
            SortedDictionary<DateTime, int> items, string title)
        {

            List<Color> colorMapping = BuildColorMapping(1, false, new ChartSettings());
            MindFusion.Drawing.Brush textFontBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));

            LineChart lineChart = new LineChart();
            lineChart.LineType = LineTypes.StraightLines;
            lineChart.BackColor = Color.White;
            lineChart.ResizeType = ResizeType.NoResize;

            int total = 0;
            foreach (int value in items.Values)
            {
                total = total + value;
            }



            List<Double> cpuUsage = new List<Double>();
            List<DateTime> dxAxis = new List<DateTime>();
            List<Double> yDouble = new List<Double>();
            Dictionary<String, Double> yDictionaryDouble = new Dictionary<string, Double>();
            // Ascending key order gives a time-ordered X list, and the values become doubles for
            // YData.
            foreach (DateTime dateTime in items.Keys)
            {
                dxAxis.Add(dateTime);
                yDouble.Add((Double)items[dateTime]);
            }
            lineChart.XData = dxAxis;
            lineChart.YData = yDouble;

            lineChart.ChartPens.Clear();


            lineChart.ChartPens.Add(new MindFusion.Drawing.Pen(Color.FromArgb(60, 133, 133), 0.0f));

            lineChart.XAxisSettings.LabelType = AxisLabelType.Template;
            lineChart.XAxisSettings.DataFormat = DataFormat.DateTime;
            lineChart.XAxisSettings.DateTimeFormat = DateTimeFormat.HourMinute;
            lineChart.XAxisSettings.StartDateTime = dxAxis[0];
            lineChart.XAxisSettings.EndDateTime = dxAxis[dxAxis.Count - 1];
            lineChart.XAxisSettings.RotationAngle = 30;
            lineChart.XAxisSettings.LabelBrush = textFontBrush;
            lineChart.YAxisSettings.LabelBrush = textFontBrush;
            lineChart.XAxisSettings.AxisLength = 450;
            lineChart.YAxisSettings.AxisLength = 320;
            // The Y range is fixed at 0 to 100 whatever the data holds.
            lineChart.YAxisSettings.MinValue = 0;
            lineChart.YAxisSettings.MaxValue = 100;
            lineChart.BorderType = BorderType.FlatRectangle;
            lineChart.ChartMargins = new Margins(5, 5, 5, 5);
            if (!string.IsNullOrEmpty(title))
            {
                lineChart.TitleText = title;
                lineChart.TitleBrush = textFontBrush;
            }

            int width = 640;
            int height = 420;
            lineChart.Size = new Size(width, height);

            // Renders with the standard-size helper, disposes the chart afterwards and returns the
            // Bitmap to the caller.
            Bitmap returnChart = GetChartImage(lineChart);
            lineChart.Dispose();
            return returnChart;
        }
    }
}
