/*
 * Renders bar charts of labelled numbers into bitmaps for reports, using the MindFusion BarChart
 * control. Each method configures a horizontal chart and walks the dictionary once. That pass
 * builds parallel lists of values, truncated axis labels and value labels, which are reversed
 * together with the colour list so each bar keeps its own label and colour. The method then picks
 * an x-axis maximum, renders the chart to a Bitmap and disposes the chart. The Bigger variants
 * draw a 1920-wide image at three times the requested height through GetChartImageBigger, the
 * others a 640-wide image at the requested height through GetChartImage. NoSort variants keep
 * input order and accept a colour override, BarChartDouble scales fractional values by 100, and
 * only BarChartBigger can hand the work to ReportModernUtil instead.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Large chart sorted ascending by the chart control. It delegates to ReportModernUtil only
        /// when report modernization is enabled, extra modernization settings are supplied and is3D
        /// is false; in every other case it falls through to the MindFusion rendering below. The
        /// caller owns the returned Bitmap.
        /// </summary>
        public static Bitmap BarChartBigger(Dictionary<string, int> items, string title, string subTitle, int height,
            bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    if (!is3D)
                    {
                        // The items are copied into a SortedDictionary, so the modern renderer
                        // receives them ordered by key under the default string comparer rather
                        // than in the source dictionary's enumeration order. Keys from a
                        // Dictionary are already distinct, so Add cannot hit a duplicate here.
                        SortedDictionary<string, int> items2 = new SortedDictionary<string, int>();
                        foreach (KeyValuePair<string, int> kvp in items)
                        {
                            items2.Add(kvp.Key, kvp.Value);
                        }

                        // The x-axis title, prefix and suffix are passed empty, and the modern
                        // renderer's bitmap is returned as is; none of the MindFusion setup below
                        // runs on this path.
                        return ReportModernUtil.BarChartBiggerReportModernization(itemsUnsorted: items2,
                            title: title,
                            subTitle: subTitle,
                            xAxis: "",
                            is3D: is3D,
                            chartSettings: chartSettings,
                            extraChartSettingsReportModernization: extraChartSettingsReportModernization,
                            prefix: "",
                            suffix: "");
                    }
                }
            }


            // Colours are requested for items.Count bars with the 3D flag. The list is reversed
            // later so that it lines up with the reversed data.
            List<Color> newColorMapping = BuildColorMapping(items.Count, is3D, chartSettings);

            BarChart chart = new BarChart();

            // Labels longer than this are cut to this many characters plus an ellipsis, e.g. a
            // 30-character name becomes its first 24 characters followed by "...", 27 characters
            // in all.
            var widthOfVulItemCol = 24;

            var barChartMargins = new Margins(180, 15, 50, 0);
            chart.ChartMargins = barChartMargins;

            chart.BackColor = Color.White;
            // 3D bars get a depth of 36, and the value labels are offset by 30; flat charts use
            // cylinder bars and keep the default label offset.
            if (is3D)
            {
                chart.BarType = BarType.Bar3d;
                chart.Depth3D = 36;
                chart.TopLabelOffset = 30;
            }
            else
            {
                chart.BarType = BarType.Cylinder;
            }

            chart.ResizeType = ResizeType.AutoSizeChart;
            chart.BorderType = BorderType.Area;
            chart.SortOrder = MindFusion.Charting.SortOrder.Ascending;

            // With the chart horizontal, categories run along the y axis and values along the x
            // axis, which is why labels go to YLabels and the value maximum to XAxisSettings
            // below.
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Custom;
            chart.XAxisSettings.LabelType = AxisLabelType.Values;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 15;

            chart.YAxisSettings.DataFormat = DataFormat.Custom;
            // Custom label type makes the y axis show the itemsLabel list assigned to YLabels
            // further down instead of generated numbers.
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.GridType = GridType.Both;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;

            List<int> itemsdata = new List<int>();
            List<string> itemsLabel = new List<string>();
            List<string> spotLabel = new List<string>();

            // One pass fills three lists at the same index: the bar value, the possibly truncated
            // axis label, and the value text drawn at the bar. These indexes must stay aligned,
            // which is why all three are reversed together after the loop.
            foreach (var key in items.Keys)
            {
                var value = items[key];
                itemsdata.Add(value);

                var result = key;
                if (result.Length > widthOfVulItemCol)
                {
                    result = result.Substring(0, widthOfVulItemCol) + "...";
                }

                itemsLabel.Add(result);
                spotLabel.Add(value.ToString());
            }

            // We must reverse these lists because the way the MindFusion chart has resize set to perform a 90 deg
            // CW rotation of the chart causes our bars to be in the reverse of whatever we pass in.
            spotLabel.Reverse();
            itemsLabel.Reverse();
            itemsdata.Reverse();

            chart.Data = itemsdata;
            chart.XAxisSettings.AxisLength = 960;

            var brushCollection = new BrushCollection();
            // The colours are reversed to match the reversed data, so the first colour still
            // belongs to the first item. List.Reverse works in place on the list BuildColorMapping
            // returned.
            newColorMapping.Reverse();

            foreach (var color in newColorMapping)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushCollection;

            // Max throws InvalidOperationException when items is empty, so callers must pass at
            // least one entry. Any largest value up to 10 gives a fixed 0–10 scale, e.g. a largest
            // count of 7 still draws to 10; above 10 the axis ends at the largest value plus
            // MINUTES_IN_1_HOUR.
            if (itemsdata.Max() == 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else if (itemsdata.Max() < 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else chart.XAxisSettings.MaxValue = itemsdata.Max() + MINUTES_IN_1_HOUR;

            // The bitmap is 1920 wide and three times the requested height, while the y axis
            // length grows with the item count at MINUTES_IN_1_HOUR per item.
            int heightSmall = height * 3;
            int length1 = 1920;
            chart.YLabels = itemsLabel;
            // The y axis spans 0 to the number of bars, one unit per bar.
            chart.YAxisSettings.MaxValue = itemsdata.Count;
            chart.YAxisSettings.MinValue = 0;
            int height2 = items.Count * MINUTES_IN_1_HOUR;
            chart.YAxisSettings.AxisLength = height2;
            chart.Size = new Size(length1, heightSmall);

            // The value strings built in the loop are drawn as boxed labels at each bar.
            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels = spotLabel;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            // The subtitle is set only together with a non-empty title; a subtitle passed with an
            // empty title is dropped.
            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // The chart is disposed only after GetChartImageBigger has produced the bitmap, which
            // is then returned to the caller.
            Bitmap chartBitmap = GetChartImageBigger(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return chartBitmap;
        }


        /// <summary>
        ///     Use this bar chart function to plot items onto the graph without any sort.
        ///     This function is used to order Nvts by vuln counts.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="title"></param>
        /// <param name="subTitle"></param>
        /// <param name="height"></param>
        /// <param name="maxNvtNameLen"> Maximum Nvt Name to limit the size of the bar in the graph represented.</param>
        /// <returns></returns>
        public static Bitmap BarChartBiggerNoSort(
            Dictionary<string, int> items,
            string title,
            string subTitle,
            int height,
            bool transparent3D,
            ChartSettings chartSettings,
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null,
            int maxNvtNameLen = 25,
            List<Color> overrideChartColors = null)
        {
            // A caller-supplied colour list replaces the generated mapping. It is reversed in
            // place further down, so after the call the caller's own list holds its colours in
            // reverse order.
            List<Color> newColorMapping;
            if (overrideChartColors != null)
            {
                newColorMapping = overrideChartColors;
            }
            else
            {
                newColorMapping = BuildColorMapping(items.Count, transparent3D, chartSettings);
            }

            BarChart chart = new BarChart();

            var barChartMargins = new Margins(180, 15, 50f, 0);

            chart.ChartMargins = barChartMargins;

            chart.BackColor = Color.White;

            // transparent3D selects 3D bars with depth 36 and label offset 30, or cylinder bars
            // otherwise, and is also passed to BuildColorMapping when no override is given.
            if (transparent3D)
            {
                chart.BarType = BarType.Bar3d;
                chart.Depth3D = 36;
                chart.TopLabelOffset = 30;
            }
            else
            {
                chart.BarType = BarType.Cylinder;
            }

            chart.ResizeType = ResizeType.AutoSizeChart;
            chart.BorderType = BorderType.Area;
            // Unsorted leaves the bars in the order items enumerates, so the order is whatever the
            // caller built into the dictionary.
            chart.SortOrder = MindFusion.Charting.SortOrder.Unsorted;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Custom;
            chart.XAxisSettings.LabelType = AxisLabelType.Values;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 15;

            chart.YAxisSettings.DataFormat = DataFormat.Custom;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.GridType = GridType.Both;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;

            List<int> itemsdata = new List<int>();
            List<string> itemsLabel = new List<string>();
            List<string> spotLabel = new List<string>();

            foreach (var key in items.Keys)
            {
                var value = items[key];
                itemsdata.Add(value);

                var result = key;
                // Labels are cut at maxNvtNameLen, 25 by default: a 40-character name becomes its
                // first 25 characters plus "...". A negative maxNvtNameLen makes every key take
                // this branch and Substring throw.
                if (result.Length > maxNvtNameLen)
                {
                    result = result.Substring(0, maxNvtNameLen) + "...";
                }

                itemsLabel.Add(result);
                spotLabel.Add(value.ToString());
            }

            // We must reverse these lists because the way the MindFusion chart has resize set to perform a 90 deg
            // CW rotation of the chart causes our bars to be in the reverse of whatever we pass in.
            spotLabel.Reverse();
            itemsLabel.Reverse();
            itemsdata.Reverse();

            chart.Data = itemsdata;
            chart.XAxisSettings.AxisLength = 960;

            var brushCollection = new BrushCollection();
            // Reversed to follow the reversed data; an override list is reversed in place here as
            // well.
            newColorMapping.Reverse();

            foreach (var color in newColorMapping)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushCollection;

            // Same axis rule as BarChartBigger: a largest value of 10 or less gives a 0–10 scale,
            // anything larger adds MINUTES_IN_1_HOUR; an empty items throws in Max.
            if (itemsdata.Max() == 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else if (itemsdata.Max() < 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else chart.XAxisSettings.MaxValue = itemsdata.Max() + MINUTES_IN_1_HOUR;

            // Same sizing as BarChartBigger: 1920 wide, triple the requested height,
            // MINUTES_IN_1_HOUR of y-axis length per item.
            int heightSmall = height * 3;
            int length1 = 1920;
            chart.YLabels = itemsLabel;
            chart.YAxisSettings.MaxValue = itemsdata.Count;
            chart.YAxisSettings.MinValue = 0;
            int height2 = items.Count * MINUTES_IN_1_HOUR;
            chart.YAxisSettings.AxisLength = height2;
            chart.Size = new Size(length1, heightSmall);

            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels = spotLabel;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // Rendered through GetChartImageBigger, then the chart is disposed and the bitmap
            // handed to the caller.
            Bitmap chartBitmap = GetChartImageBigger(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return chartBitmap;
        }


        /// <summary>
        ///     Simple horizontal bar chart drawn with the MindFusion chart API, returned as an image for the report.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="title"></param>
        /// <param name="subTitle"></param>
        /// <param name="height"></param>
        /// <param name="chartSettings"></param>
        /// <returns></returns>
        public static Bitmap BarChart(Dictionary<string, int> items, string title, string subTitle, int height,
            ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            // Colours always come from BuildColorMapping with the 3D flag false, matching the
            // fixed cylinder bars below.
            List<Color> newColorMapping = BuildColorMapping(items.Count, false, chartSettings);

            BarChart chart = new BarChart();

            // Labels are cut at 20 characters plus "...", so a 26-character name shows as 23
            // characters.
            var widthOfVulItemCol = 20;

            var barChartMargins = new Margins(35, 5, 9, 0);
            chart.ChartMargins = barChartMargins;

            chart.BackColor = Color.White;

            chart.BarType = BarType.Cylinder;
            chart.ResizeType = ResizeType.AutoSizeChart;
            chart.BorderType = BorderType.Area;
            // Ascending order is applied by the chart control, so the dictionary order does not
            // decide bar order here.
            chart.SortOrder = MindFusion.Charting.SortOrder.Ascending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Custom;
            chart.XAxisSettings.LabelType = AxisLabelType.Values;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 5;

            chart.YAxisSettings.DataFormat = DataFormat.Custom;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.GridType = GridType.Both;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;

            List<int> itemsdata = new List<int>();
            List<string> itemsLabel = new List<string>();
            List<string> spotLabel = new List<string>();

            foreach (var key in items.Keys)
            {
                var value = items[key];
                itemsdata.Add(value);

                var result = key;
                if (result.Length > widthOfVulItemCol)
                {
                    result = result.Substring(0, widthOfVulItemCol) + "...";
                }

                itemsLabel.Add(result);
                spotLabel.Add(value.ToString());
            }

            // We must reverse these lists because the way the MindFusion chart has resize set to perform a 90 deg
            // CW rotation of the chart causes our bars to be in the reverse of whatever we pass in.
            spotLabel.Reverse();
            itemsLabel.Reverse();
            itemsdata.Reverse();

            chart.Data = itemsdata;
            chart.XAxisSettings.AxisLength = 400;

            var brushCollection = new BrushCollection();
            newColorMapping.Reverse();

            foreach (var color in newColorMapping)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushCollection;

            // At most 10 gives a fixed 0–10 scale; above that the axis ends at the largest value
            // plus MINUTES_IN_1_HOUR. An empty items throws in Max.
            if (itemsdata.Max() == 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else if (itemsdata.Max() < 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else chart.XAxisSettings.MaxValue = itemsdata.Max() + MINUTES_IN_1_HOUR;

            // The bitmap keeps the requested height unscaled and is 640 wide. The y axis gets 90%
            // of 20 units per item, e.g. 5 items give 5 * 20 * 0.9 = 90.
            int heightSmall = height;
            int length1 = 640;
            chart.YLabels = itemsLabel;
            chart.YAxisSettings.MaxValue = itemsdata.Count;
            chart.YAxisSettings.MinValue = 0;
            int height2 = items.Count * 20;
            chart.YAxisSettings.AxisLength = height2 * 0.9f;
            chart.Size = new Size(length1, heightSmall);

            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels = spotLabel;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // Rendered through GetChartImage rather than the Bigger variant; the chart is disposed
            // after the bitmap exists.
            Bitmap chartBitmap = GetChartImage(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return chartBitmap;
        }

        /// <summary>
        /// Small unsorted counterpart of BarChartBiggerNoSort. It always draws cylinder bars, 640
        /// wide at the requested height, cuts labels at maxNvtNameLen and takes an optional colour
        /// list that replaces the generated mapping.
        /// </summary>
        public static Bitmap BarChartNoSort(
            Dictionary<string, int> items,
            string title,
            string subTitle,
            int height,
            ChartSettings chartSettings,
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null,
            int maxNvtNameLen = 25,
            List<Color> overrideChartColors = null)
        {
            List<Color> newColorMapping;
            if (overrideChartColors != null)
            {
                newColorMapping = overrideChartColors;
            }
            else
            {
                newColorMapping = BuildColorMapping(items.Count, false, chartSettings);
            }

            BarChart chart = new BarChart();

            var barChartMargins = new Margins(30, 5, 9, 0);
            chart.ChartMargins = barChartMargins;

            chart.BackColor = Color.White;

            chart.BarType = BarType.Cylinder;
            chart.ResizeType = ResizeType.AutoSizeChart;
            chart.BorderType = BorderType.Area;
            // Unsorted keeps the bars in the order items enumerates.
            chart.SortOrder = MindFusion.Charting.SortOrder.Unsorted;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Custom;
            chart.XAxisSettings.LabelType = AxisLabelType.Values;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 5;

            chart.YAxisSettings.DataFormat = DataFormat.Custom;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.GridType = GridType.Both;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;

            List<int> itemsdata = new List<int>();
            List<string> itemsLabel = new List<string>();
            List<string> spotLabel = new List<string>();

            foreach (var key in items.Keys)
            {
                var value = items[key];
                itemsdata.Add(value);

                var result = key;
                if (result.Length > maxNvtNameLen)
                {
                    result = result.Substring(0, maxNvtNameLen) + "...";
                }

                itemsLabel.Add(result);
                spotLabel.Add(value.ToString());
            }

            // We must reverse these lists because the way the MindFusion chart has resize set to perform a 90 deg
            // CW rotation of the chart causes our bars to be in the reverse of whatever we pass in.
            spotLabel.Reverse();
            itemsLabel.Reverse();
            itemsdata.Reverse();
            // Here the colours are reversed with the other lists before any brush is made; a
            // caller's override list is reversed in place too.
            newColorMapping.Reverse();

            chart.Data = itemsdata;
            chart.XAxisSettings.AxisLength = 400;

            var brushCollection = new BrushCollection();

            foreach (var color in newColorMapping)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushCollection;

            // A largest value of 10 or less gives a 0–10 scale, more adds MINUTES_IN_1_HOUR; Max
            // throws on an empty items.
            if (itemsdata.Max() == 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else if (itemsdata.Max() < 10)
            {
                chart.XAxisSettings.MaxValue = 10;
            }
            else chart.XAxisSettings.MaxValue = itemsdata.Max() + MINUTES_IN_1_HOUR;

            int heightSmall = height;
            int length1 = 640;
            chart.YLabels = itemsLabel;
            chart.YAxisSettings.MaxValue = itemsdata.Count;
            chart.YAxisSettings.MinValue = 0;
            // 90% of 20 units of y-axis length per item, as in BarChart.
            int height2 = items.Count * 20;
            chart.YAxisSettings.AxisLength = height2 * 0.9f;
            chart.Size = new Size(length1, heightSmall);

            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels = spotLabel;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // The chart is disposed once GetChartImage has rendered it, and the bitmap goes to the
            // caller.
            Bitmap chartBitmap = GetChartImage(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return chartBitmap;
        }

        /// <summary>
        /// Charts fractional values on the integer data list by scaling each by 100, so the data
        /// and the x axis are in hundredths while the value labels show the number with its
        /// decimals. Colours come from BuildColorMapping with the 3D flag false.
        /// </summary>
        public static Bitmap BarChartDouble(Dictionary<string, double> items, string title, string subTitle, int height,
            ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            List<Color> newColorMapping = BuildColorMapping(items.Count, false, chartSettings);
            BarChart chart = new BarChart();

            var widthOfVulItemCol = 20;

            var barChartMargins = new Margins(35, 5, 9, 0);
            chart.ChartMargins = barChartMargins;

            chart.BackColor = Color.White;

            chart.BarType = BarType.Cylinder;
            chart.ResizeType = ResizeType.AutoSizeChart;
            chart.BorderType = BorderType.Area;
            chart.SortOrder = MindFusion.Charting.SortOrder.Ascending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Custom;
            chart.XAxisSettings.LabelType = AxisLabelType.Values;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 5;

            chart.YAxisSettings.DataFormat = DataFormat.Custom;
            chart.YAxisSettings.LabelType = AxisLabelType.Custom;
            chart.YAxisSettings.RotationAngle = 45;
            chart.GridType = GridType.Both;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Decimal;

            List<int> itemsdata = new List<int>();
            List<string> itemsLabel = new List<string>();
            List<string> spotLabel = new List<string>();

            foreach (var key in items.Keys)
            {
                // The cast truncates toward zero after scaling, so digits past the second decimal
                // are dropped, e.g. 4.257 becomes 425. A product that floating point stores just
                // below a whole number truncates one hundredth low.
                var value = (int)(items[key] * 100);
                itemsdata.Add(value);

                var result = key;
                if (result.Length > widthOfVulItemCol)
                {
                    result = result.Substring(0, widthOfVulItemCol) + "...";
                }

                itemsLabel.Add(result);
                // The label is rebuilt from the scaled integer: integer division gives the whole
                // part and the remainder the hundredths. A one-digit remainder is padded, so 406
                // gives "4.06" and 400 gives "4.00"; a trailing zero is dropped, so 450 gives
                // "4.5"; 425 gives "4.25".
                string wholeValue = (value / 100).ToString();
                string shortDecimal = (value % 100).ToString();
                string formattedValue = "";

                if (string.IsNullOrEmpty(shortDecimal))
                {
                    formattedValue = wholeValue;
                }
                else
                {
                    if (shortDecimal.Length == 1)
                        shortDecimal = "0" + shortDecimal;
                    else if (shortDecimal[1] == '0')
                    {
                        shortDecimal = shortDecimal.Substring(0, 1);
                    }

                    formattedValue = wholeValue + "." + shortDecimal;
                }

                spotLabel.Add(formattedValue);
            }

            // Reversed together for the same bar-order reason given in the other charts, keeping
            // value, axis label and value label at matching indexes.
            spotLabel.Reverse();
            itemsLabel.Reverse();
            itemsdata.Reverse();

            chart.Data = itemsdata;
            chart.XAxisSettings.AxisLength = 400;

            var brushCollection = new BrushCollection();
            // The colours are reversed to stay paired with the reversed data.
            newColorMapping.Reverse();

            foreach (var color in newColorMapping)
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));

            chart.ChartBrushes = brushCollection;

            // tempMax is in hundredths; an empty items makes Max throw here.
            var tempMax = itemsdata.Max();

            // Any largest value up to 1000, that is 10.00 in the original units, gives a fixed
            // 0–1000 axis. Above that the largest value is rounded down to a whole 100 and 6000
            // added, e.g. 1234 gives 1200 + 6000 = 7200.
            if (tempMax == 1000)
            {
                chart.XAxisSettings.MaxValue = 1000;
            }
            else if (tempMax < 1000)
            {
                chart.XAxisSettings.MaxValue = 1000;
            }
            else chart.XAxisSettings.MaxValue = 100 * (tempMax / 100) + 6000;

            chart.XAxisSettings.DivisionCoef = 100;

            // Sized like BarChart: 640 wide at the requested height, with 90% of 20 units of
            // y-axis length per item.
            int heightSmall = height;
            int length1 = 640;
            chart.YLabels = itemsLabel;
            chart.YAxisSettings.MaxValue = itemsdata.Count;
            chart.YAxisSettings.MinValue = 0;
            int height2 = items.Count * 20;
            chart.YAxisSettings.AxisLength = height2 * 0.9f;
            chart.Size = new Size(length1, heightSmall);

            chart.TopLabelType = LabelType.Custom;
            chart.TopLabels = spotLabel;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            if (!string.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // Rendered through GetChartImage, after which the chart is disposed and the bitmap
            // returned.
            Bitmap chartBitmap = GetChartImage(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return chartBitmap;
        }
    }
}
