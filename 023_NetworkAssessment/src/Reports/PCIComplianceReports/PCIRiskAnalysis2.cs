/*
 * Builds a PCI risk analysis Word document and writes it to the output stream.
 * GenerateAssessmentDocument sets the thread culture from the assessment data, then fills the
 * document in a fixed order: cover, table of contents, overview text, risk score meter and issue
 * summary chart. GetIssueDetails turns the assessment inputs into a list of PCI issues, and
 * RiskScore and IssuesSummary both draw on that list. A PCIRiskAnalysis2Variables instance carries
 * the report style and custom template for one call, and the previous thread culture is put back
 * once generation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.Threading;
using NetworkAssessment.style;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.SQLite.Data;


namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public class PCIRiskAnalysis2
    {
        /// <summary>
        /// Category name for every IL8NHelper lookup in this class; each lookup pairs it with a key
        /// such as "S1", and the third argument is the default text.
        /// </summary>
        private static String category = "PCI Risk Analysis";

        /// <summary>
        /// Space figures for one drive on one computer; the percentage fields are stored alongside
        /// the raw amounts rather than computed here.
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
        /// Each of these three comparisons passes d2 before d1, so a sort gives descending order;
        /// for totals of 100 and 500, the 500 disk comes first.
        /// </summary>
        public static Comparison<myDisk> sortTotal = new Comparison<myDisk>((myDisk d1, myDisk d2) => d2.total.CompareTo(d1.total));
        public static Comparison<myDisk> sortPctUsed = new Comparison<myDisk>((myDisk d1, myDisk d2) => d2.pctUsed.CompareTo(d1.pctUsed));
        public static Comparison<myDisk> sortFreeSpace = new Comparison<myDisk>((myDisk d1, myDisk d2) => d2.avail.CompareTo(d1.avail));

        /// <summary>
        /// The optional custom template is stored on the per-call variables object, and the report
        /// style is held there too so IssuesSummary can read its chart settings.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, AssessmentData data, SecurityAssessment sa, List<Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> externalScans, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, String[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans, NetworkAssessment.Util.CustomReports.CustomReportTemplate passedCustomReportTemplate = null)
        {
            // Holds per-call state instead of static fields, so separate calls each get their own
            // style and template.
            PCIRiskAnalysis2Variables pci = new PCIRiskAnalysis2Variables();
            pci.customReportTemplate = passedCustomReportTemplate;


            //Save current culture in case we modify it
            CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;

            // This stores the caller's style object itself, so the orientation and padding set
            // below change the reportStyle argument as well.
            pci._reportStyle = reportStyle;

            // Make sure our precalculated list to make reports load faster is positioned to report...
            data.BuildDetectByServiceList(savedServices);

            // BuildDetectByServiceList runs before this block, so an exception from it reaches the
            // caller while the culture is still unchanged; from here on, every exception is caught
            // and the culture is restored at the end.
            try
            {
                // set culture from the assessment data...
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);

                // Portrait orientation, matching the portrait page size given to the section
                // below.
                pci._reportStyle.IsLandscape = false;

                // Set before the headers and footers are built further down.
                pci._reportStyle.HeaderPadding = 80;

                //Declare the Word document

                OfficeWordAPIUtil report = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                // The section, style definitions and headers are attached to this document in that
                // order before any body content is added.
                WordDocument doc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                section.PageSize = pci._reportStyle.GetPortraitPageSize();

                // The section with margins and page size is in place before headers and footers
                // are attached to the document.
                doc.Body.Section = section;

                // Replaces the document's style definitions, which supplies the "Heading 1" style
                // used for every section title.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // S1 and S2 are the two header texts; the empty last argument is passed through as
                // given.
                pci._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S1", "PCI Risk Analysis"), IL8NHelper._getstring(PCIRiskAnalysis2.category, "S2", "PCI ASSESSMENT"), reportStyle, theme, "");

                // The two-line report name is assigned before the cover table is added.
                pci._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(PCIRiskAnalysis2.category, "S28", "PCI Assessment"), IL8NHelper._getstring(PCIRiskAnalysis2.category, "S29", "PCI Risk Analysis") };
                pci._reportStyle.AddCoverTable(doc);

                // Puts the table of contents on a fresh page after the cover.
                OfficeWordAPIUtil.AddPageBreak(doc);
                //Add TOC

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S3", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Numbers the entries for the modern layout; the legacy branch uses localized
                // prefixes such as "1 - " instead.
                int tocEntry = 1;
                // The bookmark names "Overview", "RiskScore" and "IssueSummary" must match the
                // AddBookmark calls placed before each section below, or the links have no target.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S4", "Overview"), tocEntry, doc);
                    tocEntry++;
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S6", "Risk Score"), tocEntry, doc);
                    tocEntry++;
                    ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S22", "Issues Summary"), tocEntry, doc);
                    tocEntry++;
                }
                else
                {
                    // Each link carries its visible number as a separate localized prefix string.
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S4", "Overview"), IL8NHelper._getstring(PCIRiskAnalysis2.category, "S5", "1 - "), doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S6", "Risk Score"), IL8NHelper._getstring(PCIRiskAnalysis2.category, "S7", "2 - "), doc);
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", IL8NHelper._getstring(PCIRiskAnalysis2.category, "S22", "Issues Summary"), IL8NHelper._getstring(PCIRiskAnalysis2.category, "S9", "3 - "), doc);
                }



                // The overview starts on its own page after the table of contents.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Overview
                OfficeWordAPIUtil.AddBookmark("Overview", doc);
                // The bookmark is added immediately before the section so the link lands on its
                // heading.
                Overview(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                //----------------------------------------------------------------
                List<IssueDetail> issueList = GetIssueDetails(data, sa, surveys, wifiScans, externalScans, issueExceptionWorksheet, savedServices, internalScans);

                // Issues passed in from surveys are appended after the computed PCI issues, and
                // duplicates are not removed.
                if (surveyIssues != null)
                {
                    issueList.AddRange(surveyIssues);
                }

                //RiskScore
                OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
                // The risk score and the issue summary use the same combined list, so both
                // sections reflect the same set of issues.
                RiskScore(doc, issueList);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Issues Summary
                OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);
                IssuesSummary(doc, issueList, pci);

                // Reached only if every section was built without an exception; otherwise nothing
                // is saved to the stream here.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller gets no error signal
                // beyond the log.
                ReportLogger.Log("Error generating document: " + e);
            }
            // Runs after both the success path and the caught exception, returning the thread to
            // the culture it had on entry.
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Builds the issue list in two passes: first a map from issue-type names to mitigation
        /// notes taken from the exception worksheet, then one PciIssueDetail for each PciIssueType
        /// value, which is kept only when Issue.HasIssue reports it. Issues come out in enum value
        /// order, and an empty list is returned when none are found.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<Survey.Model.Survey> surveys, List<WifiScan> wifiScans, List<OpenVas7Scan> externalScans, Survey.Model.Survey issueExceptionWorksheet, String[] savedServices, List<NetworkAssessment.Openvas.OpenVas7.OpenVas7Scan> internalScans)
        {
            List<IssueDetail> issuesList = new List<IssueDetail>();

            //Lets load up any stored mitigation reasons for hiding issues
            Dictionary<string, string> issuesToMitigationReason = new Dictionary<string, string>();
            // With no worksheet the map stays empty and no detail gets a mitigation reason.
            if (issueExceptionWorksheet != null)
            {
                foreach (Category c in issueExceptionWorksheet.Categories)
                {
                    // Only a category named exactly "PCI Compliance" is read; all other categories
                    // are ignored.
                    if ("PCI Compliance" == c.Name)
                    {
                        foreach (Topic t in c.Topics)
                        {
                            // A topic counts only if it has at least one tag and a non-empty note;
                            // its first tag is taken as the issue-type name.
                            if (t.Tags.Count() > 0 && !String.IsNullOrEmpty(t.GetNote()))
                            {
                                String issueType = t.Tags[0];
                                // When several topics share the same first tag, the first one
                                // found supplies the note and later ones are skipped.
                                if (!issuesToMitigationReason.ContainsKey(issueType))
                                {
                                    issuesToMitigationReason.Add(issueType, t.GetNote());
                                }
                            }
                        }
                    }
                }
            }


            // Every enum member is tested, so adding a member to PciIssueType makes it part of
            // this report without changes here.
            foreach (Issue.PciIssueType i in Enum.GetValues(typeof(Issue.PciIssueType)))
            {
                PciIssueDetail detail = new PciIssueDetail();

                detail.IssueType = i;

                // The key is the enum member's name as a string, so a topic tag must match that
                // name exactly, with case included.
                if (issuesToMitigationReason.ContainsKey(detail.IssueType.ToString()))
                {
                    detail.MitigationReason = issuesToMitigationReason[detail.IssueType.ToString()];
                }

                // The detail is passed by reference, so HasIssue can fill in or replace it before
                // it is added to the list.
                if (Issue.HasIssue(ref detail, data, sa, wifiScans, externalScans, surveys, savedServices, internalScans))
                {
                    issuesList.Add(detail);
                }
            }

            return issuesList;
        }

        /// <summary>
        /// Writes only fixed, localized text: a heading, four justified paragraphs and three bullet
        /// points between the third and fourth paragraphs.
        /// </summary>
        public static void Overview(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S10", "Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S11", "Risk management, a component of the PCI assessment process, includes the implementation of security measures to reduce risk to reasonable and appropriate levels to, among other things, ensure the confidentiality, availability and integrity of PAN and PIN data and protect against any reasonably anticipated threats, hazards, or disclosures not permitted or required."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S12", "After a Risk Analysis the next step in the risk management process is to develop and implement a Risk Management Plan. The purpose of a Risk Management Plan is to provide structure for the evaluation, prioritization, and implementation of risk-reducing measures and controls."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S13", "Risk prioritization and mitigation decisions will be determined by answering which controls and measures should be implemented and the priority in which they should be addressed based upon their \"risk score.\"  The implementation components of the plan include:"), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each bullet paragraph comes from BulletPointParagraph and is added to the body
            // before the variable is reused for the next bullet.
            Paragraph p = new Paragraph();
            Run bullet1 = new Run();
            bullet1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(PCIRiskAnalysis2.category, "S14", "Risk score (threat and vulnerability combinations) assigned to a particular issue being addressed;"));
            p = OfficeWordAPIUtil.BulletPointParagraph(bullet1);
            doc.Body.Add(p);

            p = new Paragraph();
            Run bullet2 = new Run();
            bullet2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(PCIRiskAnalysis2.category, "S15", "Recommendation(s) of measures and controls selected to reduce the risk of an issue;"));
            p = OfficeWordAPIUtil.BulletPointParagraph(bullet2);
            doc.Body.Add(p);

            p = new Paragraph();
            Run bullet3 = new Run();
            bullet3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(PCIRiskAnalysis2.category, "S16", "Ongoing evaluation and monitoring of the risk mitigation measures."));
            p = OfficeWordAPIUtil.BulletPointParagraph(bullet3);
            doc.Body.Add(p);
            // One empty paragraph separates the bullet list from the closing paragraph.
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S17", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Writes the risk score explanation, a meter image and a note based on
        /// Issue.CalculateRiskScore for the whole issue list.
        /// </summary>
        public static void RiskScore(WordDocument doc, List<IssueDetail> issueList)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S18", "Risk Score"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S19", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues.") + " " +
                IL8NHelper._getstring(PCIRiskAnalysis2.category, "S30", "The score is risk associated with the highest risk issue."),
                HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The accompanying text describes this as a 0 to 100 value taken from the highest risk
            // issue.
            int val = Issue.CalculateRiskScore(issueList);

            List<int> vals = new List<int>();
            String redNote = "";

            // With a score of 75, vals becomes [75] and the critical-issues note is shown; with 0,
            // vals stays empty and an empty paragraph stands in for the note.
            if (val > 0)
            {
                redNote = IL8NHelper._getstring(PCIRiskAnalysis2.category, "S20", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.  ");
                vals.Add(val);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Two configuration flags are passed to choose which meter image is drawn.
            bool Risk_meter = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Risk_Meter;
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, vals, Risk_meter, NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, redNote, HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S21", "If additional information is needed, please consult the Evidence of PCI Compliance. "), HorizontalAlignmentType.Justified);

        }

        /// <summary>
        /// Writes the summary text, one issue bar chart chosen by chart quality, a line explaining
        /// the weighted score and a legend table, all built from the same Issue_List.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, PCIRiskAnalysis2Variables pCIRiskAnalysis2Variables)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S22", "Issues Summary"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S23", "This section contains a summary of issues detected during the PCI Assessment process, and is based on industry-wide best practices for network health, performance, and security. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances."), HorizontalAlignmentType.Justified);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<IssueDetail> details = new List<IssueDetail>();
            // GetIssueList is called with null as its second argument.
            details = null;
            
            var Issue_List = IssueUtil.GetIssueList(issueList, details);

            var chartSettings = new ExtraChartSettingsReportModernization(true, false, false, -1);

            // Legacy, Standard2D and Transparent3D each add one chart; any other quality adds no
            // chart, but the formula line and legend are still written.
            if (pCIRiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                Bitmap IssueBarGraph = ChartsAndGraphs.IssueBarGraph(Issue_List, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S24", "Overall Weighted Issue Score"), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(IssueBarGraph, HorizontalAlignmentType.Justified));
                // The bitmap is disposed right after its paragraph has been added to the body.
                IssueBarGraph.Dispose();
            }
            else if (pCIRiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                // Standard2D and Transparent3D differ only in the boolean passed here, false for
                // 2D and true for 3D.
                Bitmap IssueBarGraph_EMF = ChartsAndGraphs.IssueBarGraphBigger(Issue_List, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S24", "Overall Weighted Issue Score"), false, new ChartSettings(pCIRiskAnalysis2Variables._reportStyle.GetAlphaValue()), chartSettings);
                // Scaled to a width of 640 and a third of the bitmap height; a bitmap 1800 pixels
                // high is placed at 600.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(IssueBarGraph_EMF, 640, IssueBarGraph_EMF.Height / 3, HorizontalAlignmentType.Justified));
                IssueBarGraph_EMF.Dispose();
            }
            else if (pCIRiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap IssueBarGraph_EMF = ChartsAndGraphs.IssueBarGraphBigger(Issue_List, IL8NHelper._getstring(PCIRiskAnalysis2.category, "S24", "Overall Weighted Issue Score"), true, new ChartSettings(pCIRiskAnalysis2Variables._reportStyle.GetAlphaValue()), chartSettings);
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(IssueBarGraph_EMF, 640, IssueBarGraph_EMF.Height / 3, HorizontalAlignmentType.Justified));
                IssueBarGraph_EMF.Dispose();
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The label and the formula text are two runs in one centered paragraph, with true
            // passed only for the label.
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(PCIRiskAnalysis2.category, "S26", "Weighted Score: "), true);
            Run r3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(PCIRiskAnalysis2.category, "S27", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            p1.Add(r1);
            p1.Add(r3);
            doc.Body.Add(p1);


            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The 3D flag is true only for Transparent3D, so the legend matches the chart drawn
            // above it.
            ReportModernUtil.IssueGraphLegendTableReportModernization(Issue_List, doc, pCIRiskAnalysis2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(pCIRiskAnalysis2Variables._reportStyle.GetAlphaValue()));
        }
    }
}
