/*
 * Builds a Word report that checks answers from a cyber-liability worksheet survey against scan
 * and assessment data, and writes it to a stream or returns it as a byte array.
 * GenerateSurveyResultsCLDocument stores the surveys, scan data and scanner builder on the
 * instance. It then writes a cover page, a table of contents and one numbered section per
 * worksheet topic, and marks selected answers verified correct or incorrect from Issue.HasIssue
 * results. TableOfContents and the body walk the same topic IDs in the same order, and both read
 * the synthetic survey field, so that field must be built before the contents are written.
 * SensitiveDataRowVerifier is passed as a per-row callback and reads the stored properties, and
 * any exception is written to the console and swallowed.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Formatting;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds per-run state between the generate call and its row callback, so a single instance
    /// should not build two reports at the same time.
    /// </summary>
    public class ResponseVerificationOther
    {
        /// <summary>
        /// Set at the start of each GenerateSurveyResultsCLDocument call; SensitiveDataRowVerifier
        /// reads these because its callback signature carries only the topic, checked flag and row
        /// text.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        public AssessmentData ScanData { get; set; }
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Synthetic survey holding one topic, CLQF-99153, that is not taken from the client's
        /// answers; it is rebuilt on every generate call and read by both the body and
        /// TableOfContents.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Renders into an in-memory stream and returns its contents; if generation throws before
        /// the save, the exception is swallowed inside and the returned array is empty.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            var outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the finished .docx to outStream, or a short error document when a required input
        /// is missing; exceptions are logged to the console and nothing further is written.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            // These must be assigned before any body section is written, because the CLQ-002 row
            // callback reads them.
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;

            // This is the caller's style object, not a copy, so the header padding and report name
            // set below remain on it after the call.
            var reportStyleUsed = reportStyle;

            //Save the current culture in case it is changed later.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                //Initialize the necessary stuff
                OfficeWordAPIUtil officeWord = new OfficeWordAPIUtil(theme);

                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                var document = new WordDocument();
                var pageMargins = OfficeWordAPIUtil.Margins;
                var section = new Section();
                section.PageMargins = pageMargins;
                document.Body.Section = section;

                // Create styles
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                // Create the custom list styles for the bullets and numbers and put them in the document
                var listStyle = OfficeWordAPIUtil.CreateListStyle(document);


                // The upper-case form goes into the page header, while the mixed-case pair is
                // stored as the style's report name for use on the cover table.
                string reportNameHeader = "Cyber Risk Assessment";
                string reportNameHeaderUpper = reportNameHeader.ToUpper();
                var reportName = SurveyResults.GetReportName("Application Response Verification");

                //Specific to this document
                reportStyleUsed.HeaderPadding = 81;
                // Headers and footers are set while the section is empty, before any content is
                // added; padding 81 is specific to this report.
                reportStyleUsed.SetHeadersAndFooters(document, reportName, reportNameHeaderUpper);
                reportStyleUsed.ReportName = new List<string> { reportNameHeader, reportName };

                //sets portrait
                document.Body.Section.PageSize = reportStyleUsed.GetPortraitPageSize();

                // The cover page and its page break are written before input validation, so even
                // the error document opens with a cover.
                reportStyleUsed.AddCoverTable(document);

                OfficeWordAPIUtil.AddPageBreak(document);

                // A non-empty message means a survey, the assessment data, the security assessment
                // or the scanner builder is unavailable; the report then holds only the cover and
                // this red line.
                string errMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (errMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(document, errMsg, HorizontalAlignmentType.Center, false, false, false);

                    // Returns straight from inside the try, so the culture reset after the catch
                    // does not run on this path.
                    document.Save(outStream);
                    return;
                }

                // Issue collectors filled by AddCLQ008TableToDoc and the HasIssue calls below;
                // they are handed through to those helpers and are not written out by this method.
                List<IssueDetail> igREVCSummary = new List<IssueDetail>();
                List<IssueDetail> igREVC = new List<IssueDetail>();
                // Rebuilt before TableOfContents runs, because the contents line for CLQF-99153
                // reads this field; moving this below that call would make the lookup use the
                // previous or empty survey.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                Category c = new Category();
                Topic t = SurveyHelper.AddYesNoTopic(c, "System Security Audit", "CLQF-99153", "Do you perform a System Security Audit?", new List<string>());
                // Fixes the synthetic topic's response to the label of its first choice, so the
                // security-audit section is rendered as answered rather than taken from any client
                // input.
                t.Response = t.Choices[0].Label;
                fakeSurveyAlwaysYes.Categories.Add(c);

                // The contents are written before the body, so its entries must list the same
                // topic IDs in the same order as the sections below, with CLQ-008 in the slot of
                // the CLQ-008 table.
                TableOfContents(document, surveys, reportName);

                // Only the worksheet survey is used for the body; the antivirus verification
                // survey is looked up but not read again in this method.
                Survey.Model.Survey cyberLiabilityWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey answerVerificationAntiVirusSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);
                // Section numbers are formed as heading.topic, for example 1.1, 1.2; the topic
                // counter is advanced either here or, through ref, by the output helpers.
                int documentHeadingRunNumber = 1;//Headings count 1, 2, etc.
                int headingWithinNumber = 1;//Topics start with 1.1, 1.2, etc. so start counter at 1.  Can reset back to 1 when new heading has started
                // The heading text "1 - reportName" is also the string TableOfContents turns into
                // a bookmark ID, so the two must stay identical.
                SurveyResults.AddCategoryStringH1AndBookmark(document, String.Format("{0} - {1}", documentHeadingRunNumber, reportName));

                // CLQ-002 is rendered directly rather than through the ref helper so that
                // SensitiveDataRowVerifier can add a verification note to each row; the counter is
                // therefore advanced by hand, and only when the topic was found.
                var cyberSurveyList = SurveyHelper.GetTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-002");
                if (cyberSurveyList != null && cyberSurveyList.Count > 0)
                {
                    Topic cyberSurvey = cyberSurveyList.FirstOrDefault();
                    SurveyResults.OutputSingleCLTopic(document, cyberSurvey, null, SensitiveDataRowVerifier, null, documentHeadingRunNumber, headingWithinNumber);
                    headingWithinNumber += 1;
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-003", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-018", documentHeadingRunNumber, ref headingWithinNumber, null);
                    
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-019", documentHeadingRunNumber, ref headingWithinNumber, null);
                
                    // The post-increment passes the current topic number to the CLQ-008 table and
                    // then advances the counter, e.g. if it is 6 here the table is numbered 1.6
                    // and CLQ-022 follows as 1.7.
                    CyberInsuranceUtil.AddCLQ008TableToDoc(document, surveys, ad, sa, ovb, igREVCSummary, documentHeadingRunNumber, headingWithinNumber++);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-022", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-029", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-033", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-037", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-046", documentHeadingRunNumber, ref headingWithinNumber, null);

                // Takes the first match, including follow-up topics; when the topic is absent the
                // whole password section, including the policy table, is skipped.
                var clq47List = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-047");
                if (clq47List.Count > 0)
                {
                    bool hadPasswordMgmtPolicyIssue = false;
                    Topic clq047 = clq47List[0];
                    // Only an exact, case-sensitive "Yes" answer is checked against the
                    // assessment; any other answer keeps the flag false, so the correct-branch
                    // text is used. A null Response would throw here and end the report through
                    // the outer catch.
                    if (clq047.Response.Equals("Yes"))
                    {
                        var pwdMgmtPolicyIssue = new CyberInsuranceIssueDetail();
                        pwdMgmtPolicyIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        if (Issue.HasIssue(ref pwdMgmtPolicyIssue, ad, sa, surveys, ovb, igREVCSummary, igREVC))
                        {
                            hadPasswordMgmtPolicyIssue = true;
                        }
                    }

                    // With a "Yes" answer, the flag picks " Verified Incorrect" plus the Group
                    // Policy note when an issue was found, otherwise " Verified Correct" with the
                    // enforced note.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-047", "Yes",
                                    " Verified Correct",
                                    " Verified Incorrect", "Not enforced through Group Policy.",
                                    new List<string>(),
                                    hadPasswordMgmtPolicyIssue, "Enforced through Group Policy.", "", documentHeadingRunNumber, ref headingWithinNumber);
                    // The password policy table follows the topic regardless of the answer, using
                    // the policy rows and the computer count from the security assessment; two
                    // empty paragraphs separate it from the next section.
                    var PasswordPolicyRows = sa.GetPasswordPolicyRows();
                    var policyTable = ComplianceHelper.AddPolicyTable(document, PasswordPolicyRows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                    OfficeWordAPIUtil.AddEmptyParagraph(document, 2);
                }

                //CLQF-99153
                var PerformAuditList = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99153");
                // The topic comes from the synthetic survey built above, not from the client's
                // answers.
                if (PerformAuditList.Count > 0)
                {

                    // Passing false for the issue flag means this section is always rendered with
                    // the correct-branch text followed by the three exhibit report names.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(document, fakeSurveyAlwaysYes, "CLQF-99153",
                                 " Verified Correct", "", "As part of our compliance program, a security audit is performed.", "See exhibits:", new List<string> { "Cyber Risk Analysis Report", "Cyber Risk Management Plan", "External Vulnerability Detail by Issue Report" },
                                 false, "", "", documentHeadingRunNumber, ref headingWithinNumber);


                }

                // CLQ-057 is printed without its follow-up CLQ-057a, which is added separately
                // below only for one answer.
                var esOnlyAssistedList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-057");
                if (esOnlyAssistedList.Count > 0)
                {
                    CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-057", new List<string> { "CLQ-057a" }, documentHeadingRunNumber, ref headingWithinNumber);
                    // When the answer matches the first choice label, a small follow-up header and
                    // CLQ-057a are added with a pointer to the network full detail report.
                    if (esOnlyAssistedList[0].Response.Equals(esOnlyAssistedList[0].Choices[0].Label))
                    {
                        SurveyResults.AddSmallHeaderFollowupTopicText(document, cyberLiabilityWorksheetSurvey, "CLQ-057");
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(document, cyberLiabilityWorksheetSurvey, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                // Builds the timely patching section from the first CLQ-064 match, if any.
                List<Topic> patchesList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-064");
                if (patchesList.Count > 0)
                {
                    // Receives the names of computers missing timely patches from HasIssue; it
                    // stays empty when the answer is not "Yes", so that case renders as correct.
                    List<string> noTimelyPatchingComputerNames = new List<string>();
                    Topic timePatching = patchesList[0];
                    if (timePatching.Response.Equals("Yes"))
                    {
                        var timelyPatchingIssue = new CyberInsuranceIssueDetail();
                        timelyPatchingIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The outcome used below comes from the filled name list, not from this
                        // call's return value.
                        if (Issue.HasIssue(ref timelyPatchingIssue, ad, sa, surveys, ovb, igREVCSummary, igREVC, noTimelyPatchingComputerNames))
                        {
                        }
                    }

                    // The incorrect branch is chosen when at least one computer name was
                    // collected; those names are listed under the 30-day patching sentence.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-064", "Yes",
                                " Verified Correct",
                                " Verified Incorrect", "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                                noTimelyPatchingComputerNames,
                                (noTimelyPatchingComputerNames.Count > 0), "", "Cyber Risk Assessment - Full Detail Report", documentHeadingRunNumber, ref headingWithinNumber);
                }

                // The remaining topics are printed as answered, with no cross-check, each taking
                // the next topic number through the ref counter.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-066", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-084", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-085", documentHeadingRunNumber, ref headingWithinNumber, null);
                    
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-116", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-126", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-129", documentHeadingRunNumber, ref headingWithinNumber, null);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-148", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-100", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-110", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-106", documentHeadingRunNumber, ref headingWithinNumber, null);
                    
                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-107", documentHeadingRunNumber, ref headingWithinNumber, null);

                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, cyberLiabilityWorksheetSurvey, "CLQ-108", documentHeadingRunNumber, ref headingWithinNumber, null);

                // Adjusts the end of the document when it ends on a table, just before saving.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(document);
                document.Save(outStream);

            }
            catch (Exception e)
            {
                // Errors are only written to the console, so the caller gets no exception and
                // whatever the stream holds at that point.
                Console.WriteLine(e.ToString());
            }

            //Reset the culture to what it was at the beginning.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Writes the contents page: a Heading 1 title, a link to the report heading, one line per
        /// topic in body order and a closing page break. Its counters start at 1 like the body's.
        /// </summary>
        public void TableOfContents(Independentsoft.Office.Word.WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            int documentHeadingRunNumber = 1;
            int headingWithin = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey cyberLiabilityWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The bookmark ID is built from the same "1 - reportName" string the body heading
            // uses, so the hyperlink resolves only while both strings match.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(String.Format("{0} - {1}", documentHeadingRunNumber, reportName)), reportName, (documentHeadingRunNumber.ToString() + " - "), doc);

            // Each line is numbered from headingWithin, which the helper advances through ref; the
            // order here must mirror the body sections for the numbers to agree.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-002", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-003", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-018", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-019", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-008", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-022", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-029", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-033", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-037", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-046", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-047", documentHeadingRunNumber, ref headingWithin);

            // Reads the synthetic survey field, so GenerateSurveyResultsCLDocument must have
            // rebuilt it before calling this method.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99153", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-057", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-064", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-066", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-084", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-085", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-116", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-126", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-129", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-148", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-100", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-110", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-106", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-107", documentHeadingRunNumber, ref headingWithin);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-108", documentHeadingRunNumber, ref headingWithin);

            // The page break keeps the contents on their own page before section 1 starts.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Row callback for the CLQ-002 sensitive-data topic: returns the runs appended to a row,
        /// matched by exact row text. An empty list means nothing is added, as for checked
        /// personal-data rows or any unlisted text.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            List<Run> runs = new List<Run>();
            // Matching is by exact label, so renaming a choice in the survey silently stops its
            // verification note.
            if (rowText == "Credit Card Information")
            {
                // An unchecked row means the client did not mark this data type, so the file scan
                // results are checked against that answer.
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // Only scan data, surveys and the scanner builder are passed; the security
                    // assessment and issue lists are null here, unlike the calls in the main
                    // method.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null))
                    {
                        // Each note is a five-space indent, a coloured status word, the finding
                        // text, the report name with a different last formatting flag, and a full
                        // stop.
                        runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // No matching scan finding confirms the unchecked answer, so the note is
                        // shown as green "Verified".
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
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    // Same check as the credit card row, using the healthcare finding type.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null))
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
                if (!isChecked)
                {
                    var issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    // Same check again, using the personal data finding type for the customer
                    // information row.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null))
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
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" ||
                rowText == "Employee/HR Information" || rowText == "Trade Secrets")
            {
                // These four types cannot be confirmed by the file scan; a checked row only gets a
                // green "Attestation" label, and an unchecked one gets nothing.
                if (isChecked)
                {
                    runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }
            // The list is empty unless one of the branches above added runs.
            return runs;
        }
    }
}
