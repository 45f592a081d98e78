/*
 * Builds a PCI risk profile Word document and writes it to the given stream.
 * GenerateAssessmentDocument sets the thread culture and creates a portrait document with styles,
 * headers, a cover and a linked table of contents. It then gathers issue details for the current
 * assessment and, when supplied, a previous one through PCIRiskAnalysis. Both lists are ordered
 * highest score first, and for baseline reports the current list is trimmed against the previous
 * one before RiskScore and IssuesSummary render them. IssuesSummary reads the report style from a
 * static field that GenerateAssessmentDocument fills, so it relies on that call coming first.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.IL8N;
using Color = System.Drawing.Color;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    /// <summary>
    /// Every field and method is static, so settings such as the stored report style are shared by
    /// all callers rather than held per report.
    /// </summary>
    public class PCIRiskProfile
    {
        // Initialize the category for IL8N string usage
        static string category = "PCI Risk Profile";

        // This dictionary contains the RGB values for each device based on the os
        public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

        public static int id = 1;

        /// <summary>
        /// Shared Word colour objects; _gray65 is built from the RGB triple 89, 89, 89.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static string _defaultFontName = "Calibri";
        public static int _spacesBetweenSections = 3;
        /// <summary>
        /// Shared RGB colours for report drawing, kept as System.Drawing values rather than Word
        /// colour objects.
        /// </summary>
        public static Color _customRed = Color.FromArgb(226, 41, 38);
        public static Color _customGreen = Color.FromArgb(8, 117, 67);
        public static Color _customYellow = Color.FromArgb(232, 223, 94);

        /// <summary>
        /// Set at the start of GenerateAssessmentDocument and read later by IssuesSummary, so
        /// IssuesSummary needs that assignment to have happened first.
        /// </summary>
        private static IReportStyle _reportStyle;

        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, SecurityAssessment sa, List<Survey.Model.Survey> newSurveys, List<WifiScan> wifiScans,
            AssessmentData oldData, SecurityAssessment oldSa, List<Survey.Model.Survey> oldSurveys, List<WifiScan> oldWifiScans, Survey.Model.Survey newIssueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet,
            string[] savedServices, List<OpenVas7Scan> internalScans, List<OpenVas7Scan> oldInternalScans,
            string reportName = "PCI Risk Profile", bool isBaseline = false)
        {
            // The reportName argument, including its default, is always replaced by the localized
            // S28 string, with "PCI Risk Profile" as the fallback; the headers and report name
            // below use this value.
            reportName = reportName = $"{IL8NHelper._getstring(category, "S28", "PCI Risk Profile")}";

            // The caller's culture is captured so it can be put back after the report is built,
            // even when generation fails.
            System.Globalization.CultureInfo current = Thread.CurrentThread.CurrentCulture;

            _reportStyle = reportStyle;

            // build detect by service list inside security assesment
            data.BuildDetectByServiceList(savedServices);

            // Number formatting in the document follows data.culture when it is set and en-US when
            // it is null or empty.
            try
            {

                // In case of European customers, we need to make sure we save the number with commas always 450.50
                // See localization here: https://msdn.microsoft.com/en-us/library/78h39ddf(v=vs.110).aspx
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                //utility object
                OfficeWordAPIUtil utility = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charter = new ChartsAndGraphs(theme);

                // Create document object
                WordDocument doc = new WordDocument();
                // The style is made portrait with a header padding of 80 before the section size
                // is taken from GetPortraitPageSize and before the headers and cover table are
                // built from the style.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Styles must exist before the "Heading 1" paragraph styles below are applied.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles(); //Initializes the styles so we can use them later

                //Headers and Footers
                _reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S1", "PCI ASSESSMENT"));

                // Set report name
                _reportStyle.ReportName = new List<string> { $"{IL8NHelper._getstring(category, "S28", reportName)}",
                    $"{IL8NHelper._getstring(category, "S29", "PCI Assessment")}" };

                //Cover Table
                _reportStyle.AddCoverTable(doc);

                // Each table of contents entry links to a bookmark name ("Overview", "RiskScore",
                // "IssueSummary") that must match a later AddBookmark call, or the link has no
                // target.
                OfficeWordAPIUtil.AddPageBreak(doc); //page break and start Table of Contents
                OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S2", "Table of Contents")}", "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", $"{IL8NHelper._getstring(category, "S3", "Overview")}", $"{IL8NHelper._getstring(category, "S4", "1 - ")}", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", $"{IL8NHelper._getstring(category, "S5", "Risk Score")}", $"{IL8NHelper._getstring(category, "S6", "2 - ")}", doc);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", $"{IL8NHelper._getstring(category, "S7", "Issue Summary")}", $"{IL8NHelper._getstring(category, "S8", "3 - ")}", doc);

                // The Overview bookmark is placed on the new page, just before its heading, so the
                // link lands on the section start.
                OfficeWordAPIUtil.AddPageBreak(doc); //page break and start Overview section
                OfficeWordAPIUtil.AddBookmark("Overview", doc);

                Overview(doc);

                OfficeWordAPIUtil.AddPageBreak(doc); //page break to start the Vulnerability Scan report

                // Scan data is used only when the builder reports scans and is an OpenVas7Builder;
                // in any other case the cast or the HasScans check leaves null, and null scans go
                // to GetIssueDetails.
                OpenVas7Builder openVasBuilder = null;
                List<OpenVas7Scan> openvasScans = null;
                if (data != null)
                {
                    if (data.OpenVasBuilder != null)
                    {
                        openVasBuilder = data.OpenVasBuilder.HasScans() ? data.OpenVasBuilder as OpenVas7Builder : null;

                        openvasScans = openVasBuilder != null ? openVasBuilder.GetScans().ToList() : null;
                    }
                }

                OpenVas7Builder oldOpenVasBuilder = null;
                List<OpenVas7Scan> oldOpenvasScans = null;
                List<IssueDetail> oldIssueList = null;
                // The previous assessment is optional; without oldData, oldIssueList stays null
                // and the later sections show only the current results.
                if (oldData != null)
                {
                    if (oldData.OpenVasBuilder != null)
                    {
                        oldOpenVasBuilder = oldData.OpenVasBuilder.HasScans() ? oldData.OpenVasBuilder as OpenVas7Builder : null;

                        oldOpenvasScans = oldOpenVasBuilder != null ? oldOpenVasBuilder.GetScans().ToList() : null;
                    }

                    // Old Issue List
                    oldIssueList = PCIRiskAnalysis.GetIssueDetails(oldData, oldSa, oldSurveys, oldWifiScans, oldOpenvasScans, oldIssueExceptionWorksheet, savedServices, oldInternalScans);
                    // The comparer sorts in ascending order, so the reverse puts the highest
                    // scores first, e.g. scores 20, 80, 50 sort to 20, 50, 80 and end as 80, 50,
                    // 20.
                    oldIssueList.Sort(new IssueDetailComparer());
                    oldIssueList.Reverse(); // reverse the sorted list to get the highest scores first
                }

                // New Issue List
                List<IssueDetail> issueList = PCIRiskAnalysis.GetIssueDetails(data, sa, newSurveys, wifiScans, openvasScans, newIssueExceptionWorksheet, savedServices, internalScans);

                //sorts and reverses the list of issue details
                issueList.Sort(new IssueDetailComparer());
                issueList.Reverse(); // reverse the sorted list to get the highest scores first



                // if this is a mid assessment report, remove the issues from the issue list that are not in the old issue list
                // this ensures that mid assessment reports do not include new issues that were introduced during the previous sprint
                if (isBaseline && oldIssueList != null)
                {
                    // Its result is not assigned, so it works on issueList in place, trimming it
                    // against the previous list before both sections read it.
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }

                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                // oldIssueList may be null here, and RiskScore and IssuesSummary each check for
                // that.
                RiskScore(doc, issueList, oldIssueList);

                OfficeWordAPIUtil.AddPageBreak(doc); //page break to start the issues section
                OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
                IssuesSummary(doc, issueList, oldIssueList, isBaseline);

                //Save and close the Word document
                doc.Save(outStream);

            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed; doc.Save is the last step in the try block,
                // so a failure before it means nothing is written to outStream.
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Runs after both success and a logged failure, because the catch block does not
            // rethrow.
            Thread.CurrentThread.CurrentCulture = current;
        }

        /// <summary>
        /// Writes fixed, localized introductory text: a heading, three justified paragraphs, three
        /// bullet points and a closing paragraph.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            //Overview Section
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S9", "Overview")}", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S10", "Risk management, a component of the PCI assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of PAN and PIN data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required.")}", HorizontalAlignmentType.Justify); //Justified
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S11", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls.")}", HorizontalAlignmentType.Justify); //Justified
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S12", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:")}", HorizontalAlignmentType.Justify); //Justified
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each bullet is its own paragraph built from a single run; BulletPointParagraph
            // supplies the bullet formatting.
            Paragraph paragraph = new Paragraph();
            Run run = new Run();
            run = OfficeWordAPIUtil.CreateRun($"{IL8NHelper._getstring(category, "S13", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;")}");
            paragraph = OfficeWordAPIUtil.BulletPointParagraph(run);
            doc.Body.Add(paragraph);

            paragraph = new Paragraph();
            run = new Run();
            run = OfficeWordAPIUtil.CreateRun($"{IL8NHelper._getstring(category, "S14", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;")}");
            paragraph = OfficeWordAPIUtil.BulletPointParagraph(run);
            doc.Body.Add(paragraph);

            paragraph = new Paragraph();
            run = new Run();
            run = OfficeWordAPIUtil.CreateRun($"{IL8NHelper._getstring(category, "S15", "Ongoing evaluation and monitoring of the risk mitigation measures.")}");
            paragraph = OfficeWordAPIUtil.BulletPointParagraph(run);
            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S16", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels.")}", HorizontalAlignmentType.Justify); //Justified
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the risk score heading, a meter image built from the current score and the
        /// previous score when there is one, and a message depending on the current score.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S17", "Risk Score")}", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S18", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.")}" + $" {IL8NHelper._getstring(category, "S31", "The score is risk associated with the highest risk issue.")}", HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The same calculation is applied to the previous list below, so the two values can be
            // compared on one meter.
            int score = Issue.CalculateRiskScore(issueList);

            // Create a collection to store possible multiple scores
            List<Int32> scores = new List<Int32>();

            // Create a string message based on the oldScore and the newScore
            string message = "";
            // The current score joins the meter list only when it is above zero; with a score of 0
            // the message stays empty and no current value is drawn.
            if (score > 0)
            {
                message = $"{IL8NHelper._getstring(category, "S19", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.  ")}";

                // Insert the score into the list
                scores.Add(score);
            }

            // The previous list's score is added after the current one; in this branch the
            // variable named newScore holds the old list's score. For current 70 and previous 85
            // the meter gets [70, 85]; for current 0 and previous 85 it gets only [85].
            if (oldIssueList != null)
            {
                // Calculate the second score
                int newScore = Issue.CalculateRiskScore(oldIssueList);

                scores.Add(newScore);
            }

            bool Risk_Meter = OfficeWordAPIUtil.Risk_Meter;
            // Both meter flags from OfficeWordAPIUtil are passed, leaving the choice of meter
            // image to RiskMeterUtil; the scores list may be empty when the current score is 0 and
            // there is no previous list.
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, scores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // When the score was 0 this adds an empty justified paragraph, since message was never
            // set.
            OfficeWordAPIUtil.AddParagraph(doc, message, HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S20", "If additional information is needed, please consult the Evidence of PCI Compliance. ")}", HorizontalAlignmentType.Justify);
        }

        /// <summary>
        /// Writes the issues heading and introduction, a weighted issue bar chart in the style's
        /// chart quality, a line explaining the weighted score, and a legend table built from the
        /// same grouped issue data.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, bool isBaseline)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"{IL8NHelper._getstring(category, "S21", "Issues Summary")}", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The baseline wording adds a sentence that new issues are left out, and it is used
            // only when a previous list actually exists, matching the trimming done in
            // GenerateAssessmentDocument.
            if (isBaseline && oldIssueList != null)
            {
                OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S22", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.  Baseline reports do not include new issues that may have arisen since the previous scan.")}", HorizontalAlignmentType.Justify);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, $"{IL8NHelper._getstring(category, "S23", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.")}", HorizontalAlignmentType.Justify);

            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            int score = Issue.CalculateRiskScore(issueList);

            //uses issue lists to create a graph
            SortedDictionary<int, List<IssueObj>> issueSortObj = IssueUtil.GetIssueList(issueList, oldIssueList);

            // Exactly one chart branch runs for Legacy, Standard2D or Transparent3D; any other
            // chart quality leaves the section without a chart but still writes the score line and
            // legend.
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap chart1 = ChartsAndGraphs.IssueBarGraph(issueSortObj, $"{IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score")}");
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart1, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                // The bitmap is disposed once it has been turned into a document paragraph.
                chart1.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap chart2 = ChartsAndGraphs.IssueBarGraphBigger(issueSortObj, $"{IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score")}", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The image is placed at width 640 and a third of the bitmap's pixel height, e.g.
                // a 1200-pixel-high chart is given a height of 400.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart2, 640, chart2.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                chart2.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // The same call as the Standard2D branch, except the true flag selects the
                // transparent 3D rendering, with the alpha value from the report style.
                Bitmap chart3 = ChartsAndGraphs.IssueBarGraphBigger(issueSortObj, $"{IL8NHelper._getstring(category, "S30", "Overall Weighted Issue Score")}", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart3, 640, chart3.Height / 3, Independentsoft.Office.Word.HorizontalAlignmentType.Justify));
                chart3.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The label and the formula are joined into one paragraph as two runs, so they appear
            // on a single line.
            Run run1 = OfficeWordAPIUtil.CreateRun($"{IL8NHelper._getstring(category, "S26", "Weighted Score: ")}", true);
            Run run2 = OfficeWordAPIUtil.CreateRun($"{IL8NHelper._getstring(category, "S27", "Risk Score x Number of Incidents = Total points: Total percent (%)")}");
            Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("");
            paragraph.Add(run1);
            paragraph.Add(run2);
            doc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            // The legend gets the same transparency choice and alpha setting as the chart, so its
            // colours match the bars drawn above.
            ChartsAndGraphs.IssueGraphLegendTable(issueSortObj, doc, _reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(_reportStyle.GetAlphaValue()));

        }
    }
}
