/*
 * Builds a Word report that checks a client's answers on a cyber liability worksheet survey
 * against collected assessment data and writes each answer as a numbered section.
 * GenerateSurveyResultsCLDocument sets up the document, adds the cover page, and stops with a red
 * error paragraph if required inputs are missing. Otherwise it computes network and security issue
 * lists once, writes the table of contents, then writes each section in a fixed order. A few
 * sections run an Issue.HasIssue check, add a verified-correct or verified-incorrect verdict, and
 * list offending items. TableOfContents must use the same topic order and starting numbers as the
 * body so that TOC numbers match the section headings.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using global::NetworkAssessment.Openvas;
using global::NetworkAssessment.Openvas.OpenVas7;
using global::NetworkAssessment.style;
using NetworkAssessment.Reports.Consolidated.Util;
using global::NetworkAssessment.Reports.Customization;
using global::NetworkAssessment.Reports.Util;
using global::NetworkAssessment.SQLite.Data;
using global::NetworkAssessment.Survey.Builders.CyberLiability;
using global::NetworkAssessment.Survey.Model;
using global::NetworkAssessment.Survey.Util;
using global::NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Has no fields, so each call builds a separate document. All cross-method state is passed as
    /// arguments: the WordDocument, the survey list and the report name.
    /// </summary>
    public class ResponseVerificationAIGSelfAssessment2
    {
        /// <summary>
        /// Renders the report into an in-memory stream and returns its contents. If generation
        /// throws, the exception is only written to the console, so the returned array holds
        /// whatever was saved before the failure, which is empty if Save never ran.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            MemoryStream mso = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, mso, surveys, ad, sa, ovb, internalScans, wifiScans, savedServices, reportParameterCollection);
            return mso.ToArray();
        }
        /// <summary>
        /// Writes the whole report to outStream. The early-exit path saves a cover page and a red
        /// error message. The normal path saves the cover, the table of contents and every
        /// verification section. Exceptions are caught and printed rather than thrown, so a caller
        /// cannot tell failure from success by return value.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            // This is the same object as reportStyle, not a copy, so the HeaderPadding and
            // ReportName changes below are visible to the caller's style object after this method
            // returns.
            IReportStyle ourReportStyle = reportStyle;
            // Captured so the thread culture can be put back after the try/catch. Every exit
            // except the early return from the missing-data branch passes through that reset.
            CultureInfo prevCulture = Thread.CurrentThread.CurrentCulture;

            try
            {
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphsHelper = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // One section carries the static margins for the whole document. Every later
                // paragraph and table is appended to the body that uses this section.
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section section = new Section
                {
                    PageMargins = margins
                };
                doc.Body.Section = section;

                // Style definitions are installed before any content is added, because later calls
                // add paragraphs by style name, such as "Heading 1" in TableOfContents.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // Adds the list style to the document's definitions so that later list output can
                // use it. It must run after StyleDefinitions is replaced on the previous line, or
                // that assignment would overwrite it.
                OfficeWordAPIUtil.CreateListStyle(doc);

                string reportCategorySectionHeader = "Cyber Risk Assessment";
                // The upper-cased category name, "CYBER RISK ASSESSMENT", goes only into the
                // header/footer. The unchanged mixed-case text is kept for ReportName below.
                string reportCategorySectionHeaderReportModernization = reportCategorySectionHeader.ToUpper();
                // The same reportName string feeds the header, the H1 heading and its bookmark,
                // and the TOC link. Changing how it is derived changes all of them together.
                string reportName = SurveyResults.GetReportName("AIG Self-Assessment Response Verification");
                // Set before the header/footer call on the next line, which receives this same
                // style object.
                ourReportStyle.HeaderPadding = 81; // hack in header/footer
                ourReportStyle.SetHeadersAndFootersReportModernization(doc, reportName, reportCategorySectionHeaderReportModernization, ourReportStyle, theme, "");
                // Stored as two entries, category first and report name second, on the shared
                // style object.
                ourReportStyle.ReportName = new List<string> { reportCategorySectionHeader, reportName };

                // Letter Sized Pages
                doc.Body.Section.PageSize = ourReportStyle.GetPortraitPageSize();

                // The cover page and its page break come before the missing-data check, so even
                // the error-only report starts with a cover page.
                ourReportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // The returned message is empty when surveys, ad, sa and ovb are all usable. Any
                // non-empty text means at least one is missing.
                string missingDataErrorMessage = global::NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                // On missing data the document is saved with only the cover and this red
                // paragraph. The method returns before the TOC, any section or the culture reset
                // runs.
                if (missingDataErrorMessage.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, missingDataErrorMessage, HorizontalAlignmentType.left);
                    doc.Save(outStream);
                    return;
                }

                // Computed once and handed to every Issue.HasIssue call below, so each
                // verification uses the same network issue snapshot.
                List<IssueDetail> networkIssueDetails = ConsolidatedUtil.GetNetworkIssueDetails(null, ad, surveys, null, reportStyle, savedServices, reportParameterCollection);

                // The security counterpart, built from the security assessment, OpenVAS results
                // and internal and Wi-Fi scans. It is also shared by every HasIssue call.
                List<IssueDetail> securityIssueDetails = ConsolidatedUtil.GetSecurityIssueDetails(null, sa, reportParameterCollection, ovb, internalScans, wifiScans, surveys);

                // The TOC is written before any body heading and ends with its own page break, so
                // the first section starts on a new page. Its numbering is computed independently
                // and must follow the body's topic order exactly.
                TableOfContents(doc, surveys, reportName);

                // Every section in the body reads from this first survey that has the worksheet
                // title. If several surveys share the title, only the first is reported.
                Survey cyberLiabilityWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey antivirusWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // The category number stays 1 for the whole report. The section number starts at 1
                // and is passed by ref to each section helper so it can advance. For example, the
                // section after CLQ-010 and CLQ-001 would be 1.3 if each helper advances by one.
                int reportCategoryNumber = 1;
                int reportSectionNumber = 1;

                // Heading text and bookmark are both built from "1 - " plus the report name.
                // TableOfContents rebuilds exactly this string for GetBookmarkId, so the two
                // formats must stay identical or the TOC link loses its target.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", reportCategoryNumber, reportName));

                // IT Manager Info 
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-010", reportCategoryNumber, ref reportSectionNumber);

                // Computer Support Info
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-001", reportCategoryNumber, ref reportSectionNumber);

                // active accounts
                List<Topic> activeAccountsTopicList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-042");
                // The section is written only when the topic or a follow-up with this id exists.
                // Otherwise no heading is added and the section number is not passed along.
                if (activeAccountsTopicList.Count > 0)
                {
                    // Starts empty and is handed to HasIssue. Afterwards its count alone decides
                    // the verdict, so with no check run the verdict is "correct".
                    List<string> activeAccountsTerminatedUserUsernames = new List<string>();
                    Topic currTopic = activeAccountsTopicList[0];
                    // Only an exact, case-sensitive "Yes" answer is checked against data. Any
                    // other answer leaves the username list empty.
                    if (currTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail incorrectResponseIssueDetail = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound};
                        // The boolean result is not used here. What matters afterwards is the
                        // username list passed as the last argument, whose count is read on the
                        // next statement.
                        if (Issue.HasIssue(ref incorrectResponseIssueDetail, ad, sa, surveys, ovb, networkIssueDetails, securityIssueDetails, activeAccountsTerminatedUserUsernames))
                        {
                        }
                    }
                    // The incorrect flag is whether any usernames ended up in the list. So a "Yes"
                    // with two enabled terminated accounts yields true and lists both names, while
                    // an answer other than "Yes" always gives an empty list and false.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-042", "Yes", " Verified Correct", " Verified Incorrect", "The following accounts are still enabled even though the user was marked as terminated:",
                        activeAccountsTerminatedUserUsernames, activeAccountsTerminatedUserUsernames.Count > 0, "No enabled terminated user accounts were found during a user access review.", "User Access Review Worksheet", reportCategoryNumber, ref reportSectionNumber);
                }

                // User Accounts policy existence
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-056", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts Too Many Admins
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-116", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts With No Password Required
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-063", reportCategoryNumber, ref reportSectionNumber);
                // A separate topic that shares the "No Password Required" heading comment above.
                // It gets its own section number like any other single-topic call.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-078", reportCategoryNumber, ref reportSectionNumber);

                // No Admin Account Usage Policy
                List<Topic> adminAcctTopicList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-057");
                // As with CLQ-042, nothing is written and no number is passed along when the topic
                // is absent.
                if (adminAcctTopicList.Count > 0)
                {
                    // Writes CLQ-057 but leaves out its follow-up CLQ-057a, which is written
                    // separately below only under the answer condition.
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-057", new List<string> { "CLQ-057a" }, reportCategoryNumber, ref reportSectionNumber);

                    // The follow-up appears only when the answer text equals the label of the
                    // first choice. Reordering the topic's choices changes which answer shows the
                    // follow-up.
                    if (adminAcctTopicList[0].Response.Equals(adminAcctTopicList[0].Choices[0].Label))
                    {
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorksheetSurvey, "CLQ-057");
                        // The extra blank line is added only in the modernized layout, before the
                        // follow-up topic output.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        // Writes the follow-up with see-text that names the Network Full Detail
                        // Report as the place to find more detail.
                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }


                // External vulnerabilities verification worksheet
                List<Topic> externalVulnerabilitiesTopicList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-071");
                if (externalVulnerabilitiesTopicList.Count > 0)
                {
                    // Here the verdict comes from HasIssue's return value, because no item list is
                    // collected. That is why an empty list is passed to the section helper below.
                    bool issuesFound = false;
                    Topic currTopic = externalVulnerabilitiesTopicList[0];
                    // As in the other checks, only an exact "Yes" answer triggers the data check.
                    // Any other answer keeps issuesFound false.
                    if (currTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail incorrectResponseIssueDetail = new CyberInsuranceIssueDetail()
                        { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDMZSecured};
                        // Checks the DMZ-secured type against the shared issue lists. A true
                        // result marks the "Yes" answer as verified incorrect.
                        if (Issue.HasIssue(ref incorrectResponseIssueDetail, ad, sa, surveys, ovb, networkIssueDetails, securityIssueDetails))
                        {
                            issuesFound = true;
                        }
                    }
                    // The two texts state the threshold used, CVSS of 4.0 or more. The last string
                    // names the scan report that holds the detail.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-071", "Yes", " Verified Correct", " Verified Incorrect", "An external vulnerability scan of Internet facing IP addresses was performed and some medium or critical vulnerabilities were found (CVSS >= 4.0).",
                        new List<string>(), issuesFound, "An external vulnerability scan of Internet facing IP addresses was performed and no medium or critical vulnerabilities were found (CVSS >= 4.0).", "External Vulnerability Scan Detail by Issue Report", reportCategoryNumber, ref reportSectionNumber);
                }

                // Internal systems critical issues verification
                List<Topic> severityIssuesTopicList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-072");
                if (severityIssuesTopicList.Count > 0)
                {
                    // Plays the same role as the CLQ-042 username list. Its items, if any, become
                    // the listed critical issues, and its count decides the verdict.
                    List<string> severityIssueReportItems = new List<string>();
                    Topic currTopic = severityIssuesTopicList[0];
                    if (currTopic.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail incorrectResponseIssueDetail = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectInternalSystemsSecured };
                        // The return value is ignored. The verdict on the next statement depends
                        // only on whether severityIssueReportItems gained entries.
                        if (Issue.HasIssue(ref incorrectResponseIssueDetail, ad, sa, surveys, ovb, networkIssueDetails, securityIssueDetails, severityIssueReportItems))
                        {
                        }
                    }
                    // With a "Yes" answer and, say, three collected items, the flag is true and
                    // the three items are listed. With any other answer the list is empty and the
                    // correct-verdict text is used.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-072", "Yes", " Verified Correct", " Verified Incorrect", "A network and security assessment was performed and some critical issues were found:"
                        , severityIssueReportItems, severityIssueReportItems.Count > 0, "A network and security assessment was performed and no critical issues were found.", "Cyber Risk Analysis", reportCategoryNumber, ref reportSectionNumber);
                }

                // Inactive users worksheet
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-052", reportCategoryNumber, ref reportSectionNumber);

                // Password expiration
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-139", reportCategoryNumber, ref reportSectionNumber);

                // Password Management Policies
                List<Topic> passwordMgmtPoliciesTopicList = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheetSurvey, "CLQ-047");
                // The verification, the policy table and the trailing blank lines are all skipped
                // together when CLQ-047 is absent.
                if (passwordMgmtPoliciesTopicList.Count > 0)
                {
                    bool issuesFound = false;
                    Topic currTopic = passwordMgmtPoliciesTopicList[0];
                    if (currTopic.Response.Equals("Yes"))
                    {
                        // Only this check type reads the password-management policy. The boolean
                        // result drives issuesFound, as with CLQ-071.
                        CyberInsuranceIssueDetail incorrectResponseIssueDetail = new CyberInsuranceIssueDetail() { IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPasswordManagementPolicy};
                        if (Issue.HasIssue(ref incorrectResponseIssueDetail, ad, sa, surveys, ovb, networkIssueDetails, securityIssueDetails))
                        {
                            issuesFound = true;
                        }
                    }
                    // The reference report name passed here is empty, unlike the other verified
                    // sections, which each name a detail report.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-047", "Yes", " Verified Correct", " Verified Incorrect", "Not enforced through Group Policy.", new List<string>(), issuesFound,
                        "Enforced through Group Policy.", "", reportCategoryNumber, ref reportSectionNumber);

                    // The policy table is added whenever CLQ-047 exists, whatever the answer or
                    // verdict. It follows directly after the verification section.
                    Dictionary<string, List<PolicySettingRow>> dict = sa.GetPasswordPolicyRows();
                    // The row dictionary, the computer count from the security assessment and the
                    // HIPAA module value are passed to the table helper. The returned table is not
                    // used further here.
                    Table table = ReportModernUtil.AddPolicyTableReportModernization(doc, dict, sa.ComputerList.Count, Survey.InFormModule.HIPAA);

                    // Two blank paragraphs separate the table from the next section heading.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                // Stale user accounts
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-073", reportCategoryNumber, ref reportSectionNumber);

                // Online Backups:
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-084", reportCategoryNumber, ref reportSectionNumber);

                // Backup Verification
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-085", reportCategoryNumber, ref reportSectionNumber);

                // IT Disaster planning policy existence
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-140", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates Written policy Existence
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-053", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates not applied
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-055", reportCategoryNumber, ref reportSectionNumber);

                // Missing third party patches
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-095", reportCategoryNumber, ref reportSectionNumber);

                // Unsupported Operating Systems
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-054", reportCategoryNumber, ref reportSectionNumber);

                // Workstation patching/updates
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-070", reportCategoryNumber, ref reportSectionNumber);

                // Security File Review of XYZ Firewall
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-096", reportCategoryNumber, ref reportSectionNumber);

                // WiFi networks review
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-097", reportCategoryNumber, ref reportSectionNumber);

                // PII
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-026", reportCategoryNumber, ref reportSectionNumber);

                // Credit Cards
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-025", reportCategoryNumber, ref reportSectionNumber);

                // Social Security Numbers
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-022", reportCategoryNumber, ref reportSectionNumber);

                // E&O rep/warranty
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-128", reportCategoryNumber, ref reportSectionNumber); 

                // Financial Software
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-106", reportCategoryNumber, ref reportSectionNumber);

                // Last section of the body. Its counterpart is also the last call in both TOC
                // branches, and that order must be kept.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheetSurvey, "CLQ-032", reportCategoryNumber, ref reportSectionNumber);


                // Called after all content has been added and before Save, so it sees the final
                // end of the document.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Runs only on the normal path. The missing-data path saves separately and returns
                // early.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Swallowing the exception means the stream may hold nothing, or only what Save
                // wrote before failing, and the method still returns normally.
                Console.WriteLine(e.ToString());
            }

            // Not reached by the early return in the missing-data branch, which exits from inside
            // the try block.
            Thread.CurrentThread.CurrentCulture = prevCulture; //reset culture settings
        }

        /// <summary>
        /// Writes the TOC heading, one entry per section and a closing page break. Its counters
        /// start at the same 1/1 as the body and are advanced per topic in the same order, so each
        /// TOC number matches its body heading.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey> surveys, string reportName)
        {
            // Local counters, separate from the body's. Matching numbers depend only on both
            // starting at 1 and visiting topics in the same sequence.
            int reportCategoryNumber = 1;
            int reportSectionNumber = 1;

            // Uses the "Heading 1" style, which exists only because the caller installed the style
            // definitions before calling this method.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Looked up the same way as in the body, so both parts read the same first matching
            // survey.
            Survey cyberLiabilityWorksheetSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The modernized branch gathers the entries into kvpList and writes the category link
            // plus entries in one call at the end. The classic branch writes the category link
            // first, then appends each entry line straight to the document.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // Each helper call adds the entries for one topic and advances the section number
                // through the ref argument. Nothing reaches the document until the hyperlink call
                // at the end of this branch.
                List<KeyValuePair<string, string>> kvpList = new List<KeyValuePair<string, string>>();

                // IT Manager Info 
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-010", reportCategoryNumber, ref reportSectionNumber);

                // Computer Support Info
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-001", reportCategoryNumber, ref reportSectionNumber);

                // active accounts
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-042", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts policy existence
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-056", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts Too Many Admins
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-116", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts With No Password Required
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-063", reportCategoryNumber, ref reportSectionNumber);
                // Counterpart of the CLQ-078 section in the body, listed in the same position
                // after CLQ-063.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-078", reportCategoryNumber, ref reportSectionNumber);

                // No Admin Account Usage Policy
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-057", reportCategoryNumber, ref reportSectionNumber);

                // External vulnerabilities verification worksheet
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-071", reportCategoryNumber, ref reportSectionNumber);

                // Internal systems critical issues verification
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-072", reportCategoryNumber, ref reportSectionNumber);

                // Inactive users worksheet
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-052", reportCategoryNumber, ref reportSectionNumber);

                // Password expiration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-139", reportCategoryNumber, ref reportSectionNumber);

                // Password Management Policies
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-047", reportCategoryNumber, ref reportSectionNumber);

                // Stale user accounts
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-073", reportCategoryNumber, ref reportSectionNumber);

                // Online Backups:
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-084", reportCategoryNumber, ref reportSectionNumber);

                // Backup Verification
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-085", reportCategoryNumber, ref reportSectionNumber);

                // IT Disaster planning policy existence
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-140", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates Written policy Existence
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-053", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates not applied
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-055", reportCategoryNumber, ref reportSectionNumber);

                // Missing third party patches
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-095", reportCategoryNumber, ref reportSectionNumber);

                // Unsupported Operating Systems
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-054", reportCategoryNumber, ref reportSectionNumber);

                // Workstation patching/updates
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-070", reportCategoryNumber, ref reportSectionNumber);

                // Security File Review of XYZ Firewall
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-096", reportCategoryNumber, ref reportSectionNumber);

                // WiFi networks review
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-097", reportCategoryNumber, ref reportSectionNumber);

                // PII
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-026", reportCategoryNumber, ref reportSectionNumber);

                // Credit Cards
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-025", reportCategoryNumber, ref reportSectionNumber);

                // Social Security Numbers
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-022", reportCategoryNumber, ref reportSectionNumber);

                // E&O rep/warranty
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-128", reportCategoryNumber, ref reportSectionNumber);

                // Financial Software
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-106", reportCategoryNumber, ref reportSectionNumber);

                // Final entry, matching the last body section, CLQ-032.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(kvpList, cyberLiabilityWorksheetSurvey, "CLQ-032", reportCategoryNumber, ref reportSectionNumber);

                // Rebuilds the "1 - " plus report name string used for the body heading bookmark,
                // so the link targets that heading. The collected entries are written along with
                // it.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", reportCategoryNumber, reportName)), reportName, reportCategoryNumber, doc, kvpList);
            }
            else
            {
                // Classic layout: the category link is written first, labelled with a "1 - "
                // prefix, and the topic lines below follow it directly in the document.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", reportCategoryNumber, reportName)), reportName, reportCategoryNumber.ToString() + " - ", doc);

                // IT Manager Info 
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-010", reportCategoryNumber, ref reportSectionNumber);

                // Computer Support Info
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-001", reportCategoryNumber, ref reportSectionNumber);

                // active accounts
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-042", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts policy existence
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-056", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts Too Many Admins
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-116", reportCategoryNumber, ref reportSectionNumber);

                // User Accounts With No Password Required
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-063", reportCategoryNumber, ref reportSectionNumber);
                // Same position as the CLQ-078 entry in the modernized branch, keeping both
                // layouts numbered alike.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-078", reportCategoryNumber, ref reportSectionNumber);

                // No Admin Account Usage Policy
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-057", reportCategoryNumber, ref reportSectionNumber);

                // External vulnerabilities verification worksheet
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-071", reportCategoryNumber, ref reportSectionNumber);

                // Internal systems critical issues verification
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-072", reportCategoryNumber, ref reportSectionNumber);

                // Inactive users worksheet
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-052", reportCategoryNumber, ref reportSectionNumber);

                // Password expiration
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-139", reportCategoryNumber, ref reportSectionNumber);

                // Password Management Policies
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-047", reportCategoryNumber, ref reportSectionNumber);

                // Stale user accounts
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-073", reportCategoryNumber, ref reportSectionNumber);

                // Online Backups:
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-084", reportCategoryNumber, ref reportSectionNumber);

                // Backup Verification
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-085", reportCategoryNumber, ref reportSectionNumber);

                // IT Disaster planning policy existence
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-140", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates Written policy Existence
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-053", reportCategoryNumber, ref reportSectionNumber);

                // OS Updates not applied
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-055", reportCategoryNumber, ref reportSectionNumber);

                // Missing third party patches
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-095", reportCategoryNumber, ref reportSectionNumber);

                // Unsupported Operating Systems
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-054", reportCategoryNumber, ref reportSectionNumber);

                // Workstation patching/updates
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-070", reportCategoryNumber, ref reportSectionNumber);

                // Security File Review of XYZ Firewall
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-096", reportCategoryNumber, ref reportSectionNumber);

                // WiFi networks review
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-097", reportCategoryNumber, ref reportSectionNumber);

                // PII
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-026", reportCategoryNumber, ref reportSectionNumber);

                // Credit Cards
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-025", reportCategoryNumber, ref reportSectionNumber);

                // Social Security Numbers
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-022", reportCategoryNumber, ref reportSectionNumber);

                // E&O rep/warranty
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-128", reportCategoryNumber, ref reportSectionNumber);

                // Financial Software
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-106", reportCategoryNumber, ref reportSectionNumber);

                // Last classic entry, matching the final body section, CLQ-032.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheetSurvey, "CLQ-032", reportCategoryNumber, ref reportSectionNumber);
            }

            // Ends the TOC page in both branches, so the body's first H1 heading starts on a fresh
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

    }
}
