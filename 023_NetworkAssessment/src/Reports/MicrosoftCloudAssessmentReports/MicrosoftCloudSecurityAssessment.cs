/*
 * Builds a landscape Word report on Microsoft Cloud security from a CloudData snapshot and writes
 * it to a stream or returns it as bytes. GenerateAssessmentDocument switches the thread culture,
 * adds a cover and a table of contents, then five numbered sections: overview, current secure
 * score meter, 30-day score trend chart, control score table and alert analysis.
 * MicrosoftCloudReportHelperNA fills the data dictionaries and lists that these sections read. The
 * small Add* helpers put headings, bookmarks and indented paragraphs on the document.
 * Table-of-contents links and section headings find each other only because both derive their
 * bookmark ids from the same heading text.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class MicrosoftCloudSecurityAssessment
    {
        /// <summary>
        /// Category key for every IL8NHelper lookup in this class, so each localized string is
        /// resolved within the Microsoft Cloud group.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// One shared instance for the whole process; RedBoldOn assigns this same object to every
        /// run it formats.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();
        public static Independentsoft.Office.Word.Underline singleUnderline = new Independentsoft.Office.Word.Underline(Independentsoft.Office.Word.UnderlinePattern.Single);

        // use these when you want to add multiple items to the same paragraph (like a colored number at the end
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        /// <summary>
        /// Per-call state passed into GenerateAssessmentDocument. _reportStyle is overwritten there
        /// with the reportStyle argument. customReportTemplate holds whatever the caller passed to
        /// GenerateAssessmentDocumentBytes.
        /// </summary>
        public class MicrosoftCloudSecurityAssessmentVariables
        {
            public NetworkAssessment.style.IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Renders into a fresh MemoryStream and returns its contents. GenerateAssessmentDocument
        /// logs and swallows errors, so if anything throws before Save, this returns an empty array
        /// rather than throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            MicrosoftCloudSecurityAssessmentVariables variables = new MicrosoftCloudSecurityAssessmentVariables();
            variables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream msOutput = new MemoryStream();
            MicrosoftCloudSecurityAssessment.GenerateAssessmentDocument(theme, reportStyle, msOutput, data, currentSurveys, variables);
            return msOutput.ToArray();
        }

        /// <summary>
        /// Adds each section in a fixed order, and the numbering in TableOfContents must follow
        /// that order. The output stream is written only by the final Save, and the caller's thread
        /// culture is put back on both success and a logged failure.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, MicrosoftCloudSecurityAssessmentVariables microsoftCloudSecurityAssessmentVariables)
        {
            // preserve the current culture so we don't just destroy it by setting to us
            var priorCulture = Thread.CurrentThread.CurrentCulture;
            // Assigned before the try, so the style object is stored even when the data turns out
            // to be unusable.
            microsoftCloudSecurityAssessmentVariables._reportStyle = reportStyle;

            // A null or empty data.culture falls back to en-US. A name that CultureInfo does not
            // recognise throws, which skips the whole document and leaves outStream unwritten.
            try
            {
                // set the culture type when doing this
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These settings change the caller's IReportStyle object and are not reset on
                // return.
                microsoftCloudSecurityAssessmentVariables._reportStyle.IsLandscape = true;
                microsoftCloudSecurityAssessmentVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs graphUtil = new ChartsAndGraphs(theme);

                var doc = new Independentsoft.Office.Word.WordDocument();

                Independentsoft.Office.Word.Sections.PageMargins sectionPageMargins = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section defaultsection = new Independentsoft.Office.Word.Sections.Section();
                defaultsection.PageMargins = sectionPageMargins;

                // Landscape page size from the style, matching the IsLandscape flag set just
                // above; margins come from the shared OfficeWordAPIUtil value.
                defaultsection.PageSize = microsoftCloudSecurityAssessmentVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = defaultsection;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                string title = IL8NHelper._getstring(category, "S255", "Microsoft Cloud Security Assessment");
                string longTitle = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                string coverTitle = IL8NHelper._getstring(category, "S255", "Microsoft Cloud Security Assessment");
                string longCoverTitle = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // Headers get the short title first and the upper-case long title second, while
                // ReportName lists them in the opposite order, long first.
                microsoftCloudSecurityAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, title, longTitle);
                microsoftCloudSecurityAssessmentVariables._reportStyle.ReportName = new List<string> { longCoverTitle, coverTitle };
                microsoftCloudSecurityAssessmentVariables._reportStyle.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Writes hyperlinks whose text must equal the AddH1 heading text below, numbering
                // included, or the links will not reach their bookmarks.
                TableOfContents(doc);

                // Section counter: 1 Overview, 2 Current Secure Score, 3 Secure Score Trend, 4
                // Control Scores, 5 Alert Analysis; NumDots(1) yields "1 - ".
                int tab1count = 1;

                AddH1(doc, NumDots(tab1count) + IL8NHelper._getstring(category, "S3", "Overview"));
                tab1count++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S258", "This report presents a consolidated view of the security of the Microsoft Cloud environment. The assessment consists of a view of your current Microsoft Secure Score and shows trends over time. The Microsoft Secure Score is a proprietary security score provided by Microsoft.  It is an aggregate of scores provided by implementing various security controls and best practices.  The score is a relative measure and while there is a theoretical maximum, it may not always be possible or desirable to the business to obtain the maximum score possible.  This report further breaks down the various Microsoft Controls and their associated Control Scores.  A trained IT professional should review the controls and assist in identifying and prioritizing which controls should be implemented.  The final aspect of this security assessment is a review of alerts which have recently occurred."));

                // -1 marks "not filled"; if the helper leaves actualScore or avg at -1, the meter
                // is skipped and the unavailable message is shown instead.
                double actualScore = -1;
                double max = -1;
                double avg = -1;

                MicrosoftCloudReportHelperNA.PopulateSecureScoreData(data, ref actualScore, ref max, ref avg);

                // Four parallel dictionaries filled by the helper and later handed together to
                // GetControlScoreTable.
                Dictionary<string, string> controlMaxScoreDictionary = new Dictionary<string, string>();
                Dictionary<string, string> controlSimpleCategoryDictionary = new Dictionary<string, string>();
                Dictionary<string, string> controlDescDictionary = new Dictionary<string, string>();
                Dictionary<string, double> controlStateDictionary = new Dictionary<string, double>();

                MicrosoftCloudReportHelperNA.PopulateControlScoreTableData(data, ref controlMaxScoreDictionary, ref controlSimpleCategoryDictionary, ref controlDescDictionary, ref controlStateDictionary);

                Dictionary<string, string> devicesDictionary = new Dictionary<string, string>();
                Dictionary<string, string> alertNameDictionary = new Dictionary<string, string>();
                Dictionary<string, DateTime> alertTime = new Dictionary<string, DateTime>();
                Dictionary<string, string> alertUserDictionary = new Dictionary<string, string>();
                Dictionary<string, string> alertSeverity = new Dictionary<string, string>();

                // Alert data keyed by alert id. The loops below index alertNameDictionary with
                // every key of alertTime, so each timed alert must also have a name or a
                // KeyNotFoundException ends the report.
                MicrosoftCloudReportHelperNA.PopulateAlertTableData(data, ref devicesDictionary, ref alertNameDictionary, ref alertTime, ref alertUserDictionary, ref alertSeverity);

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                AddH1(doc, NumDots(tab1count) + IL8NHelper._getstring(category, "S259", "Current Secure Score"));
                tab1count++;

                // Built from three runs so that only the theoretical maximum is bold inside the
                // sentence.
                Independentsoft.Office.Word.Paragraph googlePara = new Independentsoft.Office.Word.Paragraph();
                Independentsoft.Office.Word.Run googleText1 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S260", "This is your current Microsoft Security Score.  The spectrum is centered around the average score of your peer group.  Even though your score may appear at the maximum end of the spectrum, it may not be at the theoretical max.  The theoretical max changes based on the number of users, devices, groups, and subscriptions.  Your current theoretical maximum is "));
                // Formatted under the culture set above: 45.5 prints as "45,5" under de-DE, and an
                // unfilled max prints as "-1".
                Independentsoft.Office.Word.Run googleText2 = new Independentsoft.Office.Word.Run("" + max);
                googleText2.Bold = Independentsoft.Office.ExtendedBoolean.True;
                Independentsoft.Office.Word.Run googleText3 = new Independentsoft.Office.Word.Run(".");
                googlePara.Add(googleText1);
                googlePara.Add(googleText2);
                googlePara.Add(googleText3);

                AddEmptyPara(doc);
                doc.Body.Add(googlePara);
                AddEmptyPara(doc);

                if (actualScore != -1 && avg != -1)
                {
                    List<double> scoreList = new List<double>();
                    scoreList.Add(actualScore);
                    // The meter's top is twice the peer average, so the average sits in the
                    // middle. For example, avg 30.2 gives ceil(60.4) = 61; an actual score of 70.4
                    // is at least 61, so the top becomes ceil(70.4) = 71 and the score stays on
                    // the scale.
                    int max2 = (int)Math.Ceiling(avg * 2);

                    if (actualScore >= max2)
                    {
                        max2 = (int)Math.Ceiling(actualScore);
                    }

                    Bitmap meterImage = RiskMeterUtil.GetSecureScoreMeterImage(scoreList, max2);
                    byte[] imageBytes = OfficeWordAPIUtil.BmpToBytes(meterImage);

                    // The meter bitmap becomes PNG-free bytes via BmpToBytes and is placed at 640
                    // by 200.
                    Independentsoft.Office.Word.DrawingObject drawingObject = Graphics.GetPicture(imageBytes, 640, 200);
                    OfficeWordAPIUtil.AddDrawingObject(doc, drawingObject);

                    // The page break sits only in this branch; when the score is missing, the
                    // trend heading follows the message on the same page.
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                else
                {
                    AddParaItalics(doc, IL8NHelper._getstring(category, "S261", "Current Secure Score Data is not available."));
                }

                AddH1(doc, NumDots(tab1count) + IL8NHelper._getstring(category, "S262", "Secure Score Trend"));
                tab1count++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S263", "The following chart shows changes to your Secure Score over time.  It also shows the average score of your peer group as a reference.  The secure score should be used as a relative measure of security.  A qualified IT professional can assess and prioritize which security controls are appropriate for your organization."));
                AddEmptyPara(doc);

                List<KeyValuePair<DateTime, decimal>> scores = new List<KeyValuePair<DateTime, decimal>>();
                List<KeyValuePair<DateTime, decimal>> avgs = new List<KeyValuePair<DateTime, decimal>>();
                List<KeyValuePair<DateTime, decimal>> bss = new List<KeyValuePair<DateTime, decimal>>();

                MicrosoftCloudReportHelperNA.PopulateSecureScoreHistoricalDataLast30Days(data, ref scores, ref avgs, ref bss, false);

                // One chart covers all three series, so it is drawn when any single series has
                // points.
                if (scores.Count > 0 || avgs.Count > 0 || bss.Count > 0)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The chart is rendered into ms and read back into a paragraph scaled to
                        // 960 by 300 while the stream is still open.
                        OtherCharts.GetMicrosoftCloudSecurityAssessmentHistoricalBarLineLineChartImage(IL8NHelper._getstring(category, "S264", "Secure Score (Past 30 Days)"), ms, reportStyle, scores, avgs, bss, false, null, true);
                        doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageStreamScale(ms, 960, 300, Independentsoft.Office.Word.HorizontalAlignmentType.Left));
                    }
                }
                else
                {
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S265", "Secure Score Trend Data is not available."));
                }

                OfficeWordAPIUtil.AddPageBreak(doc);

                AddH1(doc, NumDots(tab1count) + IL8NHelper._getstring(category, "S266", "Control Scores"));
                tab1count++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S267", "Implementing best practice controls can result in a more secure environment.  Microsoft assigns a control score based on the organization's progress in implementing these measures.  Below is a table showing the individual controls and your specific scores.  Scores of 0 indicate controls that should be evaluated and implemented if possible."));
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                Independentsoft.Office.Word.Tables.Table controlTable = MicrosoftCloudReportHelperNA.GetControlScoreTable(doc, controlMaxScoreDictionary, controlSimpleCategoryDictionary, controlDescDictionary, controlStateDictionary);
                // Post-processes the table using the distinct maximum-score values, so a value
                // shared by many controls appears once in the list.
                controlTable = MicrosoftCloudReportHelperNA.ReprocessTableForControlScores(doc, controlTable, controlMaxScoreDictionary.Values.Distinct().ToList());

                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, controlTable, IL8NHelper._getstring(category, "S268", "Control Score table is not available."));

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The counter is not advanced because this is the last section; TableOfContents
                // also stops at five entries.
                AddH1(doc, NumDots(tab1count) + IL8NHelper._getstring(category, "S269", "Alert Analysis"));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S270", "Alerts are generated automatically and can be configured in your Microsoft Cloud environment. If no alerts are found, it may be that alerting and auditing are turned off in your particular environment.  A review of alerts should be performed on a periodic basis to identify underlying issues and potential security events."));
                AddEmptyPara(doc);

                Dictionary<string, int> alertsThirtyDays = new Dictionary<string, int>();
                // An alert is kept when its time plus 30 days is later than now, so one from 29
                // days ago is counted and one from 31 days ago is not. The 7-day list is therefore
                // always a subset of this one.
                List<string> alertsInThirtyDays = alertTime.Keys.Where(x => alertTime[x].AddDays(30) > DateTime.Now).ToList();

                Dictionary<string, int> alertsSevenDays = new Dictionary<string, int>();
                List<string> alertsInSevenDays = alertTime.Keys.Where(x => alertTime[x].AddDays(7) > DateTime.Now).ToList();

                // Per-day counts keyed by calendar date (time part dropped); SortedDictionary
                // keeps the dates ascending, which the Last() call below relies on.
                SortedDictionary<DateTime, int> trendList = new SortedDictionary<DateTime, int>();

                foreach (string alertId in alertsInThirtyDays)
                {
                    // Figure out the alerts in the last 30 and 7 days pie charts
                    if (!alertsThirtyDays.ContainsKey(alertNameDictionary[alertId]))
                        alertsThirtyDays[alertNameDictionary[alertId]] = 0;
                    // Counting by alert name rather than id, so each pie slice groups all alerts
                    // of the same name.
                    alertsThirtyDays[alertNameDictionary[alertId]] += 1;

                    if (!trendList.ContainsKey(alertTime[alertId].Date))
                        trendList[alertTime[alertId].Date] = 0;

                    // The date key was created just above if missing, so this increment never
                    // reads an absent key.
                    trendList[alertTime[alertId].Date] = trendList[alertTime[alertId].Date] + 1;
                }

                foreach (string alertId in alertsInSevenDays)
                {
                    if (!alertsSevenDays.ContainsKey(alertNameDictionary[alertId]))
                        alertsSevenDays[alertNameDictionary[alertId]] = 0;
                    alertsSevenDays[alertNameDictionary[alertId]] += 1;
                }

                // Because the 7-day set is a subset of the 30-day set, an empty 30-day set means
                // an empty 7-day set too; this flag stops a second "no alerts" line after the
                // first.
                bool messageOutputted = false;

                // output some pie chart images
                if (alertsInThirtyDays.Count > 0)
                {
                    // The pie bitmap is disposed only after GetParagraphFromImageScale has built
                    // the paragraph from it.
                    Bitmap pieChart = ChartsAndGraphs.PieChartBigger(alertsThirtyDays, IL8NHelper._getstring(category, "S271", "Alerts by Type (Past 30 Days)"), true, new ChartSettings(reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart, 576, 225, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    pieChart.Dispose();
                }
                else
                {
                    AddPara(doc, IL8NHelper._getstring(category, "S272", "No alerts within 30 days."));
                    messageOutputted = true;
                }

                if (alertsInSevenDays.Count > 0)
                {
                    Bitmap pieChart2 = ChartsAndGraphs.PieChartBigger(alertsSevenDays, IL8NHelper._getstring(category, "S273", "Alerts by Type (Past 7 Days)"), true, new ChartSettings(reportStyle.GetAlphaValue()));
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(pieChart2, 576, 225, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    pieChart2.Dispose();
                }
                else
                {
                    if (!messageOutputted)
                    {
                        AddPara(doc, IL8NHelper._getstring(category, "S274", "No alerts within 7 days."));
                    }
                }

                // Do a line graph for activity dates
                if (alertsInThirtyDays.Count > 0)
                {
                    // A single series named by the localized "# Alerts" label, holding the per-day
                    // counts.
                    SortedDictionary<string, SortedDictionary<DateTime, int>> trendsDictionary = new SortedDictionary<string, SortedDictionary<DateTime, int>>();
                    trendsDictionary[IL8NHelper._getstring(category, "S275", "# Alerts")] = trendList;

                    // The axis ends at the last day that had an alert, not at today; trendList is
                    // non-empty here because every 30-day alert added a date. If the latest alert
                    // was 5 days ago, the window runs from 35 to 5 days ago.
                    DateTime endDate = trendList.Last().Key;
                    ChartsAndGraphs.ChartDateTimeInterval dateInterval = ChartsAndGraphs.GetChartDateTimeIntervalMonthlyDefault(endDate.AddDays(-30), endDate);

                    Bitmap trendChart = ChartsAndGraphs.GetBackupLineChartBiggerLines10xThickMMMyyXAxisInterval30Days(reportStyle, dateInterval, trendsDictionary, IL8NHelper._getstring(category, "S276", "Alerts by Day (Past 30 Days)"), new ChartSettings(reportStyle.GetAlphaValue()), false, false);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(trendChart, 640, 420, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                    trendChart.Dispose();
                }

                // Print out the top 20 recent alerts
                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                // The helper is passed a limit of 20 and the style, and builds the table from the
                // same alert dictionaries used for the charts.
                var alertsTable = MicrosoftCloudReportHelperNA.GetRecentAlertsTable(doc, devicesDictionary, alertNameDictionary, alertTime, alertUserDictionary, alertSeverity, 20, reportStyle);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, alertsTable, IL8NHelper._getstring(category, "S277", "Recent Alerts table is not available."));

                // Trims trailing page breaks or empty lines so the document does not end on a
                // blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Logs and swallows the error, so callers see no exception, and the culture
                // restore below still runs.
                ReportLogger.Log("Error generating document: " + e);
            }

            // restore the current culture to what it was before we screwed it up
            Thread.CurrentThread.CurrentCulture = priorCulture;
        }

        /// <summary>
        /// Writes five linked entries in the same order and with the same string keys as the AddH1
        /// calls in GenerateAssessmentDocument. A new section there needs a matching entry here
        /// with the same number and text.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            int tab1count = 1;

            // table of contents Create 
            AddBookmarkHyperlink(doc, "", NumDots(tab1count) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
            tab1count++;

            AddBookmarkHyperlink(doc, "", NumDots(tab1count) + IL8NHelper._getstring(category, "S259", "Current Secure Score"), 0);
            tab1count++;

            AddBookmarkHyperlink(doc, "", NumDots(tab1count) + IL8NHelper._getstring(category, "S262", "Secure Score Trend"), 0);
            tab1count++;

            AddBookmarkHyperlink(doc, "", NumDots(tab1count) + IL8NHelper._getstring(category, "S266", "Control Scores"), 0);
            tab1count++;

            AddBookmarkHyperlink(doc, "", NumDots(tab1count) + IL8NHelper._getstring(category, "S269", "Alert Analysis"), 0);

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Each level is checked on its own and a value of 0 is kept: NumDots(2) gives "2 - ",
        /// NumDots(3, 1) gives "3.1 - ", NumDots(3, 0, 4) gives "3.0.4 - ", and NumDots(3, -1, 2)
        /// gives "3.2 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string ret = "" + count;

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
        /// Bookmark first, then the paragraph, so a link built from the same text lands on it.
        /// </summary>
        public static void AddParaBoldItalicsBM(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParaBoldItalics(doc, text);
        }

        public static void AddParaBoldItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, true, false);
        }

        /// <summary>
        /// Adds the bookmark ahead of the Heading 1 paragraph, with its id derived from the exact
        /// heading text that TableOfContents links to.
        /// </summary>
        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddH1Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Applies the "Heading 3" style, the same one AddBlueTitle uses, but also adds a bookmark.
        /// </summary>
        public static void AddH2(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Two runs in one paragraph: the first bold, the second in default formatting.
        /// </summary>
        public static void AddParaBoldNormal(Independentsoft.Office.Word.WordDocument doc, string boldtext, string normaltext)
        {
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run(boldtext);
            run1.Bold = Independentsoft.Office.ExtendedBoolean.True;
            para.Add(run1);
            // Create new <w:r> element and append it to the paragraph.
            para.Add(new Independentsoft.Office.Word.Run(normaltext));
            doc.Body.Add(para);
        }

        public static void AddParaBoldNormalReturn(Independentsoft.Office.Word.WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Bookmarks the text, then appends the shaded bold paragraph from CreateBorderParagraph.
        /// </summary>
        public static void AddBorderParagraph(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Only delegates to AddBorderParagraph; no empty paragraph is added either way.
        /// </summary>
        public static void AddBorderParagraphNoReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// The last argument 360 matches the left indent that AddPara25Bullet sets directly;
        /// AddPara50 and AddPara100 pass 720 and 1440.
        /// </summary>
        public static void AddPara25(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Indentation.Left is in twentieths of a point, so 360 is a quarter inch; the bullet run
        /// comes before the text run in the same paragraph.
        /// </summary>
        public static void AddPara25Bullet(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            para.Indentation = new Independentsoft.Office.Word.Indentation();
            para.Indentation.Left = 360;
            para.Add(OfficeWordAPIUtil.GetBulletRun());
            para.Add(new Independentsoft.Office.Word.Run(text));
            doc.Body.Add(para);
        }

        public static void AddPara25Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Each string becomes its own indented paragraph followed by an empty one; an empty list
        /// adds nothing.
        /// </summary>
        public static void AddPara25s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara25Return(doc, str);
            }
        }

        public static void AddPara25sBullet(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara25BulletReturn(doc, str);
            }
        }

        public static void AddPara50(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 720);
        }

        public static void AddPara50Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara50s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara50Return(doc, str);
            }
        }

        public static void AddPara100(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false, 1440);
        }

        public static void AddPara100Return(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara100s(Independentsoft.Office.Word.WordDocument doc, List<string> text)
        {
            foreach (string str in text)
            {
                AddPara100Return(doc, str);
            }
        }

        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
        }

        /// <summary>
        /// Same call as AddPara, then an empty paragraph for spacing.
        /// </summary>
        public static void AddParaReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, true, false);
        }

        /// <summary>
        /// Uses AddParagraphRed with the same flag pattern as AddParaBold; AddParaRedBoldUnderline
        /// below also sets the last flag.
        /// </summary>
        public static void AddParaRedBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaBold(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, false);
        }

        public static void AddParaRedBoldUnderline(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, true, false, true);
        }

        public static void AddParaUnderline(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Left, false, false, true);
        }

        public static void AddParaUnderlineReturn(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Styled text with no bookmark, so no table-of-contents link can target it.
        /// </summary>
        public static void AddBlueTitle(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddLightBlueTitle(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the given run in place and returns it for chaining. The color assigned is the
        /// shared static redRunContentColor object.
        /// </summary>
        public static Independentsoft.Office.Word.Run RedBoldOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = Independentsoft.Office.ExtendedBoolean.True;

            return theRun;
        }

        /// <summary>
        /// Changes the given run in place and returns it, assigning the shared static
        /// singleUnderline object.
        /// </summary>
        public static Independentsoft.Office.Word.Run UnderlineOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Underline = singleUnderline;

            return theRun;
        }

        /// <summary>
        /// Builds a bold, recolored paragraph with a clear shading pattern on an RGB (255, 242,
        /// 204) background. Spacing of 120 before and 240 after is in twentieths of a point, so 6
        /// pt and 12 pt.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph CreateBorderParagraph(string text)
        {
            Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run(text);
            run1.Bold = Independentsoft.Office.ExtendedBoolean.True;
            para.Add(run1);

            // change color of paragraph is
            OfficeWordAPIUtil.ChangeParagraphTextColor(para, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));

            Independentsoft.Office.Word.ShadingPattern pattern = Independentsoft.Office.Word.ShadingPattern.Clear;
            Independentsoft.Office.Word.Shading shading1 = new Independentsoft.Office.Word.Shading(pattern);
            shading1.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));

            // create actual shading
            para.Shading = shading1;
            para.Spacing = new Independentsoft.Office.Word.Spacing();
            para.Spacing.Before = 120;
            para.Spacing.After = 240;

            return para;
        }

        /// <summary>
        /// The bookmark id comes from hyperlinkText alone, including any NumDots prefix, so the
        /// link resolves only if a heading was bookmarked from identical text.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string id = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Uses the same id derivation as AddBookmarkHyperlink, and passes null for the two
        /// remaining arguments.
        /// </summary>
        public static void AddBM(Independentsoft.Office.Word.WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
        }
    }
}
