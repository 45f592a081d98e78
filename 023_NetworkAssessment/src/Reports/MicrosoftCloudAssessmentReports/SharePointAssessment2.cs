/*
 * Builds a landscape Word report on SharePoint usage from CloudData, then writes it to a stream or
 * returns its bytes. GenerateAssessmentDocument first switches the thread culture to the data's
 * culture and sets up the page, styles, headers and cover. It then fills per-site maps and dated
 * summary series through MicrosoftCloudReportHelperNA and emits a table of contents, an Overview
 * with the latest totals, a Trends page with two charts, and one section per site collection.
 * NumDots numbers every heading and AddBM bookmarks it, while TableOfContents rebuilds the same
 * numbered texts to link to them, so both must number sections in the same order. Errors are
 * logged rather than thrown, and the original culture is put back afterwards.
 */
using Independentsoft.Office;
using Independentsoft.Office.Charts;
using Independentsoft.Office.Charts.Series;
using Independentsoft.Office.Charts.Series.Fills;
using Independentsoft.Office.Charts.Series.Lines;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Drawing.Charts;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Tables.Rows;
using Independentsoft.Office.Word.Tables.Shadings;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Static report generator: the state for one run lives in locals and in the
    /// SharePointAssessmentVariables instance passed down, apart from the public static fields
    /// below, which every caller shares.
    /// </summary>
    public class SharePointAssessment2
    {
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Per-run holder passed from GenerateAssessmentDocumentBytes into
        /// GenerateAssessmentDocument; _reportStyle is assigned at the start of generation, and
        /// customReportTemplate is whatever the caller passed, null by default.
        /// </summary>
        public class SharePointAssessmentVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Category argument for every IL8NHelper._getstring lookup here; each lookup also supplies
        /// a string key and the English fallback text.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Wraps generation in a MemoryStream and returns its contents. Because
        /// GenerateAssessmentDocument logs and swallows errors, a failure before the document is
        /// saved comes back as an empty array rather than as an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            var SharePointAssessmentVariables = new SharePointAssessmentVariables();

            SharePointAssessmentVariables.customReportTemplate = passedCustomReportTemplate;

            var outByteStream = new System.IO.MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, outByteStream, data, currentSurveys, SharePointAssessmentVariables);

            return outByteStream.ToArray();
        }

        /// <summary>
        /// Builds the whole document into outStream. Order matters: the culture is switched first
        /// so every number formatted later follows data.culture, the style is changed and headers
        /// are set before the cover table, and the per-site maps are filled before the table of
        /// contents so that collection titles can be listed in it.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, SharePointAssessmentVariables sharePointAssessmentVariables)
        {
            // Captured so the culture can be restored after generation, on both the success path
            // and the logged-failure path.
            CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            sharePointAssessmentVariables._reportStyle = reportStyle;

            try
            {
                // A null or empty culture falls back to en-US; a name the CultureInfo constructor
                // does not recognise makes it throw, which lands in the catch and leaves the
                // stream unwritten.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // These settings change the caller's reportStyle object itself, because
                // _reportStyle holds the same reference, so later uses of that style keep
                // landscape and a header padding of 80.
                sharePointAssessmentVariables._reportStyle.IsLandscape = true;
                sharePointAssessmentVariables._reportStyle.HeaderPadding = 80;

                // Vars
                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // Create a new Word document
                WordDocument wordDocument = new WordDocument();

                // Create a new section
                PageMargins _pageMargins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = _pageMargins;
                // Page size comes from the style's landscape size, matching IsLandscape set above.
                section.PageSize = reportStyle.GetLandscapePageSize();
                wordDocument.Body.Section = section;
                wordDocument.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Both pairs use the same keys, S359 and S2: the first pair feeds the headers and
                // footers, and the second is stored below as the two-part ReportName list.
                string ReportName = IL8NHelper._getstring(category, "S359", "SharePoint Assessment");
                string AssessmentType = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                string customReportNameEnd = IL8NHelper._getstring(category, "S359", "SharePoint Assessment");
                string customReportNameBegin = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // The same modernization flag later picks the table of contents layout and the
                // chart image sizes.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    sharePointAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(wordDocument, ReportName, AssessmentType, reportStyle, theme);
                else
                    sharePointAssessmentVariables._reportStyle.SetHeadersAndFooters(wordDocument, ReportName, AssessmentType);

                // Assigned after the header calls and before AddCoverTable, which receives only
                // the document.
                sharePointAssessmentVariables._reportStyle.ReportName = new List<string>()
                        {
                            customReportNameBegin,
                            customReportNameEnd
                        };

                sharePointAssessmentVariables._reportStyle.AddCoverTable(wordDocument);

                OfficeWordAPIUtil.AddPageBreak(wordDocument);


                // Six parallel maps filled by PopulateSharePointTableData; the values of the
                // host-name map define which site collections exist and drive both the table of
                // contents titles and the section loop.
                Dictionary<string, string> siteIdNameKVP = new Dictionary<string, string>();
                Dictionary<string, string> siteCreatedDateKVP = new Dictionary<string, string>();
                Dictionary<string, string> siteLastModifiedDateKVP = new Dictionary<string, string>();
                Dictionary<string, string> siteCurrentDomainKVP = new Dictionary<string, string>();
                Dictionary<string, string> siteUrlKVP = new Dictionary<string, string>();
                Dictionary<string, string> siteSiteCollectionHostNameKVP = new Dictionary<string, string>();

                MicrosoftCloudReportHelperNA.PopulateSharePointTableData(data, ref siteIdNameKVP, ref siteCreatedDateKVP, ref siteLastModifiedDateKVP, ref siteCurrentDomainKVP, ref siteUrlKVP, ref siteSiteCollectionHostNameKVP);

                //Need to get Table of Contents before calling other helper functions because they set the Document reference that is needed to read TOC
                List<string> siteHostNameTitles = new List<string>();
                // Distinct keeps one title per collection host, and a null or whitespace host
                // becomes N/A. This enumeration order must match the section loop below, because
                // each title's bookmark id is computed from NumDots(3, n) plus this text and must
                // equal the heading emitted there. Example: the second distinct host hostA is
                // linked from and titled 3.2 - Site Collection: hostA.
                foreach (var siteHostName in siteSiteCollectionHostNameKVP.Values.Distinct())
                {
                    siteHostNameTitles.Add(IL8NHelper._getstring(category, "S361", "Site Collection: ") + (string.IsNullOrWhiteSpace(siteHostName) ? "N/A" : siteHostName));
                }

                // Placed after the cover page break and before any numbered section, so its links
                // point forward to bookmarks added later by AddPageBreakH1 and AddH2Real.
                TableOfContents(wordDocument, siteHostNameTitles);
                AddEmptyPara(wordDocument);



                #region Graphing and Chart data
                // Dated series for total sites, active sites and storage bytes. Later code treats
                // the first and last enumerated entries as the earliest and latest dates, so the
                // populate helper is expected to add them in ascending date order.
                Dictionary<DateTime, decimal> totalSiteDict = new Dictionary<DateTime, decimal>();
                Dictionary<DateTime, decimal> activeSiteDict = new Dictionary<DateTime, decimal>();
                Dictionary<DateTime, long> storageUseDict = new Dictionary<DateTime, long>();

                MicrosoftCloudReportHelperNA.PopulateSharePointSummaryData(data, ref totalSiteDict, ref activeSiteDict, ref storageUseDict);

                #endregion



                // Top-level section numbers run 1 Overview, 2 Trends, 3 Site Collections.
                // TableOfContents hard-codes the same sequence, so adding or reordering a section
                // means changing both places.
                int mainReportCount = 1;

                // Begin Overview
                AddPageBreakH1(wordDocument, NumDots(mainReportCount) + IL8NHelper._getstring(category, "S3", "Overview"));
                mainReportCount = mainReportCount + 1;


                AddEmptyPara(wordDocument);


                AddPara(wordDocument, IL8NHelper._getstring(category, "S363", "SharePoint is Microsoft's document management and collaboration tool. This report documents SharePoint usage on the Microsoft Cloud for assessment purposes. SharePoint sites are organized into SharePoint collections.  SharePoint sites store files and content using cloud-based storage."));

                AddEmptyPara(wordDocument);

                AddEmptyPara(wordDocument);

                // When a series is empty these defaults stay at DateTime.MinValue and zero; the
                // table below checks Count before using them and shows N/A with no date instead.
                KeyValuePair<DateTime, decimal> latestSiteCount = new KeyValuePair<DateTime, decimal>();
                KeyValuePair<DateTime, decimal> latestActiveCount = new KeyValuePair<DateTime, decimal>();
                KeyValuePair<DateTime, long> latestStorageUse = new KeyValuePair<DateTime, long>();
                if (totalSiteDict.Count > 0)
                    latestSiteCount = totalSiteDict.Last();

                if (activeSiteDict.Count > 0)
                    latestActiveCount = activeSiteDict.Last();

                if (storageUseDict.Count > 0)
                    latestStorageUse = storageUseDict.Last();

                // Three large cells, each holding the latest value and an As of date. Site counts
                // are formatted by decimal.ToString under the culture set above, and storage goes
                // through SizeSuffix with one decimal place.
                Table mytable = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowThreeColTable(
                    IL8NHelper._getstring(category, "S364", "Total Sites"),
                    totalSiteDict.Count > 0 ? latestSiteCount.Value.ToString() : "N/A",
                    totalSiteDict.Count > 0 ? IL8NHelper._getstring(category, "S105", "As of ") + latestSiteCount.Key.ToString("yyyy-MM-dd") : "",
                    IL8NHelper._getstring(category, "S366", "Active Sites"),
                    activeSiteDict.Count > 0 ? latestActiveCount.Value.ToString() : "N/A",
                    activeSiteDict.Count > 0 ? IL8NHelper._getstring(category, "S105", "As of ") + latestActiveCount.Key.ToString("yyyy-MM-dd") : "",
                    IL8NHelper._getstring(category, "S318", "Storage Use"),
                    storageUseDict.Count > 0 ? MicrosoftCloudReportHelperNA.SizeSuffix(latestStorageUse.Value, decimalPlaces: 1) : "N/A",
                    storageUseDict.Count > 0 ? IL8NHelper._getstring(category, "S105", "As of ") + latestStorageUse.Key.ToString("yyyy-MM-dd") : "");
                wordDocument.Body.Add(mytable);

                OfficeWordAPIUtil.AddPageBreak(wordDocument);

                // Begin Trends
                AddPageBreakH1(wordDocument, NumDots(mainReportCount) + IL8NHelper._getstring(category, "S368", "Trends"));
                mainReportCount = mainReportCount + 1;

                AddEmptyPara(wordDocument);

                AddPara(wordDocument, IL8NHelper._getstring(category, "S369", "The following charts show the trend in the number of total sites and active sites over the past 180 days, along with storage usage."));

                AddEmptyPara(wordDocument);

                AddEmptyPara(wordDocument);

                // Draws one chart of total and active site counts, each over a 180-day window that
                // ends at that series' own last date.
                if (totalSiteDict.Count > 0 || activeSiteDict.Count > 0)
                {
                    // Three labels for three series slots; the middle slot gets a blank label and
                    // an empty list in the chart call.
                    List<string> seriesLabels = new List<string>();
                        seriesLabels.Add(IL8NHelper._getstring(category, "S364", "Total Sites"));
                        seriesLabels.Add("");
                        seriesLabels.Add(IL8NHelper._getstring(category, "S366", "Active Sites"));

                    // Keeps the points from 180 days before the last date up to that date,
                    // inclusive. Example: if the last date is day 300, entries for days 120
                    // through 300 are kept.
                    List<KeyValuePair<DateTime, decimal>> siteLevel1List = totalSiteDict.Where(x => x.Key <= totalSiteDict.Last().Key && x.Key >= totalSiteDict.Last().Key.AddDays(-180)).ToList();
                    List<KeyValuePair<DateTime, decimal>> siteLevel2List = activeSiteDict.Where(x => x.Key <= activeSiteDict.Last().Key && x.Key >= activeSiteDict.Last().Key.AddDays(-180)).ToList();

                    // When the data starts after the window start, the active series gets two zero
                    // points: one at the window start and one on the day before its first real
                    // date, so the chart has zero values across the gap. Example: with the last
                    // date on day 300 and the first on day 250, zeros are added at days 120 and
                    // 249. These points are appended after the real ones rather than inserted in
                    // date order.
                    if (activeSiteDict.ContainsKey(activeSiteDict.Last().Key.AddDays(-180)) == false && activeSiteDict.First().Key > activeSiteDict.Last().Key.AddDays(-180)) // if key is not in this dict
                    {
                        siteLevel2List.Add(new KeyValuePair<DateTime, decimal>(activeSiteDict.Last().Key.AddDays(-180), 0));
                        siteLevel2List.Add(new KeyValuePair<DateTime, decimal>(activeSiteDict.First().Key.AddDays(-1), 0));
                    }
                    // The total series gets only the zero point at the window start, not the one
                    // before its first date.
                    if (totalSiteDict.ContainsKey(totalSiteDict.Last().Key.AddDays(-180)) == false && totalSiteDict.First().Key > totalSiteDict.Last().Key.AddDays(-180)) // if key is not in this dict
                        siteLevel1List.Add(new KeyValuePair<DateTime, decimal>(totalSiteDict.Last().Key.AddDays(-180), 0));

                    // The chart helper renders into this stream, which is read back into an image
                    // paragraph before the using block disposes it.
                    using (System.IO.MemoryStream memStreamforImage = new System.IO.MemoryStream())
                    {
                        // With displaySeries1 false and an empty middle series, the blank middle
                        // label keeps the three labels aligned with the three series arguments.
                        OtherCharts.GetMicrosoftCloudSecurityAssessmentHistoricalBarLineLineChartImage($"{IL8NHelper._getstring(category, "S370", "SharePoint Sites (180 Day)")}",
                            memStreamforImage, reportStyle, siteLevel1List, new List<KeyValuePair<DateTime, decimal>>(), siteLevel2List, displaySeries1 :false, seriesLabels: seriesLabels );

                        // The modern layout scales the image to 576 by 180 and the classic layout
                        // to 960 by 210; Math.Floor on these literals changes nothing.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(memStreamforImage, (int)Math.Floor(576.0), (int)Math.Floor(180.0), HorizontalAlignmentType.Center));
                        else
                            wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(memStreamforImage, 960, 210, HorizontalAlignmentType.Center));
                    }
                }
                else
                {
                    AddParaBoldItalics(wordDocument, IL8NHelper._getstring(category, "S371", "SharePoint Sites Chart is not available."));
                }

                // Storage chart: byte totals are scaled to one unit chosen from the largest value
                // in the window, then plotted as a single line.
                if (storageUseDict.Count > 0)
                {
                    // Same inclusive 180-day window as the site series, ending at the latest
                    // storage date.
                    List<KeyValuePair<DateTime, long>> storLevelList = storageUseDict.Where(x => x.Key <= latestStorageUse.Key && x.Key >= latestStorageUse.Key.AddDays(-180)).ToList();
                    // Padding here uses 179 days: when the data starts later, zero points are
                    // added 179 days before the last date and on the day before the first date.
                    // Example: with the last date on day 300 and the first on day 250, zeros are
                    // added at days 121 and 249.
                    if (storageUseDict.ContainsKey(storageUseDict.Last().Key.AddDays(-179)) == false && storageUseDict.First().Key > storageUseDict.Last().Key.AddDays(-179)) // if key is not in this dict
                    {
                        storLevelList.Add(new KeyValuePair<DateTime, long>(storageUseDict.Last().Key.AddDays(-179), 0));
                        storLevelList.Add(new KeyValuePair<DateTime, long>(storageUseDict.First().Key.AddDays(-1), 0));
                    }


                    // The window always holds at least the latest entry, so Max never runs on an
                    // empty list.
                    long maxValue = storLevelList.Max(kvp => kvp.Value);
                    string maxValueSizeSuffix = MicrosoftCloudReportHelperNA.GetSizeSuffixString(maxValue, decimalPlaces: 1);
                    // Every point is divided by this one amount, derived from the suffix string of
                    // the maximum, so all points share one scale and the suffix can go into the
                    // series label.
                    decimal divideAmount = MicrosoftCloudReportHelperNA.GetDivideByToConvertToSuffixValue(maxValueSizeSuffix);

                    // Convert 
                    SortedDictionary<string, SortedDictionary<DateTime, int>> storConverted = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                    // The label is the storage text followed by the maximum's suffix in
                    // parentheses.
                    string seriesLabel = IL8NHelper._getstring(category, $"#TODO", "Storage ") + "(" + maxValueSizeSuffix + ")";
                    // A sorted dictionary keyed by date puts the appended padding points back into
                    // date order, and a repeated date keeps only the last value written.
                    storConverted[seriesLabel] = new SortedDictionary<DateTime, int>();
                    foreach (KeyValuePair<DateTime, long> usernameWithCount in storLevelList)
                    {
                        // The decimal quotient is cast to Int32, which drops the fraction: 2.7
                        // units plots as 2, and anything under one unit plots as 0.
                        storConverted[seriesLabel][usernameWithCount.Key] = (Int32)(usernameWithCount.Value / divideAmount);
                    }

                    // The axis interval runs from 180 days before the latest plotted date up to
                    // that date; after sorting, Last is the real latest entry because every
                    // padding date is earlier.
                    ChartsAndGraphs.ChartDateTimeInterval _interval = ChartsAndGraphs.GetChartDateTimeIntervalMonthlyDefault(storConverted[seriesLabel].Last().Key.AddDays(-180), storConverted[seriesLabel].Last().Key);

                    // Returns a Bitmap that is disposed below, once its paragraph has been added.
                    Bitmap bitMapFileCountAndSize = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(
                        reportStyle,
                        _interval,
                        storConverted,
                        IL8NHelper._getstring(category, "S373", "Total Storage Used by Day (180 Day)"),
                        new ChartSettings(reportStyle.GetAlphaValue()),
                        _displayLegend: false);

                    // The modern layout uses 345 by 252 after flooring 345.599975585; the classic
                    // layout uses 640 by 280.
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitMapFileCountAndSize, (int)Math.Floor(345.599975585), (int)Math.Floor(252.0), HorizontalAlignmentType.Center));
                    else
                        wordDocument.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bitMapFileCountAndSize, 640, 280, HorizontalAlignmentType.Center));

                    bitMapFileCountAndSize.Dispose();
                }
                else
                {
                    AddParaBoldItalics(wordDocument, IL8NHelper._getstring(category, "S374", "SharePoint Storage Chart is not available."));
                }

                // Begin Site Collections
                AddPageBreakH1(wordDocument, NumDots(mainReportCount) + IL8NHelper._getstring(category, "S375", "Site Collections"));

                AddEmptyPara(wordDocument);

                AddPara(wordDocument, IL8NHelper._getstring(category, "S376", "SharePoint sites are organized in collections.  Collections typically share a common sub-domain. The following sections lists individual site collections and the sites that are part of the collection. The last modified time for each site is a good indicator of how actively managed the site is.  Older sites should be reviewed periodically to determine if the site's content is still relevant or should be archived."));
                AddEmptyPara(wordDocument);

                AddEmptyPara(wordDocument);

                // Second-level numbering restarts at 1 and must follow the same order as the table
                // of contents titles so that the bookmark ids match.
                int secondLevel = 1;
                foreach (var siteHostName in siteSiteCollectionHostNameKVP.Values.Distinct())
                {
                    // The first collection heading follows the section heading on the page
                    // AddPageBreakH1 has just started; every later collection begins on a new
                    // page.
                    if (secondLevel == 1)
                    {
                        AddH2Real(wordDocument, NumDots(mainReportCount, secondLevel) + IL8NHelper._getstring(category, "S361", "Site Collection: ") + (string.IsNullOrWhiteSpace(siteHostName) ? "N/A" : siteHostName));
                    }
                    else
                    {
                        AddPageBreakH2(wordDocument, NumDots(mainReportCount, secondLevel) + IL8NHelper._getstring(category, "S361", "Site Collection: ") + (string.IsNullOrWhiteSpace(siteHostName) ? "N/A" : siteHostName));
                    }
                    secondLevel = secondLevel + 1;

                    AddEmptyPara(wordDocument);

                    AddParaBoldItalics(wordDocument, IL8NHelper._getstring(category, "S377", "Sites"));
                    AddEmptyPara(wordDocument);

                    // The table is built for one collection by passing its host name along with
                    // all six site maps.
                    Table _table = MicrosoftCloudReportHelperNA.GetSPSiteTable(wordDocument, siteIdNameKVP, siteCreatedDateKVP, siteLastModifiedDateKVP, siteCurrentDomainKVP, siteUrlKVP, siteSiteCollectionHostNameKVP, siteHostName, reportStyle);

                    if (siteSiteCollectionHostNameKVP.Values.Count == 0)
                    {
                        AddParaItalics(wordDocument, IL8NHelper._getstring(category, "S380", "No Sites Detected."));
                    }
                    else
                        wordDocument.Body.Add(_table);
                }

                // Trims trailing page breaks or empty paragraphs before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(wordDocument);

                // Save is the only write to outStream, so any earlier exception skips it.
                wordDocument.Save(outStream);

            }
            catch (Exception ex)
            {

                // Errors are logged with the full exception text and not rethrown, so callers get
                // no exception and a stream that may be empty.
                ReportLogger.Log($"Error generating document: " + ex.ToString());
            }

            // Runs after both the try and the catch, restoring the culture captured at the start.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        #region Helpers
        #region Table of Contents (TOC)
        /// <summary>
        /// Adds the table of contents with links to the report's sections and site collections
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="siteHostNameTitles"></param>
        public static void TableOfContents(WordDocument doc, List<string> siteHostNameTitles)
        {
            // Both layouts list the same three sections, but the modern one groups the collection
            // links under Site Collections through idsAndTextKVP, while the classic one adds each
            // collection as its own indented line.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S65", "Table of Contents")}", "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Added individual reports as they are added to report
                int mainReportCount = 1;
                // Modern links compute the bookmark id from NumDots(num) plus the name, here 1 -
                // Overview, which is exactly the text AddPageBreakH1 bookmarks in the body.
                AddBookmarkHyperlinkReportModern(doc, $"{IL8NHelper._getstring(category, "S3", "Overview")}", mainReportCount);
                mainReportCount = mainReportCount + 1;

                AddBookmarkHyperlinkReportModern(doc, $"{IL8NHelper._getstring(category, "S368", "Trends")}", mainReportCount);
                mainReportCount = mainReportCount + 1;

                List<KeyValuePair<string, string>> idsAndTextKVP = new List<KeyValuePair<string, string>>();
                int secondLevel = 1;
                foreach (var siteHostNameTitle in siteHostNameTitles)
                {
                    // Each pair holds the bookmark id of the body heading and visible text without
                    // the dash. Example: mainReportCount 3 and secondLevel 2 give an id from 3.2 -
                    // Site Collection: hostA and the text 3.2 Site Collection: hostA.
                    string listId = SurveyResults.GetBookmarkId(NumDots(mainReportCount, secondLevel) + siteHostNameTitle);
                    idsAndTextKVP.Add(new KeyValuePair<string, string>(listId, mainReportCount.ToString() + "." + secondLevel.ToString() + " " + siteHostNameTitle));
                    secondLevel = secondLevel + 1;
                }

                AddBookmarkHyperlinkReportModern(doc, $"{IL8NHelper._getstring(category, "S375", "Site Collections")}", mainReportCount, idsAndTextKVP);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S65", "Table of Contents")}", "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Added individual reports as they are added to report
                int mainReportCount = 1;
                // Classic links pass an empty prefix text and indent 0; the full numbered text is
                // both the label and the source of the bookmark id.
                AddBookmarkHyperlink(doc, "", NumDots(mainReportCount) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
                mainReportCount = mainReportCount + 1;

                AddBookmarkHyperlink(doc, "", NumDots(mainReportCount) + IL8NHelper._getstring(category, "S368", "Trends"), 0);
                mainReportCount = mainReportCount + 1;

                AddBookmarkHyperlink(doc, "", NumDots(mainReportCount) + IL8NHelper._getstring(category, "S375", "Site Collections"), 0);

                int secondLevel = 1;
                foreach (var siteHostNameTitle in siteHostNameTitles)
                {
                    // Collection links get indent 1, placing them under the Site Collections
                    // entry.
                    AddBookmarkHyperlink(doc, "", NumDots(mainReportCount, secondLevel) + siteHostNameTitle, 1);
                    secondLevel = secondLevel + 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a section prefix ending in a dash. A part is added only when it is greater than
        /// -1, so 0 is kept: NumDots(3) gives 3 -, NumDots(3, 2) gives 3.2 -, and NumDots(1, 0)
        /// gives 1.0 -. The third part is appended even when the second is omitted, so NumDots(1,
        /// -1, 5) gives 1.5 -.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string numDots = count.ToString();
            if (count2 > -1)
            {
                numDots = numDots + "." + count2.ToString();
            }
            if (count3 > -1)
            {
                numDots = numDots + "." + count3.ToString();
            }
            numDots += " - ";
            return numDots;
        }
     
        #region Paragraph helpers



        #region General style paragraphs
        /// <summary>
        /// The paragraph helpers here all center their text and differ only in the two style flags
        /// passed to OfficeWordAPIUtil.AddParagraph.
        /// </summary>
        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, true, true);
        }
        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false);
        }
        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, true);
        }
        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        #endregion

        #region ADD BookmarkHyperlink
        /// <summary>
        /// The bookmark id is derived from the link text, so that text must equal the heading text
        /// given to AddBM; nonBMText is passed separately and does not affect the id.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        { 
            string idOfBookmarkForHyperlink = SurveyResults.GetBookmarkId(hyperlinkText);

            OfficeWordAPIUtil.AddHyperlinkToBookmark(idOfBookmarkForHyperlink, hyperlinkText, nonBMText, doc, indent);
        }
        /// <summary>
        /// The id comes from the numbered text, while the link text and the number go to the helper
        /// separately.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModern(WordDocument doc, string hyperlinkText, int num)
        {
            string idOfBookmarkForHyperlink = SurveyResults.GetBookmarkId(NumDots(num) + hyperlinkText);

            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(idOfBookmarkForHyperlink, hyperlinkText, num, doc);
        }
        /// <summary>
        /// Overload that also passes the child links; it is used for the Site Collections entry.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModern(WordDocument doc, string hyperlinkText, int num, List<KeyValuePair<string, string>> idsAndTextKVP)
        {
            string idOfBookmarkForHyperlink = SurveyResults.GetBookmarkId(NumDots(num) + hyperlinkText);

            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(idOfBookmarkForHyperlink, hyperlinkText, num, doc, idsAndTextKVP);
        }
        #endregion
        #endregion

        #region 
        /// <summary>
        /// Adds a bookmark whose id is GetBookmarkId of the given text; each heading helper below
        /// calls it with the full numbered heading.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }
        #endregion


        #region 
        /// <summary>
        /// Adds the bookmark first, then a Heading 1 paragraph through the page-break variant of
        /// the style helper.
        /// </summary>
        public static void AddPageBreakH1(WordDocument doc, string text)
        {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }
        /// <summary>
        /// Heading 2 without a page break; used only for the first collection.
        /// </summary>
        public static void AddH2Real(WordDocument doc, string text)
        {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }
        /// <summary>
        /// Heading 2 with a page break; used for every collection after the first.
        /// </summary>
        public static void AddPageBreakH2(WordDocument doc, string text)
        {
            AddBM(doc, text);

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 2");
        }

        #endregion

        #endregion
    }
}
