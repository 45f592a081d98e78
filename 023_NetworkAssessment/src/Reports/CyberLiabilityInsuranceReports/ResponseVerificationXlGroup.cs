/*
 * Builds a Word report that checks an applicant's answers in a cyber-liability survey against scan
 * evidence, and writes it to a stream or returns it as bytes. GenerateSurveyResultsCLDocument
 * stores its inputs on the instance, then sets up page layout, headers, the cover and the table of
 * contents, and writes one numbered category of topics in a fixed order. Some topics are written
 * plainly; others are first checked with Issue.HasIssue, and their response cell is swapped for a
 * Verified Correct or Verified Incorrect verdict. SensitiveDataRowVerifier is passed in as a
 * callback and reads the stored Surveys, ScanData and Ovb, so those must be set before the body is
 * written. TableOfContents replays the body order with its own counters, so each entry number
 * matches the heading number of its section.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds the inputs of the most recent generation run. Each run overwrites them, so one
    /// instance should not build two reports at the same time.
    /// </summary>
    public class ResponseVerificationXlGroup
    {    
        /// <summary>
        /// Set at the start of each run and read later by SensitiveDataRowVerifier. That method has
        /// a fixed callback signature and cannot take these values as arguments.
        /// </summary>
        public List<global::NetworkAssessment.Survey.Model.Survey> Surveys { get; set; }
        public global::NetworkAssessment.SQLite.Data.AssessmentData ScanData { get; set; }
        public global::NetworkAssessment.Openvas.OpenVasBuilder Ovb { get; set; }
        
        /// <summary>
        /// Wraps GenerateSurveyResultsCLDocument with an in-memory stream. If generation throws
        /// before the document is saved, the error is only logged, nothing reaches the stream, and
        /// the returned array is empty.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme,
                                                            IReportStyle reportStyle,
                                                            List<global::NetworkAssessment.Survey.Model.Survey> surveys,
                                                            global::NetworkAssessment.SQLite.Data.AssessmentData ad,
                                                            global::NetworkAssessment.Openvas.OpenVasBuilder ovb)
        {
            // The stream is disposed when the block ends. ToArray copies the contents out first,
            // so the returned bytes remain usable.
            using (var outStream = new MemoryStream())
            {
                this.GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, ovb);

                return outStream.ToArray();
            }
        }
        
        /// <summary>
        /// Writes the whole report to outStream. Errors are written to the console and not
        /// rethrown, so callers cannot tell from the result whether the report is complete. The
        /// current thread culture is restored when the call ends.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme,
                                                    IReportStyle reportStyle,
                                                    Stream outStream,
                                                    List<global::NetworkAssessment.Survey.Model.Survey> surveys,
                                                    global::NetworkAssessment.SQLite.Data.AssessmentData ad,
                                                    global::NetworkAssessment.Openvas.OpenVasBuilder ovb)
        {
            // These must be set before any topic that uses SensitiveDataRowVerifier is written,
            // because that callback reads the properties rather than the parameters.
            this.Surveys = surveys;
            this.ScanData = ad;
            this.Ovb = ovb;

            var rsi = reportStyle;

            // The culture is captured here and reassigned after the try/catch. Any culture change
            // made by the calls inside therefore ends with this method, even when they throw.
            CultureInfo oldCi = Thread.CurrentThread.CurrentCulture;

            try
            {
                var ou = new OfficeWordAPIUtil(theme);
                var chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // Margins come from shared static settings, so every section built this way gets
                // the same page margins.
                var margins = OfficeWordAPIUtil.Margins;

                Independentsoft.Office.Word.Sections.Section section1 = new Independentsoft.Office.Word.Sections.Section();
                section1.PageMargins = margins;
                doc.Body.Section = section1;

                // Style definitions are created before the list style is added to the same
                // document. Replacing StyleDefinitions afterwards would discard the list style.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                var reportNameText = "Cyber Risk Assessment";
                var bannerText = "CYBER RISK ASSESSMENT";
                var reportName = SurveyResults.GetReportName("XL Group Application Response Verification");

                // The padding is set before SetHeadersAndFooters so the headers are built with it.
                // Because rsi is the caller's style object, the value stays on it after this run.
                rsi.HeaderPadding = 81;

                rsi.SetHeadersAndFooters(doc, reportName, bannerText);

                // ReportName holds two lines: the generic title and the specific report name. It
                // is set before AddCoverTable is called.
                rsi.ReportName = new List<string> { reportNameText, reportName };

                doc.Body.Section.PageSize = rsi.GetPortraitPageSize();

                rsi.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                // The contents are written right after the cover page break and before any topic.
                // Their numbers are computed separately in TableOfContents, not read back from the
                // body.
                TableOfContents(doc, surveys);

                // Each survey is found by title. avSurvey is looked up but is not read anywhere
                // below.
                var cybersurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                var avSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);
                var dhsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET);                
                // Every heading in this report uses category 1. topicCounter is passed by ref and
                // advances as topics are written, so its value always equals the next topic
                // number.
                int categoryCounter = 1;
                int topicCounter = 1;

                // The H1 text doubles as the bookmark key. TableOfContents links to it by building
                // the same formatted string with categoryCounter 1.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - XL Group Application Response Verification", categoryCounter));

                // Each call writes one topic by id under heading 1.N and moves topicCounter
                // forward through ref. The order of these calls sets the numbering, and
                // TableOfContents lists the same ids in the same order.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-122", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-123", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-124", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-011", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-012", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-013", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-014", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-015", categoryCounter, ref topicCounter);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-016xl", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-138", categoryCounter, ref topicCounter);
                
                // The attachment check on CLQ-103 decides how the topic is shown. If no topic with
                // this id is found, nothing is written and topicCounter does not move.
                var policiesAndProceduresTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cybersurvey, "CLQ-103");
                if (policiesAndProceduresTopics.Count > 0)
                {
                    // Only the first match is checked. With attachments, the topic is written
                    // normally.
                    if (policiesAndProceduresTopics[0].Attachments.Count > 0)
                    {
                        SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-103", categoryCounter, ref topicCounter);
                    }
                    else
                    {
                        // Without attachments, the topic is written in its see-text form under the
                        // label Policies and Procedures. It still uses one heading number.
                        CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeTextWithHeadingNumber(doc,
                                                                                            cybersurvey,
                                                                                            "CLQ-103",
                                                                                            "Policies and Procedures",
                                                                                            categoryCounter,
                                                                                            ref topicCounter);
                    }
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-143", categoryCounter, ref topicCounter);                
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-119", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-116", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-120", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-120a", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-142", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-144", categoryCounter, ref topicCounter);
                
                // Topics are found with GetTopicWithId here, and the result is checked for null as
                // well as for being empty.
                var topics = SurveyHelper.GetTopicWithId(cybersurvey, "CLQ-002");
                if (topics != null && topics.Count > 0)
                {
                    var topic = topics.FirstOrDefault();
                    // topicCounter++ passes the current number and then advances it. For example,
                    // if it is 19 this topic gets 1.19 and the next one gets 1.20. The verifier
                    // callback adds verdict text to rows of this topic's table.
                    SurveyResults.OutputSingleCLTopic(
                            doc,
                            topic,
                            getNoChangePrefix: SensitiveDataRowVerifier,
                            categoryCount: categoryCounter,
                            topicCount: topicCounter++);
                }
                
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-020", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-083", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-106", categoryCounter, ref topicCounter);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-113", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-114", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-115", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-038", categoryCounter, ref topicCounter);

                // Only the first CLQ-043 match is used. Response must not be null, or the Equals
                // call throws, the outer catch swallows the error, and no document is saved.
                var firewallTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cybersurvey, "CLQ-043");
                if (firewallTopics.Count > 0)
                {
                    bool hasIssue = false;
                    var topic = firewallTopics[0];
                    // The comparison is exact and case-sensitive. Only a Yes answer is checked
                    // against the scan data, so any other answer leaves hasIssue false.
                    if (topic.Response.Equals("Yes"))
                    {
                        var incorrectFirewallIssue = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                        incorrectFirewallIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDMZSecured;
                        if (Issue.HasIssue(ref incorrectFirewallIssue, ad, null, surveys, ovb))
                        {
                            hasIssue = true;
                        }
                    }

                    // The response cell is replaced with Verified Correct when hasIssue is false
                    // and with Verified Incorrect plus the vulnerability sentence when it is true.
                    // The list passed in is empty, so no rows are listed under the verdict.
                    // CLQ-043a and CLQ-043b are passed as related follow-up ids.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,
                                                cybersurvey,
                                                "CLQ-043",
                                                "Yes",
                                                " Verified Correct",
                                                " Verified Incorrect",
                                                "Significant external vulnerabilities were found.",
                                                new List<string>(),
                                                hasIssue,
                                                "An external vulnerability scan was performed and revealed no significant vulnerabilities from the outside threats.",
                                                "External Vulnerability Scan Detail By Issue Report",
                                                categoryCounter,
                                                ref topicCounter,
                                                new List<string> { "CLQ-043a", "CLQ-043b" },
                                                false);                    

                    // After a Yes answer, the two follow-ups are written without heading numbers,
                    // so they do not use topic numbers. Each one is preceded by the CLQ-043
                    // follow-up header.
                    if (topic.Response.Equals("Yes"))
                    {
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cybersurvey, "CLQ-043");
                        SurveyResults.OutputSingleCLTopicId(doc, cybersurvey, "CLQ-043a");
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cybersurvey, "CLQ-043");
                        SurveyResults.OutputSingleCLTopicId(doc, cybersurvey, "CLQ-043b");
                    }
                }

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-098", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-044", categoryCounter, ref topicCounter);
                
                // Follows the same Yes-gated check as CLQ-043, but here the verdict comes from the
                // list that HasIssue receives as rowListString.
                var updatedAvTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cybersurvey, "CLQ-045");
                if (updatedAvTopics.Count > 0)
                {
                    // Stays empty unless the Yes branch runs. Its Count after HasIssue decides the
                    // verdict, and its entries are printed under the Verified Incorrect text.
                    var brokenAvList = new List<string>();                    
                    var topic = updatedAvTopics[0];
                    if (topic.Response.Equals("Yes"))
                    {
                        var incorrectAvUpdatedIssue = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                        incorrectAvUpdatedIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
                        if (Issue.HasIssue(ref incorrectAvUpdatedIssue, ad, null, surveys, ovb, rowListString: brokenAvList))
                        {
                        }
                    }

                    // brokenAvList.Count > 0 selects Verified Incorrect. For example, two entries
                    // print the sentence followed by those two computer names, while zero entries
                    // give the anti-virus verified sentence.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,
                                                cybersurvey,
                                                "CLQ-045",
                                                "Yes",
                                                " Verified Correct",
                                                " Verified Incorrect",
                                                "Anti-virus was not verified as in place and up-to-date on the following computers:",
                                                brokenAvList,
                                                brokenAvList.Count > 0,
                                                "Anti-virus was verified as in place and up-to-date.",
                                                "Antivirus Verification Worksheet",
                                                categoryCounter,
                                                ref topicCounter,
                                                null,
                                                false);                    
                }
                
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-066", categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-067", categoryCounter, ref topicCounter);

                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-050", categoryCounter, ref topicCounter);
                // This writes one or two synthetic topics from the user review worksheet and
                // advances topicCounter by the number it writes. TableOfContents repeats the same
                // count check so its numbers stay aligned.
                UsersWithRemoteAccess(doc, dhsSurvey, categoryCounter, ref topicCounter);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cybersurvey, "CLQ-081", categoryCounter, ref topicCounter);

                // Works like the anti-virus block, using the terminated-user issue type. The list
                // of still-enabled accounts decides the verdict.
                var terminatedUsersTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(cybersurvey, "CLQ-040");
                if (terminatedUsersTopic.Count > 0)
                {
                    var incorrectTerminatedUsersList = new List<string>();
                    var topic = terminatedUsersTopic[0];
                    if (topic.Response.Equals("Yes"))
                    {
                        var incorrectAvUpdatedIssue = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                        incorrectAvUpdatedIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
                        if (Issue.HasIssue(ref incorrectAvUpdatedIssue, ad, null, surveys, ovb, rowListString: incorrectTerminatedUsersList))
                        {
                        }
                    }

                    // A non-empty incorrectTerminatedUsersList gives Verified Incorrect and lists
                    // those accounts. An empty list gives the no-enabled-terminated-accounts
                    // sentence.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,
                                                cybersurvey,
                                                "CLQ-040",
                                                "Yes",
                                                " Verified Correct",
                                                " Verified Incorrect",
                                                "The following accounts are still enabled even though the user was marked as terminated:",
                                                incorrectTerminatedUsersList,
                                                incorrectTerminatedUsersList.Count > 0,
                                                "No enabled terminated user accounts were found during a user access review.",
                                                "User Access Review Worksheet",
                                                categoryCounter,
                                                ref topicCounter,
                                                null,
                                                false);

                }                                                

                // Save is the last step in the try block, so an exception in any earlier step
                // leaves outStream untouched.
                doc.Save(outStream);               
            }
            catch (Exception ex)
            {
                // The exception is only written to the console, and control continues to the
                // culture restore below.
                Console.WriteLine(ex.ToString());
            }

            // This runs after both normal completion and a caught exception, because the catch
            // does not rethrow.
            Thread.CurrentThread.CurrentCulture = oldCi;
        }
        /// <summary>
        /// Builds the prefix runs for one row of the CLQ-002 table. Row labels are matched by
        /// exact, case-sensitive text, and any row that matches none of them gets an empty list.
        /// For the three personal-data rows, a verdict is produced only when the row is unchecked.
        /// For the four attestation rows, a marker is produced only when the row is checked.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText)
        {
            List<Run> runs = new List<Run>();
            // An unchecked row means the applicant reported not holding this data, so the scan
            // data is checked for card numbers. A checked row returns no runs.
            if (rowText == "Credit Card Information")
            {
                // HasIssue uses the values stored by the latest GenerateSurveyResultsCLDocument
                // call. Calling this method before such a run passes nulls.
                if (!isChecked)
                {
                    var ccdetail = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                    ccdetail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    if (Issue.HasIssue(ref ccdetail, ScanData, null, Surveys, Ovb))
                    {
                        // Each verdict is five spaces, a coloured Verified or Not Verified word, a
                        // sentence, the scan report name in its own run, and a closing period.
                        runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                        runs.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See "));
                        runs.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runs.Add(OfficeWordAPIUtil.CreateRun("."));
                    }
                    else
                    {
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
                // Works like the credit card row, with the healthcare issue type and healthcare
                // wording.
                if (!isChecked)
                {
                    var hcIssue = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                    hcIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    if (Issue.HasIssue(ref hcIssue, ScanData, null, Surveys, Ovb))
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
                // Works like the credit card row, with the personal-data issue type for names,
                // addresses, email and social security numbers.
                if (!isChecked)
                {
                    var hcIssue = new NetworkAssessment.Util.CyberInsuranceIssueDetail();
                    hcIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    if (Issue.HasIssue(ref hcIssue, ScanData, null, Surveys, Ovb))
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
                // These rows are not checked against scan data. A checked row gets a green
                // Attestation marker, and an unchecked row gets nothing.
                if (isChecked)
                {
                    runs.Add(OfficeWordAPIUtil.CreateRun("     "));
                    runs.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }

            // Can be empty. For example, a checked Credit Card Information row or an unlisted
            // label such as Other returns no runs.
            return runs;
        }

        /// <summary>
        /// Writes a Computer System Remote Access topic built from the user review worksheet. It
        /// adds a Users with Remote Access topic only when at least one user row is marked yes.
        /// Each topic written takes one heading number from topicCount.
        /// </summary>
        private void UsersWithRemoteAccess(WordDocument doc, global::NetworkAssessment.Survey.Model.Survey uaws, int categoryCount, ref int topicCount)
        {            
            // Neither topic exists in any survey. Both are built here with fixed ids, names and
            // questions, and only their responses come from the count below.
            var usersWithRemoteAccessTopicWrapper = new NetworkAssessment.Survey.Model.Topic();
            usersWithRemoteAccessTopicWrapper.Id = "user_access_review";
            usersWithRemoteAccessTopicWrapper.Name = "Computer System Remote Access";
            usersWithRemoteAccessTopicWrapper.Instructions = "Does the Applicant provide remote access to its Computer System?";

            var howManyUsersHaveRemoteAccessTopic = new NetworkAssessment.Survey.Model.Topic();
            howManyUsersHaveRemoteAccessTopic.Id = "user_access_review_how_many";
            howManyUsersHaveRemoteAccessTopic.Name = "Users with Remote Access";
            howManyUsersHaveRemoteAccessTopic.Instructions = "How many users have remote access?";
            // This stays false unless the count finishes with at least one match. That keeps the
            // child topic out of the report after a failed count.
            bool generateChild = false;
            try
            {
                // Every row of every topic table in every category is counted. Cell index 5 is
                // compared to yes after ToLower, so Yes and YES also match.
                int countUsersWithRemoteAccess = 0;
                foreach (var category in uaws.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        foreach (var row in topic.Table.Rows)
                        {
                            // A row with fewer than six cells, a null cell value, or a null uaws
                            // throws here. The catch below leaves the parent Response unset and
                            // generateChild false.
                            string value = row.Cells[5].Value.ToString(); //this is the remote user access checkbox column
                            if (value.ToLower() == "yes")
                            {
                                countUsersWithRemoteAccess += 1;
                            }
                        }
                    }
                }

                // For example, zero matches give No, and four matches give Yes plus a newline with
                // a child response of 4.
                if (countUsersWithRemoteAccess == 0)
                {
                    usersWithRemoteAccessTopicWrapper.Response = "No";
                }
                else
                {
                    // The response is Yes followed by Environment.NewLine, not just Yes.
                    var responseStringBuilder = new System.Text.StringBuilder();
                    responseStringBuilder.Append("Yes").Append(Environment.NewLine);
                    usersWithRemoteAccessTopicWrapper.Response = responseStringBuilder.ToString();
                    generateChild = true;

                    // The count is stored as text because Response holds strings.
                    howManyUsersHaveRemoteAccessTopic.Response = countUsersWithRemoteAccess.ToString() ?? "";
                }
            }
            catch (Exception)            
            {
            }

            // This bookmark name is the target of the Computer System Remote Access line in
            // TableOfContents. It is added immediately before the topic it points to.
            OfficeWordAPIUtil.AddBookmark("ComputerSystemRemoteAccess", doc);
            // The parent topic is written even when the count failed or was zero, and topicCount
            // advances by one in every case.
            SurveyResults.OutputSingleCLTopic(doc, usersWithRemoteAccessTopicWrapper, categoryCount: categoryCount, topicCount: topicCount++);

            // The child topic has to sit in a survey so it can be found by id. It is wrapped in a
            // temporary survey with one category just for the lookup and the writer.
            if (generateChild)
            {
                var x = new NetworkAssessment.Survey.Model.Survey();
                var category = new NetworkAssessment.Survey.Model.Category();
                category.Topics.Add(howManyUsersHaveRemoteAccessTopic);
                x.Categories.Add(category);

                // The lookup runs against the temporary survey x, which holds only the one topic.
                var usersWithRemoteAccessTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(x, howManyUsersHaveRemoteAccessTopic.Id);
                if (usersWithRemoteAccessTopic.Count > 0)
                {
                    OfficeWordAPIUtil.AddBookmark("UsersWithRemoteAccess", doc);
                    // The child's own response, the count, is passed as the matching value. The
                    // verdict strings are empty, and the true flag is the final argument.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,
                                        x,
                                        howManyUsersHaveRemoteAccessTopic.Id,
                                        howManyUsersHaveRemoteAccessTopic.Response,
                                        "",
                                        "",
                                        "",
                                        new List<string>(),
                                        true,
                                        "",
                                        "User Access Review Worksheet",
                                        categoryCount,
                                        ref topicCount,
                                        null,
                                        true);
                }
            }
        }
        /// <summary>
        /// Repeats the remote access count without writing anything. TableOfContents uses it to
        /// decide whether a Users with Remote Access entry exists, so it must count in exactly the
        /// same way as UsersWithRemoteAccess.
        /// </summary>
        private bool hasUsersWithRemoteAccessTopic(global::NetworkAssessment.Survey.Model.Survey uaws)
        {
            try
            {
                int countUsersWithRemoteAccess = 0;
                foreach (var category in uaws.Categories)
                {
                    foreach (var topic in category.Topics)
                    {
                        foreach (var row in topic.Table.Rows)
                        {
                            string value = row.Cells[5].Value.ToString(); //this is the remote user access checkbox column
                            if (value.ToLower() == "yes")
                            {
                                countUsersWithRemoteAccess += 1;
                            }
                        }
                    }
                }

                // Any exception during the count, such as a null survey or a short row, ends in
                // the catch and returns false. That matches the case where no child topic is
                // written.
                if (countUsersWithRemoteAccess > 0)
                {
                    return true;
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Writes the contents page: a heading, the category link, and one line per topic in body
        /// order, followed by a page break. It uses its own counters, starting at 1, so entry
        /// numbers line up with the headings written later.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<global::NetworkAssessment.Survey.Model.Survey> surveys)
        {
            int categoryCounter = 1;
            int topicCounter = 1;

            // The contents title uses the Heading 1 style, and an empty paragraph separates it
            // from the entries.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var cybersurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
            var dhsSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET);


            // The link target is the bookmark id built from the same 1 - XL Group Application
            // Response Verification text that the body uses for its H1.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - XL Group Application Response Verification", categoryCounter)), "XL Group Application Response Verification", categoryCounter.ToString() + " - ", doc);

            // Each call adds one linked entry for a topic id and advances topicCounter. The ids
            // and their order must match the OutputSingleCLTopic calls in the body, or the later
            // numbers shift.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-122", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-123", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-124", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-011", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-012", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-013", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-014", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-015", categoryCounter, ref topicCounter);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-016xl", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-138", categoryCounter, ref topicCounter);

            // CLQ-103 is always listed here, whether or not it has attachments. In the body,
            // attachments only decide how it is shown.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-103", categoryCounter, ref topicCounter);

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-143", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-119", categoryCounter, ref topicCounter);                        
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-116", categoryCounter, ref topicCounter);            
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-120", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-120a", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-142", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-144", categoryCounter, ref topicCounter);
            // CLQ-002 is listed here as a plain topic id. In the body it is written through
            // OutputSingleCLTopic with the row verifier.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-002", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-020", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-083", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-106", categoryCounter, ref topicCounter);                        
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-113", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-114", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-115", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-038", categoryCounter, ref topicCounter);
            // The CLQ-043a and CLQ-043b follow-ups get no entries, because the body writes them
            // without heading numbers.
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-043", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-098", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-044", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-045", categoryCounter, ref topicCounter);            
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-066", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-067", categoryCounter, ref topicCounter);                        

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-050", categoryCounter, ref topicCounter);
            // This line is written by hand because the topic is synthetic. If each earlier call
            // advances the counter by one, it is labelled 1.34 - and the counter moves to 35. The
            // final argument 1 is passed to each of the two synthetic entries.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("ComputerSystemRemoteAccess"), "Computer System Remote Access", categoryCounter.ToString() + "." + topicCounter++.ToString() + " - ", doc, 1);
            // The same yes-count on the user review worksheet decides both this entry and the
            // child topic in the body, so the numbers of CLQ-081 and CLQ-040 agree in both places.
            if (hasUsersWithRemoteAccessTopic(dhsSurvey))
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("UsersWithRemoteAccess"), "Users with Remote Access", categoryCounter.ToString() + "." + topicCounter++.ToString() + " - ", doc, 1);
            }

            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-081", categoryCounter, ref topicCounter);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cybersurvey, "CLQ-040", categoryCounter, ref topicCounter);

            // The break puts the first category heading on a new page after the contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
