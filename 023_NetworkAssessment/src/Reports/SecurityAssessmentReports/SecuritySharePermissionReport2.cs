/*
 * Builds a Word report of share permissions and file-system permissions for each computer, grouped
 * by domain and then under one section for computers outside any domain, and writes it to a stream
 * or a byte array. GenerateAssessmentDocument sets the thread culture and builds the cover,
 * headers and footers. When the shares table has rows, it calls AddTableOfContents and then the
 * two Output methods, which run both per-computer table builders for every listed computer. The
 * table of contents and the section output walk the same domains in the same order and skip
 * domains with no shared computers, so the section numbers and bookmark names they build
 * separately match. Visible labels are looked up through IL8NHelper, mostly under the category
 * key, with English fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Independentsoft.Office;
using Independentsoft.Office.OOXML;
using System.Dynamic;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word.Sections;
using System.Web;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;

using NetworkAssessment.Reports.Customization;
using ComplianceMonitor.Core;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;

using Independentsoft.Office.Spreadsheet;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Run = Independentsoft.Office.Word.Run;

using NetworkDetectiveHelper;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
	/// <summary>
	/// Holds only static members and no instance state. The two constants choose between the
	/// security-assessment and HIPAA titles.
	/// </summary>
	public class SecuritySharePermissionReport2
	{
		/// <summary>
		/// Resource category passed to IL8NHelper._getstring for most labels. The HIPAA title
		/// strings use their own category instead.
		/// </summary>
		static string category = "SharePermissionReport";

		/// <summary>
		/// Report type values. Type 0 titles the outside-domain section "Shares for Other
		/// Endpoints". Type 1 titles it "Shares for No Domain". Any other value also gets the
		/// no-domain title, but skips the header/footer setup and ReportName.
		/// </summary>
		public const int SecurityAssessmentSharePermissionReportInt = 0;
		public const int HIPAASharePermissionReportInt = 1;

		/// <summary>
		/// Renders into a MemoryStream and returns its contents. GenerateAssessmentDocument catches
		/// its own exceptions and writes only at its final Save, so a failure before Save yields an
		/// empty array rather than an exception.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, AssessmentData data, int reportType = SecurityAssessmentSharePermissionReportInt)
		{
			MemoryStream ms = new MemoryStream();

			GenerateAssessmentDocument(theme, data, ms, reportType);

			return ms.ToArray();
		}

		/// <summary>
		/// Full report pipeline: culture, page setup, styles, headers and cover, then either the
		/// table of contents and per-computer sections or a centred "No entries." notice, then
		/// trailing-break cleanup and Save. The culture is restored at the end whether or not
		/// generation failed.
		/// </summary>
		public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, System.IO.Stream outStream, int reportType = SecurityAssessmentSharePermissionReportInt)
		{
			// Kept so the caller's culture can be put back after the try/catch. Labels and
			// formatting inside the report use the culture set below.
			var currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

			var reportStyle = data.reportStyle;
			string alt = reportStyle.GetAlternateRowColor();

			try
			{
				// An empty culture falls back to en-US. An unknown culture name makes CultureInfo
				// throw inside the try, so nothing is written and the catch below handles it.
				if (string.IsNullOrEmpty(data.culture))
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

				// Turns a null PreparedBy or PreparedFor into an empty string before the cover and
				// headers read them.
				if (string.IsNullOrEmpty(reportStyle.PreparedBy))
					reportStyle.PreparedBy = "";
				if (string.IsNullOrEmpty(reportStyle.PreparedFor))
					reportStyle.PreparedFor = "";

				// Forces landscape on the report style, which matches the landscape page size
				// given to the section below.
				reportStyle.IsLandscape = true;
				reportStyle.HeaderPadding = 151;

				OfficeWordAPIUtil oWUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartsUtil = new ChartsAndGraphs(theme);

				var doc = new Independentsoft.Office.Word.WordDocument();
				Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
				Section section = new Section();
				section.PageMargins = margins;
				section.PageSize = reportStyle.GetLandscapePageSize();
				doc.Body.Section = section;

				doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

				// Chooses the header/footer titles and the two-part ReportName that the cover
				// table uses. AddCoverTable runs after this, so the order must stay.
				if (reportType == SecurityAssessmentSharePermissionReportInt)
				{
					reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Share Permission Report"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), reportStyle, theme, "");
					reportStyle.ReportName = new List<string>() { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report") };
				}
				else if (reportType == HIPAASharePermissionReportInt)
				{
					reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Share Permission Report"), IL8NHelper._getstring("HIPAA Risk Analysis", "S2", "HIPAA ASSESSMENT"), reportStyle, theme, "");
					reportStyle.ReportName = new List<string>() { IL8NHelper._getstring("HIPAA Risk Analysis", "S3", "HIPAA Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report") };
				}

				reportStyle.AddCoverTable(doc);

				OfficeWordAPIUtil.AddPageBreakNew(doc);

				int shareCount = 0;
				// Counts the rows in the shares table with an empty filter. The count only decides
				// between the full body and the "No entries." notice.
				data.db.GetCountFromTable("shares", "", ref shareCount);

				// Section numbers start at 1 and count is passed by ref, so the no-domain section
				// continues after the last domain. For example, two domains with shares become
				// sections 1 and 2 and the no-domain section becomes 3. The table of contents
				// computes the same numbers on its own.
				if (shareCount > 0)
				{
					AddTableOfContents(doc, data, reportType);

					OfficeWordAPIUtil.AddPageBreakNew(doc);

					var domainList = data.GetDomains();
					int count = 1;
					// Output Domain shares
					OutputDomainComputersShares(theme, data, ref doc, domainList, ref count);

					// Output No Domain shares
					OutputNoDomainComputersShares(theme, data, ref doc, ref count, reportType);
				}

				// With no shares, five empty paragraphs push the centred notice down the page,
				// below the cover page break.
				if (shareCount == 0)
				{
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring("Survey Results Docx New", "S54", "No entries."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
				}

				// Removes trailing page breaks or blank lines left by the last section or notice
				// before the document is saved.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

				doc.Save(outStream);

			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());
			}

			// Runs after both the success path and the catch, so the thread culture never stays
			// changed.
			System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
		}

		/// <summary>
		/// Writes the "Table of Contents" heading and one entry per domain that has shared
		/// computers, each with nested computer entries, plus a final no-domain entry when
		/// computers under id -1 exist. Each entry links to a bookmark that the Output methods
		/// create under the same name.
		/// </summary>
		public static void AddTableOfContents(WordDocument doc, AssessmentData data, int reportType)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S26", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			var domainList = data.GetDomains();
			int count = 1;

			// The modern path builds each domain entry with its computer list in one call. The
			// other path writes each link separately through AddTableOfContentsNonmodernized.
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				foreach (SqlDomain domain in domainList)
				{
					var computers = data.GetComputersWithShares(domain.id);
					// Domains without shared computers are skipped without advancing count.
					// OutputDomainComputersShares skips them the same way, so the numbers stay in
					// step.
					if (computers.Count < 1)
						continue;
					var innerList = new List<KeyValuePair<string, string>>();
					int i = 1;
					foreach (var comp in computers)
					{
						// The key is the bookmark name and the value is the shown label. For
						// example, computer "SRV1" first in domain "CORP", the second domain with
						// shares, gives key "CORP-SRV1" and label "2.1 SRV1".
						innerList.Add(new KeyValuePair<string, string>(domain.Name+"-"+comp.Value, count + "." + i + " " + comp.Value));
						i++;
					}
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Domain" + count, IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + domain.Name, count, doc, innerList);
					count++;
				}

				// Id -1 selects the computers listed in the no-domain section. Their bookmarks are
				// the bare computer names, matching OutputNoDomainComputersShares.
				var computers2 = data.GetComputersWithShares(-1);
				if (computers2.Count > 0)
				{
					var innerList = new List<KeyValuePair<string, string>>();
					int i = 1;
					foreach (var comp in computers2)
					{
						innerList.Add(new KeyValuePair<string, string>(comp.Value, count + "." + i + " " + comp.Value));
						i++;
					}

					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("NoDomain", GetStringSharesForNoDomainOrSharesForOtherEndpoints(reportType), count, doc, innerList);
					count++;
				}
			}
			else
			{
				AddTableOfContentsNonmodernized(doc, data, domainList, ref count, reportType);
			}
		}

		/// <summary>
		/// Type 0 returns the other-endpoints title. Every other value, including 1, returns the
		/// no-domain title.
		/// </summary>
		static public string GetStringSharesForNoDomainOrSharesForOtherEndpoints(int reportTypeInt)
		{
			if (reportTypeInt == SecurityAssessmentSharePermissionReportInt)
			{
				return GetSharesForOtherEndpointsString();
			}
			else
			{
				return IL8NHelper._getstring(category, "S8", "Shares for No Domain");
			}
		}

		/// <summary>
		/// Writes the same entries as the modern path, but as separate hyperlinks with "n - " and
		/// "n.i - " prefixes. On return, count is one past the last section number written.
		/// </summary>
		static public void AddTableOfContentsNonmodernized(WordDocument doc, AssessmentData data, List<SqlDomain> domainList, ref int count, int reportType)
		{
			foreach (SqlDomain domain in domainList)
			{
				var computers = data.GetComputersWithShares(domain.id);
				if (computers.Count < 1)
					continue;

				OfficeWordAPIUtil.AddHyperlinkToBookmark("Domain" + count, IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + domain.Name, count + " - ", doc);

				int i = 1;
				foreach (var comp in computers)
				{
					// The trailing 1 places computer links one level below their domain link.
					OfficeWordAPIUtil.AddHyperlinkToBookmark(domain.Name + "-" + comp.Value, comp.Value, count + "." + i + " - ", doc, 1);
					i++;
				}
				count++;
			}
			var computers2 = data.GetComputersWithShares(-1);
			if (computers2.Count > 0)
			{
				OfficeWordAPIUtil.AddHyperlinkToBookmark("NoDomain", GetStringSharesForNoDomainOrSharesForOtherEndpoints(reportType), count + " - ", doc);

				int i = 1;
				foreach (var comp in computers2)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark(comp.Value, comp.Value, count + "." + i + " - ", doc, 1);
					i++;
				}
				count++;
			}
		}

		/// <summary>
		/// Builds one computer's share-permission table. Columns are share (with path), type,
		/// user/group, and three permission columns: Full Control, Change and Read. Each permission
		/// cell holds a mark from the trustee's access mask and ACE type. Special shares are left
		/// out, and a notice follows the table when none remain.
		/// </summary>
		public static void AddSharePermissionsTableForComputer(Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, int computerId, string computerName, ReportTheme theme)
		{
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S14", "Permissions for Share"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

			// The table starts with two header rows: a top row with a spanning "Share Permissions"
			// cell and a second row with the three permission labels.
			Table sharePermissionTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, 10, 10);
			// The borderless white bottom edge is set on the spanning header cell only after both
			// header rows have been added.
			BottomBorder noBorder = new BottomBorder();
			noBorder.Style = StandardBorderStyle.None;
			noBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

			Row headerRow = new Row();
			// Top-row widths are 32, 10, 28 and 30. The 30 matches the 12 + 9 + 9 of the three
			// permission columns in the second row, so both rows total 100.
			Cell shareHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Share"), HorizontalAlignmentType.Center, true, false, false, 32, "center");
			Cell typeHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "Share Type"), HorizontalAlignmentType.Center, true, false, false, 10, "center");
			Cell identityHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "User/Group"), HorizontalAlignmentType.Center, true, false, false, 28, "center");
			Cell greatHeader = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S18", "Share Permissions"), HorizontalAlignmentType.Left, true, false, false, 30, "center");
            
			// The spanning cell covers three grid columns, giving the table six columns: four
			// cells in the top row and six in the second.
			greatHeader.GridSpan = 3;


            // Only the non-modern layout merges the first three header cells down into the blank
            // cells beneath them. The modern layout leaves those as separate cells.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
			}
			else
			{
				shareHeader.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
				typeHeader.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
                identityHeader.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            }
			greatHeader.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);

			headerRow.Add(shareHeader);
			headerRow.Add(typeHeader);
			headerRow.Add(identityHeader);
			headerRow.Add(greatHeader);

			Row nextHeaderRow = new Row();

			// Blank placeholders under Share, Share Type and User/Group keep the second header row
			// at six cells.
			Cell nextHeaderGridCell01 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 32, "center");
			Cell nextHeaderGridCell02 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 10, "center");
			Cell nextHeaderGridCell03 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, 28, "center");
			Cell nextHeaderGridCell04 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S19", "Full Control"), HorizontalAlignmentType.Left, false, false, false, 12, "center");
			Cell nextHeaderGridCell05 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Change"), HorizontalAlignmentType.Left, false, false, false, 9, "center");
			Cell nextHeaderGridCell06 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Read"), HorizontalAlignmentType.Left, false, false, false, 9, "center");
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				nextHeaderGridCell04.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
				nextHeaderGridCell05.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
				nextHeaderGridCell06.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
			}
			else
			{
				nextHeaderGridCell01.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
				nextHeaderGridCell02.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
				nextHeaderGridCell03.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
			}

			nextHeaderRow.Add(nextHeaderGridCell01);
			nextHeaderRow.Add(nextHeaderGridCell02);
			nextHeaderRow.Add(nextHeaderGridCell03);
			nextHeaderRow.Add(nextHeaderGridCell04);
			nextHeaderRow.Add(nextHeaderGridCell05);
			nextHeaderRow.Add(nextHeaderGridCell06);

			ReportModernUtil.AddHeaderRowToTableReportModernization(sharePermissionTable, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);
			ReportModernUtil.AddHeaderRowToTableReportModernization(sharePermissionTable, nextHeaderRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false, null, 10, 10, true);

			greatHeader.BottomBorder = noBorder;

            // count tracks how many shares produced rows. When it stays 0, the notice below the
            // table is added.
            var shares = data.GetSharesForComputer(computerId);
			int count = 0;
            foreach (Share share in shares)
			{
				// Shares whose type contains "special", in any case, are skipped and not counted.
				if (share.Type.ToLower().Contains("special"))
					continue;

				count++;

				string shareName = GetShareName(share.Name, computerName);
				// A share with no trustees still gets one row: its name, path and type, with blank
				// user and permission cells.
				if (share.TrusteeList.Count == 0)
				{

					Row shareRow = new Row();
					Cell[] shareCells = new Cell[6];
					for (int k = 0; k < shareCells.Length; k++) shareCells[k] = new Cell();

					string diskType = MapDiskType(share.Type);

					shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));
					if (share.Path != "")
					{
						shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
					}
					shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(diskType, HorizontalAlignmentType.Center, false, false, false));
					shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[5].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					shareCells[5].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					for (int k = 0; k < shareCells.Length; k++)
					{
						shareRow.Add(shareCells[k]);
					}
					ReportModernUtil.AddRowToTableReportModernization(sharePermissionTable, shareRow, 1, theme.ReportModernizationTableType, -1, -1, false, -1, "");
				}
				else
				{
					// One row per trustee. The share name and type appear only on the j == 0 row,
					// and later rows continue the vertical merge of the first two columns so the
					// share spans its trustees.
					for (int j = 0; j < share.TrusteeList.Count; j++)
					{
						Trustee trustee = share.TrusteeList[j];

						// System accounts are dropped, as judged by NdHelper.IsSystemUser.
						if (NdHelper.IsSystemUser(trustee.Name))
							continue;
						Row shareRow = new Row();
						Cell[] shareCells = new Cell[6];
						for (int k = 0; k < shareCells.Length; k++) shareCells[k] = new Cell();

						if (j == 0)
						{
							string diskType = MapDiskType(share.Type);

							shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));
							if (share.Path != "")
							{
								shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
							}
							shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

							shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(diskType, HorizontalAlignmentType.Center, false, false, false));
							shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
						}
						else
						{
							shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
							shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);

							shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
							shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
						}

						shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph(trustee.Name, HorizontalAlignmentType.Center, false, false, false));

						// A missing or non-numeric AccessMask fails TryParse and leaves res at 0.
						UInt32 res = 0;
						UInt32.TryParse(trustee.AccessMask, out res);

						// With format "g" on this [Flags] enum, the set bits come back as
						// comma-separated member names. A value of 0 comes back as "0", and bits
						// outside the enum make it return the plain number. Either case matches no
						// name below, so all three columns show "n/a".
						string str = Enum.Format(typeof(Mask), res, "g");

						// Spaces are removed so each entry is a bare member name that can be
						// compared exactly with Contains.
						var split = str.Replace(" ", string.Empty).Split(',').ToList();

						foreach (var item in shareCells)
						{
							shareRow.Add(item);
						}

						ReportModernUtil.AddRowToTableReportModernization(sharePermissionTable, shareRow, 1, theme.ReportModernizationTableType, -1, -1, false, -1, "");

						// Full Control needs exactly 14 named flags. For example, mask 2032127
						// (0x1F01FF) sets the nine File* bits plus Delete, ReadControl, WriteDac,
						// WriteOwner and Synchronize, which is 14 names. A mask of only Generic*
						// bits names fewer and gets "n/a".
						if (split.Count == 14)
						{
							// The mark shows "true" only when AceType is the string "0". Any other
							// AceType shows "false" for every permission that is present.
							if (trustee.AceType == "0")
								shareCells[3].Add(OfficeWordAPIUtil.GetMark("true"));
							else
								shareCells[3].Add(OfficeWordAPIUtil.GetMark("false"));
						}
						else
						{
							shareCells[3].Add(OfficeWordAPIUtil.GetMark("n/a"));
						}

						// Change is judged by the FileWriteData flag alone, and Read by
						// FileReadData alone.
						if (split.Contains("FileWriteData"))
						{
							if (trustee.AceType == "0")
								shareCells[4].Add(OfficeWordAPIUtil.GetMark("true"));
							else
								shareCells[4].Add(OfficeWordAPIUtil.GetMark("false"));
						}
						else
						{
							shareCells[4].Add(OfficeWordAPIUtil.GetMark("n/a"));
						}

						if (split.Contains("FileReadData"))
						{
							if (trustee.AceType == "0")
								shareCells[5].Add(OfficeWordAPIUtil.GetMark("true"));
							else
								shareCells[5].Add(OfficeWordAPIUtil.GetMark("false"));
						}
						else
						{

							shareCells[5].Add(OfficeWordAPIUtil.GetMark("n/a"));
						}

						shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
						shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
						shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
						shareCells[5].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					}
				}
            }

            // Header styling applies in non-modern mode always, and in modern mode only for the
            // "header color alternating rows" table type.
            bool doShade = false;

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows")
				{
					doShade = true;
				}
			}
			else
			{
				doShade = true;
			}

			// Adding alternating rows
			if (doShade)
			{
				// The third argument is 2 here, where the file-system table, which has one header
				// row, passes 1. This table has two header rows.
				OfficeWordAPIUtil.ApplyTableStyleAtCellIndex(0, sharePermissionTable, 2, false, 0);
				OfficeWordAPIUtil.ApplyTableStyleAtCellIndex(1, sharePermissionTable, 2, false, 0);
			}

			OfficeWordAPIUtil.TableTextSize(sharePermissionTable);
			assessmentDoc.Body.Add(sharePermissionTable);

			// Shown after the table, which still holds its header rows, when every share was
			// special or the computer had none.
			if (count == 0)
			{
				Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "No shares containing user/group permissions"), HorizontalAlignmentType.Center, false, true, false, "tabletext");
                OfficeWordAPIUtil.ChangeParagraphFontSize(p, OfficeWordAPIUtil.DefaultTableFontSize);
                assessmentDoc.Body.Add(p);
			}
		}

		/// <summary>
		/// Replaces one specific type code with the localized "Clustered Disk". Any other type
		/// string, including empty, is returned unchanged.
		/// </summary>
		public static string MapDiskType(string type)
		{
			if (type == "-1073741824")
				return IL8NHelper._getstring(category, "S27", "Clustered Disk");
			return type;
		}


		/// <summary>
		/// Builds one computer's file-system permission table with one row per non-system identity
		/// on each share. SIDs are resolved to user or group names, prefixed with the domain when
		/// one is given.
		/// </summary>
		public static void AddShareFileSystemPermissionsTableForComputer(Independentsoft.Office.Word.WordDocument assessmentDoc, AssessmentData data, int computerId, string computerName, string domain)
		{
			OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(category, "S22", "File System Permissions for Share"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

			Table fileSystemPermissionsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

			// Five column widths for the single header row, in the order of the header paragraphs
			// below.
			int[] widths = { 33, 10, 26, 24, 6 };
			Paragraph[] headerParagraphs = new Paragraph[5];
            headerParagraphs[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Share"), HorizontalAlignmentType.Center, true, false, false);
            headerParagraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "Share Type"), HorizontalAlignmentType.Center, true, false, false);
            headerParagraphs[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S17", "User/Group"), HorizontalAlignmentType.Center, true, false, false);
            headerParagraphs[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "File System Permissions"), HorizontalAlignmentType.Center, true, false, false);
            headerParagraphs[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "Type"), HorizontalAlignmentType.Center, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphs, widths, "", fileSystemPermissionsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

			var shares = data.GetSharesForComputer(computerId);

			int count = 0;
			// Unlike the share-permission table, special shares are not filtered here.
			foreach (Share share in shares)
			{
				// count numbers every share and drives the row shading below: all rows of an
				// even-numbered share are shaded, so the second share is shaded while the first
				// and third are not.
				count++;

				string shareName = GetShareName(share.Name, computerName);
				// A share with no folder-security entries gets one row with its name, path and
				// type and blank permission cells.
				if (share.FolderSecurityList.Count == 0)
				{
					Row shareRow = new Row();
					Cell[] shareCells = new Cell[5];
					for (int k = 0; k < shareCells.Length; k++) shareCells[k] = new Cell();

					string diskType = MapDiskType(share.Type);

					shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false));
					if (share.Path != "")
					{
						shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false));
					}
					shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(diskType, HorizontalAlignmentType.Center, false, false, false));
					shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
					shareCells[4].Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
					shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

					for (int k = 0; k < shareCells.Length; k++)
					{
						shareRow.Add(shareCells[k]);
					}
					ReportModernUtil.AddRowToTableReportModernization(fileSystemPermissionsTable, shareRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
				}
				else
				{
					for (int j = 0; j < share.FolderSecurityList.Count; j++)
					{
						FolderSecurity folderSecurity = share.FolderSecurityList[j];

						// Entries for system identities are skipped, as in the share-permission
						// table.
						if (NdHelper.IsSystemUser(folderSecurity.Identity))
							continue;

						Row shareRow = new Row();
						Cell[] shareCells = new Cell[5];
						for (int k = 0; k < shareCells.Length; k++) shareCells[k] = new Cell();

						// Only the j == 0 row starts merges for all five columns. Later rows
						// continue the merge of the share name and type.
						if (j == 0)
						{
							string diskType = MapDiskType(share.Type);

							shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(shareName, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							if (share.Path != "")
							{
								shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							}
							shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);

							shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(diskType, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
							shareCells[2].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
							shareCells[3].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
							shareCells[4].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Start);
						}
						else
						{
							shareCells[0].Add(OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							shareCells[0].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);

							shareCells[1].Add(OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
							shareCells[1].VerticallyMergedCell = new VerticallyMergedCell(Independentsoft.Office.Word.Tables.MergeCellType.Continue);
						}

						string identity = folderSecurity.Identity;

						// Identities that look like SIDs are looked up first as users and then as
						// groups. A SID that matches neither is shown raw.
						if (folderSecurity.Identity.StartsWith("S-"))
						{
							var user = data.GetUserBySid(folderSecurity.Identity);
							if (user != null)
							{
								identity = user.DisplayName;
								// An empty domain, as passed by the no-domain section, leaves the
								// resolved name without a "domain\" prefix.
								if (domain != "")
								{
									identity = domain + "\\" + identity;
								}
							}
							else
							{
								var group = data.GetGroupBySid(folderSecurity.Identity);
								if (group != null)
								{
									identity = group.Name;
									if (domain != "")
									{
										identity = domain + "\\" + identity;
									}
								}
							}
						}

						shareCells[2].Add(OfficeWordAPIUtil.CreateParagraph(identity, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

						// Rights text starting with "-" or a digit is treated as numeric and shown
						// as "Special (value)", for example "Special (12345)". Named rights and
						// empty text are shown as they are.
						string rights = folderSecurity.Rights;
						if (rights != "")
						{
							string first = rights.Substring(0, 1);
							int i = 0;
							if (first == "-" || int.TryParse(first, out i))
								rights = IL8NHelper._getstring(category, "S25", "Special") + " (" + folderSecurity.Rights + ")";
						}
						shareCells[3].Add(OfficeWordAPIUtil.CreateParagraph(
							rights,
							HorizontalAlignmentType.Center, false, false, false, "tabletext"));

						Run r = OfficeWordAPIUtil.CreateRun("", false, false, false);
						Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

						// Type text starting with "d", in any case, is shown in red. Every other
						// value, including empty, is shown in green.
						if (folderSecurity.Type.ToLower().StartsWith("d"))
						{
							r = OfficeWordAPIUtil.CreateRunColor(folderSecurity.Type, false, false, false, "red");
							p.Add(r);
							shareCells[4].Add(p);
						}
						else
						{
							r = OfficeWordAPIUtil.CreateRunColor(folderSecurity.Type, false, false, false, "green");
							p.Add(r);
							shareCells[4].Add(p);
						}

						for (int k = 0; k < shareCells.Length; k++)
						{
							shareRow.Add(shareCells[k]);
							// Shading depends on the share's count, not on the row index, so a
							// share's rows are shaded together.
							if (count % 2 == 0) OfficeWordAPIUtil.SetCellShade(shareCells[k]);
						}

						ReportModernUtil.AddRowToTableReportModernization(fileSystemPermissionsTable, shareRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, "");
					}
				}
            }

            bool doShade = false;

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				if (OfficeWordAPIUtil.ReportModernizationTableType == "header color alternating rows")
				{
					doShade = true;
				}
			}
			else
			{
				doShade = true;
			}

			if (doShade)
			{
				// The third argument is 1 because this table has a single header row.
				OfficeWordAPIUtil.ApplyTableStyleAtCellIndex(0, fileSystemPermissionsTable, 1, false, 0);
				OfficeWordAPIUtil.ApplyTableStyleAtCellIndex(1, fileSystemPermissionsTable, 1, false, 0);
			}

			OfficeWordAPIUtil.TableTextSize(fileSystemPermissionsTable);
			assessmentDoc.Body.Add(fileSystemPermissionsTable);
		}

		/// <summary>
		/// Takes the host text between a leading "\\" and the next "\". If that text is a valid IP
		/// address, it is replaced with computerName. Replace changes every occurrence in the
		/// string, not just the host part. Any other host, an input without that pattern, or an
		/// exception returns shareName unchanged.
		/// </summary>
		public static string GetShareName(string shareName, string computerName)
		{
			try
			{
				string name = Utility.GetStringBetween(shareName, "\\\\", "\\");

				if (name != "")
				{
					if (Utility.IsValidIP(name))
					{
						string output = shareName.Replace(name, computerName);
						return output;
					}
				}

			}
			catch
			{
			}
			return shareName;
		}

		/// <summary>
		/// Title for the outside-domain section in the security-assessment report. The table of
		/// contents and the section heading both read it through
		/// GetStringSharesForNoDomainOrSharesForOtherEndpoints.
		/// </summary>
		public static string GetSharesForOtherEndpointsString()
		{
			return IL8NHelper._getstring(category, "S5000", "Shares for Other Endpoints");
		}

		/// <summary>
		/// Intro sentence for the outside-domain section. It is used for every report type.
		/// </summary>
		public static string GetSharesForOtherEndpointsSectionText()
		{
			return IL8NHelper._getstring(category, "S6000", "Each subsection details the share and file system permissions granted to each user account within the other endpoints.");
		}

		/// <summary>
		/// Writes one numbered Heading 1 section per domain with shared computers, then one
		/// subsection per computer with both permission tables. Bookmark names and numbers must
		/// match those built by AddTableOfContents, and count advances only for domains that
		/// produce output.
		/// </summary>
		public static void OutputDomainComputersShares(ReportTheme theme, AssessmentData data, ref Independentsoft.Office.Word.WordDocument doc, List<SqlDomain> domainList, ref int count)
		{
			foreach (SqlDomain domain in domainList)
			{
				var computers = data.GetComputersWithShares(domain.id);
				if (computers.Count < 1)
					continue;

				// Every section except the first starts on a new page, so the first section sits
				// directly after the table of contents page break.
				if (count != 1)
					OfficeWordAPIUtil.AddPageBreakNew(doc);

				// The bookmark "Domain" + count is the target of the matching table-of-contents
				// link.
				OfficeWordAPIUtil.AddBookmark("Domain" + count, doc, null, null);
				OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + IL8NHelper._getstring(category, "S5", "Shares for Domain") + ": " + domain.Name, "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S6", "Each subsection details the share and file system permissions granted to each user account within the above domain."), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				int j = 1;
				foreach (var comp in computers)
				{
					OfficeWordAPIUtil.AddBookmark(domain.Name + "-" + comp.Value, doc, null, null);

					// The first computer heading follows the section intro directly. Later
					// computers start on a new page through AddPageBreakH2Real.
					if (j == 1)
					{
						OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + j + " - " + comp.Value, "Heading 2");
					}
					else
					{
						OfficeWordAPIUtil.AddPageBreakH2Real(doc, count + "." + j + " - " + comp.Value);
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc);

					AddSharePermissionsTableForComputer(doc, data, comp.Key, comp.Value, theme);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
					// The file-system table prefixes resolved names with the domain's short name.
					// An empty short name falls back to the name field.
					string domainname = domain.ShortName;
					if (domainname == "")
					{
						domainname = domain.name;
					}
					AddShareFileSystemPermissionsTableForComputer(doc, data, comp.Key, comp.Value, domainname);

					j++;
				}
				count++;
			}
		}

		/// <summary>
		/// Writes the section for computers under id -1, numbered with the count left by the domain
		/// sections. Each computer's bookmark is its bare name, matching the table of contents.
		/// </summary>
		public static void OutputNoDomainComputersShares(ReportTheme theme, AssessmentData data, ref Independentsoft.Office.Word.WordDocument doc, ref int count, int reportType)
		{
			var computers = data.GetComputersWithShares(-1);
			if (computers.Count > 0)
			{
				if (count != 1)
					OfficeWordAPIUtil.AddPageBreakNew(doc);

				OfficeWordAPIUtil.AddBookmark("NoDomain", doc, null, null);
				OfficeWordAPIUtil.AddParagraphStyle(doc, count + " - " + GetStringSharesForNoDomainOrSharesForOtherEndpoints(reportType), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				// The heading changes with reportType, but this intro paragraph uses the
				// other-endpoints text for both report types.
				OfficeWordAPIUtil.AddParagraph(doc, GetSharesForOtherEndpointsSectionText(), Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				int i = 1;
				foreach (var comp in computers)
				{
					OfficeWordAPIUtil.AddBookmark(comp.Value, doc, null, null);

					if (i == 1)
					{
						OfficeWordAPIUtil.AddParagraphStyle(doc, count + "." + i + " - " + comp.Value, "Heading 2");
					}
					else
					{
						OfficeWordAPIUtil.AddPageBreakH2Real(doc, count + "." + i + " - " + comp.Value);
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					AddSharePermissionsTableForComputer(doc, data, comp.Key, comp.Value, theme);
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
					// An empty domain is passed, so identities resolved here get no domain prefix.
					AddShareFileSystemPermissionsTableForComputer(doc, data, comp.Key, comp.Value, "");
					OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

					i++;
				}
				count++;
			}
		}


		/// <summary>
		/// Access-right bits used only to turn a trustee's numeric mask into flag names through
		/// Enum.Format. The share-permission table then counts and tests those names. The enum has
		/// 20 members.
		/// </summary>
		[Flags]
		public enum Mask : uint
		{
			FileReadData = 0x00000001,
			FileWriteData = 0x00000002,
			FileAppendData = 0x00000004,
			FileReadEA = 0x00000008,
			FileWriteEA = 0x00000010,
			FileExecute = 0x00000020,
			FileDeleteChild = 0x00000040,
			FileReadAttributes = 0x00000080,
			FileWriteAttributes = 0x00000100,
			Delete = 0x00010000,
			ReadControl = 0x00020000,
			WriteDac = 0x00040000,
			WriteOwner = 0x00080000,
			Synchronize = 0x00100000,
			AccessSystemSecurity = 0x01000000,
			MaximumAllowed = 0x02000000,
			GenericAll = 0x10000000,
			GenericExecute = 0x20000000,
			GenericWrite = 0x40000000,
			GenericRead = 0x80000000
		}
	}
}
