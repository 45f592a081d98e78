/*
 * Builds a Word report that compares failed-login data from two NetworkAssessmentModel snapshots,
 * new and old, and returns it as a stream or byte array. GenerateDocument sets the thread culture,
 * page layout, headers and cover, then hands off to MainSection. MainSection groups each
 * snapshot's computers by domain, plus an "Other" bucket for computers passed in separately, and
 * writes a linked table of contents. It then writes one page per computer, with three logon-type
 * sections. Each section splits rows by DiffStatus into Added, Deleted and Changed tables built by
 * AddLogonTypeSectionTable and GetChangeTableCell. NetworkAssessmentDiffer.ApplyDifference must
 * run on each domain before any DiffStatus is read, and the static style and font fields are
 * shared by all calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Color = System.Drawing.Color;
using WordColor = Independentsoft.Office.Word.Color;
using System.Threading;
using Independentsoft.Office.Word.Fields;


namespace NetworkAssessment.Security.Reports
{
    public class LoginFailuresByComputerChanges
    {
        /// <summary>
        /// Passed as the first argument of every IL8NHelper._getstring call in this class, together
        /// with an S-numbered key and English text.
        /// </summary>
        static string category = "Login Failures By Computer Changes";
        /// <summary>
        /// Replaced on every GenerateDocument call. HeaderPadding and IsLandscape are written onto
        /// the style object the caller passed, so the caller sees those values afterwards.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Public and static, so changing it alters the font of every paragraph and cell produced
        /// here for all later reports.
        /// </summary>
        public static string  _defaultFontName = "Calibri";


        /// <summary>
        /// Generate the assessment document.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            // GenerateDocument catches and logs its own exceptions, so after a failure this
            // returns whatever reached the stream, which may be nothing.
            MemoryStream ms = new MemoryStream();
            GenerateDocument(reportStyle, ms, newData, oldData);
            return ms.ToArray();

        }
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
        {
            // Captured before the try so it can be restored at the end. The catch below handles
            // every exception, so the restore runs on failure as well.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // The caller's style is forced to portrait here. This matches the portrait page size
            // chosen for the section below.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // The whole build runs under the report's culture, falling back to en-US when none
                // is set, so any culture-dependent text produced while building follows the
                // snapshot's culture.
                if (string.IsNullOrEmpty(newData.Culture))
                    
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.Culture);

                WordDocument finaldocument = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                finaldocument.Body.Section = section;
                StandardStyles.CreateStyles(finaldocument);

                // ReportName is set before SetHeadersAndFooters and AddCoverTable, which are given
                // the same style object.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login Failures by Computer Changes") };
                _reportStyle.SetHeadersAndFooters(finaldocument, IL8NHelper._getstring(category, "S2", "Login Failures by Computer Changes"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                _reportStyle.AddCoverTable(finaldocument);
                OfficeApiUtil.AddPageBreak(finaldocument);
                // The body goes after the cover page break. Nothing is written to outStream until
                // Save, so an exception anywhere above leaves the stream untouched.
                MainSection(finaldocument, newData, oldData);

                finaldocument.Save(outStream);
            }
            // ReSharper disable EmptyGeneralCatchClause
            catch (Exception e)
            // ReSharper restore EmptyGeneralCatchClause
            {
                // Any failure, including a missing domain in the old snapshot or a duplicate
                // dictionary key, ends up here. It is written to the console and no document is
                // saved.
                Console.WriteLine(e);
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        public static void MainSection(WordDocument doc, NetworkAssessmentModel newData, NetworkAssessmentModel oldData)
            {

                // Both snapshots are required because every domain is looked up in both
                // dictionaries. With either one missing, the document keeps only its cover page
                // and page break.
                if (newData == null || oldData == null)
                    return;                

                // The true flag is passed the same way for both snapshots, so their "Other"
                // buckets are built alike.
                List<Computer> newNoDomainComputers = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(newData, true);
                List<Computer> oldNoDomainComputers = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(oldData, true);

                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                int domainCounter = 1;

                Dictionary<string, LoginHistories> newLoginHistories = GetLoginHistoryDictionary(newData, newNoDomainComputers);
                Dictionary<string, LoginHistories> oldLoginHistories = GetLoginHistoryDictionary(oldData, oldNoDomainComputers);


                // First pass writes the table of contents. Each entry links to a bookmark that the
                // second pass creates under the same name. With the default text, domain 2 links
                // to "Domain2" and its third computer to "User23", labelled "2.3 - ".
                foreach (string domainName in newLoginHistories.Keys)
                {
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCounter,
                                                         IL8NHelper._getstring(category, "S5", "Domain") + ": " + domainName, domainCounter + " - ", doc);
                    int loginCounter = 1;
                    LoginHistories newLoginHistory = newLoginHistories[domainName];
                    // Each domain in the new snapshot must also exist in the old one. Otherwise
                    // the indexer throws KeyNotFoundException and GenerateDocument catches it.
                    LoginHistories oldLoginHistory = oldLoginHistories[domainName];

                    LoginHistories DiffData = oldLoginHistory;

                    // ApplyDifference takes ref object parameters, so object-typed locals are
                    // needed. The old history is passed first and the new one second.
                    Diffable _t = DiffData;
                    object changed1 = _t;
                    object changed2 = newLoginHistory;
                    NetworkAssessmentDiffer.ApplyDifference(ref changed1, ref changed2);
                    foreach (LoginHistory newLoginHistoryComputer in newLoginHistory.LoginHistoryList)
                    {
                        OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "User") + domainCounter + loginCounter,
                                                             newLoginHistoryComputer.Computer.Name, domainCounter + "." + loginCounter++ + " - ", doc, 1440);
                    }
                    domainCounter++;
                }
                OfficeApiUtil.AddPageBreak(doc);

                // Second pass writes the bodies. Counters restart at 1 so the bookmark names match
                // the hyperlinks written above.
                domainCounter = 1;
                foreach (string domainName in newLoginHistories.Keys)
                {
                    if (domainCounter != 1)
                        OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCounter, doc);
                    OfficeApiUtil.AddParagraph(doc, domainCounter + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domainName, "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    int computerCounter = 1;
                    LoginHistories newLoginHistory = newLoginHistories[domainName];
                    LoginHistories oldLoginHistory = oldLoginHistories[domainName];
                    LoginHistories DiffData = oldLoginHistory;
                    
                    Diffable _t = DiffData;
                    object changed1 = _t;
                    object changed2 = newLoginHistory;
                    // Runs the same differ call again for this domain before the DiffStatus and
                    // GetPreviousValue reads below.
                    NetworkAssessmentDiffer.ApplyDifference(ref changed1, ref changed2);
                    foreach (LoginHistory newLoginHistoryComputer in newLoginHistory.LoginHistoryList)
                    {
                        // IndexOf matches on LoginHistory's own equality. When the computer is
                        // absent from the old snapshot, a fresh LoginHistory stands in, and
                        // AddLogonTypeSection skips its row lists if they are null.
                        LoginHistory oldLoginHistoryComputer = new LoginHistory();
                        if (oldLoginHistory.LoginHistoryList.IndexOf(newLoginHistoryComputer) >= 0)
                        {
                            oldLoginHistoryComputer = oldLoginHistory.LoginHistoryList[oldLoginHistory.LoginHistoryList.IndexOf(newLoginHistoryComputer)];
                        }
                        // Each computer after the first in a domain starts on a new page. The
                        // domain heading shares the first computer's page.
                        if (computerCounter != 1)
                            OfficeApiUtil.AddPageBreak(doc);

                        OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + domainCounter + computerCounter, doc);
                        OfficeApiUtil.AddParagraph(doc,
                                                   domainCounter + "." + computerCounter + " - " + domainName + "\\" +
                                                   newLoginHistoryComputer.Computer.Name, "Heading11", _defaultFontName);

                        // A newly added computer has its rows forced to Added, so
                        // AddLogonTypeSection lists them all in the Added table, whatever status
                        // they had.
                        if (newLoginHistoryComputer.DiffStatus == Diffable.DiffStatusOptions.Added)
                        {
                            foreach (HistoryReportRow historyReportRow in newLoginHistoryComputer.InteractiveReportRows)
                            {
                                historyReportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }
                            foreach (HistoryReportRow historyReportRow in newLoginHistoryComputer.RemoteReportRows)
                            {
                                historyReportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }

                            foreach (HistoryReportRow historyReportRow in newLoginHistoryComputer.NetworkReportRows)
                            {
                                historyReportRow.DiffStatus = Diffable.DiffStatusOptions.Added;
                            }
                        }

                        OfficeApiUtil.AddEmptyParagraph(doc);
                        OfficeApiUtil.AddParagraph(doc, newLoginHistoryComputer.Computer.osBestValue, HorizontalAlignmentType.Center, _defaultFontName, 16, false, false);

                        OfficeApiUtil.AddEmptyParagraph(doc);
                        LoginHistoryByComputer.AddNetworkTable(doc, newLoginHistoryComputer.Computer);
                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);
                        // The three sections pair the new and old row lists of the same logon
                        // type. The old lists supply the Deleted rows and the new lists supply
                        // Added and Changed.
                        AddLogonTypeSection(doc, newLoginHistoryComputer.InteractiveReportRows, oldLoginHistoryComputer.InteractiveReportRows, newLoginHistoryComputer.Computer);

                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading21", _defaultFontName);
                        AddLogonTypeSection(doc, newLoginHistoryComputer.RemoteReportRows, oldLoginHistoryComputer.RemoteReportRows, newLoginHistoryComputer.Computer);
                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading21", _defaultFontName);
                        AddLogonTypeSection(doc, newLoginHistoryComputer.NetworkReportRows, oldLoginHistoryComputer.NetworkReportRows, newLoginHistoryComputer.Computer);
                        computerCounter++;
                    }
                    domainCounter++;
                }
            }
        
            

        /// <summary>
        /// Builds a right-aligned count cell. A zero value is grey and shows no difference. Any
        /// other value is red, with the signed change in brackets: value 5 with diff 3 gives "5
        /// (+3)", diff -2 gives "5 (-2)", and diff 0 gives just "5".
        /// </summary>
        public static Cell GetChangeTableCell(int value, int diff, int width)
        {
            Cell cell = null;
            if (value == 0)
            {
                cell = OfficeApiUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new WordColor( Color.FromArgb(157, 157, 157))); ;
            }
            else
            {
                if (diff > 0)
                {
                    cell = OfficeApiUtil.CreateCell(value.ToString() + " (+" + diff.ToString() + ")", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new WordColor(Color.Red));
                }
                else if (diff < 0)
                {
                    // No plus sign is added here, because a negative int's ToString already starts
                    // with the minus sign.
                    cell = OfficeApiUtil.CreateCell(value.ToString() + " (" + diff.ToString() + ")", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new WordColor(Color.Red));
                }
                else
                {
                    cell = OfficeApiUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, width, ShadingPattern.Clear, new WordColor(Color.Red));
                }
            }
            return cell;
        }

        /// <summary>
        /// Writes a caption, then a full-width fixed-layout table with two grey header rows. Below
        /// them comes one row per report row. Columns are User, Past 30 Days, Past 7 Days and Past
        /// 24 Hours, with widths 40/20/20/20.
        /// </summary>
        public static void AddLogonTypeSectionTable(WordDocument doc, List<HistoryReportRow> newReportRows, string header, Diffable.DiffStatusOptions diffStatus)
        {
            doc.Body.Add(OfficeApiUtil.CreateParagraph(header, HorizontalAlignmentType.Center, _defaultFontName, 20, false,
                                                       true));
            OfficeApiUtil.AddEmptyParagraph(doc);
            Table table = new Table(StandardBorderStyle.Single);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50);
            table.Width = new Width(TableWidthUnit.Percent, 100);
            table.Layout = TableLayout.FixedWidth;
            int[] columnWidths = { 40, 20, 20, 20 };
            int rowHeight = 20;
            Color lightGrey = Color.FromArgb(213, 213, 213);
            Cell[] headerCells = new Cell[4];
            for (int i = 0; i < headerCells.Length; i++) headerCells[i] = new Cell();
            headerCells[0] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S7", "User"), HorizontalAlignmentType.Center,
                                                      _defaultFontName, rowHeight, false, false, columnWidths[0],
                                                      ShadingPattern.Clear);
            headerCells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Past 30 Days"), HorizontalAlignmentType.Left,
                                                      _defaultFontName, rowHeight, false, false, columnWidths[1],
                                                      ShadingPattern.Clear);
            headerCells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Past 7 Days"), HorizontalAlignmentType.Left,
                                                      _defaultFontName, rowHeight, false, false, columnWidths[2],
                                                      ShadingPattern.Clear);
            headerCells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Past 24 Hours"), HorizontalAlignmentType.Left,
                                                      _defaultFontName, rowHeight, false, false, columnWidths[3],
                                                      ShadingPattern.Clear);
            Row headerRow = new Row();
            for (int i = 0; i < 4; i++) headerRow.Add(headerCells[i]);
            table.Add(headerRow);
            for (int i = 0; i < headerCells.Length; i++) headerCells[i] = new Cell();
            headerCells[0] = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Center, _defaultFontName,
                                                      rowHeight, false, false, columnWidths[0], ShadingPattern.Clear);
            headerCells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), HorizontalAlignmentType.Left, _defaultFontName,
                                                      rowHeight, false, false, columnWidths[1], ShadingPattern.Clear);
            headerCells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), HorizontalAlignmentType.Left, _defaultFontName,
                                                      rowHeight, false, false, columnWidths[2], ShadingPattern.Clear);
            headerCells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Failure"), HorizontalAlignmentType.Left, _defaultFontName,
                                                      rowHeight, false, false, columnWidths[3], ShadingPattern.Clear);
            headerCells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.RestartMergedRange };
            Row headerRow2 = new Row();
            for (int i = 0; i < headerCells.Length; i++) headerRow2.Add(headerCells[i]);
            table.Add(headerRow2);
            // Both header rows are set not to act as repeating header rows.
            headerRow.Header = ExtendedBoolean.False;
            headerRow2.Header = ExtendedBoolean.False;
            OfficeApiUtil.SetRowColor(table, 0, lightGrey);
            OfficeApiUtil.SetRowColor(table, 1, lightGrey);
            Independentsoft.Office.Word.Color textColor = new WordColor("Red");
            // Data rows start at table index 2, after the two header rows. Odd indexes are shaded,
            // so the second, fourth, and later data rows turn light yellow.
            int counter = 2;

            var comparer = new HistoryReportRowComparerByFailureCount();
            // Sorts the caller's list in place and then reverses it, so rows come out in the
            // opposite of the comparer's order.
            newReportRows.Sort(comparer);
            newReportRows.Reverse();
            foreach (HistoryReportRow newReportRow in newReportRows)
            {
                for (int i = 0; i < headerCells.Length; i++) headerCells[i] = new Cell();
                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Changed rows must return a HistoryReportRow from GetPreviousValue, or the
                    // cast throws. The differences are new minus old: 5 failures now against 2
                    // before gives +3.
                    HistoryReportRow old = (HistoryReportRow)newReportRow.GetPreviousValue();
                    int failedLogins24HoursChange = newReportRow.FailedLogins24Hours - old.FailedLogins24Hours;
                    int failedLogins7DaysChange = newReportRow.FailedLogins7Days - old.FailedLogins7Days;
                    int overallFailedLoginsChange = newReportRow.OverallFailedLogins - old.OverallFailedLogins;

                    headerCells[0] = OfficeApiUtil.CreateCell(newReportRow.Username, HorizontalAlignmentType.Center, _defaultFontName, rowHeight, false, false, columnWidths[0], ShadingPattern.Clear);
                    // Cell index 3 holds the 24-hour count, 2 the 7-day count and 1 the overall
                    // count under "Past 30 Days". This mirrors the header order.
                    headerCells[3] = GetChangeTableCell(newReportRow.FailedLogins24Hours, failedLogins24HoursChange, columnWidths[1]);
                    headerCells[2] = GetChangeTableCell(newReportRow.FailedLogins7Days, failedLogins7DaysChange, columnWidths[2]);
                    headerCells[1] = GetChangeTableCell(newReportRow.OverallFailedLogins, overallFailedLoginsChange, columnWidths[3]);
                }
                else
                {
                    // Added and Deleted rows show plain counts: red when above zero, grey when
                    // zero.
                    headerCells[0] = OfficeApiUtil.CreateCell(newReportRow.Username, HorizontalAlignmentType.Center, _defaultFontName, rowHeight, false, false, columnWidths[0], ShadingPattern.Clear);
                    if (newReportRow.FailedLogins24Hours > 0)
                        headerCells[3] = OfficeApiUtil.CreateCell(newReportRow.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[3], ShadingPattern.Clear, textColor);
                    else
                        headerCells[3] = OfficeApiUtil.CreateCell(newReportRow.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[3], ShadingPattern.Clear, new WordColor(Color.FromArgb(157, 157, 157)));
                    if (newReportRow.FailedLogins7Days > 0)
                        headerCells[2] = OfficeApiUtil.CreateCell(newReportRow.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[2], ShadingPattern.Clear, textColor);
                    else
                        headerCells[2] = OfficeApiUtil.CreateCell(newReportRow.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[2], ShadingPattern.Clear, new WordColor(Color.FromArgb(157, 157, 157)));
                    if (newReportRow.OverallFailedLogins > 0)
                        headerCells[1] = OfficeApiUtil.CreateCell(newReportRow.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[1], ShadingPattern.Clear, textColor);
                    else
                        headerCells[1] = OfficeApiUtil.CreateCell(newReportRow.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, rowHeight, false, false, columnWidths[1], ShadingPattern.Clear, new WordColor(Color.FromArgb(157, 157, 157)));

                }
                Row newRow = new Row();
                for (int i = 0; i < headerCells.Length; i++) newRow.Add(headerCells[i]);
                table.Add(newRow);
                if (counter % 2 == 1)
                    OfficeApiUtil.SetRowColor(table, counter, Color.LightYellow);
                counter++;
            }
            doc.Body.Add(table);
        }
        /// <summary>
        /// Sorts one logon type's rows into three lists by DiffStatus and writes up to three
        /// tables, in the order Added, Deleted, Changed. When all three are empty, a "No Changes
        /// Detected" line is written instead. Either list may be null and is then skipped.
        /// </summary>
        public static void AddLogonTypeSection(WordDocument doc, List<HistoryReportRow> newReportRows, List<HistoryReportRow> oldReportRows, Computer computer)
        {
            List<HistoryReportRow> addedReports = new List<HistoryReportRow>();
            List<HistoryReportRow> removedReports = new List<HistoryReportRow>();
            List<HistoryReportRow> changedReports = new List<HistoryReportRow>();

            if (newReportRows != null)
            {
                foreach (HistoryReportRow report in newReportRows)
                {
                    if (report.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        addedReports.Add(report);
                    }
                }
                foreach (HistoryReportRow report in newReportRows)
                {
                    if (report.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changedReports.Add(report);
                    }
                }
            }
            if (oldReportRows != null)
            {
                // Deleted rows exist only in the old snapshot, so they are taken from the old list
                // rather than the new one.
                foreach (HistoryReportRow report in oldReportRows)
                {
                    if (report.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        removedReports.Add(report);
                    }
                }
            }


            if (addedReports.Count > 0)
            {
                AddLogonTypeSectionTable(doc, addedReports, IL8NHelper._getstring(category, "S15", "Added"), Diffable.DiffStatusOptions.Added);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            // A blank paragraph follows the Added and Deleted tables but not the Changed table,
            // which is always the last one written.
            if (removedReports.Count > 0)
            {
                AddLogonTypeSectionTable(doc, removedReports, IL8NHelper._getstring(category, "S16", "Deleted"), Diffable.DiffStatusOptions.Deleted);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            if (changedReports.Count > 0)
            {
                AddLogonTypeSectionTable(doc, changedReports, IL8NHelper._getstring(category, "S17", "Changed"), Diffable.DiffStatusOptions.Changed);
            }

            if (addedReports.Count == 0 && removedReports.Count == 0 && changedReports.Count == 0)
            {
                doc.Body.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "No Changes Detected"), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true));
            }
        }

        /// <summary>
        /// Maps each domain name to its computers' login histories, then adds an "Other" entry for
        /// the separately supplied computers when there are any. Dictionary.Add throws on a
        /// repeated domain name, or on a domain named like the "Other" label.
        /// </summary>
        private static Dictionary<string, LoginHistories> GetLoginHistoryDictionary(NetworkAssessmentModel data, List<Computer> noDomainComputers)
        {
            Dictionary<string, LoginHistories> loginHistory = new Dictionary<string, LoginHistories>();
            if (data != null)
            {
                if (data.Domains != null)
                {
                    foreach (Domain domain in data.Domains)
                    {
                        LoginHistories histories = GetLoginHistories(domain.Computers);
                        loginHistory.Add(domain.Name, histories);
                    }
                }
            }

            if (noDomainComputers != null && noDomainComputers.Count > 0)
            {
                LoginHistories histories = GetLoginHistories(noDomainComputers);
                // The key is the localized "Other" text. MainSection's old-snapshot lookup
                // therefore succeeds only if both snapshots produced this entry under the same
                // text.
                loginHistory.Add(IL8NHelper._getstring(category, "S19", "Other"), histories);
            }

            return loginHistory;
        }


        /// <summary>
        /// Builds one LoginHistory per computer that has at least one interactive, remote or
        /// network logon event. The computers list must be non-null for the foreach.
        /// </summary>
        private static LoginHistories GetLoginHistories(List<Computer> computers)
        {
            LoginHistories histories = new LoginHistories();
            histories.LoginHistoryList = new List<LoginHistory>();
            foreach (Computer computer in computers)
            {
                List<LogonEvent> interactiveLogonEvents = new List<LogonEvent>();
                List<LogonEvent> remoteLogonEvents = new List<LogonEvent>();
                List<LogonEvent> networkLogonEvents = new List<LogonEvent>();

                NetworkAssessmentModel.GetLogonEventsForComputer(computer, true, ref interactiveLogonEvents, ref remoteLogonEvents,
                                                            ref networkLogonEvents);
                // Each SortedDictionary is keyed by string, so its Values come out in ascending
                // key order when copied into the row lists below.
                SortedDictionary<string, HistoryReportRow> interactiveReport = LoginHistoryByComputer.GetRowsForLogonEvents(interactiveLogonEvents, computer);
                SortedDictionary<string, HistoryReportRow> remoteInteractiveReport = LoginHistoryByComputer.GetRowsForLogonEvents(remoteLogonEvents, computer);
                SortedDictionary<string, HistoryReportRow> networkReport = LoginHistoryByComputer.GetRowsForLogonEvents(networkLogonEvents, computer);

                // The row dictionaries are built before this check, but a computer with no events
                // of any type is left out of the result entirely.
                if (interactiveLogonEvents.Count == 0 && remoteLogonEvents.Count == 0 && networkLogonEvents.Count == 0)
                {
                    continue;
                }

                LoginHistory history = new LoginHistory();
                history.InteractiveReportRows = new List<HistoryReportRow>();
                history.RemoteReportRows = new List<HistoryReportRow>();
                history.NetworkReportRows = new List<HistoryReportRow>();

                history.InteractiveReportRows.AddRange(interactiveReport.Values);
                history.RemoteReportRows.AddRange(remoteInteractiveReport.Values);
                history.NetworkReportRows.AddRange(networkReport.Values);

                history.Computer = computer;

                histories.LoginHistoryList.Add(history);

            }
            return histories;
        }
    }
}
