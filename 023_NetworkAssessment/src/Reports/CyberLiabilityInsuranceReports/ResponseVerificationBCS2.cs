/*
 * Builds the Word report that checks cyber-liability questionnaire answers, using the
 * ReportModernUtil styles, header setup and topic writers, and returns it through a stream or a
 * byte array. The generator sets up the page and cover, then stops early with a red message if
 * General reports missing survey or assessment data. Otherwise it writes the table of contents and
 * then one heading per fixed topic ID. TableOfContents checks the static
 * OfficeWordAPIUtil.ReportModernizationEnabled flag to choose between a grouped, modern-style
 * contents entry and one line per topic. The body's topic writers do not check that flag.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Openvas;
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
using System.Globalization;
using System.IO;
using System.Threading;
using static global::NetworkAssessment.Issue;
using Issue = global::NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports {
    public class ResponseVerificationBCS2 {
        /// <summary>
        /// Because generation swallows its exceptions, a failure before saving leaves the stream
        /// empty, and this returns a zero-length array.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            return outStream.ToArray();
        }

        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            IReportStyle style = reportStyle;
            // The culture is saved here and assigned back after the try block.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            try {
                OfficeWordAPIUtil offiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                PageMargins persPageMargins1 = OfficeWordAPIUtil.Margins;
                Section section1 = new Section {
                    PageMargins = persPageMargins1
                };
                doc.Body.Section = section1;
                // The style definitions come from ReportModernUtil. "Heading 1", used by
                // TableOfContents, is looked up by name in this set.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization(); 
                OfficeWordAPIUtil.CreateListStyle(doc);

                String RISKASSESSMENT_MAIN_HEADER_TEXT = "Cyber Risk Assessment";

                // Upper-casing gives "CYBER RISK ASSESSMENT" for the page header.
                String PAGE_NAME_FOR_HEADER = RISKASSESSMENT_MAIN_HEADER_TEXT.ToUpper();
                String reportName = SurveyResults.GetReportName("BCS Application Response Verification");

                /* Setup Document Style and Page Format */
                /* Create Headers and footers */

                // Headers and Footers vary based on if using the modern style or not

                style.HeaderPadding = 81;
                // The modern header setup receives the style and theme directly, plus an empty
                // final string.
                style.SetHeadersAndFootersReportModernization(doc, reportName, PAGE_NAME_FOR_HEADER, style, theme, "");
                // This is set before AddCoverTable runs: the main header text first, then the
                // report name.
                style.ReportName = new List<String>() { RISKASSESSMENT_MAIN_HEADER_TEXT, reportName };

                doc.Body.Section.PageSize = style.GetPortraitPageSize();

                //=====  BEGIN COVER PAGE SECTION ============
                style.AddCoverTable(doc);
                // The break keeps the cover table alone on its page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                //========================================================================
                //=====  BEGIN MISSING DATA CHECK FOR MISSING SURVEY/AD/SA/OVB DATA ======
                //========================================================================

                // Data that you expect to be included in more than one survey

                //$BEGIN CyberInsurance.CheckMissingData.ServerResponseVerification

				string dataCheckErrorMessage = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                // Any non-empty message ends the run. The saved document then has only the cover
                // page and this red centred paragraph.
                if (dataCheckErrorMessage.Length > 0) {
                    OfficeWordAPIUtil.AddParagraphRed(doc, dataCheckErrorMessage, HorizontalAlignmentType.Center, false);
                    doc.Save(outStream);
                    return;
                }

                //$END CyberInsurance.CheckMissingData.ServerResponseVerification

                //Add detection of common issues to end Recommendations Section
                List<IssueDetail> issueDetailList = new List<IssueDetail>();
                // Both lists only collect results from HasIssue for CLQ-059 and are not read again
                // here.
                List<IssueDetail> cyberIssueDetailList = new List<IssueDetail>();

                // The contents section is written before any topic heading, so it follows the
                // cover page directly.
                this.TableOfContents(doc, surveys, reportName);

                //CyberLiability Questions Worksheet
                Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey antivirusVerificationSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // categoryCount stays 1. topicCount is passed by ref through each topic writer so
                // the numbers run in call order.
                int categoryCount = 1;
                int topicCount = 1;


                // The "1 - <reportName>" text here must match the string TableOfContents passes to
                // GetBookmarkId in both of its branches.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", categoryCount, reportName));

                // These modern writers run whatever ReportModernizationEnabled says, while
                // TableOfContents changes its layout on that flag.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-131", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-132", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-046", categoryCount, ref topicCount);
                //AX1-## Have you updated and verified anti-virus is running on all computers >> CLQ-059
                //$BEGIN CyberInsurance.AntivirusUpToDateOnAllComputers

                List<Topic> antivirusUpToDateOnAllComputersTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-059");
                // If the survey has no CLQ-059 topic or follow-up, the block writes nothing and
                // topicCount does not advance.
                if (antivirusUpToDateOnAllComputersTopic.Count > 0) {
                    List<String> computersWithMissingAntiVirusList = new List<String>();
                    Topic fuAntivirusUpToDate = (Topic)antivirusUpToDateOnAllComputersTopic[0];

                    // The check is exact and case-sensitive. For any other answer, HasIssue is
                    // skipped and the list stays empty.
                    if (fuAntivirusUpToDate.Response.Equals("Yes")) {
                        CyberInsuranceIssueDetail antivirusNotUpToDateCyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        antivirusNotUpToDateCyberInsuranceIssueDetail.IssueType = CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;

                        // HasIssue comes from the static import of Issue. It is given the computer
                        // list that the writer below reports as unverified machines.
                        if (HasIssue(ref antivirusNotUpToDateCyberInsuranceIssueDetail, ad, sa, surveys, ovb, issueDetailList, cyberIssueDetailList, computersWithMissingAntiVirusList)) {
                            //        Do nothing. Used to do something. Now do nothing. 
                        }
                    }


                    // The boolean argument is true exactly when the list is non-empty. For
                    // example, three names give Count 3 and true, while a "No" answer gives Count
                    // 0 and false.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-059", "Yes",
                        " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:",
                        computersWithMissingAntiVirusList, computersWithMissingAntiVirusList.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", categoryCount, ref topicCount);
                }
                //$END CyberInsurance.AntivirusUpToDateOnAllComputers
                //CLQ-136 Are the organization's workstations and servers configured to receive regular security updates from an update service like WSUS or from their management RMM solution?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-136", categoryCount, ref topicCount);

                //CLQ-144 Are the 'Windows Update' services enabled on the organization's Servers - Workstation computers?
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilitySurvey, "CLQ-144", categoryCount, ref topicCount);


                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Saving is the last step on the success path.
                doc.Save(outStream);
            } catch (Exception e) {
                // The exception is only printed, so the caller sees no error and receives whatever
                // the stream holds.
                Console.WriteLine(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Uses its own counters starting at 1. Both branches must visit the topic IDs in the same
        /// order as the body for the numbering to match.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, String reportName) {
            int categoryCount = 1;
            int topicCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // This static flag is read at call time and decides which of the two contents layouts
            // is written.
            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
                // In the modern layout, the per-topic entries are gathered into this list first
                // rather than written straight to the document.
                List<KeyValuePair<string, string>> subsectionKeyValueList = new List<KeyValuePair<string, string>>();
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-131", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-132", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-046", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-059", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-136", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(subsectionKeyValueList, cyberLiabilitySurvey, "CLQ-144", categoryCount, ref topicCount);
                // The category link is written only after all six entries are gathered, because it
                // takes the whole list in the same call.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", categoryCount, reportName)), reportName, categoryCount, doc, subsectionKeyValueList);
            } else {
                // In the classic layout, the category link comes first, and each topic line is
                // written to the document right after it.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", categoryCount, reportName)), reportName, categoryCount + " - ", doc);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-131", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-132", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-046", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-059", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-136", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-144", categoryCount, ref topicCount);
            }

            // The break makes the body start on a new page after the contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
