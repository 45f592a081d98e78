/*
 * Builds a landscape Word document for the Exchange traffic-and-use report and writes it either to
 * a byte array or to a file. GenerateDocument sets up the page, header, footer, cover page and
 * table of contents. It then calls up to three section builders: mailbox size against quota,
 * retention policy, and OWA logons. Every section is gated by the same
 * CustomReportHelperNA.IncludeSection checks that TableOfContents uses. Section numbers and the
 * fixed bookmark names therefore line up with the contents links. The thread culture is switched
 * to the assessment's culture for the whole build and restored afterwards. This affects date
 * parsing, short-date output and the "F" number formats in every section.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using NetworkAssessment.style;
using NetworkAssessment.Exchange2.Data;
using Independentsoft.Office.Drawing;
using Independentsoft.Office;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Util;
using System.Threading;
using System.Globalization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    /// <summary>
    /// Stateless holder of static report builders; all per-run state travels in a
    /// TrafficAndUseReportVariables instance passed from method to method.
    /// </summary>
    public class TrafficAndUseReport
    {
        /// <summary>
        /// Category key passed as the first argument to every IL8NHelper._getstring lookup in this
        /// class; the last argument of each lookup is the English text shown in the call.
        /// </summary>
        public const string category = "Traffic And Use Report";

        /// <summary>
        /// Per-run state shared by GenerateDocument, TableOfContents and the section builders, so
        /// they all read the same style and the same custom template.
        /// </summary>
        public class TrafficAndUseReportVariables
        {
            /// <summary>
            /// Set by GenerateDocument from its reportStyle argument before any section runs; the
            /// section builders read it instead of taking the style again.
            /// </summary>
            public IReportStyle _reportStyle;

            /// <summary>
            /// Null unless a caller supplies a template. It is passed to every IncludeSection and
            /// GetCustomOrOriginal... call, so one template decides both which sections exist and
            /// their titles and text.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Entry point for in-memory output: wraps the optional custom template in a fresh
        /// variables object and renders into a MemoryStream.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, ExchangeAssessment2 data, CustomReportTemplate passedCustomReportTemplate = null)
        {
            TrafficAndUseReportVariables trafficAndUseReportVariables = new TrafficAndUseReportVariables();
            trafficAndUseReportVariables.customReportTemplate = passedCustomReportTemplate;

            // GenerateDocument catches its own exceptions, so if the build fails before doc.Save
            // the stream stays empty and this method returns a zero-length array rather than
            // throwing.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, outStream, data, trafficAndUseReportVariables);
            // ToArray copies the whole stream content regardless of the current position, so no
            // rewind is needed after Save.
            return outStream.ToArray();
        }

        /// <summary>
        /// File output path; no custom template is passed, so customReportTemplate keeps its null
        /// default for the whole run.
        /// </summary>
        public static void GenerateFile(ReportTheme theme, String fileName, IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            TrafficAndUseReportVariables trafficAndUseReportVariables = new TrafficAndUseReportVariables();
            // FileMode.Create replaces an existing file of the same name; the using block closes
            // the stream even when GenerateDocument returns after logging an error.
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, outStream, data, trafficAndUseReportVariables);
            }
        }

        /// <summary>
        /// Renders the whole report into outStream. Steps run in a fixed order: culture switch,
        /// page setup, headers and cover, contents, numbered sections, trailing cleanup, save. Any
        /// exception is printed to the console and not rethrown, so callers cannot tell a failed
        /// build from a successful one except by the output.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data, TrafficAndUseReportVariables trafficAndUseReportVariables)
        {
            // Saved so the thread's culture can be put back after the build; the try below changes
            // it for the duration of the report.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            trafficAndUseReportVariables._reportStyle = reportStyle;
            // Writes to the caller's style through the interface reference before
            // GetLandscapePageSize, SetHeadersAndFooters and AddCoverTable read it, so those later
            // calls see padding 151 and landscape mode.
            trafficAndUseReportVariables._reportStyle.HeaderPadding = 151;
            trafficAndUseReportVariables._reportStyle.IsLandscape = true;

            try
            {
                // An empty or null Culture falls back to en-US. An unknown culture name makes the
                // CultureInfo constructor throw, which lands in the catch below and produces no
                // document.
                if (String.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);


                OfficeWordAPIUtil _auxReport = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs _charts_graphs = new ChartsAndGraphs(theme);


                WordDocument doc = new WordDocument();
                
                // One section holds the shared margins and the landscape page size taken from the
                // style, and it is attached to the body before any content is added.
                Independentsoft.Office.Word.Sections.PageMargins pageMargin = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = pageMargin;
                section1.PageSize = trafficAndUseReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section1;
                // Style definitions are installed before content so the "Heading 1" style used by
                // the contents page and section headings exists in the document.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();


                // Cover Page

                String defaultHeaderTitle = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Traffic and Use Report");
                String defaultHeaderAssessment = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT");
                String defaultCoverPageTitle = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Traffic and Use Report");
                String defaultCoverPageAssessment = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Exchange Assessment");

                // Each header and cover text takes the template's custom text for the named entry,
                // or the localized default passed as the last argument.
                String headerTitle = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Header Title", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Traffic and Use Report"));
                String headerAssessment = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Header Assessment Text", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                String coverPageTitle = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Cover Page Title", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "Traffic and Use Report"));
                String coverPageAssessment = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Cover Page Assessment Text", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S1", "Exchange Assessment"));

                // Headers and footers are set before the cover table so every page, including the
                // cover, gets them.
                trafficAndUseReportVariables._reportStyle.SetHeadersAndFooters(doc, headerTitle, headerAssessment);
                // ReportName is a two-item list in the order assessment text, then title;
                // AddCoverTable reads it when drawing the cover.
                trafficAndUseReportVariables._reportStyle.ReportName = new System.Collections.Generic.List<String>() { coverPageAssessment, coverPageTitle };
                trafficAndUseReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Table of Contents
                TableOfContents(doc, trafficAndUseReportVariables);

                // Running section number shown in each heading. It only advances for sections that
                // are included, so with "Mailbox Retention Policy" excluded, OWA Use becomes
                // section 2, matching tocCount in TableOfContents.
                int currentCount = 1;

                // Each section is gated by the same name and in the same order as in
                // TableOfContents; changing one list without the other makes the contents
                // numbering disagree with the headings.
                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
                {
                    AddMailboxSizeChart(doc, data, trafficAndUseReportVariables._reportStyle, trafficAndUseReportVariables, currentCount);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    currentCount++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy"))
                {
                    AddMailboxRetentionPolicyChart(doc, data, trafficAndUseReportVariables, currentCount);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    currentCount++;
                }

                if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "OWA Use"))
                {
                    // No page break after the last section; the cleanup below removes whatever
                    // trailing breaks or blank lines the earlier sections left.
                    AddOWAUse(doc, data, trafficAndUseReportVariables, currentCount);
                    currentCount++;
                }

                // Trims trailing page breaks and newlines so the document does not end with an
                // empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                
                // Saving is the last step inside the try, so an exception from any earlier step
                // means nothing is written to outStream.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // Errors are only printed; execution continues to the culture restore below.
                Console.WriteLine(ex);
            }

            // Runs after the try/catch on every path, because the catch never rethrows, so the
            // thread's previous culture is always restored.
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Writes the contents page: a heading, one blank paragraph, then one hyperlink per
        /// included section, and ends with a page break.
        /// </summary>
        public static void TableOfContents(WordDocument doc, TrafficAndUseReportVariables trafficAndUseReportVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Numbers only the included sections, mirroring currentCount in GenerateDocument.
            int tocCount = 1;

            if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota"))
            {
                String mailboxSizeVersusQuotaTitle = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"));
                // The bookmark name is the localized prefix plus a fixed suffix of 1, not
                // tocCount. AddMailboxSizeChart adds the same name, so the link target does not
                // depend on which other sections are included.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, 
                    mailboxSizeVersusQuotaTitle + " ", tocCount + " - ", doc);
                tocCount ++;
            }
            if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy"))
            {
                String mailboxRetentionPolicy = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
                // Fixed suffix 2 matches the bookmark added in AddMailboxRetentionPolicyChart.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, 
                    mailboxRetentionPolicy, tocCount + " - ", doc);
                tocCount ++;
            }
            if (CustomReportHelperNA.IncludeSection(trafficAndUseReportVariables.customReportTemplate, "OWA Use"))
            {
                String owaUse = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "OWA Use", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "OWA Use"));
                // Fixed suffix 3 matches the bookmark added in AddOWAUse.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, 
                    owaUse, tocCount + " - ", doc);
                tocCount++;
            }

            // Page break so the first numbered section starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Writes the OWA Use section: bookmark, numbered heading, optional custom text, then a
        /// table of each user's most recent OWA logon date, or "None Detected" when there are none.
        /// </summary>
        static public void AddOWAUse(WordDocument doc, ExchangeAssessment2 data, TrafficAndUseReportVariables trafficAndUseReportVariables, int count)
        {
            String owaUse = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "OWA Use", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S31", "OWA Use"));
            String defaultText = "";
            // The default text is empty, so without a custom template the helper below adds
            // nothing between the heading and the table.
            string owaUseSectionText = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "OWA Use", defaultText);

            // Suffix 3 must stay in step with the link created in TableOfContents.
            OfficeWordAPIUtil.AddBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + owaUse, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, owaUseSectionText);
            try
            {
                // Keyed by the UserName found in each logon record, not by the ExchangeUser2
                // object. Records from different users that carry the same UserName merge into one
                // row, and the sorted keys give the table's row order.
                SortedDictionary<string, DateTime> recentOWAUserLogons = new SortedDictionary<string, DateTime>();

                foreach (ExchangeUser2 user in data.users2)
                {
                    // Each logon record is a string-to-string dictionary; records without an
                    // ApplicationId key are ignored.
                    foreach (SortedDictionary<string, string> logStat in user.logonStats)
                    {
                        if (logStat.ContainsKey("ApplicationId"))
                        {
                            // Substring match, so any application id containing "OWA" anywhere
                            // counts. The IndexOf(string) overload compares case-sensitively under
                            // the current culture.
                            if (logStat["ApplicationId"].IndexOf("OWA") >= 0)
                            {
                                // A record with a missing LogonTime or UserName key, or a time the
                                // current culture cannot parse, throws here and is skipped by the
                                // empty catch without affecting other records.
                                try
                                {
                                    
                                    // Parsed with the culture chosen in GenerateDocument, so the
                                    // same text can give a different date or fail depending on
                                    // data.Culture.
                                    DateTime d1 = DateTime.Parse(logStat["LogonTime"]);
                                    string userName = logStat["UserName"] ;

                                    // Keeps only the latest time per user. For logons at 03/01 and
                                    // then 02/15 for the same name, the first is stored and the
                                    // second is ignored because it is not later.
                                    if (recentOWAUserLogons.ContainsKey(userName))
                                    {
                                        if (d1 > recentOWAUserLogons[userName])
                                        {
                                            recentOWAUserLogons[userName] = d1;
                                        }
                                    }
                                    else
                                    {
                                        recentOWAUserLogons.Add(userName, d1);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }                       
                        }
                    }
                }

                // With no matching record the table is replaced by a single "None Detected"
                // paragraph.
                if (recentOWAUserLogons.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                    Table tableOne = OfficeWordAPIUtil.BasicTable();
                    Cell cell1;
                    Cell cell2;
                    cell1 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "User"), HorizontalAlignmentType.Left, true);
                    cell2 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S8", "Logon Time"), HorizontalAlignmentType.Left, true);
                    Row rowOne = new Row();
                    rowOne.Add(cell1);
                    rowOne.Add(cell2);
                    OfficeWordAPIUtil.AddHeaderRowToTable(tableOne, rowOne);


                    // Keys come out in the SortedDictionary's default string order, so rows are
                    // alphabetical by user name.
                    foreach (string key in recentOWAUserLogons.Keys)
                    {
                        DateTime dateTime = recentOWAUserLogons[key];
                        StringBuilder sb = new StringBuilder();


                        cell1 = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Left);
                        // Only the date part is shown, formatted with the current culture's short
                        // date pattern; the time of the logon is dropped.
                        cell2 = OfficeWordAPIUtil.CreateCell(dateTime.ToShortDateString(), HorizontalAlignmentType.Left);
                        Row rowN = new Row();
                        rowN.Add(cell1);
                        rowN.Add(cell2);
                        OfficeWordAPIUtil.AddRowToTable(tableOne, rowN);
                    }

                    doc.Body.Add(tableOne);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "None Detected"), HorizontalAlignmentType.Left);
                }

                // Closing blank paragraph added in both branches, before the page break the caller
                // inserts.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Writes the retention section. It maps each user to the policy on their first mailbox,
        /// then to that policy's tag-links text. Every retention tag is matched against that text,
        /// and the matches are counted by deletion age for a pie chart. A table lists each tag with
        /// the users linked to it.
        /// </summary>
        static public void AddMailboxRetentionPolicyChart(WordDocument doc, ExchangeAssessment2 data, TrafficAndUseReportVariables trafficAndUseReportVariables, int count)
        {
            String mailboxRetentionPolicy = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"));
            string defaultText = "";
            // Empty default, so custom section text only appears when the template supplies it.
            String mailboxRetentionPolicySectionText = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Mailbox Retention Policy", defaultText);

            // Suffix 2 matches the contents link for this section.
            OfficeWordAPIUtil.AddBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + mailboxRetentionPolicy, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, mailboxRetentionPolicySectionText);
            try
            {
                // Four stages of the pipeline: UPN to stripped policy name (sorted by UPN); UPN to
                // tag-links text; deletion-age label to count for the pie chart; tag name to the
                // UPNs linked to it for the table.
                SortedDictionary<string, string> userRetentionPolicyCollection = new SortedDictionary<string, string>();
                Dictionary<string, String> retentionPolicyTagNameAndLinks = new Dictionary<string, string>();
                Dictionary<string, int> countsWithRetentionPolicy = new Dictionary<string, int>();
                Dictionary<string, List<String>> retentionPolicyTags = new Dictionary<string, List<string>>();

                foreach (var user in data.users2)
                {

                    // Users with no mailbox, an empty UserPrincipalName or an empty
                    // RetentionPolicy on their first mailbox never enter the report.
                    if (user.mailboxes.Count < 1)
                        continue;

                    string upn = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "UserPrincipalName", "");
                    if (upn == "")
                        continue;

                    // Only mailboxes[0] is examined; any further mailboxes of the same user are
                    // ignored.
                    string retentionPolicy = ExchangeAssessment2.GetDictionaryValue(user.mailboxes[0], "RetentionPolicy", "");
                    if (retentionPolicy == "")
                        continue;

                    // Drops everything up to and including the first backslash, so "ORG\Default
                    // Policy" becomes "Default Policy"; a name without a backslash is kept as is.
                    int pos = retentionPolicy.IndexOf("\\");
                    if (pos >= 0)
                    {
                        retentionPolicy = retentionPolicy.Substring(pos + 1);
                    }

                    // If the same UPN appears on more than one user, the first one seen keeps its
                    // policy and later ones are skipped.
                    if (!userRetentionPolicyCollection.ContainsKey(upn))
                    {
                        userRetentionPolicyCollection.Add(upn, retentionPolicy);
                    }
                }


                foreach (string upn in userRetentionPolicyCollection.Keys)
                {
                    string retentionPolicy = userRetentionPolicyCollection[upn];
                    // Always true here, because empty policies were skipped above; the check
                    // guards the Identity comparison.
                    if (!String.IsNullOrEmpty(retentionPolicy))
                    {
                        List<SortedDictionary<string, string>> rpList = data.retentionPolicies;
                        foreach (SortedDictionary<string, string> rpDict in rpList)
                        {
                            // Every policy entry must have an Identity key, or the indexer throws
                            // and the outer catch ends the section. The match is an exact,
                            // case-sensitive string comparison against the stripped name.
                            string rpIdentity = rpDict["Identity"];
                            if (rpIdentity == retentionPolicy)
                            {
                                // Dictionary.Add throws on a repeated key. If two policy entries
                                // share the same Identity, the second match for a UPN throws and
                                // the outer catch ends the section before any chart or table is
                                // written.
                                retentionPolicyTagNameAndLinks.Add(upn, rpDict["RetentionPolicyTagLinks"]);
                            }
                        }
                    }
                }

                // Outer loop over tags and inner loop over users, so a tag's user list grows in
                // the enumeration order of retentionPolicyTagNameAndLinks.
                foreach (var retentionPolicyTag in data.retentionPolicyTags)
                {
                    String retentionPolicyTagName = retentionPolicyTag["Name"];

                    foreach (string upn in retentionPolicyTagNameAndLinks.Keys)
                    {

                        String retentionPolicyTagNameAndLink = retentionPolicyTagNameAndLinks[upn];

                        // Plain substring test on the links text. A tag named "Default" also
                        // matches links text that only mentions "Default 1 Year", so one user can
                        // be counted under several tags.
                        if (retentionPolicyTagNameAndLink.Contains(retentionPolicyTagName))
                        {
                            if (retentionPolicyTags.ContainsKey(retentionPolicyTagName))
                            {
                                retentionPolicyTags[retentionPolicyTagName].Add(upn);
                            }
                            else
                            {
                                retentionPolicyTags.Add(retentionPolicyTagName, new List<string>() { upn });
                            }

                            // Read only for matching pairs; a matching tag without an
                            // AgeLimitForRetention key throws and ends the section through the
                            // outer catch.
                            String ageLimitForRetention = retentionPolicyTag["AgeLimitForRetention"];


                            // Label defaults to "No Deletion Policy" and is replaced when the age
                            // text has a day part.
                            String retentionPolicyTagRetentionDays = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S11", "No Deletion Policy");
                            // The text before the first dot is the day count. "30.00:00:00" gives
                            // "30 Day Deletion Policy", while "12:00:00" (no dot) or a dot at
                            // position 0 keeps the default label.
                            int pos = ageLimitForRetention.IndexOf(".");
                            if (pos > 0)
                            {
                                string number = ageLimitForRetention.Substring(0, pos);
                                retentionPolicyTagRetentionDays = number + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S12", "Day Deletion Policy");
                            }

                            // Counts one per matching tag-and-user pair. Two users on a tag with a
                            // 30-day age add 2 to "30 Day Deletion Policy", and one user matching
                            // three tags adds three counts.
                            if (countsWithRetentionPolicy.ContainsKey(retentionPolicyTagRetentionDays))
                            {
                                countsWithRetentionPolicy[retentionPolicyTagRetentionDays]++;
                            }
                            else
                            {
                                countsWithRetentionPolicy.Add(retentionPolicyTagRetentionDays, 1);
                            }
                        }
                    }
                }

                // Chart and table are emitted only if at least one tag matched some user;
                // otherwise a single "None Detected" paragraph is written.
                if (countsWithRetentionPolicy.Count > 0)
                {
                    // Pie slices come from the deletion-age labels, while the table below is keyed
                    // by tag name, so the two can have different rows.
                    System.Drawing.Bitmap chart_image = ChartsAndGraphs.PieChart(countsWithRetentionPolicy, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S13", "Retention Policy"));

                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart_image, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Table tableOne = OfficeWordAPIUtil.BasicTable();
                    Cell cell1;
                    Cell cell2;
                    
                    // The header reuses the S13 "Retention Policy" string that also titles the pie
                    // chart.
                    cell1 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S13", "Retention Policy"), HorizontalAlignmentType.Left, true, false, false, 45);
                    cell2 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S14", "Users"), HorizontalAlignmentType.Left, true);
                    
                    Row rowOne = new Row();
                    rowOne.Add(cell1);
                    rowOne.Add(cell2);

                    OfficeWordAPIUtil.AddHeaderRowToTable(tableOne, rowOne);

                    // One row per tag that matched at least one user.
                    foreach (string key in retentionPolicyTags.Keys)
                    {
                        List<string> usersWithRetention = retentionPolicyTags[key];
                        StringBuilder sb = new StringBuilder();

                        foreach (String user in usersWithRetention)
                        {
                            // Comma-joins the UPNs without a leading separator, e.g. ["a@x",
                            // "b@x"] gives "a@x, b@x".
                            if (sb.Length != 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(user);
                        }
                       
                        cell1 = OfficeWordAPIUtil.CreateCell(key, HorizontalAlignmentType.Left);
                        cell2 = OfficeWordAPIUtil.CreateCell(sb.ToString(), HorizontalAlignmentType.Left);
                        
                        Row rowN = new Row();
                        rowN.Add(cell1);
                        rowN.Add(cell2);
                        OfficeWordAPIUtil.AddRowToTable(tableOne, rowN);
                    }


                    doc.Body.Add(tableOne);
                }
                else
                {
                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.AddParagraph(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S9", "None Detected"), HorizontalAlignmentType.Left);
                }
            
                // Closing blank paragraph in both branches; the page break is added by the caller.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Draws a bar chart of the 25 largest mailboxes, each bar split into used MB and free MB
        /// up to the quota. Chart type and scaling depend on the style's chart quality and on the
        /// reduced-size flag. Nothing is drawn for an empty size dictionary, or when the chart
        /// quality is none of the three values tested.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChart(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, long> mailboxSizeDictionary, Dictionary<string, long> mailboxQuotaDictionary, IReportStyle _reportStyle, bool reduceMailboxSizeVersusQuotaBarChartSize = false)
        {
            if (mailboxSizeDictionary.Count < 1)
                return;

            List<string> sortedMailboxNames = new List<string>();
            List<long> values = new List<long>();

            // Collects each distinct size once, so equal sizes do not produce repeated names in
            // the ordering loop below.
            foreach (string name in mailboxSizeDictionary.Keys)
            {
                if (!values.Contains(mailboxSizeDictionary[name]))
                    values.Add(mailboxSizeDictionary[name]);
            }
            // The descending walk over distinct sizes then picks every name with that size. Sizes
            // {a:5, b:9, c:5} give values [5, 9] and names b, a, c, with ties kept in dictionary
            // enumeration order.
            values.Sort(); // ascending order

            // reverse order
            for (int j = values.Count - 1; j >= 0; j--)
            {
                long m = values[j];
                foreach (string name in mailboxSizeDictionary.Keys)
                {
                    long v1 = mailboxSizeDictionary[name];
                    if (v1 == m)
                    {
                        sortedMailboxNames.Add(name);
                    }
                }
            }


            // One inner list per mailbox holding two values, used MB then free MB, in the same
            // order as sortedMailboxNames.
            List<List<double>> bars = new List<List<double>>();

            foreach (string name in sortedMailboxNames)
            {
                long limit = 0;

                try
                {
                    // A mailbox with no quota entry throws here; the exception is printed and
                    // limit stays 0, so its bar shows no free space.
                    limit = mailboxQuotaDictionary[name];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }


                long used = mailboxSizeDictionary[name];

                double used1mb = 0;
                double freespace = 0;

                if (used > 0)
                {
                    // Dividing by 1048576 (2^20) turns the byte counts into MB, the unit named in
                    // the chart title.
                    used1mb = used / 1048576.0;
                }
                if (limit > 0)
                {
                    // Free space is quota minus used, clamped at zero. With a quota of 2147483648
                    // and 536870912 used, the bar is 512 MB used and 1536 MB free; an over-quota
                    // mailbox gets 0 free.
                    freespace = (limit - used) / 1048576.0;
                    if (freespace < 0)
                        freespace = 0;
                }
                bars.Add(new List<double>() { used1mb, freespace }); //used, then free space
            }

            // This reversal and the next one cancel out, so at the trim below both lists are again
            // in descending size order.
            bars.Reverse();
            sortedMailboxNames.Reverse();

            int maxLimit = 25;

            bars.Reverse();
            sortedMailboxNames.Reverse();
            // Trimming both lists with the same range keeps names and bars paired; since they are
            // descending, the 25 largest mailboxes remain.
            if (bars.Count > maxLimit)
            {
                bars.RemoveRange(maxLimit, bars.Count - maxLimit);
                sortedMailboxNames.RemoveRange(maxLimit, sortedMailboxNames.Count - maxLimit);
            }
            // Final order is ascending, so the largest mailbox is the last entry passed to the
            // chart.
            bars.Reverse();
            sortedMailboxNames.Reverse();

            // The reduced path is chosen by AddMailboxSizeChart when the section has custom text,
            // leaving room on the page for that text.
            if (reduceMailboxSizeVersusQuotaBarChartSize)
            {
                // Legacy quality uses the basic chart and shrinks it to 9/10 of its width and
                // height, e.g. 800x600 becomes 720x540.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilities(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, (bitmap_mailboxSizeQuota_barGraph.Width * 9 / 10 ), (bitmap_mailboxSizeQuota_barGraph.Height * 9 / 10 ), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // legacy chart is much smaller that's why we use different size.
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    // Fixed width of 576 and 3/10 of the bitmap height using integer arithmetic,
                    // e.g. height 1000 gives 300. Each bitmap is disposed once its paragraph has
                    // been built.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 576, bitmap_mailboxSizeQuota_barGraph.Height * 3 / 10, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // large chart, so we scale it down
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 576, bitmap_mailboxSizeQuota_barGraph.Height * 3 / 10, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
            }
            else
            {

                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilities(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, null);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap_mailboxSizeQuota_barGraph, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                      // legacy chart is much smaller that's why we use different size.
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    // Unreduced charts are 640 wide and one third of the bitmap height, with
                    // integer division, e.g. 1000 gives 333.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 640, (int)(bitmap_mailboxSizeQuota_barGraph.Height / 3 ), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // large chart, so we scale it down
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, (int)(640), (int)(bitmap_mailboxSizeQuota_barGraph.Height / 3), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
            }
        }

        /// <summary>
        /// Same ordering, MB conversion and top-25 trim as AddMailboxSizeVersusQuotaBarChart. It
        /// differs only in passing an ExtraChartSettingsReportModernization to every chart call and
        /// in the size of the unreduced Standard2D image.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChartReportModernization(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, long> mailboxSizeDictionary, Dictionary<string, long> mailboxQuotaDictionary, IReportStyle _reportStyle, bool reduceMailboxSizeVersusQuotaBarChartSize = false)
        {
            if (mailboxSizeDictionary.Count < 1)
                return;

            List<string> sortedMailboxNames = new List<string>();
            List<long> values = new List<long>();

            foreach (string name in mailboxSizeDictionary.Keys)
            {
                if (!values.Contains(mailboxSizeDictionary[name]))
                    values.Add(mailboxSizeDictionary[name]);
            }
            values.Sort(); // ascending order

            // reverse order
            for (int j = values.Count - 1; j >= 0; j--)
            {
                long m = values[j];
                foreach (string name in mailboxSizeDictionary.Keys)
                {
                    long v1 = mailboxSizeDictionary[name];
                    if (v1 == m)
                    {
                        sortedMailboxNames.Add(name);
                    }
                }
            }


            List<List<double>> bars = new List<List<double>>();

            foreach (string name in sortedMailboxNames)
            {
                long limit = 0;

                try
                {
                    limit = mailboxQuotaDictionary[name];
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }


                long used = mailboxSizeDictionary[name];

                double used1mb = 0;
                double freespace = 0;

                if (used > 0)
                {
                    used1mb = used / 1048576.0;
                }
                if (limit > 0)
                {
                    freespace = (limit - used) / 1048576.0;
                    if (freespace < 0)
                        freespace = 0;
                }
                bars.Add(new List<double>() { used1mb, freespace }); //used, then free space
            }

            bars.Reverse();
            sortedMailboxNames.Reverse();

            int maxLimit = 25;

            bars.Reverse();
            sortedMailboxNames.Reverse();
            if (bars.Count > maxLimit)
            {
                bars.RemoveRange(maxLimit, bars.Count - maxLimit);
                sortedMailboxNames.RemoveRange(maxLimit, sortedMailboxNames.Count - maxLimit);
            }
            bars.Reverse();
            sortedMailboxNames.Reverse();

            // One settings object is shared by all six chart branches below.
            ExtraChartSettingsReportModernization eSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);

            if (reduceMailboxSizeVersusQuotaBarChartSize)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilities(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, eSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, (bitmap_mailboxSizeQuota_barGraph.Width * 9 / 10), (bitmap_mailboxSizeQuota_barGraph.Height * 9 / 10), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // legacy chart is much smaller that's why we use different size.
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, false, new ChartSettings(_reportStyle.GetAlphaValue()), eSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 576, bitmap_mailboxSizeQuota_barGraph.Height * 3 / 10, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // large chart, so we scale it down
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, true, new ChartSettings(_reportStyle.GetAlphaValue()), eSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 576, bitmap_mailboxSizeQuota_barGraph.Height * 3 / 10, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
            }
            else
            {

                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilities(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, eSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap_mailboxSizeQuota_barGraph, HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // legacy chart is much smaller that's why we use different size.
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, false, new ChartSettings(_reportStyle.GetAlphaValue()), eSettings);
                    // Height / 3 is integer division before the double multiply, so a 1000-pixel
                    // bitmap gives 333 * 0.85 = 283.05, truncated to 283, at a width of 544.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, (int)(544), (int)(bitmap_mailboxSizeQuota_barGraph.Height / 3 * 0.85), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // large chart, so we scale it down
                    System.Drawing.Bitmap bitmap_mailboxSizeQuota_barGraph = ChartsAndGraphs.Security_ExternalVulnerabilitiesBigger(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S17", "Top") + " " + maxLimit + " " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", bars, sortedMailboxNames, true, new ChartSettings(_reportStyle.GetAlphaValue()), eSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitmap_mailboxSizeQuota_barGraph, 640, (int)(bitmap_mailboxSizeQuota_barGraph.Height / 3), HorizontalAlignmentType.Center));
                    bitmap_mailboxSizeQuota_barGraph.Dispose();
                }
            }
        }

        /// <summary>
        /// Writes the mailbox size section: bookmark, numbered heading, optional custom text, then
        /// the top-25 bar chart and a table of every mailbox. The table rows are in descending size
        /// order with quota, used and free values in MB and as percentages.
        /// </summary>
        static public void AddMailboxSizeChart(WordDocument doc, ExchangeAssessment2 data, IReportStyle _reportStyle, TrafficAndUseReportVariables trafficAndUseReportVariables, int count)
        {
            String mailboxSizeVersusQuotaTitle = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionTitle(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota", NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"));
            string defaultText = "";
            string mailboxSizeVersusQuotaSectionText = NetworkAssessment.Util.CustomReports.CustomReportHelperNA.GetCustomOrOriginalSectionText(trafficAndUseReportVariables.customReportTemplate, "Mailbox Size versus Quota", defaultText);

            bool isCustom = false;
            // Non-empty custom text switches the bar chart to its reduced size so the text and the
            // chart share the page.
            if (!String.IsNullOrEmpty(mailboxSizeVersusQuotaSectionText))
            {
                isCustom = true;
            }

            // Suffix 1 matches the contents link for this section.
            OfficeWordAPIUtil.AddBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + mailboxSizeVersusQuotaTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, mailboxSizeVersusQuotaSectionText);

            try
            {
                Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();

                Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();

                Dictionary<string, SortedDictionary<string, string>> adInfoDictionary = new Dictionary<string, SortedDictionary<string, string>>();

                Dictionary<string, string> userMailboxBackLink = new Dictionary<string, string>();

                // Fills all four dictionaries through ref parameters. Only the size, quota and AD
                // info maps are used below; names present in the size map drive both the chart and
                // the table.
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref adInfoDictionary, ref userMailboxBackLink);

                if (isCustom)
                {
                    AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary, _reportStyle, true);
                }
                else
                {
                    AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary, _reportStyle, false);
                }

                // Same descending ordering as the bar chart, but without the 25-entry limit, so
                // the table lists every mailbox in the size dictionary.
                List<string> sortedMailboxNames = new List<string>();
                List<long> values = new List<long>();

                foreach (string name in mailboxSizeDictionary.Keys)
                {
                    long m = mailboxSizeDictionary[name];
                    if (!values.Contains(m))
                        values.Add(m);
                }

                values.Sort(); // ascending order

                for (int j = values.Count - 1; j >= 0; j--)
                {
                    long m = values[j];
                    foreach (string name in mailboxSizeDictionary.Keys)
                    {
                        long v1 = mailboxSizeDictionary[name];
                        if (v1 == m)
                            sortedMailboxNames.Add(name);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                Table tableOne = OfficeWordAPIUtil.BasicTable();
                Cell cell1;
                Cell cell2;
                Cell cell3;
                Cell cell4;
                Cell cell5;
                Cell cell6;
                Cell cell7;

                // Seven header columns, matching the seven cells added to each data row below.
                cell1 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S7", "User"), HorizontalAlignmentType.Left, true, false, false, 15);
                cell2 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S18", "Full name"), HorizontalAlignmentType.Left, true, false, false, 15);
                cell3 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S19", "Quota") +" (MB)" , HorizontalAlignmentType.Left, true, false, false, 15);
                cell4 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Used") + " (MB)", HorizontalAlignmentType.Left, true, false, false, 15);
                cell5 = OfficeWordAPIUtil.CreateCell("% " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S20", "Used"), HorizontalAlignmentType.Left, true, false, false, 15);
                cell6 = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Free"), HorizontalAlignmentType.Left, true, false, false, 15);
                cell7 = OfficeWordAPIUtil.CreateCell("% " + NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S23", "Free"), HorizontalAlignmentType.Left, true, false, false, 15);

                Row rowOne = new Row();
                rowOne.Add(cell1);
                rowOne.Add(cell2);
                rowOne.Add(cell3);
                rowOne.Add(cell4);
                rowOne.Add(cell5);
                rowOne.Add(cell6);
                rowOne.Add(cell7);
                OfficeWordAPIUtil.AddHeaderRowToTable(tableOne, rowOne);

                foreach (string name in sortedMailboxNames)
                {
                    try
                    {
                        string upn = name;
                        string fullName = string.Empty;
                        // Full name is "FirstName LastName" from the AD info. A missing user or
                        // missing key leaves it empty and the row is still written.
                        try
                        {
                            fullName = adInfoDictionary[name]["FirstName"]+" "+ adInfoDictionary[name]["LastName"];                    
                        }
                        catch (Exception)
                        {                               
                        }

                        // A mailbox with no quota entry throws here; the per-row catch prints the
                        // error and the row is left out, while the chart still shows that mailbox.
                        long quota = mailboxQuotaDictionary[name];
                        long used = mailboxSizeDictionary[name];
                        double used1mb = used / 1048576.0;

                        // Defaults used when quota is zero or negative: quota and free read
                        // "Unlimited" and both percentages read "N/A".
                        string strQuota = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Unlimited");
                        string strFree = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S25", "Unlimited");
                        string strUsedPer = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "N/A");
                        string strFreePer = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S26", "N/A");

                        if (quota > 0)
                        {
                            double quotaMB = quota / 1048576.0;
                            strQuota = quotaMB.ToString("F");
                            // Unlike the chart, free space is not clamped, so an over-quota
                            // mailbox shows a negative free value and a used percentage above 100.
                            strFree = (quotaMB - used1mb).ToString("F");
                            double upper = (double)used;
                            double lower = (double)quota;
                            // Example: quota 2147483648 and used 536870912 give "2048.00" quota,
                            // "512.00" used, 25.00% used, "1536.00" free and 75.00% free. "F" uses
                            // the current culture's decimal digits and separator, so en-US shows
                            // two decimals with a dot.
                            double dperUsed = (upper / lower) * 100.0;
                            strUsedPer = dperUsed.ToString("F");
                            strFreePer = (100.0 - dperUsed).ToString("F");
                        }

                        cell1 = OfficeWordAPIUtil.CreateCell(upn, HorizontalAlignmentType.Left, false, false, false, 15);
                        cell2 = OfficeWordAPIUtil.CreateCell(fullName, HorizontalAlignmentType.Left, false, false, false, 15);
                        cell3 = OfficeWordAPIUtil.CreateCell(strQuota, HorizontalAlignmentType.Left, false, false, false, 15);
                        cell4 = OfficeWordAPIUtil.CreateCell(used1mb.ToString("F"), HorizontalAlignmentType.Left, false, false, false, 15);
                        cell5 = OfficeWordAPIUtil.CreateCell(strUsedPer, HorizontalAlignmentType.Left, false, false, false, 15);
                        cell6 = OfficeWordAPIUtil.CreateCell(strFree, HorizontalAlignmentType.Left, false, false, false, 15);
                        cell7 = OfficeWordAPIUtil.CreateCell(strFreePer, HorizontalAlignmentType.Left, false, false, false, 15);

                        Row rowN = new Row();                        
                        rowN.Add(cell1);
                        rowN.Add(cell2);
                        rowN.Add(cell3);
                        rowN.Add(cell4);
                        rowN.Add(cell5);
                        rowN.Add(cell6);
                        rowN.Add(cell7);
                        OfficeWordAPIUtil.AddRowToTable(tableOne, rowN);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                }
                // The table is added even when every data row failed, leaving only the header row.
                doc.Body.Add(tableOne);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
