/*
 * Builds a landscape Word report that lists, for every user account in each domain, which network
 * shares give that user access and with what share and folder rights. GenerateAssessmentDocument
 * sets the thread culture from the model, applies page setup and styles, and lets the passed
 * report style add headers, footers and a cover. It then writes a table of contents and one
 * section per domain. Each domain section holds one table per non-system user, built by matching
 * share trustees and folder security identities against the user's name, the user's groups and the
 * everyone-style identities. The table of contents links to bookmarks created by the domain and
 * user headings, so the two naming schemes must stay in step.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DVC = System.Drawing.Color;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Ported
{
	public class ReportSharePermissionByUser
	{
		/// <summary>
		/// Category key passed to every IL8NHelper lookup in this class; each lookup also carries
		/// its English fallback text.
		/// </summary>
		static string category = "SharePermissionByUser";
		public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

		/// <summary>
		/// Hex form of _colorAlternateRowColor: FF, FF and DC are 255, 255 and 220.
		/// </summary>
		public static string alternateRowColor = "FFFFDC";
		public static string domianHeadingSize = "28";
		public static string domianHeadingColor = "555555";
		public static bool withHyperLinks = true;
		public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
		[Flags]
		enum AceFlags
		{
			ObjectInheritAce = 0x1,
			ContainerInheritAce = 0x2,
			NoPropagateInheritAce = 0x4,
			InheritOnlyAce = 0x8,
			InheritedAce = 0x10
		}
		[Flags]
		enum AceType
		{
			AccessAllowed = 0x0,
			AccessDenied = 0x1,
			Audit = 0x2
		}
		/// <summary>
		/// Enum.Format with "g" turns a parsed access mask into these member names, and the table
		/// code later compares those names as strings, so renaming a member changes which columns
		/// get ticked. A mask with bits that no member covers formats as the plain number instead
		/// of names.
		/// </summary>
		[Flags]
		enum Mask : uint
		{
			FileReadData = 1, // 0x00000001
			FileWriteData = 2, // 0x00000002
			FileAppendData = 4, // 0x00000004
			FileReadEA = 8, // 0x00000008
			FileWriteEA = 16, // 0x00000010
			FileExecute = 32, // 0x00000020
			FileDeleteChild = 64, // 0x00000040
			FileReadAttributes = 128, // 0x00000080
			FileWriteAttributes = 256, // 0x00000100
			Delete = 65536, // 0x00010000
			ReadControl = 131072, // 0x00020000
			WriteDac = 262144, // 0x00040000
			WriteOwner = 524288, // 0x00080000
			Synchronize = 1048576, // 0x00100000
			AccessSystemSecurity = 16777216, // 0x01000000
			MaximumAllowed = 33554432, // 0x02000000
			GenericAll = 268435456, // 0x10000000
			GenericExecute = 536870912, // 0x20000000
			GenericWrite = 1073741824, // 0x40000000
			GenericRead = 2147483648
		}
		/// <summary>
		/// Holds the style passed to the current GenerateAssessmentDocument call; later steps of
		/// that call read it from here, so it must be assigned before any header, footer or cover
		/// call.
		/// </summary>
		static global::NetworkAssessment.style.IReportStyle _reportStyle = null;
		public static string _defaultFontName = "Calibri";
		/// <summary>
		/// Default run text color, set through the document defaults in CreateStyles.
		/// </summary>
		public static Color _gray65 = new Color(DVC.FromArgb(89, 89, 89));
		public static Color _black = new Color(DVC.Black);
		public static Color _disabled = new Color(DVC.FromArgb(153, 153, 153));
		/// <summary>
		/// Color of the link text written by AddHyperlinkToBookmark.
		/// </summary>
		public static Color hyperLinkColor = new Color("Blue");
		public static DVC _colorAlternateRowColor = DVC.FromArgb(255, 255, 220);
		/// <summary>
		/// Grey fill for the two header rows of each user table.
		/// </summary>
		public static DVC _colorHeaderRowColor = DVC.FromArgb(217, 217, 217);

		/// <summary>
		/// Renders into an in-memory stream and returns its contents; GenerateAssessmentDocument
		/// only prints failures, so an error before the save yields an empty array.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(global::NetworkAssessment.style.IReportStyle reportStyle, NetworkAssessmentModel data, bool onlySummary)
		{
			var ms = new MemoryStream();
			GenerateAssessmentDocument(reportStyle, ms, data, onlySummary);
			return ms.ToArray();
		}

		/// <summary>
		/// Writes the finished document to outStream; onlySummary is handed on to each domain
		/// table.
		/// </summary>
		public static void GenerateAssessmentDocument(global::NetworkAssessment.style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, bool onlySummary)
		{
			// Saved so the caller's culture can be put back, because formatting and sorting below
			// run under the report's culture.
			var currThread = Thread.CurrentThread.CurrentCulture;
			_reportStyle = reportStyle;
			try
			{
				// An empty culture name falls back to en-US; a name CultureInfo does not know
				// throws, which the catch below reports, and no document is saved.
				if (string.IsNullOrEmpty(data.Culture))
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				else
					Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

				// Replaces a null value with an empty string so later code reading it gets a
				// string rather than null.
				if (string.IsNullOrEmpty(_reportStyle.PreparedBy))
					_reportStyle.PreparedBy = "";
				if (string.IsNullOrEmpty(_reportStyle.PreparedFor))
					_reportStyle.PreparedFor = "";

				// These settings are written onto the caller's style object, so they stay set on
				// it after this call returns.
				_reportStyle.IsLandscape = true;
				_reportStyle.HeaderPadding = 151;

				var document = new WordDocument();

				PageMargins pageMargins = OfficeWordAPIUtil.Margins;
				// to use Landscape orientation we must pass in the PageSize parameter with the Landscape orientation that is required
				var assessmentSection = new Section
				{
					PageMargins = pageMargins,
					PageSize = _reportStyle.GetLandscapePageSize()
				};

				// This single section carries the landscape page size and margins for the whole
				// body.
				document.Body.Section = assessmentSection;

				// Defines the Heading11 style that the contents heading and section headings refer
				// to by id.
				CreateStyles(document);
				_reportStyle.SetHeadersAndFooters(document, IL8NHelper._getstring(category, "S2", "Share Permission Report by User"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"));
				_reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Share Permission Report by User") };
				_reportStyle.AddCoverTable(document);

				// The cover stands alone on the first page; the table of contents starts after
				// this break.
				OfficeApiUtil.AddPageBreak(document);

				// When HaveSharesDetails is false, the saved document holds only the cover.
				if (data != null)
				{
					if (data.HaveSharesDetails)
					{
						AddTableOfContents(document, data);

						// Numbering starts at 1 and follows the order of data.Domains, as
						// AddTableOfContents does for the same domains.
						var sectionNumber = 1;
						foreach (Domain domain in data.Domains)
						{
							OfficeApiUtil.AddPageBreak(document);
							AddSharePermissionsByUserTable(document, onlySummary, domain, false, data, sectionNumber);
							sectionNumber++;
						}
					}
				}

				// Reached only when every step above succeeded; any exception skips the save.
				document.Save(outStream);
			}
			catch (Exception exc)
			{
				// Failures are only printed to the console; the caller is not told.
				Console.WriteLine(exc.ToString());
			}
			// Runs after the catch, so the caller's culture is restored whether or not generation
			// failed.
			Thread.CurrentThread.CurrentCulture = currThread;
		}

		/// <summary>
		/// Adds a bookmark at the current end of the body, so it marks the heading paragraph added
		/// next. When withHyperLinks is false no bookmark is added, while the contents links are
		/// still written.
		/// </summary>
		public static void AddBookmark(string bookmarkName, WordDocument document)
		{
			if (!withHyperLinks)
				return;

			//The ID and Name attributes must be unique
			long id = Math.Abs(bookmarkName.GetHashCode());
			var startBookmark = new BookmarkStart();
			startBookmark.Name = bookmarkName;
			startBookmark.ID = id;

			// Start and end go in back to back with the same ID, so the bookmark spans nothing and
			// serves only as a jump target.
			document.Body.Add(startBookmark);

			var endBookmark = new BookmarkEnd();
			endBookmark.ID = id;

			document.Body.Add(endBookmark);

		}
		/// <summary>
		/// Writes one paragraph holding plain prefix text followed by a link whose anchor is
		/// bookmarkId, so clicking it jumps to the bookmark of that name made by AddBookmark. Font
		/// size 22 is in half-points, giving 11 pt.
		/// </summary>
		public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
		{
			var nonHyperParagraph = new Paragraph();
			nonHyperParagraph.Spacing = new Spacing() { After = 0 };

			var nonHyperRun = new Run();
			var nonHyperText = new Text(nonHyperlinkText) { PreserveSpace = true };
			nonHyperRun.Add(nonHyperText);
			nonHyperRun.AsciiFont = _defaultFontName;
			nonHyperRun.FontSize = 22;
			nonHyperParagraph.Add(nonHyperRun);

			var hyperRun = new Run();
			// The tooltip reads the localized "Jump to" followed by the link text.
			var hyperlink = new Hyperlink()
			{
				History = ExtendedBoolean.False,
				Anchor = bookmarkId,
				ToolTip = IL8NHelper._getstring(category, "S18", "Jump to") + " " + hyperlinkText
			};
			var queryRP = new RunProperties();
			var queryText = new Text(hyperlinkText);
			hyperRun.Color = new RunContentColor(hyperLinkColor);
			hyperRun.Add(queryText);
			hyperRun.AsciiFont = _defaultFontName;
			hyperRun.FontSize = 22;
			hyperlink.Add(hyperRun);
			nonHyperParagraph.Add(hyperlink);

			document.Body.Add(nonHyperParagraph);
		}

		/// <summary>
		/// Puts one empty paragraph above and below the text, which is 11 pt, left-aligned and
		/// neither bold nor italic.
		/// </summary>
		public static void AddSectionDescription(string text, WordDocument doc)
		{
			OfficeApiUtil.AddEmptyParagraph(doc, 1);
			OfficeApiUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc, 1);
		}

		/// <summary>
		/// Replaces one specific numeric type code with the localized "Clustered Disk" label; any
		/// other value is shown as the raw string.
		/// </summary>
		public static string MapDiskType(string type)
		{
			if (type == "-1073741824")
				return IL8NHelper._getstring(category, "S6", "Clustered Disk");
			else
				return type;
		}
		/// <summary>
		/// Writes one domain section: a bookmark and a numbered heading, a description, and then a
		/// permission table for each user that is not a system user. Each table row is a share from
		/// the domain's computers, in sorted computer-name order, that leaves the user some share
		/// right and some folder right.
		/// </summary>
		public static void AddSharePermissionsByUserTable(WordDocument assessmentDoc, bool onlySummary, Domain domain, bool firstTable, NetworkAssessmentModel networkAssessment, int sectionNumber)
		{
			// Half-points, so body cell text is 10 pt.
			int cellFontSize = 20;
			// Adds space above the heading when this is not the first table; the only caller here
			// passes false.
			if (!firstTable)
			{
				OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);
			}

			// Computers sharing a name are kept once and the first one listed wins, so shares of
			// later duplicates never appear.
			var uniqueComputers = new Dictionary<string, Computer>();

			foreach (Computer computer in domain.Computers)
			{
				if (!uniqueComputers.ContainsKey(computer.Name))
					uniqueComputers.Add(computer.Name, computer);
			}

			var computerNames = new List<string>();
			foreach (string key in uniqueComputers.Keys)
				computerNames.Add(key);
			// Sorting uses the thread culture set by GenerateAssessmentDocument, so row order can
			// change with data.Culture.
			computerNames.Sort();

			// The table of contents links to "Domain" followed by the domain name, so the jump
			// lands here only when the looked-up word is "Domain".
			AddBookmark(IL8NHelper._getstring(category, "S4", "Domain") + domain.Name, assessmentDoc);
			OfficeApiUtil.AddParagraph(assessmentDoc, sectionNumber.ToString() + " - " + IL8NHelper._getstring(category, "S7", "Accounts for Domain") + ": " + domain.Name, "Heading11", _defaultFontName);
			AddSectionDescription(IL8NHelper._getstring(category, "S8", "Each subsection details the share and file system permissions granted to each user account within the above domain."), assessmentDoc);
			OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

			// Counts only users that get a section, so skipped system users leave no gap in the
			// x.y numbers; if the second user is a system user, the third one is numbered x.2.
			int userCounter = 1;

			for (int userIndex = 0; userIndex < domain.Users.Count; userIndex++)
			{
				try
				{
					User user = domain.Users[userIndex];

					// System accounts get no subsection, no bookmark and no table.
					if (NetworkDetectiveHelper.NdHelper.IsSystemUser(user.UserName, ""))
					{
						continue;
					}

					// Keyed on the raw index rather than the counter, so only user 0 follows the
					// description directly; every later shown user starts a new page, including
					// the first shown one when user 0 was skipped.
					if (userIndex != 0)
						OfficeApiUtil.AddPageBreak(assessmentDoc);

					string subSectionNumber = sectionNumber.ToString() + "." + userCounter.ToString();
					userCounter++;
					// The name domain-user must match the anchor AddTableOfContents builds for the
					// same user.
					AddBookmark(domain.Name + "-" + user.UserName, assessmentDoc);
					OfficeApiUtil.AddParagraph(assessmentDoc, subSectionNumber + " - " + user.UserName, "Heading11", _defaultFontName);
					OfficeApiUtil.AddEmptyParagraph(assessmentDoc, 1);

					// The table spans the full page width with 50-twip left and right cell
					// padding.
					var table = new Table(StandardBorderStyle.Single);
					var widths = new int[] { 33, 10, 30, 9, 9, 9 };
					table.CellLeftMargin = new Width(TableWidthUnit.Twip, 50);
					table.CellRightMargin = new Width(TableWidthUnit.Twip, 50);
					table.Width = new Width(TableWidthUnit.Percent, 100);

					// First header row: Share, Share Type, a Share Permissions heading spanning
					// three grid columns, and File System Permissions, giving six grid columns in
					// all to match the six cells of each body row.
					var headerRow0 = new Row();
					Cell topLeft = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S9", "Share"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 33, ShadingPattern.Clear);
					Cell topMiddle = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S10", "Share Type"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 10, ShadingPattern.Clear);
					Cell topRight = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S11", "Share Permissions"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 27, ShadingPattern.Clear);
					Cell topSecond = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S12", "File System Permissions"), HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 30, ShadingPattern.Clear);
					topRight.GridSpan = 3;
					headerRow0.Add(topLeft);
					headerRow0.Add(topMiddle);
					headerRow0.Add(topRight);
					headerRow0.Add(topSecond);

					// The second header row puts Full Control, Change and Read under the spanned
					// heading, with blank cells under the other headings; its cell order must
					// follow the body columns, where file system permissions come last.
					var headerRow1 = new Row();
					Cell left = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 33, ShadingPattern.Clear);
					Cell columnLeft = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 10, ShadingPattern.Clear);
					Cell second = OfficeApiUtil.CreateCell("", HorizontalAlignmentType.Left, _defaultFontName, 22, true, false, 30, ShadingPattern.Clear);
					Cell columnRightMiddle = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Full Control"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9, ShadingPattern.Clear);
					Cell columnRightCenter = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Change"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9, ShadingPattern.Clear);
					Cell columnRight = OfficeApiUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Read"), HorizontalAlignmentType.Left, _defaultFontName, 22, false, false, 9, ShadingPattern.Clear);
					left.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					columnLeft.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					second.VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
					headerRow1.Add(left);
					headerRow1.Add(columnLeft);
					headerRow1.Add(columnRightMiddle);
					headerRow1.Add(columnRightCenter);
					headerRow1.Add(columnRight);
					headerRow1.Add(second);

					// Sets Header to false on both rows, so they are not marked as rows that
					// repeat on each page.
					AddTableHeadingRowRepeat(headerRow0);
					AddTableHeadingRowRepeat(headerRow1);
					table.Add(headerRow0);
					table.Add(headerRow1);

					AddTableHeadingRowRepeat(headerRow0);

					// Rows 0 and 1 are the two header rows just added.
					OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
					OfficeApiUtil.SetRowColor(table, 1, _colorHeaderRowColor);

					// Counts body rows across all computers in this user's table and drives the
					// alternate shading.
					int rowCount = 0;

					for (int i = 0; i < computerNames.Count; i++)
					{
						string computerName = computerNames[i];
						Computer computer = uniqueComputers[computerName];

						// Each share becomes at most one row; it is skipped when the user ends
						// with no share right, or with no named folder right and no numeric folder
						// right.
						foreach (Share share in computer.Shares)
						{
							List<string> allow = new List<string>();
							List<string> deny = new List<string>();

							// Collects share rights from trustees that name this user, one of the
							// user's groups, Everyone or Authenticated Users, split into allow and
							// deny lists without duplicates.
							foreach (Trustee trustee in share.TrusteeList)
							{
								bool addShare = false;
								// Trustee names are lowercased, so the user name and group entries
								// only match when they are stored in lowercase too.
								string name = trustee.Name.ToLower();

								if (name.EndsWith("\\" + user.UserName))
								{
									addShare = true; // share for user
								}
								else if (user.GroupList.Contains(name))
								{
									addShare = true; // share for group
								}
								else if (name == "everyone" || name == "nt authority\\authenticated users")
								{
									addShare = true; // share for everyone
								}

								if (addShare)
								{
									uint masks = 0;
									// A mask that is missing or not a number leaves 0, which
									// Enum.Format turns into the single entry "0".
									uint.TryParse(trustee.AccessMask, out masks);
									// Example: a mask of 1179785 is 1 + 8 + 128 + 131072 + 1048576
									// and formats as "FileReadData, FileReadEA,
									// FileReadAttributes, ReadControl, Synchronize"; spaces are
									// stripped and the string is split on commas into five right
									// names.
									string maskString = Enum.Format(typeof(Mask), masks, "g");
									List<string> rights = (from nameStr in maskString.Replace(" ", string.Empty).Split(',') select nameStr).ToList();

									// Only type "0" counts as allow; every other ACE type,
									// including audit, goes to the deny list.
									if (trustee.AceType == "0")
									{
										// allow
										foreach (string right in rights)
										{
											if (!allow.Contains(right))
												allow.Add(right);
										}
									}
									else
									{
										// deny
										foreach (string right in rights)
										{
											if (!deny.Contains(right))
												deny.Add(right);
										}
									}
								}
							}

							// Net share rights are the allowed names minus every denied name, so a
							// deny from any matching trustee wins over an allow from another.
							List<string> shareRights = new List<string>(allow);

							foreach (string right in deny)
							{
								if (shareRights.Contains(right))
									shareRights.Remove(right);
							}

							if (shareRights.Count < 1)
							{
								continue;
							}

							List<string> allowFolderRights = new List<string>();
							List<string> denyFolderRights = new List<string>();
							string specialFolderRight = "";

							// Folder entries are matched like trustees, but their Rights may be a
							// list of names or a bare number.
							foreach (FolderSecurity folderSecurity in share.FolderSecurityList)
							{
								bool addFolderSecurity = false;
								string identity = folderSecurity.Identity.ToLower();

								if (identity.EndsWith("\\" + user.UserName))
								{
									addFolderSecurity = true; // share for user
								}
								else if (user.GroupList.Contains(identity))
								{
									addFolderSecurity = true; // share for group
								}
								else if (identity == "everyone" || identity == "nt authority\\authenticated users")
								{
									addFolderSecurity = true; // share for everyone
								}

								if (addFolderSecurity)
								{
									string rights = folderSecurity.Rights;
									int masks = 0;

									// A numeric rights value is only remembered, first one wins,
									// and is used only when no named folder right survives the
									// deny step below.
									if (int.TryParse(rights, out masks))
									{
										if (specialFolderRight == "")
											specialFolderRight = rights;
									}
									else
									{
										List<string> folderRights = (from nameStr in rights.Replace(" ", string.Empty).Split(',') select nameStr).ToList();

										// Type must be exactly "Allow"; any other value is treated
										// as deny.
										if (folderSecurity.Type == "Allow")
										{
											foreach (string right in folderRights)
											{
												if (!allowFolderRights.Contains(right))
													allowFolderRights.Add(right);
											}
										}
										else
										{
											foreach (string right in folderRights)
											{
												if (!denyFolderRights.Contains(right))
													denyFolderRights.Add(right);
											}
										}
									}
								}
							}

							List<string> folderRightsCheck = new List<string>(allowFolderRights);

							foreach (string right in denyFolderRights)
							{
								if (folderRightsCheck.Contains(right))
									folderRightsCheck.Remove(right);
							}

							// Example: when every named right is denied, a special value of "-1"
							// shows as the localized FullControl, and "5" would show as "Special
							// (5)".
							if (folderRightsCheck.Count < 1)
							{
								if (specialFolderRight == "")
								{
									continue;
								}
								else if (specialFolderRight == "-1")
								{
									folderRightsCheck.Add(IL8NHelper._getstring(category, "S16", "FullControl"));
								}
								else
								{
									folderRightsCheck.Add(IL8NHelper._getstring(category, "S5", "Special") + " (" + specialFolderRight + ")");
								}
							}

							// The remaining folder rights are shown comma-separated in the last
							// column.
							string folderRightsJoin = string.Join(", ", folderRightsCheck.ToArray());
							Row bodyRow = new Row();
							Cell[] columns = new Cell[6];
							for (int index = 0; index < columns.Length; index++)
								columns[index] = new Cell();

							var typeString = MapDiskType(share.Type);

							columns[0].Add(OfficeApiUtil.CreateParagraph(share.Name, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize));
							// The path goes in a second, 8 pt paragraph under the share name, in
							// brackets.
							if (share.Path != "")
							{
								columns[0].Add(OfficeApiUtil.CreateParagraph("(" + share.Path + ")", HorizontalAlignmentType.Left, _defaultFontName, 16));
							}
							columns[1].Add(OfficeApiUtil.CreateParagraph(typeString, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize));
							// Full Control is ticked only when exactly 14 distinct share right
							// names remain; Change ticks on FileWriteData and Read on
							// FileReadData, and a column that does not apply gets an empty
							// paragraph.
							if (shareRights.Count == 14)
								columns[2].Add(GetYesNoNaParagraph("true"));
							else
								columns[2].Add(GetYesNoNaParagraph("n/a"));
							if (shareRights.Contains("FileWriteData"))
								columns[3].Add(GetYesNoNaParagraph("true"));
							else
								columns[3].Add(GetYesNoNaParagraph("n/a"));
							if (shareRights.Contains("FileReadData"))
								columns[4].Add(GetYesNoNaParagraph("true"));
							else
								columns[4].Add(GetYesNoNaParagraph("n/a"));
							columns[5].Add(OfficeApiUtil.CreateParagraph(folderRightsJoin, HorizontalAlignmentType.Left, _defaultFontName, cellFontSize));

							for (int colIndex = 0; colIndex < columns.Length; colIndex++)
							{
								bodyRow.Add(columns[colIndex]);

								// An odd rowCount shades the second, fourth and later
								// even-numbered body rows, so rows alternate plain and tinted.
								if (rowCount % 2 == 1)
								{
									OfficeApiUtil.SetCellShade(columns[colIndex], _colorAlternateRowColor);
								}
							}

							table.Add(bodyRow);
							rowCount++;
						}
					}
					// The table is added only after all its rows are built; an exception for this
					// user drops the table but leaves the heading and bookmark already written.
					assessmentDoc.Body.Add(table);
				}
				catch (Exception exc)
				{
					// Errors are printed and the loop goes on with the next user.
					Console.WriteLine(exc.ToString());
				}
			}
		}

		/// <summary>
		/// Writes the contents page: a heading, then for each domain a link line numbered like its
		/// section, followed by an indented link line for each user.
		/// </summary>
		public static void AddTableOfContents(WordDocument body, NetworkAssessmentModel data)
		{
			OfficeApiUtil.AddParagraph(body, IL8NHelper._getstring(category, "S17", "Table of Contents"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddEmptyParagraph(body, 1);

			int sectionNumber = 1;
			foreach (Domain domain in data.Domains)
			{
				int userCounter = 1;
				AddHyperlinkToBookmark("Domain" + domain.Name, IL8NHelper._getstring(category, "S7", "Accounts for Domain") + ": " + domain.Name, sectionNumber.ToString() + " - ", body);

				foreach (User user in domain.Users)
				{
					// Leading spaces indent user lines under their domain; the anchor matches the
					// bookmark name AddSharePermissionsByUserTable sets for that user.
					AddHyperlinkToBookmark(domain.Name + "-" + user.UserName, user.UserName, "               " + sectionNumber.ToString() + "." + userCounter.ToString() + " - ", body);
					userCounter++;
				}
				sectionNumber++;
			}
		}


		/// <summary>
		/// Replaces the document's whole style set with three paragraph styles and base defaults;
		/// Heading11 is the style the headings in this report use.
		/// </summary>
		public static void CreateStyles(WordDocument doc)
		{
			var styles = new Independentsoft.Office.Word.Styles.StyleDefinitions();

			// Font sizes are in half-points: 32 gives 16 pt, 20 gives 10 pt and 16 gives 8 pt.
			Independentsoft.Office.Word.Styles.Style heading11 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, DVC.LightGray);
			styles.Styles.Add(heading11);

			Independentsoft.Office.Word.Styles.Style heading21 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, DVC.LightGray);
			styles.Styles.Add(heading21);

			Independentsoft.Office.Word.Styles.Style heading31 = CreateStyle("Heading31", 16, _black);
			styles.Styles.Add(heading31);

			 // Set some base default properties.
			styles.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
			// Default run text is 10 pt and gray, with no space after paragraphs unless a style
			// adds it.
			styles.DefaultProperties.RunProperties.FontSize = 20;
			styles.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
			styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };

			doc.StyleDefinitions = styles;
		}
		public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Color runColor)
		{
			var style = new Independentsoft.Office.Word.Styles.Style();
			style.ID = name;
			style.Name = name;
			style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
			style.Primary = ExtendedBoolean.False;
			style.UserInterfacePriority = 9;

			// Setup the underline border.
			var bottomBorder = new BottomBorder(StandardBorderStyle.Single);
			// Border width is in eighths of a point, so 4 gives half a point; space is the gap to
			// the text in points.
			bottomBorder.Space = 2;
			bottomBorder.Width = 4;
			bottomBorder.Color = runColor;
			style.ParagraphProperties.BottomBorder = bottomBorder;
			style.ParagraphProperties.IgnoreSpace = ExtendedBoolean.False;

			// Setup when Heading1 is applied only add it's own space after.
			Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
			spacing.After = 200;
			spacing.Line = 240;
			spacing.LineRule = LineSpacingRule.Auto;
			style.ParagraphProperties.Spacing = spacing;

			style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
			style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsian;
			style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
			style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;
			style.RunProperties.Spacing = 5;
			style.RunProperties.FontKern = 28;
			style.RunProperties.FontSize = fontSize;
			style.RunProperties.ComplexScriptFontSize = fontSize;
			style.RunProperties.Bold = ExtendedBoolean.False;
			style.RunProperties.Color = new RunContentColor(runColor);
			style.RunProperties.Fonts.AsciiFont = _defaultFontName;

			return style;
		}
		/// <summary>
		/// Like CreateStyle, except the paragraph is shaded with backgroundColor instead of getting
		/// a bottom border, and no explicit ASCII font is set, so text takes the theme major fonts.
		/// </summary>
		public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Color runColor, DVC backgroundColor)
		{
			var style = new Independentsoft.Office.Word.Styles.Style();
			style.ID = name;
			style.Name = name;
			style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
			style.Primary = ExtendedBoolean.False;
			style.UserInterfacePriority = 9;


			style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
			style.ParagraphProperties.Shading.BackgroundColor = new Color(backgroundColor);
			// Setup when Heading1 is applied only add it's own space after.
			Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
			spacing.After = 200;
			spacing.Line = 240;
			spacing.LineRule = LineSpacingRule.Auto;
			style.ParagraphProperties.Spacing = spacing;

			style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
			style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsian;
			style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.Major;
			style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;
			style.RunProperties.Spacing = 5;
			style.RunProperties.FontKern = 28;
			style.RunProperties.FontSize = fontSize;
			style.RunProperties.ComplexScriptFontSize = fontSize;
			style.RunProperties.Bold = ExtendedBoolean.False;
			style.RunProperties.Color = new RunContentColor(runColor);

			return style;
		}

		/// <summary>
		/// Marks the row as not a header row, so it is not repeated at the top of each page.
		/// </summary>
		public static void AddTableHeadingRowRepeat(Row row)
		{
			row.Header = ExtendedBoolean.False;
		}

		/// <summary>
		/// Builds the centered content of one tick cell: "n/a" gives an empty 11 pt paragraph,
		/// "true" gives bold 14 pt dark-green text holding the literal marker !!checkmark-True!!,
		/// and any other value gives a red run from CreateX. Matching ignores case.
		/// </summary>
		public static Paragraph GetYesNoNaParagraph(string val)
		{
			Paragraph paragraph = null;
			// Always true, so the branch below is always taken.
			bool useLocalImages = true;
			if (useLocalImages)
			{
				if (val.ToLower() == "n/a")
				{
					paragraph = OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
				}
				else if (val.ToLower() == "true")
				{
					paragraph = OfficeApiUtil.CreateParagraph("!!checkmark-True!!", HorizontalAlignmentType.Center, _defaultFontName, 28, true, false, new Color("DarkGreen"));
				}
				else
				{
					paragraph = new Paragraph();
					Run run = OfficeApiUtil.CreateX(28, true);
					run.Color = new RunContentColor(new Color("Red"));
					paragraph.Add(run);
					paragraph.HorizontalTextAlignment = HorizontalAlignmentType.Center;
				}
			}
			
			return paragraph;
		}
	}
}
