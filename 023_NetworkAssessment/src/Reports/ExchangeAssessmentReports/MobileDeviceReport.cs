/*
 * Builds a landscape Word report of Exchange ActiveSync mobile devices from an ExchangeAssessment2
 * snapshot and writes it to a stream, a byte array or a file. GenerateDocument sets the thread
 * culture and page layout, then either writes a single "not available" line for Exchange 2003 or
 * adds a cover, a table of contents and two numbered sections. Section 1 draws pie charts of
 * device model and OS counts followed by a per-user device table. Section 2 draws a bar chart and
 * table of the devices with the most synced folders. The static _reportStyle is set by
 * GenerateDocument and read by the chart code, so the section methods depend on it having run
 * first.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using System.Drawing;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Paragraphs;
using System.IO;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System.Drawing.Drawing2D;
using Independentsoft.Office.Word.Comments;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using System.Linq;
using NetworkAssessment.Reports.Customization;

namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class MobileDeviceReport
    {
        /// <summary>
        /// Category key passed to every IL8NHelper lookup here, so each localized string is
        /// resolved under this one report name.
        /// </summary>
        private static string category = "Mobile Device Report";
        public static int id = 1;
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        /// <summary>
        /// Static initializers run in textual order, so this must stay above chartFont and
        /// chartTitleFont, which read it when they are created.
        /// </summary>
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 4;
        /// <summary>
        /// Assigned at the start of each GenerateDocument call and read by
        /// MobileDeviceUsersPieCharts and AddFolderSyncChart; it is static, so each new call
        /// replaces the style the previous one used.
        /// </summary>
        private static NetworkAssessment.style.IReportStyle _reportStyle;

        /// <summary>
        /// Renders into an in-memory stream and returns its contents; if generation fails, the
        /// exception is only logged, so the array may be empty or incomplete rather than an error
        /// being raised.
        /// </summary>
        public static byte[] GenerateDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            MemoryStream stream = new MemoryStream();
            GenerateDocument(theme, reportStyle, stream, data);
            return stream.ToArray();
        }

        /// <summary>
        /// FileMode.Create overwrites any existing file, and the using block closes it even on
        /// failure; a failed render still leaves the file behind, possibly empty.
        /// </summary>
        public static void GenerateFile(ReportTheme theme, string fileName, NetworkAssessment.style.IReportStyle reportStyle, ExchangeAssessment2 data)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create))
            {
                GenerateDocument(theme, reportStyle,stream, data);
            }
        }

        /// <summary>
        /// Saves the caller's thread culture, applies the data's culture for formatting, builds the
        /// document and restores the culture afterward; any exception is written to the console and
        /// swallowed rather than passed to the caller.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, ExchangeAssessment2 data)
        {
            // Kept so the culture can be put back after the try/catch, whether or not generation
            // succeeded.
            System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            // These assignments change the style object the caller passed in, so the caller sees
            // the padding and landscape flag after this returns.
            _reportStyle.HeaderPadding = 151;
            _reportStyle.IsLandscape = true;

            try
            {

                // An empty culture falls back to en-US; an unknown culture name throws inside the
                // try, so nothing is saved to the stream.
                if (string.IsNullOrEmpty(data.Culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.Culture);

                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graph = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                // One section with the shared margins and the style's landscape size governs the
                // whole body.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetLandscapePageSize(); ;
                doc.Body.Section = section;

                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Both spellings of the 2003 version are accepted; for them the document contains
                // only this centered notice and no cover, contents or sections.
                if (data.exchangeVersion == "exchange2003" ||
                    data.exchangeVersion == "2003")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S5", "Not available for") + " Microsoft Exchange 2003", Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                }
                else
                {
                    // Report name and header/footer text are set on the style before the cover
                    // table is built from it.
                    _reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Exchange Assessment"), IL8NHelper._getstring(category, "S2", "Mobile Device Report") };
                    _reportStyle.SetHeadersAndFooters(doc, IL8NHelper._getstring(category, "S2", "Mobile Device Report"), IL8NHelper._getstring(category, "S3", "EXCHANGE ASSESSMENT"));
                    _reportStyle.AddCoverTable(doc);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // The contents links point at bookmarks that the two section methods below add
                    // later, so this call does not depend on the sections existing yet.
                    TableOfContents(doc);
                    AddMobileDeviceSection(doc, data, reportStyle);
                    OfficeWordAPIUtil.AddPageBreak(doc);
                    // Section 2 starts on a new page after the mobile device table.
                    AddFolderSyncChart(doc, data);
                }

                // Reached only if every step above succeeded; on an exception nothing is written
                // to the output stream.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            // Runs on both the success and the exception path, because the catch above does not
            // rethrow.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes a heading and two hyperlinks numbered "1 - " and "2 - ". Each bookmark name is a
        /// localized string with 1 or 2 appended, and it must stay identical to the name
        /// AddMobileDeviceSection and AddFolderSyncChart register or the link will have no target.
        /// </summary>
        public static void TableOfContents(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            int documentPosition = 1;

            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S12", "MobileDeviceUsers.") + 1, IL8NHelper._getstring(category, "S6", "Mobile Device Users"), documentPosition + " - ", doc);
            documentPosition++;
            OfficeWordAPIUtil.AddHyperlinkToBookmark(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), documentPosition + " - ", doc);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Counts devices per DeviceModel value across all users, skipping empty models. For
        /// example, devices with models "X", "X" and "Y" yield {X: 2, Y: 1}. The keys are compared
        /// with the default case-sensitive string comparer, so "iPhone" and "iphone" are counted
        /// separately.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> osDictionary = new Dictionary<string, int>();
            foreach (ExchangeUser2 exchangeDevice in data.users2)
            {
                foreach (SortedDictionary<string, string> device in exchangeDevice.activeSyncDeviceStats)
                {
                    string osModel = ExchangeAssessment2.GetDictionaryValue(device, "DeviceModel", "");
                    // Only an exact empty string is skipped here; a whitespace-only model is still
                    // counted, unlike the trimmed check in GetMobileDeviceOsTypeCounts.
                    if (osModel == "")
                    {
                        continue;
                    }
                    if (!osDictionary.ContainsKey(osModel))
                    {
                        osDictionary.Add(osModel, 1);
                    }
                    else
                    {
                        int value = osDictionary[osModel];
                        value++;
                        osDictionary[osModel] = value;
                    }
                }
            }
            return osDictionary;
        }

        /// <summary>
        /// Counts devices per DeviceOS value across all users. Trim is used only to decide whether
        /// a value is blank; the untrimmed value is the key, so "Android" and "Android " become
        /// separate entries.
        /// </summary>
        public static Dictionary<string, int> GetMobileDeviceOsTypeCounts(ExchangeAssessment2 data)
        {
            Dictionary<string, int> osTypeDictionary = new Dictionary<string, int>();
            foreach (ExchangeUser2 exchangeDevice in data.users2)
            {
                string userName = exchangeDevice.userIndex;
                foreach (SortedDictionary<string, string> device in exchangeDevice.activeSyncDeviceStats)
                {
                    string osType = ExchangeAssessment2.GetDictionaryValue(device, "DeviceOS", "");
                    if (!string.IsNullOrEmpty(osType.Trim()))
                    {
                        if (!osTypeDictionary.ContainsKey(osType))
                        {
                            osTypeDictionary.Add(osType, 1);
                        }
                        else
                        {
                            int value = osTypeDictionary[osType];
                            value++;
                            osTypeDictionary[osType] = value;
                        }
                    }
                }
            }
            return osTypeDictionary;
        }

        public static Font chartFont = new Font(_defaultFontName, 18);
        public static Font chartTitleFont = new Font(_defaultFontName, 36);

        /// <summary>
        /// Adds the device model chart, a page break and then the OS chart, using one of three
        /// renderings chosen by the style's chart quality. Any other quality value adds nothing.
        /// Each bitmap is disposed only after both charts have been added to the body.
        /// </summary>
        public static void MobileDeviceUsersPieCharts(WordDocument doc, ExchangeAssessment2 data, Dictionary<string, int> osDictionary, Dictionary<string, int> osTypeDictionary)
        {
            if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
            {
                System.Drawing.Bitmap mobileDeviceChart = ChartsAndGraphs.PieChartTopFive(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(mobileDeviceChart));
                OfficeWordAPIUtil.AddPageBreak(doc);

                System.Drawing.Bitmap osChart = ChartsAndGraphs.PieChartTopFive(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(osChart));
                mobileDeviceChart.Dispose();
                osChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
            {
                // The Standard2D and Transparent3D branches differ only in the boolean passed to
                // PieChartTopFiveBigger: false here, true below.
                System.Drawing.Bitmap mobileDeviceChart = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // Shown 640 wide and one third of the bitmap's height using integer division; for
                // example, a 1500-pixel-high bitmap is placed at height 500.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(mobileDeviceChart, 640, mobileDeviceChart.Height/3));
                OfficeWordAPIUtil.AddPageBreak(doc);

                System.Drawing.Bitmap osChart = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(osChart, 640, osChart.Height/3));
                mobileDeviceChart.Dispose();
                osChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
            {
                System.Drawing.Bitmap mobileDeviceChart = ChartsAndGraphs.PieChartTopFiveBigger(osDictionary, IL8NHelper._getstring(category, "S8", "Mobile Device Names"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(mobileDeviceChart, 640, mobileDeviceChart.Height/3));
                OfficeWordAPIUtil.AddPageBreak(doc);

                System.Drawing.Bitmap osChart = ChartsAndGraphs.PieChartTopFiveBigger(osTypeDictionary, IL8NHelper._getstring(category, "S9", "Mobile Device Operating System"), "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(osChart, 640, osChart.Height/3));
                mobileDeviceChart.Dispose();
                osChart.Dispose();
            }
        }

        /// <summary>
        /// Adds bookmark and heading 2, then maps one label per device to its folder count, keeps
        /// the 20 largest, and renders them as a bar chart followed by a two-column table. Errors
        /// inside are logged, leaving the heading in place.
        /// </summary>
        public static void AddFolderSyncChart(WordDocument doc, ExchangeAssessment2 data)
        {
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S19", "FolderSyncedbyDevice.") + 2, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "2 - " + IL8NHelper._getstring(category, "S10", "Folder Synced by Device"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            try
            {
                Dictionary<string, int> folderSyncDictionary = new Dictionary<string, int>();
                foreach (ExchangeUser2 exchangeDevice in data.users2)
                {
                    // Labels use the display name, falling back to SamAccountName when the display
                    // name is empty.
                    string userName = ExchangeAssessment2.GetDictionaryValue(exchangeDevice.userDictionary, "DisplayName", "");
                    if (userName == "")
                        userName = ExchangeAssessment2.GetDictionaryValue(exchangeDevice.userDictionary, "SamAccountName", "");
                    // Resets for each user, and its value is prefixed to every label, so two
                    // devices of the same model under one user still get distinct keys: "0-Ann
                    // (Pixel)" and "1-Ann (Pixel)".
                    int counter = 0;
                    foreach (SortedDictionary<string, string> device in exchangeDevice.activeSyncDeviceStats)
                    {
                        string deviceModel = ExchangeAssessment2.GetDictionaryValue(device, "DeviceModel", "");
                        string folderCount = ExchangeAssessment2.GetDictionaryValue(device, "NumberOfFoldersSynced", "");
                        // Only the literal "0" is skipped. An empty or non-numeric count reaches
                        // Convert.ToInt32, throws, and is dropped by the empty catch below.
                        if (folderCount == "0") //don't show devices with 0 folders synced
                            continue;
                        try
                        {
                            // The counter is incremented before Add runs, so a dropped device
                            // still consumes an index.
                            string entryKey = (counter++) + "-" + userName;
                            if (deviceModel != "")
                                entryKey += " (" + deviceModel + ")"; //if we have a device model
                            // Add throws on a duplicate key, which happens when two users share a
                            // name and device position; the empty catch then silently drops the
                            // later device.
                            folderSyncDictionary.Add(entryKey, Convert.ToInt32(folderCount));
                        }
                        catch { }
                    }

                }
                if (folderSyncDictionary.Count > 0)
                {
                    List<KeyValuePair<string, int>> topFoldersSyncedByDevice = folderSyncDictionary.ToList();
                    // Comparing next to first orders the list from largest count to smallest.
                    // List.Sort is not stable, so ties may come out in any order.
                    topFoldersSyncedByDevice.Sort(
                        delegate(KeyValuePair<string, int> firstPair,
                        KeyValuePair<string, int> nextPair)
                        {
                            return nextPair.Value.CompareTo(firstPair.Value);
                        }
                    );
                    // Keeps at most 20 devices; for example, 35 entries are trimmed to the first
                    // 20 after sorting.
                    if (topFoldersSyncedByDevice.Count > 20)
                        topFoldersSyncedByDevice.RemoveRange(20, topFoldersSyncedByDevice.Count - 20);

                    Dictionary<string, int> sortedFolderSyncDict = topFoldersSyncedByDevice.OrderByDescending(x => x.Value).ToDictionary(x => x.Key, x => x.Value);
                    // Chart height grows with the entry count: 27 pixels per bar plus 20. Below 10
                    // entries it is 30 per bar plus 55, giving 20 entries a height of 560, 15
                    // entries 425, and 5 entries 205.
                    int height = sortedFolderSyncDict.Count * 27 + 20;
                    if (sortedFolderSyncDict.Count > 20)
                    {
                        height = sortedFolderSyncDict.Count * 27;
                    }
                    if (sortedFolderSyncDict.Count < 10)
                    {
                        height = sortedFolderSyncDict.Count * 30 + 55;
                    }
                    // Legacy places the bitmap at its own size; the two newer qualities scale it
                    // down below.
                    if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
                    {
                        System.Drawing.Bitmap folderSyncedImage = ChartsAndGraphs.BarChart(sortedFolderSyncDict, IL8NHelper._getstring(category, "S23", "Top") + " " + sortedFolderSyncDict.Count + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, new ChartSettings(_reportStyle.GetAlphaValue()));
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(folderSyncedImage));
                        folderSyncedImage.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
                    {
                        System.Drawing.Bitmap folderSyncedImage = ChartsAndGraphs.BarChartBigger(sortedFolderSyncDict, IL8NHelper._getstring(category, "S23", "Top") + " " + sortedFolderSyncDict.Count + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, false, new ChartSettings(_reportStyle.GetAlphaValue()));
                        // Shown at one third of the bitmap's height, capped at 540, with width 620
                        // when capped and 640 otherwise. For example, an 1800-pixel bitmap gives
                        // 600, capped to 540 at width 620; a 1200-pixel bitmap gives 400 at width
                        // 640.
                        height = folderSyncedImage.Height / 3 > 540 ? 540 : folderSyncedImage.Height / 3;
                        int width = height >= 540 ? 620 : 640;
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(folderSyncedImage, width, height));
                        folderSyncedImage.Dispose();
                    }
                    else if (_reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
                    {
                        System.Drawing.Bitmap folderSyncedImage = ChartsAndGraphs.BarChartBigger(sortedFolderSyncDict, IL8NHelper._getstring(category, "S23", "Top") + " " + sortedFolderSyncDict.Count + " " + IL8NHelper._getstring(category, "S24", "Number Of Folders Synced by Device"), IL8NHelper._getstring(category, "S21", "Number of Folders"), height, true, new ChartSettings(_reportStyle.GetAlphaValue()));
                        height = folderSyncedImage.Height / 3 > 540 ? 540 : folderSyncedImage.Height / 3;
                        int width = height >= 540 ? 620 : 640;
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(folderSyncedImage, width, height));
                        folderSyncedImage.Dispose();
                    }
                    // The table lists the same top entries as the chart, in the same descending
                    // order.
                    Table tableFolderSyncDevice = OfficeWordAPIUtil.BasicTable();
                    Cell deviceColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Device (Model/OS)"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                    Cell folderSyncedColumn = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S18", "Folders Synced"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                    Row columnHeaders = new Row();
                    columnHeaders.Add(deviceColumn);
                    columnHeaders.Add(folderSyncedColumn);
                    OfficeWordAPIUtil.AddHeaderRowToTable(tableFolderSyncDevice, columnHeaders);

                    // Shades even rows starting with the first data row, so rows alternate shaded
                    // and unshaded beneath the header.
                    int counter = 0;
                    foreach (KeyValuePair<string, int> kvp in sortedFolderSyncDict)
                    {
                        Row currentRow = new Row();
                        Cell userCell = new Cell();
                        userCell.Add(OfficeWordAPIUtil.CreateParagraph(kvp.Key, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        // This second cell holds the folder count, not a job title.
                        Cell jobTitleCell = new Cell();
                        jobTitleCell.Add(OfficeWordAPIUtil.CreateParagraph(kvp.Value.ToString(), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                        if (counter % 2 == 0)
                        {
                            OfficeWordAPIUtil.SetCellShade(userCell);
                            OfficeWordAPIUtil.SetCellShade(jobTitleCell);
                        }
                        currentRow.Add(userCell);
                        currentRow.Add(jobTitleCell);
                        tableFolderSyncDevice.Add(currentRow);
                        counter++;
                    }
                    doc.Body.Add(tableFolderSyncDevice);
                }
                else
                {
                    // Shown when no device has a usable non-zero folder count, in place of both
                    // the chart and the table.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Adds the two pie charts, a page break and a five-column table with one row per device,
        /// grouped by user. If both count maps are empty, only "None Detected" is written. An
        /// exception in one user's rows is logged and that user is skipped, while an exception
        /// outside that loop abandons the rest of the section.
        /// </summary>
        public static void AddMobileDeviceSectionTable(WordDocument doc, ExchangeAssessment2 data, NetworkAssessment.style.IReportStyle reportStyle)
        {
            try
            {
                Dictionary<string, int> osDictionary = GetMobileDeviceOsCounts(data);
                Dictionary<string, int> osTypeDictionary = GetMobileDeviceOsTypeCounts(data);

                // Charts are skipped only when both maps are empty; if just one is empty, both
                // charts are still drawn.
                if (osDictionary.Count == 0 && osTypeDictionary.Count == 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "None Detected"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
                    return;
                }

                MobileDeviceUsersPieCharts(doc, data, osDictionary, osTypeDictionary);

                OfficeWordAPIUtil.AddPageBreak(doc);

                Table tableMobileDeviceUsers = OfficeWordAPIUtil.BasicTable();
                Cell userNameColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Full name"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                Cell deviceColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Device (Model/OS)"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                Cell lastSyncColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Last Sync"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                Cell mobilePolicyColumn = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Mobile Policy"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                Cell folderSyncedColumnLastColumn = OfficeWordAPIUtil.CreateCell("# " + IL8NHelper._getstring(category, "S18", "Folders Synced"), Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false, 15, "");
                Row columnHeaders = new Row();
                columnHeaders.Add(userNameColumn);
                columnHeaders.Add(deviceColumn);
                columnHeaders.Add(lastSyncColumn);
                columnHeaders.Add(mobilePolicyColumn);
                columnHeaders.Add(folderSyncedColumnLastColumn);
                OfficeWordAPIUtil.AddHeaderRowToTable(tableMobileDeviceUsers, columnHeaders);

                // Counts users that have devices and drives the shading, so all rows of one user
                // share a shade and users alternate.
                int count2 = 0;
                int shadedRowBandingCounter = 1;
                foreach (ExchangeUser2 exchangeDevice in data.users2)
                {
                    try
                    {
                        // Users without devices are skipped before count2 advances, so they do not
                        // disturb the alternating shading.
                        if (exchangeDevice.activeSyncDeviceStats.Count < 1)
                        {
                            //we have no device data
                            continue;
                        }

                        string userName = ExchangeAssessment2.GetDictionaryValue(exchangeDevice.userDictionary, "DisplayName", "");
                        if (userName == "")
                            userName = ExchangeAssessment2.GetDictionaryValue(exchangeDevice.userDictionary, "SamAccountName", "");
                        // Marks the first device row for this user, which starts a vertical merge
                        // in the name column. Later rows continue it with an empty paragraph, so a
                        // user with 3 devices shows the name once across 3 rows: Start, Continue,
                        // Continue.
                        int counter = 0;
                        foreach (SortedDictionary<string, string> device in exchangeDevice.activeSyncDeviceStats)
                        {
                            Cell[] cells = new Independentsoft.Office.Word.Tables.Cell[5];
                            for (int i = 0; i < cells.Length; i++)
                                cells[i] = new Cell();
                            string deviceModel = ExchangeAssessment2.GetDictionaryValue(device, "DeviceModel", "");
                            string lastSync = ExchangeAssessment2.GetDictionaryValue(device, "LastSuccessSync", "");
                            string devicePolicy = ExchangeAssessment2.GetDictionaryValue(device, "DevicePolicyApplied", "");
                            string folderCount = ExchangeAssessment2.GetDictionaryValue(device, "NumberOfFoldersSynced", "");
                            if (counter++ == 0)
                            {
                                cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph(userName, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            }
                            else
                            {
                                cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                                cells[0].Add(OfficeWordAPIUtil.CreateParagraph("", Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            }
                            // A dotted right border separates the merged name column from the
                            // device details.
                            cells[0].RightBorder = new RightBorder(StandardBorderStyle.Dotted);
                            // The detail columns are marked Start on every row, so each row
                            // restarts them and they never span more than one row.
                            cells[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            cells[1].Add(OfficeWordAPIUtil.CreateParagraph(deviceModel, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            cells[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            // The raw LastSuccessSync text is formatted by the report style for
                            // the date and time.
                            cells[2].Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTime(lastSync), Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            cells[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            cells[3].Add(OfficeWordAPIUtil.CreateParagraph(devicePolicy, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            cells[4].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                            // The count is shown as the raw string, so devices with "0" folders,
                            // which section 2 omits, appear here.
                            cells[4].Add(OfficeWordAPIUtil.CreateParagraph(folderCount, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false));
                            Row currentRow = new Row();
                            for (int i = 0; i < cells.Length; i++)
                            {
                                currentRow.Add(cells[i]);
                                if (count2 % 2 == 0)
                                {
                                    OfficeWordAPIUtil.SetCellShade(cells[i]);
                                }
                            }
                            // Rows are added one device at a time, so if a later device throws,
                            // the user's earlier rows stay in the table.
                            tableMobileDeviceUsers.Add(currentRow);
                            shadedRowBandingCounter++;
                        }
                        count2++;
                    }
                    catch (Exception rowException)//snapshot of user failed. ignore until we can track down what happened.
                    {
                        Console.WriteLine(rowException);
                    }
                }

                // The table is added only after all users are processed; an exception outside the
                // per-user catch means it is never added.
                doc.Body.Add(tableMobileDeviceUsers);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Registers the bookmark that TableOfContents entry 1 links to, using the same localized
        /// name with 1 appended, then writes heading 1 and its charts and table.
        /// </summary>
        public static void AddMobileDeviceSection(WordDocument doc, ExchangeAssessment2 data, NetworkAssessment.style.IReportStyle reportStyle)
        {
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S12", "MobileDeviceUsers.") + 1, doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S6", "Mobile Device Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddMobileDeviceSectionTable(doc, data, reportStyle);
        }

    }
}
