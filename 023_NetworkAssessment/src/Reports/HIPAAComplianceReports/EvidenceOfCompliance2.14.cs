/*
 * Writes the administrator-review part of a HIPAA evidence-of-compliance Word report, plus the
 * "Users" section that places it among the other subsections. AdministratorReview goes through
 * each domain and gathers the members of groups whose names contain "domain admin" or
 * "Administrators". It compares their number with the total user count. When administrators are
 * more than 30 percent of more than ten users, it writes a warning and a table that marks accounts
 * covered by compensating-control entries; otherwise it hands the same collected data to
 * OutputLessThan10DomainAdmins. With no domains it lists local Administrators accounts instead.
 * Users writes the section heading and calls the subsection writers in a fixed order, with page
 * breaks between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.NIST;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkDetectiveHelper;
using STR = NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance2
	{
		/// <summary>
		/// Mitigation can come from three places: the "TooManyDomainAdmins" entry in ccwIssue, the
		/// namTooManyDomainAdminsMitigated flag (which marks every listed admin), and
		/// namTooManyDomainAdminsMitigatedEntries. Passing a null ccwIssue together with non-null
		/// entries switches on blanket mode, where blanketCCWIssue replaces the lookup and the
		/// footnote points to the Compensating Control Worksheet.
		/// </summary>
		public static void AdministratorReview(WordDocument doc, AssessmentData ad, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, bool namTooManyDomainAdminsMitigated = false, List<string> namTooManyDomainAdminsMitigatedEntries = null)
		{
			OfficeWordAPIUtil.AddParagraph(doc, STR._getstring(_category, "S234", "Domain Administrators and Administrators in general tend to have a higher level of access than another user and should be clearly identified. The following is a list of all users with administrative roles regarding the network environment."), HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// One superscript run is built once and appended to every mitigated username cell in
			// the table.
			var asterisk = OfficeWordAPIUtil.CreateRun(" *");
			asterisk.VerticalAlignment = VerticalAlignment.Superscript;

			var namTooManyDomainAdminsIssueExists = false;
			var namTooManyDomainAdminsMitigatedList = new List<string>();
			HIPAAIssueUtil.HIPAACCW namTooManyDomainAdminsCCWIssue = new HIPAAIssueUtil.HIPAACCW();

			var blanketItem = false;
			// Used in place of the ccwIssue lookup in blanket mode. Its empty subItems list means
			// per-user marking then comes only from its resolved and blanketText values, the flag,
			// or the entries list.
			HIPAAIssueUtil.HIPAACCW blanketCCWIssue;
			blanketCCWIssue = new HIPAAIssueUtil.HIPAACCW();
			blanketCCWIssue.issueCodeId = "TooManyDomainAdmins";
			blanketCCWIssue.subItems = new List<HIPAAIssueUtil.HIPAAMitigates>();

			// When ccwIssue is null and no entries are given, the issue-exists flag stays false,
			// so no row gets a mitigation marker.
			if (ccwIssue != null)
			{
				namTooManyDomainAdminsIssueExists = ccwIssue.Exists(x => x.issueCodeId == "TooManyDomainAdmins");
			}
			else
			{
				if (namTooManyDomainAdminsMitigatedEntries != null)
				{
					blanketItem = true;
					namTooManyDomainAdminsIssueExists = true;
					// An empty list is assigned so the later Find calls have a list to search; in
					// blanket mode their result is replaced by blanketCCWIssue right away.
					ccwIssue = new List<HIPAAIssueUtil.HIPAACCW>();
				}
			}

			if (ad.GetDomains().Count > 0)
			{
				foreach (var d in ad.domains)
				{
					OfficeWordAPIUtil.AddParagraphStyle(doc, d.Name, "Heading 4");
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					var numberOfDomainAdmins = 0;
					var numberOfUniqueUsers = 0;

					// The condition "id >= 0" counts every row of the users table, not only this
					// domain's users, so every domain is compared against the same total.
					ad.db.GetCountFromTable("users", "id >= 0 ", ref numberOfUniqueUsers);

					var adminGroups = ad.GetGroupsAndMembers(d.id);
					// string.Contains is an ordinal, case-sensitive match, so group names are
					// selected only when they contain these exact substrings.
					var adminGroupsAdmins = adminGroups.Where(cg => cg.name.Contains("domain admin") || cg.name.Contains("Administrators"));

					var adminUsers = new List<string>();
					var adminGroupsList = new List<string>();

					foreach (var group in adminGroupsAdmins)
					{
						// Union removes duplicates, so a user who belongs to several admin groups
						// is counted once in numberOfDomainAdmins. The nested group names are kept
						// so their memberships can be bolded later.
						adminUsers = adminUsers.Union(group.memberList).ToList();
						adminGroupsList = adminGroupsList.Union(group.groupList).ToList();
					}

					numberOfDomainAdmins = adminUsers.Count();

					// Maps each admin member to the names of every group in this domain that lists
					// them, not only the admin groups. The table passes index this dictionary
					// directly, which works because every adminUsers entry is added here.
					var userGroups = new Dictionary<string, HashSet<string>>();

					foreach (var user in adminUsers)
					{
						HashSet<string> groups = new HashSet<string>();
						foreach (var group in adminGroups.Where(cg => cg.memberList.Contains(user)))
						{
							groups.Add(group.name);
						}
						userGroups[user] = groups;
					}

					// With ten or fewer users the percentage test is skipped and the plain "less
					// than 30 %" output is always used.
					if (numberOfUniqueUsers > 10)
					{
						try
						{
							if (numberOfUniqueUsers > 0 && numberOfDomainAdmins > 0)
							{
								// Example: 4 admins among 12 users gives 4/12*100 = 33.33, which
								// is above 30, so the warning table is written. 3 among 12 gives
								// 25, which goes to OutputLessThan10DomainAdmins. Decimal division
								// keeps the fraction that integer division would drop.
								decimal percentageOfDAs = ((decimal)numberOfDomainAdmins / (decimal)numberOfUniqueUsers) * 100;

								if (percentageOfDAs > 30)
								{
									// The first pass only builds
									// namTooManyDomainAdminsMitigatedList, keyed as "account
									// name\display name". The account name is read from the users
									// table by domain id and display name, with single quotes
									// doubled for the SQL literal.
									foreach (var user in adminUsers)
									{
										var domainname = "";
										ad.db.GetStringFromDatabase("users", "name", string.Format("domainID = {0} AND displayname = '{1}'", d.id, user.Replace("'", "''")), ref domainname);

										var domainUser = domainname + "\\" + user;

										if (namTooManyDomainAdminsIssueExists)
										{
											namTooManyDomainAdminsCCWIssue = ccwIssue.Find(x => x.issueCodeId == "TooManyDomainAdmins");

											if (blanketItem)
											{
												namTooManyDomainAdminsCCWIssue = blanketCCWIssue;
											}

											var namTooManyDomainAdminsSubitemMitigated = false;

											// A resolved issue or any blanket text marks every
											// admin user as mitigated, whatever the subitems say.
											if (namTooManyDomainAdminsCCWIssue.resolved || namTooManyDomainAdminsCCWIssue.blanketText != null) namTooManyDomainAdminsSubitemMitigated = true;
											if (namTooManyDomainAdminsMitigated) namTooManyDomainAdminsSubitemMitigated = true;

											// A subitem counts only when its text equals the
											// "account\display" key exactly and it carries
											// non-empty mitigation text.
											foreach (var item in namTooManyDomainAdminsCCWIssue.subItems)
											{
												if (item.subItem.Equals(domainUser))
												{
													if (!string.IsNullOrEmpty(item.mitigatesText))
													{
														namTooManyDomainAdminsSubitemMitigated = true;
														break;
													}
												}
											}

											if (namTooManyDomainAdminsSubitemMitigated)
											{
												namTooManyDomainAdminsMitigatedList.Add(domainUser);
											}
										}
									}

									// Entries have the form "computer / user" and are rewritten
									// with a backslash to match the keys built above. For example,
									// "HOST / jdoe" becomes "HOST\jdoe". Only the first two parts
									// are used, entries without the " / " separator are ignored,
									// and duplicates are not added again.
									if (namTooManyDomainAdminsMitigatedEntries != null)
									{
										foreach (var entry in namTooManyDomainAdminsMitigatedEntries)
										{
											if (!string.IsNullOrEmpty(entry))
											{
												string[] parts = entry.Split(new[] { " / " }, StringSplitOptions.None);

												if (parts.Length > 1)
												{
													string computer = parts[0];
													string user = parts[1];

													string combinedEntry = computer + "\\" + user;

													if (!namTooManyDomainAdminsMitigatedList.Contains(combinedEntry))
													{
														namTooManyDomainAdminsMitigatedList.Add(combinedEntry);
													}
												}
											}
										}
									}

									// The warning line is styled "ccw" with an asterisk only when
									// the mitigated list is at least as long as the admin count.
									// Because external entries are counted too, the list can reach
									// that length even if some admins themselves are not covered.
									bool mitigatedBigber = false;
									if (namTooManyDomainAdminsMitigatedList.Count >= numberOfDomainAdmins)
									{
										mitigatedBigber = true;
									}

									if (mitigatedBigber)
									{
										OfficeWordAPIUtil.AddParagraph(doc, STR._getstring(_category, "S462", "More than 30 % of the users are in the Domain Administrator group and have unfettered access to files and system resources.") + " *", HorizontalAlignmentType.Left, true, false, false, resultCustomStyle: "ccw");
									}
									else
									{
										OfficeWordAPIUtil.AddParagraph(doc, STR._getstring(_category, "S462", "More than 30 % of the users are in the Domain Administrator group and have unfettered access to files and system resources."), HorizontalAlignmentType.Left, true, false, false, "red");
									}

									OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

									Table domainAdminsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

									var columnWidths = new[] { 25, 25, 50 };


									var headerCell_name = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S76", "Username"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
									var headerCell_displayname = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S77", "Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "center");
									var headerCell_membership = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S78", "Member Of"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");
									var headerRow = new Row();
									headerRow.Add(headerCell_name);
									headerRow.Add(headerCell_displayname);
									headerRow.Add(headerCell_membership);
									ReportModernUtil.AddHeaderRowToTableReportModernization(domainAdminsTable, headerRow, 0);

									// The second pass writes the rows. Accounts that NdHelper
									// reports as system users are left out of the table, even
									// though they were counted in the percentage and in the first
									// pass.
									foreach (var user in adminUsers)
									{
										var domainname = "";
										ad.db.GetStringFromDatabase("users", "name", string.Format("domainID = {0} AND displayname = '{1}'", d.id, user.Replace("'", "''")), ref domainname);

										if (NdHelper.IsSystemUser(domainname, d.Name))
											continue;

										var para_name = OfficeWordAPIUtil.CreateParagraph(domainname, HorizontalAlignmentType.Left, false, false, false, "red");
										var para_displayname = OfficeWordAPIUtil.CreateParagraph(user, HorizontalAlignmentType.Left, false, false, false);
										var para_membership = new Paragraph();

										var groupList = userGroups[user].ToList();
										groupList.Sort();

										for (int cnt = 0; cnt < groupList.Count; cnt++)
										{
											var group = groupList[cnt];

											var membership_item = OfficeWordAPIUtil.CreateRun(group);
											// A group is bolded when its upper-cased name contains
											// the localized "ADMIN" string, or when it is one of
											// the groups nested inside the admin groups.
											if (group.ToUpper().Contains(STR._getstring(_category, "S101", "ADMIN")))
											{
												membership_item.Bold = ExtendedBoolean.True;
											}
											else if (adminGroupsList.Contains(group))
											{
												membership_item.Bold = ExtendedBoolean.True;
											}

											// A line break follows every group except the last, so
											// groups stack one per line in a single cell without a
											// trailing blank line.
											if (cnt < groupList.Count - 1)
											{
												membership_item.Add(new Break());
											}

											para_membership.Add(membership_item);
										}

										var cell_name = OfficeWordAPIUtil.CreateCell(para_name, columnWidths[0]);

										var cell_displayname = OfficeWordAPIUtil.CreateCell(para_displayname, columnWidths[1]);

										var cell_membership = OfficeWordAPIUtil.CreateCell(para_membership, columnWidths[2]);

										// This repeats the first-pass checks for the row. It now
										// looks the key up in the combined list, which also holds
										// the external entries, instead of scanning subitems.
										if (namTooManyDomainAdminsIssueExists)
										{
											namTooManyDomainAdminsCCWIssue = ccwIssue.Find(x => x.issueCodeId == "TooManyDomainAdmins");

											if (blanketItem)
											{
												namTooManyDomainAdminsCCWIssue = blanketCCWIssue;
											}
											var namTooManyDomainAdminsSubitemMitigated = false;

											if (namTooManyDomainAdminsCCWIssue.resolved || namTooManyDomainAdminsCCWIssue.blanketText != null) namTooManyDomainAdminsSubitemMitigated = true;
											if (namTooManyDomainAdminsMitigated) namTooManyDomainAdminsSubitemMitigated = true;

											var toManyAdmins = domainname + "\\" + user;

											if (namTooManyDomainAdminsMitigatedList.Contains(toManyAdmins))
											{
												namTooManyDomainAdminsSubitemMitigated = true;
											}

											if (namTooManyDomainAdminsSubitemMitigated)
											{
												// The red name cell is replaced by a bold name plus
												// the shared asterisk, at width 25, matching
												// columnWidths[0], and recolored "ccw".
												cell_name = new Cell();
												var para_blanket = new Paragraph();
												var run_blanket = OfficeWordAPIUtil.CreateRun(domainname, true);
												para_blanket.Add(run_blanket);
												para_blanket.Add(asterisk);
												cell_name = OfficeWordAPIUtil.CreateCell(para_blanket, 25);

												OfficeWordAPIUtil.SetCellTextColor(cell_name, "ccw");
											}
										}

										var row = new Row();
										row.Add(cell_name);
										row.Add(cell_displayname);
										row.Add(cell_membership);

										ReportModernUtil.AddRowToTableReportModernization(domainAdminsTable, row, 1);
									}

									OfficeWordAPIUtil.TableTextSize(domainAdminsTable);
									doc.Body.Add(domainAdminsTable);

									OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
								}
								else
								{
									OutputLessThan10DomainAdmins(doc, ad, adminUsers, adminGroupsList, userGroups, d);
									OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
								}
							}

							// The mitigated list is filled only inside the above-30-percent
							// branch, so this footnote appears only after a warning table. Blanket
							// mode uses the NIST report's category strings and special formatting
							// for the worksheet reference.
							if (namTooManyDomainAdminsMitigatedList.Count > 0)
							{
								if (blanketItem)
								{
									string category = "Evidence of NIST Compliance";
									doc.Body.Add(EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(new List<string> { STR._getstring(category, "S279", "* See "), STR._getstring(category, "S280", "Compensating Control Worksheet") }, new List<string> { STR._getstring(category, "S280", "Compensating Control Worksheet") }, new List<string> { "" }, new List<string> { "" }, "ccw"));

									OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
								}
								else
								{
									OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
									OfficeWordAPIUtil.AddParagraph(doc, STR._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, resultCustomStyle: "ccw", spacingAfter: true);
								}
							}
						}
						catch (Exception)
						{
						}
					}
					else
					{
						OutputLessThan10DomainAdmins(doc, ad, adminUsers, adminGroupsList, userGroups, d);
					}
				}
			}

			if (ad.GetDomains().Count == 0)
			{
				OfficeWordAPIUtil.AddParagraphStyle(doc, STR._getstring(_category, "S429", "No Domain"), "Heading 4");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				// Only local accounts whose Groups value equals "Administrators" exactly are
				// listed.
				var groupAccounts = ad.GetLocalAccounts().FindAll(x => x.Groups == "Administrators");
				var groupAccountList = groupAccounts.ToList();

				Table groupTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

				var columnWidths = new[] { 25, 25, 50 };

				var headerCell_name = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S76", "Username"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
				var headerCell_displayname = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S236", "IP Address"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "center");
				var headerCell_membership = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S156", "Last Login"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");
				var headerRow = new Row();
				headerRow.Add(headerCell_name);
				headerRow.Add(headerCell_displayname);
				headerRow.Add(headerCell_membership);
				ReportModernUtil.AddHeaderRowToTableReportModernization(groupTable, headerRow, 0);

				// An empty result still produces the table, with its header row and a single
				// no-entries row.
				if (groupAccountList.Count == 0)
				{
					OfficeWordAPIUtil.TableTextSize(groupTable);
					ReportModernUtil.GDPRAddRowToTableNoEntriesReportModernization(groupTable, OfficeWordAPIUtil.DefaultTableFontSize);
					doc.Body.Add(groupTable);
				}
				else
				{
					foreach (var user in groupAccountList)
					{
						// The first column shows "computer/account", and the second column holds
						// the computer's IPv4 address rather than a display name.
						var rowName = user.ComputerName + "/" + user.Name;
						var lastLogon = user.LastLogon.ToString();
						var v4Ip = ad.GetV4IpFromComputer(user.ComputerName);

						var cell_name = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(rowName, HorizontalAlignmentType.Left, false, false, false), columnWidths[0]);
						var cell_displayname = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(v4Ip, HorizontalAlignmentType.Left, false, false, false), columnWidths[1]);
						var cell_membership = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(lastLogon, HorizontalAlignmentType.Left, false, false, false), columnWidths[2]);

						var row = new Row();
						row.Add(cell_name);
						row.Add(cell_displayname);
						row.Add(cell_membership);
						OfficeWordAPIUtil.AddRowToTable(groupTable, row, 1);
					}

					doc.Body.Add(groupTable);
				}
			}
		}

		/// <summary>
		/// Writes the "less than 30 %" statement and a plain admin table with no red text and no
		/// mitigation markers. AdministratorReview calls it both for a low percentage and when
		/// there are ten or fewer users. Each adminUsers entry must be a key in userGroups. With no
		/// domains, only the statement paragraph is written.
		/// </summary>
		public static void OutputLessThan10DomainAdmins(WordDocument doc, AssessmentData ad, IEnumerable<string> adminUsers, IEnumerable<string> adminGroups, Dictionary<string, HashSet<string>> userGroups, SqlDomain domain)
		{
			OfficeWordAPIUtil.AddParagraph(doc, STR._getstring(_category, "S463", "Less than 30 % of the users are in the Domain Administrator group and have unfettered access to files and system resources."), HorizontalAlignmentType.Left, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			Table groupTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

			var columnWidths = new[] { 25, 25, 50 };

			var headerCell_name = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S76", "Username"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
			var headerCell_displayname = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S77", "Name"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1], "center");
			var headerCell_membership = OfficeWordAPIUtil.CreateCell(STR._getstring(_category, "S78", "Member Of"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2], "center");
			var headerRow = new Row();
			headerRow.Add(headerCell_name);
			headerRow.Add(headerCell_displayname);
			headerRow.Add(headerCell_membership);
			ReportModernUtil.AddHeaderRowToTableReportModernization(groupTable, headerRow, 0);

			if (ad.GetDomains().Count > 0)
			{
				var numberOfDomainAdmins = 0;
				var numberOfUniqueUsers = 0;
				ad.db.GetCountFromTable("users", "id >= 0 ", ref numberOfUniqueUsers);
				numberOfDomainAdmins = adminUsers.Count();

				foreach (var user in adminUsers)
				{
					var domainname = "";
					ad.db.GetStringFromDatabase("users", "name", string.Format("domainID = {0} AND displayname = '{1}'", domain.id, user.Replace("'", "''")), ref domainname);

					// System users are skipped here as in the warning table, so if every admin is
					// a system user the table holds only its header.
					if (NdHelper.IsSystemUser(domainname, domain.Name))
						continue;

					var para_name = OfficeWordAPIUtil.CreateParagraph(domainname, HorizontalAlignmentType.Left, false, false, false);
					var para_displayname = OfficeWordAPIUtil.CreateParagraph(user, HorizontalAlignmentType.Left, false, false, false);
					var para_membership = new Paragraph();

					var groupList = userGroups[user].ToList();
					groupList.Sort();

					for (int cnt = 0; cnt < groupList.Count; cnt++)
					{
						var group = groupList[cnt];

						var membership_item = OfficeWordAPIUtil.CreateRun(group);
						// Bolding follows the same rules as the warning table: the localized
						// "ADMIN" substring or membership in the nested admin group list.
						if (group.ToUpper().Contains(STR._getstring(_category, "S101", "ADMIN")))
						{
							membership_item.Bold = ExtendedBoolean.True;
						}
						else if (adminGroups.Contains(group))
						{
							membership_item.Bold = ExtendedBoolean.True;
						}

						if (cnt < groupList.Count - 1)
						{
							membership_item.Add(new Break());
						}

						para_membership.Add(membership_item);
					}

					var cell_name = OfficeWordAPIUtil.CreateCell(para_name, columnWidths[0]);
					var cell_displayname = OfficeWordAPIUtil.CreateCell(para_displayname, columnWidths[1]);
					var cell_membership = OfficeWordAPIUtil.CreateCell(para_membership, columnWidths[2]);

					var row = new Row();
					row.Add(cell_name);
					row.Add(cell_displayname);
					row.Add(cell_membership);

					ReportModernUtil.AddRowToTableReportModernization(groupTable, row, 1);
				}

				// The no-entries row is added only when there are no admin users at all, not when
				// every row was skipped.
				if (adminUsers.Count() == 0)
				{
					ReportModernUtil.GDPRAddRowToTableNoEntriesReportModernization(groupTable, OfficeWordAPIUtil.DefaultTableFontSize);
				}

				OfficeWordAPIUtil.TableTextSize(groupTable);
				doc.Body.Add(groupTable);
			}
		}

		/// <summary>
		/// Writes section 4 in a fixed order, with a page break after each subsection except the
		/// last. It calls AdministratorReview with only ccwIssue, so the mitigation flag stays
		/// false and blanket mode is never entered from here.
		/// </summary>
		static void Users(WordDocument doc, AssessmentData ad, SecurityAssessment sa, Survey.Model.Survey userIdentificationSurvey, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey onsiteSecuritySurvey, Survey.Model.Survey computerIdentificationSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{
			OfficeWordAPIUtil.AddBookmark("Users", doc);
			OfficeWordAPIUtil.AddParagraphStyle(doc, STR._getstring(_category, "S235", "4 - Users"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			InformationSystemActivityReview(doc, ad, userIdentificationSurvey, ccwIssue);
			OfficeWordAPIUtil.AddPageBreak(doc);

			TerminationProcedures(doc, ad, userIdentificationSurvey, ccwIssue);
			OfficeWordAPIUtil.AddPageBreak(doc);

			AccessAuthorization(doc, ad, networkShareSurvey, userIdentificationSurvey, ccwIssue);
			OfficeWordAPIUtil.AddPageBreak(doc);

			ExistingSecurityMeasures(doc, ad, onsiteSecuritySurvey);
			OfficeWordAPIUtil.AddPageBreak(doc);

			// The "Users5" bookmark and the 4.5 heading come before the administrator table so the
			// bordered HIPAA citation block sits between them.
			OfficeWordAPIUtil.AddBookmark("Users5", doc);
			OfficeWordAPIUtil.AddParagraphStyle(doc, STR._getstring(_category, "S231", "4.5 - Administrator Review"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			var para = new Paragraph();
			// The bold section reference and the requirement text are two runs in one paragraph,
			// so they render as a single line inside the bordered block.
			var bold_section = OfficeWordAPIUtil.CreateRun(STR._getstringSectional(_category, "S232", "§164.308(a)(4): "), true);
			var required = OfficeWordAPIUtil.CreateRun(STR._getstring(_category, "S233", "Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information that are consistent with the applicable requirements of subpart E of this part."));
			para.Add(bold_section);
			para.Add(required);
			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { para });
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			AdministratorReview(doc, ad, ccwIssue);
			OfficeWordAPIUtil.AddPageBreak(doc);

			PasswordManagement(doc, ad, ccwIssue, sa);
			OfficeWordAPIUtil.AddPageBreak(doc);

			AdministrativeAccessControl(doc, sa, ccwIssue);
			OfficeWordAPIUtil.AddPageBreak(doc);

			AuditControls(doc, ad, sa, ccwIssue, computerIdentificationSurvey);
			OfficeWordAPIUtil.AddPageBreak(doc);

			PersonAuthentication(doc, sa, onsiteSecuritySurvey);
		}
	}
}
