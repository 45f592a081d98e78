/*
 * Builds pieces of Word reports and PowerPoint slides with the Independentsoft Office library:
 * labelled guidance paragraphs, framed text blocks, cell borders and margins, bookmarks, run
 * colours, striped tables, table font sizes, slide shapes, slide table rows and speaker notes.
 * Most helpers change the object passed in, and several also return it so calls can be chained.
 * Colours come from SetColor, which maps short lowercase keys to the class's static colour
 * members. Both the Word-side striping methods and the slide text runs resolve their colours
 * through SetColor. GetShape draws every shape ID from the shared static ResourceCount, so shapes
 * made by separate calls get different IDs.
 */
#nullable enable
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;
using Transform2D = Independentsoft.Office.Drawing.Transform2D;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Color = Independentsoft.Office.Word.Color;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Placeholder = Independentsoft.Office.Presentation.Drawing.Placeholder;
using Row = Independentsoft.Office.Word.Tables.Row;
using Run = Independentsoft.Office.Word.Run;
using Table = Independentsoft.Office.Word.Tables.Table;
using Unit = Independentsoft.Office.Unit;
using UnitType = Independentsoft.Office.UnitType;

namespace NetworkAssessment.Reports.Util
{
    public partial class OfficeWordAPIUtil
    {
        #region PARAGRAPHGS

        /// <summary>
        /// Used on PCI-DSS/HIPPA survey questions to prepend to a survey generic sentence.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static Paragraph GetPCiDssGuidanceParagraph(string text, string category)
        {
            // The result is a single paragraph with a bold italic label run followed by an italic
            // body run.
            Paragraph par = new Paragraph();
            // The label comes from IL8NHelper._getstring for the given category and key S125, with
            // the English wording passed as the third argument.
            Run run = CreateRun(
                IL8NHelper._getstring(category, "S125", "PCI DSS Guidance:"),
                bold: true,
                italic: true,
                underline: false);
            // The leading space separates the body text from the label, because both runs sit in
            // the same paragraph.
            Run run2 = CreateRun(
                " " + text,
                bold: false,
                italic: true,
                underline: false
                );
            // Run order decides what is read first, so the label must be added before the text.
            par.Add(run);
            par.Add(run2);
            return par;
        }

        /// <summary>
        /// Takes a list of paragraphs and formats it with a border.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="paragraphs"></param>
        public static void AddBorderedTextBlock(WordDocument doc, List<Paragraph> paragraphs)
        {
            // The block is a one-row, one-cell table, because the frame is drawn as the borders of
            // that single cell.
            Table tab = BasicTable();
            int[] width = new int[1] { 100 };
            Cell textCell = new Cell();
            // The caller's paragraph objects are placed into the cell as they are, in list order.
            foreach (Paragraph p in paragraphs)
            {
                textCell.Content.Add(p);
            }
            // An empty paragraph always follows the caller's content, so the cell still holds a
            // paragraph when the list is empty.
            textCell.Add(CreateParagraph());

            //Create borders in the table header color
            LeftBorder leftBorder = new LeftBorder();
            // All four sides use the same single-line style, the table header background colour
            // and width 10, which is heavier than the width 1 used by AddBorderCell.
            leftBorder.Style = StandardBorderStyle.Single;
            leftBorder.Color = TableHeaderBackgroundColor;
            leftBorder.Width = 10;

            RightBorder rightBorder = new RightBorder();
            rightBorder.Style = StandardBorderStyle.Single;
            rightBorder.Color = TableHeaderBackgroundColor;
            rightBorder.Width = 10;

            TopBorder topBorder = new TopBorder();
            topBorder.Style = StandardBorderStyle.Single;
            topBorder.Color = TableHeaderBackgroundColor;
            topBorder.Width = 10;

            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Single;
            bottomBorder.Color = TableHeaderBackgroundColor;
            bottomBorder.Width = 10;

            // The borders belong to the cell rather than the table, so they frame only the text
            // area.
            textCell.LeftBorder = leftBorder;
            textCell.RightBorder = rightBorder;
            textCell.TopBorder = topBorder;
            textCell.BottomBorder = bottomBorder;

            Row row = new Row();
            row.Add(textCell);
            tab.Add(row);
            // The framed block is appended to the end of the document body, after everything added
            // so far.
            doc.Body.Add(tab);
        }

        #endregion
        #region CELLS

        /// <summary>
        /// Adds standard borders to cells.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="borderColor"></param>
        public static Cell AddBorderCell(Cell cell, Color borderColor)
        {
            //Create left border
            LeftBorder leftBorder = new LeftBorder();
            // Every side gets a single line of width 1 in the colour the caller passes, unlike the
            // other overload, which always uses the header background colour.
            leftBorder.Style = StandardBorderStyle.Single;
            leftBorder.Color = borderColor;
            leftBorder.Width = 1;

            //Create right border
            RightBorder rightBorder = new RightBorder();
            rightBorder.Style = StandardBorderStyle.Single;
            rightBorder.Color = borderColor;
            rightBorder.Width = 1;

            //Create top border
            TopBorder topBorder = new TopBorder();
            topBorder.Style = StandardBorderStyle.Single;
            topBorder.Color = borderColor;
            topBorder.Width = 1;

            //Create bottom border
            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Single;
            bottomBorder.Color = borderColor;
            bottomBorder.Width = 1;

            // All four cell margins are set to a Percent width of 50, overriding the table's
            // default margins for this cell only.
            cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.LeftBorder = leftBorder;
            cell.RightBorder = rightBorder;
            cell.TopBorder = topBorder;
            cell.BottomBorder = bottomBorder;
            // The same cell instance comes back so the call can be used inline while building a
            // row.
            return cell;
        }

        /// <summary>
        /// Adds custom borders to cells.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="leftBorder"></param>
        /// <param name="rightBorder"></param>
        /// <param name="topBorder"></param>
        /// <param name="bottomBorder"></param>
        public static void AddBorderCell(Cell cell, int leftBorder, int rightBorder, int topBorder, int bottomBorder)
        {
            // All four border objects are created up front, but a cell only receives those whose
            // argument is not -1.
            LeftBorder cellLeftBorder = new LeftBorder();
            RightBorder cellRightBorder = new RightBorder();
            TopBorder cellTopBorder = new TopBorder();
            BottomBorder cellBottomBorder = new BottomBorder();

            // A value of -1 leaves that side of the cell untouched, so any border it already had
            // is kept. Any other value, including 0, becomes the width of a new single border in
            // the header background colour. For example, (cell, 1, -1, -1, 1) sets only the left
            // and bottom borders.
            if (leftBorder != -1)
            {
                cellLeftBorder.Style = StandardBorderStyle.Single;
                cellLeftBorder.Color = TableHeaderBackgroundColor;
                cellLeftBorder.Width = leftBorder;
                cell.LeftBorder = cellLeftBorder;
            }

            if (rightBorder != -1)
            {
                cellRightBorder.Style = StandardBorderStyle.Single;
                cellRightBorder.Color = TableHeaderBackgroundColor;
                cellRightBorder.Width = rightBorder;
                cell.RightBorder = cellRightBorder;
            }

            if (topBorder != -1)
            {
                cellTopBorder.Style = StandardBorderStyle.Single;
                cellTopBorder.Color = TableHeaderBackgroundColor;
                cellTopBorder.Width = topBorder;
                cell.TopBorder = cellTopBorder;
            }

            if (bottomBorder != -1)
            {
                cellBottomBorder.Style = StandardBorderStyle.Single;
                cellBottomBorder.Color = TableHeaderBackgroundColor;
                cellBottomBorder.Width = bottomBorder;
                cell.BottomBorder = cellBottomBorder;
            }

            // The margins are set whatever the border arguments are, even when all four are -1.
            cell.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
            cell.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 50);
        }

        #endregion
        #region ROWS

        /// <summary>
        /// Sets the top, bottom, right, and left margines of all cells in <paramref name="row"/> to 30%.
        /// </summary>
        /// <param name="row">Word's Row object.</param>
        public static Row RowAddMargin(Row row)
        {
            // Every cell in the row gets the same margin of 30 on all four sides. The row is
            // returned for chaining.
            foreach (Cell c in row.Content)
            {
                c.TopMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 30);
                c.BottomMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 30);
                c.RightMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 30);
                c.LeftMarginException = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 30);
            }
            return row;
        }

        #endregion

        #region BOOKMARK

        /// <summary>
        /// This adds an actual bookmark id which allows you to create links to.
        /// SurveyResults.GetBookmarkId(theString) to get the ID. Hash may not be the best for this.
        /// </summary>
        /// <remarks>
        /// Use SurveyResults.GetBookmarkId() is preferred.
        /// </remarks>
        /// <param name="bookmarkName"></param>
        /// <param name="document"></param>
        public static void AddBookmark(string bookmarkName, WordDocument document, Dictionary<string, string>? bookmarkidAndTargetDict = null, PageChunkManager? pcm = null)
        {
            // All ids need to be unique, otherwise the menu item is created,
            // but throws an error (can't detect the right item in the word document).
            long bookmarkid = Math.Abs(bookmarkName.GetHashCode());
            // The start and end markers are added next to each other with the same ID. This makes
            // the bookmark a point at the current end of the body, so whatever is added next
            // follows the link target.
            var startElement = new BookmarkStart()
            {
                Name = bookmarkName,
                ID = bookmarkid
            };
            // A null bookmarkName has already thrown at GetHashCode above, before anything is
            // added to the document.
            document.Body.Add(startElement);


            var endElement = new BookmarkEnd()
            {
                ID = bookmarkid
            };
            document.Body.Add(endElement);

            // The dictionary is filled only when both it and pcm are supplied. An empty name is
            // still written to the document but is never recorded.
            if (bookmarkidAndTargetDict != null)
            {
                if (!string.IsNullOrEmpty(bookmarkName))
                {
                    // A name that is already a key keeps its first recorded target, so adding the
                    // same bookmark again does not move the link target.
                    if (bookmarkidAndTargetDict.ContainsKey(bookmarkName))
                    {
                    }
                    else
                    {
                        if (pcm != null)
                        {
                            // The target is whatever pcm reports for the current position at the
                            // moment the bookmark is added, so the call order decides which chunk
                            // the link points to.
                            bookmarkidAndTargetDict.Add(bookmarkName, pcm.GetCurrentDocxTarget(bookmarkName));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The name is first normalised through SurveyResults.GetBookmarkId, and that normalised id
        /// is what ends up in the document and the dictionary. Links to it must therefore use the
        /// same cleaned id, not the raw text.
        /// </summary>
        public static void AddSafeBookmark(string bookmarkName, WordDocument document, Dictionary<string, string>? bookmarkidAndTargetDict = null, PageChunkManager? pcm = null)
        {
            string cleanedString = SurveyResults.GetBookmarkId(bookmarkName);
            AddBookmark(cleanedString, document, bookmarkidAndTargetDict, pcm);
        }

        /// <summary>
        /// The result has the same form for any count: 3 gives "3 - " and 12 gives "12 - ".
        /// </summary>
        public static string GetSpacingForToc(int count)
        {
            if (count < 10)
                return count.ToString() + " - ";
            else
                return count.ToString() + " - ";
        }

        /// <summary>
        /// Strikethrough is set on each run separately, because the paragraph itself has no such
        /// property.
        /// </summary>
        public static void SetParagraphToStrikeOut(Paragraph par)
        {
            // Every content element is assumed to be a Run; any other element type makes the
            // foreach cast throw InvalidCastException.
            foreach (Run item in par.Content)
            {
                item.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
            }
        }

        #endregion
        #region COLOR

        /// <summary>
        /// Sets every Run in <paramref name="par"/> to <paramref name="colorText"/>'s respective color.
        /// </summary>
        /// <param name="par"></param>
        /// <param name="colorText">see: <see cref="SetColor(string)"/></param>
        public static void SetParagraphTextColor(Paragraph par, string colorText)
        {
            // The key is resolved once, and that one Color is shared by a fresh RunContentColor on
            // each run.
            Color color = SetColor(colorText);
            foreach (Run item in par.Content)
            {
                // As with strikeout, every element in the paragraph must be a Run, or the cast
                // throws.
                item.Color = new Independentsoft.Office.Word.RunContentColor(color);
            }
        }

        /// <summary>
        /// Sets the <paramref name="par"/> to <paramref name="color"/>.
        /// </summary>
        /// <param name="par"></param>
        /// <param name="color"></param>
        public static void SetParagraphTextColor(Paragraph par, Color color)
        {
            // Unlike the string overload, the colour is used directly with no key lookup.
            foreach (Run item in par.Content)
            {
                item.Color = new Independentsoft.Office.Word.RunContentColor(color);
            }
        }

        /// <summary>
        /// Maps string <paramref name="colorText"/> to respective color.
        /// </summary>
        /// <param name="colorText"></param>
        /// <returns>
        /// <para>
        /// Map table:
        /// </para>
        /// "" = <see cref="DefaultTextColor"/>
        /// "red" = <see cref="Stop"/>
        /// "white" = <see cref="WhiteTextColor"/>
        /// "green" = <see cref="Go"/>
        /// "black" = <see cref="Black"/>
        /// "disabled" = <see cref="Disabled"/>
        /// "maroon" = <see cref="Maroon"/>
        /// "dwmaroon" = <see cref="DarkWebMaroon"/>
        /// "olive" = <see cref="Olive"/>
        /// "orange" = <see cref="Orange"/>
        /// "critical" = <see cref="CriticalRiskColor"/>
        /// "high" = <see cref="HighRiskColor"/>
        /// "medium" = <see cref="MediumRiskColor"/>
        /// "low" = <see cref="LowRiskColor"/>
        /// "none" = <see cref="LowRiskColor"/>
        /// "altrow" = <see cref="TableAtlRowColor"/>
        /// "mainrow" = <see cref="TableRowColor"/>
        /// "tablecolor" = <see cref="TableHeaderTextColor"/>
        /// "tabletext" = <see cref="TableRowTextColor"/>
        /// "tablebackground" = <see cref="TableHeaderBackgroundColor"/>
        /// "checkmark" = <see cref="CheckMarkGreen"/>
        /// "xmark" = <see cref="XMarkRed"/>
        /// "ccw" = <see cref="CCWColor"/>
        /// "yellow" = <see cref="SystemDrawingYellow"/>
        /// default(anything else) = <see cref="DefaultTextColor"/>
        /// </returns>
        public static Color SetColor(string colorText)
        {
            Color retColor = null;
            // Lower-casing makes the keys case-insensitive, so "Red" and "RED" both map to Stop. A
            // null colorText throws NullReferenceException here.
            switch (colorText.ToLower())
            {
                case "":
                    retColor = DefaultTextColor;
                    break;

                case "red":
                    retColor = Stop;
                    break;

                case "white":
                    retColor = WhiteTextColor;
                    break;

                case "green":
                    retColor = Go;
                    break;

                case "black":
                    retColor = Black;
                    break;

                case "disabled":
                    retColor = Disabled;
                    break;

                case "maroon":
                    retColor = Maroon;
                    break;

                case "dwmaroon":
                    retColor = DarkWebMaroon;
                    break;

                case "olive":
                    retColor = Olive;
                    break;

                case "orange":
                    retColor = Orange;
                    break;

                case "critical":
                    retColor = CriticalRiskColor;
                    break;

                case "high":
                    retColor = HighRiskColor;
                    break;

                case "medium":
                    retColor = MediumRiskColor;
                    break;

                case "low":
                    retColor = LowRiskColor;
                    break;

                // "none" shares LowRiskColor with "low", so both ratings get the same colour.
                case "none":
                    retColor = LowRiskColor;
                    break;

                case "altrow":
                    retColor = TableAtlRowColor;
                    break;

                case "mainrow":
                    retColor = TableRowColor;
                    break;

                case "tablecolor":
                    retColor = TableHeaderTextColor;
                    break;

                case "tabletext":
                    retColor = TableRowTextColor;
                    break;

                case "tablebackground":
                    retColor = TableHeaderBackgroundColor;
                    break;

                case "checkmark":
                    retColor = CheckMarkGreen;
                    break;

                case "xmark":
                    retColor = XMarkRed;
                    break;

                case "ccw":
                    retColor = CCWColor;
                    break;

                case "yellow":
                    retColor = SystemDrawingYellow;
                    break;

                // Unknown keys fall back to DefaultTextColor instead of throwing, so a misspelt
                // key quietly produces the default colour.
                default:
                    retColor = DefaultTextColor;
                    break;
            }
            return retColor;
        }

        /// <summary>
        /// Alternates the row colors of <paramref name="table"/>.
        /// </summary>
        /// <param name="table"></param>
        public static void TableStyle(Table table)
        {
            Color mainRow = SetColor("mainrow");
            Color altRowColor = SetColor("altrow");
            // The count starts at 0, so the first row, including any header, gets mainrow, and
            // rows then alternate: indexes 0, 2, 4 get mainrow and 1, 3, 5 get altrow.
            int count = 0;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                if (count % 2 == 0)
                {
                    SetRowColor(row, "mainrow");
                }
                else if (count % 2 == 1)
                {
                    SetRowColor(row, "altrow");
                }
                count++;
            }
        }

        /// <summary>
        /// Alternates the row colors of the table and optionally colors the header row.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="headerRows"></param>
        /// <param name="setHeaderColor"></param>
        /// <param name="iOffset"></param>
        public static void ApplyTableStyle(Table table, int headerRows, bool setHeaderColor = true, int iOffset = 0)
        {
            // A null table or null content returns with nothing changed.
            if (table == null || table.Content == null) return;
            Color mainRow = SetColor("mainrow");
            Color altRowColor = SetColor("altrow");
            int count = 0;
            // iRows counts logical body rows. Its starting value iOffset shifts the parity, so a
            // table that continues another one can carry on the striping; passing 1 swaps which
            // rows get mainrow and which get altrow.
            int iRows = iOffset;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                // The first headerRows rows only get the header text colour here; their background
                // is not striped.
                if (count < headerRows)
                {
                    if (setHeaderColor)
                    {
                        SetRowTextColor(row, "tablecolor");
                    }
                }
                else
                {
                    foreach (Independentsoft.Office.Word.Tables.Cell cell in row.Content)
                    {
                        // Only the first cell is checked. A row whose first cell continues a
                        // vertical merge does not advance iRows, so it takes the same colour as
                        // the row above.
                        if (cell.VerticallyMergedCell == null
                            || cell.VerticallyMergedCell.Type == Independentsoft.Office.Word.Tables.MergeCellType.Start)
                        {
                            iRows++;
                        }
                        // Because of the break, a row with no cells never advances iRows. Example
                        // with iOffset 0 and body rows A, B, C, where B's first cell continues A's
                        // merge: A makes iRows 1 (mainrow), B stays at 1 (mainrow), and C makes it
                        // 2 (altrow).
                        break; // we just need to find if the first cell is continued or not
                    }
                    if (iRows % 2 == 1)
                    {
                        SetRowColor(row, "mainrow");
                    }
                    else
                    {
                        SetRowColor(row, "altrow");
                    }
                }
                count++;
            }
            if (setHeaderColor)
            {
                // This runs after the loop, so it overrides whatever the loop did to row 0 and
                // gives it the header background and text colours. Only row 0 gets this, even when
                // headerRows is greater than 1.
                SetRowColor(table, 0, "tablebackground", "tablecolor");
            }
        }

        /// <summary>
        /// Only emphasizes the row at <see cref="atCellIndex"/>, but othterwise works the same as <see cref="ApplyTableStyle"/>.
        /// </summary>
        /// <param name="atCellIndex"></param>
        /// <param name="table"></param>
        /// <param name="headerRows"></param>
        /// <param name="setHeaderColor"></param>
        /// <param name="iOffset"></param>
        public static void ApplyTableStyleAtCellIndex(int atCellIndex, Table table, int headerRows, bool setHeaderColor = true, int iOffset = 0)
        {
            if (table == null || table.Content == null) return;
            Color mainRow = SetColor("mainrow");
            Color altRowColor = SetColor("altrow");
            int count = 0;
            int iRows = iOffset;
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                if (count < headerRows)
                {
                    if (setHeaderColor)
                    {
                        SetRowTextColor(row, "tablecolor");
                    }
                }
                else
                {
                    try
                    {
                        // Striping is worked out from the cell at atCellIndex rather than the
                        // first cell, and only that cell's background is coloured in each body
                        // row.
                        Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)row.Content[atCellIndex];
                        if (cell.VerticallyMergedCell == null
                            || cell.VerticallyMergedCell.Type == Independentsoft.Office.Word.Tables.MergeCellType.Start)
                        {
                            iRows++;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // The parity rules are the same as in ApplyTableStyle: an odd iRows gives
                    // mainrow and an even one gives altrow.
                    if (iRows % 2 == 1)
                    {
                        SetRowCellBackgroundColor(row, atCellIndex, "mainrow");
                    }
                    else
                    {
                        SetRowCellBackgroundColor(row, atCellIndex, "altrow");
                    }
                }
                count++;
            }
            if (setHeaderColor)
            {
                SetRowColor(table, 0, "tablebackground", "tablecolor");
            }
        }

        /// <summary>
        /// Makes sure that the background necro added after exceeding a pages width is formatted properly.
        /// </summary>
        /// <param name="table"></param>
        /// <param name="headerRows"></param>
        /// <returns></returns>
        public static Table ApplyTableStyleToSurveyTable(Table table, int headerRows = 0)
        {
            // The replacement table is created before the null check; a null input returns that
            // same null, not the new table.
            Table newTable = BasicTable();
            if (table == null || table.Content == null) return table;
            Color mainRow = SetColor("mainrow");
            Color altRowColor = SetColor("altrow");
            int count = 0;
            // Rows are read by index through count rather than through the loop variable, so count
            // must grow by exactly one on every path to stay in step with the foreach.
            foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
            {
                Independentsoft.Office.Word.Tables.Row newRow = (Independentsoft.Office.Word.Tables.Row)table.Content[count];
                // Only the row at index headerRows is handled as the header. With the default 0
                // that is the first row; any rows before it go through the body path.
                if (count == headerRows)
                {
                    count++;
                    // The header row is handed to AddHeaderRowToTable and skips the striping
                    // below.
                    AddHeaderRowToTable(newTable, newRow);
                    continue;
                }
                // CreateRowWithRightBorder receives the source row and the new table, and the
                // colour is then set on that same row object.
                CreateRowWithRightBorder(newRow, newTable);
                // Parity comes from the row's index in the source table: index 1 gets altrow and
                // index 2 gets mainrow.
                if (count % 2 == 1)
                {
                    count++;
                    SetRowColor(newRow, "altrow");
                }
                else
                {
                    count++;
                    SetRowColor(newRow, "mainrow");
                }
            }                    
            // The caller gets the new table rather than the input, except when the input was null.
            return newTable;
        }

        /// <summary>
        /// We no longer apply the spellcheck grammar rule to any content, as this makes it impossible to turn off before hosting, and it doesn't add value anyway.
        /// </summary>
        /// <param name="cell"></param>
        public static void OmitSpellcheckGrammarCheck(Cell cell)
        {
            // Each cell element is assumed to be a Paragraph and each paragraph element a Run, so
            // a nested table or non-run element makes the cast throw.
            foreach (Paragraph item in cell.Content)
            {
                foreach (Run run in item.Content)
                {
                    run.NoProof = Independentsoft.Office.ExtendedBoolean.True;
                }
            }
        }

        /// <summary>
        /// Turns off proofing of the checkboxes and et cetera
        /// </summary>
        /// <param name="paragraph"></param>
        public static void OmitSpellcheckGrammarCheck(Paragraph paragraph)
        {
            // Setting NoProof stops Word from flagging these runs with spelling or grammar marks.
            foreach (Run run in paragraph.Content)
            {
                run.NoProof = Independentsoft.Office.ExtendedBoolean.True;
            }
        }

        #endregion
        #region TABLE TEXT SIZE

        /// <summary>
        /// This resizes every paragraph in every cell, header rows included, to
        /// DefaultTableFontSize. A null table is returned as null without error.
        /// </summary>
        public static Table TableTextSize(Table table)
        {
            if (table != null)
            {
                // Rows, cells and paragraphs are all cast inside the foreach loops, so any other
                // element type at these levels throws.
                foreach (Row row in table.Content)
                {
                    foreach (Cell cell in row.Content)
                    {
                        foreach (Paragraph par in cell.Content)
                        {
                            ChangeParagraphFontSize(par, DefaultTableFontSize);
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// This resizes the text of body rows only and returns the same table.
        /// </summary>
        public static Table TableNonHeadersTextSize(Table table)
        {
            if (table != null)
            {
                foreach (Row row in table.Content)
                {
                    // Only rows whose Header is exactly ExtendedBoolean.False are resized; rows
                    // with any other Header value are left alone.
                    if (row.Header == Independentsoft.Office.ExtendedBoolean.False)
                    {
                        foreach (Cell cell in row.Content)
                        {
                            foreach (Paragraph par in cell.Content)
                            {
                                ChangeParagraphFontSize(par, DefaultTableFontSize);
                            }
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// This is the counterpart of TableNonHeadersTextSize: only rows marked
        /// ExtendedBoolean.True as headers get the caller's font size.
        /// </summary>
        public static Table TableHeadersTextSize(Table table, int fontsize)
        {
            if (table != null)
            {
                foreach (Row row in table.Content)
                {
                    if (row.Header == Independentsoft.Office.ExtendedBoolean.True)
                    {
                        foreach (Cell cell in row.Content)
                        {
                            foreach (Paragraph par in cell.Content)
                            {
                                ChangeParagraphFontSize(par, fontsize);
                            }
                        }
                    }
                }
            }
            return table;
        }

        /// <summary>
        /// Unlike the one-argument overload there is no null check here, so the table must not be
        /// null.
        /// </summary>
        public static Table TableTextSize(Table table, int fontsize)
        {
            foreach (Row row in table.Content)
            {
                foreach (Cell cell in row.Content)
                {
                    foreach (Paragraph par in cell.Content)
                    {
                        ChangeParagraphFontSize(par, fontsize);
                    }
                }
            }
            return table;
        }

        #endregion

        #region PRESENTATIONS
        /// <summary>
        /// The shape is a rectangle placed and sized in inches, holding the given paragraphs in
        /// order. The same TextParagraph instances are added, so later changes to them show on the
        /// slide.
        /// </summary>
        public static Shape GetShape(List<TextParagraph> paragraphs, double offsetXInches, double offsetYInches, double widthInches, double heightInches)
        {
            ShapeTextBody shapeTextBody = new ShapeTextBody();
            foreach (TextParagraph paragraph in paragraphs)
            {
                shapeTextBody.Paragraphs.Add(paragraph);
            }
            Shape shape = new Shape();
            // The shared counter is increased before use, so the ID and name carry the same new
            // number: if ResourceCount is 4, the ID is "5" and the name is "Shape5".
            shape.ID = (++ResourceCount).ToString();
            shape.Name = "Shape" + ResourceCount;
            shape.Locking = new ShapeLocking();
            shape.Locking.DisallowGrouping = true;
            // The shape is tagged as a ClipArt placeholder and is locked against grouping.
            shape.Placeholder = new Placeholder(PlaceholderType.ClipArt);
            shape.TextBody = shapeTextBody;
            // Each inch value is wrapped in a Unit so the library does the conversion to its own
            // position and size units.
            Unit xInch = new Unit(offsetXInches, UnitType.Inch);
            Unit yInch = new Unit(offsetYInches, UnitType.Inch);
            Unit widthInch = new Unit(widthInches, UnitType.Inch);
            Unit heightInch = new Unit(heightInches, UnitType.Inch);
            shape.ShapeProperties.Transform2D = new Transform2D();
            shape.ShapeProperties.Transform2D.Offset = new Offset(xInch, yInch);
            shape.ShapeProperties.Transform2D.Extents = new Extents(widthInch, heightInch);
            shape.ShapeProperties.PresetGeometry = new PresetGeometry(ShapeType.Rectangle);
            return shape;
        }

        public static Shape GetListShape(List<TextParagraph> paragraphs, double offsetXInches, double offsetYInches, double widthInches, double heightInches)
        {
            // The paragraphs are changed in place before the shape is built. Level2 and Level4 get
            // a hanging indent, with the indent equal to minus the left margin. Level3 gets only a
            // left margin. Every paragraph, including levels not listed, is left-aligned.
            foreach (TextParagraph paragraph in paragraphs)
            {
                if (paragraph.Level == TextIndentLevelType.Level2)
                {
                    paragraph.LeftMargin = 514350;
                    paragraph.Indent = -514350;
                }
                else if (paragraph.Level == TextIndentLevelType.Level3)
                {
                    paragraph.LeftMargin = 514350;
                }
                else if (paragraph.Level == TextIndentLevelType.Level4)
                {
                    paragraph.LeftMargin = 4350;
                    paragraph.Indent = -4350;
                }
                paragraph.Alignment = TextAlignmentType.Left;
            }
            // The adjusted paragraphs go through GetShape, so this shape also takes the next
            // ResourceCount number.
            Shape shape = GetShape(paragraphs, offsetXInches, offsetYInches, widthInches, heightInches);

            ShapeTextBody shapeTextBody = shape.TextBody;
            // The list style is attached after GetShape because GetShape does not set one. It
            // defines bullets for levels 3 to 5: a dot for level 3 and a dash for levels 4 and 5.
            shapeTextBody.TextListStyle = new TextListStyle();
            shapeTextBody.TextListStyle.ListLevel3TextStyle.TextBullet = new CharacterBullet() { Character = "•" };
            shapeTextBody.TextListStyle.ListLevel3TextStyle.HangingPunctuation = true;
            shapeTextBody.TextListStyle.ListLevel3TextStyle.Indent = 571500;

            shapeTextBody.TextListStyle.ListLevel4TextStyle.TextBullet = new CharacterBullet() { Character = "-" };
            shapeTextBody.TextListStyle.ListLevel4TextStyle.HangingPunctuation = true;
            shapeTextBody.TextListStyle.ListLevel4TextStyle.Indent = 571500;

            shapeTextBody.TextListStyle.ListLevel5TextStyle.TextBullet = new CharacterBullet() { Character = "-" };
            shapeTextBody.TextListStyle.ListLevel5TextStyle.HangingPunctuation = true;
            // Level 5 keeps a dash bullet but has an indent of 0, unlike levels 3 and 4.
            shapeTextBody.TextListStyle.ListLevel5TextStyle.Indent = 0;

            return shape;
        }

        public static TextParagraph GetTextParagraph(string text, TextAlignmentType textAlignmentType,
            int fontSize, bool isBold, bool isItalics, bool isUnderline, string colorString = "")
        {
            // The paragraph holds a single run carrying all the formatting; only the alignment is
            // set on the paragraph itself.
            TextRun textRun = GetTextRun(text, fontSize, isBold, isItalics, isUnderline, colorString);
            TextParagraph paragraph = new TextParagraph();
            paragraph.Alignment = textAlignmentType;
            paragraph.Content.Add(textRun);
            return paragraph;
        }
        public static TextRun GetTextRun(string text, int fontSize, bool isBold, bool isItalics, bool isUnderline, string color)
        {
            // The colour argument is a SetColor key, not a hex value, so an empty or unknown key
            // gives DefaultTextColor.
            Color css_color = SetColor(color);
            // The string form of the Word Color is used directly as the RgbHexColor value for the
            // slide run's solid fill.
            string hexString = css_color.ToString();
            TextRun textRun = new TextRun(text);
            textRun.FontSize = fontSize;
            textRun.Bold = isBold;
            textRun.Italic = isItalics;
            textRun.Underline = isUnderline ? TextUnderlineType.Single : TextUnderlineType.None;
            // Every run uses DefaultFontName; the fontName overload of AddRowToTable replaces this
            // afterwards.
            textRun.LatinFont = new LatinFont() { Typeface = DefaultFontName };
            RgbHexColor rgbHexColor = new RgbHexColor() { Value = hexString };
            textRun.SolidFill = new SolidFill() { ColorChoice = rgbHexColor };
            return textRun;
        }
        public static Independentsoft.Office.Drawing.Tables.Row AddRowToTable(Independentsoft.Office.Drawing.Tables.Table table, double rowHeight,
            string[] contents, TextAlignmentType[] textAlignments,
            int fontSize, bool isBold, bool isItalics, bool isUnderline, string color = "")
        {
            Independentsoft.Office.Drawing.Tables.Row row = new Independentsoft.Office.Drawing.Tables.Row();
            // The row height is taken as pixels.
            row.Height = new Unit(rowHeight, UnitType.Pixel);
            // contents and textAlignments are parallel arrays, so textAlignments must be at least
            // as long as contents or the indexing throws IndexOutOfRangeException.
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];
                TextAlignmentType textAlignmentType = textAlignments[i];
                // Each string gets its own cell from GetCell with one formatted paragraph, and the
                // row is both added to the table and returned.
                Independentsoft.Office.Drawing.Tables.Cell cell = GetCell();
                TextParagraph par = GetTextParagraph(content, textAlignmentType,
                    fontSize, isBold, isItalics, isUnderline, color);
                cell.ShapeTextBody.Paragraphs.Add(par);
                row.Cells.Add(cell);
            }
            table.Rows.Add(row);
            return row;
        }
        public static Independentsoft.Office.Drawing.Tables.Row AddRowToTable(Independentsoft.Office.Drawing.Tables.Table table, double rowHeight,
            TextParagraph[] contents, TextAlignmentType[] textAlignments,
            int fontSize, bool isBold, bool isItalics, bool isUnderline, string hexColor = "")
        {
            Independentsoft.Office.Drawing.Tables.Row row = new Independentsoft.Office.Drawing.Tables.Row();
            row.Height = new Unit(rowHeight, UnitType.Pixel);
            for (int i = 0; i < contents.Length; i++)
            {
                // The given paragraphs go into new cells as they are, keeping their own run
                // formatting. The array length rules are the same as in the string overload.
                TextParagraph par = contents[i];
                TextAlignmentType textAlignmentType = textAlignments[i];
                Independentsoft.Office.Drawing.Tables.Cell cell = GetCell();
                cell.ShapeTextBody.Paragraphs.Add(par);
                row.Cells.Add(cell);
            }
            table.Rows.Add(row);
            return row;
        }

        public static Independentsoft.Office.Drawing.Tables.Row AddRowToTable(Independentsoft.Office.Drawing.Tables.Table table, double rowHeight,
            string[] contents, TextAlignmentType[] textAlignments, string fontName,
            int fontSize, bool isBold, bool isItalics, bool isUnderline, string color)
        {
            // The row is built with the default font first, and then every run in every cell has
            // its LatinFont replaced with fontName.
            Independentsoft.Office.Drawing.Tables.Row row = AddRowToTable(table, rowHeight, contents, textAlignments, fontSize, isBold, isItalics, isUnderline, color);
            foreach (Independentsoft.Office.Drawing.Tables.Cell cell in row.Cells)
                foreach (TextParagraph par in cell.ShapeTextBody.Paragraphs)
                    foreach (TextRun run in par.Content)
                        run.LatinFont = new LatinFont() { Typeface = fontName };
            return row;
        }

        /// <summary>
        /// hexColor is written straight into the fill, unlike GetTextRun, which looks up a SetColor
        /// key. Callers must therefore pass a hex value, not a key such as "red".
        /// </summary>
        public static void SetCellTextColor(Independentsoft.Office.Drawing.Tables.Cell cell, string hexColor)
        {
            foreach (TextParagraph par in cell.ShapeTextBody.Paragraphs)
                foreach (TextRun run in par.Content)
                    run.SolidFill = new SolidFill() { ColorChoice = new RgbHexColor() { Value = hexColor } };
        }

        /// <summary>
        /// Any existing notes on the slide are replaced by a new notes slide holding the note as
        /// one plain paragraph.
        /// </summary>
        public static void AddSlideNotes(Slide slide, string note)
        {
            TextRun textRun = new TextRun(note);
            TextParagraph paragraph = new TextParagraph();
            paragraph.Content.Add(textRun);
            ShapeTextBody shapeTextBody = new ShapeTextBody();
            shapeTextBody.Paragraphs.Add(paragraph);
            slide.NotesSlide = new NotesSlide();
            slide.NotesSlide.CommonSlideData = new CommonSlideData();
            CommonSlideData common = slide.NotesSlide.CommonSlideData;
            // The shape IDs "1" to "4" are fixed and local to the notes slide, so they do not use
            // ResourceCount.
            common.ShapeTree = new GroupShape() { ID = "1", Name = "" };
            common.ShapeTree.ShapeProperties.TransformGroup2D = new TransformGroup2D();

            // The notes tree holds three placeholders: the slide image, the notes body at index 1
            // and the slide number at index 10. Only the body placeholder receives the note text.
            Shape shape1 = new Shape() { ID = "2", Name = "Slide Image Placeholder 1", Placeholder = new Independentsoft.Office.Presentation.Drawing.Placeholder() { Index = -1, Type = PlaceholderType.SliceImage } };
            Shape shape2 = new Shape() { ID = "3", Name = "Notes Placeholder 2", Placeholder = new Independentsoft.Office.Presentation.Drawing.Placeholder() { Index = 1, Type = PlaceholderType.Body } };
            Shape shape3 = new Shape() { ID = "4", Name = "Slide Number Placeholder 3", Placeholder = new Independentsoft.Office.Presentation.Drawing.Placeholder() { Index = 10, Type = PlaceholderType.SliceNumber } };

            shape1.Locking = new ShapeLocking();
            shape2.Locking = new ShapeLocking();
            shape3.Locking = new ShapeLocking();

            shape1.ShapeProperties.Transform2D = new Transform2D();
            shape2.ShapeProperties.Transform2D = new Transform2D();
            shape3.ShapeProperties.Transform2D = new Transform2D();
            // The text body built from the note is attached to the second shape, which is the body
            // placeholder.
            shape2.TextBody = shapeTextBody;
            common.ShapeTree.Elements.Add(shape1);
            common.ShapeTree.Elements.Add(shape2);
            common.ShapeTree.Elements.Add(shape3);
        }
        #endregion
    }
}
