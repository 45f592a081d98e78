/*
 * Builds a Word report that sets answers from the cyber-liability worksheet survey beside checks
 * drawn from scan and assessment data, and writes it to a stream or returns it as bytes.
 * GenerateSurveyResultsCLDocument stores the surveys, scan data and OpenVAS builder in properties,
 * because SensitiveDataRowVerifier is handed to a helper as a callback and reads them from there
 * instead of from parameters. It also builds a one-topic in-memory survey that the table of
 * contents and the body both read. The document is written in a fixed order: cover, then
 * TableOfContents, then one numbered block per topic id. The table of contents and the body each
 * keep their own counter, passed by ref, so both lists must name the same ids in the same order
 * for the numbers to match. Exceptions are caught and printed to the console, so callers get no
 * error signal.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Issues;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    using ChartsCL = NetworkAssessment.Reports.Util.ChartsAndGraphs;
    using SurveyCL = NetworkAssessment.Survey.Builders.CyberLiability;
    using Survey = NetworkAssessment.Survey.Model.Survey;
    using Utils = NetworkAssessment.Survey.Util.SurveyHelper;

    /// <summary>
    /// Holds the per-run inputs and the one-topic survey between the generate call and the
    /// callbacks and table-of-contents code it drives, so an instance should not be shared by
    /// overlapping generate calls.
    /// </summary>
    public class ResponseVerificationAxis2
    {
        /// <summary>
        /// In-memory survey whose single topic is given an answer in code.
        /// GenerateSurveyResultsCLDocument replaces it on every call before TableOfContents reads
        /// it. If TableOfContents is called on its own, it sees the empty survey from this
        /// initializer.
        /// </summary>
        private Survey fakeSurveyAlwaysYes = new Survey();

        /// <summary>
        /// Set at the start of GenerateSurveyResultsCLDocument and read by
        /// SensitiveDataRowVerifier, which is only reached through that method's callback.
        /// </summary>
        public List<Survey> Surveys { get; set; }
        /// <summary>
        /// Scan data that SensitiveDataRowVerifier passes to the issue checks. It is null until
        /// GenerateSurveyResultsCLDocument has assigned it.
        /// </summary>
        public AssessmentData ScanData { get; set; }
        /// <summary>
        /// OpenVAS builder kept for SensitiveDataRowVerifier's issue checks. It is assigned
        /// together with Surveys and ScanData.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Runs the stream-based generator against an in-memory stream and returns what was
        /// written. If generation throws before the save, the exception is swallowed inside and
        /// this returns whatever reached the stream, which is an empty array when nothing was
        /// saved.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            MemoryStream output = new MemoryStream();

            GenerateSurveyResultsCLDocument(theme, reportStyle, output, surveys, ad, sa, ovb);

            return output.ToArray();
        }

        /// <summary>
        /// Writes the whole report to outStream. When any input is missing, only the cover and a
        /// red error paragraph are saved. Otherwise it writes the table of contents and then the
        /// topics in a fixed order, numbering them with topicNumber, which every output helper
        /// advances through ref or post-increment.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            // These three assignments must come before the CLQ-002 output further down, because
            // that output calls back into SensitiveDataRowVerifier, which reads these properties.
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;

            NetworkAssessment.style.IReportStyle rs = reportStyle;

            // Captured so the thread culture can be put back once generation finishes.
            System.Globalization.CultureInfo originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // The helper and chart objects take the theme. They are created here but not used
                // further in this method.
                OfficeWordAPIUtil utill = new OfficeWordAPIUtil(theme);
                ChartsCL chartsAndGraphs = new ChartsCL(theme);

                WordDocument doc = new WordDocument();


                // Margins come from a shared static, so every report built with this utility gets
                // the same page margins.
                Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section sec = new Independentsoft.Office.Word.Sections.Section();
                sec.PageMargins = margins;

                doc.Body.Section = sec;

                // Styles are installed before any content is added, so later calls such as the
                // "Heading 1" paragraph in TableOfContents can find their named styles.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Adds the list style to the document itself. It must come after StyleDefinitions
                // is replaced on the line above, or it would be lost.
                OfficeWordAPIUtil.CreateListStyle(doc);

                string coverTitle = "Cyber Risk Assessment";
                string headerTitle = coverTitle.ToUpper();
                // The report name is used for the headers, the cover, the section heading and the
                // table-of-contents bookmark. All four have to agree so the bookmark link
                // resolves.
                string reportName = SurveyResults.GetReportName("Axis Application Response Verification");

                // Set on the style object before the header call, which receives the same style
                // object as an argument.
                rs.HeaderPadding = 81;
                rs.SetHeadersAndFootersReportModernization(doc, reportName, headerTitle, rs, theme);

                // Filled in before AddCoverTable below, which is called on the same style object.
                rs.ReportName = new List<string>() { coverTitle, reportName };

                doc.Body.Section.PageSize = rs.GetPortraitPageSize();

                rs.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // Empty when every input is present. Otherwise it holds a message that replaces
                // the whole body of the report.
                string missingErrorMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                // Early exit: the document saved here holds only headers, cover, page break and
                // the red message, with no table of contents or topics.
                if (missingErrorMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, missingErrorMsg, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);
                    return;
                }

                // Collectors that Issue.HasIssue and the CLQ-008 table fill as a side effect. This
                // method does not read them back.
                List<IssueDetail> issueResults = new List<global::NetworkAssessment.Util.IssueDetail>();
                // Second collector, passed beside issueResults to each HasIssue call.
                List<IssueDetail> issueResultsNoAssets = new List<global::NetworkAssessment.Util.IssueDetail>();

                // Rebuilt on every call so a reused instance does not collect a second category on
                // the same survey.
                fakeSurveyAlwaysYes = new Survey();

                Category theCategory = new Category();
                // Creates a Yes/No topic under a new category with id "CLQF-99153". The same id is
                // looked up again in the body and in TableOfContents.
                Topic auditTopic = Utils.AddYesNoTopic(theCategory, "System Security Audit", "CLQF-99153", "Do you perform a System Security Audit?", new List<string> { });
                // Answers the topic with its first choice's label, so it is rendered as answered
                // no matter what the real surveys contain.
                auditTopic.Response = auditTopic.Choices[0].Label;
                fakeSurveyAlwaysYes.Categories.Add(theCategory);
                // Placed after the in-memory survey is built because TableOfContents lists its
                // topic. Placed before the body so the contents appear ahead of the topics.
                TableOfContents(doc, surveys, reportName);

                // Every topic in the body is read from this worksheet survey, chosen as the first
                // survey with the matching title.
                Survey sbq = Utils.GetFirstSurveyWithTitle(surveys, SurveyCL.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey avs = Utils.GetFirstSurveyWithTitle(surveys, SurveyCL.CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);


                // The whole report is one section, so every heading number is "1.n".
                int reportSection = 1;
                // Shared running topic number. Example: CLQ-002 is written as 1.1 through
                // topicNumber++, which leaves 2 for CLQ-003.
                int topicNumber = 1;

                // The heading text "1 - <reportName>" must equal the string TableOfContents passes
                // to GetBookmarkId, or the contents link points nowhere.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, $"{reportSection} - {reportName}");

                // CLQ-002 is handled apart from the other topics because each of its rows goes
                // through SensitiveDataRowVerifier to add the scan-based notes.
                List<Topic> indicateOnLocationTopics = Utils.GetTopicWithId(sbq, "CLQ-002");

                if (indicateOnLocationTopics != null && indicateOnLocationTopics.Count > 0)
                {
                    Topic topic80003 = indicateOnLocationTopics.FirstOrDefault();

                    // Passes the callback as a method group bound to this instance. topicNumber++
                    // hands over the current number and then advances it.
                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, topic80003, null, SensitiveDataRowVerifier, null, reportSection, topicNumber++);
                }

                // From here on, the helper receives topicNumber by ref and advances it itself.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-003", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-018", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-019", reportSection, ref topicNumber);

                // The CLQ-008 block is a table built from the scan and assessment data, not from a
                // survey answer. It sits between CLQ-019 and CLQ-022 to match the
                // table-of-contents order, and it always uses up one number.
                ReportModernUtil.AddCLQ008TableToDocReportModernization(doc, surveys, ad, sa, ovb, issueResults, reportSection, topicNumber++);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-022", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-029", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-033", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-037", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-046", reportSection, ref topicNumber);

                // CLQ-047 can be found as a main topic or as a follow-up. When it is absent, the
                // topic, the policy table and the spacing below are all skipped.
                List<Topic> encryptionTopics = Utils.GetTopicOrFollowupTopicWithId(sbq, "CLQ-047");

                if (encryptionTopics.Count > 0)
                {
                    // Stays false unless the answer is exactly "Yes" and the scan check reports an
                    // issue. A "No" answer is therefore never flagged by the scan.
                    bool verifyIncorrectAdded = false;

                    Topic topic = encryptionTopics[0];

                    // Ordinal, case-sensitive comparison. A response such as "yes" does not run
                    // the scan check.
                    if (topic.Response.Equals("Yes"))
                    {
                        // Verified Incorrect passwords in the scan
                        CyberInsuranceIssueDetail ssidPasswordMgmt = new CyberInsuranceIssueDetail();
                        ssidPasswordMgmt.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy;
                        // HasIssue receives the detail by ref and also adds to the two issue
                        // lists. Only its boolean result is used here.
                        if (Issue.HasIssue(ref ssidPasswordMgmt, ad, sa, surveys, ovb, issueResults, issueResultsNoAssets))
                        {
                            verifyIncorrectAdded = true;
                        }

                    }

                    // The helper gets the expected answer "Yes", the two outcome labels, the texts
                    // for the incorrect and correct cases and the scan flag, and advances
                    // topicNumber by ref.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc,
                                                                                                          sbq,
                                                                                                          "CLQ-047",
                                                                                                          "Yes",
                                                                                                          " Verified Correct",
                                                                                                          " Verified Incorrect",
                                                                                                          "Not enforced through Group Policy.",
                                                                                                          new List<string>(),
                                                                                                          verifyIncorrectAdded,
                                                                                                          "Enforced through Group Policy.",
                                                                                                          "",
                                                                                                          reportSection,
                                                                                                          ref topicNumber);

                    // Password policy rows from the security assessment, keyed by string.
                    Dictionary<string, List<PolicySettingRow>> passwordPolicyRows = sa.GetPasswordPolicyRows();

                    // Passes the assessment's computer count beside the rows and the HIPAA form
                    // module value.
                    Table passwordPolicyTable = ReportModernUtil.AddPolicyTableReportModernization(doc, passwordPolicyRows, sa.ComputerList.Count, Survey.InFormModule.HIPAA);

                    // Two blank paragraphs after the policy table so the next topic does not start
                    // directly under it.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                }


                /////////////////////////////////////////FAKE TOPIC/////////////////////////
                List<Topic> fakeTopicListSystemSecurityAudit = Utils.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99153");

                // The topic was added to the in-memory survey at the start of this method, so this
                // block is expected to run and take the next number.
                if (fakeTopicListSystemSecurityAudit.Count > 0)
                {
                    // Written as verified correct and followed by a list of three exhibit report
                    // names. The flag is false, so the incorrect outcome is never shown.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc,
                                                                                                                       fakeSurveyAlwaysYes,
                                                                                                                       "CLQF-99153",
                                                                                                                       " Verified Correct",
                                                                                                                       "",
                                                                                                                       "As part of our compliance program, a security audit is performed.",
                                                                                                                       "See exhibits:",
                                                                                                                       new List<string>() { "Cyber Risk Analysis Report", "Cyber Risk Management Plan", "External Vulnerability Detail by Issue Report" },
                                                                                                                       false,
                                                                                                                       "",
                                                                                                                       "",
                                                                                                                       reportSection,
                                                                                                                       ref topicNumber);

                }
                //////////////////////////////////////EXTRA SCAN TOPICS////////////////////////


                List<Topic> topics047Or061 = Utils.GetTopicOrFollowupTopicWithId(sbq, "CLQ-057");

                // Finds CLQ-057 the same way as CLQ-047. Nothing is written when it is missing.
                if (topics047Or061.Count > 0)
                {

                    // Writes CLQ-057 without its follow-up CLQ-057a. The follow-up is added below
                    // only when the main answer matches the first choice.
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(doc, sbq, "CLQ-057", new List<string>() { "CLQ-057a" }, reportSection, ref topicNumber);

                    // Compares against the first choice's label, not a literal string, so it
                    // follows whatever label the survey defines for that choice.
                    if (topics047Or061[0].Response.Equals(topics047Or061[0].Choices[0].Label))
                    {
                        // Topic was answered "Yes", show the follow-up topic text.
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, sbq, "CLQ-057");

                        // The extra blank paragraph is added only in the modern layout.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }

                        // Writes the follow-up topic with a pointer to the network detail report.
                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, sbq, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                // CLQ-064: a "Yes" answer is checked against the scan for computers with missing
                // patches.
                List<Topic> patchTopics = Utils.GetTopicOrFollowupTopicWithId(sbq, "CLQ-064");

                // Is the patch topic found
                if (patchTopics.Count > 0)
                {
                    // Filled by HasIssue with the names of affected computers. It stays empty when
                    // the answer is not "Yes", because the check is then skipped.
                    List<string> computersWithMissingPatches = new List<string>();

                    Topic topic = patchTopics[0];

                    if (topic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail ssidCriticalPatch = new CyberInsuranceIssueDetail();
                        ssidCriticalPatch.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The boolean result is not used. The outcome is decided by whether
                        // HasIssue added names to computersWithMissingPatches.
                        if (Issue.HasIssue(ref ssidCriticalPatch, ad, sa, surveys, ovb, issueResults, issueResultsNoAssets, computersWithMissingPatches))
                        {

                        }

                    }

                    // Example: if HasIssue added two computer names, Count is 2, so the flag is
                    // true and both names appear under the missing-patch text. With no names the
                    // flag is false.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc,
                                                                                              sbq,
                                                                                              "CLQ-064",
                                                                                              "Yes",
                                                                                              " Verified Correct",
                                                                                              " Verified Incorrect",
                                                                                              "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                                                                                              computersWithMissingPatches,
                                                                                              (computersWithMissingPatches.Count > 0),
                                                                                              "",
                                                                                              "Cyber Risk Assessment - Full Detail Report",
                                                                                              reportSection,
                                                                                              ref topicNumber);

                }

                // Remaining topics are plain survey answers. Their order here must stay the same
                // as in TableOfContents, from CLQ-066 through CLQ-108, or the numbers drift apart.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-066", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-084", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-085", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-116", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-126", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-129", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-148", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-100", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-110", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-106", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-107", reportSection, ref topicNumber);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, sbq, "CLQ-108", reportSection, ref topicNumber);

                // Make space *after* the last topic table goes into the doc
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Only reached when no step above threw. An exception skips the save, so nothing
                // is written for that run.
                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                // The exception is written to the console and not rethrown, so the caller cannot
                // tell a failed run from a successful one.
                Console.WriteLine(ex.ToString());
            }

            // Runs after both normal completion and a caught exception.
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        /// <summary>
        /// Writes the contents page with one entry per body topic. It keeps its own topicCount,
        /// passed by ref to each entry helper, so entries must follow the same id order as the
        /// body. It reads fakeSurveyAlwaysYes, so it depends on that field having been rebuilt
        /// first.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey> surveys, string reportName)
        {
            // Single section, matching the body's reportSection of 1.
            int reportSection = 1;
            int topicCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Same lookup as the body, so both see the same worksheet survey.
            Survey sbq = Utils.GetFirstSurveyWithTitle(surveys, SurveyCL.CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The modern layout gathers entries into a list and writes them with the section link
            // in one call. The other layout writes the section link first and then one line per
            // topic.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Key/value pairs gathered from the calls below and handed to
                // AddHyperlinkToBookmarkReportModernization.
                List<KeyValuePair<string, string>> tocSubsections = new List<KeyValuePair<string, string>>();

                // Each call receives topicCount by ref so it can advance the count, keeping entry
                // numbers in step with the body's topicNumber.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-002", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-003", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-018", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-019", reportSection, ref topicCount);
                // CLQ-008 is listed after CLQ-019 to match the position of the table the body adds
                // with AddCLQ008TableToDocReportModernization.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-008", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-022", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-029", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-033", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-037", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-046", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-047", reportSection, ref topicCount);

                // The entry comes from the in-memory survey, in the same position where the body
                // writes that topic.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, fakeSurveyAlwaysYes, "CLQF-99153", reportSection, ref topicCount);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-057", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-064", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-066", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-084", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-085", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-116", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-126", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-129", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-148", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-100", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-110", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-106", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-107", reportSection, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocSubsections, sbq, "CLQ-108", reportSection, ref topicCount);

                // The bookmark id is built from the same "1 - <reportName>" text as the body
                // heading, so the link finds the heading.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId($"{reportSection} - {reportName}"), reportName, reportSection, doc, tocSubsections);

            }
            else
            {
                // Legacy layout: the section link comes before the topic lines, with "1 - " passed
                // as its prefix.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId($"{reportSection} - {reportName}"), reportName, reportSection.ToString() + " - ", doc);

                // These calls repeat the modern list in the same order, but write directly into
                // the document.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-002", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-003", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-018", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-019", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-008", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-022", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-029", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-033", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-037", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-046", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-047", reportSection, ref topicCount);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99153", reportSection, ref topicCount);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-057", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-064", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-066", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-084", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-085", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-116", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-126", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-129", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-148", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-100", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-110", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-106", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-107", reportSection, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, sbq, "CLQ-108", reportSection, ref topicCount);
            }


            // Page break so the body starts on a new page after the contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Row callback for CLQ-002. It returns extra runs to append to a sensitive-data row, or an
        /// empty list when the row needs no note. Row text must match exactly. For the three
        /// scanned data kinds, a note is added only when the row is unchecked: red "Not Verified"
        /// if the scan finds that data, green "Verified" if not. For four other kinds, a green
        /// "Attestation" is added only when the row is checked.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            List<Run> appendRuns = new List<Run>();
            // Ordinal string equality, so a change in row wording or case makes the row fall
            // through to an empty result.
            if (rowText == "Credit Card Information")
            {
                // Checked rows get no note. Only an unchecked row is tested against the file scan.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail ssid = new CyberInsuranceIssueDetail();
                    ssid.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // Uses the properties set by GenerateSurveyResultsCLDocument and passes null
                    // for the security assessment and both issue lists, so this check does not add
                    // to the report's issue collections.
                    if (Issue.HasIssue(ref ssid, ScanData, null, Surveys, Ovb, null, null))
                    {
                        // A leading run of five spaces separates the appended note from the row
                        // text.
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // No credit card issue found, so the unchecked row is confirmed in green.
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // Same unchecked-only rule as the credit card row, using the healthcare issue
                // type.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail ssid = new CyberInsuranceIssueDetail();
                    ssid.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    // Same arguments as the credit card check, differing only in the issue type.
                    if (Issue.HasIssue(ref ssid, ScanData, null, Surveys, Ovb, null, null))
                    {
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // No healthcare issue found, so the row is confirmed in green.
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // The full row label must match exactly, including the parenthesised list.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail ssid = new CyberInsuranceIssueDetail();
                    ssid.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    // Personal data check, again with null assessment and null issue lists.
                    if (Issue.HasIssue(ref ssid, ScanData, null, Surveys, Ovb, null, null))
                    {
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // No personal data issue found, so the row is confirmed in green.
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        appendRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets")
            {
                // These four kinds are not checked against a scan. A checked row gets an
                // attestation label and an unchecked row gets nothing.
                if (isChecked)
                {
                    appendRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    appendRuns.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }
            // Empty for any row text not matched above, and for rows whose checked state does not
            // lead to a note.
            return appendRuns;
        }
    }
}
