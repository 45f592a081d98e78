/*
 * Builds a Word report of logon activity per computer, grouped first by domain or workgroup and
 * then by computers that have no domain, and passes the finished pages to a PageChunkManager.
 * GenerateAssessmentDocumentBytes picks the assessment labels and calls GenerateDocument.
 * GenerateDocument sets the thread culture and page style, writes the cover page and then calls
 * MainSection. MainSection writes a table of contents and calls AddComputerSection once per
 * computer. AddComputerSection writes a network table and calls AddLogonTypeSection for each logon
 * type that has events, which adds pie charts and a count table. The style, the assessment labels
 * and the bookmark map are static fields shared by these methods, so GenerateDocument must assign
 * them before the section methods read them, and each run's values stay behind for the next.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.Globalization;

using System.IO;

using NetworkAssessment.Reports.Util;

using NetworkAssessment.style;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Sections;

using NetworkDetectiveHelper;

using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.IL8N;
using System.Drawing;
using NetworkAssessment.Security.SQLite.Data;
using Color = Independentsoft.Office.Word.Color;


namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds only static members, so every report generated through it shares the same style, label
    /// and bookmark state.
    /// </summary>
    public class LoginHistoryByComputerReport
    {
        /// <summary>
        /// Category key for the IL8NHelper string lookups in this class; each lookup pairs it with
        /// a key such as S21 and passes the English text alongside.
        /// </summary>
        private static string category = "LoginHistoryByComputerReport";

        /// <summary>
        /// Assigned from data.reportStyle at the start of GenerateDocument. AddLogonTypeSection
        /// reads the chart quality and alpha from it, so AddLogonTypeSection depends on
        /// GenerateDocument having run first.
        /// </summary>
        public static IReportStyle _reportStyle;


        /// <summary>
        /// The switch picks the default labels: false gives the HIPAA labels and true gives the
        /// Security Assessment labels. GenerateDocument then replaces them when reportTypeInt is 1
        /// to 5. For example, with switch true and reportTypeInt 2, the labels written here are
        /// overwritten with the CMMC ones. With reportTypeInt 0 they stay as set here.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, bool isLoginHistoryReportSwitch, PageChunkManager pcm, int reportTypeInt = 0)
        {
            // If this is not a security report
            if (isLoginHistoryReportSwitch == false)
            { //HIPAA
                reportModule = IL8NHelper._getstring(category, "S21", "HIPAA Assessment");
                reportModuleCapitalized = IL8NHelper._getstring(category, "S22", "HIPAA ASSESSMENT");
            }
            else
            { //Otherwise, it's security assessment
                reportModule = IL8NHelper._getstring(category, "S1", "Security Assessment");
                reportModuleCapitalized = IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT");
            }

            // Handed to GenerateDocument as its output stream. Its contents are copied out after
            // that call returns.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(theme, data,outStream, pcm, reportTypeInt);
            // ToArray copies the whole stream content, whatever the current position is.
            byte[] dataArray = outStream.ToArray();

            return dataArray;
        }


        

        /// <summary>
        /// Sets the culture, fixes the page to portrait with a header padding of 81, writes the
        /// cover page and all sections, and then saves the last chunk through PCM. The style
        /// changes are made on the object that data.reportStyle refers to, so they remain on the
        /// caller's data after the method returns.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager PCM, int reportTypeInt = 0)
        {
            // Saved so that the caller's culture is restored at the end. The restore comes after
            // the try/catch, so it also runs when generation fails.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;
            _reportStyle.HeaderPadding = 81;
            _reportStyle.IsLandscape = false;
            try
            {

                // An empty or null culture falls back to en-US. Otherwise data.culture must be a
                // valid culture name; an invalid one makes CultureInfo throw, the catch below
                // swallows the exception, and nothing after this point is produced.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                OfficeWordAPIUtil misc = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                //
                // To Start:
                // Create a new word document ... all output will 
                // will be added onto this document.
                //
                Independentsoft.Office.Word.WordDocument doc = new WordDocument();

                // Add a section with margins

                PageMargins margins = OfficeWordAPIUtil.Margins;
                // A single portrait section with the shared margins. Its page size must match
                // IsLandscape being set to false above.
                Section section1 = new Section();
                section1.PageMargins = margins;
                section1.PageSize = _reportStyle.GetPortraitPageSize();

                doc.Body.Section = section1;

                // Reset standard styles
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // The default report title. The branches below replace it for the compliance
                // report types.
                String _ReportNameInputText = IL8NHelper._getstring(category, "S2", "Login History by Computer");

                // Maps reportTypeInt as follows: 1 is NIST CSF, 2 is CMMC, 3 is GDPR, 4 is Cyber
                // Risk and 5 is UK GDPR. Any other value keeps the module labels already in the
                // static fields. These are whatever the last caller set, or empty strings if
                // GenerateDocument is called directly before any such call.
                if (reportTypeInt == 2) //CMMC
                {
                    reportModule = IL8NHelper._getstring(category, "S32", "CMMC Assessment");
                    reportModuleCapitalized = IL8NHelper._getstring(category, "S33", "CMMC ASSESSMENT");
                    _ReportNameInputText = IL8NHelper._getstring(category, "S34", "CMMC Login History by Computer");
                }
                else if (reportTypeInt == 1) //NIST CSF
                {
                    reportModule = IL8NHelper._getstring(category, "S36", "NIST CSF Assessment");
                    reportModuleCapitalized = IL8NHelper._getstring(category, "S35", "NIST CSF ASSESSMENT");
                    _ReportNameInputText = IL8NHelper._getstring(category, "S37", "NIST CSF Login History by Computer Report");
                }
                else if (reportTypeInt == 3) //GDPR
                {
                    reportModule = IL8NHelper._getstring(category, "S30", "GDPR Assessment");
                    reportModuleCapitalized = IL8NHelper._getstring(category, "S29", "GDPR ASSESSMENT");
                    _ReportNameInputText = IL8NHelper._getstring(category, "S41", "Login History by Computer Report");
                }
                else if (reportTypeInt == 4) //CyberRisk
                {
                    reportModule = IL8NHelper._getstring(category, "S39", "Cyber Risk Assessment");
                    reportModuleCapitalized = IL8NHelper._getstring(category, "S38", "CYBER RISK ASSESSMENT");
                    _ReportNameInputText = IL8NHelper._getstring(category, "S41", "Login History by Computer Report");
                }
                else if (reportTypeInt == 5) //UKGDPR
                {
                    reportModule = IL8NHelper._getstring(category, "S42", "UKGDPR Assessment");
                    reportModuleCapitalized = IL8NHelper._getstring(category, "S43", "UKGDPR ASSESSMENT");
                    _ReportNameInputText = IL8NHelper._getstring(category, "S41", "Login History by Computer Report");
                }    
                
                // Setup header/footer

                _reportStyle.SetRunDateAd(data, false);
                // The report name is a two-part list of the module label and then the report
                // title. The header and footer use the upper-case module label.
                _reportStyle.ReportName = new List<string>() { reportModule, _ReportNameInputText };
                _reportStyle.SetHeadersAndFooters(doc, _ReportNameInputText, reportModuleCapitalized);
            
                // The cover page goes first. The chunkable page break after it lets PCM split the
                // output between the cover and the body.
                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, PCM);

                // Reset on every run so that bookmarks from an earlier report are not carried
                // over. MainSection's AddBookmark calls fill it, and the rewrite of the first file
                // at the end consumes it.
                bookmarkidAndTargetDict = new Dictionary<string, string>();

                // If there is no data or no computer has logon events, this adds only a "No
                // entries." page after the cover.
                MainSection(ref doc, data, PCM, reportTypeInt);

                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Saves the last open chunk. This must happen before the bookmark rewrite below,
                // so that every bookmark target has already been written out.
                PCM.SaveChunk(doc);

                // Rewrites the first file with the collected bookmark map, so that links there can
                // reach bookmarks placed in other chunk files.
                PCM.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

            }
            catch (Exception e)
            {
                // The exception is only printed and not rethrown, so the caller gets no sign that
                // the document is incomplete.
                System.Console.WriteLine(e);
            }
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();
        public static int id = 1;

        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        public static Color grayColor = new Color(System.Drawing.Color.FromArgb(157, 157, 157));
        public static Color redColor = new Color("Red");
        public static int maxCharLenght = 45;

        /// <summary>
        /// Assessment labels shared between GenerateAssessmentDocumentBytes, GenerateDocument and
        /// the header setup. They start empty until one of those methods assigns them.
        /// </summary>
        static public string reportModule = "";
        static public string reportModuleCapitalized = "";

        /// <summary>
        /// Writes the "Table of Contents" heading and an empty line. The entries themselves come
        /// from LoginHistoryByComputerReport2.TableOfContentsNonmodernized, using the same domain
        /// list that MainSection walks. The ref counter it receives is discarded after the call.
        /// </summary>
        public static void TableOfContents(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, PageChunkManager PCM, int reportTypeInt)
        {
            List<SqlDomain> domainLoginEventsList = data.GetDomains();
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Table of Contents
            int unusedValue = 1;
            LoginHistoryByComputerReport2.TableOfContentsNonmodernized(ref doc, data, PCM, domainLoginEventsList, ref unusedValue, reportTypeInt);
        }


        /// <summary>
        /// Bookmark map filled by OfficeWordAPIUtil.AddBookmark during MainSection and handed to
        /// PCM once all chunks are saved.
        /// </summary>
        static private Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();



        /// <summary>
        /// Counts the computers with logon events, writes the table of contents, writes one
        /// numbered Heading 1 section per domain that has such computers, and then writes one final
        /// section for computers looked up with domain id -1. Each computer gets a Heading 2
        /// subsection filled by AddComputerSection. The lookups map a computer name to its id.
        /// </summary>
        public static void MainSection(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, PageChunkManager pcm, int reportTypeInt)
        {
            // A null data object leaves the document with only the cover page.
            if (data == null) return;
            // Domain id -1 returns the computers handled by the final non-domain section. Each
            // domain's own lookup is added to this count below.
            int clientComputerCount = data.GetComputerIdsWithLogonEventsForDomain(-1, false).Count;

            List<SqlDomain> domainLoginEventsList = data.GetDomains();
            int nonClientComputerCount = 0;
            foreach (SqlDomain domain in domainLoginEventsList)
            {
                Dictionary<string, int> computerLookup = data.GetComputerIdsWithLogonEventsForDomain(domain.id, false);
                nonClientComputerCount += computerLookup.Count;
            }

            // The sum is zero only when no computer in any group has logon events. In that case,
            // five blank lines and "No entries." replace the whole body, and no table of contents
            // is written.
            if (clientComputerCount+ nonClientComputerCount < 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."), HorizontalAlignmentType.Left, false, false, false);
                return;
            }

            // Table of contents
            TableOfContents(ref doc, data, pcm, reportTypeInt);

            //Domain Summary
            Dictionary<string, int> otherComputerLookup = data.GetComputerIdsWithLogonEventsForDomain(-1, false);

            // Section numbers go up only for domains that are actually written, because empty
            // domains are skipped before the increment. For example, domains A with 2 computers, B
            // with none and C with 1 become sections 1 and 2, and the non-domain group becomes
            // section 3.
            int sectionNr = 1;

            foreach (SqlDomain domain in domainLoginEventsList)
            {
                Dictionary<string, int> computerLookup = data.GetComputerIdsWithLogonEventsForDomain(domain.id, false);
                if (computerLookup.Count < 1)
                {
                    continue;
                }

                // Each written domain starts a new chunk point. Its bookmark name is the localized
                // word for Domain followed by the number, for example "Domain2".
                OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + sectionNr.ToString(), doc, bookmarkidAndTargetDict, pcm);
                // A workgroup gets the "Workgroup" label in its heading instead of "Domain". The
                // numbering is the same for both.
                if (domain.IsWorkgroup == false)
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, sectionNr.ToString() + " - " + IL8NHelper._getstring(category, "S5", "Domain") + ": " + domain.name, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, sectionNr.ToString() + " - " + IL8NHelper._getstring(category, "S31", "Workgroup") + ": " + domain.name, "Heading 1");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Per-system data
                int subsectionNr = 1;

                foreach (KeyValuePair<string, int> computer in computerLookup)
                {
                    // Page break before each subsection header except the very first one.
                    if (subsectionNr != 1)
                    {
                        // For the second and later computers, trailing breaks are removed first,
                        // so that the new chunk and the empty page-break paragraph start exactly
                        // one new page and not a blank one.
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                    }
                    else
                    { // No pagebreak, but still need an empty column in the next column.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }

                    // The bookmark name joins the localized word Computer with the section and
                    // subsection numbers and no separator. For example, section 2, computer 3
                    // gives "Computer23".
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + sectionNr.ToString() + subsectionNr.ToString(), doc, bookmarkidAndTargetDict, pcm);
                    // The heading reads like "2.3 - NAME", where NAME is the computer name taken
                    // from the lookup key.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNr.ToString() + "." + subsectionNr.ToString() + " - " + computer.Key + "", "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    // The lookup value is the computer's database id, which AddComputerSection
                    // uses for its queries.
                    AddComputerSection(ref doc, data, computer.Key, computer.Value);
                    subsectionNr++;
                }
                // Incremented after the domain's computers are written, so once the loop ends
                // sectionNr is the number for the non-domain section.
                sectionNr++;
            }

            // Add the non-domain computers
            if ((otherComputerLookup.Count > 0))
            {
                // Unlike the domain sections, no chunk is added before this heading. It uses the
                // section number left over from the domain loop.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Domain") + sectionNr.ToString(), doc, bookmarkidAndTargetDict, pcm);
                // The heading text for this group comes from LoginHistoryByComputerReport2 and
                // depends on the report type.
                OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, sectionNr.ToString() + " - " + LoginHistoryByComputerReport2.GetStringDomainNoDomainOrOther(reportTypeInt), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Per-system data
                int subsectionNr = 1;

                // Same per-computer layout as in the domain loop: a page break before every
                // computer except the first, a Computer bookmark, a numbered Heading 2, and then
                // the computer's details.
                foreach (KeyValuePair<string, int> computer in otherComputerLookup)
                {
                    // Page break before each subsection header except the very first one.
                    if (subsectionNr != 1)
                    {
                        OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                        OfficeWordAPIUtil.AddChunk(ref doc, pcm);
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
                    }
                    else
                    { // No pagebreak, but still need an empty column in the next column.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    }

                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S7", "Computer") + sectionNr.ToString() + subsectionNr.ToString(), doc, bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, sectionNr.ToString() + "." + subsectionNr.ToString() + " - " + computer.Key + "", "Heading 2");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    AddComputerSection(ref doc, data, computer.Key, computer.Value);
                    subsectionNr++;
                }
            }
        }

        /// <summary>
        /// Reads the computer's row, writes its OS, DNS and IP table, and then adds one
        /// chart-and-table section for each logon type that has events. The computers table must
        /// contain a row for computerId; if it does not, Rows[0] throws, and generation stops in
        /// GenerateDocument's catch.
        /// </summary>
        public static void AddComputerSection(ref Independentsoft.Office.Word.WordDocument doc, AssessmentData data, string computerName, int computerId)
        {

            // top row
            DataTable dt = new DataTable();
            // The id is an int, so the query text can only contain digits after "id = ".
            data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref dt);
            DataRow row = dt.Rows[0];
            String ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
            String dnsEntries = SQLiteDatabase.GetStringFromDataRow(row, "dnsEntries");
            String os = SQLiteDatabase.GetStringFromDataRow(row, "os");
            String osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
            String caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
            String osReleaseId = "";
            // When the column is missing, osReleaseId stays as an empty string, and
            // GetBestComputerOs receives that empty value.
            try
            {
                osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
            }
            catch (System.Exception)
            {
                // Older databaseses don't have this field. 
            }

            // Handled the same way as osReleaseId: a failed read leaves the value empty.
            String displayVersion = "";
            try
            {
                displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
            }
            catch (System.Exception)
            {
                // Older databaseses don't have this field. 
            }

            // Picks a single OS description from the five OS-related columns.
            String bestOs = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);


            // The stored DNS entry comes first, lowercased. Then the names found for the IP
            // addresses are appended. For example, a stored "HOST.example" becomes "host.example",
            // followed by the looked-up names, all joined with ", ".
            List<String> dnsNames = new List<String>();
            if (dnsEntries != "")
            {
                dnsNames.Add(dnsEntries.ToLower());
            }
            data.GetHostnamesFromIp(ipAddresses, ref dnsNames);
            dnsEntries = string.Join(", ", dnsNames.ToArray());

            AddNetworkTable(ref doc, ipAddresses, dnsEntries, bestOs);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // GetLogonEventsForComputer splits this computer's events into the three logon-type
            // lists. It also sets isEventCapped when it has cut the events down to the most recent
            // ones.
            List<LogonEvent> interactiveEvents = new List<LogonEvent>();
            List<LogonEvent> remoteInteractiveEvents = new List<LogonEvent>();
            List<LogonEvent> networkEvents = new List<LogonEvent>();
            bool isEventCapped = false;
            data.GetLogonEventsForComputer(true, computerId, false, ref interactiveEvents, ref remoteInteractiveEvents, ref networkEvents, ref isEventCapped);

            if (isEventCapped)
            {
                OfficeWordAPIUtil.AddPara(doc, IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
                OfficeWordAPIUtil.AddEmptyPara(doc);
            }

            // The flags start as true. HasLoginData then sets them: p says whether 7-day data is
            // available and p1 whether 30-day data is. They are passed on in that order as
            // has7DayData and has30DayData.
            bool p = true, p1 = true;
            data.HasLoginData(computerId, ref p, ref p1);

            // Empty lists produce no section at all. A computer with no events of any type shows
            // only its network table.
            if (interactiveEvents.Count > 0)
            {
                AddLogonTypeSection(data, ref doc, interactiveEvents, IL8NHelper._getstring(category, "S9", "Interactive Logon (logon at keyboard and screen of system)"), p, p1);
                // Two blank lines separate one logon-type section from the next. None are added
                // after the network logon section, because it is the last.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            if (remoteInteractiveEvents.Count > 0)
            {
                AddLogonTypeSection(data, ref doc, remoteInteractiveEvents, IL8NHelper._getstring(category, "S10", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), p, p1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

            if (networkEvents.Count > 0)
            {
                AddLogonTypeSection(data, ref doc, networkEvents, IL8NHelper._getstring(category, "S11", "Network Logon (logon for remote access to a system resource, such as a shared folder)"), p, p1);
            }
        }

        /// <summary>
        /// System information: OS, DNS names, IP addresses
        /// </summary>
        public static void AddNetworkTable(ref Independentsoft.Office.Word.WordDocument doc, String ipAddresses, String dnsEntries, String os)
        {
            // create the table
            Table networkInformationTable = OfficeWordAPIUtil.BasicTable();

            // Column widths for the label and value cells, passed to CreateCell as 25 and 75.
            int[] headerSizes = { 25, 75 };

            Cell topLeftCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Operating System"), HorizontalAlignmentType.Left, true, false, false, headerSizes[0]);
            // Removes the vertical line between each bold label and its value. The same is done
            // for all three rows.
            topLeftCell.RightBorder = new RightBorder(StandardBorderStyle.Nil);
            Cell topRightCell = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Left, false, false, false, headerSizes[1]);

            Row row1 = new Row();
            row1.Add(topLeftCell);
            row1.Add(topRightCell);


            Cell bottomLeftCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "DNS Name(s)"), HorizontalAlignmentType.Left, true, false, false, headerSizes[0]);
            bottomLeftCell.RightBorder = new RightBorder(StandardBorderStyle.Nil);
            Cell bottomRightCell = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Left, false, false, false, headerSizes[1]);

            Row row4 = new Row();
            row4.Add(bottomLeftCell);
            row4.Add(bottomRightCell);



            Cell bottomLeft2Cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "IP Address(es)"), HorizontalAlignmentType.Left, true, false, false, headerSizes[0]);
            bottomLeft2Cell.RightBorder = new RightBorder(StandardBorderStyle.Nil);
            Cell bottomRight2Cell = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Left, false, false, false, headerSizes[1]);

            Row bottomHalf2Row = new Row();
            bottomHalf2Row.Add(bottomLeft2Cell);
            bottomHalf2Row.Add(bottomRight2Cell);


            // Rows are added in the order OS, DNS names, IP addresses.
            OfficeWordAPIUtil.AddRowToTable(networkInformationTable, row1);


            OfficeWordAPIUtil.AddRowToTable(networkInformationTable, row4);
            OfficeWordAPIUtil.AddRowToTable(networkInformationTable, bottomHalf2Row);

            OfficeWordAPIUtil.TableTextSize(networkInformationTable);
            // add the table

            doc.Body.Add(networkInformationTable);
        }

        /// <summary>
        /// Sums the logon counts per user for one logon type and turns them into two pie charts,
        /// successful and failed, side by side. Below the charts it writes a table of counts per
        /// user for the 24-hour, 7-day and 30-day windows. The two flags decide which window the
        /// charts use and which table columns show a dash.
        /// </summary>
        public static void AddLogonTypeSection(AssessmentData adata, ref Independentsoft.Office.Word.WordDocument doc, List<LogonEvent> eventList, String subHeading, bool has7DayData, bool has30DayData)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, subHeading, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // One row per key, each carrying the user's success and failure counts for all three
            // windows.
            SortedDictionary<String, HistoryReportRow> hrows = AssessmentData.GetRowsForLogonEvents(eventList, adata);

            Dictionary<String, int> successPool = new Dictionary<String, int>();
            Dictionary<String, int> errPool = new Dictionary<String, int>();

            System.Collections.IDictionaryEnumerator enumerator = hrows.GetEnumerator();
            int totalSuccessCount, totalErrCount;
            totalSuccessCount = totalErrCount = 0;
            while (enumerator.MoveNext())
            {
                String username = (string)enumerator.Key;
                HistoryReportRow hrow = (HistoryReportRow)enumerator.Value;

                // System users are left out of the charts and totals only. The table loop further
                // down has no such check, so they can still appear there.
                if (NdHelper.IsSystemUser(hrow.Username))
                    continue;

                int currentSuccessCount, currentErrorCount;
                currentSuccessCount = currentErrorCount = 0;

                // The charts use the widest window that is available: 30 days, else 7 days, else
                // 24 hours. For example, with has7DayData true and has30DayData false, the 7-day
                // counts are used and the title becomes "Past 7 Days".
                if (has30DayData)
                {
                    currentSuccessCount = hrow.OverallSuccessfulLogins;
                    currentErrorCount = hrow.OverallFailedLogins;
                }
                else if (has7DayData)
                {
                    currentSuccessCount = hrow.SuccessfulLogins7Days;
                    currentErrorCount = hrow.FailedLogins7Days;
                }
                else
                {
                    currentSuccessCount = hrow.SuccessfulLogins24Hours;
                    currentErrorCount = hrow.FailedLogins24Hours;
                }

                // Only positive counts enter the pool, so a user with zero gets no pie slice. The
                // pool is keyed by Username, so two rows with the same Username add up; counts of
                // 3 and 4 for "bob" give one slice of 7.
                if (currentSuccessCount >0)
                {
                    if (successPool.ContainsKey(hrow.Username))
                    {
                        successPool[hrow.Username] += (currentSuccessCount);
                    }
                    else
                    {
                        successPool.Add(hrow.Username, (currentSuccessCount));
                    }
                    totalSuccessCount += currentSuccessCount;
                }

                if (currentErrorCount >0)
                {
                    if (errPool.ContainsKey(hrow.Username))
                    {
                        errPool[hrow.Username] += currentErrorCount;
                    }
                    else
                    {
                        errPool.Add(hrow.Username, currentErrorCount);
                    }
                    totalErrCount += currentErrorCount;
                }
            }




            // A one-row table with two cells of 50 percent each: successful logons on the left and
            // failed logons on the right.
            Table chartTable = OfficeWordAPIUtil.BasicTable();

            Cell successLogonCell = new Cell();
            successLogonCell.Width = new Width(TableWidthUnit.Percent, 50);

            Cell failedLogonCell = new Cell();
            failedLogonCell.Width = new Width(TableWidthUnit.Percent, 50);

            Row chartsRow = new Row();
            chartsRow.Add(successLogonCell);
            chartsRow.Add(failedLogonCell);

            // The chart subtitle is this window name plus the total, for example "Past 7 Days
            // (Total: 12)".
            String timeFrameTitle = "";
            if (has30DayData)
            {
                timeFrameTitle = IL8NHelper._getstring(category, "S17", "Past 30 Days");
            }
            else if (has7DayData)
            {
                timeFrameTitle = IL8NHelper._getstring(category, "S18", "Past 7 Days");
            }
            else
            {
                timeFrameTitle = IL8NHelper._getstring(category, "S19", "Past 24 Hours");
            }

            // Chooses the chart style from the report style. Legacy uses PieChartTopFive.
            // Standard2D and Transparent3D use PieChartTopFiveBigger scaled to 310 by 223, and
            // Transparent3D adds the 3D flag. Any other quality value leaves the cell empty.
            if (successPool.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmpSuccessPie = ChartsAndGraphs.PieChartTopFive(successPool, IL8NHelper._getstring(category, "S14", "Successful Logons"), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalSuccessCount.ToString() + ")", globalWidth: 310, globalHeight: 223);
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImage(bmpSuccessPie, HorizontalAlignmentType.Center);
                    successLogonCell.Add(para);
                    // The bitmap is disposed only after the paragraph has been built from it.
                    bmpSuccessPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmpSuccessPie = ChartsAndGraphs.PieChartTopFiveBigger(successPool, IL8NHelper._getstring(category, "S14", "Successful Logons"), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalSuccessCount.ToString() + ")", globalWidth: 310, globalHeight: 223, chartAlpha: new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(bmpSuccessPie, 310, 223, HorizontalAlignmentType.Center);
                    successLogonCell.Add(para);
                    bmpSuccessPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmpSuccessPie = ChartsAndGraphs.PieChartTopFiveBigger(successPool, IL8NHelper._getstring(category, "S14", "Successful Logons"), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalSuccessCount.ToString() + ")", globalWidth: 310, globalHeight: 223, doChart3D: true, chartAlpha: new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(bmpSuccessPie, 310, 223, HorizontalAlignmentType.Center);
                    successLogonCell.Add(para);
                    bmpSuccessPie.Dispose();
                }
            }
            //Show no successful logons (like in the event log realm)
            else
            {
                // When there is no data to chart, a large centered text line fills the cell
                // instead, so the two cells still line up.
                Paragraph para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "No successful logons"), HorizontalAlignmentType.Center, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(para, 20);
                successLogonCell.Add(para);
                successLogonCell.VerticalAlignment = VerticalAlignmentType.Center;
            }

            // Same choice of chart style as for successful logons, using the failure pool and
            // total.
            if (errPool.Count > 0)
            {
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmpFailedPie = ChartsAndGraphs.PieChartTopFive(errPool, IL8NHelper._getstring(category, "S15", "Failed Logons "), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalErrCount.ToString() + ")", globalWidth: 310, globalHeight: 223);
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImage(bmpFailedPie, HorizontalAlignmentType.Center);
                    failedLogonCell.Add(para);
                    bmpFailedPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmpFailedPie = ChartsAndGraphs.PieChartTopFiveBigger(errPool, IL8NHelper._getstring(category, "S15", "Failed Logons "), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalErrCount.ToString() + ")", globalWidth: 310, globalHeight: 223, chartAlpha: new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(bmpFailedPie, 310, 223, HorizontalAlignmentType.Center);
                    failedLogonCell.Add(para);
                    bmpFailedPie.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmpFailedPie = ChartsAndGraphs.PieChartTopFiveBigger(errPool, IL8NHelper._getstring(category, "S15", "Failed Logons "), timeFrameTitle + " (" + IL8NHelper._getstring(category, "S28", "Total") + ": " + totalErrCount.ToString() + ")", globalWidth: 310, globalHeight: 223, doChart3D: true, chartAlpha: new ChartSettings(_reportStyle.GetAlphaValue()));
                    Independentsoft.Office.Word.Paragraph para = ChartsAndGraphs.GetParagraphFromImageScale(bmpFailedPie, 310, 223, HorizontalAlignmentType.Center);
                    failedLogonCell.Add(para);
                    bmpFailedPie.Dispose();
                }
            }
            //Show no failed logons (like in the event log realm)
            else
            {
                // Same fallback text as above, for the failed logons side.
                Paragraph para = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "No failed logons"), HorizontalAlignmentType.Center, false, false, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(para, 20);
                failedLogonCell.Add(para);
                failedLogonCell.VerticalAlignment = VerticalAlignmentType.Center;
            }

            chartTable.Add(chartsRow);
            doc.Body.Add(chartTable);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //  User  24    7   30  24    7   30  
            Table logonTable = OfficeWordAPIUtil.BasicTable();
            // Index 0 (40) is the User column and index 7 (30) is each group header. Each of the
            // three window columns uses index 2 (10), so one group of three columns matches the 30
            // of its header: 40 + 30 + 30 = 100.
            int[] headerSizes = { 40, 10, 10, 10, 10, 10, 10, 30 };
            
            Cell[] headerFirstRowCells = new Cell[6];
            for (int i = 0; i < headerFirstRowCells.Length; i++)
            {
                headerFirstRowCells[i] = new Cell();
            }

            Cell userCell = new Cell();

            // Only entries 0 to 2 are replaced with real header cells: User, Successful Logons and
            // Failed Logons.
            headerFirstRowCells[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "User"), HorizontalAlignmentType.Left, true, false, false, headerSizes[0],"center");

            headerFirstRowCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Successful Logons"), HorizontalAlignmentType.Center, true, false, false, headerSizes[7]);
            headerFirstRowCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Failed Logons"), HorizontalAlignmentType.Center, true, false, false, headerSizes[7]);

            // The User header starts a vertical merge. It ends at the first cell of the second
            // header row, so User spans both header rows.
            headerFirstRowCells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell { Type = MergeCellType.Start };
            headerFirstRowCells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell { Type = MergeCellType.Start };
            headerFirstRowCells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell { Type = MergeCellType.Start };

            // Each group header spans the three window columns below it.
            headerFirstRowCells[1].GridSpan = 3;
            headerFirstRowCells[2].GridSpan = 3;

            // A hidden white bottom border, used to drop the line between the group headers and
            // the window labels beneath them.
            BottomBorder bottomBorder = new BottomBorder();
            bottomBorder.Style = StandardBorderStyle.Nil;
            bottomBorder.Color = new Color(System.Drawing.Color.FromArgb(255, 255, 255));

            Row headingRow1 = new Row();
            for (int i = 0; i < 3; i++) // ignore indices 3 to 5 because those don't show up on this row
                headingRow1.Add(headerFirstRowCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(logonTable, headingRow1);

            // The borders are set after the row was added, relying on the row holding these same
            // cell objects.
            headerFirstRowCells[1].BottomBorder = bottomBorder;
            headerFirstRowCells[2].BottomBorder = bottomBorder;


            // Seven cells: the merge end under User, then 24 hours, 7 days and 30 days for
            // successes, then the same three for failures. An asterisk marks a window whose data
            // is unavailable and points to the footnote written after the table.
            Cell[] headerSecondRowCells = new Cell[7];
            for (int i = 0; i < headerSecondRowCells.Length; i++)
                headerSecondRowCells[i] = new Cell();

            headerSecondRowCells[0] = new Cell { Width = new Width(TableWidthUnit.Nil, headerSizes[0]), GridSpan = 1 };
            headerSecondRowCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Past 24 Hours"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Past 7 Days") + (has7DayData ? "" : "*"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 30 Days") + (has30DayData ? "" : "*"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Past 24 Hours"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Past 7 Days") + (has7DayData ? "" : "*"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Past 30 Days") + (has30DayData ? "" : "*"), HorizontalAlignmentType.Center, false, false, false, headerSizes[2]);
            headerSecondRowCells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell { Type = MergeCellType.End };

            // A hidden right border, applied to the last success column and the success group
            // header, to remove the dividing line between the two groups.
            RightBorder rightBorder = new RightBorder();
            rightBorder.Style = StandardBorderStyle.Nil;
            rightBorder.Color = new Color(System.Drawing.Color.FromArgb(255, 255, 255));

            Row headingRow2 = new Row();
            for (int i = 0; i < headerSecondRowCells.Length; i++)
                headingRow2.Add(headerSecondRowCells[i]);

            OfficeWordAPIUtil.AddHeaderRowToTable(logonTable, headingRow2);

            headerSecondRowCells[3].RightBorder = rightBorder;
            headerFirstRowCells[1].RightBorder = rightBorder;
            //
            //    Body of the table
            //

            Cell[] cell;
            cell = new Cell[7];

            Row row;


            //Sort usernames for report
            List<KeyValuePair<String, HistoryReportRow>> list = new List<KeyValuePair<String, HistoryReportRow>>(hrows);
            // Rows are sorted by Username with string.CompareTo, which compares by the thread
            // culture that GenerateDocument set from data.culture.
            List<HistoryReportRow> values = new List<HistoryReportRow>(hrows.Values);
            values.Sort((a, b) => { return a.Username.CompareTo(b.Username); });

            foreach (HistoryReportRow username in values)
            {
                // Users with all six counts at zero get no row.
                if ((username.SuccessfulLogins24Hours == 0)
                    && (username.SuccessfulLogins7Days == 0)
                    && (username.OverallSuccessfulLogins == 0)
                    && (username.FailedLogins24Hours == 0)
                    && (username.FailedLogins7Days == 0)
                    && (username.OverallFailedLogins == 0))
                {
                    continue;
                }

                // The cell array is reused for every row, so fresh cells are needed each time;
                // otherwise rows would share cell objects.
                for (int i = 0; i < cell.Length; i++)
                    cell[i] = new Cell();

                // An empty or null username is shown as "N/A".
                String userNameOrNa = "N/A";
                if (!(string.IsNullOrEmpty(username.Username)))
                {
                    userNameOrNa = username.Username;
                }


                Paragraph p;
                p = OfficeWordAPIUtil.CreateParagraph(userNameOrNa, HorizontalAlignmentType.Left, false, false, false);
                cell[0].Add(p);

                Paragraph pzero24 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph pzero7 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph pzero30 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

                Paragraph pone24 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph pone7 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                Paragraph pone30 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

                Run run24one = new Run();
                Run run7one = new Run();
                Run run30one = new Run();
                Run run24zero = new Run();
                Run run7zero = new Run();
                Run run30zero = new Run();

                // The row is added to the table before its cells are filled. The cells are filled
                // afterwards through the same references.
                row = new Row();
                for (int i = 0; i < cell.Length; i++)
                    row.Add(cell[i]);

                OfficeWordAPIUtil.AddRowToTable(logonTable, row);

                // Coloring: a zero count uses the "disabled" style, a nonzero success count uses
                // "green" and a nonzero failure count uses "red".
                if (username.SuccessfulLogins24Hours == 0)
                {
                    run24zero = OfficeWordAPIUtil.CreateRunColor(username.SuccessfulLogins24Hours.ToString(), false, false, false, "disabled");
                    pzero24.Add(run24zero);
                    cell[1].Add(pzero24);
                }
                else
                {
                    run24zero = OfficeWordAPIUtil.CreateRunColor(username.SuccessfulLogins24Hours.ToString(), false, false, false, "green");
                    pzero24.Add(run24zero);
                    cell[1].Add(pzero24);
                }

                // When a window's data is unavailable, its column shows "-" whatever the count is.
                // For example, with has7DayData false, the 7-day column shows "-" even for a user
                // with 5 logins.
                if (!has7DayData)
                {
                    run7zero = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    pzero7.Add(run7zero);
                    cell[2].Add(pzero7);
                }
                else if (username.SuccessfulLogins7Days == 0)
                {
                    run7zero = OfficeWordAPIUtil.CreateRunColor(username.SuccessfulLogins7Days.ToString(), false, false, false, "disabled");
                    pzero7.Add(run7zero);
                    cell[2].Add(pzero7);
                }
                else
                {
                    run7zero = OfficeWordAPIUtil.CreateRunColor(username.SuccessfulLogins7Days.ToString(), false, false, false, "green");
                    pzero7.Add(run7zero);
                    cell[2].Add(pzero7);
                }

                // Same rule for the 30-day column, using the overall success count when 30-day
                // data is available.
                if (!has30DayData)
                {
                    run30zero = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    pzero30.Add(run30zero);
                    cell[3].Add(pzero30);
                }
                else if (username.OverallSuccessfulLogins == 0)
                {
                    run30zero = OfficeWordAPIUtil.CreateRunColor(username.OverallSuccessfulLogins.ToString(), false, false, false, "disabled");
                    pzero30.Add(run30zero);
                    cell[3].Add(pzero30);
                }
                else
                {
                    run30zero = OfficeWordAPIUtil.CreateRunColor(username.OverallSuccessfulLogins.ToString(), false, false, false, "green");
                    pzero30.Add(run30zero);
                    cell[3].Add(pzero30);
                }

                // The failure columns follow the same pattern as the success columns, using red
                // for nonzero counts.
                if (username.FailedLogins24Hours == 0)
                {
                    run24one = OfficeWordAPIUtil.CreateRunColor(username.FailedLogins24Hours.ToString(), false, false, false, "disabled");
                    pone24.Add(run24one);
                    cell[4].Add(pone24);
                }
                else
                {
                    run24one = OfficeWordAPIUtil.CreateRunColor(username.FailedLogins24Hours.ToString(), false, false, false, "red");
                    pone24.Add(run24one);
                    cell[4].Add(pone24);
                }

                // 7-day failures show "-" when no 7-day data is available.
                if (!has7DayData)
                {
                    run7one = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    pone7.Add(run7one);
                    cell[5].Add(pone7);
                }
                else if (username.FailedLogins7Days == 0)
                {
                    run7one = OfficeWordAPIUtil.CreateRunColor(username.FailedLogins7Days.ToString(), false, false, false, "disabled");
                    pone7.Add(run7one);
                    cell[5].Add(pone7);
                }
                else
                {
                    run7one = OfficeWordAPIUtil.CreateRunColor(username.FailedLogins7Days.ToString(), false, false, false, "red");
                    pone7.Add(run7one);
                    cell[5].Add(pone7);
                }
                // 30-day failures use the overall failed count, or "-" when no 30-day data is
                // available.
                if (!has30DayData)
                {
                    run30one = OfficeWordAPIUtil.CreateRunColor("-", false, false, false, "disabled");
                    pone30.Add(run30one);
                    cell[6].Add(pone30);
                }
                else if (username.OverallFailedLogins == 0)
                {
                    run30one = OfficeWordAPIUtil.CreateRunColor(username.OverallFailedLogins.ToString(), false, false, false, "disabled");
                    pone30.Add(run30one);
                    cell[6].Add(pone30);
                }
                else
                {
                    run30one = OfficeWordAPIUtil.CreateRunColor(username.OverallFailedLogins.ToString(), false, false, false, "red");
                    pone30.Add(run30one);
                    cell[6].Add(pone30);
                }
            }

            OfficeWordAPIUtil.TableTextSize(logonTable);
            doc.Body.Add(logonTable);
            // Only one footnote is written, and the 7-day note comes first. With both windows
            // unavailable, both headers carry an asterisk, but only the 7-day explanation is
            // printed.
            if (!has7DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph astrisk = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S45", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."), HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(astrisk);
            }
            else if (!has30DayData)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph astrisk = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S44", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."), HorizontalAlignmentType.Left, false, true, false);
                doc.Body.Add(astrisk);
            }
        }
    }
}
