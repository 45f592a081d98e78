/*
 * Writes section 4.1 of the HIPAA evidence report into a Word document, appending content to the
 * body in call order, so the order of calls is the order on the page. It starts with a bordered
 * block of regulation text and a statement about unique user identification. It then counts
 * enabled and disabled users per user category from the User Identification Worksheet survey and
 * shows the counts in a table. Last, it reads the "GenericLogins" issue from the supplied list. A
 * heading and a colour (red or "ccw") show whether every flagged account is mitigated. A table
 * lists each flagged account, filled in from domain users or local accounts in the assessment
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using Tables = Independentsoft.Office.Word.Tables;

namespace NetworkAssessment.Reports.HIPAAComplianceReports {
    public partial class EvidenceOfCompliance2 {
		/// <summary>
		/// The worksheet must not be null, because both ways of reading the survey use it directly.
		/// The issue list may be null, in which case the generic-login part reports that no
		/// unauthorized logins were noted. Every localized string is looked up under the class's
		/// _category with an S-numbered key; the third argument is the fallback text.
		/// </summary>
		private static void InformationSystemActivityReview(
			WordDocument doc,
			AssessmentData ad,
			Survey.Model.Survey userIdentificationWorksheet,
			List<HIPAAIssueUtil.HIPAACCW> ccwIssue
		) {
			// The bookmark is placed ahead of the heading so that links to "Users1" land at the
			// start of this section.
			OfficeWordAPIUtil.AddBookmark("Users1", doc);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S103", "4.1 - Information System Activity Review / Unique User Identification"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			Paragraph infoSystemActivity = new Paragraph();
			Run paragraphOne = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S104", "§164.308(a)(1)(ii)(d): "), true);
			Run paragraphTwo = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S105", "Security Management Process - Implement procedures to regularly review records of information system activity, such as audit logs, access reports, and security incident tracking reports."));
			infoSystemActivity.Add(paragraphOne);
			infoSystemActivity.Add(paragraphTwo);
			Paragraph uniqueUserId = new Paragraph();
			Run paragraphThreeOne = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S106", "§164.312(a)(2)(i): "), true);
			Run paragraphFour = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S107", "Access Control - Assign a unique name and/or number for identifying and tracking user identity. Ensure that system activity can be traced to a specific user. Ensure that the necessary data is available in the system logs to support audit and other related business functions."));
			uniqueUserId.Add(paragraphThreeOne);
			uniqueUserId.Add(paragraphFour);

			// The two citation paragraphs go inside one bordered block. Their runs start with a
			// bold section reference, followed by the plain requirement text.
			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { infoSystemActivity , uniqueUserId });
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S108", "We employ the use of Windows Authenticated users as a means for unique user identification."));
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			Paragraph text6 = new Paragraph();

			Run encryptedStatement6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S109", "As part of our regular review of system activity, " +
				"we validate the list of current users and identify former employees " +
				"and vendors who may still have access. This review involves looking " +
				"at audit logs, access reports, and reviewing security incident " +
				"tracking reports. During the review, generic accounts logins are " +
				"also identified for further investigation. "));
			// The extra boolean arguments to CreateRun change run formatting. The two worksheet
			// and report names get one more flag than the surrounding words, so they are styled
			// differently from the connecting text.
			Run encryptedStatement7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S110", "See the "), false, true);
			Run encryptedStatement8 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S111", "User Identification Worksheet"), false, true, true);
			Run encryptedStatement9 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S112", " and "), false, true);
			Run encryptedStatement10 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S113", "Login History by Computer Report"), false, true, true);
			Run encryptedStatement11 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S114", " for further details. "), false, true);
			text6.Add(encryptedStatement6);
			text6.Add(encryptedStatement7);
			text6.Add(encryptedStatement8);
			text6.Add(encryptedStatement9);
			text6.Add(encryptedStatement10);
			text6.Add(encryptedStatement11);
			doc.Body.Add(text6);

			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// The table has three columns. The widths 56/22/22 are passed to each CreateCell call;
			// the array on the next line is only declared.
			Table accountsEnabledDisabled = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			int[] accountsEnabledDisabledColWidth = { 56, 22, 22 };
			Tables.Cell accountsEnabledDisabledCell1A1 = OfficeWordAPIUtil.CreateCell("",  HorizontalAlignmentType.Center, true, false, false, 56);
			Tables.Cell accountsEnabledDisabledCell1A2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category,"S115","# Enabled Users"), HorizontalAlignmentType.Center, true, false, false, 22);
			Tables.Cell accountsEnabledDisabledCell1A3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S116", "# Disabled Users"), HorizontalAlignmentType.Center, true, false, false, 22);
			Tables.Row accountsEnabledDisabledTableRow1 = new Independentsoft.Office.Word.Tables.Row();
			accountsEnabledDisabledTableRow1.Add(accountsEnabledDisabledCell1A1);
			accountsEnabledDisabledTableRow1.Add(accountsEnabledDisabledCell1A2);
			accountsEnabledDisabledTableRow1.Add(accountsEnabledDisabledCell1A3);
			ReportModernUtil.AddHeaderRowToTableReportModernization(accountsEnabledDisabled, accountsEnabledDisabledTableRow1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

			// These seven categories are the table's rows, in this order. Both dictionaries are
			// seeded with zero for each one, so the lookups in the output loop always find a key,
			// even for categories no user chose.
			List<string> genericTopics = new List<string>() {"Employee - ePHI authorization", "Employee - no ePHI authorization",
															 "Vendor - ePHI authorization", "Vendor - no ePHI authorization",
															 "Former Employee", "Former Vendor", "Service Account"};
			Dictionary<string, int> topicsEnabledUsersCount = new Dictionary<string, int>();
			Dictionary<string, int> topicsDisabledUsersCount = new Dictionary<string, int>();
			foreach (var rt in genericTopics)
            {
				topicsEnabledUsersCount.Add(rt, 0);
				topicsDisabledUsersCount.Add(rt, 0);
            }
			// The worksheet comes in two shapes. A tabular worksheet keeps one answer per table
			// row. Otherwise each USERIDENTIFICATION topic holds one answer. Both branches apply
			// the same counting rule.
			bool isSurveyTabular = SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
			if (isSurveyTabular)
			{
				foreach (Topic t in SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
				{
					foreach (RowResponse rr in SurveyHelper.GetRowsWithResponse(t, 4))
					{
						// A row counts only if it has a response and at least two tags. Tags[1]
						// holds the account status. Only "ENABLED", in any letter case, counts as
						// enabled; any other status counts as disabled.
						if (!string.IsNullOrEmpty(rr.Response) && rr.Row.Tags.Count > 1)
						{
							string userStatus = rr.Row.Tags[1].ToString();
							if (userStatus.ToUpper() == "ENABLED")
							{
								// A response outside the seven seeded categories gets a new key
								// with count 1. It is still counted, but it never appears in the
								// table, because rows are built only from genericTopics.
								if (topicsEnabledUsersCount.ContainsKey(rr.Response))
								{
									topicsEnabledUsersCount[rr.Response] += 1;
								}
								else
								{ topicsEnabledUsersCount.Add(rr.Response, 1); }
							}
							else
							{
								if (topicsDisabledUsersCount.ContainsKey(rr.Response))
								{
									topicsDisabledUsersCount[rr.Response] += 1;
								}
								else
								{ topicsDisabledUsersCount.Add(rr.Response, 1); }
							}
						}
					}
				}
			}
			else
			{
				// Non-tabular path. Topic.Response is the chosen category and Tags[1] the status,
				// tested the same way as in the tabular branch.
				foreach (Topic t in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
				{
					if (!string.IsNullOrEmpty(t.Response) && t.Tags.Count > 1)
					{
						string userStatus = t.Tags[1];
						if (userStatus.ToUpper() == "ENABLED")
						{
							if (topicsEnabledUsersCount.ContainsKey(t.Response))
							{
								topicsEnabledUsersCount[t.Response] += 1;
							}
							else
							{ topicsEnabledUsersCount.Add(t.Response, 1); }
						}
						else
						{
							if (topicsDisabledUsersCount.ContainsKey(t.Response))
							{
								topicsDisabledUsersCount[t.Response] += 1;
							}
							else
							{ topicsDisabledUsersCount.Add(t.Response, 1); }
						}
					}
				}
			}

			// One row per category in list order. For example, if "Former Employee" has 2 enabled
			// and 5 disabled users, the row reads "Former Employee | 2 | 5".
			foreach (var gt in genericTopics)
            {
				int enabledUsers = topicsEnabledUsersCount[gt];
				Tables.Cell pc1A1 = OfficeWordAPIUtil.CreateCell(gt, HorizontalAlignmentType.Center, false, false, false, 56);
				Tables.Cell pc1A2 = OfficeWordAPIUtil.CreateCell($"{enabledUsers}", HorizontalAlignmentType.Left, false, false, false, 22);
				int disabledUsers = topicsDisabledUsersCount[gt];
				Tables.Cell pc1A3 = OfficeWordAPIUtil.CreateCell($"{disabledUsers}", HorizontalAlignmentType.Left, false, false, false, 22);
				Tables.Row rowTopics = new Independentsoft.Office.Word.Tables.Row();
				rowTopics.Add(pc1A1);
				rowTopics.Add(pc1A2);
				rowTopics.Add(pc1A3);
				ReportModernUtil.AddRowToTableReportModernization(accountsEnabledDisabled, rowTopics, 1, OfficeWordAPIUtil.ReportModernizationTableType);
				// Any "Former..." category that still has enabled accounts is marked. The name
				// cell is turned red and bold, and the enabled count is made bold. A category with
				// only disabled former accounts keeps the normal style.
				if (gt.ToUpper().StartsWith("FORMER") && enabledUsers > 0)
				{
					OfficeWordAPIUtil.SetCellTextColor(rowTopics, 0, "red");
					OfficeWordAPIUtil.SetCellTextBoldness(rowTopics, 0, true);
					OfficeWordAPIUtil.SetCellTextBoldness(rowTopics, 1, true);
				}
			}
			OfficeWordAPIUtil.TableTextSize(accountsEnabledDisabled);
			doc.Body.Add(accountsEnabledDisabled);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			//
			// Generic Accounts that have a local login to ePHI Assets
			//

			bool blockSkip = false;
			// mitigateItems holds every flagged account. loginResolved holds the ones that count
			// as handled. Comparing their counts decides between the red and "ccw" styling further
			// down.
			List<string> loginResolved = new List<string>();
			List<string> mitigateItems = new List<string>();
			HIPAAIssueUtil.HIPAACCW issue = new HIPAAIssueUtil.HIPAACCW();

			// If ccwIssue is null or has no "GenericLogins" entry, blockSkip stays false. Both
			// lists then stay empty and the default issue object is never read, because its
			// subItems are only walked in the non-empty branch.
			if (ccwIssue != null)
				blockSkip = ccwIssue.Exists(x => x.issueCodeId == "GenericLogins");

			if (blockSkip)
			{
				issue = ccwIssue.Find(x => x.issueCodeId == "GenericLogins");

				// When the whole issue is resolved, or has blanket text, every sub-item counts as
				// handled. Otherwise only sub-items with non-empty mitigation text count. For
				// example, with three sub-items, two of them mitigated and the issue unresolved,
				// loginResolved ends at 2 of 3.
				foreach (var item in issue.subItems)
				{
					mitigateItems.Add(item.subItem);
					if(issue.resolved || issue.blanketText != null)
                    {
						loginResolved.Add(item.subItem);
                    }
					else if (!string.IsNullOrEmpty(item.mitigatesText))
					{
						loginResolved.Add(item.subItem);
					}
				}
			}

			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// An issue that exists but has no sub-items also ends up here, so the report says no
			// unauthorized logins were noted.
			if (mitigateItems.Count == 0)
            {
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), HorizontalAlignmentType.Center, true, true, true, " ", true);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S117", "No unauthorized logins were noted."), HorizontalAlignmentType.Center, false, true, false, " ", true);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
			}
			else
			{
				// All flagged accounts are handled. The heading gets a trailing " *" tying it to
				// the footnote under the table, and the heading and explanation use the "ccw"
				// colour instead of red.
				if (loginResolved.Count >= mitigateItems.Count)
				{
					Paragraph cautionText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
					Run ct1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), true, true, true);
					Run ct2 = OfficeWordAPIUtil.CreateRun(" *", true, true);
					cautionText.Add(ct1);
					cautionText.Add(ct2); 
					OfficeWordAPIUtil.ChangeParagraphTextColor(cautionText, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
					doc.Body.Add(cautionText);
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S119", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access ePHI. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."),
						HorizontalAlignmentType.Center, false, true, false, "ccw", false);
				}
				else
				{
					// At least one account has no mitigation, so the same heading and explanation
					// are written in red and without the asterisk.
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), HorizontalAlignmentType.Center, true, true, true, "red", true);
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S119", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access ePHI. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."),
						HorizontalAlignmentType.Center, false, true, false, "red", false);
				}


				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				// The pointer to the Security Exception Worksheet appears if any account is
				// handled. It is red when only some are handled (for example 2 of 3) and "ccw"
				// when all are.
				if (loginResolved.Count > 0)
                {
					Paragraph encryptionSecException = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
					Run es1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S460", "Security exceptions for these accounts can be found in the "));
					Run es2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S152", "Security Exception Worksheet"), false, false, true);
					Run es3 = OfficeWordAPIUtil.CreateRun(".");
					encryptionSecException.Add(es1);
					encryptionSecException.Add(es2);
					encryptionSecException.Add(es3);

					if (loginResolved.Count < mitigateItems.Count)
					{
						OfficeWordAPIUtil.ChangeParagraphTextColor(encryptionSecException, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
					}
					else
					{
						OfficeWordAPIUtil.ChangeParagraphTextColor(encryptionSecException, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
					}

					doc.Body.Add(encryptionSecException);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}

				// Five columns of width 20 each: account, first name, last name, computer and IP
				// address.
				Table pcTable1 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
				int[] pcTable1ColWidth = { 20, 20, 20, 20, 20 };
				Tables.Cell pcCell2A1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S120", "Generic Account"), HorizontalAlignmentType.Center, true, false, false, 20);
				Tables.Cell pcCell2A2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S121", "First Name"), HorizontalAlignmentType.Center, true, false, false, 20);
				Tables.Cell pcCell2A3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S122", "Last Name"), HorizontalAlignmentType.Center, true, false, false, 20);
				Tables.Cell pcCell2A4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S123", "Computer"), HorizontalAlignmentType.Center, true, false, false, 20);
				Tables.Cell pcCell2A5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S124", "IP Address"), HorizontalAlignmentType.Center, true, false, false, 20);
				Independentsoft.Office.Word.Tables.Row pcTable1TableHead1 = new Independentsoft.Office.Word.Tables.Row();
				pcTable1TableHead1.Add(pcCell2A1);
				pcTable1TableHead1.Add(pcCell2A2);
				pcTable1TableHead1.Add(pcCell2A3);
				pcTable1TableHead1.Add(pcCell2A4);
				pcTable1TableHead1.Add(pcCell2A5);
				ReportModernUtil.AddHeaderRowToTableReportModernization(pcTable1, pcTable1TableHead1, 0, OfficeWordAPIUtil.ReportModernizationTableType);

				// One superscript " *" run is built here and appended to the name cell of every
				// mitigated row.
				var asterisk = OfficeWordAPIUtil.CreateRun(" *");
				asterisk.VerticalAlignment = VerticalAlignment.Superscript;

				List<User> adUsers = new List<User>();
				List<string> domains = new List<string>();
				// All enabled users from every domain are gathered into one list, along with the
				// domain names. Each sub-item's prefix is then matched against either a domain
				// name or a computer name.
				foreach (SqlDomain dom in ad.GetDomains())
				{
					adUsers.AddRange(ad.GetEnabledUsersForDomain(dom.id));
					domains.Add(dom.Name);
				}
				List<LocalAccount> localAccounts = ad.GetLocalAccounts();

				// If anything throws while rows are built, the loop stops and the message is
				// logged. In that case neither the table nor the footnote is added to the
				// document.
				try
				{
					foreach (var i in issue.subItems)
					{
						// Sub-items are expected in "prefix\name" form. For example, "CORP\svc"
						// splits into "CORP" and "svc", and both parts are trimmed before
						// matching.
						List<string> elements = i.subItem.Split('\\').ToList();

						Tables.Cell pcCell3A1 = new Tables.Cell();
						Tables.Cell pcCell3A2 = new Tables.Cell();
						Tables.Cell pcCell3A3 = new Tables.Cell();
						Tables.Cell pcCell3A4 = new Tables.Cell();
						Tables.Cell pcCell3A5 = new Tables.Cell();

						// Domain match: the name is looked up among the enabled domain users by
						// UserName. The computer and IP cells stay empty, because a domain account
						// is not tied to one machine.
						if (domains.Contains($"{elements.ElementAt(0).Trim()}"))
						{
							User user = adUsers.Find(x => x.UserName == $"{elements.ElementAt(1).Trim()}");
							// A mitigated row, or any row under blanket text, shows the account
							// name in bold with the superscript asterisk, and all five cells are
							// later coloured "ccw".
							if ((i.mitigatesText != null) || issue.blanketText != null)
							{
								Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
								Run r1 = OfficeWordAPIUtil.CreateRun($"{user.UserName}", true);
								p1.Add(r1);
								p1.Add(asterisk);
								pcCell3A1.Add(p1);
							}
							else
								pcCell3A1 = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Center, false, false, false, 20);

							pcCell3A2 = OfficeWordAPIUtil.CreateCell(user.FirstName, HorizontalAlignmentType.Center, false, false, false, 20);
							pcCell3A3 = OfficeWordAPIUtil.CreateCell(user.LastName, HorizontalAlignmentType.Center, false, false, false, 20);

							pcCell3A4 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, 20);
							pcCell3A5 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, 20);

							if (i.mitigatesText != null || issue.blanketText != null)
							{
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A1, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A2, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A3, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A4, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A5, "ccw");
							}
						}
						// Computer match: the local account is found by both computer name and
						// account name. Last name stays empty; FullName goes in the first-name
						// column. The IP comes from the computer record resolved through the
						// account's ComputerId.
						if (localAccounts.Exists(x => x.ComputerName == $"{elements.ElementAt(0).Trim()}"))
						{
							// If the prefix also matched a domain, this branch runs second, so its
							// values replace cells two to five set above.
							LocalAccount local = localAccounts.Find(x => x.ComputerName == $"{elements.ElementAt(0).Trim()}" && x.Name == elements.ElementAt(1).Trim());

							if (i.mitigatesText != null || issue.blanketText != null)
							{
								Paragraph p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
								Run r1 = OfficeWordAPIUtil.CreateRun($"{local.Name}", true);
								p1.Add(r1);
								p1.Add(asterisk);
								pcCell3A1.Add(p1);
							}
							else
								pcCell3A1 = OfficeWordAPIUtil.CreateCell(local.Name, HorizontalAlignmentType.Center, false, false, false, 20);

							pcCell3A2 = OfficeWordAPIUtil.CreateCell(local.FullName, HorizontalAlignmentType.Center, false, false, false, 20);
							pcCell3A3 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, 20);

							pcCell3A4 = OfficeWordAPIUtil.CreateCell(local.ComputerName, HorizontalAlignmentType.Center, false, false, false, 20);
							Computer computer = ad.GetComputerDetails(local.ComputerId, AssessmentData.ComputerParts.All);
							pcCell3A5 = OfficeWordAPIUtil.CreateCell(ad.GetV4IpFromComputer(computer.Name), HorizontalAlignmentType.Center, false, false, false, 20);

							if (i.mitigatesText != null || issue.blanketText != null)
							{
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A1, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A2, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A3, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A4, "ccw");
								OfficeWordAPIUtil.SetCellTextColor(pcCell3A5, "ccw");
							}
						}
						// A prefix that matches neither a domain nor a computer still adds a row,
						// with five empty cells.
						Independentsoft.Office.Word.Tables.Row loginReportCell = new Independentsoft.Office.Word.Tables.Row();
						loginReportCell.Add(pcCell3A1);
						loginReportCell.Add(pcCell3A2);
						loginReportCell.Add(pcCell3A3);
						loginReportCell.Add(pcCell3A4);
						loginReportCell.Add(pcCell3A5);
						ReportModernUtil.AddRowToTableReportModernization(pcTable1, loginReportCell, 1, OfficeWordAPIUtil.ReportModernizationTableType);
					}

					doc.Body.Add(pcTable1);

					//any mitigates items
					if (loginResolved.Count > 0)
					{
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
						OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
						OfficeWordAPIUtil.AddEmptyParagraph(doc);
					}

				}
				catch (Exception ex)
				{
					// Only the exception message is logged. Everything written before the failure
					// stays in the document.
					ReportLogger.Log("Topic gt in genericTopics contained null data" + ex.Message);
				}
			}
		}
	}
}
