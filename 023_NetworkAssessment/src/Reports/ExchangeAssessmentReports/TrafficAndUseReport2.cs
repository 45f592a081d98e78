/*
 * Builds a landscape Word report on Exchange mailbox use from an ExchangeAssessment2 snapshot, and
 * either writes it to a caller's stream or returns it as a byte array. GenerateDocument sets the
 * thread culture from the data and adds headers, a cover table and a table of contents. It then
 * appends up to three numbered sections (mailbox size versus quota, mailbox retention policy and
 * OWA use), each only when the custom report template includes it. TableOfContents and
 * GenerateDocument each count section numbers on their own, and the bookmarks use fixed ids 1, 2
 * and 3, so the inclusion checks and their order must match in both places. Section failures are
 * written to the console and swallowed, leaving that section's heading and whatever was added
 * before the failure. Charts are rendered as bitmaps by ChartsAndGraphs, scaled according to the
 * style's chart quality, and disposed once they are embedded.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// A static report builder with no instance state; per-run data travels in a
    /// TrafficAndUseReportVariables object that GenerateDocument hands to every section method.
    /// </summary>
    public class TrafficAndUseReport2
    {
        // Exchange Assessment 2 Report
        public class TrafficAndUseReportVariables
        {
            /// <summary>
            /// Assigned by GenerateDocument from its reportStyle argument, so it refers to the
            /// caller's object, and the padding and landscape settings written through it persist
            /// on that object after the call.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Null when GenerateDocumentBytes is called without a template; the value is passed
            /// unchanged to every CustomReportHelperNA call, which decides section inclusion and
            /// any replacement titles and texts.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Localization category passed first to every IL8NHelper._getstring lookup in this class;
        /// each lookup also names a string key and an English fallback used as its default.
        /// </summary>
        public const string category = "Traffic And Use Report";

        /// <summary>
        /// This is used in memory for Compliance Monitor Service when reports are not saved to disk.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh variables object per call holds only the optional template here;
            // GenerateDocument fills in the style before any section is built.
            var trafficAndUseReportVariables = new TrafficAndUseReportVariables();
            trafficAndUseReportVariables.customReportTemplate = passedCustomReportTemplate;
            // The document is written into memory; because GenerateDocument swallows its
            // exceptions, a failure before saving leaves this stream empty, and an empty array is
            // returned instead of an exception.
            var outStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, outStream, data, trafficAndUseReportVariables);
            // ToArray copies the stream contents regardless of the stream's position after saving.
            return outStream.ToArray();
        }

        

        /// <summary>
        /// Order of work: capture culture, adjust the style, set page layout and styles, headers,
        /// cover, table of contents, the included sections, a final clean-up of the document end,
        /// then a single save into outStream. Nothing reaches outStream before doc.Save at the very
        /// end.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data, TrafficAndUseReportVariables trafficAndUseReportVariables)
        {
            // Captured before the try so the original culture can be put back after the report is
            // built; the catch handles every Exception, so the restore at the end is reached after
            // both success and logged failure.
            System.Globalization.CultureInfo backupCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;

            // These assignments change the style object the caller passed in; a header padding of
            // 151 and landscape mode stay set on it after this method returns.
            trafficAndUseReportVariables._reportStyle = reportStyle;
            trafficAndUseReportVariables._reportStyle.HeaderPadding = 151;
            trafficAndUseReportVariables._reportStyle.IsLandscape = true;

            try
            {
                // The culture governs every culture-sensitive step while building: ToString("F")
                // numbers, ToShortDateString and DateTime.Parse in the OWA section. An empty
                // culture falls back to en-US; an unknown name throws here, the catch below logs
                // it, and no document is saved.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);


                OfficeWordAPIUtil wordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // The whole document is assembled in memory and only serialized by doc.Save.
                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                // A single section carries the shared margins and the style's landscape page size,
                // matching the IsLandscape flag set above.
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = trafficAndUseReportVariables._reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;

                //report modern

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();


                //END report modern

                string header = IL8NHelper._getstring(category, "S2", "Traffic and Use Report");
                string title = IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                string coverPageTitle = IL8NHelper._getstring(category, "S2", "Traffic and Use Report");
                string coverPageTag = IL8NHelper._getstring(category, "S1", "Exchange Assessment");
                // Each of the four texts is looked up in the custom template by its label, with
                // the localized string as fallback; this replaces the plain localized values
                // assigned just above.
                header = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Header Title"
                    , IL8NHelper._getstring(category, "S2", "Traffic and Use Report"));
                title = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Header Assessment Text"
                    , IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                coverPageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Cover Page Title"
                    , IL8NHelper._getstring(category, "S2", "Traffic and Use Report"));
                coverPageTag = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Cover Page Assessment Text"
                    , IL8NHelper._getstring(category, "S1", "Exchange Assessment"));
                // The running header shows the header title and the assessment text; the last
                // argument is passed as an empty string.
                trafficAndUseReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, header, title, reportStyle, theme, "");

                // ReportName is set on the shared style immediately before AddCoverTable is
                // called; the list holds the cover tag first and the cover title second.
                trafficAndUseReportVariables._reportStyle.ReportName = new List<string> { coverPageTag, coverPageTitle };
                trafficAndUseReportVariables._reportStyle.AddCoverTable(doc);

                // Separates the cover page from the table of contents.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents numbers its entries with its own counter and appends its
                // own page break, so the first section follows on a new page.
                TableOfContents(doc, trafficAndUseReportVariables);

                // Section number shown in each heading. It rises only for included sections, so
                // with the retention section excluded OWA Use becomes section 2. TableOfContents
                // repeats these checks in the same order to produce the same numbers.
                int count = 1;

                // The section key strings here must match those used in TableOfContents and inside
                // each section method for titles, texts and inclusion to line up.
                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    // The style is passed through the variables object; it is the same object as
                    // reportStyle.
                    AddMailboxSizeChart(doc, data, trafficAndUseReportVariables._reportStyle, trafficAndUseReportVariables, count);

                    // Page break after the mailbox size section. In the modern, unreduced chart
                    // path the chart helper has already added one between the chart and the table.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy"))
                {
                    // The retention section receives the style as a separate argument and reads
                    // its chart quality to pick the pie chart form.
                    AddMailboxRetentionPolicyChart(doc, data, trafficAndUseReportVariables, count, reportStyle);

                    OfficeWordAPIUtil.AddPageBreak(doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "OWA Use"))
                {
                    // OWA Use is last and gets no page break after it; the clean-up below runs on
                    // the end of the document next.
                    AddOWAUse(doc, data, trafficAndUseReportVariables, count);
                    count++;
                }


                // Final clean-up of the document end, applied once all sections are in place and
                // before the single save.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are only logged: the caller gets no exception, and a failure before
                // doc.Save means nothing is written to outStream.
                Console.WriteLine(e);
            }

            // Puts back the culture captured at the start so later work on this thread is not
            // affected by data.Culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = backupCultureInfo;
        }

        /// <summary>
        /// Writes a heading and one hyperlink per included section, each pointing at a bookmark
        /// that the section method creates. Link targets join a localized prefix with the fixed ids
        /// 1, 2 and 3, which must equal the AddBookmark calls in AddMailboxSizeChart,
        /// AddMailboxRetentionPolicyChart and AddOWAUse. Displayed numbers come from a local
        /// counter, so they follow inclusion in the same way as GenerateDocument's counter.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, TrafficAndUseReportVariables trafficAndUseReportVariables)
        {
            // The modern layout passes the number as an int to the modern hyperlink helper; the
            // else branch writes the same entries with the older helper and a "N - " text prefix.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                //Table of contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Numbering restarts at 1 and mirrors GenerateDocument: with only Mailbox
                // Retention Policy and OWA Use included, they are listed as 1 and 2 while their
                // bookmark ids stay 2 and 3.
                int count = 1;

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    string mailboxSizeVersusQuotaSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Size versus Quota"
                        , IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"));
                    // Target is the localized prefix plus 1, the id AddMailboxSizeChart gives its
                    // bookmark; changing either side breaks the link.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, mailboxSizeVersusQuotaSectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy"))
                {
                    string mailboxRetentionPolicySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Retention Policy"
                        , IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
                    // Id 2 pairs with the bookmark written in AddMailboxRetentionPolicyChart.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, mailboxRetentionPolicySectionTitle, count, doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "OWA Use"))
                {
                    string owaUseSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "OWA Use"
                        , IL8NHelper._getstring(category, "S31", "OWA Use"));
                    // Id 3 pairs with the bookmark written in AddOWAUse.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, owaUseSectionTitle, count, doc);
                    count++;
                }

                // Page break after the list so the first section begins on a new page;
                // GenerateDocument does not add one of its own here.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                //Table of contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int count = 1;

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    string mailboxSizeVersusQuotaSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Size versus Quota"
                        , IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"));
                    // Legacy entries carry the "N - " prefix as separate text; this first entry's
                    // title also gets a trailing space that the other two entries do not.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, mailboxSizeVersusQuotaSectionTitle + " ", count.ToString() + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy"))
                {
                    string mailboxRetentionPolicySectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Retention Policy"
                        , IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, mailboxRetentionPolicySectionTitle, count.ToString() + " - ", doc);
                    count++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "OWA Use"))
                {
                    string owaUseSectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "OWA Use"
                        , IL8NHelper._getstring(category, "S31", "OWA Use"));
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, owaUseSectionTitle, count.ToString() + " - ", doc);
                    count++;
                }

                // Same closing page break as the modern branch.
                OfficeWordAPIUtil.AddPageBreak(doc);
            }

        }

        /// <summary>
        /// Lists each user name with the date of its most recent logon whose application id
        /// contains "OWA", gathered from every user's logonStats entries. The bookmark and heading
        /// are written before the try, so they stay in the document even if gathering the data
        /// fails.
        /// </summary>
        public static void AddOWAUse(Independentsoft.Office.Word.WordDocument doc, ExchangeAssessment2 data
            , TrafficAndUseReportVariables trafficAndUseReportVariables  //add to all sections
            , int count)
        {
            // The title can be replaced by the template; the section text defaults to an empty
            // string when the template supplies none.
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "OWA Use"
                        , IL8NHelper._getstring(category, "S31", "OWA Use"));
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                        , "OWA Use"
                        , "");

            // Runs the same end-of-document clean-up that GenerateDocument runs before saving,
            // here on what the previous section left, including the page break GenerateDocument
            // appended after it.
            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

            // Bookmark id 3 is the target of the OWA Use entry in TableOfContents and must stay in
            // step with it.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, doc);
            // Heading text is "<count> - <title>", for example "3 - OWA Use" when all three
            // sections are included.
            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // users

            try
            {
                // One entry per user name, kept in order by the default string comparer under the
                // culture GenerateDocument set; this order becomes the row order of the table.
                SortedDictionary<string, DateTime> userLogonMostRecentDictionary = new SortedDictionary<string, DateTime>();
                // A null users2 list or null logonStats makes foreach throw, which the outer catch
                // logs, and the section then gets no table.
                foreach (ExchangeUser2 user in data.users2)
                {


                    foreach (SortedDictionary<string, string> el in user.logonStats)
                    {
                        // Entries without ApplicationId are skipped silently; the match is a
                        // case-sensitive substring search, so any application id containing "OWA"
                        // counts.
                        if (el.ContainsKey("ApplicationId"))
                        {
                            String application = el["ApplicationId"];
                            if (application.IndexOf("OWA") >= 0)
                            {
                                // Per-entry guard: a missing LogonTime or UserName key, or a time
                                // the current culture cannot parse, drops only that entry and the
                                // loop continues.
                                try
                                {
                                    // Parsed with the thread culture chosen from data.Culture, so
                                    // a month-first string that reads correctly under en-US may
                                    // fail or be read day-first under another culture.
                                    DateTime time = DateTime.Parse(el["LogonTime"]);
                                    string username = el["UserName"];
                                    // Keeps only the latest time per user: logons at 09:00 and
                                    // 17:30 for the same name leave 17:30, and an earlier time
                                    // seen afterwards is ignored.
                                    if (userLogonMostRecentDictionary.ContainsKey(username))
                                    {
                                        if (time > (DateTime)userLogonMostRecentDictionary[username])
                                            userLogonMostRecentDictionary[username] = time;
                                    }
                                    else
                                    {
                                        userLogonMostRecentDictionary.Add(username, time);
                                    }
                                }
                                catch (Exception)
                                {

                                }
                            }
                        }
                    }
                }


                // An empty dictionary means no parsable OWA logon was found; the else branch then
                // prints the localized "None Detected" line instead of a table.
                if (userLogonMostRecentDictionary.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    // Table created with the modern table type; the header row goes in first so
                    // data rows are appended after it.
                    Independentsoft.Office.Word.Tables.Table table =
                    ReportModernUtil
                        .BasicTableReportModernization(
                            OfficeWordAPIUtil.ReportModernizationTableType
                        );
                    Independentsoft.Office.Word.Paragraph[] usersHeaderRow = new Independentsoft.Office.Word.Paragraph[2];
                    //headers!
                    usersHeaderRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "User"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    usersHeaderRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Logon Time"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);

                    // Two equal width values, matching the 50 given to each data cell below.
                    int[] usersHeaderRowSizes = new int[2] { 50, 50 };

                    ReportModernUtil.CreateHeaderRowReportModernization(usersHeaderRow, usersHeaderRowSizes, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);


                    // Rows follow the sorted key order of the dictionary, one row per user name.
                    foreach (string username in userLogonMostRecentDictionary.Keys)
                    {
                        DateTime time = (DateTime)userLogonMostRecentDictionary[username];

                        StringBuilder users = new StringBuilder();
                        Independentsoft.Office.Word.Tables.Cell c1 = OfficeWordAPIUtil.CreateCell(username, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 50);
                        // Only the date part is shown, in the culture's short date format, so the
                        // time of day that decided which logon was kept does not appear in the
                        // table.
                        Independentsoft.Office.Word.Tables.Cell c2 = OfficeWordAPIUtil.CreateCell(time.ToShortDateString(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 50);

                        Independentsoft.Office.Word.Tables.Row row;
                        row = new Independentsoft.Office.Word.Tables.Row();
                        row.Add(c1);
                        row.Add(c2);

                        // The row is appended through the modern helper; the last index argument
                        // is table.Content.Count - 1, evaluated anew for each row as the table
                        // grows.
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, table.Content.Count - 1, "");



                    }
                    // The table joins the body only after all rows are added; an exception while
                    // filling it means it is never added.
                    doc.Body.Add(table);
                }
                else
                {
                    // Shown when no OWA logon survived parsing, centered, with the same
                    // fourth-to-sixth flags pattern the other sections use for this line.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                }
                // A blank paragraph closes the section whether a table or the fallback line was
                // written.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception e)
            {
                // Logged and swallowed, so GenerateDocument continues with the clean-up and save.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Maps each user to the retention policy of their first mailbox, then that policy to its
        /// tag-links text, and each retention tag to the users whose links mention it. It then
        /// draws a pie chart of deletion-age labels and a table of tags and their users. Both
        /// branches share these data steps and differ only in how the table header and rows are
        /// added: the modern branch uses ReportModernUtil helpers, the else branch
        /// OfficeWordAPIUtil header and row calls.
        /// </summary>
        public static void AddMailboxRetentionPolicyChart(Independentsoft.Office.Word.WordDocument doc, ExchangeAssessment2 data
            , TrafficAndUseReportVariables trafficAndUseReportVariables  //add to all sections
            , int count, IReportStyle _reportStyle)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                       , "Mailbox Retention Policy"
                       , IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Mailbox Retention Policy"
                    , "");

                // Bookmark id 2 is what TableOfContents links to for this section in both layouts.
                string bookmark = IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.");
                int idBookmark = 2;
                OfficeWordAPIUtil.AddBookmark(bookmark + idBookmark, doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                try
                {
                    // userRetentionDictionary maps UPN to policy name; policyTagsDictionary maps
                    // UPN to the raw RetentionPolicyTagLinks text; countLimitDictionary maps a
                    // deletion-age label to the number of tag and user matches; tagUsersDictionary
                    // maps a tag name to its matching UPNs.
                    SortedDictionary<string, string> userRetentionDictionary = new SortedDictionary<string, string>();
                    Dictionary<string, string> policyTagsDictionary = new Dictionary<string, string>();
                    Dictionary<string, int> countLimitDictionary = new Dictionary<string, int>();
                    Dictionary<string, List<string>> tagUsersDictionary = new Dictionary<string, List<string>>();

                    foreach (ExchangeUser2 user in data.users2)
                    {
                        //UserPrincipalName
                        if (user.mailboxes.Count < 1) continue;
                        // Users with no mailbox, no UPN, or no RetentionPolicy on their first
                        // mailbox are left out; only mailboxes[0] is ever read.
                        string userPrincipalName = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "UserPrincipalName", "");
                        if (userPrincipalName == "") continue;
                        string retentionPolicy = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "RetentionPolicy", "");
                        if (retentionPolicy == "") continue;

                        // Drops everything up to and including the first backslash, so
                        // "DOMAIN\Default Policy" becomes "Default Policy"; the result is compared
                        // with policy Identity values below.
                        int pos = retentionPolicy.IndexOf(@"\");
                        if (pos >= 0) retentionPolicy = retentionPolicy.Substring(pos + 1);
                        // The first user seen with a UPN wins; a later user with the same UPN does
                        // not replace its policy.
                        if (!userRetentionDictionary.ContainsKey(userPrincipalName))
                        {
                            userRetentionDictionary.Add(userPrincipalName, retentionPolicy);
                        }
                    }


                    foreach (string upn in userRetentionDictionary.Keys)
                    {
                        string val = userRetentionDictionary[upn];

                        if (!String.IsNullOrEmpty(val))
                        {
                            List<SortedDictionary<string, string>> list = data.retentionPolicies;
                            foreach (SortedDictionary<string, string> dictionary in list)
                            {
                                // Exact, case-sensitive comparison with the stripped policy name.
                                // A policy entry lacking Identity or RetentionPolicyTagLinks
                                // throws KeyNotFoundException, and the whole section body falls
                                // through to the catch.
                                string id = dictionary["Identity"];

                                if (id == val)
                                {
                                    // Add throws if two policies with the same Identity match one
                                    // user, which also ends the section body through the catch.
                                    policyTagsDictionary.Add(upn, dictionary["RetentionPolicyTagLinks"]);
                                }
                            }
                        }
                    }

                    // Outer loop over tags, inner over users: each tag and user match is counted
                    // once, so a user whose policy links three tags adds three to the chart
                    // totals, and slices count assignments rather than users.
                    foreach (SortedDictionary<string, string> policy in data.retentionPolicyTags)
                    {
                        string policyName = policy["Name"];



                        foreach (string user in policyTagsDictionary.Keys)
                        {
                            string tags = policyTagsDictionary[user];

                            // Plain substring search on the raw links text, so a tag name that is
                            // part of a longer tag name also matches, e.g. "Inbox" inside "Inbox
                            // 30 Days".
                            if (tags.Contains(policyName))
                            {
                                if (tagUsersDictionary.ContainsKey(policyName))
                                {
                                    tagUsersDictionary[policyName].Add(user);
                                }
                                else
                                {
                                    tagUsersDictionary.Add(policyName, new List<string> { user });
                                }

                                // The label comes from the text before the first dot:
                                // "30.00:00:00" gives "30 Day Deletion Policy", while a value with
                                // no dot, or a dot at the start, keeps "No Deletion Policy". A
                                // missing AgeLimitForRetention key throws and ends the section
                                // body.
                                string limit = policy["AgeLimitForRetention"];
                                string countlimit = IL8NHelper._getstring(category, "S11", "No Deletion Policy");
                                int pos = limit.IndexOf(".");
                                if (pos > 0)
                                {
                                    string ll = limit.Substring(0, pos);
                                    countlimit = ll + " " + IL8NHelper._getstring(category, "S12", "Day Deletion Policy");
                                }

                                // Tallies matches per label, so two users on one 30-day tag and
                                // one user on a tag without a limit give {30 Day: 2, No Deletion:
                                // 1}.
                                if (countLimitDictionary.ContainsKey(countlimit))
                                    countLimitDictionary[countlimit]++;
                                else
                                    countLimitDictionary.Add(countlimit, 1);
                            }
                        }
                    }//for


                    // Counts and tag-to-user lists are filled together, so a non-empty count means
                    // the table has rows; otherwise "None Detected" is printed with no chart or
                    // table.
                    if (countLimitDictionary.Count > 0)
                    {
                        // Legacy draws the plain pie at its native size; Standard2D and
                        // Transparent3D draw the larger pie, flat or 3D, with the style's alpha
                        // and at a third of its pixel size. Any other quality adds no chart, but
                        // the table still follows.
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChart(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"));

                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width, securitybitmap.Height, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            // The bitmap is disposed once its paragraph has been added to the
                            // body.
                            securitybitmap.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChartBigger(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"), false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                            // Integer division: an 1800 by 1200 bitmap is placed at 600 by 400.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width / 3, securitybitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            securitybitmap.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChartBigger(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"), true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                            //same in dark and light theme
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width / 3, securitybitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            securitybitmap.Dispose();
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Built with BasicTable, while the header row uses the modern helper and
                        // modern table type.
                        Table table = OfficeWordAPIUtil.BasicTable();

                        Independentsoft.Office.Word.Paragraph[] retentionHeaderRow = new Independentsoft.Office.Word.Paragraph[2];
                        retentionHeaderRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Retention Policy"), HorizontalAlignmentType.Center, true, false, false);
                        retentionHeaderRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Users"), HorizontalAlignmentType.Center, true, false, false);

                        // Header widths are 45 and 50, while the data cells below use 50 and 50.
                        int[] retentionHeaderRowSizes = new int[2] { 45, 50 };

                        ReportModernUtil.CreateHeaderRowReportModernization(retentionHeaderRow, retentionHeaderRowSizes, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                        // One row per tag, with its users joined by ", ", so ["u1", "u2"] gives
                        // "u1, u2".
                        foreach (string policy in tagUsersDictionary.Keys)
                        {
                            List<string> users = (List<string>)tagUsersDictionary[policy];

                            StringBuilder us = new StringBuilder();
                            foreach (string u in users)
                            {
                                if (us.Length != 0) us.Append(", ");
                                us.Append(u);
                            }

                            Independentsoft.Office.Word.Tables.Cell c1 = OfficeWordAPIUtil.CreateCell(policy, HorizontalAlignmentType.Center, false, false, false, 50);
                            Independentsoft.Office.Word.Tables.Cell c2 = OfficeWordAPIUtil.CreateCell(us.ToString(), HorizontalAlignmentType.Center, false, false, false, 50);

                            Independentsoft.Office.Word.Tables.Row row;
                            row = new Independentsoft.Office.Word.Tables.Row();
                            row.Add(c1);
                            row.Add(c2);

                            // Row appended through the modern helper with the current last content
                            // index, as in the other sections.
                            ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, table.Content.Count - 1, "");
                        }

                        doc.Body.Add(table);
                    }
                    else
                    {
                        // Reached when no user's policy linked any known tag, including when no
                        // user had a usable policy at all.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                    }

                    // A blank paragraph ends the section in both outcomes.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                catch (Exception e)
                {
                    // Logged and swallowed; the heading and any chart already added stay in the
                    // document.
                    Console.WriteLine(e);
                }
            }
            else
            {
                // Legacy layout: the same data steps as the modern branch, with the table header
                // and rows built by OfficeWordAPIUtil.CreateCell, AddHeaderRowToTable and
                // AddRowToTable.
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                       , "Mailbox Retention Policy"
                       , IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                    , "Mailbox Retention Policy"
                    , "");

                // Same bookmark name and id 2 as the modern branch, so the table of contents link
                // works in either layout.
                string bookmark = IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.");
                int idBookmark = 2;
                OfficeWordAPIUtil.AddBookmark(bookmark + idBookmark, doc);

                OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                try
                {
                    SortedDictionary<string, string> userRetentionDictionary = new SortedDictionary<string, string>();
                    Dictionary<string, string> policyTagsDictionary = new Dictionary<string, string>();
                    Dictionary<string, int> countLimitDictionary = new Dictionary<string, int>();
                    Dictionary<string, List<string>> tagUsersDictionary = new Dictionary<string, List<string>>();

                    foreach (ExchangeUser2 user in data.users2)
                    {
                        //UserPrincipalName
                        if (user.mailboxes.Count < 1) continue;
                        string userPrincipalName = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "UserPrincipalName", "");
                        if (userPrincipalName == "") continue;
                        // Only the first mailbox's RetentionPolicy is used, as in the modern
                        // branch.
                        string retentionPolicy = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "RetentionPolicy", "");
                        if (retentionPolicy == "") continue;

                        // Strips a leading "prefix\" part so the name can be compared with policy
                        // Identity values.
                        int pos = retentionPolicy.IndexOf(@"\");
                        if (pos >= 0) retentionPolicy = retentionPolicy.Substring(pos + 1);
                        if (!userRetentionDictionary.ContainsKey(userPrincipalName))
                        {
                            userRetentionDictionary.Add(userPrincipalName, retentionPolicy);
                        }
                    }


                    foreach (string upn in userRetentionDictionary.Keys)
                    {
                        string val = userRetentionDictionary[upn];

                        if (!String.IsNullOrEmpty(val))
                        {
                            List<SortedDictionary<string, string>> list = data.retentionPolicies;
                            foreach (SortedDictionary<string, string> dictionary in list)
                            {
                                string id = dictionary["Identity"];

                                if (id == val)
                                {
                                    // Throws on a duplicate match for one user, ending the section
                                    // body through the catch, exactly as in the modern branch.
                                    policyTagsDictionary.Add(upn, dictionary["RetentionPolicyTagLinks"]);
                                }
                            }
                        }
                    }

                    foreach (SortedDictionary<string, string> policy in data.retentionPolicyTags)
                    {
                        string policyName = policy["Name"];



                        foreach (string user in policyTagsDictionary.Keys)
                        {
                            string tags = policyTagsDictionary[user];

                            // Substring match on the raw tag-links text, as in the modern branch.
                            if (tags.Contains(policyName))
                            {
                                if (tagUsersDictionary.ContainsKey(policyName))
                                {
                                    tagUsersDictionary[policyName].Add(user);
                                }
                                else
                                {
                                    tagUsersDictionary.Add(policyName, new List<string> { user });
                                }

                                // Deletion-age label from the text before the first dot, with "No
                                // Deletion Policy" when there is none.
                                string limit = policy["AgeLimitForRetention"];
                                string countlimit = IL8NHelper._getstring(category, "S11", "No Deletion Policy");
                                int pos = limit.IndexOf(".");
                                if (pos > 0)
                                {
                                    string ll = limit.Substring(0, pos);
                                    countlimit = ll + " " + IL8NHelper._getstring(category, "S12", "Day Deletion Policy");
                                }

                                if (countLimitDictionary.ContainsKey(countlimit))
                                    countLimitDictionary[countlimit]++;
                                else
                                    countLimitDictionary.Add(countlimit, 1);
                            }
                        }
                    }//for


                    // No matches means no chart and no table, only "None Detected".
                    if (countLimitDictionary.Count > 0)
                    {
                        // Chart selection by quality is identical to the modern branch.
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChart(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"));

                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width, securitybitmap.Height, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            securitybitmap.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChartBigger(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"), false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width / 3, securitybitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            securitybitmap.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap securitybitmap = ChartsAndGraphs.PieChartBigger(countLimitDictionary, IL8NHelper._getstring(category, "S13", "Retention Policy"), true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                            //same in dark and light theme
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(securitybitmap, securitybitmap.Width / 3, securitybitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                            securitybitmap.Dispose();
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Plain BasicTable with a header row made of ordinary cells rather than
                        // the modern header helper.
                        Table table = OfficeWordAPIUtil.BasicTable();

                        // Header cell widths 45 and 50, while data cells use 50 and 50.
                        Independentsoft.Office.Word.Tables.Cell h1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Retention Policy"), HorizontalAlignmentType.Center, true, false, false, 45);
                        Independentsoft.Office.Word.Tables.Cell h2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Users"), HorizontalAlignmentType.Center, true, false, false, 50);

                        Independentsoft.Office.Word.Tables.Row header = new Independentsoft.Office.Word.Tables.Row();
                        header.Add(h1);
                        header.Add(h2);

                        // The header row is added at index 0 and data rows at index 1 below.
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, header, 0);
                        foreach (string policy in tagUsersDictionary.Keys)
                        {
                            List<string> users = (List<string>)tagUsersDictionary[policy];

                            StringBuilder us = new StringBuilder();
                            foreach (string u in users)
                            {
                                if (us.Length != 0) us.Append(", ");
                                us.Append(u);
                            }

                            // Tag name on the left, comma-joined users on the right.
                            Independentsoft.Office.Word.Tables.Cell c1 = OfficeWordAPIUtil.CreateCell(policy, HorizontalAlignmentType.Center, false, false, false, 50);
                            Independentsoft.Office.Word.Tables.Cell c2 = OfficeWordAPIUtil.CreateCell(us.ToString(), HorizontalAlignmentType.Center, false, false, false, 50);

                            Independentsoft.Office.Word.Tables.Row row;
                            row = new Independentsoft.Office.Word.Tables.Row();
                            row.Add(c1);
                            row.Add(c2);

                            // Data rows go through the legacy row helper with index 1.
                            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                        }

                        doc.Body.Add(table);
                    }
                    else
                    {
                        // Same fallback line as the modern branch.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                catch (Exception e)
                {
                    // Logged and swallowed; the section keeps whatever was added before the
                    // failure.
                    Console.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Draws a bar chart of used and free MB for the 25 largest mailboxes. Sizes and quotas are
        /// looked up by the same user key. sectionText only affects scaling in the modern branch.
        /// The reduce flag, set by AddMailboxSizeChart when section text is present, picks smaller
        /// scales so text and chart share the page.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChart(
            Independentsoft.Office.Word.WordDocument doc
            , ExchangeAssessment2 data
            , Dictionary<string, long> mailboxSizeDictionary
            , Dictionary<string, long> mailboxQuotaDictionary
            , IReportStyle _reportStyle
            , string sectionText, bool reduceMailboxSizeVersusQuotaBarChartSize = false)
        {
            // The modern branch passes extra chart settings and adds a page break in the unreduced
            // case; the else branch omits both and ignores sectionText.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Nothing is drawn when there are no sizes, which in the modern branch also skips
                // the page break.
                if (mailboxSizeDictionary.Count < 1) return;

                // Distinct sizes are sorted ascending and walked from the top, collecting users
                // for each, so userList runs largest first with ties in dictionary order: sizes
                // {a: 300, b: 100, c: 300} give [a, c, b]. Work grows with users times distinct
                // sizes.
                List<string> userList = new List<string>();
                List<long> sList = new List<long>();
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    if (!sList.Contains(mailboxSizeDictionary[user])) sList.Add(mailboxSizeDictionary[user]);
                }
                sList.Sort();

                for (int i = sList.Count - 1; i >= 0; i--)
                {
                    long size = sList[i];
                    foreach (string user in mailboxSizeDictionary.Keys)
                    {
                        long s = mailboxSizeDictionary[user];
                        if (s == size)
                        {
                            userList.Add(user);
                        }
                    }
                }

                List<List<double>> listValues = new List<List<double>>();

                foreach (string user in userList)
                {
                    long quota = 0;
                    // A missing quota is logged and left at 0, so that user's bar shows no free
                    // part.
                    try { quota = (long)mailboxQuotaDictionary[user]; }
                    catch (Exception e) { Console.WriteLine(e); }
                    long size = (long)mailboxSizeDictionary[user];

                    double used = 0.0;
                    double free = 0.0;
                    if (size > 0)
                    {
                        // Bytes become MB by dividing by 1024 * 1024: 524,288,000 gives 500.0.
                        used = size / (1024.0 * 1024.0);
                    }
                    if (quota > 0)
                    {
                        // Free is quota minus size, floored at 0 for mailboxes over quota: a quota
                        // of 1,073,741,824 with that size gives 524.0.
                        free = (quota - size) / (1024.0 * 1024.0);
                        if (free < 0) free = 0;
                    }

                    // Each user contributes a [used, free] pair in the same position as its name
                    // in userList.
                    List<double> l2 = new List<double>() { used, free };

                    listValues.Add(l2);
                }


                //list to show only the top x    
                listValues.Reverse();
                // This pair of reversals and the pair after the constant cancel each other,
                // leaving both lists largest first for the trim.
                userList.Reverse();

                // Cap on bars; it is also written into the chart title, which reads "Top 25 ..."
                // however many users are charted.
                int maxQuotaValuesBarChartRange = 25;

                listValues.Reverse();
                userList.Reverse();

                // Keeps the first 25 entries, i.e. the 25 largest mailboxes: 40 users leave 25,
                // while 10 users stay 10.
                if (listValues.Count > maxQuotaValuesBarChartRange)
                {
                    listValues.RemoveRange(maxQuotaValuesBarChartRange, listValues.Count - maxQuotaValuesBarChartRange);
                    userList.RemoveRange(maxQuotaValuesBarChartRange, userList.Count - maxQuotaValuesBarChartRange);
                }

                // The final reversal passes both lists smallest first and largest last; they are
                // always reversed together so labels stay paired with their values.
                listValues.Reverse();
                userList.Reverse();

                //fim: list top

                global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization extraChartSettings = new global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization(true, false, false, -1);

                // Rough count of text lines above the chart, ceil(length / 160 / 2) + 1: empty
                // text gives 1, 800 characters give 4, and more than 1280 characters give more
                // than 5.
                int lines = (int)Math.Ceiling((sectionText.Length / 160.0) / 2.0) + 1;

                int padding = 0;
                // Fifteen bars or fewer set padding to 2, which changes the unreduced Standard2D
                // divisor below from 5 to 3 and draws the chart larger.
                if (listValues.Count <= 15)
                    padding = 2;

                // In the reduced case the scale shrinks as lines grow, but beyond 5 lines a fixed,
                // larger scale is used instead.
                if (reduceMailboxSizeVersusQuotaBarChartSize)
                {
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        // Legacy chart with the extra settings; its size is set only by the
                        // scaling below.
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, extraChartSettings);

                        if (lines > 5)
                        {
                            // Legacy scales to 3*25/100, i.e. 75%; with empty text 63%; otherwise
                            // 3*(20 - lines)%, so 4 lines give 48%. Products are formed before the
                            // integer division.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 3 * secbitmap.Width * 25 / 100, 3 * secbitmap.Height * 25 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else if (sectionText.Length == 0)
                        {

                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 3 * secbitmap.Width * 21 / 100, 3 * secbitmap.Height * 21 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 3 * secbitmap.Width * (20 - lines) / 100, 3 * secbitmap.Height * (20 - lines) / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }

                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);

                        if (lines > 5)
                        {
                            // Standard2D uses 25%, 21%, or (20 - lines)%, so 4 lines give 16%.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 25 / 100, secbitmap.Height * 25 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else if (sectionText.Length == 0)
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 21 / 100, secbitmap.Height * 21 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * (20 - lines) / 100, secbitmap.Height * (20 - lines) / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }

                        secbitmap.Dispose();

                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);

                        if (lines > 5)
                        {
                            // Transparent3D uses 30% in the first two cases, otherwise (30 -
                            // lines)/110, about 23.6% for 4 lines.
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 30 / 100, secbitmap.Height * 30 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else if (sectionText.Length == 0)
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 30 / 100, secbitmap.Height * 30 / 100, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        else
                        {
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * (30 - lines) / 110, secbitmap.Height * (30 - lines) / 110, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        }
                        secbitmap.Dispose();
                    }
                }
                else
                {
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, extraChartSettings);

                        // Unreduced Legacy is placed at 9/11 of its pixel size.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 9 / 11, secbitmap.Height * 9 / 11, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                        // Divided by 3 when padding is 2, otherwise by 5, so a 2400-pixel-wide
                        // bitmap becomes 800 or 480 wide.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width / (5 - padding), secbitmap.Height / (5 - padding), Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                        // Unreduced Transparent3D is placed at 3/11 of its pixel size.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 3 / 11, secbitmap.Height * 3 / 11, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    // Only this modern, unreduced path breaks the page after the chart, so the
                    // table added by AddMailboxSizeChart starts on the next page.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
            }
            else
            {
                // Legacy layout: the same data preparation, with no extra chart settings and
                // scaling that does not look at sectionText.
                if (mailboxSizeDictionary.Count < 1) return;

                List<string> userList = new List<string>();
                List<long> sList = new List<long>();
                // Same largest-first ordering as the modern branch.
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    if (!sList.Contains(mailboxSizeDictionary[user])) sList.Add(mailboxSizeDictionary[user]);
                }
                sList.Sort();

                for (int i = sList.Count - 1; i >= 0; i--)
                {
                    long size = sList[i];
                    foreach (string user in mailboxSizeDictionary.Keys)
                    {
                        long s = mailboxSizeDictionary[user];
                        if (s == size)
                        {
                            userList.Add(user);
                        }
                    }
                }

                List<List<double>> listValues = new List<List<double>>();

                foreach (string user in userList)
                {
                    long quota = 0;
                    // A missing quota counts as 0 here too, after being logged.
                    try { quota = (long)mailboxQuotaDictionary[user]; }
                    catch (Exception e) { Console.WriteLine(e); }
                    long size = (long)mailboxSizeDictionary[user];

                    double used = 0.0;
                    double free = 0.0;
                    if (size > 0)
                    {
                        used = size / (1024.0 * 1024.0);
                    }
                    if (quota > 0)
                    {
                        free = (quota - size) / (1024.0 * 1024.0);
                        if (free < 0) free = 0;
                    }

                    List<double> l2 = new List<double>() { used, free };

                    listValues.Add(l2);
                }


                //list to show only the top x    
                listValues.Reverse();
                userList.Reverse();

                int maxQuotaValuesBarChartRange = 25;

                listValues.Reverse();
                userList.Reverse();

                // Trims to the 25 largest, then the lists are reversed to smallest first.
                if (listValues.Count > maxQuotaValuesBarChartRange)
                {
                    listValues.RemoveRange(maxQuotaValuesBarChartRange, listValues.Count - maxQuotaValuesBarChartRange);
                    userList.RemoveRange(maxQuotaValuesBarChartRange, userList.Count - maxQuotaValuesBarChartRange);
                }

                listValues.Reverse();
                userList.Reverse();

                //fim: list top

                if (reduceMailboxSizeVersusQuotaBarChartSize)
                {
                    // The reduced legacy layout differs from the unreduced one only in the fixed
                    // width for Standard2D and Transparent3D.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList);

                        // Legacy is placed at 9/10 of its pixel size in both cases.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 9 / 10, secbitmap.Height * 9 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        // The fixed width of 576 with 3/10 of the height does not keep the
                        // bitmap's aspect ratio.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 576, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 576, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                }
                else
                {
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList);

                        // Unreduced Legacy: 9/10 of its pixel size.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 9 / 10, secbitmap.Height * 9 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        // Unreduced Standard2D and Transparent3D are placed at 3/10 of both
                        // dimensions.
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 3 / 10, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 3 / 10, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                        secbitmap.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Same top-25 preparation as AddMailboxSizeVersusQuotaBarChart, without section text: it
        /// always passes the extra chart settings, uses its own fixed scales and never adds a page
        /// break.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChartReportModernization(
            Independentsoft.Office.Word.WordDocument doc
            , ExchangeAssessment2 data
            , Dictionary<string, long> mailboxSizeDictionary
            , Dictionary<string, long> mailboxQuotaDictionary
            , IReportStyle _reportStyle
            , bool reduceMailboxSizeVersusQuotaBarChartSize = false)
        {

            // Returns without drawing when no mailbox sizes are known.
            if (mailboxSizeDictionary.Count < 1) return;

            // Largest-first ordering, with ties in dictionary order, as in the other chart method.
            List<string> userList = new List<string>();
            List<long> sList = new List<long>();
            foreach (string user in mailboxSizeDictionary.Keys)
            {
                if (!sList.Contains(mailboxSizeDictionary[user])) sList.Add(mailboxSizeDictionary[user]);
            }
            sList.Sort();

            for (int i = sList.Count - 1; i >= 0; i--)
            {
                long size = sList[i];
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    long s = mailboxSizeDictionary[user];
                    if (s == size)
                    {
                        userList.Add(user);
                    }
                }
            }

            List<List<double>> listValues = new List<List<double>>();

            foreach (string user in userList)
            {
                long quota = 0;
                // A missing quota is logged and treated as 0, so that user's free part is 0.
                try { quota = (long)mailboxQuotaDictionary[user]; }
                catch (Exception e) { Console.WriteLine(e); }
                long size = (long)mailboxSizeDictionary[user];

                double used = 0.0;
                double free = 0.0;
                if (size > 0)
                {
                    used = size / (1024.0 * 1024.0);
                }
                if (quota > 0)
                {
                    free = (quota - size) / (1024.0 * 1024.0);
                    if (free < 0) free = 0;
                }

                List<double> l2 = new List<double>() { used, free };

                listValues.Add(l2);
            }


            //list to show only the top x    
            listValues.Reverse();
            userList.Reverse();

            int maxQuotaValuesBarChartRange = 25;

            listValues.Reverse();
            userList.Reverse();

            // Keeps the 25 largest; the reversal below then passes them smallest first.
            if (listValues.Count > maxQuotaValuesBarChartRange)
            {
                listValues.RemoveRange(maxQuotaValuesBarChartRange, listValues.Count - maxQuotaValuesBarChartRange);
                userList.RemoveRange(maxQuotaValuesBarChartRange, userList.Count - maxQuotaValuesBarChartRange);
            }

            listValues.Reverse();
            userList.Reverse();

            //fim: list top

            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);

            // The reduced case scales Legacy by 9/10 and the others to a fixed width of 576 and
            // 3/10 of the height.
            if (reduceMailboxSizeVersusQuotaBarChartSize)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, extraChartSettings);

                    // Legacy at 9/10 of its pixel size.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, secbitmap.Width * 9 / 10, secbitmap.Height * 9 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    // Fixed width of 576 and 3/10 of the height.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 576, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 576, secbitmap.Height * 3 / 10, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
            }
            else
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, extraChartSettings);
                    // Unreduced Legacy is embedded at the bitmap's own size.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(secbitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    // Height is H/3 in integers, then times 0.85 and truncated: 900 gives 300,
                    // then 255; width is fixed at 544.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 544, (int)(secbitmap.Height / 3 * 0.85), Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap secbitmap = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(IL8NHelper._getstring(category, "S17", "Top") + " " + maxQuotaValuesBarChartRange + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", listValues, userList, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    // Transparent3D: width 640 and a third of the height.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(secbitmap, 640, secbitmap.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    secbitmap.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the mailbox size section: bookmark, numbered heading, optional template text, the
        /// top-25 bar chart, then a table of every user with a known size showing quota, used and
        /// free MB and percentages. Everything after the heading sits in one try, so a failure
        /// while gathering data leaves just the heading and text.
        /// </summary>
        public static void AddMailboxSizeChart(Independentsoft.Office.Word.WordDocument doc, ExchangeAssessment2 data, IReportStyle _reportStyle
            , TrafficAndUseReportVariables trafficAndUseReportVariables  //add to all sections
            , int count)
        {
            // Title and text come from the template when it defines them; text defaults to empty.
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Size versus Quota"
                        , IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"));
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate
                        , "Mailbox Size versus Quota"
                        , "");

            // Bookmark id 1 is the link target of the first entry TableOfContents can write.
            string bookmark = IL8NHelper._getstring(category, "S29", "MailboxSize.");
            int idBookmark = 1;
            OfficeWordAPIUtil.AddBookmark(bookmark + idBookmark, doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // Any section text switches the chart to its reduced scaling.
            bool reduceMailboxSizeVersusQuotaBarChartSize = false;
            if (!String.IsNullOrEmpty(sectionText))
            {
                reduceMailboxSizeVersusQuotaBarChartSize = true;
            }

            try
            {
                Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
                Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
                Dictionary<string, SortedDictionary<string, string>> userDict = new Dictionary<string, SortedDictionary<string, string>>();
                Dictionary<string, string> userToUPN = new Dictionary<string, string>();

                // Fills the dictionaries passed by ref; sizes and quotas share the user key used
                // for table rows, and userDict supplies the name fields read below.
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref userDict, ref userToUPN);

                if (reduceMailboxSizeVersusQuotaBarChartSize)
                {
                    // Both calls pass the same data and differ only in the reduce flag.
                    AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary, _reportStyle, sectionText, true);
                }
                else
                {
                    AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary, _reportStyle, sectionText, false);
                }

                // Same largest-first ordering as the chart, but not cut to 25, so the table lists
                // every user with a size.
                List<string> userList = new List<string>();
                List<long> sList = new List<long>();
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    long size = (long)mailboxSizeDictionary[user];
                    if (!sList.Contains(size)) sList.Add(size);
                }

                sList.Sort();

                for (int i = sList.Count - 1; i >= 0; i--)
                {
                    long size = sList[i];
                    foreach (string user in mailboxSizeDictionary.Keys)
                    {
                        long s = mailboxSizeDictionary[user];
                        if (s == size) userList.Add(user);
                    }
                }

                // Two blank paragraphs separate the chart from the table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // Built with BasicTable; the header is added by the modern helper with the modern
                // table type.
                Table table = OfficeWordAPIUtil.BasicTable();

                Paragraph p1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "User"), HorizontalAlignmentType.Center, true, false, false);
                Paragraph p2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Full name"), HorizontalAlignmentType.Center, true, false, false);
                Paragraph p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "Quota") + " (MB)", HorizontalAlignmentType.Center, true, false, false);
                Paragraph p4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Used") + " (MB)", HorizontalAlignmentType.Center, true, false, false);
                Paragraph p5 = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S20", "Used"), HorizontalAlignmentType.Center, true, false, false);
                Paragraph p6 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "Free"), HorizontalAlignmentType.Center, true, false, false);
                Paragraph p7 = OfficeWordAPIUtil.CreateParagraph("% " + IL8NHelper._getstring(category, "S23", "Free"), HorizontalAlignmentType.Center, true, false, false);

                // Seven equal widths of 15, also given to each data cell in the row below.
                int[] sizes = new int[7] { 15, 15, 15, 15, 15, 15, 15 };

                ReportModernUtil.CreateHeaderRowReportModernization(
                   new Paragraph[] { p1, p2, p3, p4, p5, p6, p7 }
                   , sizes, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                // Each row has its own try, so a bad row, such as a user with a size but no quota
                // entry, is logged and only that row is left out.
                foreach (string s in userList)
                {
                    try
                    {
                        string key = s;
                        string name = string.Empty;
                        // Full name is FirstName and LastName joined by a space; if the user entry
                        // or either key is missing, the cell stays empty.
                        try { name = userDict[s]["FirstName"] + " " + userDict[s]["LastName"]; } catch (Exception) { }
                        // Direct lookup, so a missing quota throws and skips the row, unlike the
                        // chart, which treats it as 0.
                        long quota = mailboxQuotaDictionary[s];
                        long size = mailboxSizeDictionary[s];
                        double used = size / (1024.0 * 1024.0);
                        // Defaults used when the quota is 0 or negative: quota and free read
                        // "Unlimited", and both percentages read "N/A".
                        string quotaValue = IL8NHelper._getstring(category, "S25", "Unlimited");
                        string freeValue = IL8NHelper._getstring(category, "S25", "Unlimited");
                        string quotaPercentage = IL8NHelper._getstring(category, "S26", "N/A");
                        string freePercentage = IL8NHelper._getstring(category, "S26", "N/A");

                        // With a quota, values use format "F" under the report culture; under
                        // en-US, 900 MB used of 1000 gives 1000.00, 900.00, 90.00, 100.00 and
                        // 10.00. Nothing clamps here, so 1100 MB used gives a free value of
                        // -100.00 and -10.00 %.
                        if (quota > 0)
                        {
                            double dQuota = quota / (1024.0 * 1024.0);
                            quotaValue = dQuota.ToString("F");
                            freeValue = (dQuota - used).ToString("F");

                            // The percentage comes from raw bytes, so it does not depend on the MB
                            // rounding shown in the other cells.
                            double percentage = (double)size / (double)quota * 100.0;
                            quotaPercentage = percentage.ToString("F");
                            freePercentage = (100.0 - percentage).ToString("F");
                        }

                        // Cell order matches the headers: user key, full name, quota, used, %
                        // used, free, % free.
                        Cell cell0 = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell1 = OfficeWordAPIUtil.CreateCell(name, HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell2 = OfficeWordAPIUtil.CreateCell(quotaValue, HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell3 = OfficeWordAPIUtil.CreateCell(used.ToString("F"), HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell4 = OfficeWordAPIUtil.CreateCell(quotaPercentage, HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell5 = OfficeWordAPIUtil.CreateCell(freeValue, HorizontalAlignmentType.Center, false, false, false, 15);
                        Cell cell6 = OfficeWordAPIUtil.CreateCell(freePercentage, HorizontalAlignmentType.Center, false, false, false, 15);

                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                        row.Add(cell0);
                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        row.Add(cell4);
                        row.Add(cell5);
                        row.Add(cell6);

                        // Row appended through the modern helper with the current last content
                        // index.
                        ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, table.Content.Count - 1, "");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }
                }
                // The table is always added, even with only its header row when every data row
                // failed.
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception e)
            {
                // Logged and swallowed; GenerateDocument still adds its page break and moves on to
                // the next section.
                Console.WriteLine(e);
            }
        }
    }
}
