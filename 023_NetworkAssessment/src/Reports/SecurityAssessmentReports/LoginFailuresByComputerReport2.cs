/*
 * Builds a Word report of failed logins per computer, grouped by domain or workgroup, with
 * computers outside any domain collected in one final group. GenerateDocument sets the thread
 * culture, adds headers and a cover page, then either a table of contents or a "no failures"
 * notice, then the main body, saving chunks through the PageChunkManager and passing it the
 * collected bookmark targets at the end. The table of contents and MainSection walk the domains in
 * the same order, skip domains with no computers, and number them with the same counters, so the
 * bookmark names they build match. For each computer, AddComputerSection writes an OS/DNS/IP
 * table, then one chart and one table for each logon type that has events. Counts come from the
 * 30-day window when the data has it, otherwise the 7-day window, otherwise the 24-hour window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Fields;
using System.IO;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Security.SQLite.Data;
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using System.Drawing;
using Color = System.Drawing.Color;
using NetworkAssessment.IL8N;
using System.Threading;
using System.Globalization;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// All members are static and hold no per-run state, so each call depends only on its
    /// arguments, the shared report style object and the thread culture it sets.
    /// </summary>
    public class LoginFailuresByComputerReport2
    {
        /// <summary>
        /// Section name for every IL8NHelper lookup in this class except one. Each lookup pairs it
        /// with a key such as "S5" and English text.
        /// </summary>
        private static string category = "LoginFailuresByComputer";
        /// <summary>
        /// Passes a new MemoryStream to GenerateDocument as its output stream and returns that
        /// stream's contents as a byte array.
        /// </summary>
        public static Byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm, IReportStyle _reportStyle)
        {
            MemoryStream retData = new MemoryStream();
            GenerateDocument(theme, data, retData, pcm, _reportStyle);

            return retData.ToArray();
        }

        public static void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm, IReportStyle _reportStyle)
        {
            // The caller's culture is saved here and restored at the end of the method. The
            // restore sits after the try/catch, so it also runs when an exception is caught.
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // ok I know this is a global defintion but the Headporch is hard coded for other reports and that
            // can't be modified as we can't make an exception to one report's common formatting
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {

                // A null or empty culture on the assessment falls back to en-US. Any other value
                // must be a name that CultureInfo accepts; if it is not, the constructor throws
                // and the catch below ends report generation.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                OfficeWordAPIUtil api = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graph = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins margin = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margin;
                section.PageSize = _reportStyle.GetPortraitPageSize();// use white space on the right to account for wide bulleted lists
                doc.Body.Section = section;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.SetRunDateAd(data, false);
                // Two-part report name: the assessment title, then this report's title. The same
                // "S2" string is also passed as the header title on the next call.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Login Failures by Computer"), };
                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Login Failures by Computer"),
                IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), _reportStyle, theme, "");
                _reportStyle.AddCoverTable(doc);

                // Separates the cover page from the table of contents or the notice. It also gives
                // the PageChunkManager a chance to split the output at this point.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                // Filled by every AddBookmark call in MainSection, mapping each bookmark id to its
                // target. It is handed to the PageChunkManager after the last chunk is saved.
                Dictionary<String, String> bookmarkidAndTargetDict = new Dictionary<string, string>();

                // The table of contents is built only when at least one computer has failures.
                // MainSection runs in both cases; with no computers, every one of its loops skips
                // and it writes nothing.
                if (HasLoginFailuresByComputer(data))
                {
                    // Create the Table of Contents
                    TableOfContents(ref doc, data, pcm);
                }
                else
                {
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "No login failures detected."), HorizontalAlignmentType.Center, false, true, false));
                }

                // Now that we have determined the page numbers, we can 
                // add the main section to the document
                MainSection(ref doc, data, pcm, _reportStyle, ref bookmarkidAndTargetDict);

                // Runs before the final SaveChunk so the trailing table fix ends up in the saved
                // chunk.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // The order matters here: the last chunk must be saved before bookmark targets are
                // rewritten, because the targets may lie in any of the saved chunk files.
                pcm.SaveChunk(doc);

                // now replace the bookmarks with the locations of the bookmark targets in the 2 .docx files
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Any failure is only written to the console. The caller gets no signal, and the
                // output may be partial.
                Console.WriteLine(e);
            }
            // Runs on both normal and caught-exception exits, because the catch above does not
            // rethrow.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes the table of contents. The domain and computer numbering used here must match
        /// MainSection exactly, since both build bookmark ids from the same counters.
        /// </summary>
        public static void TableOfContents(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            List<SqlDomain> domains = data.GetDomains();

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {

                // Add each domain and computer to the table of contents
                //For each domain, do a query to get the list of computers
                List<KeyValuePair<string, string>> subBookmarkTupleList = new List<KeyValuePair<string, string>>();
                // Counts only domains that have computers, because the empty-domain case uses
                // continue before the increment. MainSection numbers its headings the same way.
                Int32 domainCount = 1;

                foreach (SqlDomain domain in domains)
                {
                    Dictionary<string, int> computerIdsAndCounts = data.GetComputerIdsWithLogonEventsForDomain(domain.id);
                    if (computerIdsAndCounts.Count < 1)
                    {
                        continue;
                    }

                    Int32 computerCount = 1;
                    foreach (KeyValuePair<String, Int32> computerIdAndCount in computerIdsAndCounts)
                    {
                        // Pairs a bookmark id with its display text. For example, the third
                        // computer of the second listed domain gets the id "Computer23" and the
                        // text "2.3 " followed by the computer name.
                        subBookmarkTupleList.Add(new KeyValuePair<String, String>(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), domainCount.ToString() + "." + computerCount.ToString() + " " + computerIdAndCount.Key));
                        computerCount++;
                    }

                    // A workgroup shares the "Domain" bookmark prefix with a domain; only its
                    // visible label changes to "Workgroup".
                    if (!domain.IsWorkgroup)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.Name, domainCount, doc,
                             subBookmarkTupleList);
                    }
                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), IL8NHelper._getstring(category, "S28", "Workgroup") + ": " + domain.Name, domainCount, doc,
                             subBookmarkTupleList);
                    }
                    domainCount++;
                }
                // Cleared so the orphan group below starts with an empty list of sub-entries.
                subBookmarkTupleList.Clear();

                // Add any computers not in a domain
                Dictionary<string, int> orphanComputerIdstAndCounts = data.GetComputerIdsWithLogonEventsForDomain(-1);
                // Domain id -1 returns computers that are outside every domain. They take the next
                // domain number: with two listed domains they become group 3, with bookmarks
                // "Domain3", "Computer31" and so on.
                if (orphanComputerIdstAndCounts.Count > 0)
                {
                    Int32 computerCount = 1;
                    foreach (KeyValuePair<string, int> orphanComputerIdAndCount in orphanComputerIdstAndCounts)
                    {
                        subBookmarkTupleList.Add(new KeyValuePair<String, String>(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), domainCount.ToString() + "." + computerCount.ToString() + " " + orphanComputerIdAndCount.Key));
                        computerCount++;
                    }

                    // The orphan group's label comes from the shared "other" string of another
                    // report, not from this report's strings.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), NetworkLargeFullDetail2.GetOtherString(), domainCount, doc,
                           subBookmarkTupleList);
                }
            }
            else
            {
                // Legacy layout: each domain and each computer gets its own hyperlink line, and
                // computers are written at indent level 1.
                TableOfContentsNonmodernized(ref doc, data, pcm, domains);
            }

        }

        /// <summary>
        /// Lists each domain before its computers, using the prefixes "d - " for domains and "d.c -
        /// " for computers. It follows the same skip and numbering rules as the modernized table of
        /// contents.
        /// </summary>
        public static void TableOfContentsNonmodernized(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, List<SqlDomain> domains)
        {
            Int32 domainCount = 1;
            foreach (SqlDomain domain in domains)
            {
                Dictionary<string, Int32> computerIdsAndCounts = data.GetComputerIdsWithLogonEventsForDomain(domain.id);
                if (computerIdsAndCounts.Count < 1)
                    continue;
                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.Name, domainCount.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), IL8NHelper._getstring(category, "S28", "Workgroup") + ": " + domain.Name, domainCount.ToString() + " - ", doc);
                }

                Int32 computerCount = 1;
                foreach (KeyValuePair<String, Int32> computerIdAndCount in computerIdsAndCounts)
                {
                    // The bookmark id reads computerCount before the post-increment in the prefix
                    // argument, so both use the same number. For example, the id "Computer11" gets
                    // the prefix "1.1 - ", and the counter then becomes 2.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), computerIdAndCount.Key, domainCount.ToString() + "." + computerCount++.ToString() + " - ", doc, 1);
                }
                domainCount++;
            }

            // Add any computers not in a domain
            Dictionary<string, int> orphanComputerIdstAndCounts = data.GetComputerIdsWithLogonEventsForDomain(-1);
            // The group heading for orphan computers is written only when there is at least one
            // such computer, so no empty "other" entry appears.
            if (orphanComputerIdstAndCounts.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), NetworkLargeFullDetail2.GetOtherString(), domainCount.ToString() + " - ", doc);
                Int32 computerCount = 1;
                foreach (KeyValuePair<string, int> orphanComputerIdAndCount in orphanComputerIdstAndCounts)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), orphanComputerIdAndCount.Key, domainCount.ToString() + "." + computerCount++.ToString() + " - ", doc, 1);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any domain, or the group of computers outside a domain, has at
        /// least one computer with logon events. The loops keep running after the flag is set, but
        /// they never clear it.
        /// </summary>
        public static bool HasLoginFailuresByComputer(AssessmentData data)
        {
            bool ret = false;
            List<SqlDomain> domains = data.GetDomains();
            foreach (SqlDomain domain in domains)
            {
                Dictionary<string, int> computerIdsAndCounts = data.GetComputerIdsWithLogonEventsForDomain(domain.id);
                if (computerIdsAndCounts.Count < 1)
                    continue;
                ret = true;
            }

            // Add any computers not in a domain
            Dictionary<string, int> orphanComputerIdstAndCounts = data.GetComputerIdsWithLogonEventsForDomain(-1);
            if (orphanComputerIdstAndCounts.Count > 0)
            {
                foreach (KeyValuePair<string, int> orphanComputerIdAndCount in orphanComputerIdstAndCounts)
                {
                    // Any entry at all is enough; the entries themselves are not inspected.
                    ret = true;
                }
            }
            return ret;
        }

        // Iterate through the domains and their computers, as well as the orphan computers, writing the data to the document
        public static void MainSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, IReportStyle _reportStyle, ref Dictionary<String, String> bookmarkidAndTargetDict)
        {
            // This guard only protects calls made from elsewhere. GenerateDocument has already
            // used data before calling this method.
            if (data == null)
                return;

            List<SqlDomain> domains = data.GetDomains();
            // Fetched before the domain loop but used only after it, so orphan computers always
            // come after every domain in the body.
            Dictionary<string, int> orphanComputerIdstAndCounts = data.GetComputerIdsWithLogonEventsForDomain(-1);

            Int32 domainCount = 1;

            foreach (SqlDomain domain in domains)
            {
                Dictionary<string, int> computerIdsAndCounts = data.GetComputerIdsWithLogonEventsForDomain(domain.id);
                if (computerIdsAndCounts.Count < 1)
                {
                    continue;
                }
                // Each non-empty domain starts a new chunk, before its bookmark and heading are
                // written.
                OfficeWordAPIUtil.AddChunk(ref doc, pcm);

                // since a "domain" has to start on the first row of the toc, we need to change the nesting so that the
                // domain tag is positioned just before the domain heading line.  This is slightly tricky, it needs the pagenumber value
                // from the toc paragraphs.

                // We need to use the bookmark instead of a hyperlink field because we need to put the bookmark in a different spot than the
                // paragraph mark.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), doc, bookmarkidAndTargetDict, pcm);

                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domainCount.ToString() + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.name, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domainCount.ToString() + " - " + IL8NHelper._getstring(category, "S28", "Workgroup") + ": " + domain.name, "Heading 1");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                Int32 computerCount = 1;
                foreach (KeyValuePair<String, Int32> computerIdAndCount in computerIdsAndCounts)
                {
                    // The first computer in a group follows the group heading with just an empty
                    // paragraph. Every later computer trims trailing breaks, starts a new chunk,
                    // and then begins a new page with an unstyled page-break paragraph.
                    if (computerCount != 1)
                    {
                        // Styles "fix" this issue with documents that were being generated with a hard link
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);

                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                    }
                    else
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // The id must match the one built in the table of contents for the same domain
                    // and computer numbers. Otherwise the table-of-contents link has no target.
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainCount.ToString() + "." + computerCount.ToString() + " - " + computerIdAndCount.Key, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // The dictionary key is passed as the computer's name and the value as its
                    // database id. AddComputerSection uses that value to query the computers
                    // table.
                    AddComputerSection(ref doc, data, computerIdAndCount.Key, computerIdAndCount.Value, _reportStyle);
                    computerCount++;
                }
                domainCount++;
            }

            // Repeats the per-computer layout for the orphan group, numbered with the domainCount
            // left by the loop above.
            if (orphanComputerIdstAndCounts.Count > 0)
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + domainCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domainCount.ToString() + " - " + NetworkLargeFullDetail2.GetOtherString(), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Int32 computerCount = 1;
                foreach (KeyValuePair<string, int> orphanComputerIdAndCount in orphanComputerIdstAndCounts)
                {
                    if (computerCount != 1)
                    {
                        // Styles "fix" this issue with documents that were being generated with a hard link
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                    }
                    else
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + domainCount.ToString() + computerCount.ToString(), doc, bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainCount.ToString() + "." + computerCount.ToString() + " - " + orphanComputerIdAndCount.Key, "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddComputerSection(ref doc, data, orphanComputerIdAndCount.Key, orphanComputerIdAndCount.Value, _reportStyle);
                    computerCount++;
                }
            }
        }

        /// <summary>
        /// Writes one computer's block: a details table, an optional note when the event list was
        /// truncated, and then a section for each logon type that has failures. It expects the
        /// computers table to contain a row with this id, because Rows[0] throws when the query
        /// returns nothing.
        /// </summary>
        public static void AddComputerSection(ref WordDocument doc, AssessmentData data, string computerName, Int32 computerId, IReportStyle _reportStyle)
        {
            DataTable computersTable = new DataTable();
            data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref computersTable);

            // The query filters on the integer id, so at most the first matching row is read.
            DataRow computerRow = computersTable.Rows[0];
            string ipAddresses = SQLiteDatabase.GetStringFromDataRow(computerRow, "ipAddresses");
            string dnsEntries = SQLiteDatabase.GetStringFromDataRow(computerRow, "dnsEntries");
            string wmi_os = SQLiteDatabase.GetStringFromDataRow(computerRow, "os");
            string wmi_osVersion = SQLiteDatabase.GetStringFromDataRow(computerRow, "osVersionFromRegistry");
            string wmi_caption = SQLiteDatabase.GetStringFromDataRow(computerRow, "caption");

            string os_releaseId = "", os_displayVersion = "";
            //this fails if the column doesn't exist, so catch exception and ignore. This is a bit hacky, but it's the best way to do it. It won't exist for legacy data since it's not populated.
            try { os_releaseId = SQLiteDatabase.GetStringFromDataRow(computerRow, "osReleaseId"); } catch (Exception) { }
            os_displayVersion = "";
            try { os_displayVersion = SQLiteDatabase.GetStringFromDataRow(computerRow, "displayVersion"); } catch (Exception) { }
            // The OS text is chosen by AssessmentData from the WMI name, the registry version, the
            // caption and the two optional fields. On older data, the optional fields stay empty.
            string os = AssessmentData.GetBestComputerOs(wmi_os, wmi_osVersion, wmi_caption, os_releaseId, os_displayVersion);

            // dnsEntries is often less complete than the ipAddress field.  Try to get a better set from the ip address
            List<String> hostnames = new List<string>();
            // The stored DNS entry goes first, in lower case, and hostnames resolved from the IP
            // address list are appended after it by reference.
            if (dnsEntries != "")
            {
                hostnames.Add(dnsEntries.ToLower());
            }
            data.GetHostnamesFromIp(ipAddresses, ref hostnames);
            // The combined list replaces the original DNS text in the table. For example, "host1"
            // plus a resolved "host1.example.lan" is shown as "host1, host1.example.lan".
            dnsEntries = String.Join(", ", hostnames.ToArray());

            AddNetworkTable(ref doc, ipAddresses, dnsEntries, os);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<LogonEvent> interactiveLogonEvents = new List<LogonEvent>();
            List<LogonEvent> remoteInteractiveLogonEvents = new List<LogonEvent>();
            List<LogonEvent> networkLogonEvents = new List<LogonEvent>();
            bool moreRecordsExist = false;
            // Fills the three lists (interactive, remote interactive and network logons) in one
            // call. moreRecordsExist reports whether more events existed than were read.
            data.GetLogonEventsForComputer(true, computerId, true, ref interactiveLogonEvents, ref remoteInteractiveLogonEvents, ref networkLogonEvents, ref moreRecordsExist);

            // If we could not gather all the log events (+5k is generally how we reach this point), let the customer know about it.
            if (moreRecordsExist)
            {
                // This text comes from the string section of the login history report, not from
                // this report's category.
                OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }


            // Both flags start true and are then set by HasLoginData for this computer. They
            // decide which count window is used and whether the "-" placeholders and footnotes
            // appear.
            bool has7DayData = true, has30DayData = true;
            data.HasLoginData(computerId, ref has7DayData, ref has30DayData);

            // A logon type with no events gets no heading, chart or table at all.
            if (interactiveLogonEvents.Count > 0)
                AddLogonTypeSection(ref doc, interactiveLogonEvents, IL8NHelper._getstring(category, "S11", "Interactive Logon Failures (logon at keyboard and screen of system)"), IL8NHelper._getstring(category, "S12", "Interactive Logon Failures"), data, has7DayData, has30DayData, _reportStyle);

            if (remoteInteractiveLogonEvents.Count > 0)
                AddLogonTypeSection(ref doc, remoteInteractiveLogonEvents, IL8NHelper._getstring(category, "S13", "Remote Interactive Logon Failures (Terminal Services, Remote Desktop, or Remote Assistance)"), IL8NHelper._getstring(category, "S14", "Remote Interactive Login Failures"), data, has7DayData, has30DayData, _reportStyle);

            if (networkLogonEvents.Count > 0)
                AddLogonTypeSection(ref doc, networkLogonEvents, IL8NHelper._getstring(category, "S15", "Network Logon Failures (logon for remote access to a system resource, such as a shared folder)"), IL8NHelper._getstring(category, "S16", "Network Logon Failures"), data, has7DayData, has30DayData, _reportStyle);
        }

        public static void AddNetworkTable(ref WordDocument doc, String ipAddresses, String dnsEntries, String os)
        {
            // Builds a three-row table with a 25% label column and a 75% value column: operating
            // system, DNS names and IP addresses, in that order.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            int[] cs = new int[2] { 25, 75 };
            // Table title - OPERATING SYSTEM
            Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Operating System"), HorizontalAlignmentType.Center, true, false, false, 25);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Center, false, false, false, 75);
            Row row = new Row();
            row.Add(cell1);
            row.Add(cell2);

            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "DNS Name(s)"), HorizontalAlignmentType.Center, true, false, false, 25);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Center, false, false, false, 75);
            Row row2 = new Row();
            row2.Add(cell3);
            row2.Add(cell4);

            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "IP Address(es)"), HorizontalAlignmentType.Center, true, false, false, 25);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Center, false, false, false, 75);
            Row row3 = new Row();
            row3.Add(cell5);
            row3.Add(cell6);

            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(table, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(table, row3, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Writes one logon type: a heading, a pie chart of per-account failures, and a table of
        /// accounts sorted by failure count from highest to lowest, with counts for the 24-hour,
        /// 7-day and 30-day windows.
        /// </summary>
        public static void AddLogonTypeSection(ref WordDocument doc, List<LogonEvent> eventList, String subHeading, String chartTitle, AssessmentData data, bool has7DayData, bool has30DayData, IReportStyle _reportStyle)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, subHeading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Dictionary<String, Int32> topFiveAccountsAndLoginFailures = new Dictionary<string, int>();
            Dictionary<String, Int32> topFiveAccountsAndPercentage = new Dictionary<string, int>();

            //Get total count of all logins
            Int32 totalCountOfAllLogonEvents = 0;
            // This total covers every event, including system accounts. It is the denominator for
            // the per-account percentages below, and uses the widest window the data supports.
            foreach (LogonEvent le in eventList)
            {
                if (has30DayData)
                {
                    totalCountOfAllLogonEvents += le.Count;
                }
                else if (has7DayData)
                {
                    totalCountOfAllLogonEvents += le.countLastWeek;
                }
                else
                {
                    totalCountOfAllLogonEvents += le.countLastDay;
                }
            }
            Int32 totalLogonEvents = 0;
            // Folds events into one total per lower-cased "shortdomain\account" name.
            // totalLogonEvents counts only the accounts that are kept and is shown in the chart
            // subtitle.
            foreach (LogonEvent le in eventList)
            {
                string fullAcctName = AssessmentData.ReplaceDomainNameWithShortName(le.accountDomain, data.GetDomains());
                if (fullAcctName != "")
                    fullAcctName += "\\";
                fullAcctName += le.AccountName;
                fullAcctName = fullAcctName.ToLower();
                // System accounts are left out of the chart and the totals, but their counts stay
                // in the percentage denominator.
                if (NdHelper.IsSystemUser(fullAcctName))
                    continue;

                Int32 count = 0;
                if (has30DayData)
                {
                    count = le.Count;
                }
                else if (has7DayData)
                {
                    count = le.countLastWeek;
                }
                else
                {
                    count = le.countLastDay;
                }
                totalLogonEvents += count;
                try
                {
                    // The percentage is recorded only for the first event of each account and is
                    // truncated to an integer. For example, a first event with 80 failures out of
                    // a total of 200 gives 40. Later events for the same account add to its
                    // failure count but do not change its percentage.
                    if (!topFiveAccountsAndLoginFailures.ContainsKey(fullAcctName))
                    {
                        topFiveAccountsAndLoginFailures.Add(fullAcctName, count);
                        double percent = (double)count / (double)totalCountOfAllLogonEvents * 100.0;
                        topFiveAccountsAndPercentage.Add(fullAcctName.ToLower(), (int)percent);
                    }
                    else
                    {
                        topFiveAccountsAndLoginFailures[fullAcctName] += count;
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only written to the console, and processing continues with
                    // the next event.
                    Console.WriteLine(ex.ToString());
                }
            }

            // The same fallback order as the counts, so the chart subtitle names the window that
            // was actually summed.
            string timePeriod = "";
            if (has30DayData)
            {
                timePeriod = IL8NHelper._getstring(category, "S22", "Past 30 Days"); ;
            }
            else if (has7DayData)
            {
                timePeriod = IL8NHelper._getstring(category, "S19", "Past 7 Days");
            }
            else
            {
                timePeriod = IL8NHelper._getstring(category, "S6", "Past 24 Hours");
            }

            // Legacy draws the smaller chart at its native size. Standard2D and Transparent3D draw
            // the larger chart scaled to 640 by 300 and differ only in the boolean argument. Any
            // other quality setting adds no chart.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap topFiveGraph = ChartsAndGraphs.PieChartTopFive(topFiveAccountsAndLoginFailures, chartTitle, timePeriod + " (" + IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogonEvents.ToString() + ")");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage((Image)topFiveGraph, HorizontalAlignmentType.Center));
                // Each bitmap is disposed once its paragraph has been created, so the image is not
                // released while the paragraph is still being built from it.
                topFiveGraph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap topFiveGraph = ChartsAndGraphs.PieChartTopFiveBigger(topFiveAccountsAndLoginFailures, chartTitle, timePeriod + " (" + IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogonEvents.ToString() + ")", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale((Image)topFiveGraph, 640, 300, HorizontalAlignmentType.Center));
                topFiveGraph.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap topFiveGraph = ChartsAndGraphs.PieChartTopFiveBigger(topFiveAccountsAndLoginFailures, chartTitle, timePeriod + " (" + IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogonEvents.ToString() + ")", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale((Image)topFiveGraph, 640, 300, HorizontalAlignmentType.Center));
                topFiveGraph.Dispose();
            }

            // Need to create a list of colors, first color for 1, second for 2, etc.
            List<Color> colors = ChartsAndGraphs.TopFiveColorMap();


            // One row per account, keyed by a string. The sorted dictionary orders rows by key, so
            // they are copied into a list and sorted again below.
            SortedDictionary<string, HistoryReportRow> rowsForLogonEvents = AssessmentData.GetRowsForLogonEvents(eventList, data);

            // We can't just rely on the SortedDictionary natural sorting, as it will sort on account name, but we want to display
            // by failures in desc order. Thus we will make a list out of this dictionary, and sort by failure count desc.
            List<HistoryReportRow> sdList = new List<HistoryReportRow>();
            // Copies the values in key order. The comparer then sorts them in ascending order of
            // the failure count for the chosen window, and the Reverse call makes the order
            // descending. Accounts with equal counts end up in reverse key order.
            IDictionaryEnumerator enumerator = rowsForLogonEvents.GetEnumerator();
            while (enumerator.MoveNext())
            {
                string key = (string)enumerator.Key;
                HistoryReportRow val = (HistoryReportRow)enumerator.Value;
                sdList.Add(val);
            }

            // Set up the sort comparer and instantiate the comparer object
            HistoryReportRowComparerByFailureCount logonComparerByFailureCount = new HistoryReportRowComparerByFailureCount(has30DayData, has7DayData);

            // Sort by Failure Count using the comparer
            sdList.Sort(logonComparerByFailureCount);

            // Reverse the list because we want the higher desc first
            sdList.Reverse();

            // Now lets start building the table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            // Fixed layout keeps the percentage widths. Both width sets add up to 100:
            // 3+43+18+18+18 and 3+52+15+15+15.
            table.Layout = TableLayout.Fixed;
            int[] cs;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                cs = new int[5] { 3, 43, 18, 18, 18 };
            }
            else
            {
                cs = new int[5] { 3, 52, 15, 15, 15 };
            }

            // All cells must be initialized
            Cell[] cells = new Cell[5];
            // Fills all five slots. The first header row uses only slots 0 to 2, and slots 3 and 4
            // are only used by the second header row.
            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

            // Assign attributes to each of the cells
            cells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cs[0]);
            cells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "User"), HorizontalAlignmentType.Center, true, false, false, cs[1], "center");
            // "Failures" spans the three count columns, so its width is the single column width
            // times three: 54 in the modernized layout and 45 in the legacy one.
            cells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failures"), HorizontalAlignmentType.Left, true, false, false, cs[2] * 3);

            // Each of the three header cells starts a vertical merge that cells in the second
            // header row may continue.
            cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
            cells[1].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
            cells[2].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };

            cells[2].GridSpan = 3;

            Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Single;
            bottomBorder.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            Row firstRow = new Row();

            for (int i = 0; i < 3; i++)
            {
                firstRow.Add(cells[i]);
            }

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, firstRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            cells[2].BottomBorder = bottomBorder;

            // Clear all cells to start
            for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();
            // Assign properties to each of the cells
            cells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cs[0]);
            cells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cs[1]);
            cells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S6", "Past 24 hours"), HorizontalAlignmentType.Left, false, false, false, cs[2]);
            // An asterisk marks each window with no data and refers to the footnote written after
            // the table.
            cells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Past 7 days") + (has7DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, cs[3]);
            cells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Past 30 days") + (has30DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, cs[4]);

            // In the modernized layout only the swatch column merges across both header rows, and
            // "User" stays in the first row. In the legacy layout the "User" column also continues
            // its merge.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Continue };
                cells[1].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
                cells[2].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
                cells[3].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
                cells[4].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
            }
            else
            {
                cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Continue };
                cells[1].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Continue };
            }

            Row secondRow = new Row();
            // Add cell to second row
            for (int i = 0; i < cells.Length; i++) secondRow.Add(cells[i]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, secondRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            // Starts at 2 to count the two header rows, so the value 2 means the first data row
            // and 7 means the sixth.
            Int32 rowCount = 2;
            Int32 count2 = 0;
            foreach (HistoryReportRow hisRep in sdList)
            {
                for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();

                bool disabled = false;
                try
                {
                    // An account whose recorded share is at least 30% is flagged for emphasis. A
                    // missing key throws inside the try, and the flag stays false.
                    if (topFiveAccountsAndPercentage[hisRep.Username.ToLower()] >= 30)
                        disabled = true;
                }
                catch
                {
                }

                // A "Top Five" label row is inserted before the first data row, and an "Other"
                // label row before the sixth.
                if (rowCount == 2)
                {
                    // Top Five Header
                    Cell normalCell1 = new Cell();
                    global::Independentsoft.Office.Word.Paragraph normalParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Top Five"), HorizontalAlignmentType.Center, false, true, false);
                    Cell normalCell2 = new Cell();
                    normalCell2.Add(normalParagraph);
                    Cell normalCell3 = new Cell();
                    Cell normalCell4 = new Cell();
                    Cell normalCell5 = new Cell();
                    Row normalRow = new Row();
                    normalRow.Add(normalCell1);
                    normalRow.Add(normalCell2);
                    normalRow.Add(normalCell3);
                    normalRow.Add(normalCell4);
                    normalRow.Add(normalCell5);
                    ReportModernUtil.AddRowToTableReportModernization(table, normalRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }

                if (rowCount == 7)
                {
                    Cell normalCell1 = new Cell();
                    global::Independentsoft.Office.Word.Paragraph normalParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Other"), HorizontalAlignmentType.Center, false, true, false);
                    Cell normalCell2 = new Cell();
                    normalCell2.Add(normalParagraph);
                    Cell normalCell3 = new Cell();
                    Cell normalCell4 = new Cell();
                    Cell normalCell5 = new Cell();
                    Row normalRow = new Row();
                    normalRow.Add(normalCell1);
                    normalRow.Add(normalCell2);
                    normalRow.Add(normalCell3);
                    normalRow.Add(normalCell4);
                    normalRow.Add(normalCell5);
                    ReportModernUtil.AddRowToTableReportModernization(table, normalRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                cells[0] = new Cell();
                // The swatch cell is given a 5% width here, in place of the 3% used in the header.
                cells[0].Width = new Width(TableWidthUnit.Percent, 5);

                global::Independentsoft.Office.Word.Tables.Row row = new global::Independentsoft.Office.Word.Tables.Row();
                for (int i = 0; i < cells.Length; i++) row.Add(cells[i]);
                ReportModernUtil.AddRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                // Rows with an empty username show the "N/A" string.
                string arpUsername = IL8NHelper._getstring(category, "S27", "N/A");

                if (!String.IsNullOrEmpty(hisRep.Username))
                {
                    arpUsername = hisRep.Username;
                }
                Independentsoft.Office.Word.Paragraph cellParagraph = OfficeWordAPIUtil.CreateParagraph(arpUsername, HorizontalAlignmentType.Center, disabled, false, false, "tabletext");
                OfficeWordAPIUtil.ParagraphIndentation(cellParagraph, 1);
                cells[1].Add(cellParagraph);

                // A zero count is colored with the "disabled" style and a non-zero count with
                // "red". The same scheme applies to the 7-day and 30-day columns.
                if (hisRep.FailedLogins24Hours == 0)
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.FailedLogins24Hours.ToString(), HorizontalAlignmentType.Left, disabled, false, false);
                    cells[2].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[2], "disabled");
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.FailedLogins24Hours.ToString(), HorizontalAlignmentType.Left, disabled, false, false);
                    cells[2].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[2], "red");
                }
                // Without 7-day data the column shows "-" instead of a count, whatever value the
                // row holds.
                if (!has7DayData)
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Left, disabled, false, false);
                    cells[3].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[3], "disabled");
                }
                else if (hisRep.FailedLogins7Days == 0)
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.FailedLogins7Days.ToString(), HorizontalAlignmentType.Left, disabled, false, false);
                    cells[3].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[3], "disabled");
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.FailedLogins7Days.ToString(), HorizontalAlignmentType.Left, disabled, false, false);
                    cells[3].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[3], "red");
                }
                // In this column the emphasis flag is passed only for a non-zero 30-day count. The
                // "-" and zero cases always pass false.
                if (!has30DayData)
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Left, false, false, false);
                    cells[4].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[4], "disabled");
                }
                else if (hisRep.OverallFailedLogins == 0)
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.OverallFailedLogins.ToString(), HorizontalAlignmentType.Left, false, false, false);
                    cells[4].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[4], "disabled");
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph newCellParagraph = OfficeWordAPIUtil.CreateParagraph(hisRep.OverallFailedLogins.ToString(), HorizontalAlignmentType.Left, disabled, false, false);
                    cells[4].Add(newCellParagraph);
                    OfficeWordAPIUtil.ColorCellText(cells[4], "red");
                }

                // The first five rows take colors 0 to 4, in the same order as the sorted rows,
                // and every later row takes color 5. The color list therefore needs at least six
                // entries.
                if (count2 != 5)
                {
                    OfficeWordAPIUtil.ColorCell(cells[0], colors.ElementAt(count2));
                    count2++;
                }
                else OfficeWordAPIUtil.ColorCell(cells[0], colors.ElementAt(5));
                rowCount++;
            }
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);

            // Only one footnote is written. A missing 7-day window takes priority, and the 30-day
            // note appears only when the 7-day data exists.
            if (!has7DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Independentsoft.Office.Word.Paragraph dataUnavailable30Days = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S30", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(dataUnavailable30Days);
            }
            else if (!has30DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Independentsoft.Office.Word.Paragraph dataUnavailable30Days = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S31", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(dataUnavailable30Days);
            }
        }
    }
}
