/*
 * Builds a Word report of logon activity. It has a cover page, a table of contents, and, for each
 * user, tables and pie charts of successful and failed logons per computer, grouped by domain with
 * a final group for computers outside Active Directory. GenerateDocument sets the thread culture
 * and document layout, then hands off to MainSection. MainSection calls GetLogonsByType, which
 * uses IsLogonType to gather events into user → computer → totals maps. It then renders each
 * user's map through AddUserLogonSection, which draws the charts through AddUserLogonPieCharts
 * before the table. The culture is swapped only for the duration of one GenerateDocument call and
 * restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Security.Reports
{
    /// <summary>
    /// Holds no state besides the style from the last GenerateDocument call, so one instance should
    /// not build two documents at the same time.
    /// </summary>
    public class UserBehaviorAnalysis
    {
        /// <summary>
        /// Buckets that GetLogonsByType and IsLogonType use to split a user's logon events into the
        /// three report subsections.
        /// </summary>
        public enum LogonTypes { Interactive, Remote, Network }

        /// <summary>
        /// Category passed to every IL8NHelper lookup; it is also the fallback text for key S2, the
        /// report's name and header title.
        /// </summary>
        private const string category = "User Behavior Analysis";
        /// <summary>
        /// Assigned at the start of GenerateDocument; only that method reads it.
        /// </summary>
        private IReportStyle _reportStyle;
        /// <summary>
        /// Font name passed to every paragraph, cell and chart this class creates.
        /// </summary>
        public const string _defaultFontName = "Calibri";

        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. GenerateDocument catches its own
        /// exceptions, so a failure before the save yields an empty array rather than an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            // Holds the output in memory until ToArray copies it out.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(reportStyle, outStream, data);
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the whole report to outStream, saving only at the very end, so the stream
        /// receives nothing if any step throws. Exceptions are written to the console and not
        /// rethrown. A null data throws at the Culture check inside the try and ends the same way.
        /// </summary>
        public void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            // Captured before the try so the caller's culture can be restored on every path,
            // including after a caught exception.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
            // The style object is the caller's, so the padding and orientation set next stay on it
            // after this call.
            _reportStyle = reportStyle;

            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
           
            // Everything that builds or saves the document sits inside this try, which keeps the
            // culture restore below reachable.
            try
            {
                // An empty or missing culture falls back to en-US. This culture drives number
                // formatting and, through SortedDictionary's default string comparer, the order of
                // user and computer names.
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                // The document is built top to bottom: section setup, styles, headers and cover,
                // page break, then the main content.
                WordDocument myDocument = new WordDocument();

                // The section takes the shared margins and the style's portrait page size,
                // matching IsLandscape = false set above.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section1 = new Section();
                section1.PageMargins = pageMargins;
                

                section1.PageSize = _reportStyle.GetPortraitPageSize();
                myDocument.Body.Section = section1;

                // Styles are created before any paragraph is added, so the named styles used
                // later, such as Heading11, can be applied.
                StandardStyles.CreateStyles(myDocument);

                //document object exists with styles created so just deposit your
                //content here
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", category) };
                // Header text reuses key S2 and footer text key S3; ReportName is set just before
                // this call.
                _reportStyle.SetHeadersAndFooters(myDocument, IL8NHelper._getstring(category, "S2", category), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
                _reportStyle.AddCoverTable(myDocument);
                // Keeps the cover on a page of its own.
                OfficeApiUtil.AddPageBreak(myDocument);
               

                MainSection(myDocument, data);

                // The only write to outStream; reached only if every step above succeeded.
                myDocument.Save(outStream);
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            // Runs after both success and a caught exception.
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Writes a table of contents, then one section per domain and per user. Both passes skip
        /// domains with no logon event failures and number the rest in the same order, so each
        /// hyperlink name matches a bookmark. For example, the second listed user of the first
        /// counted domain links and bookmarks as "User" + 1 + 2, i.e. "User12", and that domain as
        /// "Domain1".
        /// </summary>
        public void MainSection(WordDocument doc, NetworkAssessmentModel data)
        {

            // A null model produces no content at all, not even the table of contents.
            if (data == null) return;

            // Computers outside Active Directory that have logon events; if any exist they form
            // one extra group numbered after the last counted domain.
            List<Computer> computersNotInAD = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(data, true);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // Counts only domains that pass the failure check, so skipped domains leave no gaps in
            // the numbering.
            int domCounter = 1;
            if (data != null && data.Domains != null)
            {
                foreach (Domain dom in data.Domains)
                {
                    // Must stay in step with the same check in the body pass below, or the TOC
                    // numbers and bookmark names would drift from the sections.
                    if (!dom.haveLogonEventFailures)
                        continue;


                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domCounter, IL8NHelper._getstring(category, "S5", "Domain") + ": " + dom.Name, domCounter + " - ", doc);

                    int compContNumber = 1;

                    // The TOC lists only users with interactive logons, because the body pass also
                    // opens a user section only for interactive users.
                    SortedDictionary<String, SortedDictionary<String, LogonReportRow>> userLogons = GetLogonsByType(dom.Computers, UserBehaviorAnalysis.LogonTypes.Interactive);
                    foreach (String user in userLogons.Keys)
                    {
                        // Post-increment: the first user shows "1.1 - " and bumps the counter to 2
                        // for the next one. The 1440 argument is the only difference from the
                        // domain link call above.
                        OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "User") + domCounter + compContNumber, user, domCounter + "." + (compContNumber++) + " - ", doc, 1440);
                    }

                    domCounter++;
                }
            }

            // Reuses domCounter as left by the loop, so with two counted domains this group
            // becomes number 3.
            if (computersNotInAD.Count > 0)
            {
                int compContNumber = 1;
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domCounter, IL8NHelper._getstring(category, "S8", "Domain: No Domain"), domCounter + " - ", doc);
                SortedDictionary<String, SortedDictionary<String, LogonReportRow>> userLogons = GetLogonsByType(computersNotInAD, UserBehaviorAnalysis.LogonTypes.Interactive);
                foreach (String user in userLogons.Keys)
                {
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "User") + domCounter + compContNumber, user, domCounter + "." + (compContNumber++) + " - ", doc, 1440);
                }

            }


            // Starts the body pass; domCounter is reset so the numbering repeats the TOC pass
            // exactly.
            OfficeApiUtil.AddPageBreak(doc);
            domCounter = 1;
            if (data != null && data.Domains != null)
            {
                foreach (Domain dom in data.Domains)
                {
                    if (!dom.haveLogonEventFailures)
                        continue;


                    // The first domain follows the TOC page break, so only later domains need
                    // their own break.
                    if (domCounter != 1)
                        OfficeApiUtil.AddPageBreak(doc);


                    // All three maps are built from the same computers. Keys of the remote and
                    // network maps can be absent for a given interactive user, which the
                    // ContainsKey checks below handle.
                    SortedDictionary<String, SortedDictionary<String, LogonReportRow>> interactiveUserLogons = GetLogonsByType(dom.Computers, UserBehaviorAnalysis.LogonTypes.Interactive);
                    SortedDictionary<String, SortedDictionary<String, LogonReportRow>> remoteUserLogons = GetLogonsByType(dom.Computers, UserBehaviorAnalysis.LogonTypes.Remote);
                    SortedDictionary<String, SortedDictionary<String, LogonReportRow>> networkUserLogons = GetLogonsByType(dom.Computers, UserBehaviorAnalysis.LogonTypes.Network);
                         
                   

                    // Bookmark text must equal the TOC hyperlink target built with the same key
                    // and counter.
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domCounter, doc);
                    OfficeApiUtil.AddParagraph(doc, domCounter + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + dom.Name, "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);                    
                    

                    int compContNumber = 1;


                    // Users with only remote or network logons in this domain have no entry here
                    // and therefore get no section.
                    foreach (String user in interactiveUserLogons.Keys)
                    {
                        // Every user after the first in a domain starts on a new page.
                        if (compContNumber != 1)
                            OfficeApiUtil.AddPageBreak(doc);

                        OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + domCounter + compContNumber, doc);
                        OfficeApiUtil.AddParagraph(doc, domCounter + "." + compContNumber + " - " + dom.Name + "\\" + user, "Heading11", _defaultFontName);
                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);

                        // add the interactive logon section
                        AddUserLogonSection(doc, interactiveUserLogons[user], user);

                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading21", _defaultFontName);

                        // might not have any remote interactive logons, so check if the user has an entry
                        if (remoteUserLogons.ContainsKey(user))
                        {
                            // add the Remote Interactive Logon Section
                            AddUserLogonSection(doc, remoteUserLogons[user], user);
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);
                            // A plain paragraph stands in for the charts and table when the user
                            // has no remote logons in this domain.
                            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "No remote interactive logons found."), HorizontalAlignmentType.Left, _defaultFontName, 18, false, true);
                        }

                        OfficeApiUtil.AddEmptyParagraph(doc, 2);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading21", _defaultFontName);
                        if (networkUserLogons.ContainsKey(user))
                        {
                            AddUserLogonSection(doc, networkUserLogons[user], user);
                        }
                        else
                        {
                            OfficeApiUtil.AddEmptyParagraph(doc, 1);
                            // Same fallback for network logons.
                            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "No network interactive logons found."), HorizontalAlignmentType.Left, _defaultFontName, 18, false, true);
                        }

                        // Incremented once per user so the next bookmark matches the TOC's
                        // post-incremented number.
                        compContNumber++;
                    }


                    domCounter++;
                }
            }



            // Mirrors the domain body loop for the computers outside Active Directory, using the
            // same bookmark scheme.
            if (computersNotInAD.Count > 0)
            {
                // A counter still at 1 means no domain section was written, so this group follows
                // the TOC page break directly.
                if (domCounter != 1)
                    OfficeApiUtil.AddPageBreak(doc);


                SortedDictionary<String, SortedDictionary<String, LogonReportRow>> interactiveUserLogons = GetLogonsByType(computersNotInAD, UserBehaviorAnalysis.LogonTypes.Interactive);
                SortedDictionary<String, SortedDictionary<String, LogonReportRow>> remoteUserLogons = GetLogonsByType(computersNotInAD, UserBehaviorAnalysis.LogonTypes.Remote);
                SortedDictionary<String, SortedDictionary<String, LogonReportRow>> networkUserLogons = GetLogonsByType(computersNotInAD, UserBehaviorAnalysis.LogonTypes.Network);


                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domCounter, doc);
                OfficeApiUtil.AddParagraph(doc, domCounter + " - " + IL8NHelper._getstring(category, "S8", "Domain: No Domain"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                

                int compContNumber = 1;

                foreach (String user in interactiveUserLogons.Keys)
                {
                    if (compContNumber != 1)
                        OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "User") + domCounter + compContNumber, doc);
                    // No domain name to prefix here, unlike the per-domain heading.
                    OfficeApiUtil.AddParagraph(doc, domCounter + "." + compContNumber + " - " + user, "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading21", _defaultFontName);

                    // add the interactive logon section
                    AddUserLogonSection(doc, interactiveUserLogons[user], user);

                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading21", _defaultFontName);

                    // might not have any remote interactive logons, so check if the user has an entry
                    if (remoteUserLogons.ContainsKey(user))
                    {
                        // add the Remote Interactive Logon Section
                        AddUserLogonSection(doc, remoteUserLogons[user], user);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "No remote interactive logons found."), HorizontalAlignmentType.Left, _defaultFontName, 18, false, true);
                    }

                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading21", _defaultFontName);
                    if (networkUserLogons.ContainsKey(user))
                    {
                        AddUserLogonSection(doc, networkUserLogons[user], user);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(doc, 1);
                        OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "No network interactive logons found."), HorizontalAlignmentType.Left, _defaultFontName, 18, false, true);
                    }

                    compContNumber++;

                }
            }
        }

        // Interactive (2) 
        // Network (3, 8, 9)
        // Batch (4)
        // Service (5)
        // Unlock (7)
        // Network cleartext (8)
        // New Credentials (9)
        // Remote Interactive (10)
        // Cached Interactive (11)
        public bool IsLogonType( LogonTypes logonType, String str)
        {
            // Values other than the listed codes, such as "4" or "5", leave this false for every
            // bucket. Matching is exact string equality, so null never matches.
            bool isOf = false;
            if (logonType == LogonTypes.Interactive)
            {
                // Unlock (7) and cached interactive (11) logons are counted as interactive; "7"
                // with Interactive returns true.
                isOf = (str == "2" || str == "7" || str == "11");
            }
            if (logonType == LogonTypes.Network)
            {
                // Network cleartext (8) and new credentials (9) count as network.
                isOf = (str == "3" || str == "8" || str == "9");
            }
            if (logonType == LogonTypes.Remote)
            {
                isOf = str == "10";
            }

            return isOf;
        }


        /// <summary>
        /// Groups events of one bucket as account name → computer name → running totals. For
        /// example, two failed events on PC1 for one account with Count 3 and 2 give that row
        /// OverallFailedLogins = 5. Accounts with no matching event have no key, and both levels
        /// are sorted by the current culture's string order.
        /// </summary>
        public SortedDictionary<String, SortedDictionary<String, LogonReportRow>> GetLogonsByType(List<Computer> computers, LogonTypes logonType)
        {
            SortedDictionary<String, SortedDictionary<String, LogonReportRow>> dict = new SortedDictionary<string, SortedDictionary<string, LogonReportRow>>();

            foreach (Computer comp in computers)
            {
                foreach (LogonEvent evt in comp.LogonEvents)
                {
                    if (IsLogonType(logonType, evt.logonType))
                    {
                        // Creates the inner map and the row lazily, so only account/computer pairs
                        // with at least one matching event get entries.
                        if (!dict.ContainsKey(evt.AccountName))
                        {
                            dict.Add(evt.AccountName, new SortedDictionary<String, LogonReportRow>());
                        }
                        SortedDictionary<String, LogonReportRow> computerDictionary = dict[evt.AccountName];
                        if (!computerDictionary.ContainsKey(comp.Name))
                        {
                            computerDictionary.Add(comp.Name, new LogonReportRow());
                        }

                        LogonReportRow row = computerDictionary[comp.Name];

                        // Failed and successful events feed separate counters on the same row;
                        // every event adds its Count, countLastDay and countLastWeek to the
                        // matching fields.
                        if (evt.failed)
                        {
                            // Set in both branches, so every row carries its computer name
                            // whichever kind of event created it.
                            row.ComputerName = comp.Name;
                            row.OverallFailedLogins += evt.Count;
                            row.FailedLogins24Hours += evt.countLastDay;
                            row.FailedLogins7Days += evt.countLastWeek;

                        }
                        else
                        {
                            
                            row.ComputerName = comp.Name;
                            row.OverallSuccessfulLogins += evt.Count;
                            row.SuccessfulLogins24Hours += evt.countLastDay;
                            row.SuccessfulLogins7Days += evt.countLastWeek;
                        }
                        
                    }
                }
            }

            return dict;
           
        }

        /// <summary>
        /// Writes the two pie charts, then a seven-column table for one user and one logon type.
        /// The columns are computer, then success/failure pairs for the overall counts (headed
        /// "Past 30 days"), the 7-day counts and the 24-hour counts.
        /// </summary>
        public void AddUserLogonSection(WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary, string key)
        {

            // Width values per column, 40 for the computer name and 10 for each count; the count
            // cells below pick from the 10s.
            int[] colWidths = { 40, 10, 10, 10, 10, 10, 10 };

            AddUserLogonPieCharts(doc, computerDictionary);

            Table table = new Table(StandardBorderStyle.Solid4);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            table.Width = new Width(TableWidthUnit.Percentage, 100);
            table.CantSplit = Independentsoft.Office.ExtendedBoolean.False;

            // First header row; the empty strings sit under the period titles so the merge below
            // can span them.
            Row row = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S14", "Computer"), IL8NHelper._getstring(category, "S15", "Past 30 days"), "", IL8NHelper._getstring(category, "S16", "Past 7 days"), "", IL8NHelper._getstring(category, "S17", "Past 24 hours"), "" },
                                                                            new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center }, _defaultFontName, 20, false, false, colWidths, ShadingPattern.Clear);
            row.Header = Independentsoft.Office.ExtendedBoolean.False;

            int j = 0;
            // Cells 0, 1, 3 and 5 start a merge and 2, 4 and 6 continue the one before, so each
            // period title spans its Success and Failure columns.
            foreach (Cell cell in row.Content)
            {
                if (j == 0 || j == 1 || j == 3 || j == 5)
                {

                    cell.HorizontallyMergedCell = new HorizontallyMergedCell()
                    {
                        Type = MergeCellType.Start

                    };
                }
                else
                {
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell()
                    {
                        Type = MergeCellType.Continue

                    };
                }
                j++;
            }

            // Second header row labels the columns under each merged period title.
            row = OfficeApiUtil.AddRowToTable(table, new string[] { "", IL8NHelper._getstring(category, "S18", "Success"), IL8NHelper._getstring(category, "S19", "Failure"), IL8NHelper._getstring(category,"S18", "Success"), IL8NHelper._getstring(category,"S19", "Failure"), IL8NHelper._getstring(category,"S18", "Success"), IL8NHelper._getstring(category,"S19", "Failure") }, HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, colWidths, ShadingPattern.Clear);
            row.Header = Independentsoft.Office.ExtendedBoolean.False;

            Color color = Color.FromArgb(213, 213, 213);
            // Both header rows are grey; data rows begin at table index 2.
            OfficeApiUtil.SetRowColor(table, 0, color);
            OfficeApiUtil.SetRowColor(table, 1, color);
            // i counts data rows from 1 but is passed as a table row index. With the headers at 0
            // and 1, i = 2 tints the first data row and i = 4 the third, so alternate rows
            // starting with the first end up light yellow.
            int i = 1;

            List<LogonReportRow> list = new List<LogonReportRow>();

            foreach (string k in computerDictionary.Keys)
            {
                LogonReportRow li = computerDictionary[k];
                list.Add(li);
            }

            // Same comparer as the success pie chart, so the table and chart order computers
            // alike.
            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            list.Sort(comparer);


            foreach (LogonReportRow li in list)
            {
                Row r = new Row();
                // The placeholder cells are all replaced by CreateCell below before the row is
                // assembled.
                Cell[] cells = new Cell[7];

                for (int x = 0; x < cells.Length; x++)
                    cells[x] = new Cell();

                cells[0] = OfficeApiUtil.CreateCell(li.ComputerName + "" , HorizontalAlignmentType.Left, _defaultFontName, 20, false, false, colWidths[0],
                                                          ShadingPattern.Clear);

                // Zero counts are drawn grey for both successes and failures.
                if (li.OverallSuccessfulLogins > 0)
                {
                    cells[1] = OfficeApiUtil.CreateCell(li.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[5],
                                                              ShadingPattern.Clear);
                }
                else
                {
                    cells[1] = OfficeApiUtil.CreateCell(li.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[5],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                // Non-zero failure counts are red, with the first flag after the font size set to
                // true unlike every other cell.
                if (li.OverallFailedLogins == 0)
                {
                    cells[2] = OfficeApiUtil.CreateCell(li.OverallFailedLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[6],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                else
                {
                    cells[2] = OfficeApiUtil.CreateCell(li.OverallFailedLogins + "", HorizontalAlignmentType.Right, _defaultFontName, 20, true, false, colWidths[6],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));
                }


                if (li.SuccessfulLogins7Days > 0)
                {
                    cells[3] = OfficeApiUtil.CreateCell(li.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[3],
                                                              ShadingPattern.Clear);
                }
                else
                {
                    cells[3] = OfficeApiUtil.CreateCell(li.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[3],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                if (li.FailedLogins7Days == 0)
                {
                    cells[4] = OfficeApiUtil.CreateCell(li.FailedLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[4],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));

                }
                else
                {
                    cells[4] = OfficeApiUtil.CreateCell(li.FailedLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, 20, true, false, colWidths[4],
                                                             ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));

                }


                if (li.SuccessfulLogins24Hours > 0)
                {
                    cells[5] = OfficeApiUtil.CreateCell(li.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[1],
                                                              ShadingPattern.Clear);
                }
                else
                {
                    cells[5] = OfficeApiUtil.CreateCell(li.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[1],
                                                            ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                if (li.FailedLogins24Hours == 0)
                {
                    cells[6] = OfficeApiUtil.CreateCell(li.FailedLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, false, false, colWidths[2],
                                                            ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157)));
                }
                else
                {
                    cells[6] = OfficeApiUtil.CreateCell(li.FailedLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, 20, true, false, colWidths[2],
                                                            ShadingPattern.Clear, new Independentsoft.Office.Word.Color(Color.Red));
                }
                // Cells are added in index order, matching the header columns.
                for (int x = 0; x < cells.Length; x++)
                    r.Add(cells[x]);

                table.Add(r);

                // Runs after table.Add, so it can tint a row that already exists.
                if (i % 2 == 0)
                    OfficeApiUtil.SetRowColor(table, i, Color.LightYellow);

                i++;

            }

            doc.Body.Add(table);


        }

        /// <summary>
        /// Builds a two-cell table: successful logons by computer on the left, failed on the right.
        /// Each chart keeps the five largest computers after sorting and folds the rest into one
        /// "Other" slice, so it has at most six slices. An empty side keeps a blank paragraph.
        /// </summary>
        public void AddUserLogonPieCharts(WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary)
        {
            int width = 320;
            int height = 150;

            Dictionary<String, int> successLogons = new Dictionary<string, int>();

            List<LogonReportRow> sortedLogons = new List<LogonReportRow>();
            List<LogonReportRow> failedLogons = new List<LogonReportRow>();

            // A row with both kinds of logons appears in both lists; a row with only zeros appears
            // in neither.
            foreach (LogonReportRow row in computerDictionary.Values)
            {
                if (row.OverallSuccessfulLogins > 0)
                {
                    sortedLogons.Add(row);
                }
                if (row.OverallFailedLogins > 0)
                {
                    failedLogons.Add(row);
                }
            }

            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            sortedLogons.Sort(comparer);

            // With eight computers, the first five after sorting are kept and the remaining three
            // have their successes summed into one "Other" row.
            if (sortedLogons.Count > 5)
            {
                try
                {
                    List<LogonReportRow> others = sortedLogons.GetRange(5, sortedLogons.Count - 5);
                    sortedLogons.RemoveRange(5, sortedLogons.Count - 5);

                    int otherCount = 0;

                    foreach (LogonReportRow row in others)
                    {
                        otherCount += row.OverallSuccessfulLogins;
                    }

                    // The extra row holds only the summed success count and the label.
                    sortedLogons.Add(new LogonReportRow() { OverallSuccessfulLogins = otherCount, ComputerName="Other" });
                }
                catch (Exception e)
                {
                }
            }

            foreach (LogonReportRow row in sortedLogons)
            {
                try
                {
                    // Dictionary keys must be unique, so a second entry with the same name, such
                    // as a computer actually called Other, is dropped silently here.
                    successLogons.Add(row.ComputerName, row.OverallSuccessfulLogins);
                }
                catch (Exception e)
                {
                }
            }

            Dictionary<String, int> failureLogons = new Dictionary<string, int>();


            LogonReportRowComparerByFailureCount comparer2 = new LogonReportRowComparerByFailureCount();
            failedLogons.Sort(comparer2);

            // Same top-five folding for failures, using the failure-count comparer.
            if (failedLogons.Count > 5)
            {
                try
                {
                    List<LogonReportRow> others = failedLogons.GetRange(5, failedLogons.Count - 5);
                    failedLogons.RemoveRange(5, failedLogons.Count - 5);

                    int otherCount = 0;

                    foreach (LogonReportRow row in others)
                    {
                        otherCount += row.OverallFailedLogins;
                    }

                    failedLogons.Add(new LogonReportRow() { OverallFailedLogins = otherCount, ComputerName="Other" });
                }
                catch (Exception e)
                {
                }
            }

            foreach (LogonReportRow row in failedLogons)
            {
                // Unlike the success loop, this Add has no try, so a repeated name throws out of
                // the method to GenerateDocument's catch.
                failureLogons.Add(row.ComputerName, row.OverallFailedLogins);
            }

            int[] colWidths = { 50, 50 };

            Table table = new Table(StandardBorderStyle.Solid1);
            table.CellLeftMargin = new Width(TableWidthUnit.Point, 80);
            table.CellRightMargin = new Width(TableWidthUnit.Point, 80);
            table.Width = new Width(TableWidthUnit.Percentage, 100);

            // Blank placeholders stay in the table when a side has no data, keeping the two-column
            // layout.
            Paragraph p1 = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            Paragraph p2 = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            // Slice colors shared by both charts.
            List<Color> colors = new List<Color>() { Color.FromArgb(85,147,255), Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan };

            if (successLogons.Count > 0)
            {
                // The chart image is rendered at the same 320 by 150 size the paragraph is given.
                p1 = OfficeApiUtil.GetParagraphFromImage(StandardCharts.GetPieChart(successLogons, width, height, IL8NHelper._getstring(category, "S20", "Successful Logons"), string.Empty, _defaultFontName,
                                                    new System.Drawing.Font(_defaultFontName, 12), new System.Drawing.Font(_defaultFontName, 18), 175, 5, colors), width, height, HorizontalAlignmentType.Center);
            }

            if (failureLogons.Count > 0)
            {
                p2 = OfficeApiUtil.GetParagraphFromImage(StandardCharts.GetPieChart(failureLogons, width, height, IL8NHelper._getstring(category, "S21", "Failed Logons"), string.Empty, _defaultFontName,
                                                    new System.Drawing.Font(_defaultFontName, 12), new System.Drawing.Font(_defaultFontName, 18), 175, 5, colors), width, height, HorizontalAlignmentType.Center);
            }

            // The returned row is not used further; the call has already added it to the table.
            Row r = OfficeApiUtil.AddRowToTable(table, new Paragraph[] { p1, p2 }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Right }, _defaultFontName, 20, false, false, colWidths, ShadingPattern.Clear);

            doc.Body.Add(table);

            // Separates the charts from the table that AddUserLogonSection adds next.
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

        }
    }

    /// <summary>
    /// Per-computer totals for one user and logon type, filled by GetLogonsByType and the pie-chart
    /// folding. Overall, 24-hour and 7-day counts are kept separately for successes and failures.
    /// GetMatchProperties names ComputerName as its only match property.
    /// </summary>
    public class LogonReportRow : Diffable
    {
        public String ComputerName { get; set; }
        public int OverallSuccessfulLogins { get; set; }
        public int SuccessfulLogins24Hours { get; set; }
        public int SuccessfulLogins7Days { get; set; }
        public int OverallFailedLogins { get; set; }
        public int FailedLogins24Hours { get; set; }
        public int FailedLogins7Days { get; set; }

        public override string[] GetMatchProperties()
        {
            return new String[] { "ComputerName" };
        }
    }
}
