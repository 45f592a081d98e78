/*
 * Builds a Word report of how login history changed between a new and an old network assessment,
 * grouped by domain and then by computer. GenerateDocument sets the thread culture and the shared
 * report style, adds the cover page and calls MainSection. MainSection builds a domain-keyed
 * dictionary of LoginHistories for each model and lets NetworkAssessmentDiffer.ApplyDifference set
 * diff statuses on each domain pair. It then writes a linked table of contents and one section per
 * computer. Each section has three logon-type parts, where AddLogonTypeSection splits rows into
 * Added, Deleted and Changed tables drawn by AddLogonTypeSectionTable with cells from
 * GetChangeTableCell.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using NetworkAssessment.IL8N;
using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Security.Reports
{
    /// <summary>
    /// Creates the Login History By Computer Changes report
    /// This report requires: Login History, Computer, Domain(s)
    /// Dictionary key is the domain, value is the login history collection of that domain
    /// </summary>
    public class LoginHistoryByComputerChanges
    {
        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring call in this class, together
        /// with a string id and an English text, so all labels of this report are looked up under
        /// one key.
        /// </summary>
        private static string category = "Login History By Computer Changes";

        /// <summary>
        /// Builds one right-aligned count cell for a Changed row, with the change since the
        /// previous assessment shown in brackets. A non-zero success count is green and a non-zero
        /// failure count red. A negative diff gets its minus sign from ToString, so value 5 with
        /// diff -3 reads "5 (-3)". A zero diff shows only the value. The width is passed straight
        /// through to the created cell.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Cell GetChangeTableCell(int value, int diff, int width, bool isSuccess)
        {
            Independentsoft.Office.Word.Tables.Cell cell = null;

            if (value == 0)
            {
                // A zero count is gray and shows no bracket even when the diff is not zero; for
                // example, value 0 with diff -4 shows only "0".
                cell = OfficeApiUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D
            }
            else
            {
                // diff logic is different based on success/failure
                if (isSuccess)
                {
                    // Only this case splits the text into two runs so the increase can be bold;
                    // for example, value 12 with diff 4 gives a plain "12 " followed by a bold
                    // green "(+4)".
                    if (diff > 0)
                    {
                        var p = OfficeApiUtil.CreateParagraph(value.ToString() + " ", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, new Color(System.Drawing.Color.Green));
                        OfficeApiUtil.AddRun(p, "(+" + diff.ToString() + ")", _defaultFontName, 20, true, false, false, new Color(System.Drawing.Color.Green));
                        cell = OfficeApiUtil.CreateCell(p, HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear);



                    }
                    else if (diff < 0)
                    {
                        cell = OfficeApiUtil.CreateCell(value.ToString() + " (" + diff.ToString() + ")", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.Green));
                    }
                    else
                    {
                        cell = OfficeApiUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.Green));
                    }
                }
                else
                {
                    // Failure counts use the same bracket format as success counts but stay in a
                    // single red run with no bold part.
                    if (diff > 0)
                    {
                        cell = OfficeApiUtil.CreateCell(value.ToString() + " (+" + diff.ToString() + ")", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.Red));
                    }
                    else if (diff < 0)
                    {
                        cell = OfficeApiUtil.CreateCell(value.ToString() + " (" + diff.ToString() + ")", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.Red));
                    }
                    else
                    {
                        cell = OfficeApiUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new Color(System.Drawing.Color.Red));
                    }

                }
            }

            return cell;
        }

        /// <summary>
        /// Appends a bold header paragraph and a seven-column table for one diff group of rows. Two
        /// gray header rows come first, then one data row per entry of newReportRows. For Changed
        /// rows each count is drawn with its difference from the row's previous value. For any
        /// other status the plain counts are shown, green or red when above zero and gray when
        /// zero.
        /// </summary>
        public static void AddLogonTypeSectionTable(WordDocument doc, List<HistoryReportRow> newReportRows, string header, Diffable.DiffStatusOptions diffStatus)
        {
            doc.Body.Add(OfficeApiUtil.CreateParagraph(header, HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
            OfficeApiUtil.AddEmptyParagraph(doc);

            var rowColor = System.Drawing.Color.FromArgb(213, 213, 213);//gray Header
            // Fixed layout at 100% width keeps the columns at the widths given to each cell
            // instead of sizing them to their content.
            var table = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.TableLightListAccent1);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.Layout = TableLayout.Fixed;
            // One user column plus six count columns; the widths add up to 100, and the cells
            // below pick their width from this array by column position.
            int[] widthList = { 28, 12, 12, 12, 12, 12, 12 };

            int defaultDataRowFontSize = 20;

            // A single seven-slot array is reused for both header rows and every data row; its
            // slots are replaced with new cells before each row is filled, so no Cell object is
            // added to two rows.
            var firstRowTableCells = new Independentsoft.Office.Word.Tables.Cell[7];
            for (int i = 0; i < firstRowTableCells.Length; i++)
            {
                firstRowTableCells[i] = new Independentsoft.Office.Word.Tables.Cell();
            }

            firstRowTableCells[0] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S7", "User"),
                                                           HorizontalAlignmentType.Left,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[0],
                                                           ShadingPattern.Clear);
            firstRowTableCells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Past 30 Days"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            firstRowTableCells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Past 7 Days"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            firstRowTableCells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Past 24 Hours"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            // Each period header spans two grid columns, over its Success and Failure sub-columns,
            // so the four cells of the first row cover all seven columns: 1 + 2 + 2 + 2.
            firstRowTableCells[1].GridSpan = 2;
            firstRowTableCells[2].GridSpan = 2;
            firstRowTableCells[3].GridSpan = 2;

            var firstRow = new global::Independentsoft.Office.Word.Tables.Row();
            // Only the first four slots go into the first row, because the spans already fill the
            // grid; slots 4 to 6 stay unused for this row.
            for (int h = 0; h < 4; h++)
            {
                firstRow.Add(firstRowTableCells[h]);
            }
            table.Add(firstRow);

            for (int i = 0; i < firstRowTableCells.Length; i++)
            {
                firstRowTableCells[i] = new Independentsoft.Office.Word.Tables.Cell();
            }

            firstRowTableCells[0] = OfficeApiUtil.CreateCell("",
                                                                HorizontalAlignmentType.Left,
                                                                _defaultFontName,
                                                                defaultDataRowFontSize,
                                                                false,
                                                                false,
                                                                widthList[0],
                                                                ShadingPattern.Clear);
            firstRowTableCells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            firstRowTableCells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"),
                                                          HorizontalAlignmentType.Center,
                                                          _defaultFontName,
                                                          defaultDataRowFontSize,
                                                          false,
                                                          false,
                                                          widthList[2],
                                                          ShadingPattern.Clear);
            firstRowTableCells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            firstRowTableCells[4] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"),
                                                          HorizontalAlignmentType.Center,
                                                          _defaultFontName,
                                                          defaultDataRowFontSize,
                                                          false,
                                                          false,
                                                          widthList[2],
                                                          ShadingPattern.Clear);
            firstRowTableCells[5] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"),
                                                           HorizontalAlignmentType.Center,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[1],
                                                           ShadingPattern.Clear);
            firstRowTableCells[6] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"),
                                                          HorizontalAlignmentType.Center,
                                                          _defaultFontName,
                                                          defaultDataRowFontSize,
                                                          false,
                                                          false,
                                                          widthList[2],
                                                          ShadingPattern.Clear);

            // The blank first cell of the second row is marked as a vertical-merge continuation so
            // it joins the User cell above instead of showing as a separate empty box.
            firstRowTableCells[0].VerticallyMergedCell = new VerticallyMergedCell();
            firstRowTableCells[0].VerticallyMergedCell.Type = MergeCellType.Continue;

            var rowTwo = new global::Independentsoft.Office.Word.Tables.Row();
            for (int h = 0; h < firstRowTableCells.Length; h++)
            {
                rowTwo.Add(firstRowTableCells[h]);
            }
            table.Add(rowTwo);

            // Neither header row is flagged as a Word table header row, so they are not repeated
            // when the table breaks across pages.
            firstRow.Header = global::Independentsoft.Office.ExtendedBoolean.False;
            rowTwo.Header = global::Independentsoft.Office.ExtendedBoolean.False;

            // Indices 0 and 1 are the two header rows just added; both get the light gray fill.
            OfficeApiUtil.SetRowColor(table, 0, rowColor);
            OfficeApiUtil.SetRowColor(table, 1, rowColor);

            // Named colors for non-zero counts in rows that are not Changed; Changed rows take
            // their colors from GetChangeTableCell instead.
            var red = new Color("Red");
            var green = new Color("Green");


            //Loop through the data (HistoryReportRow objs) once you determine the values then  pass to GetChangeTableCell to get the cell data
            var k = 2;
            // Rows are ordered with HistoryReportRowComparerBySuccessCount before drawing.
            // List.Sort works in place, so the caller's list keeps this order afterwards. k holds
            // the table index of the next row and starts at 2, after the two header rows.
            var comparer = new HistoryReportRowComparerBySuccessCount();
            newReportRows.Sort(comparer);
            foreach (var row in newReportRows)
            {
                for (int i = 0; i < firstRowTableCells.Length; i++)
                    firstRowTableCells[i] = new Independentsoft.Office.Word.Tables.Cell();

                // Only Changed rows are compared with a previous value; Added and Deleted rows
                // have nothing to compare against and go to the else branch.
                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // The previous row comes from GetPreviousValue, which Changed rows are
                    // expected to carry. Each difference is new minus old; for example, 10
                    // successful logins in 24 hours now against 7 before gives +3.
                    var oldRow = (HistoryReportRow)row.GetPreviousValue();
                    var sucLogin24HoursChange = row.SuccessfulLogins24Hours - oldRow.SuccessfulLogins24Hours;
                    var failLoign24HoursChange = row.FailedLogins24Hours - oldRow.FailedLogins24Hours;

                    var sucLogin7DaysChange = row.SuccessfulLogins7Days - oldRow.SuccessfulLogins7Days;
                    var failLogin7DaysChange = row.FailedLogins7Days - oldRow.FailedLogins7Days;

                    var sucLoginOverallChange = row.OverallSuccessfulLogins - oldRow.OverallSuccessfulLogins;
                    var failLoginOverallChange = row.OverallFailedLogins - oldRow.OverallFailedLogins;


                    firstRowTableCells[0] = OfficeApiUtil.CreateCell(row.Username,
                                       HorizontalAlignmentType.Left,
                                       _defaultFontName,
                                       defaultDataRowFontSize,
                                       false,
                                       false,
                                       widthList[0],
                                       ShadingPattern.Clear);
                    // Slot order follows the header rows. Slots 1 and 2 are the Past 30 Days pair,
                    // fed from the Overall counters; 3 and 4 are the 7-day pair; 5 and 6 are the
                    // 24-hour pair. Each pair puts Success before Failure. All these widths are
                    // 12, so the widthList index used does not change the layout.
                    firstRowTableCells[5] = GetChangeTableCell(row.SuccessfulLogins24Hours, sucLogin24HoursChange, widthList[1], true);
                    firstRowTableCells[6] = GetChangeTableCell(row.FailedLogins24Hours, failLoign24HoursChange, widthList[2], false);
                    firstRowTableCells[3] = GetChangeTableCell(row.SuccessfulLogins7Days, sucLogin7DaysChange, widthList[3], true);
                    firstRowTableCells[4] = GetChangeTableCell(row.FailedLogins7Days, failLogin7DaysChange, widthList[4], false);
                    firstRowTableCells[1] = GetChangeTableCell(row.OverallSuccessfulLogins, sucLoginOverallChange, widthList[5], true);
                    firstRowTableCells[2] = GetChangeTableCell(row.OverallFailedLogins, failLoginOverallChange, widthList[6], false);
                }
                else
                {
                    // Plain counts for Added or Deleted rows, using the same slot layout as the
                    // Changed branch. Any count that is not above zero falls to the gray variant.
                    firstRowTableCells[0] = OfficeApiUtil.CreateCell(row.Username,
                                                                      HorizontalAlignmentType.Left,
                                                                      _defaultFontName,
                                                                      defaultDataRowFontSize,
                                                                      false,
                                                                      false,
                                                                      widthList[0],
                                                                      ShadingPattern.Clear);
                    // A success count above zero is green; the failure counts that follow use red
                    // in the same position of their test.
                    if (row.SuccessfulLogins24Hours > 0)
                    {
                        firstRowTableCells[5] = OfficeApiUtil.CreateCell(row.SuccessfulLogins24Hours.ToString() ?? "",
                                                            HorizontalAlignmentType.Right,
                                                            _defaultFontName,
                                                            defaultDataRowFontSize,
                                                            false,
                                                            false,
                                                            widthList[1],
                                                            ShadingPattern.Clear,
                                                            green);
                    }
                    else
                    {
                        firstRowTableCells[5] = OfficeApiUtil.CreateCell(row.SuccessfulLogins24Hours.ToString() ?? "",
                                                                       HorizontalAlignmentType.Right,
                                                                       _defaultFontName,
                                                                       defaultDataRowFontSize,
                                                                       false,
                                                                       false,
                                                                       widthList[1],
                                                                       ShadingPattern.Clear,
                                                                       new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D
                    }

                    if (row.FailedLogins24Hours > 0)
                        firstRowTableCells[6] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours.ToString() ?? "",
                                                                  HorizontalAlignmentType.Right,
                                                                  _defaultFontName,
                                                                  defaultDataRowFontSize,
                                                                  false,
                                                                  false,
                                                                  widthList[2],
                                                                  ShadingPattern.Clear,
                                                                  red);
                    else
                        firstRowTableCells[6] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours.ToString() ?? "",
                                                                    HorizontalAlignmentType.Right,
                                                                    _defaultFontName,
                                                                    defaultDataRowFontSize,
                                                                    false,
                                                                    false,
                                                                    widthList[2],
                                                                    ShadingPattern.Clear,
                                                                      new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D

                    if (row.SuccessfulLogins7Days > 0)
                    {
                        firstRowTableCells[3] = OfficeApiUtil.CreateCell(row.SuccessfulLogins7Days.ToString() ?? "",
                                                            HorizontalAlignmentType.Right,
                                                            _defaultFontName,
                                                            defaultDataRowFontSize,
                                                            false,
                                                            false,
                                                            widthList[3],
                                                            ShadingPattern.Clear,
                                                            green);
                    }
                    else
                    {
                        firstRowTableCells[3] = OfficeApiUtil.CreateCell(row.SuccessfulLogins7Days.ToString() ?? "",
                                                                   HorizontalAlignmentType.Right,
                                                                   _defaultFontName,
                                                                   defaultDataRowFontSize,
                                                                   false,
                                                                   false,
                                                                   widthList[1],
                                                                   ShadingPattern.Clear,
                                                                   new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D
                    }

                    if (row.FailedLogins7Days > 0)
                        firstRowTableCells[4] = OfficeApiUtil.CreateCell(row.FailedLogins7Days.ToString() ?? "",
                                                                  HorizontalAlignmentType.Right,
                                                                  _defaultFontName,
                                                                  defaultDataRowFontSize,
                                                                  false,
                                                                  false,
                                                                  widthList[4],
                                                                  ShadingPattern.Clear,
                                                                  red);
                    else
                        firstRowTableCells[4] = OfficeApiUtil.CreateCell(row.FailedLogins7Days.ToString() ?? "",
                                                                     HorizontalAlignmentType.Right,
                                                                     _defaultFontName,
                                                                     defaultDataRowFontSize,
                                                                     false,
                                                                     false,
                                                                     widthList[4],
                                                                     ShadingPattern.Clear,
                                                                     new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D



                    if (row.OverallSuccessfulLogins > 0)
                    {
                        firstRowTableCells[1] = OfficeApiUtil.CreateCell(row.OverallSuccessfulLogins.ToString() ?? "",
                                                           HorizontalAlignmentType.Right,
                                                           _defaultFontName,
                                                           defaultDataRowFontSize,
                                                           false,
                                                           false,
                                                           widthList[5],
                                                           ShadingPattern.Clear,
                                                           green);
                    }
                    else
                    {
                        firstRowTableCells[1] = OfficeApiUtil.CreateCell(row.OverallSuccessfulLogins.ToString() ?? "",
                                                                   HorizontalAlignmentType.Right,
                                                                   _defaultFontName,
                                                                   defaultDataRowFontSize,
                                                                   false,
                                                                   false,
                                                                   widthList[1],
                                                                   ShadingPattern.Clear,
                                                                   new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D
                    }

                    if (row.OverallFailedLogins > 0)
                        firstRowTableCells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins.ToString() ?? "",
                                                          HorizontalAlignmentType.Right,
                                                          _defaultFontName,
                                                          defaultDataRowFontSize,
                                                          false,
                                                          false,
                                                          widthList[6],
                                                          ShadingPattern.Clear,
                                                          red);
                    else
                        firstRowTableCells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins.ToString() ?? "",
                                                    HorizontalAlignmentType.Right,
                                                    _defaultFontName,
                                                    defaultDataRowFontSize,
                                                    false,
                                                    false,
                                                    widthList[2],
                                                    ShadingPattern.Clear,
                                                    new Color(System.Drawing.Color.FromArgb(157, 157, 157)));//shade of gray = 9D9D9D
                }

                // Every data row receives all seven slots in order, so it lines up with the seven
                // grid columns of the second header row.
                var row2 = new global::Independentsoft.Office.Word.Tables.Row();
                for (int h = 0; h < firstRowTableCells.Length; h++)
                {
                    row2.Add(firstRowTableCells[h]);
                }
                table.Add(row2);

                // Since k counts the two header rows too, data rows start at index 2. Every odd
                // index (3, 5, 7 ...) gets a light yellow band, which covers the second, fourth
                // and further alternate data rows.
                if (k % 2 == 1)
                    OfficeApiUtil.SetRowColor(table, k, System.Drawing.Color.LightYellow);
                k++;
            }

            // The table is appended to the document body only after all of its rows are built.
            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes the diff tables for one logon type of one computer. Added and Changed rows are
        /// taken from the new list. A null list is skipped rather than searched. Rows with any
        /// other status are not shown at all.
        /// </summary>
        public static void AddLogonTypeSection(WordDocument doc, List<HistoryReportRow> newReportRows, List<HistoryReportRow> oldReportRows, Computer computer)
        {
            var addedReportRows = new List<HistoryReportRow>();
            var deletededReportRows = new List<HistoryReportRow>();
            var changedReportRows = new List<HistoryReportRow>();

            //Gets the rows that were added, deleted and Changed
            if (newReportRows != null)
            {
                foreach (HistoryReportRow row in newReportRows)
                {
                    if (row.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        addedReportRows.Add(row);
                    }
                }
                foreach (HistoryReportRow row in newReportRows)
                {
                    if (row.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changedReportRows.Add(row);
                    }
                }
            }
            // Deleted rows are looked for only in the old list, because a row removed since the
            // previous assessment exists only there. A null old list, as from a computer with no
            // previous history, yields no Deleted rows.
            if (oldReportRows != null)
            {
                foreach (HistoryReportRow row in oldReportRows)
                {
                    if (row.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deletededReportRows.Add(row);
                    }
                }
            }

            //Create the tables based on Added,Deleted and Changed for the particular computer
            if (addedReportRows.Count > 0)
            {
                // Each non-empty group gets its own table in the fixed order Added, Deleted,
                // Changed. Empty groups produce neither a header nor a table.
                AddLogonTypeSectionTable(doc, addedReportRows, IL8NHelper._getstring(category,"S16","Added"), Diffable.DiffStatusOptions.Added);
                // An empty paragraph separates consecutive tables; none follows the Changed table,
                // which is always last.
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            if (deletededReportRows.Count > 0)
            {
                AddLogonTypeSectionTable(doc, deletededReportRows, IL8NHelper._getstring(category, "S17", "Deleted"), Diffable.DiffStatusOptions.Deleted);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            if (changedReportRows.Count > 0)
            {
                AddLogonTypeSectionTable(doc, changedReportRows, IL8NHelper._getstring(category, "S18", "Changed"), Diffable.DiffStatusOptions.Changed);
            }

            //Add message that there are no changes for the logon types : Interactive, Remote Interactive and Network
            if (addedReportRows.Count == 0 && deletededReportRows.Count == 0 && changedReportRows.Count == 0)
            {
                // Shown only when no row is Added, Deleted or Changed, including when both lists
                // are null.
                doc.Body.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true));
            }


        }

        /// <summary>
        /// Maps each domain name to the LoginHistories of its computers. A null model or a null
        /// domain list yields no domain entries. Because Dictionary.Add throws on a repeated key,
        /// domain names must be distinct, and none may equal the localized Other label.
        /// </summary>
        private static Dictionary<string, LoginHistories> GetLoginHistoryDictionary(NetworkAssessmentModel data,
                                                                                   List<Computer> noDomainComputers)
        {
            var computerList = new Dictionary<string, LoginHistories>();
            // Login History Dictionary
            // Key - domain name
            // Value - login history objects
            if (data != null && data.Domains != null)
            {
                foreach (var domain in data.Domains)
                {
                    var loginHistories = GetLoginHistories(domain.Computers);
                    computerList.Add(domain.Name, loginHistories);
                }
            }

            // The Other entry is added after all domains and only for a non-empty list, so a model
            // without such computers has no Other key.
            if (noDomainComputers != null && noDomainComputers.Count > 0)
            {
                var loginHistories = GetLoginHistories(noDomainComputers);
                computerList.Add(IL8NHelper._getstring(category, "S20", "Other"), loginHistories);
            }

            return computerList;
        }

        /// <summary>
        /// Builds one LoginHistory per computer that has at least one logon event.
        /// GetLogonEventsForComputer fills three event lists through ref parameters.
        /// LoginHistoryByComputer.GetRowsForLogonEvents converts each list, and the first, second
        /// and third results go to the Interactive, Remote and Network rows in that order.
        /// </summary>
        private static LoginHistories GetLoginHistories(List<Computer> computers)
        {
            var ret = new LoginHistories();
            ret.LoginHistoryList = new List<LoginHistory>();
            foreach (var computer in computers)
            {
                //Create individual login histories for all three different kinds of events that we are reporting on (Interactive/Remote/Network).
                List<LogonEvent> overallSuccess = new List<LogonEvent>();
                // New lists are made for each computer so one computer's events never carry over
                // into the next.
                List<LogonEvent> overallIRFailure = new List<LogonEvent>();
                List<LogonEvent> overallNetworkFailure = new List<LogonEvent>();

                NetworkAssessmentModel.GetLogonEventsForComputer(computer, false,
                                                            ref overallSuccess, ref overallIRFailure, ref overallNetworkFailure);

                //convert logon events into history report rows for each table (Interactive/Remote/Network).
                SortedDictionary<string, HistoryReportRow> interactive =
                    LoginHistoryByComputer.GetRowsForLogonEvents(overallSuccess, computer);
                SortedDictionary<string, HistoryReportRow> remote =
                    LoginHistoryByComputer.GetRowsForLogonEvents(overallIRFailure, computer);
                SortedDictionary<string, HistoryReportRow> network =
                    LoginHistoryByComputer.GetRowsForLogonEvents(overallNetworkFailure, computer);

                // A computer with no events in any of the three lists is left out entirely, so it
                // gets no section and no table-of-contents entry. Its rows are built before this
                // test, so the skip only discards them.
                if (overallSuccess.Count == 0 && overallIRFailure.Count == 0 && overallNetworkFailure.Count == 0)
                    continue;

                var login = new LoginHistory();
                login.InteractiveReportRows = new List<HistoryReportRow>();
                login.RemoteReportRows = new List<HistoryReportRow>();
                login.NetworkReportRows = new List<HistoryReportRow>();


                // Rows are copied from the SortedDictionary values, so each list keeps the
                // dictionaries' key order until AddLogonTypeSectionTable sorts it.
                login.InteractiveReportRows.AddRange(interactive.Values);
                login.RemoteReportRows.AddRange(remote.Values);
                login.NetworkReportRows.AddRange(network.Values);

                login.Computer = computer;

                ret.LoginHistoryList.Add(login);
            }
            return ret;
        }

        /// <summary>
        /// Static and assigned by GenerateDocument, so every call shares one style object, and its
        /// HeaderPadding, IsLandscape and ReportName are overwritten on each run. _defaultFontName
        /// below is the font for every paragraph and cell this class creates.
        /// </summary>
        private static IReportStyle _reportStyle;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Renders into a MemoryStream and returns its contents. GenerateDocument catches
        /// exceptions and only prints them, so a failure before doc.Save leaves the stream empty.
        /// In that case the caller gets a zero-length array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel newData,NetworkAssessmentModel oldData)
        {
            var ret = new MemoryStream();
            GenerateDocument(reportStyle, ret,newData,oldData);
            return ret.ToArray();
        }
                
        /// <summary>
        /// Builds a portrait document with headers, footers and cover page, writes MainSection and
        /// saves the result to outStream. The thread culture is switched to newData.Culture, or to
        /// en-US when that is null or empty, so culture-dependent formatting such as int.ToString
        /// follows the assessment. Any exception inside the try is written to the console, and no
        /// document is saved. Examples are a null newData or a culture name that CultureInfo
        /// rejects.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            //On portrait can have 80 chars max
            //Headers and footers need 81 width
            var curCulture = Thread.CurrentThread.CurrentCulture;
            // These assignments come before the try, so a null reportStyle throws out of this
            // method instead of being caught.
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;

            try
            {
                if (String.IsNullOrEmpty(newData.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.Culture);

                var doc = new WordDocument();
                // Margins come from OfficeWordAPIUtil and the page size from the report style;
                // both are applied to the body's single section.
                Independentsoft.Office.Word.Sections.PageMargins margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section;
                section = new global::Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                StandardStyles.CreateStyles(doc);


                
                                
                // ReportName is set before SetHeadersAndFooters and AddCoverTable run on the same
                // style object.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login History by Computer Changes")};
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Login History by Computer Changes"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
               
                //Cover page
                _reportStyle.AddCoverTable(doc);
                // The page break keeps the table of contents off the cover page.
                OfficeApiUtil.AddPageBreak(doc);

                MainSection(doc, newData, oldData);
                
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Restored after the try/catch. The catch takes every Exception, so this line runs
            // whether or not generation failed.
            Thread.CurrentThread.CurrentCulture = curCulture;
        }

        /// <summary>
        /// Adds the table of contents and, for each domain and computer, the login history changes
        /// for the Interactive, Remote Interactive and Network logon types.
        /// </summary>
        /// <param name="doc">document to add the section to</param>
        /// <param name="newData">new assessment</param>
        /// <param name="oldData">old assessment</param>
        public static void MainSection(WordDocument doc, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            // If either model is null nothing is written here, leaving only the cover page in the
            // document.
            if (newData == null || oldData == null) return;

            // Computers outside Active Directory that have logon events are gathered for each
            // model; they end up under the Other key of that model's dictionary.
            List<Computer> computersNotInDomainsWithLogonEvents_New = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(newData, true);
            List<Computer> computersNotInDomainsWithLogonEvents_Old = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(oldData, true);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // count numbers the domains from 1 and feeds both the visible numbering and the
            // bookmark names.
            int count = 1;
            //Create login/history objects for both the new and old data
            var domainNewLoginHistoryDic = GetLoginHistoryDictionary(newData, computersNotInDomainsWithLogonEvents_New);
            var domainOldLoginHistoryDic = GetLoginHistoryDictionary(oldData, computersNotInDomainsWithLogonEvents_Old);

            // The first pass writes only the table of contents. Domains come from the new model's
            // dictionary, so a domain found only in the old model gets no entry. Indexing the old
            // dictionary with the same key throws KeyNotFoundException if the old model lacks that
            // domain or the Other key.
            foreach (var domainKey in domainNewLoginHistoryDic.Keys)
            {
                // The link targets a bookmark named by the localized Domain text plus the domain
                // number, for example Domain2; the body loop creates that bookmark from the same
                // text.
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), IL8NHelper._getstring(category,"S5", "Domain") + ": " + domainKey, count.ToString() + " - ", doc);

                int count2 = 1;
                var loginHistories = domainNewLoginHistoryDic[domainKey];
                var prevloginHistory = domainOldLoginHistoryDic[domainKey];

                //Mark the changes in the computers only
                object prevObj = prevloginHistory;
                object newObj = loginHistories;
                // ApplyDifference takes both sides by ref as objects and marks diff statuses on
                // the histories. The same pair is compared again in the body loop before the rows
                // are read.
                NetworkAssessmentDiffer.ApplyDifference(ref prevObj, ref newObj);

                foreach (var item in loginHistories.LoginHistoryList)
                {
                    // Computer entries link to bookmarks built from the localized User text, the
                    // domain number and the computer number. For example, the third computer of
                    // the second domain links to User23 under the label "2.3 - ". count2++ is
                    // postfix, so the label uses the value before the increment.
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "User") + count.ToString() + count2.ToString(), item.Computer.Name, count.ToString() + "." + (count2++).ToString() + " - ", doc,1440);
                }
                count++;
            }
            OfficeApiUtil.AddPageBreak(doc);
            // Reset so the body loop numbers domains exactly as the table of contents did, which
            // keeps links and bookmarks matched.
            count = 1;
            foreach (var domainKey in domainNewLoginHistoryDic.Keys)
            {
                // The table of contents already ends with a page break, so only the second and
                // later domains start with one.
                if (count != 1)
                    OfficeApiUtil.AddPageBreak(doc);

                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + count.ToString(), doc);
                OfficeApiUtil.AddParagraph(doc, count.ToString() + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domainKey, "Heading11", _defaultFontName);

                OfficeApiUtil.AddEmptyParagraph(doc, 2);

                int count2 = 1;
                var loginHistories = domainNewLoginHistoryDic[domainKey];
                var prevLoginHistories = domainOldLoginHistoryDic[domainKey];

                //Update Diff Status
                object prevObj = prevLoginHistories;
                object newObj = loginHistories;
                NetworkAssessmentDiffer.ApplyDifference(ref prevObj, ref newObj);

                // Only computers in the new history list get a section; a computer present only in
                // the old data is not written.
                foreach (var item in loginHistories.LoginHistoryList)
                {
                    // When no matching previous entry is found, this empty LoginHistory stays in
                    // place; its null row lists make AddLogonTypeSection show no Deleted rows. The
                    // match uses List.IndexOf, so it depends on how equality is defined for
                    // LoginHistory.
                    var prevLoginHistory = new LoginHistory();
                    //Previous Login history (used for the change section)
                    if (prevLoginHistories.LoginHistoryList.IndexOf(item) >= 0)
                    {
                        prevLoginHistory = prevLoginHistories.LoginHistoryList[prevLoginHistories.LoginHistoryList.IndexOf(item)];
                    }

                    // Each computer after the first in a domain starts on a new page.
                    if (count2 != 1)
                        OfficeApiUtil.AddPageBreak(doc);

                    //Each computer with login history
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + count.ToString() + count2.ToString(), doc);
                    // The bookmark just added uses the same User plus domain number plus computer
                    // number name as the table-of-contents link. Both loops must therefore number
                    // domains and computers in the same order.
                    OfficeApiUtil.AddParagraph(doc, count.ToString() + "." + count2.ToString()+ " - " + domainKey + "\\" + item.Computer.Name, "Heading11", _defaultFontName);

                    //If this computers is new, then mark the new login history as added
                    //All results will have the added color
                    if (item.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        // For a computer history marked Added, every row of all three logon types
                        // is set to Added, whatever status it had. It then appears in the Added
                        // tables only.
                        foreach (var reportRow in item.InteractiveReportRows)
                        {
                            reportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                        }
                        foreach (var reportRow in item.RemoteReportRows)
                        {
                            reportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                        }
                        foreach (var reportRow in item.NetworkReportRows)
                        {
                            reportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                        }
                    }
                    
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    // The computer's OS text is written at font size 16, followed by the network
                    // table that LoginHistoryByComputer draws for the computer.
                    OfficeApiUtil.AddParagraph(doc, item.Computer.osBestValue, HorizontalAlignmentType.Left, _defaultFontName, 16, false, false);
                    OfficeApiUtil.AddEmptyParagraph(doc);
                    LoginHistoryByComputer.AddNetworkTable(doc, item.Computer);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                   
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);
                    // The three logon types follow in a fixed order: Interactive, Remote
                    // Interactive, then Network. Each one pairs the new rows with the matching
                    // list of the previous history.
                    AddLogonTypeSection(doc, item.InteractiveReportRows, prevLoginHistory.InteractiveReportRows, item.Computer);

                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading21", _defaultFontName);
                    AddLogonTypeSection(doc, item.RemoteReportRows, prevLoginHistory.RemoteReportRows, item.Computer);
                    
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading21", _defaultFontName);
                    AddLogonTypeSection(doc, item.NetworkReportRows, prevLoginHistory.NetworkReportRows, item.Computer);

                    // count2 numbers computers within the domain and advances in step with the
                    // table-of-contents loop, so each heading's bookmark matches its link.
                    count2++;
                }
                count++;
            }
        }
    }
}
