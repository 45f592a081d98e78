/*
 * Builds a Word vulnerabilities summary report from OpenVas7Scan results and hands each finished
 * document to a PageChunkManager. GenerateDocumentBytes and GenerateNoScanDataDocumentBytes store
 * the external or internal title in the static reportName. The generators, SummarySectionOnly and
 * AddNoVulnsFoundWithScanData read that value later, so it must be set first. GenerateDocument
 * sorts the scans and adds headers and a cover page. It then writes a no-findings summary, or
 * groups findings by issue name and passes them to ManagementPlan, which splits them into High,
 * Medium and Low tables built by ManagementPlanTable. Totals, the report name and the style live
 * in static fields shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using OpenVas7 = NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Every member is static and keeps its state in static fields, so each generation run
    /// overwrites haveIssues, the totals, reportName and _reportStyle left by the previous run.
    /// </summary>
    public class VulnerabilitiesSummaryReport2
    {
        /// <summary>
        /// Category passed to every IL8NHelper._getstring lookup, together with a key such as S1
        /// and an English string.
        /// </summary>
        private static string category = "Security Vulnerabilities Summary Report";

        public static byte[] GenerateDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, OpenVas7.OpenVas7Scan[] scans, bool isExternalReportSwitch)
        {
            // The title goes into the static reportName rather than being passed along, because
            // GenerateDocument reads it for headers and the cover, and SummarySectionOnly compares
            // it with the same S1/S2 lookup to choose its wording.
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            else
                reportName = IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            // The stream is handed to GenerateDocument, while the built document itself goes to
            // pcm through SaveChunk.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(pcm, theme, reportStyle, outStream, scans, isExternalReportSwitch);
            return outStream.ToArray();
        }

        public static byte[] GenerateNoScanDataDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, bool isExternalReportSwitch)
        {
            // Same title choice as GenerateDocumentBytes; the no-data generator also depends on
            // reportName being set here.
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            else
                reportName = IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            MemoryStream outStream = new MemoryStream();
            GenerateNoScanDataDocument(pcm, theme, reportStyle, outStream);
            return outStream.ToArray();
        }

        /// <summary>
        /// Builds a cover page and a summary saying no vulnerability data is available. It reads
        /// reportName, which GenerateNoScanDataDocumentBytes sets before calling.
        /// </summary>
        public static void GenerateNoScanDataDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, Stream outStream)
        {
            // Captured so it can be put back after the try block, whether generation finished or
            // an exception was logged.
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Stored in the static field so the other methods of this class work with the same
            // style instance.
            _reportStyle = reportStyle;
            try
            {
                // Portrait is forced before the page size is read from GetPortraitPageSize below.
                _reportStyle.IsLandscape = false;
                var util = new OfficeWordAPIUtil(theme);
                var charting = new ChartsAndGraphs(theme);
                var doc = new WordDocument();

                PageMargins pmLocal = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = pmLocal;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                // Replaces the document's style set before any content is added; later paragraphs
                // refer to styles such as Heading 1 by name.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Padding is assigned on the shared style object ahead of the header call below,
                // which receives that same object.
                _reportStyle.HeaderPadding = 80;
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), reportStyle, theme);

                // Two-line title (category, then report name) stored on the style just before the
                // cover table is added.
                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S4", "Security Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Passes null scans; SummarySectionOnly picks the external, internal or generic
                // sentence from reportName.
                SummarySectionOnly(doc, null, reportName);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "No vulnerability data available."), HorizontalAlignmentType.Left, false, true, false);

                // Stops hiding spelling and grammar marks and records both proofing states as
                // Clean, so Word treats the text as already checked.
                doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                doc.Settings.ProofState = new ProofState()
                {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };
                // Hands the finished document to the chunk manager, then calls its bookmark
                // rewrite with the shared bookmarkidAndTargetDict.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Failures are logged and not rethrown, so callers see no exception, and nothing
                // is saved if the failure comes before SaveChunk.
                ReportLogger.Log("Error generating document: " + e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Main generator. It sorts the scans, adds headers and the cover, then takes one of three
        /// paths: an empty array, no counted issues, or the full management plan.
        /// </summary>
        public static void GenerateDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, Stream outStream, OpenVas7.OpenVas7Scan[] scans, bool isExternalReportSwitch)
        {
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            //Organize scans so they are sorted by IP address
            try
            {
                // Copies into a new list before sorting, so the caller's array keeps its order.
                // From here on, scans is the sorted copy, and that order sets the order of hosts
                // in each Affected Devices list.
                List<OpenVas7.OpenVas7Scan> scanList = new List<OpenVas7.OpenVas7Scan>(scans);
                OpenVas7.OpenVas7ScanComparerByIp comp = new OpenVas7.OpenVas7ScanComparerByIp();
                scanList.Sort(comp);
                scans = scanList.ToArray();

                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                var util = new OfficeWordAPIUtil(theme);
                var charting = new ChartsAndGraphs(theme);
                var doc = new WordDocument();

                PageMargins pmLocal = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = pmLocal;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), reportStyle, theme);

                _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S4", "Security Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);

                // The page break separates the cover from the summary content that follows.
                OfficeWordAPIUtil.AddPageBreak(doc);

                if (scans == null)
                {
                    SummarySectionOnly(doc, scans, reportName);

                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "No vulnerability data available."), HorizontalAlignmentType.Left, false, true, false);

                    doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                    doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                    doc.Settings.ProofState = new ProofState()
                    {
                        GrammaticalCheckingState = ProofStateType.Clean,
                        SpellCheckingState = ProofStateType.Clean
                    };
                    pcm.SaveChunk(doc);
                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                    return;
                }

                // An empty scan array gets the summary plus a no-vulnerabilities line and returns
                // early, before GetTotals and the issue grouping run.
                if (scans.Length < 1)
                {
                    SummarySectionOnly(doc, scans, reportName);

                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "No vulnerabilities detected."), HorizontalAlignmentType.Left, false, true, false);

                    doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                    doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                    doc.Settings.ProofState = new ProofState()
                    {
                        GrammaticalCheckingState = ProofStateType.Clean,
                        SpellCheckingState = ProofStateType.Clean
                    };
                    pcm.SaveChunk(doc);
                    pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
                    return;
                }

                // lstIp maps each trimmed issue name to a comma-joined list of host labels.
                // issueList keeps the first OpenVas7Nvt seen for each name. dictIpUnitrends maps
                // each host label to its scan's isUnitrends flag.
                var lstIp = new Dictionary<string, string>();
                List<OpenVas7.OpenVas7Nvt> issueList = new List<OpenVas7.OpenVas7Nvt>();
                Dictionary<string, bool> dictIpUnitrends = new Dictionary<string, bool>();
                String currentIPS = String.Empty;
                String currentIPSList = String.Empty;
                
                // Fills the static totals and haveIssues from every scan; haveIssues chooses
                // between the management plan and the plain listing of scanned IPs.
                GetTotals(scans);

                if (haveIssues)
                {
                    foreach (var scan in scans)
                    {//Organize all detected issues by the hosts they occur on

                        currentIPS = scan.ip.Trim();
                        if (!string.IsNullOrEmpty(scan.hostname))
                            currentIPS = currentIPS + "(" + scan.hostname.Trim() + ")";
                        // The first scan with a given label sets its flag; later scans with the
                        // same label don't change it.
                        if (!dictIpUnitrends.ContainsKey(currentIPS))
                        {
                            dictIpUnitrends.Add(currentIPS, scan.isUnitrends);
                        }

                        foreach (var nvt in scan.nvtList)
                        {
                            if (!lstIp.ContainsKey(nvt.nvtName.Trim()))
                            {
                                if (!string.IsNullOrEmpty(scan.ndaId))
                                {
                                    lstIp.Add(nvt.nvtName.Trim(), currentIPS + "@" + scan.ndaId);
                                }
                                else
                                {
                                    lstIp.Add(nvt.nvtName.Trim(), currentIPS);
                                }
                            }
                            else
                            {
                                currentIPSList = lstIp[nvt.nvtName.Trim()];
                                if (!currentIPSList.Contains(currentIPS.Trim()))
                                {
                                    if (!string.IsNullOrEmpty(scan.ndaId))
                                    {
                                        currentIPSList = currentIPSList + ", " + currentIPS + "@" + scan.ndaId;
                                    } else
                                    {
                                        currentIPSList = currentIPSList + ", " + currentIPS;
                                    }

                                    lstIp[nvt.nvtName.Trim()] = currentIPSList;
                                }
                            }

                            // Only the first OpenVas7Nvt object for each trimmed name is kept, so
                            // its resultList supplies the CVSS, summary and solution shown for
                            // that issue.
                            var nvtExists = issueList.Any(item => item.nvtName.Trim() == nvt.nvtName.Trim());
                            if (!nvtExists)
                                issueList.Add(nvt);
                        }
                    }
                    // doc is passed by reference, so any document assigned inside the table
                    // helpers flows back here and is the one saved below.
                    ManagementPlan(pcm, ref doc, issueList, lstIp, isExternalReportSwitch, scans, dictIpUnitrends);
                }
                else
                {
                    // No counted issues: the heading is written without the generic scan sentence,
                    // because the IP listing that follows adds its own.
                    SummarySectionOnlyWithoutScanPerformedText(doc, scans, reportName);

                    AddNoVulnsFoundWithScanData(doc, scans, reportStyle, reportName);
                }

                // Both the no-issues path and the management-plan path end with the same save and
                // bookmark call.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Logged and not rethrown, as in the no-data generator; the culture is still
                // restored afterwards.
                ReportLogger.Log("Error generating document: " + e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the no-issues sentence, preceded by an external or internal scan sentence when
        /// reportName matches the S1 or S2 title. It then lists each scanned IP with its formatted
        /// run time.
        /// </summary>
        public static void AddNoVulnsFoundWithScanData(WordDocument doc, OpenVas7.OpenVas7Scan[] scans, IReportStyle reportStyle, string reportName)
        {
            Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "No issues were identified during the scan."), HorizontalAlignmentType.Left, false, false, false);
            // The comparison is against the localized lookup result, so it matches only when
            // reportName came from the same lookup, as in the Bytes entry points; any other name
            // falls through to the bare sentence.
            if (reportName.Equals(IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph paraScan = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "An External Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paraScan);
                doc.Body.Add(p);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph paraScan = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "An Internal Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(paraScan);
                doc.Body.Add(p);
            }
            else
            {//If all else fails
                doc.Body.Add(p);
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            Paragraph paragraphIpAddresses =
                    OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S19", "IP Addresses Scanned"),
                        HorizontalAlignmentType.Left, true, false, false);
            doc.Body.Add(paragraphIpAddresses);
            // Null scans and scans with an empty ip add no line.
            foreach (OpenVas7.OpenVas7Scan scanNew in scans)
            {
                if (scanNew != null)
                {
                    if (!String.IsNullOrEmpty(scanNew.ip))
                    {
                        string formattedDate = "";
                        // runDate is converted to text with the current culture and reformatted by
                        // the report style. If either step throws, formattedDate stays empty and
                        // the line shows only the IP.
                        try
                        {
                            DateTime runDate = scanNew.runDate;
                            formattedDate = reportStyle.GetDateFormattedWithTime(runDate.ToString());
                        }
                        catch (Exception e)
                        {
                            //if it fails, use default formattedDate which will be ""
                        }
                        if (formattedDate.Length > 0)
                        {
                            Paragraph paragraphIpAddress =
                                OfficeWordAPIUtil.CreateParagraph(
                                    scanNew.ip + IL8NHelper._getstring(category, "S20", " at ") + formattedDate,
                                    HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(paragraphIpAddress);
                        }
                        else
                        {
                            Paragraph paragraphIpAddress =
                                OfficeWordAPIUtil.CreateParagraph(
                                    "" + scanNew.ip,
                                    HorizontalAlignmentType.Left, false, false, false);
                            doc.Body.Add(paragraphIpAddress);
                        }
                    }
                }
            }
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Adds a bookmark named from the localized Summary text plus .1 (e.g. Summary.1), a
        /// Heading 1 titled Summary, and one sentence chosen by reportName: external, internal, or
        /// generic when neither title matches.
        /// </summary>
        public static void SummarySectionOnly(WordDocument doc, OpenVas7.OpenVas7Scan[] scans, string reportName)
        {
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "Summary") + "." + 1, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            if (reportName.Equals(IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "An External Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(p);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "An Internal Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(p);
            }
            else
            {//If all else fails
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "A Vulnerability Scan was performed."), HorizontalAlignmentType.Left, false, false, false);
                doc.Body.Add(p);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Same bookmark and heading as SummarySectionOnly but without any scan sentence, for
        /// callers that write their own.
        /// </summary>
        public static void SummarySectionOnlyWithoutScanPerformedText(WordDocument doc, OpenVas7.OpenVas7Scan[] scans, string reportName)
        {
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "Summary") + "." + 1, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        public static int id = 1;

        /// <summary>
        /// Resets and re-adds the static totals over all scans. totalHosts counts scans, so two
        /// scans of one IP count as two. An empty array leaves every total at 0 and haveIssues
        /// false.
        /// </summary>
        public static void GetTotals(OpenVas7.OpenVas7Scan[] scans)
        {
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;
            foreach (OpenVas7.OpenVas7Scan scan in scans)
            {
                totalHigh += scan.totalIssuesHigh;
                totalMedium += scan.totalIssuesMedium;
                totalLow += scan.totalIssuesLow;
                totalFalsePositive += scan.totalIssuesFalsePositive;
                totalHosts++;
                totalOpenPorts += scan.totalPorts;
            }
            // False positives alone set haveIssues. Example: high 0, medium 0, low 0 and false
            // positive 2 gives true, which sends GenerateDocument into ManagementPlan.
            if ((totalHigh > 0 || totalLow > 0 || totalMedium > 0) || totalFalsePositive > 0)
            {
                haveIssues = true;
            }
            else
            {
                haveIssues = false;
            }
        }

        /// <summary>
        /// Shared styling values; the Word Color fields wrap System.Drawing colors for the
        /// Independentsoft API.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();
        public static string _defaultFontName = "Calibri";
        public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Color _black = new Color(System.Drawing.Color.Black);
        public static Color hyperLinkColor = new Color("Blue");
        public static int _spacesBetweenSections = 3;
        /// <summary>
        /// Results of the most recent GetTotals call, overwritten on every run.
        /// </summary>
        public static bool haveIssues = false;
        public static int totalOpenPorts = 0;
        public static int totalHigh = 0;
        public static int totalMedium = 0;
        public static int totalLow = 0;
        public static int totalFalsePositive = 0;
        public static int totalHosts = 0;
        public static System.Drawing.Color _customRed = System.Drawing.Color.FromArgb(226, 41, 38);
        public static System.Drawing.Color _customGreen = System.Drawing.Color.FromArgb(8, 117, 67);
        public static System.Drawing.Color _customYellow = System.Drawing.Color.FromArgb(232, 223, 94);
        /// <summary>
        /// Set by the Bytes entry points and read for headers, the cover and the summary wording;
        /// it must hold the S1 or S2 title for the external or internal sentences to appear.
        /// </summary>
        public static string reportName = "";
        /// <summary>
        /// Handed to the chunk manager's bookmark rewrite after every save.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        /// <summary>
        /// Assigned at the start of each generator and used for page size, headers and the cover
        /// table.
        /// </summary>
        private static IReportStyle _reportStyle = null;

        /// <summary>
        /// Builds one two-column table (widths 10 and 90) for a bucket of issues, ordered by
        /// descending CVSS of each issue's first result.
        /// </summary>
        private static void ManagementPlanTable(PageChunkManager pcm, ref WordDocument doc, List<OpenVas7.OpenVas7Nvt> issueList, Dictionary<string, string> lstIp, List<string> ndaIds, Dictionary<string, bool> dictIpUnitrends)
        {
            Dictionary<OpenVas7.OpenVas7Nvt, double> nvtDictionaryCvssRating = new Dictionary<OpenVas7.OpenVas7Nvt, double>();
            String nvtSummary = String.Empty;
            String nvtSolution = String.Empty;
            String ipAddresses = String.Empty;

            // Issues whose first result is null are left out. An issue object already in the
            // dictionary is added only once, because ManagementPlan can put the same object in a
            // bucket several times.
            foreach (var issue in issueList)
            {
                if (issue.resultList[0] != null)
                {
                    if (!nvtDictionaryCvssRating.ContainsKey(issue))
                    {
                        nvtDictionaryCvssRating.Add(issue, (double)issue.resultList[0].cvss);
                    }
                }
            }
            // Sorted ascending by CVSS and then reversed, so the highest comes first; 7.0, 9.8,
            // 7.5 becomes 9.8, 7.5, 7.0. List.Sort is unstable, so issues with equal scores have
            // no fixed order.
            List<KeyValuePair<OpenVas7.OpenVas7Nvt, double>> sortedDictionary = nvtDictionaryCvssRating.ToList();
            sortedDictionary.Sort((
                delegate (KeyValuePair<OpenVas7.OpenVas7Nvt, double> firstPair,
                                KeyValuePair<OpenVas7.OpenVas7Nvt, double> nextPair)
                {
                    return firstPair.Value.CompareTo(nextPair.Value);
                }
            ));
            sortedDictionary.Reverse();
            
            Table tableIssues = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] intarrayHeaderColumnWidthForIssues = { 10, 90 };
            // The header row uses the CVSS and Recommendation labels with the same widths that
            // every data row uses.
            Paragraph paraThreatEnum =
                    OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "CVSS"), HorizontalAlignmentType.Center, true, false, false);
            Paragraph paraThreatDesc = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Recommendation"), HorizontalAlignmentType.Left, true, false, false);
            Paragraph[] paraArrayHeaderVulnerabilities = {
               paraThreatEnum,
               paraThreatDesc
            };
            ReportModernUtil.CreateHeaderRowReportModernization(paraArrayHeaderVulnerabilities, intarrayHeaderColumnWidthForIssues, "", tableIssues, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            foreach (KeyValuePair<OpenVas7.OpenVas7Nvt, double> pair in sortedDictionary)
            {
                Paragraph paraCell1 =
                        OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
                // The CVSS is printed with the default double-to-string conversion, so the decimal
                // separator follows the current thread culture. The run is bold and enlarged with
                // size argument 28.
                Run runCell1 = OfficeWordAPIUtil.CreateRun("" + pair.Value, true, false, false);
                runCell1 = OfficeWordAPIUtil.ChangeRunFont(runCell1, 28,true);
                paraCell1.Add(runCell1);

                Paragraph paraCell2 = new Paragraph();
                nvtSummary = String.Empty;
                nvtSolution = String.Empty;
                ipAddresses = String.Empty;

                var foundIssue = pair.Key;
                if (foundIssue != null)
                {
                    Run run = OfficeWordAPIUtil.CreateRun(foundIssue.nvtName, true, false, false);
                    // One break run is created and added several times to place the line breaks
                    // between the name, labels and texts.
                    Run runBreak = new Run();
                    runBreak.Add(new Break());
                    paraCell2.Add(run);
                    paraCell2.Add(runBreak);
                    paraCell2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Summary"), true, false, false));
                    paraCell2.Add(runBreak);
                    // Newline-plus-space pairs are removed before lone newlines, which joins
                    // wrapped lines without their indent; "a\n b" becomes "ab". If trimming or
                    // replacing throws on a missing summary or solution, the exception is ignored
                    // and any text not yet set stays empty.
                    try
                    {
                        if (foundIssue.resultList[0] != null)
                        {
                            nvtSummary = foundIssue.resultList[0].summary.Trim().Replace("\n ", "").Replace("\n", "");
                            nvtSolution = foundIssue.resultList[0].solution.Trim().Replace("\n ", "").Replace("\n", "");
                        }
                    }
                    catch (Exception ex)
                    { }
                    // Reads the joined host list that GenerateDocument built for this issue name.
                    if (lstIp[foundIssue.nvtName.Trim()] != null)
                        ipAddresses = lstIp[foundIssue.nvtName.Trim()];
                    paraCell2.Add(OfficeWordAPIUtil.CreateRun(nvtSummary, false, false, false));
                    paraCell2.Add(runBreak);
                    paraCell2.Add(runBreak);
                    paraCell2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S13", "Solution"), true, false, false));
                    paraCell2.Add(runBreak);
                    paraCell2.Add(OfficeWordAPIUtil.CreateRun(nvtSolution, false, false, false));
                    paraCell2.Add(runBreak);
                    paraCell2.Add(runBreak);
                    paraCell2.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14", "Affected Devices"), true, false, false));
                    paraCell2.Add(runBreak);
                    // When ndaIds exist, each host label is written separately so it can be
                    // highlighted and tagged with a superscript matching the numbered list written
                    // by ManagementPlan.
                    if (ndaIds.Count > 0)
                    {
                        string[] ipAddressesNodes = ipAddresses.Split(new string[] { ", " }, StringSplitOptions.None);
                        for (int i = 0; i < ipAddressesNodes.Length; i++)
                        {
                            string ipAddress = ipAddressesNodes[i];
                            string[] ipAndNda = ipAddress.Split('@');
                            string justIp = ipAndNda[0];
                            var ipAddressRun = OfficeWordAPIUtil.CreateRun(justIp, false, false, false);
                            // The label is looked up in dictIpUnitrends, whose keys were built the
                            // same way in GenerateDocument; a true flag highlights it in yellow.
                            if (dictIpUnitrends != null && dictIpUnitrends[justIp] == true)
                            {
                                ipAddressRun.HighlightColor = HighlightColor.Yellow;
                            }
                            paraCell2.Add(ipAddressRun);
                            string nda = "";
                            if (ipAndNda.Length > 1)
                            {
                                nda = ipAndNda[1];
                                int index = ndaIds.IndexOf(nda) + 1;
                                string indexText = index.ToString() ?? "";
                                if (index == 0)
                                {
                                    indexText = "";
                                }
                                var ndaRun = OfficeWordAPIUtil.CreateRun(indexText, false, false, false);
                                ndaRun.VerticalAlignment = VerticalAlignment.Superscript;
                                paraCell2.Add(ndaRun);
                            }
                            // Separators go between labels only, not after the last one.
                            if (i != ipAddressesNodes.Length - 1)
                            {
                                paraCell2.Add(OfficeWordAPIUtil.CreateRun(", ", false, false, false));
                            }
                        }
                    }
                    else
                    {
                        // Without ndaIds, the joined host string is written as a single run.
                        paraCell2.Add(OfficeWordAPIUtil.CreateRun(ipAddresses, false, false, false));
                    }
                    paraCell2.Add(runBreak);
                }

                Paragraph[] paraArrayDetailsRow = {
                  paraCell1,
                  paraCell2,
               };
                ReportModernUtil.CreateRowReportModernization(paraArrayDetailsRow, intarrayHeaderColumnWidthForIssues, tableIssues, "", 1);
            }
            // Each issue added one row. The finished table goes through
            // docBodyAddTableMultiOrSingle with pcm, and doc is passed by reference so the caller
            // sees any document that helper assigns.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, tableIssues);
        }

        /// <summary>
        /// Writes the heading and introduction, the numbered ndaId list, and the notice when any
        /// host is flagged. It then adds a risk header and a ManagementPlanTable for each non-empty
        /// bucket, in High, Medium, Low order.
        /// </summary>
        public static void ManagementPlan(PageChunkManager pcm, ref WordDocument doc, List<OpenVas7.OpenVas7Nvt> issueList, Dictionary<string, string> lstIps, bool isExternalReportSwitch, OpenVas7.OpenVas7Scan[] scans, Dictionary<string, bool> dictIpUnitrends)
        {
            string title = IL8NHelper._getstring(category, "S26", "Internal Network Vulnerabilities Summary");
            if (isExternalReportSwitch)
            {
                title = IL8NHelper._getstring(category, "S25", "External Network Vulnerabilities Summary");
            }
            OfficeWordAPIUtil.AddParagraphStyle(doc, title, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "This report ranks individual issues based upon their CVSS while providing guidance on which issues to address by priority. To mitigate global risk and improve the health of the network, address issues with higher CVSS first."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The numbers written here, starting at 1, are the same ones ManagementPlanTable
            // prints as superscripts through ndaIds.IndexOf plus 1.
            List<string> ndaIds = VulnerabilitiesSummaryReport.GetNdaIds(scans);
            if (ndaIds.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, VulnerabilitiesSummaryReport.appliancesUsedText(), HorizontalAlignmentType.Left, false, false, false);
                for (var i = 0; i < ndaIds.Count; i++)
                {
                    var pairNum = i + 1;
                    OfficeWordAPIUtil.AddParagraph(doc, (pairNum.ToString() + ". " + ndaIds[i]), HorizontalAlignmentType.Left, false, false, false);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Stops at the first true flag; a single flagged host is enough to add the notice
            // once, before the tables.
            bool includesUnitrendsScan = false;
            foreach (var val in dictIpUnitrends.Values)
            {
                if (val)
                {
                    includesUnitrendsScan = true;
                }
                if (includesUnitrendsScan) break;
            }
            if (includesUnitrendsScan)
            {
                AddUnitrendsDisclaimer(doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            List<OpenVas7.OpenVas7Nvt> issuesHigh = new List<OpenVas7.OpenVas7Nvt>();
            List<OpenVas7.OpenVas7Nvt> issuesMedium = new List<OpenVas7.OpenVas7Nvt>();
            List<OpenVas7.OpenVas7Nvt> issuesLow = new List<OpenVas7.OpenVas7Nvt>();

            // Issues are bucketed by every result, not just the first: CVSS 7 or more is High, 4
            // up to 7 is Medium, above 0 is Low, and 0 or less adds nothing. An issue with results
            // 8.1 and 5.0 lands in both High and Medium, yet each row shows the first result's
            // CVSS.
            foreach (var nvt in issueList)
            {
                foreach (var res in nvt.resultList)
                {
                    if (res.cvss >= 7)
                    {
                        issuesHigh.Add(nvt);
                    }
                    else if (res.cvss >= 4)
                    {
                        issuesMedium.Add(nvt);
                    }
                    else if (res.cvss > 0)
                    {
                        issuesLow.Add(nvt);
                    }
                }
            }
            int[] arrayIssuesHeaderColumnWidth = { 100 };
            // Each non-empty bucket gets a header table from RiskTableHeaders, spacing and then
            // its detail table; an empty bucket produces nothing.
            if (issuesHigh.Count > 0)
            {
                Table tableHigh = OfficeWordAPIUtil.RiskTableHeaders("High");
                doc.Body.Add(tableHigh);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issuesHigh, lstIps, ndaIds, dictIpUnitrends);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issuesMedium.Count > 0)
            {
                Table tableMedium =
                    OfficeWordAPIUtil.RiskTableHeaders("Medium");
                doc.Body.Add(tableMedium);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issuesMedium, lstIps, ndaIds, dictIpUnitrends);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            if (issuesLow.Count > 0)
            {
                Table tableLow = OfficeWordAPIUtil.RiskTableHeaders("Low");
                doc.Body.Add(tableLow);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issuesLow, lstIps, ndaIds, dictIpUnitrends);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Appends a one-cell table with a thin outset border and a light blue fill. The cell holds
        /// a potential-false-positives notice and two blue hyperlinks, and an empty paragraph
        /// follows the table.
        /// </summary>
        public static void AddUnitrendsDisclaimer(WordDocument doc)
        {
            Table table = new Table(StandardBorderStyle.OutsetThin);
            Row row = new Row();
            Cell cell = new Cell();

            // Each link string is used as the visible text, the tooltip and the target; both link
            // runs share the same blue Color object.
            Run hyperLinkRun1 = new Run();
            var linkText1 = "https://access.redhat.com/security/updates/backporting";
            Text text = new Text(linkText1);
            hyperLinkRun1.Add(text);
            Color linkColor = new Color();
            linkColor.SystemColor = System.Drawing.Color.Blue;
            hyperLinkRun1.Color = new RunContentColor(linkColor);
            Independentsoft.Office.Word.Hyperlink doclHyper2 = new Independentsoft.Office.Word.Hyperlink()
            {

                ToolTip = linkText1,
                History = ExtendedBoolean.True,
                Target = linkText1
            };
            doclHyper2.Add(hyperLinkRun1);

            Run hyperLinkRun2 = new Run();

            var linkText2 = "https://helpdesk.vendor.example/hc/en-gb/articles/5288222740753-Vul-Scan-False-Positives-on-Linux-distros-using-Backport-releases";
            Text textv2 = new Text(linkText2);
            hyperLinkRun2.Add(textv2);
            hyperLinkRun2.Color = new RunContentColor(linkColor);
            Independentsoft.Office.Word.Hyperlink doclHyper3 = new Independentsoft.Office.Word.Hyperlink()
            {
                ToolTip = linkText2,
                History = ExtendedBoolean.True,
                Target = linkText2
            };
            doclHyper3.Add(hyperLinkRun2);

            // This one empty paragraph object is added to the cell several times to leave blank
            // lines between blocks.
            Paragraph pOffsetParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            Paragraph pHeader = OfficeWordAPIUtil.CreateParagraph("Potential False Positives", HorizontalAlignmentType.Left, true, false, false);
            Paragraph pInstructions = OfficeWordAPIUtil.CreateParagraph("The highlighted devices have been detected as Unitrends backup appliances running CentOS. CentOS Linux backports security updates from RedHat, which does not change external version identification at this time (also called fingerprinting). As a result, vulnerability scanners cannot detect the backport versions of packages for generic scans. However, Unitrends independently verifies the security of its platform, so it is possible this vulnerability should be marked as a false positive from the VulScan admin console. You can independently validate false positives by accessing the appliance via SSH and checking individual package's backport version.", HorizontalAlignmentType.Left, false, false, false);
            Paragraph pOssAssessmentsInstructions = OfficeWordAPIUtil.CreateParagraph("You can learn more about Backporting security updates at the following resources:", HorizontalAlignmentType.Left, false, false, false);
            Paragraph pHyperLink1 = OfficeWordAPIUtil.CreateParagraph("RedHat Backporting Security Fixes - ", HorizontalAlignmentType.Left, false, false, false);
            pHyperLink1.Add(doclHyper2);
            Paragraph pHyperLink2 = OfficeWordAPIUtil.CreateParagraph("VulScan KB Article - ", HorizontalAlignmentType.Left, false, false, false);
            pHyperLink2.Add(doclHyper3);

            cell.Add(pHeader);
            cell.Add(pOffsetParagraph);
            cell.Add(pInstructions);
            cell.Add(pOffsetParagraph);
            cell.Add(pOssAssessmentsInstructions);
            cell.Add(pOffsetParagraph);
            cell.Add(pHyperLink1);
            cell.Add(pHyperLink2);
            cell.Add(pOffsetParagraph);
            // The shading pattern is None, so the cell's fill comes only from the background color
            // parsed from the HTML hex string.
            Color backgroundColor = new Color(ColorTranslator.FromHtml("#E7F1FD"));
            ShadingPattern cellShadingPattern = ShadingPattern.None;

            var cellshading = new Shading(cellShadingPattern);
            cellshading.BackgroundColor = backgroundColor;
            cell.Shading = cellshading;
            row.Add(cell);
            table.Add(row);
            doc.Body.Add(table);
            OfficeApiUtil.AddEmptyParagraph(doc);
        }
    }
}
