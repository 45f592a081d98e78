/*
 * Builds a landscape Word report on Exchange traffic and use from an ExchangeAssessment2 snapshot,
 * with a cover, a table of contents and three numbered sections: mailbox size against quota,
 * retention policy coverage and the last OWA logon per user. GenerateDocumentBytes and
 * GenerateFile only choose the output stream, while GenerateDocument sets the thread culture from
 * the data, lays out the pages and calls the three section writers in order. Each section writer
 * adds a bookmark whose name must match the hyperlink written into the table of contents. Sections
 * build their tables from dictionaries of raw string fields, and charts are drawn with MindFusion
 * into bitmaps that are embedded as images. An error inside a section is printed to the console
 * and the rest of the document is still produced.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using System.Drawing;
using Independentsoft.Office.Word.Tables;
using System.IO;

using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.style;
using MindFusion.Common;
using System.Globalization;
using System.Threading;
using Independentsoft.Office;
using System.Drawing.Imaging;
using NetworkAssessment.IL8N;
using NetworkAssessment.Exchange2.Reports;
using Color = System.Drawing.Color;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;

namespace NetworkAssessment.Exchange2.Reports
{
    /// <summary>
    /// All members are static, so there is no per-report instance; the style passed to
    /// GenerateDocument is kept in a static field while the document is built.
    /// </summary>
    public class TrafficAndUseReport2
    {

        /// <summary>
        /// Replaced at the start of every GenerateDocument call and then used for page size,
        /// headers, footers and cover; being static, the value is shared by all calls.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle = null;
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup here, together with a key such as
        /// "S5" and English text; the same key is reused wherever the same label appears, so
        /// headings and table-of-contents entries stay in step.
        /// </summary>
        private static string category = "Traffic And Use Report";

        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(0x59, 0x59, 0x59));
        /// <summary>
        /// Font name used for paragraphs, tables and charts throughout the report, and read by the
        /// static chart fonts further down.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;

        /// <summary>
        /// Renders into a MemoryStream and returns its contents. GenerateDocument catches its own
        /// exceptions, so a failure before saving gives an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateDocumentBytes(NetworkAssessment.style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream outStream = new MemoryStream();

            GenerateDocument(reportStyle, outStream, data);

            return outStream.ToArray();
        }

        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one; the using block closes it
        /// even when nothing was saved, which can leave an empty file behind.
        /// </summary>
        public static void GenerateFile(string fileName, NetworkAssessment.style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(reportStyle, outStream, data);
            }
        }

        /// <summary>
        /// Order matters: the culture is switched before any text is produced, because
        /// DateTime.Parse in the OWA section and every number and date format read CurrentCulture;
        /// the style is set up before headers and cover are added; and the sections follow the
        /// table of contents that links to their bookmarks.
        /// </summary>
        public static void GenerateDocument(NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Saved so the caller's culture can be put back at the end; the catch below takes
            // every exception, so the restore line runs after both success and a caught failure.
            System.Globalization.CultureInfo oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            // These values are written into the style object the caller passed in, so the caller
            // sees them changed after the call.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {
                // An empty or null Culture falls back to en-US; a name CultureInfo does not
                // recognise throws, which ends in the catch with no document saved.
                if (String.IsNullOrEmpty(data.Culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);
                }

                WordDocument doc = new WordDocument();

                // Margins come from a shared utility and the page size from the style's landscape
                // size, matching IsLandscape set above.
                Independentsoft.Office.Word.Sections.PageMargins margins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();

                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                // Runs before any paragraph that names a style such as Heading11 is added.
                StandardStyles.CreateStyles(doc);
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Traffic and Use Report") };
                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Traffic and Use Report"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);
                OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading11", _defaultFontName);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);


                // Each entry links to a bookmark named by a localized prefix plus the section
                // number, e.g. the prefix "MailboxSize." and 1 give "MailboxSize.1".
                // AddMailboxSizeChart, AddMailboxRetentionPolicyChart and AddOWAUse build the same
                // names, so a changed key, prefix or number must be changed there too. tocOrder
                // supplies the "1 - " style label; the section headings write the same numbers as
                // literals.
                int tocOrder = 1;
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota") + " ", tocOrder + " - ", doc);
                tocOrder++;
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"), tocOrder + " - ", doc);
                tocOrder++;
                OfficeApiUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, IL8NHelper._getstring(category, "S31", "OWA Use"), tocOrder + " - ", doc);
                tocOrder++;

                OfficeApiUtil.AddPageBreak(doc);
                // Sections are written in the same order as the table of contents, each after a
                // page break.
                AddMailboxSizeChart(doc, data);

                OfficeApiUtil.AddPageBreak(doc);
                AddMailboxRetentionPolicyChart(doc, data);

                OfficeApiUtil.AddPageBreak(doc);
                AddOWAUse(doc, data);

                // Saving happens only when every step above returned; the section methods catch
                // their own errors, so a failing section still leaves the rest of the document
                // saved.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The failure is only printed; the caller gets no exception, only empty or missing
                // output.
                System.Console.WriteLine(e);

            }
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;

        }


        /// <summary>
        /// Lists, for each user name found in OWA logon statistics, the latest logon date. Entries
        /// come from every user's logonStats; only those whose ApplicationId contains "OWA" (a
        /// case-sensitive search) count, and entries without an ApplicationId are skipped. Rows are
        /// keyed by the UserName field of each entry, not by the owning user, and the
        /// SortedDictionary puts them in name order.
        /// </summary>
        public static void AddOWAUse(WordDocument doc, ExchangeAssessment2 data)
        {
            // This bookmark name must equal the one linked from the table of contents as entry 3.
            OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S30", "OwaUse.") + 3, doc);
            OfficeApiUtil.AddParagraph(doc, "3 - " + IL8NHelper._getstring(category, "S31", "OWA Use"), "Heading11", _defaultFontName);
            try
            {
                //get last logon stat
                SortedDictionary<string, DateTime> userLastLogonTimes = new SortedDictionary<string, DateTime>();
                foreach (ExchangeUser2 user in data.users2)
                {
                    foreach (SortedDictionary<string, string> logonStat in user.logonStats)
                    {
                        if (logonStat.ContainsKey("ApplicationId"))
                        {
                            if (logonStat["ApplicationId"].IndexOf("OWA") < 0)
                            {
                                continue;
                            }
                            try
                            {
                                // LogonTime is parsed with the thread culture set in
                                // GenerateDocument; text that fails to parse, or a missing
                                // LogonTime or UserName key, throws, and the empty catch drops
                                // only that entry.
                                DateTime logonDate = DateTime.Parse(logonStat["LogonTime"]);
                                string userName = logonStat["UserName"];

                                // Keeps the later of the stored and new time, so for logons at
                                // 09:00 and 14:00 on one day the 14:00 one stays; an equal time
                                // changes nothing.
                                if (userLastLogonTimes.ContainsKey(userName))
                                {
                                    if (logonDate > userLastLogonTimes[userName])
                                    {
                                        userLastLogonTimes[userName] = logonDate;
                                    }
                                }
                                else
                                {
                                    userLastLogonTimes.Add(userName, logonDate);
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                // When no OWA logon was found, the section shows "None Detected" instead of an
                // empty table.
                if (userLastLogonTimes.Count > 0)
                {
                    Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
                    table.CellBottomMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellTopMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellRightMargin = new Width(TableWidthUnit.Point, 50);

                    // The header row is added first so that SetRowColor on row index 0 shades it;
                    // both columns get a width of 50.
                    OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S7", "User"), IL8NHelper._getstring(category, "S8", "Logon Time") },
                        HorizontalAlignmentType.Left,
                        _defaultFontName, 18, true, false, new int[] { 50, 50 }, ShadingPattern.None);

                    foreach (string userName in userLastLogonTimes.Keys)
                    {
                        DateTime logonTime = userLastLogonTimes[userName];
                        StringBuilder sb = new StringBuilder();

                        // Only the date part is shown, in the culture's short date pattern, so the
                        // time of the last logon is not printed.
                        OfficeApiUtil.AddRowToTable(table,
                            new string[] { userName, logonTime.ToShortDateString() },
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 18, false, false, new int[] { 50, 50 }, ShadingPattern.None);
                    }
                    // Width is set after all rows exist; row 0, the header, is then shaded light
                    // gray.
                    table.Width = new Width(TableWidthUnit.Percent, 100);
                    OfficeApiUtil.SetRowColor(table, 0, System.Drawing.Color.LightGray);

                    doc.Body.Add(table);
                }
                else
                {
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "None Detected"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
                }
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

            }
            catch (Exception e)
            {
                System.Console.WriteLine(e);

            }
        }
        /// <summary>
        /// Works in three passes: map each user's principal name to the retention policy on their
        /// first mailbox, map that to the policy's RetentionPolicyTagLinks text from
        /// data.retentionPolicies, then test each tag in data.retentionPolicyTags against that
        /// text. The output is a pie chart of matches by deletion age and a table of tag names with
        /// their users.
        /// </summary>
        public static void AddMailboxRetentionPolicyChart(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "MailboxRetentionPolicy.") + 2, doc);
            OfficeApiUtil.AddParagraph(doc, "2 - " + IL8NHelper._getstring(category, "S6", "Mailbox Retention Policy"), "Heading11", _defaultFontName);
            try
            {
                // userUAndMBPolicy maps principal name to policy name; mbPolicyUserPolicy maps
                // principal name to tag link text; policyCounts maps a deletion-age label to its
                // number of user-tag matches; policyUsers maps a tag name to the matched principal
                // names.
                SortedDictionary<string, string> userUAndMBPolicy = new SortedDictionary<string, string>();
                Dictionary<string, string> mbPolicyUserPolicy = new Dictionary<string, string>();
                Dictionary<string, int> policyCounts = new Dictionary<string, int>();
                Dictionary<string, List<string>> policyUsers = new Dictionary<string, List<string>>();
                foreach (ExchangeUser2 user in data.users2)
                {
                    // Users without a mailbox, without a UserPrincipalName or with no
                    // RetentionPolicy on their first mailbox are left out; only mailboxes[0] is
                    // read.
                    if (user.mailboxes.Count < 1)
                    {
                        continue;
                    }
                    string email = ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "UserPrincipalName", "");
                    if (email == "")
                    {
                        continue;
                    }
                    SortedDictionary<string, string> indMailbox = user.mailboxes[0];
                    string policy = ExchangeAssessment2.GetDictionaryValue(indMailbox, "RetentionPolicy", "");
                    if (policy == "")
                    {
                        continue;
                    }
                    // Keeps the text after the first backslash, so "ORG\Default Policy" becomes
                    // "Default Policy" before it is compared with Identity below; a name without a
                    // backslash is kept whole.
                    int pos = policy.IndexOf("\\");
                    if (pos >= 0)
                    {
                        policy = policy.Substring(pos + 1);
                    }
                    // A principal name seen again keeps the policy it got first.
                    if (!userUAndMBPolicy.ContainsKey(email))
                    {
                        userUAndMBPolicy.Add(email, policy);
                    }
                }
                foreach (string email in userUAndMBPolicy.Keys)
                {
                    string mbRetentionPolicy = userUAndMBPolicy[email];
                    if (!String.IsNullOrEmpty(mbRetentionPolicy))
                    {
                        List<SortedDictionary<string, string>> retentionPolicies = data.retentionPolicies;
                        foreach (SortedDictionary<string, string> retentionPolicy in retentionPolicies)
                        {
                            // Identity must equal the stripped policy name exactly, case included.
                            // If two retention policies share an Identity, the second Add for the
                            // same user throws and the outer catch ends the section; a policy
                            // record without an Identity key throws the same way.
                            string identity = retentionPolicy["Identity"];
                            if (identity == mbRetentionPolicy)
                            {
                                mbPolicyUserPolicy.Add(email, retentionPolicy["RetentionPolicyTagLinks"]);
                            }
                        }
                    }
                }
                // A tag matches a user when its Name occurs anywhere in the user's tag link text,
                // a substring test on the whole text rather than a parse of it. Each match adds
                // the user to that tag's list and one to the count for the tag's deletion age, so
                // a user linked to three tags counts three times in the chart.
                foreach (SortedDictionary<string, string> policyTag in data.retentionPolicyTags)
                {
                    string policyTagName = policyTag["Name"];
                    foreach (string email in mbPolicyUserPolicy.Keys)
                    {
                        string userPolicy = mbPolicyUserPolicy[email];
                        if (userPolicy.Contains(policyTagName))
                        {
                            if (policyUsers.ContainsKey(policyTagName))
                            {
                                policyUsers[policyTagName].Add(email);
                            }
                            else
                            {
                                policyUsers.Add(policyTagName, new List<string>() { email });
                            }
                            // AgeLimitForRetention is read as text and cut at the first dot:
                            // "30.00:00:00" gives "30 Day Deletion Policy". Text with no dot, or
                            // starting with one, keeps "No Deletion Policy"; a tag without this
                            // key throws into the outer catch.
                            string policyTagAge = policyTag["AgeLimitForRetention"];
                            string policyDeletion = IL8NHelper._getstring(category, "S11", "No Deletion Policy");
                            int pos = policyTagAge.IndexOf(".");
                            if (pos > 0)
                            {
                                string days = policyTagAge.Substring(0, pos);
                                policyDeletion = days + " " + IL8NHelper._getstring(category, "S12", "Day Deletion Policy");
                            }
                            if (policyCounts.ContainsKey(policyDeletion))
                            {
                                policyCounts[policyDeletion]++;
                            }
                            else
                            {
                                policyCounts.Add(policyDeletion, 1);
                            }
                        }
                    }
                }


                // policyCounts and policyUsers are filled together, so a non-empty count means the
                // table gets rows as well. GetPieChart draws at twice 640 by 192 and the image is
                // placed at 640 by 192.
                if (policyCounts.Count > 0)
                {
                    int _width = 640;
                    int _height = 192;
                    doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(GetPieChart(policyCounts, _width, _height), _width, _height, HorizontalAlignmentType.Center));

                    Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
                    table.CellBottomMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellTopMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                    table.CellRightMargin = new Width(TableWidthUnit.Point, 50);

                    Row row = OfficeApiUtil.AddRowToTable(
                        table,
                        new string[] {
                            IL8NHelper._getstring(category, "S13", "Retention Policy"),
                            IL8NHelper._getstring(category, "S14", "Users")
                        },
                        HorizontalAlignmentType.Left,
                        _defaultFontName, 18, true, false, new int[] { 50, 50 },
                        ShadingPattern.None);
                    row.Header = Independentsoft.Office.ExtendedBoolean.False;
                    // Each tag name gets one row, with its users joined by a comma and a space in
                    // the order they matched.
                    foreach (string policyName in policyUsers.Keys)
                    {
                        List<string> emails = policyUsers[policyName];
                        StringBuilder sb = new StringBuilder();
                        foreach (string email in emails)
                        {
                            if (sb.Length > 0)
                            {
                                sb.Append(", ");
                            }
                            sb.Append(email);
                        }
                        row = OfficeApiUtil.AddRowToTable(
                            table,
                            new String[] {
                            policyName,
                            sb.ToString()
                        }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 18, false, false, new int[] { 50, 50 },
                        ShadingPattern.None);
                    }
                    table.Width = new Width(TableWidthUnit.Percent, 100);
                    OfficeApiUtil.SetRowColor(table, 0, System.Drawing.Color.LightGray);
                    doc.Body.Add(table);

                }
                else
                {
                    // Same fallback text as the OWA section when no tag matched any user.
                    OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "None Detected"), HorizontalAlignmentType.Left, _defaultFontName, 20, false, true);
                }
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Draws a stacked horizontal bar chart of the 25 largest mailboxes, each bar split into
        /// used space and remaining quota in MB. Names are ordered by taking each distinct size
        /// from largest to smallest and collecting every user with that size, so equal sizes stay
        /// together in dictionary order. Returns without adding anything when no sizes were
        /// collected, which also keeps GetStackedBarChart from receiving an empty list.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChart(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, long> mailboxSizeDictionary, Dictionary<string, long> mailboxQuotaDictionary)
        {
            if (mailboxSizeDictionary.Count < 1) return;
            List<string> sortedNames = new List<string>();
            List<long> sortedValues = new List<long>();
            foreach (string user in mailboxSizeDictionary.Keys)
            {
                if (!sortedValues.Contains(mailboxSizeDictionary[user])) sortedValues.Add(mailboxSizeDictionary[user]);
            }
            sortedValues.Sort();
            for (int i = sortedValues.Count - 1; i >= 0; i--)
            {
                long value = sortedValues[i];
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    long compValue = mailboxSizeDictionary[user];
                    if (compValue == value)
                    {
                        sortedNames.Add(user);
                    }
                }
            }

            // Sizes and quotas are bytes; dividing by 1024*1024 gives MB. Example: 524,288,000
            // bytes used of a 1,073,741,824-byte quota gives [500, 524]. A user with no quota
            // entry throws inside the try, is printed and keeps quota 0, so free stays 0 and the
            // bar shows only used space; a mailbox over its quota gives a negative free value.
            List<List<double>> dataPoints = new List<List<double>>();
            foreach (string user in sortedNames)
            {
                long mailboxQuota = 0;
                try
                {
                    mailboxQuota = mailboxQuotaDictionary[user];
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                long mailboxSize = mailboxSizeDictionary[user];
                double sizeValue = 0.0;
                double freevalue = 0.0;
                if (mailboxSize > 0) { sizeValue = 1.0 * mailboxSize / (1024 * 1024); }
                if (mailboxQuota > 0)
                {
                    freevalue = 1.0 * (mailboxQuota - mailboxSize) / (1024 * 1024);
                }
                dataPoints.Add(new List<double>() { sizeValue, freevalue });
            }
            dataPoints.Reverse();
            sortedNames.Reverse();

            int maxDataPoints = 25;
            dataPoints.Reverse();
            sortedNames.Reverse();

            // The lists are still largest first here, so cutting after index 24 keeps the 25
            // largest; the reversal afterwards leaves them smallest first for the chart.
            if (dataPoints.Count > maxDataPoints)
            {
                dataPoints.RemoveRange(maxDataPoints, dataPoints.Count - maxDataPoints);
                sortedNames.RemoveRange(maxDataPoints, sortedNames.Count - maxDataPoints);
            }
            dataPoints.Reverse();
            sortedNames.Reverse();

            // The title reads "Top 25" whatever the number of bars, and "MB" in it may become "KB"
            // inside GetStackedBarChart.
            doc.Body.Add(OfficeApiUtil.GetParagraphFromImage(GetStackedBarChart(IL8NHelper._getstring(category, "S17", "Top") + " " + maxDataPoints + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", dataPoints, sortedNames),
                HorizontalAlignmentType.Center));
        }
        /// <summary>
        /// Builds the same ordered, capped data as AddMailboxSizeVersusQuotaBarChart, but draws it
        /// with ChartsAndGraphs.Security_ExternalVulnerabilities and left-aligns the image.
        /// </summary>
        public static void AddMailboxSizeVersusQuotaBarChart2(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, long> mailboxSizeDictionary, Dictionary<string, long> mailboxQuotaDictionary)
        {
            if (mailboxSizeDictionary.Count < 1) return;
            List<string> sortedNames = new List<string>();
            List<long> sortedValues = new List<long>();
            foreach (string user in mailboxSizeDictionary.Keys)
            {
                if (!sortedValues.Contains(mailboxSizeDictionary[user])) sortedValues.Add(mailboxSizeDictionary[user]);
            }
            sortedValues.Sort();
            for (int i = sortedValues.Count - 1; i >= 0; i--)
            {
                long value = sortedValues[i];
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    long compValue = mailboxSizeDictionary[user];
                    if (compValue == value)
                    {
                        sortedNames.Add(user);
                    }
                }
            }

            List<List<double>> dataPoints = new List<List<double>>();
            foreach (string user in sortedNames)
            {
                long mailboxQuota = 0;
                try
                {
                    mailboxQuota = mailboxQuotaDictionary[user];
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
                long mailboxSize = mailboxSizeDictionary[user];
                double sizeValue = 0.0;
                double freevalue = 0.0;
                if (mailboxSize > 0) { sizeValue = 1.0 * mailboxSize / (1024 * 1024); }
                if (mailboxQuota > 0)
                {
                    freevalue = 1.0 * (mailboxQuota - mailboxSize) / (1024 * 1024);
                }
                dataPoints.Add(new List<double>() { sizeValue, freevalue });
            }
            dataPoints.Reverse();
            sortedNames.Reverse();

            int maxDataPoints = 25;
            dataPoints.Reverse();
            sortedNames.Reverse();

            if (dataPoints.Count > maxDataPoints)
            {
                dataPoints.RemoveRange(maxDataPoints, dataPoints.Count - maxDataPoints);
                sortedNames.RemoveRange(maxDataPoints, sortedNames.Count - maxDataPoints);
            }
            dataPoints.Reverse();
            sortedNames.Reverse();
            Image img = ChartsAndGraphs.Security_ExternalVulnerabilities(IL8NHelper._getstring(category, "S17", "Top") + " " + maxDataPoints + " " + IL8NHelper._getstring(category, "S15", "Mailbox Sizes") + " (MB)", dataPoints, sortedNames, null);
            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage((System.Drawing.Image)img, HorizontalAlignmentType.Left));

        }
        /// <summary>
        /// Writes section 1: the bar chart of the largest mailboxes, then a seven-column table of
        /// every user with a size, not only the top 25, ordered largest first. Sizes, quotas and
        /// store principal records come from ExchangeReportLogic2.GetQuotaDictionaries and are
        /// looked up by the same user key.
        /// </summary>
        public static void AddMailboxSizeChart(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeApiUtil.AddBookmark(IL8NHelper._getstring(category, "S29", "MailboxSize.") + 1, doc);
            OfficeApiUtil.AddParagraph(doc, "1 - " + IL8NHelper._getstring(category, "S5", "Mailbox Size versus Quota"), "Heading11", _defaultFontName);
            try
            {
                Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
                Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
                Dictionary<string, SortedDictionary<string, string>> storePrincipalDictionary = new Dictionary<string, SortedDictionary<string, string>>();
                Dictionary<string, string> userStoreDictionary = new Dictionary<string, string>();
                // The four dictionaries are created here and filled by the call through ref; only
                // sizes and quotas go on to the chart.
                ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref storePrincipalDictionary, ref userStoreDictionary);
                AddMailboxSizeVersusQuotaBarChart(doc, data, mailboxSizeDictionary, mailboxQuotaDictionary);
                // Recomputes the chart's largest-first order for the table, with ties in
                // dictionary order.
                List<string> sortedNames = new List<string>();
                List<long> sortedValues = new List<long>();
                foreach (string user in mailboxSizeDictionary.Keys)
                {
                    long val = mailboxSizeDictionary[user];
                    if (!sortedValues.Contains(val)) sortedValues.Add(val);
                }
                sortedValues.Sort();
                for (int i = sortedValues.Count - 1; i >= 0; i--)
                {
                    long value = sortedValues[i];
                    foreach (string user in mailboxSizeDictionary.Keys)
                    {
                        long compValue = mailboxSizeDictionary[user];
                        if (value == compValue) sortedNames.Add(user);
                    }
                }

                OfficeApiUtil.AddEmptyParagraph(doc, 2);

                Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(StandardBorderStyle.SingleLine);
                table.CellBottomMargin = new Width(TableWidthUnit.Point, 50);
                table.CellTopMargin = new Width(TableWidthUnit.Point, 50);
                table.CellLeftMargin = new Width(TableWidthUnit.Point, 50);
                table.CellRightMargin = new Width(TableWidthUnit.Point, 50);
                Row row = OfficeApiUtil.AddRowToTable(
                    table,
                    new string[] { IL8NHelper._getstring(category, "S7", "User"), IL8NHelper._getstring(category, "S18", "Full name"),
                        IL8NHelper._getstring(category, "S19", "Quota") + " (MB)",
                        IL8NHelper._getstring(category, "S20", "Used") + " (MB)",
                        "% " + IL8NHelper._getstring(category, "S20", "Used"),
                        IL8NHelper._getstring(category, "S23", "Free"),
                        "% " + IL8NHelper._getstring(category, "S23", "Free") },
                    HorizontalAlignmentType.Left,
                    _defaultFontName, 18, true, false, new int[] { 15, 15, 15, 15, 15, 15, 15 }, ShadingPattern.None);
                row.Header = Independentsoft.Office.ExtendedBoolean.False;
                foreach (string email in sortedNames)
                {
                    try
                    {
                        // Each row is built in its own try, so a user missing from the quota
                        // dictionary throws, is printed and gets no row while the others continue.
                        // A missing store principal, FirstName or LastName only leaves the full
                        // name blank.
                        string name = email;
                        string displayName = String.Empty;
                        try
                        {
                            displayName = storePrincipalDictionary[email]["FirstName"] + " " + storePrincipalDictionary[email]["LastName"];
                        }
                        catch (Exception e)
                        {
                        }

                        long mailboxQuota = mailboxQuotaDictionary[email];
                        long mailboxSize = mailboxSizeDictionary[email];

                        double sizeValue = 1.0 * mailboxSize / (1024 * 1024);

                        string quota = IL8NHelper._getstring(category, "S25", "Unlimited");
                        string free = IL8NHelper._getstring(category, "S25", "Unlimited");
                        string percentUsed = IL8NHelper._getstring(category, "S26", "N/A");
                        string percentFree = IL8NHelper._getstring(category, "S26", "N/A");
                        // A quota of zero or less shows "Unlimited" with "N/A" percentages.
                        // Example: 500 MB used of 1024 MB gives quota 1024.00, used 500.00, 48.83
                        // % used, free 524.00 and 51.17 % free. "F" follows the current culture's
                        // decimal digits and separator; over quota, free and % free turn negative.
                        if (mailboxQuota > 0)
                        {
                            double quotaValue = 1.0 * mailboxQuota / (1024 * 1024);
                            quota = quotaValue.ToString("F");
                            free = (quotaValue - sizeValue).ToString("F");
                            double percentValue = (double)((double)((double)mailboxSize / (double)mailboxQuota) * 100);
                            percentUsed = percentValue.ToString("F");
                            percentFree = ((double)100.0 - percentValue).ToString("F");
                        }
                        OfficeApiUtil.AddRowToTable(table,
                            new string[] { name, displayName, quota, (sizeValue).ToString("F"), percentUsed, free, percentFree},
                        new HorizontalAlignmentType[] { HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left, HorizontalAlignmentType.Left, HorizontalAlignmentType.Left },
                        _defaultFontName, 18, false, false, new int[] { 15, 15, 15, 15, 15, 15, 15 }, ShadingPattern.None);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);

                    }
                }
                table.Width = new Width(TableWidthUnit.Percent, 100);
                OfficeApiUtil.SetRowColor(table, 0, System.Drawing.Color.LightGray);
                doc.Body.Add(table);
                OfficeApiUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);

            }
        }
        /// <summary>
        /// Shared by every chart drawn here; they depend on _defaultFontName already holding its
        /// value, which holds because static field initializers run in declaration order and it is
        /// declared above.
        /// </summary>
        public static Font chartFont = new Font((_defaultFontName), 18.0f);
        public static Font chartTitleFont = new Font((_defaultFontName), 36.0f);
        /// <summary>
        /// Turns rows of [used, free] into a two-series stacked horizontal bar chart with
        /// seriesNames as the Y labels, and returns a bitmap at half the chart size. dataPoints
        /// must not be empty, since totals.Max() throws on an empty list. Names beyond 50 are
        /// removed from the caller's own list.
        /// </summary>
        public static Image GetStackedBarChart(string title, List<List<double>> dataPoints, List<string> seriesNames)
        {
            int maxSeriesNames = 50;
            List<Color> chartColorsSet = new List<Color>() { Color.Red, Color.Green, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen };

            if (seriesNames.Count > maxSeriesNames)
            {
                seriesNames.RemoveRange(maxSeriesNames, seriesNames.Count - maxSeriesNames);
            }
            using (BarChart chart = new BarChart())
            {

                chart.BarType = BarType.Stacked;
                chart.BarSeriesLayout = BarSeriesLayout.Cluster;
                chart.Horizontal = true;

                //2013-12-17 readjust height based on id of series data points
                int width = 1200;
                // Height grows 35 pixels per bar over a base of 250: 25 bars give 250 + 24 * 35 =
                // 1090. It counts every entry in dataPoints, including any beyond the 50 that are
                // plotted.
                int height = 250 + (dataPoints.Count - 1) * 35;

                chart.Size = new System.Drawing.Size(width, height);
                chart.BackColor = System.Drawing.Color.White;
                chart.LegendWidth = 250.0f;
                chart.ResizeType = ResizeType.Both;
                chart.DistBtwBars = 5f;

                chart.TitleFont = chartTitleFont;
                chart.ChartMargins = new MindFusion.Charting.Margins(85f, 0, 50f, 0f);

                List<List<int>> seriesDataPoints = new List<List<int>>();

                List<string> colors = new List<string>();
                List<string> labels = new List<string>();
                List<string> values = new List<string>();
                var chartBrushes = new BrushCollection();
                foreach (var color in chartColorsSet)
                {
                    chartBrushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
                chart.ChartBrushes = chartBrushes;
                List<string> stringValues = new List<string>();
                StringBuilder sb = new StringBuilder();
                // Caps the plotted rows at 50, the same limit applied to the names.
                int maxSet = dataPoints.Count;
                if (maxSet > maxSeriesNames)
                {
                    maxSet = maxSeriesNames;
                }
                List<double> totals = new List<double>();
                for (int n = 0; n < maxSet; n++)
                {
                    List<double> point = dataPoints[n];
                    double total = 0;
                    foreach (double pt in point)
                        total += pt;
                    totals.Add(total);
                }
                // When even the longest bar totals under 1 MB, every value is multiplied by 1000
                // and "MB" in the title becomes "KB". Example: totals of 0.4 and 0.7 give a
                // maximum of 0.7, so a used value of 0.25 is drawn as 250.
                bool shouldShowInKBs = false;
                double maxVal = totals.Max();
                if (maxVal < 1)
                {
                    shouldShowInKBs = true;
                    title = title.Replace("MB", "KB");
                }
                chart.TitleText = title;
                // The data string holds one series per ';' with values separated by ','; this loop
                // writes every used value and the next every free value. For rows [500, 524] and
                // [200, 0] the result is "500,200;524,0", the ';' coming from the n == 0 branch of
                // the second loop once the first series is in sb.
                for (int n = 0; n < maxSet; n++)
                {
                    List<double> point = dataPoints[n];
                    if (n != 0)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(";");
                        }
                    }
                    double d1 = point[0];
                    if (shouldShowInKBs) d1 *= 1000;
                    sb.Append(d1);
                }
                for (int n = 0; n < maxSet; n++)
                {
                    List<double> point = dataPoints[n];
                    if (n != 0)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(";");
                        }
                    }
                    double d2 = point[1];
                    if (shouldShowInKBs) d2 *= 1000;
                    sb.Append(d2);
                }
                chart.Data = new SeriesCollection(sb.ToString());
                // Two legend labels, one per series in the order written above.
                labels.AddRange(new List<string>() { IL8NHelper._getstring(category, "S27", "Space Used"), IL8NHelper._getstring(category, "S28", "Available Quota") });
                chart.LegendLabels = labels;
                chart.LegendFont = chartFont;
                chart.LegendPosition = Position.Left;
                chart.LegendOffset = 0;
                chart.LegendWidth = 250.0f;
                chart.YAxisSettings.LabelType = AxisLabelType.Text;
                chart.YAxisSettings.LabelFont = chartFont;
                chart.YLabels = seriesNames;
                chart.XAxisSettings.LabelType = AxisLabelType.Value;

                chart.XAxisSettings.AxisLength = 500;
                chart.XAxisSettings.NumberFormat = NumberFormat.Number;
                // A step of 10000 is set only in MB mode; in KB mode no step is set here.
                if (!shouldShowInKBs) chart.XAxisSettings.AxisDelta = 10000.0;
                chart.XAxisSettings.MinValue = 0.0;
                chart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Number;


                chart.XAxisSettings.LabelFont = chartFont;
                StringBuilder topValues = new StringBuilder();
                System.Collections.ArrayList listBlanks = new System.Collections.ArrayList();
                foreach (string str2 in stringValues)
                {
                    listBlanks.Add(" ");
                }
                chart.TopLabelType = LabelType.Text;
                chart.TopLabels.Add(listBlanks);
                chart.TopLabels.Add(listBlanks);
                chart.TopLabels.Add(stringValues);
                chart.LabelFont = chartFont;
                chart.BorderType = MindFusion.Charting.WinForms.BorderType.Frame3D;
                // Drawn 16 pixels short in each direction, then scaled to half the chart size: a
                // 1200 by 1090 chart is drawn at 1184 by 1074 and returned at 600 by 545.
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap((chart.Width - 16), (chart.Height - 16));

                chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, (chart.Width - 16), (chart.Height - 16)));
                bmp = (Bitmap)AssessmentVsd.resizeImage(bmp, new System.Drawing.Size(chart.Width / 2, chart.Height / 2));
                chart.Dispose();
                return bmp;
            }
        }
        /// <summary>
        /// Draws a pie from counts per label, each slice its share of the total, at twice the
        /// requested width and height; the caller places it at the requested size. The chart data
        /// keeps exact fractions while labels use values rounded to three places, trimmed with a
        /// running sum so shown percentages do not add past 100. The counts must not total zero.
        /// </summary>
        public static Image GetPieChart(Dictionary<string, int> contributingFactors, int width, int height)
        {
            string defaultFont = _defaultFontName;
            List<Color> seriesColors = new List<Color>() { Color.Red, Color.Green, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan };
            int newWidth = width * 2;
            int newHeight = height * 2;
            using (PieChart chart = new PieChart())
            {
                chart.Size = new System.Drawing.Size(newWidth, newHeight);
                chart.PieType = PieType.Pie;
                chart.BackColor = Color.White;
                chart.LegendWidth = 400;
                chart.ResizeType = ResizeType.Width;

                int totalval = 0;
                foreach (int val in contributingFactors.Values)
                {
                    totalval += val;
                }
                List<double> values = new List<double>();
                List<string> labels = new List<string>();
                List<string> outerlabels = new List<string>();
                List<double> preroundvalues = new List<double>();
                double breakPoint = 0;
                Dictionary<string, double> spreadPotenVectors = new Dictionary<string, double>();
                foreach (string key in contributingFactors.Keys)
                {
                    // Example: counts 4, 1 and 1 give 0.6667, 0.1667 and 0.1667, stored rounded as
                    // 0.667, 0.167 and 0.167.
                    double val = (double)contributingFactors[key] / totalval;
                    values.Add(val);
                    double outVal = Math.Round(val, 3);
                    spreadPotenVectors[key] = outVal;
                }

                // Continuing the example, the running sum reaches 1.001 on the third entry, which
                // is cut by 0.001 to 0.166, so labels read 66.7%, 16.7% and 16.6%. Which entry
                // gets cut depends on the dictionary's enumeration order.
                foreach (string key in spreadPotenVectors.Keys)
                {
                    double outVal = spreadPotenVectors[key];
                    breakPoint += outVal;
                    if (breakPoint > 1.0)
                    {
                        outVal -= (breakPoint - 1.0);
                    }
                    // The legend shows the name with its percent; the outer labels on the slices
                    // show only the percent.
                    labels.Add(key + " (" + String.Format("{0:0.0}", (outVal * 100)) + "%)");

                    outerlabels.Add(String.Format("{0:0.0}", (outVal * 100)) + "%");

                }
                var chartBrushes = new BrushCollection();
                foreach (var color in seriesColors)
                {
                    chartBrushes.Add(new MindFusion.Drawing.SolidBrush(color));
                }
                chart.ChartBrushes = chartBrushes;
                chart.Data = values;
                chart.LegendLabels = labels;
                chart.OuterLabelType = LabelType.Text;
                chart.OuterLabels = outerlabels;
                chart.FontName = defaultFont;
                chart.LegendFont = new Font(defaultFont, 14.0f);
                chart.RadiusLength = 150;
                chart.BorderType = MindFusion.Charting.WinForms.BorderType.Frame3D;
                System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(newWidth, newHeight);
                chart.DrawToBitmap(bmp, new System.Drawing.Rectangle(0, 0, newWidth, newHeight));
                chart.Dispose();
                return bmp;
            }
        }
    }	 // end class
}	 // end namespace
