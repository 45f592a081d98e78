/*
 * Builds a Word report that compares per-computer login history between a newer and an older
 * assessment, grouped by domain or workgroup. GenerateAssessmentDocumentBytes wraps
 * GenerateDocument, which switches the thread culture, writes the cover and then calls
 * MainSection. MainSection diffs each domain's login histories and, for each computer, writes a
 * network table (AddComputerSection) and three logon-type sections. AddLogonTypeSection sorts the
 * diffed rows into added, deleted and changed tables, which AddLogonTypeSectionTable draws. The
 * static style and bookmark dictionary are set in GenerateDocument and read by the later calls,
 * and the PageChunkManager receives the finished chunks and the collected bookmark targets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Security.SQLite.Data;
using Color = Independentsoft.Office.Word.Color;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class LoginHistoryByComputerChanges
    {
        /// <summary>
        /// Static, so it holds the style from the most recent GenerateDocument call, and the helper
        /// methods below read it through that shared field.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Section key for every IL8NHelper lookup in this class; the third argument of each lookup
        /// is the English fallback text.
        /// </summary>
        private static string category = "LoginHistoryByComputerChanges";

        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Passes a fresh MemoryStream to GenerateDocument as its output stream and returns
        /// whatever bytes that stream holds afterwards.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData newData,
            AssessmentData oldData, PageChunkManager pcm)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, newData, oldData, pcm);
            return ms.ToArray();
        }

        /// <summary>
        /// The thread culture is changed for the duration of generation and put back at the end,
        /// whether or not generation succeeds, because the catch block swallows every exception.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData,
            AssessmentData oldData, PageChunkManager pcm)
        {
            // Saved so it can be restored at the end, since the culture is changed below for
            // number, date and string formatting during generation.
            CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These calls change the caller's style object in place, so it keeps the 81 header
            // padding and portrait setting after this method returns.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // Uses the culture stored with the newer assessment, or falls back to en-US when
                // it is null or empty. An unknown culture name throws here, and the catch below
                // handles it.
                if (string.IsNullOrEmpty(newData.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                var owau = new OfficeWordAPIUtil(theme);
                var cg = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // The section gets the shared margins and the portrait page size, which matches
                // the IsLandscape = false set above.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section wordSection = new Section();
                wordSection.PageMargins = margins;
                wordSection.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = wordSection;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                _reportStyle.SetRunDateAd(newData, false);

                // Two-line report name (suite title, then report title) that the style uses on the
                // cover.
                _reportStyle.ReportName = new List<string>()
                    { IL8NHelper._getstring(category, "S1", "Security Assessment"),
                    IL8NHelper._getstring(category, "S2", "Login History by Computer Changes") };

                _reportStyle.SetHeadersAndFooters(doc,
                    IL8NHelper._getstring(category, "S2", "Login History by Computer Changes"),
                    IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT")
                    );

                // The cover table and the page break after it make up the whole first page;
                // MainSection starts on the next page.
                _reportStyle.AddCoverTable(doc);

                // Goes through the chunk manager instead of a plain break, so the manager can
                // account for the break when the output is split.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                // Replaced on each run so bookmark targets from an earlier report do not carry
                // over. AddBookmark fills it during MainSection, and the chunk manager uses it
                // after the last chunk is saved.
                bookmarkidAndTargetDict = new Dictionary<string, string>();

                //End of first page(cover).
                MainSection(ref doc, newData, oldData, pcm);

                // Tidies the document end before the final chunk is saved.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Order matters: the last chunk must be saved before the first file is rewritten
                // with bookmark targets, because those targets can point into any chunk, including
                // this final one.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Failures are only written to the console; callers get no exception and no error
                // value.
                Console.WriteLine(ex);
            }

            // Restores the culture captured at the start.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Writes one Heading 1 section per domain that has logon events in the newer data, and
        /// under it one Heading 2 section per computer. Each computer section holds a network table
        /// and the Interactive, Remote Interactive and Network change tables. It returns without
        /// adding anything when either assessment is null.
        /// </summary>
        public static void MainSection(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            if (newData == null || oldData == null)
            {
                return;
            }

            // Both assessments are queried with the same arguments so that their domain keys can
            // be matched against each other below.
            Dictionary<string, int> newComputerIdsWhereDomainLogonEventsExist = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
            Dictionary<string, int> oldComputerIdsWhereDomainLogonEventsExist = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);

            int i = 1;

            // Each dictionary is keyed by domain or workgroup name, and each value holds the
            // LoginHistory list for that domain's computers.
            Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary = LoginHistoryByComputerChanges2.GetLoginHistoryDictionary(newData, newComputerIdsWhereDomainLogonEventsExist);
            Dictionary<string, LoginHistories> oldDomainLoginHistoryDictionary = LoginHistoryByComputerChanges2.GetLoginHistoryDictionary(oldData, oldComputerIdsWhereDomainLogonEventsExist);

            // Counts the domains present in both assessments. The table of contents is written
            // only when at least one matches; for example, new {A, B} and old {B} gives q = 1.
            int q = 0;
            foreach (string keyDomainCurrent in newDomainLoginHistoryDictionary.Keys)
            {
                if (oldDomainLoginHistoryDictionary.ContainsKey(keyDomainCurrent))
                {
                    q++;
                }
            }

            if (q > 0)
            {
                TableOfContents(doc, newData, newDomainLoginHistoryDictionary, ref i);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }
            // Reset because TableOfContents takes the counter by ref and may have advanced it;
            // section numbering starts again at 1.
            i = 1;
            // Only domains present in the newer data get a section, so a domain found only in the
            // older data is not listed.
            foreach (string domainNameCurrent in newDomainLoginHistoryDictionary.Keys)
            {
                //domains
                if (i != 1)
                {
                    // A break comes before each domain after the first, so the first domain
                    // follows the table of contents directly.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }

                // The bookmark id is the localized word for "Domain" followed by the section
                // number, for example "Domain2".
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + i.ToString(), doc, bookmarkidAndTargetDict, pcm);

                //add workgroup message or domain-specific heading 
                if (!newData.IsThisStringAWorkGroup(domainNameCurrent))
                {                                     //domain {i}
                    // Domains and workgroups get differently worded headings, both prefixed with
                    // the section number.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, $"{i} - {LoginHistoryByComputerChanges2.GetDomainColonDomainNameOrOther(domainNameCurrent)}", "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, $"{i} - {IL8NHelper._getstring(category, "S23", "Workgroup")}: {domainNameCurrent}", "Heading 1");
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int j = 1;

                LoginHistories newDomainComputerIDAndLoginHistories = newDomainLoginHistoryDictionary[domainNameCurrent];

                LoginHistories oldDomainComputerIDAndLoginHistories = new LoginHistories();
                if (oldDomainLoginHistoryDictionary.ContainsKey(domainNameCurrent))
                {
                    oldDomainComputerIDAndLoginHistories = oldDomainLoginHistoryDictionary[domainNameCurrent];
                }
                else
                {
                    // When the domain has no counterpart in the older data, there is nothing to
                    // diff. Only a notice is written, and the computers are skipped.
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(domainNameCurrent + LoginFailuresByComputerChanges2.spaceWasNotInPreviousAssessment, HorizontalAlignmentType.Center, bold: true));

                    continue;
                }
                // ApplyDifference takes its arguments as ref object, hence the boxing. The
                // DiffStatus values that AddLogonTypeSection filters on, and the GetPreviousValue
                // used for changed rows, are read after this call.
                var o1 = (object)oldDomainComputerIDAndLoginHistories;
                var n1 = (object)newDomainComputerIDAndLoginHistories;
                NetworkAssessmentDiffer.ApplyDifference(ref o1, ref n1);

                foreach (LoginHistory lh in newDomainComputerIDAndLoginHistories.LoginHistoryList)
                {
                    // Matches computers across assessments by name. SingleOrDefault throws if the
                    // older list holds two entries with the same name. A missing match becomes an
                    // empty LoginHistory, whose null row lists AddLogonTypeSection accepts.
                    LoginHistory oldLh = oldDomainComputerIDAndLoginHistories.LoginHistoryList.Where(l => l.Computer.Name == lh.Computer.Name).SingleOrDefault();
                    if (oldLh == null)
                    {
                        oldLh = new LoginHistory();
                    }

                    // Every computer after the first in a domain starts on a new page through
                    // AddPageBreakParagraphStyle. Trailing breaks are removed first and a chunk
                    // boundary is added before that page break.
                    if (j != 1)
                    {
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc); //to maintain that only 1 line will be between some text and next header.
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);                     //this is because we use a pagebreak

                        //bookmark computer
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + i.ToString() + j.ToString(), doc, bookmarkidAndTargetDict, pcm);

                        //computer name {i}
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, $"{i}.{j} - {domainNameCurrent}\\{lh.Computer.Name}", "Heading 2");
                    }
                    else
                    {
                        //bookmark computer
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + i.ToString() + j.ToString(), doc, bookmarkidAndTargetDict, pcm);

                        //computer name {i}
                        OfficeWordAPIUtil.AddParagraphStyle(doc, $"{i}.{j} - {domainNameCurrent}\\{lh.Computer.Name}", "Heading 2");
                    }

                    // Blank line between the computer heading and the network table.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    LoginHistoryByComputerChanges2.GetDiffStatuses(lh, oldLh);

                    //computer section 
                    LoginHistoryByComputerChanges.AddComputerSection(ref doc, newData, lh.Computer.Id);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Both flags start true and are passed by ref. The values HasLoginData leaves
                    // behind decide the asterisks and footnotes in every logon-type table for this
                    // computer.
                    bool has7DayDataCurrent = true;
                    bool has30DayDataCurrent = true;
                    newData.HasLoginData(lh.Computer.Id, ref has7DayDataCurrent, ref has30DayDataCurrent);
                    bool has7DayDataOld = true;
                    bool has30DayDataOld = true;
                    oldData.HasLoginData(lh.Computer.Id, ref has7DayDataOld, ref has30DayDataOld);

                    // The note appears when either side exceeds 5000 events; for example, 6000 old
                    // events and 100 new ones still show it.
                    if (newData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000 || oldData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The three logon types are always written in this order, each under its own
                    // Heading 3 and each with its own added, deleted and changed tables.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");
                    AddLogonTypeSection(ref doc, lh.InteractiveReportRows, oldLh.InteractiveReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");
                    AddLogonTypeSection(ref doc, lh.RemoteReportRows, oldLh.RemoteReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");
                    AddLogonTypeSection(ref doc, lh.NetworkReportRows, oldLh.NetworkReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);

                    j++;
                }

                // A domain whose newer history list is empty gets a single "No Changes Detected"
                // line in place of computer sections.
                if (newDomainComputerIDAndLoginHistories.LoginHistoryList.Count == 0)
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Center, bold: true));
                }
                i++;
            }
        }

        /// <summary>
        /// Writes the heading, then hands the listing to LoginHistoryByComputerChanges2. The
        /// counter passed by ref may be advanced there, which is why MainSection resets it
        /// afterwards.
        /// </summary>
        public static void TableOfContents(WordDocument doc, AssessmentData newData, Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary, ref int c)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            LoginHistoryByComputerChanges2.TableOfContentsNonmodernized(doc, newData, newDomainLoginHistoryDictionary, ref c);
        }

        /// <summary>
        /// Draws one table of login counts for rows with a single diff status. Row 1 has User plus
        /// three period cells, each spanning two columns; row 2 splits each period into Success and
        /// Failure. A starred footnote follows when the retention flags show that a window is
        /// incomplete.
        /// </summary>
        public static void AddLogonTypeSectionTable(ref WordDocument doc, List<HistoryReportRow> newReportRows, string header, Diffable.DiffStatusOptions diffStatus,
            bool has7DayDataCurrent, bool has30DayDataCurrent, bool has7DayDataOld, bool has30DayDataOld)
        {
            doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(header, HorizontalAlignmentType.Center, false, false, true));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Table table = OfficeWordAPIUtil.BasicTable();

            // Seven column widths that add up to 100: 28 for User plus six columns of 12 for the
            // Success/Failure pairs.
            int[] sizes = new int[7] { 28, 12, 12, 12, 12, 12, 12 };

            Cell[] headCells = new Cell[7];
            for (int i = 0; i < headCells.Length; i++)
                headCells[i] = new Cell();

            headCells[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "User"), HorizontalAlignmentType.Center, false, false, false, sizes[0], "");

            // The flags are checked against the side the rows come from: current data for added
            // rows, old data for deleted rows, both for changed rows. For example, a changed table
            // where only the old data lacks 7 days still stars "Past 7 Days".
            bool sevenDays = false;
            bool thirtyDays = false;

            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                sevenDays = !has7DayDataCurrent;
                thirtyDays = !has30DayDataCurrent;
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                sevenDays = !has7DayDataOld;
                thirtyDays = !has30DayDataOld;
            }
            else
            {
                sevenDays = !(has7DayDataCurrent && has7DayDataOld);
                thirtyDays = !(has30DayDataCurrent && has30DayDataOld);
            }

            // Only four cells go in the top row, but the GridSpan of 2 on each period cell makes
            // it cover all seven columns (1 + 2 + 2 + 2).
            headCells[1] = OfficeWordAPIUtil.CreateCell(
                    IL8NHelper._getstring(category, "S13", "Past 24 Hours"),
                    HorizontalAlignmentType.Left, false, false, false, sizes[1], "");
            headCells[2] = OfficeWordAPIUtil.CreateCell(
                    $"{IL8NHelper._getstring(category, "S12", "Past 7 Days")}" + (sevenDays ? $"*" : ""),
                    HorizontalAlignmentType.Left, false, false, false, sizes[1], "");
            headCells[3] = OfficeWordAPIUtil.CreateCell(
                    $"{IL8NHelper._getstring(category, "S11", "Past 30 Days")}" + (thirtyDays ? $"*" : ""),
                    HorizontalAlignmentType.Left, false, false, false, sizes[1], "");

            headCells[1].GridSpan = 2;
            headCells[2].GridSpan = 2;
            headCells[3].GridSpan = 2;

            Row headTopRow = new Row();
            for (int i = 0; i < 4; i++)
                headTopRow.Add(headCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headTopRow, 1);

            // Fresh cells for the second header row, so it does not reuse cell objects already
            // added to the top row.
            for (int i = 0; i < headCells.Length; i++)
                headCells[i] = new Cell();

            headCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, sizes[0], "");
            headCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"), HorizontalAlignmentType.Left, false, false, false, sizes[1], "");
            headCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"), HorizontalAlignmentType.Left, false, false, false, sizes[2], "");

            headCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"), HorizontalAlignmentType.Left, false, false, false, sizes[1], "");
            headCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"), HorizontalAlignmentType.Left, false, false, false, sizes[2], "");

            headCells[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Success"), HorizontalAlignmentType.Left, false, false, false, sizes[1], "");
            headCells[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failure"), HorizontalAlignmentType.Left, false, false, false, sizes[2], "");

            // The Continue merge joins this blank cell to the User cell above, so "User" appears
            // to span both header rows.
            headCells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Continue };

            Row headBottomRow = new Row();
            for (int i = 0; i < 7; i++)
                headBottomRow.Add(headCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(table, headBottomRow, 1);
            // Clears the repeat-header flag on both rows after they are added, so they appear once
            // at the top of the table rather than on every page.
            headTopRow.Header = ExtendedBoolean.False;
            headBottomRow.Header = ExtendedBoolean.False;

            Color red = new Color("Red");
            Color green = new Color("Green");

            // Sorts the caller's list in place by Username using culture-aware comparison under
            // the culture GenerateDocument set. A null Username throws here.
            newReportRows.Sort((a, b) => a.Username.CompareTo(b.Username));
            // For Deleted, the rows passed in come from the older assessment, so they are drawn
            // with the old-data flags and the false argument. For Changed, each user gets two
            // rows: the current values first, then the previous values from GetPreviousValue.
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                foreach (HistoryReportRow rowCurrent in newReportRows)
                {
                    var row = LoginHistoryByComputerChanges2.GetTableRow(rowCurrent, true, sizes, has7DayDataCurrent, has30DayDataCurrent);

                    OfficeWordAPIUtil.AddRowToTable(table, row);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                foreach (HistoryReportRow rowOld in newReportRows)
                {
                    var row = LoginHistoryByComputerChanges2.GetTableRow(rowOld, false, sizes, has7DayDataOld, has30DayDataOld);

                    OfficeWordAPIUtil.AddRowToTable(table, row);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Changed)
            {
                foreach (HistoryReportRow rowCurrent in newReportRows)
                {
                    var rowC = LoginHistoryByComputerChanges2.GetTableRow(rowCurrent, true, sizes, has7DayDataCurrent, has30DayDataCurrent);

                    // The previous value is cast straight to HistoryReportRow, so a changed row
                    // must carry a previous value of that type.
                    HistoryReportRow rowOld = (HistoryReportRow)rowCurrent.GetPreviousValue();

                    var rowO = LoginHistoryByComputerChanges2.GetTableRow(rowOld, false, sizes, has7DayDataOld, has30DayDataOld);

                    OfficeWordAPIUtil.AddRowToTable(table, rowC);
                    OfficeWordAPIUtil.AddRowToTable(table, rowO);
                }
            }

            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            // Each side records the first missing window it finds: "7" if the 7-day data is
            // missing, otherwise "30" if the 30-day data is missing. When both are missing, only
            // the 7-day case is reported.
            string curr = "";
            string old = "";
            if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Added)
            {
                if (!has7DayDataCurrent)
                {
                    curr = "7";
                }
                else if (!has30DayDataCurrent)
                {
                    curr = "30";
                }
            }

            if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                if (!has7DayDataOld)
                {
                    old = "7";
                }
                else if (!has30DayDataOld)
                {
                    old = "30";
                }
            }

            string tableNote = "";
            // When both sides are missing the same window, one generic sentence is used. Otherwise
            // separate current and previous sentences are joined. For example, a changed table
            // with curr "7" and old "" gets only the current 7-day sentence, and when both are
            // empty no note is written.
            if (curr == old)
            {
                if (curr == "7")
                {
                    tableNote = IL8NHelper._getstring(category, "S24", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (curr == "30")
                {
                    tableNote = IL8NHelper._getstring(category, "S25", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }
            else
            {
                if (curr == "7")
                {
                    tableNote = IL8NHelper._getstring(category, "S26", "Current data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation. ");
                }
                else if (curr == "30")
                {
                    tableNote = IL8NHelper._getstring(category, "S27", "Current data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation. ");
                }

                if (old == "7")
                {
                    tableNote += IL8NHelper._getstring(category, "S28", "Previous data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (old == "30")
                {
                    tableNote += IL8NHelper._getstring(category, "S29", "Previous data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }

            // The leading "* " ties the note to the asterisks added to the period headers above.
            if (!string.IsNullOrEmpty(tableNote))
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph($"* " + tableNote, HorizontalAlignmentType.Center, false, true);
                doc.Body.Add(p2);
            }
        }

        /// <summary>
        /// Sorts one logon type's rows by diff status and writes up to three tables. If none of the
        /// three groups has rows, it writes "No Changes Detected".
        /// </summary>
        public static void AddLogonTypeSection(ref WordDocument doc, List<HistoryReportRow> newReportRows, List<HistoryReportRow> oldReportRows,
            Computer computer,
            bool has7DayDataCurrent, bool has30DayDataCurrent, bool has7DayDataOld, bool has30DayDataOld)
        {
            List<HistoryReportRow> added = new List<HistoryReportRow>();
            List<HistoryReportRow> removed = new List<HistoryReportRow>();
            List<HistoryReportRow> changed = new List<HistoryReportRow>();

            // Added and changed rows are taken from the newer list, and deleted rows from the
            // older list, because a deleted row exists only in the older data. Either list may be
            // null and is then skipped.
            if (newReportRows != null)
            {
                foreach (HistoryReportRow hrr in newReportRows)
                {
                    if (hrr.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        added.Add(hrr);
                    }
                }

                foreach (HistoryReportRow hrr in newReportRows)
                {
                    if (hrr.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changed.Add(hrr);
                    }
                }
            }

            if (oldReportRows != null)
            {
                foreach (HistoryReportRow hrr in oldReportRows)
                {
                    if (hrr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        removed.Add(hrr);
                    }
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Tables are written in the order Added, Deleted, Changed, and each one only when its
            // group has rows.
            if (added.Count > 0)
            {
                LoginHistoryByComputerChanges.AddLogonTypeSectionTable(ref doc, added, IL8NHelper._getstring(category, "S16", "Added"), Diffable.DiffStatusOptions.Added,
                    has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (removed.Count > 0)
            {
                LoginHistoryByComputerChanges.AddLogonTypeSectionTable(ref doc, removed, IL8NHelper._getstring(category, "S17", "Deleted"), Diffable.DiffStatusOptions.Deleted,
                    has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (changed.Count > 0)
            {
                LoginHistoryByComputerChanges.AddLogonTypeSectionTable(ref doc, changed, IL8NHelper._getstring(category, "S18", "Changed"), Diffable.DiffStatusOptions.Changed, 
                    has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
            }

            if (added.Count == 0 && removed.Count == 0 && changed.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Center, bold: true));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Draws a three-row, two-column table (25/75 width) with labels for operating system, DNS
        /// names and IP addresses. The right border of each label cell is removed so label and
        /// value read as one line.
        /// </summary>
        public static void AddNetworkTable(ref WordDocument doc, string ipAddresses, string dnsEntries, string os)
        {
            Table table = OfficeWordAPIUtil.BasicTable();

            int[] sizes = new int[2] { 25, 75 };

            Cell osAndValue = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Operating System"), HorizontalAlignmentType.Center, true, false, false, sizes[0], "");
            osAndValue.RightBorder = new RightBorder(StandardBorderStyle.None);
            Cell osValue = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Center, false, false, false, sizes[1], "");

            Row osRow = new Row();
            osRow.Add(osAndValue);
            osRow.Add(osValue);

            Cell dnsAndValue = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "DNS Name(s)"), HorizontalAlignmentType.Center, true, false, false, sizes[0], "");
            dnsAndValue.RightBorder = new RightBorder(StandardBorderStyle.None);
            Cell dnsValue = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Center, false, false, false, sizes[1], "");

            Row dnsRow = new Row();
            dnsRow.Add(dnsAndValue);
            dnsRow.Add(dnsValue);

            Cell ipAndValue = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "IP Address(es)"), HorizontalAlignmentType.Center, true, false, false, sizes[0], "");
            ipAndValue.RightBorder = new RightBorder(StandardBorderStyle.None);
            Cell ipValue = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Center, false, false, false, sizes[1], "");

            Row ipRow = new Row();
            ipRow.Add(ipAndValue);
            ipRow.Add(ipValue);

            OfficeWordAPIUtil.AddRowToTable(table, osRow);
            OfficeWordAPIUtil.AddRowToTable(table, dnsRow);
            OfficeWordAPIUtil.AddRowToTable(table, ipRow);

            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Reads the computer's row from the computers table by id and passes its OS, DNS and IP
        /// data to AddNetworkTable. Rows[0] throws when no row has that id. The id is an int, so
        /// the concatenated query contains only digits.
        /// </summary>
        public static void AddComputerSection(ref WordDocument doc, AssessmentData data, int computerId)
        {
            DataTable computerWmiOsQuery = new DataTable();
            data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref computerWmiOsQuery);

            var computerWmiOsQueryRow = computerWmiOsQuery.Rows[0];

            string osReleaseId = "";
            // osReleaseId and displayVersion are read in try blocks and default to empty when the
            // read fails. The columns read after them are not guarded, so a failure there goes up
            // to the caller.
            try
            {
                osReleaseId = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "osReleaseId");
            }
            catch (Exception)
            {

            }

            string displayVersion = "";
            try
            {
                displayVersion = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "displayVersion");
            }
            catch (Exception)
            {

            }

            string ipAddresses = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "ipAddresses");
            string dnsEntries = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "dnsEntries");
            string os = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "os");
            string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "osVersionFromRegistry");
            string caption = SQLiteDatabase.GetStringFromDataRow(computerWmiOsQueryRow, "caption");

            // Picks one OS description from the five stored fields, and that text goes into the
            // table.
            string bestOS = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);

            // The stored DNS entry is added first in lower case when it is non-empty, then
            // GetHostnamesFromIp adds names by ref. The list is joined with ", " for display.
            var dnsEntriesList = new List<string>();
            if (dnsEntries != "")
            {
                dnsEntriesList.Add(dnsEntries.ToLower());
            }
            data.GetHostnamesFromIp(ipAddresses, ref dnsEntriesList);

            dnsEntries = String.Join(", ", dnsEntriesList.ToArray());

            AddNetworkTable(ref doc, ipAddresses, dnsEntries, bestOS);
        }

        /// <summary>
        /// Shared static map of bookmark ids to targets. GenerateDocument replaces it before each
        /// report, AddBookmark adds to it, and the chunk manager reads it after the last chunk is
        /// saved.
        /// </summary>
        private static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
    }
}
