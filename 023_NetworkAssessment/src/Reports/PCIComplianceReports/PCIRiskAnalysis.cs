/*
 * Builds a PCI risk analysis Word document and writes it to a stream. GenerateAssessmentDocument
 * switches the thread culture to the one stored in the assessment data. It then lays out a
 * portrait section with a cover and a table of contents linked to bookmarks, and fills the
 * Overview, Risk Score and Issues Summary sections in that order. GetIssueDetails checks every
 * PciIssueType against the scan and survey data and attaches exception notes from a worksheet. The
 * resulting list, plus any survey issues, feeds both the risk score and the summary chart. Errors
 * are logged rather than thrown, and the previous culture is restored afterward.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Util;
using System.Drawing;
using NetworkAssessment.IL8N;
using System.IO;
using System.Threading;
using System.Linq;
using System.Globalization;

using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.PCIComplianceReports
{
    /// <summary>
    /// Per-run bundle that carries the report style and custom template into the section builders,
    /// so they can read the style without extra parameters.
    /// </summary>
    public class PCIRiskAnalysisVariables
    {
        /// <summary>
        /// Holds the caller's style object itself, so the portrait and header padding settings made
        /// during generation change that same object.
        /// </summary>
        public NetworkAssessment.style.IReportStyle _reportStyle;
        public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;
    }

    public class PCIRiskAnalysis
    {
        /// <summary>
        /// Every IL8NHelper lookup in this class passes this category together with an id such as
        /// "S1" and an English default text.
        /// </summary>
        private static string category = "PCI Risk Analysis";

        /// <summary>
        /// Space figures for one drive on one computer; the comparisons below order lists of these
        /// records.
        /// </summary>
        public struct myDisk
        {
            public string computer;
            public string drive;
            public double avail;
            public double used;
            public double total;
            public double pctUsed;
            public double pctFree;
        }

        /// <summary>
        /// Compares d2 to d1, so the sort runs from largest total down; totals 250 and 500 end up
        /// ordered 500, 250.
        /// </summary>
        public static Comparison<myDisk> sortTotal = delegate (myDisk d1, myDisk d2) { return d2.total.CompareTo(d1.total); };

        /// <summary>
        /// Descending by pctUsed, with the same reversed comparison as sortTotal.
        /// </summary>
        public static Comparison<myDisk> sortPctUsed = delegate (myDisk d1, myDisk d2) { return d2.pctUsed.CompareTo(d1.pctUsed); };

        /// <summary>
        /// Descending by avail, so the drive with the most free space comes first.
        /// </summary>
        public static Comparison<myDisk> sortFreeSpace = delegate (myDisk d1, myDisk d2) { return d2.avail.CompareTo(d1.avail); };

        // Generates the Risk Assessment Document and writes it to the given stream
        public static void GenerateAssessmentDocument(Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, NetworkAssessment.SQLite.Data.AssessmentData data, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScans, List<IssueDetail> surveyIssues, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, string[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, NetworkAssessment.Util.CustomReports.CustomReportTemplate passedCustomReportTemplate = null)
        {
            // A fresh bundle for each call, so separate report runs do not share style or template
            // state through it.
            PCIRiskAnalysisVariables pCIRiskAnalysisVariables = new PCIRiskAnalysisVariables();
            pCIRiskAnalysisVariables.customReportTemplate = passedCustomReportTemplate;

            // Captured before the try so the thread's culture can be put back at the end even when
            // generation fails.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;

            pCIRiskAnalysisVariables._reportStyle = reportStyle;

            // Used to filter the issues by service
            data.BuildDetectByServiceList(savedServices);

            try
            {
                // The culture governs number and date formatting in the generated text. A null or
                // empty culture falls back to en-US, while an unknown name throws into the catch
                // below and no document is saved.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Forces portrait layout and header padding on the style before the headers,
                // footers and cover table are built from it.
                pCIRiskAnalysisVariables._reportStyle.IsLandscape = false;
                pCIRiskAnalysisVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil owau = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // One section with the shared margins and the style's portrait page size;
                // CreateStyles supplies the style definitions that the "Heading 1" headings name.
                WordDocument document = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = pCIRiskAnalysisVariables._reportStyle.GetPortraitPageSize();
                document.Body.Section = section;
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // ReportName is assigned before AddCoverTable is called, and the header and footer
                // texts are localized under the class category.
                pCIRiskAnalysisVariables._reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S1", "PCI Risk Analysis"), IL8NHelper._getstring(category, "S2", "PCI ASSESSMENT"));
                pCIRiskAnalysisVariables._reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S28", "PCI Assessment"), IL8NHelper._getstring(category, "S29", "PCI Risk Analysis") };
                pCIRiskAnalysisVariables._reportStyle.AddCoverTable(document);

                // Add a page break
                OfficeWordAPIUtil.AddPageBreak(document);

                // Table of Contents
                OfficeWordAPIUtil.AddParagraphStyle(document, IL8NHelper._getstring(category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(document, 1);
                // Each table of contents entry links to a bookmark name that must match the
                // AddBookmark call placed before the matching section, or the link has no target.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(category, "S4", "Overview"), IL8NHelper._getstring(category, "S5", "1 - "), document);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S6", "Risk Score"), IL8NHelper._getstring(category, "S7", "2 - "), document);
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(category, "S22", "Issues Summary"), IL8NHelper._getstring(category, "S9", "3 - "), document);

                // Add a page break
                OfficeWordAPIUtil.AddPageBreak(document);

                // The bookmark is placed right before the section heading, so the table of
                // contents link lands on it.
                OfficeWordAPIUtil.AddBookmark("Overview", document);
                Overview(document);
                // Add a page break
                OfficeWordAPIUtil.AddPageBreak(document);

                // The issue list is built once and shared by RiskScore and IssuesSummary, so the
                // score and the chart describe the same issues; survey issues are appended only
                // when a list was passed.
                List<IssueDetail> issueList = PCIRiskAnalysis.GetIssueDetails(data, sa, surveys, wifiScans, externalScans, issueExceptionWorksheet, savedServices, internalScans);
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                OfficeWordAPIUtil.AddBookmark("RiskScore", document);
                PCIRiskAnalysis.RiskScore(document, issueList);
                // Add a page break
                OfficeWordAPIUtil.AddPageBreak(document);

                OfficeWordAPIUtil.AddBookmark("IssueSummary", document);
                PCIRiskAnalysis.IssuesSummary(document, issueList, pCIRiskAnalysisVariables);
                // Saving is the last step, so nothing is written by this call when an earlier
                // section throws.
                document.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed; the caller gets no exception, only the
                // log entry and a stream left without a saved document.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Runs after the catch, so the previous culture is restored on both the success and
            // the failure path.
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }

        /// <summary>
        /// Builds a map from issue type name to exception note. It then creates a PciIssueDetail
        /// for each PciIssueType, attaches any matching note as MitigationReason, and keeps the
        /// detail only when Issue.HasIssue reports it detected.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScans, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, string[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            Dictionary<string, string> pciIssueTypeToExceptionMapping = new Dictionary<string, string>();

            // With no worksheet the map stays empty and no issue gets a mitigation reason.
            if (issueExceptionWorksheet != null)
            {
                foreach (NetworkAssessment.Survey.Model.Category pciCategory in issueExceptionWorksheet.Categories)
                {
                    // Only a category named exactly "PCI Compliance" is read; the comparison is
                    // ordinal and case-sensitive.
                    if (pciCategory.Name == "PCI Compliance")
                    {
                        foreach (NetworkAssessment.Survey.Model.Topic topic in pciCategory.Topics)
                        {
                            // A topic counts only if it has at least one tag and a non-empty note;
                            // its first tag is taken as the issue type name.
                            if (topic.Tags.Count() > 0 && !String.IsNullOrEmpty(topic.GetNote()))
                            {
                                string pciIssueType = topic.Tags[0];
                                // When two topics share the same first tag, the first one's note
                                // wins and later ones are ignored.
                                if (!pciIssueTypeToExceptionMapping.ContainsKey(pciIssueType))
                                {
                                    pciIssueTypeToExceptionMapping.Add(pciIssueType, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            // Enum.GetValues yields each PciIssueType value once, in ascending numeric order, so
            // the list order follows the enum.
            foreach (PciIssueType issueType in Enum.GetValues(typeof(PciIssueType)))
            {
                PciIssueDetail pciIssueDetail = new PciIssueDetail();
                pciIssueDetail.IssueType = issueType;
                // The key must equal the enum member's name exactly, because the dictionary uses
                // the default case-sensitive string comparer.
                if (pciIssueTypeToExceptionMapping.ContainsKey(pciIssueDetail.IssueType.ToString()))
                {
                    pciIssueDetail.MitigationReason = pciIssueTypeToExceptionMapping[pciIssueDetail.IssueType.ToString()];
                }
                // Passed by ref so HasIssue can fill in or replace the detail; whatever the
                // variable holds afterward is what gets added.
                bool issueDetected = Issue.HasIssue(ref pciIssueDetail, data, sa, wifiScans, externalScans, surveys, savedServices, internalScans);

                if (issueDetected == true)
                {
                    // Undetected issue types are dropped even when the worksheet gave them a
                    // mitigation reason.
                    issueList.Add(pciIssueDetail);
                }
            } //end issue for loop 

            return issueList;
        }

        /// <summary>
        /// Writes the fixed, localized Overview text: a heading, three justified paragraphs, three
        /// bullet items and a closing paragraph, with an empty paragraph between blocks.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S10", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S11", "Risk management, a component of the PCI assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of PAN and PIN data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S13", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:"), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Paragraph tmpPara = new Paragraph();
            Run tmpRun = new Run();
            // Each bullet is a plain run wrapped by BulletPointParagraph and then appended to the
            // body.
            tmpRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S14", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"), false, false, false);
            tmpPara = OfficeWordAPIUtil.BulletPointParagraph(tmpRun);
            doc.Body.Add(tmpPara);

            tmpPara = new Paragraph();
            tmpRun = new Run();
            tmpRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S15", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;"), false, false, false);
            tmpPara = OfficeWordAPIUtil.BulletPointParagraph(tmpRun);
            doc.Body.Add(tmpPara);

            tmpPara = new Paragraph();
            tmpRun = new Run();
            tmpRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S16", "Ongoing evaluation and monitoring of the risk mitigation measures."), false, false, false);
            tmpPara = OfficeWordAPIUtil.BulletPointParagraph(tmpRun);
            doc.Body.Add(tmpPara);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the Risk Score heading and explanation, then a risk meter image built from the
        /// single score over all issues.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S18", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " + IL8NHelper._getstring(category, "S30", "The score is risk associated with the highest risk issue."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // One score computed from the whole issue list, including appended survey issues.
            var riskScore = Issue.CalculateRiskScore(issueList);

            List<int> criticalRiskScores = new List<int>();
            string criticalRiskScorePara = "";
            // A score of zero leaves both the score list and the paragraph text empty, so the
            // meter gets no scores and a blank paragraph follows. A score of 72 gives the list
            // [72] and adds the critical-issues text.
            if (riskScore > 0)
            {
                criticalRiskScorePara = IL8NHelper._getstring(category, "S20", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.  ");
                criticalRiskScores.Add(riskScore);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The meter variant comes from OfficeWordAPIUtil's static Risk_Meter and
            // Risk_Meter2020 settings, not from the report style.
            var useNewRiskMeter = OfficeWordAPIUtil.Risk_Meter;
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, criticalRiskScores, useNewRiskMeter, OfficeWordAPIUtil.Risk_Meter2020);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Added even when the text is empty, which keeps the spacing the same in both cases.
            OfficeWordAPIUtil.AddParagraph(doc, criticalRiskScorePara, HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S21", "If additional information is needed, please consult the Evidence of PCI Compliance. "), HorizontalAlignmentType.Justify, false, false, false);
        }

        /// <summary>
        /// Writes the Issues Summary heading and text, a bar chart whose kind depends on the
        /// style's chart quality, a weighted-score key line and a legend table.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, PCIRiskAnalysisVariables pCIRiskAnalysisVariables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S22", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            /*********This section is to work with the underlying code that filters Issues that are Domain Controller Specific*********/
            List<IssueDetail> dcScopedIssueList = new List<IssueDetail>();
            dcScopedIssueList = null;
            // The grouped result feeds both the bar chart and the legend table below, so the two
            // show the same data.
            SortedDictionary<int, List<IssueObj>> issueSummaryBarGraphVariable = IssueUtil.GetIssueList(issueList, dcScopedIssueList);

            // If the chart quality matches none of the three branches, no chart is added, but the
            // key line and legend still are.
            if (pCIRiskAnalysisVariables._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Legacy)
            {
                Bitmap issueSummaryBar = ChartsAndGraphs.IssueBarGraph(issueSummaryBarGraphVariable, IL8NHelper._getstring(category, "S24", "Overall Weighted Issue Score"));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(issueSummaryBar, HorizontalAlignmentType.Justify));
                // The Bitmap holds GDI+ resources, so it is disposed as soon as its image
                // paragraph has been built.
                issueSummaryBar.Dispose();
            }
            else if (pCIRiskAnalysisVariables._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Standard2D)
            {
                // The false flag selects the 2D drawing. The image is scaled to width 640 and one
                // third of the bitmap's height, so a 1200-pixel-high bitmap becomes 400.
                Bitmap issueSummaryBar2D = ChartsAndGraphs.IssueBarGraphBigger(issueSummaryBarGraphVariable, IL8NHelper._getstring(category, "S24", "Overall Weighted Issue Score"), false, new ChartSettings(pCIRiskAnalysisVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueSummaryBar2D, 640, issueSummaryBar2D.Height / 3, HorizontalAlignmentType.Justify));
                issueSummaryBar2D.Dispose();
            }
            else if (pCIRiskAnalysisVariables._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D)
            {
                // Same scaling as the 2D branch, with the flag set to true for the 3D drawing.
                Bitmap issueSummaryBar3D = ChartsAndGraphs.IssueBarGraphBigger(issueSummaryBarGraphVariable, IL8NHelper._getstring(category, "S24", "Overall Weighted Issue Score"), true, new ChartSettings(pCIRiskAnalysisVariables._reportStyle.GetAlphaValue()));
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueSummaryBar3D, 640, issueSummaryBar3D.Height / 3, HorizontalAlignmentType.Justify));
                issueSummaryBar3D.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The key is one left-aligned paragraph: a bold label run followed by a plain run with
            // the formula text.
            var _boldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S26", "Weighted Score: "), true, false, false);
            var _textRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S27", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
            Paragraph _weightScorePara = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
            _weightScorePara.Add(_boldRun);
            _weightScorePara.Add(_textRun);
            doc.Body.Add(_weightScorePara);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The legend uses the 2020 risk meter dimensions only for Transparent3D charts.
            var use2020RiskMeterDimensions = pCIRiskAnalysisVariables._reportStyle.GetChartQuality() == style.IReportStyle.ChartQuality.Transparent3D;
            ChartsAndGraphs.IssueGraphLegendTable(issueSummaryBarGraphVariable, doc, use2020RiskMeterDimensions, new ChartSettings(pCIRiskAnalysisVariables._reportStyle.GetAlphaValue()));
        }
    }
}
