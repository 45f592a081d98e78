/*
 * Builds three sections of a HIPAA evidence Word document: the Firewall chapter, its external
 * vulnerability scan subsection, and the applications and data criticality analysis that lists
 * local mailbox files. Firewall writes the chapter heading and then calls AccessAuthorization,
 * FirewallProtectionAgainstMaliciousSoftware and ExternalVulnerabilityScan in that order, so the
 * subsections follow the heading. The scan section reads OpenVAS scan results and worksheet
 * exceptions (ccwIssue). Hosts whose exception entry carries mitigation text get an asterisk and
 * "ccw" coloring. All localized strings are looked up through the shared static _category.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
		/// <summary>
		/// Writes subsection 6.3. It builds a host summary table from the OpenVAS scans and marks
		/// hosts covered by mitigated "ExternalVulCritical" or "ExternalVulMedium" exceptions, then
		/// appends the high/medium NVT table. ovb must be an OpenVas7Builder, because it is cast to
		/// that type.
		/// </summary>
		static void ExternalVulnerabilityScan(WordDocument doc, AssessmentData ad, OpenVasBuilder ovb, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{
			// The bookmark goes in before the heading, so it points at the start of this
			// subsection.
			OfficeWordAPIUtil.AddBookmark("Firewall3", doc, null, null);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S332", "6.3 - External Vulnerability Scan"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			
			Paragraph intro = new Paragraph();
			Run r_bold = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), true, false, false);
			Run r_text = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false, false, false);
			intro.Add(r_bold);
			intro.Add(r_text);

			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { intro });

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);

			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S335", "As part of our routine procedure to ensure protection from external threats, we have conducted an external vulnerability scan. The following external IP addresses were scanned and accessed:"), HorizontalAlignmentType.Center, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);

			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S336", "Host Summary"), HorizontalAlignmentType.Center, true, false, false);
			
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false);


			
			// If the cast or GetScans throws, the error is only logged, and the method goes on
			// with whatever openvasscandata holds.
			List<OpenVas7Scan> openvasscandata = null;
			try
            {
				openvasscandata = ((OpenVas7Builder)ovb).GetScans();
			} catch (Exception e)
            {
				ReportLogger.Log("Error generating document: " + e.ToString());
			}

			// The JSON round trip gives a separate copy of the scan list. The NVT table below then
			// works on objects that are not shared with the summary table.
			List<OpenVas7Scan> openvasscanhighdata = JsonConvert.DeserializeObject<List<OpenVas7Scan>>(JsonConvert.SerializeObject(openvasscandata));
			// This single superscript " *" run is added to every marked host cell.
			Run run2 = OfficeWordAPIUtil.CreateRun(" *", false, false, false);

			run2.VerticalAlignment = VerticalAlignment.Superscript;

			// Both flags stay false when ccwIssue is null. The marking blocks below rely on that,
			// because they dereference ccwIssue only when a flag is set.
			bool hasCriticalException = false;
			bool hasMediumException = false;
			if (ccwIssue != null)
			{
				hasCriticalException = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulCritical");
				hasMediumException = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulMedium");
			}

			// The row loop assumes each row has at least seven cells. Column 0 holds the host,
			// column 2 the count summed for critical exceptions, and column 3 the count summed for
			// medium ones. The last row is read further down as the totals row.
			var newTable = NetworkAssessment.Reports.SecurityAssessmentReports.VulnerbilityScanDetailReport2.AddSummaryHostsTableReportModernization(true, doc, openvasscandata.ToArray(), true);
			int vulCount = 0;
			int vulCount2 = 0;
			
			// Every row is scanned, header and totals included. Rows whose first-cell text matches
			// no exception IP are left unchanged.
			foreach (Row row in newTable.Content)
			{
				Cell cell = (Cell)row.Content[0];
				Paragraph paragraph = (Paragraph)cell.Content[0];
				Run run = (Run)paragraph.Content[0];
				foreach (Independentsoft.Office.IContentElement runContent in run.GetContentElements())
				{
					string cellType = runContent.GetType().ToString();
					if (runContent is Independentsoft.Office.Word.Text)
					{
						Independentsoft.Office.Word.Text text = (Independentsoft.Office.Word.Text)runContent;
						string cellText = text.Value;
						string[] split = text.Value.Split(null);
						if (split.Length > 0)
						{
							cellText = split[0];
						}
						
						if (hasCriticalException)
						{
							var crit = ccwIssue.Find(x => x.issueCodeId == "ExternalVulCritical");
							bool issueMatch = crit.subItems.Exists(x => x.subItem.Split('/').ToList().Any(z => z == " IP: " + cellText));

							// Find returns the first matching subItem, so only that entry's
							// mitigatesText decides whether the row is marked.
							if(issueMatch && crit.subItems.Find(x => x.subItem.Split('/').ToList().Any(z => z == " IP: " + cellText)).mitigatesText != null)
                            {
								// The host cell is replaced with a new bold, centered cell holding
								// the original text plus the asterisk run. Border and "ccw" color
								// are then applied to it and to the other six cells of the row.
								cell = new Cell();
								Paragraph paragraph2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);
								Run r = OfficeWordAPIUtil.CreateRun(text.Value, true, false, false);
								r.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
								try
								{
									// The row's critical count from column 2 goes into vulCount.
									// If the text does not parse as an integer, the catch swallows
									// it and nothing is added.
									int vulCount3 = 0;
									string cellTextVulCount = OfficeWordAPIUtil.TextFromCell((Cell)row.Content[2]);

									vulCount3 = int.Parse(cellTextVulCount);

									vulCount += vulCount3;

								}
								catch (Exception e9) { }

								paragraph2.Add(r);
								paragraph2.Add(run2);

								cell.Add(paragraph2);
								row.Content[0] = cell;
								OfficeWordAPIUtil.AddBorderCell((Cell)row.Content[0], -1, 1, -1, -1);
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[4], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[5], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[6], "ccw");
							}
						}

						// This does the same marking as the critical block, for medium exceptions,
						// summing column 3 into vulCount2. A host listed under both codes has its
						// cell replaced twice and is counted in both sums.
						if (hasMediumException)
						{
							var crit = ccwIssue.Find(x => x.issueCodeId == "ExternalVulMedium");
							bool issueMatch = crit.subItems.Exists(x => x.subItem.Split('/').ToList().Any(z => z == " IP: " + cellText));

							if (issueMatch && crit.subItems.Find(x => x.subItem.Split('/').ToList().Any(z => z == " IP: " + cellText)).mitigatesText != null)
                            {
								cell = new Cell();
								// A plain Paragraph is used here, unlike the critical branch,
								// which builds its paragraph through CreateParagraph with center
								// alignment.
								Paragraph paragraph2 = new Paragraph();
								Run r = OfficeWordAPIUtil.CreateRun(text.Value, true, false, false);
								r.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
								try
								{
									int vulCount22 = 0;
									string cellTextVulCount = OfficeWordAPIUtil.TextFromCell((Cell)row.Content[3]);

									vulCount22 = int.Parse(cellTextVulCount);

									vulCount2 += vulCount22;

								}
								catch (Exception e9) { }

								paragraph2.Add(r);
								paragraph2.Add(run2);

								cell.Add(paragraph2);
								row.Content[0] = cell;
								OfficeWordAPIUtil.AddBorderCell((Cell)row.Content[0], -1, 1, -1, -1);
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[2], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[3], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[4], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[5], "ccw");
								OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[6], "ccw");
							}
						}
					}
				}
			}

			if (newTable != null)
			{
				if (newTable.Content.Count > 0)
				{
					// The last row is read as the totals row. When the counts summed from marked
					// hosts equal a column's total, every finding in that column is covered by an
					// exception, and the total cell gets an asterisk too.
					Row lastRow = (Row)newTable.Content[newTable.Content.Count - 1];

					try
					{
						int totalHigh = -1;
						// Column 3 (medium) is compared with vulCount2. For example, marked hosts
						// with 2 and 3 medium findings against a total of 5 earn the asterisk; a
						// total of 6 does not. A zero total or unparsable text leaves the cell as
						// it is.
						string cellTextVulCount = OfficeWordAPIUtil.TextFromCell((Cell)lastRow.Content[3]);

						totalHigh = int.Parse(cellTextVulCount);

						if (totalHigh > 0)
						{
							if (vulCount2 == totalHigh)
							{
								OfficeWordAPIUtil.AddAsterisk((Cell)lastRow.Content[3]);
								OfficeWordAPIUtil.SetCellTextColor((Cell)lastRow.Content[3], "ccw");
							}
						}

					}
					catch (Exception e1) { }
					try
					{ 
						int totalHigh = -1;
						// Column 2 (critical) is checked the same way against vulCount.
						string cellTextVulCount = OfficeWordAPIUtil.TextFromCell((Cell)lastRow.Content[2]);

						totalHigh = int.Parse(cellTextVulCount);

						if (totalHigh > 0)
						{
							if (vulCount == totalHigh)
							{
								OfficeWordAPIUtil.AddAsterisk((Cell)lastRow.Content[2]);
								OfficeWordAPIUtil.SetCellTextColor((Cell)lastRow.Content[2], "ccw");
							}
						}
					}
					catch (Exception e) { }
				}
			}
			

			// The table is added only after all cell replacements, so the document gets the marked
			// version.
			doc.Body.Add(newTable);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);


			// only have this appear if there are some user defined exceptions
			bool hasIssue = false;
			// These flags only ask whether either exception code has any subItem with mitigation
			// text. This is independent of whether a host row was actually marked.
			bool hasIssue2 = false;
			if (ccwIssue != null)
            {
				bool z_1 = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulCritical");
				if (z_1)
				{
					hasIssue = ccwIssue.Find(x => x.issueCodeId == "ExternalVulCritical").subItems.Exists(x => x.mitigatesText != null);
				}

				bool z_2 = ccwIssue.Exists(x => x.issueCodeId == "ExternalVulMedium");
				if (z_2)
				{
					hasIssue2 = ccwIssue.Find(x => x.issueCodeId == "ExternalVulMedium").subItems.Exists(x => x.mitigatesText != null);
				}
            }


			// The footnote explaining the asterisk is printed below the summary table and again
			// after the NVT table.
			if (hasIssue | hasIssue2)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			}

			// The NVT table gets the copied scan list and the exceptions, tagged with the HIPAA
			// module.
			ComplianceHelper.AddHighOrMediumNvtTablereportModernization(doc, openvasscanhighdata, false, null, ccwIssue, NetworkAssessment.Survey.Model.Survey.InFormModule.HIPAA);



			if (hasIssue | hasIssue2)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw", true);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			}
		}

		/// <summary>
		/// Writes chapter 6. It anchors the "Firewall" bookmark and heading first, then emits the
		/// three subsections with blank paragraphs between them.
		/// </summary>
		static void Firewall(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, OpenVasBuilder ovb, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
		{
			OfficeWordAPIUtil.AddBookmark("Firewall", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S337", "6 - Firewall"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			AccessAuthorization(doc, onsiteSurvey, ccwIssue);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2, false, false, null);
			FirewallProtectionAgainstMaliciousSoftware(doc, onsiteSurvey, ccwIssue);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2, false, false, null);
			ExternalVulnerabilityScan(doc, ad, ovb, ccwIssue);
		}

	

		/// <summary>
		/// Always returns false.
		/// </summary>
		public static bool HasEmailApplicationsAndDataCriticalityAnalysis()
		{
			bool result = false;
			return result;
		}

		/// <summary>
		/// Writes subsection 7.1. It collects computer ids the survey marks as "HAS EPHI", reads
		/// the hipaaMailFiles table, and lists the mailbox file names for all other computers, one
		/// row each.
		/// </summary>
		static void ApplicationsAndDataCriticalityAnalysis(WordDocument doc, AssessmentData ad, Survey.Model.Survey computerIdentificationSurvey)
		{
			OfficeWordAPIUtil.AddBookmark("Email1", doc, null, null);
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S338", "7.1 - Applications and Data Criticality Analysis"), "Heading 2");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);

			Paragraph intro = new Paragraph();
			Run r_bold = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S339", "§164.308(a)(7)(ii)(e): "), true, false, false);
			Run r_text = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S340", "Assess the relative criticality of specific applications and data in support of other contingency plan components."), false, false, false);
			intro.Add(r_bold);
			intro.Add(r_text);

			ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { intro });

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S341", "Email is stored locally on the following computers that were marked as not having ePHI:"), HorizontalAlignmentType.Center, false, false, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1, false, false, null);
			// Keys are computer ids marked as having ePHI. Only the keys are used later, to
			// exclude those computers.
			Dictionary<int, string> computerIds_existsAlreadyPCIdentify = new Dictionary<int, string>();
			bool tabularCI = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);
			if (tabularCI)
			{
				List<Topic> hasEphiTopic = SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey, SurveyHelper.TopicStyle.Table);
				foreach (Topic item in hasEphiTopic)
				{
					// In the tabular survey, the first tag of each row must parse as an integer
					// computer id. A non-numeric tag makes Convert.ToInt32 throw, and the row is
					// skipped. The response comparison ignores case.
					List<RowResponse> rowResponses = SurveyHelper.GetRowsWithResponse(item, 5);
					foreach (var rowResponse in rowResponses)
					{
						if (rowResponse.Row.Tags.Count < 1)
						{
							continue;
						}
						string cid = rowResponse.Row.Tags[0].ToString();
						try
						{
							int i = System.Convert.ToInt32(cid);
							// The first entry for an id wins, and later rows for the same id are
							// ignored.
							if (!computerIds_existsAlreadyPCIdentify.ContainsKey(i))
							{
								if (rowResponse.Response != null && rowResponse.Response.ToUpper() == "HAS EPHI")
								{
									computerIds_existsAlreadyPCIdentify.Add(i, item.GetSelectedChoice());
								}
							}
						}
						catch (Exception e) { }
					}
				}
			}
			else
			{
				// The non-tabular survey holds one "CI_1000" topic per computer, with the id in
				// its first tag and the answer in its selected choice.
				List<Topic> hasEphiTopic = SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000");
				foreach (Topic item in hasEphiTopic)
				{
					if (item.Tags.Count < 1)
					{
						continue;
					}
					string cid = item.Tags[0];
					try
					{
						int i = System.Convert.ToInt32(cid);
						if (!computerIds_existsAlreadyPCIdentify.ContainsKey(i))
						{
							if (item.GetSelectedChoice() != null && item.GetSelectedChoice().ToUpper() == "HAS EPHI")
							{
								computerIds_existsAlreadyPCIdentify.Add(i, item.GetSelectedChoice());
							}
						}
					}
					catch (Exception e) { }
				}
			}



			
			
			// Mail file rows are grouped by computer id. Rows for computers marked as having ePHI
			// are skipped, so only the rest appear in the table.
			Dictionary<int, List<string>> computerId_mailfiles = new Dictionary<int, List<string>>();
			DataTable maildt = new DataTable();
			ad.db.GetDataTable("select * from hipaaMailFiles", ref maildt);
			foreach (DataRow r in maildt.Rows)
			{
				int computerId = SQLiteDatabase.GetIntFromDataRow(r, "computerId");
				string filename = SQLiteDatabase.GetStringFromDataRow(r, "filename");
				string matchingExtension = SQLiteDatabase.GetStringFromDataRow(r, "matchingExtension");
				if (computerIds_existsAlreadyPCIdentify.ContainsKey(computerId))
				{
					continue;
				}
				if (!computerId_mailfiles.ContainsKey(computerId))
				{
					computerId_mailfiles.Add(computerId, new List<string>());
				}
				computerId_mailfiles[computerId].Add(filename);
			}

			var newTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			int[] array = new int[3]
			{
				23,
				54,
				23
			};
			// Header widths of 23, 54 and 23 add up to 100. Each data cell below uses the same
			// width as its column.
			Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S342", "Computer"), HorizontalAlignmentType.Center, false, false, false, 23);
			Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S343", "Mailbox Files"), HorizontalAlignmentType.Center, false, false, false, 54);
			Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S344", "Verified No ePHI sent through Email Account"), HorizontalAlignmentType.Center, false, false, false, 23);
			Row row = new Row();
			row.Add(c1);
			row.Add(c2);
			row.Add(c3);
			ReportModernUtil.AddHeaderRowToTableReportModernization(newTable, row, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, -1, -1, false);

			foreach (int cid in computerId_mailfiles.Keys)
			{
				List<string> mailfiles = computerId_mailfiles[cid];

				

				List<Paragraph> para2 = new List<Paragraph>();
				// Duplicates are found by bare file name. The same name in two folders of one
				// computer is listed once. A path that makes GetFileName throw is skipped.
				List<string> uniqueFiles = new List<string>();
				foreach (string mailfile in mailfiles)
				{
					try
					{
						string linkPref = Path.GetFileName(mailfile);
						if (uniqueFiles.Contains(linkPref))
						{
							continue;
						}
						para2.Add(OfficeWordAPIUtil.CreateParagraph(linkPref, HorizontalAlignmentType.Center, false, false, false));
						uniqueFiles.Add(linkPref);
					}
					catch (Exception e) { }
				}
				// A row is added for each key the id filter returns, and the key is shown as the
				// computer name.
				Dictionary<string, int> computerIds = ad.GetComputers("id = " + cid);
				foreach (string r in computerIds.Keys)
				{
					
					Row row2 = new Row();

					Cell cell = OfficeWordAPIUtil.CreateCell(r, HorizontalAlignmentType.Center, false, false, false, 23);
					// If the computer has no listable files, cellFile stays an empty Cell without
					// a set width. Otherwise the first paragraph creates the cell and the rest are
					// appended to it.
					Cell cellFile = new Cell();
					bool firstFile = true;
					foreach (var friendlyfile in para2)
                    {
						if (firstFile)
						{
							cellFile = OfficeWordAPIUtil.CreateCell(friendlyfile, 54);
							firstFile = false;
						}
						else
						{
							cellFile.Add(friendlyfile);
						}
					}
					// The verification column is left blank.
					var cellLast = OfficeWordAPIUtil.CreateCell(" ", HorizontalAlignmentType.Center, false, false, false, 23);


					row2.Content.Add(cell);
					row2.Content.Add(cellFile);
					row2.Content.Add(cellLast);

					ReportModernUtil.AddRowToTableReportModernization(newTable, row2, 1, OfficeWordAPIUtil.ReportModernizationTableType);

				}
				
			}

			// Text size is set once, after all data rows are in.
			OfficeWordAPIUtil.TableTextSize(newTable);

			ReportModernUtil.GDPRAddRowToTableNoEntriesReportModernization(newTable, OfficeWordAPIUtil.DefaultTableFontSize);
			doc.Body.Add(newTable);
		}
	}
}
