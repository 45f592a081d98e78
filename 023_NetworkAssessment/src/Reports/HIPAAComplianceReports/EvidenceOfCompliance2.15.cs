/*
 * Builds the evidence-of-compliance patch table for a HIPAA Word report and decides whether
 * malicious-software protection findings exist. AddPatchRangesTable merges MBSA update results
 * with Windows Update patch summaries. It writes one group of rows for each machine that has
 * issues and matching computer records, with the IP and name cells merged down the group. It then
 * makes a second pass over the finished table to bold and flag IPs that a customer mitigation
 * entry covers, and two helpers style the machine cells and the failed-issue cells.
 * HasProtectionAgainstMaliciousSoftwareIssue reads per-computer agent data and MBSA range results
 * from the assessment database and returns true when any of its checks finds a problem.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields.Enumerations;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.IL8N;
using System.Windows.Forms;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	public partial class EvidenceOfCompliance2
	{
		/// <summary>
		/// Localization category used with the S236 to S240 string keys for the table headings.
		/// </summary>
		private static string _category = "EvidenceOfCompliance";
		public static int id = 0;
		/// <summary>
		/// Appends an empty paragraph and then the finished table to the document body; when
		/// ccwIssue is null both flags stay false and no IP cell is flagged.
		/// </summary>
		public static void AddPatchRangesTable(
			WordDocument assessmentDoc, 
			SQLite.Data.AssessmentData data, 
			List<HIPAACCW> ccwIssue) {
			// assistance mitigates one issue each
			bool LotsSecurityPatches = false;
			bool FewSecurityPatches = false;
			// which issues the customer can mitigate
			if (ccwIssue != null) {
				// Each flag turns on the matching mitigation lookup in the second pass; that
				// lookup uses Find, so only the first entry with the code is consulted.
				LotsSecurityPatches = ccwIssue.Exists(x => x.issueCodeId == "LotsSecurityPatches");
				FewSecurityPatches = ccwIssue.Exists(x => x.issueCodeId == "FewSecurityPatches");
			}
			
			OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
			List<Msba> mbsa = data.GetMbsaUpdatesOutput();

			List<Msba> additionalList = data.GetMbsaPatchSummaryFromWindowsUpdates();

			// Windows Update summaries are appended after the MBSA results, so their machine
			// groups follow in the table in that order.
			mbsa.AddRange(additionalList);

			Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
						

			// The widths of the five columns add up to 100.
			int[] colWidths = new int[5] { 15, 20, 22, 22, 21 };
			Cell col0 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S236", "IP Address"), HorizontalAlignmentType.Left, true, false, false, colWidths[0], "");
			Cell col1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S237", "Computer Name"), HorizontalAlignmentType.Left, true, false, false, colWidths[1], "");
			Cell col2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S238", "Issue"), HorizontalAlignmentType.Left, true, false, false, colWidths[2], "");
			Cell col3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S239", "Score"), HorizontalAlignmentType.Left, true, false, false, colWidths[3], "");
			Cell col4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S240", "Assessment"), HorizontalAlignmentType.Left, true, false, false, colWidths[4], "");


			Row headerRow = new Row();
			headerRow.Add(col0);
			headerRow.Add(col1);
			headerRow.Add(col2);
			headerRow.Add(col3);
			headerRow.Add(col4);

			ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);
			// Built once here and appended after every flagged IP in the second pass.
			Run textRun = OfficeWordAPIUtil.CreateRun(" *");
			textRun.VerticalAlignment = VerticalAlignment.Superscript;
			bool useAltColor = false;
			foreach (Msba msba in mbsa) {
				// Machines without issues, or whose IP matches no computer record, produce no rows
				// and do not toggle the row color.
				if (msba.IssueList.Count < 1) { continue; }
				var ids = data.GetComputerIdsMatchingIpWildcardInBetween(msba.Ip);

				if (ids.Count == 0)
				{ continue; }
				// Highest criticality across this machine's issues; it decides whether the IP and
				// name are written bold red (value 2) or plain.
				int overallHighestCriticalLevel = NetworkAssessmentReports.NetworkFullDetail.GetOverallCritical(msba.IssueList);
				// Toggled once per machine, not per row, so all rows of one machine share a shade
				// and neighbouring machines alternate: the first machine gets altrow, the second
				// mainrow, and so on.
				useAltColor = !useAltColor;
				List<Row> rowList = new List<Row>();
				
				for (int j = 0; j < msba.IssueList.Count; j++) {
					MbsaIssue issue = msba.IssueList[j];
					Row row2 = new Row();
					Cell cell0 = new Cell();
					Cell cell1 = new Cell();
					Cell cell2 = new Cell();
					Cell cell3 = new Cell();
					Cell cell4 = new Cell();
					row2.Add(cell0);
					row2.Add(cell1);
					row2.Add(cell2);
					row2.Add(cell3);
					row2.Add(cell4);

					// The row is added before its cells are filled; the cells are filled
					// afterwards through the same references.
					ReportModernUtil.AddRowToTableReportModernization(table, row2, 0, OfficeWordAPIUtil.ReportModernizationTableType);

					// In the classic layout a right border on the IP column separates the merged
					// IP cells from the rest of the row.
					if (!OfficeWordAPIUtil.ReportModernizationEnabled)
					{
						RightBorder border = new RightBorder();
						border.Style = StandardBorderStyle.Single;
						border.Color = OfficeWordAPIUtil.TableHeaderBackgroundColor;
						cell0.RightBorder = border;
					}


					// The first issue row carries the IP and name and starts a vertical merge, and
					// later rows continue it; a machine with three issues shows its IP once,
					// spanning three rows.
					if (j == 0)
					{
						PatchRangesTableSetComputerIpText(ref cell0, ref cell1, overallHighestCriticalLevel, msba);

						cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
						cell0.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					}
					else
					{
						// Continuation cells still get an empty paragraph, since a Word table cell
						// must contain at least one paragraph.
						cell1.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
						cell0.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
						cell1.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
						cell0.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
					}

					bool isBold = false;
					// Case-insensitive test, so a score containing failed in any casing goes to
					// the failed-issue helper; all other scores are written plain.
					if (issue.Score.ToLower().IndexOf("failed") >= 0)
					{
						PatchRangesTableSetFailedIssueScoreResultText(ref cell2, ref cell3, ref cell4, ref isBold, issue);
					}
					else
					{
						cell2.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
						cell3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
						cell4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
					}
					rowList.Add(row2);
				}

				// Colors are applied only after all of a machine's rows exist, using that group's
				// single toggle value.
				if (useAltColor) {
					foreach (Row rows in rowList) {
						OfficeWordAPIUtil.ChangeRowColor(rows, "altrow");
						
					}
				}
				else {
					foreach (Row rows in rowList)
					{
						OfficeWordAPIUtil.ChangeRowColor(rows, "mainrow");
					}
				}

			}

			// Second pass: reads the first run of each row's first cell and decides whether to
			// flag that IP as mitigated.
			bool high = false;
			foreach (Row row in table.Content) {
				Cell cell = (Cell)row.Content[0];
				Paragraph paragraph = (Paragraph)cell.Content[0];
				Run run = (Run)paragraph.Content[0];
				high = false;
				foreach (IContentElement contentElement in run.GetContentElements()) {
					if (contentElement is Text text) {
						string cellText = text.Value;
						// Skips the header row, compared against the literal English label, and
						// the empty continuation cells, so only the first row of each machine
						// group is checked.
						if (cellText == "IP Address" || cellText == "")
						{
							continue;
						}

						bool hasLotsMitigation = false;
						bool hasFewMitigation = false;

						if (LotsSecurityPatches)
						{
							HIPAACCW LotsSecurityPatchesIssue = ccwIssue.Find(x => x.issueCodeId == "LotsSecurityPatches");
							
								// is there a mitigation for the intersecting item?
								hasLotsMitigation = LotsSecurityPatchesIssue.subItems.Exists(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)) && x.mitigatesText != null);
								// get the intersecting item
								HIPAAMitigates lotsHipaaMitigates = LotsSecurityPatchesIssue.subItems.Find(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)));
								// For a resolved issue, or one with blanket text, any matching
								// sub-item flags the IP even without its own mitigation text;
								// otherwise the sub-item's mitigation text decides.
								if ((LotsSecurityPatchesIssue.resolved || LotsSecurityPatchesIssue.blanketText != null) && lotsHipaaMitigates.subItem != null)
								{
									high = true;
									hasLotsMitigation = true;
								}
								else if (lotsHipaaMitigates.mitigatesText != null) {
									// mitigates and is not blanket
									high = true;
									hasLotsMitigation = true;
								}
								else if (lotsHipaaMitigates.mitigatesText == null) {
									// no mitigation text for the intersecting item
									hasLotsMitigation = false;
								}
							
						}
						// Checked independently after the Lots branch; high is not reset between
						// them, so a match in either issue flags the IP.
						if (FewSecurityPatches)
						{
							HIPAACCW FewSecurityPatchesIssue = ccwIssue.Find(x => x.issueCodeId == "FewSecurityPatches");
							
								// is there a mitigation for the intersecting item?
								hasFewMitigation = FewSecurityPatchesIssue.subItems.Exists(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)) && x.mitigatesText != null);
								// get the intersecting item
								HIPAAMitigates fewHipaaMitigates = FewSecurityPatchesIssue.subItems.Find(x => x.subItem.Split('/', ' ').ToList().Any(z => z.Contains(cellText)));
								if ((FewSecurityPatchesIssue.resolved || FewSecurityPatchesIssue.blanketText != null) && fewHipaaMitigates.subItem != null)
								{
									high = true;
									hasFewMitigation = true;
								}
								else if (fewHipaaMitigates.mitigatesText != null)
								{
									// mitigates and is not blanket
									high = true;
									hasFewMitigation = true;
								}
								else if (fewHipaaMitigates.mitigatesText == null)
								{
									// no mitigation text for the intersecting item
									hasFewMitigation = false;
								}
							
						}

						// A flagged IP's first paragraph is replaced with a bold copy of its text
						// followed by the superscript asterisk, and the cell takes the ccw text
						// color.
						if (high)
						{
							Paragraph paragraph0 = new Paragraph();
							Run run0 = OfficeWordAPIUtil.CreateRun(cellText, true);
							run0.FontSize = OfficeWordAPIUtil.DefaultTableFontSize;
							paragraph0.Add(run0);
							paragraph0.Add(textRun);

							cell.Content[0] = paragraph0;
							OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
						}
					}
				}
			}
				// Font sizing runs over the whole table after flagging, and only then is the table
				// added to the body.
				OfficeWordAPIUtil.TableTextSize(table);
			assessmentDoc.Body.Add(table);
		}
		/// <summary>
		/// Writes the IP into col0 and the computer name into col1; only level 2 is bold red, while
		/// 1 and any other value use the plain tabletext style.
		/// </summary>
		public static void PatchRangesTableSetComputerIpText(ref Cell col0, ref Cell col1, int val, Msba msba) {
			if (val == 1) {
				col1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
				col0.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
			}
			else if (val == 2) {
				col1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, true, false, false, "red"));
				col0.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, true, false, false, "red"));
			}
			else { 
				col1.Add(OfficeWordAPIUtil.CreateParagraph(msba.Computer, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
				col0.Add(OfficeWordAPIUtil.CreateParagraph(msba.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext")); 
			}
		}

		/// <summary>
		/// Scores without the exact lower-case text non-critical (a case-sensitive test) count as
		/// critical: all three cells are bold red and isBold is set true for the caller. Otherwise
		/// the cells use tabletext and isBold keeps the value passed in.
		/// </summary>
		public static void PatchRangesTableSetFailedIssueScoreResultText(ref Cell col2, ref Cell col3, ref Cell col4, ref bool isBold, MbsaIssue issue) {
			if (issue.Score.IndexOf("non-critical") < 0) {
				isBold = true;
				col2.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, isBold, false, false, "red"));
				col3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, isBold, false, false, "red"));
				col4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, isBold, false, false, "red"));
			}
			else {
				col2.Add(OfficeWordAPIUtil.CreateParagraph(issue.Issue, HorizontalAlignmentType.Left, isBold, false, false, "tabletext"));
				col3.Add(OfficeWordAPIUtil.CreateParagraph(issue.Score, HorizontalAlignmentType.Left, isBold, false, false, "tabletext"));
				col4.Add(OfficeWordAPIUtil.CreateParagraph(issue.Result, HorizontalAlignmentType.Left, isBold, false, false, "tabletext"));
			}
		}
		/// <summary>
		/// Returns true when any workstation lacks an agent, has an agent that cannot be detected,
		/// or has an outdated anti-spyware entry, or when any MBSA range has an unscannable host or
		/// a high-criticality host. savedServices is only passed through to GetEndpointSoftware,
		/// and the collected lists matter only for being non-empty.
		/// </summary>
		public static bool HasProtectionAgainstMaliciousSoftwareIssue(SQLite.Data.AssessmentData ad, string[] savedServices)
		{
			bool hasIssue = false;

			
			List<string> workstations_with_no_agent = new List<string>(); //EN-11673 - No security agent (workstation)
			List<string> workstations_wmi_fails = new List<string>();     //EN-11857 - Unable to detect working security agent (workstation)
			List<string> workstations_av_outofdate = new List<string>();  //EN-11674 - Security agent outdated (workstation)


			// Every computer record with a positive id is checked.
			List<int> ids = ad.GetComputerIds($"id > 0");
			
			foreach (int id in ids)
			{

                //EN-11857 - Unable to detect working security agents (workstations):
                bool wmiWorks = false;
				string wmiWorksStr = "";
				// wmiWorks is read as text; only a value equal to true, ignoring case, counts, and
				// any other value counts as false.
				ad.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id, ref wmiWorksStr);
				if (wmiWorksStr.ToLower() == "true") { wmiWorks  = true; }

                List<SecurityCenter> dvAntiSpyware = new List<SecurityCenter>();
                List<SecurityCenter> dvAntiVirus = new List<SecurityCenter>();
                List<SecurityCenter> rmmAntiSpyware = new List<SecurityCenter>();
                List<SecurityCenter> rmmAntiVirus = new List<SecurityCenter>();

                ad.GetEndpointSoftware(id, ref dvAntiSpyware, ref rmmAntiSpyware, ref dvAntiVirus, ref rmmAntiVirus, savedServices);
                // No agent: neither the dv nor the rmm anti-spyware list has an entry and WMI does
                // not work.
                if (dvAntiSpyware.Count == 0 && rmmAntiSpyware.Count == 0)
                {
                    if (!wmiWorks) { workstations_with_no_agent.Add(id.ToString() ?? ""); }
                }

                // With WMI working, one empty list is enough: dv with one entry and rmm with none
                // still records the computer.
                if ((dvAntiSpyware.Count == 0 || rmmAntiSpyware.Count == 0) && wmiWorks) { workstations_wmi_fails.Add(id.ToString() ?? ""); }

				// Out of date: any anti-spyware entry whose UpToDate is exactly False records the
				// computer once, whichever list the entry came from.
				if (dvAntiSpyware.Count > 0)
				{
					foreach (SecurityCenter sc in dvAntiSpyware)
					{
						if (sc.UpToDate == "False")
						{
							if (!workstations_av_outofdate.Contains(id.ToString() ?? ""))
							{
								workstations_av_outofdate.Add(id.ToString() ?? "");                                
							}
						}
					}
				}
                if (rmmAntiSpyware.Count > 0)
                {
                    foreach (SecurityCenter sc in rmmAntiSpyware)
                    {
                        if (sc.UpToDate == "False")
                        {
							if (!workstations_av_outofdate.Contains(id.ToString() ?? ""))
							{
								workstations_av_outofdate.Add(id.ToString() ?? "");                                
							}
                        }
                    }
                }
            }


			if (workstations_with_no_agent.Count > 0) { hasIssue = true; }
			if (workstations_wmi_fails.Count > 0) { hasIssue = true; }
			if (workstations_av_outofdate.Count > 0) { hasIssue = true; }


            //EN-11673 - Security issues discovered at specific endpoints
            List<string> ranges = ad.GetMbsaRanges();
			// Both lists hold distinct IPs; only whether they are empty affects the result.
			List<string> SecurityIssuesRangeCanNotBeScanned = new List<string>();
			List<string> SecurityIssuesRangeSecurityAlert = new List<string>();

            foreach (string range in ranges)
            {
                List<Msba> msbaList = ad.GetMbsaUpdatesOutputForRange(range);
                foreach (Msba msba in msbaList)
                {
					foreach (MbsaIssue issue in msba.IssueList)
					{
						// Exact, case-sensitive comparison with Unable to scan.
						if ( issue.Score == "Unable to scan" )
						{
							if (!SecurityIssuesRangeCanNotBeScanned.Contains(msba.Ip))
							{ SecurityIssuesRangeCanNotBeScanned.Add(msba.Ip); }
						}
					}

                    int val = NetworkAssessmentReports.NetworkFullDetail.GetOverallCritical(msba.IssueList); //0-2. none = 0, medium = 1, high = 2
					// Only the high level adds the IP; medium hosts do not set the flag.
					if ( val == 2 )
					{
						if (!SecurityIssuesRangeSecurityAlert.Contains(msba.Ip))
						{ SecurityIssuesRangeSecurityAlert.Add(msba.Ip); }
					}

                }
            }


            if (SecurityIssuesRangeCanNotBeScanned.Count > 0) { hasIssue = true; }
            if (SecurityIssuesRangeSecurityAlert.Count > 0) { hasIssue = true; }

            return hasIssue;
        }
	}
}
