/*
 * Writes report content into Word documents when the report modernization flag is on, and hands
 * the same arguments to older generators when it is off. The Outlook method reads daily email
 * series and per-user totals from CloudData. It adds a stacked column chart, a column-line chart
 * and three top-10 horizontal bar charts, each with an optional bookmark before it and a
 * bold-italic "not available" line when its data is empty. The survey methods build a whole
 * document: styles, headers, page orientation taken from table widths, a cover, then either one
 * explanatory placeholder page or a table of contents and the category content, all saved to a
 * stream. The passed report style and survey objects are changed along the way (header padding,
 * orientation, report name, section numbering), so callers see those changes afterwards.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.SQLite.Data;
using MindFusion.Drawing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Data;
using System.Linq;
using PieChart = System.Windows.Forms.DataVisualization.Charting.Chart;
using Ionic.Zip;
using System.IO;

namespace NetworkAssessment.Reports.Util
{
    using Ind = Independentsoft.Office.Word;
    using NetworkAssessment.Survey.Util;
    using IL8N = IL8N.IL8NHelper;
    using System.Windows.Forms.DataVisualization.Charting;
    using System.Reflection;
    using NetworkAssessment.Survey.Model;

    public partial class ReportModernUtil
    {
        /// <summary>
        /// Appends to the end of doc in a fixed order: sent chart, optional notice, page break,
        /// received chart, optional heading, senders chart, receivers chart, page break, least-read
        /// chart. Each bookmark id that is null just skips its bookmark. category is only the
        /// resource group for the localized strings.
        /// </summary>
        public static void AddOutlookChartsReportModernization(Ind.WordDocument doc, NetworkAssessment.style.IReportStyle reportStyle, CloudData data,
            int dayParam, string category, bool showDiscrepanciesNotice = false, string emailSentBookId = null,
            string emailRcvBookId = null, string mostActiveUsersBookId = null, string mostActiveUsersTitle = null,
            string top10sendersBookId = null, string top10rcvBookId = null, string top10leastReadBookId = null)
        {
            // When the static flag is off, everything is delegated to the helper below, which gets
            // every argument except category.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // These defaults are overwritten by ref from dayParam in AdjustDateTimeSettings;
                // reduceMaxAndMin is passed unchanged to both date-time chart calls.
                DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days;
                int autoStep = 1;
                string labelFormat = "";
                int reduceMaxAndMin = 36;

                MicrosoftCloudReportHelperNA.AdjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref autoStep, ref labelFormat);

                List<KeyValuePair<DateTime, long>> emailSent = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> emailRead = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> emailReceived = new List<KeyValuePair<DateTime, long>>();
                // The three daily series are created empty and passed by ref, so the helper never
                // receives a null list.
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, dayParam, ref emailSent, ref emailRead, ref emailReceived);

                // The bookmark goes in before the branch, so it marks the chart or the fallback
                // line, whichever is written.
                if (emailSentBookId != null)
                    OfficeWordAPIUtil.AddBookmark(emailSentBookId, doc);

                if (emailSent.Count > 0)
                {
                    // The chart is rendered into the memory stream, and the paragraph is built
                    // from that stream inside the using block, before the stream is disposed. The
                    // image is scaled to 866 by 271 and centered.
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The title is two localized fragments around the day count, e.g. dayParam
                        // 30 gives "Emails Sent in Past 30 Days" with the default strings.
                        OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(IL8N._getstring(category, "S93", "Emails Sent in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days"), ms, reportStyle, emailSent, "",
                            System.Drawing.Color.SkyBlue, dateTimeIntervalType, autoStep, labelFormat, reduceMaxAndMin);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(ms, 866, 271, HorizontalAlignmentType.Center));
                    }
                }
                else
                {
                    // The S95 suffix replaces " Days" here, giving e.g. "Emails Sent in Past 30
                    // Days Data is not available."
                    MicrosoftCloudReportHelperNA.AddParaBoldItalics(doc, IL8N._getstring(category, "S93", "Emails Sent in Past ") + dayParam.ToString() + IL8N._getstring(category, "S95", " Days Data is not available."));
                }

                if (showDiscrepanciesNotice)
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(category, "S389", "(There may be discrepancies in emails sent counts reported by Microsoft's Outlook User Detail and Outlook Activity Summary Data.)"), HorizontalAlignmentType.Left, false, true, false);

                // This page break separates the sent chart from the received chart.
                OfficeWordAPIUtil.AddPageBreak(doc);

                if (emailRcvBookId != null)
                    OfficeWordAPIUtil.AddBookmark(emailRcvBookId, doc);

                // One non-empty series is enough to draw the two-series chart; the fallback line
                // appears only when both the received and read lists are empty.
                if (emailReceived.Count > 0 || emailRead.Count > 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // Two series go into one image, green and black, with the legend docked at
                        // the bottom; both use the same interval settings as the sent chart.
                        OtherCharts.GetDateTimeXDecimalYStackedColumnLineChartImage(IL8N._getstring(category, "S96", "Emails Received in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days"), ms, reportStyle,
                            emailReceived, IL8N._getstring(category, "S97", "# Read in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days"),
                            System.Drawing.Color.Green, emailRead, IL8N._getstring(category, "S98", "# Received in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days"), System.Drawing.Color.Black,
                            dateTimeIntervalType, autoStep, labelFormat, reduceMaxAndMin, Docking.Bottom);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(ms, 866, 271, HorizontalAlignmentType.Center));
                    }
                }
                else
                {
                    MicrosoftCloudReportHelperNA.AddParaBoldItalics(doc, IL8N._getstring(category, "S96", "Emails Received in Past ") + dayParam.ToString() + IL8N._getstring(category, "S95", " Days Data is not available."));
                }

                List<KeyValuePair<string, long>> unreadMailTotal = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> emailsSentTotal = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> emailsReceivedTotal = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> emailsReadTotal = new List<KeyValuePair<string, long>>();
                // Per-user totals keyed by a string label are filled by ref into the four lists
                // created above; they feed the three top-10 charts below.
                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, dayParam, ref emailsSentTotal, ref emailsReceivedTotal, ref emailsReadTotal, ref unreadMailTotal);

                // The heading and two empty paragraphs are written only when both a bookmark id
                // and a title are given; a title without a bookmark id is ignored. The bookmark
                // follows the heading.
                if (mostActiveUsersBookId != null)
                {
                    if (mostActiveUsersTitle != null)
                    {
                        OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, mostActiveUsersTitle, "Heading 1");
                        MicrosoftCloudReportHelperNA.AddEmptyPara(doc);
                        MicrosoftCloudReportHelperNA.AddEmptyPara(doc);
                    }

                    OfficeWordAPIUtil.AddBookmark(mostActiveUsersBookId, doc);
                }

                if (top10sendersBookId != null)
                    OfficeWordAPIUtil.AddBookmark(top10sendersBookId, doc);

                List<KeyValuePair<string, long>> kpsUSent = new List<KeyValuePair<string, long>>();
                kpsUSent.AddRange(emailsSentTotal);
                // Highest count first, with ties ordered by key, so the order is stable between
                // runs: {b:5, a:5, c:9} becomes c, a, b.
                kpsUSent = kpsUSent.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();
                // The count is capped at ten, so Take keeps min(10, Count) entries: 4 users keep
                // 4, 25 keep 10.
                int crUSent = 10;
                if (kpsUSent.Count < 10)
                {
                    crUSent = kpsUSent.Count;
                }

                kpsUSent = kpsUSent.Take(crUSent).ToList();

                // Parallel arrays: index i holds the label and the count of the same user.
                string[] summaryPCItemLabelsUSent = new string[kpsUSent.Count];
                long[] summaryPCItemCountsUSent = new long[kpsUSent.Count];
                for (int i = 0; i < kpsUSent.Count; i++)
                {
                    summaryPCItemLabelsUSent[i] = kpsUSent[i].Key;
                    summaryPCItemCountsUSent[i] = kpsUSent[i].Value;
                }

                // The chart is drawn only when at least one user remains; otherwise the localized
                // "not available" line is written.
                if (kpsUSent.Count > 0)
                {
                    List<string> summaryPCItemLabelKeys = new List<string>();

                    string chartTitle = IL8N._getstring(category, "S100", "Top 10 Most Active Senders in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days");
                    ExtraChartSettingsReportModernization ec = new ExtraChartSettingsReportModernization(true, true, true, -1);

                    // LINQ Reverse returns reversed copies, so the arrays reach the chart
                    // lowest-first (c9, a5, b5 becomes b5, a5, c9) while the originals stay
                    // unchanged. An empty label-key list and the bar colour 3FA1EF are passed.
                    Bitmap outImageUSent = ChartsAndGraphs.Horizontal3DBarChartReportModern(summaryPCItemLabelsUSent.Reverse().ToArray(), summaryPCItemCountsUSent.Reverse().ToArray(),
                                                chartTitle, "", summaryPCItemLabelKeys, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF", ec);

                    // Integer scaling to 45% of the width and 44% of the height: a 1000 by 800
                    // bitmap is placed at 450 by 352. The bitmap is disposed once its paragraph is
                    // in the body.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(outImageUSent, outImageUSent.Width * 45 / 100, outImageUSent.Height * 44 / 100, HorizontalAlignmentType.Left));
                    outImageUSent.Dispose();
                }
                else
                {
                    MicrosoftCloudReportHelperNA.AddParaBoldItalics(doc, IL8N._getstring(category, "S100", "Top 10 Most Active Senders in Past ") + dayParam.ToString() + IL8N._getstring(category, "S95", " Days Data is not available."));
                }

                if (top10rcvBookId != null)
                    OfficeWordAPIUtil.AddBookmark(top10rcvBookId, doc);

                // Same ranking as the senders chart, applied to received totals: sort by count
                // descending, then by key, and keep at most ten.
                List<KeyValuePair<string, long>> kpsURCV = new List<KeyValuePair<string, long>>();
                kpsURCV.AddRange(emailsReceivedTotal);
                kpsURCV = kpsURCV.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();
                int rcvCR = 10;
                if (kpsURCV.Count < 10)
                {
                    rcvCR = kpsURCV.Count;
                }

                kpsURCV = kpsURCV.Take(rcvCR).ToList();

                string[] summaryPCItemLabelsURCV = new string[kpsURCV.Count];
                long[] summaryPCItemCountsURCV = new long[kpsURCV.Count];
                for (int i = 0; i < kpsURCV.Count; i++)
                {
                    summaryPCItemLabelsURCV[i] = kpsURCV[i].Key;
                    summaryPCItemCountsURCV[i] = kpsURCV[i].Value;
                }

                if (kpsURCV.Count > 0)
                {
                    List<string> summaryPCItemLabelKeys = new List<string>();

                    string chartTitle = IL8N._getstring(category, "S102", "Top 10 Most Active Receivers in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days");
                    ExtraChartSettingsReportModernization ec = new ExtraChartSettingsReportModernization(true, true, true, -1);

                    Bitmap outImageURCV = ChartsAndGraphs.Horizontal3DBarChartReportModern(summaryPCItemLabelsURCV.Reverse().ToArray(), summaryPCItemCountsURCV.Reverse().ToArray(),
                                                chartTitle, "", summaryPCItemLabelKeys, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF", ec);

                    // This chart is scaled to 45% in both directions, e.g. 1000 by 800 becomes 450
                    // by 360.
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(outImageURCV, outImageURCV.Width * 45 / 100, outImageURCV.Height * 45 / 100, HorizontalAlignmentType.Left));
                    outImageURCV.Dispose();
                }
                else
                {
                    MicrosoftCloudReportHelperNA.AddParaBoldItalics(doc, IL8N._getstring(category, "S102", "Top 10 Most Active Receivers in Past ") + dayParam.ToString() + IL8N._getstring(category, "S95", " Days Data is not available."));
                }

                // This page break puts the least-read chart on a new page after the two activity
                // charts.
                OfficeWordAPIUtil.AddPageBreak(doc);

                if (top10leastReadBookId != null)
                    OfficeWordAPIUtil.AddBookmark(top10leastReadBookId, doc);

                // Ranks users by unread totals, highest first, so the users with the most unread
                // mail come at the top of the list. The chart is drawn in FF6700 instead of
                // 3FA1EF.
                List<KeyValuePair<string, long>> kpsLR = new List<KeyValuePair<string, long>>();
                kpsLR.AddRange(unreadMailTotal);
                kpsLR = kpsLR.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();

                int cr = 10;
                if (kpsLR.Count < 10)
                {
                    cr = kpsLR.Count;
                }

                kpsLR = kpsLR.Take(cr).ToList();

                string[] summaryPCItemLabelsLR = new string[kpsLR.Count];
                long[] summaryPCItemCountsLR = new long[kpsLR.Count];
                for (int i = 0; i < kpsLR.Count; i++)
                {
                    summaryPCItemLabelsLR[i] = kpsLR[i].Key;
                    summaryPCItemCountsLR[i] = kpsLR[i].Value;
                }

                if (kpsLR.Count > 0)
                {
                    List<string> summaryPCItemLabelKeys = new List<string>();

                    string chartTitle = IL8N._getstring(category, "S104", "Top 10 Least Read in Past ") + dayParam.ToString() + IL8N._getstring(category, "S94", " Days");
                    ExtraChartSettingsReportModernization ec = new ExtraChartSettingsReportModernization(true, true, true, -1);

                    Bitmap outImage = ChartsAndGraphs.Horizontal3DBarChartReportModern(summaryPCItemLabelsLR.Reverse().ToArray(), summaryPCItemCountsLR.Reverse().ToArray(),
                                                chartTitle, "", summaryPCItemLabelKeys, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "FF6700", ec);

                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(outImage, outImage.Width * 45 / 100, outImage.Height * 45 / 100, HorizontalAlignmentType.Left));
                    outImage.Dispose();
                }
                else
                {
                    MicrosoftCloudReportHelperNA.AddParaBoldItalics(doc, IL8N._getstring(category, "S104", "Top 10 Least Read in Past ") + dayParam.ToString() + IL8N._getstring(category, "S95", " Days Data is not available."));
                }
            }
            else
            {
                // Legacy rendering path; it gets the same bookmark and title arguments but no
                // resource category.
                MicrosoftCloudReportHelperNA.AddOutlookCharts(doc, reportStyle, data, dayParam, showDiscrepanciesNotice, emailSentBookId,
                    emailRcvBookId, mostActiveUsersBookId, mostActiveUsersTitle, top10sendersBookId, top10rcvBookId,
                    top10leastReadBookId);
            }
        }

        /// <summary>
        /// Both branches write into a fresh MemoryStream and return ToArray, which copies the whole
        /// buffer whatever the stream position. The modernized generator catches its own
        /// exceptions, so a failure there shows up as an empty or partial array rather than a
        /// throw.
        /// </summary>
        public static byte[] GenerateSurveyResultsGDPRDocumentBytesReportModernization(ReportTheme theme, NetworkAssessment.style.IReportStyle passedReportStyle, NetworkAssessment.Survey.Model.Survey data, bool populateResponses = true)
        {
            if (theme.ReportModernizationEnabled)
            {
                MemoryStream ms = new MemoryStream();
                GenerateSurveyResultsGDPRDocumentReportModernization(theme, passedReportStyle, ms, data, populateResponses);
                return ms.ToArray();
            }
            else
            {
                MemoryStream ms = new MemoryStream();
                SurveyResults.GenerateSurveyResultsGDPRDocument(theme, passedReportStyle, ms, data, populateResponses);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// installationSettingsStyle is the same object as passedReportStyleOrig, so the header
        /// padding, orientation and ReportName set below stay on the caller's style.
        /// useUpperModuleName only picks which module name goes into ReportName.
        /// </summary>
        public static void GenerateSurveyResultsGDPRDocumentReportModernization(ReportTheme theme, style.IReportStyle passedReportStyleOrig, Stream outStream, NetworkAssessment.Survey.Model.Survey data, bool populateResponses = true, bool useUpperModuleName = false)
        {
            if (theme.ReportModernizationEnabled)
            {
                style.IReportStyle installationSettingsStyle = null;
                int largestColumnsCount = 0;
                installationSettingsStyle = passedReportStyleOrig;
                // Section numbering is switched on and filled in before the table of contents and
                // category output read it.
                data.ShowSectionNumbers = true;
                data.PopulateCategoryTopicSectionNumbersIfNotFilled();
                // The current culture is captured here and put back after the try/catch. The early
                // returns inside the try leave before that restore line.
                System.Globalization.CultureInfo currThreadCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

                try
                {
                    OfficeWordAPIUtil myWordAPI = new OfficeWordAPIUtil(theme);
                    ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                    WordDocument doc = new WordDocument();
                    // The section gets the shared margins and is attached to the body now; its
                    // page size is set later, once the table scan has decided the orientation.
                    Ind.Sections.PageMargins settingsDocMargins = OfficeWordAPIUtil.Margins;
                    Ind.Sections.Section section = new Ind.Sections.Section();
                    section.PageMargins = settingsDocMargins;
                    doc.Body.Section = section;
                    // The styles are installed before any paragraph uses a named style such as
                    // "Heading 1".
                    doc.StyleDefinitions = CreateStylesReportModernizationSurveyResults();
                    string passedModuleName = SurveyResults.GetModuleName(data.Module.ToString());

                    string passedModuleNameUpper = SurveyResults.GetModuleNameUpper(data.Module.ToString());
                    string reportNameTrans = SurveyResults.GetReportName(data.Name);

                    // The header padding is set first because the same style object is passed into
                    // the header and footer setup on the next line.
                    installationSettingsStyle.HeaderPadding = 81;
                    installationSettingsStyle.SetHeadersAndFootersReportModernization(doc, SurveyResults.Translations(data.Name, reportNameTrans, true), passedModuleNameUpper, installationSettingsStyle, theme);
                    // ReportName is a two-item list: the module name, in upper case when
                    // useUpperModuleName is true, then the translated report name.
                    installationSettingsStyle.ReportName = new List<string> { useUpperModuleName ? passedModuleNameUpper : passedModuleName, SurveyResults.Translations(data.Name, reportNameTrans, true) };

                    largestColumnsCount = 0;
                    bool tableLandscape = false;

                    // Landscape is chosen if any Table-style topic, enabled or not, has more than
                    // five columns. E.g. tables with 4, 7 and 9 columns give landscape, with
                    // largestColumnsCount set to 9.
                    if (data.Categories != null)
                    {
                        foreach (Category cat in data.Categories)
                        {
                            foreach (Topic top in cat.Topics)
                            {
                                if (top.Style == SurveyHelper.TopicStyle.Table)
                                {
                                    if (top.Table.Columns.Count > 5)
                                    {
                                        tableLandscape = true;

                                        if (top.Table.Columns.Count > largestColumnsCount)
                                        {
                                            largestColumnsCount = top.Table.Columns.Count;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The style's orientation flag and the section's page size are set together,
                    // so both describe the same page.
                    if (tableLandscape)
                    {
                        installationSettingsStyle.IsLandscape = true;
                        doc.Body.Section.PageSize = installationSettingsStyle.GetLandscapePageSize();
                    }
                    else
                    {
                        installationSettingsStyle.IsLandscape = false;
                        doc.Body.Section.PageSize = installationSettingsStyle.GetPortraitPageSize();
                    }

                    // The cover is added after headers and page size are set, so it is laid out on
                    // the chosen page.
                    installationSettingsStyle.AddCoverTable(doc);

                    // When Categories is null, none of the checks below run, and the saved
                    // document holds only the headers and the cover.
                    if (data.Categories != null)
                    {
                        // numTopics counts enabled topics inside enabled categories. A disabled
                        // category named "No Entries Required" is instead checked for a topic of
                        // the same name whose Response is "Checked".
                        int numTopics = 0;
                        bool noEntriesSelected = false;
                        foreach (Category cat in data.Categories)
                        {
                            if (cat.Enabled)
                            {
                                foreach (Topic topic in cat.Topics)
                                {
                                    if (topic.Enabled)
                                    {
                                        numTopics += 1;
                                    }
                                }
                            }
                            else if (cat.Name == "No Entries Required")
                            {
                                // The null-conditional on Topics makes a category without a topic
                                // list yield null, so noEntriesSelected stays false.
                                Topic noEntries = cat.Topics?.Where(t => t.Name == "No Entries Required")?.FirstOrDefault();
                                if (noEntries != null && noEntries.Response == "Checked")
                                {
                                    noEntriesSelected = true;
                                }
                            }
                        }

                        // Placeholder checks run in this order: no categories, no topics at all,
                        // the no-entries box ticked, no enabled topics. Each writes a page break,
                        // five empty paragraphs and a centered message, then saves and returns
                        // without a table of contents.
                        if (data.Categories.Count == 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S54", "No entries."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                            doc.Save(outStream);
                            return;
                        }

                        // Unlike numTopics, this counts every topic in every category, enabled or
                        // not.
                        int totalCatTopic = 0;
                        if (data.Categories != null)
                        {
                            foreach (Category cat in data.Categories)
                            {
                                foreach (Topic topic in cat.Topics)
                                {
                                    totalCatTopic += 1;
                                }
                            }
                        }

                        if (totalCatTopic == 0)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S54", "No entries."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                            doc.Save(outStream);
                            return;
                        }

                        // This check comes before the enabled-topic count. So a survey with no
                        // enabled topics but the box ticked explains that no responses were
                        // required rather than that none were entered.
                        if (noEntriesSelected)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S50", "Why is this report blank?"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S69", "No responses were required."),
                                Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                            doc.Save(outStream);
                            return;
                        }

                        // Reached when topics exist but none is enabled in an enabled category,
                        // e.g. 12 topics across disabled categories.
                        if (numTopics < 1)
                        {
                            OfficeWordAPIUtil.AddPageBreak(doc);

                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S50", "Why is this report blank?"), Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N._getstring(SurveyResults.categoryResx, "S51", "The report was generated before any responses were entered."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);

                            doc.Save(outStream);
                            return;
                        }

                        // The full report is a page break, the "Table of Contents" heading, an
                        // empty paragraph, the contents list and then the GDPR categories.
                        // populateResponses decides whether responses are filled in.
                        OfficeWordAPIUtil.AddPageBreak(doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N._getstring(SurveyResults.categoryResx, "S1", "Table of Contents"), "Heading 1");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        SurveyResultsTableOfContentsReportModernization(doc, data);
                        DisplayGDPRCategoriesReportModernization(installationSettingsStyle, doc, data, populateResponses);
                    }

                    // This end-of-document step runs only on the full path and the null-Categories
                    // path; the placeholder returns save without it.
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                    doc.Save(outStream);
                }
                catch (Exception ec)
                {
                    // Exceptions are printed to the console and not rethrown, so outStream may
                    // hold nothing or an unfinished save.
                    Console.WriteLine(ec.ToString());
                }

                System.Threading.Thread.CurrentThread.CurrentCulture = currThreadCulture;
            }
            else
            {
                // The legacy generator is called without useUpperModuleName.
                NetworkAssessment.Reports.Util.SurveyResults.GenerateSurveyResultsGDPRDocument(theme, passedReportStyleOrig, outStream, data, populateResponses);
            }
        }
    }
}
