using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds only static members, so every build shares the same totals, haveIssues flag, style
    /// reference and bookmark map. Two builds running at the same time would overwrite each other's
    /// values. A build is one call to GenerateDocument or GenerateNoScanDataDocument, and that call
    /// drives all the other methods in order.
    /// </summary>
    public class VulnerbilityScanDetailReport
    {


        /// <summary>
        /// When true, the top-risk, OS and NVT chart dictionaries are padded with random GUID keys
        /// of value 1 until they hold 20 entries. This lets the height formulas (a base value plus
        /// 26, plus 20 for each entry beyond two) be checked with a tall chart without real data.
        /// </summary>
        private static bool DEBUG_TEST_HEIGHT = false;
        /// <summary>
        /// When true, those same chart dictionaries are cleared and refilled with
        /// DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT GUID entries. The check runs after the padding step,
        /// so when both flags are set the replacement decides the final content.
        /// </summary>
        private static bool DEBUG_TEST_HEIGHT_REPLACEITEMS = false;
        /// <summary>
        /// Number of GUID entries written by the replace-items test mode. With the value 1, each
        /// affected chart gets a single bar and takes the base height with no increments.
        /// </summary>
        private static int DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT = 1;
        /// <summary>
        /// Passed as the first argument to every IL8NHelper._getstring call in this class, so all
        /// of its localized strings are looked up under one group. It is also handed to the
        /// hyperlink helpers when the host table builds its links.
        /// </summary>
        public const string category = "Vulnerability Scan Detail";
        /// <summary>
        /// Assigned at the start of each Generate method. AddScanDetails and GetPortStackedBarChart
        /// take no style parameter and read this field, so they fail with a null reference if
        /// called before any Generate method has run. AddSummary and the chart methods declare a
        /// parameter with the same name, which hides this field inside them.
        /// </summary>
        private static IReportStyle _reportStyle = null;
        /// <summary>
        /// GetTotals resets and refills this and the fields below on every call, so they always
        /// describe the last array passed to it. GetSummaryPieChart, AddScanDetails and the totals
        /// row of the host table read them directly.
        /// </summary>
        public static int totalHigh = 0; // used in the summary charts and tables
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        /// <summary>
        /// Set by GetTotals to the number of scans in the array; this count includes every host,
        /// even those with no findings.
        /// </summary>
        public static int totalHosts = 0;
        /// <summary>
        /// Sum of scan.totalPorts over all scans, shown in the Open Ports cell of the host table's
        /// totals row. The rows above that cell take their per-host counts from nmapData instead.
        /// </summary>
        public static int totalOpenPorts = 0;
        /// <summary>
        /// True when any of the four severity totals is above zero after the last GetTotals call.
        /// It decides whether the report shows charts and summaries or the short no-issues host
        /// list.
        /// </summary>
        public static bool haveIssues = false;
        /// <summary>
        /// Maps bookmark ids to the chunk that holds them. AddBookmark adds to it, and it is passed
        /// to OverWriteFirstDocxWithCorrectOtherFileBookmarks at the end of a build. Nothing in
        /// this class clears it, so entries stay from one build to the next for the life of the
        /// process.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();


        /// <summary>
        /// Entry point for the case with scan data. It stores the run date on the style, overwrites
        /// reportName with the localized external or internal title chosen by
        /// isExternalReportSwitch, and delegates to GenerateDocument. The reportName argument from
        /// the caller is never used. The output goes to pcm rather than being returned.
        /// </summary>
        public static void GenerateDocumentBytes(global::NetworkAssessment.Util.PageChunkManager pcm,
                                                 ReportTheme theme,
                                                 IReportStyle reportStyle,
                                                 string reportName,
                                                 NetworkAssessmentModel data,
                                                 OpenVas7Scan[] scans,
                                                 string moduleName,
                                                 bool isExternalReportSwitch,
                                                 AssessmentData assessmentData = null)
        {
            // Runs before GenerateDocument, so whatever it records on the style from
            // assessmentData and the scans is already in place when the headers and the cover
            // table are built.
            reportStyle.SetRunDateAdOpenvas(assessmentData, scans);
            // The title chosen here is also used as a switch later. AddNoVulnsFoundWithScanData
            // and TableOfContentAndSummarySectionOnly compare reportName with these same two
            // lookups to pick the matching intro sentence, so both places must use the same keys,
            // S2 and S38.
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report");
            else
                reportName = IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report");

            // moduleName is passed through unchanged. Only "Security Assessment" and "HIPAA
            // Assessment" produce headers, footers and a report name on the style.
            GenerateDocument(pcm, theme, reportStyle, reportName, data, scans, moduleName);
        }


        /// <summary>
        /// Entry point for the case with no scan array. Like GenerateDocumentBytes, it always
        /// replaces reportName with the localized external or internal title. It does not set the
        /// run date on the style, then builds a report that has only a cover, a one-entry contents
        /// page and a summary message.
        /// </summary>
        public static void GenerateNoScanDataDocumentBytes(global::NetworkAssessment.Util.PageChunkManager pcm,
                                                 ReportTheme theme,
                                                 IReportStyle reportStyle,
                                                 string reportName,
                                                 string moduleName,
                                                 bool isExternalReportSwitch)
        {
            // The same title lookup as in GenerateDocumentBytes, so the summary sentence written
            // by TableOfContentAndSummarySectionOnly still matches the external or internal report
            // type.
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report");
            else
                reportName = IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report");

            // Passes on everything except the switch; the title now carries the external or
            // internal choice.
            GenerateNoScanDataDocument(pcm, theme, reportStyle, reportName, moduleName);
        }


        /// <summary>
        /// Builds a document with a cover page, a contents page that links only to the summary, a
        /// summary section with a one-sentence intro and the "No vulnerability data available."
        /// line. It then saves the document as one chunk and rewrites bookmarks. Any exception
        /// inside the try is caught and discarded, so a failure leaves no trace beyond whatever pcm
        /// had already saved.
        /// </summary>
        public static void GenerateNoScanDataDocument(global::NetworkAssessment.Util.PageChunkManager pcm,
                                                      ReportTheme theme,
                                                      IReportStyle reportStyle,
                                                      string reportName,
                                                      string moduleName)
        {
            // Captured so the thread culture can be put back after the build, whether the try
            // block finished or threw.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            // Stored in the static field so the helpers that read _reportStyle directly see the
            // same style as this build.
            _reportStyle = reportStyle;

            try
            {
                // Set to portrait before the page size is chosen and before the headers and cover
                // are created. The style object is shared with the caller, so this value stays on
                // it after the method returns.
                _reportStyle.IsLandscape = false;

                //styling
                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // A new document is created for each call. Its single section gets the shared
                // margins and the style's portrait page size, and it uses the style definitions
                // from OfficeWordAPIUtil.
                Independentsoft.Office.Word.WordDocument assessmentDoc = new Independentsoft.Office.Word.WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = section;
                // The style definitions must be in place before any paragraph that uses a named
                // style such as "Heading 1" is added.
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Padding is set before SetHeadersAndFooters, which is the step that builds the
                // header.
                _reportStyle.HeaderPadding = 80;
                // The module name must match one of these strings exactly, including case. Any
                // other name produces no header or footer and leaves _reportStyle.ReportName as it
                // was.
                if (moduleName == "Security Assessment")
                {
                    _reportStyle.SetHeadersAndFooters(assessmentDoc, reportName, IL8NHelper._getstring(category, "S1", "SECURITY ASSESSMENT"));
                    // ReportName holds two lines: the module title, then the report title. The
                    // cover table added next reads its text from the style.
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Security Assessment"), reportName };
                }
                else if (moduleName == "HIPAA Assessment")
                {
                    _reportStyle.SetHeadersAndFooters(assessmentDoc, reportName, IL8NHelper._getstring(category, "S47", "HIPAA ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S48", "HIPAA Assessment"), reportName };
                }

                // The cover comes first, then a chunkable page break. The break takes the document
                // by ref, which allows the helper to replace the document object; for that reason
                // later code keeps using the assessmentDoc variable and does not cache body
                // references.
                _reportStyle.AddCoverTable(assessmentDoc);
                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                // Passes null for the scans, which that method does not need in order to write the
                // contents entry, the summary heading and the intro sentence.
                TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, null, reportName);

                // The message follows the intro sentence inside the summary section.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S52", "No vulnerability data available."),
                    HorizontalAlignmentType.Left, false, true, false);



                // fix for the bugs
                assessmentDoc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                // Together with the two Hide flags above set to False, this marks spelling and
                // grammar checking as Clean. The same three settings are applied before every
                // SaveChunk call in this class.
                assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState
                {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };


                // Writes the finished document as the final chunk. The bookmark rewrite below is
                // called only after this, once the last chunk has been saved.
                pcm.SaveChunk(assessmentDoc);

                // Hands over the map of bookmark ids collected by AddBookmark calls during the
                // build, so links that point into other chunks can be matched to their targets.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception)
            {

            }
            // Runs after the try/catch, so the culture captured at entry is restored on both the
            // normal path and the exception path.
            Thread.CurrentThread.CurrentCulture = originalCulture;

        }

        /// <summary>
        /// Main report builder. It sorts the hosts by IP, then writes the cover and headers, the
        /// contents page, section 1 (summary charts and the host table, or the no-issues list), and
        /// section 2 (severity chart or no-issues list, then one page per host). Empty input gets a
        /// short report instead. Any exception is printed to the console and swallowed, and the
        /// thread culture is restored at the end.
        /// </summary>
        public static void GenerateDocument(global::NetworkAssessment.Util.PageChunkManager pcm,
                                            ReportTheme theme,
                                            IReportStyle reportStyle,
                                            string reportName,
                                            NetworkAssessmentModel data,
                                            OpenVas7Scan[] scans,
                                            string moduleName)
        {
            // Captured before anything else so it can be restored after the catch, even when the
            // build throws.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {


                // The scans are copied into a new list and sorted with the IP comparer, then
                // turned back into a new array. The caller's array keeps its order. The sorted
                // order decides the contents entries, the Toc.2.N bookmark numbers and the rows of
                // the host table, all of which must agree.
                List<OpenVas7Scan> sortedScans = new List<OpenVas7Scan>(scans);
                OpenVas7ScanComparerByIp c = new OpenVas7ScanComparerByIp();
                sortedScans.Sort(c);
                scans = sortedScans.ToArray();

                // Portrait is set before the page size is read. The style object is shared with
                // the caller, so this value stays on it after the method returns.
                _reportStyle.IsLandscape = false;

                //styling
                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                Independentsoft.Office.Word.WordDocument assessmentDoc = new Independentsoft.Office.Word.WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                assessmentDoc.Body.Section = section;
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Same header setup as in GenerateNoScanDataDocument: padding first, then headers
                // and the two-line report name, and only for the two module names the code checks.
                _reportStyle.HeaderPadding = 80;
                if (moduleName == "Security Assessment")
                {
                    _reportStyle.SetHeadersAndFooters(assessmentDoc, reportName, IL8NHelper._getstring(category, "S1", "SECURITY ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Security Assessment"), reportName };
                }
                else if (moduleName == "HIPAA Assessment")
                {
                    _reportStyle.SetHeadersAndFooters(assessmentDoc, reportName, IL8NHelper._getstring(category, "S47", "HIPAA ASSESSMENT"));
                    _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S48", "HIPAA Assessment"), reportName };
                }

                _reportStyle.AddCoverTable(assessmentDoc);
                // Cover and page break come before the data checks, so even the empty-data outputs
                // below start with a cover page.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                // Branch for a null scan array. It writes only the contents entry, the summary
                // heading and intro, and the "No vulnerability data available." line, then saves
                // and rewrites bookmarks before returning.
                if (scans == null)
                {
                    TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, scans, reportName);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S52", "No vulnerability data available."),
                        HorizontalAlignmentType.Left, false, true, false);

                    // fix for the bugs
                    assessmentDoc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                    assessmentDoc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                    assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState
                    {
                        GrammaticalCheckingState = ProofStateType.Clean,
                        SpellCheckingState = ProofStateType.Clean
                    };

                    pcm.SaveChunk(assessmentDoc);

                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

                    return;
                }

                // An empty array gives the same short report but with "No vulnerabilities
                // detected." (S53) in place of the no-data line. GetTotals is not reached, so the
                // static totals keep whatever values an earlier build left.
                if (scans.Length < 1)
                {
                    TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, scans, reportName);
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S53", "No vulnerabilities detected."), HorizontalAlignmentType.Left, false, true, false);


                    // fix for the bugs
                    assessmentDoc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                    assessmentDoc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                    assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState
                    {
                        GrammaticalCheckingState = ProofStateType.Clean,
                        SpellCheckingState = ProofStateType.Clean
                    };
                    pcm.SaveChunk(assessmentDoc);

                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                    return;
                }

                // Must run before anything reads haveIssues or the totals. The summary branch,
                // AddSummary and the pie chart all depend on it having been called on this same
                // sorted array.
                GetTotals(scans);

                // The contents page lists Summary, Details and one entry per host, linking to
                // "Summary.1", "Details.2" and "Toc.2.N". The section and host code below must
                // create those exact bookmarks in the same order.
                TableOfContent(assessmentDoc, scans);

                //SummarySection
                int sectionNumber = 1;
                if (scans != null)
                {
                    if (scans.Length > 0)
                    {
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        // The bookmark name is the localized "Summary" plus ".1". The contents
                        // link was built from "Summary." plus 1, so both point at this heading.
                        OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Summary") + "." + sectionNumber.ToString(), assessmentDoc, bookmarkidAndTargetDict, pcm);
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "1 - " + IL8NHelper._getstring(category, "S8", "Summary"), "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        // With findings, the section gets the intro text, the optional list of
                        // ndaIds and the charts and tables from AddSummary. Without findings, it
                        // gets the plain list of scanned IPs with their run times.
                        if (haveIssues)
                        {
                            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "This report gives details on hosts that were tested and issues that were found. Please follow the recommended steps and procedures to mitigate these threats."),
                                HorizontalAlignmentType.Left, false, false, false);
                            assessmentDoc.Body.Add(paragraph);

                            // add 1 paragraph if and only if there is ndaid scan data
                            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
                            if (ndaIds.Count > 0)
                            {
                                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                                OfficeWordAPIUtil.AddParagraph(assessmentDoc, VulnerabilitiesSummaryReport.appliancesUsedText(), HorizontalAlignmentType.Left, false, false, false);
                                for (int i = 0; i < ndaIds.Count; i++)
                                {
                                    int number = i + 1;
                                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, number + ". " + ndaIds[i], HorizontalAlignmentType.Left, false, false, false);
                                }

                                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                            }

                            // forSummary is false and hyperlinks are enabled, so each host name in
                            // the summary table links to its own detail page bookmark Toc.2.N.
                            AddSummary(assessmentDoc, scans, false, _reportStyle, false);
                        }
                        else
                        {
                            AddNoVulnsFoundWithScanData(assessmentDoc, scans, reportStyle, reportName);
                        }


                        // The counter goes to 2 here, but the details heading and bookmark below
                        // use the literal "2".
                        sectionNumber++;
                    }
                }

                

                //ScanDetails
                if (scans != null)
                {
                    // The details section always starts on a new page. Its bookmark, the localized
                    // "Details" plus ".2", is the target of the second contents entry.
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S10", "Details") + ".2", assessmentDoc, bookmarkidAndTargetDict, pcm);
                    OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2 - " + IL8NHelper._getstring(category, "S11", "Scan Details"), "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    // With findings, a severity bar chart built from the static totals comes
                    // first. Without findings, the same scanned-IP list that section 1 showed is
                    // written again.
                    if (haveIssues)
                    {
                        AddScanDetails(assessmentDoc, scans);
                    }
                    else
                    {
                        AddNoVulnsFoundWithScanData(assessmentDoc, scans, reportStyle, reportName);
                    }

                    // scanNumber starts at 1 and goes up once for every host in the sorted array.
                    // This keeps it in step with the numbering in TableOfContent and with the link
                    // counter in AddSummaryHostsTable.
                    int scanNumber = 1;
                    foreach (OpenVas7Scan scan in scans)
                    {
                        // Every host page starts with a page break, except the first host of a
                        // report with no findings. In that case the first host follows the IP list
                        // directly: with three clean hosts, host 1 shares the page and hosts 2 and
                        // 3 each start a new page.
                        if (haveIssues || scanNumber > 1)
                            OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        // Creates the bookmark that both the contents entry "2.N" and the
                        // host-table link point to. Its name must stay "Toc.2." plus the same
                        // 1-based index.
                        OfficeWordAPIUtil.AddBookmark("Toc.2." + scanNumber.ToString(), assessmentDoc, bookmarkidAndTargetDict, pcm);
                        string ipHostname = scan.ip;
                        if (scan.hostname != "")
                            ipHostname = ipHostname + " (" + scan.hostname + ")";
                        OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2." + scanNumber.ToString() + " - " + ipHostname, "Heading 1");

                        // When the scan has an ndaId, a "scanned by" line with that id is written
                        // under the heading.
                        if (!string.IsNullOrEmpty(scan.ndaId))
                        {
                            assessmentDoc.Body.Add(OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + scan.ndaId, HorizontalAlignmentType.Left, false, false, false));
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        // The full array is passed along with the host so the helper can find the
                        // host's ndaId position for its superscript.
                        AddScanTable(assessmentDoc, scan, scans);

                        scanNumber++;
                    }
                }

                // fix for the bugs
                assessmentDoc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState
                {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };


                // Saved only after every host page is written, so the last chunk holds the
                // remaining content.
                pcm.SaveChunk(assessmentDoc);

                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

            }
            catch (Exception ex)
            {
                // The exception is only printed, and the method returns normally. Content added
                // after the last chunk break but before the failure is not saved, and the bookmark
                // rewrite is skipped.
                Console.WriteLine(ex.ToString());
            }
            // Reached on both paths, so the thread culture is always put back to the value
            // captured at entry.
            Thread.CurrentThread.CurrentCulture = originalCulture;

        }



        /// <summary>
        /// Writes the block shown when the scans hold no findings. It writes an intro that depends
        /// on the report type, the "No issues were identified" line, a bold "IP Addresses Scanned"
        /// heading, then one line per scan. The scans array itself must not be null, because the
        /// loop reads it directly.
        /// </summary>
        public static void AddNoVulnsFoundWithScanData(Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, IReportStyle reportStyle, string reportName)
        {
            // Built once and added in all three branches, so the no-issues sentence always follows
            // any intro text.
            Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "No issues were identified during the scan."),
                HorizontalAlignmentType.Left, false, false, false);
            Paragraph paragraph;
            // The comparison uses the same localized lookups that GenerateDocumentBytes assigns to
            // reportName. Any other title falls through to the last branch and gets no intro
            // sentence.
            if (reportName.Equals(IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
            {
                Paragraph paragraph5 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "An External Vulnerability Scan was performed on the IP addresses below."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paragraph5);
                doc.Body.Add(paragraph0);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
            {
                Paragraph paragraph4 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "An Internal Vulnerability Scan was performed on the IP addresses below."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paragraph4);
                doc.Body.Add(paragraph0);
            }
            else
            {
                doc.Body.Add(paragraph0);
            }
            OfficeApiUtil.AddEmptyParagraph(doc);

            paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "IP Addresses Scanned"),
                HorizontalAlignmentType.Left, true, false, false);




            doc.Body.Add(paragraph);

            // Null entries and scans with a null or empty IP are skipped, so the list can be
            // shorter than the array.
            foreach (OpenVas7Scan scan in scans)
            {
                if (scan != null)
                {
                    if (!string.IsNullOrEmpty(scan.ip))
                    {

                        // Stays empty when formatting fails. The run date is turned into a string
                        // with the current culture, then passed to the style's formatter, and any
                        // exception from either step is swallowed.
                        string timeFormatted = "";
                        try
                        {
                            DateTime rundate = scan.runDate;
                            timeFormatted = reportStyle.GetDateFormattedWithTime(rundate.ToString());
                        }
                        catch (Exception)
                        { }

                        // With a formatted time the line reads "<ip> at <time>", using the
                        // localized S57 text as the separator. Otherwise only the IP is written.
                        if (timeFormatted.Length > 0)
                        {
                            Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(scan.ip + IL8NHelper._getstring(category, "S57", " at ") + timeFormatted,
                                HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(paragraph3);
                        }
                        else
                        {
                            Paragraph paragraph3 = OfficeWordAPIUtil.CreateParagraph(scan.ip,
                                HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(paragraph3);
                        }
                    }
                }
            }
            // Trailing empty paragraph separates the list from whatever the caller adds next.
            OfficeApiUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes a contents page whose only entry links to the summary, then a page break, the
        /// summary bookmark and heading, and one sentence describing the scan type. The scans
        /// parameter is not read; reportName alone decides the sentence.
        /// </summary>
        public static void TableOfContentAndSummarySectionOnly(PageChunkManager pcm, Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans, string reportName)
        {
            //TOC

            int tocNumber = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Links to the bookmark "Summary.1", which the AddBookmark call a few lines below
            // creates from the localized "Summary" plus ".1".
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary." + tocNumber.ToString(), IL8NHelper._getstring(category, "S8", "Summary"), tocNumber.ToString() + " - ", doc);


            //SummarySection
            int sectionNumber = 1;

            // The page break works on this method's own doc parameter, passed by ref.
            OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S8", "Summary") + "." + sectionNumber.ToString(), doc, bookmarkidAndTargetDict, pcm);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S8", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Matches reportName against the two localized report titles. The external title gives
            // S59, the internal title gives S60, and any other title gives the generic S61
            // sentence.
            if (reportName.Equals(IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "An External Vulnerability Scan was performed."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paragraph);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "An Internal Vulnerability Scan was performed."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paragraph);
            }
            else
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "A Vulnerability Scan was performed."),
                    HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paragraph);
            }

            // The empty paragraph leaves space before the caller's no-data message.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }


        /// <summary>
        /// Writes the contents page entries "1 - Summary", "2 - Details" and "2.i - host" for each
        /// scan, in array order. It must receive the same sorted array that the detail loop uses,
        /// or the links and the host pages would not match.
        /// </summary>
        public static void TableOfContent(Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans)
        {
            //TOC

            int tocNumber = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // tocNumber is 1 for the Summary link, then 2 for Details and for every host entry
            // below.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary." + tocNumber.ToString(), IL8NHelper._getstring(category, "S8", "Summary"), tocNumber.ToString() + " - ", doc);
            tocNumber++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark("Details." + tocNumber.ToString(), IL8NHelper._getstring(category, "S10", "Details"), tocNumber.ToString() + " - ", doc);
            int i = 1;
            // i runs from 1 in array order, so the third host links to "Toc.2.3". The host entries
            // pass 1 as an extra argument, which the two top entries do not.
            foreach (OpenVas7Scan scan in scans)
            {
                string ipHostname = scan.ip;
                // A host entry shows "ip (hostname)" when the hostname is not the empty string,
                // matching the headings of the host pages.
                if (scan.hostname != "")
                    ipHostname = ipHostname + " (" + scan.hostname + ")";
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Toc." + tocNumber.ToString() + "." + i.ToString(), ipHostname, tocNumber.ToString() + "." + i.ToString() + " - ", doc, 1);
                i++;
            }

        }




        /// <summary>
        /// Writes the summary body in order: the severity pie chart (only with findings), the host
        /// table, the top-risk bar chart (only with findings), the OS charts and the NVT issue
        /// charts. It reads haveIssues and the totals before AddSummaryHostsTable recalculates
        /// them, so the caller must run GetTotals on the same array first. The forSummary argument
        /// is not read.
        /// </summary>
        public static void AddSummary(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan[] scans, bool forSummary, IReportStyle _reportStyle, bool disableHostSummaryHyperlinks)
        {
            if (haveIssues)
            {
                // Uses the totals set by the caller's earlier GetTotals call.
                GetSummaryPieChart(assessmentDoc, _reportStyle);
            }
            //Hosts table
            Table contentTable = AddSummaryHostsTable(assessmentDoc, scans, disableHostSummaryHyperlinks);
            assessmentDoc.Body.Add(contentTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            if (haveIssues)
            {
                // Keys are IPs, so a second scan with the same IP makes Add throw, which ends the
                // build in GenerateDocument's catch. Because the dictionary is sorted, the bars
                // appear in IP key order, not in score order. The sort decides which hosts are
                // picked; the key order decides how they are drawn.
                SortedDictionary<string, double> highestRisksAsDouble = new SortedDictionary<string, double>();
                OpenVas7ScanComparerByCvss scanComp = new OpenVas7ScanComparerByCvss();
                List<OpenVas7Scan> sortedScanList = new List<OpenVas7Scan>(scans);
                // The comparer sorts ascending, and Reverse then puts the highest cvssHighest
                // first, so the first entries are the riskiest hosts.
                sortedScanList.Sort(scanComp);
                sortedScanList.Reverse();
                //top 25 by CVSS score
                int numberOfHosts = Math.Min(scans.Length, 25);
                for (int i = 0; i < numberOfHosts; i++)
                {
                    string ip = sortedScanList[i].ip;
                    double cvss = sortedScanList[i].cvssHighest;
                    highestRisksAsDouble.Add(ip, cvss);
                }
                if (DEBUG_TEST_HEIGHT)
                {
                    while (highestRisksAsDouble.Count < 20)
                    {
                        highestRisksAsDouble.Add(Guid.NewGuid().ToString(), 1);
                    }
                }
                if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
                {

                    highestRisksAsDouble.Clear();
                    for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                    {
                        highestRisksAsDouble.Add(Guid.NewGuid().ToString(), 1);
                    }
                }

                // Copies the entries into a plain dictionary in the sorted key order, the type the
                // chart helpers expect.
                Dictionary<string, double> highestRisks = highestRisksAsDouble.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                // Chart height grows with the bar count: 140 for one bar, plus 26 when there are
                // at least two, plus 20 for each bar after the second. For example, 5 hosts give
                // 140 + 26 + 3 × 20 = 226.
                int DefaultHeightValue = 140;
                if (highestRisks.Count > 1)
                {
                    DefaultHeightValue = DefaultHeightValue + 26;
                }

                if (highestRisks.Count > 2)
                {
                    DefaultHeightValue = DefaultHeightValue + ((highestRisks.Count - 2) * 20);
                }


                // The count in the title is the number of bars. It appears in the text given as
                // the third argument, for example "Top Highest Risk(5)".
                string title = IL8NHelper._getstring(category, "S13", "Top Highest Risk(" + highestRisksAsDouble.Count.ToString() + ")");
                string xaxisTitle = IL8NHelper._getstring(category, "S14", "(By CVSS Score)");

                // Only the three known quality settings draw a chart; any other value leaves this
                // part of the summary without a chart.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    // The legacy chart is inserted at its own pixel size. The bitmap is disposed
                    // once the paragraph holding the image has been built.
                    Bitmap barChart = ChartsAndGraphs.BarChartDouble(highestRisks, title, xaxisTitle, DefaultHeightValue, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Left));


                    barChart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {

                    // The larger chart is placed at width 640 and one third of its bitmap height,
                    // so a 900-pixel-tall bitmap takes 300 units in the document. The boolean
                    // picks the 2D (false) or transparent 3D (true) style.
                    Bitmap barChart = ChartsAndGraphs.BarChartDoubleBigger(highestRisks, title, xaxisTitle, DefaultHeightValue, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));

                    barChart.Dispose();

                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {


                    Bitmap barChart = ChartsAndGraphs.BarChartDoubleBigger(highestRisks, title, xaxisTitle, DefaultHeightValue, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));

                    barChart.Dispose();

                }
            }
            // The OS and NVT charts are written whether or not there are findings. AddPortCharts
            // returns without output when no High, Medium or Low results exist.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            AddOsCharts(assessmentDoc, scans, _reportStyle);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            AddPortCharts(assessmentDoc, scans, _reportStyle);
        }


        /// <summary>
        /// Draws a bar chart of the 25 hosts with the highest cvssHighest, with scores truncated to
        /// whole numbers. overwriteTitle replaces the title text, and reduceSizeOver14Items shrinks
        /// the image when there are more than 14 bars. The selection, duplicate-IP and IP-order
        /// rules are the same as in the AddSummary top-risk chart.
        /// </summary>
        public static void AddTopHighestRiskByCvssScore(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan[] scans, IReportStyle _reportStyle, string overwriteTitle = "", bool reduceSizeOver14Items = false)
        {
            SortedDictionary<string, double> highestRisksAsDouble = new SortedDictionary<string, double>();
            OpenVas7ScanComparerByCvss scanComp = new OpenVas7ScanComparerByCvss();
            List<OpenVas7Scan> sortedScanList = new List<OpenVas7Scan>(scans);
            sortedScanList.Sort(scanComp);
            sortedScanList.Reverse();
            //top 25 by CVSS score
            int numberOfHosts = Math.Min(scans.Length, 25);
            for (int i = 0; i < numberOfHosts; i++)
            {
                string ip = sortedScanList[i].ip;
                double cvss = sortedScanList[i].cvssHighest;
                // Add throws on a repeated IP, so each IP must appear only once in scans.
                highestRisksAsDouble.Add(ip, cvss);
            }
            if (DEBUG_TEST_HEIGHT)
            {
                while (highestRisksAsDouble.Count < 20)
                {
                    highestRisksAsDouble.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
            {

                highestRisksAsDouble.Clear();
                for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                {
                    highestRisksAsDouble.Add(Guid.NewGuid().ToString(), 1);
                }
            }

            // we don't handle precise scores, just whole numbers
            Dictionary<string, int> highestRisks = new Dictionary<string, int>();
            // The cast truncates toward zero, so 7.8 becomes 7 and 9.99 becomes 9. The bar heights
            // are therefore whole scores.
            foreach (var kvp in highestRisksAsDouble)
            {
                int score = (int)kvp.Value;
                highestRisks.Add(kvp.Key, score);
            }


            // The base height here is 120, not 140 as in AddSummary, so 5 hosts give 120 + 26 + 60
            // = 206.
            int DefaultHeightValue = 120;
            if (highestRisks.Count > 1)
            {
                DefaultHeightValue = DefaultHeightValue + 26;
            }

            if (highestRisks.Count > 2)
            {
                DefaultHeightValue = DefaultHeightValue + ((highestRisks.Count - 2) * 20);
            }


            string title = IL8NHelper._getstring(category, "S13", "Top Highest Risk(" + highestRisksAsDouble.Count.ToString() + ")");

            // An override title still gets the bar count, with no space before the parenthesis:
            // "Risky Hosts" with 12 bars becomes "Risky Hosts(12)".
            if (!string.IsNullOrEmpty(overwriteTitle))
            {
                title = overwriteTitle + "(" + highestRisksAsDouble.Count.ToString() + ")";
            }

            string xaxisTitle = IL8NHelper._getstring(category, "S14", "(By CVSS Score)");
            // The scale factor stays 1 unless shrinking is requested and there are more than 14
            // bars. With 20 bars it is 14 / 20 = 0.7, so the image is placed at 448 wide.
            decimal riskysize = 1.0m;
            if (reduceSizeOver14Items)
            {
                if (highestRisksAsDouble.Count > 14)
                {
                    riskysize = 14.0m / ((decimal)highestRisksAsDouble.Count);
                }
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap barChart = ChartsAndGraphs.BarChart(highestRisks, title, xaxisTitle, DefaultHeightValue, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The legacy chart keeps the full bitmap height times the factor; the larger
                // charts below use the height divided by 3 times the factor. For example, 0.7 ×
                // 900 / 3 = 210.
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height), HorizontalAlignmentType.Left));
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {

                Bitmap barChart = ChartsAndGraphs.BarChartBigger(highestRisks, title, xaxisTitle, DefaultHeightValue, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height / 3), HorizontalAlignmentType.Left));

                barChart.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {

                Bitmap barChart = ChartsAndGraphs.BarChartBigger(highestRisks, title, xaxisTitle, DefaultHeightValue, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height / 3), HorizontalAlignmentType.Left));


                barChart.Dispose();

            }


        }


        /// <summary>
        /// Draws the severity distribution from the static totals. Only categories with a count
        /// above zero get a slice, and each slice's color is added to the colors list in the same
        /// step, so entry i and color i belong together. AddSummary calls it only when haveIssues
        /// is true, so at least one slice exists.
        /// </summary>
        public static void GetSummaryPieChart(Independentsoft.Office.Word.WordDocument doc, IReportStyle _reportStyle)
        {
            Dictionary<string, int> scanResults = new Dictionary<string, int>();
            List<System.Drawing.Color> colors = new List<System.Drawing.Color>();
            // With totals of 3 High, 0 Medium and 5 Low, the chart gets two slices, High and Low,
            // and the color list holds the high-risk and low-risk colors in that order.
            if (totalHigh > 0)
            {
                scanResults.Add(IL8NHelper._getstring(category, "S4", "High"), totalHigh);
                colors.Add(OfficeWordAPIUtil.HighRiskColor.SystemColor);
            }
            if (totalMedium > 0)
            {
                scanResults.Add(IL8NHelper._getstring(category, "S5", "Medium"), totalMedium);
                colors.Add(OfficeWordAPIUtil.MediumRiskColor.SystemColor);
            }
            if (totalLow > 0)
            {
                scanResults.Add(IL8NHelper._getstring(category, "S6", "Low"), totalLow);
                colors.Add(OfficeWordAPIUtil.LowRiskColor.SystemColor);
            }
            if (totalFalsePositive > 0)
            {
                scanResults.Add(IL8NHelper._getstring(category, "S7", "False Positive"), totalFalsePositive);
                // False positives use a fixed RGB color defined here, not a theme color from
                // OfficeWordAPIUtil.
                colors.Add(System.Drawing.Color.FromArgb(89, 89, 89));
            }

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The legacy pie is inserted at its own size and centered, with an empty title.
                Bitmap pieChart = ChartsAndGraphs.PieChartVulnerability(scanResults, colors, "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(pieChart, HorizontalAlignmentType.Center));
                pieChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap gaugeChart = ChartsAndGraphs.PieChartVulnerabilityBigger(scanResults, colors, "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The larger pie is always placed at 640 by 300, whatever its bitmap size. The
                // boolean picks 2D or transparent 3D.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(gaugeChart, 640, 300, HorizontalAlignmentType.Center));
                gaugeChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap gaugeChart = ChartsAndGraphs.PieChartVulnerabilityBigger(scanResults, colors, "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(gaugeChart, 640, 300, HorizontalAlignmentType.Center));
                gaugeChart.Dispose();
            }
        }



        /// <summary>
        /// Adds a Heading 3 (the default text or replaceHeading3Text) and an empty paragraph to the
        /// document, then builds and returns a table with one row per scan and a totals row. It
        /// calls GetTotals first, so the static totals are reset to this array. Host cells link to
        /// "Toc.2.N" unless disableHyperlink is set, and superscriptPrefix goes in front of each
        /// host's ndaId number.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddSummaryHostsTable(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan[] scans, bool disableHyperlink = false, string replaceHeading3Text = "", string superscriptPrefix = "")
        {
            // Resets and recomputes the static totals from this array, which the totals row below
            // reads. Callers that read the totals afterwards see this array's values.
            GetTotals(scans);

            //scan table
            if (!string.IsNullOrEmpty(replaceHeading3Text))
            {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, replaceHeading3Text, "Heading 3");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S15", "Host Issue Summary"), "Heading 3");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The seven widths add up to 100, one for each column: Host, Open Ports, High, Med,
            // Low, False, Highest CVSS.
            int[] columnSizes = { 30, 13, 11, 11, 11, 11, 13 };
            Table scanTable = OfficeWordAPIUtil.BasicTable();


            Paragraph[] titleParagraphs = new Paragraph[7];


            titleParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Host"), HorizontalAlignmentType.Left, true, false, false);
            titleParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Open Ports"), HorizontalAlignmentType.Left, true, false, false);
            titleParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Center, true, false, false);

            // Unlike the single-host tables, the header row here is created with "center" as its
            // alignment argument.
            OfficeWordAPIUtil.CreateHeaderRow(titleParagraphs, columnSizes, "center", scanTable);
            // Link counter. It only advances inside the hyperlink branches through i++, so with
            // links enabled the first host links to "Toc.2.1", the second to "Toc.2.2", and so on
            // in array order. It must match the bookmark numbering in GenerateDocument.
            int i = 1;
            // Running maximum of cvssHighest for the totals row. It starts at 0, so an empty array
            // shows 0.0.
            double totalhighestcvss = 0;
            foreach (OpenVas7Scan scan in scans)
            {
                totalhighestcvss = Math.Max(scan.cvssHighest, totalhighestcvss);
                string ipHostname = scan.ip;
                if (scan.hostname != "")
                    ipHostname = ipHostname + " (" + scan.hostname + ")";

                Row row = new Row();
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();
                Cell cell6 = new Cell();
                Cell cell7 = new Cell();

                Paragraph hostParagraph = new Paragraph();

                // Hosts with any High or Medium finding get a red host label or red link. Hosts
                // with only Low or false-positive findings get the normal style.
                if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                {   //set the font of the text to red if there are HIGH, or MEDIUM problems
                    //-lets make the hostname/ip red when there are issues to make it stand out in the report
                    if (disableHyperlink)
                    {
                        hostParagraph = OfficeWordAPIUtil.CreateParagraph(ipHostname, HorizontalAlignmentType.Left, false, false, false, OfficeWordAPIUtil.Stop);
                    }
                    else
                    {
                        hostParagraph = OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraphRedColor("Toc.2." + i++, ipHostname, "", assessmentDoc, category);
                    }

                }
                else
                {
                    if (disableHyperlink)
                    {
                        hostParagraph = OfficeWordAPIUtil.CreateParagraph(ipHostname, HorizontalAlignmentType.Left, false, false, false);
                    }
                    else
                    {
                        hostParagraph = OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph("Toc.2." + i++, ipHostname, "", assessmentDoc, category);
                    }
                }




                // The superscript is the host's 1-based position in the ndaId list that
                // GenerateDocument prints, with superscriptPrefix in front. A host whose ndaId is
                // third in the list with prefix "b" gets "b3". A host whose ndaId is not in the
                // list gets index 0 and no superscript.
                var ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
                int ndaIndex = ndaIds.IndexOf(scan.ndaId) + 1;
                string superscriptNumber = superscriptPrefix + ndaIndex.ToString();
                if (ndaIndex == 0)
                {
                    superscriptNumber = "";
                }
                if (!string.IsNullOrEmpty(superscriptNumber))
                {
                    Run ndaIdRun = OfficeWordAPIUtil.CreateRun(superscriptNumber, false, false, false);
                    ndaIdRun.VerticalAlignment = VerticalAlignment.Superscript;

                    // The superscript takes the color of the host text so that red hosts get a red
                    // marker. With a link, the second content item of the paragraph is cast to
                    // Hyperlink and its first run's color is copied; a different layout from the
                    // helper would make the cast throw.
                    if (!disableHyperlink)
                    {
                        if (hostParagraph.Content.Count > 1)
                        {
                            Hyperlink iphostlink = (Hyperlink)hostParagraph.Content[1];
                            if (iphostlink.Content.Count > 0)
                            {
                                Run iphostlinkrun = (Run)iphostlink.Content[0];

                                ndaIdRun.Color = iphostlinkrun.Color;
                            }
                        }
                    }
                    else
                    {
                        // Without a link, the color comes from the second run when there is one,
                        // otherwise from the first. A paragraph with no content leaves the
                        // superscript in its default color.
                        if (hostParagraph.Content.Count > 1)
                        {
                            Run iphostlinkrun = (Run)hostParagraph.Content[1];
                            ndaIdRun.Color = iphostlinkrun.Color;
                        }
                        else
                        if (hostParagraph.Content.Count > 0)
                        {
                            Run iphostlinkrun = (Run)hostParagraph.Content[0];
                            ndaIdRun.Color = iphostlinkrun.Color;
                        }
                    }



                    hostParagraph.Add(ndaIdRun);
                }
                cell1.Add(hostParagraph);
                // A High count above zero is written as a red run in a bold, centered paragraph.
                // Zero is written as plain text. The Med cell below follows the same pattern but
                // without bold.
                Paragraph HighParagraph;
                if (scan.totalIssuesHigh > 0)
                {
                    Run redrun = OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesHigh.ToString(), false, false, false, "red");
                    HighParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    HighParagraph.Add(redrun);
                }
                else

                    HighParagraph = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, false, false, false);
                cell3.Add(HighParagraph);

                Paragraph MedParagraph;
                if (scan.totalIssuesMedium > 0)
                {
                    Run redrun = OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesMedium.ToString(), false, false, false, "red");
                    MedParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    MedParagraph.Add(redrun);
                }
                else

                    MedParagraph = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, false, false, false);
                cell5.Add(MedParagraph);
                cell6.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Center, false, false, false));
                cell7.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Center, false, false, false));
                // The per-host Open Ports value comes from nmapData.TotalPortsCount(), while the
                // totals row below uses totalOpenPorts, which GetTotals sums from scan.totalPorts.
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(scan.nmapData.TotalPortsCount().ToString(), HorizontalAlignmentType.Center, false, false, false));

                // "0.0" formatting uses the current culture, so 9 shows as "9.0", or "9,0" in
                // cultures that use a comma as the decimal separator.
                cell4.Add(OfficeWordAPIUtil.CreateParagraph(scan.cvssHighest.ToString("0.0"), HorizontalAlignmentType.Right, false, false, false));

                // The cells are added out of their declaration order so that they line up with the
                // headers: cell3 is High, cell5 Med, cell6 Low, cell7 False and cell4 the Highest
                // CVSS column, which comes last.
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                row.Add(cell5);
                row.Add(cell6);
                row.Add(cell7);
                row.Add(cell4);
                OfficeWordAPIUtil.AddRowToTable(scanTable, row, 1);

                // Red is applied again at cell level after the row is in the table, covering text
                // that the red run does not cover.
                if (scan.totalIssuesHigh > 0)
                {
                    OfficeWordAPIUtil.ColorCellText(cell3, "red");
                }
                if (scan.totalIssuesMedium > 0)
                {
                    OfficeWordAPIUtil.ColorCellText(cell5, "red");
                }
            }

            Row lastScanRow = new Row();
            Cell cell8 = new Cell();
            Cell cell9 = new Cell();
            Cell cell10 = new Cell();
            Cell cell11 = new Cell();
            Cell cell12 = new Cell();
            Cell cell13 = new Cell();
            Cell cell14 = new Cell();
            // This local string hides the static totalHosts field inside the method. The host
            // count shown comes from scans.Length, so "Total: 12" for twelve scans.
            string totalHosts = IL8NHelper._getstring(category, "S21", "Total") + ": " + scans.Length.ToString();
            cell8.Add(OfficeWordAPIUtil.CreateParagraph(totalHosts, HorizontalAlignmentType.Left, false, false, false));

            Paragraph HighParagraph1;
            // The totals row uses the same rule as host rows: red when the static total is above
            // zero, otherwise plain.
            if (totalHigh > 0)
            {
                Run redrun = OfficeWordAPIUtil.CreateRunColor(totalHigh.ToString(), false, false, false, "red");
                HighParagraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                HighParagraph1.Add(redrun);
            }
            else

                HighParagraph1 = OfficeWordAPIUtil.CreateParagraph(totalHigh.ToString(), HorizontalAlignmentType.Center, false, false, false);
            cell10.Add(HighParagraph1);

            Paragraph MedParagraph2;
            if (totalMedium > 0)
            {
                Run redrun = OfficeWordAPIUtil.CreateRunColor(totalMedium.ToString(), false, false, false, "red");
                MedParagraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                MedParagraph2.Add(redrun);
            }
            else

                MedParagraph2 = OfficeWordAPIUtil.CreateParagraph(totalMedium.ToString(), HorizontalAlignmentType.Center, false, false, false);
            cell11.Add(MedParagraph2);
            cell12.Add(OfficeWordAPIUtil.CreateParagraph(totalLow.ToString(), HorizontalAlignmentType.Center, false, false, false));
            cell13.Add(OfficeWordAPIUtil.CreateParagraph(totalFalsePositive.ToString(), HorizontalAlignmentType.Center, false, false, false));
            cell9.Add(OfficeWordAPIUtil.CreateParagraph(totalOpenPorts.ToString(), HorizontalAlignmentType.Center, false, false, false));


            // Highest CVSS in the totals row is the largest cvssHighest seen in the loop, not a
            // sum.
            string totalhighestscorestring = totalhighestcvss.ToString("0.0");
            cell14.Add(OfficeWordAPIUtil.CreateParagraph(totalhighestscorestring, HorizontalAlignmentType.Right, false, false, false));



            lastScanRow.Add(cell8);
            lastScanRow.Add(cell9);
            lastScanRow.Add(cell10);
            lastScanRow.Add(cell11);
            lastScanRow.Add(cell12);
            lastScanRow.Add(cell13);
            lastScanRow.Add(cell14);

            OfficeWordAPIUtil.AddRowToTable(scanTable, lastScanRow, 1);
            // The totals row gets the default table font size after being added. TableTextSize is
            // then applied to the whole table.
            OfficeWordAPIUtil.CreateRowWithNewFontSize(lastScanRow, OfficeWordAPIUtil.DefaultTableFontSize);

            if (totalHigh > 0)
            {
                OfficeWordAPIUtil.ColorCellText(cell10, "red");
            }
            if (totalMedium > 0)
            {
                OfficeWordAPIUtil.ColorCellText(cell11, "red");
            }

            OfficeWordAPIUtil.TableTextSize(scanTable);

            return scanTable;

        }

        /// <summary>
        /// Counts hosts per operating system, taken from CleanUpOs(osCpe), and draws bar charts of
        /// the most common first, 25 bars per chart; a chart after the first gets "(continued)" in
        /// its title. With no scans it returns without output. overwriteTitle and
        /// reduceSizeOver14Items behave as in AddTopHighestRiskByCvssScore, except that the size
        /// factor uses the total number of OS entries.
        /// </summary>
        public static void AddOsCharts(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan[] scans, IReportStyle _reportStyle, string overwriteTitle = "", bool reduceSizeOver14Items = false)
        {
            Dictionary<string, int> osList = new Dictionary<string, int>();

            foreach (OpenVas7Scan scan in scans)
            {
                // Hosts with an empty OS string are all counted under the localized "unknown"
                // label, so they form one bar.
                string os = CleanUpOs(scan.osCpe);
                if (osList.ContainsKey(os))
                    osList[os]++;
                else
                    osList.Add(os, 1);
            }

            if (DEBUG_TEST_HEIGHT)
            {
                while (osList.Count < 20)
                {
                    osList.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
            {

                osList.Clear();
                for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                {
                    osList.Add(Guid.NewGuid().ToString(), 1);
                }
            }

            // After the debug steps, an empty dictionary means no scans were given, and no chart
            // or heading is written.
            if (osList.Count < 1)
                return;

            // OrderBy is stable and Reverse flips the whole list, so counts end up descending and
            // ties come out in reverse order of first appearance. For example, first seen A:2,
            // B:1, C:2 sorts to B, A, C and reverses to C, A, B.
            List<KeyValuePair<string, int>> sortedOsList = osList.OrderBy(kv => kv.Value).ToList();
            sortedOsList.Reverse();

            //top values
            int remainder = sortedOsList.Count;
            int pagetracker = 0;
            while (true)
            {
                int chartbarlimit = 25;
                int numberOfItems = Math.Min(remainder, chartbarlimit);
                if (numberOfItems == 0) return;
                List<KeyValuePair<string, int>> osTopList = new List<KeyValuePair<string, int>>(sortedOsList.GetRange(pagetracker, numberOfItems));
                // The height rule is the same as in the other charts with base 120: 25 bars give
                // 120 + 26 + 23 × 20 = 606.
                int DefaultHeightValue = 120;
                if (osTopList.Count > 1)
                {
                    DefaultHeightValue = DefaultHeightValue + 26;
                }

                if (osTopList.Count > 2)
                {
                    DefaultHeightValue = DefaultHeightValue + ((osTopList.Count - 2) * 20);
                }
                string title = IL8NHelper._getstring(category, "S22", "Detected Operating Systems");
                if (!string.IsNullOrEmpty(overwriteTitle))
                {
                    title = overwriteTitle;
                }
                if (pagetracker != 0)
                    title = title + " (" + IL8NHelper._getstring(category, "S23", "continued") + ")";



                Dictionary<string, int> osTopDictionary = osTopList.ToDictionary(x => x.Key, x => x.Value);


                // The factor uses osList.Count, the total over all pages, not the bars in this
                // chart. So 30 systems scale both charts by 14 / 30 ≈ 0.467, about 298 wide.
                decimal riskysize = 1.0m;
                if (reduceSizeOver14Items)
                {
                    if (osList.Count > 14)
                    {
                        riskysize = 14.0m / ((decimal)osList.Count);
                    }
                }


                // Only the three known chart qualities produce an image; any other value skips the
                // chart but still advances the paging below.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap barChart = ChartsAndGraphs.BarChart(osTopDictionary, title, "", DefaultHeightValue, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height), HorizontalAlignmentType.Left));
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap barChart = ChartsAndGraphs.BarChartBigger(osTopDictionary, title, "", DefaultHeightValue, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height / 3), HorizontalAlignmentType.Left));
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap barChart = ChartsAndGraphs.BarChartBigger(osTopDictionary, title, "", DefaultHeightValue, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, (int)(riskysize * 640), (int)(riskysize * barChart.Height / 3), HorizontalAlignmentType.Left));
                }

                // Advancing both counters by the same amount keeps pagetracker + remainder equal
                // to the total number of entries, which keeps each GetRange call within bounds.
                pagetracker = pagetracker + numberOfItems;
                remainder = remainder - numberOfItems;
            }
        }

        /// <summary>
        /// Counts findings per NVT name across all hosts and draws up to two pages of bar charts,
        /// each followed by an Issue/Count table. Every High, Medium or Low result adds one to its
        /// NVT's name, so one NVT reported on several hosts or ports forms a single bar. With no
        /// such results it returns without output.
        /// </summary>
        public static void AddPortCharts(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan[] scans, IReportStyle _reportStyle)
        {
            Dictionary<string, int> nvtList = new Dictionary<string, int>();
            foreach (OpenVas7Scan scan in scans)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        // The comparison is case-sensitive and keeps only "High", "Medium" and
                        // "Low". Log and False Positive results are not counted here.
                        if (result.severity != "High" && result.severity != "Medium" && result.severity != "Low")
                            continue;
                        if (nvtList.ContainsKey(nvt.nvtName))
                            nvtList[nvt.nvtName]++;
                        else
                            nvtList.Add(nvt.nvtName, 1);
                    }
                }
            }

            if (DEBUG_TEST_HEIGHT)
            {
                while (nvtList.Count < 20)
                {
                    nvtList.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
            {

                nvtList.Clear();
                for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                {
                    nvtList.Add(Guid.NewGuid().ToString(), 1);
                }
            }

            if (nvtList.Count < 1)
                return;

            // Same stable-ascending-then-reverse ordering as the OS charts, so the NVTs with the
            // most findings come first.
            List<KeyValuePair<string, int>> sortedNtvList = nvtList.OrderBy(kv => kv.Value).ToList();
            sortedNtvList.Reverse();

            //top values
            int remainder = sortedNtvList.Count;
            int pagetracker = 0;
            int pages = 0;
            while (true)
            {
                // Each chart page holds up to 20 NVTs.
                int chartbarlimit = 20;
                int numberOfItems = Math.Min(remainder, chartbarlimit);

                if (numberOfItems == 0) return;
                List<KeyValuePair<string, int>> nvtTopList = new List<KeyValuePair<string, int>>(sortedNtvList.GetRange(pagetracker, numberOfItems));
                int DefaultHeightValue = 120;
                if (nvtTopList.Count > 1)
                {
                    DefaultHeightValue = DefaultHeightValue + 26;
                }

                if (nvtTopList.Count > 2)
                {
                    DefaultHeightValue = DefaultHeightValue + ((nvtTopList.Count - 2) * 20);
                }


                string title = IL8NHelper._getstring(category, "S24", "# Issues by NVT");
                if (pagetracker != 0)
                    title = title + " (" + IL8NHelper._getstring(category, "S23", "continued") + ")";

                Dictionary<string, int> nvtTopDictionary = nvtTopList.ToDictionary(x => x.Key, x => x.Value);

                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap barChart = ChartsAndGraphs.BarChart(nvtTopDictionary, title, "", DefaultHeightValue, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Left));

                    barChart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {

                    Bitmap barChart = ChartsAndGraphs.BarChartBigger(nvtTopDictionary, title, "", DefaultHeightValue, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));

                    barChart.Dispose();

                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {


                    Bitmap barChart = ChartsAndGraphs.BarChartBigger(nvtTopDictionary, title, "", DefaultHeightValue, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));

                    barChart.Dispose();

                }

                //table with details

                Table nvtTopListTable = OfficeWordAPIUtil.BasicTable();
                // Issue/Count table header with widths 75 and 25. It lists the same NVTs and
                // counts as the chart above it, in the same descending order.
                Cell nvtCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Issue"), HorizontalAlignmentType.Left, true, false, false, 75, "");
                Cell countCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Count"), HorizontalAlignmentType.Center, true, false, false, 25, "");
                Row nvtRow = new Row();
                nvtRow.Add(nvtCell);
                nvtRow.Add(countCell);
                OfficeWordAPIUtil.AddHeaderRowToTable(nvtTopListTable, nvtRow);

                foreach (KeyValuePair<string, int> kv in nvtTopList)
                {
                    Row tableRow2 = new Row();
                    Cell nvtCell2 = new Cell();
                    nvtCell2.Add(OfficeWordAPIUtil.CreateParagraph(kv.Key, HorizontalAlignmentType.Left, false, false, false));
                    Cell countCell2 = new Cell();
                    countCell2.Add(OfficeWordAPIUtil.CreateParagraph(kv.Value.ToString(), HorizontalAlignmentType.Center, false, false, false));
                    tableRow2.Add(nvtCell2);
                    tableRow2.Add(countCell2);
                    OfficeWordAPIUtil.AddRowToTable(nvtTopListTable, tableRow2, 1);
                }
                assessmentDoc.Body.Add(nvtTopListTable);
                // The counters advance as in the OS charts. Because of the two-page limit, 45 NVT
                // names give charts for entries 1–20 and 21–40, and the last 5 are not shown here.
                pagetracker = pagetracker + numberOfItems;
                remainder = remainder - numberOfItems;
                if (++pages == 2) // just 2 pages only - the remediation and issues reports hold the full list
                    break;
            }

        }

        /// <summary>
        /// Draws the "Issues by Severity" chart from the four static totals. All four categories
        /// are included even when a count is zero, in the fixed order High, Medium, Low, False
        /// Positive. It reads the static _reportStyle and the totals, so a Generate method and
        /// GetTotals must have run first.
        /// </summary>
        public static void AddScanDetails(Independentsoft.Office.Word.WordDocument doc, OpenVas7Scan[] scans)
        {
            Dictionary<string, int> scanResults = new Dictionary<string, int>();
            scanResults.Add(IL8NHelper._getstring(category, "S4", "High"), totalHigh);
            scanResults.Add(IL8NHelper._getstring(category, "S5", "Medium"), totalMedium);
            scanResults.Add(IL8NHelper._getstring(category, "S6", "Low"), totalLow);
            scanResults.Add(IL8NHelper._getstring(category, "S7", "False Positive"), totalFalsePositive);
            string title = IL8NHelper._getstring(category, "S25", "Issues by Severity");
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The legacy chart receives null as its last argument, as does the larger variant
                // below.
                Bitmap barChart = ChartsAndGraphs.VulnerabilityChart(scanResults, title, null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Left));
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap barChart = ChartsAndGraphs.VulnerabilityChartBigger(scanResults, title, false, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap barChart = ChartsAndGraphs.VulnerabilityChartBigger(scanResults, title, true, new ChartSettings(_reportStyle.GetAlphaValue()), null);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));
                barChart.Dispose();
            }
        }



        /// <summary>
        /// Writes a comparison section for one host: for the current scan and then the previous
        /// one, it writes the stacked NVT chart, the host summary row, the listening ports, the NVT
        /// issue table and the detailed findings. scans and oldscans are used only to find each
        /// host's ndaId position for its superscript, so each superscript refers to its own scan
        /// set's list. The port data comes from totalPorts, tcpPortList and udpPortList, not from
        /// nmapData.
        /// </summary>
        public static void AddBothScanTable(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan scan, OpenVas7Scan[] scans, OpenVas7Scan oldscan, OpenVas7Scan[] oldscans)
        {
            // The chart is drawn only when the scan has wanted issues. Any exception from the
            // chart or its note is swallowed, so a failed chart does not stop the tables below.
            if (scan.totalWantedIssues > 0)
            {
                bool hasOverTOP = false;
                List<string> uniqueNvtNames = scan.GetUniqueNvtNames(true);
                // The nested checks amount to "more than 25 unique NVT names"; only then is the
                // note about graphing 25 added under the chart.
                if (uniqueNvtNames.Count > 3)
                {
                    if (uniqueNvtNames.Count > 25)
                    {
                        hasOverTOP = true;
                    }
                }

                try
                {
                    GetPortStackedBarChart(scan, assessmentDoc);
                    if (hasOverTOP)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        // The note prints scan.totalWantedIssues as the total count, for example
                        // "* Only 25 of the 40 ports can be graphed."
                        string issueCountString = "* " + IL8NHelper._getstring(category, "S26", "Only 25 of the") + " " + scan.totalWantedIssues.ToString() + " " + IL8NHelper._getstring(category, "S27", "ports can be graphed.");
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, issueCountString, HorizontalAlignmentType.Left, false, true, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    }

                }
                catch
                {
                }
            }



            // The previous scan gets its chart under the same rules, written after the current
            // scan's chart.
            if (oldscan.totalWantedIssues > 0)
            {
                bool hasOverTOP = false;
                List<string> uniqueNvtNames = oldscan.GetUniqueNvtNames(true);
                if (uniqueNvtNames.Count > 3)
                {
                    if (uniqueNvtNames.Count > 25)
                    {
                        hasOverTOP = true;
                    }
                }

                try
                {
                    GetPortStackedBarChart(oldscan, assessmentDoc);
                    if (hasOverTOP)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        string issueCountString = "* " + IL8NHelper._getstring(category, "S26", "Only 25 of the") + " " + oldscan.totalWantedIssues.ToString() + " " + IL8NHelper._getstring(category, "S27", "ports can be graphed.");
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, issueCountString, HorizontalAlignmentType.Left, false, true, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    }

                }
                catch
                {
                }
            }





            //scan table
            int[] columnSizes = { 30, 13, 11, 11, 11, 11, 13 };
            // The High and Medium cells are declared first because they are colored red after the
            // row is filled.
            Cell currentHighCell = new Cell();
            Cell currentMediumCell = new Cell();
            string currenthighestscorestring = "";
            Paragraph[] currentparagraphs = new Paragraph[7];



            // The headings in this method all use the key S9999 with different texts as the third
            // argument.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Current Host Issue Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table currentscanTable = OfficeWordAPIUtil.BasicTable();
            currentparagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Host"), HorizontalAlignmentType.Left, true, false, false);
            currentparagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Open Ports"), HorizontalAlignmentType.Left, true, false, false);
            currentparagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
            currentparagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
            currentparagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
            currentparagraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
            currentparagraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(currentparagraphs, columnSizes, "", currentscanTable);

            string currentipHostname = scan.ip;
            if (scan.hostname != "")
                currentipHostname = currentipHostname + " (" + scan.hostname + ")";

            // The row is added to the table before its cells are filled; the cells are the same
            // objects, so the text added later appears in the table. The order is host, ports,
            // High, Medium, then currentcell3 for Low, currentcell4 for False and currentcell5 for
            // Highest CVSS.
            Row currentrow2 = new Row();
            Cell currentcell1 = new Cell();
            Cell currentcell2 = new Cell();
            Cell currentcell3 = new Cell();
            Cell currentcell4 = new Cell();
            Cell currentcell5 = new Cell();

            currentrow2.Add(currentcell1);
            currentrow2.Add(currentcell2);
            currentrow2.Add(currentHighCell);
            currentrow2.Add(currentMediumCell);
            currentrow2.Add(currentcell3);
            currentrow2.Add(currentcell4);
            currentrow2.Add(currentcell5);
            OfficeWordAPIUtil.AddRowToTable(currentscanTable, currentrow2, 1);

            Paragraph hostparagraph1 = OfficeWordAPIUtil.CreateParagraph(currentipHostname, HorizontalAlignmentType.Left, false, false, false, "tabletext");
            var ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            // Same superscript rule as the summary table, but without a prefix: position + 1 in
            // the ndaId list of scans, and no superscript when the id is not found.
            int ndaIndex = ndaIds.IndexOf(scan.ndaId) + 1;
            string superscriptNumber = ndaIndex.ToString() ?? "";
            if (ndaIndex == 0)
            {
                superscriptNumber = "";
            }
            if (!string.IsNullOrEmpty(superscriptNumber))
            {
                Run ndaIdRun = OfficeWordAPIUtil.CreateRun(superscriptNumber, false, false, false);
                ndaIdRun.VerticalAlignment = VerticalAlignment.Superscript;
                hostparagraph1.Add(ndaIdRun);
            }

            currentcell1.Add(hostparagraph1);



            // The current host's port count here comes from scan.totalPorts.
            currentcell2.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalPorts.ToString(), HorizontalAlignmentType.Left, false, false, false, "tabletext"));


            Paragraph HighParagraph1;
            if (scan.totalIssuesHigh > 0)
            {
                // Counts above zero get a bold paragraph created with "red" as the last argument,
                // where plain cells use "tabletext". The whole cell is colored red again after
                // filling.
                HighParagraph1 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                HighParagraph1 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            currentHighCell.Add(HighParagraph1);

            Paragraph MedParagraph3;
            if (scan.totalIssuesMedium > 0)
            {
                MedParagraph3 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                MedParagraph3 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            currentMediumCell.Add(MedParagraph3);
            currentcell3.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            currentcell4.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));

            currenthighestscorestring = scan.cvssHighest.ToString("0.0");
            currentcell5.Add(OfficeWordAPIUtil.CreateParagraph(currenthighestscorestring, HorizontalAlignmentType.Right, false, false, false, "tabletext"));


            if (scan.totalIssuesHigh > 0)
            {
                OfficeWordAPIUtil.ColorCellText(currentHighCell, "red");
            }
            if (scan.totalIssuesMedium > 0)
            {
                OfficeWordAPIUtil.ColorCellText(currentMediumCell, "red");
            }

            OfficeWordAPIUtil.TableTextSize(currentscanTable);
            assessmentDoc.Body.Add(currentscanTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);




            // The previous-scan table repeats the current-scan layout using oldscan. Its
            // superscript is looked up in oldscans, so the same host can carry different numbers
            // in the two tables.
            Cell oldHighCell = new Cell();
            Cell oldMediumCell = new Cell();
            string highestcvssscore = "";
            Paragraph[] oldparagraphs = new Paragraph[7];
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Previous Host Issue Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Table scanTable = OfficeWordAPIUtil.BasicTable();
            oldparagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Host"), HorizontalAlignmentType.Left, true, false, false);
            oldparagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Open Ports"), HorizontalAlignmentType.Left, true, false, false);
            oldparagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
            oldparagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
            oldparagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
            oldparagraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
            oldparagraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);
            OfficeWordAPIUtil.CreateHeaderRow(oldparagraphs, columnSizes, "", scanTable);

            string oldipHostname = oldscan.ip;
            if (oldscan.hostname != "")
                oldipHostname = oldipHostname + " (" + oldscan.hostname + ")";

            Row oldrow2 = new Row();
            Cell oldcell1 = new Cell();
            Cell oldcell2 = new Cell();
            Cell oldcell3 = new Cell();
            Cell oldcell4 = new Cell();
            Cell oldcell5 = new Cell();

            oldrow2.Add(oldcell1);
            oldrow2.Add(oldcell2);
            oldrow2.Add(oldHighCell);
            oldrow2.Add(oldMediumCell);
            oldrow2.Add(oldcell3);
            oldrow2.Add(oldcell4);
            oldrow2.Add(oldcell5);
            OfficeWordAPIUtil.AddRowToTable(scanTable, oldrow2, 1);

            Paragraph hostparagraph = OfficeWordAPIUtil.CreateParagraph(oldipHostname, HorizontalAlignmentType.Left, false, false, false, "tabletext");
            var oldndaIds = VulnerabilitiesSummaryReport.GetNdaIds(oldscans);
            int oldndaIndex = oldndaIds.IndexOf(oldscan.ndaId) + 1;
            string oldsuperscriptNumber = oldndaIndex.ToString() ?? "";
            if (oldndaIndex == 0)
            {
                oldsuperscriptNumber = "";
            }
            if (!string.IsNullOrEmpty(oldsuperscriptNumber))
            {
                Run ndaIdRun = OfficeWordAPIUtil.CreateRun(oldsuperscriptNumber, false, false, false);
                ndaIdRun.VerticalAlignment = VerticalAlignment.Superscript;
                hostparagraph.Add(ndaIdRun);
            }
            oldcell1.Add(hostparagraph);


            oldcell2.Add(OfficeWordAPIUtil.CreateParagraph(oldscan.totalPorts.ToString(), HorizontalAlignmentType.Left, false, false, false, "tabletext"));


            Paragraph HighParagraph;
            if (oldscan.totalIssuesHigh > 0)
            {
                HighParagraph = OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                HighParagraph = OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            oldHighCell.Add(HighParagraph);

            Paragraph MedParagraph;
            if (oldscan.totalIssuesMedium > 0)
            {
                MedParagraph = OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                MedParagraph = OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            oldMediumCell.Add(MedParagraph);
            oldcell3.Add(OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesLow.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            oldcell4.Add(OfficeWordAPIUtil.CreateParagraph(oldscan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));

            highestcvssscore = oldscan.cvssHighest.ToString("0.0");
            oldcell5.Add(OfficeWordAPIUtil.CreateParagraph(highestcvssscore, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

            if (oldscan.totalIssuesHigh > 0)
            {
                OfficeWordAPIUtil.ColorCellText(oldHighCell, "red");
            }
            if (oldscan.totalIssuesMedium > 0)
            {
                OfficeWordAPIUtil.ColorCellText(oldMediumCell, "red");
            }

            OfficeWordAPIUtil.TableTextSize(scanTable);
            assessmentDoc.Body.Add(scanTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            //TCP and UDP ports

            //Current Port Table
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Current Listening Ports"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // With open ports, they are listed in a one-column table; otherwise the italic "None
            // detected" line is written.
            if (scan.totalPorts > 0)
            {
                int[] currentportsColumnSizes = { 100 };
                Table currentportsTable = OfficeWordAPIUtil.BasicTable();
                Paragraph[] toltalTitleParagraph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false) };
                OfficeWordAPIUtil.CreateHeaderRow(toltalTitleParagraph, currentportsColumnSizes, "", currentportsTable);
                List<string> currentallPorts = new List<string>();
                // Each TCP port becomes "port/tcp", with the looked-up service name in parentheses
                // when the lookup returns a non-empty name, for example "8080/tcp (name)". UDP
                // ports follow the same pattern with "/udp".
                foreach (int port in scan.tcpPortList)
                {
                    string portstring = port.ToString() + "/tcp";
                    string portnamestring = PortNameLookup.GetTcpPortName(port.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    currentallPorts.Add(portstring);
                }

                foreach (int udpPort in scan.udpPortList)
                {
                    string portstring = udpPort.ToString() + "/udp";
                    string portnamestring = PortNameLookup.GetUdpPortName(udpPort.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    currentallPorts.Add(portstring);
                }

                // All ports go into a single cell, joined by ", ", with TCP ports listed before
                // UDP ports.
                Paragraph[] paragraphs = { OfficeWordAPIUtil.CreateParagraph(string.Join(", ", currentallPorts.ToArray()), HorizontalAlignmentType.Left, false, false, false) };
                OfficeWordAPIUtil.CreateRow(paragraphs, currentportsColumnSizes, currentportsTable);

                OfficeWordAPIUtil.TableTextSize(currentportsTable);
                assessmentDoc.Body.Add(currentportsTable);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);




            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Previous Listening Ports"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The previous scan's ports use the same format and layout, read from oldscan's lists.
            if (oldscan.totalPorts > 0)
            {
                int[] oldportsColumnSizes = { 100 };
                Table oldportsTable = OfficeWordAPIUtil.BasicTable();
                Paragraph[] oldtoltalTitleParagraph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false) };
                OfficeWordAPIUtil.CreateHeaderRow(oldtoltalTitleParagraph, oldportsColumnSizes, "", oldportsTable);
                List<string> oldallPorts = new List<string>();
                foreach (int port in oldscan.tcpPortList)
                {
                    string portstring = port.ToString() + "/tcp";
                    string portnamestring = PortNameLookup.GetTcpPortName(port.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    oldallPorts.Add(portstring);
                }

                foreach (int udpPort in oldscan.udpPortList)
                {
                    string portstring = udpPort.ToString() + "/udp";
                    string portnamestring = PortNameLookup.GetUdpPortName(udpPort.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    oldallPorts.Add(portstring);
                }

                Paragraph[] paragraphs = { OfficeWordAPIUtil.CreateParagraph(string.Join(", ", oldallPorts.ToArray()), HorizontalAlignmentType.Left, false, false, false) };
                OfficeWordAPIUtil.CreateRow(paragraphs, oldportsColumnSizes, oldportsTable);
                OfficeWordAPIUtil.TableTextSize(oldportsTable);
                assessmentDoc.Body.Add(oldportsTable);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);






            //all NVT issues
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Current NVT Issues Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            Cell cell7, cell8, cell9, cell10, cell11, cell12, cell13;
            // The NVT table is built only when the scan has wanted issues. Its columns mirror the
            // host table, with the NVT name and port in place of the host and port count.
            if (scan.totalWantedIssues > 0)
            {
                int[] scanColumnSizes = { 30, 13, 11, 11, 11, 11, 13 };
                Table scanTable2 = OfficeWordAPIUtil.BasicTable();

                Paragraph[] paragraphs = new Paragraph[7];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "NVT"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);

                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, scanColumnSizes, "", scanTable2);
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    // NVTs whose four counts add up to zero, such as those with only Log results,
                    // get no row.
                    if ((nvt.issuesHigh + nvt.issuesMedium + nvt.issuesLow + nvt.issuesFalsePositive) < 1)
                        continue;
                    Row row = new Row();
                    Cell currentrowcell1 = new Cell();
                    Cell currentrowcell2 = new Cell();
                    Cell currentrowcell3 = new Cell();
                    Cell currentrowcell4 = new Cell();
                    Cell currentrowcell5 = new Cell();
                    Cell currentrowcell6 = new Cell();
                    Cell currentrowcell7 = new Cell();
                    row.Add(currentrowcell1);
                    row.Add(currentrowcell2);
                    row.Add(currentrowcell3);
                    row.Add(currentrowcell4);
                    row.Add(currentrowcell5);
                    row.Add(currentrowcell6);
                    row.Add(currentrowcell7);
                    // The row is in the table before its cells are filled, as in the summary rows.
                    // The High and Medium cells are colored red after filling when their count is
                    // above zero.
                    OfficeWordAPIUtil.AddRowToTable(scanTable2, row, 1);

                    currentrowcell1.Add(OfficeWordAPIUtil.CreateParagraph(nvt.nvtName, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    currentrowcell2.Add(OfficeWordAPIUtil.CreateParagraph(nvt.portDisplay, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    Paragraph currentparagraph = new Paragraph();
                    if (nvt.issuesHigh > 0)

                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "tabletext");
                    currentrowcell3.Add(currentparagraph);
                    Paragraph oldparagraph = new Paragraph();
                    if (nvt.issuesMedium > 0)
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "tabletext");
                    currentrowcell4.Add(oldparagraph);
                    currentrowcell5.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    currentrowcell6.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    // This is the NVT's own highest CVSS, formatted "0.0" with the current
                    // culture.
                    currenthighestscorestring = nvt.highestCvss.ToString("0.0");
                    currentrowcell7.Add(OfficeWordAPIUtil.CreateParagraph(currenthighestscorestring, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

                    if (nvt.issuesHigh > 0) OfficeWordAPIUtil.ColorCellText(currentrowcell3, "red");
                    if (nvt.issuesMedium > 0) OfficeWordAPIUtil.ColorCellText(currentrowcell4, "red");
                }
                OfficeWordAPIUtil.TableTextSize(scanTable2);
                assessmentDoc.Body.Add(scanTable2);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            //all NVT issues - old
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Previous NVT Issues Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The previous scan's NVT table follows the same rules, reusing the cell variables
            // declared above for each row.
            if (oldscan.totalWantedIssues > 0)
            {
                int[] scanColumnSizes = { 30, 13, 11, 11, 11, 11, 13 };
                Table scanTable2 = OfficeWordAPIUtil.BasicTable();

                Paragraph[] paragraphs = new Paragraph[7];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "NVT"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);

                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, scanColumnSizes, "", scanTable2);
                foreach (OpenVas7Nvt nvt in oldscan.nvtList)
                {
                    if ((nvt.issuesHigh + nvt.issuesMedium + nvt.issuesLow + nvt.issuesFalsePositive) < 1)
                        continue;
                    Row tableRow2 = new Row();

                    cell7 = new Cell();
                    cell8 = new Cell();
                    cell9 = new Cell();
                    cell10 = new Cell();
                    cell11 = new Cell();
                    cell12 = new Cell();
                    cell13 = new Cell();
                    tableRow2.Add(cell7);
                    tableRow2.Add(cell8);
                    tableRow2.Add(cell9);
                    tableRow2.Add(cell10);
                    tableRow2.Add(cell11);
                    tableRow2.Add(cell12);
                    tableRow2.Add(cell13);
                    OfficeWordAPIUtil.AddRowToTable(scanTable2, tableRow2, 1);

                    cell7.Add(OfficeWordAPIUtil.CreateParagraph(nvt.nvtName, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cell8.Add(OfficeWordAPIUtil.CreateParagraph(nvt.portDisplay, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    Paragraph currentparagraph = new Paragraph();
                    if (nvt.issuesHigh > 0)

                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "tabletext");
                    cell9.Add(currentparagraph);
                    Paragraph oldparagraph = new Paragraph();
                    if (nvt.issuesMedium > 0)
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "tabletext");
                    cell10.Add(oldparagraph);
                    cell11.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cell12.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    highestcvssscore = nvt.highestCvss.ToString("0.0");
                    cell13.Add(OfficeWordAPIUtil.CreateParagraph(highestcvssscore, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

                    if (nvt.issuesHigh > 0) OfficeWordAPIUtil.ColorCellText(cell9, "red");
                    if (nvt.issuesMedium > 0) OfficeWordAPIUtil.ColorCellText(cell10, "red");
                }
                OfficeWordAPIUtil.TableTextSize(scanTable2);
                assessmentDoc.Body.Add(scanTable2);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            //details
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Current Security Issues"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // One block per non-Log result, in NVT order and then result order. Each block has a
            // three-cell header table (severity logo, details, port) and a sub-table with the text
            // sections.
            if (scan.totalWantedIssues > 0)
            {
                int issueCount = 0;
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        // Log results are skipped here, but any other severity text, including
                        // False Positive, gets a block.
                        if (result.severity == "Log")
                            continue;
                        Table table = OfficeWordAPIUtil.BasicTable();
                        Row tableRow = new Row();
                        Cell cellSeverity = new Cell();
                        // The widths 15, 70 and 15 are percentages of the table: severity logo,
                        // details text and port.
                        cellSeverity.Width = new Width(TableWidthUnit.Percent, 15);
                        Cell cellVulnDetails = new Cell();
                        cellVulnDetails.Width = new Width(TableWidthUnit.Percent, 70);
                        Cell cellPort = new Cell();
                        cellPort.Width = new Width(TableWidthUnit.Percent, 15);
                        Run riskLevelRun = OfficeWordAPIUtil.CreateRun(result.severity, true, false, false);
                        Run cvssRun = OfficeWordAPIUtil.CreateRun(" (CVSS: " + result.cvss.ToString() + ")", false, false, false);
                        Run newLineRun = OfficeWordAPIUtil.CreateRun("\n", false, false, false);
                        Run riskLogoRun = OfficeWordAPIUtil.GetRiskLogo(result.severity);
                        Paragraph severityParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        severityParagraph.Add(riskLogoRun);
                        OfficeWordAPIUtil.CellAlignment(cellSeverity, "center");
                        cellSeverity.Add(severityParagraph);

                        // Every block after the first gets an 8-point empty paragraph in front of
                        // it, which separates it from the block before.
                        if (issueCount != 0)
                        {
                            Paragraph smallparagraph1 = new Paragraph();
                            smallparagraph1.ParagraphMarkRunProperties.FontSize = 8;
                            assessmentDoc.Body.Add(smallparagraph1);

                        }

                        Paragraph vulnDetailsParagraph = new Paragraph();
                        vulnDetailsParagraph.Add(riskLevelRun);
                        vulnDetailsParagraph.Add(cvssRun);
                        vulnDetailsParagraph.Add(newLineRun);
                        cellVulnDetails.Add(vulnDetailsParagraph);
                        Run portRun = null;
                        // Results of an NVT with a port number above zero show portDisplay in the
                        // port cell. Findings with port 0 or below leave the cell empty.
                        if (nvt.port > 0)
                            portRun = OfficeWordAPIUtil.CreateRun(nvt.portDisplay, false, false, false);
                        else
                            portRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        Paragraph portParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                        portParagraph.Add(portRun);
                        cellPort.Add(portParagraph);
                        Run nvtRun = OfficeWordAPIUtil.CreateRun("NVT: ", true, false, false);
                        // The details cell holds the severity and CVSS on one line, then "NVT:
                        // name (OID: oid)" as a second paragraph.
                        Run nvtNameRun = OfficeWordAPIUtil.CreateRun(nvt.nvtName + " (OID: " + nvt.nvtOid + ")", false, false, false);
                        Paragraph nvtNameParagraph = new Paragraph();
                        nvtNameParagraph.Add(nvtRun);
                        nvtNameParagraph.Add(nvtNameRun);
                        cellVulnDetails.Add(nvtNameParagraph);
                        OfficeWordAPIUtil.CellAlignment(cellPort, "center");
                        tableRow.Add(cellSeverity);
                        tableRow.Add(cellVulnDetails);
                        tableRow.Add(cellPort);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, tableRow);
                        // The port cell is shaded according to the severity, with white text.
                        OfficeWordAPIUtil.ColorCell(cellPort, result.severity, "white");

                        Table table1 = OfficeWordAPIUtil.BasicTable();
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S39", "Summary"), result.summary);
                        // Related CVE is added only when cves is not null or empty. Every other
                        // section is passed as is, and AddSubSectionToTable drops the ones that
                        // are the empty string.
                        if (!string.IsNullOrEmpty(result.cves))
                            AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S62", "Related CVE"), result.cves);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S40", "Vulnerability Detection Result"), result.vulnerabilityDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S41", "Impact"), result.impact);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S42", "Solution"), result.solution);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S43", "Vulnerability Insight"), result.vulnerabilityInsight);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S44", "Vulnerability Detection Method"), result.vulnerabilityDetectionMethod);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S45", "Product Detection Result"), result.productDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S46", "References"), result.references);

                        // The header table, an empty paragraph, the sections table and another
                        // empty paragraph are added in that order for each block.
                        assessmentDoc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


                        OfficeWordAPIUtil.TableTextSize(table1);
                        assessmentDoc.Body.Add(table1);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        issueCount++;
                    }
                }
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            //details - old
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S9999", "Previous Security Issues"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The previous scan's findings are listed with exactly the same block layout, read
            // from oldscan.
            if (oldscan.totalWantedIssues > 0)
            {
                int issueCount = 0;
                foreach (OpenVas7Nvt nvt in oldscan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity == "Log")
                            continue;
                        Table table = OfficeWordAPIUtil.BasicTable();
                        Row tableRow = new Row();
                        Cell cellSeverity = new Cell();
                        cellSeverity.Width = new Width(TableWidthUnit.Percent, 15);
                        Cell cellVulnDetails = new Cell();
                        cellVulnDetails.Width = new Width(TableWidthUnit.Percent, 70);
                        Cell cellPort = new Cell();
                        cellPort.Width = new Width(TableWidthUnit.Percent, 15);
                        Run riskLevelRun = OfficeWordAPIUtil.CreateRun(result.severity, true, false, false);
                        Run cvssRun = OfficeWordAPIUtil.CreateRun(" (CVSS: " + result.cvss.ToString() + ")", false, false, false);
                        Run newLineRun = OfficeWordAPIUtil.CreateRun("\n", false, false, false);
                        Run riskLogoRun = OfficeWordAPIUtil.GetRiskLogo(result.severity);
                        Paragraph severityParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        severityParagraph.Add(riskLogoRun);
                        OfficeWordAPIUtil.CellAlignment(cellSeverity, "center");
                        cellSeverity.Add(severityParagraph);

                        if (issueCount != 0)
                        {
                            Paragraph smallparagraph1 = new Paragraph();
                            smallparagraph1.ParagraphMarkRunProperties.FontSize = 8;
                            assessmentDoc.Body.Add(smallparagraph1);

                        }
                        Paragraph vulnDetailsParagraph = new Paragraph();
                        vulnDetailsParagraph.Add(riskLevelRun);
                        vulnDetailsParagraph.Add(cvssRun);
                        vulnDetailsParagraph.Add(newLineRun);
                        cellVulnDetails.Add(vulnDetailsParagraph);
                        Run portRun = null;
                        if (nvt.port > 0)
                            portRun = OfficeWordAPIUtil.CreateRun(nvt.portDisplay, false, false, false);
                        else
                            portRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        Paragraph portParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                        portParagraph.Add(portRun);
                        cellPort.Add(portParagraph);
                        Run nvtRun = OfficeWordAPIUtil.CreateRun("NVT: ", true, false, false);
                        Run nvtNameRun = OfficeWordAPIUtil.CreateRun(nvt.nvtName + " (OID: " + nvt.nvtOid + ")", false, false, false);
                        Paragraph nvtNameParagraph = new Paragraph();
                        nvtNameParagraph.Add(nvtRun);
                        nvtNameParagraph.Add(nvtNameRun);
                        cellVulnDetails.Add(nvtNameParagraph);
                        OfficeWordAPIUtil.CellAlignment(cellPort, "center");
                        tableRow.Add(cellSeverity);
                        tableRow.Add(cellVulnDetails);
                        tableRow.Add(cellPort);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, tableRow);
                        OfficeWordAPIUtil.ColorCell(cellPort, result.severity, "white");

                        Table table1 = OfficeWordAPIUtil.BasicTable();
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S39", "Summary"), result.summary);
                        if (!string.IsNullOrEmpty(result.cves))
                            AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S62", "Related CVE"), result.cves);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S40", "Vulnerability Detection Result"), result.vulnerabilityDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S41", "Impact"), result.impact);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S42", "Solution"), result.solution);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S43", "Vulnerability Insight"), result.vulnerabilityInsight);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S44", "Vulnerability Detection Method"), result.vulnerabilityDetectionMethod);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S45", "Product Detection Result"), result.productDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S46", "References"), result.references);

                        assessmentDoc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


                        OfficeWordAPIUtil.TableTextSize(table1);
                        assessmentDoc.Body.Add(table1);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        issueCount++;
                    }
                }
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);
        }

        /// <summary>
        /// Writes one host's detail content under its heading: the stacked NVT chart with an
        /// optional 25-item note, the host summary row, the listening ports, the NVT issue table
        /// and one block per non-Log result. Port data comes from nmapData here. The full scans
        /// array is used only to find the host's ndaId superscript.
        /// </summary>
        public static void AddScanTable(Independentsoft.Office.Word.WordDocument assessmentDoc, OpenVas7Scan scan, OpenVas7Scan[] scans)
        {
            // The note flag is set only when the scan has wanted issues and more than 25 unique
            // NVT names. The chart and its note are in a try block whose catch discards any error,
            // so the tables below are always written.
            bool hasOverTOP = false;
            //graph
            if (scan.totalWantedIssues > 0)
            {
                List<string> uniqueNvtNames = scan.GetUniqueNvtNames(true);
                if (uniqueNvtNames.Count > 3)
                {
                    if (uniqueNvtNames.Count > 25)
                    {
                        hasOverTOP = true;
                    }
                }

                try
                {
                    GetPortStackedBarChart(scan, assessmentDoc);
                    if (hasOverTOP)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        string issueCountString = "* " + IL8NHelper._getstring(category, "S26", "Only 25 of the") + " " + scan.totalWantedIssues.ToString() + " " + IL8NHelper._getstring(category, "S27", "ports can be graphed.");
                        OfficeWordAPIUtil.AddParagraph(assessmentDoc, issueCountString, HorizontalAlignmentType.Left, false, true, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    }

                }
                catch
                {
                }
            }


            //current summary table
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S15", "Host Issue Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Same seven columns and widths as the summary host table, but with a single host row
            // and no totals row.
            int[] columnSizes = { 30, 13, 11, 11, 11, 11, 13 };
            Table scanTable = OfficeWordAPIUtil.BasicTable();

            Paragraph[] titleParagraphs = new Paragraph[7];
            titleParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Host"), HorizontalAlignmentType.Left, true, false, false);
            titleParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Open Ports"), HorizontalAlignmentType.Left, true, false, false);
            titleParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
            titleParagraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);

            OfficeWordAPIUtil.CreateHeaderRow(titleParagraphs, columnSizes, "", scanTable);
            string ipHostname = scan.ip;
            if (scan.hostname != "")
                ipHostname = ipHostname + " (" + scan.hostname + ")";

            Row row2 = new Row();
            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();
            Cell cell5 = new Cell();
            Cell cell6 = new Cell();
            Cell cell7 = new Cell();

            row2.Add(cell1);
            row2.Add(cell2);
            row2.Add(cell3);
            row2.Add(cell4);
            row2.Add(cell5);
            row2.Add(cell6);
            row2.Add(cell7);
            OfficeWordAPIUtil.AddRowToTable(scanTable, row2, 1);

            // Superscript rule: the host's position + 1 in the ndaId list of scans, with no
            // prefix; no superscript when the id is not found.
            Paragraph hostparagraph = OfficeWordAPIUtil.CreateParagraph(ipHostname, HorizontalAlignmentType.Left, false, false, false, "tabletext");
            var ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            int ndaIndex = ndaIds.IndexOf(scan.ndaId) + 1;
            string superscriptNumber = ndaIndex.ToString() ?? "";
            if (ndaIndex == 0)
            {
                superscriptNumber = "";
            }
            if (!string.IsNullOrEmpty(superscriptNumber))
            {
                Run ndaIdRun = OfficeWordAPIUtil.CreateRun(superscriptNumber, false, false, false);
                ndaIdRun.VerticalAlignment = VerticalAlignment.Superscript;
                hostparagraph.Add(ndaIdRun);
            }

            cell1.Add(hostparagraph);

            // The port count and the port list below both come from nmapData, so they agree with
            // each other.
            cell2.Add(OfficeWordAPIUtil.CreateParagraph(scan.nmapData.TotalPortsCount().ToString(), HorizontalAlignmentType.Left, false, false, false, "tabletext"));


            Paragraph HighParagraph;
            if (scan.totalIssuesHigh > 0)
            {
                HighParagraph = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                HighParagraph = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            cell3.Add(HighParagraph);

            Paragraph MedParagraph1;
            if (scan.totalIssuesMedium > 0)
            {
                MedParagraph1 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else

                MedParagraph1 = OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext");
            cell4.Add(MedParagraph1);
            cell5.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell6.Add(OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString(), HorizontalAlignmentType.Center, false, false, false, "tabletext"));


            string cvssscore = scan.cvssHighest.ToString("0.0");
            cell7.Add(OfficeWordAPIUtil.CreateParagraph(cvssscore, HorizontalAlignmentType.Right, false, false, false, "tabletext"));


            if (scan.totalIssuesHigh > 0)
            {
                OfficeWordAPIUtil.ColorCellText(cell3, "red");
            }
            if (scan.totalIssuesMedium > 0)
            {
                OfficeWordAPIUtil.ColorCellText(cell4, "red");
            }

            OfficeWordAPIUtil.TableTextSize(scanTable);
            assessmentDoc.Body.Add(scanTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);



            //listening ports
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S28", "Listening Ports"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // With no ports from nmapData, the italic "None detected" line is written instead of a
            // table.
            if (scan.nmapData.TotalPortsCount() > 0)
            {
                int[] portsColumnSizes = { 100 };
                Table portsTable = OfficeWordAPIUtil.BasicTable();
                Paragraph[] toltalTitleParagraph = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false) };
                OfficeWordAPIUtil.CreateHeaderRow(toltalTitleParagraph, portsColumnSizes, "", portsTable);
                List<string> allPorts = new List<string>();
                // TCP ports come first and UDP ports after, each as "port/proto" with an optional
                // service name, for example "53/udp (name)".
                foreach (int port in scan.nmapData.tcpPorts)
                {
                    string portstring = port.ToString() + "/tcp";
                    string portnamestring = PortNameLookup.GetTcpPortName(port.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    allPorts.Add(portstring);
                }
                foreach (int udpPort in scan.nmapData.udpPorts)
                {
                    string portstring = udpPort.ToString() + "/udp";
                    string portnamestring = PortNameLookup.GetUdpPortName(udpPort.ToString() ?? "");
                    if (portnamestring != "")
                    {
                        portstring = portstring + " (" + portnamestring + ")";
                    }
                    allPorts.Add(portstring);
                }

                Paragraph[] paragraphs = { OfficeWordAPIUtil.CreateParagraph(string.Join(", ", allPorts.ToArray()), HorizontalAlignmentType.Left, false, false, false) };
                OfficeWordAPIUtil.CreateRow(paragraphs, portsColumnSizes, portsTable);

                OfficeWordAPIUtil.TableTextSize(portsTable);
                assessmentDoc.Body.Add(portsTable);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);


            //all NVT issues
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S31", "NVT Issues Summary"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The NVT table is built only when the scan has wanted issues. Rows with all-zero
            // counts are skipped, and High or Medium counts above zero are red.
            if (scan.totalWantedIssues > 0)
            {
                int[] scanColumnSizes = { 30, 13, 11, 11, 11, 11, 13 };
                Table scanTable2 = OfficeWordAPIUtil.BasicTable();

                Paragraph[] paragraphs = new Paragraph[7];
                paragraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "NVT"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left, true, false, false);
                paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "High"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "Med"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Low"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "False"), HorizontalAlignmentType.Center, true, false, false);
                paragraphs[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "Highest CVSS"), HorizontalAlignmentType.Right, true, false, false);

                OfficeWordAPIUtil.CreateHeaderRow(paragraphs, scanColumnSizes, "", scanTable2);
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    // The four-count sum filters out NVTs that have only Log results.
                    if ((nvt.issuesHigh + nvt.issuesMedium + nvt.issuesLow + nvt.issuesFalsePositive) < 1)
                        continue;
                    Row tableRow2 = new Row();
                    Cell firstrowcell1 = new Cell();
                    Cell firstrowcell2 = new Cell();
                    Cell firstrowcell3 = new Cell();
                    Cell firstrowcell4 = new Cell();
                    Cell firstrowcell5 = new Cell();
                    Cell firstrowcell6 = new Cell();
                    Cell firstrowcell7 = new Cell();
                    tableRow2.Add(firstrowcell1);
                    tableRow2.Add(firstrowcell2);
                    tableRow2.Add(firstrowcell3);
                    tableRow2.Add(firstrowcell4);
                    tableRow2.Add(firstrowcell5);
                    tableRow2.Add(firstrowcell6);
                    tableRow2.Add(firstrowcell7);
                    OfficeWordAPIUtil.AddRowToTable(scanTable2, tableRow2, 1);

                    firstrowcell1.Add(OfficeWordAPIUtil.CreateParagraph(nvt.nvtName, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    firstrowcell2.Add(OfficeWordAPIUtil.CreateParagraph(nvt.portDisplay, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    Paragraph currentparagraph = new Paragraph();
                    if (nvt.issuesHigh > 0)

                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        currentparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    firstrowcell3.Add(currentparagraph);
                    Paragraph oldparagraph = new Paragraph();
                    if (nvt.issuesMedium > 0)
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else
                        oldparagraph = OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    firstrowcell4.Add(oldparagraph);
                    firstrowcell5.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    firstrowcell6.Add(OfficeWordAPIUtil.CreateParagraph(nvt.issuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                    string cvss = nvt.highestCvss.ToString("0.0");
                    firstrowcell7.Add(OfficeWordAPIUtil.CreateParagraph(cvss, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

                    if (nvt.issuesHigh > 0) OfficeWordAPIUtil.ColorCellText(firstrowcell3, "red");
                    if (nvt.issuesMedium > 0) OfficeWordAPIUtil.ColorCellText(firstrowcell4, "red");
                }
                OfficeWordAPIUtil.TableTextSize(scanTable2);
                assessmentDoc.Body.Add(scanTable2);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            //details
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S33", "Security Issues"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The finding blocks follow the same rules as in AddBothScanTable: Log results are
            // skipped, each block after the first gets an 8-point spacer, and every sub-section is
            // shown unless its text is the empty string.
            if (scan.totalWantedIssues > 0)
            {
                int issueCount = 0;
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity == "Log")
                            continue;
                        Table table = OfficeWordAPIUtil.BasicTable();
                        Row tableRow = new Row();
                        Cell cellSeverity = new Cell();
                        cellSeverity.Width = new Width(TableWidthUnit.Percent, 15);
                        Cell cellVulnDetails = new Cell();
                        cellVulnDetails.Width = new Width(TableWidthUnit.Percent, 70);
                        Cell cellPort = new Cell();
                        cellPort.Width = new Width(TableWidthUnit.Percent, 15);
                        Run riskLevelRun = OfficeWordAPIUtil.CreateRun(result.severity, true, false, false);
                        Run cvssRun = OfficeWordAPIUtil.CreateRun(" (CVSS: " + result.cvss.ToString() + ")", false, false, false);
                        Run newLineRun = OfficeWordAPIUtil.CreateRun("\n", false, false, false);
                        Run riskLogoRun = OfficeWordAPIUtil.GetRiskLogo(result.severity);
                        Paragraph severityParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                        severityParagraph.Add(riskLogoRun);
                        OfficeWordAPIUtil.CellAlignment(cellSeverity, "center");
                        cellSeverity.Add(severityParagraph);

                        if (issueCount != 0)
                        {
                            Paragraph smallparagraph1 = new Paragraph();
                            smallparagraph1.ParagraphMarkRunProperties.FontSize = 8;
                            assessmentDoc.Body.Add(smallparagraph1);

                        }
                        Paragraph vulnDetailsParagraph = new Paragraph();
                        vulnDetailsParagraph.Add(riskLevelRun);
                        vulnDetailsParagraph.Add(cvssRun);
                        vulnDetailsParagraph.Add(newLineRun);
                        cellVulnDetails.Add(vulnDetailsParagraph);
                        // Findings with a port above zero show portDisplay; others leave the port
                        // cell empty.
                        Run portRun = null;
                        if (nvt.port > 0)
                            portRun = OfficeWordAPIUtil.CreateRun(nvt.portDisplay, false, false, false);
                        else
                            portRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                        Paragraph portParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                        portParagraph.Add(portRun);
                        cellPort.Add(portParagraph);
                        Run nvtRun = OfficeWordAPIUtil.CreateRun("NVT: ", true, false, false);
                        Run nvtNameRun = OfficeWordAPIUtil.CreateRun(nvt.nvtName + " (OID: " + nvt.nvtOid + ")", false, false, false);
                        Paragraph nvtNameParagraph = new Paragraph();
                        nvtNameParagraph.Add(nvtRun);
                        nvtNameParagraph.Add(nvtNameRun);
                        cellVulnDetails.Add(nvtNameParagraph);
                        OfficeWordAPIUtil.CellAlignment(cellPort, "center");
                        tableRow.Add(cellSeverity);
                        tableRow.Add(cellVulnDetails);
                        tableRow.Add(cellPort);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, tableRow);
                        OfficeWordAPIUtil.ColorCell(cellPort, result.severity, "white");

                        // Summary comes first, Related CVE appears only when present, then the
                        // remaining sections in a fixed order; AddSubSectionToTable drops any that
                        // are the empty string.
                        Table table1 = OfficeWordAPIUtil.BasicTable();
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S39", "Summary"), result.summary);
                        if (!string.IsNullOrEmpty(result.cves))
                            AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S62", "Related CVE"), result.cves);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S40", "Vulnerability Detection Result"), result.vulnerabilityDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S41", "Impact"), result.impact);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S42", "Solution"), result.solution);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S43", "Vulnerability Insight"), result.vulnerabilityInsight);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S44", "Vulnerability Detection Method"), result.vulnerabilityDetectionMethod);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S45", "Product Detection Result"), result.productDetectionResult);
                        AddSubSectionToTable(table1, IL8NHelper._getstring(category, "S46", "References"), result.references);

                        assessmentDoc.Body.Add(table);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);


                        OfficeWordAPIUtil.TableTextSize(table1);
                        assessmentDoc.Body.Add(table1);
                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                        issueCount++;
                    }
                }
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Draws a stacked bar chart of up to 25 NVT names for one scan, then an Issue/Count table.
        /// Names are chosen by severity priority: first names with a High result in nvtList order,
        /// then Medium, Low and False Positive, until 25 are found. Each chosen name gets
        /// per-severity counts over all its results. The chart uses the static _reportStyle, so a
        /// Generate method must have assigned it.
        /// </summary>
        public static void GetPortStackedBarChart(OpenVas7Scan scan, Independentsoft.Office.Word.WordDocument assessmentDoc)
        {
            Dictionary<string, int> issueList = new Dictionary<string, int>();

            List<string> highestRisks = new List<string>();
            // Counts new names only, so it always equals highestRisks.Count. The passes stop as
            // soon as it reaches 25.
            int count = 0;
            foreach (OpenVas7Nvt nvt in scan.nvtList)
            {
                string nvtname = nvt.nvtName;
                foreach (OpenVas7Result result in nvt.resultList)
                {
                    // The comparison ignores case through ToUpper, so "High" and "HIGH" both
                    // match. An NVT enters the list once, at its first matching result.
                    if (result.severity.ToUpper() == "HIGH")
                    {
                        if (!highestRisks.Contains(nvtname))
                        {
                            highestRisks.Add(nvtname);
                            count = count + 1;
                            // The inner break ends the result loop, and the check after it ends
                            // the NVT loop, so no name beyond the 25th is added.
                            if ((count >= 25))
                            {
                                // got what we need
                                break;
                            }
                        }
                    }
                }

                if (count >= 25)
                {
                    // got what we need
                    break;
                }
            }

            // The Medium pass runs only if the High pass found fewer than 25 names, and it skips
            // names already chosen.
            if (highestRisks.Count < 25)
            {

                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    string nvtname = nvt.nvtName;
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "MEDIUM")
                        {
                            if (!highestRisks.Contains(nvtname))
                            {
                                highestRisks.Add(nvtname);
                                count = count + 1;
                                if ((count >= 25))
                                {
                                    // got what we need
                                    break;
                                }
                            }
                        }
                    }

                    if (count >= 25)
                    {
                        // got what we need
                        break;
                    }

                }
            }

            // The Low pass fills any remaining places in the same way.
            if (highestRisks.Count < 25)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    string nvtname = nvt.nvtName;
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "LOW")
                        {
                            if (!highestRisks.Contains(nvtname))
                            {
                                highestRisks.Add(nvtname);
                                count = count + 1;
                                if ((count >= 25))
                                {
                                    // got what we need
                                    break;
                                }
                            }
                        }
                    }

                    if (count >= 25)
                    {
                        // got what we need
                        break;
                    }

                }
            }

            // The False Positive pass is the last one, so names with only false positives appear
            // only if fewer than 25 names with real findings exist.
            if (highestRisks.Count < 25)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    string nvtname = nvt.nvtName;
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "FALSE POSITIVE")
                        {
                            if (!highestRisks.Contains(nvtname))
                            {
                                highestRisks.Add(nvtname);
                                count = count + 1;
                                if ((count >= 25))
                                {
                                    // got what we need
                                    break;
                                }
                            }
                        }
                    }

                    if (count >= 25)
                    {
                        // got what we need
                        break;
                    }

                }
            }


            // Sorting and then reversing gives descending name order. For example, nvtList
            // A(Medium), B(High), C(High, Low) is chosen as B, C, A and ends up as C, B, A. This
            // order sets the chart's bars and labels.
            highestRisks.Sort();
            highestRisks.Reverse();

            // The dictionary keeps the descending order for enumeration. Its values stay 0 because
            // the real counts are held in the separate dictionaries below.
            foreach (string risk in highestRisks)
                issueList.Add(risk, 0);

            Dictionary<string, int> highCount = new Dictionary<string, int>();
            Dictionary<string, int> mediumCount = new Dictionary<string, int>();
            Dictionary<string, int> lowCount = new Dictionary<string, int>();
            Dictionary<string, int> falsePositiveCount = new Dictionary<string, int>();
            Dictionary<string, int> totalcount = new Dictionary<string, int>();
            foreach (KeyValuePair<string, int> issue in issueList)
            {
                string nvt = issue.Key;
                highCount.Add(nvt, 0);
                mediumCount.Add(nvt, 0);
                lowCount.Add(nvt, 0);
                falsePositiveCount.Add(nvt, 0);
                totalcount.Add(nvt, 0);
            }

            // Every result of every NVT with a chosen name is counted, so two NVT entries with the
            // same name, for example on different ports, add to one bar. Results whose severity is
            // not one of the four, such as Log, are ignored.
            foreach (OpenVas7Nvt nvt in scan.nvtList)
            {
                foreach (OpenVas7Result result in nvt.resultList)
                {
                    string nvtname = nvt.nvtName;
                    if (!issueList.ContainsKey(nvtname))
                        continue;

                    if (result.severity.ToUpper() == "HIGH")
                    {
                        highCount[nvtname]++;
                        totalcount[nvtname]++;
                    }
                    else if (result.severity.ToUpper() == "MEDIUM")
                    {
                        mediumCount[nvtname]++;
                        totalcount[nvtname]++;
                    }
                    else if (result.severity.ToUpper() == "LOW")
                    {
                        lowCount[nvtname]++;
                        totalcount[nvtname]++;
                    }
                    else if (result.severity.ToUpper() == "FALSE POSITIVE")
                    {
                        falsePositiveCount[nvtname]++;
                        totalcount[nvtname]++;
                    }
                }
            }



            // The largest total for any one name is passed to the chart helpers along with the
            // data.
            int largestValue = 0;
            foreach (int value in totalcount.Values)
            {
                if (value > largestValue)
                {
                    largestValue = value;
                }
            }
            // Series data as text: four series (High, Medium, Low, False Positive) separated by
            // ";", with one value per name separated by ",". For names C, B with High 1,0 and
            // Medium 0,2 and no others, the result is "1,0;0,2;0,0;0,0". With no names the string
            // stays empty.
            StringBuilder data = new StringBuilder();
            int i = 0;

            i = 0;
            foreach (string nvt in issueList.Keys)
            {
                // A series after the first starts with ";" only because text has already been
                // written. The first series has no leading separator.
                if (i != 0)
                    data.Append(",");
                else
                {
                    if (data.Length > 0)
                        data.Append(";");
                }
                data.Append(highCount[nvt].ToString() ?? "");
                i++;
            }
            i = 0;
            foreach (string nvt in issueList.Keys)
            {
                if (i != 0)
                    data.Append(",");
                else
                {
                    if (data.Length > 0)
                        data.Append(";");
                }
                data.Append(mediumCount[nvt].ToString() ?? "");
                i++;
            }
            i = 0;
            foreach (string nvt in issueList.Keys)
            {
                if (i != 0)
                    data.Append(",");
                else
                {
                    if (data.Length > 0)
                        data.Append(";");
                }
                data.Append(lowCount[nvt].ToString() ?? "");
                i++;
            }
            i = 0;
            foreach (string nvt in issueList.Keys)
            {
                if (i != 0)
                    data.Append(",");
                else
                {
                    if (data.Length > 0)
                        data.Append(";");
                }
                data.Append(falsePositiveCount[nvt].ToString() ?? "");
                i++;
            }
            // Labels longer than 25 characters are cut to their first 25 characters plus "...", so
            // a 30-character name shows 28 characters. The full names still appear in the table
            // below.
            List<string> xAxisLabel = new List<string>();
            foreach (string nvt in issueList.Keys)
            {
                string nvtname = nvt;
                if (nvtname.Length > 25)
                {
                    nvtname = nvtname.Substring(0, 25) + "...";
                }
                xAxisLabel.Add(nvtname);
            }

            string title = IL8NHelper._getstring(category, "S34", "Issues by NVT");
            // The host IP is used as the y-axis label.
            string yAxisLabel = scan.ip;
            List<string> legendLabel = new List<string>();
            legendLabel.Add(IL8NHelper._getstring(category, "S4", "High"));
            legendLabel.Add(IL8NHelper._getstring(category, "S5", "Medium"));
            legendLabel.Add(IL8NHelper._getstring(category, "S6", "Low"));
            legendLabel.Add(IL8NHelper._getstring(category, "S7", "False Positive"));

            // Only the three known chart qualities draw a chart. The larger variants are scaled to
            // width 640 and one third of the bitmap height.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap barChart = ChartsAndGraphs.BarChart(data, xAxisLabel, legendLabel, title, yAxisLabel, largestValue);
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart, HorizontalAlignmentType.Left));
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {

                Bitmap barChart = ChartsAndGraphs.BarChartBigger(data, xAxisLabel, legendLabel, title, yAxisLabel, largestValue, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));

                barChart.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap barChart = ChartsAndGraphs.BarChartBigger(data, xAxisLabel, legendLabel, title, yAxisLabel, largestValue, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(barChart, 640, barChart.Height / 3, HorizontalAlignmentType.Left));
                barChart.Dispose();

            }
            // The table uses a sorted copy, so its rows are in ascending name order, the reverse
            // of the chart's order.
            SortedDictionary<string, int> SortedHostList = new SortedDictionary<string, int>(issueList);

            //table with details
            Table nvtListTable = OfficeWordAPIUtil.BasicTable();
            Cell nvtCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S49", "Issue"), HorizontalAlignmentType.Left, true, false, false, 75, "");
            Cell countCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S50", "Count"), HorizontalAlignmentType.Center, true, false, false, 25, "");
            Row nvtRow = new Row();
            nvtRow.Add(nvtCell);
            nvtRow.Add(countCell);
            OfficeWordAPIUtil.AddHeaderRowToTable(nvtListTable, nvtRow);

            foreach (KeyValuePair<string, int> kv in SortedHostList)
            {
                Row tableRow2 = new Row();
                Cell nvtCell2 = new Cell();
                nvtCell2.Add(OfficeWordAPIUtil.CreateParagraph(kv.Key, HorizontalAlignmentType.Left, false, false, false));
                Cell countCell2 = new Cell();
                // Each row shows the name's total over all four severities, taken from totalcount.
                countCell2.Add(OfficeWordAPIUtil.CreateParagraph(totalcount[kv.Key].ToString(), HorizontalAlignmentType.Center, false, false, false));
                tableRow2.Add(nvtCell2);
                tableRow2.Add(countCell2);
                OfficeWordAPIUtil.AddRowToTable(nvtListTable, tableRow2, 1);
            }
            assessmentDoc.Body.Add(nvtListTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
        }


        /// <summary>
        /// Adds one row with a single cell to the table: the section title in bold, then the data
        /// text. Only the exact empty string is skipped.
        /// </summary>
        public static void AddSubSectionToTable(Table table, string section, string data)
        {
            if (data == "")
                return;
            Row subSectionRow = new Row();
            Cell headingCell = new Cell();
            Paragraph headingParagraph = OfficeWordAPIUtil.CreateParagraph(section + "\n", HorizontalAlignmentType.Left, true, false, false);
            // "\n " is removed before "\n", so a line break followed by a space disappears
            // entirely. For example, "one\n two\nthree" becomes "onetwothree". Removing "\n" first
            // would leave the space and give "one twothree".
            Paragraph dataParagraph = OfficeWordAPIUtil.CreateParagraph(data.Replace("\n ", "").Replace("\n", ""), HorizontalAlignmentType.Left, false, false, false);
            headingCell.Add(headingParagraph);
            headingCell.Add(dataParagraph);
            subSectionRow.Add(headingCell);
            // Called without the third argument that the other table code passes.
            OfficeWordAPIUtil.AddRowToTable(table, subSectionRow);
        }



        /// <summary>
        /// Turns a raw OS string into a chart label. Blank input becomes the localized "unknown".
        /// Otherwise Utility.GetStringAfter is applied twice with ":", and if either call throws,
        /// the trimmed input is kept as it is. The result is always trimmed.
        /// </summary>
        public static string CleanUpOs(string os)
        {
            string cleanos = os.Trim();

            //(CPE: cpe:/o:microsoft:windows:7::-)

            if (cleanos == "")
                return IL8NHelper._getstring(category, "S35", "unknown");
            // If either call throws, cleanos keeps the last value assigned, which is the trimmed
            // input or the result of the first call.
            try
            {
                // just take the rest
                cleanos = Utility.GetStringAfter(cleanos, ":");

                // just take the rest
                cleanos = Utility.GetStringAfter(cleanos, ":");
            }
            catch
            {
                //do nothing, just use string as is.
            }
            return cleanos.Trim();
        }

        /// <summary>
        /// Resets the six static totals, then sums each scan's High, Medium, Low, false-positive
        /// and port counts, and counts the hosts. It must run on the same array that the summary
        /// code then draws, and AddSummaryHostsTable calls it itself. An empty array leaves every
        /// total at zero and haveIssues false.
        /// </summary>
        public static void GetTotals(OpenVas7Scan[] scans)
        {
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;
            // Every element is read, so the array must contain no null entries.
            foreach (OpenVas7Scan scan in scans)
            {
                totalHigh = totalHigh + scan.totalIssuesHigh;
                totalMedium = totalMedium + scan.totalIssuesMedium;
                totalLow = totalLow + scan.totalIssuesLow;
                totalFalsePositive = totalFalsePositive + scan.totalIssuesFalsePositive;
                totalHosts++;
                totalOpenPorts = totalOpenPorts + scan.totalPorts;
            }

            // One finding of any severity, including a false positive, is enough to set
            // haveIssues. With totals 0, 0, 0, 1 it becomes true and the full chart layout is
            // used.
            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0)
                haveIssues = true;
            else
                haveIssues = false;
        }


    }


}
