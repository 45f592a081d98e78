/*
 * Builds a Word report that sets a cyber liability survey's answers beside evidence from scan
 * data, either returning it as bytes or writing it to a caller's stream.
 * GenerateSurveyResultsCLDocument stores the survey list, scan data and OpenVas builder in
 * properties, adds headers and a cover page, and stops with a red message when the inputs check
 * fails. Otherwise it writes a table of contents, then topics in a fixed order under one numbered
 * heading. The table of contents lists the same order, so both share topic numbers.
 * SensitiveDataRowVerifier reads the stored properties when it is called back during output.
 */
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export.Visio;
using Newtonsoft.Json;
using NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
	public class ResponseVerificationTravelers
	{
		/// <summary>
		/// These three properties hold the inputs for SensitiveDataRowVerifier, which has a fixed
		/// callback signature and cannot take them as arguments. GenerateSurveyResultsCLDocument
		/// sets them before that callback can run.
		/// </summary>
		public List<NetworkAssessment.Survey.Model.Survey>  Surveys { get; set; }
		public NetworkAssessment.SQLite.Data.AssessmentData ScanData { get; set; }
		public NetworkAssessment.Openvas.OpenVasBuilder     Ovb { get; set; }

		/// <summary>
		/// Renders the report into an in-memory stream and returns its contents. If generation
		/// throws before the document is saved, the exception is caught inside, nothing is written,
		/// and an empty array comes back.
		/// </summary>
		public byte[] GenerateSurveyResultsCLDocumentBytes(NetworkAssessment.Reports.Customization.ReportTheme theme, IReportStyle reportStyle, List<NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.SQLite.Data.AssessmentData ad, SecurityAssessment sa, NetworkAssessment.Openvas.OpenVasBuilder ovb)
		{
			using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
			{
				// The inner method saves the finished document into ms; it does not return it.
				GenerateSurveyResultsCLDocument(theme, reportStyle, ms, surveys, ad, sa, ovb);
				// ToArray copies the whole buffer no matter where the stream position is, so no
				// rewind is needed after the save.
				return ms.ToArray();
			}
		}


		/// <summary>
		/// Writes the full report to outStream. Order matters: properties first, then the page
		/// setup, styles, headers and cover page, then either the error page or the table of
		/// contents and body. Any exception is written to the console and not rethrown, so callers
		/// see a normal return even when nothing was saved.
		/// </summary>
		public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, List<NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.SQLite.Data.AssessmentData ad, SecurityAssessment sa, NetworkAssessment.Openvas.OpenVasBuilder ovb)
		{
			// Stored before any output so the sensitive-data row callback can use the same inputs
			// as the rest of the report.
			Surveys = surveys;
			ScanData = ad;
			Ovb = ovb;

			IReportStyle         _reportStyle = reportStyle;
			// The thread culture is saved here and put back after the try/catch, so any change
			// made during generation does not outlast the call, whether it succeeded or failed.
			System.Globalization.CultureInfo CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			try
			{
				OfficeWordAPIUtil wordAPIUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs   chartsAndGraphs = new ChartsAndGraphs(theme);

				Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
				// The section with the shared margins must be attached to the body before headers,
				// page size and content are added to it.
				Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
				Independentsoft.Office.Word.Sections.Section dSection = new Independentsoft.Office.Word.Sections.Section();
				dSection.PageMargins = margins;
				doc.Body.Section = dSection;

				// Styles are set up before any paragraph uses them, including the list style that
				// the topic output may need.
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				OfficeWordAPIUtil.CreateListStyle(doc);

				string REPORT_TITLE = "Cyber Risk Assessment";
				string HEADER_REPORT_TITLE = REPORT_TITLE.ToUpper();
				string REPORT_NAME = SurveyResults.GetReportName("Travelers Application Response Verification");
				// Set before SetHeadersAndFooters is called on the same style object.
				_reportStyle.HeaderPadding = 81;

				// The header gets the upper-cased title, while ReportName holds the title first
				// and the report name second, filled before AddCoverTable is called.
				_reportStyle.SetHeadersAndFooters(doc, REPORT_NAME, HEADER_REPORT_TITLE);
				_reportStyle.ReportName = new List<String>();
				_reportStyle.ReportName.Add(REPORT_TITLE);
				_reportStyle.ReportName.Add(REPORT_NAME);
				doc.Body.Section.PageSize = _reportStyle.GetPortraitPageSize();
				_reportStyle.AddCoverTable(doc);
				// The page break ends the cover page, so the error message or the table of
				// contents starts on a new page.
				OfficeWordAPIUtil.AddPageBreak(doc);

				// A non-empty message from this check means the inputs cannot support the report,
				// and generation stops after the cover page.
				string errorMsg = NetworkAssessment.Util.Issues.General.GetMissingSurveyAdSaOvbErrorMsg(surveys, ad, sa, ovb);
				if (errorMsg.Length > 0)
				{
					OfficeWordAPIUtil.AddParagraphRed(doc, errorMsg, HorizontalAlignmentType.Center, false, false, false);

					// Saving here still gives the caller a valid document with the cover page and
					// the red message; returning without saving would leave the stream empty.
					doc.Save(outStream);  // need to save to the outStream here
					return;
				}

				// These lists are passed to every Issue.HasIssue call for anti-virus, terminated
				// users and patches, and collect results across all three checks.
				List<IssueDetail> addressedIssues = new List<IssueDetail>();
				List<IssueDetail> requiredIssues = new List<IssueDetail>();

				// The table of contents is written before the body and walks the same topic IDs in
				// the same order, so its numbers match the headings. For example, CLQ-123 gets
				// topic number 1 in both places and CLQ-106 gets 2.
				TableOfContents(doc, surveys, REPORT_NAME);

				// Every body topic except the compliance table is looked up in this first survey
				// with the worksheet title.
				NetworkAssessment.Survey.Model.Survey cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

				// locationCount stays 1 for the whole report, and topicCount moves forward once
				// for each topic written through the ref parameter.
				int locationCount = 1;
				int topicCount = 1;

				// The heading text "1 - " plus the report name is the same string the table of
				// contents turns into a bookmark id, so its hyperlink lands here.
				SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - {1}", locationCount, REPORT_NAME));
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-123", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-106", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-110", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-127", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-043", locationCount, ref topicCount, null, null, null);

				// When CLQ-044 is not found, the list is empty and the whole topic is left out of
				// the body.
				List<Topic> antivirusTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-044");
				if (antivirusTopics.Count > 0)
				{
					List<string> computersWithoutAntivirus = new List<string>();
					Topic antivirusTopic = antivirusTopics[0];
					// Only a response that is exactly "Yes" starts the scan check. Any other
					// answer leaves the list empty, so the flag passed below is false.
					if (antivirusTopic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail antivirusIssue = new CyberInsuranceIssueDetail();
						antivirusIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
						// HasIssue adds the names of computers that fail the anti-virus check to
						// computersWithoutAntivirus. The security assessment argument is null for
						// this check.
						Issue.HasIssue(ref antivirusIssue, ad, null, surveys, ovb, addressedIssues, requiredIssues, computersWithoutAntivirus, null, null, false);
					}
					// The response cell is replaced by a verified-correct or verified-incorrect
					// label, measured against "Yes". A non-empty list gives the intro sentence
					// followed by the computer names; an empty list gives the verified sentence.
					// The worksheet name is passed as reference text.
					CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-044", "Yes", " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:", computersWithoutAntivirus, computersWithoutAntivirus.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", locationCount, ref topicCount, null, false);
				}

				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-051", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-070", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-153", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-078", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-081", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-145", locationCount, ref topicCount, null, null, null);

				// Same pattern as the anti-virus block: a "Yes" answer to CLQ-040 triggers a check
				// that fills enabledTerminatedAccounts, and the list count decides which text
				// appears.
				List<Topic> terminatedUserTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-040");
				if (terminatedUserTopics.Count > 0)
				{
					List<string> enabledTerminatedAccounts = new List<string>();
					Topic terminatedUserTopic = terminatedUserTopics[0];
					if (terminatedUserTopic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail terminatedUserIssue = new CyberInsuranceIssueDetail();
						terminatedUserIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
						Issue.HasIssue(ref terminatedUserIssue, ad, null, surveys, ovb, addressedIssues, requiredIssues, enabledTerminatedAccounts, null, null, false);
					}
					CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-040", "Yes", " Verified Correct", " Verified Incorrect", "The following accounts are still enabled even though the user was marked as terminated:", enabledTerminatedAccounts, enabledTerminatedAccounts.Count > 0, "No enabled terminated user accounts were found during a user access review.", "User Access Review Worksheet", locationCount, ref topicCount, null, false);
				}

				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-049", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-151", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-034", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-030", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-023", locationCount, ref topicCount, null, null, null);

				// This lookup uses GetTopicWithId rather than the follow-up-aware version, and its
				// result is checked for null as well as for being empty.
				List<Topic> sensitiveDataTopics = SurveyHelper.GetTopicWithId(cyberLiabilitySurvey, "CLQ-002");
				if (sensitiveDataTopics != null && sensitiveDataTopics.Count > 0)
				{
					Topic sensitiveDataTopic = sensitiveDataTopics.FirstOrDefault();
					// SensitiveDataRowVerifier is passed as a callback, so the sensitive-data
					// table rows get verification text. The post-increment hands the current
					// topicCount over and then moves it forward, the same effect the ref calls
					// have.
					SurveyResults.OutputSingleCLTopic(doc, sensitiveDataTopic, null, SensitiveDataRowVerifier, null, locationCount, topicCount++);
				}

				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-004", locationCount, ref topicCount, null, null, null);

				// Instead of printing CLQ-005 as is, a temporary one-category survey is built
				// around a new table topic. Its table has the HIPAA row first and then only the
				// other frameworks marked as achieved.
				List<Topic> complianceTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-005");
				if (complianceTopics.Count > 0)
				{
					Topic complianceTopic = complianceTopics[0];
					NetworkAssessment.Survey.Model.Survey complianceSurvey = new NetworkAssessment.Survey.Model.Survey();
					Category complianceCategory = new Category();
					complianceSurvey.Categories.Add(complianceCategory);

					// The id CLQF-99005 exists only in this temporary survey. The output call
					// below finds the topic through it, and it cannot clash with ids in the real
					// survey.
					Topic filteredTopic = new Topic() { Name = complianceTopic.Name, Id = "CLQF-99005", Style = SurveyHelper.TopicStyle.Table };
					filteredTopic.Instructions = "Is your company compliant with any of the following regulatory or compliance frameworks? (check all that apply and indicate most recent date of compliance)";
					filteredTopic.Table = new InformTable();
					filteredTopic.Table.Permissions = SurveyHelper.TablePermissions.CanAddRows;
					filteredTopic.Table.Columns = new List<InformTableColumn>();
					filteredTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Regulatory or Compliance Framework" });
					filteredTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = "Achieved Compliance" });
					filteredTopic.Table.Columns.Add(new InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.Text, Header = "Most Recent Date of Compliance" });
					filteredTopic.Table.Rows = new List<InformTableRow>();

					// This default row, unchecked with an empty date, is printed when the response
					// table has no HIPAA row, so HIPAA is shown either way.
					InformTableRow hipaaRow = new InformTableRow();
					hipaaRow.Cells.Add(new InformTableCell() { Value = "HIPAA" });
					hipaaRow.Cells.Add(new InformTableCell() { Value = false });
					hipaaRow.Cells.Add(new InformTableCell() { Value = string.Empty });
					// The first row whose first cell equals "HIPAA" replaces the default; break
					// stops at that first match.
					foreach (InformTableRow row in complianceTopic.Table.Rows)
					{
						if (row.Cells[0].Value.Equals("HIPAA"))
						{
							hipaaRow = row;
							break;
						}
					}
					filteredTopic.Table.Rows.Add(hipaaRow);

					// Second pass over the same rows. For example, rows HIPAA (unchecked), A
					// (checked) and B (unchecked) give HIPAA and A. A non-boolean value in the
					// second cell makes the cast throw, and the outer catch then ends generation
					// with nothing saved.
					foreach (InformTableRow row in complianceTopic.Table.Rows)
					{
						if (!row.Cells[0].Value.Equals("HIPAA"))
						{
							if ((bool)row.Cells[1].Value)
							{
								// The response rows themselves are added, not copies, so the
								// filtered table shares cell objects with the survey.
								filteredTopic.Table.Rows.Add(row);
							}
						}
					}

					complianceCategory.Topics.Add(filteredTopic);
					// Looking the topic up in complianceSurvey rather than cyberLiabilitySurvey is
					// what makes the filtered table print in place of the original.
					SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, complianceSurvey, "CLQF-99005", locationCount, ref topicCount, null, null, null);
				}

				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-017", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-022", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-039", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-046", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-063", locationCount, ref topicCount, null, null, null);

				// CLQ-057 is printed without its CLQ-057a follow-up. The follow-up is shown
				// separately, with a pointer to the network detail report, only when the response
				// equals the label of the first choice.
				List<Topic> networkTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-057");
				if (networkTopics.Count > 0)
				{
					CyberInsuranceUtil.OutputSingleCLTopicIdExceptTopicIdsWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-057", new List<string>() { "CLQ-057a" }, locationCount, ref topicCount);
					// This relies on the topic having at least one choice; an empty Choices list
					// throws and the outer catch ends generation.
					if (networkTopics[0].Response.Equals(networkTopics[0].Choices[0].Label))
					{
						SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilitySurvey, "CLQ-057");
						CyberInsuranceUtil.OutputSingleCLTopicIdWithSeeText(doc, cyberLiabilitySurvey, "CLQ-057a", "Cyber Risk Assessment - Network Full Detail Report");
					}
				}

				// Patch check, like the anti-virus one, except the security assessment is passed
				// to HasIssue and an empty worksheet name is given for the reference text.
				List<Topic> patchTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilitySurvey, "CLQ-076");
				if (patchTopics.Count > 0)
				{
					List<string> unpatchedComputers = new List<string>();
					Topic patchTopic = patchTopics[0];
					if (patchTopic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail patchIssue = new CyberInsuranceIssueDetail();
						patchIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTimelyPatches;
						Issue.HasIssue(ref patchIssue, ad, sa, surveys, ovb, addressedIssues, requiredIssues, unpatchedComputers, null, null, false);
					}
					CyberInsuranceUtil.AddTopicToDocReplaceResponseCellWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-076", "Yes", " Verified Correct", " Verified Incorrect", "Timely updates of critical security patches (within 30 days) were not applied on the following computers:", unpatchedComputers, unpatchedComputers.Count > 0, "Network scans show evidence of patching and anti-virus compliance.", "", locationCount, ref topicCount, null, false);
				}

				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-084", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-100", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-101", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-102", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-105", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-037", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-109", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-116", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-125", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-128", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-132", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-135", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-144", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-150", locationCount, ref topicCount, null, null, null);
				SurveyResults.OutputSingleCLTopicIdWithHeadingNumber(doc, cyberLiabilitySurvey, "CLQ-152", locationCount, ref topicCount, null, null, null);

				// FixEndOfDocTableNewline runs after all content is added and before the save.
				OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
				doc.Save(outStream);  // need to save to the outStream here

			}
			catch (Exception e)
			{
				// The error only reaches the console. The document is not saved, so outStream is
				// left as it was and the byte wrapper returns an empty array.
				Console.WriteLine(e.ToString());
			}

			// Runs after both the normal path and the catch. The early return for missing inputs
			// leaves the try block before this line.
			System.Threading.Thread.CurrentThread.CurrentCulture = CurrentCulture;


		}

		/// <summary>
		/// Writes the contents page. The topic sequence here must stay in step with the body of
		/// GenerateSurveyResultsCLDocument, because each call takes its number from topicCount in
		/// order. Adding, removing or reordering a topic on only one side shifts every number after
		/// it.
		/// </summary>
		public void TableOfContents(Independentsoft.Office.Word.WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, string reportName)
		{
			// These counters are local and start from the same values as the body's counters, so
			// both sequences begin at topic 1 under location 1.
			int locationCount = 1;
			int topicCount = 1;
			OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// This method does its own lookup of the worksheet survey. It takes the surveys list,
			// not the caller's topic object.
			NetworkAssessment.Survey.Model.Survey _cyberLiabilitySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);

			// The bookmark id comes from the same "1 - report name" string used for the body's H1
			// heading, which links the entry to that heading.
			OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - {1}", locationCount, reportName)), reportName, locationCount.ToString() + " - ", doc);

			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-123", locationCount, ref topicCount);

			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-106", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-110", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-127", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-043", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-044", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-051", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-070", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-153", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-078", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-081", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-145", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-040", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-049", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-151", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-034", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-030", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-023", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-002", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-004", locationCount, ref topicCount);
			// The entry is made from the original CLQ-005 topic, while the body prints the
			// filtered CLQF-99005 copy, which keeps the same name.
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-005", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-017", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-022", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-039", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-046", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-063", locationCount, ref topicCount);

			// Only one entry is added for CLQ-057; its CLQ-057a follow-up gets no entry of its
			// own, matching the body, where the follow-up has no numbered heading.
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-057", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-076", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-084", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-100", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-101", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-102", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-105", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-037", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-109", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-116", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-125", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-128", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-132", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-135", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-144", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-150", locationCount, ref topicCount);
			SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, _cyberLiabilitySurvey, "CLQ-152", locationCount, ref topicCount);


			// The page break keeps the body heading from starting on the contents page.
			OfficeWordAPIUtil.AddPageBreak(doc);
		}

		/// <summary>
		/// Callback for each row of the sensitive-data table, returning runs to show with that row;
		/// an empty list adds nothing. The three personal-data rows are checked against the file
		/// scan only when unchecked. The other four listed rows get an attestation label only when
		/// checked. It reads ScanData, Surveys and Ovb, so it is only meaningful after
		/// GenerateSurveyResultsCLDocument has set them.
		/// </summary>
		public List<Independentsoft.Office.Word.Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText)
		{
			List<Independentsoft.Office.Word.Run> list = new List<Independentsoft.Office.Word.Run>();
			// Rows are matched by exact, case-sensitive text, so a row whose label differs even
			// slightly falls through every branch and gets an empty list.
			if (rowText == "Credit Card Information")
			{
				// A checked credit card row gets no runs; only an unchecked one is compared with
				// the scan.
				if (!isChecked)
				{
					CyberInsuranceIssueDetail creditCardIssue = new CyberInsuranceIssueDetail();
					creditCardIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
					// Only the boolean result is used here, so null is passed for every collecting
					// list.
					if (Issue.HasIssue(ref creditCardIssue, ScanData, null, Surveys, Ovb, null, null, null, null, null, false))
					{
						// The leading run of five spaces sets the verification text apart from the
						// row label.
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						// Red "Not Verified" marks that the scan found data the row left
						// unchecked.
						list.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						list.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
					else
					{
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						// Green "Verified" marks that the scan found nothing, which matches the
						// unchecked row.
						list.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						list.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
				}
			}
			else if (rowText == "Healthcare Information")
			{
				// Same logic as the credit card branch, using the healthcare-information issue
				// type.
				if (!isChecked)
				{
					CyberInsuranceIssueDetail healthcareIssue = new CyberInsuranceIssueDetail();
					healthcareIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
					if (Issue.HasIssue(ref healthcareIssue, ScanData, null, Surveys, Ovb, null, null, null, null, null, false))
					{
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						list.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
					else
					{
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						list.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
				}
			}
			else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
			{
				// Same logic again for the customer-information row, using the personal-data issue
				// type.
				if (!isChecked)
				{
					CyberInsuranceIssueDetail personalDataIssue = new CyberInsuranceIssueDetail();
					personalDataIssue.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
					if (Issue.HasIssue(ref personalDataIssue, ScanData, null, Surveys, Ovb, null, null, null, null, null, false))
					{
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
					else
					{
						list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						list.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
						list.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						list.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
				}
			}
			else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets")
			{
				// Only a checked row gets the green label; an unchecked one returns an empty list.
				if (isChecked)
				{
					list.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
					list.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
				}
			}
			// Any row text not named above returns the empty list it started with.
			return list;
		}
	}
}
