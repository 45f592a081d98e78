/*
 * Builds a landscape Word security report card that grades each included computer, domain by
 * domain, in anti-virus, anti-spyware, local firewall, missing critical patches, insecure
 * listening ports, failed logins, optional network vulnerabilities, screen lock, system aging and
 * supported OS, plus an averaged overall grade. GenerateAssessmentDocument sets the thread
 * culture, then writes a cover, a table of contents, an about section, the report card and a
 * scoring rubric, and saves to the given stream. Exception-worksheet topics are read first into
 * flags on a shared variables object; those flags and ignored issue codes in the report parameters
 * force some grades to A and mark column headers. Every grade is recorded under a fixed key in a
 * per-computer dictionary that OverallGrade averages. The report-card pass also decides whether
 * the network vulnerabilities column exists, and the rubric, written afterwards, reads that
 * decision.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Ionic.Zip;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using static NetworkAssessment.Reports.Consolidated.ConsolidatedSecurityReportCardReport2;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Reports.Consolidated
{
	/// <summary>
	/// All members are static. Per-run state lives in the
	/// ConsolidatedSecurityReportCardReportVariables instance passed through the calls, apart from
	/// the static cellColorPalette field.
	/// </summary>
	public class ConsolidatedSecurityReportCardReport
	{
		/// <summary>
		/// Resource category passed with each string key to IL8NHelper._getstring.
		/// </summary>
		private const string category = "SecurityReportCard";
		/// <summary>
		/// Marks a category that could not be graded. OverallGrade and OverallGradeString skip it,
		/// CellColor shades it gray, and CreateScoreCell can show it as N/A.
		/// </summary>
		private const string NA_STRING = "-";
		/// <summary>
		/// Overwritten by CreateScoreCell and OverallGrade with the background and text colors of
		/// the cell being built; it is read right after being set and carries nothing from one cell
		/// to the next.
		/// </summary>
		private static List<Color> cellColorPalette = new List<Color>();
		/// <summary>
		/// Runs GenerateAssessmentDocument against an in-memory stream and returns its bytes. A new
		/// variables object per call keeps exception flags and the network-vulnerability column
		/// decision from one report out of the next. When generation throws before doc.Save, the
		/// error is only logged and the returned array is empty.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, OpenVas7Scan[] scans, AssessmentData data,
			SecurityAssessment securityData, Survey.Model.Survey exceptionSurvey, string[] savedServices,
			Issue.ReportParameterCollection reportParameterCollection, CustomReportTemplate passedCustomReportTemplate = null)
		{
			ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables = 
				new ConsolidatedSecurityReportCardReportVariables();
			consolidatedSecurityReportCardReportVariables.customReportTemplate = passedCustomReportTemplate;
			MemoryStream stream = new MemoryStream();				
			GenerateAssessmentDocument(theme, data, securityData, scans, exceptionSurvey, stream, savedServices, 
				reportParameterCollection, consolidatedSecurityReportCardReportVariables);
			return stream.ToArray();
		}
		/// <summary>
		/// Writes the whole document in a fixed order. ListOfAccoutException must run before
		/// ReportCard because the table headers and grades read its flags. ReportCard must run
		/// before ScoringRubric because it sets HasComputerNetworkVulnerabilitiesApplicable, which
		/// decides whether the rubric lists network vulnerabilities. Any exception is logged and
		/// swallowed, so the caller gets no error signal beyond an unsaved stream.
		/// </summary>
		public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data, SecurityAssessment securityData, OpenVas7Scan[] scans, Survey.Model.Survey exceptionSurvey, Stream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
		{
			// Set the culture for this thread:
			System.Globalization.CultureInfo originalCulture = Thread.CurrentThread.CurrentCulture;
			consolidatedSecurityReportCardReportVariables._reportStyle = data.reportStyle;
			try
			{
				// The thread culture affects formatting while the document is built and the
				// culture-sensitive name sort in SortComputerList. An empty culture falls back to
				// en-US.
				if (string.IsNullOrEmpty(data.culture))
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				else
					Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

				// Landscape layout and header padding are set before the page size and headers are
				// taken from this style.
				consolidatedSecurityReportCardReportVariables._reportStyle.IsLandscape = true;
				consolidatedSecurityReportCardReportVariables._reportStyle.HeaderPadding = 151;

				OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
				WordDocument doc = new WordDocument();
				PageMargins pageMargins = OfficeWordAPIUtil.Margins;
				Section bodySection = new Section();
				bodySection.PageMargins = pageMargins;
				bodySection.PageSize = consolidatedSecurityReportCardReportVariables._reportStyle.GetLandscapePageSize();
				doc.Body.Section = bodySection;
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				// appName is both the header title and the second line of the cover's report name.
				string appName = IL8NHelper._getstring(category, "S1", "Consolidated Security Report Card");
				consolidatedSecurityReportCardReportVariables._reportStyle.SetHeadersAndFooters(doc, appName, IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"));
				List<string> reportName = new List<string>()
					{
						IL8NHelper._getstring(category, "S3", "Security Assessment"), appName
					};
				consolidatedSecurityReportCardReportVariables._reportStyle.ReportName = reportName;
				consolidatedSecurityReportCardReportVariables._reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				// Without a worksheet every exception flag stays false, so only ignored issue
				// codes in reportParameterCollection can force grades.
				if (exceptionSurvey != null)
				{
					ListOfAccoutException(exceptionSurvey, consolidatedSecurityReportCardReportVariables);
				}
				// True when exactly one collectionDetails args row contains the nonpingable
				// switch. InsecureListeningPorts and the rubric both read this value.
				consolidatedSecurityReportCardReportVariables.isNonpingable = IsScanPingable(data);
				TableOfContent(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				// Bookmark names must match the ones TableOfContent links to: About, ReportCard
				// and Rubric.
				OfficeWordAPIUtil.AddBookmark("About", doc);
				AboutReport(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				OfficeWordAPIUtil.AddBookmark("ReportCard", doc);
				// The current UTC time is taken once here, so every computer's supported-OS grade
				// is judged against the same moment.
				ReportCard(doc, data, securityData, scans, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables, exceptionSurvey, DateTime.UtcNow);
				OfficeWordAPIUtil.AddPageBreak(doc);
				OfficeWordAPIUtil.AddBookmark("Rubric", doc);
				ScoringRubric(doc, consolidatedSecurityReportCardReportVariables, exceptionSurvey);

				OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
				doc.Save(outStream);
			}
			catch (Exception e)
			{
				ReportLogger.Log("Error generating document: " + e);
			}
			// Runs after the catch block, so the caller's culture comes back whether or not
			// generation threw.
			Thread.CurrentThread.CurrentCulture = originalCulture;
		}
		/// <summary>
		/// Lists the three sections as hyperlinks to the bookmarks added in
		/// GenerateAssessmentDocument, numbered 1 to 3 by the appendix counter. The section
		/// headings hard-code the same numbers, so adding or reordering a section means changing
		/// both places.
		/// </summary>
		public static void TableOfContent(WordDocument doc)
		{
			int appendix = 1;
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S48", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			//subheadings
			OfficeWordAPIUtil.AddHyperlinkToBookmark("About", IL8NHelper._getstring(category, "S49", "About the Report Card"), appendix.ToString() + " - ", doc);
			appendix++;
			OfficeWordAPIUtil.AddHyperlinkToBookmark("ReportCard", IL8NHelper._getstring(category, "S51", "Consolidated Security Report Card"), appendix.ToString() + " - ", doc);
			appendix++;
			OfficeWordAPIUtil.AddHyperlinkToBookmark("Rubric", IL8NHelper._getstring(category, "S50", "Scoring Rubric"), appendix.ToString() + " - ", doc);
			appendix++;
		}
		/// <summary>
		/// Writes section 1: a heading and one fixed explanatory paragraph from resource keys S66
		/// and S53.
		/// </summary>
		public static void AboutReport(WordDocument doc)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S66", "1 - About the Report Card"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S53", @"The Consolidated Security Report Card assesses individual computers at a high level based on various security criteria.  The report card should be viewed as a relative measure as to how well a computer complies with security best practices.  There may be specific reasons or compensating controls that may make it unnecessary to achieve an ""A"" in all categories to be considered secure."), HorizontalAlignmentType.Left);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
		}
		/// <summary>
		/// Builds a two-column table, 21% for the category and 79% for the grading lines, with one
		/// row per category in the same order as the report-card columns. Two rows depend on run
		/// state: the firewall row gains starred lines when the exception worksheet adjusts the
		/// firewall score, and the network vulnerabilities row appears only if ReportCard found
		/// that category applicable.
		/// </summary>
		public static void ScoringRubric(WordDocument doc, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Survey.Model.Survey exceptionSurvey)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S68", "3 - Scoring Rubric"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S52", "The following rubric is used to determine the grade/score achieved in each category."), HorizontalAlignmentType.Left);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			Table rubricTable = OfficeWordAPIUtil.BasicTable();
			int[] pctWidth = new int[] { 21, 79 };

			//Row 1
			string rubricCategoryString = IL8NHelper._getstring(category, "S5", "Anti-virus / Anti-spyware");
			List<string> grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S14","A - Anti-virus/Anti-spyware is installed and update to date"),
							IL8NHelper._getstring(category, "S15", "B - Anti-virus/Anti-spyware is installed but not up to date"),
							IL8NHelper._getstring(category, "S17", "F - Anti-virus/Anti-spyware is not installed or not enabled"),
							IL8NHelper._getstring(category, "S88","NOTE: If Windows Security Center cannot determine if your Anti-virus/Anti-spyware is up to date, it is counted as not up to date.")
						};
			Paragraph[] paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 2
			rubricCategoryString = IL8NHelper._getstring(category, "S6", "Local Firewall");

			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S18", "A - Local firewall is enabled"),
							IL8NHelper._getstring(category, "S20", "C - Local firewall is not enabled")
            };
			// Calling the adjustment with an empty score and an empty dictionary only probes the
			// worksheet: the result ends in '*' exactly when a LOCAL_FIREWALL_SCORE_ADJUSTMENT
			// response exists, and the dictionary is left alone because it has no key 3.
			Dictionary<int, string> reportCardScore = new Dictionary<int, string>();
			string originalGrading = AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, "", ref reportCardScore);
			if (originalGrading.Contains("*"))
			{
				// One line per possible letter, including '-', because the adjusted report-card
				// cell shows the worksheet response with '*' appended.
				string hyphenTranslatedException = IL8NHelper._getstring(category, "S89", "See Issue Exception Worksheet \"Local Firewall Score Adjustment\" Notes");
				grading.Add("A* - " + hyphenTranslatedException);
				grading.Add("B* - " + hyphenTranslatedException);
				grading.Add("C* - " + hyphenTranslatedException);
				grading.Add("F* - " + hyphenTranslatedException);
				grading.Add("-* - " + hyphenTranslatedException);
			}

			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 3
			rubricCategoryString = IL8NHelper._getstring(category, "S7", "Missing Critical Patches");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S21", "A - No missing critical patches"),
							IL8NHelper._getstring(category, "S22", "B - Fewer than 3 missing critical patches"),
							IL8NHelper._getstring(category, "S23", "C - Less than 5 missing critical patches"),
							IL8NHelper._getstring(category, "S24", "F - 5 or more missing critical patches") 
						};
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 4
			rubricCategoryString = IL8NHelper._getstring(category, "S8", "Insecure Listening Ports");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S25", "A - There are no insecure listening ports"),
							IL8NHelper._getstring(category, "S26", "C - One insecure listening port detected"),
							IL8NHelper._getstring(category, "S27", "F - More than one insecure listening port detected"),
						};
			// Added only when isNonpingable is set; unlike the other grading lines this text is
			// not passed through IL8NHelper.
			if (consolidatedSecurityReportCardReportVariables.isNonpingable)
			{
				grading.Add("\"-\" - System was not scanned for external listening ports (only ping-able devices were scanned)");
			}
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 5
			rubricCategoryString = IL8NHelper._getstring(category, "S9", "Failed Logins");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S28", "A - No failed interactive logins in the past 7 days"),
							IL8NHelper._getstring(category, "S29", "B - 7 or fewer failed interactive logins in the past 7 days"),
							IL8NHelper._getstring(category, "S30", "C - 14 or fewer failed interactive logins in the past 7 days"),
							IL8NHelper._getstring(category, "S31", "F - 15 or more failed interactive logins in the past 7 days")
						};
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");
			//Row 6
			if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
			{
				rubricCategoryString = IL8NHelper._getstring(category, "S10", "Network Vulnerabilities");
				grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S32", "A - No network vulnerabilities"),
							IL8NHelper._getstring(category, "S33", "B - Minor network vulnerabilities found (CVSS < 4.0)"),
							IL8NHelper._getstring(category, "S34", "C - Major network vulnerability found (CVSS >= 4.0)"),
							IL8NHelper._getstring(category, "S35", "F - Critical network vulnerability found (CVSS >= 7.0)")
						};
				paragraphArray = RubricCategory(rubricCategoryString, grading);
				OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");
			}
			//Row 7
			rubricCategoryString = IL8NHelper._getstring(category, "S11", "Screen Lock with Timeout");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S36", "A - Screen lock enabled with reasonable timeout (15 minutes)"),
							IL8NHelper._getstring(category, "S37", "B - Screen lock enabled with high timeout (30 minutes)"),
							IL8NHelper._getstring(category, "S38", "C - Screen lock enabled with unreasonable timeout (more than 30 minutes)"),
							IL8NHelper._getstring(category, "S39", "F - Screen lock not enabled")
						};
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 8
			rubricCategoryString = IL8NHelper._getstring(category, "S12", "System Aging");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S40", "A - All computers are less than 2 years old"),
							IL8NHelper._getstring(category, "S41", "B - Some computers between 3 and 4 years old"),
							IL8NHelper._getstring(category, "S42", "C - Some computers between 4 and 7 years old"),
							IL8NHelper._getstring(category, "S43", "F - Some computers over 8 years old")
						};
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			//Row 9
			rubricCategoryString = IL8NHelper._getstring(category, "S13", "Supported OS");
			grading = new List<string>()
						{
							IL8NHelper._getstring(category, "S44", "A - All computers have supported Operating Systems"),
							IL8NHelper._getstring(category, "S45", "B - Some Operating Systems are in extended supported"),
							IL8NHelper._getstring(category, "S46", "C - Some Operating Systems are within 1 year of end of life"),
							IL8NHelper._getstring(category, "S47", "F - Some unsupported Operating Systems")
						};
			paragraphArray = RubricCategory(rubricCategoryString, grading);
			OfficeWordAPIUtil.CreateRow(paragraphArray, pctWidth, rubricTable, "");

			OfficeWordAPIUtil.TableTextSize(rubricTable);
			doc.Body.Add(rubricTable);
		}
		/// <summary>
		/// Returns the two paragraphs of one rubric row: the category name, and a single paragraph
		/// holding every grading line. Lines are split by text-wrapping breaks rather than new
		/// paragraphs so they stay in one cell.
		/// </summary>
		public static Paragraph[] RubricCategory(string rubricCategoryString, List<string> grading)
		{
			Paragraph[] paragraphArray;
			paragraphArray = new Paragraph[2];
			Paragraph rubricCategory = OfficeWordAPIUtil.CreateParagraph(rubricCategoryString, HorizontalAlignmentType.Left, false, false, false);
			paragraphArray[0] = rubricCategory;

			Paragraph rubricGrading = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
			int counter = 0;
			foreach (string grade in grading)
			{
				counter++;
				Run rubricRun = OfficeWordAPIUtil.CreateRun(grade, false, false, false);
				rubricGrading.Add(rubricRun);

				// counter is already incremented, so this is true for every entry but the last;
				// four grading lines therefore get three breaks.
				if (counter <= grading.Count - 1)
				{
					Run run = new Run();
					run.AddBreak(BreakType.TextWrapping);
					rubricGrading.Add(run);
				}
			}
			paragraphArray[1] = rubricGrading;
			return paragraphArray;
		}
		/// <summary>
		/// Writes section 2: an introduction, then for each domain with at least one included
		/// computer a heading and a table with a colored header row and one row per computer,
		/// sorted by name. For each computer the category methods record grades in reportCardScore
		/// under keys 1 anti-virus, 2 anti-spyware, 3 firewall, 4 patches, 5 ports, 6 logins, 7
		/// network vulnerabilities, 8 screen lock, 9 system aging, plus supported OS through
		/// ConsolidatedSecurityReportCardReport2.SupportOS, and OverallGrade averages that
		/// dictionary.
		/// </summary>
		public static void ReportCard(WordDocument doc, AssessmentData data, SecurityAssessment securityData, OpenVas7Scan[] scans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection,
				ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Survey.Model.Survey exceptionSurvey, DateTime dateTimeUtcNow)
		{
			// Header row fill and text colors; the text color also serves as the border color of
			// every body cell.
			Color colorReportCardRowHeader = new Color(System.Drawing.Color.FromArgb(91, 155, 213));
			Color colorReportCardRowHeaderText = new Color(System.Drawing.Color.FromArgb(255, 255, 255));

			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S67", "2 - Consolidated Security Report Card"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S69", "Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below. The scores are represented as color-coded letter grades ('A' through 'F'). Where there is not enough information to determine a grade, a gray box with a dash '-' appears. The rubric at the end of this report lists the criteria used to determine the grade for each category."), HorizontalAlignmentType.Left);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S70", "* Note that because the overall grade is a composite of available grades, it may be skewed in cases where all security data could not be gathered."), HorizontalAlignmentType.Left);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			List<SqlDomain> domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputersSkipLocalDomainWorkgroupCheck(true);
			foreach (SqlDomain domain in domains)
			{
				Dictionary<string, int> computerSet = data.GetComputersWithAssetDetailData(domain.id);
				List<Computer> computers = new List<Computer>();
				// for each computer in computerSet, check to see if the computer is included
				// if it is not included, remove the computer
				List<string> removeComputerList = new List<string>();
				// Removal waits for the second loop because removing keys from a Dictionary while
				// enumerating it throws InvalidOperationException.
				foreach (string computerName in computerSet.Keys)
				{
					int computerId = computerSet[computerName];
					Computer comp = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
					if (!comp.Include(data.runDate))
					{
						removeComputerList.Add(computerName);
					}
				}
				// remove the computers that are not included that where added to the removeComputerList
				foreach (string computerName in removeComputerList)
				{
					computerSet.Remove(computerName);
				}
				// A domain whose computers were all excluded gets no heading and no table.
				if (computerSet.Count > 0)
				{
					OfficeWordAPIUtil.AddParagraphStyle(doc, domain.name, "Heading 3");
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
					Table rubricTable = OfficeWordAPIUtil.BasicTable();
					computers = SortComputerList(data, computerSet);
					Dictionary<Computer, NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesValuesDict = ConsolidatedSecurityReportCardReport2.GetComputerNetworkVulnerabilitiesValuesDict(computers, data, scans);
					// The flag is only ever raised, never cleared: once any domain has an
					// applicable computer, later domains get the network vulnerabilities column
					// while tables already written keep the narrower layout.
					if (!consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
					{
						consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable = ConsolidatedSecurityReportCardReport2.HasComputerNetworkVulnerabilitiesApplicable(computerNetworkVulnerabilitiesValuesDict);
					}

					Paragraph[] rubricParagraphArray = GetReportCardTableHeader(consolidatedSecurityReportCardReportVariables);
					// Header paragraph count and width array length must agree: 12 with the
					// network vulnerabilities column, 11 without.
					int[] pctWidth = GetPctWidth(consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
					Row reportCardRow = OfficeWordAPIUtil.CreateRowNoBorder(rubricParagraphArray, pctWidth, rubricTable);
					reportCardRow.Header = ExtendedBoolean.False;
					// The header row gets the blue fill with white text, centred alignment and
					// cell margins, in that order.
					reportCardRow = OfficeWordAPIUtil.SetCellShadeRow(reportCardRow, colorReportCardRowHeader, colorReportCardRowHeaderText);
					reportCardRow = OfficeWordAPIUtil.CreateRowWithAligment(reportCardRow, "center", "");

					reportCardRow = OfficeWordAPIUtil.RowAddMargin(reportCardRow);

					foreach (Computer computer in computers)
					{
						Row row = new Row();
						// ComputerName reads the table's current row count to pick the shading, so
						// it must run before this row is added to rubricTable.
						Cell cellComputerDescr = ComputerName(computer, rubricTable, consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
						cellComputerDescr = OfficeWordAPIUtil.AddBorderCell(cellComputerDescr, colorReportCardRowHeaderText);
						// A new dictionary per computer, because each category records its grade
						// with Dictionary.Add, which throws when the same key is added twice.
						Dictionary<int, string> reportCardScore = new Dictionary<int, string>();

						string antiVirus = Antivirus(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiVirus, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate, savedServices, reportParameterCollection);
						Cell cellAntiVirus = CreateScoreCell(antiVirus, pctWidth[0]);
						cellAntiVirus = OfficeWordAPIUtil.AddBorderCell(cellAntiVirus, colorReportCardRowHeaderText);
						string antiSpyware = Antispyware(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate, savedServices, reportParameterCollection);
						Cell cellAntiSpyware = CreateScoreCell(antiSpyware, pctWidth[1]);
						cellAntiSpyware = OfficeWordAPIUtil.AddBorderCell(cellAntiSpyware, colorReportCardRowHeaderText);
						string firewall = LocalFirewall(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFirewall, savedServices);
						// LocalFirewall must run first: the worksheet adjustment only replaces key
						// 3 when it already exists. The displayed value then carries '*' while the
						// stored value is the bare response used in the average.
						firewall = AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, firewall, ref reportCardScore);
						Cell cellFirewall = CreateScoreCell(firewall, pctWidth[2]);
						cellFirewall = OfficeWordAPIUtil.AddBorderCell(cellFirewall, colorReportCardRowHeaderText);
						string criticalPatches = MissingCriticalPatch(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches, consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches,
							reportParameterCollection);
						Cell cellCriticalPatches = CreateScoreCell(criticalPatches, pctWidth[3]);
						cellCriticalPatches = OfficeWordAPIUtil.AddBorderCell(cellCriticalPatches, colorReportCardRowHeaderText);
						string firewallLogs = InsecureListeningPorts(data, securityData, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionListeningPort, consolidatedSecurityReportCardReportVariables, reportParameterCollection);
						Cell cellFirewallLogs = CreateScoreCell(firewallLogs, pctWidth[4]);
						cellFirewallLogs = OfficeWordAPIUtil.AddBorderCell(cellFirewallLogs, colorReportCardRowHeaderText);
						string failedLogins = FailedLogins(data, computer, ref reportCardScore);
						Cell cellLogin = CreateScoreCell(failedLogins, pctWidth[5]);
						cellLogin = OfficeWordAPIUtil.AddBorderCell(cellLogin, colorReportCardRowHeaderText);

						// The network vulnerability grade was computed per computer up front;
						// OutputGrade is what the cell shows and LetterGrade is what is averaged.
						// It is recorded under key 7 even when the column is hidden, so it still
						// enters the overall grade unless it equals NA_STRING.
						string cvss = computerNetworkVulnerabilitiesValuesDict[computer].OutputGrade;
						reportCardScore.Add(7, computerNetworkVulnerabilitiesValuesDict[computer].LetterGrade);
						Cell cellCvssGrade = CreateScoreCell(cvss, pctWidth[6]);
						cellCvssGrade = OfficeWordAPIUtil.AddBorderCell(cellCvssGrade, colorReportCardRowHeaderText);

						string screenSaverTimeout = ScreenLockTimeout(securityData, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong, consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff,
							reportParameterCollection);
						Cell cellScreenSaver = CreateScoreCell(screenSaverTimeout, pctWidth[7]);
						cellScreenSaver = OfficeWordAPIUtil.AddBorderCell(cellScreenSaver, colorReportCardRowHeaderText);
						string systemAge = SystemAging(data, computer, ref reportCardScore);
						Cell cellSystemAge = CreateScoreCell(systemAge, pctWidth[8]);
						cellSystemAge = OfficeWordAPIUtil.AddBorderCell(cellSystemAge, colorReportCardRowHeaderText);					
						string supportedOS = ConsolidatedSecurityReportCardReport2.SupportOS(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionOS, reportParameterCollection, dateTimeUtcNow);
						Cell cellSupportedOS = CreateScoreCell(supportedOS, pctWidth[9]);
						cellSupportedOS = OfficeWordAPIUtil.AddBorderCell(cellSupportedOS, colorReportCardRowHeaderText);

						// Built after every category has added its key, so the average covers all
						// grades of this computer.
						Cell cellOverallGrade = OverallGrade(reportCardScore, consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
						cellOverallGrade = OfficeWordAPIUtil.AddBorderCell(cellOverallGrade, colorReportCardRowHeaderText);

						// Cell order must match GetReportCardTableHeader: name, overall grade,
						// then the categories, with the network vulnerabilities cell only when the
						// flag is set.
						row.Add(cellComputerDescr);
						row.Add(cellOverallGrade);
						row.Add(cellAntiVirus);
						row.Add(cellAntiSpyware);
						row.Add(cellFirewall);
						row.Add(cellCriticalPatches);
						row.Add(cellFirewallLogs);
						row.Add(cellLogin);
						if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
						{
							row.Add(cellCvssGrade);
						}
						row.Add(cellScreenSaver);
						row.Add(cellSystemAge);
						row.Add(cellSupportedOS);
						rubricTable.Add(row);
					}
					doc.Body.Add(rubricTable);
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
			}
			// Added once after all domain tables and built from the same variables object, so it
			// sees the final flag values.
			doc.Body.Add(ConsolidatedSecurityReportCardReport2.FootNote(consolidatedSecurityReportCardReportVariables));
		}
		/// <summary>
		/// Column titles in report-card order. A title gets the superscript marker from
		/// TableHeaderException when any of its worksheet exception flags is set; failed logins,
		/// network vulnerabilities and system aging have no flags and use plain titles. Returns 11
		/// or 12 paragraphs, matching GetPctWidth.
		/// </summary>
		public static Paragraph[] GetReportCardTableHeader(ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
		{
			List<Paragraph> paragraphArray = new List<Paragraph>();
			Paragraph scorecardReportComputerTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "Computer"), HorizontalAlignmentType.Left, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportComputerTitle);
			Paragraph scorecardReportOverallTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "Overall Grade"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportOverallTitle);
			Paragraph scorecardReportAVTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionAntiVirus || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate)
				scorecardReportAVTitle = TableHeaderException(IL8NHelper._getstring(category, "S56", "Anti-virus"));
			else
				scorecardReportAVTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "Anti-virus"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportAVTitle);
			Paragraph scorecardReportATitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate)
				scorecardReportATitle = TableHeaderException(IL8NHelper._getstring(category, "S65", "Anti-spyware"));
			else
				scorecardReportATitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "Anti-spyware"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportATitle);
			Paragraph scorecardReportFWTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionFirewall)
				scorecardReportFWTitle = TableHeaderException(IL8NHelper._getstring(category, "S57", "Local Firewall"));
			else
				scorecardReportFWTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "Local Firewall"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportFWTitle);
			Paragraph scorecardReportMCPTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches)
				scorecardReportMCPTitle = TableHeaderException(IL8NHelper._getstring(category, "S58", "Missing Critical Patches"));
			else
				scorecardReportMCPTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Missing Critical Patches"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportMCPTitle);
			Paragraph scorecardReportILPTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionListeningPort)
				scorecardReportILPTitle = TableHeaderException(IL8NHelper._getstring(category, "S59", "Insecure Listening Ports"));
			else
				scorecardReportILPTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Insecure Listening Ports"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportILPTitle);
			Paragraph scorecardReportFLTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "Failed Logins"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportFLTitle);
			if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
			{
				Paragraph scorecardReportNVTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "Network Vulnerabilities"), HorizontalAlignmentType.Center, false, false, false, "", 16);
				paragraphArray.Add(scorecardReportNVTitle);
			}
			Paragraph scorecardReportSLTimeoutTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong || consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff)
				scorecardReportSLTimeoutTitle = TableHeaderException(IL8NHelper._getstring(category, "S62", "Screen Lock with Timeout"));
			else
				scorecardReportSLTimeoutTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "Screen Lock with Timeout"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportSLTimeoutTitle);
			Paragraph scorecardReportSATitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S63", "System Aging"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportSATitle);
			Paragraph scorecardReportSOSTitle;
			if (consolidatedSecurityReportCardReportVariables.exceptionOS)
				scorecardReportSOSTitle = TableHeaderException(IL8NHelper._getstring(category, "S64", "Supported OS"));
			else
				scorecardReportSOSTitle = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S64", "Supported OS"), HorizontalAlignmentType.Center, false, false, false, "", 16);
			paragraphArray.Add(scorecardReportSOSTitle);

			return paragraphArray.ToArray();
		}
		/// <summary>
		/// Column widths in percent, one per header column; each array adds up to 100. With the
		/// network vulnerabilities column there are 12 entries, index 8 being that column; without
		/// it there are 11.
		/// </summary>
		public static int[] GetPctWidth(bool hasComputerNetworkVulnerabilitiesApplicable)
		{
			int[] pctWidth;

			if (hasComputerNetworkVulnerabilitiesApplicable)
			{
				int[] pct = new int[] { 14, 8, 6, 7, 7, 7, 7, 7, 10, 7, 9, 11 };
				pctWidth = pct; 
			}
			else
			{
				int[] pct = new int[] { 15, 9, 7, 8, 8, 8, 8, 8, 8, 10, 11 };
				pctWidth = pct;
			}

			return pctWidth;
		}
		/// <summary>
		/// Searches the 'Security Assessment' category for a non-empty response to topic
		/// LOCAL_FIREWALL_SCORE_ADJUSTMENT; the first such topic wins. When found, an existing key
		/// 3 grade is replaced with the raw response and the response plus '*' is returned, e.g.
		/// response 'B' turns a computed 'C' into 'B*' on screen and 'B' in the average. A null
		/// survey or no response returns originalScore unchanged.
		/// </summary>
		public static string AdjustLocalFirewallWithIssueExceptionWorksheet(Survey.Model.Survey exceptionSurvey, string originalScore, ref Dictionary<int, string> reportCardScore)
		{
			if (exceptionSurvey != null)
			{
				foreach (Category cat in exceptionSurvey.Categories)
				{
					if (cat.Name.Equals("Security Assessment"))
					{
						foreach (Topic topic in cat.Topics)
						{
							if (topic.Id.Equals("LOCAL_FIREWALL_SCORE_ADJUSTMENT"))
							{
								if (!string.IsNullOrEmpty(topic.Response))
								{
									if (reportCardScore.ContainsKey(3))
									{
										reportCardScore[3] = topic.Response;
									}
									return topic.Response + "*";
								}
							}
						}
					}
				}
			}
			return originalScore;
		}
		/// <summary>
		/// Loads base details for each id and orders them by Name with the default string comparer,
		/// which compares using the thread culture set in GenerateAssessmentDocument.
		/// </summary>
		public static List<Computer> SortComputerList(AssessmentData data, Dictionary<string, int> unsortList)
		{
			List<Computer> computers = new List<Computer>();
			int computerId;
			foreach (string compName in unsortList.Keys)
			{
				computerId = unsortList[compName];
				computers.Add(data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base));
			}
			computers = computers.OrderBy(x => x.Name).ToList();
			return computers;
		}
		/// <summary>
		/// Builds the first cell of a row: the computer name, a line break, then its IPv4 addresses
		/// in parentheses when any exist. Shading alternates between two blues by row position.
		/// </summary>
		public static Cell ComputerName(Computer computer, Table rubricTable, bool hasComputerNetworkVulnerabilitiesApplicable)
		{
			Cell rubricCell = new Cell();
			Color cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
			Color cellColor = new Color();

			Paragraph rubricParagraph = OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false, "", 14);
			Run newLine = new Run();
			newLine.AddBreak(BreakType.TextWrapping);
			rubricParagraph.Add(newLine);
			string ipAddress = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
			if (!string.IsNullOrWhiteSpace(ipAddress))
			{
				rubricParagraph.Add(OfficeWordAPIUtil.CreateRun("(" + ipAddress + ")", false, false, false, 14));
			}
			int[] pctWidth = GetPctWidth(hasComputerNetworkVulnerabilitiesApplicable);
			// With only the header present the count is 0, so the first computer gets the darker
			// blue, the second the lighter one, and so on.
			int count = rubricTable.Content.Count - 1;//minus one cause the header is already been added
			if ((count % 2) == 0)
			{
				cellColor = new Color(System.Drawing.Color.FromArgb(189, 214, 238));
				rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, pctWidth[0], "center", cellTextColor, cellColor);
				return rubricCell;
			}
			cellColor = new Color(System.Drawing.Color.FromArgb(222, 234, 246));
			rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, pctWidth[0], "center", cellTextColor, cellColor);
			return rubricCell;
		}
		/// <summary>
		/// Sets exception flags from the worksheet by matching lower-cased topic names against
		/// fixed phrases, counting a topic only when its response is not the empty string. The
		/// else-if chain lets one topic set at most one flag, the first phrase it contains. Flags
		/// are only ever set to true and apply to every computer in the report.
		/// </summary>
		public static void ListOfAccoutException(Survey.Model.Survey exceptionSurvey, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
		{
			foreach (Category cat in exceptionSurvey.Categories)
			{
				foreach (Topic topic in cat.Topics)
				{
					string name = topic.Name.ToLower();
					if (name.Contains("anti virus not installed") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiVirus = true;
					else if (name.Contains("anti virus not enabled") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled = true;
					else if (name.Contains("anti virus not up to date") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate = true;
					else if (name.Contains("anti spyware not installed") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware = true;
					else if (name.Contains("anti spyware not enabled") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled = true;
					else if (name.Contains("anti spyware not up to date") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate = true;
					else if (name.Contains("few security patches") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches = true;
					else if (name.Contains("lots of security patches") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches = true;
					else if (name.Contains("insecure listening ports") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionListeningPort = true;
					else if (name.Contains("not secured by firewall") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionFirewall = true;
					else if (name.Contains("unsupported os") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionOS = true;
					else if (name.Contains("screen lockout turned off") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff = true;
					else if (name.Contains("screen lockout too long") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong = true;
					else if (name.Contains("account lockout disabled") && topic.Response != "")
						consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff = true;
				}
			}
		}
		/// <summary>
		/// Grades anti-virus under key 1. A worksheet or ignored-issue exception for 'not
		/// installed' returns A at once, before the WMI check. Otherwise a product counts as
		/// enabled when IsEnabled is exactly 'True' or the not-enabled exception applies, and as
		/// current under the same rule for UpToDate; the loop stops at the first enabled and
		/// current product. Example: one enabled product not up to date, no exceptions, a desktop
		/// OS, gives B.
		/// </summary>
		public static string Antivirus(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionAntiVirus, bool exceptionAntiVirusNotEnabled, bool exceptionAntiVirusNotUpToDate, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
		{
			bool antiVirus = false;
			bool antiVirusUpdate = false;
			List<SecurityCenter> antiVirusLIST = new List<SecurityCenter>();
			List<SecurityCenter> antiSpyLIST = new List<SecurityCenter>();
			List<SecurityCenter> fwLIST = new List<SecurityCenter>();
			List<SecurityCenter> seLIST = new List<SecurityCenter>();
			// Only the anti-virus list is used here; all four lists are filled because the call
			// takes them together.
			data.GetEndpointSoftware(computer.Id, ref antiVirusLIST, ref antiSpyLIST, ref fwLIST, ref seLIST, savedServices); 
			if (exceptionAntiVirus || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId( Issue.NetworkIssueType.AntiVirusNotInstalled)))
			{
				reportCardScore.Add(1, "A");
				return "A";
			}
			foreach (SecurityCenter st in antiVirusLIST)
			{
				if (st.IsEnabled == "True" | exceptionAntiVirusNotEnabled 
					|| Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.AntiVirusNotEnabled)))
				{
					antiVirus = true;
					if (st.UpToDate == "True" | exceptionAntiVirusNotUpToDate || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.AntiVirusNotUpToDate)))
					{
						antiVirusUpdate = true;
						break;
					}
				}	
			}
			// An OS name containing both 'win' and 'server', in any case, counts as current, so
			// such a computer with an enabled product gets A instead of B; with no enabled product
			// it still gets F.
			string osToLower = computer.osBestValue.ToLower();
			if (osToLower.Contains("win") && osToLower.Contains("server")) {
				antiVirusUpdate = true;
			}
			string avGrade = SetAntivirusGrade(antiVirus, antiVirusUpdate);
			// When WMI did not work the grade becomes '-' whatever the product data said.
			if (!computer.WmiWorks)
			{
				avGrade = NA_STRING;
			}
			reportCardScore.Add(1, avGrade);
			return avGrade;
		}
		/// <summary>
		/// F when nothing is enabled, B when enabled but not current, A when both.
		/// </summary>
		public static string SetAntivirusGrade(bool antiVirus, bool antiVirusUpdate)
		{
			string avGrade = "A";
			
			if (!antiVirus) { avGrade = "F"; }
			else if (antiVirus)
			{
				if (!antiVirusUpdate)
				{
					avGrade = "B";
				}
			}
			return avGrade;
		}
		/// <summary>
		/// Applies the same rules as Antivirus to the anti-spyware list and the spyware exceptions,
		/// recording the grade under key 2.
		/// </summary>
		public static string Antispyware(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionAntiSpyware, bool exceptionAntiSpywareNotEnabled, bool exceptionAntiSpywareNotUpToDate, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
		{
			bool antiSpyware = false;
			bool antiSpywareUpdate = false;
			List<SecurityCenter> antiVirusLIST = new List<SecurityCenter>();
			List<SecurityCenter> antiSpyLIST = new List<SecurityCenter>();
			List<SecurityCenter> fwLIST = new List<SecurityCenter>();
			List<SecurityCenter> seLIST = new List<SecurityCenter>();
			data.GetEndpointSoftware(computer.Id, ref antiVirusLIST, ref antiSpyLIST, ref fwLIST, ref seLIST, savedServices);
			if (exceptionAntiSpyware || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.AntiSpywareNotInstalled)))
			{
				reportCardScore.Add(2, "A");
				return "A";
			}
			foreach (SecurityCenter st in antiSpyLIST)
			{
				if (st.IsEnabled == "True" | exceptionAntiSpywareNotEnabled 
					|| Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.AntiSpywareNotEnabled)))
				{
					antiSpyware = true;
					if (st.UpToDate == "True" | exceptionAntiSpywareNotUpToDate || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.AntiSpywareNotUpToDate)))
					{
						antiSpywareUpdate = true;
						break;
					}
				}
			}
			string osToLower = computer.osBestValue.ToLower();
			if (osToLower.Contains("win") && osToLower.Contains("server")) {
				antiSpywareUpdate = true;
			}
			string aspyGrade = SetAntispywareGrade(antiSpyware, antiSpywareUpdate);
			if (!computer.WmiWorks)
			{
				aspyGrade = NA_STRING;
			}
			reportCardScore.Add(2, aspyGrade);
			return aspyGrade;
		}
		/// <summary>
		/// Same mapping as SetAntivirusGrade: F, B or A.
		/// </summary>
		public static string SetAntispywareGrade(bool antiSpyware, bool antiSpywareUpdate)
		{
			string aspyGrade = "A";
			if (!antiSpyware)
			{
				aspyGrade = "F";
			}
			else if (antiSpyware)
			{
				if (!antiSpywareUpdate)
				{
					aspyGrade = "B";
				}
			}
			return aspyGrade;
		}
		/// <summary>
		/// Grades the local firewall under key 3. The worksheet exception returns A first; with no
		/// Windows firewall data the grade is '-'. Otherwise the grade starts at C and becomes A
		/// when any firewall entry from the 'sc' or 'sv' source reports enabled, compared
		/// case-insensitively; entries from other sources are ignored. As in Antivirus, a computer
		/// whose WMI did not work ends with '-'.
		/// </summary>
		public static string LocalFirewall(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionFirewall, string[] savedServices)
		{
			bool executable = false;
			bool domain = false;
			bool fwEnabled = false;
			WindowsFirewall fwData = data.GetWindowsFirewall(computer.Id);
			if (exceptionFirewall)
			{
				reportCardScore.Add(3, "A");
				return "A";
			}
			if (fwData == null)//not WMIable or RPCable
			{
				reportCardScore.Add(3, NA_STRING);
				return NA_STRING;
			}
			string firewall = "C";
			List<SecurityCenter> antiVirusLIST = new List<SecurityCenter>();
			List<SecurityCenter> antiSpyLIST = new List<SecurityCenter>();
			List<SecurityCenter> fwLIST = new List<SecurityCenter>();
			List<SecurityCenter> seLIST = new List<SecurityCenter>();
			data.GetEndpointSoftware(computer.Id, ref antiVirusLIST, ref antiSpyLIST, ref fwLIST, ref seLIST, savedServices);
			foreach (SecurityCenter fw in fwLIST)
			{
				if (fw.from == "sc" || fw.from == "sv") //wmi or from security center, not registry
				{
					if (fw.IsEnabled.ToLower() == "true")
					{
						firewall = "A";
						break;
					}
				}
			}
			if (!computer.WmiWorks)
			{
				firewall = NA_STRING;
			}
			reportCardScore.Add(3, firewall);
			return firewall;
		}
		/// <summary>
		/// Counts missing critical patches from two sources and grades them under key 4. Each MBSA
		/// issue whose Score contains '(critical)' adds 1; each Windows Update summary issue with
		/// '(critical)' adds the leading number of its Result, or 1 when none can be read. Example:
		/// one critical MBSA issue and a summary Result starting with '3' give 4, graded C.
		/// </summary>
		public static string MissingCriticalPatch(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionFewSecurityPatches, bool exceptionLotsSecurityPatches, Issue.ReportParameterCollection reportParameterCollection)
		{
			// The two sources are read independently; either may be null, and both null sends the
			// grade to the history check below.
			Msba mbsa = data.GetMbsaUpdatesOutputForComputer(computer);
			Msba summaryOfPatches = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
			int missingPatch = 0;
			if (mbsa != null)
			{
				foreach (MbsaIssue score in mbsa.IssueList)
				{
					if (score.Score.Contains("(critical)"))
					{
						missingPatch++;
					}
				}
			}
			if (summaryOfPatches != null)
			{
				foreach (MbsaIssue score in summaryOfPatches.IssueList)
				{
					try
					{
						if (score.Score.Contains("(critical)"))
						{
							int count = 1;
							try
							{
								// Captures the digits before the first non-digit. A Result that
								// starts with a letter leaves the group empty, int.Parse throws,
								// and the inner catch keeps count at 1.
								Match ma = Regex.Match(score.Result, @"([0-9]*)[^0-9].*");
								if (ma.Success)
									count = int.Parse(ma.Groups[1].Value);
							}
							catch (Exception) { }
							missingPatch +=  count;
						}
					}
					catch (Exception e)
					{
						ReportLogger.Log("Non-critical error:");
						ReportLogger.Log(e);
					}
				}	
			}
			// '&' binds tighter than '||', so this reads (1 to 3 missing AND the few-patches flag)
			// OR the FewSecurityPatches issue ignored; an ignored issue code gives A whatever the
			// count.
			if ((missingPatch > 0 && missingPatch <= 3) & exceptionFewSecurityPatches 
				|| Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.FewSecurityPatches))) 
			{
				reportCardScore.Add(4, "A");
				return "A";
			}
			else if (missingPatch > 3 & exceptionLotsSecurityPatches 
				|| Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.LotsSecurityPatches))) 
			{
				reportCardScore.Add(4, "A");
				return "A";
			}
			else if (mbsa == null && summaryOfPatches == null)
			{
				// With neither patch source, any Windows Update history or installed-update data
				// counts as A; without it there is nothing to grade and '-' is recorded.
				if (data.ComputerHasWindowsUpdatesHistoryOrInstalledData(computer.Id))
				{
					reportCardScore.Add(4, "A");
					return "A";
				}
				reportCardScore.Add(4, NA_STRING);
				return NA_STRING;
			}
			string mbsaGrade = SetMissingCriticalPatchGrade(missingPatch);
			reportCardScore.Add(4, mbsaGrade);
			return mbsaGrade;
		}
		/// <summary>
		/// 0 gives A, 1–2 give B, 3–4 give C, 5 or more give F; a negative count falls through to
		/// A.
		/// </summary>
		public static string SetMissingCriticalPatchGrade(int missingPatch)
		{
			string mbsaGrade = "A";
			if (missingPatch > 4)
			{
				mbsaGrade = "F";
			}
			else if (missingPatch <= 4 & missingPatch >= 3)
			{
				mbsaGrade = "C";
			}
			else if (missingPatch <= 2 & missingPatch >= 1)
			{
				mbsaGrade = "B";
			}
			return mbsaGrade;
		}
		/// <summary>
		/// Grades insecure listening ports under key 5. The worksheet flag or an ignored
		/// InsecureListeningPorts issue gives A. With no port data in the scan record and no
		/// security-assessment entry for the computer, the grade is '-' unless isNonpingable is
		/// set, in which case it is A. Otherwise CountOpenPorts counts matches against the fixed
		/// port list and the count is graded.
		/// </summary>
		public static string InsecureListeningPorts(AssessmentData data, SecurityAssessment securityData, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionListeningPort, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Issue.ReportParameterCollection reportParameterCollection)
		{
			SqlScanRecord scanRecord = data.GetScanRecordForComputerId(computer.Id.ToString());
			// Matched by exact name; when names repeat the first entry is used.
			ComputerSecurityAssessment computerSecurityAssessment = securityData.ComputerList.FirstOrDefault(sd => sd.computerName == computer.Name);
			int insecureLists = 0;
			
			
			if (exceptionListeningPort || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetNetworkIssueCodeId(Issue.NetworkIssueType.InsecureListeningPorts)))
			{
				reportCardScore.Add(5, "A");
				return "A";
			}
			else if ((scanRecord == null || scanRecord.listeningPorts == null) && computerSecurityAssessment == null)
			{
				if (!consolidatedSecurityReportCardReportVariables.isNonpingable)
				{
					reportCardScore.Add(5, NA_STRING);
					return NA_STRING;
				}
				else
				{
					reportCardScore.Add(5, "A");
					return "A";
				}
			}
			else
			{
				// A count of one of these ports gives C, two or more give F.
				List<int> unsecurePortNumberList = new List<int> { 21, 23, 5900, 3870 };
				insecureLists = ConsolidatedSecurityReportCardReport2.CountOpenPorts(scanRecord, computerSecurityAssessment, unsecurePortNumberList);
			}
			string pingSweepGrade = SetInsecureListeningPortsGrade(insecureLists);
			reportCardScore.Add(5, pingSweepGrade);
			return pingSweepGrade;
		}
		/// <summary>
		/// 0 gives A, 1 gives C, more than 1 gives F; a negative count gives A.
		/// </summary>
		public static string SetInsecureListeningPortsGrade(int openPortsCount)
		{
			string pingSweepGrade = "A";
			if (openPortsCount > 1)
			{
				pingSweepGrade = "F";
			}
			else if (openPortsCount == 1)
			{
				pingSweepGrade = "C";
			}

			return pingSweepGrade;
		}
		/// <summary>
		/// Grades failed logins under key 6 from the sum of countLastWeek over the computer's logon
		/// events, e.g. events with 3 and 6 give 9, graded C. A null list means no data and gives
		/// '-'; an empty list sums to 0 and gives A.
		/// </summary>
		public static string FailedLogins(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore)
		{
			int totalInteractiveLogins = 0;
			List<LogonEvent> logonEvents = new List<LogonEvent>();
			// we don't need the failed user list for the report.
			List<LogonEvent> failedUsers = new List<LogonEvent>();
			List<LogonEvent> failedLoginWarning = new List<LogonEvent>();
			bool failedLoginCollData = false;

			data.GetLogonEventsForComputer(false, computer.Id, true,
				ref logonEvents, ref failedUsers, ref failedLoginWarning, ref failedLoginCollData);

			if (logonEvents == null)
			{
				reportCardScore.Add(6, NA_STRING);
				return NA_STRING;
			}

			foreach (LogonEvent logon in logonEvents)
			{
				totalInteractiveLogins += logon.countLastWeek;
			}

			string failedLoginGrade = SetFailedLoginsGrade(totalInteractiveLogins);

			reportCardScore.Add(6, failedLoginGrade);
			return failedLoginGrade;
		}
		/// <summary>
		/// Tested in order: 15 or more gives F, 8–14 gives C, 1–7 gives B, 0 or less gives A.
		/// </summary>
		public static string SetFailedLoginsGrade(int totalInteractiveLogins)
		{
			string failedLoginGrade = "A";
			if (totalInteractiveLogins >= 15)
			{
				failedLoginGrade = "F";
			}
			else if (totalInteractiveLogins <= 14 && totalInteractiveLogins >= 8)
			{
				failedLoginGrade = "C";
			}
			else if (totalInteractiveLogins <= 7 && totalInteractiveLogins >= 1)
			{
				failedLoginGrade = "B";
			}
			return failedLoginGrade;
		}
		/// <summary>
		/// Finds the highest cvssHighest among scans whose ip equals one of the computer's IPv4
		/// addresses and records the grade under key 7. No matching scan gives '-'; a matching
		/// scan, even with CVSS 0, is graded, so 0 gives A.
		/// </summary>
		public static string NetworkVulnerabilities(AssessmentData data, Computer computer, OpenVas7Scan[] scans, ref Dictionary<int, string> reportCardScore)
		{
			// Comma-separated IPv4 list; each piece is compared with the scan ip as an exact
			// string.
			string[] computerIPs = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses).Split(',');
			double highestCVSS = 0.0;
			bool isVulnerabilityScanned = false;
			foreach (OpenVas7Scan scan in scans)
			{
				string scanIp = scan.ip;
				foreach (string IP in computerIPs)
				{
					if (scanIp == IP)
					{
						isVulnerabilityScanned = true;
						if (scan.cvssHighest > highestCVSS)
						{
							highestCVSS = scan.cvssHighest;
						}
					}
				}
			}
			if (!isVulnerabilityScanned)
			{
				if (highestCVSS == 0.0) {
					reportCardScore.Add(7, NA_STRING);
					return NA_STRING;
				}
			}
			string networkVulGrade = SetNetworkVulnerabilitiesGrade(highestCVSS);
			reportCardScore.Add(7, networkVulGrade);
			return networkVulGrade;
		}
		/// <summary>
		/// Tested in order: 7 or more gives F, 3.9 to 6.9 gives C, 1 to 4 gives B, anything else A.
		/// Examples: 5.0 gives C, 2.5 gives B, 0.5 gives A, and 3.95 gives C because that test
		/// comes before the B test.
		/// </summary>
		public static string SetNetworkVulnerabilitiesGrade(double CVSS)
		{
			string networkVulGrade = "A";
			if (CVSS >= 7)
			{
				networkVulGrade = "F";
			}
			else if (CVSS >= 3.9 && CVSS <= 6.9)
			{
				networkVulGrade = "C";
			}
			else if (CVSS >= 1 && CVSS <= 4)
			{
				networkVulGrade = "B";
			}
			return networkVulGrade;
		}
		/// <summary>
		/// Grades screen lock under key 8 for the first securityData entry whose computerName
		/// equals the computer's Name; with no entry the grade is '-'. Each flag parameter is
		/// combined with the matching ignored security issue code. A screen-lockout-off or
		/// account-lockout-off exception gives A outright; the too-long exception gives A only when
		/// the screen saver is secure and its timeout is over 900. Otherwise
		/// SetScreenLockTimeoutGrade decides.
		/// </summary>
		public static string ScreenLockTimeout(SecurityAssessment securityData, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionScreenLockoutOff, bool exceptionAccountLockoutOff, bool exceptionScreenLockoutTooLong, Issue.ReportParameterCollection reportParameterCollection)
		{
			bool isExceptionScreenLockoutOff = exceptionScreenLockoutOff || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.ScreenLockoutTurnedOff));
			bool isExceptionAccountLockoutOff = exceptionAccountLockoutOff || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.AccountLockoutDisabled));
			bool isExceptionScreenLockoutTooLong = exceptionScreenLockoutTooLong || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.ScreenLockoutTooLong));

			foreach (ComputerSecurityAssessment security in securityData.ComputerList)
			{
				if (security.computerName == computer.Name)
				{
					if (isExceptionScreenLockoutOff || isExceptionAccountLockoutOff)
					{
						reportCardScore.Add(8, "A");
						return "A";
					}
					else if ((security.isScreenSaverSecure && security.screenSaverTimeout > 900) & isExceptionScreenLockoutTooLong)
					{
						reportCardScore.Add(8, "A");
						return "A";
					}
					string screenLockGrade = SetScreenLockTimeoutGrade(security);
					reportCardScore.Add(8, screenLockGrade);
					return screenLockGrade;
				}
			}
			reportCardScore.Add(8, NA_STRING);
			return NA_STRING;
		}
		/// <summary>
		/// Not secure gives F; secure with a timeout over 1800 gives C, 901 to 1800 gives B, 900 or
		/// less gives A. Example: secure with 1200 gives B.
		/// </summary>
		public static string SetScreenLockTimeoutGrade(ComputerSecurityAssessment securityComputers)
		{
			string screenLockGrade = "A";
			if (!securityComputers.isScreenSaverSecure)
			{
				screenLockGrade = "F";
			}
			else if (securityComputers.isScreenSaverSecure && securityComputers.screenSaverTimeout > 1800)
			{
				screenLockGrade = "C";
			}
			else if (securityComputers.isScreenSaverSecure && securityComputers.screenSaverTimeout <= 1800 && securityComputers.screenSaverTimeout > 900)
			{
				screenLockGrade = "B";
			}
			return screenLockGrade;
		}
		/// <summary>
		/// Grades system aging under key 9 from the OS install age at the run date; -1 means
		/// unknown and gives '-'. Months become whole years by integer division, so 47 months is 3
		/// years, graded B.
		/// </summary>
		public static string SystemAging(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore)
		{
			int systemAgeInMonths = computer.GetOsInstallAgeInMonths(data.runDate);
			int systemAgeInYears = systemAgeInMonths / 12;
			if (systemAgeInMonths == -1)
			{
				reportCardScore.Add(9, NA_STRING);
				return NA_STRING;
			}
			string systemAgeGrade = SetSystemAgingGrade(systemAgeInYears);
			reportCardScore.Add(9, systemAgeGrade);
			return systemAgeGrade;
		}
		/// <summary>
		/// Tested in order: 8 or more gives F, 4–7 gives C, 3 gives B since 4 is already taken by
		/// C, below 3 gives A.
		/// </summary>
		public static string SetSystemAgingGrade(int years)
		{
			string systemAgeGrade = "A";
			if (years >= 8)
			{
				systemAgeGrade = "F";
			}
			else if (years <= 7 && years >= 4)
			{
				systemAgeGrade = "C";
			}
			else if (years <= 4 && years >= 3)
			{
				systemAgeGrade = "B";
			}
			return systemAgeGrade;
		}
		/// <summary>
		/// Maps a support code to a letter: 0 gives F, 3 gives B, 2 gives C, any other value A.
		/// </summary>
		public static string SetSupportOSGrade(int support)
		{
			string supportOSGrade = "A";
			if (support == 0)
			{
				supportOSGrade = "F";
			}
			else if (support == 3)
			{
				supportOSGrade = "B";
			}
			else if (support == 2)
			{
				supportOSGrade = "C";
			}
			return supportOSGrade;
		}
		/// <summary>
		/// Counts collectionDetails rows whose args value contains '-nonpingable' and returns true
		/// only when that count reads as the string '1'; zero or two matching rows give false. The
		/// loop keeps the last row's value, and a count query returns a single row.
		/// </summary>
		private static bool IsScanPingable(AssessmentData data)
		{
			string outResult = null;
			DataTable dt = new DataTable();
			// 'count(*)' is also the column name read back from the result row below.
			data.db.GetDataTable("select count(*) from collectionDetails where property = 'args' and value like '%-nonpingable%'", ref dt);
			if (dt.Rows.Count > 0)
			{
				foreach (DataRow row in dt.Rows)
				{
					outResult = SqliteHelper.GetStringFromDataRow(row, "count(*)");
				}
			}
			return (outResult == "1");
		}
		/// <summary>
		/// Header paragraph for a category with an exception in effect: a superscript marker run
		/// followed by the title at size 16, centred.
		/// </summary>
		public static Paragraph TableHeaderException(string headerName)
		{
			Run exceptiondoNotHaveThisSecurityRun = new Run("\u0031");
			exceptiondoNotHaveThisSecurityRun.VerticalAlignment = VerticalAlignment.Superscript;
			Run superscriptRun = OfficeWordAPIUtil.CreateRun(" " + headerName, false, false, false, 16);
			Paragraph TableHeaderException = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
			TableHeaderException.Add(exceptiondoNotHaveThisSecurityRun);
			TableHeaderException.Add(superscriptRun);
			return TableHeaderException;
		}
		/// <summary>
		/// Builds a centred size-16 grade cell colored by the first character of letter through
		/// CellColor. By default a literal 'N/A' is shown as '-'; with
		/// forClientProgressReportReplaceHyphenWithNA it is the other way, '-' shown as 'N/A'.
		/// Other values appear as given, e.g. 'A*' keeps its star and takes the A colors.
		/// </summary>
		public static Cell CreateScoreCell(string letter, int cellWidth, bool forClientProgressReportReplaceHyphenWithNA = false)
		{
			Cell rubricCell = new Cell();

			// Index 0 is the background and 1 the text color in the CreateCellPoints calls below;
			// 'N/A' has no palette entry and gets default Color objects.
			cellColorPalette = CellColor(letter);
			
			if(forClientProgressReportReplaceHyphenWithNA)
			{
				if (letter == NA_STRING)
				{
					Paragraph rubricParagraph = OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center, false, false, false, "", 16);
					rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
				}
				else
				{
					Paragraph rubricParagraph = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, false, false, false, "", 16);
					rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
				}
			}
			else
			{
				if (letter == "N/A")
				{
					Paragraph rubricParagraph = OfficeWordAPIUtil.CreateParagraph(NA_STRING, HorizontalAlignmentType.Center, false, false, false, "", 16);
					rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
				}
				else
				{
					Paragraph rubricParagraph = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, false, false, false, "", 16);
					rubricCell = OfficeWordAPIUtil.CreateCellPoints(rubricParagraph, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
				}
			}
			return rubricCell;
		}
		/// <summary>
		/// Points for averaging: A 4, B 3, C 2, F -4; any other string, including 'D', scores 0.
		/// The negative F weighs heavily: A, A, A, F sum to 8.
		/// </summary>
		public static int NumberGrade(string letterGrade)
		{
			int gradeNum = 0;
			switch (letterGrade)
			{
				case "A":
					{
						gradeNum = 4;
						break;
					}
				case "B":
					{
						gradeNum = 3;
						break;
					}
				case "C":
					{
						gradeNum = 2;
						break;
					}
				case "F":
					{
						gradeNum = -4;
						break;
					}
			}

			return gradeNum;
		}
		/// <summary>
		/// Averages every recorded grade except '-' and returns the overall cell at width
		/// pctWidth[1], size 18, with colors from CellColor. sum / totalCategory is integer
		/// division, so the mean is truncated before the thresholds. Example: A, A, F, B give 7
		/// over 4 = 1, graded F; A, A, A, B give 15 over 4 = 3, graded B.
		/// </summary>
		public static Cell OverallGrade(Dictionary<int, string> rubricTotalSum, bool hasComputerNetworkVulnerabilitiesApplicable)
		{
			Cell rubricCell = new Cell();
			cellColorPalette = new List<Color>();
			Paragraph rubricParagraph = new Paragraph();
			int sum = 0;
			int totalCategory = 0;
			foreach (KeyValuePair<int, string> reportCard in rubricTotalSum)
			{
				if (!reportCard.Value.Equals(NA_STRING))
				{
					totalCategory += 1;
					sum += NumberGrade(reportCard.Value);
				}
			}
			double mean = sum / totalCategory;
			string letterGrade = "";
			// 3.5 or more gives A, 2.5–3.4 B, 2–2.4 C, 1.5–2 D, 1.4 or below, negatives included,
			// F; exactly 2 reaches C first.
			if (mean > 4 || mean >= 3.5)
			{
				letterGrade = "A";
			}
			else if (mean <= 3.4 && mean >= 2.5)
			{
				letterGrade = "B";
			}
			else if (mean <= 2.4 && mean >= 2)
			{
				letterGrade = "C";
			}
			else if (mean <= 2 && mean >= 1.5)
			{
				letterGrade = "D";
			}
			else if (mean <= 1.4 && mean >= 0 || mean < 0)
			{
				letterGrade = "F";
			}
			int[] pctWidth = GetPctWidth(hasComputerNetworkVulnerabilitiesApplicable);
			cellColorPalette = CellColor(letterGrade);
			rubricParagraph = OfficeWordAPIUtil.CreateParagraph(letterGrade, HorizontalAlignmentType.Center, true, false, false, "", 18);
			rubricCell = OfficeWordAPIUtil.CreateCell(rubricParagraph, pctWidth[1], "center", cellColorPalette[1], cellColorPalette[0]);
			return rubricCell;
		}
		/// <summary>
		/// Applies the same averaging and thresholds as OverallGrade but returns only the letter,
		/// for callers that need text rather than a cell.
		/// </summary>
		public static string OverallGradeString(Dictionary<int, string> rubricTotalSum)
		{
			int sum = 0;
			int totalCategory = 0;
			foreach (KeyValuePair<int, string> reportCard in rubricTotalSum)
			{
				if (!reportCard.Value.Equals(NA_STRING))
				{
					totalCategory += 1;
					sum += NumberGrade(reportCard.Value);
				}
			}
			double mean = sum / totalCategory;
			string letterGrade = "";
			if (mean > 4 || mean >= 3.5)
			{
				letterGrade = "A";
			}
			else if (mean <= 3.4 && mean >= 2.5)
			{
				letterGrade = "B";
			}
			else if (mean <= 2.4 && mean >= 2)
			{
				letterGrade = "C";
			}
			else if (mean <= 2 && mean >= 1.5)
			{
				letterGrade = "D";
			}
			else if (mean <= 1.4 && mean >= 0 || mean < 0)
			{
				letterGrade = "F";
			}

			return letterGrade;
		}
		/// <summary>
		/// Returns [background, text] chosen by the first character of letter, so starred grades
		/// like 'B*' take the B colors and '-' gets gray. F gets white text on red, the others dark
		/// gray text. An empty string or an unlisted first character leaves both as default Color
		/// objects. The local list shadows the static field; callers assign the result to that
		/// field themselves.
		/// </summary>
		public static List<Color> CellColor(string letter)
		{
			List<Color> cellColorPalette = new List<Color>();

			Color cellColor = new Color();
			Color cellTextColor = new Color();
			string gradeLetter = "";
			if (letter.Length > 0)
			{
				gradeLetter = letter[0].ToString();
			}
			switch (gradeLetter)
			{

				case "A":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(146, 208, 80));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
						break;
					}
				case "B":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(197, 224, 179));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
						break;
					}
				case "C":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(255, 192, 0));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
						break;
					}
				case "D":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(237, 125, 49));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
						break;
					}
				case "F":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(255, 0, 0));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(255, 255, 255));
						break;
					}
				case "-":
					{
						cellColor = new Color(System.Drawing.Color.FromArgb(242, 242, 242));
						cellTextColor = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
						break;
					}
			}
			cellColorPalette.Add(cellColor);
			cellColorPalette.Add(cellTextColor);
			return cellColorPalette;
		}
	}
}
