/*
 * Builds the change section for MBSA password scans, comparing a current assessment with an older
 * one and adding one Word table per scanned IP range to the report document. AddMsbaRangesTable
 * reads the ranges and their results from both assessments and runs the differ over each range
 * pair. It then writes Deleted, Added and Changed rows (a Changed entry gets a New row and an Old
 * row) with red or bold text picked from the assessment wording. GetPortParagraph labels a single
 * port as Added or Deleted by comparing its up state across two scan records.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using NetworkDetectiveHelper;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport
    {

        /// <summary>
        /// Walks only the ranges of the current assessment, so a range scanned only in the old
        /// assessment produces no table. Each range gets a heading, a four-column table (change
        /// status, computer, IP, assessment) and then the table is handed to the page chunk
        /// manager.
        /// </summary>
        public static void AddMsbaRangesTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment, AssessmentData oldNetworkAssessment, PageChunkManager pcm)
        {
            List<string> MsbaScanRanges = networkAssessment.GetMbsaRanges();
            // Kept as a list so each current range can be looked up by exact string match below.
            List<string> OldMsbaScanRanges = oldNetworkAssessment.GetMbsaRanges();
            foreach (string range in MsbaScanRanges)
            {
                //Title table for each range
                List<Msba> results = networkAssessment.GetMbsaPasswordOutputForRange(range);

                // Each range section is a blank line, a Heading 2 naming the range, and another
                // blank line before the table.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S188", "IP Range for MBSA scan") + ": " + range, "Heading 2");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

                Table rangeTable = OfficeWordAPIUtil.BasicTable();
                // Four equal widths, one per header paragraph below; the counts must stay in step
                // with the four cells added to every data row.
                int[] cellWidths = { 25, 25, 25, 25 };
                Paragraph[] paragraphs = new Paragraph[]{
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Computer"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph("IP", HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S102", "Assessment"), HorizontalAlignmentType.Center, true, false, false)
                };

                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, cellWidths, "", rangeTable);
                //end of table title

                Boolean foundAChange = false;

                //get old scans of same range if available
                string scanRange = null;
                // A range counts as matched only when the identical string exists in the old list;
                // otherwise scanRange stays null and no Deleted or Changed-Old rows are produced
                // for it.
                if (OldMsbaScanRanges.IndexOf(range) >= 0)
                {
                    scanRange = OldMsbaScanRanges[OldMsbaScanRanges.IndexOf(range)];
                }

                if (scanRange != null)
                {
                    List<Msba> oldResults = oldNetworkAssessment.GetMbsaPasswordOutputForRange(scanRange);

                    // The differ takes both lists as object references; the loops below read
                    // DiffStatus from the entries of both lists, so they depend on this call
                    // having marked them.
                    object o = oldResults;
                    object n = results;
                    NetworkAssessmentDiffer.ApplyDifference(ref o, ref n);

                    // Deleted entries only exist in the old list, so they are found by scanning
                    // the old results rather than the current ones.
                    for (int i = 0; i < oldResults.Count; i++)
                    {

                        Msba mbsa = (Msba)oldResults[i];

                        if (mbsa.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                        {
                            string fontColor = "Black";
                            Boolean isBold = false;

                            // Severity styling, repeated for every row kind: an assessment
                            // containing "SEVERE" in any case is red and bold, one containing
                            // "POTENTIAL" is red and regular, anything else is black. For example
                            // "Potential Issue" upper-cases to "POTENTIAL ISSUE", skips the first
                            // test and becomes red, not bold.
                            if (mbsa.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                fontColor = "Red";
                                isBold = true;
                            }
                            else if (mbsa.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                fontColor = "Red";
                                isBold = false;
                            }

                            Row t = new Row();
                            Cell c1 = new Cell();
                            Cell c2 = new Cell();
                            Cell c3 = new Cell();
                            Cell c4 = new Cell();

                            t.Add(c1);
                            t.Add(c2);
                            t.Add(c3);
                            t.Add(c4);
                            // The row is attached to the table before its cells are filled; the
                            // cells are the same objects, so the text added afterwards still ends
                            // up in the table.
                            OfficeWordAPIUtil.AddRowToTable(rangeTable, t, 1);

                            c1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Deleted"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            c2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Computer, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                            c3.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Ip, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                            c4.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Assessment, HorizontalAlignmentType.Center, isBold, false, false, fontColor));

                            foundAChange = true;
                        }
                    }
                }

                //now go through results checking for new ones
                for (int i = 0; i < results.Count; i++)
                {
                    Msba mbsa = (Msba)results[i];

                    if (mbsa.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        string fontColor = "Black";
                        Boolean isBold = false;

                        if (mbsa.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            fontColor = "Red";
                            isBold = true;
                        }
                        else if (mbsa.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            fontColor = "Red";
                            isBold = false;
                        }
                        Row t = new Row();
                        Cell c1 = new Cell();
                        Cell c2 = new Cell();
                        Cell c3 = new Cell();
                        Cell c4 = new Cell();

                        t.Add(c1);
                        t.Add(c2);
                        t.Add(c3);
                        t.Add(c4);
                        OfficeWordAPIUtil.AddRowToTable(rangeTable, t, 1);
                        c1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "Added"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        c2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Computer, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Ip, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                        c4.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Assessment, HorizontalAlignmentType.Center, isBold, false, false, fontColor));

                        foundAChange = true;
                    }

                    // A Changed entry writes its current values first as Changed-New and, when an
                    // old range exists, follows it directly with a Changed-Old row so the two
                    // appear as a pair.
                    if (mbsa.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        string fontColor = "Black";
                        Boolean isBold = false;

                        if (mbsa.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                        {
                            fontColor = "Red";
                            isBold = true;
                        }
                        else if (mbsa.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                        {
                            fontColor = "Red";
                            isBold = false;
                        }

                        Row t = new Row();
                        Cell c1 = new Cell();
                        Cell c2 = new Cell();
                        Cell c3 = new Cell();
                        Cell c4 = new Cell();

                        t.Add(c1);
                        t.Add(c2);
                        t.Add(c3);
                        t.Add(c4);
                        OfficeWordAPIUtil.AddRowToTable(rangeTable, t, 1);

                        c1.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "Changed-New"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        c2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Computer, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                        c3.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Ip, HorizontalAlignmentType.Center, isBold, false, false, fontColor));
                        c4.Add(OfficeWordAPIUtil.CreateParagraph(mbsa.Assessment, HorizontalAlignmentType.Center, isBold, false, false, fontColor));

                        foundAChange = true;

                        if (scanRange != null)
                        {
                            // The old results are fetched again here and the matching old entry is
                            // located with IndexOf, which relies on the element's equality to find
                            // the counterpart of the current entry.
                            List<Msba> oldResults = oldNetworkAssessment.GetMbsaPasswordOutputForRange(scanRange);
                            Msba mbsa_old = (Msba)oldResults[oldResults.IndexOf(mbsa)];

                            // The old entry's severity is worked out separately from the new one,
                            // so the Changed-Old row's bold setting follows the old assessment
                            // text.
                            Independentsoft.Office.Word.Color color = new Independentsoft.Office.Word.Color("Black");
                            Boolean old_bold = false;

                            //NOTE: id probably be better to make the standard severity more formalized. googling for the strings "Severe" "issue" returns really bad results
                            if (mbsa_old.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                            {
                                color = new Independentsoft.Office.Word.Color("Red");
                                old_bold = true;

                            }
                            else if (mbsa_old.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                            {
                                color = new Independentsoft.Office.Word.Color("Red");
                                old_bold = false;
                            }
                            Row t2 = new Row();
                            Cell c1_2 = new Cell();
                            Cell c2_2 = new Cell();
                            Cell c3_2 = new Cell();
                            Cell c4_2 = new Cell();

                            t2.Add(c1_2);
                            t2.Add(c2_2);
                            t2.Add(c3_2);
                            t2.Add(c4_2);
                            OfficeWordAPIUtil.AddRowToTable(rangeTable, t2, 1);

                            c1_2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "Changed-Old"), HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                            c2_2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa_old.Computer, HorizontalAlignmentType.Center, old_bold, false, false, fontColor));
                            c3_2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa_old.Ip, HorizontalAlignmentType.Center, old_bold, false, false, fontColor));
                            c4_2.Add(OfficeWordAPIUtil.CreateParagraph(mbsa_old.Assessment, HorizontalAlignmentType.Center, old_bold, false, false, fontColor));

                            foundAChange = true;
                        }

                    }
                }

                // With no changes the table gets a single no-change row spanning four columns; row
                // 0 is recoloured and then removed, leaving the no-change row as the table's only
                // content.
                if (!foundAChange)
                {
                    AddNoChangeRow(rangeTable, 4);
                    OfficeWordAPIUtil.SetRowColor(rangeTable, 0, "white", "tablecolor");
                    rangeTable.Content.RemoveAt(0);
                }
                else
                {
                    // When rows exist, column 0 (the change status) of every non-header row is
                    // shaded light gray.
                    OfficeWordAPIUtil.SetColumnColorNonHeaders(rangeTable, 0, System.Drawing.Color.LightGray);
                }
                // Text size is applied after all rows exist so it covers the header, data and
                // no-change rows alike.
                OfficeWordAPIUtil.TableTextSize(rangeTable);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, rangeTable);
            }
        }


        /// <summary>
        /// Returns an empty paragraph when the port's state is the same in both records and a
        /// labelled paragraph when it differs.
        /// </summary>
        private static Paragraph GetPortParagraph(SqlScanRecord sr, SqlScanRecord oldSr, String portNumber, string fontColor)
        {
            // Truth table: up now and up before gives ""; up now but not before gives Added; down
            // now but up before gives Deleted; down in both gives "". For example a port open only
            // in the new scan yields Added.
            var modification = sr.IsPortUp(portNumber) ?
                                oldSr.IsPortUp(portNumber) ? "" : IL8NHelper._getstring(category, "S48", "Added")
                                : oldSr.IsPortUp(portNumber) ? IL8NHelper._getstring(category, "S47", "Deleted") : "";

            var paragraph = new Paragraph();
            // The label is compared with the same localized strings used to build it, so Added
            // gets "green" and Deleted gets "red" as the last argument to CreateParagraph.
            if (!string.IsNullOrEmpty(modification))
            {
                paragraph = new Paragraph();
                if (modification == IL8NHelper._getstring(category, "S48", "Added"))
                    paragraph = OfficeWordAPIUtil.CreateParagraph(modification, HorizontalAlignmentType.Left, false, false, false, "green");
                else if (modification == IL8NHelper._getstring(category, "S47", "Deleted"))
                    paragraph = OfficeWordAPIUtil.CreateParagraph(modification, HorizontalAlignmentType.Left, false, false, false, "red");
                else
                    paragraph = OfficeWordAPIUtil.CreateParagraph(modification, HorizontalAlignmentType.Left, false, false, false, "fontColor");
            }

            return paragraph;
        }
    }
}
