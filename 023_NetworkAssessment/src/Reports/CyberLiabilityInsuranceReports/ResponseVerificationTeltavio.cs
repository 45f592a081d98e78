/*
 * Builds a Word report that sets selected cyber liability questionnaire answers beside evidence
 * from scan and assessment data, and writes it to a stream or a byte array.
 * GenerateSurveyResultsCLDocument drives the run. It stores the inputs on the instance and lays
 * out the cover and contents. It stops with a red message if required data is missing; otherwise
 * it emits topics in a fixed order under one heading. TableOfContents lists the same topic ids in
 * the same order with its own sub-number counter, so its entries line up with the body.
 * SensitiveDataRowVerifier is handed to the table writer as a per-row callback and reads the
 * stored inputs, because its parameters carry only the topic, checkbox state and row text. Two
 * extra topics live in a survey built in code with preset answers, and that survey must exist
 * before the contents page is written.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Headers_Footers;
using Independentsoft.Office.Word.Paragraphs;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Common;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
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
using System.Text.RegularExpressions;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds per-run inputs; each call to GenerateSurveyResultsCLDocument overwrites the three
    /// properties and rebuilds the in-code survey.
    /// </summary>
    public class ResponseVerificationTeltavio
    {
        /// <summary>
        /// Survey assembled in code rather than from user input; each run replaces it with one
        /// category holding topics CLQF-99156 and CLQF-99157. TableOfContents reads this field too,
        /// so it must be filled before the contents page is written.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Set at the start of each run so SensitiveDataRowVerifier can pass them to
        /// Issue.HasIssue; they are null until a run begins.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        /// <summary>
        /// Scan data read by the row callback for the file-scan checks.
        /// </summary>
        public SQLite.Data.AssessmentData ScanData { get; set; }
        /// <summary>
        /// Builder passed on to Issue.HasIssue by the row callback.
        /// </summary>
        public Openvas.OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Renders into a MemoryStream and returns its contents. Because the generator logs and
        /// swallows exceptions, a failure before the save returns an empty array rather than
        /// throwing.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, Openvas.OpenVasBuilder ovb)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                GenerateSurveyResultsCLDocument(theme, reportStyle, stream, surveys, ad, sa, ovb);
                // ToArray is taken inside the using block, before the stream is disposed.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Writes the report to outStream: either the cover plus a red missing-data message, or the
        /// full topic sequence. Exceptions are printed to the console and not passed to the caller.
        /// sa and ovb are used directly for the topic checks and the password policy table.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, Openvas.OpenVasBuilder ovb)
        {
            // Stored before any output so the row callback used for CLQ-002 can read them.
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;

            IReportStyle rs = reportStyle;

            //contains reference to local variable, stored here to reset/restore after report is made
            var initial = Thread.CurrentThread.CurrentCulture;

            try
            {
                //create word doc for export
                new OfficeWordAPIUtil(theme);
                new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                //setup page margins and page size
                Section section = new Section { PageMargins = margins };
                // One section holds the whole document; the margins here and the page size set
                // further down both apply to it.
                doc.Body.Section = section;

                //setup standard styles for paragraphs and tables
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                //Setup List styles - default for the word doc, plus a special one right align for the table of content
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The upper-case prefix goes to the headers and footers, while the cover gets the
                // prefix and the full report name as a two-item ReportName list.
                string reportNamePrefix = "Cyber Risk Assessment";
                string reportNamePrefixUpper = reportNamePrefix.ToUpper();
                // The resulting title feeds the headers, the cover, the H1 heading and the
                // contents link.
                string reportName = SurveyResults.GetReportName("Teltavio Application Response Verification");
                rs.HeaderPadding = 81;
                rs.SetHeadersAndFooters(doc, reportName, reportNamePrefixUpper);

                // Set after the headers and footers, ahead of the cover table added below.
                rs.ReportName = new List<string>() { reportNamePrefix, reportName };
                doc.Body.Section.PageSize = rs.GetPortraitPageSize();

                // The cover and its page break come before the data check, so even a report with
                // missing inputs keeps its cover page.
                rs.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Check for needed data
                string msg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                // The helper checks the four inputs; any non-empty text ends the run here, with
                // the document holding only the cover and this centered red message.
                if (msg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, msg, HorizontalAlignmentType.Center);
                    // Saving here is the only output for the missing-data case.
                    doc.Save(outStream);
                    return;
                }

                //Setup variables that will keep track of passing and failing assessments
                List<IssueDetail> passingAssessments = new List<IssueDetail>();
                List<IssueDetail> failingAssessments = new List<IssueDetail>();

                // Rebuilt each run, so a second call starts from a fresh survey instead of adding
                // a second category.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                var collectionApiTest = new Category();
                fakeSurveyAlwaysYes.Categories.Add(collectionApiTest);

                // Each topic is answered with the label of its first choice, so these two entries
                // report a fixed answer instead of anything the user entered.
                var testTopic = SurveyHelper.AddYesNoTopic(collectionApiTest, "Risk Assessment Process", "CLQF-99156", "Does the company have a formal risk assessment process that identifies critical assets, threats and vulnerabilities?", new List<string>());
                testTopic.Response = testTopic.Choices[0].Label;

                var testTopic2 = SurveyHelper.AddYesNoTopic(collectionApiTest, "Security Vulnerability Assessments", "CLQF-99157", "Does the company conduct security vulnerability assessments to identify and remediate critical security vulnerabilities on the internal network and company public websites on the Internet?", new List<string>());
                testTopic2.Response = testTopic2.Choices[0].Label;

                //Add Table Of Contents page
                TableOfContents(doc, surveys, reportName);

                //Get the Surveys
                Survey.Model.Survey clSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey avSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // headingNumber stays 1 for the whole report. pageHeadingNumber is the sub-number
                // that each emitted topic advances, and it is passed by ref so every helper
                // continues the same count.
                int headingNumber = 1;

                int pageHeadingNumber = 1;
                // The text, "1 - " followed by the report name, is also the string TableOfContents
                // passes to GetBookmarkId, so the contents link reaches this heading.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", headingNumber, reportName));

                //Top Table
                List<Survey.Model.Topic> generalInfoCLQTopic = SurveyHelper.GetTopicWithId(clSurvey, "CLQ-002");
                // Null is checked here, while the later lookups test only Count.
                if (generalInfoCLQTopic != null && generalInfoCLQTopic.Count > 0)
                {
                    Survey.Model.Topic generalInfoTopic = generalInfoCLQTopic.FirstOrDefault();
                    // The post-increment gives this topic sub-number 1 and leaves 2 for CLQ-085,
                    // but only when CLQ-002 exists. SensitiveDataRowVerifier is passed as the
                    // per-row callback and adds scan-based verification text to the checkbox rows.
                    SurveyResults.OutputSingleCLTopic(doc, generalInfoTopic, null, SensitiveDataRowVerifier, null, headingNumber, pageHeadingNumber++);
                }

                //CLQ-085
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-085", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-094
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-094", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-084
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-084", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-140
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-140", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-104
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-104", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-120
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-120", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-120a
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-120a", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-123
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-123", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-125
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-125", headingNumber, ref pageHeadingNumber, null, null, null);

                //CLQ-005
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-005", headingNumber, ref pageHeadingNumber, null, null, null);

                //CLQ-006
                CyberInsuranceUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumber(doc, surveys, ad, sa, ovb, passingAssessments, failingAssessments, clSurvey, "CLQ-006", "Yes", "You indicated that you leverage industry security frameworks for confidentiality, integrity and availability but did not list any. Please check the ", "Cyber Liability Questionnaire", Issue.CyberInsuranceIssueType.VerifiedIncorrectNoFrameworksListed, headingNumber, ref pageHeadingNumber);

                //CLQ-007
                CyberInsuranceUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumber(doc, surveys, ad, sa, ovb, passingAssessments, failingAssessments, clSurvey, "CLQ-007", "Yes", "You indicated that your company an active member in outside security or privacy groups but did not list any. Please check the ", "Cyber Liability Questionnaire", Issue.CyberInsuranceIssueType.VerifiedIncorrectNoOutsideSecurityGroups, headingNumber, ref pageHeadingNumber);

                //CLQ-010
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-010", headingNumber, ref pageHeadingNumber, null, null, null);

                //CLQF-99156 - Risk Assessment Process
                List<Survey.Model.Topic> cyberRiskAssessmentCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99156");
                // The in-code survey is searched instead of clSurvey, so this entry does not
                // depend on the questionnaire. The call receives " Verified Correct" and the title
                // "Cyber Risk Analysis" as arguments.
                if (cyberRiskAssessmentCLQTopic.Count > 0)
                {
                    // Advances pageHeadingNumber through ref like the other topic writers.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, fakeSurveyAlwaysYes, "CLQF-99156", " Verified Correct", "", "", "", new List<string>(), false, "", "Cyber Risk Analysis", headingNumber, ref pageHeadingNumber, null, false, "", true);
                }

                //CLQ-106
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-106", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-110
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-110", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-066
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-066", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-046
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-046", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-031
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-031", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-080
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-080", headingNumber, ref pageHeadingNumber, null, null, null);

                List<Survey.Model.Topic> vulnerabilityAssessmentCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99157");
                // Same handling as CLQF-99156, with "External Vulnerability Detail by Issue
                // Report" as the title argument.
                if (vulnerabilityAssessmentCLQTopic.Count > 0)
                {
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, fakeSurveyAlwaysYes, "CLQF-99157", " Verified Correct", "", "", "", new List<string>(), false, "", "External Vulnerability Detail by Issue Report", headingNumber, ref pageHeadingNumber, null, false, "", true);
                }

                //CLQ-060
                List<Survey.Model.Topic> cyberAVCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(clSurvey, "CLQ-060");
                // CLQ-060, CLQ-061 and CLQ-041 share one pattern. Only a "Yes" answer runs the
                // scan check, which receives a message list. The list's count then becomes the
                // failure flag passed to the writer, together with the correct and incorrect
                // labels and both texts.
                if (cyberAVCLQTopic.Count > 0)
                {
                    List<string> avIssueMsgs = new List<string>();

                    Survey.Model.Topic cyberAVTopic = cyberAVCLQTopic[0];
                    // string.Equals is case-sensitive and ordinal, so "yes" or "Yes " skips the
                    // check. A null Response throws here and ends the report through the catch.
                    if (cyberAVTopic.Response.Equals("Yes"))
                    {
                        //Detects issues with pending av
                        CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV };
                        if (Issue.HasIssue(ref issueDetails, ad, sa, surveys, ovb, passingAssessments, failingAssessments, avIssueMsgs))
                        {
                        }
                    }

                    // For answers other than "Yes" no check runs, so the list is empty and the
                    // flag is false. If, say, two messages were added, the count is 2 and the flag
                    // is true, and those two entries go to the writer with the anti-virus heading
                    // text.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, clSurvey, "CLQ-060", "Yes", " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:", avIssueMsgs, avIssueMsgs.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", headingNumber, ref pageHeadingNumber, null, false);
                }

                //CLQ-061
                List<Survey.Model.Topic> cyberOSCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(clSurvey, "CLQ-061");
                // Same flow as CLQ-060 with the unsupported operating system check; the empty-list
                // sentence reports that none were discovered, and an empty worksheet title is
                // passed.
                if (cyberOSCLQTopic.Count > 0)
                {
                    List<string> unsupportedOSIssueMsgs = new List<string>();

                    Survey.Model.Topic cyberOSTopic = cyberOSCLQTopic[0];

                    // Only an exact "Yes" triggers the scan check.
                    if (cyberOSTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUnsupportedOS };
                        if (Issue.HasIssue(ref issueDetails, ad, sa, surveys, ovb, passingAssessments, failingAssessments, unsupportedOSIssueMsgs))
                        {
                        }
                    }
                    // unsupportedOSIssueMsgs.Count > 0 selects the Verified Incorrect outcome.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, clSurvey, "CLQ-061", "Yes", " Verified Correct", " Verified Incorrect", "The following computers were found to have unsupported operating systems:", unsupportedOSIssueMsgs, unsupportedOSIssueMsgs.Count > 0, "No computers with unsupported operating systems were discovered during the automated scan.", "", headingNumber, ref pageHeadingNumber, null, false);
                }

                //CLQ-079
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-079", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-074
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-074", headingNumber, ref pageHeadingNumber, null, null, null);

                //CLQ-041
                List<Survey.Model.Topic> terminatedUserCLQTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(clSurvey, "CLQ-041");
                // Same flow for accounts still enabled after the user was marked terminated,
                // pointing to the User Access Review Worksheet.
                if (terminatedUserCLQTopics.Count > 0)
                {
                    List<string> termUserIssueMsgs = new List<string>();

                    Survey.Model.Topic terminatedUserTopic = terminatedUserCLQTopics[0];

                    // Only an exact "Yes" triggers the terminated-user check.
                    if (terminatedUserTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound };
                        if (Issue.HasIssue(ref issueDetails, ad, sa, surveys, ovb, passingAssessments, failingAssessments, termUserIssueMsgs))
                        {
                        }
                    }
                    // termUserIssueMsgs.Count > 0 selects the Verified Incorrect outcome.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, clSurvey, "CLQ-041", "Yes", " Verified Correct", " Verified Incorrect", "The following accounts are still enabled even though the user was marked as terminated:", termUserIssueMsgs, termUserIssueMsgs.Count > 0, "No enabled terminated user accounts were found during a user access review.", "User Access Review Worksheet", headingNumber, ref pageHeadingNumber, null, false);
                }

                //CLQ-048
                List<Survey.Model.Topic> passwordCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(clSurvey, "CLQ-048");
                // CLQ-048 differs from the list-based topics: no message list is collected, and
                // the boolean result of the check alone decides the outcome.
                if (passwordCLQTopic.Count > 0)
                {
                    // Stays false for answers other than "Yes", since no check runs then.
                    bool hasCLQ48Issue = false;
                    Survey.Model.Topic passwordTopic = passwordCLQTopic[0];

                    if (passwordTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy };
                        // This overload takes no message list; its return value alone sets the
                        // flag.
                        if (Issue.HasIssue(ref issueDetails, ad, sa, surveys, ovb, passingAssessments, failingAssessments))
                        {
                            hasCLQ48Issue = true;
                        }
                    }
                    // The same Group Policies note is given for both outcomes, so only the
                    // Verified Correct or Verified Incorrect label changes.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, clSurvey, "CLQ-048", "Yes", " Verified Correct", " Verified Incorrect", "Based on examination of default Group Policies.", new List<string>(), hasCLQ48Issue, "Based on examination of default Group Policies.", "", headingNumber, ref pageHeadingNumber, null, false);

                    //New add password policy/results
                    Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = sa.GetPasswordPolicyRows();
                    Table passResultsTable = ComplianceHelper.AddPolicyTable(doc, passwordPolicyRows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                    // Two empty paragraphs separate the table from the next topic.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                //CLQ-149
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-149", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-151
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-151", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-082
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-082", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-068
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-068", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-016
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-016", headingNumber, ref pageHeadingNumber, null, null, null);

                //CLQ-024
                List<Survey.Model.Topic> vendorSecurityCLQTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(clSurvey, "CLQ-024");
                // CLQ-024 is written directly rather than by id so its short answers can be
                // rewritten first. "No" and "N/A" become full sentences, while "Yes" and any other
                // value are printed unchanged.
                if (vendorSecurityCLQTopic.Count > 0)
                {
                    if (vendorSecurityCLQTopic[0].Response.Equals("Yes"))
                    {

                    }
                    else if (vendorSecurityCLQTopic[0].Response.Equals("No"))
                    {
                        // The rewrite assigns to the topic's Response property before output.
                        vendorSecurityCLQTopic[0].Response = "No - some service providers do not meet required regulatory requirements.";
                    }
                    else if (vendorSecurityCLQTopic[0].Response.Equals("N/A"))
                    {
                        vendorSecurityCLQTopic[0].Response = "N/A - our company does not require technology providers to meet regulatory requirements.";
                    }
                    // The post-increment uses the current sub-number and advances it, matching
                    // what the ref-based helpers do.
                    SurveyResults.OutputSingleCLTopic(doc, vendorSecurityCLQTopic[0], null, null, null, headingNumber, pageHeadingNumber++);

                }

                //CLQ-027
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-027", headingNumber, ref pageHeadingNumber, null, null, null);
                //CLQ-028
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, clSurvey, "CLQ-028", headingNumber, ref pageHeadingNumber, null, null, null);

                // Applied after all content so it acts on the final end of the document, just
                // before saving.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Errors are only written to the console. If the failure came before Save,
                // outStream gets nothing from this run, and callers see no exception.
                Console.WriteLine(e.ToString());
            }
            // Reached after a normal finish or a caught exception; the early return for missing
            // data exits before this line.
            Thread.CurrentThread.CurrentCulture = initial;
        }

        /// <summary>
        /// Writes the contents page: a heading, a link to the report bookmark, then one line per
        /// topic. It keeps its own counters starting at 1, so the id sequence here must follow the
        /// body's order for the sub-numbers to agree. Adding, removing or moving a topic in one
        /// place needs the same change in the other.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            int headingNumber = 1;
            int pageHeadingNumber = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Get the Surveys
            Survey.Model.Survey clSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The link text is the report name with a "1 - " prefix. The target bookmark comes
            // from the same "1 - name" string used for the H1 heading in the body.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId((headingNumber + " - " + reportName)), reportName, headingNumber + " - ", doc);

            //Must match the topics output
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-002", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-085", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-094", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-084", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-140", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-104", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-120", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-120a", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-123", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-125", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-005", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-006", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-007", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-010", headingNumber, ref pageHeadingNumber);
            // CLQF entries come from fakeSurveyAlwaysYes, which is why the generator fills it
            // before calling this method.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99156", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-106", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-110", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-066", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-046", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-031", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-080", headingNumber, ref pageHeadingNumber);
            // The second in-code topic, placed after CLQ-080 as in the body.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99157", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-060", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-061", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-079", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-074", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-041", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-048", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-149", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-151", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-082", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-068", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-016", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-024", headingNumber, ref pageHeadingNumber);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-027", headingNumber, ref pageHeadingNumber);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clSurvey, "CLQ-028", headingNumber, ref pageHeadingNumber);

            // The page break ends the contents page, so the first heading starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Row callback for the CLQ-002 table: it receives one checkbox row and returns runs to
        /// show beside it, or an empty list for no extra text. Row text must match one of the
        /// literal labels exactly. Three categories are checked against the file scan only when
        /// unchecked; four others get a green Attestation only when checked.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText)
        {
            var runs = new List<Run>();
            // For an unchecked row the scan is consulted: a hit gives a red Not Verified note, and
            // no hit gives a green Verified note. A checked row returns no runs.
            if (rowText == "Credit Card Information")
            {
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound };
                    // The arguments come from the instance properties set by the generator, with
                    // null for the security assessment and no pass/fail lists.
                    if (Issue.HasIssue(ref issueDetails, this.ScanData, null, this.Surveys, this.Ovb))
                    {
                        // Five spaces indent the note, and the report title run differs from the
                        // others only in its last flag. For example, an unchecked Credit Card
                        // Information row with card numbers in the scan yields "     Not Verified
                        // Credit Card numbers were found during a file scan.  See Personal Data
                        // File Scan Report.".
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
                // Same unchecked-only rule as the credit card row.
                if (!isChecked)
                {
                    // Uses the healthcare issue type; the note text changes to electronic
                    // healthcare information.
                    CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound };
                    if (Issue.HasIssue(ref issueDetails, this.ScanData, null, this.Surveys, this.Ovb))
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
                // The label must include the parenthesized list verbatim; any difference falls
                // through to the empty result.
                if (!isChecked)
                {
                    // Uses the personal-data issue type.
                    CyberInsuranceIssueDetail issueDetails = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound };
                    if (Issue.HasIssue(ref issueDetails, this.ScanData, null, this.Surveys, this.Ovb))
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
                // No scan check applies to these four categories. A checked row gets only a green
                // "Attestation " marker, and an unchecked row gets nothing.
                if (isChecked)
                {
                    runs.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    runs.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }
            // Any label not matched above, and any row that fails its checked condition, returns
            // the empty list.
            return runs;
        }
    }
}
