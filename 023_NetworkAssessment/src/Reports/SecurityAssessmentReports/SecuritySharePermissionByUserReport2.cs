/*
 * Builds a landscape Word report that lists, for each domain and each non-system user, the shares
 * where that user or one of the user's groups holds share permissions, along with the file system
 * rights the user gets on the share folder. GenerateAssessmentDocument sets the thread culture and
 * report style, adds a cover and a table of contents, then calls AddSharePermissionsByUserTable
 * once per domain. Both passes walk domains and users in the same order and skip the same
 * accounts, so their "section.user" numbers and bookmark names line up. Effective share rights
 * come from decoding each access mask into Mask flag names and removing denied names from allowed
 * ones. Bookmarks collected in a static dictionary are handed to the page chunk manager after the
 * last chunk is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using N = NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Util;
using System.Xml.Linq;
using System.Data;
using System.Web;
using System.Security.AccessControl;
using System.Data.OleDb;
using Independentsoft.Office;
using NetworkDetectiveHelper;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using System.IO;
using Ionic.Zlib;
using NetworkAssessment.SQLite.Data;
using System.Reflection.Emit;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using WDocument = Independentsoft.Office.Word.WordDocument;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Every member is static, so the style, row colour and bookmark dictionary are shared by all
    /// calls and are reset at the start of each generation.
    /// </summary>
    public class SecuritySharePermissionByUserReport2
    {

        /// <summary>
        /// Category key passed to every IL8NHelper lookup in this class; each lookup also carries
        /// an English fallback text.
        /// </summary>
        private static string category = "SharePermissionByUserReport"; //use for IL8N language support category.
        /// <summary>
        /// Main WordprocessingML namespace, for building or reading Word XML elements by name.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// This literal applies only until the first run, which overwrites it with the report
        /// style's alternate row colour.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static string domianHeadingSize = "28"; //14pt
        public static string domianHeadingColor = "555555"; //Dark gray
        public static bool withHyperLinks = true;

        public static string[] printerExcludes = {"xps", 
                                              "document image",
                                              "snagit",
                                              "fax",
                                          };

        /// <summary>
        /// Set from data.reportStyle at the start of GenerateAssessmentDocument; the page size,
        /// headers, footers and cover all come from it.
        /// </summary>
        static IReportStyle _reportStyle = null;
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89)); //gray65
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black); //black
        public static Independentsoft.Office.Word.Color _disabled = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(153, 153, 153));

        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue"); //blue
        /// <summary>
        /// Holds bookmark ids and their targets, filled by AddBookmark and the chunked table writer
        /// during a run and passed to the page chunk manager at the end. A new dictionary is
        /// created for each run, so entries never carry over between reports.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

        /// <summary>
        /// Runs the full generation against an in-memory stream and returns whatever that stream
        /// holds afterwards as a byte array.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm)
        {
            var stream = new MemoryStream();
            GenerateAssessmentDocument(theme, data, stream, pcm);
            return stream.ToArray();
        }

        /// <summary>
        /// Entry point for the report. Any exception is written to the console and swallowed, and
        /// the thread culture is restored whether or not generation succeeded.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm)
        {
            bookmarkidAndTargetDict = new Dictionary<string, string>();
            // Saved so the culture change below, which affects date and number formatting on this
            // thread, can be undone after the try block.
            System.Globalization.CultureInfo original = Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;
            alternateRowColor = _reportStyle.GetAlternateRowColor();
            try
            {
                // An empty or null culture in the data falls back to en-US.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                // Null values are replaced with empty strings so the cover and header code gets
                // text instead of null.
                if (string.IsNullOrEmpty(_reportStyle.PreparedBy))
                    _reportStyle.PreparedBy = "";
                if (string.IsNullOrEmpty(_reportStyle.PreparedFor))
                    _reportStyle.PreparedFor = "";
                // Forces landscape for this report whatever the style held before; the section
                // page size below is also taken from the landscape size.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;////Set Spacing for text boxes and textboxes with images


                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cag = new ChartsAndGraphs(theme);

                WDocument assessmentDoc = new WDocument();
                // The single body section uses the shared margins from OfficeWordAPIUtil and the
                // style's landscape page size.
                Independentsoft.Office.Word.Sections.PageMargins pm = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section s = new Independentsoft.Office.Word.Sections.Section();
                s.PageMargins = pm;
                s.PageSize = _reportStyle.GetLandscapePageSize();
                assessmentDoc.Body.Section = s;

                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The header title reuses key S2, the same report title that appears on the cover
                // below.
                _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, IL8NHelper._getstring(category, "S2", "Share Permission Report by User"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), _reportStyle, theme);

                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report by User") };
                _reportStyle.AddCoverTable(assessmentDoc);

                // Separates the cover from either the table of contents or the "No entries." text.
                OfficeWordAPIUtil.AddPageBreak(assessmentDoc);

                int resultCount = 0;
                // Counts every row in the shares table across all domains. With zero rows, neither
                // the table of contents nor any domain section is written.
                data.db.GetCountFromTable("shares", "", ref resultCount);
                bool userDataFound = false;
                if (resultCount > 0)
                {
                    AddTableOfContents(assessmentDoc, data);
                    List<SqlDomain> doms = data.GetDomains();
                    // Advances only for domains that produced a section, matching
                    // AddTableOfContents, which skips domains without user rows in the same way.
                    // For example, domains A (no users), B and C become sections B=1 and C=2 in
                    // both places.
                    int sectionNumber = 1;
                    foreach (SqlDomain sDom in doms)
                    {
                        Issue.LogIssueOutput("START AddSharePermissionsByUserTable " + sDom.Name + " " + DateTime.Now.ToString() + "\n");
                        bool domainHasUsers = false;
                        // The callee sets domainHasUsers once the domain has any user row, even
                        // when every one of those users is then skipped as a system account.
                        AddSharePermissionsByUserTable(ref assessmentDoc, data, sDom, sectionNumber, pcm, ref domainHasUsers, theme);
                        if (domainHasUsers)
                        {
                            userDataFound = true;
                            sectionNumber++;
                        }
                    }
                }
                // When there are no shares at all, or no domain had any users, five blank lines
                // and a centred "No entries." are written instead.
                if (resultCount == 0 || !userDataFound)
                {
                    //Add a blank line.
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."),
                                                Independentsoft.Office.Word.HorizontalAlignmentType.Center);
                }
                //assures that page break or new line characters are not added to the end of the document
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(assessmentDoc);

                // The final chunk is saved before the bookmark pass so that the dictionary already
                // holds every bookmark recorded during the run.
                pcm.SaveChunk(assessmentDoc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

            }
            catch (Exception ex)
            {
                // Errors are only printed; the caller gets no exception and whatever had been
                // produced before the failure.
                Console.WriteLine(ex.ToString());
            }
            Thread.CurrentThread.CurrentCulture = original;
        }


        [FlagsAttribute]
        private enum AceFlags
        {
            ObjectInheritAce = 0x1,
            ContainerInheritAce = 0x2,
            NoPropagateInheritAce = 0x4,
            InheritOnlyAce = 0x8,
            InheritedAce = 0x10
        }

        [FlagsAttribute]
        private enum AceType
        {
            AccessAllowed,
            AccessDenied,
            Audit
        }

        /// <summary>
        /// Member names are the vocabulary used for share rights. Enum.Format with "g" turns a
        /// numeric mask into a comma-separated list of these names, and later code compares the
        /// names as strings: "FileWriteData", "FileReadData", and how many distinct names remain.
        /// </summary>
        [FlagsAttribute]
        public enum Mask : uint
        {
            FileReadData = 0x1,           //         FILE_READ_DATA        
            FileWriteData = 0x2,          //         FILE_WRITE_DATA       
            FileAppendData = 0x4,         //         FILE_APPEND_DATA      
            FileReadEA = 0x8,             //         FILE_READ_EA          
            FileWriteEA = 0x10,           //         FILE_WRITE_EA         
            FileExecute = 0x20,           //         FILE_EXECUTE          
            FileDeleteChild = 0x40,       //         FILE_DELETE_CHILD     
            FileReadAttributes = 0x80,    //         FILE_READ_ATTRIBUTES  
            FileWriteAttributes = 0x100, //         FILE_WRITE_ATTRIBUTES 
            Delete = 0x10000,         // DELETE                
            ReadControl = 0x20000,         // READ_CONTROL          
            WriteDac = 0x40000,         // WRITE_DAC             
            WriteOwner = 0x80000,        // WRITE_OWNER           
            Synchronize = 0x100000,       // SYNCHRONIZE           
            AccessSystemSecurity = 0x1000000, // ACCESS_SYSTEM_SECURITY
            MaximumAllowed = 0x2000000, // MAXIMUM_ALLOWED       
            GenericAll = 0x10000000, // GENERIC_ALL           
            GenericExecute = 0x20000000, // GENERIC_EXECUTE       
            GenericWrite = 0x40000000, // GENERIC_WRITE         
            GenericRead = 0x80000000  // GENERIC_READ   
        }

        /// <summary>
        /// Returns a localized "Clustered Disk" label only for that exact string; every other share
        /// type string is returned unchanged.
        /// </summary>
        public static string MapDiskType(string type)
        {
            if (type == "-1073741824")
                return IL8NHelper._getstring(category, "S6", "Clustered Disk");
            return type;
        }

        /// <summary>
        /// Writes a heading, then for each domain with user rows a link to its "Domain" plus
        /// section-number bookmark, followed by one link per non-system user numbered
        /// "section.user". The layout depends on ReportModernizationEnabled, but both branches
        /// number entries the same way.
        /// </summary>
        public static void AddTableOfContents(WDocument body, AssessmentData data)
        {

            OfficeWordAPIUtil.AddParagraphStyle(body, IL8NHelper._getstring(category, "S19", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(body, 1);


            List<SqlDomain> doms = data.GetDomains();
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                int sectionNumber = 1;
                foreach (SqlDomain dom in doms)
                {
                    // Uses the same query and ordering as AddSharePermissionsByUserTable, so each
                    // user's position and number match the body.
                    List<string> users = data.db.GetList("select name from users where domainId = " + dom.id + " order by name COLLATE NOCASE");
                    // A domain without users is skipped before sectionNumber advances.
                    if (users.Count < 1)
                        continue;
                    List<KeyValuePair<string, string>> docLinkAndTarget = new List<KeyValuePair<string, string>>();
                    int userNumber = 1;
                    foreach (string userName in users)
                    {
                        // System accounts are skipped before userNumber advances, so numbering has
                        // no gaps. With users X, a system account, and Y in section 1, the entries
                        // are 1.1 X and 1.2 Y.
                        if (NdHelper.IsSystemUser(userName))
                            continue;
                        // The key is the "s.u - name" text that the body uses as its bookmark
                        // name; the value is the displayed entry without the dash. For example,
                        // section 2, user 3 "jdoe" gives "2.3 - jdoe" and "2.3 jdoe".
                        docLinkAndTarget.Add(new KeyValuePair<string, string>(sectionNumber + "." + userNumber + " - " + userName, sectionNumber + "." + userNumber + " " + userName));
                        userNumber++;
                    }
                    // In the modern layout, the domain link and all of its user links are written
                    // in a single call.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + sectionNumber, IL8NHelper._getstring(category, "S20", "Shares for Domain") + ": " + dom.Name, sectionNumber, body, docLinkAndTarget);

                    sectionNumber++;
                }
            }
            else
            {
                int sectionNumber = 1;
                foreach (SqlDomain dom in doms)
                {
                    List<string> users = data.db.GetList("select name from users where domainId = " + dom.id + " order by name COLLATE NOCASE");
                    if (users.Count < 1)
                        continue;
                    // In the classic layout, the domain link is written first, prefixed with "n -
                    // ", before the user links.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + sectionNumber, IL8NHelper._getstring(category, "S20", "Shares for Domain") + ": " + dom.Name, sectionNumber + " - ", body);
                    int userNumber = 1;
                    foreach (string userName in users)
                    {
                        if (NdHelper.IsSystemUser(userName))
                            continue;
                        string tocElementName = sectionNumber + "." + userNumber + " - " + userName;
                        // The id is derived from the same "s.u - name" text the body passes as
                        // bookmarkName, so the link leads to that user's section.
                        string bookmarkId = SurveyResults.GetBookmarkId(tocElementName);
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, userName, sectionNumber + "." + userNumber + " - ", body, 1);
                        userNumber++;
                    }
                    sectionNumber++;
                }
            }
        }

        /// <summary>
        /// Writes one domain's heading and intro, then one table per non-system user listing the
        /// shares on which that user keeps any share permission after deny entries are removed. It
        /// returns without writing anything when the domain has no user rows; otherwise it sets
        /// hasUserData to true.
        /// </summary>
        public static void AddSharePermissionsByUserTable(ref WDocument assessmentDoc, AssessmentData data, SqlDomain domain, int sectionNumber, PageChunkManager pcm, ref bool hasUserData, ReportTheme theme)
        {
            DataTable userTable = new DataTable();
            data.db.GetDataTable("select id, name, displayname from users where domainId = " + domain.id + " order by name COLLATE NOCASE", ref userTable);
            if (userTable.Rows.Count < 1)
                return;
            hasUserData = true;
            Issue.LogIssueOutput("START GetSharesForDomain " + domain.Name + " " + DateTime.Now.ToString() + "\n");
            // Shares and cached group memberships are loaded once per domain and reused for every
            // user in the loop below.
            List<Share> sharesTriple = data.GetSharesForDomain(domain.id);
            List<string> accessUserList = new List<string>();
            Issue.LogIssueOutput("START GetGroupsAndMembers " + domain.Name + " " + DateTime.Now.ToString() + "\n");
            List<CachedGroup> sqlGroupsWithMembers = data.GetGroupsAndMembers(domain.id);

            // Each domain starts on a new page, under the bookmark that the table of contents
            // links to.
            OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + sectionNumber, assessmentDoc, bookmarkidAndTargetDict, pcm);
            // Heading number is the caller's sectionNumber, matching the table of contents entry
            // for this domain.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, sectionNumber + " - " + IL8NHelper._getstring(category, "S7", "Accounts for Domain") + ": " + domain.Name, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S8", "Each subsection details the share and file system permissions granted to each user account within the above domain."), Independentsoft.Office.Word.HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            int userNumber = 1;
            foreach (DataRow row in userTable.Rows)
            {
                // Later users each start on a new page. Because system users skip the increment,
                // the first non-system user is the one that follows the domain intro without a
                // break.
                if (userNumber != 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(assessmentDoc);
                }

                User user = new User();

                int userId = N.SQLiteDatabase.GetIntFromDataRow(row, 0);
                user.UserName = N.SQLiteDatabase.GetStringFromDataRow(row, 1);
                user.DisplayName = N.SQLiteDatabase.GetStringFromDataRow(row, 2);

                // Skipped before userNumber changes, keeping the numbering identical to the table
                // of contents.
                if (NdHelper.IsSystemUser(user.UserName))
                    continue;


                /**start calculate the effective access**/
                //Collect user groups
                foreach (CachedGroup sqlGroup in sqlGroupsWithMembers)
                {
                    // Membership is matched by the user's display name, ignoring case, against
                    // each cached group's member list. The matching group names feed the trustee
                    // and folder checks below.
                    if (sqlGroup.memberList.Contains(user.DisplayName, StringComparer.OrdinalIgnoreCase))
                    {
                        user.GroupList.Add(sqlGroup.name);
                    }
                }

                // Same "section.user - name" text that AddTableOfContents builds, so the table of
                // contents links land on this table.
                string bookmarkName = sectionNumber + "." + userNumber + " - " + user.UserName;

                Independentsoft.Office.Word.Tables.Table userTabletable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);

                //Populate data

                Independentsoft.Office.Word.BottomBorder lastCellborder = new Independentsoft.Office.Word.BottomBorder();
                ((Independentsoft.Office.Word.Border)lastCellborder).Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
                ((Independentsoft.Office.Word.Border)lastCellborder).Color = OfficeWordAPIUtil.WhiteTextColor;

                // Header row 1 holds Share, Share Type, the user name column, and "Share
                // Permissions", which spans the three mark columns through GridSpan 3.
                Independentsoft.Office.Word.Tables.Row headerRow1 = new Independentsoft.Office.Word.Tables.Row();

                Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Share"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 32, "center");
                Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Share Type"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 10, "center");
                Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(user.UserName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 28, "center");
                // In the classic layout, the user name cell also carries the "File System
                // Permissions" caption, and the first three header cells start vertical merges
                // that continue into row 2.
                if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    Independentsoft.Office.Word.Paragraph fileSystemPermissionsP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "File System Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    cell3.Add(fileSystemPermissionsP);
                    OfficeWordAPIUtil.OmitSpellcheckGrammarCheck(cell3);
                }
                Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Share Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 30, "center");
                cell4.GridSpan = 3;

                if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    cell1.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cell2.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cell3.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                }
                cell4.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);

                headerRow1.Add(cell1);
                headerRow1.Add(cell2);
                headerRow1.Add(cell3);
                headerRow1.Add(cell4);

                // Header row 2 has six cells: three under the first three columns, then Full
                // Control, Change and Read under the spanned Share Permissions cell.
                Independentsoft.Office.Word.Tables.Row headerRow2 = new Independentsoft.Office.Word.Tables.Row();

                Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 32, "center");
                Independentsoft.Office.Word.Tables.Cell cell6 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 10, "center");
                Independentsoft.Office.Word.Tables.Cell cell7;
                // The modern layout puts the "File System Permissions" caption in row 2, because
                // its first three row-1 cells do not merge downward.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    cell7 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "File System Permissions"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 28, "center");
                }
                else
                {
                    cell7 = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 28, "center");
                }

                Independentsoft.Office.Word.Tables.Cell cell8 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Full Control"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 12, "center");
                Independentsoft.Office.Word.Tables.Cell cell9 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Change"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 9, "center");
                Independentsoft.Office.Word.Tables.Cell cell10 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Read"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 9, "center");
                // The modern layout restarts a merge on the three mark headers; the classic layout
                // continues the merges begun in row 1, so cells 5 to 7 join the cells above them.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    cell8.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cell9.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                    cell10.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Restart);
                }
                else
                {
                    cell5.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                    cell6.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                    cell7.VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell (Independentsoft.Office.Word.Tables.MergeCellType.Continue);
                }

                headerRow2.Add(cell5);
                headerRow2.Add(cell6);
                headerRow2.Add(cell7);
                headerRow2.Add(cell8);
                headerRow2.Add(cell9);
                headerRow2.Add(cell10);

                //Overrides to get columns to work properly.
                ReportModernUtil.AddHeaderRowToTableReportModernization(
                    userTabletable, 
                    headerRow1, 
                    0, 
                    theme.ReportModernizationTableType,
                    true,
                    false,
                    null,
                    10,
                    10,
                    true);
                ReportModernUtil.AddHeaderRowToTableReportModernization(
                    userTabletable,
                    headerRow2,
                    0,
                    theme.ReportModernizationTableType,
                    true,
                    false,
                    null,
                    10,
                    10,
                    true);
                
                // Bottom border of the spanned header cell is set after both header rows have been
                // added to the table.
                cell4.BottomBorder = lastCellborder;

                int addedCount = 0;
                // Each share yields at most one row for this user; shares with no remaining share
                // flag, or with no folder rights at all, are skipped.
                foreach (var item in sharesTriple)
                {
                    List<string> allowaccessesMask = new List<string>();
                    List<string> denyaccessesMask = new List<string>();

                    foreach (Trustee trustee in item.TrusteeList)
                    {
                        // A trustee counts for this user when its lowercased name ends with a
                        // backslash plus the user name, is in the generic group list, equals an
                        // entry of the user's group list, or ends with a backslash plus one of
                        // those groups. For example, group "Sales" matches trustee "CORP\Sales"
                        // through the last test.
                        bool isUserTrustee = false;
                        string nameAsGLower = trustee.Name.ToLower();

                        if (nameAsGLower.EndsWith("\\"+user.UserName.ToLower()))
                        {
                            isUserTrustee = true;
                        }
                        else if (AssessmentData.genericGroupNames.Contains(nameAsGLower))
                        {
                            isUserTrustee = true;
                        }
                        else
                        {
                            if (user.GroupList.Contains(nameAsGLower))
                            {
                                isUserTrustee = true;
                            }
                            else
                            {
                                foreach(string userGroup in user.GroupList)
                                {
                                    if(nameAsGLower.EndsWith("\\"+userGroup.ToLower()))
                                    {
                                        isUserTrustee = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (isUserTrustee)
                        {
                            // An unparsable mask leaves axx at 0. Enum.Format with "g" joins
                            // member names with ", ", and yields the plain number when the value
                            // is 0 or has bits outside the enum; that number then becomes a single
                            // list entry. For example, "3" becomes "FileReadData, FileWriteData",
                            // which splits into those two names.
                            uint axx = 0;
                            uint.TryParse(trustee.AccessMask, out axx);
                            string flags = Enum.Format(typeof(Mask), axx, "g");
                            List<string> flagList = flags.Replace(" ", string.Empty).Split(',').ToList<string>();

                            // ACE type "0" is treated as allow, and any other type string goes to
                            // the deny list. Names repeated by several matching trustees are
                            // stored only once.
                            if (trustee.AceType == "0")
                            {
                                foreach (var tFlag in flagList)
                                    if (!allowaccessesMask.Contains(tFlag))
                                        allowaccessesMask.Add(tFlag);
                            }
                            else
                            {
                                foreach (var tFlag in flagList)
                                    if (!denyaccessesMask.Contains(tFlag))
                                        denyaccessesMask.Add(tFlag);
                            }
                        }
                    }

                    //parse access masks here
                    List<string> sharebaseary = new List<string>(allowaccessesMask);
                    // Effective share rights are the allowed names minus the denied ones. For
                    // example, allow {FileReadData, FileWriteData} with deny {FileWriteData}
                    // leaves {FileReadData}; an empty result skips the share for this user.
                    foreach (var sharriitem in denyaccessesMask)
                    {
                        if (sharebaseary.Contains(sharriitem))
                            sharebaseary.Remove(sharriitem);
                    }
                    if (sharebaseary.Count < 1)
                        continue;

                    /**folder permission**/

                    List<string> allowaccesses = new List<string>();
                    List<string> denyaccesses = new List<string>();
                    string rightsString = "";

                    // Folder ACL entries are matched to the user with the same four rules used for
                    // share trustees.
                    foreach (FolderSecurity folderSecutiry in item.FolderSecurityList)
                    {
                        bool isUserFolderSecurity = false;
                        string idAsGLower = folderSecutiry.Identity.ToLower();

                        if (idAsGLower.EndsWith("\\" + user.UserName.ToLower()))
                        {
                            isUserFolderSecurity = true;
                        }
                        else if (AssessmentData.genericGroupNames.Contains(idAsGLower))
                        {
                            isUserFolderSecurity = true;
                        }
                        else
                        {
                            if (user.GroupList.Contains(idAsGLower))
                            {
                                isUserFolderSecurity = true;
                            }
                            else
                            {
                                foreach (string userGroup in user.GroupList)
                                {
                                    if (idAsGLower.EndsWith("\\" + userGroup.ToLower()))
                                    {
                                        isUserFolderSecurity = true;
                                        break;
                                    }
                                }
                            }
                        }

                        if (isUserFolderSecurity)
                        {
                            string rightsGString = folderSecutiry.Rights;
                            int rightsIntVal = 0;
                            // A numeric rights value is kept only if it is the first numeric one
                            // seen for this share; later numeric values are ignored. Non-numeric
                            // values are comma-separated right names, sorted into allow or deny by
                            // whether Type is exactly "Allow".
                            if (int.TryParse(rightsGString, out rightsIntVal))
                            {
                                if (rightsString == "")
                                    rightsString = rightsGString;
                            }
                            else
                            {
                                List<string> rightsFlagList = rightsGString.Replace(" ", string.Empty).Split(',').ToList<string>();

                                if (folderSecutiry.Type == "Allow")
                                {
                                    foreach (var tFlag in rightsFlagList)
                                        if (!allowaccesses.Contains(tFlag))
                                            allowaccesses.Add(tFlag);
                                }
                                else
                                {
                                    foreach (var tFlag in rightsFlagList)
                                        if (!denyaccesses.Contains(tFlag))
                                            denyaccesses.Add(tFlag);
                                }
                            }
                        }

                    }

                    // Folder rights are likewise the allowed names minus the denied names,
                    // compared by exact string.
                    List<string> mergeary = new List<string>(allowaccesses);

                    foreach (var sharriitem in denyaccesses)
                    {
                        if (mergeary.Contains(sharriitem))
                            mergeary.Remove(sharriitem);
                    }
                    // When no named rights remain, the numeric value is used instead. If there is
                    // none, the share is dropped even though share permissions apply; "-1" shows
                    // FullControl, and any other value shows "Special (n)", so "123" gives
                    // "Special (123)".
                    if (mergeary.Count < 1)
                    {
                        if (rightsString == "")
                            continue;
                        else
                        {
                            if (rightsString == "-1")
                                mergeary.Add(IL8NHelper._getstring(category, "S17", "FullControl"));
                            else
                                mergeary.Add(IL8NHelper._getstring(category, "S18", "Special") + " (" + rightsString + ")");
                        }
                    }

                    // Joined with ", " into the single text of the file system permissions column.
                    string rightsDesc = string.Join(", ", mergeary.ToArray());

                    Independentsoft.Office.Word.Tables.Row mainRow = new Independentsoft.Office.Word.Tables.Row();
                    // Six cells in the order of header row 2: share, type, file system rights,
                    // Full Control, Change, Read.
                    Independentsoft.Office.Word.Tables.Cell[] mainRowCells = new Independentsoft.Office.Word.Tables.Cell[6];
                    for (int i = 0; i < mainRowCells.Length; i++)
                        mainRowCells[i] = new Independentsoft.Office.Word.Tables.Cell();

                    foreach (var cell in mainRowCells)
                    {
                        mainRow.Add(cell);
                    }

                    mainRow = OfficeWordAPIUtil.CreateRowWithAligment(mainRow, "center");

                    ReportModernUtil.AddRowToTableReportModernization(
                        userTabletable,
                        mainRow,
                        1,
                        OfficeWordAPIUtil.ReportModernizationTableType,
                        -1,
                        -1,
                        false,
                        -1,
                        "");
            
                    string diskType = MapDiskType(item.Type);

                    // A non-empty share path is shown under the name, in parentheses.
                    mainRowCells[0].Add(OfficeWordAPIUtil.CreateParagraph(item.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    if (item.Path != "")
                    {
                        mainRowCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + item.Path + ")", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    }
                    mainRowCells[1].Add(OfficeWordAPIUtil.CreateParagraph(diskType, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));
                    
                    // Full Control is marked only when exactly 14 distinct flag names remain after
                    // deny subtraction; Change follows FileWriteData and Read follows
                    // FileReadData. Columns not marked get the "n/a" mark.
                    if (sharebaseary.Count == 14) mainRowCells[3].Add(OfficeWordAPIUtil.GetMark("true"));
                    else mainRowCells[3].Add(OfficeWordAPIUtil.GetMark("n/a"));

                    if (sharebaseary.Contains("FileWriteData")) mainRowCells[4].Add(OfficeWordAPIUtil.GetMark("true"));
                    else mainRowCells[4].Add(OfficeWordAPIUtil.GetMark("n/a"));

                    if (sharebaseary.Contains("FileReadData")) mainRowCells[5].Add(OfficeWordAPIUtil.GetMark("true"));
                    else mainRowCells[5].Add(OfficeWordAPIUtil.GetMark("n/a"));

                    mainRowCells[2].Add(OfficeWordAPIUtil.CreateParagraph(rightsDesc, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false));

                    // Counts rows written for this user; when it stays zero, the empty-record
                    // paragraph is added.
                    addedCount++;

                    OfficeWordAPIUtil.SetCellTextColor(mainRowCells[3], "green");
                    OfficeWordAPIUtil.SetCellTextColor(mainRowCells[4], "green");
                    OfficeWordAPIUtil.SetCellTextColor(mainRowCells[5], "green");

                }// for each item

                //set empty record if no shares
                if (addedCount == 0)
                {
                    // Added straight to the document body, before the chunked call below writes
                    // the user's table.
                    Independentsoft.Office.Word.Paragraph emptyRecordP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "No shares containing user/group permissions"),
                                    Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, true, false, "tabletext");
                    OfficeWordAPIUtil.ChangeParagraphFontSize(emptyRecordP, OfficeWordAPIUtil.DefaultTableFontSize);
                    assessmentDoc.Body.Add(emptyRecordP);
                }

                /*start current user datatable*/
                OfficeWordAPIUtil.TableTextSize(userTabletable);
                // Passed by ref to the chunked writer, which may set it; it is reset for each user
                // and not read afterwards here.
                int docxPageNumber = 0;
                // Hands over the table, the bookmark name and the shared bookmark dictionary.
                // assessmentDoc is passed by ref, so the call may replace the document this loop
                // keeps writing into.
                OfficeWordAPIUtil.AddChunkable2NewlineH1SectionTextTable(ref assessmentDoc, pcm, bookmarkName, bookmarkidAndTargetDict, ref docxPageNumber, "", userTabletable, true);

                Issue.LogIssueOutput("table added uc " + userNumber.ToString() + " of " + userTable.Rows.Count.ToString() + " " + DateTime.Now.ToString() + "\n");
                // Reached only by users that were not skipped, so system accounts leave no gaps in
                // the numbering.
                userNumber++;
            } //user for each
        }
    }
}
