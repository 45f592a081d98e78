/*
 * Builds a Word report that compares login history per computer between a current and a previous
 * assessment, grouped by domain or workgroup. GenerateDocument sets up the page, headers and
 * cover, then MainSection collects per-domain LoginHistories for both assessments with
 * GetLoginHistoryDictionary and GetLoginHistories. It writes an optional table of contents and
 * walks each domain's computers in name order. For each computer, GetDiffStatuses tags every user
 * row as Added, Changed or Deleted. AddLogonTypeSection then renders one table per status for the
 * interactive, remote and network logon types. Bookmarks go into a static dictionary that the
 * PageChunkManager uses to rewrite cross-chunk links after the last chunk is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields.Fields;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using System.IO;
using NetworkAssessment.SQLite.Data;
using System.Drawing;
using System.Globalization;
using Utility;
using NetworkAssessment.Util;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using System.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System.Threading;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class LoginHistoryByComputerChanges2
    {
        /// <summary>
        /// Static style shared by every method in the class; GenerateDocument reassigns it on each
        /// run before anything reads it.
        /// </summary>
        static IReportStyle _reportStyle = null;
		public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Bookmark ids and their targets, filled by AddBookmark as headings are written and handed
        /// to the chunk manager at the end so links can cross chunk files; GenerateDocument
        /// replaces it with a fresh dictionary on every run.
        /// </summary>
        private static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        /// <summary>
        /// Resource category used by nearly every IL8NHelper lookup here; GetTableRow and the
        /// 5,000-event note use other categories.
        /// </summary>
        static string category = "LoginHistoryByComputerChanges";

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, SQLite.Data.AssessmentData newData, SQLite.Data.AssessmentData oldData, PageChunkManager pcm)
        {
            // GenerateDocument gets this stream as outStream; the bytes returned are whatever is
            // in it once generation finishes.
            MemoryStream mStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, mStream, newData, oldData, pcm);
            return mStream.ToArray();

        }

        /// <summary>
        /// Generates a word doc
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, SQLite.Data.AssessmentData newData, SQLite.Data.AssessmentData oldData, PageChunkManager pcm)
        {
            // case 4974 - need to set the culture for this doc generation to the culture that was used at the time of the assessment
            CultureInfo origCulture = Thread.CurrentThread.CurrentCulture;

            // The style object is stored statically and changed in place, so the caller's
            // IReportStyle leaves with these header padding and portrait settings.
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // Number and date formatting, and the culture-aware name sorts in
                // GetLoginHistories and AddLogonTypeSectionTable, follow the culture stored with
                // the current assessment; an empty value falls back to en-US.
                if (string.IsNullOrEmpty(newData.culture)) //prior version
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                // util and charts are created here but not used later in this method.
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;
                sec.PageSize = _reportStyle.GetPortraitPageSize();
                // Sets one portrait section with the shared margins; all content below is added to
                // this document until the chunk manager splits it.
                doc.Body.Section = sec;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                //Run Date and Admin User
                _reportStyle.SetRunDateAd(newData, false);
                // ReportName holds two lines, the assessment type and the report title, which the
                // style uses when it builds the cover.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login History by Computer Changes") };
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Login History by Computer Changes"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), _reportStyle, theme, "");
                _reportStyle.AddCoverTable(doc);
                // The cover ends with a chunkable break so the chunk manager can start a new file
                // after it.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // Cleared before MainSection so bookmarks from an earlier run don't reach
                // OverWriteFirstDocxWithCorrectOtherFileBookmarks.
                bookmarkidAndTargetDict = new Dictionary<string, string>();

                MainSection(ref doc, newData, oldData, pcm);
                // The trailing-table fix and SaveChunk must run after all content is added, and
                // the bookmark rewrite must come last because it needs every chunk saved and every
                // bookmark recorded.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                pcm.SaveChunk(doc);

                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Any failure is written to the console and swallowed, so the caller sees a normal
                // return; control still reaches the culture restore below.
                System.Console.WriteLine(e);
            }
            // Restores the thread's culture whether or not generation threw.
            Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Append the login history section
        /// </summary>
        public static void MainSection(ref WordDocument doc, SQLite.Data.AssessmentData newData, SQLite.Data.AssessmentData oldData, PageChunkManager pcm)
        {
            // Both assessments are needed for a comparison; with either one missing nothing is
            // added past the cover.
            if (newData == null || oldData == null)
                return;

            // These computer maps feed GetLoginHistoryDictionary, which files them under the
            // "Other" key next to the real domains.
            var newDomainComputerIds = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
            var oldDomainComputerIds = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);
            // Domain counter that numbers headings and bookmark ids; TableOfContents advances it
            // by reference, so it is reset again before the body loop.
            int dCount = 1;
            Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary = GetLoginHistoryDictionary(newData, newDomainComputerIds);
            Dictionary<string, LoginHistories> oldDomainLoginHistoryDictionary = GetLoginHistoryDictionary(oldData, oldDomainComputerIds);

            //Check if at least one domain is present in both old and current assessments
            int sameDomainExist = 0;
            // Counts the domain keys of the current assessment that the previous one also has; one
            // match is enough to print a table of contents.
            foreach (string domain in newDomainLoginHistoryDictionary.Keys)
            {
                if (oldDomainLoginHistoryDictionary.ContainsKey(domain))
                    sameDomainExist++;
            }

            if (sameDomainExist > 0)
            {
                // The TOC links to bookmarks "Domain" + n and "User" + n + m, which the loop below
                // creates with the same numbering, so both must walk the same dictionary in the
                // same order.
                TableOfContents(doc, newData, newDomainLoginHistoryDictionary, ref dCount);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }

            // Reset because TableOfContents left dCount one past the last domain.
            dCount = 1;
            foreach (string domainkey in newDomainLoginHistoryDictionary.Keys)
            {
                // Every domain after the first starts on a new page; the first follows the TOC
                // break directly.
                if (dCount != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + dCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                // Workgroups are labelled "Workgroup: name"; other keys go through
                // GetDomainColonDomainNameOrOther, which adds a "Domain: " prefix except for the
                // Other group.
                if (!newData.IsThisStringAWorkGroup(domainkey))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, dCount.ToString() + " - " + GetDomainColonDomainNameOrOther(domainkey), "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, dCount.ToString() + " - " + IL8NHelper._getstring(category, "S23", "Workgroup") + ": " + domainkey, "Heading 1");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int cCount = 1;
                LoginHistories domain1 = newDomainLoginHistoryDictionary[domainkey];
                LoginHistories domain2 = new LoginHistories();
                // A domain found only in the current assessment gets a single note and no computer
                // sections, and continue skips the dCount increment at the end of the loop.
                if (oldDomainLoginHistoryDictionary.ContainsKey(domainkey))  //case 139791/NA-1555
                {
                    domain2 = oldDomainLoginHistoryDictionary[domainkey];
                }
                else
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(domainkey + LoginFailuresByComputerChanges2.spaceWasNotInPreviousAssessment, HorizontalAlignmentType.Left, false, true, false));
                    continue;
                }

                // The two LoginHistories are boxed as object locals so they can be passed by ref
                // to the differ.
                object oldDomain = domain2;
                object newDomain = domain1;
                // This runs before the per-computer loop, which reads each LoginHistory's
                // DiffStatus; that status is never assigned in this class.
                NetworkAssessmentDiffer.ApplyDifference(ref oldDomain, ref newDomain);

                foreach (LoginHistory lh in domain1.LoginHistoryList)
                {
                    // Matches the previous computer by name within the same domain;
                    // SingleOrDefault throws if two previous computers share a name, and an empty
                    // LoginHistory stands in when there is no match.
                    LoginHistory oldLh = domain2.LoginHistoryList.Where(l => l.Computer.Name == lh.Computer.Name).SingleOrDefault();
                    if (oldLh == null)
                    {
                        oldLh = new LoginHistory();
                    }
                    // Computers after the first drop trailing breaks, start a new chunk and open
                    // their heading with a page break, so each computer begins a fresh page and
                    // chunk.
                    if (cCount != 1)
                    {
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                        // Bookmark id is "User" + domain number + computer number, e.g. domain 2,
                        // computer 3 gives "User23" with the default text, matching the TOC entry.
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + dCount.ToString() + cCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, dCount.ToString() + "." + cCount.ToString() + " - " + domainkey + "\\" + lh.Computer.Name, "Heading 2");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + dCount.ToString() + cCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, dCount.ToString() + "." + cCount.ToString() + " - " + domainkey + "\\" + lh.Computer.Name, "Heading 2");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Row statuses must be set before AddLogonTypeSection, which groups rows by
                    // DiffStatus and reads the previous values set here.
                    GetDiffStatuses(lh, oldLh);
                    AddComputerSection(ref doc, newData, lh.Computer.Id);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // Both flags start true and HasLoginData may clear them when audit data does
                    // not reach back 7 or 30 days; they drive the asterisks, dash cells and footer
                    // warnings.
                    bool has7DayDataCurrent = true;
                    bool has30DayDataCurrent = true;
                    newData.HasLoginData(lh.Computer.Id, ref has7DayDataCurrent, ref has30DayDataCurrent);

                    bool has7DayDataOld = true;
                    bool has30DayDataOld = true;
                    // Looked up by the current computer's id in the previous assessment, so the
                    // old flags depend on the computer keeping the same id in both databases.
                    oldData.HasLoginData(lh.Computer.Id, ref has7DayDataOld, ref has30DayDataOld);

                    // If either assessment has more than 5,000 logon events for this computer, a
                    // note says only the most recent 5,000 are analyzed.
                    if (newData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000 ||
                        oldData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring(@"LoginHistoryByComputerReport", @"S46", @"Only the 5,000 most recent events are analyzed."));
                    }
                    
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");
                    // One call per logon type, each pairing the current and previous rows of that
                    // type; oldLh's lists may be null when no previous computer matched, which
                    // AddLogonTypeSection allows for.
                    AddLogonTypeSection(ref doc, lh.InteractiveReportRows, oldLh.InteractiveReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");
                    AddLogonTypeSection(ref doc, lh.RemoteReportRows, oldLh.RemoteReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");
                    AddLogonTypeSection(ref doc, lh.NetworkReportRows, oldLh.NetworkReportRows, lh.Computer, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);

                    cCount++;
                }
                //report changes
                if (domain1.LoginHistoryList.Count == 0)
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Left, false, true, false));
                }
                dCount++;
            }
        }

        /// <summary>
        /// Writes the table of contents and advances dCount by reference once per domain, so the
        /// caller must reset it before numbering the body.
        /// </summary>
        public static void TableOfContents(WordDocument doc, SQLite.Data.AssessmentData newData, Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary, ref int dCount)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Modern reports hand the domain link and its computer rows to ReportModernUtil in one
            // call; otherwise links are written one per line.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                foreach (string domainkey in newDomainLoginHistoryDictionary.Keys)
                {
                    // Computer numbers restart at 1 in each domain.
                    int cCount = 1;  // number for the computer in the TOC - reset to 1 with each new domain

                    LoginHistories cur_histories = newDomainLoginHistoryDictionary[domainkey];
                    List<KeyValuePair<string, string>> rows2 = new List<KeyValuePair<string, string>>();
                    foreach (LoginHistory lh in cur_histories.LoginHistoryList)
                    {
                        // Arguments are evaluated left to right, so the bookmark id sees cCount
                        // before the increment inside string.Format; e.g. dCount 2 and cCount 3
                        // give ("User23", "2.3 name"), and cCount becomes 4.
                        rows2.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S5", "User") + dCount.ToString() + cCount.ToString(), string.Format("{0}.{1} {2}", dCount, cCount++, lh.Computer.Name)));
                    }

                    if (!newData.IsThisStringAWorkGroup(domainkey))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S7", "Domain") + dCount.ToString(),
                            GetDomainColonDomainNameOrOther(domainkey),
                            dCount,
                            doc,
                            rows2);
                    }
                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(
                            IL8NHelper._getstring(category, "S7", "Domain") + dCount.ToString(),
                            IL8NHelper._getstring(category, "S23", "Workgroup") + ": " + domainkey,
                            dCount,
                            doc,
                            rows2);
                    }
                    // The counter advances for every key here, while MainSection skips its
                    // increment for domains that are missing from the previous assessment.
                    dCount++;
                }
            }
            else
            {
                // Same numbering, with each link written separately.
                TableOfContentsNonmodernized(doc, newData, newDomainLoginHistoryDictionary, ref dCount);
            }
        }

        public static void TableOfContentsNonmodernized(WordDocument doc, SQLite.Data.AssessmentData newData, Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary, ref int dCount)
        {
            foreach (string domainkey in newDomainLoginHistoryDictionary.Keys)
            {
                if (!newData.IsThisStringAWorkGroup(domainkey))
                {
                    // Domain link text is prefixed with "n - "; its target is the same "Domain" +
                    // n bookmark MainSection creates.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + dCount.ToString(), GetDomainColonDomainNameOrOther(domainkey), dCount.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + dCount.ToString(), IL8NHelper._getstring(category, "S23", "Workgroup") + ": " + domainkey, dCount.ToString() + " - ", doc);
                }
                int cCount = 1;
                LoginHistories domain1 = newDomainLoginHistoryDictionary[domainkey];
                foreach (LoginHistory lh in domain1.LoginHistoryList)
                {
                    // Computer entries read "n.m - name" and point at "User" + n + m; the trailing
                    // 1 is an extra argument only these computer links pass.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "User") + dCount.ToString() + cCount.ToString(), lh.Computer.Name, dCount.ToString() + "." + (cCount++).ToString() + " - ", doc, 1);
                }
                dCount++;
            }
        }

        /// <summary>
        /// Renders one titled table for the rows of a single diff status: a two-row header, then
        /// one row per user (two per user for Changed), then an optional footnote about missing 7-
        /// or 30-day data.
        /// </summary>
        public static void AddLogonTypeSectionTable(ref WordDocument doc, List<HistoryReportRow> newReportRows, string header, Diffable.DiffStatusOptions diffStatus, bool has7DayDataCurrent, bool has30DayDataCurrent, bool has7DayDataOld, bool has30DayDataOld)
        {
            doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(header, HorizontalAlignmentType.Left, false, false, true));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //Header content
            WordTable table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Column widths in percent, user column first, then six count columns; they total 100.
            int[] pctWidth = new int[] { 28, 12, 12, 12, 12, 12, 12 };

            // Seven cells are prepared, but the first header row uses only four: the user cell
            // plus three period cells that each span two columns.
            Cell[] cells = new Cell[7];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = new Cell();
            cells[0] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S5", "User"),
                HorizontalAlignmentType.Left,
                false, false, false, pctWidth[0], "center");

            //set the headers depending on what's present in the assessment
            bool use7DayHeader = false;
            bool use30DayHeader = false;
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                use7DayHeader = !has7DayDataCurrent;
                use30DayHeader = !has30DayDataCurrent;
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                use7DayHeader = !has7DayDataOld;
                use30DayHeader = !has30DayDataOld;
            }
            else
            {
                // For Changed rows a missing window in either assessment marks the header, e.g.
                // has7DayDataCurrent true and has7DayDataOld false gives "Past 7 Days*".
                use7DayHeader = (!has7DayDataCurrent ||!has7DayDataOld);
                use30DayHeader = (!has30DayDataCurrent ||!has30DayDataOld);
            }

            cells[1] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S13", "Past 24 Hours"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            cells[2] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S12", "Past 7 Days") + (use7DayHeader?"*":""),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            cells[3] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S11", "Past 30 Days") + (use30DayHeader ? "*" : ""),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            // Each period heading spans its Success and Failure columns, so the 1 + 3×2 cells of
            // the first row line up with the 7 cells of the second.
            cells[1].GridSpan = 2;
            cells[2].GridSpan = 2;
            cells[3].GridSpan = 2;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // In modern mode the first-row cells start vertical merges; the second row's user
                // cell continues the merge so "User" spans both header rows.
                cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                cells[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                cells[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
                cells[3].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
            }

            Row header1 = new Row();
            for (int i = 0; i < 4; i++) header1.Add(cells[i]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, header1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);

            // Cells are replaced with fresh instances so the second row doesn't reuse cells
            // already placed in the first.
            for (int i = 0; i < cells.Length; i++)
                cells[i] = new Cell();

            cells[0] = OfficeWordAPIUtil.CreateCell(
                "",
                HorizontalAlignmentType.Left,
                false, false, false, pctWidth[0], "");
            cells[1] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S14", "Success"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            cells[2] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S15", "Failure"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[2], "");
            cells[3] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S14", "Success"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            cells[4] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S15", "Failure"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[2], "");
            cells[5] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S14", "Success"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[1], "");
            cells[6] = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(category, "S15", "Failure"),
                HorizontalAlignmentType.Center,
                false, false, false, pctWidth[2], "");
            // Set outside the modern-mode check, so the blank user cell is marked as a merge
            // continuation in every mode.
            cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

            Row header2 = new Row();
            for (int i = 0; i < cells.Length; i++) header2.Add(cells[i]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, header2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);
            // Both rows are added as header rows and then have their Header flag switched off
            // after insertion.
            header1.Header = ExtendedBoolean.False;
            header2.Header = ExtendedBoolean.False;

            // These two colours are not used below; cell colouring goes through the style names
            // chosen in GetTableCell.
            Independentsoft.Office.Word.Color red = new Independentsoft.Office.Word.Color("Red");
            Independentsoft.Office.Word.Color green = new Independentsoft.Office.Word.Color("Green");
            //start first chapter
            newReportRows.Sort(((HistoryReportRow a, HistoryReportRow b) => { return a.Username.CompareTo(b.Username); }));
            
            // Added rows show current counts, Deleted rows show previous counts, and Changed rows
            // show the current row followed by the previous one.
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                foreach (HistoryReportRow obj in newReportRows)
                {
                    Row row1 = GetTableRow(obj, true, pctWidth, has7DayDataCurrent, has30DayDataCurrent);
                    ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                foreach (HistoryReportRow oldObj in newReportRows)
                {
                    Row row1 = GetTableRow(oldObj, false, pctWidth, has7DayDataOld, has30DayDataOld);
                    ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Changed)
            {
                foreach (HistoryReportRow curObj in newReportRows)
                {
                    Row row1 = GetTableRow(curObj, true, pctWidth, has7DayDataCurrent, has30DayDataCurrent);
                    // The previous row comes from the value DiffStatusRow stored with
                    // SetPreviousValue; a Changed row always has one because rows with no match
                    // become Added.
                    HistoryReportRow oldObj = (HistoryReportRow)curObj.GetPreviousValue();
                    Row row2 = GetTableRow(oldObj, false, pctWidth, has7DayDataOld, has30DayDataOld);
                    ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
                    ReportModernUtil.AddRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
                }
            }
            //end first chapter
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);

            // build a footer saying windows version failulre log retenion is not as long as that time window
            // ie: data for 30 day window is not available due Audit Log retention being set to less than 30 days
            string earliest_8004_warning_old = "";
            string earliest_8004_warning_cur = "";
            // Each side records the shortest missing window only: a missing 7-day window gives "7"
            // even if the 30-day window is also missing.
            if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Added)
            {
                if (!has7DayDataCurrent)
                {
                    earliest_8004_warning_cur = @"7";
                }
                else if (!has30DayDataCurrent)
                {
                    earliest_8004_warning_cur = @"30";
                }
            }
            if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                if (!has7DayDataOld)
                {
                    earliest_8004_warning_old = @"7";
                }
                else if (!has30DayDataOld)
                {
                    earliest_8004_warning_old = @"30";
                }
            }

            string warningFooterStr = "";  // all text to be added
            // When both sides need the same warning, one neutral sentence is used; e.g. "7" and
            // "7" give the generic 7-day text, and two empty values give no footnote.
            if(earliest_8004_warning_old == earliest_8004_warning_cur)
            {
                if (earliest_8004_warning_old == @"7")
                {
                    warningFooterStr = IL8NHelper._getstring(category, "S24", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (earliest_8004_warning_old == @"30") //  note earliest_8004_warning_old == earliest_8004_warning_cur here
                {
                    warningFooterStr = IL8NHelper._getstring(category, "S25", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }
            else
            {
                // Otherwise the current and previous warnings are joined; e.g. current "" with
                // previous "30" produces only the "Previous data for 30 day window" sentence.
                if (earliest_8004_warning_cur == @"7")
                {
                    warningFooterStr = IL8NHelper._getstring(category, "S26", "Current data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation. ");
                }
                else if (earliest_8004_warning_cur == @"30")
                {
                    warningFooterStr = IL8NHelper._getstring(category, "S27", "Current data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation. ");
                }
                if (earliest_8004_warning_old == @"7")
                {
                    warningFooterStr += IL8NHelper._getstring(category, "S28", "Previous data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (earliest_8004_warning_old == @"30")
                {
                    warningFooterStr += IL8NHelper._getstring(category, "S29", "Previous data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }
            // The footnote starts with "* " to match the asterisk on the affected headers.
            if (!String.IsNullOrEmpty(warningFooterStr))
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph footer = OfficeWordAPIUtil.CreateParagraph("* " + warningFooterStr, HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(footer);
            }
        }

        /// <summary>
        /// Builds one seven-cell table row for a user, labelling the name as Current or Previous,
        /// and blanks out periods whose data isn't available.
        /// </summary>
        public static Row GetTableRow(HistoryReportRow data, bool currentAssessment, int[] pctWidth, bool has7DayData, bool has30DayData)
        {
            // The Current and Previous labels come from a different resource category than the
            // rest of this report.
            string username = data.Username +
                " (" + (currentAssessment ? IL8NHelper._getstring("Quarterly Business Review Report", "S21", "Current") : IL8NHelper._getstring("Quarterly Business Review Report", "S22", "Previous")) + ")";
            Cell[] c = new Cell[7];
            c[0] = OfficeWordAPIUtil.CreateCell(
                username,
                HorizontalAlignmentType.Left,
                false, false, false, pctWidth[0], "");
            // The 24-hour columns are always treated as available, so they never show a dash.
            c[1] = GetTableCell(data.SuccessfulLogins24Hours, pctWidth[1], true, true); // 24 hours data is always available
            c[2] = GetTableCell(data.FailedLogins24Hours, pctWidth[2], false, true);
            // Each cell gets its width from pctWidth[1], and every value there is 12.
            c[3] = GetTableCell(data.SuccessfulLogins7Days , pctWidth[3], true, has7DayData);
            c[4] = GetTableCell(data.FailedLogins7Days, pctWidth[4], false, has7DayData);
            c[5] = GetTableCell(data.OverallSuccessfulLogins, pctWidth[5], true, has30DayData);
            c[6] = GetTableCell(data.OverallFailedLogins, pctWidth[6], false, has30DayData);
            Row row2 = new Row(c[0], c[1], c[2], c[3], c[4], c[5], c[6]);
            return row2;
        }
        /// <summary>
        /// Non-zero counts are styled green for successes and red for failures; zero uses plain
        /// table text, e.g. 5 failures gives a red "5". Without data the cell shows "-".
        /// </summary>
        private static Cell GetTableCell(int value, int width, bool success, bool hasData=true)
        {
            if (hasData)
            {
                string style = "tabletext";
                if (value != 0)
                {
                    style = success ? "green" : "red";
                }
                return OfficeWordAPIUtil.CreateCell(
                    value.ToString(),
                    HorizontalAlignmentType.Center,
                    false, false, false, width, "", style);
            }
            else
            {
                return OfficeWordAPIUtil.CreateCell(
                    @"-",
                    HorizontalAlignmentType.Center,
                    false, false, false, width, "", "tabletext");
            }
        }

        /// <summary>
        /// Add the added, deleted and changed login history tables to the document
        /// </summary>
        public static void AddLogonTypeSection(ref WordDocument doc, List<HistoryReportRow> newReportRows, List<HistoryReportRow> oldReportRows, Computer computer, bool has7DayDataCurrent, bool has30DayDataCurrent, bool has7DayDataOld, bool has30DayDataOld)
        {
            List<HistoryReportRow> added = new List<HistoryReportRow>();
            List<HistoryReportRow> deleted = new List<HistoryReportRow>();
            List<HistoryReportRow> changed = new List<HistoryReportRow>();
            // Added and changed rows come from the current list and deleted rows from the previous
            // list, because MarkDeletedRow tags only rows of the previous assessment.
            if (newReportRows != null)
            {
                foreach (HistoryReportRow lrr in newReportRows)
                {
                    if (lrr.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        added.Add(lrr);
                    }
                }
                foreach (HistoryReportRow lrr in newReportRows)
                {
                    if (lrr.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changed.Add(lrr);
                    }
                }
            }
            // The previous list is null when MainSection used an empty LoginHistory for a computer
            // with no previous match, so the null check is needed here.
            if (oldReportRows != null)
            {
                foreach (HistoryReportRow lrr in oldReportRows)
                {
                    if (lrr.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deleted.Add(lrr);
                    }
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (added.Count > 0)
            {
                // All four availability flags are passed on, and AddLogonTypeSectionTable picks
                // the ones that fit each status.
                AddLogonTypeSectionTable(ref doc, added, IL8NHelper._getstring(category, "S16", "Added"), Diffable.DiffStatusOptions.Added, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (deleted.Count > 0)
            {
                AddLogonTypeSectionTable(ref doc, deleted, IL8NHelper._getstring(category, "S17", "Deleted"), Diffable.DiffStatusOptions.Deleted, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (changed.Count > 0)
            {
                AddLogonTypeSectionTable(ref doc, changed, IL8NHelper._getstring(category, "S18", "Changed"), Diffable.DiffStatusOptions.Changed, has7DayDataCurrent, has30DayDataCurrent, has7DayDataOld, has30DayDataOld);
            }

            // A section with nothing added, deleted or changed, including one where every row is
            // unchanged, shows "No Changes Detected".
            if (added.Count == 0 && deleted.Count == 0 && changed.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Left, false, true, false));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

        }

        /// <summary>
        /// Get login history dictionary by fqdn
        /// </summary>
        public static Dictionary<string, LoginHistories> GetLoginHistoryDictionary(SQLite.Data.AssessmentData data, Dictionary<string, int> noDomainComputers)
        {
            Dictionary<string, LoginHistories> DomainLoginHistoryDictionary = new Dictionary<string, LoginHistories>();
            if (data != null)
            {
                // Dictionary keys follow GetDomains order; MainSection and both TOC methods rely
                // on this same enumeration order to line up their numbers.
                List<SqlDomain> newDomainObjects = data.GetDomains();
                foreach (SqlDomain DomainObj in newDomainObjects)
                {
                    // get all of the computer NAMES for the given domain ID
                    Dictionary<string, int> computersInDomain = data.GetComputers("domainId = " + DomainObj.id.ToString());

                    LoginHistories loginHistories = GetLoginHistories(data, computersInDomain);
                    // Add throws on a repeated key, so domain names must be unique and must differ
                    // from "Other".
                    DomainLoginHistoryDictionary.Add(DomainObj.Name, loginHistories);
                }

            }

            // An empty or null map adds no Other entry, so a report without such computers has no
            // Other section.
            if (noDomainComputers != null && noDomainComputers.Count > 0)
            {
                LoginHistories loginHistories = GetLoginHistories(data, noDomainComputers);
                DomainLoginHistoryDictionary.Add("Other", loginHistories);

            }

            return DomainLoginHistoryDictionary;
        }

        /// <summary>
        /// Gets login histories from sql data
        /// </summary>
        public static LoginHistories GetLoginHistories(SQLite.Data.AssessmentData data, Dictionary<string, int> computers)
        {
            LoginHistories histories = new LoginHistories();
            histories.LoginHistoryList = new List<LoginHistory>();
            foreach (string computerName in computers.Keys)
            {
                int computerId = computers[computerName];
                List<LogonEvent> interactiveLogonEvents = new List<LogonEvent>();
                List<LogonEvent> remoteLogonEvents = new List<LogonEvent>();
                List<LogonEvent> networkLogonEvents = new List<LogonEvent>();
                bool eventLimitReached = false;
                // The three lists are filled by reference; eventLimitReached is also set but not
                // read here, and the 5,000-event note is decided in MainSection from event counts
                // instead.
                data.GetLogonEventsForComputer(true, computerId, false, ref interactiveLogonEvents, ref remoteLogonEvents, ref networkLogonEvents, ref eventLimitReached);

                Computer computer = new Computer() { Id = computerId, Name = computerName };
                var interactiveReportRows = AssessmentData.GetRowsForLogonEvents(interactiveLogonEvents, data);
                var remoteReportRows = AssessmentData.GetRowsForLogonEvents(remoteLogonEvents, data);
                var networkReportRows = AssessmentData.GetRowsForLogonEvents(networkLogonEvents, data);

                // Computers with no events of any of the three types are left out, so they get no
                // section and no TOC entry.
                if (interactiveLogonEvents.Count == 0 && remoteLogonEvents.Count == 0 && networkLogonEvents.Count == 0)
                {
                    continue;
                }

                LoginHistory lh = new LoginHistory();
                // All three row lists are created even when empty, so later code can loop over a
                // current computer's lists without null checks.
                lh.InteractiveReportRows = new List<HistoryReportRow>();
                lh.RemoteReportRows = new List<HistoryReportRow>();
                lh.NetworkReportRows = new List<HistoryReportRow>();
                lh.InteractiveReportRows.AddRange(interactiveReportRows.Values);
                lh.RemoteReportRows.AddRange(remoteReportRows.Values);
                lh.NetworkReportRows.AddRange(networkReportRows.Values);
                lh.Computer = computer;
                histories.LoginHistoryList.Add(lh);

            }
            // Sorted by name with the thread culture's comparison; the body loop and TOC number
            // computers in this order.
            histories.LoginHistoryList.Sort((LoginHistory a, LoginHistory b) =>
           {
               return a.Computer.Name.CompareTo(b.Computer.Name);
           });
            return histories;
        }

        /// <summary>
        /// Table that contains IP Address and DNS Name of the computer
        /// </summary>
        public static void AddNetworkTable(ref WordDocument doc, string ipAddresses, string dnsEntries, string os)
        {
            WordTable table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // pctWidth is declared but the cells pass 25 and 75 directly.
            int[] pctWidth = new int[] { 25, 75 };
            Cell c = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Operating System"),
                HorizontalAlignmentType.Left, true, false, false, 25, "");
            c.RightBorder = new RightBorder(StandardBorderStyle.Double);
            Cell c2 = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Left, false, false, false, 75, "");
            Row row1 = new Row();
            row1.Add(c);
            row1.Add(c2);
            Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "DNS Name(s)"),
                HorizontalAlignmentType.Left, true, false, false, 25, "");
            c3.RightBorder = new RightBorder(StandardBorderStyle.Double);
            Cell c4 = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Left, false, false, false, 75, "");
            Row row2 = new Row();
            row2.Add(c3);
            row2.Add(c4);
            Cell c5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "IP Address(es)"),
                HorizontalAlignmentType.Left, true, false, false, 25, "");
            c5.RightBorder = new RightBorder(StandardBorderStyle.Double);
            Cell c6 = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Left, false, false, false, 75, "");
            Row row3 = new Row();
            row3.Add(c5);
            row3.Add(c6);
            ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
            ReportModernUtil.AddRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
            ReportModernUtil.AddRowToTableReportModernization(table, row3, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1);
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
        }

        /// <summary>
        /// Add the computer data using row information in database.
        /// </summary>
        public static void AddComputerSection(ref WordDocument doc, SQLite.Data.AssessmentData data, int computerId)
        {
            // get the row of data for the computer ID given
            DataTable dt = new DataTable();
            // The id is inserted into the SQL text; Rows[0] throws if no computer has that id.
            data.db.GetDataTable(@"select * from computers where id = " + computerId.ToString(), ref dt);
            DataRow dr = dt.Rows[0];

            string osReleaseId = "";
            // A failure reading this column leaves an empty release id instead of stopping the
            // section.
            try
            {
                osReleaseId = SQLiteDatabase.GetStringFromDataRow(dr, @"osReleaseId");
            }
            catch (Exception)
            {

            }
            string dpVersion =""; // HKLM\\Software\Microsoft\Windows NT\CurrentVersion value DisplayVersion
            // Read the same way as the release id: a failure leaves the value empty.
            try
            {
                dpVersion = SQLiteDatabase.GetStringFromDataRow(dr, @"displayVersion");
            }
            catch (Exception)
            {

            }
            string ips = SQLiteDatabase.GetStringFromDataRow(dr, @"ipAddresses");
            string dns = SQLiteDatabase.GetStringFromDataRow(dr, @"dnsEntries");

            string os = SQLiteDatabase.GetStringFromDataRow(dr, @"os");
            string osver = SQLiteDatabase.GetStringFromDataRow(dr, @"osVersionFromRegistry");
            string caption = SQLiteDatabase.GetStringFromDataRow(dr, @"caption");
            // Five sources go to GetBestComputerOs: the stored os, the registry version, the
            // caption, the release id and the display version.
            string bestOs = AssessmentData.GetBestComputerOs(os, osver, caption, osReleaseId, dpVersion);
            List<string> rows = new List<string>();
            // The stored DNS entry is lower-cased and listed first; names that GetHostnamesFromIp
            // finds for the IP addresses are appended to the same list.
            if (dns != "")
            {
                rows.Add(dns.ToLower());
                
            }
            data.GetHostnamesFromIp(ips, ref rows);
            // The names are joined with ", ", so the cell ends up empty when there is no stored
            // entry and no lookups succeed.
            dns = String.Join(", ", rows.ToArray());
          
            AddNetworkTable(ref doc, ips, dns, bestOs);
        }

        /// <summary>
        /// Sets DiffStatus on every row of a computer's three logon lists by comparing them with
        /// the matching lists of the previous computer, then marks previous rows that have no
        /// current match as Deleted.
        /// </summary>
        public static void GetDiffStatuses(LoginHistory lh, LoginHistory oldLh)
        {
            //apply to interactive rows, remote rows, etc.
            if (lh.DiffStatus == Diffable.DiffStatusOptions.Added)
            {
                // A computer that is new as a whole has every row marked Added without comparison.
                foreach (HistoryReportRow lrr in lh.InteractiveReportRows)
                {
                    lrr.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
                foreach (HistoryReportRow lrr in lh.RemoteReportRows)
                {
                    lrr.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
                foreach (HistoryReportRow lrr in lh.NetworkReportRows)
                {
                    lrr.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
            }
            else
            {
                // Otherwise each row is matched by user name inside the same logon type, so a user
                // who moved from network to interactive logons shows up as both added and deleted.
                foreach (HistoryReportRow lrr in lh.InteractiveReportRows)
                {
                    DiffStatusRow(lrr, oldLh.InteractiveReportRows);

                }
                foreach (HistoryReportRow lrr in lh.RemoteReportRows)
                {
                    DiffStatusRow(lrr, oldLh.RemoteReportRows);
                }
                foreach (HistoryReportRow lrr in lh.NetworkReportRows)
                {
                    DiffStatusRow(lrr, oldLh.NetworkReportRows);
                }
            }

            // The previous lists may be null when no previous computer matched; the current lists
            // never are, because GetLoginHistories creates all three.
            if (oldLh.InteractiveReportRows != null)
            {
                foreach (HistoryReportRow oldRow in oldLh.InteractiveReportRows)
                {
                    MarkDeletedRow(oldRow, lh.InteractiveReportRows);
                }
            }
            if (oldLh.RemoteReportRows != null)
            {
                foreach (HistoryReportRow oldRow in oldLh.RemoteReportRows)
                {
                    MarkDeletedRow(oldRow, lh.RemoteReportRows);
                }
            }
            if (oldLh.NetworkReportRows != null)
            {
                foreach (HistoryReportRow oldRow in oldLh.NetworkReportRows)
                {
                    MarkDeletedRow(oldRow, lh.NetworkReportRows);
                }
            }
        }

        /// <summary>
        /// Finds the previous row with the same user name, stores it as the row's previous value,
        /// and sets Added when none exists or Changed when any of the six counts differs.
        /// </summary>
        public static void DiffStatusRow(HistoryReportRow lrr, List<HistoryReportRow> oldRows)
        {
            HistoryReportRow oldLrr = null;
            if (oldRows != null)
            {
                oldLrr = oldRows.Where(r => r.Username == lrr.Username).FirstOrDefault();
            }
            // Stored even when null, so GetPreviousValue reflects the latest comparison;
            // AddLogonTypeSectionTable reads it for Changed rows.
            lrr.SetPreviousValue(oldLrr);
            if (oldLrr == null)
            {
                lrr.DiffStatus = Diffable.DiffStatusOptions.Added;
            }
            else
            {
                // Any single count difference counts as a change, e.g. 7-day successes going from
                // 3 to 4 with everything else equal; when all six match, the status is left as it
                // was.
                if (!(lrr.OverallSuccessfulLogins == oldLrr.OverallSuccessfulLogins
                        && lrr.OverallFailedLogins == oldLrr.OverallFailedLogins
                        && lrr.SuccessfulLogins7Days == oldLrr.SuccessfulLogins7Days
                        && lrr.FailedLogins7Days == oldLrr.FailedLogins7Days
                        && lrr.SuccessfulLogins24Hours == oldLrr.SuccessfulLogins24Hours
                        && lrr.FailedLogins24Hours == oldLrr.FailedLogins24Hours
                    ))
                {
                    lrr.DiffStatus = Diffable.DiffStatusOptions.Changed;
                }
            }
        }

        /// <summary>
        /// Marks a previous row Deleted when no current row of the same logon type has its user
        /// name; SingleOrDefault throws if that name appears twice in the current list.
        /// </summary>
        public static void MarkDeletedRow(HistoryReportRow oldRow, List<HistoryReportRow> currentAssessmentRows)
        {
            HistoryReportRow cURow = currentAssessmentRows.Where(r => r.Username == oldRow.Username).SingleOrDefault();
            if (cURow == null)
            {
                oldRow.DiffStatus = Diffable.DiffStatusOptions.Deleted;
            }
        }
        
        /// <summary>
        /// Adds the "Domain: " prefix to a display name, except when it equals the shared Other
        /// string, which is returned as is.
        /// </summary>
        public static string GetDomainColonDomainNameOrOther(string _sDisplayDomain)
        {
            if (!_sDisplayDomain.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                return IL8NHelper._getstring(category, "S7", "Domain") + ": " + _sDisplayDomain;
            }
            else
            {
                return _sDisplayDomain;
            }
        }
    }
}
