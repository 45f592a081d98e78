/*
 * Builds a landscape Word report that lists, for each domain and each non-system user in it, the
 * shares the user can reach, with that user's share rights and file system rights on each.
 * GenerateAssessmentDocument sets the thread culture and report style, adds the cover and a table
 * of contents, then calls AddSharePermissionsByUserTable once per domain. That method resolves
 * each user's groups and matches every share's trustees and folder entries against the user, its
 * groups and the generic group names. It then writes one table row per share where some allowed
 * right is left after denies are removed. Finished pages go to the PageChunkManager, which fills
 * the static bookmark dictionary so links between chunks can be fixed up after the last chunk is
 * saved.
 */
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    public class SecuritySharePermissionByUserReport
    {

        /// <summary>
        /// Category passed to every IL8NHelper lookup in this class.
        /// </summary>
        static string category = "SharePermissionByUserReport";
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        //style variables 
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28";
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string[] printerExcludes = { "xps", "document image", "snagit", "fax" };
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        /// <summary>
        /// Bookmark ids and their targets for the current run. GenerateAssessmentDocument replaces
        /// it at the start of each run, AddBookmark and the chunked table writer fill it, and the
        /// page chunk manager reads it at the end to rewrite cross-file links.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

        /// <summary>
        /// Bit values of the inheritance flags of a Windows access control entry.
        /// </summary>
        [Flags]
        private enum AceFlags
        {
            ObjectInheritAce = 0x1,
            ContainerInheritAce = 0x2,
            NoPropagateInheritAce = 0x4,
            InheritOnlyAce = 0x8,
            InheritedAce = 0x10 // 16
        }
        /// <summary>
        /// Windows access control entry types; only the value 0, allow, is tested below, and it is
        /// tested as a string.
        /// </summary>
        [Flags]
        private enum AceType
        {
            AccessAllowed = 0x0,
            AccessDenied = 0x1,
            Audit = 0x2
        }

        /// <summary>
        /// Names for access mask bits. Because the enum carries [Flags], ToString("g") on a
        /// combined value gives a comma-separated list of the set member names, and those names are
        /// the strings later tested for Full Control, Change and Read.
        /// </summary>
        [Flags]
        public enum Mask : uint
        {
            FileReadData = 0x1,
            FileWriteData = 0x2,
            FileAppendData = 0x4,
            FileReadEA = 0x8,
            FileWriteEA = 0x10,
            FileExecute = 0x20,
            FileDeleteChild = 0x40,
            FileReadAttributes = 0x80,
            FileWriteAttributes = 0x100,

            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,

            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000

        }

        /// <summary>
        /// Runs the generator against a new MemoryStream and returns whatever that stream holds
        /// afterwards as a byte array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm)
        {
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, data, stream, pcm);
            return stream.ToArray();
        }
        /// <summary>
        /// Report style for the current run, taken from the assessment data at the start of
        /// GenerateAssessmentDocument.
        /// </summary>
        static IReportStyle _reportStyle = null;

        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm)
        {
            // Starts each run with an empty dictionary, so bookmarks from an earlier report cannot
            // leak into this one.
            bookmarkidAndTargetDict = new Dictionary<string, string>();
            // Saved here and put back after the try/catch, so the caller's culture survives even
            // when generation throws.
            var saveCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // With no culture in the data, formatting falls back to en-US; a value such as
                // "de-DE" is used as given, and an unknown name makes the CultureInfo constructor
                // throw into the catch below.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Null prepared-by and prepared-for values are turned into empty strings before
                // the style builds its cover and headers.
                if (String.IsNullOrEmpty(_reportStyle.PreparedBy))
                    _reportStyle.PreparedBy = "";

                if (String.IsNullOrEmpty(_reportStyle.PreparedFor))
                    _reportStyle.PreparedFor = "";

                // Landscape mode and the header padding are set before any of the style's layout
                // calls below run.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;

                var util = new OfficeWordAPIUtil(theme);
                var cg = new ChartsAndGraphs(theme);
                var assessmentDoc = new Independentsoft.Office.Word.WordDocument();

                // A single section with the shared margins and the style's landscape page size
                // becomes the body section for the whole document.
                Independentsoft.Office.Word.Sections.PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = section;

                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                _reportStyle.SetHeadersAndFooters(assessmentDoc
                    , IL8NHelper._getstring(category, "S2", "Share Permission Report by User") //Report Name
                    , IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT") //Report
                );
                //report name is used to build the cover page
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report by User") };
                // The cover comes first, and a page break separates it from the table of contents
                // or the no-entries notice.
                _reportStyle.AddCoverTable(assessmentDoc);

                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                int count = 0;
                // Counts every row in the shares table, across all domains. With no shares, the
                // table of contents and all domain sections are skipped.
                data.db.GetCountFromTable("shares", "", ref count);
                // Set to true by AddSharePermissionsByUserTable as soon as any domain returns at
                // least one user row.
                bool hasUserData = false;
                if (count > 0)
                {
                    AddTableOfContents(assessmentDoc, data);   // Table of Contents

                    {
                        // Find groups this user is in
                        // Cross reference groups to share permissions
                        // add name (type?) path to table

                        List<SqlDomain> _domains = data.GetDomains();
                        // Section number for each domain's heading and bookmark. It starts at 1
                        // and grows by one for each domain in the list.
                        int i = 1;
                        foreach (SqlDomain domain in _domains)
                        {
                            // Logs a timestamp before each domain's table so slow domains can be
                            // spotted in the issue output.
                            Issue.LogIssueOutput("START AddSharePermissionsByUserTable " + domain.Name + " " + DateTime.Now.ToString() + "\n");
                            AddSharePermissionsByUserTable(ref assessmentDoc, data, domain, i, pcm, ref hasUserData);
                            i++;
                        }
                    }
                }

                // The placeholder appears when there are no shares, or when no domain had any
                // users. The five empty paragraphs push the "No entries." text down the page.
                if (count == 0 || !hasUserData)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                }

                // Trailing page breaks and blank lines are trimmed before the final chunk is
                // saved, so the report does not end on an empty page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);

                //save last chunk
                pcm.SaveChunk(assessmentDoc);
                //populate hyperlink targets
                //bookmarkidAndTargetDict has been filled in the page chunk manager
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // Errors are only printed to the console. If one is thrown before SaveChunk, the
                // last chunk and the bookmark rewrite are never reached.
                Console.WriteLine(ex.ToString());
            }
            Thread.CurrentThread.CurrentCulture = saveCulture;//have to switch culture back to parse the numbers properly.
        }


        /// <summary>
        /// Returns the share type unchanged, except for the one exact string below, which becomes a
        /// localized "Clustered Disk" label.
        /// </summary>
        public static string MapDiskType(string type)
        {
            if (type == "-1073741824")
            {
                return IL8NHelper._getstring(category, "S6", "Clustered Disk");
            }

            return type;
        }

        //Basic Style body is the word document we'd like to operate on (overhere just add section values)
        public static void AddTableOfContents(Independentsoft.Office.Word.WordDocument body, AssessmentData data)
        {
            // Create table of contents
            OfficeWordAPIUtil.AddParagraphStyle(body, IL8NHelper._getstring(category, "S19", "Table of Contents"), "Heading 1");
            // Entries follow the same domain and user order as the sections, so each link can
            // point at its section heading.
            OfficeWordAPIUtil.AddEmptyParagraph(body, 1);

            List<SqlDomain> sqlDomainList = data.GetDomains();
            int i = 1;
            foreach (SqlDomain domain in sqlDomainList)
            {
                // Uses the same query order, by name without regard to case, as the section
                // builder, so the numbers i.j here match the section.p headings.
                List<string> usernames = data.db.GetList("select name from users where domainId = " + domain.id.ToString() + " order by name COLLATE NOCASE");
                // A domain with no users gets no entry and does not use up a number.
                if (usernames.Count < 1)
                    continue;

                // The domain link points to the "Domain" + number bookmark, and its text is
                // prefixed with "i - ".
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + i.ToString(), IL8NHelper._getstring(category, "S20", "Shares for Domain") + ": " + domain.Name, i + " - ", body);
                int j = 1;
                foreach (string username in usernames)
                {
                    // System users are skipped before j is increased. The section builder skips
                    // them before p is increased too, so the numbering stays in step.
                    if (NdHelper.IsSystemUser(username, "")) continue;

                    string txt = i + "." + j + " - " + username;
                    // The bookmark id is built from the full "i.j - name" text, the same form the
                    // section uses for its user heading.
                    string id = SurveyResults.GetBookmarkId(txt);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(id, username, i + "." + j + " - ", body, 1);
                    j++;
                }
                i++;
            }
        }

        /// <summary>
        /// One account being reported: its login name, its display name, and the names of the
        /// cached groups whose member lists hold that display name.
        /// </summary>
        public class User
        {
            public string UserName = "";
            public string DisplayName = "";
            public List<string> GroupList = new List<string>();
            public User() { }
        }

        //Basic Style body is the word document we'd like to operate on (overhere just add section values)
        public static void AddSharePermissionsByUserTable(ref Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, int sectionNumber, PageChunkManager pcm, ref bool hasUserData)
        {
            // Users for this domain, selected as id, name, displayname in that column order and
            // sorted by name without regard to case. A domain with no users returns before
            // anything is written.
            System.Data.DataTable dt = new System.Data.DataTable();
            data.db.GetDataTable("select id, name, displayname from users where domainId = " + domain.id.ToString() + " order by name COLLATE NOCASE", ref dt);
            if (dt.Rows.Count < 1) return;
            hasUserData = true;

            Issue.LogIssueOutput("START GetSharesForDomain " + domain.Name + " " + DateTime.Now.ToString() + "\n");
            // Shares and group memberships are loaded once per domain and reused for every user in
            // the loop.
            List<Share> shareList = data.GetSharesForDomain(domain.id);
            List<string> printList = new List<string>();

            Issue.LogIssueOutput("START GetGroupsAndMembers " + domain.Name + " " + DateTime.Now.ToString() + "\n");
            List<CachedGroup> groupAndMemberList = data.GetGroupsAndMembers(domain.id);

            // A page break before the domain heading, and the domain bookmark, keep each domain on
            // a fresh page that the table of contents can link to.
            OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

            //Add Section part
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + sectionNumber.ToString(), assessmentDoc, bookmarkidAndTargetDict, pcm);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionNumber.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Accounts for Domain") + ": " + domain.Name, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            string text = IL8NHelper._getstring(category, "S8", "Each subsection details the share and file system permissions granted to each user account within the above domain.");

            OfficeWordAPIUtil.AddParagraph(assessmentDoc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
            // Numbers the user subsections from 1. A page break is added before every user except
            // the first.
            int p = 1;
            foreach (DataRow dr in dt.Rows)
            {
                if (p != 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }
                var user = new User();
                // Column indices 0, 1 and 2 match the id, name and displayname order of the
                // select.
                int userid = SQLiteDatabase.GetIntFromDataRow(dr, 0);
                user.UserName = SQLiteDatabase.GetStringFromDataRow(dr, 1);
                user.DisplayName = SQLiteDatabase.GetStringFromDataRow(dr, 2);

                if (NdHelper.IsSystemUser(user.UserName, ""))
                    continue;

                // Group membership is found by looking for the user's display name, ignoring case,
                // in each cached group's member list.
                foreach (var cg in groupAndMemberList)
                    if (cg.memberList.Contains(user.DisplayName, StringComparer.OrdinalIgnoreCase))
                        user.GroupList.Add(cg.name);

                {
                    // Heading text such as "2.3 - jsmith". It is passed to the chunked writer
                    // along with the table.
                    string theadertext = sectionNumber.ToString() + "." + p + " - " + user.UserName;

                    Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();

                    int[] widths = { 33, 10, 28, 9, 9, 9 };

                    // Double bottom border in the white text color, assigned to the spanning
                    // "Share Permissions" header cell.
                    Independentsoft.Office.Word.BottomBorder border = new Independentsoft.Office.Word.BottomBorder();
                    border.Style = Independentsoft.Office.Word.StandardBorderStyle.Double;
                    border.Color = OfficeWordAPIUtil.WhiteTextColor;

                    // The header is two rows. Share, Share Type and the file system column are
                    // merged down across both rows, while "Share Permissions" spans three columns
                    // above Full Control, Change and Read.
                    Row header = new Row();
                    Cell hrCell0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Share"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 33, "center");
                    Cell hrCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Share Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 10, "center");
                    // This cell shows the user name, then a bold "File System Permissions"
                    // paragraph added below it.
                    Cell hrCell2 = OfficeWordAPIUtil.CreateCell(user.UserName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 28, "center");

                    Independentsoft.Office.Word.Paragraph style = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "File System Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    hrCell2.Add(style);
                    // Spelling and grammar checks are turned off for this cell because it holds a
                    // user name.
                    OfficeWordAPIUtil.OmitSpellcheckGrammarCheck(hrCell2);

                    Cell hrCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Share Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 9, "center");
                    // A span of 3 makes this cell sit over the last three columns, so the first
                    // header row has four cells against the second row's six.
                    hrCell3.GridSpan = 3;
                    // Restart starts a vertical merge that the empty Continue cells in the second
                    // row complete.
                    hrCell0.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    hrCell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    hrCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    hrCell3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    header.Add(hrCell0);
                    header.Add(hrCell1);
                    header.Add(hrCell2);
                    header.Add(hrCell3);
                    Row header2 = new Row();
                    Cell hrCell20 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 33, "center");
                    Cell hrCell21 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 10, "center");
                    Cell hrCell22 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 28, "center");

                    Cell hrCell23 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Full Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 9, "center");
                    Cell hrCell24 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 9, "center");
                    Cell hrCell25 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Read"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 9, "center");
                    hrCell20.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    hrCell21.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    hrCell22.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    header2.Add(hrCell20);
                    header2.Add(hrCell21);
                    header2.Add(hrCell22);
                    header2.Add(hrCell23);
                    header2.Add(hrCell24);
                    header2.Add(hrCell25);

                    // Both rows are added as header rows, so they repeat if Word splits the table
                    // across pages.
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, header, 0);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, header2, 0);
                    hrCell3.BottomBorder = border;

                    // Counts the rows written for this user. Zero means the notice below is shown.
                    int n = 0;
                    foreach (Share share in shareList)
                    {
                        // Allow and deny lists of share-level right names, rebuilt for each share.
                        List<string> deneyList = new List<string>();
                        List<string> allowList = new List<string>();

                        foreach (Trustee trustee in share.TrusteeList)
                        {
                            bool match = false;
                            // A trustee applies to the user when its lowercased name ends in "\"
                            // plus the user name, is one of the generic group names, or names one
                            // of the user's groups.
                            string trusteeLower = trustee.Name.ToLower();
                            if (trusteeLower.EndsWith("\\" + user.UserName.ToLower()))
                            {
                                match = true;
                            }
                            else if (AssessmentData.genericGroupNames.Contains(trusteeLower))
                            {
                                match = true;
                            }
                            else
                            {
                                // The direct lookup compares against the group names as stored,
                                // while the loop lowercases each group and matches it as a "\"
                                // suffix, so "DOMAIN\Sales" matches the group "Sales".
                                if (user.GroupList.Contains(trusteeLower))
                                {
                                    match = true;
                                }
                                else
                                {
                                    foreach (string group in user.GroupList)
                                    {
                                        if (trusteeLower.EndsWith("\\" + group.ToLower()))
                                        {
                                            match = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (match)
                            {
                                // A mask that cannot be parsed leaves mk at 0.
                                uint mk = 0;
                                UInt32.TryParse(trustee.AccessMask, out mk);

                                // For example, a mask of 3 becomes "FileReadData, FileWriteData",
                                // and with the spaces removed it splits into two names. Bits with
                                // no member name turn the whole value into a number string
                                // instead.
                                string mask = ((Mask)mk).ToString("g");
                                List<string> masks = mask.Replace(" ", string.Empty).Split(',').ToList();
                                // Ace type "0" counts as allow, and every other value counts as
                                // deny. Each list keeps only one copy of each name.
                                if (trustee.AceType == "0")
                                {
                                    foreach (string m in masks)
                                    {
                                        if (!allowList.Contains(m)) allowList.Add(m);
                                    }
                                }
                                else
                                {
                                    foreach (string m in masks)
                                    {
                                        if (!deneyList.Contains(m)) deneyList.Add(m);
                                    }
                                }
                            }
                        }
                        // Effective share rights are the allowed names minus any denied name. For
                        // example, allow FileReadData and FileWriteData with a deny on
                        // FileWriteData leaves only FileReadData, which marks Read but not Change.
                        List<string> sharerights = new List<string>(allowList);

                        foreach (string deny in deneyList)
                        {
                            if (sharerights.Contains(deny)) sharerights.Remove(deny);
                        }
                        // Shares where the user keeps no share-level right are left out, and their
                        // folder security is never examined.
                        if (sharerights.Count < 1)
                            continue;

                        List<string> allows = new List<string>();
                        List<string> denys = new List<string>();
                        string enumerated = "";
                        // Folder entries are matched with the same rules as trustees, using the
                        // identity name.
                        foreach (FolderSecurity security in share.FolderSecurityList)
                        {
                            bool match = false;
                            string identityLower = security.Identity.ToLower();
                            if (identityLower.EndsWith("\\" + user.UserName.ToLower()))
                            {
                                match = true;
                            }
                            else if (AssessmentData.genericGroupNames.Contains(identityLower))
                            {
                                match = true;
                            }
                            else
                            {
                                if (user.GroupList.Contains(identityLower))
                                {
                                    match = true;
                                }
                                else
                                {
                                    foreach (string group in user.GroupList)
                                    {
                                        if (identityLower.EndsWith("\\" + group.ToLower()))
                                        {
                                            match = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (match)
                            {
                                string rights = security.Rights;
                                int enumeration = 0;
                                // Numeric rights are not split into names. Only the first numeric
                                // value found is kept, as a fallback label.
                                if (int.TryParse(rights, out enumeration))
                                {
                                    if (enumerated == "")
                                        enumerated = rights;
                                }
                                else
                                {
                                    // Named rights are split on commas after removing spaces.
                                    // Entries whose type is exactly "Allow" go to allows, and all
                                    // others go to denys.
                                    List<string> perms = rights.Replace(" ", string.Empty).Split(',').ToList();
                                    foreach (string s in perms)
                                    {
                                        if (security.Type == "Allow")
                                        {
                                            if (!allows.Contains(s)) allows.Add(s);
                                        }
                                        else
                                        {
                                            if (!denys.Contains(s)) denys.Add(s);
                                        }
                                    }
                                }
                            }
                        }
                        // Effective file system rights are the allowed names minus the denied
                        // ones, worked out the same way as the share rights.
                        List<string> rights2 = new List<string>(allows);

                        foreach (string deny in denys)
                        {
                            if (rights2.Contains(deny)) rights2.Remove(deny);
                        }

                        // Only when no named right is left is the numeric value used: "-1" shows
                        // as FullControl, and any other number shows as "Special (n)". With
                        // neither, the share gets no row even though it has share rights.
                        if (rights2.Count < 1)
                        {
                            if (enumerated == "")
                                continue;

                            if (enumerated == "-1")
                                rights2.Add(IL8NHelper._getstring(category, "S17", "FullControl"));
                            else
                                rights2.Add(IL8NHelper._getstring(category, "S18", "Special") + " (" + enumerated + ")");
                        }
                        // The rights are joined with ", " for the file system permissions column.
                        string ert = string.Join(", ", rights2.ToArray());

                        Row row = new Row();
                        // Six empty cells, in the order share, type, file system rights, Full
                        // Control, Change, Read. They are added to the row before any content goes
                        // into them.
                        Cell[] cells = new Cell[6];
                        for (int j = 0; j < cells.Length; j++) cells[j] = new Cell();

                        for (int c = 0; c < cells.Length; c++)
                        {
                            row.Add(cells[c]);
                        }
                        // The row goes through the alignment helper and is added to the table,
                        // then its cells are filled through the array.
                        row = OfficeWordAPIUtil.CreateRowWithAligment(row, "center", "");
                        OfficeWordAPIUtil.AddRowToTable(table, row, 1);

                        string typeName = MapDiskType(share.Type);

                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(share.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false)); ;
                        // The share path is added as a second paragraph in parentheses, and only
                        // when it is not empty.
                        if (share.Path != "")
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        }
                        cells[1].Add(OfficeWordAPIUtil.CreateParagraph(typeName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        // Full Control is marked only when exactly 14 distinct right names are
                        // left after the denies are removed. Any other count gets "n/a".
                        if (sharerights.Count == 14)
                            cells[3].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[3].Add(OfficeWordAPIUtil.GetMark("n/a"));

                        // Change depends only on FileWriteData being in the effective share
                        // rights, and Read only on FileReadData.
                        if (sharerights.Contains("FileWriteData"))
                            cells[4].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[4].Add(OfficeWordAPIUtil.GetMark("n/a"));

                        if (sharerights.Contains("FileReadData"))
                            cells[5].Add(OfficeWordAPIUtil.GetMark("true"));
                        else
                            cells[5].Add(OfficeWordAPIUtil.GetMark("n/a"));

                        cells[2].Add(OfficeWordAPIUtil.CreateParagraph(ert, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                        n++;
                        // All three mark cells are colored green, whatever mark they hold.
                        OfficeWordAPIUtil.SetCellTextColor(cells[3], "green");
                        OfficeWordAPIUtil.SetCellTextColor(cells[4], "green");
                        OfficeWordAPIUtil.SetCellTextColor(cells[5], "green");
                    }
                    if (n == 0)//There is no entry to report, add a notice to indicate it.
                    {
                        // The notice paragraph is added straight to the document body, and the
                        // empty table is still written after it.
                        Independentsoft.Office.Word.Paragraph nonePara = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "No shares containing user/group permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false, "tabletext");
                        OfficeWordAPIUtil.ChangeParagraphFontSize(nonePara, OfficeWordAPIUtil.DefaultTableFontSize);
                        assessmentDoc.Body.Add(nonePara);
                    }
                    // Applies the table font size to the whole table once all rows are in place.
                    OfficeWordAPIUtil.TableTextSize(table);

                    int pictureIndex = 0;
                    // Writes the user heading and table through the chunking helper, which can
                    // save pages to the PageChunkManager and record bookmarks in the shared
                    // dictionary. Its picture index is local to each user.
                    OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref assessmentDoc, pcm, theadertext, bookmarkidAndTargetDict, ref pictureIndex, "", table, true);
                    // Logs progress as "table added uc p of total", where the total includes
                    // system users that were skipped.
                    Issue.LogIssueOutput("table added uc " + p + " of " + dt.Rows.Count + " " + DateTime.Now.ToString() + "\n");
                    p++;
                }
            }
        }
    }
}
