/*
 * Builds a Word report that checks a fixed set of cyber-liability questionnaire answers and writes
 * it to a stream, or to a byte array through the wrapper method. GenerateSurveyResultsCLDocument
 * sets up margins, styles, headers and a cover page. If General reports missing input data, it
 * saves only an error message. Otherwise it writes the table of contents and then one heading per
 * topic ID. TableOfContents and the body each number topics from their own counter starting at 1,
 * so both must list the same IDs in the same order for the links and numbers to line up.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Ionic.Zip;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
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
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using static global::NetworkAssessment.Issue;
using Issue = global::NetworkAssessment.Issue;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports {
    public class ResponseVerificationBCS {
        /// <summary>
        /// Exceptions inside generation are caught and only printed. If one occurs before the
        /// document is saved, the MemoryStream stays empty and this returns a zero-length array
        /// instead of throwing.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            MemoryStream outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            return outStream.ToArray();
        }

        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, SQLite.Data.AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb) {
            IReportStyle style = reportStyle;
            // The thread culture is captured so it can be put back after the try block.
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            try {
                OfficeWordAPIUtil offiUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();
                // Margins come from a shared static on OfficeWordAPIUtil, so every section built
                // here uses the same page margins.
                PageMargins persPageMargins1 = OfficeWordAPIUtil.Margins;
                Section section1 = new Section {
                    PageMargins = persPageMargins1
                };
                doc.Body.Section = section1;
                // This style set supplies named styles such as "Heading 1", which TableOfContents
                // passes by name when it writes its title.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                OfficeWordAPIUtil.CreateListStyle(doc);

                String RISKASSESSMENT_MAIN_HEADER_TEXT = "Cyber Risk Assessment";

                // This gives "CYBER RISK ASSESSMENT", used as the page name in headers; the
                // mixed-case text is kept for ReportName below.
                String PAGE_NAME_FOR_HEADER = RISKASSESSMENT_MAIN_HEADER_TEXT.ToUpper();
                String reportName = SurveyResults.GetReportName("BCS Application Response Verification");

                /* Setup Document Style and Page Format */
                /* Create Headers and footers */

                // Headers and Footers vary based on if using the modern style or not

                style.HeaderPadding = 81;
                style.SetHeadersAndFooters(doc, reportName, PAGE_NAME_FOR_HEADER);
                // This is set before AddCoverTable runs below. It holds two entries: the main
                // header text first, then the report name.
                style.ReportName = new List<String>() { RISKASSESSMENT_MAIN_HEADER_TEXT, reportName };

                doc.Body.Section.PageSize = style.GetPortraitPageSize();

                //=====  BEGIN COVER PAGE SECTION ============
                style.AddCoverTable(doc);
                // The page break keeps the cover table alone on the first page.
                OfficeWordAPIUtil.AddPageBreak(doc);

                //========================================================================
                //=====  BEGIN MISSING DATA CHECK FOR MISSING SURVEY/AD/SA/OVB DATA ======
                //========================================================================

                // Data that you expect to be included in more than one survey

                //$BEGIN CyberInsurance.CheckMissingData.ServerResponseVerification

				string dataCheckErrorMessage = General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);

                // A non-empty message means some required input is missing. The saved document
                // then holds only the cover page and this centred red paragraph, with no table of
                // contents and no topics.
                if (dataCheckErrorMessage.Length > 0) {
                    OfficeWordAPIUtil.AddParagraphRed(doc, dataCheckErrorMessage, HorizontalAlignmentType.Center, false);
                    doc.Save(outStream);
                    return;
                }

                //$END CyberInsurance.CheckMissingData.ServerResponseVerification

                //Add detection of common issues to end Recommendations Section
                List<IssueDetail> issueDetailList = new List<IssueDetail>();
                // These lists are handed to HasIssue for the CLQ-059 check and are not read again
                // in this method.
                List<IssueDetail> cyberIssueDetailList = new List<IssueDetail>();

                // The table of contents is written before any topic heading, so it appears right
                // after the cover page.
                this.TableOfContents(doc, surveys, reportName);

                //CyberLiability Questions Worksheet
                Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey antivirusVerificationSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // categoryCount stays 1 for the whole report. topicCount is passed by ref to each
                // output call so the next topic gets the following number.
                int categoryCount = 1;
                int topicCount = 1;

                
                // This heading text is "1 - " plus the report name. TableOfContents builds its
                // link from the same string through GetBookmarkId, so the two formats must stay
                // identical.
                SurveyResults.AddCategoryStringH1AndBookmark(doc, string .Format("{0} - {1}",categoryCount, reportName));

                // The topic order here must match the order of the calls in TableOfContents.
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-131", categoryCount, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-132", categoryCount, ref topicCount);
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-046", categoryCount, ref topicCount);
                //AX1-## Have you updated and verified anti-virus is running on all computers >> CLQ-059
                //$BEGIN CyberInsurance.AntivirusUpToDateOnAllComputers

                List<Topic> antivirusUpToDateOnAllComputersTopic = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-059");
                // If the survey has no CLQ-059 topic or follow-up topic, nothing is written for it
                // and topicCount is not advanced.
                if (antivirusUpToDateOnAllComputersTopic.Count > 0) {
                    List<String> computersWithMissingAntiVirusList = new List<String>();
                    // Only the first matching topic is used.
                    Topic fuAntivirusUpToDate = (Topic)antivirusUpToDateOnAllComputersTopic[0];

                    // The comparison is exact and case-sensitive. Any answer other than "Yes"
                    // skips verification, which leaves the computer list empty.
                    if (fuAntivirusUpToDate.Response.Equals("Yes")) {
                        CyberInsuranceIssueDetail antivirusNotUpToDateCyberInsuranceIssueDetail = new CyberInsuranceIssueDetail();
                        antivirusNotUpToDateCyberInsuranceIssueDetail.IssueType = CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;

                        // HasIssue comes from the static import of Issue. It receives the computer
                        // list that the call below treats as the machines where verification
                        // failed; its boolean result is not acted on.
                        if (HasIssue(ref antivirusNotUpToDateCyberInsuranceIssueDetail, ad, sa, surveys, ovb, issueDetailList, cyberIssueDetailList, computersWithMissingAntiVirusList)) {
                   //        Do nothing. Used to do something. Now do nothing. 
                        }
                    }

                    // The flag passed here is true exactly when the list is non-empty. For
                    // example, a "Yes" answer with two listed computers gives Count 2 and so true,
                    // while a "No" answer leaves Count 0 and so false.
                    CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-059", "Yes",
                        " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:",
                        computersWithMissingAntiVirusList, computersWithMissingAntiVirusList.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", categoryCount, ref topicCount);
                }
                //$END CyberInsurance.AntivirusUpToDateOnAllComputers
                //CLQ-136 Are the organization's workstations and servers configured to receive regular security updates from an update service like WSUS or from their management RMM solution?
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-136", categoryCount, ref topicCount);

                //CLQ-144 Are the 'Windows Update' services enabled on the organization's Servers - Workstation computers?
                SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc,  cyberLiabilitySurvey, "CLQ-144", categoryCount, ref topicCount);


                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Saving is the last step. Anything added after this point would not reach
                // outStream.
                doc.Save(outStream);
            } catch (Exception e) {
                // The exception is printed to the console and not rethrown, so callers cannot tell
                // a failed report from a finished one.
                Console.WriteLine(e.ToString());
            }

            Thread.CurrentThread.CurrentCulture = currentCulture;
        }

        /// <summary>
        /// Builds its own counters starting at 1, separate from the body's. Each topic line gets
        /// the same number as the matching body heading only while both use the same ID order.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, String reportName) {
            int categoryCount = 1;
            int topicCount = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
            // The link target is built from the same "1 - <reportName>" string that the body
            // bookmarks, so it points at the category heading.
            OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", categoryCount, reportName)), reportName, categoryCount + " - ", doc);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc,  cyberLiabilitySurvey, "CLQ-131", categoryCount, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc,  cyberLiabilitySurvey, "CLQ-132", categoryCount, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc,  cyberLiabilitySurvey, "CLQ-046", categoryCount, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc,  cyberLiabilitySurvey, "CLQ-059", categoryCount, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilitySurvey, "CLQ-136", categoryCount, ref topicCount);
            SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc,  cyberLiabilitySurvey, "CLQ-144", categoryCount, ref topicCount);

            // The page break makes the first category heading start on a fresh page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
