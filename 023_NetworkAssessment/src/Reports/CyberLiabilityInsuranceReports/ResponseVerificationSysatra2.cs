/*
 * Builds a Word report that checks answers from a cyber liability survey against scan data, and
 * writes the document to a caller's stream or returns it as bytes. GenerateSurveyResultsCLDocument
 * stores the surveys, scan data and OpenVAS builder in properties, then sets up page, styles,
 * header and cover, and stops early with a red message if inputs are missing. It then builds an
 * in-memory survey holding the CLQF-99154 and CLQF-99155 topics, calls TableOfContents, and writes
 * each topic in a fixed order under one shared subsection counter. TableOfContents reads that
 * in-memory survey from a field, and SensitiveDataRowVerifier reads the stored properties when it
 * runs as a row callback for the discovery scan topic. Exceptions are printed to the console and
 * not rethrown.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming.Export;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Threading;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using Utility;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Holds per-run state in its properties and in fakeSurveyAlwaysYes, so one instance should
    /// produce one report at a time; a second concurrent call would overwrite the state the first
    /// is still reading.
    /// </summary>
    public class ResponseVerificationSysatra2
    {
        /// <summary>
        /// Set at the start of GenerateSurveyResultsCLDocument and read later by
        /// SensitiveDataRowVerifier, which receives only a topic, a flag and row text and so has no
        /// other route to the surveys.
        /// </summary>
        public List<Survey.Model.Survey> Surveys { get; set; }
        /// <summary>
        /// Scan results passed to Issue.HasIssue by SensitiveDataRowVerifier when it checks
        /// unchecked sensitive-data rows against the file scan; it is null until a report has been
        /// generated on this instance.
        /// </summary>
        public AssessmentData ScanData { get; set; }
        /// <summary>
        /// Kept for the same reason as ScanData: SensitiveDataRowVerifier forwards it to
        /// Issue.HasIssue along with ScanData and Surveys.
        /// </summary>
        public OpenVasBuilder Ovb { get; set; }

        /// <summary>
        /// Returns the generated report as a byte array by writing it into a MemoryStream first.
        /// Because the generator catches its own exceptions, a failure does not reach this caller;
        /// the array then holds whatever was written before the failure, which can be empty.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, style.IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            MemoryStream outStream = new MemoryStream();
            this.GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            // ToArray copies the whole buffer regardless of the stream's current position, so the
            // position left by doc.Save does not need resetting.
            return outStream.ToArray();
        }

        /// <summary>
        /// Holds answers that are fixed rather than taken from the client's survey.
        /// GenerateSurveyResultsCLDocument replaces it with a fresh survey on every run, and
        /// TableOfContents reads it, so the table of contents only finds the CLQF topics after that
        /// rebuild has happened.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Writes the complete report to outStream. The order of steps is the order the content
        /// appears in Word: page setup and styles, header and cover, a page break, the input check,
        /// the table of contents, then section 1 with one subsection per topic. Nothing is written
        /// to the stream until doc.Save, which happens either after the input check fails or after
        /// the last topic has been added.
        /// </summary>
        public void GenerateSurveyResultsCLDocument(ReportTheme theme, style.IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            this.Surveys = surveys;
            this.ScanData = ad;
            this.Ovb = ovb;
            // Short alias for the style object; the same object is also passed back into its own
            // header method below.
            var r = reportStyle;

            // Saved so the thread's culture can be set back to this value at the end of the
            // method.
            CultureInfo oldCultureInfo = Thread.CurrentThread.CurrentCulture;
            try
            {
                OfficeWordAPIUtil WordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                // The section is created and given the shared margins before anything is added, so
                // every paragraph and table below uses these margins.
                WordDocument doc = new WordDocument();
                Independentsoft.Office.Word.Sections.PageMargins pm = OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section sect = new Independentsoft.Office.Word.Sections.Section();
                sect.PageMargins = pm;
                doc.Body.Section = sect;

                // Styles are assigned before any heading is written; the heading and list helpers
                // later refer to styles by name, such as "Heading 1" in TableOfContents.
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // topic1 serves two roles: upper-cased it is the title passed to the header, and
                // as is it is the first entry of the style's ReportName list.
                string topic1 = "Cyber Risk Assessment";
                string rptTitleCustomization = topic1.ToUpper();
                // reportName is used for the header, for the H1 heading of section 1 and, through
                // the same format string, for the bookmark that the table of contents links to.
                string reportName = NetworkAssessment.Reports.Util.SurveyResults.GetReportName("Sysatra Application Response Verification");

                // Set on the style object before the header call, which receives the same object
                // as its fourth argument.
                r.HeaderPadding = 81;
                r.SetHeadersAndFootersReportModernization(doc, reportName, rptTitleCustomization, r, theme);
                r.ReportName = new List<string> { topic1, reportName };
                // Page size is applied after the header call and before the cover table, so the
                // cover and all following content are laid out in portrait.
                doc.Body.Section.PageSize = r.GetPortraitPageSize();
                r.AddCoverTable(doc);

                // Keeps the cover table alone on its page; whatever follows, the error message or
                // the table of contents, starts on a new page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                //Make sure the survey is not null or missing first before continuing on to report generation.  Otherwise any
                //NullReferenceExpcetions will be pretty hard to find and track down.
                string missingSurveyAdSaOvbErrorMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                // A non-empty message means one of surveys, ad, sa or ovb was judged missing. The
                // document is saved with only the cover and this red centred message, and the
                // method returns without building any section, which keeps null inputs from
                // failing deep inside the topic helpers.
                if (missingSurveyAdSaOvbErrorMsg.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(doc, missingSurveyAdSaOvbErrorMsg, HorizontalAlignmentType.Center, false, false, false);
                    doc.Save(outStream);
                    return;
                }

                // These two lists are filled only by the Issue.HasIssue call for CLQ-076 below;
                // this method does not write them to the document.
                List<IssueDetail> highPriorityIssues = new List<IssueDetail>();
                List<IssueDetail> lowPriorityIssues = new List<IssueDetail>();

                //Create a fake survey that will always return Yes result.  This is used to generate the modernized CLQF-99154 and CLQF-99155 sections.
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                NetworkAssessment.Survey.Model.Category fakeCategoryAlwaysYes = new NetworkAssessment.Survey.Model.Category();
                fakeSurveyAlwaysYes.Categories.Add(fakeCategoryAlwaysYes);  //Add to the survey category.
                // AddYesNoTopic adds the CLQF-99154 topic to the category, which makes it
                // reachable by ID lookups on fakeSurveyAlwaysYes.
                NetworkAssessment.Survey.Model.Topic fakeTopicAlwaysYes = SurveyHelper.AddYesNoTopic(fakeCategoryAlwaysYes,
                    "Security Control Test and Audit",
                    "CLQF-99154",
                    "Does the Applicant have a program in place to test and audit security controls on an annual or more frequent basis?",
                    new List<string>());
                // Choices[0] is the first choice that AddYesNoTopic created. Setting Response to
                // its label answers the question with that choice, whose follow-up list receives
                // the scope table below.
                fakeTopicAlwaysYes.Response = fakeTopicAlwaysYes.Choices[0].Label;    //Add the first response of "Yes".
                // The follow-up is not added to the category; it is attached to the first choice
                // further down, so lookups must use GetTopicOrFollowupTopicWithId to find
                // CLQF-99154b.
                NetworkAssessment.Survey.Model.Topic fakeTopicAlwaysYesFollowup = new Topic()
                {
                    Name = "Security Control Test and Audit Scope",
                    Id = "CLQF-99154b",
                    Style = SurveyHelper.TopicStyle.Table,
                };
                fakeTopicAlwaysYesFollowup.Instructions = "As part of our compliance and security management program, we perform both manual and automated scans of the network including:";
                // A two-column table: a checkbox column and a read-only text column, both with a
                // single space as header text. Permissions are set to None so the table is
                // presented as fixed content.
                fakeTopicAlwaysYesFollowup.Table = new InformTable();
                fakeTopicAlwaysYesFollowup.Table.Permissions = SurveyHelper.TablePermissions.None;
                fakeTopicAlwaysYesFollowup.Table.Columns = new List<InformTableColumn>();
                fakeTopicAlwaysYesFollowup.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " " });
                fakeTopicAlwaysYesFollowup.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " " });
                fakeTopicAlwaysYesFollowup.Table.Rows = new List<InformTableRow>();
                // Each of the five rows is added already checked, so the scope list reads as fully
                // confirmed no matter what the client's survey contains.
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(fakeTopicAlwaysYesFollowup.Table, "Physical site walkthroughs");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(fakeTopicAlwaysYesFollowup.Table, "User access reviews");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(fakeTopicAlwaysYesFollowup.Table, "Network scans");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(fakeTopicAlwaysYesFollowup.Table, "Identification of issues and violations of best practices");
                SurveyHelper.AddInformTableChecklistRowAlwaysCheckedTrue(fakeTopicAlwaysYesFollowup.Table, "External vulnerability scans");
                // Linking the follow-up to the yes choice after its table is complete means the
                // topic is whole by the time any lookup reaches it.
                fakeTopicAlwaysYes.Choices[0].FollowUpTopics.Add(fakeTopicAlwaysYesFollowup);   //Add to topic yes choice.
                // CLQF-99155 is a free-form topic added to the same category; no response is set
                // for it here.
                NetworkAssessment.Survey.Model.Topic fakeTopicFreeformAlwaysYes = SurveyHelper.AddFreeFormTopic(fakeCategoryAlwaysYes,
                    "Network Infrastructure",
                    "CLQF-99155",
                    "Please describe your network infrastructure.",
                    new List<string>());

                //--------------------------------------
                //Create Table of Contents
                //--------------------------------------
                TableOfContents(doc, surveys, reportName);

                //--------------------------------------
                //Start creating document (aka show in Word presentation order)
                //--------------------------------------
                Survey.Model.Survey cLSurveyOrNull = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

                Survey.Model.Survey workstationVerificationCLSurveyOrNull = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // sectionNumber stays 1 for the whole report. subsectionCount is passed by ref and
                // the helpers advance it, so the number printed for a topic depends on how many
                // earlier calls advanced it; the 1.x labels in the comments below are not the
                // printed numbers. If each of the first four calls advances the counter by one,
                // the discovery scan topic is printed as 1.5.
                int sectionNumber = 1;
                int subsectionCount = 1;

                //1. Cyber Risk Assessment
                NetworkAssessment.Reports.Util.SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", sectionNumber, reportName));

                //1.1
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-019", sectionNumber, ref subsectionCount, null, null);  // Contact Information

                //1.2
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-125", sectionNumber, ref subsectionCount, null, null);  // Portable computing devices, like laptops, must be encrypted.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-116", sectionNumber, ref subsectionCount, null, null);  //1.2 Which data is encrypted while at rest in the IT environment or on backup media?

                //1.3
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-118", sectionNumber, ref subsectionCount, null, null);

                //1.4 Discovery Scan Result.
                List<Topic> cLQ002 = SurveyHelper.GetTopicWithId(cLSurveyOrNull, "CLQ-002");
                if (cLQ002 != null && cLQ002.Count > 0)
                {
                    Topic cLQ002First = cLQ002.FirstOrDefault();
                    // Handled apart from the other topics because it needs
                    // SensitiveDataRowVerifier as a row callback. This helper takes the number by
                    // value, so subsectionCount++ passes the current value and then advances it:
                    // with the counter at 5 the heading is 1.5 and the next topic starts at 6.
                    // When CLQ-002 is not found, the counter is unchanged.
                    ReportModernUtil.OutputSingleCLTopicReportModernization(doc, cLQ002First, null, SensitiveDataRowVerifier, null, sectionNumber, subsectionCount++);  //ADD SENSITIVE DATA SCAN RESULTS
                }
                //1.4 Server Operating Systems.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-003", sectionNumber, ref subsectionCount, null, null);  //1.4 Server Operating Systems.

                //1.5 Server Warranty.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-100", sectionNumber, ref subsectionCount, null, null);  //1.5 Server Warranty.

                //1.6 Unsupported and unpatched software on network.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-101", sectionNumber, ref subsectionCount, null, null);  //1.6 Unsupported and unpatched software on network.

                //1.7 Unsupported or default passwords on networking devices.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-141", sectionNumber, ref subsectionCount, null, null);  //1.7 Unsupported or default passwords on networking devices.

                //1.8 Total number of computers.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-029", sectionNumber, ref subsectionCount, null, null);  // Number of computers disctincitly printed.

                //1.9 Total number of workstation computers.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-121", sectionNumber, ref subsectionCount, null, null);  // Number of workstation computers disctincitly printed.

                //1.10 Users with administrator permissions.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-018", sectionNumber, ref subsectionCount, null, null);  //Administrator Permissions.

                //1.11 Multi-factor authentication.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-035", sectionNumber, ref subsectionCount, null, null);  //Multi-factor authentication.

                //1.12 Hackers (internal users attempting access).
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-123", sectionNumber, ref subsectionCount, null, null);  //Do employees expect that their computer activities will be logged and monitored?

                //1.14 Managed Health Information
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-147", sectionNumber, ref subsectionCount, null, null);  //14. Where is the managed health Information stored?

                //1.15 Credit Card Patches
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-144", sectionNumber, ref subsectionCount, null, null);  //15. Are credit card payments handled by your network?

                //1.16 SharePoint Version
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-106", sectionNumber, ref subsectionCount, null, null);  //16. SharePoint Version

                //16.5 Windows Server 2008 KBs with Endpoint Security Suite Compliance.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-110", sectionNumber, ref subsectionCount, null, null);  //17. Windows Server 2008 Endpoint Security Suite Compliance.

                //17. Windows Server 2012 KBs with Endpoint Security Suite Compliance.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-107", sectionNumber, ref subsectionCount, null, null);  //17. Windows Server 2012 Endpoint Security Suite Compliance.

                //Security control test and audit.
                List<Topic> cLQF99154 = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99154");
                // Looked up in fakeSurveyAlwaysYes, not in the client's survey, so this section
                // depends only on the topic built at the start of the method.
                if (cLQF99154.Count > 0)
                {
                    // Writes CLQF-99154 with the " Verified Correct" text and excludes CLQF-99154a
                    // and CLQF-99154b from inline output. Excluding the follow-up here keeps the
                    // scope table from appearing twice, because the next call prints CLQF-99154b
                    // as its own numbered subsection.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc,
                        fakeSurveyAlwaysYes,
                        "CLQF-99154",
                        " Verified Correct",
                        "",
                        "",
                        "",
                        new List<string>(),
                        false,
                        "",
                        "", sectionNumber, ref subsectionCount, new List<string>() { "CLQF-99154a", "CLQF-99154b" });

                    // Printed after CLQF-99154 under the shared counter, so the scope table takes
                    // the subsection number right after the audit question.
                    ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, fakeSurveyAlwaysYes, "CLQF-99154b", sectionNumber, ref subsectionCount, null, null);  //"Security Control Test and Audit Scope".
                }

                //1.14 Log Management Tools.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-039", sectionNumber, ref subsectionCount, null, null);  //1.14 Log Management Tools.  

                //1.15 Computers with Local Desired Configurations (Server)
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-130", sectionNumber, ref subsectionCount, null, null);  //1.15 Server Computers with Local Desired Configurations.

                //1.16 Computers with Local Desired Configurations (Workstation)
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-132", sectionNumber, ref subsectionCount, null, null);  //1.16 Workstation Computers with Local Desired Configurations.

                //1.17 Backups
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-133", sectionNumber, ref subsectionCount, null, null);  //1.17 External Backup Administrator.

                //1.18 Electronic Message Archiving
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-137", sectionNumber, ref subsectionCount, null, null);  //1.18 Electronic Message Archiving.

                //1.19 Firewall proper Installation
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-084", sectionNumber, ref subsectionCount, null, null);  //1.19.1 (if it exists) A perimeter firewall is detected on the network.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-086", sectionNumber, ref subsectionCount, null, null);  //1.19.2 Firewall is installed behind the perimeter firewall.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-085", sectionNumber, ref subsectionCount, null, null);  //1.19.3 Multiple external WAN points.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-087", sectionNumber, ref subsectionCount, null, null);  //1.19.4 Firewall used as a VPN endpoint.

                //1.20 Network infrastructure
                List<Topic> cLQF99155 = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99155");
                // Like CLQF-99154, this reads from fakeSurveyAlwaysYes; the last text argument
                // carries the name of the full detail report, and no list of excluded follow-ups
                // is passed.
                if (cLQF99155.Count > 0)
                {
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(doc,
                        fakeSurveyAlwaysYes,
                        "CLQF-99155",
                        "",
                        "",
                        "",
                        "",
                        new List<string>(),
                        false,
                        "",
                        "Cyber Risk Assessment - Full Detail Report", sectionNumber, ref subsectionCount);
                }

                //1.21 Internal Firewall Configuration Report
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-134", sectionNumber, ref subsectionCount, null, null);  //1.21 Internal Firewall Configuration Report

                //1.22 Router Configuration Report
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-088", sectionNumber, ref subsectionCount, null, null);  //1.22 Router Configuration Report

                //1.23 Switch Configuration Report
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-089", sectionNumber, ref subsectionCount, null, null);  //1.23 Switch Configuration Report

                //1.24 WAP Configuration Report
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-090", sectionNumber, ref subsectionCount, null, null);  //1.24 WAP Configuration Report

                //1.25 Device Username Attempts.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-091", sectionNumber, ref subsectionCount, null, null);  //1.25 Device Username Attempts.

                //1.27 Core Switch
                List<Topic> cLQ057 = SurveyHelper.GetTopicOrFollowupTopicWithId(cLSurveyOrNull, "CLQ-057");
                // CLQ-057 is split in two: the parent topic is printed with its CLQ-057a follow-up
                // left out, and the follow-up is printed afterwards only when the answer is the
                // first choice.
                if (cLQ057.Count > 0)
                {
                    ReportModernUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-057", new List<string>() { "CLQ-057a" }, sectionNumber, ref subsectionCount); //1.27.1 Core switch not identified on network - Primary location.
                    // Compares Response with the label of the first choice rather than with a
                    // literal string, so it follows whatever label that choice carries.
                    if (cLQ057[0].Response.Equals(cLQ057[0].Choices[0].Label))
                    {
                        NetworkAssessment.Reports.Util.SurveyResults.AddSmallHeaderFollowupTopicText(doc, cLSurveyOrNull, "CLQ-057");
                        // The empty paragraph is added only in report modernization mode, to
                        // separate the small header from the follow-up text.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }
                        // CLQ-057a is printed with the name of the network full detail report for
                        // the reader to refer to; this call does not take the subsection counter,
                        // so the follow-up gets no number of its own.
                        ReportModernUtil.OutputSingleCLTopicIdWithSeeTextReportModernization(doc, cLSurveyOrNull, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");   //1.27.2 Core switch not identified on network - Multiple locations.
                    }
                }

                //1.28 Timely critical security patches
                List<Topic> cLQ076 = SurveyHelper.GetTopicOrFollowupTopicWithId(cLSurveyOrNull, "CLQ-076");
                // The patch check needs the list of affected computers before the topic is
                // written, so the topic is written after the issue lookup instead of through the
                // generic helper.
                if (cLQ076.Count > 0)
                {
                    // ids starts empty and is filled only by Issue.HasIssue; if the answer is not
                    // "Yes" it stays empty and the topic is shown without a computer list.
                    List<string> ids = new List<string>();
                    Topic cLQ076First = cLQ076[0];
                    // Unlike CLQ-057, this compares with the literal "Yes" using ordinal,
                    // case-sensitive string equality, so a response of "yes" does not start the
                    // scan check.
                    if (cLQ076First.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                        issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        // The bool result is not used; the call matters for what it adds to ids
                        // and to the two priority lists passed in.
                        if (Issue.HasIssue(ref issue, ad, sa, surveys, ovb, highPriorityIssues, lowPriorityIssues, ids))
                        {
                        }
                    }

                    // Writes CLQ-076 comparing the response with "Yes" and choosing between the
                    // correct and incorrect texts. The list flag is ids.Count > 0: if HasIssue
                    // added two entries, the count is 2, the flag is true, and those entries
                    // appear under the sentence about critical patches not applied within 30 days.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-076",
                        "Yes",
                        " Verified Correct",
                        " Verified Incorrect",
                        "Timely updates of critical security patches (within 30 days) were not applied on the following computers:",
                        ids, (ids.Count > 0),
                        "Network scans show evidence of patching and anti-virus compliance.", "", sectionNumber, ref subsectionCount);
                }

                //1.29 Out of date Patch Management
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-077", sectionNumber, ref subsectionCount, null, null);  //1.29 Out of date Patch Management

                //1.30 Out of date Anti-virus
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cLSurveyOrNull, "CLQ-034", sectionNumber, ref subsectionCount, null, null);  //1.30 Out of date Anti-virus

                // Called after the last topic and before saving, so the final table in the
                // document is followed by whatever this helper adds.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                // The only save on the normal path; if an earlier step throws, execution jumps to
                // the catch and this line is never reached.
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is printed and swallowed, so neither
                // GenerateSurveyResultsCLDocument nor the bytes wrapper tells the caller that
                // generation failed.
                Console.WriteLine(e.ToString());
            }

            //Return the culture to what it was before we started this report.
            Thread.CurrentThread.CurrentCulture = oldCultureInfo;
        }

        /// <summary>
        /// Writes the table of contents with its own counters starting at 1, listing the same topic
        /// IDs in the same order as the body of GenerateSurveyResultsCLDocument. Any topic added,
        /// removed or moved in the body needs the same change in both branches here, or the entries
        /// stop matching the headings.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, string reportName)
        {
            int sectionNumber = 1;
            int subsectionNumber = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Looked up again from the list rather than passed in, using the same title constant
            // as the body, so both see the same survey.
            Survey.Model.Survey cLSurveyOrNull = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // The classic layout writes each entry as its own line; the modern layout gathers
            // entries as key/value pairs and hands them to one helper at the end.
            if (OfficeWordAPIUtil.ReportModernizationEnabled == false)
            {
                //----------------------------------------
                //1. Cyber Risk Assessment Start
                //----------------------------------------

                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", sectionNumber, reportName)), reportName, sectionNumber.ToString() + " - ", doc);

                // Each call adds one line and advances subsectionNumber by ref, so the numbers
                // shown follow the same counting rule as the body's headings.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-019", sectionNumber, ref subsectionNumber);   //1.1 Contact information

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-125", sectionNumber, ref subsectionNumber);  //1.2 Portable computing devices, like laptops, must be encrypted.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-116", sectionNumber, ref subsectionNumber);  //1.2 Which data is encrypted while at rest in the IT environment or on backup media?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-118", sectionNumber, ref subsectionNumber);  //1.3 Cloud or externally managed email.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-002", sectionNumber, ref subsectionNumber);  //1.3 Discovery Scan Result.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-003", sectionNumber, ref subsectionNumber);   //1.4 Server Operating Systems.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-100", sectionNumber, ref subsectionNumber);   //1.5 Server Warranty.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-101", sectionNumber, ref subsectionNumber);   //1.6 Unsupported and unpatched software on network.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-141", sectionNumber, ref subsectionNumber);   //1.7 Unsupported or default passwords on networking devices.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-029", sectionNumber, ref subsectionNumber);   //1.8 Total number of computers.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-121", sectionNumber, ref subsectionNumber);   //1.9 Total number of workstation computers.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-018", sectionNumber, ref subsectionNumber);   //1.10 Users with administrator permissions.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-035", sectionNumber, ref subsectionNumber);   //1.11 Multi-factor authentication.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-123", sectionNumber, ref subsectionNumber);   //1.12 Employees expect that their computer activities will be logged and monitored.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-147", sectionNumber, ref subsectionNumber);  //1.14 Where is the Managed Health Information stored?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-144", sectionNumber, ref subsectionNumber);  //1.15 Are credit card payments handled by your network?
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-106", sectionNumber, ref subsectionNumber);  //1.16 SharePoint Patches
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-110", sectionNumber, ref subsectionNumber);  //1.17 Windows Server 2008 Endpoint Security Suite
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-107", sectionNumber, ref subsectionNumber);  //1.18 Windows Server 2012 Endpoint Security Suite
                // These two entries and CLQF-99155 below come from the fakeSurveyAlwaysYes field,
                // which holds the fixed topics only after GenerateSurveyResultsCLDocument has
                // rebuilt it.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99154", sectionNumber, ref subsectionNumber); //1.28 Testing and Audits.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99154b", sectionNumber, ref subsectionNumber); //1.28 Testing and Audits followup.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-039", sectionNumber, ref subsectionNumber);   //1.29 Log Management Tools.     
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-130", sectionNumber, ref subsectionNumber);  //1.30 Computers with Local Desired Configurations (Server).
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-132", sectionNumber, ref subsectionNumber);  //1.31 Computers with Local Desired Configurations (Workstations).
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-133", sectionNumber, ref subsectionNumber);  //1.32 Backups.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-137", sectionNumber, ref subsectionNumber);  //1.33 Electronic Message Archiving.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-084", sectionNumber, ref subsectionNumber);  //1.34 Proper Perimeter firewall installation.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-086", sectionNumber, ref subsectionNumber);  //1.35 Internal firewall not required
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-085", sectionNumber, ref subsectionNumber);  //1.36 Multiple exchange boxes are connected externally
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-087", sectionNumber, ref subsectionNumber);  //1.37 Firewall VPN endpoint (Site to Site) instead of client.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99155", sectionNumber, ref subsectionNumber);  //1.38 Network infrastructure.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-134", sectionNumber, ref subsectionNumber);  //1.39 Internal Firewall Configuration Report.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-088", sectionNumber, ref subsectionNumber);  //1.40 Router Configuration Report.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-089", sectionNumber, ref subsectionNumber);  //1.41 Switch Configuration Report.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-090", sectionNumber, ref subsectionNumber);  //1.42 WAP Configuration Report.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-091", sectionNumber, ref subsectionNumber);  //1.43 Device Username Attempts.
                // Only CLQ-057 is listed; its CLQ-057a follow-up is printed in the body without a
                // number and so has no entry here.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-057", sectionNumber, ref subsectionNumber);  //1.44 Core switch comfiguration report.
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-076", sectionNumber, ref subsectionNumber);  //1.45 Timely critical updates
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-077", sectionNumber, ref subsectionNumber);  //1.46 Patch Management
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cLSurveyOrNull, "CLQ-034", sectionNumber, ref subsectionNumber);  //1.47 Anti-virus
            }
            else
            {
                //--------------------------------
                //Compliant
                //--------------------------------
                List<KeyValuePair<string, string>> compliantCCCLSection = new List<KeyValuePair<string, string>>();
                // Each call appends to compliantCCCLSection and advances subsectionNumber by ref,
                // mirroring the classic branch entry for entry.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-019", sectionNumber, ref subsectionNumber);   //Contact Info
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-125", sectionNumber, ref subsectionNumber);  //Portable Computing Devices-Encryption
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-116", sectionNumber, ref subsectionNumber);  //Encryption for Business Data While at Rest
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-118", sectionNumber, ref subsectionNumber);  //Email cloud provider
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-002", sectionNumber, ref subsectionNumber);   //Discovery Scan Result
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-003", sectionNumber, ref subsectionNumber);   //Server operating systems
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-100", sectionNumber, ref subsectionNumber);   //Server warranty
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-101", sectionNumber, ref subsectionNumber);   //Unsupported and unpatched software
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-141", sectionNumber, ref subsectionNumber);   //Unsupported ot default passwords on networking devices
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-029", sectionNumber, ref subsectionNumber);   //Number of computers
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-121", sectionNumber, ref subsectionNumber);   //Number of workstation computers
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-018", sectionNumber, ref subsectionNumber);   //Users with administrator permissions
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-035", sectionNumber, ref subsectionNumber);   //Multi-factor authentication
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-123", sectionNumber, ref subsectionNumber);   //Hackers
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-147", sectionNumber, ref subsectionNumber);   //Managed HealthCare Info
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-144", sectionNumber, ref subsectionNumber);   //Credit Card Payments
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-106", sectionNumber, ref subsectionNumber);   //Sharepoint Version
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-110", sectionNumber, ref subsectionNumber);   //Windows Server 2008 Endpoints
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-107", sectionNumber, ref subsectionNumber);   //Windows Server 2012 Endpoints
                // CLQF-99154 and its follow-up CLQF-99154b take two consecutive numbers here,
                // matching the two numbered subsections the body writes for them.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, fakeSurveyAlwaysYes, "CLQF-99154", sectionNumber, ref subsectionNumber);  //Security Control Audits
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, fakeSurveyAlwaysYes, "CLQF-99154b", sectionNumber, ref subsectionNumber);  //Security Control Audits Followup
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-039", sectionNumber, ref subsectionNumber);   //Log Manager
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-130", sectionNumber, ref subsectionNumber);   //Desired Server Configs
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-132", sectionNumber, ref subsectionNumber);   //Desired Workstation Configs
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-133", sectionNumber, ref subsectionNumber);   //External backups
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-137", sectionNumber, ref subsectionNumber);   //External Email archiving   
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-084", sectionNumber, ref subsectionNumber);   //Perimeter firewall
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-086", sectionNumber, ref subsectionNumber);   //Multiple internal networks
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-085", sectionNumber, ref subsectionNumber);   //Multiple exchange boxes 
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-087", sectionNumber, ref subsectionNumber);   //Site to site VPN
                // Read from fakeSurveyAlwaysYes like the other CLQF entries, in the same place as
                // in the body, between the VPN question and the internal firewall report.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, fakeSurveyAlwaysYes, "CLQF-99155", sectionNumber, ref subsectionNumber);  //Network infrastructure
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-134", sectionNumber, ref subsectionNumber);   //internal firewall configuration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-088", sectionNumber, ref subsectionNumber);   //router configuration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-089", sectionNumber, ref subsectionNumber);   //switch configuration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-090", sectionNumber, ref subsectionNumber);   //wireless access point configuration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-091", sectionNumber, ref subsectionNumber);   //device username attempts
                // As in the classic branch, CLQ-057a has no entry of its own.
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-057", sectionNumber, ref subsectionNumber);   //Core switch configuration
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-076", sectionNumber, ref subsectionNumber);   //Timely Critical Updates
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-077", sectionNumber, ref subsectionNumber);   //Patch Management Verified
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(compliantCCCLSection, cLSurveyOrNull, "CLQ-034", sectionNumber, ref subsectionNumber);   //Anti-virus

                // Writes the section heading link and every collected entry at once, using the
                // same bookmark ID format as the classic branch.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", sectionNumber, reportName)), reportName, sectionNumber, doc, compliantCCCLSection, null);
            }
            // Makes section 1 of the body start on a fresh page after the table of contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Row callback used when the CLQ-002 sensitive-data table is written. For each row it
        /// returns text runs to show next to that row; an empty list means no verification text.
        /// Row text must match one of the strings below exactly, case included. Since it reads
        /// ScanData, Surveys and Ovb from properties, it gives meaningful results only after
        /// GenerateSurveyResultsCLDocument has stored them.
        /// </summary>
        public List<Run> SensitiveDataRowVerifier(Topic topic, bool isChecked, string rowText)
        {
            // Stays empty for checked credit card, healthcare and customer rows, for unchecked
            // attestation rows, and for any row text not listed below.
            List<Run> runList = new List<Run>();
            //A checked row means no issue was found or the data is attested; an unchecked row is verified against the file scan.
            if (rowText == "Credit Card Information")
            {
                // Only an unchecked row is compared with the file scan. Issue.HasIssue is called
                // with null for the SecurityAssessment argument, so this check relies on scan
                // data, surveys and the OpenVAS builder alone.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        // The leading run of five spaces indents the verdict from the row text.
                        // The same five-run pattern follows in every branch: indent, coloured
                        // verdict, sentence, report name, full stop.
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
                        // The report name is the only run in the sentence created with the last
                        // flag set to true, which sets it apart from the surrounding text.
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        // Reached when the scan reports no credit card numbers; the verdict is
                        // printed in green instead of red and the sentence is negated, while the
                        // report reference stays the same.
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Healthcare Information")
            {
                // Same flow as the credit card row, using the healthcare issue type; a checked row
                // returns no runs.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
                    // When HasIssue returns true the row gets a red "Not Verified"; when it
                    // returns false the row gets a green "Verified". Nothing else about the issue
                    // object is used.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
            {
                // The text compared must match the table row exactly, including the parentheses
                // and the list of examples; any difference sends the row to the empty result.
                if (!isChecked)
                {
                    CyberInsuranceIssueDetail issue = new CyberInsuranceIssueDetail();
                    issue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
                    // Uses the personal data issue type; apart from that and the wording, this
                    // branch works like the two before it.
                    if (Issue.HasIssue(ref issue, ScanData, null, Surveys, Ovb))
                    {
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                    else
                    {
                        runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
                        runList.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
                        runList.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
                        runList.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
                    }
                }
            }
            else if (rowText == "Money/Securities Information" ||
                rowText == "Intellectual Property Assets" ||
                rowText == "Employee/HR Information" ||
                rowText == "Trade Secrets")
            {
                // An unchecked row in this group returns an empty list, so no verdict is shown for
                // it.
                if (isChecked)
                {
                    runList.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
                    runList.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
                }
            }
            // The list returned holds either five runs for a verified or not verified row, two
            // runs for an attested row, or none.
            return runList;
        }
    }
}
