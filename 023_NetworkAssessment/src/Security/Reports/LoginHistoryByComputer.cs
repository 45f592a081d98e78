/*
 * Builds a Word report that shows, for each computer, how often each account logged on
 * successfully and unsuccessfully, grouped by domain. GenerateDocument switches the thread culture
 * to the model's culture and prepares the page, styles, headers and cover. It then calls
 * MainSection, which writes a table of contents of hyperlinks followed by numbered domain and
 * computer sections that hold the matching bookmarks. Computers outside any listed domain come
 * last, under a "No Domain" heading. Each computer section holds a DNS/IP table and, for each
 * logon type that has events, two pie charts and a count table. The chart and table data are
 * aggregated per account by GetRowsForLogonEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Table = Independentsoft.Office.Word.Tables.Table;
using TableLayout = Independentsoft.Office.Word.Tables.TableLayout;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;

namespace NetworkAssessment.Security.Reports
{
    public class LoginHistoryByComputer
    {
        /// <summary>
        /// Localization category passed with each string key, such as "S1", to
        /// IL8NHelper._getstring.
        /// </summary>
        private static string category = "Login History By Computer";
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();


        #region Document and Section Start

        /// <summary>
        /// Renders into a memory stream and returns its contents. Because GenerateDocument swallows
        /// exceptions, a failure before Save yields an empty array instead of an exception.
        /// </summary>
        public static Byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, NetworkAssessmentModel data)
        {
            var ms = new MemoryStream();
            GenerateDocument(reportStyle, ms, data);
            return ms.ToArray();
        }
        private static IReportStyle _reportStyle;

        /// <summary>
        /// The caller's culture is captured first and restored after the try/catch, so it is reset
        /// even when generation throws. While the report is built, culture-sensitive operations use
        /// data.Culture, or en-US when it is null or empty. This includes the string.Compare in the
        /// row comparers.
        /// </summary>
        public static void GenerateDocument(IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // Fixes the style to portrait; the section below also takes the portrait page size.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;

            // Any exception is written to the console and not rethrown, so the caller only sees an
            // empty or incomplete outStream.
            try
            {
                if (string.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);


                WordDocument _document = new WordDocument();

                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                _document.Body.Section = section;

                StandardStyles.CreateStyles(_document);

                // The report name has two parts, a category title and the report title; the report
                // title (key S2) is also passed as the header text.
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login History by Computer") };
                // Add Headers / Footer Content
                _reportStyle.SetHeadersAndFooters(_document, IL8NHelper._getstring(category, "S2", "Login History by Computer"),
                    IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

                // Insert the Cover Page table starting on the first line of the page.
                _reportStyle.AddCoverTable(_document);

                // Breaks after the cover so the table of contents begins on its own page.
                OfficeApiUtil.AddPageBreak(_document);

                MainSection(_document, data);

                _document.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            Thread.CurrentThread.CurrentCulture = culture;
           
        }
        #endregion

        /// <summary>
        /// Writes the table of contents and the body in two passes over the same data, using
        /// identical numbering and skip rules. The hyperlinks in the first pass point at bookmark
        /// names that the second pass creates. Domain bookmarks are the localized "Domain" plus i,
        /// and computer bookmarks are "Computer" plus i and then j. For example, the second
        /// computer of the first listed domain is "Computer12". Any change to numbering or
        /// filtering must be made in both passes, or the links will not resolve.
        /// </summary>
        public static void MainSection(WordDocument doc, NetworkAssessmentModel data)
        {
            // With no model, nothing is added after the cover.
            if (data == null)
                return;

            // Fetched once and used by both passes, so the "No Domain" entries in the contents and
            // in the body match.
            List<Computer> computersNotInAndDomainWithLogonEvents = LoginFailuresByComputer.GetComputersNotInActiveDirectoryWithLogonEvents(data, false);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            // i numbers only the domains that are actually listed, starting at 1.
            int i = 1; 
            if (data != null && data.Domains != null)
            {
            foreach (Domain d in data.Domains)
            {
                // Domains without logon events are skipped without using up a number.
                if (!d.haveLogonEvents)
                    continue;

                    // Link text is "Domain: <name>" with a "i - " prefix, for example "1 - Domain:
                    // CORP".
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + i.ToString(),
                        IL8NHelper._getstring(category, "S5", "Domain") + ": " + d.Name, i.ToString() + " - ", doc);
                int j = 1;
                // j counts only computers that have at least one logon event.
                foreach (Computer c in d.Computers)
                {
                    if (c.LogonEvents.Count < 1)
                        continue;
                    
                    
                        // Arguments are evaluated left to right, so the bookmark name reads j
                        // before the label's j++ increments it. The name and the label therefore
                        // carry the same number.
                        OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + i.ToString() + j.ToString(),
                            c.Name, i + "." + (j++) + " - ", doc, 1440);

                }
                i++;
            }
            }
            // The no-domain group takes the next number after the last listed domain. With two
            // listed domains it becomes "3 - Domain: No Domain"; with none it is 1.
            if (computersNotInAndDomainWithLogonEvents.Count > 0)
            {
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + i.ToString(),
                    IL8NHelper._getstring(category, "S8", "Domain: No Domain"), i.ToString() + " - ", doc);
                int j = 1;
                foreach (Computer c in computersNotInAndDomainWithLogonEvents)
                {
                    OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + i.ToString() + j.ToString(),
                        c.Name, i + "." + (j++) + " - ", doc, 1440);
                }
            }

            // Separates the table of contents from the body.
            OfficeApiUtil.AddPageBreak(doc);

            // Resets the counter so the body numbering and bookmark names match the contents pass.
            i = 1;
            if (data != null && data.Domains != null)
            {
            foreach (Domain d in data.Domains)
            {
                if (!d.haveLogonEvents)
                    continue;
                    // A page break already follows the contents, so only the second and later
                    // domains start a new page here.
                    if ((i > 1))
                        OfficeApiUtil.AddPageBreak(doc);
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + i.ToString(), doc);
                    OfficeApiUtil.AddParagraph(doc, i + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + d.Name, "Heading11", _defaultFontName);
                    OfficeApiUtil.AddEmptyParagraph(doc, 2);
                    int j = 1;
                foreach (Computer c in d.Computers)
                {
                if (c.LogonEvents.Count < 1)
                    continue;
                        // The first computer follows its domain heading directly; each later
                        // computer starts a new page.
                        if ((j > 1))
                            OfficeApiUtil.AddPageBreak(doc);
                        OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + i.ToString() + j.ToString(), doc);
                        OfficeApiUtil.AddParagraph(doc, i + "." + j + " - " + c.Name, "Heading11", _defaultFontName);

                        AddComputerSection(doc, c);
                        // Incremented only after a computer is written, matching the contents
                        // pass, where j++ runs only for computers that were not skipped.
                        j++;
                    }
                i++;
            }
            }
            if (computersNotInAndDomainWithLogonEvents.Count > 0)
            {
                // No break when no domain section precedes this one, since the body then starts
                // right after the contents break.
                if ((i > 1))
                    OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + i.ToString(), doc);
                OfficeApiUtil.AddParagraph(doc, i + " - " + IL8NHelper._getstring(category, "S8", "Domain: No Domain"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 2);
                int j = 1;
                foreach (Computer c in computersNotInAndDomainWithLogonEvents)
                {
                    if ((j > 1))
                        OfficeApiUtil.AddPageBreak(doc);
                    OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + i.ToString() + j.ToString(), doc);
                    OfficeApiUtil.AddParagraph(doc, i + "." + j + " - " + c.Name, "Heading11", _defaultFontName);

                    AddComputerSection(doc, c);
                    j++;
                }
            }
        }

        /// <summary>
        /// Writes the OS text and the DNS/IP table, then splits the computer's events into
        /// interactive, remote interactive and network lists. A sub-section is added only for lists
        /// that are non-empty, always in that order.
        /// </summary>
        public static void AddComputerSection(WordDocument doc, Computer computer)
        {
            OfficeApiUtil.AddParagraph(doc, computer.osBestValue, HorizontalAlignmentType.Left, _defaultFontName, 16, false, false);
            OfficeApiUtil.AddEmptyParagraph(doc);

            AddNetworkTable(doc, computer);

            List<LogonEvent> interactiveLogonEvents = new List<LogonEvent>();
            List<LogonEvent> remoteInterativeLogonEvents = new List<LogonEvent>();
            List<LogonEvent> networkLogonEvents = new List<LogonEvent>();
            NetworkAssessmentModel.GetLogonEventsForComputer(computer, false, ref interactiveLogonEvents, ref remoteInterativeLogonEvents, ref networkLogonEvents);
            if (interactiveLogonEvents.Count > 0)
                AddLogonTypeSection(doc, interactiveLogonEvents, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), computer);
            if (remoteInterativeLogonEvents.Count > 0)
                AddLogonTypeSection(doc, remoteInterativeLogonEvents, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), computer);
            if (networkLogonEvents.Count > 0)
                AddLogonTypeSection(doc, networkLogonEvents, IL8NHelper._getstring(category, "S11", "Network Logon (logon for remote access to a system resource, such as a shared folder)"), computer);
        }

        /// <summary>
        /// Two-row, full-width table with labels in the first column and the computer's DNS entries
        /// and IP addresses in the second. Columns are split 25/75, and the label column is shaded
        /// WhiteSmoke.
        /// </summary>
        public static void AddNetworkTable(WordDocument doc, Computer computer)
        {
            Table table = new Table(StandardBorderStyle.LightShadingAccent1_Bottom_Top);
            table.Width = new Width(TableWidthUnit.Percentage, 100);
            table.Layout = TableLayout.Fixed;
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);

            int[] columnWidths = new int[] { 25, 75 };
            OfficeApiUtil.AddRowToTable(table, new string[]{ IL8NHelper._getstring(category, "S12", "DNS Names(s)"), computer.DnsEntries}, HorizontalAlignmentType.Left, _defaultFontName, 18, false, false, columnWidths);
            OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S13", "IP Address(es)"), computer.IpAddresses }, HorizontalAlignmentType.Left, _defaultFontName, 18, false, false, columnWidths);
            OfficeApiUtil.SetColumnColor(table, 0, Color.WhiteSmoke);

            doc.Body.Add(table);
        }


        /// <summary>
        /// Limits a name-to-count map to maxFactors entries for charting. When the map already
        /// fits, the same instance is returned. Otherwise the largest maxFactors-1 counts are kept
        /// and everything else is summed under rollupFactorName. For example, {a:9, b:7, c:7, d:3}
        /// with maxFactors 3 becomes {a:9, b:7, Other:10}. Names with equal counts are taken in the
        /// input dictionary's enumeration order.
        /// </summary>
        public static Dictionary<string, int> GetTopFactors(Dictionary<string, int> factors, int maxFactors, string rollupFactorName)
        {
            //if the factor count is fewer than maxFactors then return it
            if (factors.Count <= maxFactors)
                return factors;
            else
            {
                //otherwise, sort and roll up the remaining entries into a single rollup row
                Dictionary<string, int> newFactors = new Dictionary<string, int>();
                // Groups names by count, so several accounts with the same count share one key
                // instead of colliding.
                SortedDictionary<int, List<string>> sorted = new SortedDictionary<int, List<string>>();
                IDictionaryEnumerator e1 = factors.GetEnumerator();
                while (e1.MoveNext())
                {
                    string consolidationName = (string)e1.Key;
                    int count = (int)e1.Value;
                    if (!sorted.ContainsKey(count))
                    {
                        List<string> nameList = new List<string>();
                        sorted.Add(count, nameList);
                    }
                    sorted[count].Add(consolidationName);
                }
                int factorNo = 0;
                int rollupValue = 0;
                // Visits counts from largest to smallest.
                foreach (KeyValuePair<int, List<string>> kvp in sorted.OrderByDescending(kvp => kvp.Key))
                {
                    int count = kvp.Key;
                    List<string> names = kvp.Value;
                    foreach (string name in names)
                    {
                        // The pre-increment makes factorNo run from 1. Names are kept only while
                        // it is below maxFactors, so exactly maxFactors-1 named entries survive.
                        if (++factorNo < maxFactors)
                            newFactors.Add(name, count);
                        else
                            rollupValue += count;
                    }
                }
                // In this branch more than maxFactors names existed, so at least one was rolled up
                // and the rollup entry is always added.
                newFactors.Add(rollupFactorName, rollupValue);
                return newFactors;
            }
        }


        /// <summary>
        /// Adds a sub-heading and aggregates the events into one row per account. It then adds a
        /// table with success and failure pie charts side by side, followed by a count table of
        /// every account sorted by overall successes, highest first.
        /// </summary>
        public static void AddLogonTypeSection(WordDocument doc, List<LogonEvent> eventList, string subHeading, Computer computer)
        {
            OfficeApiUtil.AddEmptyParagraph(doc,2);
            OfficeApiUtil.AddParagraph(doc, subHeading, "Heading21", _defaultFontName);

            SortedDictionary<string, HistoryReportRow> sortedDictionary = GetRowsForLogonEvents(eventList, computer);
            Dictionary<string, int> successCounts = new Dictionary<string, int>();
            Dictionary<string, int> failureCounts = new Dictionary<string, int>();
            IDictionaryEnumerator e = sortedDictionary.GetEnumerator();
            while (e.MoveNext())
            {
                string account = (string)e.Key;
                HistoryReportRow row = (HistoryReportRow)e.Value;
                // System accounts are left out of the charts only; the count table below still
                // lists every row.
                if (NetworkDetectiveHelper.NdHelper.IsSystemUser(row.Username, ""))
                    continue;
                // Only accounts with a non-zero count are charted, so an empty map skips its
                // chart.
                if (row.OverallSuccessfulLogins > 0)
                    successCounts.Add(row.Username, row.OverallSuccessfulLogins);
                if (row.OverallFailedLogins > 0)
                    failureCounts.Add(row.Username, row.OverallFailedLogins);
            }

            // Caps each chart at five named accounts plus an "Other" slice.
            Dictionary<string, int> userSuccessCounts = GetTopFactors(successCounts, 6, "Other");
            Dictionary<string, int> userFailureCounts = GetTopFactors(failureCounts, 6, "Other");

            int imageWidth = 320;
            int imageHeight = 150;
            int[] imageColumnWidths = new int[] {50, 50 };
            Table imageTable = new Table(StandardBorderStyle.LightGridAccent5);
            imageTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 80);
            imageTable.CellRightMargin = new Width(TableWidthUnit.Twips, 80);
            imageTable.Width = new Width(TableWidthUnit.Percentage, 100);
            // Empty placeholders keep the image row at two cells when one or both charts are not
            // drawn.
            Paragraph successParagraph = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            Paragraph failedParagraph = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 12, false, false);
            List<Color> sliceColors = new List<Color> { Color.FromArgb(85, 147, 255), Color.LightSkyBlue, Color.OrangeRed,
                                                            Color.DarkBlue, Color.Orange, Color.Crimson,
                                                            Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan };
            int pieChartRadius = 300;
            if (userSuccessCounts.Count > 0)
            {
                successParagraph = OfficeApiUtil.GetParagraphFromImage(StandardCharts.GetPieChart(userSuccessCounts, imageWidth, imageHeight, IL8NHelper._getstring(category, "S14", "Successful Logons"), string.Empty, _defaultFontName, new Font(_defaultFontName, 12), new Font(_defaultFontName, 18), pieChartRadius, 5, sliceColors), imageWidth, imageHeight, HorizontalAlignmentType.Center);
            }
            if (userFailureCounts.Count > 0)
            {
                failedParagraph = OfficeApiUtil.GetParagraphFromImage(StandardCharts.GetPieChart(userFailureCounts, imageWidth, imageHeight, IL8NHelper._getstring(category, "S15", "Failed Logons"), string.Empty, _defaultFontName, new Font(_defaultFontName, 12), new Font(_defaultFontName, 18), pieChartRadius, 5, sliceColors), imageWidth, imageHeight, HorizontalAlignmentType.Center);
            }
            Row imageRow = OfficeApiUtil.AddRowToTable(imageTable, new Paragraph[] { successParagraph, failedParagraph }, 
                new HorizontalAlignmentType[]{HorizontalAlignmentType.Left, HorizontalAlignmentType.Right}, _defaultFontName, 20, false, false, imageColumnWidths);
            doc.Body.Add(imageTable);


            
            OfficeApiUtil.AddEmptyParagraph(doc);

            Table hTable = new Table(StandardBorderStyle.LightShadingAccent1_Bottom_Top);
            hTable.Width = new Width(TableWidthUnit.Percentage, 100);
            hTable.Layout = TableLayout.Fixed;
            hTable.CellRightMargin = new Width(TableWidthUnit.Twips, 50);
            hTable.CellLeftMargin = new Width(TableWidthUnit.Twips, 50);

            //build the table headings

            int[] columnWidths = new int[] { 52, 8, 8, 8, 8, 8, 10 };
            // The first header row has "User" and three period labels, each spanning two grid
            // columns, for 1 + 3×2 = 7 columns. The second row puts Success and Failure under each
            // period. The "Past 30 Days" pair is filled from the overall counts.
            int fontSize = 20;
            Color graySaver = Color.FromArgb(213, 213, 213);
            
             
            // One seven-cell array is refilled for each header and data row before that row is
            // built.
            Cell[] cells = new Cell[7];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = new Cell();

            cells[0] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S16", "User"), HorizontalAlignmentType.Left, _defaultFontName, fontSize, false, false, columnWidths[0]);
            cells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 30 Days"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Past 7 Days"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Past 24 Hours"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[1].GridSpan = 2;
            cells[2].GridSpan = 2;
            cells[3].GridSpan = 2;
            Row tHeadingRow1 = new Row();
            for (int i = 0; i < 4; i++)
                tHeadingRow1.Add(cells[i]);
            hTable.Add(tHeadingRow1);

            for (int i = 0; i < cells.Length; i++)
                cells[i] = new Cell();
            cells[0] = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, fontSize, false, false, columnWidths[0]);
            cells[1] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[2] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[2]);
            cells[3] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[4] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[2]);
            cells[5] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[1]);
            cells[6] = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, _defaultFontName, fontSize, false, false, columnWidths[2]);
            // Marks the empty User cell of the second header row as the start of a vertical merge.
            cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
            Row tHeadingRow2 = new Row();
            for (int i = 0; i < cells.Length; i++)
                tHeadingRow2.Add(cells[i]);
            hTable.Add(tHeadingRow2);
            // Table rows 0 and 1 are the two header rows, and both are shaded gray.
            OfficeApiUtil.SetRowColor(hTable, 0, graySaver);
            OfficeApiUtil.SetRowColor(hTable, 1, graySaver);

            // The comparer sorts ascending by overall successes, then by Username, and Reverse
            // makes it descending. For example, accounts with 5, 12 and 12 successes come out as
            // 12, 12, 5, with the two 12s in reverse name order.
            List<HistoryReportRow> rowList = sortedDictionary.Values.ToList();
            var comparer = new HistoryReportRowComparerBySuccessCount();
            rowList.Sort(comparer);
            rowList.Reverse();
            // j is the table row index; it starts at 2 because the two header rows come first. Odd
            // indices 3, 5 and so on get a LightYellow band, which marks the second, fourth and
            // later data rows.
            int j = 2;
            foreach (HistoryReportRow row in rowList)
            {
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = new Cell();

                cells[0] = OfficeApiUtil.CreateCell(row.Username, HorizontalAlignmentType.Left, _defaultFontName, fontSize, false, false, columnWidths[0]);
                // Zero counts are shaded gray, non-zero failure counts red, and non-zero success
                // counts are left unshaded.
                if (row.OverallSuccessfulLogins == 0)
                    cells[1] = OfficeApiUtil.CreateCell(row.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1], ShadingPattern.Clear, grayColor);
                else
                    cells[1] = OfficeApiUtil.CreateCell(row.OverallSuccessfulLogins + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1]);

                if (row.OverallFailedLogins == 0)
                    cells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, grayColor);
                else
                    cells[2] = OfficeApiUtil.CreateCell(row.OverallFailedLogins + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, redColor);

                if (row.SuccessfulLogins7Days == 0)
                    cells[3] = OfficeApiUtil.CreateCell(row.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1], ShadingPattern.Clear, grayColor);
                else
                    cells[3] = OfficeApiUtil.CreateCell(row.SuccessfulLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1]);

                if (row.FailedLogins7Days == 0)
                    cells[4] = OfficeApiUtil.CreateCell(row.FailedLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, grayColor);
                else
                    cells[4] = OfficeApiUtil.CreateCell(row.FailedLogins7Days + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, redColor);

                if (row.SuccessfulLogins24Hours == 0)
                    cells[5] = OfficeApiUtil.CreateCell(row.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1], ShadingPattern.Clear, grayColor);
                else
                    cells[5] = OfficeApiUtil.CreateCell(row.SuccessfulLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[1]);

                if (row.FailedLogins24Hours == 0)
                    cells[6] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, grayColor);
                else
                    cells[6] = OfficeApiUtil.CreateCell(row.FailedLogins24Hours + "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, false, false, columnWidths[2], ShadingPattern.Clear, redColor);


                Row hRow = new Row();
                for (int i = 0; i < cells.Length; i++)
                    hRow.Add(cells[i]);
                hTable.Add(hRow);
                if ((j % 2) == 1)
                    OfficeApiUtil.SetRowColor(hTable, j, Color.LightYellow);

                j++;
            }
            doc.Body.Add(hTable);
        }

        /// <summary>
        /// Merges events into one row per account, keyed by "domain\account" lowercased, or just
        /// the account when the domain is empty. Case-only differences therefore merge into one
        /// row. Username keeps the casing of the first event seen for that key. The returned
        /// dictionary is ordered by that lowercased key.
        /// </summary>
        public static SortedDictionary<string, HistoryReportRow> GetRowsForLogonEvents(List<LogonEvent> eventList, Computer computer)
        {
            SortedDictionary<string, HistoryReportRow> sortedDictionary = new SortedDictionary<string, HistoryReportRow>();
            foreach (LogonEvent e in eventList)
            {
                string accountCaption = e.accountDomain; 
                if (accountCaption != "")
                    accountCaption += "\\";
                accountCaption += e.AccountName;
                HistoryReportRow reportRow = null;
                if (!sortedDictionary.ContainsKey(accountCaption.ToLower()))
                {
                    reportRow = new HistoryReportRow();
                    reportRow.Username = accountCaption;
                    sortedDictionary.Add(accountCaption.ToLower(), reportRow);
                }
                reportRow = sortedDictionary[accountCaption.ToLower()];
                // Each event adds its overall, last-day and last-week counts to either the failure
                // or the success side, so repeated events for one account accumulate.
                if (e.failed)
                {
                    reportRow.OverallFailedLogins += e.Count;
                    reportRow.FailedLogins24Hours += e.countLastDay;
                    reportRow.FailedLogins7Days += e.countLastWeek;
                }
                else
                {
                    reportRow.OverallSuccessfulLogins += e.Count;
                    reportRow.SuccessfulLogins24Hours += e.countLastDay;
                    reportRow.SuccessfulLogins7Days += e.countLastWeek;
                }
                // Every row built from one list gets the same computer.
                reportRow.Computer = computer;
            }
            return sortedDictionary;
        }

        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Font used for every paragraph, table cell and chart in this report.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        /// <summary>
        /// Shading for cells whose count is zero.
        /// </summary>
        public static Independentsoft.Office.Word.Color grayColor = new Independentsoft.Office.Word.Color(Color.FromArgb(157, 157, 157));
        /// <summary>
        /// Shading for non-zero failure counts.
        /// </summary>
        public static Independentsoft.Office.Word.Color redColor = new Independentsoft.Office.Word.Color("Red");
    }
}
