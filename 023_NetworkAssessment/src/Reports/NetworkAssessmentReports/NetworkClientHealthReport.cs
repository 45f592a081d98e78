/*
 * Builds a Word "Health Report" that scores a network by its open issues and, when an earlier scan
 * is supplied, compares the two scans. GenerateAssessmentDocument is the entry point. It sets the
 * thread culture and report style, gathers the issue lists for the current and previous scans, and
 * then writes the document in order: cover, table of contents, overall health, resolved issues and
 * unresolved issues. It saves the document to the caller's stream. The section writers share the
 * _reportStyle field, which must be set before they run. They also rely on the bookmark names that
 * TableOfContent links to.
 */
using System;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.IO;

using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;

using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables.TableProperties;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Enums;

using System.Linq;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

using Independentsoft.Office.Word.Sections;
using System.Threading;

using Paragraph = Independentsoft.Office.Word.Paragraph;
using Run = Independentsoft.Office.Word.Run;
using Bitmap = System.Drawing.Bitmap;



using HorizontalAlignmentType = Independentsoft.Office.Word.HorizontalAlignmentType;
using Bookmark = Independentsoft.Office.Word.Bookmark;




namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	using Survey = global::NetworkAssessment.Survey.Model.Survey;

	public class NetworkClientHealthReport
	{
		/// <summary>
		/// The resource category passed, with a key and English text, to every
		/// IL8NHelper._getstring lookup in this class.
		/// </summary>
		public const string category = "ReportSummary"; //additional resx file names are appended to this category name;

		public bool displaySection = true;

		public int _inactiveUsers;
		public int _inactiveComputers;

		public int _webServerCount = 0;
		public int _printerCount = 0;
		public int _sqlServerCount = 0;
        public int _mxRecordCount = 0;

		public int _osSupportedCount = 0;
		public int _osExtendedSupportCount = 0;
		public int _osNotSupportedCount = 0;
		public int _osUnknown = 0;

		/// <summary>
		/// Set by GenerateAssessmentDocument. OverallHealth and ResolvedIssues read it for
		/// DateFormat and chart quality, so calling either of them first would dereference a null
		/// field.
		/// </summary>
		public IReportStyle _reportStyle;


        /// <summary>
        /// Runs GenerateAssessmentDocument into an in-memory stream and returns its bytes.
        /// Generation errors are caught and logged inside, so a failure before Save yields an empty
        /// array rather than an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
		AssessmentData data, bool makeReadOnly, Survey survey, List<IssueDetail> surveyIssues, Survey issueExceptionWorksheet,
		AssessmentData oldData, Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey oldIssueExceptionWorksheet, string[] savedServices,
        Issue.ReportParameterCollection reportParameterCollection,string reportName = "Health Report",
            bool isBaseline = false)
        {
			MemoryStream a = new MemoryStream();
			GenerateAssessmentDocument(theme, reportStyle, a, data, makeReadOnly, survey, surveyIssues, issueExceptionWorksheet,
				oldData, oldSurvey, oldSurveyIssues, oldIssueExceptionWorksheet, savedServices, reportParameterCollection, reportName, isBaseline);
			return a.ToArray();
		}
		
		public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
		AssessmentData data, bool makeReadOnly, Survey survey, List<IssueDetail> surveyIssues, Survey issueExceptionWorksheet,
		AssessmentData oldData, Survey oldSurvey, List<IssueDetail> oldSurveyIssues, Survey oldIssueExceptionWorksheet, string[] savedServices,
        Issue.ReportParameterCollection reportParameterCollection, string reportName = "Health Report",bool isBaseline = false)
        {
			// The caller's culture is captured here and restored after the try/catch. The report
			// can then switch cultures without leaving the thread changed.
			var curculture = Thread.CurrentThread.CurrentCulture;
			reportStyle.SetRunDateAd(data);
			data.reportStyle.SetRunDateAd(data);
		
			_reportStyle = reportStyle;

			//this is to determine which services are discoverable based od DetectedBy 
			data.BuildDetectByServiceList(savedServices);

			try
            {
                long time = DateTime.Now.Ticks;

                // The culture drives how the run dates and counts are formatted in the text. An
                // empty or null data.culture falls back to en-US.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Health reports are always portrait. GetPortraitPageSize below must agree with
                // this flag.
                _reportStyle.IsLandscape = false;
				_reportStyle.HeaderPadding = 80;



				OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
				ChartsAndGraphs chartutil = new ChartsAndGraphs(theme);



				//create word doc
				WordDocument doc = new WordDocument();



				//fix output of images from drawings. Seems a section is needed but cannot address more than one section
				PageMargins tmargins = OfficeWordAPIUtil.Margins; //for old section

				// The document gets a single section holding the shared margins and the portrait
				// page size, assigned before any content is added.
				Section s = new Section();

				s.PageMargins = tmargins;
				s.PageSize = _reportStyle.GetPortraitPageSize(); ;
				doc.Body.Section = s;


				//build the styles document - helped with weird line spacing https://answers.microsoft.com/en-us/msoffice/forum/msoffice_word-mso_win10/word-keeps-changing-my-single-spacing-to-159-szpx/0c3899bb-d89a-49f5-8950-2f600765e678
				doc.StyleDefinitions = (OfficeWordAPIUtil.CreateStyles());

				//build report name
				if (reportName == "Health Report")
				{
					reportName = IL8NHelper._getstring(category, "S142", "Health Report");
				}

				if (reportName == "Baseline Health Report")
				{
					reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
				}

				_reportStyle.SetHeadersAndFooters(doc, reportName, IL8NHelper._getstring(category, "S2", "NETWORK ASSESSMENT"));

				_reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S3", "Network Assessment"), reportName };
				
				_reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);



				// The previous scan's issues are gathered only when oldData is given, and the
				// previous survey issues are appended to them. oldIssueList stays null otherwise.
				// That null is what switches off every comparison part of the report below.
				List<IssueDetail> oldIssueList = null;
				if (oldData != null)
				{
					oldIssueList = Util.NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData, oldIssueExceptionWorksheet, null
						, savedServices,reportParameterCollection );

					if (oldSurveyIssues != null)
					{
						oldIssueList.AddRange(oldSurveyIssues);
					}
				}

				// The current issue list receives oldIssueList (possibly null) as a parameter, and
				// the current survey issues are appended afterwards.
				List<IssueDetail> issueList = Util.NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionWorksheet, oldIssueList
					, savedServices, reportParameterCollection );
				if (surveyIssues != null)
				{
					issueList.AddRange(surveyIssues);
				}

				//if we should adjust current list for baseline importing - then do so
				if (isBaseline && oldIssueList != null)
				{
					IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
				}

				// The compare flag mirrors the condition that adds the ResolvedIssues section
				// below. This keeps the contents entry and the bookmarked section in step.
				TableOfContent(doc, survey, data, (oldIssueList != null ? true : false));
				OfficeWordAPIUtil.AddPageBreak(doc);



				// Bookmark names here must match the ones TableOfContent links to ("RiskScore",
				// "ResolvedIssues", "UnresolvedIssues"), or the contents hyperlinks lead nowhere.
				OfficeWordAPIUtil.AddBookmark("RiskScore", doc, null, null);
				OverallHealth(doc, issueList, oldIssueList, data, oldData);
				OfficeWordAPIUtil.AddPageBreak(doc);


				if (oldIssueList != null)
				{
					OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc, null, null);
					ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
					OfficeWordAPIUtil.AddPageBreak(doc);
				}

				OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc, null, null);
				UnresolvedIssues(doc, issueList);

				// Save is the last step inside the try. If any earlier step throws, nothing is
				// written to outStream and the error is only logged.
				doc.Save(outStream);

			}
			catch (Exception ex)
            {
                ReportLogger.Log("Error generating document: " + ex);
            }

			Thread.CurrentThread.CurrentCulture = curculture;
		}

		/// <summary>
		/// Writes the numbered contents list as hyperlinks to the section bookmarks. With isCompare
		/// true the entries are 1 Overall Health, 2 Resolved Issues, 3 Unresolved Issues; otherwise
		/// Unresolved Issues becomes entry 2.
		/// </summary>
		public void TableOfContent(WordDocument doc, Survey survey, AssessmentData data, bool isCompare)
		{
			int iter = 1;
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), iter.ToString() + " - ", doc);
			iter++;

			if(isCompare)
			{
				OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), iter.ToString() + " - ", doc);
				iter++;
			}

			OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), iter.ToString() + " - ", doc);
			iter++;
		}

		/// <summary>
		/// Writes the Health Score section. The score is the sum of remaining unmitigated counts
		/// across all issues, so 0 means nothing open. When a previous scan exists, the method adds
		/// its date and the change between the two scores, then a bar chart.
		/// </summary>
		public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, AssessmentData data, AssessmentData olddata)
		{
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Center, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);


			// Health Score for the current scan: each issue contributes its remaining unmitigated
			// count.
			int total = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

			List<int> counts = new List<int>();

			string s1 = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
			s1 += " " + data.runDate.ToString(_reportStyle.DateFormat);
			// -1 marks "no previous scan". A real previous score is a sum of counts, so it is
			// never negative and the comparison branch below runs only when both oldIssueList and
			// olddata are present.
			int oldtotal = -1;
			if(oldIssueList != null && olddata != null)
			{
				s1 += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
				s1 += " " + olddata.runDate.ToString(_reportStyle.DateFormat) + ".";
				oldtotal = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
				counts.Add(oldtotal);
			}

			if(oldtotal >= 0 )
			{

				// Example: previous 5, current 6 gives "declined by 1 point". Previous 12, current
				// 9 gives "improved by 3 points". Equal totals give the "remains the same"
				// sentence. Only a diff above 1 uses the plural word.
				if (oldtotal < total)
				{
					int diff = total - oldtotal;
					s1 +=  " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by")
						+ " " + diff.ToString() + " " + (diff > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point"))  +".";
				}
				else if (oldtotal >= total)
				{
					if (oldtotal - total == 0)
						s1 += " " + IL8NHelper._getstring(category,  "S165", "The overall Health Score of the environment remains the same as the previous period.");
					else
					{
						int diff = oldtotal - total;
						s1 += " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by")
							+ " " + diff.ToString() + " " + (diff > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point"))  + ".";
					}

					// This spacer is added only in the improved or unchanged cases, before the
					// summary paragraph.
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
			}

			OfficeWordAPIUtil.AddParagraph(doc, s1, HorizontalAlignmentType.Center, false);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);



			// The chart is drawn for three chart-quality settings. Only Transparent3D passes true
			// for the third-dimension flag, and any other setting adds no chart. Each bitmap is
			// disposed once GetParagraphFromImageScale has turned it into a paragraph.
			if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				Bitmap hrow = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));

				// create image
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(hrow, 640, hrow.Height / 3, HorizontalAlignmentType.Center));

				hrow.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap hrow = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()));

				// create image
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(hrow, 640, hrow.Height / 3, HorizontalAlignmentType.Center));

				hrow.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap hrow = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList, oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()));

				// create image
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(hrow, 640, hrow.Height / 3, HorizontalAlignmentType.Center));

				hrow.Dispose();
			}

			OfficeWordAPIUtil.AddEmptyParagraph(doc);
		}

		/// <summary>
		/// Lists what got better between the two scans. For each old issue whose remaining
		/// unmitigated count went down, the method reports the drop, grouped by risk band. Requires
		/// non-null oldIssueList and olddata, which GenerateAssessmentDocument guarantees by
		/// calling it only when a previous scan exists.
		/// </summary>
		public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, AssessmentData data, AssessmentData olddata)
		{
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


			//count new issues by category
			Dictionary<string, int> newissuesCounts = issueList.ToDictionary(iss => iss.IssueCodeId, iss => IssueUtil.GetRemainingUnMitigated(iss));

            //go through old issues 
			List<IssueDetail> diffIssues = oldIssueList.Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueCodeId) ? newissuesCounts[iss.IssueCodeId] : 0)).ToList();

			//calculate totals
			int total = diffIssues.Select(issue => 
			{
				// Here "oldcount" holds the current-scan count from newissuesCounts, and
				// "currentcount" holds the old issue's count. The difference is therefore the
				// number resolved. Example: old 5, current 2 gives 3; old 4 with the code gone
				// gives 4; total 7.
				int oldcount = (newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0);
				int currentcount = IssueUtil.GetRemainingUnMitigated(issue);

				return currentcount - oldcount;
			}).Sum();

            string s1;
			if (total == 0)
			    s1 = IL8NHelper._getstring(category,  "S166", "No issues were") + " ";
			else if (total == 1)
				s1 = IL8NHelper._getstring(category, "S167", "One issues was") + " ";
			else
				s1 = total.ToString() + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";
			s1 += IL8NHelper._getstring(category, "S162", "resolved between ") + " " + olddata.runDate.ToString(_reportStyle.DateFormat) + " " + IL8NHelper._getstring(category, "S151", "and")
				+ " " + data.runDate.ToString(_reportStyle.DateFormat) + ".";

			OfficeWordAPIUtil.AddParagraph(doc, s1, HorizontalAlignmentType.Center, false);
			// Since each kept issue adds at least 1, total is 0 only when no issue qualified. In
			// that case the sentence alone is the section and the risk groups are skipped.
			if (total == 0) return;

			OfficeWordAPIUtil.AddEmptyParagraph(doc);

			// Risk bands by Score: above 70 is High, above 50 up to 70 is Medium, and 50 or less
			// is Low. The ranges don't overlap, so each resolved issue appears once.
			List<IssueDetail> highDiffIssues = diffIssues.Where(iss => iss.Score > 70).ToList();
			List<IssueDetail> meddiffIssues = diffIssues.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
			List<IssueDetail> lowdiffIssues = diffIssues.Where(iss => iss.Score <= 50).ToList();

			if (highDiffIssues.Any())
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (IssueDetail issue in highDiffIssues)
				{
					// Same per-issue difference as in the total above: the old issue's count minus
					// the current count for its code.
					int oldcount = (newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0);
					int currentcount = IssueUtil.GetRemainingUnMitigated(issue);


					Paragraph paragraph = new Paragraph();
					paragraph.Indentation = new Indentation();
					// Left indentation of 360 twentieths of a point (a quarter inch) for each
					// bulleted line.
					paragraph.Indentation.Left = 360;
					paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
					paragraph.Add(new Run(" " + issue.Title + " (" + (currentcount - oldcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(paragraph);
				}
			}
			if (meddiffIssues.Any())
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (IssueDetail issue in meddiffIssues)
				{
					int oldcount = (newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0);
					int currentcount = IssueUtil.GetRemainingUnMitigated(issue);


					Paragraph paragraph = new Paragraph();
					paragraph.Indentation = new Indentation();
					paragraph.Indentation.Left = 360;
					paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
					paragraph.Add(new Run(" " + issue.Title + " (" + (currentcount - oldcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(paragraph);
				}
			}
			if (lowdiffIssues.Any())
            {
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (IssueDetail issue in lowdiffIssues)
                {
					int oldcount = (newissuesCounts.ContainsKey(issue.IssueCodeId) ? newissuesCounts[issue.IssueCodeId] : 0);
					int currentcount = IssueUtil.GetRemainingUnMitigated(issue);


					Paragraph paragraph = new Paragraph();
					paragraph.Indentation = new Indentation();
					paragraph.Indentation.Left = 360;
					paragraph.Add(OfficeWordAPIUtil.GetBulletRun());
					paragraph.Add(new Run(" " + issue.Title + " (" + (currentcount - oldcount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(paragraph);
				}
			}
		}

		/// <summary>
		/// Writes the open issues as one table per risk band, using the same Score ranges as
		/// ResolvedIssues. A band appears only when its summed remaining count is positive. If all
		/// three sums are 0, a single "No issues detected" line is written instead.
		/// </summary>
		public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);


			List<IssueDetail> highIssues = issueList.Where(iss => iss.Score > 70).ToList();
			List<IssueDetail> medIssues = issueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
			List<IssueDetail> lowIssues = issueList.Where(iss => iss.Score <= 50).ToList();


			// Totals use remaining unmitigated counts, not the number of issues. A band holding
			// only fully mitigated issues therefore sums to 0 and gets no table.
			int highTotal = highIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
			int medTotal = medIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
			int lowTotal = lowIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();

			if (highTotal > 0 )
			{
				// The band header table is added before the issue table. IssuesTable only writes
				// rows for issues with a non-zero count, so a band shown here always gets at least
				// one row.
				Table risktable = OfficeWordAPIUtil.RiskTableHeaders("High");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(risktable);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				IssuesTable(doc, highIssues);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}
			if (medTotal > 0)
			{
				Table risktable = OfficeWordAPIUtil.RiskTableHeaders("Medium");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(risktable);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				IssuesTable(doc, medIssues);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}
			if (lowTotal > 0)
			{
				Table risktable = OfficeWordAPIUtil.RiskTableHeaders("Low");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(risktable);

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

				IssuesTable(doc, lowIssues );

				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}

			//no issues at all
			if (highTotal + medTotal + lowTotal == 0)
            {
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected")
					+ ".", HorizontalAlignmentType.Center, false, true);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}
		}


  
        /// <summary>
        /// Adds a one-column table with a row for each issue that still has remaining unmitigated
        /// items. Each row holds the title, the issue text, a Recommendation label with its text,
        /// and the number affected, separated by paired line breaks. The list passed in is sorted
        /// in place, but the callers pass lists freshly built with ToList.
        /// </summary>
        private static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
        {
			//sort by biggest number first
			issueList.Sort(new IssueDetailComparer());
			issueList.Reverse();


			Table summaryTable = OfficeWordAPIUtil.BasicTable();
            OfficeWordAPIUtil.CreateHeaderRow(new Paragraph[] {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center, true, false)
            }, new int[] { 100 }, "Center", summaryTable);


            foreach (IssueDetail iss in issueList)
			{
				int count = IssueUtil.GetRemainingUnMitigated(iss);
				// Issues whose remaining unmitigated count is 0 are left out of the table, even
				// though they remain in the band list.
				if (count == 0) continue;

				Paragraph[] data = new Paragraph[1];

				data[0] = OfficeWordAPIUtil.CreateParagraph(iss.Title, HorizontalAlignmentType.Center, true, true);

				Independentsoft.Office.Word.Run breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				data[0].Add(OfficeWordAPIUtil.CreateRun(iss.Issue, false));
				breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				data[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true));
				// The bold Recommendation label is always written. The recommendation text follows
				// only when the issue has one.
				if (!string.IsNullOrEmpty(iss.Recommendation))
				{
					data[0].Add(OfficeWordAPIUtil.CreateRun(iss.Recommendation, false));
				}

				breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				breakline = OfficeWordAPIUtil.CreateRun("", false);
				breakline.Add(new Break());
				data[0].Add(breakline);

				data[0].Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true, false));

                data[0].Add(OfficeWordAPIUtil.CreateRun((count.ToString() ?? ""), false));

                breakline = OfficeWordAPIUtil.CreateRun("", false);
                breakline.Add(new Break());
                data[0].Add(breakline);

                // Each issue becomes a single row spanning the full table width, matching the
                // single 100-width header column.
                OfficeWordAPIUtil.CreateRow(data, new int[] { 100 }, summaryTable, "", -1);
            } 
            

            doc.Body.Add(summaryTable);
        }
	}
}
