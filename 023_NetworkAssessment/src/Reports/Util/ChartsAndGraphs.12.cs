/*
 * Renders horizontal bar charts for assessment reports into bitmaps using the MindFusion WinForms
 * chart control. Each method builds a BarChart and fills its Data rows. It then styles the axes,
 * labels, legend and brushes, passes the chart to GetChartImage or GetChartImageBigger for
 * rendering, and disposes it. BarChartInRow draws clustered rows of integer series.
 * IssueBarGraphBigger and IssueSumsBarGraphBigger draw stacked rows of issue scores: one row for
 * the current assessment, plus a second row for the previous one when comparison data exists. In
 * both, the totals are printed once as top labels on the last data row.
 */
using ICSharpCode.SharpZipLib.Zip;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Wordprocessing;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NetworkAssessment.Reports.Util
{
	public partial class ChartsAndGraphs
	{
		/// <summary>
		/// Draws a 640 by 375 horizontal clustered bar chart with one bar per inner list of
		/// dataPoints and one cluster label per series name, keeping at most the last five of each.
		/// </summary>
		public static Bitmap BarChartInRow(string title, List<List<int>> dataPoints, List<string> seriesNames, List<string> legendLabels, string subTitle, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
		{
			int maxSeriesAmount = 5;
			List<System.Drawing.Color> colorList = TopTwoColorMap();

			if (seriesNames.Count > maxSeriesAmount)
			{
				// Removes from the front so the last five entries survive; with seven names,
				// RemoveRange(0, 2) keeps what were indices 2 to 6. The caller's list is changed
				// in place.
				seriesNames.RemoveRange(0, seriesNames.Count - maxSeriesAmount);
			}

			if (dataPoints.Count > maxSeriesAmount)
			{
				// Trimmed the same way as seriesNames and also in place, so both lists keep their
				// last five entries.
				dataPoints.RemoveRange(0, dataPoints.Count - maxSeriesAmount);
			}

			MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
			MindFusion.Drawing.Brush font_brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(89, 89, 89));

			chart.BarType = MindFusion.Charting.BarType.Bar;
			chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.ClusteredInRow;
			chart.Horizontal = true;
			int width = 640, height = 375;
			chart.Size = new System.Drawing.Size(width, height);

			chart.BackColor = System.Drawing.Color.White;

			chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.Stretch;
			chart.DistBtwSeries = 15;
			chart.TitleBrush = font_brush;

			chart.ChartMargins = new MindFusion.Charting.Margins(7, 10, 9, 0);
			chart.XAxisSettings.DivMarkerLength = 5;

			// One solid brush per color from TopTwoColorMap; the collection becomes the chart's
			// bar fill brushes.
			MindFusion.Drawing.BrushCollection topBrushes = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color x in colorList)
			{
				topBrushes.Add(new MindFusion.Drawing.SolidBrush(x));
			}
			chart.ChartBrushes = topBrushes;

			chart.TitleText = title;
			chart.Data.Clear();
			foreach (List<int> x in dataPoints)
			{
				chart.Data.Add(x);
			}

			List<string> tempLatest = new List<string>();
			foreach (List<int> outerEntry in dataPoints)
			{
				tempLatest.Add(outerEntry?.ToString() ?? "");
			}
			chart.TopLabels = tempLatest;
			chart.TopLabelFormat = MindFusion.Charting.NumberFormat.General;
			chart.TopLabelType = MindFusion.Charting.LabelType.Series;
			chart.LabelBrush = font_brush;

			chart.XAxisSettings.TitleLabel = subTitle;
			chart.XAxisSettings.TitleLabelBrush = font_brush;
			// Leaves 30 units of headroom past the largest single value across all series, so a
			// top value of 42 gives an axis maximum of 72. Max throws InvalidOperationException if
			// dataPoints or any inner list is empty.
			chart.XAxisSettings.MaxValue = dataPoints.Max(x => x.Max()) + 30;

			chart.LegendLabels = legendLabels;

			chart.LegendBrush = font_brush;
			chart.LegendPosition = MindFusion.Charting.Position.Top;
			chart.LegendWidth = 250;
			chart.LegendAlignment = MindFusion.Charting.Alignment.Center;
			chart.LegendColumns = 2;
			chart.LegendBorder = MindFusion.Charting.Border.Flat;
			chart.LegendOffset = 15;

			chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
			chart.YAxisSettings.LabelBrush = font_brush;
			// Series names label the clusters along the Y axis, matching the Series label type set
			// just above.
			chart.ClusterLabels = seriesNames;

			chart.GridPen = new MindFusion.Drawing.Pen(font_brush, 0);
			chart.GridType = MindFusion.Charting.GridType.DashDotDot;

			chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Text;
			chart.XAxisSettings.AxisLength = 400;
			chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.General;
			chart.XAxisSettings.MinValue = 0;
			chart.XAxisSettings.DrawZero = true;
			chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Values;
			chart.XAxisSettings.LabelBrush = font_brush;

			chart.BorderType = MindFusion.Charting.WinForms.BorderType.NoFrame;
			// The bitmap is produced before Dispose, so only the rendered image is returned.
			Bitmap chartImage = GetChartImage(chart, extraChartSettingsReportModernization);
			chart.Dispose();
			return chartImage;
		}


		

		/// <summary>
		/// Draws stacked horizontal issue bars from dataSet. A key of 1 gives a single Current row.
		/// Other keys read current and previous data from index 0 and 1 of each IssueObj's issueSum
		/// and issueException.
		/// </summary>
		public static Bitmap IssueBarGraphBigger(SortedDictionary<int, List<IssueObj>> dataSet, string title, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
		{
			int multiplier = 0;
			int Xlength = 0;
			int curMax = 0;
			List<List<double>> Xvalues = new List<List<double>>();
			List<List<double>> customExceptionList = new List<List<double>>();
			List<List<double>> dataLabelSet = new List<List<double>>();
			int countNonInformational = 0;
			// Scores and widths are reversed below together with the value lists, so afterwards
			// their index 0 refers to what was their last element.
			List<int> issueScores = GetTotalIssueScore(dataSet);
			List<int> issueWidths = GetTotalIssueWidth(dataSet);
			// Each entry overwrites multiplier and Xlength. SortedDictionary enumerates keys in
			// ascending order, so after the loop both hold the values of the highest key.
			foreach (KeyValuePair<int, List<IssueObj>> entry in dataSet)
			{
				multiplier = entry.Key;
				Xlength = entry.Value.Count;
				List<IssueObj> toReverse = OrderData(entry.Value);

				if (multiplier == 1)
				{
					foreach (var toParse in toReverse)
					{
						// Issues with no exceptions, and issues with fewer exceptions than
						// issueMultiplier[0], become ordinary rows in Xvalues. Only issues whose
						// exception count equals issueMultiplier[0] go to customExceptionList and
						// are counted in countNonInformational.
						if (toParse.issueException.Count == 0)
						{
							List<double> values = new List<double>();
							int val = toParse.issueSum.ElementAt(0);
							values.Add(val);
							Xvalues.Add(values);
						}
						else if (toParse.issueException.Count == toParse.issueMultiplier[0])
						{
							countNonInformational++;
							List<double> customExceptionValues = new List<double>();
							int val = toParse.issueSum.ElementAt(0);
							customExceptionValues.Add(val);
							customExceptionList.Add(customExceptionValues);
						}
						else
						{
							List<double> values = new List<double>();
							int val = toParse.issueSum.ElementAt(0);
							values.Add(val);
							Xvalues.Add(values);
						}

					}
				}
				else
				{
					foreach (var toParse in toReverse)
					{
						// Two-row branch where index 0 holds current data and index 1 previous
						// data. When neither exception entry contains its no-issue marker, the
						// issue becomes an exception row with both sums kept.
						if (!toParse.issueException.ElementAt(0).Contains("Xx-No Current Issue-xX") && !toParse.issueException.ElementAt(1).Contains("Xx-No Previous Issue-xX"))
						{
							countNonInformational++;
							List<double> customExceptionValues = new List<double>();
							int valCurrent = toParse.issueSum.ElementAt(0);
							int valPrevious = toParse.issueSum.ElementAt(1);
							customExceptionValues.Add(valCurrent);
							customExceptionValues.Add(valPrevious);
							customExceptionList.Add(customExceptionValues);
						}
						else if (toParse.issueException.ElementAt(0).Contains("Xx-No Current Issue-xX") && !toParse.issueException.ElementAt(1).Contains("Xx-No Previous Issue-xX"))
						{
							// Marker in the current slot only: the current sum is kept and the
							// previous value is forced to 0.
							List<double> values = new List<double>();
							int valCurrent = toParse.issueSum.ElementAt(0);
							int valPrevious = 0;
							values.Add(valCurrent);
							values.Add(valPrevious);
							Xvalues.Add(values);

						}
						else if (!toParse.issueException.ElementAt(0).Contains("Xx-No Current Issue-xX") && toParse.issueException.ElementAt(1).Contains("Xx-No Previous Issue-xX"))
						{
							// Marker in the previous slot only: the current value is forced to 0
							// and the previous sum is kept.
							List<double> values = new List<double>();
							int valCurrent = 0;
							int valPrevious = toParse.issueSum.ElementAt(1);
							values.Add(valCurrent);
							values.Add(valPrevious);
							Xvalues.Add(values);
						}
						else
						{
							// Both markers present: both sums are kept unchanged as an ordinary
							// row.
							List<double> values = new List<double>();
							int valCurrent = toParse.issueSum.ElementAt(0);
							int valPrevious = toParse.issueSum.ElementAt(1);
							values.Add(valCurrent);
							values.Add(valPrevious);
							Xvalues.Add(values);
						}
					}
				}
			}
			// All four lists are reversed together, so the order produced by OrderData is flipped
			// in the chart.
			customExceptionList.Reverse();
			Xvalues.Reverse();
			issueScores.Reverse();
			issueWidths.Reverse();
			MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
			MindFusion.Drawing.Brush font_brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(89, 89, 89));
			MindFusion.Drawing.Brush font_brushWhite = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));

			chart.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			List<System.Drawing.Color> mappedColors = new List<System.Drawing.Color>();

			// The number of colors follows Xlength, the issue count of the last dataSet entry.
			mappedColors = BuildColorMapping(Xlength, is3D, chartSettings);

			if (multiplier == 1)
			{
				// curMax is the bar length used to size the X axis below; with two rows it is the
				// longer of the first two widths.
				curMax = issueWidths.ElementAt(0);

				chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
				chart.YLabels.Clear();
				chart.YLabels.Add(new List<string> { IL8NHelper._getstring(APIcategory, "S11", "Current") });
				chart.Size = new System.Drawing.Size(1920, 300);
				chart.YAxisSettings.MaxValue = 1;
				chart.YAxisSettings.MinValue = 0;
			}
			else
			{
				curMax = Math.Max(issueWidths.ElementAt(0), issueWidths.ElementAt(1));

				chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
				chart.YLabels.Clear();
				chart.YLabels.Add(new List<string> { IL8NHelper._getstring(APIcategory, "S12", "Previous"), IL8NHelper._getstring(APIcategory, "S11", "Current") });
				chart.Size = new System.Drawing.Size(1920, 450);
				chart.YAxisSettings.MaxValue = 2;
				chart.YAxisSettings.MinValue = 0;
			}
			var maxIssueScore = issueScores.Max();
			// The factor is computed on every call but used only when the largest score reaches
			// MAX_SUPPORTED_ISSUE_SCORE_WIDTH. In that case the axis width and, further down,
			// every plotted value are multiplied by it.
			var issueScoreWidthFactor = MAX_SUPPORTED_ISSUE_SCORE_WIDTH / maxIssueScore;
			if (maxIssueScore >= MAX_SUPPORTED_ISSUE_SCORE_WIDTH)
			{
				//adjust the largest width for the factor difference between the max score and the max supported score
				curMax = (int)(curMax * issueScoreWidthFactor);
			}
			// Each row is copied into dataLabelSet as [current] or, with two rows, [current,
			// previous]. Ordinary rows go first, and exception rows are appended after them by the
			// next loop.
			foreach (List<double> gettingFormatted in Xvalues)
			{
				List<double> following = new List<double>();
				double valCurrent = gettingFormatted.ElementAt(0);
				following.Add(valCurrent);
				if (multiplier == 2)
				{
					double valPrevious = gettingFormatted.ElementAt(1);
					following.Add(valPrevious);

					// Together with the later pass, this gives [previous, current] whenever the
					// two scores differ. With scores 20 and 10, row [5, 3] is swapped here to [3,
					// 5]. With 10 and 20, it is left here and swapped in the later pass. Equal
					// scores leave [5, 3] as it is.
					if (issueScores.ElementAt(0) > issueScores.ElementAt(1))
						following.Reverse();
				}

				dataLabelSet.Add(following);
			}
			foreach (List<double> gettingFormatted in customExceptionList)
			{
				List<double> following = new List<double>();
				double valCurrent = gettingFormatted.ElementAt(0);
				following.Add(valCurrent);
				if (multiplier == 2)
				{
					double valPrevious = gettingFormatted.ElementAt(1);
					following.Add(valPrevious);
					if (issueScores.ElementAt(0) > issueScores.ElementAt(1))
						following.Reverse();
				}


				dataLabelSet.Add(following);
			}
			// Second swap pass for issueScores[0] < issueScores[1]; it reverses every row in
			// dataLabelSet in place, exception rows included.
			if (multiplier == 2)
			{
				if (issueScores.ElementAt(0) < issueScores.ElementAt(1))
				{
					foreach (List<double> toReverse in dataLabelSet)
					{
						toReverse.Reverse();
					}
				}
			}
			chart.Data.Clear();
			foreach (var values in dataLabelSet)
			{
				// Scales in place the lists already stored in dataLabelSet, so the objects added
				// to the chart carry the scaled values.
				if (maxIssueScore >= MAX_SUPPORTED_ISSUE_SCORE_WIDTH)
				{
					//adjust the issue score values based on the data factor
					for (int i = 0; i < values.Count; i++)
					{
						values[i] *= issueScoreWidthFactor;
					}
				}
				chart.Data.Add(values);
			}

			chart.ChartMargins = new MindFusion.Charting.Margins(180, 27, 50, 0);
			if (is3D)
			{
				chart.BarType = MindFusion.Charting.BarType.Bar3D;
				chart.Depth3D = 36;
				chart.TopLabelOffset = 30;
			}
			else
			{
				chart.BarType = MindFusion.Charting.BarType.Bar;
			}
			chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.StackedInRow;
			chart.BackColor = System.Drawing.Color.White;
			chart.Horizontal = true;
			chart.BorderType = MindFusion.Charting.WinForms.BorderType.NoFrame; // Font margins are not good
			chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.Stretch;
			chart.TitleText = title;
			chart.TitleBrush = font_brush;
			// Axis value labels are drawn with a white brush, the same color as the chart
			// background.
			chart.XAxisSettings.LabelBrush = font_brushWhite;
			chart.XAxisSettings.AxisLength = 1240;
			chart.XAxisSettings.DrawZero = true;
			chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value; //Can use percentages
			chart.YAxisSettings.LabelBrush = font_brush;
			chart.LabelBrush = font_brush;
			chart.YAxisSettings.RotationAngle = 45;
			chart.YAxisSettings.LabelOffset = 6;
			chart.YAxisSettings.LabelAtTheAxis = true;
			chart.TopLabelType = MindFusion.Charting.LabelType.Point;



			// Top labels need one list per data row. Only the last row gets the issue scores, so
			// the totals print once at the end of the stacked bars.
			List<List<string>> topValues = new List<List<string>>();
			List<string> labelsClone = new List<string>();
			foreach (int temp in issueScores)
			{
				labelsClone.Add(temp.ToString());
			}

			// With three data rows, rows 0 and 1 get two empty strings each and row 2 gets
			// labelsClone. An empty dataLabelSet adds no top labels.
			for (int i = 0; i < dataLabelSet.Count; i++)
			{
				if (i < (dataLabelSet.Count - 1))
				{
					topValues.Add(new List<string> { "", "" });
				}
				else
				{
					topValues.Add(labelsClone);
				}
			}
			chart.XAxisSettings.MinValue = 0;
			chart.TopLabels = topValues;
			// Headroom grows with scale: curMax 1500 gives 2000, 250 gives 270 and 40 gives 50.
			// The third condition holds whenever the first two fail.
			if (curMax > 1000)
			{
				chart.XAxisSettings.MaxValue = curMax + 500;
			}
			else if (curMax > 100)
			{
				chart.XAxisSettings.MaxValue = curMax + 20;
			}
			else if (!(curMax > 100))
			{
				chart.XAxisSettings.MaxValue = curMax + 10;
			}
			MindFusion.Drawing.BrushCollection curColors = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color x in mappedColors)
			{
				// Every mapped color is given the alpha value from chartSettings.
				curColors.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(chartSettings.colorAlphaValue, x)));
			}
			chart.ChartBrushes = curColors;

			//Needed for Zero case
			if (Xlength == 0 || Xlength == countNonInformational)
			{
				// Runs when the last entry has no issues, or when countNonInformational (summed
				// over all entries) equals that entry's issue count. The real rows are replaced by
				// a single zero row, with a second zero for two-row charts.
				chart.Data.Clear();
				List<double> dummyData = new List<double> { 0 };
				if (multiplier == 2)
				{
					dummyData.Add(0);
				}

				chart.Data.Add(dummyData);

				chart.TopLabels.Clear();
				chart.TopLabelOffset = 15;
				if (is3D)
				{
					chart.TopLabelOffset = 30;
				}

				// The zero values double as the top labels, so each row shows 0. The offset is 30
				// with 3D and 15 otherwise.
				chart.TopLabels = dummyData;
			}
			// Rendered through the larger-image helper, and the chart is disposed once the bitmap
			// exists.
			Bitmap chartImage = GetChartImageBigger(chart, extraChartSettingsReportModernization);
			chart.Dispose();
			return chartImage;
		}

        /// <summary>
        /// Build an Issue Bar Graph based on the two IssueDetails lists.
        /// This function is based on the IssueBarGraphBigger function, but the data is different from IssueObjDetail.
        /// SetIssueObjAggregatedBySeverity will need to run to get the total issues scores to use in the graph
        /// </summary>
        /// <param name="currentdata">The current list of issue details, from the current report</param>
        /// <param name="olddata">The old list of issue details, from the previous report (can be null)</param>
        /// <param name="title">The title of the graph (Issue Scores or Issue Instances)</param>
        /// <param name="is3D">Option to enable 3D graph</param>
        /// <param name="chartSettings">General settings for the charts, like alpha settings</param>
        /// <param name="extraChartSettingsReportModernization">Extra settings on how to render the chart</param>
        /// <returns>the bargraph bitmap</returns>
        public static Bitmap IssueSumsBarGraphBigger(List<global::NetworkAssessment.Util.IssueDetail> currentdata, List<global::NetworkAssessment.Util.IssueDetail> olddata, string title, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null)
        {
          // Here multiplier holds the largest total score and is used only to size the X axis. In
          // IssueBarGraphBigger it is the dataSet key instead.
          int multiplier = 0;
          // Run SetIssueObjAggregatedBySeverity to get IssueSums 
          List<IssueObj> currentIssueSums = IssueUtil.SetIssueObjAggregatedBySeverity(currentdata);
          // If comparison report, will have Old data
          List<IssueObj> oldIssueSums = (olddata != null) ? IssueUtil.SetIssueObjAggregatedBySeverity(olddata) : null;

          MindFusion.Charting.WinForms.BarChart chart = new MindFusion.Charting.WinForms.BarChart();
          MindFusion.Drawing.Brush font_brush = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(89, 89, 89));
          MindFusion.Drawing.Brush font_brushWhite = new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(255, 255, 255));

          chart.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

          //Get the colors of the three severity levels
          List<System.Drawing.Color> mappedColors = new List<System.Drawing.Color>();
          mappedColors.Add(System.Drawing.Color.Red);
          mappedColors.Add(System.Drawing.Color.Yellow);
          mappedColors.Add(System.Drawing.Color.Green);

          //No old data means no comparison, there will not be a comparison widths / heights

          if (oldIssueSums == null)
          {
            // Total issue score across the 3 severity levels
            multiplier = currentIssueSums.Sum(d => d.issueSum[0]);
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
            chart.YLabels.Clear();
            chart.YLabels.Add(new List<string> { IL8NHelper._getstring(APIcategory, "S11", "Current") });
            chart.Size = new System.Drawing.Size(1920, 300);
            chart.YAxisSettings.MaxValue = 1;
            chart.YAxisSettings.MinValue = 0;
          }
          else
          {
            // With comparison data the axis is sized for the larger of the two totals; for totals
            // 120 and 90, multiplier is 120 and the axis maximum becomes 140.
            multiplier = Math.Max(currentIssueSums.Sum(d => d.issueSum[0]), oldIssueSums.Sum(d => d.issueSum[0]));
            chart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Series;
            chart.YLabels.Clear();
            chart.YLabels.Add(new List<string> { IL8NHelper._getstring(APIcategory, "S12", "Previous"), IL8NHelper._getstring(APIcategory, "S11", "Current") });
            chart.Size = new System.Drawing.Size(1920, 450);
            chart.YAxisSettings.MaxValue = 2;
            chart.YAxisSettings.MinValue = 0;
          }

          chart.Data.Clear();
          // Builds one data row per aggregated current IssueObj, holding [previous, current] sums
          // to match the Previous, Current Y labels. When olddata is null or has no entry at index
          // i, the row holds only the current sum.
          for(int i = 0; i < currentIssueSums.Count; i++)
          {
            List<double> following = new List<double>(2);

            if ((oldIssueSums != null) && (oldIssueSums.Count > i))
              following.Add(oldIssueSums[i].issueSum[0]);

            following.Add(currentIssueSums[i].issueSum[0]);

            chart.Data.Add(following);
          }
                 

          chart.ChartMargins = new MindFusion.Charting.Margins(180, 27, 50, 0);
          if (is3D)
          {
            chart.BarType = MindFusion.Charting.BarType.Bar3D;
            chart.Depth3D = 36;
            chart.TopLabelOffset = 30;
          }
          else
          {
            chart.BarType = MindFusion.Charting.BarType.Bar;
          }
          chart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.StackedInRow;
          chart.BackColor = System.Drawing.Color.White;
          chart.Horizontal = true;
          chart.BorderType = MindFusion.Charting.WinForms.BorderType.NoFrame; // Font margins are not good
          chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.Stretch;
          chart.TitleText = title;
          chart.TitleBrush = font_brush;
          chart.XAxisSettings.LabelBrush = font_brushWhite;
          chart.XAxisSettings.AxisLength = 1240;
          chart.XAxisSettings.DrawZero = true;
          chart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Value; //Can use percentages
          chart.YAxisSettings.LabelBrush = font_brush;
          chart.LabelBrush = font_brush;
          chart.YAxisSettings.RotationAngle = 45;
          chart.YAxisSettings.LabelOffset = 6;
          chart.YAxisSettings.LabelAtTheAxis = true;
          chart.TopLabelType = MindFusion.Charting.LabelType.Point;



          //Need one for each column
          List<List<string>> topValues = new List<List<string>>();
          List<string> labelsClone = new List<string>();

          // The last row's top labels are the totals, previous first, computed with the same sums
          // used for multiplier.
          if (oldIssueSums != null) labelsClone.Add(oldIssueSums.Sum(iss => iss.issueSum[0]).ToString());
          labelsClone.Add(currentIssueSums.Sum(iss => iss.issueSum[0]).ToString());

          // Empty strings go on every row but the last, which carries labelsClone.
          for (int i = 0; i < currentIssueSums.Count; i++)
          {
            if (i < (currentIssueSums.Count - 1))
            {
              topValues.Add(new List<string> { "", "" });
            }
            else
            {
              topValues.Add(labelsClone);
            }

            
          }
          chart.XAxisSettings.MinValue = 0;
          chart.TopLabels = topValues;
          // Same thresholds as IssueBarGraphBigger: 1500 gives 2000, 250 gives 270 and 40 gives
          // 50.
          if (multiplier > 1000)
          {
            chart.XAxisSettings.MaxValue = multiplier + 500;
          }
          else if (multiplier > 100)
          {
            chart.XAxisSettings.MaxValue = multiplier + 20;
          }
          else if (multiplier <= 100)
          {
            chart.XAxisSettings.MaxValue = multiplier + 10;
          }
          MindFusion.Drawing.BrushCollection curColors = new MindFusion.Drawing.BrushCollection();
          foreach (System.Drawing.Color x in mappedColors)
          {
            curColors.Add(new MindFusion.Drawing.SolidBrush(System.Drawing.Color.FromArgb(chartSettings.colorAlphaValue, x)));
          }
          chart.ChartBrushes = curColors;

          // The bitmap is produced before Dispose, so only the rendered image is returned.
          Bitmap chartImage = GetChartImageBigger(chart, extraChartSettingsReportModernization);
          chart.Dispose();
          return chartImage;
        }
    }
}
