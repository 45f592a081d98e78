/*
 * Builds a Word report that sets a client's cyber liability worksheet answers beside checks
 * against scan and assessment data, and writes it to a stream or returns it as bytes.
 * GenerateSurveyResultsCLDocument stores its inputs on the instance and adds a cover page. It
 * stops with a red message if any input is missing; otherwise it fills a fake pre-answered survey,
 * writes a table of contents and emits a fixed sequence of worksheet topics under heading 1 with a
 * running topic count. TableOfContents walks the same sequence with its own counter, so both must
 * keep the same order for their numbers to agree. SensitiveDataRowVerifier is a per-row callback
 * for topic CLQ-002 that reads the stored inputs to label each data-type row.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports {
    /// <summary>
    /// The inputs of the current run are kept as properties because SensitiveDataRowVerifier is
    /// called back with only a topic, a flag and row text, and has to read the rest from the
    /// instance; one instance therefore serves one generation at a time.
    /// </summary>
    public class ResponseVerificationAxis {
        /// <summary>
        /// These three stay null until GenerateSurveyResultsCLDocument assigns them, and
        /// SensitiveDataRowVerifier passes them straight to Issue.HasIssue.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        public AssessmentData ScanData { get; set; }
        public OpenVasBuilder Ovb { get; set; }


        /// <summary>
        /// Wraps the stream-based generator. Because that generator catches its own exceptions, a
        /// failure does not reach the caller here; the result is whatever was written before it,
        /// possibly an empty array.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            // ToArray returns the whole written content regardless of the stream position, so no
            // rewind is needed after saving.
            MemoryStream strOutStm = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, strOutStm, surveys, ad, sa, ovb);
            return strOutStm.ToArray();
        }

        //This fake survey is used to run the method OutputSingleCLTopicIdWithHeadingNumber passing the topic id verifyTopicID which doesn't exist by default.
        //The only reason why we do this is to be able to increase the incremental header number in the method execution in the flow the report.
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();


        /// <summary>
        /// Writes the whole report to outStream. Either only the cover page plus a red error
        /// paragraph is saved, or the cover, table of contents and every topic section are saved
        /// together at the end.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {

            // Must happen before any topic output, since the CLQ-002 row callback reads these
            // properties during rendering.
            this.Surveys = surveys;
            this.ScanData = ad;
            this.Ovb = ovb;

            IReportStyle rs = reportStyle;

            // The current culture is captured so the last statement of the method can set it back
            // after the report work.
            var ci1 = Thread.CurrentThread.CurrentCulture;
            try {
                OfficeWordAPIUtil officeWordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                // The section, margins and style definitions are attached before any content is
                // added; TableOfContents later relies on the named style "Heading 1" being
                // defined.
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = margins;
                doc.Body.Section = section;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                //PAGE 1 - COVER SHEET 

                string reportTitle = "Cyber Risk Assessment";
                string headingTitle = reportTitle.ToUpper();
                // reportName is reused for the headers, the cover, the level-1 heading text and
                // its table-of-contents link.
                string reportName = SurveyResults.GetReportName("Axis Application Response Verification");

                // Set before SetHeadersAndFooters, which is called next with the same style
                // object.
                rs.HeaderPadding = 81;
                rs.SetHeadersAndFooters(doc, reportName, headingTitle);

                // Set before AddCoverTable, which receives the same style object.
                rs.ReportName = new List<string> { reportTitle, reportName };

                doc.Body.Section.PageSize = rs.GetPortraitPageSize();

                rs.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                //END PAGE 1 - COVER SHEET 

                // EXCEPTION 

                string inValidCategories = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                // A non-empty message means at least one of the surveys, scan data, assessment or
                // builder is missing; the document is saved with just the cover and this message,
                // and the method returns without any topic sections.
                if (inValidCategories.Length > 0) {
                    OfficeWordAPIUtil.AddParagraphRed(doc, inValidCategories, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);
                    return;
                }

                // END EXCEPTION 

                // INIT OF GLOBAL VARIABLES 
                List<IssueDetail> issuesCorrect = new List<IssueDetail>();
                // issuesCorrect and issuesIncorrect are shared accumulators handed to the CLQ-008
                // table and to every Issue.HasIssue call below.
                List<IssueDetail> issuesIncorrect = new List<IssueDetail>();

                // Recreated on every run so repeated calls on one instance do not pile up
                // duplicate categories in the fake survey.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();

                // QUESTIONS 

                Category verifyCategory = new Category();
                // Builds a yes/no topic with id CLQF-99153 inside a fresh category; only the fake
                // survey ever holds this id.
                Topic verifyTopic = SurveyHelper.AddYesNoTopic(verifyCategory, "System Security Audit", "CLQF-99153", "Do you perform a System Security Audit?", new List<string>());
                // Pre-answers the fake topic with its first choice, so it is never left unanswered
                // when looked up below.
                verifyTopic.Response = verifyTopic.Choices[0].Label;
                fakeSurveyAlwaysYes.Categories.Add(verifyCategory);



                // Runs after the fake survey is filled because the table of contents also lists
                // the fake topic.
                TableOfContents(doc, surveys, reportName);

                Survey.Model.Survey cyberLiabilityWorkSheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey antivirusSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // headerNum stays 1 for the whole report; topicCount starts at 1 and is advanced
                // once per emitted topic so each gets the next sub-number.
                int headerNum = 1;
                int topicCount = 1;
                // The same "1 - reportName" string is turned into a bookmark id in
                // TableOfContents; changing the format in one place only breaks the link.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", headerNum, reportName));

                // CLQ-002 is rendered with SensitiveDataRowVerifier as its row callback.
                // topicCount++ passes the current count and then increments, and only when the
                // topic exists.
                List<Topic> topicsCLQ002 = SurveyHelper.GetTopicWithId(cyberLiabilityWorkSheet, "CLQ-002");
                if ((topicsCLQ002 != null) && (topicsCLQ002.Count > 0)) {
                    Topic topic = topicsCLQ002.FirstOrDefault();
                    SurveyResults.OutputSingleCLTopic(doc, topic, null, SensitiveDataRowVerifier, null, headerNum, topicCount++);
                }

                // These helpers take topicCount by ref and advance it themselves. After CLQ-019
                // the CLQ-008 table is added, again passing topicCount++, matching its slot in
                // TableOfContents.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-003", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-018", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-019", headerNum, ref topicCount);

                // Table
                CyberInsuranceUtil.AddCLQ008TableToDoc(doc, surveys, ad, sa, ovb, issuesCorrect, headerNum, topicCount++);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-022", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-029", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-033", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-037", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-046", headerNum, ref topicCount);
                #region CLQ-047 

                // Looks in follow-up topics as well, so CLQ-047 is found even when nested.
                List<Topic> topicsCLQ047 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorkSheet, "CLQ-047");
                if (topicsCLQ047.Count > 0) {
                    bool incorrectVerification = false;
                    Topic topic = topicsCLQ047[0];
                    // Only a "Yes" answer is checked against the assessment; any other answer is
                    // rendered as given, with incorrectVerification left false.
                    if (topic.Response.Equals("Yes")) {
                        CyberInsuranceIssueDetail cyberIssueDetailToCheck = new CyberInsuranceIssueDetail();
                        cyberIssueDetailToCheck.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        // A detected password-policy issue turns the claimed "Yes" into a
                        // verified-incorrect result.
                        if (Issue.HasIssue(ref cyberIssueDetailToCheck, ad, sa, surveys, ovb, issuesCorrect, issuesIncorrect)) {
                            incorrectVerification = true;
                        }
                    }

                    // The helper picks " Verified Correct" or " Verified Incorrect" from
                    // incorrectVerification and attaches the matching explanation text.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-047", "Yes", " Verified Correct", " Verified Incorrect", "Not enforced through Group Policy.", new List<string>(), incorrectVerification, "Enforced through Group Policy." ,"",   headerNum, ref topicCount);

                    // The password policy rows and the computer count both come from the security
                    // assessment, so this table follows the CLQ-047 topic only when the topic
                    // exists.
                    var passwordPolicyData = sa.GetPasswordPolicyRows();
                    Table policyTable = ComplianceHelper.AddPolicyTable(doc, passwordPolicyData, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                #endregion
                #region Fake question to always get the VERIFIED_CORRECT header num to be used in question CLQ-066 

                // The fake topic is always found because it was added above, so this section and
                // its number are always emitted.
                List<Topic> topicsFakeYes = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99153");
                if (topicsFakeYes.Count > 0) {
                    // incorrectVerification is false here, so this section always reads as
                    // verified correct with the listed exhibits.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, fakeSurveyAlwaysYes, "CLQF-99153", " Verified Correct", "", "As part of our compliance program, a security audit is performed.", "See exhibits:", new List<string>() { "Cyber Risk Analysis Report", "Cyber Risk Management Plan", "External Vulnerability Detail by Issue Report" }, false, "", "", headerNum, ref topicCount, null, false ,"" ,false);
                }

                #endregion

                #region CLQ-057 

                List<Topic> topicsCLQ057 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorkSheet, "CLQ-057");
                if (topicsCLQ057.Count > 0) {
                    // Outputs CLQ-057 while leaving out its follow-up CLQ-057a, which is printed
                    // separately below only for the first-choice answer.
                    CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-057", new List<string>() { "CLQ-057a" }, headerNum, ref topicCount);
                    // Compares against the first choice label, not a literal; an answer that is
                    // not the first choice shows no follow-up.
                    if (topicsCLQ057[0].Response.Equals(topicsCLQ057[0].Choices[0].Label)) {
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorkSheet, "CLQ-057");
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(doc, cyberLiabilityWorkSheet, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                #endregion

                #region CLQ-064 
                List<Topic> topicsCLQ064 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorkSheet, "CLQ-064");
                if (topicsCLQ064.Count > 0) {
                    List<string> computerNames = new List<string>();
                    // computerNames starts empty and is passed to Issue.HasIssue; its count
                    // afterward alone decides the verified-incorrect state.
                    Topic topic = topicsCLQ064[0];
                    // For any answer other than "Yes" no check runs, the list stays empty and the
                    // answer is rendered without an incorrect mark.
                    if (topic.Response.Equals("Yes")) {
                        CyberInsuranceIssueDetail cyberIssueDetailToCheck = new CyberInsuranceIssueDetail();
                        cyberIssueDetailToCheck.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        if (Issue.HasIssue(ref cyberIssueDetailToCheck, ad, sa, surveys, ovb, issuesCorrect, issuesIncorrect, computerNames)) {
                        }
                    }
                    // Example: if two computer names were collected, the count of 2 selects "
                    // Verified Incorrect" and both names are listed under the patch text.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-064", "Yes", " Verified Correct", " Verified Incorrect", "Timely updates of critical security patches (within 30 days) were not applied on the following computers:", computerNames, computerNames.Count > 0, "", "Cyber Risk Assessment - Full Detail Report", headerNum, ref topicCount);
                }

                #endregion

                // Comes right after the fake section, which has already consumed the topic number
                // before it.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-066", headerNum, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-084", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-085", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-116", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-126", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-129", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-148", headerNum, ref topicCount);

                // The emission order here, not the id order, fixes the numbers; TableOfContents
                // lists 100 and 110 before 106 to 108 in the same way.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-100", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-110", headerNum, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-106", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-107", headerNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorkSheet, "CLQ-108", headerNum, ref topicCount);




                // Run just before saving, after the last table may have been added.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                doc.Save(outStream);
            }
            catch (Exception e) {
                // Errors are only written to the console and not rethrown, so outStream may be
                // left without a saved document.
                Console.WriteLine(e.ToString());
            }

            //Reset to original value
            Thread.CurrentThread.CurrentCulture = ci1;
        }


        /// <summary>
        /// Writes one hyperlinked line per section. Its own counters restart at 1, so the numbers
        /// match the body only while the calls follow the body's emission order.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName) {
            int headerNum = 1;
            int topicCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey cyberLiabilityWorkSheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, Survey.Builders.CyberLiability.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);


            // Links to the bookmark built from the same "1 - reportName" string used for the
            // level-1 heading.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", headerNum, reportName)), reportName, headerNum + " - ", doc);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-002", headerNum, ref topicCount);


            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-003", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-018", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-019", headerNum, ref topicCount);
            // This entry stands for the CLQ-008 table, which the body adds after CLQ-019 through
            // CyberInsuranceUtil rather than the topic helper.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-008", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-022", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-029", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-033", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-037", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-046", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-047", headerNum, ref topicCount);
            // Read from the fake survey, which GenerateSurveyResultsCLDocument fills before
            // calling this method.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99153", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-057", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-064", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-066", headerNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-084", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-085", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-116", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-126", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-129", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-148", headerNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-100", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-110", headerNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-106", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-107", headerNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorkSheet, "CLQ-108", headerNum, ref topicCount);


            // Separates the contents list from the first body section.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }


        /// <summary>
        /// Row callback for CLQ-002: returns the runs to add for one data-type row. It uses the
        /// stored ScanData, Surveys and Ovb, so it works only after GenerateSurveyResultsCLDocument
        /// has set them. Row text is matched exactly and is case-sensitive.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText) {
            List<Run> runsFinal = new List<Run>();

            // The three scan-checkable rows are verified only when unchecked, meaning the client
            // did not report holding that data; a checked row gets an empty list.
            if (rowText == "Credit Card Information") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail cyberIssueDetailToCheck = new CyberInsuranceIssueDetail();
                    cyberIssueDetailToCheck.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // No assessment or issue lists are passed here, so results from this callback
                    // are not added to the report's shared accumulators.
                    if (Issue.HasIssue(ref cyberIssueDetailToCheck, ScanData, null, Surveys, Ovb, null, null)) {
                        // Example: credit card data found while the row is unchecked gives five
                        // runs: an indent, red "Not Verified ", the finding text, the report name
                        // (whose run differs only in its last flag) and a period.
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                    else {
                        // The branch with no issue found builds the same five-run shape, with
                        // green "Verified " and "No" before the sentence.
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                }
            }
            else if (rowText == "Healthcare Information") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail cyberIssueDetailToCheck = new CyberInsuranceIssueDetail();
                    cyberIssueDetailToCheck.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    if (Issue.HasIssue(ref cyberIssueDetailToCheck, ScanData, null, Surveys, Ovb, null, null)) {
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                    else {
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail cyberIssueDetailToCheck = new CyberInsuranceIssueDetail();
                    cyberIssueDetailToCheck.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    if (Issue.HasIssue(ref cyberIssueDetailToCheck, ScanData, null, Surveys, Ovb, null, null)) {
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                    else {
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runsFinal.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                        return runsFinal;
                    }
                }
            }
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets") {
                if (isChecked) {
                    runsFinal.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    runsFinal.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                    return runsFinal;
                }
            }
            // Reached for unknown row text and for the cases above that add no label; an empty
            // list adds nothing to the row.
            return runsFinal;
        }
    }

}
