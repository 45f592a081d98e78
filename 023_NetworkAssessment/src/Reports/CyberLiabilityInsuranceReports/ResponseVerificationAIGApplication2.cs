/*
 * Builds a Word report that checks a client's answers on a cyber liability survey against network
 * scan results, then writes it to a stream or returns it as bytes. GenerateSurveyResultsCLDocument
 * stores the surveys, scan data and OpenVAS builder in properties first, because
 * SensitiveDataRowVerifier is passed as a callback while the CLQ-002 topic is written and reads
 * those properties instead of taking them as arguments. The document is built in a fixed order:
 * styles, headers and footers, cover page, a check for missing inputs, table of contents, then one
 * numbered subsection per survey topic. TableOfContents and the body walk the same topic ids in
 * the same order with their own counters that start at the same values, so a topic added, removed
 * or moved in one list must be changed in the other or the contents numbering drifts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Drawing;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas;
using System.Globalization;
using System.Threading;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using Independentsoft.Office;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;
using Topic = NetworkAssessment.Survey.Model.Topic;
using TableRow = Independentsoft.Office.Word.Tables.TableRow;
using TableCell = Independentsoft.Office.Word.Tables.TableCell;
using Namespace = Independentsoft.Office.Word.Namespace;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds the inputs of one report run in properties, so each call to
    /// GenerateSurveyResultsCLDocument replaces the values a previous call left there.
    /// </summary>
    public class ResponseVerificationAIGApplication2
    {
        #region Properties
        /// <summary>
        /// Assigned at the start of each generation run and read by SensitiveDataRowVerifier when
        /// it asks Issue.HasIssue whether scan results contradict a survey row.
        /// </summary>
        public List<global::NetworkAssessment.Survey.Model.Survey> Surveys { get; set; }
        /// <summary>
        /// Scan results for the run; SensitiveDataRowVerifier passes them to Issue.HasIssue for the
        /// file scan checks.
        /// </summary>
        public AssessmentData ScanData { get; set; }
        /// <summary>
        /// OpenVAS builder for the run; passed to Issue.HasIssue together with ScanData and
        /// Surveys.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }
        #endregion

        /// <summary>
        /// Writes the report into a new MemoryStream and returns its contents, since ToArray copies
        /// the whole buffer whatever the stream position is. Because
        /// GenerateSurveyResultsCLDocument catches every exception and only prints it, a failure
        /// before the document is saved gives back an empty or short array, not an exception.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);

            return outStream.ToArray();
        }
        /// <summary>
        /// Fills the properties, builds the document in order and saves it to outStream, which the
        /// caller owns and which is not closed here. When inputs are missing, only the cover page
        /// and a red error paragraph are saved.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            // Captures the thread culture so it can be put back after generation, undoing any
            // culture change made by the helpers called below.
            CultureInfo saveCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                // These three properties must be set before the CLQ-002 topic is written, because
                // the row callback reads them during that call.
                Surveys = surveys;
                ScanData = ad;
                Ovb = ovb;

                IReportStyle style = reportStyle;
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // Uses the shared margin setting from OfficeWordAPIUtil, so every report built
                // with that utility gets the same margins.
                global::Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
                doc.Body.Section = new Section { PageMargins = margins };

                // Replaces the document's style definitions with the modern report styles, after
                // which the list style is created on the same document.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The title is shown in upper case in the headers and in its normal form in the
                // ReportName list.
                string reportTitle = "Cyber Risk Assessment";
                string reportTitleUpper = reportTitle.ToUpper();
                // The display name is built from this fixed label by SurveyResults.GetReportName;
                // the same name is used for the section heading, its bookmark and the contents
                // link.
                string reportName = SurveyResults.GetReportName("AIG Application Response Verification");

                // Padding is set on the style before headers and footers are built, so
                // SetHeadersAndFootersReportModernization works with this value.
                style.HeaderPadding = 81;
                style.SetHeadersAndFootersReportModernization(doc, reportName, reportTitleUpper, style, theme, "");
                // The title and report name are stored on the style after the headers are built
                // and before AddCoverTable runs.
                style.ReportName = new List<string>() { reportTitle, reportName };

                // Page size comes from the style's portrait setting and is applied to the one
                // section created above.
                doc.Body.Section.PageSize = style.GetPortraitPageSize();

                // The cover page and its page break come before the input check, so even the error
                // version of the report opens with a cover page.
                style.AddCoverTable(doc);
                AddPageBreak(doc);

                // A non-empty message means one of the surveys, scan data, security assessment or
                // OpenVAS builder is missing or unusable; an empty string lets generation go on.
                string error = global::NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (error.Length > 0)
                {
                    // The message is centred in red, the document is saved as it stands, and the
                    // method returns without adding the contents page or any topic.
                    AddParagraphRed(doc, error, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);
                    return;
                }

                #region Data Required finding create for Sa, Ovb, Ad, and Surveys
                // Empty lists handed to Issue.HasIssue for the CLQ-076 patch check, which takes
                // them as extra parameters.
                List<IssueDetail> scanDataIssues = new List<IssueDetail>();
                List<IssueDetail> surveyIssues = new List<IssueDetail>();
                #endregion

                // The contents page is written before the sections, using its own counters that
                // start at 1 and 1 like the ones below, so its numbers line up with the body
                // headings.
                TableOfContents(doc, surveys, reportName);

                // Every topic in the body is looked up in this survey, the first one whose title
                // matches the cyber liability worksheet constant.
                Survey.Model.Survey responseVerificationSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey avVerificationSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // All topics share top-level number 1; the sub number goes up as topics are
                // written, giving headings numbered 1.1, 1.2 and so on.
                int topicCount = 1;
                // Passed by ref to the ReportModernUtil helpers, so each helper can move it on for
                // the next topic and the order of the calls below sets the numbering.
                int subTopCount = 1;


                #region Application

                // CLQ-002
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", topicCount, reportName));

                // CLQ-002 is written by hand instead of with the shared helper, because it needs
                // SensitiveDataRowVerifier to add verification text to its rows.
                List<Topic> rowOneTopic = SurveyHelper.GetTopicWithId(responseVerificationSurvey, "CLQ-002");
                // When the topic is missing nothing is written and subTopCount stays the same, so
                // the next topic takes number 1.1.
                if (rowOneTopic != null && rowOneTopic.Count>0)
                {
                    Topic topic = rowOneTopic.FirstOrDefault();

                    // The post-increment passes the current sub number, for example 1, and leaves
                    // 2 for CLQ-017. The method group this.SensitiveDataRowVerifier is called for
                    // rows of the topic and reads the properties set at the start of the run.
                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, topic, null, this.SensitiveDataRowVerifier, null, topicCount, subTopCount++);
                }
                //end CLQ-002

                //CLQ-017
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-017", topicCount, ref subTopCount);

                //CLQ-022
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-022", topicCount, ref subTopCount);

                //CLQ-039
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-039", topicCount, ref subTopCount);

                //CLQ-046
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-046", topicCount, ref subTopCount);

                //CLQ-063
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-063", topicCount, ref subTopCount);

                //CLQ-057
                List<Topic> cladvId19 = SurveyHelper.GetTopicOrFollowupTopicWithId(responseVerificationSurvey, "CLQ-057");
                // CLQ-057 and its follow-up are only written when the lookup finds the topic or a
                // follow-up with that id.
                if (cladvId19.Count > 0)
                {
                    // Writes CLQ-057 but leaves out its follow-up CLQ-057a, which is written
                    // separately below only when the answer calls for it.
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-057", new List<string>() {"CLQ-057a"},  topicCount, ref subTopCount);

                    // When the answer matches the label of the first choice, the follow-up heading
                    // and CLQ-057a are added; any other answer leaves the follow-up out of the
                    // report.
                    if (cladvId19[0].Response.Equals(cladvId19[0].Choices[0].Label))//yes no so check the 0 yes
                    {
                        
                        // A small heading with the follow-up topic text goes before the follow-up
                        // answer.
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, responseVerificationSurvey, "CLQ-057");

                        // The extra empty paragraph is only added in modernization mode, to space
                        // the heading from the follow-up below it.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            AddEmptyParagraph(doc);
                        }

                        // Writes the CLQ-057a answer with a reference sending the reader to the
                        // named network full detail report.
                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, responseVerificationSurvey, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }
                //end CLQ-057

                //CLQ-076
                List<Topic> cladvId20 = SurveyHelper.GetTopicOrFollowupTopicWithId(responseVerificationSurvey, "CLQ-076");
                // CLQ-076 is only written when the topic is found; its answer is then checked
                // against the patch data.
                if (cladvId20.Count > 0)//cladvssysid-20 with a followup
                {
                    // Filled by Issue.HasIssue with identifiers of computers that failed the patch
                    // check; its count decides which verification text CLQ-076 shows.
                    List<string> avpids = new List<string>();
                    Topic topic = cladvId20[0];
                    // Only an exact "Yes" answer triggers the scan check; any other answer leaves
                    // avpids empty, so the topic is shown as verified.
                    if (topic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                        issueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The boolean result is not used here; the check matters only for what
                        // HasIssue adds to avpids and the two issue lists.
                        if (Issue.HasIssue(ref issueDetail, ad, sa, surveys, ovb, scanDataIssues, surveyIssues, avpids))
                        {

                        }
                    }


                    // Replaces the response cell of CLQ-076: "Yes" is the answer being checked,
                    // and when avpids is not empty the incorrect label and the list heading are
                    // shown with the entries of avpids. For example, a "Yes" answer with two
                    // computers returned by HasIssue gives the incorrect result with two entries,
                    // while an empty avpids shows the sentence about patching and anti-virus
                    // compliance.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-076", "Yes", " Verified Correct", " Verified Incorrect",
                            "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                            avpids, (avpids.Count > 0), "Network scans show evidence of patching and anti-virus compliance.", "", topicCount, ref subTopCount);
                }
                //end CLQ-076

                //CLQ-084
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-084", topicCount, ref subTopCount);

                //CLQ-100
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-100", topicCount, ref subTopCount);

                //CLQ-101
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-101", topicCount, ref subTopCount);

                //CLQ-102
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-102", topicCount, ref subTopCount);

                //CLQ-105
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-105", topicCount, ref subTopCount);

                //CLQ-037
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-037", topicCount, ref subTopCount);

                //CLQ-106
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-106", topicCount, ref subTopCount);

                //CLQ-110
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-110", topicCount, ref subTopCount);

                //CLQ-116
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-116", topicCount, ref subTopCount);

                //CLQ-123
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-123", topicCount, ref subTopCount);

                //CLQ-125
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-125", topicCount, ref subTopCount);

                //CLQ-128
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-128", topicCount, ref subTopCount);

                //CLQ-132
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-132", topicCount, ref subTopCount);

                //CLQ-135
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-135", topicCount, ref subTopCount);

                //CLQ-144
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-144", topicCount, ref subTopCount);

                //CLQ-150
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-150", topicCount, ref subTopCount);

                //CLQ-152
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, responseVerificationSurvey, "CLQ-152", topicCount, ref subTopCount);

                #endregion                

                // OfficeWordAPIUtil.FixEndOfDocTableNewline runs last, after every topic has been
                // added and just before saving.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Saving writes into the caller's stream and leaves it open.
                doc.Save(outStream);

            }
            catch (Exception e)
            {
                // Any exception is only printed, so the caller gets no error signal, and the
                // stream may hold nothing or only part of the output.
                Console.WriteLine(e.ToString());
            }

            // Puts the captured culture back once the try block has finished or its exception has
            // been caught.
            Thread.CurrentThread.CurrentCulture = saveCulture;
        }

        /// <summary>
        /// Writes the contents page: a heading, a link to the report section and one line per
        /// survey topic in the same order as the body. topCount stays at 1 and subCount goes up
        /// through the helpers, matching the body numbers only while both topic lists are kept the
        /// same.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys, string reportName)
        {

            int topCount = 1;
            int subCount = 1;

            #region TAbleOfContents
            // The contents page gets its own Heading 1 paragraph followed by a blank line.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Looks up the same survey as the body, so the contents lines and the sections refer
            // to the same topics.
            Survey.Model.Survey responseVerificationSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // In modernization mode the topic lines are gathered as key and value pairs and
            // written together with the section link; otherwise the section link is written first
            // and each topic line goes straight into the document. In both branches the bookmark
            // id is made from "1 - " plus the report name, the same text the body heading uses, so
            // the link finds that heading.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Gathers one entry per topic from the helper calls below; nothing is written to
                // the document until the list goes to AddHyperlinkToBookmarkReportModernization at
                // the end of this branch.
                List<KeyValuePair<string,string>> tableOfContent = new List<KeyValuePair<string, string>>();

                //CLQ-002
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-002", topCount, ref subCount);

                //CLQ-017
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-017", topCount, ref subCount);

                //CLQ-022
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-022", topCount, ref subCount);

                //CLQ-039
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-039", topCount, ref subCount);

                //CLQ-046
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-046", topCount, ref subCount);

                //CLQ-063
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-063", topCount, ref subCount);

                //CLQ-057 
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-057", topCount, ref subCount);

                //CLQ-076
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-076", topCount, ref subCount);

                //CLQ-084
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-084", topCount, ref subCount);

                //CLQ-100
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-100", topCount, ref subCount);

                //CLQ-101
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-101", topCount, ref subCount);

                //CLQ-102
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-102", topCount, ref subCount);

                //CLQ-105
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-105", topCount, ref subCount);

                //CLQ-037
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-037", topCount, ref subCount);

                //CLQ-106
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-106", topCount, ref subCount);

                //CLQ-110
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-110", topCount, ref subCount);

                //CLQ-116
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-116", topCount, ref subCount);

                //CLQ-123
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-123", topCount, ref subCount);

                //CLQ-125
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-125", topCount, ref subCount);

                //CLQ-128
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-128", topCount, ref subCount);

                //CLQ-132
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-132", topCount, ref subCount);

                //CLQ-135
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-135", topCount, ref subCount);

                //CLQ-144
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-144", topCount, ref subCount);

                //CLQ-150
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-150", topCount, ref subCount);

                //CLQ-152
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tableOfContent, responseVerificationSurvey, "CLQ-152", topCount, ref subCount);

                //Add YBA TOC and get hyperlink
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", topCount, reportName)), reportName, topCount, doc, tableOfContent, null);
            }
            else
            {
                //add table of content hyperlink to the full detail
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", topCount, reportName)), reportName, topCount.ToString() + " - ", doc);

                //CLQ-002
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-002", topCount, ref subCount);

                //CLQ-017
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-017", topCount, ref subCount);

                //CLQ-022
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-022", topCount, ref subCount);

                //CLQ-039
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-039", topCount, ref subCount);

                //CLQ-046
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-046", topCount, ref subCount);

                //CLQ-063
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-063", topCount, ref subCount);

                //CLQ-057 
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-057", topCount, ref subCount);

                //CLQ-076
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-076", topCount, ref subCount);

                //CLQ-084
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-084", topCount, ref subCount);

                //CLQ-100
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-100", topCount, ref subCount);

                //CLQ-101
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-101", topCount, ref subCount);

                //CLQ-102
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-102", topCount, ref subCount);

                //CLQ-105
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-105", topCount, ref subCount);

                //CLQ-037
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-037", topCount, ref subCount);

                //CLQ-106
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-106", topCount, ref subCount);

                //CLQ-110
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-110", topCount, ref subCount);

                //CLQ-116
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-116", topCount, ref subCount);

                //CLQ-123
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-123", topCount, ref subCount);

                //CLQ-125
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-125", topCount, ref subCount);

                //CLQ-128
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-128", topCount, ref subCount);

                //CLQ-132
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-132", topCount, ref subCount);

                //CLQ-135
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-135", topCount, ref subCount);

                //CLQ-144
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-144", topCount, ref subCount);

                //CLQ-150
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-150", topCount, ref subCount);

                //CLQ-152
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, responseVerificationSurvey, "CLQ-152", topCount, ref subCount);
            }

            //next page
            OfficeWordAPIUtil.AddPageBreak(doc);
            #endregion
        }


        /// <summary>
        /// Row callback for the CLQ-002 topic: given a row's text and whether it was checked,
        /// returns the runs to add after that row. For the credit card, healthcare and customer
        /// information rows, an unchecked row is compared with the file scan through
        /// Issue.HasIssue: a finding gives red "Not Verified" text, no finding gives green
        /// "Verified" text, and both point to the personal data file scan report. For the money,
        /// intellectual property, employee and trade secret rows, a checked row gets a green
        /// "Attestation" label. Any other row text or state gives an empty list.
        /// </summary>
        public List<Independentsoft.Office.Word.Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {

            // Stays empty unless one of the branches below adds runs, so callers always get a
            // list, never null.
            List<Independentsoft.Office.Word.Run> phraseRunList = new List<Independentsoft.Office.Word.Run>();

            // Row texts are compared exactly, case and spacing included, so a row whose label
            // differs in any way falls through and gets no extra text.
            if (rowText == "Credit Card Information")
            {
                // Only an unchecked row is compared with the scan; a checked credit card row gets
                // no extra text.
                if (!isChecked)
                {
                    // A new detail object is made on every call, with its issue type telling
                    // HasIssue which scan finding to look for.
                    CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                    issueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;

                    // Uses the properties set by GenerateSurveyResultsCLDocument and passes null
                    // for the security assessment, so this check relies on the scan data, surveys
                    // and OpenVAS builder only.
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        // The leading run of spaces separates the verification text from the row
                        // label; the five runs make a single sentence.
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // No finding gives the same sentence structure, with green "Verified" text
                        // and the negative wording.
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // As with credit cards, only an unchecked healthcare row is compared with the file
                // scan.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                    // Same pattern as the credit card branch, with the issue type for healthcare
                    // data found by the file scan.
                    issueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;

                    // A finding gives red "Not Verified" text; none gives green "Verified" text,
                    // both pointing to the personal data file scan report.
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // Only an unchecked customer information row is compared with the scan; the label
                // must match the full text including the parenthesised list.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                    // The issue type for personal data found by the file scan is used for the
                    // customer information row.
                    issueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;

                    // A finding gives red "Not Verified" text, otherwise green "Verified", each
                    // followed by a reference to the personal data file scan report.
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        phraseRunList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Money/Securities Information"
                || rowText == "Intellectual Property Assets"
                || rowText == "Employee/HR Information"
                || rowText == "Trade Secrets")
            {
                // These four rows have no scan check; a checked row only gets the green
                // "Attestation" label, and an unchecked one gets nothing.
                if (isChecked)
                {
                    phraseRunList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    phraseRunList.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }

            // Returns the runs built above, or an empty list when no branch applied.
            return phraseRunList;

        }

    }
}
