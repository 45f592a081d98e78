/*
 * Builds horizontal bar charts for the report with the MindFusion charting library and returns
 * each one as a Bitmap. Two methods chart two values per item, labelled in the legend as space
 * used and available quota: one at 640x560 and one at 1920x1680, where most spacing values are
 * three times larger. Both pass their values to the chart as a text series string and switch from
 * MB to KB when every total is below one. The larger one can instead give the parsed values to
 * ReportModernUtil when report modernization is on, the chart is flat and extra settings are
 * given. The third method draws up to five clustered integer series. Otherwise each method sets up
 * a new BarChart, renders it through GetChartImage or GetChartImageBigger and then disposes it.
 * The caller's lists are trimmed in place.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Common.Utilities;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brush = MindFusion.Drawing.Brush;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Large version of the two-value chart, optionally drawn in 3D. Each point must hold at
        /// least two values: only the first two are drawn, but every value counts toward the MB/KB
        /// decision.
        /// </summary>
        public static Bitmap Security_ExternalVulnerabilitiesBigger(String title, List<List<double>> dataPoints, List<String> seriesNames, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int MAX_SHOW_BARS = 50;
            List<Color> chartColorsInOrder = TopTwoColorMap();
            // Trims the caller's list in place and keeps the first 50 names. For example, 60 names
            // lose indexes 50 to 59.
            if (seriesNames.Count > MAX_SHOW_BARS)
            {
                seriesNames.RemoveRange(MAX_SHOW_BARS, (seriesNames.Count - MAX_SHOW_BARS));
            }

            List<string> shortenedSeriesNames = new List<string>();
            foreach (var seriesName in seriesNames)
            {
                String shortenedSeriesName = seriesName;
                // Long names would crowd the Y axis. A 40-character name becomes its first 30
                // characters plus "...", which is 33 characters.
                if (shortenedSeriesName.Length > 30)
                {
                    shortenedSeriesName = shortenedSeriesName.Substring(0, 30) + "...";
                }
                shortenedSeriesNames.Add(shortenedSeriesName);
            }

            BarChart chart = new BarChart();
            Brush chartFontBrush = new SolidBrush(Color.FromArgb(89, 89, 89));
            // 3D uses single-line bars with 36 pixels of depth. The top labels move up 30 pixels
            // so they clear the depth.
            if (is3D)
            {
                chart.BarType = MindFusion.Charting.BarType.SingleLine;
                chart.Depth3D = 36;
                chart.TopLabelOffset = 30;
            }
            else
            {
                chart.BarType = MindFusion.Charting.BarType.NoLine;
            }
            chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Multiple;
            // Horizontal bars put one item per row on the Y axis and measure the values along the
            // X axis.
            chart.Horizontal = true;

            int chartWidth = 1920;
            int chartHeight = 1680;
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.AdjustAxes;
            chart.TitleBrush = chartFontBrush;
            chart.LegendBrush = chartFontBrush;

            // The wide left margin leaves room for the 33-character Y-axis labels.
            chart.ChartMargins = new Margins(300, 0, 50, 0);

            List<List<int>> data = new List<List<int>>();
            List<string> legendLabels = new List<string>();
            List<string> leftLabels = new List<string>();
            List<string> topLabels = new List<string>();
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();

            foreach (Color color in chartColorsInOrder)
            {
                // In 3D each color takes chartSettings.colorAlphaValue as its alpha. This makes
                // the extruded bars partly transparent.
                if (is3D)
                {
                    brushes.Add(new SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    brushes.Add(new SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;

            List<string> clusterLabels = new List<string>();

            int pointCount = dataPoints.Count;
            // Only the first 50 points feed the totals that decide the unit. The string-building
            // loop below still walks every point.
            if (pointCount > MAX_SHOW_BARS)
            {
                pointCount = MAX_SHOW_BARS;
            }

            List<double> totals = new List<double>();
            for (int i = 0; i < pointCount; i++)
            {
                List<double> point = dataPoints[i];
                // A point's total adds all of its values, not just the two that are charted.
                double total = 0;
                foreach (var pointVal in point)
                    total += pointVal;
                totals.Add(total);
            }

            bool isKB = false;
            // Totals.Max needs at least one point, because LINQ Max throws on an empty list. If
            // even the largest total is under 1 MB, the chart shows KB and the title's "MB"
            // becomes "KB".
            double maxPointVal = totals.Max();
            if (maxPointVal < 1)
            {
                isKB = true;
                title = title.Replace("MB", "KB");
            }
            chart.TitleText = title;

            string dataPointsString = String.Empty;
            string seriesNamesString = String.Empty;
            int currPoint = 0;
            // Builds one comma-separated list of every first value and one of every second value,
            // each ending in ";". For example, [[0.25,0.5],[0.125,0.25]] switches to KB and gives
            // "250,125;" and "500,250;".
            foreach (var point in dataPoints)
            {
                if (currPoint != 0)
                {
                    dataPointsString += (",");
                    seriesNamesString += (",");
                }

                string dataPoint1 = String.Empty;
                string dataPoint2 = String.Empty;

                var dataPointM1 = point.ElementAt(0);
                var dataPointM2 = point.ElementAt(1);
                if (isKB)
                {
                    // The ×1000 turns MB into KB so that values under 1 still show as readable
                    // bars.
                    dataPoint1 = ((dataPointM1 * 1000).ToString() ?? "");
                    dataPoint2 = ((dataPointM2 * 1000).ToString() ?? "");
                    // ToString uses the current culture, so a decimal comma would clash with the
                    // list separator. Both strings get their commas turned into dots if either one
                    // has a comma, so "1,5" becomes "1.5".
                    if (dataPoint1.Contains(",") || dataPoint2.Contains(","))
                    {
                        dataPoint1 = dataPoint1.Replace(",", ".");
                        dataPoint2 = dataPoint2.Replace(",", ".");
                    }
                }
                else
                {
                    dataPoint1 = (dataPointM1.ToString() ?? "");
                    dataPoint2 = (dataPointM2.ToString() ?? "");
                    if (dataPoint1.Contains(",") || dataPoint2.Contains(","))
                    {
                        dataPoint1 = dataPoint1.Replace(",", ".");
                        dataPoint2 = dataPoint2.Replace(",", ".");
                    }
                }

                dataPointsString += (dataPoint1);
                seriesNamesString += (dataPoint2);
                // The last point closes both lists with ";", and break leaves the loop. The check
                // uses the full dataPoints count, not the capped pointCount.
                if (currPoint >= (dataPoints.Count - 1))
                {
                    dataPointsString += (";");
                    seriesNamesString += (";");
                    break;
                }
                currPoint++;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(dataPointsString.ToString());
            sb.Append(seriesNamesString.ToString());
            // The joined text, such as "250,125;500,250;", is parsed as two series: the first
            // values, then the second values.
            chart.Data = new SeriesCollection(sb.ToString());

            legendLabels.AddRange(new List<string>()
            {
                IL8NHelper._getstring(APIcategory, "S9" , "Space Used"),
                IL8NHelper._getstring(APIcategory, "S10" , "Available Quota"),
            });

            // The modernized path applies only to flat charts that come with extra settings. A 3D
            // chart, or a missing settings object, falls through to the MindFusion rendering
            // below.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    if (!is3D)
                    {
                        // Strips the ";" ends so that splitting on commas yields one number per
                        // point. Both arrays therefore have the same length.
                        string dp = dataPointsString.Replace(";", "");
                        string sn = seriesNamesString.Replace(";", "");
                        string[] firsts = dp.ToString().Split(',');
                        string[] seconds = sn.ToString().Split(',');

                        double[] count1 = new double[firsts.Length];
                        double[] count2 = new double[seconds.Length];

                        for (int i = 0; i < firsts.Length; i++)
                        {
                            // The invariant culture matches the dot decimals written above, so
                            // parsing does not depend on the machine's locale.
                            count1[i] = double.Parse(firsts[i], CultureInfo.InvariantCulture);
                            count2[i] = double.Parse(seconds[i], CultureInfo.InvariantCulture);
                        }

                        // Returns early with the modernized image, passing the untruncated names,
                        // both value arrays, the possibly KB-adjusted title and the localized
                        // legend labels.
                        return ReportModernUtil.ClusteredGraphBiggerReportModernization(seriesNames.ToArray(), count1, count2, title,
                            "", legendLabels, false, is3D, chartSettings, extraChartSettingsReportModernization, "", "", 699, "0.##");
                    }
                }
            }

            chart.LegendLabels = legendLabels;
            chart.LegendPosition = MindFusion.Charting.Position.Right;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Near;
            chart.LegendBorder = MindFusion.Charting.Border.Flat;
            chart.LegendOffset = 15;
            // Two legend columns hold the two legend labels side by side.
            chart.LegendColumns = 2;
            chart.LegendWidth = 900;

            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Data;
            chart.YAxisSettings.LabelBrush = chartFontBrush;
            chart.YAxisSettings.MinValue = 0;
            // The Y range 0..count gives one row per kept name. The labels come from the shortened
            // names in the same order.
            chart.YAxisSettings.MaxValue = seriesNames.Count();
            chart.YLabels = shortenedSeriesNames;
            // Six names or fewer get 150, and ten or more get 420. Counts from 7 to 9 keep the
            // chart's default length.
            if (seriesNames.Count() <= 6)
            {
                chart.YAxisSettings.AxisLength = 150;
            }
            else if (seriesNames.Count() >= 10)
            {
                chart.YAxisSettings.AxisLength = 420;
            }

            // Triples whichever length was chosen above, including the default, to match the large
            // image. For example, 420 becomes 1260.
            chart.YAxisSettings.AxisLength *= 3;

            chart.GridPen = new Pen(chartFontBrush, 1);
            chart.GridType = MindFusion.Charting.GridType.GridBoth;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AutoScale;
            chart.XAxisSettings.AxisLength = 960;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.SignedDecimal;
            // In KB mode the axis step is left to auto-scaling, because the values can be far from
            // the MB-sized step.
            if (!isKB)
                chart.XAxisSettings.AxisDelta = MAX_SUPPORTED_ISSUE_SCORE_WIDTH;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.DivMarkerLength = 15;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.SignedDecimal;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.LabelBrush = chartFontBrush;

            chart.DistBtwBars = 90;

            // The chart goes to GetChartImageBigger with the extra settings. It is disposed only
            // after the bitmap has been produced.
            Bitmap result = GetChartImageBigger(chart, extraChartSettingsReportModernization);

            chart.Dispose();
            return result;
        }

        /// <summary>
        /// Small, flat version of the two-value chart with no modernized branch. Each point needs
        /// at least two values, and the caller's seriesNames list is trimmed to 50 in place.
        /// </summary>
        public static Bitmap Security_ExternalVulnerabilities(String title, List<List<double>> dataPoints, List<String> seriesNames, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int MAX_SHOW_BARS = 50;
            List<Color> chartColorsInOrder = TopTwoColorMap();
            if (seriesNames.Count > MAX_SHOW_BARS)
            {
                seriesNames.RemoveRange(MAX_SHOW_BARS, (seriesNames.Count - MAX_SHOW_BARS));
            }

            List<string> shortenedSeriesNames = new List<string>();
            foreach (var seriesName in seriesNames)
            {
                String shortenedSeriesName = seriesName;
                // A shorter limit than the large chart fits the 640-pixel width. A 25-character
                // name becomes 18 characters plus "...".
                if (shortenedSeriesName.Length > 18)
                {
                    shortenedSeriesName = shortenedSeriesName.Substring(0, 18) + "...";
                }
                shortenedSeriesNames.Add(shortenedSeriesName);
            }
            
            BarChart chart = new BarChart();
            Brush chartFontBrush = new SolidBrush(Color.FromArgb(89, 89, 89));
            chart.BarType = BarType.NoLine;
            chart.BarSeriesLayout = BarSeriesLayout.Multiple;
            chart.Horizontal = true;

            int chartWidth = 640;
            int chartHeight = 560;
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.AdjustAxes;
            chart.TitleBrush = chartFontBrush;
            chart.LegendBrush = chartFontBrush;

            // The margins are smaller than in the large version, sized for the 21-character
            // labels.
            chart.ChartMargins = new Margins(54, 0, 9, 0);

            List<List<int>> data = new List<List<int>>();
            List<string> legendLabels = new List<string>();
            List<string> leftLabels = new List<string>();
            List<string> topLabels = new List<string>();
            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();

            foreach (Color color in chartColorsInOrder)
            {
                brushes.Add(new SolidBrush(color));
            }
            chart.ChartBrushes = brushes;

            List<string> clusterLabels = new List<string>();

            int pointCount = dataPoints.Count;
            if (pointCount > MAX_SHOW_BARS)
            {
                pointCount = MAX_SHOW_BARS;
            }

            List<double> totals = new List<double>();
            for (int i = 0; i < pointCount; i++)
            {
                List<double> point = dataPoints[i];
                double total = 0;
                foreach (var pointVal in point)
                    total += pointVal;
                totals.Add(total);
            }

            bool isKB = false;
            // As in the large version, an empty dataPoints makes Max throw. A largest total below
            // 1 switches the values and the title to KB.
            double maxPointVal = totals.Max();
            if (maxPointVal < 1)
            {
                isKB = true;
                title = title.Replace("MB", "KB");
            }
            chart.TitleText = title;

            string dataPointsString = String.Empty;
            string seriesNamesString = String.Empty;
            int currPoint = 0;
            // Produces "first values;second values;" text, with values multiplied by 1000 in KB
            // mode and any decimal commas turned into dots.
            foreach (var point in dataPoints)
            {
                if (currPoint != 0)
                {
                    dataPointsString += (",");
                    seriesNamesString += (",");
                }

                string dataPoint1 = String.Empty;
                string dataPoint2 = String.Empty;

                var dataPointM1 = point.ElementAt(0);
                var dataPointM2 = point.ElementAt(1);
                if (isKB)
                {
                    dataPoint1 = ((dataPointM1 * (double)1000).ToString() ?? "");
                    dataPoint2 = ((dataPointM2 * (double)1000).ToString() ?? "");
                    if (dataPoint1.Contains(",") || dataPoint2.Contains(","))
                    {
                        dataPoint1 = dataPoint1.Replace(",", ".");
                        dataPoint2 = dataPoint2.Replace(",", ".");
                    }
                }
                else
                {
                    dataPoint1 = (dataPointM1.ToString() ?? "");
                    dataPoint2 = (dataPointM2.ToString() ?? "");
                    if (dataPoint1.Contains(",") || dataPoint2.Contains(","))
                    {
                        dataPoint1 = dataPoint1.Replace(",", ".");
                        dataPoint2 = dataPoint2.Replace(",", ".");
                    }
                }

                dataPointsString += (dataPoint1);
                seriesNamesString += (dataPoint2);
                if (currPoint >= (dataPoints.Count - 1))
                {
                    dataPointsString += (";");
                    seriesNamesString += (";");
                    break;
                }
                currPoint++;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(dataPointsString.ToString());
            sb.Append(seriesNamesString.ToString());
            // The chart reads the first list as one series and the second as another, in the same
            // order as the legend labels below.
            chart.Data = new SeriesCollection(sb.ToString());

            legendLabels.AddRange(new List<string>()
            {
                IL8NHelper._getstring(APIcategory, "S9" , "Space Used"),
                IL8NHelper._getstring(APIcategory, "S10" , "Available Quota"),
            });

            chart.LegendLabels = legendLabels;
            chart.LegendPosition = MindFusion.Charting.Position.Right;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Near;
            chart.LegendBorder = MindFusion.Charting.Border.Flat;
            // The legend offset, legend width, marker length and bar spacing here are one third of
            // the large chart's values.
            chart.LegendOffset = 5;
            chart.LegendColumns = 2;
            chart.LegendWidth = 300;

            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Data;
            chart.YAxisSettings.LabelBrush = chartFontBrush;
            chart.YAxisSettings.MinValue = 0;
            chart.YAxisSettings.MaxValue = seriesNames.Count();
            chart.YLabels = shortenedSeriesNames;
            // Counts from 7 to 9 keep the default axis length, and the length is not multiplied
            // here.
            if (seriesNames.Count() <= 6)
            {
                chart.YAxisSettings.AxisLength = 150;
            }
            else if (seriesNames.Count() >= 10)
            {
                chart.YAxisSettings.AxisLength = 420;
            }

            // A pen width of 0 here, against 1 in the large chart.
            chart.GridPen = new Pen(chartFontBrush, 0);
            chart.GridType = MindFusion.Charting.GridType.GridBoth;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AutoScale;
            chart.XAxisSettings.AxisLength = 450;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.SignedDecimal;
            if (!isKB)
                chart.XAxisSettings.AxisDelta = MAX_SUPPORTED_ISSUE_SCORE_WIDTH;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.DivMarkerLength = 5;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.SignedDecimal;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.LabelBrush = chartFontBrush;

            chart.DistBtwBars = 30;

            // Renders through GetChartImage, the counterpart of GetChartImageBigger, and disposes
            // the chart afterwards.
            Bitmap result = GetChartImage(chart, extraChartSettingsReportModernization);

            chart.Dispose();
            return result;
        }

        /// <summary>
        /// Draws up to five clustered horizontal series of integers. Both seriesNames and
        /// dataPoints are trimmed in place.
        /// </summary>
        public static Bitmap BarChartInRowBigger(String title, List<List<int>> dataPoints, List<String> seriesNames, List<String> legendLabels, String subTitle, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraSettings = null)
        {
            int MAX_SHOW_BARS = 5;

            List<Color> chartColorsInOrder = TopTwoColorMap();

            // Unlike the other two methods, this one removes from the front, so the last five
            // entries are kept. For example, 8 names lose indexes 0 to 2.
            if (seriesNames.Count > MAX_SHOW_BARS)
            {
                seriesNames.RemoveRange(0, (seriesNames.Count - MAX_SHOW_BARS));
            }
            
            // The data is trimmed from the front too, so it stays paired with the kept names.
            if (dataPoints.Count > MAX_SHOW_BARS)
            {
                dataPoints.RemoveRange(0, (dataPoints.Count - MAX_SHOW_BARS));
            }

            BarChart chart = new BarChart();
            Brush chartFontBrush = new SolidBrush(Color.FromArgb(89, 89, 89));
            if (is3D)
            {
                chart.BarType = MindFusion.Charting.BarType.SingleLine;
                chart.Depth3D = 36;
                chart.TopLabelOffset = 30;
            }
            else
            {
                chart.BarType = MindFusion.Charting.BarType.NoLine;
            }
            // Clustered layout groups each point's values side by side. DistBtwSeries below sets
            // the gap between these groups.
            chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Clustered;
            chart.Horizontal = true;

            int chartWidth = 1920;
            int chartHeight = 1125;    // the image height doesn't change
            chart.Size = new Size(chartWidth, chartHeight);
            chart.BackColor = Color.White;
            chart.ResizeType = ResizeType.AdjustAxes;
            chart.DistBtwSeries = 45;
            chart.TitleBrush = chartFontBrush;

            chart.ChartMargins = new Margins(180, 10, 50, 0);
            chart.XAxisSettings.DivMarkerLength = 15;

            List<List<int>> data = new List<List<int>>();
            List<string> leftLabels = new List<string>();
            List<string> topLabels = new List<string>();

            MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();

            foreach (Color color in chartColorsInOrder)
            {
                if (is3D)
                {
                    brushes.Add(new SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    brushes.Add(new SolidBrush(color));
                }
            }
            chart.ChartBrushes = brushes;

            chart.TitleText = title;

            // Clears any existing data first, so the added lists become the only series.
            chart.Data.Clear();
            foreach (var point in dataPoints)
            {
                chart.Data.Add(point);
            }

            List<String> upperLabels = new List<String>();
            foreach (List<int> label in dataPoints)
            {
                upperLabels.Add(label?.ToString() ?? "");
            }

            chart.TopLabels = upperLabels;
            chart.TopLabelFormat = MindFusion.Charting.NumberFormat.SignedDecimal;
            chart.TopLabelType = MindFusion.Charting.LabelType.Data;
            chart.LabelBrush = chartFontBrush;

            chart.XAxisSettings.TitleLabel = subTitle;
            chart.XAxisSettings.TitleLabelBrush = chartFontBrush;
            // Adds 30 to the largest value across all series so that the longest bar and its top
            // label fit. For example, [[12,40],[7,25]] gives 70. An empty outer or inner list
            // makes Max throw.
            chart.XAxisSettings.MaxValue = dataPoints.Max(x => x.Max()) + 30;

            chart.LegendLabels = legendLabels;
            chart.LegendBrush = chartFontBrush;
            chart.LegendPosition = MindFusion.Charting.Position.Right;
            chart.LegendWidth = 750;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Near;
            chart.LegendColumns = 2;
            chart.LegendBorder = MindFusion.Charting.Border.Flat;
            chart.LegendOffset = 45;

            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Data;
            chart.YAxisSettings.LabelBrush = chartFontBrush;
            // The cluster labels come from the kept names, which line up with the kept data after
            // trimming from the front.
            chart.ClusterLabels = seriesNames;

            chart.GridType = MindFusion.Charting.GridType.GridBoth;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AutoScale;
            chart.XAxisSettings.AxisLength = 960;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.SignedDecimal;
            chart.XAxisSettings.MinValue = 0;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.SignedDecimal;
            chart.XAxisSettings.LabelBrush = chartFontBrush;

            chart.BorderType = BorderType.Inset;
            // Renders at the large size with the given extra settings, then disposes the chart.
            Bitmap result = GetChartImageBigger(chart, extraSettings);

            chart.Dispose();
            return result;
        }
    }
}
