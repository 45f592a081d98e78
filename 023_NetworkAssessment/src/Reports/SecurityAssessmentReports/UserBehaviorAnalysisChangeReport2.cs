/*
 * Builds a Word report comparing each user's interactive, remote-interactive and network logon
 * counts between two assessments, grouped by domain, by workgroup and in a final no-domain group.
 * GenerateDocument sets the thread culture, page layout, headers and cover, then MainSection
 * writes the contents and one numbered section per group and user. AddUserSection hands each logon
 * type to AddUserLogonSection, which diffs old and new per-computer rows and renders Added,
 * Deleted and Changed tables through AddUserLogonSectionTable and GetChangeTableCell. One
 * variables object carries the style, custom template and bookmark dictionary through every call.
 * The contents and the body must number groups and users identically so that bookmark links
 * resolve.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds no instance fields besides the category constant; all per-run state lives in the
    /// nested variables object that is passed into each method.
    /// </summary>
    public class UserBehaviorAnalysisChangeReport2
    {
        /// <summary>
        /// Category key for every _getstring lookup in this class; each lookup also carries the
        /// English fallback text written beside it.
        /// </summary>
        public const string category = "UserBehaviorChanges";

        /// <summary>
        /// Creates a fresh variables object, with an empty bookmark dictionary, from the style and
        /// the optional custom template. It then runs GenerateDocument against a new MemoryStream
        /// and returns that stream's bytes. A null template is handed on unchanged to the
        /// CustomReportHelperNA calls.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
            IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm, CustomReportTemplate passedCustomReportTemplate = null)
        {
            MemoryStream outStream = new MemoryStream();
            UserBehaviorAnalysisChangeReport2Variables rVariables = new UserBehaviorAnalysisChangeReport2Variables(reportStyle, passedCustomReportTemplate);
            GenerateDocument(theme, reportStyle, outStream, newData, oldData, pcm, rVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Produces the whole report inside one try block: page setup, headers, cover page, a
        /// chunkable page break, then MainSection, then saving the last chunk. Any exception is
        /// written to the console and not rethrown, so the method returns normally either way. The
        /// thread culture is restored after the try/catch on both the success path and the failure
        /// path.
        /// </summary>
        public void GenerateDocument(ReportTheme theme,
            IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm,
            UserBehaviorAnalysisChangeReport2Variables rVariables)
        {
            // Saved so that the culture switch below, which changes number and date formatting on
            // this thread, can be undone at the end.
            var origCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The style is shared, not copied: the padding, orientation and ReportName written
            // below also change the IReportStyle object the caller passed in.
            rVariables._reportStyle = reportStyle;
            rVariables._reportStyle.HeaderPadding = 81;
            // Portrait, matching the portrait page size given to the section below.
            rVariables._reportStyle.IsLandscape = false;

            try
            {
                //set the culture for the browser output to be consistent
                if (String.IsNullOrEmpty(newData.culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);
                }

                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);
                var chartUtil = new ChartsAndGraphs(theme);

                //create doc, sections, paragraphs
                var doc = new Independentsoft.Office.Word.WordDocument();
                var margins = OfficeWordAPIUtil.Margins;

                // A single portrait section holds the whole body; later page breaks come from
                // AddChunkablePageBreak rather than from new sections.
                var section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = rVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Style definitions are installed before any paragraph that names a style such as
                // "Heading 1" is added.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Each text comes from the custom template when it supplies one, otherwise from
                // the localized string with its English fallback; the header title and the cover
                // title share the S2 key.
                string headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    rVariables.customReportTemplate, "Header Title", _getstring(category, "S2", "User Behavior Analysis Changes"));
                string headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(rVariables.customReportTemplate, "Header Assessment Text",
                    _getstring(category, "S3", "SECURITY ASSESSMENT"));
                string coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(rVariables.customReportTemplate,
                    "Cover Page Title", _getstring(category, "S2", "User Behavior Analysis Changes"));
                string coverPageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(rVariables.customReportTemplate,
                    "Cover Page Assessment Text", _getstring(category, "S1", "Security Assessment"));
                // ReportName holds the cover assessment text first and the cover title second.
                rVariables._reportStyle.ReportName = new List<string>() { coverPageAssessmentText, coverPageTitle };
                rVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, headerTitle, headerAssessmentText,
                    rVariables._reportStyle, theme);
                rVariables._reportStyle.AddCoverTable(doc);
                // Ends the cover page, so the table of contents written at the start of
                // MainSection begins on a fresh page.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                //end first page

                //begin additional pages
                MainSection(ref doc, newData, oldData, pcm, rVariables);

                // Writes whatever remains after the last chunkable break. Only at this point has
                // every AddBookmark call during MainSection run, so the bookmark dictionary is
                // complete when it is passed on in the next step.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(rVariables.bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Errors end the report early, leaving only a console trace.
                Console.WriteLine(ex);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = origCulture;
        }

        /// <summary>
        /// Writes the contents page. A domain gets an entry and consumes a number only if it has
        /// users with interactive or remote-interactive logons and the template includes its Domain
        /// or Workgroup section; the body applies the same two skips. Each entry targets bookmark
        /// "Domain"+c and its users target "User"+c+i. For example, the third user of the second
        /// listed domain links to "User23", built from the localized words. With modernization off,
        /// the flat layout in TableOfContentsNonmodernized is used instead.
        /// </summary>
        public void TableOfContents(ref WordDocument doc, AssessmentData newData, PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables rVariables)
        {
            int c = 1;
            List<SqlDomain> domains = newData.GetDomains();
            // The heading and one blank paragraph are written in both layouts.
            OfficeWordAPIUtil.AddParagraphStyle(doc, _getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                foreach (SqlDomain domain in domains)
                {
                    // Uses the same helper MainSection uses, so index i here lines up with the
                    // body's per-domain user number.
                    List<string> usernames = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, domain.id);
                    if(usernames.Count < 1)
                    {
                        continue;
                    }

                    string domainInstanceText = "";
                    if (!domain.IsWorkgroup)
                    {
                        if (!CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "Domain"))
                        {
                            continue;
                        }
                        domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(rVariables.customReportTemplate, "Domain", _getstring(category, "S7", "Domain"));
                    }
                    else
                    {
                        if (!CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "Workgroup"))
                        {
                            continue;
                        }
                        domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                            rVariables.customReportTemplate, "Workgroup", _getstring(category, "S24", "Workgroup"));
                    }

                    // Each pair is a bookmark name and its display text, for example ("User12",
                    // "1.2 svc-backup"), and is handed to the modernized hyperlink helper together
                    // with the domain entry.
                    List<KeyValuePair<string, string>> customContentForTocEntry = new List<KeyValuePair<string, string>>();
                    int i = 1;
                    foreach (string username in usernames)
                    {
                        customContentForTocEntry.Add(
                            new KeyValuePair<string, string>(_getstring(category, "S6", "User") + c + i, String.Format("{0}.{1} ", c, i) + username));
                        i++;
                    }

                    // The domain entry links to bookmark "Domain"+c and shows text such as
                    // "Domain: CORP"; c is also passed as the entry number.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(_getstring(category, "S7", "Domain") + c, $"{domainInstanceText}: {domain.Name}", c,
                        doc, customContentForTocEntry);

                    // Incremented only for domains that got an entry, so the numbers stay
                    // consecutive with no gaps for skipped domains.
                    c++;
                }

                // Users without a domain are fetched with id -1 and listed after all domains under
                // the next value of c, mirroring the final section of the body.
                if (CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "No Domain"))
                {
                    var usernamesNoDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, -1);
                    if (usernamesNoDomain.Count > 0)
                    {
                        string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                            rVariables.customReportTemplate, "No Domain", _getstring(category, "S5", "Domain: No Domain"));
                        // Swaps in the shared "other" label when the template left the default
                        // title in place.
                        SetReplacedOtherSectionTitle(ref sectionTitle);
                        int i = 1;
                        List<KeyValuePair<string, string>> customContentForTocEntry = new List<KeyValuePair<string, string>>();
                        foreach (string username in usernamesNoDomain)
                        {
                            customContentForTocEntry.Add(new KeyValuePair<string, string>(_getstring(category, "S6", "User") + c + i, String.Format("{0}.{1} ", c, i) + username));
                            i++;
                        }

                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(_getstring(category, "S7", "Domain") + c, sectionTitle, c,
                            doc, customContentForTocEntry);
                    }
                }
                // Page break after the contents; because of it, MainSection skips the break before
                // its first domain (c == 1).
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            }
            else
            {
                // c is passed by reference, but its value after the call is not used here.
                TableOfContentsNonmodernized(ref doc, newData, pcm, rVariables, domains, ref c);
            }
        }

        /// <summary>
        /// Older contents layout. Instead of one grouped entry per domain, it writes one hyperlink
        /// line per domain prefixed "c - " and one indented (level 1) line per user prefixed "c.i -
        /// ". Filtering and numbering match the modernized branch, so bookmark names still line up
        /// with the body. On return, c is one more than the last numbered domain; the no-domain
        /// entry does not advance it.
        /// </summary>
        public static void TableOfContentsNonmodernized(ref WordDocument doc, AssessmentData newData, PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables rVariables,
            List<SqlDomain> domains, ref int c)
        {
            foreach (SqlDomain domain in domains)
            {
                List<string> usernames = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, domain.id);
                if (usernames.Count < 1)
                {
                    continue;
                }
                if (!domain.IsWorkgroup)
                {
                    if (!CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "Domain"))
                    {
                        continue;
                    }
                    string domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(rVariables.customReportTemplate, "Domain", _getstring(category, "S7", "Domain"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + c, $"{domainInstanceText}: {domain.Name}", c + " - ", doc);
                }
                else
                {
                    if (!CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "Workgroup"))
                    {
                        continue;
                    }
                    string domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(rVariables.customReportTemplate, "Workgroup", _getstring(category, "S24", "Workgroup"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + c, $"{domainInstanceText}: {domain.Name}", c + " - ", doc);
                }
                int i = 1;
                foreach (string username in usernames)
                {
                    // C# evaluates arguments left to right, so the bookmark name and the "c.i - "
                    // prefix both use the current i before it is incremented. With c = 2, the
                    // first user gets "User21" and "2.1 - ".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S6", "User") + c + i, username, c + "." + (i++) + " - ", doc, 1);
                }
                c++;
            }
            if (CustomReportHelperNA.IncludeSection(rVariables.customReportTemplate, "No Domain"))
            {
                var usernamesNoDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, -1);
                if (usernamesNoDomain.Count > 0)
                {
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(rVariables.customReportTemplate, "No Domain", _getstring(category, "S5", "Domain: No Domain"));
                    SetReplacedOtherSectionTitle(ref sectionTitle);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S7", "Domain") + c, sectionTitle, c + " - ", doc);
                    int i = 1;
                    foreach (string username in usernamesNoDomain)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(_getstring(category, "S6", "User") + c + i, username, c + "." + (i++) + " - ", doc, 1);
                    }
                }
            }
            // Ends the contents page, as the modernized branch does.
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
        }

        /// <summary>
        /// Writes the table of contents, then the body. The per-computer 7-day and 30-day retention
        /// flags are read once from each data set and shared by every LoginData built here. One
        /// LoginData is built per domain and one for users without a domain (-1), separately for
        /// the new and the old data. The method returns without output when newData is null;
        /// oldData is dereferenced unconditionally, so it must be non-null.
        /// </summary>
        public void MainSection(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            if (newData == null)
            {
                return;
            }
            TableOfContents(ref doc, newData, pcm, reportVariables);

            LoginRetentionDataByComputerId newLogonRetention = newData.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> newData7DictByCompId = newLogonRetention.Has7DayDataByComputerid;
            Dictionary<int, bool> newData30DictByCompId = newLogonRetention.Has30DayDataByComputerId;

            LoginRetentionDataByComputerId oldLogonRetention = oldData.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> oldData7DictByCompId = oldLogonRetention.Has7DayDataByComputerid;
            Dictionary<int, bool> oldData30DictByCompId = oldLogonRetention.Has30DayDataByComputerId;

            // Body numbering; it must advance exactly as the contents numbering did so that each
            // "Domain"+c bookmark matches its link.
            int c = 1;
            List<SqlDomain> domains = newData.GetDomains();
            // The count and the list come from separate helpers: the count decides whether the
            // large-population note is shown, and the list decides which users get sections.
            int usernamesNoDomainCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(newData, -1);
            List<string> usernamesNoDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, -1);
            LoginData newDataNoDomain = new LoginData(newData, -1, newData7DictByCompId, newData30DictByCompId);
            LoginData oldDataNoDomain = new LoginData(oldData, -1, oldData7DictByCompId, oldData30DictByCompId);
            foreach (SqlDomain domain in domains)
            {
                int usernamesInDomainCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(newData, domain.id);
                List<string> usernamesInDomain = UserBehaviorAnalysisReport2.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, domain.id);
                // Same filter as the contents: domains without qualifying users get no section and
                // no number.
                if(usernamesInDomain.Count < 1)
                {
                    continue;
                }
                // Each data set keeps its own retention flags, so one computer can have 7-day data
                // in one run and not in the other.
                LoginData newDataSpecificDomain = new LoginData(newData, domain.id, newData7DictByCompId, newData30DictByCompId);
                LoginData oldDataSpecificDomain = new LoginData(oldData, domain.id, oldData7DictByCompId, oldData30DictByCompId);
                // The contents page already ended with a page break, so only the second and later
                // domains need one.
                if (c != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // The bookmark is placed before the heading so that the contents link lands on it;
                // each AddBookmark call receives the shared dictionary that GenerateDocument later
                // passes to the chunk manager.
                OfficeWordAPIUtil.AddBookmark(_getstring(category, "S7", "Domain") + c, doc, reportVariables.bookmarkidAndTargetDict, pcm);
                if (!domain.IsWorkgroup)
                {
                    if (!CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Domain"))
                    {
                        continue;
                    } 
                    string domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, 
                        "Domain", _getstring(category, "S7", "Domain"));
                    OfficeWordAPIUtil.AddParagraphStyle(doc, c + " - " + $"{domainInstanceText}: {domain.Name}", "Heading 1");
                    // The default text is empty, so body text appears under the heading only when
                    // the custom template supplies some.
                    string domainInstanceSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Domain", "");
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, domainInstanceSectionText);
                }
                else
                {
                    if (!CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Workgroup"))
                    {
                        continue;
                    } 
                    string domainInstanceText = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate,
                        "Workgroup", _getstring(category, "S24", "Workgroup"));
                    OfficeWordAPIUtil.AddParagraphStyle(doc, c + " - " + $"{domainInstanceText}: {domain.Name}", "Heading 1");
                    string domainInstanceSectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Workgroup", "");
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, domainInstanceSectionText);
                }
                
                // At 5000 or more users, a paragraph is added saying that only the most recent
                // users are analyzed. For example, 4999 users show no note and 5000 users do.
                if (usernamesInDomainCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    
                    UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // d numbers users within this domain from 1 and must equal the i used for the same
                // user in the contents.
                int d = 1;
                foreach (string username in usernamesInDomain)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddUserSection(ref doc, newDataSpecificDomain, oldDataSpecificDomain, domain.name, domain.id, username,
                        c, d, pcm, reportVariables);
                    d++;
                }
                c++;
            }
            // The no-domain section comes last, under the next free c, with domain id -1 and the
            // localized "No Domain" name; AddUserSection recognizes that name and leaves out the
            // domain prefix.
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "No Domain"))
            {
                if (usernamesNoDomain.Count > 0)
                {
                    if (c != 1)
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                    OfficeWordAPIUtil.AddBookmark(_getstring(category, "S7", "Domain") + c, doc, reportVariables.bookmarkidAndTargetDict, pcm);

                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "No Domain", _getstring(category, "S5", "Domain: No Domain"));
                    SetReplacedOtherSectionTitle(ref sectionTitle);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, c + " - " + sectionTitle, "Heading 1");

                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "No Domain", "");
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);

                    if (usernamesNoDomainCount >= 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);

                        UserBehaviorAnalysisReport2.AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    int d = 1;
                    foreach (string username in usernamesNoDomain)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // Uses the no-domain LoginData pair built before the domain loop.
                        AddUserSection(ref doc, newDataNoDomain, oldDataNoDomain, _getstring(category, "S11", "No Domain"), -1, username, c, d, pcm, reportVariables);
                        d++;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the title with NetworkLargeFullDetail2's "other" label only when it still
        /// equals the default localized "Domain: No Domain", meaning the template did not override
        /// it; custom titles pass through unchanged. The contents and the body both call this, so
        /// both show the same text.
        /// </summary>
        public static void SetReplacedOtherSectionTitle(ref string sectionTitle)
        {
            if (sectionTitle.Equals(_getstring(category, "S5", "Domain: No Domain")))
            {
                sectionTitle = NetworkLargeFullDetail2.GetOtherString();
            }
        }

        public void AddUserSection(ref WordDocument doc, LoginData newData, LoginData oldData, string domainName, 
            int domainId, string userName, int c, int m, PageChunkManager pcm,
            UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            SortedDictionary<string, LogonReportRow> newComputerToInteractiveLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(newData, domainId, userName, 
                UserBehaviorAnalysisReport2.LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> newComputerToRemoteInteractiveLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(newData, domainId, userName,
                UserBehaviorAnalysisReport2.LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> newComputerToNetworkLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(newData, domainId, userName,
                UserBehaviorAnalysisReport2.LogonTypes.Network);
            SortedDictionary<string, LogonReportRow> oldComputerToInteractiveLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(oldData, domainId, userName,
                UserBehaviorAnalysisReport2.LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> oldComputerToRemoteInteractiveLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(oldData, domainId, userName,
                UserBehaviorAnalysisReport2.LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> oldComputerToNetworkLogonsDict = UserBehaviorAnalysisReport.GetLogonsForUserInDomainByType(oldData, domainId, userName,
                UserBehaviorAnalysisReport2.LogonTypes.Network);
            if (m != 1)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            OfficeWordAPIUtil.AddBookmark(_getstring(category, "S6", "User") + c + m, doc, reportVariables.bookmarkidAndTargetDict, pcm);
            // Compared against the same localized "No Domain" string that MainSection passes, so
            // that section shows only the user name; any domain whose name equals that string is
            // shown the same way.
            if (domainName.Equals(_getstring(category, "S11", "No Domain")))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c + "." + m + " - " + userName, "Heading 2");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c + "." + m + " - " + domainName + "\\" + userName, "Heading 2");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Interactive logons always go through the diff, even when the new dictionary is
            // empty, so computers seen only in the old data can still appear as Deleted.
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Interactive Logon"))
            {
                string subheader = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Interactive Logon",
                    _getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, subheader, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Interactive Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                AddUserLogonSection(ref doc, newComputerToInteractiveLogonsDict, oldComputerToInteractiveLogonsDict, userName, pcm, reportVariables);
           
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Remote Logon"))
            {
                string subheader = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Remote Logon",
                    _getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, subheader, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Remote Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                // The remote and network subsections check only the new dictionary: when it is
                // empty, a "none found" line is written and the old period's rows are not
                // compared.
                if (newComputerToRemoteInteractiveLogonsDict.Count > 0)
                {
                    AddUserLogonSection(ref doc, newComputerToRemoteInteractiveLogonsDict, oldComputerToRemoteInteractiveLogonsDict, userName, pcm, reportVariables);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    Paragraph noRemoteInteractiveLogonsFoundParagraph = OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S22", "No remote interactive logons found."),
                        HorizontalAlignmentType.Left, false, true, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(noRemoteInteractiveLogonsFoundParagraph, 20);
                    doc.Body.Add(noRemoteInteractiveLogonsFoundParagraph);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
            
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Network Logon"))
            {
                string subheader = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Network Logon",
                    _getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, subheader, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Network Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                if (newComputerToNetworkLogonsDict.Count > 0)
                {
                    AddUserLogonSection(ref doc, newComputerToNetworkLogonsDict, oldComputerToNetworkLogonsDict, userName, pcm, reportVariables);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    var noNetworkInteractiveLogonsFoundParagraph = OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S23", "No network interactive logons found."),
                        HorizontalAlignmentType.Left, false, true, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(noNetworkInteractiveLogonsFoundParagraph, 20);
                    doc.Body.Add(noNetworkInteractiveLogonsFoundParagraph);
                }
            }
        }

        /// <summary>
        /// Diffs one logon type for one user. The rows of both dictionaries are copied into lists,
        /// sorted with the success-count comparer and passed to
        /// NetworkAssessmentDiffer.ApplyDifference, then split by DiffStatus. Added and Changed
        /// rows are taken from the new list and Deleted rows from the old list. Each non-empty
        /// group that the template includes becomes its own table through AddUserLogonSectionTable,
        /// in the order Added, Deleted, Changed.
        /// </summary>
        public void AddUserLogonSection(ref WordDocument doc, SortedDictionary<string, LogonReportRow> newComputerDictionary, SortedDictionary<string, LogonReportRow> oldComputerDictionary, string key, PageChunkManager pcm,
            UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            // Column widths sum to 100: 40 for the computer name plus 6 × 10.
            int[] cw = new int[] { 40, 10, 10, 10, 10, 10, 10 };

            Table logonTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

            Cell[] logonHeader = new Cell[4];
            logonHeader[0] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S12", "Computer"), HorizontalAlignmentType.Left, true, false, false, cw[0], "center");
            logonHeader[1] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S15", "Past 24 hours"), HorizontalAlignmentType.Center, true, false, false, cw[1], "");
            logonHeader[2] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S14", "Past 7 days"), HorizontalAlignmentType.Center, true, false, false, cw[2], "");
            logonHeader[3] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S13", "Past 30 days"), HorizontalAlignmentType.Center, true, false, false, cw[3], "");

            Row row1 = new Row();
            row1.Add(logonHeader[0]);
            row1.Add(logonHeader[1]);
            row1.Add(logonHeader[2]);
            row1.Add(logonHeader[3]);
            int i = 0;
            foreach (Cell c in row1.Content)
            {
                if (i == 0 || i == 1 || i == 3 || i == 5)
                {
                    c.HorizontallyMergedCell = new HorizontallyMergedCell { Type = MergeCellType.Restart };
                }
                else
                {
                    c.HorizontallyMergedCell = new HorizontallyMergedCell { Type = MergeCellType.Continue };
                }
                i++;
            }
            ReportModernUtil.AddHeaderRowToTableReportModernization(logonTable, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            Cell[] logonSubheader = new Cell[7];
            logonSubheader[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, cw[0], "center");
            logonSubheader[1] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, cw[1], "");
            logonSubheader[2] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, cw[2], "");
            logonSubheader[3] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, cw[3], "");
            logonSubheader[4] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, cw[4], "");
            logonSubheader[5] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, cw[5], "");
            logonSubheader[6] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, cw[6], "");

            Row row2 = new Row();
            row2.Add(logonSubheader[0]);
            row2.Add(logonSubheader[1]);
            row2.Add(logonSubheader[2]);
            row2.Add(logonSubheader[3]);
            row2.Add(logonSubheader[4]);
            row2.Add(logonSubheader[5]);
            row2.Add(logonSubheader[6]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(logonTable, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            // Rows are copied out of the name-keyed sorted dictionaries so that they can be
            // ordered by success count rather than by computer name.
            List<LogonReportRow> logonReportRows = new List<LogonReportRow>();
            foreach (string computerName in newComputerDictionary.Keys)
            {
                LogonReportRow l = newComputerDictionary[computerName];
                logonReportRows.Add(l);
            }
            LogonReportRowComparerBySuccessCount logonReportRowComparerBySuccessCount = new LogonReportRowComparerBySuccessCount();
            logonReportRows.Sort(logonReportRowComparerBySuccessCount);

            List<LogonReportRow> previousLogonReportRows = new List<LogonReportRow>();
            foreach (string computerName in oldComputerDictionary.Keys)
            {
                LogonReportRow l = oldComputerDictionary[computerName];
                previousLogonReportRows.Add(l);
            }
            previousLogonReportRows.Sort(logonReportRowComparerBySuccessCount);

            // ApplyDifference takes ref object parameters, so the lists are passed through object
            // locals. The typed lists are read afterwards, which means the statuses have to be set
            // on the row objects themselves.
            object logonPreviousRowObj = previousLogonReportRows;
            object logonRowObj = logonReportRows;
            NetworkAssessmentDiffer.ApplyDifference(ref logonPreviousRowObj, ref logonRowObj);

            List<LogonReportRow> addedList = new List<LogonReportRow>();
            List<LogonReportRow> deletedList = new List<LogonReportRow>();
            List<LogonReportRow> changedList = new List<LogonReportRow>();

            if (logonReportRows != null)
            {
                foreach (LogonReportRow l in logonReportRows)
                {
                    if (l.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        addedList.Add(l);
                    }
                    if (l.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changedList.Add(l);
                    }
                }
            }

            if (previousLogonReportRows != null)
            {
                foreach (LogonReportRow l in previousLogonReportRows)
                {
                    if (l.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deletedList.Add(l);
                    }
                }
            }

            // The template check sits inside the count check, so a group that has rows but is
            // excluded is dropped without output and does not trigger the no-changes message.
            if (addedList.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Added"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Added", _getstring(category, "S16", "Added"));
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Added", "");
                    AddUserLogonSectionTable(ref doc, addedList, sectionTitle, sectionText, Diffable.DiffStatusOptions.Added, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
            if (deletedList.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Deleted"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Deleted", _getstring(category, "S17", "Deleted"));
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Deleted", "");
                    AddUserLogonSectionTable(ref doc, deletedList, sectionTitle, sectionText,  Diffable.DiffStatusOptions.Deleted, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }
            if (changedList.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Changed"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(reportVariables.customReportTemplate, "Changed", _getstring(category, "S18", "Changed"));
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(reportVariables.customReportTemplate, "Changed", "");
                    AddUserLogonSectionTable(ref doc, changedList, sectionTitle, sectionText,  Diffable.DiffStatusOptions.Changed, pcm);
                }
            }
            // Based on the raw group counts, not on which tables were actually written.
            if (addedList.Count == 0 && deletedList.Count == 0 && changedList.Count == 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S19", "No Changes Detected"),
                    HorizontalAlignmentType.Left, false, true, false));
            }
        }

        /// <summary>
        /// Formats a count together with its change since the old data. No data gives "-", and a
        /// zero value gives "0" with no color, whatever the change. Otherwise the delta is appended
        /// in brackets when it is non-zero. Failure cells are always red. Success cells are green
        /// when the delta is zero or negative and get no color call when it rose. For example,
        /// value 5 with diff 2 gives "5 (+2)", and failure 4 with diff -2 gives "4 (-2)" in red.
        /// </summary>
        public static Cell GetChangeTableCell(int value, int diff, int width, bool isSuccess, bool hasData = true)
        {
            Cell logonReportCell = null;
            if (!hasData)
            {
                logonReportCell = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Center, false, false, false, width, "");
            }
            else if (value == 0)
            {
                logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, width, "");
            }
            else
            {
                if (isSuccess)
                {
                    if (diff > 0)
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() + " (+" + diff + ")", HorizontalAlignmentType.Center, false, false, false, width, "");
                    }
                    else if (diff < 0)
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() + " (" + diff + ")", HorizontalAlignmentType.Center, false, false, false, width, "");
                        OfficeWordAPIUtil.ColorCellText(logonReportCell, "green");
                    }
                    else
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, width, "");
                        OfficeWordAPIUtil.ColorCellText(logonReportCell, "green");
                    }
                }
                else
                {
                    //Failure
                    if (diff > 0)
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() + " (+" + diff + ")", HorizontalAlignmentType.Center, false, false, false, width, "");
                        OfficeWordAPIUtil.ColorCellText(logonReportCell, "red");
                    }
                    else if (diff < 0)
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() + " (" + diff + ")", HorizontalAlignmentType.Center, false, false, false, width, "");
                        OfficeWordAPIUtil.ColorCellText(logonReportCell, "red");
                    }
                    else
                    {
                        logonReportCell = OfficeWordAPIUtil.CreateCell(value.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, width, "");
                        OfficeWordAPIUtil.ColorCellText(logonReportCell, "red");
                    }
                }
            }
            return logonReportCell;
        }

        /// <summary>
        /// Writes one Heading 4 group as a seven-column table: the computer, then success and
        /// failure counts for 24 hours, 7 days and 30 days. Changed rows show each value with its
        /// delta through GetChangeTableCell, using the row's previous value; Added and Deleted rows
        /// show plain colored counts. Computers missing 7-day or 30-day data get a ¶ or * marker,
        /// and the matching footnote paragraph follows the table once.
        /// </summary>
        public void AddUserLogonSectionTable(ref WordDocument doc, List<LogonReportRow> reportRows, string header, string sectionText,
            Diffable.DiffStatusOptions diffStatus, PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, header, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Widths sum to 100: 28 for the name plus 6 × 12.
            int[] colWidths = new int[] { 28, 12, 12, 12, 12, 12, 12 };

            Table logonTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
       
            Cell[] logonHeader = new Cell[4];
            logonHeader[0] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S12", "Computer"), HorizontalAlignmentType.Left, true, false, false, colWidths[0], "center");
            logonHeader[1] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S15", "Past 24 hours"), HorizontalAlignmentType.Center, true, false, false, colWidths[1], "");
            logonHeader[2] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S14", "Past 7 days"), HorizontalAlignmentType.Center, true, false, false, colWidths[2], "");
            logonHeader[3] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S13", "Past 30 days"), HorizontalAlignmentType.Center, true, false, false, colWidths[3], "");
            // The top row covers seven grid columns as 1 + 2 + 2 + 2, with GridSpan 2 on each
            // period heading above its Success and Failure pair. The Computer cell restarts a
            // vertical merge that the empty first subheader cell continues, so it covers both
            // header rows.
            logonHeader[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            logonHeader[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            logonHeader[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            logonHeader[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
            logonHeader[1].GridSpan = 2;
            logonHeader[2].GridSpan = 2;
            logonHeader[3].GridSpan = 2;   
            Row row1 = new Row();
            row1.Add(logonHeader[0]);
            row1.Add(logonHeader[1]);
            row1.Add(logonHeader[2]);
            row1.Add(logonHeader[3]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(logonTable, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            Cell[] logonSubheader = new Cell[7];
            logonSubheader[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, true, false, false, colWidths[0], "center");
            logonSubheader[1] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
            logonSubheader[2] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
            logonSubheader[3] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");
            logonSubheader[4] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, colWidths[4], "");
            logonSubheader[5] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S20", "Success"), HorizontalAlignmentType.Center, false, false, false, colWidths[5], "");
            logonSubheader[6] = OfficeWordAPIUtil.CreateCell(_getstring(category, "S21", "Failure"), HorizontalAlignmentType.Center, false, false, false, colWidths[6], "");
            logonSubheader[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            // Dotted white borders: a right border after each period heading and after the 24-hour
            // and 7-day Failure columns, and a bottom border under the period headings. They are
            // assigned to the cells after both header rows have been added.
            RightBorder lineBetweenSuccAndFail = new RightBorder();
            lineBetweenSuccAndFail.Style = StandardBorderStyle.Dotted;
            lineBetweenSuccAndFail.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(0xFF, 0xff, 0xff, 0xff));
            BottomBorder subheaderUnderLine = new BottomBorder();
            subheaderUnderLine.Style = StandardBorderStyle.Dotted;
            subheaderUnderLine.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(0xFF, 0xff, 0xff, 0xff));


            Row row2 = new Row();
            row2.Add(logonSubheader[0]);
            row2.Add(logonSubheader[1]);
            row2.Add(logonSubheader[2]);
            row2.Add(logonSubheader[3]);
            row2.Add(logonSubheader[4]);
            row2.Add(logonSubheader[5]);
            row2.Add(logonSubheader[6]);
            ReportModernUtil.AddHeaderRowToTableReportModernization(logonTable, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);

            logonSubheader[2].RightBorder = lineBetweenSuccAndFail;
            logonSubheader[4].RightBorder = lineBetweenSuccAndFail;
            logonHeader[1].RightBorder = lineBetweenSuccAndFail;
            logonHeader[2].RightBorder = lineBetweenSuccAndFail;
            logonHeader[3].RightBorder = lineBetweenSuccAndFail;         
            logonHeader[1].BottomBorder = subheaderUnderLine;
            logonHeader[2].BottomBorder = subheaderUnderLine;
            logonHeader[3].BottomBorder = subheaderUnderLine;

            int count = 1;

            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            // Sorted in place with the same success-count comparer, so the caller's list order
            // changes as well.
            reportRows.Sort(comparer);

            // Set by any row with a missing window; each flag decides whether its footnote is
            // printed after the table.
            bool has7daysNullData = false;
            bool has30DaysNullData = false;
            foreach (LogonReportRow rowLog in reportRows)
            {
                Row r = new Row();
                Cell[] logonCell = new Cell[7];
                for (int i = 0; i < logonCell.Length; i++)
                    logonCell[i] = new Cell();
                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // Changed rows carry their old counterpart, and each delta is new minus old.
                    // For example, 7 successes now and 3 before gives +4.
                    LogonReportRow old = (LogonReportRow)rowLog.GetPreviousValue();

                    int diff24HSuccess = rowLog.SuccessfulLogins24Hours - old.SuccessfulLogins24Hours;
                    int diff24HFail = rowLog.FailedLogins24Hours - old.FailedLogins24Hours;
                    int diff7DSuccess = rowLog.SuccessfulLogins7Days - old.SuccessfulLogins7Days;
                    int diff7DFail = rowLog.FailedLogins7Days - old.FailedLogins7Days;
                    // The 30-day columns are fed by the Overall counters.
                    int diff30DSuccess = rowLog.OverallSuccessfulLogins - old.OverallSuccessfulLogins;
                    int diff30DFail = rowLog.OverallFailedLogins - old.OverallFailedLogins;
                    string computerName = rowLog.ComputerName ?? "";

                    // Missing data on either side appends " ¶" to the name and turns both 7-day
                    // cells into "-". For example, "PC01 ¶", or "PC01 ¶ *" when both windows lack
                    // data.
                    if (!rowLog.Has7DaysData || !old.Has7DaysData)
                    {
                        computerName += " ¶";
                        has7daysNullData = true;
                    }
                    if(!rowLog. Has30DaysData || !old.Has30DaysData)
                    {
                        computerName += " *";
                        has30DaysNullData = true;
                    }
                    logonCell[0] = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Left, false, false, false, colWidths[0], "");
                    logonCell[1] = GetChangeTableCell(rowLog.SuccessfulLogins24Hours, diff24HSuccess, colWidths[1], true);
                    logonCell[2] = GetChangeTableCell(rowLog.FailedLogins24Hours, diff24HFail, colWidths[2], false);
                    logonCell[3] = GetChangeTableCell(rowLog.SuccessfulLogins7Days, diff7DSuccess, colWidths[3], true, rowLog.Has7DaysData && old.Has7DaysData);
                    logonCell[4] = GetChangeTableCell(rowLog.FailedLogins7Days, diff7DFail, colWidths[4], false, rowLog.Has7DaysData && old.Has7DaysData);
                    logonCell[5] = GetChangeTableCell(rowLog.OverallSuccessfulLogins, diff30DSuccess, colWidths[5], true, rowLog.Has30DaysData && old.Has30DaysData);
                    logonCell[6] = GetChangeTableCell(rowLog.OverallFailedLogins, diff30DFail, colWidths[6], false, rowLog.Has30DaysData && old.Has30DaysData);
                }
                else
                {
                    // Added and Deleted rows show only their own counts: positive successes in
                    // green, positive failures in red, zero uncolored, and "-" where the window
                    // has no data.
                    string computerName = rowLog.ComputerName ?? "";
                    if (!rowLog.Has7DaysData)
                    {
                        computerName += " ¶";
                        has7daysNullData = true;
                    }
                    if(!rowLog.Has30DaysData)
                    {
                        computerName += " *";
                        has30DaysNullData = true;
                    }
                    logonCell[0] = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Left, false, false, false, colWidths[0], "");
                    if (rowLog.SuccessfulLogins24Hours > 0)
                    {
                        logonCell[1] = OfficeWordAPIUtil.CreateCell(rowLog.SuccessfulLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[1], "green");
                    }
                    else
                    {
                        logonCell[1] = OfficeWordAPIUtil.CreateCell(rowLog.SuccessfulLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[1], "");
                    }

                    if (rowLog.FailedLogins24Hours > 0)
                    {
                        logonCell[2] = OfficeWordAPIUtil.CreateCell(rowLog.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[2], "red");
                    }
                    else
                    {
                        logonCell[2] = OfficeWordAPIUtil.CreateCell(rowLog.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[2], "");
                    }


                    if (!rowLog.Has7DaysData)
                    {
                        logonCell[3] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");
                    }
                    else if (rowLog.SuccessfulLogins7Days > 0)
                    {
                        logonCell[3] = OfficeWordAPIUtil.CreateCell(rowLog.SuccessfulLogins7Days.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[3], "green");
                    }
                    else
                    {
                        logonCell[3] = OfficeWordAPIUtil.CreateCell(rowLog.SuccessfulLogins7Days.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[3], "");
                    }

                    if (!rowLog.Has7DaysData)
                    {
                        logonCell[4] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Center, false, false, false, colWidths[4], "");
                    }
                    else if (rowLog.FailedLogins7Days > 0)
                    {
                        logonCell[4] = OfficeWordAPIUtil.CreateCell(rowLog.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[4], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[4], "red");
                    }
                    else
                    {
                        logonCell[4] = OfficeWordAPIUtil.CreateCell(rowLog.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[4], "");
                    }

                    if (!rowLog.Has30DaysData)
                    {
                        logonCell[5] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Center, false, false, false, colWidths[5], "");
                    }
                    else if (rowLog.OverallSuccessfulLogins > 0)
                    {
                        logonCell[5] = OfficeWordAPIUtil.CreateCell(rowLog.OverallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[5], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[5], "green");
                    }
                    else
                    {
                        logonCell[5] = OfficeWordAPIUtil.CreateCell(rowLog.OverallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[5], "");
                    }

                    if (!rowLog.Has30DaysData)
                    {
                        logonCell[6] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Center, false, false, false, colWidths[6], "");
                    }
                    else if (rowLog.OverallFailedLogins > 0)
                    {
                        logonCell[6] = OfficeWordAPIUtil.CreateCell(rowLog.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[6], "");
                        OfficeWordAPIUtil.ColorCellText(logonCell[6], "red");
                    }
                    else
                    {
                        logonCell[6] = OfficeWordAPIUtil.CreateCell(rowLog.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, colWidths[6], "");
                    }
                }
               

                for (int i = 0; i < logonCell.Length; i++)
                    r.Add(logonCell[i]);

                ReportModernUtil.AddRowToTableReportModernization(logonTable, r, 0, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1,
                    false);
                // After the row is added, text colors are set again from the raw counts alone,
                // independent of the data flags and the delta. For example, a Changed cell showing
                // "5 (+2)" is still set green here because SuccessfulLogins24Hours is above zero.
                if (rowLog.SuccessfulLogins24Hours > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[1], "green");
                }
                if (rowLog.FailedLogins24Hours > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[2], "red");
                }
                if (rowLog.SuccessfulLogins7Days > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[3], "green");
                }
                if (rowLog.FailedLogins7Days > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[4], "red");
                }
                if (rowLog.OverallSuccessfulLogins > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[5], "green");
                }
                if (rowLog.OverallFailedLogins > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(logonCell[6], "red");
                }
                count++;
            }
            // Text size is applied to the whole table before it is added through the chunk
            // manager.
            OfficeWordAPIUtil.TableTextSize(logonTable);
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, logonTable, 1);
            // Each footnote appears at most once per table, below it, according to which marker
            // its rows used.
            if (has7daysNullData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph rowDataNotAvailableParagraph = OfficeWordAPIUtil.CreateParagraph(
                    "¶ "+_getstring(category, "S25", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."),
                    HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(rowDataNotAvailableParagraph);
            }
            if(has30DaysNullData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph rowDataNotAvailableParagraph = OfficeWordAPIUtil.CreateParagraph(
                    "* "+_getstring(category, "S26", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."),
                    HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(rowDataNotAvailableParagraph);
            }
        }

        /// <summary>
        /// Per-run state handed to every method: the style being modified, the optional custom
        /// template consulted for section inclusion and text, and the bookmark dictionary that
        /// AddBookmark calls receive and GenerateDocument passes to the chunk manager at the end.
        /// </summary>
        public class UserBehaviorAnalysisChangeReport2Variables
        {
            public IReportStyle _reportStyle;
            public Dictionary<string, string> bookmarkidAndTargetDict;
            public CustomReportTemplate customReportTemplate;

            public UserBehaviorAnalysisChangeReport2Variables(IReportStyle reportStyle, CustomReportTemplate passedCustomReportTemplate)
            {
                _reportStyle = reportStyle;
                customReportTemplate = passedCustomReportTemplate;
                // Starts empty for each report, so bookmarks from one run do not carry into
                // another.
                bookmarkidAndTargetDict = new Dictionary<string, string>();
            }
        }
    }
}
