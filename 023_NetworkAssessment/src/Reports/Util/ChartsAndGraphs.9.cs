/*
 * Builds the pie charts for a report and the Word legend tables that go with them. Dictionaries
 * that map a label to a count are trimmed with TopFive or FirstSix, split with Other and summed
 * with TotalSum. The chart methods turn a dictionary and a color list into a MindFusion PieChart
 * and render it to a Bitmap, pairing the n-th entry with the n-th brush. The legend methods write
 * rows into a WordDocument. PieChartLegendTableTopSix also embeds the chart bitmap in a merged
 * first column beside the rows and colors each row's swatch from TopSixColorMap by position. Slice
 * colors and swatch colors match only when the chart and the table come from the same dictionary
 * enumerated in the same order.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using HorizontalAlignment = Independentsoft.Office.Word.HorizontalAlignmentType;


namespace NetworkAssessment.Reports.Util
{
    public partial class ChartsAndGraphs
    {
        /// <summary>
        ///     Returns the five entries with the highest values
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static Dictionary<string, int> TopFive(Dictionary<string, int> items)
        {
            //order the list based on the value
            var sortedDict = from entry in items orderby entry.Value descending select entry;
            //turn the sorted dictionary into a real dictionary
            Dictionary<string, int> myDictionary = sortedDict.ToDictionary(x => x.Key, x => x.Value);

            // The entries are already in descending order, so Take(5) keeps the five largest.
            // Fewer than five entries return all of them, and an empty input returns an empty
            // dictionary. For example, {a:3, b:9, c:1} gives b, a, c.
            var top5 = new Dictionary<string, int>();
            //now I want to only take the top 5
            foreach (var company in myDictionary.Take(5))
            {
                top5.Add(company.Key, company.Value);
            }
            return top5;
        }
        /// <summary>
        ///     Returns the first six entries of the dictionary
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static Dictionary<string, int> FirstSix(Dictionary<string, int> items)
        {
            // There is no sorting here. The six kept are the first six the input enumerates, so a
            // caller who wants the largest six must pass entries already in descending order.
            var top5 = new Dictionary<string, int>();

            foreach (var company in items.Take(6))
            {
                top5.Add(company.Key, company.Value);
            }
            return top5;

        }

        /// <summary>
        /// Returns every entry of list whose key is not in topFive, in list's order. Passing
        /// FirstSix(list) as topFive therefore yields every entry after the sixth.
        /// </summary>
        public static Dictionary<String, int> Other(Dictionary<string, int> topFive, Dictionary<string, int> list)
        {
            var other = new Dictionary<string, int>();

            foreach (var company in list)
            {
                // Only keys are compared. An entry whose key is in topFive is dropped whatever its
                // count.
                if(!topFive.ContainsKey(company.Key))
                {
                    other.Add(company.Key, company.Value);
                }
            }
            return other;
        }

        /// <summary>
        /// Adds up all values. An empty dictionary gives 0, which PieChartLegendTable checks before
        /// it divides.
        /// </summary>
        public static int TotalSum(Dictionary<string, int> list)
        {
            int total = 0;

            foreach (int count in list.Values)
            {
                total += count;
            }

            return total;
        }

        /// <summary>
        /// Renders a 1920x900 pie with the legend on the right and each slice's count printed
        /// outside the pie. Slices follow dataSet's enumeration order and take brushes from colors
        /// in the same order, so the n-th entry gets the n-th color.
        /// </summary>
        public static Bitmap PieChartVulnerabilityBigger(Dictionary<string, int> dataSet, List<System.Drawing.Color> colors,
            string title,  bool is3D, ChartSettings chartSettings)
        {
            const int width = 1920;
            const int height = 900;

            var chart = new PieChart();
            var brushCollection = new BrushCollection();
            // One grey brush is shared by the title, the legend and the outer labels.
            var textBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));
            
            chart.Width = width;
            chart.Height = height;
            chart.Size = new Size(width, height);
            chart.BackColor = Color.White;
            if (is3D)
            {
                chart.PieType = PieType.Color3D;
                // In 3D mode the pie is drawn 8 units thick, and the brushes below also take their
                // alpha from chartSettings.
                chart.Pie3DThickness = 8;
            }
            else
            {
                chart.PieType = PieType.Color2D;
            }
            chart.BorderType = BorderType.None;
            // This empty collection is filled in the color loop and then assigned again once the
            // brushes are in it.
            chart.ChartBrushes = brushCollection;

            chart.TitleText = title;
            chart.TitleBrush = textBrush;

            List<string> labels = new List<string>();
            List<int> countList = new List<int>();
            List<string> counts = new List<string>();

            // Three parallel lists share one index: the legend label, the numeric slice value, and
            // the same value as text for the outer label.
            foreach (KeyValuePair<string, int> count in dataSet)
            {
                labels.Add(count.Key);
                countList.Add(count.Value);
                counts.Add(count.Value.ToString());
            }


            foreach (Color color in colors)
            {
                if (is3D)
                {
                   // Color.FromArgb(alpha, color) replaces the color's own alpha with
                   // chartSettings.colorAlphaValue. 2D brushes keep the color exactly as given.
                   brushCollection.Add(new MindFusion.Drawing.SolidBrush(Color.FromArgb(chartSettings.colorAlphaValue, color)));
                }
                else
                {
                    brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
                }
               
            }
            chart.ChartBrushes = brushCollection;
            chart.Data = countList;
            chart.LegendBrush = textBrush;
            chart.LegendPosition = MindFusion.Charting.Position.Right;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            chart.LegendLabels = labels;

            //outside labels
            chart.OuterLabelType = LabelType.Value;
            // Each slice's outer label is its raw count, taken from counts in slice order, not a
            // percentage.
            chart.OuterLabels = counts;
            chart.LabelBrush = textBrush;

            // The image is rendered before the chart is disposed below. The returned Bitmap
            // belongs to the caller.
            var chartImage = GetPieChartImageBigger(chart, true);

            chart.Dispose();

            return chartImage;
        }

        /// <summary>
        /// Follows the same steps as PieChartVulnerabilityBigger at 640x300, but is always 2D with
        /// the colors used as given, a pie margin of 12 and a title offset of 7. It is rendered
        /// through GetPieChartImage.
        /// </summary>
        public static Bitmap PieChartVulnerability(Dictionary<string, int> dataSet, List<System.Drawing.Color> colors,
            string title)
        {
            const int width = 640;
            const int height = 300;

            var chart = new PieChart();
            var brushCollection = new BrushCollection();
            var textBrush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(89, 89, 89));
            chart.PieMargins = 12;
            chart.Width = width;
            chart.Height = height;
            chart.Size = new Size(width, height);
            chart.BackColor = Color.White;

            chart.PieType = PieType.Color2D;
            chart.BorderType = BorderType.None;
            chart.ChartBrushes = brushCollection;
            


            chart.TitleText = title;
            chart.TitleBrush = textBrush;
      

            List<string> labels = new List<string>();
            List<int> countList = new List<int>();
            List<string> counts = new List<string>();

            foreach (KeyValuePair<string, int> count in dataSet)
            {
                labels.Add(count.Key);
                countList.Add(count.Value);
                counts.Add(count.Value.ToString());
            }

            foreach (Color color in colors)
            {
                brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
            }
            chart.ChartBrushes = brushCollection;
            chart.Data = countList;
            chart.LegendBrush = textBrush;
            chart.LegendPosition = MindFusion.Charting.Position.Right;
            chart.LegendAlignment = MindFusion.Charting.Alignment.Center;
            
            chart.LegendLabels = labels;

            //outside labels
            chart.OuterLabelType = LabelType.Value;
            chart.OuterLabels = counts;
            chart.LabelBrush = textBrush;
            chart.TitleOffset = 7;

            // The chart is rendered to an image first, because it is disposed right after.
            var chartImage = GetPieChartImage(chart);

            chart.Dispose();

            return chartImage;
        }

        /// <summary>
        ///     The legend will be the size of top 5 plus the Total, Other and Overall Total Rows
        ///     The legend must not overlap the chart otherwise we have colors the wrong place
        /// </summary>
        /// <param name="summaryChart"></param>
        /// <param name="items"></param>
        /// <param name="doc"></param>
        /// <param name="tabelTitle"></param>
        public static void PieChartLegendTableNoSort(Dictionary<string, int> items, WordDocument doc, string tabelTitle)
            => PieChartLegendTable(items, doc, tabelTitle, false, new ChartSettings());

        /// <summary>
        /// The legend of a pie chart as a table: a title row, then one row per item with its count and its share
        /// of the total, and a total row.
        /// </summary>
        public static void PieChartLegendTable(Dictionary<string, int> items, WordDocument doc, string tabelTitle, bool is3D, ChartSettings chartSettings)
        {
            // The total is computed once. It is used both for each row's share and for the total
            // row.
            int totalSum = TotalSum(items);
            var table = OfficeWordAPIUtil.BasicTable();
            var header = new Row();
            // The header columns are 60/20/20, and every row below uses the same widths so the
            // columns line up.
            header.Add(OfficeWordAPIUtil.CreateCell(tabelTitle, HorizontalAlignmentType.Left, true, false, false, 60));
            header.Add(OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S2", "Total"), HorizontalAlignmentType.Right, true, false, false, 20));
            header.Add(OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S3", "Percent"), HorizontalAlignmentType.Right, true, false, false, 20));
            OfficeWordAPIUtil.AddHeaderRowToTableFirstCellNotShaded(table, header, 0);
            foreach (var item in items)
            {
                var row = new Row();
                row.Add(OfficeWordAPIUtil.CreateCell(item.Key, HorizontalAlignmentType.Left, false, false, false, 60));
                row.Add(OfficeWordAPIUtil.CreateCell(item.Value.ToString(), HorizontalAlignmentType.Right, false, false, false, 20));
                // Each share is rounded to a whole percent with Math.Round's default
                // round-half-to-even: 1 of 3 gives 33.33, so 33%; 1 of 8 gives 12.5, so 12%. A
                // total of zero prints 0% instead of dividing.
                row.Add(OfficeWordAPIUtil.CreateCell(totalSum == 0 ? "0%" : Math.Round(100.0 * item.Value / totalSum) + "%", HorizontalAlignmentType.Right, false, false, false, 20));
                OfficeWordAPIUtil.AddRowToTableNoShading(table, row);
            }
            var totalRow = new Row();
            totalRow.Add(OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S2", "Total"), HorizontalAlignmentType.Left, true, false, false, 60));
            totalRow.Add(OfficeWordAPIUtil.CreateCell(totalSum.ToString(), HorizontalAlignmentType.Right, true, false, false, 20));
            // The total row always prints 100% rather than adding up the rounded shares. For
            // example, three equal items show 33% each.
            totalRow.Add(OfficeWordAPIUtil.CreateCell("100%", HorizontalAlignmentType.Right, true, false, false, 20));
            OfficeWordAPIUtil.AddRowToTableNoShading(table, totalRow);
            // The table goes at the end of the document body, so the order of calls decides where
            // it appears.
            doc.Body.Add(table);
        }

        public static void PieChartLegendTableTopSix(Bitmap summaryChart, Dictionary<string, int> items,
            WordDocument doc, string tabelTitle, bool is3D, ChartSettings chartSettings)
        {
            // The column widths 57, 2, 25, 8 and 8 add up to 100, the same scale as the Pct width
            // given to the pie cell.
            int firstColumnTitleWidth = 57;
            int percentWidth = 2;
            int title = 25;
            int count = 8;
            int maxPicWidth = 464;
            // Scales the picture to 464 wide and keeps its aspect ratio. A 1920x900 chart gives a
            // ratio of 4.138 and a height of 900/4.138 = 217.5, truncated to 217. A 640x300 chart
            // gives the same 217.
            double ratio = (double)summaryChart.Width / maxPicWidth;
            int maxPicHeight = (int)(summaryChart.Height / ratio);

            // The bitmap's bytes are taken here, before the bitmap is disposed below.
            var draw = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(summaryChart), maxPicWidth, maxPicHeight);
            var pieChartRow = new Row();

            //pie chart cell
            var pieChartCell = new Cell
            {
                Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pct, firstColumnTitleWidth),
                 VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Begin)
            };
            var pieChartParagraph = new Paragraph();
            var pieChartRun = new Run();
            pieChartRun.Add(draw);
            pieChartParagraph.Add(pieChartRun);
            pieChartCell.Add(pieChartParagraph);
            pieChartRow.Add(pieChartCell);

            
            // This disposes the caller's bitmap, so the caller must not use summaryChart after
            // this method returns.
            summaryChart.Dispose();

            //This is the pie chart legend
            var legendDic = (items);

            // totalSum covers every item, so each percentage below is a share of the overall
            // total, not of the six.
            int totalSum = TotalSum(legendDic);

            //Top 6
            var top6 = FirstSix(legendDic);
           
            //other
            var other = Other(top6, legendDic);
            // top6Sum equals the sum of the first six values, found by subtraction. For example, a
            // total of 100 with 30 in the remaining items gives 70.
            int otherSum = TotalSum(other);
            //Total should exclude other numbers from the sum
            int top6Sum = totalSum - otherSum;

            //table
            var table = OfficeWordAPIUtil.BasicTable();


            // Swatch colors are chosen by position: indexes 0 to 5 for the first six rows and
            // index 6 for every remaining row. The map therefore needs seven entries whenever more
            // than six items are passed, or ElementAt throws.
            var colorList = TopSixColorMap();

            //create a border dummy row
            var borderRow = new Row();

            var borderCellPie = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                firstColumnTitleWidth);
            // End continues the vertical merge begun by the pie cell. Every later row repeats this
            // on its first cell, so the first column stays one tall cell holding the chart.
            borderCellPie.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);

            var borderCellColor = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                percentWidth);
            var borderCellVulnType = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                title);
            var borderCellCounts = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                count);
            var borderCellPercent = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                count);

            borderRow.Add(borderCellPie);
            borderRow.Add(borderCellColor);
            borderRow.Add(borderCellVulnType);
            borderRow.Add(borderCellCounts);
            borderRow.Add(borderCellPercent);


            //This border row floats just above the header because the Pie chart drew row was a a message size
            var borderRowDummy = new Row();

            // This is the chart cell itself, not a copy. The first row carries the picture and the
            // Begin merge, while its other four cells are the same objects placed in borderRow.
            var borderCellPieClone = pieChartCell;
            borderRowDummy.Add(borderCellPieClone);
            borderRowDummy.Add(borderCellColor);
            borderRowDummy.Add(borderCellVulnType);
            borderRowDummy.Add(borderCellCounts);
            borderRowDummy.Add(borderCellPercent);

            // This row is added first so that the merged chart column starts at the table's top
            // row.
            OfficeWordAPIUtil.AddRowToTableNoShading(table, borderRowDummy);

            //this border row floats just below the header because the Pie chart drew
            //row was a message size


            for(int i = 0; i < 7; i++)
            {
                // Seven spacer rows go between the chart row and the header. The same borderRow
                // instance is passed each time, and once more after the overall total.
                OfficeWordAPIUtil.AddRowToTableNoShading(table, borderRow);
            }

            // chartIndex walks the color map in step with the item rows. It matches the slice
            // order when the chart was drawn from the same dictionary.
            int chartIndex = 0;
            var tableHeaderCells = new Cell[5];
            tableHeaderCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, true, false, false, firstColumnTitleWidth);
            tableHeaderCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);
            tableHeaderCells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, true, false, false, percentWidth);
            tableHeaderCells[2] = OfficeWordAPIUtil.CreateCell(tabelTitle, HorizontalAlignment.Center, true, false, false, title);
            tableHeaderCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S2", "Total"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);
            tableHeaderCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S3", "Percent"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);


            var tableHeaderRow = new Row();
            tableHeaderRow.Add(tableHeaderCells[0]);
            tableHeaderRow.Add(tableHeaderCells[1]);
            tableHeaderRow.Add(tableHeaderCells[2]);
            tableHeaderRow.Add(tableHeaderCells[3]);
            tableHeaderRow.Add(tableHeaderCells[4]);

            OfficeWordAPIUtil.CreateRowWithNewFontSize(tableHeaderRow, OfficeWordAPIUtil.DefaultTableFontSize);
            // The header row goes in after the spacer rows, so it sits partway down beside the
            // chart rather than at the table's top.
            OfficeWordAPIUtil.AddHeaderRowToTableFirstCellNotShaded(table, tableHeaderRow, 0);


            int chartRowIndex = 0;

            // There is one row for each of the first six items, in enumeration order. The name is
            // indented one step and has a single right border separating it from the numbers.
            foreach (var companey in top6)
            {
        
                  var companeyCells = new Cell[5];
                companeyCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false, firstColumnTitleWidth);
                companeyCells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false, percentWidth);


                var CompaneyCell = OfficeWordAPIUtil.CreateParagraph(companey.Key, HorizontalAlignment.Center, false,
                        false, false);
                OfficeWordAPIUtil.ParagraphIndentation(CompaneyCell, 1);

                companeyCells[2] = OfficeWordAPIUtil.CreateCell(CompaneyCell, title);
                companeyCells[2].RightBorder = new RightBorder(StandardBorderStyle.Single);
                
                var countCell = OfficeWordAPIUtil.CreateParagraph(companey.Value.ToString(), HorizontalAlignment.Right, false,
                        false, false);
             
                    

                companeyCells[3] = OfficeWordAPIUtil.CreateCell(countCell, count);
                double percentOfTotal = (double)companey.Value / (double)totalSum;
                // The percentage keeps one decimal: the share is rounded to three places and then
                // scaled. For example, 1 of 8 gives 0.125, printed as 12.5%.
                double wholePercent = 100 * Math.Round(percentOfTotal, 3);

                 var percentCell = OfficeWordAPIUtil.CreateParagraph(wholePercent.ToString() + "%", HorizontalAlignment.Right, false,
                        false, false);

                companeyCells[4] = OfficeWordAPIUtil.CreateCell(percentCell, count);

              

                companeyCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);

                
                chartRowIndex++;

                var companeyRow = new Row();
                companeyRow.Add(companeyCells[0]);
                companeyRow.Add(companeyCells[1]);
                companeyRow.Add(companeyCells[2]);
                companeyRow.Add(companeyCells[3]);
                companeyRow.Add(companeyCells[4]);
                OfficeWordAPIUtil.CreateRowWithNewFontSize(companeyRow, OfficeWordAPIUtil.DefaultTableFontSize);
                OfficeWordAPIUtil.AddRowToTableNoShadeOn0And1(table, companeyRow);
                // The swatch cell gets the color at this row's position in the map. The index then
                // advances for the next row.
                OfficeWordAPIUtil.ColorCell(companeyCells[1], colorList.ElementAt(chartIndex));
                chartIndex++;
               
            }

            //put the total between top six and others
            var footerTotalCells = new Cell[5];



            footerTotalCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                        firstColumnTitleWidth);
            footerTotalCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);

            footerTotalCells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false,
                percentWidth);
            Paragraph TotalCell = new Paragraph();
            // More than five items switches the label to the top-six subtotal. With five or fewer,
            // FirstSix holds every item, so the row is the plain total.
            if(items.Count > 5)
            {
                TotalCell = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(APIcategory, "S23", "Total - Top Six"), HorizontalAlignment.Center, false,
                       false, false);

            }
            else
            {
                TotalCell = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(APIcategory, "S2", "Total"), HorizontalAlignment.Center, false,
                       false, false);

            }
            // Indented two steps, one deeper than the item names, so the subtotal stands out from
            // the rows above it.
            OfficeWordAPIUtil.ParagraphIndentation(TotalCell, 2);

            footerTotalCells[2] = OfficeWordAPIUtil.CreateCell(TotalCell, title);
            footerTotalCells[2].RightBorder = new RightBorder(StandardBorderStyle.Single);

            // The subtotal count is bold, like the overall total further down.
            footerTotalCells[3] = OfficeWordAPIUtil.CreateCell((top6Sum.ToString() ?? ""), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);

            // Uses the same three-place rounding as the item rows, applied to the subtotal. It
            // reaches 100% when no items are left over.
            double top6PercentOfTotal = (double)top6Sum / (double)totalSum;
            double top6WholePercent = 100 * Math.Round(top6PercentOfTotal, 3);
            footerTotalCells[4] = OfficeWordAPIUtil.CreateCell((top6WholePercent.ToString() ?? "") + "%", Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);

            var footerTotalRow = new Row();
            footerTotalRow.Add(footerTotalCells[0]);
            footerTotalRow.Add(footerTotalCells[1]);
            footerTotalRow.Add(footerTotalCells[2]);
            footerTotalRow.Add(footerTotalCells[3]);
            footerTotalRow.Add(footerTotalCells[4]);
            OfficeWordAPIUtil.CreateRowWithNewFontSize(footerTotalRow, OfficeWordAPIUtil.DefaultTableFontSize);
            OfficeWordAPIUtil.AddRowToTableNoShadeOn0And1(table, footerTotalRow);



            //add other section

          
            foreach (var companey in other)
            {
               
                // Lists the items after the first six, each with its own count and share of the
                // overall total. All of them share the seventh color in the map.
                var companeyCells = new Cell[5];
                companeyCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false, firstColumnTitleWidth);
            
                companeyCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);

                companeyCells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, false, false, false, percentWidth);

                
                var companeyCell = OfficeWordAPIUtil.CreateParagraph(companey.Key, HorizontalAlignment.Center, false,
                    false, false);
                OfficeWordAPIUtil.ParagraphIndentation(companeyCell, 1);
                companeyCells[2] = OfficeWordAPIUtil.CreateCell(companeyCell, title);
                companeyCells[2].RightBorder = new RightBorder(StandardBorderStyle.Single);
                 companeyCells[3] = OfficeWordAPIUtil.CreateCell(companey.Value.ToString(),
                      Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false,
                    count);

                // The share here is also of the full totalSum, so the percentages of the six and
                // of these items together make up the overall figure.
                double percentOfTotal = (double)companey.Value / (double)totalSum;
                double wholePercent = 100 * Math.Round(percentOfTotal, 3);
                companeyCells[4] = OfficeWordAPIUtil.CreateCell((wholePercent.ToString() ?? "") + "%", Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, count);


                var companeyRow = new Row();
                companeyRow.Add(companeyCells[0]);
                companeyRow.Add(companeyCells[1]);
                companeyRow.Add(companeyCells[2]);
                companeyRow.Add(companeyCells[3]);
                companeyRow.Add(companeyCells[4]);
                OfficeWordAPIUtil.CreateRowWithNewFontSize(companeyRow, OfficeWordAPIUtil.DefaultTableFontSize);
                OfficeWordAPIUtil.AddRowToTableNoShadeOn0And1(table, companeyRow);
                OfficeWordAPIUtil.ColorCell(companeyCells[1], colorList.ElementAt(6));

            }


            //Overall Total
            var footerOverallTotalCells = new Cell[5];
            // The overall total row is bold, with a single top border on each cell. It always
            // prints 100% next to the full sum.
            footerOverallTotalCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, true, false, false,
                firstColumnTitleWidth);
            footerOverallTotalCells[0].TopBorder = new TopBorder(StandardBorderStyle.Single);
            footerOverallTotalCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.End);

            footerOverallTotalCells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignment.Center, true, false, false,
                percentWidth);
            footerOverallTotalCells[1].TopBorder = new TopBorder(StandardBorderStyle.Single);

            footerOverallTotalCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(APIcategory, "S7", "Overall Total"),HorizontalAlignment.Center, true, false, false, title);
            footerOverallTotalCells[2].TopBorder = new TopBorder(StandardBorderStyle.Single);

            footerOverallTotalCells[3] = OfficeWordAPIUtil.CreateCell(totalSum.ToString() ?? "",
                Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);
            footerOverallTotalCells[3].TopBorder = new TopBorder(StandardBorderStyle.Single);

            footerOverallTotalCells[4] = OfficeWordAPIUtil.CreateCell("100%", Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, count);
            footerOverallTotalCells[4].TopBorder = new TopBorder(StandardBorderStyle.Single);
            var footerOverallTotalRow = new Row();
            footerOverallTotalRow.Add(footerOverallTotalCells[0]);
            footerOverallTotalRow.Add(footerOverallTotalCells[1]);
            footerOverallTotalRow.Add(footerOverallTotalCells[2]);
            footerOverallTotalRow.Add(footerOverallTotalCells[3]);
            footerOverallTotalRow.Add(footerOverallTotalCells[4]);
            OfficeWordAPIUtil.CreateRowWithNewFontSize(footerOverallTotalRow, OfficeWordAPIUtil.DefaultTableFontSize);
            OfficeWordAPIUtil.AddRowToTableNoShadeOn0And1(table, footerOverallTotalRow);

            // A trailing spacer row follows the last data row and still continues the merged chart
            // column.
            OfficeWordAPIUtil.AddRowToTableNoShading(table, borderRow);

            // Text size is applied to the whole table last, once every row is in place.
            OfficeWordAPIUtil.TableTextSize(table);

            // The finished table is appended to the end of the document body.
            doc.Body.Add(table);
        }
        
    }
}
