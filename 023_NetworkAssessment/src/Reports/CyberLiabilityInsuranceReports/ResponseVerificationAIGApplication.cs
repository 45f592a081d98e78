/*
 * Builds a Word report that lists a fixed set of cyber-liability worksheet topics and, for some of
 * them, checks the survey answer against assessment scan data, marking it verified or not.
 * GenerateSurveyResultsCLDocumentBytes wraps GenerateSurveyResultsCLDocument. That method stores
 * the surveys, scan data and OpenVasBuilder in properties and sets up styles, headers and a cover
 * page. It then either writes an error page and stops, or writes a table of contents followed by
 * the topic bodies. TableOfContents and the body walk the same topic IDs in the same order, each
 * with counters starting at 1, so their numbers and links line up. SensitiveDataRowVerifier is
 * passed as a row callback for CLQ-002 and reads the stored properties, so they must be set before
 * that topic is written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds the inputs of the current generation in properties so the CLQ-002 row callback, which
    /// receives only topic, checkbox state and row text, can still reach the scan data.
    /// </summary>
    public class ResponseVerificationAIGApplication
    {
        /// <summary>
        /// Surveys, ScanData and Ovb are assigned at the start of GenerateSurveyResultsCLDocument
        /// and read by SensitiveDataRowVerifier when it calls Issue.HasIssue; they keep the values
        /// of the last generation run on this instance.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        public AssessmentData ScanData { get; set; }
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Generates the report into a new MemoryStream and returns a copy of its contents; ToArray
        /// copies the whole buffer regardless of stream position. Because generation catches its
        /// own exceptions, a failure yields whatever bytes were written before it, possibly an
        /// empty array.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(
            ReportTheme theme,
            IReportStyle reportStyle,
            List<Survey.Model.Survey> surveys,
            AssessmentData ad,
            SecurityAssessment sa,
            OpenVasBuilder ovb
        )
        {
            var outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            return outStream.ToArray();
        }

        /// <summary>
        /// Writes the full report to outStream. If any required input is missing, it writes only
        /// the cover page and an error message. Otherwise it writes the table of contents and then
        /// each topic in a fixed order, with verification text for CLQ-002 rows and CLQ-076.
        /// Exceptions are written to the console and not rethrown.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(
            ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            List<Survey.Model.Survey> surveys,
            AssessmentData ad,
            SecurityAssessment sa,
            OpenVasBuilder ovb
        )
        {
            // These must be set before CLQ-002 is written, since SensitiveDataRowVerifier reads
            // them during that call rather than receiving them as arguments.
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;

            IReportStyle rs = reportStyle;
            // The thread culture is captured here and put back at the end of the method, so a
            // culture change made while building the document does not persist on the calling
            // thread.
            var oldCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);

                //Create our document
                WordDocument doc = new WordDocument();
                // The section with the shared margins is attached to the body before headers,
                // footers and page size are applied to it below.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section s = new Section();
                s.PageMargins = margins;
                doc.Body.Section = s;

                // Styles and the list style are installed before any content, because later
                // paragraphs refer to named styles such as "Heading 1" in TableOfContents.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // The upper-cased heading is passed to the headers and footers, while ReportName
                // keeps the original casing followed by the report name.
                string documentHeading = "Cyber Risk Assessment";
                string documentTitle = documentHeading.ToUpper();
                string reportName = SurveyResults.GetReportName("AIG Application Response Verification");

                rs.HeaderPadding = 81;
                rs.SetHeadersAndFooters(doc, reportName, documentTitle);

                rs.ReportName = new List<string> { documentHeading, reportName };
                doc.Body.Section.PageSize = rs.GetPortraitPageSize();

                //Add our cover page
                rs.AddCoverTable(doc);

                // The page break separates the cover from everything after it, including the error
                // message when verification fails.
                OfficeWordAPIUtil.AddPageBreak(doc);
                // A non-empty message means required input is missing. In that case the saved
                // document holds only the cover and a centred red message, and the method returns
                // at once without writing any topics.
                var verificationError = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (verificationError.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, verificationError, HorizontalAlignmentType.Center);
                    doc.Save(outStream);
                    return;
                }

                // Working lists handed to Issue.HasIssue for CLQ-076; nothing in this method reads
                // them afterwards.
                List<IssueDetail> issueList1 = new List<IssueDetail>();
                List<IssueDetail> issueList2 = new List<IssueDetail>();

                // The contents are written before any topic body, using their own counters that
                // restart at 1. The topic order there must match the order below, or the numbers
                // and bookmarks will disagree.
                TableOfContents(doc, surveys, reportName);

                // Every topic below is looked up in this first survey with the worksheet title.
                var cyberLiabilityWorksheetSurvey =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                var antivirusSurvey =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // categoryNum stays 1 throughout. topicCount goes up by one for each topic
                // written: the ref overloads advance it, and CLQ-002 uses topicCount++ directly.
                int categoryNum = 1;
                int topicCount = 1;
                // The bookmark is built from the text "1 - " plus the report name, which is the
                // same string TableOfContents passes to GetBookmarkId for its first link, so the
                // two must stay identical.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, $"{categoryNum} - {reportName}");

                // CLQ-002 is written through the general single-topic output so
                // SensitiveDataRowVerifier can supply the response cell for each row. If the topic
                // is not found, nothing is written and topicCount does not move.
                List<Topic> clq002Topic = SurveyHelper.GetTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-002");
                if (clq002Topic != null && clq002Topic.Count > 0)
                {
                    var topic = clq002Topic.FirstOrDefault();
                    // The post-increment passes the current number, 1 on a normal run, and leaves
                    // topicCount at 2 for the next topic.
                    SurveyResults.OutputSingleCLTopic(doc, topic, null, SensitiveDataRowVerifier, null, categoryNum,
                        topicCount++);
                }

                //Network and web based security
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-017",
                    categoryNum, ref topicCount);
                // Each of these calls writes one topic under the next number and advances
                // topicCount through the ref argument. Inserting, removing or reordering a call
                // here needs the same change in TableOfContents.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-022",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-039",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-046",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-063",
                    categoryNum, ref topicCount);

                //Anti-virus and System Updates

                List<Topic> clq057Topics =
                    SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-057");
                // CLQ-057 is written without its follow-up CLQ-057a. The follow-up is added only
                // when the answer equals the label of the first choice, and then it is shown with
                // a pointer to the network full detail report instead of its own answer.
                if (clq057Topics.Count > 0)
                {
                    CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(doc,
                        cyberLiabilityWorksheetSurvey, "CLQ-057", new List<string> { "CLQ-057a" }, categoryNum,
                        ref topicCount);

                    // The comparison uses String.Equals, which is ordinal and case-sensitive, so a
                    // response that differs from the first choice label only in casing does not
                    // trigger the follow-up.
                    if (clq057Topics[0].Response.Equals(clq057Topics[0].Choices[0].Label))
                    {
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorksheetSurvey, "CLQ-057");
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(doc, cyberLiabilityWorksheetSurvey,
                            "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                //CLQ 076 verification 
                List<Topic> clq076Topics =
                    SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-076");
                // CLQ-076 is checked against scan data: ipAddresses starts empty and is passed to
                // the document helper, together with a flag that is true exactly when the list
                // holds at least one entry.
                if (clq076Topics.Count > 0)
                {
                    List<string> ipAddresses = new List<string>();
                    var clq076Topic = clq076Topics[0];
                    // Only the exact answer "Yes" runs the scan check. Any other answer, including
                    // "yes", leaves ipAddresses empty, so the flag passed below is false.
                    if (clq076Topic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                        issueDetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The boolean result is not acted on here; only the ipAddresses list,
                        // which is passed on below, is used from this call.
                        if (Issue.HasIssue(ref issueDetail, ad, sa, surveys, ovb, issueList1, issueList2, ipAddresses))
                        {
                        }
                    }

                    // "Yes" is given as the answer to compare against, along with the correct and
                    // incorrect labels, the heading for the list of computers and the text for the
                    // no-findings case.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,
                        cyberLiabilityWorksheetSurvey, "CLQ-076", "Yes", " Verified Correct",
                        " Verified Incorrect",
                        "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                        ipAddresses,
                        ipAddresses.Count > 0, "Network scans show evidence of patching and anti-virus compliance.",
                        "",
                        categoryNum, ref topicCount);
                }


                // CLQ-084 closes the anti-virus and updates group and, like CLQ-057 and CLQ-076,
                // has a matching line in TableOfContents.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-084",
                    categoryNum, ref topicCount);

                // Access Controls and Administrative Rights
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-100",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-101",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-102",
                    categoryNum, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-105",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-037",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-106",
                    categoryNum, ref topicCount);

                //System Critical Data
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-110",
                    categoryNum, ref topicCount);
                // The remaining groups follow the same pattern: one call per topic, each taking
                // the next number in the same order as TableOfContents.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-116",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-123",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-125",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-128",
                    categoryNum, ref topicCount);

                //Security Awareness - Employee Training and Simulated Phishing Programs
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-132",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-135",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-144",
                    categoryNum, ref topicCount);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-150",
                    categoryNum, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilityWorksheetSurvey, "CLQ-152",
                    categoryNum, ref topicCount);

                // This runs after the last topic is added and before saving, because it works on
                // the end of the finished document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                //Save the document
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is printed and swallowed. The caller gets no signal beyond a
                // stream that may be empty or hold a partly written document, since the save comes
                // last inside the try.
                Console.WriteLine(e.ToString());
            }

            // This restores the culture after both a normal finish and a caught exception. The
            // early return after the missing-input message leaves the method before reaching this
            // line.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCultureInfo;
        }

        /// <summary>
        /// Writes a linked contents list that mirrors the body: a link to the category heading,
        /// then one line per topic ID in the order GenerateSurveyResultsCLDocument writes them. Its
        /// counters start at 1 independently, so the two lists stay in step only while their order
        /// is kept identical. It ends with a page break.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            int categoryNum = 1;
            int topicCount = 1;

            // The heading uses the "Heading 1" style, which exists only because CreateStyles ran
            // before this method was called.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // This resolves the same worksheet survey the body uses, so each line looks up topics
            // in the same place the body takes them from.
            var cyberLiabilitySurvey =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            //CyberLiability application
            OfficeWordAPIUtil.AddHyperlinkToBookmark(
                SurveyResults.GetBookmarkId($"{categoryNum} - {reportName}"), reportName,
                $"{categoryNum} - ", doc);


            // topicCount starts at 1 here, as in the body, so CLQ-002 gets number 1 in both lists
            // and every later entry keeps the same offset.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-002",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-017",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-022",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-039",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-046",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-063",
                categoryNum, ref topicCount);


            // CLQ-057 gets a single entry; its follow-up CLQ-057a, which the body may add, has no
            // line of its own and does not consume a number.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-057",
                categoryNum, ref topicCount);
            // CLQ-076 is listed once, matching the single numbered entry the body writes for it
            // along with its verification text.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-076",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-084",
                categoryNum, ref topicCount);


            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-100",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-101",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-102",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-105",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-037",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-106",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-110",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-116",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-123",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-125",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-128",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-132",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-135",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-144",
                categoryNum, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-150",
                categoryNum, ref topicCount);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-152",
                categoryNum, ref topicCount);

            // The page break makes the first category heading start on a new page after the
            // contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Row callback for CLQ-002 that returns the runs for one row's response cell, or an empty
        /// list when it has nothing to add. For credit card, healthcare and customer rows it checks
        /// the scan only when the row is unchecked: a scan finding gives red "Not Verified", and no
        /// finding gives green "Verified". For four other asset rows it adds green "Attestation"
        /// only when checked. Every other row, and every case not named above, returns an empty
        /// list.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            List<Run> responseCell = new List<Run>();
            // Row text is matched exactly and case-sensitively, so any change to a row label in
            // the worksheet makes that row fall through to the empty result.
            if (rowText == "Credit Card Information")
            {
                // Only an unchecked row is checked against the scan. A checked row leaves the list
                // empty, so no verdict is shown for it.
                if (!isChecked)
                {
                    var issueDetail = new CyberInsuranceIssueDetail();
                    issueDetail.IssueType =
                        Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    // The security assessment is passed as null, and the scan data, surveys and
                    // builder come from the properties set by GenerateSurveyResultsCLDocument.
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        // Each verdict has the same five runs: a five-space indent, the coloured
                        // verdict word, the sentence, the underlined report name and a closing
                        // period.
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", color: "red"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun(
                                "Credit Card numbers were found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", color: "green"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun(
                                "No Credit Card numbers were found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // Healthcare rows follow the same rule as credit card rows: when unchecked, the
                // scan check decides between red and green.
                if (!isChecked)
                {
                    var issueDetail = new CyberInsuranceIssueDetail();
                    issueDetail.IssueType =
                        Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", color: "red"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun(
                                "Electronic healthcare information was found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", color: "green"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun(
                                "No Electronic healthcare information was found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // The label must match in full, including the parentheses, commas and spaces, for
                // this branch to be taken.
                if (!isChecked)
                {
                    var issueDetail = new CyberInsuranceIssueDetail();
                    issueDetail.IssueType =
                        Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    if (Issue.HasIssue(ref issueDetail, ScanData, null, Surveys, Ovb))
                    {
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", color: "red"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", color: "green"));
                        responseCell.Add(
                            OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See "));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report",
                            addUnderlineStyle: true));
                        responseCell.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" ||
                     rowText == "Employee/HR Information" || rowText == "Trade Secrets")
            {
                // These four asset types have no scan check. A checked row gets a green
                // "Attestation" label, and an unchecked row gets nothing.
                if (isChecked)
                {
                    responseCell.Add(OfficeWordAPIUtil.CreateRun("     "));
                    responseCell.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", color: "green"));
                }
            }

            // An empty list is a valid result for every row or case that gets no verdict or
            // attestation.
            return responseCell;
        }
    }
}
