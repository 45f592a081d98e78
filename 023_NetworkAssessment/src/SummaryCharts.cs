/*
 * Builds stacked horizontal bar charts of disk usage and places them in Word documents and Excel
 * workbooks through the Independentsoft.Office library. Two data paths feed the charts. In the
 * first, GetDiskList walks an in-memory model into myDisk values, and the SortDisk methods sort
 * that list in place and cut it to ten entries. In the second, the TopDisk methods query a
 * SQLite-backed AssessmentData, and the WinMacLinux variants merge Windows drives, macOS mount
 * points and Linux root mounts before ranking them again. Both paths hand index-aligned labels and
 * two value series to CreateChartSpaceStackedBar, and the Add overloads embed the result inline in
 * a document paragraph or anchor it on a worksheet.
 */
using Independentsoft.Office;
using Independentsoft.Office.Charts;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace NetworkAssessment
{
    /// <summary>
    /// Holds only static members; the shared state is the category string used for sheet titles and
    /// the three comparison delegates used by the SortDisk methods.
    /// </summary>
    public class SummaryCharts
    {
        /// <summary>
        /// Sorts the caller's list in place, largest total first, then copies at most the first ten
        /// disks into three index-aligned arrays: labels as computer(drive), used amounts and
        /// available amounts. The ref arrays are nulled and then replaced by new arrays, so earlier
        /// contents are discarded. With reverseList true the largest disk ends up last; for
        /// example, totals 500, 250 and 100 give labels in the order 100, 250, 500. An empty list
        /// yields three empty arrays.
        /// </summary>
        public static void SortDiskByTotal(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList)
        {
            List<string> nameList = new List<string>();
            List<double> vals1List = new List<double>();
            List<double> vals2List = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            // List.Sort with sortTotal reorders diskList itself, so callers that reuse the list
            // see the new order; each later SortDisk call sorts it again from scratch.
            diskList.Sort(sortTotal);

            int i = 0;
            foreach (myDisk disk in diskList)
            {
                nameList.Add(disk.computer + "(" + disk.drive + ")");
                vals1List.Add(disk.used);
                vals2List.Add(disk.avail);
                // The counter rises after each add, so the break fires once the tenth disk has
                // been added: i runs 1 to 10, and 10 > 9 stops the loop, which gives at most ten
                // entries.
                if ((i = i + 1) > 9)
                    break;
            }
            // All three lists are reversed together, so index i still refers to the same disk in
            // the labels and in both series.
            if (reverseList == true)
            {
                nameList.Reverse();
                vals1List.Reverse();
                vals2List.Reverse();
            }
            names = nameList.ToArray();
            vals1 = vals1List.ToArray();
            vals2 = vals2List.ToArray();
        }
        /// <summary>
        /// Same shape as SortDiskByTotal, but ranks by pctUsed descending and fills vals1 with
        /// percent used and vals2 with percent free, which sum to 100 for each disk. The reversal
        /// here happens on every call, so the most-used disk is always last in the arrays.
        /// </summary>
        public static void SortDiskByPctUsed(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2)
        {
            List<string> nameList = new List<string>();
            List<double> vals1List = new List<double>();
            List<double> vals2List = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            diskList.Sort(sortPctUsed);

            int i = 0;
            foreach (myDisk disk in diskList)
            {
                nameList.Add(disk.computer + "(" + disk.drive + ")");
                vals1List.Add(disk.pctUsed);
                vals2List.Add(disk.pctFree);
                if ((i = i + 1) > 9)
                    break;
            }
            nameList.Reverse();
            vals1List.Reverse();
            vals2List.Reverse();
            names = nameList.ToArray();
            vals1 = vals1List.ToArray();
            vals2 = vals2List.ToArray();
        }
        /// <summary>
        /// Ranks by available space, largest first, and keeps at most ten. Unlike the other two
        /// sorters, vals1 holds the free amount and vals2 the used amount, so callers pass them to
        /// Add as vals2, vals1 to keep the series order used, then free.
        /// </summary>
        public static void SortDiskByFreeSpace(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2)
        {
            List<string> nameList = new List<string>();
            List<double> vals1List = new List<double>();
            List<double> vals2List = new List<double>();

            names = null;
            vals1 = null;
            vals2 = null;

            diskList.Sort(sortFreeSpace);

            int i = 0;
            foreach (myDisk disk in diskList)
            {
                nameList.Add(disk.computer + "(" + disk.drive + ")");
                vals1List.Add(disk.avail);
                vals2List.Add(disk.used);
                if ((i = i + 1) > 9)
                    break;
            }
            nameList.Reverse();
            vals1List.Reverse();
            vals2List.Reverse();
            names = nameList.ToArray();
            vals1 = vals1List.ToArray();
            vals2 = vals2List.ToArray();
        }
        /// <summary>
        /// Flattens every disk of every computer in every domain into myDisk values, parsing Total
        /// and Avail from strings. A disk whose total does not parse, or is zero or negative, is
        /// left out. The returned list can therefore be shorter than the number of disks, and it is
        /// empty when none qualify.
        /// </summary>
        public static List<myDisk> GetDiskList(NetworkAssessmentModel data)
        {
            List<myDisk> diskList = new List<myDisk>();
            foreach (Domain domain in data.Domains)
            {
                foreach (Computer computer in domain.Computers)
                {
                    foreach (Disk disk in computer.Disks)
                    {
                        double avail = 0;
                        double used = 0;
                        double total = 0;

                        // TryParse sets the out value to 0 on failure and parses with the current
                        // culture. An unparsable Avail therefore makes the whole total count as
                        // used.
                        double.TryParse(disk.Total, out total);
                        double.TryParse(disk.Avail, out avail);

                        used = total - avail;

                        // Worked example: total 500 and avail 125 give used 375, pctUsed 75 and
                        // pctFree 25. The division runs before the total check below, so a zero
                        // total yields NaN here, but that disk is then skipped and the value is
                        // never stored.
                        double pctUsed = (used / total) * 100;
                        double pctFree = 100 - pctUsed;

                        if (total <= 0)
                        {
                            continue;
                        }

                        // myDisk is a struct, so the list stores a copy; changing this local after
                        // Add would not change the list entry.
                        myDisk myDisk = default(myDisk);
                        myDisk.computer = computer.Name;
                        myDisk.drive = disk.Drive;
                        myDisk.total = total;
                        myDisk.avail = avail;
                        myDisk.used = used;

                        myDisk.pctFree = pctFree;
                        myDisk.pctUsed = pctUsed;

                        diskList.Add(myDisk);
                    }
                }
            }
            return diskList;
        }
        /// <summary>
        /// Builds the chart through CreateChartSpaceStackedBar and wraps it as an inline drawing of
        /// 640 by 480 points, inside a run, inside a new paragraph appended at the end of the
        /// document body. series needs at least two names, and cats, vals1 and vals2 must be
        /// index-aligned.
        /// </summary>
        public static void Add(WordDocument doc, string title, string[] series, string[] cats, double[] vals1, double[] vals2)
        {
            ChartSpace pieChartSpace = CreateChartSpaceStackedBar(title, series, cats, vals1, vals2);

            Unit width = new Unit(640, UnitType.Point);
            Unit height = new Unit(480, UnitType.Point);

            Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(pieChartSpace);
            inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(width, height);
            // Each call sets the same fixed ID, name and description on the inline drawing.
            inline.ID = "1";
            inline.Name = "Chart 1";
            inline.Description = "Chart description";
            inline.EffectExtent = new Independentsoft.Office.Word.Drawing.EffectExtent(0, 0, 0, 0);

            Independentsoft.Office.Word.DrawingObject drawing = new Independentsoft.Office.Word.DrawingObject(inline);

            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            run.Add(drawing);

            Independentsoft.Office.Word.Paragraph newParagraph = new Independentsoft.Office.Word.Paragraph();
            newParagraph.Add(run);

            doc.Body.Add(newParagraph);
        }
        /// <summary>
        /// Returns a chart space holding one stacked horizontal bar chart with two series:
        /// series[0] over vals1 and series[1] over vals2, both sharing the category labels in cats.
        /// The data lives only in the string and number caches built here. Axis IDs link the parts:
        /// the bar chart refers to axes 1 and 2, the category axis has ID 1 and crosses axis 2, and
        /// the value axis has ID 2 and crosses axis 1. A series array with fewer than two names
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static ChartSpace CreateChartSpaceStackedBar(string title, string[] series, string[] cats, double[] vals1, double[] vals2)
        {
            // The workbook gets one sheet and no cells; its bytes become the chart's ExternalData
            // under the name Workbook1.xlsx.
            Workbook workbook = new Workbook();
            Worksheet sheet = new Worksheet();
            workbook.Sheets.Add(sheet);          


            BarChart barChart = new BarChart();
            barChart.Direction = BarDirection.Bar;
            // Stacked grouping puts the second series after the first on the same bar, so a disk
            // with used 375 and free 125 draws one bar of length 500, its total.
            barChart.Grouping = BarGrouping.Stacked;
            barChart.VaryColors = true;
            barChart.FirstAxisID = 1;
            barChart.SecondAxisID = 2;


            BarChartSerie barChartSerie1 = new BarChartSerie();
            barChartSerie1.Index = 0;
            barChartSerie1.Order = 0;
            barChartSerie1.SeriesText = new SeriesText();
            barChartSerie1.SeriesText.StringReference = new StringReference();
            barChartSerie1.SeriesText.StringReference.StringCache = new StringCache();
            StringPoint stringPoint1_1 = new StringPoint(0, series[0]);
            barChartSerie1.SeriesText.StringReference.StringCache.StringPoints.Add(stringPoint1_1);

            barChartSerie1.CategoryAxis = new CategoryAxis();
            barChartSerie1.CategoryAxis.StringReference = new StringReference();
            barChartSerie1.CategoryAxis.StringReference.StringCache = new StringCache();

            // Category point i carries label cats[i]; value point i of each series belongs to that
            // label, so the arrays must have the same length and the same order.
            for (int i = 0; i < cats.Length; i++)
            {
                StringPoint stringPoint = new StringPoint(i, cats[i]);
                barChartSerie1.CategoryAxis.StringReference.StringCache.StringPoints.Add(stringPoint);
            }

            barChartSerie1.Values = new Values();
            barChartSerie1.Values.NumberReference = new NumberReference();
            barChartSerie1.Values.NumberReference.NumberCache = new NumberCache();

            for (int i = 0; i < vals1.Length; i++)
            {
                // Numbers are written with the en-US culture, so the cache always uses a period as
                // the decimal separator whatever the machine's culture; 12.5 stays 12.5 rather
                // than 12,5.
                NumericPoint numericPonit = new NumericPoint(i, vals1[i].ToString(new System.Globalization.CultureInfo("en-US")));
                barChartSerie1.Values.NumberReference.NumberCache.NumericPoints.Add(numericPonit);
            }


            BarChartSerie barChartSerie2 = new BarChartSerie();
            barChartSerie2.Index = 1;
            barChartSerie2.Order = 1;
            barChartSerie2.SeriesText = new SeriesText();
            barChartSerie2.SeriesText.StringReference = new StringReference();
            barChartSerie2.SeriesText.StringReference.StringCache = new StringCache();
            StringPoint stringPoint2_1 = new StringPoint(0, series[1]);
            barChartSerie2.SeriesText.StringReference.StringCache.StringPoints.Add(stringPoint2_1);

            barChartSerie2.CategoryAxis = new CategoryAxis();
            barChartSerie2.CategoryAxis.StringReference = new StringReference();
            barChartSerie2.CategoryAxis.StringReference.StringCache = new StringCache();

            for (int i = 0; i < cats.Length; i++)
            {
                StringPoint stringPoint = new StringPoint(i, cats[i]);
                barChartSerie2.CategoryAxis.StringReference.StringCache.StringPoints.Add(stringPoint);
            }

            barChartSerie2.Values = new Values();
            barChartSerie2.Values.NumberReference = new NumberReference();
            barChartSerie2.Values.NumberReference.NumberCache = new NumberCache();
            barChartSerie2.Values.NumberReference.NumberCache.Format = "General";

            for (int i = 0; i < vals2.Length; i++)
            {
                NumericPoint numericPonit = new NumericPoint(i, vals2[i].ToString(new System.Globalization.CultureInfo("en-US")));
                barChartSerie2.Values.NumberReference.NumberCache.NumericPoints.Add(numericPonit);
            }

            barChart.Series.Add(barChartSerie1);
            barChart.Series.Add(barChartSerie2);

            barChart.FirstAxisID = 1;
            barChart.SecondAxisID = 2;

            ChartSpace chartSpace = new ChartSpace();
            // ExternalData is taken from the workbook after its sheet was added, so the embedded
            // file contains that one sheet.
            chartSpace.ExternalData = workbook.GetBytes();
            chartSpace.ExternalDataFileName = "Workbook1.xlsx";
            chartSpace.PlotArea = new PlotArea();

            chartSpace.PlotArea.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.PlotArea.Charts.Add(barChart);

            chartSpace.Title = new Title();
            chartSpace.Title.ChartText = new ChartText();
            chartSpace.Title.ChartText.StringReference = new StringReference();
            chartSpace.Title.ChartText.StringReference.StringCache = new StringCache();
            StringPoint stringPoint3 = new StringPoint(0, title);
            chartSpace.Title.ChartText.StringReference.StringCache.StringPoints.Add(stringPoint3);

            ChartCategoryAxis categoryAxis = new ChartCategoryAxis();
            categoryAxis.ID = 1;
            categoryAxis.Scaling = new Scaling();
            categoryAxis.Scaling.Orientation = Orientation.MinMax;
            categoryAxis.Position = AxisPosition.Bottom;
            categoryAxis.TickLabelPosition = Independentsoft.Office.Charts.TickLabelPosition.NextTo;

            // Each axis names the other as its crossing axis, and both cross at zero, which lets
            // the bars start from the value axis origin.
            categoryAxis.CrossingAxisID = 2;
            categoryAxis.Crosses = Crosses.AutoZero;
            categoryAxis.Auto = true;
            categoryAxis.LabelAlignment = Independentsoft.Office.Charts.LabelAlignment.Center;
            categoryAxis.LabelOffset = 100;

            ValueAxis valueAxis = new ValueAxis();
            valueAxis.ID = 2;
            valueAxis.Scaling = new Scaling();
            valueAxis.Scaling.Orientation = Orientation.MinMax;
            valueAxis.Position = AxisPosition.Left;
            valueAxis.MajorGridlines = new MajorGridlines();
            valueAxis.NumberFormat = new NumberFormat();
            valueAxis.NumberFormat.Format = "General";
            valueAxis.NumberFormat.IsSourceLinked = true;
            valueAxis.TickLabelPosition = Independentsoft.Office.Charts.TickLabelPosition.NextTo;

            valueAxis.CrossingAxisID = 1;
            valueAxis.Crosses = Crosses.AutoZero;
            valueAxis.CrossBetween = CrossBetween.Between;

            chartSpace.PlotArea.Axes.Add(categoryAxis);
            chartSpace.PlotArea.Axes.Add(valueAxis);

            Legend legend = new Legend();
            legend.Position = LegendPosition.Right;
            legend.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.Legend = legend;

            chartSpace.PlotVisibleOnly = true;

            return chartSpace;
        }
        /// <summary>
        /// Draws the capacity, percent-used and free-space charts onto one worksheet, reusing one
        /// disk list and one set of arrays. Each SortDisk call replaces the arrays before the
        /// matching Add reads them. An empty disk list is passed on as empty arrays.
        /// </summary>
        public static void DiskCapacityCharts(Worksheet sheet, NetworkAssessmentModel data)
        {
            List<myDisk> diskList = GetDiskList(data);

            string[] names = null;
            double[] vals1 = null;
            double[] vals2 = null;

            SortDiskByTotal(diskList, ref names, ref vals1, ref vals2, true);
            Add(sheet, "Top 10 Drive Capacity", new string[] { "GB Used", "GB Free" }, names, vals1, vals2);

            SortDiskByPctUsed(diskList, ref names, ref vals1, ref vals2);
            Add(sheet, "Top 10 Drive % Used", new string[] { "% Used", "% Free" }, names, vals1, vals2);

            SortDiskByFreeSpace(diskList, ref names, ref vals1, ref vals2);
            // vals2 and vals1 are swapped because SortDiskByFreeSpace puts free space in vals1;
            // the swap keeps the series order GB Used, then GB Free.
            Add(sheet, "Top 10 Drive Free Space", new string[] { "GB Used", "GB Free" }, names, vals2, vals1);
        }
        /// <summary>
        /// Builds the chart and anchors it through Graphics.CreateAnchor with the bounds 0, 0, 14,
        /// 21. The sheet's DrawingObjects is set to a new collection that holds only this anchor.
        /// </summary>
        public static void Add(Worksheet sheet, string title, string[] series, string[] cats, double[] vals1, double[] vals2)
        {
            ChartSpace pieChartSpace1 = CreateChartSpaceStackedBar(title, series, cats, vals1, vals2);

            TwoCellAnchor Anchor1 = Graphics.CreateAnchor(pieChartSpace1, 0, 0, 14, 21);

            DrawingObjects drawingObjects = new DrawingObjects();
            drawingObjects.Anchors.Add(Anchor1);
            sheet.DrawingObjects = drawingObjects;
        }
        /// <summary>
        /// Adds three sheets to the book, one chart each, in the order capacity, percent used, free
        /// space. Each sheet is added to the book right after its chart is placed. If a later step
        /// throws, the catch discards the exception, and the sheets already added stay in the book.
        /// </summary>
        public static void DiskCapacityCharts(Workbook book, NetworkAssessmentModel data)
        {
            try
            {
                List<myDisk> diskList = GetDiskList(data);
                // With no qualifying disks the method returns before creating any sheet, so the
                // book is left unchanged.
                if (diskList.Count < 1) return;

                string[] names = null;
                double[] vals1 = null;
                double[] vals2 = null;


                // The sheet title comes from IL8N.IL8NHelper._getstring with the shared category,
                // a key and the English default text shown.
                Worksheet sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S126", "Disk Capacity"));

                SortDiskByTotal(diskList, ref names, ref vals1, ref vals2, true);
                Add(sheet, "(Top 10)", new string[] { "GB Used", "GB Free" }, names, vals1, vals2);
                book.Sheets.Add(sheet);

                sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S127", "Disk % Used"));
                SortDiskByPctUsed(diskList, ref names, ref vals1, ref vals2);
                Add(sheet, "(Top 10)", new string[] { "% Used", "% Free" }, names, vals1, vals2);
                book.Sheets.Add(sheet);

                sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S128", "Disk Free"));
                SortDiskByFreeSpace(diskList, ref names, ref vals1, ref vals2);
                Add(sheet, "(Top 10)", new string[] { "GB Used", "GB Free" }, names, vals2, vals1);
                book.Sheets.Add(sheet);
            }
            catch
            {

            }
        }
        /// <summary>
        /// Standalone routine with fixed data: three categories whose used and free values sum to
        /// 100 each. It builds a 3D stacked bar chart with the same series and axis setup as
        /// CreateChartSpaceStackedBar but no title, and saves it inline in a new Word document. It
        /// then anchors the same chart space on the workbook's sheet and saves the workbook. Both
        /// saves go to fixed local paths with the overwrite flag set to true.
        /// </summary>
        public static void TestChart()
        {
            string[] cats = new string[] { "One", "Two", "Three" };
            double[] vals1 = new double[] { 10, 20, 30 };
            double[] vals2 = new double[] { 90, 80, 70 };

            Workbook workbook = new Workbook();

            Worksheet sheet = new Worksheet();
            workbook.Sheets.Add(sheet);

            Bar3DChart barChart = new Bar3DChart();
            barChart.Direction = BarDirection.Bar;
            barChart.Grouping = BarGrouping.Stacked;

            BarChartSerie barChartSerie1 = new BarChartSerie();
            barChartSerie1.Index = 0;
            barChartSerie1.Order = 0;
            barChartSerie1.SeriesText = new SeriesText();
            barChartSerie1.SeriesText.StringReference = new StringReference();
            barChartSerie1.SeriesText.StringReference.StringCache = new StringCache();
            StringPoint stringPoint1_1 = new StringPoint(0, "Used");
            barChartSerie1.SeriesText.StringReference.StringCache.StringPoints.Add(stringPoint1_1);

            barChartSerie1.CategoryAxis = new CategoryAxis();
            barChartSerie1.CategoryAxis.StringReference = new StringReference();
            barChartSerie1.CategoryAxis.StringReference.StringCache = new StringCache();

            for (int i = 0; i < cats.Length; i++)
            {
                StringPoint stringPoint = new StringPoint(i, cats[i]);
                barChartSerie1.CategoryAxis.StringReference.StringCache.StringPoints.Add(stringPoint);
            }

            barChartSerie1.Values = new Values();
            barChartSerie1.Values.NumberReference = new NumberReference();
            barChartSerie1.Values.NumberReference.NumberCache = new NumberCache();

            for (int i = 0; i < vals1.Length; i++)
            {
                // Values here are formatted with the current culture, whereas
                // CreateChartSpaceStackedBar forces en-US.
                NumericPoint numericPonit = new NumericPoint(i, vals1[i].ToString());
                barChartSerie1.Values.NumberReference.NumberCache.NumericPoints.Add(numericPonit);
            }


            BarChartSerie barChartSerie2 = new BarChartSerie();
            barChartSerie2.Index = 1;
            barChartSerie2.Order = 1;
            barChartSerie2.SeriesText = new SeriesText();
            barChartSerie2.SeriesText.StringReference = new StringReference();
            barChartSerie2.SeriesText.StringReference.StringCache = new StringCache();
            StringPoint stringPoint2_1 = new StringPoint(0, "Free");
            barChartSerie2.SeriesText.StringReference.StringCache.StringPoints.Add(stringPoint2_1);

            barChartSerie2.CategoryAxis = new CategoryAxis();
            barChartSerie2.CategoryAxis.StringReference = new StringReference();
            barChartSerie2.CategoryAxis.StringReference.StringCache = new StringCache();

            for (int i = 0; i < cats.Length; i++)
            {
                StringPoint stringPoint = new StringPoint(i, cats[i]);
                barChartSerie2.CategoryAxis.StringReference.StringCache.StringPoints.Add(stringPoint);
            }

            barChartSerie2.Values = new Values();
            barChartSerie2.Values.NumberReference = new NumberReference();
            barChartSerie2.Values.NumberReference.NumberCache = new NumberCache();
            barChartSerie2.Values.NumberReference.NumberCache.Format = "General";

            for (int i = 0; i < vals2.Length; i++)
            {
                NumericPoint numericPonit = new NumericPoint(i, vals2[i].ToString());
                barChartSerie2.Values.NumberReference.NumberCache.NumericPoints.Add(numericPonit);
            }

            barChart.Series.Add(barChartSerie1);
            barChart.Series.Add(barChartSerie2);

            barChart.FirstAxisID = 1;
            barChart.SecondAxisID = 2;

            ChartSpace chartSpace = new ChartSpace();
            chartSpace.ExternalData = workbook.GetBytes();
            chartSpace.ExternalDataFileName = "Workbook1.xlsx";
            chartSpace.PlotArea = new PlotArea();

            chartSpace.PlotArea.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.PlotArea.Charts.Add(barChart);

            ChartCategoryAxis categoryAxis = new ChartCategoryAxis();
            categoryAxis.ID = 1;
            categoryAxis.Scaling = new Scaling();
            categoryAxis.Scaling.Orientation = Orientation.MinMax;
            categoryAxis.Position = AxisPosition.Bottom;
            categoryAxis.TickLabelPosition = Independentsoft.Office.Charts.TickLabelPosition.NextTo;

            categoryAxis.CrossingAxisID = 2;
            categoryAxis.Crosses = Crosses.AutoZero;
            categoryAxis.Auto = true;
            categoryAxis.LabelAlignment = Independentsoft.Office.Charts.LabelAlignment.Center;
            categoryAxis.LabelOffset = 100;

            ValueAxis valueAxis = new ValueAxis();
            valueAxis.ID = 2;
            valueAxis.Scaling = new Scaling();
            valueAxis.Scaling.Orientation = Orientation.MinMax;
            valueAxis.Position = AxisPosition.Left;
            valueAxis.MajorGridlines = new MajorGridlines();
            valueAxis.NumberFormat = new NumberFormat();
            valueAxis.NumberFormat.Format = "General";
            valueAxis.NumberFormat.IsSourceLinked = true;
            valueAxis.TickLabelPosition = Independentsoft.Office.Charts.TickLabelPosition.NextTo;

            valueAxis.CrossingAxisID = 1;
            valueAxis.Crosses = Crosses.AutoZero;
            valueAxis.CrossBetween = CrossBetween.Between;

            chartSpace.PlotArea.Axes.Add(categoryAxis);
            chartSpace.PlotArea.Axes.Add(valueAxis);

            Legend legend = new Legend();
            legend.Position = LegendPosition.Right;
            legend.Layout = new Independentsoft.Office.Charts.Layout();
            chartSpace.Legend = legend;

            chartSpace.PlotVisibleOnly = true;

            Unit width = new Unit(640, UnitType.Point);
            Unit height = new Unit(480, UnitType.Point);

            Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(chartSpace);
            inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(width, height);
            inline.ID = "1";
            inline.Name = "Chart 1";
            inline.Description = "Chart description";

            Independentsoft.Office.Word.DrawingObject drawing = new Independentsoft.Office.Word.DrawingObject(inline);

            Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
            run.Add(drawing);

            Independentsoft.Office.Word.Paragraph newParagraph = new Independentsoft.Office.Word.Paragraph();
            newParagraph.Add(run);

            WordDocument document = new WordDocument();
            document.Body.Add(newParagraph);


            document.Save(@"c:\download\test.docx", true);

            // The chart space already placed in the Word document is anchored here as well; the
            // document was saved before this step.
            TwoCellAnchor Anchor1 = Graphics.CreateAnchor(chartSpace, 5, 5, 12, 19);

            DrawingObjects drawingObjects = new DrawingObjects();
            drawingObjects.Anchors.Add(Anchor1);
            sheet.DrawingObjects = drawingObjects;


            workbook.Save(@"c:\download\test.xlsx", true);
        }
        /// <summary>
        /// Adds only the capacity chart to the document: SortDiskByTotal with reversal, then Add
        /// and AddGoogle with the same title, series names and arrays.
        /// </summary>
        public static void DiskCapacityCharts(WordDocument doc, NetworkAssessmentModel data)
        {
            List<myDisk> diskList = GetDiskList(data);

            string[] names = null;
            double[] vals1 = null;
            double[] vals2 = null;

            SortDiskByTotal(diskList, ref names, ref vals1, ref vals2, true);
            Add(doc, "Top 10 Drive Capacity", new string[] { "GB Used", "GB Free" }, names, vals1, vals2);
            AddGoogle(doc, "Top 10 Drive Capacity", new string[] { "GB Used", "GB Free" }, names, vals1, vals2);
        }
        public static void AddGoogle(WordDocument doc, string title, string[] series, string[] cats, double[] vals1, double[] vals2)
        {

        }
        /// <summary>
        /// Database-backed counterpart of the workbook overload above. The three lists are shared
        /// across the steps: each TopDisk WinMacLinux call clears and refills them, and ToArray
        /// copies them before the next call. Only the capacity query decides the early return; when
        /// it yields no rows, no sheets are added. The free-space call fills used and free by name,
        /// so this path needs no argument swap.
        /// </summary>
        public static void DiskCapacityCharts(Workbook book, AssessmentData data)
        {
            List<string> names = new List<string>();
            List<double> used = new List<double>();
            List<double> free = new List<double>();

            // Asks for at most ten entries, reversed so that the largest lands last in each list.
            TopDiskByTotalWinMacLinux(data, ref names, ref used, ref free, 10, true);
            if (names.Count < 1) return;

            Worksheet sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S126", "Disk Capacity"));
            Add(sheet, "(Top 10)", new string[] { "GB Used", "GB Free" }, names.ToArray(), used.ToArray(), free.ToArray());
            book.Sheets.Add(sheet);

            sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S127", "Disk % Used"));
            TopDiskByPctUsedWinMacLinux(data, ref names, ref used, ref free, 10, true);
            Add(sheet, "(Top 10)", new string[] { "% Used", "% Free" }, names.ToArray(), used.ToArray(), free.ToArray());
            book.Sheets.Add(sheet);

            sheet = new Worksheet(IL8N.IL8NHelper._getstring(category, "S128", "Disk Free"));
            TopDiskByFreeSpaceWinMacLinux(data, ref names, ref used, ref free, 10, true);
            Add(sheet, "Top 10 Drive Free Space", new string[] { "GB Used", "GB Free" }, names.ToArray(), used.ToArray(), free.ToArray());
            book.Sheets.Add(sheet);
        }

        /// <summary>
        /// Windows-only ranking: one query over disks joined to computers, ordered by totalGB
        /// descending with the computer name as tie-break, limited to top rows. Labels have the
        /// form name (drive), and used is total minus available; totalGB 500 with availGB 125 gives
        /// used 375 and free 125. The lists are cleared first, so they hold only this call's
        /// results.
        /// </summary>
        public static void TopDiskByTotalWin(AssessmentData data, ref List<string> names, ref List<double> used, ref List<double> free, int top, bool reverse)
        {
            names.Clear();
            used.Clear();
            free.Clear();

            DataTable table = new DataTable();
            string sql = data.db.GetDataTable("select b.name, a.drive, a.totalGB, a.availGB from disks as a join computers as b on (a.computerId = b.id) order by a.totalGB desc, b.name limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");

                names.Add(name + " (" + drive + ")");
                free.Add(avail);
                used.Add(total - avail);
            }

            // Reversing all three lists together keeps them aligned and puts the largest entry
            // last.
            if (reverse)
            {
                names.Reverse();
                used.Reverse();
                free.Reverse();
            }
        }

        /// <summary>
        /// Ranks Windows drives, macOS mount points and Linux root mounts together by total size.
        /// Limiting each source query to top rows is enough, because any entry in the combined top
        /// N is also in its own source's top N. The merged list is sorted again by Total descending
        /// and cut to top. For top 10, with 10 Windows, 3 macOS and 2 Linux rows, 15 candidates
        /// shrink to 10.
        /// </summary>
        public static void TopDiskByTotalWinMacLinux(AssessmentData data, ref List<string> names, ref List<double> used, ref List<double> free, int top, bool reverse)
        {
            names.Clear();
            used.Clear();
            free.Clear();

            List<NameUsedFreeTotal> newList = new List<NameUsedFreeTotal>();

            DataTable table = new DataTable();
            // cast(... as decimal) makes SQLite compare the sizes as numbers, so 90 sorts below
            // 500 even when the column holds text.
            string sql = data.db.GetDataTable("select b.name, a.drive, a.totalGB, a.availGB from disks as a join computers as b on (a.computerId = b.id) order by cast(a.totalGB as decimal) desc, b.name limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");

                string newName = name + " (" + drive + ")";

                // The constructor takes used, free, total in that order, so total - avail comes
                // first and avail second.
                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }

            //  macOS
            DataTable tmacOs = new DataTable();
            string sqlmacOs = data.db.GetDataTable("select b.name, a.mountedOn, a.totalGb, a.availGb from macOsMountPoints as a join computers as b on (a.computerId = b.id) order by cast(a.totalGb as decimal) desc, b.name limit " + top.ToString(), ref tmacOs);
            foreach (DataRow row in tmacOs.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGb");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGb");

                string newName = name + " (" + mountedOn + ")";

                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }

            DataTable tlinux = new DataTable();
            // Only Linux rows whose mountedOn is '/' are read; the macOS query has no mount-point
            // filter.
            string sqllinux = data.db.GetDataTable("select b.name, a.mountedOn, a.totalGb, a.availGb from linuxMountPoints as a join computers as b on (a.computerId = b.id) where mountedOn = '/' order by cast(a.totalGb as decimal) desc, b.name limit " + top.ToString(), ref tlinux);
            foreach (DataRow row in tlinux.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGb");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGb");

                string newName = name + " (" + mountedOn + ")";

                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }

            // OrderByDescending is a stable sort, so equal totals keep insertion order: Windows,
            // then macOS, then Linux. The SQL name tie-break applies only within one source.
            var ordered = newList.OrderByDescending(x => x.Total).ToList();
            var TopList = ordered.Take(top).ToList();

            foreach (NameUsedFreeTotal item in TopList)
            {
                names.Add(item.Name);
                free.Add(item.Free);
                used.Add(item.Used);
            }

            if (reverse)
            {
                names.Reverse();
                used.Reverse();
                free.Reverse();
            }
        }

        /// <summary>
        /// Percent free is computed in SQL as availGB / totalGB * 100, rounded to four places, and
        /// rows are ordered ascending by it, so the fullest drives come first. Percent used is 100
        /// minus that value: availGB 50 of totalGB 200 gives pctFree 25 and pctUsed 75.
        /// </summary>
        public static void TopDiskByPctUsedWin(AssessmentData data, ref List<string> names, ref List<double> pctUsed, ref List<double> pctFree, int top, bool reverse)
        {
            names.Clear();
            pctUsed.Clear();
            pctFree.Clear();

            DataTable table = new DataTable();
            string sql = data.db.GetDataTable("select b.name, a.drive, ROUND((a.availGB/a.totalGB)*100,4) as pctFree from disks as a join computers as b on (a.computerId = b.id) order by pctFree limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double pf = SQLiteDatabase.GetDoubleFromDataRow(row, "pctFree");

                names.Add(name + " (" + drive + ")");
                pctFree.Add(pf);
                // Percent used is derived here, not read from the database, so each pair always
                // sums to 100.
                pctUsed.Add(100 - pf);
            }

            if (reverse)
            {
                names.Reverse();
                pctUsed.Reverse();
                pctFree.Reverse();
            }
        }

        /// <summary>
        /// Same merge as TopDiskByTotalWinMacLinux, but ranked by percent free ascending, so the
        /// top entries are the fullest volumes across all three sources. NamePctUsedPctFree takes
        /// pctUsed before pctFree, and each loop passes 100 - pf, then pf.
        /// </summary>
        public static void TopDiskByPctUsedWinMacLinux(AssessmentData data, ref List<string> names, ref List<double> pctUsed, ref List<double> pctFree, int top, bool reverse)
        {
            names.Clear();
            pctUsed.Clear();
            pctFree.Clear();

            List<NamePctUsedPctFree> newList = new List<NamePctUsedPctFree>();

            DataTable table = new DataTable();
            // Casting pctFree keeps the ordering numeric, as in the size queries.
            string sql = data.db.GetDataTable("select b.name, a.drive, ROUND((a.availGB/a.totalGB)*100,4) as pctFree from disks as a join computers as b on (a.computerId = b.id) order by cast(pctFree as decimal) limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double pf = SQLiteDatabase.GetDoubleFromDataRow(row, "pctFree");

                string newName = name + " (" + drive + ")";

                NamePctUsedPctFree x = new NamePctUsedPctFree(newName, 100 - pf, pf);
                newList.Add(x);
            }

            //  macOS
            DataTable tmacOs = new DataTable();
            string sqlmacOs = data.db.GetDataTable("select b.name, a.mountedOn, ROUND((a.availGb/a.totalGb)*100,4) as pctFree from macOsMountPoints as a join computers as b on (a.computerId = b.id) order by cast(pctFree as decimal) limit " + top.ToString(), ref tmacOs);

            foreach (DataRow row in tmacOs.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double pf = SQLiteDatabase.GetDoubleFromDataRow(row, "pctFree");

                string newName = name + " (" + mountedOn + ")";

                NamePctUsedPctFree x = new NamePctUsedPctFree(newName, 100 - pf, pf);
                newList.Add(x);
            }

            DataTable tlinux = new DataTable();
            string sqllinux = data.db.GetDataTable("select b.name, a.mountedOn, ROUND((a.availGb/a.totalGb)*100,4) as pctFree from linuxMountPoints as a join computers as b on (a.computerId = b.id) where mountedOn = '/' order by cast(pctFree as decimal) limit " + top.ToString(), ref tlinux);

            foreach (DataRow row in tlinux.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double pf = SQLiteDatabase.GetDoubleFromDataRow(row, "pctFree");

                string newName = name + " (" + mountedOn + ")";

                NamePctUsedPctFree x = new NamePctUsedPctFree(newName, 100 - pf, pf);
                newList.Add(x);
            }

            // Ascending order on PctFree keeps the lowest free share first; ties keep source order
            // because the sort is stable.
            var ordered = newList.OrderBy(x => x.PctFree).ToList();
            var TopList = ordered.Take(top).ToList();

            foreach (NamePctUsedPctFree item in TopList)
            {
                names.Add(item.Name);
                pctFree.Add(item.PctFree);
                pctUsed.Add(item.PctUsed);
            }

            if (reverse)
            {
                names.Reverse();
                pctUsed.Reverse();
                pctFree.Reverse();
            }
        }

        /// <summary>
        /// Same as TopDiskByTotalWin, but ranked by availGB descending, so the drives with the most
        /// free space come first.
        /// </summary>
        public static void TopDiskByFreeSpaceWin(AssessmentData data, ref List<string> names, ref List<double> used, ref List<double> free, int top, bool reverse)
        {
            names.Clear();
            used.Clear();
            free.Clear();

            DataTable table = new DataTable();
            string sql = data.db.GetDataTable("select b.name, a.drive, a.totalGB, a.availGB from disks as a join computers as b on (a.computerId = b.id) order by a.availGB desc, b.name limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");

                names.Add(name + " (" + drive + ")");
                free.Add(avail);
                used.Add(total - avail);
            }

            if (reverse)
            {
                names.Reverse();
                used.Reverse();
                free.Reverse();
            }
        }

        /// <summary>
        /// Merges the three sources as TopDiskByTotalWinMacLinux does, but each query and the final
        /// in-memory sort rank by available space descending. Free receives the available amount
        /// and used the remainder of the total, so the lists can go straight to Add without a swap.
        /// </summary>
        public static void TopDiskByFreeSpaceWinMacLinux(AssessmentData data, ref List<string> names, ref List<double> used, ref List<double> free, int top, bool reverse)
        {
            names.Clear();
            used.Clear();
            free.Clear();

            List<NameUsedFreeTotal> newList = new List<NameUsedFreeTotal>();

            DataTable table = new DataTable();
            string sql = data.db.GetDataTable("select b.name, a.drive, a.totalGB, a.availGB from disks as a join computers as b on (a.computerId = b.id) order by cast(a.availGB as decimal) desc, b.name limit " + top.ToString(), ref table);

            foreach (DataRow row in table.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string drive = SQLiteDatabase.GetStringFromDataRow(row, "drive");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGB");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGB");

                string newName = name + " (" + drive + ")";

                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }

            //  macOS
            DataTable tmacOs = new DataTable();
            string sqlmacOs = data.db.GetDataTable("select b.name, a.mountedOn, a.totalGb, a.availGb from macOsMountPoints as a join computers as b on (a.computerId = b.id) order by cast(a.availGb as decimal) desc, b.name limit " + top.ToString(), ref tmacOs);
            foreach (DataRow row in tmacOs.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGb");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGb");

                string newName = name + " (" + mountedOn + ")";

                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }


            DataTable tlinux = new DataTable();
            string sqllinux = data.db.GetDataTable("select b.name, a.mountedOn, a.totalGb, a.availGb from linuxMountPoints as a join computers as b on (a.computerId = b.id) where mountedOn = '/' order by cast(a.availGb as decimal) desc, b.name limit " + top.ToString(), ref tlinux);
            foreach (DataRow row in tlinux.Rows)
            {
                string name = SQLiteDatabase.GetStringFromDataRow(row, "name");
                string mountedOn = SQLiteDatabase.GetStringFromDataRow(row, "mountedOn");
                double total = SQLiteDatabase.GetDoubleFromDataRow(row, "totalGb");
                double avail = SQLiteDatabase.GetDoubleFromDataRow(row, "availGb");

                string newName = name + " (" + mountedOn + ")";

                NameUsedFreeTotal x = new NameUsedFreeTotal(newName, total - avail, avail, total);
                newList.Add(x);
            }

            // The in-memory sort decides the order across sources: a macOS mount with 800 free
            // outranks a Windows drive with 300 free, whatever order the queries returned.
            var ordered = newList.OrderByDescending(x => x.Free).ToList();
            var TopList = ordered.Take(top).ToList();

            foreach (NameUsedFreeTotal item in TopList)
            {
                names.Add(item.Name);
                free.Add(item.Free);
                used.Add(item.Used);
            }

            if (reverse)
            {
                names.Reverse();
                used.Reverse();
                free.Reverse();
            }
        }

        /// <summary>
        /// Value type filled by GetDiskList. total, avail and used share the units of the parsed
        /// Disk strings, and pctUsed plus pctFree equals 100 by construction.
        /// </summary>
        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }

        /// <summary>
        /// Shared category passed to IL8N.IL8NHelper._getstring for every sheet title in this
        /// class.
        /// </summary>
        private static string category = "SQLiteGlobal";

        /// <summary>
        /// All three comparisons compare d2 to d1, which reverses the natural order. For totals 100
        /// and 500, sortTotal with the 100 disk as d1 returns 500.CompareTo(100), which is greater
        /// than 0, so the 500 disk sorts first.
        /// </summary>
        public static Comparison<myDisk> sortTotal = (myDisk d1, myDisk d2) =>
        {
            return d2.total.CompareTo(d1.total);
        };
        /// <summary>
        /// Largest pctUsed first, as used by SortDiskByPctUsed.
        /// </summary>
        public static Comparison<myDisk> sortPctUsed = (myDisk d1, myDisk d2) =>
        {
            return d2.pctUsed.CompareTo(d1.pctUsed);
        };
        /// <summary>
        /// Largest avail first, as used by SortDiskByFreeSpace.
        /// </summary>
        public static Comparison<myDisk> sortFreeSpace = (myDisk d1, myDisk d2) =>
        {
            return d2.avail.CompareTo(d1.avail);
        };

        /// <summary>
        /// Row holder for the merged size rankings. Callers set Used to Total minus Free, with all
        /// three in the units of the source columns.
        /// </summary>
        public class NameUsedFreeTotal 
        {
            public string Name;
            public double Used;
            public double Free;
            public double Total;

            public NameUsedFreeTotal(string name, double used, double free, double total)
            {
                Name = name;
                Used = used;
                Free = free;
                Total = total;
            }
        }

        /// <summary>
        /// Row holder for the percent ranking; callers always set PctUsed to 100 minus PctFree.
        /// </summary>
        public class NamePctUsedPctFree
        {
            public string Name;
            public double PctUsed;
            public double PctFree;

            public NamePctUsedPctFree(string name, double pctUsed, double pctFree)
            {
                Name = name;
                PctUsed = pctUsed;
                PctFree = pctFree;
            }
        }
    }
}
