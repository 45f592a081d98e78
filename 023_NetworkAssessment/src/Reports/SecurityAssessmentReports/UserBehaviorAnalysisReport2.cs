/*
 * Builds a Word report that lists, for each domain or workgroup and each user in it, how many
 * successful and failed logons that user had on each computer, split into interactive, remote
 * interactive and network logons. GenerateDocument sets the thread culture, page style, headers
 * and cover, then calls MainSection, which writes the table of contents and then one numbered
 * section per domain and per user. Logon data is read once per logon kind by three queries into
 * maps keyed by DomainUser and then by upper-cased computer name, tagged with per-computer
 * retention flags, and each user's slice is looked up from those maps. Output goes through a
 * PageChunkManager that can start a new document part mid-report, so methods that add content take
 * the document by ref. Bookmark names are collected in an instance map for the final cross-part
 * rewrite, and single-computer charts are cached per computer name until GenerateDocument disposes
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.ContentControls;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;

using NetworkAssessment.style;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds per-run state: the bookmark map and the four chart caches are filled while MainSection
    /// runs and are read or disposed at the end of GenerateDocument, so everything between those
    /// two points must run on the same instance.
    /// </summary>
    public class UserBehaviorAnalysisReport2
    {
        /// <summary>
        /// Resource group passed to every IL8NHelper lookup in this class, apart from
        /// AddParaOnlyTheMostRecentUsersAreAnalyzed, which reads its strings from
        /// "LoginHistoryByComputerReport".
        /// </summary>
        public const string category = "UserBehaviorAnalysis";
        /// <summary>
        /// Every AddBookmark call in this class records into this map, and GenerateDocument passes
        /// it to pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks only after the last chunk has
        /// been saved.
        /// </summary>
        private Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by computer name, it holds the chart drawn when a user's successful logons all
        /// come from a single computer. A later user whose successes also come only from that
        /// computer reuses the cached paragraph. The bitmaps stay alive until the finally block in
        /// GenerateDocument disposes them.
        /// </summary>
        private Dictionary<string, System.Drawing.Bitmap> success100DomainsAndBitmaps = new Dictionary<string, System.Drawing.Bitmap>();
        /// <summary>
        /// Paragraph built from the bitmap under the same key in success100DomainsAndBitmaps; the
        /// two maps are always written together.
        /// </summary>
        private Dictionary<string, Paragraph> success100DomainsAndParagraphs = new Dictionary<string, Paragraph>();
        /// <summary>
        /// Same caching as the success maps, but for users whose failed logons all come from a
        /// single computer.
        /// </summary>
        private Dictionary<string, System.Drawing.Bitmap> fails100DomainsAndBitmaps = new Dictionary<string, System.Drawing.Bitmap>();
        /// <summary>
        /// Written together with fails100DomainsAndBitmaps. AddUserLogonSection2 checks the key in
        /// the bitmap map and then reads the paragraph from this one.
        /// </summary>
        private Dictionary<string, Paragraph> fails100DomainsAndParagraphs = new Dictionary<string, Paragraph>();
        /// <summary>
        /// Computer names longer than this are cut in the detail table. For example, a 50-character
        /// name becomes its first 45 characters plus "...", making 48 characters before any
        /// retention marker is appended.
        /// </summary>
        public const int maxCharLenght = 45;


        /// <summary>
        /// Assigned from data.reportStyle at the start of GenerateDocument. AddUserLogonSection2
        /// reads the chart quality and alpha from it, so it must be set before MainSection runs.
        /// </summary>
        public IReportStyle _reportStyle;
        public const string _defaultFontName = "Calibri";

        /// <summary>
        /// User sections are split into a new document chunk every 700 users. Because the user
        /// index restarts at 1 for each domain, the count runs per domain: users 701, 1401 and so
        /// on of a domain each start a new chunk.
        /// </summary>
        public const int USER_BEHAVIOR_ANALYSIS_USERS_PER_DOCX = 700;
        /// <summary>
        /// Selects the logonType filter in GetLogonsForUserInDomainByType; the dictionary loaders
        /// below encode the same three groups directly in their SQL.
        /// </summary>
        public enum LogonTypes { Interactive, Remote, Network }


        /// <summary>
        /// Runs GenerateDocument against an in-memory stream and returns a copy of whatever that
        /// stream holds once generation finishes.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm)
        {
            MemoryStream memoryStream = new MemoryStream();
            GenerateDocument(theme, data, memoryStream, pcm);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// Order matters here: save the culture, apply the style, switch the culture, build the
        /// styled document and cover, write the body, save the final chunk, then rewrite bookmarks
        /// across chunks. Any exception is printed and swallowed, so callers get no error signal.
        /// Cached bitmaps are still disposed and the culture is still restored.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm)
        {
            // Kept so the culture can be put back afterwards. Until then, number-to-text
            // conversions and the culture-sensitive sort and lower-casing used below follow the
            // report culture.
            var cultureBefore = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = data.reportStyle;

            // Fixed for this report no matter what the incoming style held. The values are set on
            // the style object taken from data, not on a local copy.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // An empty culture falls back to en-US. A name .NET does not recognise throws
                // CultureNotFoundException, which the catch below turns into a console message
                // with no report content.
                if (String.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // The document starts with a single section that uses the shared margins and the
                // style's portrait page size, matching IsLandscape being forced to false above.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Style definitions and the list style are installed before any content is added,
                // because later paragraphs refer to styles by name, such as "Heading 1", "Heading
                // 2" and "tabletext".
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);
                // Two-part report name, with the assessment title first and the report title
                // second, which the cover table built below can use.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "User Behavior Analysis") };

                _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "User Behavior Analysis"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), _reportStyle, theme, "");


                _reportStyle.AddCoverTable(doc);



                // The chunkable page break takes the document by ref, so from here on doc may be a
                // different chunk object than the one styled above.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // MainSection can replace doc several times through ref as chunks fill up. Only
                // the chunk current when it returns is saved on the next line.
                MainSection(ref doc, data, pcm);
                // Saves the chunk still open; earlier chunks were already saved by
                // CheckThUserAndSplitDocx or the chunk-aware helpers.
                pcm.SaveChunk(doc);
                // Runs last because bookmarks from every chunk must already be in
                // bookmarkidAndTargetDict.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // The error is only written to the console, and control continues into finally and
                // then the culture restore.
                System.Console.WriteLine(e);
            }
            finally
            {
                // Releases the cached single-computer charts. The paragraph maps still hold the
                // paragraphs made from them.
                foreach (var kvp in success100DomainsAndBitmaps)
                {
                    kvp.Value.Dispose();
                }

                foreach (var kvp in fails100DomainsAndBitmaps)
                {
                    kvp.Value.Dispose();
                }
            }

            // Sits outside the try, so it runs both after a normal build and after a swallowed
            // exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureBefore;
        }

        /// <summary>
        /// Writes the table of contents only when at least one computer was scanned and at least
        /// one user was found. It counts users across all domains plus the no-domain group first,
        /// then writes either the modernized hyperlink blocks or the flat list from
        /// TableofContentsNonmodernized, and ends with a chunkable page break.
        /// </summary>
        public void TableofContents(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            List<SqlDomain> domains = data.GetDomains();
            // Domain id -1 selects users on computers without a domain. The true flag asks the
            // data layer to rename the no-domain entries to its "other" form.
            List<string> noDomainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1, true);

            // With no computers, nothing is written here; MainSection adds the "No local computers
            // were scanned" text instead.
            int computerCount = data.GetComputerCount();
            if (computerCount == 0)
            {
                return;
            }
            else
            {
                // The first pass only counts users to decide whether a table of contents is
                // needed. The per-domain lists are fetched again in the loop below.
                int userCount = 0;
                foreach (SqlDomain domain in domains)
                {
                    List<string> domainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);
                    userCount = userCount + domainUsers.Count;
                }

                int totalUserCount = userCount + noDomainUsers.Count;
                if (totalUserCount == 0)
                {
                    return;
                }

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    List<KeyValuePair<string, string>> headerNameDisplayName = new List<KeyValuePair<string, string>>();
                    // Only domains with at least one user advance domainIndex, because the
                    // continue comes before the increment. MainSection and
                    // TableofContentsNonmodernized number domains the same way, so "Domain"+index
                    // link targets match the bookmarks.
                    int domainIndex = 1;
                    foreach (SqlDomain domain in domains)
                    {
                        List<string> domainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);

                        if (domainUsers.Count < 1)
                            continue;

                        int ucount = 1;
                        foreach (string username in domainUsers)
                        {
                            // The key is the target bookmark name, which must match what
                            // AddUserSection builds from "User"+c+m. The value is the display
                            // text; for domain 2, user 3 named x, the entry is ("User23", "2.3
                            // x").
                            headerNameDisplayName.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S5", "User") + domainIndex.ToString() + ucount.ToString(), domainIndex.ToString() + "." + ucount.ToString() + " " + username));
                            ucount++;
                        }


                        // Workgroups get a "Workgroup" label in the link text but still link to a
                        // bookmark named "Domain"+index, like real domains.
                        if (!domain.IsWorkgroup)
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, domainIndex, doc, headerNameDisplayName);
                        }
                        else
                        {
                            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), IL8NHelper._getstring(category, "S29", "Workgroup") + ": " + domain.Name, domainIndex, doc, headerNameDisplayName);

                        }

                        domainIndex++;
                    }
                    // Emptied so the no-domain group's block is built from its own users only.
                    headerNameDisplayName.Clear();


                    // After the loop, domainIndex is one past the last numbered domain. With two
                    // domains that have users, the no-domain group becomes number 3 in both the
                    // links and MainSection's bookmarks.
                    if (noDomainUsers.Count > 0)
                    {
                        int ucount = 1;
                        foreach (string username in noDomainUsers)
                        {
                            headerNameDisplayName.Add(new KeyValuePair<string, string>(IL8NHelper._getstring(category, "S5", "User") + domainIndex.ToString() + ucount.ToString(), domainIndex.ToString() + "." + ucount.ToString() + " " + username));
                            ucount++;
                        }

                        // Uses the shared "other" label from NetworkLargeFullDetail2, which is
                        // also the string AddUserSection compares against to drop the domain
                        // prefix.
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), domainIndex, doc, headerNameDisplayName);
                    }
                    // Ends the contents with a break that may start a new chunk, so the first
                    // domain section begins on a fresh page.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }
                else
                {
                    TableofContentsNonmodernized(ref doc, data, pcm, domains, noDomainUsers);
                }

                
            }
        }

/// <summary>
/// Flat layout: each domain with users gets a level-0 link prefixed "n - ", followed by a level-1
/// link for each user prefixed "n.m - ". The no-domain group comes last under the next free number.
/// Bookmark names follow the same "Domain"+n and "User"+n+m scheme as the modernized layout.
/// </summary>
public static void TableofContentsNonmodernized(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, List<SqlDomain> domains, List<string> noDomainUsers)
        {
            int domainIndex = 1;

            foreach (SqlDomain domain in domains)
            {
                List<string> domainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);

                if (domainUsers.Count < 1)
                    continue;

                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, domainIndex.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), IL8NHelper._getstring(category, "S29", "Workgroup") + ": " + domain.Name, domainIndex.ToString() + " - ", doc);

                }

                int userIndex = 1;
                foreach (string username in domainUsers)
                {
                    // Arguments are evaluated left to right, so the bookmark name and the "n.m - "
                    // prefix both use the same userIndex before the post-increment. For the first
                    // user of domain 1, that gives "User11" and "1.1 - ".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "User") + domainIndex.ToString() + userIndex.ToString(), username, domainIndex.ToString() + "." + userIndex++.ToString() + " - ", doc, 1);
                }

                domainIndex++;
            }

            if (noDomainUsers.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), domainIndex.ToString() + " - ", doc);
                int userIndex = 1;
                foreach (string username in noDomainUsers)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "User") + domainIndex.ToString() + userIndex.ToString(), username, domainIndex.ToString() + "." + userIndex++.ToString() + " - ", doc, 1);
                }
            }
            // Unlike the modernized branch, the page break is added here inside the helper,
            // because the caller does not add one itself.
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
        }

        /// <summary>
        /// Writes the table of contents, then a section per domain that has users, then the
        /// no-domain group, and finally an explanatory note when no computers or no users were
        /// found. All logon data is loaded and retention-tagged once up front and shared by every
        /// user section.
        /// </summary>
        public void MainSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            // With no data, nothing is written at all, not even the table of contents.
            if (data == null)
                return;
           
            TableofContents(ref doc, data, pcm);
            List<SqlDomain> domains = data.GetDomains();
            // The count drives only the 5000-user note; the list is what actually gets rendered.
            int noDomainUserCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, -1);
            List<string> noDomainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1, true);
            int domainIndex = 1;
            int localTotalUserCount = 0;


            // Three queries over all domains replace per-user queries. AddUserSection then takes
            // each user's slice from these maps by domain id and case-insensitive name.
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsInteractiveDict = GetDomainUserLogonsInteractiveDict(data);
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsNetworkDict = GetDomainUserLogonsNetworkDict(data);
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsRemoteDict = GetDomainUserLogonsRemoteDict(data);

            // Retention flags are keyed by computer id and say whether the event logs on that
            // computer reach back 7 or 30 days.
            LoginRetentionDataByComputerId loginRetentionDataByComputerId = data.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> has7DayDataByComputerid = loginRetentionDataByComputerId.Has7DayDataByComputerid;
            Dictionary<int, bool> has30DayDataByComputerId = loginRetentionDataByComputerId.Has30DayDataByComputerId;

            // This runs before any user section, because it writes Has7DaysData and Has30DaysData
            // into the shared row objects that AddUserLogonSection2 later reads for markers and
            // "-" cells.
            CheckDataRetention(domainUserLogonsInteractiveDict, has7DayDataByComputerid, has30DayDataByComputerId);
            CheckDataRetention(domainUserLogonsNetworkDict, has7DayDataByComputerid, has30DayDataByComputerId);
            CheckDataRetention(domainUserLogonsRemoteDict, has7DayDataByComputerid, has30DayDataByComputerId);

            foreach (SqlDomain domain in domains)
            {
                int domainUserCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, domain.id);
                List<string> domainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);
                // Counted before the skip below, so the total covers every domain and feeds the
                // "no logons detected" check at the end.
                localTotalUserCount = localTotalUserCount + domainUsers.Count;

                if (domainUsers.Count < 1)
                    continue;

                // Each domain after the first starts on a new page. This break is not chunk-aware,
                // unlike the ones between users.
                if (domainIndex != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                // The bookmark name matches the table-of-contents link "Domain"+index, and is
                // recorded for the cross-chunk rewrite.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), doc, bookmarkidAndTargetDict, pcm);

                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainIndex.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainIndex.ToString() + " - " + IL8NHelper._getstring(category, "S29", "Workgroup") + ": " + domain.Name, "Heading 1");
                }

                // At 5000 or more users in a domain, a note explains that only the most recent
                // 5000 users are analysed.
                if (domainUserCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // userIndex restarts for each domain and becomes m in AddUserSection, which is why
                // the 700-user chunk split counts per domain.
                int userIndex = 1;
                foreach (string username in domainUsers)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddUserSection(ref doc, data, domain.name, domain.id, username, domainIndex, userIndex, pcm, domainUserLogonsInteractiveDict, domainUserLogonsNetworkDict, domainUserLogonsRemoteDict);
                    userIndex++;
                }

                domainIndex++;
            }

            // Users without a domain form one extra group numbered after the real domains, and
            // they get the same page break, bookmark, heading and 5000-user note.
            if (noDomainUsers.Count > 0)
            {
                if (domainIndex != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainIndex.ToString(), doc, bookmarkidAndTargetDict, pcm);

                OfficeWordAPIUtil.AddParagraphStyle(doc, domainIndex.ToString() + " - " + NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), "Heading 1");

                if (noDomainUserCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int userIndex = 1;
                foreach (string username in noDomainUsers)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Passing the "other" label as the domain name makes AddUserSection leave out
                    // the domain prefix in each heading. Domain id -1 picks the no-domain entries
                    // from the logon maps.
                    AddUserSection(ref doc, data, NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString(), -1, username, domainIndex, userIndex, pcm, domainUserLogonsInteractiveDict, domainUserLogonsNetworkDict, domainUserLogonsRemoteDict);
                    userIndex++;
                }
            }

            // This check runs after the sections. With no computers the loops above will have
            // produced no user sections, so this message is the report body.
            int computerCount = data.GetComputerCount();
            if (computerCount == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S30", "No local computers were scanned."), HorizontalAlignmentType.Center, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S31", "This report requires local scans of event logs. No local computer scans were performed."), HorizontalAlignmentType.Center, false, false, false);
            }
            else
            {
                // When computers were scanned but no user had interactive or remote interactive
                // logons, the report lists every scanned computer instead.
                int totalUserCount = localTotalUserCount + noDomainUsers.Count;
                if (totalUserCount == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "No interactive or remote interactive logons were detected."), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S33", "The following computers were scanned for logons:"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    List<string> domainSlashComputerNames = data.GetAllDomainSlashComputerNames();
                    // Domain and no-domain computer names are merged and then sorted with the
                    // default string comparer, which follows the report culture set in
                    // GenerateDocument.
                    domainSlashComputerNames.AddRange(data.GetAllNoDomainSlashComputerNames());
                    domainSlashComputerNames.Sort();
                    foreach (string computerName in domainSlashComputerNames)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Center, false, false, false));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the sentence from two strings in another report's resource group, with the number
        /// between them. For example, it produces "Only the 5000 most recent users that logged into
        /// an assessed computer are analyzed...", and the int-to-string conversion adds no digit
        /// grouping.
        /// </summary>
        public static void AddParaOnlyTheMostRecentUsersAreAnalyzed(WordDocument doc)
        {
            string part1 = IL8NHelper._getstring("LoginHistoryByComputerReport", "S47", "Only the");
            string part2 = " " + 5000.ToString() + " ";
            string part3 = IL8NHelper._getstring("LoginHistoryByComputerReport", "S48", "most recent users that logged into an assessed computer are analyzed. System users have been removed from the analysis process and results.");
            string sentence = part1 + part2 + part3;
            OfficeWordAPIUtil.AddPara(doc, sentence);
        }

        /// <summary>
        /// Copies per-computer retention flags onto every row of one logon map, in place. A
        /// computer id missing from a flag map counts as false, and rows without a ComputerId keep
        /// whatever flags they already had. For example, a row for computer 12 where only
        /// has7Day[12]=true ends with Has7DaysData true and Has30DaysData false, so its 30-day
        /// cells later show "-" and its name gets "*".
        /// </summary>
        public static void CheckDataRetention(Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> logonsDict, Dictionary<int, bool> has7DayDataByComputerid, Dictionary<int, bool> has30DayDataByComputerId)
        {
            foreach (SortedDictionary<string, LogonReportRow> dict in logonsDict.Values)
            {
                foreach (LogonReportRow row in dict.Values)
                {
                    if (row.ComputerId.HasValue)
                    {
                        row.Has30DaysData = has30DayDataByComputerId.ContainsKey(row.ComputerId.Value) && has30DayDataByComputerId[row.ComputerId.Value];
                        row.Has7DaysData = has7DayDataByComputerid.ContainsKey(row.ComputerId.Value) && has7DayDataByComputerid[row.ComputerId.Value];
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new chunk when m is one past a multiple of 700. m=701 gives (700 % 700)==0, so
        /// the current document is saved and the caller's doc is replaced by
        /// pcm.GetNewDocument(doc). m=1 and m=700 leave the document as it is.
        /// </summary>
        public static void CheckThUserAndSplitDocx(ref WordDocument doc, PageChunkManager pcm, int m)
        {
            if (m > 1)
            {

                if (((m - 1) % USER_BEHAVIOR_ANALYSIS_USERS_PER_DOCX) == 0)
                {

                    pcm.SaveChunk(doc);
                    WordDocument newdoc = pcm.GetNewDocument(doc);
                    doc = null;
                    doc = newdoc;

                }
            }
        }

        /// <summary>
        /// c is the domain number and m the user number within that domain; together they form the
        /// "c.m" heading and the "User"+c+m bookmark. The user's section gets a chunk split or page
        /// break first, then the bookmark, the heading, and three subsections for interactive,
        /// remote and network logons. Each subsection shows either charts and tables or a centred
        /// "none found" line.
        /// </summary>
        public void AddUserSection(ref WordDocument doc, AssessmentData data, string domainName, int domainId, string userName,
            int c, int m, PageChunkManager pcm,
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsInteractiveDict,
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsNetworkDict,
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsRemoteDict)
        {
            // Each lookup returns the user's shared computer map from the preloaded dictionaries,
            // or an empty map when the user has no logons of that kind.
            SortedDictionary<string, LogonReportRow> interactiveLogons = GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsInteractiveDict);
            SortedDictionary<string, LogonReportRow> remoteLogons = GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsRemoteDict);
            SortedDictionary<string, LogonReportRow> networkLogons = GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsNetworkDict);
            // Same condition as in CheckThUserAndSplitDocx, so for users 701, 1401 and so on the
            // fresh chunk replaces the page break. The first user of a domain (m==1) gets neither,
            // because MainSection already put a page break before the domain heading.
            if ((m > 1) && ((m - 1) % USER_BEHAVIOR_ANALYSIS_USERS_PER_DOCX == 0))
            {
                CheckThUserAndSplitDocx(ref doc, pcm, m);

            }
            else
            {
                if (m != 1)
                {
                    // Applied to the end of the previous user's content just before the
                    // chunk-aware page break that separates users.
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }
            }
            
            // Must match the table-of-contents target "User"+c+m; for domain 1, user 4 it is
            // "User14".
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + c.ToString() + m.ToString(), doc, bookmarkidAndTargetDict, pcm);
            if (domainName.Equals(NetworkAssessment.Reports.NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString()))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + userName, "Heading 2");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + domainName + "\\" + userName, "Heading 2");
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");
            // When a kind has no logons, a centred, font-size-20 text line stands in for the
            // charts and table. The spacing paragraphs after each subsection differ between the
            // three kinds.
            if (interactiveLogons.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddUserLogonSection2(ref doc, interactiveLogons, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "No interactive logons found."), HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, 20);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");
            if (remoteLogons.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddUserLogonSection2(ref doc, remoteLogons, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "No remote interactive logons found."), HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, 20);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");
            if (networkLogons.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddUserLogonSection2(ref doc, networkLogons, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "No network interactive logons found."), HorizontalAlignmentType.Center, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, 20);
                doc.Body.Add(p);
            }
        }

        /// <summary>
        /// Turns one user's per-computer rows into a two-cell chart row, with successes on the left
        /// and failures on the right. Below it comes a detail table with two header rows and one
        /// row per computer: success counts for 24 hours, 7 days and the overall count in the "Past
        /// 30 Days" column, then the same three for failures. Footnotes follow when any row lacked
        /// 7- or 30-day retention.
        /// </summary>
        public void AddUserLogonSection2(ref WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary, string key, PageChunkManager pcm)
        {
            Dictionary<string, int> successfulDictionary = new Dictionary<string, int>();
            Dictionary<string, int> failDictionary = new Dictionary<string, int>();
            Dictionary<string, LogonReportRow> successfulTableDictionary = new Dictionary<string, LogonReportRow>();
            Dictionary<string, LogonReportRow> failedTableDictionary = new Dictionary<string, LogonReportRow>();

            foreach (KeyValuePair<string, LogonReportRow> kvp in computerDictionary)
            {
                // A computer with both successes and failures lands in both maps; one with zero
                // overall counts of a kind is left out of that kind's chart.
                if (kvp.Value.OverallFailedLogins != 0)
                {
                    failDictionary.Add(kvp.Key, kvp.Value.OverallFailedLogins);
                    failedTableDictionary.Add(kvp.Key, kvp.Value);
                }

                if (kvp.Value.OverallSuccessfulLogins != 0)
                {
                    successfulDictionary.Add(kvp.Key, kvp.Value.OverallSuccessfulLogins);
                    successfulTableDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            Table graphTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            Cell graphSuccessfulLogonCell = new Cell();
            graphSuccessfulLogonCell.Width = new Width(TableWidthUnit.Pct, 50);
            Cell graphFailedLogonCell = new Cell();
            graphFailedLogonCell.Width = new Width(TableWidthUnit.Pct, 50);
            Row graphRow = new Row();
            graphRow.Add(graphSuccessfulLogonCell);
            graphRow.Add(graphFailedLogonCell);

            // With exactly one computer, the chart is cached under that computer's name. If users
            // A and B both logged on successfully only at PC1, the chart is drawn for A and the
            // same cached paragraph is added to B's cell. The bitmap is kept rather than disposed,
            // because it lives until GenerateDocument's finally.
            if (successfulDictionary.Count == 1)
            {
                string key100Success = successfulDictionary.First().Key;
                if (success100DomainsAndParagraphs.ContainsKey(key100Success))
                {
                    graphSuccessfulLogonCell.Add(success100DomainsAndParagraphs[key100Success]);
                }
                else
                {
                    // Legacy draws a 250x180 chart. Standard2D and Transparent3D both draw 310x223
                    // with the larger chart routine and differ only in the boolean after "true". A
                    // chart quality outside these three leaves the cell empty and caches nothing.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Left);
                        graphSuccessfulLogonCell.Add(paragraph);
                        success100DomainsAndBitmaps[key100Success] = bitmap;
                        success100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                        graphSuccessfulLogonCell.Add(paragraph);
                        success100DomainsAndBitmaps[key100Success] = bitmap;
                        success100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                        graphSuccessfulLogonCell.Add(paragraph);
                        success100DomainsAndBitmaps[key100Success] = bitmap;
                        success100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                }
            }
            else if (successfulDictionary.Count > 1)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Left);
                    graphSuccessfulLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                    graphSuccessfulLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(successfulDictionary, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                    graphSuccessfulLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
            }
            else
            {
                // With no successful logons, the cell shows bottom-aligned "tabletext" text
                // instead of a chart, so the row still has two cells.
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "No successful logons"), HorizontalAlignmentType.Left, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 20);
                graphSuccessfulLogonCell.Add(paragraph);
                graphSuccessfulLogonCell.VerticalAlignment = VerticalAlignmentType.Bottom;
            }

            // Failure side mirrors the success side: cached for a single computer, drawn and
            // disposed for several, and text when there are none.
            if (failDictionary.Count == 1)
            {
                string key100Success = failDictionary.First().Key;
                if (fails100DomainsAndBitmaps.ContainsKey(key100Success))
                {
                    graphFailedLogonCell.Add(fails100DomainsAndParagraphs[key100Success]);
                }
                else
                {
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Left);
                        graphFailedLogonCell.Add(paragraph);

                        fails100DomainsAndBitmaps[key100Success] = bitmap;
                        fails100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                        graphFailedLogonCell.Add(paragraph);
                        fails100DomainsAndBitmaps[key100Success] = bitmap;
                        fails100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                        graphFailedLogonCell.Add(paragraph);

                        fails100DomainsAndBitmaps[key100Success] = bitmap;
                        fails100DomainsAndParagraphs[key100Success] = paragraph;
                    }
                }
            }
            else if (failDictionary.Count > 1)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFive(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Left);
                    graphFailedLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                    graphFailedLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    System.Drawing.Bitmap bitmap = ChartsAndGraphs.PieChartTopFiveBigger(failDictionary, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 310, 223, HorizontalAlignmentType.Left);
                    graphFailedLogonCell.Add(paragraph);
                    bitmap.Dispose();
                }
            }
            else
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "No failed logons"), HorizontalAlignmentType.Left, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(paragraph, 20);
                graphFailedLogonCell.Add(paragraph);
                graphFailedLogonCell.VerticalAlignment = VerticalAlignmentType.Bottom;
            }

            graphTable.Add(graphRow);

            // Table insertion is chunk-aware and takes doc by ref, so the document may change
            // here, and the detail table below goes into whatever doc is current.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, graphTable, 1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // ====================== FULL TABLE ===============
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            // Widths are 40 for the computer column and 10 for each count column. Only units[0]
            // and units[2] are read below.
            int[] units = new int[] { 40, 10, 10, 10, 10, 10, 10 };

            Cell[] cells = new Cell[3];
            for (int i = 0; i < cells.Length; i++)
                cells[i] = new Cell();

            // First header row has three cells: "Computers", then "Successful Logons" and "Failed
            // Logons", each spanning three grid columns (set below). That gives seven columns,
            // matching the second header row and the data rows.
            cells[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Computers"), HorizontalAlignmentType.Center, true, false, false, units[0], "center");
            cells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Successful Logons"), HorizontalAlignmentType.Left, true, false, false, units[2]);
            cells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failed Logons"), HorizontalAlignmentType.Left, true, false, false, units[2]);

            cells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

            // Borders drawn in white (255,255,255) are used to hide lines inside the grouped
            // header. They are attached to the cells after the header row is added, since the row
            // holds the same cell objects.
            BottomBorder removeBorder = new BottomBorder();
            removeBorder.Style = StandardBorderStyle.Single;
            removeBorder.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            RightBorder removeBorder2 = new RightBorder();
            removeBorder2.Style = StandardBorderStyle.Single;
            removeBorder2.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            cells[1].GridSpan = 3;
            cells[2].GridSpan = 3;

            Row row = new Row();
            for (int i = 0; i < 3; i++)
                row.Add(cells[i]);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            cells[1].BottomBorder = removeBorder;
            cells[2].BottomBorder = removeBorder;
            cells[1].RightBorder = removeBorder2;

            // Second header row has an empty cell under "Computers", then "Past 24 Hours", "Past 7
            // Days" and "Past 30 Days" for successes and again for failures.
            Cell[] cells2 = new Cell[7];
            for (int i = 0; i < cells2.Length; i++)
                cells2[i] = new Cell();

            cells2[0] = new Cell();
            cells2[0].Width = new Width(TableWidthUnit.Dxa, units[0]);
            cells2[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 24 Hours"), HorizontalAlignmentType.Left, false, false, false, units[2]);
            cells2[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Past 7 Days"), HorizontalAlignmentType.Left, false, false, false, units[2]);
            cells2[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 30 Days"), HorizontalAlignmentType.Left, false, false, false, units[2]);
            cells2[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 24 Hours"), HorizontalAlignmentType.Left, false, false, false, units[2]);
            cells2[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Past 7 Days"), HorizontalAlignmentType.Left, false, false, false, units[2]);
            cells2[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 30 Days"), HorizontalAlignmentType.Left, false, false, false, units[2]);


            cells2[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.None };
            cells2[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells2[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells2[3].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells2[4].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells2[5].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };
            cells2[6].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

            Row row2 = new Row();
            for (int i = 0; i < cells2.Length; i++)
                row2.Add(cells2[i]);

            ReportModernUtil.AddHeaderRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

            // White right border on the last success header cell of the second row, between the
            // success and failure groups.
            cells2[3].RightBorder = removeBorder2;

            Cell[] cells3 = new Cell[7];


            // Ordered by overall successful logons, highest first. Because LINQ ordering is
            // stable, ties keep the ascending computer-name order of the SortedDictionary. Rows
            // are then written in the new dictionary's enumeration order.
            Dictionary<string, LogonReportRow> sortedRows = computerDictionary.OrderByDescending(x => x.Value.OverallSuccessfulLogins).ToDictionary(x => x.Key, x => x.Value);
            bool someDatedata7days = false;
            bool someDatedata30days = false;
            foreach (KeyValuePair<string, LogonReportRow> kvp in sortedRows)
            {
                // A computer with all six counts at zero gets no row.
                if (kvp.Value.FailedLogins24Hours == 0 && kvp.Value.FailedLogins7Days == 0 && kvp.Value.OverallFailedLogins == 0 && kvp.Value.SuccessfulLogins24Hours == 0 && kvp.Value.SuccessfulLogins7Days == 0 && kvp.Value.OverallSuccessfulLogins == 0)
                {
                    continue;
                }

                for (int i = 0; i < cells3.Length; i++)
                    cells3[i] = new Cell();

                // A missing or empty computer name is shown as "N/A".
                string computerName = "N/A";
                if (!String.IsNullOrEmpty(kvp.Key))
                {
                    computerName = kvp.Key;
                }

                string shoftenedComputerName = computerName;
                if (shoftenedComputerName.Length > maxCharLenght)
                {
                    shoftenedComputerName = shoftenedComputerName.Substring(0, maxCharLenght) + "...";
                }

                // Only one marker is added per row: "¶" when 7-day data is missing, otherwise "*"
                // when only 30-day data is missing. A computer lacking both shows just "¶", yet
                // its 30-day cells still show "-", and the matching footnote flags are set for the
                // footnotes written after the table.
                if (!kvp.Value.Has7DaysData)
                {
                    shoftenedComputerName = shoftenedComputerName + " ¶";
                    someDatedata7days = true;
                }
                else if (!kvp.Value.Has30DaysData)
                {
                    shoftenedComputerName = shoftenedComputerName + " *";
                    someDatedata30days = true;
                }

                Paragraph parag1 = OfficeWordAPIUtil.CreateParagraph(shoftenedComputerName, HorizontalAlignmentType.Center, false, false, false);
                cells3[0].Add(parag1);


                // Empty paragraphs get a single coloured run each below. They are attached to
                // their cells after the row has already been added to the table.
                Paragraph parag2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph parag3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph parag4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph parag5 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph parag6 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Paragraph parag7 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                Run run1 = new Run();
                Run run2 = new Run();
                Run run3 = new Run();
                Run run4 = new Run();
                Run run5 = new Run();
                Run run6 = new Run();

                Row row3 = new Row();
                for (int i = 0; i < cells3.Length; i++)
                    row3.Add(cells3[i]);

                // The row is added while its count cells are still empty; later additions to
                // cells3[1..6] land in the table because the row holds those same cell objects.
                ReportModernUtil.AddRowToTableReportModernization(table, row3, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");

                // Colour rule for every count cell: zero is "disabled", a positive success count
                // is "green", and a positive failure count is "red". The 24-hour columns always
                // show a number, while the 7-day and 30-day columns show a "disabled" "-" when
                // retention is too short.
                if (kvp.Value.SuccessfulLogins24Hours == 0)
                {
                    run1 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.SuccessfulLogins24Hours.ToString() ?? "", false, false, false, "disabled");
                    parag2.Add(run1);
                    cells3[1].Add(parag2);
                }
                else
                {
                    run1 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.SuccessfulLogins24Hours.ToString() ?? "", false, false, false, "green");
                    parag2.Add(run1);
                    cells3[1].Add(parag2);
                }

                if (!kvp.Value.Has7DaysData)
                {
                    run2 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    parag3.Add(run2);
                    cells3[2].Add(parag3);
                }
                else if (kvp.Value.SuccessfulLogins7Days == 0)
                {
                    run2 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.SuccessfulLogins7Days.ToString() ?? "", false, false, false, "disabled");
                    parag3.Add(run2);
                    cells3[2].Add(parag3);
                }
                else
                {
                    run2 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.SuccessfulLogins7Days.ToString() ?? "", false, false, false, "green");
                    parag3.Add(run2);
                    cells3[2].Add(parag3);
                }

                // The "Past 30 Days" column shows OverallSuccessfulLogins, the total count read
                // from the count column, and not a separate 30-day figure.
                if (!kvp.Value.Has30DaysData)
                {
                    run3 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    parag4.Add(run3);
                    cells3[3].Add(parag4);
                }
                else if (kvp.Value.OverallSuccessfulLogins == 0)
                {
                    run3 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.OverallSuccessfulLogins.ToString() ?? "", false, false, false, "disabled");
                    parag4.Add(run3);
                    cells3[3].Add(parag4);
                }
                else
                {
                    run3 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.OverallSuccessfulLogins.ToString() ?? "", false, false, false, "green");
                    parag4.Add(run3);
                    cells3[3].Add(parag4);
                }


                if (kvp.Value.FailedLogins24Hours == 0)
                {
                    run4 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.FailedLogins24Hours.ToString() ?? "", false, false, false, "disabled");
                    parag5.Add(run4);
                    cells3[4].Add(parag5);
                }
                else
                {
                    run4 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.FailedLogins24Hours.ToString() ?? "", false, false, false, "red");
                    parag5.Add(run4);
                    cells3[4].Add(parag5);
                }

                if (!kvp.Value.Has7DaysData)
                {
                    run5 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    parag6.Add(run5);
                    cells3[5].Add(parag6);
                }
                else if (kvp.Value.FailedLogins7Days == 0)
                {
                    run5 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.FailedLogins7Days.ToString() ?? "", false, false, false, "disabled");
                    parag6.Add(run5);
                    cells3[5].Add(parag6);
                }
                else
                {
                    run5 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.FailedLogins7Days.ToString() ?? "", false, false, false, "red");
                    parag6.Add(run5);
                    cells3[5].Add(parag6);
                }

                if (!kvp.Value.Has30DaysData)
                {
                    run6 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    parag7.Add(run6);
                    cells3[6].Add(parag7);
                }
                else if (kvp.Value.OverallFailedLogins == 0)
                {
                    run6 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.OverallFailedLogins.ToString() ?? "", false, false, false, "disabled");
                    parag7.Add(run6);
                    cells3[6].Add(parag7);
                }
                else
                {
                    run6 = OfficeWordAPIUtil.CreateRunColor(kvp.Value.OverallFailedLogins.ToString() ?? "", false, false, false, "red");
                    parag7.Add(run6);
                    cells3[6].Add(parag7);
                }
            }

            // Text size is applied to the whole table once all rows are in, just before it is
            // inserted through the chunk-aware helper.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, table, 1);
            // Each footnote appears once per table, and only if at least one row got the matching
            // marker.
            if (someDatedata7days)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                string sentence = "¶ " + IL8NHelper._getstring(category, "S35", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(sentence, HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(p);
            }
            if (someDatedata30days)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                string sentence = "* " + IL8NHelper._getstring(category, "S36", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");

                Paragraph p = OfficeWordAPIUtil.CreateParagraph(sentence, HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(p);
            }
        }

        /// <summary>
        /// Domain id -1 stands for users whose computers have no domain, as used in MainSection and
        /// TableofContents.
        /// </summary>
        public static List<string> GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(AssessmentData data, int domainId, bool renameNoDomainToOther = false)
        {
            return data.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(domainId, renameNoDomainToOther);
        }

        /// <summary>
        /// Runs one query for one user and one logon kind and sums counts per upper-cased computer
        /// name, using the same success rule as GetDomainUserLogonsDict. The user name is matched
        /// with SQL LIKE, which SQLite compares case-insensitively for ASCII letters. Rows with
        /// eventId 4648 are excluded. Unlike the map loaders, it reads columns by position and sets
        /// no ComputerId.
        /// </summary>
        public static SortedDictionary<string, LogonReportRow> GetLogonsForUserInDomainByType(AssessmentData data, int domainId, string username, LogonTypes logonType)
        {
            SortedDictionary<string, LogonReportRow> retVal = new SortedDictionary<string, LogonReportRow>();

            // Single quotes are doubled for the SQL string literal, so "ab'c" becomes "ab''c". A
            // null name becomes an empty string.
            string escapedUsername = (username ?? "").Replace("'", "''");
            string query = "select b.name, a.eventId, a.count, a.countLastDay, a.countLastWeek from logonEvents as a join computers as b on (a.computerId = b.id AND b.domainId = " + domainId.ToString() + ") where accountName like '" + escapedUsername + "' and eventId <> 4648 and ";
            // The three branches cover every LogonTypes value, so the trailing "and " always gets
            // a condition.
            if (logonType == LogonTypes.Interactive)
                query += "(logonType = 2 or logonType = 7 or logonType = 11)";
            else if (logonType == LogonTypes.Network)
                query += "(logonType = 3 or logonType = 8 or logonType = 9)";
            else if (logonType == LogonTypes.Remote)
                query += "(logonType = 10 or (logonType = 'empty' and processName like '%winlogon.exe'))";

            DataTable dt = new DataTable();
            string err = data.db.GetDataTable(query, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                // Upper-casing merges rows whose computer names differ only in case; counts from
                // "pc1" and "PC1" add into one row keyed "PC1".
                string computerName = SQLiteDatabase.GetStringFromDataRow(dr, 0).ToUpper();
                int eventId = SQLiteDatabase.GetIntFromDataRow(dr, 1);
                int overall = SQLiteDatabase.GetIntFromDataRow(dr, 2);
                int last24 = SQLiteDatabase.GetIntFromDataRow(dr, 3);
                int last7 = SQLiteDatabase.GetIntFromDataRow(dr, 4);
                if (!retVal.ContainsKey(computerName))
                {
                    retVal.Add(computerName, new LogonReportRow());
                }

                LogonReportRow thisRow = retVal[computerName];

                bool fail = false;
                // Event ids 528, 540 and 4624 count as successful logons; any other event id that
                // reaches here counts as failed.
                if (eventId != 528 && eventId != 540 && eventId != 4624)
                {
                    fail = true;
                }

                if (fail)
                {
                    thisRow.ComputerName = computerName;
                    thisRow.OverallFailedLogins += overall;
                    thisRow.FailedLogins24Hours += last24;
                    thisRow.FailedLogins7Days += last7;
                }
                else
                {
                    thisRow.ComputerName = computerName;
                    thisRow.OverallSuccessfulLogins += overall;
                    thisRow.SuccessfulLogins24Hours += last24;
                    thisRow.SuccessfulLogins7Days += last7;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Runs the given query and groups rows first by user (domain id plus case-insensitive
        /// account name) and then by upper-cased computer name, adding counts into LogonReportRow
        /// totals. Columns are read by name, so the query must return domainId, accountName, name,
        /// eventId, count, countLastDay and countLastWeek, and may return id for ComputerId. The
        /// error string from GetDataTable is not checked; on failure the table stays empty and so
        /// does the result.
        /// </summary>
        public static Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> GetDomainUserLogonsDict(AssessmentData data, string q)
        {
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> retVal = new Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>>();

            DataTable dt = new DataTable();
            string err = data.db.GetDataTable(q, ref dt);
            foreach (DataRow dr in dt.Rows)
            {
                int domainId = SQLiteDatabase.GetIntFromDataRow(dr, "domainId");
                string accountName = SQLiteDatabase.GetStringFromDataRow(dr, "accountName");
                string computerName = SQLiteDatabase.GetStringFromDataRow(dr, "name").ToUpper();
                int eventId = SQLiteDatabase.GetIntFromDataRow(dr, "eventId");
                int overall = SQLiteDatabase.GetIntFromDataRow(dr, "count");
                int last24 = SQLiteDatabase.GetIntFromDataRow(dr, "countLastDay");
                int last7 = SQLiteDatabase.GetIntFromDataRow(dr, "countLastWeek");

                DomainUser domainUser = new DomainUser(domainId, accountName);
                // Finds an existing key by scanning every user added so far. Two rows for "Admin"
                // and "admin" in the same domain therefore share one entry, keyed by whichever
                // spelling came first.
                DomainUser matchingDomainUser = GetMatchingDomainUserElseNull(retVal, domainUser);

                // A new map is allocated for each row but only used when the user is new;
                // otherwise it is replaced by the user's existing map.
                SortedDictionary<string, LogonReportRow> logonRows = new SortedDictionary<string, LogonReportRow>();

                if (matchingDomainUser == null)
                {
                    retVal[domainUser] = logonRows;
                }
                else
                {
                    logonRows = retVal[matchingDomainUser];
                }

                if (!logonRows.ContainsKey(computerName))
                {
                    logonRows.Add(computerName, new LogonReportRow());
                }

                LogonReportRow thisRow = logonRows[computerName];

                // Same success rule as GetLogonsForUserInDomainByType: only 528, 540 and 4624
                // count as success.
                bool fail = false;
                if (eventId != 528 && eventId != 540 && eventId != 4624)
                {
                    fail = true;
                }

                if (fail)
                {
                    thisRow.ComputerName = computerName;
                    thisRow.OverallFailedLogins += overall;
                    thisRow.FailedLogins24Hours += last24;
                    thisRow.FailedLogins7Days += last7;
                }
                else
                {
                    thisRow.ComputerName = computerName;
                    thisRow.OverallSuccessfulLogins += overall;
                    thisRow.SuccessfulLogins24Hours += last24;
                    thisRow.SuccessfulLogins7Days += last7;
                }

                // If reading "id" throws, the exception is ignored and ComputerId stays unset, so
                // CheckDataRetention leaves that row's retention flags untouched.
                try
                {
                    thisRow.ComputerId = SQLiteDatabase.GetIntFromDataRow(dr, "id");
                }
                catch
                {
                }
            }

            return retVal;
        }

        /// <summary>
        /// Interactive map: logon types 2, 7 and 11, excluding event 4648. It also selects b.id so
        /// each row gets a ComputerId for the retention check.
        /// </summary>
        public static Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> GetDomainUserLogonsInteractiveDict(AssessmentData data)
        {
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> retVal = new Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>>();

            string query = "select b.name, b.domainId, a.accountName, a.eventId, a.count, a.countLastDay, a.countLastWeek,b.id from logonEvents as a join computers as b on (a.computerId = b.id)"
                + " where eventId <> 4648 and (logonType = 2 or logonType = 7 or logonType = 11 )";
            retVal = GetDomainUserLogonsDict(data, query);
            return retVal;
        }

        /// <summary>
        /// Network map: logon types 3, 8 and 9, with the same columns and the same 4648 exclusion.
        /// </summary>
        public static Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> GetDomainUserLogonsNetworkDict(AssessmentData data)
        {
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> retVal = new Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>>();

            string query = "select b.name, b.domainId, a.accountName, a.eventId, a.count, a.countLastDay, a.countLastWeek,b.id from logonEvents as a join computers as b on (a.computerId = b.id)"
                + " where eventId <> 4648 and (logonType = 3 or logonType = 8 or logonType = 9)";
            retVal = GetDomainUserLogonsDict(data, query);

            return retVal;
        }

        /// <summary>
        /// Remote map: logon type 10, plus rows whose logonType is the text 'empty' and whose
        /// process name ends in winlogon.exe.
        /// </summary>
        public static Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> GetDomainUserLogonsRemoteDict(AssessmentData data)
        {
            Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> retVal = new Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>>();

            string query = "select b.name, b.domainId, a.accountName, a.eventId, a.count, a.countLastDay, a.countLastWeek,b.id from logonEvents as a join computers as b on (a.computerId = b.id)"
                + " where eventId <> 4648 and (logonType = 10 or (logonType = 'empty' and processName like '%winlogon.exe'))";
            retVal = GetDomainUserLogonsDict(data, query);

            return retVal;
        }

        /// <summary>
        /// Linear search for a key with the same domain id and the same user name after
        /// lower-casing. Lower-casing follows the current thread culture, which is the report
        /// culture during generation. Returns the first match or null.
        /// </summary>
        public static DomainUser GetMatchingDomainUserElseNull(Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsDict, DomainUser domainUser)
        {
            DomainUser retVal = null;
            foreach (KeyValuePair<DomainUser, SortedDictionary<string, LogonReportRow>> kvp in domainUserLogonsDict)
            {
                if (kvp.Key.DomainId.Equals(domainUser.DomainId) && kvp.Key.UserName.ToLower().Equals(domainUser.UserName.ToLower()))
                {
                    retVal = kvp.Key;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Looks up a user's computer map by domain id and name using the case-insensitive match.
        /// Returns null when the user has no entry.
        /// </summary>
        public static SortedDictionary<string, LogonReportRow> GetDomainUserLogonDictElseNull(Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsDict, int domainId, string userName)
        {
            DomainUser domainUser = new DomainUser(domainId, userName);
            DomainUser matchingDomainUser = GetMatchingDomainUserElseNull(domainUserLogonsDict, domainUser);
            if (matchingDomainUser != null)
            {
                return domainUserLogonsDict[matchingDomainUser];
            }
            return null;
        }

        /// <summary>
        /// Never returns null: a user missing from the map gets a new empty map, so callers can
        /// test Count directly. When the user exists, the shared map from the preloaded dictionary
        /// is returned itself, which is why the retention flags set by CheckDataRetention show up
        /// in the report.
        /// </summary>
        public static SortedDictionary<string, LogonReportRow> GetLogonsForUserInDomainByTypeNew(AssessmentData data, int domainId, string username, Dictionary<DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsDict)
        {
            SortedDictionary<string, LogonReportRow> retVal = new SortedDictionary<string, LogonReportRow>();
            SortedDictionary<string, LogonReportRow> domainUserDict = GetDomainUserLogonDictElseNull(domainUserLogonsDict, domainId, username);
            if (domainUserDict != null)
            {
                retVal = domainUserDict;
            }
            return retVal;
        }
    }

}
