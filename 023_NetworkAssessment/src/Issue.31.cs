/*
 * Builds the issue sections of a Word report. Each section is an optional red, bold header
 * paragraph followed by one paragraph that starts with bold-italic lead text and then adds runs
 * from a GetIssueRuns overload chosen by the data supplied. The four-argument overloads pass the
 * unused data slots as null. The six-argument AddIssueParagraph then uses whichever source is
 * non-null first. CalculateRiskScore reduces a list of issue details to the highest score that
 * still counts, after setting aside mitigated issues and issues whose rows are all description
 * rows.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment
{
    public partial class Issue
	{ 
		/// <summary>
		/// Each header here is red and bold, with no bookmark, and only the seven matched issue
		/// types get one. The other types, including the three empty cases, go straight to the lead
		/// paragraph. All three data arguments go to GetIssueRuns without a null check here.
		/// </summary>
		public static void AddIssueParagraph(WordDocument doc, IssueType issueType, string leadText, SecurityAssessment data, OpenVas5Scan[] scans,Dictionary<string, WifiNetwork> wifiScans)
		{
			var color = "red";
			// PasswordPolicies also appears in AddIssueHeaderParagraph but with a different string
			// key, so which header text appears depends on which AddIssueParagraph overload was
			// called.
			switch (issueType)
			{
				case IssueType.SecurityExternalVulnerabilities:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S332", "External Vulnerabilities"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.Leakage:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S49", "System Protocol Leakage"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;


				case IssueType.SystemControls:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S333", "Lack of System Controls"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.UserControls:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S334", "Lack of User Controls"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.InsecureWireless:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S335", "Insecure Wireless Access"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.InconsistentPolicies:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S336", "Inconsistent Local Security Policies"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.PasswordPolicies:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S337", "Weak Password Policy"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color);
					break;

				case IssueType.EmptyDistributionLists:
					break;

				case IssueType.MailboxQuota:
					break;
				case IssueType.MailboxNoQuota:
					break;
			}

			// The lead text is the first run, so the issue runs always follow it inside the same
			// paragraph.
			var p = new Paragraph();

			OfficeWordAPIUtil.AddRun(p, leadText, bold: true, italic: true, underline: false);

			var runs = GetIssueRuns(issueType, data, scans,wifiScans);

			foreach(var run in runs)
			{
				p.Add(run);
			}

			doc.Body.Add(p);
		}

		public static void AddIssueParagraph(WordDocument doc, IssueType issueType, string leadText, NetworkAssessmentModel data)
		{
			// Passes null for the remaining two data arguments.
			AddIssueParagraph(doc, issueType, leadText, data, null,null);
		}

		public static void AddIssueParagraph(WordDocument doc, IssueType issueType, string leadText, VulnerabilityScan vulnData)
		{
			// The scan goes in the middle data slot, so it is only used when no model comes first.
			AddIssueParagraph(doc, issueType, leadText, null, vulnData,null);
		}

		public static void AddIssueParagraph(WordDocument doc, IssueType issueType, string leadText, OpenVas5Scan[] scans)
		{
			// With the model and scan both null, the six-argument overload falls through to the
			// OpenVAS runs.
			AddIssueParagraph(doc, issueType, leadText, null, null, scans);
		}

		/// <summary>
		/// Writes a red, bold header with createBookmark set for the matched issue types. Types not
		/// listed get no header, and the lead paragraph then follows whatever was written before.
		/// InactiveComputers takes its title from GetTitleComputerNotLoggedIn30Days instead of a
		/// string lookup.
		/// </summary>
		private static void AddIssueHeaderParagraph(WordDocument doc, IssueType issueType)
		{
			var color = "red";
			switch (issueType)
			{
				case IssueType.InactiveUsers:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S338", "Inactive Users"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.InactiveComputers:
					OfficeWordAPIUtil.AddParagraph(doc, GetTitleComputerNotLoggedIn30Days(), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.OrganizationalUnits:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S291", "Organizational Units"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.DomainControllers:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S339", "Domain Controllers"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.Administrators:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S340", "Administrators and Domain Administrator"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.PasswordStrength:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S341", "Password Strength Risks"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.PasswordPolicies:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S342", "Password Policies"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.ListeningPorts:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S343", "Insecure Listening Ports"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.OperatingSystemSupport:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S344", "Operating System Support"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.DHCP:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S119", "DHCP Errors"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.MissingPatches:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S345", "Critical Patches Missing"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.EndpointSecurity:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S346", "Endpoint Security"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;

				case IssueType.ExternalVulnerabilities:
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S347", "External Security Vulnerabilities"), HorizontalAlignmentType.LEFT, bold: true, italic: false, underline: false, color: color, createBookmark: true);
					break;
			}

		}



		/// <summary>
		/// The header is written before the body paragraph, so the two stay next to each other in
		/// the document body.
		/// </summary>
		public static void AddIssueParagraph(WordDocument doc, IssueType issueType, string leadText, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
		{

			AddIssueHeaderParagraph(doc, issueType);

			var p = new Paragraph();

			OfficeWordAPIUtil.AddRun(p, leadText, bold: true, italic: true, underline: false);

			// Only one source supplies runs, in the priority order model, then vulnerability scan,
			// then OpenVAS scans. If the model is set, the other two are ignored even when they
			// are non-null too.
			if (data != null)
			{
				var runs = GetIssueRuns(issueType, data);

				foreach (var run in runs)
				{
					p.Add(run);
				}
			}
			else if (vulnData != null)
			{
				var runs = GetIssueRuns(issueType, vulnData);

				foreach (var run in runs)
				{
					p.Add(run);
				}
			}
			else if (scans != null)
			{
				var runs = GetIssueRuns(issueType, scans);

				foreach (var run in runs)
				{
					p.Add(run);
				}
			}

			// When all three sources are null, the paragraph still goes in with only the lead
			// text.
			doc.Body.Add(p);
		}

		/// <summary>
		/// Determines the risk score of the entire environment based on the scores from all the issue tables
		/// Score is 1 unless one of the rows has a higher score.
		/// </summary>
		/// <param name="issueList"></param>
		/// <returns>1,2,3,4, or 5</returns>
		public static int CalculateRiskScore(List<Util.IssueDetail> issueList)
		{
			// Starts at 1, so an empty list, or one where every issue is skipped, returns 1. A
			// null list throws when the foreach starts.
			int score = 1;

			foreach (var issue in issueList)
			{
				// Mitigated issues are skipped entirely, so their Score never raises the result.
				if (!String.IsNullOrEmpty(issue.MitigationReason)) //If an issue has mitigation reason no Risk score
				{
					continue;
				}

				//If an issue has only description rows no score is calculated
				if (issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count > 0)
				{
					// The runs are read as rows of three, and integer division drops any leftover
					// runs. For example, 7 runs give totalCount 2.
					int totalCount = issue.AdditionalInformationRuns.Count / 3;
					int currentCount = 0;
					var trackDescriptionCount = 0;
					// currentCount cycles 0, 1, 2, 0, so only the run at index 1 of each row is
					// checked. For 6 runs, that means indexes 1 and 4.
					foreach (var additionalRun in issue.AdditionalInformationRuns)
					{
						if (currentCount == 1) //Row Description Runs are at Position 1
						{
							// Only an explicit FALSE marks a description row. Any other
							// SingleStrikethrough value goes on to the increment below and counts
							// as a score row.
							if (additionalRun.SingleStrikethrough == ExtendedBoolean.FALSE) //if false this is a description row that is not risk score row
							{
								trackDescriptionCount++;
								// Advances to position 2 here because the continue bypasses the
								// shared increment.
								currentCount++;
								continue;
							}
						}
						else if (currentCount == 2)
						{
							// Position 2 closes the row, and the reset makes the next run position
							// 0 of a new row.
							currentCount = 0;
							continue;
						}
						currentCount++;
					}

					// The issue is skipped only if every counted row is a description row. For
					// example, with 6 runs where indexes 1 and 4 are FALSE, trackDescriptionCount
					// is 2, which equals totalCount 2, so the issue is skipped. If index 4 is
					// anything else, the count is 1 and the score is used.
					if (trackDescriptionCount == totalCount)
					{
						continue;
					}
				}

				// Keeps the maximum, and Score is not clamped here. The result is whatever the
				// largest counted Score above 1 is.
				if (issue.Score > score)
				{
					score = issue.Score;
				}
			}

			return score;
		}
    }
}
