/*
 * Renders pie charts of named counts as Bitmaps, using the MindFusion WinForms PieChart, for use
 * in reports. Most overloads compute each slice as that key's share of TotalSum of the dictionary,
 * rounded to three decimals and shown as a percent with one decimal place. The top-five and
 * top-six variants chart only the entries returned by TopFive or FirstSix, and add a localized
 * "Other" slice for the remainder from Other. The remaining variants chart every entry. Every
 * method builds a fresh chart, fills its data, labels and brushes, renders it through
 * GetPieChartImage or GetPieChartImageBigger, and disposes the chart before returning the image.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using System.Drawing.Imaging;
using Independentsoft.Office.Word;
using NetworkAssessment.style;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Draws a small flat chart of the five entries chosen by TopFive plus an "Other" slice.
        /// The legend sits at the bottom and lists the names, and the outer labels show the values.
        /// </summary>
        public static Bitmap PieChartTopFive(Dictionary<String, int> items, String title, String subTitle)
        {
            Dictionary<String, int> itemsDict = items;
            // The sum of all entries, not only the top five, is the denominator for every slice,
            // so the chosen slices and "Other" together come to about 100 percent.
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            Dictionary<String, int> topFive = TopFive(itemsDict);
            // Other is given both the selection and the full dictionary, and its sum becomes the
            // "Other" slice, so it must be computed from the same items that gave dictSum.
            Dictionary<String, int> theRest = Other(topFive, itemsDict);
            // The brushes come from this fixed map and are not tied to how many slices are built.
            colors = TopFiveColorMap();

            //setup the chart 
            PieChart pieChart = new PieChart();
            pieChart.PieMargins = 12;
            pieChart.PieType = MindFusion.Charting.PieType.D2;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.BorderType = MindFusion.Charting.WinForms.BorderType.Thin;
            pieChart.PointerLength = 5;
            // Size is built below as (height, width), so the variable named height is the
            // horizontal size and the image is 640 wide by 300 tall.
            int width = 300;
            int height = 640;

            // This section intelligently adds an "other" value if the other calculated value is greater than 0.
            int theRestSum = TotalSum(theRest);
            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();
            // This is the remainder's share as a fraction. For example, a remainder of 30 out of a
            // total of 120 gives 0.25, which becomes a 25 percent "Other" slice.
            double otherPercentageDouble = (theRestSum / (double)dictSum);

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in topFive)
            {
                // The cast to double avoids integer division, which would give 0 for every entry
                // smaller than the total.
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                // Rounding to three decimals before multiplying gives a percent with one decimal
                // place. For example, 37 of 120 is 0.30833, which rounds to 0.308 and then becomes
                // about 30.8.
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                String label = entry.Key;
                // The slice's percent is added to the legend text. For example, a key "A" gives
                // the label "A (30.8%) " with a trailing space.
                pieLabels.Add(label + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            // If there is more than zero of the remaining values, add it to the end of the pie.
            if (otherPercentageDouble != 0)
            {
                // Add value to chart
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(otherPercentageDouble, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                // Add label to chart
                pieLabels.Add(IL8N.IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            // The chart's existing Data collection is cleared before pieData replaces it below.
            pieChart.Data.Clear();

            // Each colour is wrapped in a MindFusion solid brush in map order, so the first brush
            // goes with the first slice added above.
            MindFusion.Drawing.BrushCollection brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            pieChart.ChartBrushes = brushCollection;
            pieChart.Data = pieData;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendLabels = pieLabels;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Values;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            // The arguments are passed in (height, width) order, so this yields a 640 by 300
            // image.
            pieChart.Size = new System.Drawing.Size(height, width);
            // A null or empty title leaves the chart's TitleText as it was, with no blank title
            // line set. The subtitle below follows the same rule.
            if (!string.IsNullOrEmpty(title))
            {
                pieChart.TitleText = title;
            }

            if (!string.IsNullOrEmpty(subTitle))
            {
                pieChart.SubTitleText = subTitle;
            }
            
            // The image has to be rendered before Dispose. Disposing first would leave a chart
            // that can no longer be drawn.
            Bitmap toReturn = GetPieChartImage(pieChart);
            pieChart.Dispose();
            return toReturn;
        }

        /// <summary>
        /// Works like the top-five chart, but uses the first six entries from FirstSix with the
        /// six-colour map. It draws a 300 by 300 image with wider pie margins, and puts the
        /// name-and-percent text on the outer labels as well as in the legend.
        /// </summary>
        public static Bitmap PieChartTopSix(Dictionary<String, int> items, String title, String subTitle)
        {
            Dictionary<String, int> itemsDict = items;
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            Dictionary<String, int> topSix = FirstSix(itemsDict);
            // The remainder comes from the six selected entries, so the "Other" slice covers only
            // entries beyond those six.
            Dictionary<String, int> theRest = Other(topSix, itemsDict);
            colors = TopSixColorMap();

            //setup the chart 
            PieChart pieChart = new PieChart();
            // These margins are wider than the 12 used in the top-five chart, which leaves space
            // around the pie for the longer outer labels set below.
            pieChart.PieMargins = 43;
            pieChart.PieType = MindFusion.Charting.PieType.D2;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.BorderType = MindFusion.Charting.WinForms.BorderType.Thin;
            pieChart.PointerLength = 5;
            int width = 300;
            int height = 300;

            // This section intelligently adds an "other" value if the other calculated value is greater than 0.
            int theRestSum = TotalSum(theRest);
            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();
            double otherPercentageDouble = (theRestSum / (double)dictSum);

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in topSix)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                String label = entry.Key;
                pieLabels.Add(label + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            // If there is more than zero of the remaining values, add it to the end of the pie.
            if (otherPercentageDouble != 0)
            {
                // Add value to chart
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(otherPercentageDouble, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                // Add label to chart
                pieLabels.Add(IL8N.IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            pieChart.Data.Clear();

            MindFusion.Drawing.BrushCollection brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            pieChart.ChartBrushes = brushCollection;
            pieChart.Data = pieData;
            // LegendColumns is set to 0 only in this method. The other charts leave the legend
            // column count as the chart has it.
            pieChart.LegendColumns = 0;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendLabels = pieLabels;
            // The outer labels get the same list as the legend, so each slice shows its name and
            // percent, not just the value.
            pieChart.OuterLabels = pieLabels;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            // This method passes (width, height) in the Size order. Both values are 300, so the
            // image is square either way.
            pieChart.Size = new System.Drawing.Size(width,height);
            if (!string.IsNullOrEmpty(title))
            {
                pieChart.TitleText = title;
            }

            if (!string.IsNullOrEmpty(subTitle))
            {
                pieChart.SubTitleText = subTitle;
            }

            // The chart is rendered through GetPieChartImage and then disposed, in the same order
            // as the other methods.
            Bitmap toReturn = GetPieChartImage(pieChart);
            pieChart.Dispose();

            return toReturn;
        }

        /// <summary>
        /// Larger top-five chart. The globalWidth and globalHeight arguments are each scaled by three, and the look can
        /// be switched between 2D and 3D. When defaulColor is false, the two-colour map is used
        /// instead of the five-colour one.
        /// </summary>
        public static Bitmap PieChartTopFiveBigger(Dictionary<String, int> items, String title, String subTitle, int globalWidth, int globalHeight, bool defaulColor = true, bool doChart3D = false, ChartSettings chartAlpha = null)
        {
            Dictionary<String, int> itemsDict = items;
            // The total of the full dictionary is the denominator for both the five chosen slices
            // and the "Other" slice.
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            Dictionary<String, int> topFive = TopFive(itemsDict);
            Dictionary<String, int> theRest = Other(topFive, itemsDict);

            PieChart pieChart = new PieChart();

            // The default five-colour map is used unless the caller passes defaulColor false,
            // which selects the two-colour map.
            if (defaulColor)
            {
                colors = TopFiveColorMap();
            }
            else
                colors = TopTwoColorMap();


            //setup the chart 

            if (doChart3D)
            {
                // In 3D, a pie thickness of 8 is set. The 2D branch leaves the thickness unset.
                pieChart.PieType = MindFusion.Charting.PieType.D3;
                pieChart.Pie3DThickness = 8;
            }
            else
            {
                pieChart.PieType = MindFusion.Charting.PieType.D2;
            }
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.BorderType = MindFusion.Charting.WinForms.BorderType.Thin;
            // The pointer length is 15 here, not the 5 used by the small charts, which fits the
            // scaled image size.
            pieChart.PointerLength = 15;
            // Because Size is built as (height, width), globalWidth ends up horizontal and globalHeight vertical. For
            // example, globalWidth=200 and globalHeight=100 give a 600 by 300 image.
            int width = globalHeight*3;
            int height = globalWidth*3;
            // This section intelligently adds an "other" value if the other calculated value is greater than 0.
            int theRestSum = TotalSum(theRest);
            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();
            // The remainder fraction is compared with zero below, so an "Other" slice is added
            // only when the leftover entries sum to something other than 0.
            double otherPercentageDouble = (theRestSum / (double)dictSum);

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in topFive)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                String label = entry.Key;
                pieLabels.Add(label + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            // If there is more than zero of the remaining values, add it to the end of the pie.
            if (otherPercentageDouble != 0)
            {
                // Add value to chart
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(otherPercentageDouble, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                // Add label to chart
                pieLabels.Add(IL8N.IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            pieChart.Data.Clear();

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                if (doChart3D)
                {
                    // The alpha channel is applied only in 3D, using the caller's ChartSettings
                    // or, when chartAlpha is null, a new default ChartSettings. Color.FromArgb
                    // replaces the colour's alpha and throws ArgumentException if colorAlphaValue
                    // is outside 0 to 255.
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb((chartAlpha ?? new ChartSettings()).colorAlphaValue, color)));
                }
                else
                {
                    // Flat charts keep each map colour as it is, with no alpha applied.
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }

            pieChart.ChartBrushes = brushCollection;
            pieChart.Data = pieData;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendLabels = pieLabels;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Values;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            // Size gets (globalWidth*3, globalHeight*3), as the summary above describes.
            pieChart.Size = new System.Drawing.Size(height, width);
            if(!string.IsNullOrEmpty(title))
            {
                pieChart.TitleText = title;
            }

            if (!string.IsNullOrEmpty(subTitle))
            {
                pieChart.SubTitleText = subTitle;
            }

            // This variant renders through GetPieChartImageBigger instead of GetPieChartImage, as
            // do the other large charts.
            Bitmap toReturn = GetPieChartImageBigger(pieChart, false);
            pieChart.Dispose();

            return toReturn;
        }

        /// <summary>
        /// Top-five chart sized directly by globalWidth and globalHeight, with no scaling. Long names are shortened so
        /// the legend fits a small image.
        /// </summary>
        public static Bitmap PieChartTopFive(Dictionary<String, int> items, String title, String subTitle, int globalWidth, int globalHeight, bool defaulColor = true)
        {
            Dictionary<String, int> itemsDict = items;
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            // cutValue is the most characters of a name that the legend keeps. Longer names are
            // cut to their last 12 characters, with "..." in front.
            int cutValue = 12;
            Dictionary<String, int> topFive = TopFive(itemsDict);
            Dictionary<String, int> theRest = Other(topFive, itemsDict);

            PieChart pieChart = new PieChart();

            if (defaulColor)
            {
                colors = TopFiveColorMap();
            }
            else
                colors = TopTwoColorMap();

            //setup the chart 
            pieChart.PieMargins = 1;
            pieChart.PieType = MindFusion.Charting.PieType.D2;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.BorderType = MindFusion.Charting.WinForms.BorderType.Thin;
            pieChart.PointerLength = 5;
            // As in the other top-five chart, the variables are swapped and then passed as
            // (height, width), so globalWidth is horizontal and globalHeight is vertical, with no
            // scaling.
            int width = globalHeight;
            int height = globalWidth;

            // This section intelligently adds an "other" value if the other calculated value is greater than 0.
            int theRestSum = TotalSum(theRest);
            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();
            double otherPercentageDouble = (theRestSum / (double)dictSum);

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in topFive)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                String label = entry.Key;
                if(label.Length > cutValue)
                {
                    // The end of the name is kept, not the start. For example,
                    // "workstation-finance01" has 21 characters, so Substring(9, 12) gives
                    // "on-finance01" and the label becomes "...on-finance01". A name of 12
                    // characters or fewer is not changed.
                    label = "..." + label.Substring((label.Length - cutValue),cutValue);
                }
                pieLabels.Add(label + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            // If there is more than zero of the remaining values, add it to the end of the pie.
            if (otherPercentageDouble != 0)
            {
                // Add value to chart
                double valueAsRoundedExpressedPercent = 100 * System.Math.Round(otherPercentageDouble, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                // Add label to chart
                pieLabels.Add(IL8N.IL8NHelper._getstring(APIcategory, "S1", "Other") + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            pieChart.Data.Clear();

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }

            pieChart.ChartBrushes = brushCollection;
            pieChart.Data = pieData;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendLabels = pieLabels;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Values;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            pieChart.Size = new System.Drawing.Size(height, width);
            if(!string.IsNullOrEmpty(title))
            {
                pieChart.TitleText = title;
            }

            if (!string.IsNullOrEmpty(subTitle))
            {
                pieChart.SubTitleText = subTitle;
            }
            Bitmap toReturn = GetPieChartImage(pieChart);
            pieChart.Dispose();

            return toReturn;
        }

        /// <summary>
        /// Charts every entry in the dictionary, with no top-N selection and no "Other" slice, on a
        /// 1920 by 750 image in 2D or 3D. It is the chart that GetStandardPieChartForStyle uses for
        /// the non-legacy qualities.
        /// </summary>
        public static Bitmap PieChartBigger(Dictionary<String, int> items, String title,bool is3D,ChartSettings chartSettings)
        {
            Dictionary<String, int> itemsDict = items;
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            // Exactly two entries use the two-colour map. Any other count gets a map built for
            // that many entries, with the 3D flag and settings passed along.
            if (itemsDict.Count == 2)
                colors = TopTwoColorMap();
            else
                colors = BuildColorMapping(itemsDict.Count, is3D, chartSettings);

            //setup the chart 
            PieChart pieChart = new PieChart();

            if (is3D)
            {
                pieChart.PieType = MindFusion.Charting.PieType.D3;
                pieChart.Pie3DThickness = 8;
            }
            else
            {
                pieChart.PieType = MindFusion.Charting.PieType.D2;
            }
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.PointerLength = 15;
            int width = 750;
            // Passed as (height, width), these give an image 1920 wide by 750 tall.
            int height = 1920;
            pieChart.PieMargins = 37;
            // The outer labels get the standard border in this chart.
            pieChart.OuterLabelBorder = MindFusion.Charting.Border.Standard;

            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in itemsDict)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 0;
                // When every value is 0, dictSum is 0 and 0/0.0 is NaN. This check turns each such
                // slice into 0 instead of passing NaN to the chart. For example, {A:0, B:0} gives
                // two 0 slices labelled "A (0%) " and "B (0%) ".
                if (valueAsDecimalPercentage.ToString() == "NaN")
                    valueAsRoundedExpressedPercent = 0;
                else
                    valueAsRoundedExpressedPercent = 100 * Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                pieLabels.Add(entry.Key + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                if (is3D)
                {
                    // In 3D, chartSettings supplies the alpha for every brush, including those
                    // from the two-colour map.
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }


            pieChart.ChartBrushes = brushCollection;
            // The brushes are set before the data here. The data is cleared and then replaced with
            // the computed percentages.
            pieChart.Data.Clear();
            pieChart.Data = pieData;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Values;
            pieChart.LegendLabels = pieLabels;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            // Slices are drawn counter-clockwise from the 45-degree start angle, and values inside
            // the slices are formatted as integers.
            pieChart.SortOrder = SortOrder.CounterClockwise;
            pieChart.InnerLabelFormat = MindFusion.Charting.NumberFormat.Integer;
            pieChart.Size = new System.Drawing.Size(height, width);
            if (!string.IsNullOrEmpty(title))
                pieChart.TitleText = title;
            // The image is rendered before the chart is disposed, and the Bitmap is returned to
            // the caller, who then owns it.
            Bitmap toReturn = GetPieChartImageBigger(pieChart, false);
            pieChart.Dispose();

            return toReturn;
        }

        /// <summary>
        /// Picks the pie chart variant from the report style's chart quality. Legacy uses the small
        /// flat PieChart. Standard2D uses PieChartBigger in 2D. Any other quality value uses
        /// PieChartBigger in 3D.
        /// </summary>
        public static Bitmap GetStandardPieChartForStyle(Dictionary<string, int> items, string title, IReportStyle style)
        {
            var quality = style.GetChartQuality();
            if (quality == IReportStyle.ChartQuality.Legacy)
            {
                return ChartsAndGraphs.PieChart(items, title);
            }
            else if (quality == IReportStyle.ChartQuality.Standard2D)
            {
                // Only the non-legacy branches read the style's alpha value, which goes into the
                // ChartSettings passed to PieChartBigger.
                var settings = new ChartSettings(style.GetAlphaValue());
                return ChartsAndGraphs.PieChartBigger(items, title, false, settings);
            }
            else
            {
                var settings = new ChartSettings(style.GetAlphaValue());
                return ChartsAndGraphs.PieChartBigger(items, title, true, settings);
            }
        }

        /// <summary>
        /// A large chart like PieChartBigger, but with a fixed five-colour palette and with outer
        /// labels taken from the caller instead of being computed.
        /// </summary>
        public static Bitmap PieChartBiggerApplicationChanges(Dictionary<String, int> items, String title, bool is3D,ChartSettings chartSettings, List<string> outerLabelStrings)
        {
            Dictionary<String, int> itemsDict = items;
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            // The five colours are built through GetSystemDrawingColorFromHexAndChartSettings with
            // the same chartSettings, in this order. The first is a literal hex string and the
            // rest are the class's AppPie constants.
            colors.Add(GetSystemDrawingColorFromHexAndChartSettings("BD3231",chartSettings));
            colors.Add(GetSystemDrawingColorFromHexAndChartSettings(AppPieBlueHex,chartSettings));
            colors.Add(GetSystemDrawingColorFromHexAndChartSettings(AppPieOrangeHex,chartSettings));
            colors.Add(GetSystemDrawingColorFromHexAndChartSettings(AppPieGreenHex,chartSettings));
            colors.Add(GetSystemDrawingColorFromHexAndChartSettings(AppPieYellowHex,chartSettings));

            //setup the chart 
            PieChart pieChart = new PieChart();

            if (is3D)
            {
                pieChart.PieType = MindFusion.Charting.PieType.D3;
                pieChart.Pie3DThickness = 8;
            }
            else
            {
                pieChart.PieType = MindFusion.Charting.PieType.D2;
            }
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.PointerLength = 15;
            int width = 750;
            int height = 1920;

            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in itemsDict)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 0;
                if (valueAsDecimalPercentage.ToString() == "NaN")
                    valueAsRoundedExpressedPercent = 0;
                else
                    valueAsRoundedExpressedPercent = 100 * Math.Round(valueAsDecimalPercentage, 3);
                // Slices are added in the dictionary's enumeration order, and outerLabelStrings is
                // handed to the chart as given, with no reordering to match.
                pieData.Add(valueAsRoundedExpressedPercent);
                // Application changes use their own outer labels, not needing percents
                pieLabels.Add(entry.Key);
            }

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                if (is3D)
                {
                    // In 3D, FromArgb sets the alpha channel to colorAlphaValue again, overwriting
                    // whatever alpha the hex helper gave each colour.
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
                }
            }


            pieChart.ChartBrushes = brushCollection;
            pieChart.Data.Clear();
            pieChart.Data = pieData;
            // With OuterLabelType set to None, the chart does not compute outer labels, and the
            // caller's outerLabelStrings appear around the pie.
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.None;
            pieChart.OuterLabels = outerLabelStrings;
            pieChart.StartAngle = 45;
            pieChart.SortOrder = SortOrder.CounterClockwise;
            pieChart.InnerLabelFormat = MindFusion.Charting.NumberFormat.Integer;
            // Passed as (height, width), these give the same 1920 by 750 image as PieChartBigger.
            pieChart.Size = new System.Drawing.Size(height, width);
            if (!string.IsNullOrEmpty(title))
                pieChart.TitleText = title;
            Bitmap toReturn = GetPieChartImageBigger(pieChart, false);
            pieChart.Dispose();

            return toReturn;
        }
        /// <summary>
        /// The legacy chart: all entries, always flat, on a 640 by 250 image. It is the chart
        /// GetStandardPieChartForStyle returns for the Legacy quality.
        /// </summary>
        public static Bitmap PieChart(Dictionary<String, int> items, String title)
        {
            Dictionary<String, int> itemsDict = items;
            int dictSum = TotalSum(itemsDict);
            List<Color> colors = new List<Color>();
            // The colour mapping gets a new default ChartSettings and the flat flag, so no alpha
            // is applied here.
            if(itemsDict.Count == 2)
                colors = TopTwoColorMap();
            else
                colors = BuildColorMapping(itemsDict.Count,false,new ChartSettings());

            //setup the chart 
            PieChart pieChart = new PieChart();

            pieChart.PieType = MindFusion.Charting.PieType.D2;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.PointerLength = 12;
            int width = 250;
            int height = 640;
            // Fixed chart margins are used in place of the PieMargins set by the other methods.
            var marg = new MindFusion.Charting.Margins(12, 0, 12,16);
            pieChart.ChartMargins = marg;
            pieChart.OuterLabelBorder = MindFusion.Charting.Border.Standard;

            List<double> pieData = new List<double>();
            List<String> pieLabels = new List<string>();

            // Build the selected section of the pie
            foreach (KeyValuePair<String, int> entry in itemsDict)
            {
                double valueAsDecimalPercentage = (entry.Value / (double)dictSum);
                double valueAsRoundedExpressedPercent = 0;
                // As in PieChartBigger, a zero total gives NaN, and such slices are charted as 0.
                if (valueAsDecimalPercentage.ToString() == "NaN")
                    valueAsRoundedExpressedPercent = 0;
                else
                    valueAsRoundedExpressedPercent = 100 * Math.Round(valueAsDecimalPercentage, 3);
                pieData.Add(valueAsRoundedExpressedPercent);
                pieLabels.Add(entry.Key + " (" + (valueAsRoundedExpressedPercent.ToString()) + "%) ");
            }

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Color color in colors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }


            pieChart.ChartBrushes = brushCollection;
            pieChart.Data.Clear();
            pieChart.Data = pieData;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Values;
            pieChart.LegendLabels = pieLabels;
            pieChart.LegendPosition = MindFusion.Charting.Position.Bottom;
            pieChart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            pieChart.StartAngle = 45;
            pieChart.SortOrder = SortOrder.CounterClockwise;
            pieChart.InnerLabelFormat = MindFusion.Charting.NumberFormat.Integer;
            // With the arguments in (height, width) order, the image is 640 wide by 250 tall.
            pieChart.Size = new System.Drawing.Size(height,width);
            if(!string.IsNullOrEmpty(title))
                pieChart.TitleText = title;
            Bitmap toReturn = GetPieChartImage(pieChart);
            pieChart.Dispose();

            return toReturn;
        }
        /// <summary>
        /// Charts the caller's values as they are, with no totals, percentages or selection. The
        /// legend names, outer labels and Word colour list all come from the caller.
        /// </summary>
        public static Bitmap PieChart(List<Int32> ChartValues, List<String> LegendName, List<String> OuterNames, List<Independentsoft.Office.Word.Color> colorMap)
        {
            List<Independentsoft.Office.Word.Color> colors = colorMap;

            //setup the chart 
            PieChart pieChart = new PieChart();

            pieChart.PieType = MindFusion.Charting.PieType.D2;
            pieChart.BackColor = System.Drawing.Color.White;
            pieChart.BorderType = MindFusion.Charting.WinForms.BorderType.Thin;
            pieChart.PointerLength = 7;
            // Only the width is set here. The height stays as the chart has it.
            pieChart.Width = 640;

            var brushCollection = new MindFusion.Drawing.BrushCollection();
            foreach (Independentsoft.Office.Word.Color color in colors)
            {
                // Each Word colour is converted through its SystemColor, keeping the order of
                // colorMap.
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color.SystemColor));
            }

            pieChart.ChartBrushes = brushCollection;
            // The raw counts are passed straight to the chart, so any percentages must already be
            // part of the caller's label strings.
            pieChart.Data = ChartValues;
            pieChart.LegendLabels = LegendName;
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.None;
            pieChart.OuterLabels = OuterNames;
            pieChart.LegendBorderMargin = 1;
            Bitmap toReturn = GetPieChartImage(pieChart);
            pieChart.Dispose();
            return toReturn;
        }
    }
}
