/*
 * Builds a Word report that compares failed logins per computer between a newer and an older
 * assessment, grouped by domain or workgroup. GenerateDocument sets up the page, headers and
 * cover, then MainSection builds per-domain LoginHistories for both assessments with
 * GetLoginHistoryDictionary and GetLoginHistories, and writes a table of contents when at least
 * one domain appears in both. For each computer, GetDiffStatuses marks rows Added, Changed or
 * Deleted, and AddLogonTypeSection then renders one table per status for interactive, remote and
 * network logons. Output goes out in chunks through PageChunkManager, and the bookmark ids
 * gathered in the static bookmarkidAndTargetDict during MainSection are handed to it after the
 * last chunk is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using Independentsoft.Office;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System.Linq;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Graphics;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds only static members; GenerateDocument is the entry point, and
    /// GenerateAssessmentDocumentBytes wraps it around a memory stream.
    /// </summary>
    public class LoginFailuresByComputerChanges2
    {
        public static string _defaultFontName = "Calibri";

        /// <summary>
        /// Category key for every IL8NHelper._getstring lookup of this report's own strings; a few
        /// lookups below borrow other reports' categories instead.
        /// </summary>
        private static string category = "LoginFailuresByComputerChanges";

        /// <summary>
        /// Assigned at the start of each GenerateDocument call and read by the helpers after that;
        /// being static, it is one field shared by every call on the class.
        /// </summary>
        private static global::NetworkAssessment.style.IReportStyle _reportStyle;
        /// <summary>
        /// Resolved once by the static initializer when the class is first used, not per report, so
        /// it is fixed before GenerateDocument changes the thread culture; MainSection appends it
        /// to a domain name.
        /// </summary>
        public static string spaceWasNotInPreviousAssessment = IL8NHelper._getstring(category, "S22", " was not in previous assessment.");

        /// <summary>
        /// Receives every bookmark id that MainSection adds through OfficeWordAPIUtil.AddBookmark;
        /// GenerateDocument swaps in a new empty dictionary before MainSection and passes the
        /// filled one to the chunk manager at the end.
        /// </summary>
        private static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

        /// <summary>
        /// Generates an Assessment Document.
        /// </summary>
        /// <returns>The bytes of the document which was created.</returns>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, global::NetworkAssessment.style.IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            // The stream is handed to GenerateDocument and its contents are copied out with
            // ToArray once that call returns.
            MemoryStream msReturnStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, msReturnStream, newData, oldData, pcm);
            return msReturnStream.ToArray();
        }

        /// <summary>
        /// Generates an Assessment Document.
        /// </summary>
        /// <param name="theme">Document theme, used for styling like colors and logos</param>
        public static void GenerateDocument(ReportTheme theme, global::NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            // Kept so the caller's culture can be put back, because the thread culture is changed
            // below for the duration of the report and affects formatting and culture-sensitive
            // string comparisons.
            var savedCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // Fixed layout for this report, set on the shared style object itself, so these values
            // stay on that object after the call returns.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // A null or empty culture falls back to en-US; any other value must be a valid
                // culture name or CultureInfo throws, which the catch below logs and rethrows.
                if (string.IsNullOrEmpty(newData.culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(newData.culture);

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                var m = OfficeWordAPIUtil.Margins;
                // A single portrait section using the shared margins carries the whole body.
                Section section1 = new Section();
                section1.PageMargins = m;
                section1.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section1;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // The run date is taken from newData, not from oldData.
                _reportStyle.SetRunDateAd(newData, false);

                // ReportName holds two lines, the assessment type and the report title, and is set
                // before the headers and the cover table are added.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login Failures by Computer Changes")};
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Login Failures by Computer Changes"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), _reportStyle, theme, "");

                _reportStyle.AddCoverTable(doc);
                // The cover page is closed through the chunk manager rather than with a plain
                // break.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                // Reset before MainSection adds bookmarks; without it, ids left in the static
                // field by an earlier report would be handed to the chunk manager along with this
                // report's ids.
                bookmarkidAndTargetDict = new Dictionary<string, string>();

                MainSection(ref doc, newData, oldData, pcm);

                // Applied to the body after all content is in and before the final chunk is saved.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Everything written since the last AddChunk becomes the final chunk; only after
                // this are all chunks and bookmark ids known.
                pcm.SaveChunk(doc);

                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

            }
            catch (Exception ex)
            {
                // Failures are written to the console and then rethrown to the caller.
                System.Console.WriteLine(ex);
                throw ex;
            }
            // Puts the caller's culture back after a successful run.
            System.Threading.Thread.CurrentThread.CurrentCulture = savedCulture;

        }

        /// <summary>
        /// Writes the table of contents, numbering domains d from 1 and computers u from 1 within
        /// each domain. The link ids, the localized Domain word plus d and the localized User word
        /// plus d and u, must equal the ids MainSection creates with the same numbering. Example:
        /// the third computer of the second domain links to User23 with the label 2.3 followed by
        /// the computer name.
        /// </summary>
        public static void TableOfContents(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            // Computers returned here form the Other group added by GetLoginHistoryDictionary.
            Dictionary<string, int> newNoDomainComputers = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
            Dictionary<string, int> oldNoDomainComputers = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);


            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int d = 1;

            // Only the newer assessment drives the contents; domains or computers present only in
            // oldData get no entry.
            Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary = GetLoginHistoryDictionary(newData, newNoDomainComputers);
            // The modernized layout passes each domain together with its list of child links in
            // one call; the other layout writes links one paragraph at a time.
            if (OfficeWordAPIUtil.ReportModernizationEnabled == true)
            {
                foreach (string domain in newDomainLoginHistoryDictionary.Keys)
                {
                    int u = 1;
                    var loginHistories = newDomainLoginHistoryDictionary[domain];
                    // Pairs of bookmark id and visible label, such as User12 with 1.2 and the
                    // computer name; the id and the label read the same u, and the post-increment
                    // inside Format advances it for the next computer.
                    List<KeyValuePair<String, String>> innerComputerToDomainHyperlinkList = new List<KeyValuePair<string, string>>();
                    foreach (var lh in loginHistories.LoginHistoryList)
                    {
                        innerComputerToDomainHyperlinkList.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S7", "User") + d.ToString() + u.ToString(), string.Format("{0}.{1} {2}", d, u++, lh.Computer.Name)));
                    }

                    // Workgroups are labeled with the Workgroup word and their name; all other
                    // keys go through GetDomainColonDomainNameOrOther.
                    if (!newData.IsThisStringAWorkGroup(domain))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + d.ToString(), LoginFailuresByComputerChanges2.GetDomainColonDomainNameOrOther(domain), d, doc, innerComputerToDomainHyperlinkList);
                    }
                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + d.ToString(), IL8NHelper._getstring(category, "S21", "Workgroup") + ": " + domain, d, doc, innerComputerToDomainHyperlinkList);
                    }
                    // d advances for every domain, including those without computers, matching the
                    // numbering in MainSection.
                    d++;
                }

                // The contents end with a page break placed through the chunk manager.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }
            else
            {
                // d is passed by ref, so the non-modernized writer continues from its current
                // value and the caller's counter ends up advanced.
                TableOfContentsNonmodernized(ref doc, newData, oldData, pcm, newDomainLoginHistoryDictionary, ref d);
            }
        }

        /// <summary>
        /// Non-modernized contents: one hyperlink paragraph per domain prefixed with d and a dash,
        /// followed by one link per computer prefixed with d.u and a dash, then a page break
        /// through the chunk manager.
        /// </summary>
        public static void TableOfContentsNonmodernized(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm, Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary, ref int d)
        {
            foreach (string domain in newDomainLoginHistoryDictionary.Keys)
            {
                if (!newData.IsThisStringAWorkGroup(domain))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + d.ToString(), GetDomainColonDomainNameOrOther(domain), d.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + d.ToString(), IL8NHelper._getstring(category, "S21", "Workgroup") + ": " + domain, d.ToString() + " - ", doc);
                }
                int u = 1;
                LoginHistories loginHistories = newDomainLoginHistoryDictionary[domain];
                foreach (LoginHistory lh in loginHistories.LoginHistoryList)
                {
                    // Arguments are evaluated left to right, so the id and the prefix read the
                    // same u before the post-increment, for example User21 with the prefix 2.1 and
                    // a dash.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "User") + d.ToString() + u.ToString(), lh.Computer.Name, d.ToString() + "." + u++.ToString() + " - ", doc, 1);
                }
                // Works out to d += 1; since d is a ref parameter, the caller sees the increment.
                d = d += 1;
            }

            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

        }

        /// <summary>
        /// Creates the document's main section.
        /// </summary>
        public static void MainSection(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm)
        {
            // Both assessments are required; with either one null nothing is written, not even the
            // contents.
            if (newData == null || oldData == null) { return; }
            Dictionary<string, int> newNoDomainComputers = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
            Dictionary<string, int> oldNoDomainComputers = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);


            Dictionary<string, LoginHistories> newDomainLoginHistoryDictionary = GetLoginHistoryDictionary(newData, newNoDomainComputers);
            Dictionary<string, LoginHistories> oldDomainLoginHistoryDictionary = GetLoginHistoryDictionary(oldData, oldNoDomainComputers);
            // Counts domains present in both assessments; the contents are only written when at
            // least one matches.
            int samePageDomains = 0;
            foreach (string domain in newDomainLoginHistoryDictionary.Keys)
            {
                if (oldDomainLoginHistoryDictionary.ContainsKey(domain))
                {
                    samePageDomains++;
                }
            }

            if (samePageDomains > 0) // we only need the table of contents if the two assessments are for the same domain
            {
                TableOfContents(ref doc, newData, oldData, pcm);
            }
  
            // Domain counter that must advance exactly as in TableOfContents so the Domain and
            // User bookmark ids match the links in the contents.
            int d = 1;

            foreach (string domain in newDomainLoginHistoryDictionary.Keys)
            {
                // The first domain follows the contents or the cover directly; each later domain
                // starts on a new page.
                if (d != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // The id is recorded in bookmarkidAndTargetDict by AddBookmark, which is how it
                // reaches the chunk manager at the end.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + d.ToString(), doc, bookmarkidAndTargetDict, pcm);
                if (!newData.IsThisStringAWorkGroup(domain))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, d.ToString() + " - " + GetDomainColonDomainNameOrOther(domain), "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, d.ToString() + " - " + IL8NHelper._getstring(category, "S21", "Workgroup") + ": " + domain, "Heading 1");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int u = 1;

                LoginHistories loginHistories = newDomainLoginHistoryDictionary[domain];

                // Placeholder only until the lookup below; a domain missing from oldData is
                // reported and skipped.
                LoginHistories oldLoginHistories = new LoginHistories();
                if (oldDomainLoginHistoryDictionary.ContainsKey(domain))
                {
                    oldLoginHistories = oldDomainLoginHistoryDictionary[domain];
                }
                else
                {
                    // For a domain absent from the old assessment only this centered note is
                    // written; its computers get no subsections and no User bookmarks.
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(domain + spaceWasNotInPreviousAssessment, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false));
                    // d still advances here so the next domain keeps the same number it has in the
                    // contents.
                    d++;
                    continue;
                }

                // ApplyDifference takes ref object parameters, so the histories are boxed into
                // locals; any reassignment inside it reaches only these locals, while the code
                // below keeps reading loginHistories and oldLoginHistories.
                object oldLHsObj = oldLoginHistories;
                object newLHsObj = loginHistories;
                NetworkAssessmentDiffer.ApplyDifference(ref oldLHsObj, ref newLHsObj);



                // Computers are visited in the name order set by GetLoginHistories, the same order
                // the contents used to assign u.
                foreach (LoginHistory lh in loginHistories.LoginHistoryList)
                {
                    // The old computer is matched by name, not by id; SingleOrDefault throws if
                    // two old entries share a name, and yields null when none matches.
                    var oldLh = oldLoginHistories.LoginHistoryList.Where(l => l.Computer.Name == lh.Computer.Name).SingleOrDefault();
                    if (oldLh == null)
                    {
                        oldLh = new LoginHistory(); // no need to do a bunch of null refs.
                    }

                    // Each computer after the first goes into a new chunk: trailing breaks are
                    // trimmed, the chunk is cut, and the heading itself carries the page break;
                    // the first computer shares the page with the domain heading.
                    if (u != 1)
                    {
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + d.ToString() + u.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, d.ToString() + "." + u.ToString() + " - " + domain + "\\" + lh.Computer.Name, "Heading 2");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + d.ToString() + u.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, d.ToString() + "." + u.ToString() + " - " + domain + "\\" + lh.Computer.Name, "Heading 2");
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Must run before AddLogonTypeSection, which selects rows purely by the
                    // DiffStatus values set here.
                    GetDiffStatuses(lh, oldLh);

                    string ipAddresses = String.Empty, dnsEntries = String.Empty;
                    if (lh != null && lh.Computer != null && !string.IsNullOrEmpty(lh.Computer.IpAddresses))
                    {
                        ipAddresses = lh.Computer.IpAddresses;
                    }
                    if (lh != null && lh.Computer != null && !string.IsNullOrEmpty(lh.Computer.DnsEntries))
                    {
                        dnsEntries = lh.Computer.DnsEntries;
                    }

                    // Reads this computer's details from newData's database by id and writes the
                    // network table.
                    AddComputerSection(ref doc, newData, lh.Computer.Id);

                    // The flags start true and HasLoginData may clear them through ref; they
                    // decide the dash cells, the header asterisks and the footnote in each table.
                    bool has7DayDataOld = true, has30DayDataOld = true;
                    bool has7DayDataCurrent = true, has30DayDataCurrent = true;
                    newData.HasLoginData(lh.Computer.Id, ref has7DayDataCurrent, ref has30DayDataCurrent);
                    oldData.HasLoginData(lh.Computer.Id, ref has7DayDataOld, ref has30DayDataOld);

                    // The note is written when either assessment holds more than 5000 logon events
                    // for this computer.
                    if (newData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000
                        || oldData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");

                    // Each logon type compares the new rows with the old list of the same type;
                    // the old lists may be null when no old computer matched, which
                    // AddLogonTypeSection accepts.
                    AddLogonTypeSection(ref doc, lh.InteractiveReportRows, oldLh.InteractiveReportRows, lh.Computer, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");

                    AddLogonTypeSection(ref doc, lh.RemoteReportRows, oldLh.RemoteReportRows, lh.Computer, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");

                    AddLogonTypeSection(ref doc, lh.NetworkReportRows, oldLh.NetworkReportRows, lh.Computer, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);

                    u++;
                }


                // Reached for a domain that exists in both assessments but has no computer with
                // logon events.
                if (loginHistories.LoginHistoryList.Count == 0)
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "No Changes Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false));
                }

                // Works out to d += 1, the same step as in TableOfContents.
                d = d += 1;
            }

        }


        /// <summary>
        /// Builds one four-cell row: the user label tagged Current or Previous, then the 24-hour,
        /// 7-day and 30-day failure counts cast to int. The 24-hour cell always shows its number,
        /// while the 7- and 30-day cells show a dash when their flag is false.
        /// </summary>
        public static Row GetTableRow(HistoryReportRow data, bool currentAssessment, int[] pctWidth, bool has7DayData, bool has30DayData)
        {
            // Example: user alice from the old assessment becomes alice (Previous); the two tags
            // are borrowed from the Quarterly Business Review Report category.
            string username = $"{data.Username} ({(currentAssessment ? IL8NHelper._getstring("Quarterly Business Review Report", "S21", "Current") : IL8NHelper._getstring("Quarterly Business Review Report", "S22", "Previous"))})";

            Cell[] cells = new Cell[4];

            cells[0] = OfficeWordAPIUtil.CreateCell(username, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, pctWidth[0], "");
            cells[1] = LoginFailuresByComputerChanges2.GetTableCell((int)data.FailedLogins24Hours, pctWidth[1], true);
            cells[2] = LoginFailuresByComputerChanges2.GetTableCell((int)data.FailedLogins7Days, pctWidth[2], has7DayData);
            cells[3] = LoginFailuresByComputerChanges2.GetTableCell((int)data.OverallFailedLogins, pctWidth[3], has30DayData);

            return new Row(cells);
        }

        /// <summary>
        /// Zero is shown in the tabletext style and any other count in the red style, so 0 gives a
        /// plain 0 and 4 gives a red 4; when hasData is false the cell shows a dash in tabletext
        /// whatever the value.
        /// </summary>
        public static Cell GetTableCell(int value, int width, bool hasData = true)
        {
            if (hasData)
            {
                string style = (value == 0) ? "tabletext" : "red";

                return OfficeWordAPIUtil.CreateCell(value.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, width, "", style);
            }
            else
            {
                return OfficeWordAPIUtil.CreateCell("-", Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, width, "", "tabletext");
            }
        }


        /// <summary>
        /// Writes one status table, Added, Deleted or Changed, under a centered header, with a
        /// two-row header, rows sorted by user, and a footnote when a 7- or 30-day window lacks
        /// data. The four flags describe the current and old assessments, and diffStatus decides
        /// which of them apply.
        /// </summary>
        public static void AddLogonTypeSectionTable(
            ref Independentsoft.Office.Word.WordDocument doc, 
            List<HistoryReportRow> newReportRows, 
            string header, 
            Diffable.DiffStatusOptions diffStatus,
            bool has7DayDataOld,
            bool has30DayDataOld,
            bool has7DayDataCurrent,
            bool has30DayDataCurrent)
        {
            doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(header, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, true));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // Column widths in percent, summing to 100.
            int[] pctWidth = { 40, 20, 20, 20 };

            Cell[] h1Row = new Cell[4];
            for (int i = 0; i < h1Row.Count(); i++) { h1Row[i] = new Cell(); }

            // These locals become true when data is lacking: for Added only the current assessment
            // counts, for Deleted only the old one, for Changed either one. Example: Changed with
            // 7-day data true for current and false for old gives !(true && false) = true, so the
            // header reads Past 7 Days with an asterisk.
            bool has7DayData = false, has30DayData = false;
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                has7DayData = !has7DayDataCurrent;
                has30DayData = !has30DayDataCurrent;
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                has7DayData = !has7DayDataOld;
                has30DayData = !has30DayDataOld;
            }
            else // Is changed
            {
                has7DayData = !(has7DayDataCurrent && has7DayDataOld);
                has30DayData = !(has30DayDataCurrent && has30DayDataOld);
            }

            // Header labels are localized; the 7- and 30-day labels get an asterisk when the flags
            // computed above are true.
            h1Row[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S7", "User"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, pctWidth[0], "center");
            h1Row[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13","Past 24 Hours"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, pctWidth[1], "");
            h1Row[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Past 7 Days") + (has7DayData==true ? "*" : ""), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, pctWidth[2], "");
            h1Row[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Past 30 Days") + (has30DayData == true ? "*" : ""), Independentsoft.Office.Word.HorizontalAlignmentType.Right, true, false, false, pctWidth[3], "");
            // All four first-row cells start a vertical merge, and the first column ends it in the
            // second row, so the User label spans both header rows.
            h1Row[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
            h1Row[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
            h1Row[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
            h1Row[3].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };


            Row firstHeader = new Row();
            for (int i = 0; i < 4; i++)
                firstHeader.Add(h1Row[i]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, firstHeader, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            Cell[] h2Row = new Cell[4];
            for (int i = 0; i < h2Row.Count(); i++) { h2Row[i] = new Cell(); }

            // The second header row labels each count column as failures and leaves the user
            // column empty for the merge.
            h2Row[0] = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, pctWidth[0], "");
            h2Row[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, pctWidth[1], "");
            h2Row[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, pctWidth[2], "");
            h2Row[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), Independentsoft.Office.Word.HorizontalAlignmentType.Right, false, false, false, pctWidth[3], "");
            h2Row[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.End };


            Row secondHeader = new Row();
            for (int i = 0; i < 4; i++)
                secondHeader.Add(h2Row[i]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t, secondHeader, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            Independentsoft.Office.Word.Color red = new Independentsoft.Office.Word.Color("Red");

            // Sorts the passed list in place by username with the current culture; the lists come
            // from AddLogonTypeSection and are local to it.
            newReportRows.Sort((HistoryReportRow a, HistoryReportRow b) => { return a.Username.CompareTo(b.Username); });

            // Added rows are shown as Current with the current flags, Deleted rows as Previous
            // with the old flags.
            if (diffStatus == Diffable.DiffStatusOptions.Added)
            {
                foreach (var r in newReportRows)
                {
                    Row newRow = LoginFailuresByComputerChanges2.GetTableRow(r, true, pctWidth, has7DayDataCurrent, has30DayDataCurrent);
                    ReportModernUtil.AddRowToTableReportModernization(t, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                foreach (var r in newReportRows)
                {
                    Row newRow = LoginFailuresByComputerChanges2.GetTableRow(r, false, pctWidth, has7DayDataOld, has30DayDataOld);
                    ReportModernUtil.AddRowToTableReportModernization(t, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
            }
            else if (diffStatus == Diffable.DiffStatusOptions.Changed)
            {
                foreach (var r in newReportRows)
                {
                    Row newRow = LoginFailuresByComputerChanges2.GetTableRow(r, true, pctWidth, has7DayDataCurrent, has30DayDataCurrent);

                    // Each changed row is followed by its previous values; DiffStatusRow stores
                    // the matched old row before marking a row Changed, so for those rows the
                    // previous value is an old row.
                    var prevRow = (HistoryReportRow)r.GetPreviousValue();
                    Row prevRowRowTemp = LoginFailuresByComputerChanges2.GetTableRow(prevRow, false, pctWidth, has7DayDataOld, has30DayDataOld);

                    ReportModernUtil.AddRowToTableReportModernization(t, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    ReportModernUtil.AddRowToTableReportModernization(t, prevRowRowTemp, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
            }

            OfficeWordAPIUtil.TableTextSize(t);

            doc.Body.Add(t);


            // Each string becomes 7, 30 or empty; 7 is checked first, so a window missing both
            // reports only 7. Current is filled for Changed and Added, previous for Changed and
            // Deleted.
            String previousMissing = "";
            String currentMissing = "";
            if (diffStatus == Diffable.DiffStatusOptions.Changed
                || diffStatus == Diffable.DiffStatusOptions.Added)
            {
                if (!has7DayDataCurrent)
                {
                    currentMissing = "7";
                }
                else if (!has30DayDataCurrent)
                {
                    currentMissing = "30";
                }
            }
            if (diffStatus == Diffable.DiffStatusOptions.Changed
                || diffStatus == Diffable.DiffStatusOptions.Deleted)
            {
                if (!has7DayDataOld)
                {
                    previousMissing = "7";
                }
                else if (!has30DayDataOld)
                {
                    previousMissing = "30";
                }
            }

            String s = "";

            // Equal values give one shared sentence, or none when both are empty; different values
            // give a current sentence followed by a previous one. Example: Changed with current
            // missing 7 days and old complete gives 7 against empty, so only the current 7-day
            // sentence is used.
            if (currentMissing == previousMissing)
            {
                if (currentMissing == "7")
                {
                    s = IL8NHelper._getstring(category, "S23", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (currentMissing == "30")
                {
                    s = IL8NHelper._getstring(category, "S24", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }
            else
            {
                if (currentMissing == "7")
                {
                    s = IL8NHelper._getstring(category, "S25", "Current data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation. ");
                }
                else if (currentMissing == "30")
                {
                    s = IL8NHelper._getstring(category, "S26", "Current data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation. ");
                }

                if (previousMissing == "7")
                {
                    s += IL8NHelper._getstring(category, "S27", "Previous data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                }
                else if (previousMissing == "30")
                {
                    s += IL8NHelper._getstring(category, "S28", "Previous data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
                }
            }

            // The footnote is prefixed with an asterisk to tie it to the marked header columns.
            if (!String.IsNullOrEmpty(s))
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);

                Paragraph p = OfficeWordAPIUtil.CreateParagraph("* " + s, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);

                doc.Body.Add(p);
            }
        }

        /// <summary>
        /// Splits rows by DiffStatus: Added and Changed rows come from the new list, Deleted rows
        /// from the old list, and rows with any other status are not shown. Non-empty groups become
        /// tables in the order Added, Deleted, Changed, and when every group is empty a single No
        /// Changes Detected line is written. Either list may be null.
        /// </summary>
        public static void AddLogonTypeSection(
            ref Independentsoft.Office.Word.WordDocument doc, 
            List<HistoryReportRow> newReportRows, 
            List<HistoryReportRow> oldReportRows, 
            Computer computer,
            bool has7DayDataOld,
            bool has30DayDataOld,
            bool has7DayDataCurrent,
            bool has30DayDataCurrent)
        {
            List<HistoryReportRow> added = new List<HistoryReportRow>();
            List<HistoryReportRow> deleted = new List<HistoryReportRow>();
            List<HistoryReportRow> changed = new List<HistoryReportRow>();

            if (newReportRows != null)
            {
                foreach (var r in newReportRows)
                {
                    if (r.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        added.Add(r);
                    }
                }
                foreach (var r in newReportRows)
                {
                    if (r.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changed.Add(r);
                    }
                }
            }
            if (oldReportRows != null)
            {
                foreach (var r in oldReportRows)
                {
                    if (r.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deleted.Add(r);
                    }
                }
            }

            if (added.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Every table gets all four flags; AddLogonTypeSectionTable picks those that fit
                // its status.
                AddLogonTypeSectionTable(ref doc, added, IL8NHelper._getstring(category, "S15", "Added"), Diffable.DiffStatusOptions.Added, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);
            }

            if (deleted.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddLogonTypeSectionTable(ref doc, deleted, IL8NHelper._getstring(category, "S16", "Deleted"), Diffable.DiffStatusOptions.Deleted, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);
            }

            if (changed.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddLogonTypeSectionTable(ref doc, changed, IL8NHelper._getstring(category, "S17", "Changed"), Diffable.DiffStatusOptions.Changed, has7DayDataOld, has30DayDataOld, has7DayDataCurrent, has30DayDataCurrent);
            }

            if (added.Count == 0 && deleted.Count == 0 && changed.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "No Changes Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false));
            }

        }


        /// <summary>
        /// Creats a dictionary for LoginHistories.
        /// </summary>
        public static Dictionary<string, LoginHistories> GetLoginHistoryDictionary(AssessmentData data, Dictionary<string, int> noDomainComputers)
        {
            //make dictionary storage for domains
            Dictionary<string, LoginHistories> domainLoginHistories = new Dictionary<string, LoginHistories>();

            //add them once in for two reasons make sure we get a none domain joined computer cateogry
            //and get all domains that all the computers could be in
            if (data != null)
            {
                // One entry per domain from GetDomains, keyed by name, even when none of its
                // computers has events; Dictionary.Add throws if two domains share a name.
                List<SqlDomain> domains = data.GetDomains();
                foreach (SqlDomain d in domains)
                {
                    // The filter text is built from the numeric domain id and selects that
                    // domain's computers as name-to-id pairs.
                    Dictionary<string, int> computers = data.GetComputers("domainId = " + d.id.ToString());

                    LoginHistories lh = GetLoginHistories(data, computers);

                    domainLoginHistories.Add(d.Name, lh);
                }
            }

            // The Other key is added only when at least one computer falls outside the domains;
            // Add throws if a domain is itself named Other.
            if (noDomainComputers != null && noDomainComputers.Count > 0)
            {
                LoginHistories lh = GetLoginHistories(data, noDomainComputers);
                domainLoginHistories.Add("Other", lh);
            }

            // TableOfContents and MainSection each rebuild this dictionary and number its keys in
            // enumeration order, so both must enumerate the keys alike for the links to match.
            return domainLoginHistories;
        }

        /// <summary>
        /// Turns a name-to-id map of computers into a LoginHistories with one LoginHistory per
        /// computer that has any logon event. Each carries rows per logon type from
        /// LoginHistoryByComputerReport2.GetRowsForLogonEvents, and the list ends up sorted by
        /// computer name.
        /// </summary>
        private static LoginHistories GetLoginHistories(AssessmentData data, Dictionary<string, int> computers)
        {
            LoginHistories lhs = new LoginHistories();
            // The list is always created, so callers can read Count on an empty result.
            lhs.LoginHistoryList = new List<LoginHistory>();

            foreach (var key in computers.Keys)
            {
                var computerId = computers[key];

                List<LogonEvent> interactiveLogonEvents = new List<LogonEvent>();
                List<LogonEvent> remoteLogonEvents = new List<LogonEvent>();
                List<LogonEvent> networkLogonEvents = new List<LogonEvent>();

                bool skippedEvents = false;
                // Fills the three event lists by ref for this computer id.
                data.GetLogonEventsForComputer(true, computerId, true, ref interactiveLogonEvents, ref remoteLogonEvents, ref networkLogonEvents, ref skippedEvents);


                // The map key is the computer name and the value is its id.
                Computer c = new Computer() { Id = computerId, Name = key };
                SortedDictionary<string, HistoryReportRow> interactiveRows = LoginHistoryByComputerReport2.GetRowsForLogonEvents(interactiveLogonEvents, c, data);
                SortedDictionary<string, HistoryReportRow> remoteRows = LoginHistoryByComputerReport2.GetRowsForLogonEvents(remoteLogonEvents, c, data);
                SortedDictionary<string, HistoryReportRow> networkRows = LoginHistoryByComputerReport2.GetRowsForLogonEvents(networkLogonEvents, c, data);

                //If we don't find any data lets not even add this to the history
                if (interactiveLogonEvents.Count == 0
                    && remoteLogonEvents.Count == 0
                    && networkLogonEvents.Count == 0)
                {
                    // Computers without any event are left out, so they appear neither in the
                    // contents nor in the body.
                    continue;
                }

                LoginHistory newHistory = new LoginHistory();
                // The row lists are always non-null here, which GetDiffStatuses relies on when it
                // loops over the new history without null checks.
                newHistory.InteractiveReportRows = new List<HistoryReportRow>();
                newHistory.RemoteReportRows = new List<HistoryReportRow>();
                newHistory.NetworkReportRows = new List<HistoryReportRow>();
                // Values come out of each SortedDictionary in key order.
                newHistory.InteractiveReportRows.AddRange(interactiveRows.Values);
                newHistory.RemoteReportRows.AddRange(remoteRows.Values);
                newHistory.NetworkReportRows.AddRange(networkRows.Values);
                newHistory.Computer = c;

                lhs.LoginHistoryList.Add(newHistory);
            }

            //sort it alphabetically
            lhs.LoginHistoryList.Sort((LoginHistory a, LoginHistory b) => { return a.Computer.Name.CompareTo(b.Computer.Name); });


            // The sort above uses string.CompareTo, which compares with the current culture that
            // GenerateDocument set.
            return lhs;
        }



        /// <summary>
        /// Adds the network table.
        /// </summary>
        public static void AddNetworkTable(ref Independentsoft.Office.Word.WordDocument doc, string ipAddresses, string dnsEntries, string os)
        {
            // Three label and value rows, operating system, DNS names and IP addresses, with a 25
            // to 75 width split; each label cell gets a dashed right border that separates it from
            // its value.
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] pctWidth = { 25, 75 };


            Cell h1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Operating System"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 25, "");
            h1.RightBorder = new RightBorder(StandardBorderStyle.Dashed);
            Cell h2 = OfficeWordAPIUtil.CreateCell(os, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 75, "");

            Row temp = new Row();
            temp.Add(h1);
            temp.Add(h2);

            Cell h3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "DNS Name(s)"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 25, "");
            h3.RightBorder = new RightBorder(StandardBorderStyle.Dashed);
            Cell h4 = OfficeWordAPIUtil.CreateCell(dnsEntries, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 75, "");

            Row temp2 = new Row();
            temp2.Add(h3);
            temp2.Add(h4);

            Cell h5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "IP Address(es)"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 25, "");
            h5.RightBorder = new RightBorder(StandardBorderStyle.Dashed);
            Cell h6 = OfficeWordAPIUtil.CreateCell(ipAddresses, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 75, "");

            Row temp3 = new Row();
            temp3.Add(h5);
            temp3.Add(h6);

            // Rows are added in operating system, DNS, IP order.
            ReportModernUtil.AddRowToTableReportModernization(t, temp, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(t, temp2, 0, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(t, temp3, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            OfficeWordAPIUtil.TableTextSize(t);

            doc.Body.Add(t);
        }

        /// <summary>
        /// Looks up the computer row by id, picks an OS string with
        /// AssessmentData.GetBestComputerOs, merges DNS names and writes the network table.
        /// </summary>
        public static void AddComputerSection(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, int computerId)
        {
            System.Data.DataTable dt = new DataTable();
            // The id is an int and is concatenated into the SQL text.
            data.db.GetDataTable("select * from computers where id = " + computerId, ref dt);


            // Expects the row to exist; indexing an empty Rows collection throws
            // IndexOutOfRangeException.
            System.Data.DataRow dr = dt.Rows[0];

            string computerIP = SQLiteDatabase.GetStringFromDataRow(dr, "ipAddresses");
            string localDnsEntries = SQLiteDatabase.GetStringFromDataRow(dr, "dnsEntries");
            string computerOS = SQLiteDatabase.GetStringFromDataRow(dr, "os");
            string computerOSRegistry = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
            string computerOSCaption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
            // These two columns default to empty and keep that value when reading them fails.
            string computerOSRelease = "";
            try
            {
                computerOSRelease = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
            }
            catch (Exception)
            {
                //do nothing as it is not supported by an older schema
            }
            string computerOSDisplayVersion = "";
            try
            {
                computerOSDisplayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
            }
            catch (Exception)
            {
                //do nothing as it is not supported by an older schema
            }
            // Combines five OS sources, the last two of which may be empty.
            string localbestComputerOS = AssessmentData.GetBestComputerOs(computerOS, computerOSRegistry, computerOSCaption, computerOSRelease, computerOSDisplayVersion);

            // The stored DNS entry goes first, lowercased, then names resolved from the IP string
            // are appended by ref and joined with a comma and space; a stored PC1.corp and one
            // resolved name X give pc1.corp, X.
            List<string> dnsNames = new List<string>();
            if (localDnsEntries != "")
            {
                dnsNames.Add(localDnsEntries.ToLower());
            }
            data.GetHostnamesFromIp(computerIP, ref dnsNames);
            localDnsEntries = string.Join(", ", dnsNames.ToArray());

            AddNetworkTable(ref doc, computerIP, localDnsEntries, localbestComputerOS);
        }

        /// <summary>
        /// Sets DiffStatus on the rows of the new history and marks old rows that disappeared. If
        /// the whole computer is Added, each new row is Added; otherwise each new row is compared
        /// with the old list of the same logon type by DiffStatusRow. Old rows whose username no
        /// longer appears in the new list of that type become Deleted, and the old lists are
        /// null-checked because oldLh may be an empty placeholder.
        /// </summary>
        public static void GetDiffStatuses(LoginHistory lh, LoginHistory oldLh)
        {
            // lh.DiffStatus is not assigned anywhere in this class; it is read as the history
            // arrives from MainSection.
            if (lh.DiffStatus == Diffable.DiffStatusOptions.Added)
            {
                foreach (HistoryReportRow r in lh.InteractiveReportRows)
                {
                    r.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
                foreach (HistoryReportRow r in lh.RemoteReportRows)
                {
                    r.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
                foreach (HistoryReportRow r in lh.NetworkReportRows)
                {
                    r.DiffStatus = Diffable.DiffStatusOptions.Added;
                }
            }
            else
            {
                // First, go through the newly created one and update the statuses.
                // Add previous values too.
                foreach (HistoryReportRow r in lh.InteractiveReportRows)
                {
                    LoginFailuresByComputerChanges2.DiffStatusRow(r, oldLh.InteractiveReportRows);
                }
                foreach (HistoryReportRow r in lh.RemoteReportRows)
                {
                    LoginFailuresByComputerChanges2.DiffStatusRow(r, oldLh.RemoteReportRows);
                }
                foreach (HistoryReportRow r in lh.NetworkReportRows)
                {
                    LoginFailuresByComputerChanges2.DiffStatusRow(r, oldLh.NetworkReportRows);
                }
            }

            // Second, mark the previous rows that are missing now.
            if (oldLh.InteractiveReportRows != null)
            {
                foreach (HistoryReportRow r in oldLh.InteractiveReportRows)
                {
                    LoginFailuresByComputerChanges2.MarkDeletedRow(r, lh.InteractiveReportRows);
                }
            }
            if (oldLh.RemoteReportRows != null)
            {
                foreach (HistoryReportRow r in oldLh.RemoteReportRows)
                {
                    LoginFailuresByComputerChanges2.MarkDeletedRow(r, lh.RemoteReportRows);
                }
            }
            if (oldLh.NetworkReportRows != null)
            {
                foreach (HistoryReportRow r in oldLh.NetworkReportRows)
                {
                    LoginFailuresByComputerChanges2.MarkDeletedRow(r, lh.NetworkReportRows);
                }
            }
        }

        /// <summary>
        /// Finds the first old row with the same username and stores it, or null, as the previous
        /// value. No match marks the row Added; a match with any of the six counters different
        /// marks it Changed, including the successful counts that the tables do not display.
        /// Example: old FailedLogins7Days 3 and new 5 gives Changed, while a match with equal
        /// counters leaves DiffStatus as it was.
        /// </summary>
        public static void DiffStatusRow(HistoryReportRow lrr, List<HistoryReportRow> oldRows)
        {
            HistoryReportRow oldRow = null;
            if (oldRows != null)
            {
                oldRow = oldRows.Where(r => r.Username == lrr.Username).FirstOrDefault();
            }

            lrr.SetPreviousValue(oldRow);

            if (oldRow == null)
            {
                lrr.DiffStatus = Diffable.DiffStatusOptions.Added;
            }
            else
            {
                if (lrr.OverallSuccessfulLogins != oldRow.OverallSuccessfulLogins
                    || lrr.OverallFailedLogins != oldRow.OverallFailedLogins
                    || lrr.SuccessfulLogins7Days != oldRow.SuccessfulLogins7Days
                    || lrr.FailedLogins7Days != oldRow.FailedLogins7Days
                    || lrr.SuccessfulLogins24Hours != oldRow.SuccessfulLogins24Hours
                    || lrr.FailedLogins24Hours != oldRow.FailedLogins24Hours)
                {
                    lrr.DiffStatus = Diffable.DiffStatusOptions.Changed;
                }
            }
        }

        /// <summary>
        /// Matches by username within one logon type; SingleOrDefault throws if the current list
        /// holds two rows for one username, and a found row leaves the old row's status untouched.
        /// </summary>
        public static void MarkDeletedRow(HistoryReportRow oldRow, List<HistoryReportRow> currentAssessmentRows)
        {
            HistoryReportRow currentAssessmentRow = currentAssessmentRows.Where(r => r.Username == oldRow.Username).SingleOrDefault();

            // If we couldn't find the old row in the new one we need to mark it as deleted.
            if (currentAssessmentRow == null)
            {
                oldRow.DiffStatus = Diffable.DiffStatusOptions.Deleted;
            }
        }

        /// <summary>
        /// Prefixes the localized Domain word and a colon unless the name equals
        /// NetworkLargeFullDetail2.GetOtherString(), in which case the name is returned unchanged;
        /// a null name throws at Equals.
        /// </summary>
        public static string GetDomainColonDomainNameOrOther(string _sDisplayDomain)
        {
            if (!_sDisplayDomain.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                return IL8NHelper._getstring(category, "S5", "Domain") + ": " + _sDisplayDomain;
            }
            return _sDisplayDomain;
        }
    }
}
