/*
 * Builds a Word report of Exchange mailbox details, one section per user: a cover page, a table of
 * contents whose links point at per-user bookmarks, and for each user a quota pie chart followed
 * by property and membership tables. GenerateDocument sets the thread culture from the data,
 * configures the shared static _reportStyle and hands the document to MainSection, which walks the
 * users and calls the Add* helpers in a fixed order. Two static fields carry state between
 * methods: _reportStyle, which GenerateDocument sets and AddQuotaPieChart reads, and
 * exchangeServerNamesEditions, which PopulateEditionsDictionary fills and AddEditionsToDictionary
 * reads. So the map must be built before any table is rendered, and AddQuotaPieChart needs
 * GenerateDocument to have run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using MindFusion.Charting;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports {
    /// <summary>
    /// Mailbox Detail Report
    /// </summary>
    public class MailboxDetailReport {
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, together
        /// with a string key and its English text.
        /// </summary>
        private static string category = "Mailbox Detail Report";
        /// <summary>
        /// Renders the whole report into an in-memory stream and returns its bytes; ToArray copies
        /// the full buffer regardless of the stream position.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, reportStyle, ms, data);
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file, and the using block closes the stream even
        /// when GenerateDocument throws.
        /// </summary>
        public static void GenerateFile(ReportTheme theme, string fileName, IReportStyle reportStyle, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            using (FileStream outStream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle, outStream, data);
            }
        }

        private static IL8NHelper _il8nHelper = new IL8NHelper();
        /// <summary>
        /// Static, so it holds the style from the most recent GenerateDocument call;
        /// AddQuotaPieChart reads it instead of taking a parameter.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// The actual generation of the report. All other GeneratexxxxFunctions should be considered deprecated in favor of this function
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            // The caller's culture is captured here so it can be put back after the document is
            // saved.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These settings are written onto the caller's style object, so they remain on that
            // object after this method returns.
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {
                // The report culture comes from the data, falling back to en-US when it is null or
                // empty. It governs how numbers and dates are formatted and parsed later, for
                // example the "{0:n2}" folder sizes. An unknown culture name makes the CultureInfo
                // constructor throw, which ends up in the catch below.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // Creates a new document.
                WordDocument doc = new WordDocument();
                // Portrait layout: shared margins plus the style's portrait page size, applied to
                // the single body section before any content is added.
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Two-part report title (assessment name, then report name), which the style uses
                // when it builds the headers, footers and cover.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Mailbox Detail Report") };

                _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Mailbox Detail Report"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));

                // The cover table is followed by a page break so the table of contents starts on a
                // new page.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Writes nothing when the data has no users, in which case the saved document
                // holds only the cover page.
                MainSection(doc, data, reportStyle);

                doc.Save(outStream);
            }
            catch (System.Exception ex)
            {
                // The exception is written to the console and then rethrown, so the caller still
                // sees the failure.
                Console.WriteLine(ex);
                throw ex;
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;

        }

        public static int id = 1;
        /// <summary>
        /// Dark gray, RGB 89,89,89, wrapped as a Word color.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static int tableFontSize = 18;

        /// <summary>
        /// Lists one linked entry per user who has at least one mailbox. The counter advances only
        /// for those users, exactly as in MainSection, so link "UserN" reaches the N-th rendered
        /// user. For users A (one mailbox), B (none) and C (one mailbox), the entries are 1.1 for A
        /// and 1.2 for C, linking to User1 and User2.
        /// </summary>
        public static void TableOfContents(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            int i = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S5", "Users"), IL8NHelper._getstring(category, "S6", "Mailbox Users"), "1 - ", doc);

            foreach (var User in data.users2) {
                if (User.mailboxes.Count < 1)
                    continue;

                // The label comes from the first mailbox only: its display name, with " (address)"
                // appended when a primary SMTP address is present.
                string userName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(User.mailboxes[0], "DisplayName", "");
                string userEmail = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(User.mailboxes[0], "PrimarySmtpAddress", "");

                if (userEmail != "")
                    userName += " (" + userEmail + ")";

                OfficeWordAPIUtil.AddHyperlinkToBookmark("User"+i, userName, "1."+i+" - ", doc, 1);
                i++;
            }
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Maps any server identifier (name, FQDN, GUID, DN and so on) to that server's edition,
        /// ignoring case so identifiers that differ only in letter case still match.
        /// </summary>
        static Dictionary<string, string> exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Adds an ExchangeEdition entry to the given record when one of its identifier values
        /// names a known server. Keys are tried in a fixed order: Fqdn, DistinguishedName, Name,
        /// Id, Identity, Server, ServerName, Guid. The first hit wins because the modified flag
        /// blocks every later branch. The record itself is changed, so the new entry later shows up
        /// as a row in its property table. With no hit, the record is left as it was.
        /// </summary>
        private static void AddEditionsToDictionary(SortedDictionary<string, string> dict)
        {
            bool modified = false;

            if (dict.ContainsKey("Fqdn")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Fqdn"])) {
                    if (!modified) {
                        // Assignment through the indexer replaces any ExchangeEdition value the
                        // record already had.
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Fqdn"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("DistinguishedName")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["DistinguishedName"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["DistinguishedName"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("Name")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Name"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Name"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("Id")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Id"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Id"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("Identity")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Identity"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Identity"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("Server")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Server"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Server"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("ServerName")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["ServerName"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["ServerName"]];
                        modified = true;
                    }
                }
            }

            if (dict.ContainsKey("Guid")) {
                if (exchangeServerNamesEditions.ContainsKey(dict["Guid"])) {
                    if (!modified) {
                        dict["ExchangeEdition"] = exchangeServerNamesEditions[dict["Guid"]];
                        modified = true;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the identifier-to-edition map from the server records. Each identifier a server
        /// record has maps to that server's edition, so a mailbox or user record can match through
        /// any of them.
        /// </summary>
        private static void PopulateEditionsDictionary(NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            // When there are no server records the map is not reset, so any entries from an
            // earlier report stay in place.
            if (data.exchangeServer.Count > 0)
            {
                exchangeServerNamesEditions = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

                foreach (SortedDictionary<string, string> server in data.exchangeServer) {
                    // Servers without an Edition entry contribute nothing. If two servers share an
                    // identifier value, the one processed later overwrites the earlier mapping.
                    if (server.ContainsKey("Edition")) {
                        if (server.ContainsKey("Name")) {
                            exchangeServerNamesEditions[server["Name"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Id")) {
                            exchangeServerNamesEditions[server["Id"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Identity")) {
                            exchangeServerNamesEditions[server["Identity"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Server")) {
                            exchangeServerNamesEditions[server["Server"]] = server["Edition"];
                        }
                        if (server.ContainsKey("ServerName")) {
                            exchangeServerNamesEditions[server["ServerName"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Fqdn")) {
                            exchangeServerNamesEditions[server["Fqdn"]] = server["Edition"];
                        }
                        if (server.ContainsKey("DistinguishedName")) {
                            exchangeServerNamesEditions[server["DistinguishedName"]] = server["Edition"];
                        }
                        if (server.ContainsKey("Guid")) {
                            exchangeServerNamesEditions[server["Guid"]] = server["Edition"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orchestrates the body of the report. It builds the edition map, writes the contents page
        /// and the section heading, then for each user with a mailbox writes a bookmark and
        /// heading, the quota chart, and the mailbox, user, optional statistics and optional CAS
        /// tables, followed by distribution lists and folders.
        /// </summary>
        public static void MainSection(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            // A null data object or an empty user list produces no body at all: no contents page
            // and no section heading.
            if (data == null || data.users2.Count < 1)
                return;

            PopulateEditionsDictionary(data);
            TableOfContents(doc, data);

            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "Mailbox Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            int i = 1;
            foreach(var User in data.users2) {
                // This skip rule and the counter below must stay identical to TableOfContents, or
                // the contents links will point at the wrong users.
                if (User.mailboxes.Count < 1)
                    continue;

                string userName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(User.mailboxes[0], "DisplayName", "");
                string userEmail = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(User.mailboxes[0], "PrimarySmtpAddress", "");

                if (userEmail != "")
                    userName += " (" + userEmail + ")";

                // A page break comes before every user except the first, so the first user follows
                // the section heading directly.
                if (i != 1)
                    OfficeWordAPIUtil.AddPageBreak(doc);

                // The bookmark name matches the target used by the corresponding contents link.
                OfficeWordAPIUtil.AddBookmark("User" + i, doc, null, null);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "1." +i+ " - " + userName, "Heading 2");

                AddQuotaPieChart(doc, data, User);

                // The record is enriched with its edition before rendering so the edition appears
                // among the mailbox properties.
                AddEditionsToDictionary(User.mailboxes[0]);
                AddMailboxSummaryTable(doc, User.mailboxes[0], reportStyle);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                AddEditionsToDictionary(User.userDictionary);
                AddUserSummaryTable(doc, User.userDictionary, reportStyle);
    
                // Statistics need both the flag and at least one entry; only the first entry is
                // rendered.
                if (User.hasMailboxWithStats && User.mailboxStats.Count > 0) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    AddMailboxStatsTable(doc, User.mailboxStats[0], reportStyle);
                }

                if (User.casMailboxes.Count > 0) {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    // Only the first CAS mailbox record is enriched and shown.
                    AddEditionsToDictionary(User.casMailboxes[0]);
                    AddCasSummaryTable(doc, User.casMailboxes[0], reportStyle);
                }

                AddDistributionListTable(doc, data, User);
                AddFoldersTable(doc, data, User);

                i++;
            }

		}

        /// <summary>
        /// Works in two passes. The first pass drops blank and "{}" values, translates each raw key
        /// and value into a display name and value, and drops entries whose display name comes back
        /// empty. The second pass writes one two-cell row per remaining entry. Because the results
        /// are collected in a SortedDictionary keyed by display name, rows come out sorted by
        /// display name rather than by raw key. If two raw keys translate to the same display name,
        /// Add throws ArgumentException. pctWidth must have at least two entries.
        /// </summary>
        public static void AddRowsToTable(Table table, SortedDictionary<string,string> rows, int[] pctWidth, IReportStyle reportStyle) {
            SortedDictionary<string, string> modifiedRows = new SortedDictionary<string, string>();

            IDictionaryEnumerator DicEnum = rows.GetEnumerator();
            while (DicEnum.MoveNext()) {
                string key = (string)DicEnum.Key;
                string value = (string)DicEnum.Value;

                if (value == "" || value == "{}")
                    continue;

                string propertyName = "";
                string propertyValue = "";

                NetworkAssessment.Exchange2.Data.ExchangeAssessment2.LookupPropertyNameAndValue(key, value, out propertyName, out propertyValue);

                if (propertyName == "")
                    continue;

                modifiedRows.Add(propertyName, propertyValue);
            }

            IDictionaryEnumerator DicEnum2 = modifiedRows.GetEnumerator();
            while (DicEnum2.MoveNext()) {
                string key = (string)DicEnum2.Key;
                string value = (string)DicEnum2.Value;

                Cell c1 = OfficeWordAPIUtil.CreateCell(key, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, pctWidth[0], "");
                // Every value goes through the style's date formatter, not only the values that
                // hold dates.
                Cell c2 = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormattedWithTime(value), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, pctWidth[1], "");

                Row r1 = new Row();
                r1.Add(c1);
                r1.Add(c2);

                OfficeWordAPIUtil.AddRowToTable(table, r1, 1);
            }
        }

		/// <summary>
		/// Heading, a 33/67 name/value table, then two empty paragraphs of spacing; the user and
		/// CAS tables below follow the same pattern.
		/// </summary>
		public static void AddMailboxSummaryTable(WordDocument doc, SortedDictionary<string,string> values, IReportStyle reportStyle) {
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S8", "Mailbox Properties"), "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			Table realtable = OfficeWordAPIUtil.BasicTable();
			int[] colSize = new int[] { 33, 67 };

            AddRowsToTable(realtable, values, colSize, reportStyle);

			doc.Body.Add(realtable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
		}

		public static void AddUserSummaryTable(WordDocument doc, SortedDictionary<string, string> values, IReportStyle reportStyle) {
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S9", "User Properties"), "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			Table realtable = OfficeWordAPIUtil.BasicTable();
			int[] colSize = new int[] { 33, 67 };

			AddRowsToTable(realtable, values, colSize, reportStyle);

			doc.Body.Add(realtable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
		}

		public static void AddCasSummaryTable(WordDocument doc, SortedDictionary<string, string> values, IReportStyle reportStyle) {
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S22", "Client Access Server (CAS) Settings"), "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			Table realtable = OfficeWordAPIUtil.BasicTable();
			int[] colSize = new int[] { 33, 67 };

			AddRowsToTable(realtable, values, colSize, reportStyle);

			doc.Body.Add(realtable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
		}

		/// <summary>
		/// Draws used space against free space. There is no chart when the user has no statistics
		/// or an unlimited quota.
		/// </summary>
		public static void AddQuotaPieChart(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, NetworkAssessment.Exchange2.Data.ExchangeUser2 user) {
            if (!user.hasMailboxWithStats || user.mailboxSizeIsUnlimited)
                return;

            string sizeMetric = "GB";

            // Bytes are converted to GB. If both values are under 1 GB, both switch to MB instead,
            // so 536870912 bytes used and 268435456 free become 0.5 and 0.25 GB, then 512 and 256
            // MB.
            double sizeUsed = user.mailboxSizeBytesUsedTotal / 1024.0 / 1024.0 / 1024.0;
            double sizeFree = user.mailboxSizeBytesFree / 1024.0 / 1024.0 / 1024.0;

            if (sizeUsed < 1.0 && sizeFree < 1.0) {
                sizeUsed = user.mailboxSizeBytesUsedTotal / 1024.0 / 1024.0;
                sizeFree = user.mailboxSizeBytesFree / 1024.0 / 1024.0;

                sizeMetric = "MB";
            }

            sizeUsed = Math.Round(sizeUsed, 2);
            sizeFree = Math.Round(sizeFree, 2);


            Dictionary<string, int> userMailboxQuota = new Dictionary<string, int>();
            // Values are rounded to two decimals and then truncated to int for the chart. With 0.5
            // GB used and 3 GB free, units stay GB because free is at least 1, and Used is added
            // with the value 0. The Used slice is left out only when it rounds to exactly 0.
            if (sizeUsed != 0.0)
            {
                userMailboxQuota.Add(IL8NHelper._getstring(category, "S10", "Used"), (int)sizeUsed);
            }
            // True when free is the negation of used, including when both are 0; the Free slice is
            // then set to 0 rather than the truncated value.
            if (sizeFree == (-1.0 * sizeUsed))
            {
                userMailboxQuota.Add(IL8NHelper._getstring(category, "S11", "Free"), 0);
            }
            else
            {
                userMailboxQuota.Add(IL8NHelper._getstring(category, "S11", "Free"), (int)sizeFree);
            }

            // The chart renderer depends on the style's chart quality: the legacy pie chart, or
            // the larger chart with its flag false for Standard2D and true for Transparent3D. Any
            // other quality value adds no chart. The title reads "Used <unit> vs Quota <unit>".
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap outImage = ChartsAndGraphs.PieChart(userMailboxQuota, IL8NHelper._getstring(category, "S24", "Used") + " " + sizeMetric + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sizeMetric);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(outImage, Independentsoft.Office.Word.HorizontalAlignmentType.Left));

                outImage.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap outImage = ChartsAndGraphs.PieChartBigger(userMailboxQuota, IL8NHelper._getstring(category, "S24", "Used") + " " + sizeMetric + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sizeMetric, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The image is placed at width 640 and one third of the bitmap's pixel height.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(outImage, 640, outImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));

                outImage.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap outImage = ChartsAndGraphs.PieChartBigger(userMailboxQuota, IL8NHelper._getstring(category, "S24", "Used") + " " + sizeMetric + " " + IL8NHelper._getstring(category, "S25", "vs") + " " + IL8NHelper._getstring(category, "S26", "Quota") + " " + sizeMetric, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(outImage, 640, outImage.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Left));

                outImage.Dispose();
            }

        }

        /// <summary>
        /// Lists the distribution groups the user belongs to, as a header row plus one row per
        /// group (name, alias, primary address). When there are none, no heading or spacing is
        /// written.
        /// </summary>
        public static void AddDistributionListTable(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, NetworkAssessment.Exchange2.Data.ExchangeUser2 user) {
            var dlGroups = data.GetUsersDistriubtionGroups(user);

            if (dlGroups.Count < 1)
                return;
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S13", "Member of Distribution Lists"), "Heading 3");

            int[] colSize = new int[] { 33, 33, 33 };
            Table realtable = OfficeWordAPIUtil.BasicTable();

            Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Distribution List"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[0], "");
            Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Alias"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[1], "");
            Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Primary Email Address"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[2], "");

            Row r1 = new Row();
            r1.Add(c1);
            r1.Add(c2);
            r1.Add(c3);

            OfficeWordAPIUtil.AddHeaderRowToTable(realtable, r1, 0);

            int i = 1;

			foreach(var group in dlGroups) {
                // The group's key is used as its display name; alias and address come from the
                // group's own property dictionary and default to empty text.
                string dlName = (string)group.Key;
                string dlAlias = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue((SortedDictionary<string, string>)group.Value.groupDictionary, "Alias", "");
                string dlPrimarySmtp = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue((SortedDictionary<string, string>)group.Value.groupDictionary, "PrimarySmtpAddress", "");

                Cell cell1 = OfficeWordAPIUtil.CreateCell(dlName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[0], "");
                Cell cell2 = OfficeWordAPIUtil.CreateCell(dlAlias, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[1], "");
                Cell cell3 = OfficeWordAPIUtil.CreateCell(dlPrimarySmtp, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[2], "");

                Row r2 = new Row();
                r2.Add(cell1);
                r2.Add(cell2);
                r2.Add(cell3);

                OfficeWordAPIUtil.AddRowToTable(realtable, r2, 1);
                i++;
            }

            doc.Body.Add(realtable);
        }

		/// <summary>
		/// Lists every folder of the user with its path, type, item count and size in MB. When
		/// there are no folder statistics, nothing is written.
		/// </summary>
		public static void AddFoldersTable(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, NetworkAssessment.Exchange2.Data.ExchangeUser2 user) {
			if (user.mailboxFolderStats.Count < 1)
				return;

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S17", "Mailbox Folders"), "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			int[] colSize = new int[] { 53, 23, 8, 16 };
			Table realtable = OfficeWordAPIUtil.BasicTable();

			Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Folder Path"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[0], "");
			Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Folder Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[1], "");
			Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Items"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[2], "");
			Cell c4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Size"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, colSize[3], "");

			Row r1 = new Row();
			r1.Add(c1);
			r1.Add(c2);
			r1.Add(c3);
			r1.Add(c4);

			OfficeWordAPIUtil.AddHeaderRowToTable(realtable, r1, 0);

			int i = 1;
			foreach(var folderItem in user.mailboxFolderStats) {
				string folderPath = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(folderItem, "FolderPath", "");
				string folderType = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(folderItem, "FolderType", "");
				string itemsInFolder = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(folderItem, "ItemsInFolder", "");
				string folderSize = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(folderItem, "FolderSize", "");

                // Raw sizes are normalized to a bare byte count. For exchange2007 every "B" is
                // removed, so "1048576B" becomes "1048576". Otherwise the text between "(" and the
                // next space is taken, so "1.5 MB (1,572,864 bytes)" gives "1,572,864".
                if (data.exchangeVersion == "exchange2007")
                {
                    folderSize = folderSize.Replace("B", "");
                }
                else
                    folderSize = NetworkAssessment.Utility.GetStringBetween(folderSize, "(", " ").Trim();

                double result = 0.0;
				// Parsing uses the thread culture set in GenerateDocument; under en-US "1,572,864"
				// parses as 1572864. Text that fails to parse leaves 0 and is shown as "0.00 MB".
				double.TryParse(folderSize, out result);

				// Bytes to MB, so 1572864 becomes 1.5 and is formatted as "1.50 MB".
				result /= 1024.0 * 1024.0;
				result = Math.Round(result, 2);

				folderSize = string.Format("{0:n2} MB", result);

				Cell cellFolderPath = OfficeWordAPIUtil.CreateCell(folderPath, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[0], "");
				Cell cellFolderType = OfficeWordAPIUtil.CreateCell(folderType, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[1], "");
				Cell cellItemsInFolder = OfficeWordAPIUtil.CreateCell(itemsInFolder, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[2], "");
				Cell cellFolderSize = OfficeWordAPIUtil.CreateCell(folderSize, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, colSize[3], "");

				Row r2 = new Row();
				r2.Add(cellFolderPath);
				r2.Add(cellFolderType);
				r2.Add(cellItemsInFolder);
				r2.Add(cellFolderSize);

				OfficeWordAPIUtil.AddRowToTable(realtable, r2, 1);
				i++;
			}

			doc.Body.Add(realtable);
		}

        /// <summary>
        /// Unlike the other summary tables, this one adds no spacing paragraphs of its own;
        /// MainSection adds the spacing before it.
        /// </summary>
        public static void AddMailboxStatsTable(WordDocument doc, SortedDictionary<string, string> values, IReportStyle reportStyle) {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S23", "Mailbox Statistics"), "Heading 3");

            Table realtable = OfficeWordAPIUtil.BasicTable();
            int[] colSize = new int[] { 33, 67 };

            AddRowsToTable(realtable, values, colSize, reportStyle);

            doc.Body.Add(realtable);
        }

    }
}
