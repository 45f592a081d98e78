/*
 * Renders date-keyed integer series as fixed-size line-chart bitmaps with the MindFusion WinForms
 * LineChart, and maps a chart interval setting to an x-axis date format and tick span. Both chart
 * builders walk the outer sorted dictionary in key order. Each inner date-to-count map becomes a
 * pair of parallel X and Y lists, while the earliest and latest dates seen bound the x axis. Pens,
 * brushes and shapes are assigned by position, so the nth key gets the nth color. The
 * thicker-lines builder presets a custom format, then lets OverwriteChartDateFormatFixedTimeSpan
 * replace it from the two interval lookups before the chart is rendered and disposed.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Utility;
using Color = System.Drawing.Color;
using StringFormat = System.Drawing.StringFormat;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Builds a 1920x1260 line chart in which each outer key is one series and each inner entry
        /// is one (date, count) point. When is3D is set, points are drawn as pillars with depth 50
        /// instead of connected lines. The x axis shows month and year between the overall earliest
        /// and latest dates.
        /// </summary>
        public static Bitmap GetBackupLineChartBigger(SortedDictionary<string, SortedDictionary<DateTime, int>> series, string title, bool is3D, ChartSettings chartSettings)
        {
            Bitmap result = null;
            // Colors are requested for the number of keys, and later indexed by the same position
            // the key has in the sorted outer dictionary.
            List<System.Drawing.Color> series_colors = BuildColorMapping(series.Keys.Count(), is3D, chartSettings);

            var text_brush = new SolidBrush(color: System.Drawing.Color.FromArgb(89, 89, 89));
            var gridline_brush = new SolidBrush(color: System.Drawing.Color.FromArgb(214, 214, 214));

            LineChart chart = new LineChart();
            if (is3D)
            {
                chart.LineType = LineTypes.Points | LineTypes.Pillar;
                chart.Depth3D = 50;
            }
            else
            {
                chart.LineType = LineTypes.Lines | LineTypes.Points;
            }
            chart.BackColor = System.Drawing.Color.White;
            chart.ResizeType = ResizeType.ExcludeLegend | ResizeType.ResizeChart;

            // Starting from the extreme values means any real date replaces them. If no series
            // holds a point, startDate stays DateTime.MaxValue and endDate stays
            // DateTime.MinValue, and both reach the axis unchanged.
            DateTime startDate = System.DateTime.MaxValue;
            DateTime endDate = System.DateTime.MinValue;

            var color_map = series_colors;

            var xdata = new List<List<DateTime>>();
            var ydata = new List<List<int>>();
            List<string> legendlabels = new List<string>();

            // SortedDictionary enumerates keys in comparer order, so the index of a key here
            // matches its index in xdata, ydata and the per-series pen lists below.
            foreach (string series_key in series.Keys)
            {
                var dates = series[series_key];

                var x = new List<DateTime>();
                var y = new List<int>();

                var tmp_series_key = series_key;

                if (tmp_series_key.Length > 20)
                {
                    tmp_series_key = tmp_series_key.Substring(0, 20) + "...";
                }

                legendlabels.Add(tmp_series_key);

                // Inner keys come back in ascending date order, so x is already sorted. The
                // min/max checks still run on every point because the range must span all series,
                // not just one.
                foreach (var key in dates.Keys)
                {
                    var value = dates[key];
                    x.Add(key);
                    y.Add(value);
                    if (key < startDate)
                    {
                        startDate = key;
                    }
                    if (key > endDate)
                    {
                        endDate = key;
                    }
                }
                // xdata and ydata stay index-aligned: the ith list in each belongs to the ith key.
                xdata.Add(x);
                ydata.Add(y);
            }

            chart.XData = xdata;
            chart.YData = ydata;
            // The legend uses the full, untruncated keys.
            chart.LegendLabels = series.Keys.ToList();
            chart.LegendBrush = text_brush;

            // x axis
            chart.AxisPen = new Pen(text_brush, 4);
            chart.GridPen = new Pen(gridline_brush, 1);
            chart.GridType = GridType.Vertical;
            // MinMax data format together with StartDateTime and EndDateTime pins the axis to the
            // observed date range rather than a range chosen by the chart.
            chart.XAxisSettings.LabelType = AxisLabelType.DateTime;
            chart.XAxisSettings.DataFormat = DataFormat.MinMax;
            chart.XAxisSettings.DateTimeFormat = MindFusion.Charting.DateTimeFormat.MonthYear;
            chart.XAxisSettings.StartDateTime = startDate;
            chart.XAxisSettings.EndDateTime = endDate;
            chart.XAxisSettings.RotationAngle = 30;
            chart.XAxisSettings.AxisLength = 1215;
            chart.XAxisSettings.LabelBrush = text_brush;

            // The chart's default per-series styling is cleared so that the only entries present
            // are the ones added below, in series order.
            chart.ChartPens.Clear();
            chart.ShapePens.Clear();
            chart.ShapeSizes.Clear();
            chart.ShapeBrushes.Clear();
            chart.Shapes.Clear();
            // Each block adds exactly one entry to every styling list, keeping the five lists the
            // same length and aligned with series index. Only the first five series receive
            // entries here. For three keys, for example, the blocks for counts above 0, 1 and 2
            // run, giving Cylinder, Cone and Cuboid.
            if (series.Keys.Count() > 0)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(0), 1));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(0), 3));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(0)));
                chart.Shapes.Add(Shape.Cylinder);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 1)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(1), 1));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(1), 3));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(1)));
                chart.Shapes.Add(Shape.Cone);
                // The second series uses a literal shape size of 21, while the other four use the
                // MINUTES_IN_15_MINUTES constant.
                chart.ShapeSizes.Add(21);
            }

            if (series.Keys.Count() > 2)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(2), 1));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(2), 3));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(2)));
                chart.Shapes.Add(Shape.Cuboid);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 3)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(3), 1));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(3), 3));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(3)));
                chart.Shapes.Add(Shape.Tetragon);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 4)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(4), 1));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(4), 3));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(4)));
                chart.Shapes.Add(Shape.Cylinder);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            chart.YAxisSettings.AxisLength = 891;
            chart.YAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;
            chart.YAxisSettings.LabelBrush = text_brush;

            chart.BorderType = MindFusion.Charting.WinForms.BorderType.SingleLine;
            // The title and its brush are set only when a non-empty title is supplied, so a null
            // or empty title leaves the chart without title text.
            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.TitleBrush = text_brush;
            }

            // Pixel size of the rendered chart. The axis lengths set above (1215 wide, 891 tall)
            // sit inside this area.
            int width = 1920;
            int height = 1260;
            chart.Size = new Size(width, height);
            // The image is obtained before Dispose, which must stay last because the chart cannot
            // be rendered once disposed.
            result = GetChartImageBigger(chart);
            chart.Dispose();

            return result;
        }

        /// <summary>
        /// Returns a .NET custom date format string for the interval, from coarse to fine. MMM-yy
        /// shows a three-letter month and two-digit year, "h tt" adds a 12-hour hour with AM/PM,
        /// and "H:mm" adds a 24-hour time. Any interval not listed falls back to DF_YEARLY, the
        /// same value Yearly returns.
        /// </summary>
        public static string GetDateTimeFormatFixedMonthlyDefault(ChartDateTimeInterval chartDateTimeInterval)
        {
            string dateTimeFormat = ChartsAndGraphs.DF_YEARLY;
            if (chartDateTimeInterval == ChartDateTimeInterval.Yearly)
            {
                dateTimeFormat = ChartsAndGraphs.DF_YEARLY;
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Quarterly)
            {
                dateTimeFormat = "MMM-yy";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Monthly)
            {
                dateTimeFormat = "MMM-yy";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Weekly)
            {
                dateTimeFormat = "MMM-dd-yy";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Daily)
            {
                dateTimeFormat = "MMM-dd-yy";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Hours6)
            {
                dateTimeFormat = "MMM-dd-yy h tt";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Hourly)
            {
                dateTimeFormat = "MMM-dd-yy h tt";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Minutes15)
            {
                dateTimeFormat = "MMM-dd-yy H:mm";
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Minutes2)
            {
                dateTimeFormat = "MMM-dd-yy H:mm";
            }
            return dateTimeFormat;
        }//GetDateTimeFormatFixedMonthlyDefault

        /// <summary>
        /// Returns the spacing between axis labels for the interval: Quarterly gives 90 days,
        /// Monthly 30, Weekly 7, and Minutes2 two minutes. An unlisted interval keeps the 365-day
        /// default. The first three checks are separate if statements and the rest form an else-if
        /// chain. Each comparison matches at most one enum value, so only one assignment can
        /// replace the default either way.
        /// </summary>
        public static TimeSpan GetTimeSpan(ChartDateTimeInterval chartDateTimeInterval)
        {
            TimeSpan timeSpan = TimeSpan.FromDays(365);
            if (chartDateTimeInterval == ChartDateTimeInterval.Yearly)
            {
                timeSpan = TimeSpan.FromDays(365);
            }
            if (chartDateTimeInterval == ChartDateTimeInterval.Quarterly)
            {
                timeSpan = TimeSpan.FromDays(90);
            }
            if (chartDateTimeInterval == ChartDateTimeInterval.Monthly)
            {
                timeSpan = TimeSpan.FromDays(30);
            }
            if (chartDateTimeInterval == ChartDateTimeInterval.Weekly)
            {
                timeSpan = TimeSpan.FromDays(7);
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Daily)
            {
                timeSpan = TimeSpan.FromDays(1);
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Hours6)
            {
                timeSpan = TimeSpan.FromHours(6);
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Hourly)
            {
                timeSpan = TimeSpan.FromHours(1);
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Minutes15)
            {
                timeSpan = TimeSpan.FromMinutes(15); //15 MIN
            }
            else if (chartDateTimeInterval == ChartDateTimeInterval.Minutes2)
            {
                timeSpan = TimeSpan.FromMinutes(2); //2 MIN
            }
            return timeSpan;
        }//GetTimeSpan

        /// <summary>
        /// Rewrites the format and span only on an axis already in CustomFormat mode. A caller must
        /// therefore switch the axis to CustomFormat before calling, or nothing changes. Both
        /// lookups always return a value, so a custom-format axis always ends up with the
        /// interval's format and span.
        /// </summary>
        public static void OverwriteChartDateFormatFixedTimeSpan(AxesChart axesChart, ChartDateTimeInterval chartDateTimeInterval)
        {
            if (axesChart.XAxisSettings.DateTimeFormat == DateTimeFormat.CustomFormat)
            {
                axesChart.XAxisSettings.CustomDateTimeFormat = GetDateTimeFormatFixedMonthlyDefault(chartDateTimeInterval);
                axesChart.XAxisSettings.TimeSpan = GetTimeSpan(chartDateTimeInterval);
            }
            if (axesChart.YAxisSettings.DateTimeFormat == DateTimeFormat.CustomFormat)
            {
                axesChart.YAxisSettings.CustomDateTimeFormat = GetDateTimeFormatFixedMonthlyDefault(chartDateTimeInterval);
                axesChart.YAxisSettings.TimeSpan = GetTimeSpan(chartDateTimeInterval);
            }
        }//OverwriteChartDateFormatFixedTimeSpan

        /// 10x = 10x thicker lines and shapes!
        public static Bitmap GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(NetworkAssessment.style.IReportStyle reportStyle, ChartsAndGraphs.ChartDateTimeInterval chartDateTimeInterval, SortedDictionary<string, SortedDictionary<DateTime, int>> series, string title, ChartSettings chartSettings, bool isClientProgressReportCurrentSecurityGradeTrend = false, bool includePoints = false, bool _displayLegend = true)
        {
            Bitmap result = null;

            bool is3D = false;
            // With the grade-trend flag set, colors come from the severity mapping keyed by the
            // series names themselves. Otherwise they come from the generic mapping sized by the
            // key count.
            List<System.Drawing.Color> series_colors = (isClientProgressReportCurrentSecurityGradeTrend) ? BuildSeverityColorMappingSubset(series.Keys.ToList(), is3D, chartSettings) : BuildColorMapping(series.Keys.Count(), is3D, chartSettings);

            var text_brush = new SolidBrush(color: System.Drawing.Color.FromArgb(89, 89, 89));
            var gridline_brush = new SolidBrush(color: System.Drawing.Color.FromArgb(214, 214, 214));

            LineChart chart = new LineChart();

            chart.LineType = LineTypes.Lines;

            // Points are added to the base line type only when requested, so by default the chart
            // draws plain lines.
            if (includePoints)
                chart.LineType = LineTypes.Lines | LineTypes.Points;

            chart.BackColor = System.Drawing.Color.White;
            chart.ResizeType = ResizeType.ExcludeLegend | ResizeType.ResizeChart;

            // As in the smaller builder, an input with no points leaves these at DateTime.MaxValue
            // and DateTime.MinValue for the axis bounds.
            DateTime startDate = System.DateTime.MaxValue;
            DateTime endDate = System.DateTime.MinValue;

            var color_map = series_colors;

            var xdata = new List<List<DateTime>>();
            var ydata = new List<List<int>>();
            List<string> legendlabels = new List<string>();

            foreach (string series_key in series.Keys)
            {
                var dates = series[series_key];

                var x = new List<DateTime>();
                var y = new List<int>();

                var tmp_series_key = series_key;

                if (tmp_series_key.Length > 20)
                {
                    tmp_series_key = tmp_series_key.Substring(0, 20) + "...";
                }

                legendlabels.Add(tmp_series_key);

                foreach (var key in dates.Keys)
                {
                    var value = dates[key];
                    x.Add(key);
                    y.Add(value);
                    if (key < startDate)
                    {
                        startDate = key;
                    }
                    if (key > endDate)
                    {
                        endDate = key;
                    }
                }
                xdata.Add(x);
                ydata.Add(y);
            }

            chart.XData = xdata;
            chart.YData = ydata;
            // Without labels no legend is drawn.
            chart.LegendLabels = _displayLegend ? series.Keys.ToList() : new List<string>();
            chart.LegendBrush = text_brush;

            // The legend is placed above the plot in two centered columns, so five series fill
            // three rows.
            chart.LegendPosition = MindFusion.Charting.Position.Top;
            chart.LegendBorder = MindFusion.Charting.Border.Panel;
            chart.LegendColumns = 2;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Center;

            // x axis
            chart.AxisPen = new Pen(text_brush, 4);

            // A zero-width pen is used for the vertical grid lines here, unlike the 1-pixel pen in
            // the smaller builder.
            chart.GridPen = new Pen(gridline_brush, 0);
            chart.GridType = GridType.Vertical;
            chart.XAxisSettings.LabelType = AxisLabelType.DateTime;
            chart.XAxisSettings.DataFormat = DataFormat.MinMax;
            // CustomFormat must be set before the overwrite call below, because that call changes
            // only axes already in CustomFormat. The MMM-yy and 30-day values here are then
            // replaced by the interval's values. For Weekly, for example, they become MMM-dd-yy
            // and 7 days.
            chart.XAxisSettings.DateTimeFormat = MindFusion.Charting.DateTimeFormat.CustomFormat;
            chart.XAxisSettings.CustomDateTimeFormat = "MMM-yy";
            chart.XAxisSettings.TimeSpan = TimeSpan.FromDays(30);
            OverwriteChartDateFormatFixedTimeSpan(chart, chartDateTimeInterval);

            chart.XAxisSettings.StartDateTime = startDate;
            chart.XAxisSettings.EndDateTime = endDate;
            // Labels are tilted only 12 degrees, and the axis is drawn 1350 pixels long.
            chart.XAxisSettings.RotationAngle = 12;
            chart.XAxisSettings.AxisLength = 1350;
            chart.XAxisSettings.LabelBrush = text_brush;

            chart.ChartPens.Clear();
            chart.ShapePens.Clear();
            chart.ShapeSizes.Clear();
            chart.ShapeBrushes.Clear();
            chart.Shapes.Clear();
            // The styling blocks mirror those in the smaller builder, with pens 18 and 30 pixels
            // wide in place of 1 and 3. Again only the first five series get entries, in
            // sorted-key order.
            if (series.Keys.Count() > 0)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(0), 18));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(0), 30));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(0)));
                chart.Shapes.Add(Shape.Cylinder);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 1)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(1), 18));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(1), 30));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(1)));
                chart.Shapes.Add(Shape.Cone);
                chart.ShapeSizes.Add(21);
            }

            if (series.Keys.Count() > 2)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(2), 18));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(2), 30));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(2)));
                chart.Shapes.Add(Shape.Cuboid);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 3)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(3), 18));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(3), 30));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(3)));
                chart.Shapes.Add(Shape.Tetragon);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            if (series.Keys.Count() > 4)
            {
                chart.ChartPens.Add(new Pen(color_map.ElementAt(4), 18));
                chart.ShapePens.Add(new Pen(color_map.ElementAt(4), 30));
                chart.ShapeBrushes.Add(new SolidBrush(color_map.ElementAt(4)));
                chart.Shapes.Add(Shape.Cylinder);
                chart.ShapeSizes.Add(MINUTES_IN_15_MINUTES);
            }

            chart.YAxisSettings.AxisLength = 891;
            chart.YAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Integer;
            chart.YAxisSettings.LabelBrush = text_brush;

            chart.BorderType = MindFusion.Charting.WinForms.BorderType.SingleLine;
            // A null or empty title leaves the chart without title text.
            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.TitleBrush = text_brush;
            }

            int width = 1920;
            int height = 1400;
            chart.Size = new Size(width, height);
            // The grade-trend flag is passed on so that the image helper receives the same mode
            // that chose the colors. The chart is disposed only after this call returns the
            // bitmap.
            result = GetChartImageBiggerClientProgressReportBiggerFont(chart, isClientProgressReportCurrentSecurityGradeTrend);
            chart.Dispose();

            return result;
        }
    }
}
