/*
 * Turns a dictionary of counts into Word report content and chart images for the modernized report
 * style, and supplies the theme and contrast colors that style uses. When
 * OfficeWordAPIUtil.ReportModernizationEnabled is set, the legend-table and row builders produce
 * the new layout. When it is not set, they pass the same inputs to the older ChartsAndGraphs and
 * OfficeWordAPIUtil builders, so the flag decides the whole path on each call. The legend method
 * splits the counts with ChartsAndGraphs helpers and appends three tables straight into the
 * document body, so callers must invoke it at the point where the tables belong. The bar chart
 * method draws onto a 1920-pixel-wide bitmap whose height grows with the item count and with
 * whether a title and subtitle are present, while the readable-color methods pick text or link
 * colors from a background's perceived brightness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using N = Independentsoft.Office.Word;
using NA = NetworkDetectiveHelper;
using WD = Independentsoft.Office.Word;
using Color = System.Drawing.Color;
using System.Drawing;
using Independentsoft.Office.Word;
using MindFusion.Charting.WinForms;
using MindFusion.Charting;
using System.Drawing.Text;
using Independentsoft.Office.Word.Tables;
using Autofac;
using MindFusion.Charting.Gdi;
using MindFusion.Charting.WinForms.Samples;
using System.Drawing.Drawing2D;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.Util
{
    public partial class ReportModernUtil
    {
        /// <summary>
        /// Writes a pie chart legend as three consecutive tables: the ChartsAndGraphs.TopFive
        /// entries with one color swatch each, the entries from ChartsAndGraphs.Other, and a single
        /// gray overall-total row. is3D and chartSettings are used only by the fallback path.
        /// reportModernizationTableType is passed to every table and row helper, so all three
        /// tables share one style.
        /// </summary>
        public static void PieChartLegendTableReportModernization(Dictionary<string, int> items, N.WordDocument doc, string tabelTitle, bool is3D, ChartSettings chartSettings, string reportModernizationTableType)
        {
            // The flag is read once here; when it is off, nothing below runs and the older
            // pie-legend builder handles the whole request.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                var itemsOg = items;
                //(1) total
                var itemsTotal = ChartsAndGraphs.TotalSum(itemsOg);

                //(2) top five
                var topFive = ChartsAndGraphs.TopFive(itemsOg);

                //(3) other
                var other = ChartsAndGraphs.Other(topFive, itemsOg);

                // Both groups are reordered by descending count so the largest entries print first
                // in each table.
                var topFiveSorted = topFive.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                var otherSorted = other.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);

                // itemsTopFiveTotal holds the sum of the Other group's values, and it is the count
                // printed in the "Total - Other" row.
                var itemsTopFiveTotal = ChartsAndGraphs.TotalSum(other);

                // itemsTerc is the overall total minus the Other sum, and it fills the "Total -
                // Top Five" row; for a total of 200 with Other summing to 40, it is 160 and prints
                // as 80%.
                var itemsTerc = itemsTotal - itemsTopFiveTotal;


                // Each top-five row takes a color by its position, and every Other row uses the
                // entry at index 5, so the map needs an entry at each of those indexes.
                var colorMap = ChartsAndGraphs.TopFiveColorMap();

                //tables
                bool tablesEmpty = true;

                var tblMS = BasicTableReportModernization(reportModernizationTableType, -1, -1);
                // iii counts the top-five rows, so each row's swatch takes the next color from the
                // map.
                int iii = 0;


                // Every row in all three tables uses four cells with widths 3, 67, 15 and 15,
                // which add to 100; the narrow first cell is the swatch column and never holds
                // text.
                var headerCellsms = new N.Tables.Cell[4];
                headerCellsms[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, true, false, false, 3);
                // The header label is the caller's title followed by the localized "Top Five" in
                // parentheses, e.g. "Devices (Top Five)".
                var title = tabelTitle + " (" + IL8NHelper._getstring("ChartsAndGraphs", "S4", "Top Five") + ")";
                headerCellsms[1] = OfficeWordAPIUtil.CreateCell(title, WD.HorizontalAlignmentType.Left, true, false, false, 67);
                headerCellsms[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("ChartsAndGraphs", "S2", "Total"), WD.HorizontalAlignmentType.Center, true, false, false, 15);
                headerCellsms[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("ChartsAndGraphs", "S3", "Percent"), WD.HorizontalAlignmentType.Center, true, false, false, 15);

                var headerms = new N.Tables.Row();
                headerms.Add(headerCellsms[0]);
                headerms.Add(headerCellsms[1]);
                headerms.Add(headerCellsms[2]);
                headerms.Add(headerCellsms[3]);

                // The font size is set on the header row before the row is handed to the table
                // helper, and every row below follows the same order.
                OfficeWordAPIUtil.CreateRowWithNewFontSize(headerms, OfficeWordAPIUtil.DefaultTableFontSize);

                AddHeaderRowToTableReportModernization(tblMS, headerms, 0, reportModernizationTableType);

                foreach (var item in topFiveSorted)
                {

                    var msTableCells = new N.Tables.Cell[4];
                    msTableCells[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, false, false, false, 3);
                    var keyPara = OfficeWordAPIUtil.CreateParagraph(item.Key, WD.HorizontalAlignmentType.Left, false, false, false);
                    msTableCells[1] = OfficeWordAPIUtil.CreateCell(keyPara, 67);
                    var valuePara = OfficeWordAPIUtil.CreateParagraph($"{item.Value.ToString()}", WD.HorizontalAlignmentType.Center, false, false, false);
                    msTableCells[2] = OfficeWordAPIUtil.CreateCell(valuePara, 15);
                    // The share is rounded on the ratio rather than the percent, so it keeps at
                    // most one decimal: 50 of 200 gives 0.25 and prints 25%, and 1 of 8 gives
                    // 0.125 and prints 12.5%. Because this is a double division, a zero total
                    // prints a non-number value instead of throwing.
                    double ratio = 1.0 * item.Value / itemsTotal;
                    double percRound = 100 * Math.Round(ratio, 3);
                    var percentPara = OfficeWordAPIUtil.CreateParagraph($"{percRound}%", WD.HorizontalAlignmentType.Center, false, false, false);
                    msTableCells[3] = OfficeWordAPIUtil.CreateCell(percentPara, 15);

                    var row = new N.Tables.Row();
                    row.Add(msTableCells[0]);
                    row.Add(msTableCells[1]);
                    row.Add(msTableCells[2]);
                    row.Add(msTableCells[3]);
                    OfficeWordAPIUtil.CreateRowWithNewFontSize(row, OfficeWordAPIUtil.DefaultTableFontSize);
                    AddRowToTableReportModernization(tblMS, row, 0, reportModernizationTableType);

                    // The swatch is colored after the row is added to the table, and iii then
                    // advances so the next row gets the next map color.
                    OfficeWordAPIUtil.ColorCell(msTableCells[0], colorMap.ElementAt(iii));
                    iii++;
                }


                // The top-five table closes with a bold summary row whose count is itemsTerc and
                // whose percent is worked out the same way as the item rows.
                var msTableCellsTotal = new N.Tables.Cell[4];
                msTableCellsTotal[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, false, false, false, 3);
                var msTableCellsTotalPara = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("ChartsAndGraphs", "S5", "Total - Top Five"), WD.HorizontalAlignmentType.Left, false, false, false);
                msTableCellsTotal[1] = OfficeWordAPIUtil.CreateCell(msTableCellsTotalPara, 67);
                msTableCellsTotal[2] = OfficeWordAPIUtil.CreateCell(itemsTerc.ToString(), WD.HorizontalAlignmentType.Center, true, false, false, 15);
                double ratio2 = 1.0 * itemsTerc / itemsTotal;
                double percRound2 = 100 * Math.Round(ratio2, 3);
                msTableCellsTotal[3] = OfficeWordAPIUtil.CreateCell(percRound2 + "%", WD.HorizontalAlignmentType.Center, true, false, false, 15);

                var msTotalRow = new N.Tables.Row();
                msTotalRow.Add(msTableCellsTotal[0]);
                msTotalRow.Add(msTableCellsTotal[1]);
                msTotalRow.Add(msTableCellsTotal[2]);
                msTotalRow.Add(msTableCellsTotal[3]);
                OfficeWordAPIUtil.CreateRowWithNewFontSize(msTotalRow, OfficeWordAPIUtil.DefaultTableFontSize);
                AddRowToTableReportModernization(tblMS, msTotalRow, 0, reportModernizationTableType);

                // Text size is applied to the whole table only after all its rows exist. The table
                // then goes into the body, followed by two empty paragraphs as spacing before the
                // next table.
                OfficeWordAPIUtil.TableTextSize(tblMS);
                doc.Body.Add(tblMS);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                bool tablesEmpty2 = true;


                // The second table repeats the first table's layout for the Other group, with the
                // localized "Other" in the header in place of "Top Five".
                var tbl2MS = BasicTableReportModernization(reportModernizationTableType, -1, -1);


                var header2Cellsms = new N.Tables.Cell[4];
                header2Cellsms[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, true, false, false, 3);
                var title2 = tabelTitle + " (" + IL8NHelper._getstring("ChartsAndGraphs", "S1", "Other") + ")";
                header2Cellsms[1] = OfficeWordAPIUtil.CreateCell(title2, WD.HorizontalAlignmentType.Left, true, false, false, 67);
                header2Cellsms[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("ChartsAndGraphs", "S2", "Total"), WD.HorizontalAlignmentType.Center, true, false, false, 15);
                header2Cellsms[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("ChartsAndGraphs", "S3", "Percent"), WD.HorizontalAlignmentType.Center, true, false, false, 15);

                var header2ms = new N.Tables.Row();
                header2ms.Add(header2Cellsms[0]);
                header2ms.Add(header2Cellsms[1]);
                header2ms.Add(header2Cellsms[2]);
                header2ms.Add(header2Cellsms[3]);

                OfficeWordAPIUtil.CreateRowWithNewFontSize(header2ms, OfficeWordAPIUtil.DefaultTableFontSize);

                AddHeaderRowToTableReportModernization(tbl2MS, header2ms, 0, reportModernizationTableType);

                foreach (var item2 in otherSorted)
                {

                    var msTableCells2 = new N.Tables.Cell[4];
                    msTableCells2[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, false, false, false, 3);
                    var keyPara2 = OfficeWordAPIUtil.CreateParagraph(item2.Key, WD.HorizontalAlignmentType.Left, false, false, false);
                    msTableCells2[1] = OfficeWordAPIUtil.CreateCell(keyPara2, 67);
                    msTableCells2[2] = OfficeWordAPIUtil.CreateCell($"{item2.Value.ToString()}", WD.HorizontalAlignmentType.Center, false, false, false, 15);
                    // As in the top-five rows, each Other entry's share is taken of the overall
                    // total, not of the Other sum.
                    double ratio = 1.0 * item2.Value / itemsTotal;
                    double percRound = 100 * Math.Round(ratio, 3);
                    msTableCells2[3] = OfficeWordAPIUtil.CreateCell($"{percRound}%", WD.HorizontalAlignmentType.Center, false, false, false, 15);

                    var row2 = new N.Tables.Row();
                    row2.Add(msTableCells2[0]);
                    row2.Add(msTableCells2[1]);
                    row2.Add(msTableCells2[2]);
                    row2.Add(msTableCells2[3]);
                    OfficeWordAPIUtil.CreateRowWithNewFontSize(row2, OfficeWordAPIUtil.DefaultTableFontSize);
                    AddRowToTableReportModernization(tbl2MS, row2, 0, reportModernizationTableType);

                    // Unlike the top-five loop, there is no counter here: every swatch takes the
                    // color at index 5, so the whole Other group shares one color.
                    OfficeWordAPIUtil.ColorCell(msTableCells2[0], colorMap.ElementAt(5));
                }

                var msTableCellsTotal2 = new N.Tables.Cell[4];
                msTableCellsTotal2[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, false, false, false, 3);
                var msTableCellsTotal2Para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("ChartsAndGraphs", "S6", "Total - Other"), WD.HorizontalAlignmentType.Left, false, false, false);
                msTableCellsTotal2[1] = OfficeWordAPIUtil.CreateCell(msTableCellsTotal2Para, 67);
                // This row prints the Other sum and its share of the overall total. Together with
                // the top-five summary it makes up the whole total, e.g. 40 and 160 of 200 give
                // 20% and 80%.
                msTableCellsTotal2[2] = OfficeWordAPIUtil.CreateCell(itemsTopFiveTotal.ToString(), WD.HorizontalAlignmentType.Center, true, false, false, 15);
                double ratioOther = 1.0 * itemsTopFiveTotal / itemsTotal;
                double percRoundOther = 100 * Math.Round(ratioOther, 3);
                msTableCellsTotal2[3] = OfficeWordAPIUtil.CreateCell(percRoundOther + "%", WD.HorizontalAlignmentType.Center, true, false, false, 15);

                var msTotalRow2 = new N.Tables.Row();
                msTotalRow2.Add(msTableCellsTotal2[0]);
                msTotalRow2.Add(msTableCellsTotal2[1]);
                msTotalRow2.Add(msTableCellsTotal2[2]);
                msTotalRow2.Add(msTableCellsTotal2[3]);
                OfficeWordAPIUtil.CreateRowWithNewFontSize(msTotalRow2, OfficeWordAPIUtil.DefaultTableFontSize);
                AddRowToTableReportModernization(tbl2MS, msTotalRow2, 0, reportModernizationTableType);

                OfficeWordAPIUtil.TableTextSize(tbl2MS);
                doc.Body.Add(tbl2MS);
                // Only one empty paragraph separates the Other table from the gray total table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc);




                //gray table - total
                bool grayTablesEmpty2 = true;


                // The third table has no body rows; its only row is a header that carries the
                // overall total and a fixed 100%.
                var gray2MS = BasicTableReportModernization(reportModernizationTableType, -1, -1);


                var grayheader2Cellsms = new N.Tables.Cell[4];
                grayheader2Cellsms[0] = OfficeWordAPIUtil.CreateCell(string.Empty, WD.HorizontalAlignmentType.Left, true, false, false, 3);
                grayheader2Cellsms[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("ChartsAndGraphs", "S7", "Overall Total"), WD.HorizontalAlignmentType.Left, true, false, false, 67);
                grayheader2Cellsms[2] = OfficeWordAPIUtil.CreateCell(itemsTotal.ToString(), WD.HorizontalAlignmentType.Center, true, false, false, 15);
                // "100%" is written as fixed text rather than computed, so it appears even when
                // the total is zero.
                grayheader2Cellsms[3] = OfficeWordAPIUtil.CreateCell("100%", WD.HorizontalAlignmentType.Center, true, false, false, 15);

                var grayheader2ms = new N.Tables.Row();
                grayheader2ms.Add(grayheader2Cellsms[0]);
                grayheader2ms.Add(grayheader2Cellsms[1]);
                grayheader2ms.Add(grayheader2Cellsms[2]);
                grayheader2ms.Add(grayheader2Cellsms[3]);

                
                OfficeWordAPIUtil.CreateRowWithNewFontSize(grayheader2ms, OfficeWordAPIUtil.DefaultTableFontSize);

                // This header is drawn without bold and with graybcbcbc shading in place of the
                // default header shading.
                AddHeaderRowToTableReportModernization(gray2MS, grayheader2ms, 0, reportModernizationTableType,
                    IsBold: false, overrideHeaderShadingColor: graybcbcbc);

                OfficeWordAPIUtil.TableTextSize(gray2MS);
                doc.Body.Add(gray2MS);

            }
            else
            {
                // This fallback runs when the modernization flag is off and receives the caller's
                // arguments unchanged.
                ChartsAndGraphs.PieChartLegendTable(items, doc, tabelTitle, is3D, chartSettings);
            }
        }


        /// <summary>
        /// Builds one table row from cell texts, one cell per text, using the width at the same
        /// index of pctWidth, so pctWidth must be at least as long as cellTexts. In the modern
        /// style the row index and color arguments are ignored; they only steer the older boxed-row
        /// builder.
        /// </summary>
        public static Row CreateRowFromCellTextsCol1Col2LeftAlign(int rowIndexUnused, N.Color iowColorUnused, List<string> cellTexts, int[] pctWidth, bool bold)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                var row = new Row();

                // Each text becomes its own run inside its own paragraph, and bold applies to
                // every cell or to none.
                for (int i = 0; i < cellTexts.Count; i++)
                {
                    var paragraph = new Paragraph();
                    var run = new Independentsoft.Office.Word.Run(cellTexts[i]);
                    if (bold) { run.Bold = (Independentsoft.Office.ExtendedBoolean.True); }
                    paragraph.Add(run);

                    // The first two columns are left aligned and every later column is centered,
                    // so three texts give left, left and center.
                    if (i == 0 || i == 1)
                    {
                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Left;
                    }
                    else
                    {
                        paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
                    }
                    var cell = new Cell();
                    cell = OfficeWordAPIUtil.CreateCell(paragraph, pctWidth[i]);
                    // Clear shading gives the cell a plain background, and the text color is then
                    // passed to ReplaceCellTextColorIfUsingDefault with the "tabletext" key.
                    cell.Shading = new Shading(ShadingPattern.Clear);


                    ReplaceCellTextColorIfUsingDefault(cell, "tabletext");

                    row.Add(cell);
                    
                }

                return row;
            }
            else
            {
                //go with existing otherwise
                if (rowIndexUnused % 2 == 0)
                {
                    // Even row indexes (0, 2, 4 and so on) pass the given color and false to the
                    // older builder, while odd indexes call its shorter overload, so the color
                    // affects only every other row.
                    var row = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(cellTexts, pctWidth, iowColorUnused, false);
                    return row;
                }
                else
                {
                    var row = OfficeWordAPIUtil.CreateBoxedRowFirstCellLeftAlignRestCenterSpecial2nd(cellTexts, pctWidth);
                    return row;
                }
            }
            
        }

        /// <summary>
        /// Each theme getter wraps the matching OfficeWordAPIUtil value in a new Word color on
        /// every call, so a change to those settings shows up on the next call.
        /// </summary>
        public static N.Color GetThemePrimaryColor()
        {
            var color = new N.Color(OfficeWordAPIUtil.ReportModernizationPrimaryColor);
            return color;
        }

        public static N.Color GetThemeSecondaryColor()
        {
            var color = new N.Color(OfficeWordAPIUtil.ReportModernizationSecondaryColor);
            return color;
        }
        public static N.Color GetThemeSecondaryColorLighter()
        {
            var color = new N.Color(OfficeWordAPIUtil.ReportModernizationSecondaryColorLighter);
            return color;
        }

        public static N.Color GetThemeTertiaryColor()
        {
            var color = new N.Color(OfficeWordAPIUtil.ReportModernizationTertiaryColor);
            return color;
        }

        /// <summary>
        /// Gets the bookmark id that SurveyResults generates from the given text, then adds a
        /// hyperlink to that id with the given link text and count.
        /// </summary>
        public static void AddBookmarkHyperlinkMsCloudReportModernization(N.WordDocument doc, string bookmarkIdGenerationText, string hyperlinkText, int count)
        {
            string id = SurveyResults.GetBookmarkId(bookmarkIdGenerationText);
            AddHyperlinkToBookmarkReportModernization(id, hyperlinkText, count, doc);
        }

        /// <summary>
        /// Returns pure black or pure white, fully opaque, for text on the given background, judged
        /// by perceived brightness that weights green most, then red, then blue.
        /// </summary>
        public static System.Drawing.Color GetBestReadableColorAgainstBackground(Color color)
        {
            int clReadable = 0;
            // Luminance runs from 0 to 1. Yellow (255, 255, 0) gives about 0.886, so black text;
            // blue (0, 0, 255) gives 0.114, so white text. Gray 128 gives 0.502 and gets black,
            // while gray 127 gives 0.498 and gets white.
            double luminance = ((0.299 * (double)color.R) + (0.587 * (double)color.G) + (0.114 * (double)color.B)) / 255.0;
            if (luminance > 0.5)
                clReadable = 0; // bright colors - black font
            else
                clReadable = 255; // dark colors - white font

            return Color.FromArgb(clReadable, clReadable, clReadable);
        }

        /// <summary>
        /// Uses the same luminance formula and 0.5 threshold as the text-color method, but returns
        /// one of two fixed blues: the darker one for bright backgrounds and the lighter one for
        /// dark backgrounds.
        /// </summary>
        public static System.Drawing.Color GetBestReadableLinkColorAgainstBackground(System.Drawing.Color color)
        {
            //for link in dark need light blue
            //for link in light bg need darker blue
            int clReadable = 0;
            double luminance = ((0.299 * (double)color.R) + (0.587 * (double)color.G) + (0.114 * (double)color.B)) / 255.0;
            if (luminance > 0.5)
                return Color.FromArgb(0, 83, 196); //#0053C4 darker blue for light bg
            else
                return Color.FromArgb(118, 201, 255); //#76c9ff lighter blue for dark bg
        }

        /// <summary>
        /// This Word-color overload converts the color through SystemColor, applies the same test
        /// and wraps the result as a new Word color; the next method does the same for plain text
        /// color.
        /// </summary>
        public static N.Color GetBestReadableLinkColorAgainstBackground(N.Color colorIOW)
        {
            Color color = colorIOW.SystemColor;
            Color retColor = GetBestReadableLinkColorAgainstBackground(color);
            return new N.Color(retColor);
        }

        public static N.Color GetBestReadableColorAgainstBackground(N.Color colorIOW)
        {
            Color color = colorIOW.SystemColor;
            Color retColor = GetBestReadableColorAgainstBackground(color);
            return new N.Color(retColor);
        }


        /// <summary>
        /// Draws a horizontal bar chart, with one label and bar per item ordered from largest value
        /// to smallest, under an optional centered title and subtitle.
        /// </summary>
        public static Bitmap BarChartBiggerReportModernization(SortedDictionary<string, int> itemsUnsorted, string title, string subTitle,
            string xAxis, bool is3D, ChartSettings chartSettings,
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null, String prefix = "", String suffix = "")
        {

            //order by DESC
            var items = itemsUnsorted.OrderByDescending(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);

                //if title empty
                //make whole chart smaller
            var xHeight = 0;
            // Every label and bar y position below adds xHeight, so the space reserved for the
            // header shifts the whole chart down.
            if (!string.IsNullOrEmpty(title))
            {
                xHeight = xHeight + 120; //xHeight is the buffer for the title (120) and the sub title (90) - there is hardcoded font sizes everywhere and it overlaps with the bar chart without this buffer
            }
            if (!string.IsNullOrEmpty(subTitle))
            {
                xHeight = xHeight + 90;
            }
            bool removeTitleAndSubTitle = false;


            //i need to compute how many items there are
            var xadd = (items.Count * 30 * 3) + xHeight + 30;
            // With no title and no subtitle, the layout uses 87 pixels per item instead of 90,
            // plus a 60-pixel margin. Four items then give 408 pixels, against 4 × 90 + 210 + 30 =
            // 600 with both titles, or 510 with only a title.
            if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(subTitle))
            {
                removeTitleAndSubTitle = true;
                xHeight = 0; //if both are null just remove them
                xadd = (items.Count * 29 * 3) + xHeight + 30 + 30;
            }

            // The bitmap is always 1920 pixels wide; only its height depends on the items and
            // titles.
            Bitmap img = new Bitmap(1920, xadd);

            //bars
            int maxBarWidth = 1563; //make room for numbers
            // leftoffset is the shared x start for labels and bars, so the longest bar ends at 69
            // + 1563 = 1632, which leaves the rest of the width for the value text.
            int leftoffset = 69;
            int bargap = 30;
            int legendTopMargin = -6; // shift numbers up by 6px

            // Both branches draw the same labels and bars. This one adds the title and subtitle
            // and offsets rows by xHeight, while the other starts rows at y 30 with an 87-pixel
            // pitch.
            if (removeTitleAndSubTitle == false)
            {

                // Any exception during drawing is written to the console, and the partly drawn
                // bitmap is still returned.
                try
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img))
                    {
                        //enhance smoothing
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        //background
                        g.Clear(Color.White);

                        int x = 0;

                        System.Drawing.Color tcolor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        // One color is built per item and indexed by the row counter x, so the
                        // list needs items.Count entries.
                        List<Color> basicTableColorMapping = ChartsAndGraphs.BuildColorMapping(items.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));


                        var bc = new SolidBrush(tcolor);
                        var f3 = new Font("Arial", 27, FontStyle.Bold, GraphicsUnit.Point);

                  
                        {
                            // The title is centered in a 1920 by 90 box at y 30, and the subtitle
                            // box follows at y 120; their white outlines do not show against the
                            // white background.
                            if (!String.IsNullOrEmpty(title))
                            {
                                //drawing title
                                string drawThisTitleString = title;
                                var tf = new Font("Arial", 53, FontStyle.Bold);
                                var tb = new SolidBrush(tcolor);
                                float tx = 0;
                                float ty = (float)30;
                                float twidth = 1920; //width
                                float theight = 90; //height
                                RectangleF tr = new RectangleF(tx, ty, twidth, theight);
                                Pen pon = new Pen(Color.White);
                                g.DrawRectangle(pon, tx, ty, twidth, theight);
                                StringFormat format = new StringFormat();
                                format.Alignment = StringAlignment.Center;
                                g.DrawString(drawThisTitleString, tf, tb, tr, format);
                            }

                            if (!String.IsNullOrEmpty(subTitle))
                            {
                                //drawing subtitle
                                string drawThisSubTitleString = subTitle;
                                var stf = new Font("Arial", 45, FontStyle.Bold);
                                var stb = new SolidBrush(tcolor);
                                float stx = 0;
                                float sty = (float)120;
                                float stwidth = 1920;
                                float stheight = 90;
                                RectangleF str = new RectangleF(stx, sty, stwidth, stheight);
                                Pen pont = new Pen(Color.White);
                                g.DrawRectangle(pont, stx, sty, stwidth, stheight);
                                StringFormat sFormat = new StringFormat();
                                sFormat.Alignment = StringAlignment.Center;
                                g.DrawString(drawThisSubTitleString, stf, stb, str, sFormat);
                            }
                        }

                        // x is the row number, and each row takes 90 pixels: the label is at y 90x
                        // + xHeight and its bar sits 42 pixels lower. With both titles, the second
                        // row has its label at 300 and its bar at 342.
                        foreach (KeyValuePair<string, int> de in items)
                        {

                            //draw key
                            int xTG = 0;
                            int hTG = 0;

                            bool drawLabel = true;
                            if (drawLabel == true)
                            {
                                xTG = leftoffset; //fixed for all bars
                                hTG = (30 * x) * 3 + xHeight;
                                Point p = new Point(xTG, hTG);
                                g.DrawString(de.Key, f3, bc, p);
                            }


                            var barLabel = true;
                            if (barLabel == true)
                            {
                                int xx = leftoffset;
                                int ww = 0;
                                ww = ((30 * x) + (14)) * 3 + xHeight; //below the key
                                decimal pct = 0;
                                // Bars are scaled against the largest value. That maximum is only
                                // looked up inside the loop, so it is never taken on an empty
                                // dictionary; a maximum of zero leaves every bar at zero width.
                                if (items.Values.Max() > 0)
                                {
                                    pct = 1.0m * de.Value / items.Values.Max();
                                }
                                // With a maximum of 200 and a value of 50, the share is 0.25 and
                                // the bar is 390 pixels wide, because the cast truncates 390.75.
                                int barWidth = (int)(pct * maxBarWidth);
                                Rectangle br = new Rectangle(xx, ww, barWidth, 30);
                                var bbb = new SolidBrush(basicTableColorMapping[x]);
                                g.FillRectangle(bbb, br);

                                //draw the number too
                                Point pBack = new Point(xx + barWidth + 9, ww + legendTopMargin);
                                // The value text sits 9 pixels past the end of the bar and 6
                                // pixels higher, wrapped in prefix and suffix; a prefix of "$"
                                // gives "$50".
                                g.DrawString(prefix + de.Value.ToString() + suffix, f3, bc, pBack);
                            }
                            x++;
                        }

                    }
                }
                catch (Exception p)
                {
                    Console.WriteLine(p);
                }


            }
            else //removetitleandsubtitle=true
            {
                try
                {
                    using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(img))
                    {
                        //enhance smoothing
                        g.SmoothingMode = SmoothingMode.AntiAlias;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                        g.CompositingQuality = CompositingQuality.HighQuality;
                        g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                        //background
                        g.Clear(Color.White);

                        int x = 0;

                        System.Drawing.Color tcolor = OfficeWordAPIUtil.TitleColor.SystemColor;
                        List<Color> basicTableColorMapping = ChartsAndGraphs.BuildColorMapping(items.Count, is3D, new ChartSettings(ChartSettings.GetAlphaValue(0)));


                        var bc = new SolidBrush(tcolor);
                        var f3 = new Font("Arial", 27, FontStyle.Bold, GraphicsUnit.Point);

                        foreach (KeyValuePair<string, int> de in items)
                        {

                            //draw key
                            int xTG = 0;
                            int hTG = 0;
                            {
                                xTG = leftoffset; //fixed for all bars
                                // Rows here start 30 pixels down and take 87 pixels each, so the
                                // third row (x = 2) has its label at 204 and its bar at 246.
                                hTG = 30 + (29 * x) * 3;
                                Point p = new Point(xTG, hTG);
                                g.DrawString(de.Key, f3, bc, p);
                            }

                            {
                                int xx = leftoffset;
                                int ww = 0;
                                ww = 30 + ((29 * x) + (14)) * 3; //below the key
                                decimal pct = 0;
                                if (items.Values.Max() > 0)
                                {
                                    pct = 1.0m * de.Value / items.Values.Max();
                                }
                                int barWidth = (int)(pct * maxBarWidth);
                                Rectangle br = new Rectangle(xx, ww, barWidth, 30);
                                var bbb = new SolidBrush(basicTableColorMapping[x]);
                                g.FillRectangle(bbb, br);

                                //draw the number too
                                Point pBack = new Point(xx + barWidth + 9, ww + legendTopMargin);
                                g.DrawString(prefix + de.Value.ToString() + suffix, f3, bc, pBack);
                            }
                            x++;
                        }

                    }
                }
                catch (Exception p)
                {
                    Console.WriteLine(p);
                }

            }

            // The bitmap is not disposed here; the caller owns it and must dispose of it when
            // finished.
            Bitmap bOut = img;
            return bOut;
        }
    }
}
