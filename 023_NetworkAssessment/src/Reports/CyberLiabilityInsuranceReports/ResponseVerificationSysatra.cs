/*
 * Builds a Word response-verification report for a cyber risk assessment and either writes it to a
 * stream or returns it as bytes. GenerateSurveyResultsCLDocument sets up page styles, headers and
 * a cover page, and stops with a red message if required inputs are missing. Otherwise it builds
 * an in-memory survey of fixed answers, writes a table of contents, then outputs a fixed sequence
 * of worksheet topics under one numbered category. TableOfContents lists the same topics in the
 * same order with its own counter starting at 1, so the two sequences must be kept in step.
 * SensitiveDataRowVerifier is a per-row callback for topic CLQ-002 and reads the properties stored
 * at the start of generation.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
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

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds the inputs of the current generation in properties so the row callback, whose
    /// signature carries only a topic, a checked flag and a row text, can still reach the scan and
    /// survey data.
    /// </summary>
    public class ResponseVerificationSysatra {

        /// <summary>
        /// Set on every call to GenerateSurveyResultsCLDocument and read by
        /// SensitiveDataRowVerifier when it runs issue checks.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        /// <summary>
        /// Assessment scan data from the latest generation call; SensitiveDataRowVerifier passes it
        /// to Issue.HasIssue.
        /// </summary>
        public AssessmentData ScanData { get; set; }
        /// <summary>
        /// OpenVAS builder from the latest generation call, passed on to Issue.HasIssue by the row
        /// callback.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Renders into a MemoryStream and returns its contents. Exceptions are caught inside
        /// GenerateSurveyResultsCLDocument, so after a failure this still returns bytes, holding
        /// whatever was saved before the error (an empty array if nothing was saved).
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            MemoryStream outStream = new MemoryStream();

            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);

            return outStream.ToArray();
        }
        /// <summary>
        /// Stores surveys, ad and ovb in the properties first, because the row callback reads those
        /// properties while topic CLQ-002 is being written further down.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {

            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;

            IReportStyle style = reportStyle;

            // The thread culture captured here is assigned back once the try/catch has finished.
            var oldCulture = Thread.CurrentThread.CurrentCulture;
            try {
                // create document and styles
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                // Margins, style definitions and the list style are set on the new document before
                // any content is added, so every paragraph below uses them.
                WordDocument document = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                document.Body.Section = new Section { PageMargins = margins };
                document.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(document);

                string workshopTitle = "Cyber Risk Assessment";
                string title = workshopTitle.ToUpper();
                // The report name is used in the page headers, as the cover's report name and as
                // the text of the category heading and its bookmark, so all of these show the same
                // string.
                string session = SurveyResults.GetReportName("Sysatra Application Response Verification");

                // Padding is set before SetHeadersAndFooters so the headers built by that call use
                // it.
                style.HeaderPadding = 81;
                style.SetHeadersAndFooters(document, session, title);

                // ReportName is assigned before AddCoverTable, which runs two lines below.
                style.ReportName = new List<string> { workshopTitle, session };

                document.Body.Section.PageSize = style.GetPortraitPageSize();

                style.AddCoverTable(document);
                OfficeWordAPIUtil.AddPageBreak(document);

                // A non-empty message means at least one of surveys, ad, sa or ovb is not usable.
                // The document is then saved with only the cover and the red message, and no table
                // of contents or topics are written.
                string missingSurveyAdSaErrorMsg = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (missingSurveyAdSaErrorMsg.Length > 0) {
                    OfficeWordAPIUtil.AddParagraphRed(document, missingSurveyAdSaErrorMsg);
                    document.Save(outStream);
                    return;
                }

                List<IssueDetail> issues = new List<IssueDetail>();
                List<IssueDetail> practicesSummaryIssues = new List<IssueDetail>();

                // For sections that are always complete
                fakeSurveyAlwaysYes = new Survey.Model.Survey();

                // Add questions with new ids for topics and followups.
                Survey.Model.Category fakeCat = new Survey.Model.Category();
                // The fake survey is rebuilt on every call and must be complete before
                // TableOfContents runs, because the table of contents reads its CLQF topics.
                fakeSurveyAlwaysYes.Categories.Add(fakeCat);
                // Adds a yes/no topic to the fake category with id CLQF-99154 and an empty list as
                // the last argument.
                Survey.Model.Topic tesTopic = SurveyHelper.AddYesNoTopic(fakeCat, "Security Control Test and Audit", "CLQF-99154", "Does the Applicant have a program in place to test and audit security controls on an annual or more frequent basis?", new List<string>());
                // Fixes the response to the label of the first choice, so this section needs no
                // user input.
                tesTopic.Response = tesTopic.Choices[0].Label;
                // The scope topic is not added to the category. It is attached below as a
                // follow-up of the first choice, which is why later lookups use
                // GetTopicOrFollowupTopicWithId.
                Survey.Model.Topic tesTopicScope = new Survey.Model.Topic { Name = "Security Control Test and Audit Scope", Id = "CLQF-99154b", Style = SurveyHelper.TopicStyle.Table };
                tesTopicScope.Instructions = "As part of our compliance and security management program, we perform both manual and automated scans of the network including:";
                // The read-only checklist has two columns, a checkbox and a text column. Their
                // headers are a single space, and the table has no permissions.
                tesTopicScope.Table = new InformTable();
                tesTopicScope.Table.Permissions = SurveyHelper.TablePermissions.None;
                tesTopicScope.Table.Columns = new List<InformTableColumn>();
                tesTopicScope.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
                tesTopicScope.Table.Columns.Add(new InformTableColumn { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " " });
                tesTopicScope.Table.Rows = new List<InformTableRow>();
                // Each row is added through the AlwaysCheckedTrue helper, so every listed scan
                // activity appears checked in the report.
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(tesTopicScope.Table, "Physical site walkthroughs");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(tesTopicScope.Table, "User access reviews");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(tesTopicScope.Table, "Network scans");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(tesTopicScope.Table, "Identification of issues and violations of best practices");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(tesTopicScope.Table, "External vulnerability scans");
                // Hooking the scope table under the first choice links it to the answer set on
                // tesTopic above.
                tesTopic.Choices[0].FollowUpTopics.Add(tesTopicScope);

                // Free-form topic CLQF-99155 gets no response here. It is output later with a
                // reference text to the full detail report.
                Survey.Model.Topic infraTopic = SurveyHelper.AddFreeFormTopic(fakeCat, "Network Infrastructure", "CLQF-99155", "Please describe your network infrastructure.", new List<string>());



                // Table of Content
                TableOfContents(document, surveys, session);


                // Every CLQ topic in the body is read from this first survey with the worksheet
                // title; TableOfContents looks up the same survey in the same way.
                Survey.Model.Survey firstSurveyLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey surveyAntiVirus = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // All topics fall under category 1. The topic counter is passed by ref so each
                // numbered output advances it for the next one.
                int category = 1;
                int topic = 1;

                // The heading text "1 - " plus the report name matches the string TableOfContents
                // passes to GetBookmarkId, so the contents link lands on this heading.
                SurveyResults.AddCategoryStringH1AndBookmark(document, string.Format("{0} - {1}", category, session));
                
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-019", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-125", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-116", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-118", category, ref topic);

                // CLQ-002 is output through the general method so SensitiveDataRowVerifier can add
                // verification text to each checklist row. The guard skips the topic, and leaves
                // the counter unchanged, if the id is not found.
                List<Survey.Model.Topic> dataTopicsStarter = SurveyHelper.GetTopicWithId(firstSurveyLiabilityWorksheet, "CLQ-002");
                if ((dataTopicsStarter != null) && (dataTopicsStarter.Count > 0)) {
                    Survey.Model.Topic dataTopic = dataTopicsStarter.FirstOrDefault();
                    // topic++ passes the current number and then advances the counter, matching
                    // the ref-based helpers. For example, if topic is 5, this section is numbered
                    // with 5 and the next topic gets 6.
                    SurveyResults.OutputSingleCLTopic(document, dataTopic, null, SensitiveDataRowVerifier, null, category, topic++);
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-003", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-100", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-101", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-141", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-029", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-121", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-018", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-035", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-123", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-147", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-144", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-106", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-110", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-107", category, ref topic);

                // The fixed-answer section is placed here, between CLQ-107 and CLQ-039, the same
                // place TableOfContents lists CLQF-99154 and CLQF-99154b.
                List<Survey.Model.Topic> fakeTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99154");
                if (fakeTopics.Count > 0) {

                    // The response cell is replaced with " Verified Correct", and the ids
                    // CLQF-99154a and CLQF-99154b are passed in the list argument. CLQF-99154b is
                    // then output on the next line as its own numbered section, which takes the
                    // next counter value.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(document, fakeSurveyAlwaysYes, "CLQF-99154", " Verified Correct", "", "", "", new List<string>(), false, "", "", category, ref topic, new List<string> { "CLQF-99154a", "CLQF-99154b" }, false, "", false);
                    SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, fakeSurveyAlwaysYes, "CLQF-99154b", category, ref topic);

                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-039", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-130", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-132", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-133", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-137", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-084", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-086", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-085", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-087", category, ref topic);

                // The infrastructure question has no response text of its own. Instead it carries
                // the "Full Detail Report" text as its reference.
                fakeTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99155");
                if (fakeTopics.Count > 0) {
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(document, fakeSurveyAlwaysYes, "CLQF-99155", "", "", "", "", new List<string>(), false, "", "Cyber Risk Assessment - Full Detail Report", category, ref topic, null, false, "", false);
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-134", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-088", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-089", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-090", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-091", category, ref topic);

                // CLQ-057 is written without its follow-up CLQ-057a. The follow-up is added only
                // when the response equals the first choice's label, under a small header and with
                // a reference to the network full detail report.
                List<Survey.Model.Topic> topics = SurveyHelper.GetTopicOrFollowupTopicWithId(firstSurveyLiabilityWorksheet, "CLQ-057");
                if (topics.Count > 0) {
                    CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-057", new List<string> { "CLQ-057a" }, category, ref topic);
                    if (topics[0].Response.Equals(topics[0].Choices[0].Label)) {
                        SurveyResults.AddSmallHeaderFollowupTopicText(document, firstSurveyLiabilityWorksheet, "CLQ-057");
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(document, firstSurveyLiabilityWorksheet, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                // For CLQ-076, a "Yes" answer is checked against scan data for missing critical
                // patches before the response cell is filled in.
                List<Survey.Model.Topic> disableAccountTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(firstSurveyLiabilityWorksheet, "CLQ-076");
                if (disableAccountTopics.Count > 0) {
                    // Starts empty; if the answer is not exactly "Yes" (case-sensitive), no check
                    // runs and the list stays empty.
                    List<string> userIds = new List<string>();
                    Survey.Model.Topic disableAccountTopic = disableAccountTopics[0];
                    if (disableAccountTopic.Response.Equals("Yes")) {
                        CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The returned bool is not used. What matters after the call is userIds,
                        // whose count decides below whether the response is marked correct or
                        // incorrect.
                        if (Issue.HasIssue(ref issue, ad, sa, surveys, ovb, issues, practicesSummaryIssues, userIds, null, null)) {

                        }
                    }

                    // When userIds holds at least one entry, the flag argument is true and the
                    // list of computers is passed with the text about patches not applied within
                    // 30 days. With an empty list the flag is false.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-076", "Yes", " Verified Correct", " Verified Incorrect", "Timely updates of critical security patches (within 30 days) were not applied on the following computers:", userIds, userIds.Count > 0, "Network scans show evidence of patching and anti-virus compliance.", "", category, ref topic);
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-077", category, ref topic);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(document, firstSurveyLiabilityWorksheet, "CLQ-034", category, ref topic);

                // Called after all content has been added and just before saving, so it works on
                // the final end of the document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(document);
                document.Save(outStream);

            }
            catch (Exception e) {
                // The exception is only written to the console and not rethrown. The caller gets
                // no error, and outStream holds whatever was saved before the failure.
                Console.WriteLine(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// This initial empty survey is replaced at the start of every generation call. Calling
        /// TableOfContents on its own before a generation would find no CLQF topics in it.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Writes a "Table of Contents" heading and one hyperlink line per body topic. It uses its
        /// own counter starting at 1 in category 1, in the same order as
        /// GenerateSurveyResultsCLDocument, so each line's number matches its body heading. Adding,
        /// removing or reordering a topic in one method needs the same change in the other. It
        /// reads the fakeSurveyAlwaysYes field, so it must run after that survey is built, and it
        /// ends with a page break so the body starts on a new page.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName) {
            int category = 1;
            int topic = 1;
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey f = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The bookmark id is derived from the same "1 - " plus report-name string used for the
            // body's H1 heading.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", category, reportName)), reportName, category.ToString() + " - ", doc);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-019", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-125", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-116", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-118", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-002", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-003", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-100", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-101", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-141", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-029", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-121", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-018", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-035", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-123", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-147", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-144", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-106", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-110", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-107", category, ref topic);

            // The fixed-answer topics come from the field, not from the worksheet, in the same
            // place the body outputs them.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99154", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99154b", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-039", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-130", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-132", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-133", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-137", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-084", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-086", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-085", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-087", category, ref topic);

            // The infrastructure entry sits between CLQ-087 and CLQ-134, as in the body.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99155", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-134", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-088", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-089", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-090", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-091", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-057", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-076", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-077", category, ref topic);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, f, "CLQ-034", category, ref topic);

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Callback for the CLQ-002 checklist rows. It returns the runs to add for one row and an
        /// empty list when there is nothing to add. Rows are matched by exact, case-sensitive text.
        /// The three personal-data rows are checked against scan results only when the row is
        /// unchecked, and the four business-asset rows get an "Attestation" note only when checked.
        /// Any other row, or a checked personal-data row, gets an empty list.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText) {
            List<Run> l = new List<Run>();
            // Example: "Credit Card Information" unchecked, with HasIssue returning true, gives
            // five runs: an indent of five spaces, a red "Not Verified ", the finding text, the
            // report name with its last flag set, and a final period.
            if (rowText == "Credit Card Information") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // Uses the stored ScanData, Surveys and Ovb properties and passes null for the
                    // security assessment and the list arguments, so only the true/false result is
                    // used.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null, null, null, null)) {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));

                        l.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));

                        l.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Healthcare Information") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null, null, null, null)) {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));

                        l.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));

                        l.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)") {
                if (!isChecked) {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb, null, null, null, null, null)) {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));

                        l.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else {
                        l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));

                        l.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        l.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        l.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets") {
                if (isChecked) {
                    l.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    l.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }

            // The caller gets an empty list for unmatched rows and for rows whose checked state
            // triggers no note.
            return l;
        }
    }
}
