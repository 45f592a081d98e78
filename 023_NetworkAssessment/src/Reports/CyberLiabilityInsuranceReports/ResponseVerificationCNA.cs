/*
 * Builds a Word report that checks selected cyber liability questionnaire answers against
 * assessment and scan data, and writes it to a stream or a byte array.
 * GenerateSurveyResultsCLDocumentBytes wraps GenerateSurveyResultsCLDocument around a memory
 * stream. The generator sets up the page, headers and cover, then writes either a red input-error
 * message or a table of contents followed by one numbered section per topic. TableOfContents reads
 * the fakeSurveyAlwaysYes field, so the generator must rebuild that field before calling it. The
 * contents lines and the body sections must list the same topic ids in the same order so that
 * their sub-numbers match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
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
using Utility;
using EvidenceReport_2_1 = NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub.Section2_1;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports {
	/// <summary>
	/// Holds the synthetic survey between document generation and table-of-contents building, so
	/// one instance should not generate two reports at once.
	/// </summary>
	public class ResponseVerificationCNA {
		/// <summary>
		/// If generation throws, the exception is caught inside the called method, so the array
		/// returned holds whatever was saved, possibly nothing.
		/// </summary>
		public byte[] GenerateSurveyResultsCLDocumentBytes(
			ReportTheme theme, IReportStyle reportStyle, List<Survey.Model.Survey> surveys, AssessmentData ad, SecurityAssessment sa,
			OpenVasBuilder ovb) {
			using ( var outStream = new MemoryStream() ) {
				GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, sa, ovb);
				return outStream.ToArray();
			}
		}

		/// <summary>
		/// The thread culture read at the start is written back after the try block, whether or not
		/// generation threw.
		/// </summary>
		public void GenerateSurveyResultsCLDocument(
			ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<Survey.Model.Survey> surveys, AssessmentData ad,
			SecurityAssessment sa, OpenVasBuilder ovb) {
			IReportStyle reportStyle1 = reportStyle;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			try {
				var offiWordApiUtil = new OfficeWordAPIUtil(theme);
				var charGra = new ChartsAndGraphs(theme);
				WordDocument doc = new WordDocument();
				PageMargins margins = OfficeWordAPIUtil.Margins;
				Section section = new Section();
				section.PageMargins = margins;
                doc.Body.Section = section;
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				OfficeWordAPIUtil.CreateListStyle(doc);
				var str1 = "Cyber Risk Assessment";
				var str2 = str1.ToUpper();
				var str3 = SurveyResults.GetReportName("CNA Application Response Verification");
				reportStyle1.HeaderPadding = 81;
				reportStyle1.SetHeadersAndFooters(doc, str3, str2);
				// The generic assessment title comes first, then the full report name.
				reportStyle1.ReportName = new List<string>() {
					str1,
					str3
				};
				doc.Body.Section.PageSize = reportStyle1.GetPortraitPageSize();
				reportStyle1.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				// When this message is non-empty, the saved document holds only the cover page and
				// the red message, with no contents or topic sections.
				var missingSurveyAdSaOvbErrorMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
				if ( missingSurveyAdSaOvbErrorMsg.Length > 0 ) {
					OfficeWordAPIUtil.AddParagraphRed(doc, missingSurveyAdSaOvbErrorMsg);
					doc.Save(outStream);
				} else {
					// Both lists are shared by every issue check and the CLQ-009 section below, so
					// they collect results across the whole report.
					var allFound = new List<IssueDetail>();
					var allNotFound = new List<IssueDetail>();
					// A one-category survey with a single yes/no topic is rebuilt on every call
					// and answered with its first choice's label. It must exist before
					// TableOfContents runs, because the contents line for CLQF-99158 is built from
					// it.
					fakeSurveyAlwaysYes = new Survey.Model.Survey();
					var cat = new Survey.Model.Category();
					fakeSurveyAlwaysYes.Categories.Add(cat);
					var topic = SurveyHelper.AddYesNoTopic(cat, "Weekly Security Patch Check", "CLQF-99158", "Do you check for security patches of your systems at least weekly?", new List<string>());
					topic.Response = topic.Choices[0].Label;
					
					// The contents are written before any body section, and with counters of their
					// own that start at 1 as the body's do.
					TableOfContents(doc, surveys, str3);
					var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
					var surveyAntiVirusVerification = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);
					// Every section sits under heading 1. Each helper receives headingSubNum by
					// ref and may advance it, so the order of the calls below sets each topic's
					// number.
					var heading1Num = 1;
					var headingSubNum = 1;
					// The text "1 - <report name>" must match the string that TableOfContents
					// turns into a bookmark id, or the contents hyperlink will not resolve.
					SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", heading1Num, str3));

					// Each verified topic follows the same pattern. It is skipped if the topic is
					// absent. When the answer is exactly "Yes", the issue check fills a machine
					// list, and a non-empty list selects the " Verified Incorrect" wording. Any
					// other answer leaves the list empty.
					var topicsFound1 = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CLQ-058");
					if ( topicsFound1.Count > 0 ) {
						var correctMachines1 = new List<string>();
						var questionTopic = topicsFound1[0];
						if ( questionTopic.Response.Equals("Yes") ) {
							var ossId1 = new CyberInsuranceIssueDetail();
							ossId1.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
							// The machine list filled through the last argument is what drives the
							// section below.
							var hasIssue2 = Issue.HasIssue(ref ossId1, ad, sa, surveys, ovb, allFound, allNotFound, correctMachines1);
						}

						// The same list is passed both as the machines to print and, through its
						// count, as the flag that chooses the incorrect wording.
						CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, survey, "CLQ-058", "Yes", " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:", correctMachines1, correctMachines1.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", heading1Num, ref headingSubNum);
					}
					// The synthetic topic is always present, so this section is always written and
					// always reads " Verified Correct".
					var topicsFoundTopicSurveyAlwaysYes = SurveyHelper.GetTopicOrFollowupTopicWithId(fakeSurveyAlwaysYes, "CLQF-99158");
					if ( topicsFoundTopicSurveyAlwaysYes.Count > 0 ) {
						CyberInsuranceUtil.AddTopicToDocReplaceResponseCellListOnCorrectWithHeadingNumber(doc, fakeSurveyAlwaysYes, "CLQF-99158",
							" Verified Correct", "", "As part of our security management program, weekly scans looking for missing critical patches are performed.", "",
							new List<string>(), false, "", "", heading1Num, ref headingSubNum);
					}
					
					var topicsFound2 = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CLQ-062");
					if ( topicsFound2.Count > 0 ) {
						var correctMachines2 = new List<string>();
						var questionTopic = topicsFound2[0];
						if ( questionTopic.Response.Equals("Yes") ) {
							var ossId1 = new CyberInsuranceIssueDetail();
							ossId1.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
							var hasIssue2 = Issue.HasIssue(ref ossId1, ad, sa, surveys, ovb, allFound, allNotFound, correctMachines2);
						}
						
						CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, survey, "CLQ-062", "Yes", " Verified Correct", " Verified Incorrect",
							"The following systems have critical patches that have not been installed within 30 days:", correctMachines2, correctMachines2.Count > 0, "", "Cyber Risk Assessment - Full Detail Report", heading1Num, ref headingSubNum);
					}
					
					// This topic uses the same patch check as CLQ-062 but passes an empty list to
					// the section, so only the verdict is shown and no machine names.
					var topicsFound3 = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CLQ-076");
					if ( topicsFound3.Count > 0 ) {
						var correctMachines3 = new List<string>();
						var questionTopic = topicsFound3[0];
						if ( questionTopic.Response.Equals("Yes") ) {
							var ossId1 = new CyberInsuranceIssueDetail();
							ossId1.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
							var hasIssue2 = Issue.HasIssue(ref ossId1, ad, sa, surveys, ovb, allFound, allNotFound, correctMachines3);
						}
						
						CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, survey, "CLQ-076", "Yes", " Verified Correct", " Verified Incorrect",
							"Timely updates of critical security patches (within 30 days) were not applied to all systems.", new List<string>(), correctMachines3.Count > 0, "Network scans show evidence of patching and anti-virus compliance.", "", heading1Num, ref headingSubNum);
					}
					
					// After this section, the default-password evidence table is added only when
					// the check found machines.
					var topicsFound4 = SurveyHelper.GetTopicOrFollowupTopicWithId(survey, "CLQ-075");
					if ( topicsFound4.Count > 0 ) {
						var correctMachines4 = new List<string>();
						var questionTopic = topicsFound4[0];
						if ( questionTopic.Response.Equals("Yes") ) {
							var ossId1 = new CyberInsuranceIssueDetail();
							ossId1.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDefaultSettingsChange;
							var hasIssue2 = Issue.HasIssue(ref ossId1, ad, sa, surveys, ovb, allFound, allNotFound, correctMachines4);
						}

						CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, survey, "CLQ-075", "Yes", " Verified Correct", " Verified Incorrect",
							"Systems were found to be using default passwords.", new List<string>(), correctMachines4.Count > 0, "An automated check for default passwords was performed and no issues were detected.", "", heading1Num, ref headingSubNum);
					
						if ( correctMachines4.Count > 0 ) {
							
							// For each scan record, only the first row matching its id in
							// defaultPwdTests is read.
							var sqlScanRecs = ad.GetDefaultPwdTestsIpAndHostnameOnly();
							var sqlScanRecorEvidence = new List<SqlScanRecord>();
							foreach ( var sscan in sqlScanRecs ) {
								var dt = new DataTable();
								ad.db.GetDataTable("select * from defaultPwdTests where scanRecordId = " + sscan.id.ToString(), ref dt);
								var row = dt.Rows[0];
								var result = SqliteHelper.GetStringFromDataRow(row, "result");
								var protocol = SqliteHelper.GetStringFromDataRow(row, "protocol");
								var user = SqliteHelper.GetStringFromDataRow(row, "user");
								var pwd = SqliteHelper.GetStringFromDataRow(row, "pwd");
						
								// Only results equal to "failed", in any letter case, can become
								// evidence.
								if ( result.ToLower() == "failed" ) {
									var ip = sscan.Ip;
									var host = sscan.hostname;

									// A hostname containing two NUL characters is treated as
									// empty.
									if ( host.Contains("\0\0") ) {
										host = string.Empty;
									}
									
									var hostIp = host + " \\ " + ip;

									if ( correctMachines4.Contains(hostIp) ) {
										sqlScanRecorEvidence.Add(sscan);
									}
								}
							}

							// Starts at zero and is passed by ref so the evidence table helper can
							// advance it.
							var subsectionFilterCounter = 0;

							EvidenceReport_2_1.AddDefaultPwdTestTable(doc, ad, sqlScanRecorEvidence, "", ref subsectionFilterCounter);
							OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
						}
					}

					// The remaining topics are written without scan verification, apart from
					// CLQ-009. That section adds red text when its issue check fails and uses the
					// shared found and not-found lists.
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-065",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-069",heading1Num, ref headingSubNum);
					CyberInsuranceUtil.AddTopicToDocRedTextBelowIfBadWithHeadingNumber(doc, surveys, ad, sa, ovb, allFound, allNotFound, survey, "CLQ-009", "Yes", "You indicate that you know what sensitive or private information you have in your custody but did not list the nature or location of the data. Please see the ", "Cyber Liability Questionnaire", Issue.CyberInsuranceIssueType.MissingNatureOfSensitiveInformation,heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-092",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-112",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-141",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-021",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-093",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-099",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-116",heading1Num, ref headingSubNum);
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, survey, "CLQ-146",heading1Num, ref headingSubNum);
					// Called after the last topic and before saving.
					OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

					doc.Save(outStream);
				}
			} catch (Exception e) {
				Console.WriteLine(e.ToString());
			}
			Thread.CurrentThread.CurrentCulture = currentCulture;
		}

		/// <summary>
		/// The generator replaces this initial empty survey. If TableOfContents is called on its
		/// own, it reads this empty one.
		/// </summary>
		private Survey.Model.Survey fakeSurveyAlwaysYes = new Survey.Model.Survey();

		/// <summary>
		/// Mirrors the body's order of topic ids, and uses its own counters starting at 1 so the
		/// contents numbers match the section numbers.
		/// </summary>
		public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys, string reportName) {
			int heading1Num = 1;
			int headingSubNum = 1;
			OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			var survey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
			// The bookmark id comes from the same "1 - <report name>" text that the generator uses
			// for the heading.
			OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", heading1Num, reportName)), reportName, heading1Num + " - ", doc);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-058", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, fakeSurveyAlwaysYes, "CLQF-99158", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-062", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-076", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-075", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-065", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-069", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-009", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-092", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-112", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-141", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-021", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-093", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-099", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-116", heading1Num, ref headingSubNum);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, survey, "CLQ-146", heading1Num, ref headingSubNum);
			// Ends the contents on their own page before the first body heading.
			OfficeWordAPIUtil.AddPageBreak(doc);
		}
	}
}
