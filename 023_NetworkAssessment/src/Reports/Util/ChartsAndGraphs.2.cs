/*
 * Renders keyed numeric data as horizontal MindFusion bar charts and returns each as a Bitmap for
 * report pages. Every method follows the same path: pick colours with BuildColorMapping, configure
 * a BarChart, turn the dictionary into three parallel lists (bar values, shortened category
 * labels, value labels), reverse those lists and the colours together, size the chart from the
 * item count, then render through GetChartImage or GetChartImageBigger and dispose the chart. The
 * "Bigger" variants work at triple scale (1920 wide instead of 640, heights multiplied by 3). When
 * report modernization is on, extra settings are supplied and the chart is flat, they hand off to
 * ReportModernUtil instead.
 */
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LabelType = MindFusion.Charting.LabelType;

namespace NetworkAssessment.Reports.Util
{
    /**
     * This class is used to create charts and graphs
     */
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Builds a large horizontal bar chart from integer counts keyed by label; items must not
        /// be empty because intData.Max() throws on an empty list. The modernized renderer is used
        /// only when the global switch is on, extra settings are given and is3D is false; a 3D
        /// request always takes the MindFusion path even with modernization enabled.
        /// </summary>
        public static Bitmap BarChartBigger(SortedDictionary<string, int> items, string title, string subTitle, string xAxis, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    if (is3D == false)
                    {
                        return ReportModernUtil.BarChartBiggerReportModernization(items, title, subTitle, xAxis, is3D, chartSettings, extraChartSettingsReportModernization, "", "");
                    }
                }
            }

            // Colours are built for every item up front so the brush list can be reversed in step
            // with the data lists later.
            List<Color> colors = BuildColorMapping(items.Count, is3D, chartSettings);
            
            
            // Keys longer than this are cut and given "..."; an IncreaseMaxTextLength of -1 in the
            // extra settings means keep the default of 28.
            int maxTextLength = 28;
            if (extraChartSettingsReportModernization != null)
            {
                if (extraChartSettingsReportModernization.IncreaseMaxTextLength != -1)
                {
                    maxTextLength = extraChartSettingsReportModernization.IncreaseMaxTextLength;
                }
            }


            BarChart chart = new BarChart();
            // The 180 left margin leaves room for the rotated category labels on the enlarged
            // canvas.
            chart.ChartMargins = new MindFusion.Charting.Margins(180f, 30f, 50f, 0f);
            chart.BackColor = Color.White;


            if (is3D)
            {
                chart.BarType = MindFusion.Charting.BarType.Column3D;
                // The 3D depth of 36 is why the top label offset below is 30 rather than 4, so
                // value labels clear the extruded bar face.
                chart.Depth3D = 36f;

            }
            else
            {
                chart.BarType = MindFusion.Charting.BarType.Column;
            }
            

            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AutoSizeAll;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.DropShadow;
            chart.SortOrder = MindFusion.Charting.SortOrder.Descending;

            // Horizontal layout puts the numeric scale on the X axis and the category names on the
            // Y axis, which is why X uses Value labels and Y uses Label labels.
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.TitleLabel = xAxis;

            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Label;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.YAxisSettings.LabelOffset = 6f;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Common;

            List<int> intData = new List<int>();
            List<string> labels1 = new List<string>();
            List<string> labels2 = new List<string>();
            // SortedDictionary enumerates keys in ascending order, so the three lists start out in
            // key order with index i of each describing the same item.
            foreach (string key in items.Keys)
            {
                int value = items[key];
                intData.Add(value);

                string relisedKey = key;
                // Example with the default limit of 28: a 35-character key becomes its first 28
                // characters plus "...", 31 characters in all; a key of exactly 28 stays as is.
                if (relisedKey.Length > maxTextLength)
                {
                    relisedKey = relisedKey.Substring(0, maxTextLength) + "...";
                }
                labels1.Add(relisedKey);
                labels2.Add(value.ToString());
            }

            // All three lists are reversed together so bar values, axis labels and value labels
            // stay matched by index; reversing only some of them would put labels on the wrong
            // bars.
            labels2.Reverse();
            labels1.Reverse();
            intData.Reverse();

            // The existing data is cleared before the new list is assigned.
            chart.Data.Clear();
            chart.Data = intData;

            chart.XAxisSettings.AxisLength = 960f;
            // Adding 40 to the largest value leaves headroom past the longest bar for its value
            // label, e.g. a maximum of 200 gives an axis ending at 240.
            chart.XAxisSettings.MaxValue = intData.Max() + 40;
            chart.XAxisSettings.DivMarkerLength = 15f;

            BrushCollection colorsInUse = new BrushCollection();

            // Colours are reversed like the data so each brush stays with the item it was built
            // for.
            colors.Reverse();
            foreach (Color color in colors)
            {
                if (is3D)
                {
                    // Only the 3D variant applies the configured alpha, giving translucent
                    // extruded bars; flat bars use the colours unchanged.
                    colorsInUse.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    colorsInUse.Add(new MindFusion.Drawing.SolidBrush(color));
                }

            }
            chart.ChartBrushes = colorsInUse;

            // Height grows 25 units per item plus a fixed block for titles (130 with a subtitle,
            // 100 without), then tripled; e.g. 10 items with a subtitle give (250 + 130) * 3 =
            // 1140.
            int height = 0;
            if (!String.IsNullOrEmpty(subTitle))
            {
                height = items.Count * 25 + 130;
                height = height * 3;
            }
            else
            {
                height = items.Count * 25 + 100;
                height = height * 3;
            }
            // With extra settings and neither title nor subtitle, the title space shrinks to 50,
            // so 10 items give (250 + 50) * 3 = 900.
            if (extraChartSettingsReportModernization != null)
            {
                if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
                {
                    height = items.Count * 25 + 50;
                    height = height * 3;
                }
            }

            int size = height;
            int width = 1920;

            chart.YLabels = labels1;
            // Y range runs from 0 to the bar count so each category gets exactly one slot.
            chart.YAxisSettings.MaxValue = intData.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(width, size);


            chart.TopLabelType = MindFusion.Charting.LabelType.Value;
            chart.TopLabels = labels2;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;
            chart.GridType = MindFusion.Charting.GridType.OppositeGrid;
            if (is3D)
            {
                chart.TopLabelOffset = 30f;
            }
            else
            {
                chart.TopLabelOffset = 4f;
            }


            // Title and subtitle are set only when a title exists; a subtitle passed without a
            // title is not shown, although it still enlarged the height above.
            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // The image is produced before Dispose is called, since the chart cannot be rendered
            // after it is disposed.
            var img = GetChartImageBigger(chart, extraChartSettingsReportModernization);

            chart.Dispose();

            return img;
        }



        /// <summary>
        /// Builds a large horizontal bar chart from decimal values whose labels show two decimal
        /// places; the caller fixes the base height, which is tripled. Values are stored as
        /// hundredths in integers, so the axis and labels are derived from those scaled numbers.
        /// Items must not be empty because intData.Max() is called on the scaled list.
        /// </summary>
        public static Bitmap BarChartDoubleBigger(Dictionary<string, double> items,
                                                      string title,
                                                      string subTitle,
                                                      int height,
                                                      bool is3D, 
                                                      ChartSettings chartSettings,
                                                      ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    if (is3D == false)
                    {
                        // The modernized renderer takes a SortedDictionary, so the entries are
                        // copied into one; keys cannot clash because they come from a Dictionary,
                        // and the copy also puts them in key order.
                        SortedDictionary < string, double> sd = new SortedDictionary<string, double>();
                        foreach(KeyValuePair<string, double> keyValuePair in items)
                        {
                            sd.Add(keyValuePair.Key, keyValuePair.Value);
                        }
                        return ReportModernUtil.BarChartBiggerReportModernization(sd, title, subTitle, "", is3D, chartSettings, extraChartSettingsReportModernization, "", "");
                    }
                }
            }


            // Outside the modernized path the items keep the Dictionary's own enumeration order,
            // not a sorted one.
            List<Color> colors = BuildColorMapping(items.Count, is3D, chartSettings);

            BarChart chart = new BarChart();

            // A shorter label limit of 24 is used here, with no override from the extra settings.
            int maxTextLength = 24;
            chart.ChartMargins = new MindFusion.Charting.Margins(180f, 15f, 50f, 0f);
            chart.BackColor = Color.White;
            if (is3D)
            {
                chart.BarType = MindFusion.Charting.BarType.Column3D;
                chart.Depth3D = 36f;
                // The 30 offset is set only for 3D; the flat case keeps the chart's own default
                // offset.
                chart.TopLabelOffset = 30f;
            }
            else {
                chart.BarType = MindFusion.Charting.BarType.Column;
            }
            

            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AutoSizeAll;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.DropShadow;
            chart.SortOrder = MindFusion.Charting.SortOrder.Descending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 15f;

            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Label;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.GridType = MindFusion.Charting.GridType.OppositeGrid;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Common;


            List<int> intData = new List<int>();
            List<string> labels1 = new List<string>();
            List<string> labels2 = new List<string>();
            foreach (string key in items.Keys)
            {
                // Each value is multiplied by 100 and truncated toward zero, so 12.345 becomes
                // 1234 and any digits past the second decimal are dropped.
                int value = (int)(items[key] * 100);
                intData.Add(value);

                string relisedKey = key;
                if (relisedKey.Length > maxTextLength)
                {
                    relisedKey = relisedKey.Substring(0, maxTextLength) + "...";
                }

                labels1.Add(relisedKey);

                //format value to a decimal number
                string int_part = (value / 100).ToString();
                string decimal_part = (value % 100).ToString();
                string formated_value = "";
                if (string.IsNullOrEmpty(decimal_part))
                {
                    formated_value = int_part;
                }
                else
                {
                    // A one-digit remainder is left-padded: 1205 gives "12" and "5", which becomes
                    // "12.05"; 1200 gives "0", which becomes "12.00".
                    if (decimal_part.Length == 1)
                    {
                        decimal_part = "0" + decimal_part;
                    } 
                    else if (decimal_part[1] == '0')
                    {
                        decimal_part = decimal_part.Substring(0, 1);
                    }
                    formated_value = int_part + "." + decimal_part;
                }
                labels2.Add(formated_value);

            }

            // Data and both label lists are reversed together to keep them aligned by index.
            labels2.Reverse();
            labels1.Reverse();
            intData.Reverse();


            chart.Data = intData;
            chart.XAxisSettings.AxisLength = 960f;

            BrushCollection colorsInUse = new BrushCollection();

            colors.Reverse();
            foreach (Color color in colors) colorsInUse.Add(new MindFusion.Drawing.SolidBrush(color));
            chart.ChartBrushes = colorsInUse;

            // The axis maximum is in hundredths: any maximum up to 1000 (10.00) fixes the axis at
            // 1000; above that the maximum is rounded down to a multiple of 100 and 6000 is added,
            // e.g. 2345 gives 2300 + 6000 = 8300.
            int aux = intData.Max();
            if (aux == 1000)
            {
                chart.XAxisSettings.MaxValue = 1000;
            } 
            else if (aux < 1000)
            {
                chart.XAxisSettings.MaxValue = 1000;
            }
            else chart.XAxisSettings.MaxValue = (100 * (aux / 100)) + 6000;
            chart.XAxisSettings.DivisionCoef = 100;

            // The caller's height is tripled to match the 1920 width used by the enlarged charts.
            int size = height * 3;
            int width = 1920;

            chart.YLabels = labels1;
            chart.YAxisSettings.MaxValue = intData.Count;
            chart.YAxisSettings.MinValue = 0;

            // Y axis length scales with the item count through the MINUTES_IN_1_HOUR constant,
            // rather than with the chart height.
            int heightForYAxis = items.Count * MINUTES_IN_1_HOUR;
            chart.YAxisSettings.AxisLength = heightForYAxis;

            chart.Size = new System.Drawing.Size(width, size);


            chart.TopLabelType = MindFusion.Charting.LabelType.Value;
            chart.TopLabels = labels2;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;


            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // Rendered through the enlarged-image helper and disposed only after the bitmap is
            // obtained.
            var img = GetChartImageBigger(chart, extraChartSettingsReportModernization);

            chart.Dispose();

            return img;
        }

        /// <summary>
        /// Builds the standard-size 640-wide horizontal bar chart from integer counts; it is always
        /// flat and never hands off to the modernized renderer, but extra settings can still raise
        /// the label limit, shrink the height and reach GetChartImage. Items must not be empty
        /// because of intData.Max().
        /// </summary>
        public static Bitmap BarChart(SortedDictionary<string, int> items, string title, string subTitle, string xAxis, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            List<Color> colors = BuildColorMapping(items.Count, false, chartSettings);

            int maxTextLength = 28;
            if (extraChartSettingsReportModernization != null)
            {
                if (extraChartSettingsReportModernization.IncreaseMaxTextLength != -1)
                {
                    maxTextLength = extraChartSettingsReportModernization.IncreaseMaxTextLength;
                }
            }


            BarChart chart = new BarChart();

            // Margins are much smaller than in the enlarged variants because the chart is drawn at
            // one third of their width.
            chart.ChartMargins = new MindFusion.Charting.Margins(1f, 10f, 9f, 0f);
            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.Column;            

            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AutoSizeAll;
            chart.BorderType = MindFusion.Charting.WinForms.BorderType.DropShadow;
            chart.SortOrder = MindFusion.Charting.SortOrder.Descending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.TitleLabel = xAxis;

            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Label;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.YAxisSettings.LabelOffset = 2f;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Common;


            List<int> intData = new List<int>();
            List<string> labels1 = new List<string>();
            List<string> labels2 = new List<string>();
            // Ascending key order from the SortedDictionary is the starting order before the lists
            // are reversed.
            foreach (string key in items.Keys)
            {
                int value = items[key];
                intData.Add(value);

                string relisedKey = key;
                if (relisedKey.Length > maxTextLength)
                {
                    relisedKey = relisedKey.Substring(0, maxTextLength) + "...";
                }
                labels1.Add(relisedKey);
                labels2.Add(value.ToString());
            }

            // Reversing data, labels and value labels in one step keeps each label on its own bar.
            labels2.Reverse();
            labels1.Reverse();
            intData.Reverse();

            chart.Data.Clear();
            chart.Data = intData;

            // A 400-unit X axis fits the 640-wide canvas; the +40 on the maximum leaves space for
            // the value label past the longest bar.
            chart.XAxisSettings.AxisLength = 400f;
            chart.XAxisSettings.MaxValue = intData.Max() + 40;
            chart.XAxisSettings.DivMarkerLength = 5f;

            BrushCollection colorsInUse = new BrushCollection();

            colors.Reverse();
            foreach (Color color in colors) colorsInUse.Add(new MindFusion.Drawing.SolidBrush(color));
            chart.ChartBrushes = colorsInUse;

            // Same height rule as the enlarged integer chart without the tripling: 10 items with a
            // subtitle give 250 + 130 = 380.
            int height = 0;
            if (!String.IsNullOrEmpty(subTitle))
            {
                height = items.Count * 25 + 130;
            }
            else
            {
                height = items.Count * 25 + 100;
            }
            // Without titles and with extra settings present, 10 items give 250 + 50 = 300.
            if (extraChartSettingsReportModernization != null)
            {
                if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
                {
                    height = items.Count * 25 + 50;
                }
            }

            int size = height;
            int width = 640;

            chart.YLabels = labels1;
            chart.YAxisSettings.MaxValue = intData.Count;
            chart.YAxisSettings.MinValue = 0;
            chart.Size = new System.Drawing.Size(width, size);


            chart.TopLabelType = MindFusion.Charting.LabelType.Value;
            chart.TopLabels = labels2;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;
            chart.GridType = MindFusion.Charting.GridType.OppositeGrid;
            // A 1-unit offset keeps value labels close to bar ends at this small size.
            chart.TopLabelOffset = 1f;

            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // The standard-size image helper is used here, and the chart is disposed only after
            // the bitmap is produced.
            var img = GetChartImage(chart, extraChartSettingsReportModernization);

            chart.Dispose();

            return img;
        }

        /// <summary>
        /// Builds a large horizontal bar chart from decimal values, drawing bars from the truncated
        /// integer part while labelling each bar with the full value. Items must not be empty
        /// because of intData.Max(). Hands off to the modernized renderer under the same three
        /// conditions as the integer version.
        /// </summary>
        public static Bitmap BarChartBigger(SortedDictionary<string, double> items, string title, string subTitle, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (extraChartSettingsReportModernization != null)
                {
                    if (is3D == false)
                    {
                        return ReportModernUtil.BarChartBiggerReportModernization(items, title, subTitle, "", is3D, chartSettings, extraChartSettingsReportModernization, "", "");
                    }
                }
            }

            List<Color> colors = BuildColorMapping(items.Count, is3D, chartSettings);

            BarChart chart = new BarChart();

            chart.BackColor = Color.White;
            if (is3D)
            {
                chart.BarType = MindFusion.Charting.BarType.Column3D;
                chart.Depth3D = 36f;

            }
            else {
                chart.BarType = MindFusion.Charting.BarType.Column;
            }
            

            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AutoSizeAll;
            chart.ChartMargins = new MindFusion.Charting.Margins(180f, 21f, 50f, 0f);
            chart.SortOrder = MindFusion.Charting.SortOrder.Descending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.XAxisSettings.DrawZero = true;
            // A 50-unit division marker is used here, larger than the 15 of the other enlarged
            // charts.
            chart.XAxisSettings.DivMarkerLength = 50f;

            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Label;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Common;
            chart.GridType = MindFusion.Charting.GridType.OppositeGrid;


            List<int> intData = new List<int>();
            List<string> labels1 = new List<string>();
            List<string> labels2 = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, double> keyValuePais in items)
            {
                // The cast truncates toward zero, so 7.9 draws a bar of length 7 while its label
                // below still reads the full value.
                int value = (int)keyValuePais.Value;
                intData.Add(value);

                string relisedKey = keyValuePais.Key;
                // Label length is limited by the MINUTES_IN_15_MINUTES constant rather than a
                // literal or the extra settings.
                if (relisedKey.Length > MINUTES_IN_15_MINUTES)
                {
                    relisedKey = relisedKey.Substring(0, MINUTES_IN_15_MINUTES) + "...";
                }
                labels1.Add(relisedKey);
                // The value label is the double's own ToString, so its digits and decimal
                // separator follow the current culture with no fixed precision.
                labels2.Add(keyValuePais.Value.ToString());
            }

            labels2.Reverse();
            labels1.Reverse();
            intData.Reverse();

            chart.Data = intData;
            chart.XAxisSettings.AxisLength = 960f;
            // Y axis length is 21 units per item, tripled for the enlarged canvas; 10 items give
            // 630.
            float heightForYAxis = items.Count * 21;
            heightForYAxis *= 3;
            chart.YAxisSettings.AxisLength = heightForYAxis;

            BrushCollection colorsInUse = new BrushCollection();

            colors.Reverse();
            foreach (Color color in colors) colorsInUse.Add(new MindFusion.Drawing.SolidBrush(color));
            chart.ChartBrushes = colorsInUse;

            // Adding 100 to the largest bar leaves headroom for its value label.
            chart.XAxisSettings.MaxValue = intData.Max() + 100;

            int height = 0;
            // Height is 20 per item plus 150, tripled; 10 items give (200 + 150) * 3 = 1050.
            height = items.Count * 20 + 150;
            height = height * 3;

            // With extra settings and no title or subtitle, the rule switches to 25 per item plus
            // 50, so 10 items give 900.
            if (extraChartSettingsReportModernization != null)
            {
                if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
                {
                    height = items.Count * 25 + 50;
                    height = height * 3;
                }
            }



            int size = height;
            int width = 1920;

            chart.YLabels = labels1;
            chart.Size = new System.Drawing.Size(width, size);


            chart.TopLabelType = MindFusion.Charting.LabelType.Value;
            chart.TopLabels = labels2;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;

            // The 3D label offset of 30 matches the 36 depth set above; flat bars use 4.
            if (is3D)
            {
                chart.TopLabelOffset = 30f;
            }
            else
            {
                chart.TopLabelOffset = 4f;
            }


            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // The enlarged image helper renders the chart before it is disposed.
            var img = GetChartImageBigger(chart, extraChartSettingsReportModernization);

            chart.Dispose();

            return img;
        }






        /// <summary>
        /// Builds the standard-size flat horizontal bar chart from decimal values, with truncated
        /// integer bars and full-value labels; it never hands off to the modernized renderer and
        /// passes the extra settings only to GetChartImage. Items must not be empty because of
        /// intData.Max().
        /// </summary>
        public static Bitmap BarChart(SortedDictionary<string, double> items, string title, string subTitle, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            List<Color> colors = BuildColorMapping(items.Count, false, chartSettings);


            BarChart chart = new BarChart();

            chart.BackColor = Color.White;
            chart.BarType = MindFusion.Charting.BarType.Column;
        

            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AutoSizeAll;
            // Small margins on all sides suit the 640-wide output.
            chart.ChartMargins = new MindFusion.Charting.Margins(7f, 7f, 9f, 0f);
            chart.SortOrder = MindFusion.Charting.SortOrder.Descending;

            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.DivMarkerLength = 5f;

            chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Label;
            chart.YAxisSettings.RotationAngle = 45f;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Common;
            chart.GridType = MindFusion.Charting.GridType.OppositeGrid;


            List<int> intData = new List<int>();
            List<string> labels1 = new List<string>();
            List<string> labels2 = new List<string>();
            foreach (System.Collections.Generic.KeyValuePair<string, double> keyValuePais in items)
            {
                // The bar length is the truncated integer part, while the label keeps the full
                // double text.
                int value = (int)keyValuePais.Value;
                intData.Add(value);

                string relisedKey = keyValuePais.Key;
                // The same MINUTES_IN_15_MINUTES limit is used for labels as in the enlarged
                // decimal chart.
                if (relisedKey.Length > MINUTES_IN_15_MINUTES)
                {
                    relisedKey = relisedKey.Substring(0, MINUTES_IN_15_MINUTES) + "...";
                }
                labels1.Add(relisedKey);
                labels2.Add(keyValuePais.Value.ToString());
            }

            // Reversing the three lists together keeps values and labels paired by index.
            labels2.Reverse();
            labels1.Reverse();
            intData.Reverse();

            chart.Data = intData;
            chart.XAxisSettings.AxisLength = 450f;
            // Y axis length is 21 per item with no tripling, matching the smaller canvas.
            float heightForYAxis = items.Count * 21;

            chart.YAxisSettings.AxisLength = heightForYAxis;

            BrushCollection colorsInUse = new BrushCollection();

            colors.Reverse();
            foreach (Color color in colors) colorsInUse.Add(new MindFusion.Drawing.SolidBrush(color));
            chart.ChartBrushes = colorsInUse;

            // The +100 on the maximum leaves headroom for the rightmost value label.
            chart.XAxisSettings.MaxValue = intData.Max() + 100;


            int height = 0;
            // Height is 20 per item plus 150; there is no adjustment for missing titles here, so
            // 10 items always give 350.
            height = items.Count * 20 + 150;

            int size = height;
            int width = 640;

            chart.YLabels = labels1;
            chart.Size = new System.Drawing.Size(width, size);


            chart.TopLabelType = MindFusion.Charting.LabelType.Value;
            chart.TopLabels = labels2;
            chart.TopLabelBorder = MindFusion.Charting.Border.Rectangle;
            chart.TopLabelOffset = 1f;

            if (!String.IsNullOrEmpty(title))
            {
                chart.TitleText = title;
                chart.SubTitleText = subTitle;
            }

            // Rendered at standard size, with the chart disposed only after the bitmap exists.
            var img = GetChartImage(chart, extraChartSettingsReportModernization);

            chart.Dispose();

            return img;
        }

        
    }
}
