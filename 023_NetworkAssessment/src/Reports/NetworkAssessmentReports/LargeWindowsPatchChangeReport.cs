/*
 * Builds a landscape Word change report that compares the missing Windows patches found by an
 * older and a newer assessment scan, computer by computer. GenerateAssessmentDocument drives the
 * work. It sets the thread culture and report style, writes the headers and cover, and derives
 * per-computer patch dictionaries, combined name lists and per-domain totals for both scans: once
 * for domain computers and once for computers outside a domain. It then writes a table of contents
 * and a numbered chapter per group, each holding a chart of previous versus current totals, a
 * side-by-side summary table from AddPatchChangeSummaryTable and
 * SummaryTableRowPreviousAndCurrent, and one subsection per computer from
 * TextBeforeComputerPatchSummary and MergeOldAndNewPatchTable. Output is split into chunks through
 * PageChunkManager at page breaks. Bookmark ids collected along the way are handed to it only
 * after the last chunk is saved.
 */
using Independentsoft.Office.Doc;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using IndepWord = Independentsoft.Office.Word;
using IndepTable = Independentsoft.Office.Word.Tables;
using System.Threading;
using System.Drawing;
using NetworkAssessment.Util;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// All members are static, so the class holds no per-instance state. Methods share data only
    /// through arguments and the static category string. Many helpers, such as
    /// GetDomainComputerKvpsAndPatchesDict, come from the LargeWindowsPatchChangeReport2 base and
    /// are called both qualified and unqualified.
    /// </summary>
    public class LargeWindowsPatchChangeReport : LargeWindowsPatchChangeReport2
    {
        /// <summary>
        /// Six-digit RGB hex for yellow. It is passed to OfficeWordAPIUtil.ChangeRunShadingColor to
        /// shade the status runs that MergeOldAndNewPatchTable rewrites as " (New)" or "Installed".
        /// </summary>
        public const string yellowBGColorString = "FFFF00";

        /// <summary>
        /// Runs GenerateAssessmentDocument with an in-memory stream as the output stream and
        /// returns that stream's contents. All other inputs are passed through unchanged, so pcm
        /// still receives whatever chunks the generator saves.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm,
            ReportTheme theme,
            IReportStyle reportStyle,
            AssessmentData oldData, AssessmentData newData)
        {
            MemoryStream docStream = new MemoryStream();
            GenerateAssessmentDocument(pcm, theme, reportStyle, docStream, oldData, newData);
            // MemoryStream.ToArray copies every byte written, whatever the current position, so no
            // rewind is needed before reading the result.
            return docStream.ToArray();
        }

        /// <summary>
        /// Localisation category shared by every IL8NHelper._getstring call in this class. Each
        /// call pairs it with a key such as "S22" and an English text.
        /// </summary>
        static string category = "WindowsPatch";
        /// <summary>
        /// Main generator; the order of steps matters. Culture and style come first because later
        /// helpers format numbers and compare names under the thread culture. The cover and table
        /// of contents precede all chapters, and the bookmark rewrite runs only after the final
        /// SaveChunk. Any exception inside the try is logged and swallowed, so the method returns
        /// normally even when generation stops partway.
        /// </summary>
        public static void GenerateAssessmentDocument(PageChunkManager pcm,
            ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            AssessmentData oldData, AssessmentData newData)
        {
            // Filled with bookmark ids and targets as TextBeforeComputerPatchSummary adds each
            // computer's bookmark. It is passed by ref into every subsection call and finally
            // given to pcm so links between chunk files can be rewritten.
            Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

            var current = Thread.CurrentThread.CurrentCulture;
            // SetRunDateAd is applied both to the passed style and to the style held by newData,
            // each time with newData and false. Helpers that read either object therefore see the
            // same setting.
            reportStyle.SetRunDateAd(newData, false);
            newData.reportStyle.SetRunDateAd(newData, false);
            IReportStyle r = reportStyle;
            try
            {
                // The thread culture follows the newer scan and falls back to en-US when its
                // culture string is null or empty. It governs number-to-string formatting, every
                // CurrentCultureIgnoreCase comparison below and the default ordering of the
                // SortedDictionary chart labels. An unknown culture name makes the CultureInfo
                // constructor throw, which ends in the catch at the bottom.
                if (string.IsNullOrEmpty(newData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);
                // Landscape mode and HeaderPadding are set on the style before
                // SetHeadersAndFooters and AddCoverTable use it. The page size for the section is
                // also read from this same style.
                r.IsLandscape = true;
                r.HeaderPadding = 151;

                OfficeWordAPIUtil officewordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cgu = new ChartsAndGraphs(theme);
                var assessmentDoc = new IndepWord.WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                // One section carries the shared margins and the landscape page size for the whole
                // body. The style definitions from CreateStyles are attached before any heading
                // paragraph is added.
                IndepWord.Sections.Section section = new IndepWord.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = r.GetLandscapePageSize();
                assessmentDoc.Body.Section = section;
                assessmentDoc.Body.Section = section;
                assessmentDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // patchHeader feeds both the page header and the cover's ReportName list. The S23
                // and S24 lookups carry the same English text under separate keys, so the cover
                // and the header can be localised independently.
                string patchHeader = IL8NHelper._getstring(category, "S22", "Windows Patch Assurance Change Report");
                string compassessment = IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string myHeaderText = IL8NHelper._getstring(category, "S24", "Consolidated Assessment");

                r.SetHeadersAndFooters(assessmentDoc, patchHeader, myHeaderText);

                r.ReportName = new List<string>() { compassessment, patchHeader };
                // ReportName must be filled before AddCoverTable, which is the step that renders
                // the cover from the style.
                r.AddCoverTable(assessmentDoc);

                // Ends the cover page. The document is passed by ref, so the helper may replace
                // assessmentDoc with another object, and later code must always go through the
                // variable rather than an earlier reference.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);

                // When the newer scan has no Windows computers, the helper adds its notice text.
                // The document so far is saved as a chunk and generation stops without a table of
                // contents or chapters. At that point bookmarkidAndTargetDict is still empty, so
                // skipping the final bookmark rewrite loses no entries.
                bool noComputersExist = WindowsPatchReport2.AddNoWindowsComputerTextAndReturnAdded(ref assessmentDoc, newData);
                if (noComputersExist)
                {
                    pcm.SaveChunk(assessmentDoc);
                    return;
                }

                // Patch summaries derived from each scan's Windows Update data are computed once
                // here and passed to every helper below. This avoids the short overloads further
                // down, which recompute them on every call.
                List<Msba> newMbsasFromWinUpdate = newData.GetMbsaPatchSummaryFromWindowsUpdates();
                List<Msba> oldMbsasFromWinUpdate = oldData.GetMbsaPatchSummaryFromWindowsUpdates();

                // Per-computer patch lists for each scan, keyed by a (domain, computer) pair. The
                // union of both scans' keys decides which computers appear, so a computer found in
                // only one scan still gets a summary row and a subsection.
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport2.GetDomainComputerKvpsAndPatchesDict(oldData);
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport2.GetDomainComputerKvpsAndPatchesDict(newData);
                List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames = LargeWindowsPatchChangeReport2.GetAllOldAndNewDomainAndComputerNames(oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict);
                // Maps from domain name to Computer list for each scan.
                // GetComputerByComputerNameAndDomainName uses them to find the Computer object
                // behind each pair before CpuData is built.
                Dictionary<string, List<Computer>> newDomainNamesAndComputerListsFromGetDomainCPU = LargeWindowsPatchChangeReport2.GetDomainNamesAndComputerListsFromGetDomainCPU(newData);
                Dictionary<string, List<Computer>> oldDomainNamesAndComputerListsFromGetDomainCPU = LargeWindowsPatchChangeReport2.GetDomainNamesAndComputerListsFromGetDomainCPU(oldData);

                // Per-domain totals for each scan (critical, important, other, security updates,
                // service packs), read by the chapter charts. The final false selects the domain
                // set rather than the no-domain set.
                List<WindowsPatchReport2.DomainCpus> newDomainCpus = LargeWindowsPatchChangeReport2.CalculateDomainDataSetFromDictionary(newData, newDomainComputerKvpsAndPatchesDict, newMbsasFromWinUpdate, newDomainNamesAndComputerListsFromGetDomainCPU, false);
                List<WindowsPatchReport2.DomainCpus> oldDomainCpus = LargeWindowsPatchChangeReport2.CalculateDomainDataSetFromDictionary(oldData, oldDomainComputerKvpsAndPatchesDict, oldMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, false);

                // Chapter names come from the combined old-and-new pairs, so a domain seen in
                // either scan can get its own chapter.
                List<string> sortedDomainNamesListFromAllOldAndNewDomainAndComputerNames = LargeWindowsPatchChangeReport2.GetSortedDomainNamesListFromAllOldAndNewDomainAndComputerNames(allOldAndNewDomainAndComputerNames);

                // The same derivation is repeated with forNoDomain true for computers outside a
                // domain. These lists feed the second group of chapters. The no-domain totals
                // below still receive the domain computer maps, and the true flag tells the helper
                // which set to build.
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldNoDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport2.GetDomainComputerKvpsAndPatchesDict(oldData, true);
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newNoDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport2.GetDomainComputerKvpsAndPatchesDict(newData, true);
                List<KeyValuePair<string, string>> allOldAndNewNoDomainAndComputerNames = LargeWindowsPatchChangeReport2.GetAllOldAndNewDomainAndComputerNames(oldNoDomainComputerKvpsAndPatchesDict, newNoDomainComputerKvpsAndPatchesDict);

                List<WindowsPatchReport2.DomainCpus> newNoDomainCpus = LargeWindowsPatchChangeReport2.CalculateDomainDataSetFromDictionary(newData, newNoDomainComputerKvpsAndPatchesDict, newMbsasFromWinUpdate, newDomainNamesAndComputerListsFromGetDomainCPU, true);
                List<WindowsPatchReport2.DomainCpus> oldNoDomainCpus = LargeWindowsPatchChangeReport2.CalculateDomainDataSetFromDictionary(oldData, oldNoDomainComputerKvpsAndPatchesDict, oldMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, true);

                List<string> sortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames = LargeWindowsPatchChangeReport2.GetSortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames(allOldAndNewNoDomainAndComputerNames);

                // Written before any chapter, using the same lists the chapter loops iterate. Its
                // numbering starts at 1, as num does here, so entry numbers follow the chapter
                // headings as long as both walk the lists in the same order.
                NewTableofContent(assessmentDoc, allOldAndNewDomainAndComputerNames, sortedDomainNamesListFromAllOldAndNewDomainAndComputerNames, allOldAndNewNoDomainAndComputerNames, sortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames);

                // num numbers chapters across both loops and is never reset. Domain chapters get
                // 1..n and no-domain chapters continue at n+1. nextSet numbers computer
                // subsections within a chapter and restarts at 1 for each one; for example, the
                // second computer of chapter 3 is headed "3.2 - ...".
                int num = 1;
                int nextSet = 1;
                foreach (string d in sortedDomainNamesListFromAllOldAndNewDomainAndComputerNames)
                {
                    // Starts the chapter with a "num - name" Heading 1 on a new page. Its bookmark
                    // is the raw domain name, unlike computer bookmarks, which go through
                    // GetBookmarkId.
                    OfficeWordAPIUtil.AddPageBreakH1(assessmentDoc, num.ToString() + " - " + d, "Heading 1");
                    OfficeWordAPIUtil.AddBookmark(d, assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    // The first flag is computed from the current (new) totals and the second from
                    // the previous (old) totals. Both true gives the comparison chart, current
                    // only gives a current-only chart, and previous only gives a previous-only
                    // chart. When neither list has the name, no chart is added and the chapter
                    // goes straight to the summary table.
                    bool oldDomainCpusContainsThisDomainName = LargeWindowsPatchChangeReport2.ListDomainCpusContainsDomainNameIgnoreCase(newDomainCpus, d);
                    bool newDomainCpusContainsThisDomainName = LargeWindowsPatchChangeReport2.ListDomainCpusContainsDomainNameIgnoreCase(oldDomainCpus, d);
                    if (oldDomainCpusContainsThisDomainName && newDomainCpusContainsThisDomainName)
                    {
                        bool domainNameExistsInFirst = false;
                        // The lookup reports through its ref flag whether a match was found. The
                        // five totals are added only on a match, always in the same order:
                        // critical, important, other, security updates, service packs.
                        WindowsPatchReport2.DomainCpus foundDomainCpus = LargeWindowsPatchChangeReport2.GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(newDomainCpus, d, ref domainNameExistsInFirst);
                        Dictionary<string, int> currentMissingPatchesByDomain = new Dictionary<string, int>();
                        if (domainNameExistsInFirst)
                        {
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), foundDomainCpus.domainCritical);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), foundDomainCpus.domainImportant);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), foundDomainCpus.domainOther);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), foundDomainCpus.MSBASecurityUpdates);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), foundDomainCpus.MSBAServicePacks);
                        }
                        // Same lookup against the previous scan's totals, building the matching
                        // five-entry dictionary with identical labels.
                        bool domainNameExistsInOlder = false;
                        WindowsPatchReport2.DomainCpus foundDomainCpusOlder = LargeWindowsPatchChangeReport2.GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(oldDomainCpus, d, ref domainNameExistsInOlder);
                        Dictionary<string, int> previousMissingPatchesByDomain = new Dictionary<string, int>();
                        if (domainNameExistsInOlder)
                        {
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), foundDomainCpusOlder.domainCritical);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), foundDomainCpusOlder.domainImportant);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), foundDomainCpusOlder.domainOther);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), foundDomainCpusOlder.MSBASecurityUpdates);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), foundDomainCpusOlder.MSBAServicePacks);
                        }

                        // Both sets go into one sorted map, with localised " (Current)" or "
                        // (Previous)" appended to each label. The loop reads five entries from
                        // each dictionary by position, so both must hold all five labels, and the
                        // two suffixes must differ for Add to accept the keys. With the default
                        // string comparer, bars follow label order under the current culture. In
                        // English, for example, "Missing Critical Patches (Current)" sorts just
                        // before "Missing Critical Patches (Previous)".
                        var currentAndPreviousMissingPatchesByDomain = new SortedDictionary<string, int>();
                        for (int i = 0; i < 5; i++)
                        {
                            currentAndPreviousMissingPatchesByDomain.Add(currentMissingPatchesByDomain.ElementAt(i).Key + IL8NHelper._getstring(category, "S61", " (Current)"), currentMissingPatchesByDomain.ElementAt(i).Value);
                            currentAndPreviousMissingPatchesByDomain.Add(previousMissingPatchesByDomain.ElementAt(i).Key + IL8NHelper._getstring(category, "S62", " (Previous)"), previousMissingPatchesByDomain.ElementAt(i).Value);
                        }

                        // The chart variant follows the report's chart quality. Legacy inserts the
                        // plain bar chart at its own size. Standard2D and Transparent3D use the
                        // larger chart, differing only in the boolean passed, scaled to 768 by
                        // 396. Any other quality value adds no chart. Each bitmap is disposed
                        // right after it is turned into a paragraph.
                        if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), d, "", new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bm, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), d, "", false, new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 768, 396, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), d, "", true, new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 768, 396, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                    }
                    else if (oldDomainCpusContainsThisDomainName && !newDomainCpusContainsThisDomainName)
                    {
                        //Insert Current Picture
                        InsertDomainPicture(assessmentDoc, newDomainCpus, d, IL8NHelper._getstring(category, "S61", " (Current)"), reportStyle);
                    }
                    else if (newDomainCpusContainsThisDomainName && !oldDomainCpusContainsThisDomainName)
                    {
                        //Insert Previous Picture
                        InsertDomainPicture(assessmentDoc, oldDomainCpus, d, IL8NHelper._getstring(category, "S62", " (Previous)"), reportStyle);
                    }

                    //The side by side should occur after the picture chart.
                    Independentsoft.Office.Word.Tables.Table overviewTable = AddPatchChangeSummaryTable(assessmentDoc, oldData, newData, allOldAndNewDomainAndComputerNames, oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict, true, d, oldMbsasFromWinUpdate, newMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, newDomainNamesAndComputerListsFromGetDomainCPU);

                    // The loop walks every combined (domain, computer) pair and keeps only those
                    // whose domain equals d, case-insensitively under the current culture. nextSet
                    // restarts so subsection numbers count only this chapter's computers.
                    nextSet = 1;
                    foreach (var kvp in allOldAndNewDomainAndComputerNames)
                    {
                        if (!kvp.Key.Equals(d, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        // Each computer begins on a new page that pcm may use as a chunk boundary.
                        // The document goes by ref again, so assessmentDoc can change here.
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        List<WindowsPatchReport2.CpuData> cdOld = new List<WindowsPatchReport2.CpuData>();
                        List<WindowsPatchReport2.CpuData> cdNew = new List<WindowsPatchReport2.CpuData>();
                        // ta and tn start as empty basic tables. ContainsKey uses KeyValuePair's
                        // default equality, which compares both strings exactly, unlike the
                        // case-insensitive filter above. When a computer is found, its table is
                        // replaced by the patchTable of the last CpuData in the returned list.
                        IndepTable.Table ta = OfficeWordAPIUtil.BasicTable();
                        IndepTable.Table tn = OfficeWordAPIUtil.BasicTable();
                        if (oldDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                        {
                            // The pair's Key is the domain and its Value the computer, so they are
                            // passed in swapped order to a lookup that takes the computer name
                            // first.
                            Computer cpuOld = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(oldData, kvp.Value, kvp.Key, oldDomainNamesAndComputerListsFromGetDomainCPU);

                            cdOld = LargeWindowsPatchChangeReport2.CreateCpuData(oldData, cpuOld, oldMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData c in cdOld)
                            {
                                ta = c.patchTable;
                            }
                        }
                        if (newDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                        {
                            Computer cpuNew = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(newData, kvp.Value, kvp.Key, newDomainNamesAndComputerListsFromGetDomainCPU);
                            cdNew = LargeWindowsPatchChangeReport2.CreateCpuData(newData, cpuNew, newMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData c in cdNew)
                            {
                                tn = c.patchTable;
                            }
                        }

                        // The name comes from the pair rather than from CpuData, so the heading
                        // and bookmark still get a name when one scan lacks this computer.
                        string computerName = kvp.Value;

                        // Writes the subsection heading, bookmark, IP line and the small
                        // previous/current count table. It runs before the merged patch table so
                        // that the detail table follows its heading.
                        TextBeforeComputerPatchSummary(pcm, assessmentDoc, d, computerName, cdOld, cdNew, num, nextSet, ref bookmarkidAndTargetDict);

                        nextSet++;

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        // A null table counts as zero rows. The merge runs when either table has
                        // any content. MergeOldAndNewPatchTable itself reads each source from
                        // index 1, skipping index 0.
                        int oldRows = 0;
                        if (ta != null) oldRows = ta.Content.Count;
                        int newRows = 0;
                        if (tn != null) newRows = tn.Content.Count;

                        if (oldRows > 0 || newRows > 0)
                        {
                            IndepTable.Table merged = MergeOldAndNewPatchTable(ta, tn);
                            assessmentDoc.Body.Add(merged);
                        }
                    }

                    // num advances once per chapter, after all of its computers are written.
                    num++;
                }


                // No-domain chapters repeat the domain-chapter steps using the forNoDomain
                // variants of every list. Every heading here gets the same bookmark name
                // "nodomain", so multiple no-domain groups share it.
                foreach (string nd in sortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames)
                {
                    OfficeWordAPIUtil.AddPageBreakH1(assessmentDoc, num.ToString() + " - " + nd, "Heading 1");
                    OfficeWordAPIUtil.AddBookmark("nodomain", assessmentDoc, null, null);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                    // Same mapping as in the domain loop: the first flag reads the current
                    // no-domain totals and the second reads the previous ones.
                    bool oldDomainCpusContainsThisNoDomainName = LargeWindowsPatchChangeReport2.ListDomainCpusContainsDomainNameIgnoreCase(newNoDomainCpus, nd);
                    bool newDomainCpusContainsThisNoDomainName = LargeWindowsPatchChangeReport2.ListDomainCpusContainsDomainNameIgnoreCase(oldNoDomainCpus, nd);
                    if (oldDomainCpusContainsThisNoDomainName && newDomainCpusContainsThisNoDomainName)
                    {
                        bool domainNameExistsInFirst = false;
                        // Same five-label dictionaries, sorted current/previous map and chart
                        // selection as the domain chapters, this time keyed by the no-domain group
                        // name nd.
                        WindowsPatchReport2.DomainCpus foundDomainCpusNoDomain = LargeWindowsPatchChangeReport2.GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(newNoDomainCpus, nd, ref domainNameExistsInFirst);
                        Dictionary<string, int> currentMissingPatchesByDomain = new Dictionary<string, int>();
                        if (domainNameExistsInFirst)
                        {
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), foundDomainCpusNoDomain.domainCritical);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), foundDomainCpusNoDomain.domainImportant);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), foundDomainCpusNoDomain.domainOther);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), foundDomainCpusNoDomain.MSBASecurityUpdates);
                            currentMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), foundDomainCpusNoDomain.MSBAServicePacks);
                        }
                        bool domainNameExistsInOlder = false;
                        WindowsPatchReport2.DomainCpus foundDomainCpusOlderNoDomain = LargeWindowsPatchChangeReport2.GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(oldNoDomainCpus, nd, ref domainNameExistsInOlder);
                        Dictionary<string, int> previousMissingPatchesByDomain = new Dictionary<string, int>();
                        if (domainNameExistsInOlder)
                        {
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), foundDomainCpusOlderNoDomain.domainCritical);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), foundDomainCpusOlderNoDomain.domainImportant);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), foundDomainCpusOlderNoDomain.domainOther);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), foundDomainCpusOlderNoDomain.MSBASecurityUpdates);
                            previousMissingPatchesByDomain.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), foundDomainCpusOlderNoDomain.MSBAServicePacks);
                        }

                        var currentAndPreviousMissingPatchesByDomain = new SortedDictionary<string, int>();
                        for (int i = 0; i < 5; i++)
                        {
                            currentAndPreviousMissingPatchesByDomain.Add(currentMissingPatchesByDomain.ElementAt(i).Key + IL8NHelper._getstring(category, "S61", " (Current)"), currentMissingPatchesByDomain.ElementAt(i).Value);
                            currentAndPreviousMissingPatchesByDomain.Add(previousMissingPatchesByDomain.ElementAt(i).Key + IL8NHelper._getstring(category, "S62", " (Previous)"), previousMissingPatchesByDomain.ElementAt(i).Value);
                        }

                        if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), nd, "", new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bm, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), nd, "", false, new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 768, 396, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                        else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap bm = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(currentAndPreviousMissingPatchesByDomain, IL8NHelper._getstring(category, "S27", "Summary"), nd, "", true, new ChartSettings(reportStyle.GetAlphaValue()));
                            assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 768, 396, IndepWord.HorizontalAlignmentType.Center));
                            bm.Dispose();
                        }
                    }
                    else if (oldDomainCpusContainsThisNoDomainName && !newDomainCpusContainsThisNoDomainName)
                    {
                        //Insert Current Picture
                        InsertDomainPicture(assessmentDoc, newNoDomainCpus, nd, IL8NHelper._getstring(category, "S61", " (Current)"), reportStyle);
                    }
                    else if (newDomainCpusContainsThisNoDomainName && !oldDomainCpusContainsThisNoDomainName)
                    {
                        //Insert Previous Picture
                        InsertDomainPicture(assessmentDoc, oldNoDomainCpus, nd, IL8NHelper._getstring(category, "S62", " (Previous)"), reportStyle);
                    }

                    //The side by side should occur after the picture chart.
                    Independentsoft.Office.Word.Tables.Table overviewTable = AddPatchChangeSummaryTable(assessmentDoc, oldData, newData, allOldAndNewNoDomainAndComputerNames, oldNoDomainComputerKvpsAndPatchesDict, newNoDomainComputerKvpsAndPatchesDict, true, nd, oldMbsasFromWinUpdate, newMbsasFromWinUpdate, oldDomainNamesAndComputerListsFromGetDomainCPU, newDomainNamesAndComputerListsFromGetDomainCPU, true);

                    // The summary table above was requested with forNoDomain true, so it lists
                    // every no-domain pair without filtering by nd. The subsections in this loop
                    // are still filtered by nd.
                    nextSet = 1;
                    foreach (var kvp in allOldAndNewNoDomainAndComputerNames)
                    {
                        if (!kvp.Key.Equals(nd, StringComparison.CurrentCultureIgnoreCase))
                            continue;

                        OfficeWordAPIUtil.AddChunkablePageBreak(ref assessmentDoc, pcm);
                        List<WindowsPatchReport2.CpuData> cdOld = new List<WindowsPatchReport2.CpuData>();
                        List<WindowsPatchReport2.CpuData> cdNew = new List<WindowsPatchReport2.CpuData>();
                        IndepTable.Table ta = OfficeWordAPIUtil.BasicTable();
                        IndepTable.Table tn = OfficeWordAPIUtil.BasicTable();
                        if (oldNoDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                        {
                            // The true flag tells the lookup to search the no-domain entries. The
                            // maps passed are the same domain maps the domain loop uses.
                            Computer cpuOld = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(oldData, kvp.Value, kvp.Key, oldDomainNamesAndComputerListsFromGetDomainCPU, true);

                            cdOld = LargeWindowsPatchChangeReport2.CreateCpuData(oldData, cpuOld, oldMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData c in cdOld)
                            {
                                ta = c.patchTable;
                            }
                        }
                        if (newNoDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                        {
                            Computer cpuNew = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(newData, kvp.Value, kvp.Key, newDomainNamesAndComputerListsFromGetDomainCPU, true);
                            cdNew = LargeWindowsPatchChangeReport2.CreateCpuData(newData, cpuNew, newMbsasFromWinUpdate);
                            foreach (WindowsPatchReport2.CpuData c in cdNew)
                            {
                                tn = c.patchTable;
                            }
                        }

                        string computerName = kvp.Value;

                        LargeWindowsPatchChangeReport.TextBeforeComputerPatchSummary(pcm, assessmentDoc, nd, computerName, cdOld, cdNew, num, nextSet, ref bookmarkidAndTargetDict);

                        nextSet++;

                        OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

                        int oldRows = 0;
                        if (ta != null) oldRows = ta.Content.Count;
                        int newRows = 0;
                        if (tn != null) newRows = tn.Content.Count;

                        // Same rule as in the domain loop: merge and append only when either
                        // source table has content.
                        if (oldRows > 0 || newRows > 0)
                        {
                            IndepTable.Table merged = MergeOldAndNewPatchTable(ta, tn);
                            assessmentDoc.Body.Add(merged);
                        }
                    }

                    num++;
                }

                // The remaining content is saved as the last chunk. Only then are the bookmarks of
                // all chunks known, which is why the rewrite of the first docx must follow it.
                pcm.SaveChunk(assessmentDoc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // Exceptions from culture creation, chart drawing, positional dictionary reads or
                // any helper end here. They are written to ReportLogger and not rethrown, and no
                // final SaveChunk takes place on this path.
                ReportLogger.Log("Error generating document: " + e);
            }
        }

        /// <summary>
        /// Writes the localised "Table of Contents" Heading 1 and one empty paragraph, then hands
        /// the entries to NewTableofContentNonModernized. num and nextSet start at 1 and are passed
        /// by ref; their final values are dropped when this method returns.
        /// </summary>
        public static void NewTableofContent(Independentsoft.Office.Word.WordDocument doc, List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames, List<string> domainNames, List<KeyValuePair<string, string>> allOldAndNewNoDomainAndComputerNames, List<string> noDomainNames)
        {
            int num = 1;
            int nextSet = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            LargeWindowsPatchChangeReport2.NewTableofContentNonModernized(doc, allOldAndNewDomainAndComputerNames, domainNames, allOldAndNewNoDomainAndComputerNames, noDomainNames, ref num, ref nextSet);
        }

        /// <summary>
        /// Rebuilds the domain and no-domain pair lists from the two scans before calling the
        /// list-based overload. Each GetDomainComputerKvpsAndPatchesDict call recomputes patch
        /// data, so the generator above uses the list-based overload with values it already holds.
        /// </summary>
        public static void NewTableofContent(IndepWord.WordDocument doc, AssessmentData oldData, AssessmentData newData)
        {
            var names = GetAllOldAndNewDomainAndComputerNames(GetDomainComputerKvpsAndPatchesDict(oldData), GetDomainComputerKvpsAndPatchesDict(newData));
            var noDomainNames = GetAllOldAndNewDomainAndComputerNames(GetDomainComputerKvpsAndPatchesDict(oldData, true), GetDomainComputerKvpsAndPatchesDict(newData, true));
            NewTableofContent(doc, names, GetSortedDomainNamesListFromAllOldAndNewDomainAndComputerNames(names), noDomainNames, GetSortedNoDomainNamesListFromAllOldAndNewNoDomainAndComputerNames(noDomainNames));
        }

        /// <summary>
        /// Derives the patch summaries and domain computer maps from both scans on every call, then
        /// delegates. The work is repeated each time this overload is used.
        /// </summary>
        public static IndepTable.Table AddPatchChangeSummaryTable(IndepWord.WordDocument assessmentDoc, AssessmentData oldData, AssessmentData newData, List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldDomainComputerKvpsAndPatchesDict, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newDomainComputerKvpsAndPatchesDict, bool enableHyperlinks, string domainName, bool forNoDomain)
        {
            return AddPatchChangeSummaryTable(assessmentDoc, oldData, newData, allOldAndNewDomainAndComputerNames, oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict, enableHyperlinks, domainName,
                oldData.GetMbsaPatchSummaryFromWindowsUpdates(), newData.GetMbsaPatchSummaryFromWindowsUpdates(), GetDomainNamesAndComputerListsFromGetDomainCPU(oldData), GetDomainNamesAndComputerListsFromGetDomainCPU(newData), forNoDomain);
        }

        /// <summary>
        /// Fills in the patch summaries and domain computer map from scanData, then calls the full
        /// overload.
        /// </summary>
        public static List<WindowsPatchReport2.DomainCpus> CalculateDomainDataSetFromDictionary(AssessmentData scanData, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> dict, bool forNoDomain)
        {
            return CalculateDomainDataSetFromDictionary(scanData, dict, scanData.GetMbsaPatchSummaryFromWindowsUpdates(), GetDomainNamesAndComputerListsFromGetDomainCPU(scanData), forNoDomain);
        }

        /// <summary>
        /// Builds the domain-to-computer map from data on every call, then calls the full lookup.
        /// </summary>
        public static Computer GetComputerByComputerNameAndDomainName(AssessmentData data, string computerName, string domainName, bool forNoDomain)
        {
            return GetComputerByComputerNameAndDomainName(data, computerName, domainName, GetDomainNamesAndComputerListsFromGetDomainCPU(data), forNoDomain);
        }

        /// <summary>
        /// Builds the side-by-side summary table from two header rows, then one row per matching
        /// computer, or a single "None detected." row. With forNoDomain false, only pairs whose
        /// domain equals domainName (case-insensitive, current culture) are listed; with true,
        /// every pair is used. The table is appended to the document body here and also returned,
        /// so callers should not add it again.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table AddPatchChangeSummaryTable(Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData oldData, AssessmentData newData, List<KeyValuePair<string, string>> allOldAndNewDomainAndComputerNames, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> oldDomainComputerKvpsAndPatchesDict, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport2.PatchStruct>> newDomainComputerKvpsAndPatchesDict, bool enableHyperlinks, string domainName, List<Msba> oldMbsasFromWinUpdate, List<Msba> newMbsasFromWinUpdate, Dictionary<string, List<Computer>> oldDomainNamesAndComputerListsFromGetDomainCPU, Dictionary<string, List<Computer>> newDomainNamesAndComputerListsFromGetDomainCPU, bool forNoDomain = false)
        {
            IndepTable.Table overviewTable = OfficeWordAPIUtil.BasicTable();
            overviewTable.Width = new IndepTable.Width(IndepTable.TableWidthUnit.Pct, 100);
            //Add side by side summary.
            // Header row for summary table
            IndepTable.Row row1 = new IndepTable.Row();
            // Single-line borders in OfficeWordAPIUtil.WhiteTextColor. b2 is set below as the
            // right border of the header cells that mark column-group edges.
            Independentsoft.Office.Word.BottomBorder b = new Independentsoft.Office.Word.BottomBorder();
            b.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            b.Color = OfficeWordAPIUtil.WhiteTextColor;
            Independentsoft.Office.Word.RightBorder b2 = new Independentsoft.Office.Word.RightBorder();
            b2.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            b2.Color = OfficeWordAPIUtil.WhiteTextColor;

            // The first header row has seven cells over a 12-column grid. Computer and IP Address
            // take one column each, and each of the five categories spans two: 2 + 5 × 2 = 12,
            // matching the twelve data cells per row. The sizes passed (12, 12, 14, 14, 14, 18,
            // 16) equal the pair sums of the data widths; for example, 7 + 7 = 14 for critical and
            // 9 + 9 = 18 for security updates.
            IndepTable.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S32", "Computer"), IndepWord.HorizontalAlignmentType.Left, true, false, false, 12, "center");
            cell1.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S33", "IP Address"), IndepWord.HorizontalAlignmentType.Left, true, false, false, 12, "center");
            cell2.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S34", "Missing Critical"), IndepWord.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            cell3.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            cell3.GridSpan = 2;
            IndepTable.Cell cell4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S35", "Missing Important"), IndepWord.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            cell4.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            cell4.GridSpan = 2;
            IndepTable.Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S36", "Missing Other"), IndepWord.HorizontalAlignmentType.Center, true, false, false, 14, "center");
            cell5.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            cell5.GridSpan = 2;
            IndepTable.Cell cell61 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), IndepWord.HorizontalAlignmentType.Center, true, false, false, 18, "center");
            cell61.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            cell61.GridSpan = 2;
            IndepTable.Cell cell62 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), IndepWord.HorizontalAlignmentType.Center, true, false, false, 16, "center");
            cell62.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            cell62.GridSpan = 2;

            row1.Add(cell1);
            row1.Add(cell2);
            row1.Add(cell3);
            row1.Add(cell4);
            row1.Add(cell5);
            row1.Add(cell61);
            row1.Add(cell62);


            // Header row for summary table
            IndepTable.Row row2 = new IndepTable.Row();

            // The second header row has two blank cells under Computer and IP Address, then a
            // Previous/Current pair under each category. That makes twelve cells sized 12, 12, 7,
            // 7, 7, 7, 7, 7, 9, 9, 8, 8, the same widths the data rows use. Previous is always the
            // left cell of a pair, matching the old-then-new order of the data cells.
            IndepTable.Cell cell21 = OfficeWordAPIUtil.CreateCell("", IndepWord.HorizontalAlignmentType.Center, true, false, false, 12, "");
            cell21.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.None);
            IndepTable.Cell cell22 = OfficeWordAPIUtil.CreateCell("", IndepWord.HorizontalAlignmentType.Center, true, false, false, 12, "");
            cell22.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.None);

            IndepTable.Cell cell23 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Left, false, false, false, 7, "");
            cell23.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell24 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, false, false, false, 7, "");
            cell24.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);

            IndepTable.Cell cell25 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Left, false, false, false, 7, "");
            cell25.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell26 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, false, false, false, 7, "");
            cell26.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);

            IndepTable.Cell cell27 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Left, false, false, false, 7, "");
            cell27.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell28 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, false, false, false, 7, "");
            cell28.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);

            IndepTable.Cell cell681 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Left, false, false, false, 9, "");
            cell681.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell682 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, false, false, false, 9, "");
            cell682.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);

            IndepTable.Cell cell69 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Left, false, false, false, 8, "");
            cell69.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);
            IndepTable.Cell cell70 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, false, false, false, 8, "");
            cell70.VerticallyMergedCell = new IndepTable.VerticallyMergedCell(IndepTable.MergeCellType.Start);

            row2.Add(cell21);
            row2.Add(cell22);
            row2.Add(cell23);
            row2.Add(cell24);
            row2.Add(cell25);
            row2.Add(cell26);
            row2.Add(cell27);
            row2.Add(cell28);
            row2.Add(cell681);
            row2.Add(cell682);
            row2.Add(cell69);
            row2.Add(cell70);

            // Both header rows are added at position 0 and flagged as repeating heading rows, so
            // Word can show them again at the top of each page the table runs onto.
            OfficeWordAPIUtil.AddHeaderRowToTable(overviewTable, row1, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(overviewTable, row2, 0);

            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row1);
            OfficeWordAPIUtil.AddTableHeadingRowRepeat(row2);

            // Right borders go on the Current cell of each pair and on every first-row cell.
            // Vertical lines therefore mark category edges but not the gap between Previous and
            // Current.
            cell24.RightBorder = b2;
            cell26.RightBorder = b2;
            cell28.RightBorder = b2;
            cell682.RightBorder = b2;
            cell70.RightBorder = b2;

            cell1.RightBorder = b2;
            cell2.RightBorder = b2;

            cell3.RightBorder = b2;
            cell4.RightBorder = b2;
            cell5.RightBorder = b2;
            cell61.RightBorder = b2;
            cell62.RightBorder = b2;

            
            cell21.RightBorder = b2;
            cell22.RightBorder = b2;
            
            // For each pair, previous and current CpuData are built only when that scan's
            // dictionary holds the exact pair. Otherwise the list stays empty, which
            // SummaryTableRowPreviousAndCurrent renders as "-" cells.
            foreach (KeyValuePair<string, string> kvp in allOldAndNewDomainAndComputerNames)
            {
                if (!forNoDomain)
                {
                    if (!kvp.Key.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                        continue;
                }
                List<WindowsPatchReport2.CpuData> cdOld = new List<WindowsPatchReport2.CpuData>();
                List<WindowsPatchReport2.CpuData> cdNew = new List<WindowsPatchReport2.CpuData>();
                if (oldDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                {
                    Computer cpuold = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(oldData, kvp.Value, kvp.Key, oldDomainNamesAndComputerListsFromGetDomainCPU, forNoDomain);

                    cdOld = LargeWindowsPatchChangeReport2.CreateCpuData(oldData, cpuold, oldMbsasFromWinUpdate);
                }
                if (newDomainComputerKvpsAndPatchesDict.ContainsKey(kvp))
                {
                    Computer cpunew = LargeWindowsPatchChangeReport2.GetComputerByComputerNameAndDomainName(newData, kvp.Value, kvp.Key, newDomainNamesAndComputerListsFromGetDomainCPU, forNoDomain);
                    cdNew = LargeWindowsPatchChangeReport2.CreateCpuData(newData, cpunew, newMbsasFromWinUpdate);
                }

                SummaryTableRowPreviousAndCurrent(kvp.Key, cdOld, cdNew, overviewTable, assessmentDoc, enableHyperlinks);
            }

            // When Content.Count is not above 1, a single "None detected." row is added in its
            // place. It spans all 12 grid columns.
            if (!(overviewTable.Content.Count > 1))
            {
                IndepTable.Row rowWarning = new IndepTable.Row();
                IndepTable.Cell cellWarning = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S37", "None detected."), IndepWord.HorizontalAlignmentType.Left, false, false, false, 20, "");
                cellWarning.GridSpan = 12;
                rowWarning.Add(cellWarning);
                OfficeWordAPIUtil.AddRowToTable(overviewTable, rowWarning);
            }
            // Text sizing is applied last, once every row, including any warning row, is in place.
            OfficeWordAPIUtil.TableTextSize(overviewTable);

            assessmentDoc.Body.Add(overviewTable);
            return overviewTable;
        }

        /// <summary>
        /// Combines one computer's previous and current patch tables into one table sorted newest
        /// first, skipping index 0 of each source. Current rows absent from the previous table get
        /// " (New)" appended to column 2 with yellow shading. Previous rows absent from the current
        /// table are struck through, and column 2 is replaced by a yellow "Installed". Rows found
        /// by ContainsPatchRow are added unchanged. When oldtable is null, current rows are added
        /// unchanged with no "(New)" marking.
        /// </summary>
        public static Independentsoft.Office.Word.Tables.Table MergeOldAndNewPatchTable(Independentsoft.Office.Word.Tables.Table oldtable, Independentsoft.Office.Word.Tables.Table newtable)
        {
            Independentsoft.Office.Word.Tables.Table t = OfficeWordAPIUtil.BasicTable();

            //Add new rows
            if (newtable != null)
            {
                for (int i = 1; i < newtable.Content.Count; i++)
                {
                    IndepTable.Row row = (IndepTable.Row)newtable.Content[i];
                    bool addSpecial = false;
                    if (oldtable != null)
                    {
                        if (!LargeWindowsPatchChangeReport2.ContainsPatchRow(oldtable, row))
                        {
                            addSpecial = true;
                        }
                    }
                    if (addSpecial)
                    {
                        // The replacement row copies RevisionID, which drives the final sort, and
                        // reuses every cell object except column 2. That cell is rebuilt with the
                        // original text plus the localised " (New)" in a yellow-shaded run; for
                        // example, text X becomes "X (New)". It keeps the source cell's vertical
                        // alignment, shading and four margin exceptions so it lines up with its
                        // neighbours.
                        IndepTable.Row row2 = new IndepTable.Row();
                        row2.RevisionID = row.RevisionID;
                        for (int j = 0; j < row.Content.Count; j++)
                        {
                            if (j == 2)
                            {
                                string text = OfficeWordAPIUtil.TextFromCell((IndepTable.Cell)row.Content[j]);

                                string specialText = text + IL8NHelper._getstring(category, "S63", " (New)");
                                IndepTable.Cell oldcell = (IndepTable.Cell)row.Content[j];
                                Independentsoft.Office.Word.Paragraph oldParagraph = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runNew = new Independentsoft.Office.Word.Run(specialText);
                                Independentsoft.Office.Word.Run yellowRunNew = OfficeWordAPIUtil.ChangeRunShadingColor(runNew, yellowBGColorString);
                                oldParagraph.Add(yellowRunNew);
                                IndepTable.Cell newCell = new IndepTable.Cell();
                                newCell.Add(oldParagraph);
                                newCell.VerticalAlignment = oldcell.VerticalAlignment;
                                newCell.Shading = oldcell.Shading;
                                newCell.TopMarginException = oldcell.TopMarginException;
                                newCell.BottomMarginException = oldcell.BottomMarginException;
                                newCell.RightMarginException = oldcell.RightMarginException;
                                newCell.LeftMarginException = oldcell.LeftMarginException;
                                row2.Add(newCell);
                            }
                            else
                            {
                                row2.Add((IndepTable.Cell)row.Content[j]);
                            }
                        }
                        OfficeWordAPIUtil.AddRowToTable(t, row2);
                    }
                    else
                    {
                        // A current row that is not new is added as the same row object taken from
                        // newtable.
                        OfficeWordAPIUtil.AddRowToTable(t, row);
                    }
                }
            }

            if (oldtable != null)
            {
                for (int i = 1; i < oldtable.Content.Count; i++)
                {
                    IndepTable.Row row = (IndepTable.Row)oldtable.Content[i];
                    // Each previous row is checked against the current table. Only rows not found
                    // there are rebuilt as removed entries.
                    if (!LargeWindowsPatchChangeReport2.ContainsPatchRow(newtable, row))
                    {
                        IndepTable.Row row2 = new IndepTable.Row();
                        row2.RevisionID = row.RevisionID;
                        for (int j = 0; j < row.Content.Count; j++)
                        {
                            // Column 1 sits under the Severity heading of the rebuilt header. It
                            // is struck through and its colour reset to DefaultTextColor, so
                            // struck text does not keep any severity colouring.
                            if (j == 1)
                            {
                                IndepTable.Cell newCell = OfficeWordAPIUtil.StrikethroughCell(((IndepTable.Cell)row.Content[j]));
                                OfficeWordAPIUtil.SetCellTextColor(newCell, OfficeWordAPIUtil.DefaultTextColor);
                                row2.Add(newCell);
                            }
                            else if (j == 2)
                            {
                                // Column 2 gets the localised "Installed" in a yellow-shaded run
                                // instead of its previous text. It keeps the source cell's
                                // alignment, shading and margins.
                                Independentsoft.Office.Word.Paragraph oldParagraph = new Independentsoft.Office.Word.Paragraph();
                                Independentsoft.Office.Word.Run runOld = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S64", "Installed"));
                                Independentsoft.Office.Word.Run yellowRunOld = OfficeWordAPIUtil.ChangeRunShadingColor(runOld, yellowBGColorString);
                                oldParagraph.Add(yellowRunOld);
                                IndepTable.Cell oldCell = new IndepTable.Cell();
                                oldCell.Add(oldParagraph);
                                IndepTable.Cell currentCell = ((IndepTable.Cell)row.Content[j]);

                                oldCell.VerticalAlignment = currentCell.VerticalAlignment;
                                oldCell.Shading = currentCell.Shading;
                                oldCell.TopMarginException = currentCell.TopMarginException;
                                oldCell.BottomMarginException = currentCell.BottomMarginException;
                                oldCell.RightMarginException = currentCell.RightMarginException;
                                oldCell.LeftMarginException = currentCell.LeftMarginException;
                                row2.Add(oldCell);
                            }
                            else
                            {
                                // All remaining columns are copied through StrikethroughCell.
                                row2.Add(OfficeWordAPIUtil.StrikethroughCell(((IndepTable.Cell)row.Content[j])));
                            }
                        }
                        OfficeWordAPIUtil.AddRowToTable(t, row2);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddRowToTable(t, row);
                    }
                }
            }

            // Each merged row is paired with its RevisionID parsed as a DateTime under the current
            // culture. A row whose RevisionID is null or does not parse gets DateTime.Now instead.
            // Sorting descending then puts such rows ahead of every earlier-dated row, with dated
            // rows newest first: a later date, then an earlier date. OrderByDescending is stable,
            // so rows with equal dates keep their merge order, current-table rows before
            // previous-table rows.
            List<KeyValuePair<IndepTable.Row, DateTime>> cvimlist = new List<KeyValuePair<IndepTable.Row, DateTime>>();
            foreach (IndepTable.Row row in t.Content)
            {
                try
                {
                    DateTime date = DateTime.Parse(row.RevisionID);
                    cvimlist.Add(new KeyValuePair<IndepTable.Row, DateTime>(row, date));
                }
                catch
                {
                    cvimlist.Add(new KeyValuePair<IndepTable.Row, DateTime>(row, DateTime.Now));
                }
            }
            cvimlist = cvimlist.OrderByDescending(o => o.Value).ToList();

            // t2 gets a seven-column header (Name, Severity, Status, Reboot Behavior, Mandatory,
            // Category, Published), sized by WindowsPatchReport.patchTablePctWidth. The header is
            // built with t2 passed in before any data row. The sorted rows are then appended in
            // order, reusing the same row objects that were placed in t.
            IndepTable.Table t2 = OfficeWordAPIUtil.BasicTable();
            int[] tableWidths = WindowsPatchReport.patchTablePctWidth;
            Independentsoft.Office.Word.Paragraph[] headerStrings = new Independentsoft.Office.Word.Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "Name"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Severity"), IndepWord.HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "Status"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Reboot Behavior"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Mandatory"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "Category"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Published"), IndepWord.HorizontalAlignmentType.Left, true)
            };

            IndepTable.Row header1 = OfficeWordAPIUtil.CreateHeaderRow(headerStrings, tableWidths, "center", t2);

            foreach (KeyValuePair<IndepTable.Row, DateTime> line in cvimlist)
            {
                OfficeWordAPIUtil.AddRowToTable(t2, line.Key);
            }

            // Text sizing is applied to the finished table, and the sized table is what gets
            // returned.
            t2 = OfficeWordAPIUtil.TableTextSize(t2);
            return t2;
        }

        /// <summary>
        /// Adds a titled single-scan chart for each totals entry whose domain matches
        /// domainToInsert, case-insensitively under the current culture. It is used when a group
        /// exists in only one scan; appendStringAfterDomainName supplies " (Current)" or "
        /// (Previous)" for the title. Every matching entry adds its own title, chart and two
        /// trailing empty paragraphs.
        /// </summary>
        public static void InsertDomainPicture(Independentsoft.Office.Word.WordDocument doc, List<WindowsPatchReport2.DomainCpus> newdomains, string domainToInsert, string appendStringAfterDomainName, IReportStyle _reportStyle)
        {
            foreach (WindowsPatchReport2.DomainCpus childData in newdomains)
            {
                if (childData.domainName.Equals(domainToInsert, StringComparison.CurrentCultureIgnoreCase))
                {
                    OfficeWordAPIUtil.AddParagraph(doc, childData.domainName + appendStringAfterDomainName, IndepWord.HorizontalAlignmentType.Center, true);
                    // The five totals are inserted in a fixed order and passed to the NoSort chart
                    // variants, with the "# Computers" label and a maximum height of 170.
                    Dictionary<string, int> missingPatchSummaryDict = new Dictionary<string, int>();
                    missingPatchSummaryDict.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), childData.domainCritical);
                    missingPatchSummaryDict.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), childData.domainImportant);
                    missingPatchSummaryDict.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), childData.domainOther);
                    missingPatchSummaryDict.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), childData.MSBASecurityUpdates);
                    missingPatchSummaryDict.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), childData.MSBAServicePacks);
                    int maxChartHeight = 170;
                    string chartLabelForComputerCount = IL8NHelper._getstring(category, "S28", "# Computers");
                    // Legacy inserts the chart at its own size. Standard2D and Transparent3D scale
                    // it to 750 by 200, smaller than the 768 by 396 comparison charts. Any other
                    // quality adds the title but no chart.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap bm = ChartsAndGraphs.BarChartNoSort(missingPatchSummaryDict, "", chartLabelForComputerCount, maxChartHeight, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bm, IndepWord.HorizontalAlignmentType.Center));
                        bm.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap bm = ChartsAndGraphs.BarChartBiggerNoSort(missingPatchSummaryDict, "", chartLabelForComputerCount, maxChartHeight, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 750, 200, IndepWord.HorizontalAlignmentType.Center));
                        bm.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap bm = ChartsAndGraphs.BarChartBiggerNoSort(missingPatchSummaryDict, "", chartLabelForComputerCount, maxChartHeight, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bm, 750, 200, IndepWord.HorizontalAlignmentType.Center));
                        bm.Dispose();
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
        }

        /// <summary>
        /// Writes one computer's subsection: a bookmark, a "num.subSet - domain\computer" Heading
        /// 2, an IP line, then either a three-column previous/current table or "No missing patches
        /// detected.". Values come from the last CpuData in each list. An empty list leaves every
        /// value empty, and a count of 0 is also stored as an empty string, so an absent computer
        /// and zero counts look the same here.
        /// </summary>
        public static void TextBeforeComputerPatchSummary(PageChunkManager pcm, IndepWord.WordDocument doc, string domainName, string computerCpuName, List<WindowsPatchReport2.CpuData> computerListPrevious, List<WindowsPatchReport2.CpuData> computerListCurrent, int num, int subSet, ref Dictionary<string, string> bookmarkidAndTargetDict)
        {

            string nameold = "";
            string namenew = "";

            string ipold = "";
            bool criticalbackgroundold = false;
            string crittxtColorold = "";
            string criticalold = "";
            bool importantbackgroundold = false;
            string importanttxtColorold = "";
            string importantold = "";
            bool securitybackgroundold = false;
            string securitytxtColorold = "";
            bool servicepackbackgroundold = false;
            string servicepacktxtColorold = "";

            string ipnew = "";
            bool criticalbackgroundnew = false;
            string crittxtColornew = "";
            string criticalnew = "";
            bool importantbackgroundnew = false;
            string importanttxtColornew = "";
            string importantnew = "";
            bool securitybackgroundnew = false;
            string securitytxtColornew = "";
            bool servicepackbackgroundnew = false;
            string servicepacktxtColornew = "";

            string otherold = "";
            string securityold1 = "";
            string servicepackold1 = "";

            string othernew = "";
            string securitynew1 = "";
            string servicepacknew1 = "";

            // Previous-scan values carry no highlighting. Their background flags and text colours
            // stay false and empty, so only current numbers can be coloured.
            foreach (WindowsPatchReport2.CpuData cdOld in computerListPrevious)
            {
                bool hasCritical = false;
                if (cdOld.critical > 0) hasCritical = true;
                bool hasImportant = false;
                if (cdOld.important > 0) hasImportant = true;
                bool hasSeurity = false;
                if (cdOld.securityUpdates > 0) hasSeurity = true;
                bool hasServicePack = false;
                if (cdOld.servicePacks > 0) hasServicePack = true;
                //Summary Begin
                nameold = domainName + @"\" + cdOld.CpuName;
                ipold = cdOld.ip;
                criticalbackgroundold = false;
                crittxtColorold = "";
                criticalold = (hasCritical) ? cdOld.critical.ToString() : "";
                importantbackgroundold = false;
                importanttxtColorold = "";
                importantold = (hasImportant) ? cdOld.important.ToString() : "";
                otherold = (cdOld.other > 0) ? cdOld.other.ToString() : "";

                securityold1 = (hasSeurity) ? cdOld.securityUpdates.ToString() : "";
                securitybackgroundold = false;
                securitytxtColorold = "";
                servicepackold1 = (hasServicePack) ? cdOld.servicePacks.ToString() : "";
                servicepackbackgroundold = false;
                servicepacktxtColorold = "";

            }
            // Current counts above zero set highlighting. Critical and security counts get red
            // text, while important and service-pack counts get black text, each with its
            // background flag true. Other patches never get highlighting. For example, critical 3
            // and important 0 give criticalnew "3" in red and importantnew "" with no colour.
            foreach (WindowsPatchReport2.CpuData cdNew in computerListCurrent)
            {
                bool hasCritical = false;
                if (cdNew.critical > 0) hasCritical = true;
                bool hasImportant = false;
                if (cdNew.important > 0) hasImportant = true;
                bool hasSeurity = false;
                if (cdNew.securityUpdates > 0) hasSeurity = true;
                bool hasServicePack = false;
                if (cdNew.servicePacks > 0) hasServicePack = true;
                //Summary Begin
                namenew = domainName + @"\" + cdNew.CpuName;
                ipnew = cdNew.ip;
                criticalbackgroundnew = hasCritical;
                crittxtColornew = (hasCritical) ? "red" : "";
                criticalnew = (hasCritical) ? cdNew.critical.ToString() : "";
                importantbackgroundnew = hasImportant;
                importanttxtColornew = (hasImportant) ? "black" : "";
                importantnew = (hasImportant) ? cdNew.important.ToString() : "";
                othernew = (cdNew.other > 0) ? cdNew.other.ToString() : "";

                securitynew1 = (hasSeurity) ? cdNew.securityUpdates.ToString() : "";
                securitybackgroundnew = hasSeurity;
                securitytxtColornew = (hasSeurity) ? "red" : "";
                servicepacknew1 = (hasServicePack) ? cdNew.servicePacks.ToString() : "";
                servicepackbackgroundnew = hasServicePack;
                servicepacktxtColornew = (hasServicePack) ? "black" : "";
            }
            // columnWidths and publishedName mirror SummaryTableRowPreviousAndCurrent. The
            // subsection heading below is built from computerCpuName instead.
            int[] columnWidths = { 12, 12, 7, 7, 7, 7, 7, 7, 9, 9, 8, 8 };

            IndepTable.Row rowContentCpuDataByDomain = new IndepTable.Row();

            string publishedName = "";
            if (!String.IsNullOrEmpty(namenew))
            {
                publishedName = namenew;
            }
            else
            {
                if (!String.IsNullOrEmpty(nameold))
                {
                    publishedName = nameold;
                }
            }
            // The bookmark id comes from GetBookmarkId(domainName + computerCpuName), the same
            // concatenation SummaryTableRowPreviousAndCurrent uses as its hyperlink target. The
            // two must keep forming the key the same way. Passing bookmarkidAndTargetDict and pcm
            // lets the id be recorded for the bookmark rewrite after the last chunk is saved.
            OfficeWordAPIUtil.AddBookmark(NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(domainName + computerCpuName), doc, bookmarkidAndTargetDict, pcm);

            OfficeWordAPIUtil.AddParagraphStyle(doc, num.ToString() + "." + subSet.ToString() + " - " + domainName + "\\" + computerCpuName, "Heading 2");
            string publishedIP = "";
            // The IP prefers the current scan and falls back to the previous one. The paragraph
            // takes the current critical flag and colour, so the IP is shown red only when the
            // current scan reports critical patches missing.
            if (!String.IsNullOrEmpty(ipnew))
            {
                publishedIP = ipnew;
            }
            else
            if (!String.IsNullOrEmpty(ipold))
            {
                publishedIP = ipold;
            }
            Independentsoft.Office.Word.Paragraph headerPara = OfficeWordAPIUtil.CreateParagraph(publishedIP, IndepWord.HorizontalAlignmentType.Left, criticalbackgroundnew, false, false, crittxtColornew);
            doc.Body.Add(headerPara);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The table is written only if some category has a non-empty value in either scan.
            // Because zero counts were stored as empty strings, a computer with all-zero counts in
            // both scans gets the plain paragraph instead.
            bool addWholeTable = false;
            if (!String.IsNullOrEmpty(criticalold) || !String.IsNullOrEmpty(criticalnew))
            {
                addWholeTable = true;
            }
            if (!String.IsNullOrEmpty(otherold) || !String.IsNullOrEmpty(othernew))
            {
                addWholeTable = true;
            }
            if (!String.IsNullOrEmpty(importantold) || !String.IsNullOrEmpty(importantnew))
            {
                addWholeTable = true;
            }
            if (!String.IsNullOrEmpty(securityold1) || !String.IsNullOrEmpty(securitynew1))
            {
                addWholeTable = true;
            }
            if (!String.IsNullOrEmpty(servicepackold1) || !String.IsNullOrEmpty(servicepacknew1))
            {
                addWholeTable = true;
            }
            if (addWholeTable)
            {
                // The table is half page width, with columns of 30, 10 and 10 percent for label,
                // Previous and Current. The header row is created by the first qualifying
                // category, so it appears once and only when a data row follows.
                IndepTable.Table mergedChildTable = OfficeWordAPIUtil.BasicTable();

                mergedChildTable.Width = new IndepTable.Width(IndepTable.TableWidthUnit.Pct, 50);
                int[] tableWidths2 = { 30, 10, 10 };
                Independentsoft.Office.Word.Paragraph[] headerStrings2 = new Independentsoft.Office.Word.Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "Summary"), IndepWord.HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Previous"), IndepWord.HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "Current"), IndepWord.HorizontalAlignmentType.Center, true),
                };

                bool createdheader = false;
                // For each category with a value on either side, a missing side becomes "0" so
                // both cells show a number. Previous and Current cells are shaded yellow when the
                // two strings differ. For example, "" against "4" becomes "0" against "4", and
                // both cells turn yellow; "4" against "4" stays plain. Both strings come from
                // int.ToString under the same culture, so textual equality matches numeric
                // equality.
                if (!String.IsNullOrEmpty(criticalold) || !String.IsNullOrEmpty(criticalnew))
                {
                    if (String.IsNullOrEmpty(criticalold))
                        criticalold = "0";
                    if (String.IsNullOrEmpty(criticalnew))
                        criticalnew = "0";
                    if (!createdheader)
                    {
                        IndepTable.Row header2 = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(headerStrings2, tableWidths2, "center", mergedChildTable);

                        createdheader = true;
                    }

                    IndepTable.Row row = new IndepTable.Row();
                    IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), IndepWord.HorizontalAlignmentType.Left, criticalbackgroundnew, false, false, crittxtColornew), tableWidths2[0]);
                    IndepTable.Cell newCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(criticalold, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[1]);
                    IndepTable.Cell newCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(criticalnew, IndepWord.HorizontalAlignmentType.Center, criticalbackgroundnew, false, false, crittxtColornew), tableWidths2[2]);
                    row.Add(newCell1);
                    row.Add(newCell2);
                    row.Add(newCell3);
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(mergedChildTable, row);
                    if (!criticalold.Equals(criticalnew))
                    {
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[2], System.Drawing.Color.Yellow);
                    }
                }
                if (!String.IsNullOrEmpty(importantold) || !String.IsNullOrEmpty(importantnew))
                {
                    if (String.IsNullOrEmpty(importantold))
                        importantold = "0";
                    if (String.IsNullOrEmpty(importantnew))
                        importantnew = "0";

                    if (!createdheader)
                    {
                        IndepTable.Row header2 = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(headerStrings2, tableWidths2, "center", mergedChildTable);
                        createdheader = true;
                    }

                    IndepTable.Row row1 = new IndepTable.Row();

                    IndepTable.Cell newCell11 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), IndepWord.HorizontalAlignmentType.Left, importantbackgroundnew, false, false, importanttxtColornew), tableWidths2[0]);
                    IndepTable.Cell newCell21 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(importantold, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[1]);
                    IndepTable.Cell newCell31 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(importantnew, IndepWord.HorizontalAlignmentType.Center, importantbackgroundnew, false, false, importanttxtColornew), tableWidths2[2]);
                    row1.Add(newCell11);
                    row1.Add(newCell21);
                    row1.Add(newCell31);
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(mergedChildTable, row1);
                    if (!importantold.Equals(importantnew))
                    {
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row1.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row1.Content[2], System.Drawing.Color.Yellow);
                    }
                }
                // The other-patches row uses no background flag or colour in any cell. Only its
                // yellow change shading can mark it.
                if (!String.IsNullOrEmpty(otherold) || !String.IsNullOrEmpty(othernew))
                {
                    if (String.IsNullOrEmpty(otherold))
                        otherold = "0";
                    if (String.IsNullOrEmpty(othernew))
                        othernew = "0";

                    if (!createdheader)
                    {
                        IndepTable.Row header2 = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(headerStrings2, tableWidths2, "center", mergedChildTable);
                        createdheader = true;
                    }


                    IndepTable.Row row = new IndepTable.Row();
                    IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), IndepWord.HorizontalAlignmentType.Left, false, false, false), tableWidths2[0]);
                    IndepTable.Cell newCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(otherold, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[1]);
                    IndepTable.Cell newCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(othernew, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[2]);
                    row.Add(newCell1);
                    row.Add(newCell2);
                    row.Add(newCell3);
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(mergedChildTable, row);
                    if (!otherold.Equals(othernew))
                    {
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[2], System.Drawing.Color.Yellow);
                    }
                }
                if (!String.IsNullOrEmpty(securityold1) || !String.IsNullOrEmpty(securitynew1))
                {
                    if (String.IsNullOrEmpty(securityold1))
                        securityold1 = "0";
                    if (String.IsNullOrEmpty(securitynew1))
                        securitynew1 = "0";

                    if (!createdheader)
                    {
                        IndepTable.Row header2 = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(headerStrings2, tableWidths2, "center", mergedChildTable);
                        createdheader = true;
                    }

                    IndepTable.Row row = new IndepTable.Row();

                    IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), IndepWord.HorizontalAlignmentType.Left, securitybackgroundnew, false, false, securitytxtColornew), tableWidths2[0]);
                    IndepTable.Cell newCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(securityold1, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[1]);
                    IndepTable.Cell newCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(securitynew1, IndepWord.HorizontalAlignmentType.Center, securitybackgroundnew, false, false, securitytxtColornew), tableWidths2[2]);
                    row.Add(newCell1);
                    row.Add(newCell2);
                    row.Add(newCell3);
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(mergedChildTable, row);
                    if (!securityold1.Equals(securitynew1))
                    {
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[2], System.Drawing.Color.Yellow);
                    }
                }
                if (!String.IsNullOrEmpty(servicepackold1) || !String.IsNullOrEmpty(servicepacknew1))
                {
                    if (String.IsNullOrEmpty(servicepackold1))
                        servicepackold1 = "0";
                    if (String.IsNullOrEmpty(servicepacknew1))
                        servicepacknew1 = "0";

                    if (!createdheader)
                    {
                        IndepTable.Row header2 = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(headerStrings2, tableWidths2, "center", mergedChildTable);
                        createdheader = true;
                    }


                    IndepTable.Row row = new IndepTable.Row();

                    IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), IndepWord.HorizontalAlignmentType.Left, servicepackbackgroundnew, false, false, servicepacktxtColornew), tableWidths2[0]);
                    IndepTable.Cell newCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(servicepackold1, IndepWord.HorizontalAlignmentType.Center, false, false, false), tableWidths2[1]);
                    IndepTable.Cell newCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(servicepacknew1, IndepWord.HorizontalAlignmentType.Center, servicepackbackgroundnew, false, false, servicepacktxtColornew), tableWidths2[2]);
                    row.Add(newCell1);
                    row.Add(newCell2);
                    row.Add(newCell3);
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(mergedChildTable, row);
                    if (!servicepackold1.Equals(servicepacknew1))
                    {
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)row.Content[2], System.Drawing.Color.Yellow);
                    }
                }
                // Text sizing is applied once every category row has been added, just before the
                // table goes into the body.
                mergedChildTable = OfficeWordAPIUtil.TableTextSize(mergedChildTable);
                doc.Body.Add(mergedChildTable);
            }
            else
            {
                // Reached when all five categories are empty in both scans, including when both
                // CpuData lists were empty.
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "No missing patches detected."), IndepWord.HorizontalAlignmentType.Left, false, false, false));
            }

        }

        /// <summary>
        /// Appends one twelve-cell summary row for a computer: name, IP, then a Previous/Current
        /// pair for each of the five categories, matching the two header rows of
        /// AddPatchChangeSummaryTable. Values come from the last CpuData in each list, and zero
        /// counts show as "-". The method returns without a row only when both list references are
        /// null; two empty lists still produce a row of dashes.
        /// </summary>
        public static void SummaryTableRowPreviousAndCurrent(
            string domainName,
            List<WindowsPatchReport2.CpuData> computerListPrevious,
            List<WindowsPatchReport2.CpuData> computerListCurrent,
            Independentsoft.Office.Word.Tables.Table overviewTable,
             Independentsoft.Office.Word.WordDocument doc,
            bool enableHyperlinks)
        {
            if (computerListPrevious == null && computerListCurrent == null)
                return;

            string nameold = "";
            string namenew = "";

            string ipold = "";
            bool criticalbackgroundold = false;
            string crittxtColorold = "";
            string criticalold = "";
            bool importantbackgroundold = false;
            string importanttxtColorold = "";
            string importantold = "";
            bool securitybackgroundold = false;
            string securitytxtColorold = "";
            bool servicepackbackgroundold = false;
            string servicepacktxtColorold = "";

            string ipnew = "";
            bool criticalbackgroundnew = false;
            string crittxtColornew = "";
            string criticalnew = "";
            bool importantbackgroundnew = false;
            string importanttxtColornew = "";
            string importantnew = "";
            bool securitybackgroundnew = false;
            string securitytxtColornew = "";
            bool servicepackbackgroundnew = false;
            string servicepacktxtColornew = "";

            string otherold = "";
            string securityold1 = "";
            string servicepackold1 = "";

            string othernew = "";
            string securitynew1 = "";
            string servicepacknew1 = "";

            // Unlike TextBeforeComputerPatchSummary, zero counts become "-" rather than empty, and
            // the name is the bare CpuName without the domain prefix.
            foreach (WindowsPatchReport2.CpuData cdOld in computerListPrevious)
            {
                bool hasCritical = false;
                if (cdOld.critical > 0) hasCritical = true;
                bool hasImportant = false;
                if (cdOld.important > 0) hasImportant = true;
                bool hasSeurity = false;
                if (cdOld.securityUpdates > 0) hasSeurity = true;
                bool hasServicePack = false;
                if (cdOld.servicePacks > 0) hasServicePack = true;
                //Summary Begin
                nameold = cdOld.CpuName;
                ipold = cdOld.ip;
                criticalbackgroundold = false;
                crittxtColorold = "";
                criticalold = (hasCritical) ? cdOld.critical.ToString() : "-";
                importantbackgroundold = false;
                importanttxtColorold = "";
                importantold = (hasImportant) ? cdOld.important.ToString() : "-";
                otherold = (cdOld.other > 0) ? cdOld.other.ToString() : "-";

                securityold1 = (hasSeurity) ? cdOld.securityUpdates.ToString() : "-";
                securitybackgroundold = false;
                securitytxtColorold = "";
                servicepackold1 = (hasServicePack) ? cdOld.servicePacks.ToString() : "-";
                servicepackbackgroundold = false;
                servicepacktxtColorold = "";

            }
            // The same highlighting rules apply as in TextBeforeComputerPatchSummary. Critical and
            // security counts above zero get red text, and important and service-pack counts get
            // black, each with its background flag set.
            foreach (WindowsPatchReport2.CpuData cdNew in computerListCurrent)
            {
                bool hasCritical = false;
                if (cdNew.critical > 0) hasCritical = true;
                bool hasImportant = false;
                if (cdNew.important > 0) hasImportant = true;
                bool hasSeurity = false;
                if (cdNew.securityUpdates > 0) hasSeurity = true;
                bool hasServicePack = false;
                if (cdNew.servicePacks > 0) hasServicePack = true;
                //Summary Begin
                namenew = cdNew.CpuName;
                ipnew = cdNew.ip;
                criticalbackgroundnew = hasCritical;
                crittxtColornew = (hasCritical) ? "red" : "";
                criticalnew = (hasCritical) ? cdNew.critical.ToString() : "-";
                importantbackgroundnew = hasImportant;
                importanttxtColornew = (hasImportant) ? "black" : "";
                importantnew = (hasImportant) ? cdNew.important.ToString() : "-";
                othernew = (cdNew.other > 0) ? cdNew.other.ToString() : "-";

                securitynew1 = (hasSeurity) ? cdNew.securityUpdates.ToString() : "-";
                securitybackgroundnew = hasSeurity;
                securitytxtColornew = (hasSeurity) ? "red" : "";
                servicepacknew1 = (hasServicePack) ? cdNew.servicePacks.ToString() : "-";
                servicepackbackgroundnew = hasServicePack;
                servicepacktxtColornew = (hasServicePack) ? "black" : "";
            }
            int[] columnWidths = { 12, 12, 7, 7, 7, 7, 7, 7, 9, 9, 8, 8 };

            IndepTable.Row rowContentCpuDataByDomain = new IndepTable.Row();

            // The name prefers the current scan and falls back to the previous one. It stays empty
            // when both lists are empty.
            string publishedName = "";
            if (!String.IsNullOrEmpty(namenew))
            {
                publishedName = namenew;
            }
            else
            {
                if (!String.IsNullOrEmpty(nameold))
                {
                    publishedName = nameold;
                }
            }

            // This right border, coloured with TableHeaderBackgroundColor, is applied only to the
            // name and IP cells of data rows.
            Independentsoft.Office.Word.RightBorder rb = new Independentsoft.Office.Word.RightBorder();
            rb.Style = Independentsoft.Office.Word.StandardBorderStyle.Single;
            rb.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
            IndepTable.Row rowMerged = new IndepTable.Row();
            // With hyperlinks on, the name cell links to domainName + publishedName, the same key
            // form TextBeforeComputerPatchSummary uses for the subsection bookmark; the generator
            // above always passes true here. Without hyperlinks, the name is plain text with the
            // current critical flag, and its cell text gets the critical colour.
            if (enableHyperlinks)
            {
                IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(domainName + publishedName, publishedName, "", doc, category), columnWidths[0]);
                newCell1.RightBorder = rb;
                rowMerged.Add(newCell1);
            }
            else
            {
                IndepTable.Cell newCell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(publishedName, IndepWord.HorizontalAlignmentType.Left, criticalbackgroundnew, false, false), columnWidths[0]);
                newCell1.RightBorder = rb;
                OfficeWordAPIUtil.ColorCellText(newCell1, crittxtColornew);
                rowMerged.Add(newCell1);
            }

            // The IP cell is built directly with a 12 percent width and the shared right border.
            // Its value prefers the current IP and falls back to the previous one.
            IndepTable.Cell newCell2 = new IndepTable.Cell();
            newCell2.Width = new IndepTable.Width(IndepTable.TableWidthUnit.Pct, columnWidths[1]);
            newCell2.RightBorder = rb;
            string publishedIP = "";
            if (!String.IsNullOrEmpty(ipnew))
            {
                publishedIP = ipnew;
            }
            else
            if (!String.IsNullOrEmpty(ipold))
            {
                publishedIP = ipold;
            }
            Independentsoft.Office.Word.Paragraph para2 = OfficeWordAPIUtil.CreateParagraph(publishedIP, IndepWord.HorizontalAlignmentType.Left, criticalbackgroundnew, false, false, crittxtColornew);

            newCell2.Add(para2);

            rowMerged.Add(newCell2);

            // Empty values become "-", so a computer missing from one scan (empty list) renders
            // like zero counts, and the comparisons below compare like with like. For example, an
            // empty previous list against current critical 2 gives "-" against "2", and the
            // critical pair is shaded.
            criticalold = (!String.IsNullOrEmpty(criticalold)) ? criticalold : "-";
            criticalnew = (!String.IsNullOrEmpty(criticalnew)) ? criticalnew : "-";
            importantold = (!String.IsNullOrEmpty(importantold)) ? importantold : "-";
            importantnew = (!String.IsNullOrEmpty(importantnew)) ? importantnew : "-";
            otherold = (!String.IsNullOrEmpty(otherold)) ? otherold : "-";
            othernew = (!String.IsNullOrEmpty(othernew)) ? othernew : "-";
            securityold1 = (!String.IsNullOrEmpty(securityold1)) ? securityold1 : "-";
            securitynew1 = (!String.IsNullOrEmpty(securitynew1)) ? securitynew1 : "-";
            servicepackold1 = (!String.IsNullOrEmpty(servicepackold1)) ? servicepackold1 : "-";
            servicepacknew1 = (!String.IsNullOrEmpty(servicepacknew1)) ? servicepacknew1 : "-";

            // The previous-side flags and colours are always false and empty in this method, so
            // only Current cells can carry red or black highlighting.
            IndepTable.Cell newCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(criticalold, IndepWord.HorizontalAlignmentType.Center, criticalbackgroundold, false, false, crittxtColorold), columnWidths[2]);
            rowMerged.Add(newCell3);
            IndepTable.Cell newCell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(criticalnew, IndepWord.HorizontalAlignmentType.Center, criticalbackgroundnew, false, false, crittxtColornew), columnWidths[3]);
            rowMerged.Add(newCell4);

            IndepTable.Cell newCell5 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(importantold, IndepWord.HorizontalAlignmentType.Center, importantbackgroundold, false, false, importanttxtColorold), columnWidths[4]);
            rowMerged.Add(newCell5);
            IndepTable.Cell newCell6 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(importantnew, IndepWord.HorizontalAlignmentType.Center, importantbackgroundnew, false, false, importanttxtColornew), columnWidths[5]);
            rowMerged.Add(newCell6);

            IndepTable.Cell newCell7 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(otherold, IndepWord.HorizontalAlignmentType.Center, false, false, false), columnWidths[6]);
            rowMerged.Add(newCell7);


            IndepTable.Cell newCell8 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(othernew, IndepWord.HorizontalAlignmentType.Center, false, false, false), columnWidths[7]);
            rowMerged.Add(newCell8);

            IndepTable.Cell newCell9 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(securityold1, IndepWord.HorizontalAlignmentType.Center, securitybackgroundold, false, false, securitytxtColorold), columnWidths[8]);
            rowMerged.Add(newCell9);
            IndepTable.Cell newCell10 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(securitynew1, IndepWord.HorizontalAlignmentType.Center, securitybackgroundnew, false, false, securitytxtColornew), columnWidths[9]);
            rowMerged.Add(newCell10);

            IndepTable.Cell newCell11 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(servicepackold1, IndepWord.HorizontalAlignmentType.Center, servicepackbackgroundold, false, false, servicepacktxtColorold), columnWidths[10]);
            rowMerged.Add(newCell11);
            IndepTable.Cell newCell12 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(servicepacknew1, IndepWord.HorizontalAlignmentType.Center, servicepackbackgroundnew, false, false, servicepacktxtColornew), columnWidths[11]);
            rowMerged.Add(newCell12);

            // AddRowToTableWithBottomBlackLine returns the stored row, and shading is applied to
            // it by cell index. The pairs are 2-3 critical, 4-5 important, 6-7 other, 8-9 security
            // updates and 10-11 service packs. Each pair turns yellow when its Previous and
            // Current text differ, for example "3" against "1" or "-" against "5".
            IndepTable.Row rowTemp = OfficeWordAPIUtil.AddRowToTableWithBottomBlackLine(overviewTable, rowMerged);
            System.Drawing.Color gray2 = System.Drawing.Color.FromArgb(242, 242, 242);
            if (!criticalold.Equals(criticalnew))
            {
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[2], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[3], System.Drawing.Color.Yellow);
            }
            if (!importantold.Equals(importantnew))
            {
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[4], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[5], System.Drawing.Color.Yellow);
            }
            if (!otherold.Equals(othernew))
            {
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[6], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[7], System.Drawing.Color.Yellow);
            }
            if (!securityold1.Equals(securitynew1))
            {
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[8], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[9], System.Drawing.Color.Yellow);
            }
            if (!servicepackold1.Equals(servicepacknew1))
            {
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[10], System.Drawing.Color.Yellow);
                OfficeWordAPIUtil.SetCellShade((IndepTable.Cell)rowTemp.Content[11], System.Drawing.Color.Yellow);
            }
        }
    }
}
