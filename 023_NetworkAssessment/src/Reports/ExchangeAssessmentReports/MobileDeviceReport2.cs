/*
 * Builds an Exchange mobile-device report as a landscape Word document from the users and
 * ActiveSync device statistics held in an ExchangeAssessment2 object. GenerateDocument sets the
 * thread culture from the data and stores the report style in a static field that the chart
 * methods read later. It then adds headers and footers, a cover, a table of contents and two
 * numbered sections, and saves the document to the stream. Section 1 counts devices by model and
 * by operating system for two pie charts, then lists every device per user in a table. Section 2
 * ranks up to twenty devices by folders synced in a bar chart and a table. Most parts branch on
 * the report-modernization flag and on three chart-quality settings.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Collections;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class MobileDeviceReport2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper lookup in this class; the third argument of each
        /// lookup is the fallback text.
        /// </summary>
        static string category = "Mobile Device Report";
        public static int id = 1;
        /// <summary>
        /// Shared by every method below; GenerateDocument overwrites it on each call, and the chart
        /// methods read it through GetChartQuality and GetAlphaValue. MobileDeviceUsersPieCharts
        /// and AddFolderSyncChart therefore depend on GenerateDocument having set it first in the
        /// same run.
        /// </summary>
        static IReportStyle _reportStyle;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));

        public static string _defaultFontName = "Calibri";

        public static int _spacesBetweenSections = 4;
        /// <summary>
        /// Static field initializers run in textual order, so _defaultFontName has to stay declared
        /// above these two fonts; placed below them, it would still be null when they are built.
        /// </summary>
        public static System.Drawing.Font chartFont = new System.Drawing.Font(_defaultFontName, 18f);
        public static System.Drawing.Font chartTitleFont = new System.Drawing.Font(_defaultFontName, 36f);


        /// <summary>
        /// Renders into an in-memory stream and returns its contents. GenerateDocument catches its
        /// own exceptions, so this method still returns after a failure; the array then holds
        /// whatever reached the stream, which is nothing if the failure came before Save.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            MemoryStream reportStream = new MemoryStream();
            GenerateDocument(theme, reportStyle, reportStream, data);
            return reportStream.ToArray();
        }

        /// <summary>
        /// The report style passed in is changed in place (header padding and landscape flag) and
        /// kept in the static _reportStyle for the helpers. The thread culture is switched for the
        /// duration of the build and restored afterwards, including after a caught exception.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            // The culture is captured before the try so the last line of this method can put it
            // back whatever happens inside.
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These settings are made on the caller's style object, so they remain set after this
            // method returns.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;
            try
            {
                // An empty or null Culture falls back to en-US. A name that CultureInfo does not
                // recognise throws here; the catch below writes it to the console, no document is
                // saved, and the original culture is still restored.
                if (String.IsNullOrEmpty(data.Culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

                OfficeWordAPIUtil offUt = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsGraphs = new ChartsAndGraphs(theme);


                // create the createWordDocument
                var doc = new WordDocument();

                // set the page margins
                var pageMargins = OfficeWordAPIUtil.Margins;

                // create a section, set its size and margins
                var section = new Section();
                section.PageMargins = pageMargins;
                // The page size comes from the style's landscape size, matching the IsLandscape
                // flag set above.
                section.PageSize = _reportStyle.GetLandscapePageSize();

                //add section to doc
                doc.Body.Section = section;

                // Styles are installed before any content, so headings added later with names such
                // as "Heading 1" can resolve against them.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // For Exchange 2003, written either as "exchange2003" or "2003", the document
                // holds only one centred notice and no headers, cover, contents or sections.
                if (data.exchangeVersion == "exchange2003" || data.exchangeVersion == "2003")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Not available for") + " Microsoft Exchange 2003", HorizontalAlignmentType.Center);
                }
                else
                {
                    //apply reports styles
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Mobile Device Report") };
                    // ReportName is set just above, and SetHeadersAndFootersReportModernization
                    // and AddCoverTable run after it.
                    _reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Mobile Device Report"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"), reportStyle, theme);
                    //add title page
                    _reportStyle.AddCoverTable(doc);

                    // add table of contents
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // TableOfContents ends with its own page break, so section 1 starts on a fresh
                    // page after the contents.
                    TableOfContents(doc);

                    // mobile devices
                    AddMobileDeviceSection(doc, data, reportStyle);
                    // The break keeps section 2 off the last page of the device table.
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                    AddFolderSyncChart(doc, data);
                }
                // Save runs only if every step above completed without throwing.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any exception from the build is written to the console and not rethrown, so
                // callers get no signal of failure apart from the output.
                Console.WriteLine(e);
            }
            // This runs after both the normal and the caught-exception path, so the calling thread
            // gets back its previous culture.
            Thread.CurrentThread.CurrentCulture = ci;
        }

        /// <summary>
        /// Writes two contents entries linking to bookmarks that AddMobileDeviceSection and
        /// AddFolderSyncChart create later. Each target name is a localized prefix followed by the
        /// section number, for example "MobileDeviceUsers." + 1 giving "MobileDeviceUsers.1". It
        /// must stay identical to the name used when the bookmark is added, or the link will not
        /// resolve.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int sectionNum = 1;
                // The modernized helper takes the number as an int, while the legacy branch below
                // passes it as a "1 - " prefix string.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S12", "MobileDeviceUsers.") + 1, IL8NHelper._getstring(category, "S6", "Mobile Device Users"), sectionNum, doc);

                ++sectionNum;
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), sectionNum, doc);
                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int sectionNum = 1;
                // sectionNum + " - " yields "1 - " and then "2 - ", the same prefixes hard-coded
                // into the two section headings.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "MobileDeviceUsers.") + 1, IL8NHelper._getstring(category, "S6", "Mobile Device Users"), sectionNum + " - ", doc);

                ++sectionNum;
                OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), sectionNum + " - ", doc);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Counts devices per DeviceModel value across all users, despite the "Os" in the name; OS
        /// counts come from GetMobileDeviceOsTypeCounts. Example: three devices with models "A",
        /// "A" and "B" give {A: 2, B: 1}. The result feeds the "Mobile Device Names" pie chart.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsCounts(NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            Dictionary<string, int> osDictionary = new Dictionary<string, int>();
            foreach (NetworkAssessment.Exchange2.Data.ExchangeUser2 user in data.users2)
            {
                // for each activesync device
                foreach (SortedDictionary<string, string> deviceDictionary in user.activeSyncDeviceStats)
                {
                    // check model
                    string sDeviceOs = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceModel", "");
                    // Only an exactly empty model is skipped; a model made only of spaces is
                    // counted under its own key.
                    if (sDeviceOs == "")
                        continue;

                    // Keys use the default case-sensitive string comparison, so models differing
                    // only in case are counted separately.
                    if (!osDictionary.ContainsKey(sDeviceOs))
                        osDictionary.Add(sDeviceOs, 1);
                    else
                    {
                        int iCount = osDictionary[sDeviceOs];
                        ++iCount;
                        osDictionary[sDeviceOs] = iCount;
                    }
                }
            }

            return osDictionary;
        }

        /// <summary>
        /// Counts devices per DeviceOS value across all users and feeds the "Mobile Device
        /// Operating System" pie chart. It works the same way as GetMobileDeviceOsCounts but with a
        /// stricter skip rule.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsTypeCounts(NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            Dictionary<string, int> osTypeDictionary = new Dictionary<string, int>();
            foreach (NetworkAssessment.Exchange2.Data.ExchangeUser2 user in data.users2)
            {
                string sUserIndex = user.userIndex;

                // for each activesync device
                foreach (SortedDictionary<string, string> deviceDictionary in user.activeSyncDeviceStats)
                {
                    // check operating system
                    string sType = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceOS", "");
                    // Blank and whitespace-only values are skipped. The key stored is the
                    // untrimmed value, so "iOS" and "iOS " would be counted as two entries.
                    if (string.IsNullOrEmpty(sType.Trim()))
                        continue;

                    if (!osTypeDictionary.ContainsKey(sType))
                        osTypeDictionary.Add(sType, 1);
                    else
                    {
                        int iCount = osTypeDictionary[sType];
                        ++iCount;
                        osTypeDictionary[sType] = iCount;
                    }
                }
            }

            return osTypeDictionary;
        }
        /// <summary>
        /// Adds two pie charts, device models and then operating systems, separated by a page
        /// break. In modernized mode, each chart gets an H2 heading in the document and mostly an
        /// empty chart title. In the other mode, the titles are drawn inside the images instead.
        /// Each bitmap is disposed only after its paragraph has been added. If the chart quality
        /// matches none of the three values, no charts are added, though the modernized first
        /// heading is still written.
        /// </summary>
        public static void MobileDeviceUsersPieCharts(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, Dictionary<string, int> osDictionary, Dictionary<string, int> osTypeDictionary)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(category, "S8", "Mobile Device Names"));
                // The legacy quality uses the plain top-five pie chart at its native size.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFive(osDictionary, "", "");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                    OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"));
                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFive(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    // The larger chart is placed 640 wide and a third of its bitmap height high; a
                    // 1200-pixel-high bitmap, for example, is placed 400 high. The false argument
                    // is the only difference from the Transparent3D branch below.
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, "", "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (int)(bmp.Height / 3), HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                    OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"));
                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, "", "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, 640, (int)(bmp2.Height / 3), HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    // Same as Standard2D except that true is passed to PieChartTopFiveBigger.
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, "", "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (int)(bmp.Height / 3), HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                    OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"));
                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, "", "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, 640, (int)(bmp2.Height / 3), HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
            }
            else
            {
                // Without modernization there are no H2 headings, so the section titles are passed
                // as the chart titles instead.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFive(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFive(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "");
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (int)(bmp.Height / 3), HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, 640, (int)(bmp2.Height / 3), HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap bmp = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (int)(bmp.Height / 3), HorizontalAlignmentType.Center));
                    OfficeWordAPIUtil.AddPageBreak(doc);

                    Bitmap bmp2 = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp2, 640, (int)(bmp2.Height / 3), HorizontalAlignmentType.Center));

                    bmp.Dispose();
                    bmp2.Dispose();
                }
            }
        }
        /// <summary>
        /// Adds section 2: a bookmark, heading, bar chart and two-column table of the devices with
        /// the most folders synced. Each device becomes a key "index-DisplayName (Model)" mapped to
        /// its folder count. The top twenty are kept and ordered from largest to smallest, and the
        /// chart height is derived from the entry count. Both branches build the same data and
        /// differ in heading placement, size caps and table helpers. Exceptions are written to the
        /// console after the heading has already been added.
        /// </summary>
        public static void AddFolderSyncChart(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data)
        {
            int totalNumUsers;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // The bookmark name must match the second contents link written by
                // TableOfContents.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                try
                {
                    Dictionary<string, int> deviceFolderSyncedDictionary = new Dictionary<string, int>();
                    foreach (NetworkAssessment.Exchange2.Data.ExchangeUser2 user in data.users2)
                    {
                        // create table entrys
                        string sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "DisplayName", "");
                        // DisplayName falls back to SamAccountName when empty; if both are empty
                        // the label is only the index and model.
                        if (sDisplayName == "")
                            sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "SamAccountName", "");
                        // Restarts at 0 for each user and is prefixed to the label to tell one
                        // user's devices apart. Without it, two devices of the same model on one
                        // user would produce the same key.
                        int deviceIndex = 0;

                        // for each activesync device
                        foreach (SortedDictionary<string, string> deviceDictionary in user.activeSyncDeviceStats)
                        {
                            string sDeviceModel = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceModel", "");
                            string sFolderSynced = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "NumberOfFoldersSynced", "");
                            // Only the literal "0" is skipped. An empty value reaches
                            // Convert.ToInt32 and throws; the empty catch then drops that device
                            // after its index has already been used.
                            if (sFolderSynced == "0")
                                continue;
                            try
                            {
                                // totalNumUsers holds the per-user device index, not a user count.
                                // Example: user Ann with models "X" and "" and counts 5 and 3
                                // yields "0-Ann (X)" → 5 and "1-Ann" → 3.
                                totalNumUsers = deviceIndex++;
                                string displayPair = totalNumUsers + "-" + sDisplayName;
                                if (sDeviceModel != "")
                                    displayPair = displayPair + " (" + sDeviceModel + ")";
                                // A key already present makes Add throw; the empty catch drops
                                // that device and the loop goes on with the next one.
                                deviceFolderSyncedDictionary.Add(displayPair, Convert.ToInt32(sFolderSynced));

                            }
                            catch
                            {
                            }
                        }
                    }
                    if (deviceFolderSyncedDictionary.Count > 0)
                    {
                        // Sorted ascending by count so that the lowest counts sit at the front of
                        // the list for the trim below. List.Sort is not stable, so equal counts
                        // may come out in any order.
                        List<KeyValuePair<string, int>> myList = deviceFolderSyncedDictionary.ToList();

                        myList.Sort((firstPair, nextPair) =>
                        {
                            return firstPair.Value.CompareTo(nextPair.Value);
                        }
                        );

                        // Removes the smallest entries from the front, leaving the 20 highest; 35
                        // devices, for example, lose the first 15.
                        if (myList.Count > 20)
                            myList.RemoveRange(0, myList.Count - 20);

                        // Entries are inserted in descending order of count, and the chart and
                        // table enumerate this dictionary, so the largest count comes first.
                        Dictionary<string, int> correctSortedDic = myList.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
                        // Chart height in the units BarChart takes: 27 per bar plus 20. Below 10
                        // entries it becomes 30 per bar plus 55. Examples: 20 entries give 560, 12
                        // give 344, 5 give 205.
                        int height = correctSortedDic.Count * 27 + 20;
                        if (correctSortedDic.Count > 20)
                        {
                            height = (correctSortedDic.Count * 27);
                        }
                        if (correctSortedDic.Count < 10)
                        {
                            height = (correctSortedDic.Count * 30) + 55;
                        }

                        // The heading shows the real entry count, for example "Top 7" when only
                        // seven devices qualified, rather than always 20.
                        OfficeWordAPIUtil.AddH2(doc, IL8NHelper._getstring(category, "S23", "Top") + " " + correctSortedDic.Count.ToString() + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"));
                        ExtraChartSettingsReportModernization x = new ExtraChartSettingsReportModernization(true, true, true, -1);
                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            Bitmap new_bmp = ChartsAndGraphs.BarChart(correctSortedDic, IL8NHelper._getstring(category, "S21", "Number of Folders"), "", height, new ChartSettings(_reportStyle.GetAlphaValue()), x);
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(new_bmp, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            // The placed height is a third of the bitmap height, capped at 460,
                            // and the width drops from 640 to 460 when the cap applies. Example: a
                            // 900-high bitmap is placed 640 × 300, while a 1500-high one gives
                            // 500, capped to 460 × 460.
                            Bitmap new_bmp = ChartsAndGraphs.BarChartBigger(correctSortedDic, IL8NHelper._getstring(category, "S21", "Number of Folders"), "", height, false, new ChartSettings(_reportStyle.GetAlphaValue()), x);
                            height = new_bmp.Height / 3 > 460 ? 460 : new_bmp.Height / 3;
                            int size = height >= 460 ? 460 : 640;
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(new_bmp, size, height, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap new_bmp = ChartsAndGraphs.BarChartBigger(correctSortedDic, IL8NHelper._getstring(category, "S21", "Number of Folders"), "", height, true, new ChartSettings(_reportStyle.GetAlphaValue()), x);
                            height = new_bmp.Height / 3 > 460 ? 460 : new_bmp.Height / 3;
                            int size = height >= 460 ? 460 : 640;
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(new_bmp, size, height, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        // Add the table
                        var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        // The header and data rows go through ReportModernUtil helpers with the
                        // configured modernization table type.
                        Cell celQuery = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Device (Model/OS)"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                        Cell celQuery2 = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S18", "Folders Synced"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                        Row row = new Row();
                        row.Add(celQuery);
                        row.Add(celQuery2);
                        ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                        // Loop through it and add rows
                        int j = 0;
                        foreach (KeyValuePair<string, int> pair in correctSortedDic)
                        {
                            Row row1 = new Row();
                            Cell cel = new Cell();
                            cel.Add(OfficeWordAPIUtil.CreateParagraph(pair.Key, HorizontalAlignmentType.Left));
                            Cell cel2 = new Cell();
                            cel2.Add(OfficeWordAPIUtil.CreateParagraph(pair.Value.ToString(), HorizontalAlignmentType.Left));
                            // j counts data rows from 0, so the first, third, fifth and so on rows
                            // get shaded cells.
                            if (j % 2 == 0)
                            {
                                OfficeWordAPIUtil.SetCellShade(cel);
                                OfficeWordAPIUtil.SetCellShade(cel2);
                            }
                            row1.Add(cel);
                            row1.Add(cel2);
                            ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                            ++j;
                        }
                        // The table is added after the chart, so it appears below it.
                        doc.Body.Add(table);
                    }
                    else
                    {
                        // Reached when every device was skipped or dropped, or when no user has
                        // devices.
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "None Detected"), HorizontalAlignmentType.Left, italic: true);
                    }
                }
                catch (Exception e)
                {
                    // Swallowed so the rest of the report can still be generated; the heading
                    // added above remains in place without chart or table.
                    Console.WriteLine(e);
                }
            }
            else
            {
                // This branch builds the same dictionary, top-20 list and height as the modernized
                // one. It differs in three ways: the title goes inside the chart, the size caps
                // are different, and plain table helpers are used.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                try
                {
                    Dictionary<string, int> deviceFolderSyncedDictionary = new Dictionary<string, int>();
                    foreach (NetworkAssessment.Exchange2.Data.ExchangeUser2 user in data.users2)
                    {
                        // create table entrys
                        string sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "DisplayName", "");
                        if (sDisplayName == "")
                            sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "SamAccountName", "");
                        int deviceIndex = 0;

                        // for each activesync device
                        foreach (SortedDictionary<string, string> deviceDictionary in user.activeSyncDeviceStats)
                        {
                            string sDeviceModel = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceModel", "");
                            string sFolderSynced = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "NumberOfFoldersSynced", "");
                            if (sFolderSynced == "0")
                                continue;
                            try
                            {
                                totalNumUsers = deviceIndex++;
                                string displayPair = totalNumUsers + "-" + sDisplayName;
                                if (sDeviceModel != "")
                                    displayPair = displayPair + " (" + sDeviceModel + ")";
                                deviceFolderSyncedDictionary.Add(displayPair, Convert.ToInt32(sFolderSynced));

                            }
                            catch
                            {
                            }
                        }
                    }
                    if (deviceFolderSyncedDictionary.Count > 0)
                    {
                        List<KeyValuePair<string, int>> myList = deviceFolderSyncedDictionary.ToList();

                        myList.Sort((firstPair, nextPair) =>
                        {
                            return firstPair.Value.CompareTo(nextPair.Value);
                        }
                        );

                        if (myList.Count > 20)
                            myList.RemoveRange(0, myList.Count - 20);

                        Dictionary<string, int> correctSortedDic = myList.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
                        int height = correctSortedDic.Count * 27 + 20;
                        if (correctSortedDic.Count > 20)
                        {
                            height = (correctSortedDic.Count * 27);
                        }
                        if (correctSortedDic.Count < 10)
                        {
                            height = (correctSortedDic.Count * 30) + 55;
                        }

                        if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                        {
                            // With no H2 heading in this mode, the "Top N" text becomes the chart
                            // title and "Number of Folders" takes the second text argument.
                            Bitmap new_bmp = ChartsAndGraphs.BarChart(correctSortedDic, IL8NHelper._getstring(category, "S23", "Top") + " " + correctSortedDic.Count.ToString() + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, new ChartSettings(_reportStyle.GetAlphaValue()));
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(new_bmp, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                        {
                            Bitmap new_bmp = ChartsAndGraphs.BarChartBigger(correctSortedDic, IL8NHelper._getstring(category, "S23", "Top") + " " + correctSortedDic.Count.ToString() + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                            // Same scaling as the modernized branch but with a cap of 540 and
                            // width 620 when capped. Example: an 1800-high bitmap gives 600,
                            // placed 620 × 540.
                            height = new_bmp.Height / 3 > 540 ? 540 : new_bmp.Height / 3;
                            int size = height >= 540 ? 620 : 640;
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(new_bmp, size, height, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                        {
                            Bitmap new_bmp = ChartsAndGraphs.BarChartBigger(correctSortedDic, IL8NHelper._getstring(category, "S23", "Top") + " " + correctSortedDic.Count.ToString() + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                            height = new_bmp.Height / 3 > 540 ? 540 : new_bmp.Height / 3;
                            int size = height >= 540 ? 620 : 640;
                            doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(new_bmp, size, height, HorizontalAlignmentType.Center));
                            new_bmp.Dispose();
                        }
                        // Add the table
                        var table = OfficeWordAPIUtil.BasicTable();
                        Cell celQuery = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Device (Model/OS)"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                        Cell celQuery2 = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S18", "Folders Synced"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                        Row row = new Row();
                        row.Add(celQuery);
                        row.Add(celQuery2);
                        OfficeWordAPIUtil.AddHeaderRowToTable(table, row, 0);

                        // Loop through it and add rows
                        int j = 0;
                        foreach (KeyValuePair<string, int> pair in correctSortedDic)
                        {
                            Row row1 = new Row();
                            Cell cel = new Cell();
                            cel.Add(OfficeWordAPIUtil.CreateParagraph(pair.Key, HorizontalAlignmentType.Left));
                            Cell cel2 = new Cell();
                            cel2.Add(OfficeWordAPIUtil.CreateParagraph(pair.Value.ToString(), HorizontalAlignmentType.Left));
                            if (j % 2 == 0)
                            {
                                OfficeWordAPIUtil.SetCellShade(cel);
                                OfficeWordAPIUtil.SetCellShade(cel2);
                            }
                            row1.Add(cel);
                            row1.Add(cel2);
                            // Data rows are appended directly to the table, unlike the modernized
                            // branch, which goes through AddRowToTableReportModernization.
                            table.Add(row1);
                            ++j;
                        }
                        doc.Body.Add(table);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "None Detected"), HorizontalAlignmentType.Left, italic: true);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Fills section 1 with the two pie charts, a page break and a six-column table with one
        /// row per ActiveSync device. Each user's name cell is vertically merged across all of that
        /// user's device rows. The table uses the ReportModernUtil helpers whether or not
        /// modernization is on.
        /// </summary>
        public static void AddMobileDeviceSectionTable(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            try
            {
                Dictionary<string, int> osDictionary = GetMobileDeviceOsCounts(data);
                Dictionary<string, int> osTypeDictionary = GetMobileDeviceOsTypeCounts(data);
                // Only when both counts are empty is "None Detected" written in place of charts
                // and table. If just one is empty, both pie charts are still drawn, one of them
                // from an empty dictionary.
                if (osDictionary.Count == 0 && osTypeDictionary.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "None Detected"), HorizontalAlignmentType.Left, italic: true);
                    return;
                }
                // The charts come before the table, and the page break puts the table on its own
                // page.
                MobileDeviceUsersPieCharts(doc, data, osDictionary, osTypeDictionary);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // Add the table
                var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // The six header cells define the column order that tableEntries[0] to [5] follow
                // below.
                Cell celQuery0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Full name"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                Cell celQuery1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "Device Friendly Name"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                Cell celQuery2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Device (Model/OS)"), HorizontalAlignmentType.Left, bold: true, fontSize: 15);
                Cell celQuery3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Last Sync"), HorizontalAlignmentType.Left, bold: true, fontSize: 17);
                Cell celQuery4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Mobile Policy"), HorizontalAlignmentType.Left, bold: true, fontSize: 13);
                Cell celQuery5 = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S18", "Folders Synced"), HorizontalAlignmentType.Left, bold: true, fontSize: 10);
                Row row = new Row();
                row.Add(celQuery0);
                row.Add(celQuery1);
                row.Add(celQuery2);
                row.Add(celQuery3);
                row.Add(celQuery4);
                row.Add(celQuery5);
                ReportModernUtil.AddHeaderRowToTableReportModernization(table, row, 0, OfficeWordAPIUtil.ReportModernizationTableType);

                // Loop through it and add rows
                int iRowColor = 0;
                int sectionNum = 1;
                // A failure in one user is caught per user, so later users still get rows; rows
                // already added for that user stay in the table.
                foreach (NetworkAssessment.Exchange2.Data.ExchangeUser2 user in data.users2)
                {
                    try
                    {
                        // create table entrys
                        if (user.activeSyncDeviceStats.Count < 1)
                            continue;

                        // Users with no devices are skipped before this point, so they add no row
                        // and do not advance iRowColor.
                        string sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "DisplayName", "");
                        if (sDisplayName == "")
                            sDisplayName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(user.userDictionary, "SamAccountName", "");
                        // Tells the first device of each user apart from the rest; it drives the
                        // merge choice for column 0 below.
                        int deviceIndex = 0;

                        // for each activesync device
                        foreach (SortedDictionary<string, string> deviceDictionary in user.activeSyncDeviceStats)
                        {
                            // create entries
                            Cell[] tableEntries = new Cell[6];
                            // All six cells are created up front so every row has the same number
                            // of cells, even when a value is empty.
                            for (int j = 0; j < tableEntries.Length; ++j)
                                tableEntries[j] = new Cell();

                            // optional items
                            string sDeviceFriendlyName = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceFriendlyName", "");
                            string sDeviceModel = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DeviceModel", "");
                            string sLastSuccessSync = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "LastSuccessSync", "");
                            string sDevicePolicyApplied = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "DevicePolicyApplied", "");
                            string sFolderSynced = NetworkAssessment.Exchange2.Data.ExchangeAssessment2.GetDictionaryValue(deviceDictionary, "NumberOfFoldersSynced", "");

                            // create colmn 0
                            if (deviceIndex++ == 0)
                            {
                                // The first row of a user starts the vertical merge and carries
                                // the name. Later rows continue the merge with an empty paragraph,
                                // so one name cell spans all that user's devices.
                                tableEntries[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                                tableEntries[0].Add(OfficeWordAPIUtil.CreateParagraph(sDisplayName, HorizontalAlignmentType.Left));
                            }
                            else
                            {
                                tableEntries[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                                tableEntries[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left));
                            }
                            // The dashed right border separates the merged name column from the
                            // per-device columns.
                            tableEntries[0].RightBorder = new RightBorder(StandardBorderStyle.Dash);

                            // create column 1
                            tableEntries[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            // Only the friendly name gets an "N/A" fallback; the other columns
                            // print the raw value, which may be empty.
                            tableEntries[1].Add(OfficeWordAPIUtil.CreateParagraph(!string.IsNullOrEmpty(sDeviceFriendlyName) ? sDeviceFriendlyName : "N/A", HorizontalAlignmentType.Left));

                            // create column 2
                            tableEntries[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            tableEntries[2].Add(OfficeWordAPIUtil.CreateParagraph(sDeviceModel, HorizontalAlignmentType.Left));

                            // create column 3
                            tableEntries[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            // The last-sync text is handed to the report style for date and time
                            // formatting rather than printed raw.
                            tableEntries[3].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(sLastSuccessSync), HorizontalAlignmentType.Left));

                            // create column 4
                            tableEntries[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            tableEntries[4].Add(OfficeWordAPIUtil.CreateParagraph(sDevicePolicyApplied, HorizontalAlignmentType.Left));

                            // create column 5
                            tableEntries[5].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            tableEntries[5].Add(OfficeWordAPIUtil.CreateParagraph(sFolderSynced, HorizontalAlignmentType.Left));

                            Row row1 = new Row();
                            for (int j = 0; j < tableEntries.Length; ++j)
                            {
                                row1.Add(tableEntries[j]);
                                // Shading follows iRowColor, which changes once per user, so all
                                // rows of one user share a shade and neighbouring users alternate.
                                // Example: users with 2, 1 and 3 devices give shaded, unshaded,
                                // then shaded rows.
                                if (iRowColor % 2 == 0)
                                    OfficeWordAPIUtil.SetCellShade(tableEntries[j]);
                            }
                            ReportModernUtil.AddRowToTableReportModernization(table, row1, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                            ++sectionNum;
                        }
                        // Incremented only after all of a user's devices have been added, which is
                        // what keeps one shade per user.
                        ++iRowColor;
                    }
                    catch (Exception e)
                    {
                        // Logged and swallowed; the loop goes on with the next user.
                        Console.WriteLine(e);
                    }
                }
                
                // The style is applied once all rows are in, just before the table is added to the
                // body.
                OfficeWordAPIUtil.ApplyTableStyle(table, 1, false);
                doc.Body.Add(table);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Writes the bookmark and numbered heading for section 1, then delegates all content to
        /// AddMobileDeviceSectionTable.
        /// </summary>
        public static void AddMobileDeviceSection(WordDocument doc, NetworkAssessment.Exchange2.Data.ExchangeAssessment2 data, IReportStyle reportStyle)
        {
            // The bookmark name "MobileDeviceUsers." + 1 must stay in step with the first link
            // written by TableOfContents.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "MobileDeviceUsers.") + 1, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "Mobile Device Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddMobileDeviceSectionTable(doc, data, reportStyle);
        }
    }
}
