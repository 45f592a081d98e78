/*
 * Builds a Word report of how login failures per computer changed between an older and a newer
 * assessment. GenerateDocument sets the thread culture, writes the cover, headers and footers, and
 * then calls MainSection. MainSection walks each domain in the new data, diffs its login history
 * against the old one, and writes, for each computer, a network table and three logon-type
 * sections. Each section splits rows into Added, Deleted and Changed tables and adds footnotes for
 * missing 7- and 30-day windows. The report style and the bookmark map are static fields, set
 * again on each GenerateDocument call and shared by every method here.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Util;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment;
using System.Data;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Security.SQLite.Data;
using System.Globalization;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
	public class LoginFailuresByComputerChanges
	{
		/// <summary>
		/// Set from the caller at the start of GenerateDocument and used for page size, headers,
		/// run date and the cover table.
		/// </summary>
		static NetworkAssessment.style.IReportStyle _reportStyle;

		/// <summary>
		/// Category key passed to every IL8NHelper._getstring lookup in this class, except the
		/// 5,000-event note, which borrows another report's category.
		/// </summary>
		static string category = "LoginFailuresByComputerChanges";
		public static string _defaultFontName = "Calibri";

		/// <summary>
		/// Collects the bookmark ids and targets that each AddBookmark call registers. After the
		/// last chunk is saved, the whole map goes to the chunk manager so that bookmarks in the
		/// first file can be rewritten. It is replaced with an empty map on each generation.
		/// </summary>
		static Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

		/// <summary>
		/// Hands a fresh MemoryStream to GenerateDocument and returns whatever the stream holds
		/// once that call finishes.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, AssessmentData newData, AssessmentData oldData, NetworkAssessment.Util.PageChunkManager pcm)
		{
			System.IO.MemoryStream outStream = new System.IO.MemoryStream();
			LoginFailuresByComputerChanges.GenerateDocument(theme, reportStyle, outStream, newData, oldData, pcm);
			return outStream.ToArray();
		}

		public static void GenerateDocument(NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, System.IO.Stream outStream, AssessmentData newData, AssessmentData oldData, NetworkAssessment.Util.PageChunkManager pcm)
		{
			// Captures the caller's culture so it can be put back after the report is built.
			System.Globalization.CultureInfo oldCi = System.Threading.Thread.CurrentThread.CurrentCulture;

			_reportStyle = reportStyle;
			// Forces a portrait layout with a fixed header padding before any page size or header
			// is derived from the style.
			_reportStyle.HeaderPadding = 81;
			_reportStyle.IsLandscape = false;

			try
			{
				// Uses the new assessment's culture when one is recorded, otherwise en-US. An
				// unknown culture name makes the CultureInfo constructor throw, which the catch
				// below logs and rethrows.
				if (string.IsNullOrEmpty(newData.culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);

				OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

				WordDocument doc = new WordDocument();

				PageMargins margin = OfficeWordAPIUtil.Margins;

				Section m_MainSection = new Section();
				m_MainSection.PageMargins = margin;
				m_MainSection.PageSize = _reportStyle.GetPortraitPageSize();
				doc.Body.Section = m_MainSection;

                // Styles are installed before any headings are written, so names such as "Heading
                // 1" used later resolve.
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();

                _reportStyle.SetRunDateAd(newData, false);
                _reportStyle.ReportName = new List<string> { NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S1", "Security Assessment"), NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S2", "Login Failures by Computer Changes") };
                _reportStyle.SetHeadersAndFooters(doc, NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S2", "Login Failures by Computer Changes"), NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S3", "SECURITY ASSESSMENT"));
				_reportStyle.AddCoverTable(doc);
				// Ends the cover page with a break the chunk manager can split on, so the body
				// starts on its own page.
				OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
				// Reset before MainSection adds bookmarks, so entries from an earlier report do
				// not reach this one.
				bookmarkidAndTargetDict = new Dictionary<string, string>();
				MainSection(ref doc, newData, oldData, pcm);
				// Order matters here: the end-of-document table newline is fixed, the last chunk
				// is saved, and only then are bookmarks in the first file rewritten from the
				// now-complete map.
				OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
				pcm.SaveChunk(doc);
				pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);
			}
			catch (Exception e)
			{
				System.Console.WriteLine(e);
				throw e;
			}
			// On the normal path, this restores the culture captured at entry for later code on
			// this thread.
			System.Threading.Thread.CurrentThread.CurrentCulture = oldCi;
		}

		/// <summary>
		/// Writes a "Table of Contents" heading and delegates the entries to
		/// LoginFailuresByComputerChanges2, using the new assessment's login histories. The counter
		/// starts at 1 and is passed by reference so the helper can number the entries.
		/// </summary>
		public static void TableOfContents(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, NetworkAssessment.Util.PageChunkManager pcm)
		{
			Dictionary<string, int> computerIdsWithLogonEventsByDomainNew = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
			Dictionary<string, int> computerIdsWithLogonEventsByDomainOld = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);



			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S4", "Table of Contents"), "Heading 1");

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			int counter = 1;

			Dictionary<string, LoginHistories> loginHistoryDictionary = LoginFailuresByComputerChanges2.GetLoginHistoryDictionary(newData, computerIdsWithLogonEventsByDomainNew);
			LoginFailuresByComputerChanges2.TableOfContentsNonmodernized(ref doc, newData, oldData, pcm, loginHistoryDictionary, ref counter);

		}

		public static void MainSection(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, NetworkAssessment.Util.PageChunkManager pcm)
		{
			// If either assessment is missing, nothing is added after the cover page.
			if (newData == null || oldData == null) return;

			Dictionary<string, int> computerIdsWithLogonEventsByDomainNew = newData.GetComputerIdsWithLogonEventsForDomain(-1, true);
			Dictionary<string, int> computerIdsWithLogonEventsByDomainOld = oldData.GetComputerIdsWithLogonEventsForDomain(-1, true);

			// Both dictionaries are keyed by domain or workgroup name, which is how the two
			// assessments are matched below.
			Dictionary<string, LoginHistories> loginHistoryDictionaryNew = LoginFailuresByComputerChanges2.GetLoginHistoryDictionary(newData, computerIdsWithLogonEventsByDomainNew);
			Dictionary<string, LoginHistories> loginHistoryDictionaryOld = LoginFailuresByComputerChanges2.GetLoginHistoryDictionary(oldData, computerIdsWithLogonEventsByDomainOld);


			// Counts the domains that appear in both assessments. The table of contents is written
			// only when at least one domain can be compared.
			int totalNumber = 0;

			foreach (var domain in loginHistoryDictionaryNew.Keys)
			{
				if (loginHistoryDictionaryOld.ContainsKey(domain))
				{
					totalNumber++;
				}
			}

			if (totalNumber > 0)
			{
				TableOfContents(ref doc, newData, oldData, pcm);
			}

			int domainNumber = 1;
			foreach (var domain in loginHistoryDictionaryNew.Keys)
			{
				// Every domain after the first starts on a new page. The first one follows the
				// table of contents or the cover break directly.
				if (domainNumber != 1)
					OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

				// The bookmark id is the localized word "Domain" followed by the current domain
				// number, for example "Domain2".
				OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S5", "Domain") + domainNumber.ToString(), doc, bookmarkidAndTargetDict, pcm);

				// Workgroups get a "Workgroup: name" heading, while domains use the helper's
				// domain formatting.
				if (!newData.IsThisStringAWorkGroup(domain))
				{
					OfficeWordAPIUtil.AddParagraphStyle(doc, domainNumber.ToString() + " - " + LoginFailuresByComputerChanges2.GetDomainColonDomainNameOrOther(domain), "Heading 1");
				}
				else
				{
					OfficeWordAPIUtil.AddParagraphStyle(doc, domainNumber.ToString() + " - " + IL8N.IL8NHelper._getstring(category, "S21", "Workgroup") + ": " + domain, "Heading 1");
				}

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				LoginHistories currentLoginHistory = loginHistoryDictionaryNew[domain];

				int computerHeader = 1;

				LoginHistories oldLoginHistory = new LoginHistories();

                // A domain with no counterpart in the old assessment gets only a one-line notice
                // and no computer sections, because there is nothing to diff it against.
                if (loginHistoryDictionaryOld.ContainsKey(domain))
				{
					oldLoginHistory = loginHistoryDictionaryOld[domain];
				}
				else
				{
					Paragraph noChangesParagraph = OfficeWordAPIUtil.CreateParagraph(domain + LoginFailuresByComputerChanges2.spaceWasNotInPreviousAssessment, HorizontalAlignmentType.Left, false, true, false);
					doc.Body.Add(noChangesParagraph);

					continue;
				}

				object oldObject = oldLoginHistory;
				object newObject = currentLoginHistory;
				// The histories are boxed into object locals because ApplyDifference takes them by
				// ref as object. This runs before any section is written, since
				// AddLogonTypeSection later selects rows by their DiffStatus.
				NetworkAssessmentDiffer.ApplyDifference(ref oldObject, ref newObject);

				foreach (LoginHistory lh in currentLoginHistory.LoginHistoryList)
				{
					// Matches the old entry by computer name. SingleOrDefault returns null when
					// there is no match, and throws if the old list holds two entries with the
					// same name.
					LoginHistory oldLogonHistory = oldLoginHistory.LoginHistoryList.Where(l => l.Computer.Name == lh.Computer.Name).SingleOrDefault();
					// A computer that is new in this assessment is compared against an empty
					// LoginHistory, so the code below always has an old object to read.
					if (oldLogonHistory == null)
					{
						oldLogonHistory = new LoginHistory();
					}

					// For every computer after the first, trailing breaks are trimmed, a new chunk
					// is started, and the heading carries its own page break. The first computer's
					// heading follows the domain heading on the same page.
					if (computerHeader != 1)
					{
						OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
						OfficeWordAPIUtil.AddChunk(ref doc, pcm);

						// The bookmark id joins "User", the domain number and the computer number
						// without separators, for example domain 2, computer 3 gives "User23". The
						// heading reads "2.3 - domain\computer".
						OfficeWordAPIUtil.AddBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S7", "User") + domainNumber.ToString() + computerHeader.ToString(), doc, bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domainNumber.ToString() + "." + computerHeader.ToString() + " - " + domain + "\\" + lh.Computer.Name, "Heading 2");
					}
					else
					{
						OfficeWordAPIUtil.AddBookmark(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S7", "User") + domainNumber.ToString() + computerHeader.ToString(), doc, bookmarkidAndTargetDict, pcm);
						OfficeWordAPIUtil.AddParagraphStyle(doc, domainNumber.ToString() + "." + computerHeader.ToString() + " - " + domain + "\\" + lh.Computer.Name, "Heading 2");
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc);

					// Per-computer diff statuses are set before the logon-type sections read them.
					LoginFailuresByComputerChanges2.GetDiffStatuses(lh, oldLogonHistory);

					LoginFailuresByComputerChanges.AddComputerSection(ref doc, newData, lh.Computer.Id);

					// Both flags start true and are passed by ref, so HasLoginData can clear
					// whichever window the data lacks. They later decide the asterisks and
					// footnotes.
					bool newHas7DayData = true;
					bool newHas30DayData = true;
					newData.HasLoginData(lh.Computer.Id, ref newHas7DayData, ref newHas30DayData);

					bool oldHas7DayData = true;
					bool oldHas30DayData = true;
					oldData.HasLoginData(lh.Computer.Id, ref oldHas7DayData, ref oldHas30DayData);

                    // The note is shown when either assessment has more than 5,000 logon events
                    // for this computer. For example, 5,001 new events and 10 old events still
                    // show it.
                    if (newData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000 ||
                        oldData.GetLogonEventsForComputerCount(lh.Computer.Id, true) > 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddPara(doc, IL8N.IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S8", "Interactive Logon (logon at keyboard and screen of system)"), "Heading 3");

					// The same four data-window flags go to each of the three logon-type sections.
					// Only the row lists differ: interactive, remote interactive and network.
					AddLogonTypeSection(ref doc, lh.InteractiveReportRows, oldLogonHistory.InteractiveReportRows, lh.Computer, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)"), "Heading 3");

					AddLogonTypeSection(ref doc, lh.RemoteReportRows, oldLogonHistory.RemoteReportRows, lh.Computer, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)"), "Heading 3");

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					AddLogonTypeSection(ref doc, lh.NetworkReportRows, oldLogonHistory.NetworkReportRows, lh.Computer, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);

					computerHeader++;
				}

				// A domain whose new history lists no computers gets a "No Changes Detected" line
				// in place of computer sections.
				if (currentLoginHistory.LoginHistoryList.Count == 0)
				{
					Paragraph noChangesParagraph = OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S6", "No Changes Detected"), HorizontalAlignmentType.Left, false, true, false);
					doc.Body.Add(noChangesParagraph);
				}

				domainNumber++;
			}
		}

		/// <summary>
		/// Writes one titled table for rows that share a single diff status. It has a two-row
		/// header, one or two body rows per report row, and an optional footnote on missing data
		/// windows. For Added tables only the current flags matter, for Deleted only the old ones,
		/// and for Changed both.
		/// </summary>
		public static void AddLogonTypeSectionTable(ref WordDocument doc, List<HistoryReportRow> newReportRows, string header, Diffable.DiffStatusOptions diffStatus, bool has7DayDataOld, bool has30DayDataOld, bool has7DayDataCurrent, bool has30DayDataCurrent)
		{
			doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(header, HorizontalAlignmentType.Left, false, false, true));
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			Table loginTable = OfficeWordAPIUtil.BasicTable();

			int[] columnWidths = new int[] { 40, 20, 20, 20 };

			var cells = new Cell[4];

			for (var i = 0; i < cells.Length; i++)
				cells[i] = new Cell();

			// An asterisk marks a window header when the relevant data lacks that window. For
			// Changed rows, the window is flagged if either side lacks it. Example: current has
			// 7-day data and old does not, so a Changed table shows "Past 7 Days*".
			bool past7DayDataIsMissing = false;
			bool past30DayDataIsMissing = false;
			if (diffStatus == Diffable.DiffStatusOptions.Added)
			{
				past7DayDataIsMissing = !has7DayDataCurrent;
				past30DayDataIsMissing = !has30DayDataCurrent;
			}
			else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
			{
				past7DayDataIsMissing = !has7DayDataOld;
				past30DayDataIsMissing = !has30DayDataOld;
			}
			else
			{
				past7DayDataIsMissing = !(has7DayDataCurrent && has7DayDataOld);
				past30DayDataIsMissing = !(has30DayDataCurrent && has30DayDataOld);
			}

			cells[0] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S7", "User"), HorizontalAlignmentType.Left, true, false, false, columnWidths[0], "center");
			cells[1] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S13", "Past 24 Hours"), HorizontalAlignmentType.Right, true, false, false, columnWidths[1]);
			cells[2] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S12", "Past 7 Days") + (past7DayDataIsMissing == true ? "*" : ""), HorizontalAlignmentType.Right, true, false, false, columnWidths[2]);
			cells[3] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S11", "Past 30 Days") + (past30DayDataIsMissing == true ? "*" : ""), HorizontalAlignmentType.Right, true, false, false, columnWidths[3]);

			// All four first-row header cells start a vertical merge. Only the User cell is
			// continued in the second row, so "User" spans both header rows while each time column
			// gets its own "Failure" subheading.
			cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
			cells[1].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
			cells[2].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };
			cells[3].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Restart };

			Row loginTableHeaderRow = new Row();
			for (var i = 0; i < 4; i++)
				loginTableHeaderRow.Add(cells[i]);
			OfficeWordAPIUtil.AddHeaderRowToTable(loginTable, loginTableHeaderRow);

			for (var i = 0; i < cells.Length; i++)
				cells[i] = new Cell();
			cells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Left, false, false, false, columnWidths[0]);
			cells[1] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S14", "Failure"), HorizontalAlignmentType.Right, false, false, false, columnWidths[1]);
			cells[2] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S14", "Failure"), HorizontalAlignmentType.Right, false, false, false, columnWidths[2]);
			cells[3] = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S14", "Failure"), HorizontalAlignmentType.Right, false, false, false, columnWidths[3]);

			cells[0].VerticallyMergedCell = new VerticallyMergedCell { Type = MergeCellType.Continue };

			Row loginTableHeaderRow2 = new Row();
			for (var i = 0; i < cells.Length; i++)
				loginTableHeaderRow2.Add(cells[i]);
			OfficeWordAPIUtil.AddHeaderRowToTable(loginTable, loginTableHeaderRow2);

			// Sorts the caller's list in place by user name, using the thread culture set in
			// GenerateDocument.
			newReportRows.Sort((HistoryReportRow a, HistoryReportRow b) =>
			{
				return a.Username.CompareTo(b.Username);
			});
			if (diffStatus == Diffable.DiffStatusOptions.Added)
			{
				foreach (var r in newReportRows)
				{
					var tableRow = LoginFailuresByComputerChanges2.GetTableRow(r, true, columnWidths, has7DayDataCurrent, has30DayDataCurrent);

					ReportModernUtil.AddRowToTableReportModernization(loginTable, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
				}

			}
			else if (diffStatus == Diffable.DiffStatusOptions.Deleted)
			{
				foreach (var r in newReportRows)
				{
					var tableRow = LoginFailuresByComputerChanges2.GetTableRow(r, false, columnWidths, has7DayDataOld, has30DayDataOld);

					ReportModernUtil.AddRowToTableReportModernization(loginTable, tableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
				}

			}
			else if (diffStatus == Diffable.DiffStatusOptions.Changed)
			{
				// Each changed row is written twice: first its current values with the current
				// flags, then its previous value from GetPreviousValue with the old flags, so the
				// two sit next to each other.
				foreach (var r in newReportRows)
				{
					var newRow = LoginFailuresByComputerChanges2.GetTableRow(r, true, columnWidths, has7DayDataCurrent, has30DayDataCurrent);
					var oldRow = (HistoryReportRow)r.GetPreviousValue();
					var oldTableRow = LoginFailuresByComputerChanges2.GetTableRow(oldRow, false, columnWidths, has7DayDataOld, has30DayDataOld);

					ReportModernUtil.AddRowToTableReportModernization(loginTable, newRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
					ReportModernUtil.AddRowToTableReportModernization(loginTable, oldTableRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
				}
			}

			OfficeWordAPIUtil.TableTextSize(loginTable);
			doc.Body.Add(loginTable);

			string currentMissingHeader = "";
			string previousMissingHeader = "";
			// The side that lacks the 7-day window is reported as "7" even if it also lacks the
			// 30-day one, so at most one window is named per side. Added tables look only at the
			// current data and Deleted tables only at the old data.
			if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Added)
			{
				if (!has7DayDataCurrent)
				{
					currentMissingHeader = "7";
				}
				else if (!has30DayDataCurrent)
				{
					currentMissingHeader = "30";
				}
			}
			if (diffStatus == Diffable.DiffStatusOptions.Changed || diffStatus == Diffable.DiffStatusOptions.Deleted)
			{
				if (!has7DayDataOld)
				{
					previousMissingHeader = "7";
				}
				else if (!has30DayDataOld)
				{
					previousMissingHeader = "30";
				}
			}

			string missingDataNoteText = "";
			// current and previous data miss the same window, or neither misses one
			if (currentMissingHeader == previousMissingHeader)
			{
				if (currentMissingHeader == "7")
				{
					missingDataNoteText = IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S23", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
				}
				else if (currentMissingHeader == "30")
				{
					missingDataNoteText = IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S24", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
				}
			}
			else
			{
				// When the sides differ, separate "Current" and "Previous" notes are joined. The
				// current-data strings end in a space to separate the two. Example: current "30"
				// and previous "7" gives the current 30-day text followed by the previous 7-day
				// text.
				if (currentMissingHeader == "7")
				{
					missingDataNoteText = IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S25", "Current data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation. ");
				}
				else if (currentMissingHeader == "30")
				{
					missingDataNoteText = IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S26", "Current data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation. ");
				}

				if (previousMissingHeader == "7")
				{
					missingDataNoteText += IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S27", "Previous data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation.");
				}
				else if (previousMissingHeader == "30")
				{
					missingDataNoteText += IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S28", "Previous data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation.");
				}
			}

			// The footnote is added only when some window is missing. It starts with "* " to tie
			// it to the asterisked headers.
			if (!string.IsNullOrEmpty(missingDataNoteText))
			{
				OfficeWordAPIUtil.AddEmptyPara(doc);
				Paragraph missingDataNoteParagraph = OfficeWordAPIUtil.CreateParagraph("* " + missingDataNoteText, HorizontalAlignmentType.Left, false, true, false);
				doc.Body.Add(missingDataNoteParagraph);
			}

		}

		/// <summary>
		/// Sorts rows into three lists by DiffStatus. Added and Changed rows are read from the new
		/// rows and Deleted rows from the old rows, because a deleted row exists only on the old
		/// side. Either list may be null and is then skipped.
		/// </summary>
		public static void AddLogonTypeSection(ref WordDocument doc, List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow> newReportRows, List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow> oldReportRows, Computer computer, bool oldHas7DayData, bool oldHas30DayData, bool newHas7DayData, bool newHas30DayData)
		{

			var addedReportRow = new List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow>();
			var deletedReportRow = new List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow>();
			var changedReportRow = new List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow>();


			if (newReportRows != null)
			{
				foreach (HistoryReportRow item in newReportRows)
				{
					if (item.DiffStatus == Diffable.DiffStatusOptions.Added)
					{
						addedReportRow.Add(item);
					}
				}

				foreach (HistoryReportRow item in newReportRows)
				{
					if (item.DiffStatus == Diffable.DiffStatusOptions.Changed)
					{
						changedReportRow.Add(item);
					}
				}
			}

			if (oldReportRows != null)
			{
				foreach (HistoryReportRow item in oldReportRows)
				{
					if (item.DiffStatus == Diffable.DiffStatusOptions.Deleted)
					{
						deletedReportRow.Add(item);
					}
				}

			}


			// Tables are written in a fixed order, Added, Deleted, then Changed, and a table is
			// written only when it has rows.
			if (addedReportRow.Count > 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				AddLogonTypeSectionTable(ref doc, addedReportRow, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S15", "Added"), Diffable.DiffStatusOptions.Added, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);
			}

			if (deletedReportRow.Count > 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				AddLogonTypeSectionTable(ref doc, deletedReportRow, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S16", "Deleted"), Diffable.DiffStatusOptions.Deleted, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);
			}

			if (changedReportRow.Count > 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				AddLogonTypeSectionTable(ref doc, changedReportRow, IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S17", "Changed"), Diffable.DiffStatusOptions.Changed, oldHas7DayData, oldHas30DayData, newHas7DayData, newHas30DayData);
			}

			// If no row in this logon type was added, deleted or changed, one "No Changes
			// Detected" line replaces the tables.
			if (addedReportRow.Count == 0 && deletedReportRow.Count == 0 && changedReportRow.Count == 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				Paragraph noChangesParagraph = OfficeWordAPIUtil.CreateParagraph(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S6", "No Changes Detected"), HorizontalAlignmentType.Left, false, true, false);
				doc.Body.Add(noChangesParagraph);
			}

		}

		/// <summary>
		/// Builds a two-column table with a label and a value on each row, in the order operating
		/// system, DNS names, IP addresses. Labels are bold and take 25 of the width, values take
		/// 75, and each label cell has a single right border.
		/// </summary>
		public static void AddNetworkTable(ref WordDocument doc, string ipAddresses, string dnsEntries, string os)
		{

			Table logonTable = OfficeWordAPIUtil.BasicTable();

			int[] columnWidth = { 25, 75 };

			Cell osHeader = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S18", "Operating System"), HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
			osHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);
			Cell osCell = OfficeWordAPIUtil.CreateCell(os, HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
			Row osRow = new Row();
			osRow.Add(osHeader);
			osRow.Add(osCell);


			Cell dnsHeader = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S19", "DNS Name(s)"), HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
			dnsHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);
			Cell dnsCell = OfficeWordAPIUtil.CreateCell(dnsEntries, HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
			Row dnsRow = new Row();
			dnsRow.Add(dnsHeader);
			dnsRow.Add(dnsCell);

			Cell ipHeader = OfficeWordAPIUtil.CreateCell(NetworkAssessment.IL8N.IL8NHelper._getstring(LoginFailuresByComputerChanges.category, "S20", "IP Address(es)"), HorizontalAlignmentType.Left, true, false, false, columnWidth[0]);
			ipHeader.RightBorder = new RightBorder(StandardBorderStyle.Single);
			Cell ipCell = OfficeWordAPIUtil.CreateCell(ipAddresses, HorizontalAlignmentType.Left, false, false, false, columnWidth[1]);
			Row ipRow = new Row();
			ipRow.Add(ipHeader);
			ipRow.Add(ipCell);

			OfficeWordAPIUtil.AddRowToTable(logonTable, osRow);
			OfficeWordAPIUtil.AddRowToTable(logonTable, dnsRow);
			OfficeWordAPIUtil.AddRowToTable(logonTable, ipRow);

			OfficeWordAPIUtil.TableTextSize(logonTable);
			doc.Body.Add(logonTable);
		}

		/// <summary>
		/// Looks up a computer by id in the given assessment's database and writes its network
		/// table. Host names and the operating-system description are derived from several columns
		/// first.
		/// </summary>
		public static void AddComputerSection(ref WordDocument doc, AssessmentData data, int computerId)
		{
			DataTable computerTable = new DataTable();
			// The id is an int, so the concatenated query text holds only digits after "id = ".
			data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref computerTable);
			// Rows[0] throws when no computer has this id, so the id must exist in this
			// assessment's database.
			DataRow computerRow = computerTable.Rows[0];
			string ipAddresses = SQLiteDatabase.GetStringFromDataRow(computerRow, "ipAddresses");
			string dnsEntries = SQLiteDatabase.GetStringFromDataRow(computerRow, "dnsEntries");
			string os = SQLiteDatabase.GetStringFromDataRow(computerRow, "os");
			string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(computerRow, "osVersionFromRegistry");
			string caption = SQLiteDatabase.GetStringFromDataRow(computerRow, "caption");

			string osReleaseId = "";
			// A failure reading osReleaseId or displayVersion leaves that value empty instead of
			// stopping the report.
			try
			{
				osReleaseId = SQLiteDatabase.GetStringFromDataRow(computerRow, "osReleaseId");
			}
			catch (Exception) { }

			string displayVersion = "";
			try
			{
				displayVersion = SQLiteDatabase.GetStringFromDataRow(computerRow, "displayVersion");
			}
			catch (Exception) { }

			// Combines the raw OS field, the registry version, the caption, the release id and the
			// display version into the single OS string shown in the table.
			os = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);

			List<string> hostNames = new List<string>();
			// A non-empty DNS entry is lowercased and added as the first host name.
			// GetHostnamesFromIp may then add names found for the IP addresses, and the list is
			// joined with ", " for display.
			if (dnsEntries != "")
			{
				hostNames.Add(dnsEntries.ToLower());

			}
			data.GetHostnamesFromIp(ipAddresses, ref hostNames);
			dnsEntries = String.Join(", ", hostNames.ToArray());


			LoginFailuresByComputerChanges.AddNetworkTable(ref doc, ipAddresses, dnsEntries, os);

		}

	}
}
