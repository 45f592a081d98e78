using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fonts;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading;
using Color = System.Drawing.Color;
using Column = Independentsoft.Office.Word.Tables.Column;
using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using ListItemType = Independentsoft.Office.Word.ListItemType;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using WordDocument = Independentsoft.Office.Word.WordDocument;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    /// <summary>
    /// Produces the response verification report in one call to GenerateSurveyResultsCLDocument,
    /// which also refreshes the instance field that TableOfContents reads. Because of that shared
    /// field, one instance should not build two reports at the same time.
    /// </summary>
    public class ResponseVerificationCNA2
    {
        /// <summary>
        /// Holds a one-category survey whose only topic, CLQF-99158, is given its first choice as
        /// the response. GenerateSurveyResultsCLDocument rebuilds it on every call before building
        /// the table of contents. If TableOfContents is called on its own first, it sees this
        /// initial empty survey, which has no topics to list.
        /// </summary>
        private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

        /// <summary>
        /// Runs the stream-based generator against an in-memory stream and returns its bytes.
        /// Exceptions during generation are caught and logged inside the generator, so this method
        /// can return an empty or partly written array instead of throwing.
        /// </summary>
        public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys,
                    AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            // MemoryStream.ToArray copies the whole buffer whatever the stream's position, so the
            // stream does not need rewinding after Save.
            var outStream = new MemoryStream();
            GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
            return outStream.ToArray();
        }

        public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys,
            AssessmentData ad, SecurityAssessment sa, OpenVasBuilder ovb)
        {
            IReportStyle style = reportStyle;
            // Captured so the thread culture can be set back by the assignment after the try/catch
            // block.
            CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                OfficeWordAPIUtil Util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
                WordDocument wordDoc = new WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                // The body has one section, and the margins, headers, footers and page size set
                // further down all apply to that section.
                Section bodySection = new Section { PageMargins = margins };
                wordDoc.Body.Section = bodySection;

                // Style definitions and the list style must exist before any paragraph, heading or
                // list refers to them by name.
                wordDoc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(wordDoc);

                // The upper-cased title becomes the footer text. The report name, built from the
                // fixed CNA label, is used for the header, the level-1 heading and the table of
                // contents bookmark.
                string reportTitle = "Cyber Risk Assessment";
                string reportFooter = reportTitle.ToUpper();
                string reportName = SurveyResults.GetReportName("CNA Application Response Verification");

                // HeaderPadding is set before SetHeadersAndFootersReportModernization runs, so the
                // headers it creates can use the value. ReportName is filled afterwards, for the
                // cover table added next.
                style.HeaderPadding = 81;
                style.SetHeadersAndFootersReportModernization(wordDoc, reportName, reportFooter, style, theme, "");
                style.ReportName = new List<string> { reportTitle, reportName };
                wordDoc.Body.Section.PageSize = style.GetPortraitPageSize();
                style.AddCoverTable(wordDoc);
                OfficeWordAPIUtil.AddPageBreak(wordDoc);

                // A non-empty message means at least one of the surveys, assessment data, security
                // assessment or scan builder is unusable. The document is then saved with only the
                // cover page and this centred red message, and none of the sections below are
                // built.
                string missingDataMessage = global::NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
                if (missingDataMessage.Length > 0)
                {
                    OfficeWordAPIUtil.AddParagraphRed(wordDoc, missingDataMessage, HorizontalAlignmentType.Center, false, false, false);
                    wordDoc.Save(outStream);
                    return;
                }

                // These lists gather issues across every HasIssue call below and are then passed
                // to the CLQ-009 helper, so their contents build up through the method.
                List<IssueDetail> issuesFound = new List<IssueDetail>();
                List<IssueDetail> hasRecommendedIssuesFound = new List<IssueDetail>();

                //Pretend we have a Security Assessment survey to create the pretend "always yes" topic
                fakeSurveyAlwaysYes = new Survey.Model.Survey();
                var fakeCategory = new Survey.Model.Category();
                fakeSurveyAlwaysYes.Categories.Add(fakeCategory);
                Survey.Model.Topic cybertopic69 = SurveyHelper.AddYesNoTopic(fakeCategory, "Weekly Security Patch Check", "CLQF-99158", "Do you check for security patches of your systems at least weekly?", new List<string> { });
                // Sets the response to the label of the first choice made by AddYesNoTopic, so
                // this topic always shows the same answer whatever the real surveys contain.
                cybertopic69.Response = cybertopic69.Choices[0].Label;

                //TOC
                TableOfContents(wordDoc, surveys, reportName);

                // Both lookups take the first survey with the given title. The antivirus
                // verification worksheet is looked up but not read again in this method.
                Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
                Survey.Model.Survey antiVirusVerification = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);

                // SubsectionCounter stays 1 for the whole report, so every topic heading falls
                // under section 1. TablesAndGraphsCount is passed by ref, and each helper may
                // advance it to number its own tables.
                int SubsectionCounter = 1;
                int TablesAndGraphsCount = 1;

                // The heading text "1 - " followed by the report name must match the string that
                // TableOfContents turns into a bookmark ID, or the link will not reach this
                // heading.
                SurveyResults.AddCategoryStringH1AndBookmark(wordDoc, $"{SubsectionCounter} - {reportName}");

                //Antivirus Verification Worksheet
                //The antivirus status was not verified
                List<Survey.Model.Topic> cyb058Answers = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-058");
                // Each topic block below runs only when the topic exists in the worksheet, as a
                // main topic or a follow-up, and only the first match is used.
                if (cyb058Answers.Count > 0)
                {
                    List<string> assetsWithVerifiedIncorrectUpdatedAV = new List<string>();
                    Survey.Model.Topic topicCyb058 = cyb058Answers[0];
                    // The comparison is exact and case-sensitive. Any response other than "Yes",
                    // such as "yes" or "No", skips the issue check, leaving the asset list empty
                    // and its count at zero.
                    if (topicCyb058.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberIssueVerifiedIncorrect = new CyberInsuranceIssueDetail();
                        cyberIssueVerifiedIncorrect.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
                        // HasIssue fills assetsWithVerifiedIncorrectUpdatedAV with the assets that
                        // fail the antivirus check. It also adds to the shared issue lists, and
                        // the cyberIssue object is passed by ref.
                        Issue.HasIssue(ref cyberIssueVerifiedIncorrect, ad, sa, surveys, ovb, issuesFound, hasRecommendedIssuesFound, assetsWithVerifiedIncorrectUpdatedAV, null, null, false);
                    }

                    // The asset list and whether it has any entries are passed together with both
                    // result suffixes, the heading for the failing computers and the text for a
                    // clean result. An empty list therefore comes with false as the flag.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-058", "Yes", " Verified Correct", " Verified Incorrect",
                                               "Anti-virus was not verified as in place and up-to-date on the following computers:", assetsWithVerifiedIncorrectUpdatedAV, assetsWithVerifiedIncorrectUpdatedAV.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", SubsectionCounter, ref TablesAndGraphsCount, null, false);
                }

                //Weekly security patch check
                List<Survey.Model.Topic> cyb058FakePretend = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99158");
                if (cyb058FakePretend.Count > 0)
                {
                    // Only the correct-case text is given. The incorrect-case text and the asset
                    // list are empty, and the flag is false, so this topic has no failing state.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumberReportModernization(wordDoc, fakeSurveyAlwaysYes, "CLQF-99158", " Verified Correct", "", "As part of our security management program, weekly scans looking for missing critical patches are performed.", ""
                                              , new List<string> { }, false, "", "", SubsectionCounter, ref TablesAndGraphsCount, null, false, "", false);
                }

                //Critical patches not installed within 30 days
                List<Survey.Model.Topic> cyb062Answers = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-062");
                if (cyb062Answers.Count > 0)
                {
                    List<string> assetsWithVefifiedCriticalPatchesNotInstalled = new List<string>();
                    Survey.Model.Topic topicCyb062 = cyb062Answers[0];
                    // CLQ-062 and CLQ-076 both use the VerifiedIncorrectTimelyPatches issue type,
                    // so on the same data both lists are filled by the same check.
                    if (topicCyb062.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberIssueVerifiedIncorrect = new CyberInsuranceIssueDetail();
                        cyberIssueVerifiedIncorrect.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        Issue.HasIssue(ref cyberIssueVerifiedIncorrect, ad, sa, surveys, ovb, issuesFound, hasRecommendedIssuesFound, assetsWithVefifiedCriticalPatchesNotInstalled, null, null, false);
                    }

                    // Unlike CLQ-058, this call passes an empty string for the correct-case text
                    // and names the full detail report as its source.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-062", "Yes", " Verified Correct", " Verified Incorrect",
                                               "The following systems have critical patches that have not been installed within 30 days:", assetsWithVefifiedCriticalPatchesNotInstalled, assetsWithVefifiedCriticalPatchesNotInstalled.Count > 0, "", "Cyber Risk Assessment - Full Detail Report", SubsectionCounter, ref TablesAndGraphsCount, null, false);
                }

                //Timely security patches
                List<Survey.Model.Topic> cyb076Answers = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-076");
                if (cyb076Answers.Count > 0)
                {
                    List<string> assetsWithUntimelyPatches = new List<string>();
                    Survey.Model.Topic topicCyb076 = cyb076Answers[0];
                    if (topicCyb076.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberIssueVerifiedIncorrect = new CyberInsuranceIssueDetail();
                        cyberIssueVerifiedIncorrect.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
                        Issue.HasIssue(ref cyberIssueVerifiedIncorrect, ad, sa, surveys, ovb, issuesFound, hasRecommendedIssuesFound, assetsWithUntimelyPatches, null, null, false);
                    }

                    // An empty list is passed for display, so no systems are listed under this
                    // topic. The filled list is used only through its count, to choose the flag.
                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-076", "Yes", " Verified Correct", " Verified Incorrect",
                                               "Timely updates of critical security patches (within 30 days) were not applied to all systems.", new List<string> { }, assetsWithUntimelyPatches.Count > 0, "Network scans show evidence of patching and anti-virus compliance.", "", SubsectionCounter, ref TablesAndGraphsCount, null, false);
                }

                //Default passwords has been changed on all public facing systems
                List<Survey.Model.Topic> cyb075Answers = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-075");
                if (cyb075Answers.Count > 0)
                {
                    List<string> assetsWithDefaultPasswordsVerifiedIncorrectAV = new List<string>();
                    Survey.Model.Topic topicCyb075 = cyb075Answers[0];
                    if (topicCyb075.Response.Equals("Yes"))
                    {
                        CyberInsuranceIssueDetail cyberIssueVerifiedIncorrect = new CyberInsuranceIssueDetail();
                        cyberIssueVerifiedIncorrect.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDefaultSettingsChange;
                        // The list is filled with keys made of the hostname, a space, a backslash,
                        // a space and the IP address. The filter below builds its keys the same
                        // way to match them.
                        Issue.HasIssue(ref cyberIssueVerifiedIncorrect, ad, sa, surveys, ovb, issuesFound, hasRecommendedIssuesFound, assetsWithDefaultPasswordsVerifiedIncorrectAV, null, null, false);
                    }

                    ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-075", "Yes", " Verified Correct", " Verified Incorrect",
                                               "Systems were found to be using default passwords.", new List<string> { }, assetsWithDefaultPasswordsVerifiedIncorrectAV.Count > 0, "An automated check for default passwords was performed and no issues were detected.", "", SubsectionCounter, ref TablesAndGraphsCount, null, false);

                    // The failed-login table is added only when the check above found at least one
                    // asset.
                    if (assetsWithDefaultPasswordsVerifiedIncorrectAV.Count > 0)
                    {
                        // Each scan record has an id, an IP and a hostname. Its test details are
                        // loaded separately from the defaultPwdTests table using that id.
                        List<SqlScanRecord> records = ad.GetDefaultPwdTestsIpAndHostnameOnly();
                        List<SqlScanRecord> recordsFiltered = new List<SqlScanRecord>();

                        foreach (var record in records)
                        {
                            DataTable dataTable = new DataTable();
                            // Only the first row of the result is read. A record with no matching
                            // row makes Rows[0] throw, which the outer catch swallows, and then no
                            // document is saved.
                            ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + record.id.ToString(), ref dataTable);
                            DataRow row = dataTable.Rows[0];

                            string result = SqliteHelper.GetStringFromDataRow(row, "result");
                            string protocol = SqliteHelper.GetStringFromDataRow(row, "protocol");
                            string user = SqliteHelper.GetStringFromDataRow(row, "user");
                            string pwd = SqliteHelper.GetStringFromDataRow(row, "pwd");
                            // ToLower makes the check case-insensitive, so "FAILED" and "Failed"
                            // both count as a failed login.
                            if (result.ToLower() == "failed")
                            {
                                string ip = record.Ip;
                                string hostname = record.hostname;
                                if (hostname.Contains("\0\0"))
                                    hostname = string.Empty;
                                string vendorAndIp = hostname + " \\ " + ip;
                                // A record is kept only if its key is in the list from the issue
                                // check. The table therefore shows just the failed logins that the
                                // check reported, and each match adds its record once.
                                if (assetsWithDefaultPasswordsVerifiedIncorrectAV.Contains(vendorAndIp))
                                {
                                    recordsFiltered.Add(record);
                                }
                            }
                        }
                        // The legacy layout hands the filtered records to the shared table
                        // builder, with a local counter starting at zero. The modern layout builds
                        // the four-column table here.
                        if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            int tableCount = 0;
                            Section2_1.AddDefaultPwdTestTable(wordDoc, ad, recordsFiltered, "", ref tableCount);
                        }
                        else
                        {
                            //"IP Address" "System Component Name" 'Details' 'Login with Vendor Defaults Passed/Failed'
                            Table defaultTestIPTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                            // Each of the four columns gets 25, splitting the width evenly between
                            // IP address, system name, details and the pass/fail result.
                            int[] tableCellWidths = new int[4] { 25, 25, 25, 25 };
                            // Header and cell strings are looked up under this table key by string
                            // ID. The third argument is the default text.
                            string tableKey = "Section2_1";

                            Cell ipCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(tableKey, "S7", "IP Address"), HorizontalAlignmentType.Center, false, false, false, tableCellWidths[0], "center");
                            Cell systemCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(tableKey, "S8", "System Component Name"), HorizontalAlignmentType.Center, false, false, false, tableCellWidths[1], "center");
                            Cell detailsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(tableKey, "S9", "Details"), HorizontalAlignmentType.Center, false, false, false, tableCellWidths[2], "center");
                            Cell passCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(tableKey, "S10", "Login with Vendor Defaults Passed/Failed"), HorizontalAlignmentType.Center, false, false, false, tableCellWidths[3], "center");

                            Row dtableHeaderRow = new Row();
                            dtableHeaderRow.Add(ipCell);
                            dtableHeaderRow.Add(systemCell);
                            dtableHeaderRow.Add(detailsCell);
                            dtableHeaderRow.Add(passCell);
                            ReportModernUtil.AddHeaderRowToTableReportModernization(defaultTestIPTable, dtableHeaderRow, 0, OfficeWordAPIUtil.ReportModernizationTableType,
                                                    true, false, null, -1, -1, false);

                            foreach (var record in recordsFiltered)
                            {
                                DataTable dataTable = new DataTable();
                                // The details are queried a second time for each kept record. The
                                // empty-row behaviour is the same as in the filter loop.
                                ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + record.id.ToString(), ref dataTable);
                                DataRow row = dataTable.Rows[0];

                                string result = SqliteHelper.GetStringFromDataRow(row, "result");
                                string protocol = SqliteHelper.GetStringFromDataRow(row, "protocol");
                                string user = SqliteHelper.GetStringFromDataRow(row, "user");
                                string pwd = SqliteHelper.GetStringFromDataRow(row, "pwd");

                                Paragraph ipcolP = OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Center, false, false, false);
                                Paragraph hostcolP = OfficeWordAPIUtil.CreateParagraph(record.hostname, HorizontalAlignmentType.Center, false, false, false);
                                // Starts empty, so a row with no protocol, user or password still
                                // has a details cell, just a blank one.
                                Paragraph passwordcolP = new Paragraph();
                                Paragraph passOrFailP = new Paragraph();

                                if (result.ToLower() == "failed")
                                {
                                    // The details cell shows the upper-cased protocol after the
                                    // "Protocol: " label, for example "Protocol: SSH" for "ssh",
                                    // and only when a protocol is recorded.
                                    if (protocol != "")
                                    {
                                        passwordcolP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(tableKey, "S11", "Protocol: ") + protocol.ToUpper(), HorizontalAlignmentType.Center, false, false, false);
                                    }
                                    passOrFailP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(tableKey, "S12", "Failed"), HorizontalAlignmentType.Center, false, false, false);
                                    // Failed results are shown in red. Passed results keep the
                                    // default text colour.
                                    OfficeWordAPIUtil.SetParagraphTextColor(passOrFailP, "red");
                                }
                                else
                                {
                                    passOrFailP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(tableKey, "S13", "Passed"), HorizontalAlignmentType.Center, false, false, false);
                                }

                                Cell dipcol = OfficeWordAPIUtil.CreateCell(ipcolP, tableCellWidths[0]);
                                Cell dsystemcol = OfficeWordAPIUtil.CreateCell(hostcolP, tableCellWidths[1]);
                                Cell ddetailscol = OfficeWordAPIUtil.CreateCell(passwordcolP, tableCellWidths[2]);
                                Cell dpasscol = OfficeWordAPIUtil.CreateCell(passOrFailP, tableCellWidths[3]);

                                // User and password lines are added under the protocol line in the
                                // same cell, and each is skipped when its field is empty.
                                if (result.ToLower() == "failed")
                                {
                                    if (user != "")
                                    {
                                        ddetailscol.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(tableKey, "S14", "User: ") + user, HorizontalAlignmentType.Center, false, false, false));
                                    }

                                    if (pwd != "")
                                    {
                                        ddetailscol.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(tableKey, "S15", "Pwd: ") + pwd, HorizontalAlignmentType.Center, false, false, false));
                                    }
                                }

                                Row dtableRow = new Row();
                                dtableRow.Add(dipcol);
                                dtableRow.Add(dsystemcol);
                                dtableRow.Add(ddetailscol);
                                dtableRow.Add(dpasscol);

                                ReportModernUtil.AddRowToTableReportModernization(defaultTestIPTable, dtableRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
                            }

                            // The table is added to the body only after all its rows are built,
                            // then followed by one empty paragraph. The two empty paragraphs after
                            // this branch are added in both layouts.
                            wordDoc.Body.Add(defaultTestIPTable);
                            OfficeWordAPIUtil.AddEmptyParagraph(wordDoc, 1);
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(wordDoc, 2);
                    }
                }

                // Each of these calls writes one worksheet topic under subsection 1, in the order
                // shown. The table of contents lists them in the same order, so keep the two
                // sequences alike when adding or moving a topic.
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-065", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-069", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                //point out in the report where the issues are if answer is bad
                ReportModernUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumberReportModernization(wordDoc, surveys, ad, sa, ovb, issuesFound, hasRecommendedIssuesFound, cyberLiabilityWorksheet, "CLQ-009", "Yes", "You indicate that you know what sensitive or private information you have in your custody but did not list the nature or location of the data. Please see the ", "Cyber Liability Questionnaire"
                                            , Issue.CyberInsuranceIssueType.MissingNatureOfSensitiveInformation, SubsectionCounter, ref TablesAndGraphsCount);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-092", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-112", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-141", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-021", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-093", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-099", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-116", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(wordDoc, cyberLiabilityWorksheet, "CLQ-146", SubsectionCounter, ref TablesAndGraphsCount, null, null, null);

                #region ENDOFDOCFIX AND SAVE
                // This runs just before Save so that it works on the finished body, after the last
                // topic has been added.
                OfficeWordAPIUtil.FixEndOfDocTableNewline(wordDoc);
                wordDoc.Save(outStream);
                #endregion
            }
            catch (Exception exception)
            {
                // Only the console sees the exception. Nothing is rethrown, and the stream holds
                // whatever had been written, which is usually nothing, since Save is the last
                // step.
                Console.WriteLine(exception.ToString());
            }
            Thread.CurrentThread.CurrentCulture = originalCulture;
        }

        #region TOC
        /// <summary>
        /// Adds a "Table of Contents" heading, one link to the report heading and one line for each
        /// topic, then a page break. It uses its own counters starting at 1 and walks the topics in
        /// the body's order, so its numbering follows the body's. It reads fakeSurveyAlwaysYes for
        /// the CLQF-99158 line.
        /// </summary>
        public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName)
        {
            // These counters start at the same values as the body's counters, so the TOC helpers
            // advance TablesAndGraphsCounter the same number of steps as the body does.
            int SubSectionCounter = 1;
            int TablesAndGraphsCounter = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

            // Both branches list the same sixteen topic IDs. The modern branch gathers the entries
            // into a list first and adds the report link together with them at the end; the legacy
            // branch writes the report link first and then each line straight into the document.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                // A list of key-value pairs keeps the entries in the order they are added, which
                // sets the order in which the modern TOC shows them.
                List<KeyValuePair<string, string>> TOCDictionaryMod = new List<KeyValuePair<string, string>>();

                //Antivirus Verification Worksheet
                //The antivirus status was not verified
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-058", SubSectionCounter, ref TablesAndGraphsCounter);

                //Weekly security patch check
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, fakeSurveyAlwaysYes, "CLQF-99158", SubSectionCounter, ref TablesAndGraphsCounter);

                //Critical patches not installed within 30 days
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-062", SubSectionCounter, ref TablesAndGraphsCounter);

                //Timely security patches
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-076", SubSectionCounter, ref TablesAndGraphsCounter);

                //Default passwords has been changed on all public facing systems
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-075", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-065", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-069", SubSectionCounter, ref TablesAndGraphsCounter);

                //point out in the report where the issues are if answer is bad
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-009", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-092", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-112", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-141", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-021", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-093", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-099", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-116", SubSectionCounter, ref TablesAndGraphsCounter);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(TOCDictionaryMod, cyberLiabilityWorksheet, "CLQ-146", SubSectionCounter, ref TablesAndGraphsCounter);

                // The bookmark ID comes from "1 - " followed by the report name, the same string
                // used for the level-1 heading in the body, so the link reaches that heading.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId($"{SubSectionCounter} - {reportName}"), reportName, SubSectionCounter, doc, TOCDictionaryMod, null);
            }
            else
            {
                // The legacy link shows the text "1 - " before the report name, and it is written
                // before the topic lines so that it appears at the top of the list.
                OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId($"{SubSectionCounter} - {reportName}"), reportName, SubSectionCounter.ToString() + " - ", doc);

                //Antivirus Verification Worksheet
                //The antivirus status was not verified
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-058", SubSectionCounter, ref TablesAndGraphsCounter);

                //Weekly security patch check
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99158", SubSectionCounter, ref TablesAndGraphsCounter);

                //Critical patches not installed within 30 days
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-062", SubSectionCounter, ref TablesAndGraphsCounter);

                //Timely security patches
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-076", SubSectionCounter, ref TablesAndGraphsCounter);

                //Default passwords has been changed on all public facing systems
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-075", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-065", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-069", SubSectionCounter, ref TablesAndGraphsCounter);

                //point out in the report where the issues are if answer is bad
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-009", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-092", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-112", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-141", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-021", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-093", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-099", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-116", SubSectionCounter, ref TablesAndGraphsCounter);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-146", SubSectionCounter, ref TablesAndGraphsCounter);
            }

            // The page break puts the report body on a new page after the table of contents.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
        #endregion
    }
}
