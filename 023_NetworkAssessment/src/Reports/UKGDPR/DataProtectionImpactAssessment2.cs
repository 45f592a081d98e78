/*
 * Builds the UK GDPR Data Protection Impact Assessment as a Word document, either as a byte array
 * or written to a caller's stream. Control runs from GenerateAssessmentDocument, which sets the
 * thread culture, page layout and headers. It then writes the cover page, table of contents and
 * overview text. GetIssueDetails fills the UK GDPR, ISO 27001 and overall issue lists on a
 * DataProtectionImpactAssessmentVariables object. The risk score, issue graph and issue summary
 * sections only read those lists, so that call must come before them. The snapshot flag on the
 * same object switches titles, wording and which issue types are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;
using IL8NHelper = NetworkAssessment.IL8N.IL8NHelper;
using Exception = System.Exception;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.UKGDPR.Util;

namespace NetworkAssessment.Reports.UKGDPR
{
    public class DataProtectionImpactAssessment2
    {
        /// <summary>
        /// Category key for every IL8NHelper._getstring lookup here; each lookup also passes an
        /// S-numbered key and the default English text.
        /// </summary>
        private static readonly string category = "UKGDPRDataProtectionImpactAssessment";
        /// <summary>
        /// Returns the finished document as bytes. GenerateAssessmentDocument catches and logs its
        /// own exceptions, so a failure before Save gives back an empty array rather than throwing.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> survey, string[] savedServices, bool forBrivolorSnapshotReport = false)
        {
            // The variables object carries the snapshot flag, the report style and later the issue
            // lists between the section methods.
            var dpiaVariables = new DataProtectionImpactAssessmentVariables();
            dpiaVariables.isForSnapshotBrivolorReport = forBrivolorSnapshotReport;
            var outStream = new MemoryStream();
            // GenerateAssessmentDocument reads its layout settings from _reportStyle, so this has
            // to be set before the call.
            dpiaVariables._reportStyle = reportStyle;
            GenerateAssessmentDocument(theme, reportStyle, data, securityData, internalScanList, externalScansList, survey, outStream, savedServices, dpiaVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// Callers that use this method directly must pass variables whose _reportStyle is already
        /// set, because it is dereferenced at once. The steps run in a fixed order: page setup,
        /// headers, cover, contents, overview, issue gathering, then the three issue-based
        /// sections. Any exception is logged and not rethrown, and the document is only written to
        /// outStream when every step succeeds.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, List<Survey.Model.Survey> surveys, Stream outStream, string[] savedServices, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            // The run date is set on both the passed style and the style held by the assessment
            // data.
            reportStyle.SetRunDateAd(data, false);
            data.reportStyle.SetRunDateAd(data, false);
            // The caller's culture is saved here and put back after the try/catch, so it is
            // restored whether generation succeeds or fails.
            var curentCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                // With no culture on the data, formatting falls back to en-US. An unrecognised
                // culture name throws inside the try, so it is logged instead of escaping.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                // This report is always portrait, with a header padding of 80, whatever the style
                // held before.
                dataProtectionImpactAssessmentVariables._reportStyle.IsLandscape = false;
                dataProtectionImpactAssessmentVariables._reportStyle.HeaderPadding = 80;
                var officeApi = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);

                // Create a new Word document
                var doc = new WordDocument();
                // A single section carries the shared margins and the portrait page size for the
                // whole document.
                var margins = OfficeWordAPIUtil.Margins;

                var s = new Section();
                s.PageMargins = margins;

                s.PageSize = dataProtectionImpactAssessmentVariables._reportStyle.GetPortraitPageSize();

                doc.Body.Section = s;

                // Styles and the list style must exist before any styled paragraph or list item is
                // added below.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The snapshot report uses the S25 title in the header and report name, and the
                // full report uses S2. The S18 header text and the S1 first name are the same in
                // both.
                if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update"), IL8NHelper._getstring(category, "S18", "UK GDPR ASSESSMENT"), reportStyle, theme);
                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S25", "Data Protection Impact Assessment Update") };
                }
                else
                {
                    dataProtectionImpactAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment"), IL8NHelper._getstring(category, "S18", "UK GDPR ASSESSMENT"), reportStyle, theme);
                    dataProtectionImpactAssessmentVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "UK GDPR Assessment"), IL8NHelper._getstring(category, "S2", "Data Protection Impact Assessment") };
                }

                // The cover table comes first, followed by a page break, so the contents start on
                // a new page.
                dataProtectionImpactAssessmentVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Table of Contents
                SetToC(doc);

                //Overview
                Overview(doc);

                // The section methods after this line read UKGDPRIssues, ISO27001Issues and
                // OverallIssues, which are only filled by this call.
                GetIssueDetails(dataProtectionImpactAssessmentVariables, surveys, securityData, data, internalScanList, externalScansList, savedServices, reportStyle);

                //Risk Score
                RiskScoreSection(doc, dataProtectionImpactAssessmentVariables);

                //Issue Graph
                IssueGraphSection(doc, dataProtectionImpactAssessmentVariables);

                //Issue Summary
                IssueSummarySection(doc, dataProtectionImpactAssessmentVariables);

                // Save the document
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error generating document: " + e);
            }

            Thread.CurrentThread.CurrentCulture = curentCultureInfo;
        }

        /// <summary>
        /// Writes the contents heading and one link per section. The bookmark names here
        /// ("Overview", "RiskScore", "IssueGraph", "IssueSummary") must match the names the section
        /// methods pass to AddBookmark, or the links have no target.
        /// </summary>
        public static void SetToC(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The modernised layout passes the entry number as an integer. The other layout passes
            // a text prefix such as "1 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(category, "S4", "Overview"), 1, doc);

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), 2, doc);

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueGraph", IL8NHelper._getstring(category, "S28", "Issue Graph"), 3, doc);

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), 4, doc);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), "1 - ", doc);

                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S5", "Risk Score"), "2 - ", doc);

                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", IL8NHelper._getstring(category, "S28", "Issue Graph"), "3 - ", doc);

                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S6", "Issue Summary"), "4 - ", doc);
            }
        }

        /// <summary>
        /// Writes fixed introductory text only. It reads no assessment data, so it can run before
        /// the issue lists are filled.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            // The bookmark is added before the page-break heading. The later sections add theirs
            // after the heading.
            OfficeWordAPIUtil.AddBookmark("Overview", doc, null);
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Risk management, a component of the assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required.") + " " + IL8NHelper._getstring(category, "S8", "This document provides a risk analysis with an emphasis on the protection of personal data."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S9", "After performing the risk analysis, the next step in the risk management process is to develop and implement a Risk Treatment Plan. ") + " " + IL8NHelper._getstring(category, "S23", "The purpose of a Risk Treatment Plan is to provide structure for the evaluation, prioritisation, and implementation of risk-reducing measures and controls."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "Risk prioritisation and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score\". The implementation components of the plan include:"), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The three list items share level 0 and the same final argument, so they form a
            // single flat list.
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S10", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed."), 0, false);
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S11", "Recommendation(s) of measures and controls selected to reduce the risk of an issue."), 0, false);
            OfficeWordAPIUtil.AddListParagraph(doc, IL8NHelper._getstring(category, "S12", "Ongoing evaluation and monitoring of the risk mitigation measures."), 0, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }
        /// <summary>
        /// Writes the overall risk meter and its explanation, then a table with one meter row per
        /// framework. It depends on GetIssueDetails having filled all three issue lists.
        /// </summary>
        public static void RiskScoreSection(WordDocument doc, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, IL8NHelper._getstring(category, "S5", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "The Risk Score is a value from 0 to 100, where 100 represents significant risk potential.") + " " + IL8NHelper._getstring(category, "S19", "The score is based on the issues with the highest risk identified during the assessment."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The overall score comes from the union of both frameworks' issues, so a high score
            // in either one raises it.
            int highestRiskScore = Issue.CalculateRiskScore(dataProtectionImpactAssessmentVariables.OverallIssues);
            var riskscores = new List<int>();
            string riskScoreDescription = "";
            // An empty list or a computed score of exactly 1 is forced to 0. For example, if
            // CalculateRiskScore returns 1, riskscores stays empty and riskScoreDescription stays
            // "".
            if (dataProtectionImpactAssessmentVariables.OverallIssues.Count == 0 || highestRiskScore == 1) highestRiskScore = 0;
            // Only a positive score gets a description and a meter value. The snapshot report
            // points the reader to the update report (S27) instead of the plan (S15).
            if (highestRiskScore > 0)
            {
                if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
                {
                    riskScoreDescription = IL8NHelper._getstring(category, "S27", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan Update report.");
                }
                else
                {
                    riskScoreDescription = IL8NHelper._getstring(category, "S15", "Several critical issues were identified. Identified issues should be investigated and addressed according to the Risk Treatment Plan.");
                }
                riskscores.Add(highestRiskScore);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            var show20202MeterStyle = OfficeWordAPIUtil.Risk_Meter;
            // With riskscores empty, the meter image is drawn with no score value.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, riskscores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, riskScoreDescription, HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The snapshot wording (S26) asks for a full assessment, because the snapshot does not
            // produce the Evidence of Compliance that S16 refers to.
            if (dataProtectionImpactAssessmentVariables.isForSnapshotBrivolorReport)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S26", "If additional information is needed on how the Risk Score was determined, please perform a full UK GDPR assessment and consult the Evidence of Compliance report produced from the assessment."), HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S16", "If additional information is needed on how the Risk Score was determined, please consult the Evidence of Compliance."), HorizontalAlignmentType.Left);
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            //A Summarized Risk Score per Issue Table
            int[] riskScoreColumnWidths = { 16, 84 };
            var riskScoreTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headings =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Issue Type"), HorizontalAlignmentType.Left,bold:true),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Risk Score"), HorizontalAlignmentType.Left, bold:true)
            };
            ReportModernUtil.CreateHeaderRowReportModernization(headings, riskScoreColumnWidths, "", riskScoreTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // Rows are added in a fixed order, UK GDPR first and then ISO 27001. Each row gets its
            // own score from only that framework's issues.
            RiskScoreTableRow(dataProtectionImpactAssessmentVariables.UKGDPRIssues, riskScoreTable, IL8NHelper._getstring(category, "S29", "UK GDPR"));
            RiskScoreTableRow(dataProtectionImpactAssessmentVariables.ISO27001Issues, riskScoreTable, IL8NHelper._getstring(category, "S30", "ISO 27001"));
            doc.Body.Add(riskScoreTable);
        }
        /// <summary>
        /// Applies the same rule as the overall meter: an empty list or a score of 1 becomes 0, and
        /// only a positive score is passed to the meter. It then adds a two-cell row to the given
        /// table.
        /// </summary>
        public static void RiskScoreTableRow(List<IssueDetail> issueList, Table riskScoreTable, string issueType)
        {
            var riskscores = new List<int>();
            int highestRiskScore = Issue.CalculateRiskScore(issueList);
            if (issueList.Count == 0 || highestRiskScore == 1) highestRiskScore = 0;
            if (highestRiskScore > 0)
            {
                riskscores.Add(highestRiskScore);
            }
            var typeCell = new Cell();
            var meterCell = new Cell();
            var result = new Paragraph();
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // In the modernised layout the image is scaled to 500 wide, keeping its aspect
                // ratio. For example, a 1000×388 image gives scaleWidth 0.5, width 500 and height
                // 194. An image width of 0 would make the decimal division throw.
                var img = RiskMeterUtil.GetRiskMeterImage(riskscores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
                decimal scaleWidth = (decimal)500 / img.Width;
                decimal width = scaleWidth * img.Width;
                decimal height = scaleWidth * img.Height;
                result = ChartsAndGraphs.GetParagraphFromImageScale(img, (int)width, (int)height, HorizontalAlignmentType.Center);
                // Each meter image is disposed once it has been turned into a paragraph.
                img.Dispose();
            }
            else
            {
                // The older layout uses a fixed 500×194 size, whatever the image's own
                // proportions.
                var result2 = RiskMeterUtil.GetRiskMeterImage(riskscores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
                result = ChartsAndGraphs.GetParagraphFromImageScale(result2, 500, 194, HorizontalAlignmentType.Center);
                result2.Dispose();
            }
            typeCell.Add(OfficeWordAPIUtil.CreateParagraph(issueType, HorizontalAlignmentType.Left, bold: true));
            meterCell.Add(result);
            var row = new Row();
            row.Add(typeCell);
            row.Add(meterCell);
            // The row is added to the table first and then coloured with a white background and
            // the "tabletext" colour.
            ReportModernUtil.AddRowToTableReportModernization(riskScoreTable, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
            OfficeWordAPIUtil.SetRowColor(row, "white", "tabletext");
        }
        /// <summary>
        /// Writes the explanation text, the overall graph with its weighted-score legend, then one
        /// graph each for UK GDPR and ISO 27001. All three come from lists filled by
        /// GetIssueDetails.
        /// </summary>
        public static void IssueGraphSection(WordDocument doc, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, IL8NHelper._getstring(category, "S28", "Issue Graph"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "This section contains a summary of issues detected during the assessment process, and is based on industry-wide best practises for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment. An Overall Issue score of zero (0) means no issues were detected in the environment. It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.Left);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Overall Issue Graph
            IssueGraph(doc, dataProtectionImpactAssessmentVariables.OverallIssues, IL8NHelper._getstring(category, "S20", "Overall Issue Graph"), dataProtectionImpactAssessmentVariables);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend paragraph is built from a bold label run and a plain formula run, centred
            // under the overall graph.
            var score1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S21", "Weighted Score: "), true);
            var score2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S22", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false);
            var scoreLegend = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            scoreLegend.Add(score1);
            scoreLegend.Add(score2);
            doc.Body.Add(scoreLegend);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            IssueGraph(doc, dataProtectionImpactAssessmentVariables.UKGDPRIssues, IL8NHelper._getstring(category, "S31", "UK GDPR Issue Graph"), dataProtectionImpactAssessmentVariables);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            IssueGraph(doc, dataProtectionImpactAssessmentVariables.ISO27001Issues, IL8NHelper._getstring(category, "S32", "ISO27001 Issue Graph"), dataProtectionImpactAssessmentVariables);
        }

        /// <summary>
        /// Converts the issue list with IssueUtil.GetIssueList and adds a centred 14-point title.
        /// It then renders a bar chart in the style's chart quality, scaled to 640 wide.
        /// </summary>
        public static void IssueGraph(WordDocument doc, List<IssueDetail> issueList, string title, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            var issues = IssueUtil.GetIssueList(issueList);
            OfficeWordAPIUtil.AddParagraph(14, doc, title, HorizontalAlignmentType.Center, true);

            Paragraph issueGraphParagraph = new Paragraph();
            // A single settings object is shared by all three chart branches.
            ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);

            // If the chart quality matches none of the three branches, an empty paragraph is added
            // under the title instead of a chart.
            if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                var chart = (ChartsAndGraphs.IssueBarGraph(issues, "", extraChartSettings));
                // The legacy chart keeps its own height.
                issueGraphParagraph = ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                var chart = (ChartsAndGraphs.IssueBarGraphBigger(issues, "", false, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()),extraChartSettings));
                // The larger chart is drawn at three times the height it is shown at, using
                // integer division. For example, a height of 900 is placed as 300 under a width of
                // 640.
                issueGraphParagraph = ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            else if (dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Same as the Standard2D branch, except the third argument is true for the 3D
                // style. The alpha value comes from the report style in both cases.
                var chart = (ChartsAndGraphs.IssueBarGraphBigger(issues, "", true, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()), extraChartSettings));
                issueGraphParagraph = ChartsAndGraphs.GetParagraphFromImageScale(chart, 640, chart.Height / 3, HorizontalAlignmentType.Center);
                chart.Dispose();
            }
            doc.Body.Add(issueGraphParagraph);
        }
        /// <summary>
        /// Adds one summary table per framework under a shared Heading 1. The overall list has no
        /// table of its own here.
        /// </summary>
        public static void IssueSummarySection(WordDocument doc, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, IL8NHelper._getstring(category, "S6", "Issue Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            //GDPR Issues
            IssueTable(doc, dataProtectionImpactAssessmentVariables.UKGDPRIssues, IL8NHelper._getstring(category, "S33", "UK GDPR Issue Summary"), dataProtectionImpactAssessmentVariables);

            //ISO27001 Issues
            IssueTable(doc, dataProtectionImpactAssessmentVariables.ISO27001Issues, IL8NHelper._getstring(category, "S34", "ISO 27001 Issue Summary"), dataProtectionImpactAssessmentVariables);
        }
        /// <summary>
        /// Each table gets a Heading 2 title. The legend table is drawn in the 3D style only when
        /// the chart quality is Transparent3D.
        /// </summary>
        public static void IssueTable(WordDocument doc, List<IssueDetail> issueList, string heading, DataProtectionImpactAssessmentVariables dataProtectionImpactAssessmentVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, heading, "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var issues = IssueUtil.GetIssueList(issueList);

            ReportModernUtil.IssueGraphLegendTableReportModernization(issues, doc, dataProtectionImpactAssessmentVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(dataProtectionImpactAssessmentVariables._reportStyle.GetAlphaValue()));
        }

        /// <summary>
        /// Fills UKGDPRIssues, ISO27001Issues and OverallIssues on dpiaVariables, replacing any
        /// earlier lists. Each candidate issue type is checked with Issue.HasIssue, and only the
        /// types it reports are kept. Each kept issue is then checked against the compensating
        /// controls worksheet.
        /// </summary>
        public static void GetIssueDetails(DataProtectionImpactAssessmentVariables dpiaVariables, List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData ad, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> externalScans, string[] savedServices, IReportStyle reportStyle)
        {
            dpiaVariables.UKGDPRIssues = new List<IssueDetail>();
            // Takes the first survey with the compensating worksheet title, or null when none
            // exists. With null, MarkMitigatedOrFalsePositive leaves every issue unchanged.
            var ccw = SurveyHelper.GetSurveysWithTitle(surveys, GdprConstants.TITLE_COMPENSATINGWORKSHEET).FirstOrDefault();
            if (!dpiaVariables.isForSnapshotBrivolorReport)
            {
                // The full report checks every UK GDPR issue type, one fresh detail object and
                // fresh creds/privs lists per type.
                foreach (Issue.UKGDPRIssueDetailType type in Enum.GetValues(typeof(Issue.UKGDPRIssueDetailType)))
                {
                    var creds = new List<string>();
                    var privs = new List<string>();
                    var ui = new UKGDPRIssueDetail()
                    {
                        IssueType = type
                    };
                    // The detail is passed by ref, so the object added below is whatever HasIssue
                    // leaves in ui.
                    if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forSummary: true, forBrivolorSnapshotReport: dpiaVariables.isForSnapshotBrivolorReport))
                    {
                        dpiaVariables.UKGDPRIssues.Add(ui);
                        MarkMitigatedOrFalsePositive(ui, ccw);
                    }
                }
            }
            else
            {
                // The snapshot report checks only the SecurityOfProcessing UK GDPR type.
                var creds = new List<string>();
                var privs = new List<string>();
                var ui = new UKGDPRIssueDetail()
                {
                    IssueType = Issue.UKGDPRIssueDetailType.SecurityOfProcessing
                };
                if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forSummary: true, forBrivolorSnapshotReport: dpiaVariables.isForSnapshotBrivolorReport))
                {
                    dpiaVariables.UKGDPRIssues.Add(ui);
                    MarkMitigatedOrFalsePositive(ui, ccw);
                }
            }
            dpiaVariables.ISO27001Issues = new List<IssueDetail>();
            // ISO 27001 types are checked in both modes, but the snapshot report skips any type
            // UKGDPRUtils.IsSnapshotBlacklisted reports.
            foreach (Issue.ISO27001IssueDetailType type in Enum.GetValues(typeof(Issue.ISO27001IssueDetailType)))
            {
                if (dpiaVariables.isForSnapshotBrivolorReport && UKGDPRUtils.IsSnapshotBlacklisted(type)) continue;
                var creds = new List<string>();
                var privs = new List<string>();
                var ui = new ISO27001IssueDetail()
                {
                    IssueType = type
                };
                if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forSummary: true, forBrivolorSnapshotReport: dpiaVariables.isForSnapshotBrivolorReport))
                {
                    dpiaVariables.ISO27001Issues.Add(ui);
                    MarkMitigatedOrFalsePositive(ui, ccw);
                }
            }
            //Get Overall Issue List
            dpiaVariables.OverallIssues = dpiaVariables.UKGDPRIssues.Union(dpiaVariables.ISO27001Issues).ToList();
        }
        /// <summary>
        /// Checks the same issue types as GetIssueDetails, with the same snapshot rules, but
        /// returns them in one combined list. It leaves out forSummary, consults no worksheet and
        /// does not remove duplicates. Nothing is stored on a variables object.
        /// </summary>
        public static List<IssueDetail> GetUKGDPRIssueDetails(List<Survey.Model.Survey> surveys, SecurityAssessment sa, AssessmentData ad, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> externalScans, string[] savedServices, IReportStyle reportStyle, bool forBrivolorSnapshotReport = false)
        {
            var issues = new List<IssueDetail>();
            // The full report checks every UK GDPR type, and the snapshot checks only
            // SecurityOfProcessing, as in GetIssueDetails.
            if (!forBrivolorSnapshotReport)
            {
                foreach (Issue.UKGDPRIssueDetailType type in Enum.GetValues(typeof(Issue.UKGDPRIssueDetailType)))
                {
                    var creds = new List<string>();
                    var privs = new List<string>();
                    var ui = new UKGDPRIssueDetail()
                    {
                        IssueType = type
                    };
                    if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                    {
                        issues.Add(ui);
                    }
                }
            }
            else
            {
                var creds = new List<string>();
                var privs = new List<string>();
                var ui = new UKGDPRIssueDetail()
                {
                    IssueType = Issue.UKGDPRIssueDetailType.SecurityOfProcessing
                };
                if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                {
                    issues.Add(ui);
                }
            }

            foreach (Issue.ISO27001IssueDetailType type in Enum.GetValues(typeof(Issue.ISO27001IssueDetailType)))
            {
                // The same snapshot blacklist as in GetIssueDetails keeps the two issue sets in
                // line.
                if (forBrivolorSnapshotReport && UKGDPRUtils.IsSnapshotBlacklisted(type)) continue;
                var creds = new List<string>();
                var privs = new List<string>();
                var ui = new ISO27001IssueDetail()
                {
                    IssueType = type
                };
                if (Issue.HasIssue(ref ui, sa, ad, surveys, creds, privs, savedServices, reportStyle, externalScans, internalScans, forBrivolorSnapshotReport: forBrivolorSnapshotReport))
                {
                    issues.Add(ui);
                }
            }
            return issues;
        }

        /// <summary>
        /// Applies strikethrough to some of the issue's additional-information runs when the
        /// worksheet topic matching its IssueCodeId has one of two exact response strings. The
        /// match is case-sensitive. Nothing happens when the worksheet or the topic is missing.
        /// </summary>
        private static void MarkMitigatedOrFalsePositive(IssueDetail issue, Survey.Model.Survey ccw)
        {
            if (ccw != null)
            {
                var topic = SurveyHelper.GetTopicWithId(ccw, issue.IssueCodeId).FirstOrDefault();
                if (topic != null)
                {
                    if (topic.Response == "Mitigated through Compensating Control" || topic.Response == "False Positive")
                    {
                        try
                        {
                            // Starts at index 1 and steps by 3. For example, a count of 7 marks
                            // runs 1 and 4, and a count of 8 marks runs 1, 4 and 7. An exception
                            // part way through is discarded, leaving the runs marked so far.
                            for(int i = 1; i < issue.AdditionalInformationRuns.Count;i+= 3)
                            {
                                issue.AdditionalInformationRuns[i].SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.True;
                            }
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
