/*
 * Builds the MBSA section of a change report: one Word table per IP range, comparing the current
 * assessment's password-scan output with the previous assessment's. For each range in the current
 * assessment it writes a heading and a four-column table, then looks up the same range in the old
 * assessment. When the range is found there, it runs the differ, which marks each record Added,
 * Changed or Deleted. Rows are written for deletions first, then additions, then changed records
 * as a new/old pair. Assessment text containing SEVERE or POTENTIAL turns a row's entity cells
 * red. A separate helper turns a port's up/down state in two scan records into a colored Added or
 * Deleted paragraph.
 */
using System;
using System.IO.Abstractions;
using System.Windows.Forms;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using System.Diagnostics;
using Utility.Profiling;
using Utility;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using System.Runtime.Remoting;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        /// <summary>
        /// The document is passed by ref because each finished table is handed on by ref to
        /// AddTableMultiOrSingleCountingColumns, together with pcm. The helper is called once per
        /// range.
        /// </summary>
        public static void AddMsbaRangesTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // Both range lists are indexed and searched with IndexOf below, so they must be
            // list-like.
            var networkMbsaRanges = networkAssessment.GetMbsaRanges();
            var oldMbsaRanges = oldNetworkAssessment.GetMbsaRanges();
            // The loop runs only over current ranges, so a range that appears only in the old
            // assessment gets no table at all.
            foreach (string mbsaRange in networkMbsaRanges)
            {
                // These are the records whose DiffStatus the differ sets further down. The
                // addition/change loop later reads those flags from this same list.
                var mbsaPasswordOutput = networkAssessment.GetMbsaPasswordOutputForRange(mbsaRange);
                // Add MBSA table
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // The localized label falls back to the given English text, and the range string
                // is appended after a colon.
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S188", "IP Range for MBSA scan") + ": " + mbsaRange, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // A fresh table is built for every range; nothing is shared between iterations.
                Table assessmentTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // There is one width per column, and all four are equal.
                int[] colWidth = new int[] { 25, 25, 25, 25 };

                // set up the table headers
                Paragraph[] headers = new Paragraph[4];
                headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
                headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Computer"), HorizontalAlignmentType.Center, true, false, false);
                headers[2] = OfficeWordAPIUtil.CreateParagraph("IP", HorizontalAlignmentType.Center, true, false, false);
                headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S102", "Assessment"), HorizontalAlignmentType.Center, true, false, false);
                // The header row is created first, so it is the first entry in the table's
                // content. The no-change branch depends on that.
                ReportModernUtil.CreateHeaderRowReportModernization(headers, colWidth, "", assessmentTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Loop through the "SQLRecord" objects for each row of the data and create new rows with the data, using the column name to set cells
                bool foundChanges = false;

                // Get the old version of the chosen MBSA range to be able to compare to what is rendered now
                string? oldMbsaRange = null;

                if (oldMbsaRanges.IndexOf(mbsaRange) >= 0)
                {
                    oldMbsaRange = oldMbsaRanges[oldMbsaRanges.IndexOf(mbsaRange)];
                }

                // Running a diff of the data displayed in the report
                if (oldMbsaRange != null)
                {
                    // old computers collection
                    var oldMbsaPasswordOutput = oldNetworkAssessment.GetMbsaPasswordOutputForRange(oldMbsaRange);

                    // comparison difference in object collections - this sets the diffStatus on computer object
                    object oldOutputObject = oldMbsaPasswordOutput;
                    object newOutputObject = mbsaPasswordOutput;
                    // The lists are boxed as object because ApplyDifference takes ref object
                    // parameters. Later code reads the flags through the original list variables,
                    // not through these boxed references.
                    NetworkAssessmentDiffer.ApplyDifference(ref oldOutputObject, ref newOutputObject);

                    // deletions
                    for (int i = 0; i < oldMbsaPasswordOutput.Count; i++)
                    {
                        // Deleted records exist only in the old list, so deletions must be read
                        // from here and not from the current output.
                        var lcr = oldMbsaPasswordOutput[i];

                        // Only records the differ marked Deleted produce a row in this loop.
                        if (lcr.DiffStatus == (Diffable.DiffStatusOptions.Deleted))
                        {
                            // default font
                            var fontColor = "Black";
                            bool fontBold = false;
                            // The check is a case-insensitive substring test, and SEVERE is tested
                            // first. So "Severe, potential exposure" renders red and bold,
                            // "Potential issue" renders red but not bold, and anything else stays
                            // black.
                            if (lcr.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                fontColor = "Red";
                                fontBold = true;
                            } else if (lcr.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                fontColor = "Red";
                                fontBold = false;
                            }

                            Row row = new Row();
                            Cell cell1 = new Cell();
                            Cell cell2 = new Cell();
                            Cell cell3 = new Cell();
                            Cell cell4 = new Cell();

                            row.Add(cell1);
                            row.Add(cell2);
                            row.Add(cell3);
                            row.Add(cell4);

                            // The row goes into the table before its cells are filled. The cells
                            // are then filled through the same cell variables that were added to
                            // the row.
                            ReportModernUtil.AddRowToTableReportModernization(assessmentTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                            // The status column uses the "tabletext" style, while the other three
                            // cells take the computed color and weight.
                            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                            cell2.Add(OfficeWordAPIUtil.CreateParagraph(lcr.Computer, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(lcr.Ip, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(lcr.Assessment, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                            // Setting this flag keeps the table from being replaced by the
                            // no-change row.
                            foundChanges = true;
                        }
                    }
                }

                // loop through computers, finding additions and changes:
                for (int i = 0; i < mbsaPasswordOutput.Count; i++)
                {
                    // Every current record is visited, but only Added and Changed records produce
                    // rows. Records with any other status are skipped.
                    Msba msba = mbsaPasswordOutput[i];
                    var fontColor = "Black";
                    bool fontBold = false;
                    if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        fontColor = "Red";
                        fontBold = true;
                    }
                    else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        fontColor = "Red";
                        fontBold = false;
                    }

                    // Additions get a single row showing the current values.
                    if (msba.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {   // additions
                        Row row = new Row();
                        Cell cell1 = new Cell();
                        Cell cell2 = new Cell();
                        Cell cell3 = new Cell();
                        Cell cell4 = new Cell();

                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        row.Add(cell4);

                        ReportModernUtil.AddRowToTableReportModernization(assessmentTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                        cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                        cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                        cell3.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                        cell4.Add(OfficeWordAPIUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, fontBold, false, false, fontColor));
                        
                        foundChanges = true;

                    }
                    else if (msba.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {   // changes

                        // New object
                        {
                            var newFontColor = "Black";
                            bool newFontBold = false;
                            // Color and weight are recomputed here from the current assessment
                            // text, using the same SEVERE/POTENTIAL rule as above.
                            if (msba.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                newFontColor = "Red";
                                newFontBold = true;
                            }
                            else if (msba.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                newFontColor = "Red";
                                newFontBold = false;
                            }

                            Row row = new Row();
                            Cell cell1 = new Cell();
                            Cell cell2 = new Cell();
                            Cell cell3 = new Cell();
                            Cell cell4 = new Cell();

                            row.Add(cell1);
                            row.Add(cell2);
                            row.Add(cell3);
                            row.Add(cell4);

                            ReportModernUtil.AddRowToTableReportModernization(assessmentTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                            cell2.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Center, newFontBold, false, false, newFontColor));
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Center, newFontBold, false, false, newFontColor));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(msba.Assessment, HorizontalAlignmentType.Center, newFontBold, false, false, newFontColor));
                            foundChanges = true;
                        }

                        // The old row can only be built when the range existed before. The differ
                        // that sets Changed runs only in that case.
                        if (oldMbsaRange != null)
                        {
                        // old object
                            var oldMbsaPasswordOutput = oldNetworkAssessment.GetMbsaPasswordOutputForRange(oldMbsaRange);
                            // IndexOf uses the Msba type's equality to find the old counterpart of
                            // the changed record. The old list is fetched again here because the
                            // earlier variable is scoped to the diff block.
                            var oldMbsa = oldMbsaPasswordOutput[oldMbsaPasswordOutput.IndexOf(msba)];

                            var oldFontColor = "Black";
                            bool oldFontBold = false;
                            // The old row is colored from the old assessment text, so a severity
                            // change shows as a difference in color between the two rows.
                            if (oldMbsa.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                oldFontColor = "Red";
                                oldFontBold = true;
                            }
                            else if (oldMbsa.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                oldFontColor = "Red";
                                oldFontBold = false;
                            }

                            Row row = new Row();
                            Cell cell1 = new Cell();
                            Cell cell2 = new Cell();
                            Cell cell3 = new Cell();
                            Cell cell4 = new Cell();

                            row.Add(cell1);
                            row.Add(cell2);
                            row.Add(cell3);
                            row.Add(cell4);

                            ReportModernUtil.AddRowToTableReportModernization(assessmentTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                            // This is the Changed-Old label, which sets the old row apart from the
                            // Changed-New row above it.
                            cell1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Justified, false, false, false, "tabletext"));
                            cell2.Add(OfficeWordAPIUtil.CreateParagraph(oldMbsa.Computer, HorizontalAlignmentType.Center, oldFontBold, false, false, oldFontColor));
                            cell3.Add(OfficeWordAPIUtil.CreateParagraph(oldMbsa.Ip, HorizontalAlignmentType.Center, oldFontBold, false, false, oldFontColor));
                            cell4.Add(OfficeWordAPIUtil.CreateParagraph(oldMbsa.Assessment, HorizontalAlignmentType.Center, oldFontBold, false, false, oldFontColor));
                            foundChanges = true;
                        }
                    }
                }



                // When there are no deletions, additions or changes, the table shows a single
                // no-change row instead of an empty grid.
                if (!foundChanges)
                {
                    // no changes were found
                    AddNoChangeRow(assessmentTable, 4);
                    // Row 0 is recolored white, and then the first content entry, the header row
                    // created above, is removed. That leaves only the four-column no-change row.
                    OfficeWordAPIUtil.SetRowColor(assessmentTable,  0, "white", "tablecolor");
                    assessmentTable.Content.RemoveAt(0);
                }
                else
                {
                    // Column 0 holds the change-status labels, and it is shaded light gray on
                    // every row except the header.
                    OfficeWordAPIUtil.SetColumnColorNonHeaders(assessmentTable, 0, System.Drawing.Color.LightGray);
                }

                // Text size is applied after all rows exist, so it reaches every cell.
                OfficeWordAPIUtil.TableTextSize(assessmentTable);
                // The table is appended to the document through the page chunk manager, once per
                // range.
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, assessmentTable);

            }
            // This trace pairs with the Start trace, bracketing the whole loop over ranges.
            Profiler.Trace("End");

        }

        /// <summary>
        /// Compares one port between the current and previous scan records. Up now and down before
        /// gives a green Added paragraph. Down now and up before gives a red Deleted paragraph. The
        /// same state in both gives an empty Paragraph.
        /// </summary>
        private static Paragraph GetPortParagraph(SqlScanRecord sr, SqlScanRecord oldSr, string portNumber, string fontColor)
        {
            // The nested conditional tests the current state first and then the old state. For
            // example, sr up and oldSr down yields Added, while both up yields an empty string.
            string changeString = (sr.IsPortUp(portNumber) ? (oldSr.IsPortUp(portNumber) ? "" : IL8NHelper._getstring(category, "S48", "Added")) : (oldSr.IsPortUp(portNumber) ? IL8NHelper._getstring(category, "S47", "Deleted") : ""));
            var paraToReturn = new Paragraph();
            if (!string.IsNullOrEmpty(changeString))
            {
                paraToReturn = new Paragraph();
                // The branch is chosen by comparing against the same localized strings used to
                // build changeString, so the color follows the label in any language.
                if (changeString == IL8NHelper._getstring(category, "S48", "Added"))
                    paraToReturn = OfficeWordAPIUtil.CreateParagraph(changeString, HorizontalAlignmentType.Justified, false, false, false, "green");
                else if (changeString == IL8NHelper._getstring(category, "S47", "Deleted"))
                    paraToReturn = OfficeWordAPIUtil.CreateParagraph(changeString, HorizontalAlignmentType.Justified, false, false, false, "red");
                else
                    paraToReturn = OfficeWordAPIUtil.CreateParagraph(changeString, HorizontalAlignmentType.Justified, false, false, false, fontColor);
            }

            // Callers always receive a Paragraph, which is blank when the port's state did not
            // change.
            return paraToReturn;
        }

    }
}
