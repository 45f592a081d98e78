/*
 * Builds a sample Word document that shows what a ReportTheme looks like, using fixed made-up
 * data: fonts, heading sizes, table colours, risk and chart palettes, sample charts and a risk
 * meter. GenerateThemeExample picks a style set and a sequence of sections from
 * theme.ReportModernizationEnabled, parses the chart quality once, and passes the same
 * WordDocument to each Add* method. Each of those methods appends paragraphs, tables or images to
 * doc.Body, so call order is page order. The chart methods branch on the parsed ChartQuality
 * (Legacy, Standard2D or Transparent3D) and convert the theme's transparency percent to an alpha
 * through ChartSettings.GetAlphaValue. GenerateThemeExampleBytes runs the same build and
 * serialises the result to a byte array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using System.IO;

using DType = Independentsoft.Office.Word.Tables.DataType;
using HMerge = Independentsoft.Office.Word.Tables.HorizontalMergeType;
using VMerge = Independentsoft.Office.Word.Tables.VerticalMergeType;
using Independentsoft.Office.Word.Tables;
using Table = Independentsoft.Office.Word.Tables.Table;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Width = Independentsoft.Office.Word.Tables.Width;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;
using Image = System.Drawing.Image;
using NetworkAssessment.Reports.Util;
using ComplianceMonitor.Core.Models;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.Customization.Example
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own. Every Add* method appends to the
    /// end of the body it is given and returns nothing. To move a section in the output, move its
    /// call in GenerateThemeExample rather than changing the method itself.
    /// </summary>
    public class ThemeExample
    {
        /// <summary>
        /// Returns a new, unsaved document whose content depends on two theme values:
        /// ReportModernizationEnabled chooses both the style definitions and the section sequence,
        /// and ChartQuality chooses how every chart is drawn. Other theme-dependent values, such as
        /// the theme name and the font sizes, are read later through static OfficeWordAPIUtil
        /// members rather than through the theme parameter.
        /// </summary>
        public static WordDocument GenerateThemeExample(ReportTheme theme)
        {
            // A fresh document per call, so repeated calls never share body content. The caller
            // owns the returned instance.
            WordDocument doc = new WordDocument();

            // Both helper objects are created from the theme before any static OfficeWordAPIUtil
            // or ChartsAndGraphs call in this method runs. Keep them ahead of the section calls
            // when reordering this method.
            OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

            //Set up the different styles of the reports based on which report we are creating
            if (theme.ReportModernizationEnabled)
            {
                // Modern reports get their style definitions from ReportModernUtil. These must be
                // assigned before any paragraph is added, because later paragraphs and the Heading
                // 1–4 samples refer to styles by name.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
            }
            else
            {
                // Non-modern reports use the standard style set. The rest of the document relies
                // on it in the same way as the modern set.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            }

            //Set up the document itself
            OfficeWordAPIUtil.AddParagraph(doc, OfficeWordAPIUtil.ThemeName, HorizontalAlignmentType.Center, true, false, true);
            // Adds one blank line between the centred theme-name title and the first section.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Falls back to Legacy whenever the theme's ChartQuality is missing or does not match
            // an enum member name.
            IReportStyle.ChartQuality chartQualityParsed = IReportStyle.ChartQuality.Legacy;
            // The null test must come first, because Enum.IsDefined throws on a null value. With a
            // string value, IsDefined matches member names exactly and case-sensitively. For
            // example, "Standard2D" is accepted, but "standard2d" or a numeric string such as "1"
            // leave the value at Legacy.
            if (theme.ChartQuality != null && Enum.IsDefined(typeof(IReportStyle.ChartQuality), theme.ChartQuality))
            {
                // This parse only runs after IsDefined has confirmed an exact name, so it cannot
                // throw here. The result drives every quality branch in AddCharts and in both
                // chart-gallery methods.
                chartQualityParsed = (IReportStyle.ChartQuality)Enum.Parse(typeof(IReportStyle.ChartQuality), theme.ChartQuality);
            }

            //Add the various parts of the example report
            if (theme.ReportModernizationEnabled)
            {
                // Modern sequence. It has no table-settings or chart-settings sections, so it adds
                // its own "Table" and "Charts" labels before the sample table and the chart
                // gallery.
                AddFontAndSize(doc);
                AddHeading(doc);
                // Label for the sample table, since the modern path skips AddTableSetting, which
                // would otherwise supply the section heading.
                OfficeWordAPIUtil.AddParagraph(doc, "Table", HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Draws the four-row sample table with the modern table type instead of
                // BasicTable.
                AddExTableReportModernization(doc);
                AddColors(doc);
                // The palette section comes before the "Charts" label. The label therefore
                // introduces the chart gallery that follows, not the colour swatches.
                AddCharts(doc, chartQualityParsed, theme.ChartTransparencyPercent);
                OfficeWordAPIUtil.AddParagraph(doc, "Charts", HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Same chart data as the legacy gallery, plus the extra modern chart settings and
                // the modern pie legend table. It ends with a page break, so the risk meter starts
                // on a new page.
                AddChartsNGraphsReportModernization(doc, chartQualityParsed, theme.ChartTransparencyPercent);
                // Runs last on both paths, after the page break added by the chart gallery.
                AddRiskMeter(doc);
            }
            else
            {
                // Legacy sequence. It interleaves the settings tables (table settings, chart
                // settings) with the samples they describe.
                AddFontAndSize(doc);
                AddHeading(doc);
                AddTableSetting(doc);
                AddExTable(doc);
                AddColors(doc);
                AddCharts(doc, chartQualityParsed, theme.ChartTransparencyPercent);
                AddChartNGraphSettings(doc);
                // Ends with a page break, so the risk meter that follows starts on a new page.
                AddChartsNGraphs(doc, chartQualityParsed, theme.ChartTransparencyPercent);
                AddRiskMeter(doc);
            }

            // Nothing has been saved at this point. GenerateThemeExampleBytes is the path that
            // serialises the document.
            return doc;
        }

        /// <summary>
        /// Convenience wrapper for callers that need the document as bytes, for example to send it
        /// as a file. Any exception from the build or from Save propagates to the caller.
        /// </summary>
        public static byte[] GenerateThemeExampleBytes(ReportTheme theme)
        {
            WordDocument doc = GenerateThemeExample(theme);

            // Stays null only if Save throws, and in that case the exception leaves the method
            // before the return.
            byte[] docBytes = null;
            // The using block disposes the stream whether or not Save succeeds.
            using (var m = new MemoryStream())
            {
                doc.Save(m);
                // MemoryStream.ToArray copies the whole written buffer regardless of the stream
                // position after Save. The returned array therefore stays valid after the stream
                // is disposed.
                docBytes = m.ToArray();
            }

            return docBytes;
        }

        /// <summary>
        /// Appends a small two-column table of the default font name, size and colour, followed by
        /// a filler paragraph set in the body style so the font can be seen in use.
        /// </summary>
        public static void AddFontAndSize(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Font Family, Font Size, Font Color", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Table table = OfficeWordAPIUtil.BasicTable();
            // Percent-unit width of 50, so this table takes up less of the page than the chart
            // tables, which use 100.
            table.Width = new Width(TableWidthUnit.Percent, 50);
            // Dxa values are twentieths of a point, so each of these cell margins is 5/20 = 0.25
            // pt. That keeps the cells tight around their text.
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 5);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 5);
            table.CellTopMargin = new Width(TableWidthUnit.Dxa, 5);
            table.CellBottomMargin = new Width(TableWidthUnit.Dxa, 5);
            // Fixed layout stops Word from resizing the columns to fit their content, which keeps
            // both columns the same width whatever the text.
            table.Layout = TableLayout.Fixed;

            Row row0 = new Row();

            Cell cell0 = new Cell();
            Cell cell01 = new Cell();
            row0.Add(cell0);
            row0.Add(cell01);

            // Same pattern in every row of this method: the row is handed to AddRowToTable first,
            // and its cells are filled afterwards through the local cell variables.
            OfficeWordAPIUtil.AddRowToTable(table, row0, 1);
            cell0.Add(OfficeWordAPIUtil.CreateParagraph("Font Name", HorizontalAlignmentType.Center, false, false, false));
            // The right-hand cell shows the theme's default font name as text.
            cell01.Add(OfficeWordAPIUtil.CreateParagraph(OfficeWordAPIUtil.DefaultFontName, HorizontalAlignmentType.Center, false, false, false));
            // Label rows are drawn with the fixed white/black pair, so only the value cells change
            // with the theme.
            OfficeWordAPIUtil.SetRowColor(row0, "white", "black");

            Row row6 = new Row();

            Cell cell5 = new Cell();
            Cell cell7 = new Cell();
            row6.Add(cell5);
            row6.Add(cell7);

            OfficeWordAPIUtil.AddRowToTable(table, row6, 1);
            cell5.Add(OfficeWordAPIUtil.CreateParagraph("Font Size", HorizontalAlignmentType.Center, false, false, false));
            // The stored size is halved before display, which matches Word's half-point font size
            // units. For example, a stored 22 is shown as " 11". The leading space is part of the
            // displayed text.
            cell7.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.DefaultFontSize / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row6, "white", "black");

            Row row1 = new Row();

            Cell cell1 = new Cell();
            Cell cell11 = new Cell();
            row1.Add(cell1);
            row1.Add(cell11);

            OfficeWordAPIUtil.AddRowToTable(table, row1, 1);
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("Font Color", HorizontalAlignmentType.Center, false, false, false));
            // Here the label cell is shaded white/black directly, instead of by SetRowColor. That
            // shading must not reach the value cell.
            OfficeWordAPIUtil.SetCellShade(cell1, "white", "black");
            // The value cell holds no text. It is only shaded with the "tabletext" key, so its
            // fill is what this row shows for the font colour.
            OfficeWordAPIUtil.SetCellShade(cell11, "tabletext");


            // The table is added before the filler text, so the text appears below it.
            doc.Body.Add(table);
            // Three blank paragraphs separate the table from the sample text.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            // Left-aligned, with all three flags false, so the text uses the plain body formatting
            // whose font and size the table above lists.
            OfficeWordAPIUtil.AddParagraph(doc, "It is a long-established fact that a reader will be distracted by the readable content of a page when looking at its layout. The point of using Lorem Ipsum is that it has a more-or-less normal distribution of letters, as opposed to using 'Content here, content here', making it look like readable English.", HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// For each of Heading 1 to 4, renders a sample paragraph in that style, followed by a
        /// one-row table with that level's font size. The four blocks are identical apart from the
        /// style name and the size member they read.
        /// </summary>
        public static void AddHeading(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Heading", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The same name is passed in both positions. Each call must match a style present in
            // the definitions chosen in GenerateThemeExample.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Heading 1", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table0 = OfficeWordAPIUtil.BasicTable();
            // Percent-unit width of 40, narrower than the font table. The same width is used for
            // all four heading tables so they line up.
            table0.Width = new Width(TableWidthUnit.Percent, 40);

            Row row3 = new Row();

            Cell cell4 = new Cell();
            Cell cell5 = new Cell();
            row3.Add(cell4);
            row3.Add(cell5);

            OfficeWordAPIUtil.AddRowToTable(table0, row3, 1);
            cell4.Add(OfficeWordAPIUtil.CreateParagraph("Header 1 Font Size", HorizontalAlignmentType.Left, false, false, false));
            // Halved for the same half-point reason as the body font size. For example, a stored
            // Header1Size of 32 displays as " 16".
            cell5.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.Header1Size / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row3, "white", "black");
            

            // Each size table is added directly under its sample heading, so the size always sits
            // next to the style it describes.
            doc.Body.Add(table0);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Second block. It repeats the first with the Heading 2 style and Header2Size.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Heading 2", "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table1 = OfficeWordAPIUtil.BasicTable();
            table1.Width = new Width(TableWidthUnit.Percent, 40);


            Row row4 = new Row();

            Cell cell6 = new Cell();
            Cell cell7 = new Cell();
            row4.Add(cell6);
            row4.Add(cell7);

            OfficeWordAPIUtil.AddRowToTable(table1, row4, 1);
            cell6.Add(OfficeWordAPIUtil.CreateParagraph("Header 2 Font Size", HorizontalAlignmentType.Left, false, false, false));
            // Reads Header2Size, halved as above.
            cell7.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.Header2Size / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row4, "white", "black");
            

            doc.Body.Add(table1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Third block, for the Heading 3 style.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Heading 3", "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table2 = OfficeWordAPIUtil.BasicTable();
            table2.Width = new Width(TableWidthUnit.Percent, 40);

            Row row5 = new Row();

            Cell cell8 = new Cell();
            Cell cell9 = new Cell();
            row5.Add(cell8);
            row5.Add(cell9);

            OfficeWordAPIUtil.AddRowToTable(table2, row5, 1);
            cell8.Add(OfficeWordAPIUtil.CreateParagraph("Header 3 Font Size", HorizontalAlignmentType.Left, false, false, false));
            // Reads Header3Size, halved as above.
            cell9.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.Header3Size / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row5, "white", "black");
            

            doc.Body.Add(table2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Fourth and last block, for the Heading 4 style.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Heading 4", "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table3 = OfficeWordAPIUtil.BasicTable();
            table3.Width = new Width(TableWidthUnit.Percent, 40);

            Row row6 = new Row();

            Cell cell10 = new Cell();
            Cell cell11 = new Cell();
            row6.Add(cell10);
            row6.Add(cell11);

            OfficeWordAPIUtil.AddRowToTable(table3, row6, 1);
            cell10.Add(OfficeWordAPIUtil.CreateParagraph("Header 4 Font Size", HorizontalAlignmentType.Left, false, false, false));
            // Reads Header4Size, halved as above.
            cell11.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.Header4Size / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row6, "white", "black");
            

            doc.Body.Add(table3);
            // Two blank paragraphs instead of one close the section, matching the gap used after
            // the other sections.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Legacy-only section. Each of the six rows pairs a label with either a shaded swatch or,
        /// in the last row, the table text size. The swatch rows use the colour keys that the
        /// sample table below them uses.
        /// </summary>
        public static void AddTableSetting(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Table Setting", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table0 = OfficeWordAPIUtil.BasicTable();
            // Percent-unit width of 70, wider than the other settings tables, so the longer labels
            // fit in the fixed-layout columns.
            table0.Width = new Width(TableWidthUnit.Percent, 70);
            table0.CellLeftMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellRightMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellTopMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellBottomMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.Layout = TableLayout.Fixed;

            Row row0 = new Row();

            Cell cell0 = new Cell();
            Cell cell01 = new Cell();
            row0.Add(cell0);
            row0.Add(cell01);

            // In each swatch row the label cell is shaded white/black and the second cell carries
            // only a key-based fill.
            OfficeWordAPIUtil.AddRowToTable(table0, row0, 1);
            cell0.Add(OfficeWordAPIUtil.CreateParagraph("Table Heading Background Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell0, "white", "black");
            // "tablebackground" is the fill key for the heading-background swatch.
            OfficeWordAPIUtil.SetCellShade(cell01, "tablebackground");


            Row row1 = new Row();

            Cell cell1 = new Cell();
            Cell cell11 = new Cell();
            row1.Add(cell1);
            row1.Add(cell11);

            OfficeWordAPIUtil.AddRowToTable(table0, row1, 1);
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("Table Heading Text Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell1, "white", "black");
            // "tablecolor" is the fill key for the heading-text swatch.
            OfficeWordAPIUtil.SetCellShade(cell11, "tablecolor");

            Row row2 = new Row();

            Cell cell2 = new Cell();
            Cell cell21 = new Cell();
            row2.Add(cell2);
            row2.Add(cell21);

            OfficeWordAPIUtil.AddRowToTable(table0, row2, 1);
            cell2.Add(OfficeWordAPIUtil.CreateParagraph("Table Row Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell2, "white", "black");
            // "mainrow" and the "altrow" key below give the two fills for table body rows.
            OfficeWordAPIUtil.SetCellShade(cell21, "mainrow");

            Row row3 = new Row();

            Cell cell4 = new Cell();
            Cell cell5 = new Cell();
            row3.Add(cell4);
            row3.Add(cell5);

            OfficeWordAPIUtil.AddRowToTable(table0, row3, 1);
            cell4.Add(OfficeWordAPIUtil.CreateParagraph("Table Alternate Row Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell4, "white", "black");
            OfficeWordAPIUtil.SetCellShade(cell5, "altrow");

            Row row4 = new Row();

            Cell cell6 = new Cell();
            Cell cell7 = new Cell();
            row4.Add(cell6);
            row4.Add(cell7);

            OfficeWordAPIUtil.AddRowToTable(table0, row4, 1);
            cell6.Add(OfficeWordAPIUtil.CreateParagraph("Table Text Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell6, "white", "black");
            // Same "tabletext" key that AddFontAndSize uses for the font colour swatch.
            OfficeWordAPIUtil.SetCellShade(cell7, "tabletext");

            Row row5 = new Row();

            Cell cell8 = new Cell();
            Cell cell9 = new Cell();
            row5.Add(cell8);
            row5.Add(cell9);

            OfficeWordAPIUtil.AddRowToTable(table0, row5, 1);
            cell8.Add(OfficeWordAPIUtil.CreateParagraph("Table Text Size", HorizontalAlignmentType.Left, false, false, false));
            // Uses DefaultTableFontSize, not DefaultFontSize, halved to points. For example, a
            // stored 18 shows " 9".
            cell9.Add(OfficeWordAPIUtil.CreateParagraph(" " + (OfficeWordAPIUtil.DefaultTableFontSize / 2).ToString(), HorizontalAlignmentType.Center, false, false, false));
            OfficeWordAPIUtil.SetRowColor(row5, "white", "black");
            

            // The table is only added to the body after all six rows are built.
            doc.Body.Add(table0);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Legacy sample table: a header row plus four data rows, built with BasicTable so it shows
        /// the theme's table colours.
        /// </summary>
        public static void AddExTable(WordDocument doc)
        {
            // No width is set here, unlike the settings tables, so the table keeps whatever width
            // BasicTable gives it.
            Table table4 = OfficeWordAPIUtil.BasicTable();

            Row row15 = new Row();
            // The last CreateCell argument gives each column its width. Here 10 + 30 + 30 + 30 =
            // 100 across the four header cells.
            Cell cell37 = OfficeWordAPIUtil.CreateCell("Id", HorizontalAlignmentType.Left, true, false, false, 10);
            Cell cell38 = OfficeWordAPIUtil.CreateCell("Name", HorizontalAlignmentType.Left, true, false, false, 30);
            Cell cell39 = OfficeWordAPIUtil.CreateCell("Email", HorizontalAlignmentType.Left, true, false, false, 30);
            Cell cell40 = OfficeWordAPIUtil.CreateCell("Investments", HorizontalAlignmentType.Left, true, false, false, 30);

            row15.Add(cell37);
            row15.Add(cell38);
            row15.Add(cell39);
            row15.Add(cell40);

            // The header row is added with 0 and every data row below with 1. Keep this split if
            // rows are added or reordered.
            OfficeWordAPIUtil.AddHeaderRowToTable(table4, row15, 0);


            Row row16 = new Row();

            Cell cell41 = new Cell();
            Cell cell42 = new Cell();
            Cell cell43 = new Cell();
            Cell cell44 = new Cell();

            row16.Add(cell41);
            row16.Add(cell42);
            row16.Add(cell43);
            row16.Add(cell44);

            OfficeWordAPIUtil.AddRowToTable(table4, row16, 1);
            // Every data paragraph passes "tabletext", the same key whose swatch AddTableSetting
            // shows.
            cell41.Add(OfficeWordAPIUtil.CreateParagraph("215", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell42.Add(OfficeWordAPIUtil.CreateParagraph("Pat Sample", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell43.Add(OfficeWordAPIUtil.CreateParagraph("psample@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell44.Add(OfficeWordAPIUtil.CreateParagraph("Stocks", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row17 = new Row();

            Cell cell45 = new Cell();
            Cell cell46 = new Cell();
            Cell cell47 = new Cell();
            Cell cell48 = new Cell();

            row17.Add(cell45);
            row17.Add(cell46);
            row17.Add(cell47);
            row17.Add(cell48);

            OfficeWordAPIUtil.AddRowToTable(table4, row17, 1);
            cell45.Add(OfficeWordAPIUtil.CreateParagraph("227", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell46.Add(OfficeWordAPIUtil.CreateParagraph("Lee Example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell47.Add(OfficeWordAPIUtil.CreateParagraph("lexample@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell48.Add(OfficeWordAPIUtil.CreateParagraph("Stocks", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row18 = new Row();

            Cell cell49 = new Cell();
            Cell cell50 = new Cell();
            Cell cell51 = new Cell();
            Cell cell52 = new Cell();

            row18.Add(cell49);
            row18.Add(cell50);
            row18.Add(cell51);
            row18.Add(cell52);

            OfficeWordAPIUtil.AddRowToTable(table4, row18, 1);
            cell49.Add(OfficeWordAPIUtil.CreateParagraph("243", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell50.Add(OfficeWordAPIUtil.CreateParagraph("Sam Demo", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell51.Add(OfficeWordAPIUtil.CreateParagraph("sdemo@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell52.Add(OfficeWordAPIUtil.CreateParagraph("Stock", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row19 = new Row();

            Cell cell53 = new Cell();
            Cell cell54 = new Cell();
            Cell cell55 = new Cell();
            Cell cell56 = new Cell();

            row19.Add(cell53);
            row19.Add(cell54);
            row19.Add(cell55);
            row19.Add(cell56);

            OfficeWordAPIUtil.AddRowToTable(table4, row19, 1);
            cell53.Add(OfficeWordAPIUtil.CreateParagraph("241", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell54.Add(OfficeWordAPIUtil.CreateParagraph("Kim Tester", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell55.Add(OfficeWordAPIUtil.CreateParagraph("ktester@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell56.Add(OfficeWordAPIUtil.CreateParagraph("Residential Property", HorizontalAlignmentType.Left, false, false, false, "tabletext"));


            // The table is added to the body first, and TableTextSize is applied afterwards to the
            // table as a whole.
            doc.Body.Add(table4);
            // Runs after all rows exist, so it covers the header row and all four data rows.
            OfficeWordAPIUtil.TableTextSize(table4);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Modern counterpart of AddExTable with the same data. It differs only in how the table
        /// and its rows are created and added, all through ReportModernUtil with
        /// OfficeWordAPIUtil.ReportModernizationTableType.
        /// </summary>
        public static void AddExTableReportModernization(WordDocument doc)
        {
            // Passes the current modern table type plus two -1 arguments. The same type value is
            // passed again to every row call below, so all rows match the table.
            Table table4 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            Row row15 = new Row();
            // Header cells use the CreateCell overload with a trailing empty string. The widths
            // are still 10/30/30/30.
            Cell cell37 = OfficeWordAPIUtil.CreateCell("Id", HorizontalAlignmentType.Left, true, false, false, 10, "");
            Cell cell38 = OfficeWordAPIUtil.CreateCell("Name", HorizontalAlignmentType.Left, true, false, false, 30, "");
            Cell cell39 = OfficeWordAPIUtil.CreateCell("Email", HorizontalAlignmentType.Left, true, false, false, 30, "");
            Cell cell40 = OfficeWordAPIUtil.CreateCell("Investments", HorizontalAlignmentType.Left, true, false, false, 30, "");

            row15.Add(cell37);
            row15.Add(cell38);
            row15.Add(cell39);
            row15.Add(cell40);

            // The header row again goes in with 0 and the data rows with 1, now through the modern
            // helpers.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table4, row15, 0, OfficeWordAPIUtil.ReportModernizationTableType);


            Row row16 = new Row();

            Cell cell41 = new Cell();
            Cell cell42 = new Cell();
            Cell cell43 = new Cell();
            Cell cell44 = new Cell();

            row16.Add(cell41);
            row16.Add(cell42);
            row16.Add(cell43);
            row16.Add(cell44);

            // Each data row is added with the same table type as the table itself.
            ReportModernUtil.AddRowToTableReportModernization(table4, row16, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            cell41.Add(OfficeWordAPIUtil.CreateParagraph("215", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell42.Add(OfficeWordAPIUtil.CreateParagraph("Pat Sample", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell43.Add(OfficeWordAPIUtil.CreateParagraph("psample@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell44.Add(OfficeWordAPIUtil.CreateParagraph("Stocks", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row17 = new Row();

            Cell cell45 = new Cell();
            Cell cell46 = new Cell();
            Cell cell47 = new Cell();
            Cell cell48 = new Cell();

            row17.Add(cell45);
            row17.Add(cell46);
            row17.Add(cell47);
            row17.Add(cell48);

            ReportModernUtil.AddRowToTableReportModernization(table4, row17, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            cell45.Add(OfficeWordAPIUtil.CreateParagraph("227", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell46.Add(OfficeWordAPIUtil.CreateParagraph("Lee Example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell47.Add(OfficeWordAPIUtil.CreateParagraph("lexample@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell48.Add(OfficeWordAPIUtil.CreateParagraph("Stocks", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row18 = new Row();

            Cell cell49 = new Cell();
            Cell cell50 = new Cell();
            Cell cell51 = new Cell();
            Cell cell52 = new Cell();

            row18.Add(cell49);
            row18.Add(cell50);
            row18.Add(cell51);
            row18.Add(cell52);

            ReportModernUtil.AddRowToTableReportModernization(table4, row18, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            cell49.Add(OfficeWordAPIUtil.CreateParagraph("243", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell50.Add(OfficeWordAPIUtil.CreateParagraph("Sam Demo", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell51.Add(OfficeWordAPIUtil.CreateParagraph("sdemo@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell52.Add(OfficeWordAPIUtil.CreateParagraph("Stock", HorizontalAlignmentType.Left, false, false, false, "tabletext"));

            Row row19 = new Row();

            Cell cell53 = new Cell();
            Cell cell54 = new Cell();
            Cell cell55 = new Cell();
            Cell cell56 = new Cell();

            row19.Add(cell53);
            row19.Add(cell54);
            row19.Add(cell55);
            row19.Add(cell56);

            ReportModernUtil.AddRowToTableReportModernization(table4, row19, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            cell53.Add(OfficeWordAPIUtil.CreateParagraph("241", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell54.Add(OfficeWordAPIUtil.CreateParagraph("Kim Tester", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell55.Add(OfficeWordAPIUtil.CreateParagraph("ktester@mail.example", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            cell56.Add(OfficeWordAPIUtil.CreateParagraph("Residential Property", HorizontalAlignmentType.Left, false, false, false, "tabletext"));


            // As in AddExTable, the table is added to the body before TableTextSize is applied.
            doc.Body.Add(table4);
            OfficeWordAPIUtil.TableTextSize(table4);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Draws two swatch tables. The first has the high/medium/low risk fills. The second has
        /// positive, negative and disabled fills. Each table is a label row over a swatch row.
        /// </summary>
        public static void AddColors(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Colors", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Sub-heading: both of the first two flags are set here, unlike the section title
            // above, which sets only the first.
            OfficeWordAPIUtil.AddParagraph(doc, "Risk Colors", HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Percent-unit width of 75 with fixed layout and 0.25 pt (5 dxa) cell margins, so the
            // three swatches have equal width.
            Table table0 = OfficeWordAPIUtil.BasicTable();
            table0.Width = new Width(TableWidthUnit.Percent, 75);
            table0.CellLeftMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellRightMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellTopMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.CellBottomMargin = new Width(TableWidthUnit.Dxa, 5);
            table0.Layout = TableLayout.Fixed;

            Row row0 = new Row();

            Cell cell0 = new Cell();
            Cell cell01 = new Cell();
            Cell cell02 = new Cell();
            row0.Add(cell0);
            row0.Add(cell01);
            row0.Add(cell02);

            // These row calls omit the third argument used elsewhere in this class and take
            // AddRowToTable's other overload.
            OfficeWordAPIUtil.AddRowToTable(table0, row0);
            cell0.Add(OfficeWordAPIUtil.CreateParagraph("High Risk", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell01.Add(OfficeWordAPIUtil.CreateParagraph("Medium Risk", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell02.Add(OfficeWordAPIUtil.CreateParagraph("Low Risk", HorizontalAlignmentType.Center, false, false, false, "tabletext"));


            Row row1 = new Row();

            Cell cell1 = new Cell();
            Cell cell11 = new Cell();
            Cell cell12 = new Cell();
            row1.Add(cell1);
            row1.Add(cell11);
            row1.Add(cell12);

            OfficeWordAPIUtil.AddRowToTable(table0, row1);
            // The swatch cells have no text; each fill comes from the risk key shown in the label
            // above it.
            OfficeWordAPIUtil.SetCellShade(cell1, "high");
            OfficeWordAPIUtil.SetCellShade(cell11, "medium");
            OfficeWordAPIUtil.SetCellShade(cell12, "low");
            // Only the label row gets the white/black colouring, and it is applied after the
            // swatch row is shaded. This leaves the risk fills untouched.
            OfficeWordAPIUtil.SetRowColor(row0, "white", "black");

            doc.Body.Add(table0);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The second table is fully configured now but only added to the body at the end of
            // this method. The spacing and the sub-heading below are therefore placed above it.
            Table table1 = OfficeWordAPIUtil.BasicTable();
            table1.Width = new Width(TableWidthUnit.Percent, 75);
            table1.CellLeftMargin = new Width(TableWidthUnit.Dxa, 5);
            table1.CellRightMargin = new Width(TableWidthUnit.Dxa, 5);
            table1.CellTopMargin = new Width(TableWidthUnit.Dxa, 5);
            table1.CellBottomMargin = new Width(TableWidthUnit.Dxa, 5);
            table1.Layout = TableLayout.Fixed;


            // These paragraphs go into the body after the first table and before the second, which
            // sets the on-page order even though table1 was created earlier.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, "Positive Color / Negative Color / Disabled Color", HorizontalAlignmentType.Left, true, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Row row5 = new Row();

            Cell cell7 = new Cell();
            Cell cell8 = new Cell();
            Cell cell9 = new Cell();
            row5.Add(cell7);
            row5.Add(cell8);
            row5.Add(cell9);

            OfficeWordAPIUtil.AddRowToTable(table1, row5);
            cell7.Add(OfficeWordAPIUtil.CreateParagraph("Positive Color", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell8.Add(OfficeWordAPIUtil.CreateParagraph("Negative Color", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell9.Add(OfficeWordAPIUtil.CreateParagraph("Disabled Color", HorizontalAlignmentType.Center, false, false, false, "tabletext"));


            Row row6 = new Row();

            Cell cell10 = new Cell();
            // Reuses the cell11 and cell12 variables for new cells. The first table's cells are
            // already in row1, so only the local variables are reassigned.
            cell11 = new Cell();
            cell12 = new Cell();
            row6.Add(cell10);
            row6.Add(cell11);
            row6.Add(cell12);

            OfficeWordAPIUtil.AddRowToTable(table1, row6);
            // "green", "red" and "disabled" are the keys for the positive, negative and disabled
            // fills, in label order.
            OfficeWordAPIUtil.SetCellShade(cell10, "green");
            OfficeWordAPIUtil.SetCellShade(cell11, "red");
            OfficeWordAPIUtil.SetCellShade(cell12, "disabled");
            // Colours the label row only, mirroring the first table.
            OfficeWordAPIUtil.SetRowColor(row5, "white", "black");

            // Adding table1 here puts it below the sub-heading added earlier in this method.
            doc.Body.Add(table1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Shows three colour palettes as label-over-swatch tables: the full 20-colour chart
        /// palette, the top-five palette with an "other" slot, and a two-colour palette. Only the
        /// first depends on the chart quality and transparency.
        /// </summary>
        public static void AddCharts(WordDocument doc, IReportStyle.ChartQuality chartQuality, int chartTransparencyPercent)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Charts and Graphs", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, "Chart Colors Palette", HorizontalAlignmentType.Left, true, true, false);
            Table table3 = OfficeWordAPIUtil.BasicTable();
            table3.Width = new Width(TableWidthUnit.Percent, 100);

            // Only Transparent3D counts as 3D. Legacy and Standard2D both build the 2D palette.
            bool chart3D = chartQuality == IReportStyle.ChartQuality.Transparent3D;
            // The palette is built for 20 colours, with the alpha derived from the theme's
            // transparency percent, so the swatches show the same translucency the charts use.
            List<System.Drawing.Color> palette = ChartsAndGraphs.BuildColorMapping(20, chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            // Range(1, 20) gives the labels 1 through 20 inclusive, one per palette entry.
            List<int> indexes = Enumerable.Range(1, 20).ToList();

            Row rowPalette0 = new Row();
            Row rowPalette1 = new Row();

            // Index into the palette for the shading loop below. It starts at 0 because the
            // palette list is zero-based while the labels start at 1.
            int count = 0;
            // Builds both rows together, so each label cell and its swatch cell end up in the same
            // column.
            foreach (int index in indexes)
            {
                Cell cellPalette0 = new Cell();
                Cell cellPalette1 = new Cell();
                rowPalette0.Add(cellPalette0);
                rowPalette1.Add(cellPalette1);

                // Label text is " n". For example, the first column reads " 1" above palette entry
                // 0.
                cellPalette0.Add(OfficeWordAPIUtil.CreateParagraph(" " + (index).ToString(), HorizontalAlignmentType.Center, false, false, false));
            }
            // Label row above the swatch row.
            OfficeWordAPIUtil.AddRowToTable(table3, rowPalette0);
            OfficeWordAPIUtil.AddRowToTable(table3, rowPalette1);

            // Walks the swatch row in column order, so column k gets palette entry k − 1.
            foreach (Cell cell in rowPalette1.Content)
            {
                // Relies on the palette holding at least 20 entries, one per cell. ElementAt
                // throws ArgumentOutOfRangeException if the list is shorter.
                OfficeWordAPIUtil.SetCellShade(cell, palette.ElementAt(count));
                count++;
            }
            // The white/black colouring goes only on the label row, after the swatches are shaded.
            OfficeWordAPIUtil.SetRowColor(rowPalette0, "white", "black");

            doc.Body.Add(table3);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            OfficeWordAPIUtil.AddParagraph(doc, "Top Five Colors Palette", HorizontalAlignmentType.Left, true, true, false);

            Table tableTopFive = OfficeWordAPIUtil.BasicTable();
            tableTopFive.Width = new Width(TableWidthUnit.Percent, 100);

            // Unlike the main palette, this map takes no 3D or alpha settings, so it looks the
            // same for every chart quality.
            List<System.Drawing.Color> topFivePalette = ChartsAndGraphs.TopFiveColorMap();
            // Six columns: five ranked slots plus one extra slot.
            List<int> topFiveIndexes = Enumerable.Range(1, 6).ToList();

            Row rowTopFive = new Row();
            Row rowTopFiveBottom = new Row();

            int topFiveCount = 0;
            foreach (int index in topFiveIndexes)
            {
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                rowTopFive.Add(cell1);
                rowTopFiveBottom.Add(cell2);

                // The sixth column is labelled "other" instead of a number. Its swatch is the
                // sixth colour of the map.
                if (index == 6)
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph("other", HorizontalAlignmentType.Center, false, false, false));
                else
                    cell1.Add(OfficeWordAPIUtil.CreateParagraph(" " + (index).ToString(), HorizontalAlignmentType.Center, false, false, false));
            }
            OfficeWordAPIUtil.AddRowToTable(tableTopFive, rowTopFive);
            OfficeWordAPIUtil.AddRowToTable(tableTopFive, rowTopFiveBottom);

            foreach (Cell cell in rowTopFiveBottom.Content)
            {
                // Needs at least six colours in the top-five map. Any fewer and ElementAt throws.
                OfficeWordAPIUtil.SetCellShade(cell, topFivePalette.ElementAt(topFiveCount));
                topFiveCount++;
            }
            OfficeWordAPIUtil.SetRowColor(rowTopFive, "white", "black");

            doc.Body.Add(tableTopFive);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, "Two Colors Palette", HorizontalAlignmentType.Left, true, true, false);

            Table tableTwoColors = OfficeWordAPIUtil.BasicTable();
            // Percent-unit width of 50, since this table has only two columns.
            tableTwoColors.Width = new Width(TableWidthUnit.Percent, 50);

            // Takes the first two entries of this map, by index, for the two swatches below.
            List<System.Drawing.Color> TwoColorsPalette = ChartsAndGraphs.TopTwoColorMap();
            List<int> TwoColorsIndexes = Enumerable.Range(0, 2).ToList();

            Row rowTwoColors = new Row();
            Cell cellTwoColors0 = new Cell();
            Cell cellTwoColors1 = new Cell();
            rowTwoColors.Add(cellTwoColors0);
            rowTwoColors.Add(cellTwoColors1);
            OfficeWordAPIUtil.AddRowToTable(tableTwoColors, rowTwoColors);
            // These labels use "tabletext", unlike the palette labels above, which use the default
            // paragraph colour.
            cellTwoColors0.Add(OfficeWordAPIUtil.CreateParagraph("1", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cellTwoColors1.Add(OfficeWordAPIUtil.CreateParagraph("2", HorizontalAlignmentType.Center, false, false, false, "tabletext"));


            Row rowTwoColorsBottom = new Row();
            Cell cellTwoColors1Color = new Cell();
            Cell cellTwoColors2Color = new Cell();
            rowTwoColorsBottom.Add(cellTwoColors1Color);
            rowTwoColorsBottom.Add(cellTwoColors2Color);
            OfficeWordAPIUtil.AddRowToTable(tableTwoColors, rowTwoColorsBottom);

            // Entry 0 fills the swatch under label "1" and entry 1 fills the one under label "2".
            OfficeWordAPIUtil.SetCellShade(cellTwoColors1Color, TwoColorsPalette.ElementAt(0));
            OfficeWordAPIUtil.SetCellShade(cellTwoColors2Color, TwoColorsPalette.ElementAt(1));
            OfficeWordAPIUtil.SetRowColor(rowTwoColors, "white", "black");

            doc.Body.Add(tableTwoColors);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
        }

        /// <summary>
        /// Legacy-only table of the chart element colours (title, subtitle, both axes, outline).
        /// Each value cell is filled from a System.Drawing colour rather than from a named key.
        /// </summary>
        public static void AddChartNGraphSettings(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Charts and Graph Settings", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table0 = OfficeWordAPIUtil.BasicTable();
            table0.Width = new Width(TableWidthUnit.Percent, 50);

            Row row0 = new Row();

            Cell cell0 = new Cell();
            Cell cell01 = new Cell();
            row0.Add(cell0);
            row0.Add(cell01);

            OfficeWordAPIUtil.AddRowToTable(table0, row0, 1);
            cell0.Add(OfficeWordAPIUtil.CreateParagraph("Chart Title Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell0, "white", "black");
            // Uses the SetCellShade overload that takes a System.Drawing.Color, read from the
            // TitleColor member's SystemColor.
            OfficeWordAPIUtil.SetCellShade(cell01, OfficeWordAPIUtil.TitleColor.SystemColor);


            Row row1 = new Row();

            Cell cell1 = new Cell();
            Cell cell11 = new Cell();
            row1.Add(cell1);
            row1.Add(cell11);

            OfficeWordAPIUtil.AddRowToTable(table0, row1, 1);
            cell1.Add(OfficeWordAPIUtil.CreateParagraph("Chart Sub-Title Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell1, "white", "black");
            // Subtitle colour, filled through the same Color overload.
            OfficeWordAPIUtil.SetCellShade(cell11, OfficeWordAPIUtil.SubTitleColor.SystemColor);

            Row row2 = new Row();

            Cell cell2 = new Cell();
            Cell cell21 = new Cell();
            row2.Add(cell2);
            row2.Add(cell21);

            OfficeWordAPIUtil.AddRowToTable(table0, row2, 1);
            cell2.Add(OfficeWordAPIUtil.CreateParagraph("Chart X-Axis Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell2, "white", "black");
            // X-axis colour. The Y-axis row below follows the same pattern.
            OfficeWordAPIUtil.SetCellShade(cell21, OfficeWordAPIUtil.XAxisColor.SystemColor);

            Row row3 = new Row();

            Cell cell4 = new Cell();
            Cell cell5 = new Cell();
            row3.Add(cell4);
            row3.Add(cell5);

            OfficeWordAPIUtil.AddRowToTable(table0, row3, 1);
            cell4.Add(OfficeWordAPIUtil.CreateParagraph("Chart Y-Axis Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell4, "white", "black");
            OfficeWordAPIUtil.SetCellShade(cell5, OfficeWordAPIUtil.YAxisColor.SystemColor);

            Row row4 = new Row();

            Cell cell6 = new Cell();
            Cell cell7 = new Cell();
            row4.Add(cell6);
            row4.Add(cell7);

            OfficeWordAPIUtil.AddRowToTable(table0, row4, 1);
            cell6.Add(OfficeWordAPIUtil.CreateParagraph("Chart Outline Color", HorizontalAlignmentType.Left, false, false, false));
            OfficeWordAPIUtil.SetCellShade(cell6, "white", "black");
            // Outline colour. This last row closes the five-row table.
            OfficeWordAPIUtil.SetCellShade(cell7, OfficeWordAPIUtil.OutlineColor.SystemColor);

            // The table goes into the body only once all five rows are built.
            doc.Body.Add(table0);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
        }

        /// <summary>
        /// Legacy chart gallery: six charts built from fixed sample data. Each chart is drawn by
        /// the method matching the chart quality, and a quality outside the three tested values
        /// adds nothing for that chart. Bitmaps are disposed once their image has been placed in
        /// the document, and the section ends with a page break.
        /// </summary>
        public static void AddChartsNGraphs(WordDocument doc, IReportStyle.ChartQuality chartQuality, int chartTransparencyPercent)
        {
            // True only for Transparent3D. It is passed to the backup chart and the pie legend
            // table; the other calls pass literals instead.
            bool chart3D = chartQuality == IReportStyle.ChartQuality.Transparent3D;

            // Three sample issues with scores 10, 20 and 40. In each one, the single multiplier
            // and both sum entries equal the score, and the two exception strings are the same
            // across all three.
            IssueObj issueObj = new IssueObj();
            issueObj.issueTitle = "Issue A";
            issueObj.issueIssue = "Issue A Description";
            issueObj.issueRecomendation = "Issue A Recommendation";
            issueObj.issueScore = 10;
            issueObj.issueMultiplier = new List<int>();
            issueObj.issueMultiplier.Add(10);
            issueObj.issueSum = new List<int>();
            issueObj.issueSum.Add(10);
            issueObj.issueSum.Add(10);
            issueObj.issueException = new List<string>();
            issueObj.issueException.Add("Xx-No Current Issue-xX");
            issueObj.issueException.Add("Xx-No Previous Issue-xX");
            issueObj.issueCFR = "issue A CFR";

            IssueObj issueObj1 = new IssueObj();
            issueObj1.issueTitle = "Issue B";
            issueObj1.issueIssue = "Issue B Description";
            issueObj1.issueRecomendation = "Issue B Recommendation";
            issueObj1.issueScore = 20;
            issueObj1.issueMultiplier = new List<int>();
            issueObj1.issueMultiplier.Add(20);
            issueObj1.issueSum = new List<int>();
            issueObj1.issueSum.Add(20);
            issueObj1.issueSum.Add(20);
            issueObj1.issueException = new List<string>();
            issueObj1.issueException.Add("Xx-No Current Issue-xX");
            issueObj1.issueException.Add("Xx-No Previous Issue-xX");
            issueObj1.issueCFR = "issue B CFR";

            IssueObj issueObj2 = new IssueObj();
            issueObj2.issueTitle = "Issue C";
            issueObj2.issueIssue = "Issue C Description";
            issueObj2.issueRecomendation = "Issue C Recommendation";
            issueObj2.issueScore = 40;
            issueObj2.issueMultiplier = new List<int>();
            issueObj2.issueMultiplier.Add(40);
            issueObj2.issueSum = new List<int>();
            issueObj2.issueSum.Add(40);
            issueObj2.issueSum.Add(40);
            issueObj2.issueException = new List<string>();
            issueObj2.issueException.Add("Xx-No Current Issue-xX");
            issueObj2.issueException.Add("Xx-No Previous Issue-xX");
            issueObj2.issueCFR = "issue C CFR";

            // A single bucket keyed 3 holds all three issues. A second issue list would need a
            // distinct key, because Add throws on a duplicate key.
            SortedDictionary<int, List<IssueObj>> issueFreqComponents = new SortedDictionary<int, List<IssueObj>>();
            List<IssueObj> topIssues = new List<IssueObj>();
            topIssues.Add(issueObj);
            topIssues.Add(issueObj1);
            topIssues.Add(issueObj2);
            issueFreqComponents.Add(3, topIssues);

            // Legacy draws the small chart and places it with GetParagraphFromImage. The other two
            // qualities draw the larger chart and scale it with GetParagraphFromImageScale.
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                var legacyIssueBarChart = ChartsAndGraphs.IssueBarGraph(issueFreqComponents, "Overall Issue Score");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyIssueBarChart, HorizontalAlignmentType.Left));
                // Disposed only after GetParagraphFromImage has returned and its paragraph has
                // been added.
                legacyIssueBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                // The false flag selects the 2D drawing. The Transparent3D branch below differs
                // only by passing true.
                var standard2DIssueBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueFreqComponents, "Overall Issue Score", false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                // Width is fixed at 640 and height is a third of the bitmap height. For example, a
                // 1200-pixel-high chart is placed 400 high.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DIssueBarChart, 640, standard2DIssueBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DIssueBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                var standard3DIssueBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueFreqComponents, "Overall Issue Score", true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DIssueBarChart, 640, standard3DIssueBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DIssueBarChart.Dispose();
            }

            // SortedDictionary orders keys by string comparison, not by count or insertion.
            // Enumeration therefore yields Birds, Cats, Dogs, Fish, Guinea Pigs, Hamsters,
            // Lizards, Rabbits, Rats, Turtles. Any ordering by count has to come from the chart
            // method.
            SortedDictionary<string, int> devicesByType = new SortedDictionary<string, int>();
            devicesByType.Add("Dogs", 97);
            devicesByType.Add("Cats", 94);
            devicesByType.Add("Guinea Pigs", 87);
            devicesByType.Add("Rabbits", 80);
            devicesByType.Add("Fish", 77);
            devicesByType.Add("Hamsters", 65);
            devicesByType.Add("Birds", 62);
            devicesByType.Add("Lizards", 55);
            devicesByType.Add("Rats", 43);
            devicesByType.Add("Turtles", 34);

            // Null until one of the quality branches assigns it. The null test below then skips
            // placing anything for an unmatched quality.
            System.Drawing.Bitmap bitmap = null;
            string graphTitle = "Top Ten Pets";
            string xAxisTitle = "";
            string yAxisTitle = "Number of Pets";
            // All three bar chart variants receive the alpha, including Legacy. The Bigger
            // variants also get the 3D flag.
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.BarChart(devicesByType, graphTitle, xAxisTitle, yAxisTitle, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.BarChartBigger(devicesByType, graphTitle, xAxisTitle, yAxisTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.BarChartBigger(devicesByType, graphTitle, xAxisTitle, yAxisTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            // Scales the image to 640 wide and keeps the aspect ratio. For example, a 1920×1080
            // bitmap gives a ratio of 3.0 and a height of 360. An 800×600 bitmap gives a ratio of
            // 1.25 and a height of 480. The cast truncates any fraction.
            if (bitmap != null)
            {
                // Dividing by 640.0 rather than 640 keeps this in floating point. Integer division
                // would round the ratio down, for example 800 / 640 = 1 instead of 1.25.
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                // The bitmap is converted to bytes before the picture is created. Only the byte
                // copy goes into the document, which is why the bitmap can be disposed right
                // after.
                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                // Disposed only after BmpToBytes has already read it.
                bitmap.Dispose();
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            //Filled bar graph of 2 categories
            bool stacked = true;
            // Parallel arrays: hostnames[i], gbUsed[i] and gbFree[i] describe the same host. For
            // example, Bravo-PC has 200 used and 800 free. All three arrays must keep the same
            // length of 10.
            string[] hostnames = { "Alpha-PC", "Bravo-PC", "Delta-PC", "Echo-PC", "Foxtrot-PC", "Golf-PC",
            "Hotel-PC", "India-PC", "Kilo-PC", "Lima-PC" };
            double[] gbUsed = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
            double[] gbFree = { 100, 800, 700, 600, 500, 400, 300, 200, 100, 0 };
            List<string> legendLabels = new List<string>();
            legendLabels.Add("GB Used");
            legendLabels.Add("GB Free");
            string graphTitle2 = "Top 10 Drive Capacity";
            string xAxisTitle2 = "";
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                // Legacy clustered graph, with the final flag passed as false.
                System.Drawing.Bitmap legacyDriveBarChart = ChartsAndGraphs.ClusteredGraph(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false);
                // Unlike the other scaled charts, the legacy bitmap is placed at its full height
                // with width 640.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(legacyDriveBarChart, 640, legacyDriveBarChart.Height, HorizontalAlignmentType.Left));
                legacyDriveBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                // The Standard2D and Transparent3D drive charts differ only in the second boolean,
                // false here and true below. Both then use the divide-by-three height.
                System.Drawing.Bitmap standard2DDriveBarChart = ReportModernUtil.ClusteredGraphBiggerReportModernization(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DDriveBarChart, 640, standard2DDriveBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DDriveBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap standard3DDriveBarChart = ReportModernUtil.ClusteredGraphBiggerReportModernization(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DDriveBarChart, 640, standard3DDriveBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DDriveBarChart.Dispose();
            }

            //Top 5 with Other pie chart
            Dictionary<string, int> sales = new Dictionary<string, int>();
            // A plain Dictionary, so the entries are passed without any sorted-key ordering. Seven
            // entries total 1034. If the chart keeps the five largest, Ford Focus and Nissan Versa
            // (89 + 52 = 141) are what remain beyond them.
            sales.Add("Toyota Corolla", 250);
            sales.Add("Honda Civic", 210);
            sales.Add("Chevrolet Cruze", 180);
            sales.Add("Volkswagen Jetta", 155);
            sales.Add("Hyundai Elantra", 98);
            sales.Add("Ford Focus", 89);
            sales.Add("Nissan Versa", 52);

            // Cleared before reuse, so a stale pets chart bitmap can never be placed a second time
            // when no branch matches.
            bitmap = null;
            graphTitle = "Small Cars Sales In America";
            xAxisTitle = "";
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                // The Legacy pie call takes no alpha settings, unlike the bar chart above.
                bitmap = ChartsAndGraphs.PieChartTopFive(sales, graphTitle, xAxisTitle);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.PieChartTopFiveBigger(sales, graphTitle, xAxisTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.PieChartTopFiveBigger(sales, graphTitle, xAxisTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            // Same 640-wide aspect-preserving scaling as the pets chart.
            if (bitmap != null)
            {
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                bitmap.Dispose();

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The legend table is only added when a pie was drawn. It receives the same 3D
                // flag and alpha as the pie, so the legend colours match the slices.
                ChartsAndGraphs.PieChartLegendTable(sales, doc, "Car Names", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            // 2 pie chart
            Dictionary<string, int> gotScores = new Dictionary<string, int>();
            // Two slices, 932 and 275, totalling 1207. "Yes" is therefore about 77.2% of the pie.
            gotScores.Add("Yes", 932);
            gotScores.Add("No", 275);
            graphTitle = "Do you like Game of Thrones";
            bitmap = null;
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.PieChart(gotScores, graphTitle);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.PieChartBigger(gotScores, graphTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.PieChartBigger(gotScores, graphTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            if (bitmap != null)
            {
                // Same 640-wide aspect-preserving scaling as the other bitmap charts.
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                bitmap.Dispose();
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            //Multiline graph of 5 objects
            SortedDictionary<string, SortedDictionary<DateTime, int>> backupsMonthly = new SortedDictionary<string, SortedDictionary<DateTime, int>>();

            // Each server series has 11 daily points, today through ten days ahead. All five
            // series are placed under string keys in backupsMonthly, which orders them Server A to
            // Server E.
            SortedDictionary<DateTime, int> ServerABackup = new SortedDictionary<DateTime, int>();
            // DateTime.Now is read again on each Add, so the keys differ by whole days plus the
            // small time between calls. They never collide, so Add never throws here.
            ServerABackup.Add(DateTime.Now, 10);
            ServerABackup.Add(DateTime.Now.AddDays(1), 20);
            ServerABackup.Add(DateTime.Now.AddDays(2), 30);
            ServerABackup.Add(DateTime.Now.AddDays(3), 40);
            ServerABackup.Add(DateTime.Now.AddDays(4), 50);
            ServerABackup.Add(DateTime.Now.AddDays(5), 60);
            ServerABackup.Add(DateTime.Now.AddDays(6), 70);
            ServerABackup.Add(DateTime.Now.AddDays(7), 80);
            ServerABackup.Add(DateTime.Now.AddDays(8), 90);
            ServerABackup.Add(DateTime.Now.AddDays(9), 100);
            ServerABackup.Add(DateTime.Now.AddDays(10), 110);

            SortedDictionary<DateTime, int> ServerBBackup = new SortedDictionary<DateTime, int>();
            ServerBBackup.Add(DateTime.Now, 20);
            ServerBBackup.Add(DateTime.Now.AddDays(1), 30);
            ServerBBackup.Add(DateTime.Now.AddDays(2), 10);
            ServerBBackup.Add(DateTime.Now.AddDays(3), 80);
            ServerBBackup.Add(DateTime.Now.AddDays(4), 40);
            ServerBBackup.Add(DateTime.Now.AddDays(5), 50);
            ServerBBackup.Add(DateTime.Now.AddDays(6), 60);
            ServerBBackup.Add(DateTime.Now.AddDays(7), 70);
            ServerBBackup.Add(DateTime.Now.AddDays(8), 80);
            ServerBBackup.Add(DateTime.Now.AddDays(9), 90);
            ServerBBackup.Add(DateTime.Now.AddDays(10), 100);

            SortedDictionary<DateTime, int> ServerCBackup = new SortedDictionary<DateTime, int>();
            ServerCBackup.Add(DateTime.Now, 30);
            ServerCBackup.Add(DateTime.Now.AddDays(1), 60);
            ServerCBackup.Add(DateTime.Now.AddDays(2), 30);
            ServerCBackup.Add(DateTime.Now.AddDays(3), 60);
            ServerCBackup.Add(DateTime.Now.AddDays(4), 30);
            ServerCBackup.Add(DateTime.Now.AddDays(5), 25);
            ServerCBackup.Add(DateTime.Now.AddDays(6), 20);
            ServerCBackup.Add(DateTime.Now.AddDays(7), 15);
            ServerCBackup.Add(DateTime.Now.AddDays(8), 10);
            ServerCBackup.Add(DateTime.Now.AddDays(9), 5);
            ServerCBackup.Add(DateTime.Now.AddDays(10), 1);

            SortedDictionary<DateTime, int> ServerDBackup = new SortedDictionary<DateTime, int>();
            ServerDBackup.Add(DateTime.Now, 250);
            ServerDBackup.Add(DateTime.Now.AddDays(1), 125);
            ServerDBackup.Add(DateTime.Now.AddDays(2), 63);
            ServerDBackup.Add(DateTime.Now.AddDays(3), 32);
            ServerDBackup.Add(DateTime.Now.AddDays(4), 16);
            ServerDBackup.Add(DateTime.Now.AddDays(5), 8);
            ServerDBackup.Add(DateTime.Now.AddDays(6), 4);
            ServerDBackup.Add(DateTime.Now.AddDays(7), 2);
            ServerDBackup.Add(DateTime.Now.AddDays(8), 1);
            ServerDBackup.Add(DateTime.Now.AddDays(9), 125);
            ServerDBackup.Add(DateTime.Now.AddDays(10), 96);

            SortedDictionary<DateTime, int> ServerEBackup = new SortedDictionary<DateTime, int>();
            ServerEBackup.Add(DateTime.Now, 10);
            ServerEBackup.Add(DateTime.Now.AddDays(1), 250);
            ServerEBackup.Add(DateTime.Now.AddDays(2), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(3), 250);
            ServerEBackup.Add(DateTime.Now.AddDays(4), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(5), 125);
            ServerEBackup.Add(DateTime.Now.AddDays(6), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(7), 125);
            ServerEBackup.Add(DateTime.Now.AddDays(8), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(9), 64);
            ServerEBackup.Add(DateTime.Now.AddDays(10), 10);

            // Series names are the outer keys of the SortedDictionary, so they are enumerated in
            // alphabetical order whatever order they are added in.
            backupsMonthly.Add("Server A", ServerABackup);
            backupsMonthly.Add("Server B", ServerBBackup);
            backupsMonthly.Add("Server C", ServerCBackup);
            backupsMonthly.Add("Server D", ServerDBackup);
            backupsMonthly.Add("Server E", ServerEBackup);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                var legacyBackupLChart = ChartsAndGraphs.GetBackupLineChart(backupsMonthly, "Top 5 Monthly Backup Size (MB)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyBackupLChart, HorizontalAlignmentType.Left));
                legacyBackupLChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                // In this branch chart3D is always false and in the Transparent3D branch it is
                // always true. The shared variable therefore behaves like the literals used by the
                // other charts.
                var standard2DBackupLChart = ChartsAndGraphs.GetBackupLineChartBigger(backupsMonthly, "Top 5 Monthly Backup Size (MB)", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DBackupLChart, 640, standard2DBackupLChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DBackupLChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                // Identical to the Standard2D call. Only the value of chart3D makes this the 3D
                // drawing.
                var standard3DBackupLChart = ChartsAndGraphs.GetBackupLineChartBigger(backupsMonthly, "Top 5 Monthly Backup Size (MB)", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DBackupLChart, 640, standard3DBackupLChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DBackupLChart.Dispose();
            }

            // Five hourly points from now back to four hours ago.
            SortedDictionary<DateTime, int> cpuUsageHistory = new SortedDictionary<DateTime, int>();
            // Entries are added newest first, but the SortedDictionary orders keys ascending.
            // Enumeration therefore runs from four hours ago (60) to now (20).
            cpuUsageHistory.Add(DateTime.Now, 20);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-1), 40);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-2), 30);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-3), 50);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-4), 60);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                var legacyCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChart(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)");
                // The CPU chart is centred, while the other charts in this gallery are
                // left-aligned.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyCPULChart, HorizontalAlignmentType.Center));
                legacyCPULChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                var standard2DCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)", false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DCPULChart, 640, standard2DCPULChart.Height / 3, HorizontalAlignmentType.Center));
                standard2DCPULChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                var standard3DCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)", true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DCPULChart, 640, standard3DCPULChart.Height / 3, HorizontalAlignmentType.Center));
                standard3DCPULChart.Dispose();
            }

            // Ends the gallery on a page break, so the risk meter that follows starts on a fresh
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Modern counterpart of AddChartsNGraphs, with the same six sample datasets and the same
        /// quality dispatch. The issue, bar and drive charts also receive extra modern chart
        /// settings, the pets chart drops its y-axis title, and the pie legend is built by
        /// ReportModernUtil with the modern table type.
        /// </summary>
        public static void AddChartsNGraphsReportModernization(WordDocument doc, IReportStyle.ChartQuality chartQuality, int chartTransparencyPercent)
        {
            bool chart3D = chartQuality == IReportStyle.ChartQuality.Transparent3D;

            IssueObj issueObj = new IssueObj();
            issueObj.issueTitle = "Issue A";
            issueObj.issueIssue = "Issue A Description";
            issueObj.issueRecomendation = "Issue A Recommendation";
            issueObj.issueScore = 10;
            issueObj.issueMultiplier = new List<int>();
            issueObj.issueMultiplier.Add(10);
            issueObj.issueSum = new List<int>();
            issueObj.issueSum.Add(10);
            issueObj.issueSum.Add(10);
            issueObj.issueException = new List<string>();
            issueObj.issueException.Add("Xx-No Current Issue-xX");
            issueObj.issueException.Add("Xx-No Previous Issue-xX");
            issueObj.issueCFR = "issue A CFR";

            IssueObj issueObj1 = new IssueObj();
            issueObj1.issueTitle = "Issue B";
            issueObj1.issueIssue = "Issue B Description";
            issueObj1.issueRecomendation = "Issue B Recommendation";
            issueObj1.issueScore = 20;
            issueObj1.issueMultiplier = new List<int>();
            issueObj1.issueMultiplier.Add(20);
            issueObj1.issueSum = new List<int>();
            issueObj1.issueSum.Add(20);
            issueObj1.issueSum.Add(20);
            issueObj1.issueException = new List<string>();
            issueObj1.issueException.Add("Xx-No Current Issue-xX");
            issueObj1.issueException.Add("Xx-No Previous Issue-xX");
            issueObj1.issueCFR = "issue B CFR";

            IssueObj issueObj2 = new IssueObj();
            issueObj2.issueTitle = "Issue C";
            issueObj2.issueIssue = "Issue C Description";
            issueObj2.issueRecomendation = "Issue C Recommendation";
            issueObj2.issueScore = 40;
            issueObj2.issueMultiplier = new List<int>();
            issueObj2.issueMultiplier.Add(40);
            issueObj2.issueSum = new List<int>();
            issueObj2.issueSum.Add(40);
            issueObj2.issueSum.Add(40);
            issueObj2.issueException = new List<string>();
            issueObj2.issueException.Add("Xx-No Current Issue-xX");
            issueObj2.issueException.Add("Xx-No Previous Issue-xX");
            issueObj2.issueCFR = "issue C CFR";

            SortedDictionary<int, List<IssueObj>> issueFreqComponents = new SortedDictionary<int, List<IssueObj>>();
            List<IssueObj> topIssues = new List<IssueObj>();
            topIssues.Add(issueObj);
            topIssues.Add(issueObj1);
            topIssues.Add(issueObj2);
            issueFreqComponents.Add(3, topIssues);

            // One settings instance, with all three flags set, shared by the issue chart and the
            // pets chart. The drive chart gets its own instance below.
            var extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                // The Legacy issue chart also receives the extra settings here, unlike in the
                // legacy gallery.
                var legacyIssueBarChart = ChartsAndGraphs.IssueBarGraph(issueFreqComponents, "Overall Issue Score", extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyIssueBarChart, HorizontalAlignmentType.Left));
                legacyIssueBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                var standard2DIssueBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueFreqComponents, "Overall Issue Score", false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DIssueBarChart, 640, standard2DIssueBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DIssueBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                var standard3DIssueBarChart = ChartsAndGraphs.IssueBarGraphBigger(issueFreqComponents, "Overall Issue Score", true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DIssueBarChart, 640, standard3DIssueBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DIssueBarChart.Dispose();
            }

            SortedDictionary<string, int> devicesByType = new SortedDictionary<string, int>();
            devicesByType.Add("Dogs", 97);
            devicesByType.Add("Cats", 94);
            devicesByType.Add("Guinea Pigs", 87);
            devicesByType.Add("Rabbits", 80);
            devicesByType.Add("Fish", 77);
            devicesByType.Add("Hamsters", 65);
            devicesByType.Add("Birds", 62);
            devicesByType.Add("Lizards", 55);
            devicesByType.Add("Rats", 43);
            devicesByType.Add("Turtles", 34);

            System.Drawing.Bitmap bitmap = null;
            string graphTitle = "Top Ten Pets";
            string xAxisTitle = "";
            // Empty here, while the legacy gallery titles this axis. This is one of the visible
            // differences between the two galleries.
            string yAxisTitle = "";
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.BarChart(devicesByType, graphTitle, xAxisTitle, yAxisTitle, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.BarChartBigger(devicesByType, graphTitle, xAxisTitle, yAxisTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.BarChartBigger(devicesByType, graphTitle, xAxisTitle, yAxisTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization);
            }
            if (bitmap != null)
            {
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                bitmap.Dispose();
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            //Filled bar graph of 2 categories
            bool stacked = true;
            string[] hostnames = { "Alpha-PC", "Bravo-PC", "Delta-PC", "Echo-PC", "Foxtrot-PC", "Golf-PC",
            "Hotel-PC", "India-PC", "Kilo-PC", "Lima-PC" };
            double[] gbUsed = { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
            double[] gbFree = { 100, 800, 700, 600, 500, 400, 300, 200, 100, 0 };
            List<string> legendLabels = new List<string>();
            legendLabels.Add("GB Used");
            legendLabels.Add("GB Free");
            string graphTitle2 = "Top 10 Drive Capacity";
            string xAxisTitle2 = "";
            // Only the first flag is set for the drive chart. Legacy, Standard2D and Transparent3D
            // all receive this same instance.
            var extraChartSettingsReportModernization2 = new ExtraChartSettingsReportModernization(true);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap legacyDriveBarChart = ChartsAndGraphs.ClusteredGraph(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false, extraChartSettingsReportModernization2);
                // The Legacy drive chart is placed at full bitmap height, as in the legacy
                // gallery.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(legacyDriveBarChart, 640, legacyDriveBarChart.Height, HorizontalAlignmentType.Left));
                legacyDriveBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                System.Drawing.Bitmap standard2DDriveBarChart = ReportModernUtil.ClusteredGraphBiggerReportModernization(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization2);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DDriveBarChart, 640, standard2DDriveBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DDriveBarChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap standard3DDriveBarChart = ReportModernUtil.ClusteredGraphBiggerReportModernization(hostnames, gbUsed, gbFree, graphTitle2, xAxisTitle2, legendLabels, false, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), extraChartSettingsReportModernization2);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DDriveBarChart, 640, standard3DDriveBarChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DDriveBarChart.Dispose();
            }

            //Top 5 with Other pie chart
            Dictionary<string, int> sales = new Dictionary<string, int>();
            sales.Add("Toyota Corolla", 250);
            sales.Add("Honda Civic", 210);
            sales.Add("Chevrolet Cruze", 180);
            sales.Add("Volkswagen Jetta", 155);
            sales.Add("Hyundai Elantra", 98);
            sales.Add("Ford Focus", 89);
            sales.Add("Nissan Versa", 52);

            bitmap = null;
            graphTitle = "Small Cars Sales In America";
            xAxisTitle = "";
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.PieChartTopFive(sales, graphTitle, xAxisTitle);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.PieChartTopFiveBigger(sales, graphTitle, xAxisTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.PieChartTopFiveBigger(sales, graphTitle, xAxisTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            if (bitmap != null)
            {
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                bitmap.Dispose();

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The only pie-chart difference from the legacy gallery: the legend table comes
                // from ReportModernUtil and uses the modern table type, so it matches the sample
                // table's styling.
                ReportModernUtil.PieChartLegendTableReportModernization(sales, doc, "Car Names", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)), OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            // 2 pie chart
            Dictionary<string, int> gotScores = new Dictionary<string, int>();
            gotScores.Add("Yes", 932);
            gotScores.Add("No", 275);
            graphTitle = "Do you like Game of Thrones";
            bitmap = null;
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                bitmap = ChartsAndGraphs.PieChart(gotScores, graphTitle);
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                bitmap = ChartsAndGraphs.PieChartBigger(gotScores, graphTitle, false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                bitmap = ChartsAndGraphs.PieChartBigger(gotScores, graphTitle, true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
            }
            if (bitmap != null)
            {
                double inchesRatio = bitmap.Width / 640.0;
                int scaledHeight = (int)(bitmap.Height / inchesRatio);

                DrawingObject _drawPicture = Graphics.GetPicture(OfficeWordAPIUtil.BmpToBytes(bitmap), 640, scaledHeight);
                OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
                bitmap.Dispose();
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);
            }

            //Multiline graph of 5 objects
            SortedDictionary<string, SortedDictionary<DateTime, int>> backupsMonthly = new SortedDictionary<string, SortedDictionary<DateTime, int>>();

            SortedDictionary<DateTime, int> ServerABackup = new SortedDictionary<DateTime, int>();
            ServerABackup.Add(DateTime.Now, 10);
            ServerABackup.Add(DateTime.Now.AddDays(1), 20);
            ServerABackup.Add(DateTime.Now.AddDays(2), 30);
            ServerABackup.Add(DateTime.Now.AddDays(3), 40);
            ServerABackup.Add(DateTime.Now.AddDays(4), 50);
            ServerABackup.Add(DateTime.Now.AddDays(5), 60);
            ServerABackup.Add(DateTime.Now.AddDays(6), 70);
            ServerABackup.Add(DateTime.Now.AddDays(7), 80);
            ServerABackup.Add(DateTime.Now.AddDays(8), 90);
            ServerABackup.Add(DateTime.Now.AddDays(9), 100);
            ServerABackup.Add(DateTime.Now.AddDays(10), 110);

            SortedDictionary<DateTime, int> ServerBBackup = new SortedDictionary<DateTime, int>();
            ServerBBackup.Add(DateTime.Now, 20);
            ServerBBackup.Add(DateTime.Now.AddDays(1), 30);
            ServerBBackup.Add(DateTime.Now.AddDays(2), 10);
            ServerBBackup.Add(DateTime.Now.AddDays(3), 80);
            ServerBBackup.Add(DateTime.Now.AddDays(4), 40);
            ServerBBackup.Add(DateTime.Now.AddDays(5), 50);
            ServerBBackup.Add(DateTime.Now.AddDays(6), 60);
            ServerBBackup.Add(DateTime.Now.AddDays(7), 70);
            ServerBBackup.Add(DateTime.Now.AddDays(8), 80);
            ServerBBackup.Add(DateTime.Now.AddDays(9), 90);
            ServerBBackup.Add(DateTime.Now.AddDays(10), 100);

            SortedDictionary<DateTime, int> ServerCBackup = new SortedDictionary<DateTime, int>();
            ServerCBackup.Add(DateTime.Now, 30);
            ServerCBackup.Add(DateTime.Now.AddDays(1), 60);
            ServerCBackup.Add(DateTime.Now.AddDays(2), 30);
            ServerCBackup.Add(DateTime.Now.AddDays(3), 60);
            ServerCBackup.Add(DateTime.Now.AddDays(4), 30);
            ServerCBackup.Add(DateTime.Now.AddDays(5), 25);
            ServerCBackup.Add(DateTime.Now.AddDays(6), 20);
            ServerCBackup.Add(DateTime.Now.AddDays(7), 15);
            ServerCBackup.Add(DateTime.Now.AddDays(8), 10);
            ServerCBackup.Add(DateTime.Now.AddDays(9), 5);
            ServerCBackup.Add(DateTime.Now.AddDays(10), 1);

            SortedDictionary<DateTime, int> ServerDBackup = new SortedDictionary<DateTime, int>();
            ServerDBackup.Add(DateTime.Now, 250);
            ServerDBackup.Add(DateTime.Now.AddDays(1), 125);
            ServerDBackup.Add(DateTime.Now.AddDays(2), 63);
            ServerDBackup.Add(DateTime.Now.AddDays(3), 32);
            ServerDBackup.Add(DateTime.Now.AddDays(4), 16);
            ServerDBackup.Add(DateTime.Now.AddDays(5), 8);
            ServerDBackup.Add(DateTime.Now.AddDays(6), 4);
            ServerDBackup.Add(DateTime.Now.AddDays(7), 2);
            ServerDBackup.Add(DateTime.Now.AddDays(8), 1);
            ServerDBackup.Add(DateTime.Now.AddDays(9), 125);
            ServerDBackup.Add(DateTime.Now.AddDays(10), 96);

            SortedDictionary<DateTime, int> ServerEBackup = new SortedDictionary<DateTime, int>();
            ServerEBackup.Add(DateTime.Now, 10);
            ServerEBackup.Add(DateTime.Now.AddDays(1), 250);
            ServerEBackup.Add(DateTime.Now.AddDays(2), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(3), 250);
            ServerEBackup.Add(DateTime.Now.AddDays(4), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(5), 125);
            ServerEBackup.Add(DateTime.Now.AddDays(6), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(7), 125);
            ServerEBackup.Add(DateTime.Now.AddDays(8), 10);
            ServerEBackup.Add(DateTime.Now.AddDays(9), 64);
            ServerEBackup.Add(DateTime.Now.AddDays(10), 10);

            backupsMonthly.Add("Server A", ServerABackup);
            backupsMonthly.Add("Server B", ServerBBackup);
            backupsMonthly.Add("Server C", ServerCBackup);
            backupsMonthly.Add("Server D", ServerDBackup);
            backupsMonthly.Add("Server E", ServerEBackup);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                var legacyBackupLChart = ChartsAndGraphs.GetBackupLineChart(backupsMonthly, "Top 5 Monthly Backup Size (MB)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyBackupLChart, HorizontalAlignmentType.Left));
                legacyBackupLChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                var standard2DBackupLChart = ChartsAndGraphs.GetBackupLineChartBigger(backupsMonthly, "Top 5 Monthly Backup Size (MB)", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DBackupLChart, 640, standard2DBackupLChart.Height / 3, HorizontalAlignmentType.Left));
                standard2DBackupLChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                var standard3DBackupLChart = ChartsAndGraphs.GetBackupLineChartBigger(backupsMonthly, "Top 5 Monthly Backup Size (MB)", chart3D, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DBackupLChart, 640, standard3DBackupLChart.Height / 3, HorizontalAlignmentType.Left));
                standard3DBackupLChart.Dispose();
            }

            SortedDictionary<DateTime, int> cpuUsageHistory = new SortedDictionary<DateTime, int>();
            cpuUsageHistory.Add(DateTime.Now, 20);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-1), 40);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-2), 30);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-3), 50);
            cpuUsageHistory.Add(DateTime.Now.AddHours(-4), 60);
            if (chartQuality == IReportStyle.ChartQuality.Legacy)
            {
                var legacyCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChart(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(legacyCPULChart, HorizontalAlignmentType.Center));
                legacyCPULChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Standard2D)
            {
                var standard2DCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)", false, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard2DCPULChart, 640, standard2DCPULChart.Height / 3, HorizontalAlignmentType.Center));
                standard2DCPULChart.Dispose();
            }
            else if (chartQuality == IReportStyle.ChartQuality.Transparent3D)
            {
                var standard3DCPULChart = ChartsAndGraphs.CpuUsageHistoryLineChartBigger(cpuUsageHistory, "CPU Utilization History (Last 4 Hours)", true, new ChartSettings(alpha: ChartSettings.GetAlphaValue(chartTransparencyPercent)));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(standard3DCPULChart, 640, standard3DCPULChart.Height / 3, HorizontalAlignmentType.Center));
                standard3DCPULChart.Dispose();
            }

            // Page break before the risk meter, as in the legacy gallery.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Appends a titled risk meter image, built from two fixed scores and the two meter images
        /// held by OfficeWordAPIUtil.
        /// </summary>
        public static void AddRiskMeter(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, "Risk Meter", HorizontalAlignmentType.Left, true, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Two sample scores, 69 and 82, passed together to the meter builder.
            List<int> scores = new List<int>();
            scores.Add(69);
            scores.Add(82);

            // Both meter images are passed along with the scores.
            var bitmap = RiskMeterUtil.GetRiskMeterImage(scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            var bytes = OfficeWordAPIUtil.BmpToBytes(bitmap);
            // Placed at a fixed 640×200 rather than scaled from the bitmap's own size, unlike the
            // charts. A meter bitmap with a different aspect ratio is stretched to fit.
            DrawingObject _drawPicture = Graphics.GetPicture(bytes, 640, 200);
            OfficeWordAPIUtil.AddDrawingObject(doc, _drawPicture);
        }
    }
}
