/*
 * Builds a spreadsheet of mail activity for the LAST_7_DAYS, LAST_30_DAYS, LAST_90_DAYS and
 * LAST_180_DAYS windows from a CloudData object and writes it to a stream or a byte array.
 * GenerateAssessmentExcelDocument drives the work: it gets per-day and per-user counts from
 * MicrosoftCloudReportHelperNA and turns them into an overview table. It then adds one user-detail
 * sheet per window through UsageDetail, and chart sheets whose PNG images are placed by
 * CreateAnchor. Cells go through AddToSheet using formats from Init, and sheet names go through
 * CreateWorksheet. All state is static, so Init and the clearing of workSheetNames must run before
 * any sheet is built.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;

using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Drawing;
using Independentsoft.Office.Spreadsheet.Styles;
using Independentsoft.Office.Spreadsheet.Tables;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class OutlookUsageDetailExcel
    {
        /// <summary>
        /// Section name passed as the first argument to every IL8NHelper._getstring call in this
        /// class, together with a key such as "S1" and the English text.
        /// </summary>
        private static string category = "Outlook Usage Detail Excel Report";

        private static IReportStyle _reportStyle = null;
        public static bool _createTables = false;
        public static bool _onlySummary = false;
        public static DateTime _runDate;
        /// <summary>
        /// Fill colour of _formatAlt, which UsageDetail gives to every odd-numbered data row.
        /// </summary>
        public static Color alternateRowColor = Color.FromArgb(255, 255, 220);
        /// <summary>
        /// Fill colour of _formatHeader, used for the header row of the overview table and of each
        /// usage-detail table.
        /// </summary>
        public static Color headerRowColor = Color.FromArgb(217, 217, 217);

        /// <summary>
        /// The four shared formats are null until Init runs, so AddToSheet and UsageDetail depend
        /// on Init having been called first.
        /// </summary>
        public static CellFormat _formatLeft;
        public static CellFormat _formatAlt;
        public static CellFormat _formatHeader;
        public static CellFormat _formatWingdings;

        /// <summary>
        /// Rebuilds all four shared formats on every call. Three are left-aligned Calibri formats
        /// that differ only in fill and boldness; the fourth is centred and in the Wingdings font,
        /// used by AddToSheet for its marker cells.
        /// </summary>
        public static void Init()
        {
            _formatLeft = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatAlt = BuildCellFormat(Color.Black, alternateRowColor, false, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatHeader = BuildCellFormat(Color.Black, headerRowColor, true, VerticalAlignment.Bottom, HorizontalAlignment.Left, "Calibri");
            _formatWingdings = BuildCellFormat(Color.Black, Color.White, false, VerticalAlignment.Bottom, HorizontalAlignment.Center, "Wingdings");
        }

        /// <summary>
        /// Renders the workbook into a fresh MemoryStream and returns a copy of its bytes. Because
        /// GenerateAssessmentExcelDocument logs and swallows exceptions, a failed run returns
        /// whatever was written before the failure, which may be an empty array.
        /// </summary>
        public static byte[] GenerateAssessmentExcelDocumentBytes(IReportStyle reportStyle, CloudData data, System.Collections.Generic.List<NetworkAssessment.Survey.Model.Survey> currentSurveys)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentExcelDocument(reportStyle, outStream, data, currentSurveys);
            return outStream.ToArray();
        } //end GenerateAssessmentExcelDocumentBytes

        /// <summary>
        /// Fills outStream with a complete workbook. The order is fixed: reset shared state, switch
        /// culture, gather data, format the overview strings, build the sheets, then clean, lay out
        /// and save. Any exception is logged rather than rethrown, and the caller's culture is
        /// restored in every case.
        /// </summary>
        public static void GenerateAssessmentExcelDocument(IReportStyle reportStyle, Stream outStream, CloudData data, System.Collections.Generic.List<NetworkAssessment.Survey.Model.Survey> currentSurveys)
        {
            // Saved here and put back after the try/catch, so the thread culture is restored even
            // when generation throws.
            System.Globalization.CultureInfo curCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
           
            _reportStyle = reportStyle;
            try
            {
                // Must run before any AddToSheet call, because the formats it builds are static
                // and would otherwise be null on the first run.
                Init();
                // Clearing the name counters stops sheet names from an earlier report in the same
                // process from making CreateWorksheet think this report's titles are repeats.
                workSheetNames.Clear();
                _onlySummary = data.onlySummary;
                _runDate = data.runDate;
                _createTables = false;

                // An empty or null culture falls back to en-US. The culture set here governs the
                // {0:n0} percentages, the _runDate.ToString() in the "Totals As of" line, and
                // Int32.TryParse in AddToSheet, so it must be set before any of them run.
                System.Threading.Thread.CurrentThread.CurrentCulture = (String.IsNullOrEmpty(data.culture)) ? new System.Globalization.CultureInfo("en-US") : new System.Globalization.CultureInfo(data.culture);

                // Each window gets three date-keyed lists (sent, received, read), which are handed
                // by ref to PopulateEmailsData. The counts and charts below read their results
                // from these lists.
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLast7DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLast7DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLast7DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, (int)DayCount.LAST_7_DAYS, ref dateTimeAndEmailsSentLast7DaysKvpList, ref dateTimeAndEmailsReceivedLast7DaysKvpList, ref dateTimeAndEmailsReadLast7DaysKvpList);

                // Each window also gets four name-keyed lists (sent, received, unread, read),
                // filled through PopulateOutlookUserDetailData. These feed the top-10 figures and
                // the activity bar charts.
                List<KeyValuePair<string, long>> displayNameAndEmailsSentLast7DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLast7DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLast7DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReadLast7DaysKvpList = new List<KeyValuePair<string, long>>();
                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, (int)DayCount.LAST_7_DAYS, ref displayNameAndEmailsSentLast7DaysKvpList, ref displayNameAndEmailsReceivedLast7DaysKvpList, ref displayNameAndEmailsUnreadLast7DaysKvpList, ref displayNameAndEmailsReadLast7DaysKvpList);

                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLast30DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLast30DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLast30DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, (int)DayCount.LAST_30_DAYS, ref dateTimeAndEmailsSentLast30DaysKvpList, ref dateTimeAndEmailsReceivedLast30DaysKvpList, ref dateTimeAndEmailsReadLast30DaysKvpList);

                List<KeyValuePair<string, long>> displayNameAndEmailsSentLast30DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLast30DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLast30DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReadLast30DaysKvpList = new List<KeyValuePair<string, long>>();
                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, (int)DayCount.LAST_30_DAYS, ref displayNameAndEmailsSentLast30DaysKvpList, ref displayNameAndEmailsReceivedLast30DaysKvpList, ref displayNameAndEmailsUnreadLast30DaysKvpList, ref displayNameAndEmailsReadLast30DaysKvpList);

                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLast90DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLast90DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLast90DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, (int)DayCount.LAST_90_DAYS, ref dateTimeAndEmailsSentLast90DaysKvpList, ref dateTimeAndEmailsReceivedLast90DaysKvpList, ref dateTimeAndEmailsReadLast90DaysKvpList);

                List<KeyValuePair<string, long>> displayNameAndEmailsSentLast90DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLast90DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLast90DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReadLast90DaysKvpList = new List<KeyValuePair<string, long>>();
                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, (int)DayCount.LAST_90_DAYS, ref displayNameAndEmailsSentLast90DaysKvpList, ref displayNameAndEmailsReceivedLast90DaysKvpList, ref displayNameAndEmailsUnreadLast90DaysKvpList, ref displayNameAndEmailsReadLast90DaysKvpList);

                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLast180DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLast180DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLast180DaysKvpList = new List<KeyValuePair<DateTime, long>>();
                MicrosoftCloudReportHelperNA.PopulateEmailsData(data, (int)DayCount.LAST_180_DAYS, ref dateTimeAndEmailsSentLast180DaysKvpList, ref dateTimeAndEmailsReceivedLast180DaysKvpList, ref dateTimeAndEmailsReadLast180DaysKvpList);

                List<KeyValuePair<string, long>> displayNameAndEmailsSentLast180DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLast180DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLast180DaysKvpList = new List<KeyValuePair<string, long>>();
                List<KeyValuePair<string, long>> displayNameAndEmailsReadLast180DaysKvpList = new List<KeyValuePair<string, long>>();
                MicrosoftCloudReportHelperNA.PopulateOutlookUserDetailData(data, (int)DayCount.LAST_180_DAYS, ref displayNameAndEmailsSentLast180DaysKvpList, ref displayNameAndEmailsReceivedLast180DaysKvpList, ref displayNameAndEmailsUnreadLast180DaysKvpList, ref displayNameAndEmailsReadLast180DaysKvpList);

                // Default display strings. If a window's try block throws, that window's cells
                // show "N/A" with an empty percentage, and its warning flag stays false.
                Boolean outlookActivitySent7DaysWarningMessage = false;
                String outlookActivity7DayCount = "N/A";
                String outlookUsageDetail7DayCount = "N/A";
                String outlookUsageDetail7DayCountPercent = "";
                String outlookActivityReceived7DayCount = "N/A";
                String outlookUsageDetailReceived7DayCount = "N/A";
                String outlookUsageDetailReceived7DayCountPercent = "";

                Boolean outlookActivitySent30DaysWarningMessage = false;
                String outlookActivity30DayCount = "N/A";
                String outlookUsageDetail30DayCount = "N/A";
                String outlookUsageDetail30DayCountPercent = "";
                String outlookActivityReceived30DayCount = "N/A";
                String outlookUsageDetailReceived30DayCount = "N/A";
                String outlookUsageDetailReceived30DayCountPercent = "";

                Boolean outlookActivitySent90DaysWarningMessage = false;
                String outlookActivity90DayCount = "N/A";
                String outlookUsageDetail90DayCount = "N/A";
                String outlookUsageDetail90DayCountPercent = "";
                String outlookActivityReceived90DayCount = "N/A";
                String outlookUsageDetailReceived90DayCount = "N/A";
                String outlookUsageDetailReceived90DayCountPercent = "";

                Boolean outlookActivitySent180DaysWarningMessage = false;
                String outlookActivity180DayCount = "N/A";
                String outlookUsageDetail180DayCount = "N/A";
                String outlookUsageDetail180DayCountPercent = "";
                String outlookActivityReceived180DayCount = "N/A";
                String outlookUsageDetailReceived180DayCount = "N/A";
                String outlookUsageDetailReceived180DayCountPercent = "";

                //Last 7 Days
                try
                {
                    // Total sent comes from the per-day list and the top-10 figure from the
                    // per-user list. The percentage is top10 / total × 100, with a total of 0
                    // giving 0 instead of dividing. For example, 50 of 200 gives 25, shown as
                    // "(25%)".
                    long emailsSentLast7DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsSentLast7DaysKvpList);
                    long userTotalLast7Days = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(displayNameAndEmailsSentLast7DaysKvpList);
                    decimal userTotalLast7DaysPercent = (emailsSentLast7DaysCount > 0) ? ((decimal)userTotalLast7Days / (decimal)emailsSentLast7DaysCount) * 100 : 0;

                    long emailsReceivedLast7DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReceivedLast7DaysKvpList);
                    long emailsReadLast7DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReadLast7DaysKvpList);
                    // Read share of received mail, computed like the sent share: 30 read of 120
                    // received gives 25. No emails received gives 0.
                    decimal emailsReadLast7DaysCountPercent = (emailsReceivedLast7DaysCount > 0) ? ((decimal)emailsReadLast7DaysCount / (decimal)emailsReceivedLast7DaysCount) * 100 : 0;

                    // True when the top-10 senders' count exceeds the per-day total. This can
                    // happen because the two figures come from different lists, and it triggers
                    // the note written to A14.
                    outlookActivitySent7DaysWarningMessage = (emailsSentLast7DaysCount < userTotalLast7Days);

                    // The "d0" format writes the long as plain digits with no group separators,
                    // which lets AddToSheet later parse values that fit in an Int32 into numeric
                    // cells.
                    outlookActivity7DayCount = String.Format("{0:d0}", emailsSentLast7DaysCount);
                    outlookUsageDetail7DayCount = String.Format("{0:d0}", userTotalLast7Days);
                    // "n0" rounds the decimal to a whole number with the culture's group
                    // separator: 24.6 becomes "(25%)". Anything below 1, including 0, is replaced
                    // by "(<1%)" just below.
                    outlookUsageDetail7DayCountPercent = "(" + String.Format("{0:n0}", userTotalLast7DaysPercent) + "%)";
                    if (userTotalLast7DaysPercent < 1)
                    {
                        outlookUsageDetail7DayCountPercent = "(<1%)";
                    }
                    // The percentage is blanked when there were no sends, which also clears the
                    // "(<1%)" given to a zero total, or when the top-10 count exceeds the total.
                    // So a ratio over 100% is never shown.
                    if (emailsSentLast7DaysCount == 0 || emailsSentLast7DaysCount < userTotalLast7Days)
                        outlookUsageDetail7DayCountPercent = "";

                    outlookActivityReceived7DayCount = String.Format("{0:d0}", emailsReceivedLast7DaysCount);
                    outlookUsageDetailReceived7DayCount = String.Format("{0:d0}", emailsReadLast7DaysCount);
                    outlookUsageDetailReceived7DayCountPercent = "(" + String.Format("{0:n0}", emailsReadLast7DaysCountPercent) + "%)";
                    if (emailsReadLast7DaysCountPercent < 1)
                    {
                        outlookUsageDetailReceived7DayCountPercent = "(<1%)";
                    }
                    // The same blanking rule applies to the read share: it is dropped when nothing
                    // was received or when reads exceed receipts.
                    if (emailsReceivedLast7DaysCount == 0 || emailsReceivedLast7DaysCount < emailsReadLast7DaysCount)
                        outlookUsageDetailReceived7DayCountPercent = "";
                }
                catch (Exception) { }

                //Last 30 Days
                try
                {
                    // The 30, 90 and 180-day blocks repeat the 7-day calculation on their own
                    // lists. Each has its own try/catch, so a failure in one window leaves only
                    // that window at "N/A".
                    long emailsSentLast30DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsSentLast30DaysKvpList);
                    long userTotalLast30Days = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(displayNameAndEmailsSentLast30DaysKvpList);
                    decimal userTotalLast30DaysPercent = (emailsSentLast30DaysCount > 0) ? ((decimal)userTotalLast30Days / (decimal)emailsSentLast30DaysCount) * 100 : 0;

                    long emailsReceivedLast30DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReceivedLast30DaysKvpList);
                    long emailsReadLast30DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReadLast30DaysKvpList);
                    decimal emailsReadLast30DaysCountPercent = (emailsReceivedLast30DaysCount > 0) ? ((decimal)emailsReadLast30DaysCount / (decimal)emailsReceivedLast30DaysCount) * 100 : 0;

                    outlookActivitySent30DaysWarningMessage = (emailsSentLast30DaysCount < userTotalLast30Days);

                    outlookActivity30DayCount = String.Format("{0:d0}", emailsSentLast30DaysCount);
                    outlookUsageDetail30DayCount = String.Format("{0:d0}", userTotalLast30Days);
                    outlookUsageDetail30DayCountPercent = "(" + String.Format("{0:n0}", userTotalLast30DaysPercent) + "%)";
                    if (userTotalLast30DaysPercent < 1)
                    {
                        outlookUsageDetail30DayCountPercent = "(<1%)";
                    }
                    if (emailsSentLast30DaysCount == 0 || emailsSentLast30DaysCount < userTotalLast30Days)
                        outlookUsageDetail30DayCountPercent = "";

                    outlookActivityReceived30DayCount = String.Format("{0:d0}", emailsReceivedLast30DaysCount);
                    outlookUsageDetailReceived30DayCount = String.Format("{0:d0}", emailsReadLast30DaysCount);
                    outlookUsageDetailReceived30DayCountPercent = "(" + String.Format("{0:n0}", emailsReadLast30DaysCountPercent) + "%)";
                    if (emailsReadLast30DaysCountPercent < 1)
                    {
                        outlookUsageDetailReceived30DayCountPercent = "(<1%)";
                    }
                    if (emailsReceivedLast30DaysCount == 0 || emailsReceivedLast30DaysCount < emailsReadLast30DaysCount)
                        outlookUsageDetailReceived30DayCountPercent = "";
                }
                catch (Exception) { }

                //Last 90 Days
                try
                {
                    long emailsSentLast90DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsSentLast90DaysKvpList);
                    long userTotalLast90Days = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(displayNameAndEmailsSentLast90DaysKvpList);
                    decimal userTotalLast90DaysPercent = (emailsSentLast90DaysCount > 0) ? ((decimal)userTotalLast90Days / (decimal)emailsSentLast90DaysCount) * 100 : 0;

                    long emailsReceivedLast90DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReceivedLast90DaysKvpList);
                    long emailsReadLast90DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReadLast90DaysKvpList);
                    decimal emailsReadLast90DaysCountPercent = (emailsReceivedLast90DaysCount > 0) ? ((decimal)emailsReadLast90DaysCount / (decimal)emailsReceivedLast90DaysCount) * 100 : 0;

                    outlookActivitySent90DaysWarningMessage = (emailsSentLast90DaysCount < userTotalLast90Days);
                    outlookActivity90DayCount = String.Format("{0:d0}", emailsSentLast90DaysCount);
                    outlookUsageDetail90DayCount = String.Format("{0:d0}", userTotalLast90Days);
                    outlookUsageDetail90DayCountPercent = "(" + String.Format("{0:n0}", userTotalLast90DaysPercent) + "%)";
                    if (userTotalLast90DaysPercent < 1)
                    {
                        outlookUsageDetail90DayCountPercent = "(<1%)";
                    }

                    if (emailsSentLast90DaysCount == 0 || emailsSentLast90DaysCount < userTotalLast90Days)
                        outlookUsageDetail90DayCountPercent = "";

                    outlookActivityReceived90DayCount = String.Format("{0:d0}", emailsReceivedLast90DaysCount);
                    outlookUsageDetailReceived90DayCount = String.Format("{0:d0}", emailsReadLast90DaysCount);
                    outlookUsageDetailReceived90DayCountPercent = "(" + String.Format("{0:n0}", emailsReadLast90DaysCountPercent) + "%)";
                    if (emailsReadLast90DaysCountPercent < 1)
                    {
                        outlookUsageDetailReceived90DayCountPercent = "(<1%)";
                    }
                    if (emailsReceivedLast90DaysCount == 0 || emailsReceivedLast90DaysCount < emailsReadLast90DaysCount)
                        outlookUsageDetailReceived90DayCountPercent = "";
                }
                catch (Exception) { }

                //Last 180 Days
                try
                {
                    long emailsSentLast180DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsSentLast180DaysKvpList);
                    long userTotalLast180Days = MicrosoftCloudReportHelperNA.GetOutlookTop10DidCount(displayNameAndEmailsSentLast180DaysKvpList);
                    decimal userTotalLast180DaysPercent = (emailsSentLast180DaysCount > 0) ? ((decimal)userTotalLast180Days / (decimal)emailsSentLast180DaysCount) * 100 : 0;
                    long emailsReceivedLast180DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReceivedLast180DaysKvpList);
                    long emailsReadLast180DaysCount = MicrosoftCloudReportHelperNA.GetOutlookEmailsCount(dateTimeAndEmailsReadLast180DaysKvpList);
                    decimal emailsReadLast180DaysCountPercent = (emailsReceivedLast180DaysCount > 0) ? ((decimal)emailsReadLast180DaysCount / (decimal)emailsReceivedLast180DaysCount) * 100 : 0;
                    outlookActivitySent180DaysWarningMessage = (emailsSentLast180DaysCount < userTotalLast180Days);
                    outlookActivity180DayCount = String.Format("{0:d0}", emailsSentLast180DaysCount);
                    outlookUsageDetail180DayCount = String.Format("{0:d0}", userTotalLast180Days);
                    outlookUsageDetail180DayCountPercent = "(" + String.Format("{0:n0}", userTotalLast180DaysPercent) + "%)";
                    if (userTotalLast180DaysPercent < 1)
                    {
                        outlookUsageDetail180DayCountPercent = "(<1%)";
                    }
                    if (emailsSentLast180DaysCount == 0 || emailsSentLast180DaysCount < userTotalLast180Days)
                        outlookUsageDetail180DayCountPercent = "";
                    outlookActivityReceived180DayCount = String.Format("{0:d0}", emailsReceivedLast180DaysCount);
                    outlookUsageDetailReceived180DayCount = String.Format("{0:d0}", emailsReadLast180DaysCount);
                    outlookUsageDetailReceived180DayCountPercent = "(" + String.Format("{0:n0}", emailsReadLast180DaysCountPercent) + "%)";
                    if (emailsReadLast180DaysCountPercent < 1)
                    {
                        outlookUsageDetailReceived180DayCountPercent = "(<1%)";
                    }
                    if (emailsReceivedLast180DaysCount == 0 || emailsReceivedLast180DaysCount < emailsReadLast180DaysCount)
                        outlookUsageDetailReceived180DayCountPercent = "";
                }
                catch (Exception) { }

                // Cell rows passed to AddToSheet are 1-based, matching A1 notation, while the
                // drawing anchors built later count rows from 0.
                Workbook wb = new Workbook();
                int row = 1;


                // Only the 180-day per-user lists decide whether the full report is built. If all
                // four are empty, the else branch produces a single sheet saying no data is
                // available.
                if (displayNameAndEmailsSentLast180DaysKvpList.Count > 0 ||
                    displayNameAndEmailsReceivedLast180DaysKvpList.Count > 0 ||
                    displayNameAndEmailsUnreadLast180DaysKvpList.Count > 0 ||
                    displayNameAndEmailsReadLast180DaysKvpList.Count > 0)
                {
                    // The overview sheet, shown first. Its text cells sit at A1, A3, A5 and A7,
                    // the table at rows 8–12, and an optional note at A14.
                    Worksheet ws = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Overview"));

                    Independentsoft.Office.Spreadsheet.Font f = new Independentsoft.Office.Spreadsheet.Font(); 
                    f.Size = 12;
                    f.Name = "Arial";
                    f.Bold = true;
                    ws["A1"] = new Cell(IL8NHelper._getstring(category, "S1", "Overview"));
                    ws["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                    ws["A1"].Format.Font = f;
                            
                    ws["A3"] = new Cell(IL8NHelper._getstring(category, "S2", "This report outputs into an Excel file the details of the Outlook Mail Activity Report for further manipulation to create custom reports, analyses, and review."));
                    ws["A5"] = new Cell(IL8NHelper._getstring(category, "S4", "The trends are grouped in 7, 30, 90, and 180-day windows allowing comparison of trends over time."));
                    // GetDateFormatted receives _runDate as text produced under the culture chosen
                    // above.
                    ws["A7"] = new Cell(IL8NHelper._getstring(category, "S5", "Totals As of ") + reportStyle.GetDateFormatted(_runDate.ToString()));

                    // The header goes on row 8 and the four window rows on 9–12. These positions
                    // must stay in step with the hard-coded "A8:E12" table reference below.
                    row = 8;
                    AddToSheet(ref ws, row++, new string[] { IL8NHelper._getstring(category, "S6", "Range"), IL8NHelper._getstring(category, "S7", "Total Emails Sent"), IL8NHelper._getstring(category, "S8", "Emails Sent by Top 10"), IL8NHelper._getstring(category, "S9", "Total Emails received"), IL8NHelper._getstring(category, "S10", "Total Emails Read") }, _formatHeader);
                    // Each count cell holds the number and its bracketed percentage, for example
                    // "50 (25%)". A cell like this does not parse as an integer, so AddToSheet
                    // stores it as text; a plain count such as "200" becomes a number.
                    AddToSheet(ref ws, row++, new string[] { IL8NHelper._getstring(category, "S11", "Past 7-Days"), outlookActivity7DayCount, outlookUsageDetail7DayCount + " " + outlookUsageDetail7DayCountPercent, outlookActivityReceived7DayCount, outlookUsageDetailReceived7DayCount + " " + outlookUsageDetailReceived7DayCountPercent }, _formatLeft);
                    AddToSheet(ref ws, row++, new string[] { IL8NHelper._getstring(category, "S12", "Past 30-Days"), outlookActivity30DayCount, outlookUsageDetail30DayCount + " " + outlookUsageDetail30DayCountPercent, outlookActivityReceived30DayCount, outlookUsageDetailReceived30DayCount + " " + outlookUsageDetailReceived30DayCountPercent }, _formatLeft);
                    AddToSheet(ref ws, row++, new string[] { IL8NHelper._getstring(category, "S13", "Past 90-Days"), outlookActivity90DayCount, outlookUsageDetail90DayCount + " " + outlookUsageDetail90DayCountPercent, outlookActivityReceived90DayCount, outlookUsageDetailReceived90DayCount + " " + outlookUsageDetailReceived90DayCountPercent }, _formatLeft);
                    AddToSheet(ref ws, row++, new string[] { IL8NHelper._getstring(category, "S14", "Past 180-Days"), outlookActivity180DayCount, outlookUsageDetail180DayCount + " " + outlookUsageDetail180DayCountPercent, outlookActivityReceived180DayCount, outlookUsageDetailReceived180DayCount + " " + outlookUsageDetailReceived180DayCountPercent }, _formatLeft);
                        
                    // A table over the header and four data rows, with one TableColumn per header
                    // cell in the same order. The column names repeat the header strings and so
                    // must match them.
                    Table table = new Table();
                    table.ID = 1;
                    table.Name = "Overview Table";
                    table.DisplayName = "OverviewTable";
                    table.Reference = "A8:E12";
                    table.AutoFilter = new AutoFilter("A8:E12");
                    TableColumn tc1 = new TableColumn(1, IL8NHelper._getstring(category, "S6", "Range"));
                    TableColumn tc2 = new TableColumn(2, IL8NHelper._getstring(category, "S7", "Total Emails Sent"));
                    TableColumn tc3 = new TableColumn(3, IL8NHelper._getstring(category, "S8", "Emails Sent by Top 10"));
                    TableColumn tc4 = new TableColumn(4, IL8NHelper._getstring(category, "S9", "Total Emails received"));
                    TableColumn tc5 = new TableColumn(5, IL8NHelper._getstring(category, "S10", "Total Emails Read"));
                    table.Columns.Add(tc1);
                    table.Columns.Add(tc2);
                    table.Columns.Add(tc3);
                    table.Columns.Add(tc4);
                    table.Columns.Add(tc5);
                    ws.Tables.Add(table);

                    // Column A is 20 wide and columns B–E are 25 wide. The two arrays are paired
                    // by index.
                    SetColumnWidths(ref ws, new int[] {1,2,3,4,5},
                                     new int[] {20,25,25,25,25});

                    // Written when any window's top-10 count exceeded its total. It goes on row
                    // 14, one blank row below the table, which ends on row 12.
                    if (outlookActivitySent7DaysWarningMessage || outlookActivitySent30DaysWarningMessage || outlookActivitySent90DaysWarningMessage || outlookActivitySent180DaysWarningMessage)
                        ws["A14"] = new Cell(IL8NHelper._getstring(category, "S3", "(There may be discrepancies in emails sent counts reported by Microsoft's Outlook User Detail and Outlook Activity Summary Data.)"));

                    wb.Sheets.Add(ws);

                    // One detail sheet per window. Each starts at row 1, and UsageDetail builds
                    // its own header, rows and table, whose ID and display name come from the
                    // window value.
                    Worksheet ws7 = CreateWorksheet(IL8NHelper._getstring(category, "S15", "7-day Usage Detail"));
                    row = 1;
                    UsageDetail(ws7, DayCount.LAST_7_DAYS, row, data, reportStyle);
                    wb.Sheets.Add(ws7);
                                  
                    Worksheet ws30 = CreateWorksheet(IL8NHelper._getstring(category, "S16", "30-day Usage Detail"));
                    row = 1;
                    UsageDetail(ws30, DayCount.LAST_30_DAYS, row, data, reportStyle);
                    wb.Sheets.Add(ws30);
                                  
                    Worksheet ws90 = CreateWorksheet(IL8NHelper._getstring(category, "S17", "90-day Usage Detail"));
                    row = 1;
                    UsageDetail(ws90, DayCount.LAST_90_DAYS, row, data, reportStyle);
                    wb.Sheets.Add(ws90);
                                  
                    Worksheet ws180 = CreateWorksheet(IL8NHelper._getstring(category, "S18", "180-day Usage Detail"));
                    row = 1;
                    UsageDetail(ws180, DayCount.LAST_180_DAYS, row, data, reportStyle);
                    wb.Sheets.Add(ws180);

                    // Charts are stacked down this sheet. Each one spans rowInc (19) anchor rows
                    // followed by rowSpacing (1) blank row, so the charts start at rows 0, 20, 40
                    // and 60 when all data is present.
                    Worksheet ws3 = CreateWorksheet(IL8NHelper._getstring(category, "S19", "Emails Sent - Charts"));
                    DrawingObjects drawings3 = new DrawingObjects();
                    row = 0;
                    int rowInc = 19;
                    int rowSpacing = 1;

                    // A window's sent chart is drawn when this count check passes. Otherwise a
                    // one-line message is written to column A instead.
                    if (dateTimeAndEmailsReadLast7DaysKvpList.Count > 0)
                    {
                        // GenerateEmailsSentChart renders the image into this stream, and
                        // CreateAnchor copies the bytes out with ToArray. That is why the stream
                        // can be disposed as soon as the anchor exists.
                        using (var emailsSentLast7DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsSentChart(emailsSentLast7DaysChartMemoryStream, reportStyle, dateTimeAndEmailsSentLast7DaysKvpList, (int)DayCount.LAST_7_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings3.Anchors.Add(CreateAnchor(emailsSentLast7DaysChartMemoryStream, row, rowInc, 17));
                        }
                        // Moves the next chart below this one plus one spacing row: from 0 to 0 +
                        // 19 + 1 = 20.
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        // In the fallback, row is first incremented so the message lands on a
                        // 1-based cell. Starting from 0, it goes to A1. The second increment
                        // leaves row at 2, so the next chart's 0-based anchor starts two rows
                        // down, below the message.
                        row++;
                        ws3["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S20", "Emails Sent in Past ") + ((int)DayCount.LAST_7_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    if (dateTimeAndEmailsReadLast30DaysKvpList.Count > 0)
                    {
                        using (var emailsSentLast30DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsSentChart(emailsSentLast30DaysChartMemoryStream, reportStyle, dateTimeAndEmailsSentLast30DaysKvpList, (int)DayCount.LAST_30_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings3.Anchors.Add(CreateAnchor(emailsSentLast30DaysChartMemoryStream, row, rowInc, 17));
                        }
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        row++;
                        ws3["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S20", "Emails Sent in Past ") + ((int)DayCount.LAST_30_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    if (dateTimeAndEmailsReadLast90DaysKvpList.Count > 0)
                    {
                        using (var emailsSentLast90DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsSentChart(emailsSentLast90DaysChartMemoryStream, reportStyle, dateTimeAndEmailsSentLast90DaysKvpList, (int)DayCount.LAST_90_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings3.Anchors.Add(CreateAnchor(emailsSentLast90DaysChartMemoryStream, row, rowInc, 17));
                        }
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        row++;
                        ws3["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S20", "Emails Sent in Past ") + ((int)DayCount.LAST_90_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    // The last chart on the sheet does not advance row, because nothing is placed
                    // after it.
                    if (dateTimeAndEmailsReadLast180DaysKvpList.Count > 0)
                    {
                        using (var emailsSentLast180DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsSentChart(emailsSentLast180DaysChartMemoryStream, reportStyle, dateTimeAndEmailsSentLast180DaysKvpList, (int)DayCount.LAST_180_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings3.Anchors.Add(CreateAnchor(emailsSentLast180DaysChartMemoryStream, row, rowInc, 17));
                        }
                    }
                    else
                    {
                        row++;
                        ws3["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S20", "Emails Sent in Past ") + ((int)DayCount.LAST_180_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    // The anchors are attached to the sheet only after all four windows are
                    // processed, and only then is the sheet added to the workbook.
                    ws3.DrawingObjects = drawings3;
                    wb.Sheets.Add(ws3);

                    // Rebuilds the layout for received charts with row reset to 0. It uses the
                    // same 19-row span and reuses rowSpacing from the sent sheet.
                    Worksheet ws4 = CreateWorksheet(IL8NHelper._getstring(category, "S22", "Emails Received - Charts"));
                    DrawingObjects drawings4 = new DrawingObjects();
                    row = 0;
                    rowInc = 19;

                    // A received chart is drawn if either the read or the received list for the
                    // window has entries. Both lists are passed to the chart, so one of them may
                    // be empty.
                    if (dateTimeAndEmailsReadLast7DaysKvpList.Count > 0 ||
                        dateTimeAndEmailsReceivedLast7DaysKvpList.Count > 0)
                    {
                        using (var emailsReceivedLast7DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsReceivedChart(emailsReceivedLast7DaysChartMemoryStream, reportStyle, dateTimeAndEmailsReceivedLast7DaysKvpList, dateTimeAndEmailsReadLast7DaysKvpList, (int)DayCount.LAST_7_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings4.Anchors.Add(CreateAnchor(emailsReceivedLast7DaysChartMemoryStream, row, rowInc, 17));
                        }
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        row++;
                        ws4["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S23", "Emails Received in Past ") + ((int)DayCount.LAST_7_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    if (dateTimeAndEmailsReadLast30DaysKvpList.Count > 0 ||
                        dateTimeAndEmailsReceivedLast30DaysKvpList.Count > 0)
                    {
                        using (var emailsReceivedLast30DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsReceivedChart(emailsReceivedLast30DaysChartMemoryStream, reportStyle, dateTimeAndEmailsReceivedLast30DaysKvpList, dateTimeAndEmailsReadLast30DaysKvpList, (int)DayCount.LAST_30_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings4.Anchors.Add(CreateAnchor(emailsReceivedLast30DaysChartMemoryStream, row, rowInc, 17));
                        }
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        row++;
                        ws4["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S23", "Emails Received in Past ") + ((int)DayCount.LAST_30_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    if (dateTimeAndEmailsReadLast90DaysKvpList.Count > 0 ||
                        dateTimeAndEmailsReceivedLast90DaysKvpList.Count > 0)
                    {
                        using (var emailsReceivedLast90DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsReceivedChart(emailsReceivedLast90DaysChartMemoryStream, reportStyle, dateTimeAndEmailsReceivedLast90DaysKvpList, dateTimeAndEmailsReadLast90DaysKvpList, (int)DayCount.LAST_90_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings4.Anchors.Add(CreateAnchor(emailsReceivedLast90DaysChartMemoryStream, row, rowInc, 17));
                        }
                        row = row + rowInc + rowSpacing;
                    }
                    else
                    {
                        row++;
                        ws4["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S23", "Emails Received in Past ") + ((int)DayCount.LAST_90_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }

                    if (dateTimeAndEmailsReadLast180DaysKvpList.Count > 0 ||
                        dateTimeAndEmailsReceivedLast180DaysKvpList.Count > 0)
                    {
                        using (var emailsReceivedLast180DaysChartMemoryStream = new MemoryStream())
                        {
                            GenerateEmailsReceivedChart(emailsReceivedLast180DaysChartMemoryStream, reportStyle, dateTimeAndEmailsReceivedLast180DaysKvpList, dateTimeAndEmailsReadLast180DaysKvpList, (int)DayCount.LAST_180_DAYS, DateTimeIntervalType.Days, 1, "", 26);
                            drawings4.Anchors.Add(CreateAnchor(emailsReceivedLast180DaysChartMemoryStream, row, rowInc, 17));
                        }
                    }
                    else
                    {
                        row++;
                        ws4["A" + row.ToString()] = new Cell(IL8NHelper._getstring(category, "S23", "Emails Received in Past ") + ((int)DayCount.LAST_180_DAYS).ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."));
                        row++;
                    }
                    ws4.DrawingObjects = drawings4;
                    wb.Sheets.Add(ws4);

                    // Twelve bar charts go down this sheet in order: top senders, top receivers,
                    // then least read, each for 7, 30, 90 and 180 days. Their anchors start at
                    // rows 0, 20, …, 220.
                    Worksheet ws5 = CreateWorksheet(IL8NHelper._getstring(category, "S24", "Activity - Charts"));
                    DrawingObjects drawings5 = new DrawingObjects();
                    row = 0;
                    rowInc = 19;

                    // Each Top10 method returns an anchor even for an empty list, drawing a
                    // placeholder chart. So no window needs a fallback text cell here and the row
                    // step is unconditional.
                    drawings5.Anchors.Add(Top10ActiveSenders(displayNameAndEmailsSentLast7DaysKvpList, (int)DayCount.LAST_7_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveSenders(displayNameAndEmailsSentLast30DaysKvpList, (int)DayCount.LAST_30_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveSenders(displayNameAndEmailsSentLast90DaysKvpList, (int)DayCount.LAST_90_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveSenders(displayNameAndEmailsSentLast180DaysKvpList, (int)DayCount.LAST_180_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveReceivers(displayNameAndEmailsReceivedLast7DaysKvpList, (int)DayCount.LAST_7_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveReceivers(displayNameAndEmailsReceivedLast30DaysKvpList, (int)DayCount.LAST_30_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveReceivers(displayNameAndEmailsReceivedLast90DaysKvpList, (int)DayCount.LAST_90_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10ActiveReceivers(displayNameAndEmailsReceivedLast180DaysKvpList, (int)DayCount.LAST_180_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10LeastRead(displayNameAndEmailsReadLast7DaysKvpList, (int)DayCount.LAST_7_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10LeastRead(displayNameAndEmailsReadLast30DaysKvpList, (int)DayCount.LAST_30_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10LeastRead(displayNameAndEmailsReadLast90DaysKvpList, (int)DayCount.LAST_90_DAYS, reportStyle, row, rowInc));
                    row = row + rowInc + rowSpacing;
                    drawings5.Anchors.Add(Top10LeastRead(displayNameAndEmailsReadLast180DaysKvpList, (int)DayCount.LAST_180_DAYS, reportStyle, row, rowInc));
                    ws5.DrawingObjects = drawings5;
                    wb.Sheets.Add(ws5);
                }
                else
                {
                    // Fallback workbook: a single sheet with only a bold Arial 12 notice in A1,
                    // named like the normal overview sheet.
                    Worksheet ws = CreateWorksheet(IL8NHelper._getstring(category, "S1", "Overview"));

                    Independentsoft.Office.Spreadsheet.Font f = new Independentsoft.Office.Spreadsheet.Font();
                    f.Size = 12;
                    f.Name = "Arial";
                    f.Bold = true;
                    ws["A1"] = new Cell(IL8NHelper._getstring(category, "S25", "Outlook Data Not Available"));
                    ws["A1"].Format = new Independentsoft.Office.Spreadsheet.Styles.CellFormat();
                    ws["A1"].Format.Font = f;

                    wb.Sheets.Add(ws);
                } //end else outlookData not available
                
                // CleanWorkbook and the page setup run after every sheet has been added, so they
                // apply to the finished workbook. Save must come last so their changes are written
                // to the stream.
                OfficeApiXlsUtil.CleanWorkbook(wb);

                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref wb, true);
                wb.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. Work already written to outStream
                // stays there, and the culture restore below still runs.
                NetworkAssessment.Util.ReportLogger.Log(e);
            }
            System.Threading.Thread.CurrentThread.CurrentCulture = curCulture;
            
        } //end GenerateAssessmentExcelDocument

        /// <summary>
        /// Writes one header row and one row per user for the given window starting at row, then
        /// wraps them in a table. For example, with three users the rows are 1–4 and the table
        /// covers A1:H4; with no users it covers only A1:H1.
        /// </summary>
        public static void UsageDetail(Worksheet sheet, DayCount dayCount, int row, CloudData data, IReportStyle reportStyle)
        {
            // The helper returns the per-user rows for this window. The list order does not matter
            // because the rows are sorted below.
            List<OutlookUserDetailValueSet> values = MicrosoftCloudReportHelperNA.GetOutlookDaysListData(data, dayCount);

            // Eight header cells in columns A–H. Their order must match the eight values in the
            // data row and the eight TableColumns below.
            AddToSheet(ref sheet, row++, new string[] { IL8NHelper._getstring(category, "S26", "Owner Principal Name"), IL8NHelper._getstring(category, "S27", "Owner Display Name"), IL8NHelper._getstring(category, "S28", "Is Deleted"), IL8NHelper._getstring(category, "S29", "Last Activity Date"), IL8NHelper._getstring(category, "S30", "Send Count"), IL8NHelper._getstring(category, "S31", "Receive Count"), IL8NHelper._getstring(category, "S32", "Read Count"), IL8NHelper._getstring(category, "S33", "Assigned Products") }, _formatHeader);
            // Rows are sorted by principal name in ascending order, with the default string
            // comparer.
            foreach (OutlookUserDetailValueSet op in values.OrderBy(o=>o.userPrincipalName))
            {
                CellFormat cf = _formatLeft;
                // Rows with an odd number get the alternate fill. Because the header is on row 1,
                // the data rows 3, 5, 7… are shaded, giving a striped look.
                if (row % 2 == 1) cf = _formatAlt;

                // The deleted flag is shown as yes/no text through the helper, and a null activity
                // date is passed on as an empty string. The numeric counts become numbers again in
                // AddToSheet when they fit in an Int32.
                AddToSheet(ref sheet, row++, new string[] { op.userPrincipalName, op.displayName, MicrosoftCloudReportHelperNA.GetYesNoInsteadOfTrueFalse(op.isDeleted.ToString()), reportStyle.GetDateFormatted(op.lastActivityDate ?? ""), op.sendCount.ToString() ?? "", op.receiveCount.ToString() ?? "", op.readCount.ToString() ?? "", op.assignedProducts }, cf);
            } //end foreach OutlookUserDetail user

            Table table = new Table();
            // The ID, name and display name are all derived from the window value, so the four
            // detail tables in one workbook get different identifiers as long as the DayCount
            // values differ.
            table.ID = (long)dayCount;
            table.Name = ((int)(dayCount)).ToString();
            table.DisplayName = "UsageTable" + ((int)(dayCount)).ToString();
            // row was left one past the last written row by the loop, so row - 1 is the last data
            // row. Three users put the last row at 4, giving "A1:H4".
            table.Reference = "A1:H" + (row - 1).ToString();
            table.AutoFilter = new AutoFilter("A1:H" + (row - 1).ToString());
            TableColumn tc1 = new TableColumn(1, IL8NHelper._getstring(category, "S26", "Owner Principal Name"));
            TableColumn tc2 = new TableColumn(2, IL8NHelper._getstring(category, "S27", "Owner Display Name"));
            TableColumn tc3 = new TableColumn(3, IL8NHelper._getstring(category, "S28", "Is Deleted"));
            TableColumn tc4 = new TableColumn(4, IL8NHelper._getstring(category, "S29", "Last Activity Date"));
            TableColumn tc5 = new TableColumn(5, IL8NHelper._getstring(category, "S30", "Send Count"));
            TableColumn tc6 = new TableColumn(6, IL8NHelper._getstring(category, "S31", "Receive Count"));
            TableColumn tc7 = new TableColumn(7, IL8NHelper._getstring(category, "S32", "Read Count"));
            TableColumn tc8 = new TableColumn(8, IL8NHelper._getstring(category, "S33", "Assigned Products"));
            table.Columns.Add(tc1);
            table.Columns.Add(tc2);
            table.Columns.Add(tc3);
            table.Columns.Add(tc4);
            table.Columns.Add(tc5);
            table.Columns.Add(tc6);
            table.Columns.Add(tc7);
            table.Columns.Add(tc8);
            sheet.Tables.Add(table);

            // All eight columns are set to width 30.
            SetColumnWidths(ref sheet, new int[] {1,2,3,4,5,6,7,8},
                                        new int[] {30,30,30,30,30,30,30,30});
        } //end UsageDetail


        /// <summary>
        /// Renders a single-series chart of sent mail per day into memoryStream, with a title built
        /// from the window length. The interval and date format passed in may be replaced by
        /// AdjustDateTimeSettings before drawing.
        /// </summary>
        public static void GenerateEmailsSentChart(MemoryStream memoryStream, IReportStyle reportStyle, List<KeyValuePair<DateTime, long>> dateTimeAndEmailsSentLastDaysKvpList, int dayParam, DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days, int dateTimeInterval = 1, string dateFormat = "", int fontSize = 26)
        {
            // Called before charting so that the 90 and 180-day windows get coarser axis labels
            // than the daily defaults the caller passes.
            AdjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref dateTimeInterval, ref dateFormat);
            OtherCharts.GetDateTimeXDecimalYStackedColumnChartImage(IL8NHelper._getstring(category, "S20", "Emails Sent in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days"),
                                                                        memoryStream, reportStyle, dateTimeAndEmailsSentLastDaysKvpList, "", System.Drawing.Color.SkyBlue,
                                                                        dateTimeIntervalType, dateTimeInterval, dateFormat, fontSize);
        }//end GenerateEmailsSentChart

        /// <summary>
        /// Renders a two-series chart into memoryStream: the read counts in green and the received
        /// counts in black, each with its own localized legend text, and the legend docked at the
        /// bottom. Axis settings are adjusted per window in the same way as for the sent chart.
        /// </summary>
        public static void GenerateEmailsReceivedChart(MemoryStream memoryStream, IReportStyle reportStyle, List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReceivedLastDaysKvpList, List<KeyValuePair<DateTime, long>> dateTimeAndEmailsReadLastDaysKvpList, int dayParam, DateTimeIntervalType dateTimeIntervalType = DateTimeIntervalType.Days, int dateTimeInterval = 1, string dateFormat = "", int fontSize = 26)
        {
            AdjustDateTimeSettings(dayParam, ref dateTimeIntervalType, ref dateTimeInterval, ref dateFormat);
            OtherCharts.GetDateTimeXDecimalYStackedColumnLineChartImage(IL8NHelper._getstring(category, "S23", "Emails Received in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days"), memoryStream, reportStyle, dateTimeAndEmailsReadLastDaysKvpList, IL8NHelper._getstring(category, "S35", "# Read in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days"), System.Drawing.Color.Green, dateTimeAndEmailsReceivedLastDaysKvpList, IL8NHelper._getstring(category, "S36", "# Received in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days"), System.Drawing.Color.Black, dateTimeIntervalType, dateTimeInterval, dateFormat, fontSize, System.Windows.Forms.DataVisualization.Charting.Docking.Bottom);
        }//end GenerateEmailsReceivedChart

        /// <summary>
        /// Builds a horizontal bar chart of the ten users with the highest sent counts and returns
        /// it as a picture anchor starting at row and spanning rowInc rows and 12 columns. An empty
        /// list yields a placeholder chart.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor Top10ActiveSenders(List<KeyValuePair<string, long>> displayNameAndEmailsSentLastDaysKvpList, int dayParam, IReportStyle reportStyle, int row, int rowInc)
        {
            Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor tcaReturn = new Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor();

            List<KeyValuePair<string, long>> dataValues = new List<KeyValuePair<string, long>>();
            // Works on a copy, so sorting and truncating do not change the caller's list.
            dataValues.AddRange(displayNameAndEmailsSentLastDaysKvpList);
            // Sorts by count from highest to lowest, breaking ties by name in ascending order, so
            // the selection is stable when counts are equal. For example, A:5, B:9, C:9 sorts to
            // B, C, A.
            dataValues = dataValues.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();
            // Caps the count at ten. A list of four keeps all four entries.
            int take = 10;
            if (dataValues.Count < 10)
            {
                take = dataValues.Count;
            }
            dataValues = dataValues.Take(take).ToList();

            // Two parallel arrays, one of names and one of counts, with the same index for the
            // same user.
            String[] xAxisSimpleYAxisData = new String[dataValues.Count];
            long[] yAxisSimpleXAxisData = new long[dataValues.Count];
            for (int i = 0; i < dataValues.Count; i++)
            {
                xAxisSimpleYAxisData[i] = dataValues[i].Key;
                yAxisSimpleXAxisData[i] = dataValues[i].Value;
            }//end for build array arrays
            List<String> legendList = new List<string>();
            legendList.Add(IL8NHelper._getstring(category, "S37", "# Sent"));
            System.Drawing.Bitmap top10ActiveSendersGraph;

            if (dataValues.Count > 0)
            {
                string top10ActiveSendersGraphTitle = IL8NHelper._getstring(category, "S38", "Top 10 Most Active Senders in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days");
                // Both arrays are reversed before charting, so the chart receives the counts from
                // lowest to highest. Using the example above, it receives A:5, C:9, B:9.
                top10ActiveSendersGraph = ChartsAndGraphs.Horizontal3DBarChart(xAxisSimpleYAxisData.Reverse().ToArray(), yAxisSimpleXAxisData.Reverse().ToArray(), top10ActiveSendersGraphTitle, "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");
            }
            else
            {
                // Placeholder chart: one category labelled "Empty" with a value of 0, since a new
                // long[1] is zero-filled. The title ends with the "data is not available" text
                // instead of " Days".
                top10ActiveSendersGraph = ChartsAndGraphs.Horizontal3DBarChart(new String[] { "Empty" }, new long[1], IL8NHelper._getstring(category, "S38", "Top 10 Most Active Senders in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."), "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");
            }
            // The bitmap is encoded as PNG into a temporary stream. CreateAnchor copies the bytes,
            // so the stream and the bitmap can both be disposed afterwards.
            using (var memoryStreamTop10ActiveSendersGraph = new MemoryStream())
            {
                top10ActiveSendersGraph.Save(memoryStreamTop10ActiveSendersGraph, System.Drawing.Imaging.ImageFormat.Png);
                tcaReturn = CreateAnchor(memoryStreamTop10ActiveSendersGraph, row, rowInc, 12);
            }
            top10ActiveSendersGraph.Dispose();

            return tcaReturn;
        }//end Top10ActiveSenders

        /// <summary>
        /// Same procedure as Top10ActiveSenders, applied to received counts, with its own legend
        /// and titles and the same bar colour.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor Top10ActiveReceivers(List<KeyValuePair<string, long>> displayNameAndEmailsReceivedLastDaysKvpList, int dayParam, IReportStyle reportStyle, int row, int rowInc)
        {
            Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor tcaReturn = new Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor();

            List<KeyValuePair<string, long>> dataValues = new List<KeyValuePair<string, long>>();
            dataValues.AddRange(displayNameAndEmailsReceivedLastDaysKvpList);
            dataValues = dataValues.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();
            int take = 10;
            if (dataValues.Count < 10)
            {
                take = dataValues.Count;
            }
            dataValues = dataValues.Take(take).ToList();

            String[] xAxisSimpleYAxisData = new String[dataValues.Count];
            long[] yAxisSimpleXAxisData = new long[dataValues.Count];
            for (int i = 0; i < dataValues.Count; i++)
            {
                xAxisSimpleYAxisData[i] = dataValues[i].Key;
                yAxisSimpleXAxisData[i] = dataValues[i].Value;
            }//end for build array arrays
            List<String> legendList = new List<string>();
            legendList.Add(IL8NHelper._getstring(category, "S39", "# Received"));
            System.Drawing.Bitmap top10ActiveReceiversGraph;

            if (dataValues.Count > 0)
            {
                string top10ActiveReceiverssGraphTitle = IL8NHelper._getstring(category, "S40", "Top 10 Most Receivers in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days");
                top10ActiveReceiversGraph = ChartsAndGraphs.Horizontal3DBarChart(xAxisSimpleYAxisData.Reverse().ToArray(), yAxisSimpleXAxisData.Reverse().ToArray(), top10ActiveReceiverssGraphTitle, "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");
            }
            else
            {
                top10ActiveReceiversGraph = ChartsAndGraphs.Horizontal3DBarChart(new String[] { "Empty" }, new long[1], IL8NHelper._getstring(category, "S40", "Top 10 Most Receivers in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."), "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "3FA1EF");
            }
            using (var memoryStreamTop10ActiveReceiversGraph = new MemoryStream())
            {
                top10ActiveReceiversGraph.Save(memoryStreamTop10ActiveReceiversGraph, System.Drawing.Imaging.ImageFormat.Png);
                tcaReturn = CreateAnchor(memoryStreamTop10ActiveReceiversGraph, row, rowInc, 12);
            }
            top10ActiveReceiversGraph.Dispose();

            return tcaReturn;
        }//end Top10ActiveReceivers

        /// <summary>
        /// Same top-ten procedure on whichever name-to-count list it is given, labelled "# Unread",
        /// with a different bar colour from the other two charts.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor Top10LeastRead(List<KeyValuePair<string, long>> displayNameAndEmailsUnreadLastDaysKvpList, int dayParam, IReportStyle reportStyle, int row, int rowInc)
        {
            Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor tcaReturn = new Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor();

            List<KeyValuePair<string, long>> dataValues = new List<KeyValuePair<string, long>>();
            dataValues.AddRange(displayNameAndEmailsUnreadLastDaysKvpList);
            dataValues = dataValues.OrderByDescending(x => x.Value).ThenBy(y => y.Key).ToList();
            int take = 10;
            if (dataValues.Count < 10)
            {
                take = dataValues.Count;
            }
            dataValues = dataValues.Take(take).ToList();

            String[] xAxisSimpleYAxisData = new String[dataValues.Count];
            long[] yAxisSimpleXAxisData = new long[dataValues.Count];
            for (int i = 0; i < dataValues.Count; i++)
            {
                xAxisSimpleYAxisData[i] = dataValues[i].Key;
                yAxisSimpleXAxisData[i] = dataValues[i].Value;
            }//end for build array arrays
            List<String> legendList = new List<string>();
            legendList.Add(IL8NHelper._getstring(category, "S41", "# Unread"));
            System.Drawing.Bitmap top10ActiveLeastReadGraph;

            if (dataValues.Count > 0)
            {
                string top10ActiveLeastReadGraphTitle = IL8NHelper._getstring(category, "S42", "Top 10 Least Read in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S34", " Days");
                top10ActiveLeastReadGraph = ChartsAndGraphs.Horizontal3DBarChart(xAxisSimpleYAxisData.Reverse().ToArray(), yAxisSimpleXAxisData.Reverse().ToArray(), top10ActiveLeastReadGraphTitle, "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "FF6700");
            }
            else
            {
                top10ActiveLeastReadGraph = ChartsAndGraphs.Horizontal3DBarChart(new String[] { "Empty" }, new long[1], IL8NHelper._getstring(category, "S42", "Top 10 Least Read in Past ") + dayParam.ToString() + IL8NHelper._getstring(category, "S21", " Days Data is not available."), "", legendList, false, true, new ChartSettings(reportStyle.GetAlphaValue()), "FF6700");
            }
            using (var memoryStreamTop10ActiveLeastReadGraph = new MemoryStream())
            {
                top10ActiveLeastReadGraph.Save(memoryStreamTop10ActiveLeastReadGraph, System.Drawing.Imaging.ImageFormat.Png);

                tcaReturn = CreateAnchor(memoryStreamTop10ActiveLeastReadGraph, row, rowInc, 12);
            }
            top10ActiveLeastReadGraph.Dispose();

            return tcaReturn;
        }//end Top10LeastRead

        /// <summary>
        /// Wraps PNG bytes in a picture anchored from column 0 at row to column endColumn at row +
        /// rowInc. Each call consumes one value of uniqueNumber, which keeps picture file names and
        /// IDs distinct across calls.
        /// </summary>
        public static Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor CreateAnchor(System.IO.MemoryStream memoryStream, int row, int rowInc, int endColumn = 15)
        {
            Independentsoft.Office.Spreadsheet.Drawing.Picture objPicture = new Independentsoft.Office.Spreadsheet.Drawing.Picture();
            // ToArray copies the stream's contents regardless of its position, so callers do not
            // need to rewind before this call.
            byte[] picBytes = memoryStream.ToArray();

            // The first Picture object is replaced straight away. This one carries the bytes, with
            // a file name taken from the running counter, for example "3.png".
            objPicture = new Independentsoft.Office.Spreadsheet.Drawing.Picture(uniqueNumber.ToString() + ".png", picBytes);
            var twoCellAnchor = new Independentsoft.Office.Spreadsheet.Drawing.TwoCellAnchor();

            twoCellAnchor.Start = new StartAnchorPoint();
            // The anchor row and column count from 0, so row 0 is the sheet's first row. Both
            // corners are offset by one pixel.
            twoCellAnchor.Start.Column = 0;
            twoCellAnchor.Start.Row = row;
            twoCellAnchor.Start.ColumnOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Pixel);
            twoCellAnchor.Start.RowOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Pixel);

            twoCellAnchor.End = new EndAnchorPoint();
            twoCellAnchor.End.Column = endColumn;
            // The picture's bottom edge is set by the caller's row span, so consecutive pictures
            // placed rowInc + 1 rows apart leave one empty row between them.
            twoCellAnchor.End.Row = row + rowInc;
            twoCellAnchor.End.ColumnOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Pixel);
            twoCellAnchor.End.RowOffset = new Independentsoft.Office.Unit(1, Independentsoft.Office.UnitType.Pixel);

            // The ID uses the same counter value as the file name. It has to be read before the
            // increment at the end of the method.
            objPicture.ID = uniqueNumber.ToString();
            // A random file name serves as the picture's display name. It has no effect on layout.
            objPicture.Name = System.IO.Path.GetRandomFileName();
            objPicture.Locking = new Independentsoft.Office.Drawing.PictureLocking();
            // The aspect ratio is locked and the image is stretched to fill its rectangle, so the
            // final size comes from the two anchor cells.
            objPicture.Locking.DisallowAspectRatioChange = true;
            objPicture.Stretch = new Independentsoft.Office.Drawing.Stretch();
            objPicture.Stretch.FillRectangle = new Independentsoft.Office.Drawing.FillRectangle();
            objPicture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D();
            // Fixed offset and extent values, the same for every picture.
            objPicture.ShapeProperties.Transform2D.Offset = new Independentsoft.Office.Drawing.Offset(1219200, 381000);
            objPicture.ShapeProperties.Transform2D.Extents = new Independentsoft.Office.Drawing.Extents(6096000, 4572000);
            objPicture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);

            twoCellAnchor.Element = objPicture;
            twoCellAnchor.ClientData = new ClientData();

            // Incremented once per anchor and never reset in this class, so the numbers keep
            // rising over every report built in the process.
            uniqueNumber++;

            return twoCellAnchor;
        }

        /// <summary>
        /// Running counter behind picture IDs and file names, starting at 1. It is shared by every
        /// chart on every sheet.
        /// </summary>
        public static int uniqueNumber = 1;

        /// <summary>
        /// For the 90-day window, sets the axis to two-week steps with a "MMM-dd-yy" label. For 180
        /// days, it sets monthly steps with a "MMM-yy" label. Any other window keeps the values the
        /// caller passed in.
        /// </summary>
        public static void AdjustDateTimeSettings(int dayParam, ref DateTimeIntervalType dateTimeIntervalType, ref int dateTimeInterval, ref string dateFormat)
        {
            if (dayParam == (int)DayCount.LAST_90_DAYS)
            {
                dateTimeIntervalType = DateTimeIntervalType.Weeks;
                dateTimeInterval = 2;
                dateFormat = "MMM-dd-yy";
            }
            if (dayParam == (int)DayCount.LAST_180_DAYS)
            {
                dateTimeIntervalType = DateTimeIntervalType.Months;
                dateTimeInterval = 1;
                dateFormat = "MMM-yy";
            }
        }//end AdjustDateTineSettings

        /// <summary>
        /// Convenience overload that builds a non-italic format.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName)
        {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }
        /// <summary>
        /// Builds a cell format with a solid fill of backgroundColor, a font of foregroundColor,
        /// thin black borders on all four sides and no text wrapping.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor, Color backgroundColor, bool bold, VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool italic)
        {
            // For a solid pattern, the cell's fill colour is carried in the pattern's foreground
            // colour, which is why backgroundColor is assigned here.
            PatternFill pf = new PatternFill();
            pf.Type = PatternType.Solid;
            pf.ForegroundColor = new ForegroundColor();
            pf.ForegroundColor.Color = backgroundColor;

            Fill f = new Fill();
            f.Pattern = pf;

            Independentsoft.Office.Spreadsheet.Font fo = new Independentsoft.Office.Spreadsheet.Font();
            // The text colour is set through a DataBarColor object holding foregroundColor.
            fo.Color = new DataBarColor();
            fo.Color.Color = foregroundColor;
            fo.Bold = bold;
            fo.Name = fontName;
            fo.Italic = italic;

            CellFormat cf = new CellFormat();
            cf.Fill = f;
            cf.Font = fo;

            // Each border's style is set twice; the later assignment, Thin, is the one that takes
            // effect.
            Border b = new Border();
            b.Color = new BorderColor(Color.Black);
            b.Style = BorderStyle.None;
            b.Style = BorderStyle.Thin;

            Border b2 = new Border();
            b2.Color = new BorderColor(Color.Black);
            b2.Style = BorderStyle.None;
            b2.Style = BorderStyle.Thin;

            // The bottom, left and top edges share one Border object and the right edge uses the
            // second, so a change to b affects three edges at once.
            cf.Border = new CellBorder();
            cf.Border.Bottom = b;
            cf.Border.Left = b;
            cf.Border.Right = b2;
            cf.Border.Top = b;
            cf.ApplyBorder = true;

            cf.Alignment = new CellAlignment();
            cf.Alignment.HorizontalAlignment = horizontalAlignment;
            cf.Alignment.VerticalAlignment = verticalAlignment;
            // Wrapping is off, so long text stays on one line and relies on the column widths set
            // by SetColumnWidths.
            cf.Alignment.WrapText = false;


            return cf;

        }//end BuildCellFormat

        /// <summary>
        /// Returns a new worksheet named from title, shortened to 31 characters, and records how
        /// often each shortened name has been requested in workSheetNames.
        /// </summary>
        public static Worksheet CreateWorksheet(String title)
        {
            String worksheetTitle = title;

            // Truncation comes before the lookup, so two long titles that share their first 31
            // characters count as the same name.
            worksheetTitle = OfficeApiXlsUtil.TruncateTo31Chars(worksheetTitle);
            // A repeated name raises its counter. Only names longer than 30 characters are
            // rewritten, as their first 30 characters followed by the count, so the first repeat
            // ends in "1". A repeated name of 30 characters or fewer is returned as it is.
            if (workSheetNames.ContainsKey(worksheetTitle))
            {
                workSheetNames[worksheetTitle]++;

                if (worksheetTitle.Length > 30)
                {
                    string worksheetTitleTemp = worksheetTitle.Substring(0, 30);
                    int intCount = workSheetNames[worksheetTitle];
                    worksheetTitle = worksheetTitleTemp + intCount.ToString();
                }
            }
            else
            {
                // The first use of a name is stored with count 0. The first repeat then raises it
                // to 1.
                workSheetNames.Add(worksheetTitle, 0);
            }
            Worksheet work_sheet = new Worksheet(worksheetTitle);

            return work_sheet;
        }//end CreateWorksheet

        /// <summary>
        /// Maps each truncated sheet name to the number of repeats seen. It is cleared at the start
        /// of each report and shared by every CreateWorksheet call in that run.
        /// </summary>
        private static Dictionary<String, int> workSheetNames = new Dictionary<String, int>();

        /// <summary>
        /// Writes contents across one row, starting at startColumn and moving one column per item.
        /// Each cell takes format unless it holds a marker string.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format, int startColumn)
        {
            int column = startColumn;
            for (int i = 0; i < contents.Length; i++)
            {
                string s = contents[i];
                // A null item becomes an empty cell instead of throwing, and surrounding
                // whitespace is trimmed before parsing.
                if (s == null) s = "";
                s = s.Trim();
                Cell cell = new Cell();
                int workspace;

                // Text that parses as an Int32 is stored as a number, so "200" becomes numeric.
                // "50 (25%)", values with group separators and values beyond the Int32 range stay
                // text.
                if (Int32.TryParse(s, out workspace))
                {
                    cell = new Cell(workspace);
                }
                else
                {
                    cell = new Cell(s);
                }
                // The two marker strings get special handling: the False marker becomes an empty
                // cell, and the True marker switches this one cell to _formatWingdings with a
                // replacement character. The caller's format is kept for all other cells.
                cell.Format = format;
                //Hack to enable checkmarks while using Wingdings
                if (s == "!!checkmark-False!!") cell.Value = "";
                else if (s == "!!checkmark-True!!")
                {
                    //Checkmark hack
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                // The indexer takes the column first, then the row. Both are 1-based here, so
                // column 1, row 8 is A8.
                sheet[column++, row] = cell;
            }//end for
        }//end AddToSheet

        /// <summary>
        /// Overload that starts writing at column 1, which is column A.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format)
        {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// Sets widths from two arrays paired by index, one column number and one width per entry.
        /// The width array must be at least as long as the column array, or the loop fails with an
        /// index error.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width)
        {
            for (int i = 0; i < column.Length; i++) SetColumnWidth(ref sheet, column[i], width[i]);
        }

        /// <summary>
        /// Adds a column definition covering just this one column with the given width.
        /// </summary>
        public static void SetColumnWidth(ref Worksheet sheet, int column, int width)
        {
            Column c = new Column();
            c.FirstColumn = column;
            c.LastColumn = column;
            c.Width = width;
            sheet.Columns.Add(c);
        }
    } //end class
} //end namespace
