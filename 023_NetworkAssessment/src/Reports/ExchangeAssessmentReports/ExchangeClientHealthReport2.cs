/*
 * Builds a Word health report for an Exchange assessment and, when a previous scan is supplied,
 * compares it with the current one. GenerateAssessmentDocument sets the thread culture from the
 * scan data, prepares the page section, styles, headers and cover page, then gathers the issue
 * lists: current scan plus survey issues, and old scan plus old survey issues when oldData is
 * given. It then writes the table of contents, Overall Health, Resolved Issues (compare mode only)
 * and Unresolved Issues in that order before saving to the stream. The section methods depend on
 * _reportStyle and the dictionary fields, which each call to GenerateAssessmentDocument replaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Drawing;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using static NetworkAssessment.Issue;
using NetworkAssessment.Exchange2.Data;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.ExchangeAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Run = Independentsoft.Office.Word.Run;
using Section = Independentsoft.Office.Word.Sections.Section;
using SectionType = Independentsoft.Office.Word.Sections.SectionType;
using Table = Independentsoft.Office.Word.Tables.Table;
using TabStop = Independentsoft.Office.Word.TabStop;


namespace NetworkAssessment.Reports.ExchangeAssessmentReports
{
    public class ExchangeClientHealthReport2
    {
		//reference category for localization (IL8N) tags
        public const string category = "ReportSummary";


		
		/// <summary>
		/// Replaced with a new empty dictionary on every GenerateAssessmentDocument call and then
		/// filled by ExchangeReportLogic2.GetQuotaDictionaries, so nothing carries over from a
		/// previous report built by the same instance.
		/// </summary>
		Dictionary<string, long> mailboxSizeDictionary = new Dictionary<string, long>();
		Dictionary<string, long> mailboxQuotaDictionary = new Dictionary<string, long>();
        Dictionary<string, SortedDictionary<string, string>> usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
		

		
		/// <summary>
		/// Assigned at the start of GenerateAssessmentDocument; OverallHealth reads it for chart
		/// quality, so calling that method on a fresh instance before generation would hit a null
		/// reference.
		/// </summary>
		public IReportStyle _reportStyle;
		
        /// <summary>
        /// Renders into an in-memory stream and returns its bytes. Errors are logged inside
        /// GenerateAssessmentDocument, not thrown, so a failure before doc.Save yields an empty
        /// array instead of an exception.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle ,ExchangeAssessment2 data, List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet, ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Health Report", bool isBaseline = false )
        {
            var memorystream = new MemoryStream();
            GenerateAssessmentDocument(reportParameterCollection, theme, reportStyle, memorystream, data, surveyIssues, issueExceptionWorksheet, oldData, oldSurveyIssues, oldIssueExceptionWorksheet, reportName, isBaseline);
            return memorystream.ToArray();
        }

        /// <summary>
        /// oldData, oldSurveyIssues and oldIssueExceptionWorksheet are optional; leaving oldData
        /// null produces a single-scan report with no Resolved Issues section and no score
        /// comparison.
        /// </summary>
        public void GenerateAssessmentDocument(ReportParameterCollection reportParameterCollection, ReportTheme theme, IReportStyle reportStyle , Stream outStream, ExchangeAssessment2 data ,List<IssueDetail> surveyIssues, Survey.Model.Survey issueExceptionWorksheet ,ExchangeAssessment2 oldData, List<IssueDetail> oldSurveyIssues, Survey.Model.Survey oldIssueExceptionWorksheet, string reportName = "Health Report", bool isBaseline = false)
        {
			// The caller's culture is saved here and restored after the try/catch, so it is put
			// back even when generation fails and the error is only logged.
			CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _reportStyle = reportStyle;
            try
            {
                long startTime = DateTime.Now.Ticks;
                //set-up the culture (using the language)
                if (string.IsNullOrEmpty(data.Culture)) System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(data.Culture);

        


                // Forces portrait layout for this report whatever the shared style object held
                // before.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsUtil = new ChartsAndGraphs(theme);

                WordDocument doc = new WordDocument();

                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;


                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                // Only the two default English names are swapped for localized strings; any other
                // report name is used exactly as passed.
                if (reportName == "Health Report" )
                {
                    reportName = IL8NHelper._getstring( category,  "S142",  "Health Report");
                }
                if (reportName == "Baseline Health Report")
                {
                    reportName = IL8NHelper._getstring(category, "S164", "Baseline Health Report");
                }
                _reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, IL8NHelper._getstring(category, "S172", "EXCHANGE ASSESSMENT"), reportStyle, theme, "");
                // The two entries are read by AddCoverTable on the next line, so they must be set
                // before the cover is added.
                _reportStyle.ReportName = new List<string>{IL8NHelper._getstring(category, "S173", "Exchange Assessment"), reportName };

                _reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				mailboxSizeDictionary = new Dictionary<string, long>();
				mailboxQuotaDictionary = new Dictionary<string, long>();
				usersDictionary = new Dictionary<string, SortedDictionary<string, string>>();
				// Needed only to satisfy the GetQuotaDictionaries signature; its contents are not
				// used afterwards.
				var archiveQuotaDictionary = new Dictionary<string, string>();
				ExchangeReportLogic2.GetQuotaDictionaries(data, ref mailboxSizeDictionary, ref mailboxQuotaDictionary, ref usersDictionary, ref archiveQuotaDictionary);
				// Stays null when there is no previous scan, and that null is the switch that
				// turns off every comparison feature further down.
				var oldIssueList = (List<IssueDetail>) null;
				
				
		
				if (oldData != null)
				{
					// The previous scan is evaluated with no earlier list (null), while the
					// current scan below receives oldIssueList as its comparison input.
					oldIssueList = ExchangeIssueUtil.GetIssueDetails(oldData, oldIssueExceptionWorksheet, null, reportParameterCollection);
					if (oldSurveyIssues != null)
					{
						oldIssueList.AddRange(oldSurveyIssues);
					}
				}

                var issueList = ExchangeIssueUtil.GetIssueDetails(data, issueExceptionWorksheet, oldIssueList, reportParameterCollection);

                //also grab issues from survey.
			    if (surveyIssues != null )
			    {
			        issueList.AddRange(surveyIssues);
			    }


                // Baseline adjustment needs both the flag and a previous issue list; without old
                // data the flag has no effect.
                if (isBaseline && oldIssueList != null)
                {
                    IssueUtil.AdjustNewIssuesToBaseline(issueList, oldIssueList);
                }
				
                // The compare flag must match the condition guarding the ResolvedIssues section
                // below, otherwise the contents would link to a bookmark that does not exist.
                TableOfContent(doc, oldIssueList != null);
				OfficeWordAPIUtil.AddPageBreak(doc);


				// Each bookmark is placed just before its section heading, and these names must
				// match the ones used in TableOfContent.
				OfficeWordAPIUtil.AddBookmark("RiskScore", doc);
				
				OverallHealth(doc, issueList, oldIssueList, data, oldData);
				
				OfficeWordAPIUtil.AddPageBreak(doc);
				
				if (oldIssueList != null)
				{
					OfficeWordAPIUtil.AddBookmark("ResolvedIssues", doc);
					ResolvedIssues(doc, issueList, oldIssueList, data, oldData);
					OfficeWordAPIUtil.AddPageBreak(doc);
				}
				
				OfficeWordAPIUtil.AddBookmark("UnresolvedIssues", doc);
				UnresolvedIssues(doc, issueList);
                // Saving is the last step inside the try, so any earlier failure leaves outStream
                // untouched.
                doc.Save(outStream);
			}
			catch (Exception e)
			{
				ReportLogger.Log("Error generating document: " + e);
			}
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Writes one hyperlink per section with sequential page numbers, assuming each section
        /// fills one page. With isCompare true the entries get 1, 2 and 3 (Overall Health,
        /// Resolved, Unresolved); without it Unresolved Issues gets 2. The modern layout passes the
        /// number itself, the legacy layout a "1 - " style prefix.
        /// </summary>
        public void TableOfContent(WordDocument doc, bool isCompare)
		{
			if (OfficeWordAPIUtil.ReportModernizationEnabled)
			{
				int iPageNumber = 1;
				OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), iPageNumber, doc);
				iPageNumber++;
				if (isCompare)
				{
					ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), iPageNumber, doc);
					iPageNumber++;
				}
				ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), iPageNumber, doc);
				iPageNumber++;
			}
			else
			{
				int iPageNumber = 1;
				OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S139", "Table of Contents"), "Heading 1");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", IL8NHelper._getstring(category, "S143", "Overall Health"), iPageNumber + " - ", doc);
				iPageNumber++;
				if (isCompare)
				{
					OfficeWordAPIUtil.AddHyperlinkToBookmark("ResolvedIssues", IL8NHelper._getstring(category, "S144", "Resolved Issues"), iPageNumber + " - ", doc);
					iPageNumber++;
				}
				OfficeWordAPIUtil.AddHyperlinkToBookmark("UnresolvedIssues", IL8NHelper._getstring(category, "S145", "Unresolved Issues"), iPageNumber + " - ", doc);
				iPageNumber++;
			}
		}
		
		/// <summary>
		/// The Health Score is the sum of GetRemainingUnMitigated over all issues; lower is better,
		/// and comparison text and bars for the previous scan appear only when both old arguments
		/// are non-null.
		/// </summary>
		public void OverallHealth(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeAssessment2 data, ExchangeAssessment2 olddata)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S143", "Overall Health"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S163", "The overall risk to the environment is measured by the number of issues detected. An ideal environment would have a Health Score of 0 (indicating no risks found).  The higher the score, the more likely a security, availability, or performance related incident will occur."), HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// Example: three issues with 4, 0 and 2 remaining unmitigated give a Health Score of
			// 6.
			int criticalIssueCount = issueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
            var issueCounts = new List<int>();
			
			string sText = IL8NHelper._getstring(category, "S160", "The most recent scan was performed");
			sText = sText + " " + data.runDate;
			// -1 marks the absence of a previous scan, since a real sum of remaining counts is
			// never negative.
			int criticalIssueCountOld = -1;
			if (oldIssueList != null && olddata != null)
			{
				sText += ".  " + IL8NHelper._getstring(category, "S159", "The previous scan was performed");
				sText = sText + " " + olddata.runDate + ".";
				criticalIssueCountOld = oldIssueList.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
                issueCounts.Add(criticalIssueCountOld);
			}
			if (criticalIssueCountOld >= 0)
			{
				// A higher current score means more open issues, so it is reported as a decline.
				// Example: old 9, new 10 gives "declined by 1 point", singular because the
				// difference is not above 1.
				if (criticalIssueCountOld < criticalIssueCount)
				{
					int decreaseAmount = criticalIssueCount - criticalIssueCountOld;
					sText = sText + " " + IL8NHelper._getstring(category, "S158", "The overall Health Score of the environment has declined by") + " " + decreaseAmount + " " + (decreaseAmount > 1 ?IL8NHelper._getstring(category, "S156", "points"): IL8NHelper._getstring(category, "S174", "point")) + ".";
				}
				else if (criticalIssueCountOld >= criticalIssueCount)
				{
                    // Example: old 12, new 9 gives "improved by 3 points"; equal scores give the
                    // "remains the same" sentence instead.
                    if (criticalIssueCountOld - criticalIssueCount == 0 )
                        sText = sText + " " + IL8NHelper._getstring(category, "S165", "The overall Health Score of the environment remains the same as the previous period.");

                    else
                    {
                        int increaseAmount = criticalIssueCountOld - criticalIssueCount;
                        sText = sText + " " + IL8NHelper._getstring(category, "S157", "The overall Health Score of the environment has improved by") + " " + increaseAmount + " " + (increaseAmount > 1 ? IL8NHelper._getstring(category, "S156", "points") : IL8NHelper._getstring(category, "S174", "point")) + ".";
                    }
					
					// This extra blank paragraph is added only when the score held or improved,
					// before the summary text is written.
					OfficeWordAPIUtil.AddEmptyParagraph(doc);
				}
			}
			OfficeWordAPIUtil.AddParagraph(doc, sText, HorizontalAlignmentType.Center);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
	
			ExtraChartSettingsReportModernization extraSet = new ExtraChartSettingsReportModernization(true,true,true);
			
			
			// Legacy and Standard2D draw the same flat chart and Transparent3D passes true for the
			// 3D option; any other quality value adds no chart at all.
			if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
			{
				Bitmap bmp = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList,oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()),extraSet);

                // The image is placed at width 640 and one third of the bitmap's pixel height; the
                // bitmap is disposed once it has been converted to a paragraph.
                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
				bmp.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
			{
				Bitmap bmp = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList,oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), false, new ChartSettings(_reportStyle.GetAlphaValue()),extraSet);

                doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
				bmp.Dispose();
			}
			else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
			{
				Bitmap bmp = ChartsAndGraphs.IssueSumsBarGraphBigger(issueList,oldIssueList, IL8NHelper._getstring(category, "S155", "Health Score"), true, new ChartSettings(_reportStyle.GetAlphaValue()), extraSet);
				
				doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, (bmp.Height / 3), HorizontalAlignmentType.Center));
				bmp.Dispose();
			}
			
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
		}
		
		
		
		
		
		
		/// <summary>
		/// Must only be called with a non-null oldIssueList and olddata; GenerateAssessmentDocument
		/// guarantees this by calling it only in compare mode.
		/// </summary>
		public void ResolvedIssues(WordDocument doc, List<IssueDetail> issueList, List<IssueDetail> oldIssueList, ExchangeAssessment2 data, ExchangeAssessment2 olddata)
		{
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S144", "Resolved Issues"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// Maps each current issue type to its remaining count. Every item must be an
			// ExchangeIssueDetail for the Cast, and each type may appear only once or ToDictionary
			// throws, which GenerateAssessmentDocument catches and logs.
			Dictionary<ExchangeIssueType, int> newissuesCounts = issueList.Cast<ExchangeIssueDetail>().ToDictionary(iss => iss.IssueType, iss => IssueUtil.GetRemainingUnMitigated(iss));
			// An old issue counts as resolved when its old remaining count exceeds the current
			// count for the same type, with a missing type counting as 0. Example: old 5, new 2
			// qualifies; old 2, new 5 does not.
			var resolvedIssueList = oldIssueList.Cast<ExchangeIssueDetail>().Where(iss => IssueUtil.GetRemainingUnMitigated(iss) > (newissuesCounts.ContainsKey(iss.IssueType) ? newissuesCounts[iss.IssueType] : 0)).ToList();
			// Sums the per-type reductions; for the example above (old 5, new 2) this contributes
			// 3.
			int resolvedIssueCount = resolvedIssueList.Select(issue =>
			{
				int newissuesCount = newissuesCounts.ContainsKey(issue.IssueType) ? newissuesCounts[issue.IssueType] : 0;

				var olderissuesCount = IssueUtil.GetRemainingUnMitigated(issue);
				return olderissuesCount - newissuesCount;
			}).Sum();
			string sText;
			// Picks singular, plural or "no issues" wording, so the count 1 is written as words
			// instead of a digit.
			if (resolvedIssueCount == 0)
				sText = IL8NHelper._getstring(category, "S166", "No issues were") + " ";
			else if (resolvedIssueCount == 1)
				sText = IL8NHelper._getstring(category, "S167", "One issue was") + " ";
			else
				sText = resolvedIssueCount + " " + IL8NHelper._getstring(category, "S168", "issues were") + " ";

			sText = sText + IL8NHelper._getstring(category, "S162", "resolved between ") + " " + olddata.runDate + " " + IL8NHelper._getstring(category, "S151", "and")  + " " + data.runDate + ".";
			
			OfficeWordAPIUtil.AddParagraph(doc,sText, HorizontalAlignmentType.Center);
			
			// With nothing resolved only the sentence is written and the risk lists are skipped.
			if (resolvedIssueCount == 0) return;
			
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			// Bands use the old issue's Score: above 70 is high, above 50 up to 70 is medium, 50
			// or less is low, so every issue lands in exactly one band.
			var highRiskIssues = resolvedIssueList.Where(iss => iss.Score > 70).ToList();
			var medRiskIssues = resolvedIssueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
			var lowRiskIssues = resolvedIssueList.Where(iss => iss.Score <= 50).ToList();
			if (highRiskIssues.Any())
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S150", "High Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (var queueissue in highRiskIssues)
				{
					// The bullet repeats the per-type reduction used in the total, so the bullets
					// in all three bands add up to resolvedIssueCount.
					var newissuesCount = newissuesCounts.ContainsKey(queueissue.IssueType) ? newissuesCounts[queueissue.IssueType] : 0;
					var olderissuesCount = IssueUtil.GetRemainingUnMitigated(queueissue);
					var par = new Paragraph();
					par.Indentation = new Indentation();
					par.Indentation.Left = 360;//indention 1/4" left
					par.Add(OfficeWordAPIUtil.GetBulletRun());
					par.Add(new Run(" " + queueissue.Title + " (" + (olderissuesCount - newissuesCount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(par);
				}
			}
			if (medRiskIssues.Any())
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S149", "Medium Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (var queueissue in medRiskIssues)
				{
					var newissuesCount = newissuesCounts.ContainsKey(queueissue.IssueType) ? newissuesCounts[queueissue.IssueType] : 0;
					var olderissuesCount = IssueUtil.GetRemainingUnMitigated(queueissue);
					var par = new Paragraph();
					par.Indentation = new Indentation();
					par.Indentation.Left = 360;//indention 1/4" left
					par.Add(OfficeWordAPIUtil.GetBulletRun());
					par.Add(new Run(" " + queueissue.Title + " (" + (olderissuesCount - newissuesCount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(par);
				}
			}
			if (lowRiskIssues.Any())
			{
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S148", "Low Risk"), HorizontalAlignmentType.Center, false, false, true);
				foreach (var queueissue in lowRiskIssues)
				{
					var newissuesCount = newissuesCounts.ContainsKey(queueissue.IssueType) ? newissuesCounts[queueissue.IssueType] : 0;
					var olderissuesCount = IssueUtil.GetRemainingUnMitigated(queueissue);
					var par = new Paragraph();
					par.Indentation = new Indentation();
					par.Indentation.Left = 360;//indention 1/4" left
					par.Add(OfficeWordAPIUtil.GetBulletRun());
					par.Add(new Run(" " + queueissue.Title + " (" + (olderissuesCount - newissuesCount) + " " + IL8NHelper._getstring(category, "S161", "resolved") + ")"));
					doc.Body.Add(par);
				}
			}
			
		}
		
		/// <summary>
		/// Groups current issues into the same score bands as ResolvedIssues and writes one header
		/// table plus one issues table per band that still has open items.
		/// </summary>
		public void UnresolvedIssues(WordDocument doc, List<IssueDetail> issueList){
			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S145", "Unresolved Issues"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc);
			
			
			var highRiskIssues = issueList.Where(iss => iss.Score > 70).ToList();
			var medRiskIssues = issueList.Where(iss => iss.Score <= 70 && iss.Score > 50).ToList();
			var lowRiskIssues = issueList.Where(iss => iss.Score <= 50).ToList();

			// A band is skipped when its summed remaining count is 0, so a band whose issues are
			// all mitigated gets no header or table.
			int highIssueCount = highRiskIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
			if (highIssueCount > 0)
			{
			
				// The band header is a separate table from RiskTableHeaders, added before the
				// issues table that IssuesTable builds.
				Table tbl = OfficeWordAPIUtil.RiskTableHeaders("High");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(tbl);
				
				
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				IssuesTable(doc, highRiskIssues);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}

			int medIssueCount = medRiskIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
			if (medIssueCount > 0)
			{
				Table tbl = OfficeWordAPIUtil.RiskTableHeaders("Medium");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(tbl);
				
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				IssuesTable(doc, medRiskIssues);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}

			int lowIssueCount = lowRiskIssues.Select(iss => IssueUtil.GetRemainingUnMitigated(iss)).Sum();
			if (lowIssueCount > 0)
			{
				Table tbl = OfficeWordAPIUtil.RiskTableHeaders("Low");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				doc.Body.Add(tbl);
				
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				IssuesTable(doc, lowRiskIssues);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}

			// Covers both an empty issue list and a list whose issues are all fully mitigated.
			if (highIssueCount + medIssueCount + lowIssueCount == 0)
			{
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S147", "No issues detected") + ".", HorizontalAlignmentType.Center, false, true);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}
			
			
			
			
			
		}
		
		
		
		/// <summary>
		/// Sorts the passed list in place, so callers see the new order; UnresolvedIssues passes
		/// freshly built band lists, leaving the full issue list unchanged.
		/// </summary>
		static void IssuesTable(WordDocument doc, List<IssueDetail> issueList)
		{
			// Sorting with IssueDetailComparer and then reversing yields the comparer's descending
			// order.
			issueList.Sort(new IssueDetailComparer());
			issueList.Reverse();
			// Builds a one-column table; the width array {100} gives that single column the full
			// width for both header and rows.
			Table tbl = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
			ReportModernUtil.CreateHeaderRowReportModernization(new Paragraph[] {OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S146", "Risk Factors"), HorizontalAlignmentType.Center, true)},new[]{100},"Center",tbl,true, false, OfficeWordAPIUtil.ReportModernizationTableType);
			
			
			foreach (IssueDetail issue in issueList)
			{
				int cCurrCount = IssueUtil.GetRemainingUnMitigated(issue);
				// Issues whose remaining unmitigated count is 0 get no row, though they still sit
				// in the sorted list.
				if (cCurrCount == 0)//don't show unless there is something to show
					continue;

				// Each issue is one cell holding title, issue text, recommendation label and
				// number affected, separated by pairs of line breaks.
				Paragraph cell = OfficeWordAPIUtil.CreateParagraph(issue.Title, HorizontalAlignmentType.Center, true, true);
				AddLineBreak(cell);
				AddLineBreak(cell);
				cell.Add(OfficeWordAPIUtil.CreateRun(issue.Issue));
				AddLineBreak(cell);
				AddLineBreak(cell);
				cell.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S140", "Recommendation") + ": ", true, true));
				// The Recommendation label is always written, even when the text after it is
				// empty.
				if (!string.IsNullOrEmpty(issue.Recommendation))
				{
					cell.Add(OfficeWordAPIUtil.CreateRun(issue.Recommendation));
				}
				AddLineBreak(cell);
				AddLineBreak(cell);
				cell.Add(OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S141", "Number Affected") + ": ", true));
				cell.Add(OfficeWordAPIUtil.CreateRun(cCurrCount.ToString() ?? ""));
				AddLineBreak(cell);

				ReportModernUtil.CreateRowReportModernization(new Paragraph[] { cell }, new []{100}, tbl);
			}
			doc.Body.Add(tbl);
		}

		/// <summary>
		/// Adds a run holding only a Break, giving a line break inside the same paragraph instead
		/// of starting a new one, so the whole issue stays in one table cell.
		/// </summary>
		static void AddLineBreak(Paragraph par)
		{
			Run run = OfficeWordAPIUtil.CreateRun("");
			run.Add(new Break());
			par.Add(run);
		}
	}
}
