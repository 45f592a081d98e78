using System;
using System.Linq;
using System.Collections.Generic;

using NetworkDetectiveHelper;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using System.Net.Mime;
using System.Security.Policy;
using System.Drawing;
using Color = System.Drawing.Color;


namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_8.Section8Sub._8_1Sub
{
	/// <summary>
	/// Holds no instance state: every member is static, and every localized string is looked up
	/// under the category field with a key from S1 to S41.
	/// </summary>
	class Section8_1_2
	{

		/// <summary>
		/// Category key passed to IL8NHelper._getstring for every text in this class, paired in
		/// each call with a key such as S1 and an English text.
		/// </summary>
		private static String category = "Section8_1_2";
		/// <summary>
		/// Passed only to the PCI DSS requirement and guidance paragraph helpers in
		/// AddReportSection, not to the string lookups.
		/// </summary>
		private static String Maincategory = "Evidence Report";


		// Two helper functions to pre-parse the user identification topics.
		//
		//   GetUserStatusDictionary   -- maps user ID -> status string
		//                                (topic.Tags[0] = user id,
		//                                topic.GetSelectedChoice() = status).
		//
		//   GetDomainUserDictionary   -- groups the same topics by domain: the
		//                                key is the domain id, the value is
		//                                the list of topics for users in
		//                                that domain. Used to render one
		//                                section of the report per domain.
		//                                The onlyFormer flag additionally
		//                                filters the list down to users whose
		//                                selected status mentions "FORMER".
		public static Dictionary<int, String> GetUserStatusDictionary(List<Topic> userIdentificationTopics)
		{
			Dictionary<int, String> userStatusDictionary = new Dictionary<int, String>();
			foreach (Topic topic in userIdentificationTopics)
			{
				List<String> tags = topic.Tags;

				// Topics with no tags are skipped without error and add no entry.
				if (tags.Count > 0)
				{
					// Convert.ToInt32 returns 0 for a null tag and throws FormatException for
					// non-numeric text; nothing here catches it, so one bad topic fails the whole
					// call.
					int userId = Convert.ToInt32(tags[0]);

					// On a duplicate user id the first topic's choice wins. For example, topics
					// tagged 42 with Current and then 42 with Former give 42 -> Current.
					if (!userStatusDictionary.ContainsKey(userId))
					{
						userStatusDictionary.Add(userId, topic.GetSelectedChoice());
					}
				}
			}
			return userStatusDictionary;
		}


		public static Dictionary<int, List<Topic>> GetDomainUserDictionary(AssessmentData ad, List<Topic> userIdentificationTopics, bool onlyFormer)
		{
			Dictionary<int, List<Topic>> domainUserDictionary = new Dictionary<int, List<Topic>>();

			foreach (Topic topic in userIdentificationTopics)
			{
				List<String> tags = topic.Tags;

				if (tags.Count > 0)
				{
					int userId = Convert.ToInt32(tags[0]);

					//skip anything that wasn't flagged as "former" when the caller asked
					//for just the terminated users (Tags[0] is the user id)
					if (onlyFormer && !topic.GetSelectedChoice().ToUpper().Contains("FORMER") )
					{ 
						continue;
					}

					// A user id with no matching user record is dropped silently, so a topic can
					// appear in GetUserStatusDictionary and still be in no domain list here.
					User tempUser = ad.GetUserById(userId);

					if (tempUser != null)
					{
						int domainId = tempUser.DomainId;

						// Keys are the user's DomainId, so topics for users in the same domain
						// share one list in input order. For example, users 7 and 9 both in domain
						// 3 give 3 -> [topic for 7, topic for 9].
						if ( !domainUserDictionary.ContainsKey(domainId) ) {
							domainUserDictionary.Add(domainId, new List<Topic>());
						}

						domainUserDictionary[domainId].Add(topic);
					}
				}
			}
			return domainUserDictionary;
		}


		// "S1" heading: every non-system domain account whose user identification
		// status marks it as a former employee or former third party, one table
		// per domain. Such accounts are flagged red as a finding (hasIssues / areMitigated).
		private static void AddFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> userIdentificationTopics, ref bool hasIssues, ref Boolean areMitigated)
		{
			Dictionary<int, String> statusDictionary = GetUserStatusDictionary(userIdentificationTopics);
			// Passing true keeps only topics whose choice contains FORMER in any letter case, so
			// every domain key here has at least one former user with a known user record.
			Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);

			// When there are no topics, or no former user matched a user record, nothing is
			// written and neither flag changes.
			if (userIdentificationTopics.Count > 0 && domainUserDictionary.Count > 0)
			{
				Paragraph paragraph = new Paragraph();
				Run title = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S1", "Former Employees and Former Third Parties with Enabled Accounts"), true, true, true, "red");

				paragraph.Add(title);
				doc.Body.Add(paragraph);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S2", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. The following active accounts designated as former employees or former third parties were identified. These accounts should be disabled or removed. "), HorizontalAlignmentType.Center, true, true, false, "red");
				doc.Body.Add(paragraph1);
				OfficeWordAPIUtil.AddEmptyParagraph(doc,1);

				foreach (int currentDomainId in domainUserDictionary.Keys)
				{
					// The returned name serves both as the caption above this domain's table and
					// as the domain argument of the system-account test below.
					string domainName = ad.GetDomainName(currentDomainId.ToString(), true);
					List<Topic> userTopics = domainUserDictionary[currentDomainId];

					OfficeWordAPIUtil.AddParagraph(doc, domainName, HorizontalAlignmentType.Center, true, false, false);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					Table table = OfficeWordAPIUtil.BasicTable();
					// The widths 34, 33 and 33 add up to 100, and each column's header cell and
					// data cells use the same entry so the columns line up.
					int[] cellWidths = { 34, 33, 33 };
					Cell headerCell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S3", "Username"), HorizontalAlignmentType.Center, true, false,  false, cellWidths[0], "center");
					Cell headerCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S4", "Name"), HorizontalAlignmentType.Center, true, false, false, cellWidths[1], "center");
					Cell headerCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S5", "Status"), HorizontalAlignmentType.Center, true, false, false, cellWidths[2], "center");
					Row tableRow = new Row();

					tableRow.Add(headerCell1);
					tableRow.Add(headerCell2);
					tableRow.Add(headerCell3);

					// The header row goes in at index 0 and data rows are appended at index 1;
					// RowAddMargin is applied to the same header row object after it is already in
					// the table.
					OfficeWordAPIUtil.AddHeaderRowToTable(table, tableRow, 0);
					OfficeWordAPIUtil.RowAddMargin(tableRow);
                    foreach (Topic userTopic in userTopics)
					{

						if ( userTopic.Tags.Count > 0 ) {
							int userId = Convert.ToInt32(userTopic.Tags[0]);
							string status = userTopic.GetSelectedChoice();
							User tempUser = ad.GetUserById(userId);
							// System accounts, judged by username together with the domain name,
							// get no row and cannot raise the flags.
							if (NdHelper.IsSystemUser(tempUser.UserName, domainName)) continue;
							if (tempUser != null) {
								Cell cell1 = OfficeWordAPIUtil.CreateCell(tempUser.UserName, HorizontalAlignmentType.Center, false, false, false, cellWidths[0]);
								Cell cell2 = OfficeWordAPIUtil.CreateCell(tempUser.DisplayName, HorizontalAlignmentType.Center, false, false, false, cellWidths[1]);
								Cell cell3 = OfficeWordAPIUtil.CreateCell(status, HorizontalAlignmentType.Center, false, false, false, cellWidths[2]);

								Row tableRow2 = new Row();
								tableRow2.Add(cell1);
								tableRow2.Add(cell2);
								tableRow2.Add(cell3);

								OfficeWordAPIUtil.AddRowToTable(table, tableRow2, 1);

								// The topic already passed the same FORMER test in
								// GetDomainUserDictionary, so a row that reaches here turns its
								// status cell red and records an issue. A single such row is
								// enough to leave areMitigated false for the rest of the section
								// chain.
								if (status.ToUpper().Contains("FORMER"))
								{
									OfficeWordAPIUtil.ColorCellText(cell3, "red");
									hasIssues = true;
									areMitigated = false;
								}
							}
						}
					}
					// Checked after the loop because a domain can end up with only its header row
					// when every one of its users is skipped as a system account.
					OfficeWordAPIUtil.CheckForEmptyTable(table, 1, "No entries.");
					doc.Body.Add(table);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				}
			}
		}

		// "S6" heading: accounts taken from the compensating control worksheet
		// topics (Tags: user id, username, display name, status, last logon, domain),
		// grouped into one table per domain. Rows whose topic carries a response
		// get a "*" marker and a footnote pointing to the worksheet.
		private static void AddPotentialFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> formerUserTopics, IReportStyle reportStyle, ref bool hasIssues, ref Boolean areMitigated)
		{
            // Rows are built first and grouped by the domain name from the sixth tag, so the
            // heading and explanation below are written only once at least one group exists.
            Dictionary<string, List<Row>> rowData = new Dictionary<string, List<Row>>();
            // Four equal 25-unit columns, shared by the data cells built here and the header cells
            // built when each domain's table is written.
            int[] cellWidths = { 25, 25, 25, 25 };
			// Tracks whether any row in this section ends up with a compensating-control
			// marker (see below), so the trailing "See Compensating Control Worksheet"
			// footnote only gets printed when it has something to refer to.
			Boolean anyNote = false;

			foreach (Topic userTopic in formerUserTopics)
            {
				// Needs at least six tags (indexes 0 to 5). Topics with fewer tags, or with no tag
				// list, are ignored and change neither flag.
				if ( userTopic.Tags != null && userTopic.Tags.Count > 5 ) {
					// The try covers one topic. A non-numeric id, or any failure while building
					// its row, is logged and only that topic is skipped; because the flag updates
					// come last, they stay unchanged for it.
					try {
						int userId = Convert.ToInt32(userTopic.Tags[0]);
						string username = userTopic.Tags[1];
						string displayname = userTopic.Tags[2];
						string userStatus = userTopic.Tags[3];
						string lastLogon = userTopic.Tags[4];
						string domainName = userTopic.Tags[5];
						// A system account is skipped before its domain key is created, so it
						// leaves no entry in rowData.
						if (NdHelper.IsSystemUser(username, domainName)) continue;

						// A last-logon string ending in 1600 or 1601 is replaced by the localized
						// never text. That text is still passed through
						// reportStyle.GetDateFormatted when the cell is built below.
						if (lastLogon.EndsWith("1600") || lastLogon.EndsWith("1601")) {
							lastLogon = IL8NHelper._getstring(category, "S41", "<Never>");
						}

						// The domain key is created before the cells are built. If a later step
						// throws, the domain can remain with an empty list; the rows.Count check
						// when tables are written skips it, though rowData.Count already counts it
						// for the heading test.
						if (!rowData.ContainsKey(domainName)) {
							rowData.Add(domainName, new List<Row>());
						}

						Cell userNameCell = OfficeWordAPIUtil.CreateCell(username, HorizontalAlignmentType.Center, false, false, false, cellWidths[0]);
						Cell displayNameCell = OfficeWordAPIUtil.CreateCell(displayname, HorizontalAlignmentType.Center, false, false, false, cellWidths[1]);
						Cell statusCell = OfficeWordAPIUtil.CreateCell(userStatus, HorizontalAlignmentType.Center, false, false, false, cellWidths[2]);
						Cell lastConnectionDateCell = OfficeWordAPIUtil.CreateCell(reportStyle.GetDateFormatted(lastLogon), HorizontalAlignmentType.Center, false, false, false, cellWidths[3]);
						Row tableRow = new Row();

						tableRow.Add(userNameCell);
						tableRow.Add(displayNameCell);
						tableRow.Add(statusCell);
						tableRow.Add(lastConnectionDateCell);

						// The topic carries a response (a compensating-control note)
						// for this account: append a superscript "*" marker to the
						// first cell and remember to print the footnote later. An
						// account with no response is colored red.
						if ( string.IsNullOrEmpty(userTopic.Response) ) { 
							OfficeWordAPIUtil.ColorRowText(tableRow, "red");
						} else {
							anyNote = true;
							Run marker = OfficeWordAPIUtil.CreateRun("*", false, false, false);
							marker.VerticalAlignment = VerticalAlignment.Superscript;
							try {
								((tableRow.Content[0] as Cell).Content[0] as Paragraph).Add(marker);
							} catch (Exception) {
							}
						}

						// Every accepted row counts as an issue, while areMitigated stays true
						// only as long as every row so far has a response. For example, starting
						// from true, rows with response, no response and response leave it false.
						hasIssues = true;
						areMitigated = areMitigated && !string.IsNullOrEmpty(userTopic.Response);
						rowData[domainName].Add(tableRow);
					}

					catch ( Exception e ) {
						ReportLogger.Log("Error adding section: " + e);
					}
				}
            }

            // The explanation is split into three runs so the worksheet name can be formatted
            // differently from the text around it.
            if (rowData.Count > 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				Paragraph paragraph = new Paragraph();
				Run title = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S6", "Potential Former Employees with Enabled Accounts"), true, true, true, "red");

				paragraph.Add(title);
				doc.Body.Add(paragraph);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				Paragraph paragraph1 = new Paragraph();
				Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S7", "The following user accounts were found to not have user activity in the past 30 days. This could be an indication that the accounts should be disabled.  Security exceptions for these accounts can be found in the "), true, false, false, "red");
				Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S8", "Compensating Control Worksheet"), true, false, true, "red");
				Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S9", "."), true, false, false, "red");

				paragraph1.Add(run1);
				paragraph1.Add(run2);
				paragraph1.Add(run3);
				doc.Body.Add(paragraph1);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				foreach (string domainName in rowData.Keys)
				{
					List<Row> rows = rowData[domainName];

					if (rows.Count > 0)
					{
						OfficeWordAPIUtil.AddParagraph(doc, domainName, HorizontalAlignmentType.Center, true, false, false);
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						// A new table and header row are built for each domain, and they reuse the
						// column widths that the stored data rows were created with.
						Table table = OfficeWordAPIUtil.BasicTable();
						Cell userNameHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Username"), HorizontalAlignmentType.Center, true, false, false, cellWidths[0], "center");
						Cell nameHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Name"), HorizontalAlignmentType.Center, true, false, false, cellWidths[1], "center");
						Cell statusHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Current Status"), HorizontalAlignmentType.Center, true, false, false, cellWidths[2], "center");
						Cell lastLoginHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Last Login"), HorizontalAlignmentType.Center, true, false, false, cellWidths[3], "center");
						Row tableRow = new Row();

						tableRow.Add(userNameHeaderCell);
						tableRow.Add(nameHeaderCell);
						tableRow.Add(statusHeaderCell);
						tableRow.Add(lastLoginHeaderCell);

						OfficeWordAPIUtil.AddHeaderRowToTable(table, tableRow, 0);
						OfficeWordAPIUtil.RowAddMargin(tableRow);

						foreach (Row currRow in rows)
						{
							OfficeWordAPIUtil.AddRowToTable(table, currRow, 1);
							// SetRowTextColor is called with red on every row as it joins the
							// table, whether or not that row carried a marker.
							OfficeWordAPIUtil.SetRowTextColor(currRow, "red");
						}

						doc.Body.Add(table);
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

						// anyNote is set by a marked row in any domain, so when it is true the
						// footnote follows every domain's table, not only the tables that contain
						// a marked row.
						if (anyNote)
						{
							OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
							OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
						}
					}
				}
			}
		}

		// One computer's row for the interactive-login table: the computer name,
		// then success/failure counts for the past 24 hours, past 7 days and
		// past 30 days. Non-zero failure counts are bold.
		private static Row GetInteractiveLoginRow(string computerName, int oneDaySuccessfulLogins, int oneDayFailedLogins, int sevenDaySuccessfulLogins, int sevenDayFailedLogins, int overallSuccessfulLogins, int overallFailedLogins)
		{
			// One 40-unit name column plus six 10-unit count columns, 100 in all, matching the
			// widths the interactive-login section uses for its header cells.
			int[] cellWidths = { 40, 10, 10, 10, 10, 10, 10 };
			Row row = new Row();

			// Cells are filled by index, not in code order: 0 is the name, 1 and 2 are past-day
			// success and failure, 3 and 4 are past-week, and 5 and 6 are overall. Each
			// placeholder cell created in the loop is replaced below.
			Cell[] cells = new Cell[7];
			for (int i = 0; i < cells.Length; i++) cells[i] = new Cell();


			// A null computer name becomes an empty cell.
			cells[0] = OfficeWordAPIUtil.CreateCell(computerName ?? "", HorizontalAlignmentType.Center, false, false, false, cellWidths[0], "");

			// Both branches build the same right-aligned plain cell, so a success count looks the
			// same whether it is zero or not; the same holds for the week and day success counts.
			if(overallSuccessfulLogins > 0)
            {
				cells[5] = OfficeWordAPIUtil.CreateCell(overallSuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[5]);

			} 
			else
            {
				cells[5] = OfficeWordAPIUtil.CreateCell(overallSuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[5]);
			}

			// A non-zero overall failure count is bold but keeps its color, while the week and day
			// failure counts below are bold and red.
			if(overallFailedLogins == 0)
            {
				cells[6] = OfficeWordAPIUtil.CreateCell(overallFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[6]);
			} 
			else
            {
				cells[6] = OfficeWordAPIUtil.CreateCell(overallFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, cellWidths[6]);
				
			}

			if (sevenDaySuccessfulLogins > 0)
			{
				cells[3] = OfficeWordAPIUtil.CreateCell(sevenDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[3]);
				
			}
			else
			{
				cells[3] = OfficeWordAPIUtil.CreateCell(sevenDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[3]);
			}

			if (sevenDayFailedLogins == 0)
			{
				cells[4] = OfficeWordAPIUtil.CreateCell(sevenDayFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[4]);
			}
			else
			{
				cells[4] = OfficeWordAPIUtil.CreateCell(sevenDayFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, cellWidths[4]);
				OfficeWordAPIUtil.ColorCellText(cells[4], "red");
			}

			// Past 24 hours
			if (oneDaySuccessfulLogins > 0)
			{
				cells[1] = OfficeWordAPIUtil.CreateCell(oneDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[1]);
			}
			else
			{
				cells[1] = OfficeWordAPIUtil.CreateCell(oneDaySuccessfulLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[1]);
			}

			// For example, day 0/2, week 5/2 and overall 9/3 give the cells 0, bold red 2, 5, bold
			// red 2, 9 and bold 3.
			if (oneDayFailedLogins == 0)
			{
				cells[2] = OfficeWordAPIUtil.CreateCell(oneDayFailedLogins.ToString(), HorizontalAlignmentType.Right, false, false, false, cellWidths[2]);
			}
			else
			{
				cells[2] = OfficeWordAPIUtil.CreateCell(oneDayFailedLogins.ToString(), HorizontalAlignmentType.Right, true, false, false, cellWidths[2]);
				OfficeWordAPIUtil.ColorCellText(cells[2], "red");
			}

			// Cells are added in index order, so the column layout matches the header no matter in
			// which order they were filled above.
			for (int i = 0; i < cells.Length; i++) row.Add(cells[i]);
			return row;
		}

		// "S15" heading: for each former user, shows the Local/Remote Interactive
		// (i.e. logged on at a keyboard/console or via RDP/terminal services)
		// logon counts in the past 24 hours / 7 days / 30 days (pulled from the
		// logon events via GetLogonEventsForUser). Interactive use by somebody
		// who's supposed to have been terminated is the finding here; a user's
		// table is only added to the document when it has at least one logon row.
		private static void AddInteractiveLoginByFormerUsersSection(WordDocument doc, AssessmentData ad, List<Topic> userIdentificationTopics, ref bool hasIssues, ref Boolean areMitigated)
		{
			// Uses the same former-only grouping as the first section. With no such users this
			// section writes nothing and leaves both flags as they were.
			Dictionary<int, List<Topic>> domainUserDictionary = GetDomainUserDictionary(ad, userIdentificationTopics, true);


			Color primaryColor = System.Drawing.Color.FromArgb(79, 129, 189);
			Color secondaryColor = System.Drawing.Color.FromArgb(184, 204, 228);
			Color tertiaryColor = System.Drawing.Color.FromArgb(219, 229, 241);

			if (domainUserDictionary.Count > 0)
			{
				Paragraph paragraph = new Paragraph();
				Run run = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S15", "Interactive Login by Former Employee and Former Third Parties"), true, true, true, "red");

				paragraph.Add(run);
				doc.Body.Add(paragraph);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);

				// Walk the user identification topics flagged as former, grouped by
				// domain, and for each user show username, display name and the
				// interactive logon events per computer.
				Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Terminated employees and third parties should have their accounts disabled to prevent potential unauthorized access to Cardholder Data. Below represents the Local Interactive Logon and Remote Interactive Logon of former Employees and Third Parties."), HorizontalAlignmentType.Center, true, true, false, "red");
				doc.Body.Add(paragraph2);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				// Stays true until at least one user's table is actually written. It drives both
				// the closing no-issues sentence and the flag updates at the end.
				bool hasNoEvents = true;
				
				foreach (int currentDomainId in domainUserDictionary.Keys)
				{
					string domainName = ad.GetDomainName(currentDomainId.ToString(),true);
					List<Topic> userTopics = domainUserDictionary[currentDomainId];

					if (userTopics.Count > 0)
					{
						foreach (Topic userTopic in userTopics)
						{
							// Topics without tags are skipped; otherwise the first tag is parsed
							// as the user id, as in the dictionary helpers.
							if ( userTopic.Tags.Count > 0 ) {
								var userId = Convert.ToInt32(userTopic.Tags[0]);

								User tempUser = ad.GetUserById(userId);

								// could be domain mixups or weirdness like the user no longer exists
								if (tempUser == null) continue;

								// Events come keyed first by computer id and then by logon type
								// string, and each key holds a list of events carrying the failed,
								// Count, countLastWeek and countLastDay values summed below.
								Dictionary<int, Dictionary<string, List<LogonEvent>>> logonEvents = ad.GetLogonEventsForUser(userId, true);

								bool logonEntries = false;

								int[] cellWidths = { 40, 10, 10, 10, 10, 10, 10 };

								// A fresh table and border set is built for every user, and the
								// table is added to the document only if at least one logon row is
								// found for that user.
								Table LoginEventTable = OfficeWordAPIUtil.BasicTable();

								// Thick white borders are assigned to specific header cells
								// further down so the three period groups stand apart.
								BottomBorder btmBorder = new BottomBorder();
								btmBorder.Style = StandardBorderStyle.Thick;
								btmBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

								LeftBorder leftBorder = new LeftBorder();
								leftBorder.Style = StandardBorderStyle.Thick;
								leftBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

								RightBorder rightBorder = new RightBorder();
								rightBorder.Style = StandardBorderStyle.Thick;
								rightBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

								TopBorder topBorder = new TopBorder();
								topBorder.Style = StandardBorderStyle.Thick;
								topBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

								// GridSpan 7 lets this single banner cell cover the whole width of
								// the seven-column table.
								Cell cellInteractiveLogon = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Interactive Logon (logon at keyboard and screen of system)"), HorizontalAlignmentType.Center, false, true, false, 50);
								cellInteractiveLogon.GridSpan = 7;
								Row rowInteractiveLogon = new Row();
								rowInteractiveLogon.Add(cellInteractiveLogon);

								OfficeWordAPIUtil.AddRowToTable(LoginEventTable, rowInteractiveLogon);

								Cell computerNameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Computer"), HorizontalAlignmentType.Center, true, false, false, cellWidths[0], "center");
								OfficeWordAPIUtil.CellAlignment(computerNameCell, "center");
								Cell pastComputerCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Past 24 hours"), HorizontalAlignmentType.Left, true, false, false, cellWidths[1], "center");
								Cell pastComputerCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, cellWidths[2], "center");
								Cell pastUserCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Past 7 days"), HorizontalAlignmentType.Left, true, false, false, cellWidths[3], "center");
								Cell pastUserCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, cellWidths[4], "center");
								Cell pastUserCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Past 30 days"), HorizontalAlignmentType.Left, true, false, false, cellWidths[5], "center");
								Cell pastUserCell4 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, cellWidths[6], "center");

								// This makes the header text vertical center in the cell since we're going to merge down.
								computerNameCell.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);


								Row tableRow = new Row();

								tableRow.Add(computerNameCell);
								tableRow.Add(pastComputerCell);
								tableRow.Add(pastComputerCell2);
								tableRow.Add(pastUserCell);
								tableRow.Add(pastUserCell2);
								tableRow.Add(pastUserCell3);
								tableRow.Add(pastUserCell4);

								OfficeWordAPIUtil.AddHeaderRowToTable(LoginEventTable, tableRow, 0);
								OfficeWordAPIUtil.RowAddMargin(tableRow);

								// Indexes 0, 1, 3 and 5 start a horizontal merge, and 2, 4 and 6
								// continue the one to their left. Each period caption therefore
								// spans its Success and Failure columns, while Computer stays a
								// single column.
								int cellcount = 0;
								foreach ( Cell c in tableRow.Content ) {
									switch (cellcount) {
										case 0:
										case 1:
										case 3:
										case 5:
											c.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Restart };
											break;
										default:
											c.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
											break;
									}
									cellcount++;
								}

								Cell computerNameCell2 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, cellWidths[0]);
								Cell successfulHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S22", "Success"), HorizontalAlignmentType.Center, false, false, false, cellWidths[1]);
								Cell failedHeaderCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S23", "Failure"), HorizontalAlignmentType.Center, false, false, false, cellWidths[2]);
								Cell successfulHeaderCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S24", "Success"), HorizontalAlignmentType.Center, false, false, false, cellWidths[3]);
								Cell failedHeaderCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S25", "Failure"), HorizontalAlignmentType.Center, false, false, false, cellWidths[4]);
								Cell successfulHeaderCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S26", "Success"), HorizontalAlignmentType.Center, false, false, false, cellWidths[5]);
								Cell failedHeaderCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S27", "Failure"), HorizontalAlignmentType.Center, false, false, false, cellWidths[6]);

								// This continues the vertical merging of the "computer" text in the header.
								// the start and continuation of this merge are set in computerNameCell and computerNameCell2
								// respectively
								computerNameCell2.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);

								Row tableRow2 = new Row();

								tableRow2.Add(computerNameCell2);
								tableRow2.Add(successfulHeaderCell);
								tableRow2.Add(failedHeaderCell);
								tableRow2.Add(successfulHeaderCell2);
								tableRow2.Add(failedHeaderCell2);
								tableRow2.Add(successfulHeaderCell3);
								tableRow2.Add(failedHeaderCell3);

								OfficeWordAPIUtil.AddHeaderRowToTable(LoginEventTable, tableRow2, 0);

								// Borders

								// after this point, row styles shift because the above changes applied vertical merges on the
								// 1st row and horizontal merges on the 2nd row. This sections applied borders so 
								// the effect is transparent

								successfulHeaderCell.TopBorder = topBorder;
								failedHeaderCell.TopBorder = topBorder;
								failedHeaderCell.RightBorder = rightBorder;
								successfulHeaderCell2.TopBorder = topBorder;
								successfulHeaderCell2.LeftBorder = leftBorder;
								failedHeaderCell2.TopBorder = topBorder;
								failedHeaderCell2.RightBorder = rightBorder;
								successfulHeaderCell3.TopBorder = topBorder;
								successfulHeaderCell3.LeftBorder = leftBorder;
								failedHeaderCell3.TopBorder = topBorder;

								pastComputerCell.BottomBorder = btmBorder;
								pastComputerCell.RightBorder = rightBorder;
								pastUserCell.BottomBorder = btmBorder;
								pastUserCell.RightBorder = rightBorder;
								pastUserCell.LeftBorder = leftBorder;
								pastUserCell3.BottomBorder = btmBorder;
								pastUserCell3.LeftBorder = leftBorder;


								// Rows are collected per logon type first, so all local
								// interactive rows go under the first banner and all remote rows
								// under the second, instead of being interleaved by computer.
								Dictionary<string, List<Row>> orderedRows = new Dictionary<string, List<Row>>();
								List<string> logonTypes = new List<string>() { "INTERACTIVE", "REMOTE" };

								orderedRows.Add(logonTypes[0], new List<Row>());
								orderedRows.Add(logonTypes[1], new List<Row>());

								// Each computer id yields at most one row per logon type. The
								// Computer record is fetched once per computer, and its Name
								// labels those rows.
								foreach (int logonComputerId in logonEvents.Keys)
								{
									Computer computer = ad.GetComputerDetails(logonComputerId, AssessmentData.ComputerParts.Base);

									foreach (string logonType in logonTypes)
									{
										int oneDaySuccessfulLogins = 0;
										int oneDayFailedLogins = 0;
										int sevenDaySuccessfulLogins = 0;
										int sevenDayFailedLogins = 0;
										int overallSuccessfulLogins = 0;
										int overallFailedLogins = 0;


										// Failed events add into the failure totals and all others
										// into the success totals. For example, a failed event
										// with Count 3, countLastWeek 2 and countLastDay 1, plus a
										// successful one with 10, 4 and 0, give day 0/1, week 4/2
										// and overall 10/3.
										foreach (LogonEvent le in logonEvents[logonComputerId][logonType])
										{
											if(le.failed)
                                            {
												overallFailedLogins += le.Count;
												sevenDayFailedLogins += le.countLastWeek;
												oneDayFailedLogins += le.countLastDay;
                                            } 
											else
                                            {
												overallSuccessfulLogins += le.Count;
												sevenDaySuccessfulLogins += le.countLastWeek;
												oneDaySuccessfulLogins += le.countLastDay;
                                            }
										}

										// A computer with no events of this type in any period
										// gets no row for it.
										if(overallFailedLogins == 0 && overallSuccessfulLogins == 0 && sevenDayFailedLogins == 0 && sevenDaySuccessfulLogins == 0 && oneDayFailedLogins == 0 && oneDaySuccessfulLogins == 0)
                                        {
											continue;
                                        }

										Row tableRow3 = GetInteractiveLoginRow(computer.Name, oneDaySuccessfulLogins, oneDayFailedLogins, sevenDaySuccessfulLogins, sevenDayFailedLogins, overallSuccessfulLogins, overallFailedLogins);

										// Within each logon type's list, rows keep the order in
										// which the computer ids were visited.
										orderedRows[logonType].Add(tableRow3);

									}
								};

								int tableRowIndex = 1;
								// Local Interactive first
								if (orderedRows.ContainsKey("INTERACTIVE"))
								{
									
									// Any row from either list sets logonEntries, and that flag
									// alone decides whether this user's caption and table are
									// written.
									foreach (Row currRow in orderedRows[logonTypes[0]])
									{
										OfficeWordAPIUtil.AddRowToTable(LoginEventTable, currRow, 1);
										logonEntries = true;
										tableRowIndex++;
									}
								}

								// Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)
								Cell cellRemoteLogon = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S28", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), HorizontalAlignmentType.Center, false, true, false, 50);
								// The remote banner row is added even when there are no remote
								// rows, so a written table always shows both banners.
								cellRemoteLogon.GridSpan = 7;
								Row rowRemoteLogon = new Row();
								rowRemoteLogon.Add(cellRemoteLogon);

								OfficeWordAPIUtil.AddRowToTable(LoginEventTable, rowRemoteLogon);

								tableRowIndex = 1;
								if (orderedRows.ContainsKey("REMOTE"))
								{

									foreach (Row currRow in orderedRows[logonTypes[1]])
									{
										LoginEventTable.Add(currRow);
										logonEntries = true;
										tableRowIndex++;
									}
								};

								// A user with no rows gets no caption and no table, only the
								// spacer paragraph below, which is added either way.
								if (logonEntries)
								{
									OfficeWordAPIUtil.AddParagraph(doc, domainName + "\\" + tempUser.UserName + " (" + tempUser.DisplayName + ")", HorizontalAlignmentType.Center, true, false, false);
									OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
									doc.Body.Add(LoginEventTable);
									hasNoEvents = false;
								}
								OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
							}
						}
					}
				}

				if (hasNoEvents)
				{
					// Reached when the section had former users but none of them had a logon row,
					// so the heading and explanation are followed by this sentence instead of
					// tables.
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S29", "No issues with terminated users detected."), HorizontalAlignmentType.Center, true, true, false);
				}

				// hasIssues is assigned, not combined, so once this block runs it reflects only
				// whether a logon table was written. areMitigated is combined and can only go from
				// true to false here.
				hasIssues = !hasNoEvents;
				areMitigated = areMitigated && hasNoEvents;
			}
		}

		// The 8.1.2 section's entry point. It needs both the user identification
		// worksheet and the compensating controls worksheet; when either is
		// missing nothing further is written. When both exist but neither holds
		// any relevant topics, a fixed "no issues" sentence is written instead
		// of the former-user, potential-former-user and interactive-login sections.
		public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, IReportStyle reportStyle, ref bool hasIssues, ref bool areMitigated)
		{
			// The bookmark, heading and requirement block are written before any worksheet check,
			// so the section heading appears even when the worksheets are missing.
			OfficeWordAPIUtil.AddBookmark("Section2.8.1.2", doc);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S30", "2.8.1.2 - Termination Procedures"), "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

			// The requirement number and its text are localized separately, and the number gets a
			// leading space before being passed in.
			Paragraph PciDssRequirementParagraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S31", "8.1.3"), IL8NHelper._getstring(category, "S32", "Immediately revoke access for any terminated users."), Maincategory);
			// Left empty on purpose; it sits between the requirement and the guidance inside the
			// bordered block.
			Paragraph PciDssGuidanceParagraph = new Paragraph();

			Paragraph expectedTesting = OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S33", "If an employee has left the company and still has access to the network via their user account, unnecessary or malicious access to cardholder data could occur- either by the former employee or by a malicious user who exploits the old and/or unused account. To prevent unauthorized access, user credentials and other authentication methods therefore need to be revoked promptly (as soon as possible) upon the employee's departure."), Maincategory);

			OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { PciDssRequirementParagraph, PciDssGuidanceParagraph, expectedTesting });
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			Survey.Model.Survey userTermintationSurvey = null;
			Survey.Model.Survey compensatingControlsSurvey = null;

			// Only the first worksheet with this title is used; the loop exits after one item, and
			// the same holds for the compensating controls worksheet below.
			foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
			{
				userTermintationSurvey = survey;
				break;
			}

			foreach (Survey.Model.Survey survey in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET))
			{
				compensatingControlsSurvey = survey;
				break;
			}

			// If either worksheet is absent, the section ends after the requirement block and
			// neither flag is touched.
			if (userTermintationSurvey != null && compensatingControlsSurvey != null)
			{
				List<Topic> compensatingControlTopics = SurveyHelper.GetTopicWithId(compensatingControlsSurvey, "CCW_8_1_3");
				List<Topic> userIdentificationTopics = SurveyHelper.GetTopicWithId(userTermintationSurvey, "USERIDENTIFICATION");

				// The no-issues sentence is used only when both topic lists are empty. If either
				// list has topics, all three sections run, and each one decides for itself whether
				// it has anything to write.
				if (compensatingControlTopics.Count == 0 && userIdentificationTopics.Count == 0)
				{
					Paragraph paragraph = new Paragraph();
					// The sentence is built from seven runs so the three report names can be
					// formatted differently from the joining text. The flags stay unchanged on
					// this path.
					Run run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S34", "No issues were noted.  See the "), true, true, false);
					Run run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S35", "User Identification Worksheet"), true, true, true);
					Run run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S36", ", "), true, true, false);
					Run run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S37", "User Behavior Analysis"), true, true, true);
					Run run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S38", ", and "), true, true, false);
					Run run6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S39", "Login History by Computer Report"), true, true, true);
					Run run7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S40", "."), true, true, false);

					paragraph.Add(run1);
					paragraph.Add(run2);
					paragraph.Add(run3);
					paragraph.Add(run4);
					paragraph.Add(run5);
					paragraph.Add(run6);
					paragraph.Add(run7);
					doc.Body.Add(paragraph);
				}
				else
				{
					// Order matters for the flags. The first two sections can set hasIssues and
					// clear areMitigated, and the interactive-login section then reassigns
					// hasIssues whenever it has former users to list.
					AddFormerUsersSection(doc, ad, userIdentificationTopics, ref hasIssues, ref areMitigated);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					AddPotentialFormerUsersSection(doc, ad, compensatingControlTopics, reportStyle, ref hasIssues, ref areMitigated);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					// Gets the user identification topics again, not the compensating control
					// ones, and does its own former-only filtering.
					AddInteractiveLoginByFormerUsersSection(doc, ad, userIdentificationTopics, ref hasIssues, ref areMitigated);
				}
			}
		}
	}
}
