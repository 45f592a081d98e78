/*
 * Builds a Microsoft Cloud risk report as a Word document: a cover, a table of contents, and three
 * numbered sections covering an overview, a risk score meter and an issues summary chart.
 * GenerateAssessmentDocumentBytes wraps GenerateAssessmentDocument, which switches the thread
 * culture, sets page and style options and then calls the section methods in order, with a running
 * counter supplying the section numbers. Each section heading and its bookmark are built from the
 * same NumDots prefix plus a localized title, and the table of contents links to them through ids
 * derived from that text. Issue details are loaded once, edited in place and shared by the risk
 * score and issues summary sections. Errors during building are logged, not thrown.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports {
	/// <summary>
	/// Static report builder; every member is static, so one call sequence carries its per-run
	/// state in a RiskReport2Variables instance instead of in fields.
	/// </summary>
	public class RiskReport2 {
		/// <summary>
		/// Group key passed to every IL8NHelper lookup in this class, together with an S-code and
		/// the English fallback text.
		/// </summary>
		public const string category = "Microsoft Cloud";
		public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new RunContentColor();
		public static Independentsoft.Office.Word.Underline singleUnderline = new Underline(UnderlinePattern.Single);
		public static Run periodRun = new Run(".");
		public static Run periodRedBoldRun = new Run(".");

		/// <summary>
		/// Per-run state passed between the section methods: the style in use and an optional
		/// custom template supplied by the byte-array entry point.
		/// </summary>
		public class RiskReport2Variables {
			public IReportStyle _reportStyle;
			public CustomReportTemplate customReportTemplate = null;
		}

		/// <summary>
		/// Renders the whole report into an in-memory stream and returns its bytes; since doc.Save
		/// is the last step inside the try, a failure before saving yields an empty array rather
		/// than an exception.
		/// </summary>
		public static byte[] GenerateAssessmentDocumentBytes(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, CloudData data, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null) {
			RiskReport2.RiskReport2Variables riskReport2Variables = new RiskReport2.RiskReport2Variables();
			riskReport2Variables.customReportTemplate = passedCustomReportTemplate;
			MemoryStream memoryStream = new MemoryStream();
			GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, memoryStream, data, currentSurveys, riskReport2Variables);
			return memoryStream.ToArray();
		}

		/// <summary>
		/// Main builder; the caller owns outStream, which is written only by doc.Save at the end of
		/// a successful build.
		/// </summary>
		public static void GenerateAssessmentDocument(Issue.ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle, Stream outStream, CloudData data, List<NetworkAssessment.Survey.Model.Survey> currentSurveys, RiskReport2.RiskReport2Variables riskReport2Variables) {
			
			//Switches to the data's culture (English when none is set) so dates and conversions do not fail. Original culture is restored at end.
			var currentCulture = Thread.CurrentThread.CurrentCulture;
			// The caller's style object is stored and then modified below (orientation, header
			// padding, report name), so those changes are visible to the caller after this
			// returns.
			riskReport2Variables._reportStyle = reportStyle;
			
			
			//------------------------------------------------------------------------------------
			//------------------------------Document Building-------------------------------------
			//------------------------------------------------------------------------------------
			try {
				
				// A null or empty culture falls back to en-US; a culture name CultureInfo does not
				// recognise throws and lands in the catch below, so no document is saved.
				if (string.IsNullOrEmpty(data.culture)) {
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				} else {
					Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture);
				}

				// Forces portrait layout for this report whatever the style held before, matching
				// the portrait page size set on the section below.
				riskReport2Variables._reportStyle.IsLandscape = false;
				riskReport2Variables._reportStyle.HeaderPadding = 80;
				OfficeWordAPIUtil offb = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartAndGraph = new ChartsAndGraphs(theme);
				WordDocument doc = new Independentsoft.Office.Word.WordDocument();
				Independentsoft.Office.Word.Sections.PageMargins margins = OfficeWordAPIUtil.Margins;
				Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
				section.PageMargins = margins;
				section.PageSize = riskReport2Variables._reportStyle.GetPortraitPageSize();
				doc.Body.Section = section;
				// Modernized and legacy layouts use different style sets, and the same
				// ReportModernizationEnabled flag also chooses headers, the table of contents,
				// chart settings and the legend below.
				doc.StyleDefinitions = OfficeWordAPIUtil.ReportModernizationEnabled ? ReportModernUtil.CreateStylesReportModernization() : OfficeWordAPIUtil.CreateStyles();
				string headerText = IL8NHelper._getstring(RiskReport2.category, "S346", "Risk Report");
				string subReportNameText = IL8NHelper._getstring(RiskReport2.category, "S2", "MICROSOFT CLOUD ASSESSMENT");
				string text = IL8NHelper._getstring(RiskReport2.category, "S346", "Risk Report");
				string reportSubtitleText = IL8NHelper._getstring(RiskReport2.category, "S2", "MICROSOFT CLOUD ASSESSMENT");
				riskReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, headerText, subReportNameText, reportStyle, theme);
				if (OfficeWordAPIUtil.ReportModernizationEnabled) {
					riskReport2Variables._reportStyle.SetHeadersAndFootersReportModernization(doc, headerText, subReportNameText, reportStyle, theme);
				} else {
					riskReport2Variables._reportStyle.SetHeadersAndFooters(doc, headerText, subReportNameText);
				}
				// Subtitle comes first, then the report title, and the list is assigned before
				// AddCoverTable is called.
				riskReport2Variables._reportStyle.ReportName = new List<string>() { reportSubtitleText, text };
				riskReport2Variables._reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				// The table of contents is written before the sections and numbers its entries 1
				// to 3 itself, so it must follow the same order as the sections added below.
				TableOfContents(doc);
				// Section number, incremented after each section; for example the Risk Score
				// section gets 2, giving the heading prefix "2 - " for both its bookmark and its
				// heading.
				int count = 1;
				//--------------------------------------------------------------------------
				//---------- Overview ---------------
				//--------------------------------------------------------------------------
				AddBM(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S3", "Overview"));
				Overview(doc, riskReport2Variables, count);
				OfficeWordAPIUtil.AddPageBreak(doc);
				count += 1;

				//--------------------------------------------------------------------------
				//---------- Risk Score and Issues Summary --------
				//--------------------------------------------------------------------------				
				List<IssueDetail> issueList = null;
				// Loaded once and passed to both RiskScore and IssuesSummary, so both work from
				// the same list.
				issueList = MicrosoftCloudIssueUtil.GetIssueDetails(data, currentSurveys, null, reportParameterCollection);

				// Rewrites each issue's text in place: wherever the Microsoft Cloud
				// see-recommendations marker occurs, it is replaced with the localized S388 text,
				// so every later section shows the edited wording.
				foreach (var item in issueList) {
					string sublistItemText = item.Issue;

					if (sublistItemText.Contains(Issue.GetMicrosoftCloudSeeRecommendationsString())) {
						sublistItemText = sublistItemText.Replace(Issue.GetMicrosoftCloudSeeRecommendationsString(), IL8NHelper._getstring(RiskReport2.category, "S388", "."));
					}
					item.Issue = sublistItemText;
				}

				// The bookmark is placed just before the section heading, using the identical
				// numbered text, so the table of contents link lands on that heading.
				AddBM(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S85", "Risk Score"));

				RiskScore(doc, issueList, count, riskReport2Variables);
				OfficeWordAPIUtil.AddPageBreak(doc);
				count += 1;
				AddBM(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S350", "Issues Summary"));
				IssuesSummary(doc, issueList, riskReport2Variables, count);																		

				//remove pagebreaks at end of file...if exists
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
				doc.Save(outStream);
			} catch (System.Exception ex) {
				ReportLogger.Log("Error generating document: " + ex);
			}
			// Placed after the catch so the original culture is restored whether or not building
			// failed.
			Thread.CurrentThread.CurrentCulture = currentCulture;
		}

		/// <summary>
		/// Writes the Overview heading, using the same numbered text as its bookmark, followed by a
		/// fixed localized description paragraph.
		/// </summary>
		public static void Overview(WordDocument doc, RiskReport2.RiskReport2Variables riskReport2Variables, int count) {
			string overviewBM = NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S3", "Overview");
			OfficeWordAPIUtil.AddParagraphStyle(doc, overviewBM, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(RiskReport2.category, "S351", "The Microsoft Cloud is composed of various components and applications including Azure Active Directory, Microsoft Teams, OneDrive, Outlook and SharePoint.  Risks associated with using the Microsoft Cloud are grouped into operational and misconfiguration.  Some issues represent improvement in configuration desired to improve the Microsoft Secure Score.  Not all changes are necessary for every type of business. A qualified IT professional should always evaluate the benefits of implementing any particular control or recommendation, balancing it with business needs and cost."), HorizontalAlignmentType.Justified);
		}

		/// <summary>
		/// Writes the Risk Score heading and explanation, then a risk meter image driven by a
		/// single value in drawVars.
		/// </summary>
		public static void RiskScore(WordDocument doc, List<IssueDetail> issueList, int count, RiskReport2.RiskReport2Variables riskReport2Variables) {
			string riskScoreBM = NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S85", "Risk Score");
			string riskScoreParagraph = IL8NHelper._getstring(RiskReport2.category, "S352", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score reflects the risk associated with the highest risk issue.");
			OfficeWordAPIUtil.AddParagraphStyle(doc, riskScoreBM, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, riskScoreParagraph, HorizontalAlignmentType.Justified);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			List<int> drawVars = new List<int>();
			string issueString = "";
			// With issues, the meter shows Issue.CalculateRiskScore of the list and a follow-up
			// sentence is set; with none, the meter gets the value 1 and issueString stays empty,
			// so an empty paragraph is written after the image.
			if (issueList.Count > 0) {
				issueString = IL8NHelper._getstring(RiskReport2.category, "S353", "Several critical issues were identified.  Identified issues should be investigated and addressed according to the Management Plan.");
				drawVars.Add(Issue.CalculateRiskScore(issueList));
			} else {
				drawVars.Add(1);
			}
			bool riskMeter = OfficeWordAPIUtil.Risk_Meter;
			// Both meter flags are passed so the helper can pick the meter image variant.
			RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, drawVars, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, issueString, HorizontalAlignmentType.Justified);
		}

		/// <summary>
		/// Writes the Issues Summary heading and explanation, and only when issues exist adds a
		/// weighted score chart, a formula line and a legend table.
		/// </summary>
		public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList, RiskReport2.RiskReport2Variables riskReport2Variables, int count) {
			//--------------------------------------------------------------------------
			//---------- Issues Summary ---------------
			//--------------------------------------------------------------------------
			string issuesSummary = NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S350", "Issues Summary");
			string issuesSummarypText = IL8NHelper._getstring(RiskReport2.category, "S354", "This section contains a summary of issues detected during the assessment process and is based on industry-wide best practices. The Overall Issue Score grades the level of issues in the environment.  An Overall Issue score of zero (0) means no issues were detected in the environment.  It may not always be possible to achieve a zero score in all environments due to specific circumstances.");
			
			OfficeWordAPIUtil.AddParagraphStyle(doc, issuesSummary, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, issuesSummarypText, HorizontalAlignmentType.Justified);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
																						
			if (issueList.Count > 0) {
				List<IssueDetail> issueTruncatedList = new List<IssueDetail>();
				issueTruncatedList = null;
				// Groups the issues into a sorted map keyed by an int, which feeds both the bar
				// graph and the legend table so they show the same groups.
				SortedDictionary<int, List<IssueObj>> issueObjList = IssueUtil.GetIssueList(issueList, issueTruncatedList);

				// Extra chart settings are built only for the modernized layout; the legacy layout
				// passes null to the chart helpers.
				ExtraChartSettingsReportModernization extraChartSettingsReportModernization = OfficeWordAPIUtil.ReportModernizationEnabled ? new ExtraChartSettingsReportModernization(true, false, false, -1) : null;

				// One of three chart styles is chosen by the style's chart quality; any other
				// value adds no chart, but the formula line and legend below are still written.
				if (riskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy) {
					Bitmap issueBarGraph = ChartsAndGraphs.IssueBarGraph(issueObjList, IL8NHelper._getstring(RiskReport2.category, "S355", "Overall Weighted Issue Score"), extraChartSettingsReportModernization);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(issueBarGraph, HorizontalAlignmentType.Justified));
					// Each bitmap is disposed once its paragraph has been added to the body.
					issueBarGraph.Dispose();
				} else if (riskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D) {
					// Standard2D and Transparent3D share this helper and differ only in the
					// boolean argument, false here and true for Transparent3D.
					Bitmap issueBarGraph = ChartsAndGraphs.IssueBarGraphBigger(issueObjList, IL8NHelper._getstring(RiskReport2.category, "S355", "Overall Weighted Issue Score"), false, new ChartSettings(riskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
					// The larger bitmap is placed at width 640 and a third of its pixel height, so
					// a 1200-pixel-tall graph is inserted with height 400.
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarGraph, 640, issueBarGraph.Height / 3, HorizontalAlignmentType.Justified));
					issueBarGraph.Dispose();
				} else if (riskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D) {
					Bitmap issueBarGraph = ChartsAndGraphs.IssueBarGraphBigger(issueObjList, IL8NHelper._getstring(RiskReport2.category, "S355", "Overall Weighted Issue Score"), true, new ChartSettings(riskReport2Variables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(issueBarGraph, 640, issueBarGraph.Height / 3, HorizontalAlignmentType.Justified));
					issueBarGraph.Dispose();
				} 				

				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				// The label run is created with its first flag set, unlike the formula run, and
				// both are joined in one left-aligned paragraph.
				Run textRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(RiskReport2.category, "S356", "Weighted Score:") + " ", true, false, false);
				Run weightedText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(RiskReport2.category, "S357", "Risk Score x Number of Incidents = Total points: Total percent (%)"), false, false, false);
				Paragraph weightedParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
				weightedParagraph.Add(textRun);
				weightedParagraph.Add(weightedText);
				doc.Body.Add(weightedParagraph);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);

				if (OfficeWordAPIUtil.ReportModernizationEnabled) {
					// The boolean argument is true only for Transparent3D, so the legend matches
					// the chart style chosen above.
					ReportModernUtil.IssueGraphLegendTableReportModernization(issueObjList, doc, riskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(riskReport2Variables._reportStyle.GetAlphaValue()));					
				} else {
					ChartsAndGraphs.IssueGraphLegendTable(issueObjList, doc, riskReport2Variables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(riskReport2Variables._reportStyle.GetAlphaValue()));
				}
			} 
		}

		/// <summary>
		/// Writes the table of contents for the three sections, followed by a page break.
		/// </summary>
		public static void TableOfContents(WordDocument doc) {
			//--------------------------------------------------------------------------
			//---------- Table of Contents -------------
			//--------------------------------------------------------------------------
			if (OfficeWordAPIUtil.ReportModernizationEnabled) {
				OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(RiskReport2.category, "S65", "Table of Contents"), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				int count = 1;
				// The numbered link text is built from the same NumDots prefix and localized title
				// that GenerateAssessmentDocument uses for the bookmarks.
				ReportModernUtil.AddBookmarkHyperlinkMsCloudReportModernization(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S3", "Overview"), IL8NHelper._getstring(RiskReport2.category, "S3", "Overview"), count);
				count += 1;
				ReportModernUtil.AddBookmarkHyperlinkMsCloudReportModernization(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S85", "Risk Score"), IL8NHelper._getstring(RiskReport2.category, "S85", "Risk Score"), count);
				count += 1;
				ReportModernUtil.AddBookmarkHyperlinkMsCloudReportModernization(doc, NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S350", "Issues Summary"), IL8NHelper._getstring(RiskReport2.category, "S350", "Issues Summary"), count);
				OfficeWordAPIUtil.AddPageBreak(doc);
			} else {
				OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(RiskReport2.category, "S65", "Table of Contents"), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				int count = 1;
				// In the legacy layout each entry's bookmark id is derived from the same numbered
				// text that AddBM uses, so a change to the numbering or titles must be made in
				// both places or the links lose their targets.
				RiskReport2.AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S3", "Overview"), 0);
				count += 1;
				RiskReport2.AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S85", "Risk Score"), 0);
				count += 1;
				RiskReport2.AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(RiskReport2.category, "S350", "Issues Summary"), 0);
				OfficeWordAPIUtil.AddPageBreak(doc);
			}
		}

		/// <summary>
		/// Builds a section prefix from up to three levels, leaving out any level passed as -1 or
		/// less; for example (2) gives "2 - " and (1, 3) gives "1.3 - ".
		/// </summary>
		public static string NumDots(int count, int count2 = -1, int count3 = -1) {
			string retstring = count.ToString() ?? "";
			if (count2 > -1) {
				retstring += "." + count2.ToString();
			}
			if (count3 > -1) {
				retstring += "." + count3.ToString();
			}
			retstring += " - ";
			return retstring;
		}

		/// <summary>
		/// Looks up the bookmark id for the visible link text and adds a hyperlink to it; this file
		/// always passes empty nonBMText and indent 0.
		/// </summary>
		public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent) {
			string BMtext = SurveyResults.GetBookmarkId(hyperlinkText);
			OfficeWordAPIUtil.AddHyperlinkToBookmark(BMtext, hyperlinkText, nonBMText, doc, indent);
		}

		public static void AddBM(WordDocument doc, string textToConvertForBMid) {
			// Adds a bookmark whose id comes from SurveyResults.GetBookmarkId of the given text,
			// so it matches hyperlinks built from the same text.
			OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, null, null);
		}

	}

}
