/*
 * Draws two report charts off-screen with MindFusion and builds Word tables for a network asset
 * detail report. The chart methods compute percentages from survey values, set up a bar or pie
 * chart, render it to a bitmap and dispose the chart, so the caller owns only the returned Image.
 * The table methods follow one pattern. They create a basic table and add a localized header row
 * through IL8NHelper, then add one row per item and fit the text size. Finally they append the
 * table to the document body, or add a centered fallback paragraph when there is nothing to list.
 * They rely on the partial class's shared category and _defaultFontName fields for localized
 * strings and fonts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Settings;
using IN = Independentsoft.Office.Word.Footer;
using Ionic.Zip;
using NetworkAssessment.Reports.Util;
using LumenWorks.Framework.IO.Csv;
using NetworkAssessment.IL8N;
using System.Drawing;
using System.ComponentModel;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using MindFusion.Drawing;

using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using SolidBrush = MindFusion.Drawing.SolidBrush;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkAssetDetailReport
    {

        /// <summary>
        /// Turns each disk's Avail and Total strings into percent used, as (Total - Avail) / Total
        /// * 100. For example, Total 500 and Avail 125 give 375 used, or 75. A disk whose strings
        /// fail Double.Parse is skipped by the empty catch. A Total of 0 does not throw, because
        /// double division yields NaN or infinity, and that value is kept in the data.
        /// </summary>
        public static Image GetDiskUsageChart(List<Disk> disks)
        {
            // The list holds thirteen brushes and every one is red, so each bar is drawn red
            // whatever its position.
            List<Color> colorList = new List<Color>(){ Color.Red, Color.Red, Color.Red, Color.Red, 
                                                                  Color.Red, Color.Red, Color.Red, Color.Red, 
                                                                  Color.Red, Color.Red, Color.Red, Color.Red,  
                                                                  Color.Red };

            MindFusion.Charting.WinForms.BarChart chart = new BarChart();
            chart.BackColor = Color.White;
            // Percent-stacked bars drawn horizontally put each drive on the Y axis and its usage
            // along an X axis fixed to a maximum of 100.
            chart.BarType = MindFusion.Charting.BarType.PercentStacked;
            chart.Horizontal = true;
            chart.XAxisSettings.DataFormat = DataFormat.Double;
            chart.XAxisSettings.LabelType = AxisLabelType.Data;
            chart.XAxisSettings.MaxValue = 100;
            chart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Percent;
            chart.YAxisSettings.DataFormat = DataFormat.String;
            chart.YAxisSettings.LabelType = AxisLabelType.Labels;
            chart.YAxisSettings.RotationAngle = 45;
            chart.BarWidth = 10;
            chart.Width = 600;

            chart.XAxisSettings.TitleLabel = IL8NHelper._getstring(category, "S90", "Percent Used");
            chart.XAxisSettings.TitleLabelFont = new Font(_defaultFontName, 10f);
            chart.XAxisSettings.LabelFont = new Font(_defaultFontName, 10f);
            chart.YAxisSettings.LabelFont = new Font(_defaultFontName, 10f);

            List<double> chartData = new List<double>();
            List<string> yLabelData = new List<string>();
            foreach (Disk disk in disks)
            {
                try
                {
                    double avail = Double.Parse(disk.Avail);
                    double total = Double.Parse(disk.Total);

                    double used = total - avail;

                    double percent = (used / total) * 100;

                    // Values and labels are both inserted at index 0, so the two lists stay
                    // aligned while holding the disks in reverse input order.
                    chartData.Insert(0, percent);

                    yLabelData.Insert(0, disk.Drive);

                }
                catch (Exception e) { }

            }

            BrushCollection chartBrushes = new BrushCollection();
            foreach (Color color in colorList)
            {
                chartBrushes.Add(new SolidBrush(color));
            }

            chart.ChartBrushes = chartBrushes;
            chart.Data = chartData;
            chart.YLabels = yLabelData;

            // The Y range runs from 0 to the number of parsed disks, one slot per bar.
            chart.YAxisSettings.MaxValue = chartData.Count;
            chart.YAxisSettings.MinValue = 0;

            // Doubles the current size just before rendering, so a width of 600 becomes a
            // 1200-pixel-wide bitmap.
            chart.Size = new Size(chart.Width * 2, chart.Height * 2);

            // The bitmap is created before Dispose, so the returned image outlives the chart.
            Image image = chart.CreateBitmap();
            chart.Dispose();
            return image;
        }

        /// <summary>
        /// Charts each factor's share of the summed points. Slice data keeps the exact fraction,
        /// and the labels use it rounded to three decimals. For example, {A:1, B:2} gives a total
        /// of 3, the data values 0.3333 and 0.6667, and the labels "33.3%" and "66.7%". If every
        /// value is 0, totalPoints is 0 and each share is NaN rather than an exception.
        /// </summary>
        public static Image GetRiskScorePieChart(Dictionary<string, int> contributingFactors)
        {
            List<Color> colorList = new List<Color>(){ 
                                                    Color.Red, Color.Green, Color.Purple, Color.LightSkyBlue, 
                                                    Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, 
                                                    Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan};

            MindFusion.Charting.WinForms.PieChart chart = new MindFusion.Charting.WinForms.PieChart();

            // The same 984 by 380 size is used again for the target bitmap, so the drawn area
            // matches the control.
            chart.Size = new Size(984, 380);
            
            chart.PieType = PieType.Convex;
            chart.BackColor = Color.White;
          
            
            int totalPoints = 0;
            foreach (int val in contributingFactors.Values)
            {
                totalPoints += val;
            }

            List<double> chartData = new List<double>();
            List<string> legendLabels = new List<string>();
            List<string> pieLabels = new List<string>();

            Dictionary<string, double> legendLabelDictonary = new Dictionary<string, double>();

            chart.LegendWidth = 400;
            chart.ResizeType = MindFusion.Charting.WinForms.ResizeType.Proportional;
            
            double totalPercent = 0;
            foreach (string key in contributingFactors.Keys)
            {
                double percent = ((double)contributingFactors[key] / (double)totalPoints);
                chartData.Add(percent);
                double decimalValue = Math.Round(percent, 3);
                legendLabelDictonary[key] = decimalValue;
            }
            // Keeps a running sum of the rounded shares. Once it passes 1, the current label is
            // reduced by the excess. For example, 0.667, 0.167 and 0.167 sum to about 1.001, so
            // the last label becomes about 0.166, or 16.6%. totalPercent keeps the unreduced sum,
            // so every later entry is lowered by the whole excess so far.
            foreach (string key in legendLabelDictonary.Keys)
            {
                double fixedDecimalValue = legendLabelDictonary[key];

                totalPercent += fixedDecimalValue;
                if (totalPercent > 1)
                {
                    fixedDecimalValue -= totalPercent - 1;
                }

                // The legend shows the factor name with its percent, and the outer slice label
                // shows the percent alone, both with one decimal.
                legendLabels.Add(key + " (" + string.Format("{0:0.0}", fixedDecimalValue * 100) + "%)");
                pieLabels.Add(string.Format("{0:0.0}", fixedDecimalValue*100) + "%");

            }

            BrushCollection chartBrushes = new BrushCollection();
            foreach (Color color in colorList)
            {
                chartBrushes.Add(new SolidBrush(color));
            }

            chart.ChartBrushes = chartBrushes;
            chart.Data = chartData;

            chart.LegendLabels = legendLabels;
            chart.OuterLabelType = LabelType.Labels;
            chart.OuterLabels = pieLabels;

            chart.FontName = _defaultFontName;
            chart.LegendFont = new Font(_defaultFontName, 14);
          
            chart.RadiusLength = 150;


            chart.BorderType = MindFusion.Charting.WinForms.BorderType.Solid3D;

            // Unlike the bar chart, this one renders through DrawToBitmap into a new fixed-size
            // bitmap instead of CreateBitmap.
            Image image = new Bitmap(984, 380);
            chart.DrawToBitmap((Bitmap)image, new Rectangle(0, 0, 984, 380));

            chart.Dispose();
            return image;
        }


        /// <summary>
        /// Adds one row per MBSA issue. Scores containing "critical" in any case, which includes
        /// "non-critical", get a hand-built row; all other scores get a plain row. The table is
        /// added to the body only when msba is not null. Otherwise an N/A paragraph is added, but
        /// the unattached table is still returned.
        /// </summary>
        public static Table AddPatchStatusTable(WordDocument assessmentDoc, Msba msba, bool isHipaa)
        {
            Table table = OfficeWordAPIUtil.BasicTable();
            // These widths are passed to the header row and the informational rows; the hand-built
            // critical rows do not use them.
            int[] columnWidths = { 50, 25, 25 };


            /* Add the header row */

            Paragraph[] paras = new Paragraph[3];
            paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S91", "Issue"), HorizontalAlignmentType.Center, true, false, false);
            paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S92", "Score"), HorizontalAlignmentType.Center, true, false, false);
            paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S93", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(paras, columnWidths, "", table);

            /* Add all of the critical and non-critical issues */
            if (msba != null)
            {
                foreach (MbsaIssue issue in msba.IssueList)
                {
                    // Skipping a null Score keeps the ToLower call below from throwing.
                    if (issue.Score == null) continue;

                    if (issue.Score.ToLower().IndexOf("critical") >= 0)
                    {
                        // This check is case-sensitive, unlike the "critical" test above. A score
                        // such as "Non-Critical" leaves isNonCritical false, so its runs are bold.
                        bool isNonCritical = issue.Score.IndexOf("non-critical") >= 0;


                        //Row to add 
                        Row notGoodRow = new Row();
                        Cell cell1 = new Cell();
                        Cell cell2 = new Cell();
                        Cell cell3 = new Cell();
                        notGoodRow.Add(cell1);
                        notGoodRow.Add(cell2);
                        notGoodRow.Add(cell3);
                        // The row is added to the table before its cells get content. The cells
                        // are filled afterwards through the cell1 to cell3 references.
                        OfficeWordAPIUtil.AddRowToTable(table, notGoodRow, 1);

                        // Bold marks critical issues. Red text is added only for non-HIPAA
                        // reports, and the same rule is repeated for all three runs.
                        Run run1 = OfficeWordAPIUtil.CreateRun(issue.Issue, !isNonCritical, false, false);

                        if (!isHipaa)
                        {
                            run1.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                        }

                        // Each paragraph is created with empty text so that the formatted run
                        // appended next carries all the visible content.
                        Paragraph topara1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        topara1.Add(run1);

                        Run run2 = OfficeWordAPIUtil.CreateRun(issue.Score, !isNonCritical, false, false);

                        if (!isHipaa)
                        {
                            run2.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                        }

                        Paragraph topara2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        topara2.Add(run2);

                        Run run3 = OfficeWordAPIUtil.CreateRun(issue.Result, !isNonCritical, false, false);

                        if (!isHipaa)
                        {
                            run3.Color = new RunContentColor(new Independentsoft.Office.Word.Color("Red"));
                        }

                        Paragraph topara3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        topara3.Add(run3);

                        //Add the paragraphs to the cells
                        cell1.Add(topara1);
                        cell2.Add(topara2);
                        cell3.Add(topara3);

                    }
                    else //informational
                    {
                        Paragraph[] paras2 = new Paragraph[3];
                        paras2[0] = OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Center, false, false, false);
                        paras2[1] = OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Center, false, false, false);
                        paras2[2] = OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Center, false, false, false);

                        OfficeWordAPIUtil.CreateRow(paras2, columnWidths, table, 1);

                    }

                }



                // This runs after every row has been added, so the sizing covers the whole table.
                OfficeWordAPIUtil.TableTextSize(table);// Fit the table text
                assessmentDoc.Body.Add(table);

            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S94", "N/A"), HorizontalAlignmentType.Center, false, true, false);
            }

            return table;


        }

        /// <summary>
        /// Lists only printers from groups whose key begins with "Networked", merged into one list.
        /// If none are found, a "None Detected" paragraph is added and the table, header included,
        /// is never placed in the document.
        /// </summary>
        public static void AddPrintersTable(WordDocument doc, NetworkAssessmentModel data)
        {
            Dictionary<string, List<Printer>> printerList = data.GetAllPrinters();
            List<Printer> combinedPrinterList = new List<Printer>();
            foreach (string key in printerList.Keys)
            {
                if (key.StartsWith("Networked"))
                {
                    combinedPrinterList.AddRange(printerList[key]);
                }

            }

            Table table = OfficeWordAPIUtil.BasicTable();
            int[] columnWidths = { 20, 20, 20, 20, 20 };
            Paragraph[] paras = new Paragraph[5];
            paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S96", "Ip Address"), HorizontalAlignmentType.Center, false, false, false);
            paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S97", "Name"), HorizontalAlignmentType.Center, false, false, false);
            paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S98", "Host Name"), HorizontalAlignmentType.Center, false, false, false);
            paras[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S99", "Description"), HorizontalAlignmentType.Center, false, false, false);
            paras[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S100", "Alerts"), HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(paras, columnWidths, "", table);
            /* Add a row for each device */

            if (combinedPrinterList.Count > 0)
            {

                foreach (Printer printer in combinedPrinterList)
                {
                    // Joins the printer's alerts with semicolons. For example, ["Low toner",
                    // "Jam"] becomes "Low toner;Jam". A null or empty alert list leaves the cell
                    // empty.
                    StringBuilder a = new StringBuilder();
                    if (printer.AlertList != null)
                    {


                        foreach (string alert in printer.AlertList)
                        {
                            a.Append(alert).Append(";");
                        }

                        if (a.Length > 0)
                        {
                            // Drops the separator after the last alert. The length check keeps an
                            // empty builder from being shortened.
                            a.Length--;
                        }
                    }
                    Paragraph[] paras2 = new Paragraph[5];
                    paras2[0] = OfficeWordAPIUtil.CreateParagraph(printer.Ip, HorizontalAlignmentType.Center, false, false, false);
                    paras2[1] = OfficeWordAPIUtil.CreateParagraph(printer.Name, HorizontalAlignmentType.Center, false, false, false);
                    paras2[2] = OfficeWordAPIUtil.CreateParagraph(printer.Server, HorizontalAlignmentType.Center, false, false, false);
                    paras2[3] = OfficeWordAPIUtil.CreateParagraph(printer.Comment, HorizontalAlignmentType.Center, false, false, false);
                    paras2[4] = OfficeWordAPIUtil.CreateParagraph(a.ToString(), HorizontalAlignmentType.Center, false, false, false);

                    OfficeWordAPIUtil.CreateRow(paras2, columnWidths, table, 1);

                }

                OfficeWordAPIUtil.TableTextSize(table);// Fit the table text



                doc.Body.Add(table);


            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Center, false, true, false);
            }
        }

        /// <summary>
        /// Delegates entirely to ComplianceHelper.AddNonActiveDirectoryServersTable, passing the
        /// document by reference with the NA module and a null final argument. The returned table
        /// is not used here.
        /// </summary>
        public static void AddDevicesTable(WordDocument doc, AssessmentData data)
        {
            /* Build the table using the common table builder */
            Table table = ComplianceHelper.AddNonActiveDirectoryServersTable(   ref doc, 
                                                                                data, 
                                                                                Survey.Model.Survey.InFormModule.NA, 
                                                                                null);

        }

       



    }
}
