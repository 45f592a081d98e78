/*
 * Builds a Word report that checks answers in the cyber liability worksheet survey against scan
 * and assessment data, and writes the result to a stream or returns it as bytes.
 * GenerateSurveyResultsCLDocument first stores the surveys, scan data and OpenVAS builder in
 * properties, because SensitiveDataRowVerifier is handed to a helper as a row callback and reads
 * them from there instead of from parameters. The document then gets its margins, styles, headers,
 * cover page and table of contents, followed by one numbered subsection per topic ID in a fixed
 * order. TableOfContents lists the same IDs in the same order with its own counter, so the TOC
 * numbers line up with the body headings. It also reads fakeSurveyAlwaysYes, so that field has to
 * be rebuilt before the TOC is written. Exceptions are printed to the console and swallowed, so a
 * failed run leaves the output stream without a saved document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using Issues = NetworkAssessment.Util.Issues;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Builders.CyberLiability;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
	/// <summary>
	/// Keeps the inputs of the current run in properties so the row callback
	/// SensitiveDataRowVerifier, which receives only topic, checked state and row text, can still
	/// query the scan data.
	/// </summary>
	public class ResponseVerificationOther2
    {
        /// <summary>
        /// Set at the start of each GenerateSurveyResultsCLDocument call and passed to
        /// Issue.HasIssue by SensitiveDataRowVerifier; it stays null until a generation run has
        /// started.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        /// <summary>
        /// Scan data that SensitiveDataRowVerifier checks for credit card, healthcare and personal
        /// data findings.
        /// </summary>
        public AssessmentData ScanData { get; set; }
        /// <summary>
        /// Passed through to Issue.HasIssue by the row callback together with ScanData and Surveys.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Renders the whole report into an in-memory stream and returns its bytes. Because the
        /// inner method swallows exceptions, a failure before the save gives back an empty array
        /// instead of throwing.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme,
            IReportStyle reportStyle,
            List<Survey.Model.Survey> surveys,
            AssessmentData ad,
            SecurityAssessment sa,
            OpenVasBuilder ovb)
        {
            var mem = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, mem, surveys, ad, sa, ovb);
            // MemoryStream.ToArray copies the entire buffer whatever the stream position is, so no
            // rewind is needed after the document is saved.
            return mem.ToArray();
        }

        /// <summary>
        /// Holds a single Yes/No topic, CLQF-99153, that is not taken from user input. It is
        /// replaced on every generation run before TableOfContents and the body read it.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Writes the report to outStream. The steps are page setup, styles, headers and footers,
        /// cover, page break, then either an error page or the table of contents followed by every
        /// topic subsection, and finally the save. The order of the topic blocks below is the
        /// numbering order and has to stay in step with TableOfContents.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            List<Survey.Model.Survey> surveys,
            AssessmentData ad,
            SecurityAssessment sa,
            OpenVasBuilder ovb)
        {
            // These three assignments have to run before any helper that gets
            // SensitiveDataRowVerifier as a callback, because that method reads these properties.
            this.Surveys = surveys;
            this.ScanData = ad;
            this.Ovb = ovb;
            var style = reportStyle;
            // The thread culture is captured here and set back after the try/catch, so a culture
            // change made while building the document does not stay on the calling thread.
            var previousCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                var oau = new OfficeWordAPIUtil(theme);
                var caag = new ChartsAndGraphs(theme);

                var doc = new WordDocument();

                var margins = OfficeWordAPIUtil.Margins;

                // One section carries the shared page margins. The page size is set on it further
                // down, after the headers are created.
                var section = new Independentsoft.Office.Word.Sections.Section
                {
                    PageMargins = margins
                };
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);
                // The upper-case title and the report name both go into the headers and footers,
                // and both are also kept on the style as its ReportName list.
                var reportTitle = "Cyber Risk Assessment";
                var capsReportTitle = reportTitle.ToUpper();
                // This name is used for the running header and also for the level-one heading text
                // "1 - {reportName}". TableOfContents builds its bookmark ID from that same text,
                // so the two strings must stay identical.
                var reportName = SurveyResults.GetReportName("Application Response Verification");
                // The padding is set on the style before the style is passed into the header and
                // footer call below.
                style.HeaderPadding = 81;
                style.SetHeadersAndFootersReportModernization(doc, reportName, capsReportTitle, style, theme, "");
                style.ReportName = new List<string> { reportTitle, reportName };

                // The portrait page size comes from the report style and is applied before the
                // cover table is added.
                doc.Body.Section.PageSize = style.GetPortraitPageSize();
                style.AddCoverTable(doc);
                
                // The page break ends the cover, so either the error message or the table of
                // contents starts on a fresh page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                // A non-empty message means one of the inputs is missing. In that case the saved
                // document holds only the cover and this centred red message, and no topic section
                // is written.
                var docErrorMsg = Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (docErrorMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, docErrorMsg, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);
                    return;
                }

                // These two lists are shared by every HasIssue call in this run and by the CLQ-008
                // table builder, so findings gathered by one check are visible to the checks that
                // come after it.
                var issueList = new List<IssueDetail>();
                var issueDesKeyList = new List<IssueDetail>();

                // Setup a survey that's always Yes for reporting purposes since it is Yes by default and not an actual survey but just text I want to output.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                // The fake survey gets one category with a Yes/No topic whose response is set to
                // the label of the first choice. That lets the same topic-rendering helpers output
                // fixed text as if it were an answered question.
                var topicYesCategory = new Category();
                var topic = SurveyHelper.AddYesNoTopic(topicYesCategory, "System Security Audit", "CLQF-99153", "Do you perform a System Security Audit?", new List<string>());
                topic.Response = topic.Choices[0].Label;
                fakeSurveyAlwaysYes.Categories.Add(topicYesCategory);

                // The table of contents is written before the body but numbers its entries on its
                // own. It needs fakeSurveyAlwaysYes, which is why the fake survey is built just
                // above.
                TableOfContents(doc, surveys, reportName);

                // Every topic below is looked up in the first survey that carries the cyber
                // liability worksheet title, and all other surveys are ignored for topic lookup.
                var cyberLiabilitySurv = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                var antivirusVerifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // Number the headings
                int cDocSectionIndex = 1;
                // Subsection counter, starting at 1. Helpers that take it by ref advance it
                // themselves, and direct calls pass crvCommentCount++ so they use the current
                // value and then move it on by one.
                int crvCommentCount = 1;

                // CLQ-002 ******************************************************************
                SurveyResults.AddCategoryStringH1AndBookmark(doc, $"{cDocSectionIndex} - {reportName}");
                // The lookup returns a list of matches. CLQ-002 is written only when the list is
                // non-null and non-empty, and then only the first match is used, so when it is
                // absent the counter is not advanced for it.
                var topicCLQ002 = SurveyHelper.GetTopicWithId(cyberLiabilitySurv, "CLQ-002");
                if (topicCLQ002 != null && topicCLQ002.Count > 0)
                {
                    Topic singleTopicWithCorrectId = topicCLQ002.FirstOrDefault();
					// SensitiveDataRowVerifier is passed as the row callback, so each row of this
					// topic can get a "Verified", "Not Verified" or "Attestation" note built from
					// the file scan results.
					ReportModernUtil.OutputSingleCLTopicReportModernization(doc, singleTopicWithCorrectId, null, SensitiveDataRowVerifier, null, 
                        cDocSectionIndex, crvCommentCount++);
                }

                //// CLQ-003 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-003", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-018 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-018", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-019 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-019", cDocSectionIndex, ref crvCommentCount, null, null);
                

                //// CLQ-008 ******************************************************************
                ReportModernUtil.AddCLQ008TableToDocReportModernization(doc, surveys, ad, sa, ovb, issueList, cDocSectionIndex, crvCommentCount++);


                //// CLQ-022 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-022", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-029 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-029", cDocSectionIndex, ref crvCommentCount, null, null);

                //// CLQ-033 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-033", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-037 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-037", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-046 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-046", cDocSectionIndex, ref crvCommentCount, null, null);


                //// CLQ-047 & Table (Verified) *******************************************************
                var topicCLQ047 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurv, "CLQ-047");
                // When CLQ-047 is not found, neither the topic nor the password policy table is
                // written, and the counter is not advanced for it.
                if (topicCLQ047.Count > 0)
                {
                    var incorrectPasswordManagementPolicy = false;
                    Survey.Model.Topic topic047 = topicCLQ047[0];
                    // Only a "Yes" answer, compared case-sensitively, is checked against the scan
                    // data. Any other answer leaves the flag false.
                    if (topic047.Response.Equals("Yes"))
                    {
                        var issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        // A true result means the assessment data contradicts the stated password
                        // management policy, so the topic is shown as incorrect.
                        if (Issue.HasIssue(ref issue, ad, sa, surveys, ovb, issueList, issueDesKeyList))
                            incorrectPasswordManagementPolicy = true;
                    }

                    // The flag decides which wording the helper shows: " Verified Incorrect" with
                    // the "Not enforced through Group Policy." note, or " Verified Correct" with
                    // the "Enforced through Group Policy." note.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-047", "Yes", " Verified Correct",
                            " Verified Incorrect", "Not enforced through Group Policy.", new List<string>(), incorrectPasswordManagementPolicy,
                            "Enforced through Group Policy.", "", cDocSectionIndex, ref crvCommentCount);
                    // The policy rows come from the security assessment, and the number of
                    // computers in sa.ComputerList is passed along to the table builder.
                    var passwordTableData = sa.GetPasswordPolicyRows();
                    Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.AddPolicyTableReportModernization(doc, passwordTableData, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                    // Two empty paragraphs separate the policy table from the next subsection.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                // The fake survey was built above with this ID, so this lookup is expected to find
                // the topic. It is then always reported as verified correct, with the three
                // exhibit report names listed.
                var topicCLQVer = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99153");
                if (topicCLQVer.Count > 0)
                {
                    // The false flag selects the correct branch, and the list of report names is
                    // printed after the "See exhibits:" text.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc, fakeSurveyAlwaysYes, "CLQF-99153",
                        " Verified Correct", "",
                        "As part of our compliance program, a security audit is performed.",
                        "See exhibits:", new List<string>
                        {
                            "Cyber Risk Analysis Report", "Cyber Risk Management Plan", "External Vulnerability Detail by Issue Report"
                        }, false, "", "", cDocSectionIndex, ref crvCommentCount);
                }

                //// CLQ-057 (Patching) *******************************************************
                var topicCLQ057 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurv, "CLQ-057");
                // CLQ-057 is written without its follow-up CLQ-057a. The follow-up is added
                // separately below, and only when the answer equals the first choice's label.
                if (topicCLQ057.Count > 0)
                {
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-057",
                        new List<string> { "CLQ-057a" }, cDocSectionIndex, ref crvCommentCount);
                    // Example: if the first choice label is "Yes" and the response is "Yes", the
                    // small follow-up header and CLQ-057a with a reference to the full detail
                    // report are added. For any other response the follow-up is left out.
                    if (topicCLQ057[0].Response.Equals(topicCLQ057[0].Choices[0].Label))
                    {
                        // No issues found so display minimal info
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilitySurv, "CLQ-057");
                        // The extra empty paragraph appears only when report modernization is
                        // enabled, which matches the modern layout's spacing.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, cyberLiabilitySurv, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                
                //// CLQ-064 ******************************************************************
                var topicCLQ064 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurv, "CLQ-064");
                // When CLQ-064 is not found, this subsection is skipped and the counter stays
                // where it is.
                if (topicCLQ064.Count > 0)
                {
                    // HasIssue fills this list with the names of computers that are missing timely
                    // patches. The boolean result is not what decides the outcome here; the number
                    // of entries in the list is.
                    List<string> machineList = new List<string>();
                    Survey.Model.Topic topic064 = topicCLQ064[0];
                    // As with CLQ-047, only a "Yes" answer is checked. Any other answer leaves the
                    // list empty.
                    if (topic064.Response.Equals("Yes"))
                    {
                        var issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        if (Issue.HasIssue(ref issue, ad, sa, surveys, ovb, issueList, issueDesKeyList, machineList))
                        {
                        }
                    }
                    // Example: if HasIssue adds two computer names, machineList.Count > 0 is true,
                    // so the topic shows " Verified Incorrect" and the two names under the
                    // patching sentence. An empty list shows " Verified Correct" instead.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-064", "Yes", " Verified Correct",
                        " Verified Incorrect", "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                        machineList, machineList.Count > 0, "", "Cyber Risk Assessment - Full Detail Report", cDocSectionIndex, ref crvCommentCount);
                }

                //// CLQ-066 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-066", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-084 (Data Backup) ******************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-084", cDocSectionIndex, ref crvCommentCount, null, null);
                

                //// CLQ-085 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-085", cDocSectionIndex, ref crvCommentCount, null, null);
                

                //// CLQ-116 (Firewall Attestation) *******************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-116", cDocSectionIndex, ref crvCommentCount, null, null);
                
                // CLQ-126 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-126", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-129 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-129", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-148 (HIPAA) ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-148", cDocSectionIndex, ref crvCommentCount, null, null);

                //// CLQ-100 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-100", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-110 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-110", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-106 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-106", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-107 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-107", cDocSectionIndex, ref crvCommentCount, null, null);
                
                //// CLQ-108 ******************************************************************
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurv, "CLQ-108", cDocSectionIndex, ref crvCommentCount, null, null);
                
                // This runs just before saving, after every table and paragraph has been added, so
                // it acts on the final end of the document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is only written to the console and not rethrown. Callers get no
                // error, and outStream may have nothing in it.
                Console.WriteLine(ex.ToString());
            }

            // The culture captured at the start is restored on the normal path and after a caught
            // exception.
            Thread.CurrentThread.CurrentCulture = previousCulture;
        }

        /// <summary>
        /// Writes the table of contents page for the report's single section and its topic
        /// subsections. It uses its own counter, which must advance the same way as crvCommentCount
        /// in the body so that the listed numbers match the headings. The topic list and its order
        /// repeat those of GenerateSurveyResultsCLDocument, including CLQ-008 and the fake
        /// CLQF-99153 entry. The page ends with a page break.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            // This must equal the section index used for the body heading, because the bookmark ID
            // below is built from the text "1 - {reportName}".
            const int cDocSectionIndex = 1;
            // Mirrors crvCommentCount. Every listing call takes it by ref and advances it the way
            // the body advances its own counter.
            int tempSectionCommentCount = 1;

            //Add Table of contents
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Resolved the same way as in the body, so the TOC lines read from the same worksheet
            // survey.
            Survey.Model.Survey cyberLiabilitySurv = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // Modern mode first collects one key/value pair per topic and writes them together
            // with the section link. Legacy mode writes the section link first and then one line
            // per topic directly into the document.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Filled by the calls below in body order, then handed to the single hyperlink
                // call that writes the section entry and its subsection lines.
                var crvTocLineSSKvPList = new List<KeyValuePair<string, string>>();
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-002", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-003", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-018", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-019", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-008", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-022", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-029", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-033", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-037", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-046", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-047", cDocSectionIndex, ref tempSectionCommentCount);
                // This entry reads the fakeSurveyAlwaysYes field, which
                // GenerateSurveyResultsCLDocument must have rebuilt before calling this method.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, fakeSurveyAlwaysYes, "CLQF-99153", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-057", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-064", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-066", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-084", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-085", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-116", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-126", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-129", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-148", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-100", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-110", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-106", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-107", cDocSectionIndex, ref tempSectionCommentCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(crvTocLineSSKvPList, cyberLiabilitySurv, "CLQ-108", cDocSectionIndex, ref tempSectionCommentCount);

                // The bookmark ID is derived from the same "1 - {reportName}" text as the H1
                // heading in the body, so the link points at that heading.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId($"{cDocSectionIndex} - {reportName}"), reportName, cDocSectionIndex, doc, crvTocLineSSKvPList, null);
            }
            else
            {
                // In legacy mode the section link is written first with a "1 - " prefix, and the
                // topic lines are then added below it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId($"{cDocSectionIndex} - {reportName}"), reportName, cDocSectionIndex + " - ", doc);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-002", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-003", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-018", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-019", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-008", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-022", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-029", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-033", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-037", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-046", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-047", cDocSectionIndex, ref tempSectionCommentCount);
                // The fake survey is used here as in the modern branch, so both modes list the
                // fixed CLQF-99153 entry in the same position.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99153", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-057", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-064", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-066", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-084", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-085", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-116", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-126", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-129", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-148", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-100", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-110", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-106", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-107", cDocSectionIndex, ref tempSectionCommentCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurv, "CLQ-108", cDocSectionIndex, ref tempSectionCommentCount);
            }

            // The page break ends the contents page, so the first body heading starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        

        /// <summary>
        /// Row callback for the CLQ-002 topic. It returns the text runs to add under a row, based
        /// on the row's exact text and whether it is checked. For credit card, healthcare and
        /// customer data rows, an unchecked row is checked against the file scan through HasIssue
        /// with the stored ScanData, Surveys and Ovb. A finding gives a red "Not Verified" note,
        /// and no finding gives a green "Verified" note, both pointing to the Personal Data File
        /// Scan Report. The four attestation-only kinds get a green "Attestation" label only when
        /// checked. Every other case returns an empty list.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText)
        {
            var runs = new List<Run>();

            // The row text must match exactly, including case and punctuation. A row whose text
            // differs in any way falls through to the empty result.
            if (rowText == "Credit Card Information")
            {
                // Only an unchecked row is checked against the scan. A checked credit card row
                // gets no note.
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // This check passes no security assessment and no shared issue lists, only the
                    // stored scan data, surveys and OpenVAS builder.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        // Each note is built the same way: a five-space indent, a coloured status
                        // label, the sentence, the report name (the only run with its last flag
                        // set), and a closing period.
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // As with credit cards, the scan check runs only when the healthcare row is
                // unchecked.
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // The customer data row follows the same unchecked-then-scan rule, using the
                // personal data issue type.
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets")
            {
                if (isChecked)
                {
                    runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }

            // An empty list means no note is added under the row.
            return runs;
        }
    }
}
