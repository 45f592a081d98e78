/*
 * Builds a Word report of failed logons per computer from a NetworkAssessmentModel and writes it
 * to a stream or a byte array. GenerateDocument sets the thread culture from the model and
 * prepares the page layout, styles, headers and cover page. It then hands the body to MainSection
 * and restores the culture. MainSection walks the domains with failures, then the computers
 * outside Active Directory, twice: first for a table of contents of bookmark hyperlinks, then for
 * the bookmarked sections. Each computer section gets a network table and, for each logon type
 * with failures, a pie chart of the top accounts and a table of failure counts per user.
 */
using System;
using System.Collections;
using System.IO;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using WordColor = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Security.Reports
{
    public class LoginFailuresByComputer
    {
        public static Dictionary<String, Color> osColors = new Dictionary<string, Color>();

        /// <summary>
        /// Report style for the current run; GenerateDocument overwrites it on each call, so it is
        /// shared by every caller of this static class.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Every IL8NHelper._getstring call in this class pairs this category with an id such as S1
        /// to fetch the displayed text.
        /// </summary>
        private static string category = "Login Failures By Computer"; // StringTable key

        public static int id = 1;

        #region Colors

        public static WordColor _gray65 = new WordColor(Color.FromArgb(89, 89, 89));

        #endregion
        
        public static string _defaultFontName = "Calibri";
        public static string _chartFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        /// <summary>
        /// Text colors for table cells: gray for zero failure counts, red for non-zero counts and
        /// for user names.
        /// </summary>
        public static WordColor grayColor = new WordColor(Color.FromArgb(157, 157, 157));
        public static WordColor redColor = new WordColor("Red");

        /// <summary>
        /// GenerateDocument catches its own exceptions, so this returns the bytes written up to any
        /// failure, which may be none.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            var outStream = new MemoryStream();
            GenerateDocument(reportStyle, outStream, data);
            return outStream.ToArray();
        }

        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            
            // Before doing anything lets change the Culture for the current theread
            var oldCulture = Thread.CurrentThread.CurrentCulture;

            // The caller's style object is mutated here; the header padding and portrait
            // orientation stay set on it after the call.
            _reportStyle = reportStyle;
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;

            try
            {
                // A null or empty Culture falls back to en-US. An unknown culture name makes
                // CultureInfo throw, which lands in the catch below, so no document is saved.
                if (String.IsNullOrEmpty(data.Culture)) Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                WordDocument doc = new WordDocument();

                //Format the Word Doc before adding any content 
                var pageMargins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                // Margins come from the shared Word utility and the page size from the style's
                // portrait size, which matches IsLandscape = false above.
                var section = new Section
                {
                    PageMargins = pageMargins,
                    PageSize = _reportStyle.GetPortraitPageSize()
                };
                doc.Body.Section = section;

                // Creates the document styles that later paragraphs refer to by name, such as
                // Heading11 and Heading21.
                StandardStyles.CreateStyles(doc);

                // ReportName holds two lines, the assessment name and this report's title, and is
                // set on the style before the headers and cover are built.
                _reportStyle.ReportName = new List<string>
                    {IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login Failures by Computer")};

                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Login Failures by Computer"), 
                    IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

                _reportStyle.AddCoverTable(doc);
                OfficeApiUtil.AddPageBreak(doc);

                MainSection(doc, data);
                // The document is saved only after the whole body is built, so an exception
                // anywhere above leaves outStream untouched by this method.
                doc.Save(outStream);}
            catch (Exception e)
            {
                // Errors are printed and not rethrown; the culture restore below still runs.
                Console.WriteLine(e);
            }

            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Both passes over the data must use identical filters and numbering, because the first
        /// pass adds table-of-contents hyperlinks and the second adds the bookmarks they target. A
        /// bookmark name joins the localized word with the counters. For example, the second
        /// failing computer in the first failing domain is Computer + 1 + 2, giving Computer12.
        /// Changing the skip rules or counter steps in only one pass breaks the links.
        /// </summary>
        public static void MainSection(WordDocument doc, NetworkAssessmentModel data)
        {
            if (data == null) return;

            // Fetched once and used by both passes, so the no-domain group has the same members in
            // the same order each time.
            List<Computer> computersNotInActiveDirectoryWithLogonEvents = GetComputersNotInActiveDirectoryWithLogonEvents(data, true);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            // create the TOC
            var computerNumber = 1;
            if (data != null && data.Domains != null)
            {
                foreach (var domain in data.Domains)
                {
                    // Only domains flagged with failures receive a number, so skipped domains
                    // leave no gaps in the numbering.
                    if (!domain.haveLogonEventFailures) continue;
                    
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + computerNumber, IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.Name, computerNumber + " - ", doc);

                    var alrInDomainNumber = 1;
                    foreach (var computer in domain.Computers)
                    {
                        if (!computer.haveLogonEventFailures) continue;
                        
                        // The post-increment inside the label string advances the per-domain
                        // counter only for computers with failures. The bookmark name in the first
                        // argument uses the value from before the increment.
                        OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + computerNumber + alrInDomainNumber, computer.Name, computerNumber + "." + alrInDomainNumber++ + " - ", doc, 1440); // indent it
                    }

                    // computerNumber counts domains, not computers; it ends one past the last
                    // failing domain, and that value numbers the no-domain group.
                    computerNumber++;
                }
            }
            // Computers outside Active Directory are listed under one extra domain entry numbered
            // after the real domains.
            if (computersNotInActiveDirectoryWithLogonEvents.Count > 0)
            {
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + computerNumber, IL8NHelper._getstring(category, "S8", "Domain: No Domain"), computerNumber + " - ", doc);

                var number = 1;
                foreach (Computer computer in computersNotInActiveDirectoryWithLogonEvents) OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + computerNumber + number, computer.Name, computerNumber + "." + number++ + " - ", doc, 1440);
            }
            // The table of contents ends on its own page.
            OfficeApiUtil.AddPageBreak(doc);

            // Reset so the second pass reproduces the numbers used in the table of contents.
            computerNumber = 1;
            if (data != null && data.Domains != null)
            {
                foreach (var domain in data.Domains)
                {
                    if (!domain.haveLogonEventFailures) continue;
                    
                    // A page break separates domains but is not added before the first one, which
                    // already follows the table-of-contents break.
                    if (computerNumber != 1) OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + computerNumber, doc);
                    OfficeApiUtil.AddParagraph(doc, computerNumber + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.Name, "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);

                    var alrInDomainNumber = 1;
                    foreach (var computer in domain.Computers)
                    {
                        if (!computer.haveLogonEventFailures) continue;
                        // Each computer after the first in a domain starts on a new page; the
                        // domain heading and the first computer share a page.
                        if (alrInDomainNumber != 1) OfficeApiUtil.AddPageBreak(doc);

                        OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + computerNumber + alrInDomainNumber, doc);
                        OfficeApiUtil.AddParagraph(doc, computerNumber + "." + alrInDomainNumber + " - " + computer.Name, "Heading11", _defaultFontName);
                        AddComputerSection(doc, computer);

                        alrInDomainNumber++;
                    }
                    
                    computerNumber++;
                }
            }

            if (computersNotInActiveDirectoryWithLogonEvents.Count > 0)
            {

                // computerNumber is still 1 only if no domain had failures, in which case the
                // no-domain group follows the contents page break directly.
                if (computerNumber != 1) OfficeApiUtil.AddPageBreak(doc);

                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + computerNumber, doc);
                OfficeApiUtil.AddParagraph(doc, computerNumber + " - " + IL8NHelper._getstring(category, "S8", "Domain: No Domain"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);

                var number = 1;
                foreach (Computer computer in computersNotInActiveDirectoryWithLogonEvents)
                {
                    if (number != 1) OfficeApiUtil.AddPageBreak(doc);

                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + computerNumber + number, doc);
                    OfficeApiUtil.AddParagraph(doc, computerNumber + "." + number + " - " + computer.Name, "Heading11", _defaultFontName);
                    AddComputerSection(doc, computer);
                    number++;
                }
            }
        }

        /// <summary>
        /// Collects Windows computers from scan records whose NonAd is exactly the string True,
        /// that have a WindowsComputer and at least one logon event, in scan record order. With
        /// onlyOnesWithAFailedAttempt set, the computer must also have logon failures; otherwise
        /// any logon event qualifies.
        /// </summary>
        public static List<Computer> GetComputersNotInActiveDirectoryWithLogonEvents(NetworkAssessmentModel data, bool onlyOnesWithAFailedAttempt)
        {
            List<Computer> computers = new List<Computer>();
            foreach (ScanRecord scanRecord in data.ScanRecords)
            {
                if (scanRecord.NonAd == "True")
                {
                    if (scanRecord.WindowsComputer != null)
                    {
                        if (scanRecord.WindowsComputer.LogonEvents.Count > 0)
                        {
                            if (onlyOnesWithAFailedAttempt)
                            {
                                if (scanRecord.WindowsComputer.haveLogonEventFailures) computers.Add(scanRecord.WindowsComputer);
                            }
                            else computers.Add(scanRecord.WindowsComputer);
                        }
                    }
                }
            }
            return computers;
        }

        /// <summary>
        /// Writes the OS text, the network table, then one section for each logon type that has
        /// failure events, always in the order interactive, remote interactive, network.
        /// </summary>
        public static void AddComputerSection(WordDocument doc, Computer computer)
        {

            OfficeApiUtil.AddParagraph(doc, computer.osBestValue, HorizontalAlignmentType.Left, _defaultFontName, 16);
            OfficeApiUtil.AddEmptyParagraph(doc);
            AddNetworkTable(doc, computer);

            List<LogonEvent> interactiveLogonFailureEvents = new List<LogonEvent>();
            List<LogonEvent> remoteInteractiveLogonFailureEvents = new List<LogonEvent>();
            List<LogonEvent> networkLogonFailureEvents = new List<LogonEvent>();

            // GetLogonEventsForComputer fills the three lists by logon type; any list left empty
            // is skipped below.
            NetworkAssessmentModel.GetLogonEventsForComputer(computer, true, ref interactiveLogonFailureEvents, ref remoteInteractiveLogonFailureEvents, ref networkLogonFailureEvents);

            if (interactiveLogonFailureEvents.Count > 0) AddLogonTypeSection(doc, interactiveLogonFailureEvents, 
                IL8NHelper._getstring(category, "S11", "Interactive Logon Failures (logon at keyboard and screen of system)"),
                IL8NHelper._getstring(category, "S12", "Interactive Logon Failures"), computer);
            if (remoteInteractiveLogonFailureEvents.Count > 0) AddLogonTypeSection(doc, remoteInteractiveLogonFailureEvents, 
                IL8NHelper._getstring(category, "S13", "Remote Interactive Logon Failures (Terminal Services, Remote Desktop, or Remote Assistance)"),
                IL8NHelper._getstring(category, "S14", "Remote Interactive Login Failures"), computer);
            if (networkLogonFailureEvents.Count > 0) AddLogonTypeSection(doc, networkLogonFailureEvents, 
                IL8NHelper._getstring(category, "S15", "Network Logon Failures (logon for remote access to a system resource, such as a shared folder)"),
                IL8NHelper._getstring(category, "S16", "Network Logon Failures"), computer);
        }

        /// <summary>
        /// Two-row table of DNS names and IP addresses split 25/75, with the label column shaded
        /// WhiteSmoke.
        /// </summary>
        public static void AddNetworkTable(WordDocument doc, Computer computer)
        {
            Table table = new Table(StandardBorderStyle.MediumGrid);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            table.Layout = TableLayout.AutoFit;

            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);

            int[] widths = new int[] {25, 75};
            OfficeApiUtil.AddRowToTable(table, new[] {IL8NHelper._getstring(category, "S17", "DNS Names(s)"), computer.DnsEntries}, HorizontalAlignmentType.Left, _defaultFontName, 18, false, false, widths);
            OfficeApiUtil.AddRowToTable(table, new[] {IL8NHelper._getstring(category, "S18", "IP Address(es)"), computer.IpAddresses}, HorizontalAlignmentType.Left, _defaultFontName, 18, false, false, widths);

            OfficeApiUtil.SetColumnColor(table, 0, Color.WhiteSmoke);

            doc.Body.Add(table);
        }
        
        /// <summary>
        /// Limits a count dictionary to maxFactors entries for charting. At or below the limit, the
        /// same dictionary instance is returned unchanged. Otherwise, for a positive maxFactors,
        /// the top maxFactors - 1 names by count are kept and the rest are summed under
        /// rollupFactorName, so the result has exactly maxFactors entries.
        /// </summary>
        public static Dictionary<string, int> GetTopFactors(Dictionary<string, int> factors, int maxFactors, string rollupFactorName)
        {
            if (factors.Count <= maxFactors) return factors;
            
            var newFactors = new Dictionary<string, int>();

            // group the factor names by their count
            SortedDictionary<int, List<string>> sortedFactors = new SortedDictionary<int, List<string>>();
            var fe = (IDictionaryEnumerator)factors.GetEnumerator();

            while (fe.MoveNext())
            {
                var factorName = (string)fe.Key;
                var count = (int)fe.Value;
                
                // Names with equal counts share one list, kept in the source dictionary's
                // enumeration order, which sets the tie order among them.
                if (!sortedFactors.ContainsKey(count))
                {
                    var stringList = new List<string>();
                    sortedFactors.Add(count, stringList);
                }
                
                sortedFactors[count].Add(factorName);
            }

            // align the sortedfactors lists names and factors into the new Dictionary
            var nofactors = 0;
            var otherCount = 0;
            // Iterates counts from highest to lowest; the SortedDictionary itself is ascending.
            var revSortedColl = from kvp in sortedFactors
                orderby kvp.Key descending
                select kvp;

            foreach (var kvp in revSortedColl)
            {
                int count = kvp.Key;
                List<string> listOfFactorsForCount = kvp.Value;

                foreach (var factor in listOfFactorsForCount)
                {
                    // The pre-increment means only the first maxFactors - 1 names are kept. For
                    // example, with maxFactors 6 and counts 10, 9, 8, 7, 6, 5, 4, 3, the five
                    // names with 10 to 6 are kept and 5 + 4 + 3 = 12 goes to the rollup.
                    if (++nofactors < maxFactors) newFactors.Add(factor, count);
                    else otherCount += count;
                }
            }
            // On this path the rollup entry is always added, even when its sum is 0.
            newFactors.Add(rollupFactorName, otherCount);
            
            return newFactors;
        }

        /// <summary>
        /// Adds one logon type's subheading, a pie chart of failures per account, and a per-user
        /// table of failure counts. Events are grouped by lowercased domain\account, so names that
        /// differ only in case merge into one entry.
        /// </summary>
        public static void AddLogonTypeSection(WordDocument doc, List<LogonEvent> eventList, 
            string subHeading, string chartTitle, Computer computer)
        {
            OfficeApiUtil.AddEmptyParagraph(doc, 2);
            OfficeApiUtil.AddParagraph(doc, subHeading, "Heading21", _defaultFontName);

            Dictionary<string, int> factors = new Dictionary<string, int>();
            Dictionary<string, int> percents = new Dictionary<string, int>();

            int total = 0;
            // Total across all events, used as the denominator for each account's percentage.
            foreach (var le in eventList) total += le.Count;

            foreach (var le in eventList)
            {
                var name = le.accountDomain;
                // An empty domain yields just the account name; otherwise the name becomes
                // domain\account.
                if (name != "") name += "\\";
                name += le.AccountName;
                name = name.ToLower();   // this ensures no duplicates of case eg Administrator and administrator

                try
                {
                    if (!factors.ContainsKey(name))
                    {
                        factors.Add(name, le.Count);

                        // convert count to percentage
                        var p = (le.Count/ (double)total)*100.0d;
                        percents.Add(name.ToLower(), (int)p);
                    }
                    else factors[name] += le.Count;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }

            // The chart shows at most six slices: the top five accounts plus an Other slice when
            // there are more than six accounts.
            var factors2 = GetTopFactors(factors, 6, IL8NHelper._getstring(category, "S19", "Other"));
            var colors = new List<Color>
            {
                Color.FromArgb(85, 147, 255), Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue,
                Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan
            };

            // The same width and height go to GetPieChart and to the image paragraph, so the image
            // is placed at the size it was drawn.
            var chartWidth = 320;
            var chartHeight = 150;
            var fontSize = 300;

            doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(
                StandardCharts.GetPieChart(factors2, chartWidth, chartHeight, chartTitle, string.Empty, 
                    _defaultFontName, new Font(_defaultFontName, 12), new Font(_defaultFontName, 18), 
                    fontSize, 0, colors), 
                chartWidth, chartHeight, HorizontalAlignmentType.Center));
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The rows come back keyed, and the keys are not used here; the rows are copied into a
            // list so they can be sorted.
            var allRows = LoginHistoryByComputer.GetRowsForLogonEvents(eventList, computer);

            List<HistoryReportRow> sortedRows = new List<HistoryReportRow>();

            var ae = (IDictionaryEnumerator)allRows.GetEnumerator();
            while (ae.MoveNext())
            {
                string key = (string) ae.Key;
                HistoryReportRow row = (HistoryReportRow)ae.Value;
                sortedRows.Add(row);
            }

            HistoryReportRowComparerByFailureCount failComparer = new HistoryReportRowComparerByFailureCount();
            // Sort followed by Reverse puts the rows in the opposite order to the comparer's.
            sortedRows.Sort(failComparer);
            sortedRows.Reverse();

            // add a table for all the columns header
            Table table = new Table(StandardBorderStyle.MediumGrid);
            table.Width = new Width(TableWidthUnit.Pct, 100);
            table.Layout = TableLayout.AutoFit;
            int[] colWidths = new[] { 55, 15, 15, 15 };

            int fontSize2 = 20;
            Color headerBgColor = Color.FromArgb(213, 213, 213);  // gray but not microsoft's super high con gray of C0

            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);

            Cell[] cells = new Cell[4];
            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

            cells[0] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S20", "User"), HorizontalAlignmentType.Left, _defaultFontName, fontSize2, false, false, colWidths[0]);
            cells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failures"), HorizontalAlignmentType.Center, _defaultFontName, fontSize2, false, false, colWidths[1]);
            // The first header row has two cells: User, and Failures spanning the three count
            // columns.
            cells[1].GridSpan = 3;

            Row row1 = new Row();
            for (int i = 0; i < 2; i++) row1.Add(cells[i]);
            table.Add(row1);

            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

            cells[0] = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, fontSize2, false, false, colWidths[0]);
            // The first count column holds OverallFailedLogins under the Past 30 days heading.
            cells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Past 30 days"), HorizontalAlignmentType.Center, _defaultFontName, fontSize2, false, false, colWidths[1]);
            cells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Past 7 days"), HorizontalAlignmentType.Center, _defaultFontName, fontSize2, false, false, colWidths[3]);
            cells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Past 24 hours"), HorizontalAlignmentType.Center, _defaultFontName, fontSize2, false, false, colWidths[2]);

            // In the second header row, the empty first cell is marked as continuing a vertical
            // merge with the User cell above.
            cells[0].VerticallyMergedCell = new VerticallyMergedCell {Type = MergeCellType.Continue};

            Row row2 = new Row();
            for (int i = 0; i < cells.Length; i++) row2.Add(cells[i]);
            table.Add(row2);

            OfficeApiUtil.SetRowColor(table, 0, headerBgColor);
            OfficeApiUtil.SetRowColor(table, 1, headerBgColor);

            // Data rows start at table index 2, after the two header rows.
            var rowCounter = 2;

            foreach (var row in sortedRows)
            {
                for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

                var hasLowPassRate = false;
                try
                {
                    // Looks up the account's percentage by lowercased user name. A missing name
                    // throws KeyNotFoundException, which is caught below and leaves the flag
                    // false. At 30 percent or more, the flag is passed to every cell of the row.
                    var percentage = percents[row.Username.ToLower()];
                    if (percentage >= 30) hasLowPassRate = true;
                }
                catch
                {
                    // bad request or lookup
                }

                // User names always use red; count cells are gray when zero and red otherwise.
                cells[0] = OfficeApiUtil.CreateCell(row.Username, HorizontalAlignmentType.Left, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[0], ShadingPattern.Clear, redColor);

                if(row.OverallFailedLogins == 0) cells[1] = OfficeApiUtil.CreateCell((row.OverallFailedLogins.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[1], ShadingPattern.Clear, grayColor);
                else cells[1] = OfficeApiUtil.CreateCell((row.OverallFailedLogins.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[1], ShadingPattern.Clear, redColor);

                if(row.FailedLogins7Days == 0) cells[2] = OfficeApiUtil.CreateCell((row.FailedLogins7Days.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[2], ShadingPattern.Clear, grayColor);
                else cells[2] = OfficeApiUtil.CreateCell((row.FailedLogins7Days.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[2], ShadingPattern.Clear, redColor);

                if(row.FailedLogins24Hours == 0) cells[3] = OfficeApiUtil.CreateCell((row.FailedLogins24Hours.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[3], ShadingPattern.Clear, grayColor);
                else cells[3] = OfficeApiUtil.CreateCell((row.FailedLogins24Hours.ToString() ?? ""), HorizontalAlignmentType.Right, _defaultFontName, fontSize2, hasLowPassRate, false, colWidths[3], ShadingPattern.Clear, redColor);

                Row row3 = new Row();
                for (int i = 0; i < cells.Length; i++) row3.Add(cells[i]);
                table.Add(row3);

                // Odd table indices are shaded, which are the second, fourth and later
                // even-numbered data rows.
                if (rowCounter % 2 == 1) OfficeApiUtil.SetRowColor(table, rowCounter, Color.LightYellow);
                rowCounter ++;
            }
            doc.Body.Add(table);
        }
    }
}
