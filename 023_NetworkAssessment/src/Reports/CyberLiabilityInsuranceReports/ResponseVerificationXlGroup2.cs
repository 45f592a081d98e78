/*
 * Builds a Word report that checks an applicant's cyber liability survey answers against
 * assessment scan data, with a cover page, a table of contents and one numbered section of topics.
 * GenerateSurveyResultsCLDocument stores the surveys, scan data and builder in properties, then
 * walks a fixed list of topic ids in order. Most topics are rendered directly, while CLQ-103,
 * CLQ-002, CLQ-043, CLQ-045, CLQ-040 and the remote-access pair get extra checks, mostly through
 * Issue.HasIssue. SensitiveDataRowVerifier is handed to the rendering helper as a callback and
 * reads the stored properties rather than parameters, so they must be set before any topic is
 * written. TableOfContents repeats the same topic order with its own counters, and
 * hasUsersWithRemoteAccessTopic repeats the counting in UsersWithRemoteAccess, so both must change
 * together with the body for heading numbers to match.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
	/// <summary>
	/// Holds the inputs of the current generation call so the row callback can reach them; every
	/// call to GenerateSurveyResultsCLDocument overwrites them.
	/// </summary>
	public class ResponseVerificationXlGroup2
	{
		/// <summary>
		/// Survey list from the latest generation call, forwarded by SensitiveDataRowVerifier to
		/// Issue.HasIssue.
		/// </summary>
		public List<global::NetworkAssessment.Survey.Model.Survey> Surveys { get; set; }
		/// <summary>
		/// Scan data from the latest generation call, forwarded by SensitiveDataRowVerifier to
		/// Issue.HasIssue.
		/// </summary>
		public AssessmentData ScanData { get; set; }
		/// <summary>
		/// Builder from the latest generation call, forwarded by SensitiveDataRowVerifier to
		/// Issue.HasIssue.
		/// </summary>
		public OpenVasBuilder Ovb { get; set; }
		

		/// <summary>
		/// Renders into an in-memory stream and returns its bytes. GenerateSurveyResultsCLDocument
		/// catches every exception without rethrowing, so a failure before the save returns an
		/// empty array instead of throwing; callers can only detect failure by the zero length.
		/// </summary>
		public byte[] GenerateSurveyResultsCLDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, OpenVasBuilder ovb )
		{
			MemoryStream outStream = new MemoryStream();
			GenerateSurveyResultsCLDocument(theme, reportStyle, outStream, surveys, ad, ovb);
			return outStream.ToArray();
		}

		/// <summary>
		/// Writes the whole report to outStream in a fixed order: page setup and styles, headers
		/// and cover, table of contents, then the numbered topic section. That order lets the
		/// body's heading numbers line up with the numbers TableOfContents computes separately.
		/// </summary>
		public void GenerateSurveyResultsCLDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, List<global::NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData ad, OpenVasBuilder ovb )
		{
			// Must be assigned before the CLQ-002 topic is rendered, because
			// SensitiveDataRowVerifier reads these properties through the instance, not through
			// arguments.
			Surveys = surveys;
			ScanData = ad;
			Ovb = ovb;
			
			var report = reportStyle;
			// The thread culture is captured here and put back after the try/catch; since the
			// catch takes every exception, the restore runs whether generation succeeds or fails.
			CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
			try
			{
				OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs cag = new ChartsAndGraphs(theme);

				//Generate Document
				WordDocument doc = new WordDocument();
				// The shared margins go into a fresh section that becomes the body section; the
				// portrait page size set further down is applied to this same section.
				PageMargins margins = OfficeWordAPIUtil.Margins;
                Section docSection = new Section() { PageMargins = margins };
                doc.Body.Section = docSection;


				// Add a style definition.
				doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

				OfficeWordAPIUtil.CreateListStyle(doc);

				// header2 goes to SetHeadersAndFootersReportModernization, while header1 and
				// reportName become the two entries of report.ReportName, assigned just before the
				// cover table is added.
				string header1 = "Cyber Risk Assessment";
				string header2 = "CYBER RISK ASSESSMENT";
				string reportName = SurveyResults.GetReportName("XL Group Application Response Verification");
				// Set on the style object before it builds the headers and footers on the next
				// line.
				report.HeaderPadding = 81;
				report.SetHeadersAndFootersReportModernization(doc, reportName, header2, report, theme, "");
				report.ReportName = new List<string>() { header1, reportName };
				doc.Body.Section.PageSize = report.GetPortraitPageSize();
				// The cover table comes first, followed by a page break, so the table of contents
				// starts on its own page.
				report.AddCoverTable(doc);

				OfficeWordAPIUtil.AddPageBreak(doc);
				
				// The contents list is written before any topic and computes its numbers
				// independently, starting again from category 1, topic 1; any topic added, removed
				// or reordered below needs the same change in TableOfContents.
				TableOfContents(doc, surveys);

				// Each lookup picks the first survey whose title equals the given constant.
				Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
				Survey.Model.Survey antivirusVerificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_ANTIVIRUS_VERIFICATION_WORKSHEET);
				Survey.Model.Survey userReviewWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET);

                // categoryCount stays 1 for the whole report; topicCount is passed by ref and
                // advances as topics are written, e.g. if CLQ-122, CLQ-123 and CLQ-124 each
                // advance it once, CLQ-011 is rendered with topicCount 4.
                int categoryCount = 1;
				int topicCount = 1;

				// The H1 text built here, "1 - XL Group Application Response Verification", is
				// also the source of the bookmark id that TableOfContents links to, so both format
				// strings must stay identical.
				SurveyResults.AddCategoryStringH1AndBookmark(doc, string.Format("{0} - XL Group Application Response Verification", categoryCount));

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-122", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-123", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-124", categoryCount, ref topicCount);

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-011", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-012", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-013", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-014", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-015", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-016xl", categoryCount, ref topicCount); 
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-138", categoryCount, ref topicCount);
				// CLQ-103 is searched among topics and follow-up topics; when nothing matches,
				// this block writes nothing and leaves topicCount unchanged.
				List<Survey.Model.Topic> clq103 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-103");
				if (clq103.Count > 0)
				{
                    // Only the first match decides: with at least one attachment the topic is
                    // rendered normally, otherwise the variant that takes the extra text "Policies
                    // and Procedures" is used.
                    if (clq103[0].Attachments.Count > 0)
                    {
                        ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-103", categoryCount, ref topicCount);
                    } else
                    {
						ReportModernUtil.OutputSingleCLTopicIdWithSeeTextWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-103", "Policies and Procedures", categoryCount, ref topicCount);

					}
				}

                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-143", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-119", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-116", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-120", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-120a", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-142", categoryCount, ref topicCount);
                ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-144", categoryCount, ref topicCount);

				//Sensitive Data Row Verifier
				List<Survey.Model.Topic> clq002 = SurveyHelper.GetTopicWithId(cyberLiabilityWorksheet, "CLQ-002");
				// This lookup uses GetTopicWithId and is checked for null as well as for an empty
				// list; only the first topic found is rendered.
				if (clq002 != null && clq002.Count > 0)
				{
					Survey.Model.Topic topic = clq002.FirstOrDefault();
					// SensitiveDataRowVerifier is passed as the callback argument, and
					// topicCount++ hands over the current number before advancing it, e.g. if
					// topicCount is 19 here, this heading uses 19 and CLQ-020 gets 20.
					ReportModernUtil.OutputSingleCLTopicReportModernization(doc, topic, null, this.SensitiveDataRowVerifier, null, categoryCount, topicCount++);
				}

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-020", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-083", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-106", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-113", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-114", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-115", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-038", categoryCount, ref topicCount);
                
				//[CLQ-043-043a-043b
				List <Survey.Model.Topic> clq043 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-043");
				// Only the first matching topic is used for the answer and the check.
				if (clq043.Count > 0)
				{
					// hasIssue starts false, so any answer other than the exact, case-sensitive
					// "Yes" is never checked against the scan and is rendered with the flag false.
					// A null Response throws here, and the outer catch then skips saving the whole
					// report.
					bool hasIssue = false;
					Survey.Model.Topic clq043Topic = clq043[0];
					if (clq043Topic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
						// The detail carries the issue type into Issue.HasIssue by ref; only the
						// boolean result is used, and the remaining arguments are null.
						detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectDMZSecured;
						 if ( Issue.HasIssue(ref detail, ad, null, surveys, ovb, null, null, null, null, null ) ) 
						 { 
							 hasIssue = true;
						 }
						

					}
					// Passes the expected answer "Yes", both verdict labels, the issue text with
					// an empty detail list, hasIssue, the no-issue text and a report name, plus
					// CLQ-043a and CLQ-043b as the follow-up ids of this topic.
					ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-043", "Yes", " Verified Correct", " Verified Incorrect", "Significant external vulnerabilities were found.", new List<string>(), hasIssue, "An external vulnerability scan was performed and revealed no significant vulnerabilities from the outside threats.", "External Vulnerability Scan Detail By Issue Report", categoryCount, ref topicCount, new List<string>() { "CLQ-043a", "CLQ-043b" });
					// Follow-ups are written only for a "Yes" answer and after the main topic;
					// each is preceded by the CLQ-043 follow-up header text and, in modernized
					// output, an empty paragraph.
					if (clq043Topic.Response.Equals("Yes"))
					{
						SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorksheet, "CLQ-043");
                        if (OfficeWordAPIUtil.ReportModernizationEnabled) { OfficeWordAPIUtil.AddEmptyParagraph(doc); }
						ReportModernUtil.OutputSingleCLTopicIdReportModernization(doc, cyberLiabilityWorksheet, "CLQ-043a");
						SurveyResults.AddSmallHeaderFollowupTopicText(doc, cyberLiabilityWorksheet, "CLQ-043");
						if (OfficeWordAPIUtil.ReportModernizationEnabled) { OfficeWordAPIUtil.AddEmptyParagraph(doc); }
						ReportModernUtil.OutputSingleCLTopicIdReportModernization(doc, cyberLiabilityWorksheet, "CLQ-043b");
					}
					
				}

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-098", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-044", categoryCount, ref topicCount);

				//Anitivirus
				List<Survey.Model.Topic> clq045 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-045");
				// lines collects whatever Issue.HasIssue places in its list argument, and
				// lines.Count > 0 is the issue flag passed on, e.g. two entries give a two-line
				// detail list under the issue text, while none give the verified text.
				if (clq045.Count > 0)
				{
					List<string> lines = new List<string>();
					Survey.Model.Topic clq045Topic = clq045[0];
					// Answers other than the exact "Yes" skip the check, leaving lines empty and
					// the issue flag false.
					if (clq045Topic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
						detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectUpdatedAV;
						if (Issue.HasIssue(ref detail, ad, null, surveys, ovb, null, null, lines, null, null ) )
						{

						}
					}
					
					ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-045", "Yes", " Verified Correct", " Verified Incorrect", "Anti-virus was not verified as in place and up-to-date on the following computers:", lines, lines.Count > 0, "Anti-virus was verified as in place and up-to-date.", "Antivirus Verification Worksheet", categoryCount, ref topicCount);
				}

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-066", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-067", categoryCount, ref topicCount);
				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-050", categoryCount, ref topicCount);

				//User Access Review
				UsersWithRemoteAccess(doc, userReviewWorksheet, categoryCount, ref topicCount);

				ReportModernUtil.OutputSingleCLTopicIdWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-081", categoryCount, ref topicCount);

				// CLQ-040 follows the antivirus pattern: the return value of Issue.HasIssue is not
				// used, and resultLines, together with its count as the issue flag, decides what
				// is rendered.
				List<Survey.Model.Topic> clq040 = SurveyHelper.GetTopicOrFollowupTopicWithId(cyberLiabilityWorksheet, "CLQ-040");
				if (clq040.Count > 0)
				{
					List<string> resultLines = new List<string>();
					Survey.Model.Topic clq040Topic = clq040[0];
					if (clq040Topic.Response.Equals("Yes"))
					{
						CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
						detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectTerminatedUsersFound;
						if (Issue.HasIssue(ref detail, ad, null, surveys, ovb, null, null, resultLines, null, null))
						{

						}
					}
					ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, cyberLiabilityWorksheet, "CLQ-040", "Yes", " Verified Correct", " Verified Incorrect", "The following accounts are still enabled even though the user was marked as terminated:", resultLines, resultLines.Count > 0, "No enabled terminated user accounts were found during a user access review.", "User Access Review Worksheet", categoryCount, ref topicCount);
				}				

                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);

                // Saving happens only if every step above completed; an exception anywhere jumps
                // to the catch and leaves outStream without a document.
                doc.Save(outStream);
				
			}
			catch (Exception e) {
				// The exception text goes to the console only; the caller receives no error.
				Console.WriteLine(e.ToString());
			}
			Thread.CurrentThread.CurrentCulture = originalCulture;

        }
		/// <summary>
		/// Row callback for the CLQ-002 table, matching row text exactly and case-sensitively. For
		/// the credit card, healthcare and customer information rows, an unchecked row runs a scan
		/// check through Issue.HasIssue with the stored properties: a found issue yields a red "Not
		/// Verified" label with an explanation, otherwise a green "Verified" label. For the four
		/// attestation rows, a checked box yields a green "Attestation" label. Every other case,
		/// including a checked sensitive-data row or an unknown row, returns an empty list.
		/// </summary>
		public List<Run> SensitiveDataRowVerifier(Survey.Model.Topic topic, bool isChecked, string rowText)
		{
			List<Run> retRuns = new List<Run>();
			if (rowText == "Credit Card Information")
			{
				// A checked row gets no runs at all in this branch.
				if ( !isChecked )
				{
					CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
					detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectCreditCardInfoFound;
					if (Issue.HasIssue(ref detail, ScanData, null, Surveys, Ovb, null, null, null, null, null ) )
					{
						// The five runs are a space indent, the colored verdict, the sentence, the
						// report name (the only run created with its last flag set) and a closing
						// period; every verified branch repeats this layout.
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Credit Card numbers were found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					} else
                    {
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("No Credit Card numbers were found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
					
				}
			}
			else if (rowText == "Healthcare Information")
			{
				if (!isChecked)
				{

					CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
					detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectHealthcareInfoFound;
					if (Issue.HasIssue(ref detail, ScanData, null, Surveys, Ovb, null, null, null, null, null ) )
					{
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Electronic healthcare information was found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					} else
                    {
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("No Electronic healthcare information was found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
		
				}
			}
			else if (rowText == "Customer Information (Names, Addresses, Email, Social Security Number)")
			{
				if (!isChecked)
				{

					CyberInsuranceIssueDetail detail = new CyberInsuranceIssueDetail();
					detail.IssueType = Issue.CyberInsuranceIssueType.VerifiedIncorrectPersonalDataFound;
					if (Issue.HasIssue(ref detail, ScanData, null, Surveys, Ovb, null, null, null, null, null ) )
					{
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Not Verified ", false, false, false, "red"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal data was found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					} else
                    {
						retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Verified ", false, false, false, "green"));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("No Personal data was found during a file scan.  See ", false, false, false));
						retRuns.Add(OfficeWordAPIUtil.CreateRun("Personal Data File Scan Report", false, false, true));
						retRuns.Add(OfficeWordAPIUtil.CreateRun(".", false, false, false));
					}
		
				}
			}
			else if (rowText == "Money/Securities Information" || rowText == "Intellectual Property Assets" || rowText == "Employee/HR Information" || rowText == "Trade Secrets")
			{
				if (isChecked)
				{
					retRuns.Add(OfficeWordAPIUtil.CreateRun("     ", false, false, false));
					retRuns.Add(OfficeWordAPIUtil.CreateRunColor("Attestation ", false, false, false, "green"));
				}
			}
			return retRuns;
		}

		/// <summary>
		/// Builds two topics at render time from the user review worksheet. It counts rows whose
		/// sixth cell reads "yes" in any case across every topic table of every category, e.g. rows
		/// with "Yes", "no" and "YES" give 2. Zero gives a "No" answer and one heading; a positive
		/// count gives "Yes" plus a second heading showing the count. Each heading takes the next
		/// topicCount value, and TableOfContents relies on hasUsersWithRemoteAccessTopic to reach
		/// the same one-or-two decision.
		/// </summary>
		private void UsersWithRemoteAccess(WordDocument doc, Survey.Model.Survey uaws, int categoryCount, ref int topicCount)
		{
			// The ids, names and instructions are fixed strings; neither topic is looked up in the
			// worksheet.
			Survey.Model.Topic remoteAccessTopic = new Survey.Model.Topic();
			remoteAccessTopic.Id = "user_access_review";
			remoteAccessTopic.Name = "Computer System Remote Access";
			remoteAccessTopic.Instructions = "Does the Applicant provide remote access to its Computer System?";

			Survey.Model.Topic usersWithRemoteAccessTopic = new Survey.Model.Topic();
			usersWithRemoteAccessTopic.Id = "user_access_review_how_many";
			usersWithRemoteAccessTopic.Name = "Users with Remote Access";
			usersWithRemoteAccessTopic.Instructions = "How many users have remote access?";

			bool isEnabledWithUsersWithRemoteAccess = false;

			// Any exception during the count, such as a null worksheet, a topic without a table, a
			// row with too few cells or a null cell value, is swallowed; the answer is then not
			// assigned and only the first heading is written.
			try
			{
				int totalUsersWithRemoteAccess = 0;
				
				foreach(Category category in uaws.Categories)
                {
					foreach(Survey.Model.Topic topic in category.Topics)
                    {
						foreach (InformTableRow row in topic.Table.Rows)
						{
							// Column index 5 of each row is compared after ToLower, so "YES",
							// "Yes" and "yes" all count.
							string results = row.Cells[5].Value.ToString();
							if (results.ToLower() == "yes")
							{
								totalUsersWithRemoteAccess++;
							}
						}
					}
				}

				if (totalUsersWithRemoteAccess == 0)
				{
					remoteAccessTopic.Response = "No";
				}
				else
				{
					StringBuilder responseBuilder = new StringBuilder();
					// A positive answer is stored as "Yes" followed by Environment.NewLine, not as
					// plain "Yes".
					responseBuilder.Append("Yes").Append(Environment.NewLine);
					remoteAccessTopic.Response = responseBuilder.ToString();
					isEnabledWithUsersWithRemoteAccess = true;
					// The count becomes the second topic's answer, e.g. "2".
					usersWithRemoteAccessTopic.Response = totalUsersWithRemoteAccess.ToString() ?? "";
				}

				

			} catch (Exception e)
            {
				//DoNothing 
            }

			// The bookmark is placed right before the heading; TableOfContents links to it through
			// SurveyResults.GetBookmarkId with the same name, so the two strings must match.
			OfficeWordAPIUtil.AddBookmark("ComputerSystemRemoteAccess", doc);
			// topicCount++ uses the current number and then advances it, as for CLQ-002.
			ReportModernUtil.OutputSingleCLTopicReportModernization(doc, remoteAccessTopic, null, null, null, categoryCount, topicCount++);

			if (isEnabledWithUsersWithRemoteAccess)
			{
				// The second topic is wrapped in a throwaway survey with one category so the
				// survey-and-id helper can render it; the lookup below finds it again by its own
				// id.
				Survey.Model.Survey uaws2 = new Survey.Model.Survey();
				Category cat = new Category();
				cat.Topics.Add(usersWithRemoteAccessTopic);
				uaws2.Categories.Add(cat);
				List<Survey.Model.Topic> topicsRemoteAccess = SurveyHelper.GetTopicOrFollowupTopicWithId(uaws2, usersWithRemoteAccessTopic.Id);
				if (topicsRemoteAccess.Count > 0)
				{
					OfficeWordAPIUtil.AddBookmark("UsersWithRemoteAccess", doc);
					// The topic's own Response is passed as the expected answer with the issue
					// flag true, empty verdict and issue texts, and no follow-up ids.
					ReportModernUtil.AddTopicToDocReplaceResponseCellWithHeadingNumberReportModernization(doc, uaws2, usersWithRemoteAccessTopic.Id, usersWithRemoteAccessTopic.Response, "", "", "", new List<string>(), true, "", "User Access Review Worksheet", categoryCount, ref topicCount, null, true);
				}
			}
		}

        /// <summary>
        /// Repeats the count from UsersWithRemoteAccess and returns true when at least one row's
        /// sixth cell is "yes" in any case. TableOfContents uses it to decide on the "Users with
        /// Remote Access" entry, so its logic must stay equal to the body's or later entry numbers
        /// shift. An exception returns false, matching the body, which then writes no second
        /// heading.
        /// </summary>
        private bool hasUsersWithRemoteAccessTopic(Survey.Model.Survey uaws)
        {
			try
			{
				int totalUsersWithRemoteAccess = 0;

				foreach (Category category in uaws.Categories)
				{
					foreach (Survey.Model.Topic topic in category.Topics)
					{
						foreach (InformTableRow row in topic.Table.Rows)
						{
							string results = row.Cells[5].Value.ToString();
							if (results.ToLower() == "yes")
							{
								totalUsersWithRemoteAccess++;
							}
						}
					}
				}

				if (totalUsersWithRemoteAccess > 0)
				{
					return true;
				}

			}
			catch (Exception e)
			{
				//DoNothing 
			}
			return false;
		}


		/// <summary>
		/// Writes the contents page with counters starting at 1 and 1, advanced in the same topic
		/// order as the body. With ReportModernizationEnabled, entries are collected as bookmark id
		/// and label pairs and written in one call beneath the category link; otherwise the
		/// category link and each line are written directly. A page break closes the page.
		/// </summary>
		public void TableOfContents(WordDocument doc, List<Survey.Model.Survey> surveys)
		{
			int categoryCount = 1;
			int topicCount = 1;

			OfficeWordAPIUtil.AddParagraphStyle(doc, "Table of Contents", "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Same title lookups as the body, so entries come from the same worksheets.
			Survey.Model.Survey cyberLiabilityWorksheet = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_CYBERLIABILITYWORKSHEET);
			Survey.Model.Survey uaws = SurveyHelper.GetFirstSurveyWithTitle(surveys, CyberLiabilityConstants.TITLE_USER_REVIEW_WORKSHEET);


			
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				// Each key is a bookmark id and each value the numbered label shown in the
				// contents.
				List<KeyValuePair<string, string>> keyValuePair = new List<KeyValuePair<string, string>>() { };
                
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-122", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-123", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-124", categoryCount, ref topicCount);

                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-011", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-012", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-013", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-014", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-015", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-016xl", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-138", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-103", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-143", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-119", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-116", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-120", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-120a", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-142", categoryCount, ref topicCount);
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-144", categoryCount, ref topicCount);
                //Sensitive Data Row Verifier Not Applicable...
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-002", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-020", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-083", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-106", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-113", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-114", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-115", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-038", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-043", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-098", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-044", categoryCount, ref topicCount);
				//Antivirus
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-045", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-066", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-067", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-050", categoryCount, ref topicCount);
				//User Access Review
				keyValuePair.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId("ComputerSystemRemoteAccess"), string.Format("{0}.{1} Computer System Remote Access", categoryCount, topicCount++)));
				// The second entry is added only when the same count the body uses finds at least
				// one user; otherwise CLQ-081 takes the next number directly.
				if (hasUsersWithRemoteAccessTopic(uaws))
                {
					keyValuePair.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId("UsersWithRemoteAccess"), string.Format("{0}.{1} Users with Remote Access", categoryCount, topicCount++)));
				}
				ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-081", categoryCount, ref topicCount);
                ReportModernUtil.AddCLIModernResponseVerificationToCSubsectionKvP(keyValuePair, cyberLiabilityWorksheet, "CLQ-040", categoryCount, ref topicCount);
				// The bookmark id comes from the same "1 - XL Group Application Response
				// Verification" string as the body's H1, and the collected pairs are written under
				// this link.
				ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId(string.Format("{0} - XL Group Application Response Verification", categoryCount)), "XL Group Application Response Verification", categoryCount, doc, keyValuePair);


            } else
            {

				// The legacy path writes the category link first with a "1 - " prefix, then each
				// topic line directly below it.
				OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(string.Format("{0} - XL Group Application Response Verification", categoryCount)), "XL Group Application Response Verification", categoryCount.ToString() + " - ", doc);

				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-122", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-123", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-124", categoryCount, ref topicCount);

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-011", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-012", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-013", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-014", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-015", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-016xl", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-138", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-103", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-143", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-119", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-116", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-120", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-120a", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-142", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-144", categoryCount, ref topicCount);

                //Sensitive Data Row Verifier Not Applicable...

                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-002", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-020", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-083", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-106", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-113", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-114", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-115", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-038", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-043", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-098", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-044", categoryCount, ref topicCount);
				//Antivirus
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-045", categoryCount, ref topicCount);
				SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-066", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-067", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-050", categoryCount, ref topicCount);
				//User Access Review
				string bkmrk = SurveyResults.GetBookmarkId("ComputerSystemRemoteAccess");
                string link = "Computer System Remote Access";
                string tabCount = categoryCount.ToString();
                string lineSeparator = ".";
                // The current number is taken and topicCount advanced, giving a prefix such as
                // "1.34 - " for this line.
                int topicNumber = topicCount++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark(bkmrk, link, tabCount + lineSeparator + topicNumber.ToString() + " - ", doc, 1);
                // Same condition as the modernized branch, so both layouts number CLQ-081 and
                // CLQ-040 alike.
                if (hasUsersWithRemoteAccessTopic(uaws))
                {
					string bkmrk2 = SurveyResults.GetBookmarkId("UsersWithRemoteAccess");
					string link2 = "Users with Remote Access";
					string tabCount2 = categoryCount.ToString();
					string lineSeparator2 = ".";
					int topicNumber2 = topicCount++;
					OfficeWordAPIUtil.AddHyperlinkToBookmark(bkmrk2, link2, tabCount2 + lineSeparator2 + topicNumber2.ToString() + " - ", doc, 1);
				}
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-081", categoryCount, ref topicCount);
                SurveyResults.AddSingleTableOfContentLineTopicIdAndIncrementTopicCount(doc, cyberLiabilityWorksheet, "CLQ-040", categoryCount, ref topicCount);

            }
			

            
            // Ends the contents so the numbered section begins on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);


		}

	}
} 
