/*
 * Writes the 10.2.4 evidence section, which covers invalid logical access attempts. For every
 * computer id from the assessment data, it loads logon events, groups them into per-account rows,
 * and sorts those rows. It keeps only accounts whose failure counts pass fixed thresholds and
 * lists them in a table with a two-row header. Account entries named in CCW_10_2_4 survey topics
 * with a response are marked with a superscript star and shown in black, and a footnote points to
 * the worksheet. If no account passes the thresholds, a single "no failures" line is written
 * instead of the table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using Utility;
using Ionic.Zip;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Security;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// 2.10.1.2 Generate audit trails of invalid logical access attempts
    /// </summary>
    public class DssSection10_2_4
    {
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Text colour for failure counts that are zero.
        /// </summary>
        public static Independentsoft.Office.Word.Color grayColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(157, 157, 157));
        /// <summary>
        /// Text colour for computer names, user names and non-zero failure counts of flagged
        /// accounts.
        /// </summary>
        public static Independentsoft.Office.Word.Color redColor = new Independentsoft.Office.Word.Color("Red");

        public static void AddReportSection(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys)
        {
            OfficeApiUtil.AddBookmark("Section2.10.1.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.10.1.2 Generate audit trails of invalid logical access attempts", "Heading41", PciEvidence._defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            Paragraph p1 = OfficeApiUtil.GetPCiDssRequirementParagraph("10.2.4", "Invalid logical access attempts.", _defaultFontName, 22);
            Paragraph para = new Paragraph();
            Paragraph p2 = OfficeApiUtil.GetPCiDssGuidanceParagraph("Malicious individuals will often perform multiple access attempts on targeted systems. Multiple invalid login attempts may be an indication of an unauthorized user's attempts to \"brute force\" or guess a password.", _defaultFontName, 22);
            OfficeApiUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p1, para, p2 });
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // =============================================================================
            // Compensating Control Worksheet
            // =============================================================================
            NetworkAssessment.Survey.Model.Survey ccw = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            // Holds topic names whose response is non-empty. They are later compared exactly
            // against "computerName - username", for example "PC01 - N/A" for an account with no
            // user name.
            List<string> computersToBypass = new List<string>();
            if (ccw != null)
            {
                List<Topic> topics = SurveyHelper.GetTopicWithId(surveys, "CCW_10_2_4");
                foreach (Topic topic in topics)
                {
                    if (String.IsNullOrEmpty(topic.Response) == false)
                    {
                        computersToBypass.Add(topic.Name);
                    }
                }
            }

            // The filter string is passed to ad.GetComputerIds as is; the loop below visits each
            // returned id.
            List<int> computerIds = ad.GetComputerIds("id > 0");

            Table tbl = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.GridTableLight);
            tbl.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
            tbl.Layout = TableLayout.AutoFit;
            int[] widths = { 28, 27, 15, 15, 15 };
            int fontSizeAsInt = 22;
            System.Drawing.Color alternateColor = System.Drawing.Color.FromArgb(213, 213, 213);
            tbl.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pixel, 50);
            tbl.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Pixel, 50);

            // The cells array is reused for both header rows and every data row. Each slot is
            // replaced with a new cell before a row is built, so no cell ends up in two rows.
            Cell[] cells = new Cell[5];
            for (int i = 0; i < cells.Length; i++) cells[i] = new Independentsoft.Office.Word.Tables.Cell();
            cells[0] = OfficeApiUtil.CreateCell("Computer", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[0], ShadingPattern.Clear);
            cells[1] = OfficeApiUtil.CreateCell("User", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[1], ShadingPattern.Clear);
            // The "Login Failures" header spans the three count columns through GridSpan = 3; its
            // width of 45 equals 15 + 15 + 15.
            cells[2] = OfficeApiUtil.CreateCell("Login Failures", HorizontalAlignmentType.Left, _defaultFontName, fontSizeAsInt, false, false, 45, ShadingPattern.Clear);
            cells[2].GridSpan = 3;
            Row r = new Independentsoft.Office.Word.Tables.Row();
            for (int i = 0; i < 3; i++) r.Add(cells[i]);
            tbl.Add(r);
            // Both header rows are marked to repeat, so they appear again on each page the table
            // spans.
            OfficeApiUtil.AddTableHeadingRowRepeat(r);

            for (int i = 0; i < cells.Length; i++) cells[i] = new Independentsoft.Office.Word.Tables.Cell();
            cells[0] = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[0], ShadingPattern.Clear);
            cells[1] = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[1], ShadingPattern.Clear);
            cells[2] = OfficeApiUtil.CreateCell("Past 30 days", HorizontalAlignmentType.Left, _defaultFontName, fontSizeAsInt, false, false, widths[2], ShadingPattern.Clear);
            cells[3] = OfficeApiUtil.CreateCell("Past 7 days", HorizontalAlignmentType.Left, _defaultFontName, fontSizeAsInt, false, false, widths[3], ShadingPattern.Clear);
            cells[4] = OfficeApiUtil.CreateCell("Past 24 hours", HorizontalAlignmentType.Left, _defaultFontName, fontSizeAsInt, false, false, widths[4], ShadingPattern.Clear);
            // The empty computer cell in the second header row is marked to continue the vertical
            // merge of the "Computer" cell above it.
            cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type= MergeCellType.Continue };
            Row r2 = new Independentsoft.Office.Word.Tables.Row();
            for (int i = 0; i < cells.Length; i++) r2.Add(cells[i]);
            tbl.Add(r2);
            OfficeApiUtil.AddTableHeadingRowRepeat(r2);


            bool containsDiscouragedComputersToBypass = false;

            foreach (int computerId in computerIds)
            {
                List<LogonEvent> successLogons = new List<LogonEvent>();
                List<LogonEvent> failLogonsOld = new List<LogonEvent>();
                List<LogonEvent> failLogonsNew = new List<LogonEvent>();
                bool inErrorState = false;

                // The method fills the lists and the error flag through ref parameters; only
                // successLogons and failLogonsOld are read afterwards.
                ad.GetLogonEventsForComputer(false, computerId, true, 
                        ref successLogons, ref failLogonsOld, ref failLogonsNew, ref inErrorState);

                Computer computer = ad.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                
                List<LogonEvent> failedLogons = new List<LogonEvent>();
                // Events from the two lists are gathered into one list. A computer with neither
                // kind of event adds no rows.
                if (successLogons.Count > 0)
                {
                    failedLogons.AddRange(successLogons);
                }
                if (failLogonsOld.Count > 0)
                {
                    failedLogons.AddRange(failLogonsOld);
                }
                
                if (failedLogons.Count > 0)
                {
                    // Events are grouped into one row per key of the sorted dictionary. The rows
                    // are copied out so that they can be re-sorted by failure count.
                    SortedDictionary<string, HistoryReportRow> rowsByAccount = AssessmentData.GetRowsForLogonEvents(failedLogons, ad);
                    List<HistoryReportRow> sortedRows = new List<HistoryReportRow>();
                    foreach(HistoryReportRow row in rowsByAccount.Values)
                    {
                        sortedRows.Add(row);
                    }
                    HistoryReportRowComparerByFailureCount comparer = new HistoryReportRowComparerByFailureCount(true, true);
                    sortedRows.Sort(comparer);
                    // Reversing after the sort lists rows in the opposite of the comparer's order.
                    sortedRows.Reverse();

                    foreach (HistoryReportRow row in sortedRows)
                    {
                        // A row qualifies if any one threshold is exceeded. For example, 50
                        // overall, 20 in 7 days and 11 in 24 hours is listed because 11 > 10,
                        // while 100, 70 and 10 are not listed because each limit is strict.
                        if (row.OverallFailedLogins > 100 ||
                            row.FailedLogins7Days > 70 ||
                            row.FailedLogins24Hours > 10)
                        {
                            for (int i = 0; i < cells.Length; i++) cells[i] = new Independentsoft.Office.Word.Tables.Cell();
                            bool isComputerSubmittedToBypass = false;
                            string username = "N/A";
                            if (String.IsNullOrEmpty(row.Username) == false)
                            {
                                username = row.Username;
                            }
                            // The match uses the exact computer name and the displayed user name,
                            // including "N/A" for an empty user name.
                            isComputerSubmittedToBypass = computersToBypass.Contains(computer.Name + " - " + username);

                            cells[0] = OfficeApiUtil.CreateCell(computer.Name, HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[0], ShadingPattern.Clear, DssSection10_2_4.redColor);
                            cells[1] = OfficeApiUtil.CreateCell(username, HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false, widths[1], ShadingPattern.Clear, DssSection10_2_4.redColor);
                            
                            // OverallFailedLogins fills the "Past 30 days" column. Each count is
                            // gray when it is zero and red otherwise.
                            if (row.OverallFailedLogins == 0)
                                cells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[2], ShadingPattern.Clear, DssSection10_2_4.grayColor);
                            else
                                cells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[2], ShadingPattern.Clear, DssSection10_2_4.redColor);

                            if (row.FailedLogins7Days == 0)
                                cells[3] = OfficeApiUtil.CreateCell(row.FailedLogins7Days.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[3], ShadingPattern.Clear, DssSection10_2_4.grayColor);
                            else
                                cells[3] = OfficeApiUtil.CreateCell(row.FailedLogins7Days.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[3], ShadingPattern.Clear, DssSection10_2_4.redColor);

                            if (row.FailedLogins24Hours == 0)
                                cells[4] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[4], ShadingPattern.Clear, DssSection10_2_4.grayColor);
                            else
                                cells[4] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours.ToString(), HorizontalAlignmentType.Right, _defaultFontName, fontSizeAsInt, false, false, widths[4], ShadingPattern.Clear, DssSection10_2_4.redColor);

                            Row r1 = new Independentsoft.Office.Word.Tables.Row();
                            for (int i = 0; i < cells.Length; i++) r1.Add(cells[i]);

                            if (isComputerSubmittedToBypass)
                            {
                                containsDiscouragedComputersToBypass = true;
                                // The same star run is appended to the first paragraph of both the
                                // computer cell and the user cell.
                                Run r3 = OfficeApiUtil.CreateRun("*", _defaultFontName, fontSizeAsInt, false, false);
                                r3.VerticalAlignment = VerticalAlignment.Superscript;
                                // If either cell's first content item is missing or is not a
                                // paragraph, the exception is swallowed and the row is added
                                // without a star.
                                try
                                {
                                    (cells[0].Content[0] as Paragraph).Add(r3);
                                    (cells[1].Content[0] as Paragraph).Add(r3);
                                }
                                catch (Exception)
                                { }
                            }

                            if (isComputerSubmittedToBypass)
                            {
                                // Bypassed accounts have the whole row turned black, replacing the
                                // red set on their cells.
                                OfficeApiUtil.SetRowTextColor(r1, "black");
                            }

                            tbl.Add(r1);
                        }
                    }
                }
            }

            // The two header rows are always present, so a count above 2 means at least one
            // account was flagged. Only then is the table styled and added.
            if (tbl.Content.Count > 2)
            {
                OfficeApiUtil.AddParagraph(doc, "Unexpected excessive login failures were detected on the following systems:", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, true, false, new Independentsoft.Office.Word.Color("red"));
                PciEvidence.ApplyBlueTableStyle(tbl, 2);
                doc.Body.Add(tbl);
                // The footnote is added only when at least one listed account carries the star.
                if (containsDiscouragedComputersToBypass)
                {
                    OfficeApiUtil.AddEmptyParagraph(doc, 1);
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, false, false);
                }
            }
            else
            {
                OfficeApiUtil.AddParagraph(doc, "No unexpected excessive login failures detected.", HorizontalAlignmentType.Center, _defaultFontName, fontSizeAsInt, true, false);
            }
        }
    }
}
