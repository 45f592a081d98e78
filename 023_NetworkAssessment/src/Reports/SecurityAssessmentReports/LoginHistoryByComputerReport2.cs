/*
 * Builds a Word report of recent logon activity for each computer that has recorded logon events,
 * grouped by domain or workgroup, with computers outside any domain in a final group.
 * GenerateDocument sets up the culture, page and header for the chosen report type and then hands
 * off to MainSection, which writes a linked contents list and one chapter per domain. Each
 * computer section holds an OS/DNS/IP table and up to three logon-type sections with success and
 * failure pie charts and a per-user count table. The static fields _reportStyle, reportModule and
 * bookmarkidAndTargetDict are shared state: GenerateDocument must fill them before the section
 * builders run. Bookmarks collected during the run are resolved across saved chunks once the last
 * chunk is written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using System.Data;

using System.Globalization;
using System.Threading;

using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;

using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using System.Drawing;
using NetworkAssessment.Reports.Customization;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Stateless apart from its static fields, so each report run overwrites the style, module
    /// titles and bookmark map left by the previous run.
    /// </summary>
    public class LoginHistoryByComputerReport2
    {
        // list of default os colors for pie charts of computers by os
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color> {
            
        };

        /// <summary>
        /// Passed as the first argument to every category._getstring call here, so all S-numbered
        /// strings in this class are looked up under this one category name.
        /// </summary>
        public const string category = "LoginHistoryByComputerReport";

        public static int id = 1;

        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89)); //595959

        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        /// <summary>
        /// Report type selectors passed as reportTypeInt. SAMReportInt is the default;
        /// GenerateDocument changes the titles only for CMMC, NIST, GDPR, Cyber Risk and UK GDPR,
        /// so SAM and HIPAA keep the module titles already set.
        /// </summary>
        public const int SAMReportInt = 0;
        public const int NISTReportInt = 1;
        public const int CMMCReportInt = 2;
        public const int GDPRReportInt = 3;
        public const int CyberRiskReportInt = 4;
        public const int UKGDPRReportInt = 5;
        public const int HIPAAReportInt = 6;
        /// <summary>
        /// Set from data.reportStyle at the start of GenerateDocument and read later by
        /// AddLogonTypeSection to choose the chart quality, so calling the section builders before
        /// GenerateDocument hits a null reference.
        /// </summary>
        public static IReportStyle _reportStyle = null;
        public static Independentsoft.Office.Word.Color grayColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(157, 157, 157));
        public static Independentsoft.Office.Word.Color redColor = new Independentsoft.Office.Word.Color("Red");

        public static int maxCharLenght = 45;


        /// <summary>
        /// Module title in normal and upper case; both go into the page header and footer, and the
        /// normal form also becomes the first entry of _reportStyle.ReportName.
        /// </summary>
        public static string reportModule = "";
        public static string reportModuleCapitalized = "";

        /// <summary>
        /// Bookmark map filled by OfficeWordAPIUtil.AddBookmark as sections are written and given
        /// to PageChunkManager at the end so links in the first file can point into later chunk
        /// files. GenerateDocument replaces it with an empty map before each run.
        /// </summary>
        private static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();


        /// <summary>
        /// Entry point that returns the finished report as a byte array. The flag picks the module
        /// title pair (the S1/S3 strings when true, the S21/S22 strings when false) before
        /// GenerateDocument runs; for CMMC, NIST, GDPR, Cyber Risk and UK GDPR those titles are
        /// overwritten again inside GenerateDocument.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, bool isLoginHistoryReportSwitch, PageChunkManager pcm, int reportTypeInt = SAMReportInt)
        {

            // The module titles must be set here, before GenerateDocument, because the SAM and
            // HIPAA report types keep whatever this branch chose.
            if (isLoginHistoryReportSwitch)
            {
                reportModule = category._getstring("S1", "Security Assessment");
                reportModuleCapitalized = category._getstring("S3", "SECURITY ASSESSMENT");
            }
            else
            {
                reportModule = category._getstring("S21", "HIPAA Assessment");
                reportModuleCapitalized = category._getstring("S22", "HIPAA ASSESSMENT");
            }

            // The MemoryStream goes to GenerateDocument as its outStream, and its current contents
            // are returned as the result.
            MemoryStream ms = new MemoryStream();
            GenerateDocument(theme, data, ms, pcm, reportTypeInt);

            return ms.ToArray();
        }

        /// <summary>
        /// Builds the whole report: culture and page setup, header and footer, cover, then
        /// MainSection for the body, and finally chunk saving and bookmark repair through pcm. Any
        /// exception inside is written to the console and swallowed, so callers get no exception
        /// and the rest of the document is not produced.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm, int reportTypeInt = SAMReportInt)
        {
            // The caller's culture is saved here and put back at the end, after the try/catch, so
            // it is restored whether or not report building threw.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;

            // This mutates the caller's style object: the header padding and the portrait
            // orientation stay set on data.reportStyle after the call.
            _reportStyle = data.reportStyle;
            
            _reportStyle.HeaderPadding = 81;//.8 inches
            _reportStyle.IsLandscape = false;
            

            try
            {
                // An empty or null data.culture falls back to en-US. A culture name that cannot be
                // found throws inside the try, which is caught, and the original culture is still
                // restored. The culture chosen here also drives the username sort in
                // AddLogonTypeSection.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                OfficeWordAPIUtil _officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cag = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                // Every page uses the shared OfficeWordAPIUtil margins and the style's portrait
                // size, in line with IsLandscape being set to false above.
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section;

                // The style definitions have to be in place before any paragraph that uses
                // "Heading 1", "Heading 2" or "Heading 3" is added.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                string reportName = category._getstring("S2", "Login History by Computer");

                // change main "report module" depending on which report this generates
                if (reportTypeInt == CMMCReportInt)
                {
                    // Each branch sets all three titles together. For types not listed here (SAM
                    // and HIPAA) reportName stays as the S2 string and the module titles from
                    // GenerateAssessmentDocumentBytes are kept.
                    reportModule = category._getstring("S32", "CMMC Assessment");
                    reportModuleCapitalized = category._getstring("S33", "CMMC ASSESSMENT");
                    reportName = category._getstring("S34", "CMMC Login History by Computer");
                }
                else if (reportTypeInt == NISTReportInt)
                {
                    reportModule = category._getstring("S36", "NIST CSF Assessment");
                    reportModuleCapitalized = category._getstring("S35", "NIST CSF ASSESSMENT");
                    reportName = category._getstring("S37", "NIST CSF Login History by Computer");
                }
                else if (reportTypeInt == GDPRReportInt)
                {
                    reportModule = category._getstring("S30", "GDPR Assessment");
                    reportModuleCapitalized = category._getstring("S29", "GDPR ASSESSMENT");
                    reportName = category._getstring("S41", "Login History by Computer Report");
                }
                else if (reportTypeInt == CyberRiskReportInt)
                {
                    reportModule = category._getstring("S39", "Cyber Risk Assessment");
                    reportModuleCapitalized = category._getstring("S38", "CYBER RISK ASSESSMENT");
                    reportName = category._getstring("S41", "Login History by Computer Report");
                }
                else if (reportTypeInt == UKGDPRReportInt)
                {
                    reportModule = category._getstring("S42", "UK GDPR Assessment");
                    reportModuleCapitalized = category._getstring("S43", "UK GDPR ASSESSMENT");
                    reportName = category._getstring("S41", "Login History by Computer Report");
                }

                // The run date and the ReportName list must be set before the header and footer
                // are built, because that call receives the style and reads them from it.
                _reportStyle.SetRunDateAd(data);

                // add report footer and header
                _reportStyle.ReportName = new List<String>() { reportModule, reportName };
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, reportModuleCapitalized, _reportStyle, theme);

                // The cover table comes first, followed by a chunkable page break so the body
                // begins on a new page and in a part pcm can split.
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm); // add page break

                // =============== main body ===============

                bookmarkidAndTargetDict = new Dictionary<string, string>();

                // MainSection fills bookmarkidAndTargetDict as it adds bookmarks, which is why the
                // map is reset just before this call and read only after it.
                MainSection(ref doc, data, pcm, reportTypeInt);


                // The last part of the document must go to pcm.SaveChunk before the bookmark pass,
                // because OverWriteFirstDocxWithCorrectOtherFileBookmarks works on the files
                // already saved.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                pcm.SaveChunk(doc);

                // take the files now generated in the document directory and corrects for bookmarks
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Errors go only to the console; nothing is rethrown, so a failed run leaves
                // whatever pcm had saved before the failure.
                Console.WriteLine(e);
            }

            // Restores the culture saved on entry; this runs after the catch, so it also happens
            // when building failed.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Heading text for the group of computers with no domain: the SAM report uses the text
        /// from NetworkLargeFullDetail2.GetOtherString(), and every other report type uses the S8
        /// string. TableOfContents and MainSection both call this, so the contents entry and the
        /// chapter heading always match.
        /// </summary>
        public static string GetStringDomainNoDomainOrOther(int reportTypeInt)
        {

            if (reportTypeInt == SAMReportInt)
            {
                return NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherString();
            }
            else
            {
                return category._getstring("S8", "Domain: No Domain");
            }
        }

        // Table of contents is generated using hyperlinks.
        public static void TableOfContents(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, int reportTypeInt)
        {

            // Domain numbers c here must match the chapter numbers i in MainSection. Both count
            // only domains that have at least one computer with logon events, in the order
            // GetDomains returns, and both give the no-domain group the next number, so each
            // hyperlink target equals a bookmark name added later.
            List<SqlDomain> domains = data.GetDomains();

            OfficeWordAPIUtil.AddParagraphStyle(doc, category._getstring("S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            List<KeyValuePair<string,string>> targetBookmarkandTextList = new List<KeyValuePair<string, string>>(); //this list is added each time and submitted to the AddHyperlinkToBookmarkReportModernization function which will add the links to the later tables at the end

            // c is the running domain number. Empty domains are skipped with continue before c is
            // increased, so numbers have no gaps; for example, domains A (2 computers), B (0) and
            // C (1) get numbers 1 and 2.
            int c = 1;

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                foreach (SqlDomain d in domains)
                {
                    // Keys are computer names and values are computer ids; only computers with
                    // logon events are returned, and the no-domain group is fetched by passing -1.
                    Dictionary<string, int> computers = data.GetComputerIdsWithLogonEventsForDomain(d.id, false);
                    if (computers.Count < 1) continue;
                    int k = 1;
                    foreach (KeyValuePair<string, int> c3 in computers)
                    {
                        // The link target is the S7 string followed by the domain and computer
                        // numbers with no separator (domain 2, computer 3 gives the S7 text plus
                        // "23"), and the visible text is "2.3 " plus the computer name.
                        // MainSection builds the same target name for its bookmark.
                        targetBookmarkandTextList.Add(new KeyValuePair<string, string>(category._getstring("S7", "Computer") + c.ToString() + k.ToString(), c.ToString() + "." + k.ToString() + " " + c3.Key));
                        k++;
                    }
                    // Workgroups are shown with the S31 label, but their bookmark still uses the
                    // S5 prefix, so the target naming is the same for domains and workgroups.
                    if (!d.IsWorkgroup)
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(category._getstring("S5", "Domain") + c.ToString(), category._getstring("S5", "Domain") + ": " + d.Name, c, doc, targetBookmarkandTextList);
                    }

                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(category._getstring("S5", "Domain") + c.ToString(), category._getstring("S31", "Workgroup") + ": " + d.Name, c, doc, targetBookmarkandTextList);
                    }
                    c++;
                    // The child list is reused for every domain, so it is cleared after each
                    // domain's links have been added to the document.
                    targetBookmarkandTextList.Clear();
                }

                // Clearing again here leaves the list empty before the no-domain entries,
                // including when there were no domains at all.
                targetBookmarkandTextList.Clear();
                // After the loop c already holds the next free number, which becomes the number of
                // the no-domain group.
                Dictionary<string, int> computersnd = data.GetComputerIdsWithLogonEventsForDomain(-1, false);
                if (computersnd.Count > 0)
                {
                    int k = 1;
                    foreach (KeyValuePair<string, int> c2 in computersnd)
                    {
                        targetBookmarkandTextList.Add(new KeyValuePair<string, string>(category._getstring("S7", "Computer") + c.ToString() + k.ToString(), c.ToString() + "." + k.ToString() + " " + c2.Key));
                        k++;
                    }
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(category._getstring("S5", "Domain") + c.ToString(), GetStringDomainNoDomainOrOther(reportTypeInt), c, doc, targetBookmarkandTextList);
                }
            }
            else
            {
                // The older layout writes its entries directly; c is passed by reference so the
                // numbering continues in the same variable.
                TableOfContentsNonmodernized(ref doc, data, pcm, domains, ref c, reportTypeInt);
            }
        }

        /// <summary>
        /// Writes the contents in the older format, one hyperlink per domain followed by indented
        /// links for its computers, then one page break at the end. It applies the same skip and
        /// numbering rules as the modern path so its links land on the bookmarks MainSection
        /// creates.
        /// </summary>
        public static void TableOfContentsNonmodernized(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, List<SqlDomain> domains, ref int c, int reportTypeInt)
        {
            foreach (SqlDomain d in domains)
            {
                Dictionary<string, int> computers = data.GetComputerIdsWithLogonEventsForDomain(d.id, false);

                // Skipping here before c++ keeps the numbers in step with MainSection, which skips
                // the same empty domains.
                if (computers.Count < 1) continue;

                if (!d.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(category._getstring("S5", "Domain") + c.ToString(), category._getstring("S5", "Domain") + ": " + d.Name, c.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(category._getstring("S5", "Domain") + c.ToString(), category._getstring("S31", "Workgroup") + ": " + d.Name, c.ToString() + " - ", doc);
                }

                int k = 1;
                foreach (KeyValuePair<string, int> c1 in computers)
                {
                    // The arguments are evaluated left to right, so the bookmark name reads k
                    // before k++ runs and the label uses the same k value before it goes up. With
                    // c=1 and k=2 both refer to computer 1.2, and k then becomes 3.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Computer" + c.ToString() + k.ToString(), c1.Key, c.ToString() + "." + k++.ToString() + " - ", doc, 1);
                }

                c++;
            }

            // Computers with no domain are fetched with id -1 and placed last, under the number c
            // has reached after the domain loop.
            Dictionary<string, int> computersnd = data.GetComputerIdsWithLogonEventsForDomain(-1, false);

            if (computersnd.Count > 0)
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(category._getstring("S5", "Domain") + c.ToString(), GetStringDomainNoDomainOrOther(reportTypeInt), c.ToString() + " - ", doc);

                int z = 1;
                foreach (KeyValuePair<string, int> c2 in computersnd)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(category._getstring("S7", "Computer") + c.ToString() + z.ToString(), c2.Key, c.ToString() + "." + z++.ToString() + " - ", doc, 1);
                }
            }

            // Only this older path ends the contents with its own chunkable page break.
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm); // add page break
        }


        // ============= main section ==============
        public static void MainSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, int reportTypeInt)
        {
            // A null data object writes nothing at all, not even the "No entries." message.
            if (data == null) return;

            
            // Total count of computers with logon events across all domains plus the no-domain
            // group; it only decides whether the body gets the "No entries." message or the full
            // contents and chapters.
            int computersNoDomaincount = data.GetComputerIdsWithLogonEventsForDomain(-1, false).Count;

            List<SqlDomain> domaincountlist = data.GetDomains();
            int domainscount = 0;
            foreach (SqlDomain d in domaincountlist)
            {
                Dictionary<string, int> computers = data.GetComputerIdsWithLogonEventsForDomain(d.id, false);
                domainscount += computers.Count;
            }

            // With nothing to report, five empty paragraphs push the centered "No entries." line
            // down the page, and no contents list or chapters are written.
            if (computersNoDomaincount + domainscount == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."), HorizontalAlignmentType.Center);
            }
            else
            {
                // add list of domains with hyperlinks to section titles
                TableOfContents(ref doc, data, pcm, reportTypeInt);

                // Fetched once up front and reused after the domain loop for the final no-domain
                // group.
                Dictionary<string, int> computersNoDomain = data.GetComputerIdsWithLogonEventsForDomain(-1, false);

                // Chapter number i follows the same rule as c in TableOfContents: it goes up only
                // for domains that produced a chapter.
                int i = 1;
                foreach (SqlDomain d in domaincountlist)
                {
                    
                    Dictionary<string, int> computers = data.GetComputerIdsWithLogonEventsForDomain(d.id, false);
                    // Skipping empty domains before i++ keeps the chapter numbers in step with the
                    // contents hyperlinks.
                    if (computers.Count < 1) continue;

                    // Each domain starts a new chunk, and its bookmark is recorded in
                    // bookmarkidAndTargetDict with pcm so links from the contents can be fixed up
                    // across chunk files.
                    OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                    OfficeWordAPIUtil.AddBookmark(category._getstring("S5", "Domain") + i.ToString(), doc, bookmarkidAndTargetDict, pcm);

                    if (!d.IsWorkgroup)
                    {
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, i.ToString() + " - " + category._getstring("S5", "Domain") + ": " + d.name, "Heading 1");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, i.ToString() + " - " + category._getstring("S31", "Workgroup") + ": " + d.name, "Heading 1");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    int j = 1;
                    foreach (KeyValuePair<string, int> c in computers)
                    {
                        // The first computer follows the domain heading directly after a spacer.
                        // Each later computer first has trailing page breaks or blank lines
                        // trimmed, then starts a new chunk and an empty page-break paragraph, so
                        // every computer begins on its own page without an extra blank page.
                        if (j != 1)
                        {
                            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                            OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                        // The bookmark name is taken while j still has its current value, and the
                        // heading then uses j++ for the same number. Domain 1, computer 2 gets the
                        // S7 text plus "12" and the heading "1.2 - name", matching the contents
                        // entry.
                        OfficeWordAPIUtil.AddBookmark(category._getstring("S7", "Computer") + i.ToString() + j.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, i.ToString() + "." + j++.ToString() + " - " + c.Key, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        AddComputerSection(ref doc, data, c.Key, c.Value);
                    }

                    i++;

                }

                // The no-domain group gets chapter number i, which after the loop is one more than
                // the last domain chapter, matching the number TableOfContents gave it.
                if (computersNoDomain.Count > 0)
                {
                    // Unlike the domain chapters, this group's bookmark is not preceded by
                    // AddChunk, so it goes into the chunk still open from the last domain.
                    OfficeWordAPIUtil.AddBookmark(category._getstring("S5", "Domain") + i.ToString(), doc, bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, i.ToString() + " - " + GetStringDomainNoDomainOrOther(reportTypeInt), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    int j = 1;
                    foreach (KeyValuePair<string, int> c in computersNoDomain)
                    {
                        if (j != 1)
                        {
                            OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                            OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                        OfficeWordAPIUtil.AddBookmark(category._getstring("S7", "Computer") + i.ToString() + j.ToString(), doc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, i.ToString() + "." + j++.ToString() + " - " + c.Key, "Heading 2");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        AddComputerSection(ref doc, data, c.Key, c.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one computer's details: it reads the computer row by id, builds a best OS string
        /// and a DNS list, adds the network table, then adds one logon-type section for each
        /// non-empty event list. computerName is not used in the shown body; the heading is written
        /// by MainSection.
        /// </summary>
        public static void AddComputerSection(ref WordDocument doc, AssessmentData data, string computerName, int computerId)
        {
            DataTable table = new DataTable();
            // The query is expected to return the row for this id; Rows[0] is used without
            // checking the row count.
            data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref table);

            DataRow row = table.Rows[0];

            string ipAddress = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
            string dnsEntries = SQLiteDatabase.GetStringFromDataRow(row, "dnsEntries");
            string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
            string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
            
            string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");

            // Starts as empty so that when the column read throws, an empty release id is passed
            // to GetBestComputerOs.
            string releaseID = "";
            try
            {
                releaseID = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
            }
            catch(Exception)//some saves more than a year old did not have this column
            {

            }

            string displayVersion = "";
            try
            {
                displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
            }
            catch (Exception)//some saves more than a year old did not have this column
            {

            }

            // build os from best information available
            string bestOs = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, releaseID, displayVersion);

            // The stored DNS entry is lowercased and kept only when non-empty; GetHostnamesFromIp
            // then appends names found for the IP addresses to the same list.
            List<string> dnsEntriesList = new List<string>();
            if (dnsEntries != "")
            {
                dnsEntriesList.Add(dnsEntries.ToLower());
            }
            // compile the host names based on ip as well and add to existing list
            data.GetHostnamesFromIp(ipAddress, ref dnsEntriesList);
            // The list is joined with ", "; for example a stored entry "PC1.corp.local" plus one
            // name found from the IP gives "pc1.corp.local, " followed by that name, and an empty
            // list gives an empty cell.
            dnsEntries = String.Join(", ", dnsEntriesList.ToArray());

            // Build a table header for the computer with it's name, and IP and dns addresses
            AddNetworkTable(ref doc, ipAddress, dnsEntries, bestOs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // get logon events for different logon types
            List<LogonEvent> interactives = new List<LogonEvent>();
            List<LogonEvent> remoteInteractives = new List<LogonEvent>();
            List<LogonEvent> networks = new List<LogonEvent>();
            Boolean capped = false;

            // The three lists and capped are filled through ref parameters; capped set to true
            // triggers the note that only the most recent events are analyzed.
            data.GetLogonEventsForComputer(true, computerId, false, ref interactives, ref remoteInteractives, ref networks, ref capped);

            if (capped)
            {
                OfficeWordAPIUtil.AddPara(doc, category._getstring("S46", "Only the 5,000 most recent events are analyzed."));
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }


            // check days coverage to insert warnings when coverage < 7 and coverage < 30
            bool has7DayData = true;
            bool has30DayData = true;
            // Both flags start true and are set by HasLoginData. Each AddLogonTypeSection call
            // uses them to pick the pie-chart window and to mark or blank the 7 and 30 day
            // columns.
            data.HasLoginData(computerId, ref has7DayData, ref has30DayData);

            //Organizing by Logon Type 
            if (interactives.Count > 0)
            {
                // Logon types with no events get no heading or table. An empty paragraph follows
                // the interactive and remote interactive sections, but none follows the network
                // section, which is the last.
                AddLogonTypeSection(data, ref doc, interactives, category._getstring("S9", "Interactive Logon (logon at keyboard and screen of system)"), has7DayData, has30DayData);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (remoteInteractives.Count > 0)
            {
                AddLogonTypeSection(data, ref doc, remoteInteractives, category._getstring("S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), has7DayData, has30DayData);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            if (networks.Count > 0)
            {
                AddLogonTypeSection(data, ref doc, networks, category._getstring("S11", "Network Logon (logon for remote access to a system resource, such as a shared folder)"), has7DayData, has30DayData);
            }
            
        }

        /// <summary>
        /// Builds a two-column table with three rows: operating system, DNS names and IP addresses,
        /// in that order. Labels are bold and all text is centered, with widths 25 and 75 for the
        /// label and value columns.
        /// </summary>
        public static void AddNetworkTable(ref WordDocument doc, string ipAddresses, string dnsEntries, string os)
        {
            Table t1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // The widths are indexed by position: index 0 for every label cell and index 1 for
            // every value cell.
            int[] hcellwidth = new int[] { 25, 75 };

            Cell oscell = OfficeWordAPIUtil.CreateCell(category._getstring("S23", "Operating System"), HorizontalAlignmentType.Center, true, false, false, hcellwidth[0], "");
            Cell os1cell = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Center, false, false, false, hcellwidth[1], "");
            Independentsoft.Office.Word.Tables.Row _os = new Independentsoft.Office.Word.Tables.Row();
            _os.Add(oscell);
            _os.Add(os1cell);

            Cell hostnamecell = OfficeWordAPIUtil.CreateCell(category._getstring("S12", "DNS Name(s)"), HorizontalAlignmentType.Center, true, false, false, hcellwidth[0], "");
            Cell hostname1cell = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Center, false, false, false, hcellwidth[1], "");
            Independentsoft.Office.Word.Tables.Row _hostname = new Independentsoft.Office.Word.Tables.Row();
            _hostname.Add(hostnamecell);
            _hostname.Add(hostname1cell);

            Cell ipcell = OfficeWordAPIUtil.CreateCell(category._getstring("S13", "IP Address(es)"), HorizontalAlignmentType.Center, true, false, false, hcellwidth[0], "");
            Cell ip1cell = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Center, false, false, false, hcellwidth[1], "");
            Independentsoft.Office.Word.Tables.Row _ip = new Independentsoft.Office.Word.Tables.Row();
            _ip.Add(ipcell);
            _ip.Add(ip1cell);

            // Rows are added in the order OS, DNS, IP, which sets their order in the document; the
            // third argument is 1 for all three.
            ReportModernUtil.AddRowToTableReportModernization(t1, _os, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(t1, _hostname, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            ReportModernUtil.AddRowToTableReportModernization(t1, _ip, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            

            // Text size is applied after all rows are in place so it reaches every cell before the
            // table is added to the body.
            OfficeWordAPIUtil.TableTextSize(t1);
            doc.Body.Add(t1);

        }

        // subheading should be "Interactive Logon ..." or "Remote Interactive Logon" or "Network Logon"

        public static void AddLogonTypeSection(AssessmentData adata, ref WordDocument doc, List<LogonEvent> eventList, String subHeading, Boolean has7DayData, Boolean has30DayData)
        {
            // Writes one logon-type section: a Heading 3, a pair of pie charts for the top
            // successful and failed users, and a per-user table of counts for the past 24 hours, 7
            // days and 30 days. It reads the static _reportStyle for the chart quality, so
            // GenerateDocument must have set it first.
            OfficeWordAPIUtil.AddParagraphStyle(doc, subHeading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Rows come from AssessmentData.GetRowsForLogonEvents, keyed by username, each row
            // holding the six success and failure counters.
            SortedDictionary<string, Security.SQLite.Data.HistoryReportRow> historyReport = AssessmentData.GetRowsForLogonEvents(eventList, adata);

            Dictionary<string, int> successfulLogins = new Dictionary<string, int>();
            Dictionary<string, int> failedLogins = new Dictionary<string, int>();
            // The non-generic enumerator returns Key and Value as object, so each is cast back to
            // its real type below.
            IDictionaryEnumerator historyReportEnum = historyReport.GetEnumerator();

            int totalSuccessLogins = 0;
            int totalFailedLogins = 0;

            // get total and success/users for both pie charts
            while (historyReportEnum.MoveNext())
            {
                var username = (string)historyReportEnum.Key;

                var historyRow = (Security.SQLite.Data.HistoryReportRow)historyReportEnum.Value;
                // System users are left out of the pie charts and totals only; the table below
                // still lists them.
                if (NdHelper.IsSystemUser(historyRow.Username)) continue;

                int successCount = 0;
                int failCount = 0;

                // The widest window that has data is used for the charts: 30 days uses the overall
                // counts, 7 days uses the 7 day counts, otherwise the 24 hour counts. With
                // has30DayData false and has7DayData true, a row with 4 successes and 1 failure in
                // 7 days adds 4 and 1.
                if (has30DayData)
                {
                    successCount = historyRow.OverallSuccessfulLogins;
                    failCount = historyRow.OverallFailedLogins;
                }
                else if (has7DayData)
                {
                    successCount = historyRow.SuccessfulLogins7Days;
                    failCount = historyRow.FailedLogins7Days;
                }
                else
                {
                    // only use day counting window
                    successCount = historyRow.SuccessfulLogins24Hours;
                    failCount = historyRow.FailedLogins24Hours;
                }

                // Users with zero count in the chosen window are not added, so they never show up
                // as empty slices. ContainsKey merges rows that carry the same Username under
                // different keys.
                if (successCount > 0)
                {
                    if (successfulLogins.ContainsKey(historyRow.Username))
                    {
                        successfulLogins[historyRow.Username] += successCount;
                    }
                    else
                    {
                        successfulLogins.Add(historyRow.Username, successCount);
                    }

                    totalSuccessLogins += successCount;
                }

                if (failCount > 0)
                {
                    if (failedLogins.ContainsKey(historyRow.Username))
                    {
                        failedLogins[historyRow.Username] += failCount;
                    }
                    else
                    {
                        failedLogins.Add(historyRow.Username, failCount);
                    }
                    totalFailedLogins += failCount;
                }

            }


            // One row with two cells of 50 percent each: successes go on the left and failures on
            // the right.
            Table piesTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Cell piesCell1 = new Cell();
            piesCell1.Width = new Width(TableWidthUnit.Percent, 50);
            Cell piesCell2 = new Cell();
            piesCell2.Width = new Width(TableWidthUnit.Percent, 50);

            Independentsoft.Office.Word.Tables.Row _pie1 = new Independentsoft.Office.Word.Tables.Row();
            _pie1.Add(piesCell1);
            _pie1.Add(piesCell2);

            // The subtitle window follows the same precedence as the counts above, so the label
            // always names the window the totals came from, for example "Past 7 Days (Total: 12)".
            String dayWindow = "";

            if (has30DayData)
            {
                dayWindow = category._getstring("S17", "Past 30 Days");
            }
            else if (has7DayData)
            {
                dayWindow = category._getstring("S18", "Past 7 Days");
            }
            else
            {
                dayWindow = category._getstring("S19", "Past 24 Hours");
            }


            // The chart style comes from the report style. Legacy uses PieChartTopFive; Standard2D
            // and Transparent3D both use PieChartTopFiveBigger, differing only in the boolean
            // passed before the ChartSettings. Any other quality value leaves the cell empty.
            if (successfulLogins.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap topSuccessesPie = ChartsAndGraphs.PieChartTopFive(successfulLogins, category._getstring("S14", "Successful Logons"), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalSuccessLogins.ToString() + ")", 310, 223, true);

                    Independentsoft.Office.Word.Paragraph sipgraph = ChartsAndGraphs.GetParagraphFromImage(topSuccessesPie, HorizontalAlignmentType.Left);
                    piesCell1.Add(sipgraph);

                    // The bitmap is disposed only once GetParagraphFromImage has built the
                    // paragraph from it.
                    topSuccessesPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap topSuccessesPie = ChartsAndGraphs.PieChartTopFiveBigger(successfulLogins, category._getstring("S14", "Successful Logons"), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalSuccessLogins.ToString() + ")", 310, 223, true, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                    Independentsoft.Office.Word.Paragraph sipgraph = ChartsAndGraphs.GetParagraphFromImageScale(topSuccessesPie, 310, 223, HorizontalAlignmentType.Left);
                    piesCell1.Add(sipgraph);

                    topSuccessesPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap topSuccessesPie = ChartsAndGraphs.PieChartTopFiveBigger(successfulLogins, category._getstring("S14", "Successful Logons"), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalSuccessLogins.ToString() + ")", 310, 223, true, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                    Independentsoft.Office.Word.Paragraph sipgraph = ChartsAndGraphs.GetParagraphFromImageScale(topSuccessesPie, 310, 223, HorizontalAlignmentType.Left);
                    piesCell1.Add(sipgraph);

                    topSuccessesPie.Dispose();
                }
            }
            else
            {
                // With no successes the left cell holds a text line at font size value 20 instead
                // of a chart, centered vertically so it lines up with a chart in the other cell.
                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(category._getstring("S26", "No successful logons"), HorizontalAlignmentType.Left, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, 20);
                piesCell1.Add(p);
                piesCell1.VerticalAlignment = VerticalAlignmentType.Center;
            }
            // Mirrors the success branch above for failed logons, placing the chart or the "No
            // failed logons" text in the right cell.
            if (failedLogins.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap topFailurePie = ChartsAndGraphs.PieChartTopFive(failedLogins, category._getstring("S15", "Failed Logons "), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalFailedLogins.ToString() + ")", 310, 223, true);

                    Independentsoft.Office.Word.Paragraph fipgraph = ChartsAndGraphs.GetParagraphFromImage(topFailurePie, HorizontalAlignmentType.Left);
                    piesCell2.Add(fipgraph);

                    topFailurePie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap topFailurePie = ChartsAndGraphs.PieChartTopFiveBigger(failedLogins, category._getstring("S15", "Failed Logons "), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalFailedLogins.ToString() + ")", 310, 223, true, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                    Independentsoft.Office.Word.Paragraph fipgraph = ChartsAndGraphs.GetParagraphFromImageScale(topFailurePie, 310, 223, HorizontalAlignmentType.Left);
                    piesCell2.Add(fipgraph);

                    topFailurePie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap topFailurePie = ChartsAndGraphs.PieChartTopFiveBigger(failedLogins, category._getstring("S15", "Failed Logons "), dayWindow + " (" + category._getstring("S28", "Total") + ": " + totalFailedLogins.ToString() + ")", 310, 223, true, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));

                    Independentsoft.Office.Word.Paragraph fipgraph = ChartsAndGraphs.GetParagraphFromImageScale(topFailurePie, 310, 223, HorizontalAlignmentType.Left);
                    piesCell2.Add(fipgraph);

                    topFailurePie.Dispose();
                }
            }
            else
            {
                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(category._getstring("S27", "No failed logons"), HorizontalAlignmentType.Left, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, 20);
                piesCell2.Add(p);
                piesCell2.VerticalAlignment = VerticalAlignmentType.Center;
            }


            // The pie row is added to the table only after both cells are filled, and the table is
            // then appended to the body.
            piesTable.Add(_pie1);
            doc.Body.Add(piesTable);


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The count table has seven grid columns: the user column and then two groups of three
            // (24 hours, 7 days, 30 days), first for successes and then for failures.
            Table t1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            // Only indexes 0 (user column, 40), 2 (each count column, 10) and 7 (each group
            // heading, 30) are read below.
            int[] headerCellWidth = new int[] { 40, 10, 10, 10, 10, 10, 10, 30 };

            Cell[] headerCell = new Cell[3];

            Cell blank = new Cell();

            // First header row: "User" starts a vertical merge that the second row continues, and
            // each group heading spans three grid columns, so the row covers 1 + 3 + 3 = 7
            // columns.
            headerCell[0] = OfficeWordAPIUtil.CreateCell(category._getstring("S16", "User"), HorizontalAlignmentType.Center, true, false, false, headerCellWidth[0], "center");
            headerCell[1] = OfficeWordAPIUtil.CreateCell(category._getstring("S14", "Successful Logons"), HorizontalAlignmentType.Left, true, false, false, headerCellWidth[7], "");
            headerCell[2] = OfficeWordAPIUtil.CreateCell(category._getstring("S15", "Failed Logons"), HorizontalAlignmentType.Left, true, false, false, headerCellWidth[7], "");
            // The vertical merge for the User cell starts here and is continued by headerCell2[0]
            // in the second header row.
            headerCell[0].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
            headerCell[1].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };
            headerCell[2].VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Start };

            headerCell[1].GridSpan = 3;
            headerCell[2].GridSpan = 3;

            BottomBorder headerTop = new BottomBorder();
            headerTop.Style = StandardBorderStyle.Thick;
            headerTop.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            Independentsoft.Office.Word.Tables.Row _headerrow1 = new Independentsoft.Office.Word.Tables.Row();
            for (int i = 0; i < 3; i++)
                _headerrow1.Add(headerCell[i]);

            // and a border
            headerCell[1].BottomBorder = headerTop;
            headerCell[2].BottomBorder = headerTop;

            // Second header row: a blank continuation cell under "User", then the three window
            // labels for successes and again for failures.
            Cell[] headerCell2 = new Cell[7];
            headerCell2[0] = OfficeWordAPIUtil.CreateCell("" , HorizontalAlignmentType.Left, true, false, false, headerCellWidth[0], "center");
            headerCell2[1] = OfficeWordAPIUtil.CreateCell(category._getstring("S19", "Past 24 Hours"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");
            // A window without data gets a "*" on its label, which points to the footnote added
            // after the table.
            headerCell2[2] = OfficeWordAPIUtil.CreateCell(category._getstring("S18", "Past 7 Days") + (has7DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");
            headerCell2[3] = OfficeWordAPIUtil.CreateCell(category._getstring("S17", "Past 30 Days") + (has30DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");
            headerCell2[4] = OfficeWordAPIUtil.CreateCell(category._getstring("S19", "Past 24 Hours"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");
            headerCell2[5] = OfficeWordAPIUtil.CreateCell(category._getstring("S18", "Past 7 Days") +(has7DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");
            headerCell2[6] = OfficeWordAPIUtil.CreateCell(category._getstring("S17", "Past 30 Days") +(has30DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, headerCellWidth[2], "");


            // This continuation makes the "User" heading span both header rows.
            headerCell2[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continuation);

            // and a border
            RightBorder headerBorderBetweenTables = new RightBorder();
            headerBorderBetweenTables.Style = StandardBorderStyle.Thick;
            headerBorderBetweenTables.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

            Independentsoft.Office.Word.Tables.Row _headerrow2 = new Independentsoft.Office.Word.Tables.Row();
            for (int i = 0; i < headerCell2.Length; i++)
                _headerrow2.Add(headerCell2[i]);

            // and a border
            headerCell2[3].RightBorder = headerBorderBetweenTables;
            // The same white right border sits on the last success column and on the success group
            // heading, which separates the success and failure groups in both header rows.
            headerCell[1].RightBorder = headerBorderBetweenTables;


            // Both header rows use the same formatting arguments so the two rows match in style.
            ReportModernUtil.AddHeaderRowToTableReportModernization(t1, _headerrow1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(t1, _headerrow2, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);


            // Marks both header rows to repeat, so a table that runs over several pages keeps its
            // two-row heading.
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(_headerrow1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(_headerrow2);

            Cell[] dataCells = new Cell[7];

            // The table lists users sorted by String.CompareTo, which compares using the thread's
            // current culture, here the report culture set in GenerateDocument, not the key order
            // of the SortedDictionary.
            List<Security.SQLite.Data.HistoryReportRow> forChart = historyReport.Values.ToList();
            forChart.Sort(delegate (Security.SQLite.Data.HistoryReportRow a1, Security.SQLite.Data.HistoryReportRow b)
            {
                return a1.Username.CompareTo(b.Username);
            });

            foreach (var historyRow in forChart)
            {
                // Rows with all six counts at zero are skipped; a row with any non-zero count in
                // any window is listed.
                if (historyRow.SuccessfulLogins24Hours == 0 && historyRow.SuccessfulLogins7Days == 0 && historyRow.OverallSuccessfulLogins == 0 && historyRow.FailedLogins24Hours == 0 && historyRow.FailedLogins7Days == 0 && historyRow.OverallFailedLogins == 0)
                    continue;

                for (int i = 0; i < dataCells.Length; i++) dataCells[i] = new Cell();

                // add username
                String username = "N/A";
                // A null or empty username is shown as "N/A".
                if (!String.IsNullOrEmpty(historyRow.Username))
                {
                    username = historyRow.Username;
                }

                string username2 = username;

                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(username2, HorizontalAlignmentType.Center, false, false, false);
                dataCells[0].Add(p);

                //Charting Logon Events
                Independentsoft.Office.Word.Paragraph success24 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Independentsoft.Office.Word.Paragraph success7day = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Independentsoft.Office.Word.Paragraph success30day = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Paragraph failure24 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Independentsoft.Office.Word.Paragraph failure7day = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                Independentsoft.Office.Word.Paragraph failure30day = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

                Independentsoft.Office.Word.Run s24 = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run s7d = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run s30d = new Independentsoft.Office.Word.Run();

                Independentsoft.Office.Word.Run f24 = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run f7d = new Independentsoft.Office.Word.Run();
                Independentsoft.Office.Word.Run f30d = new Independentsoft.Office.Word.Run();

                // Seven fresh cells are added to each row in column order: user, three success
                // counts, then three failure counts.
                Independentsoft.Office.Word.Tables.Row _row = new Independentsoft.Office.Word.Tables.Row();
                for (int i = 0; i < dataCells.Length; i++) _row.Add(dataCells[i]);
                
                // The row is added to the table here, and its count cells are filled by the
                // branches below.
                ReportModernUtil.AddRowToTableReportModernization(t1, _row, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                
                // past 24 hours succesful logins
                if (historyRow.SuccessfulLogins24Hours == 0)
                {
                    // Color rules for every count cell: zero is shown with "disabled", a non-zero
                    // success with "green" and a non-zero failure with "red".
                    s24 = OfficeWordAPIUtil.CreateRunColor(historyRow.SuccessfulLogins24Hours.ToString(), false, false, false, "disabled");

                    success24.Add(s24);
                    dataCells[1].Add(success24);

                }
                else
                {
                    s24 = OfficeWordAPIUtil.CreateRunColor(historyRow.SuccessfulLogins24Hours.ToString(), false, false, false, "green");

                    success24.Add(s24);
                    dataCells[1].Add(success24);
                }

                // past 7 days successful logins
                if (has7DayData == false)
                {
                    // When the 7 day window has no data the cell shows a disabled "-" instead of a
                    // count, whatever the row holds.
                    s7d = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");

                    success7day.Add(s7d);
                    dataCells[2].Add(success7day);

                }
                else
                {
                    if (historyRow.SuccessfulLogins7Days == 0)
                    {
                        s7d = OfficeWordAPIUtil.CreateRunColor(historyRow.SuccessfulLogins7Days.ToString(), false, false, false, "disabled");

                        success7day.Add(s7d);
                        dataCells[2].Add(success7day);

                    }
                    else
                    {
                        s7d = OfficeWordAPIUtil.CreateRunColor(historyRow.SuccessfulLogins7Days.ToString(), false, false, false, "green");

                        success7day.Add(s7d);
                        dataCells[2].Add(success7day);
                    }
                }

                // past 30 days successful logins

                if (has30DayData == false)
                {
                    s30d = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");

                    success30day.Add(s30d);
                    dataCells[3].Add(success30day);

                }
                else
                {

                    // The 30 day column shows the overall counts, the same values the pie charts
                    // use when 30 day data exists; with has30DayData false an overall count of 9
                    // still shows as "-".
                    if (historyRow.OverallSuccessfulLogins == 0)
                    {
                        s30d = OfficeWordAPIUtil.CreateRunColor(historyRow.OverallSuccessfulLogins.ToString(), false, false, false, "disabled");

                        success30day.Add(s30d);
                        dataCells[3].Add(success30day);

                    }
                    else
                    {
                        s30d = OfficeWordAPIUtil.CreateRunColor(historyRow.OverallSuccessfulLogins.ToString(), false, false, false, "green");

                        success30day.Add(s30d);
                        dataCells[3].Add(success30day);
                    }
                }

                // past 24 hours failed logons
                if (historyRow.FailedLogins24Hours == 0)
                {
                    f24 = OfficeWordAPIUtil.CreateRunColor(historyRow.FailedLogins24Hours.ToString(), false, false, false, "disabled");

                    failure24.Add(f24);
                    dataCells[4].Add(failure24);
                }
                else
                {
                    // Failed logons in the past 24 hours use the same zero-disabled rule as the
                    // success columns, but with "red" for non-zero values.
                    f24 = OfficeWordAPIUtil.CreateRunColor(historyRow.FailedLogins24Hours.ToString(), false, false, false, "red");

                    failure24.Add(f24);
                    dataCells[4].Add(failure24);
                }

                // past 7 days failed logons
                if (has7DayData == false)
                {
                    f7d = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");

                    failure7day.Add(f7d);
                    dataCells[5].Add(failure7day);

                }
                else
                {
                    if (historyRow.FailedLogins7Days == 0)
                    {
                        f7d = OfficeWordAPIUtil.CreateRunColor(historyRow.FailedLogins7Days.ToString(), false, false, false, "disabled");

                        failure7day.Add(f7d);
                        dataCells[5].Add(failure7day);
                    }
                    else
                    {
                        f7d = OfficeWordAPIUtil.CreateRunColor(historyRow.FailedLogins7Days.ToString(), false, false, false, "red");

                        failure7day.Add(f7d);
                        dataCells[5].Add(failure7day);
                    }
                }

                // past 30 days failed logons

                if (has30DayData == false)
                {
                    f30d = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");

                    failure30day.Add(f30d);
                    dataCells[6].Add(failure30day);

                }
                else
                {

                    if (historyRow.OverallFailedLogins == 0)
                    {
                        f30d = OfficeWordAPIUtil.CreateRunColor(historyRow.OverallFailedLogins.ToString(), false, false, false, "disabled");

                        failure30day.Add(f30d);
                        dataCells[6].Add(failure30day);
                    }
                    else
                    {
                        f30d = OfficeWordAPIUtil.CreateRunColor(historyRow.OverallFailedLogins.ToString(), false, false, false, "red");

                        failure30day.Add(f30d);
                        dataCells[6].Add(failure30day);
                    }
                }
            }
            
            // Text size is set after all data rows are in place so every cell gets it, and then
            // the table is appended.
            OfficeWordAPIUtil.TableTextSize(t1);
            doc.Body.Add(t1);
            
            //Insert warning that uncovered days are not available if coverage is less than requested windows.
            if (has7DayData == false)
            {

                // Only one footnote is written. A missing 7 day window takes priority, so when
                // both windows lack data only the 7 day note appears, which matches the asterisks
                // on both 7 and 30 day labels.
                OfficeWordAPIUtil.AddEmptyPara(doc);

                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(
                    "* " +
                    category._getstring("S45",
                        "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."),
                    HorizontalAlignmentType.Center, false, true, false
                    );


                doc.Body.Add(p);
            }
            else if(has30DayData == false)
            {
                // Reached only when 7 day data exists but 30 day data does not, matching the
                // asterisk that appears only on the 30 day labels.
                OfficeWordAPIUtil.AddEmptyPara(doc);

                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(
                    "* " +
                    category._getstring("S44",
                        "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."),
                    HorizontalAlignmentType.Center, false, true, false
                );


                doc.Body.Add(p);
            }
        }
        

        /// <summary>
        /// Groups logon events into one HistoryReportRow per user, adding each event's counts to
        /// the failed or successful counters. The result is keyed by the lowercased user string, so
        /// enumeration runs in ordinal order of those keys.
        /// </summary>
        public static SortedDictionary<string, Security.SQLite.Data.HistoryReportRow> GetRowsForLogonEvents(List<LogonEvent> eventList, Computer computer, AssessmentData data)
        {
            SortedDictionary<string, Security.SQLite.Data.HistoryReportRow> historyReport = new SortedDictionary<string, Security.SQLite.Data.HistoryReportRow>();

            foreach (LogonEvent e in eventList)
            {
                // use domain short name if present.  
                String user = e.accountDomain;
                // The account domain is replaced with its short name from the known domains; a
                // non-empty result gets a backslash, so "CORP" and "admin" give "CORP\admin",
                // while an empty domain leaves only the account name.
                user = AssessmentData.ReplaceDomainNameWithShortName(user, data.GetDomains());
                // The check uses the name after replacement, so an empty domain gives no leading
                // backslash.
                if (user != "") user += "\\";

                user += e.AccountName;

                Security.SQLite.Data.HistoryReportRow historyRow = null;

                // Keys are lowercased, so "CORP\Admin" and "corp\admin" fall into one row, and
                // that row keeps the casing of the first event seen as its Username.
                if (!historyReport.ContainsKey(user.ToLower()))
                {
                    historyRow = new Security.SQLite.Data.HistoryReportRow();
                    historyRow.Username = user;
                    historyReport.Add(user.ToLower(), historyRow);
                }
                // The lookup runs whether the row was just created or already existed, so both
                // cases continue with the same row.
                historyRow = historyReport[user.ToLower()];

                // if not successful, must be failed login
                if (e.failed == true)
                {
                    // Count adds to the overall total, countLastDay to the 24 hour total and
                    // countLastWeek to the 7 day total; with two failed events of Count 3 and 2,
                    // OverallFailedLogins becomes 5.
                    historyRow.OverallFailedLogins += e.Count;

                    historyRow.FailedLogins24Hours += e.countLastDay;
                    historyRow.FailedLogins7Days += e.countLastWeek;
                }
                else
                {
                    historyRow.OverallSuccessfulLogins += e.Count;

                    historyRow.SuccessfulLogins24Hours += e.countLastDay;
                    historyRow.SuccessfulLogins7Days += e.countLastWeek;
                }

                // The same computer object is set on every row touched, once per event.
                historyRow.Computer = computer;
            }

            // Users with no events never appear; an empty event list returns an empty dictionary.
            return historyReport;
        }
        
    }
}
