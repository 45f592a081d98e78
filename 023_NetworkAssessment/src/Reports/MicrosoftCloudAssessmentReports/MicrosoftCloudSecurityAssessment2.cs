/*
 * Builds a landscape Word report on Microsoft Cloud security from CloudData and returns it as a
 * stream or a byte array. GenerateAssessmentDocument runs the whole build in a fixed order:
 * culture and page setup, headers, cover, table of contents, then five numbered sections
 * (overview, current score, score trend, control scores, alerts). Each section's numbered bookmark
 * text must match the link text that TableOfContents builds, so the numbering in both places has
 * to stay in step. The thread culture is switched for the build and restored afterwards. The many
 * small Add* helpers append styled, indented, bookmarked or bordered paragraphs to the document
 * body.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawings;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Stateless report builder: every member is static, and per-call state travels in
    /// MicrosoftCloudSecurityAssessmentVariables.
    /// </summary>
    public class MicrosoftCloudSecurityAssessment2
    {
        /// <summary>
        /// RedBoldOn assigns this one shared instance to every run it colours, rather than a new
        /// color per run.
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// UnderlineOn assigns this single shared underline object to each run it touches.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
        /// <summary>
        /// Localisation category for string lookups; the calls below pass the same text as a
        /// literal instead.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Errors are caught and logged inside GenerateAssessmentDocument and never reach this
        /// method. If a failure happens before the document is saved, the result is an empty array,
        /// not an exception.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            MicrosoftCloudSecurityAssessmentVariables microsoftCloudSecurityAssessmentVariables = new MicrosoftCloudSecurityAssessmentVariables();
            microsoftCloudSecurityAssessmentVariables.customReportTemplate = passedCustomReportTemplate;
            var outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, data, currentSurveys, microsoftCloudSecurityAssessmentVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Per-call holder for the style chosen at the start of generation and the optional custom
        /// template passed to GenerateAssessmentDocumentBytes.
        /// </summary>
        public class MicrosoftCloudSecurityAssessmentVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }


        /// <summary>
        /// Writes the finished .docx into outStream. Nothing is written until the final Save, so
        /// any exception earlier leaves the stream untouched. The exception is logged and not
        /// rethrown.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, MicrosoftCloudSecurityAssessmentVariables microsoftCloudSecurityAssessmentVariables)
        {
            // Captured so the culture change below can be undone at the end; the restore sits
            // after the catch, so it runs on success and on a logged failure.
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            microsoftCloudSecurityAssessmentVariables._reportStyle = reportStyle;
            try
            {
                //set culture to handle European #'s e.g. 7.5 instead of 7,5
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Mutates the caller's style object, so it stays landscape with header padding 80
                // after this call returns.
                microsoftCloudSecurityAssessmentVariables._reportStyle.IsLandscape = true;  //Landscape REPORT
                microsoftCloudSecurityAssessmentVariables._reportStyle.HeaderPadding = 80; //more space for the header
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();


                //Setup Landscape View
                Independentsoft.Office.Word.Sections.PageMargins standardMargin = OfficeWordAPIUtil.Margins;
                // A single section carries the standard margins and the style's landscape page
                // size for the whole body.
                Independentsoft.Office.Word.Sections.Section docSection = new Independentsoft.Office.Word.Sections.Section();
                docSection.PageMargins = standardMargin;
                docSection.PageSize = microsoftCloudSecurityAssessmentVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = docSection;

                // Style definitions are installed before any heading is added, so "Heading 1" and
                // similar style names used later resolve.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The company name and the page title share key S255, and the report name and the
                // title-page title share key S2, so each pair resolves to the same text.
                string companyNameText = IL8NHelper._getstring(category, "S255", "Microsoft Cloud Security Assessment");
                string reportNameText = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string pageTitleText = IL8NHelper._getstring(category, "S255", "Microsoft Cloud Security Assessment");
                string titlePageTitleText = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                // Header and footer layout depends on the global modernization switch; the table
                // of contents makes the same check.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    microsoftCloudSecurityAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, companyNameText, reportNameText, reportStyle, theme, "");
                }
                else
                {
                    microsoftCloudSecurityAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, companyNameText, reportNameText);
                }

                // Order matters to AddCoverTable's input: title-page title first, then page title.
                microsoftCloudSecurityAssessmentVariables._reportStyle.ReportName = new List<string>() { titlePageTitleText, pageTitleText };
                microsoftCloudSecurityAssessmentVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The table of contents goes in before the sections. Its links point to bookmarks
                // that AddBM creates further down from the same numbered text.
                TableOfContents(doc);


                // Running section number for NumDots. Each section increments it after its
                // heading, so headings read "1 - ", "2 - " and so on, matching the fixed numbers
                // in TableOfContents.
                int sectionStart = 1;

                // The bookmark goes just ahead of the heading, so a TOC link lands on it. Its id
                // comes from the exact string the heading shows, e.g. "1 - Overview".
                AddBM(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S3", "Overview"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S3", "Overview"), "Heading 1");
                sectionStart++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S258", "This report presents a consolidated view of the security of the Microsoft Cloud environment. The assessment consists of a view of your current Microsoft Secure Score and shows trends over time. The Microsoft Secure Score is a proprietary security score provided by Microsoft.  It is an aggregate of scores provided by implementing various security controls and best practices.  The score is a relative measure and while there is a theoretical maximum, it may not always be possible or desirable to the business to obtain the maximum score possible.  This report further breaks down the various Microsoft Controls and their associated Control Scores.  A trained IT professional should review the controls and assist in identifying and prioritizing which controls should be implemented.  The final aspect of this security assessment is a review of alerts which have recently occurred."));

                // -1 marks a value the helper did not fill; the scoresValid check below relies on
                // this sentinel.
                double secureScore = -1;
                double maxPossibleSecureScore = -1;
                double averageSecureScore = -1;
                MicrosoftCloudReportHelperNA.PopulateSecureScoreData(data, ref secureScore, ref maxPossibleSecureScore, ref averageSecureScore);


                // Four parallel dictionaries filled together by one helper call and read together
                // by GetControlScoreTable. They share the same string keys.
                Dictionary<string, string> controlScoreGraphucalRepresentationHTML = new Dictionary<string, string>();
                Dictionary<string, string> controlScoreControlIDs = new Dictionary<string, string>();
                Dictionary<string, string> controlScoreControlDescriptions = new Dictionary<string, string>();
                Dictionary<string, double> controlScoreControlPercents = new Dictionary<string, double>();
                MicrosoftCloudReportHelperNA.PopulateControlScoreTableData(data,
                                ref controlScoreGraphucalRepresentationHTML, ref controlScoreControlIDs, ref controlScoreControlDescriptions, ref controlScoreControlPercents);


                // Parallel tables keyed by alert id. The alert loops below look up each id from
                // alertTime in alertDescriptionTable, so a missing id throws and ends the build
                // through the catch.
                Dictionary<string, string> alertDescriptionTable = new Dictionary<string, string>();
                Dictionary<string, string> alertNameTable = new Dictionary<string, string>();
                Dictionary<string, DateTime> alertTime = new Dictionary<string, DateTime>();
                Dictionary<string, string> alertEventDateTable = new Dictionary<string, string>();
                Dictionary<string, string> alertSeverityTable = new Dictionary<string, string>();
                MicrosoftCloudReportHelperNA.PopulateAlertTableData(data,
                                ref alertDescriptionTable, ref alertNameTable, ref alertTime, ref alertEventDateTable, ref alertSeverityTable);


                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                AddBM(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S259", "Current Secure Score"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S259", "Current Secure Score"), "Heading 1");
                sectionStart++;


                Paragraph scorePara = new Paragraph();
                // Only the current and average scores are checked; maxPossibleSecureScore is
                // printed in both branches whatever its value.
                bool scoresValid = secureScore != -1 && averageSecureScore != -1;
                if (scoresValid)
                {
                    Independentsoft.Office.Word.Run scoreExplainer = new Independentsoft.Office.Word.Run(IL8NHelper._getstring("Microsoft Cloud", "S26000", "Your current Microsoft Secure Score is "));
                    // ToString follows the culture set above, so 7.5 prints as "7,5" under a
                    // culture such as de-DE.
                    Run secureScoreRun = new Run(secureScore.ToString());
                    secureScoreRun.Bold = ExtendedBoolean.True;
                    // This text and the fallback text at S260 both end with "...theoretical
                    // maximum is ", which the bold maximum and the period below complete.
                    Run aboveMaxScore = new Run(IL8NHelper._getstring("Microsoft Cloud", "S26001", " and is shown compared to your theoretical maximum. The more improvement actions you take, the higher your Secure Score will be. The theoretical maximum changes based on the number of users, devices, groups, and subscriptions. Your current theoretical maximum is "));
                    scorePara.Add(scoreExplainer);
                    scorePara.Add(secureScoreRun);
                    scorePara.Add(aboveMaxScore);

                }
                else
                {
                    Independentsoft.Office.Word.Run scoreExplainer = new Independentsoft.Office.Word.Run(IL8NHelper._getstring("Microsoft Cloud", "S260", "This is your current Microsoft Security Score.  The spectrum is centered around the average score of your peer group.  Even though your score may appear at the maximum end of the spectrum, it may not be at the theoretical max.  The theoretical max changes based on the number of users, devices, groups, and subscriptions.  Your current theoretical maximum is "));
                    scorePara.Add(scoreExplainer);
                }

                // Appended after either branch's text, so the same sentence ending serves both
                // cases.
                Run maxScoreRun = new Run(maxPossibleSecureScore.ToString());
                maxScoreRun.Bold = ExtendedBoolean.True;
                Run period = new Run(".");
                scorePara.Add(maxScoreRun);
                scorePara.Add(period);
                // Empty paragraphs go before and after the score paragraph, so it stands apart
                // from the heading and from the gauge.
                AddEmptyPara(doc);
                doc.Body.Add(scorePara);
                AddEmptyPara(doc);


                if (scoresValid)
                {
                    List<double> gaugeScores = new List<double>();
                    gaugeScores.Add(secureScore);

                    // The gauge takes a one-item list, and the maximum is cast to int, so 85.6
                    // becomes 85.
                    Bitmap secureScoreGauge = RiskMeterUtil.GetSecureScoreMeterImage(gaugeScores, (int)maxPossibleSecureScore);

                    byte[] rawImage = OfficeWordAPIUtil.BmpToBytes(secureScoreGauge);
                    // The gauge bitmap is converted to bytes and placed as a 640 by 200 picture.
                    Independentsoft.Office.Word.DrawingObject secureScoreDrawing = Graphics.GetPicture(rawImage, 640, 200);
                    OfficeWordAPIUtil.AddDrawingObject(doc, secureScoreDrawing);

                    // The page break comes only after the gauge. When scores are missing, the
                    // trend section follows on the same page as the italic notice.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                else
                {
                    AddParaItalics(doc, IL8NHelper._getstring("Microsoft Cloud", "S261", "Current Secure Score Data is not available."));
                }



                AddBM(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S262", "Secure Score Trend"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S262", "Secure Score Trend"), "Heading 1");
                sectionStart++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S263", "The following chart shows changes to your Secure Score over time.  It also shows the average score of your peer group as a reference.  The secure score should be used as a relative measure of security.  A qualified IT professional can assess and prioritize which security controls are appropriate for your organization."));
                AddEmptyPara(doc);

                List<KeyValuePair<DateTime, decimal>> secureScoreHistory = new List<KeyValuePair<DateTime, decimal>>();
                List<KeyValuePair<DateTime, decimal>> secureScoreHistoryAverage = new List<KeyValuePair<DateTime, decimal>>();
                List<KeyValuePair<DateTime, decimal>> secureScoreHistoryMax = new List<KeyValuePair<DateTime, decimal>>();


                // Fills three date-to-value series by ref from the data.
                MicrosoftCloudReportHelperNA.PopulateSecureScoreHistoricalDataLast30Days(data, ref secureScoreHistory, ref secureScoreHistoryAverage, ref secureScoreHistoryMax, false);

                // The chart is drawn if any of the three series has points; only when all are
                // empty does the notice appear.
                if (secureScoreHistory.Count > 0 || secureScoreHistoryAverage.Count > 0 || secureScoreHistoryMax.Count > 0)
                {
                    // The chart is rendered into this stream, turned into a left-aligned 960 by
                    // 300 image paragraph, and the stream is disposed once the paragraph exists.
                    using (MemoryStream secureScoreBarLineLineRedBoldHistory30Days = new MemoryStream())
                    {
                        OtherCharts.GetMicrosoftCloudSecurityAssessmentHistoricalBarLineLineChartImage(IL8NHelper._getstring("Microsoft Cloud", "S264", "Secure Score (Past 30 Days)"), secureScoreBarLineLineRedBoldHistory30Days, reportStyle, secureScoreHistory, secureScoreHistoryAverage, secureScoreHistoryMax, false, null, true);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(secureScoreBarLineLineRedBoldHistory30Days, 960, 300, HorizontalAlignmentType.Left));
                    }
                }
                else
                {
                    AddParaBoldItalics(doc, IL8NHelper._getstring("Microsoft Cloud", "S265", "Secure Score Trend Data is not available."));
                }


                OfficeWordAPIUtil.AddPageBreak(doc);

                AddBM(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S266", "Control Scores"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S266", "Control Scores"), "Heading 1");
                sectionStart++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S267", "Implementing best practice controls can result in a more secure environment.  Microsoft assigns a control score based on the organization's progress in implementing these measures.  Below is a table showing the individual controls and your specific scores.  Scores of 0 indicate controls that should be evaluated and implemented if possible."));
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                // The table is built from the four dictionaries first and then handed to
                // ReprocessTableForControlScores with the distinct graphical-representation
                // values, so this order must hold.
                Independentsoft.Office.Word.Tables.Table controlScoreTable = MicrosoftCloudReportHelperNA.GetControlScoreTable(doc, controlScoreGraphucalRepresentationHTML, controlScoreControlIDs, controlScoreControlDescriptions,
                controlScoreControlPercents);
                controlScoreTable = MicrosoftCloudReportHelperNA.ReprocessTableForControlScores(doc, controlScoreTable, controlScoreGraphucalRepresentationHTML.Values.Distinct().ToList());


                // The helper receives both the table and a localized fallback message and decides
                // which one goes into the body.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, controlScoreTable, IL8NHelper._getstring("Microsoft Cloud", "S268", "Control Score table is not available."));


                OfficeWordAPIUtil.AddPageBreak(doc);
                // Alert Analysis is the last section, so sectionStart is not advanced after it.
                AddBM(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S269", "Alert Analysis"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S269", "Alert Analysis"), "Heading 1");
                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S270", "Alerts are generated automatically and can be configured in your Microsoft Cloud environment. If no alerts are found, it may be that alerting and auditing are turned off in your particular environment.  A review of alerts should be performed on a periodic basis to identify underlying issues and potential security events."));
                AddEmptyPara(doc);

                Dictionary<string, int> alerts30DayCount = new Dictionary<string, int>();

                // An alert is kept when its time plus 30 days is still after now: an alert 29 days
                // old qualifies, and one 30 days and a minute old does not.
                List<string> alertIdsMax30 = alertTime.Keys.Where(x => alertTime[x].AddDays(30) > DateTime.Now).ToList();
                Dictionary<string, int> alerts7DayCount = new Dictionary<string, int>();
                // Any alert inside the 7-day window is also inside the 30-day one, so this list is
                // a subset of alertIdsMax30.
                List<string> alertIds7 = alertTime.Keys.Where(x => alertTime[x].AddDays(7) > DateTime.Now).ToList();
                // Sorted by day, so the series is in date order for the line chart and Last()
                // below gives the latest day.
                SortedDictionary<DateTime, int> alertsPerDay30DayCount = new SortedDictionary<DateTime, int>();


                // Counts each 30-day alert twice: once under its description for the pie chart,
                // and once under its calendar day for the daily line chart.
                foreach (string alertId in alertIdsMax30)
                {
                    if (!alerts30DayCount.ContainsKey(alertDescriptionTable[alertId]))
                        alerts30DayCount[alertDescriptionTable[alertId]] = 0;
                    alerts30DayCount[alertDescriptionTable[alertId]]++;
                    // Date drops the time of day, so two alerts at 09:00 and 17:00 on the same day
                    // add to one bucket and give a count of 2.
                    if (!alertsPerDay30DayCount.ContainsKey(alertTime[alertId].Date))
                        alertsPerDay30DayCount[alertTime[alertId].Date] = 0;
                    alertsPerDay30DayCount[alertTime[alertId].Date] = alertsPerDay30DayCount[alertTime[alertId].Date] + 1;

                }

                // Same description count as above, limited to the 7-day window.
                foreach (string alertId in alertIds7)
                {
                    if (!alerts7DayCount.ContainsKey(alertDescriptionTable[alertId]))
                        alerts7DayCount[alertDescriptionTable[alertId]] = 0;
                    alerts7DayCount[alertDescriptionTable[alertId]]++;
                }



                // Lets the 7-day branch skip a second "no alerts" line. An empty 30-day window
                // always means an empty 7-day one.
                bool noAlertsInLast30Days = false;
                if (alertIdsMax30.Count > 0)
                {

                    // The bitmap is disposed once it has been turned into a centred 576 by 225
                    // image paragraph.
                    using (Bitmap pieChart30DayAlerts = ChartsAndGraphs.PieChartBigger(alerts30DayCount, IL8NHelper._getstring("Microsoft Cloud", "S271", "Alerts by Type (Past 30 Days)"), true, new ChartSettings(reportStyle.GetAlphaValue())))
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart30DayAlerts, 576, 225, HorizontalAlignmentType.Center));


                }
                else
                {
                    AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S272", "No alerts within 30 days."));
                    noAlertsInLast30Days = true;
                }


                if (alertIds7.Count > 0)
                {
                    using (Bitmap pieChart7DayAlerts = ChartsAndGraphs.PieChartBigger(alerts7DayCount, IL8NHelper._getstring("Microsoft Cloud", "S273", "Alerts by Type (Past 7 Days)"), true, new ChartSettings(reportStyle.GetAlphaValue())))
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart7DayAlerts, 576, 225, HorizontalAlignmentType.Center));



                }
                else
                {
                    // With no alerts in 30 days, the 30-day message already covers the 7-day case.
                    if (!noAlertsInLast30Days)
                    {
                        AddPara(doc, IL8NHelper._getstring("Microsoft Cloud", "S274", "No alerts within 7 days."));
                    }
                }



                if (alertIdsMax30.Count > 0)
                {
                    // One series whose name is the localized "# Alerts" label; the same lookup
                    // below retrieves it again.
                    SortedDictionary<string, SortedDictionary<DateTime, int>> chartDataPerDayAlertsTotal = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                    chartDataPerDayAlertsTotal[IL8NHelper._getstring("Microsoft Cloud", "S275", "# Alerts")] = alertsPerDay30DayCount;
                    // The end date is the latest day that had an alert, not today. The interval
                    // runs 30 days back from it, so quiet recent days fall outside the window's
                    // end.
                    DateTime endDate = chartDataPerDayAlertsTotal[IL8NHelper._getstring("Microsoft Cloud", "S275", "# Alerts")].Last().Key;
                    ChartsAndGraphs.ChartDateTimeInterval chartDateTimeInterval = ChartsAndGraphs.GetChartDateTimeIntervalMonthlyDefault(endDate.AddDays(-30), endDate);
                    using (Bitmap demoDailyChart = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, chartDateTimeInterval, chartDataPerDayAlertsTotal, IL8NHelper._getstring("Microsoft Cloud", "S276", "Alerts by Day (Past 30 Days)"), new ChartSettings(reportStyle.GetAlphaValue()), false, false))
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(demoDailyChart, 640, 420, HorizontalAlignmentType.Center));
                }
                // The recent-alerts table is built even when no alert falls in 30 days, because it
                // reads the full alert tables, not the filtered id lists.
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                Independentsoft.Office.Word.Tables.Table alertTable = MicrosoftCloudReportHelperNA.GetRecentAlertsTable(doc, alertDescriptionTable, alertNameTable,
                alertTime, alertEventDateTable, alertSeverityTable, 20, reportStyle);

                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, alertTable, IL8NHelper._getstring("Microsoft Cloud", "S277", "Recent Alerts table is not available."));

                // Trailing page breaks or blank lines left by the last section are removed before
                // saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                doc.Save(outStream);

            }
            catch (Exception exc)
            {
                // Swallowed after logging; callers get no error signal, only the missing output.
                ReportLogger.Log("Error generating document: " + exc);
            }
            Thread.CurrentThread.CurrentCulture = currentCulture;
        }


        /* Public Methods */
        public static void TableOfContents(WordDocument doc)
        {
            // Both branches list the same five sections numbered 1 to 5. The bookmark id for each
            // link comes from the same "n - text" string the body passes to AddBM, which is what
            // makes the links resolve.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Microsoft Cloud", "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int sectionStart = 1;

                AddBookmarkHyperlinkModernization(doc, sectionStart, IL8NHelper._getstring("Microsoft Cloud", "S3", "Overview"), 0);
                sectionStart++;

                AddBookmarkHyperlinkModernization(doc, sectionStart, IL8NHelper._getstring("Microsoft Cloud", "S259", "Current Secure Score"), 0);
                sectionStart++;

                AddBookmarkHyperlinkModernization(doc, sectionStart, IL8NHelper._getstring("Microsoft Cloud", "S262", "Secure Score Trend"), 0);
                sectionStart++;

                AddBookmarkHyperlinkModernization(doc, sectionStart, IL8NHelper._getstring("Microsoft Cloud", "S266", "Control Scores"), 0);
                sectionStart++;

                AddBookmarkHyperlinkModernization(doc, sectionStart, IL8NHelper._getstring("Microsoft Cloud", "S269", "Alert Analysis"), 0);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
            else
            {
                // Here the number prefix is built into the link text itself; the modernized branch
                // passes the number separately and AddBookmarkHyperlinkModernization rebuilds the
                // same prefixed text for the id.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring("Microsoft Cloud", "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int sectionStart = 1;

                AddBookmarkHyperlink(doc, "", "" + NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S3", "Overview"), 0);
                sectionStart++;

                AddBookmarkHyperlink(doc, "", "" + NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S259", "Current Secure Score"), 0);
                sectionStart++;

                AddBookmarkHyperlink(doc, "", "" + NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S262", "Secure Score Trend"), 0);
                sectionStart++;

                AddBookmarkHyperlink(doc, "", "" + NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S266", "Control Scores"), 0);
                sectionStart++;

                AddBookmarkHyperlink(doc, "", "" + NumDots(sectionStart) + IL8NHelper._getstring("Microsoft Cloud", "S269", "Alert Analysis"), 0);

                OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Builds a heading prefix from up to three levels, each added only when it is zero or
        /// more, then appends " - ". NumDots(2) gives "2 - ", NumDots(2, 3) gives "2.3 - ", and
        /// NumDots(2, -1, 4) gives "2.4 - " because each level is checked on its own.
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string ret = count + "";
            if (count2 > -1)
            {
                ret += "." + count2;
            }
            if (count3 > -1)
            {
                ret += "." + count3;
            }
            ret += " - ";
            return ret;
        }

        /// <summary>
        /// The bookmark id and the visible text come from the same string, so a link built from
        /// that text reaches this paragraph.
        /// </summary>
        public static void AddParaBoldItalicsBM(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParaBoldItalics(doc, text);
        }

        /// <summary>
        /// Sets true for the first two style flags, the same two that AddParaBold and
        /// AddParaItalics set one at a time.
        /// </summary>
        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true, false);
        }

        /// <summary>
        /// Unnumbered heading: the bookmark is placed just before it, with its id taken from the
        /// plain text.
        /// </summary>
        public static void AddH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Second-level headings use the "Heading 3" style, not "Heading 2".
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Two runs in one paragraph: only the first is bold, and no space is added between them.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            Paragraph paragraph = new Paragraph();
            Run boldrun = new Run(boldtext);
            boldrun.Bold = ExtendedBoolean.True;
            paragraph.Add(boldrun);
            paragraph.Add(new Run(normaltext));
            doc.Body.Add(paragraph);
        }

        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Bookmarked like a heading, then the shaded bold paragraph from CreateBorderParagraph is
        /// appended.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Behaves exactly like AddBorderParagraph; neither adds a trailing empty paragraph.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }
        /// <summary>
        /// Passes 360 where AddPara50 passes 720 and AddPara100 passes 1440, scaling the left
        /// offset of the text.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Indentation.Left is in twentieths of a point, so 360 is a quarter inch, the same 360
        /// that AddPara25 passes. The bullet run comes before the text run.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph paragraph = new Paragraph();
            paragraph.Indentation = new Independentsoft.Office.Word.Indentation();
            paragraph.Indentation.Left = 360;
            paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
            paragraph.Add(new Run(text));
            doc.Body.Add(paragraph);
        }

        public static void AddPara25Return(WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Each string becomes its own indented paragraph followed by an empty one; an empty list
        /// adds nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara25Return(doc, str);
            }
        }

        /// <summary>
        /// Bulleted version of AddPara25s: one bullet paragraph plus a blank line per string.
        /// </summary>
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara25BulletReturn(doc, str);
            }
        }

        public static void AddPara50(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Same loop as AddPara25s with the 720 offset.
        /// </summary>
        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara50Return(doc, str);
            }
        }

        public static void AddPara100(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 1440);
        }

        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Same loop as AddPara25s with the 1440 offset.
        /// </summary>
        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara100Return(doc, str);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Same paragraph as AddPara, followed by one empty paragraph as spacing.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Red variant with only the first style flag set, matching the bold flag of AddParaBold.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }

        /// <summary>
        /// Red variant with the first and third flags set, the bold and underline flags of
        /// AddParaBold and AddParaUnderline.
        /// </summary>
        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }

        /// <summary>
        /// Underlined paragraph followed by one empty paragraph as spacing.
        /// </summary>
        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Despite the name, only a style is applied here: "Heading 3", with no bookmark.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Uses "Heading 2" and, unlike AddH1 and AddH2, adds no bookmark, so these titles cannot
        /// be link targets.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the given run in place and returns it for chaining; every run passed in shares
        /// the one static color object.
        /// </summary>
        public static Run RedBoldOn(Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }

        /// <summary>
        /// Changes the run in place and returns it; the underline object is the shared static
        /// instance.
        /// </summary>
        public static Run UnderlineOn(Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// The text colour is applied to the whole paragraph after the bold run is added, so the
        /// run added first receives it.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paragraph = new Paragraph();
            Run run = new Run(text);
            run.Bold = ExtendedBoolean.True;
            paragraph.Add(run);
            OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new RunContentColor(OfficeWordAPIUtil.SetColor("")));
            ShadingPattern pattern = ShadingPattern.Clear;
            Shading shading = new Shading(pattern);
            // Clear shading with this fixed background color fills the paragraph's area behind the
            // text.
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shading;
            // Spacing is in twentieths of a point: 120 before is 6 pt and 240 after is 12 pt,
            // which separates the block from the text around it.
            paragraph.Spacing = new Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;
            return paragraph;
        }

        /// <summary>
        /// The id is taken from NumDots(count) plus the text. With count 2 and "Current Secure
        /// Score" it is built from "2 - Current Secure Score", the exact string the body bookmarks.
        /// </summary>
        public static void AddBookmarkHyperlinkModernization(WordDocument doc, int count, string hyperlinkText, int indent)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(NumDots(count) + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(bookmarkId, hyperlinkText, count, doc);
        }

        /// <summary>
        /// The whole hyperlink text, prefix included, produces the id, so callers must pass the
        /// same numbered string that AddBM received.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string bookmarkId = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(bookmarkId, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// The bookmark is added at the current end of the body, so it must be called just before
        /// the paragraph it marks. The id is derived by SurveyResults.GetBookmarkId, shared with
        /// the link builders.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }
    }
}
