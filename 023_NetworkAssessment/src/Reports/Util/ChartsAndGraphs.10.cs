/*
 * Turns label and value arrays into horizontal bar-chart bitmaps for reports, using in-memory
 * MindFusion WinForms BarChart controls that are never shown on screen. Each chart method turns
 * hex colours into a brush collection and sets up the chart's type, size, axes, title and legend.
 * It then hands over values and axis labels, renders the control to a Bitmap through
 * GetChartImageBigger or GetChartImage, and disposes the control before returning the image.
 * Single-series charts give the value list straight to Data. Two-series charts build one comma-
 * and semicolon-separated string that a SeriesCollection reads. ClusteredGraphBigger only forwards
 * its arguments to ReportModernUtil.
 */
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// The colour of a hex string ("BD3231" or "#BD3231"), opaque; the charts apply the settings' transparency
        /// where they draw (3D bars and slices).
        /// </summary>
        public static Color GetSystemDrawingColorFromHexAndChartSettings(string hex, ChartSettings chartSettings)
        {
            // ColorTranslator.FromHtml reads hex digits only after a leading "#", so one is added
            // when missing, making "BD3231" and "#BD3231" the same colour; a null hex throws at
            // StartsWith.
            return ColorTranslator.FromHtml(hex.StartsWith("#") ? hex : "#" + hex);
        }

        /// <summary>
        /// Draws one series of doubles as horizontal bars in the HighVsLowRiskBlueHex colour, one
        /// bar per entry of name, with name and vals1 matched by position. The result is rendered
        /// through GetChartImageBigger with the optional extra settings, and vals1 must hold at
        /// least one value because Max throws on an empty sequence.
        /// </summary>
        public static Bitmap AddressedSecurityIssues3DBarChart(string[] name, double[] vals1, string title,
           string subTitle, List<String> legend, bool switchColors, bool is3D, ChartSettings chartSettings, 
           ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int size = name.Count();
            List<string> tempLabels = new List<string>();

            List<double> listOfValues = vals1.ToList();
            int countListOfValues = listOfValues.Count;

            Color colorToBeUsedInTheBarChart = GetSystemDrawingColorFromHexAndChartSettings(HighVsLowRiskBlueHex, chartSettings);

            List<Color> tempToolUsageColors = new List<Color>();
            tempToolUsageColors.Add(colorToBeUsedInTheBarChart);

            // The collection holds exactly one brush, so every bar is painted with it; in 3D the
            // colour takes chartSettings.colorAlphaValue as its alpha, in 2D it stays opaque.
            BrushCollection bc1 = new BrushCollection();
            foreach (var item in tempToolUsageColors)
            {
                if (is3D)
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, item)));
                }
                else
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(item));
                }
            }

            var barChart1 = new MindFusion.Charting.WinForms.BarChart();

            // Both branches pick Stacked bars; only the 3D branch adds a depth of 36 and pushes
            // the top labels out by 30.
            if (is3D)
            {
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;
                barChart1.Depth3D = 36;
                barChart1.TopLabelOffset = 30;
            }
            else
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;

            barChart1.Horizontal = true;
            barChart1.ChartBrushes = bc1;
            barChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.DockBoth;
            barChart1.BorderType = MindFusion.Charting.WinForms.BorderType.Filled;

            // Height grows by 107 pixels per value plus three rows of room and is capped at 1070:
            // 4 values give (4+3)*107 = 749, while 7 or more values all give 1070.
            var itemHeight = 107 * 10;
            var itemVertHeight = itemHeight / 10;
            int height = (countListOfValues + 3) * itemVertHeight;
            if (height >= itemHeight)
            {
                height = itemHeight;
            }
            int Width = 1920;
            barChart1.Size = new Size(Width, height);
            barChart1.BackColor = Color.White;

            // The X axis takes 960 of the 1920-pixel width, leaving the rest for the Y labels and
            // margins.
            barChart1.XAxisSettings.AxisLength = 960;
            barChart1.XAxisSettings.DivMarkerLength = 15;

            // A tenth of the largest value decides the axis step: a maximum of 8 gives 0.8, so
            // AxisDelta is forced to 1 and the scale moves in whole units; at 10 or more the chart
            // keeps its own step.
            double maxVal = vals1.Max();
            double minInterval = maxVal / 10;

            // if the minInterval is less then 1 we have to force it to 1
            if (minInterval < 1)
            {
                barChart1.XAxisSettings.AxisDelta = 1;
            }

            // Title and subtitle are set together and only when a title is given, so a subtitle
            // without a title is dropped.
            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleText = title;
                barChart1.SubTitleText = subTitle;
            }

            //Legend
            barChart1.LegendLabels = legend;
            // The legend sits at the top, left-aligned, in two columns of at most 600 pixels, 30
            // pixels from the plot.
            barChart1.LegendAlignment = MindFusion.Charting.Alignment.Near;
            barChart1.LegendPosition = MindFusion.Charting.Position.Top;
            barChart1.LegendBorder = MindFusion.Charting.Border.Line;
            barChart1.LegendColumns = 2;
            barChart1.LegendWidth = 600;
            barChart1.LegendOffset = 30;

            //set some labels
            StringBuilder sb = new StringBuilder();

            // first set
            string arg1 = string.Join(",", listOfValues.ToList());
            sb.Append(arg1);

            string restOfDataWithSemicolons = sb.ToString();

            // Names are copied unchanged, with no shortening, so long names take their full width
            // on the Y axis.
            foreach (string s in name)
            {
                string tempsubstr = s;

                tempLabels.Add(tempsubstr);
            }
            // Because the chart is horizontal, the values run along the X axis and the names label
            // the Y axis.
            barChart1.Data = vals1.ToList();
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.YLabels;
            barChart1.YLabels = tempLabels;
            barChart1.GridType = MindFusion.Charting.GridType.Horizontal;
            // The Y range runs from 0 to the number of labels so each name gets one slot, for
            // example 0 to 5 for five names.
            barChart1.YAxisSettings.MaxValue = tempLabels.Count;
            barChart1.YAxisSettings.MinValue = 0;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AxisCoordinates;
            barChart1.XAxisSettings.DrawZero = true;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Normal;



            // The control is disposed only after rendering, so the returned bitmap is all that
            // outlives this call.
            Bitmap bmp = GetChartImageBigger(barChart1, extraChartSettingsReportModernization);
            barChart1.Dispose();
            return bmp;
        }

        /// <summary>
        /// Same chart as AddressedSecurityIssues3DBarChart, but with long values and a
        /// caller-chosen colour, rendered without extra report settings.
        /// </summary>
        public static Bitmap Horizontal3DBarChart(string[] name, long[] vals1, string title,
            string subTitle, List<String> legend, bool switchColors, bool is3D, ChartSettings chartSettings, string colorHexString)
        {
            int size = name.Count();
            List<string> tempLabels = new List<string>();

            List<long> listOfValues = vals1.ToList();
            int countListOfValues = listOfValues.Count;

            // colorHexString may be given with or without the leading "#".
            Color colorToBeUsedInTheBarChart = GetSystemDrawingColorFromHexAndChartSettings(colorHexString, chartSettings);

            List<Color> tempToolUsageColors = new List<Color>();
            tempToolUsageColors.Add(colorToBeUsedInTheBarChart);

            BrushCollection bc1 = new BrushCollection();
            foreach (var item in tempToolUsageColors)
            {
                if (is3D)
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, item)));
                }
                else
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(item));
                }

            }

            var barChart1 = new MindFusion.Charting.WinForms.BarChart();

            if (is3D)
            {
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;
                barChart1.Depth3D = 36;
                barChart1.TopLabelOffset = 30;
            }
            else
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;

            barChart1.Horizontal = true;
            barChart1.ChartBrushes = bc1;
            barChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.DockBoth;
            barChart1.BorderType = MindFusion.Charting.WinForms.BorderType.Filled;

            var itemHeight = 107 * 10;
            var itemVertHeight = itemHeight / 10;
            // Same sizing rule: two values give 5*107 = 535 pixels, ten or more give the 1070 cap.
            int height = (countListOfValues + 3) * itemVertHeight;
            if (height >= itemHeight)
            {
                height = itemHeight;
            }
            int Width = 1920;
            barChart1.Size = new Size(Width, height);
            barChart1.BackColor = Color.White;

            barChart1.XAxisSettings.AxisLength = 960;
            barChart1.XAxisSettings.DivMarkerLength = 15;

            // With long values this is integer division, so any maximum up to 9 gives 0 and forces
            // a step of 1, while 25 gives 2 and leaves the chart's own step in place.
            var maxVal = vals1.Max();
            var minInterval = maxVal / 10;

            // if the minInterval is less then 1 we have to force it to 1
            if (minInterval < 1)
            {
                barChart1.XAxisSettings.AxisDelta = 1;
            }

            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleText = title;
                barChart1.SubTitleText = subTitle;
            }

            //Legend
            barChart1.LegendLabels = legend;
            barChart1.LegendAlignment = MindFusion.Charting.Alignment.Near;
            barChart1.LegendPosition = MindFusion.Charting.Position.Top;
            barChart1.LegendBorder = MindFusion.Charting.Border.Line;
            barChart1.LegendColumns = 2;
            barChart1.LegendWidth = 600;
            barChart1.LegendOffset = 30;

            //set some labels
            StringBuilder sb = new StringBuilder();

            // first set
            string arg1 = string.Join(",", listOfValues.ToList());
            sb.Append(arg1);

            string restOfDataWithSemicolons = sb.ToString();

            foreach (string s in name)
            {
                string tempsubstr = s;
                tempLabels.Add(tempsubstr);
            }
            barChart1.Data = vals1.ToList();
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.YLabels;
            barChart1.YLabels = tempLabels;
            barChart1.GridType = MindFusion.Charting.GridType.Horizontal;
            barChart1.YAxisSettings.MaxValue = tempLabels.Count;
            barChart1.YAxisSettings.MinValue = 0;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AxisCoordinates;
            barChart1.XAxisSettings.DrawZero = true;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Normal;

            // Only the chart is passed, with no extra report settings.
            Bitmap bmp = GetChartImageBigger(barChart1);
            barChart1.Dispose();
            return bmp;
        }

        /// <summary>
        /// Report variant of Horizontal3DBarChart that also prints each value on its bar and sets
        /// the X-axis step from the data. The extra settings are required here and go on to
        /// GetChartImageBigger.
        /// </summary>
        public static Bitmap Horizontal3DBarChartReportModern(string[] name, long[] vals1, string title,
           string subTitle, List<String> legend, bool switchColors, bool is3D, ChartSettings chartSettings,
           string colorHexString, ExtraChartSettingsReportModernization extraChartSettings)
        {
            int size = name.Count();
            List<string> tempLabels = new List<string>();

            List<long> listOfValues = vals1.ToList();
            int countListOfValues = listOfValues.Count;

            Color colorToBeUsedInTheBarChart = GetSystemDrawingColorFromHexAndChartSettings(colorHexString, chartSettings);

            List<Color> tempToolUsageColors = new List<Color>();
            tempToolUsageColors.Add(colorToBeUsedInTheBarChart);

            BrushCollection bc1 = new BrushCollection();
            foreach (var item in tempToolUsageColors)
            {
                if (is3D)
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, item)));
                }
                else
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(item));
                }
            }

            var barChart1 = new MindFusion.Charting.WinForms.BarChart();

            if (is3D)
            {
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;
                barChart1.Depth3D = 36;
                barChart1.TopLabelOffset = 30;
            }
            else
                barChart1.BarType = MindFusion.Charting.BarType.Stacked;

            barChart1.Horizontal = true;
            barChart1.ChartBrushes = bc1;
            barChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.DockBoth;
            barChart1.BorderType = MindFusion.Charting.WinForms.BorderType.Filled;

            var itemHeight = 107 * 10;
            var itemVertHeight = itemHeight / 10;
            int height = (countListOfValues + 3) * itemVertHeight;
            if (height >= itemHeight)
            {
                height = itemHeight;
            }
            int Width = 1920;
            barChart1.Size = new Size(Width, height);
            barChart1.BackColor = Color.White;

            barChart1.XAxisSettings.AxisLength = 960;
            barChart1.XAxisSettings.DivMarkerLength = 15;

            var maxVal = vals1.Max();
            var minInterval = maxVal / 10;

            // if the minInterval is less then 1 we have to force it to 1
            if (minInterval < 1)
            {
                // Below a tenth of 1 the step is 1; otherwise the else branch uses the integer
                // tenth as the step, so a maximum of 250 gives steps of 25, about ten divisions,
                // and 19 gives steps of 1.
                barChart1.XAxisSettings.AxisDelta = 1;
            }
            else
                barChart1.XAxisSettings.AxisDelta = minInterval;

            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleText = title;
                barChart1.SubTitleText = subTitle;
            }

            //Legend
            barChart1.LegendLabels = legend;
            barChart1.LegendAlignment = MindFusion.Charting.Alignment.Near;
            barChart1.LegendPosition = MindFusion.Charting.Position.Top;
            barChart1.LegendBorder = MindFusion.Charting.Border.Line;
            barChart1.LegendColumns = 2;
            barChart1.LegendWidth = 600;
            barChart1.LegendOffset = 30;

            //set some labels
            StringBuilder sb = new StringBuilder();

            // first set
            string arg1 = string.Join(",", listOfValues.ToList());
            sb.Append(arg1);

            string restOfDataWithSemicolons = sb.ToString();

            foreach (string s in name)
            {
                string tempsubstr = s;
                tempLabels.Add(tempsubstr);
            }

            // One top label per value, in the same order as the bars, written as the plain number,
            // so 1200 becomes "1200".
            List<string> topLabels = new List<string>();

            foreach(long item in vals1)
            {
                topLabels.Add(item.ToString() ?? "");
            }

            barChart1.Data = vals1.ToList();
            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.YLabels;
            barChart1.YLabels = tempLabels;
            barChart1.GridType = MindFusion.Charting.GridType.Horizontal;
            // The top labels are set together with LabelType.Values and a Normal number format, so
            // each bar shows its own value.
            barChart1.TopLabels = topLabels;
            barChart1.TopLabelFormat = MindFusion.Charting.NumberFormat.Normal;
            barChart1.TopLabelType = MindFusion.Charting.LabelType.Values;
            barChart1.YAxisSettings.MaxValue = tempLabels.Count;
            barChart1.YAxisSettings.MinValue = 0;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AxisCoordinates;
            barChart1.XAxisSettings.DrawZero = true;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Normal;



            Bitmap bmp = GetChartImageBigger(barChart1, extraChartSettings);
            barChart1.Dispose();
            return bmp;
        }

        /// <summary>
        /// Draws two decimal series side by side for each date on the Y axis, blue for vals1 and
        /// the "FF6700" colour for vals2. vals1 and vals2 are expected to have one entry per date.
        /// Dates are shown with customDateTimeFormat, and the image goes through
        /// GetChartImageBigger.
        /// </summary>
        public static Bitmap HighVsLowRisk3DClusteredGraph(DateTime[] name, decimal[] vals1,
            decimal[] vals2, string title, string subTitle, List<string> legend, bool switchColors, bool is3D,
            ChartSettings chartSettings, string customDateTimeFormat,
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int size = name.Count();
            int labelsize = 26;
            List<DateTime> tempLabels = new List<DateTime>();

            List<decimal> listOfValuesOne = vals1.ToList();
            List<decimal> listOfValuesTwo = vals2.ToList();

            // used to determine the height of the image
            int countListOfValues = listOfValuesOne.Count;

            List<Color> tempToolUsageColors = new List<Color>();
            // The brush order follows the series order in the data string, so the first colour
            // paints vals1 and the second paints vals2.
            tempToolUsageColors.Add(GetSystemDrawingColorFromHexAndChartSettings(HighVsLowRiskBlueHex, chartSettings));
            tempToolUsageColors.Add(GetSystemDrawingColorFromHexAndChartSettings("FF6700", chartSettings));

            BrushCollection bc1 = new BrushCollection();
            foreach (var item in tempToolUsageColors)
            {
                if (is3D)
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, item)));
                }
                else
                {
                    bc1.Add(new MindFusion.Drawing.SolidBrush(item));
                }
            }

            var barChart1 = new MindFusion.Charting.WinForms.BarChart();

            // In 3D the two series are clustered with depth; in 2D Solid bars are used instead,
            // and the Total series layout is set for both.
            if (is3D)
            {
                barChart1.BarType = MindFusion.Charting.BarType.Cluster;
                barChart1.Depth3D = 36;
                barChart1.TopLabelOffset = 30;
            }
            else
                barChart1.BarType = MindFusion.Charting.BarType.Solid;

            barChart1.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Total;
            barChart1.Horizontal = true;
            barChart1.ChartBrushes = bc1;
            barChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.DockBoth;
            barChart1.BorderType = MindFusion.Charting.WinForms.BorderType.Filled;

            var itemHeight = 107 * 10;
            var itemVertHeight = itemHeight / 10;
            // The height counts only the first series, so the 107-pixel step is per date row,
            // capped at 1070.
            int height = (countListOfValues + 3) * itemVertHeight;
            if (height >= itemHeight)
            {
                height = itemHeight;
            }
            int Width = 1920;
            barChart1.Size = new Size(Width, height);
            barChart1.BackColor = Color.White;

            barChart1.XAxisSettings.AxisLength = 960;
            barChart1.XAxisSettings.DivMarkerLength = 15;

            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleText = title;
                barChart1.SubTitleText = subTitle;
            }

            //Legend
            barChart1.LegendLabels = legend;
            barChart1.LegendAlignment = MindFusion.Charting.Alignment.Near;
            barChart1.LegendPosition = MindFusion.Charting.Position.Top;
            barChart1.LegendBorder = MindFusion.Charting.Border.Line;
            barChart1.LegendColumns = 2;
            // The legend gets 900 pixels here, wider than in the single-series charts, to hold two
            // entries.
            barChart1.LegendWidth = 900;
            barChart1.LegendOffset = 30;

            //set some labels
            StringBuilder sb = new StringBuilder();

            // first set
            string arg1 = string.Join(",", listOfValuesOne.ToList());

            // 2nd set
            string arg2 = string.Join(",", listOfValuesTwo.ToList());

            // The two series become one string, values joined by commas and series split by a
            // semicolon: vals1 {3,5} and vals2 {1,2} give "3,5;1,2".
            sb.Append(arg1);
            sb.Append(";");
            sb.Append(arg2);

            string restOfDataWithSemicolons = sb.ToString();

            foreach (DateTime dt in name)
            {
                DateTime tempsubstr = dt;
                tempLabels.Add(tempsubstr);
            }

            // The SeriesCollection is built from that string, so each series keeps its order and
            // its brush by position.
            barChart1.Data = new MindFusion.Charting.SeriesCollection(restOfDataWithSemicolons);

            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.YLabels;
            // The custom format string is paired with DateTimeFormat.Custom so the DateTime labels
            // are drawn in the caller's format.
            barChart1.YAxisSettings.CustomDateTimeFormat = customDateTimeFormat;
            barChart1.YAxisSettings.DateTimeFormat = MindFusion.Charting.DateTimeFormat.Custom;
            barChart1.YLabels = tempLabels;
            // As in the other charts, the Y range 0 to the number of dates gives each date one
            // row.
            barChart1.YAxisSettings.MaxValue = tempLabels.Count;
            barChart1.YAxisSettings.MinValue = 0;
            barChart1.GridType = MindFusion.Charting.GridType.Horizontal;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AxisCoordinates;
            barChart1.XAxisSettings.DrawZero = true;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Normal;

            Bitmap bmp = GetChartImageBigger(barChart1, extraChartSettingsReportModernization);
            barChart1.Dispose();

            return bmp;
        }

        /// <summary>
        /// Forwards every argument unchanged to
        /// ReportModernUtil.ClusteredGraphBiggerReportModernization and returns its bitmap.
        /// </summary>
        public static Bitmap ClusteredGraphBigger(string[] name, double[] vals1, double[] vals2, string title, string subTitle, List<string> legend, bool switchColors, bool is3D,
            ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
            => ReportModernUtil.ClusteredGraphBiggerReportModernization(name, vals1, vals2, title, subTitle, legend, switchColors, is3D, chartSettings, extraChartSettingsReportModernization);

        /// <summary>
        /// Draws a small, fixed-size two-series bar chart with no 3D or transparency. Colours come
        /// from TopTwoColorMap and can be swapped, long names are shortened, and the image is
        /// rendered through GetChartImage rather than the bigger variant.
        /// </summary>
        public static Bitmap ClusteredGraph(string[] name, double[] vals1, double[] vals2, string title,
            string subTitle, List<string> legend, bool switchColors, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int size = name.Count();
            int labelsize = 20;
            List<string> tempLabels = new List<string>();

            List<double> listOfValuesOne = vals1.ToList();
            List<double> listOfValuesTwo = vals2.ToList();

            // When switchColors is set, the colour list is reversed in place, so vals1 takes the
            // second colour and vals2 the first.
            var customColorMapList = TopTwoColorMap();

            if (switchColors)
            {
                customColorMapList.Reverse();
            }

            BrushCollection bc1 = new BrushCollection();
            foreach (var item in customColorMapList)
            {
                // The colours are used as they are, with no alpha from chart settings.
                bc1.Add(new MindFusion.Drawing.SolidBrush(item));
            }

            var barChart1 = new MindFusion.Charting.WinForms.BarChart();

            barChart1.BarType = MindFusion.Charting.BarType.Solid;
            barChart1.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Total;
            barChart1.Horizontal = true;
            barChart1.ChartBrushes = bc1;
            // Unlike the other charts, this one keeps a fixed 640x355 size with MaintainRatios
            // instead of docking.
            barChart1.ResizeType = MindFusion.Charting.WinForms.ResizeType.MaintainRatios;
            barChart1.BorderType = MindFusion.Charting.WinForms.BorderType.Filled;

            int height = 355;
            int Width = 640;
            barChart1.Size = new Size(Width, height);

            // Fixed margins of 70 and 9 leave room around the plot at this small size.
            MindFusion.Charting.Margins m = new MindFusion.Charting.Margins(70, 0, 9, 0);
            barChart1.ChartMargins = m;
            barChart1.BackColor = Color.White;

            barChart1.XAxisSettings.AxisLength = 400;
            barChart1.XAxisSettings.DivMarkerLength = 5;

            // The Y axis takes half the height, 355 / 2 = 177 pixels with integer division.
            barChart1.YAxisSettings.AxisLength = height / 2;

            if (!String.IsNullOrEmpty(title))
            {
                barChart1.TitleText = title;
                barChart1.SubTitleText = subTitle;
            }

            //Legend
            barChart1.LegendLabels = legend;
            barChart1.LegendAlignment = MindFusion.Charting.Alignment.Near;
            barChart1.LegendPosition = MindFusion.Charting.Position.Top;
            barChart1.LegendBorder = MindFusion.Charting.Border.Line;
            barChart1.LegendColumns = 2;

            // The legend is narrower and closer, 150 pixels wide and 10 from the plot, to fit the
            // small canvas.
            barChart1.LegendWidth = 150;
            barChart1.LegendOffset = 10;

            //set some labels
            StringBuilder sb = new StringBuilder();

            // first set
            string arg1 = string.Join(",", listOfValuesOne.ToList());

            // 2nd set
            string arg2 = string.Join(",", listOfValuesTwo.ToList());

            sb.Append(arg1);
            sb.Append(";");
            sb.Append(arg2);

            string restOfDataWithSemicolons = sb.ToString();

            foreach (string s in name)
            {
                string tempsubstr = s;
                // Names of 20 characters or more are cut to their first 20 and given "...": a
                // 25-character name becomes 23 characters, and one of exactly 20 also gains the
                // dots.
                if (s.Length >= labelsize)
                {
                    tempsubstr = tempsubstr.Substring(0, labelsize) + "...";
                }

                tempLabels.Add(tempsubstr);
            }

            // Same two-series data string as HighVsLowRisk3DClusteredGraph, commas within a series
            // and a semicolon between them.
            barChart1.Data = new MindFusion.Charting.SeriesCollection(restOfDataWithSemicolons);

            barChart1.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.YLabels;
            barChart1.YLabels = tempLabels;
            barChart1.GridType = MindFusion.Charting.GridType.Horizontal;
            barChart1.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric;
            barChart1.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.AxisCoordinates;
            barChart1.XAxisSettings.DrawZero = true;
            barChart1.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Normal;

            // GetChartImage renders at this chart's smaller size, and the control is disposed once
            // the bitmap exists.
            Bitmap bmp = GetChartImage(barChart1, extraChartSettingsReportModernization);
            barChart1.Dispose();
            return bmp;
        }
    }
}
