/*
 * Builds a Word report that checks a client's answers on a cyber liability self-assessment
 * worksheet against collected network, security and scan data, and writes it to a stream or a byte
 * array. The document gets a cover page and then a table of contents, then one numbered section of
 * worksheet topics. Most topics are printed as answered. For CLQ-042, CLQ-071, CLQ-072 and
 * CLQ-047, a "Yes" answer is checked with Issue.HasIssue, and the response cell is replaced with a
 * verified correct or incorrect result. Network and security issue details are gathered once and
 * shared by every one of those checks.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using ComplianceMonitor.Core;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using Utility;
using System.Threading;
using System.Linq;
using System.IO;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Stateless report builder: every call creates its own document, and the table of contents and
    /// body each keep their own section and topic counters.
    /// </summary>
    public class ResponseVerificationAIGSelfAssessment
    {
        /// <summary>
        /// Writes the document into an in-memory stream and returns its contents. Exceptions are
        /// caught and printed inside GenerateSurveyResultsCLDocument. If one is thrown before the
        /// document is saved, the stream stays empty and this method returns a zero-length array
        /// rather than throwing.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
            List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection)
        {
            MemoryStream ms = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, ms, surveys, ad, sa, ovb, internalScans, wifiScans, savedServices,
            reportParameterCollection);
            // ToArray copies the buffer up to the stream's length, so the caller gets exactly the
            // saved document bytes.
            byte[] bytes = ms.ToArray();
            return bytes;
        }

        /// <summary>
        /// Writes the whole report into outStream with a single Save call near the end. The stream
        /// is not closed or rewound here; that is left to the caller.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
            List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection)
        {
            IReportStyle style = reportStyle;
            // Captured so the thread culture can be put back after the try/catch, including after
            // an exception has been caught and printed.
            var originalCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // Margins, styles and list styles are set on the new document before any content
                // is added, so later paragraphs can refer to those styles.
                doc.Body.Section = new Independentsoft.Office.Word.Sections.Section() { PageMargins = OfficeWordAPIUtil.Margins };
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);
                string assessmentType = "Cyber Risk Assessment";
                string headerText = assessmentType.ToUpper();
                // reportName is used for the page headers, the cover, the first heading and its
                // bookmark. The table of contents must rebuild the bookmark from the same string.
                var reportName = SurveyResults.GetReportName("AIG Self-Assessment Response Verification");

                // Padding and the report name list are assigned before SetHeadersAndFooters and
                // AddCoverTable are called.
                style.HeaderPadding = 81;
                style.SetHeadersAndFooters(doc, reportName, headerText);
                style.ReportName = new List<string>(){ assessmentType, reportName };
                doc.Body.Section.PageSize = style.GetPortraitPageSize();
                style.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Verify ad, sa, ovb
                string missingArgsMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (missingArgsMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, missingArgsMsg);
                    doc.Save(outStream);
                    return;
                }

                // Both issue collections are built once here and then passed unchanged to every
                // Issue.HasIssue call below. This avoids repeating the scan analysis for each
                // verified topic.
                var networkIssues =
                    Consolidated.Util.ConsolidatedUtil.GetNetworkIssueDetails(null, ad, surveys, null, reportStyle,
                        savedServices, reportParameterCollection);

                var securityIssues =
                    ConsolidatedUtil.GetSecurityIssueDetails(
                        null, sa,  reportParameterCollection,
                        ovb, internalScans, wifiScans, surveys, null);

                // The table of contents is written before the body, so it sits between the cover
                // page and section 1. It walks its own copy of the topic ID list with counters
                // that also start at 1.
                this.TableOfContents(doc, surveys, reportName);

                // The worksheet is looked up by title. Every topic output below reads from this
                // one survey; the antivirus worksheet is looked up but not used further here.
                Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey antivirusVerificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);
                // sectionCount stays 1 for the whole report. topicCount is passed by ref and
                // advanced by each topic output, so each call's position decides its number.
                int sectionCount = 1;
                int topicCount = 1;
                // The heading text "1 - " followed by the report name is the same string the table
                // of contents turns into a bookmark ID for its link.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", sectionCount, reportName));
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-010", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-001", sectionCount, ref topicCount);

                // Topics that need verification are handled only when the worksheet contains them;
                // if the lookup returns an empty list, the topic is skipped.
                var clq042 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-042");
                if (clq042.Count > 0)
                {
                    var userList = new List<string>();
                    var topic = clq042[0];
                    // Only a "Yes" answer is checked. HasIssue adds to userList the enabled
                    // accounts of users marked as terminated, and a non-empty list sets the
                    // verified-incorrect flag. Any other answer leaves the list empty and the flag
                    // false.
                    if (topic.Response.Equals("Yes"))
                    {
                        var ci = new CyberInsuranceIssueDetail();
                        ci.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
                        Issue.HasIssue(ref ci, ad, sa, surveys,
                                        ovb, networkIssues,
                                     securityIssues, userList);
                    }
                    // Arguments in order: the answer that triggers verification, the correct and
                    // incorrect labels, the finding text with its list, the flag, the text shown
                    // when nothing is found, and the supporting report named for the reader.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-042",
                            "Yes", " Verified Correct", " Verified Incorrect",
                            "The following accounts are still enabled even though the user was marked as terminated:",
                            userList, (userList.Count > 0) ? true : false,
                            "No enabled terminated user accounts were found during a user access review.",
                            "User Access Review Worksheet",
                            sectionCount, ref topicCount, null, false
                            );
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-056", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-116", sectionCount, ref topicCount);


                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-063", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-078", sectionCount, ref topicCount);
                // CLQ-057 is printed without its CLQ-057a follow-up. The follow-up is added as a
                // separate block only when the answer equals the first choice's label.
                var clq057 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-057");
                if (clq057.Count > 0) {
                    CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(
                        doc, cyberLiabilityWorksheet, "CLQ-057",
                        new List<string>(){ "CLQ-057a" }, sectionCount, ref topicCount);
                    // With the first choice picked, a small follow-up header is written, then
                    // CLQ-057a with a pointer to the network full detail report instead of inline
                    // data.
                    if (clq057[0].Response.Equals(clq057[0].Choices[0].Label)) {
                        SurveyResults.AddSmallHeaderFollowupTopicText(
                            doc, cyberLiabilityWorksheet, "CLQ-057");
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(
                            doc, cyberLiabilityWorksheet, "CLQ-057a",
                        "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                var clq071 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-071");
                if (clq071.Count > 0)
                {
                    // For CLQ-071 no list is shown, so the boolean result of HasIssue alone sets
                    // the flag, and an empty list is passed in its place.
                    bool makeVerifiedCorrectRed = false;
                    var topic = clq071[0];
                    if (topic.Response.Equals("Yes"))
                    {
                        var ci = new CyberInsuranceIssueDetail();
                        ci.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDMZSecured;
                        if (Issue.HasIssue(ref ci, ad, sa, surveys,
                                        ovb, networkIssues,
                                     securityIssues))
                        {
                            makeVerifiedCorrectRed = true;
                        }
                    }
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-071",
                            "Yes", " Verified Correct", " Verified Incorrect",
                            "An external vulnerability scan of Internet facing IP addresses was performed and some medium or critical vulnerabilities were found (CVSS >= 4.0).",
                            new List<string>(), makeVerifiedCorrectRed,
                            "An external vulnerability scan of Internet facing IP addresses was performed and no medium or critical vulnerabilities were found (CVSS >= 4.0).",
                            "External Vulnerability Scan Detail by Issue Report",
                            sectionCount, ref topicCount, null,
                            false
                            );
                }

                var clq072 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-072");
                if (clq072.Count > 0)
                {
                    // Filled by HasIssue with critical findings when the answer is "Yes". A list
                    // with at least one entry sets the flag and is printed under the finding text.
                    var findings = new List<String>();
                    var topic = clq072[0];
                    if (topic.Response.Equals("Yes"))
                    {
                        var ci = new CyberInsuranceIssueDetail();
                        ci.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectInternalSystemsSecured;
                        Issue.HasIssue(ref ci, ad, sa, surveys,
                                        ovb, networkIssues,
                                     securityIssues, findings);
                    }
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-072",
                            "Yes", " Verified Correct", " Verified Incorrect",
                            "A network and security assessment was performed and some critical issues were found:",
                            findings, (findings.Count > 0) ? true : false,
                            "A network and security assessment was performed and no critical issues were found.",
                            "Cyber Risk Analysis",
                            sectionCount, ref topicCount, null, false
                            );
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-052", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-139", sectionCount, ref topicCount);

                var clq047 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-047");
                if (clq047.Count > 0)
                {
                    // Same pattern as CLQ-071: the flag comes from HasIssue's return value. The
                    // supporting report name is an empty string here because the policy table
                    // below serves as the evidence.
                    bool makeVerifiedCorrectRed = false;
                    var topic = clq047[0];
                    if (topic.Response.Equals("Yes"))
                    {
                        var ci = new CyberInsuranceIssueDetail();
                        ci.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        if (Issue.HasIssue(ref ci, ad, sa, surveys,
                                        ovb, networkIssues,
                                     securityIssues))
                        {
                            makeVerifiedCorrectRed = true;
                        }
                    }
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-047",
                            "Yes", " Verified Correct", " Verified Incorrect",
                            "Not enforced through Group Policy.",
                            new List<string>(), makeVerifiedCorrectRed,
                            "Enforced through Group Policy.",
                            "",
                            sectionCount, ref topicCount, null, false);
// The policy table is added whenever CLQ-047 exists, whatever the answer was. It is sized with the
// count of computers in the security assessment and built with the HIPAA form module setting. Two
// empty paragraphs separate it from the next topic.
var passwordPolicyRows = sa.GetPasswordPolicyRows();
var passwordPolicyTable = ComplianceHelper.AddPolicyTable(doc, passwordPolicyRows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                // From here to the end, each topic is printed as answered, with no verification.
                // Their order must match the tail of the table of contents list, or the numbers in
                // the table of contents will not match the body.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-073", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-084", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-085", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-140", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-053", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-055", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-095", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-054", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-070", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-096", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-097", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-026", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-025", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-022", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-128", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-106", sectionCount, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheet, "CLQ-032", sectionCount, ref topicCount);

                // Called right before saving, after the last topic has been added, because the
                // content may end with a table.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes a "Table of Contents" heading, a link to the section 1 bookmark, and one line per
        /// topic ID, then starts a new page. Its counters begin at 1 like the body's, so entry n
        /// corresponds to the nth topic written in the body.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            int sectionCount = 1;
            int topicCount = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The bookmark ID is built from "1 - " followed by the report name, the same string
            // given to AddCategoryStringH1AndBookmark in the body; if the two strings differ, the
            // link has no target.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(
                        SurveyResults.GetBookmarkId(string.Format("{0} - {1}", sectionCount, reportName)),
                        reportName, sectionCount + " - ", doc);

            // This list repeats the body's topic order, including the verified topics CLQ-042,
            // CLQ-057, CLQ-071, CLQ-072 and CLQ-047. Adding, removing or reordering a topic in the
            // body needs the same change here.
            var clTopicIds = new List<string>
             {
                "CLQ-010","CLQ-001", "CLQ-042","CLQ-056","CLQ-116", "CLQ-063", "CLQ-078", "CLQ-057", "CLQ-071",
                "CLQ-072", "CLQ-052", "CLQ-139", "CLQ-047", "CLQ-073", "CLQ-084", "CLQ-085",
                "CLQ-140", "CLQ-053", "CLQ-055", "CLQ-095", "CLQ-054", "CLQ-070", "CLQ-096", "CLQ-097", "CLQ-026", "CLQ-025",
                "CLQ-022", "CLQ-128",  "CLQ-106", "CLQ-032"
            };
            // topicCount is passed by ref, so each added line advances the numbering for the next
            // entry, for example 1.1 for CLQ-010 and 1.2 for CLQ-001.
            foreach (var clTopicId in clTopicIds) {
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet,
                        clTopicId, sectionCount, ref topicCount);
            }

            // The page break puts section 1 on a new page after the table of contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
