/*
 * Turns a table of named counts into a 3-D pie chart image, and wraps image bytes as an inline
 * picture for a Word document. The GetPieChart overloads fill in defaults: height 230, legend
 * width and label threshold 0, and a 13-colour palette. Every overload ends in the last one. That
 * one orders the factors with GetSortedFactors, folds the tail into an "Other" slice, computes
 * shares and labels, and draws the chart control onto a bitmap. BmpToBytes encodes a bitmap so
 * GetPictureFromBytes can place it in a document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using MindFusion.Drawing;
using MindFusion.Charting.WinForms;

namespace NetworkAssessment
{
    public static class StandardCharts
    {
        /// <summary>
        /// Wraps image bytes as an inline drawing whose on-page size is pixelWidth by pixelHeight.
        /// The id becomes the picture's file name (id plus ".png"), the picture ID and the inline
        /// ID. The rectangle geometry, zero offset and Stretch make the image fill the given
        /// extents.
        /// </summary>
        public static Independentsoft.Office.Word.DrawingObject GetPictureFromBytes(byte[] bytes, int pixelWidth, int pixelHeight, int id)
        {
            Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture(id.ToString() + ".png", bytes);
            Independentsoft.Office.Unit width = new Independentsoft.Office.Unit(pixelWidth, Independentsoft.Office.UnitType.Pixel);
            Independentsoft.Office.Unit height = new Independentsoft.Office.Unit(pixelHeight, Independentsoft.Office.UnitType.Pixel);
            Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);
            Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(width, height);
            picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
            picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);
            picture.ID = id.ToString();
            picture.Name = "pic";
            picture.Stretch = new Independentsoft.Office.Drawing.Stretch();
            Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(picture);
            inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(width, height);
            inline.ID = id.ToString();
            inline.Name = "pic";
            inline.Description = "pic";
            Independentsoft.Office.Word.DrawingObject drawingObject = new Independentsoft.Office.Word.DrawingObject(inline);
            return drawingObject;
        }

        /// <summary>
        /// Encodes the bitmap as JPEG in memory and returns the stream's buffer. The bitmap is
        /// disposed here, so the caller must not use it after this call.
        /// </summary>
        public static byte[] BmpToBytes(Bitmap bmp)
        {
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            byte[] myBuffer = ms.GetBuffer();
            bmp.Dispose();
            ms.Close();
            return myBuffer;
        }

        //Get reverse-sorted version of contributing factors dictionary
        public static Dictionary<string, int> GetSortedFactors(Dictionary<string, int> contributingFactors)
        {
            // Entries are added in descending value order, with ties in key order taken from the
            // SortedDictionary copy. For example, {b:3, a:3, c:5} gives c:5, a:3, b:3. Empty input
            // gives an empty result.
            Dictionary<string, int> sortedFactors = new Dictionary<string, int>();
            List<int> factorIntValues = new List<int>();
            foreach (int factorIntVal in contributingFactors.Values)
            {
                // Only distinct values are kept, so each key is added once in the pass below, not
                // once per duplicate value.
                if (!factorIntValues.Contains(factorIntVal)) factorIntValues.Add(factorIntVal);
            }
            factorIntValues.Sort();
            factorIntValues.Reverse();
            SortedDictionary<string, int> sortedFactorsFromDict = new SortedDictionary<string, int>(contributingFactors);
            foreach (int intVal in factorIntValues)
            {
                // All keys are rescanned for each distinct value, so the cost grows with distinct
                // values times keys.
                IDictionaryEnumerator dictionaryEnumerator = sortedFactorsFromDict.GetEnumerator();
                while (dictionaryEnumerator.MoveNext())
                {
                    string key = (string)dictionaryEnumerator.Key;
                    int val = (int)dictionaryEnumerator.Value;
                    if (intVal == val) sortedFactors.Add(key, intVal);
                }
            }
            return sortedFactors;
        }

        /// <summary>
        /// Passes 0 for legendWidth and hideOuterLableUnderPct; the final overload turns a legend
        /// width of 0 into 400 and hides labels only below 0%.
        /// </summary>
        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont)
        {
            return GetPieChart(contributingFactors, w, title, emptyFactorTtxt, fontName, chartFont, chartTitleFont, 0, 0);
        }

        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont, int legendWidth, int hideOuterLableUnderPct)
        {
            // Fixed height of 230; the chart control is then sized at twice this, 460.
            int h = 230;
            return GetPieChart(contributingFactors, w, h, title, emptyFactorTtxt, fontName, chartFont, chartTitleFont, legendWidth, hideOuterLableUnderPct);
        }

        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont, int legendWidth)
        {
            int h = 230; 
            return GetPieChart(contributingFactors, w, h, title, emptyFactorTtxt, fontName, chartFont, chartTitleFont, legendWidth, 0);
        }

        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, int h, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont, int legendWidth)
        {
            return GetPieChart(contributingFactors, w, h, title, emptyFactorTtxt, fontName, chartFont, chartTitleFont, legendWidth, 0);
        }

        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, int h, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont, int legendWidth, int hideOuterLableUnderPct)
        {
            // The default palette has 13 colours, more than the at most 10 slices the final
            // overload produces.
            List<Color> pieColors = new List<Color>() { Color.Red, Color.Green, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan };
            return GetPieChart(contributingFactors, w, h, title, emptyFactorTtxt, fontName, chartFont, chartTitleFont, legendWidth, hideOuterLableUnderPct, pieColors);
        }

        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int w, int h, string title, string emptyFactorTtxt, string fontName, Font chartFont, Font chartTitleFont, int legendWidth, int hideOuterLableUnderPct, List<Color> pieColors)
        {
            // Factors are ordered largest first, so the slices kept below are the biggest ones.
            Dictionary<string, int> sortedFactorsDict = GetSortedFactors(contributingFactors);
            Dictionary<string, int> tempDict = new Dictionary<string, int>();
            // With more than 10 factors, the first 9 in sorted order are kept and the rest are
            // summed into "Other". For example, 12 factors give 9 slices plus an Other holding the
            // 3 smallest. Re-sorting then places Other by its own value. Exactly 10 factors are
            // kept as they are.
            if (sortedFactorsDict.Count > 10)
            {
                //Only show 9 slices-- lump rest into other
                Dictionary<string, int> tempDict2 = new Dictionary<string, int>();
                int nOtherVal = 0;
                IDictionaryEnumerator dictionaryEnumerator = sortedFactorsDict.GetEnumerator();
                int uniqueFactorCount = 0;
                while (dictionaryEnumerator.MoveNext())
                {
                    string key = (string)dictionaryEnumerator.Key;
                    int val = (int)dictionaryEnumerator.Value;
                    uniqueFactorCount++;
                    if (uniqueFactorCount < 10) tempDict2.Add(key, val);
                    else nOtherVal += val;
                }
                tempDict2.Add("Other", nOtherVal);
                tempDict = GetSortedFactors(tempDict2);
            }
            else tempDict = new Dictionary<string, int>(sortedFactorsDict);

            // The control is sized at twice the requested width and height, and the returned
            // bitmap stays close to this doubled size.
            int chartWidth = w*2;
            int chartHeight = h*2;

            PieChart pieChart = new PieChart();
            pieChart.Size = new Size(chartWidth, chartHeight);
            pieChart.PieType = MindFusion.Charting.PieType.ThreeD;
            pieChart.BackColor = Color.White;
            // A non-positive legendWidth falls back to 400.
            if(legendWidth > 0) pieChart.LegendWidth = legendWidth;
            else pieChart.LegendWidth = 400f;
            pieChart.ResizeType = ResizeType.ExpandChart;

            pieChart.TitleText = title;
            int totalContributingFactor = 0;
            // This sum is the denominator for each slice's share.
            foreach (int val in tempDict.Values)
            {
                totalContributingFactor = totalContributingFactor + val;
            }
            List<double> dataValues = new List<double>();
            List<string> legendLables = new List<string>();
            List<string> outerLables = new List<string>();
            List<double> emptyDataValues = new List<double>();
            double cumulativePct = 0;
            Dictionary<string, double> roundedLablesAndValues = new Dictionary<string, double>();
            foreach (string key in tempDict.Keys)
            {
                // The chart gets the unrounded share. The labels below are built in the same key
                // order, so index i of the data, legend and outer labels is the same slice.
                double pct = (double)tempDict[key] / (double)totalContributingFactor;
                dataValues.Add(pct);
                //always between 0-1

                double pctRoundedForDict = Math.Round(pct, 3);
                // An empty factor name is shown as emptyFactorTtxt when that text is given;
                // otherwise the empty key stays as it is.
                if (key == "" && emptyFactorTtxt != "") roundedLablesAndValues[emptyFactorTtxt] = pctRoundedForDict;
                else roundedLablesAndValues[key] = pctRoundedForDict;
            }
            foreach (string key in roundedLablesAndValues.Keys)
            {
                double pct = roundedLablesAndValues[key];
                cumulativePct = cumulativePct + pct;
                // Rounded shares can add up past 1, for example to 1.001. The overrun is
                // subtracted from the slice where the running sum passes 1.
                if (cumulativePct > 1)
                {
                    //Handle odd components like the chart function totally breaking if one of the numbers is especially small (and needs to be rounded up to 1% to show up)
                    double overAmt = cumulativePct - 1;
                    pct = pct - overAmt;
                }
                // Labels are whole percents, so 0.334 gives "33%", and shares under 1% read "<1%".
                // The legend entry reads "name (33%)".
                double _outerLabelPct = pct * 100;
                string outerLable = _outerLabelPct.ToString("0") + "%";
                if (_outerLabelPct < 1) outerLable = "<1%";
                legendLables.Add(key + " (" + outerLable + ")");
                // The outer label is blanked below hideOuterLableUnderPct percent while the legend
                // keeps the value. For example, a threshold of 3 hides a 2% slice's label.
                if (_outerLabelPct < hideOuterLableUnderPct) outerLables.Add("");
                else outerLables.Add(outerLable);
            }

            // Each palette colour becomes a solid brush, in list order.
            BrushCollection pieColorList = new BrushCollection();
            foreach (Color thisColor in pieColors)
            {
                pieColorList.Add(new MindFusion.Drawing.SolidBrush(thisColor));
            }

            pieChart.ChartBrushes = pieColorList;
            pieChart.Data = dataValues;

            pieChart.LegendLabels = legendLables;
            // Value-type outer labels use the strings built above instead of computed text.
            pieChart.OuterLabelType = MindFusion.Charting.LabelType.Value;
            pieChart.OuterLabels = outerLables;
            pieChart.FontName = fontName;
            pieChart.LegendFont = chartFont;
            pieChart.LabelFont = chartFont;
            pieChart.TitleFont = chartTitleFont;
            pieChart.TitleOffset = 20;
            pieChart.RadiusLength = 100f;
            //Fixes 1px border
            pieChart.BorderType = BorderType.None;

            //Render slightly smaller than the chart control to trim the extra space at the edge of the chart
            int pixelsToRemove = 17;
            // Drawing starts at the origin, so the 17 pixels come off the right and bottom edges.
            // For example, w=300 and h=230 give a 600x460 control and a 583x443 bitmap.
            int bitmapWidth = chartWidth - pixelsToRemove;
            int bitmapHeight = chartHeight - pixelsToRemove;
            Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight);
            pieChart.DrawToBitmap(bitmap, new Rectangle(0, 0, bitmapWidth, bitmapHeight));
            // The control is disposed after drawing; the caller owns the returned bitmap.
            pieChart.Dispose();
            // Only the DPI metadata is set; the pixel dimensions stay unchanged.
            bitmap.SetResolution(600, 600);
            return bitmap;
        }
    }
}
