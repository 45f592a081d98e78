/*
 * Builds Word tables for the report from a list of header title/width pairs and rows of cell
 * values, in a plain style and a report-modernization style. Both builders first drop the columns
 * left out of the kept index list. They then lay out a bold header row and the body cells by
 * position, sizing every cell from the adjusted header widths. Border, hyperlink-colour,
 * bold-last-row and per-row back-colour options are applied next, and finally the text size is set
 * over the whole table. The string-row modernization overload only converts its rows to objects
 * and hands off to the object overload. Column-indexed options, meaning the alignment lists and
 * border dictionaries, are read by position after filtering.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Drawing;
using NetworkDetectiveHelper;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util
{
    public partial class MicrosoftCloudReportHelperNA
    {
        /// <summary>
        /// Builds a plain-style table. A cell value that is a Paragraph is used as given; any other
        /// value is rendered through ToString, and null shows as empty text.
        /// headerTitlesAndWidthsKvps[i] describes column i of each data row before filtering.
        /// overrideAlignment and overrideContentAlignment need an entry for every kept column, and
        /// overrideBackColors needs one per data row, because they are indexed directly.
        /// </summary>
        public static Table GetFastTable(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<object>> dataRowsListOfListStrings, bool firstCellRightBlackBorder = false, bool colorHyperlinkText = false,
        bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Independentsoft.Office.Word.Color> overrideBackColors = null,
        Dictionary<int, Independentsoft.Office.Word.Color> indexesAndRightBorderColorsDict = null, List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Independentsoft.Office.Word.Color> indexesAndAllBorderColorsDict = null, bool lastRowBold = false)
        {
            // The table is created first so both early returns hand back an empty table rather
            // than null.
            Table table = OfficeWordAPIUtil.BasicTable();

            // With no data rows no header is written either, so the caller gets a table with no
            // rows at all.
            if (dataRowsListOfListStrings.Count == 0)
                return table;

            // The returned list names the column positions that survive; it is cleared and
            // refilled below when alwaysIncludeAllColumns is set.
            List<int> indexesToKeep = MicrosoftCloudReportHelperNA.GetTableColumnIndexesToKeep(dataRowsListOfListStrings);

            // Forcing all columns takes the count from the first row only. A first row of 4 cells
            // keeps indexes 0 to 3, so cells at index 4 or above in longer rows are dropped.
            if (alwaysIncludeAllColumns)
            {
                indexesToKeep.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                    {
                        indexesToKeep.Add(i);
                    }
                }
            }

            // Reached when no column is kept; the table is returned without a header row.
            if (indexesToKeep.Count == 0)
                return table;

            // Headers are filtered by the same positions as the data, so titles and widths stay
            // lined up with cells. With five headers and kept indexes [0, 2, 4], three pairs
            // remain, and their positions 0, 1, 2 map to original columns 0, 2, 4.
            List<KeyValuePair<string, int>> filteredHeaderTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                // Contains scans the kept list, so filtering costs the number of headers times the
                // number of kept columns.
                if (indexesToKeep.Contains(i))
                {
                    filteredHeaderTitlesAndWidthsKvps.Add(headerTitlesAndWidthsKvps[i]);
                }
            }

            // Every input row yields one filtered row, even if all its cells are dropped. This
            // keeps row index i below in step with overrideBackColors and with the last-row test.
            var filteredRowsListOfListStrings = new List<List<object>>();
            foreach (var rowListOfStrings in dataRowsListOfListStrings)
            {
                var filteredRowListOfStrings = new List<object>();
                // Loops over the row's own length, so a short row yields fewer cells. A long row
                // can contribute cells at kept positions beyond the header list.
                for (int i = 0; i < rowListOfStrings.Count; i++)
                {
                    if (indexesToKeep.Contains(i))
                    {
                        filteredRowListOfStrings.Add(rowListOfStrings[i]);
                    }
                }
                filteredRowsListOfListStrings.Add(filteredRowListOfStrings);
            }


            // Widths are recomputed from the kept headers only. The adjusted list supplies the
            // header titles (Key) and cell widths (Value), and its count sets how many header
            // cells are made.
            var adjustedHeaderColumnWidthsKVPs = GetAdjustedRemainingHeaderColumnWidths(filteredHeaderTitlesAndWidthsKvps);

            var headerParagraphs = new Paragraph[adjustedHeaderColumnWidthsKVPs.Count];

            for (int i = 0; i < adjustedHeaderColumnWidthsKVPs.Count; i++)
            {
                // Header defaults: the first column is left-aligned and the rest are centred, all
                // in bold.
                if (i == 0)
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, HorizontalAlignmentType.Left, true);
                }
                else
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, HorizontalAlignmentType.Center, true);
                }
                // overrideAlignment replaces the default for every header cell and is read by kept
                // position. With kept indexes [0, 2], overrideAlignment[1] aligns the header of
                // original column 2.
                if (overrideAlignment != null)
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, overrideAlignment[i], true);
                }
            }

            // The header row and every body cell share widths, so body column j takes widths[j].
            var widths = new int[adjustedHeaderColumnWidthsKVPs.Count];
            for (int i = 0; i < adjustedHeaderColumnWidthsKVPs.Count; i++)
            {
                widths[i] = adjustedHeaderColumnWidthsKVPs[i].Value;
            }

            // The header row is added before any data row so it stays first in the table.
            OfficeWordAPIUtil.CreateHeaderRow(headerParagraphs, widths, "center", table);

            // i is the data row position; it drives last-row bolding and the overrideBackColors[i]
            // lookup.
            for (int i = 0; i < filteredRowsListOfListStrings.Count; i++)
            {
                var rowListOfStrings = filteredRowsListOfListStrings[i];
                var row = new Row();

                for (int j = 0; j < rowListOfStrings.Count; j++)
                {
                    Paragraph p = null;
                    Cell cell = null;
                    bool isHyperlink = false;

                    // A Paragraph value is inserted unchanged, with no alignment, bolding or
                    // hyperlink detection, so the caller controls its formatting.
                    if (rowListOfStrings[j] != null && typeof(Paragraph).IsAssignableFrom(rowListOfStrings[j].GetType()))
                    {
                        p = (Paragraph)rowListOfStrings[j];
                    }
                    else
                    {
                        // Any other value becomes text, and null becomes an empty cell rather than
                        // failing in ToString.
                        var temp = rowListOfStrings[j] != null ? rowListOfStrings[j].ToString() : "";

                        // Lower-casing makes the prefix test case-insensitive, so text starting
                        // with "HTTP" or "Https" counts. The flag only matters when
                        // colorHyperlinkText is set.
                        isHyperlink = temp.ToLower().StartsWith("http");

                        // Default body alignment mirrors the header: the first column is
                        // left-aligned and the others are centred. On the final row, bold is added
                        // when lastRowBold is true, as for a totals row.
                        if (j == 0)
                        {
                            // The non-short-circuit & gives the same result as && here because
                            // both sides are plain bools.
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Left, true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Left);
                        }
                        else
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Center, true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Center);
                        }
                        // When supplied, overrideAlignment also replaces the default alignment of
                        // body cells and keeps the last-row bolding.
                        if (overrideAlignment != null)
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideAlignment[j], true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideAlignment[j]);
                        }
                        // This is checked last, so when both lists are given,
                        // overrideContentAlignment wins for body cells while headers still follow
                        // overrideAlignment.
                        if (overrideContentAlignment != null)
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideContentAlignment[j], true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideContentAlignment[j]);
                        }
                    }

                    // Each cell's width comes from the kept header at the same position, so
                    // widths[j] needs j below the kept header count.
                    cell = OfficeWordAPIUtil.CreateCell(p, widths[j]);
                    // The first- and second-column flags each draw a single right border in the
                    // header background colour.
                    if (j == 0)
                    {
                        if (firstCellRightBlackBorder)
                        {
                            RightBorder rightBlackBorder = new RightBorder();
                            rightBlackBorder.Style = StandardBorderStyle.Single;
                            rightBlackBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = rightBlackBorder;
                        }
                    }

                    if (j == 1)
                    {
                        if (secondCellRightBlackBorder)
                        {
                            RightBorder rightBlackBorder = new RightBorder();
                            rightBlackBorder.Style = StandardBorderStyle.Single;
                            rightBlackBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
                            cell.RightBorder = rightBlackBorder;
                        }
                    }

                    // Applied after the column flags, so an entry for position 0 or 1 replaces the
                    // right border those flags set.
                    if (indexesAndRightBorderColorsDict != null)
                    {
                        if (indexesAndRightBorderColorsDict.ContainsKey(j))
                        {
                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndRightBorderColorsDict[j];
                            cell.RightBorder = rightBorder;
                        }
                    }

                    // The all-borders dictionary is applied last and sets all four sides. For a
                    // position listed here, its colour replaces any right border chosen above.
                    if (indexesAndAllBorderColorsDict != null)
                    {
                        if (indexesAndAllBorderColorsDict.ContainsKey(j))
                        {
                            TopBorder topBorder = new TopBorder();
                            topBorder.Style = StandardBorderStyle.Single;
                            topBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.TopBorder = topBorder;

                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.RightBorder = rightBorder;

                            BottomBorder bottomBorder = new BottomBorder();
                            bottomBorder.Style = StandardBorderStyle.Single;
                            bottomBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.BottomBorder = bottomBorder;

                            LeftBorder leftBorder = new LeftBorder();
                            leftBorder.Style = StandardBorderStyle.Single;
                            leftBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.LeftBorder = leftBorder;
                        }
                    }

                    // Colouring runs on the finished cell. Paragraph values are never coloured,
                    // because isHyperlink stays false for them.
                    if (colorHyperlinkText)
                    {
                        if (isHyperlink)
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }

                    row.Add(cell);
                }

                // Without back colours, rows use the default row styling. With them, each row
                // takes overrideBackColors[i], so the list needs one entry per data row.
                if (overrideBackColors == null)
                {
                    OfficeWordAPIUtil.AddRowToTable(table, row);
                }
                else
                {
                    OfficeWordAPIUtil.AddRowToTableWithBackColor(table, row, overrideBackColors[i]);
                }
            }

            // Text size is set once over the whole table after every row exists, so it covers the
            // header row too.
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }
        
        /// <summary>
        /// Gets a table of the specified width using the report modernization conditional formatting return type.
        /// Used to maintain consistent table spacing with the Simple Report after modernization.
        /// </summary>
        /// <param name="headerTitlesAndWidthsKvps">Key Value Pairs of the Header Row Titles and their widths. Not the same as the data rows. Rows will never have widths.</param>
        /// <param name="dataRowsListOfListStrings">Cell Content for the rows to be included</param>
        /// <param name="alwaysIncludeAllColumns">If true all columns will be included regardless of if there is content.</param>
        /// <param name="overrideAlignment">If provided, sets the alignment of each column's header and content.</param>
        /// <param name="overrideContentAlignment">If provided, sets the alignment of each column's content.</param>
        /// <param name="lastRowBold">If true the last row will be bold. Used for totals.</param>
        public static Table GetFastTableReportModernization(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps, List<List<string>> dataRowsListOfListStrings, bool firstCellRightBlackBorder = false, bool colorHyperlinkText = false,
        bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Independentsoft.Office.Word.Color> overrideBackColors = null,
        Dictionary<int, Independentsoft.Office.Word.Color> indexesAndRightBorderColorsDict = null, List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Independentsoft.Office.Word.Color> indexesAndAllBorderColorsDict = null, bool lastRowBold = false)
        {
            // A List<List<string>> cannot be passed as List<List<object>> because List is not
            // covariant. Each row is therefore copied into a new object list, which selects the
            // object overload, and every option passes through unchanged.
            return GetFastTableReportModernization(headerTitlesAndWidthsKvps, dataRowsListOfListStrings
        .Select(row => row.Select(c => (object)c).ToList()).ToList()
        , firstCellRightBlackBorder, colorHyperlinkText, secondCellRightBlackBorder, alwaysIncludeAllColumns, overrideAlignment, overrideBackColors, indexesAndRightBorderColorsDict, overrideContentAlignment, indexesAndAllBorderColorsDict, lastRowBold);
        }
        
        /// <summary>
        /// Gets a table of the specified width using the report modernization conditional formatting return type.
        /// Used to maintain consistent table spacing with the Simple Report after modernization.
        /// </summary>
        /// <param name="headerTitlesAndWidthsKvps">Key Value Pairs of the Header Row Titles and their widths. Not the same as the data rows. Rows will never have widths.</param>
        /// <param name="dataRowsListOfListStrings">Cell Content for the rows to be included</param>
        /// <param name="alwaysIncludeAllColumns">If true all columns will be included regardless of if there is content.</param>
        /// <param name="overrideAlignment">If provided, sets the alignment of each column's header and content.</param>
        /// <param name="overrideContentAlignment">If provided, sets the alignment of each column's content.</param>
        /// <param name="lastRowBold">If true the last row will be bold. Used for totals.</param>
        public static Table GetFastTableReportModernization(List<KeyValuePair<string, int>> headerTitlesAndWidthsKvps,List<List<object>> dataRowsListOfListStrings, bool firstCellRightBlackBorder = false, bool colorHyperlinkText = false,
        bool secondCellRightBlackBorder = false, bool alwaysIncludeAllColumns = false, List<HorizontalAlignmentType> overrideAlignment = null, List<Independentsoft.Office.Word.Color> overrideBackColors = null,
        Dictionary<int, Independentsoft.Office.Word.Color> indexesAndRightBorderColorsDict = null, List<HorizontalAlignmentType> overrideContentAlignment = null, Dictionary<int, Independentsoft.Office.Word.Color> indexesAndAllBorderColorsDict = null, bool lastRowBold = false)
        {
            // Follows the same steps as GetFastTable, but the table, header row and data rows come
            // from the report-modernization helpers with ReportModernizationTableType. The two -1
            // arguments are passed through as given.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // An empty row list returns the bare modernization table with no header row.
            if (dataRowsListOfListStrings.Count == 0)
                return table;

            // Kept positions come from the same helper the plain builder uses, so both builders
            // drop the same columns for the same data.
            List<int> indexesToKeep = MicrosoftCloudReportHelperNA.GetTableColumnIndexesToKeep(dataRowsListOfListStrings);

            // Forcing all columns again takes the count from the first row's length only.
            if (alwaysIncludeAllColumns)
            {
                indexesToKeep.Clear();
                if (dataRowsListOfListStrings.Count > 0)
                {
                    for (int i = 0; i < dataRowsListOfListStrings[0].Count; i++)
                    {
                        indexesToKeep.Add(i);
                    }
                }
            }

            // With no kept column, no header row is written.
            if (indexesToKeep.Count == 0)
                return table;

            // Headers and rows are filtered by kept position. Later lookups into widths, the
            // alignment lists and the border dictionaries therefore use kept positions, not
            // original column numbers.
            List<KeyValuePair<string, int>> filteredHeaderTitlesAndWidthsKvps = new List<KeyValuePair<string, int>>();
            for (int i = 0; i < headerTitlesAndWidthsKvps.Count; i++)
            {
                if (indexesToKeep.Contains(i))
                {
                    filteredHeaderTitlesAndWidthsKvps.Add(headerTitlesAndWidthsKvps[i]);
                }
            }

            // One filtered row per input row keeps i aligned with overrideBackColors and with the
            // last-row bold test.
            var filteredRowsListOfListStrings = new List<List<object>>();
            foreach (var rowListOfStrings in dataRowsListOfListStrings)
            {
                var filteredRowListOfStrings = new List<object>();
                for (int i = 0; i < rowListOfStrings.Count; i++)
                {
                    if (indexesToKeep.Contains(i))
                    {
                        filteredRowListOfStrings.Add(rowListOfStrings[i]);
                    }
                }
                filteredRowsListOfListStrings.Add(filteredRowListOfStrings);
            }


            // Widths are adjusted from the kept headers only; Key gives each header title and
            // Value its cell width.
            var adjustedHeaderColumnWidthsKVPs = GetAdjustedRemainingHeaderColumnWidths(filteredHeaderTitlesAndWidthsKvps);

            var headerParagraphs = new Paragraph[adjustedHeaderColumnWidthsKVPs.Count];

            for (int i = 0; i < adjustedHeaderColumnWidthsKVPs.Count; i++)
            {
                // Header defaults are left-aligned for the first column and centred for the rest,
                // and overrideAlignment, when given, replaces all of them.
                if (i == 0)
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, HorizontalAlignmentType.Left, true);
                }
                else
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, HorizontalAlignmentType.Center, true);
                }
                if (overrideAlignment != null)
                {
                    headerParagraphs[i] = OfficeWordAPIUtil.CreateParagraph(adjustedHeaderColumnWidthsKVPs[i].Key, overrideAlignment[i], true);
                }
            }

            var widths = new int[adjustedHeaderColumnWidthsKVPs.Count];
            for (int i = 0; i < adjustedHeaderColumnWidthsKVPs.Count; i++)
            {
                widths[i] = adjustedHeaderColumnWidthsKVPs[i].Value;
            }

            // The header row is added before the data rows. The modernization header helper
            // receives the widths, the "center" value, the table and a true flag as given.
            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, widths, "center", table, true);

            for (int i = 0; i < filteredRowsListOfListStrings.Count; i++)
            {
                var rowListOfStrings = filteredRowsListOfListStrings[i];
                var row = new Row();

                for (int j = 0; j < rowListOfStrings.Count; j++)
                {
                    Paragraph p = null;
                    Cell cell = null;
                    bool isHyperlink = false;

                    // A Paragraph value is used unchanged and skips alignment, bolding and
                    // hyperlink detection.
                    if (rowListOfStrings[j] != null && typeof(Paragraph).IsAssignableFrom(rowListOfStrings[j].GetType()))
                    {
                        p = (Paragraph)rowListOfStrings[j];
                    }
                    else
                    {
                        var temp = rowListOfStrings[j] != null ? rowListOfStrings[j].ToString() : "";

                        // The case-insensitive prefix test marks cells for hyperlink colouring,
                        // which happens only when colorHyperlinkText is true.
                        isHyperlink = temp.ToLower().StartsWith("http");

                        if (j == 0)
                        {
                            // Bold applies only to the final data row and only when lastRowBold is
                            // set.
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Left, true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Left);
                        }
                        else
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Center, true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, HorizontalAlignmentType.Center);
                        }
                        // overrideAlignment replaces the default body alignment by kept position.
                        if (overrideAlignment != null)
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideAlignment[j], true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideAlignment[j]);
                        }
                        // Checked after overrideAlignment, so overrideContentAlignment decides
                        // body alignment when both are supplied.
                        if (overrideContentAlignment != null)
                        {
                            if (i == filteredRowsListOfListStrings.Count - 1 & lastRowBold)
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideContentAlignment[j], true);
                            else
                                p = OfficeWordAPIUtil.CreateParagraph(temp, overrideContentAlignment[j]);
                        }
                    }
                    
                    // The cell width is taken from the kept header at the same position, so a row
                    // needs no more cells than there are kept headers.
                    cell = OfficeWordAPIUtil.CreateCell(p, widths[j]);
                    
                    //Replaces the first table column seperator.
                    if (indexesAndRightBorderColorsDict != null)
                    {
                        // A listed position gets a single right border in its colour; for example,
                        // an entry for key 0 draws that colour to the right of the first kept
                        // column.
                        if (indexesAndRightBorderColorsDict.ContainsKey(j))
                        {
                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndRightBorderColorsDict[j];
                            cell.RightBorder = rightBorder;
                        }
                    }

                    // Applied after the right-border dictionary, so a position listed in both ends
                    // up with this dictionary's colour on all four sides.
                    if (indexesAndAllBorderColorsDict != null)
                    {
                        if (indexesAndAllBorderColorsDict.ContainsKey(j))
                        {
                            TopBorder topBorder = new TopBorder();
                            topBorder.Style = StandardBorderStyle.Single;
                            topBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.TopBorder = topBorder;

                            RightBorder rightBorder = new RightBorder();
                            rightBorder.Style = StandardBorderStyle.Single;
                            rightBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.RightBorder = rightBorder;

                            BottomBorder bottomBorder = new BottomBorder();
                            bottomBorder.Style = StandardBorderStyle.Single;
                            bottomBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.BottomBorder = bottomBorder;

                            LeftBorder leftBorder = new LeftBorder();
                            leftBorder.Style = StandardBorderStyle.Single;
                            leftBorder.Color = indexesAndAllBorderColorsDict[j];
                            cell.LeftBorder = leftBorder;
                        }
                    }

                    // Only string-derived cells whose text starts with "http" in any case are
                    // recoloured.
                    if (colorHyperlinkText)
                    {
                        if (isHyperlink)
                        {
                            OfficeWordAPIUtil.ColorCellText(cell, OfficeWordAPIUtil.HyperLinkColor);
                        }
                    }

                    row.Add(cell);
                }

                // Without back colours, each row goes through the modernization row helper with 0
                // and the table type. With them, each row goes through the back-colour helper
                // using overrideBackColors[i], so that list needs one entry per data row.
                if (overrideBackColors == null)
                {
                    ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                else
                {
                    ReportModernUtil.AddRowToTableWithBackColorFooterReportModernization(table, row, overrideBackColors[i]);
                }
            }

            // Text size is applied once to the finished table, header row included.
            OfficeWordAPIUtil.TableTextSize(table);
            return table;
        }
    }
}
