/*
 * Builds a Word response-verification report for a cyber-liability questionnaire and checks
 * selected client answers against scan and assessment data. GenerateSurveyResultsCLDocument stores
 * its inputs in the class properties, lays out the cover page and builds a synthetic survey of two
 * pre-answered topics. It then calls TableOfContents and writes each questionnaire topic as a
 * numbered section, marking some answers as verified correct or incorrect from Issue.HasIssue
 * results. TableOfContents reads the synthetic survey field, so it must run after that survey is
 * built, and its topic id list must follow the body's order so the running topic numbers line up.
 * SensitiveDataRowVerifier is passed to an output helper as a callback and reads the stored
 * properties, so it relies on the generator having assigned them first.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.style;
using NLog;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using static NetworkAssessment.Reports.Customization.ReportTheme;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// One instance holds the inputs of the current generation in its properties and field, so a
    /// call to the generator overwrites whatever an earlier call left there.
    /// </summary>
    public class ResponseVerificationTeltavio2
    {
        /// <summary>
        /// Assigned by GenerateSurveyResultsCLDocument and read by SensitiveDataRowVerifier when it
        /// runs the personal-data issue checks.
        /// </summary>
        public List<NetworkAssessment.Survey.Model.Survey> Surveys { get; set; }

        /// <summary>
        /// Scan data for the current report; SensitiveDataRowVerifier passes it to Issue.HasIssue,
        /// so it must be set before that callback fires.
        /// </summary>
        public AssessmentData ScanData { get; set; }

        /// <summary>
        /// Synthetic survey whose topics are answered in code rather than by the client. The
        /// generator replaces it on each run, and TableOfContents reads it to list the two CLQF
        /// topics.
        /// </summary>
        NetworkAssessment.Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Stored so the row verifier callback, which only receives a topic, a checked flag and the
        /// row text, can still reach the OpenVAS data.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }

        public ResponseVerificationTeltavio2()
        {

        }

        /// <summary>
        /// Runs the full generator against an in-memory stream and returns the bytes written.
        /// MemoryStream.ToArray copies the whole buffer whatever the stream position is, so no
        /// rewind is needed after the save.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, List<NetworkAssessment.Survey.Model.Survey> surveys,
           AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {

            MemoryStream ms = new MemoryStream();

            GenerateSurveyResultsCLDocument(theme, reportStyle, ms, surveys, ad, sa, ovb);

            return ms.ToArray();
        }


        /// <summary>
        /// Builds the report in a fixed order: layout and styles, headers and cover, input check,
        /// synthetic topics, table of contents, then the topic sections, and finally saves to
        /// outStream. The topic counter is shared by every section call, so the order of those
        /// calls sets the printed numbering. If an exception is thrown, it is written to the
        /// console and the Save call is skipped unless Save itself threw.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, List<NetworkAssessment.Survey.Model.Survey> surveys,
            AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            // These three assignments must come before any output that can call
            // SensitiveDataRowVerifier, because that callback reads the properties rather than the
            // parameters.
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;
            var rs = reportStyle;

            // Captured before the try block and put back after the catch, so the thread culture is
            // restored whether the body finishes or throws.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;

            try
            {

               
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charter = new ChartsAndGraphs(theme);

                // A new document is created for each call. Sections, styles and list styles are
                // set up on it before any content is added, so later paragraphs pick them up.
                WordDocument doc = new WordDocument();

                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margins;
                doc.Body.Section = section;

                // base word document
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                OfficeWordAPIUtil.CreateListStyle(doc);

                string cr = "Cyber Risk Assessment";
                string title = cr.ToUpper();

                // The same name feeds the page headers, the chapter heading and bookmark, and the
                // table of contents link.
                string name = SurveyResults.GetReportName("Teltavio Application Response Verification");

                rs.HeaderPadding = 81;

                // The header and footer setup takes the same style object both as the target and
                // as an argument, after the header padding has been set on it.
                rs.SetHeadersAndFootersReportModernization(doc, name, title, rs, theme, "");

                // The report name is set on the style before the cover table is added.
                rs.ReportName = new List<string> { cr, name };

                doc.Body.Section.PageSize = rs.GetPortraitPageSize();

                // The cover page comes before the input check, so even a report that stops on
                // missing inputs still has a cover.
                rs.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // A non-empty message means a required survey, assessment or scan input is
                // missing. The report then holds only the cover and the red centred message, and
                // is saved before returning. In that case no table of contents or topic sections
                // are written.
                string errorMsg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (errorMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, errorMsg, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);

                    return;
                }

                // Both lists are created once and handed to every issue check and verifier call
                // below, so anything one check adds stays visible to the checks that follow.
                List<IssueDetail> networkInfo = new List<IssueDetail>();
                List<IssueDetail> hostInfo = new List<IssueDetail>();

                // The synthetic survey is rebuilt here on each run. Its single category holds the
                // two yes/no topics that later appear under the CLQF ids.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                Category fakeCategory = new Category();
                fakeSurveyAlwaysYes.Categories.Add(fakeCategory);
                Topic riskAssessmentTopic = SurveyHelper.AddYesNoTopic(fakeCategory, "Risk Assessment Process", "CLQF-99156", "Does the company have a formal risk assessment process " +
                    "that identifies critical assets, threats and vulnerabilities?", new List<string>() { });
                // The response is set to the label of the topic's first choice, so this topic
                // reads as answered with that choice no matter what the client entered elsewhere.
                riskAssessmentTopic.Response = riskAssessmentTopic.Choices[0].Label;

                Topic vulnerabilityAssessmentTopic = SurveyHelper.AddYesNoTopic(fakeCategory, "Security Vulnerability Assessments", "CLQF-99157", "Does the company conduct security vulnerability assessments to identify and remediate critical security vulnerabilities on the internal " +
                    "network and company public websites on the Internet?", new List<string>() { });
                vulnerabilityAssessmentTopic.Response = vulnerabilityAssessmentTopic.Choices[0].Label;

                // Called only after both synthetic topics exist, because the contents list looks
                // up CLQF-99156 and CLQF-99157 in the field.
                TableOfContents(doc, surveys, name);


                // Chapter stays 1 for the whole report. The topic counter starts at 1 and is
                // advanced by each section call through ref or topic++, matching the separate
                // counter in TableOfContents.
                int chapter = 1;
                int topic = 1;


                NetworkAssessment.Survey.Model.Survey clQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                NetworkAssessment.Survey.Model.Survey avQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);


                // The heading text "{chapter} - {name}", for example "1 - " followed by the report
                // name, must match the string that TableOfContents passes to GetBookmarkId, or the
                // contents hyperlink will not reach this heading.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", chapter, name));

                // add verifier for sensitive data
                List<Topic> yn = SurveyHelper.GetTopicWithId(clQ, "CLQ-002");
                // CLQ-002 is written only when the lookup returns at least one topic, and topic++
                // sits inside the block. A missing CLQ-002 therefore does not use up a section
                // number.
                if (yn != null && yn.Count > 0)
                {
                    Topic tp = yn.FirstOrDefault();
                    // SensitiveDataRowVerifier is passed as a callback so the helper can add
                    // verification text to each row of this multi-choice topic. The current topic
                    // number is used here, then the counter moves on.
                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, tp, null, SensitiveDataRowVerifier, null, chapter, topic++);
                }

                // Plain sections: each helper call finds the id in the questionnaire, prints it
                // under the next heading number and advances topic through ref. These calls have
                // no verifier callbacks.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-085", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-094", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-084", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-140", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-104", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-120", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-120a", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-123", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-125", chapter, ref topic, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-005", chapter, ref topic, null, null, null);

                // add verifier for security frameworks not listed
                ReportModernUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumberReportModernization(doc, Surveys, ad, sa, ovb, networkInfo, hostInfo,
                    clQ, "CLQ-006", "Yes", "You indicated that you leverage industry security frameworks for confidentiality, " +
                    "integrity and availability but did not list any. Please check the ",
                    "Cyber Liability Questionnaire",
                    Issue.CyberInsuranceIssueType.VerifiedIncorrectNoFrameworksListed, chapter, ref topic);

                // add verifier for outside secrurity groups not mentioned
                ReportModernUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumberReportModernization(doc, Surveys, ad, sa, ovb, networkInfo, hostInfo,
                    clQ, "CLQ-007", "Yes", "You indicated that your company an active member in outside security or privacy groups but did not list any. " +
                    "Please check the ",
                    "Cyber Liability Questionnaire",
                    Issue.CyberInsuranceIssueType.VerifiedIncorrectNoOutsideSecurityGroups, chapter, ref topic);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-010", chapter, ref topic, null, null, null);

                // The lookup runs on the synthetic survey, not the client questionnaire. Because
                // that topic was built just above, the section is written with the " Verified
                // Correct" suffix and a pointer to the named report.
                List<Topic> cltopicsCLQ099156 = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99156");
                if (cltopicsCLQ099156.Count > 0)
                {
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc, fakeSurveyAlwaysYes, "CLQF-99156",
                        " Verified Correct", "", "", "", new List<string>(), false, "",
                        "Cyber Risk Analysis", chapter, ref topic, null, false, "", true);
                }

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-106", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-110", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-066", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-046", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-031", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-080", chapter, ref topic, null, null, null);

                // Same pattern as CLQF-99156, this time for the vulnerability assessment topic,
                // with the external vulnerability report as its reference.
                List<Topic> cltopicsCLQ099157 = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99157");
                if (cltopicsCLQ099157.Count > 0)
                {
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc, fakeSurveyAlwaysYes, "CLQF-99157",
                        " Verified Correct", "", "", "", new List<string>(), false, "", "External Vulnerability Detail by Issue Report", chapter, ref topic, null, false, "", true);
                }



                // update antivirus results
                List<Topic> cltopicsClq060 = SurveyHelper.GetTopicOrFollowupTopicWithId(clQ, "CLQ-060");
                // Antivirus check: Issue.HasIssue runs only when the client answered "Yes", and it
                // appends a line to cellTextAfter for each finding it reports.
                if (cltopicsClq060.Count > 0)
                {
                    List<string> cellTextAfter = new List<string>();

                    Topic tp = cltopicsClq060[0];

                    // A response other than "Yes" skips the check, so cellTextAfter stays empty
                    // and the flag passed below is false.
                    if (tp.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
                        // The boolean result is not used. The verdict below depends only on
                        // whether this call added entries to cellTextAfter.
                        if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ad, sa, surveys, ovb, networkInfo, hostInfo, cellTextAfter))
                        {
                        }
                    }
                    // The flag argument is true exactly when cellTextAfter has at least one line,
                    // so a single listed computer switches this topic to the incorrect wording,
                    // with the list printed under the given heading.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, clQ, "CLQ-060",
                        "Yes", " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:",
                        cellTextAfter, cellTextAfter.Count > 0, "Anti-virus was verified as in place and up-to-date.",
                        "Antivirus Verification Worksheet", chapter, ref topic, null, false);

                }

                // update OS results
                List<Topic> cltopics = SurveyHelper.GetTopicOrFollowupTopicWithId(clQ, "CLQ-061");
                // Operating system check, following the antivirus pattern: a "Yes" answer triggers
                // the unsupported-OS issue check, which fills cellTextAfter with its findings.
                if (cltopics.Count > 0)
                {
                    List<string> cellTextAfter = new List<string>();

                    Topic tp = cltopics[0];

                    if (tp.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUnsupportedOS;
                        if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ad, sa, surveys, ovb, networkInfo, hostInfo, cellTextAfter))
                        {
                        }
                    }
                    // The found-items list and the flag both come from cellTextAfter. When the
                    // list is empty, the no-unsupported-systems sentence is used.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, clQ, "CLQ-061",
                        "Yes", " Verified Correct",
                        " Verified Incorrect", "The following computers were found to have unsupported operating systems:",
                        cellTextAfter, cellTextAfter.Count > 0, "No computers with unsupported operating systems were discovered during the automated scan.", "", chapter,
                        ref topic,
                        null, false);
                }

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-079", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-074", chapter, ref topic, null, null, null);

                // update terminated users results
                cltopics = SurveyHelper.GetTopicOrFollowupTopicWithId(clQ, "CLQ-041");
                // Terminated user check, following the antivirus pattern: any accounts reported by
                // HasIssue go into cellTextAfter and are listed below the verdict.
                if (cltopics.Count > 0)
                {
                    List<string> cellTextAfter = new List<string>();

                    Topic tp = cltopics[0];

                    if (tp.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
                        if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ad, sa, surveys, ovb, networkInfo, hostInfo, cellTextAfter))
                        {
                        }
                    }
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, clQ, "CLQ-041",
                        "Yes", " Verified Correct", " Verified Incorrect", "The following accounts are still enabled even though the user was marked as terminated:",
                        cellTextAfter, cellTextAfter.Count > 0, "No enabled terminated user accounts were found during a user access review.", "User Access Review Worksheet", chapter, ref topic,
                        null, false);
                }

                // update active users password policy factors results
                cltopics = SurveyHelper.GetTopicOrFollowupTopicWithId(clQ, "CLQ-048");
                // Password policy check: unlike the checks above, HasIssue is called without a
                // list, so its boolean result alone sets issueFound and the section gets an empty
                // item list.
                if (cltopics.Count > 0)
                {
                    bool issueFound = false;

                    Topic tp = cltopics[0];

                    // If the answer is not "Yes", issueFound stays false and the section is
                    // written with the non-issue wording.
                    if (tp.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ad, sa, surveys, ovb, networkInfo, hostInfo))
                        {
                            issueFound = true;
                        }
                    }

                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, clQ, "CLQ-048",
                        "Yes", " Verified Correct", " Verified Incorrect", "Based on examination of default Group Policies.",
                        new List<string>(), issueFound, "Based on examination of default Group Policies.",
                        "", chapter, ref topic,
                        null, false);



                    // remove the CLQ-049 and 050 and replace with technical answer gathered from Password Policy Worksheet
                    Dictionary<string, List<PolicySettingRow>> pwPolicies = sa.GetPasswordPolicyRows();
                    Table nt = ReportModernUtil.AddPolicyTableReportModernization(doc, pwPolicies, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                    // Two empty paragraphs separate the policy table from the next topic heading.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-149", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-151", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-082", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-068", chapter, ref topic, null, null, null);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-016", chapter, ref topic, null, null, null);

                // update PCI frameworks complies
                cltopics = SurveyHelper.GetTopicOrFollowupTopicWithId(clQ, "CLQ-024");
                // The CLQ-024 response is rewritten in place before output: "No" and "N/A" are
                // replaced with full sentences, while "Yes" and any other value print unchanged.
                // For example, "N/A" becomes the sentence about the company not requiring
                // technology providers to meet regulatory requirements.
                if (cltopics.Count > 0)
                {


                    if (cltopics[0].Response.Equals("Yes"))
                    {
                    }
                    else if (cltopics[0].Response.Equals("No"))
                    {
                        cltopics[0].Response = "No - some service providers do not meet required regulatory requirements.";
                    }
                    else if (cltopics[0].Response.Equals("N/A"))
                    {
                        cltopics[0].Response = "N/A - our company does not require technology providers to meet regulatory requirements.";
                    }
                    // This topic is printed directly with topic++, so the counter advances only
                    // when CLQ-024 was found.
                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, cltopics[0], null, null, null, chapter, topic++);

                }

                // client provided request answer
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-027", chapter, ref topic, null, null, null);

                // why incident happened answer
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, clQ, "CLQ-028", chapter, ref topic, null, null, null);



                // Applied after the last section is added and just before the save, so it acts on
                // the finished end of the document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // The save writes the whole document to the caller's stream. The byte wrapper
                // relies on this being the only write.
                doc.Save(outStream);

            }
            catch (Exception ex)
            {
                // Errors are written to the console and not rethrown. The caller gets no
                // exception, and the stream keeps whatever was written before the failure.
                Console.WriteLine(ex.ToString());
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }


        /// <summary>
        /// Writes the contents page for the single chapter. Its topic order mirrors
        /// GenerateSurveyResultsCLDocument id for id, so adding, removing or moving a section in
        /// one method needs the same change in the other to keep the numbers in step.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, string reportName)
        {
            // A local counter separate from the body's. Both start at 1, and they agree only while
            // the two id lists stay in the same order.
            int chapter = 1;
            int topic = 1;


            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            // add empty line
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The questionnaire is looked up again by title, the same way the generator does, so
            // both methods read the same survey.
            NetworkAssessment.Survey.Model.Survey clQ = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);


            // With report modernization on, every topic is first collected as a key/value pair and
            // then written in one call under the chapter link. Otherwise the chapter link is
            // written first and each topic line is added straight to the document.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                List<KeyValuePair<string, string>> kvps = new List<KeyValuePair<string, string>>();
                // Each call appends one entry for the id and advances topic through ref, in the
                // same sequence as the body sections.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-002", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-085", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-094", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-084", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-140", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-104", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-120", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-120a", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-123", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-125", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-005", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-006", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-007", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-010", chapter, ref topic);
                // The two CLQF entries come from the synthetic survey field, which is why the
                // generator builds it before calling this method.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, fakeSurveyAlwaysYes, "CLQF-99156", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-106", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-110", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-066", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-046", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-031", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-080", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, fakeSurveyAlwaysYes, "CLQF-99157", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-060", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-061", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-079", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-074", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-041", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-048", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-149", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-151", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-082", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-068", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-016", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-024", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-027", chapter, ref topic);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvps, clQ, "CLQ-028", chapter, ref topic);
                
                // The bookmark id is built from the same "{chapter} - {name}" string used for the
                // chapter heading, so the link resolves to that heading.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", chapter, reportName)), reportName,
                    chapter, doc, kvps);
            }
            else
            {
                // The legacy path gives the chapter link a "1 - " prefix when chapter is 1, then
                // lists the topics under it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", chapter, reportName)), reportName, chapter.ToString() + " - ", doc);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-002", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-085", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-094", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-084", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-140", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-104", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-120", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-120a", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-123", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-125", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-005", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-006", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-007", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-010", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99156", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-106", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-110", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-066", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-046", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-031", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-080", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99157", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-060", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-061", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-079", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-074", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-041", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-048", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-149", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-151", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-082", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-068", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-016", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-024", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-027", chapter, ref topic);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, clQ, "CLQ-028", chapter, ref topic);
 
            }
            // The page break after the contents makes the first section start on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        
        /// <summary>
        /// A row callback for the CLQ-002 multi-choice topic. It returns the runs to append after a
        /// row, and the list is empty when no rule matches. Row text is compared exactly, so any
        /// change in the survey's option wording means no verification is shown for that row.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            List<Run> runs = new List<Run>();

            // For the three scannable data types, only an unchecked row, meaning the client did
            // not declare that data, triggers a file-scan check. Checked rows of these types get
            // no extra text.
            if (rowText == "Credit Card Information")
            {
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                    cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;

                    // The assessment argument is passed as null and the stored ScanData, Surveys
                    // and Ovb properties are used, because the callback signature carries none of
                    // the report inputs.
                    if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ScanData, null, Surveys, Ovb))
                    {
                        // The five-space run indents the note from the row text. The red or green
                        // coloured word is followed by the explanation and a reference to the scan
                        // report, which uses different formatting flags.
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        // With no finding, the same layout is used with a green "Verified" word
                        // and the negative wording.
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // Healthcare rows follow the credit card logic, using the healthcare issue type.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                    cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;

                    if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ScanData, null, Surveys, Ovb))
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }

                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // Customer information rows follow the credit card logic, using the personal data
                // issue type.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail cyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                    cyberInsuranceIssueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;

                    if (Issue.HasIssue(ref cyberInsuranceIssueDetail, ScanData, null, Surveys, Ovb))
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));

                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" ||
            rowText == "Intellectual Property Assets" ||
            rowText == "Employee/HR Information" ||
            rowText == "Trade Secrets")
            {
                // These four types cannot be checked by a file scan, so a checked row only gets a
                // green "Attestation" marker and an unchecked row gets nothing.
                if (isChecked)
                {
                    runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                    runs.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }

            // Row texts that match none of the branches return an empty list, which adds nothing
            // to the row.
            return runs;
        }

    }

}
