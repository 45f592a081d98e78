/*
 * Builds a Word change report that compares two Windows patch assessments, an older one and a
 * newer one, and writes it to a stream. GenerateAssessmentDocument switches the thread culture to
 * the new assessment's culture and creates a landscape document with a cover page and a table of
 * contents. It then keys each data set's patch lists by (domain name, computer name) pairs, merges
 * the keys of both sets, and adds per-domain totals. For each domain it draws a chart, then for
 * each computer a previous/current count table and a merged patch table with new and removed
 * patches highlighted. The static _reportStyle is set at the start of each generator and read by
 * the chart helpers, so those helpers only work after a generator has run.
 * GenerateAssessmentDocumentOld takes a second route that splits domains into new, removed and
 * common groups and renders a table of contents, a summary and detail tables from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using System.Drawing;
using System.IO;
using System.Data;
using NetworkAssessment.style;
using NetworkAssessment;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Customization;



namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	/// <summary>
	/// Has only static members, so every report run shares the fields below and works through the
	/// static helpers in OfficeWordAPIUtil, ChartsAndGraphs, WindowsPatchReport and
	/// LargeWindowsPatchChangeReport.
	/// </summary>
	public class WindowsPatchChangeReport
	{
        /// <summary>
        /// Style for the report being built; both generators assign it first, and
        /// InsertDomainPicture and Summary read GetChartQuality and GetAlphaValue from it, so
        /// calling those helpers before a generator would dereference an unset field.
        /// </summary>
        private static IReportStyle _reportStyle;
        /// <summary>
        /// Resource category passed as the first argument to every IL8NHelper._getstring lookup and
        /// to the hyperlink helpers, so all localized text in the report comes from one string
        /// group.
        /// </summary>
        private static string category = "WindowsPatch";

        /// <summary>
        /// Hex RGB value handed to ChangeRunShadingColor for the "(New)" status and "Installed"
        /// cells that MergeOldAndNewPatchTable rewrites.
        /// </summary>
        public const string yellowBGColorString = "FFFF00";


        /// <summary>
        /// Convenience wrapper that renders into memory and returns the bytes; because
        /// GenerateAssessmentDocument catches and logs its own exceptions, a failure before
        /// doc.Save yields an empty array rather than an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData)
        {
            MemoryStream output = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, output, oldData, newData);
            // ToArray copies the whole buffer written so far, whatever the stream position.
            return output.ToArray();
        }

        /// <summary>
        /// Main renderer: it writes the document to outStream only when every step succeeds,
        /// because Save is the last statement inside the try block; any exception is logged and
        /// swallowed, leaving outStream untouched.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData)
        {
            CultureInfo currentThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                // The thread culture drives the CurrentCultureIgnoreCase comparisons, the default
                // string sorts and the DateTime.Parse call in MergeOldAndNewPatchTable; a null or
                // empty culture falls back to en-US, and an unknown culture name makes the
                // CultureInfo constructor throw into the catch below, so no document is saved.
                if (String.IsNullOrEmpty(newData.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                // Orientation and header padding are set on the shared style object before any
                // header, footer or cover content is added to the document.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;
                OfficeWordAPIUtil reportStuff = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // A single section carries the margins and landscape page size, and the style
                // definitions must be in place before AddParagraphStyle uses names such as
                // "Heading 1" and "Heading 2".
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;

                sec.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = sec;
                doc.Body.Section = sec;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Localized titles, each falling back to the English default given as the third
                // argument when no translation exists for the key.
                string title = IL8N.IL8NHelper._getstring(category, "S22", "Windows Patch Assurance Change Report");
                string reportTitle = IL8N.IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string documentTitle = IL8N.IL8NHelper._getstring(category, "S24", "Consolidated Assessment");

                // Headers and footers are set before ReportName and the cover table, so the cover
                // is built after the report name list holds both the report title and the main
                // title.
                _reportStyle.SetHeadersAndFooters(doc, title, documentTitle);
                _reportStyle.ReportName = new List<string>() { reportTitle, title };
                _reportStyle.AddCoverTable(doc);



                // Page breaks put the table of contents on its own page, between the cover and the
                // first domain section.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Table of contents generation is handed to LargeWindowsPatchChangeReport, which
                // receives both assessments rather than the dictionaries built below.
                LargeWindowsPatchChangeReport.NewTableofContent(doc, oldData, newData);

                OfficeWordAPIUtil.AddPageBreak(doc);



                // KVP<DomainName, ComputerName>, List<PatchStruct>
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> oldDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(oldData);
                // Same keying for the new assessment; a pair found in only one of the two
                // dictionaries marks a computer that appeared or disappeared between the scans.
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> newDomainComputerKvpsAndPatchesDict = GetDomainComputerKvpsAndPatchesDict(newData);


                // Union of both key sets, de-duplicated and ordered by domain and then by
                // computer, so later loops visit computers alphabetically within a domain.
                List<KeyValuePair<string, string>> occurrences = GetAllOldAndNewDomainAndComputerNames(oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict);


                // Per-domain totals for each side, built from the same dictionaries, so a domain
                // in this list always has at least one computer entry behind it.
                List<WindowsPatchReport.DomainCpus> newDataDomainDataSet = CalculateDomainDataSetFromDictionary(newData, newDomainComputerKvpsAndPatchesDict);
                List<WindowsPatchReport.DomainCpus> oldDataDomainDataSet = CalculateDomainDataSetFromDictionary(oldData, oldDomainComputerKvpsAndPatchesDict);

                // Distinct domain names taken from the occurrence pairs; List.Contains compares
                // strings case-sensitively, so "CORP" and "corp" would each get their own entry
                // and heading.
                List<string> alphabetizedListOfDomains = new List<string>();

                foreach ( KeyValuePair<string, string> domainComputerOccurrencePair in occurrences )
                {
                    if ( !alphabetizedListOfDomains.Contains(domainComputerOccurrencePair.Key) )
                    {
                        alphabetizedListOfDomains.Add(domainComputerOccurrencePair.Key);
                    }
                }

                // Default string sort uses the thread culture set above, so the order of domain
                // sections can change with the assessment's culture.
                alphabetizedListOfDomains.Sort();

                // Each iteration writes one domain section: bookmark, heading, chart, summary
                // table, then one page per computer.
                foreach ( string domain in alphabetizedListOfDomains)
                {
                    // Bookmark id is the bare domain name; concatenating with "" turns a null name
                    // into an empty string instead of passing null.
                    OfficeWordAPIUtil.AddBookmark( "" + domain, doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domain, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);


                    // A refers to the new assessment and B to the old one; the matching ignores
                    // case, unlike the de-duplication above, so both spellings of a domain find
                    // the same data sets.
                    bool containsDomainNameIgnoreCaseInA = ListDomainCpusContainsDomainNameIgnoreCase(newDataDomainDataSet, domain);
                    bool containsDomainNameIgnoreCaseInB = ListDomainCpusContainsDomainNameIgnoreCase(oldDataDomainDataSet, domain);

                    // Domain present in both scans: draw one chart with paired current and
                    // previous bars; the single-side branches below draw a plain chart instead. A
                    // domain taken from the occurrences is in at least one data set, so one of the
                    // three branches always runs.
                    if ( containsDomainNameIgnoreCaseInA && containsDomainNameIgnoreCaseInB )
                    {
                        bool foundIt = false;
                        // foundIt reports whether the lookup matched; on a miss the helper returns
                        // an empty DomainCpus, so the counts are read only after the flag is
                        // checked.
                        WindowsPatchReport.DomainCpus newDomainCpus = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(newDataDomainDataSet, domain, ref foundIt);

                        // Insertion order of the five labels matters, because the loop below pairs
                        // entries by position with ElementAt.
                        Dictionary<string, int> currentPatchesDomainCountDictionary = new Dictionary<string, int>();

                        if ( foundIt )
                        {
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), newDomainCpus.domainCritical);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), newDomainCpus.domainImportant);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), newDomainCpus.domainOther);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), newDomainCpus.MSBASecurityUpdates);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), newDomainCpus.MSBAServicePacks);
                        }

                        // Same five counts for the previous scan, stored in the same order so
                        // index i refers to the same category in both dictionaries.
                        bool foundOldIt = false;
                        WindowsPatchReport.DomainCpus oldDomainCpus = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(oldDataDomainDataSet, domain, ref foundOldIt);

                        Dictionary<string, int> previousPatchesDomainCountDictionary = new Dictionary<string, int>();

                        if ( foundOldIt )
                        {
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), oldDomainCpus.domainCritical);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), oldDomainCpus.domainImportant);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), oldDomainCpus.domainOther);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), oldDomainCpus.MSBASecurityUpdates);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), oldDomainCpus.MSBAServicePacks);
                        }

                        // SortedDictionary orders the ten labels by the culture-aware default
                        // string comparer, which puts each "(Current)" bar next to its
                        // "(Previous)" bar, for example "Missing Critical Patches (Current)"
                        // directly before "Missing Critical Patches (Previous)".
                        SortedDictionary<string, int> finalDictionary = new SortedDictionary<string, int>();

                        // Five iterations match the five categories; in this branch both Contains
                        // checks succeeded, so both lookups found a record and both dictionaries
                        // hold exactly five entries for ElementAt(0..4).
                        for ( int i = 0; i < 5; i++ )
                        {
                            // Appending the localized suffix keeps keys unique; if two translated
                            // labels plus suffix were ever equal, Add would throw and the outer
                            // catch would drop the whole document.
                            finalDictionary.Add(currentPatchesDomainCountDictionary.ElementAt(i).Key + IL8N.IL8NHelper._getstring(category, "S61", " (Current)"), currentPatchesDomainCountDictionary.ElementAt(i).Value);
                            finalDictionary.Add(previousPatchesDomainCountDictionary.ElementAt(i).Key + IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"), previousPatchesDomainCountDictionary.ElementAt(i).Value);
                        }

                        // Chart style follows the report's quality setting; a value other than
                        // these three adds no chart at all for the domain.
                        if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy )
                        {
                            // Legacy quality uses the smaller bar chart; the bitmap is disposed
                            // only after its paragraph has been added to the body.
                            Bitmap currentPreviousBarChart = ChartsAndGraphs.BarChartCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), domain, "", new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(currentPreviousBarChart, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            currentPreviousBarChart.Dispose();
                        }
                        else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D )
                        {
                            // Standard2D and Transparent3D share the larger chart and differ only
                            // in the boolean passed here (false for Standard2D, true for
                            // Transparent3D); the result is placed with the fixed scale arguments
                            // used in both branches.
                            Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), domain, "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            theComputerBiggerChart.Dispose();
                        }
                        else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D )
                        {
                            // Same as the Standard2D branch except the boolean argument is true.
                            Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), domain, "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            theComputerBiggerChart.Dispose();
                        }
                    }
                    else if ( containsDomainNameIgnoreCaseInA && !containsDomainNameIgnoreCaseInB )
                    {
                        // Domain only in the new scan: one chart of current counts, titled with
                        // the domain name plus " (Current)".
                        InsertDomainPicture(doc, newDataDomainDataSet, domain, IL8N.IL8NHelper._getstring(category, "S61", " (Current)"));
                    }
                    else if ( !containsDomainNameIgnoreCaseInA && containsDomainNameIgnoreCaseInB )
                    {
                        // Domain only in the old scan: one chart of previous counts, titled with
                        // the domain name plus " (Previous)".
                        InsertDomainPicture(doc, oldDataDomainDataSet, domain, IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"));
                    }


                    //Summary table
                    Table summaryTable = LargeWindowsPatchChangeReport.AddPatchChangeSummaryTable(doc, oldData, newData, occurrences, oldDomainComputerKvpsAndPatchesDict, newDomainComputerKvpsAndPatchesDict, true, domain, false);


                    // Scans the full occurrence list and keeps the pairs whose domain matches
                    // ignoring case, so computers stay in the alphabetical order set by
                    // GetAllOldAndNewDomainAndComputerNames.
                    foreach (KeyValuePair<string, string> domainComputerPair in occurrences)
                    {
                        // Pairs from other domains are skipped; the same pairs are checked again
                        // for every domain, so this loop costs domains times occurrences
                        // comparisons.
                        if ( !domainComputerPair.Key.Equals( domain, StringComparison.CurrentCultureIgnoreCase ) )
                        {
                            continue;
                        }

                        // Each computer starts on a new page.
                        OfficeWordAPIUtil.AddPageBreak(doc);


                        // Empty lists and fresh tables are the defaults for a side where the
                        // computer does not exist, so TextBeforeComputerPatchSummary and the row
                        // counts below still get values.
                        List<WindowsPatchReport.CpuData> previousComputerPatchList = new List<WindowsPatchReport.CpuData>();
                        List<WindowsPatchReport.CpuData> currentComputerPatchList = new List<WindowsPatchReport.CpuData>();

                        Table previousTable = OfficeWordAPIUtil.BasicTable();
                        Table currentTable = OfficeWordAPIUtil.BasicTable();

                        // ContainsKey compares the (domain, computer) pair exactly, including
                        // case, while the lookup on the next line matches names ignoring case.
                        if (oldDomainComputerKvpsAndPatchesDict.ContainsKey(domainComputerPair))
                        {
                            // Resolves the pair back to a Computer record of the old assessment,
                            // which CreateCpuData needs for its id, name and Msba data.
                            Computer oldComputer = GetComputerByComputerNameAndDomainName(oldData, domainComputerPair.Value, domainComputerPair.Key);
                            previousComputerPatchList = CreateCpuData(oldData, oldComputer);
                            // CreateCpuData returns one record, so the loop just takes its
                            // patchTable; that table is null when the computer has no patches,
                            // which is why the row counts below test for null.
                            foreach (WindowsPatchReport.CpuData compPatch in previousComputerPatchList)
                            {
                                previousTable = compPatch.patchTable;
                            }
                        }
                        // Same resolution against the new assessment for the current side.
                        if (newDomainComputerKvpsAndPatchesDict.ContainsKey(domainComputerPair))
                        {
                            Computer newComputer = GetComputerByComputerNameAndDomainName(newData, domainComputerPair.Value, domainComputerPair.Key);
                            currentComputerPatchList = CreateCpuData(newData, newComputer);
                            foreach (WindowsPatchReport.CpuData compPatch in currentComputerPatchList)
                            {
                                currentTable = compPatch.patchTable;
                            }
                        }



                        // The pair's own computer name labels the section, so the heading uses the
                        // spelling stored in the occurrence list.
                        string applicableComputerName = domainComputerPair.Value;

                        // Adds the bookmark, the "domain\computer" heading, the IP line and the
                        // previous/current count table for this computer.
                        TextBeforeComputerPatchSummary(doc, domain, applicableComputerName, previousComputerPatchList, currentComputerPatchList);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        
                        // Row counts decide whether a merged table is worth adding; a null table
                        // (a side with no patches) counts as zero rows.
                        int aNumberOfRows = 0;
                        if ( previousTable != null ) aNumberOfRows = previousTable.Content.Count;

                        int bNumberOfRows = 0;
                        if ( currentTable != null ) bNumberOfRows = currentTable.Content.Count;

                        // When neither side has rows no patch table is added, leaving the count
                        // summary or its "No missing patches detected." line as the only content
                        // for the computer.
                        if ( aNumberOfRows > 0 || bNumberOfRows > 0 )
                        {
                            // Merging marks new and resolved patches and sorts the rows by date,
                            // newest first.
                            Table theMergedTable = MergeOldAndNewPatchTable(previousTable, currentTable);
                            doc.Body.Add(theMergedTable);
                        }
                    }
                }



                //Human Readable & Alphabetical Listing By Domain, Then Computer

                // KVP<DomainName, ComputerName>, List<PatchStruct>
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> readableOldDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport.GetDomainComputerKvpsAndPatchesDict(oldData, true);
                // Second section repeats the per-domain layout using dictionaries built by
                // LargeWindowsPatchChangeReport with its extra true argument, in place of this
                // class's own builder.
                Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> readableNewDomainComputerKvpsAndPatchesDict = LargeWindowsPatchChangeReport.GetDomainComputerKvpsAndPatchesDict(newData, true);


                // Occurrence pairs for the second section, merged and sorted the same way as in
                // the first section.
                List<KeyValuePair<string, string>> readableOccurrences = GetAllOldAndNewDomainAndComputerNames(readableOldDomainComputerKvpsAndPatchesDict, readableNewDomainComputerKvpsAndPatchesDict);


                // Domain totals for the second section come from LargeWindowsPatchChangeReport's
                // builder with the same true flag.
                List<WindowsPatchReport.DomainCpus> readableNewDataDomainDataSet = LargeWindowsPatchChangeReport.CalculateDomainDataSetFromDictionary(newData, readableNewDomainComputerKvpsAndPatchesDict, true);
                List<WindowsPatchReport.DomainCpus> readableOldDataDomainDataSet = LargeWindowsPatchChangeReport.CalculateDomainDataSetFromDictionary(oldData, readableOldDomainComputerKvpsAndPatchesDict, true);

                // Distinct, culture-sorted domain names for the second section, collected
                // case-sensitively as in the first section.
                List<string> alphabetizedListOfReadableDomains = new List<string>();

                foreach ( KeyValuePair<string, string> readableOccurrencePair in readableOccurrences )
                {
                    if ( !alphabetizedListOfReadableDomains.Contains(readableOccurrencePair.Key) )
                    {
                        alphabetizedListOfReadableDomains.Add(readableOccurrencePair.Key);
                    }
                }

                alphabetizedListOfReadableDomains.Sort();


                // Each readable domain gets a heading, chart, summary table and per-computer
                // pages, as in the first section.
                foreach (string currentDomain in alphabetizedListOfReadableDomains)
                {
                    // A page break precedes each domain heading in this section whenever the new
                    // assessment lists any domain.
                    if (newData.domains.Count > 0 || newData.domains.Count > 0)
                    {
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    }

                    OfficeWordAPIUtil.AddBookmark("nodomain", doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, currentDomain, "Heading 1");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);


                    // A and B again mean new and old; the same three-way choice of chart as in the
                    // first section follows.
                    bool containsDomainNameIgnoreCaseInA = ListDomainCpusContainsDomainNameIgnoreCase(readableNewDataDomainDataSet, currentDomain);
                    bool containsDomainNameIgnoreCaseInB = ListDomainCpusContainsDomainNameIgnoreCase(readableOldDataDomainDataSet, currentDomain);

                    // Both sides present: paired current and previous bars, built from two
                    // five-entry dictionaries exactly as in the first section.
                    if (containsDomainNameIgnoreCaseInA && containsDomainNameIgnoreCaseInB)
                    {
                        bool foundIt = false;
                        WindowsPatchReport.DomainCpus newDomainCpus = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(readableNewDataDomainDataSet, currentDomain, ref foundIt);

                        Dictionary<string, int> currentPatchesDomainCountDictionary = new Dictionary<string, int>();

                        if (foundIt)
                        {
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), newDomainCpus.domainCritical);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), newDomainCpus.domainImportant);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), newDomainCpus.domainOther);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), newDomainCpus.MSBASecurityUpdates);
                            currentPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), newDomainCpus.MSBAServicePacks);
                        }

                        bool foundOldIt = false;
                        WindowsPatchReport.DomainCpus oldDomainCpus = GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus(readableOldDataDomainDataSet, currentDomain, ref foundOldIt);

                        Dictionary<string, int> previousPatchesDomainCountDictionary = new Dictionary<string, int>();

                        if (foundOldIt)
                        {
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), oldDomainCpus.domainCritical);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), oldDomainCpus.domainImportant);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), oldDomainCpus.domainOther);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), oldDomainCpus.MSBASecurityUpdates);
                            previousPatchesDomainCountDictionary.Add(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), oldDomainCpus.MSBAServicePacks);
                        }

                        // Sorted labels keep each current bar beside its previous bar.
                        SortedDictionary<string, int> finalDictionary = new SortedDictionary<string, int>();

                        // Both dictionaries hold five entries here because both lookups succeeded
                        // inside this branch.
                        for ( int i = 0; i < 5; i++ )
                        {
                            finalDictionary.Add(currentPatchesDomainCountDictionary.ElementAt(i).Key + IL8N.IL8NHelper._getstring(category, "S61", " (Current)"), currentPatchesDomainCountDictionary.ElementAt(i).Value);
                            finalDictionary.Add(previousPatchesDomainCountDictionary.ElementAt(i).Key + IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"), previousPatchesDomainCountDictionary.ElementAt(i).Value);
                        }
                        
                        
                        // Chart style dispatch identical to the first section; other quality
                        // values add no chart.
                        if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy )
                        {
                            Bitmap currentPreviousBarChart = ChartsAndGraphs.BarChartCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), currentDomain, "", new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(currentPreviousBarChart, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            currentPreviousBarChart.Dispose();
                        }
                        else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D )
                        {
                            Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), currentDomain, "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            theComputerBiggerChart.Dispose();
                        }
                        else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D )
                        {
                            Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerCurrentPreviousPatches(finalDictionary, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), currentDomain, "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 768, 396, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                            theComputerBiggerChart.Dispose();
                        }

                    }
                    else if (containsDomainNameIgnoreCaseInA && !containsDomainNameIgnoreCaseInB)
                    {
                        // Domain found only in the new readable data set.
                        InsertDomainPicture(doc, readableNewDataDomainDataSet, currentDomain, IL8N.IL8NHelper._getstring(category, "S61", " (Current)"));
                    }
                    else if (!containsDomainNameIgnoreCaseInA && containsDomainNameIgnoreCaseInB)
                    {
                        // Domain found only in the old readable data set.
                        InsertDomainPicture(doc, readableOldDataDomainDataSet, currentDomain, IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"));
                    }


                    // Summary table for the second section; it passes the readable occurrences and
                    // dictionaries and true as the last argument, where the first section passed
                    // false.
                    Table summaryTable = LargeWindowsPatchChangeReport.AddPatchChangeSummaryTable(doc, oldData, newData, readableOccurrences, readableOldDomainComputerKvpsAndPatchesDict, readableNewDomainComputerKvpsAndPatchesDict, true, currentDomain, true);


                    // Per-computer pages for the readable domain, filtered ignoring case as
                    // before.
                    foreach (KeyValuePair<string, string> domainComputerPair in readableOccurrences)
                    {
                        if (!domainComputerPair.Key.Equals(currentDomain, StringComparison.CurrentCultureIgnoreCase))
                        {
                            continue;
                        }


                        // Empty defaults again stand in for a side where the computer is missing.
                        List<WindowsPatchReport.CpuData> previousComputerPatchList = new List<WindowsPatchReport.CpuData>();
                        List<WindowsPatchReport.CpuData> currentComputerPatchList = new List<WindowsPatchReport.CpuData>();

                        Table previousTable = OfficeWordAPIUtil.BasicTable();
                        Table currentTable = OfficeWordAPIUtil.BasicTable();

                        // Computer lookups in this section go through
                        // LargeWindowsPatchChangeReport's overload with the extra true argument.
                        if (readableOldDomainComputerKvpsAndPatchesDict.ContainsKey(domainComputerPair))
                        {
                            Computer oldComputer = LargeWindowsPatchChangeReport.GetComputerByComputerNameAndDomainName(oldData, domainComputerPair.Value, domainComputerPair.Key, true);
                            previousComputerPatchList = CreateCpuData(oldData, oldComputer);
                            foreach (WindowsPatchReport.CpuData compPatch in previousComputerPatchList)
                            {
                                previousTable = compPatch.patchTable;
                            }
                        }

                        // Current side resolved the same way against the new assessment.
                        if (readableNewDomainComputerKvpsAndPatchesDict.ContainsKey(domainComputerPair))
                        {
                            Computer newComputer = LargeWindowsPatchChangeReport.GetComputerByComputerNameAndDomainName(newData, domainComputerPair.Value, domainComputerPair.Key, true);
                            currentComputerPatchList = CreateCpuData(newData, newComputer);
                            foreach (WindowsPatchReport.CpuData compPatch in currentComputerPatchList)
                            {
                                currentTable = compPatch.patchTable;
                            }
                        }



                        string applicableComputerName = domainComputerPair.Value;

                        // In this section the page break comes after both sides are gathered and
                        // just before the heading, which gives the same page layout as the first
                        // section.
                        OfficeWordAPIUtil.AddPageBreak(doc);

                        TextBeforeComputerPatchSummary(doc, currentDomain, applicableComputerName, previousComputerPatchList, currentComputerPatchList);


                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Null tables count as zero rows, so a computer with no patches on either
                        // side gets no merged table.
                        int aNumberOfRows = 0;
                        if (previousTable != null) aNumberOfRows = previousTable.Content.Count;
                        
                        int bNumberOfRows = 0;
                        if (currentTable != null) bNumberOfRows = currentTable.Content.Count;

                        // Merged table is added only when at least one side has patch rows.
                        if (aNumberOfRows > 0 || bNumberOfRows > 0)
                        {
                            Table theMergedTable = MergeOldAndNewPatchTable(previousTable, currentTable);
                            doc.Body.Add(theMergedTable);
                        }
                    }
                }



                // Save runs only after every section has been built, so a failure anywhere above
                // leaves outStream empty.
                doc.Save(outStream);
            }
            catch ( Exception e )
            {
                // Logs the full exception text and returns normally; the caller gets no error
                // signal other than the missing output.
                global::NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
        }

        /// <summary>
        /// Union of the key pairs of both dictionaries, sorted by domain and then computer; for
        /// example, old keys (B,x),(A,y) and new keys (A,y),(A,z) give [(A,y),(A,z),(B,x)].
        /// </summary>
        public static List<KeyValuePair<string, string>> GetAllOldAndNewDomainAndComputerNames( Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> oldDomainComputerKvpsAndPatchesDict, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> newDomainComputerKvpsAndPatchesDict )
        {
            // KeyValuePair equality compares both strings exactly, so ("CORP","pc1") and
            // ("corp","pc1") are kept as two separate entries.
            List<KeyValuePair<string, string>> returnList = new List<KeyValuePair<string, string>>();

            // Old keys go in first; a Dictionary has no duplicate keys, but Contains still guards
            // against repeats once both key sets are merged.
            foreach ( KeyValuePair<string, string> kvpKey in oldDomainComputerKvpsAndPatchesDict.Keys )
            {
                if ( !returnList.Contains(kvpKey) )
                {
                    returnList.Add(kvpKey);
                }
            }

            // New keys already present from the old dictionary are skipped, so a computer seen in
            // both scans appears once; each Contains call is a linear scan.
            foreach ( KeyValuePair<string, string> kvpKey in newDomainComputerKvpsAndPatchesDict.Keys )
            {
                if ( !returnList.Contains(kvpKey) )
                {
                    returnList.Add(kvpKey);
                }
            }


            // OrderBy then ThenBy uses the default culture-aware string comparer on the domain and
            // then the computer name.
            returnList = returnList.OrderBy( c => c.Key ).ThenBy(c => c.Value).ToList();

            return returnList;

        }

        // KVP<DomainName, ComputerName>, List<PatchStruct>
        public static Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> GetDomainComputerKvpsAndPatchesDict(AssessmentData data)
        {
            // Maps each (domain name, computer name) to that computer's patch list; computers are
            // found per domain id and then keyed by name.
            Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> returnDict = new Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>>();
            

            // Reads the data set's domains field directly.
            List<SqlDomain> allDomains = data.domains;

            foreach ( SqlDomain domainName in allDomains )
            {
                // Computers belonging to this domain, fetched by domain id.
                List<Computer> domainComputerList = WindowsPatchReport.GetDomainCPU(data, domainName.id);
                
                foreach ( Computer domainComp in domainComputerList )
                {
                    // Patch list for the computer, looked up with its numeric id converted to a
                    // string.
                    List<WindowsPatchReport.PatchStruct> domainPatchList = WindowsPatchReport.PatchList(data, domainComp.Id.ToString());


                    // Key uses names rather than ids, so two domain records with the same name or
                    // a computer listed twice map to the same key.
                    KeyValuePair<string, string> domainCompKvp = new KeyValuePair<string, string>(domainName.Name, domainComp.Name);
                    
                    // On a repeated key the new patches are appended to the list already stored,
                    // so the patch lists of duplicate name pairs are concatenated.
                    if ( returnDict.ContainsKey(domainCompKvp) )
                    {
                        returnDict[domainCompKvp].AddRange(domainPatchList);
                    }
                    else
                    {
                        // The list returned by PatchList is stored as is, so a later AddRange for
                        // the same key extends that same list object.
                        returnDict[domainCompKvp] = domainPatchList;
                    }
                }
            }


            return returnDict;
        }

        /// <summary>
        /// Builds one table from a computer's old and new patch tables. New-table rows whose name
        /// is absent from the old table get "(New)" in their status cell; old-table rows whose name
        /// is absent from the new table are struck through with status "Installed". The result is
        /// sorted newest first by each row's RevisionID date and given a fresh header.
        /// </summary>
        private static Table MergeOldAndNewPatchTable(Table oldtable, Table newtable)
        {
            // Working table that collects the marked rows before sorting; it is rebuilt with a
            // header at the end.
            Table tableToReturn = OfficeWordAPIUtil.BasicTable();


            // A null new table (no current patches) skips this pass, so only old rows reach the
            // result.
            if ( newtable != null )
            {
                // Index 0 is skipped because it holds the source table's header row.
                for ( int i = 1; i < newtable.Content.Count; i++ )
                {
                    // Content holds rows; the cast assumes every element past the header is a Row.
                    Row newRow = (Row)newtable.Content[i];

                    bool containsNewPatch = false;

                    // Without an old table containsNewPatch stays false, so when there is nothing
                    // to compare against every new row is copied unchanged with no "(New)" marker.
                    if ( oldtable != null )
                    {
                        if ( !ContainsPatchRow(oldtable, newRow) )
                        {
                            containsNewPatch = true;
                        }
                    }

                    // Name not found among the old rows: rebuild the row with a marked status cell
                    // and keep the other cells.
                    if ( containsNewPatch )
                    {
                        // A new Row is built so the source row's cells can be reused while only
                        // the status cell is replaced.
                        Row replacementRow = new Row();
                        // RevisionID is copied because the final sort parses it as a date; without
                        // it DateTime.Parse would fail on this row.
                        replacementRow.RevisionID = newRow.RevisionID;

                        // Cell 0 is Name, 1 Severity, 2 Status, matching the header order built at
                        // the end.
                        for ( int j = 0; j < newRow.Content.Count; j++ )
                        {
                            // Column 2 is the Status column, which gets the " (New)" suffix.
                            if ( j == 2 )
                            {
                                // Reads the current status text so the marker is appended to it;
                                // for example a status text of "Missing" becomes "Missing (New)".
                                string patchStatus = OfficeWordAPIUtil.TextFromCell((Cell)newRow.Content[j]);

                                // Suffix is localized and added after the original status text.
                                string replacementstring = patchStatus + IL8N.IL8NHelper._getstring(category, "S63", " (New)");

                                Cell cellToChange = (Cell)newRow.Content[j];

                                Paragraph par = new Paragraph();
                                Run run = new Run(replacementstring);

                                // Run gets the yellow background from yellowBGColorString before
                                // it is placed in the paragraph.
                                Run cloneHighlightedRun = OfficeWordAPIUtil.ChangeRunShadingColor(run, yellowBGColorString);
                                par.Add(cloneHighlightedRun);

                                // A fresh cell holds the highlighted paragraph; the formatting of
                                // the original cell is copied onto it below.
                                Cell cell = new Cell();
                                cell.Add(par);

                                // Vertical alignment, shading and margin exceptions are copied so
                                // the rebuilt cell matches its neighbours.
                                cell.VerticalAlignment = cellToChange.VerticalAlignment;
                                cell.Shading = cellToChange.Shading;
                                cell.TopMarginException = cellToChange.TopMarginException;
                                cell.BottomMarginException = cellToChange.BottomMarginException;
                                cell.RightMarginException = cellToChange.RightMarginException;
                                cell.LeftMarginException = cellToChange.LeftMarginException;

                                replacementRow.Add(cell);
                            }
                            else
                            {
                                // Other cells are moved over from the source row as they are.
                                replacementRow.Add((Cell)newRow.Content[j]);
                            }

                        }

                        // Marked rows and plain rows go into the same working table before
                        // sorting.
                        OfficeWordAPIUtil.AddRowToTable(tableToReturn, replacementRow);
                    }
                    else
                    {
                        // Patch also listed in the old table: the row is kept unchanged.
                        OfficeWordAPIUtil.AddRowToTable(tableToReturn, newRow);
                    }
                }
            }
            


            // Second pass marks patches that have left the missing list between the scans.
            if ( oldtable != null )
            {
                // Header row at index 0 is skipped here as well.
                for ( int i = 1; i < oldtable.Content.Count; i++ )
                {
                    Row oldRow = (Row)oldtable.Content[i];

                    // A null new table makes ContainsPatchRow return false, so when there is no
                    // current table every old row is marked "Installed".
                    if ( !ContainsPatchRow(newtable, oldRow) )
                    {

                        // Rebuilt row for a patch that no longer appears in the current scan.
                        Row replacementRow = new Row();
                        // RevisionID is copied for the date sort, as for new rows.
                        replacementRow.RevisionID = oldRow.RevisionID;

                        // Each old cell is struck through; column 1 and column 2 get extra
                        // handling.
                        for ( int j = 0; j < oldRow.Content.Count; j++ )
                        {
                            // Severity column: struck through and reset to the default text
                            // colour, so a red "Critical" no longer stands out.
                            if ( j == 1 )
                            {
                                Cell cell = OfficeWordAPIUtil.StrikethroughCell((Cell)oldRow.Content[j]);
                                OfficeWordAPIUtil.SetCellTextColor(cell, OfficeWordAPIUtil.DefaultTextColor);

                                replacementRow.Add(cell);
                            }
                            else if ( j == 2 )
                            {
                                // Status column is replaced with a highlighted, localized
                                // "Installed".
                                Paragraph par = new Paragraph();
                                Run run = new Run(IL8N.IL8NHelper._getstring(category, "S64", "Installed"));

                                Run cloneHighlightedRun = OfficeWordAPIUtil.ChangeRunShadingColor(run, yellowBGColorString);
                                par.Add(cloneHighlightedRun);

                                Cell cell = new Cell();
                                cell.Add(par);

                                // Formatting source for the replacement status cell.
                                Cell cellToChange = (Cell)oldRow.Content[j];

                                // Alignment, shading and margins copied as in the "(New)" case.
                                cell.VerticalAlignment = cellToChange.VerticalAlignment;
                                cell.Shading = cellToChange.Shading;
                                cell.TopMarginException = cellToChange.TopMarginException;
                                cell.BottomMarginException = cellToChange.BottomMarginException;
                                cell.RightMarginException = cellToChange.RightMarginException;
                                cell.LeftMarginException = cellToChange.LeftMarginException;


                                replacementRow.Add(cell);
                            }
                            else
                            {
                                // Remaining columns are struck-through versions of the old cells.
                                replacementRow.Add(OfficeWordAPIUtil.StrikethroughCell((Cell)oldRow.Content[j]));
                            }
                        }

                        // Struck row joins the working table for sorting.
                        OfficeWordAPIUtil.AddRowToTable(tableToReturn, replacementRow);
                    }
                    else
                    {
                        // Old row whose patch is also in the new table, kept as is.
                        OfficeWordAPIUtil.AddRowToTable(tableToReturn, oldRow);
                    }

                }
            }            



            //Sort the table rows!
            List<KeyValuePair<Row, DateTime>> rowsToAdd = new List<KeyValuePair<Row, DateTime>>();

            // Each row's RevisionID is parsed with the thread culture set by the generator; a null
            // or unparsable value throws, and the generator's catch then drops the whole document.
            foreach ( Row theRow in tableToReturn.Content )
            {
                // DateTime.Parse accepts the date forms of the current culture, so the same string
                // can parse differently under another assessment culture.
                DateTime dt = DateTime.Parse(theRow.RevisionID);

                rowsToAdd.Add(new KeyValuePair<Row, DateTime>(theRow, dt));
            }

            // Newest dates first; OrderByDescending is stable, so rows with equal dates keep their
            // merge order, with rows from the new table before rows from the old one.
            rowsToAdd = rowsToAdd.OrderByDescending(o => o.Value).ToList();



            // Fresh table so the header row can come first, ahead of the sorted data rows.
            Table theSortedTable = OfficeWordAPIUtil.BasicTable();

            // Column widths are shared with WindowsPatchReport so this table lines up with the
            // patch tables it was built from.
            int[] patchTablePctWidth = WindowsPatchReport.patchTablePctWidth;

            // Seven headers in the column order the index checks above rely on: Name, Severity,
            // Status, Reboot Behavior, Mandatory, Category, Published.
            Paragraph[] headerText = {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "Name"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S10", "Severity"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S17", "Status"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S11", "Reboot Behavior"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S8", "Mandatory"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S57", "Category"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "Published"), HorizontalAlignmentType.Left, true)
            };

            // CreateHeaderRow receives the target table, and it is called before any data row is
            // added to it.
            Row headRow = OfficeWordAPIUtil.CreateHeaderRow(headerText, patchTablePctWidth, "center", theSortedTable);

            // Rows are added in sorted order.
            foreach ( KeyValuePair<Row, DateTime> rowPair in rowsToAdd )
            {
                OfficeWordAPIUtil.AddRowToTable(theSortedTable, rowPair.Key);
            }

            // Text size is applied after all rows are present, and the returned table is used from
            // then on.
            theSortedTable = OfficeWordAPIUtil.TableTextSize(theSortedTable);



            return theSortedTable;
        }

        /// <summary>
        /// Linear search by patch name; a null table is treated as holding no rows.
        /// </summary>
        private static bool ContainsPatchRow(Table table, Row oldrow)
        {
            // Null guard used when one side has no patch table at all.
            if ( table != null )
            {
                // Every row is compared, including the header at index 0.
                foreach (Row rowa in table.Content)
                {
                    if ( EqualsPatchRowName(rowa, oldrow) )
                    {
                        return true;
                    }
                }
            }

            // No name matched, so the caller treats the row as new or installed.
            return false;
        }
        /// <summary>
        /// Two rows count as the same patch when the text of their first cell is identical.
        /// </summary>
        private static bool EqualsPatchRowName(Row rowa, Row oldrow)
        {
            // First cell holds the patch title in both the old and the new tables.
            string rowaName = OfficeWordAPIUtil.TextFromCell((Cell)rowa.Content[0]);
            string oldrowName = OfficeWordAPIUtil.TextFromCell((Cell)oldrow.Content[0]);
            // string.Equals is ordinal and case-sensitive, so titles differing only in case are
            // treated as different patches.
            if ( rowaName.Equals(oldrowName) )
            {
                return true;
            }

            return false;
        }




        /// <summary>
        /// True when any entry's domain name equals domainName under the current culture ignoring
        /// case; an empty list gives false.
        /// </summary>
        public static bool ListDomainCpusContainsDomainNameIgnoreCase( List<WindowsPatchReport.DomainCpus> domains, string domainName )
        {
            // Linear scan that stops at the first match.
            foreach ( WindowsPatchReport.DomainCpus dc in domains )
            {
                if (dc.domainName.Equals(domainName, StringComparison.CurrentCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose name matches ignoring case and sets foundSuccess
        /// accordingly.
        /// </summary>
        public static WindowsPatchReport.DomainCpus GetDomainCpuByDomainNameIgnoreCaseFromListDomainCpus( List<WindowsPatchReport.DomainCpus> domains, string domainName, ref bool foundSuccess)
        {
            foreach ( WindowsPatchReport.DomainCpus dc in domains )
            {
                if ( dc.domainName.Equals(domainName, StringComparison.CurrentCultureIgnoreCase) )
                {
                    // Flag is set before returning so the caller can trust the result.
                    foundSuccess = true;
                    return dc;
                }
            }

            // On a miss the flag is cleared and an empty DomainCpus is returned, so callers must
            // check the flag before reading counts.
            foundSuccess = false;

            return new WindowsPatchReport.DomainCpus();
        }

        /// <summary>
        /// Adds a title and a bar chart of the five patch counts for the domain's entry; used when
        /// a domain exists on only one side.
        /// </summary>
        private static void InsertDomainPicture( WordDocument doc, List<WindowsPatchReport.DomainCpus> newdomains, string domainToInsert, string appendStringAfterDomainName)
        {
            // Every entry matching ignoring case gets its own title and chart, so two entries
            // differing only in case would both be drawn.
            foreach ( WindowsPatchReport.DomainCpus domain in newdomains )
            {
                // Same culture-aware case-insensitive rule as the other domain lookups.
                if ( domain.domainName.Equals(domainToInsert, StringComparison.CurrentCultureIgnoreCase) )
                {
                    // Title combines the stored domain name with the suffix passed in, such as "
                    // (Current)".
                    OfficeWordAPIUtil.AddParagraph(doc, domain.domainName + appendStringAfterDomainName, HorizontalAlignmentType.Center, true);
                    // Insertion order fixes bar order, because the NoSort chart helpers draw
                    // entries as given.
                    Dictionary<string, int> refinedCountMap = new Dictionary<string, int>();
                    refinedCountMap.Add(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), domain.domainCritical);
                    refinedCountMap.Add(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), domain.domainImportant);
                    refinedCountMap.Add(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), domain.domainOther);
                    refinedCountMap.Add(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), domain.MSBASecurityUpdates);
                    refinedCountMap.Add(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), domain.MSBAServicePacks);
                    // Height passed to both chart helpers below.
                    int height = 170;
                    string verticalScale = IL8N.IL8NHelper._getstring(category, "S28", "# Computers");

                    // Chart style chosen from the shared report style; an unmatched quality adds
                    // no chart, only the title and spacing.
                    if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                    {
                        Bitmap barChart1 = ChartsAndGraphs.BarChartNoSort(refinedCountMap, "", verticalScale, height, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart1, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        barChart1.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                    {
                        Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerNoSort(refinedCountMap, "", verticalScale, height, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        theComputerBiggerChart.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                    {
                        Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerNoSort(refinedCountMap, "", verticalScale, height, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                        theComputerBiggerChart.Dispose();
                    }


                    // Two empty paragraphs after the chart keep a gap before the summary table.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                }
            }
        }
        
        // matches computer name, ignores case
        private static Computer GetComputerByComputerNameAndDomainName(AssessmentData data, string computerName, string domainName)
        {
            // Returns the first computer whose name and domain match ignoring case under the
            // current culture, or null when none does.
            foreach ( SqlDomain dname in data.GetDomains() )
            {
                // Computer list is fetched for every domain, including those whose name does not
                // match.
                List<Computer> computerList = WindowsPatchReport.GetDomainCPU(data, dname.id);

                // Domain names compared ignoring case.
                if ( dname.Name.Equals(domainName, StringComparison.CurrentCultureIgnoreCase) )
                {
                    foreach ( Computer comp in computerList )
                    {
                        // First matching computer wins; later duplicates in the same domain are
                        // never seen.
                        if ( comp.Name.Equals(computerName, StringComparison.CurrentCultureIgnoreCase) )
                        {
                            return comp;
                        }
                    }
                }
            }
            
            // No match: callers get null.
            return null;
        }


        /// <summary>
        /// Alternative generator that groups domains by exact name into new, removed and common,
        /// then writes a table of contents, a summary section and per-computer detail tables.
        /// </summary>
        public static void GenerateAssessmentDocumentOld(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData)
        {
            
            CultureInfo currentThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            try
            {
                // Culture selection as in GenerateAssessmentDocument: en-US for a missing culture,
                // the assessment's culture otherwise.
                if ( String.IsNullOrEmpty(newData.culture) )
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

                // Same landscape setup, section, margins and styles as the main generator.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;
                OfficeWordAPIUtil reportStuff = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section sec = new Section();
                sec.PageMargins = margins;

                sec.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = sec;
                doc.Body.Section = sec;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Same three localized titles as the main generator.
                string title = IL8N.IL8NHelper._getstring(category, "S22", "Windows Patch Assurance Change Report");
                string reportTitle = IL8N.IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string documentTitle = IL8N.IL8NHelper._getstring(category, "S24", "Consolidated Assessment");

                // Headers, report name and cover are added in the same order as in the main
                // generator.
                _reportStyle.SetHeadersAndFooters(doc, title, documentTitle);
                _reportStyle.ReportName = new List<string>() { reportTitle, title };
                _reportStyle.AddCoverTable(doc);



                // Cover sits on its own page.
                OfficeWordAPIUtil.AddPageBreak(doc);
                
                // Domain lists of both assessments; the LINQ splits below compare names with ==,
                // which is case-sensitive.
                List<SqlDomain> oldDataDomains = oldData.domains;
                List<SqlDomain> newDataDomains = newData.domains;

                //Domains that exist NEW but not OLD:
                List<SqlDomain> newDomains = newDataDomains.Where(x => !oldDataDomains.Any(z => z.Name == x.Name)).ToList();

                //Domains that exist OLD but not NEW:
                List<SqlDomain> removedDomains = oldDataDomains.Where(x => !newDataDomains.Any(z => z.Name == x.Name)).ToList();

                //Domains that exist in both OLD and NEW:
                List<SqlDomain> commonDomains = newDataDomains.Where(x => oldDataDomains.Any(z => z.Name == x.Name)).ToList();


                // New-only domains are measured against the new assessment, removed ones against
                // the old, and common ones against both.
                List<WindowsPatchReport.DomainCpus> newDataDomainDataSet = CalculateKnownDataSet(newDomains, newData, doc);
                List<WindowsPatchReport.DomainCpus> removedDataDomainDataSet = CalculateKnownDataSet(removedDomains, oldData, doc);
                // Common domains carry three computer lists: added, common (with delta patches)
                // and removed.
                List<WindowsPatchReport.DomainCpus> commonDataDomainDataSet = CalculateCommonDataSet(commonDomains, newData, oldData, doc);


                // Table of contents is built from the three groups before any bookmark exists; the
                // links resolve by name within the finished document.
                TableOfContent(doc, newDataDomainDataSet, removedDataDomainDataSet, commonDataDomainDataSet, oldData, newData);

                OfficeWordAPIUtil.AddPageBreak(doc);


                // Summary charts and per-computer overview tables follow the table of contents on
                // a new page.
                DisplaySummary(doc, newDataDomainDataSet, removedDataDomainDataSet, commonDataDomainDataSet, oldData, newData);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Detail pages with each computer's patch table.
                DisplayTable(doc, newDataDomainDataSet, removedDataDomainDataSet, commonDataDomainDataSet, oldData, newData);


                // Saved only when every step succeeded.
                doc.Save(outStream);
            }
            catch ( Exception e )
            {
                // Errors are logged and swallowed, as in the main generator.
                global::NetworkAssessment.Util.ReportLogger.Log("Error generating document: " + e);
            }
        }






        /// <summary>
        /// Turns a (domain, computer) → patches dictionary into one DomainCpus per distinct domain
        /// name, with per-computer counts and domain totals.
        /// </summary>
        private static List<WindowsPatchReport.DomainCpus> CalculateDomainDataSetFromDictionary( AssessmentData scanData, Dictionary<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> dict )
        {
            List<WindowsPatchReport.DomainCpus> returnList = new List<WindowsPatchReport.DomainCpus>();


            // Domain names collected case-sensitively, so names differing only in case give
            // separate entries.
            List<string> alphabetizedListOfDomains = new List<string>();

            foreach ( KeyValuePair<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> pair in dict )
            {
                if ( !alphabetizedListOfDomains.Contains(pair.Key.Key) )
                {
                    alphabetizedListOfDomains.Add(pair.Key.Key);
                }
            }

            // Entries come out in culture-aware alphabetical order.
            alphabetizedListOfDomains.Sort();





            // One DomainCpus is built per name, starting from zero totals.
            foreach ( string domain in alphabetizedListOfDomains )
            {
                WindowsPatchReport.DomainCpus thisDomainCpus = new WindowsPatchReport.DomainCpus();
                List<WindowsPatchReport.CpuData> cpuList = new List<WindowsPatchReport.CpuData>();

                // Stored name is the spelling taken from the dictionary key.
                thisDomainCpus.domainName = domain;

                // Totals start at zero and grow as the computers below are added.
                thisDomainCpus.domainCritical = 0;
                thisDomainCpus.domainImportant = 0;
                thisDomainCpus.domainOther = 0;
                thisDomainCpus.MSBASecurityUpdates = 0;
                thisDomainCpus.MSBAServicePacks = 0;


                // Whole dictionary scanned for each domain; matching here ignores case, so keys
                // whose domains differ only in case are all counted under each spelling that made
                // it into the list.
                foreach ( KeyValuePair<KeyValuePair<string, string>, List<WindowsPatchReport.PatchStruct>> theP in dict )
                {
                    if ( theP.Key.Key.Equals(domain, StringComparison.CurrentCultureIgnoreCase) )
                    {
                        WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();

                        // Computer name comes from the key, and the IP is looked up by that name
                        // alone.
                        tempCPU.CpuName = theP.Key.Value;

                        // IP lookup takes only the computer name, not the domain.
                        string ip = scanData.GetV4IpFromComputer(tempCPU.CpuName);
                        tempCPU.ip = ip;

                        List<WindowsPatchReport.PatchStruct> patches = theP.Value;

                        // Critical and important counts come from WindowsPatchReport's summing
                        // helpers over the patch list.
                        tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
                        tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
                        // Everything not counted as critical or important is "other": for example
                        // 10 patches with 3 critical and 2 important give other = 10 − (3 + 2) =
                        // 5.
                        tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
                        // Patch table comes from WindowsPatchReport with a null document;
                        // MergeOldAndNewPatchTable later reads it through patchTable.
                        tempCPU.patchTable = WindowsPatchReport.AddPatchTable(null, patches);


                        // Computer record is looked up again by name and domain to get the Msba
                        // data, because the dictionary stores only names.
                        Computer thisComp = GetComputerByComputerNameAndDomainName(scanData, theP.Key.Value, theP.Key.Key);

                        Msba msbaReport = WindowsPatchReport.GetMsba(thisComp, scanData);

                        // CalculateMSBA returns the updated record, so the result is assigned back
                        // to tempCPU before its security update and service pack counts are used.
                        tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);




                        //Add data to domain-level information
                        thisDomainCpus.domainCritical += tempCPU.critical;
                        // Domain totals are plain sums over computers: two computers with 3 and 1
                        // important patches give domainImportant 4.
                        thisDomainCpus.domainImportant += tempCPU.important;
                        thisDomainCpus.domainOther += tempCPU.other;
                        thisDomainCpus.MSBASecurityUpdates += tempCPU.securityUpdates;
                        thisDomainCpus.MSBAServicePacks += tempCPU.servicePacks;

                        cpuList.Add(tempCPU);
                    }
                }

                // Computer list is attached after all matching keys are processed.
                thisDomainCpus.cpuList = cpuList;

                // One entry per distinct domain name, in sorted order.
                returnList.Add(thisDomainCpus);

            }
            
            return returnList;
        }

        /// <summary>
        /// Builds one DomainCpus per SqlDomain using all computers of that domain in a single
        /// assessment; used for domains that exist on only one side.
        /// </summary>
        private static List<WindowsPatchReport.DomainCpus> CalculateKnownDataSet(List<SqlDomain> domains, AssessmentData scanData, WordDocument doc)
        {
            List<WindowsPatchReport.DomainCpus> returnList = new List<WindowsPatchReport.DomainCpus>();

            // Input order of domains is kept; no sorting here.
            foreach (SqlDomain dname in domains)
            {
                // Entries start with zero totals and an empty computer list.
                WindowsPatchReport.DomainCpus thisDomainCpus = new WindowsPatchReport.DomainCpus();
                List<WindowsPatchReport.CpuData> cpuList = new List<WindowsPatchReport.CpuData>();

                // Name comes from the SqlDomain record.
                thisDomainCpus.domainName = dname.Name;

                thisDomainCpus.domainCritical = 0;
                thisDomainCpus.domainImportant = 0;
                thisDomainCpus.domainOther = 0;
                thisDomainCpus.MSBASecurityUpdates = 0;
                thisDomainCpus.MSBAServicePacks = 0;



                // Computers of the domain by id in this assessment.
                List<Computer> computers = WindowsPatchReport.GetDomainCPU(scanData, dname.id);

                // A domain with no computers still yields an entry with zero totals and an empty
                // list.
                if (computers.Count > 0)
                {
                    // Computers are ordered by WindowsPatchReport's sort before counting, so the
                    // list keeps that order.
                    computers = WindowsPatchReport.SortComputerList(computers);

                    foreach (Computer comp in computers)
                    {
                        WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();
                        tempCPU.CpuName = comp.Name;

                        // IP looked up by computer name in the same assessment.
                        string ip = scanData.GetV4IpFromComputer(comp.Name);
                        tempCPU.ip = ip;

                        // Patch list by numeric computer id as a string.
                        List<WindowsPatchReport.PatchStruct> patches = WindowsPatchReport.PatchList(scanData, comp.Id.ToString());

                        tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
                        tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
                        tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
                        // Unlike CalculateDomainDataSetFromDictionary, this passes the document to
                        // WindowsPatchReport.AddPatchTable.
                        tempCPU.patchTable = WindowsPatchReport.AddPatchTable(doc, patches);


                        // Msba data and its derived counts are folded into the record.
                        Msba msbaReport = WindowsPatchReport.GetMsba(comp, scanData);

                        tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);


                        //Add data to domain-level information
                        thisDomainCpus.domainCritical += tempCPU.critical;
                        // Running domain totals, as in the dictionary-based builder.
                        thisDomainCpus.domainImportant += tempCPU.important;
                        thisDomainCpus.domainOther += tempCPU.other;
                        thisDomainCpus.MSBASecurityUpdates += tempCPU.securityUpdates;
                        thisDomainCpus.MSBAServicePacks += tempCPU.servicePacks;

                        cpuList.Add(tempCPU);
                    }              
                }


                // Computer list is attached once all computers are processed.
                thisDomainCpus.cpuList = cpuList;

                returnList.Add(thisDomainCpus);
            }
            return returnList;
        }

        /// <summary>
        /// Wraps one computer's counts and patch table in a one-element list, the shape
        /// TextBeforeComputerPatchSummary and the table loops expect.
        /// </summary>
        private static List<WindowsPatchReport.CpuData> CreateCpuData( AssessmentData data, Computer computer )
        {
            List<WindowsPatchReport.CpuData> returnList = new List<WindowsPatchReport.CpuData>();

            WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();
            // Dereferences computer, so a null computer from a failed lookup throws here and
            // aborts the document through the generator's catch.
            tempCPU.CpuName = computer.Name;

            // IP looked up by name in the given assessment.
            string ip = data.GetV4IpFromComputer(computer.Name);
            tempCPU.ip = ip;

            // Patches fetched by the computer's id in this assessment.
            List<WindowsPatchReport.PatchStruct> patches = WindowsPatchReport.PatchList(data, computer.Id.ToString());

            tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
            tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
            // Other = total − critical − important, as in the domain builders.
            tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
            // Null document argument, as in the dictionary builder; the table may be null when the
            // computer has no patches.
            tempCPU.patchTable = WindowsPatchReport.AddPatchTable(null, patches);

            Msba msbaReport = WindowsPatchReport.GetMsba(computer, data);



            // Msba counts (security updates, service packs) are merged in and the returned record
            // replaces tempCPU.
            tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);

            // Single entry; callers that loop over it simply end up with this record's values.
            returnList.Add(tempCPU);

            return returnList;
        }

        /// <summary>
        /// For domains present in both scans, splits computers into added, common and removed lists
        /// and fills one DomainCpus with three computer lists and domain totals over all of them.
        /// </summary>
        private static List<WindowsPatchReport.DomainCpus> CalculateCommonDataSet(List<SqlDomain> domains, AssessmentData newDataSet, AssessmentData oldDataSet, WordDocument doc)
        {
            List<WindowsPatchReport.DomainCpus> returnList = new List<WindowsPatchReport.DomainCpus>();

            // One entry per common domain, in the order of the input list.
            foreach (SqlDomain dname in domains)
            {
                WindowsPatchReport.DomainCpus thisDomainCpus = new WindowsPatchReport.DomainCpus();
                thisDomainCpus.domainName = dname.Name;

                thisDomainCpus.domainCritical = 0;
                thisDomainCpus.domainImportant = 0;
                thisDomainCpus.domainOther = 0;
                thisDomainCpus.MSBASecurityUpdates = 0;
                thisDomainCpus.MSBAServicePacks = 0;
                
                // Domain ids differ between the two databases, so each side's id is looked up by
                // name.
                int oldDataSetDomainId = oldDataSet.GetDomainId(dname.Name);
                int newDataSetDomainId = newDataSet.GetDomainId(dname.Name);


                // Computer lists of the same domain in each assessment.
                List<Computer> oldViewComputers = WindowsPatchReport.GetDomainCPU(oldDataSet, oldDataSetDomainId);
                List<Computer> newViewComputers = WindowsPatchReport.GetDomainCPU(newDataSet, newDataSetDomainId);

                // Added computers: present in the new list but no computer of the same exact name
                // in the old one.
                List<Computer> computerDeltaNew = ComputerDeltaNew(oldViewComputers, newViewComputers);
                computerDeltaNew = WindowsPatchReport.SortComputerList(computerDeltaNew);

                // Removed computers: present in the old list only.
                List<Computer> computerDeltaRemoved = ComputerDeltaRemoved(oldViewComputers, newViewComputers);
                computerDeltaRemoved = WindowsPatchReport.SortComputerList(computerDeltaRemoved);

                // Common computers, taken from the new list so their records point at the new
                // assessment.
                List<Computer> computerDeltaCommon = ComputerDeltaCommon(oldViewComputers, newViewComputers);
                computerDeltaCommon = WindowsPatchReport.SortComputerList(computerDeltaCommon);



                // Three result lists that end up in cpuList, removedCPUList and addCPUList.
                List<WindowsPatchReport.CpuData> cpuList = new List<WindowsPatchReport.CpuData>();

                List<WindowsPatchReport.CpuData> cpuListDeltaRemoved = new List<WindowsPatchReport.CpuData>();

                List<WindowsPatchReport.CpuData> cpuListDeltaNew = new List<WindowsPatchReport.CpuData>();



                //New Data
                if (computerDeltaNew.Count > 0)
                {
                    computerDeltaNew = WindowsPatchReport.SortComputerList(computerDeltaNew);

                    foreach (Computer addCPU in computerDeltaNew)
                    {
                        WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();
                        // Added computers are measured entirely against the new assessment.
                        tempCPU.CpuName = addCPU.Name;

                        // IP from the new assessment.
                        string ip = newDataSet.GetV4IpFromComputer(addCPU.Name);
                        tempCPU.ip = ip;

                        // Full current patch list, since there is nothing old to compare with.
                        List<WindowsPatchReport.PatchStruct> patches = WindowsPatchReport.PatchList(newDataSet, addCPU.Id.ToString());

                        tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
                        tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
                        tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
                        tempCPU.patchTable = WindowsPatchReport.AddPatchTable(doc, patches);


                        // Msba data from the new assessment.
                        Msba msbaReport = WindowsPatchReport.GetMsba(addCPU, newDataSet);

                        tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);

                        //Add data to domain-level information
                        thisDomainCpus.domainCritical += tempCPU.critical;
                        // Added computers contribute their full counts to the domain totals.
                        thisDomainCpus.domainImportant += tempCPU.important;
                        thisDomainCpus.domainOther += tempCPU.other;
                        thisDomainCpus.MSBASecurityUpdates += tempCPU.securityUpdates;
                        thisDomainCpus.MSBAServicePacks += tempCPU.servicePacks;



                        cpuListDeltaNew.Add(tempCPU);
                    }
                }

                // Added computers are stored even when the list is empty, so addCPUList is never
                // null for common domains.
                thisDomainCpus.addCPUList = cpuListDeltaNew;



                //Common Data
                if (computerDeltaCommon.Count > 0)
                {
                    // Common computers are counted on the patch delta between the scans rather
                    // than the full list.
                    computerDeltaCommon = WindowsPatchReport.SortComputerList(computerDeltaCommon);

                    foreach (Computer comCPU in computerDeltaCommon)
                    {
                        WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();
                        tempCPU.CpuName = comCPU.Name;

                        // IP from the new assessment.
                        string ip = newDataSet.GetV4IpFromComputer(comCPU.Name);
                        tempCPU.ip = ip;

                        // Only patches whose installed date does not appear in the old list for
                        // the same computer are counted.
                        List<WindowsPatchReport.PatchStruct> patches = PatchListDelta(oldDataSet, newDataSet, comCPU);

                        tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
                        tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
                        tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
                        // This class's AddPatchTable is used here, which has a Date Installed
                        // column and returns null for an empty delta.
                        tempCPU.patchTable = AddPatchTable(doc, patches);


                        // Msba data is still taken from the new assessment in full, not as a
                        // delta.
                        Msba msbaReport = WindowsPatchReport.GetMsba(comCPU, newDataSet);

                        tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);
                            
                        //Add data to domain-level information
                        thisDomainCpus.domainCritical += tempCPU.critical;
                        // Totals mix added computers' full counts with common computers' delta
                        // counts.
                        thisDomainCpus.domainImportant += tempCPU.important;
                        thisDomainCpus.domainOther += tempCPU.other;
                        thisDomainCpus.MSBASecurityUpdates += tempCPU.securityUpdates;
                        thisDomainCpus.MSBAServicePacks += tempCPU.servicePacks;


                        cpuList.Add(tempCPU);
                    }
                }

                // Common computers go into cpuList.
                thisDomainCpus.cpuList = cpuList;

                
                //Removed Data
                if (computerDeltaRemoved.Count > 0)
                {
                    // Removed computers are measured against the old assessment.
                    computerDeltaRemoved = WindowsPatchReport.SortComputerList(computerDeltaRemoved);

                    foreach (Computer remCPU in computerDeltaRemoved)
                    {
                        WindowsPatchReport.CpuData tempCPU = new WindowsPatchReport.CpuData();
                        tempCPU.CpuName = remCPU.Name;

                        // IP from the old assessment, since the computer no longer appears in the
                        // new one.
                        string ip = oldDataSet.GetV4IpFromComputer(remCPU.Name);
                        tempCPU.ip = ip;

                        // Full patch list from the old scan.
                        List<WindowsPatchReport.PatchStruct> patches = WindowsPatchReport.PatchList(oldDataSet, remCPU.Id.ToString());

                        tempCPU.critical = WindowsPatchReport.SumOfCritical(patches);
                        tempCPU.important = WindowsPatchReport.SumOfImportant(patches);
                        tempCPU.other = patches.Count - (tempCPU.critical + tempCPU.important);
                        tempCPU.patchTable = WindowsPatchReport.AddPatchTable(doc, patches);


                        // Msba data from the old assessment.
                        Msba msbaReport = WindowsPatchReport.GetMsba(remCPU, oldDataSet);

                        tempCPU = WindowsPatchReport.CalculateMSBA(msbaReport, tempCPU);

                        //Add data to domain-level information
                        thisDomainCpus.domainCritical += tempCPU.critical;
                        // Removed computers also add to the domain totals, so a common domain's
                        // chart sums added, common-delta and removed counts.
                        thisDomainCpus.domainImportant += tempCPU.important;
                        thisDomainCpus.domainOther += tempCPU.other;
                        thisDomainCpus.MSBASecurityUpdates += tempCPU.securityUpdates;
                        thisDomainCpus.MSBAServicePacks += tempCPU.servicePacks;

                        cpuListDeltaRemoved.Add(tempCPU);
                    }
                }

                // Removed list is stored even when empty.
                thisDomainCpus.removedCPUList = cpuListDeltaRemoved;


                // One entry per common domain.
                returnList.Add(thisDomainCpus);
            }

            return returnList;
        }

        /// <summary>
        /// Writes a two-level table of contents: first the summary with one sub-entry per domain,
        /// then one numbered entry per domain with its computers as sub-entries.
        /// </summary>
        private static void TableOfContent(WordDocument doc,
            List<WindowsPatchReport.DomainCpus> newDomains,
            List<WindowsPatchReport.DomainCpus> removedDomains,
            List<WindowsPatchReport.DomainCpus> commonDomains,
            AssessmentData oldData,
            AssessmentData newData)
        {
            // domainPageBreak is the top-level number and subPage the second level; for example, a
            // new domain A with two computers and a common domain B give "1 - Summary", "1.1 - A",
            // "1.2 - B", then "2 - A", "2.1", "2.2", "3 - B".
            int domainPageBreak = 1;
            int subPage = 1;
            // Title uses the "Heading 1" style created in the generator.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Links to the "summary" bookmark that DisplaySummary places on its heading.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("summary", IL8N.IL8NHelper._getstring(category, "S27", "Summary "), "" + domainPageBreak + " - ", doc);
            // Summary sub-entries go in the order new, common, removed, matching the order in
            // which DisplaySummary writes the groups.
            if (newDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus dc in newDomains)
                {
                    // New domains are labelled Domain or Workgroup according to the new assessment
                    // alone.
                    if (!newData.IsThisStringAWorkGroup(dc.domainName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + dc.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + dc.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + dc.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + dc.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }

                    // Sub-numbers keep counting across all three groups within the summary entry.
                    subPage++;
                }
            }

            if (commonDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus d in commonDomains)
                {
                    // A common domain is labelled Domain unless both assessments flag it as a
                    // workgroup.
                    if (!newData.IsThisStringAWorkGroup(d.domainName) || !oldData.IsThisStringAWorkGroup(d.domainName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + d.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + d.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + d.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + d.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }

                    subPage++;
                }
            }

            // Removed domains are labelled according to the old assessment.
            if (removedDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus re in removedDomains)
                {
                    if (!oldData.IsThisStringAWorkGroup(re.domainName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + re.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + re.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + re.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + re.domainName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                    }

                    subPage++;
                }
            }

            // Numbering restarts at 2 for the detail section, and sub-numbers restart for each
            // domain.
            subPage = 1;
            domainPageBreak++;

            // Detail entries link to the "domain" + name bookmarks that DisplayTable adds on each
            // domain heading.
            if (newDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus newCpus in newDomains)
                {
                    if (!newData.IsThisStringAWorkGroup(newCpus.domainName))
                    {
                        // Bookmark ids go through SurveyResults.GetBookmarkId, the same as in
                        // DisplayTable, so link and target match.
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + newCpus.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + newCpus.domainName, "" + domainPageBreak + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + newCpus.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + newCpus.domainName, "" + domainPageBreak + " - ", doc);
                    }

                    // Computer links use the raw domain name + computer name, the id DisplayTable
                    // bookmarks without GetBookmarkId.
                    if (newCpus.cpuList.Count > 0)
                    {

                        foreach (WindowsPatchReport.CpuData cpu in newCpus.cpuList)
                        {
                            // Each computer gets the next sub-number under its domain.
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(newCpus.domainName + cpu.CpuName, cpu.CpuName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                            subPage++;
                        }
                    }
                    // Sub-number resets and the top-level number advances for the next domain.
                    subPage = 1;
                    domainPageBreak++;
                }
            }


            // Common domains follow the new ones in the numbering.
            if (commonDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus d in commonDomains)
                {
                    // Same label rule as in the summary part: Workgroup only when both scans flag
                    // the name.
                    if (!newData.IsThisStringAWorkGroup(d.domainName) || !oldData.IsThisStringAWorkGroup(d.domainName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + d.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + d.domainName, "" + domainPageBreak + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + d.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + d.domainName, "" + domainPageBreak + " - ", doc);
                    }

                    // Computer entries for a common domain are written only when its
                    // common-computer list is non-empty; then added, common and removed computers
                    // are numbered in that order.
                    if (d.cpuList.Count > 0)
                    {
                        // Added computers first.
                        foreach (WindowsPatchReport.CpuData cpu in d.addCPUList)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(d.domainName + cpu.CpuName, cpu.CpuName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                            subPage++;
                        }
                        // Then common computers.
                        foreach (WindowsPatchReport.CpuData cpu in d.cpuList)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(d.domainName + cpu.CpuName, cpu.CpuName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                            subPage++;
                        }
                        // Then removed computers.
                        foreach (WindowsPatchReport.CpuData cpu in d.removedCPUList)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(d.domainName + cpu.CpuName, cpu.CpuName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                            subPage++;
                        }
                    }
                    // Reset for the next domain.
                    subPage = 1;
                    domainPageBreak++;
                }

            }

            // Removed domains come last, labelled from the old assessment.
            if (removedDomains != null)
            {
                foreach (WindowsPatchReport.DomainCpus removedCpus in removedDomains)
                {
                    // Old assessment decides the label for removed domains.
                    if (!oldData.IsThisStringAWorkGroup(removedCpus.domainName))
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + removedCpus.domainName), IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + removedCpus.domainName, "" + domainPageBreak + " - ", doc);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + removedCpus.domainName), IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + removedCpus.domainName, "" + domainPageBreak + " - ", doc);
                    }

                    // Removed domains list their computers from cpuList, which
                    // CalculateKnownDataSet filled.
                    if (removedCpus.cpuList.Count > 0)
                    {
                        foreach (WindowsPatchReport.CpuData cpu in removedCpus.cpuList)
                        {
                            OfficeWordAPIUtil.AddHyperlinkToBookmark(removedCpus.domainName + cpu.CpuName, cpu.CpuName, "" + domainPageBreak + "." + subPage + " - ", doc, 1);
                            subPage++;
                        }
                    }
                    subPage = 1;
                    domainPageBreak++;
                }
            }

        }

        /// <summary>
        /// Writes the summary heading and its bookmark, an explanatory paragraph, then one chart
        /// and overview table per domain for each non-null group, in the order new, common,
        /// removed.
        /// </summary>
        private static void DisplaySummary(WordDocument doc,
            List<WindowsPatchReport.DomainCpus> newDomains,
            List<WindowsPatchReport.DomainCpus> removedDomains,
            List<WindowsPatchReport.DomainCpus> commonDomains,
            AssessmentData oldData,
            AssessmentData newData)
        {
            // Heading and "summary" bookmark are the target of the first table-of-contents link.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S27", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            // Fixed explanatory text, localized by key with the English default.
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S54", "The Windows Patch Assurance Change Report uses scan data from both the previous assessment and the current assessment to help verify the effectiveness of the client’s patch management program over time. The Summary section provides a high-level overview of missing security updates and service packs across the entire network. After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Groups are written in the same order as the table-of-contents sub-entries, so the
            // numbers match.
            if (newDomains != null)
            {
                Summary(newDomains, doc, oldData, newData, "newDomains");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            // Common domains follow the new ones.
            if (commonDomains != null)
            {
                Summary(commonDomains, doc, oldData, newData, "commonDomains");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
            // Removed domains come last, with no trailing spacing.
            if (removedDomains != null)
            {
                Summary(removedDomains, doc, oldData, newData, "removedDomains");
            }

        }

        /// <summary>
        /// For each domain in one group: heading, bookmark, five-bar chart and a computer overview
        /// table; newCommonOrRemoved decides which assessment settles the Workgroup label.
        /// </summary>
        private static void Summary(List<WindowsPatchReport.DomainCpus> reportDataSet, WordDocument doc, AssessmentData oldData, AssessmentData newData, string newCommonOrRemoved)
        {
            // Each domain's block ends with a page break or spacing, chosen below.
            foreach (WindowsPatchReport.DomainCpus d in reportDataSet)
            {
                // Defaults to a domain label when the tag matches none of the three values.
                bool isWorkGroup = false;

                // New domains are checked against the new assessment only.
                if (newCommonOrRemoved.Equals("newDomains"))
                {
                    if (newData.IsThisStringAWorkGroup(d.domainName))
                    {
                        isWorkGroup = true;
                    }
                }
                else if (newCommonOrRemoved.Equals("commonDomains"))
                {
                    // A common domain counts as a workgroup if either assessment flags it, which
                    // differs from the table-of-contents rule that requires both.
                    if(newData.IsThisStringAWorkGroup(d.domainName) || oldData.IsThisStringAWorkGroup(d.domainName))
                    {
                        isWorkGroup = true;
                    }
                }
                else if (newCommonOrRemoved.Equals("removedDomains"))
                {
                    // Removed domains are checked against the old assessment.
                    if (oldData.IsThisStringAWorkGroup(d.domainName))
                    {
                        isWorkGroup = true;
                    }
                }


                // Heading 2 under the Summary heading, prefixed "Domain: " or "Workgroup: ".
                if (!isWorkGroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + d.domainName, "Heading 2");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + d.domainName, "Heading 2");
                }

                // Bookmark matches the "summary" + name link written by TableOfContent.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("summary" + d.domainName), doc);

                // Same height and vertical label as InsertDomainPicture.
                int height = 170;
                string verticalScale = IL8N.IL8NHelper._getstring(category, "S28", "# Computers");
                // Five bars in insertion order, which the NoSort chart helpers keep.
                Dictionary<string, int> refinedCountMap = new Dictionary<string, int>
                {

                    {IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), d.domainCritical},
                    {IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), d.domainImportant},
                    {IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), d.domainOther},
                    {IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), d.MSBASecurityUpdates},
                    {IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), d.MSBAServicePacks}
                };
                
                // Chart style follows the shared report style; an unmatched quality adds no chart.
                if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy )
                {
                    Bitmap barChart1 = ChartsAndGraphs.BarChartNoSort(refinedCountMap, "", verticalScale, height, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(barChart1, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    barChart1.Dispose();
                }
                else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D )
                {
                    Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerNoSort(refinedCountMap, "", verticalScale, height, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    theComputerBiggerChart.Dispose();
                }
                else if ( _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D )
                {
                    Bitmap theComputerBiggerChart = ChartsAndGraphs.BarChartBiggerNoSort(refinedCountMap, "", verticalScale, height, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(theComputerBiggerChart, 750, 200, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    theComputerBiggerChart.Dispose();
                }




                // Spacing between the chart and the overview table.
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);


                // Common domains always have non-null added and removed lists, and new and removed
                // domains have a non-null cpuList from CalculateKnownDataSet, so the table branch
                // is the usual path.
                if (d.addCPUList != null || d.cpuList.Count > 0 || d.removedCPUList != null)
                {

                    // Seven-column overview: computer, IP and five counts.
                    Table overviewTable = OfficeWordAPIUtil.BasicTable();
                    // Widths are percentages summing to 100: 15 + 10 + 5 × 15.
                    int[] patchTablePctWidth = { 15, 10, 15, 15, 15, 15, 15 };

                    Paragraph[] headerText = {
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S32", "Computer"), HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S33", "IP Address"), HorizontalAlignmentType.Left, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S34", "Missing Critical"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S35", "Missing Important"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S36", "Missing Other"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), HorizontalAlignmentType.Center, true),
                        OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), HorizontalAlignmentType.Center, true)
                    };

                    // Header row is created on overviewTable before any computer row.
                    Row head = OfficeWordAPIUtil.CreateHeaderRow(headerText, patchTablePctWidth, "center", overviewTable);

                    // Rows for added, common and removed computers in that order; the empty suffix
                    // keeps hyperlinks pointing at the domain+computer bookmarks.
                    SummaryTableRow(d.domainName, d.addCPUList, overviewTable, doc, "");
                    SummaryTableRow(d.domainName, d.cpuList, overviewTable, doc, "");
                    SummaryTableRow(d.domainName, d.removedCPUList, overviewTable, doc, "");

                    // A count of 1 means only the header row exists, so a "None detected." row is
                    // added instead of data rows.
                    if (overviewTable.Content.Count == 1)
                    {
                        Row noItemRow = new Row();
                        Cell noItemCell = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S37", "None detected."), HorizontalAlignmentType.Left, false, false, false, 20, "");
                        // Placeholder cell is widened with GridSpan so it covers several columns.
                        noItemCell.GridSpan = 5;

                        noItemRow.Add(noItemCell);

                        OfficeWordAPIUtil.AddRowToTable(overviewTable, noItemRow);
                    }

                    // Font size is applied after all rows are added.
                    OfficeWordAPIUtil.SetTableFontSize(overviewTable, 18);
                    doc.Body.Add(overviewTable);

                    // More than 11 rows (header plus over ten computers) ends the block with a
                    // page break; shorter tables get four empty paragraphs so the next domain
                    // follows on the same page.
                    if (overviewTable.Content.Count > 11)
                        OfficeWordAPIUtil.AddPageBreak(doc);
                    else
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 4);
                }
                else
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Writes one computer's heading and a small Previous/Current table of its five counts,
        /// highlighting categories whose counts changed; both lists are expected to hold at most
        /// one record, as CreateCpuData returns.
        /// </summary>
        private static void TextBeforeComputerPatchSummary(WordDocument doc, 
            string domainName, 
            string computerCpuName, 
            List<WindowsPatchReport.CpuData> computerListPrevious, 
            List<WindowsPatchReport.CpuData> computerListCurrent)
        {
            // Previous values start empty; empty means "no count", and zero counts are also turned
            // into empty strings below.
            string previousIp = "";
            string previousCritical = "";
            string previousImportant = "";
            string previousOther = "";
            string previousSecurity = "";
            string previousServicePack = "";

            // Current values also carry bold flags and colour names used to stress non-zero
            // critical and security (red) and important and service pack (black) counts.
            string currentIp = "";
            bool currentCriticalBold = false;
            string currentCriticalColor = "";
            string currentCritical = "";
            bool currentImportantBold = false;
            string currentImportantColor = "";
            string currentImportant = "";
            string currentOther = "";
            bool currentSecurityBold = false;
            string currentSecurityColor = "";
            string currentSecurity = "";
            bool currentServicePackBold = false;
            string currentServicePackColor = "";
            string currentServicePack = "";

            // Zero counts become "", so a category with no patches on this side contributes
            // nothing unless the other side has some; with several records the last one wins.
            foreach ( WindowsPatchReport.CpuData computerPrevious in computerListPrevious )
            {
                previousIp = computerPrevious.ip;
                previousCritical = computerPrevious.critical > 0 ? computerPrevious.critical.ToString() : "";
                previousImportant = computerPrevious.important > 0 ? computerPrevious.important.ToString() : "";
                previousOther = computerPrevious.other > 0 ? computerPrevious.other.ToString() : "";
                previousSecurity = computerPrevious.securityUpdates > 0 ? computerPrevious.securityUpdates.ToString() : "";
                previousServicePack = computerPrevious.servicePacks > 0 ? computerPrevious.servicePacks.ToString() : "";
            }

            // Current side: red bold for critical and security updates, black bold for important
            // and service packs, plain for other.
            foreach ( WindowsPatchReport.CpuData computerCurrent in computerListCurrent )
            {
                bool containsCritical = computerCurrent.critical > 0;
                bool containsImportant = computerCurrent.important > 0;
                bool containsSecurity = computerCurrent.securityUpdates > 0;
                bool containsServicePack = computerCurrent.servicePacks > 0;

                currentIp = computerCurrent.ip;

                // The critical flag also styles the IP line below, so the IP turns red bold when
                // current critical patches exist.
                currentCriticalBold = containsCritical;
                currentCriticalColor = containsCritical ? "red" : "";
                currentCritical = containsCritical ? computerCurrent.critical.ToString() : "";

                currentImportantBold = containsImportant;
                currentImportantColor = containsImportant ? "black" : "";
                currentImportant = containsImportant ? computerCurrent.important.ToString() : "";

                currentOther = computerCurrent.other > 0 ? computerCurrent.other.ToString() : "";

                currentSecurityBold = containsSecurity;
                currentSecurityColor = containsSecurity ? "red" : "";
                currentSecurity = containsSecurity ? computerCurrent.securityUpdates.ToString() : "";

                currentServicePackBold = containsServicePack;
                currentServicePackColor = containsServicePack ? "black" : "";
                currentServicePack = containsServicePack ? computerCurrent.servicePacks.ToString() : "";
            }


            // Bookmark domain + computer is the target of SummaryTableRow hyperlinks and the
            // table-of-contents computer links.
            OfficeWordAPIUtil.AddBookmark("" + domainName + computerCpuName, doc);
            // Heading shows "domain\computer"; the verbatim string keeps the backslash literal.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "" + domainName + @"\" + computerCpuName, "Heading 2");


            // Current IP preferred, previous IP as fallback, empty when neither exists.
            string ipStringMetric = "";
            if ( !String.IsNullOrEmpty(currentIp) )
            {
                ipStringMetric = currentIp;
            }
            else if ( !String.IsNullOrEmpty(previousIp) )
            {
                ipStringMetric = previousIp;
            }


            // IP paragraph takes the current critical styling.
            Paragraph ipStringParagraph = OfficeWordAPIUtil.CreateParagraph(ipStringMetric, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor);
            doc.Body.Add(ipStringParagraph);

            // Empty Line
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Table is built only when at least one category is non-zero on either side.
            bool containsOldOrNewColumn = false;
            if ( !String.IsNullOrEmpty(previousCritical) || !String.IsNullOrEmpty(currentCritical) )
            {
                containsOldOrNewColumn = true;
            }
            if ( !String.IsNullOrEmpty(previousOther) || !String.IsNullOrEmpty(currentOther) )
            {
                containsOldOrNewColumn = true;
            }
            if ( !String.IsNullOrEmpty(previousImportant) || !String.IsNullOrEmpty(currentImportant) )
            {
                containsOldOrNewColumn = true;
            }
            if ( !String.IsNullOrEmpty(previousSecurity) || !String.IsNullOrEmpty(currentSecurity) )
            {
                containsOldOrNewColumn = true;
            }
            if ( !String.IsNullOrEmpty(previousServicePack) || !String.IsNullOrEmpty(currentServicePack) )
            {
                containsOldOrNewColumn = true;
            }

            // With no counts anywhere, the else branch writes a single "No missing patches
            // detected." line.
            if ( containsOldOrNewColumn )
            {
                // Table spans half the page width.
                Table summaryTable = OfficeWordAPIUtil.BasicTable();
                summaryTable.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, 50);

                // Column widths for label, previous and current.
                int[] patchTablePctWidth2 = new int[] { 30, 10, 10 };

                // Header texts, used only when the first qualifying category creates the header
                // row.
                Paragraph[] _overviewheaders_ = {
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S27", "Summary"), HorizontalAlignmentType.Left, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S59", "Previous"), HorizontalAlignmentType.Center, true, false, false),
                    OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S60", "Current"), HorizontalAlignmentType.Center, true, false, false)
                };


                // Guards so the header row is created once, by whichever category row comes first.
                bool summaryHeader = false;


                // Critical row appears when either side is non-zero; the missing side is shown as
                // "0".
                if ( !String.IsNullOrEmpty(previousCritical) || !String.IsNullOrEmpty(currentCritical) )
                {
                    // "0" fills the empty side so the cell is not blank and the comparison below
                    // works on numbers as text.
                    if ( String.IsNullOrEmpty(previousCritical) )
                    {
                        previousCritical = "0";
                    }
                    if ( String.IsNullOrEmpty(currentCritical) )
                    {
                        currentCritical = "0";
                    }


                    // First row to be written creates the bordered header.
                    if ( !summaryHeader )
                    {
                        Row _row_ = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(_overviewheaders_, patchTablePctWidth2, "center", summaryTable);
                        summaryHeader = true;
                    }

                    // Row cells: label, previous count, current count.
                    Row newRow = new Row();

                    // Label takes the current styling, so it turns red bold when current critical
                    // patches exist.
                    Cell newCriticalCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor), patchTablePctWidth2[0]);

                    // Previous value is always plain.
                    Cell oldCriticalCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousCritical, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[1]);
                    Cell newCriticalCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentCritical, HorizontalAlignmentType.Center, currentCriticalBold, false, false, currentCriticalColor), patchTablePctWidth2[2]);

                    newRow.Add(newCriticalCell);
                    newRow.Add(oldCriticalCell);
                    newRow.Add(newCriticalCell2);

                    // Row is added with black borders on all sides, like the header.
                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(summaryTable, newRow);


                    
                    // Text comparison of decimal strings: previous "3" against current "0" shades
                    // both number cells yellow, while "2" against "2" leaves them unshaded.
                    if ( !(previousCritical.Equals(currentCritical)) )
                    {
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[2], System.Drawing.Color.Yellow);
                    }
                    
                }



                // Important row follows the same fill, header and shading rules as the critical
                // row.
                if ( !String.IsNullOrEmpty(previousImportant) || !String.IsNullOrEmpty(currentImportant) )
                {
                    if ( String.IsNullOrEmpty(previousImportant) )
                    {
                        previousImportant = "0";
                    }
                    if ( String.IsNullOrEmpty(currentImportant) )
                    {
                        currentImportant = "0";
                    }

                    
                    if ( !summaryHeader )
                    {
                        Row _row_ = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(_overviewheaders_, patchTablePctWidth2, "center", summaryTable);
                        summaryHeader = true;
                    }

                    Row newRow = new Row();

                    Cell newImportantCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S30", "Missing Important Patches"), HorizontalAlignmentType.Left, currentImportantBold, false, false, currentImportantColor), patchTablePctWidth2[0]);

                    Cell oldImportantCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousImportant, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[1]);
                    Cell newImportantCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentImportant, HorizontalAlignmentType.Center, currentImportantBold, false, false, currentImportantColor), patchTablePctWidth2[2]);

                    newRow.Add(newImportantCell);
                    newRow.Add(oldImportantCell);
                    newRow.Add(newImportantCell2);

                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(summaryTable, newRow);




                    if ( !(previousImportant.Equals(currentImportant)) )
                    {
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[2], System.Drawing.Color.Yellow);
                    }
                }



                // Other row uses no bold or colour on either side.
                if ( !String.IsNullOrEmpty(previousOther) || !String.IsNullOrEmpty(currentOther) )
                {
                    if ( String.IsNullOrEmpty(previousOther) )
                    {
                        previousOther = "0";
                    }
                    if ( String.IsNullOrEmpty(currentOther) )
                    {
                        currentOther = "0";
                    }

                    if ( !summaryHeader )
                    {
                        Row _row_ = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(_overviewheaders_, patchTablePctWidth2, "center", summaryTable);
                        summaryHeader = true;
                    }

                    Row newRow = new Row();

                    // Label cell for "other" is plain regardless of counts.
                    Cell newOtherCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S31", "Missing Other Patches"), HorizontalAlignmentType.Left, false, false, false, ""), patchTablePctWidth2[0]);

                    Cell oldOtherCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousOther, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[1]);
                    Cell newOtherCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentOther, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[2]);

                    newRow.Add(newOtherCell);
                    newRow.Add(oldOtherCell);
                    newRow.Add(newOtherCell2);

                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(summaryTable, newRow);




                    if ( !(previousOther.Equals(currentOther)) )
                    {
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[2], System.Drawing.Color.Yellow);
                    }
                }



                // Security update row uses the red current styling.
                if ( !String.IsNullOrEmpty(previousSecurity) || !String.IsNullOrEmpty(currentSecurity) )
                {
                    if ( String.IsNullOrEmpty(previousSecurity) )
                    {
                        previousSecurity = "0";
                    }
                    if ( String.IsNullOrEmpty(currentSecurity) )
                    {
                        currentSecurity = "0";
                    }


                    if ( !summaryHeader )
                    {
                        Row _row_ = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(_overviewheaders_, patchTablePctWidth2, "center", summaryTable);
                        summaryHeader = true;
                    }

                    Row newRow = new Row();

                    Cell newSecurityCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S51", "Missing Security Updates"), HorizontalAlignmentType.Left, currentSecurityBold, false, false, currentSecurityColor), patchTablePctWidth2[0]);

                    Cell oldSecurityCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousSecurity, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[1]);
                    Cell newSecurityCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentSecurity, HorizontalAlignmentType.Center, currentSecurityBold, false, false, currentSecurityColor), patchTablePctWidth2[2]);

                    newRow.Add(newSecurityCell);
                    newRow.Add(oldSecurityCell);
                    newRow.Add(newSecurityCell2);

                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(summaryTable, newRow);




                    if ( !(previousSecurity.Equals(currentSecurity)) )
                    {
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[2], System.Drawing.Color.Yellow);
                    }
                }



                // Service pack row uses the black current styling.
                if ( !String.IsNullOrEmpty(previousServicePack) || !String.IsNullOrEmpty(currentServicePack) )
                {
                    if ( String.IsNullOrEmpty(previousServicePack) )
                    {
                        previousServicePack = "0";
                    }
                    if ( String.IsNullOrEmpty(currentServicePack) )
                    {
                        currentServicePack = "0";
                    }


                    if ( !summaryHeader )
                    {
                        Row _row_ = OfficeWordAPIUtil.CreateHeaderRowWithAllBlackLineBorders(_overviewheaders_, patchTablePctWidth2, "center", summaryTable);
                        summaryHeader = true;
                    }

                    Row newRow = new Row();

                    Cell newServiceCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S52", "Missing Service Packs or Update Rollups"), HorizontalAlignmentType.Left, currentServicePackBold, false, false, currentServicePackColor), patchTablePctWidth2[0]);

                    Cell oldServiceCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousServicePack, HorizontalAlignmentType.Center, false, false, false, ""), patchTablePctWidth2[1]);
                    Cell newServiceCell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentServicePack, HorizontalAlignmentType.Center, currentServicePackBold, false, false, currentServicePackColor), patchTablePctWidth2[2]);

                    newRow.Add(newServiceCell);
                    newRow.Add(oldServiceCell);
                    newRow.Add(newServiceCell2);

                    OfficeWordAPIUtil.AddRowToTableWithAllBlackLineBorders(summaryTable, newRow);




                    if ( !(previousServicePack.Equals(currentServicePack)) )
                    {
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[1], System.Drawing.Color.Yellow);
                        OfficeWordAPIUtil.SetCellShade((Cell)newRow.Content[2], System.Drawing.Color.Yellow);
                    }
                }


                // Text size is applied to the finished table before it is added.
                summaryTable = OfficeWordAPIUtil.TableTextSize(summaryTable);
                doc.Body.Add(summaryTable);
            }
            else
            {
                // Shown when all ten values were zero or absent.
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, false, false));
            }
        }

        /// <summary>
        /// Paragraph variant of TextBeforeComputerPatchSummary: one line per non-zero previous or
        /// current count instead of a table.
        /// </summary>
        private static void TextBeforeComputerPatchSummaryOldText(WordDocument doc, 
            string domainName, 
            string computerCpuName, 
            List<WindowsPatchReport.CpuData> computerListPrevious, 
            List<WindowsPatchReport.CpuData> computerListCurrent)
        {
            string previousIp = "";
            string previousCritical = "";
            string previousImportant = "";
            string previousOther = "";
            string previousSecurity = "";
            string previousServicePack = "";

            string currentIp = "";
            bool currentCriticalBold = false;
            string currentCriticalColor = "";
            string currentCritical = "";
            bool currentImportantBold = false;
            string currentImportantColor = "";
            string currentImportant = "";
            string currentOther = "";
            bool currentSecurityBold = false;
            string currentSecurityColor = "";
            string currentSecurity = "";
            bool currentServicePackBold = false;
            string currentServicePackColor = "";
            string currentServicePack = "";

            // Zero counts become "", and the last record wins if there are several.
            foreach ( WindowsPatchReport.CpuData computerPrevious in computerListPrevious )
            {
                previousIp = computerPrevious.ip;
                previousCritical = computerPrevious.critical > 0 ? computerPrevious.critical.ToString() : "";
                previousImportant = computerPrevious.important > 0 ? computerPrevious.important.ToString() : "";
                previousOther = computerPrevious.other > 0 ? computerPrevious.other.ToString() : "";
                previousSecurity = computerPrevious.securityUpdates > 0 ? computerPrevious.securityUpdates.ToString() : "";
                previousServicePack = computerPrevious.servicePacks > 0 ? computerPrevious.servicePacks.ToString() : "";
            }

            // Current styling as in the table variant: red bold for critical and security updates,
            // black bold for important and service packs.
            foreach ( WindowsPatchReport.CpuData computerCurrent in computerListCurrent )
            {
                bool containsCritical = computerCurrent.critical > 0;
                bool containsImportant = computerCurrent.important > 0;
                bool containsSecurity = computerCurrent.securityUpdates > 0;
                bool containsServicePack = computerCurrent.servicePacks > 0;

                currentIp = computerCurrent.ip;

                currentCriticalBold = containsCritical;
                currentCriticalColor = containsCritical ? "red" : "";
                currentCritical = containsCritical ? computerCurrent.critical.ToString() : "";

                currentImportantBold = containsImportant;
                currentImportantColor = containsImportant ? "black" : "";
                currentImportant = containsImportant ? computerCurrent.important.ToString() : "";

                currentOther = computerCurrent.other > 0 ? computerCurrent.other.ToString() : "";

                currentSecurityBold = containsSecurity;
                currentSecurityColor = containsSecurity ? "red" : "";
                currentSecurity = containsSecurity ? computerCurrent.securityUpdates.ToString() : "";

                currentServicePackBold = containsServicePack;
                currentServicePackColor = containsServicePack ? "black" : "";
                currentServicePack = containsServicePack ? computerCurrent.servicePacks.ToString() : "";
            }


            // Same bookmark and heading as the table variant.
            OfficeWordAPIUtil.AddBookmark("" + domainName + computerCpuName, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "" + domainName + @"\" + computerCpuName, "Heading 2");


            // Both IPs known: if they differ, the current IP and then the previous IP with "
            // (Previous)" are shown; otherwise only the current one.
            if ( !String.IsNullOrEmpty(previousIp) && !String.IsNullOrEmpty(currentIp) )
            {
                // String comparison, so any difference in text counts as a changed address.
                if ( !previousIp.Equals(currentIp) )
                {
                    Paragraph ipStringParagraph = OfficeWordAPIUtil.CreateParagraph(currentIp, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor);
                    Paragraph ipStringParagraph2 = OfficeWordAPIUtil.CreateParagraph(previousIp + IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"), HorizontalAlignmentType.Left, false, false, false, "");

                    doc.Body.Add(ipStringParagraph);
                    doc.Body.Add(ipStringParagraph2);
                }
                else
                {
                    Paragraph ipStringParagraph = OfficeWordAPIUtil.CreateParagraph(currentIp, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor);
                    doc.Body.Add(ipStringParagraph);
                }

            }

            // Only a current IP: shown with the critical styling.
            if ( String.IsNullOrEmpty(previousIp) && !String.IsNullOrEmpty(currentIp) )
            {
                Paragraph ipStringParagraph = OfficeWordAPIUtil.CreateParagraph(currentIp, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor);
                doc.Body.Add(ipStringParagraph);
            }

            // Only a previous IP: shown plain with the " (Previous)" suffix.
            if ( !String.IsNullOrEmpty(previousIp) && String.IsNullOrEmpty(currentIp) )
            {
                Paragraph ipStringParagraph2 = OfficeWordAPIUtil.CreateParagraph(previousIp + IL8N.IL8NHelper._getstring(category, "S62", " (Previous)"), HorizontalAlignmentType.Left, false, false, false, "");
                doc.Body.Add(ipStringParagraph2);
            }


            // Tracks whether any count line was written, so an empty result gets the fallback
            // line.
            bool containsAnyResult = false;
            // Previous lines are plain; current lines carry the bold and colour flags.
            if ( !String.IsNullOrEmpty(previousCritical) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S65", "Previous Missing Critical Patches: ") + previousCritical, HorizontalAlignmentType.Left, false, false, false, ""));
                containsAnyResult = true;
            }

            if ( !String.IsNullOrEmpty(currentCritical) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S66", "Current Missing Critical Patches: ") + currentCritical, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor));
                containsAnyResult = true;
            }

            if ( !String.IsNullOrEmpty(previousImportant) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S67", "Previous Missing Important Patches: ") + previousImportant, HorizontalAlignmentType.Left, false, false, false, ""));
                containsAnyResult = true;
            }
            
            if ( !String.IsNullOrEmpty(currentImportant) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S68", "Current Missing Important Patches: ") + currentImportant, HorizontalAlignmentType.Left, currentImportantBold, false, false, currentImportantColor));
                containsAnyResult = true;
            }

            if ( !String.IsNullOrEmpty(previousOther) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S69", "Previous Missing Other Patches: ") + previousOther, HorizontalAlignmentType.Left, false, false, false));
                containsAnyResult = true;
            }
            
            if ( !String.IsNullOrEmpty(currentOther) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S70", "Current Missing Other Patches: ") + currentOther, HorizontalAlignmentType.Left, false, false, false));
                containsAnyResult = true;
            }

            if ( !String.IsNullOrEmpty(previousSecurity) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S71", "Previous Missing Security Updates: ") + previousSecurity, HorizontalAlignmentType.Left, false, false, false, ""));
                containsAnyResult = true;
            }
            if ( !String.IsNullOrEmpty(currentSecurity) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S72", "Current Missing Security Updates: ") + currentSecurity, HorizontalAlignmentType.Left, currentSecurityBold, false, false, currentSecurityColor));
                containsAnyResult = true;
            }

            if ( !String.IsNullOrEmpty(previousServicePack) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S73", "Previous Missing Service Packs: ") + previousServicePack, HorizontalAlignmentType.Left, false, false, false, ""));
                containsAnyResult = true;
            }
            if ( !String.IsNullOrEmpty(currentServicePack) )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S74", "Current Missing Service Packs: ") + currentServicePack, HorizontalAlignmentType.Left, currentServicePackBold, false, false, currentServicePackColor));
                containsAnyResult = true;
            }

            // No non-zero value on either side.
            if ( !containsAnyResult )
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, false, false));
            }
        }
        
        /// <summary>
        /// Adds one twelve-cell row comparing a computer's previous and current counts: name, IP,
        /// then a previous/current pair for each of the five categories, with changed pairs shaded
        /// yellow.
        /// </summary>
        private static void SummaryTableRowPreviousAndCurrent( string domainName, List<WindowsPatchReport.CpuData> computerListPrevious, List<WindowsPatchReport.CpuData> computerListCurrent, Table overviewTable, WordDocument doc, bool enableHyperlinks )
        {
            // Returns only when both lists are null; otherwise the loops below read whichever list
            // is given.
            if ( computerListPrevious == null && computerListCurrent == null ) return;

            string previousName = "";
            string previousIp = "";
            string previousCritical = "";
            string previousImportant = "";
            string previousOther = "";
            string previousSecurity = "";
            string previousServicePack = "";

            string currentName = "";
            string currentIp = "";
            bool currentCriticalBold = false;
            string currentCriticalColor = "";
            string currentCritical = "";
            bool currentImportantBold = false;
            string currentImportantColor = "";
            string currentImportant = "";
            string currentOther = "";
            bool currentSecurityBold = false;
            string currentSecurityColor = "";
            string currentSecurity = "";
            bool currentServicePackBold = false;
            string currentServicePackColor = "";
            string currentServicePack = "";

            // Percentages summing to 100: 12 + 12 + 6 × 7 + 9 + 9 + 8 + 8.
            int[] tablePatchPctWidth = new int[] { 12, 12, 7, 7, 7, 7, 7, 7, 9, 9, 8, 8 };

            // Zero counts become "-"; the last record in the list wins.
            foreach ( WindowsPatchReport.CpuData computerPrevious in computerListPrevious )
            {
                previousName = computerPrevious.CpuName;
                previousIp = computerPrevious.ip;

                //If there is no value, just put a "-" instead of a 0
                previousCritical = computerPrevious.critical > 0 ? computerPrevious.critical.ToString() : "-";
                // Same dash rule for the remaining previous counts.
                previousImportant = computerPrevious.important > 0 ? computerPrevious.important.ToString() : "-";
                previousOther = computerPrevious.other > 0 ? computerPrevious.other.ToString() : "-";
                previousSecurity = computerPrevious.securityUpdates > 0 ? computerPrevious.securityUpdates.ToString() : "-";
                previousServicePack = computerPrevious.servicePacks > 0 ? computerPrevious.servicePacks.ToString() : "-";
            }

            // Current values take the same red and black bold styling as elsewhere, with "-" for
            // zero.
            foreach ( WindowsPatchReport.CpuData computerCurrent in computerListCurrent )
            {
                bool containsCritical = computerCurrent.critical > 0;
                bool containsImportant = computerCurrent.important > 0;
                bool containsSecurity = computerCurrent.securityUpdates > 0;
                bool containsServicePack = computerCurrent.servicePacks > 0;

                currentName = computerCurrent.CpuName;
                currentIp = computerCurrent.ip;

                currentCriticalBold = containsCritical;
                currentCriticalColor = containsCritical ? "red" : "";
                currentCritical = containsCritical ? computerCurrent.critical.ToString() : "-";

                currentImportantBold = containsImportant;
                currentImportantColor = containsImportant ? "black" : "";
                currentImportant = containsImportant ? computerCurrent.important.ToString() : "-";

                currentOther = computerCurrent.other > 0 ? computerCurrent.other.ToString() : "-";

                currentSecurityBold = containsSecurity;
                currentSecurityColor = containsSecurity ? "red" : "";
                currentSecurity = containsSecurity ? computerCurrent.securityUpdates.ToString() : "-";

                currentServicePackBold = containsServicePack;
                currentServicePackColor = containsServicePack ? "black" : "";
                currentServicePack = containsServicePack ? computerCurrent.servicePacks.ToString() : "-";
            }


            // Current name preferred, previous as fallback; it is used for both the label and the
            // hyperlink bookmark.
            string computerName2 = "";
            if ( !String.IsNullOrEmpty(currentName) )
            {
                computerName2 = currentName;
            }
            else if ( !String.IsNullOrEmpty(previousName) )
            {
                computerName2 = previousName;
            }


            // Right border drawn on the name and IP cells to separate them from the count pairs.
            RightBorder blackBorder = new RightBorder();
            blackBorder.Style = StandardBorderStyle.DoubleWave;
            blackBorder.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;

            // Row is built in full and then added to the table in one call.
            Row currentRow = new Row();

            // With hyperlinks on, the name links to the domain+computer bookmark that
            // TextBeforeComputerPatchSummary creates.
            if ( enableHyperlinks )
            {
                // Link target is domain + computer with no separator, matching the bookmark id.
                Cell negCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph( "" + domainName + computerName2, computerName2, "", doc, category ), tablePatchPctWidth[0]);
                negCell.RightBorder = blackBorder;
                currentRow.Add(negCell);
            }
            else
            {
                // Without hyperlinks the name is plain text styled by the current critical flag.
                Cell negCell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph( computerName2, HorizontalAlignmentType.Left, currentCriticalBold, false, false ), tablePatchPctWidth[0]);
                negCell.RightBorder = blackBorder;
                // Text colour is applied to the cell after creation, red when current critical
                // patches exist.
                OfficeWordAPIUtil.ColorCellText( negCell, currentCriticalColor );
                currentRow.Add(negCell);
            }


            // IP cell is built by hand so its width and right border can be set directly.
            Cell negCell2 = new Cell();
            negCell2.Width = new Independentsoft.Office.Word.Tables.Width( Independentsoft.Office.Word.Tables.TableWidthUnit.Pct, tablePatchPctWidth[1] );

            negCell2.RightBorder = blackBorder;

            // Current IP preferred, previous as fallback.
            string ipNew = "";
            if ( !String.IsNullOrEmpty(currentIp) )
            {
                ipNew = currentIp;
            }
            else if ( !String.IsNullOrEmpty(previousIp) )
            {
                ipNew = previousIp;
            }

            // IP follows the current critical styling.
            Paragraph npara2 = OfficeWordAPIUtil.CreateParagraph(ipNew, HorizontalAlignmentType.Left, currentCriticalBold, false, false, currentCriticalColor);
            negCell2.Add(npara2);

            currentRow.Add(negCell2);

            // Sides without any record are still "", and these lines turn them into "-" so missing
            // data and zero counts look the same.
            if ( String.IsNullOrEmpty(previousCritical) )
                previousCritical = "-";
            if ( String.IsNullOrEmpty(currentCritical) )
                currentCritical = "-";
            if ( String.IsNullOrEmpty(previousImportant) )
                previousImportant = "-";
            if ( String.IsNullOrEmpty(currentImportant) )
                currentImportant = "-";
            if ( String.IsNullOrEmpty(previousOther) )
                previousOther = "-";
            if ( String.IsNullOrEmpty(currentOther) )
                currentOther = "-";
            if ( String.IsNullOrEmpty(previousSecurity) )
                previousSecurity = "-";
            if ( String.IsNullOrEmpty(currentSecurity) )
                currentSecurity = "-";
            if ( String.IsNullOrEmpty(previousServicePack) )
                previousServicePack = "-";
            if ( String.IsNullOrEmpty(currentServicePack) )
                currentServicePack = "-";


            // Cells go in pairs: previous plain, then current styled; the pairs occupy indices
            // 2–3, 4–5, 6–7, 8–9 and 10–11.
            Cell negCell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousCritical, HorizontalAlignmentType.Center, false, false, false, ""), tablePatchPctWidth[2]);
            currentRow.Add(negCell3);

            Cell negCell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentCritical, HorizontalAlignmentType.Center, currentCriticalBold, false, false, currentCriticalColor), tablePatchPctWidth[3]);
            currentRow.Add(negCell4);

            // A change such as "-" against "4" marks the pair for shading; "-" against "-" does
            // not.
            bool criticalStringsNotEquals = !previousCritical.Equals(currentCritical);


            Cell negCell5 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousImportant, HorizontalAlignmentType.Center, false, false, false, ""), tablePatchPctWidth[4]);
            currentRow.Add(negCell5);

            Cell negCell6 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentImportant, HorizontalAlignmentType.Center, currentImportantBold, false, false, currentImportantColor), tablePatchPctWidth[5]);
            currentRow.Add(negCell6);

            bool importantStringsNotEqual = !previousImportant.Equals(currentImportant);


            Cell negCell7 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousOther, HorizontalAlignmentType.Center, false, false, false), tablePatchPctWidth[6]);
            currentRow.Add(negCell7);

            Cell negCell8 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentOther, HorizontalAlignmentType.Center, false, false, false), tablePatchPctWidth[7]);
            currentRow.Add(negCell8);

            bool otherStringsNotEqual = !previousOther.Equals(currentOther);


            Cell negCell9 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousSecurity, HorizontalAlignmentType.Center, false, false, false, ""), tablePatchPctWidth[8]);
            currentRow.Add(negCell9);

            Cell negCell10 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentSecurity, HorizontalAlignmentType.Center, currentSecurityBold, false, false, currentSecurityColor), tablePatchPctWidth[9]);
            currentRow.Add(negCell10);

            bool securityStringsNotEqual = !previousSecurity.Equals(currentSecurity);


            Cell negCell11 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(previousServicePack, HorizontalAlignmentType.Center, false, false, false, ""), tablePatchPctWidth[10]);
            currentRow.Add(negCell11);

            Cell negCell12 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(currentServicePack, HorizontalAlignmentType.Center, currentServicePackBold, false, false, currentServicePackColor), tablePatchPctWidth[11]);
            currentRow.Add(negCell12);

            bool servicePacksStringsNotEqual = !previousServicePack.Equals(currentServicePack);


            // Row is added with a bottom black line, and the returned row is the one whose cells
            // are shaded.
            Row insertRow = OfficeWordAPIUtil.AddRowToTableWithBottomBlackLine(overviewTable, currentRow);

            // Each changed category shades both of its cells so the difference stands out.
            if ( criticalStringsNotEquals )
            {
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[2], System.Drawing.Color.Yellow );
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[3], System.Drawing.Color.Yellow );
            }
            if ( importantStringsNotEqual )
            {
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[4], System.Drawing.Color.Yellow );
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[5], System.Drawing.Color.Yellow );
            }
            if ( otherStringsNotEqual )
            {
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[6], System.Drawing.Color.Yellow );
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[7], System.Drawing.Color.Yellow );
            }
            if ( securityStringsNotEqual )
            {
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[8], System.Drawing.Color.Yellow );
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[9], System.Drawing.Color.Yellow );
            }
            if ( servicePacksStringsNotEqual )
            {
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[10], System.Drawing.Color.Yellow );
                OfficeWordAPIUtil.SetCellShade( (Cell) insertRow.Content[11], System.Drawing.Color.Yellow );
            }
        }

        /// <summary>
        /// Adds one seven-cell overview row per computer in the list; used by Summary for added,
        /// common and removed computers.
        /// </summary>
        private static void SummaryTableRow(string domainName, List<WindowsPatchReport.CpuData> computerList, Table overviewTable, WordDocument doc, string appendString = "")
        {
            // A null list adds nothing.
            if ( computerList == null ) return;
            // Row order follows the list order.
            foreach ( WindowsPatchReport.CpuData tempCPU in computerList )
            {
                Row rowA = new Row();
                // Widths must match the seven header widths that Summary uses.
                int[] patchTablePctWidth = new int[] { 15, 10, 15, 15, 15, 15, 15 };

                // Flags drive the bold and colour of the IP and count cells.
                bool criticalString = false;
                if ( tempCPU.critical > 0 ) criticalString = true;
                bool importantString = false;
                if ( tempCPU.important > 0 ) importantString = true;
                bool securityString = false;
                if ( tempCPU.securityUpdates > 0 ) securityString = true;
                bool servicePackString = false;
                if ( tempCPU.servicePacks > 0 ) servicePackString = true;

                Paragraph[] computerText = new Paragraph[7];
                // Name links to domain + computer + appendString, which must match an existing
                // bookmark; Summary passes "" so it targets the per-computer bookmark.
                computerText[0] = OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(domainName + tempCPU.CpuName + appendString, tempCPU.CpuName + appendString, "", doc, category );
                // IP turns red bold when the computer has critical patches; counts of zero show as
                // "-".
                computerText[1] = OfficeWordAPIUtil.CreateParagraph(tempCPU.ip, HorizontalAlignmentType.Left, criticalString ? true : false, false, false, criticalString ? "red" : "");
                computerText[2] = OfficeWordAPIUtil.CreateParagraph(criticalString ? tempCPU.critical.ToString() : "-", HorizontalAlignmentType.Center, criticalString ? true : false, false, false, criticalString ? "red" : "");
                computerText[3] = OfficeWordAPIUtil.CreateParagraph(importantString ? tempCPU.important.ToString() : "-", HorizontalAlignmentType.Center, importantString ? true : false, false, false, importantString ? "black" : "");
                computerText[4] = OfficeWordAPIUtil.CreateParagraph(tempCPU.other > 0 ? tempCPU.other.ToString() : "-", HorizontalAlignmentType.Center, false, false, false);
                computerText[5] = OfficeWordAPIUtil.CreateParagraph(securityString ? tempCPU.securityUpdates.ToString() : "-", HorizontalAlignmentType.Center, securityString ? true : false, false, false, securityString ? "red" : "");
                computerText[6] = OfficeWordAPIUtil.CreateParagraph(servicePackString ? tempCPU.servicePacks.ToString() : "-", HorizontalAlignmentType.Center, servicePackString ? true : false, false, false, servicePackString ? "black" : "");

                // CreateRow receives the target table and is called once per computer.
                rowA = OfficeWordAPIUtil.CreateRow(computerText, patchTablePctWidth, overviewTable, "");
            }
        }
        
        /// <summary>
        /// Writes detail pages for each group in the order new, common, removed: domain heading and
        /// bookmark, then each computer's heading, bookmark, IP, summary paragraph and patch table,
        /// sorted by severity of findings.
        /// </summary>
        private static void DisplayTable(WordDocument doc, 
            List<WindowsPatchReport.DomainCpus> newDataDomains, 
            List<WindowsPatchReport.DomainCpus> removedDomains, 
            List<WindowsPatchReport.DomainCpus> commonDomains, 
            AssessmentData oldData, 
            AssessmentData newData)
        {

            // Counts written domains so no page break follows the last new domain.
            int domainCount = 0;
            // New domains first, matching the table-of-contents order.
            foreach (WindowsPatchReport.DomainCpus d in newDataDomains)
            {
                // New domains are labelled from the new assessment.
                if (!newData.IsThisStringAWorkGroup(d.domainName))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + d.domainName, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + d.domainName, "Heading 1");
                }

                // Bookmark is the target of the "domain" + name table-of-contents link.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("domain" + d.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // Null or empty computer lists get "Nothing detected." instead.
                if (d.cpuList != null && d.cpuList.Count > 0)
                {
                    // Computers sorted by critical count descending, then important descending:
                    // A(c0,i5), B(c2,i0), C(c2,i3) come out as C, B, A.
                    var tempSortedCpuList =
                        from c in d.cpuList
                        orderby c.critical descending, c.important descending
                        select c;

                    // Each computer gets a heading, the bookmark the table of contents links to,
                    // and its IP.
                    foreach (WindowsPatchReport.CpuData c in tempSortedCpuList)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, c.CpuName, "Heading 2");
                        OfficeWordAPIUtil.AddBookmark(d.domainName + c.CpuName, doc);
                        OfficeWordAPIUtil.AddParagraph(doc, c.ip, HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Paragraph patchesFoundParagraph = new Paragraph();
                        Paragraph missingResultParagraph = new Paragraph();
                        Table excessiveLongMissingResultsTable = new Table();

                        // With neither table present, the computer gets "No missing patches
                        // detected." and the loop moves on.
                        if (c.patchTable == null && c.mbsaTable == null)
                        {
                            patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, true, false);
                            doc.Body.Add(patchesFoundParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }
                        else if (c.patchTable == null && c.mbsaTable == null)
                        {
                            patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S45", "Cannot contact Windows Update Agent on target computer, possibly due to firewall settings."), HorizontalAlignmentType.Left, false, true, false);
                            doc.Body.Add(patchesFoundParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }

                        // Patch table takes precedence; the Msba table and its summary paragraph
                        // are used only when there is no patch table.
                        if (c.patchTable != null)
                        {
                            missingResultParagraph = WindowsPatchReport.SummaryParagraph(c);
                            excessiveLongMissingResultsTable = c.patchTable;
                        }
                        else if (c.mbsaTable != null)
                        {
                            //MSBA table
                            missingResultParagraph = WindowsPatchReport.SummaryParagraphMsba(c);
                            excessiveLongMissingResultsTable = c.mbsaTable;
                        }

                        // Font size is set on whichever table was chosen before it is added.
                        OfficeWordAPIUtil.SetTableFontSize(excessiveLongMissingResultsTable, 18);

                        doc.Body.Add(missingResultParagraph);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        doc.Body.Add(excessiveLongMissingResultsTable);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                else
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S44", "Nothing detected."), HorizontalAlignmentType.Left, false, true, false);

                // Page break between new domains, none after the last one.
                domainCount++;
                if (newDataDomains.Count > domainCount)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }



            // Counter reset for the common group.
            domainCount = 0;
            // Common domains list added, common and removed computers together.
            foreach (WindowsPatchReport.DomainCpus d in commonDomains)
            {
                // Labelled Domain unless both assessments flag a workgroup.
                if (!newData.IsThisStringAWorkGroup(d.domainName) || !oldData.IsThisStringAWorkGroup(d.domainName))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + d.domainName, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + d.domainName, "Heading 1");
                }

                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("domain" + d.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // Merges the three lists so all computers of the domain are sorted together by
                // severity.
                List<WindowsPatchReport.CpuData> tempCPUList = new List<WindowsPatchReport.CpuData>();
                tempCPUList.AddRange(d.addCPUList);
                tempCPUList.AddRange(d.cpuList);
                tempCPUList.AddRange(d.removedCPUList);


                // No computers in any list: "None detected." and a page break.
                if (tempCPUList.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S37", "None detected."), HorizontalAlignmentType.Left, false, true, false);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                else
                {
                    if (tempCPUList != null && tempCPUList.Count > 0)
                    {
                        // Same severity ordering as for new domains.
                        var tempSortedCpuList =
                            from c in tempCPUList
                            orderby c.critical descending, c.important descending
                            select c;

                        foreach (WindowsPatchReport.CpuData c in tempSortedCpuList)
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, c.CpuName, "Heading 2");
                            OfficeWordAPIUtil.AddBookmark(d.domainName + c.CpuName, doc);
                            OfficeWordAPIUtil.AddParagraph(doc, c.ip, HorizontalAlignmentType.Left, false, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                            Paragraph patchesFoundParagraph = new Paragraph();
                            Paragraph missingResultParagraph = new Paragraph();
                            Table excessiveLongMissingResultsTable = new Table();

                            if (c.patchTable == null && c.mbsaTable == null)
                            {
                                patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, true, false);
                                doc.Body.Add(patchesFoundParagraph);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                continue;
                            }
                            else if (c.patchTable == null && c.mbsaTable == null)
                            {
                                patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S45", "Cannot contact Windows Update Agent on target computer, possibly due to firewall settings."), HorizontalAlignmentType.Left, false, true, false);
                                doc.Body.Add(patchesFoundParagraph);
                                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                continue;
                            }

                            // Patch table preferred over the Msba table, as in the new-domain
                            // loop.
                            if (c.patchTable != null)
                            {
                                missingResultParagraph = WindowsPatchReport.SummaryParagraph(c);
                                excessiveLongMissingResultsTable = c.patchTable;
                            }
                            else if (c.mbsaTable != null)
                            {
                                missingResultParagraph = WindowsPatchReport.SummaryParagraphMsba(c);
                                excessiveLongMissingResultsTable = c.mbsaTable;
                            }

                            OfficeWordAPIUtil.SetTableFontSize(excessiveLongMissingResultsTable, 18);

                            doc.Body.Add(missingResultParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                            doc.Body.Add(excessiveLongMissingResultsTable);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        }
                    }
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S44", "Nothing detected."), HorizontalAlignmentType.Left, false, true, false);

                    // Page break after a common domain while the counter is below the number of
                    // new domains.
                    domainCount++;
                    if (newDataDomains.Count > domainCount)
                        OfficeWordAPIUtil.AddPageBreak(doc);
                }

            }


            // Counter reset for the removed group.
            domainCount = 0;
            // Removed domains come last.
            foreach (WindowsPatchReport.DomainCpus crd in removedDomains)
            {
                // Label taken from the old assessment.
                if (!oldData.IsThisStringAWorkGroup(crd.domainName))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S13", "Domain: ") + crd.domainName, "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S58", "Workgroup: ") + crd.domainName, "Heading 1");
                }

                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("domain" + crd.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // Removed domains use cpuList, which CalculateKnownDataSet filled from the old
                // scan.
                if (crd.cpuList != null && crd.cpuList.Count > 0)
                {
                    var tempSortedCpuList =
                        from c in crd.cpuList
                        orderby c.critical descending, c.important descending
                        select c;

                    foreach (WindowsPatchReport.CpuData c in tempSortedCpuList)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, c.CpuName, "Heading 2");
                        OfficeWordAPIUtil.AddBookmark(crd.domainName + c.CpuName, doc);
                        OfficeWordAPIUtil.AddParagraph(doc, c.ip, HorizontalAlignmentType.Left, false, false, false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Paragraph patchesFoundParagraph = new Paragraph();
                        Paragraph missingResultParagraph = new Paragraph();
                        Table excessiveLongMissingResultsTable = new Table();

                        if (c.patchTable == null && c.mbsaTable == null)
                        {
                            patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, true, false);
                            doc.Body.Add(patchesFoundParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }
                        else if (c.patchTable == null && c.mbsaTable == null)
                        {
                            patchesFoundParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S45", "Cannot contact Windows Update Agent on target computer, possibly due to firewall settings."), HorizontalAlignmentType.Left, false, true, false);
                            doc.Body.Add(patchesFoundParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                            continue;
                        }

                        if (c.patchTable != null)
                        {
                            missingResultParagraph = WindowsPatchReport.SummaryParagraph(c);
                            excessiveLongMissingResultsTable = c.patchTable;
                        }
                        else if (c.mbsaTable != null)
                        {
                            missingResultParagraph = WindowsPatchReport.SummaryParagraphMsba(c);
                            excessiveLongMissingResultsTable = c.mbsaTable;
                        }

                        OfficeWordAPIUtil.SetTableFontSize(excessiveLongMissingResultsTable, 18);

                        doc.Body.Add(missingResultParagraph);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        doc.Body.Add(excessiveLongMissingResultsTable);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                else if (crd.cpuList.Count == 0)
                {
                    // Empty removed domain: "Nothing detected." and a page break.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S44", "Nothing detected."), HorizontalAlignmentType.Left, false, true, false);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                    
                // Counter only counts here; no page-break decision uses it in this loop.
                domainCount++;
            }
        }


        /// <summary>
        /// Returns the new scan's patches for a computer whose installed date matches no patch in
        /// the old scan, with the computer found by name in each database.
        /// </summary>
        public static List<WindowsPatchReport.PatchStruct> PatchListDelta( AssessmentData oldData, 
           AssessmentData newData,
           Computer computer)
        {
            // Ids differ between assessments, so each side's id is looked up by computer name
            // rather than taken from the Computer record.
            List<WindowsPatchReport.PatchStruct> oldComputerList = WindowsPatchReport.PatchList(oldData, GetComputerAssessmentId(oldData, computer));
            // New side uses the id found in the new database.
            List<WindowsPatchReport.PatchStruct> newComputerList = WindowsPatchReport.PatchList(newData, GetComputerAssessmentId(newData, computer));

            //return only patches of the new list whose installed date is not in the old list
            return newComputerList.Where(x => !oldComputerList.Any(z => z.installedDate == x.installedDate)).ToList();
        }


        /// <summary>
        /// Builds a patch table with a header row and one row per patch, sorted by severity rank;
        /// returns null when there are no patches.
        /// </summary>
        public static Table AddPatchTable(WordDocument doc, List<WindowsPatchReport.PatchStruct> patches)
        {
            // Table starts empty; the header row is added before any patch row.
            Table Patch_result = OfficeWordAPIUtil.BasicTable();
            // Width array passed to both the header and each data row.
            int[] patchTablePctWidth = new int[] { 30, 10, 10, 10, 10, 10, 10, 10 };

            // Header order: Name, Severity, Status, Reboot Behavior, Mandatory, Date Installed,
            // Published.
            Paragraph[] headerText = {
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S4", "Name"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S10", "Severity"), HorizontalAlignmentType.Left, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S17", "Status"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S11", "Reboot Behavior"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S8", "Mandatory"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S7", "Date Installed"), HorizontalAlignmentType.Center, true),
                OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S9", "Published"), HorizontalAlignmentType.Center, true)
            };

            // CreateHeaderRow receives the target table and is called before any data row is
            // added.
            Row headRow = OfficeWordAPIUtil.CreateHeaderRow(headerText, patchTablePctWidth, "center", Patch_result);

            // Severity rank by list position: Critical 0, Important 1, Moderate 2, Low 3, empty 4;
            // IndexOf returns −1 for any other value, which sorts it ahead of Critical.
            List<string> status = new List<string>() { "Critical", "Important", "Moderate", "Low", "" };
            // Ordering uses the exact, case-sensitive severity text; OrderBy is stable, so equal
            // ranks keep the input order.
            var patchesSorted =
                from patch in patches
                orderby status.IndexOf(patch.severity)
                select patch;

            // Each patch becomes one row through InstalledPatches.
            foreach (WindowsPatchReport.PatchStruct p in patchesSorted)
            {
                InstalledPatches(p, Patch_result);
            }

            // Null when the list is empty or only the header row exists, which callers treat as
            // "no table".
            return (patches.Count == 0 || Patch_result.Content.Count == 1) ? null : Patch_result;
        }

        /// <summary>
        /// Adds one seven-cell row for a patch to the given table, colouring the severity text.
        /// </summary>
        public static void InstalledPatches(WindowsPatchReport.PatchStruct contents, Table table)
        {
            Row patchRow = new Row();
            int[] patchTablePctWidth = new int[] { 30, 10, 10, 10, 10, 10, 10, 10 };

            // Empty colour means default text.
            string color = "";

            // Red when the categories or the severity contain "critical" in any case, black when
            // the severity contains "important"; for example severity "Important" with categories
            // "Critical Updates" is red.
            if ( contents.categories.ToLower().Contains("critical") || contents.severity.ToLower().Contains("critical") )
                color = "red";
            else if ( contents.severity.ToLower().Contains("important") )
                color = "black";

            // Cell order matches the header built in AddPatchTable; only the severity cell is
            // bold.
            Paragraph[] patchText = {
                OfficeWordAPIUtil.CreateParagraph(contents.title, HorizontalAlignmentType.Left, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(contents.severity, HorizontalAlignmentType.Left, true, false, false, color),
                OfficeWordAPIUtil.CreateParagraph(contents.status, HorizontalAlignmentType.Center, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(contents.rebootBehavior, HorizontalAlignmentType.Center, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(contents.isMandatory, HorizontalAlignmentType.Center, false, false, false),
                OfficeWordAPIUtil.CreateParagraph(contents.installedDate, HorizontalAlignmentType.Center, false, false, false, true),
                OfficeWordAPIUtil.CreateParagraph(contents.lastDeploymentChange, HorizontalAlignmentType.Center, false, false, false)
            };
            // The patch's lastDeploymentChangeDateTimeString is passed to CreateRow along with the
            // cells.
            patchRow = OfficeWordAPIUtil.CreateRow(patchText, patchTablePctWidth, table, contents.lastDeploymentChangeDateTimeString);
        }

        /// <summary>
        /// Computers in the new list with no same-named computer in the old list; with old {A,B}
        /// and new {B,C} the result is {C}.
        /// </summary>
        public static List<Computer> ComputerDeltaNew(List<Computer> computerListOld, List<Computer> computerListNew)
        {
            //return only computers in the new list that aren't in the old list
            List<Computer> returnList = computerListNew.Where(x => !computerListOld.Any(z => z.Name == x.Name)).ToList();
            // Order of the new list is kept.
            return returnList;
        }

        /// <summary>
        /// Computers in the old list with no same-named computer in the new one; with old {A,B} and
        /// new {B,C} the result is {A}.
        /// </summary>
        public static List<Computer> ComputerDeltaRemoved(List<Computer> computerListOld, List<Computer> computerListNew)
        {
            //return only computers in the old list that aren't in the new list
            List<Computer> returnList = computerListOld.Where(x => !computerListNew.Any(z => z.Name == x.Name)).ToList();
            // Order of the old list is kept.
            return returnList;
        }

        /// <summary>
        /// Computers present in both lists by exact name, returned as the new list's records; with
        /// old {A,B} and new {B,C} the result is {B}.
        /// </summary>
        public static List<Computer> ComputerDeltaCommon(List<Computer> computerListOld, List<Computer> computerListNew)
        {
            // Name comparison with == is ordinal and case-sensitive, as in the other two deltas.
            List<Computer> returnList = computerListNew.Where(x => computerListOld.Any(z => z.Name == x.Name)).ToList();
            return returnList;
        }

        /// <summary>
        /// Looks up a computer's id in the given assessment's database by exact name, returning ""
        /// when no row matches.
        /// </summary>
        public static string GetComputerAssessmentId(AssessmentData data, Computer computer)
        {
            string returnString = "";
            // A null name becomes "", and each apostrophe is doubled so the name stays inside the
            // quoted SQL literal: O'Neil becomes O''Neil.
            string safeComputerName = (computer.Name ?? "").Replace("'", "''");
            // Name is embedded as a single-quoted literal in the query text.
            string computerQuery = "select id from computers where name = '" + safeComputerName + "'";

            DataTable resultTable = new DataTable();
            // Rows are loaded into resultTable through the ref parameter.
            string queryResult = data.db.GetDataTable(computerQuery, ref resultTable);

            // With several matching rows, the id of the last one is returned.
            foreach (DataRow row in resultTable.Rows)
            {
                returnString = SQLiteDatabase.GetStringFromDataRow(row, "id");
            }

            // "" when nothing matched.
            return returnString;
        }
        
    }
}
