/*
 * Builds a landscape Word document for a backup and disaster recovery needs analysis and writes it
 * to a stream or returns it as bytes. GenerateAssessmentDocument drives the whole flow: it sets
 * the thread culture from the assessment data, sizes the disk needs once, builds the cover page
 * and table of contents, then appends each numbered section behind a bookmark, and saves only at
 * the very end. TableOfContent repeats the body's section conditions so that its numbers line up
 * with the section headings. RiskScore and IssueSummary draw a risk meter and an issue bar chart
 * from the same issue list. The static report style is shared state: the generator sets it first,
 * and IssueSummary reads it when choosing a chart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Elements.Tables;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.FontTableParts;
using Independentsoft.Office.Word.Headers_and_Footers;
using Independentsoft.Office.Word.Positionings;
using Independentsoft.Office.Word.Properties;
using Independentsoft.Office.Word.Sections;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Gauges.WinForms;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Issue;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using HorizontalAlignment = Independentsoft.Office.Word.Enums.HorizontalAlignment;
using MemberProperty = Independentsoft.Office.Word.Properties.MemberProperty;
using Run = Independentsoft.Office.Word.Run;
using Section = Independentsoft.Office.Word.Sections.Section;
using SimpleField = Independentsoft.Office.Word.Fields.SimpleField;
using Table = Independentsoft.Office.Word.Elements.Tables.Table;
using TableCell = Independentsoft.Office.Word.Elements.Tables.TableCell;
using TableHeight = Independentsoft.Office.Word.Elements.Tables.TableHeight;
using TableRow = Independentsoft.Office.Word.Elements.Tables.TableRow;
using TableWidth = Independentsoft.Office.Word.Elements.Tables.TableWidth;
using VisualAlignment = Independentsoft.Office.Word.Enums.VisualAlignment;

namespace NetworkAssessment.Reports.BdrAssessmentReports
{
    public partial class BdrNeedsAnalysisReport2
    {
        // DEBUG Testing:
        private const bool DEBUG_TEST_OBVENIA_BDR_API_VALUES_OUTPUTTED = false;

        private const bool DEBUG_SAVE_OBVENIA_IMAGES_TO_CTEMP = false;

        /// <summary>
        /// Shared across calls and threads. It is assigned at the start of every
        /// GenerateAssessmentDocument call and read later by IssueSummary to pick the chart
        /// quality, so IssueSummary expects it to have been set already.
        /// </summary>
        static IReportStyle _reportStyle;

        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData data, List<Survey.Model.Survey> surveys, bool isQuick, bool isForObvenia, string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection)
        {
            // The document is only written to this stream by doc.Save at the end of generation. If
            // generation fails before that point, the error is logged and not rethrown, and the
            // returned array is empty.
            var ms = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, ms, data, surveys, isQuick, isForObvenia, savedServices, reportParameterCollection);

            return ms.ToArray();
        }

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data,
            List<Survey.Model.Survey> surveys, bool isQuick, bool isForObvenia, string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection)
        {
            // Captured so the caller's culture can be put back after generation, because the
            // thread culture is changed for the length of the report.
            CultureInfo curCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;

            // This runs before the try block, so an exception thrown here reaches the caller
            // rather than the logger.
            data.BuildDetectByServiceList(savedServices);

            try
            {
                // An empty or null culture falls back to en-US. Any other value must be a name
                // CultureInfo accepts; if it is not, the exception is caught and logged below, and
                // no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture); //set culture in thread

                // These style settings are changed before the page size and the headers are read
                // from the same style object, so they must stay ahead of those calls.
                _reportStyle.IsLandscape = true;
                _reportStyle.HeaderPadding = 151;

                // The disk space results are calculated once here and then shared. The
                // recommendation check, the table of contents, the initial backup requirements and
                // the recommended solution all receive this same instance.
                DiskSpaceCalculator dsc = new DiskSpaceCalculator();
                dsc.Calculate(data, surveys, isQuick);

                OfficeWordAPIUtil apiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs();
                // The page margins, the landscape page size and the modernized style definitions
                // are attached before any content is added.
                var doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Obvenia reports take a different localized title. The title is used in the
                // header and footer and as the second entry of the style's report name list.
                string reportName = isForObvenia ? IL8NHelper._getstring(category, "S174", "Obvenia BCDR Needs Analysis") : IL8NHelper._getstring(category, "S1", "BDR Needs Analysis");
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S2", "BACKUP / DISASTER RECOVERY"), reportStyle, theme, "");

                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Backup / Disaster Recovery"), reportName };

                //COVER PAGE
                _reportStyle.AddCoverTable(doc);
                // The cover page stands alone on the first page, and the table of contents starts
                // after this break.
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Get Cloud Service List
                List<CloudService> cloudServices = data.GetCloudServices();

                //Show Recomendation
                bool showRecommendation = false;
                // The recommendation check only runs for Obvenia reports. For any other report it
                // stays false, and that section is left out of both the contents and the body.
                if (isForObvenia)
                {
                    showRecommendation = ShowRecommendation(surveys, isQuick, dsc);
                }

                //Risk Score
                List<IssueDetail> issueList = GetIssueDetails(data, surveys, isQuick, reportParameterCollection);

                //Table of Contents
                TableOfContent(doc, surveys, isQuick, dsc, showRecommendation, isForObvenia, issueList);
                // Breaks the page so the numbered sections start on a new page after the table of
                // contents.
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                // Section numbers are taken with a postfix increment, so each section added gets
                // the current value and raises it by one. For example, with issues present the
                // needs summary is 1, the risk score is 2, the issues summary is 3 and the initial
                // backup requirements are 4.
                int number = 1;

                //Add Backup / Disaster Recovery Needs Summary
                OfficeWordAPIUtil.AddBookmark("BackupNeedsSummary", doc);
                // The first numbered section sits behind the bookmark added just above it.
                BackupNeedsSummary(doc, data, surveys, cloudServices, isQuick, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //If we have risk issues, add Risk Score & Summary
                if (issueList.Count > 0)
                {
                    // The risk score and the issues summary are added only when there is at least
                    // one issue. Otherwise both are skipped, and the following sections move up by
                    // two numbers.
                    OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                    // Passing null for the earlier issue list means the meter shows only the
                    // current score.
                    RiskScore(doc, issueList, null, number++);
                    OfficeWordAPIUtil.AddPageBreakNew(doc);

                    //Issues Summary
                    OfficeWordAPIUtil.AddBookmark("IssuesSummary", doc);
                    IssueSummary(doc, issueList, null, number++);
                    OfficeWordAPIUtil.AddPageBreakNew(doc);
                }

                //Initial Backup Requirements
                OfficeWordAPIUtil.AddBookmark("InitialBackupRequirements", doc);
                // This section is always present. Its Obvenia flag is passed on to the section
                // itself as well.
                InitialBackupRequirements(doc, data, surveys, isQuick, dsc, isForObvenia, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Recommended BDR Solution
                if (showRecommendation & isForObvenia)
                {
                    // The check uses the same condition as the table of contents, so the section
                    // numbers stay aligned.
                    OfficeWordAPIUtil.AddBookmark("RecommendedBDRSolution", doc);
                    RecommendedBdrSolution(doc, data, surveys, isQuick, dsc, number++);
                }

                //Existing Backup Solution
                if (!isQuick)
                {
                    // Quick assessments leave out the existing backup solution section.
                    OfficeWordAPIUtil.AddBookmark("ExistingBackupSolution", doc);
                    ExistingBackupSolution(doc, data, surveys, isQuick, number++);
                }

                //Add Recovery Time Calculator
                if (ShowRecoveryTimeCalculator(surveys))
                {
                    // The same ShowRecoveryTimeCalculator check decides the table of contents
                    // entry, so both depend on the same surveys.
                    OfficeWordAPIUtil.AddBookmark("RecoveryTimeCalculator", doc);
                    RecoveryTimeCalculator(doc, data, surveys, isQuick, theme, number++);
                }

                //Add Bandwidth Speedtest
                try
                {
                    //Try to check nulls and generate speedtest if we can
                    List<Ndt> listNdtResult = data.GetNdtServer();

                    // The gauges and their bookmark are added only when a download speed was
                    // recorded.
                    if (!string.IsNullOrEmpty(data.downloadSpeed))
                    {
                        OfficeWordAPIUtil.AddBookmark("NetworkSpeedTest", doc);
                        AddSpeedtestGauges(doc, data, number++);
                    }
                }
                catch (Exception)
                {
                }

                //Add Server Summary
                OfficeWordAPIUtil.AddBookmark("ServerSummary", doc);
                // The server, workstation, cloud service, SQL and Exchange sections are added
                // unconditionally, in that order, each behind its own bookmark.
                ServerSummary(doc, data, surveys, isQuick, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Add Workstation Summary
                OfficeWordAPIUtil.AddBookmark("WorkstationSummary", doc);
                WorkstationSummary(doc, data, surveys, isQuick, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Add Cloud Services
                OfficeWordAPIUtil.AddBookmark("CloudServices", doc);
                CloudServices(doc, data, cloudServices, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Add SQL Summary
                OfficeWordAPIUtil.AddBookmark("SqlServers", doc);
                SqlServers(doc, data, number++);
                OfficeWordAPIUtil.AddPageBreakNew(doc);

                //Add Exchange Summary
                OfficeWordAPIUtil.AddBookmark("ExchangeServers", doc);
                // As the last section, it uses the current number without incrementing it.
                ExchangeServers(doc, data, number);

                // Saving happens only after every section has been added, so a failure anywhere
                // above leaves the output stream untouched.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown. Callers get no signal apart from a
                // missing or empty output.
                ReportLogger.Log($"Error generating document: {e}");
            }

            // This runs after the try and catch, so the original culture is restored whether
            // generation succeeded or failed.
            Thread.CurrentThread.CurrentCulture = curCulture;
        }

        /// <summary>
        /// Adds a numbered risk score heading, an explanation, and a risk meter image. The meter
        /// receives a list of scores: the current score is added only when it is above 1, and the
        /// previous score is appended when an earlier issue list is given. For example, a current
        /// score of 40 with no earlier list gives [40], while a current score of 1 with an earlier
        /// score of 30 gives [30].
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, int num)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S6", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc,
                IL8NHelper._getstring(category, "S153", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") +
                " ", HorizontalAlignmentType.Both, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var current = Issue.CalculateRiskScore(issueList);
            var flag = new List<int>();
            string risk = "";
            // The critical issues sentence is shown only for scores above 1. For scores of 0 or 1
            // an empty paragraph is written in its place.
            if (current > 1)
            {
                risk = IL8NHelper._getstring(category, "S154", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.") + " ";
                flag.Add(current);
            }


            if (oldIssueList != null)
            {
                var previous = Issue.CalculateRiskScore(oldIssueList);
                flag.Add(previous);
            }

            // Two meter images are passed in, and the utility chooses between them.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, flag, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, risk, HorizontalAlignmentType.Both, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Adds the issues summary heading and explanation, a bar chart of issues grouped by the
        /// key used in the sorted dictionary from IssueUtil, a weighted score caption, and a legend
        /// table built from the same grouped data.
        /// </summary>
        public static void IssueSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, int num)
        {
            OfficeWordAPIUtil.AddBookmark("IssuesSummary", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, num + " - " + IL8NHelper._getstring(category, "S7", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc,
            IL8NHelper._getstring(category, "S159", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."),
            HorizontalAlignmentType.Both, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            var current = Issue.CalculateRiskScore(issueList);
            // Built once and shared by the chart and the legend, so both show the same issue
            // groups.
            SortedDictionary<int, List<IssueObj>> flag = IssueUtil.GetIssueList(issueList, oldIssueList);

            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);


            // Exactly one of three chart styles is drawn, based on the report style's chart
            // quality. Any other quality value adds no chart, but the caption and the legend are
            // still added.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var b = ChartsAndGraphs.IssueBarGraph(flag, IL8NHelper._getstring(category, "S160", "Overall Issue Score"), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(b, HorizontalAlignmentType.Center));
                b.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var b = ChartsAndGraphs.IssueBarGraphBigger(flag, IL8NHelper._getstring(category, "S160", "Overall Issue Score"), false,
                    new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                // The larger chart is scaled to a width of 640 and a third of its pixel height.
                // For example, an image 900 high is placed at a height of 300.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(b,
                    640, b.Height / 3, HorizontalAlignmentType.Center));
                // The chart image is disposed once its paragraph has been built, so it must not be
                // used after this point.
                b.Dispose();

            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                var b = ChartsAndGraphs.IssueBarGraphBigger(flag, IL8NHelper._getstring(category, "S160", "Overall Issue Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(b,
                    640, b.Height / 3, HorizontalAlignmentType.Center));
                b.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Run runOne = OfficeWordAPIUtil.CreateRun(
            IL8NHelper._getstring(category, "S161", "Weighted Score") + ": ", true, false, false);
            Run runTwo = OfficeWordAPIUtil.CreateRun(
            IL8NHelper._getstring(category, "S162", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
            // The bold label and the plain formula text are joined into one centered paragraph.
            Independentsoft.Office.Word.Paragraph paragraphLegacy =
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            paragraphLegacy.Add(runOne);
            paragraphLegacy.Add(runTwo);
            doc.Body.Add(paragraphLegacy);



            OfficeWordAPIUtil.AddEmptyParagraph(doc, 3);

            // The legend's 3D flag follows the chart quality, so the legend matches the chart
            // drawn above.
            ReportModernUtil.IssueGraphLegendTableReportModernization(flag, doc, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D,
                new ChartSettings(_reportStyle.GetAlphaValue()));
        }

        /// <summary>
        /// Writes the table of contents as links to section bookmarks. Its numbering repeats the
        /// body's conditions: the issue count, recommendation together with Obvenia, not quick, and
        /// the recovery time calculator check. For example, with issues, a full assessment, no
        /// recommendation and no calculator, it numbers Your Environment 1, Risk Scores 2, Issues
        /// Summary 3, Initial Backup Requirements 4 (with 4.1 and 4.2), Existing Backup Solution 5,
        /// and so on.
        /// </summary>
        public static void TableOfContent(WordDocument doc, List<Survey.Model.Survey> surveys, bool isQuick, DiskSpaceCalculator dsc, bool showRecommendation, bool isForObvenia, List<IssueDetail> issueList)
        {
            int number = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S163", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The modernized layout passes the number separately and sends subsections as bookmark
            // and label pairs. The other layout builds the prefix text itself and writes
            // subsections as tab-indented lines.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("YourEnvironment", IL8NHelper._getstring(category, "S5", "Your Environment"), number, doc);
                number++;

                if (issueList.Count > 0)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S6", "Risk Scores"), number, doc);
                    number++;

                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssuesSummary", IL8NHelper._getstring(category, "S7", "Issues Summary"), number, doc);
                    number++;
                }

                //Complete Environment
                //Minimal Set (Critical Systems Only)
                List<KeyValuePair<string, string>> extra = new List<KeyValuePair<string, string>>();
                // The subsection labels are given their full prefix text here, using the parent
                // number before it is incremented.
                extra.Add(new KeyValuePair<string, string>("CompleteEnvironment", number + ".1 - " + IL8NHelper._getstring(category, "S9", "Complete Environment")));
                extra.Add(new KeyValuePair<string, string>("MinimalSet", number + ".2 - " + IL8NHelper._getstring(category, "S10", "Minimal Set (Critical Systems Only)")));
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("InitialBackupRequirements", IL8NHelper._getstring(category, "S8", "Initial Backup Requirements"), number, doc, extra);
                number++;

                // This uses the same condition as the body, so the recommendation appears only in
                // Obvenia reports that passed the recommendation check.
                if (showRecommendation & isForObvenia)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RecommendedBDRSolution", IL8NHelper._getstring(category, "S11", "Recommended BDR Solution"), number, doc);
                    number++;
                }

                if (!isQuick)
                {
                    // Full assessments only, matching the body.
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExistingBackupSolution", IL8NHelper._getstring(category, "S12", "Existing Backup Solution"), number, doc);
                    number++;
                }

                if (ShowRecoveryTimeCalculator(surveys))
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RecoveryTimeCalculator", IL8NHelper._getstring(category, "S13", "Recovery Time Calculator"), number, doc);
                    number++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("NetworkSpeedTest", IL8NHelper._getstring(category, "S14", "Network Speed Test"), number, doc);
                number++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ServerSummary", IL8NHelper._getstring(category, "S15", "Server Summary"), number, doc);
                number++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("WorkstationSummary", IL8NHelper._getstring(category, "S16", "Workstation Summary"), number, doc);
                number++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("CloudServices", IL8NHelper._getstring(category, "S17", "Cloud Services"), number, doc);
                number++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("SqlServers", IL8NHelper._getstring(category, "S18", "SQL Servers"), number, doc);
                number++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ExchangeServers", IL8NHelper._getstring(category, "S19", "On-Premises Exchange Servers"), number, doc);
                number++;
            }
            else
            {
                // In this branch the number is joined into the prefix string, followed by a dash
                // separator.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("YourEnvironment", IL8NHelper._getstring(category, "S5", "Your Environment"), number + " - ", doc);
                number++;

                if (issueList.Count > 0)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S6", "Risk Scores"), number + " - ", doc);
                    number++;

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssuesSummary", IL8NHelper._getstring(category, "S7", "Issues Summary"), number + " - ", doc);
                    number++;
                }
                OfficeWordAPIUtil.AddHyperlinkToBookmark("InitialBackupRequirements", IL8NHelper._getstring(category, "S8", "Initial Backup Requirements"), number + " - ", doc);
                // Subsection lines share the parent number and are indented by a leading tab. Only
                // after both are added is the counter incremented.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("CompleteEnvironment", IL8NHelper._getstring(category, "S9", "Complete Environment"), "\t" + number + ".1 - ", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("MinimalSet", IL8NHelper._getstring(category, "S10", "Minimal Set (Critical Systems Only)"), "\t" + number + ".2 - ", doc);
                number++;

                if (showRecommendation & isForObvenia)
                {
                    // Uses the same combined condition as the modernized branch and the body.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RecommendedBDRSolution", IL8NHelper._getstring(category, "S11", "Recommended BDR Solution"), number + " - ", doc);
                    number++;
                }

                if (!isQuick)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("ExistingBackupSolution", IL8NHelper._getstring(category, "S12", "Existing Backup Solution"), number + " - ", doc);
                    number++;
                }

                if (ShowRecoveryTimeCalculator(surveys))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RecoveryTimeCalculator", IL8NHelper._getstring(category, "S13", "Recovery Time Calculator"), number + " - ", doc);
                    number++;
                }

                // From here on, the remaining entries are numbered in sequence with no further
                // conditions.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkSpeedTest", IL8NHelper._getstring(category, "S14", "Network Speed Test"), number + " - ", doc);
                number++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("ServerSummary", IL8NHelper._getstring(category, "S15", "Server Summary"), number + " - ", doc);
                number++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("WorkstationSummary", IL8NHelper._getstring(category, "S16", "Workstation Summary"), number + " - ", doc);
                number++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("CloudServices", IL8NHelper._getstring(category, "S17", "Cloud Services"), number + " - ", doc);
                number++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("SqlServers", IL8NHelper._getstring(category, "S18", "SQL Servers"), number + " - ", doc);
                number++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("ExchangeServers", IL8NHelper._getstring(category, "S19", "On-Premises Exchange Servers"), number + " - ", doc);
                number++;
            }
        }
    }
}
