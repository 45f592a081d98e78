/*
 * Builds a Word vulnerability summary report from OpenVAS scan results. GenerateDocumentBytes and
 * GenerateNoScanDataDocumentBytes set the shared reportName first, then call GenerateDocument or
 * GenerateNoScanDataDocument, which add a cover page and choose among three outcomes: no data, no
 * findings, or findings. When there are findings, scans are sorted by IP, and GetTotals fills the
 * static counters and the haveIssues flag. The loop then merges findings by trimmed name into an
 * issue list and a name-to-hosts map, and ManagementPlan splits them into High, Medium and Low
 * bands, each rendered by ManagementPlanTable in descending CVSS order. All state lives in static
 * fields, so each run overwrites the previous one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using System.IO;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System.Globalization;
using OfficeUtils = Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util;

using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Stateless apart from its static fields; every method is static, and the totals, haveIssues,
    /// reportName and _reportStyle carry values from one method to the next within a run.
    /// </summary>
    public class VulnerabilitiesSummaryReport
    {

        /// <summary>
        /// Static lookup from a string key to a drawing colour; nothing in this class reads or
        /// writes it.
        /// </summary>
        public static Dictionary<string, System.Drawing.Color> osColors = new Dictionary<string, System.Drawing.Color>();
        public static int id = 1;
        /// <summary>
        /// Category key passed to every IL8NHelper._getstring call here, so all localized strings
        /// in this report are looked up under this one category.
        /// </summary>
        public const string category = "Security Vulnerabilities Summary Report";


        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;
        /// <summary>
        /// Set by GetTotals; GenerateDocument reads it right after calling GetTotals to choose
        /// between the findings path and the no-issues path.
        /// </summary>
        public static bool haveIssues = false;

        /// <summary>
        /// The six totals below are reset to zero and recomputed by each GetTotals call, so they
        /// reflect only the most recent scan set.
        /// </summary>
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
        /// Assigned at the start of each Generate method and then used only by that run, so a call
        /// must not rely on a style set by an earlier call.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Set by the two Bytes entry points before generation; SummarySectionOnly and
        /// AddNoVulnsFoundWithScanData compare it against the localized external and internal
        /// titles to choose their wording.
        /// </summary>
        public static string reportName = "";
        public const bool INSPECTOR2_OUTPUT_ENABLED = true;

        /// <summary>
        /// Passed unchanged to OverWriteFirstDocxWithCorrectOtherFileBookmarks at the end of every
        /// generation path; this class never adds entries to it.
        /// </summary>
        public static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

        /// <summary>
        /// Heading printed above the numbered appliance list in ManagementPlan, provided at least
        /// one scan carries an ndaId.
        /// </summary>
        public static string appliancesUsedText()
        {
            return IL8NHelper._getstring(category, "S27", "Appliances Used:");
        }
        public static string scannedByText()
        {
            return IL8NHelper._getstring(category, "S28", "scanned by ");
        }
        public static string ScannedByCapsText()
        {
            return IL8NHelper._getstring(category, "S29", "Scanned By");
        }

        /// <summary>
        /// Chooses the localized external or internal title and stores it in reportName before
        /// calling GenerateDocument, because the headers, cover and summary wording all read that
        /// static field.
        /// </summary>
        public static byte[] GenerateDocumentBytes(PageChunkManager pcm, NetworkAssessment.Reports.Customization.ReportTheme theme, IReportStyle reportStyle, OpenVas7Scan[] scans, bool isExternalReportSwitch)
        {
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            else
                reportName = IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");

            // The stream is handed to GenerateDocument, and its contents are returned as a byte
            // array once generation finishes.
            MemoryStream outStream = new MemoryStream();
            GenerateDocument(pcm, theme, reportStyle, outStream, scans, isExternalReportSwitch);
            return outStream.ToArray();
        }
        /// <summary>
        /// Same title selection as GenerateDocumentBytes, followed by the document variant that has
        /// no scans at all.
        /// </summary>
        public static byte[] GenerateNoScanDataDocumentBytes(PageChunkManager pcm, NetworkAssessment.Reports.Customization.ReportTheme theme, IReportStyle reportStyle, bool isExternalReportSwitch)
        {
            if (isExternalReportSwitch)
                reportName = IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");
            else
                reportName = IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT");

            MemoryStream outStream = new MemoryStream();
            GenerateNoScanDataDocument(pcm, theme, reportStyle, outStream);
            return outStream.ToArray();
        }
      
        /// <summary>
        /// Writes a cover page, a Summary heading and a single "No vulnerability data available."
        /// line. The steps match the scans == null branch of GenerateDocument.
        /// </summary>
        public static void GenerateNoScanDataDocument(
            PageChunkManager pcm
            , NetworkAssessment.Reports.Customization.ReportTheme theme
            , IReportStyle reportStyle
            , Stream outStream)
        {
            // Save the previous culture, so that it can be restored later on
            CultureInfo previousCult = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;


            try
            {
                // Forces portrait layout on the shared style object before the section size is
                // taken from GetPortraitPageSize.
                _reportStyle.IsLandscape = false;
                OfficeWordAPIUtil officeAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins pageMargins = Reports.Util.OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;

                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = Reports.Util.OfficeWordAPIUtil.CreateStyles();
                // Header padding is set before SetHeadersAndFooters, which comes next and may
                // depend on it.
                reportStyle.HeaderPadding = 80;

                reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

                // Two-line report name for the cover, the localized "Security Assessment" followed
                // by the external or internal title.
                reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S4", "Security Assessment"), reportName };


                reportStyle.AddCoverTable(doc);

                Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);



                // Passing null for scans is acceptable here because SummarySectionOnly reads only
                // reportName and the document.
                SummarySectionOnly(doc, null, reportName);
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "No vulnerability data available."), HorizontalAlignmentType.Justify, false, true, false);

                // Disables hiding of spelling and grammar marks and records both proofing states
                // as Clean in the document settings.
                doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                doc.Settings.HideSpellingErrors = ExtendedBoolean.False;

                doc.Settings.ProofState = new ProofState()
                {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };


                // Every successful path ends with these two calls in the same order: SaveChunk on
                // the finished document, then the bookmark rewrite with the shared dictionary.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }

            // restore the original culture
            System.Threading.Thread.CurrentThread.CurrentCulture = previousCult;
        }


        /// <summary>
        /// Main path. It sorts the scans by IP, handles null and empty input, computes totals, and
        /// then writes either the ranked findings or a list of scanned hosts with no issues.
        /// </summary>
        public static void GenerateDocument(
            PageChunkManager pcm
            , NetworkAssessment.Reports.Customization.ReportTheme theme
            , IReportStyle reportStyle
            , Stream outStream
            , OpenVas7Scan[] scans
            , bool isExternalReportSwitch)
        {
            // Save the previous culture, so that it can be restored later on
            CultureInfo previousCult = System.Threading.Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            try
            {
                // Sorting a copy and reassigning it puts hosts in the order defined by
                // OpenVas7ScanComparerByIp. That order decides the sequence of hosts inside each
                // finding's device list and the numbering of appliances in GetNdaIds.
                if (scans != null)
                {
                    List<OpenVas7Scan> listScans = new List<OpenVas7Scan>(scans);
                    OpenVas7ScanComparerByIp comparer = new OpenVas7ScanComparerByIp();
                    listScans.Sort(comparer);
                    scans = listScans.ToArray();
                }

                _reportStyle.IsLandscape = false;

                reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil officeAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins pageMargins = Reports.Util.OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;

                section.PageSize = reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = Reports.Util.OfficeWordAPIUtil.CreateStyles();
                reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

                reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S4", "Security Assessment"), reportName };


                reportStyle.AddCoverTable(doc);

                Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);
                
                // Null scans mean no data was available. The output is the summary and "No
                // vulnerability data available.", and the method returns early without computing
                // totals.
                if (scans == null)
                {
                    SummarySectionOnly(doc, scans, reportName);
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "No vulnerability data available."), HorizontalAlignmentType.Justify, false, true, false);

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

                // An empty array is treated as a scan that found nothing, shown as "No
                // vulnerabilities detected.", unlike the null case above.
                if (scans.Length < 1)
                {
                    SummarySectionOnly(doc, scans, reportName);
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "No vulnerabilities detected."), HorizontalAlignmentType.Justify, false, true, false);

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

                // Maps each trimmed finding name to a ", "-separated string of the hosts that
                // reported it. ManagementPlanTable splits this string again to build the Affected
                // Devices line.
                Dictionary<string, string> lstIp = new Dictionary<string, string>();
                // Holds one finding object per distinct trimmed name, the first one met in IP
                // order, so its resultList (and therefore its CVSS, summary and solution) comes
                // from that first host.
                List<OpenVas7Nvt> issueList = new List<OpenVas7Nvt>();


                string ipadd = string.Empty;
                string ipadlist = string.Empty;

                GetTotals(scans);

                // haveIssues counts low, medium, high and false-positive totals, so a scan set
                // with only false positives still takes this branch.
                if (haveIssues)
                {
                    foreach (OpenVas7Scan scan in scans)
                    {
                        ipadd = scan.ip.Trim();
                        if (!string.IsNullOrEmpty(scan.hostname))
                            ipadd = ipadd + "(" + scan.hostname.Trim() + ")";

                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            if (!lstIp.ContainsKey(nvt.nvtName.Trim()))
                            {
                                if (!string.IsNullOrEmpty(scan.ndaId))
                                {
                                    lstIp.Add(nvt.nvtName.Trim(), ipadd + "@" + scan.ndaId);
                                }
                                else
                                {
                                    lstIp.Add(nvt.nvtName.Trim(), ipadd);
                                }
                            }
                            else
                            {
                                ipadlist = lstIp[nvt.nvtName.Trim()];
                                if (!ipadlist.Contains(ipadd.Trim()))
                                {
                                    if (!string.IsNullOrEmpty(scan.ndaId))
                                    {
                                        ipadlist = ipadlist + ", " + ipadd + "@" + scan.ndaId;
                                    }
                                    else
                                    {
                                        ipadlist = ipadlist + ", " + ipadd;
                                    }
                                    lstIp[nvt.nvtName.Trim()] = ipadlist;   // update it in dictionary if already exists
                                }
                            }

                            // Linear search by trimmed name keeps issueList free of duplicate
                            // names, even when many hosts report the same finding.
                            var list = issueList.Any(item => item.nvtName.Trim() == nvt.nvtName.Trim());
                            if (!list)
                                issueList.Add(nvt);
                        }

                    }

                    // doc is passed by ref because table insertion through the page chunk manager
                    // may replace the document instance.
                    ManagementPlan(pcm, ref doc, issueList, lstIp, isExternalReportSwitch, scans);
                }
                else
                {
                    // Findings are absent here but scans exist, so the summary heading is written
                    // without the generic "scan was performed" sentence, and
                    // AddNoVulnsFoundWithScanData supplies the wording and host list instead.
                    SummarySectionOnlyWithoutScanPerformedText(doc, scans, reportName);
                    AddNoVulnsFoundWithScanData(doc, scans, reportStyle, reportName);
                }


                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }

            // restore the original culture
            System.Threading.Thread.CurrentThread.CurrentCulture = previousCult;
        }


        /// <summary>
        /// Writes a "scan was performed on the IP addresses below" sentence chosen from reportName,
        /// then "No issues were identified", then an "IP Addresses Scanned" heading with one line
        /// per scan.
        /// </summary>
        public static void AddNoVulnsFoundWithScanData(WordDocument doc, OpenVas7Scan[] scans, IReportStyle reportStyle, string reportName)
        {
            Paragraph noVulnerabilitiesFound = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S21", "No issues were identified during the scan."), HorizontalAlignmentType.Justify, false);
            // reportName is compared with freshly localized titles. This matches only when it was
            // set through the same localization, as in the two Bytes entry points. Otherwise only
            // the no-issues sentence is written.
            if (reportName.Equals(IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph ipScannedParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "An External Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Justify, false);
                doc.Body.Add(ipScannedParagraph);
                doc.Body.Add(noVulnerabilitiesFound);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph ipScannedParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S18", "An Internal Vulnerability Scan was performed on the IP addresses below."), HorizontalAlignmentType.Justify, false);
                doc.Body.Add(ipScannedParagraph);
                doc.Body.Add(noVulnerabilitiesFound);
            }
            else
            {
                doc.Body.Add(noVulnerabilitiesFound);
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);


            Paragraph ipAddressHeaderParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "IP Addresses Scanned"), HorizontalAlignmentType.Justify, true);

            doc.Body.Add(ipAddressHeaderParagraph);

            foreach (OpenVas7Scan scan in scans)
            {
                // Scans that are null or have an empty IP are skipped, so the list can be shorter
                // than the array.
                if (scan != null)
                {
                    if (!string.IsNullOrEmpty(scan.ip))
                    {
                        // Holds the formatted run date. If the cast or the formatting throws, it
                        // stays empty and the line falls back to the bare IP.
                        string junk = "";
                        try
                        {
                            DateTime dt = (DateTime)scan.runDate;
                            junk = reportStyle.GetDateFormattedWithTime(dt.ToString());
                        }
                        catch (Exception) {; }
                        if (junk.Length > 0)
                        {
                            Paragraph ipParagraph = OfficeWordAPIUtil.CreateParagraph(scan.ip + IL8NHelper._getstring(category, "S20", " at ") + junk, HorizontalAlignmentType.Justify, false);
                            doc.Body.Add(ipParagraph);
                        }
                        else
                        {
                            Paragraph ipParagraph = OfficeWordAPIUtil.CreateParagraph(scan.ip, HorizontalAlignmentType.Justify, false);
                            doc.Body.Add(ipParagraph);
                        }
                    }
                }
            }

            OfficeApiUtil.AddEmptyParagraph(doc, 1);
        }


        /// <summary>
        /// Writes the bookmarked Summary heading and one sentence chosen by comparing reportName
        /// with the localized external and internal titles, using a generic sentence if neither
        /// matches.
        /// </summary>
        public static void SummarySectionOnly(WordDocument doc, OpenVas7Scan[] scans, string reportName)
        {

            // Bookmark name is the localized "Summary" plus ".1", so the English result is
            // "Summary.1".
            Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "Summary") + "." + (1), doc, null, null);


            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Summary"), "Heading 1");

            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            if (reportName.Equals(IL8NHelper._getstring(category, "S1", "EXTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "An External Vulnerability Scan was performed."), HorizontalAlignmentType.Justify, false);
                doc.Body.Add(paragraph);
            }
            else if (reportName.Equals(IL8NHelper._getstring(category, "S2", "INTERNAL NETWORK VULNERABILITIES SUMMARY REPORT")))
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "An Internal Vulnerability Scan was performed."), HorizontalAlignmentType.Justify, false);
                doc.Body.Add(paragraph);
            }
            else
            {
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "A Vulnerability Scan was performed."), HorizontalAlignmentType.Justify, false);
                doc.Body.Add(paragraph);
            }

            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
        }

        /// <summary>
        /// Same bookmark, heading and spacing as SummarySectionOnly, but without the "scan was
        /// performed" sentence, which the no-issues path writes itself.
        /// </summary>
        public static void SummarySectionOnlyWithoutScanPerformedText(WordDocument doc, OpenVas7Scan[] scans, string reportName)
        {

            Reports.Util.OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "Summary") + "." + (1), doc, null, null);


            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Summary"), "Heading 1");

            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);



        }
        /// <summary>
        /// Resets the shared totals and then sums the per-scan counts; totalHosts counts array
        /// entries, so three scans give 3 whatever their contents. For example, two scans with high
        /// counts 2 and 0 and low counts 0 and 1 give totalHigh 2, totalLow 1 and haveIssues true.
        /// </summary>
        public static void GetTotals(OpenVas7Scan[] scans)
        {
            totalHigh = 0;
            totalMedium = 0;
            totalLow = 0;
            totalFalsePositive = 0;
            totalHosts = 0;
            totalOpenPorts = 0;

            foreach (OpenVas7Scan scan in scans)
            {
                totalHigh = totalHigh + scan.totalIssuesHigh;
                totalMedium = totalMedium + scan.totalIssuesMedium;
                totalLow = totalLow + scan.totalIssuesLow;
                totalFalsePositive = totalFalsePositive + scan.totalIssuesFalsePositive;
                totalHosts = totalHosts + 1;
                totalOpenPorts = totalOpenPorts + scan.totalPorts;
            }

            if (totalHigh > 0 || totalLow > 0 || totalMedium > 0 || totalFalsePositive > 0)
                haveIssues = true;
            else
                haveIssues = false;
        }

        /// <summary>
        /// Renders one risk band as a two-column table, score and recommendation, sorted from
        /// highest to lowest CVSS. The recommendation cell holds the finding name, summary,
        /// solution and affected devices, taken from lstIp.
        /// </summary>
        private static void ManagementPlanTable(PageChunkManager pcm, ref WordDocument doc, List<OpenVas7Nvt> issueList, Dictionary<string, string> lstIp, List<string> ndaIds)
        {
            // Keying by the finding object removes duplicates that ManagementPlan adds when one
            // finding has several results in the same band. The value stored is always the first
            // result's CVSS.
            Dictionary<OpenVas7Nvt, double> nvtDictionary = new Dictionary<OpenVas7Nvt, double>();//Sort the issues.

            string summary = string.Empty;
            string solution = string.Empty;
            string iplist = string.Empty;

            foreach (OpenVas7Nvt nvt in issueList)
            {
                if (nvt.resultList[0] != null)
                {
                    if (!nvtDictionary.ContainsKey(nvt))
                    {
                        nvtDictionary.Add(nvt, nvt.resultList[0].cvss);
                    }
                }
            }

            var nvtSort = nvtDictionary.ToList();
            // Sorting ascending by score and then reversing gives descending order, so a list with
            // scores 5.0, 9.3 and 7.1 becomes 9.3, 7.1, 5.0.
            nvtSort.Sort(delegate(KeyValuePair<OpenVas7Nvt, double> firstPair,
             KeyValuePair<OpenVas7Nvt, double> nextPair)
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            }
            );

            nvtSort.Reverse();

            OfficeUtils.Table table = Reports.Util.OfficeWordAPIUtil.BasicTable();
            // Relative widths of the score column and the recommendation column, reused for the
            // header row and every data row.
            int[] widths = new int[] { 10, 90 };

            Paragraph para1 = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "CVSS"), HorizontalAlignmentType.Center, true);
            Paragraph para2 = Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Recommendation"), HorizontalAlignmentType.Justify, true);
            Paragraph[] paragraph = new Paragraph[] { para1, para2 };
            Reports.Util.OfficeWordAPIUtil.CreateHeaderRow(paragraph, widths, "", table);

            foreach (var pair in nvtSort)
            {
                Paragraph column1 = Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true);
                // The score is written as the double's default string form, for example 7.5, in
                // enlarged bold through ChangeRunFont.
                Run cvsscontent = Reports.Util.OfficeWordAPIUtil.CreateRun(pair.Value.ToString() ?? "", true);
                cvsscontent = Reports.Util.OfficeWordAPIUtil.ChangeRunFont(cvsscontent, 28, true);
                column1.Add(cvsscontent);

                ////Description and Solution.
                Paragraph column2 = new Paragraph();
                summary = string.Empty;
                solution = string.Empty;
                iplist = string.Empty;

                OpenVas7Nvt nvt = pair.Key;
                if (nvt != null)
                {
                    Run runnvtname = Reports.Util.OfficeWordAPIUtil.CreateRun(nvt.nvtName, true);
                    // A single run containing one Break is added again wherever a line break is
                    // needed in the cell.
                    Run newline = new Run();
                    newline.Add(new Break());
                    column2.Add(runnvtname);
                    column2.Add(newline);
                    column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S12", "Summary"), true));
                    column2.Add(newline); 

                    try
                    {
                        if (nvt.resultList[0] != null)
                        {
                            // Summary and solution are trimmed, and newlines are removed without
                            // adding a space, so "line1\nline2" becomes "line1line2". If the first
                            // result or its text is missing, the catch leaves both strings empty.
                            summary = nvt.resultList[0].summary.Trim().Replace("\n ", "").Replace("\n", "");
                            solution = nvt.resultList[0].solution.Trim().Replace("\n ", "").Replace("\n", "");
                        }
                    }
                    catch (Exception)
                    {

                    }

                    if (lstIp[nvt.nvtName.Trim()] != null)
                        iplist = lstIp[nvt.nvtName.Trim()];

                    column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(summary, false));
                    column2.Add(newline);
                    column2.Add(newline);
                    column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S13", "Solution"), true));
                    column2.Add(newline);
                    column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(solution, false));
                    column2.Add(newline); 
                    column2.Add(newline);
                    column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14", "Affected Devices"), true));
                    column2.Add(newline);
                    // When any scan has an appliance id, the host string is split back into
                    // entries. Each entry prints its host label, then a superscript number for its
                    // '@' id when present, then ", " between entries.
                    if (ndaIds.Count > 0)
                    {
                        var strArray = iplist.Split(new string[] { ", " }, StringSplitOptions.None);
                        for (int idd = 0; idd < strArray.Length; idd++)
                        {
                            var str = strArray[idd];
                            string[] tempstr = str.Split('@');
                            string ip = tempstr[0];
                            column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(ip, false));
                            string ndaID = "";
                            if (tempstr.Length > 1)
                            {
                                ndaID = tempstr[1];
                                // The superscript is the id's 1-based position in ndaIds, matching
                                // the numbered list that ManagementPlan prints. IndexOf returning
                                // -1 gives 0, which is shown as an empty superscript.
                                int myIndex = ndaIds.IndexOf(ndaID) + 1;
                                string myIndexString = myIndex.ToString() ?? "";
                                if (myIndex == 0)
                                {
                                    myIndexString = "";
                                }
                                Run myRun = Reports.Util.OfficeWordAPIUtil.CreateRun(myIndexString, false);
                                myRun.VerticalAlignment = VerticalAlignment.Superscript;
                                column2.Add(myRun);                               
                            }

                            if (idd != strArray.Length - 1)
                            {
                                column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(", ", false));
                            }
                        }


                    }
                    else
                    {
                        // With no appliance ids, the host string is printed exactly as built,
                        // which is already ", "-separated.
                        column2.Add(Reports.Util.OfficeWordAPIUtil.CreateRun(iplist, false));
                    }
                    column2.Add(newline);
                }
                Paragraph[] rows = new Paragraph[] { column1, column2 };
                Reports.Util.OfficeWordAPIUtil.CreateRow(rows, widths, table, "", 1);
            }

            // The finished table is handed to docBodyAddTableMultiOrSingle together with the page
            // chunk manager, which is why doc is passed by ref here too.
            Reports.Util.OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, table, 1);

        }


        /// <summary>
        /// Writes the band heading, an explanatory paragraph and an optional numbered appliance
        /// list, then one risk header and table for each non-empty band in High, Medium, Low order.
        /// </summary>
        public static void ManagementPlan(PageChunkManager pcm, ref WordDocument doc, List<OpenVas7Nvt> issueList, Dictionary<string, string> lstIps, bool isExternalReportSwitch, OpenVas7Scan[] scans)
        {

            string managementText = IL8NHelper._getstring(category, "S26", "Internal Network Vulnerabilities Summary"); ;
            if (isExternalReportSwitch)
            {
                managementText = IL8NHelper._getstring(category, "S25", "External Network Vulnerabilities Summary");
            }

            Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, managementText, "Heading 1");
            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "This report ranks individual issues based upon their CVSS while providing guidance on which issues to address by priority. To mitigate global risk and improve the health of the network, address issues with higher CVSS first."), HorizontalAlignmentType.Justify, false);

            Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Appliance numbering comes from here, and ManagementPlanTable receives the same list
            // so its superscripts line up with it.
            List<string> ndaId = GetNdaIds(scans);
            // now I iterate this and I put it on the report
            if (ndaId.Count > 0)
            {
                Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, appliancesUsedText(), HorizontalAlignmentType.Justify, false);
                for (int i = 0; i < ndaId.Count; i++)
                {
                    int myIndex = i + 1;
                    // The first appliance is numbered 1, so with ids A1 and B2 the lines read "1.
                    // A1" and "2. B2".
                    Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, myIndex.ToString() + ". " + ndaId[i], HorizontalAlignmentType.Justify, false);
                }

                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }



            List<OpenVas7Nvt> issueHighList = new List<OpenVas7Nvt>();
            List<OpenVas7Nvt> issueMediumList = new List<OpenVas7Nvt>();
            List<OpenVas7Nvt> issueLowList = new List<OpenVas7Nvt>();

            // Each result is checked against the bands on its own: 7.0 and above is High, 4.0 to
            // below 7.0 is Medium, above 0 to below 4.0 is Low, and 0 or less is left out. A
            // finding with results of 8.0 and 5.0 therefore appears in both High and Medium.
            foreach (OpenVas7Nvt nvt in issueList)
            {
                foreach (OpenVas7Result result in nvt.resultList)
                {
                    if (result.cvss >= 7.0)
                    {
                        issueHighList.Add(nvt);
                    }
                    else if (result.cvss >= 4.0)
                    {
                        issueMediumList.Add(nvt);
                    }
                    else if (result.cvss > 0)
                    {
                        issueLowList.Add(nvt);
                    }
                }
            }


            // Declared for this method but not passed on; ManagementPlanTable defines its own
            // widths.
            int[] widths = new int[] { 100 };
            if (issueHighList.Count > 0)
            {
                OfficeUtils.Table table_Risk = Reports.Util.OfficeWordAPIUtil.RiskTableHeaders("High");
                doc.Body.Add(table_Risk);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issueHighList, lstIps, ndaId);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (issueMediumList.Count > 0)
            {
                OfficeUtils.Table table_risk = Reports.Util.OfficeWordAPIUtil.RiskTableHeaders("Medium");
                doc.Body.Add(table_risk);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issueMediumList, lstIps, ndaId);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            if (issueLowList.Count > 0)
            {
                OfficeUtils.Table table_risk = Reports.Util.OfficeWordAPIUtil.RiskTableHeaders("Low");
                doc.Body.Add(table_risk);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                ManagementPlanTable(pcm, ref doc, issueLowList, lstIps, ndaId);
                Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
        }

        /// <summary>
        /// Collects distinct non-empty appliance ids in scan order, using exact string matching, so
        /// the first id seen becomes number 1. An empty list turns off the appliance list and the
        /// superscripts.
        /// </summary>
        public static List<string> GetNdaIds(OpenVas7Scan[] scans)
        {
            List<string> myList = new List<string>();
            foreach (var scan in scans)
            {
                if (!string.IsNullOrEmpty(scan.ndaId))
                {
                    if (!myList.Contains(scan.ndaId))
                    {
                        myList.Add(scan.ndaId);
                    }
                }
            }
            return myList;
        }
    }
}
