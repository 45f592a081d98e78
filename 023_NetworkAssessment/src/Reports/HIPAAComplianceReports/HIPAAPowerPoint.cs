/*
 * Builds a HIPAA assessment slide deck with the Independentsoft presentation API and writes it to
 * a caller's stream. GenerateAssessmentDocument is the public entry point. It looks up the current
 * worksheets by title and computes issue lists for the current assessment and, when one exists,
 * the previous one. It then appends slides in a fixed order: title, agenda, environment,
 * assessment overview, risk and issue score, one slide per current issue, and next steps. Every
 * slide is built the same way: a root group shape collects text shapes, tables and chart pictures,
 * is wrapped in CommonSlideData, and gets a notes text. The static ResourceCount counter is the
 * only field this code writes, so its value carries over from one call to the next.
 */
namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
	using Independentsoft.Office;
	using Independentsoft.Office.Drawing;
	using Independentsoft.Office.Drawing.Tables;
	using Independentsoft.Office.Presentation;
	using Independentsoft.Office.Presentation.Drawing;
using Picture = Independentsoft.Office.Presentation.Drawing.Picture;
using Transform2D = Independentsoft.Office.Presentation.Drawing.Transform2D;
	using NetworkAssessment.IL8N;
	using NetworkAssessment.Openvas;
	using NetworkAssessment.Reports.Customization;
	using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
	using NetworkAssessment.Reports.Util;
	using NetworkAssessment.SQLite.Data;
	using NetworkAssessment.style;
	using NetworkAssessment.Survey.Model;
	using NetworkAssessment.Survey.Model.Hipaa;
	using NetworkAssessment.Survey.Util;
	using NetworkAssessment.Util;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Text.RegularExpressions;
	using Color = System.Drawing.Color;

	public class HIPAAPowerPoint
	{
		/// <summary>
		/// Resource category passed with every IL8NHelper lookup in this class. Each lookup also
		/// passes a key such as S1 and the English text as its third argument.
		/// </summary>
		private static string category = "HIPAAPowerPoint";
		/// <summary>
		/// Counter for shape IDs, raised inside checked blocks by GetLayoutCommonSlideData and
		/// AddEphiUserTable. Nothing here resets it, so it keeps climbing across documents
		/// generated in the same process. In a first report, the layout and master get 1 and 2 and
		/// the ePHI user table gets 3; a second report continues from there. Going past
		/// int.MaxValue throws OverflowException because of the checked context. The field is
		/// static and has no locking, so concurrent generations share one counter.
		/// </summary>
		private static int ResourceCount = 0;
		public static string _defaultFontName = "Calibri";
		public static Dictionary<string, Color> osColors = new Dictionary<string, Color>();
		public static Color _customRed = Color.FromArgb(226, 41, 38);
		public static Color _customGreen = Color.FromArgb(8, 117, 67);
		public static Color _customYellow = Color.FromArgb(232, 223, 94);

		public HIPAAPowerPoint()
		{
		}

		/// <summary>
		/// Parameters come in new/old pairs. Only the new side drives the environment and overview
		/// slides; the old side feeds only the score comparison. newData must be non-null, because
		/// EnvironmentSlide dereferences it before the later null check. oldData may be null, which
		/// leaves the previous issue list empty. This method writes to outStream only through the
		/// final Save, so a failure in any earlier step leaves the stream untouched by it.
		/// </summary>
		public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, AssessmentData oldData, SecurityAssessment newSa, SecurityAssessment oldSa, List<WifiScan> newWifiScans, List<WifiScan> oldWifiScans, List<Survey> currentSurveys, List<Survey> previousSurveys, Survey newIssueExceptionWorksheet, Survey oldIssueExceptionWorksheet, OpenVasBuilder currentOpenVasBuilder, OpenVasBuilder previousOpenVasBuilder, string[] savedServices)
		{
			Presentation presentation = new Presentation();
			OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
			ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);
			// One layout serves every slide. The master gets its own shape tree from a second
			// GetLayoutCommonSlideData call, so the two trees take consecutive ResourceCount IDs.
			// The master owns the layout and sets the level-1 title size to 44, the same size
			// passed for slide titles below.
			SlideLayout layout = new SlideLayout();
			layout.CommonSlideData = HIPAAPowerPoint.GetLayoutCommonSlideData();
			SlideMaster slideMaster = new SlideMaster();
			slideMaster.CommonSlideData = HIPAAPowerPoint.GetLayoutCommonSlideData();
			slideMaster.Layouts.Add(layout);
			slideMaster.TextStyles = new SlideMasterTextStyles();
			slideMaster.TextStyles.TitleStyle = new SlideMasterTitleTextStyle();
			slideMaster.TextStyles.TitleStyle.ListLevel1TextStyle.DefaultTextRunProperties.FontSize = 44;
			// The worksheets start as null so that a failed lookup leaves them null rather than
			// unassigned. The slide builders receive whatever the lookups produced.
			Survey onsiteSurvey = null;
			Survey securityExceptionWorksheet = null;
			Survey userIdentificationWorksheet = null;
			Survey networkIdentificationWorksheet = null;
			Survey computerIdentificationWorksheet = null;
			Survey inactiveComputerIdentificationWorksheet = null;
			Survey siteInterview = null;
			// The lookups run in sequence inside one try. If one throws, the worksheets found
			// before it keep their values and every later one stays null. The exception is only
			// logged, and generation goes on with those nulls.
			try
			{
				onsiteSurvey = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_ONSITESURVEY);
				securityExceptionWorksheet = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_SECURITYEXCEPTION);
				userIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_USERIDENTIFICATION);
				networkIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_NETWORKIDENTIFICATION);
				computerIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_COMPUTERIDENTIFICATION);
				inactiveComputerIdentificationWorksheet = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_INACTIVECOMPUTERIDENTIFICATION);
				siteInterview = SurveyHelper.GetFirstSurveyWithTitle(currentSurveys, HipaaConstants.TITLE_SITEINTERVIEW);
			}
			catch (Exception ex)
			{
				ReportLogger.Log(ex);
			}
			// Slides are appended in call order, so the order of these calls is the slide order of
			// the deck.
			HIPAAPowerPoint.TitleSlide(presentation, layout, reportStyle.PreparedFor, reportStyle.PreparedBy);
			HIPAAPowerPoint.AgendaSlide(presentation, layout);
			HIPAAPowerPoint.EnvironmentSlide(presentation, layout, newData, userIdentificationWorksheet, reportStyle);
			// Both lists start empty so later code can read Count without null checks. When
			// oldData is null the previous list stays empty; when newData is null the current list
			// is replaced by a fresh empty list. The previous list is computed first. Each call
			// passes its own list in and keeps the returned list as the result.
			List<IssueDetail> newIssueList = new List<IssueDetail>();
			List<IssueDetail> oldIssueList = new List<IssueDetail>();
			if (oldData != null)
			{
				oldIssueList = HIPAAIssueUtil.GetIssueDetails(oldData, oldSa, oldWifiScans, oldIssueList, previousSurveys, oldIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, false);
			}
			newIssueList = (newData != null) ? HIPAAIssueUtil.GetIssueDetails(newData, newSa, newWifiScans, newIssueList, currentSurveys, newIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, false) : new List<IssueDetail>();

			// HasNewSEW picks the overview builder. The NewSEW variant derives its red areas from
			// the computed issue list and its mitigations. The OldSEW variant asks
			// EvidenceOfCompliance2 about each area directly from the data and worksheets, and it
			// also shows Access Establishment and an Email column.
			if (HIPAAIssueUtil.HasNewSEW(newIssueList, securityExceptionWorksheet))
			{
				HIPAAPowerPoint.AssessmentOverviewSlideNewSEW(presentation, layout, newData, newSa, onsiteSurvey, securityExceptionWorksheet, computerIdentificationWorksheet, networkIdentificationWorksheet, userIdentificationWorksheet, siteInterview, newWifiScans, savedServices, currentSurveys, newIssueExceptionWorksheet, currentOpenVasBuilder, newIssueList);
			}
			else
			{
				HIPAAPowerPoint.AssessmentOverviewSlideOldSEW(presentation, layout, newData, newSa, onsiteSurvey, securityExceptionWorksheet, computerIdentificationWorksheet, networkIdentificationWorksheet, userIdentificationWorksheet, siteInterview, newWifiScans, savedServices);
			}
			// Legacy and Standard2D both pass false for is3D, and only Transparent3D passes true.
			// A chart quality outside these three adds no risk and issue score slide at all,
			// although the agenda still lists that section.
			if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				HIPAAPowerPoint.RiskAndIssueScoreSlideNew(presentation, layout, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
			}
			else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				HIPAAPowerPoint.RiskAndIssueScoreSlideNew(presentation, layout, newData, oldData, newIssueList, oldIssueList, false, reportStyle);
			}
			else if (reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				HIPAAPowerPoint.RiskAndIssueScoreSlideNew(presentation, layout, newData, oldData, newIssueList, oldIssueList, true, reportStyle);
			}
			// One issue slide per entry of the current list, in list order; previous issues never
			// get a slide of their own. An empty list produces no issue slides, so Next Steps
			// follows the score slide directly.
			IEnumerator<IssueDetail> enumerator = newIssueList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				IssueDetail issueDetail = enumerator.Current;
				HIPAAPowerPoint.IssueSlide(presentation, layout, issueDetail);
			}
			HIPAAPowerPoint.NextStepsSlide(presentation, layout);
			// The master, which owns the shared layout, is attached to the presentation only here,
			// after every slide already points at that same layout object.
			presentation.SlideMasters.Add(slideMaster);
			// 9144000 by 6858000 EMU is 10 by 7.5 inches at 914400 EMU per inch, the 4:3 screen
			// size. The notes page uses the same dimensions. The inch positions used for shapes
			// throughout this class fit inside that 10-inch width.
			presentation.SlideSize = new SlideSize(9144000L, 6858000L, SlideSizeType.Screen4x3);
			presentation.NotesSlideSize = new NotesSlideSize(9144000L, 6858000L);
			presentation.Save(outStream);
		}

		/// <summary>
		/// Creates an empty shape tree for the layout or the master. Each call takes the next
		/// ResourceCount value as its ID, so the two calls in GenerateAssessmentDocument get
		/// distinct IDs. The checked context makes the increment throw OverflowException instead of
		/// wrapping to a negative ID.
		/// </summary>
		private static CommonSlideData GetLayoutCommonSlideData()
		{
			GroupShape groupShape = new GroupShape();
			checked
			{
				ResourceCount++;
				groupShape.ID = ResourceCount.ToString() ?? "";
				groupShape.Name = "layout";
				groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
				CommonSlideData commonSlideData = new CommonSlideData();
				commonSlideData.ShapeTree = groupShape;
				return commonSlideData;
			}
		}

		/// <summary>
		/// Title slide. The assessment title goes in one centered shape.
		/// PowerPointUtil.AddPreparedByShape then adds the prepared-for and prepared-by labels and
		/// values built here. Those four paragraphs pass "disabled" as the color argument, where
		/// the title passes an empty string.
		/// </summary>
		private static void TitleSlide(Presentation presentation, SlideLayout layout1, string preparedFor, string preparedBy)
		{
			GroupShape groupShape = new GroupShape();
			// Each slide builds its own root group shape with the fixed ID 1 and name ShapeTree.
			// Shapes added to it become the slide content in the order they are added.
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S1", "HIPAA Assessment"), TextAlignmentType.Center, 48, false, false, false, "");
			TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S2", "Prepared For:"), TextAlignmentType.Center, 20, false, false, false, "disabled");
			TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(preparedFor, TextAlignmentType.Center, 24, false, false, false, "disabled");
			TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S3", "Prepared By:"), TextAlignmentType.Center, 20, false, false, false, "disabled");
			TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(preparedBy, TextAlignmentType.Center, 24, false, false, false, "disabled");
			// The numbers after the paragraph list are the placement values passed to GetShape.
			// This title block sits lower on the page than the titles of the later slides, which
			// all use 0.5, 0.3, 9 and 1.25.
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>{textParagraph}, 0.75d, 2.33d, 8.5d, 1.61d);
			groupShape.Elements.Add(shape);
			PowerPointUtil.AddPreparedByShape(groupShape, preparedBy, textParagraph2, textParagraph3, textParagraph4, textParagraph5);
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			// The notes are attached before the slide is added. Every slide except the issue
			// slides and Next Steps gets this same placeholder note.
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
			presentation.Slides.Add(slide);
		}

		/// <summary>
		/// Agenda slide: a title and five Indent2 items that name, in order, the sections
		/// GenerateAssessmentDocument builds after it. The list is fixed and does not change when a
		/// section is left out, such as the score slide for an unmatched chart quality or the issue
		/// slides when there are no issues.
		/// </summary>
		private static void AgendaSlide(Presentation presentation, SlideLayout layout1)
		{
			GroupShape groupShape = new GroupShape();
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S5", "Agenda"), TextAlignmentType.Center, 44, false, false, false, "");
			TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S6", "Environment"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S7", "Assessment Overview"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S8", "Risk and Issue Score"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S9", "Issue Review"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S10", "Next Steps"), TextAlignmentType.Left, 32, false, false, false, "");
			textParagraph2.Level = TextIndentLevelType.Indent2;
			textParagraph3.Level = TextIndentLevelType.Indent2;
			textParagraph4.Level = TextIndentLevelType.Indent2;
			textParagraph5.Level = TextIndentLevelType.Indent2;
			textParagraph6.Level = TextIndentLevelType.Indent2;
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>{textParagraph}, 0.5d, 0.3d, 9d, 1.25d);
			groupShape.Elements.Add(shape);
			// GetListShape receives the items in list order. The title goes into a separate plain
			// shape built with GetShape.
			Shape listShape = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>{textParagraph2, textParagraph3, textParagraph4, textParagraph5, textParagraph6}, 0.5d, 1.75d, 9d, 4.95d);
			groupShape.Elements.Add(listShape);
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
			presentation.Slides.Add(slide);
		}

		/// <summary>
		/// Builds the left-hand directory summary table from data.GetSummaryInformation and adds it
		/// to shapeTree as a graphic frame, so data must be non-null. The two columns are 3.74 and
		/// 0.93 inches wide, which sum to the 4.67-inch frame width. Rows form four sections,
		/// Domain, Users, Security Group and Computers in Domain, each opened by a merged header
		/// row. Data rows align the label left or right and center the count.
		/// </summary>
		private static void AddSummaryTable(GroupShape shapeTree, AssessmentData data)
		{
			Table table = new Table();
			table.BandedRows = true;
			table.Grid = new TableGrid();
			table.Grid.Columns.Add(new TableGridColumn(new Unit(3.74, UnitType.Inch)));
			table.Grid.Columns.Add(new TableGridColumn(new Unit(0.93, UnitType.Inch)));
			GraphicFrame graphicFrame = new GraphicFrame();
			// The frame ID is the fixed string 3, while the ePHI user table takes its ID from
			// ResourceCount.
			graphicFrame.ID = "3";
			graphicFrame.Name = "table 1";
			graphicFrame.GraphicObject = table;
			// Frame size is 4.67 by 4 inches, placed at 0.42, 1.67. The ePHI user table starts at
			// x 5.25 with the same y, so the two tables sit side by side below the slide title.
			Unit cx = new Unit(4.67, UnitType.Inch);
			Unit cy = new Unit(4d, UnitType.Inch);
			Unit x = new Unit(0.42, UnitType.Inch);
			Unit y = new Unit(1.67, UnitType.Inch);
			graphicFrame.Transform2D = new Transform2D();
			graphicFrame.Transform2D.Offset = new Offset(x, y);
			graphicFrame.Transform2D.Extents = new Extents(cx, cy);
			SummaryInformation summaryInformation = data.GetSummaryInformation();
			// AddRowToTable returns the row it appended, which lets the header row be adjusted
			// afterwards. Header rows pass an empty second cell and true for the flag after the
			// font size, where data rows pass false.
			Row row = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S11", "Domain"),
				""
			}, new[]
			{
				TextAlignmentType.Center,
				TextAlignmentType.Center
			}, 11, true, false, false, "tablecolor");
			// Merges the header across both columns: the first cell spans two grid columns, the
			// second gets span 0, and both are marked HorizontalMerge. FillRow then paints the
			// whole row with the tablebackground color. The same steps repeat for every section
			// header below, so a change here has to be copied to each of them.
			row.Cells[0].GridSpan = 2;
			row.Cells[1].GridSpan = 0;
			row.Cells[0].HorizontalMerge = true;
			row.Cells[1].HorizontalMerge = true;
			OfficeWordAPIUtil.FillRow(row, "tablebackground");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S12", "Domain Controllers"),
				summaryInformation.domainControllers.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S13", "Number of Organizational Units"),
				summaryInformation.organizationalUnits.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			Row row2 = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S14", "Users"),
				""
			}, new[]
			{
				TextAlignmentType.Center,
				TextAlignmentType.Center
			}, 11, true, false, false, "tablecolor");
			row2.Cells[0].GridSpan = 2;
			row2.Cells[1].GridSpan = 0;
			row2.Cells[0].HorizontalMerge = true;
			row2.Cells[1].HorizontalMerge = true;
			OfficeWordAPIUtil.FillRow(row2, "tablebackground");
			// The # prefix is added outside the localized string, so it appears in every language.
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				"# " + IL8NHelper._getstring(HIPAAPowerPoint.category, "S15", "Enabled"),
				summaryInformation.usersEnabled.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			// Sub-rows under Enabled are right aligned so they read as a breakdown of the count
			// above them. The same layout is used under Disabled and under Total Computers.
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S16", "Last Login within 30 days"),
				summaryInformation.usersEnabledLoginWithinLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			// A nonzero count of logins older than 30 days turns the row red. For example, a
			// usersEnabledLoginOlderThanLast30Days of 0 keeps the tabletext style, while 3 makes
			// the row red. The disabled-user and computer rows below follow the same rule.
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S17", "Last Login older than 30 days"),
				summaryInformation.usersEnabledLoginOlderThanLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, (summaryInformation.usersEnabledLoginOlderThanLast30Days > 0) ? "red" : "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				"# " + IL8NHelper._getstring(HIPAAPowerPoint.category, "S18", "Disabled"),
				summaryInformation.usersDisabled.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S16", "Last Login within 30 days"),
				summaryInformation.usersDisabledLoginWithinLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S17", "Last Login older than 30 days"),
				summaryInformation.usersDisabledLoginOlderThanLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, (summaryInformation.usersDisabledLoginOlderThanLast30Days > 0) ? "red" : "tabletext");
			Row row3 = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S19", "Security Group"),
				""
			}, new[]
			{
				TextAlignmentType.Center,
				TextAlignmentType.Center
			}, 11, true, false, false, "tablecolor");
			row3.Cells[0].GridSpan = 2;
			row3.Cells[1].GridSpan = 0;
			row3.Cells[0].HorizontalMerge = true;
			row3.Cells[1].HorizontalMerge = true;
			OfficeWordAPIUtil.FillRow(row3, "tablebackground");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S20", "Groups with Users"),
				summaryInformation.groupsWithUsers.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				"# " + IL8NHelper._getstring(HIPAAPowerPoint.category, "S21", "Total Groups"),
				summaryInformation.groupsTotal.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			Row row4 = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S22", "Computers in Domain"),
				""
			}, new[]
			{
				TextAlignmentType.Center,
				TextAlignmentType.Center
			}, 11, true, false, false, "tablecolor");
			row4.Cells[0].GridSpan = 2;
			row4.Cells[1].GridSpan = 0;
			row4.Cells[0].HorizontalMerge = true;
			row4.Cells[1].HorizontalMerge = true;
			OfficeWordAPIUtil.FillRow(row4, "tablebackground");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S74", "Total Computers"),
				summaryInformation.computersTotal.ToString()
			}, new[]
			{
				TextAlignmentType.Left,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S16", "Last Login within 30 days"),
				summaryInformation.computersLoginWithinLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, "tabletext");
			OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
			{
				IL8NHelper._getstring(HIPAAPowerPoint.category, "S17", "Last Login older than 30 days"),
				summaryInformation.computersLoginOlderThanLast30Days.ToString()
			}, new[]
			{
				TextAlignmentType.Right,
				TextAlignmentType.Center
			}, 11, false, false, false, (summaryInformation.computersLoginOlderThanLast30Days > 0) ? "red" : "tabletext");
			shapeTree.Elements.Add(graphicFrame);
		}

		/// <summary>
		/// Builds the right-hand table that counts users per ePHI user type, split into enabled and
		/// disabled accounts. Counts come from userIdentificationWorksheet: each response is a user
		/// type label, and tag index 1 of the row or topic holds the account status. Only the six
		/// localized labels become rows, in their listed order. Responses with any other text are
		/// counted into the dictionaries but never printed.
		/// </summary>
		private static void AddEphiUserTable(GroupShape shapeTree, AssessmentData data, Survey userIdentificationWorksheet)
		{
			Table table = new Table();
			table.BandedRows = true;
			table.Grid = new TableGrid();
			table.Grid.Columns.Add(new TableGridColumn(new Unit(2.38, UnitType.Inch)));
			table.Grid.Columns.Add(new TableGridColumn(new Unit(1d, UnitType.Inch)));
			table.Grid.Columns.Add(new TableGridColumn(new Unit(1d, UnitType.Inch)));
			GraphicFrame graphicFrame = new GraphicFrame();
			checked
			{
				// Takes the next ResourceCount value for both the frame ID and its name. For
				// example, when the counter moves from 3 to 4 the frame gets ID 4 and the name
				// table4.
				ResourceCount++;
				graphicFrame.ID = ResourceCount.ToString() ?? "";
				graphicFrame.Name = "table" + ResourceCount.ToString();
				graphicFrame.GraphicObject = table;
				// The frame is 4.38 inches wide, matching the column widths 2.38 + 1 + 1. It
				// starts at x 5.25, which places it right of the 4.67-inch summary table that
				// starts at 0.42.
				Unit cx = new Unit(4.38, UnitType.Inch);
				Unit cy = new Unit(4d, UnitType.Inch);
				Unit x = new Unit(5.25, UnitType.Inch);
				Unit y = new Unit(1.67, UnitType.Inch);
				graphicFrame.Transform2D = new Transform2D();
				graphicFrame.Transform2D.Offset = new Offset(x, y);
				graphicFrame.Transform2D.Extents = new Extents(cx, cy);
				RgbHexColor fillColor = new RgbHexColor
				{
					Value = "D9D9D9"
				};
				RgbHexColor textColor = new RgbHexColor
				{
					Value = "FF0000"
				};
				// The header row leaves the first cell empty above the user type labels. It uses
				// tablecolor text and the tablebackground fill like the summary table's section
				// headers, but its cells are not merged.
				Row row = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
				{
					"",
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S23", "# Enabled Users"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S24", "# Disabled Users")
				}, new[]
				{
					TextAlignmentType.Right,
					TextAlignmentType.Center,
					TextAlignmentType.Center
				}, 11, false, false, false, "tablecolor");
				OfficeWordAPIUtil.FillRow(row, "tablebackground");
				List<string> userTypes = new List<string>
				{
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S25", "Employee - ePHI authorization"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S26", "Employee - no ePHI authorization"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S27", "Vendor - ePHI authorization"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S28", "Vendor - no ePHI authorization"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S29", "Former Employee"),
					IL8NHelper._getstring(HIPAAPowerPoint.category, "S30", "Former Vendor")
				};
				// Both dictionaries are seeded with all six labels at 0, so the indexer lookups
				// when the rows are written cannot throw KeyNotFoundException, even when the
				// worksheet has no matching responses. If two labels translated to the same text,
				// Add would throw ArgumentException here.
				Dictionary<string, int> enabledCounts = new Dictionary<string, int>();
				Dictionary<string, int> disabledCounts = new Dictionary<string, int>();
				foreach (string userType in userTypes)
				{
					enabledCounts.Add(userType, 0);
					disabledCounts.Add(userType, 0);
				}
				// Two worksheet forms are read. In the tabular form, each table-style topic
				// supplies the rows that have a response, fetched by GetRowsWithResponse with the
				// argument 4. In the other form, the topics with ID USERIDENTIFICATION are read
				// directly. Both branches apply the same counting rule.
				bool isTabular = SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
				if (isTabular)
				{
					IEnumerator<Topic> topicEnumerator = SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, SurveyHelper.TopicStyle.Table).GetEnumerator();
					while (topicEnumerator.MoveNext())
					{
						IEnumerator<RowResponse> rowEnumerator = SurveyHelper.GetRowsWithResponse(topicEnumerator.Current, 4).GetEnumerator();
						while (rowEnumerator.MoveNext())
						{
							RowResponse rowResponse = rowEnumerator.Current;
							// An entry counts only if it has a response and at least two tags,
							// because tag index 1 is read as the status. A status equal to
							// ENABLED, ignoring case, counts as enabled; any other status,
							// including an empty one, counts as disabled. Example: response Former
							// Vendor with tags [x, Enabled] adds 1 to enabledCounts["Former
							// Vendor"].
							if (!string.IsNullOrEmpty(rowResponse.Response) && rowResponse.Row.Tags.Count > 1)
							{
								string status = rowResponse.Row.Tags[1].ToString();
								if (status.ToUpper() == "ENABLED")
								{
									// A response outside the six seeded labels gets its own entry
									// starting at 1, but it never reaches the table.
									if (enabledCounts.ContainsKey(rowResponse.Response))
									{
										enabledCounts[rowResponse.Response]++;
									}
									else
									{
										enabledCounts.Add(rowResponse.Response, 1);
									}
								}
								else if (disabledCounts.ContainsKey(rowResponse.Response))
								{
									disabledCounts[rowResponse.Response]++;
								}
								else
								{
									disabledCounts.Add(rowResponse.Response, 1);
								}
							}
						}
					}
				}
				else
				{
					IEnumerator<Topic> topicEnumerator2 = SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION").GetEnumerator();
					while (topicEnumerator2.MoveNext())
					{
						Topic topic = topicEnumerator2.Current;
						// Same rule as the tabular branch, applied to the topic's own response and
						// tags instead of a row's.
						if (!string.IsNullOrEmpty(topic.Response) && topic.Tags.Count > 1)
						{
							string status = topic.Tags[1];
							if (status.ToUpper() == "ENABLED")
							{
								if (enabledCounts.ContainsKey(topic.Response))
								{
									enabledCounts[topic.Response]++;
								}
								else
								{
									enabledCounts.Add(topic.Response, 1);
								}
							}
							else if (disabledCounts.ContainsKey(topic.Response))
							{
								disabledCounts[topic.Response]++;
							}
							else
							{
								disabledCounts.Add(topic.Response, 1);
							}
						}
					}
				}
				// Rows are written from the seeded label list rather than from the dictionaries.
				// This fixes the row order and limits the output to those six types.
				IEnumerator<string> userTypeEnumerator = userTypes.GetEnumerator();
				while (userTypeEnumerator.MoveNext())
				{
					string userType = userTypeEnumerator.Current;

					int enabledCount = enabledCounts[userType];
					// Flags former employees or vendors who still have enabled accounts. The label
					// must start with FORMER, ignoring case, and the enabled count must be above
					// 0. The test runs on the localized label text, so it matches only
					// translations that begin with that word. Example: Former Employee with 2
					// enabled accounts is highlighted; with 0 it is not.
					bool highlight = userType.StartsWith("FORMER", StringComparison.OrdinalIgnoreCase) && enabledCount > 0;
					Row row2 = OfficeWordAPIUtil.AddRowToTable(table, 25d, new[]
					{
						userType,
						enabledCount.ToString() ?? "",
						disabledCounts[userType].ToString() ?? ""
					}, new[]
					{
						TextAlignmentType.Left,
						TextAlignmentType.Right,
						TextAlignmentType.Right
					}, 11, highlight, false, false, "tabletext");
					// A highlighted row gets the flag in AddRowToTable, and then only its first
					// cell is recolored red. The label stands out while the count cells keep the
					// tabletext style.
					if (highlight)
					{
						OfficeWordAPIUtil.SetCellTextColorPP(row2.Cells[0], "red");
					}
				}
				shapeTree.Elements.Add(graphicFrame);
			}
		}

		/// <summary>
		/// Environment slide: a title, the summary table on the left, the ePHI user table on the
		/// right, and a bar chart of operating system support. data feeds both the summary table
		/// and the OS counts, so it must be non-null.
		/// </summary>
		private static void EnvironmentSlide(Presentation presentation, SlideLayout layout1, AssessmentData data, Survey userIdentificationWorksheet, IReportStyle _reportStyle)
		{
			GroupShape groupShape = new GroupShape();
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S6", "Environment"), TextAlignmentType.Center, 44, false, false, false, "");
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>{textParagraph}, 0.5d, 0.3d, 9d, 1.25d);
			groupShape.Elements.Add(shape);
			HIPAAPowerPoint.AddSummaryTable(groupShape, data);
			HIPAAPowerPoint.AddEphiUserTable(groupShape, data, userIdentificationWorksheet);
			// The four counters start at 0 because C# requires ref arguments to be definitely
			// assigned before GetOsSupportedCounts fills them.
			int supportedCount = 0;
			int extendedSupportCount = 0;
			int unsupportedCount = 0;
			int unknownCount = 0;
			data.GetOsSupportedCounts(ref supportedCount, ref extendedSupportCount, ref unsupportedCount, ref unknownCount);
			// SortedDictionary orders the bars by the localized label text using the default
			// string comparer, not by support level. In English the order is Extended Support,
			// Supported, Unknown, Unsupported. Two labels with the same translation would make Add
			// throw ArgumentException.
			SortedDictionary<string, int> sortedDictionary = new SortedDictionary<string, int>();
			sortedDictionary.Add(IL8NHelper._getstring(HIPAAPowerPoint.category, "S31", "Supported"), supportedCount);
			sortedDictionary.Add(IL8NHelper._getstring(HIPAAPowerPoint.category, "S32", "Extended Support"), extendedSupportCount);
			sortedDictionary.Add(IL8NHelper._getstring(HIPAAPowerPoint.category, "S33", "Unsupported"), unsupportedCount);
			sortedDictionary.Add(IL8NHelper._getstring(HIPAAPowerPoint.category, "S75", "Unknown"), unknownCount);
			// With report modernization on, extra chart settings are created and the axis label is
			// cleared. Otherwise the settings stay null and the localized Number of Computer label
			// is used.
			ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null;
			string axisLabel = IL8NHelper._getstring(HIPAAPowerPoint.category, "S35", "Number of Computer");
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
				axisLabel = "";
			}
			// Legacy uses BarChart. Transparent3D and Standard2D use BarChartBigger, passing true
			// and false respectively. Any other quality adds no chart. All three branches place
			// the picture with the same GetPicture values and a white color argument.
			if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				Bitmap picPath = ChartsAndGraphs.BarChart(sortedDictionary, IL8NHelper._getstring(HIPAAPowerPoint.category, "S34", "Operating System Support"), "", axisLabel, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
				Picture picture = OfficeWordAPIUtil.GetPicture(picPath, 5.2d, 4.18d, 4.8d, 1.5d, Color.White);
				groupShape.Elements.Add(picture);
				// The bitmap is disposed only after GetPicture has returned, so GetPicture never
				// receives a disposed Bitmap.
				picPath.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap picPath2 = ChartsAndGraphs.BarChartBigger(sortedDictionary, IL8NHelper._getstring(HIPAAPowerPoint.category, "S34", "Operating System Support"), "", axisLabel, true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
				Picture picture2 = OfficeWordAPIUtil.GetPicture(picPath2, 5.2d, 4.18d, 4.8d, 1.5d, Color.White);
				groupShape.Elements.Add(picture2);
				picPath2.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap picPath3 = ChartsAndGraphs.BarChartBigger(sortedDictionary, IL8NHelper._getstring(HIPAAPowerPoint.category, "S34", "Operating System Support"), "", axisLabel, false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
				Picture picture3 = OfficeWordAPIUtil.GetPicture(picPath3, 5.2d, 4.18d, 4.8d, 1.5d, Color.White);
				groupShape.Elements.Add(picture3);
				picPath3.Dispose();
			}
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
			presentation.Slides.Add(slide);
		}

		/// <summary>
		/// Overview slide used when HasNewSEW is true. Issue-based areas turn red when
		/// HasAnyUnmitigatedIssueFromList finds, in issueList checked against the CCW list, an
		/// unmitigated issue of any type in that area's group. Facility access, existing security
		/// measures, person authentication, wireless, workforce security, application analysis and
		/// the firewall areas are still judged from the worksheets through SurveyHelper and
		/// EvidenceOfCompliance2.
		/// </summary>
		private static void AssessmentOverviewSlideNewSEW(Presentation presentation, SlideLayout layout1, AssessmentData data, SecurityAssessment sa, Survey newOnsiteSurvey, Survey newSecurityExceptionWorksheet, Survey newComputerIdentificationWorksheet, Survey newNetworkShareSurvey, Survey newUserIdentificationWorksheet, Survey newSiteInterview, List<WifiScan> newWifiScans, string[] savedServices, List<Survey> surveys, Survey issueExceptionSurvey, OpenVasBuilder currentOpenVasBuilder, List<IssueDetail> issueList)
		{
			List<HIPAAIssueUtil.HIPAACCW> ccwIssues = null;
			checked
			{
				// An exception of any type from GetHIPAACCWIssues is swallowed. The list is then
				// rebuilt by BackwardCompatibility from the security exception and issue exception
				// worksheets, and the flags below are tested against that list instead.
				try
				{
					ccwIssues = HIPAAIssueUtil.GetHIPAACCWIssues(surveys, issueList, true, false);
				}
				catch
				{
					ccwIssues = HIPAAIssueUtil.BackwardCompatibility(newSecurityExceptionWorksheet, issueExceptionSurvey, issueList);
				}
				// Issue type groups, one per area. A type may belong to more than one group: the
				// three terminated-account types turn both Information System Activity Review and
				// Termination Procedures red.
				List<Issue.HipaaIssueType> terminatedTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.TerminatedEmployeeAccount,
					Issue.HipaaIssueType.TerminatedVendorAccount,
					Issue.HipaaIssueType.TerminatedLoginAttempt
				};
				bool hasTerminatedAccountIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, terminatedTypes);
				List<Issue.HipaaIssueType> ephiShareTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.PotentialEphiShare
				};
				// Only a potential ePHI share turns the Users Access Authorization item red.
				bool hasAccessAuthorizationIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, ephiShareTypes);
				List<Issue.HipaaIssueType> screenLockoutTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.ScreenLockoutTurnedOff,
					Issue.HipaaIssueType.ScreenLockoutTooLong
				};
				// The screen lockout types decide Administrative Access Control.
				bool hasAdministrativeAccessIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, screenLockoutTypes);
				List<Issue.HipaaIssueType> maliciousSoftwareTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.UnsupportedOs,
					Issue.HipaaIssueType.AntiVirusNotInstalled,
					Issue.HipaaIssueType.AntiVirusNotEnabled,
					Issue.HipaaIssueType.AntiVirusNotUpToDate,
					Issue.HipaaIssueType.AntiSpywareNotInstalled,
					Issue.HipaaIssueType.AntiSpywareNotEnabled,
					Issue.HipaaIssueType.AntiSpywareNotUpToDate,
					Issue.HipaaIssueType.FewSecurityPatches,
					Issue.HipaaIssueType.LotsSecurityPatches,
					Issue.HipaaIssueType.ExternalVulCritical,
					Issue.HipaaIssueType.ExternalVulMedium
				};
				// This group mixes OS support, antivirus, antispyware, patch and external
				// vulnerability types. One unmitigated issue from any of them turns Protection
				// Against Malicious Software red under Servers and Local Computers.
				bool hasMaliciousSoftwareIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, maliciousSoftwareTypes);
				List<Issue.HipaaIssueType> terminationProcedureTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.UserNotLoggedIn30Days,
					Issue.HipaaIssueType.TerminatedEmployeeAccount,
					Issue.HipaaIssueType.TerminatedVendorAccount,
					Issue.HipaaIssueType.TerminatedLoginAttempt,
					Issue.HipaaIssueType.UserNotLoggedIn90Days
				};
				bool hasTerminationProcedureIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, terminationProcedureTypes);
				List<Issue.HipaaIssueType> passwordTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.PasswordExpiration,
					Issue.HipaaIssueType.PasswordComplexityNotEnabled,
					Issue.HipaaIssueType.PasswordHistoryNotEnforced,
					Issue.HipaaIssueType.PasswordHistorySixPasswords,
					Issue.HipaaIssueType.PasswordLength,
					Issue.HipaaIssueType.PasswordAge,
					Issue.HipaaIssueType.InconsistentPasswordPolicy
				};
				bool hasPasswordManagementIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, passwordTypes);
				List<Issue.HipaaIssueType> auditTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.UserAddRemoveAuditing,
					Issue.HipaaIssueType.AuditUserLogin,
					Issue.HipaaIssueType.EphiComputerWithoutObjectLogging,
					Issue.HipaaIssueType.WorkstationComputers,
					Issue.HipaaIssueType.HomeEdition
				};
				// The workstation and home edition types count toward Audit Controls here, next to
				// the auditing and logging types.
				bool hasAuditControlsIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, auditTypes);
				List<Issue.HipaaIssueType> businessAssociateTypes = new List<Issue.HipaaIssueType>
				{
					Issue.HipaaIssueType.CloudServiceBA,
					Issue.HipaaIssueType.DataCenterBA,
					Issue.HipaaIssueType.SyncFolderBA,
					Issue.HipaaIssueType.eFaxSendBA,
					Issue.HipaaIssueType.eFaxReceiveBA
				};
				// The business associate types decide Business Associate Agreements in the right
				// column.
				bool hasBusinessAssociateIssue = HIPAAIssueUtil.HasAnyUnmitigatedIssueFromList(issueList, ccwIssues, businessAssociateTypes);
				GroupShape groupShape = new GroupShape();
				groupShape.ID = "1";
				groupShape.Name = "ShapeTree";
				groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
				TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S36", "Assessment Overview"), TextAlignmentType.Center, 44, false, false, false, "");
				Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
				{
					textParagraph
				}, 0.5d, 0.3d, 9d, 1.25d);
				groupShape.Elements.Add(shape);
				// The intro sentence is built from three runs in one paragraph so that only the
				// word RED gets the red color and the true flag. The paragraph itself is created
				// with empty text, and the runs are appended in reading order.
				TextRun textRun = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S37", "The following areas were assessed. Potential issues were found in the areas highlighted in") + " ", 18, false, false, false, "");
				TextRun textRun2 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S38", "RED"), 18, true, false, false, "red");
				TextRun textRun3 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S39", "."), 18, false, false, false, "");
				TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 18, false, false, false, "");
				textParagraph2.Content.Add(textRun);
				textParagraph2.Content.Add(textRun2);
				textParagraph2.Content.Add(textRun3);
				Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
				{
					textParagraph2
				}, 0.83d, 1.5d, 8d, 0.71d);
				groupShape.Elements.Add(shape2);
				// Section headings pass true as the second boolean and keep the default level. The
				// items under them are set to Indent4, and their color argument is "red" only when
				// that item's flag is true, empty otherwise.
				TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S6", "Environment"), TextAlignmentType.Left, 12, false, true, false, "");
				// Facility Access Controls turns red when the choice selected for topic OSS_TP1000
				// equals YES, ignoring case. ToUpper is called on the helper's result, so the
				// helper has to return a string, not null.
				bool hasFacilityAccessIssue = SurveyHelper.GetSelectedChoiceForTopicWithId(newOnsiteSurvey, "OSS_TP1000").ToUpper() == "YES";
				TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S40", "Facility Access Controls"), TextAlignmentType.Left, 12, false, false, false, hasFacilityAccessIssue ? "red" : "");
				textParagraph4.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S14", "Users"), TextAlignmentType.Left, 12, false, true, false, "");
				TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S41", "Information System Activity Review"), TextAlignmentType.Left, 12, false, false, false, hasTerminatedAccountIssue ? "red" : "");
				textParagraph6.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S42", "Termination Procedures"), TextAlignmentType.Left, 12, false, false, false, hasTerminationProcedureIssue ? "red" : "");
				textParagraph7.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph8 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S43", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasAccessAuthorizationIssue ? "red" : "");
				textParagraph8.Level = TextIndentLevelType.Indent4;
				bool hasExistingSecurityMeasuresIssue = EvidenceOfCompliance2.HasExistingSecurityMeasuresIssue(newOnsiteSurvey);
				TextParagraph textParagraph9 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S44", "Existing Security Measures Related to Access Controls"), TextAlignmentType.Left, 12, false, false, false, hasExistingSecurityMeasuresIssue ? "red" : "");
				textParagraph9.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph10 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S45", "Password Management"), TextAlignmentType.Left, 12, false, false, false, hasPasswordManagementIssue ? "red" : "");
				textParagraph10.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph11 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S46", "Administrative Access Control"), TextAlignmentType.Left, 12, false, false, false, hasAdministrativeAccessIssue ? "red" : "");
				textParagraph11.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph12 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S47", "Audit Controls"), TextAlignmentType.Left, 12, false, false, false, hasAuditControlsIssue ? "red" : "");
				textParagraph12.Level = TextIndentLevelType.Indent4;
				bool hasPersonAuthenticationIssue = EvidenceOfCompliance2.HasPersonAuthenticationIssues(sa, newOnsiteSurvey);
				TextParagraph textParagraph13 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S48", "Person or Entity Authentication"), TextAlignmentType.Left, 12, false, false, false, hasPersonAuthenticationIssue ? "red" : "");
				textParagraph13.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph14 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S49", "Wireless"), TextAlignmentType.Left, 12, false, true, false, "");
				bool hasWirelessAccessAuthorizationIssue = EvidenceOfCompliance2.HasWirelessAccessAuthorizationIssue(newOnsiteSurvey);
				TextParagraph textParagraph15 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S50", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasWirelessAccessAuthorizationIssue ? "red" : "");
				textParagraph15.Level = TextIndentLevelType.Indent4;
				bool hasWorkforceSecurityIssue = EvidenceOfCompliance2.HasWirelessworkforceSecurityIssue(newSiteInterview, newOnsiteSurvey);
				TextParagraph textParagraph16 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S52", "Workforce Security"), TextAlignmentType.Left, 12, false, false, false, hasWorkforceSecurityIssue ? "red" : "");
				textParagraph16.Level = TextIndentLevelType.Indent4;
				// Left column: the Environment, Users and Wireless headings with their items, 14
				// paragraphs at x 0.83. The right column uses the same y, width and height at x
				// 5.17.
				Shape shape3 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
				{
					textParagraph3,
					textParagraph4,
					textParagraph5,
					textParagraph6,
					textParagraph7,
					textParagraph8,
					textParagraph9,
					textParagraph10,
					textParagraph11,
					textParagraph12,
					textParagraph13,
					textParagraph14,
					textParagraph15,
					textParagraph16
				}, 0.83d, 2.5d, 3.92d, 3.33d);
				groupShape.Elements.Add(shape3);
				// Right column: the Servers and Local Computers and Firewall headings with their
				// items, 7 paragraphs. Unlike the OldSEW variant, there is no Email section and no
				// wireless Access Establishment item.
				TextParagraph textParagraph17 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S53", "Servers and Local Computers"), TextAlignmentType.Left, 12, false, true, false, "");
				TextParagraph textParagraph18 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S54", "Protection Against Malicious Software"), TextAlignmentType.Left, 12, false, false, false, hasMaliciousSoftwareIssue ? "red" : "");
				textParagraph18.Level = TextIndentLevelType.Indent4;
				bool hasApplicationAnalysisIssue = EvidenceOfCompliance2.HasApplicationAnalysisIssue(newOnsiteSurvey);
				TextParagraph textParagraph19 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S55", "Applications and Data Criticality Analysis"), TextAlignmentType.Left, 12, false, false, false, hasApplicationAnalysisIssue ? "red" : "");
				textParagraph19.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph20 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S56", "Business Associate Agreements"), TextAlignmentType.Left, 12, false, false, false, hasBusinessAssociateIssue ? "red" : "");
				textParagraph20.Level = TextIndentLevelType.Indent4;
				TextParagraph textParagraph21 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S57", "Firewall"), TextAlignmentType.Left, 12, false, true, false, "");
				bool hasFirewallAccessAuthorizationIssue = EvidenceOfCompliance2.HasFirewallAccessAuthorizationIssue(newOnsiteSurvey);
				TextParagraph textParagraph22 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S58", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasFirewallAccessAuthorizationIssue ? "red" : "");
				textParagraph22.Level = TextIndentLevelType.Indent4;
				bool hasFirewallMaliciousSoftwareIssue = EvidenceOfCompliance2.HasFirewallProtectionAgainstMaliciousSoftwareIssue(newOnsiteSurvey);
				TextParagraph textParagraph23 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S59", "Protection Against Malicious Software"), TextAlignmentType.Left, 12, false, false, false, hasFirewallMaliciousSoftwareIssue ? "red" : "");
				textParagraph23.Level = TextIndentLevelType.Indent4;
				Shape shape4 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
				{
					textParagraph17,
					textParagraph18,
					textParagraph19,
					textParagraph20,
					textParagraph21,
					textParagraph22,
					textParagraph23
				}, 5.17d, 2.5d, 3.92d, 3.33d);
				groupShape.Elements.Add(shape4);
				CommonSlideData commonSlideData = new CommonSlideData();
				commonSlideData.ShapeTree = groupShape;
				Slide slide = new Slide();
				slide.CommonSlideData = commonSlideData;
				slide.Layout = layout1;
				OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
				presentation.Slides.Add(slide);
			}
		}

		/// <summary>
		/// Overview slide used when HasNewSEW is false. Each area's flag comes from a dedicated
		/// EvidenceOfCompliance2 check on the data, security assessment and worksheets rather than
		/// from an issue list, so mitigations recorded against computed issues play no part. The
		/// layout matches the NewSEW variant, with two additions: Access Establishment under
		/// Wireless, and an Email section with its own criticality analysis item.
		/// </summary>
		private static void AssessmentOverviewSlideOldSEW(Presentation presentation, SlideLayout layout1, AssessmentData data, SecurityAssessment sa, Survey newOnsiteSurvey, Survey newSecurityExceptionWorksheet, Survey newComputerIdentificationWorksheet, Survey newNetworkShareSurvey, Survey newUserIdentificationWorksheet, Survey newSiteInterview, List<WifiScan> newWifiScans, string[] savedServices)
		{
			GroupShape groupShape = new GroupShape();
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S36", "Assessment Overview"), TextAlignmentType.Center, 44, false, false, false, "");
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
			{
				textParagraph
			}, 0.5d, 0.3d, 9d, 1.25d);
			groupShape.Elements.Add(shape);
			// Same three-run intro as the NewSEW slide. The two builders repeat this setup, so a
			// change to its wording or style has to be made in both.
			TextRun textRun = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S37", "The following areas were assessed. Potential issues were found in the areas highlighted in") + " ", 18, false, false, false, "");
			TextRun textRun2 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S38", "RED"), 18, true, false, false, "red");
			TextRun textRun3 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S39", "."), 18, false, false, false, "");
			TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Center, 18, false, false, false, "");
			textParagraph2.Content.Add(textRun);
			textParagraph2.Content.Add(textRun2);
			textParagraph2.Content.Add(textRun3);
			Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
			{
				textParagraph2
			}, 0.83d, 1.5d, 8d, 0.71d);
			groupShape.Elements.Add(shape2);


			TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S6", "Environment"), TextAlignmentType.Left, 12, false, true, false, "");
			bool hasFacilityAccessIssue = SurveyHelper.GetSelectedChoiceForTopicWithId(newOnsiteSurvey, "OSS_TP1000").ToUpper() == "YES";
			TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S40", "Facility Access Controls"), TextAlignmentType.Left, 12, false, false, false, hasFacilityAccessIssue ? "red" : "");
			textParagraph4.Level = TextIndentLevelType.Indent4;
			TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S14", "Users"), TextAlignmentType.Left, 12, false, true, false, "");
			// Information System Activity Review is judged from the user identification worksheet
			// alone, where the NewSEW variant uses the terminated-account issue types.
			bool hasActivityReviewIssue = EvidenceOfCompliance2.HasInformationSystemActivityReviewIssue(newUserIdentificationWorksheet);
			TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S41", "Information System Activity Review"), TextAlignmentType.Left, 12, false, false, false, hasActivityReviewIssue ? "red" : "");
			textParagraph6.Level = TextIndentLevelType.Indent4;
			bool hasTerminationProcedureIssue = EvidenceOfCompliance2.HasTerminationProcedureIssue(data, newSecurityExceptionWorksheet, newUserIdentificationWorksheet);
			TextParagraph textParagraph7 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S42", "Termination Procedures"), TextAlignmentType.Left, 12, false, false, false, hasTerminationProcedureIssue ? "red" : "");
			textParagraph7.Level = TextIndentLevelType.Indent4;
			bool hasAccessAuthorizationIssue = EvidenceOfCompliance2.HasUserAccessAuthorizationIssue(data, newNetworkShareSurvey, newUserIdentificationWorksheet);
			TextParagraph textParagraph8 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S43", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasAccessAuthorizationIssue ? "red" : "");
			textParagraph8.Level = TextIndentLevelType.Indent4;
			bool hasExistingSecurityMeasuresIssue = EvidenceOfCompliance2.HasExistingSecurityMeasuresIssue(newOnsiteSurvey);
			TextParagraph textParagraph9 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S44", "Existing Security Measures Related to Access Controls"), TextAlignmentType.Left, 12, false, false, false, hasExistingSecurityMeasuresIssue ? "red" : "");
			textParagraph9.Level = TextIndentLevelType.Indent4;
			bool hasPasswordManagementIssue = EvidenceOfCompliance2.HasPasswordManagementIssue(data, sa, newSecurityExceptionWorksheet);
			TextParagraph textParagraph10 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S45", "Password Management"), TextAlignmentType.Left, 12, false, false, false, hasPasswordManagementIssue ? "red" : "");
			textParagraph10.Level = TextIndentLevelType.Indent4;
			bool hasAdministrativeAccessIssue = EvidenceOfCompliance2.HasAdministrativeAccessControlIssue(sa);
			TextParagraph textParagraph11 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S46", "Administrative Access Control"), TextAlignmentType.Left, 12, false, false, false, hasAdministrativeAccessIssue ? "red" : "");
			textParagraph11.Level = TextIndentLevelType.Indent4;
			bool hasAuditControlsIssue = EvidenceOfCompliance2.HasAuditControlsIssue(data, newSecurityExceptionWorksheet);
			TextParagraph textParagraph12 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S47", "Audit Controls"), TextAlignmentType.Left, 12, false, false, false, hasAuditControlsIssue ? "red" : "");
			textParagraph12.Level = TextIndentLevelType.Indent4;
			bool hasPersonAuthenticationIssue = EvidenceOfCompliance2.HasPersonAuthenticationIssues(sa, newOnsiteSurvey);
			TextParagraph textParagraph13 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S48", "Person or Entity Authentication"), TextAlignmentType.Left, 12, false, false, false, hasPersonAuthenticationIssue ? "red" : "");
			textParagraph13.Level = TextIndentLevelType.Indent4;
			TextParagraph textParagraph14 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S49", "Wireless"), TextAlignmentType.Left, 12, false, true, false, "");
			bool hasWirelessAccessAuthorizationIssue = EvidenceOfCompliance2.HasWirelessAccessAuthorizationIssue(newOnsiteSurvey);
			TextParagraph textParagraph15 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S50", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasWirelessAccessAuthorizationIssue ? "red" : "");
			textParagraph15.Level = TextIndentLevelType.Indent4;
			// This check takes no arguments, so its result does not depend on this assessment's
			// inputs. The email check below is the same.
			bool hasWirelessAccessEstablishmentIssue = EvidenceOfCompliance2.HasWirelessAccessEstablishmentIssue();
			TextParagraph textParagraph16 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S51", "Access Establishment"), TextAlignmentType.Left, 12, false, false, false, hasWirelessAccessEstablishmentIssue ? "red" : "");
			textParagraph16.Level = TextIndentLevelType.Indent4;
			bool hasWorkforceSecurityIssue = EvidenceOfCompliance2.HasWirelessworkforceSecurityIssue(newSiteInterview, newOnsiteSurvey);
			TextParagraph textParagraph17 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S52", "Workforce Security"), TextAlignmentType.Left, 12, false, false, false, hasWorkforceSecurityIssue ? "red" : "");
			textParagraph17.Level = TextIndentLevelType.Indent4;
			// The left column has 15 paragraphs, one more than the NewSEW variant because of
			// Access Establishment.
			Shape shape3 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
			{
				textParagraph3,
				textParagraph4,
				textParagraph5,
				textParagraph6,
				textParagraph7,
				textParagraph8,
				textParagraph9,
				textParagraph10,
				textParagraph11,
				textParagraph12,
				textParagraph13,
				textParagraph14,
				textParagraph15,
				textParagraph16,
				textParagraph17
			}, 0.83d, 2.5d, 3.92d, 3.33d);
			groupShape.Elements.Add(shape3);

			TextParagraph textParagraph18 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S53", "Servers and Local Computers"), TextAlignmentType.Left, 12, false, true, false, "");
			// Malicious software protection is judged from data and the saved services list here,
			// not from issue types.
			bool hasMaliciousSoftwareIssue = EvidenceOfCompliance2.HasProtectionAgainstMaliciousSoftwareIssue(data, savedServices);
			TextParagraph textParagraph19 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S54", "Protection Against Malicious Software"), TextAlignmentType.Left, 12, false, false, false, hasMaliciousSoftwareIssue ? "red" : "");
			textParagraph19.Level = TextIndentLevelType.Indent4;
			bool hasApplicationAnalysisIssue = EvidenceOfCompliance2.HasApplicationAnalysisIssue(newOnsiteSurvey);
			TextParagraph textParagraph20 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S55", "Applications and Data Criticality Analysis"), TextAlignmentType.Left, 12, false, false, false, hasApplicationAnalysisIssue ? "red" : "");
			textParagraph20.Level = TextIndentLevelType.Indent4;
			bool hasBusinessAssociateIssue = EvidenceOfCompliance2.HasBusinessAssociateContractIssue(data, newOnsiteSurvey, newSecurityExceptionWorksheet, newComputerIdentificationWorksheet);
			TextParagraph textParagraph21 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S56", "Business Associate Agreements"), TextAlignmentType.Left, 12, false, false, false, hasBusinessAssociateIssue ? "red" : "");
			textParagraph21.Level = TextIndentLevelType.Indent4;
			TextParagraph textParagraph22 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S57", "Firewall"), TextAlignmentType.Left, 12, false, true, false, "");
			bool hasFirewallAccessAuthorizationIssue = EvidenceOfCompliance2.HasFirewallAccessAuthorizationIssue(newOnsiteSurvey);
			TextParagraph textParagraph23 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S58", "Access Authorization"), TextAlignmentType.Left, 12, false, false, false, hasFirewallAccessAuthorizationIssue ? "red" : "");
			textParagraph23.Level = TextIndentLevelType.Indent4;
			bool hasFirewallMaliciousSoftwareIssue = EvidenceOfCompliance2.HasFirewallProtectionAgainstMaliciousSoftwareIssue(newOnsiteSurvey);
			TextParagraph textParagraph24 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S59", "Protection Against Malicious Software"), TextAlignmentType.Left, 12, false, false, false, hasFirewallMaliciousSoftwareIssue ? "red" : "");
			textParagraph24.Level = TextIndentLevelType.Indent4;
			TextParagraph textParagraph25 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S60", "Email"), TextAlignmentType.Left, 12, false, true, false, "");
			bool hasEmailAnalysisIssue = EvidenceOfCompliance2.HasEmailApplicationsAndDataCriticalityAnalysis();
			TextParagraph textParagraph26 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S61", "Applications and Data Criticality Analysis"), TextAlignmentType.Left, 12, false, false, false, hasEmailAnalysisIssue ? "red" : "");
			textParagraph26.Level = TextIndentLevelType.Indent4;
			// Right column, 9 paragraphs, ending with the Email heading and its item.
			Shape shape4 = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
			{
				textParagraph18,
				textParagraph19,
				textParagraph20,
				textParagraph21,
				textParagraph22,
				textParagraph23,
				textParagraph24,
				textParagraph25,
				textParagraph26
			}, 5.17d, 2.5d, 3.92d, 3.33d);
			groupShape.Elements.Add(shape4);
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
			presentation.Slides.Add(slide);
		}

		/// <summary>
		/// Score slide: a risk meter built from up to two risk scores, and a weighted issue bar
		/// graph that compares current and previous issues. The title and the two captions are
		/// literal English strings, while the other slides look their text up through IL8NHelper.
		/// </summary>
		private static void RiskAndIssueScoreSlideNew(Presentation presentation, SlideLayout layout1, AssessmentData newData, AssessmentData oldData, List<IssueDetail> newIssueList, List<IssueDetail> oldIssueList, bool is3D, IReportStyle _reportStyle)
		{
			checked
			{
				GroupShape groupShape = new GroupShape();
				groupShape.ID = "1";
				groupShape.Name = "ShapeTree";
				groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
				List<int> riskScores = new List<int>();
				List<IssueDetail> currentIssues = new List<IssueDetail>();
				List<IssueDetail> previousIssues = new List<IssueDetail>();
				TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph("Risk and Issue Score", TextAlignmentType.Center, 44, false, false, false, "");
				Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
				{
					textParagraph
				}, 0.5d, 0.3d, 9d, 1.25d);
				groupShape.Elements.Add(shape);
				TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph("Risk Score", TextAlignmentType.Center, 18, false, false, false, "");
				Shape shape2 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
				{
					textParagraph2
				}, 3d, 1.64d, 3.83d, 0.4d);
				groupShape.Elements.Add(shape2);
				TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph("Issue Score", TextAlignmentType.Center, 18, false, false, false, "");
				Shape shape3 = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
				{
					textParagraph3
				}, 3d, 4.88d, 3.83d, 0.4d);
				groupShape.Elements.Add(shape3);

				// Scores are added current first, then previous, so riskScores holds 0, 1 or 2
				// values in that order. An empty list adds no score and becomes null for
				// GetIssueList, so an empty previous assessment is passed as null rather than as
				// an empty list.
				if (newIssueList.Count > 0)
				{
					int riskScore = Issue.CalculateRiskScore(newIssueList);
					riskScores.Add(riskScore);
					currentIssues = newIssueList;
				}
				else
				{
					currentIssues = null;
				}
				if (oldIssueList.Count > 0)
				{
					int riskScore = Issue.CalculateRiskScore(oldIssueList);
					riskScores.Add(riskScore);
					previousIssues = oldIssueList;
				}
				else
				{
					previousIssues = null;
				}
				// The meter image depends on the two Risk_Meter flags. With Risk_Meter2020 off,
				// the picture always gets the height argument 2.77. With it on, 2.77 is used only
				// when both scores are present, and 1.76 otherwise, including when there are no
				// scores at all.
				Bitmap riskMeterImage = RiskMeterUtil.GetRiskMeterImage(riskScores, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);
				if (!OfficeWordAPIUtil.Risk_Meter2020)
				{
					Picture picture = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 2.77, Color.White);
					groupShape.Elements.Add(picture);
				}
				else if (riskScores.Count == 2)
				{
					Picture picture = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 2.77, Color.White);
					groupShape.Elements.Add(picture);
				}
				else
				{
					Picture picture2 = OfficeWordAPIUtil.GetPicture(riskMeterImage, 0.59, 2.07, 8.95, 1.76, Color.White);
					groupShape.Elements.Add(picture2);
				}
				// The sorted dictionary returned by GetIssueList is what the issue bar graph
				// draws. It is built from the same current and previous lists, including their
				// null cases.
				SortedDictionary<int, List<IssueObj>> issueList = IssueUtil.GetIssueList(currentIssues, previousIssues);
				ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null;
				if (OfficeWordAPIUtil.ReportModernizationEnabled)
				{
					extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
				}
				// The picture height scales with the bitmap's pixel height, while the other
				// placement values stay fixed at 0, 5.28 and 10. Legacy multiplies by 3: a
				// 288-pixel bitmap gives 0.75 * 288 * 3 / 144 = 4.5. The other two branches give
				// 0.75 * 288 / 144 = 1.5 for the same bitmap.
				if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
				{
					Bitmap picPath = ChartsAndGraphs.IssueBarGraph(issueList, "Overall Weighted Issue Score", extraChartSettingsReportModernization);
					Picture picture3 = OfficeWordAPIUtil.GetPicture(picPath, 0.0, 5.28, 10.0, 0.75 * picPath.Height * 3.0 / 144.0, Color.White);
					groupShape.Elements.Add(picture3);
					picPath.Dispose();
				}
				else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
				{
					// Standard2D and Transparent3D call the same method with is3D. The caller
					// passes false for Standard2D and true for Transparent3D, so that flag is all
					// that separates them. Legacy ignores is3D and the alpha-based chart settings.
					Bitmap picPath2 = ChartsAndGraphs.IssueBarGraphBigger(issueList, "Overall Weighted Issue Score", is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
					Picture picture4 = OfficeWordAPIUtil.GetPicture(picPath2, 0.0, 5.28, 10.0, 0.75 * picPath2.Height / 144.0, Color.White);
					groupShape.Elements.Add(picture4);
					picPath2.Dispose();
				}
				else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap picPath3 = ChartsAndGraphs.IssueBarGraphBigger(issueList, "Overall Weighted Issue Score", is3D, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
					Picture picture5 = OfficeWordAPIUtil.GetPicture(picPath3, 0.0, 5.28, 10.0, 0.75 * picPath3.Height / 144.0, Color.White);
					groupShape.Elements.Add(picture5);
					picPath3.Dispose();
				}
				CommonSlideData commonSlideData = new CommonSlideData();
				commonSlideData.ShapeTree = groupShape;
				Slide slide = new Slide();
				slide.CommonSlideData = commonSlideData;
				slide.Layout = layout1;
				OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S4", "Click to add notes"));
				presentation.Slides.Add(slide);
			}
		}

		/// <summary>
		/// One issue slide: a heading with the title and score in points, then the Issue and
		/// Recommendation paragraphs. An Exception Explanation paragraph follows when the issue has
		/// a mitigation reason, and then any line items that
		/// Issue.AddIssueLineItemsToIssueReviewSlide adds. A non-empty MitigationReason strikes
		/// through the score and the recommendation text, but not the title or the issue text.
		/// Example: a title scored 10 with a reason shows as Title (10 pts) with "10 pts" struck
		/// through.
		/// </summary>
		private static void IssueSlide(Presentation presentation, SlideLayout layout1, IssueDetail issueDetail)
		{
			GroupShape groupShape = new GroupShape();
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S62", "Issue Review"), TextAlignmentType.Center, 44, false, false, false, "");
			TextRun textRun = OfficeWordAPIUtil.GetTextRun(issueDetail.Title + " (", 20, true, true, false, "");
			// The score is formatted with the current culture, followed by a literal pts suffix
			// that is not localized.
			TextRun textRun2 = OfficeWordAPIUtil.GetTextRun(issueDetail.Score.ToString() + " pts", 20, true, true, false, "");
			if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
			{
				textRun2.Strike = TextStrikeType.SingleStrike;
			}
			TextRun textRun3 = OfficeWordAPIUtil.GetTextRun(")", 20, true, true, false, "");
			// This paragraph is built with a plain constructor rather than GetTextParagraph, so it
			// gets no paragraph settings from the helper. Its three runs carry size 20 and their
			// own flags.
			TextParagraph textParagraph2 = new TextParagraph();
			textParagraph2.Content.Add(textRun);
			textParagraph2.Content.Add(textRun2);
			textParagraph2.Content.Add(textRun3);
			TextRun textRun4 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S63", "Issue: "), 20, true, true, false, "");
			TextRun textRun5 = OfficeWordAPIUtil.GetTextRun(issueDetail.Issue, 20, false, false, false, "");
			TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 20, true, true, false, "");
			textParagraph3.Content.Add(textRun4);
			textParagraph3.Content.Add(textRun5);
			TextRun textRun6 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S64", "Recommendation: "), 20, true, true, false, "");
			TextRun textRun7 = OfficeWordAPIUtil.GetTextRun(issueDetail.Recommendation, 20, false, false, false, "");
			TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 20, true, true, false, "");
			textParagraph4.Content.Add(textRun6);
			textParagraph4.Content.Add(textRun7);
			if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
			{
				textRun7.Strike = TextStrikeType.SingleStrike;
			}
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
			{
				textParagraph
			}, 0.5d, 0.3d, 9d, 1.25d);
			groupShape.Elements.Add(shape);
			List<TextParagraph> list = new List<TextParagraph>
			{
				textParagraph2,
				textParagraph3,
				textParagraph4
			};
			// The explanation paragraph is added after Recommendation and before any line items,
			// so it sits directly under the struck-through recommendation.
			if (!string.IsNullOrEmpty(issueDetail.MitigationReason))
			{
				TextRun textRun8 = OfficeWordAPIUtil.GetTextRun(IL8NHelper._getstring(HIPAAPowerPoint.category, "S65", "Exception Explanation") + ": ", 20, true, true, false, "");
				TextRun textRun9 = OfficeWordAPIUtil.GetTextRun(issueDetail.MitigationReason, 20, false, false, false, "");
				TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph("", TextAlignmentType.Left, 20, true, true, false, "");
				textParagraph5.Content.Add(textRun8);
				textParagraph5.Content.Add(textRun9);
				list.Add(textParagraph5);
			}
			// The two paragraphs and the list are passed by ref, so this call may add to or
			// replace them. The list shape below uses whatever list the call leaves. The 15 is
			// passed through unchanged.
			Issue.AddIssueLineItemsToIssueReviewSlide(issueDetail, ref textParagraph3, ref textParagraph4, ref list, 15);
			Shape shape2 = OfficeWordAPIUtil.GetListShape(list, 0.5d, 1.75d, 9d, 4.95d);
			groupShape.Elements.Add(shape2);
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			// Issue slides get their own note instead of the default placeholder.
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S66", "This is an issue slide.  One is created for each issue found.  Remove issues that you do not wish to highlight"));
			presentation.Slides.Add(slide);
		}

		/// <summary>
		/// Closing slide: a title and five fixed Indent2 items, laid out exactly like the agenda
		/// slide, with a note of its own in place of the default placeholder.
		/// </summary>
		private static void NextStepsSlide(Presentation presentation, SlideLayout layout1)
		{
			GroupShape groupShape = new GroupShape();
			groupShape.ID = "1";
			groupShape.Name = "ShapeTree";
			groupShape.ShapeProperties.TransformGroup2D = new TransformGroup2D();
			TextParagraph textParagraph = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S67", "Next Steps"), TextAlignmentType.Center, 44, false, false, false, "");
			TextParagraph textParagraph2 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S68", "Agree on List of Issues to Resolve"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph3 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S69", "Present Project Estimates and Costs"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph4 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S70", "Establish Timelines"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph5 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S71", "Set Milestones"), TextAlignmentType.Left, 32, false, false, false, "");
			TextParagraph textParagraph6 = OfficeWordAPIUtil.GetTextParagraph(IL8NHelper._getstring(HIPAAPowerPoint.category, "S72", "Get Signoff to Begin Work"), TextAlignmentType.Left, 32, false, false, false, "");
			textParagraph2.Level = TextIndentLevelType.Indent2;
			textParagraph3.Level = TextIndentLevelType.Indent2;
			textParagraph4.Level = TextIndentLevelType.Indent2;
			textParagraph5.Level = TextIndentLevelType.Indent2;
			textParagraph6.Level = TextIndentLevelType.Indent2;
			Shape shape = OfficeWordAPIUtil.GetShape(new List<TextParagraph>
			{
				textParagraph
			}, 0.5d, 0.3d, 9d, 1.25d);
			groupShape.Elements.Add(shape);
			Shape listShape = OfficeWordAPIUtil.GetListShape(new List<TextParagraph>
			{
				textParagraph2,
				textParagraph3,
				textParagraph4,
				textParagraph5,
				textParagraph6
			}, 0.5d, 1.75d, 9d, 4.95d);
			groupShape.Elements.Add(listShape);
			CommonSlideData commonSlideData = new CommonSlideData();
			commonSlideData.ShapeTree = groupShape;
			Slide slide = new Slide();
			slide.CommonSlideData = commonSlideData;
			slide.Layout = layout1;
			OfficeWordAPIUtil.AddSlideNotes(slide, IL8NHelper._getstring(HIPAAPowerPoint.category, "S73", "The Next Steps lists all recommendations for all issues. If you remove an issue, you should remove the corresponding recommendation."));
			presentation.Slides.Add(slide);
		}
	}
}
