/*
 * Builds a landscape Word report that compares two Windows patch scans, an older and a newer
 * AssessmentData, grouped first by domain and then by one catch-all group for computers outside
 * any domain. For each scan it builds a map from (domain, computer) to patch list, merges both
 * scans' keys into one sorted list, and rolls per-computer counts up into per-domain totals. These
 * feed a table of contents, a bar chart and summary table per domain, and a subsection per
 * computer with a Previous/Current count table and a merged patch table that marks new and
 * no-longer-missing patches. Content flows through a PageChunkManager, which receives page breaks,
 * bookmarks and the final SaveChunk. Bookmark targets collected on the way are handed back to it
 * at the end. The thread culture is switched to the newer scan's culture first, because every
 * case-insensitive comparison, sort and date parse below reads it.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using Color = System.Drawing.Color;

using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Static report builder with no instance state; the only fields are the two constants below,
    /// and all working data is passed between the methods as arguments.
    /// </summary>
    public class LargeWindowsPatchChangeReport2
    {
        /// <summary>
        /// Localization category given as the first argument to every IL8NHelper._getstring lookup
        /// in this class; the second argument is a key within that category and the third is the
        /// default English text.
        /// </summary>
        private static string category = "WindowsPatch";

        /// <summary>
        /// Runs GenerateAssessmentDocument with a fresh MemoryStream as the output stream and
        /// returns that stream's contents as a byte array. Exceptions are caught and logged inside
        /// the called method, so this wrapper returns normally even when generation fails part way.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData)
        {
            // The stream is created here and owned by this method; it is not disposed, and its
            // buffer is copied out by ToArray after generation returns.
            MemoryStream ms = new MemoryStream();
            LargeWindowsPatchChangeReport2.GenerateAssessmentDocument(pcm, theme, reportStyle, ms, oldData, newData);
            return ms.ToArray();
        }
        /// <summary>
        /// Hex RGB text with no leading '#', handed to ChangeRunShadingColor to shade the Status
        /// text that MergeOldAndNewPatchTable marks as new or installed.
        /// </summary>
        public const string yellowBGColorString = "FFFF00";
        /// <summary>
        /// Order matters in this method: culture first, then page setup, headers and cover page,
        /// then the early exit for scans without Windows computers, then data collection for both
        /// scans, the table of contents, the domain sections, the catch-all sections, and last the
        /// final SaveChunk followed by the bookmark rewrite. Any exception is logged and swallowed.
        /// </summary>
        public static void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData) // Writes the Windows Patch Risk Assessment Report
        {
            // Filled through AddBookmark as each computer heading is bookmarked
            // (TextBeforeComputerPatchSummary receives it by ref together with pcm) and read once,
            // by OverWriteFirstDocxWithCorrectOtherFileBookmarks, after the last chunk is saved.
            Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
            var curCulture = Thread.CurrentThread.CurrentCulture;
            // The run date always comes from newData, the later scan, both for the caller's style
            // object and for the style object that newData carries.
            reportStyle.SetRunDateAd(newData, false);
            newData.reportStyle.SetRunDateAd(newData, false);
            try
            {
                // Culture is set before anything else because CurrentCultureIgnoreCase
                // comparisons, List.Sort, OrderBy and DateTime.Parse in the helpers all read the
                // thread's current culture. An empty culture falls back to en-US; an unknown
                // culture name makes the CultureInfo constructor throw, which ends in the catch
                // block below.
                if (String.IsNullOrEmpty(newData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                // Landscape orientation and a header padding of 151 are set on the style before
                // the section, headers and cover table are built from it.
                reportStyle.IsLandscape = true;
                reportStyle.HeaderPadding = 151;


                OfficeWordAPIUtil officeUtil = new OfficeWordAPIUtil(theme); 
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme); 

                
                // One WordDocument is created here, but the variable can be reassigned by the
                // chunkable page breaks further down, so later code always goes through
                // assessmentDoc rather than a saved reference.
                Independentsoft.Office.Word.WordDocument assessmentDoc = new Independentsoft.Office.Word.WordDocument();

                // The single section takes the shared margins from OfficeWordAPIUtil and the
                // landscape page size from the style; no portrait section is created.
                var pageMargins = OfficeWordAPIUtil.Margins;
                var section = new Independentsoft.Office.Word.Sections.Section()
                {
                    PageMargins = pageMargins,
                    PageSize = reportStyle.GetLandscapePageSize(),
                };

                assessmentDoc.Body.Section = section;
                
                assessmentDoc.Body.Section = section;
                // Paragraph styles such as "Heading 1" and "Heading 2" are referenced by name
                // further down, so the style definitions are attached before any heading is added.
                assessmentDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();


                // Keys S22, S23 and S24 give the header text, the footer text and the report file
                // name; S23 and S24 share the same default text.
                string documentHeaderString = IL8NHelper._getstring(category, "S22", "Windows Patch Assurance Change Report");
                string documentFooterString = IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string reportFileName = IL8NHelper._getstring(category, "S24", "Consolidated Assessment");
                // Headers and footers are set on the document and style before the cover table, so
                // the cover page is the first content after them.
                reportStyle.SetHeadersAndFootersReportModernization(assessmentDoc, documentHeaderString, reportFileName, reportStyle, theme);

                // ReportName is a two-item list with the footer text first and the header text
                // second.
                reportStyle.ReportName = new List<string>() { documentFooterString, documentHeaderString };

                reportStyle.AddCoverTable(assessmentDoc);
                // Page break after the cover. assessmentDoc is passed by ref because the chunk
                // manager may hand back a different document object, which is why every later step
                // uses the variable.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                // When newData has no Windows computers, the helper writes a notice into the
                // document and returns true; the current chunk is then saved and the method ends,
                // so no table of contents, section or bookmark rewrite is produced. Only the newer
                // scan is checked here.
                if (WindowsPatchReport2.AddNoWindowsComputerTextAndReturnAdded(ref assessmentDoc, newData))
                {
                    pcm.SaveChunk(assessmentDoc);
                    return;
                }
                // Windows Update based summaries are loaded once per scan and reused for every
                // per-computer lookup below: chart totals, summary rows and computer subsections.
                List<Msba> newMbsasFromWinUpdate = newData.GetMbsaPatchSummaryFromWindowsUpdates();
                List<Msba> oldMbsasFromWinUpdate = oldData.GetMbsaPatchSummaryFromWindowsUpdates();

                // Keys are (domain name, computer name) pairs. The false flag builds the map from
                // the scan's domains; the true-flag maps further down hold the catch-all group.
                var oldDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(oldData, false);
                var newDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(newData, false);

                // Union of both scans' keys, sorted by domain then computer, so a computer found
                // in only one scan still gets a summary row and a subsection.
                var allOldAndNewDomainAndComputerNames = GetAllOldAndNewDomainAndComputerNames(oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict);
                // Domain name to computer list per scan, plus a "No Domain" entry;
                // GetComputerByComputerNameAndDomainName uses it to turn a map key back into a
                // Computer.
                var newDomainNamesAndComputerListsFromGetDomainCPU = GetDomainNamesAndComputerListsFromGetDomainCPU(newData);
                var oldDomainNamesAndComputerListsFromGetDomainCPU = GetDomainNamesAndComputerListsFromGetDomainCPU(oldData);
                // Per-domain totals for the charts, one DomainCpus per distinct domain key in the
                // map, computed separately for each scan.
                var newdomains = CalculateDomainDataSetFromDictionary(newData, newDomainComputerKvpsAndPatchesDict, newMbsasFromWinUpdate, newDomainNamesAndComputerListsFromGetDomainCPU, false);
                var olddomains = CalculateDomainDataSetFromDictionary(oldData, oldDomainComputerKvpsAndPatchesDict, oldMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, false);


                // Distinct domain names in sorted order. This order fixes section numbering, which
                // NewTableofContent reproduces on its own from the same lists.
                var domainNames = GetSortedDomainNamesListFromAllOldAndNewDomainAndComputerNames(allOldAndNewDomainAndComputerNames);


                // Second pass with forNoDomain set: every computer returned for domain id -1 is
                // keyed under the text of NetworkLargeFullDetail2.GetOtherString(), so all such
                // computers share one group key.
                var oldNoDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(oldData, true);
                var newNoDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(newData, true);

                // Same union and sort as for domains, applied to the catch-all keys of both scans.
                var allOldAndNewNoDomainAndComputerNames = GetAllOldAndNewDomainAndComputerNames(oldNoDomainComputerKvpsAndPatchesDict, newNoDomainComputerKvpsAndPatchesDict);
              
                // Computer lookups for this group go to the "No Domain" list through the true
                // flag, while the map keys carry the GetOtherString() text.
                var newDomains_forNoDomain = CalculateDomainDataSetFromDictionary(newData, newNoDomainComputerKvpsAndPatchesDict, newMbsasFromWinUpdate, newDomainNamesAndComputerListsFromGetDomainCPU, true);
                var oldDomains_forNoDomain = CalculateDomainDataSetFromDictionary(oldData, oldNoDomainComputerKvpsAndPatchesDict, oldMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, true);
                // All catch-all keys share one domain string, so this list holds at most one name,
                // or none when neither scan has such computers.
                var noDomainNames = GetSortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames(allOldAndNewNoDomainAndComputerNames);


                // The table of contents is written before any section and numbers entries with the
                // same counters and list order as the loops below, so an entry such as "2.3
                // CORP\PC3" matches the heading "2.3 - CORP\PC3".
                NewTableofContent(assessmentDoc, allOldAndNewDomainAndComputerNames, domainNames, allOldAndNewNoDomainAndComputerNames, noDomainNames);


                // num counts sections across both loops and is not reset between them, so the
                // catch-all group is numbered after the last domain. subSet counts computers
                // within the current section.
                int num = 1; //Indexing the domains
                int subSet = 1;  //To index the computers inside the domains
                // Each domain section holds a heading and bookmark, a chart chosen by which scans
                // contain the domain, the domain summary table, and then one subsection per
                // computer of that domain.
                foreach (String jd in domainNames)
                {
                    // AddPageBreakH1 starts the domain on a new page with a "num - domain" Heading
                    // 1, e.g. "1 - CORP".
                    OfficeWordAPIUtil.AddPageBreakH1(assessmentDoc, num.ToString() + " - " + jd, "Heading 1");
                    // Bookmark name is the raw domain name; the table of contents links to that
                    // same name.
                    OfficeWordAPIUtil.AddBookmark(jd, assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    // jd comes from the keys of one of the two maps, and each DomainCpus list is
                    // built from its own map's keys, so at least one of these two checks is true.
                    // Both true gives a combined chart; only one gives that scan's chart through
                    // InsertDomainPicture.
                    var doesOldContainNewDomain = ListDomainCpusContainsDomainNameIgnoreCase(olddomains, jd);

                    var doesNewContainNewDomain = ListDomainCpusContainsDomainNameIgnoreCase(newdomains, jd);

                    if (doesNewContainNewDomain && doesOldContainNewDomain)
                    {
                        // Both Contains checks passed, so both lookups succeed and both
                        // dictionaries receive five entries; the five-step index loop below
                        // depends on that.
                        bool newFoundSuccess = false;
                        WindowsPatchReport2.DomainCpus oneDomainCpu = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(newdomains, jd, ref newFoundSuccess);
                        Dictionary<string, int> dict = new Dictionary<string, int>();
                        if (newFoundSuccess)
                        {
                            // The five labels are added in the same order in both dictionaries, so
                            // ElementAt(j) pairs the same category from each scan.
                            dict.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), oneDomainCpu.domainCritical);
                            dict.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), oneDomainCpu.domainImportant);
                            dict.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), oneDomainCpu.domainOther);
                            dict.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), oneDomainCpu.MSBASecurityUpdates);
                            dict.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), oneDomainCpu.MSBAServicePacks);
                        }
                        bool oldFoundSuccess = false;
                        var twoDomainCpu = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(olddomains, jd, ref oldFoundSuccess);
                        
                        Dictionary<string, int> dict2 = new Dictionary<string, int>();
                        if (oldFoundSuccess)
                        {
                            dict2.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), twoDomainCpu.domainCritical);
                            dict2.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), twoDomainCpu.domainImportant);
                            dict2.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), twoDomainCpu.domainOther);
                            dict2.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), twoDomainCpu.MSBASecurityUpdates);
                            dict2.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), twoDomainCpu.MSBAServicePacks);
                        }


                        // Merges the two five-entry maps into ten bars keyed label plus "
                        // (Current)" or " (Previous)". SortedDictionary orders the bars by key,
                        // which puts the two bars of one label side by side, e.g. "Missing
                        // Critical Patches (Current)" then "Missing Critical Patches (Previous)"
                        // with the default English text. Add throws on a duplicate key, so two
                        // localized labels must stay distinct.
                        SortedDictionary<string, int> dictEnd = new SortedDictionary<string, int>();
                        for (int j = 0; j < 5; j++)
                        {
                            dictEnd.Add(dict.ElementAt(j).Key + IL8NHelper._getstring(category, "S61", " (Current)"), dict.ElementAt(j).Value);
                            dictEnd.Add(dict2.ElementAt(j).Key + IL8NHelper._getstring(category, "S62", " (Previous)"), dict2.ElementAt(j).Value);
                        }

                        // All three flags are set for the combined chart; the catch-all branch
                        // below passes a single true.
                        ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true); // legend shows color markers and labels

                        // Only Legacy, Standard2D and Transparent3D draw a chart; any other
                        // quality leaves the section without one. Each Bitmap is disposed only
                        // after it has been turned into a paragraph.
                        if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bar = ChartsAndGraphs.BarChartCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);
                            // The legacy chart is added at its own size, centered; the larger
                            // variants below are scaled.
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();

                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            // The larger chart variants are placed at 768 by 396; the boolean
                            // argument is false here and true in the Transparent3D branch.
                            Bitmap bar = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", false, new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bar = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", true, new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();
                        }

                    }
                    else if (doesNewContainNewDomain && !doesOldContainNewDomain)
                    {
                        // Domain only in the newer scan: one chart of its current totals, titled
                        // with the " (Current)" suffix.
                        InsertDomainPicture(assessmentDoc, newdomains, jd, IL8NHelper._getstring(category, "S61", " (Current)"), reportStyle);
                    }
                    else if (!doesNewContainNewDomain && doesOldContainNewDomain)
                    {
                        // Domain only in the older scan: one chart of its previous totals, titled
                        // with the " (Previous)" suffix.
                        InsertDomainPicture(assessmentDoc, olddomains, jd, IL8NHelper._getstring(category, "S62", " (Previous)"), reportStyle);
                    }

                    // Appends the domain summary table, one row per computer found in either scan,
                    // before the per-computer subsections; enableHyperlinks is true so each row's
                    // name links to that computer's subsection.
                    Independentsoft.Office.Word.Tables.Table overviewTable = AddPatchChangeSummaryTable(assessmentDoc, oldData, newData, allOldAndNewDomainAndComputerNames, oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict, true, jd, oldMbsasFromWinUpdate, newMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, newDomainNamesAndComputerListsFromGetDomainCPU);
                    // subSet restarts at 1 for each domain, matching the table of contents
                    // numbering.
                    subSet = 1;
                    // The whole sorted pair list is scanned and filtered by domain, ignoring case;
                    // because the list is sorted, the computers of one domain come out in name
                    // order.
                    foreach (var pair in allOldAndNewDomainAndComputerNames)
                    {
                        if (!pair.Key.Equals(jd, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        // Each computer subsection begins with a chunkable page break, which gives
                        // pcm the chance to split the document between computers.
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                        // Empty CpuData lists and empty tables stand in for a computer missing
                        // from one scan, so the summary and the merge still run with one side
                        // absent.
                        List<WindowsPatchReport2.CpuData> oldCpuData = new List<WindowsPatchReport2.CpuData>();
                        List<WindowsPatchReport2.CpuData> newCpuData = new List<WindowsPatchReport2.CpuData>();
                        Independentsoft.Office.Word.Tables.Table oldPatchTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                        Independentsoft.Office.Word.Tables.Table newPatchTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                        // ContainsKey uses KeyValuePair's default equality, matching domain and
                        // computer names exactly, case included.
                        if (oldDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                        {
                            Computer targetComputer = GetComputerByComputerNameAndDomainName(oldData, pair.Value, pair.Key, oldDomainNamesAndComputerListsFromGetDomainCPU);

                            // CreateCpuData returns a one-item list, so the loop below simply
                            // takes that item's patch table.
                            oldCpuData = CreateCpuData(oldData, targetComputer, oldMbsasFromWinUpdate);

                            foreach (WindowsPatchReport2.CpuData data in oldCpuData)
                            {
                                oldPatchTable = data.patchTable;
                            }

                        }
                        // Same lookup against the newer scan; a computer present in both scans
                        // ends up with both tables filled.
                        if (newDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                        {
                            Computer targetComputer = GetComputerByComputerNameAndDomainName(newData, pair.Value, pair.Key, newDomainNamesAndComputerListsFromGetDomainCPU);

                            newCpuData = CreateCpuData(newData, targetComputer, newMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData data in newCpuData)
                            {
                                newPatchTable = data.patchTable;
                            }

                        }

                        string computerNameCpuStyle = pair.Value;
                        // Heading numbers passed here are the same num and subSet used by the
                        // table of contents.
                        TextBeforeComputerPatchSummary(pcm, assessmentDoc, jd, computerNameCpuStyle, oldCpuData, newCpuData, num, subSet, ref bookmarkidAndTargetDict); // Each computer name and summary header
                        subSet++;


                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        // A null table counts as zero rows. The merged table is added only if at
                        // least one side has rows; the merge treats row 0 of each input as a
                        // header.
                        int oldPatchTableCount = 0;
                        if (oldPatchTable != null)
                            oldPatchTableCount = oldPatchTable.Content.Count;
                        int newPatchTableCount = 0;
                        if (newPatchTable != null)
                            newPatchTableCount = newPatchTable.Content.Count;

                        if (oldPatchTableCount > 0 || newPatchTableCount > 0)
                        {
                            // The merged table lists current patches first marked new where
                            // needed, then previous patches marked installed where needed,
                            // re-sorted by date with a fresh header.
                            Independentsoft.Office.Word.Tables.Table tableA = MergeOldAndNewPatchTable(oldPatchTable, newPatchTable);

                            assessmentDoc.Body.Add(tableA); // Each computer with their appropriate table of patch names and information.

                        }

                    }
                    num++;

                }


                // Catch-all section: mirrors the domain loop but reads the forNoDomain maps and
                // lists, and bookmarks every heading as "nodomain", the target of its table of
                // contents entry.
                foreach (var jd in noDomainNames)
                {
                    OfficeWordAPIUtil.AddPageBreakH1(assessmentDoc, num.ToString() + " - " + jd, "Heading 1");
                    OfficeWordAPIUtil.AddBookmark("nodomain", assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    
                    // As in the domain loop, at least one of these checks is true because jd comes
                    // from the catch-all keys of one of the scans.
                    var doesOldContainNewDomain = ListDomainCpusContainsDomainNameIgnoreCase(oldDomains_forNoDomain, jd);

                    var doesNewContainNewDomain = ListDomainCpusContainsDomainNameIgnoreCase(newDomains_forNoDomain, jd);

                    if (doesNewContainNewDomain && doesOldContainNewDomain)
                    {

                        bool newFoundSuccess = false;
                        WindowsPatchReport2.DomainCpus oneDomainCpu = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(newDomains_forNoDomain, jd, ref newFoundSuccess);
                        Dictionary<string, int> dict = new Dictionary<string, int>();
                        if (newFoundSuccess)
                        {
                            dict.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), oneDomainCpu.domainCritical);
                            dict.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), oneDomainCpu.domainImportant);
                            dict.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), oneDomainCpu.domainOther);
                            dict.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), oneDomainCpu.MSBASecurityUpdates);
                            dict.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), oneDomainCpu.MSBAServicePacks);
                        }
                        bool oldFoundSuccess = false;
                        var twoDomainCpu = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(oldDomains_forNoDomain, jd, ref oldFoundSuccess);

                        Dictionary<string, int> dict2 = new Dictionary<string, int>();
                        if (oldFoundSuccess)
                        {
                            dict2.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), twoDomainCpu.domainCritical);
                            dict2.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), twoDomainCpu.domainImportant);
                            dict2.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), twoDomainCpu.domainOther);
                            dict2.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), twoDomainCpu.MSBASecurityUpdates);
                            dict2.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), twoDomainCpu.MSBAServicePacks);
                        }


                        // Same ten-bar merge as for domains; both dictionaries hold five entries
                        // because both lookups matched.
                        SortedDictionary<string, int> dictEnd = new SortedDictionary<string, int>();
                        for (int j = 0; j < 5; j++)
                        {
                            dictEnd.Add(dict.ElementAt(j).Key + IL8NHelper._getstring(category, "S61", " (Current)"), dict.ElementAt(j).Value);
                            dictEnd.Add(dict2.ElementAt(j).Key + IL8NHelper._getstring(category, "S62", " (Previous)"), dict2.ElementAt(j).Value);
                        }
                        // Only the first flag is set for the catch-all chart, unlike the three
                        // flags used for domain charts.
                        ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true);

                        if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bar = ChartsAndGraphs.BarChartCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);

                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();

                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap bar = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", false, new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);
                            

                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bar = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(dictEnd, IL8NHelper._getstring(category, "S27", "Summary"), jd, "", true, new ChartSettings(reportStyle.GetAlphaValue()), extraChartSettings);
                            

                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            bar.Dispose();
                        }

                    }
                    else if (doesNewContainNewDomain && !doesOldContainNewDomain)
                    {
                        InsertDomainPicture(assessmentDoc, newDomains_forNoDomain, jd, IL8NHelper._getstring(category, "S61", " (Current)"), reportStyle);
                    }
                    else if (!doesNewContainNewDomain && doesOldContainNewDomain)
                    {
                        InsertDomainPicture(assessmentDoc, oldDomains_forNoDomain, jd, IL8NHelper._getstring(category, "S62", " (Previous)"), reportStyle);
                    }

                    // The trailing true makes the summary table take every pair in the catch-all
                    // list without a domain filter and makes its computer lookups use the "No
                    // Domain" list.
                    Independentsoft.Office.Word.Tables.Table overviewTable = AddPatchChangeSummaryTable(assessmentDoc, oldData, newData, allOldAndNewNoDomainAndComputerNames, oldNoDomainComputerKvpsAndPatchesDict, newNoDomainComputerKvpsAndPatchesDict, true, jd, oldMbsasFromWinUpdate, newMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, newDomainNamesAndComputerListsFromGetDomainCPU, true);
                    subSet = 1;
                    foreach (var pair in allOldAndNewNoDomainAndComputerNames)
                    {
                        if (!pair.Key.Equals(jd, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        // Same per-computer page break as in the domain loop.
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                        List<WindowsPatchReport2.CpuData> oldCpuData = new List<WindowsPatchReport2.CpuData>();
                        List<WindowsPatchReport2.CpuData> newCpuData = new List<WindowsPatchReport2.CpuData>();
                        Independentsoft.Office.Word.Tables.Table oldPatchTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                        Independentsoft.Office.Word.Tables.Table newPatchTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                        if (oldNoDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                        {
                            // The trailing true selects the "No Domain" computer list, because the
                            // map key here is the GetOtherString() text rather than a real domain
                            // name.
                            Computer targetComputer = GetComputerByComputerNameAndDomainName(oldData, pair.Value, pair.Key, oldDomainNamesAndComputerListsFromGetDomainCPU, true);

                            oldCpuData = CreateCpuData(oldData, targetComputer, oldMbsasFromWinUpdate);

                            foreach (WindowsPatchReport2.CpuData data in oldCpuData)
                            {
                                oldPatchTable = data.patchTable;
                            }

                        }
                        if (newNoDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                        {
                            Computer targetComputer = GetComputerByComputerNameAndDomainName(newData, pair.Value, pair.Key, newDomainNamesAndComputerListsFromGetDomainCPU, true);

                            newCpuData = CreateCpuData(newData, targetComputer, newMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData data in newCpuData)
                            {
                                newPatchTable = data.patchTable;
                            }

                        }

                        string computerNameCpuStyle = pair.Value;
                        // The heading shows the catch-all group text in place of a domain, e.g.
                        // "3.1 - <group text>\PC7".
                        TextBeforeComputerPatchSummary(pcm, assessmentDoc, jd, computerNameCpuStyle, oldCpuData, newCpuData, num, subSet, ref bookmarkidAndTargetDict); // Each computer name and summary header
                        subSet++;

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        int oldPatchTableCount = 0;
                        if (oldPatchTable != null)
                            oldPatchTableCount = oldPatchTable.Content.Count;
                        int newPatchTableCount = 0;
                        if (newPatchTable != null)
                            newPatchTableCount = newPatchTable.Content.Count;

                        if (oldPatchTableCount > 0 || newPatchTableCount > 0)
                        {
                            Independentsoft.Office.Word.Tables.Table tableA = MergeOldAndNewPatchTable(oldPatchTable, newPatchTable);

                            assessmentDoc.Body.Add(tableA); // Each computer with their appropriate table of patch names and information.

                        }

                    }
                    // num still advances, though with at most one catch-all name this loop runs
                    // once or not at all.
                    num++;

                }

                
                // Saves the last chunk first, so every section's bookmark has been recorded in
                // bookmarkidAndTargetDict before the first document is rewritten with it.
                pcm.SaveChunk(assessmentDoc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);

            }
            catch (Exception exc)
            {
                // Any failure, including an unknown culture name or a missing dictionary key, is
                // logged with the full exception text and not rethrown, so callers see a normal
                // return.
                ReportLogger.Log("Error generating document: " + exc);
            }

            return;
        }



        /// <summary>
        /// Distinct domain names from the pair keys. Duplicates are removed case-sensitively, so
        /// "corp" and "CORP" stay separate, and the list is sorted with the current culture's
        /// comparer.
        /// </summary>
        public static List<string> GetSortedDomainNamesListFromAllOldAndNewDomainAndComputerNames(List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames)
        {
            List<string> domainNames = new List<string>();
            foreach (var pair in allOldAndNewDomainAndComputerNames)
            {
                if (!domainNames.Contains(pair.Key))
                {
                    domainNames.Add(pair.Key);
                }
            }
            domainNames.Sort();

            return domainNames;
        }

        /// <summary>
        /// Same as the domain variant, for the catch-all pairs; since those keys share one string,
        /// the result holds at most one name.
        /// </summary>
        public static List<string> GetSortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames(List<KeyValuePair<string, string>> allOldAndNewNoDomainAndComputerNames)
        {
            List<string> noDomainNames = new List<string>();
            foreach (var pair in allOldAndNewNoDomainAndComputerNames)
            {
                if (!noDomainNames.Contains(pair.Key))
                {
                    noDomainNames.Add(pair.Key);
                }
            }
            noDomainNames.Sort();

            return noDomainNames;
        }

        /// <summary>
        /// Writes the "Table of Contents" heading, then either the modern hyperlink list or the
        /// legacy one. Numbering reproduces the main loop: num per domain from 1, subSet per
        /// computer restarting at 1, computers in sorted pair order. Example: with domains [ALPHA,
        /// BETA] where BETA holds PC1 and PC2, the second BETA entry reads "2.2 BETA\PC2".
        /// </summary>
        public static void NewTableofContent(
         Independentsoft.Office.Word.WordDocument doc
         , List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames
         , List<string> domainNames
         , List<KeyValuePair<string, string>> allOldAndNewNoDomainAndComputerNames
         , List<string> noDomainNames
       )
        {

            int num = 1;
            int subSet = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");

            // One empty paragraph separates the heading from the first entry.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                List<string> done = new List<string>();
                foreach (var d in domainNames)
                {
                    // Child entries of this domain: the key is the bookmark name the link targets,
                    // the value is the displayed text.
                    List<KeyValuePair<string, string>> domainComputersTOC = new List<KeyValuePair<string, string>>();

                    subSet = 1;
                    foreach (var pair in allOldAndNewDomainAndComputerNames)
                    {
                        // Pairs are matched to the domain ignoring case, the same test the main
                        // loop uses, so both see the same computers.
                        if (!pair.Key.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        if (!done.Contains(d))
                        {
                            done.Add(d);
                        }

                        string computer = pair.Value;
                        // The link target here is domain + computer joined as is, while the
                        // catch-all branch below passes the joined text through
                        // SurveyResults.GetBookmarkId first.
                        domainComputersTOC.Add(new KeyValuePair<string, string>(d + computer, num.ToString() + "." + subSet.ToString() + " " + d + "\\" + computer));

                        subSet++;

                    }

                    // One call writes the domain entry, linked to the bookmark named after the
                    // domain, together with its computer entries.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization(d, IL8NHelper._getstring(category, "S13", "Domain: ") + d, num, doc, domainComputersTOC, null);

                    num++;

                }


                List<string> done2 = new List<string>();
                // The catch-all group links to the "nodomain" bookmark and shows the
                // GetOtherString() text instead of a domain name; num is not advanced afterwards,
                // as at most one such group exists.
                foreach (var d in noDomainNames)
                {
                    List<KeyValuePair<string, string>> noDomainComputersTOC = new List<KeyValuePair<string, string>>();

                    subSet = 1;
                    foreach (var pair in allOldAndNewNoDomainAndComputerNames)
                    {
                        if (!pair.Key.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        if (!done2.Contains(d))
                        {
                            done2.Add(d);
                        }

                        string computer = pair.Value;
                        // Display text follows the same "num.subSet group\computer" pattern as the
                        // domain entries.
                        noDomainComputersTOC.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(d + computer), num.ToString() + "." + subSet.ToString() + " " + d + "\\" + computer));

                        subSet++;

                    }

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("nodomain", NetworkLargeFullDetail2.GetOtherString(), num, doc, noDomainComputersTOC, null);

                }
            }
            else
            {
                // num and subSet go by ref to the legacy builder, which applies the same numbering
                // with flat hyperlinks.
                NewTableofContentNonModernized(doc, allOldAndNewDomainAndComputerNames, domainNames, allOldAndNewNoDomainAndComputerNames, noDomainNames, ref num, ref subSet);


            }

        }

        /// <summary>
        /// Legacy table of contents: one level-0 link per domain, written when its first computer
        /// is reached, and one level-1 link per computer. Each name in domainNames is itself a pair
        /// key, so every domain matches at least one pair and gets its entry.
        /// </summary>
        public static void NewTableofContentNonModernized(
        Independentsoft.Office.Word.WordDocument doc
        , List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames
        , List<string> domainNames
        , List<KeyValuePair<string, string>> allOldAndNewNoDomainAndComputerNames
        , List<string> noDomainNames
        , ref int num
        , ref int subSet
      )
        {

            List<string> done = new List<string>();
            foreach (var d in domainNames)
            {

                subSet = 1;
                foreach (var pair in allOldAndNewDomainAndComputerNames)
                {
                    if (!pair.Key.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                        continue;

                    if (!done.Contains(d))
                    {
                        // The domain line has the prefix "num - ", e.g. "1 - ", and targets the
                        // bookmark named after the domain.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(d, IL8NHelper._getstring(category, "S13", "Domain: ") + d, num.ToString() + " - ", doc, 0);
                        done.Add(d);
                    }

                    string computer = pair.Value;
                    // Computer lines carry the prefix "num.subSet - ", e.g. "1.2 - ", and target
                    // the bookmark name domain + computer.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(d + computer, d + "\\" + computer, num.ToString() + "." + subSet.ToString() + " - ", doc, 1);
                    subSet++;

                }

                num++;

            }

            // Catch-all entries: one group line linked to "nodomain" and one line per computer;
            // num is read but not incremented here.
            List<string> done2 = new List<string>();
            foreach (var d in noDomainNames)
            {

                subSet = 1;
                foreach (var pair in allOldAndNewNoDomainAndComputerNames)
                {
                    if (!pair.Key.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                        continue;

                    if (!done2.Contains(d))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark("nodomain", NetworkLargeFullDetail2.GetOtherString(), num.ToString() + " - ", doc, 0);
                        done2.Add(d);
                    }

                    string computer = pair.Value;
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(d + computer, d + "\\" + computer, num.ToString() + "." + subSet.ToString() + " - ", doc, 1);
                    subSet++;

                }

            }


        }


        /// <summary>
        /// Union of both maps' keys without duplicates, using KeyValuePair equality, which compares
        /// both names exactly. List.Contains makes this quadratic in the number of computers. The
        /// result is ordered by domain, then by computer, with the default string comparer of the
        /// current culture.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetAllOldAndNewDomainAndComputerNames(
          Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldDomainComputerKvpsAndPatchesDict,
          Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newDomainComputerKvpsAndPatchesDict
            )
        {
            // Collect distinct domain/computername combos
            List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames = new List<KeyValuePair<string, string>>();

            foreach (var pair in oldDomainComputerKvpsAndPatchesDict.Keys)
            {

                // A key present in both scans is kept once, from the old map; a key differing only
                // in case is kept as a separate entry.
                if (!allOldAndNewDomainAndComputerNames.Contains(pair))
                {
                    allOldAndNewDomainAndComputerNames.Add(pair);
                }

            }

            foreach (var pair in newDomainComputerKvpsAndPatchesDict.Keys)
            {
                if (!allOldAndNewDomainAndComputerNames.Contains(pair))
                {
                    allOldAndNewDomainAndComputerNames.Add(pair);
                }

            }

            // The sort must happen after both maps are merged, so computers found only in the
            // newer scan land in name order within their domain.
            allOldAndNewDomainAndComputerNames = allOldAndNewDomainAndComputerNames.OrderBy(c => c.Key).ThenBy(c => c.Value).ToList();


            return allOldAndNewDomainAndComputerNames;
        }


        /// <summary>
        /// Builds (domain, computer) to patches for one scan. With forNoDomain, computers returned
        /// for domain id -1 are all keyed under GetOtherString(); otherwise each SqlDomain in
        /// data.domains is walked by id and keyed by its Name. Two computers with the same name in
        /// one group share a key: the second's patches are appended to the first's list, e.g. 3 and
        /// 4 patches give one key with 7.
        /// </summary>
        public static Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> GetDomainComputerKvpsAndPatchesDict(AssessmentData data, bool forNoDomain = false)
        {
            if (forNoDomain)
            {
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> dict = new Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>>();
                var computers = WindowsPatchReport2.GetDomainCPU(data, -1);
                
                foreach (Computer c in computers)
                {
                    // Patch lists are fetched per computer by its id, formatted as a string.
                    var patches = WindowsPatchReport2.PatchList(data, c.Id.ToString());
                    KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(NetworkLargeFullDetail2.GetOtherString(), c.Name);
                    if (dict.ContainsKey(kvp))
                    {
                        // AddRange extends the list object that PatchList returned for the first
                        // computer, rather than a copy.
                        dict[kvp].AddRange(patches);
                    }
                    else
                    {
                        dict[kvp] = patches;
                    }
                }

                return dict;
                
            }
            else
            {
                
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> dict = new Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>>();
                var domains = data.domains;
                
                foreach (SqlDomain sd in domains)
                {
                    
                    // Computers are fetched per domain id, and each key carries the domain's Name.
                    var computers = WindowsPatchReport2.GetDomainCPU(data, sd.id);
                    foreach (Computer c in computers)
                    {
                        var patches = WindowsPatchReport2.PatchList(data, c.Id.ToString());
                        KeyValuePair<string, string> kvp = new KeyValuePair<string, string>(sd.Name, c.Name);
                        if (dict.ContainsKey(kvp))
                        {
                            dict[kvp].AddRange(patches);
                        }
                        else
                        {
                            dict[kvp] = patches;
                        }
                    }

                }

                return dict;
                
            }
               

        }


        /// <summary>
        /// Builds, appends and returns a summary table with one row per (domain, computer) pair of
        /// the chosen domain. The grid has 12 columns: Computer and IP, then five categories each
        /// split into Previous and Current. Each side's data is rebuilt through CreateCpuData; a
        /// pair missing from one scan passes an empty list, so that side shows "-". With
        /// forNoDomain the domain filter is skipped and every pair in the list gets a row.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPatchChangeSummaryTable(
              WordDocument assessmentDoc
            , AssessmentData oldData
            , AssessmentData newData
            , List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames
            , Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldDomainComputerKvpsAndPatchesDict
            , Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newDomainComputerKvpsAndPatchesDict
            , bool enableHyperlinks
            , string domainName
            , List<Msba> oldMbsasFromWinUpdate
            , List<Msba> newMbsasFromWinUpdate
            , Dictionary<string, List<Computer>> oldDomainNamesAndComputerListsFromGetDomainCPU
            , Dictionary<string, List<Computer>> newDomainNamesAndComputerListsFromGetDomainCPU
            , bool forNoDomain = false
            )
        {
            // Parts of Summary Table
            Independentsoft.Office.Word.Tables.Table overviewTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
            // The table spans the full text width; column widths come from the cells' own
            // percentages.
            overviewTable.Width = new Width(TableWidthUnit.Percent, 100);
            Independentsoft.Office.Word.Tables.Row headerrow1 = new Independentsoft.Office.Word.Tables.Row();
            Independentsoft.Office.Word.BottomBorder topper = new Independentsoft.Office.Word.BottomBorder()
            {
                Style = Independentsoft.Office.Word.StandardBorderStyle.Single,
                Color = OfficeWordAPIUtil.WhiteTextColor
            };
            Independentsoft.Office.Word.RightBorder stopper = new Independentsoft.Office.Word.RightBorder()
            {
                Style = Independentsoft.Office.Word.StandardBorderStyle.Single,
                Color = OfficeWordAPIUtil.WhiteTextColor,
            };
            Independentsoft.Office.Word.Tables.Cell th = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Computer"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 12, "center");
            // MergeCellType.Start opens a vertical merge that the matching cells of the second
            // header row continue.
            th.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell sh = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "IP Address"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 12, "center");
            sh.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            // Each category header spans two grid columns; Computer and IP take one each, giving 2
            // + 5 × 2 = 12 columns.
            Independentsoft.Office.Word.Tables.Cell th1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Missing Critical"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            th1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            th1.GridSpan = 2;

            Independentsoft.Office.Word.Tables.Cell th2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Missing Important"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            th2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            th2.GridSpan = 2;

            Independentsoft.Office.Word.Tables.Cell th3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "Missing Other"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            th3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            th3.GridSpan = 2;


            Independentsoft.Office.Word.Tables.Cell thA = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            thA.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            thA.GridSpan = 2;

            Independentsoft.Office.Word.Tables.Cell thB = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            thB.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            thB.GridSpan = 2;


            headerrow1.Add(th);
            headerrow1.Add(sh);
            headerrow1.Add(th1);
            headerrow1.Add(th2);
            headerrow1.Add(th3);
            headerrow1.Add(thA);
            headerrow1.Add(thB);

            Independentsoft.Office.Word.Tables.Row headerrow2 = new Independentsoft.Office.Word.Tables.Row();
            // Empty placeholder cells under Computer and IP are marked Ignore, keeping the second
            // row at 12 cells, aligned with the grid.
            Independentsoft.Office.Word.Tables.Cell th1ep = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 12, "");
            th1ep.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Ignore);
            Independentsoft.Office.Word.Tables.Cell sh2ep = OfficeWordAPIUtil.CreateCell("", Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false, 12, "");
            sh2ep.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Ignore);
            // Previous and Current sub-headers use a smaller size than the category headers, and
            // the pair repeats once per category.
            Independentsoft.Office.Word.Tables.Cell previous1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 7, "");
            previous1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell current2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 7, "");
            current2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

            Independentsoft.Office.Word.Tables.Cell previous2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 7, "");
            previous2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell current3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 7, "");
            current3.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);


            Independentsoft.Office.Word.Tables.Cell previous4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 7, "");
            previous4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell current4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 7, "");
            current4.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);


            Independentsoft.Office.Word.Tables.Cell previous5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 7, "");
            previous5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell current5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 7, "");
            current5.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);


            Independentsoft.Office.Word.Tables.Cell previous6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 7, "");
            previous6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            Independentsoft.Office.Word.Tables.Cell current6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, 7, "");
            current6.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

            headerrow2.Add(th1ep);
            headerrow2.Add(sh2ep);
            headerrow2.Add(previous1);
            headerrow2.Add(current2);

            headerrow2.Add(previous2);
            headerrow2.Add(current3);


            headerrow2.Add(previous4);
            headerrow2.Add(current4);

            headerrow2.Add(previous5);
            headerrow2.Add(current5);

            headerrow2.Add(previous6);
            headerrow2.Add(current6);



            // Both header rows are added as header rows and marked to repeat, so each page of a
            // long table repeats the two-row heading.
            ReportModernUtil.AddHeaderRowToTableReportModernization(overviewTable, headerrow1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
            ReportModernUtil.AddHeaderRowToTableReportModernization(overviewTable, headerrow2, 0, OfficeWordAPIUtil.ReportModernizationTableType, false, false, null, 10, 10, true);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerrow1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(headerrow2);

            // Only the legacy layout draws white right borders between header cells; the modern
            // layout leaves the borders as its table type sets them.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // do nothing
            } else
            {
                current6.RightBorder = stopper;
                current5.RightBorder = stopper;

                current4.RightBorder = stopper;
                current3.RightBorder = stopper;

                current2.RightBorder = stopper;

                th.RightBorder = stopper;
                sh.RightBorder = stopper;

                th1.RightBorder = stopper;

                th2.RightBorder = stopper;

                th3.RightBorder = stopper;

                thA.RightBorder = stopper;
                thB.RightBorder = stopper;


                th1ep.RightBorder = stopper;
                sh2ep.RightBorder = stopper;
            }


            // Rows follow the sorted pair order, so computers appear by name within the domain.
            foreach (var pair in allOldAndNewDomainAndComputerNames)
            {
                if (!forNoDomain)
                {
                    if (!pair.Key.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                        continue;
                }

                List<WindowsPatchReport2.CpuData> oldCpuData = new List<WindowsPatchReport2.CpuData>();
                List<WindowsPatchReport2.CpuData> newCpuData = new List<WindowsPatchReport2.CpuData>();
                // The Computer object is found through the per-scan name map, then CpuData is
                // rebuilt from the scan for this row.
                if (oldDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                {
                    Computer targetComputer = GetComputerByComputerNameAndDomainName(oldData, pair.Value, pair.Key, oldDomainNamesAndComputerListsFromGetDomainCPU, forNoDomain);
                    
                    oldCpuData = CreateCpuData(oldData, targetComputer, oldMbsasFromWinUpdate); 

                }
                if (newDomainComputerKvpsAndPatchesDict.ContainsKey(pair))
                {
                    Computer targetComputer = GetComputerByComputerNameAndDomainName(newData, pair.Value, pair.Key, newDomainNamesAndComputerListsFromGetDomainCPU, forNoDomain);
                    newCpuData = CreateCpuData(newData, targetComputer,  newMbsasFromWinUpdate);
                }

                // pair.Key, the domain name, is passed as domainName; joined with the computer
                // name it forms the hyperlink target.
                SummaryTableRowPreviousAndCurrent(pair.Key, oldCpuData, newCpuData, overviewTable, assessmentDoc, enableHyperlinks); 
            }
            // Fallback row "None detected." spans all 12 grid columns when the table holds no more
            // than one row.
            if (overviewTable.Content.Count <= 1)
            {


                Independentsoft.Office.Word.Tables.Row noRow = new Independentsoft.Office.Word.Tables.Row();

                Independentsoft.Office.Word.Tables.Cell noCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "None detected."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 20, "");

                noCell.GridSpan = 12;

                noRow.Add(noCell);

                ReportModernUtil.AddRowToTableReportModernization(overviewTable, noRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            // Text size is applied after every row is present, so the fallback row is resized too.
            OfficeWordAPIUtil.TableTextSize(overviewTable);

            assessmentDoc.Body.Add(overviewTable);

            return overviewTable;
        }




        /// <summary>
        /// Merges a computer's previous and current patch tables into one sorted by date. Row 0 of
        /// each input is skipped as a header and rows match by first-cell text, the patch name.
        /// Current rows missing from the previous table get " (New)" appended to Status with yellow
        /// shading; previous rows missing from the current table are struck through with Status
        /// replaced by "Installed" in yellow. With a null oldtable, current rows are copied
        /// unmarked. Columns: 0 Name, 1 Severity, 2 Status.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table MergeOldAndNewPatchTable(Independentsoft.Office.Word.Tables.Table oldtable, Independentsoft.Office.Word.Tables.Table newtable)
        {

            Independentsoft.Office.Word.Tables.Table tableA = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);


            if (newtable != null)
            {
                // Starts at 1 to skip the input's header row; the merged table gets its own header
                // at the end.
                for (int j = 1; j < newtable.Content.Count; j++)
                {
                    Independentsoft.Office.Word.Tables.Row r = (Independentsoft.Office.Word.Tables.Row)newtable.Content[j];
                    bool addGreenRow = false;
                    if (oldtable != null)
                    {
                        // A current patch whose name is not in the previous table was not missing
                        // before, so its row is rebuilt with the " (New)" marker.
                        if (!ContainsPatchRow(oldtable, r))
                        {
                            addGreenRow = true;
                        }
                    }

                    if (addGreenRow)
                    {
                        Independentsoft.Office.Word.Tables.Row rg = new Independentsoft.Office.Word.Tables.Row();
                        // RevisionID is copied onto the rebuilt row because the final sort reads
                        // each row's date from it.
                        rg.RevisionID = r.RevisionID;
                        for (int i = 0; i < r.Content.Count; i++)
                        {
                            // Index 2 is the Status column: its text is read, suffixed with the
                            // localized " (New)", and put into a fresh run shaded with
                            // yellowBGColorString.
                            if (i == 2)
                            {
                                // Turn cell background yellow
                                string stra = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)r.Content[i]);
                                string strS63 = IL8NHelper._getstring(category, "S63", " (New)");
                                string strb = stra + strS63;

                                Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)r.Content[i];

                                Independentsoft.Office.Word.Paragraph newP11 = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runInCell = new Independentsoft.Office.Word.Run(strb);
                                Independentsoft.Office.Word.Run runForColor = OfficeWordAPIUtil.ChangeRunShadingColor(runInCell, yellowBGColorString);
                                newP11.Add(runForColor);

                                // Recreate the cell.
                                Independentsoft.Office.Word.Tables.Cell newCell = new Independentsoft.Office.Word.Tables.Cell();
                                newCell.Add(newP11);

                                // The replacement cell copies vertical alignment, shading and the
                                // four margin exceptions from the original; other properties, such
                                // as width, are not copied.
                                newCell.VerticalAlignment = cell.VerticalAlignment;
                                newCell.Shading = cell.Shading;
                                newCell.TopMarginException = cell.TopMarginException;
                                newCell.BottomMarginException = cell.BottomMarginException;
                                newCell.RightMarginException = cell.RightMarginException;
                                newCell.LeftMarginException = cell.LeftMarginException;



                                rg.Add(newCell);
                            }
                            else
                            {
                                // All other cells are reused from the source row as they are.
                                rg.Add((Independentsoft.Office.Word.Tables.Cell)r.Content[i]);
                            }

                        }
                        ReportModernUtil.AddRowToTableReportModernization(tableA, rg, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    }
                    else
                    {

                        // A current patch that was also missing before is added without any
                        // marker.
                        ReportModernUtil.AddRowToTableReportModernization(tableA, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }

            }

            if (oldtable != null)
            {
                for (int j = 1; j < oldtable.Content.Count; j++)
                {

                    // This is the old one to compare with.
                    Independentsoft.Office.Word.Tables.Row r = (Independentsoft.Office.Word.Tables.Row)oldtable.Content[j];
                    // A previous row whose patch name is not in the current table was missing
                    // before and is not missing now. ContainsPatchRow returns false for a null
                    // table, so with no current table every previous row is marked this way.
                    if (!ContainsPatchRow(newtable, r))
                    {
                        Independentsoft.Office.Word.Tables.Row rr = new Independentsoft.Office.Word.Tables.Row();
                        rr.RevisionID = r.RevisionID;
                        for (int i = 0; i < r.Content.Count; i++)
                        {
                            // Index 1, Severity, is struck through and then set to the default
                            // text color.
                            if (i == 1)
                            {
                                // Make cell contents strikethrough.

                                Independentsoft.Office.Word.Tables.Cell nc = OfficeWordAPIUtil.StrikethroughCell((Independentsoft.Office.Word.Tables.Cell)r.Content[i]);
                                OfficeWordAPIUtil.SetCellTextColor(nc, OfficeWordAPIUtil.DefaultTextColor);

                                rr.Add(nc);
                            }
                            else if (i == 2)
                            {
                                // Highlight "Installed"

                                Independentsoft.Office.Word.Paragraph newP11 = new Independentsoft.Office.Word.Paragraph();
                                // Index 2, Status, is replaced by the localized "Installed" with
                                // yellow shading, using the same cell-copy steps as for new rows.
                                Independentsoft.Office.Word.Run runInCell = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S64", "Installed"));
                                Independentsoft.Office.Word.Run runForColor = OfficeWordAPIUtil.ChangeRunShadingColor(runInCell, yellowBGColorString);
                                newP11.Add(runForColor);

                                // Recreate the cell.
                                Independentsoft.Office.Word.Tables.Cell newCell = new Independentsoft.Office.Word.Tables.Cell();
                                newCell.Add(newP11);

                                Independentsoft.Office.Word.Tables.Cell cell = (Independentsoft.Office.Word.Tables.Cell)r.Content[i];

                                newCell.VerticalAlignment = cell.VerticalAlignment;
                                newCell.Shading = cell.Shading;
                                newCell.TopMarginException = cell.TopMarginException;
                                newCell.BottomMarginException = cell.BottomMarginException;
                                newCell.RightMarginException = cell.RightMarginException;
                                newCell.LeftMarginException = cell.LeftMarginException;


                                rr.Add(newCell);
                            }
                            else
                            {
                                // For deletion mark
                                rr.Add(OfficeWordAPIUtil.StrikethroughCell((Independentsoft.Office.Word.Tables.Cell)r.Content[i]));
                            }


                        }
                        // Rebuilt rows and unchanged rows alike go into tableA before the sort.
                        ReportModernUtil.AddRowToTableReportModernization(tableA, rr, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    }
                    else
                    {
                        ReportModernUtil.AddRowToTableReportModernization(tableA, r, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                    }

                }
            }


            // Each row's RevisionID is parsed as a date in the current culture; a row that fails
            // to parse gets DateTime.Now, which places it ahead of rows with past dates in the
            // descending sort. Example: rows with dates D1 later than D2 plus one unparsable row
            // come out as unparsable, D1, D2.
            var list = new List<KeyValuePair<Independentsoft.Office.Word.Tables.Row, DateTime>>();

            foreach (Independentsoft.Office.Word.Tables.Row row in tableA.Content)
            {
                try
                {
                    DateTime dt = DateTime.Parse(row.RevisionID);
                    list.Add(new KeyValuePair<Independentsoft.Office.Word.Tables.Row, DateTime>(row, dt));
                }
                catch
                {
                    list.Add(new KeyValuePair<Independentsoft.Office.Word.Tables.Row, DateTime>(row, DateTime.Now));
                }

            }

            // OrderByDescending is stable, so rows with equal dates keep their order from tableA:
            // current-table rows before previous-table rows.
            list = list.OrderByDescending(o => o.Value).ToList();

            // A fresh table gets the seven-column header with widths from
            // WindowsPatchReport2.patchTablePctWidth and then the sorted rows; tableA has no
            // header row of its own, since both copy loops start at row 1.
            Independentsoft.Office.Word.Tables.Table tableAfterSort = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            int[] patchTablePctWidth = WindowsPatchReport2.patchTablePctWidth;
            // Header order sets the column meaning the marking logic above relies on: 0 Name, 1
            // Severity, 2 Status.
            Independentsoft.Office.Word.Paragraph[] th2 = { OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "Name"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Severity"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Status"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Reboot Behavior"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Mandatory"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "Category"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false),
         OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Published"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false)
        };

            var data = ReportModernUtil.CreateHeaderRowReportModernization(th2, patchTablePctWidth, "center", tableAfterSort, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            foreach (var pair in list)
            {
                ReportModernUtil.AddRowToTableReportModernization(tableAfterSort, pair.Key, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }

            // TableTextSize's return value is kept and returned as the final table.
            tableAfterSort = OfficeWordAPIUtil.TableTextSize(tableAfterSort);

            return tableAfterSort;
        }


        /// <summary>
        /// True when any row of table, its header row included, has the same first-cell text as
        /// oldrow. A null table yields false.
        /// </summary>
        public static bool ContainsPatchRow(Independentsoft.Office.Word.Tables.Table table, Independentsoft.Office.Word.Tables.Row oldrow)
        {
            if (table != null)
            {

                for (int i = 0; i < table.Content.Count; i++)
                {
                    Independentsoft.Office.Word.Tables.Row r = (Independentsoft.Office.Word.Tables.Row)table.Content[i];
                    if (EqualsPatchRowName(r, oldrow))
                    {
                        return true;
                    }
                }
            }
            return false;

        }


        /// <summary>
        /// Compares the first-cell text of two rows with ordinal, case-sensitive equality. A null
        /// row or one with no cells reads as an empty string, so two such rows, or one of them and
        /// a row whose first cell is empty, count as equal.
        /// </summary>
        public static bool EqualsPatchRowName(Independentsoft.Office.Word.Tables.Row rowa, Independentsoft.Office.Word.Tables.Row oldrow)
        {
            String a = "";
            if (rowa != null && rowa.Content.Count > 0)
            {
                a = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)rowa.Content[0]);
            }

            String old = "";
            if (oldrow != null && oldrow.Content.Count > 0)
            {
                old = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)oldrow.Content[0]);
            }



            if (a.Equals(old))
            {
                return true;
            }


            return false;
        }


        /// <summary>
        /// Linear scan; domain names match ignoring case under the current culture.
        /// </summary>
        public static bool ListDomainCpusContainsDomainNameIgnoreCase(List<WindowsPatchReport2.DomainCpus> domains, string domainName)
        {
            foreach (var data in domains)
            {
                if (data.domainName.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// On a hit, sets foundSuccess and returns the first match; on a miss, sets it to false and
        /// returns default(DomainCpus), so callers must check the flag before using the result.
        /// </summary>
        public static WindowsPatchReport2.DomainCpus GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(List<WindowsPatchReport2.DomainCpus> domains, string domainName, ref bool foundSuccess)
        {
            foreach (var data in domains)
            {
                if (data.domainName.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                {
                    foundSuccess = true;
                    return data;
                }
            }
            foundSuccess = false;
            return default(WindowsPatchReport2.DomainCpus);
        }

        /// <summary>
        /// For each entry whose name matches ignoring case, adds a title paragraph (domain name
        /// plus the given suffix) and a five-bar chart of one scan's totals from
        /// CalculateDomainDataSetFromDictionary. The legend series is labeled with the localized "#
        /// Computers".
        /// </summary>
        public static void InsertDomainPicture(WordDocument doc, List<WindowsPatchReport2.DomainCpus> newdomains, string domainToInsert, string appendStringAfterDomainName, IReportStyle _reportStyle)
        {
            foreach (var data in newdomains)
            {
                if (data.domainName.Equals(domainToInsert, StringComparison.CurrentCultureIgnoreCase))
                {
                    OfficeWordAPIUtil.AddParagraph(doc, data.domainName + appendStringAfterDomainName, Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    // Same five labels and order as the combined chart, but with only one value
                    // per label.
                    Dictionary<string, int> dict = new Dictionary<string, int>();
                    dict.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), data.domainCritical);
                    dict.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), data.domainImportant);
                    dict.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), data.domainOther);
                    dict.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), data.MSBASecurityUpdates);
                    dict.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), data.MSBAServicePacks);

                    int h = 170;

                    string mySeries = IL8NHelper._getstring(category, "S28", "# Computers");

                    ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true); // legend shows color markers and labels

                    // As in the main method, only Legacy, Standard2D and Transparent3D draw a
                    // chart; the larger variants are placed at 750 by 200.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bar = ChartsAndGraphs.BarChartNoSort(dict, "", mySeries, h, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bar, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        bar.Dispose();

                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap bar = ChartsAndGraphs.BarChartBiggerNoSort(dict, "", mySeries, h, false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        bar.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap bar = ChartsAndGraphs.BarChartBiggerNoSort(dict, "", mySeries, h, true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bar, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        bar.Dispose();
                    }
                    // Two empty paragraphs follow the chart, separating it from the summary table.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                }
            }


        }



        /// <summary>
        /// Finds the Computer for a (computer, domain) pair in a map from
        /// GetDomainNamesAndComputerListsFromGetDomainCPU. Names compare ignoring case, the first
        /// match wins, and a miss returns null. With forNoDomain, only the "No Domain" list is
        /// searched and domainName is ignored.
        /// </summary>
        public static Computer GetComputerByComputerNameAndDomainName(AssessmentData data, string computerName, string domainName, Dictionary<string, List<Computer>> domainNamesAndComputerListsFromGetDomainCPU, bool forNoDomain = false)
        {
            if (forNoDomain)
            {
                // The "No Domain" key is always written by
                // GetDomainNamesAndComputerListsFromGetDomainCPU, so this lookup succeeds with
                // maps from that method.
                List<Computer> noDomainComputers = domainNamesAndComputerListsFromGetDomainCPU["No Domain"];
                foreach(var c in noDomainComputers)
                {
                    if (c.Name.Equals(computerName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return c;
                    }
                }
                return null;
                
            } else
            {
                foreach (SqlDomain d in data.GetDomains())
                {
                    // The map is indexed for every domain visited, before the name test, so each
                    // domain from GetDomains must have an entry keyed by its name field, or a
                    // KeyNotFoundException reaches the report's catch block.
                    List<Computer> domainComputers = domainNamesAndComputerListsFromGetDomainCPU[d.name];
                    if (d.Name.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        foreach (Computer c in domainComputers)
                        {
                            if (c.Name.Equals(computerName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                return c;
                            }
                        }

                    }
                }
                return null;
                

            }
            

        }



        /// <summary>
        /// Rolls one scan's map up into per-domain totals. Domain keys are collected
        /// case-sensitively and sorted; each key then sums every entry whose domain matches
        /// ignoring case. Per computer, other = patch count minus critical minus important, e.g. 10
        /// patches with 3 critical and 2 important give 5 other. Security update and service pack
        /// counts come from CalculateMSBA on the computer's Msba record.
        /// </summary>
        public static List<WindowsPatchReport2.DomainCpus> CalculateDomainDataSetFromDictionary(
            AssessmentData scanData
            , Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> dict
            , List<Msba> mbsasFromWindowsUpdate
            , Dictionary<string, List<Computer>> domainNamesAndComputerListsFromGetDomainCPU
            , bool forNoDomain = false
            )
        {
            List<WindowsPatchReport2.DomainCpus> list = new List<WindowsPatchReport2.DomainCpus>();

            List<String> domainList = new List<String>();
            foreach (KeyValuePair<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> pair in dict)
            {
                if (!domainList.Contains(pair.Key.Key))
                {
                    domainList.Add(pair.Key.Key);
                }
            }
            // Sorting here orders the DomainCpus list by domain name with the current culture.
            domainList.Sort();

            foreach (String domainName in domainList)
            {

                WindowsPatchReport2.DomainCpus domain;
                domain = new WindowsPatchReport2.DomainCpus();
                List<WindowsPatchReport2.CpuData> cpuList = new List<WindowsPatchReport2.CpuData>();




                // Totals start at zero and are summed over the domain's computers below.
                domain.domainName = domainName;
                domain.domainCritical = 0;
                domain.domainImportant = 0;
                domain.domainOther = 0;
                domain.MSBASecurityUpdates = 0;
                domain.MSBAServicePacks = 0;
                foreach (KeyValuePair<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> pair in dict)
                {
                    if (pair.Key.Key.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        WindowsPatchReport2.CpuData c;
                        c = new WindowsPatchReport2.CpuData();
                        c.CpuName = pair.Key.Value;
                        // The IP address is looked up by computer name only, without the domain.
                        string ip = scanData.GetV4IpFromComputer(c.CpuName);

                        c.ip = ip;
                        List<WindowsPatchReport2.PatchStruct> patches = pair.Value;
                        c.critical = WindowsPatchReport2.SumOfCritical(patches);
                        c.important = WindowsPatchReport2.SumOfImportant(patches);
                        c.other = patches.Count - (c.critical + c.important);
                        c.patchTable = WindowsPatchReport2.CreatePatchTable(patches);
                        // The Computer is fetched only to find its Msba record; forNoDomain steers
                        // the lookup to the "No Domain" list.
                        Computer computer = GetComputerByComputerNameAndDomainName(scanData, pair.Key.Value, pair.Key.Key, domainNamesAndComputerListsFromGetDomainCPU, forNoDomain);
                        
                        Msba msba = WindowsPatchReport2.GetMbsa(computer, scanData, mbsasFromWindowsUpdate);
                        // CalculateMSBA returns the CpuData to keep, so c is reassigned before its
                        // counts are added to the domain totals.
                        c = WindowsPatchReport2.CalculateMSBA(msba, c);
                        domain.domainCritical += c.critical;
                        domain.domainImportant += c.important;
                        domain.domainOther += c.other;
                        domain.MSBASecurityUpdates += c.securityUpdates;
                        domain.MSBAServicePacks += c.servicePacks;

                        cpuList.Add(c);



                    }
                }

                // The per-computer entries are kept on the domain, alongside the summed totals.
                domain.cpuList = cpuList;
                list.Add(domain);
            }
            return list;
        }


        /// <summary>
        /// Builds a one-item CpuData list for one Computer: IP by name, patches reloaded from the
        /// scan by computer id, critical, important and other counts as in
        /// CalculateDomainDataSetFromDictionary, the patch table, and the MSBA counts. computer
        /// must not be null, since its Name and Id are read directly.
        /// </summary>
        public static List<WindowsPatchReport2.CpuData> CreateCpuData(AssessmentData data, Computer computer, List<Msba> mbsasFromWinUpdate)
        {
            List<WindowsPatchReport2.CpuData> domainCpu = new List<WindowsPatchReport2.CpuData>();
            WindowsPatchReport2.CpuData c;
            c = new WindowsPatchReport2.CpuData();
            c.CpuName = computer.Name;
            string ip = data.GetV4IpFromComputer(computer.Name);

            c.ip = ip;

            List<WindowsPatchReport2.PatchStruct> patches = WindowsPatchReport2.PatchList(data, computer.Id.ToString());
            c.critical = WindowsPatchReport2.SumOfCritical(patches);
            c.important = WindowsPatchReport2.SumOfImportant(patches);
            // Other is the remainder, e.g. 7 patches with 1 critical and 4 important leave 2.
            c.other = patches.Count - (c.critical + c.important);
            c.patchTable = WindowsPatchReport2.CreatePatchTable(patches);
            Msba msba = WindowsPatchReport2.GetMbsa(computer, data, mbsasFromWinUpdate);
            c = WindowsPatchReport2.CalculateMSBA(msba, c);


            domainCpu.Add(c);

            return domainCpu;
        }


        /// <summary>
        /// Writes one computer subsection: bookmark, a "num.subSet - domain\computer" heading, the
        /// IP line, then a Previous/Current table with a row only for categories that are non-zero
        /// in at least one scan, or "No missing patches detected." when all are zero. Each list
        /// comes from CreateCpuData, so each loop reads at most one item; an empty list leaves that
        /// side blank.
        /// </summary>
        public static void TextBeforeComputerPatchSummary(PageChunkManager pcm, WordDocument doc, string domainName, string computerCpuName, List<WindowsPatchReport2.CpuData> computerListPrevious, List<WindowsPatchReport2.CpuData> computerListCurrent, int num, int subSet, ref Dictionary<string, string> bookmarkidAndTargetDict)
        {


            string cn1 = "";
            string cn2 = "";
            string ip1 = "";
            string ip2 = "";
            bool crit1 = false;
            bool crit2 = false;
            bool critCell1 = false;
            bool critCell2 = false;
            bool imp1 = false;
            bool imp2 = false;
            string crit1String = "";
            string crit2String = "";
            string critCell1String = "";
            string critCell2String = "";
            string imp1String = "";
            string imp2String = "";
            string crit1StringVisual = "";
            string crit2StringVisual = "";
            string imp1StringVisual = "";
            string imp2StringVisual = "";
            string other1StringVisual = "";
            string other2StringVisual = "";


            bool patch1 = false;
            bool patch2 = false;
            bool service1 = false;
            bool service2 = false;
            string patch1String = "";
            string patch2String = "";
            string service1String = "";
            string service2String = "";
            string patch1StringVisual = "";
            string patch2StringVisual = "";
            string service1StringVisual = "";
            string service2StringVisual = "";



            // Previous side: counts become text only when above zero, and no highlight flag or
            // color is chosen for it.
            foreach (WindowsPatchReport2.CpuData cpu in computerListPrevious)
            {
                Independentsoft.Office.Word.Tables.Row previousrow = new Independentsoft.Office.Word.Tables.Row();

                bool oldCritik = false;
                if (cpu.critical > 0) oldCritik = true;
                bool oldImportantik = false;
                if (cpu.important > 0) oldImportantik = true;
                bool oldSecurity = false;
                if (cpu.securityUpdates > 0) oldSecurity = true;
                bool oldServiceType = false;
                if (cpu.servicePacks > 0) oldServiceType = true;

                // The domain and computer name is built from the data, but the heading below uses
                // the parameters instead.
                cn1 = domainName + "\\" + cpu.CpuName;
                ip1 = cpu.ip;
                crit1 = false;
                crit1String = oldCritik ? "" : "";
                crit1StringVisual = oldCritik ? cpu.critical.ToString() : "";
                critCell1 = false;
                critCell1String = oldCritik ? "" : "";
                imp1StringVisual = oldImportantik ? cpu.important.ToString() : "";
                imp1 = false;
                imp1String = oldImportantik ? "" : "";
                other1StringVisual = (cpu.other > 0) ? cpu.other.ToString() : "";

                patch1StringVisual = oldSecurity ? cpu.securityUpdates.ToString() : "";
                patch1 = false;
                patch1String = oldSecurity ? "" : "";
                service1StringVisual = oldServiceType ? cpu.servicePacks.ToString() : "";
                service1 = false;
                service1String = oldServiceType ? "" : "";


            }
            // Current side: a non-zero critical or security update count sets its flag with "red";
            // a non-zero important or service pack count sets its flag with "black".
            foreach (WindowsPatchReport2.CpuData cpu in computerListCurrent)
            {
                Independentsoft.Office.Word.Tables.Row currentrow = new Independentsoft.Office.Word.Tables.Row();

                bool oldCritik = false;
                if (cpu.critical > 0) oldCritik = true;
                bool oldImportantik = false;
                if (cpu.important > 0) oldImportantik = true;
                bool oldSecurity = false;
                if (cpu.securityUpdates > 0) oldSecurity = true;
                bool oldServiceType = false;
                if (cpu.servicePacks > 0) oldServiceType = true;

                cn2 = domainName + "\\" + cpu.CpuName;
                ip2 = cpu.ip;
                crit2 = oldCritik;
                crit2String = oldCritik ? "red" : "";
                crit2StringVisual = oldCritik ? cpu.critical.ToString() : "";
                critCell2 = oldCritik;
                critCell2String = oldCritik ? "red" : "";
                imp2StringVisual = oldImportantik ? cpu.important.ToString() : "";
                imp2 = oldImportantik;
                imp2String = oldImportantik ? "black" : "";
                other2StringVisual = (cpu.other > 0) ? cpu.other.ToString() : "";

                patch2StringVisual = oldSecurity ? cpu.securityUpdates.ToString() : "";
                patch2 = oldSecurity;
                patch2String = oldSecurity ? "red" : "";
                service2StringVisual = oldServiceType ? cpu.servicePacks.ToString() : "";
                service2 = oldServiceType;
                service2String = oldServiceType ? "black" : "";

            }

            int[] pctWidthB = { 12, 12, 7, 7, 7, 7, 7, 7, 9, 9, 8, 8 };
            Independentsoft.Office.Word.Tables.Row headerrowA = new Independentsoft.Office.Word.Tables.Row();
            string domainString = "";

            if (!String.IsNullOrEmpty(cn2))
            {
                domainString = cn2;
            }
            else
            {
                if (!String.IsNullOrEmpty(cn1))
                {
                    domainString = cn1;
                }
            }


            // Bookmark id is SurveyResults.GetBookmarkId(domain + computer), added with pcm and
            // the shared map so its target is recorded for the bookmark rewrite at the end of the
            // report.
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(domainName + computerCpuName), doc, bookmarkidAndTargetDict, pcm);

            // Example: num 2, subSet 3, domain CORP, computer PC3 gives the Heading 2 "2.3 -
            // CORP\PC3".
            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + "." + subSet.ToString() + " - " + domainName + "\\" + computerCpuName, "Heading 2");


            // The modern layout adds one extra empty paragraph under the heading.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The current scan's IP wins; the previous one is used only when the current is empty,
            // e.g. for a computer missing from the newer scan.
            String csii = "";
            if (!String.IsNullOrEmpty(ip2))
            {
                csii = ip2;
            }
            else if (!String.IsNullOrEmpty(ip1))
            {
                csii = ip1;
            }

            // The IP line takes the current critical flag and color, so it turns red only when the
            // newer scan has critical patches missing.
            Independentsoft.Office.Word.Paragraph phr1 = OfficeWordAPIUtil.CreateParagraph(csii, Independentsoft.Office.Word.HorizontalAlignmentType.Left, crit2, false, false, crit2String);
            doc.Body.Add(phr1);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // Set when any of the five categories has text on either side; it decides between the
            // table and the no-missing-patches line.
            var isGreenRowInTable = false;
            if (!string.IsNullOrEmpty(crit1StringVisual) || !string.IsNullOrEmpty(crit2StringVisual))
            {
                isGreenRowInTable = true;
            }
            if (!string.IsNullOrEmpty(other1StringVisual) || !string.IsNullOrEmpty(other2StringVisual))
            {
                isGreenRowInTable = true;
            }
            if (!string.IsNullOrEmpty(imp1StringVisual) || !string.IsNullOrEmpty(imp2StringVisual))
            {
                isGreenRowInTable = true;
            }
            if (!string.IsNullOrEmpty(patch1StringVisual) || !string.IsNullOrEmpty(patch2StringVisual))
            {
                isGreenRowInTable = true;
            }
            if (!string.IsNullOrEmpty(service1StringVisual) || !string.IsNullOrEmpty(service2StringVisual))
            {
                isGreenRowInTable = true;
            }

            // Modern and legacy branches build the same rows and shading and differ only in their
            // table and row helpers.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                if (isGreenRowInTable)
                {
                    Independentsoft.Office.Word.Tables.Table overviewTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                    // The table takes half the text width, with column percentages 30, 10 and 10
                    // for label, Previous and Current.
                    overviewTable.Width = new Width(TableWidthUnit.Percent, 50);
                    int[] pctWidth1 = { 30, 10, 10 };
                    Independentsoft.Office.Word.Paragraph[] th1 = {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Summary"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true)
            };


                    // The header row is created by the first category that qualifies, so the table
                    // never holds a header alone.
                    bool isFirstRowInTable = false;
                    if (!string.IsNullOrEmpty(crit1StringVisual) || !string.IsNullOrEmpty(crit2StringVisual))
                    {
                        // A side with no count is shown as "0" so the two sides can be compared:
                        // previous 3 with none current gives "3" against "0", which differ, so
                        // both count cells are shaded yellow; "2" against "2" leaves them
                        // unshaded.
                        if (string.IsNullOrEmpty(crit1StringVisual))
                        {
                            crit1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(crit2StringVisual))
                        {
                            crit2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = ReportModernUtil.CreateHeaderRowReportModernization(th1, pctWidth1, "center", overviewTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr8 = new Independentsoft.Office.Word.Tables.Row();

                        // The label cell uses the current side's flag and color, so it highlights
                        // only when the newer scan still has critical patches missing.
                        Independentsoft.Office.Word.Tables.Cell visual1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, critCell2, false, false, critCell2String), pctWidth1[0]);

                        // The previous count cell is always plain; only the current cell carries
                        // the flag and color.
                        Independentsoft.Office.Word.Tables.Cell visual2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell visual3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, critCell2, false, false, critCell2String), pctWidth1[2]);

                        hr8.Add(visual1);
                        hr8.Add(visual2);
                        hr8.Add(visual3);

                        ReportModernUtil.AddRowToTableReportModernization(overviewTable, hr8, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        if (!crit1StringVisual.Equals(crit2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr8.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr8.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(imp1StringVisual) || !string.IsNullOrEmpty(imp2StringVisual))
                    {
                        if (string.IsNullOrEmpty(imp1StringVisual))
                        {
                            imp1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(imp2StringVisual))
                        {
                            imp2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = ReportModernUtil.CreateHeaderRowReportModernization(th1, pctWidth1, "center", overviewTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr9 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell histor1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, imp2, false, false, imp2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell histor2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell histor3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, imp2, false, false, imp2String), pctWidth1[2]);

                        hr9.Add(histor1);
                        hr9.Add(histor2);
                        hr9.Add(histor3);

                        ReportModernUtil.AddRowToTableReportModernization(overviewTable, hr9, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        if (!imp1StringVisual.Equals(imp2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr9.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr9.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(other1StringVisual) || !string.IsNullOrEmpty(other2StringVisual))
                    {
                        if (string.IsNullOrEmpty(other1StringVisual))
                        {
                            other1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(other2StringVisual))
                        {
                            other2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = ReportModernUtil.CreateHeaderRowReportModernization(th1, pctWidth1, "center", overviewTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr10 = new Independentsoft.Office.Word.Tables.Row();

                        // The other-patches row has no flag or color on either side.
                        Independentsoft.Office.Word.Tables.Cell school1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, ""), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell school2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell school3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[2]);

                        hr10.Add(school1);
                        hr10.Add(school2);
                        hr10.Add(school3);

                        ReportModernUtil.AddRowToTableReportModernization(overviewTable, hr10, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        if (!other1StringVisual.Equals(other2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr10.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr10.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(patch1StringVisual) || !string.IsNullOrEmpty(patch2StringVisual))
                    {
                        if (string.IsNullOrEmpty(patch1StringVisual))
                        {
                            patch1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(patch2StringVisual))
                        {
                            patch2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = ReportModernUtil.CreateHeaderRowReportModernization(th1, pctWidth1, "center", overviewTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row ymca1 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell visua1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, patch2, false, false, patch2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell visua2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell visua3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, patch2, false, false, patch2String), pctWidth1[2]);

                        ymca1.Add(visua1);
                        ymca1.Add(visua2);
                        ymca1.Add(visua3);

                        ReportModernUtil.AddRowToTableReportModernization(overviewTable, ymca1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        if (!patch1StringVisual.Equals(patch2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ymca1.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ymca1.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(service1StringVisual) || !string.IsNullOrEmpty(service2StringVisual))
                    {
                        if (string.IsNullOrEmpty(service1StringVisual))
                        {
                            service1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(service2StringVisual))
                        {
                            service2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = ReportModernUtil.CreateHeaderRowReportModernization(th1, pctWidth1, "center", overviewTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row socialfai1 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell social1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, service2, false, false, service2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell social2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell social3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, service2, false, false, service2String), pctWidth1[2]);

                        socialfai1.Add(social1);
                        socialfai1.Add(social2);
                        socialfai1.Add(social3);

                        ReportModernUtil.AddRowToTableReportModernization(overviewTable, socialfai1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        if (!service1StringVisual.Equals(service2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)socialfai1.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)socialfai1.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    // Text size is set once, after every row, and the resized table is the one
                    // added to the body.
                    overviewTable = OfficeWordAPIUtil.TableTextSize(overviewTable);


                    doc.Body.Add(overviewTable);
                }
                else
                {
                    // Shown when both scans report zero in all five categories, or the computer is
                    // missing from both lists.
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "No missing patches detected."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false));
                }
            }
            else
            {



                // Legacy layout: the same rows and shading, built with the black-bordered table
                // helpers.
                if (isGreenRowInTable)
                {
                    Independentsoft.Office.Word.Tables.Table table45 = OfficeWordAPIUtil.BasicTable();

                    table45.Width = new Width(TableWidthUnit.Percent, 50);
                    int[] pctWidth1 = { 30, 10, 10 };
                    Independentsoft.Office.Word.Paragraph[] th1 = {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Summary"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Previous"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "Current"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true)
            };


                    bool isFirstRowInTable = false;
                    if (!string.IsNullOrEmpty(crit1StringVisual) || !string.IsNullOrEmpty(crit2StringVisual))
                    {
                        if (string.IsNullOrEmpty(crit1StringVisual))
                        {
                            crit1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(crit2StringVisual))
                        {
                            crit2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            // Same lazy header as in the modern branch, using the black-bordered
                            // header helper.
                            var data = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(th1, pctWidth1, "center", table45);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr8 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell visual1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, critCell2, false, false, critCell2String), pctWidth1[0]);

                        Independentsoft.Office.Word.Tables.Cell visual2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell visual3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, critCell2, false, false, critCell2String), pctWidth1[2]);

                        hr8.Add(visual1);
                        hr8.Add(visual2);
                        hr8.Add(visual3);

                        // Rows are added before shading, as in the modern branch; the shading then
                        // changes cells of hr8.
                        OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(table45, hr8);
                        if (!crit1StringVisual.Equals(crit2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr8.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr8.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(imp1StringVisual) || !string.IsNullOrEmpty(imp2StringVisual))
                    {
                        if (string.IsNullOrEmpty(imp1StringVisual))
                        {
                            imp1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(imp2StringVisual))
                        {
                            imp2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(th1, pctWidth1, "center", table45);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr9 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell histor1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, imp2, false, false, imp2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell histor2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell histor3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, imp2, false, false, imp2String), pctWidth1[2]);

                        hr9.Add(histor1);
                        hr9.Add(histor2);
                        hr9.Add(histor3);

                        OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(table45, hr9);
                        if (!imp1StringVisual.Equals(imp2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr9.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr9.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(other1StringVisual) || !string.IsNullOrEmpty(other2StringVisual))
                    {
                        if (string.IsNullOrEmpty(other1StringVisual))
                        {
                            other1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(other2StringVisual))
                        {
                            other2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(th1, pctWidth1, "center", table45);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row hr10 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell school1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, ""), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell school2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell school3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[2]);

                        hr10.Add(school1);
                        hr10.Add(school2);
                        hr10.Add(school3);

                        OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(table45, hr10);
                        if (!other1StringVisual.Equals(other2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr10.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)hr10.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(patch1StringVisual) || !string.IsNullOrEmpty(patch2StringVisual))
                    {
                        if (string.IsNullOrEmpty(patch1StringVisual))
                        {
                            patch1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(patch2StringVisual))
                        {
                            patch2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(th1, pctWidth1, "center", table45);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row ymca1 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell visua1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, patch2, false, false, patch2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell visua2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell visua3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, patch2, false, false, patch2String), pctWidth1[2]);

                        ymca1.Add(visua1);
                        ymca1.Add(visua2);
                        ymca1.Add(visua3);

                        OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(table45, ymca1);
                        if (!patch1StringVisual.Equals(patch2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ymca1.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ymca1.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    if (!string.IsNullOrEmpty(service1StringVisual) || !string.IsNullOrEmpty(service2StringVisual))
                    {
                        if (string.IsNullOrEmpty(service1StringVisual))
                        {
                            service1StringVisual = "0";
                        }
                        if (string.IsNullOrEmpty(service2StringVisual))
                        {
                            service2StringVisual = "0";
                        }

                        if (!isFirstRowInTable)
                        {
                            var data = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(th1, pctWidth1, "center", table45);
                            isFirstRowInTable = true;
                        }

                        Independentsoft.Office.Word.Tables.Row socialfai1 = new Independentsoft.Office.Word.Tables.Row();

                        Independentsoft.Office.Word.Tables.Cell social1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, service2, false, false, service2String), pctWidth1[0]);
                        Independentsoft.Office.Word.Tables.Cell social2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false, ""), pctWidth1[1]);
                        Independentsoft.Office.Word.Tables.Cell social3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, service2, false, false, service2String), pctWidth1[2]);

                        socialfai1.Add(social1);
                        socialfai1.Add(social2);
                        socialfai1.Add(social3);

                        OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(table45, socialfai1);
                        if (!service1StringVisual.Equals(service2StringVisual))
                        {
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)socialfai1.Content[1], System.Drawing.Color.Yellow);
                            OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)socialfai1.Content[2], System.Drawing.Color.Yellow);
                        }
                    }
                    table45 = OfficeWordAPIUtil.TableTextSize(table45);

                    doc.Body.Add(table45);
                }
                else
                {
                    // Same no-missing-patches line as in the modern branch.
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "No missing patches detected."), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false));
                }




            }


        }


        /// <summary>
        /// Appends one 12-cell row to the domain summary table: computer name (a link when
        /// enableHyperlinks), IP, then previous and current counts for critical, important, other,
        /// security updates and service packs. Zero or missing counts show as "-", so a pair is
        /// shaded yellow only when its texts differ, e.g. "-" against "2" or "4" against "3".
        /// Shading is applied to the row returned by the row helper.
        /// </summary>
        public static void SummaryTableRowPreviousAndCurrent
            (string domainName, List<WindowsPatchReport2.CpuData> computerListPrevious, List<WindowsPatchReport2.CpuData> computerListCurrent, Independentsoft.Office.Word.Tables.Table overviewTable, WordDocument doc, bool enableHyperlinks)
        {
            // Only the case where both lists are null returns early; the loops below need each
            // list non-null, and the callers pass empty lists for a missing side.
            if (computerListPrevious == null && computerListCurrent == null) return;

            string cn1 = "";
            string cn2 = "";
            string ip1 = "";
            string ip2 = "";
            bool crit1 = false;
            bool crit2 = false;
            bool critCell1 = false;
            bool critCell2 = false;
            bool imp1 = false;
            bool imp2 = false;
            string crit1String = "";
            string crit2String = "";
            string critCell1String = "";
            string critCell2String = "";
            string imp1String = "";
            string imp2String = "";
            string crit1StringVisual = "";
            string crit2StringVisual = "";
            string imp1StringVisual = "";
            string imp2StringVisual = "";
            string other1StringVisual = "";
            string other2StringVisual = "";


            bool patch1 = false;
            bool patch2 = false;
            bool service1 = false;
            bool service2 = false;
            string patch1String = "";
            string patch2String = "";
            string service1String = "";
            string service2String = "";
            string patch1StringVisual = "";
            string patch2StringVisual = "";
            string service1StringVisual = "";
            string service2StringVisual = "";



            // Previous side: "-" for zero and the count otherwise, with no flag or color.
            foreach (WindowsPatchReport2.CpuData cpuData in computerListPrevious)
            {
                Independentsoft.Office.Word.Tables.Row previousrow = new Independentsoft.Office.Word.Tables.Row();
                int[] pctWidth = { 15, 10, 15, 15, 15, 15, 15 };

                bool oldCritik = false;
                if (cpuData.critical > 0) oldCritik = true;
                bool oldImportantik = false;
                if (cpuData.important > 0) oldImportantik = true;
                bool oldSecurity = false;
                if (cpuData.securityUpdates > 0) oldSecurity = true;
                bool oldServiceType = false;
                if (cpuData.servicePacks > 0) oldServiceType = true;

                // Only the bare computer name is kept here, without the domain; the link target
                // adds the domain in front.
                cn1 = cpuData.CpuName;
                ip1 = cpuData.ip;
                crit1 = false;
                crit1String = oldCritik ? "" : "";
                crit1StringVisual = oldCritik ? cpuData.critical.ToString() : "-";
                critCell1 = false;
                critCell1String = oldCritik ? "" : "";
                imp1StringVisual = oldImportantik ? cpuData.important.ToString() : "-";
                imp1 = false;
                imp1String = oldImportantik ? "" : "";
                other1StringVisual = (cpuData.other > 0) ? cpuData.other.ToString() : "-";


                patch1StringVisual = oldSecurity ? cpuData.securityUpdates.ToString() : "-";
                patch1 = false;
                patch1String = oldSecurity ? "" : "";
                service1StringVisual = oldServiceType ? cpuData.servicePacks.ToString() : "-";
                service1 = false;
                service1String = oldServiceType ? "" : "";


            }
            // Current side: red for non-zero critical and security update counts, black for
            // non-zero important and service pack counts.
            foreach (WindowsPatchReport2.CpuData cpuData in computerListCurrent)
            {
                Independentsoft.Office.Word.Tables.Row currentrow = new Independentsoft.Office.Word.Tables.Row();
                int[] pctWidth = { 15, 10, 15, 15, 15, 15, 15 };


                bool oldCritik = false;
                if (cpuData.critical > 0) oldCritik = true;
                bool oldImportantik = false;
                if (cpuData.important > 0) oldImportantik = true;
                bool oldSecurity = false;
                if (cpuData.securityUpdates > 0) oldSecurity = true;
                bool oldServiceType = false;
                if (cpuData.servicePacks > 0) oldServiceType = true;

                cn2 = cpuData.CpuName;
                ip2 = cpuData.ip;
                crit2 = oldCritik;
                crit2String = oldCritik ? "red" : "";
                crit2StringVisual = oldCritik ? cpuData.critical.ToString() : "-";
                critCell2 = oldCritik;
                critCell2String = oldCritik ? "red" : "";
                imp2StringVisual = oldImportantik ? cpuData.important.ToString() : "-";
                imp2 = oldImportantik;
                imp2String = oldImportantik ? "black" : "";
                other2StringVisual = (cpuData.other > 0) ? cpuData.other.ToString() : "-";

                patch2StringVisual = oldSecurity ? cpuData.securityUpdates.ToString() : "-";
                patch2 = oldSecurity;
                patch2String = oldSecurity ? "red" : "";
                service2StringVisual = oldServiceType ? cpuData.servicePacks.ToString() : "-";
                service2 = oldServiceType;
                service2String = oldServiceType ? "black" : "";

            }

            int[] pctWidthB = { 12, 12, 7, 7, 7, 7, 7, 7, 9, 9, 8, 8 };
            Independentsoft.Office.Word.Tables.Row headerrowA = new Independentsoft.Office.Word.Tables.Row();
            string domainString = "";

            // The name shown is the current scan's CpuName, or the previous one when the computer
            // is missing from the newer scan.
            if (!String.IsNullOrEmpty(cn2))
            {
                domainString = cn2;
            }
            else
            {
                if (!String.IsNullOrEmpty(cn1))
                {
                    domainString = cn1;
                }
            }



            // Right border in the table header background color, applied only in the legacy layout
            // to the name and IP cells.
            RightBorder stopper = new Independentsoft.Office.Word.RightBorder()
            {
                Style = Independentsoft.Office.Word.StandardBorderStyle.Single,
                Color = OfficeWordAPIUtil.TableHeaderBackgroundColor,
            };
            Independentsoft.Office.Word.Tables.Row hr2 = new Independentsoft.Office.Word.Tables.Row();


            // The link target is domainName + computer name, the same concatenation the domain
            // path of the table of contents uses for computer entries.
            if (enableHyperlinks)
            {
                Independentsoft.Office.Word.Tables.Cell visual1link = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(domainName + domainString, domainString, "", doc, category), pctWidthB[0]);
                if (!OfficeWordAPIUtil.ReportModernizationEnabled) visual1link.RightBorder = stopper;

                hr2.Add(visual1link);
            }
            else
            {
                // Without links, the name cell takes the current critical flag and its text color
                // is set to the current critical color.
                Independentsoft.Office.Word.Tables.Cell visual1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(domainString, Independentsoft.Office.Word.HorizontalAlignmentType.Left, crit2, false, false), pctWidthB[0]);
                if (!OfficeWordAPIUtil.ReportModernizationEnabled) visual1.RightBorder = stopper;

                OfficeWordAPIUtil.ColorCellText(visual1, crit2String);
                hr2.Add(visual1);

            }
            Independentsoft.Office.Word.Tables.Cell visual2 = new Independentsoft.Office.Word.Tables.Cell();
            visual2.Width = new Width(TableWidthUnit.Percent, pctWidthB[1]);
            if (!OfficeWordAPIUtil.ReportModernizationEnabled) visual2.RightBorder = stopper;


            bool isGreenRowInTable = false;
            // IP selection mirrors the name: current first, previous when the current is empty.
            string ip22 = "";
            if (!String.IsNullOrEmpty(ip2))
            {
                ip22 = ip2;
            }
            else if (!String.IsNullOrEmpty(ip1))
            {
                ip22 = ip1;
            }

            Independentsoft.Office.Word.Paragraph pip22 = OfficeWordAPIUtil.CreateParagraph(ip22, Independentsoft.Office.Word.HorizontalAlignmentType.Left, crit2, false, false, crit2String);
            visual2.Add(pip22);
            hr2.Add(visual2);


            // Turns empty text into "-" for a side whose list was empty; a present side already
            // holds "-" for zero, so "-" against "-" compares equal and is not shaded.
            crit1StringVisual = !string.IsNullOrEmpty(crit1StringVisual) ? crit1StringVisual : "-";
            crit2StringVisual = !string.IsNullOrEmpty(crit2StringVisual) ? crit2StringVisual : "-";

            imp1StringVisual = !string.IsNullOrEmpty(imp1StringVisual) ? imp1StringVisual : "-";
            imp2StringVisual = !string.IsNullOrEmpty(imp2StringVisual) ? imp2StringVisual : "-";

            other1StringVisual = !string.IsNullOrEmpty(other1StringVisual) ? other1StringVisual : "-";
            other2StringVisual = !string.IsNullOrEmpty(other2StringVisual) ? other2StringVisual : "-";

            patch1StringVisual = !string.IsNullOrEmpty(patch1StringVisual) ? patch1StringVisual : "-";
            patch2StringVisual = !string.IsNullOrEmpty(patch2StringVisual) ? patch2StringVisual : "-";

            service1StringVisual = !string.IsNullOrEmpty(service1StringVisual) ? service1StringVisual : "-";
            service2StringVisual = !string.IsNullOrEmpty(service2StringVisual) ? service2StringVisual : "-";


            // Cells go in grid order: indices 2–3 critical, 4–5 important, 6–7 other, 8–9 security
            // updates, 10–11 service packs; the shading below relies on these indices.
            Independentsoft.Office.Word.Tables.Cell visual3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, critCell1, false, false, critCell1String), pctWidthB[2]);
            hr2.Add(visual3);


            Independentsoft.Office.Word.Tables.Cell visual4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(crit2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, critCell2, false, false, critCell2String), pctWidthB[3]);
            hr2.Add(visual4);


            bool isGreen = false;
            // Each comparison is done on display text, after the "-" normalization, so zero on
            // both sides never counts as a change.
            if (!crit1StringVisual.Equals(crit2StringVisual))
            {
                isGreen = true;
            }



            Independentsoft.Office.Word.Tables.Cell visual5 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, imp1, false, false, imp1String), pctWidthB[4]);
            hr2.Add(visual5);

            Independentsoft.Office.Word.Tables.Cell visual6 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(imp2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, imp2, false, false, imp2String), pctWidthB[5]);
            hr2.Add(visual6);

            bool isGreen2 = false;
            if (!imp1StringVisual.Equals(imp2StringVisual))
            {
                isGreen2 = true;
            }
            Independentsoft.Office.Word.Tables.Cell visual7 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false), pctWidthB[6]);
            hr2.Add(visual7);

            Independentsoft.Office.Word.Tables.Cell visual8 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(other2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false), pctWidthB[7]);
            hr2.Add(visual8);

            bool isGreen3 = false;
            if (!other1StringVisual.Equals(other2StringVisual))
            {
                isGreen3 = true;
            }

            Independentsoft.Office.Word.Tables.Cell visual9 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, patch1, false, false, patch1String), pctWidthB[8]);
            hr2.Add(visual9);

            Independentsoft.Office.Word.Tables.Cell visual10 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(patch2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, patch2, false, false, patch2String), pctWidthB[9]);
            hr2.Add(visual10);

            bool isGreen4 = false;
            if (!patch1StringVisual.Equals(patch2StringVisual))
            {
                isGreen4 = true;
            }

            Independentsoft.Office.Word.Tables.Cell visual11 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service1StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, service1, false, false, service1String), pctWidthB[10]);
            hr2.Add(visual11);

            Independentsoft.Office.Word.Tables.Cell visual12 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(service2StringVisual, Independentsoft.Office.Word.HorizontalAlignmentType.Center, service2, false, false, service2String), pctWidthB[11]);
            hr2.Add(visual12);

            bool isGreen5 = false;
            if (!service1StringVisual.Equals(service2StringVisual))
            {
                isGreen5 = true;
            }

            Independentsoft.Office.Word.Tables.Row ip = new Independentsoft.Office.Word.Tables.Row();

            // The row returned by the helper is the one that is shaded, so the shading lands on
            // the row held by the table.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ip = ReportModernUtil.AddRowToTableReportModernization(overviewTable, hr2, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                ip = OfficeWordAPIUtil.AddRowToTableWithBottomBlackLine(overviewTable, hr2);
            }

            Color switche = System.Drawing.Color.FromArgb(242, 242, 242);

            if (isGreenRowInTable)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[1], System.Drawing.Color.Yellow);
            }


            // Each flag shades both cells of its Previous/Current pair together.
            if (isGreen)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[2], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[3], System.Drawing.Color.Yellow);

            }
            if (isGreen2)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[4], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[5], System.Drawing.Color.Yellow);

            }
            if (isGreen3)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[6], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[7], System.Drawing.Color.Yellow);


            }
            if (isGreen4)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[8], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[9], System.Drawing.Color.Yellow);


            }
            if (isGreen5)
            {
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[10], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((Independentsoft.Office.Word.Tables.Cell)ip.Content[11], System.Drawing.Color.Yellow);
            }

        }


        /// <summary>
        /// Maps each domain's Name to its computers and adds "No Domain" for the computers returned
        /// for id -1. Because the indexer assigns, a later domain with the same Name replaces the
        /// earlier list. GetComputerByComputerNameAndDomainName reads this map.
        /// </summary>
        public static Dictionary<string, List<Computer>> GetDomainNamesAndComputerListsFromGetDomainCPU(AssessmentData data)
        {
            Dictionary<string, List<Computer>> domainNameToComputerList = new Dictionary<string, List<Computer>>();
            foreach (SqlDomain sd in data.GetDomains())
            {
                List<Computer> computers = WindowsPatchReport2.GetDomainCPU(data, sd.id);
                domainNameToComputerList[sd.Name] = computers;
            }
            List<Computer> noDomainComputers = WindowsPatchReport2.GetDomainCPU(data, -1);
            // The forNoDomain lookups read the "No Domain" key; a domain actually named "No
            // Domain" would have its list replaced here.
            domainNameToComputerList["No Domain"] = noDomainComputers;

            return domainNameToComputerList;
        }

    }
}
