/*
 * Builds a portrait Word report of failed logons, grouped first by domain or workgroup and then by
 * computer, using the Independentsoft Word API and a PageChunkManager that saves the document in
 * chunks. GenerateDocument sets the thread culture and adds the cover table. It then adds either a
 * table of contents, when HasLoginFailuresByComputer finds any failures, or a no-data line, and
 * hands the document to MainSection. MainSection walks each group's computers, and
 * AddComputerSection writes a network table plus one AddLogonTypeSection per non-empty logon
 * category, each with a pie chart and a per-user failure table. Bookmark ids gathered in a shared
 * dictionary during MainSection are handed to the chunk manager after the last chunk is saved.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DataTable = System.Data.DataTable;
using DataRow = System.Data.DataRow;
using NetworkAssessment.Reports.NetworkAssessmentReports;


namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
	/// <summary>
	/// Holds no state apart from the category key; every member is static, and the WordDocument is
	/// passed by ref because the chunk helpers it is handed to take it by ref.
	/// </summary>
	public class LoginFailuresByComputerReport
	{
		/// <summary>
		/// Localization category passed as the first argument to IL8NHelper._getstring for every
		/// string here except the 5,000-event note, which is looked up under
		/// LoginHistoryByComputerReport.
		/// </summary>
		private static string category = "LoginFailuresByComputer";
		/// <summary>
		/// Runs GenerateDocument against an in-memory stream and returns that stream's contents as
		/// a byte array; the stream is disposed once the array is taken.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, PageChunkManager pcm, IReportStyle _reportStyle)
		{
			using (MemoryStream outStream = new MemoryStream())
			{
				GenerateDocument(theme, data, outStream, pcm, _reportStyle);
				return outStream.ToArray();
			}
		}
		/// <summary>
		/// Any exception inside the try is printed to the console and swallowed, so callers receive
		/// no failure signal from this method.
		/// </summary>
		public static void GenerateDocument(ReportTheme theme, AssessmentData data, Stream outStream, PageChunkManager pcm, IReportStyle _reportStyle)
		{

			System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture; // backup culture
			// The style argument is replaced by the one on the assessment data, so the header
			// padding, orientation, run date and report name set below all land on
			// data.reportStyle.
			_reportStyle = data.reportStyle;
			_reportStyle.HeaderPadding = 81;
			_reportStyle.IsLandscape = false;
			try
			{
				// A null or empty culture falls back to en-US; the chosen culture governs
				// culture-sensitive formatting for everything built on this thread until it is
				// restored at the end.
				if (String.IsNullOrEmpty(data.culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
				var OfficeWordAPIUtil = new OfficeWordAPIUtil(theme);
				var ChartsAndGraphs = new ChartsAndGraphs(theme);

				var objDoc = new WordDocument();
				// Portrait page size matches IsLandscape = false set above; the margins come from
				// the theme-based utility.
				var e = OfficeWordAPIUtil.Margins;
				Section s = new Section();
				s.PageMargins = e;
				s.PageSize = _reportStyle.GetPortraitPageSize();
				objDoc.Body.Section = s;

				// Style definitions are attached before any content, so the Heading 1 to Heading 3
				// paragraphs added later have styles to refer to.
				objDoc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles(); // Create styles for report

				_reportStyle.SetRunDateAd(data, false);
				_reportStyle.ReportName = new List<string>() { IL8N.IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8N.IL8NHelper._getstring(category, "S2", "Login Failures by Computer") };
				_reportStyle.SetHeadersAndFooters(objDoc, IL8N.IL8NHelper._getstring(category, "S2", "Login Failures by Computer"), IL8N.IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));

				// Report cover Table on page 1 of report. 
				_reportStyle.AddCoverTable(objDoc);
				// The cover page is closed with a break routed through the chunk manager before
				// any report content is added.
				OfficeWordAPIUtil.AddChunkablePageBreak(ref objDoc, pcm);

				// Filled by MainSection with bookmark ids and their targets, then given to the
				// chunk manager to rewrite bookmark references in the first saved docx.
				// MainSection runs even when no data exists and then adds nothing. The overwrite
				// step depends on this dictionary being complete and on the final SaveChunk having
				// run first.
				Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();

				// Check if there is even any data for this report
				if (HasLoginFailuresByComputer(data))
				{
					// Add table of contents.
					TableOfContents(ref objDoc, data, pcm);

				}
				else
				{
					// Add NO DATA message to assessment.
					objDoc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S29", "No login failures detected."), HorizontalAlignmentType.Center, false, true, false));
				}
				// Iterate over all domains and computers, create a bookmark for each new page and assign a target that corresponds to a text 
				// reference that is also a bookmark.  Use this for indexes.
				MainSection(ref objDoc, data, pcm, _reportStyle, ref bookmarkidAndTargetDict);

				//Remove premature page Breaks at end of document body
				OfficeWordAPIUtil.FixEndOfDocTableNewline(objDoc);

				//Save again since main section is everything after the TOC
				pcm.SaveChunk(objDoc);

				//Replace bookmarkids with pageid of the corresponding target id on the docx pages.
				pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(bookmarkidAndTargetDict);



			}
			catch (Exception ex)
			{

				// Only logged to the console; the remaining steps in the try, including the final
				// save and the bookmark overwrite, are skipped.
				Console.WriteLine(ex);

			}

			// Runs after both the normal path and the catch, undoing the culture change made
			// above.
			System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;  // restore culture

		}

		/// <summary>
		/// Adds a Heading 1 contents title and a blank paragraph, then delegates the entry list for
		/// all domains to LoginFailuresByComputerReport2.TableOfContentsNonmodernized.
		/// </summary>
		public static void TableOfContents(ref WordDocument doc, AssessmentData data, PageChunkManager pcm)
		{
			List<SqlDomain> domains = data.GetDomains();

			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			LoginFailuresByComputerReport2.TableOfContentsNonmodernized(ref doc, data, pcm, domains);

		}

		/// <summary>
		/// Returns true when any domain has at least one computer with failed-logon data, or when
		/// the -1 lookup returns any computer. The loops continue after a hit, so every domain is
		/// still queried. The second argument is true here as in MainSection, so this check sees
		/// the same computer lists MainSection prints.
		/// </summary>
		public static bool HasLoginFailuresByComputer(AssessmentData data)
		{
			bool hasLoginFailures = false;
			List<SqlDomain> domains = data.GetDomains();
			foreach (SqlDomain sqlDomain in domains)
			{
				Dictionary<string, int> computerIdsForLoginFailuresForThisDomain = data.GetComputerIdsWithLogonEventsForDomain(sqlDomain.id, true);
				if (computerIdsForLoginFailuresForThisDomain.Count < 1)
				{
					continue;
				}
				hasLoginFailures = true;

			}
			// The -1 lookup supplies the computers MainSection prints under the closing group; a
			// non-empty result alone is enough to report data.
			Dictionary<string, int> compIdsForLoginFailures = data.GetComputerIdsWithLogonEventsForDomain(-1, true);
			if (compIdsForLoginFailures.Count > 0)
			{
				foreach (KeyValuePair<string, int> item in compIdsForLoginFailures)
				{
					hasLoginFailures = true;
				}
			}
			return hasLoginFailures;
		}
		/// <summary>
		/// Writes one Heading 1 per domain or workgroup that has failures and one Heading 2 per
		/// computer, numbered as domain.computer, then writes the computers from the -1 lookup as a
		/// final group. A null data object produces nothing.
		/// </summary>
		public static void MainSection(ref WordDocument doc, AssessmentData data, PageChunkManager pcm, IReportStyle _reportStyle, ref Dictionary<string, string> bookmarkidAndTargetDict)
		{
			if (data == null)
				return;

			List<SqlDomain> domains = data.GetDomains();

			// Fetched before the loop but used only after it, for the closing group.
			Dictionary<string, int> compIdsForLoginFailures = data.GetComputerIdsWithLogonEventsForDomain(-1, true);

			// Only groups that have failures advance this counter, so numbering has no gaps. For
			// example, if the first of three domains has none, the other two become 1 and 2, and
			// the closing group becomes 3.
			int domaincount = 1;



			foreach (SqlDomain sqlDomain in domains)
			{
				Dictionary<string, int> computerIdsForLoginFailuresForThisDomain = data.GetComputerIdsWithLogonEventsForDomain(sqlDomain.id, true);
				// Skipping here keeps empty domains out of the body, matching the same test in
				// HasLoginFailuresByComputer.
				if (computerIdsForLoginFailuresForThisDomain.Count < 1)
				{
					continue;
				}
				// Write Domain Header to Document

				OfficeWordAPIUtil.AddChunk(ref doc, pcm);
				// The bookmark id is the localized word Domain plus the counter, for example
				// Domain2; AddBookmark records it in the shared dictionary for the final page
				// resolution.
				OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S5", "Domain") + domaincount.ToString(), doc, bookmarkidAndTargetDict, pcm);
				// Workgroups get the Workgroup label instead of Domain, for example "2 -
				// Workgroup: name"; either heading also starts a new page.
				if (!sqlDomain.IsWorkgroup)
				{
					OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domaincount.ToString() + " - " + IL8N.IL8NHelper._getstring(category, "S5", "Domain") + ": " + sqlDomain.name, "Heading 1");
				}
				else
				{
					OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domaincount.ToString() + " - " + IL8N.IL8NHelper._getstring(category, "S28", "Workgroup") + ": " + sqlDomain.name, "Heading 1");
				}

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				// Per-group computer counter, reset for each domain and used in both the bookmark
				// id and the heading number.
				int comp_count_per_domain = 1;

				// Write Computers header to Document

				foreach (KeyValuePair<string, int> item in computerIdsForLoginFailuresForThisDomain)
				{

					// Every computer after the first starts its own chunk and page. Trailing page
					// breaks or newlines are stripped before the chunk is cut, and then an empty
					// page-break paragraph is added. The first computer stays on the page opened
					// by the group heading.
					if (comp_count_per_domain != 1)
					{
						OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
						OfficeWordAPIUtil.AddChunk(ref doc, pcm);
						OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
					}
					else
					{
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					}
					// For example, domain 2 with computer 3 gives the id Computer23 and the
					// heading "2.3 - name".
					OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S7", "Computer") + domaincount.ToString() + comp_count_per_domain.ToString(), doc, bookmarkidAndTargetDict, pcm);
					OfficeWordAPIUtil.AddParagraphStyle(doc, domaincount.ToString() + "." + comp_count_per_domain.ToString() + " - " + item.Key, "Heading 2");
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					// item.Key is the computer name shown in the heading, and item.Value is its
					// id, used for the database lookups.
					AddComputerSection(ref doc, data, item.Key, item.Value, _reportStyle);

					comp_count_per_domain++;
				}

				domaincount++;

			}

			// Computers from the -1 lookup form one last group, numbered with the counter left by
			// the loop; unlike the domain loop, no AddChunk precedes its bookmark.
			if (compIdsForLoginFailures.Count > 0)
			{
				// Write Domain Header to Document

				OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S5", "Domain") + domaincount.ToString(), doc, bookmarkidAndTargetDict, pcm);
				// The group title comes from NetworkLargeFullDetail2.GetOtherString rather than
				// from a domain name.
				OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, domaincount.ToString() + " - " + NetworkLargeFullDetail2.GetOtherString(), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				int comp_count_per_domain = 1;
				// Write Computers header to Document

				foreach (KeyValuePair<string, int> item in compIdsForLoginFailures)
				{

					// Same paging rule as in the domain loop: the first computer follows the group
					// heading, and later ones get their own chunk and page.
					if (comp_count_per_domain != 1)
					{
						OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
						OfficeWordAPIUtil.AddChunk(ref doc, pcm);
						OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, "", "");
					}
					else
					{
						OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					}
					OfficeWordAPIUtil.AddBookmark(IL8N.IL8NHelper._getstring(category, "S7", "Computer") + domaincount.ToString() + comp_count_per_domain.ToString(), doc, bookmarkidAndTargetDict, pcm);
					OfficeWordAPIUtil.AddParagraphStyle(doc, domaincount.ToString() + "." + comp_count_per_domain.ToString() + " - " + item.Key, "Heading 2");
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					AddComputerSection(ref doc, data, item.Key, item.Value, _reportStyle);

					comp_count_per_domain++;
				}

			}
		}

		/// <summary>
		/// Looks up the computer's row, writes a three-row network table, then adds a logon-type
		/// section for each non-empty failure list. It expects the id to exist: an empty result
		/// makes Rows[0] throw, and that exception reaches the catch in GenerateDocument.
		/// </summary>
		public static void AddComputerSection(ref WordDocument doc, AssessmentData data, string computerName, int computerId, IReportStyle _reportStyle)
		{

			DataTable dt = new DataTable();
			// computerId is an int, so the query text is built from its digits only.
			data.db.GetDataTable("select * from computers where id = " + computerId.ToString(), ref dt);
			DataRow row = dt.Rows[0];
			string ipAddresses = SQLiteDatabase.GetStringFromDataRow(row, "ipAddresses");
			string dnsEntries = SQLiteDatabase.GetStringFromDataRow(row, "dnsEntries");
			string os = SQLiteDatabase.GetStringFromDataRow(row, "os");
			string osVersionFromRegistry = SQLiteDatabase.GetStringFromDataRow(row, "osVersionFromRegistry");
			string caption = SQLiteDatabase.GetStringFromDataRow(row, "caption");
			string osReleaseId = "";
			// The next two columns are each read inside a try, so a failed read leaves the value
			// empty instead of aborting the section.
			try
			{
				osReleaseId = SQLiteDatabase.GetStringFromDataRow(row, "osReleaseId");
			}
			catch (Exception)
			{

			}
			string displayVersion = "";

			try
			{
				displayVersion = SQLiteDatabase.GetStringFromDataRow(row, "displayVersion");
			}
			catch (Exception)
			{

			}
			// GetBestComputerOs combines the five OS-related fields into the single text shown in
			// the table.
			string operatingSystem = AssessmentData.GetBestComputerOs(os, osVersionFromRegistry, caption, osReleaseId, displayVersion);

			List<string> dnsNames = new List<string>();
			// The stored DNS entry, lowercased, goes into the list first; GetHostnamesFromIp then
			// works on the same list before it is joined with ", " for the table.
			if (dnsEntries != "")
			{
				dnsNames.Add(dnsEntries.ToLower());
			}
			data.GetHostnamesFromIp(ipAddresses, ref dnsNames);
			dnsEntries = String.Join(", ", dnsNames.ToArray());
			AddNetworkTable(ref doc, ipAddresses, dnsEntries, operatingSystem);

			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			List<LogonEvent> fullLogonEvents = new List<LogonEvent>();
			List<LogonEvent> remoteInteractiveEvents = new List<LogonEvent>();
			List<LogonEvent> networkEvents = new List<LogonEvent>();
			bool reachedReportLimit = false;
			// A single call fills three lists, one per logon category shown below, and sets
			// reachedReportLimit when the event cap was hit.
			data.GetLogonEventsForComputer(true, computerId, true, ref fullLogonEvents, ref remoteInteractiveEvents, ref networkEvents, ref reachedReportLimit);
			if (reachedReportLimit)
			{
				// This note appears once, above all logon-type sections of the computer.
				OfficeWordAPIUtil.AddPara(doc, IL8N.IL8NHelper._getstring("LoginHistoryByComputerReport", "S46", "Only the 5,000 most recent events are analyzed."));
				OfficeWordAPIUtil.AddEmptyPara(doc);
			}
			// Both flags start true, and HasLoginData updates them by ref. They choose which count
			// window the charts use and whether table columns show "-" with a footnote.
			bool has7DayData = true;
			bool has30DayData = true;
			data.HasLoginData(computerId, ref has7DayData, ref has30DayData);
			// A section appears only for a list that has events, so a computer can show from zero
			// to three sections.
			if (fullLogonEvents.Count > 0)
				AddLogonTypeSection(ref doc, fullLogonEvents, IL8N.IL8NHelper._getstring(category, "S11", "Interactive Logon Failures (logon at keyboard and screen of system)"), IL8N.IL8NHelper._getstring(category, "S12", "Interactive Logon Failures"), data, has7DayData, has30DayData, _reportStyle);

			if (remoteInteractiveEvents.Count > 0)
				AddLogonTypeSection(ref doc, remoteInteractiveEvents, IL8N.IL8NHelper._getstring(category, "S13", "Remote Interactive Logon Failures (Terminal Services, Remote Desktop, or Remote Assistance)"), IL8N.IL8NHelper._getstring(category, "S14", "Remote Interactive Login Failures"), data, has7DayData, has30DayData, _reportStyle);

			if (networkEvents.Count > 0)
				AddLogonTypeSection(ref doc, networkEvents, IL8N.IL8NHelper._getstring(category, "S15", "Network Logon Failures (logon for remote access to a system resource, such as a shared folder)"), IL8N.IL8NHelper._getstring(category, "S16", "Network Logon Failures"), data, has7DayData, has30DayData, _reportStyle);
		}

		/// <summary>
		/// Builds a two-column table of label and value rows for OS, DNS names and IP addresses;
		/// the widths 25 and 75 add up to 100.
		/// </summary>
		public static void AddNetworkTable(ref WordDocument doc, string ipAddresses, string dnsEntries, string os)
		{
			Table table = OfficeWordAPIUtil.BasicTable();

			// Predetermined column widths;
			int[] cellWidths = new int[2] { 25, 75 };

			var c1 = IL8N.IL8NHelper._getstring(category, "S23", "Operating System");
			Cell c =
				OfficeWordAPIUtil.CreateCell(c1,
					HorizontalAlignmentType.Center, true, false, false,
					cellWidths[0], "");
			// A double right border separates each label cell from its value.
			c.RightBorder = new RightBorder(StandardBorderStyle.Double);

			Cell c2 =
				OfficeWordAPIUtil.CreateCell(
					os,
					HorizontalAlignmentType.Center, false, false, false,
					cellWidths[1], "");

			Row r1 = new Row();
			r1.Add(c);
			r1.Add(c2);

			Cell cvc = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S17", "DNS Name(s)"),
				HorizontalAlignmentType.Center, true, false, false, cellWidths[0], "");
			cvc.RightBorder = new RightBorder(StandardBorderStyle.Double);
			Cell c2vc = OfficeWordAPIUtil.CreateCell(dnsEntries,
				HorizontalAlignmentType.Center, false, false, false, cellWidths[1], "");
			Row r2 = new Row();
			r2.Add(cvc); r2.Add(c2vc);

			Cell cvc2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S18", "IP Address(es)"),
				HorizontalAlignmentType.Center, true, false, false, cellWidths[0], "");
			cvc2.RightBorder = new RightBorder(StandardBorderStyle.Double);
			Cell c2vc2 = OfficeWordAPIUtil.CreateCell(ipAddresses,
				HorizontalAlignmentType.Center, false, false, false, cellWidths[1], "");
			Row r3 = new Row();
			r3.Add(cvc2); r3.Add(c2vc2);


			OfficeWordAPIUtil.AddRowToTable(table, r1);
			OfficeWordAPIUtil.AddRowToTable(table, r2);
			OfficeWordAPIUtil.AddRowToTable(table, r3);

			OfficeWordAPIUtil.TableTextSize(table);

			doc.Body.Add(table);

		}
		/// <summary>
		/// Writes a Heading 3, a pie chart of failures per user, and a five-column table of color
		/// key, user, 24-hour, 7-day and 30-day counts. The count window follows the data flags: 30
		/// days when available, else 7 days, else 24 hours. The chart subtitle names the same
		/// window.
		/// </summary>
		public static void AddLogonTypeSection(ref WordDocument doc, List<LogonEvent> eventList, string subHeading, string chartTitle, AssessmentData data, bool has7DayData, bool has30DayData, IReportStyle _reportStyle)
		{


			OfficeWordAPIUtil.AddParagraphStyle(doc, subHeading, "Heading 3");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


			Dictionary<string, int> userXFailCount = new Dictionary<string, int>();
			Dictionary<string, int> userYFailPercent = new Dictionary<string, int>();

			// totalCount sums the chosen window over every event, system accounts included, and is
			// the denominator for each user's percentage.
			int totalCount = 0;
			// Count number of fails
			foreach (LogonEvent le in eventList)
			{
				if (has30DayData)
				{
					totalCount += le.Count;
				}
				else if (has7DayData)
				{
					totalCount += le.countLastWeek;
				}
				else
				{
					totalCount += le.countLastDay;
				}

			}
			int totalLogins = 0;
			foreach (LogonEvent le in eventList)
			{
				// Prefixes the account with the short domain name and a backslash when that name
				// is not empty, then lowercases the result so the same user in different letter
				// case merges into one key.
				string formattedUsername = AssessmentData.ReplaceDomainNameWithShortName(le.accountDomain, data.GetDomains());
				if (formattedUsername != "")
					formattedUsername += "\\";
				formattedUsername += le.AccountName;

				formattedUsername = formattedUsername.ToLower();

				// System accounts are left out of the chart counts and of totalLogins, though they
				// still count in totalCount.
				if (NdHelper.IsSystemUser(formattedUsername, ""))
				{
					continue;
				}
				int fails = 0;
				if (has30DayData)
				{
					fails = le.Count;
				}
				else if (has7DayData)
				{
					fails = le.countLastWeek;
				}
				else
				{
					fails = le.countLastDay;
				}
				// totalLogins is the total printed in the chart subtitle.
				totalLogins += fails;
				try
				{
					// The first event for a user sets both the count and the percentage; later
					// events for the same user add to the count only. For example, 3 failures out
					// of a totalCount of 10 gives 30.0, stored as 30.
					if (!userXFailCount.ContainsKey(formattedUsername))
					{
						userXFailCount.Add(formattedUsername, fails);
						double percent = (((double)fails) / ((double)totalCount)) * 100;
						userYFailPercent.Add(formattedUsername.ToLower(), (int)percent);
					}
					else
						userXFailCount[formattedUsername] += fails;
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());
				}

			}

			string pastString = "";
			if (has30DayData)
			{
				pastString = IL8N.IL8NHelper._getstring(category, "S22", "Past 30 Days");
			}
			else if (has7DayData)
			{
				pastString = IL8N.IL8NHelper._getstring(category, "S19", "Past 7 Days");
			}
			else
			{
				pastString = IL8N.IL8NHelper._getstring(category, "S6", "Past 24 Hours");
			}


			// The chart style follows the report's chart quality. Legacy uses the smaller top-five
			// pie, while Standard2D and Transparent3D use the larger one scaled to 640x300, with
			// the boolean selecting 3D. Any other value adds no chart. Each bitmap is disposed
			// after its paragraph is added.
			if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				Bitmap image = ChartsAndGraphs.PieChartTopFive(userXFailCount, chartTitle, pastString + " (" + IL8N.IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogins.ToString() + ")");
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(image, HorizontalAlignmentType.Center));
				image.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap image = ChartsAndGraphs.PieChartTopFiveBigger(
					userXFailCount,
					chartTitle,
					pastString + " (" + IL8N.IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogins.ToString() + ")",
					false,
					new ChartSettings(_reportStyle.GetAlphaValue())
				);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, 300, HorizontalAlignmentType.Center));
				image.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap image = ChartsAndGraphs.PieChartTopFiveBigger(
						userXFailCount,
						chartTitle,
						pastString + " (" + IL8N.IL8NHelper._getstring(category, "S26", "Total") + ": " + totalLogins.ToString() + ")",
						true,
						new ChartSettings(_reportStyle.GetAlphaValue())
					);
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(image, 640, 300, HorizontalAlignmentType.Center));
				image.Dispose();
			}

			// Colors for the first column, so that table rows line up with chart slices; the color
			// loop below reads index 5, so the map needs at least six entries.
			var colorMap = ChartsAndGraphs.TopFiveColorMap();

			// Per-user history rows for the same events, keyed in a sorted dictionary; they are
			// copied into a list so they can be reordered by failure count.
			SortedDictionary<string, NetworkAssessment.Security.SQLite.Data.HistoryReportRow> rowData = AssessmentData.GetRowsForLogonEvents(eventList, data);

			List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow> l = new List<NetworkAssessment.Security.SQLite.Data.HistoryReportRow>();
			foreach (KeyValuePair<string, NetworkAssessment.Security.SQLite.Data.HistoryReportRow> entry in rowData)
			{
				string key = entry.Key;
				NetworkAssessment.Security.SQLite.Data.HistoryReportRow userRow = entry.Value;
				l.Add(userRow);
			}
			// The list is sorted with the failure-count comparer and then reversed; that order
			// decides which rows fall under Top Five and which receive the first five colors.
			var comparer = new NetworkAssessment.Security.SQLite.Data.HistoryReportRowComparerByFailureCount(true, true);
			l.Sort(comparer);
			l.Reverse();
			var doc1Table = OfficeWordAPIUtil.BasicTable();
			// Fixed layout keeps the given column widths of 3, 52, 15, 15 and 15, which add up to
			// 100, instead of sizing columns to their text.
			doc1Table.Layout = TableLayout.Fixed;

			// Predetermined column widths
			int[] cellWidths = new int[5] { 3, 52, 15, 15, 15 };

			// row1 (headers)
			Cell[] cells = new Cell[5];
			// Manually Initialize
			for (int i = 0; i < cells.Length; i++)
				cells[i] = new Cell();

			// First header row: a blank corner, User, and a Failures cell that spans the three
			// count columns through GridSpan 3, giving five grid columns in all.
			cells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cellWidths[0], "");
			cells[1] = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S20", "User"), HorizontalAlignmentType.Center, true, false, false, cellWidths[1], "center");
			cells[2] = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S21", "Failures"), HorizontalAlignmentType.Left, true, false, false, cellWidths[2], "");

			// The corner and User cells start a vertical merge that the End cells in the second
			// header row close, so each spans both header rows.
			cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell
			{
				Type = Independentsoft.Office.Word.Tables.MergeCellType.Start
			};
			cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell
			{
				Type = Independentsoft.Office.Word.Tables.MergeCellType.Start
			};
			cells[2].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell
			{
				Type = Independentsoft.Office.Word.Tables.MergeCellType.Start
			};

			cells[2].GridSpan = 3;

			Independentsoft.Office.Word.BottomBorder bb = new Independentsoft.Office.Word.BottomBorder();
			bb.Style = Independentsoft.Office.Word.StandardBorderStyle.Double;
			bb.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));

			Row row3 = new Row();

			for (int i = 0; i < 3; ++i)
				row3.Add(cells[i]);

			OfficeWordAPIUtil.AddHeaderRowToTable(doc1Table, row3, 0);

			// The border is set on the cells[2] object after its row has been added; the array
			// slots are then refilled with fresh cells for the second header row.
			cells[2].BottomBorder = bb;
			for (int i = 0; i < cells.Length; i++)
				cells[i] = new Cell();



			// row2 (headers)

			cells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cellWidths[0], "");
			cells[1] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, cellWidths[1], "");
			// The second header row labels the three count columns; the 7-day and 30-day labels
			// get an asterisk when that window has no data, pointing to the footnote added after
			// the table.
			cells[2] = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S6", "Past 24 hours"), HorizontalAlignmentType.Left, false, false, false, cellWidths[2], "");
			cells[3] = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S19", "Past 7 days") + (has7DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, cellWidths[3], "");
			cells[4] = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S22", "Past 30 days") + (has30DayData ? "" : "*"), HorizontalAlignmentType.Left, false, false, false, cellWidths[4], "");

			cells[0].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell
			{
				Type = Independentsoft.Office.Word.Tables.MergeCellType.End
			};
			cells[1].VerticallyMergedCell = new Independentsoft.Office.Word.Tables.VerticallyMergedCell
			{
				Type = Independentsoft.Office.Word.Tables.MergeCellType.End
			};

			Row row4 = new Row();

			for (int i = 0; i < cells.Length; ++i)
				row4.Add(cells[i]);

			OfficeWordAPIUtil.AddHeaderRowToTable(doc1Table, row4, 0);

			// count starts at 2, so the Top Five divider row comes before the first user and the
			// Other divider comes before the sixth user, when count is 7.
			int count = 2;
			int itemClr = 0;
			foreach (NetworkAssessment.Security.SQLite.Data.HistoryReportRow r in l)
			{

				// Each data row gets new Cell objects rather than reusing those already placed in
				// an earlier row.
				for (int i = 0; i < cells.Length; i++)
					cells[i] = new Cell();

				// Users holding at least 30 percent of the window's failures are highlighted
				// through the isEnabled flag passed to the paragraph builder. A lookup miss, such
				// as a username absent from the percentage map, leaves the row unhighlighted.
				bool isEnabled = false;
				try
				{
					if (userYFailPercent[r.Username.ToLower()] >= 30)
						isEnabled = true;
				}
				catch
				{
					// Ignore
				}

				if (count == 2)
				{
					var topFiveParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S24", "Top Five"), HorizontalAlignmentType.Center, false, true, false);
					Cell topFiveCell = new Cell();
					topFiveCell.Add(topFiveParagraph);

					Row r8 = new Row();
					r8.Add(new Cell());
					r8.Add(topFiveCell);
					r8.Add(new Cell());
					r8.Add(new Cell());
					r8.Add(new Cell());

					OfficeWordAPIUtil.AddRowToTable(doc1Table, r8);
				}
				if (count == 7)
				{
					var otherParagraph = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S25", "Other"), HorizontalAlignmentType.Center, false, true, false);
					Cell otherCell = new Cell();
					otherCell.Add(otherParagraph);

					Row r8 = new Row();
					r8.Add(new Cell());
					r8.Add(otherCell);
					r8.Add(new Cell());
					r8.Add(new Cell());
					r8.Add(new Cell());

					OfficeWordAPIUtil.AddRowToTable(doc1Table, r8);
				}
				cells[0] = new Cell();
				cells[0].Width = new Width(TableWidthUnit.Pct, 5);

				var row = new Row();
				for (int i = 0; i < cells.Length; ++i)
					row.Add(cells[i]);

				OfficeWordAPIUtil.AddRowToTable(doc1Table, row);

				// Create a new paragraph with the row's username in cells[1]

				var username = IL8N.IL8NHelper._getstring(category, "S27", "N/A");
				// An empty or null username is shown as the localized N/A.
				if (!String.IsNullOrEmpty(r.Username))
				{
					username = r.Username;
				}
				var p1 = OfficeWordAPIUtil.CreateParagraph(username,
						HorizontalAlignmentType.Center,
						isEnabled, false, false, "tabletext");
				OfficeWordAPIUtil.ParagraphIndentation(p1, 1);
				cells[1].Add(p1);

				// Zero counts use the disabled text color and non-zero counts use red; the 7-day
				// and 30-day columns show "-" in the disabled color when that window lacks data.
				if (r.FailedLogins24Hours == 0)
				{
					// Create a new paragraph with the row's 24 hr fail count in cells[2], change its color based on threat status
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.FailedLogins24Hours.ToString()),
						HorizontalAlignmentType.Left,
						isEnabled, false, false);
					cells[2].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[2], "disabled");
				}
				else
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.FailedLogins24Hours.ToString()),
					HorizontalAlignmentType.Left,
					isEnabled, false, false);
					cells[2].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[2], "red");
				}
				if (!has7DayData)
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph("-",
					HorizontalAlignmentType.Left,
					isEnabled, false, false);
					cells[3].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[3], "disabled");
				}
				else if (r.FailedLogins7Days == 0)
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.FailedLogins7Days.ToString()),
					HorizontalAlignmentType.Left,
					isEnabled, false, false);
					cells[3].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[3], "disabled");
				}
				else
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.FailedLogins7Days.ToString()),
					HorizontalAlignmentType.Left,
					isEnabled, false, false);
					cells[3].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[3], "red");
				}
				if (!has30DayData)
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph("-",
					HorizontalAlignmentType.Left,
					false, false, false);
					cells[4].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[4], "disabled");
				}
				else if (r.OverallFailedLogins == 0)
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.OverallFailedLogins.ToString()),
					HorizontalAlignmentType.Left,
					false, false, false);
					cells[4].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[4], "disabled");
				}
				else
				{
					var p2 = OfficeWordAPIUtil.CreateParagraph((r.OverallFailedLogins.ToString()),
					HorizontalAlignmentType.Left,
					isEnabled, false, false);
					cells[4].Add(p2);

					OfficeWordAPIUtil.ColorCellText(cells[4], "red");
				}

				// Checking the row color to match chart.
				if (itemClr != 5)
				{
					OfficeWordAPIUtil.ColorCell(cells[0], colorMap.ElementAt(itemClr));
					itemClr++;

				}
				else
					OfficeWordAPIUtil.ColorCell(cells[0], colorMap.ElementAt(5));

				count++;

			}

			OfficeWordAPIUtil.TableTextSize(doc1Table);
			doc.Body.Add(doc1Table);
			// At most one footnote appears: missing 7-day data gives the 7-day note, otherwise
			// missing 30-day data gives the 30-day note.
			if (!has7DayData)
			{
				OfficeWordAPIUtil.AddEmptyPara(doc);
				var p = OfficeWordAPIUtil.CreateParagraph("* " + IL8N.IL8NHelper._getstring(category, "S30", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
				doc.Body.Add(p);
			}
			else if (!has30DayData)
			{
				OfficeWordAPIUtil.AddEmptyPara(doc);
				var p = OfficeWordAPIUtil.CreateParagraph("* " + IL8N.IL8NHelper._getstring(category, "S31", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
				doc.Body.Add(p);
			}
		}
	}
}
