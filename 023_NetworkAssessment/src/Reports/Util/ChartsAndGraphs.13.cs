using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
using MindFusion.Charting.WinForms;
using System.Drawing.Imaging;
using MindFusion.Charting;

namespace NetworkAssessment.Reports.Util
{
    /// <summary>
    /// Provides methods for building charts used in various network assessment reports.
    /// </summary>
    public partial class ChartsAndGraphs
    {
        /// <summary>
        /// Generates a bar graph for issues in each network system.
        /// </summary>
        /// <param name="dataSet">Sorted dictionary mapping numbers to lists of found issues.</param>
        /// <param name="title">Name of the chart.</param>
        /// <param name="extraChartSettingsReportModernization">Settings passed by the report given by the specific assessment, i.e. turn off the labels (legend).</param>
        /// <returns>The generated bar graph.</returns>
        public static Bitmap IssueBarGraph(SortedDictionary<int, List<IssueObj>> dataSet, string title, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
            int issueType = 0;
            int valuesSize = 0;
            //z for Symantec chart
            int widthOfLongestColumn = 0;
            List<List<double>> correctlyOrderedValues = new List<List<double>>();
            List<List<double>> oneValueExceptionsPerSystem = new List<List<double>>();
            List<List<double>> exceptionsPerSystem = new List<List<double>>();
            List<string> topLabels = new List<string>();
            List<string> topLabelsOneException = new List<string>();
            int exceptionCount = 0;
            List<int> issueScoreTotal = GetTotalIssueScore(dataSet);
            List<int> issueScoreTotalChartWidth = GetTotalIssueWidth(dataSet);
            //Symantec chart csharp code


            foreach (KeyValuePair<int, List<IssueObj>> kvp in dataSet)
            {
                issueType = kvp.Key; //not issueType but will group based on number of values in the grouping
                valuesSize = kvp.Value.Count;//Number of issues found or number of data values in the grouping          
                List<IssueObj> OrderedValues = OrderData(kvp.Value);

                if (issueType == 1) //meaning if current data scan - for assessment data ordering doing something different. affects first two assessments
                {
                    // Each issue becomes a one-element series holding only the current score.
                    // Issues whose exception count equals their first multiplier go to the
                    // exception list, and all others go to the normal list.
                    foreach (IssueObj issueData in OrderedValues)
                    {
                        if (issueData.issueException.Count == 0)
                        {

                            List<double> temp = new List<double>();
                            int currentInt = issueData.issueSum.ElementAt(0);
                            temp.Add(currentInt);
                            correctlyOrderedValues.Add(temp);
                        }
                        else if (issueData.issueException.Count == issueData.issueMultiplier[0])
                        {
                            exceptionCount++;
                            List<double> temp = new List<double>();
                            int currentInt = issueData.issueSum.ElementAt(0);
                            temp.Add(currentInt);
                            oneValueExceptionsPerSystem.Add(temp);
                        }
                        else
                        {
                            List<double> temp = new List<double>();
                            int currentInt = issueData.issueSum.ElementAt(0);
                            temp.Add(currentInt);
                            correctlyOrderedValues.Add(temp);
                        }




                    }

                }
                else //Done for comparison graphs. Meaning there are values for both the prior and current values.
                {

                    foreach (IssueObj issueData in OrderedValues)
                    {
                        // Comparison mode reads issueException[0] and [1] and issueSum[0] and [1],
                        // so every issue needs at least two entries in each list or ElementAt
                        // throws.
                        if (issueData.issueException.ElementAt(0).Contains("Xx-No Current Issue-xX") && issueData.issueException.ElementAt(1).Contains("Xx-No Previous Issue-xX"))
                        {
                           
                            

                            List<double> temp = new List<double>();
                            int currentValInt = issueData.issueSum.ElementAt(0); // Get current int
                            int previousValInt = issueData.issueSum.ElementAt(1); // Get previous int
                            temp.Add(currentValInt);
                            temp.Add(previousValInt);
                            correctlyOrderedValues.Add(temp);
                            
                           
                            
                        }
                        else //Orderedvalues have an exception for one of the values
                        {
                            // Any issue that lacks both "no issue" markers counts as an exception
                            // here. Its two-point series still goes into
                            // oneValueExceptionsPerSystem and is still drawn.
                            exceptionCount++;
                            List<double> temp = new List<double>();
                            int currentValInt = issueData.issueSum.ElementAt(0); // Get current int
                            int previousValInt = issueData.issueSum.ElementAt(1); // Get previous int

                            temp.Add(currentValInt);
                            temp.Add(previousValInt);
                            oneValueExceptionsPerSystem.Add(temp);//Needed for data flip


                        }


                    }
                }
            }
            //Lists need to be reversed before any code referencing them, else the bars will come out in a flipped order
            oneValueExceptionsPerSystem.Reverse();
            // All four lists are reversed together so that series positions and totals stay
            // aligned. The score lists come from the helpers in dataSet key order.
            correctlyOrderedValues.Reverse();
            issueScoreTotal.Reverse();
            issueScoreTotalChartWidth.Reverse();
            //end of Symantec chart

            BarChart chart = new BarChart();
            MindFusion.Drawing.Brush colorTitleMindFusionChart = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));
            MindFusion.Drawing.Brush colorLabelsMindFusionChart = new MindFusion.Drawing.SolidBrush(Color.FromArgb(255, 255, 255));
            chart.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            List<Color> colorsForBars = new List<Color>();
            colorsForBars = BuildColorMapping(valuesSize, false, new ChartSettings());

            //Symantec chart
            //calculate graph size based on the representation of the max column length
            if (issueType == 1)// presumably meaning current
            {
                // With a single scan there is one total, so index 0 is the only width to size the
                // axis from.
                widthOfLongestColumn = issueScoreTotalChartWidth.ElementAt(0); //1d assessment - abort tab etc,. - 0 since only one value in the list
                chart.YAxisSettings.LabelType = AxisLabelType.Custom;
                chart.YLabels.Clear();
                chart.YLabels.Add(new List<string> { IL8N.IL8NHelper._getstring(APIcategory, "S11", "Current") });
                chart.Size = new Size(640, 100);
                chart.YAxisSettings.MaxValue = 1;
                chart.YAxisSettings.MinValue = 0;
            }
            else
            {
                // The axis is sized from the longer of the current and previous totals. This needs
                // at least two entries in issueScoreTotalChartWidth.
                widthOfLongestColumn = Math.Max(issueScoreTotalChartWidth.ElementAt(0), issueScoreTotalChartWidth.ElementAt(1));//2d assessment, active directory tab and so forth -0 and 1 because two issues occur typically   // presumably meaning current
                chart.YAxisSettings.LabelType = AxisLabelType.Custom;
                chart.YLabels.Clear();
                chart.YLabels.Add(new List<string> { IL8N.IL8NHelper._getstring(APIcategory, "S12", "Previous"), IL8N.IL8NHelper._getstring(APIcategory, "S11", "Current") });
                chart.Size = new Size(640, 150);
                chart.YAxisSettings.MaxValue = 2;
                chart.YAxisSettings.MinValue = 0;
            }

            // Max throws on an empty list, so dataSet must yield at least one total. If the
            // largest total is 0, scalingFactor becomes infinity, but it is then never applied
            // because the >= check fails.
            double maxIssueScore = issueScoreTotal.Max();
            double scalingFactor = MAX_SUPPORTED_ISSUE_SCORE_WIDTH / maxIssueScore; //chart gets messed up if bars are too long -  x.xzz^E+oo gets added to the high end of the axis, happens somewhere around 2,800,000 ... could keep as fail safe but unlikely to be reached
            // Scaling only happens once the largest score reaches MAX_SUPPORTED_ISSUE_SCORE_WIDTH.
            // For example, with a limit of 1,000,000 and a maximum of 4,000,000, every bar and the
            // axis width are multiplied by 0.25.
            if (maxIssueScore >= MAX_SUPPORTED_ISSUE_SCORE_WIDTH)
            {
                widthOfLongestColumn = (int)(widthOfLongestColumn * scalingFactor);
            }

            //Symantec graph code pt 1
            foreach (List<double> oneExceptionDataSystem in correctlyOrderedValues)
            {
                List<double> tempIssueLabel = new List<double>(); //if it has one value


                double currentIss = oneExceptionDataSystem.ElementAt(0); //Current
                tempIssueLabel.Add(currentIss);
                // Each pair starts as current, previous. It is flipped when total[0] > total[1],
                // so this order depends on which scan scored higher.
                if (issueType == 2) // Graph needs this ordering for comparison, do not disturb ordering
                {
                    double previousIss = oneExceptionDataSystem.ElementAt(1);
                    tempIssueLabel.Add(previousIss);
                    // This check reads issueScoreTotal after the reversal above, so index 0 and
                    // index 1 are swapped compared with the original order.
                    if (issueScoreTotal.ElementAt(0) > issueScoreTotal.ElementAt(1)) tempIssueLabel.Reverse();

                }

                exceptionsPerSystem.Add(tempIssueLabel);

            }

            // Exception series are added after the normal ones, so they stack last in every bar.
            foreach (List<double> dataSystem in oneValueExceptionsPerSystem)
            {
                List<double> tempIssue = new List<double>();

                double currentIss = dataSystem.ElementAt(0); //Current
                tempIssue.Add(currentIss);
                if (issueType == 2) // Graph needs this ordering for comparison, do not disturb ordering
                {
                    double previousIss = dataSystem.ElementAt(1);
                    tempIssue.Add(previousIss);
                    if (issueScoreTotal.ElementAt(0) > issueScoreTotal.ElementAt(1)) tempIssue.Reverse();

                }

                exceptionsPerSystem.Add(tempIssue);
            }
            // When total[0] < total[1], every pair is reversed at this point. Pairs already
            // flipped when total[0] > total[1] are not touched again. Equal totals leave all pairs
            // as they are.
            if (issueType == 2)
            {
                if (issueScoreTotal.ElementAt(0) < issueScoreTotal.ElementAt(1))
                {
                    foreach (List<double> simpleValue in exceptionsPerSystem)
                    {
                        simpleValue.Reverse();
                    }
                }
            }
            //Symantec graph code end
            chart.Data.Clear();
            foreach (List<double> simpleValue in exceptionsPerSystem)
            {
                // The same factor scales the bar values and widthOfLongestColumn, which keeps the
                // bars in proportion to the axis maximum.
                if (maxIssueScore >= MAX_SUPPORTED_ISSUE_SCORE_WIDTH)
                {
                    for (int i = 0; i < simpleValue.Count; i++)
                    {
                        simpleValue[i] = simpleValue[i] * scalingFactor;
                    }
                }
                chart.Data.Add(simpleValue);
            }
            chart.ChartMargins = new MindFusion.Charting.Margins(10, 9, 9, 0);
            chart.BarType = BarType.Double;
            chart.BarSeriesLayout = BarSeriesLayout.Stacked;
            chart.BackColor = Color.White;
            chart.Horizontal = true;
            chart.BorderType = BorderType.FrameOnly;
            chart.ResizeType = ResizeType.StayInCenter;
            chart.TitleText = title;
            chart.TitleBrush = colorTitleMindFusionChart;
            chart.XAxisSettings.LabelBrush = colorLabelsMindFusionChart;
            chart.XAxisSettings.AxisLength = 500;
            chart.XAxisSettings.DrawZero = true;
            chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value;
            chart.YAxisSettings.LabelBrush = colorTitleMindFusionChart;
            chart.LabelBrush = colorTitleMindFusionChart;
            chart.YAxisSettings.RotationAngle = 45;
            chart.YAxisSettings.LabelOffset = 2;
            chart.YAxisSettings.LabelAtTheAxis = true;
            chart.TopLabelType = LabelType.Custom;


            //Symantec graph continued
            List<List<string>> topLabelToDisplay = new List<List<string>>();
            foreach (int issueSummation in issueScoreTotal)
            {
                topLabels.Add(issueSummation.ToString());
            }
            // Only the last stacked series carries the total labels. Earlier series get "" so the
            // totals are not drawn once per segment. The "" pair has two entries to match the two
            // bars in comparison mode.
            for (int i = 0; i < exceptionsPerSystem.Count; i++) //Graph needs a list of a list of strings, not a list of strings, need empty "" top labels to avoid issue score appearing twice
            {
                if (i < exceptionsPerSystem.Count - 1)
                {
                    topLabelToDisplay.Add(new List<string> { "", "" });
                }
                else topLabelToDisplay.Add(topLabels);
            }

            chart.XAxisSettings.MinValue = 0; //Else bar chart can go into negatives so this may be completely superfluous setting
            chart.TopLabels = topLabelToDisplay; //Labels are now shown at the top right of the bars

            // Headroom grows with the longest bar so the top label fits past the bar's end. For
            // example, a width of 2,000 gives a maximum of 2,500, 300 gives 320, and 50 gives 60.
            if (widthOfLongestColumn > 1000)
            {
                chart.XAxisSettings.MaxValue = widthOfLongestColumn + 500; //dynamic width setting 
            }
            else if (widthOfLongestColumn > 100)
            {
                chart.XAxisSettings.MaxValue = widthOfLongestColumn + 20; //dynamic width setting 
            }
            else if (widthOfLongestColumn <= 100)
            {
                chart.XAxisSettings.MaxValue = widthOfLongestColumn + 10; //dynamic width setting 
            }
            // Brushes are applied in series order, and the colour mapping is built from
            // valuesSize, which is the issue count of the last dataSet group.
            MindFusion.Drawing.BrushCollection bc = new MindFusion.Drawing.BrushCollection();
            foreach (Color c in colorsForBars)
            {
                bc.Add(new MindFusion.Drawing.SolidBrush(c));
            }
            chart.ChartBrushes = bc;
            //just added failsafe since a prior code file had it    
            if (valuesSize == 0 || valuesSize == exceptionCount) // in case of no issues found
            {
                chart.Data.Clear();
                List<double> valueZero = new List<double> { 0 };
                if (issueType == 2) valueZero.Add(0);
                chart.Data.Add(valueZero);
                chart.TopLabels.Clear();
                chart.TopLabelOffset = 5;
                // Each top label is a zero value, one per bar, which shows a score of 0.
                chart.TopLabels = valueZero; //Labels are shown at the top right of the bars

            }

            // The bitmap is taken before Dispose, so it must not depend on the chart staying
            // alive.
            Bitmap toReturn = GetChartImage(chart, extraChartSettingsReportModernization);
            chart.Dispose();
            return toReturn;
        }

    }
}
