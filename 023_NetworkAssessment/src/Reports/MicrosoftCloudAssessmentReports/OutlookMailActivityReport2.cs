/*
 * Builds a landscape Word report of Outlook mail activity from CloudData and writes it to a
 * stream, or returns it as a byte array. GenerateAssessmentDocument sets the thread culture from
 * the data and lays out the cover, table of contents and overview. It then asks
 * MicrosoftCloudReportHelperNA for per-day and per-user mail counts over 7, 30, 90 and 180-day
 * windows and turns them into display strings. Those strings fill a comparison table and, for each
 * window, a four-value summary table followed by charts from ReportModernUtil. Headings, bookmarks
 * and table-of-contents links all take their numbers from NumDots, and TableOfContents must
 * produce the same numbered text as the body, because both sides derive bookmark ids from that
 * text.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// All members are static. Per-call state lives in an OutlookMailActivityReportVariables
    /// instance rather than in the class, apart from the shared static run and format objects at
    /// the bottom.
    /// </summary>
    public class OutlookMailActivityReport2
    {
        /// <summary>
        /// Localization category for every IL8NHelper lookup in this report, and it is also passed
        /// to the chart helper. Each lookup pairs this category with a key such as S328 and a
        /// default English text.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Per-call holder that GenerateAssessmentDocumentBytes creates fresh, so the style and
        /// template of one render are not held in class-level state.
        /// </summary>
        public class OutlookMailActivityReportVariables
        {
            /// <summary>
            /// Set at the start of each render to the style argument. Properties written through it
            /// in this file, such as IsLandscape and HeaderPadding, show up on that argument
            /// afterwards.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Optional custom template supplied by the caller. It stays null when none was given.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Renders the report into a MemoryStream and returns its contents.
        /// GenerateAssessmentDocument logs and swallows its own errors, so a failure before the
        /// save returns a zero-length array rather than throwing. An empty result is therefore the
        /// only sign that rendering failed.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A new variables object for each call. Only the template is set here; the style is
            // attached inside GenerateAssessmentDocument.
            OutlookMailActivityReportVariables outlookMailActivityReportVariables = new OutlookMailActivityReportVariables();
            outlookMailActivityReportVariables.customReportTemplate = passedCustomReportTemplate;

            byte[] buffer;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // This call returns normally even when no document was written, because every
                // exception is caught inside it.
                GenerateAssessmentDocument(theme, reportStyle, ms, data, currentSurveys, outlookMailActivityReportVariables);
                // ToArray copies whatever Save wrote to the stream, which is nothing when
                // generation stopped before the save.
                buffer = ms.ToArray();
            }
            return buffer;
        }

        /// <summary>
        /// Writes the whole document to outStream. Order matters: the culture is set before any
        /// number is formatted, headers and footers before the cover table, and the table of
        /// contents before the numbered sections whose bookmarks it links to. Every exception
        /// inside the outer try is caught and logged, and the thread culture is put back afterwards
        /// in both cases.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, OutlookMailActivityReportVariables outlookMailActivityReportVariables)
        {
            // Saved here so the caller's culture can be restored at the end. The report switches
            // the culture for the whole render.
            System.Globalization.CultureInfo Current = System.Threading.Thread.CurrentThread.CurrentCulture;

            // This assignment sits outside the try, so a null variables object throws to the
            // caller instead of being logged.
            outlookMailActivityReportVariables._reportStyle = reportStyle;

            try
            {
                // A null or empty culture name falls back to en-US; otherwise the stored name is
                // used. An unknown name throws CultureNotFoundException, which the outer catch
                // logs, and no document is produced. The culture chosen here drives the n0 digit
                // grouping of every count below; for example, 12345 prints as 12,345 under en-US.
                if (String.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // These write to the caller's style object, so landscape mode and the header
                // padding of 80 stay set on it after this method returns.
                outlookMailActivityReportVariables._reportStyle.IsLandscape = true;
                outlookMailActivityReportVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil offHelper = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsHelper = new ChartsAndGraphs(theme);

                WordDocument document = new Independentsoft.Office.Word.WordDocument();
                // The margins come from OfficeWordAPIUtil. The page size comes from the style,
                // which was just switched to landscape.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;

                // One section holds the whole body, so every page shares these margins and the
                // landscape size.
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = outlookMailActivityReportVariables._reportStyle.GetLandscapePageSize();
                document.Body.Section = section;

                document.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The report name and header text are looked up twice under the same keys. The
                // first pair feeds the page headers and footers, and the second pair becomes the
                // style's ReportName list.
                string reportName = IL8NHelper._getstring(category, "S328", "Outlook Mail Activity Report");
                string header = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string reportNameTemplate = IL8NHelper._getstring(category, "S328", "Outlook Mail Activity Report");
                string headerTemplate = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // The modern path also receives the style, the theme and an empty trailing string;
                // the legacy path needs only the two titles.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    outlookMailActivityReportVariables._reportStyle.SetHeadersAndFootersReportModernization(document, reportName, header, reportStyle, theme, "");
                else
                    outlookMailActivityReportVariables._reportStyle.SetHeadersAndFooters(document, reportName, header);

                // The list holds the header first, then the report name. It is set after the
                // headers and footers and before AddCoverTable runs on the same style object.
                outlookMailActivityReportVariables._reportStyle.ReportName = new List<string> { headerTemplate, reportNameTemplate };

                // The cover table comes first, and a page break then separates it from the table
                // of contents.
                outlookMailActivityReportVariables._reportStyle.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);

                // The table of contents is added before any section exists. Its links point to
                // bookmark ids that the numbered headings below create later, so both places must
                // build identical heading text.
                TableOfContents(document, data);

                // count numbers the top-level sections. Section 1 is the overview, and sections 2
                // to 9 cover the four windows with two sections each: an activity summary and its
                // most active users.
                int count = 1;
                // AddPageBreakH1 bookmarks the full text, such as "1 - Overview" in the current
                // language, and then writes that text as the heading.
                AddPageBreakH1(document, NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview"));

                count++;

                // The overview text is separated by empty paragraphs; two more follow it before
                // the comparison table.
                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S331", "This report is designed to aid in the understanding of overall trends in mail usage as well as identifying active users. The reports can also be used to detect unusual spikes in usage that may warrant further investigation."));
                AddEmptyPara(document);
                AddPara(document, IL8NHelper._getstring(category, "S332", "The trends are grouped in 7, 30, 90, and 180-day windows allowing comparison of trends over time."));


                AddEmptyPara(document);
                AddEmptyPara(document);


                // Per-day totals keyed by date for the 7-day window, filled by the helper through
                // ref. The helper's parameter order is sent, received, read, which differs from
                // the order these lists are declared in.
                List<KeyValuePair<DateTime, long>> thirtyDaysSentOutlook = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReadOutlook = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReceivedOutlook = new List<KeyValuePair<DateTime, long>>();

                // These helper calls sit outside the per-window try blocks below. An exception
                // here therefore aborts the whole report and is logged by the outer catch, instead
                // of affecting only one window.
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, 7, ref thirtyDaysSentOutlook, ref thirtyDaysReceivedOutlook, ref thirtyDaysReadOutlook);

                // Per-user totals keyed by a string for the same window. The helper fills the
                // sent, read, received and unread lists in that parameter order.
                List<KeyValuePair<string, long>> countsUDSentOutlook = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReadOutlook = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReceivedOutlook = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDUnReadOutlook = new List<KeyValuePair<string, long>>();


                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, 7, ref countsUDSentOutlook, ref countsUDReadOutlook, ref countsUDReceivedOutlook, ref countsUDUnReadOutlook);

                //30 day

                List<KeyValuePair<DateTime, long>> thirtyDaysSentOutlook30 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReadOutlook30 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReceivedOutlook30 = new List<KeyValuePair<DateTime, long>>();

                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, 30, ref thirtyDaysSentOutlook30, ref thirtyDaysReceivedOutlook30, ref thirtyDaysReadOutlook30);

                List<KeyValuePair<string, long>> countsUDSentOutlook30 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReadOutlook30 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReceivedOutlook30 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDUnReadOutlook30 = new List<KeyValuePair<string, long>>();


                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, 30, ref countsUDSentOutlook30, ref countsUDReadOutlook30, ref countsUDReceivedOutlook30, ref countsUDUnReadOutlook30);

                //90 day

                List<KeyValuePair<DateTime, long>> thirtyDaysSentOutlook90 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReadOutlook90 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReceivedOutlook90 = new List<KeyValuePair<DateTime, long>>();

                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, 90, ref thirtyDaysSentOutlook90, ref thirtyDaysReceivedOutlook90, ref thirtyDaysReadOutlook90);

                List<KeyValuePair<string, long>> countsUDSentOutlook90 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReadOutlook90 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReceivedOutlook90 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDUnReadOutlook90 = new List<KeyValuePair<string, long>>();


                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, 90, ref countsUDSentOutlook90, ref countsUDReadOutlook90, ref countsUDReceivedOutlook90, ref countsUDUnReadOutlook90);

                //180 day

                List<KeyValuePair<DateTime, long>> thirtyDaysSentOutlook180 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReadOutlook180 = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> thirtyDaysReceivedOutlook180 = new List<KeyValuePair<DateTime, long>>();

                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, 180, ref thirtyDaysSentOutlook180, ref thirtyDaysReceivedOutlook180, ref thirtyDaysReadOutlook180);

                List<KeyValuePair<string, long>> countsUDSentOutlook180 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReadOutlook180 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDReceivedOutlook180 = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> countsUDUnReadOutlook180 = new List<KeyValuePair<string, long>>();


                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, 180, ref countsUDSentOutlook180, ref countsUDReadOutlook180, ref countsUDReceivedOutlook180, ref countsUDUnReadOutlook180);

                // Display defaults for each window. Counts start as N/A, and the percentage and
                // as-of strings start empty. If a window's calculation throws, that window still
                // renders with N/A and no suffix, and its discrepancy flag stays false.
                var test7EmailsSentCount = "N/A";
                var testFormatted7EmailsSentCount = "N/A";
                var topTenUsersHaveMoreSentEmailsThanReported7Days = false;
                var topTenUsersHaveMoreSentEmail7DString = "";
                var test7EmailsReceivedCount = "N/A";
                var testFormatted7EmailsReceivedCount = "N/A";
                var test7EmailsReadCount = "";
                var test7EmailsSentCountastOfString = "";
                var test7EmailsSentCountAsOfString23 = "";
                var test7EmailsReceivedCountastOfString = "";
                var test7EmailsReadCountToAsOfString23 = "";

                var test30EmailsSentCount = "N/A";
                var testFormatted30EmailsSentCount = "N/A";
                var topTenUsersHaveMoreSentEmailsThanReported30Days = false;
                var topTenUsersHaveMoreSentEmail30DString = "";
                var test30EmailsReceivedCount = "N/A";
                var testFormatted30EmailsReceivedCount = "N/A";
                var test30EmailsReadCount = "";
                var test30EmailsSentCounttAsOfString = "";
                var test30EmailsSentCountAsOfString23 = "";
                var test30EmailsReceivedCountAsOfString = "";
                var test30EmailsReadCountToAsOfString23 = "";

                var test90EmailsSentCount = "N/A";
                var testFormatted90EmailsSentCount = "N/A";
                var topTenUsersHaveMoreSentEmailsThanReported90Days = false;
                var topTenUsersHaveMoreSentEmail90DString = "";
                var test90EmailsReceivedCount = "N/A";
                var testFormatted90EmailsReceivedCount = "N/A";
                var test90EmailsReadCount = "";
                var test90EmailsSentCounttAsOfString = "";
                var test90EmailsSentCountAsOfString23 = "";
                var test90EmailsReceivedCountAsOfString = "";
                var test90EmailsReadCountToAsOfString23 = "";

                var test180EmailsSentCount = "N/A";
                var testFormatted180EmailsSentCount = "N/A";
                var topTenUsersHaveMoreSentEmailsThanReported180Days = false;
                var topTenUsersHaveMoreSentEmail180DString = "";
                var test180EmailsReceivedCount = "N/A";
                var testFormatted180EmailsReceivedCount = "N/A";
                var test180EmailsReadCount = "";
                var test180EmailsSentCounttAsOfString = "";
                var test180EmailsSentCountAsOfString23 = "";
                var test180EmailsReceivedCountAsOfString = "";
                var test180EmailsReadCountToAsOfString23 = "";

                // Each window is computed in its own try, so a failing window leaves only its own
                // strings at their defaults. The caught exception is discarded without being
                // logged.
                try
                {
                    // Total mail sent over the window, taken from the per-day list.
                    long thirtyDaysSentUDCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysSentOutlook);
                    // Sent count of the top ten users, taken from the per-user list. It comes from
                    // a different list than the total above, so the code compares the two rather
                    // than assuming the top-ten figure is smaller.
                    long thirtyDaysTop10SentOutlookUDCount = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(countsUDSentOutlook);

                    // Top-ten share of sent mail as a percentage. It stays 0 when nothing was
                    // sent, which avoids dividing by zero. Example: 250 of 1,000 gives 25.
                    decimal thirtyDaysSentPerTen = 0;
                    if (thirtyDaysSentUDCount > 0)
                        thirtyDaysSentPerTen = ((decimal)thirtyDaysTop10SentOutlookUDCount / (decimal)thirtyDaysSentUDCount) * 100;

                    // thirtyDaysReadUDCount is the received total and thirtyDaysReadUDCount2 is
                    // the read total. The percentage below is read over received; for example, 600
                    // read of 800 received gives 75.
                    long thirtyDaysReadUDCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReceivedOutlook);
                    long thirtyDaysReadUDCount2 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReadOutlook);

                    decimal thirtyDaysReadPerTen = 0;
                    if (thirtyDaysReadUDCount > 0)
                        thirtyDaysReadPerTen = ((decimal)thirtyDaysReadUDCount2 / (decimal)thirtyDaysReadUDCount) * 100;

                    // This is true when the top-ten figure exceeds the overall total. It triggers
                    // the discrepancy note under the comparison table and is passed to this
                    // window's chart helper.
                    topTenUsersHaveMoreSentEmailsThanReported7Days = thirtyDaysSentUDCount < thirtyDaysTop10SentOutlookUDCount;

                    // n0 formats with group separators and no decimals in the current thread
                    // culture; for example, 1234567 becomes 1,234,567 under en-US.
                    test7EmailsSentCount = String.Format("{0:n0}", thirtyDaysSentUDCount);
                    testFormatted7EmailsSentCount = String.Format("{0:n0}", thirtyDaysTop10SentOutlookUDCount);
                    // The percentage is rounded to a whole number, so 24.6 prints as (25%).
                    topTenUsersHaveMoreSentEmail7DString = "(" + String.Format("{0:n0}", thirtyDaysSentPerTen) + "%)";
                    // Values below 1 show as (<1%) instead of the rounded number, so 0.6 does not
                    // print as (1%) and 0.2 does not print as (0%). This branch also catches the 0
                    // left when nothing was sent.
                    if (thirtyDaysSentPerTen < 1)
                    {
                        topTenUsersHaveMoreSentEmail7DString = "(<1%)";
                    }

                    // Checked last, so it overrides the (<1%) case. When nothing was sent, or the
                    // top-ten figure is larger than the total, the suffix becomes empty rather
                    // than a zero share or a share above 100 percent.
                    if (thirtyDaysSentUDCount == 0 || thirtyDaysSentUDCount < thirtyDaysTop10SentOutlookUDCount)
                        topTenUsersHaveMoreSentEmail7DString = "";

                    // testFormatted7EmailsReceivedCount holds the read total. That total is shown
                    // in the Total Emails Read row, not in the received row.
                    test7EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount);
                    testFormatted7EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount2);
                    // The read share is rounded the same way; for example, 75 prints as (75%).
                    test7EmailsReadCount = "(" + String.Format("{0:n0}", thirtyDaysReadPerTen) + "%)";
                    if (thirtyDaysReadPerTen < 1)
                    {
                        test7EmailsReadCount = "(<1%)";
                    }

                    // The same blanking rule applies to the read share: there is no suffix when
                    // nothing was received or when more mail was read than received.
                    if (thirtyDaysReadUDCount == 0 || thirtyDaysReadUDCount < thirtyDaysReadUDCount2)
                        test7EmailsReadCount = "";

                    // The as-of text is built from each per-day list. The sent text is stored
                    // twice, once for each of the two sent-related cells of the 7-day summary
                    // table.
                    test7EmailsSentCountastOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook);
                    test7EmailsSentCountAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook);
                    test7EmailsReceivedCountastOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReceivedOutlook);
                    test7EmailsReadCountToAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReadOutlook);
                }
                catch (Exception ex)
                {


                }

                // 30 days

                try
                {
                    // The steps and rules match the 7-day block, applied to the 30-day lists and
                    // strings.
                    long thirtyDaysSentUDCount30 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysSentOutlook30);
                    long thirtyDaysTop10SentOutlookUDCount30 = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(countsUDSentOutlook30);

                    decimal thirtyDaysSentPerTen30 = 0;
                    if (thirtyDaysSentUDCount30 > 0)
                        thirtyDaysSentPerTen30 = ((decimal)thirtyDaysTop10SentOutlookUDCount30 / (decimal)thirtyDaysSentUDCount30) * 100;

                    long thirtyDaysReadUDCount30 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReceivedOutlook30);
                    long thirtyDaysReadUDCount230 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReadOutlook30);

                    decimal thirtyDaysReadPerTen30 = 0;
                    if (thirtyDaysReadUDCount30 > 0)
                        thirtyDaysReadPerTen30 = ((decimal)thirtyDaysReadUDCount230 / (decimal)thirtyDaysReadUDCount30) * 100;

                    // For 30 days, this flag reflects only whether the top-ten figure exceeds the
                    // total, as in the other windows.
                    topTenUsersHaveMoreSentEmailsThanReported30Days = thirtyDaysSentUDCount30 < thirtyDaysTop10SentOutlookUDCount30;

                    test30EmailsSentCount = String.Format("{0:n0}", thirtyDaysSentUDCount30);
                    testFormatted30EmailsSentCount = String.Format("{0:n0}", thirtyDaysTop10SentOutlookUDCount30);
                    topTenUsersHaveMoreSentEmail30DString = "(" + String.Format("{0:n0}", thirtyDaysSentPerTen30) + "%)";
                    if (thirtyDaysSentPerTen30 < 1)
                    {
                        topTenUsersHaveMoreSentEmail30DString = "(<1%)";
                    }

                    // Same suffix blanking as for 7 days: a zero total or an oversized top-ten
                    // figure empties the percentage.
                    if (thirtyDaysSentUDCount30 == 0 || thirtyDaysSentUDCount30 < thirtyDaysTop10SentOutlookUDCount30)
                        topTenUsersHaveMoreSentEmail30DString = "";

                    test30EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount30);
                    testFormatted30EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount230);
                    test30EmailsReadCount = "(" + String.Format("{0:n0}", thirtyDaysReadPerTen30) + "%)";
                    if (thirtyDaysReadPerTen30 < 1)
                    {
                        test30EmailsReadCount = "(<1%)";
                    }

                    if (thirtyDaysReadUDCount30 == 0 || thirtyDaysReadUDCount30 < thirtyDaysReadUDCount230)
                        test30EmailsReadCount = "";

                    test30EmailsSentCounttAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook30);
                    test30EmailsSentCountAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook30);
                    test30EmailsReceivedCountAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReceivedOutlook30);
                    test30EmailsReadCountToAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReadOutlook30);
                }
                catch (Exception ex)
                {


                }

                // 90 day


                try
                {
                    // The 90-day block repeats the same computation on the 90-day lists. A failure
                    // here leaves only the 90-day column at its defaults.
                    long thirtyDaysSentUDCount90 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysSentOutlook90);
                    long thirtyDaysTop10SentOutlookUDCount90 = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(countsUDSentOutlook90);

                    decimal thirtyDaysSentPerTen90 = 0;
                    if (thirtyDaysSentUDCount90 > 0)
                        thirtyDaysSentPerTen90 = ((decimal)thirtyDaysTop10SentOutlookUDCount90 / (decimal)thirtyDaysSentUDCount90) * 100;

                    long thirtyDaysReadUDCount90 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReceivedOutlook90);
                    long thirtyDaysReadUDCount290 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReadOutlook90);

                    decimal thirtyDaysReadPerTen90 = 0;
                    if (thirtyDaysReadUDCount90 > 0)
                        thirtyDaysReadPerTen90 = ((decimal)thirtyDaysReadUDCount290 / (decimal)thirtyDaysReadUDCount90) * 100;

                    // Feeds the shared discrepancy note and the 90-day charts.
                    topTenUsersHaveMoreSentEmailsThanReported90Days = thirtyDaysSentUDCount90 < thirtyDaysTop10SentOutlookUDCount90;

                    test90EmailsSentCount = String.Format("{0:n0}", thirtyDaysSentUDCount90);
                    testFormatted90EmailsSentCount = String.Format("{0:n0}", thirtyDaysTop10SentOutlookUDCount90);
                    topTenUsersHaveMoreSentEmail90DString = "(" + String.Format("{0:n0}", thirtyDaysSentPerTen90) + "%)";
                    if (thirtyDaysSentPerTen90 < 1)
                    {
                        topTenUsersHaveMoreSentEmail90DString = "(<1%)";
                    }

                    if (thirtyDaysSentUDCount90 == 0 || thirtyDaysSentUDCount90 < thirtyDaysTop10SentOutlookUDCount90)
                        topTenUsersHaveMoreSentEmail90DString = "";

                    test90EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount90);
                    testFormatted90EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount290);
                    test90EmailsReadCount = "(" + String.Format("{0:n0}", thirtyDaysReadPerTen90) + "%)";
                    if (thirtyDaysReadPerTen90 < 1)
                    {
                        test90EmailsReadCount = "(<1%)";
                    }

                    if (thirtyDaysReadUDCount90 == 0 || thirtyDaysReadUDCount90 < thirtyDaysReadUDCount290)
                        test90EmailsReadCount = "";

                    test90EmailsSentCounttAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook90);
                    test90EmailsSentCountAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook90);
                    test90EmailsReceivedCountAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReceivedOutlook90);
                    test90EmailsReadCountToAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReadOutlook90);
                }
                catch (Exception ex)
                {


                }

                // 180 days

                try
                {
                    // The 180-day block follows the same pattern on the 180-day lists.
                    long thirtyDaysSentUDCount180 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysSentOutlook180);
                    long thirtyDaysTop10SentOutlookUDCount180 = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(countsUDSentOutlook180);

                    decimal thirtyDaysSentPerTen180 = 0;
                    if (thirtyDaysSentUDCount180 > 0)
                        thirtyDaysSentPerTen180 = ((decimal)thirtyDaysTop10SentOutlookUDCount180 / (decimal)thirtyDaysSentUDCount180) * 100;

                    long thirtyDaysReadUDCount180 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReceivedOutlook180);
                    long thirtyDaysReadUDCount2180 = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(thirtyDaysReadOutlook180);

                    decimal thirtyDaysReadPerTen180 = 0;
                    if (thirtyDaysReadUDCount180 > 0)
                        thirtyDaysReadPerTen180 = ((decimal)thirtyDaysReadUDCount2180 / (decimal)thirtyDaysReadUDCount180) * 100;

                    // Feeds the shared discrepancy note and the 180-day charts.
                    topTenUsersHaveMoreSentEmailsThanReported180Days = thirtyDaysSentUDCount180 < thirtyDaysTop10SentOutlookUDCount180;

                    test180EmailsSentCount = String.Format("{0:n0}", thirtyDaysSentUDCount180);
                    testFormatted180EmailsSentCount = String.Format("{0:n0}", thirtyDaysTop10SentOutlookUDCount180);
                    topTenUsersHaveMoreSentEmail180DString = "(" + String.Format("{0:n0}", thirtyDaysSentPerTen180) + "%)";
                    if (thirtyDaysSentPerTen180 < 1)
                    {
                        topTenUsersHaveMoreSentEmail180DString = "(<1%)";
                    }

                    if (thirtyDaysSentUDCount180 == 0 || thirtyDaysSentUDCount180 < thirtyDaysTop10SentOutlookUDCount180)
                        topTenUsersHaveMoreSentEmail180DString = "";

                    test180EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount180);
                    testFormatted180EmailsReceivedCount = String.Format("{0:n0}", thirtyDaysReadUDCount2180);
                    test180EmailsReadCount = "(" + String.Format("{0:n0}", thirtyDaysReadPerTen180) + "%)";
                    if (thirtyDaysReadPerTen180 < 1)
                    {
                        test180EmailsReadCount = "(<1%)";
                    }

                    if (thirtyDaysReadUDCount180 == 0 || thirtyDaysReadUDCount180 < thirtyDaysReadUDCount2180)
                        test180EmailsReadCount = "";

                    test180EmailsSentCounttAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook180);
                    test180EmailsSentCountAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysSentOutlook180);
                    test180EmailsReceivedCountAsOfString = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReceivedOutlook180);
                    test180EmailsReadCountToAsOfString23 = MicrosoftCloudReportHelperNA.GetOutlookEmailsAsOfLastDateString(thirtyDaysReadOutlook180);
                }
                catch (Exception ex)
                {
                }

                // Created up front for the modern path. The legacy path replaces this table
                // entirely further down.
                Table t7 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

                List<KeyValuePair<string, int>> widths = null;
                Paragraph[] headerPara = null;
                // Column widths: a label column of 28 and four window columns of 18, which sum to
                // 100. The modern header uses this array, and the legacy widths list repeats the
                // same numbers next to the header text.
                int[] headerWidths = new int[] { 28, 18, 18, 18, 18 };

                // The modern path writes the header row into t7 now. The legacy path only records
                // the header text with widths for the table builder below, so widths stays null on
                // the modern path.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    headerPara = new Paragraph[5];
                    headerPara[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                    headerPara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S333", "Past 7-Days"), HorizontalAlignmentType.Left, true, false, false);
                    headerPara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S334", "Past 30-Days"), HorizontalAlignmentType.Left, true, false, false);
                    headerPara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S335", "Past 90-Days"), HorizontalAlignmentType.Left, true, false, false);
                    headerPara[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S336", "Past 180-Days"), HorizontalAlignmentType.Left, true, false, false);

                    // The header row gets bold, left-aligned labels, with an empty first cell
                    // above the row labels.
                    ReportModernUtil.CreateHeaderRowReportModernization(headerPara, headerWidths, "", t7, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                else
                {
                    widths = new List<KeyValuePair<string, int>>
                        {
                            new KeyValuePair<string, int>("", 28),
                            new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S333", "Past 7-Days"), 18),
                            new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S334", "Past 30-Days"), 18),
                            new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S335", "Past 90-Days"), 18),
                            new KeyValuePair<string, int>(IL8NHelper._getstring(category, "S336", "Past 180-Days"), 18)
                        };
                }

                // Four rows, each made of a label followed by the 7, 30, 90 and 180-day values, in
                // the same order as the header columns.
                List<List<string>> rows = new List<List<string>>();
                List<string> newRow = new List<string>();
                newRow.Add(IL8NHelper._getstring(category, "S337", "Total Emails Sent"));
                newRow.Add(test7EmailsSentCount);
                newRow.Add(test30EmailsSentCount);
                newRow.Add(test90EmailsSentCount);
                newRow.Add(test180EmailsSentCount);
                rows.Add(newRow);

                List<string> newRow2 = new List<string>();
                newRow2.Add(IL8NHelper._getstring(category, "S338", "Emails Sent by Top 10 Users (% of Sent)"));
                // Each cell joins the top-ten count and its percentage suffix with a space. When
                // the suffix is empty, the cell ends with a trailing space.
                newRow2.Add(testFormatted7EmailsSentCount + " " + topTenUsersHaveMoreSentEmail7DString);
                newRow2.Add(testFormatted30EmailsSentCount + " " + topTenUsersHaveMoreSentEmail30DString);
                newRow2.Add(testFormatted90EmailsSentCount + " " + topTenUsersHaveMoreSentEmail90DString);
                newRow2.Add(testFormatted180EmailsSentCount + " " + topTenUsersHaveMoreSentEmail180DString);
                rows.Add(newRow2);

                List<string> newRow3 = new List<string>();
                newRow3.Add(IL8NHelper._getstring(category, "S339", "Total Emails Received"));
                newRow3.Add(test7EmailsReceivedCount);
                newRow3.Add(test30EmailsReceivedCount);
                newRow3.Add(test90EmailsReceivedCount);
                newRow3.Add(test180EmailsReceivedCount);
                rows.Add(newRow3);

                List<string> newRow4 = new List<string>();
                // This row shows the read total together with the read-over-received percentage.
                newRow4.Add(IL8NHelper._getstring(category, "S340", "Total Emails Read (% of Received)"));
                newRow4.Add(testFormatted7EmailsReceivedCount + " " + test7EmailsReadCount);
                newRow4.Add(testFormatted30EmailsReceivedCount + " " + test30EmailsReadCount);
                newRow4.Add(testFormatted90EmailsReceivedCount + " " + test90EmailsReadCount);
                newRow4.Add(testFormatted180EmailsReceivedCount + " " + test180EmailsReadCount);
                rows.Add(newRow4);

                // The modern path adds every value as a left-aligned, non-bold paragraph in its
                // own cell, one row at a time. The legacy path builds the whole table from widths
                // and rows in a single call.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    foreach (List<string> fRow in rows)
                    {
                        Row newT = new Row();
                        foreach (string col in fRow)
                        {
                            Cell c = new Cell();
                            c.Add(OfficeWordAPIUtil.CreateParagraph(col, HorizontalAlignmentType.Left, false, false, false));
                            newT.Add(c);
                        }
                        ReportModernUtil.AddRowToTableReportModernization(t7, newT, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                    }
                }
                else
                {
                    // The helper builds the table from the header and width pairs and the string
                    // rows, replacing the empty t7 created above.
                    t7 = MicrosoftCloudReportHelperNA.GetFastTableOutlookReportSpecial(widths, rows);
                }

                // The comparison table is placed after the overview text, under the same heading.
                document.Body.Add(t7);

                // The note appears once, centred and under the table, if any window's top-ten sent
                // figure exceeded its total.
                if (topTenUsersHaveMoreSentEmailsThanReported7Days || topTenUsersHaveMoreSentEmailsThanReported30Days || topTenUsersHaveMoreSentEmailsThanReported90Days || topTenUsersHaveMoreSentEmailsThanReported180Days)
                        OfficeWordAPIUtil.AddParagraph(document, IL8NHelper._getstring(category, "S389", "(There may be discrepancies in emails sent counts reported by Microsoft's Outlook User Detail and Outlook Activity Summary Data.)"), HorizontalAlignmentType.Center, false, true, false);

                // count is 2 here, so the heading reads "2 - Outlook Activity Summary (7 Day)".
                // That matches the table-of-contents entry built with the same count.
                AddPageBreakH1(document, NumDots(count) + IL8NHelper._getstring(category, "S444", "Outlook Activity Summary (7 Day)"));

                // The legacy layout adds two spacer paragraphs; the modern layout adds none.
                if (!(OfficeWordAPIUtil.ReportModernizationEnabled)) { AddEmptyPara(document); AddEmptyPara(document); }

                // Four figures in one row. Each cell gets a label, a value and an as-of string,
                // and the two share cells also get their percentage suffix.
                Table table4 = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowFourColTable(IL8NHelper._getstring(category, "S337", "Total Emails Sent"), test7EmailsSentCount, test7EmailsSentCountastOfString
                    , IL8NHelper._getstring(category, "S342", "Emails Sent by Top 10"), testFormatted7EmailsSentCount, topTenUsersHaveMoreSentEmail7DString, test7EmailsSentCountAsOfString23
                    , IL8NHelper._getstring(category, "S339", "Total Emails Received"), test7EmailsReceivedCount, test7EmailsReceivedCountastOfString
                    , IL8NHelper._getstring(category, "S344", "Total Emails Read"), testFormatted7EmailsReceivedCount, test7EmailsReadCount, test7EmailsReadCountToAsOfString23);

                document.Body.Add(table4);

                // Arguments are evaluated left to right. The two Emails Sent and Emails Received
                // bookmark ids use count 2, giving 2.1 and 2.2. Then ++count makes count 3 for the
                // Most Active Users heading, its bookmark and its subsections 3.1 to 3.3. Moving
                // ++count to another argument would shift the numbers and leave table-of-contents
                // links without targets.
                ReportModernUtil.AddOutlookChartsReportModernization(document, outlookMailActivityReportVariables._reportStyle, data, 7, category, topTenUsersHaveMoreSentEmailsThanReported7Days,
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S420", "Emails Sent in Past 7 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S421", "Emails Received in Past 7 Days")),
                    SurveyResults.GetBookmarkId(NumDots(++count) + IL8NHelper._getstring(category, "S422", "Most Active Users (7 Day)")), NumDots(count) + IL8NHelper._getstring(category, "S422", "Most Active Users (7 Day)"),
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S423", "Top 10 Most Active Senders in Past 7 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S424", "Top 10 Most Active Receivers in Past 7 Days")), SurveyResults.GetBookmarkId(NumDots(count, 3) + IL8NHelper._getstring(category, "S425", "Top 10 Least Read in Past 7 Days"))
                    );

                // count steps to 4 for the 30-day summary. The same pattern then gives sections 4
                // and 5, 6 and 7, and finally 8 and 9.
                count++;

                // count is 4: the 30-day summary heading.
                AddPageBreakH1(document, NumDots(count) + IL8NHelper._getstring(category, "S445", "Outlook Activity Summary (30 Day)"));
                if (!(OfficeWordAPIUtil.ReportModernizationEnabled)) { AddEmptyPara(document); AddEmptyPara(document); }

                // Both sent-related cells get the as-of text of the 30-day sent list.
                Table table5 = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowFourColTable(IL8NHelper._getstring(category, "S337", "Total Emails Sent"), test30EmailsSentCount, test30EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S342", "Emails Sent by Top 10"), testFormatted30EmailsSentCount, topTenUsersHaveMoreSentEmail30DString, test30EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S339", "Total Emails Received"), test30EmailsReceivedCount, test30EmailsReceivedCountAsOfString
                    , IL8NHelper._getstring(category, "S344", "Total Emails Read"), testFormatted30EmailsReceivedCount, test30EmailsReadCount, test30EmailsReadCountToAsOfString23);
                document.Body.Add(table5);

                // The bookmark ids here are 4.1 and 4.2, then 5 with 5.1 to 5.3 after ++count.
                ReportModernUtil.AddOutlookChartsReportModernization(document, outlookMailActivityReportVariables._reportStyle, data, 30, category, topTenUsersHaveMoreSentEmailsThanReported30Days,
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S426", "Emails Sent in Past 30 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S427", "Emails Received in Past 30 Days")),
                    SurveyResults.GetBookmarkId(NumDots(++count) + IL8NHelper._getstring(category, "S428", "Most Active Users (30 Day)")), NumDots(count) + IL8NHelper._getstring(category, "S428", "Most Active Users (30 Day)"),
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S429", "Top 10 Most Active Senders in Past 30 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S430", "Top 10 Most Active Receivers in Past 30 Days")), SurveyResults.GetBookmarkId(NumDots(count, 3) + IL8NHelper._getstring(category, "S431", "Top 10 Least Read in Past 30 Days"))
                    );

                count++;

                // count is 6: the 90-day summary heading.
                AddPageBreakH1(document, NumDots(count) + IL8NHelper._getstring(category, "S446", "Outlook Activity Summary (90 Day)"));
                if (!(OfficeWordAPIUtil.ReportModernizationEnabled)) { AddEmptyPara(document); AddEmptyPara(document); }

                Table table6 = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowFourColTable(IL8NHelper._getstring(category, "S337", "Total Emails Sent"), test90EmailsSentCount, test90EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S342", "Emails Sent by Top 10"), testFormatted90EmailsSentCount, topTenUsersHaveMoreSentEmail90DString, test90EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S339", "Total Emails Received"), test90EmailsReceivedCount, test90EmailsReceivedCountAsOfString
                    , IL8NHelper._getstring(category, "S344", "Total Emails Read"), testFormatted90EmailsReceivedCount, test90EmailsReadCount, test90EmailsReadCountToAsOfString23);
                document.Body.Add(table6);

                // The 90-day charts use 6.1 and 6.2, then count becomes 7 with 7.1 to 7.3.
                ReportModernUtil.AddOutlookChartsReportModernization(document, outlookMailActivityReportVariables._reportStyle, data, 90, category, topTenUsersHaveMoreSentEmailsThanReported90Days,
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S432", "Emails Sent in Past 90 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S433", "Emails Received in Past 90 Days")),
                    SurveyResults.GetBookmarkId(NumDots(++count) + IL8NHelper._getstring(category, "S434", "Most Active Users (90 Day)")), NumDots(count) + IL8NHelper._getstring(category, "S434", "Most Active Users (90 Day)"),
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S435", "Top 10 Most Active Senders in Past 90 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S436", "Top 10 Most Active Receivers in Past 90 Days")), SurveyResults.GetBookmarkId(NumDots(count, 3) + IL8NHelper._getstring(category, "S437", "Top 10 Least Read in Past 90 Days"))
                    );

                count++;

                // count is 8: the 180-day summary heading.
                AddPageBreakH1(document, NumDots(count) + IL8NHelper._getstring(category, "S447", "Outlook Activity Summary (180 Day)"));
                if (!(OfficeWordAPIUtil.ReportModernizationEnabled)) { AddEmptyPara(document); AddEmptyPara(document); }

                Table table7 = MicrosoftCloudReportHelperNA.GetSpecialBigOneRowFourColTable(IL8NHelper._getstring(category, "S337", "Total Emails Sent"), test180EmailsSentCount, test180EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S342", "Emails Sent by Top 10"), testFormatted180EmailsSentCount, topTenUsersHaveMoreSentEmail180DString, test180EmailsSentCounttAsOfString
                    , IL8NHelper._getstring(category, "S339", "Total Emails Received"), test180EmailsReceivedCount, test180EmailsReceivedCountAsOfString
                    , IL8NHelper._getstring(category, "S344", "Total Emails Read"), testFormatted180EmailsReceivedCount, test180EmailsReadCount, test180EmailsReadCountToAsOfString23);
                document.Body.Add(table7);

                // The 180-day charts end the document at section 9, and count is not advanced
                // again.
                ReportModernUtil.AddOutlookChartsReportModernization(document, outlookMailActivityReportVariables._reportStyle, data, 180, category, topTenUsersHaveMoreSentEmailsThanReported180Days,
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S438", "Emails Sent in Past 180 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S439", "Emails Received in Past 180 Days")),
                    SurveyResults.GetBookmarkId(NumDots(++count) + IL8NHelper._getstring(category, "S440", "Most Active Users (180 Day)")), NumDots(count) + IL8NHelper._getstring(category, "S440", "Most Active Users (180 Day)"),
                    SurveyResults.GetBookmarkId(NumDots(count, 1) + IL8NHelper._getstring(category, "S441", "Top 10 Most Active Senders in Past 180 Days")), SurveyResults.GetBookmarkId(NumDots(count, 2) + IL8NHelper._getstring(category, "S442", "Top 10 Most Active Receivers in Past 180 Days")), SurveyResults.GetBookmarkId(NumDots(count, 3) + IL8NHelper._getstring(category, "S443", "Top 10 Least Read in Past 180 Days"))
                    );

                // Trailing page breaks or empty paragraphs left by the last section are removed
                // before saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(document);

                // Save is the last step inside the try, so any earlier failure leaves outStream
                // without a document.
                document.Save(outStream);
                
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Callers see a normal return either
                // way, apart from an empty or partial stream.
                ReportLogger.Log("Error generating document: " + ex);
            }

                // This runs after the try/catch, so the caller's culture is restored whether
                // rendering succeeded or failed.
                System.Threading.Thread.CurrentThread.CurrentCulture = Current;
        }



        /// <summary>
        /// Writes the table of contents as links to bookmarks that GenerateAssessmentDocument
        /// creates later. Both branches follow the body's numbering, with the overview as 1 and
        /// sections 2 to 9, and use the same localized keys. Changing a title or number on one side
        /// only would leave a link with no target.
        /// </summary>
        public static void TableOfContents(WordDocument doc, CloudData data)
        {

            // Both branches link to the same ids, built from text such as "2 - title" or "2.1 -
            // title". They differ only in how the entries are displayed.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Modern entries receive the title without its number. The helper is given count
                // separately, and the bookmark id is built from NumDots(count) plus the title.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");

                int count = 1;
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S3", "Overview"), count);
                count++;



                // insCount numbers the subsections within a section and is reset to 1 for each new
                // group.
                int insCount = 1;

                List<KeyValuePair<string, string>> subSectionIdsAndText = new List<KeyValuePair<string, string>>();


                // The id is built first from NumDots(count, insCount), giving "2.1 - Emails Sent
                // in Past 7 Days". The visible text "2.1 Emails Sent in Past 7 Days" then reads
                // insCount and post-increments it, so the next entry gets 2. The second plus is
                // unary and only yields insCount's value for the concatenation.
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S420", "Emails Sent in Past 7 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S420", "Emails Sent in Past 7 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S421", "Emails Received in Past 7 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S421", "Emails Received in Past 7 Days")));
                // The group entry links to "2 - Outlook Activity Summary (7 Day)" and carries its
                // two subsections.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S444", "Outlook Activity Summary (7 Day)"), subSectionIdsAndText, count);

                count++;

                insCount = 1;

                subSectionIdsAndText = new List<KeyValuePair<string, string>>();


                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S423", "Top 10 Most Active Senders in Past 7 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S423", "Top 10 Most Active Senders in Past 7 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S424", "Top 10 Most Active Receivers in Past 7 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S424", "Top 10 Most Active Receivers in Past 7 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S425", "Top 10 Least Read in Past 7 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S425", "Top 10 Least Read in Past 7 Days")));


                // Section 3 with subsections 3.1 to 3.3. These match the ids the chart helper
                // receives after ++count in the main method.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S422", "Most Active Users (7 Day)"), subSectionIdsAndText, count);

                // The next pair is 4 for the 30-day summary and 5 for its most active users.
                count++;
                subSectionIdsAndText = new List<KeyValuePair<string, string>>();

                insCount = 1;
                //30 day

                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S426", "Emails Sent in Past 30 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S426", "Emails Sent in Past 30 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S427", "Emails Received in Past 30 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S427", "Emails Received in Past 30 Days")));
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S445", "Outlook Activity Summary (30 Day)"), subSectionIdsAndText, count);

                count++;

                insCount = 1;

                subSectionIdsAndText = new List<KeyValuePair<string, string>>();

                //30 day

                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S429", "Top 10 Most Active Senders in Past 30 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S429", "Top 10 Most Active Senders in Past 30 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S430", "Top 10 Most Active Receivers in Past 30 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S430", "Top 10 Most Active Receivers in Past 30 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S431", "Top 10 Least Read in Past 30 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S431", "Top 10 Least Read in Past 30 Days")));


                // Section 5 with subsections 5.1 to 5.3.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S428", "Most Active Users (30 Day)"), subSectionIdsAndText, count);

                count++;
                subSectionIdsAndText = new List<KeyValuePair<string, string>>();


                insCount = 1;

                //90 day


                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S432", "Emails Sent in Past 90 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S432", "Emails Sent in Past 90 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S433", "Emails Received in Past 90 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S433", "Emails Received in Past 90 Days")));
                // Section 6 for the 90-day summary, with 6.1 and 6.2.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S446", "Outlook Activity Summary (90 Day)"), subSectionIdsAndText, count);

                count++;

                insCount = 1;

                subSectionIdsAndText = new List<KeyValuePair<string, string>>();

                //90 day

                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S435", "Top 10 Most Active Senders in Past 90 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S435", "Top 10 Most Active Senders in Past 90 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S436", "Top 10 Most Active Receivers in Past 90 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S436", "Top 10 Most Active Receivers in Past 90 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S437", "Top 10 Least Read in Past 90 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S437", "Top 10 Least Read in Past 90 Days")));


                // Section 7 with subsections 7.1 to 7.3.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S434", "Most Active Users (90 Day)"), subSectionIdsAndText, count);

                count++;
                subSectionIdsAndText = new List<KeyValuePair<string, string>>();



                insCount = 1;

                //180 day

                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S438", "Emails Sent in Past 180 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S438", "Emails Sent in Past 180 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S439", "Emails Received in Past 180 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S439", "Emails Received in Past 180 Days")));
                // Section 8 for the 180-day summary, with 8.1 and 8.2.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S447", "Outlook Activity Summary (180 Day)"), subSectionIdsAndText, count);

                count++;

                insCount = 1;

                subSectionIdsAndText = new List<KeyValuePair<string, string>>();

                //180 day

                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S441", "Top 10 Most Active Senders in Past 180 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S441", "Top 10 Most Active Senders in Past 180 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S442", "Top 10 Most Active Receivers in Past 180 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S442", "Top 10 Most Active Receivers in Past 180 Days")));
                subSectionIdsAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(count, insCount) + IL8NHelper._getstring(category, "S443", "Top 10 Least Read in Past 180 Days")), count + "." + +insCount++ + " " + IL8NHelper._getstring(category, "S443", "Top 10 Least Read in Past 180 Days")));

                // Section 9, the last group, with subsections 9.1 to 9.3.
                AddBookmarkHyperlinkReportModern(doc, "", IL8NHelper._getstring(category, "S440", "Most Active Users (180 Day)"), subSectionIdsAndText, count);

                count++;
            }
            else
            {
                // The legacy layout places an empty paragraph between the title and the first
                // entry.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int count = 1;
                // Legacy entries put the number into the link text itself, so the bookmark id
                // comes from exactly the string shown. Here that string is "1 - Overview" at
                // indent 0, matching the heading created by AddPageBreakH1 with count 1.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
                count++;


                int newCount = 1;
                // Top-level entries use indent 0 and subsections use indent 1. newCount++ passes
                // the current value and then advances it, so the two subsections here are 2.1 and
                // 2.2.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S444", "Outlook Activity Summary (7 Day)"), 0);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S420", "Emails Sent in Past 7 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S421", "Emails Received in Past 7 Days"), 1);


                count++;

                newCount = 1;

                // Section 3, whose subsections 3.1 to 3.3 restart newCount at 1.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S422", "Most Active Users (7 Day)"), 0);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S423", "Top 10 Most Active Senders in Past 7 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S424", "Top 10 Most Active Receivers in Past 7 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S425", "Top 10 Least Read in Past 7 Days"), 1);


                count++;

                // For the 30-day summary, the section link is written before newCount is reset;
                // the reset only affects the subsections that follow.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S445", "Outlook Activity Summary (30 Day)"), 0);
                //30 day
                newCount = 1;
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S426", "Emails Sent in Past 30 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S427", "Emails Received in Past 30 Days"), 1);

                count++;

                newCount = 1;
                //30 day

                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S428", "Most Active Users (30 Day)"), 0);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S429", "Top 10 Most Active Senders in Past 30 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S430", "Top 10 Most Active Receivers in Past 30 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S431", "Top 10 Least Read in Past 30 Days"), 1);


                count++;

                // Section 6 for the 90-day summary, followed by 6.1 and 6.2.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S446", "Outlook Activity Summary (90 Day)"), 0);

                newCount = 1;
                //90 day

                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S432", "Emails Sent in Past 90 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S433", "Emails Received in Past 90 Days"), 1);

                count++;

                newCount = 1;

                //90 day

                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S434", "Most Active Users (90 Day)"), 0);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S435", "Top 10 Most Active Senders in Past 90 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S436", "Top 10 Most Active Receivers in Past 90 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S437", "Top 10 Least Read in Past 90 Days"), 1);

                count++;

                // Section 8 for the 180-day summary, followed by 8.1 and 8.2.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S447", "Outlook Activity Summary (180 Day)"), 0);

                newCount = 1;

                //180 day

                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S438", "Emails Sent in Past 180 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S439", "Emails Received in Past 180 Days"), 1);

                count++;

                newCount = 1;

                //180 day

                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S440", "Most Active Users (180 Day)"), 0);
                // The last subsections, 9.1 to 9.3, close the legacy table of contents.
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S441", "Top 10 Most Active Senders in Past 180 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S442", "Top 10 Most Active Receivers in Past 180 Days"), 1);
                AddBookmarkHyperlink(doc, "", NumDots(count, newCount++) + IL8NHelper._getstring(category, "S443", "Top 10 Least Read in Past 180 Days"), 1);


                count++;
            }
            

        }

        /// <summary>
        /// Builds the numbering prefix shared by headings, bookmarks and table-of-contents entries.
        /// NumDots(3) gives "3 - ", NumDots(3, 2) gives "3.2 - " and NumDots(3, 2, 1) gives "3.2.1
        /// - ". Only negative levels are left out, so -1 means absent, 0 still prints (NumDots(3,
        /// 0) is "3.0 - "), and NumDots(3, -1, 1) yields "3.1 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string num = count.ToString() ?? "";

            if (count2 > -1)
            {
                num += "." + count2.ToString();
            }

            if (count3 > -1)
            {
                num += "." + count3.ToString();
            }

            // The trailing " - " becomes part of every text that bookmark ids are built from. The
            // table of contents and the headings must therefore both include it.
            num += " - ";

            return num;
        }

        /// <summary>
        /// The bookmark is added first, keyed by the exact heading text, and the heading paragraph
        /// then follows through AddPageBreakParagraphStyle in Heading 1 style. Table-of-contents
        /// links depend on this id.
        /// </summary>
        public static void AddPageBreakH1(WordDocument doc, string text)
        {
            AddBM(doc, text);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddPara(WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddEmptyPara(WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The id comes from the full visible text, numbering included. The util then receives the
        /// id, the visible text, nonBMText, the document and the indent.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string id = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Unlike the legacy version, the id is built from NumDots(count) plus the title, while
        /// only the title and count are handed over for display. nonBMText is not forwarded, and
        /// the subsection list is null for a flat entry such as the overview.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModern(WordDocument doc, string nonBMText, string hyperlinkText, int count)
        {
            string id = SurveyResults.GetBookmarkId(NumDots(count) + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(id, hyperlinkText, count, doc, null, null);
        }

        /// <summary>
        /// Uses the same id rule as the overload above and also passes the subsection id and text
        /// pairs for the nested links.
        /// </summary>
        public static void AddBookmarkHyperlinkReportModern(WordDocument doc, string nonBMText, string hyperlinkText, List<KeyValuePair<string,string>> subSectionIdsAndText, int count)
        {
            string id = SurveyResults.GetBookmarkId(NumDots(count) + hyperlinkText);
            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(id, hyperlinkText, count, doc, subSectionIdsAndText, null);
        }

        /// <summary>
        /// Converts heading text into an id through SurveyResults.GetBookmarkId, the same
        /// conversion the table-of-contents helpers use, so identical text gives identical ids.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }

        /// <summary>
        /// These are static fields, so each object is a single instance shared by every caller in
        /// the process. The two period runs are separate objects that both hold the text ".".
        /// </summary>
        public static RunContentColor redRunContentColor = new RunContentColor();
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Run periodRun = new Run(".");
        public static Run periodRedBoldRun = new Run(".");
    }
}
