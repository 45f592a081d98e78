/*
 * Builds a summary network assessment report as a Word document with the Independentsoft Office
 * Word library. The document holds tables, text and MindFusion chart images drawn from a
 * NetworkAssessmentModel, plus optional external scan results and an optional survey.
 * GenerateAssessmentDocument is the entry point: it sets the thread culture, defines styles and
 * bullet numbering, appends the report sections in a fixed order and saves the result to the given
 * stream. CalculateRiskScore stores its intermediate counts in public static fields that
 * AssetSummary reads later, so the risk score section has to be built before the asset section.
 * Each chart is rendered into a bitmap at twice the requested width and height, encoded as PNG or
 * JPEG, and inserted as an inline drawing object sized to the requested pixels.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Net.Sockets;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Security;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Settings;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Numbering;
using MindFusion.Drawing; 
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using System.Windows.Forms;
using NetworkAssessment.Util;
using Color = System.Drawing.Color;
using Border = MindFusion.Charting.Border;

namespace NetworkAssessment
{
	/// <summary>
	/// All members are static, and the fields below are shared by every call. Values such as the
	/// risk counts, osColors and the image id counter carry over from one report to the next and
	/// are overwritten as each new report is generated.
	/// </summary>
	public class ReportSummary
	{
		#region Variables

		/// <summary>
		/// Category name passed with every IL8N.IL8NHelper._getstring call in this class, together
		/// with a key such as "S5" and the English text.
		/// </summary>
		static string category = "Report Summary";

		/// <summary>
		/// Set at the start of GenerateAssessmentDocument and then used for page size, headers,
		/// footers and the cover table. It refers to whatever style object was passed in most
		/// recently.
		/// </summary>
		private static style.IReportStyle _reportStyle;

		/// <summary>
		/// Maps each operating system name to a chart color. BuildOsColorMapping fills it and
		/// GetComputersPieChart reads it by key, so one OS gets the same slice color in the total,
		/// active and inactive pie charts.
		/// </summary>
		public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();

		// auto numbering for all objects at once made by this sequence
		public static int id = 1;

		/// <summary>
		/// Word run colors: _gray65 is the default text color set in CreateStyles, and _black is
		/// the text and border color for the heading styles.
		/// </summary>
		public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
		public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
		public static string _defaultFontName = "Calibri";
		/// <summary>
		/// Number of empty paragraphs GenerateAssessmentDocument places after the discovery table
		/// and after the speed test section.
		/// </summary>
		public static int _spacesBetweenSections = 3;

		// Some values used for risk score calc
		public static int _inactiveUsers;
		/// <summary>
		/// Every field in this group is assigned by CalculateRiskScore, either directly or through
		/// ref arguments. AssetSummary reads _inactiveComputers and the three OS support counts
		/// afterwards, so these fields describe the most recent scoring run and nothing else.
		/// </summary>
		public static int _inactiveComputers;
		public static int _populatedOuCount;
		public static int _offlineDcCount;
		public static int _onlineDcCount;
		public static int _adminCount;
		public static int _domainAdminCount;
		public static int _potentialRiskCount;
		public static int _severeRiskCount;
		public static int _insecurePorts;
		/// <summary>
		/// Starts at -1, which can never pass the "&gt; 75" test in CalculateRiskScore until
		/// GetPasswordPolicyPctSetToNeverExpire assigns a real value. _pwdPolicyCount receives its
		/// number through the same ref call.
		/// </summary>
		public static double _pwdPolicyPct = -1;
		public static int _pwdPolicyCount = 0;
		public static int _osSupportedCount;
		public static int _osExtendedSupportCount;
		public static int _osNotSupportedCount;
		public static int _dhcpErrorCount;
		public static int _computersMissingCriticalPatchCount;
		/// <summary>
		/// Endpoint security results arrive by ref from GetEndpointSecurityValues. In scoring,
		/// MissingAll adds 2 and takes precedence; MissingSome adds 1 only when MissingAll is
		/// false.
		/// </summary>
		public static bool _endpointSecurityMissingAll = false;
		public static bool _endpointSecurityMissingSome = false;
		public static int _endpointSecurityMissingCount = 0;

		/// <summary>
		/// Red, green and yellow used for chart brushes throughout. Red marks used space, stale
		/// users and the oldest or unsupported bars; green marks free space and healthy values.
		/// </summary>
		public static Color _customRed = Color.FromArgb(226, 41, 38);
		public static Color _customGreen = Color.FromArgb(8, 117, 67);
		public static Color _customYellow = Color.FromArgb(232, 223, 94);

		/// <summary>
		/// One disk row prepared for the storage charts. Only GetDiskList creates these, and it
		/// skips any disk whose total is zero or less. The charts label the values as GB, in
		/// whatever unit Disk.Total and Disk.Avail carry.
		/// </summary>
		public struct myDisk
		{
			public string computer;
			public string drive;
			public double avail;
			public double used;
			public double total;
			// used is 100% - avail
			public double pctUsed;
			public double pctFree;
		}
		/// <summary>
		/// The three comparisons pass d2 before d1, which sorts in descending order. After
		/// List.Sort the largest total, highest percent used or most free space comes first.
		/// </summary>
		public static Comparison<myDisk> sortTotal = delegate(myDisk d1, myDisk d2)
		{
			return d2.total.CompareTo(d1.total);
		};

		public static Comparison<myDisk> sortPctUsed = delegate(myDisk d1, myDisk d2)
		{
			return d2.pctUsed.CompareTo(d1.pctUsed);
		};
		public static Comparison<myDisk> sortFreeSpace = delegate(myDisk d1, myDisk d2)
		{
			return d2.avail.CompareTo(d1.avail);
		};

		#endregion

		/// <summary>
		/// Renders the report into memory with a single VulnerabilityScan and no OpenVAS scans.
		/// GenerateAssessmentDocument logs and swallows its own exceptions, so a failure that
		/// happens before doc.Save yields an empty array rather than an exception.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, NetworkAssessmentModel data, bool makeReadOnly, VulnerabilityScan scan, Survey.Model.Survey survey)
		{
			MemoryStream stream = new MemoryStream();
			GenerateAssessmentDocument(reportStyle, stream, data, makeReadOnly, string.Empty, scan, null, survey);
			return stream.ToArray();
		}

		/// <summary>
		/// Same as the overload above, but passes OpenVAS scan results instead. vulnData is null
		/// here, so DiscoveryTasks and CalculateRiskScore fall through to their scans branches.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(style.IReportStyle reportStyle, NetworkAssessmentModel data, bool makeReadOnly, OpenVas5Scan[] scans, Survey.Model.Survey survey)
		{
			MemoryStream stream = new MemoryStream();
			GenerateAssessmentDocument(reportStyle, stream, data, makeReadOnly, string.Empty, null, scans, survey);
			return stream.ToArray();
		}

		/// <summary>
		/// Builds the whole document in a fixed order and writes it to outStream. RiskScore must
		/// run before AssetSummary, because CalculateRiskScore fills the static counts that the
		/// asset charts read. The SWOT page appears only when a survey is given, and the speed test
		/// section only when a download speed string is present.
		/// </summary>
		public static void GenerateAssessmentDocument(style.IReportStyle reportStyle, Stream outStream, NetworkAssessmentModel data, bool makeReadOnly, string coverImagePath, VulnerabilityScan vulnData, OpenVas5Scan[] scans, Survey.Model.Survey survey)
		{
			// The caller's culture is saved here because the report culture set below affects
			// every number formatted or parsed while the report is built, for example float.Parse
			// of the speed test values. It is restored after the try/catch.
			CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
			_reportStyle = reportStyle;
			try
			{
				// An empty or null data.Culture falls back to en-US. Any other value must be a
				// culture name that CultureInfo accepts; an invalid name throws, and the throw
				// lands in the catch below before any content exists.
				if (string.IsNullOrEmpty(data.Culture))
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				else
					Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

				// Forces portrait layout and a header padding of 80 on the shared style object
				// before the page size and headers are taken from it.
				_reportStyle.IsLandscape = false;
				_reportStyle.HeaderPadding = 80;

				Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();
				Independentsoft.Office.Word.Sections.PageMargins margins = Reports.Util.OfficeWordAPIUtil.Margins;
				Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
				section.PageMargins = margins;
				section.PageSize = _reportStyle.GetPortraitPageSize();
				doc.Body.Section = section;

				// Styles must exist before any paragraph refers to "Heading11" by its ID.
				// CreateListStyle replaces the numbering definitions with a single bullet list.
				CreateStyles(doc);
				CreateListStyle(doc);

				// The report title strings are looked up once for the headers and footers, then
				// stored as ReportName before AddCoverTable runs.
				_reportStyle.SetHeadersAndFooters(doc, IL8N.IL8NHelper._getstring(category, "S1", "Risk Report"), IL8N.IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));
				_reportStyle.ReportName = new List<string>() { IL8N.IL8NHelper._getstring(category, "S3", "Network Assessment"), IL8N.IL8NHelper._getstring(category, "S1", "Risk Report") };
				_reportStyle.AddCoverTable(doc);
				OfficeApiUtil.AddPageBreak(doc);

				DiscoveryTasks(doc, data, vulnData, scans);
				OfficeApiUtil.AddEmptyParagraph(doc, _spacesBetweenSections);

				// Order matters: CalculateRiskScore, called from RiskScore, fills
				// _inactiveComputers and the OS support counts that AssetSummary uses further
				// down.
				RiskScore(doc, data, vulnData, scans, survey);
				OfficeApiUtil.AddPageBreak(doc);

				IssuesSummary(doc, data, vulnData, scans, survey);
				OfficeApiUtil.AddPageBreak(doc);

				// The SWOT summary page is added only when a survey object was supplied; with a
				// null survey the threat scoring and threat listing also contribute nothing.
				if (survey != null)
				{
					OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S4", "IT SWOT Summary"), "Heading11", _defaultFontName);
					Survey.Reports.SwotDocx.AddSwotTable(doc, survey);
					OfficeApiUtil.AddPageBreak(doc);
				}

				// Any exception from the speed test section is swallowed so the rest of the report
				// still gets built. A null data.InternetAccess throws on this line, and the empty
				// catch then skips the section.
				try
				{
					if (!string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
					{
						AddSpeedtestGauges(doc, data);
						OfficeApiUtil.AddEmptyParagraph(doc, _spacesBetweenSections);
					}
				}
				catch (Exception)
				{ }

				// AssetSummary ends with charts that do not force a page break, so the break added
				// here starts the aging charts on a fresh page.
				AssetSummary(doc, data);
				OfficeApiUtil.AddPageBreak(doc);

				ServerAgingCharts(doc, data);
				OfficeApiUtil.AddEmptyParagraph(doc, 2);
				WorkstationAgingCharts(doc, data);
				OfficeApiUtil.AddPageBreak(doc);

				DiskCapacityCharts(doc, data);

				// Nothing reaches outStream until this call. Every section is assembled in memory
				// first, so an exception in any earlier step leaves the stream untouched.
				doc.Save(outStream);
			}
			catch (Exception ex)
			{
				// Every exception from the sections or from doc.Save ends here. It is logged
				// through Util.ReportLogger and not rethrown, so the caller gets no signal beyond
				// the log entry.
				Util.ReportLogger.Log("Error generating document: " + ex.ToString());
			}
			// Runs after both the success path and the logged failure, because the catch above
			// handles every Exception.
			Thread.CurrentThread.CurrentCulture = currCulture;
		}

		/// <summary>
		/// Replaces the document's numbering with one bullet list: one abstract definition and one
		/// instance, both with ID 1, so that paragraphs referring to numbering instance 1 get these
		/// bullets.
		/// </summary>
		public static void CreateListStyle(Independentsoft.Office.Word.WordDocument doc)
		{
			doc.NumberingDefinitions = new Independentsoft.Office.Word.Numbering.NumberingDefinitions();

			Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance instance = new Independentsoft.Office.Word.Numbering.NumberingDefinitionInstance();
			instance.AbstractNumberingID = 1;
			instance.ID = 1;

			int indent = 720;
			int indentStep = 720;

			Independentsoft.Office.Word.Numbering.AbstractNumbering abstractNumbering = new Independentsoft.Office.Word.Numbering.AbstractNumbering();
			// Six levels, 0 through 5, each indented one more step of 720. The left indents are
			// 720, 1440, 2160, 2880, 3600 and 4320, each with a 360 hanging indent so the bullet
			// sits to the left of the text.
			for (int level = 0; level < 6; level++)
			{
				Independentsoft.Office.Word.Numbering.NumberingLevel numberingLevel = new Independentsoft.Office.Word.Numbering.NumberingLevel();
				numberingLevel.Format = Independentsoft.Office.Word.NumberingFormat.Bullet;
				numberingLevel.Level = level;
				// Level 0 uses a filled circle as its bullet; every deeper level uses the letter
				// "o".
				numberingLevel.Text = new Independentsoft.Office.Word.Numbering.NumberingLevelText(level == 0 ? "●" : "o");
				Independentsoft.Office.Word.Indentation indentation = new Independentsoft.Office.Word.Indentation();
				indentation.Left = indent;
				indentation.Hanging = 360;
				numberingLevel.ParagraphProperties.Indentation = indentation;
				abstractNumbering.Levels.Add(numberingLevel);
				indent += indentStep;
			}
			abstractNumbering.ID = 1;

			// The instance and the abstract definition share ID 1 through AbstractNumberingID,
			// which is how the instance finds its levels.
			doc.NumberingDefinitions.Numberings.Add(instance);
			doc.NumberingDefinitions.AbstractNumberings.Add(abstractNumbering);
		}

		/// <summary>
		/// Defines three heading styles and the document defaults, then replaces
		/// doc.StyleDefinitions as a whole. Any styles set earlier on the document are dropped.
		/// </summary>
		public static void CreateStyles(Independentsoft.Office.Word.WordDocument doc)
		{
			Independentsoft.Office.Word.Styles.StyleDefinitions styleDefinitions = new Independentsoft.Office.Word.Styles.StyleDefinitions();

			// "Heading11" and "Heading21" are bold paragraph styles shaded light gray. "Heading31"
			// instead gets a black bottom border. Only "Heading11" is referenced by name in this
			// class.
			Independentsoft.Office.Word.Styles.Style heading1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
			styleDefinitions.Styles.Add(heading1);
			Independentsoft.Office.Word.Styles.Style heading2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
			styleDefinitions.Styles.Add(heading2);
			Independentsoft.Office.Word.Styles.Style heading3 = CreateStyle("Heading31", 16, _black);
			styleDefinitions.Styles.Add(heading3);

			// Text without an explicit style uses gray 89,89,89 in the default font at size 20,
			// with no space after paragraphs; the heading styles override spacing with 200 after.
			styleDefinitions.DefaultProperties.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(_gray65);
			styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
			styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
			Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
			spacing.After = 0;
			styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = spacing;

			doc.StyleDefinitions = styleDefinitions;
		}

		/// <summary>
		/// Builds a bold paragraph style whose background is filled with a clear shading pattern in
		/// backgroundColor. The ID and the display name are both set to name, so callers refer to
		/// the style by that string.
		/// </summary>
		public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
		{
			Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
			style.ID = name;
			style.Name = name;
			style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
			style.Primary = Independentsoft.Office.ExtendedBoolean.True;
			style.UserInterfacePriority = 9;

			// ShadingPattern.Clear with a background color gives a solid fill behind the whole
			// paragraph.
			Independentsoft.Office.Word.Shading shading = new Independentsoft.Office.Word.Shading(Independentsoft.Office.Word.ShadingPattern.Clear);
			shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);
			style.ParagraphProperties.Shading = shading;

			Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
			spacing.After = 200;
			spacing.Line = 240;
			spacing.LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto;
			style.ParagraphProperties.Spacing = spacing;

			style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
			style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidi;
			style.RunProperties.Spacing = 5;
			style.RunProperties.FontKern = 28;
			style.RunProperties.FontSize = fontSize;
			style.RunProperties.ComplexScriptFontSize = fontSize;
			style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.True;
			style.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

			return style;
		}

		/// <summary>
		/// Same as CreateStyleWithBackground, except that it draws a single bottom border in the
		/// run color instead of a shaded background. Font settings, spacing and bold are identical.
		/// </summary>
		public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
		{
			Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style();
			style.ID = name;
			style.Name = name;
			style.Type = Independentsoft.Office.Word.Styles.StyleType.Paragraph;
			style.Primary = Independentsoft.Office.ExtendedBoolean.True;
			style.UserInterfacePriority = 9;

			// The underline is a paragraph bottom border, 4 wide with a spacing of 2, drawn in the
			// same color as the heading text.
			Independentsoft.Office.Word.BottomBorder bottomBorder = new Independentsoft.Office.Word.BottomBorder(Independentsoft.Office.Word.StandardBorderStyle.Single);
			bottomBorder.Space = 2;
			bottomBorder.Width = 4;
			bottomBorder.Color = runColor;
			style.ParagraphProperties.BottomBorder = bottomBorder;
			style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.True;

			Independentsoft.Office.Word.Spacing spacing = new Independentsoft.Office.Word.Spacing();
			spacing.After = 200;
			spacing.Line = 240;
			spacing.LineRule = Independentsoft.Office.Word.LineSpacingRule.Auto;
			style.ParagraphProperties.Spacing = spacing;

			style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
			style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidi;
			style.RunProperties.Spacing = 5;
			style.RunProperties.FontKern = 28;
			style.RunProperties.FontSize = fontSize;
			style.RunProperties.ComplexScriptFontSize = fontSize;
			style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.True;
			style.RunProperties.Color = new Independentsoft.Office.Word.RunContentColor(runColor);

			return style;
		}

		/// <summary>
		/// Writes the "Discovery Tasks" heading, an intro line and a three-column table. Each row
		/// marks whether a task ran, based on option flags in data, and then gives the task name
		/// and description.
		/// </summary>
		public static void DiscoveryTasks(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans)
		{
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S5", "Discovery Tasks"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S6", "The following discovery tasks were performed:"), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc);

			Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
			// Relative widths for the mark, task name and description columns, matched by the
			// alignments array: centered mark, justified text.
			int[] columnWidths = new int[] { 5, 35, 60 };
			table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
			table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Point, 50);
			table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Percent, 100);

			// Marker text passed as the first cell's content when a task ran. When the option flag
			// is false, an empty string is passed instead.
			string check = "!!checkmark-True!!";
			Independentsoft.Office.Word.HorizontalAlignmentType[] alignments = new Independentsoft.Office.Word.HorizontalAlignmentType[] { Independentsoft.Office.Word.HorizontalAlignmentType.Center, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, Independentsoft.Office.Word.HorizontalAlignmentType.Justified };
			Independentsoft.Office.Word.ShadingPattern shading = Independentsoft.Office.Word.ShadingPattern.Clear;

			// The first eight rows, down to major applications, all follow data.DcOption. Web
			// servers, non-AD discovery and the speed test rows follow NetworkOption; the other
			// rows each follow their own flag.
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S8", "Detect Domain Controllers"), IL8N.IL8NHelper._getstring(category, "S9", "Identifies Domain Controllers and Online status") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S10", "FSMO Role Analysis"), IL8N.IL8NHelper._getstring(category, "S11", "Enumerates FSMO roles at the site") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S12", "Enumerate Organization Units and Security Groups"), IL8N.IL8NHelper._getstring(category, "S13", "Lists the Organizational units and Security Groups with members") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S14", "User Analysis"), IL8N.IL8NHelper._getstring(category, "S15", "List of users in AD, status, and last login/use, which helps identify potential security risks") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S16", "Detect Local Mail Servers"), IL8N.IL8NHelper._getstring(category, "S17", "Mail server(s) found on the network") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S18", "Detect Time Servers"), IL8N.IL8NHelper._getstring(category, "S19", "Time server(s) found on the network") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S20", "Discover Network Shares"), IL8N.IL8NHelper._getstring(category, "S21", "Comprehensive list of Network Shares by Server") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.DcOption ? check : "", IL8N.IL8NHelper._getstring(category, "S22", "Detect Major Applications"), IL8N.IL8NHelper._getstring(category, "S23", "Major apps / versions and count of installations") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.NetworkOption ? check : "", IL8N.IL8NHelper._getstring(category, "S24", "Web Server Discovery and Identification"), IL8N.IL8NHelper._getstring(category, "S25", "List of web servers and type") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			// The per-system event log row is always marked, independent of any option.
			OfficeApiUtil.AddRowToTable(table, new string[] { check, IL8N.IL8NHelper._getstring(category, "S26", "System by System Event Log Analysis"), IL8N.IL8NHelper._getstring(category, "S27", "Last 5 System and App Event Log errors for servers") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.EventlogOption ? check : "", IL8N.IL8NHelper._getstring(category, "S28", "Detailed Domain Controller Event Log Analysis"), IL8N.IL8NHelper._getstring(category, "S29", "List of event log entries from the past 24 hours for the Directory Service, DNS Server and File Replication Service event logs") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.NetworkOption ? check : "", IL8N.IL8NHelper._getstring(category, "S30", "Network Discovery for Non-A/D Devices"), IL8N.IL8NHelper._getstring(category, "S31", "List of Non-Active Directory devices responding to network requests") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.SqlOption ? check : "", IL8N.IL8NHelper._getstring(category, "S32", "SQL Server Analysis"), IL8N.IL8NHelper._getstring(category, "S33", "List of SQL Servers and associated database(s)") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.WhoisOption ? check : "", IL8N.IL8NHelper._getstring(category, "S34", "Internet Domain Analysis"), IL8N.IL8NHelper._getstring(category, "S35", "\"WHOIS\" check for company domain(s)") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.MbsaOption ? check : "", IL8N.IL8NHelper._getstring(category, "S36", "Password Strength Analysis"), IL8N.IL8NHelper._getstring(category, "S37", "Identifies computers with weak passwords that may pose a security risk") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.MbsaUpdatesOption ? check : "", IL8N.IL8NHelper._getstring(category, "S38", "Missing Security Updates"), IL8N.IL8NHelper._getstring(category, "S39", "Identifies computers missing security updates") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			OfficeApiUtil.AddRowToTable(table, new string[] { data.NetworkOption ? check : "", IL8N.IL8NHelper._getstring(category, "S40", "Internet Access and Speed Test"), IL8N.IL8NHelper._getstring(category, "S41", "Test of internet access and performance") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);

			// The external vulnerability row is marked when the single scan has at least one host,
			// or otherwise when any OpenVAS scans were passed. With neither source the row is
			// still listed, but without a mark.
			if (vulnData != null && vulnData.HostList.Count > 0)
			{
				OfficeApiUtil.AddRowToTable(table, new string[] { check, IL8N.IL8NHelper._getstring(category, "S42", "External Security Vulnerabilities"), IL8N.IL8NHelper._getstring(category, "S43", "List of Security Holes and Warnings from External Vulnerability Scan") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			}
			else if (scans != null && scans.Length > 0)
			{
				OfficeApiUtil.AddRowToTable(table, new string[] { check, IL8N.IL8NHelper._getstring(category, "S44", "External Security Vulnerabilities"), IL8N.IL8NHelper._getstring(category, "S45", "List of Security Holes and Warnings from External Vulnerability Scan") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			}
			else
			{
				OfficeApiUtil.AddRowToTable(table, new string[] { "", IL8N.IL8NHelper._getstring(category, "S44", "External Security Vulnerabilities"), IL8N.IL8NHelper._getstring(category, "S45", "List of Security Holes and Warnings from External Vulnerability Scan") }, alignments, _defaultFontName, 20, false, false, columnWidths, shading);
			}

			doc.Body.Add(table);
		}

		/// <summary>
		/// Encodes the bitmap as JPEG and then disposes it, so the caller must not use bmp after
		/// this call.
		/// </summary>
		public static byte[] BmpToBytes(Bitmap bmp)
		{
			MemoryStream stream = new MemoryStream();
			bmp.Save(stream, ImageFormat.Jpeg);
			byte[] bytes = stream.GetBuffer();
			bmp.Dispose();
			stream.Close();
			return bytes;
		}

		/// <summary>
		/// Writes the "Risk Score" heading and the scale explanation, then computes the score with
		/// a maximum of 10. It inserts the meter image and the summary text that match the score,
		/// followed by a pointer to the detail report.
		/// </summary>
		public static void RiskScore(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, Survey.Model.Survey survey)
		{
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S46", "Risk Score"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S47", "The Risk Score is a value from 1 to 10, where 10 represents significant risk and potential issues.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc);

			// Besides returning the score, this call stores the intermediate counts in the static
			// fields that AssetSummary reads later.
			int score = CalculateRiskScore(data, vulnData, scans, 10, survey);

			Bitmap meter = null;
			string summary = "";
			// Each score picks its own meter bitmap, and consecutive scores share a summary text:
			// 0–1 very few issues, 2–3 no major issues, 4–6 moderate risks, 7–8 significant
			// issues, 9–10 critical issues.
			switch (score)
			{
				case 0:
					meter = Properties.Resources.meter0;
					summary = IL8N.IL8NHelper._getstring(category, "S48", "The network has very few issues which are not posing any significant threat or security risk.  Identified issues should be reviewed and addressed as time permits.") + " ";
					break;
				case 1:
					meter = Properties.Resources.meter1;
					summary = IL8N.IL8NHelper._getstring(category, "S48", "The network has very few issues which are not posing any significant threat or security risk.  Identified issues should be reviewed and addressed as time permits.") + " ";
					break;
				case 2:
					meter = Properties.Resources.meter2;
					summary = IL8N.IL8NHelper._getstring(category, "S49", "No major issues were identified; however there are still issues which were found (summarized on the next page).  Identified issues should be investigated and addressed as soon as is possible.") + " ";
					break;
				case 3:
					meter = Properties.Resources.meter3;
					summary = IL8N.IL8NHelper._getstring(category, "S49", "No major issues were identified; however there are still issues which were found (summarized on the next page).  Identified issues should be investigated and addressed as soon as is possible.") + " ";
					break;
				case 4:
					meter = Properties.Resources.meter4;
					summary = IL8N.IL8NHelper._getstring(category, "S50", "Several moderate risks were identified (summarized on the next page).  Identified issues should be investigated and addressed as soon as is possible.") + " ";
					break;
				case 5:
					meter = Properties.Resources.meter5;
					summary = IL8N.IL8NHelper._getstring(category, "S50", "Several moderate risks were identified (summarized on the next page).  Identified issues should be investigated and addressed as soon as is possible.") + " ";
					break;
				case 6:
					meter = Properties.Resources.meter6;
					summary = IL8N.IL8NHelper._getstring(category, "S50", "Several moderate risks were identified (summarized on the next page).  Identified issues should be investigated and addressed as soon as is possible.") + " ";
					break;
				case 7:
					meter = Properties.Resources.meter7;
					summary = IL8N.IL8NHelper._getstring(category, "S51", "Several significant issues were identified (summarized on the next page).  Identified issues should be investigated and addressed immediately.") + " ";
					break;
				case 8:
					meter = Properties.Resources.meter8;
					summary = IL8N.IL8NHelper._getstring(category, "S51", "Several significant issues were identified (summarized on the next page).  Identified issues should be investigated and addressed immediately.") + " ";
					break;
				case 9:
					summary = IL8N.IL8NHelper._getstring(category, "S52", "Several critical issues were identified (summarized on the next page).  Identified issues should be investigated and addressed immediately.") + " ";
					meter = Properties.Resources.meter9;
					break;
				case 10:
					meter = Properties.Resources.meter10;
					summary = IL8N.IL8NHelper._getstring(category, "S52", "Several critical issues were identified (summarized on the next page).  Identified issues should be investigated and addressed immediately.") + " ";
					break;
				case 11:
					meter = Properties.Resources.meter10plus;
					summary = IL8N.IL8NHelper._getstring(category, "S52", "Several critical issues were identified (summarized on the next page).  Identified issues should be investigated and addressed immediately.") + " ";
					break;
			}

			// The meter is embedded as a JPEG at 380 by 120. BmpToBytes disposes the resource
			// bitmap once it has been encoded.
			byte[] bytes = BmpToBytes(meter);
			Independentsoft.Office.Word.DrawingObject picture = Graphics.GetPicture(bytes, 380, 120);
			OfficeApiUtil.AddDrawingObject(doc, picture);
			OfficeApiUtil.AddParagraph(doc, summary, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc);
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S53", "If additional information is needed, please consult the Full Detail Report.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
		}

		// This will get a count of the numbers of OUs that have at least one child object; i.e. the number of OUs that have been designed
		public static int GetPopulatedOuCount(NetworkAssessmentModel data)
		{
			// Counts only entries flagged isou; plain containers are ignored. An OU counts when at
			// least one of its user, group, contact or computer counts is above zero. For example,
			// an OU with 0 users and 3 computers counts, while an empty one does not.
			int populatedOuCount = 0;
			foreach (Domain domain in data.Domains)
			{
				for (int i = 0; i < domain.Ous.Count; i++)
				{
					Ou ou = domain.Ous[i];
					if (!ou.isou)  // this is a container, not an OU
					{
					}
					else
					{
						// an OU with no child objects is not populated
                        if (ou.NumUsers <= 0 && ou.NumGroups <= 0 && ou.NumContacts <= 0 && ou.NumComputers <= 0)
						{

						}
						else
							populatedOuCount++;
					}
				}
			}
			return populatedOuCount;
		}

		public static int GetOfflineDcCount(NetworkAssessmentModel data)
		{
			// Counts controllers across all domains whose Status is exactly "offline". The
			// comparison is case-sensitive, so any other status, such as "Offline", is treated as
			// online by CalculateRiskScore.
			int offlineDcCount = 0;
			foreach (Domain domain in data.Domains)
			{
				foreach (Computer computer in domain.Controllers)
				{
					if (computer.Status == "offline")
						offlineDcCount++;
				}
			}
			return offlineDcCount;
		}


		public static int GetThreatKeypointCount(Survey.Model.Survey survey)
		{
			// Counts the key points returned by SurveyHelper.GetKeyPoints that are of type Threat
			// and flagged KeyPoint. CalculateRiskScore turns one such point into +1 and two or
			// more into +2.
			int count = 0;

			List<Survey.Model.Swot> swots = Survey.Util.SurveyHelper.GetKeyPoints(survey);
			foreach (Survey.Model.Swot swot in swots)
			{
				if (swot.Type == Survey.Util.SurveyHelper.SwotType.Threat && swot.KeyPoint)
				{
                    count++;
				}

			}
			return count;
		}

		/// <summary>
		/// my magical formula for calculating risk score
		/// </summary>
		public static int CalculateRiskScore(NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, int maxScore, Survey.Model.Survey survey)
		{
			// Adds a fixed weight for each condition found and clamps the result to maxScore.
			// Example: 30 stale enabled users (+2), 12 populated OUs (+0), one online controller
			// and none offline (+2), and two threat key points (+2), with nothing else, gives 6.
			// RiskScore then shows meter6 with the moderate-risk text.
			int score = 0;

			// compute values for the score

			_inactiveUsers = data.GetEnabledUsersCount() - data.GetEnabledUsersWithinThirtyDaysCount();
			_inactiveComputers = data.GetComputersCount() - data.GetComputersWithinThirtyDaysCount();
			_populatedOuCount = GetPopulatedOuCount(data);
			_offlineDcCount = GetOfflineDcCount(data);
			// Online is the total controller count minus the controllers counted as offline. A
			// single controller that is online still adds 2 below, because fewer than two are
			// online.
			_onlineDcCount = data.GetControllersCount() - _offlineDcCount;
			_adminCount = 0;
			_domainAdminCount = 0;
			_potentialRiskCount = data.GetSecurityPotentialRiskCount();
			_severeRiskCount = data.GetSecuritySevereRiskCount();
			_insecurePorts = data.GetInsecurePortCount();
			// The returned percentage is tested against 75 further down, and the matching count
			// comes back through the ref argument.
			_pwdPolicyPct = data.GetPasswordPolicyPctSetToNeverExpire(ref _pwdPolicyCount);
			// Fills the supported, extended-support and unsupported OS counts by ref. They feed
			// the +2 and +1 tests here and the OS support chart in AssetSummary.
			data.GetOsSupportedCounts(ref _osSupportedCount, ref _osExtendedSupportCount, ref _osNotSupportedCount);
			_dhcpErrorCount = data.GetDhcpErrorCount();
			_computersMissingCriticalPatchCount = data.GetComputerCountMissingCriticalPatches();
            data.GetEndpointSecurityValues(ref _endpointSecurityMissingAll, ref _endpointSecurityMissingSome, ref _endpointSecurityMissingCount);


			// threats
            int threatKeypointCount = GetThreatKeypointCount(survey);

            // issues
			if (_inactiveUsers > 0)
				score += 2;
			// Each test adds its weight once, no matter how large the count is: 1 and 500 inactive
			// computers both add 1. The weights together can exceed 10, which is why the final
			// clamp exists.
			if (_inactiveComputers > 0)
				score++;
			if (_populatedOuCount < 5)
				score++;
			if (_offlineDcCount > 0)
				score += 2;
			if (_onlineDcCount < 2)
				score += 2;
			if (_adminCount > 5)
				score++;
			if (_domainAdminCount > 5)
				score++;
			if (_potentialRiskCount > 0)
				score++;
			// Severe risks need more than one finding before they add 2, while a single potential
			// risk already adds 1.
			if (_severeRiskCount > 1)
				score += 2;
			// Insecure ports are tiered: 0–1 add nothing, 2–5 add 1, and 6 or more add 2, because
			// both tests pass.
			if (_insecurePorts > 1)
				score++;
			if (_insecurePorts > 5)
				score++;
			// The single VulnerabilityScan is used when it has hosts, and the OpenVAS scans are
			// only consulted otherwise. Holes add 2; warnings add 1 only when there are no holes.
			if (vulnData != null && vulnData.HostList.Count > 0 )
			{
				if (vulnData.ScanDetails.securityHoles > 0)
					score += 2;
				else if (vulnData.ScanDetails.securityWarnings > 0)
					score++;
            }
			else if (scans != null && scans.Length > 0 )
			{
				// High and medium results are summed over every scan. For example, two scans with
				// 0 high and 3 medium results in total add 1; a single high result anywhere adds
				// 2.
				int totalHst = 0;
				int totalWarn = 0;
				foreach (OpenVas5Scan scan in scans)
				{
					totalHst += scan.resultHigh;
					totalWarn += scan.resultMedium;
				}
				if (totalHst > 0)
					score += 2;
				else if (totalWarn > 0)
					score++;
			}
			// Strictly above 75, so exactly 75 adds nothing.
			if (_pwdPolicyPct > 75)
				score++;
			// OS support
			if (_osNotSupportedCount > 0)
				score += 2;
			else if (_osExtendedSupportCount > 0)
				score++;
			// DHCP
			if (_dhcpErrorCount > 0)
				score++;

			// missing critical patch
			if (_computersMissingCriticalPatchCount > 0)
				score += 2;

			// missing endpoint security
			if (_endpointSecurityMissingAll)
				score += 2;
			else if (_endpointSecurityMissingSome)
				score += 1;


			// threats possible issues but unknown
            if (threatKeypointCount >= 2)
			{
				score += 2;
			}
            else if (threatKeypointCount == 1)
			{
				score += 1;
			}
            

			// prevent exceeding our risk score max
            score = Math.Min(score, maxScore);
			// Math.Min caps the score at maxScore, which is 10 when called from RiskScore. Every
			// weight is positive, so the lowest possible result is 0.
			return score;
		}

		/// <summary>
		/// Lists each detected issue in a fixed order: users, computers, OUs, controllers,
		/// administrators, passwords, ports, OS support, DHCP, patches, endpoint security and
		/// external vulnerabilities. Each issue gets a paragraph, a recommendation and a blank
		/// line, gated by Issue.HasIssue. Survey threat key points follow at the end.
		/// </summary>
		public static void IssuesSummary(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, Survey.Model.Survey survey)
		{
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S54", "Issues Summary"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S55", "This section contains a summary of issues detected during the Network Assessment process, and is based on industry-wide best practices for network health, performance, and security.") + " ", Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
			OfficeApiUtil.AddEmptyParagraph(doc);

            // Localized prefix with a trailing space, passed into every AddIssueParagraph call
            // below.
            string issueText = IL8N.IL8NHelper._getstring(category, "S56", "Issue:") + " ";
            
			// inactive users
			if (Issue.HasIssue(Issue.IssueType.InactiveUsers, data))
			{	
				// The recommendation is written into a fresh Paragraph and added right after the
				// issue paragraph, so each issue sits together with its advice. The same three
				// steps repeat for every issue type.
				Issue.AddIssueParagraph(doc, Issue.IssueType.InactiveUsers, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.InactiveUsers);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// inactive computers
			if (Issue.HasIssue(Issue.IssueType.InactiveComputers, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.InactiveComputers, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.InactiveComputers);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// organization units
			if (Issue.HasIssue(Issue.IssueType.OrganizationalUnits, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.OrganizationalUnits, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.OrganizationalUnits);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// domain controllers
			if (Issue.HasIssue(Issue.IssueType.DomainControllers, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.DomainControllers, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.DomainControllers);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// administrators
			if (Issue.HasIssue(Issue.IssueType.Administrators, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.Administrators, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.Administrators);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// password strength
			if (Issue.HasIssue(Issue.IssueType.PasswordStrength, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.PasswordStrength, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.PasswordStrength);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// password policy
			if (Issue.HasIssue(Issue.IssueType.PasswordPolicies, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.PasswordPolicies, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.PasswordPolicies);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// insecure listening ports
			if (Issue.HasIssue(Issue.IssueType.ListeningPorts, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.ListeningPorts, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.ListeningPorts);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// operating system (not supported)
			// operating system (extended support)
			if (Issue.HasIssue(Issue.IssueType.OperatingSystemSupport, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.OperatingSystemSupport, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.OperatingSystemSupport);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// DHCP
			if (Issue.HasIssue(Issue.IssueType.DHCP, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.DHCP, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.DHCP);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

			// missing patches
			if (Issue.HasIssue(Issue.IssueType.MissingPatches, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.MissingPatches, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.MissingPatches);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

            // endpoint security
			if (Issue.HasIssue(Issue.IssueType.EndpointSecurity, data))
			{
				Issue.AddIssueParagraph(doc, Issue.IssueType.EndpointSecurity, issueText, data);
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.EndpointSecurity);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}
            
			// external vulnerabilities
			if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, vulnData) || Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, scans))
			{
				// The single VulnerabilityScan is checked first, so when it has findings, its
				// paragraph is the one written.
				if (Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, vulnData))
					Issue.AddIssueParagraph(doc, Issue.IssueType.ExternalVulnerabilities, issueText, vulnData);
				else
					Issue.HasIssue(Issue.IssueType.ExternalVulnerabilities, scans);
                
				Paragraph par = new Paragraph();
				Issue.GetRecommendationForIssue(par, _defaultFontName, Issue.IssueType.ExternalVulnerabilities);
				doc.Body.Add(par);
				OfficeApiUtil.AddEmptyParagraph(doc);
			}

            
            // threats (survey)   
            if (survey != null)
            {
                // Walks only the topics that have threat key points. The inner test filters again
                // because such a topic can also hold other SWOT entries. A topic with two threat
                // key points prints its name twice, once before each note.
                List<Survey.Model.Topic> topics = Survey.Util.SurveyHelper.GetTopicsWithThreatKeypoints(survey);
                foreach (Survey.Model.Topic topic in topics)
                {
                    foreach (Survey.Model.Swot swot in topic.Swots)
                    {
                        if (swot.Type == Survey.Util.SurveyHelper.SwotType.Threat && swot.KeyPoint) {
							OfficeApiUtil.AddParagraph(doc, topic.Name, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, true, true);
							OfficeApiUtil.AddParagraph(doc, swot.Note, Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, false);
							OfficeApiUtil.AddEmptyParagraph(doc);
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Adds up to four groups of charts: discovered assets, computers by OS, users, and
		/// security group membership. Each group appears only when its data is non-empty. The OS
		/// charts depend on the static counts set earlier by CalculateRiskScore.
		/// </summary>
		public static void AssetSummary(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data)
		{
			Independentsoft.Office.Word.DrawingObject picture = null;

			// Initial size for the OS pie charts; the users section later overwrites both values
			// with 310 by 240.
			int barWidth = 580;
			int barHeight = 300;

			int totalPorts = data.GetWebPortsCount();
			int totalPrinters = data.GetPrinterCount();
			int exchangeServers = data.GetExchangeServerCount();
            
			// The discovered-assets page is skipped only when MX records, SQL servers, web ports,
			// printers and Exchange servers are all zero. Computers alone do not make it appear.
			if (!(data.MxRecords.Count == 0 && data.MxRecords.Count == 0 && data.SqlServers.Count == 0 && totalPorts == 0 && totalPrinters == 0 && exchangeServers == 0))
			{
				OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S57", "Asset Summary: Discovered Assets"), "Heading11", _defaultFontName);
				OfficeApiUtil.AddEmptyParagraph(doc);

                // The "Windows" bar is the total minus Mac OS, so every computer not counted as
                // Mac OS falls into it.
                int totalMacOsComputers = data.GetComputersMacOsCount();
				int totalComputers = data.GetComputersCount();
                int totalNonMacOsComputers = totalComputers - totalMacOsComputers;

                Dictionary<string, int> assetTypes = new Dictionary<string, int>();
                assetTypes.Add("Computers", data.GetComputersCount());
                assetTypes.Add("Windows", totalNonMacOsComputers);
                assetTypes.Add("Mac OS", totalMacOsComputers);
                assetTypes.Add("MX Records", data.MxRecords.Count);
                assetTypes.Add("MS SQL Servers", data.SqlServers.Count);
                assetTypes.Add("Web Servers", data.GetWebPortsCount());
                assetTypes.Add("Shared Printers", data.GetPrinterCount());
                assetTypes.Add("Exchange Servers", data.GetExchangeServerCount());

                // Rendered at 1280 by 600 and placed at 640 by 300. A page break follows, so the
                // computer charts start on a new page.
                System.Drawing.Image chart = GetDiscoveredAssetsChart(assetTypes, 640, 300, IL8N.IL8NHelper._getstring(category, "S58", "Discovered Assets"));
				MemoryStream chartBytes = new MemoryStream();
				chart.Save(chartBytes, ImageFormat.Png);
                byte[] bytes = chartBytes.ToArray();

				picture = GetPictureFromBytes(bytes, 640, 300);
				OfficeApiUtil.AddDrawingObject(doc, picture);
				// next page
				OfficeApiUtil.AddPageBreak(doc);
			}

			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S59", "Asset Summary: Computers"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddEmptyParagraph(doc);

			// Keyed by OS name in sorted order. Computers without an identified OS are grouped
			// under the localized "Unidentified OS" label.
			SortedDictionary<string, int> osCountList = data.GetOperatingSystemCounts(IL8N.IL8NHelper._getstring(category, "S60", "Unidentified OS"));
			Dictionary<string, int> osCountList2 = new Dictionary<string, int>(osCountList);
			if (osCountList.Count > 0)
			{
				// Must run before any pie chart, because GetComputersPieChart picks each slice's
				// color from osColors by OS name.
				BuildOsColorMapping(osCountList);
				System.Drawing.Image chart = GetComputersPieChart(osCountList, barWidth, barHeight, IL8N.IL8NHelper._getstring(category, "S61", "Total Computers by Operating System") + " (" + osCountList.Values.Sum().ToString() + ")");
				MemoryStream chartBytes = new MemoryStream();
                chart.Save(chartBytes, ImageFormat.Png);
                byte[] bytes = chartBytes.ToArray();

                picture = GetPictureFromBytes(bytes, 640, 300);
				OfficeApiUtil.AddDrawingObject(doc, picture);
				OfficeApiUtil.AddEmptyParagraph(doc, 2);

				// active/inactive comp pie chart
				if (_inactiveComputers > 0)
				{
					// Only drawn when CalculateRiskScore found inactive computers. Both charts
					// reuse the color map built from the total counts, so an OS keeps its color.
					SortedDictionary<string, int> osCountListActive = new SortedDictionary<string, int>();
					SortedDictionary<string, int> osCountListInactive = new SortedDictionary<string, int>();
					data.GetOperatingSystemCountsForActiveAndInactive(ref osCountListActive, ref osCountListInactive, IL8N.IL8NHelper._getstring(category, "S60", "Unidentified OS"));
					chart = GetComputersPieChart(osCountListActive, barWidth, barHeight, IL8N.IL8NHelper._getstring(category, "S62", "Active Computers by Operating System") + " (" + osCountListActive.Values.Sum().ToString() + ")");
					chartBytes = new MemoryStream();
					chart.Save(chartBytes, ImageFormat.Png);
                    bytes = chartBytes.ToArray();

                    picture = GetPictureFromBytes(bytes, 640, 300);
					OfficeApiUtil.AddDrawingObject(doc, picture);
					OfficeApiUtil.AddPageBreak(doc);

					chart = GetComputersPieChart(osCountListInactive, barWidth, barHeight, IL8N.IL8NHelper._getstring(category, "S63", "Inactive Computers by Operating System") + " (" + osCountListInactive.Values.Sum().ToString() + ")");
					chartBytes = new MemoryStream();
					chart.Save(chartBytes, ImageFormat.Png);
                    bytes = chartBytes.ToArray();

                    picture = GetPictureFromBytes(bytes, 640, 300);
					OfficeApiUtil.AddDrawingObject(doc, picture);
					OfficeApiUtil.AddEmptyParagraph(doc, 2);
				}

				// operating system support chart
				Dictionary<string, int> osSupportList = new Dictionary<string, int>();
				// Uses the counts stored by CalculateRiskScore, not values recomputed here.
				osSupportList.Add("Supported", _osSupportedCount);
				osSupportList.Add("Extended Support", _osExtendedSupportCount);
				osSupportList.Add("Unsupported", _osNotSupportedCount);
				chart = GetOperatingSystemSupportChart(osSupportList, 640, 300, IL8N.IL8NHelper._getstring(category, "S64", "Operating System Support"));
				chartBytes = new MemoryStream();
				chart.Save(chartBytes, ImageFormat.Png);
                bytes = chartBytes.ToArray();

                picture = GetPictureFromBytes(bytes, 640, 300);
				OfficeApiUtil.AddDrawingObject(doc, picture);
				OfficeApiUtil.AddPageBreak(doc);
			}

			// The users section is skipped entirely when there are no enabled users.
			if(data.GetEnabledUsersCount() != 0)
			{
				OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S65", "Asset Summary: Users"), "Heading11", _defaultFontName);
				OfficeApiUtil.AddEmptyParagraph(doc);
				barWidth = 310; 
				barHeight = 240;
				int enabledUsers = data.GetEnabledUsersCount();
				int disabledUsers = data.GetDisabledUsersCount();
				// Stale users are enabled users without a login in the last 30 days. For example,
				// 120 enabled and 90 recent gives 30 stale, shown in red beside 90 in green.
				int stale = enabledUsers - data.GetEnabledUsersWithinThirtyDaysCount();


				string[] names = { IL8N.IL8NHelper._getstring(category, "S66", "Last Login within 30 days"), IL8N.IL8NHelper._getstring(category, "S67", "Last Login older than 30 days") };
				double[] vals = { data.GetEnabledUsersWithinThirtyDaysCount(), stale };

				Dictionary<string, int> dictionary = new Dictionary<string, int>();
				for (int i = 0; i < names.Length; i++)
					dictionary.Add(names[i], (int)vals[i]);
                
                // The first chart splits enabled users by recency; the second shows enabled
                // against disabled users. The values pass through double arrays and are cast back
                // to int.
                System.Drawing.Image chart1 = GetUsersPieChart(dictionary, IL8N.IL8NHelper._getstring(category, "S68", "Enabled Users"), false, barWidth, barHeight);
				MemoryStream imageBytes1 = new MemoryStream();
				chart1.Save(imageBytes1, System.Drawing.Imaging.ImageFormat.Png);
                byte[] bytes = imageBytes1.ToArray();
                
                Independentsoft.Office.Word.DrawingObject picture1 = GetPictureFromBytes(bytes, barWidth, barHeight);

				names = new string[] { IL8N.IL8NHelper._getstring(category, "S68", "Enabled Users"), IL8N.IL8NHelper._getstring(category, "S69", "Disabled Users") };
				vals = new double[] { enabledUsers, disabledUsers };
				dictionary = new Dictionary<string, int>();
				for (int i = 0; i < names.Length; i++)
					dictionary.Add(names[i], (int)vals[i]);

                System.Drawing.Image chart2 = GetUsersPieChart(dictionary, IL8N.IL8NHelper._getstring(category, "S70", "Total Users"), true, barWidth, barHeight);
				MemoryStream imageBytes = new MemoryStream();
				chart2.Save(imageBytes, System.Drawing.Imaging.ImageFormat.Png);
                bytes = imageBytes.ToArray();

                Independentsoft.Office.Word.DrawingObject picture2 = GetPictureFromBytes(bytes, barWidth, barHeight);
				// Both pictures share one run in one paragraph so they sit side by side, Total
				// Users first, each shown at 310 by 240.
				Independentsoft.Office.Word.Run run = new Independentsoft.Office.Word.Run();
				run.Add(picture2);
				run.Add(picture1);
				Independentsoft.Office.Word.Paragraph para = new Independentsoft.Office.Word.Paragraph();
				para.Add(run);

				doc.Body.Add(para);
                OfficeApiUtil.AddEmptyParagraph(doc, 4);
			}

            // Eight slots for the group chart: up to three fixed groups followed by the largest
            // remaining groups.
            string[] groupNames = new string[8];
            double[] groupCounts = new double[8];
            Dictionary<string, int> groupDictionary = new Dictionary<string, int>();
            // Member counts are summed by group name across all domains. For example, "Domain
            // Users" with 40 members in one domain and 25 in another gives 65.
            foreach (Domain domain in data.Domains)
            {
                foreach (Group group in domain.Groups)
                {
					if (groupDictionary.ContainsKey(group.Name))
						groupDictionary[group.Name] += group.Members.Count;
					else
						groupDictionary.Add(group.Name, group.Members.Count);
                }
            }

			try // DATA - Selecting the largest 
			{
				if (groupDictionary.Count > 0)
				{
					int count = 0;

					// The fixed groups take the first slots in the order Administrators, Domain
					// Admins, Domain Users, each only if a group with that exact name exists.
					if (groupDictionary.ContainsKey("Administrators"))
					{
						groupNames[count] = IL8N.IL8NHelper._getstring(category, "S71", "Administrators");
						groupCounts[count++] = groupDictionary["Administrators"];
					}

					if (groupDictionary.ContainsKey("Domain Admins"))
					{
						groupNames[count] = IL8N.IL8NHelper._getstring(category, "S72", "Domain Admins");
						groupCounts[count++] = groupDictionary["Domain Admins"];
					}

					if (groupDictionary.ContainsKey("Domain Users"))
					{
						groupNames[count] = IL8N.IL8NHelper._getstring(category, "S73", "Domain Users");
						groupCounts[count++] = groupDictionary["Domain Users"];
					}

					// The other groups follow in descending member count. The loop stops once
					// count passes 7, so all eight slots get filled; with all three fixed groups
					// present, five others are added.
					var sortedGroupsList = groupDictionary.Keys.OrderByDescending(k => (groupDictionary[k]));
					foreach (string s in sortedGroupsList)
					{
						if (s == "Administrators" || s == IL8N.IL8NHelper._getstring(category, "S72", "Domain Admins") || s == IL8N.IL8NHelper._getstring(category, "S73", "Domain Users"))
							continue;

						groupNames[count] = s;
						groupCounts[count++] = groupDictionary[s];

						if (count > 7)
							break;
					}

					// Slots left null, because there were fewer than eight groups, are skipped;
					// the order in items follows the slot order.
					Dictionary<string, int> items = new Dictionary<string, int>();
					for (var i = 0; i < groupNames.Length; i++)
						if (groupNames[i] != null)
							items.Add(groupNames[i], (int)groupCounts[i]);
					var chart = GetUserSecurityRoleDistributionChart(items, 640, 300, IL8N.IL8NHelper._getstring(category, "S74", "Security Group Distribution"));
					MemoryStream imageBytes = new MemoryStream();
					chart.Save(imageBytes, System.Drawing.Imaging.ImageFormat.Png);
					byte[] bytes = imageBytes.ToArray();

					picture = GetPictureFromBytes(bytes, 640, 300);
					OfficeApiUtil.AddDrawingObject(doc, picture);
				}
			}
			catch { }
		}

		/// <summary>
		/// Wraps image bytes in an inline Word drawing sized pixelWidth by pixelHeight and
		/// stretched to that size. The static id supplies a distinct ID and a distinct
		/// "&lt;id&gt;.png" name for each image.
		/// </summary>
		public static Independentsoft.Office.Word.DrawingObject GetPictureFromBytes(byte[] bytes, int pixelWidth, int pixelHeight)
		{
			Independentsoft.Office.Drawing.Picture picture = new Independentsoft.Office.Drawing.Picture(id.ToString() + ".png", bytes);
			Independentsoft.Office.Unit width = new Independentsoft.Office.Unit((double)pixelWidth, Independentsoft.Office.UnitType.Pixel);
			Independentsoft.Office.Unit height = new Independentsoft.Office.Unit((double)pixelHeight, Independentsoft.Office.UnitType.Pixel);

			Independentsoft.Office.Drawing.Offset offset = new Independentsoft.Office.Drawing.Offset(0, 0);
			Independentsoft.Office.Drawing.Extents extents = new Independentsoft.Office.Drawing.Extents(width, height);
			picture.ShapeProperties.PresetGeometry = new Independentsoft.Office.Drawing.PresetGeometry(Independentsoft.Office.Drawing.ShapeType.Rectangle);
			picture.ShapeProperties.Transform2D = new Independentsoft.Office.Drawing.Transform2D(offset, extents);
			picture.ID = id.ToString() ;
			picture.Name = "pic";
			picture.Stretch = new Independentsoft.Office.Drawing.Stretch();
			Independentsoft.Office.Word.Drawing.Inline inline = new Independentsoft.Office.Word.Drawing.Inline(picture);
			inline.Size = new Independentsoft.Office.Word.Drawing.DrawingObjectSize(width, height);
			inline.ID = id.ToString();
			inline.Name = "pic";
			inline.Description = "pic";
			Independentsoft.Office.Word.DrawingObject drawingObject = new Independentsoft.Office.Word.DrawingObject(inline);

			// Incremented after every image, so the first call uses 1 and the next uses 2. The
			// counter only grows and is not reset between reports.
			id++;

			return drawingObject;
		}

		/// <summary>
		/// Sorts diskList in place by total size, descending, and returns the first ten entries:
		/// names as "computer(drive)", vals1 as used and vals2 as available. The in-place sort is
		/// what lets the chart builders read diskList[i] in the same order as these arrays.
		/// </summary>
		public static void SortDiskByTotal(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList)
		{
			List<string> namesList = new List<string>();
			List<double> vals1List = new List<double>();
			List<double> vals2List = new List<double>();

			// The ref outputs are cleared first and assigned only after the lists are complete.
			names = null;
			vals1 = null;
			vals2 = null;

			diskList.Sort(ReportSummary.sortTotal);

			int count = 0;
			foreach (myDisk d in diskList)
			{
				namesList.Add(d.computer + "(" + d.drive + ")");
				vals1List.Add(d.used);
				vals2List.Add(d.avail);

				// The check comes after the add, so the loop stops after the tenth disk; shorter
				// lists are taken whole.
				if (++count > 9)
					break;
			}

			// When true, all three lists are reversed together so they stay aligned. The chart
			// builders here pass false and do their own reversal.
			if (reverseList)
			{
				namesList.Reverse();
				vals1List.Reverse();
				vals2List.Reverse();
			}

			names = namesList.ToArray();
			vals1 = vals1List.ToArray();
			vals2 = vals2List.ToArray();
		}
		/// <summary>
		/// Like SortDiskByTotal, but sorts by percent used, descending, and returns pctUsed in
		/// vals1 and pctFree in vals2, so each pair adds up to 100.
		/// </summary>
		public static void SortDiskByPctUsed(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList)
		{
			List<string> namesList = new List<string>();
			List<double> vals1List = new List<double>();
			List<double> vals2List = new List<double>();

			names = null;
			vals1 = null;
			vals2 = null;

			diskList.Sort(ReportSummary.sortPctUsed);

			int count = 0;
			foreach (myDisk d in diskList)
			{
				namesList.Add(d.computer + "(" + d.drive + ")");
				vals1List.Add(d.pctUsed);
				vals2List.Add(d.pctFree);

				if (++count > 9)
					break;
			}

			if (reverseList)
			{
				namesList.Reverse();
				vals1List.Reverse();
				vals2List.Reverse();
			}

			names = namesList.ToArray();
			vals1 = vals1List.ToArray();
			vals2 = vals2List.ToArray();
		}
		/// <summary>
		/// Like SortDiskByTotal, but sorts by available space, descending, and swaps the roles:
		/// vals1 holds avail and vals2 holds used.
		/// </summary>
		public static void SortDiskByFreeSpace(List<myDisk> diskList, ref string[] names, ref double[] vals1, ref double[] vals2, bool reverseList)
		{
            List<string> namesList = new List<string>();
			List<double> vals1List = new List<double>();
			List<double> vals2List = new List<double>();

			names = null;
			vals1 = null;
			vals2 = null;

			diskList.Sort(ReportSummary.sortFreeSpace);

			int count = 0;
			foreach (myDisk d in diskList)
			{
				namesList.Add(d.computer + "(" + d.drive + ")");
				vals1List.Add(d.avail);
				vals2List.Add(d.used);

				if (++count > 9)
					break;
			}

			if (reverseList)
			{
				namesList.Reverse();
				vals1List.Reverse();
				vals2List.Reverse();
			}

			names = namesList.ToArray();
			vals1 = vals1List.ToArray();
			vals2 = vals2List.ToArray();
		}
		/// <summary>
		/// Flattens every disk of every domain computer into myDisk rows. Only computers under
		/// data.Domains are read; scan records are not included.
		/// </summary>
		public static List<myDisk> GetDiskList(NetworkAssessmentModel data)
		{
			List<myDisk> diskList = new List<myDisk>();
			foreach (Domain domain in data.Domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					foreach (Disk disk in computer.Disks)
					{
						double avail = 0;
						double used = 0;
						double total = 0;

						// TryParse leaves 0 on failure. An unparsable total drops the disk below,
						// while an unparsable avail makes used equal to total. Example: total
						// "500" and avail "125" give used 375, pctUsed 75 and pctFree 25.
						double.TryParse(disk.Total, out total);
						double.TryParse(disk.Avail, out avail);

						used = total - avail;
						double pctUsed = (((used) / total) * 100.0);
						double pctFree = 100 - pctUsed;
                        
						// Disks whose total is zero or less, including unparsable totals, are left
						// out of every storage chart.
						if (total <= 0)
							continue;

						myDisk myDisk = new myDisk();
						myDisk.computer = computer.Name;
						myDisk.drive = disk.Drive;
						myDisk.total = total;
						myDisk.avail = avail;
						myDisk.used = used;
						myDisk.pctFree = pctFree;
						myDisk.pctUsed = pctUsed;

						diskList.Add(myDisk);
					}
				}
			}
			return diskList;
		}

		/// <summary>
		/// Collects server computers from the domains and from the scan records, computes the
		/// newest, oldest and average OS install age in months relative to data.RunDate, and draws
		/// a three-bar chart. When no age can be computed, it writes a notice instead.
		/// </summary>
		public static void ServerAgingCharts(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data)
		{
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S75", "Server Aging"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddEmptyParagraph(doc);

			int chartWidth = 600;
			int chartHeight = 300;
			int barWidth = 400;

			// build a list of only servers
			List<Computer> computerList = new List<Computer>();
			foreach (Domain domain in data.Domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					// A computer counts as a server when it has an OS with a non-empty install
					// date and the caption contains "SERVER" after upper-casing.
					// WorkstationAgingCharts uses the negated test, so each such computer lands in
					// exactly one chart.
					if (computer.Os != null && !string.IsNullOrEmpty(computer.Os.InstallDate) && computer.Os.Caption.ToUpper().Contains("SERVER"))
						computerList.Add(computer);
				}
			}
			// Computers found by scans are added from record.WindowsComputer under the same server
			// test.
			foreach (ScanRecord record in data.ScanRecords)
			{
				if (record.WindowsComputer != null && record.WindowsComputer.Os != null && !string.IsNullOrEmpty(record.WindowsComputer.Os.InstallDate) && record.WindowsComputer.Os.Caption.ToUpper().Contains("SERVER"))
					computerList.Add(record.WindowsComputer);
			}

			// The sentinels start at the extreme int values, so the first age replaces both the
			// oldest and the youngest.
			int oldestSValue = int.MinValue;
			int youngestSValue = int.MaxValue;
			double countSv = 0;
			double totalSv = 0;
			foreach (Computer computer in computerList)
			{
				try
				{
					// A computer whose age calculation throws is skipped entirely, counting
					// neither toward the extremes nor toward the average.
					int age = computer.GetOsInstallAgeInMonths(data.RunDate);
					if (age > oldestSValue)
					{
						oldestSValue = age;
					}
					if (age < youngestSValue)
					{
						youngestSValue = age;
					}
					countSv++;
					totalSv += age;

				}
				catch (Exception)
				{ }
			}
			if (countSv > 0)
			{
				// Example: ages 10, 24 and 50 give 84 / 3 = 28. Math.Round with 0 digits rounds
				// halves to even, so 28.5 would become 28.
				double avgSv = totalSv / countSv;
				avgSv = Math.Round(avgSv, 0);

				// The chart height becomes 160 and the width stays 600, rendered at 1200 by 320
				// and displayed at 600 by 160.
				chartHeight = 160;
				barWidth = 120;
				chartHeight = Math.Min(chartHeight, 300);
				barWidth = Math.Min(barWidth, 400);

				Dictionary<string, int> items = new Dictionary<string, int>();
				// Inserted as Average, Newest, Oldest; GetAgingChart reverses this order before
				// drawing.
				items.Add("Average System Age", Convert.ToInt32(avgSv));
				items.Add("Newest System", youngestSValue);
				items.Add("Oldest System", oldestSValue);
				System.Drawing.Image chart = GetAgingChart(items, chartWidth, chartHeight, IL8N.IL8NHelper._getstring(category, "S76", "Server Aging (in months)"));
				MemoryStream chartBytes = new MemoryStream();
				chart.Save(chartBytes, ImageFormat.Png);
                byte[] bytes = chartBytes.ToArray();

				Independentsoft.Office.Word.DrawingObject picture = Graphics.GetPicture(bytes, chartWidth, chartHeight);
				OfficeApiUtil.AddDrawingObject(doc, picture);
			}
			else
			{
				// Shown when no server yields an age, including when every age calculation threw.
				OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S77", "No Server Aging data could be determined."), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, true);
			}

			OfficeApiUtil.AddEmptyParagraph(doc, 2);

            
		}
		/// <summary>
		/// Mirrors ServerAgingCharts for computers whose OS caption does not contain "SERVER", with
		/// the same age statistics, chart size and fallback notice.
		/// </summary>
		public static void WorkstationAgingCharts(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data)
		{
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S78", "Workstation Aging"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddEmptyParagraph(doc);

			int chartWidth = 600;
			int chartHeight = 300;
			int barWidth = 400;

			// build a list of only workstations
			List<Computer> computerList = new List<Computer>();
			foreach (Domain domain in data.Domains)
			{
				foreach (Computer computer in domain.Computers)
				{
					// This is the inverse of the server test, so computers without an OS or an
					// install date appear in neither chart.
					if (computer.Os != null && !string.IsNullOrEmpty(computer.Os.InstallDate) && !computer.Os.Caption.ToUpper().Contains("SERVER"))
						computerList.Add(computer);
				}
			}
			foreach(ScanRecord record in data.ScanRecords)
			{
				if (record.WindowsComputer != null && record.WindowsComputer.Os != null && !string.IsNullOrEmpty(record.WindowsComputer.Os.InstallDate) && !record.WindowsComputer.Os.Caption.ToUpper().Contains("SERVER"))
					computerList.Add(record.WindowsComputer);                
            }

            

			int oldestSValue = int.MinValue;
			int youngestSValue = int.MaxValue;
			double countSv = 0;
			double totalSv = 0;
			foreach (Computer computer in computerList)
			{
				try
				{
					int age = computer.GetOsInstallAgeInMonths(data.RunDate);
					if (age > oldestSValue)
					{
						oldestSValue = age;
					}
					if (age < youngestSValue)
					{
						youngestSValue = age;
					}
					countSv++;
					totalSv += age;

				}
				catch (Exception)
				{ }
			}
			if (countSv > 0)
			{
				double avgSv = totalSv / countSv;
				avgSv = Math.Round(avgSv, 0);

				chartHeight = 160;
				barWidth = 120;
				chartHeight = Math.Min(chartHeight, 300);
				barWidth = Math.Min(barWidth, 400);

				Dictionary<string, int> items = new Dictionary<string, int>();
				items.Add("Average System Age", Convert.ToInt32(avgSv));
				items.Add("Newest System", youngestSValue);
				items.Add("Oldest System", oldestSValue);
				System.Drawing.Image chart = GetAgingChart(items, chartWidth, chartHeight, IL8N.IL8NHelper._getstring(category, "S79", "Workstation Aging (in months)"));
				MemoryStream chartBytes = new MemoryStream();
				chart.Save(chartBytes, ImageFormat.Png);
                byte[] bytes = chartBytes.ToArray();
                
				Independentsoft.Office.Word.DrawingObject picture = Graphics.GetPicture(bytes, chartWidth, chartHeight);
				OfficeApiUtil.AddDrawingObject(doc, picture);
			}
			else
			{
				OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S80", "No Workstation Aging data could be determined."), Independentsoft.Office.Word.HorizontalAlignmentType.Justified, _defaultFontName, 22, false, true);
			}

			OfficeApiUtil.AddEmptyParagraph(doc, 2);
		}

		/// <summary>
		/// Adds the storage page with three horizontal stacked bar charts (capacity, percent used,
		/// free space) for at most ten disks each. Returns without a heading when no disk has a
		/// positive total.
		/// </summary>
		public static void DiskCapacityCharts(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data)
		{
			List<ReportSummary.myDisk> diskList = GetDiskList(data);

			// exit if no data
			if (diskList.Count == 0)
				return;
            
			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S81", "Asset Summary: Storage"), "Heading11", _defaultFontName);
			OfficeApiUtil.AddEmptyParagraph(doc);

			int chartWidth = 600;
			int barHeight = 300;
			int yAxisLength = 400; // this controls the overall height of the y axis, which in turn determines the row height

			// Fewer than ten disks shrink the chart. For example, 4 disks give a height of 4×30+70
			// = 190 and a y-axis length of 4×40 = 160; with ten or more, the values stay at 300
			// and 400.
			if (diskList.Count < 10)
			{
				barHeight = diskList.Count * 30 + 70;
				yAxisLength = diskList.Count * 40;
			}

			barHeight = Math.Min(barHeight, 300);
			yAxisLength = Math.Min(yAxisLength, 400);

			// All three builders receive the same list and sort it in place by their own key
			// before reading it, so each chart shows its own top ten regardless of the order left
			// by the previous one.
			System.Drawing.Image chart = GetDriveCapacityStackedBarChart(diskList, chartWidth, barHeight, yAxisLength);
			MemoryStream chartBytes = new MemoryStream();
			chart.Save(chartBytes, ImageFormat.Png);
            byte[] bytes = chartBytes.ToArray();
            
			Independentsoft.Office.Word.DrawingObject picture = Graphics.GetPicture(bytes, chartWidth, barHeight);

			OfficeApiUtil.AddDrawingObject(doc, picture);
			OfficeApiUtil.AddEmptyParagraph(doc, 2);

			// --- 

			chart = GetDriveUsedStackedBarChart(diskList, chartWidth, barHeight, yAxisLength);
			chartBytes = new MemoryStream();
			chart.Save(chartBytes, ImageFormat.Png);
            bytes = chartBytes.ToArray();

			picture = Graphics.GetPicture(bytes, chartWidth, barHeight);

			OfficeApiUtil.AddDrawingObject(doc, picture);
			OfficeApiUtil.AddEmptyParagraph(doc, 2);

			// ---

			chart = GetDriveFreeSpaceStackedBarChart(diskList, chartWidth, barHeight, yAxisLength);
			chartBytes = new MemoryStream();
			chart.Save(chartBytes, ImageFormat.Png);
            bytes = chartBytes.ToArray();

			picture = Graphics.GetPicture(bytes, chartWidth, barHeight);

			OfficeApiUtil.AddDrawingObject(doc, picture);
		}
		/// <summary>
		/// Creates a BandwidthGauge with a white background and its pointer set to speedValue, and
		/// returns it as the OvalGauge base type so the caller can size and draw it.
		/// </summary>
		public static MindFusion.Gauges.WinForms.OvalGauge GetBandwidthMeter(float speedValue)
		{
			BandwidthGauge bandwidthGauge = new BandwidthGauge();
			bandwidthGauge.BackColor = Color.White;
			bandwidthGauge.SetPointerValue(speedValue);
			return bandwidthGauge;
		}
		/// <summary>
		/// Writes the speed test heading and a two-row table: the download and upload speed texts
		/// on top, gauge images of the same values beneath. It stops after the heading with a
		/// notice when NDT servers were listed but none succeeded.
		/// </summary>
		public static void AddSpeedtestGauges(Independentsoft.Office.Word.WordDocument doc, NetworkAssessmentModel data)
		{
			if (data.InternetAccess == null) // documentation mode
				return;
            
			// Both speed strings are required; if either one is empty, nothing is written, not
			// even the heading.
			if (string.IsNullOrEmpty(data.InternetAccess.UploadSpeed))
				return;
			if (string.IsNullOrEmpty(data.InternetAccess.DownloadSpeed))
				return;

			OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S90", "Internet Speed Test Results"), "Heading11", _defaultFontName);
			
            // The unreachable notice is used only when the NDT list is non-empty and
            // ndtServerSuccess is false; with an empty list the table is built regardless of the
            // flag.
            if (data.NdtList.Count > 0 && !data.InternetAccess.ndtServerSuccess )
			{
				OfficeApiUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S91", "No NDT servers were reachable. Outbound port 7123 may be blocked.") + " ", HorizontalAlignmentType.Justified, _defaultFontName, 22);
				return;
			}

			OfficeApiUtil.AddEmptyParagraph(doc);

			// Row one holds the labelled speed texts in bold, centered, with download in the first
			// cell and upload in the second.
			Independentsoft.Office.Word.Tables.Table tab = new Independentsoft.Office.Word.Tables.Table();
			Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
			Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
			Independentsoft.Office.Word.Paragraph par1 = new Independentsoft.Office.Word.Paragraph();
			Independentsoft.Office.Word.Run run1 = OfficeApiUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S92", "Download Speed:") + " ", _defaultFontName, 26);
			Independentsoft.Office.Word.Run run2 = OfficeApiUtil.CreateRun(data.InternetAccess.DownloadSpeed, _defaultFontName, 26, true);
			par1.Add(run1);
			par1.Add(run2);
			par1.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
			cell1.Add(par1);
			Independentsoft.Office.Word.Tables.Cell cell2 = new Independentsoft.Office.Word.Tables.Cell();
			Independentsoft.Office.Word.Paragraph par2 = new Independentsoft.Office.Word.Paragraph();
			Independentsoft.Office.Word.Run run3 = OfficeApiUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S93", "Upload Speed:") + " ", _defaultFontName, 26);
			Independentsoft.Office.Word.Run run4 = OfficeApiUtil.CreateRun(data.InternetAccess.UploadSpeed, _defaultFontName, 26, true);
			par2.Add(run3);
			par2.Add(run4);
			par2.HorizontalTextAlignment = Independentsoft.Office.Word.HorizontalAlignmentType.Center;
			cell2.Add(par2);
			row.Add(cell1);
			row.Add(cell2);
			tab.Add(row);

			// Only the text before the first space is parsed, using the report culture set in
			// GenerateAssessmentDocument, so "45.2" followed by a unit parses to 45.2 under a
			// culture whose decimal mark is a dot.
			string[] tmp1 = data.InternetAccess.UploadSpeed.Split(' ');
			float uploadSpeedFloat = float.Parse(tmp1[0]);
			MindFusion.Gauges.WinForms.OvalGauge bandwidthGauge = GetBandwidthMeter(uploadSpeedFloat);
			// The bitmap is 50 pixels larger than the gauge in each direction and filled with
			// white. Drawing the gauge at 25,25 leaves a 25-pixel white border on every side.
			Bitmap bitmap = new Bitmap(bandwidthGauge.Width + 50, bandwidthGauge.Height + 50);
			System.Drawing.Graphics graf2 = System.Drawing.Graphics.FromImage(bitmap);
			graf2.FillRectangle(System.Drawing.Brushes.White, 0, 0, bandwidthGauge.Width + 50, bandwidthGauge.Height + 50);
			bandwidthGauge.DrawToBitmap(bitmap, new Rectangle(25, 25, bandwidthGauge.Width, bandwidthGauge.Height));
			MemoryStream stream2 = new MemoryStream();
			bitmap.Save(stream2, ImageFormat.Png);
			byte[] bytes2 = stream2.ToArray();
			// The picture is shown 100 pixels smaller than the bitmap. A 300-pixel gauge, for
			// example, gives a 350-pixel bitmap displayed at 250.
			Independentsoft.Office.Word.DrawingObject picture2 = Graphics.GetPicture(bytes2, bitmap.Width - 100, bitmap.Height - 100);
			Independentsoft.Office.Word.Paragraph pa = new Paragraph();
			Independentsoft.Office.Word.Run r = new Run();
			r.Add(picture2);
			pa.Add(r);

			string[] tmp2 = data.InternetAccess.DownloadSpeed.Split(' ');
			float downloadSpeedFloat = float.Parse(tmp2[0]);
			MindFusion.Gauges.WinForms.OvalGauge bandwidthGauge1 = GetBandwidthMeter(downloadSpeedFloat);
			Bitmap bitmap1 = new Bitmap(bandwidthGauge1.Width + 50, bandwidthGauge1.Height + 50);
			System.Drawing.Graphics graf1 = System.Drawing.Graphics.FromImage(bitmap1);
			graf1.FillRectangle(System.Drawing.Brushes.White, 0, 0, bandwidthGauge1.Width + 50, bandwidthGauge1.Height + 50);
			bandwidthGauge1.DrawToBitmap(bitmap1, new Rectangle(25, 25, bandwidthGauge1.Width, bandwidthGauge1.Height));
			MemoryStream stream1 = new MemoryStream();
			bitmap1.Save(stream1, ImageFormat.Png);
			byte[] bytes = stream1.ToArray();
			Independentsoft.Office.Word.DrawingObject picture1 = Graphics.GetPicture(bytes, bitmap1.Width - 100, bitmap1.Height - 100);
			Independentsoft.Office.Word.Paragraph pa1 = new Paragraph();
			Independentsoft.Office.Word.Run r1 = new Run();
			r1.Add(picture1);
			pa1.Add(r1);

			Independentsoft.Office.Word.Tables.Row row2 = new Independentsoft.Office.Word.Tables.Row();
			Independentsoft.Office.Word.Tables.Cell upload = new Independentsoft.Office.Word.Tables.Cell();
			Independentsoft.Office.Word.Tables.Cell download = new Independentsoft.Office.Word.Tables.Cell();
			upload.Add(pa);
			download.Add(pa1);
			// The download gauge is added first so it sits under the download text in row one, and
			// the upload gauge sits under the upload text.
			row2.Add(download);
			row2.Add(upload);

			tab.Add(row2);

			doc.Body.Add(tab);
		}

		/// <summary>
		/// Draws a donut chart whose slices are each OS's share of the total. Legend labels read
		/// "name (count)", for example "OS A (30)". Brushes come from osColors in key order and the
		/// chart is rendered at twice w by h.
		/// </summary>
		public static System.Drawing.Image GetComputersPieChart(SortedDictionary<string, int> items, int w, int h, string title)
		{
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>();

			MindFusion.Charting.WinForms.PieChart chart = new MindFusion.Charting.WinForms.PieChart();
			chart.PieType = PieType.Donut;
			chart.BackColor = System.Drawing.Color.White;
			chart.LegendWidth = 400;
			chart.LegendBorderMargin = 5;
			chart.ResizeType = ResizeType.ScaleUp;


			int totalComputers = 0;
			foreach (int val in items.Values)
			{
				totalComputers += val; ;
			}

			List<double> contributingFactors = new List<double>();
			List<string> legendLabels = new List<string>();

			List<double> percentages = new List<double>();
			double totalPctF = 0;
			Dictionary<string, double> osPerents = new Dictionary<string, double>();
			foreach (string key in items.Keys)
			{
				// Each slice is a fraction of the total; for example, counts of 30 and 10 give
				// 0.75 and 0.25.
				double v = (double)items[key] / (double)totalComputers;
				contributingFactors.Add(v);
				double val = Math.Round(v, 3);
				osPerents[key] = val;
                            
                legendLabels.Add(key + " (" + items[key].ToString() + ")");
				// A brush is added only for keys present in osColors, so the brush list lines up
				// with the slices when BuildOsColorMapping ran on the same keys.
				if (osColors.ContainsKey(key))
					colors.Add(osColors[key]);
			}

			foreach (string key in osPerents.Keys)
			{
				double v = osPerents[key];
				totalPctF += v;
				if (totalPctF > 1)
				{
					v -= (totalPctF - 1);
				}
			}

			MindFusion.Drawing.BrushCollection brushCollection = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
			{
				brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
			}
			chart.ChartBrushes = brushCollection;

			chart.Data = contributingFactors;
			chart.LegendLabels = legendLabels;
			chart.OuterLabels.Clear();
			chart.FontName = _defaultFontName;
			chart.LegendFont = new Font(_defaultFontName, 14);
			chart.RadiusLength = 200;
			chart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;
			if (!string.IsNullOrEmpty(title))
			{
				chart.TitleText = title;
				chart.TitleFont = new Font(_defaultFontName, 24);
				chart.TitleOffset = 40;
			}

			// Rendered at double size; callers place the image at w by h, so it is scaled down by
			// half in each direction in the document.
			int displayWidth = w * 2;
			int displayHeight = h * 2;

			chart.Size = new Size(displayWidth, displayHeight);
			Bitmap bitmap = new Bitmap(displayWidth, displayHeight);
			chart.DrawToBitmap(bitmap, new Rectangle(0, 0, displayWidth, displayHeight));


			chart.Dispose();

			return bitmap;
		}

		/// <summary>
		/// Draws a two-slice donut chart from the counts in insertion order. With forDisabled the
		/// colors are green and light gray, otherwise green and red, so the first entry is always
		/// green.
		/// </summary>
		public static System.Drawing.Image GetUsersPieChart(Dictionary<string, int> contributingFactors, string title, bool forDisabled, int w, int h)
		{
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>();
			if (forDisabled)
			{
				colors.Add(_customGreen);
				colors.Add(System.Drawing.Color.LightGray);
			}
			else
			{
				colors.Add(_customGreen);
				colors.Add(_customRed);
			}

			MindFusion.Charting.WinForms.PieChart chart = new MindFusion.Charting.WinForms.PieChart();
			chart.PieType = PieType.Donut;
			chart.BackColor = System.Drawing.Color.White;
			chart.LegendWidth = 400;
			chart.LegendBorderMargin = 5;
			chart.ResizeType = ResizeType.ScaleUp;


			int total = 0;
			foreach (int val in contributingFactors.Values)
			{
				total += val; ;
			}

			List<double> contributingFactors2 = new List<double>();
			List<string> legendLabels = new List<string>();

			List<double> percentages = new List<double>();
			double totalPctF = 0;
			Dictionary<string, double> osPerents = new Dictionary<string, double>();
			foreach (string key in contributingFactors.Keys)
			{
				double v = (double)contributingFactors[key] / (double)total;
				contributingFactors2.Add(v);
				double val = Math.Round(v, 3);
				osPerents[key] = val;

				legendLabels.Add(key + " (" + contributingFactors[key].ToString() + ")");
			}

			foreach (string key in osPerents.Keys)
			{
				double v = osPerents[key];
				totalPctF += v;
				if (totalPctF > 1)
				{
					v -= (totalPctF - 1);
				}
			}

			MindFusion.Drawing.BrushCollection brushCollection = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
			{
				brushCollection.Add(new MindFusion.Drawing.SolidBrush(color));
			}
			chart.ChartBrushes = brushCollection;

			chart.Data = contributingFactors2;
			chart.LegendLabels = legendLabels;

			// A zero-valued slice is removed together with its legend label and brush, keeping the
			// three lists aligned by index; an empty category then gets neither a slice nor a
			// legend entry.
			for (int i = 0; i < chart.Data.Count; i++)
			{
				if ((double)chart.Data[i] == 0)
				{
					chart.Data.RemoveAt(i);
					chart.LegendLabels.RemoveAt(i);
					chart.ChartBrushes.RemoveAt(i);
				}
			}
			chart.OuterLabels.Clear();
			chart.FontName = _defaultFontName;
			chart.LegendFont = new Font(_defaultFontName, 14);
			chart.LegendPosition = MindFusion.Charting.Position.Left;
			chart.RadiusLength = 200;
			chart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;
			if (!string.IsNullOrEmpty(title))
			{
				// The total is appended to the title. For example, 120 enabled and 15 disabled
				// give "Total Users (135)".
				chart.TitleText = title + " (" + total.ToString() + ")";
				chart.TitleFont = new Font(_defaultFontName, 24);
				chart.TitleOffset = 40;
			}

			int displayWidth = w * 2;
			int displayHeight = h * 2;

			chart.Size = new Size(displayWidth, displayHeight);
			Bitmap bitmap = new Bitmap(displayWidth, displayHeight);
			chart.DrawToBitmap(bitmap, new Rectangle(0, 0, displayWidth, displayHeight));


			chart.Dispose();

			return bitmap;
		}

		/// <summary>
		/// Stacked horizontal bars for the ten largest disks, with GB used in red and GB free in
		/// green. The x axis runs from 0 to the largest total among them.
		/// </summary>
		private static System.Drawing.Image GetDriveCapacityStackedBarChart(List<ReportSummary.myDisk> diskList, int w, int h, int YAxisLength)
		{
			string[] names = null; double[] vals1 = null; double[] vals2 = null;

			// sorting done so the highest capacities are at top
			SortDiskByTotal(diskList, ref names, ref vals1, ref vals2, false);

			List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { _customRed, _customGreen };

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BarType = BarType.ThinCone;
			myChart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Stacked;
			myChart.Horizontal = true;
			myChart.BackColor = System.Drawing.Color.White;
			myChart.ResizeType = ResizeType.ScaleUp;
			myChart.DistBtwBars = 15;
			myChart.BarWidth = 30;
			myChart.TitleText = IL8N.IL8NHelper._getstring(category, "S94", "Top 10 Drive Capacity");
			myChart.TitleFont = new Font(_defaultFontName, 24);

			List<List<int>> same = new List<List<int>>();
			List<string> labelsY = new List<string>();
			List<string> list = new List<string>();

			List<string> top = new List<string>();

			MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color c in colors)
				brushes.Add(new MindFusion.Drawing.SolidBrush(c));
			myChart.ChartBrushes = brushes;
             
			double max = 0;
			List<string> useTotalSizeForBarServeral = new List<string>();

			List<double> used = new List<double>();
			List<double> available = new List<double>();

			// Capped at ten to match the at most ten values that SortDiskByTotal returns.
			int count = diskList.Count;
			if (count > 10)
				count = 10;


			for (int i = 0; i < count; i++)
			{
				// Labels read from diskList[i] match vals1[i] and vals2[i] only because
				// SortDiskByTotal has just sorted this same list in place.
				top.Add("  " + diskList[i].computer + " (" + diskList[i].drive + ")");
				string totalSizeForBarString = ((vals1[i] + vals2[i]).ToString());
				useTotalSizeForBarServeral.Insert(0, totalSizeForBarString);
				max = Math.Max(max, diskList[i].total);
				used.Add(vals1[i]);
				available.Add(vals2[i]);
			}

			// The labels and both series are reversed together, so the largest disk ends up last
			// in the data; the comment above states that this puts it at the top of the chart.
			top.Reverse();
			used.Reverse();
			available.Reverse();

			// The series string uses ',' between values and ';' between series, so numbers are
			// written in en-US with a '.' decimal point. Under a culture with comma decimals, 12,5
			// would split into two values. The caller's culture is restored right after.
			CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			StringBuilder sb = new StringBuilder();

			// Builds "u1,u2,...;a1,a2,...". For example, used values 40 and 10 with free values 60
			// and 90 give "40,10;60,90". The ';' is added only at the start of the second loop,
			// because the buffer is empty on the first loop's first pass.
			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(used[i] );
			}
			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(available[i] );
			}
			Thread.CurrentThread.CurrentCulture = currCulture;

            myChart.Data = new MindFusion.Charting.SeriesCollection(sb.ToString());
			list.Add(IL8N.IL8NHelper._getstring(category, "S95", "GB Used"));
			list.Add(IL8N.IL8NHelper._getstring(category, "S96", "GB Free"));
			myChart.LegendLabels = list;
			myChart.LegendFont = new Font(_defaultFontName, 14);
			myChart.LegendPosition = MindFusion.Charting.Position.Left;
			myChart.LegendAlignment = Alignment.Far;
			myChart.LegendBorder = Border.Solid;
			myChart.LegendColumns = 2;
			myChart.LegendBorder = Border.Solid;

			myChart.YAxisSettings.AxisLength = YAxisLength;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.YLabels = top;

			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 850;
			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.XAxisSettings.MinValue = 0;
			// Because the disks are sorted by total, max is the first disk's total, so the longest
			// bar reaches the end of the axis.
			myChart.XAxisSettings.MaxValue = max;

			myChart.ChartMargins = new Margins(85, 0, 50, 0);
			myChart.LabelFont = new Font(_defaultFontName, 12);
			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			int wBase = w * 2;
			int hBase = h * 2;
			myChart.Size = new Size(wBase, hBase);
			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}
		/// <summary>
		/// Same layout as the capacity chart, but with percentages: red for percent used, green for
		/// percent free. The axis is fixed at 0 to 100 and has a zero top margin.
		/// </summary>
		private static System.Drawing.Image GetDriveUsedStackedBarChart(List<ReportSummary.myDisk> diskList, int w, int h, int YAxisLength)
		{
			string[] names = null; double[] vals1 = null; double[] vals2 = null;

			// sorting done so the highest percentages used are at top
			SortDiskByPctUsed(diskList, ref names, ref vals1, ref vals2, false);

			List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { _customRed, _customGreen };

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BarType = BarType.ThinCone;
			myChart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Stacked;
			myChart.Horizontal = true;
			myChart.BackColor = System.Drawing.Color.White;
			myChart.ResizeType = ResizeType.ScaleUp;
			myChart.DistBtwBars = 15;
			myChart.BarWidth = 30;
			myChart.TitleText = IL8N.IL8NHelper._getstring(category, "S97", "Top 10 Drive % Used");
			myChart.TitleFont = new Font(_defaultFontName, 24);

			List<List<int>> same = new List<List<int>>();
			List<string> labelsY = new List<string>();
			List<string> list = new List<string>();

			List<string> top = new List<string>();

			MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
            foreach (System.Drawing.Color c in colors)
				brushes.Add(new MindFusion.Drawing.SolidBrush(c));
			myChart.ChartBrushes = brushes;

			double max = 0;
			List<string> useTotalSizeForBarServeral = new List<string>();

			List<double> used = new List<double>();
			List<double> available = new List<double>();

			int count = diskList.Count;
			if (count > 10)
				count = 10;

			for (int i = 0; i < count; i++)
			{
				top.Add("  " + diskList[i].computer + " (" + diskList[i].drive + ")");
				string totalSizeForBarString = ((vals1[i] + vals2[i]).ToString());
				useTotalSizeForBarServeral.Insert(0, totalSizeForBarString);
				max = Math.Max(max, diskList[i].total);
				used.Add(vals1[i]);
				available.Add(vals2[i]);
			}

			top.Reverse();
			used.Reverse();
			available.Reverse();

			CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(used[i] );
			}
			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(available[i] );
			}
			Thread.CurrentThread.CurrentCulture = currCulture;

			myChart.Data = new MindFusion.Charting.SeriesCollection(sb.ToString());
			list.Add("% " + IL8N.IL8NHelper._getstring(category, "S98", "Used"));
			list.Add("% " + IL8N.IL8NHelper._getstring(category, "S99", "Free"));
			myChart.LegendLabels = list;
			myChart.LegendFont = new Font(_defaultFontName, 14);
			myChart.LegendPosition = MindFusion.Charting.Position.Left;
			myChart.LegendAlignment = Alignment.Far;
			myChart.LegendBorder = Border.Solid;
			myChart.LegendColumns = 2;
			myChart.LegendBorder = Border.Solid;

			myChart.YAxisSettings.AxisLength = YAxisLength;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.YLabels = top;

			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 850;
			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.XAxisSettings.MinValue = 0;
			myChart.XAxisSettings.MaxValue = 100;

			myChart.ChartMargins = new Margins(85, 0, 0, 0);
			myChart.LabelFont = new Font(_defaultFontName, 12);
			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			int wBase = w * 2;
			int hBase = h * 2;
			myChart.Size = new Size(wBase, hBase);
			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;

		}
		/// <summary>
		/// Same layout as the capacity chart for the ten disks with the most free space. Here the
		/// first series holds free space, because SortDiskByFreeSpace puts avail in vals1, and the
		/// second series holds used space.
		/// </summary>
		private static System.Drawing.Image GetDriveFreeSpaceStackedBarChart(List<ReportSummary.myDisk> diskList, int w, int h, int YAxisLength)
		{
			string[] names = null; double[] vals1 = null; double[] vals2 = null;

			// sorting done so the most free space is at top
			SortDiskByFreeSpace(diskList, ref names, ref vals1, ref vals2, false);

			// Green comes first, matching the first series, which is free space here, and the "GB
			// Free" legend entry added first.
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { _customGreen, _customRed };

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BarType = BarType.ThinCone;
			myChart.BarSeriesLayout = MindFusion.Charting.BarSeriesLayout.Stacked;
			myChart.Horizontal = true;
			myChart.BackColor = System.Drawing.Color.White;
			myChart.ResizeType = ResizeType.ScaleUp;
			myChart.DistBtwBars = 15;
			myChart.BarWidth = 30;
			myChart.TitleText = IL8N.IL8NHelper._getstring(category, "S100", "Top 10 Drive Free Space");
			myChart.TitleFont = new Font(_defaultFontName, 24);

			List<List<int>> same = new List<List<int>>();
			List<string> labelsY = new List<string>();
			List<string> list = new List<string>();

			List<string> top = new List<string>();

			MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color c in colors)
				brushes.Add(new MindFusion.Drawing.SolidBrush(c));
			myChart.ChartBrushes = brushes;

			double max = 0;
			List<string> useTotalSizeForBarServeral = new List<string>();

			List<double> used = new List<double>();
			List<double> available = new List<double>();

			int count = diskList.Count;
			if (count > 10)
				count = 10;

			for (int i = 0; i < count; i++)
			{
				top.Add("  " + diskList[i].computer + " (" + diskList[i].drive + ")");
				string totalSizeForBarString = ((vals1[i] + vals2[i]).ToString());
				useTotalSizeForBarServeral.Insert(0, totalSizeForBarString);
				max = Math.Max(max, diskList[i].total);
				// Despite its name, the used list holds vals1, which is free space in this chart,
				// and available holds the used space.
				used.Add(vals1[i]);
				available.Add(vals2[i]);
			}

			top.Reverse();
			used.Reverse();
			available.Reverse();

			CultureInfo currCulture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

			StringBuilder sb = new StringBuilder();

			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(used[i] );
			}
			for (int i = 0; i < top.Count; i++)
			{
				if (i != 0)
					sb.Append(",");
				else
				{
					if (sb.Length > 0)
						sb.Append(";");
				}
				sb.Append(available[i] );
			}
			Thread.CurrentThread.CurrentCulture = currCulture;

			myChart.Data = new MindFusion.Charting.SeriesCollection(sb.ToString());
			list.Add(IL8N.IL8NHelper._getstring(category, "S96", "GB Free"));
			list.Add(IL8N.IL8NHelper._getstring(category, "S95", "GB Used"));
			myChart.LegendLabels = list;
			myChart.LegendFont = new Font(_defaultFontName, 14);
			myChart.LegendPosition = MindFusion.Charting.Position.Left;
			myChart.LegendAlignment = Alignment.Far;
			myChart.LegendBorder = Border.Solid;
			myChart.LegendColumns = 2;
			myChart.LegendBorder = Border.Solid;

			myChart.YAxisSettings.AxisLength = YAxisLength;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.YLabels = top;

			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 850;
			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.XAxisSettings.MinValue = 0;
			myChart.XAxisSettings.MaxValue = max;

			myChart.ChartMargins = new Margins(85, 0, 50, 0);
			myChart.LabelFont = new Font(_defaultFontName, 12);
			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			int wBase = w * 2;
			int hBase = h * 2;
			myChart.Size = new Size(wBase, hBase);
			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}
		/// <summary>
		/// Draws one horizontal bar per dictionary entry with its value as a top label and brushes
		/// cycling through a fixed sixteen-color list. It is rendered at twice w by h.
		/// </summary>
		public static System.Drawing.Image GetDiscoveredAssetsChart(Dictionary<string, int> items, int w, int h, string title)
		{
			Color[] officeColors = new Color[] { Color.Green, Color.Red, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen };
			List<Color> colors = new List<Color>(officeColors);

			int wBase = w * 2;
			int hBase = h * 2;

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BackColor = System.Drawing.Color.White;
			myChart.BarType = MindFusion.Charting.BarType.HorizCone;
			myChart.Horizontal = true;

			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 600;


			myChart.DistBtwBars = 5;

			myChart.YAxisSettings.DataFormat = DataFormat.Discrete;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.RotationAngle = 45;

			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;

			myChart.XAxisSettings.TitleLabelFont = new Font(_defaultFontName, 10);
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 10);
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 10);

			List<int> vh = new List<int>(); // All the numbers in order so the highest number ends up on the top
			List<string> yLabels = new List<string>();

			List<string> defines = new List<string>();
			int max = 0;

			// Labels, values and top-label strings are collected in the dictionary's enumeration
			// order and then reversed together, so they stay aligned index by index.
			foreach (string os in items.Keys)
			{
				int value = items[os];
				yLabels.Add(os);
				vh.Add(value);
				max = Math.Max(max, value);
				defines.Add(value.ToString());
			}
			// After the reversal, the first dictionary entry is the last bar in the data.
			defines.Reverse();
			yLabels.Reverse();
			vh.Reverse();

			MindFusion.Drawing.BrushCollection brushCollection2 = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
				brushCollection2.Add(new MindFusion.Drawing.SolidBrush(color));
			myChart.ChartBrushes = brushCollection2;

			myChart.Data = vh;
			myChart.YLabels = yLabels;
			// The discrete y axis spans 0 to the number of bars, one step per entry.
			myChart.YAxisSettings.MaxValue = vh.Count;
			myChart.YAxisSettings.MinValue = 0;
			myChart.Size = new Size(wBase, hBase);
             
			var obj = new System.Collections.ArrayList();
			foreach (string d in defines) obj.Add(" ");

			myChart.TopLabelType = LabelType.User;
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.LabelFont = new Font(_defaultFontName, 10);
			myChart.TopLabelOffset = 12;

			if (!string.IsNullOrEmpty(title))
			{
				myChart.TitleFont = new Font(_defaultFontName, 20);
				myChart.TitleText = title;
				myChart.TitleOffset = 20;
			}


			// The bitmap matches the doubled chart size set above, so the full control is
			// captured.
			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}

		/// <summary>
		/// Same bar layout as GetDiscoveredAssetsChart with a smaller title, using the three custom
		/// colors. It is called with the average, newest and oldest ages in months.
		/// </summary>
		public static System.Drawing.Image GetAgingChart(Dictionary<string, int> items, int w, int h, string title)
		{
			// After the reversal the data order is Oldest, Newest, Average, which lines up index
			// by index with the red, green and yellow brushes.
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { _customRed, _customGreen, _customYellow };

			int wBase = w * 2;
			int hBase = h * 2;

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BackColor = System.Drawing.Color.White;
			myChart.BarType = MindFusion.Charting.BarType.HorizCone;
			myChart.Horizontal = true;

			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 600;


			myChart.DistBtwBars = 5;

			myChart.YAxisSettings.DataFormat = DataFormat.Discrete;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.RotationAngle = 45;

			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;

			myChart.XAxisSettings.TitleLabelFont = new Font(_defaultFontName, 10);
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 10);
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 10);

			List<int> vh = new List<int>(); // All the numbers in order so the highest number ends up on the top
			List<string> yLabels = new List<string>();

			List<string> defines = new List<string>();
			int max = 0;

			foreach (string os in items.Keys)
			{
				int value = items[os];
				yLabels.Add(os);
				vh.Add(value);
				max = Math.Max(max, value);
				defines.Add(value.ToString());
			}
			defines.Reverse();
			yLabels.Reverse();
			vh.Reverse();

			MindFusion.Drawing.BrushCollection brushCollection2 = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
				brushCollection2.Add(new MindFusion.Drawing.SolidBrush(color));
			myChart.ChartBrushes = brushCollection2;

			myChart.Data = vh;
			myChart.YLabels = yLabels;
			myChart.YAxisSettings.MaxValue = vh.Count;
			myChart.YAxisSettings.MinValue = 0;
			myChart.Size = new Size(wBase, hBase);

			var obj = new System.Collections.ArrayList();
			foreach (string d in defines) obj.Add(" ");

			myChart.TopLabelType = LabelType.User;
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.LabelFont = new Font(_defaultFontName, 10);
			myChart.TopLabelOffset = 12;

			if (!string.IsNullOrEmpty(title))
			{
				myChart.TitleFont = new Font(_defaultFontName, 16);
				myChart.TitleText = title;
				myChart.TitleOffset = 20;
			}


			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}

		/// <summary>
		/// Same bar layout as GetAgingChart, used for the supported, extended-support and
		/// unsupported OS counts.
		/// </summary>
		public static System.Drawing.Image GetOperatingSystemSupportChart(Dictionary<string, int> items, int w, int h, string title)
		{
			// The input order is Supported, Extended Support, Unsupported; after the reversal
			// Unsupported comes first and lines up with red, Extended Support with yellow, and
			// Supported with green.
			List<System.Drawing.Color> colors = new List<System.Drawing.Color>() { _customRed, _customYellow, _customGreen };

			int wBase = w * 2;
			int hBase = h * 2;

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BackColor = System.Drawing.Color.White;
			myChart.BarType = MindFusion.Charting.BarType.HorizCone;
			myChart.Horizontal = true;

			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 600;


			myChart.DistBtwBars = 5;

			myChart.YAxisSettings.DataFormat = DataFormat.Discrete;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.RotationAngle = 45;

			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;

			myChart.XAxisSettings.TitleLabelFont = new Font(_defaultFontName, 10);
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 10);
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 10);

			List<int> vh = new List<int>(); // All the numbers in order so the highest number ends up on the top
			List<string> yLabels = new List<string>();

			List<string> defines = new List<string>();
			int max = 0;

			foreach (string os in items.Keys)
			{
				int value = items[os];
				yLabels.Add(os);
				vh.Add(value);
				max = Math.Max(max, value);
				defines.Add(value.ToString());
			}
			defines.Reverse();
			yLabels.Reverse();
			vh.Reverse();

			MindFusion.Drawing.BrushCollection brushCollection2 = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
				brushCollection2.Add(new MindFusion.Drawing.SolidBrush(color));
			myChart.ChartBrushes = brushCollection2;

			myChart.Data = vh;
			myChart.YLabels = yLabels;
			myChart.YAxisSettings.MaxValue = vh.Count;
			myChart.YAxisSettings.MinValue = 0;
			myChart.Size = new Size(wBase, hBase);

			var obj = new System.Collections.ArrayList();
			foreach (string d in defines) obj.Add(" ");

			myChart.TopLabelType = LabelType.User;
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.LabelFont = new Font(_defaultFontName, 10);
			myChart.TopLabelOffset = 12;

			if (!string.IsNullOrEmpty(title))
			{
				myChart.TitleFont = new Font(_defaultFontName, 16);
				myChart.TitleText = title;
				myChart.TitleOffset = 20;
			}


			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}
		/// <summary>
		/// Same bar layout as GetDiscoveredAssetsChart with larger fonts, used for the security
		/// group member counts built in AssetSummary, and with a subtitle under the title.
		/// </summary>
		public static System.Drawing.Image GetUserSecurityRoleDistributionChart(Dictionary<string, int> items, int w, int h, string title)
		{
			Color[] officeColors = new Color[] { Color.Green, Color.Red, Color.Purple, Color.LightSkyBlue, Color.OrangeRed, Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen };
			List<Color> colors = new List<Color>(officeColors);

			int wBase = w * 2;
			int hBase = h * 2;

			MindFusion.Charting.WinForms.BarChart myChart = new MindFusion.Charting.WinForms.BarChart();
			myChart.BackColor = System.Drawing.Color.White;
			myChart.BarType = MindFusion.Charting.BarType.HorizCone;
			myChart.Horizontal = true;

			myChart.XAxisSettings.DataFormat = DataFormat.Decimal;
			myChart.XAxisSettings.LabelType = AxisLabelType.VariableInterval;
			myChart.XAxisSettings.AxisLength = 600;


			myChart.DistBtwBars = 5;

			myChart.YAxisSettings.DataFormat = DataFormat.Discrete;
			myChart.YAxisSettings.LabelType = AxisLabelType.OuterLabels;
			myChart.YAxisSettings.RotationAngle = 45;

			myChart.BorderType = MindFusion.Charting.WinForms.BorderType.Simple;

			myChart.XAxisSettings.NumberFormat = NumberFormat.Decimal;

			myChart.XAxisSettings.TitleLabelFont = new Font(_defaultFontName, 14);
			myChart.XAxisSettings.LabelFont = new Font(_defaultFontName, 14);
			myChart.YAxisSettings.LabelFont = new Font(_defaultFontName, 14);

			List<int> vh = new List<int>(); // All the numbers in order so the highest number ends up on the top
			List<string> yLabels = new List<string>();

			List<string> defines = new List<string>();
			int max = 0;

			foreach (string os in items.Keys)
			{
				int value = items[os];
				yLabels.Add(os );
				vh.Add(value);
				max = Math.Max(max, value);
				defines.Add(value.ToString());
			}
			defines.Reverse();
			yLabels.Reverse();
			vh.Reverse();

			MindFusion.Drawing.BrushCollection brushCollection2 = new MindFusion.Drawing.BrushCollection();
			foreach (System.Drawing.Color color in colors)
				brushCollection2.Add(new MindFusion.Drawing.SolidBrush(color));
			myChart.ChartBrushes = brushCollection2;

			myChart.Data = vh;
			myChart.YLabels = yLabels;
			myChart.YAxisSettings.MaxValue = vh.Count;
			myChart.YAxisSettings.MinValue = 0;
			myChart.Size = new Size(wBase, hBase);
			
			var obj = new System.Collections.ArrayList();
			foreach (string d in defines) obj.Add(" ");

			myChart.TopLabelType = LabelType.User;
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.TopLabels.Add(defines);
			myChart.LabelFont = new Font(_defaultFontName, 14);
			myChart.TopLabelOffset = 12;

			if (!string.IsNullOrEmpty(title))
			{
				myChart.TitleFont = new Font(_defaultFontName, 20);
				myChart.TitleText = title;
				myChart.TitleOffset = 0;
				
				// The subtitle is set only together with a non-empty title; the title offset of 0
				// leaves room for the subtitle at 25.
				myChart.SubTitleFont = new Font(_defaultFontName, 16);
				myChart.SubTitleText = IL8N.IL8NHelper._getstring(category, "S101", "(Admin Groups + Top 5 Non-Admin Groups)");
				myChart.SubTitleOffset = 25;
			}


			Bitmap bitmap = new Bitmap(wBase, hBase);
			myChart.DrawToBitmap(bitmap, new Rectangle(0, 0, wBase, hBase));


			myChart.Dispose();

			return bitmap;
		}
		/// <summary>
		/// Assigns each OS name a color in the sorted key order from a fixed list of twenty colors,
		/// restarting at the first color after the twentieth name.
		/// </summary>
		public static void BuildOsColorMapping(SortedDictionary<string, int> osCounts)
		{
			int colorIdx = 0;
			List<System.Drawing.Color> officeColors = new List<System.Drawing.Color>() { Color.Red, Color.Green, Color.Purple , Color.LightSkyBlue,Color.OrangeRed,Color.DarkBlue, Color.Orange, Color.Crimson, Color.Chocolate, Color.Beige, Color.YellowGreen, Color.Violet, Color.Cyan, Color.IndianRed, Color.LemonChiffon, Color.LightSeaGreen, Color.AliceBlue, Color.Honeydew, Color.Violet, Color.Teal };

			// The map is rebuilt from scratch, so colors from a previous report or chart call
			// never carry over.
			osColors.Clear();
			foreach (string k in osCounts.Keys)
			{
				osColors.Add(k, officeColors[colorIdx++]);
				// Wraps the index: the 21st OS name gets the first color again, so names 1 and 21
				// share red.
				if (colorIdx >= officeColors.Count)
					colorIdx = 0;
			}
		}
	}
}
