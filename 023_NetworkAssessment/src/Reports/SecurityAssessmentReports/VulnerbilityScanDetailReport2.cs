/*
 * Builds a Word vulnerability scan detail report from an array of per-host scan results and writes
 * it through a page chunk manager, which saves chunks and then patches bookmarks across the saved
 * files. GenerateDocument is the main path: it sorts the scans by IP and adds headers and a cover.
 * It then writes either a short no-data section or a contents page, a Summary section of charts
 * and tables, a Details severity chart and one section per host built by AddScanTable. GetTotals
 * fills static severity counters and the haveIssues flag, which later steps read, so it must run
 * before the pie chart, the severity chart and the summary host table. Bookmarks named Toc.2.N tie
 * contents entries and host-table links to the N-th host section in the sorted order, and the
 * static style, totals and bookmark map are shared by every call in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using NetworkAssessment.Reports.Customization;
using Row = Independentsoft.Office.Word.Tables.Row;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Has only static members, so every report build in the process shares the counters, the style
    /// reference and the bookmark map declared below; each build overwrites them as it runs rather
    /// than owning a private copy.
    /// </summary>
    public class VulnerbilityScanDetailReport2
    {
        /// <summary>
        /// Localization category sent with every string lookup in this class; each lookup pairs it
        /// with a key such as S8 and an English text, and several methods compare built titles
        /// against lookups made with the same category and key.
        /// </summary>
        private static string category = "Vulnerability Scan Detail";

        /// <summary>
        /// Set at the start of GenerateDocument and GenerateNoScanDataDocument. AddScanDetails and
        /// GetPortStackedBarChart read this field directly, while several other helpers take a
        /// parameter with the same name that hides it, so those two work only after a Generate
        /// method has stored the style here.
        /// </summary>
        private static style.IReportStyle _reportStyle = null;

        /// <summary>
        /// Severity counters summed over all scans by GetTotals, which zeroes them first. They feed
        /// the summary pie chart, the Issues by Severity chart and the totals row of both host
        /// tables. Example: hosts with 2 and 3 high issues give totalHigh 5.
        /// </summary>
        public static int totalHigh = 0;
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        /// <summary>
        /// totalHosts counts the scans GetTotals walked; totalOpenPorts sums each scan's totalPorts
        /// and fills the Open Ports cell of the totals row in both host-table overloads.
        /// </summary>
        public static int totalHosts = 0;
        public static int totalOpenPorts = 0; 

        //if false, report should not show any mention of issues it provides score of 0 and says no threats detected
        public static bool haveIssues = false;

        //Used to check for files that match the number of items in the bookmark id and target dictionary.
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>(); 

        /// <summary>
        /// Chart-height test switches. With DEBUG_TEST_HEIGHT on, the OS, NVT and top-risk charts
        /// are padded with random GUID labels of value 1 until they hold 20 bars; with
        /// DEBUG_TEST_HEIGHT_REPLACEITEMS on, their real data is cleared and replaced by
        /// DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT such bars.
        /// </summary>
        private static bool DEBUG_TEST_HEIGHT = false;
        private static bool DEBUG_TEST_HEIGHT_REPLACEITEMS = false;
        private static int DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT = 1;


        /// <summary>
        /// Entry point for a report that has scan data. It records the run date on the style,
        /// replaces the reportName argument with the localized external or internal title, and then
        /// builds the document. That title is later compared with lookups of the same keys (S2 and
        /// S38) in AddNoVulnsFoundWithScanData and TableOfContentAndSummarySectionOnly, so the keys
        /// here and there must stay the same.
        /// </summary>
        public static byte[] GenerateDocumentBytes(global::NetworkAssessment.Util.PageChunkManager pcm, ReportTheme theme, style.IReportStyle reportStyle, string reportName, NetworkAssessmentModel data, Openvas.OpenVas7.OpenVas7Scan[] scans, string moduleName, bool isExternalReportSwitch, SQLite.Data.AssessmentData assessmentData = null)
        {
            reportStyle.SetRunDateAdOpenvas(assessmentData, scans);

            // The flag alone picks the title; whatever reportName the caller passed is overwritten
            // before it is used.
            if (isExternalReportSwitch)
                reportName = IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report");
            else
                reportName = IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report");


            // A fresh MemoryStream is passed to the builder; the document parts themselves are
            // saved through the pcm.SaveChunk calls inside GenerateDocument.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(pcm, theme, reportStyle, reportName, outStream, data, scans, moduleName);
            // ToArray returns a copy of the stream's whole contents, regardless of the stream's
            // current position.
            return outStream.ToArray();
        }

        /// <summary>
        /// Entry point when there is no scan data. It chooses the same external or internal title
        /// as GenerateDocumentBytes, then builds a document with only the cover, a one-entry
        /// contents page, the Summary heading and a no-data notice.
        /// </summary>
        public static byte[] GenerateNoScanDataDocumentBytes(global::NetworkAssessment.Util.PageChunkManager pcm, ReportTheme theme, style.IReportStyle reportStyle, string reportName, string moduleName, bool isExternalReportSwitch)
        {
            if (isExternalReportSwitch)
                reportName = IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report");
            else
                reportName = IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report");

            // Same stream handling as GenerateDocumentBytes; content goes out through pcm inside
            // GenerateNoScanDataDocument.
            MemoryStream outStream = new MemoryStream();
            GenerateNoScanDataDocument(pcm, theme, reportStyle, reportName, outStream, moduleName);
            return outStream.ToArray();
        }
        /// <summary>
        /// Builds the no-data variant. Its steps repeat the start of GenerateDocument (portrait
        /// section, modern styles, headers per module, cover, page break) and then call
        /// TableOfContentAndSummarySectionOnly with null scans, which that method does not read.
        /// Any exception is swallowed with no output, so a failure leaves whatever pcm had already
        /// saved; the thread culture is put back afterwards in every case.
        /// </summary>
        public static void GenerateNoScanDataDocument(global::NetworkAssessment.Util.PageChunkManager pcm, ReportTheme theme, style.IReportStyle reportStyle, string reportName, Stream outStream, string moduleName)
        {
            // Saved here and restored after the try, so a culture change made by any helper during
            // building does not outlive this call, even when building throws.
            System.Globalization.CultureInfo savedculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // The whole report is portrait. The flag lives on the shared style object, so
                // later readers of that object see it cleared as well.
                _reportStyle.IsLandscape = false;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil util = new global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                global::NetworkAssessment.Reports.Util.ChartsAndGraphs charts = new global::NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                WordDocument assessmentDoc = new WordDocument();
                PageMargins margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;

                // One section carries the margins and the portrait page size for the whole body;
                // it is attached before any content is added.
                Section section = new Section();
                section.PageMargins = margins;
                // Uses the portrait size unconditionally, matching the IsLandscape flag just
                // cleared.
                section.PageSize = _reportStyle.GetPortraitPageSize();

                assessmentDoc.Body.Section = section;



                assessmentDoc.StyleDefinitions = global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.HeaderPadding = 80;
                // Only these two exact, case-sensitive module names get headers, footers and a
                // two-entry ReportName; any other moduleName leaves both as the style already had
                // them, and building continues.
                if (moduleName == "Security Assessment")
                {
                    _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, reportName, IL8N.IL8NHelper._getstring(category, "S1", "SECURITY ASSESSMENT"), reportStyle, theme);
                    // ReportName becomes two entries, the module line from S3 followed by the
                    // report title, and is set before AddCoverTable runs below.
                    _reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S3", "Security Assessment"),
                        reportName,
                    };
                } else
                if (moduleName == "HIPAA Assessment")
                {
                    // Same layout as the security branch, with S47 as the header text and S48 as
                    // the module line.
                    _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, reportName, IL8N.IL8NHelper._getstring(category, "S47", "HIPAA ASSESSMENT"), reportStyle, theme);
                    _reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S48", "HIPAA Assessment"),
                        reportName,
                    };
                }

                // Runs after the module branch, so the cover is added once ReportName has been set
                // for either known module.
                _reportStyle.AddCoverTable(assessmentDoc);

                //Page break after title
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                // Null is passed for the scans. The called method writes the contents entry, a
                // page break, the Summary bookmark and heading and a one-sentence scan
                // description; the no-data notice is appended after it.
                TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, null, reportName);

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S52", "No vulnerability data available."), HorizontalAlignmentType.Left, false, true, false);

                // Spelling and grammar marks are not hidden, and the proof state is recorded as
                // Clean for both, so Word treats the text as already checked. These settings are
                // made before the final SaveChunk so they go out with the last chunk.
                assessmentDoc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;
                assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState { GrammaticalCheckingState = Independentsoft.Office.Word.ProofStateType.Clean, SpellCheckingState = Independentsoft.Office.Word.ProofStateType.Clean };
                //Save chunk to the stream.
                pcm.SaveChunk(assessmentDoc);

                //Check that there is a file for each page number.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception)
            {
            }

            // Runs after the catch as well, so the saved culture is restored on both the success
            // path and the swallowed-exception path.
            System.Threading.Thread.CurrentThread.CurrentCulture = savedculture;
        }

        /// <summary>
        /// Main builder. Order matters: sort scans, set up the section, styles, headers and cover,
        /// then return early for a null or empty array; otherwise GetTotals (which sets
        /// haveIssues), the contents page, Summary, Details and one section per host. Any exception
        /// is printed to the console and not rethrown, so the chunks pcm saved before the failure
        /// remain, and the culture is restored either way.
        /// </summary>
        public static void GenerateDocument(global::NetworkAssessment.Util.PageChunkManager pcm, ReportTheme theme, style.IReportStyle reportStyle, string reportName, Stream outStream, NetworkAssessmentModel data, Openvas.OpenVas7.OpenVas7Scan[] scans, string moduleName)
        {
            System.Globalization.CultureInfo savedculture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                // Sorting by IP fixes the order that TableOfContent, the summary host-table links
                // and the per-host sections all use, so the N-th Toc.2.N entry lands on the N-th
                // host section.
                List<Openvas.OpenVas7.OpenVas7Scan> ovsList = new List<Openvas.OpenVas7.OpenVas7Scan>(scans);
                Openvas.OpenVas7.OpenVas7ScanComparerByIp scannerByIp = new Openvas.OpenVas7.OpenVas7ScanComparerByIp();
                ovsList.Sort(scannerByIp);
                scans = ovsList.ToArray();

                Random rand = new Random();

                _reportStyle.IsLandscape = false;
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil util = new global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                global::NetworkAssessment.Reports.Util.ChartsAndGraphs charts = new global::NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                WordDocument assessmentDoc = new WordDocument();
                PageMargins margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                // The page size is taken from the portrait getter after IsLandscape has just been
                // cleared, so both agree.
                section.PageSize = _reportStyle.GetPortraitPageSize();

                assessmentDoc.Body.Section = section;



                assessmentDoc.StyleDefinitions = global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.HeaderPadding = 80;
                // Same exact module test as in the no-data builder; other module names get no
                // headers or footers from this step.
                if (moduleName == "Security Assessment")
                {
                    _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, reportName, IL8N.IL8NHelper._getstring(category, "S1", "SECURITY ASSESSMENT"), reportStyle, theme);

                    _reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S3", "Security Assessment"),
                        reportName,
                    };
                } else
                if (moduleName == "HIPAA Assessment")
                {
                    _reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, reportName, IL8N.IL8NHelper._getstring(category, "S47", "HIPAA ASSESSMENT"), reportStyle, theme);

                    _reportStyle.ReportName = new System.Collections.Generic.List<string>()
                    {
                        IL8N.IL8NHelper._getstring(category, "S48", "HIPAA Assessment"),
                        reportName,
                    };
                }

                _reportStyle.AddCoverTable(assessmentDoc);

                //Page break after title
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                // Null-scan branch: writes the one-entry contents page and a "No vulnerability
                // data available." line, applies the proofing settings, saves the chunk, patches
                // bookmarks and returns without reaching GetTotals.
                if (scans == null)
                {
                    TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, scans, reportName);

                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S52", "No vulnerability data available."), HorizontalAlignmentType.Left, false, true, false);

                    assessmentDoc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                    assessmentDoc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;
                    assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState { GrammaticalCheckingState = Independentsoft.Office.Word.ProofStateType.Clean, SpellCheckingState = Independentsoft.Office.Word.ProofStateType.Clean };
                    //Save chunk to the stream.
                    pcm.SaveChunk(assessmentDoc);

                    //Check that there is a file for each page number.
                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                    return;
                }

                // Empty-array branch: same shape as the null branch, but the line says "No
                // vulnerabilities detected." instead of the no-data text; it also returns before
                // GetTotals, so the static totals keep the values from any earlier build.
                if (scans.Length < 1)
                {
                    TableOfContentAndSummarySectionOnly(pcm, assessmentDoc, scans, reportName);

                    //No issues were detected
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S53", "No vulnerabilities detected."), HorizontalAlignmentType.Left, false, true, false);

                    assessmentDoc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                    assessmentDoc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;
                    assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState { GrammaticalCheckingState = Independentsoft.Office.Word.ProofStateType.Clean, SpellCheckingState = Independentsoft.Office.Word.ProofStateType.Clean };
                    //Save chunk to the stream.
                    pcm.SaveChunk(assessmentDoc);

                    //Check that there is a file for each page number.
                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                    return;
                }

                // Get totals Vul.Security Issues Found:
                GetTotals(scans);

                //Table of contents

                TableOfContent(assessmentDoc, scans);

            

                //Summary

                int pageNumber = 1;


                // Always true at this point, because null and empty arrays have already returned.
                if (scans != null)
                {
                    if (scans.Length > 0)
                    {
                        // The break ends the contents page so the Summary starts on a new one.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        // The Summary bookmark is named with the localized S8 text itself; the
                        // bookmark map records it for the cross-file patching done at the end.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S8", "Summary"), assessmentDoc, bookmarkidAndTargetDict, pcm);
                        // The "1 - " and "2 - " prefixes are literal and match the section numbers
                        // TableOfContent uses.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "1 - " + IL8N.IL8NHelper._getstring(category, "S8", "Summary"), "Heading 1");
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                        // With issues the Summary gets an intro sentence, an optional scanner list
                        // and the charts and tables; without issues it gets the list of scanned
                        // IPs instead.
                        if (haveIssues)
                        {
                            Paragraph doeParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "This report gives details on hosts that were tested and issues that were found. Please follow the recommended steps and procedures to mitigate these threats."), HorizontalAlignmentType.Left, false, false, false);
                            assessmentDoc.Body.Add(doeParagraph);

                            // ADD A LIST OF NDAIDS THAT WERE FOUND IN THE SCAN ID
                            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
                            // Numbered 1-based list of scanner IDs. The host tables number their
                            // superscripts by the position of each scan's ID in the same list plus
                            // one, so the numbers line up. Example: IDs [A, B] print "1. A" and
                            // "2. B", and a host scanned by B gets superscript 2.
                            if (ndaIds.Count > 0)
                            {
                                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                                // The lead-in text, the ID list and the scanned-by text all come
                                // from VulnerabilitiesSummaryReport, so wording and numbering stay
                                // shared with that report.
                                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, VulnerabilitiesSummaryReport.appliancesUsedText(), HorizontalAlignmentType.Left, false, false, false);

                                // NOW ADD A LIST OF THE NDAIDS
                                for (int i = 0; i < ndaIds.Count; i++)
                                {
                                    // Converts the zero-based loop index to the printed number:
                                    // index 0 prints "1. ".
                                    int readable = i + 1;
                                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, readable.ToString() + ". " + ndaIds[i], HorizontalAlignmentType.Left, false, false, false);
                                }
                                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                            }

                            // Passes hyperlinks enabled (last argument false), so host names in
                            // the summary table link to the per-host sections created below.
                            AddSummaryReportModernization(theme, true, assessmentDoc, scans, false, _reportStyle, false);
                        }
                        else
                        {
                            // With no issues this IP list is written here and again in the Details
                            // section below.
                            AddNoVulnsFoundWithScanData(assessmentDoc, scans, reportStyle, reportName);
                        }

                        // Details always starts on a new page, whether or not issues were found.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                        // The bookmark name comes from S10 while the visible heading uses S11, so
                        // the two can be worded differently without moving the bookmark.
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S10", "Details"), assessmentDoc, bookmarkidAndTargetDict, pcm);
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2 - " + IL8N.IL8NHelper._getstring(category, "S11", "Scan Details"), "Heading 1");
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                        // The severity chart reads the static totals that GetTotals set above.
                        if (haveIssues)
                        {
                            AddScanDetails(assessmentDoc, scans);
                        }
                        else
                        {
                            AddNoVulnsFoundWithScanData(assessmentDoc, scans, reportStyle, reportName);
                        }

                        // One section per host, in the IP order fixed at the start.
                        foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
                        {
                            // With issues, every host section starts on a new page. Without issues
                            // the first host section follows the IP list on the same page and
                            // later ones get a break. Example: three clean hosts give breaks
                            // before the second and third sections only.
                            if (haveIssues || pageNumber > 1) global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                            // Bookmark names Toc.2.1, Toc.2.2 and so on are the targets of
                            // TableOfContent entries and of the summary host-table links, which
                            // count from 1 in the same order.
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark("Toc.2." + pageNumber.ToString(), assessmentDoc, bookmarkidAndTargetDict, pcm);
                            string title = scan.ip;
                            // Only the empty string is treated as no hostname; a title reads "<ip>
                            // (<hostname>)" or just the IP.
                            if (scan.hostname != "")
                                title = title + " (" + scan.hostname + ")";

                            // Heading example: the second host gives "2.2 - <ip> (<hostname>)".
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, "2." + pageNumber.ToString() + " - " + title, "Heading 1");
                            bool ndaTxt = true;
                            // The scanned-by line, and for scans with the appliance flag set the
                            // disclaimer block, appear only when the scan carries a non-empty
                            // scanner ID.
                            if (!String.IsNullOrEmpty(scan.ndaId))
                            {
                                if (scan.isUnitrends)
                                {
                                    // An empty paragraph precedes the disclaimer table so it does
                                    // not touch the heading.
                                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                                    AddUnitrendsDisclaimer(assessmentDoc);
                                }
                                
                                // The scanned-by text is joined directly to the scanner ID, so any
                                // separator has to be part of the scannedByText string.
                                assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(16, VulnerabilitiesSummaryReport.scannedByText() + scan.ndaId, HorizontalAlignmentType.Left, false, false, false));
                            }
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                            // The full array goes along so the host's superscript number can be
                            // found among all scans' scanner IDs.
                            AddScanTable(assessmentDoc, scan, scans);

                            // Advances after the section so the next host gets the next Toc.2.N
                            // number and, when there are no issues, a leading page break.
                            pageNumber++;
                        }

                    }
                }


                // Same proofing settings as the early-return branches, applied just before the
                // last chunk is saved.
                assessmentDoc.Settings.HideGrammaticalErrors = Independentsoft.Office.ExtendedBoolean.False;
                assessmentDoc.Settings.HideSpellingErrors = Independentsoft.Office.ExtendedBoolean.False;
                assessmentDoc.Settings.ProofState = new Independentsoft.Office.Word.ProofState { GrammaticalCheckingState = Independentsoft.Office.Word.ProofStateType.Clean, SpellCheckingState = Independentsoft.Office.Word.ProofStateType.Clean };
                //Save chunk to the stream.
                pcm.SaveChunk(assessmentDoc);

                //Check that there is a file for each page number.
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // The exception text is written to the console and the method continues to the
                // culture restore.
                System.Console.WriteLine(e.ToString());
            }


            // Restored outside the try so both the normal path and the caught-exception path put
            // the culture back.
            System.Threading.Thread.CurrentThread.CurrentCulture = savedculture;
        }

        /// <summary>
        /// Writes the no-issues text: an external or internal intro line chosen by comparing
        /// reportName with the localized titles (any other name gets just the no-issues line), then
        /// a bold "IP Addresses Scanned" heading and one line per scan. Null scans and scans
        /// without an IP are skipped; the array itself must be non-null.
        /// </summary>
        public static void AddNoVulnsFoundWithScanData(WordDocument doc, Openvas.OpenVas7.OpenVas7Scan[] scans, style.IReportStyle reportStyle, string reportName)
        {
            Paragraph noIssues = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S58", "No issues were identified during the scan."), HorizontalAlignmentType.Left,
                false, false, false);

            // Compared by exact equality with the localized titles, so it matches only names
            // produced by the same lookups the byte-returning entry points use.
            if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
            {
                Paragraph scanPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S54", "An External Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left,
                    false, false, false);
                // The intro line comes before the no-issues line in both named branches.
                doc.Body.Add(scanPara);
                doc.Body.Add(noIssues);
            }
            else if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
            {
                Paragraph scanPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S55", "An Internal Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left,
                    false, false, false);
                doc.Body.Add(scanPara);
                doc.Body.Add(noIssues);
            }
            else
            {
                doc.Body.Add(noIssues);
            }

            // Empty paragraphs in this method go through OfficeApiUtil, a different helper class
            // from the OfficeWordAPIUtil used for the other paragraphs.
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            Paragraph scansPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S56", "IP Addresses Scanned"), HorizontalAlignmentType.Left,
                true, false, false);
            doc.Body.Add(scansPara);

            // Walks scans in array order, which GenerateDocument has already sorted by IP.
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                if (scan != null)
                {
                    if (!string.IsNullOrEmpty(scan.ip))
                    {
                        string runDate = "";
                        // Date formatting is guarded: if GetDateFormattedWithTime throws, runDate
                        // stays empty and the line falls back to the IP alone.
                        try
                        {
                            // The DateTime is turned into text with the current culture before
                            // being passed to the style's formatter.
                            System.DateTime dt = scan.runDate;
                            runDate = reportStyle.GetDateFormattedWithTime(dt.ToString());
                        }
                        catch (Exception)
                        {
                        }

                        // Example: an IP with a formatted date gives "<ip> at <date>", where the "
                        // at " joiner is the localized S57 text; an empty result gives just the
                        // IP.
                        if (runDate.Length > 0)
                        {
                            Paragraph scanDatPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.ip + IL8N.IL8NHelper._getstring(category, "S57", " at ") + runDate, HorizontalAlignmentType.Left,
                           false, false, false);
                            doc.Body.Add(scanDatPara);
                        }
                        else
                        {
                            Paragraph scanNoDatPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.ip, HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(scanNoDatPara);
                        }
                    }
                }
            }

            // Trailing empty paragraph separates the IP list from whatever the caller adds next.
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }

  

      
        /// <summary>
        /// Writes a one-entry contents page pointing at the Summary, a page break, the Summary
        /// bookmark and heading, and one sentence naming the scan type from reportName. The scans
        /// argument is not read. The two branches differ only in the link helper: the modern one
        /// takes a menu number, the other a "1 - " prefix.
        /// </summary>
        public static void TableOfContentAndSummarySectionOnly(global::NetworkAssessment.Util.PageChunkManager pcm, WordDocument doc, Openvas.OpenVas7.OpenVas7Scan[] scans, string reportName)
        {
            // ReportModernizationEnabled is a static switch on the utility class, so one build
            // takes the same branch in every helper here that checks it.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Menu number 1 is the only entry number in this shortened contents list.
                int menu = 1;

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The visible link text is the localized S8 word; the target name passed is
                // "Summary.1".
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary." + 1.ToString(), IL8N.IL8NHelper._getstring(category, "S8", "Summary"),
                         menu,
                     doc, null, null);

                // The break puts the Summary section on its own page after the contents.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // Bookmark named from the localized S8 text plus ".1"; it is recorded in the
                // shared map for the final cross-file pass.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S8", "Summary") + "." + 1.ToString(), doc, bookmarkidAndTargetDict, pcm);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8N.IL8NHelper._getstring(category, "S8", "Summary"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Three outcomes: external title, internal title, or any other name; each adds
                // exactly one sentence followed by an empty paragraph.
                if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
                {
                    Paragraph extScan = new Paragraph();
                    extScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S59", "An External Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(extScan);
                }
                else if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
                {
                    Paragraph intScan = new Paragraph();
                    intScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S60", "An Internal Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(intScan);
                }
                else
                {
                    Paragraph intScan = new Paragraph();
                    intScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S61", "A Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(intScan);
                }


                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            }
            else
            {
                // Legacy branch: same content as above, with the link written by
                // AddHyperlinkToBookmark and prefixed "1 - ".
                int pageNumber = 1;

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary." + 1.ToString(), IL8N.IL8NHelper._getstring(category, "S8", "Summary"),
                         pageNumber.ToString() + " - ",
                     doc);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S8", "Summary") + "." + 1.ToString(), doc, bookmarkidAndTargetDict, pcm);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8N.IL8NHelper._getstring(category, "S8", "Summary"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S2", "External Vulnerability Scan Detail Report")))
                {
                    Paragraph extScan = new Paragraph();
                    extScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S59", "An External Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(extScan);
                }
                else if (reportName.Equals(IL8N.IL8NHelper._getstring(category, "S38", "Internal Vulnerability Scan Detail Report")))
                {
                    Paragraph intScan = new Paragraph();
                    intScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S60", "An Internal Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(intScan);
                }
                else
                {
                    Paragraph intScan = new Paragraph();
                    intScan = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S61", "A Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                    doc.Body.Add(intScan);
                }
                

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Writes the full contents: Summary, Details and one sub-entry per scan in array order.
        /// The modern branch gathers sub-entries as (bookmark, label) pairs and hands them over
        /// with the Details entry; the legacy branch writes each as its own link. Scans must be
        /// non-null and in the same order as the host sections, which GenerateDocument ensures by
        /// sorting first.
        /// </summary>
        public static void TableOfContent(WordDocument doc, Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {

                // Menu numbers are the section numbers: 1 for Summary, then 2 for Details.
                int menu = 1;
                // Pairs of bookmark name and visible label, passed to the Details entry so they
                // render beneath it.
                var subTOCbookmark = new List<KeyValuePair<string, string>>();


                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Summary", IL8N.IL8NHelper._getstring(category, "S8", "Summary"),
                    menu,
                    doc, null, null);

                // menu becomes 2, so sub-entry labels start with "2.".
                menu++;
                int pageNumber = 1;

                // Scans are read in array order; entry N must point at host section N.
                foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
                {
                    string title = scan.ip;
                    if (scan.hostname != "") title = title + " (" + scan.hostname + ")";
                    // Example: the third scan with no hostname gives key "Toc.2.3" and label "2.3
                    // <ip>".
                    subTOCbookmark.Add(new KeyValuePair<string, string>("Toc.2." + pageNumber.ToString(),
                        menu.ToString() + "." + pageNumber.ToString() + " " + title));

                    pageNumber++;
                }

                // The Details entry carries the sub-entries collected above.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Details", IL8N.IL8NHelper._getstring(category, "S10", "Details"),
                    menu,
                    doc, subTOCbookmark, null);

            }
            else
            {
                // Legacy branch: pageNumber doubles as the section number, 1 for Summary and 2 for
                // Details.
                int pageNumber = 1;

                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Summary." + 1.ToString(), IL8N.IL8NHelper._getstring(category, "S8", "Summary"),
                        pageNumber.ToString() + " - ",
                    doc);

                pageNumber++;

                // Legacy Details link targets "Details.2" with the "2 - " prefix.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Details." + 2.ToString(), IL8N.IL8NHelper._getstring(category, "S10", "Details"),
                        pageNumber.ToString() + " - ",
                    doc);

                // Counts host entries from 1 within section 2.
                int subPage = 1;

                foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
                {
                    string title = scan.ip;
                    if (scan.hostname != "") title = title + " (" + scan.hostname + ")";
                    // pageNumber is 2 here, so targets read Toc.2.1, Toc.2.2 and so on, matching
                    // the per-host bookmarks; the label prefix reads "2.1 - ", and the extra
                    // argument 1 is passed only for these sub-entries.
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark("Toc." + pageNumber.ToString() + "." + subPage.ToString(), title,
                            pageNumber.ToString() + "." + subPage.ToString() + " - ",
                        doc, 1);
                    subPage++;
                }


            }
        }

        /// <summary>
        /// Shows the severity totals from GetTotals. The modern branch writes a borderless
        /// three-column row, 33/34/33 percent of a table 97 percent wide, reading for example "High
        /// (4)", "Medium (0)", "Low (2)". The other branch draws a pie chart of the non-zero
        /// severities, including false positives, at the style's chart quality; no chart is drawn
        /// if the quality matches none of the three tested values.
        /// </summary>
        public static void GetSummaryPieChartReportModernization(WordDocument doc, style.IReportStyle _reportStyle)
        {
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                Dictionary<string, int> data = new Dictionary<string, int>();
                List<Color> colors = new List<Color>();
                // Each severity and its colour are added together, so the value and colour lists
                // stay aligned slice by slice and zero counts are left out. Example: totals 0/3/2
                // give two slices, Medium 3 and Low 2.
                if (totalHigh > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S4", "High"), totalHigh);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.HighRiskColor.SystemColor);
                }
                if (totalMedium > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S5", "Medium"), totalMedium);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.MediumRiskColor.SystemColor);
                }
                if (totalLow > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S6", "Low"), totalLow);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.LowRiskColor.SystemColor);
                }

                // A table with no borders, so the three counts read as a plain row.
                Table table = new Table(Independentsoft.Office.Word.StandardBorderStyle.None);
                table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 97);
                table.Layout = Independentsoft.Office.Word.Tables.TableLayout.Fixed;

                // Counts appear in the labels even when zero, unlike the pie data above.
                Paragraph[] headers1 = new Paragraph[3];
                headers1[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(24, IL8N.IL8NHelper._getstring(category, "S4", "High") + " (" + totalHigh.ToString() + ")",
                              HorizontalAlignmentType.Center, false, false, false);
                headers1[1] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(24, IL8N.IL8NHelper._getstring(category, "S5", "Medium") + " (" + totalMedium.ToString() + ")",
                              HorizontalAlignmentType.Center, false, false, false);
                headers1[2] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(24, IL8N.IL8NHelper._getstring(category, "S6", "Low") + " (" + totalLow.ToString() + ")",
                              HorizontalAlignmentType.Center, false, false, false);
                int[] headerSizes1 = new int[] { 33, 34, 33 };
                // The three cells take the widths 33, 34 and 33, summing to 100.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowVulSpecialTableReportModernization(headers1, headerSizes1, "", table);
                doc.Body.Add(table);


                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyPara(doc);

            }
            else
            {
                // Legacy branch: builds the pie data with the same rule, plus a fourth slice for
                // false positives.
                Dictionary<string, int> data = new Dictionary<string, int>();
                List<Color> colors = new List<Color>();

                if (totalHigh > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S4", "High"), totalHigh);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.HighRiskColor.SystemColor);
                }
                if (totalMedium > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S5", "Medium"), totalMedium);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.MediumRiskColor.SystemColor);
                }
                if (totalLow > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S6", "Low"), totalLow);
                    colors.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.LowRiskColor.SystemColor);
                }
                if (totalFalsePositive > 0)
                {
                    data.Add(IL8N.IL8NHelper._getstring(category, "S7", "False Positive"), totalFalsePositive);
                    // False positives always use this fixed dark grey, not a colour from the
                    // utility class.
                    colors.Add(Color.FromArgb(89, 89, 89));
                }


                // Legacy uses the chart image as produced; the two newer qualities are placed at
                // 640 by 300 and differ only in the 3D flag passed to the chart.
                if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap image1 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.PieChartVulnerability(data, colors, "");
                    doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image1, HorizontalAlignmentType.Center));
                    image1.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap v3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.PieChartVulnerabilityBigger(data, colors, "", false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v3, 640, 300, HorizontalAlignmentType.Center));
                    v3.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap v4 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.PieChartVulnerabilityBigger(data, colors, "", true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v4, 640, 300, HorizontalAlignmentType.Center));
                    v4.Dispose();
                }
            }
        }

        /// <summary>
        /// Builds and returns, but does not add, the host issue table: a heading, a seven-column
        /// header, one row per scan and a totals row. It calls GetTotals first, so it also resets
        /// the static totals and haveIssues from the scans given. Host cells link to Toc.2.N unless
        /// disableHyperlink is set, and hosts with any high or medium issue use the red link or the
        /// Stop-styled plain text.
        /// </summary>
        public static Table AddSummaryHostsTableReportModernization(Independentsoft.Office.Word.WordDocument assessmentDoc, Openvas.OpenVas7.OpenVas7Scan[] scans, bool disableHyperlink = false)
        {

            // Totals are recomputed here so the totals row reflects exactly the scans passed in.
            GetTotals(scans);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S15", "Host Issue Summary"), "Heading 3");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Column widths in percent, summing to 100: host 30, open ports 13, four severity
            // columns of 11 and highest CVSS 13.
            int[] headerSizes = new int[] { 30, 13, 11, 11, 11, 11, 13 };
            Table table = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headers = new Paragraph[7];
            headers[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S16", "Host"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[1] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S17", "Open Ports"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[2] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "High"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[3] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S18", "Med"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[4] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "Low"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[5] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S19", "False"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[6] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "Highest CVSS"),
                          HorizontalAlignmentType.Center, true, false, false);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(headers, headerSizes, "center", table, addRow: true, notFixedCell: false,
                tableStyle: global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, pBPV: null);

            // Advances only when a link is created; with links on, the N-th scan links to Toc.2.N,
            // matching the per-host sections when scans are in the same order.
            int pageNumber = 1;
            // Running maximum of cvssHighest for the totals row; it starts at 0, so the totals
            // cell reads "0.0" when no score is positive.
            double highestOverall = 0;
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                // Updated before the row is built, so by the end it holds the highest score of
                // every scan.
                if (scan.cvssHighest > highestOverall) highestOverall = scan.cvssHighest;
                string title = scan.ip;
                if (scan.hostname != "") title = title + " (" + scan.hostname + ")";

                //data
                Row row = new Row();
                Cell cell = new Cell();
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();
                Cell cell6 = new Cell();

                Paragraph tableP = new Paragraph();
                // A host is highlighted when it has any high or medium issue; low or
                // false-positive issues alone do not highlight it.
                if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                {
                    if (disableHyperlink)
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Left,
                            false, false, false, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Stop);
                    }
                    else
                    {
                        // Post-increment: the first linked scan targets Toc.2.1 and the counter
                        // then moves to 2.
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraphRedColor("Toc.2." + (pageNumber++).ToString(), title, "",
                            assessmentDoc, category);
                    }
                }
                else
                {
                    if (disableHyperlink)
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Left,
                            false, false, false);
                    }
                    else
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph("Toc.2." + (pageNumber++).ToString(), title, "",
                            assessmentDoc, category);
                    }
                }

                bool ndaTxt = true;

                // FIND THE NDAID IN THIS SCAN'S NDAIDS LIST, ADD 1, AND THEN PUT IT IN PARENS
                List<string> ndaList = VulnerabilitiesSummaryReport.GetNdaIds(scans);
                // The ID list is rebuilt for every row. The superscript number is the scan's ID
                // position plus one; an ID not in the list gives -1 + 1 = 0, which is blanked just
                // below. Example: list [X, Y] with the scan's ID Y gives "2".
                int ndatemp = ndaList.IndexOf(scan.ndaId) + 1;
                string ndaText = ndatemp.ToString() ?? "";
                if (ndatemp == 0)
                {
                    ndaText = "";
                }

                // Adds nothing when the ID was not found, so hosts without a scanner ID get no
                // superscript.
                if (!String.IsNullOrEmpty(ndaText))
                {
                    Run ndaSuperscriptRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(ndaText, false, false, false);
                    ndaSuperscriptRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

                    // The superscript copies the colour of the host text so it matches red and
                    // normal rows. With a link paragraph, element 1 is cast to Hyperlink and its
                    // first Run supplies the colour; with plain text, element 1 if present, else
                    // element 0, is cast to Run. These casts depend on the shapes produced by the
                    // helper calls above.
                    if (!disableHyperlink)
                    {
                        if (tableP.Content.Count > 1)
                        {
                            Hyperlink hl = (Hyperlink)tableP.Content[1];
                            if (hl.Content.Count > 0)
                            {
                                Run inner = (Run)hl.Content[0];
                                ndaSuperscriptRun.Color = inner.Color;
                            }
                        }
                    }
                    else
                    {
                        if (tableP.Content.Count > 1)
                        {
                            Run inner = (Run)tableP.Content[1];
                            ndaSuperscriptRun.Color = inner.Color;
                        }
                        else if (tableP.Content.Count > 0)
                        {
                            Run inner = (Run)tableP.Content[0];
                            ndaSuperscriptRun.Color = inner.Color;
                        }
                    }

                    // Appended after the host text or link, so it appears as a trailing
                    // superscript.
                    tableP.Add(ndaSuperscriptRun);
                }

                // The host cell is filled before the number cells; cell order in the row is set by
                // the Add calls further down.
                cell.Add(tableP);

                Paragraph highParagraph;
                // A non-zero high count becomes a red run inside a bold empty paragraph; zero is
                // plain text. The cell is coloured red again after the row is added.
                if (scan.totalIssuesHigh > 0)
                {
                    Run redRunHigh = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesHigh.ToString() ?? "", false, false, false, "red");
                    highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    highParagraph.Add(redRunHigh);
                }
                else highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                cell2.Add(highParagraph);

                Paragraph mediumParagrah;
                if (scan.totalIssuesMedium > 0)
                {
                    Run redRunMedium = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesMedium.ToString() ?? "", false, false, false, "red");

                    mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    mediumParagrah.Add(redRunMedium);
                }
                else mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                cell3.Add(mediumParagrah);
                cell4.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                cell5.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                cell1.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalPorts.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                // One decimal place in the current culture, for example 9 becomes "9.0" and 6.84
                // becomes "6.8".
                string toDisplay1 = scan.cvssHighest.ToString("0.0");
                cell6.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(toDisplay1, HorizontalAlignmentType.Right, false, false, false));

                row.Add(cell);
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                row.Add(cell4);
                row.Add(cell5);
                row.Add(cell6);
                // The row goes in with table style 1; colouring below works on the same cell
                // objects after they are in the row.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                // Red colouring is applied only to non-zero high and medium cells, the same rule
                // as the red runs above.
                if (scan.totalIssuesHigh > 0)
                {
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell2, "red");
                }
                if (scan.totalIssuesMedium > 0)
                {
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell3, "red");
                }
            }

            //Summary
            Row summaryRow = new Row();
            Cell summaryCell = new Cell();
            Cell summaryCell1 = new Cell();
            Cell summaryCell2 = new Cell();
            Cell summaryCell3 = new Cell();
            Cell summaryCell4 = new Cell();
            Cell summaryCell5 = new Cell();
            Cell summaryCell6 = new Cell();

            // The totals label counts scans, for example "Total: 12" for 12 hosts.
            string summaryText = IL8N.IL8NHelper._getstring(category, "S21", "Total") + ": " + scans.Length.ToString();

            summaryCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(summaryText, HorizontalAlignmentType.Left, false, false, false));
            Paragraph highParagraph2;
            if (totalHigh > 0)
            {
                Run redRunHigh2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(totalHigh.ToString() ?? "", false, false, false, "red");
                highParagraph2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                highParagraph2.Add(redRunHigh2);
            }
            else highParagraph2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            summaryCell2.Add(highParagraph2);

            Paragraph mediumParagrah2;
            if (totalMedium > 0)
            {
                Run redRunMedium2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(totalMedium.ToString() ?? "", false, false, false, "red");
                mediumParagrah2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                mediumParagrah2.Add(redRunMedium2);
            }
            else mediumParagrah2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            summaryCell3.Add(mediumParagrah2);
            summaryCell4.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            summaryCell5.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            // The Open Ports total is totalOpenPorts, summed by GetTotals from each scan's
            // totalPorts, the same field used per host in this overload.
            summaryCell1.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalOpenPorts.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            string highestCvss2 = highestOverall.ToString("0.0");
            summaryCell6.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(highestCvss2, HorizontalAlignmentType.Right, false, false, false));

            summaryRow.Add(summaryCell);
            summaryRow.Add(summaryCell1);
            summaryRow.Add(summaryCell2);
            summaryRow.Add(summaryCell3);
            summaryRow.Add(summaryCell4);
            summaryRow.Add(summaryCell5);
            summaryRow.Add(summaryCell6);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, summaryRow, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            // In this overload the totals row is also set to the default table font size before
            // TableTextSize is applied to the whole table.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRowWithNewFontSize(summaryRow, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.DefaultTableFontSize);

            if (totalHigh > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(summaryCell2, "red");
            }
            if (totalMedium > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(summaryCell3, "red");
            }
            // Text size is applied to the whole table after all rows, including the totals row,
            // are in.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);

            // The caller adds the returned table; this method has already written the heading and
            // an empty paragraph before it.
            return table;
        }
        /// <summary>
        /// Counts hosts per operating-system label (CleanUpOs applied to each scan's osCpe), orders
        /// labels by count with the largest first, and draws bar charts of up to 25 labels each,
        /// adding a "continued" suffix to later titles. It returns without output when there are no
        /// labels. overwriteTitle and reduceSizeOver14Items affect only the non-modern branch.
        /// </summary>
        public static void AddOsChartsReportModernization(bool reportModernizationInUse, Independentsoft.Office.Word.WordDocument assessmentDoc, Openvas.OpenVas7.OpenVas7Scan[] scans,
             style.IReportStyle _reportStyle, string overwriteTitle = "", bool reduceSizeOver14Items = false)
        {
            Dictionary<string, int> os1 = new Dictionary<string, int>();
            // One count per scan, so a label's value is the number of hosts reporting that cleaned
            // OS string.
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                string save = CleanUpOs(scan.osCpe);
                if (os1.ContainsKey(save))
                    os1[save]++;
                else os1.Add(save, 1);
            }
            // The padding and replacement blocks run only when the static test switches are on;
            // both use GUID labels of value 1.
            if (DEBUG_TEST_HEIGHT)
            {
                while (os1.Count < 20)
                {
                    os1.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            
            if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
            {
                os1.Clear();

                for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                {
                    os1.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            
            // No labels means no heading and no chart.
            if (os1.Count < 1) return;

            // OrderBy is a stable ascending sort, so after Reverse the counts descend and equal
            // counts come out in reverse of their insertion order. Example: {A:1, B:3, C:1}
            // becomes B:3, C:1, A:1.
            List<KeyValuePair<string, int>> os = os1.OrderBy(kv => kv.Value).ToList();
            os.Reverse();

            int highest = os[0].Value;
            int remaining = os.Count;
            int startPos = 0;
            // The modern branch writes the title as an H2 heading and charts without a title; the
            // other branch passes the title to the chart and never writes a heading.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                while (true)
                {
                    // Paging: with 60 labels the loop draws 25, 25 and 10, after which toShow is 0
                    // and the loop ends.
                    int onPage = 25;
                    int toShow = (int)Math.Min(remaining, onPage);
                    if (toShow <= 0) break;
                    // GetRange copies the chunk starting at startPos; startPos and remaining move
                    // by toShow at the end of each pass.
                    List<KeyValuePair<string, int>> section = new List<KeyValuePair<string, int>>(os.GetRange(startPos, toShow));
                    // Height grows with the bar count: 40 for one bar, plus 26 for a second, plus
                    // 20 for each bar past two. Example: 5 bars give 40 + 26 + 3 x 20 = 126.
                    int height = 40;
                    if (section.Count > 1) height += 26;
                    if (section.Count > 2) height = height + (section.Count - 2) * 20;

                    string info = IL8N.IL8NHelper._getstring(category, "S22", "Detected Operating Systems");
                    // Charts after the first get the localized "(continued)" suffix; info is
                    // cleared after the heading is written so the chart image carries no title of
                    // its own.
                    if (startPos != 0) info = info + " (" + IL8N.IL8NHelper._getstring(category, "S23", "continued") + ")";
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH2(assessmentDoc, info);
                    info = "";

                    // Converts the chunk to the dictionary the chart helpers take; labels are
                    // unique because they come from dictionary keys.
                    Dictionary<string, int> data = section.ToDictionary((KeyValuePair<string, int> x) => x.Key, (KeyValuePair<string, int> x) => x.Value);

                    // The extra chart settings with three true flags are used only in the modern
                    // branch.
                    global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization ec= new global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization(true,true,true);
                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        // Legacy adds 20 and then subtracts 2 per label over all labels, not just
                        // this chunk. Example: 5 bars out of 5 labels give 126 + 20 - 10 = 136.
                        height += 20;
                        height -= os1.Count * 2;
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChart(data, info, "", height, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);

                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap v3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()),ec);
                        // The newer qualities are placed 640 wide at a third of the bitmap's pixel
                        // height.
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v3, 640, v3.Height / 3, HorizontalAlignmentType.Left));
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap v4 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()),ec);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v4, 640, v4.Height / 3, HorizontalAlignmentType.Left));
                    }

                    // Moves the window forward; the loop ends once remaining reaches 0.
                    startPos += toShow;
                    remaining -= toShow;
                }
            }
            else
            {
                while (true)
                {
                    int onPage = 25;
                    int toShow = (int)Math.Min(remaining, onPage);
                    if (toShow <= 0) break;
                    List<KeyValuePair<string, int>> section = new List<KeyValuePair<string, int>>(os.GetRange(startPos, toShow));
                    // Non-modern base is 120 instead of 40, so 5 bars give 120 + 26 + 60 = 206.
                    int height = 120;
                    if (section.Count > 1) height += 26;
                    if (section.Count > 2) height = height + (section.Count - 2) * 20;

                    string info = IL8N.IL8NHelper._getstring(category, "S22", "Detected Operating Systems");
                    if (!string.IsNullOrEmpty(overwriteTitle))
                    {
                        info = overwriteTitle;
                    }
                    if (startPos != 0) info = info + " (" + IL8N.IL8NHelper._getstring(category, "S23", "continued") + ")";

                    Dictionary<string, int> data = section.ToDictionary((KeyValuePair<string, int> x) => x.Key, (KeyValuePair<string, int> x) => x.Value);

                    // With reduceSizeOver14Items, more than 14 labels in total shrink width and
                    // height by 14 / count. Example: 20 labels give a scale of 0.7, so 640 becomes
                    // 448; 14 or fewer keep scale 1.
                    decimal scale = 1;
                    if (reduceSizeOver14Items)
                    {
                        if (os1.Count > 14)
                        {
                            scale = 14M / (decimal)os1.Count; //14 is no reduction, this reduces the comparison items from 15 -> 25
                        }
                    }

                    // Legacy is scaled from the full bitmap height, while the newer qualities use
                    // a third of it, both times the same scale.
                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap v1 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChart(data, info, "", height, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v1, (int)(scale * 640), (int)(scale * (decimal)v1.Height), HorizontalAlignmentType.Left));
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap v3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v3, (int)(scale * 640), (int)(scale * (decimal)v3.Height / 3M), HorizontalAlignmentType.Left));
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap v4 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(v4, (int)(scale * 640), (int)(scale * (decimal)v4.Height / 3M), HorizontalAlignmentType.Left));
                    }

                    startPos += toShow;
                    remaining -= toShow;
                }
            }
        }

        /// <summary>
        /// Counts results per NVT name across all scans, keeping only results whose severity is
        /// exactly High, Medium or Low (case-sensitive). It draws at most two charts of 20 NVTs
        /// each, each followed by an Issue/Count table of the same NVTs. Example: 45 NVTs give
        /// charts of 20 and 20, and the last 5 are not shown.
        /// </summary>
        public static void AddPortChartsReportModernization(ReportTheme theme, bool reportModernizationInUse, Independentsoft.Office.Word.WordDocument assessmentDoc, Openvas.OpenVas7.OpenVas7Scan[] scans,
             style.IReportStyle _reportStyle)
        {
            // Keys are NVT names and values count qualifying results, so an NVT with one High
            // result on each of three hosts scores 3.
            Dictionary<string, int> os1 = new Dictionary<string, int>();
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                    {
                        // Exact string comparison: results with severity "Log", or any other
                        // spelling such as "high", are skipped.
                        if (result.severity != "High"
                            && result.severity != "Medium"
                            && result.severity != "Low"
                            ) continue;
                        if (os1.ContainsKey(nvt.nvtName))
                            os1[nvt.nvtName]++;
                        else os1.Add(nvt.nvtName, 1);
                    }
                }
            }
            if (DEBUG_TEST_HEIGHT)
            {
                while (os1.Count < 20)
                {
                    os1.Add(Guid.NewGuid().ToString(), 1);
                }
            }

            if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
            {
                os1.Clear();

                for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                {
                    os1.Add(Guid.NewGuid().ToString(), 1);
                }
            }
            
            // No qualifying results means no heading, chart or table.
            if (os1.Count < 1) return;

            // Same descending order as the OS charts: a stable ascending sort, then Reverse.
            List<KeyValuePair<string, int>> os = os1.OrderBy(kv => kv.Value).ToList();
            os.Reverse();

            int highest = os[0].Value;
            int remaining = os.Count;

            int startPos = 0;
            int pagesMade = 0;
            // Both branches page by 20 and stop after two pages; only the modern branch writes H2
            // headings, a spacer and TableTextSize.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                while (true)
                {
                    // 20 per chart, and pagesMade ends the loop after the second chart even when
                    // more NVTs remain.
                    int onPage = 20;
                    int toShow = (int)Math.Min(remaining, onPage);
                    if (toShow <= 0) break;
                    List<KeyValuePair<string, int>> section = new List<KeyValuePair<string, int>>(os.GetRange(startPos, toShow));
                    // Same height rule as the OS charts: 40, plus 26 for a second bar, plus 20 per
                    // bar past two.
                    int height = 40;
                    if (section.Count > 1) height += 26;
                    if (section.Count > 2) height = height + (section.Count - 2) * 20;

                    string info = IL8N.IL8NHelper._getstring(category, "S24", "# Issues by NVT");
                    if (startPos != 0) info = info + " (" + IL8N.IL8NHelper._getstring(category, "S23", "continued") + ")";

                    Dictionary<string, int> data = section.ToDictionary((KeyValuePair<string, int> x) => x.Key, (KeyValuePair<string, int> x) => x.Value);

                    // The heading is written before info is cleared, so the chart itself gets an
                    // empty title.
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH2(assessmentDoc, info);
                    info = "";
                    global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization ec = new global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization(true, true, true);
                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        height += 20;
                        // Legacy adjustment uses the total label count. Example: 20 bars out of 30
                        // NVTs give 40 + 26 + 360 + 20 - 60 = 386.
                        height -= os1.Count * 2;
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChart(data, info, "", height,
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else  if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        // Newer qualities are placed 640 wide at a third of the bitmap height, and
                        // the bitmap is disposed after being added.
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, false,
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, true, 
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()),
                            ec);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    // Spacer between the chart and its table.
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyPara(assessmentDoc);
                    //Create the issues by NVT top issues table.
                    //Table for tabular data.
                    Table dataTable = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                    //Cell00
                    Cell c0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S49", "Issue"), HorizontalAlignmentType.Left,
                        true, isItalic: false, isUnderlined: false, width: 75);
                    //Cell01
                    Cell c1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S50", "Count"), HorizontalAlignmentType.Center,
                        true, isItalic: false, isUnderlined: false, width: 25);
                    //Create headers
                    Row summaryTableHeader = new Row();
                    summaryTableHeader.Add(c0);
                    summaryTableHeader.Add(c1);
                    // Header and rows of this table use theme.ReportModernizationTableType, while
                    // most other tables here use OfficeWordAPIUtil.ReportModernizationTableType.
                    global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHeaderRowToTableReportModernization(dataTable, summaryTableHeader, 0, theme.ReportModernizationTableType, true, false);
                    //Rows
                    foreach (KeyValuePair<string, int> keyValuePair in data)
                    {
                        // One row per charted NVT, with the same count as its bar.
                        Row tableRow00 = new Row();
                        Cell rowCell = new Cell();
                        rowCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(keyValuePair.Key, HorizontalAlignmentType.Left, false, false, false));
                        Cell rowCell2 = new Cell();
                        rowCell2.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(keyValuePair.Value.ToString(), HorizontalAlignmentType.Center, false, false, false));

                        tableRow00.Add(rowCell);
                        tableRow00.Add(rowCell2);
                        global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(dataTable, tableRow00, 1, theme.ReportModernizationTableType);
                    }

                    //End table for Summary table.
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(dataTable);
                    // The table follows each chart, so two pages give chart, table, chart, table.
                    assessmentDoc.Body.Add(dataTable);

                    startPos += toShow;
                    remaining -= toShow;
                    // Pre-increment: after the second chart pagesMade is 2 and the loop ends.
                    if (++pagesMade == 2) break;
                }
            }
            else
            {
                while (true)
                {
                    int onPage = 20;
                    int toShow = (int)Math.Min(remaining, onPage);
                    if (toShow <= 0) break;
                    List<KeyValuePair<string, int>> section = new List<KeyValuePair<string, int>>(os.GetRange(startPos, toShow));
                    // Non-modern base is 120, so 20 bars give 120 + 26 + 360 = 506.
                    int height = 120;
                    if (section.Count > 1) height += 26;
                    if (section.Count > 2) height = height + (section.Count - 2) * 20;

                    string info = IL8N.IL8NHelper._getstring(category, "S24", "# Issues by NVT");
                    if (startPos != 0) info = info + " (" + IL8N.IL8NHelper._getstring(category, "S23", "continued") + ")";

                    Dictionary<string, int> data = section.ToDictionary((KeyValuePair<string, int> x) => x.Key, (KeyValuePair<string, int> x) => x.Value);

                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChart(data, info, "", height, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(data, info, "", height, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image, 640, image.Height / 3, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    //Create the issues by NVT top issues table.
                    //Table for tabular data.
                    Table dataTable = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();

                    //Cell00
                    Cell c0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S49", "Issue"), HorizontalAlignmentType.Left,
                        true, isItalic: false, isUnderlined: false, width: 75);
                    //Cell01
                    Cell c1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S50", "Count"), HorizontalAlignmentType.Center,
                        true, isItalic: false, isUnderlined: false, width: 25);
                    //Create headers
                    Row summaryTableHeader = new Row();
                    summaryTableHeader.Add(c0);
                    summaryTableHeader.Add(c1);
                    // The non-modern branch uses the plain BasicTable, AddHeaderRowToTable and
                    // AddRowToTable helpers and applies no TableTextSize.
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHeaderRowToTable(dataTable, summaryTableHeader, 0);
                    //Rows
                    foreach (KeyValuePair<string, int> keyValuePair in data)
                    {
                        Row tableRow00 = new Row();
                        Cell rowCell = new Cell();
                        rowCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(keyValuePair.Key, HorizontalAlignmentType.Left, false, false, false));
                        Cell rowCell2 = new Cell();
                        rowCell2.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(keyValuePair.Value.ToString(), HorizontalAlignmentType.Center, false, false, false));

                        tableRow00.Add(rowCell);
                        tableRow00.Add(rowCell2);
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(dataTable, tableRow00, 1);
                    }

                    //End table for Summary table.
                    assessmentDoc.Body.Add(dataTable);

                    startPos += toShow;
                    remaining -= toShow;
                    if (++pagesMade == 2) break;
                }
            }
        }

        /// <summary>
        /// Draws the Issues by Severity chart from the four static totals, so GetTotals must
        /// already have run on the same scans. It reads the static _reportStyle rather than a
        /// parameter. All four severities are passed even when zero.
        /// </summary>
        public static void AddScanDetails(WordDocument doc, Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            // Order of the bars follows the Add order: High, Medium, Low, False Positive.
            Dictionary<string, int> data = new Dictionary<string, int>();
            data.Add(IL8N.IL8NHelper._getstring(category, "S4", "High"), totalHigh);
            data.Add(IL8N.IL8NHelper._getstring(category, "S5", "Medium"), totalMedium);
            data.Add(IL8N.IL8NHelper._getstring(category, "S6", "Low"), totalLow);
            data.Add(IL8N.IL8NHelper._getstring(category, "S7", "False Positive"), totalFalsePositive);

            string graphTitle = IL8N.IL8NHelper._getstring(category, "S25", "Issues by Severity");

            // Legacy takes the image as is; the two newer qualities are placed 640 wide at a third
            // of the bitmap height and differ only in the 3D flag.
            if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.VulnerabilityChart(data, graphTitle, null);
                doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));

                image.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.VulnerabilityChartBigger(data, graphTitle, false, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), null);
                doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));

                image3.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.VulnerabilityChartBigger(data, graphTitle, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), null);
                doc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));

                image3.Dispose();
            }
        }

        /// <summary>
        /// Builds one host's detail content: an optional issues-by-NVT chart and table, a one-row
        /// host summary, the listening ports, a per-NVT issue table and one block per non-Log
        /// result. totalWantedIssues gates the chart, the NVT table and the result blocks; when it
        /// is 0 the last two each show "None detected". The full scans array is used only to number
        /// the scanner superscript.
        /// </summary>
        public static void AddScanTable(WordDocument assessmentDoc, Openvas.OpenVas7.OpenVas7Scan scan, Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            Openvas.OpenVas7.OpenVas7Scan OpenVasScan = scan;
            // Set only when the chart would hold fewer NVTs than the host has, so the footnote
            // below is written.
            bool overDisplayLimit = false;



            if (scan.totalWantedIssues > 0)
            {
                // The note is triggered by more than 25 unique NVT names (true passed to
                // GetUniqueNvtNames); the inner more-than-3 test always holds when that is true.
                // The note then quotes totalWantedIssues, not the name count.
                List<string> nvtNames = scan.GetUniqueNvtNames(true);
                if (nvtNames.Count > 3)
                {
                    if (nvtNames.Count > 25)
                    {
                        overDisplayLimit = true;
                    }
                }

                // Any exception from the chart or the note is swallowed, so a failing chart leaves
                // the host section without it and the rest still builds.
                try
                {
                    #region scan portion for scan.totalWantedIssues > 0

                    //Massive dictionary of NVT names and there counts for high, med, low and false positives.
                    GetPortStackedBarChart(scan, assessmentDoc);

                    if (overDisplayLimit)
                    {
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                        // Example with the English texts and 40 wanted issues: "* Only 25 of the
                        // 40 issues can be graphed."
                        string note = "* " + IL8N.IL8NHelper._getstring(category, "S26", "Only 25 of the") + " " + scan.totalWantedIssues.ToString() + " " + IL8N.IL8NHelper._getstring(category, "S27", "issues can be graphed.");
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, note, HorizontalAlignmentType.Left, false, true, false);
                        global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
                    }
                    #endregion
                }
                catch { }
            }

            // Each host gets a one-row summary even when it has no wanted issues.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S15", "Host Issue Summary"), "Heading 2");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Same widths as the summary host table, but the header row passes "" instead of
            // "center" and Highest CVSS is right-aligned.
            int[] headerSizes = new int[] { 30, 13, 11, 11, 11, 11, 13 };
            Table table = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headers = new Paragraph[7];
            headers[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S16", "Host"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[1] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S17", "Open Ports"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[2] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "High"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[3] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S18", "Med"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[4] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "Low"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[5] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S19", "False"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[6] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "Highest CVSS"),
                          HorizontalAlignmentType.Right, true, false, false);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(headers, headerSizes, "", table, addRow: true, notFixedCell: false,
                tableStyle: global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

            // Title built like the section heading: "<ip> (<hostname>)", or just the IP when
            // hostname is empty.
            string title = scan.ip;
            if (scan.hostname != "") title = title + " (" + scan.hostname + ")";

            //data
            Row row = new Row();
            Cell cell = new Cell();
            Cell cell1 = new Cell();
            Cell cell2 = new Cell();
            Cell cell3 = new Cell();
            Cell cell4 = new Cell();
            Cell cell5 = new Cell();
            Cell cell6 = new Cell();

            // The row is added to the table before its cells are filled; the cells are filled
            // through the same references below.
            row.Add(cell);
            row.Add(cell1);
            row.Add(cell2);
            row.Add(cell3);
            row.Add(cell4);
            row.Add(cell5);
            row.Add(cell6);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

            bool ndaTxt = true;

            // Text cells here pass "tabletext" as the last argument, except non-zero high and
            // medium counts, which pass "red" and bold.
            Paragraph tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Left,
                false, false, false, "tabletext");

            // FIND THE NDAID IN THIS SCAN'S NDAIDS LIST, ADD 1, AND THEN PUT IT IN PARENS
            List<string> ndaList = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            // Same numbering as the summary host table: position of the scan's ID in the shared
            // list plus one, with not-found blanked.
            int ndatemp = ndaList.IndexOf(scan.ndaId) + 1;
            string ndaText = ndatemp.ToString() ?? "";
            if (ndatemp == 0)
            {
                ndaText = "";
            }

            if (!String.IsNullOrEmpty(ndaText))
            {
                Run ndaSuperscriptRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(ndaText, false, false, false);
                ndaSuperscriptRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;
                tableP.Add(ndaSuperscriptRun);
            }

            cell.Add(tableP);
            // Open ports in this table come from nmapData.TotalPortsCount(), not from totalPorts.
            cell1.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.nmapData.TotalPortsCount().ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
            Paragraph highParagraph;
            if (scan.totalIssuesHigh > 0)
            {
                highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
            cell2.Add(highParagraph);

            Paragraph mediumParagrah;
            if (scan.totalIssuesMedium > 0)
            {
                mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
            }
            else mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
            cell3.Add(mediumParagrah);
            cell4.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            cell5.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
            string toDisplay = scan.cvssHighest.ToString("0.0");
            cell6.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(toDisplay, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

            // Red colouring is applied after the paragraphs are in the cells, on the same rule as
            // above.
            if (scan.totalIssuesHigh > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell2, "red");
            }
            if (scan.totalIssuesMedium > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell3, "red");
            }
            // Text size is applied once the single data row is complete, before the table is added
            // to the body.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);
            assessmentDoc.Body.Add(table);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S28", "Listening Ports"), "Heading 2");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // Ports: TCP first, then UDP, each as "port/proto" with the looked-up service name in
            // parentheses when the lookup returns non-empty text. Example: TCP 22 with name N and
            // UDP 161 with no name give "22/tcp (N), 161/udp". All ports share one cell of a
            // single-column table.
            if (scan.nmapData.TotalPortsCount() > 0)
            {
                int[] headerSizess = new int[] { 100 };
                Table ts = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] headerss = new Paragraph[1];
                headerss[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S29", "Port"), HorizontalAlignmentType.Left,
                    true, false, false);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(headerss, headerSizess, "", ts, addRow: true, notFixedCell: false,
                    tableStyle: global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                // Collects the formatted port strings in TCP-then-UDP order before they are
                // joined.
                List<string> results = new List<string>();

                

                // Ports are listed in the order nmapData holds them; nothing here sorts or removes
                // duplicates.
                foreach (int tcp in scan.nmapData.tcpPorts)
                {
                    var hashResult = tcp.ToString() + "/tcp";

                    string serviceText= PortNameLookup.GetTcpPortName(tcp.ToString() ?? "");
                    if (serviceText != "")
                    {
                        hashResult = hashResult + " (" + serviceText + ")";
                    }

                    results.Add(hashResult);
                }
                // Now get the udp data too
                foreach (int udp in scan.nmapData.udpPorts)
                {
                    // UDP entries use the UDP lookup, so the same number can carry different
                    // service names for the two protocols.
                    string result = udp.ToString() + "/udp";
                    string serviceText = PortNameLookup.GetUdpPortName(udp.ToString() ?? "");
                    if (serviceText != "")
                    {
                        result = result + " (" + serviceText + ")";
                    }

                    results.Add(result);
                }

                // A single paragraph for the one column, holding every port joined with ", ".
                Paragraph[] rowss = new Paragraph[1];

                rowss[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(string.Join(", ", results.ToArray()), HorizontalAlignmentType.Left,
                    false, false, false);

                // Row width 100 matches the single header column.
                global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateRowReportModernization(rowss, headerSizess, ts, 0, "");
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(ts);
                assessmentDoc.Body.Add(ts);
            }
            else
            {
                // With no ports, a "None detected" line replaces the table.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            // Two empty paragraphs separate the sections.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);

            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S31", "NVT Issues Summary"), "Heading 2");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // The NVT table depends on totalWantedIssues, not on the per-NVT counts; NVTs with
            // zero counts are dropped inside the loop.
            if (scan.totalWantedIssues > 0)
            {
                int[] headerSizes1 = new int[] { 30, 13, 11, 11, 11, 11, 13 };
                Table table1 = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] headers1 = new Paragraph[7];
                headers1[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S32", "NVT"),
                    HorizontalAlignmentType.Left, true, false, false);
                headers1[1] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S29", "Port"),
                    HorizontalAlignmentType.Left, true, false, false);
                headers1[2] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "High"),
                    HorizontalAlignmentType.Center, true, false, false);
                headers1[3] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S18", "Med"),
                    HorizontalAlignmentType.Center, true, false, false);
                headers1[4] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "Low"),
                    HorizontalAlignmentType.Center, true, false, false);
                headers1[5] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S19", "False"),
                    HorizontalAlignmentType.Center, true, false, false);
                headers1[6] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "Highest CVSS"),
                    HorizontalAlignmentType.Right, true, false, false);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(headers1, headerSizes1, "", table1, addRow: true, notFixedCell: false,
                    tableStyle: global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                // Rows follow scan.nvtList order, not sorted by severity or name.
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    // NVTs whose four counts sum below 1 get no row.
                    if ((nvt.issuesHigh + nvt.issuesMedium + nvt.issuesLow + nvt.issuesFalsePositive) < 1) continue;

                    Row row1 = new Row();
                    Cell cell10 = new Cell();
                    Cell cell11 = new Cell();
                    Cell cell12 = new Cell();
                    Cell cell13 = new Cell();
                    Cell cell14 = new Cell();
                    Cell cell15 = new Cell();
                    Cell cell16 = new Cell();

                    row1.Add(cell10);
                    row1.Add(cell11);
                    row1.Add(cell12);
                    row1.Add(cell13);
                    row1.Add(cell14);
                    row1.Add(cell15);
                    row1.Add(cell16);
                    // The row is added before its cells are filled, the same pattern as the host
                    // summary row.
                    global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table1, row1, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                    cell10.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.nvtName, HorizontalAlignmentType.Left,
                        false, false, false, "tabletext"));
                    cell11.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.portDisplay, HorizontalAlignmentType.Left,
                        false, false, false, "tabletext"));
                    // Non-zero high and medium counts are bold with "red" and are coloured again
                    // after the row exists.
                    Paragraph highParagraph1 = new Paragraph();
                    if (nvt.issuesHigh > 0)
                        highParagraph1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else highParagraph1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell12.Add(highParagraph1);
                    Paragraph mediumParagrah1 = new Paragraph();
                    if (nvt.issuesMedium > 0)
                        mediumParagrah1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, true, false, false, "red");
                    else mediumParagrah1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext");
                    cell13.Add(mediumParagrah1);
                    cell14.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cell15.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(nvt.issuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    // One decimal place in the current culture, e.g. 7.5 shows as "7.5" and 10 as
                    // "10.0".
                    string toDisplay1 = nvt.highestCvss.ToString("0.0");
                    cell16.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(toDisplay1, HorizontalAlignmentType.Right, false, false, false, "tabletext"));

                    if (nvt.issuesHigh > 0) global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell12, "red");
                    if (nvt.issuesMedium > 0) global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell13, "red");

                }
                // Text size is set once every NVT row is present.
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table1);
                assessmentDoc.Body.Add(table1);
            }
            else
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 2);


            // Heading is written for every host; its content depends on totalWantedIssues below.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S33", "Security Issues"), "Heading 2");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // One two-table block per result whose severity is not exactly "Log": a heading table
            // (risk logo, details, port) and an inner table of the non-empty text fields.
            if (scan.totalWantedIssues > 0)
            {
                Independentsoft.Office.Word.Color innerGrey = new Independentsoft.Office.Word.Color(Color.FromArgb(204, 204, 204));
                // Counts blocks written for this host only, to decide whether a spacer goes before
                // the next block.
                int count = 0;
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                    {
                        // Only the exact value "Log" is skipped; every other severity string gets
                        // a block.
                        if (result.severity == "Log")
                        {
                            continue;
                        }
                        else
                        {
                            // From the second block on, an empty paragraph with an 8-point
                            // paragraph mark separates blocks.
                            if (count != 0)
                            {
                                Paragraph surpressSpace = new Paragraph();

                                surpressSpace.ParagraphMarkRunProperties.FontSize = 8;

                                assessmentDoc.Body.Add(surpressSpace);
                            }

                            // A new heading table per result, so each result is a separate table
                            // in the document.
                            Table table1 = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                            Row row2 = new Row();

                            Cell cell20 = new Cell();
                            // Cell widths 15/70/15 percent: risk logo, details and port.
                            cell20.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);
                            Cell cell21 = new Cell();
                            cell21.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 70);
                            Cell cell22 = new Cell();
                            cell22.Width = new Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 15);

                            Run severityRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(result.severity,
                                true, false, false);
                            // Example details text: the bold severity, then " (CVSS: 7.5)", then a
                            // newline run; the NVT line follows as a second paragraph with a bold
                            // "NVT: " and the name and OID.
                            Run cvssRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(" (CVSS: " + result.cvss.ToString() + ")",
                                false, false, false);
                            Run returnRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("\n",
                                false, false, false);
                            // GetRiskLogo maps the severity text to a picture run for the first
                            // cell.
                            Run riskPicture = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetRiskLogo(result.severity);
                            Paragraph riskParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Center, false, false, false);
                            riskParagraph.Add(riskPicture);
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CellAlignment(cell20, "center");
                            cell20.Add(riskParagraph);

                            Paragraph detailsParagraph = new Paragraph();
                            detailsParagraph.Add(severityRun);
                            detailsParagraph.Add(cvssRun);
                            detailsParagraph.Add(returnRun);
                            cell21.Add(detailsParagraph);

                            Run portRun = null;
                            // The port text is shown only when nvt.port is positive; otherwise an
                            // empty run keeps the paragraph shape the same.
                            if (nvt.port > 0)
                                portRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(nvt.portDisplay, false, false, false);
                            else
                                portRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("", false, false, false);

                            Paragraph portParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("",
                                HorizontalAlignmentType.Left, true, false, false);
                            portParagraph.Add(portRun);
                            cell22.Add(portParagraph);

                            // The NVT line gives the name followed by its OID in parentheses.
                            Run nvtRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun("NVT: ", true, false, false);
                            Run nvtNameOidRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(nvt.nvtName + " (OID: " + nvt.nvtOid + ")", false, false, false);
                            Paragraph nvtParagraph = new Paragraph();
                            nvtParagraph.Add(nvtRun);
                            nvtParagraph.Add(nvtNameOidRun);
                            cell21.Add(nvtParagraph);

                            // Both the logo cell and the port cell are centred.
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CellAlignment(cell22, "center");
                            row2.Add(cell20);
                            row2.Add(cell21);
                            row2.Add(cell22);
                            // The heading row goes in as a header row of the table.
                            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHeaderRowToTableReportModernization(table1, row2, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false);
                            // Shades the port cell by the result's severity, with white text,
                            // after the row is in the table.
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCell(cell22, result.severity, "white");

                            // Inner table for the result's text fields; each field becomes one
                            // row.
                            Table innerTable = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S39", "Summary"), result.summary);
                            // Related CVE is added only when cves is non-empty; the other sections
                            // rely on AddSubSectionToTable skipping empty text.
                            if (!string.IsNullOrEmpty(result.cves)) AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S62", "Related CVE"), result.cves);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S40", "Vulnerability Detection Result"), result.vulnerabilityDetectionResult);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S41", "Impact"), result.impact);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S42", "Solution"), result.solution);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S43", "Vulnerability Insight"), result.vulnerabilityInsight);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S44", "Vulnerability Detection Method"), result.vulnerabilityDetectionMethod);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S45", "Product Detection Result"), result.productDetectionResult);
                            AddSubSectionToTable(innerTable, IL8N.IL8NHelper._getstring(category, "S46", "References"), result.references);

                            // The heading table and the inner table are separate tables, with an
                            // empty paragraph between them and another after the inner one.
                            assessmentDoc.Body.Add(table1);
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                            // Text size is set only on the inner table; the heading table keeps
                            // the sizes set by its runs.
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(innerTable);
                            assessmentDoc.Body.Add(innerTable);
                            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                            // Incremented only for blocks actually written, so skipped Log results
                            // never trigger a spacer.
                            count++;
                        }
                    }

                }
            }
            else
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S30", "None detected"), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        /// <summary>
        /// Draws a stacked bar chart of one host's issues by NVT name, then an Issue/Count table.
        /// It picks up to 25 distinct names, first those with a High result, then Medium, Low and
        /// False Positive (severity compared after ToUpper), sorts the names in reverse, counts
        /// each chosen name's results by severity and encodes the four series as text for the chart
        /// helper. Reads the static _reportStyle.
        /// </summary>
        public static void GetPortStackedBarChart(Openvas.OpenVas7.OpenVas7Scan scan, Independentsoft.Office.Word.WordDocument assessmentDoc)
        {
            //Port, High, Med, Low
            Dictionary<string, int> data = new Dictionary<string, int>();

            // Holds the chosen NVT names, at most 25, with no duplicates.
            List<string> allPorts = new List<string>();
            // Shared by all four passes and never reset, so the 25 limit covers the total across
            // severities.
            int portCount = 0;

            #region Find the highest 25 problems.

            //Find up to 25 worst unique ports as possible starting with highs.
            foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
            {
                string portNumber = nvt.nvtName;

                foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                {
                    // ToUpper makes the match case-insensitive, unlike the exact
                    // "High"/"Medium"/"Low" test in AddPortChartsReportModernization.
                    if (result.severity.ToUpper() == "HIGH")
                    {
                        if (!allPorts.Contains(portNumber))
                        {
                            allPorts.Add(portNumber);
                            // Pre-increment: the 25th addition stops the inner loop, and the check
                            // after it stops the outer loop.
                            if (++portCount >= 25) break;
                        }
                    }
                }
                if (portCount >= 25) break;
            }

            //Not finished? Lets add some mediums.
            if (allPorts.Count < 25)
            {
                // Later passes run only if fewer than 25 names were found; names already taken are
                // skipped, so an NVT with both High and Medium results appears once.
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    string portNumber = nvt.nvtName;

                    foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "MEDIUM")
                        {
                            if (!allPorts.Contains(portNumber))
                            {
                                allPorts.Add(portNumber);
                                if (++portCount >= 25) break;
                            }
                        }
                    }
                    if (portCount >= 25) break;
                }
            }

            //Not finished? Lets add some lows.
            if (allPorts.Count < 25)
            {
                // Low pass, same rule: only names not already picked, stopping at 25 in total.
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    string portNumber = nvt.nvtName;

                    foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "LOW")
                        {
                            if (!allPorts.Contains(portNumber))
                            {
                                allPorts.Add(portNumber);
                                if (++portCount >= 25) break;
                            }
                        }
                    }
                    if (portCount >= 25) break;
                }
            }

            //Not finished? Lets add some false positives.
            if (allPorts.Count < 25)
            {
                // False-positive pass matches the full upper-cased text "FALSE POSITIVE".
                foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
                {
                    string portNumber = nvt.nvtName;

                    foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                    {
                        if (result.severity.ToUpper() == "FALSE POSITIVE")
                        {
                            if (!allPorts.Contains(portNumber))
                            {
                                allPorts.Add(portNumber);
                                if (++portCount >= 25) break;
                            }
                        }
                    }
                    if (portCount >= 25) break;
                }
            }

            //Now sort by nvt.
            allPorts.Sort();
            // With the Sort just before, gives descending string order, e.g. [Alpha, Beta, Gamma]
            // becomes [Gamma, Beta, Alpha]; data takes its keys in this order.
            allPorts.Reverse();

            //add ports to the critical bar chart (with a value of 0 for now)
            foreach (string port in allPorts) data.Add(port, 0);


            // Per-severity and total counters keyed by the same chosen names.
            Dictionary<string, int> dataHigh = new Dictionary<string, int>();
            Dictionary<string, int> dataMed = new Dictionary<string, int>();
            Dictionary<string, int> dataLow = new Dictionary<string, int>();
            Dictionary<string, int> dataFalsePos = new Dictionary<string, int>();
            Dictionary<string, int> dataTotal = new Dictionary<string, int>();

            // Every chosen name starts at 0 in each series, so the increments below never look up
            // a missing key.
            foreach (KeyValuePair<string, int> kvp in data)
            {
                string port = kvp.Key;
                dataHigh.Add(port, 0);
                dataMed.Add(port, 0);
                dataLow.Add(port, 0);
                dataFalsePos.Add(port, 0);
                dataTotal.Add(port, 0);
            }

            //graph the results of our assessment
            foreach (Openvas.OpenVas7.OpenVas7Nvt nvt in scan.nvtList)
            {
                foreach (Openvas.OpenVas7.OpenVas7Result result in nvt.resultList)
                {
                    string port = nvt.nvtName;
                    // Results of NVTs not chosen above are ignored.
                    if (!data.ContainsKey(port)) continue;

                    // Each result raises one series and the total; a result whose upper-cased
                    // severity matches none of the four compared values changes nothing.
                    if (result.severity.ToUpper() == "HIGH")
                    {
                        dataHigh[port]++;
                        dataTotal[port]++;
                    }
                    else if (result.severity.ToUpper() == "MEDIUM")
                    {
                        dataMed[port]++;
                        dataTotal[port]++;
                    }
                    else if (result.severity.ToUpper() == "LOW")
                    {
                        dataLow[port]++;
                        dataTotal[port]++;
                    }
                    else if (result.severity.ToUpper() == "FALSE")
                    {
                        dataFalsePos[port]++;
                        dataTotal[port]++;
                    }
                }
            }



            #endregion 

            // highest is the largest per-NVT total, passed to the chart; totals 3, 7 and 2 give 7,
            // and with no names it stays 0.
            int highest = 0;
            foreach (int i in dataTotal.Values)
            {
                if (i > highest)
                {
                    highest = i;
                }
            }

            // Series text: values per name joined by commas, series joined by semicolons, in the
            // order high, medium, low, false positive. Example: two names with highs 2,0 and
            // mediums 1,3 and nothing else give "2,0;1,3;0,0;0,0". With no names the text stays
            // empty.
            StringBuilder combinedData = new StringBuilder();
            int count = 0;
            count = 0;
            foreach (string port in data.Keys)
            {
                if (count != 0)
                {
                    combinedData.Append(",");
                }
                else
                {
                    if (combinedData.Length > 0)
                    {
                        combinedData.Append(";");
                    }
                }
                // A semicolon is added only at the first value of a series after the first,
                // because only then is count 0 and the builder non-empty.
                combinedData.Append(dataHigh[port].ToString() ?? "");
                count++;
            }
            count = 0;
            foreach (string port in data.Keys)
            {
                if (count != 0)
                {
                    combinedData.Append(",");
                }
                else
                {
                    if (combinedData.Length > 0)
                    {
                        combinedData.Append(";");
                    }
                }
                combinedData.Append(dataMed[port].ToString() ?? "");
                count++;
            }
            count = 0;
            foreach (string port in data.Keys)
            {
                if (count != 0)
                {
                    combinedData.Append(",");
                }
                else
                {
                    if (combinedData.Length > 0)
                    {
                        combinedData.Append(";");
                    }
                }
                combinedData.Append(dataLow[port].ToString() ?? "");
                count++;
            }
            count = 0;
            foreach (string port in data.Keys)
            {
                if (count != 0)
                {
                    combinedData.Append(",");
                }
                else
                {
                    if (combinedData.Length > 0)
                    {
                        combinedData.Append(";");
                    }
                }
                combinedData.Append(dataFalsePos[port].ToString() ?? "");
                count++;
            }

            // Chart labels in the same order as the series values, which is the key order of data.
            List<string> ports = new List<string>();
            foreach (string port in data.Keys)
            {
                string check = port;
                // Labels longer than 25 characters are cut to 25 plus "..."; the table below shows
                // the full names.
                if (check.Length > 25)
                {
                    check = check.Substring(0, 25) + "...";
                }
                ports.Add(check);
            }


            // The chart gets the host IP alongside the title, plus a four-entry legend in series
            // order.
            string title = IL8N.IL8NHelper._getstring(category, "S34", "Issues by NVT");
            string ip = scan.ip;
            List<string> rankLegend = new List<string>();
            rankLegend.Add(IL8N.IL8NHelper._getstring(category, "S4", "High"));
            rankLegend.Add(IL8N.IL8NHelper._getstring(category, "S5", "Medium"));
            rankLegend.Add(IL8N.IL8NHelper._getstring(category, "S6", "Low"));
            rankLegend.Add(IL8N.IL8NHelper._getstring(category, "S7", "False Positive"));
            // Legacy takes the image as is; newer qualities are placed 640 wide at a third of the
            // bitmap height.
            if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChart(combinedData, ports, rankLegend, title, ip, highest);
                assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                image.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(combinedData, ports, rankLegend, title, ip, highest, false,
                    new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));
                image3.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartBigger(combinedData, ports, rankLegend, title, ip, highest, true, 
                    new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));
                image3.Dispose();
            }

            //Create the issues by NVT top issues table.
            //Table for tabular  data.
            SortedDictionary<string, int> sorted = new SortedDictionary<string, int>(data);
            // Table rows come from a SortedDictionary over data, so names run in ascending key
            // order, the reverse of the chart.
            Table dataTable = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

            //Cell00
            Cell c0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S49", "Issue"), HorizontalAlignmentType.Left,
                true, isItalic: false, isUnderlined: false, width: 75);
            //Cell01
            Cell c1 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S50", "Count"), HorizontalAlignmentType.Center,
                true, isItalic: false, isUnderlined: false, width: 25);
            //Create headers
            Row summaryTableHeader = new Row();
            summaryTableHeader.Add(c0);
            summaryTableHeader.Add(c1);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddHeaderRowToTableReportModernization(dataTable, summaryTableHeader, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, true, false);
            //Rows
            foreach (KeyValuePair<string, int> keyValuePair in sorted)
            {
                Row tableRow00 = new Row();
                Cell rowCell = new Cell();
                rowCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(keyValuePair.Key, HorizontalAlignmentType.Left, false, false, false));
                Cell rowCell2 = new Cell();
                // The count shown is the per-name total across the counted severities, taken from
                // dataTotal.
                rowCell2.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(dataTotal[keyValuePair.Key].ToString(), HorizontalAlignmentType.Center, false, false, false));

                tableRow00.Add(rowCell);
                tableRow00.Add(rowCell2);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(dataTable, tableRow00, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            }

            //End table for Summary table.
            assessmentDoc.Body.Add(dataTable);
            // Spacer after the table, before the host summary heading written by the caller.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
        }

        /// <summary>
        /// Adds one row with a bold section title and the text, skipped only when data is exactly
        /// the empty string.
        /// </summary>
        public static void AddSubSectionToTable(Table table, string section, string data)
        {
            if (data == "") return;
            Row row2 = new Row();
            Cell cell10 = new Cell();
            Paragraph summaryParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(section + "\n", HorizontalAlignmentType.Left, true, false, false);
            // Line breaks are deleted: "\n " and then "\n" are removed, so "first\n second"
            // becomes "firstsecond" and "first \nsecond" becomes "first second".
            Paragraph resultParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(data.Replace("\n ", "").Replace("\n", ""), HorizontalAlignmentType.Left, false, false,
                false);
            cell10.Add(summaryParagraph);
            cell10.Add(resultParagraph);

            row2.Add(cell10);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row2, 0, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
        }

        /// <summary>
        /// Normalizes an OS string for grouping: empty or whitespace-only input gives the localized
        /// "unknown"; otherwise Utility.GetStringAfter with ":" is applied twice and the result
        /// trimmed. If either call throws, the value from before the failing call is kept.
        /// </summary>
        public static string CleanUpOs(string os)
        {
            // Trimming first means whitespace-only input also falls into the "unknown" group.
            string os2 = os.Trim();
            if (os2 == "") return IL8N.IL8NHelper._getstring(category, "S35", "unknown");
            else
            {
                try
                {
                    // The second call works on the output of the first, so each call moves one
                    // colon further along the string.
                    os2 = Utility.GetStringAfter(os2, ":");
                    os2 = Utility.GetStringAfter(os2, ":");
                }
                catch { }
                // Trimmed again because the text after a colon can start with a space.
                return os2.Trim();
            }
        }

        /// <summary>
        /// Zeroes and recomputes the six static totals from the scans, then sets haveIssues when
        /// any of high, medium, low or false positive is above 0. Example: two scans with high
        /// counts 2 and 0 and false positives 0 and 1 give totalHigh 2, totalFalsePositive 1,
        /// totalHosts 2 and haveIssues true. An empty array leaves everything 0 and haveIssues
        /// false.
        /// </summary>
        public static void GetTotals(Openvas.OpenVas7.OpenVas7Scan[] scans)
        {
            // Reset first so a second call in the same process does not add to the previous
            // report's totals.
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;

            //Get totals of all the issues
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                totalHigh += scan.totalIssuesHigh;
                totalMedium += scan.totalIssuesMedium;
                totalLow += scan.totalIssuesLow;
                totalFalsePositive += scan.totalIssuesFalsePositive;
                // One per scan, so totalHosts equals the array length.
                totalHosts++;
                totalOpenPorts += scan.totalPorts;
            }

            // Open ports do not count toward haveIssues; a host with open ports and no issues
            // leaves it false.
            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0) haveIssues = true;
            else haveIssues = false;
        }

        /// <summary>
        /// Summary body: the severity pie (only with issues), the host table, a top-risk CVSS chart
        /// (only with issues), then the OS charts and the NVT charts. The host table calls
        /// GetTotals again on the same scans.
        /// </summary>
        public static void AddSummaryReportModernization(ReportTheme theme, bool reportModernizationInUse, Independentsoft.Office.Word.WordDocument assessmentDoc, Openvas.OpenVas7.OpenVas7Scan[] scans,
             bool forSummary, style.IReportStyle _reportStyle, bool disableHostSummaryHyperlinks)
        {

            // haveIssues must already be set by GetTotals on these scans when this method starts.
            if (haveIssues)
            {
                GetSummaryPieChartReportModernization(assessmentDoc, _reportStyle);
            }
            //Summary table
            Table summaryTable = AddSummaryHostsTableReportModernization(true, assessmentDoc, scans, disableHostSummaryHyperlinks);
            // The call above passes true first, selecting the four-argument overload with columns
            // 31/15/9/9/9/10/17 and per-host open ports from nmapData; the returned table is added
            // here.
            assessmentDoc.Body.Add(summaryTable);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Both branches pick the same hosts and differ in height base, in whether a heading is
            // written, and in the extra chart settings.
            if (global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // ONLY CREATE THE "Top Highest Risk(# of Hosts Found)" IF THERE ARE HIGHS, MEDS, LOWS 
                // OTHERWISE DON'T SHOW IT
                if (haveIssues)
                {
                    // Keyed by IP, so the chart lists hosts in IP string order, not score order;
                    // Add throws if two of the chosen scans share an IP.
                    SortedDictionary<string, double> iPtocvss2 = new SortedDictionary<string, double>();

                    //Get a sortable list of scans
                    Openvas.OpenVas7.OpenVas7ScanComparerByCvss comparer = new Openvas.OpenVas7.OpenVas7ScanComparerByCvss();
                    // The copy is sorted with the CVSS comparer and reversed, and the first
                    // min(count, 25) entries are taken.
                    List<Openvas.OpenVas7.OpenVas7Scan> list = new List<Openvas.OpenVas7.OpenVas7Scan>(scans);
                    list.Sort(comparer);
                    list.Reverse();

                    //Get the worst 25 risks
                    int toDo = Math.Min(scans.Length, 25);
                    // Example: 40 scans give 25 entries; 3 scans give 3.
                    for (int i = 0; i < toDo; i++)
                    {
                        string ip = list[i].ip;
                        double cvss2 = list[i].cvssHighest;
                        iPtocvss2.Add(ip, cvss2);
                    }
                    if (DEBUG_TEST_HEIGHT)
                    {
                        while (iPtocvss2.Count < 20)
                        {
                            iPtocvss2.Add(Guid.NewGuid().ToString(), 1);
                        }
                    }
                    if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
                    {
                        iPtocvss2.Clear();

                        for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                        {
                            iPtocvss2.Add(Guid.NewGuid().ToString(), 1);
                        }
                    }

                    //Bar chart
                    Dictionary<string, double> data = iPtocvss2.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    // Height: 40, plus 26 for a second bar, plus 20 per bar past two. Example: 25
                    // bars give 40 + 26 + 460 = 526, and the Legacy path then adds 20 and
                    // subtracts 2 x 25, giving 496.
                    int height = 40;
                    if (data.Count > 1) height += 26;
                    if (data.Count > 2) height = height + (data.Count - 2) * 20;

                    // The English text carries the entry count, e.g. "Top Highest Risk(25)"; the
                    // heading is written as an H2 with the legend, and both strings are then
                    // cleared so the chart has no title.
                    string graphTitle = IL8N.IL8NHelper._getstring(category, "S13", "Top Highest Risk(" + iPtocvss2.Count.ToString() + ")");
                    string legend1 = IL8N.IL8NHelper._getstring(category, "S14", "(By CVSS Score)");

                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddH2(assessmentDoc, graphTitle + " " + legend1);
                    graphTitle = "";
                    legend1 = "";


                    // Extra chart settings are used only in this branch; the other branch passes
                    // null.
                    global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization ec = new global::NetworkAssessment.Reports.Util.ExtraChartSettingsReportModernization(true, true, true);
                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        // Legacy adjustment uses the number of entries in iPtocvss2, which equals
                        // the number of bars.
                        height += 20;
                        height -= iPtocvss2.Count * 2;


                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDouble(data, graphTitle, legend1, height, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);

                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else  if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        // Newer qualities are placed 640 wide at a third of the bitmap height and
                        // differ only in the 3D flag.
                        Bitmap image2 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDoubleBigger(data, graphTitle, legend1, height, false,
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);

                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image2, 640, image2.Height / 3, HorizontalAlignmentType.Left));
                        image2.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDoubleBigger(data, graphTitle, legend1, height, true, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), ec);

                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));
                        image3.Dispose();
                    }
                }
            }
            else
            {
                // Non-modern branch: same host selection, but the title and legend are drawn
                // inside the chart.
                if (haveIssues)
                {
                    SortedDictionary<string, double> iPtocvss2 = new SortedDictionary<string, double>();

                    //Get a sortable list of scans
                    Openvas.OpenVas7.OpenVas7ScanComparerByCvss comparer = new Openvas.OpenVas7.OpenVas7ScanComparerByCvss();
                    List<Openvas.OpenVas7.OpenVas7Scan> list = new List<Openvas.OpenVas7.OpenVas7Scan>(scans);
                    list.Sort(comparer);
                    list.Reverse();

                    //Get the worst 25 risks
                    int toDo = Math.Min(scans.Length, 25);
                    for (int i = 0; i < toDo; i++)
                    {
                        string ip = list[i].ip;
                        double cvss2 = list[i].cvssHighest;
                        iPtocvss2.Add(ip, cvss2);
                    }
                    if (DEBUG_TEST_HEIGHT)
                    {
                        while (iPtocvss2.Count < 20)
                        {
                            iPtocvss2.Add(Guid.NewGuid().ToString(), 1);
                        }
                    }
                    if (DEBUG_TEST_HEIGHT_REPLACEITEMS)
                    {
                        iPtocvss2.Clear();

                        for (int i = 0; i < DEBUG_TEST_HEIGHT_REPLACEITEMCOUNT; i++)
                        {
                            iPtocvss2.Add(Guid.NewGuid().ToString(), 1);
                        }
                    }

                    //Bar chart
                    Dictionary<string, double> data = iPtocvss2.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
                    // Non-modern base is 140, so 25 bars give 140 + 26 + 460 = 626.
                    int height = 140;
                    if (data.Count > 1) height += 26;
                    if (data.Count > 2) height = height + (data.Count - 2) * 20;

                    string graphTitle = IL8N.IL8NHelper._getstring(category, "S13", "Top Highest Risk(" + iPtocvss2.Count.ToString() + ")");
                    string legend1 = IL8N.IL8NHelper._getstring(category, "S14", "(By CVSS Score)");

                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        // null extra settings here, where the modern branch passes the three-flag
                        // settings object.
                        Bitmap image = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDouble(data, graphTitle, legend1, height, new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), null);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Left));
                        image.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap image2 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDoubleBigger(data, graphTitle, legend1, height, false,
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), null);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image2, 640, image2.Height / 3, HorizontalAlignmentType.Left));
                        image2.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap image3 = global::NetworkAssessment.Reports.Util.ChartsAndGraphs.BarChartDoubleBigger(data, graphTitle, legend1, height, true,
                            new global::NetworkAssessment.Reports.Util.ChartSettings(_reportStyle.GetAlphaValue()), null);
                        assessmentDoc.Body.Add(global::NetworkAssessment.Reports.Util.ChartsAndGraphs.GetParagraphFromImageScale(image3, 640, image3.Height / 3, HorizontalAlignmentType.Left));
                        image3.Dispose();
                    }
                }
            }

            // OS and NVT charts are added regardless of haveIssues; each returns without output
            // when it has nothing to count.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // The OS charts get no overwriteTitle and no size reduction from this call.
            AddOsChartsReportModernization(true, assessmentDoc, scans, _reportStyle);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);
            // NVT charts use the theme for their table style, which is why the theme is passed
            // through.
            AddPortChartsReportModernization(theme,true, assessmentDoc, scans, _reportStyle);
        }

        /// <summary>
        /// Host-table overload used by AddSummaryReportModernization: same structure as the
        /// three-argument overload, with different column widths and per-host open ports from
        /// nmapData.TotalPortsCount(), while the totals row still uses totalOpenPorts. It calls
        /// GetTotals first, so it resets the static totals and haveIssues.
        /// </summary>
        public static Table AddSummaryHostsTableReportModernization(bool reportModernizationInUse, Independentsoft.Office.Word.WordDocument assessmentDoc,
            Openvas.OpenVas7.OpenVas7Scan[] scans, bool disableHyperlink = false)
        {
            // Recomputes the totals even when the caller has just done so, which keeps the totals
            // row in step with the scans passed here.
            GetTotals(scans);
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8N.IL8NHelper._getstring(category, "S15", "Host Issue Summary"), "Heading 3");
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Widths sum to 100: 31, 15, 9, 9, 9, 10, 17.
            int[] headerSizes = new int[] { 31, 15, 9, 9, 9, 10, 17 };
            Table table = global::NetworkAssessment.Reports.Util.ReportModernUtil.BasicTableReportModernization(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headers = new Paragraph[7];
            headers[0] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S16", "Host"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[1] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S17", "Open Ports"),
                          HorizontalAlignmentType.Left, true, false, false);
            headers[2] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "High"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[3] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S18", "Med"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[4] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S6", "Low"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[5] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S19", "False"),
                          HorizontalAlignmentType.Center, true, false, false);
            headers[6] = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "Highest CVSS"),
                          HorizontalAlignmentType.Center, true, false, false);
            global::NetworkAssessment.Reports.Util.ReportModernUtil.CreateHeaderRowReportModernization(headers, headerSizes, "center", table, addRow: true, notFixedCell: false,
                tableStyle: global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType, pBPV: null);

            // Counts links created; with links on, scan N targets Toc.2.N in array order.
            int pageNumber = 1;
            double highestOverall = 0;
            // Same per-row logic as the other overload: highlighted link for any high or medium
            // issue, then the optional superscript number.
            foreach (Openvas.OpenVas7.OpenVas7Scan scan in scans)
            {
                if (scan.cvssHighest > highestOverall) highestOverall = scan.cvssHighest;
                string title = scan.ip;
                if (scan.hostname != "") title = title + " (" + scan.hostname + ")";

                //data
                Row row = new Row();
                Cell cell = new Cell();
                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();
                Cell cell4 = new Cell();
                Cell cell5 = new Cell();
                Cell cell6 = new Cell();

                Paragraph tableP = new Paragraph();
                // Low or false-positive issues alone give a normal, non-red link.
                if (scan.totalIssuesHigh > 0 || scan.totalIssuesMedium > 0)
                {
                    if (disableHyperlink)
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Left,
                            false, false, false, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Stop);
                    }
                    else
                    {
                        // Post-increment: the first linked scan targets Toc.2.1.
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraphRedColor("Toc.2." + (pageNumber++).ToString(), title, "",
                            assessmentDoc, category);
                    }
                }
                else
                {
                    if (disableHyperlink)
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(title, HorizontalAlignmentType.Left,
                            false, false, false);
                    }
                    else
                    {
                        tableP = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph("Toc.2." + (pageNumber++).ToString(), title, "",
                            assessmentDoc, category);
                    }
                }

                bool ndaTxt = true;

                // FIND THE NDAID IN THIS SCAN'S NDAIDS LIST, ADD 1, AND THEN PUT IT IN PARENS
                List<string> ndaList = VulnerabilitiesSummaryReport.GetNdaIds(scans);
                // Position of the scan's ID in the shared list plus one; not found gives 0, which
                // is blanked.
                int ndatemp = ndaList.IndexOf(scan.ndaId) + 1;
                string ndaText = ndatemp.ToString() ?? "";
                if (ndatemp == 0)
                {
                    ndaText = "";
                }

                if (!String.IsNullOrEmpty(ndaText))
                {
                    Run ndaSuperscriptRun = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRun(ndaText, false, false, false);
                    ndaSuperscriptRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

                    // Colour copying uses the same element-1 Hyperlink cast and Run casts as the
                    // other overload.
                    if (!disableHyperlink)
                    {
                        if (tableP.Content.Count > 1)
                        {
                            Hyperlink hl = (Hyperlink)tableP.Content[1];
                            if (hl.Content.Count > 0)
                            {
                                Run inner = (Run)hl.Content[0];
                                ndaSuperscriptRun.Color = inner.Color;
                            }
                        }
                    }
                    else
                    {
                        if (tableP.Content.Count > 1)
                        {
                            Run inner = (Run)tableP.Content[1];
                            ndaSuperscriptRun.Color = inner.Color;
                        }
                        else if (tableP.Content.Count > 0)
                        {
                            Run inner = (Run)tableP.Content[0];
                            ndaSuperscriptRun.Color = inner.Color;
                        }
                    }

                    tableP.Add(ndaSuperscriptRun);
                }

                cell.Add(tableP);

                Paragraph highParagraph;
                if (scan.totalIssuesHigh > 0)
                {
                    Run redRunHigh = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesHigh.ToString() ?? "", false, false, false, "red");
                    highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                    highParagraph.Add(redRunHigh);
                }
                else highParagraph = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                cell2.Add(highParagraph);

                Paragraph mediumParagrah;
                if (scan.totalIssuesMedium > 0)
                {
                    Run redRunMedium = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(scan.totalIssuesMedium.ToString() ?? "", false, false, false, "red");

                    mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    mediumParagrah.Add(redRunMedium);
                }
                else mediumParagrah = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                cell3.Add(mediumParagrah);
                cell4.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                cell5.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.totalIssuesFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                // Per-host open ports come from nmapData here, while the totals cell below uses
                // totalOpenPorts built from each scan's totalPorts.
                cell1.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(scan.nmapData.TotalPortsCount().ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
                string toDisplay = scan.cvssHighest.ToString("0.0");
                cell6.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(toDisplay, HorizontalAlignmentType.Right, false, false, false));

                row.Add(cell);
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                row.Add(cell4);
                row.Add(cell5);
                row.Add(cell6);
                global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, row, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

                if (scan.totalIssuesHigh > 0)
                {
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell2, "red");
                }
                if (scan.totalIssuesMedium > 0)
                {
                    global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(cell3, "red");
                }
            }

            //Summary
            Row summaryRow = new Row();
            Cell summaryCell = new Cell();
            Cell summaryCell1 = new Cell();
            Cell summaryCell2 = new Cell();
            Cell summaryCell3 = new Cell();
            Cell summaryCell4 = new Cell();
            Cell summaryCell5 = new Cell();
            Cell summaryCell6 = new Cell();

            // Counts scans, for example "Total: 5".
            string summaryText = IL8N.IL8NHelper._getstring(category, "S21", "Total") + ": " + scans.Length.ToString();

            summaryCell.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(summaryText, HorizontalAlignmentType.Left, false, false, false));
            Paragraph highParagraph0;
            if (totalHigh > 0)
            {
                Run redRunHigh = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(totalHigh.ToString() ?? "", false, false, false, "red");
                highParagraph0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                highParagraph0.Add(redRunHigh);
            }
            else highParagraph0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalHigh.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            summaryCell2.Add(highParagraph0);

            Paragraph mediumParagrah0;
            if (totalMedium > 0)
            {
                Run redRunMedium = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(totalMedium.ToString() ?? "", false, false, false, "red");
                mediumParagrah0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                mediumParagrah0.Add(redRunMedium);
            }
            else mediumParagrah0 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalMedium.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            summaryCell3.Add(mediumParagrah0);
            summaryCell4.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalLow.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            summaryCell5.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalFalsePositive.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            // Totals row open ports come from GetTotals.
            summaryCell1.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(totalOpenPorts.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            string highestCvss1 = highestOverall.ToString("0.0");
            summaryCell6.Add(global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(highestCvss1, HorizontalAlignmentType.Right, false, false, false));

            summaryRow.Add(summaryCell);
            summaryRow.Add(summaryCell1);
            summaryRow.Add(summaryCell2);
            summaryRow.Add(summaryCell3);
            summaryRow.Add(summaryCell4);
            summaryRow.Add(summaryCell5);
            summaryRow.Add(summaryCell6);
            // Unlike the other overload, no font-size reset is applied to the totals row before
            // TableTextSize.
            global::NetworkAssessment.Reports.Util.ReportModernUtil.AddRowToTableReportModernization(table, summaryRow, 1, global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ReportModernizationTableType);

            if (totalHigh > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(summaryCell2, "red");
            }
            if (totalMedium > 0)
            {
                global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ColorCellText(summaryCell3, "red");
            }
            // Text size is applied after all rows, including totals, are in.
            global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }

        /// <summary>
        /// Adds a borderless one-cell shaded table with a bold "Potential False Positives" heading,
        /// an explanation paragraph, a lead-in line and two paragraphs each ending in a blue
        /// hyperlink to an external reference, then an empty paragraph after the table.
        /// </summary>
        public static void AddUnitrendsDisclaimer(WordDocument doc)
        {
            // No borders, so the block shows only as the cell's shading.
            Table line = new Table(Independentsoft.Office.Word.StandardBorderStyle.None);
            Row lineRow = new Row();
            Cell lineCell = new Cell();

                Run redirect = new Run();
                string backportReference = "https://access.redhat.com/security/updates/backporting";
                Text redirect1 = new Text(backportReference);
                redirect.Add(redirect1);
                Independentsoft.Office.Word.Color blue = new Independentsoft.Office.Word.Color();
                blue.SystemColor = System.Drawing.Color.Blue;
                redirect.Color = new RunContentColor(blue);

                // History true asks Word to track the link as visited; the tooltip and target are
                // both the reference text.
                Hyperlink backportRedirect = new Hyperlink()
                {
                    ToolTip = backportReference,
                    History = Independentsoft.Office.ExtendedBoolean.True,
                    Target = backportReference
                };
                backportRedirect.Add(redirect);

                Run redirect2 = new Run();
                string helpReference = "https://helpdesk.vendor.example/hc/en-gb/articles/Vul-Scan-False-Positives-on-Linux-distros-using-Backport-releases";
                Text redirect4 = new Text(helpReference);
                redirect2.Add(redirect4);
                redirect2.Color = new RunContentColor(blue);


                // Second link built the same way, reusing the blue colour object from the first.
                Hyperlink helpDoc = new Hyperlink()
                {
                    ToolTip = helpReference,
                    History = Independentsoft.Office.ExtendedBoolean.True,
                    Target = helpReference
                };
                helpDoc.Add(redirect2);

                // One empty paragraph object is reused as the spacer between the blocks of the
                // cell.
                Paragraph line2 = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                // Bold heading at the top of the cell.
                Paragraph falsePos = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("Potential False Positives", HorizontalAlignmentType.Left, true, false, false);
                Paragraph mainPara = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("This device has been detected as a Unitrends backup appliance running CentOS. CentOS Linux backports " +
                    "security updates from RedHat, which does not change external version identification at this time (also called fingerprinting). As a result, " +
                    "vulnerability scanners cannot detect the backport versions of packages for generic scans. However, Unitrends independently " +
                    "verifies the security of its platform, so it is possible this vulnerability should be marked as a false positive from the VulScan admin console. You can " +
                    "independently validate false positives by accessing the appliance via SSH and checking individual package's backport version.", HorizontalAlignmentType.Left, false, false, false);
                Paragraph learnMore = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("You can learn more about Backporting security updates at the following resources:", HorizontalAlignmentType.Left, false, false, false);
                Paragraph backPortRef = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("RedHat Backporting Security Fixes - ", HorizontalAlignmentType.Left, false, false, false);
                backPortRef.Add(backportRedirect);
                Paragraph helpDocRef = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("VulScan KB Article - ", HorizontalAlignmentType.Left, false, false, false);
                helpDocRef.Add(helpDoc);
                // Cell order: heading, spacer, explanation, spacer, lead-in, spacer, both
                // reference lines, spacer.
                lineCell.Add(falsePos);
                lineCell.Add(line2);
                
                lineCell.Add(mainPara);
                lineCell.Add(line2);
                lineCell.Add(learnMore);
                lineCell.Add(line2);
                lineCell.Add(backPortRef);
                lineCell.Add(helpDocRef);
                lineCell.Add(line2);

                // Background colour of the cell, built from a hex string and applied with a clear
                // shading pattern.
                Independentsoft.Office.Word.Color lightPurple = new Independentsoft.Office.Word.Color(System.Drawing.ColorTranslator.FromHtml("#E7F1FD"));
                ShadingPattern shading = Independentsoft.Office.Word.ShadingPattern.Clear;
                Shading lineCellColor = new Shading(shading);

                lineCellColor.BackgroundColor = lightPurple;

                // Shading is set on the cell after its paragraphs are added.
                lineCell.Shading = lineCellColor;
                lineRow.Add(lineCell);
            line.Add(lineRow);
            // The table is added to the body before the trailing empty paragraph.
            doc.Body.Add(line);
            // Uses OfficeApiUtil for the trailing empty paragraph, as AddNoVulnsFoundWithScanData
            // does.
            OfficeApiUtil.AddEmptyParagraph(doc);
        }
    }
}
