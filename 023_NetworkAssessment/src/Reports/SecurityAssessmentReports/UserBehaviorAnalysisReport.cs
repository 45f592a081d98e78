/*
 * Builds the User Behavior Analysis Word report: for each domain that has users, then for a
 * trailing group under domain id -1, it writes one section per user with interactive, remote
 * interactive and network logon counts per computer. GenerateDocument sets culture and page style,
 * adds headers, footers and the cover, and then calls MainSection. MainSection writes the table of
 * contents and walks domains and users; AddUserSection looks up the user's three logon maps and
 * passes each non-empty one to AddUserLogonSection2, which emits a pair of pie charts and a count
 * table. Output goes through a PageChunkManager that may split the document into several parts,
 * and bookmark ids gathered in bookmarkidAndTargetDict are handed to it at the end.
 * Single-computer pie charts are cached per computer name in instance dictionaries and their
 * bitmaps are disposed when GenerateDocument finishes.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds state across one report run: the bookmark map and the four chart caches are instance
    /// fields, so a single instance accumulates them over every user section written by a
    /// GenerateDocument call and never clears them.
    /// </summary>
    public class UserBehaviorAnalysisReport
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup in this class, together with an
        /// S-number key and the English fallback text.
        /// </summary>
        public const String category = "UserBehaviorAnalysis";
        /// <summary>
        /// Longest computer name shown in a logon table row; longer names are cut to this many
        /// characters and "..." is appended, so a 50-character name is shown as 45 characters plus
        /// the dots, 48 in all.
        /// </summary>
        public const int maxCharLenght = 45;

        /// <summary>
        /// Filled by every OfficeWordAPIUtil.AddBookmark call in this class and handed to pcm once
        /// at the end of GenerateDocument, so it holds every domain and user bookmark only after
        /// MainSection has finished.
        /// </summary>
        private Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        /// <summary>
        /// Success pie bitmaps drawn for users whose successful logons are all on one computer,
        /// keyed by that computer name; they stay alive until the finally block in GenerateDocument
        /// disposes them.
        /// </summary>
        private Dictionary<string, Bitmap> success100DomainsAndBitmaps = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Paragraphs made from the bitmaps above; when a later user also has exactly one success
        /// computer with the same name, this same Paragraph instance is added to the new cell
        /// instead of drawing a chart, whatever that user's count is.
        /// </summary>
        private Dictionary<string, Paragraph> success100DomainsAndParagraphs = new Dictionary<string, Paragraph>();
        /// <summary>
        /// Failure counterpart of the success bitmap cache, filled and disposed the same way.
        /// </summary>
        private Dictionary<string, Bitmap> fails100DomainsAndBitmaps = new Dictionary<string, Bitmap>();
        /// <summary>
        /// Failure counterpart of the success paragraph cache; entries are always written together
        /// with the matching bitmap entry, so either dictionary can be used for the lookup.
        /// </summary>
        private Dictionary<string, Paragraph> fails100DomainsAndParagraphs = new Dictionary<string, Paragraph>();

        /// <summary>
        /// Taken from data.reportStyle at the start of GenerateDocument; AddUserLogonSection2 reads
        /// chart quality and alpha from it, so the section methods need this field set before they
        /// run.
        /// </summary>
        public global::NetworkAssessment.style.IReportStyle _reportStyle;

        public const string _defaultFontName = "Calibri";

        /// <summary>
        /// Runs GenerateDocument against a new MemoryStream and returns that stream's contents as
        /// an array; the Word document itself is saved in parts through pcm.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, data, ms, pcm);

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the whole report in a fixed order: style settings, culture, page setup and
        /// styles, header, footer and cover, a page break, the main body, and finally saving
        /// through pcm. Errors are caught so the thread culture is always restored.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm)
        {
            // Saved so the thread culture can be put back once the report is built, because the
            // try block replaces it.
            var ci = Thread.CurrentThread.CurrentCulture;

            // Later calls in this class use the field, not data.reportStyle directly.
            _reportStyle = data.reportStyle;

            // Header padding and portrait orientation are written onto the style taken from data
            // before any header, cover or page size is read from it.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;

            try
            {
                // The culture decides how numbers and text are formatted while the report is
                // built, including the user counts turned into strings and the sort of computer
                // names; without a culture in data, en-US is used.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                OfficeWordAPIUtil officeMain = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chart = new ChartsAndGraphs(theme);

                //STEP: Create a word document
                WordDocument doc = new WordDocument();

                //STEP: Set Initial Page Setup
                var margins = OfficeWordAPIUtil.Margins;
                // One section with the shared margins and the style's portrait page size serves
                // the whole body.
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = this._reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;

                //Create a style definition
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // List styles are registered before any content, ahead of the AddListParagraph
                // calls that list scanned computers at the end of MainSection.
                OfficeWordAPIUtil.CreateListStyle(doc);

                //STEP: Add Header and Footer
                _reportStyle.ReportName = new List<String> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "User Behavior Analysis") };

                // ReportName is assigned on the line above, before these header, footer and cover
                // calls read the style.
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "User Behavior Analysis"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

                _reportStyle.AddCoverTable(doc);

                // A chunkable break after the cover gives pcm a point where it may close the
                // current part before the body starts.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                MainSection(ref doc, data, pcm);

                // The open part is saved last, and only then is the bookmark map complete, which
                // is why the bookmark rewrite of the first file comes after it.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Exceptions are written to the console and not rethrown, so the caller sees no
                // error and gets whatever pcm saved before the failure.
                Console.WriteLine(ex);
            }
            finally
            {
                // Disposes only the cached single-computer chart bitmaps; bitmaps for users with
                // several computers were disposed as soon as their paragraph was made.
                foreach (var pair in success100DomainsAndBitmaps)
                {
                    pair.Value.Dispose();
                }
                foreach (var pair in fails100DomainsAndBitmaps)
                {
                    pair.Value.Dispose();
                }
            }
            // Restored after the try block; because the catch does not rethrow, this line runs on
            // failure too.
            Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Writes the table of contents heading and delegates the entries to
        /// UserBehaviorAnalysisReport2, but only when computers were scanned and at least one user,
        /// with or without a domain, has logons to list.
        /// </summary>
        public void TableofContents(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            // Domainless users (domain id -1) are fetched once here, separately from the
            // per-domain lists below.
            List<SqlDomain> domains = data.GetDomains();
            List<String> usernamesToExamine = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1, true);

            int computersCount = data.GetComputerCount();
            // With no scanned computers nothing is written here; MainSection writes the
            // explanatory text for that case.
            if (computersCount == 0)
            {
                return; // this section does not require computers to run
            }

            // add data from each domain
            int domainUserCount = 0;
            // Counts users over all domains just to decide whether a table of contents is needed;
            // the same lookups are repeated in MainSection.
            foreach (SqlDomain domain in domains)
            {
                List<String> usernames = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);
                domainUserCount += usernames.Count;
            }
            // For example, two domains with 3 and 0 users plus 4 domainless users give 7, so the
            // heading is written; 0 in every group skips it.
            int totalUserCount = domainUserCount + usernamesToExamine.Count;
            if (totalUserCount == 0)
            {
                return; // nothing to put into the table of contents
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Receives the same domain list and domainless users as MainSection walks, so the
            // entries can match the sections that follow.
            UserBehaviorAnalysisReport2.TableofContentsNonmodernized(ref doc, data, pcm, domains, usernamesToExamine);
        }

        /// <summary>
        /// Writes the table of contents, then one Heading 1 block per domain with users, then a
        /// final block for domainless users, and closes with messages for the cases where no
        /// computers were scanned or no qualifying logons were found.
        /// </summary>
        public void MainSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            if (data == null)
                return;

            TableofContents(ref doc, data, pcm);

            List<SqlDomain> domains = data.GetDomains();
            // The full count of domainless users is compared against 5000 below, while the list on
            // the next line decides which users get sections.
            int allWorkgroupUsersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, -1);
            List<String> usernamesToExamine = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1, true);

            int domainNum = 1;

            // add data from each domain
            int domainUserCount = 0;
            // The three logon dictionaries are built once for every domain and user and passed
            // down to each AddUserSection call, so user sections only look up entries instead of
            // querying again.
            var domainUserLogonsInteractiveDict = UserBehaviorAnalysisReport2.GetDomainUserLogonsInteractiveDict(data);
            var domainUserLogonsNetworkDict = UserBehaviorAnalysisReport2.GetDomainUserLogonsNetworkDict(data);
            var domainUserLogonsRemoteDict = UserBehaviorAnalysisReport2.GetDomainUserLogonsRemoteDict(data);
            // Per-computer flags saying whether logs reach back 7 and 30 days; they are applied to
            // the three dictionaries below.
            var datapair = data.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> Has7DayDataByComputerid = datapair.Has7DayDataByComputerid;
            Dictionary<int, bool> Has30DayDataByComputerId = datapair.Has30DayDataByComputerId;
            // Run on each dictionary before any user section reads from it, together with the two
            // retention maps.
            UserBehaviorAnalysisReport2.CheckDataRetention(domainUserLogonsInteractiveDict, Has7DayDataByComputerid, Has30DayDataByComputerId);
            UserBehaviorAnalysisReport2.CheckDataRetention(domainUserLogonsNetworkDict, Has7DayDataByComputerid, Has30DayDataByComputerId);
            UserBehaviorAnalysisReport2.CheckDataRetention(domainUserLogonsRemoteDict, Has7DayDataByComputerid, Has30DayDataByComputerId);

            foreach (SqlDomain domain in domains)
            {
                // This count, not the size of the list below, is compared against the 5000
                // threshold for the "most recent users" note.
                int domainUsersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, domain.id); // not a constant time operation
                List<String> usernamesInDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);
                domainUserCount += usernamesInDomain.Count;

                // A skipped domain does not consume a number, because domainNum only grows at the
                // end of the loop body; with domains A (0 users) and B (3 users), B is numbered 1.
                if (usernamesInDomain.Count < 1)
                {
                    // skip this domain due to no users
                    continue;
                }

                // Every domain after the first printed one starts on a new page.
                if (domainNum != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                // The bookmark id is the localized "Domain" word followed by the domain number, so
                // the second printed domain gets that word plus "2".
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainNum.ToString(), doc, bookmarkidAndTargetDict, pcm);

                // Workgroups get the localized "Workgroup" label, other domains the "Domain"
                // label, with the same numbering.
                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + IL8NHelper._getstring(category, "S29", "Workgroup") + ": " + domain.Name, "Heading 1");
                }

                // At 5000 or more users a note about analyzing only the most recent users is added
                // under the heading.
                if (domainUsersCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // add data for each user
                int userNum = 1;
                // User numbers restart at 1 in each domain; the number is passed as m and drives
                // the page breaks and part splitting in AddUserSection.
                foreach (String username in usernamesInDomain)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddUserSection(ref doc, data, domain.name, domain.id, username, domainNum, userNum, pcm, 
                        domainUserLogonsInteractiveDict, domainUserLogonsNetworkDict, domainUserLogonsRemoteDict);

                    userNum++;
                }

                domainNum++;
            }

            // Domainless users come last and take the number after the last printed domain, for
            // example 3 after two printed domains.
            if (usernamesToExamine.Count > 0)
            {
                if (domainNum != 1)
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainNum.ToString(), doc, bookmarkidAndTargetDict, pcm);
                // The heading uses GetOtherString, and AddUserSection compares the domain name
                // with the same string to leave the domain prefix off user titles.
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + NetworkLargeFullDetail2.GetOtherString(), "Heading 1");

                if (allWorkgroupUsersCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int userNum = 1;
                foreach (String username in usernamesToExamine)
                {

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Domain id -1 selects the domainless entries in the shared dictionaries.
                    AddUserSection(ref doc, data, NetworkLargeFullDetail2.GetOtherString(), -1, username, domainNum, userNum, pcm,
                        domainUserLogonsInteractiveDict, domainUserLogonsNetworkDict, domainUserLogonsRemoteDict);

                    userNum++;
                }
            }

            // Closing messages: no scanned computers takes priority; otherwise a list of scanned
            // computers is written only when no user in any group had logons.
            int computerCount = data.GetComputerCount();
            if (computerCount == 0)
            {
                // missing input error
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S30", "No local computers were scanned."), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S31", "This report requires local scans of event logs. No local computer scans were performed."), HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {
                // Counts both the domain users added up in the loop and the domainless users; for
                // example 0 and 0 gives 0, which triggers the computer list.
                int totalUserCount = domainUserCount + usernamesToExamine.Count;
                if (totalUserCount == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "No interactive or remote interactive logons were detected."), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S33", "The following computers were scanned for logons:"), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Names with and without a domain are merged into one list and sorted with the
                    // culture set in GenerateDocument before being listed.
                    List<string> computerShortNames = data.GetAllDomainSlashComputerNames();
                    computerShortNames.AddRange(data.GetAllNoDomainSlashComputerNames());
                    computerShortNames.Sort();
                    foreach (String computerShortName in computerShortNames)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(computerShortName, HorizontalAlignmentType.Left, false, false, false), 0, "");
                    }
                }
            }
        }

        /// <summary>
        /// Writes one user's section: c is the domain number and m the user number within it. The
        /// three logon dictionaries are shared by all users; each logon type gets either a chart
        /// and table through AddUserLogonSection2 or a short "none found" line.
        /// </summary>
        public void AddUserSection(ref WordDocument doc, AssessmentData data, string domainName, int domainId, String userName, int c, int m, PageChunkManager pcm,
            Dictionary<global::NetworkAssessment.Reports.SecurityAssessmentReports.Util.DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsInteractiveDict,
            Dictionary<global::NetworkAssessment.Reports.SecurityAssessmentReports.Util.DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsNetworkDict,
            Dictionary<global::NetworkAssessment.Reports.SecurityAssessmentReports.Util.DomainUser, SortedDictionary<string, LogonReportRow>> domainUserLogonsRemoteDict)
        {
            // Each call picks this user's per-computer rows for one logon type out of the shared
            // dictionaries, keyed by domain id and user name.
            SortedDictionary<string, LogonReportRow> interactiveData = UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsInteractiveDict);
            SortedDictionary<string, LogonReportRow> remoteInteractiveData = UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsRemoteDict);
            SortedDictionary<string, LogonReportRow> networkData = UserBehaviorAnalysisReport2.GetLogonsForUserInDomainByTypeNew(data, domainId, userName, domainUserLogonsNetworkDict);

            // Every 700th user after the first (m = 701, 1401, ...) goes through
            // CheckThUserAndSplitDocx instead of the plain page break; m = 700 still takes the
            // else branch.
            if (m > 1 &&
                (m - 1) %  700 == 0) // make sure not to repeat a username
            {
                UserBehaviorAnalysisReport2.CheckThUserAndSplitDocx(ref doc, pcm, m);
            }
            else
            {
                // The first user of a domain gets no break, since MainSection already placed one
                // before the domain; each later user starts on a new page after the end-of-table
                // newline is fixed.
                if (m != 1)
                {
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }
            }

            // The bookmark id is the localized "User" word followed by the digits of c and then m,
            // so domain 2, user 5 gives that word plus "25".
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + c.ToString() + m.ToString(), doc, bookmarkidAndTargetDict, pcm);

            // add title
            if (domainName.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + userName, "Heading 2");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + domainName + "\\" + userName, "Heading 2");
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");

            // A type with at least one computer row gets charts and a table; an empty one gets a
            // one-line note set to font size 20.
            if (interactiveData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The user name is passed as the key argument, which AddUserLogonSection2 does not
                // use when building its output.
                AddUserLogonSection2(ref doc, interactiveData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "No interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }

            // remote interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");

            if (remoteInteractiveData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Same layout as the interactive block, with one trailing empty paragraph instead
                // of two.
                AddUserLogonSection2(ref doc, remoteInteractiveData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "No remote interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            
            // network interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");

            if (networkData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The network block is last, so no trailing spacing is added after its "none
                // found" note.
                AddUserLogonSection2(ref doc, networkData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "No network interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);

            }


        }

        /// <summary>
        /// Earlier form of MainSection with the same numbering, headings and closing messages. It
        /// builds LoginData objects per domain instead of shared dictionaries and uses chunkable
        /// page breaks between domains.
        /// </summary>
        public void MainSectionOld(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
        {
            if (data == null)
                return;

            TableofContents(ref doc, data, pcm);

            // Retention maps are read once and passed into every LoginData built below.
            var datapair = data.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> Has7DayDataByComputerid = datapair.Has7DayDataByComputerid;
            Dictionary<int, bool> Has30DayDataByComputerId = datapair.Has30DayDataByComputerId;

            List<SqlDomain> domains = data.GetDomains();
            int allWorkgroupUsersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, -1);
            List<String> usernamesToExamine = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, -1, true);
            // The domainless LoginData is built up front, whether or not any domainless user
            // exists.
            LoginData workgroupData = new LoginData(data, -1, Has7DayDataByComputerid, Has30DayDataByComputerId);

            int domainNum = 1;

            // add data from each domain
            int domainUserCount = 0;
            foreach (SqlDomain domain in domains)
            {
                int domainUsersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(data, domain.id); // not a constant time operation
                List<String> usernamesInDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(data, domain.id, true);
                domainUserCount += usernamesInDomain.Count;
                if (usernamesInDomain.Count < 1)
                {
                    // skip this domain due to no users
                    continue;
                }

                // Built only for domains that have users, after the skip check, so empty domains
                // cost no LoginData.
                LoginData dataForDomain = new LoginData(data, domain.id, Has7DayDataByComputerid, Has30DayDataByComputerId);

                // Unlike MainSection, this break is chunkable, which lets pcm split parts at
                // domain boundaries.
                if (domainNum != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainNum.ToString(), doc, bookmarkidAndTargetDict, pcm);

                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Domain") + ": " + domain.Name, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + IL8NHelper._getstring(category, "S29", "Workgroup") + ": " + domain.Name, "Heading 1");
                }

                if (domainUsersCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // add data for each user
                int userNum = 1;
                foreach (String username in usernamesInDomain)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    // Each user in the domain reads from the same per-domain LoginData.
                    AddUserSectionOld(ref doc, dataForDomain, domain.name, domain.id, username, domainNum, userNum, pcm);

                    userNum++;
                }

                domainNum++;
            }

            if (usernamesToExamine.Count > 0)
            {
                if (domainNum != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Domain") + domainNum.ToString(), doc, bookmarkidAndTargetDict, pcm);
                OfficeWordAPIUtil.AddParagraphStyle(doc, domainNum.ToString() + " - " + NetworkLargeFullDetail2.GetOtherString(), "Heading 1");

                if (allWorkgroupUsersCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int userNum = 1;
                foreach (String username in usernamesToExamine)
                {

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddUserSectionOld(ref doc, workgroupData, NetworkLargeFullDetail2.GetOtherString(), -1, username, domainNum, userNum, pcm);

                    userNum++;
                }
            }

            int computerCount = data.GetComputerCount();
            if (computerCount == 0)
            {
                // missing input error
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S30", "No local computers were scanned."), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S31", "This report requires local scans of event logs. No local computer scans were performed."), HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {
                int totalUserCount = domainUserCount + usernamesToExamine.Count;
                if (totalUserCount == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S32", "No interactive or remote interactive logons were detected."), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S33", "The following computers were scanned for logons:"), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    List<string> computerShortNames = data.GetAllDomainSlashComputerNames();
                    computerShortNames.AddRange(data.GetAllNoDomainSlashComputerNames());
                    computerShortNames.Sort();
                    foreach (String computerShortName in computerShortNames)
                    {
                        OfficeWordAPIUtil.AddListParagraph(doc, OfficeWordAPIUtil.CreateParagraph(computerShortName, HorizontalAlignmentType.Left, false, false, false), 0, "");
                    }
                }
            }
        }

        /// <summary>
        /// Earlier form of AddUserSection that reads the three logon maps from a LoginData by user
        /// name. The page break rules, bookmark and heading layout are the same, and the network
        /// block ends with two empty paragraphs.
        /// </summary>
        public void AddUserSectionOld(ref WordDocument doc, LoginData data, string domainName, int domainId, String userName, int c, int m, PageChunkManager pcm)
        {

            // The domain id argument is passed along, but GetLogonsForUserInDomainByType looks up
            // only the user name in the given LoginData.
            SortedDictionary<string, LogonReportRow> interactiveData = GetLogonsForUserInDomainByType(data, domainId, userName, UserBehaviorAnalysisReport2.LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> remoteInteractiveData = GetLogonsForUserInDomainByType(data, domainId, userName, UserBehaviorAnalysisReport2.LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> networkData = GetLogonsForUserInDomainByType(data, domainId, userName, UserBehaviorAnalysisReport2.LogonTypes.Network);

            // Same 700-user split rule as AddUserSection: m = 701, 1401 and so on call
            // CheckThUserAndSplitDocx.
            if (m > 1 &&
                (m - 1) % 700 == 0) // make sure not to repeat a username
            {
                UserBehaviorAnalysisReport2.CheckThUserAndSplitDocx(ref doc, pcm, m);
            }
            else
            {
                if (m != 1)
                {
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                }
            }

            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "User") + c.ToString() + m.ToString(), doc, bookmarkidAndTargetDict, pcm);

            // add title
            if (domainName.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + userName, "Heading 2");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + domainName + "\\" + userName, "Heading 2");
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");

            if (interactiveData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddUserLogonSection2(ref doc, interactiveData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "No interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }

            // remote interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");

            if (remoteInteractiveData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddUserLogonSection2(ref doc, remoteInteractiveData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "No remote interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }

            // network interactive logon
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");

            if (networkData.Count > 0)
            {
                // add data table
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                AddUserLogonSection2(ref doc, networkData, userName, pcm);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            }
            else
            {
                // no data
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Paragraph missingLogons = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "No network interactive logons found."), HorizontalAlignmentType.Left, false, true, false);
                OfficeWordAPIUtil.ChangeParagraphFontSize(missingLogons, 20);
                doc.Body.Add(missingLogons);

            }   
        }

        /// <summary>
        /// Writes, for one user and one logon type, a two-cell table with a success pie and a
        /// failure pie, then a count table with one row per computer, then footnotes for computers
        /// whose logs do not cover the 7- or 30-day window.
        /// </summary>
        public void AddUserLogonSection2(ref WordDocument doc, SortedDictionary<string, LogonReportRow> computerDictionary, string key, PageChunkManager pcm)
        {

            /* build pie chart if there are any logins */
            Dictionary<string, int> success = new Dictionary<string, int>();
            Dictionary<string, int> failed = new Dictionary<string, int>();
            Dictionary<string, LogonReportRow> success2 = new Dictionary<string, LogonReportRow>();
            Dictionary<string, LogonReportRow> failed2 = new Dictionary<string, LogonReportRow>();
            // A computer with both successes and failures is placed in both maps; one with only
            // zeros overall is placed in neither.
            foreach (var pair in computerDictionary)
            {
                if (pair.Value.OverallFailedLogins != 0)
                {
                    failed.Add(pair.Key, pair.Value.OverallFailedLogins);
                    failed2.Add(pair.Key, pair.Value);
                }
                if (pair.Value.OverallSuccessfulLogins != 0)
                {
                    success.Add(pair.Key, pair.Value.OverallSuccessfulLogins);
                    success2.Add(pair.Key, pair.Value);
                }

            }


            // One row of two 50% cells, success on the left and failures on the right.
            Table pietable = OfficeWordAPIUtil.BasicTable();

            // Success Logons
            Cell success_cell = new Cell();
            success_cell.Width = new Width(TableWidthUnit.Pct, 50);

            // Failed Logons
            Cell failed_cell = new Cell();
            failed_cell.Width = new Width(TableWidthUnit.Pct, 50);
            Row newrow = new Row();
            newrow.Add(success_cell);
            newrow.Add(failed_cell);


            // With exactly one success computer the chart can be reused by computer name; with
            // several it is always drawn fresh.
            if (success.Count == 1)
            {
                String firstkey = success.First().Key;
                // A cached paragraph is added again without looking at the chart quality or the
                // count.
                if (success100DomainsAndParagraphs.ContainsKey(firstkey))
                {
                    // don't recalculate and don't redraw
                    success_cell.Add(success100DomainsAndParagraphs[firstkey]);
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFive(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    // Bitmap and paragraph are cached under the same key and stay until
                    // GenerateDocument disposes the bitmaps.
                    success100DomainsAndBitmaps[firstkey] = chart;
                    success100DomainsAndParagraphs[firstkey] = p;

                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    success100DomainsAndBitmaps[firstkey] = chart;
                    success100DomainsAndParagraphs[firstkey] = p;

                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    success100DomainsAndBitmaps[firstkey] = chart;
                    success100DomainsAndParagraphs[firstkey] = p;

                }

            }
            else if (success.Count > 1)
            {
                if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFive(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    chart.Dispose();

                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    chart.Dispose();

                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(success, IL8NHelper._getstring(category, "S23", "Successful Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    success_cell.Add(p);
                    chart.Dispose();

                }
            }
            else // no success logins
            {
                Paragraph noSuccessParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "No successful logons"), HorizontalAlignmentType.Center, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(noSuccessParagraph, 20);
                success_cell.Add(noSuccessParagraph);
                success_cell.VerticalAlignment = VerticalAlignmentType.Center;
            }

            // Failures follow the same rules as successes: cache by name for one computer, fresh
            // chart for several, centered note for none.
            if(failed.Count == 1)
            {
                String firstkey = failed.First().Key;
                // Checks the bitmap cache, which is filled in step with the paragraph cache, so a
                // hit always has a paragraph to reuse.
                if (fails100DomainsAndBitmaps.ContainsKey(firstkey))
                {
                    // don't recalculate and don't redraw
                    failed_cell.Add(fails100DomainsAndParagraphs[firstkey]);
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFive(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    fails100DomainsAndBitmaps[firstkey] = chart;
                    fails100DomainsAndParagraphs[firstkey] = p;
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    fails100DomainsAndBitmaps[firstkey] = chart;
                    fails100DomainsAndParagraphs[firstkey] = p;
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    fails100DomainsAndBitmaps[firstkey] = chart;
                    fails100DomainsAndParagraphs[firstkey] = p;
                }

            }
            else if (failed.Count > 1)
            {
                if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFive(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 250, 180, true);
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    chart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    chart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap chart = ChartsAndGraphs.PieChartTopFiveBigger(failed, IL8NHelper._getstring(category, "S24", "Failed Logons"), IL8NHelper._getstring(category, "S15", "Past 30 Days"), 310, 223, true, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    Paragraph p = ChartsAndGraphs.GetParagraphFromImageScale(chart, 310, 223, HorizontalAlignmentType.Center);
                    failed_cell.Add(p);
                    chart.Dispose();
                }

            }
            else
            { // failed.Count == 0
                Paragraph noFailedParagraphToSeeHere = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "No failed logons"), HorizontalAlignmentType.Center, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(noFailedParagraphToSeeHere, 20);
                failed_cell.Add(noFailedParagraphToSeeHere);
                failed_cell.VerticalAlignment = VerticalAlignmentType.Center;
            }

            // The pie table goes into the body through pcm, which decides how it is placed across
            // parts.
            pietable.Add(newrow);
            // fix pie chart layout changes
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, pietable, 1);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            /* build interactive data layout table */
            Table logondata = OfficeWordAPIUtil.BasicTable();

            // create the table formatting for the 2 header rows

            var columnWidthInDxa = new int[] { 40, 10, 10, 10, 10, 10, 10 };

            // The loop's placeholder cells are replaced straight away by the cells created below.
            Cell[] topRowCells = new Cell[3];
            for (int i = 0; i < topRowCells.Length; i++) topRowCells[i] = new Cell();

            topRowCells[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Computers"), HorizontalAlignmentType.Left, true, false, false, columnWidthInDxa[0], "center");
            topRowCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Successful Logons"), HorizontalAlignmentType.Center, true, false, false, columnWidthInDxa[2]);
            topRowCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failed Logons"), HorizontalAlignmentType.Center, true, false, false, columnWidthInDxa[2]);

            // vertical merge
            topRowCells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
            topRowCells[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
            topRowCells[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };

            // column merge
            BottomBorder topRowBottomBorderMergedCellsWhite = new BottomBorder();
            topRowBottomBorderMergedCellsWhite.Style = StandardBorderStyle.Thick;
            topRowBottomBorderMergedCellsWhite.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            RightBorder topRowRightBorderMergedCellsWhite = new RightBorder();
            topRowRightBorderMergedCellsWhite.Style = StandardBorderStyle.Thick;
            topRowRightBorderMergedCellsWhite.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            // Each group title spans 3 grid columns, so the top row covers 1 + 3 + 3 = 7 columns,
            // matching the 7 second-row cells.
            topRowCells[1].GridSpan = 3;
            topRowCells[2].GridSpan = 3;

            Row topRow = new Row();
            for (int i = 0; i < 3; i++) topRow.Add(topRowCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(logondata, topRow);

            // Borders are set after the row was added; the row holds these same Cell objects, so
            // the borders still apply.
            topRowCells[1].BottomBorder = topRowBottomBorderMergedCellsWhite;
            topRowCells[2].BottomBorder = topRowBottomBorderMergedCellsWhite;
            topRowCells[1].RightBorder = topRowRightBorderMergedCellsWhite;



            Cell[] secondRowCells = new Cell[7];

            for (int i = 0; i < secondRowCells.Length; i++) secondRowCells[i] = new Cell();
            secondRowCells[0] = new Cell() { Width = new Width(TableWidthUnit.Dxa, columnWidthInDxa[0]) };
            // Columns 1 to 3 sit under "Successful Logons" and columns 4 to 6 under "Failed
            // Logons", each group reading 24 hours, 7 days, 30 days.
            secondRowCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 24 Hours"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);
            secondRowCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Past 7 Days"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);
            secondRowCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 30 Days"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);
            secondRowCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 24 Hours"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);
            secondRowCells[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Past 7 Days"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);
            secondRowCells[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 30 Days"), HorizontalAlignmentType.Center, false, false, false, columnWidthInDxa[2]);

            // vertical merge top row
            secondRowCells[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

            Row secondRow = new Row();
            for (int i = 0; i < secondRowCells.Length; i++) secondRow.Add(secondRowCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(logondata, secondRow);

            // column merge 2nd row success/fail
            secondRowCells[3].RightBorder = topRowRightBorderMergedCellsWhite;

            
            // The array is reused for every data row, with fresh Cell objects put in it at the
            // start of each iteration.
            Cell[] dataRowCells = new Cell[7];

            // Set when any row gets the ¶ or * marker, and used after the table to decide which
            // footnotes to add.
            Boolean has7DayData = false;
            Boolean has30DayData = false;

            // sort by success
            var computerDictionarySortedDictionary = computerDictionary.OrderByDescending(x => x.Value.OverallSuccessfulLogins).ToDictionary(x=>x.Key, x=>x.Value);

            foreach (var logonTimes in computerDictionarySortedDictionary)
            {
                // A computer with all six counters at zero gets no row.
                if (logonTimes.Value.FailedLogins24Hours == 0 &&
                    logonTimes.Value.FailedLogins7Days == 0 &&
                    logonTimes.Value.OverallFailedLogins == 0 &&
                    logonTimes.Value.SuccessfulLogins24Hours == 0 &&
                    logonTimes.Value.SuccessfulLogins7Days == 0 &&
                    logonTimes.Value.OverallSuccessfulLogins == 0)
                {
                    continue;
                }
                for (int i = 0; i < dataRowCells.Length; i++) dataRowCells[i] = new Cell();


                // An empty or null computer key is shown as "N/A".
                String computerNameForDisplay = "N/A";
                if (!string.IsNullOrEmpty(logonTimes.Key))
                {
                    computerNameForDisplay = logonTimes.Key;
                }

                var cname = computerNameForDisplay;
                // Truncation happens before the marker is appended, so the marker is never cut
                // off.
                if (cname.Length > maxCharLenght)
                {
                    cname = cname.Substring(0, maxCharLenght) + "...";
                }

                // Missing 7-day data wins over missing 30-day data, so a row carries at most one
                // marker: ¶ for no 7 days, * for no 30 days.
                if (!logonTimes.Value.Has7DaysData)
                {
                    cname += " ¶";
                    has7DayData = true;
                }
                else if (!logonTimes.Value.Has30DaysData)
                {
                    cname += " *";
                    has30DayData = true;
                }
                
                Paragraph cpara = OfficeWordAPIUtil.CreateParagraph(cname, HorizontalAlignmentType.Left, false, false);
                dataRowCells[0].Add(cpara);
                
                Paragraph s1para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Paragraph s2para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Paragraph s3para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Paragraph f1para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Paragraph f2para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Paragraph f3para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                Run s1 = new Run();
                Run s2 = new Run();
                Run s3 = new Run();
                Run f1 = new Run();
                Run f2 = new Run();
                Run f3 = new Run();

                // The row is added to the table before its cells are filled; the cells are the
                // same objects, so the content added below still appears in it.
                Row currRow = new Row();
                for (int i = 0; i < dataRowCells.Length; i++) currRow.Add(dataRowCells[i]);
                OfficeWordAPIUtil.AddRowToTable(logondata, currRow);

                // Successful 24 Hours
                if (logonTimes.Value.SuccessfulLogins24Hours == 0)
                {
                    s1 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.SuccessfulLogins24Hours.ToString() ?? "", false, false, false, "disabled");
                    s1para.Add(s1);
                    dataRowCells[1].Add(s1para);
                }
                else
                {
                    s1 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.SuccessfulLogins24Hours.ToString() ?? "", false, false, false, "green");
                    s1para.Add(s1);
                    dataRowCells[1].Add(s1para);
                }

                // Successful 7 Days
                if (!logonTimes.Value.Has7DaysData)
                {
                    s2 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    s2para.Add(s2);
                    dataRowCells[2].Add(s2para);
                }
                else if (logonTimes.Value.SuccessfulLogins7Days == 0)
                {
                    s2 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.SuccessfulLogins7Days.ToString() ?? "", false, false, false, "disabled");
                    s2para.Add(s2);
                    dataRowCells[2].Add(s2para);
                }
                else
                {
                    s2 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.SuccessfulLogins7Days.ToString() ?? "", false, false, false, "green");
                    s2para.Add(s2);
                    dataRowCells[2].Add(s2para);
                }

                // Successful 30 Days
                if (!logonTimes.Value.Has30DaysData)
                {
                    s3 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    s3para.Add(s3);
                    dataRowCells[3].Add(s3para);
                }
                else if (logonTimes.Value.OverallSuccessfulLogins == 0)
                {
                    s3 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.OverallSuccessfulLogins.ToString() ?? "", false, false, false, "disabled");
                    s3para.Add(s3);
                    dataRowCells[3].Add(s3para);
                }
                else
                {
                    s3 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.OverallSuccessfulLogins.ToString() ?? "", false, false, false, "green");
                    s3para.Add(s3);
                    dataRowCells[3].Add(s3para);
                }

                // Failed 24 Hours
                if (logonTimes.Value.FailedLogins24Hours == 0)
                {
                    f1 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.FailedLogins24Hours.ToString() ?? "", false, false, false, "disabled");
                    f1para.Add(f1);
                    dataRowCells[4].Add(f1para);
                }
                else
                {
                    f1 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.FailedLogins24Hours.ToString() ?? "", false, false, false, "red");
                    f1para.Add(f1);
                    dataRowCells[4].Add(f1para);
                }

                // Failed 7 Days
                if (!logonTimes.Value.Has7DaysData)
                {
                    f2 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    f2para.Add(f2);
                    dataRowCells[5].Add(f2para);
                }
                else if (logonTimes.Value.FailedLogins7Days == 0)
                {
                    f2 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.FailedLogins7Days.ToString() ?? "", false, false, false, "disabled");
                    f2para.Add(f2);
                    dataRowCells[5].Add(f2para);
                }
                else
                {
                    f2 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.FailedLogins7Days.ToString() ?? "", false, false, false, "red");
                    f2para.Add(f2);
                    dataRowCells[5].Add(f2para);
                }

                // Failed 30 Days
                if (!logonTimes.Value.Has30DaysData)
                {
                    f3 = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    f3para.Add(f3);
                    dataRowCells[6].Add(f3para);
                }
                else if (logonTimes.Value.OverallFailedLogins == 0)
                {
                    f3 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.OverallFailedLogins.ToString() ?? "", false, false, false, "disabled");
                    f3para.Add(f3);
                    dataRowCells[6].Add(f3para);
                }
                else
                {
                    f3 = OfficeWordAPIUtil.CreateRunColor(logonTimes.Value.OverallFailedLogins.ToString() ?? "", false, false, false, "red");
                    f3para.Add(f3);
                    dataRowCells[6].Add(f3para);
                }


            }

            // table size for logondata
            OfficeWordAPIUtil.TableTextSize(logondata);

            // added the interactive data layout table
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, logondata, 1);

            // Each footnote repeats the marker used in the rows and is added at most once per
            // table, however many rows carry it.
            if (has7DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph par = OfficeWordAPIUtil.CreateParagraph("¶ " + IL8NHelper._getstring(category, "S35", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."), HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(par);
            }
            if (has30DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph par = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S36", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."), HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(par);
            }


        }

        /// <summary>
        /// Returns the per-computer rows of one user for one logon type from a prebuilt LoginData.
        /// The domain id argument is not read; the LoginData already belongs to one domain.
        /// </summary>
        public static SortedDictionary<string, LogonReportRow> GetLogonsForUserInDomainByType(LoginData dataForDomain, int domainIdUnused, String username, UserBehaviorAnalysisReport2.LogonTypes logonType)
        {
            SortedDictionary<string, LogonReportRow> logons = new SortedDictionary<string, LogonReportRow>();

            // Keys in LoginData are looked up in lower case, so "Alice" and "ALICE" find the same
            // entry.
            string usernameLower = username.ToLower(); // NOTE many DBs have case misalignment on the username, but computer name is most notable
            if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Interactive)
            {
                if (dataForDomain.interactiveUserKeyComputersReportRowsDict.ContainsKey(usernameLower))
                {
                    // The stored dictionary instance is returned, not a copy, so changes by the
                    // caller show up in the LoginData.
                    logons = dataForDomain.interactiveUserKeyComputersReportRowsDict[usernameLower];
                }
            }
            else if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Network)
            {
                if (dataForDomain.networkUserKeyComputersReportRowsDict.ContainsKey(usernameLower))
                {
                    logons = dataForDomain.networkUserKeyComputersReportRowsDict[usernameLower];
                }

            }
            else if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Remote)
            {
                if (dataForDomain.remoteUserKeyComputersReportRowsDict.ContainsKey(usernameLower))
                {
                    logons = dataForDomain.remoteUserKeyComputersReportRowsDict[usernameLower];
                }
            }


            // With no entry for the user, or a logon type not matched above, an empty dictionary
            // is returned, which callers treat as "none found".
            return logons;
        }

        /// <summary>
        /// Reads logon events for all users of one domain from SQLite and sums them into user name,
        /// then computer name, then one LogonReportRow. Retention flags come from the two optional
        /// maps, or default to true when either map is missing.
        /// </summary>
        public static SortedDictionary<string, SortedDictionary<string, LogonReportRow>> GetLogonsForUsersInDomainByType(AssessmentData data, int domainId, UserBehaviorAnalysisReport2.LogonTypes logonType, Dictionary<int, bool> has7DayDataByComputerId = null, Dictionary<int, bool> has30DayDataByComputerId = null)
        {
            SortedDictionary<string, SortedDictionary<string, LogonReportRow>> result = new SortedDictionary<string, SortedDictionary<string, LogonReportRow>>();

            // The join keeps only computers in the given domain, and event 4648, logon with
            // explicit credentials, is left out before the logon-type filter is appended.
            String sqlquery = "select b.name, a.eventId, a.count, a.countLastDay, a.countLastWeek, a.accountName, b.id from logonEvents as a join computers as b on (a.computerId = b.id AND b.domainId = " + domainId.ToString() + ") where eventId <> 4648 and ";
            
            // Windows logon types: Interactive takes 2, 7 and 11, which are console, unlock and
            // cached interactive logons. Network takes 3, 8 and 9, which are network, cleartext
            // network and new credentials. Remote takes 10 plus rows with type 'empty' whose
            // process name ends in winlogon.exe.
            if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Interactive)
                sqlquery += "(logonType = 2 or logonType = 7 or logonType = 11)";
            else if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Network)
                sqlquery += "(logonType = 3 or logonType = 8 or logonType = 9)";
            else if (logonType == UserBehaviorAnalysisReport2.LogonTypes.Remote)
                sqlquery += "(logonType = 10 or (logonType = 'empty' and processName like '%winlogon.exe'))";

            DataTable dt = new DataTable();
            // The rows land in dt; the string result of the query call is not read below.
            String res = data.db.GetDataTable(sqlquery, ref dt);

            foreach (DataRow dr in dt.Rows)
            {
                // User names are lower-cased and computer names upper-cased, so rows for "Alice"
                // on "pc1" and "alice" on "PC1" add into the same cell.
                String username = SQLiteDatabase.GetStringFromDataRow(dr, "accountName").ToLower(); // NOTE many DBs have case misalignment on the username, but computer name is most notable
                // Columns are read by position in the select list: name 0, eventId 1, count 2,
                // countLastDay 3, countLastWeek 4 and id 6, with accountName read by name.
                String computername = SQLiteDatabase.GetStringFromDataRow(dr, 0).ToUpper();
                int eventId = SQLiteDatabase.GetIntFromDataRow(dr, 1);
                int count = SQLiteDatabase.GetIntFromDataRow(dr, 2);
                int countLastDay = SQLiteDatabase.GetIntFromDataRow(dr, 3);
                int countLastWeek = SQLiteDatabase.GetIntFromDataRow(dr, 4);
                int computerId = SQLiteDatabase.GetIntFromDataRow(dr, 6);
                
                // Nested dictionaries are created on first sight of each user and of each computer
                // under that user.
                if (!result.ContainsKey(username))
                {
                    result.Add(username, new SortedDictionary<string, LogonReportRow>());
                }

                if (!result[username].ContainsKey(computername))
                {
                    result[username].Add(computername, new LogonReportRow());
                }

                LogonReportRow temp = result[username][computername];

                Boolean isFail = false;

                // Event ids 528, 540 and 4624 count as successful logons; any other id that passes
                // the query filter is counted as a failure.
                switch (eventId)
                {
                    case 528: // logon
                    case 540: // logon
                        break;
                    case 4624: // login
                        break;
                    default: // failed logon
                        isFail = true;
                        break;
                }

                // Counts are added, not overwritten: two success rows for the same user and
                // computer with counts 3 and 5 give OverallSuccessfulLogins 8.
                if (isFail)
                {
                    temp.ComputerName = computername;
                    temp.OverallFailedLogins += count;
                    temp.FailedLogins24Hours += countLastDay;
                    temp.FailedLogins7Days += countLastWeek;
                }
                else
                {
                    temp.ComputerName = computername;
                    temp.OverallSuccessfulLogins += count;
                    temp.SuccessfulLogins24Hours += countLastDay;
                    temp.SuccessfulLogins7Days += countLastWeek;
                }

                // Both maps must be given for real flags; a computer missing from a map gets
                // false, and with either map missing both flags are set to true.
                if (has30DayDataByComputerId != null && has7DayDataByComputerId != null)
                {
                    temp.Has30DaysData = has30DayDataByComputerId.ContainsKey(computerId) && has30DayDataByComputerId[computerId];
                    temp.Has7DaysData = has7DayDataByComputerId.ContainsKey(computerId) && has7DayDataByComputerId[computerId];
                }
                else
                {
                    temp.Has30DaysData = true;
                    temp.Has7DaysData = true;
                }
            }

            return result;
        }

    }
}
