using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using static NetworkAssessment.Reports.Util.SurveyResults;
using static NetworkAssessment.Util.Issues.General;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class ResponseVerificationTravelers2
    {
        // To keep the Document params the same, the below is a hack to pass along ScanData and OpenVasBuilder
        public List<Survey.Model.Survey> Surveys { get; set; }
        public AssessmentData ScanData { get; set; }
        public OpenVasBuilder Ovb { get; set; }

        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            var outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            var bytes = outStream.ToArray();
            return bytes;
        }

        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            Surveys = surveys;
            ScanData = ad;
            Ovb = ovb;
            var serializer = reportStyle;

            var culture = Thread.CurrentThread.CurrentCulture;

            try
            {

                var ou = new OfficeWordAPIUtil(theme);
                var charts = new ChartsAndGraphs(theme);
                var doc = new WordDocument();

                // Page margins
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                doc.Body.Section = section;

                var mystyledefs = ReportModernUtil.CreateStylesReportModernization();
                doc.StyleDefinitions = mystyledefs;

                OfficeWordAPIUtil.CreateListStyle(doc);

                var reportFocus = "Cyber Risk Assessment";
                var reportFocusUpper = reportFocus.ToUpper();
                var reportNamePlain = SurveyResults.GetReportName("Travelers Application Response Verification");

                serializer.HeaderPadding = 81;
                serializer.SetHeadersAndFootersReportModernization(doc, reportNamePlain, reportFocusUpper, serializer, theme, "");

                serializer.ReportName = new List<string>() { reportFocus, reportNamePlain };

                doc.Body.Section.PageSize = serializer.GetPortraitPageSize();

                serializer.AddCoverTable(doc);

                OfficeWordAPIUtil.AddPageBreak(doc);

                var errorMessage = GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                if (errorMessage.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, errorMessage);
                    doc.Save(outStream);
                    return;
                }

                var highIssueList = new List<IssueDetail>();
                var mediumIssueList = new List<IssueDetail>();

                TableOfContents(doc, surveys, reportNamePlain);

                var cyberLiabilityWorksheet =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                var antivirusSurvey =
                    SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                int cCounter = 1; //this cyber liab worksheet section
                int topicCounter = 1;

                SurveyResults.AddCategoryStringH1AndBookmark(doc, $"{cCounter} - {reportNamePlain}");

                // 123 General Information: Tell us about your company
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-123", cCounter, ref topicCounter);

                // 106 In what industry does your organization operate
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-106", cCounter, ref topicCounter);

                // 110 How many domestic employees does your organization have
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-110", cCounter, ref topicCounter);

                // 127 Does your company have any branch locations
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-127", cCounter, ref topicCounter);

                // 043 Have you marked any employees or contractors as no longer with the company and terminated
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-043", cCounter, ref topicCounter);

                var clq044TopicList = cyberLiabilityWorksheet.GetTopicOrFollowupTopicWithId("CLQ-044");
                if (clq044TopicList.Count > 0)
                {
                    var missedNetworksList = new List<string>();
                    var clq044Topic = clq044TopicList[0];

                    if (clq044Topic.Response.Equals("Yes"))
                    {
                        // CL027 Is all anti-virus software installed at each of your locations active and definitions up to date
                        var issueAV = new CyberInsuranceIssueDetail();
                        issueAV.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
                        if (Issue.HasIssue(ref issueAV, ad, null, Surveys, Ovb, mediumIssueList, highIssueList, missedNetworksList)) { }
                    }

                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(
                        doc,
                        cyberLiabilityWorksheet,
                        "CLQ-044",
                        "Yes",
                        " Verified Correct",
                        " Verified Incorrect",
                        "Anti-virus was not verified as in place and up-to-date on the following computers:",
                        missedNetworksList,
                        missedNetworksList.Count > 0,
                        "Anti-virus was verified as in place and up-to-date.",
                        "Antivirus Verification Worksheet",
                        cCounter,
                        ref topicCounter);
                }

                // 051 Estimated number of paper records containing private information, such as personally identifiable information (PII), protected health information (PHI)
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-051", cCounter, ref topicCounter);

                // 070 At what point do you remove terminated employees access to systems, email and iaac
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-070", cCounter, ref topicCounter);

                // 153
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-153", cCounter, ref topicCounter);

                // 078 Do you regularly, and at least annually, perform and review user access rights?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-078", cCounter, ref topicCounter);

                // 081 Do you remove local administrative rights to restrict software downloading and installation?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-081", cCounter, ref topicCounter);

                // 145 Does your business have LAN (Local Area Network) WLAN (Wireless Local Area Network)?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-145", cCounter, ref topicCounter);

                // 040 Has an employee been terminated and are their accounts still enabled
                var clq040TopicList = cyberLiabilityWorksheet.GetTopicOrFollowupTopicWithId("CLQ-040");
                if (clq040TopicList.Count > 0)
                {
                    var enabledUserNames = new List<string>();
                    var clq040Topic = clq040TopicList[0];

                    if (clq040Topic.Response.Equals("Yes"))
                    {
                        var issueTerminatedUsers = new CyberInsuranceIssueDetail();
                        issueTerminatedUsers.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
                        if (Issue.HasIssue(ref issueTerminatedUsers, ad, null, Surveys, Ovb, mediumIssueList, highIssueList, enabledUserNames)) { }
                    }

                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(
                        doc,
                        cyberLiabilityWorksheet,
                        "CLQ-040",
                        "Yes",
                        " Verified Correct",
                        " Verified Incorrect",
                        "The following accounts are still enabled even though the user was marked as terminated:",
                        enabledUserNames,
                        enabledUserNames.Count > 0,
                        "No enabled terminated user accounts were found during a user access review.",
                        "User Access Review Worksheet",
                        cCounter,
                        ref topicCounter);
                }

                // 049 How frequently are backups taken of confidential electronic files?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-049", cCounter, ref topicCounter);

                // 151
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-151", cCounter, ref topicCounter);

                // 034 Enter the name of the anti-virus software that is installed in each location
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-034", cCounter, ref topicCounter);

                // 030 How many servers do you have that are owned by the company?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-030", cCounter, ref topicCounter);

                // 023 How many computers do you have that are owned by the company?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-023", cCounter, ref topicCounter);

                // CL001 and close to CL002
                var cl002Topic = cyberLiabilityWorksheet.GetTopicWithId("CLQ-002");
                if (cl002Topic != null && cl002Topic.Count > 0)
                {
                    var topic = cl002Topic.FirstOrDefault();

                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, topic, null, SensitiveDataRowVerifier, null, cCounter, topicCounter++);
                }

                // CL002 compliance
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-004", cCounter, ref topicCounter);

                var clq005Topics = cyberLiabilityWorksheet.GetTopicOrFollowupTopicWithId("CLQ-005");
                if (clq005Topics.Count > 0)
                {
                    var topic = clq005Topics[0];

                    var surveyForClq005Document = new Survey.Model.Survey();
                    var clq005Category = new Category();
                    surveyForClq005Document.Categories.Add(clq005Category);

                    var clq005FakeTopic = new Topic()
                    {
                        Name = topic.Name,
                        Id = "CLQF-99005",
                        Style = SurveyHelper.TopicStyle.Table,
                    };

                    clq005FakeTopic.Instructions = "Is your company compliant with any of the following regulatory or compliance frameworks? (check all that apply and indicate most recent date of compliance)";

                    clq005FakeTopic.Table = new InformTable();
                    clq005FakeTopic.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;

                    clq005FakeTopic.Table.Columns = new List<InformTableColumn>();
                    clq005FakeTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Regulatory or Compliance Framework" });
                    clq005FakeTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Achieved Compliance" });
                    clq005FakeTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Most Recent Date of Compliance" });

                    clq005FakeTopic.Table.Rows = new List<InformTableRow>();

                    var hipaaRow = new InformTableRow();
                    hipaaRow.Cells.Add(new InformTableCell() { Value = "HIPAA" });
                    hipaaRow.Cells.Add(new InformTableCell() { Value = false });
                    hipaaRow.Cells.Add(new InformTableCell() { Value = string.Empty });

                    // first ensure HIPAA is at top of list
                    foreach (var row in topic.Table.Rows)
                    {
                        if (row.Cells[0].Value.Equals("HIPAA"))
                        {
                            hipaaRow = row;
                            break;
                        }
                    }

                    clq005FakeTopic.Table.Rows.Add(hipaaRow);

                    foreach (var row in topic.Table.Rows)
                    {
                        if (!row.Cells[0].Value.Equals("HIPAA"))
                        {
                            var isChecked = (bool)row.Cells[1].Value;
                            if (isChecked)
                            {
                                clq005FakeTopic.Table.Rows.Add(row);
                            }
                        }
                    }

                    clq005Category.Topics.Add(clq005FakeTopic);

                    ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, surveyForClq005Document, "CLQF-99005", cCounter, ref topicCounter);

                }

                // 004 what is name of compliance team
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-017", cCounter, ref topicCounter);

                // 022 Who is 3rd party Backup Vendor
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-022", cCounter, ref topicCounter);

                // 039 Are user access rights by job title or employee name?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-039", cCounter, ref topicCounter);

                // 046 Do you allow remote access to email...
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-046", cCounter, ref topicCounter);

                // 063 Do you have a screensaver set to automatically activate after __(x)__ of inactivity e.g. 15 minutes
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-063", cCounter, ref topicCounter);

                // 057 following websites are blacklisted
                var clq057Topic = cyberLiabilityWorksheet.GetTopicOrFollowupTopicWithId("CLQ-057");
                if (clq057Topic.Count > 0)
                {
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(
                        doc,
                        cyberLiabilityWorksheet,
                        "CLQ-057",
                        new List<string>() { "CLQ-057a" },
                        cCounter,
                        ref topicCounter);

                    if (clq057Topic[0].Response.Equals(clq057Topic[0].Choices[0].Label))
                    {
                        SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorksheet, "CLQ-057");
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }

                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, cyberLiabilityWorksheet, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
                    }
                }

                // 076 The _____ (x) critical security patches released this month have been applied to all desktops, laptops, and servers.
                var clq076TopicList = cyberLiabilityWorksheet.GetTopicOrFollowupTopicWithId("CLQ-076");
                if (clq076TopicList.Count > 0)
                {
                    var missingPatchList = new List<string>();
                    var clq076Topic = clq076TopicList[0];

                    if (clq076Topic.Response.Equals("Yes"))
                    {
                        var issuePatches = new CyberInsuranceIssueDetail();
                        issuePatches.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        if (Issue.HasIssue(ref issuePatches, ad, sa, surveys, ovb, mediumIssueList, highIssueList, missingPatchList)) { }
                    }

                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(
                        doc,
                        cyberLiabilityWorksheet,
                        "CLQ-076",
                        "Yes",
                        " Verified Correct",
                        " Verified Incorrect",
                        "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                        missingPatchList,
                        missingPatchList.Count > 0,
                        "Network scans show evidence of patching and anti-virus compliance.",
                        "",
                        cCounter,
                        ref topicCounter);
                }

                // 084 How many days normally elapse before newly discovered critical patches are installed on Desktops or Laptops?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-084", cCounter, ref topicCounter);

                // 100 At how many days past the release data are patches applied on your most critical servers
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-100", cCounter, ref topicCounter);

                // 101 How many days elapse on average from the time a security vulnerability is identified and when it is resolved
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-101", cCounter, ref topicCounter);

                // 102 PCI DSS, ANSI. ISA financial, HIPAA, SOX
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-102", cCounter, ref topicCounter);

                // 105 How many times in the past 12 months did you undergo an investigation of any kind, either by an insurer or by any state, federal, or foreign governmental agency or authority, alleging an actual or potential violation of any law or regulation pertaining to private information?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-105", cCounter, ref topicCounter);

                // 037 Where is required confidential data stored
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-037", cCounter, ref topicCounter);

                // 109 firewall managed internally or third party
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-109", cCounter, ref topicCounter);

                // 116 How many days do you retain personal information for job applicants (resumes / cvs)
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-116", cCounter, ref topicCounter);

                // 125 How many days do you retain records for terminated employees
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-125", cCounter, ref topicCounter);

                // 128 Is your privacy policy published
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-128", cCounter, ref topicCounter);

                // 132 How do you dispose of paper records and items containing personal records?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-132", cCounter, ref topicCounter);

                // 135 Regardless of any disclosures or indemnification provided to you in writing, do you transfer personally identifiable information to third party vendors such as, without limitation, IT or website hosting vendors?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-135", cCounter, ref topicCounter);

                // 144 Do you have external facing websites?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-144", cCounter, ref topicCounter);

                // 150 Estimate the number of records containing unique email addresses and first name and last name, or social media account login credentials that you collect, receive, process, store, transmit, or have access to
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-150", cCounter, ref topicCounter);

                // 152 Describe any potential exposures that the Company may have under the European Union General Data Protection Regulation (GDPR), Children’s Online Privacy Protection Rule(COPPA), and California Consumer Protection Act (CCPA)
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-152", cCounter, ref topicCounter);


                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                doc.Save(outStream);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            Thread.CurrentThread.CurrentCulture = culture;
        }
        
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            int cCounter = 1; // this section
            int topicCounter = 1; // each topic

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var cyberLiabilityWorksheet =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                var tocAnchorText = new List<KeyValuePair<string, string>>();

                // 123 General Information: Tell us about your company
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-123", cCounter, ref topicCounter);

                // 106 In what industry does your organization operate
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-106", cCounter, ref topicCounter);

                // 110 How many domestic employees does your organization have
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-110", cCounter, ref topicCounter);

                // 127 Does your company have any branch locations
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-127", cCounter, ref topicCounter);

                // 043 Have you marked any employees or contractors as no longer with the company and terminated
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-043", cCounter, ref topicCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-044", cCounter, ref topicCounter);

                // 051 Estimated number of paper records containing private information, such as personally identifiable information (PII), protected health information (PHI)
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-051", cCounter, ref topicCounter);

                // 070 At what point do you remove terminated employees access to systems, email and iaac
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-070", cCounter, ref topicCounter);

                // 153
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-153", cCounter, ref topicCounter);

                // 078 Do you regularly, and at least annually, perform and review user access rights?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-078", cCounter, ref topicCounter);

                // 081 Do you remove local administrative rights to restrict software downloading and installation?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-081", cCounter, ref topicCounter);

                // 145 Does your business have LAN (Local Area Network) WLAN (Wireless Local Area Network)?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-145", cCounter, ref topicCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-040", cCounter, ref topicCounter);

                // 049 How frequently are backups taken of confidential electronic files?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-049", cCounter, ref topicCounter);

                // 151
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-151", cCounter, ref topicCounter);

                // 034 Enter the name of the anti-virus software that is installed in each location
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-034", cCounter, ref topicCounter);

                // 030 How many servers do you have that are owned by the company?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-030", cCounter, ref topicCounter);

                // 023 How many computers do you have that are owned by the company?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-023", cCounter, ref topicCounter);

                // CL001 and close to CL002
                // 002 Do you create, receive, transmit, or store personal information that includes one or more of the following types of protected information
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-002", cCounter, ref topicCounter);

                // CL002 compliance
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-004", cCounter, ref topicCounter);

                // 005
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-005", cCounter, ref topicCounter);

                // 004 what is name of compliance team
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-017", cCounter, ref topicCounter);

                // 022 Who is 3rd party Backup Vendor
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-022", cCounter, ref topicCounter);

                // 039 Are user access rights by job title or employee name?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-039", cCounter, ref topicCounter);

                // 046 Do you allow remote access to email...
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-046", cCounter, ref topicCounter);

                // 063 Do you have a screensaver set to automatically activate after __(x)__ of inactivity e.g. 15 minutes
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-063", cCounter, ref topicCounter);

                // 057 following websites are blacklisted
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-057", cCounter, ref topicCounter);

                // 076 The _____ (x) critical security patches released this month have been applied to all desktops, laptops, and servers.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-076", cCounter, ref topicCounter);

                // 084 How many days normally elapse before newly discovered critical patches are installed on Desktops or Laptops?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-084", cCounter, ref topicCounter);

                // 100 At how many days past the release data are patches applied on your most critical servers
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-100", cCounter, ref topicCounter);

                // 101 How many days elapse on average from the time a security vulnerability is identified and when it is resolved
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-101", cCounter, ref topicCounter);

                // 102 PCI DSS, ANSI. ISA financial, HIPAA, SOX
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-102", cCounter, ref topicCounter);

                // 105 How many times in the past 12 months did you undergo an investigation of any kind, either by an insurer or by any state, federal, or foreign governmental agency or authority, alleging an actual or potential violation of any law or regulation pertaining to private information?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-105", cCounter, ref topicCounter);

                // 037 Where is required confidential data stored
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-037", cCounter, ref topicCounter);

                // 109 firewall managed internally or third party
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-109", cCounter, ref topicCounter);

                // 116 How many days do you retain personal information for job applicants (resumes / cvs)
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-116", cCounter, ref topicCounter);

                // 125 How many days do you retain records for terminated employees
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-125", cCounter, ref topicCounter);

                // 128 Is your privacy policy published
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-128", cCounter, ref topicCounter);

                // 132 How do you dispose of paper records and items containing personal records?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-132", cCounter, ref topicCounter);

                // 135 Regardless of any disclosures or indemnification provided to you in writing, do you transfer personally identifiable information to third party vendors such as, without limitation, IT or website hosting vendors?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-135", cCounter, ref topicCounter);

                // 144 Do you have external facing websites?
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-144", cCounter, ref topicCounter);

                // 150 Estimate the number of records containing unique email addresses and first name and last name, or social media account login credentials that you collect, receive, process, store, transmit, or have access to
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-150", cCounter, ref topicCounter);

                // 152 Describe any potential exposures that the Company may have under the European Union General Data Protection Regulation (GDPR), Children’s Online Privacy Protection Rule(COPPA), and California Consumer Protection Act (CCPA)
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(tocAnchorText, cyberLiabilityWorksheet, "CLQ-152", cCounter, ref topicCounter);

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(GetBookmarkId($"{cCounter} - {reportName}"), reportName, cCounter, doc, tocAnchorText);
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark(GetBookmarkId($"{cCounter} - {reportName}"), reportName, cCounter + " - ", doc);

                // 123 General Information: Tell us about your company
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-123", cCounter, ref topicCounter);

                // 106 In what industry does your organization operate
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-106", cCounter, ref topicCounter);

                // 110 How many domestic employees does your organization have
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-110", cCounter, ref topicCounter);

                // 127 Does your company have any branch locations
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-127", cCounter, ref topicCounter);

                // 043 Have you marked any employees or contractors as no longer with the company and terminated
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-043", cCounter, ref topicCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-044", cCounter, ref topicCounter);

                // 051 Estimated number of paper records containing private information, such as personally identifiable information (PII), protected health information (PHI)
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-051", cCounter, ref topicCounter);

                // 070 At what point do you remove terminated employees access to systems, email and iaac
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-070", cCounter, ref topicCounter);

                // 153
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-153", cCounter, ref topicCounter);

                // 078 Do you regularly, and at least annually, perform and review user access rights?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-078", cCounter, ref topicCounter);

                // 081 Do you remove local administrative rights to restrict software downloading and installation?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-081", cCounter, ref topicCounter);

                // 145 Does your business have LAN (Local Area Network) WLAN (Wireless Local Area Network)?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-145", cCounter, ref topicCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-040", cCounter, ref topicCounter);

                // 049 How frequently are backups taken of confidential electronic files?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-049", cCounter, ref topicCounter);

                // 151
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-151", cCounter, ref topicCounter);

                // 034 Enter the name of the anti-virus software that is installed in each location
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-034", cCounter, ref topicCounter);

                // 030 How many servers do you have that are owned by the company?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-030", cCounter, ref topicCounter);

                // 023 How many computers do you have that are owned by the company?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-023", cCounter, ref topicCounter);

                // CL001 and close to CL002
                // 002 Do you create, receive, transmit, or store personal information that includes one or more of the following types of protected information
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-002", cCounter, ref topicCounter);

                // CL002 compliance
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-004", cCounter, ref topicCounter);

                // 005
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-005", cCounter, ref topicCounter);

                // 004 what is name of compliance team
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-017", cCounter, ref topicCounter);

                // 022 Who is 3rd party Backup Vendor
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-022", cCounter, ref topicCounter);

                // 039 Are user access rights by job title or employee name?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-039", cCounter, ref topicCounter);

                // 046 Do you allow remote access to email...
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-046", cCounter, ref topicCounter);

                // 063 Do you have a screensaver set to automatically activate after __(x)__ of inactivity e.g. 15 minutes
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-063", cCounter, ref topicCounter);

                // 057 following websites are blacklisted
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-057", cCounter, ref topicCounter);

                // 076 The _____ (x) critical security patches released this month have been applied to all desktops, laptops, and servers.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-076", cCounter, ref topicCounter);

                // 084 How many days normally elapse before newly discovered critical patches are installed on Desktops or Laptops?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-084", cCounter, ref topicCounter);

                // 100 At how many days past the release data are patches applied on your most critical servers
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-100", cCounter, ref topicCounter);

                // 101 How many days elapse on average from the time a security vulnerability is identified and when it is resolved
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-101", cCounter, ref topicCounter);

                // 102 PCI DSS, ANSI. ISA financial, HIPAA, SOX
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-102", cCounter, ref topicCounter);

                // 105 How many times in the past 12 months did you undergo an investigation of any kind, either by an insurer or by any state, federal, or foreign governmental agency or authority, alleging an actual or potential violation of any law or regulation pertaining to private information?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-105", cCounter, ref topicCounter);

                // 037 Where is required confidential data stored
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-037", cCounter, ref topicCounter);

                // 109 firewall managed internally or third party
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-109", cCounter, ref topicCounter);

                // 116 How many days do you retain personal information for job applicants (resumes / cvs)
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-116", cCounter, ref topicCounter);

                // 125 How many days do you retain records for terminated employees
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-125", cCounter, ref topicCounter);

                // 128 Is your privacy policy published
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-128", cCounter, ref topicCounter);

                // 132 How do you dispose of paper records and items containing personal records?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-132", cCounter, ref topicCounter);

                // 135 Regardless of any disclosures or indemnification provided to you in writing, do you transfer personally identifiable information to third party vendors such as, without limitation, IT or website hosting vendors?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-135", cCounter, ref topicCounter);

                // 144 Do you have external facing websites?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-144", cCounter, ref topicCounter);

                // 150 Estimate the number of records containing unique email addresses and first name and last name, or social media account login credentials that you collect, receive, process, store, transmit, or have access to
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-150", cCounter, ref topicCounter);

                // 152 Describe any potential exposures that the Company may have under the European Union General Data Protection Regulation (GDPR), Children’s Online Privacy Protection Rule(COPPA), and California Consumer Protection Act (CCPA)
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-152", cCounter, ref topicCounter);
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            var result = new List<Run>();

            switch (rowText)
            {
                case "Credit Card Information":
                    if (!isChecked)
                    {
                        var issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                        if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                            result.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));
                        }
                        else
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                            result.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));

                        }
                    }
                    break;

                case "Healthcare Information":
                    if (!isChecked)
                    {
                        var issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                        if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                            result.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));
                        }
                        else
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                            result.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));
                        }
                    }
                    break;

                case "Customer Information (Names, Addresses, Email, Social Security Number)":
                    if (!isChecked)
                    {
                        var issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                        if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));
                        }
                        else
                        {
                            result.Add(OfficeWordAPIUtil.CreateRun("     "));
                            result.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                            result.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See "));
                            result.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                            result.Add(OfficeWordAPIUtil.CreateRun("."));
                        }
                    }
                    break;

                case "Money/Securities Information":
                case "Intellectual Property Assets":
                case "Employee/HR Information":
                case "Trade Secrets":
                    if (isChecked)
                    {
                        result.Add(OfficeWordAPIUtil.CreateRun("     "));
                        result.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                    }
                    break;
            }

            return result;
        }
    }
}
