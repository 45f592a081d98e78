/*
 * Builds the report's chart bitmaps with MindFusion WinForms charts: vertical bar charts of at
 * most five counts, horizontal percentage bar charts, and pie charts that show the leading entries
 * plus an "Other" slice. Each method creates a chart control and takes its palette from a
 * color-map helper elsewhere in the partial class. It then loads brushes, data and labels, sets
 * sizes, and renders through one of the GetChart or GetPieChart image helpers. After that it
 * disposes the control and returns the bitmap. The Bigger variants use larger pixel sizes and
 * margins and the bigger-image helpers. The two vertical bar methods trim the caller's own lists
 * in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using MindFusion.Drawing;
using System.Drawing;
using System.IO;
using NetworkAssessment.IL8N;
using Path = System.IO.Path;
using Alignment = MindFusion.Charting.Alignment;
using NetworkAssessment.Reports;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Renders the large vertical bar chart. The chart is fully configured before
        /// GetChartImageBiggerFont is called, and the control is disposed only after the bitmap
        /// exists. Grade-distribution charts get the severity palette and a shorter canvas. Other
        /// charts get the two-color palette.
        /// </summary>
        public static Bitmap BarChartVerticalBarChartBigger(string title, List<int> dataPoints, List<string> seriesNames, bool is3D,
            ChartSettings chartSettings, bool maxYValueEnabled = true, bool isClientProgressReportCurrentSecurityGradeDistribution = false,
            string subTitle = "", ExtraChartSettingsReportModernization extraSettings = null)
        {
            // Both lists are capped at this count, so a chart never shows more than five bars.
            int maxNumberOfElements = 5;
            List<Color> colorsList;

            if (isClientProgressReportCurrentSecurityGradeDistribution)
            {
                //Use the current grade mapping style colors.
                colorsList = BuildSeverityColorMapping(dataPoints.Count(), is3D, chartSettings);
            }
            else
            { 
                colorsList = TopTwoColorMap();
            }
            
            if (seriesNames.Count > maxNumberOfElements)
            {
                // Removes from the front so the last five entries are kept. For example, seven
                // names give RemoveRange(0, 2), which leaves items 3 to 7. The caller's list
                // itself is shortened.
                seriesNames.RemoveRange(0, seriesNames.Count - maxNumberOfElements);
            }

            if (dataPoints.Count > maxNumberOfElements)
            {
                // Trimmed the same way as the names, so a value keeps its matching label only when
                // both lists have the same length and order.
                dataPoints.RemoveRange(0, dataPoints.Count - maxNumberOfElements);
            }

            var barChart = new MindFusion.Charting.WinForms.BarChart();

            if (is3D)
            {
                // Cylinder bars need 3D depth, and the top labels are raised by 30 so they clear
                // the cylinder caps.
                barChart.BarType = BarType.Cylinder;
                barChart.Depth3D = 36;
                barChart.TopLabelOffset = 30;
            }
            else
            {
                barChart.BarType = BarType.Bar;
            }

            barChart.BarSeriesLayout = BarSeriesLayout.Clustered;
            barChart.Horizontal = false;
            barChart.BackColor = Color.White;
            barChart.ResizeType = ResizeType.Fill;
            barChart.BorderType = BorderType.Etched;
            barChart.BarWidth = 750;
            barChart.Offset = 350;
            barChart.ChartMargins = new MindFusion.Charting.Margins(21, 30, 45, 0);

            BrushCollection colorBrush = new BrushCollection();

            foreach (Color color in colorsList)
            {
                if (is3D)
                {
                    // In 3D every color is rebuilt with the alpha from chartSettings. In 2D the
                    // palette colors are used as they are.
                    colorBrush.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue,color)));
                }
                else
                {
                    colorBrush.Add(new MindFusion.Drawing.SolidBrush(color)); 
                }
            }

            barChart.ChartBrushes = colorBrush;

            var topLabels = new List<string>();
            foreach (var item in dataPoints)
            {
                // Each bar's top label is the integer count as text, in the same order as the
                // data.
                topLabels.Add(item.ToString() ?? "");
            }

            barChart.TopLabels = topLabels;
            barChart.TopLabelFormat = MindFusion.Charting.NumberFormat.General;
            barChart.TopLabelType = MindFusion.Charting.LabelType.Value;

            barChart.TitleText = title;
            if (!string.IsNullOrWhiteSpace(subTitle)) barChart.SubTitleText = subTitle;
            barChart.Data.Clear();

            // All points are added as one series. The palette brushes then apply per bar, and the
            // bars are labeled through XLabels.
            barChart.Data.Add(dataPoints);

            barChart.XLabels = seriesNames;

            barChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
            barChart.XAxisSettings.AxisLength = 600 ;
            barChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.General;
            barChart.XAxisSettings.LabelOffset = 30;

            barChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            barChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Linear;
            barChart.YAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.General;
            barChart.YAxisSettings.MinValue = 0;
            barChart.YAxisSettings.AxisLength = 690;


            // Default canvas is 1050 by 975 pixels. Grade-distribution charts drop to 689 pixels
            // high, or 730 when a subtitle needs room.
            int sizeWidth = 1050, sizeHeight = 975;

            if (isClientProgressReportCurrentSecurityGradeDistribution)
            { 
                sizeHeight = 689;

                if (!string.IsNullOrWhiteSpace(subTitle))
                {
                    sizeHeight = 730;
                    barChart.YAxisSettings.AxisLength = 649;
                }
            }

            barChart.Size = new Size(sizeWidth, sizeHeight);

            if (isClientProgressReportCurrentSecurityGradeDistribution)
            {
                // Runs after the size block, so any grade-distribution chart ends with a Y axis
                // length of 394, with or without a subtitle.
                barChart.YAxisSettings.AxisLength = 394;
            }

            if (maxYValueEnabled)
            {
                // Adds 50 of headroom above the tallest bar so its top label fits. For example,
                // data 3, 8 and 12 gives a maximum of 62. An empty list makes Max throw
                // InvalidOperationException.
                barChart.YAxisSettings.MaxValue = dataPoints.Max() + 50;
            }
            else
            {
                // Without headroom the tallest bar reaches the top of the axis.
                barChart.YAxisSettings.MaxValue = dataPoints.Max();
            }

            barChart.YAxisSettings.DivMarkerLength = 15;

            barChart.GridType = GridType.Both;
            barChart.BorderType = BorderType.Etched;

            // The image is taken before Dispose, because the control must still be alive to
            // render.
            Bitmap chartImage = GetChartImageBiggerFont(barChart, extraSettings);

            barChart.Dispose();

            return chartImage;
        }

        /// <summary>
        /// Small 350 by 325 version of the vertical bar chart. It always uses 2D bars and the
        /// two-color palette, with margins, axis lengths and offsets scaled down to fit. It trims
        /// the caller's lists to their last five entries exactly as the larger chart does.
        /// </summary>
        public static Bitmap BarChartVerticalBarChart(string title, List<int> dataPoints, List<string> seriesNames, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int maxNumberOfElements = 5;

            List<Color> colorsList = TopTwoColorMap();
            if (seriesNames.Count > maxNumberOfElements)
            {
                seriesNames.RemoveRange(0, seriesNames.Count - maxNumberOfElements);
            }
            if (dataPoints.Count > maxNumberOfElements)
            {
                dataPoints.RemoveRange(0, dataPoints.Count - maxNumberOfElements);
            }

			var barChart = new MindFusion.Charting.WinForms.BarChart();
			barChart.BarType = BarType.Bar;
			barChart.BarSeriesLayout = BarSeriesLayout.Clustered;
			barChart.Horizontal = false;

            int sizeWidth = 350, sizeHeight = 325;

            barChart.Size = new Size(sizeWidth, sizeHeight);
            barChart.BackColor = Color.White;
			barChart.ResizeType = ResizeType.Fill;
			barChart.BorderType = BorderType.Etched;
			barChart.BarWidth = 750;
			barChart.Offset = 350;
			barChart.ChartMargins = new MindFusion.Charting.Margins(7, 10, 15, 0);

			BrushCollection colorBrush = new BrushCollection();
			foreach (Color color in colorsList)
			{
				colorBrush.Add(new MindFusion.Drawing.SolidBrush(color));
			}
			barChart.ChartBrushes = colorBrush;

			var topLabels=new List<string>();
			foreach (var item in dataPoints)
			{
				topLabels.Add(item.ToString() ?? "");
			}

			barChart.TopLabels = topLabels;
			barChart.TopLabelFormat = MindFusion.Charting.NumberFormat.General;
			barChart.TopLabelType = MindFusion.Charting.LabelType.Value;

			barChart.TitleText = title;
			barChart.Data.Clear();
			barChart.Data.Add(dataPoints);

			barChart.XLabels = seriesNames;

			barChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
			barChart.XAxisSettings.AxisLength = 200;
			barChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.General;
			barChart.XAxisSettings.LabelOffset = 10;

			barChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
			barChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Linear;
			barChart.YAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.General;
			barChart.YAxisSettings.MinValue = 0;
			barChart.YAxisSettings.AxisLength = 230;
			// Fixed 50 of headroom over the largest value. Max throws on an empty list.
			barChart.YAxisSettings.MaxValue = dataPoints.Max() + 50;
			barChart.YAxisSettings.DivMarkerLength = 5;

			barChart.GridType = GridType.Both;
			barChart.BorderType = BorderType.Etched;

            // Uses the normal-size image helper rather than the bigger one.
            Bitmap chartImage = GetChartImage(barChart, extraChartSettingsReportModernization);

			barChart.Dispose();

			return chartImage;
		}

        /// <summary>
        /// Renders large horizontal percentage bars from a key-sorted map of labels to percentages.
        /// When report modernization is enabled, settings are supplied and is3D is false, the work
        /// is handed to ReportModernUtil and this method returns early. In every other case,
        /// including 3D, it falls through to the MindFusion rendering below.
        /// </summary>
        public static Bitmap BarChartPercentBigger(SortedDictionary<string, double> items, string title, string subTitle
            , bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    //use the code for report modernization instead.

                    if (is3D)
                    {
                        //not supported in the report modernization, we only support 2D.
                    }
                    else
                    {
                        //convert all to int.

                        SortedDictionary<string, int> itemsInt = new SortedDictionary<string, int>();

                        foreach (var item in items)
                        {
                            // The cast truncates toward zero, so 42.7 becomes 42 in the modernized
                            // chart.
                            itemsInt.Add(item.Key, (int)item.Value);
                        }

                        // The percent sign is passed as a suffix so the modernized chart labels
                        // the values as percentages.
                        return ReportModernUtil.BarChartBiggerReportModernization(itemsInt, title, subTitle, "", is3D, chartSettings, extraChartSettingsReportModernization, "", "%");
                    }
                }
            }

            // One color per item, so the palette length follows the item count.
            List<Color> colorsList = BuildColorMapping(items.Count, is3D, chartSettings);

			MindFusion.Charting.WinForms.BarChart barChart = new MindFusion.Charting.WinForms.BarChart();
			barChart.BackColor = Color.White;
			if (is3D)
            {
			    barChart.BarType = BarType.Cylinder;
                barChart.Depth3D = 36.0f;
            }
            else
            {
                barChart.BarType = BarType.Bar;
            }
            MindFusion.Charting.Margins margins = new MindFusion.Charting.Margins(75.0f, 3.0f, 75.0f, 0.0f);
			barChart.ChartMargins = margins;

			//calculate new height based on the number of elements..
			int width = 1920; int height = 0;

            // The Y axis gives 26 pixels per bar, tripled for the large canvas. For example, four
            // items give 312.
            int calculatedHeight = (items.Count * 26 * 3);

            // The canvas gives 35 pixels per bar plus 50, tripled below. Four items give (140 +
            // 50) * 3 = 570.
            int newElementHeight = (items.Count * 35) + 50; 

            //3 times the padding.."
            newElementHeight *= 3;

            height = newElementHeight;

            if (items.Count == 0)
            {
                // With no items the height would otherwise be 150, so a fixed 270 leaves room for
                // the title and axes.
                height = 270;
            }


            barChart.Horizontal = true;
			barChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Linear;
			barChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
			barChart.XAxisSettings.AxisDelta = 10.0;
			barChart.XAxisSettings.DrawZero = true;
			barChart.SortOrder = MindFusion.Charting.SortOrder.Descending;
			barChart.ResizeType = ResizeType.Fill;

			barChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.General;
			barChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
			barChart.YAxisSettings.RotationAngle = 45;
			barChart.YAxisSettings.AxisLength = calculatedHeight;


            barChart.XAxisSettings.AxisLength = 960;
			barChart.XAxisSettings.DivMarkerLength = 15;

			barChart.GridType = GridType.VertScale;
			barChart.BorderType = BorderType.Etched;
			barChart.XAxisSettings.NumberFormat = NumberFormat.General;

			List<double> values = new List<double>();
			List<string> keys = new List<string>();
			List<string> topLabels = new List<string>();

			if (items == null)
			{
				items.Add("", 0);
			}

			// Fills the key, value and label lists in the map's ascending key order. Each label is
			// the raw double followed by "%".
			foreach (KeyValuePair<string, double> item in items)
			{
				keys.Add(item.Key);
				values.Add(item.Value);
				topLabels.Add(item.Value.ToString() + "%");
			}
			// All three lists and the colors are reversed together, which keeps every key matched
			// with its value, label and color.
			topLabels.Reverse();
			keys.Reverse();
			values.Reverse();

			colorsList.Reverse();

			// The value axis is fixed at 0 to 100 with a tick every 10, so inputs are expected as
			// percentages, not fractions.
			barChart.XAxisSettings.MaxValue = 100;

			BrushCollection colorBrush = new BrushCollection();
			foreach (Color color in colorsList)
				colorBrush.Add(new MindFusion.Drawing.SolidBrush(color));
			barChart.ChartBrushes = colorBrush;

			barChart.Data = values;
			barChart.YLabels = keys;		
			// One Y-axis unit per bar, so each bar gets its own slot.
			barChart.YAxisSettings.MaxValue = values.Count;
			barChart.YAxisSettings.MinValue = 00;
			barChart.Size = new Size(width, height);
			barChart.TopLabelType = LabelType.CustomText;
			barChart.TopLabels = topLabels;
            if (is3D)
            {
                barChart.TopLabelOffset = 30;
            }
            else
            {
                // A 2D bar only needs a 4-pixel gap, while the 3D cylinder needs 30 to clear its
                // depth.
                barChart.TopLabelOffset = 4;
            }
			barChart.TopLabelBorder = Border.Weighted;

			if (!string.IsNullOrEmpty(title))
			{
				// The subtitle is set only inside this branch, so it is dropped when the title is
				// empty.
				barChart.TitleText = title;
                barChart.SubTitleText = subTitle;
            }
			Bitmap chartImage = GetChartImageBigger(barChart, extraChartSettingsReportModernization);
			barChart.Dispose();

			return chartImage;
		}

        /// <summary>
        /// Normal-size, 640-pixel-wide version of the percentage bar chart. It is always 2D and
        /// never hands off to the modernized renderer. Its data, label and color handling is the
        /// same as the bigger variant.
        /// </summary>
        public static Bitmap BarChartPercent(SortedDictionary<string, double> items, string title, string subTitle
            , ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {

            List<Color> colorsList = BuildColorMapping(items.Count, false, chartSettings);

			MindFusion.Charting.WinForms.BarChart barChart = new MindFusion.Charting.WinForms.BarChart();
			barChart.BackColor = Color.White;
			barChart.BarType = BarType.Bar;
            MindFusion.Charting.Margins margins = new MindFusion.Charting.Margins(25.0f, 1f, 25.0f, 0.0f);
			barChart.ChartMargins = margins;

			//calculate new height based on the number of elements..
            int width = 640; int height = 0;

			// At 26 pixels per bar, four items give 104, scaled to 98.8 on the axis below.
			int calculatedHeight = items.Count * 26;

            // Canvas height is 35 pixels per bar plus 50, for example 190 for four items. An empty
            // map uses 90 instead.
            int newElementHeight = (items.Count * 35) + 50;
            height = newElementHeight;

            if (items.Count == 0)
			{
                height = 90;
			}

			barChart.Horizontal = true;
			barChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Linear;
			barChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
			barChart.XAxisSettings.AxisDelta = 10.0;
			barChart.XAxisSettings.DrawZero = true;
			barChart.SortOrder = MindFusion.Charting.SortOrder.Descending;
			barChart.ResizeType = ResizeType.Fill;

			barChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.General;
			barChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
			barChart.YAxisSettings.RotationAngle = 45;
			barChart.YAxisSettings.AxisLength = calculatedHeight * 0.95f;
			barChart.XAxisSettings.AxisLength = 380;
			barChart.XAxisSettings.DivMarkerLength = 5;

			barChart.GridType = GridType.VertScale;
			barChart.BorderType = BorderType.Etched;
			barChart.XAxisSettings.NumberFormat = NumberFormat.General;

			List<double> values = new List<double>();
			List<string> keys = new List<string>();
			List<string> topLabels = new List<string>();

			if (items == null)
			{
				items.Add("", 0);
			}

			foreach (KeyValuePair<string, double> item in items)
			{
				keys.Add(item.Key);
				values.Add(item.Value);
				topLabels.Add(item.Value.ToString() + "%");
			}
			topLabels.Reverse();
			keys.Reverse();
			values.Reverse();

			colorsList.Reverse();

			barChart.XAxisSettings.MaxValue = 100;

			BrushCollection colorBrush = new BrushCollection();
			foreach (Color color in colorsList)
				colorBrush.Add(new MindFusion.Drawing.SolidBrush(color));
			barChart.ChartBrushes = colorBrush;

			barChart.Data = values;
			barChart.YLabels = keys;		
			barChart.YAxisSettings.MaxValue = values.Count;
			barChart.YAxisSettings.MinValue = 00;
			barChart.Size = new Size(width, height);
			barChart.TopLabelType = LabelType.CustomText;
			barChart.TopLabels = topLabels;

			// A one-pixel offset keeps the percentage labels close to the bar ends at this small
			// size.
			barChart.TopLabelOffset = 1;

			barChart.TopLabelBorder = Border.Weighted;

			if (!string.IsNullOrEmpty(title))
			{
				barChart.TitleText = title;
                barChart.SubTitleText = subTitle;
            }
			// Passes the modernization settings on to the normal-size image helper.
			Bitmap chartImage = GetChartImage(barChart, extraChartSettingsReportModernization);
			barChart.Dispose();

			return chartImage;
		}

		/// <summary>
		/// Pie chart of the entries chosen by TopFive, plus one "Other" slice built from what the
		/// Other helper returns. Slice values are percentages of the sum of all entries, so they
		/// add up to about 100 whatever the raw counts are.
		/// </summary>
		public static Bitmap PieChartTopFiveBigger(Dictionary<string, int> items, string title, string subTitle, bool is3D, ChartSettings chartSettings)
		{
			Dictionary<string, int> itemsDic = items;
			int totalSum = TotalSum(itemsDic);

			List<Color> colorsList = new List<Color>();
			Dictionary<string, int> topFiveItems = TopFive(itemsDic);
			Dictionary<string, int> other = Other(topFiveItems, itemsDic);
			// The five-color palette replaces the empty list created above.
			colorsList = TopFiveColorMap();

			var pieChart = new MindFusion.Charting.WinForms.PieChart();
			pieChart.PieMargins = 37;
			if (is3D)
			{
				pieChart.PieType = PieType.Pie3D;
				pieChart.Pie3DThickness = 8;
			}
			else
			{
				pieChart.PieType = PieType.Standart;
			}
			pieChart.BackColor = Color.White;
			pieChart.BorderType = BorderType.Etched;
			pieChart.PointerLength = 15;

			int width = 1920, height = 900;

			//Can do a calculation to get the proper bar height/width instead of sending it in.
			int otherSum = TotalSum(other);

            List<double> values = new List<double>();
			List<string> labels = new List<string>();

			// Computed in double, so a zero total does not raise a divide-by-zero exception.
			double otherPercentage = ((double)otherSum / (double)totalSum);

			foreach (KeyValuePair<string, int> item in topFiveItems)
			{
				double percentage = ((double)item.Value / (double)totalSum);
				// Rounds to three decimals before scaling, giving one decimal place in percent.
				// For example, 37 of 120 is 0.3083, which rounds to 0.308 and becomes 30.8.
				double percentCalculated = 100 * (double)(Math.Round(percentage, 3));
				values.Add(percentCalculated);
				string legendLabel = item.Key;
				// The legend shows the key with its rounded percentage, for example "Web (30.8%)
				// ".
				labels.Add(legendLabel + " (" + (percentCalculated).ToString() + "%) ");
			}
			// The "Other" slice and its legend entry are added only when the remaining entries
			// carry a nonzero share.
			if (otherPercentage != 0)
			{
				var percentCalculated = 100 * (Math.Round(otherPercentage, 3));
				values.Add(percentCalculated);
				// The "Other" caption is looked up through IL8NHelper, with "Other" given as the
				// fallback text.
				labels.Add(IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (percentCalculated).ToString() + "%) ");
			}

			pieChart.Data.Clear();
			BrushCollection colorBrush = new BrushCollection();

			
			foreach (Color color in colorsList)
			{
                if (is3D)
                {
					colorBrush.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue,color)));
				}else{
					colorBrush.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }
			pieChart.ChartBrushes = colorBrush;

			pieChart.Data = values;

			pieChart.LegendPosition = Position.Bottom;
			pieChart.LegendLabels = labels;
			// Outer labels show the series, while the legend holds the percentage text on a bottom
			// row that is near-aligned.
			pieChart.OuterLabelType = LabelType.Series;
			pieChart.LegendAlignment = Alignment.Near;
			pieChart.StartAngle = 45;

			pieChart.Size = new Size(width, height);

			if (!string.IsNullOrEmpty(title))
			{
				pieChart.TitleText = title;
			}
			if (!string.IsNullOrEmpty(subTitle))
			{
				pieChart.SubTitleText = subTitle;
			}

			// Renders through the bigger pie helper, then disposes the control once the bitmap
			// exists.
			Bitmap chartImage = GetPieChartImageBigger(pieChart, false);

			pieChart.Dispose();

			return chartImage;
		}

		/// <summary>
		/// Same as the top-five pie, but uses the entries chosen by FirstSix with a six-color
		/// palette. The canvas is square, 900 by 900, with a margin that depends on 2D or 3D. The
		/// labels are used both for the legend and for the outer slice labels.
		/// </summary>
		public static Bitmap PieChartTopSixBigger(Dictionary<string, int> items, string title, string subTitle, bool is3D, ChartSettings chartSettings)
		{
			Dictionary<string, int> itemsDic = items;
			int totalSum = TotalSum(itemsDic);
			
			List<Color> colorsList = new List<Color>();
			Dictionary<string, int> topSixItems = FirstSix(itemsDic);
			Dictionary<string, int> other = Other(topSixItems, itemsDic);
			colorsList = TopSixColorMap();

			var pieChart = new MindFusion.Charting.WinForms.PieChart();
			if (is3D)
			{
				pieChart.PieType = PieType.Pie3D;
				pieChart.Pie3DThickness = 8;
				// 3D pies get a slightly smaller margin of 70, against 75 for flat pies.
				pieChart.PieMargins = 70;
			}
			else
			{
				pieChart.PieType = PieType.Standart;
				pieChart.PieMargins = 75;
			}
			pieChart.BackColor = Color.White;
			pieChart.BorderType = BorderType.Etched;
			pieChart.PointerLength = 15;

			int width = 900, height = 900;

			//Can do a calculation to get the proper bar height/width instead of sending it in.
			int otherSum = TotalSum(other);

			List<double> values = new List<double>();
			List<string> labels = new List<string>();

			double otherPercentage = ((double)otherSum / (double)totalSum);

			foreach (KeyValuePair<string, int> item in topSixItems)
			{
				double percentage = ((double)item.Value / (double)totalSum);
				// Same rounding as the top-five chart: 1 of 3 is 0.333, which becomes 33.3.
				double percentCalculated = 100 * (double)(Math.Round(percentage, 3));
				values.Add(percentCalculated);
				string legendLabel = item.Key;
				labels.Add(legendLabel + " (" + (percentCalculated).ToString() + "%) ");
			}
			if (otherPercentage != 0)
			{
				var percentCalculated = 100 * (Math.Round(otherPercentage, 3));
				values.Add(percentCalculated);
				labels.Add(IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (percentCalculated).ToString() + "%) ");
			}

			pieChart.Data.Clear();
			BrushCollection colorBrush = new BrushCollection();
			foreach (Color color in colorsList)
			{
				if (is3D)
				{
					colorBrush.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
				}
				else
				{
					colorBrush.Add(new MindFusion.Drawing.SolidBrush(color));
				}
            }
			pieChart.ChartBrushes = colorBrush;

			pieChart.Data = values;

			pieChart.LegendColumns = 0;
			pieChart.LegendPosition = Position.Bottom;
			pieChart.LegendLabels = labels;
			// The same percentage labels are drawn beside each slice as well as in the legend.
			pieChart.OuterLabels = labels;
			pieChart.LegendAlignment = Alignment.Near;
			pieChart.StartAngle = 45;

			// Width and height are passed in swapped order, but both are 900, so the chart stays
			// square.
			pieChart.Size = new Size(height, width);

			if (!string.IsNullOrEmpty(title))
			{
				pieChart.TitleText = title;
			}

			if (!string.IsNullOrEmpty(subTitle))
			{
				pieChart.SubTitleText = subTitle;
			}

            Bitmap chartImage = GetPieChartImageBigger(pieChart, false);
			pieChart.Dispose();

			return chartImage;
		}

    }

}
