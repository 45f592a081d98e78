/*
 * Renders report charts as PNG images into a caller-supplied MemoryStream, using the Windows Forms
 * DataVisualization Chart control. Each chart method takes lists of DateTime keys paired with
 * numbers and spans the X axis from the earliest to the latest date. It then picks tick spacing
 * and label format from that span, sets a Y maximum, and styles text with a font from
 * GetFontFamily and a dark gray. Finally it adds its series and saves the image.
 * GetDateTimeIntervalTypeIntervalDateFormat holds the span-to-interval ladder, which
 * GetAreaChartImage repeats inline. All state is local to each call, and empty input returns
 * before anything is written to the stream.
 */
using Ionic.Zip;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms.DataVisualization.Charting;


namespace NetworkAssessment.Reports.Util
{
    /// <summary>
    /// Only static methods; every call builds its own Chart, fonts and legend, so no call affects
    /// another.
    /// </summary>
    class OtherCharts
    {
        /// <summary>
        /// DateTime horizontal axis with safe/unsafe split, line with marker, behind that an area portion
        /// </summary>
        /// <param name="chartTitleString"></param>
        /// <param name="dateTimeDecimalListKvp"></param>
        /// <param name="safeLegendText"></param>
        /// <param name="unsafeLegendText"></param>
        /// <param name="memoryStream"></param> 
        public static void GetAreaChartImage(string chartTitleString, List<KeyValuePair<System.DateTime, decimal>> dateTimeDecimalListKvp, string safeLegendText, string unsafeLegendText, MemoryStream memoryStream, IReportStyle reportStyle)
        {

            //-----------------
            string defaultFontName = reportStyle.GetDefaultFontName();
            // This dark gray is used for the title, the axis labels and the legend text in each
            // chart here.
            System.Drawing.Color reportHeaderColor = System.Drawing.Color.FromArgb(89, 89, 89);
            //-----------------


            if (dateTimeDecimalListKvp.Count == 0)
                return;

            // An empty list has already returned above and left the stream unwritten, so the first
            // and last indexes used below always exist.
            var chart = new Chart();

            //YYYY-MM
            //MM-DD
            //DD-HH
            //HH-MM
            ChartArea chartAreaVendorVsSuppliesDateCost = new ChartArea();
            // This list is not sorted here, so callers must pass entries in date order: the first
            // and last entries become the axis limits. ToOADate turns a DateTime into days as a
            // double, with the time as the fraction. Every X value added below uses the same
            // conversion, so the limits and the points share one unit.
            chartAreaVendorVsSuppliesDateCost.AxisX.Minimum = dateTimeDecimalListKvp[0].Key.ToOADate();
            chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = dateTimeDecimalListKvp[dateTimeDecimalListKvp.Count - 1].Key.ToOADate();

            // With the flag false, neither the axis maximum nor the span below is widened by
            // DEBUG_MINUTES_TO_ADD.
            bool DEBUG_MAX_DATE = false;
            int DEBUG_MINUTES_TO_ADD = 16293600;
            if (DEBUG_MAX_DATE)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = dateTimeDecimalListKvp[dateTimeDecimalListKvp.Count - 1].Key.AddMinutes(DEBUG_MINUTES_TO_ADD).ToOADate();
            }

            //default chart
            System.DateTime firstDate = dateTimeDecimalListKvp[0].Key;
            System.DateTime lastDate = dateTimeDecimalListKvp[dateTimeDecimalListKvp.Count - 1].Key;
            double minutes = 1;
            // The span in minutes, from the first to the last entry, drives the ladder below.
            // Equal first and last dates give 0, which lands in the finest, 15-minute case.
            minutes = (lastDate - firstDate).TotalMinutes;
            if (DEBUG_MAX_DATE)
            {
                minutes += DEBUG_MINUTES_TO_ADD;
            }
            // Each later check is tighter than the one before it and overwrites all three
            // settings, so the smallest matching threshold wins. Example: 10 days is 14,400
            // minutes. That is below 89,280 (62 days) but not below 10,080 (7 days), so ticks fall
            // weekly with "MMM-dd-yy" labels. Spans of three years or more keep this yearly
            // default.
            chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Years;
            chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 1;
            string dateFormat = "yyyy";

            //Less than 3 years
            if (minutes < 60 * 24 * 365 * 3)
            {
                // The threshold, 1,576,800 minutes, is three 365-day years. Like the other
                // products, it is computed in int and stays far below int overflow.
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Months;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 3;
                dateFormat = "MMM-yy";
            }

            //Less than a year
            if (minutes < 60 * 24 * 365)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Months;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 1;
                dateFormat = "MMM-yy";
            }

            //Less than 2 months
            if (minutes < 60 * 24 * 62)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Weeks;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 1;
                dateFormat = "MMM-dd-yy";
            }

            //Less than 7 days
            if (minutes < 60 * 24 * 7)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Days;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 1;
                dateFormat = "MMM-dd-yy";
            }

            //Less than 1 days
            if (minutes < 60 * 24)
            {
                // Under a day, ticks fall every 6 hours, and "h tt" shows a 12-hour clock with an
                // AM/PM marker.
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Hours;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 6;
                dateFormat = "MMM-dd-yy h tt";
            }

            //Less than 6 hours
            if (minutes < 60 * 6)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Hours;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 1;
                dateFormat = "MMM-dd-yy h tt";
            }

            //Less than 1 hour
            if (minutes < 60)
            {
                // Under an hour, ticks fall every 15 minutes, and "H:mm" switches the labels to a
                // 24-hour clock.
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Minutes;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 15;
                dateFormat = "MMM-dd-yy H:mm";
            }


            //Less than 15 minutes
            if (minutes < 15)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Minutes;
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = 2;
                dateFormat = "MMM-dd-yy H:mm";
            }

            // Auto-fit may shrink date labels to fit but never grows them beyond 24.
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = 24;

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = dateFormat;
            chart.Titles.Add(chartTitleString);

            // The plot background is Tomato. The SkyBlue area series paints over it from the axis
            // up to each value, so the region above the curve shows red. That contrast is the
            // safe/unsafe split the two legend entries describe.
            chartAreaVendorVsSuppliesDateCost.BackColor = System.Drawing.Color.Tomato;




            // GraphicsUnit.Pixel keeps text sizes fixed relative to the 1920 x 600 image whatever
            // the screen DPI: a 64 px bold title and 24 px regular labels.
            FontFamily fontFamily = GetFontFamily(reportStyle);
            Font titleFontbold = new Font(fontFamily, 64f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            Font axisLabelFont = new Font(fontFamily, 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Font = axisLabelFont;

            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.Font = axisLabelFont;

            // Titles[0] is the title added from chartTitleString a few lines above.
            chart.Titles[0].Font = titleFontbold;
            chart.Titles[0].ForeColor = reportHeaderColor;

            var legend = new Legend();
            legend.Font = axisLabelFont;
            legend.ForeColor = reportHeaderColor;
            chart.Legends.Add(legend);

            chart.ChartAreas.Add(chartAreaVendorVsSuppliesDateCost);
            // Y labels carry a percent sign and the axis stops at 100, so values are read on a 0
            // to 100 scale and anything higher is cut off at the top.
            chart.ChartAreas[0].AxisY.LabelStyle.Format = "{0}%";
            chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = 24;
            chart.ChartAreas[0].AxisY.Maximum = 100;

            chart.Size = new System.Drawing.Size(1920, 600);

            // This series never receives points. It exists only to put a Tomato swatch with
            // unsafeLegendText into the legend, naming the red background.
            var RedSeries = chart.Series.Add(unsafeLegendText);
            RedSeries.Color = System.Drawing.Color.Tomato;
            RedSeries.LegendText = unsafeLegendText;

            // The Area series carries the real data and the safe legend text, and its fill is what
            // hides the red background below each value.
            var GreenSeries = chart.Series.Add(safeLegendText);
            GreenSeries.ChartType = SeriesChartType.Area;
            GreenSeries.Color = System.Drawing.Color.SkyBlue;

            foreach (KeyValuePair<System.DateTime, decimal> dateTimeDecimalKvp in dateTimeDecimalListKvp)
            {
                GreenSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }
            GreenSeries.LegendText = safeLegendText;

            // A third series redraws the same values as black markers on top of the area. It is
            // kept out of the legend, so only the two colored entries show.
            var RedPointSeries = new Series();
            RedPointSeries.ChartType = SeriesChartType.Point;
            RedPointSeries.IsVisibleInLegend = false;
            RedPointSeries.MarkerBorderWidth = 10;

            RedPointSeries.Color = System.Drawing.Color.Black;

            foreach (KeyValuePair<System.DateTime, decimal> dateTimeDecimalKvp in dateTimeDecimalListKvp)
            {
                RedPointSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }

            foreach (KeyValuePair<System.DateTime, decimal> dateTimeDecimalKvp in dateTimeDecimalListKvp)
            {
                for (int i = 0; i < RedPointSeries.Points.Count; i++)
                {
                    RedPointSeries.Points[i].MarkerSize = 10;
                }
            }

            chart.Series.Add(RedPointSeries);
            // The PNG is written at the stream's current position and the stream is not rewound,
            // so a caller reading it back must seek to the start first.
            chart.SaveImage(memoryStream, ChartImageFormat.Png);

        }



        /// <summary>
        /// Builds the font family by name. The FontFamily constructor throws when no installed font
        /// has that name, and the catch then falls back to a generic family so the chart still
        /// renders.
        /// </summary>
        private static FontFamily GetFontFamily(IReportStyle reportStyle)
        {
            try
            {
                return new FontFamily(reportStyle.GetDefaultFontName());
            }
            catch
            {
                // ToLower makes the match case-insensitive, so any name containing "optima" gets
                // the generic serif family and every other missing font gets sans-serif.
                // GetDefaultFontName is called again here, and an exception from it leaves this
                // method.
                if (reportStyle.GetDefaultFontName().ToLower().Contains("optima"))
                    return FontFamily.GenericSerif;

                return FontFamily.GenericSansSerif;
            }

        }



        /// <summary>
        /// Draws the current score as stacked columns, with the max score (when displaySeries1)
        /// and the average score as thick lines. The inputs are sorted by date first, so callers
        /// may pass them in any order. The date axis spans only the current-score dates, so line
        /// points outside that range are cut off.
        /// </summary>
        public static void GetMicrosoftCloudSecurityAssessmentHistoricalBarLineLineChartImage(string chartTitleString, MemoryStream memoryStream, IReportStyle reportStyle, List<KeyValuePair<System.DateTime, Decimal>> currentScoreBlueBarDateTimeDecimalListKvp, List<KeyValuePair<System.DateTime, Decimal>> maxScoreGreenLineDateTimeDecimalListKvp, List<KeyValuePair<System.DateTime, Decimal>> averageScoreBlackLineDateTimeDecimalListKvp, bool displaySeries1, List<string> seriesLabels = null, bool isSecureScoreTrend = false)
        {
            // Returns only when all three lists are empty. A second check further down also
            // returns when the current-score list alone is empty, because its dates set the X
            // axis.
            if ((currentScoreBlueBarDateTimeDecimalListKvp.Count == 0 && maxScoreGreenLineDateTimeDecimalListKvp.Count == 0 && averageScoreBlackLineDateTimeDecimalListKvp.Count == 0))
            {
                return;
            }

            //Sort the lists by date time key
            currentScoreBlueBarDateTimeDecimalListKvp = currentScoreBlueBarDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();
            // Like the line above, OrderBy plus ToList builds new sorted lists and leaves the
            // caller's lists in their original order. After sorting, index 0 and the last index
            // hold the earliest and latest dates.
            maxScoreGreenLineDateTimeDecimalListKvp = maxScoreGreenLineDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();
            averageScoreBlackLineDateTimeDecimalListKvp = averageScoreBlackLineDateTimeDecimalListKvp.OrderBy(x => x.Key).ToList();

            // The Y top is the largest value among the bars, the average line and, only with
            // displaySeries1, the max line. Because it starts at 0, only positive values can raise
            // it.
            decimal yAxisMax = 0;

            //AdjustChartYAxisMax
            if (displaySeries1)
            {
                foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in maxScoreGreenLineDateTimeDecimalListKvp)
                {
                    if (dateTimeDecimalKvp.Value > yAxisMax)
                        yAxisMax = dateTimeDecimalKvp.Value;
                }
            }

            // These two are filled only when isSecureScoreTrend is set. maxCurrentScore takes the
            // largest bar value, and averageCurrentScore takes the largest value on the average
            // line.
            decimal maxCurrentScore = 0;
            decimal averageCurrentScore = 0;
            foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in currentScoreBlueBarDateTimeDecimalListKvp)
            {
                if (dateTimeDecimalKvp.Value > yAxisMax)
                    yAxisMax = dateTimeDecimalKvp.Value;

                if (isSecureScoreTrend)
                {
                    if (dateTimeDecimalKvp.Value > maxCurrentScore)
                    {
                        maxCurrentScore = dateTimeDecimalKvp.Value;
                    }
                }
            }
            foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in averageScoreBlackLineDateTimeDecimalListKvp)
            {
                if (dateTimeDecimalKvp.Value > yAxisMax)
                    yAxisMax = dateTimeDecimalKvp.Value;

                if (isSecureScoreTrend)
                {
                    if (dateTimeDecimalKvp.Value > averageCurrentScore)
                    {
                        averageCurrentScore = dateTimeDecimalKvp.Value;
                    }
                }
            }

            // -1 means unset. With isSecureScoreTrend, the top is the larger of the biggest bar
            // value and twice the biggest average value. Example: bars peaking at 70 with averages
            // peaking at 30 give 70 >= 60, so 70. Bars peaking at 40 give 40 < 60, so 60.
            decimal yAxisMaximumSecureScore = -1;
            if (isSecureScoreTrend)
            {
                if (maxCurrentScore >= averageCurrentScore * 2)
                {
                    yAxisMaximumSecureScore = maxCurrentScore;
                }
                else
                {
                    yAxisMaximumSecureScore = averageCurrentScore * 2;
                }
            }


            string currentScoreBlueBarLegendKey = "Your Score";
            string maxScoreGreenLineLegendKey = "Max Score";
            string averageScoreBlackLineLegendKey = "Average Score";
            // Indexing is used instead of a count check. A null or short seriesLabels list throws
            // here, and any labels already copied are kept while the rest stay at their defaults.
            // For example, one entry replaces only "Your Score".
            try
            {
                currentScoreBlueBarLegendKey = seriesLabels[0];
                maxScoreGreenLineLegendKey = seriesLabels[1];
                averageScoreBlackLineLegendKey = seriesLabels[2];
                
            }
            catch (Exception ex)
            {

            }


            //-----------------
            string defaultFontName = reportStyle.GetDefaultFontName();
            System.Drawing.Color reportHeaderColor = System.Drawing.Color.FromArgb(89, 89, 89);
            //-----------------

            if (currentScoreBlueBarDateTimeDecimalListKvp.Count == 0)
                return;

            var chart = new Chart();
            // A title is added only when chartTitleString has text.
            if (!string.IsNullOrEmpty(chartTitleString))
            {
                chart.Titles.Add(chartTitleString);
            }

            ChartArea chartAreaVendorVsSuppliesDateCost = new ChartArea();
            chartAreaVendorVsSuppliesDateCost.AxisX.Minimum = currentScoreBlueBarDateTimeDecimalListKvp[0].Key.ToOADate();
            chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = currentScoreBlueBarDateTimeDecimalListKvp[currentScoreBlueBarDateTimeDecimalListKvp.Count - 1].Key.ToOADate();
            if (isSecureScoreTrend)
            {
                chartAreaVendorVsSuppliesDateCost.AxisY.Maximum = (double)yAxisMaximumSecureScore;
            }


            System.DateTime firstDate = currentScoreBlueBarDateTimeDecimalListKvp[0].Key;
            System.DateTime lastDate = currentScoreBlueBarDateTimeDecimalListKvp[currentScoreBlueBarDateTimeDecimalListKvp.Count - 1].Key;

            //Fudge factor for when we want to manually adjust x-axis graph 'maximum' values to add more space on the right side of the graph
            bool DEBUG_MAX_DATE = false;
            int DEBUG_MINUTES_TO_ADD = 16293600;
            // The flag is false, so neither this branch nor the span adjustment inside the helper
            // applies.
            if (DEBUG_MAX_DATE)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = lastDate.AddMinutes(DEBUG_MINUTES_TO_ADD).ToOADate();
            }

            // These are starting values only. The helper resets all three ref values before
            // applying its thresholds, so they are replaced on every call.
            DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Years;
            double interval = 1;            
            string dateFormat = "yyyy";

            // The span passed in comes from the current-score dates alone, matching the X limits
            // set above.
            GetDateTimeIntervalTypeIntervalDateFormat(firstDate, lastDate, ref dateTimeIntervalType, ref interval, ref dateFormat, DEBUG_MAX_DATE, DEBUG_MINUTES_TO_ADD);

            chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = dateTimeIntervalType;
            chartAreaVendorVsSuppliesDateCost.AxisX.Interval = interval;

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = 24;

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = dateFormat;


            FontFamily fontFamily = GetFontFamily(reportStyle);
            Font titleFontbold = new Font(fontFamily, 64f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            Font axisLabelFont = new Font(fontFamily, 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Font = axisLabelFont;

            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.Font = axisLabelFont;

            var legend = new Legend();
            legend.Font = axisLabelFont;
            legend.ForeColor = reportHeaderColor;
            chart.Legends.Add(legend);

            chart.ChartAreas.Add(chartAreaVendorVsSuppliesDateCost);
            chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = 24;
            // Sets the top to yAxisMax from the scan above, so the highest bar or line point
            // reaches the top of the plot.
            chart.ChartAreas[0].AxisY.Maximum = (double)yAxisMax;

            chart.Size = new System.Drawing.Size(1920, 600);

            chart.Titles[0].Font = titleFontbold;
            chart.Titles[0].ForeColor = reportHeaderColor;

            // With a single StackedColumn series, each date shows one column whose height is that
            // date's score.
            var sections = chart.Series.Add(currentScoreBlueBarLegendKey);
            sections.Color = System.Drawing.Color.SkyBlue;
            sections.LegendText = currentScoreBlueBarLegendKey;
            sections.ChartType = SeriesChartType.StackedColumn;

            foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in currentScoreBlueBarDateTimeDecimalListKvp)
            {
                sections.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }


            // The max-score line is added only with displaySeries1, matching the Y scan above,
            // which counts its values only in that case.
            if (displaySeries1)
            {
                var maxMBsSeries = chart.Series.Add(maxScoreGreenLineLegendKey);
                maxMBsSeries.Color = System.Drawing.Color.Green;
                maxMBsSeries.LegendText = maxScoreGreenLineLegendKey;
                maxMBsSeries.ChartType = SeriesChartType.Line;
                // For Line series, BorderWidth sets the stroke thickness, here 8 pixels on the
                // 1920-pixel image.
                maxMBsSeries.BorderWidth = 8;

                foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in maxScoreGreenLineDateTimeDecimalListKvp)
                {
                    maxMBsSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
                }
            }

            // The average line is always added, even when its list is empty, so its legend entry
            // appears in either case.
            var averageScoreSeries = chart.Series.Add(averageScoreBlackLineLegendKey);
            averageScoreSeries.Color = System.Drawing.Color.Black;
            averageScoreSeries.LegendText = averageScoreBlackLineLegendKey;
            averageScoreSeries.ChartType = SeriesChartType.Line;
            averageScoreSeries.BorderWidth = 8;

            foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in averageScoreBlackLineDateTimeDecimalListKvp)
            {
                averageScoreSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }

            chart.SaveImage(memoryStream, ChartImageFormat.Png);

        }

        /// <summary>
        /// Stacked column chart with a DateTime horizontal axis and whole-number values
        /// </summary>
        /// <param name="chartTitleString"></param>
        /// <param name="dateTimeXDecimalYListKvp"></param>
        /// <param name="memoryStream"></param>
        public static void GetDateTimeXDecimalYStackedColumnChartImage(
            string chartTitleString,
            MemoryStream memoryStream,
            IReportStyle reportStyle,
            List<KeyValuePair<System.DateTime, Int64>> dateTimeXDecimalYListKvp,
            string legendText,
            System.Drawing.Color systemDrawingColor,
            DateTimeIntervalType overrideIntervalType = DateTimeIntervalType.NotSet,
            double overrideInterval = -1,
            string overrideDateFormat = "",
            int overrideAxisXMaxFontSize = -1)
        {
            // An empty list returns before the first and last entries are indexed and before
            // anything is written to the stream.
            if (dateTimeXDecimalYListKvp.Count == 0)
            {
                return;
            }

            //Sort the lists by date time key
            dateTimeXDecimalYListKvp = dateTimeXDecimalYListKvp.OrderBy(x => x.Key).ToList();
            // The largest value later becomes the Y maximum, so the tallest column reaches the top
            // of the plot.
            long largest = 0;
            foreach (KeyValuePair<DateTime, Int64> dateTimeDecimalKvp in dateTimeXDecimalYListKvp)
            {
                if (dateTimeDecimalKvp.Value > largest)
                    largest = (long)dateTimeDecimalKvp.Value;
            }



            //-----------------
            string defaultFontName = reportStyle.GetDefaultFontName();
            System.Drawing.Color reportHeaderColor = System.Drawing.Color.FromArgb(89, 89, 89);
            //-----------------

            var chart = new Chart();
            if (!string.IsNullOrEmpty(chartTitleString))
            {
                chart.Titles.Add(chartTitleString);
            }

            //YYYY-MM
            //MM-DD
            //DD-HH
            //HH-MM
            ChartArea chartAreaVendorVsSuppliesDateCost = new ChartArea();
            // The list was sorted above, so index 0 and the last index are the earliest and latest
            // dates bounding the X axis.
            chartAreaVendorVsSuppliesDateCost.AxisX.Minimum = dateTimeXDecimalYListKvp[0].Key.ToOADate();
            chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = dateTimeXDecimalYListKvp[dateTimeXDecimalYListKvp.Count - 1].Key.ToOADate();


            //default chart
            System.DateTime firstDate = dateTimeXDecimalYListKvp[0].Key;
            System.DateTime lastDate = dateTimeXDecimalYListKvp[dateTimeXDecimalYListKvp.Count - 1].Key;

            //Fudge factor for when we want to manually adjust x-axis graph 'maximum' values to add more space on the right side of the graph
            bool DEBUG_MAX_DATE = false;
            int DEBUG_MINUTES_TO_ADD = 16293600;
            if (DEBUG_MAX_DATE)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = lastDate.AddMinutes(DEBUG_MINUTES_TO_ADD).ToOADate();
            }

            DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Years;
            double interval = 1;
            string dateFormat = "yyyy";

            // The interval type, step and label format come from the span between those two dates,
            // with the flag off.
            GetDateTimeIntervalTypeIntervalDateFormat(firstDate, lastDate, ref dateTimeIntervalType, ref interval, ref dateFormat, DEBUG_MAX_DATE, DEBUG_MINUTES_TO_ADD);

            chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = dateTimeIntervalType;
            chartAreaVendorVsSuppliesDateCost.AxisX.Interval = interval;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = dateFormat;

            //overrideIntervalType
            if (!overrideIntervalType.Equals(DateTimeIntervalType.NotSet))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = overrideIntervalType;
            }

            //overrideInterval
            if (!overrideInterval.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = overrideInterval;
            }

            //overrideDateFormat
            if (!string.IsNullOrEmpty(overrideDateFormat))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = overrideDateFormat;
            }

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = 24;
            if (!overrideAxisXMaxFontSize.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = overrideAxisXMaxFontSize;
            }

            FontFamily fontFamily = GetFontFamily(reportStyle);
            Font titleFontbold = new Font(fontFamily, 64f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            Font axisLabelFont = new Font(fontFamily, 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Font = axisLabelFont;

            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.Font = axisLabelFont;

            chart.ChartAreas.Add(chartAreaVendorVsSuppliesDateCost);
            chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = 24;
            // long converts implicitly to the double that Axis.Maximum takes.
            chart.ChartAreas[0].AxisY.Maximum = largest;

            chart.Size = new System.Drawing.Size(1920, 600);

            chart.Titles[0].Font = titleFontbold;
            chart.Titles[0].ForeColor = reportHeaderColor;

            // The series itself is named after the title, while the legend row shows legendText.
            var series = chart.Series.Add(chartTitleString);

            // No Legend object is added when legendText is empty, so the chart then shows no
            // legend at all.
            if (!string.IsNullOrEmpty(legendText))
            {
                var legend = new Legend();
                legend.Font = axisLabelFont;
                legend.ForeColor = reportHeaderColor;
                chart.Legends.Add(legend);
                series.LegendText = legendText;
            }

            series.ChartType = SeriesChartType.StackedColumn;
            series.Color = systemDrawingColor;

            foreach (KeyValuePair<System.DateTime, Int64> dateTimeDecimalKvp in dateTimeXDecimalYListKvp)
            {
                series.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }

            chart.SaveImage(memoryStream, ChartImageFormat.Png);

        }


        /// <summary>
        /// Stacked column chart with a DateTime horizontal axis and decimal values
        /// </summary>
        /// <param name="chartTitleString"></param>
        /// <param name="dateTimeXDecimalYListKvp"></param>
        /// <param name="memoryStream"></param>
        public static void GetDateTimeXDecimalYStackedColumnChartImage(
            string chartTitleString, 
            MemoryStream memoryStream, 
            IReportStyle reportStyle, 
            List<KeyValuePair<System.DateTime, Decimal>> dateTimeXDecimalYListKvp, 
            string legendText, 
            System.Drawing.Color systemDrawingColor,
            DateTimeIntervalType overrideIntervalType = DateTimeIntervalType.NotSet,
            double overrideInterval = -1,
            string overrideDateFormat = "",
            int overrideAxisXMaxFontSize = -1)
        {
            // Same flow as the Int64 overload above, but with decimal values. The Y maximum is
            // cast to double further down because Axis.Maximum is a double.
            if (dateTimeXDecimalYListKvp.Count == 0)
            {
                return;
            }

            //Sort the lists by date time key
            dateTimeXDecimalYListKvp = dateTimeXDecimalYListKvp.OrderBy(x => x.Key).ToList();
            // The scan starts at 0, so only positive values raise the maximum that becomes the Y
            // top.
            decimal largest = 0;
            foreach (KeyValuePair<DateTime, Decimal> dateTimeDecimalKvp in dateTimeXDecimalYListKvp)
            {
                if (dateTimeDecimalKvp.Value > largest)
                    largest = dateTimeDecimalKvp.Value;
            }

            

            //-----------------
            string defaultFontName = reportStyle.GetDefaultFontName();
            System.Drawing.Color reportHeaderColor = System.Drawing.Color.FromArgb(89, 89, 89);
            //-----------------

            var chart = new Chart();
            if (!string.IsNullOrEmpty(chartTitleString))
            {
                chart.Titles.Add(chartTitleString);
            }

            //YYYY-MM
            //MM-DD
            //DD-HH
            //HH-MM
            ChartArea chartAreaVendorVsSuppliesDateCost = new ChartArea();
            chartAreaVendorVsSuppliesDateCost.AxisX.Minimum = dateTimeXDecimalYListKvp[0].Key.ToOADate();
            chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = dateTimeXDecimalYListKvp[dateTimeXDecimalYListKvp.Count - 1].Key.ToOADate();


            //default chart
            System.DateTime firstDate = dateTimeXDecimalYListKvp[0].Key;
            System.DateTime lastDate = dateTimeXDecimalYListKvp[dateTimeXDecimalYListKvp.Count - 1].Key;

            //Fudge factor for when we want to manually adjust x-axis graph 'maximum' values to add more space on the right side of the graph
            bool DEBUG_MAX_DATE = false;
            int DEBUG_MINUTES_TO_ADD = 16293600;
            if (DEBUG_MAX_DATE)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = lastDate.AddMinutes(DEBUG_MINUTES_TO_ADD).ToOADate();
            }

            DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Years;
            double interval = 1;
            string dateFormat = "yyyy";

            GetDateTimeIntervalTypeIntervalDateFormat(firstDate, lastDate, ref dateTimeIntervalType, ref interval, ref dateFormat, DEBUG_MAX_DATE, DEBUG_MINUTES_TO_ADD);

            chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = dateTimeIntervalType;
            chartAreaVendorVsSuppliesDateCost.AxisX.Interval = interval;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = dateFormat;

            //overrideIntervalType
            if (!overrideIntervalType.Equals(DateTimeIntervalType.NotSet))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = overrideIntervalType;
            }

            //overrideInterval
            if(!overrideInterval.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = overrideInterval;
            }

            //overrideDateFormat
            if (!string.IsNullOrEmpty(overrideDateFormat))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = overrideDateFormat;
            }

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = 24;
            // Only the X label cap can be overridden; the Y label cap stays at 24.
            if (!overrideAxisXMaxFontSize.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = overrideAxisXMaxFontSize;
            }

            FontFamily fontFamily = GetFontFamily(reportStyle);
            Font titleFontbold = new Font(fontFamily, 64f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            Font axisLabelFont = new Font(fontFamily, 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Font = axisLabelFont;

            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.Font = axisLabelFont;


            chart.ChartAreas.Add(chartAreaVendorVsSuppliesDateCost);
            chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = 24;
            // The cast to double is required because Axis.Maximum is a double. It keeps the
            // tallest column at the top of the plot.
            chart.ChartAreas[0].AxisY.Maximum = (double)largest;

            chart.Size = new System.Drawing.Size(1920, 600);

            chart.Titles[0].Font = titleFontbold;
            chart.Titles[0].ForeColor = reportHeaderColor;

            var series = chart.Series.Add(chartTitleString);

            // As in the other overload, the legend exists only when legendText has text.
            if (!string.IsNullOrEmpty(legendText))
            {
                var legend = new Legend();
                legend.Font = axisLabelFont;
                legend.ForeColor = reportHeaderColor;
                chart.Legends.Add(legend);
                series.LegendText = legendText;
            }

            series.ChartType = SeriesChartType.StackedColumn;
            series.Color = systemDrawingColor;

            foreach (KeyValuePair<System.DateTime, Decimal> dateTimeDecimalKvp in dateTimeXDecimalYListKvp)
            {
                series.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }

            chart.SaveImage(memoryStream, ChartImageFormat.Png);

        }

        /// <summary>
        /// Stacked column chart with a DateTime horizontal axis and a line drawn on top of the bars
        /// </summary>
        /// <param name="chartTitleString"></param>
        /// <param name="memoryStream"></param>
        public static void GetDateTimeXDecimalYStackedColumnLineChartImage(
            string chartTitleString, 
            MemoryStream memoryStream, IReportStyle reportStyle, 
            List<KeyValuePair<System.DateTime, Int64>> barDateTimeXDecimalYListKvp, 
            string barLegendText, 
            System.Drawing.Color barColor,
            List<KeyValuePair<System.DateTime, Int64>> lineDateTimeXDecimalYListKvp2,
            string lineLegendText2,
            System.Drawing.Color lineColor2,
            DateTimeIntervalType overrideIntervalType = DateTimeIntervalType.NotSet,
            double overrideInterval = -1,
            string overrideDateFormat = "",
            int overrideAxisXMaxFontSize = -1,
            Docking overrideLegendDocking = Docking.Right
            )
        {
            // Returns only when both lists are empty. If one list is empty, the chart still draws,
            // and the combined list below then holds only the other list's dates.
            if (barDateTimeXDecimalYListKvp.Count == 0 && lineDateTimeXDecimalYListKvp2.Count == 0)
            {
                return;
            }

            //Sort the lists by date time key
            barDateTimeXDecimalYListKvp = barDateTimeXDecimalYListKvp.OrderBy(x => x.Key).ToList();
            lineDateTimeXDecimalYListKvp2 = lineDateTimeXDecimalYListKvp2.OrderBy(x => x.Key).ToList();

            // The Y maximum is taken across both lists, so neither a column nor the line runs
            // above the top.
            long largest = 0;
            foreach (KeyValuePair<DateTime, Int64> dateTimeDecimalKvp in barDateTimeXDecimalYListKvp)
            {
                if (dateTimeDecimalKvp.Value > largest)
                    largest = (long)dateTimeDecimalKvp.Value;
            }
            foreach (KeyValuePair<DateTime, Int64> dateTimeDecimalKvp in lineDateTimeXDecimalYListKvp2)
            {
                if (dateTimeDecimalKvp.Value > largest)
                    largest = (long)dateTimeDecimalKvp.Value;
            }



            //-----------------
            string defaultFontName = reportStyle.GetDefaultFontName();
            System.Drawing.Color reportHeaderColor = System.Drawing.Color.FromArgb(89, 89, 89);
            //-----------------

            var chart = new Chart();
            if (!string.IsNullOrEmpty(chartTitleString))
            {
                chart.Titles.Add(chartTitleString);
            }

            //YYYY-MM
            //MM-DD
            //DD-HH
            //HH-MM
            ChartArea chartAreaVendorVsSuppliesDateCost = new ChartArea();
            // Merges both lists so the X axis runs from the earliest to the latest date of either
            // one. Line points dated beyond the bars therefore stay inside the range.
            List<KeyValuePair<DateTime, Int64>> combinedNotSorted = new List<KeyValuePair<DateTime, Int64>>();
            combinedNotSorted.AddRange(barDateTimeXDecimalYListKvp);
            combinedNotSorted.AddRange(lineDateTimeXDecimalYListKvp2);
            combinedNotSorted = combinedNotSorted.OrderBy(x => x.Key).ToList();
            // The guard above ensures at least one list has entries, so index 0 and the last index
            // of the merged list exist.
            double overallMin = combinedNotSorted[0].Key.ToOADate();
            double overallMax = combinedNotSorted[combinedNotSorted.Count - 1].Key.ToOADate();
            chartAreaVendorVsSuppliesDateCost.AxisX.Minimum = overallMin;
            chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = overallMax;


            //default chart
            System.DateTime firstDate = combinedNotSorted[0].Key;
            System.DateTime lastDate = combinedNotSorted[combinedNotSorted.Count - 1].Key;

            //Fudge factor for when we want to manually adjust x-axis graph 'maximum' values to add more space on the right side of the graph
            bool DEBUG_MAX_DATE = false;
            int DEBUG_MINUTES_TO_ADD = 16293600;
            if (DEBUG_MAX_DATE)
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Maximum = lastDate.AddMinutes(DEBUG_MINUTES_TO_ADD).ToOADate();
            }
            

            DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Years;
            double interval = 1;
            string dateFormat = "yyyy";

            // The span measured here covers both series together, so ticks suit the whole merged
            // range.
            GetDateTimeIntervalTypeIntervalDateFormat(firstDate, lastDate, ref dateTimeIntervalType, ref interval, ref dateFormat, DEBUG_MAX_DATE, DEBUG_MINUTES_TO_ADD);

            chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = dateTimeIntervalType;
            chartAreaVendorVsSuppliesDateCost.AxisX.Interval = interval;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = dateFormat;

            //overrideIntervalType
            if (!overrideIntervalType.Equals(DateTimeIntervalType.NotSet))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.IntervalType = overrideIntervalType;
            }

            //overrideInterval
            if (!overrideInterval.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.Interval = overrideInterval;
            }

            //overrideDateFormat
            if (!string.IsNullOrEmpty(overrideDateFormat))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Format = overrideDateFormat;
            }

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = 24;
            if (!overrideAxisXMaxFontSize.Equals(-1))
            {
                chartAreaVendorVsSuppliesDateCost.AxisX.LabelAutoFitMaxFontSize = overrideAxisXMaxFontSize;
            }

            FontFamily fontFamily = GetFontFamily(reportStyle);
            Font titleFontbold = new Font(fontFamily, 64f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            Font axisLabelFont = new Font(fontFamily, 24f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisX.LabelStyle.Font = axisLabelFont;

            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.ForeColor = reportHeaderColor;
            chartAreaVendorVsSuppliesDateCost.AxisY.LabelStyle.Font = axisLabelFont;

            chart.ChartAreas.Add(chartAreaVendorVsSuppliesDateCost);
            chart.ChartAreas[0].AxisY.LabelAutoFitMaxFontSize = 24;
            chart.ChartAreas[0].AxisY.Maximum = (double)largest;

            chart.Size = new System.Drawing.Size(1920, 600);

            chart.Titles[0].Font = titleFontbold;
            chart.Titles[0].ForeColor = reportHeaderColor;

            var barSeries = chart.Series.Add(barLegendText);

            // This single Legend is the only one added to the chart, and both the bar entry and
            // the line entry are listed in it.
            var barLegend = new Legend();
            barLegend.Font = axisLabelFont;
            barLegend.ForeColor = reportHeaderColor;
            // Any docking other than Right, the default, becomes Bottom. For example, passing
            // Docking.Top or Docking.Left still docks the legend at the bottom.
            if (!overrideLegendDocking.Equals(Docking.Right))
                barLegend.Docking = Docking.Bottom;
            chart.Legends.Add(barLegend);
            barSeries.LegendText = barLegendText;

            barSeries.ChartType = SeriesChartType.StackedColumn;
            barSeries.Color = barColor;

            foreach (KeyValuePair<System.DateTime, Int64> dateTimeDecimalKvp in barDateTimeXDecimalYListKvp)
            {
                barSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }


            // The line series is added after the bars so it is drawn over them. Its width of 8
            // keeps it visible across the wide image.
            var lineSeries = chart.Series.Add(lineLegendText2);
            lineSeries.LegendText = lineLegendText2;
            lineSeries.ChartType = SeriesChartType.Line;
            lineSeries.Color = lineColor2;
            lineSeries.BorderWidth = 8;

            foreach (KeyValuePair<System.DateTime, Int64> dateTimeDecimalKvp in lineDateTimeXDecimalYListKvp2)
            {
                lineSeries.Points.AddXY(dateTimeDecimalKvp.Key.ToOADate(), dateTimeDecimalKvp.Value);
            }


            chart.SaveImage(memoryStream, ChartImageFormat.Png);

        }

        /// <summary>
        /// Picks the tick type, step and label format from the span between two dates. All three
        /// ref values are reset first, and each tighter threshold then overwrites them, so the
        /// smallest matching threshold wins. Example: 90 minutes is below 360 but not 60, giving
        /// Hours, step 1, "MMM-dd-yy h tt". Two years, 1,051,200 minutes, is below 1,576,800 but
        /// not 525,600, giving Months, step 3, "MMM-yy". A lastDate before firstDate gives negative
        /// minutes and lands in the finest case.
        /// </summary>
        public static void GetDateTimeIntervalTypeIntervalDateFormat(DateTime firstDate, DateTime lastDate, ref DateTimeIntervalType dateTimeIntervalType, ref double interval, ref string dateFormat, bool DEBUG_MAX_DATE, int DEBUG_MINUTES_TO_ADD)
        {
            double minutes = 1;
            // TotalMinutes is fractional, so a span of 59.5 minutes still counts as under an hour.
            minutes = (lastDate - firstDate).TotalMinutes;
            if (DEBUG_MAX_DATE)
            {
                // When the flag is set, the same minutes the caller added to the axis maximum
                // widen the span, so the ticks match the widened axis.
                minutes += DEBUG_MINUTES_TO_ADD;
            }

            dateTimeIntervalType = DateTimeIntervalType.Years;
            interval = 1;
            dateFormat = "yyyy";

            //Less that 3 years, 60 minutes/hour * 24 hours/1 day * 365 days/1 year * 3 years = 60 * 24 * 365 * 3
            if (minutes < 60 * 24 * 365 * 3)
            {
                dateTimeIntervalType = DateTimeIntervalType.Months;
                interval = 3;
                dateFormat = "MMM-yy";
            }

            //Less that 1 year, 60 minutes/hour * 24 hours/1 day * 365 days/1 year = 60*24*365
            if (minutes < 60 * 24 * 365)
            {
                dateTimeIntervalType = DateTimeIntervalType.Months;
                interval = 1;
                dateFormat = "MMM-yy";
            }

            //Less than 2 months, 60 minutes/hour * 24 hours/1 day * 31 days/1 month * 2 months = 60*24*31*2
            if (minutes < 60 * 24 * 62)
            {
                dateTimeIntervalType = DateTimeIntervalType.Weeks;
                interval = 1;
                dateFormat = "MMM-dd-yy";
            }

            //Less than 7 days, 60 minutes/hour * 24 hours/1 day * 7 days = 60*24*7
            if (minutes < 60 * 24 * 7)
            {
                dateTimeIntervalType = DateTimeIntervalType.Days;
                interval = 1;
                dateFormat = "MMM-dd-yy";
            }

            //Less than 1 days, 60 minutes/hour * 24 hours/1 day = 60*24
            if (minutes < 60 * 24)
            {
                // Under a day, ticks fall every 6 hours, and "h tt" prints a 12-hour clock with
                // AM/PM.
                dateTimeIntervalType = DateTimeIntervalType.Hours;
                interval = 6;
                dateFormat = "MMM-dd-yy h tt";
            }

            //Less than 6 hours, 60 minutes/hour * 6 hours = 60*6
            if (minutes < 60 * 6)
            {
                dateTimeIntervalType = DateTimeIntervalType.Hours;
                interval = 1;
                dateFormat = "MMM-dd-yy h tt";
            }

            //Less than 1 hour, 60 minutes/1 hour = 60*1
            if (minutes < 60)
            {
                // Under an hour, ticks fall every 15 minutes, and "H:mm" prints a 24-hour clock.
                dateTimeIntervalType = DateTimeIntervalType.Minutes;
                interval = 15;
                dateFormat = "MMM-dd-yy H:mm";
            }


            //Less than 15 minutes
            if (minutes < 15)
            {
                // Under 15 minutes, including a span of 0 when both dates are equal, ticks fall
                // every 2 minutes.
                dateTimeIntervalType = DateTimeIntervalType.Minutes;
                interval = 2;
                dateFormat = "MMM-dd-yy H:mm";
            }
        }

    }
}
