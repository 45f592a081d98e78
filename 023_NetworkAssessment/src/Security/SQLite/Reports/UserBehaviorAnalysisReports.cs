/*
 * Builds a Word report of user logon activity from the assessment's SQLite tables and writes it to
 * a file, a byte array or any stream. GenerateDocument sets the thread culture and the shared page
 * style, adds the cover and hands off to MainSection. MainSection makes two passes over the same
 * per-domain user lists: the first writes a table of contents of hyperlinks, the second writes the
 * bookmarked domain and user sections those links point to. Each user section queries counts for
 * three logon groups through GetLogonsForUserInDomainByType, which merges event rows into one
 * LogonReportRow per computer. AddUserLogonSection then renders that data as a pair of pie charts
 * followed by a colour-coded count table. Users on computers with domainId -1 form a final "No
 * Domain" group after the real domains.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Ionic.Zlib;
using MindFusion.Charting;
using MindFusion.Charting.Generator;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Security.SQLite.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Security.SQLite.Reports
{
    public class UserBehaviorAnalysisReport
    {
        /// <summary>
        /// Key prefix for every IL8NHelper._getstring lookup in this class; each call also passes
        /// an English fallback string.
        /// </summary>
        private static string category = "UserBehaviorAnalysis";

        /// <summary>
        /// Shared by all calls and replaced on every GenerateDocument run with the AssessmentData's
        /// own style object, so the padding, orientation and report name set below are written onto
        /// that object.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Font used for every paragraph, table cell and chart font built in this class.
        /// </summary>
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// FileMode.Create truncates an existing file. GenerateDocument does not rethrow, so a
        /// failed build can still leave a new, empty or partial file behind.
        /// </summary>
        public static void GenerateAssessmentFile(AssessmentData data, string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(data, stream);
            }
        }

        /// <summary>
        /// ToArray copies the stream's full contents regardless of its position, so no rewind is
        /// needed after Save.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(AssessmentData data)
        {
            MemoryStream stream = new MemoryStream();

            GenerateDocument(data, stream);

            return stream.ToArray();
        }


        /// <summary>
        /// Order matters: the culture and style are set first, then the section and styles, the
        /// headers and cover, a page break, the body, and Save last. Any exception is printed to
        /// the console and swallowed, so callers never see a failure.
        /// </summary>
        public static void GenerateDocument(AssessmentData data, Stream outStream)
        {
            // Captured before the try so it can be restored afterwards; the catch handles every
            // Exception, so the restore line always runs.
            var prevCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;
            // Portrait layout for this report; the page size below is read from the style's
            // portrait setting to match.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // A null or empty culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which the catch below absorbs, and nothing is
                // saved.
                if (String.IsNullOrEmpty(data.culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                Independentsoft.Office.Word.WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                // Margins come from the shared OfficeWordAPIUtil setting and are applied to the
                // single section that governs the whole document.
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Registers named paragraph styles such as "Heading11" and "Heading21", which
                // later AddParagraph calls refer to by name.
                StandardStyles.CreateStyles(doc);

                // Two localized lines that make up the report name; they are set before the cover
                // table is built.
                _reportStyle.ReportName = new System.Collections.Generic.List<string>
                                               {
                                                   IL8NHelper._getstring(category, "S1", "Security Assessment"),
                                                   IL8NHelper._getstring(category, "S2", "User Behavior Analysis")
                                               };

                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "User Behavior Analysis"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                _reportStyle.AddCoverTable(doc);
                // Keeps the cover on its own page, so the table of contents starts on a fresh one.
                OfficeApiUtil.AddPageBreak(doc);
                MainSection(doc, data);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = prevCulture;
        }


        /// <summary>
        /// Returns without output when data is null. Otherwise writes the table of contents and
        /// then the body; both passes must skip the same domains in the same order, or the
        /// hyperlink names no longer match the bookmark names.
        /// </summary>
        public static void MainSection(WordDocument doc, AssessmentData data)
        {
            if (data == null)
                return;

            // Real domains only; users whose computers carry domainId -1 are handled separately
            // after each loop.
            List<SqlDomain> domains = data.GetDomains();

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            //get the TOC
            int index = 1;
            // First pass: table of contents. index counts only domains that have at least one
            // user, so skipped domains leave no gap in the numbering.
            foreach (SqlDomain domain in domains)
            {
                // Each call runs a new query, and the same query is repeated in the second pass;
                // the two passes line up only if both return the same rows.
                List<String> usersWithEvents = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id);
                if (usersWithEvents.Count < 1)
                {
                    continue;
                }

                // Bookmark target is the localized "Domain" text followed by index, e.g.
                // "Domain2"; AddBookmark in the second pass builds the identical name.
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + index, IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, index + " - ", doc);
                int userIndex = 1;
                foreach (String username in usersWithEvents)
                {
                    // String concatenation runs left to right, so index 2 and userIndex 3 give the
                    // target "User23" and the label "2.3 - ". The post-increment inside the label
                    // advances userIndex after that label is built.
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "User") + index + userIndex, username, index + "." + userIndex++ + " - ", doc, 1440);
                }
                index++;
            }

            // Check if there are events without a domainId
            List<String> usersWithEventsNoDomain = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1);
            if (usersWithEventsNoDomain.Count > 0)
            {
                // Takes the next number after the last real domain; index is not incremented
                // afterwards because this group is always last.
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + index, IL8NHelper._getstring(category, "S8", "Domain: No Domain"), index + " - ", doc);
                int userIndex = 1;
                foreach (String username in usersWithEventsNoDomain)
                {
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "User") + index + userIndex, username, index + "." + userIndex++ + " - ", doc, 1440);
                }
            }
            // Ends the table-of-contents page before the first domain section.
            OfficeApiUtil.AddPageBreak(doc);
            //add the sections
            index = 1;
            foreach (SqlDomain domain in domains)
            {
                List<String> usersWithEvents = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id);
                if (usersWithEvents.Count < 1)
                {
                    continue;
                }

                // The table of contents already ended with a page break, so only domains after the
                // first need one.
                if (index != 1)
                    OfficeApiUtil.AddPageBreak(doc);

                // Must equal the hyperlink target built in the first pass for the same index.
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + index, doc);
                OfficeApiUtil.AddParagraph(doc, index + " " + IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                int userIndex = 1;
                foreach (String username in usersWithEvents)
                {
                    // The domain index is passed as computerIndex; AddUserSection uses it for the
                    // user's bookmark and number.
                    AddUserSection(doc, data, domain.name, domain.id, username, index, userIndex);
                    userIndex++;
                }


                index++;
            }

            // Add events without a domainId
            if (usersWithEventsNoDomain.Count > 0)
            {
                // index still being 1 means no real domain section was written, so the page break
                // after the table of contents is enough.
                if (index != 1)
                    OfficeApiUtil.AddPageBreak(doc);

                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + index, doc);
                OfficeApiUtil.AddParagraph(doc, index + " " + IL8NHelper._getstring(category, "S8", "Domain: No Domain"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                int userIndex = 1;
                foreach (String username in usersWithEventsNoDomain)
                {
                    // The localized "No Domain" text stands in as the domain name in each user
                    // heading, with -1 as the id to query.
                    AddUserSection(doc, data, IL8NHelper._getstring(category, "S6", "No Domain"), -1, username, index, userIndex);
                    userIndex++;
                }
            }

        }

        /// <summary>
        /// Writes one user's section: a bookmarked heading, then Interactive, Remote Interactive
        /// and Network parts in that order. computerIndex and userIndex must match the values used
        /// for the table-of-contents link.
        /// </summary>
        public static void AddUserSection(WordDocument doc, AssessmentData data, String domainName, int domainId, String userName, int computerIndex, int userIndex)
        {
            // Three separate queries, one per logon group; each returns rows keyed by upper-cased
            // computer name.
            SortedDictionary<string, LogonReportRow> eventidToComputerNameMapInteractive = GetLogonsForUserInDomainByType(data, domainId, userName, LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> eventidToComputerNameMapRemote = GetLogonsForUserInDomainByType(data, domainId, userName, LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> eventidToComputerNameMapNetwork = GetLogonsForUserInDomainByType(data, domainId, userName, LogonTypes.Network);

            // The first user follows the domain heading directly; each later user starts a new
            // page.
            if (userIndex != 1)
                OfficeApiUtil.AddPageBreak(doc);

            OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + computerIndex + userIndex, doc);
            OfficeApiUtil.AddParagraph(doc, computerIndex + "." + userIndex + " - " + domainName + "\\" + userName, "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 2);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);

            // Unlike the other two groups, this part has no empty check. A user listed only
            // because of logonType 10 events therefore gets a table with just the two header rows
            // and no charts.
            AddUserLogonSection(doc, eventidToComputerNameMapInteractive, userName);
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc,
                                       IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"),
                                       "Heading21", _defaultFontName);
            // An empty remote result prints a short notice instead of the charts and table.
            if (eventidToComputerNameMapRemote.Count > 0)
            {
                AddUserLogonSection(doc, eventidToComputerNameMapRemote, userName);
            }
            else
            {
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc,
                                           IL8NHelper._getstring(category, "S11", "No remote interactive logons found."),
                                           HorizontalAlignmentType.Left, _defaultFontName, 18,
                                           false, true);
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 2);

            OfficeApiUtil.AddParagraph(doc,
                                       IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"),
                                       "Heading21", _defaultFontName);
            // Same empty handling as the remote part, with its own notice text.
            if (eventidToComputerNameMapNetwork.Count > 0)
            {
                AddUserLogonSection(doc, eventidToComputerNameMapNetwork, userName);
            }
            else
            {
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
                OfficeApiUtil.AddParagraph(doc,
                                           IL8NHelper._getstring(category, "S13", "No network interactive logons found."),
                                           HorizontalAlignmentType.Left, _defaultFontName, 18,
                                           false, true);
            }
        }

        /// <summary>
        /// Emits the pie-chart pair first, then a table with one row per computer: a name column
        /// plus success and failure counts for 30 days, 7 days and 24 hours.
        /// </summary>
        public static void AddUserLogonSection(WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary, String key)
        {
            AddUserLogonPieCharts(doc, computerDictionary);
            // Seven columns summing to 100, with the computer column taking 40 and each count
            // column 10.
            int[] widths = { 40, 10, 10, 10, 10, 10, 10 };

            Table table = new Table(StandardBorderStyle.Single4PtBlue);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 80);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            // Rows may break across pages, so long tables flow onto following pages.
            table.CantSplit = ExtendedBoolean.False;

            //Add header
            Independentsoft.Office.Word.Tables.Row row1 = 
                OfficeApiUtil.AddRowToTable(table,
                                            new string[]
                                                {
                                                    IL8NHelper._getstring(category, "S14", "Computer"),
                                                    IL8NHelper._getstring(category, "S15", "Past 30 days"), "",
                                                    IL8NHelper._getstring(category, "S16", "Past 7 days"), "",
                                                    IL8NHelper._getstring(category, "S17", "Past 24 hours"), ""
                                                },
                                            new HorizontalAlignmentType[]
                                                {
                                                    HorizontalAlignmentType.Left,
                                                    HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                                                    HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                                                    HorizontalAlignmentType.Center, HorizontalAlignmentType.Center
                                                }, _defaultFontName, 20,
                                            false, false, widths
                                            );
            // The row is not marked as a repeating header, so the column titles appear only at the
            // top of the table.
            row1.Header = ExtendedBoolean.False;

            int i = 0;
            // Builds the grouped headings: cells 0, 1, 3 and 5 start a merge and cells 2, 4 and 6
            // join the cell before, so "Past 30 days" spans columns 1–2, "Past 7 days" 3–4 and
            // "Past 24 hours" 5–6.
            foreach (Independentsoft.Office.Word.Tables.Cell cell in row1.Content)
            {
                if(i == 0 || i == 1 || i == 3 || i == 5)
                {
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell()
                                                  {
                                                      Type = MergeCellType.First
                                                  };
                }
                else
                {
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell()
                    {
                        Type = MergeCellType.Contained
                    };
                }
                i++;
            }
            // Second header row: an empty cell under "Computer", then Success/Failure under each
            // period.
            Independentsoft.Office.Word.Tables.Row row2 =
                OfficeApiUtil.AddRowToTable(table, 
                                            new string[]{"", IL8NHelper._getstring(category, "S18", "Success"), IL8NHelper._getstring(category, "S19", "Failure"), IL8NHelper._getstring(category, "S18", "Success"), IL8NHelper._getstring(category, "S19", "Failure"), IL8NHelper._getstring(category, "S18", "Success"), IL8NHelper._getstring(category, "S19", "Failure")}, 
                                            HorizontalAlignmentType.Left, _defaultFontName, 20,
                                            false, false, widths
                );
            row2.Header = ExtendedBoolean.False;

            // Set the color of both headers
            Color col = System.Drawing.Color.FromArgb(213, 213, 213);
            // Rows 0 and 1 are the two header rows just added; both get the same light grey.
            OfficeApiUtil.SetRowColor(table, 0, col);
            OfficeApiUtil.SetRowColor(table, 1, col);

            // Counts data rows from 1 and is used only for the banding check below.
            int j = 1;
            List<LogonReportRow> logonRows = new List<LogonReportRow>();
            // The dictionary is ordered by computer name; copying into a list lets it be re-sorted
            // by success count. List.Sort is not stable, so the name order among equal counts is
            // not guaranteed to survive.
            foreach (string key2 in computerDictionary.Keys)
            {
                LogonReportRow value = computerDictionary[key2];
                logonRows.Add(value);
            }

            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            // Most successful logons first; the same comparer orders the success pie chart.
            logonRows.Sort(comparer);

            //Fill content
            foreach (LogonReportRow logonRow in logonRows)
            {
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();

                // Exactly seven cells, matching the seven header columns; every slot is replaced
                // by a CreateCell result below.
                Independentsoft.Office.Word.Tables.Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[7];
                for (int k = 0; k < cells.Length; k++) cells[k] = new Independentsoft.Office.Word.Tables.Cell();
                // A missing computer name becomes an empty cell rather than failing.
                cells[0] = OfficeApiUtil.CreateCell(logonRow.ComputerName ?? "", HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, widths[0]);
                // Success cells with a zero count get grey shading; positive counts stay plain.
                if (logonRow.OverallSuccessfulLogins > 0)
                {
                    // The widths index used per cell differs from the column position, but every
                    // count column has width 10, so the result is the same.
                    cells[1] = OfficeApiUtil.CreateCell(logonRow.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[5]);
                }
                else
                {
                    cells[1] = OfficeApiUtil.CreateCell(logonRow.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[5], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }

                // Failure cells invert the success rule: zero is shaded grey, any positive count
                // is shaded red with the first flag argument set to true.
                if (logonRow.OverallFailedLogins == 0)
                {
                    cells[2] = OfficeApiUtil.CreateCell(logonRow.OverallFailedLogins + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, false, false,
                                                        widths[6], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                else
                {
                    cells[2] = OfficeApiUtil.CreateCell(logonRow.OverallFailedLogins + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, true, false,
                                                        widths[6], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));
                }

                if (logonRow.SuccessfulLogins7Days > 0)
                {
                    cells[3] = OfficeApiUtil.CreateCell(logonRow.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[3]);
                }
                else
                {
                    cells[3] = OfficeApiUtil.CreateCell(logonRow.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[3], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }

                if (logonRow.FailedLogins7Days == 0)
                {
                    cells[4] = OfficeApiUtil.CreateCell(logonRow.FailedLogins7Days + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, false, false,
                                                        widths[4], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                else
                {
                    cells[4] = OfficeApiUtil.CreateCell(logonRow.FailedLogins7Days + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, true, false,
                                                        widths[4], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));
                }

                if (logonRow.SuccessfulLogins24Hours > 0)
                {
                    cells[5] = OfficeApiUtil.CreateCell(logonRow.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[1]);
                }
                else
                {
                    cells[5] = OfficeApiUtil.CreateCell(logonRow.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, widths[1], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }

                if (logonRow.FailedLogins24Hours == 0)
                {
                    cells[6] = OfficeApiUtil.CreateCell(logonRow.FailedLogins24Hours + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, false, false,
                                                        widths[2], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                else
                {
                    cells[6] = OfficeApiUtil.CreateCell(logonRow.FailedLogins24Hours + "",
                                                        HorizontalAlignmentType.Right, _defaultFontName, 20, true, false,
                                                        widths[2], ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));
                }

                // Cells are added in header order: computer, 30-day success/failure, 7-day
                // success/failure, 24-hour success/failure.
                for (int k = 0; k < cells.Length; k++) row.Add(cells[k]);

                table.Add(row);
                // When j is even, the table row at position j gets light yellow, giving
                // alternating bands; positions 0 and 1 are the header rows.
                if (j % 2 == 0) OfficeApiUtil.SetRowColor(table, j, Color.LightYellow);

                j++;
            }

            // The table is appended after the chart table that AddUserLogonPieCharts already
            // added.
            doc.Body.Add(table);
        }
        /// <summary>
        /// Builds a two-cell borderless table holding a success pie chart on the left and a failure
        /// pie chart on the right. Each chart shows at most five computers plus an "Other" slice
        /// for the rest.
        /// </summary>
        public static void AddUserLogonPieCharts(WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary)
        {
            // Pixel size used both to render each chart image and to place it in the paragraph.
            int width = 320;
            int height = 150;

            Dictionary<string, int> successfulLogons = new Dictionary<string, int>();
            List<LogonReportRow> sortedSuccess = new List<LogonReportRow>();
            List<LogonReportRow> sortedFailure = new List<LogonReportRow>();
            // A computer can appear in both lists; one with no logons of a kind is left out of
            // that chart.
            foreach (LogonReportRow logonRow in computerDictionary.Values)
            {
                if (logonRow.OverallSuccessfulLogins > 0)
                {
                    sortedSuccess.Add(logonRow);
                }
                if (logonRow.OverallFailedLogins > 0)
                {
                    sortedFailure.Add(logonRow);
                }
            }

            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            sortedSuccess.Sort(comparer);
            // Beyond five computers, the tail is folded into "Other". Example: success counts 50,
            // 40, 30, 20, 10, 5, 3 keep the first five and add Other = 5 + 3 = 8, giving six
            // slices.
            if (sortedSuccess.Count > 5)
            {
                try
                {
                    // The tail is copied before RemoveRange so its counts can still be summed
                    // afterwards.
                    List<LogonReportRow> eliminatedRows = new List<LogonReportRow>(sortedSuccess.GetRange(5, sortedSuccess.Count - 5));

                    sortedSuccess.RemoveRange(5, sortedSuccess.Count - 5);
                    int sum = 0;
                    foreach (LogonReportRow logonRow in eliminatedRows)
                    {
                        sum += logonRow.OverallSuccessfulLogins;
                    }
                    // The "Other" row carries only the summed success count; its failure counts
                    // stay 0.
                    sortedSuccess.Add(new LogonReportRow()
                                               {
                                                   OverallSuccessfulLogins = sum,
                                                   ComputerName = "Other"
                                               }
                                              );
                }
                catch (Exception)
                {
                }
            }
            foreach (LogonReportRow logonRow in sortedSuccess)
            {
                try
                {
                    // A duplicate computer name would throw on Add; the catch skips that entry and
                    // keeps the rest.
                    successfulLogons.Add(logonRow.ComputerName, logonRow.OverallSuccessfulLogins);
                }
                catch (Exception)
                {
                }
            }

            Dictionary<string, int> failedLogons = new Dictionary<string, int>();
            LogonReportRowComparerByFailureCount failureComparer = new LogonReportRowComparerByFailureCount();
            // The failure list is ordered by the failure comparer and then cut and summed exactly
            // as the success list above.
            sortedFailure.Sort(failureComparer);
            if (sortedFailure.Count > 5)
            {
                try
                {
                    List<LogonReportRow> eliminatedRows = new List<LogonReportRow>(sortedFailure.GetRange(5, sortedFailure.Count - 5));

                    sortedFailure.RemoveRange(5, sortedFailure.Count - 5);
                    int sum = 0;
                    foreach (LogonReportRow logonRow in eliminatedRows)
                    {
                        sum += logonRow.OverallFailedLogins;
                    }
                    sortedFailure.Add(new LogonReportRow()
                    {
                        OverallFailedLogins = sum,
                        ComputerName = "Other"
                    }
                                              );
                }
                catch (Exception)
                {
                }
            }
            foreach (LogonReportRow logonRow in sortedFailure)
            {
                // No try here, so a key clash on Add would propagate to GenerateDocument's catch
                // and stop the whole document.
                failedLogons.Add(logonRow.ComputerName, logonRow.OverallFailedLogins);
            }

            // Two equal halves, one per chart.
            int[] widths = { 50, 50 };


            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.None);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 80);
            table.Width = new Width(TableWidthUnit.Pct, 100);

            // Empty placeholders ensure the row always has two cells, even when one chart is not
            // drawn.
            Paragraph successfulPara = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            Paragraph failurePara = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            // Slice palette of eleven colours shared by both charts.
            List<Color> brushes = new List<Color> { Color.FromArgb(85, 147, 255),
                                                 Color.LightSkyBlue, 
                                                 Color.OrangeRed, 
                                                 Color.DarkBlue,
                                                 Color.Orange,
                                                 Color.Crimson,
                                                 Color.Chocolate,
                                                 Color.Beige,
                                                 Color.YellowGreen,
                                                 Color.Violet,
                                                 Color.Cyan
                                                };

            // The chart is drawn only when at least one computer has logons of that kind;
            // otherwise the empty placeholder paragraph remains.
            if (successfulLogons.Count > 0)
            {

                successfulPara =
                    OfficeApiUtil.GetParagraphFromImage(
                    StandardCharts.GetPieChart(successfulLogons, 
                                               width, height,
                                               IL8NHelper._getstring(category, "S20", "Successful Logons"), 
                                               string.Empty, 
                                               _defaultFontName, 
                                               new System.Drawing.Font(_defaultFontName, 12.0f),
                                               new System.Drawing.Font(_defaultFontName, 18.0f), 
                                               175, 5, brushes),
                                               width, height, HorizontalAlignmentType.Center);

            }
            if (failedLogons.Count > 0)
            {
                failurePara =
                    OfficeApiUtil.GetParagraphFromImage(
                    StandardCharts.GetPieChart(failedLogons, width, height, IL8NHelper._getstring(category, "S21", "Failed Logons"),
                                               string.Empty, _defaultFontName, new System.Drawing.Font(_defaultFontName, 12.0f),
                                               new System.Drawing.Font(_defaultFontName, 18.0f), 175, 5, brushes),
                                               width, height, HorizontalAlignmentType.Center);
            }

            // The success chart is aligned left and the failure chart right within the two
            // columns.
            Independentsoft.Office.Word.Tables.Row row1 =
                OfficeApiUtil.AddRowToTable(table, new Paragraph[] { successfulPara, failurePara },
                                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right },
                                            _defaultFontName, 20, false, false, widths);
            doc.Body.Add(table);
            // Spacing between the chart table and the count table that follows.
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Returns the lower-cased, sorted, distinct account names with logonType 2, 7, 10 or 11 on
        /// any computer in the given domain. Empty names and names ending in "$" are excluded;
        /// domainId -1 selects computers stored with that id.
        /// </summary>
        public static List<string> GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(AssessmentData data, int domainId)
        {
            List<String> retList = new List<String>();
            String query =
                "select distinct accountName COLLATE NOCASE from logonEvents where accountName <> '' and accountName not like '%$' and computerId in (select id from computers where domainId = " + domainId + ") and (logonType in ( 2,7,10,11)) order by accountName COLLATE NOCASE";
            DataTable ret = new DataTable();
            string error = data.db.GetDataTable(query, ref ret);
            foreach (DataRow row in ret.Rows)
            {
                String username = SQLiteDatabase.GetStringFromDataRow(row, 0);
                // Lower-casing together with the NOCASE distinct keeps one entry per name
                // regardless of how its case was stored.
                retList.Add(username.ToLower());
            }
            // Sorted again in .NET, so the final order follows the current thread culture set by
            // GenerateDocument, not SQLite's collation.
            retList.Sort();
            return retList;
        }
        /// <summary>
        /// Selects which logonType filter GetLogonsForUserInDomainByType appends to its query.
        /// </summary>
        public enum LogonTypes { Interactive, Remote, Network }
        /// <summary>
        /// Sums one user's logon events into a row per computer for one logon group, splitting
        /// success from failure by event id. Returns an empty dictionary when nothing matches.
        /// </summary>
        public static SortedDictionary<String, LogonReportRow> GetLogonsForUserInDomainByType(AssessmentData data, int domainId, String username, LogonTypes logonType)
        {
            SortedDictionary<String, LogonReportRow> retDict = new SortedDictionary<String, LogonReportRow>();

            // Single quotes are doubled so the name can sit inside the quoted SQL string literal
            // built below.
            String safeUsername = username == null ? null : username.Replace("'", "''");
            String query =
                @"select b.name, a.eventId, a.count, a.countLastDay, a.countLastWeek from logonEvents as a join computers as b on (a.computerId = b.id AND b.domainId = " +
                domainId + ") where accountName like '" + safeUsername + "' and ";
            // Interactive uses types 2, 7 and 11, Network uses 3, 8 and 9, and Remote uses 10 plus
            // rows whose logonType is the text 'empty' and whose process name ends in
            // winlogon.exe.
            if (logonType == LogonTypes.Interactive)
                query += "(logonType = 2 or logonType = 7 or logonType = 11 )";
            else if (logonType == LogonTypes.Network)
                query += "(logonType = 3 or logonType = 8 or logonType = 9)";
            else if (logonType == LogonTypes.Remote)
                query += "(logonType = 10 or (logonType = 'empty' and processName like '%winlogon.exe'))";

            DataTable ret = new DataTable();
            string error = data.db.GetDataTable(query, ref ret);

            foreach (DataRow row in ret.Rows)
            {
                // Upper-casing makes name variants that differ only by case fall into the same
                // dictionary entry.
                String computer = SQLiteDatabase.GetStringFromDataRow(row, 0).ToUpper();
                int eventid = SQLiteDatabase.GetIntFromDataRow(row, 1);
                int count = SQLiteDatabase.GetIntFromDataRow(row, 2);
                // Column 3 is countLastDay and column 4 countLastWeek, so they feed the 24-hour
                // and 7-day fields respectively.
                int count24 = SQLiteDatabase.GetIntFromDataRow(row, 3);
                int count7 = SQLiteDatabase.GetIntFromDataRow(row, 4);
                // Several rows, one per event id, can share a computer; the first creates the
                // entry and later ones add to it.
                if (!retDict.ContainsKey(computer))
                {
                    retDict.Add(computer, new LogonReportRow());
                }
                LogonReportRow logonRow = retDict[computer];
                bool failure = false;
                // Event ids 528, 540 and 4624 count as success; any other id, such as 4625, counts
                // as failure.
                if (eventid != 528 && eventid != 540 && eventid != 4624)
                {
                    failure = true;
                }
                if (failure)
                {
                    logonRow.ComputerName = computer;
                    // Counts accumulate across rows: a computer with 4624 (count 5) and 4625
                    // (count 2) ends with 5 successful and 2 failed overall.
                    logonRow.OverallFailedLogins += count;
                    logonRow.FailedLogins24Hours += count24;
                    logonRow.FailedLogins7Days += count7;
                }
                else
                {
                    logonRow.ComputerName = computer;
                    logonRow.OverallSuccessfulLogins += count;
                    logonRow.SuccessfulLogins24Hours += count24;
                    logonRow.SuccessfulLogins7Days += count7;
                }
            }

            return retDict;
        }
    }
    /// <summary>
    /// One computer's logon totals for one user and logon group: overall, 7-day and 24-hour counts
    /// for both successes and failures.
    /// </summary>
    public class LogonReportRow : Diffable
    {
        public string ComputerName { get; set; }
        public int OverallSuccessfulLogins { get; set; }
        public int SuccessfulLogins24Hours { get; set; }
        public int SuccessfulLogins7Days { get; set; }
        public int OverallFailedLogins { get; set; }
        public int FailedLogins24Hours { get; set; }
        public int FailedLogins7Days { get; set; }

        /// <summary>
        /// Names ComputerName as the property that identifies matching rows for the Diffable base.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "ComputerName" };
        }
    }
    /// <summary>
    /// Orders rows by OverallSuccessfulLogins, highest first, for both the count table and the
    /// success pie chart.
    /// </summary>
    class LogonReportRowComparerBySuccessCount : IComparer<LogonReportRow>
    {
        public int Compare(LogonReportRow x, LogonReportRow y)
        {
            // Any exception, such as one from a null argument, is caught and the rows are treated
            // as equal.
            try
            {
                // Returning -1 when x has more puts larger counts first; equal counts return 0.
                if (x.OverallSuccessfulLogins > y.OverallSuccessfulLogins)
                {
                    return -1;
                }
                else if (x.OverallSuccessfulLogins < y.OverallSuccessfulLogins)
                {
                    return 1;
                }
                return 0;
            }
            catch
            {
            }
            return 0;
        }
    }
}
