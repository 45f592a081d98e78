/*
 * Builds a Word report that compares user logon behavior between a newer and an older assessment
 * snapshot. GenerateDocument sets the thread culture and prepares the page, styles, headers and
 * cover through the shared _reportStyle field, then calls MainSection. MainSection groups each
 * snapshot's users per domain, plus an "Other" group, runs NetworkAssessmentDiffer.ApplyDifference
 * on each old/new pair, and writes a linked table of contents followed by one page per user. For
 * each logon type, AddUserLogonSection sorts rows into Added, Deleted and Changed tables by
 * DiffStatus, and AddUserLogonSectionTable and GetChangeTableCell lay the counts out.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Security.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Color = System.Drawing.Color;

using Independentsoft.Office;
namespace NetworkAssessment.Security.Reports
{
    /// <summary>
    /// Orders logon rows by OverallSuccessfulLogins, largest first; any exception during the
    /// comparison, such as one raised by a null row, makes the pair count as equal.
    /// </summary>
    internal class LogonReportRowComparerBySuccessCount : IComparer<LogonReportRow>
    {
        public int Compare(LogonReportRow x, LogonReportRow y)
        {
            try
            {
                // Returning -1 when x has more successes puts larger counts earlier, e.g. rows
                // with 9 and 4 sort as 9, 4.
                if (x.OverallSuccessfulLogins > y.OverallSuccessfulLogins) return -1;
                else if (x.OverallSuccessfulLogins < y.OverallSuccessfulLogins) return 1;
                else return 0;
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Same descending ordering as the success comparer, keyed on OverallFailedLogins instead;
    /// exceptions also yield 0.
    /// </summary>
    internal class LogonReportRowComparerByFailureCount : IComparer<LogonReportRow>
    {
        public int Compare(LogonReportRow x, LogonReportRow y)
        {
            try
            {
                if (x.OverallFailedLogins > y.OverallFailedLogins) return -1;
                else if (x.OverallFailedLogins < y.OverallFailedLogins) return 1;
                else return 0;
            }
            catch
            {
                return 0;
            }
        }
    }
    /// <summary>
    /// Renders the user behavior changes report; the style passed to GenerateDocument is kept in a
    /// field that the rest of the document build reads.
    /// </summary>
    public class UserBehaviorChanges
    {
        /// <summary>
        /// Category under which every localized string of this report is looked up, together with
        /// the ids S1 to S21.
        /// </summary>
        private const string category = "User Behavior Changes";
        /// <summary>
        /// Assigned by GenerateDocument before any page content is built.
        /// </summary>
        private IReportStyle _reportStyle;

        /// <summary>
        /// Font used for every paragraph and cell this class creates.
        /// </summary>
        public const string _defaultFontName = "Calibri";
        /// <summary>
        /// Renders the report into memory and returns the bytes; because GenerateDocument swallows
        /// exceptions, a failed build returns an empty array rather than throwing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel newData, NetworkAssessmentModel oldData) {
             
            MemoryStream outputStream = new MemoryStream();
            GenerateDocument(reportStyle, outputStream, newData, oldData);
            return outputStream.ToArray();
        }

        /// <summary>
        /// Writes the full report to outStream. Exceptions inside are written to the console and
        /// not rethrown, so callers get no failure signal beyond an empty or incomplete stream. The
        /// thread culture is restored afterwards in either case.
        /// </summary>
        public void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel newData, NetworkAssessmentModel oldData) {
             
            // Saved so that the culture change below, which affects number formatting for the
            // whole thread, can be undone once the document is built.
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // These settings are written onto the caller's IReportStyle object and stay on it
            // after this call.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;

            try
            {
                // Without a culture in the new snapshot, en-US is used; an unknown culture name,
                // or a null newData, throws here and ends up in the catch below.
                if (String.IsNullOrEmpty(newData.Culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(newData.Culture);

                WordDocument doc = new WordDocument();

                // A single section carries the margins and the portrait page size for the whole
                // body.
                PageMargins margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;


                // Creates the named styles, such as Heading11 and Heading21, that the headings
                // added below refer to.
                StandardStyles.CreateStyles(doc);

                
                // ReportName holds the two title lines and is assigned before the header, footer
                // and cover calls that follow.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(UserBehaviorChanges.category, "S1", "Security Assessment"), IL8NHelper._getstring(UserBehaviorChanges.category, "S2", "User Behavior Analysis Changes") };
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(UserBehaviorChanges.category, "S2", "User Behavior Analysis Changes"), IL8NHelper._getstring(UserBehaviorChanges.category, "S3", "SECURITY ASSESSMENT"));
                _reportStyle.AddCoverTable(doc);

                // Keeps the cover alone on its page; the table of contents starts on the next.
                OfficeApiUtil.AddPageBreak(doc);
                MainSection(doc, newData, oldData);
                // Reached only if every step above succeeded; any exception skips the save.
                doc.Save(outStream);

            }
            catch (Exception ex)
            {
                // The error is only logged, and the method continues normally.
                Console.WriteLine(ex);
            }
            // Runs after both success and failure, since the catch handles every exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
             
        }

        /// <summary>
        /// Writes a table of contents and then the per-user pages. Both snapshots are grouped by
        /// domain, and each domain of the new snapshot is diffed against the same domain in the old
        /// one. Returns without adding anything when either snapshot is null, which leaves only the
        /// cover in the document.
        /// </summary>
        public void MainSection(WordDocument doc, NetworkAssessmentModel newData, NetworkAssessmentModel oldData) {
             

            if (newData == null || oldData == null) return;

            // Computers outside Active Directory that have logon events;
            // GetUserBehaviorsDictionary reports them under the "Other" group.
            var newNoDomainComputers = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(newData, true);
            var oldNoDomainComputers = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(oldData, true);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(UserBehaviorChanges.category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Domains are numbered from 1, and the number builds both the visible prefix such as
            // "2 - " and the bookmark name, so the body loop below must count the same way for the
            // links to resolve.
            int domainCount = 1;

            var newUserBehaviorsDict = this.GetUserBehaviorsDictionary(newData, newNoDomainComputers);
            var oldUserBehaviorsDict = this.GetUserBehaviorsDictionary(oldData, oldNoDomainComputers);

            // Only domains in the new snapshot are listed; a domain present only in the old
            // snapshot does not appear.
            foreach (var domainName in newUserBehaviorsDict.Keys)
            {
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(UserBehaviorChanges.category, "S5", "Domain") + domainCount.ToString(), IL8NHelper._getstring(UserBehaviorChanges.category, "S5", "Domain") + ": " + domainName, domainCount.ToString() + " - ", doc);
                int userCount = 1;
                var newUserBehaviors = newUserBehaviorsDict[domainName];
                // Each domain key of the new snapshot must also exist in the old one; otherwise
                // this indexer throws KeyNotFoundException, GenerateDocument logs it, and no
                // document is saved.
                var oldUserBehaviors = oldUserBehaviorsDict[domainName];
                // ApplyDifference takes its arguments by ref as object, so the references are
                // first held in object locals.
                object oldDiffObject = oldUserBehaviors;
                object newDiffObject = newUserBehaviors;
                NetworkAssessmentDiffer.ApplyDifference(ref oldDiffObject, ref newDiffObject);
                foreach (var userBehavior in newUserBehaviors.UserBehaviorList)
                {
                    // The bookmark name uses userCount before the increment in the prefix
                    // argument, so the first user gets bookmark "User11" and prefix "1.1 - ", and
                    // the next gets "1.2 - ".
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(UserBehaviorChanges.category, "S7", "User") + domainCount.ToString() + userCount.ToString(), userBehavior.Logon, domainCount.ToString() + "." + userCount++.ToString() + " - ", doc, 1440);
                }
                domainCount++;
            }
            OfficeApiUtil.AddPageBreak(doc);

            // Reset so that the body bookmarks carry the same numbers as the contents links built
            // above.
            domainCount = 1;
            foreach (var domainName in newUserBehaviorsDict.Keys)
            {
                // Every domain after the first starts on a new page; the first follows the page
                // break added after the contents.
                if (domainCount != 1) OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(UserBehaviorChanges.category, "S5", "Domain") + domainCount.ToString(), doc);
                OfficeApiUtil.AddParagraph(doc, domainCount.ToString() + " - " + IL8NHelper._getstring(UserBehaviorChanges.category, "S5", "Domain") + ": " + domainName, "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                int userCount = 1;
                var newUserBehaviors = newUserBehaviorsDict[domainName];
                var oldUserBehaviors = oldUserBehaviorsDict[domainName];
                object oldDiffObject = oldUserBehaviors;
                object newDiffObject = newUserBehaviors;
                // The differ runs on this domain again before its body is written; the DiffStatus
                // values read below for users and rows depend on this call.
                NetworkAssessmentDiffer.ApplyDifference(ref oldDiffObject, ref newDiffObject);
                foreach (var userBehavior in newUserBehaviors.UserBehaviorList)
                {
                    // Stays an empty UserBehavior, with null row lists, when the user has no
                    // counterpart in the old list; AddUserLogonSection then finds no deleted rows
                    // for that user.
                    UserBehavior oldUserBehavior = new UserBehavior();
                    // IndexOf matches through the Equals that UserBehavior inherits, and it is
                    // evaluated a second time when a match is found.
                    if (oldUserBehaviors.UserBehaviorList.IndexOf(userBehavior) >= 0)
                    {
                        oldUserBehavior = oldUserBehaviors.UserBehaviorList[oldUserBehaviors.UserBehaviorList.IndexOf(userBehavior)];
                    }

                    // Every user after the first in a domain starts on a new page.
                    if (userCount != 1) OfficeApiUtil.AddPageBreak(doc);
                    // Same name as the contents link built for this domain and user number.
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(UserBehaviorChanges.category, "S7", "User") + domainCount.ToString() + userCount.ToString(), doc);
                    OfficeApiUtil.AddParagraph(doc, domainCount.ToString() + "." + userCount.ToString() + " - " + domainName + @"\" + userBehavior.Logon, "Heading11", _defaultFontName);

                    // For a user marked Added, every row in all three lists is set to Added, so
                    // that AddUserLogonSection, which selects rows only by DiffStatus, lists them
                    // all in its Added table.
                    if (userBehavior.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        if (userBehavior.InteractiveReportRows != null)
                        {
                            foreach(var row in userBehavior.InteractiveReportRows)
                            {
                                row.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }
                        }
                        if (userBehavior.RemoteReportRows != null)
                        {
                            foreach(var row in userBehavior.RemoteReportRows)
                            {
                                row.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }
                        }
                        if (userBehavior.NetworkReportRows != null)
                        {
                            foreach(var row in userBehavior.NetworkReportRows)
                            {
                                row.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }
                        }
                    }

                    // Each user gets the same three sections in the order interactive, remote,
                    // network; each pairs the new rows with the old user's rows of the same type.
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(UserBehaviorChanges.category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);
                    AddUserLogonSection(doc, userBehavior.InteractiveReportRows, oldUserBehavior.InteractiveReportRows, userBehavior.Logon);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(UserBehaviorChanges.category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading21", _defaultFontName);
                    AddUserLogonSection(doc, userBehavior.RemoteReportRows, oldUserBehavior.RemoteReportRows, userBehavior.Logon);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(UserBehaviorChanges.category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading21", _defaultFontName);
                    AddUserLogonSection(doc, userBehavior.NetworkReportRows, oldUserBehavior.NetworkReportRows, userBehavior.Logon);
                    userCount++;
                }
                domainCount++;
            }
            

        }

        /// <summary>
        /// Maps each domain name to that domain's UserBehaviors, plus an entry under the localized
        /// "Other" label when there are computers outside any domain. Dictionary.Add throws
        /// ArgumentException on a duplicate key, including a domain named the same as that label.
        /// With null data or null Domains, only the Other entry can be present.
        /// </summary>
        private Dictionary<string, UserBehaviors> GetUserBehaviorsDictionary(NetworkAssessmentModel data, List<Computer> noDomainComputers)
        {
            Dictionary<string, UserBehaviors> userBehaviorsDict = new Dictionary<string, UserBehaviors>();

            if (data != null && data.Domains != null)
            {
                foreach (var domain in data.Domains)
                {
                    var userBehaviors = this.GetUserBehaviors(domain.Computers);
                    userBehaviorsDict.Add(domain.Name, userBehaviors);
                }
            }

            // A null or empty list adds no "Other" entry.
            if (noDomainComputers != null && noDomainComputers.Count > 0)
            {
                var userBehaviors = this.GetUserBehaviors(noDomainComputers);
                userBehaviorsDict.Add(IL8NHelper._getstring(UserBehaviorChanges.category, "S11", "Other"), userBehaviors);
            }
            return userBehaviorsDict;
        }

        /// <summary>
        /// Builds one UserBehavior for each user name that has interactive logons on the given
        /// computers, and attaches remote and network rows only to those users. A user with only
        /// remote or network logons gets no entry, and a user lacking one of those types keeps that
        /// list null.
        /// </summary>
        private UserBehaviors GetUserBehaviors(List<Computer> computers)
        {
            UserBehaviors userBehaviors = new UserBehaviors();

            UserBehaviorAnalysis analysis = new UserBehaviorAnalysis();
            // Each result maps a user name to a collection whose Values are that user's
            // LogonReportRow items.
            var interactiveLogons = analysis.GetLogonsByType(computers, UserBehaviorAnalysis.LogonTypes.Interactive);
            var remoteLogons = analysis.GetLogonsByType(computers, UserBehaviorAnalysis.LogonTypes.Remote);
            var networkLogons = analysis.GetLogonsByType(computers, UserBehaviorAnalysis.LogonTypes.Network);

            // Always a list, possibly empty, so callers can enumerate UserBehaviorList without a
            // null check.
            userBehaviors.UserBehaviorList = new List<UserBehavior>();

            // Interactive logons decide which users exist; the other two maps are only looked up
            // by the same name.
            foreach (var userName in interactiveLogons.Keys)
            {
                UserBehavior userBehavior = new UserBehavior();
                var userInteractiveReportRows = interactiveLogons[userName];
                userBehavior.InteractiveReportRows = new List<LogonReportRow>();
                userBehavior.InteractiveReportRows.AddRange(userInteractiveReportRows.Values);
                userBehavior.Logon = userName;

                if (remoteLogons.ContainsKey(userName))
                {
                    var userRemoteReportRows = remoteLogons[userName];
                    userBehavior.RemoteReportRows = new List<LogonReportRow>();
                    userBehavior.RemoteReportRows.AddRange(userRemoteReportRows.Values);
                }

                if (networkLogons.ContainsKey(userName))
                {
                    var userNetworkReportRows = networkLogons[userName];
                    userBehavior.NetworkReportRows = new List<LogonReportRow>();
                    userBehavior.NetworkReportRows.AddRange(userNetworkReportRows.Values);
                }

                userBehaviors.UserBehaviorList.Add(userBehavior);
            }

            return userBehaviors;
        }

        /// <summary>
        /// Builds a right-aligned cell that shows a count and its change since the old snapshot. A
        /// zero count is grey and shows no change. Otherwise success counts are green and failure
        /// counts red, with a positive change shown as "(+n)" and a negative one as "(-n)".
        /// Example: success 5 with diff 2 gives a green "5 " followed by a bold green "(+2)";
        /// failure 5 with diff -3 gives a red "5 (-3)"; diff 0 shows only the count.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Cell GetChangeTableCell(int value, int diff, int width, bool isSuccess)
        {
            Independentsoft.Office.Word.Tables.Cell changeTableCell = null;

            // A zero value hides the change even when diff is nonzero, e.g. value 0 with diff -4
            // shows only "0".
            if(value == 0)
            {
                changeTableCell = OfficeApiUtil.CreateCell(
                     value.ToString() ?? "",
                     HorizontalAlignmentType.Right,
                     _defaultFontName,
                     20,
                     width: width,
                     foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
            }
            else
            {
                if (isSuccess)
                {
                    // Only this case uses two runs, so a positive change in a success cell is the
                    // only bold text in the count cells.
                    if (diff > 0)
                    {
                        Independentsoft.Office.Word.Paragraph paragraph = OfficeApiUtil.CreateParagraph(value.ToString() + " ",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));

                        OfficeApiUtil.AddRun(paragraph, $@"(+{diff.ToString()})",
                        _defaultFontName,
                        20,
                        bold: true,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));

                        changeTableCell = OfficeApiUtil.CreateCell(paragraph,
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width);
                    }
                    else if (diff < 0)
                    {
                        // diff is negative here, so its ToString already carries the minus sign
                        // inside the brackets.
                        changeTableCell = OfficeApiUtil.CreateCell(
                        value.ToString() + $@" ({diff.ToString()})",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));
                    }
                    else
                    {
                        changeTableCell = OfficeApiUtil.CreateCell(
                        value.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));
                    }
                }
                else
                {
                    // Failure counts stay red whichever way they changed.
                    if (diff > 0)
                    {
                        changeTableCell = OfficeApiUtil.CreateCell(
                        value.ToString() + $@" (+{diff.ToString()})",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                    else if (diff < 0)
                    {
                        changeTableCell = OfficeApiUtil.CreateCell(
                        value.ToString() + $@" ({diff.ToString()})",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                    else
                    {
                        changeTableCell = OfficeApiUtil.CreateCell(
                        value.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: width,
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                }
            }
            return changeTableCell;

        }

        /// <summary>
        /// Writes a header line, a two-row column header, and one row per report row with the
        /// computer name and success and failure counts for three periods. With diffStatus Changed,
        /// each count comes with its change against the row's previous value. With any other
        /// status, plain counts are drawn, green or red when positive and grey when zero.
        /// reportRows is sorted in place.
        /// </summary>
        public static void AddUserLogonSectionTable(WordDocument doc, List<LogonReportRow> reportRows, string header, Diffable.DiffStatusOptions diffStatus)
        {
            doc.Body.Add(OfficeApiUtil.CreateParagraph(header,
                        HorizontalAlignmentType.Left,
                        _defaultFontName,
                        20,
                        false,
                        true));

            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Widths of the computer column and the six count columns; they add up to 100, the
            // table width set below.
            int[] cellWidths = { 28, 12, 12, 12, 12, 12, 12 };

            Table changeTable = new Table(StandardBorderStyle.Grid4_Accent1);
            changeTable.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            changeTable.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            changeTable.Width = new Width(TableWidthUnit.Autofit, 100);
            changeTable.CantSplit = ExtendedBoolean.False; //"if a row is too big to fit on a page will allow it to split across pages

            var headerRow = OfficeApiUtil.AddRowToTable(changeTable,
                                                        new string[] { IL8NHelper._getstring(UserBehaviorChanges.category, "S12", "Computer"), IL8NHelper._getstring(UserBehaviorChanges.category, "S13", "Past 30 days"), "",
                                                                      IL8NHelper._getstring(UserBehaviorChanges.category, "S14", "Past 7 days"), "",
                                                                      IL8NHelper._getstring(UserBehaviorChanges.category, "S15", "Past 24 hours"), ""},
                                                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                                                                      HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                                                                      HorizontalAlignmentType.Center },
                                                        _defaultFontName,
                                                        20, width: cellWidths);
            headerRow.Header = ExtendedBoolean.False;

            // In the first row, cells 2, 4 and 6 continue the merge started to their left, so each
            // period title spans its Success and Failure columns and the Computer title stays a
            // single cell.
            int index = 0;
            foreach (var cell in headerRow.Content)
            {
                if (index == 0 || index == 1 || index == 3 || index == 5)   //if it is in a column that has its own sub headers, create a gap
                {
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell();
                    cell.HorizontallyMergedCell.Type = MergeCellType.Restart;
                }
                else
                {
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell();
                    cell.HorizontallyMergedCell.Type = MergeCellType.Continuation;
                }
                index++;
            }

            // The second header row puts Success and Failure under each period, in the same order
            // as the data columns.
            var headerRow2 = OfficeApiUtil.AddRowToTable(changeTable,
                                                         new string[] { "", IL8NHelper._getstring(UserBehaviorChanges.category, "S20", "Success"), IL8NHelper._getstring(UserBehaviorChanges.category, "S21", "Failure"), IL8NHelper._getstring(UserBehaviorChanges.category, "S20", "Success"), IL8NHelper._getstring(UserBehaviorChanges.category, "S21", "Failure"), IL8NHelper._getstring(UserBehaviorChanges.category, "S20", "Success"), IL8NHelper._getstring(UserBehaviorChanges.category, "S21", "Failure") },
                                                         HorizontalAlignmentType.Left,
                                                         _defaultFontName,
                                                         20, width: cellWidths);
            headerRow2.Header = ExtendedBoolean.False;
            var greyHeader = Color.FromArgb(213, 213, 213);
            // Rows 0 and 1 are the two header rows just added.
            OfficeApiUtil.SetRowColor(changeTable, 0, greyHeader);
            OfficeApiUtil.SetRowColor(changeTable, 1, greyHeader);

            // rowCount counts data rows from 1 and is passed to SetRowColor as a table row index,
            // where indexes 0 and 1 are the header rows.
            int rowCount = 1;
            LogonReportRowComparerBySuccessCount logonReportRowComparerBySuccessCount = new LogonReportRowComparerBySuccessCount();
            // Rows with the most overall successes come first, and the passed list keeps this new
            // order.
            reportRows.Sort(logonReportRowComparerBySuccessCount);
            foreach (var report in reportRows)
            {
                var row = new Independentsoft.Office.Word.Tables.Row();
                var cellList = new Independentsoft.Office.Word.Tables.Cell[7];
                // Each slot starts as an empty cell; both branches below replace every slot.
                for (int i = 0; i < cellList.Length; i++) cellList[i] = new Independentsoft.Office.Word.Tables.Cell();

                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // GetPreviousValue returns object, so it is cast back to LogonReportRow to
                    // read the earlier counts.
                    LogonReportRow changedVersionOfReport = (LogonReportRow)report.GetPreviousValue();
                    // Each change is new minus old: e.g. 7 successful logons in the past 24 hours
                    // now against 4 before gives 3, shown as "7 (+3)".
                    var successfulLogins24HoursDiff = report.SuccessfulLogins24Hours - changedVersionOfReport.SuccessfulLogins24Hours;
                    var failedLogins24HoursDiff = report.FailedLogins24Hours - changedVersionOfReport.FailedLogins24Hours;
                    var successfulLogins7DaysDiff = report.SuccessfulLogins7Days - changedVersionOfReport.SuccessfulLogins7Days;
                    var failedLogins7DaysDiff = report.FailedLogins7Days - changedVersionOfReport.FailedLogins7Days;
                    var successfulLoginsOverallDiff = report.OverallSuccessfulLogins - changedVersionOfReport.OverallSuccessfulLogins;
                    var failedLoginsOverallDiff = report.OverallFailedLogins - changedVersionOfReport.OverallFailedLogins;

                    cellList[0] = OfficeApiUtil.CreateCell(report.ComputerName ?? "",
                        HorizontalAlignmentType.Left,
                        _defaultFontName,
                        20,
                        width: cellWidths[0]);
                    // Slots follow the column order: 1 and 2 take the overall counts under "Past
                    // 30 days", 3 and 4 the seven-day counts, 5 and 6 the 24-hour counts, with
                    // success before failure in each pair.
                    cellList[5] = GetChangeTableCell(report.SuccessfulLogins24Hours, successfulLogins24HoursDiff, cellWidths[1], true);
                    cellList[6] = GetChangeTableCell(report.FailedLogins24Hours, failedLogins24HoursDiff, cellWidths[2], false);
                    cellList[3] = GetChangeTableCell(report.SuccessfulLogins7Days, successfulLogins7DaysDiff, cellWidths[3], true);
                    cellList[4] = GetChangeTableCell(report.FailedLogins7Days, failedLogins7DaysDiff, cellWidths[4], false);
                    cellList[1] = GetChangeTableCell(report.OverallSuccessfulLogins, successfulLoginsOverallDiff, cellWidths[5], true);
                    cellList[2] = GetChangeTableCell(report.OverallFailedLogins, failedLoginsOverallDiff, cellWidths[6], false);
                }
                else
                {
                    // Added and Deleted rows have no earlier value to compare against, so only
                    // their current counts are shown.
                    cellList[0] = OfficeApiUtil.CreateCell(report.ComputerName ?? "",
                        HorizontalAlignmentType.Left,
                        _defaultFontName,
                        20,
                        width: cellWidths[0]);

                    // A positive success count is green, a positive failure count red, and a zero
                    // count grey.
                    if (report.SuccessfulLogins24Hours > 0)
                    {
                        cellList[5] = OfficeApiUtil.CreateCell(report.SuccessfulLogins24Hours.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[1],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));
                    }
                    else
                    {
                        cellList[5] = OfficeApiUtil.CreateCell(report.SuccessfulLogins24Hours.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[1],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }

                    if (report.FailedLogins24Hours > 0)
                    {
                        cellList[6] = OfficeApiUtil.CreateCell(report.FailedLogins24Hours.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[2],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                    else
                    {
                        cellList[6] = OfficeApiUtil.CreateCell(report.FailedLogins24Hours.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[2],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }

                    if (report.SuccessfulLogins7Days > 0)
                    {
                        cellList[3] = OfficeApiUtil.CreateCell(report.SuccessfulLogins7Days.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[3],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));
                    }
                    else
                    {
                        cellList[3] = OfficeApiUtil.CreateCell(report.SuccessfulLogins7Days.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[3],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }

                    if (report.FailedLogins7Days > 0)
                    {
                        cellList[4] = OfficeApiUtil.CreateCell(report.FailedLogins7Days.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[4],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                    else
                    {
                        cellList[4] = OfficeApiUtil.CreateCell(report.FailedLogins7Days.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[4],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }

                    if (report.OverallSuccessfulLogins > 0)
                    {
                        cellList[1] = OfficeApiUtil.CreateCell(report.OverallSuccessfulLogins.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[5],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Green));
                    }
                    else
                    {
                        cellList[1] = OfficeApiUtil.CreateCell(report.OverallSuccessfulLogins.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[5],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }

                    if (report.OverallFailedLogins > 0)
                    {
                        cellList[2] = OfficeApiUtil.CreateCell(report.OverallFailedLogins.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[6],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.Red));
                    }
                    else
                    {
                        cellList[2] = OfficeApiUtil.CreateCell(report.OverallFailedLogins.ToString() ?? "",
                        HorizontalAlignmentType.Right,
                        _defaultFontName,
                        20,
                        width: cellWidths[6],
                        foregroundColor: new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                    }
                }

                for (int i = 0; i < cellList.Length; i++) row.Add(cellList[i]);
                // Rows are appended in the sorted order, so the table runs from most to fewest
                // overall successes.
                changeTable.Add(row);
                if (rowCount % 2 == 0) OfficeApiUtil.SetRowColor(changeTable, rowCount, Color.LightYellow);
                rowCount++;

            }
            // The table is added to the body only after all its rows are built.
            doc.Body.Add(changeTable);
        }

        /// <summary>
        /// Splits one logon type's rows into added, deleted and changed groups and writes a table
        /// for each non-empty group, in that order. If all three groups are empty, it writes a "No
        /// Changes Detected" line instead. Added and changed rows come from the new list and
        /// deleted rows from the old list, because a deleted row exists only in the old snapshot. A
        /// null list counts as empty.
        /// </summary>
        public static void AddUserLogonSection(WordDocument doc, List<LogonReportRow> newReportRows, List<LogonReportRow> oldReportRows, string key)
        {
            List<LogonReportRow> addedReports = new List<LogonReportRow>();
            List<LogonReportRow> deletedReports = new List<LogonReportRow>();
            List<LogonReportRow> changedReports = new List<LogonReportRow>();

            if (newReportRows != null)
            {
                foreach (var userReport in newReportRows)
                {
                    if (userReport.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        addedReports.Add(userReport);
                    }
                }

                foreach (var userReport in newReportRows)
                {
                    if (userReport.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changedReports.Add(userReport);
                    }
                }
            }

            if (oldReportRows != null)
            {
                foreach (var userReport in oldReportRows)
                {
                    if (userReport.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deletedReports.Add(userReport);
                    }
                }
            }

            // Empty paragraphs separate the tables; none follows the Changed table, since it comes
            // last.
            if (addedReports.Count > 0)
            {
                AddUserLogonSectionTable(doc, addedReports, IL8NHelper._getstring(UserBehaviorChanges.category, "S16", "Added"), Diffable.DiffStatusOptions.Added);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }

            if (deletedReports.Count > 0)
            {
                AddUserLogonSectionTable(doc, deletedReports, IL8NHelper._getstring(UserBehaviorChanges.category, "S17", "Deleted"), Diffable.DiffStatusOptions.Deleted);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }

            if (changedReports.Count > 0)
            {
                AddUserLogonSectionTable(doc, changedReports, IL8NHelper._getstring(UserBehaviorChanges.category, "S18", "Changed"), Diffable.DiffStatusOptions.Changed);
            }

            // Also reached when both lists are null, e.g. for a user with no remote logons in
            // either snapshot.
            if (addedReports.Count == 0 && deletedReports.Count == 0 && changedReports.Count == 0)
            {
                doc.Body.Add(OfficeApiUtil.CreateParagraph(  IL8NHelper._getstring(UserBehaviorChanges.category, "S19", "No Changes Detected"),
                                    HorizontalAlignmentType.Left,
                                    _defaultFontName,
                                    20,
                                    false,
                                    true));
            }
        }

    }

    /// <summary>
    /// One user's logon rows, split by logon type; a list is null when the user has no logons of
    /// that type. Logon is the only match property it lists.
    /// </summary>
    internal class UserBehavior : Diffable
    {
        public List<LogonReportRow> InteractiveReportRows { get; set; }
        public List<LogonReportRow> NetworkReportRows { get; set; }
        public List<LogonReportRow> RemoteReportRows { get; set; }
        public string Logon { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Logon" };
        }
    }

    /// <summary>
    /// All user behaviors of one domain or of the "Other" group, wrapped in one Diffable so that
    /// each domain's old and new sets can be passed to the differ together.
    /// </summary>
    internal class UserBehaviors : Diffable
    {
        public List<UserBehavior> UserBehaviorList { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "UserBehaviorList" };
        }
    }
}
