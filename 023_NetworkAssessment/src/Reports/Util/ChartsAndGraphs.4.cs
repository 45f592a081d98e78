/*
 * Renders report bar charts as bitmaps with the MindFusion WinForms BarChart, in "Bigger" variants
 * (width 1920, drawn by GetChartImageBigger) and regular variants (width 640, drawn by
 * GetChartImage). Each method follows the same path: pick pixel dimensions, build a brush
 * collection, configure a horizontal chart, copy the input into label, value and top-label lists,
 * assign data and axes, render, dispose the chart and return the Bitmap. The two dictionary-based
 * Bigger methods hand off to ReportModernUtil instead when report modernization is enabled, extra
 * settings are supplied and the chart is not 3D. The StringBuilder overloads draw clustered
 * multi-series bars with a legend, and their series text is parsed by SeriesCollection.
 */
using ComplianceMonitor.Core;
using MindFusion.Charting.WinForms;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using Utility;

namespace NetworkAssessment.Reports.Util {
  public partial class ChartsAndGraphs {

    /// <summary>
    /// Draws counts per category with risk-level colors. dataSet must hold at least one entry,
    /// because Values.Max() throws InvalidOperationException on an empty sequence. When is3D is
    /// set, bars get depth and brushes get the alpha from chartSettings.
    /// </summary>
    public static Bitmap VulnerabilityChartBigger(Dictionary<string, int> dataSet, string title, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null) {
      // Early return for the modern renderer. The dataSet is passed in its own enumeration order,
      // unlike BarChartBigger, which copies its data into a key-sorted dictionary before the same
      // kind of hand-off.
      if (OfficeWordAPIUtil.ReportModernizationEnabled && extraChartSettingsReportModernization != null && !is3D) {
        return ReportModernUtil.BarChartBiggerReportModernizationUnsorted(dataSet, title, "", "", is3D, chartSettings, extraChartSettingsReportModernization, "", "", true);
      }

      int width = 1920;
      int height = 570;

      if (extraChartSettingsReportModernization != null) {
        // Height drops from 570 to 450 only when all three removal flags are set and there is no
        // title. If any flag is false or a title is given, the full height is kept.
        if (extraChartSettingsReportModernization.RemoveBlackLines && extraChartSettingsReportModernization.RemoveGrayLinesAndAxisLabels && extraChartSettingsReportModernization.RemoveXAxisValues && string.IsNullOrEmpty(title)) {
          height = 450;
        }
      }
      // Feeds the X-axis maximum below. An empty dataSet fails here before any chart object is
      // created.
      int max = dataSet.Values.Max();
      // Risk Level Colors
      List<Color> colorMap = RiskLevelColorMap();

      // Building The Chart Components
      BarChart chart = new BarChart();
      // Brushes are added in the loop after the data lists are reversed, so the brush order
      // follows the reversed risk-level order.
      MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();

      // Setup Individual Chart Properties
      chart.ChartMargins = new MindFusion.Charting.Margins(6.0f, 21.0f, 9.0f, 0.0f);
      chart.Width = width;
      chart.Height = height;
      chart.Size = new Size(width, height);
      chart.BackColor = Color.White;
      // 3D bars get a depth of 36 and their top labels are offset by 30. Flat bars leave both at
      // the chart defaults.
      if (is3D) {
        chart.BarType = MindFusion.Charting.BarType.Patterned_Bars_3D;
        chart.Depth3D = 36.0f;
        chart.TopLabelOffset = 30.0f;
      } else {
        chart.BarType = MindFusion.Charting.BarType.Patterned_Bars;
      }
      chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustDiagramAndText;
      chart.ChartBrushes = colors;
      chart.Horizontal = true;
      chart.TitleText = title;

      List<string> labels = new List<string>();
      List<int> counts = new List<int>();
      List<string> topCounts = new List<string>();
      // Bar order is the dictionary's enumeration order. The three lists are filled in step, so
      // index i in each list refers to the same entry.
      foreach (KeyValuePair<string, int> data in dataSet) {
        labels.Add(data.Key);
        counts.Add(data.Value);
        // Concatenating with an empty string turns the int into its decimal text, for example 12
        // becomes "12".
        topCounts.Add(data.Value + "");  // print the count at the end of the bar
      }
      // All four lists must be reversed together. Reversing only some of them would pair labels
      // with the wrong counts or colors.
      labels.Reverse();     // to match other security assessment reports
      counts.Reverse();     // to match other security assessment reports
      topCounts.Reverse();  // to match other security assessment reports
      colorMap.Reverse();   // to match other security assessment reports
      foreach (Color color in colorMap) {
        if (is3D) {
          // Only the 3D path applies chartSettings.colorAlphaValue as the alpha channel. Flat bars
          // use the map's colors unchanged.
          colors.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
        }else {
          colors.Add(new MindFusion.Drawing.SolidBrush(color));
        }
      }
      chart.Data = counts;
      chart.TopLabelType = MindFusion.Charting.LabelType.CustomItemLabels;
      chart.TopLabels = topCounts;
      chart.YLabels = labels;
      chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom_Item_Labels;
      chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;  // to show custom labels, i.e. categories
      chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
      chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
      chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
      chart.XAxisSettings.AxisLength = 960;
      // The axis range keeps room past the longest bar. With a largest count of 3 the maximum is
      // max(3,10)+80 = 90, and with 250 it is 330.
      chart.XAxisSettings.MaxValue = Math.Max(max, 10) + 80;
      chart.XAxisSettings.DivMarkerLength = 15;
      chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;

      // The chart is disposed right after rendering, so the caller gets only the Bitmap.
      Bitmap chartImage = GetChartImageBigger(chart, extraChartSettingsReportModernization);
      chart.Dispose();
      return chartImage;
    }

    /// <summary>
    /// Smaller 640x210 version of VulnerabilityChartBigger. It has no 3D option and no hand-off to
    /// the modern renderer, but the extra settings can still shrink the height and are passed to
    /// GetChartImage. dataSet must not be empty.
    /// </summary>
    public static Bitmap VulnerabilityChart(Dictionary<string, int> dataSet, string title, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null) {
      int width = 640;
      int height = 210;

      if (extraChartSettingsReportModernization != null) {
        // Height falls from 210 to 170 under the same rule as the bigger chart: all three removal
        // flags set and no title.
        if (extraChartSettingsReportModernization.RemoveBlackLines && extraChartSettingsReportModernization.RemoveGrayLinesAndAxisLabels && extraChartSettingsReportModernization.RemoveXAxisValues && string.IsNullOrEmpty(title)) {
          height = 170;
        }
      }
      int max = dataSet.Values.Max();
      // Risk Level Colors
      List<Color> colorMap = RiskLevelColorMap();

      // Building The Chart Components
      BarChart chart = new BarChart();
      MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();

      // Setup Individual Chart Properties
      chart.ChartMargins = new MindFusion.Charting.Margins(2.0f, 7.0f, 9.0f, 0.0f);
      chart.Width = width;
      chart.Height = height;
      chart.Size = new Size(width, height);
      chart.BackColor = Color.White;
      chart.BarType = MindFusion.Charting.BarType.Patterned_Bars;
      chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustDiagramAndText;
      chart.ChartBrushes = colors;
      chart.Horizontal = true;
      chart.TitleText = title;

      List<string> labels = new List<string>();
      List<int> counts = new List<int>();
      List<string> topCounts = new List<string>();
      foreach (KeyValuePair<string, int> data in dataSet) {
        labels.Add(data.Key);
        counts.Add(data.Value);
        topCounts.Add(data.Value + "");  // print the count at the end of the bar
      }
      labels.Reverse();     // to match other security assessment reports
      counts.Reverse();     // to match other security assessment reports
      topCounts.Reverse();  // to match other security assessment reports
      // The colors are reversed with the data so that the brush order matches the reversed bars.
      colorMap.Reverse();   // to match other security assessment reports
      foreach (Color color in colorMap) {
        colors.Add(new MindFusion.Drawing.SolidBrush(color));
      }
      chart.Data = counts;
      chart.TopLabelType = MindFusion.Charting.LabelType.CustomItemLabels;
      chart.TopLabels = topCounts;
      chart.YLabels = labels;
      chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom_Item_Labels;
      chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;  // to show custom labels, i.e. categories
      chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
      chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
      chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
      chart.XAxisSettings.AxisLength = 400;
      // Same range rule as the bigger chart, on a 400-long axis. For example, a largest count of
      // 40 gives a maximum of 40+80 = 120.
      chart.XAxisSettings.MaxValue = Math.Max(max, 10) + 80;
      chart.XAxisSettings.DivMarkerLength = 5;
      chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;

      Bitmap chartImage = GetChartImage(chart, extraChartSettingsReportModernization);
      chart.Dispose();
      return chartImage;
    }

    /// <summary>
    /// Draws double values per name. The height argument is multiplied by 3 before use, and names
    /// longer than 24 characters are shortened. dataSet must not be empty, because counts.Max()
    /// runs on the copied values.
    /// </summary>
    public static Bitmap BarChartBigger(Dictionary<string, double> dataSet, string title, string subTitle, int height, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null) {
      if (OfficeWordAPIUtil.ReportModernizationEnabled && extraChartSettingsReportModernization != null && !is3D) {
        // This method had an issue where the dataSet coming in wasn't sorted so I put it in an ordered dictionary.
        SortedDictionary<string, double> nameToValueMapOrdered = new SortedDictionary<string, double>();
        // SortedDictionary orders entries by key with the default string comparer, not by value.
        // The modern renderer therefore receives names in alphabetical order.
        foreach (KeyValuePair<string, double> cur in dataSet)
        {
            nameToValueMapOrdered.Add(cur.Key, cur.Value);
        }
        return ReportModernUtil.BarChartBiggerReportModernization(nameToValueMapOrdered, title, subTitle, "", is3D, chartSettings, extraChartSettingsReportModernization, "", "");
      }

      int width = 1920;
      // The caller gives the height at regular scale and it is tripled here to match the 1920
      // width. For example, 200 becomes 600.
      height *= 3;
      // Labels longer than this are cut to 24 characters and get "..." appended, so the longest
      // label shown is 27 characters.
      int labelMaxLength = 24;

      // The colors come from BuildColorMapping with the entry count, not from the risk-level map.
      // Both is3D and chartSettings are passed to it, because the brush loop below applies no
      // alpha of its own.
      List<Color> colorMap = BuildColorMapping(dataSet.Count, is3D, chartSettings);

      // Building The Chart Components
      BarChart chart = new BarChart();

      MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();

      // Setup the Chart Properties
      chart.ChartMargins = new MindFusion.Charting.Margins(180.0f, 30.0f, 50.0f, 0.0f);
      chart.Width = width;
      chart.Height = height;
      chart.Size = new Size(width, height);
      chart.BackColor = Color.White;
      if (is3D) {
        chart.BarType = MindFusion.Charting.BarType.Patterned_Bars_3D;
        chart.Depth3D = 36.0f;
        chart.TopLabelOffset = 30.0f;
      } else {
        chart.BarType = MindFusion.Charting.BarType.Patterned_Bars;
      }
      chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustDiagramAndText;
      chart.ChartBrushes = colors;
      chart.Horizontal = true;
      // The chart's descending sort order is set in addition to the manual list reversal below.
      chart.SortOrder = MindFusion.Charting.SortOrder.Descending;
      chart.TitleText = title;

      List<string> labels = new List<string>();
      List<double> counts = new List<double>();
      List<string> topCounts = new List<string>();
      foreach (KeyValuePair<string, double> data in dataSet) {
        string label = data.Key;
        // For example, a 30-character name keeps its first 24 characters and becomes 24 characters
        // followed by "...".
        if (label.Length > labelMaxLength) label = label.Substring(0, labelMaxLength) + "...";

        labels.Add(label);
        counts.Add(data.Value);
        // A double is turned into text with the current culture's formatting, so 2.5 may show as
        // "2.5" or "2,5" depending on the machine.
        topCounts.Add(data.Value + "");  // print the count at the end of the bar
      }

      // The four lists are reversed together to keep each label, value, top label and color
      // aligned.
      labels.Reverse();     // to match other security assessment reports
      counts.Reverse();     // to match other security assessment reports
      topCounts.Reverse();  // to match other security assessment reports
      colorMap.Reverse();   // to match other security assessment reports
      foreach (Color color in colorMap) {
        colors.Add(new MindFusion.Drawing.SolidBrush(color));
      }
      chart.Data = counts;
      chart.TopLabelType = MindFusion.Charting.LabelType.CustomItemLabels;
      chart.TopLabels = topCounts;
      chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;
      chart.YLabels = labels;
      chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom_Item_Labels;
      chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;  // to show custom labels, i.e. categories
      chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
      chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
      chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
      chart.XAxisSettings.AxisLength = 1260;
      // The axis always extends 700 past the largest value. For example, a maximum of 1200 gives
      // an axis to 1900.
      chart.XAxisSettings.MaxValue = counts.Max() + 700;
      chart.XAxisSettings.DivMarkerLength = 15;
      // The subtitle becomes the X-axis title rather than a chart subtitle.
      chart.XAxisSettings.TitleLabel = subTitle;

      Bitmap chartImage = GetChartImageBigger(chart, extraChartSettingsReportModernization);
      chart.Dispose();
      return chartImage;
    }

    /// <summary>
    /// Regular-size version of BarChartBigger. The height is used exactly as passed, and the chart
    /// is always flat with default ChartSettings. It has no hand-off to the modern renderer.
    /// </summary>
    public static Bitmap BarChart(Dictionary<string, double> dataSet, string title, string subTitle, int height, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null) {
      int width = 640;
      int labelMaxLength = 24;

      // A new ChartSettings is used here, so colors do not depend on any caller settings.
      List<Color> colorMap = BuildColorMapping(dataSet.Count, false, new ChartSettings());

      // Building The Chart Components
      BarChart chart = new BarChart();

      MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();

      // Setup the Chart Properties
      chart.ChartMargins = new MindFusion.Charting.Margins(9.0f, 10.0f, 9.0f, 0.0f);
      chart.Width = width;
      chart.Height = height;
      chart.Size = new Size(width, height);
      chart.BackColor = Color.White;
      chart.BarType = MindFusion.Charting.BarType.Patterned_Bars;
      chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustDiagramAndText;
      chart.ChartBrushes = colors;
      chart.Horizontal = true;
      chart.SortOrder = MindFusion.Charting.SortOrder.Descending;
      chart.TitleText = title;

      List<string> labels = new List<string>();
      List<double> counts = new List<double>();
      List<string> topCounts = new List<string>();
      foreach (KeyValuePair<string, double> data in dataSet)
      {
        string label = data.Key;
        // This uses the same 24-character cut as the bigger chart.
        if (label.Length > labelMaxLength) label = label.Substring(0, labelMaxLength) + "...";

        labels.Add(label);
        counts.Add(data.Value);
        topCounts.Add(data.Value + "");  // print the count at the end of the bar
      }

      // The reversal keeps labels, values, top labels and colors index-aligned.
      labels.Reverse();     // to match other security assessment reports
      counts.Reverse();     // to match other security assessment reports
      topCounts.Reverse();  // to match other security assessment reports
      colorMap.Reverse();   // to match other security assessment reports
      foreach (Color color in colorMap) {
        colors.Add(new MindFusion.Drawing.SolidBrush(color));
      }
      chart.Data = counts;
      chart.TopLabelType = MindFusion.Charting.LabelType.CustomItemLabels;
      chart.TopLabels = topCounts;
      chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;
      chart.YLabels = labels;
      chart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Custom_Item_Labels;
      chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;  // to show custom labels, i.e. categories
      chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
      chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
      chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
      chart.XAxisSettings.AxisLength = 420;
      // The +700 headroom is the same in absolute terms as in the bigger chart, but it is drawn on
      // an axis only 420 long.
      chart.XAxisSettings.MaxValue = counts.Max() + 700;
      chart.XAxisSettings.DivMarkerLength = 5;
      chart.XAxisSettings.TitleLabel = subTitle;

      // The extra settings are passed to GetChartImage only. This method itself changes no
      // dimension based on them.
      Bitmap chartImage = GetChartImage(chart, extraChartSettingsReportModernization);
      chart.Dispose();
      return chartImage;
    }


    /// <summary>
    /// Draws clustered bars for several series, one group per entry in yNames. The series values
    /// arrive as text in dataString and the legend names the series. The height comes from the
    /// number of groups, and maxCount sets the axis range.
    /// </summary>
    public static Bitmap BarChartBigger(StringBuilder dataString, List<string> yNames, List<string> legend, string title, string subTitle, int maxCount, bool is3D, ChartSettings chartSettings)
    {
        int width = 1920;
        int height = 0;

        int numBars = yNames.Count;
        // The height grows by 25 per group plus 125, then it is tripled and capped. For example,
        // 10 names give 375, which becomes 1125. Forty names give 1125, which triples to 3375 and
        // is capped at 2600.
        height = numBars * 25 + 125;

        height *= 3;
        if (height > 2600) height = 2600;

        // Colors For The Bars Representing Each Vulnerability Risk Level
        List<Color> colorMap = RiskLevelColorMap();

        // Building The Chart Components
        BarChart chart = new BarChart();

        // Setup the Chart Properties
        chart.ChartMargins = new MindFusion.Charting.Margins(250f, 0f, 50f, 0f);
        chart.Size = new Size(width, height);
        if (is3D)
        {
            chart.BarType = MindFusion.Charting.BarType.Clustered_Bars_3D;
            chart.Depth3D = 36.0f;
            chart.TopLabelOffset = 30.0f;
        }
        else
        {
            chart.BarType = MindFusion.Charting.BarType.Clustered_Bars;
        }
        chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Clustered_Mode;
        chart.Horizontal = true;
        chart.BackColor = Color.White;
        chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;

        MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();
        // Risk-level colors are used in their map order here, not reversed as in the
        // dictionary-based charts. In 3D they get the alpha from chartSettings.
        foreach (Color color in colorMap)
        {
            if (is3D)
            {
                colors.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
            }
            else
            {
                colors.Add(new MindFusion.Drawing.SolidBrush(color));
            }
        }
        chart.ChartBrushes = colors;

        // Data, YLabels Need A Custom Type!
        string data = dataString.ToString();
        // The existing data and Y labels are cleared before the parsed series and yNames are
        // assigned.
        chart.Data.Clear();
        chart.YLabels.Clear();

        // SeriesCollection parses the whole text into the chart's series, so the text must be in
        // the form that constructor accepts.
        chart.Data = new MindFusion.Charting.SeriesCollection(data);
        chart.LegendLabels = legend;
        // The legend is laid out four columns wide across the top, centered and bordered.
        chart.LegendWidth = 932.0f;
        chart.LegendPosition = MindFusion.Charting.Position.Top;
        chart.LegendColumns = 4;
        chart.LegendOffset = 23.0f;
        chart.LegendAlignment = MindFusion.Charting.Alignment.Center;
        chart.LegendBorder = MindFusion.Charting.Border.All_Borders;

        chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;
        chart.YLabels = yNames;
        chart.XAxisSettings.AxisLength = 960;
        chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
        chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
        chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
        chart.XAxisSettings.DivMarkerLength = 15;
        chart.XAxisSettings.MinValue = 0;
        chart.XAxisSettings.DrawZero = true;
        chart.TitleText = title;
        chart.SubTitleText = subTitle;
        // The axis spans at least 0 to 5. When the maximum is 10 or less, a tick is drawn at every
        // whole number. For example, maxCount 3 gives an axis to 5 with step 1, and maxCount 25
        // gives an axis to 25 with the default step.
        chart.XAxisSettings.MaxValue = Math.Max(maxCount, 5);
        if (chart.XAxisSettings.MaxValue <= 10)
            chart.XAxisSettings.AxisDelta = 1;

        chart.BorderType = MindFusion.Charting.WinForms.BorderType.Flat;
        // This variant adjusts the axes and text on resize, while the regular-size overload
        // adjusts the diagram and text.
        chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustAxesAndText;

        // No extra settings are passed, so rendering uses GetChartImageBigger's handling of a null
        // argument.
        Bitmap chartImage = GetChartImageBigger(chart, null);
        chart.Dispose();

        return chartImage;
    }

    /// <summary>
    /// Regular-size version of the clustered StringBuilder chart, always flat and with no alpha
    /// handling. The height depends on the number of groups and, unlike the bigger overload, has no
    /// upper cap.
    /// </summary>
    public static Bitmap BarChart(StringBuilder dataString, List<string> yNames, List<string> legend, string title, string subTitle, int maxCount) {
        int width = 640;

        int numBars = yNames.Count;
        // The height is the group count times the class constant MINUTES_IN_15_MINUTES, plus 200
        // for the title, legend and axis.
        int height = numBars * MINUTES_IN_15_MINUTES + 200;

      // Colors For The Bars Representing Each Vulnerability Risk Level
      List<Color> colorMap = RiskLevelColorMap();

        // Building The Chart Components
        BarChart chart = new BarChart();

        // Setup the Chart Properties
        chart.ChartMargins = new MindFusion.Charting.Margins(100.0f, 0f, 9.0f, 0f);
        chart.Size = new Size(width, height);
        chart.BarType = MindFusion.Charting.BarType.Clustered_Bars;
        chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Clustered_Mode;
        chart.Horizontal = true;
        chart.BackColor = Color.White;
        chart.GridType = MindFusion.Charting.GridType.Rectangle_Grid;

        MindFusion.Drawing.BrushCollection colors = new MindFusion.Drawing.BrushCollection();
        // Risk-level colors are added in map order, without reversal, as in the bigger clustered
        // chart.
        foreach (Color color in colorMap) {
          colors.Add(new MindFusion.Drawing.SolidBrush(color));
        }
        chart.ChartBrushes = colors;

        // Data, YLabels Need A Custom Type!
        string data = dataString.ToString();
        chart.Data.Clear();
        chart.YLabels.Clear();

        // The series text is parsed the same way as in the bigger overload, after the old data and
        // labels have been cleared.
        chart.Data = new MindFusion.Charting.SeriesCollection(data);
        chart.LegendLabels = legend;
        chart.LegendWidth = 270.0f;
        chart.LegendPosition = MindFusion.Charting.Position.Top;
        chart.LegendColumns = 4;
        chart.LegendOffset = 7.0f;
        chart.LegendAlignment = MindFusion.Charting.Alignment.Center;
        chart.LegendBorder = MindFusion.Charting.Border.All_Borders;

        chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Custom;
        chart.YLabels = yNames;
        chart.XAxisSettings.AxisLength = 400;
        chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.CustomNumber19;
        chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Numeric_Double;
        chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Fixed_point;
        chart.XAxisSettings.DivMarkerLength = 5;
        chart.XAxisSettings.MinValue = 0;
        chart.XAxisSettings.DrawZero = true;
        chart.TitleText = title;
        chart.SubTitleText = subTitle;
        // This uses the same rule as the bigger chart: at least 5, with unit ticks while the
        // maximum is 10 or less.
        chart.XAxisSettings.MaxValue = Math.Max(maxCount, 5);
        if(chart.XAxisSettings.MaxValue <=10)
            chart.XAxisSettings.AxisDelta = 1;

        chart.BorderType = MindFusion.Charting.WinForms.BorderType.Flat;
        chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.AdjustDiagramAndText;

        // With null extra settings, GetChartImage handles the rendering, and the chart is disposed
        // immediately afterwards.
        Bitmap chartImage = GetChartImage(chart, null);
        chart.Dispose();

        return chartImage;
    }

  }

}
