/*
 * Builds a quarterly business review as a Word document by comparing an older assessment snapshot
 * with a newer one. GenerateQuarterlyBusinessReviewReportDocumentBytes wraps
 * GenerateQuarterlyBusinessReviewReportDocument. That method switches the thread culture to en-US,
 * sets up the page, headers and cover, writes the table of contents and then calls MainSection.
 * MainSection emits, in a fixed order, each top-level section the custom template includes:
 * introduction, previous quarter performance review, issues review, SWOT lists and an action plan
 * placeholder. A single NetworkQBRReportVariables instance carries the style, the template and the
 * section counters that every section method reads through NumDots and advances after writing its
 * heading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using Run = Independentsoft.Office.Word.Run;
using System.Threading;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using System.Globalization;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Qbr.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Util.CustomReports;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	/// <summary>
	/// Every member is static. Per-report state lives in the NetworkQBRReportVariables object
	/// passed between methods, except for alternateRowColor, which is a static field shared by all
	/// callers.
	/// </summary>
	public class NetworkQuarterlyBusinessReviewReport
	{
		/// <summary>
		/// Every IL8NHelper._getstring call in this class passes this value together with a key
		/// such as "S1" and an English default string. Changing it would change which localized
		/// string group all headings and texts come from.
		/// </summary>
		public const string category = "QuarterlyBusinessReviewReport";
		/// <summary>
		/// Holds a hex color string. Because it is public, static and reassigned on every run of
		/// GenerateQuarterlyBusinessReviewReportDocument from the report style, every caller in the
		/// process sees the value set by the most recent report build.
		/// </summary>
		public static string alternateRowColor = "FFFFDC";
		/// <summary>
		/// Convenience entry point that returns the finished .docx as a byte array. It creates a
		/// fresh variables object from the style and the optional template, where null means no
		/// customization. It lets the document method write into a MemoryStream and returns the
		/// stream contents. Any exception from generation propagates to the caller, so no partial
		/// byte array is returned.
		/// </summary>
		public static byte[] GenerateQuarterlyBusinessReviewReportDocumentBytes(Reports.Customization.ReportTheme theme, IReportStyle reportStyle, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, CustomReportTemplate passedCustomReportTemplate = null)
		{
			// The document is saved into this stream by doc.Save at the end of generation. ToArray
			// then returns exactly the bytes that were written, regardless of the stream's
			// internal buffer capacity.
			var stream = new MemoryStream();

			// A new variables object per call keeps section counters and template choices from one
			// report out of another. Only the static alternateRowColor field is shared between
			// calls.
			NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables = new NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables(reportStyle, passedCustomReportTemplate);

			GenerateQuarterlyBusinessReviewReportDocument(theme, reportStyle, stream, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, survey, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet, classVariables);
			return stream.ToArray();
		}
		/// <summary>
		/// Writes the whole report to outStream. The call order is: stamp the run date on the
		/// styles, force en-US culture, configure portrait layout and header padding, create page
		/// section and styles, then add headers, cover, table of contents and main content.
		/// Trailing breaks are trimmed and the document is saved. Styles and the section must exist
		/// before any heading or paragraph is added, because the later calls refer to the "Heading
		/// 1/2/3" style names.
		/// </summary>
		public static void GenerateQuarterlyBusinessReviewReportDocument(Reports.Customization.ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
		{
			// Captured so the caller's culture can be put back once the document has been saved.
			var cur = Thread.CurrentThread.CurrentCulture;

			// Both the passed style and the style attached to newData get the run date from
			// newData, so dates formatted by either style refer to the current snapshot.
			reportStyle.SetRunDateAd(newData);
			newData.reportStyle.SetRunDateAd(newData); // added for getting in right time zone
			// From here on the report reads the style through classVariables rather than the
			// parameter. Section methods therefore see the same object that was configured here.
			classVariables._reportStyle = reportStyle;
			// Overwrites the static default with the style's color before any tables are built, so
			// every table in this report uses the style's value.
			alternateRowColor = classVariables._reportStyle.GetAlternateRowColor();


			try
			{
				// Fixes number and date formatting for the rest of generation. For example,
				// ToString("0.00") on 85.5 yields "85.50" rather than a comma-decimal form on
				// machines set to other cultures, and the trend strings built from decimal
				// subtraction use the same separator.
				Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
				// The report is always laid out in portrait. This matches the portrait page size
				// assigned to the section below and the 350×325 and 640×375 chart scaling used
				// later.
				classVariables._reportStyle.IsLandscape = false;
				classVariables._reportStyle.HeaderPadding=(float)(1.125 * 72);
				OfficeWordAPIUtil office = new OfficeWordAPIUtil(theme);
				var chartsAndGraphs = new ChartsAndGraphs(theme);
				var doc = new WordDocument();

				// Margins come from the shared helper rather than the style, while the page size
				// comes from the style. The section is attached to the body before any content is
				// added.
				var margin = OfficeWordAPIUtil.Margins;
				var section = new Section();                section.PageMargins = margin;
                section.PageSize = reportStyle.GetPortraitPageSize();
				doc.Body.Section = section;
				// Style definitions and the list style are created before any AddParagraphStyle
				// call, because those calls refer to heading styles by name and the SWOT lists
				// rely on list formatting.
				doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
				OfficeWordAPIUtil.CreateListStyle(doc);
				// The template can rename the running header title. Without an override, the
				// localized "Quarterly Business Review" string is used. The same pattern is
				// applied to the assessment text on the next line.
				string headerTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Header Title", IL8NHelper._getstring(category,"S1","Quarterly Business Review"));
				string headerAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Header Assessment Text", IL8NHelper._getstring(category,"S2","NETWORK ASSESSMENT"));
				classVariables._reportStyle.SetHeadersAndFooters(doc , headerTitle, headerAssessmentText);

				// Cover page texts use template keys separate from the header keys, so the cover
				// and the page header can be customized independently even though both default to
				// the S1 string.
				string titlePageTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Cover Page Title", IL8NHelper._getstring(category,"S1","Quarterly Business Review"));
				string titlePageAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Cover Page Assessment Text", IL8NHelper._getstring(category,"S3", "Network Assessment"));
				// The order matters to the cover builder: the assessment text comes first and the
				// title second, and AddCoverTable on the next line reads this list.
				classVariables._reportStyle.ReportName = new List<string>{titlePageAssessmentText, titlePageTitle};

				// Fixed front-matter order: cover table, page break, table of contents (which ends
				// with its own page break), then the numbered main sections.
				classVariables._reportStyle.AddCoverTable(doc);
				OfficeWordAPIUtil.AddPageBreak(doc);
				TableOfContents(doc, classVariables);
				MainSection(ref doc, ref classVariables, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, survey, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);
				// Each top-level section adds a page break unless it is the last included one.
				// This call removes any page breaks or blank paragraphs still left at the end
				// before saving.
				OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
				doc.Save(outStream);

			}
			catch (Exception ex)
			{
				// Any failure during building or saving is written to the console and then
				// rethrown to the caller.
				Console.WriteLine(ex.ToString());
				throw ex;
			}
			// Puts back the culture captured at the start of the method.
			Thread.CurrentThread.CurrentCulture = cur;
		}
        /// <summary>
        /// Writes the numbered top-level sections. Each block checks the template with
        /// IncludeSection, adds a bookmark, writes the section, increments sectionCount and adds a
        /// page break unless the block is the template's last included section. For example, if
        /// only Introduction and SWOT Analysis are included, they are numbered "1 - " and "2 - "
        /// and no break follows SWOT. Counters are reset first because TableOfContents may have
        /// changed them.
        /// </summary>
        public static void MainSection(ref WordDocument doc, ref NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables, AssessmentData oldData, AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey survey, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            // The returned id is compared against the literal section ids below, so the page-break
            // checks only work when the template uses exactly these id strings.
            string lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);
            classVariables.sectionCount = 1;
            classVariables.sectionSubcount = 1;
            classVariables.sectionTertiaryCount = 1;

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Introduction"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Introduction", IL8NHelper._getstring(category, "S5", "Introduction"));
                string defaultSectionText = "";
                string sectionText = "";

				// The bookmark name is built from the localized default title, not the template's
				// custom title, so renaming the section in the template does not change the
				// bookmark name.
				OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S5", "Introduction"), doc, null, null);
                // With sectionCount at 1 this produces the heading "1 - Introduction", or "1 - "
                // followed by the custom title.
                OfficeWordAPIUtil.AddParagraphStyle(doc, (NumDots(classVariables.sectionCount) + sectionTitle), "Heading 1");
                OfficeApiUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = IL8NHelper._getstring(category,"S14","Understanding business requirements and aligning them with the correct Information Technology plans is critical to getting the best return on your investment. This is true whether the objective is to enhance productivity, meet regulatory compliance or just to maintain current systems and achieve lower cost of ownership.");
                // The template may replace the default paragraph. The result is written
                // unconditionally with AddParagraph, unlike most sub-sections, which use the
                // NotNullEmpty helper.
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Introduction", defaultSectionText);

                OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Paragraphs 2 to 5 can each be switched off on their own. Paragraphs 1 to 4 are
                // each followed by one empty paragraph; paragraph 5 is not, so the section ends
                // directly on its text.
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P2"))
                {
                    defaultSectionText = IL8NHelper._getstring(category,"S15","We do not believe technology should drive your decisions. Rather, our approach to IT initiatives for your business is to focus on aligning business needs with IT. We believe the business need once identified, will drive the IT process. Through our consultative approach, IT goals and initiatives become apparent and form the basis for your IT road map.");
                    sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P2", defaultSectionText);

                    OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P3"))
                {
                    defaultSectionText = IL8NHelper._getstring(category,"S16", "With our combined technology and business focus, we will help you identify the right technology solutions that can deliver high value while controlling costs. We also want to ensure that we are meeting our commitments to your organization and scheduling future services to conform to agreed objectives.");
                    sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P3", defaultSectionText);

                    OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P4"))
                {
                    defaultSectionText = IL8NHelper._getstring(category,"S17","On a quarterly basis your plan is reviewed and updated, as necessary, to address new business situations.  We also provide an analysis of current system health and go over the status of any open projects. Your staff and our team examine IT items in detail, one by one. Projects timelines and budgets are discussed; audit and compliance issues are addressed as well as service level items. Follow up action items are then defined and delegated.");
                    sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P4", defaultSectionText);

                    OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Intro P5"))
                {
                    defaultSectionText = IL8NHelper._getstring(category,"S18","The Quarterly Business Review helps make sure that your IT business objectives are managed more effectively and expectations properly set.");
                    sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Intro P5", defaultSectionText);

                    OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
                }
                // sectionCount only advances when a section is actually written. This keeps the
                // numbering contiguous when the template leaves sections out.
                classVariables.sectionCount++;
                if (!lastIncludedSectionId.Equals("Introduction")) OfficeWordAPIUtil.AddPageBreak(doc);
            }
            
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Previous Quarter Performance Review"))
            {
                // Sub-numbering restarts at 1 so Key Metrics becomes "n.1". Key Metrics and
                // Documentation of Changes read this counter through NumDots.
                classVariables.sectionSubcount = 1;
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category,"S6", "PreviousQuarter"), doc, null, null);
                // The style is passed both directly and inside classVariables. The sub-methods use
                // the direct parameter for date formats and classVariables for chart quality and
                // template lookups.
                AddPreviousQuarterPerformanceReview(doc, oldData, newData, classVariables._reportStyle, savedServices, classVariables);
                classVariables.sectionCount++;
                if (!lastIncludedSectionId.Equals("Previous Quarter Performance Review")) OfficeWordAPIUtil.AddPageBreak(doc);
            }
            
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Issues Review"))
            {
                // As in every block below, the bookmark is added before the section writer adds
                // its heading. The bookmark name is again the localized default rather than the
                // template title.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category,"S8","Issues"), doc, null, null);
                // The issues review receives both snapshots, both scan sets and both exception
                // worksheets, because it matches previous issues against current ones.
                AddIssuesReview(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, classVariables._reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet, classVariables);
                classVariables.sectionCount++;
                if (!lastIncludedSectionId.Equals("Issues Review")) OfficeWordAPIUtil.AddPageBreak(doc);
            }
            
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "SWOT Analysis"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category,"S10","Swot"), doc, null, null);
                // Only the survey is needed for the SWOT section; its key points supply all four
                // lists.
                AddSwot(doc, survey, classVariables);
                classVariables.sectionCount++;
                if (!lastIncludedSectionId.Equals("SWOT Analysis")) OfficeWordAPIUtil.AddPageBreak(doc);
            }
            
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Action Plan"))
            {
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category,"S12","ActionPlan"), doc, null, null);
                // The action plan needs no assessment data; it writes fixed text plus a
                // highlighted placeholder line.
                AddActionPlan(doc, classVariables);
                classVariables.sectionCount++; 
                if (!lastIncludedSectionId.Equals("Action Plan")) OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }
		/// <summary>
		/// Builds the four-column Key Metrics table: a label column, then Current, Previous and
		/// Trend. Two header rows hold the column names and the two run dates. Group rows (Total
		/// Computers, Total Users) have empty value cells and no trend coloring. Each indented data
		/// row and each coverage row gets its trend cell colored from the formatted difference.
		/// </summary>
		private static void AddPreviousQuarterKeyMetricsAchieved(WordDocument doc, AssessmentData oldData, AssessmentData newData, IReportStyle reportStyle, string[] savedServices, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
		{
			string defaultSectionTitle = IL8NHelper._getstring(category,"S20","Key Metrics");
			string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Key Metrics", defaultSectionTitle);
			// For example, sectionCount 2 and sectionSubcount 1 give the heading "2.1 - Key
			// Metrics".
			OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
			// The fixed bookmark name "KeyMetrics" does not depend on localization or on the
			// template title.
			OfficeWordAPIUtil.AddBookmark("KeyMetrics", doc, null, null);
			OfficeWordAPIUtil.AddEmptyParagraph(doc);

            string defaultSectionText = "";
            // The default is empty, so any text written here comes from the template's "Key
            // Metrics" entry.
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Key Metrics", defaultSectionText);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            Table keyMetricsTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 25, 25, 25, 25 };

            // The first header row has a blank label column; Current, Previous and Trend are
            // centered over the value columns.
            Paragraph[] headerRow = new Paragraph[4];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S21","Current"), HorizontalAlignmentType.Center, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S22","Previous"), HorizontalAlignmentType.Center, true);
            headerRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S23","Trend"), HorizontalAlignmentType.Center, true);
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, sizes, "", keyMetricsTable);

            // The second header row places each snapshot's run date, formatted with the style's
            // DateFormat, under its column. Current always refers to newData and Previous to
            // oldData.
            Paragraph[] headerRow2 = new Paragraph[4];
            headerRow2[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true);
            headerRow2[1] = OfficeWordAPIUtil.CreateParagraph(newData.runDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true);
            headerRow2[2] = OfficeWordAPIUtil.CreateParagraph(oldData.runDate.ToString(reportStyle.DateFormat), HorizontalAlignmentType.Center, true);
            headerRow2[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true);
            OfficeWordAPIUtil.CreateHeaderRow(headerRow2, sizes, "", keyMetricsTable);


            // Summary information is read once per snapshot and reused for the computer and user
            // counts below.
            var newSummary = newData.GetSummaryInformation();
            var oldSummary = oldData.GetSummaryInformation();

            // "Active" figures are the summary's counts of computers and enabled users with a
            // login in the last 30 days, taken from each snapshot.
            int newActiveComputerCount = newSummary.computersLoginWithinLast30Days;
            int previousActiveComputerCount = oldSummary.computersLoginWithinLast30Days;

            int newLoginWithin30DaysCount = newSummary.usersEnabledLoginWithinLast30Days;
            int previousLoginWithin30DaysCount = oldSummary.usersEnabledLoginWithinLast30Days;

            // Both snapshots are measured against the same savedServices list, so the antivirus
            // coverage comparison uses one set of services for both.
            decimal newAntiVirusCoveragePercentage = newData.GetAntiVirusCoveragePercentage(savedServices);
            decimal previousAntiVirusCoveragePercentage = oldData.GetAntiVirusCoveragePercentage(savedServices);

            decimal newBackupCoveragePercentage = newData.GetBackupCoveragePercentage();
            decimal previousBackupCoveragePercentage = oldData.GetBackupCoveragePercentage();

            decimal newPatchCoveragePercentage = newData.GetPatchCoveragePercentage();
            decimal previousPatchCoveragePercentage = oldData.GetPatchCoveragePercentage();


            // Each trend is new minus previous, converted to text and then passed to FormatDiff.
            // For example, 42 active computers now and 38 before give "4"; 35 and 38 give "-3".
            string computerTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newActiveComputerCount - previousActiveComputerCount).ToString());
            string totalComputersTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newSummary.computersTotal - oldSummary.computersTotal).ToString());
            string loginWithin30DaysTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newLoginWithin30DaysCount - previousLoginWithin30DaysCount).ToString());
            // Total users are enabled plus disabled. For example, 50+5 now and 48+4 before give
            // 55-52, which is sent as "3".
            string totalUsersTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newSummary.usersEnabled + newSummary.usersDisabled - (oldSummary.usersEnabled + oldSummary.usersDisabled)).ToString());

            // Percentage trends subtract the decimals directly and append "%" without a fixed
            // format. For example, 92.5 and 90.25 give "2.25%", while the value columns below
            // always show two decimals.
            string antiVirusTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newAntiVirusCoveragePercentage - previousAntiVirusCoveragePercentage).ToString() + "%");
            string backupTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newBackupCoveragePercentage - previousBackupCoveragePercentage).ToString() + "%");
            string patchTrendDifference = NetworkQuarterlyBusinessReviewReport2.FormatDiff((newPatchCoveragePercentage - previousPatchCoveragePercentage).ToString() + "%");

            // Group header row: the label sits in the first cell and the three value cells are
            // empty paragraphs, so the table stays rectangular.
            Row row = new Row();
            Cell rowC = new Cell();
            Cell rowD = new Cell();
            Cell rowE = new Cell();
            Cell rowF = new Cell();
            rowC.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S24","Total Computers"), HorizontalAlignmentType.Justify, true, false, false));
            rowD.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            rowE.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            rowF.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            row.Add(rowC);
            row.Add(rowD);
            row.Add(rowE);
            row.Add(rowF);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, row, 1);


            Row dataRow1 = new Row();
            Cell rowC1 = new Cell();
            Cell rowC2 = new Cell();
            Cell rowC3 = new Cell();
            Cell rowC4 = new Cell();
            // The leading tab indents the data row label under its group header.
            rowC1.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category,"S99","Active Computers"), HorizontalAlignmentType.Justify, true, false, false));
            rowC2.Add(OfficeWordAPIUtil.CreateParagraph(newActiveComputerCount.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowC3.Add(OfficeWordAPIUtil.CreateParagraph(previousActiveComputerCount.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowC4.Add(OfficeWordAPIUtil.CreateParagraph(computerTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            dataRow1.Add(rowC1);
            dataRow1.Add(rowC2);
            dataRow1.Add(rowC3);
            dataRow1.Add(rowC4);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, dataRow1, 1);
            // Coloring happens after the row has been added, using the same string that is shown
            // in the cell, so the color follows the formatted difference.
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowC4, computerTrendDifference);

            Row dataRow2 = new Row();
            Cell rowD1 = new Cell();
            Cell rowD2 = new Cell();
            Cell rowD3 = new Cell();
            Cell rowD4 = new Cell();
            rowD1.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category,"S100","All Computers"), HorizontalAlignmentType.Justify, true, false, false));
            // "All Computers" shows the total computer count from each summary, in contrast with
            // the 30-day active count in the row above.
            rowD2.Add(OfficeWordAPIUtil.CreateParagraph(newSummary.computersTotal.ToString(), HorizontalAlignmentType.Center, false, false, false));
            rowD3.Add(OfficeWordAPIUtil.CreateParagraph(oldSummary.computersTotal.ToString(), HorizontalAlignmentType.Center, false, false, false));
            rowD4.Add(OfficeWordAPIUtil.CreateParagraph(totalComputersTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            dataRow2.Add(rowD1);
            dataRow2.Add(rowD2);
            dataRow2.Add(rowD3);
            dataRow2.Add(rowD4);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, dataRow2, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowD4, totalComputersTrendDifference);


            // The second group header mirrors the computers one: only the label cell has text.
            Row row2 = new Row();
            Cell row2c = new Cell();
            Cell row2d = new Cell();
            Cell row2e = new Cell();
            Cell row2f = new Cell();
            row2c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S25","Total Users"), HorizontalAlignmentType.Justify, true, false, false));
            row2d.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            row2e.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            row2f.Add(OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false));
            row2.Add(row2c);
            row2.Add(row2d);
            row2.Add(row2e);
            row2.Add(row2f);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, row2, 1);


            Row dataRow3 = new Row();
            Cell rowE1 = new Cell();
            Cell rowE2 = new Cell();
            Cell rowE3 = new Cell();
            Cell rowE4 = new Cell();
            rowE1.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category,"S101","Active Users"), HorizontalAlignmentType.Justify, true, false, false));
            rowE2.Add(OfficeWordAPIUtil.CreateParagraph(newLoginWithin30DaysCount.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowE3.Add(OfficeWordAPIUtil.CreateParagraph(previousLoginWithin30DaysCount.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowE4.Add(OfficeWordAPIUtil.CreateParagraph(loginWithin30DaysTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            dataRow3.Add(rowE1);
            dataRow3.Add(rowE2);
            dataRow3.Add(rowE3);
            dataRow3.Add(rowE4);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, dataRow3, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowE4, loginWithin30DaysTrendDifference);


            Row dataRow4 = new Row();
            Cell rowF1 = new Cell();
            Cell rowF2 = new Cell();
            Cell rowF3 = new Cell();
            Cell rowF4 = new Cell();
            rowF1.Add(OfficeWordAPIUtil.CreateParagraph("\t" + IL8NHelper._getstring(category,"S102","All Users"), HorizontalAlignmentType.Justify, true, false, false));
            rowF2.Add(OfficeWordAPIUtil.CreateParagraph((newSummary.usersEnabled + newSummary.usersDisabled).ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowF3.Add(OfficeWordAPIUtil.CreateParagraph((oldSummary.usersEnabled + oldSummary.usersDisabled).ToString() ?? "", HorizontalAlignmentType.Center, false, false, false));
            rowF4.Add(OfficeWordAPIUtil.CreateParagraph(totalUsersTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            dataRow4.Add(rowF1);
            dataRow4.Add(rowF2);
            dataRow4.Add(rowF3);
            dataRow4.Add(rowF4);


            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, dataRow4, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowF4, totalUsersTrendDifference);


            Row row4 = new Row();
            Cell rowG = new Cell();
            Cell rowG1 = new Cell();
            Cell rowG2 = new Cell();
            Cell rowG3 = new Cell();
            rowG.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S26","Total Active Anti-Virus Coverage"), HorizontalAlignmentType.Justify, true, false, false));
            // The "0.00" format always gives two decimals, for example 87.5 becomes "87.50%",
            // under the en-US culture set at the start of generation.
            rowG1.Add(OfficeWordAPIUtil.CreateParagraph((newAntiVirusCoveragePercentage.ToString("0.00") + "%"), HorizontalAlignmentType.Center, false, false, false));
            rowG2.Add(OfficeWordAPIUtil.CreateParagraph((previousAntiVirusCoveragePercentage.ToString("0.00") + "%"), HorizontalAlignmentType.Center, false, false, false));
            rowG3.Add(OfficeWordAPIUtil.CreateParagraph(antiVirusTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            row4.Add(rowG);
            row4.Add(rowG1);
            row4.Add(rowG2);
            row4.Add(rowG3);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, row4, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowG3, antiVirusTrendDifference);


            Row row5 = new Row();
            Cell rowH = new Cell();
            Cell rowH1 = new Cell();
            Cell rowH2 = new Cell();
            Cell rowH3 = new Cell();
            rowH.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S27","Backup Coverage"), HorizontalAlignmentType.Justify, true, false, false));
            // Backup coverage takes no services list, unlike antivirus coverage; each snapshot
            // computes its own percentage.
            rowH1.Add(OfficeWordAPIUtil.CreateParagraph(newBackupCoveragePercentage.ToString("0.00") + "%", HorizontalAlignmentType.Center, false, false, false));
            rowH2.Add(OfficeWordAPIUtil.CreateParagraph(previousBackupCoveragePercentage.ToString("0.00") + "%", HorizontalAlignmentType.Center, false, false, false));
            rowH3.Add(OfficeWordAPIUtil.CreateParagraph(backupTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            row5.Add(rowH);
            row5.Add(rowH1);
            row5.Add(rowH2);
            row5.Add(rowH3);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, row5, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowH3, backupTrendDifference);


            Row row6 = new Row();
            Cell rowI = new Cell();
            Cell rowI1 = new Cell();
            Cell rowI2 = new Cell();
            Cell rowI3 = new Cell();
            rowI.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S28","Patch Coverage"), HorizontalAlignmentType.Justify, true, false, false));
            rowI1.Add(OfficeWordAPIUtil.CreateParagraph(newPatchCoveragePercentage.ToString("0.00") + "%", HorizontalAlignmentType.Center, false, false, false));
            rowI2.Add(OfficeWordAPIUtil.CreateParagraph(previousPatchCoveragePercentage.ToString("0.00") + "%", HorizontalAlignmentType.Center, false, false, false));
            rowI3.Add(OfficeWordAPIUtil.CreateParagraph(patchTrendDifference, HorizontalAlignmentType.Center, false, false, false));
            row6.Add(rowI);
            row6.Add(rowI1);
            row6.Add(rowI2);
            row6.Add(rowI3);
            OfficeWordAPIUtil.AddRowToTable(keyMetricsTable, row6, 1);
            NetworkQuarterlyBusinessReviewReport2.TrendCellColor(rowI3, patchTrendDifference);

			// Text size is applied to the whole finished table just before it is appended, so
			// every row added above is covered.
			OfficeWordAPIUtil.TableTextSize(keyMetricsTable);
			doc.Body.Add(keyMetricsTable);
        }
        /// <summary>
        /// Lists computer changes in three columns (25/25/50): all added computers first, then all
        /// removed ones. The Type column shows each computer's osBestValue and Detail shows its
        /// name. When both lists are empty, only the header row is produced; no placeholder row is
        /// added here.
        /// </summary>
        private static void AddChangedComputersTable(WordDocument doc, List<Computer> addedComputers, List<Computer> removedComputers)
        {
            Table computerKeyMetricsTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 25, 25, 50 };

            Paragraph[] headerRow = new Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S29","Action"), HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S30","Type"), HorizontalAlignmentType.Justify, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S31","Detail"), HorizontalAlignmentType.Justify, true);

            // Named arguments make clear that no classification text is given for the header row.
            OfficeWordAPIUtil.CreateHeaderRow(headerRow: headerRow, sizes: sizes, classification: "", table: computerKeyMetricsTable);

            foreach(Computer c in addedComputers)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S32","ADDED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(c.osBestValue, HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(c.Name, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, computerKeyMetricsTable); 
            }

            foreach (Computer c in removedComputers)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S33","REMOVED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(c.osBestValue, HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(c.Name, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, computerKeyMetricsTable);
            }

			OfficeWordAPIUtil.TableTextSize(computerKeyMetricsTable);
			doc.Body.Add(computerKeyMetricsTable);
        }
        /// <summary>
        /// Same layout as the computers table, but the Type column is always the localized
        /// "Printer" and Detail shows the printer name. Added rows come before removed rows.
        /// </summary>
        private static void AddChangedPrintersTable(WordDocument doc, List<SqlPrinter> addedPrinters, List<SqlPrinter> removedPrinters)
        {
            Table printerKeyMetricsTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 25, 25, 50 };

            Paragraph[] headerRow = new Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S29","Action"), HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S30","Type"), HorizontalAlignmentType.Justify, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S31","Detail"), HorizontalAlignmentType.Justify, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerRow: headerRow, sizes: sizes, classification: "", table: printerKeyMetricsTable);

            foreach (SqlPrinter p in addedPrinters)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S32","ADDED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S34","Printer"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(p.Name, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, printerKeyMetricsTable);
            }

            foreach (SqlPrinter p in removedPrinters)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S33","REMOVED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S34","Printer"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(p.Name, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, printerKeyMetricsTable);
            }

			OfficeWordAPIUtil.TableTextSize(printerKeyMetricsTable);
			doc.Body.Add(printerKeyMetricsTable);
        }
        /// <summary>
        /// Builds the user and access change table. Rows appear in this order: added users,
        /// disabled users, modified security groups, deleted users. Each user row shows the display
        /// name; each group row shows the group name followed by its membership changes.
        /// </summary>
        private static void AddChangedUsersTable(WordDocument doc, List<User> addedUsers, List<User> removedUsers, List<Group> changedGroups, List<User> disabledUsers)
        {
            Table userKeyMetricsTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 25, 25, 50 };

            Paragraph[] headerRow = new Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S29","Action"), HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S30","Type"), HorizontalAlignmentType.Justify, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S31","Detail"), HorizontalAlignmentType.Justify, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerRow: headerRow, sizes: sizes, classification: "", table: userKeyMetricsTable);

            //added users
            foreach (User u in addedUsers)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S32","ADDED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S36","User"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, userKeyMetricsTable);
            }

            //disabled users
            foreach (User u in disabledUsers)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S35","DISABLED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S36","User"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, userKeyMetricsTable);
            }


            //changed groups
            foreach (Group g in changedGroups)
            {
                string groupValue = g.Name;
                // The group's previous snapshot comes from GetPreviousValue and is cast to Group.
                // Its Members collection is the baseline for both membership comparisons.
                Group gPrevious = (Group)g.GetPreviousValue();
                

                //check if new members still exist in the group vs previous
                StringBuilder newMembers = new StringBuilder();
                // Members present now but not in the previous snapshot are collected as display
                // names, each followed by a comma.
                foreach (User u in g.Members)
                {
                    if (!gPrevious.Members.Contains(u))
                    {
                        newMembers.Append(u.DisplayName).Append(",");
                    }
                }

                if (newMembers.Length > 0)
                {
                    // Shortening the builder by one character removes the final comma. For
                    // example, "UserA,UserB," becomes "UserA,UserB", and the cell becomes
                    // "GroupName(Added: UserA,UserB)".
                    newMembers.Length--;
                    groupValue = groupValue + "(" + IL8NHelper._getstring(category,"S37","Added") + ": " + newMembers.ToString() + ")";
                }

                //check if old members roles were removed compared to what is stored in the group now
                StringBuilder oldMembers = new StringBuilder();
                // This is the reverse comparison: previous members no longer in the group. Both
                // suffixes can appear together, as in "GroupName(Added: UserA)(Removed: UserB)".
                foreach (User u in gPrevious.Members)
                {
                    if (!g.Members.Contains(u))
                    {
                        oldMembers.Append(u.DisplayName).Append(",");
                    }
                }

                if (oldMembers.Length > 0)
                {
                    oldMembers.Length--;
                    groupValue = groupValue + "(" + IL8NHelper._getstring(category,"S38","Removed") + ": " + oldMembers.ToString() + ")";
                }

                // A group row is written even when neither suffix was added, in which case the
                // Detail cell holds only the group name.
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S39","MODIFIED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S40","Security Group"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(groupValue, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, userKeyMetricsTable);
            }


            //removed users
            foreach (User u in removedUsers)
            {
                Paragraph[] dataRow = new Paragraph[3];
                dataRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S41","DELETED"), HorizontalAlignmentType.Justify);
                dataRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S36","User"), HorizontalAlignmentType.Justify);
                dataRow[2] = OfficeWordAPIUtil.CreateParagraph(u.DisplayName, HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.CreateRow(dataRow, sizes, userKeyMetricsTable);
            }

			OfficeWordAPIUtil.TableTextSize(userKeyMetricsTable);
			doc.Body.Add(userKeyMetricsTable);
        }
        /// <summary>
        /// Lists every disk on the given computers whose GetPercentAvailable() is below 0.1, one
        /// row per disk, showing computer name, drive and available space with " GB" appended. A
        /// disk at 0.08 is listed, while one at exactly 0.1 is not. A computer with several low
        /// disks produces several rows.
        /// </summary>
        private static void AddAtRiskDrivesTable(WordDocument doc, List<Computer> computers)
        {
            Table drivesTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 25, 25, 50 };

            Paragraph[] headerRow = new Paragraph[3];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S42","Computer"), HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S43","Drive"), HorizontalAlignmentType.Justify, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S44","Space Available"), HorizontalAlignmentType.Justify, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerRow: headerRow, sizes: sizes, classification: "", table: drivesTable);

            foreach (Computer c in computers)
            {
                foreach(Disk d in c.Disks)
                {
                    if (d.GetPercentAvailable() < 0.1)
                    {
                        Paragraph[] dataRow = new Paragraph[3];
                        dataRow[0] = OfficeWordAPIUtil.CreateParagraph(c.Name, HorizontalAlignmentType.Justify);
                        dataRow[1] = OfficeWordAPIUtil.CreateParagraph(d.Drive, HorizontalAlignmentType.Justify);
                        dataRow[2] = OfficeWordAPIUtil.CreateParagraph(d.Avail + " GB", HorizontalAlignmentType.Justify);

                        OfficeWordAPIUtil.CreateRow(dataRow, sizes, drivesTable);
                    }
                }
            }

            // This runs after all rows are added, so the "no entries" row is only added when no
            // disk met the threshold.
            ComplianceHelper.AddNoEntriesRowToTableIfEmpty(doc, drivesTable);

			OfficeWordAPIUtil.TableTextSize(drivesTable);
			doc.Body.Add(drivesTable);
        }
        /// <summary>
        /// Builds the external speed table with columns 18/41/41. The "This Quarter" row shows the
        /// new min and max with an arrow and a color chosen from the matching delta. The "Previous
        /// Quarter" row shows the old values as plain text.
        /// </summary>
        private static void AddExternalSpeedTable(WordDocument doc, string newMax, string newMin, string oldMax, string oldMin, double minDelta, double maxDelta)
        {
            Table externalSpeedTable = OfficeWordAPIUtil.BasicTable();


            //set up info for table
            int[] sizes = { 18, 41, 41 };

            Paragraph[] headerRow = new Paragraph[3];
            // The top-left header cell is created from null text. The other two headers are Min
            // and Max, which fixes the column order of both data rows.
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(null, HorizontalAlignmentType.Justify, true);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S45","Min"), HorizontalAlignmentType.Justify, true);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S46","Max"), HorizontalAlignmentType.Justify, true);

            OfficeWordAPIUtil.CreateHeaderRow(headerRow: headerRow, sizes: sizes, classification: "", table: externalSpeedTable);

            Row row = new Row();
            Cell rowC = new Cell();
            Cell rowD = new Cell();
            Cell rowE = new Cell();
            rowC.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S47","This Quarter"), HorizontalAlignmentType.Justify, false, false, false));

            Paragraph rowD_para = new Paragraph();
            // A positive delta gives an up arrow. A delta of zero or below gives a down arrow, so
            // a minDelta of 0 is shown with a down arrow.
            if (minDelta > 0)
            {
                rowD_para = OfficeWordAPIUtil.UpArrow(newMin);
                rowD.Add(rowD_para);
            }
            else
            {
                rowD_para = OfficeWordAPIUtil.DownArrow(newMin);
                rowD.Add(rowD_para);
            }


            Paragraph rowE_para = new Paragraph();
            if (maxDelta > 0)
            {
                rowE_para = OfficeWordAPIUtil.UpArrow(newMax);
                rowE.Add(rowE_para);
            }
            else
            {
                rowE_para = OfficeWordAPIUtil.DownArrow(newMax);
                rowE.Add(rowE_para);
            }

            row.Add(rowC);
            row.Add(rowD);
            row.Add(rowE);

            OfficeWordAPIUtil.AddRowToTable(externalSpeedTable, row, 1);

            // Colors are applied after the row has been added to the table and use the same test
            // as the arrows: positive is green, zero or negative is red.
            if (minDelta > 0)
            {
                
                OfficeWordAPIUtil.SetCellTextColor(rowD, "green");
            }
            else
            {
                
                OfficeWordAPIUtil.SetCellTextColor(rowD, "red");
            }

            if (maxDelta > 0)
            {
                
                OfficeWordAPIUtil.SetCellTextColor(rowE, "green");
            }
            else
            {
                
                OfficeWordAPIUtil.SetCellTextColor(rowE, "red");
            }


            // Only the previous-quarter values are replaced with "0" when null; the current values
            // go to UpArrow/DownArrow as received.
            if (oldMax == null) oldMax = "0";
            if (oldMin == null) oldMin = "0";


            Paragraph[] dataRow2 = new Paragraph[3];
            dataRow2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S48","Previous Quarter"), HorizontalAlignmentType.Justify);
            // Previous values are prefixed with five spaces and centered.
            dataRow2[1] = OfficeWordAPIUtil.CreateParagraph("     " + oldMin, HorizontalAlignmentType.Center);
            dataRow2[2] = OfficeWordAPIUtil.CreateParagraph("     " + oldMax, HorizontalAlignmentType.Center);

            OfficeWordAPIUtil.CreateRow(dataRow2, sizes, externalSpeedTable);

			OfficeWordAPIUtil.TableTextSize(externalSpeedTable);
			doc.Body.Add(externalSpeedTable);
        }
        /// <summary>
        /// Writes "Documentation of Changes": a numbered heading, then six sub-sections the
        /// template can switch on or off individually: Computers, Printers, Users and Access,
        /// Storage, At Risk Drives and External Speed Analysis. Their Heading 3 titles are not
        /// numbered. All of them read from one QuarterlyChange computed from the two snapshots.
        /// </summary>
        private static void AddPreviousQuarterChanges(WordDocument doc, AssessmentData oldData, AssessmentData newData, IReportStyle reportStyle, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
        {
            string defaultSectionTitle = IL8NHelper._getstring(category,"S49","Documentation of Changes");
            string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Documentation of Changes", defaultSectionTitle);

            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
            OfficeWordAPIUtil.AddBookmark("DocChanges", doc, null, null);

            // DetermineChanges must run before any sub-section. It fills the added/removed lists,
            // the group changes, the storage dictionaries, the at-risk computers and the speed
            // values that the blocks below read.
            QuarterlyChange change = new QuarterlyChange();
            change.DetermineChanges(oldData, newData);
            var newSummary = newData.GetSummaryInformation();
            var oldSummary = oldData.GetSummaryInformation();

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string defaultSectionText = "";
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Documentation of Changes", defaultSectionText);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


            //analysis differences based on raw data
            #region ANALYZE COMPUTERS
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Computers"))
            {
                // The shared sectionTitle and sectionText variables are reassigned in each
                // sub-section, so every block looks up its own template key.
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Computers", IL8NHelper._getstring(category, "S50", "Computers"));
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddBookmark("Computers", doc, null, null);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Computers", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                //**********Text*****************
                Paragraph p = new Paragraph();
                Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S51","During the previous quarter") + " ", false);
                Run r2 = OfficeWordAPIUtil.CreateRun(change.AddedComputers.Count.ToString() + " " + IL8NHelper._getstring(category,"S52","computer(s) were added"), true, true, false);
                Run r3 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category,"S58","and") + " ", false);
                Run r4 = OfficeWordAPIUtil.CreateRun(change.RemovedComputers.Count.ToString() + " " + IL8NHelper._getstring(category,"S53","computer(s) were removed") + ".", true, true, false);
                p.Add(r1);
                p.Add(r2);
                p.Add(r3);
                p.Add(r4);
                doc.Body.Add(p);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //comparison graph

                List<int> intList = new List<int>();
                intList.Add(newSummary.computersTotal);
                intList.Add(oldSummary.computersTotal);

                List<string> stringList = new List<string>();
                stringList.Add(IL8NHelper._getstring(category,"S21","Current") + System.Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
                stringList.Add(IL8NHelper._getstring(category,"S22","Previous") + System.Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));

				// The chart quality picks the renderer. Legacy uses the fixed-size chart.
				// Standard2D and Transparent3D both use the bigger chart scaled to 350×325,
				// differing only in the boolean passed. If the quality matches none of the three,
				// no chart is added. Each bitmap is disposed after its paragraph is added.
				if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category,"S24","Total Computers"), intList, stringList);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Center));
					bmp.Dispose();
				}
				else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S24","Total Computers"), intList, stringList, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 350, 325, HorizontalAlignmentType.Center));
					bmp.Dispose();
				}
				else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S24","Total Computers"), intList, stringList, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 350, 325, HorizontalAlignmentType.Center));
					bmp.Dispose();
				}

				//add visual break
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                //changes table for added/removed computers
                AddChangedComputersTable(doc, change.AddedComputers, change.RemovedComputers);

                //add some space beteween sections
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }

			#endregion

			#region ANALYZE PRINTERS
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Printers"))
			{
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Printers", IL8NHelper._getstring(category,"S55","Printers"));
				OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddBookmark("Printers", doc, null, null);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Printers", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                //**********Text*****************
                if ((change.AddedPrinters.Count > 0) || (change.RemovedPrinters.Count > 0))
				{
					Paragraph p = new Paragraph();

					Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S51","During the previous quarter"), false);
					Run r2 = OfficeWordAPIUtil.CreateRun(" " + change.AddedPrinters.Count.ToString() + " " + IL8NHelper._getstring(category,"S57","printer(s) were added"), false, true, false);
					Run r3 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category,"S58","and") + " ", false);
					Run r4 = OfficeWordAPIUtil.CreateRun(change.RemovedPrinters.Count.ToString() + " " + IL8NHelper._getstring(category,"S59","printer(s) were removed") + ".", false, true, false);

					p.Add(r1);
					p.Add(r2);
					p.Add(r3);
					p.Add(r4);

					doc.Body.Add(p);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
					//comparison graph
					List<int> intList5 = new List<int>();
					// The chart compares the summaries' printer totals. These totals can show a
					// difference in size from the count of added and removed printers named in the
					// sentence.
					intList5.Add(newSummary.printers);
					intList5.Add(oldSummary.printers);

					List<string> stringList5 = new List<string>();
					stringList5.Add(IL8NHelper._getstring(category,"S21","Current") + System.Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
					stringList5.Add(IL8NHelper._getstring(category,"S22","Previous") + System.Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));


					if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category,"S60","Total Printers"), intList5, stringList5);
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp5, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}
					else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S60","Total Printers"), intList5, stringList5, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp5, 350, 325, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}
					else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S60","Total Printers"), intList5, stringList5, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp5, 350, 325, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}

					//changes table for added/removed printers
					AddChangedPrintersTable(doc, change.AddedPrinters, change.RemovedPrinters);
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S61","No printer changes occurred during the quarter"), HorizontalAlignmentType.Justify, false, true, false);
				}

				//add some space beteween sections
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			}
			#endregion

			#region ANALYZE USERS/ACCESS
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Users and Access"))
			{
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Users and Access", IL8NHelper._getstring(category,"S62","Users and Access"));
				OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddBookmark("UsersNAccess", doc, null, null);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Users and Access", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                // The decision is made from the added, disabled and removed user counts. Group
                // changes are not passed in, so they are only reported inside this branch.
                if (NetworkQuarterlyBusinessReviewReport2.ShouldOutputPreviousQuarterChangesAddedDisabledRemovedUsers(change.AddedUsers.Count, change.DisabledUsers.Count, change.RemovedUsers.Count))
				{
					Paragraph p = new Paragraph();

					Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S51","During the previous quarter"), false);
					Run r2 = OfficeWordAPIUtil.CreateRun(" " + change.AddedUsers.Count.ToString() + " " + IL8NHelper._getstring(category,"S56","user(s) were added"), true, true, false);
					Run r3 = OfficeWordAPIUtil.CreateRun(", ", false);
					Run r31 = OfficeWordAPIUtil.CreateRun(change.DisabledUsers.Count.ToString() + " " + IL8NHelper._getstring(category,"S63","user(s) were disabled"), true, true, false);
					Run r4 = OfficeWordAPIUtil.CreateRun(", " + IL8NHelper._getstring(category,"S58","and") + " ", false);
					Run r5 = OfficeWordAPIUtil.CreateRun(change.RemovedUsers.Count.ToString() + " " + IL8NHelper._getstring(category,"S64","user account(s) were deleted") + ".", true, true, false);

					p.Add(r1);
					p.Add(r2);
					p.Add(r3);
					p.Add(r31);
					p.Add(r4);
					p.Add(r5);

					// The group sentence is appended only when at least one group changed. For
					// example, two changed groups add "  Also, 2 change(s) in security group
					// (access) occurred."
					if (change.ChangedGroups.Count > 0)
					{
						Run r6 = OfficeWordAPIUtil.CreateRun("  " + IL8NHelper._getstring(category,"S65","Also") + ", ", false);
						Run r7 = OfficeWordAPIUtil.CreateRun(change.ChangedGroups.Count.ToString() + " " + IL8NHelper._getstring(category,"S66","change(s) in security group (access) occurred") + ".", true, true, false);
						p.Add(r6);
						p.Add(r7);
					}

					doc.Body.Add(p);

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					//comparison graph
					List<int> intList5 = new List<int>();
					// As in Key Metrics, the user total is enabled plus disabled for each
					// snapshot.
					intList5.Add(newSummary.usersEnabled + newSummary.usersDisabled);
					intList5.Add(oldSummary.usersEnabled + oldSummary.usersDisabled);

					List<string> stringList5 = new List<string>();
					stringList5.Add(IL8NHelper._getstring(category,"S21","Current") + System.Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat));
					stringList5.Add(IL8NHelper._getstring(category,"S22","Previous") + System.Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat));

					if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChart(IL8NHelper._getstring(category,"S25","Total Users"), intList5, stringList5);
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp5, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}
					else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S25","Total Users"), intList5, stringList5, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp5, 350, 325, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}
					else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
					{
						Bitmap bmp5 = ChartsAndGraphs.BarChartVerticalBarChartBigger(IL8NHelper._getstring(category,"S25","Total Users"), intList5, stringList5, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
						doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp5, 350, 325, HorizontalAlignmentType.Center));
						bmp5.Dispose();
					}

					OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

					//changes table for added/removed users
					AddChangedUsersTable(doc, change.AddedUsers, change.RemovedUsers, change.ChangedGroups, change.DisabledUsers);
				}
				else
				{
					OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category,"S67","No user and access changes occurred during the quarter"), HorizontalAlignmentType.Justify, false, true, false);
				}

				//add some space beteween sections
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

				// sectionTertiaryCount is incremented after the Users and Access block whether or
				// not changes were reported.
				classVariables.sectionTertiaryCount++;
			}

			#endregion

			#region ANALYZE STORAGE
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Storage"))
			{
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Storage", IL8NHelper._getstring(category,"S68","Storage"));
				OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
				OfficeWordAPIUtil.AddBookmark("Storage", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Storage", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                //comparison graph  
                List<string> categoryList = new List<string>
			        {
				        ">10% " + IL8NHelper._getstring(category,"S69","Available Space"),
				        "<10% " + IL8NHelper._getstring(category,"S69","Available Space"),
				        "<5% " + IL8NHelper._getstring(category,"S69","Available Space"),
				        "<1% " + IL8NHelper._getstring(category,"S69","Available Space")
			        };

				List<List<int>> seriesList = new List<List<int>>();
				// The first series comes from the previous snapshot's dictionary and the second
				// from the current one. All four keys must be present in both dictionaries, or the
				// indexer throws KeyNotFoundException.
				seriesList.Add(new List<int>
			        {
				        change.OldStorageChartDictionary[100],
				        change.OldStorageChartDictionary[10],
				        change.OldStorageChartDictionary[5],
				        change.OldStorageChartDictionary[1]
			        });
				seriesList.Add(new List<int>
			        {
				        change.NewStorageChartDictionary[100],
				        change.NewStorageChartDictionary[10],
				        change.NewStorageChartDictionary[5],
				        change.NewStorageChartDictionary[1]
			        });

				// The legend names the current snapshot first and the previous snapshot second,
				// each with its run date on a second line.
				List<string> legends = new List<string> { IL8NHelper._getstring(category,"S21","Current") + System.Environment.NewLine + newData.runDate.ToString(reportStyle.DateFormat), IL8NHelper._getstring(category,"S22","Previous") + System.Environment.NewLine + oldData.runDate.ToString(reportStyle.DateFormat) };

				var yAxis = "# " + IL8NHelper._getstring(category,"S98","of Drives");
				if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartInRow(IL8NHelper._getstring(category,"S70","Available Drive Space"), seriesList, categoryList, legends, yAxis);
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bmp, HorizontalAlignmentType.Justify));
					bmp.Dispose();
				}
				else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartInRowBigger(IL8NHelper._getstring(category,"S70","Available Drive Space"), seriesList, categoryList, legends, yAxis, false, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
					// The larger renderers are scaled to 640×375, wider than the 350×325
					// single-series charts, to fit four categories with two bars each.
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 375, HorizontalAlignmentType.Justify));
					bmp.Dispose();
				}
				else if (classVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
				{
					Bitmap bmp = ChartsAndGraphs.BarChartInRowBigger(IL8NHelper._getstring(category,"S70","Available Drive Space"), seriesList, categoryList, legends, yAxis, true, new ChartSettings(classVariables._reportStyle.GetAlphaValue()));
					doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(bmp, 640, 375, HorizontalAlignmentType.Justify));
					bmp.Dispose();
				}


				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
			}

			#endregion

			#region ANALYZE SPECIFIC DRIVES
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "At Risk Drives"))
			{
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "At Risk Drives", IL8NHelper._getstring(category,"S71","At Risk Drives"));
				// This sub-section adds an empty paragraph before its heading as well as after it,
				// unlike the other sub-sections.
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
				OfficeWordAPIUtil.AddBookmark("RDrives", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "At Risk Drives", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                // Only the computers QuarterlyChange marked as having at-risk drives are passed
                // in; the per-disk below-0.1 test is applied again inside the table method.
                AddAtRiskDrivesTable(doc, change.ComputersWithAtRiskDrives);

				//add some space beteween sections
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			}
			#endregion

			#region ANALYZE EXTERNAL SPEED
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "External Speed Analysis"))
			{
				
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "External Speed Analysis", IL8NHelper._getstring(category,"S72","External Speed Analysis"));
				OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
				OfficeWordAPIUtil.AddBookmark("ESpeed", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // This sub-section has a non-empty default text, so a disclaimer appears unless
                // the template overrides it.
                defaultSectionText = IL8NHelper._getstring(category,"S73","Please note that the external speed analysis is a point in time analysis and should only be used as a reference.");
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "External Speed Analysis", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The arguments follow the table method's parameter order exactly: new max, new
                // min, old max, old min, then the min delta before the max delta. Swapping any
                // pair would put values in the wrong column or color them from the wrong delta.
                AddExternalSpeedTable(doc, change.NewNdtMax, change.NewNdtMin, change.OldNdtMax, change.OldNdtMin, change.MinNdtDelta, change.MaxNdtDelta);
            }
			#endregion
			

		}


        /// <summary>
        /// Writes the numbered Heading 1 with an introductory paragraph, then Key Metrics and
        /// Documentation of Changes if the template includes them. Two empty paragraphs separate
        /// the intro from the first sub-section.
        /// </summary>
        private static void AddPreviousQuarterPerformanceReview(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData oldData, NetworkAssessment.SQLite.Data.AssessmentData newData, IReportStyle reportStyle, string[] savedServices, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
        {

			string defaultSectionTitle = IL8NHelper._getstring(category,"S7","Previous Quarter Performance Review");
			string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Previous Quarter Performance Review", defaultSectionTitle);

            OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount) + sectionTitle, "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string defaultSectionText = IL8NHelper._getstring(category,"S74","In this section, we will review key metrics and significant changes to the network.");
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Previous Quarter Performance Review", defaultSectionText);
            OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);


            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Key Metrics"))
			{
				AddPreviousQuarterKeyMetricsAchieved(doc, oldData, newData, reportStyle, savedServices, classVariables);
                // The sub-counter only advances after Key Metrics. With section 2, both parts give
                // "2.1" and "2.2"; without Key Metrics, Documentation of Changes becomes "2.1".
                classVariables.sectionSubcount++;
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
			}
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Documentation of Changes"))
			{
				AddPreviousQuarterChanges(doc, oldData, newData, reportStyle, classVariables);
			}
            
        }

        /// <summary>
        /// Picks and writes the status line for a previous issue. A missing current issue, or a
        /// current issue with a MitigationReason, means "No longer an issue". Otherwise the two
        /// issues' AdditionalInformationRuns counts, divided by 3 with integer division, are
        /// compared: a smaller current count means "improved", anything else means "still an
        /// issue".
        /// </summary>
        public static void AddAddressedIssueStatus(WordDocument doc, NetworkIssueDetail oldNid, NetworkAssessment.SQLite.Data.AssessmentData oldData, NetworkAssessment.SQLite.Data.AssessmentData newData, NetworkIssueDetail currentNid, string[] savedServices)
        {
            NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus issueStatus;
            var noLongerAnIssue = false;
            var notAnIssue = false;
            // When called from AddAddressedIssues, currentNid is either null or has an empty
            // MitigationReason, because issues with a reason are shown directly instead of getting
            // a status line.
            if (currentNid != null)
            {
                if (!string.IsNullOrEmpty(currentNid.MitigationReason))
                {
                    notAnIssue = true;
                }
                else
                {
                    // Integer division drops remainders. For example, 9 old runs and 6 current
                    // runs give 3 and 2, so the issue counts as improved; 7 runs would also count
                    // as 2.
                    var currentAddInfoLength = currentNid.AdditionalInformationRuns.Count / 3;
                    var oldAddInfoLength = oldNid.AdditionalInformationRuns.Count / 3;
                    // When the old issue carried a mitigation reason, its length is treated as 0.
                    // The "current < old" test then fails for any current count, so the status
                    // falls through to "still an issue".
                    if (!string.IsNullOrEmpty(oldNid.MitigationReason))
                    {
                        oldAddInfoLength = 0;
                    }
                    if (currentAddInfoLength < oldAddInfoLength)
                    {
                        noLongerAnIssue = true;
                    }
                }
            }
            else
            {
                // No longer an issue
                notAnIssue = true;
            }

            // Improved
            if (noLongerAnIssue)
            {
                issueStatus = NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.ImprovedIssue;
            }
            else if (notAnIssue)
            {
                // Resolved
                issueStatus = NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.NoLongerIssue;
            }
            else
            {
                // Still an issue
                issueStatus = NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.UnimprovedIssue;
            }
            // The paragraph starts with a "Status:" run followed by the chosen text. An empty
            // paragraph follows it to separate it from the next issue.
            var para = new Paragraph();
            var run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S75","Status") + ":  ", true, true, false);
            para.Add(run);
            switch (issueStatus)
            {
                case NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.NoLongerIssue:
                    var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S76","No longer an issue"), false, true, false);
                    para.Add(run1);
                    break;

                case NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.ImprovedIssue:
                    var run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S77","Still an issue but improved.  See Current Issues list."), false, true, false);
                    para.Add(run2);
                    break;

                case NetworkQuarterlyBusinessReviewReport2.PreviousIssueStatus.UnimprovedIssue:
                    var run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S78","Still an issue.  See Current Issues list."), false, true, false);
                    para.Add(run3);
                    break;
            }
            doc.Body.Add(para);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// For each issue found in the previous snapshot, finds the first current issue with the
        /// same IssueType. If that current issue has a MitigationReason, the current issue is
        /// printed; otherwise the old issue is printed followed by its status line. Both lists come
        /// from the same issue helper, each snapshot with its own exception worksheet.
        /// </summary>
        public static void AddAddressedIssues(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData oldData, NetworkAssessment.SQLite.Data.AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, Survey.Model.Survey oldSurvey, Survey.Model.Survey newSurvey, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            string titleAndColon = IL8NHelper._getstring(category,"S79","Previous Issue") + ":  ";
            // The old snapshot is paired with the old exception worksheet and the new snapshot
            // with the current one, so exceptions recorded for each period apply to that period's
            // issues.
            var oldIssues = NetworkAssessment.Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(oldData, oldIssueExceptionWorksheet, null, savedServices, reportParameterCollection);
            var newIssues = NetworkAssessment.Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(newData, issueExceptionWorksheet, null, savedServices, reportParameterCollection);
            foreach (var issue in oldIssues)
            {
                var oldNid = (issue as NetworkIssueDetail);
                NetworkIssueDetail currentNid = null;
                // The loop stops at the first match. If several current issues share an IssueType,
                // only the earliest one is compared.
                foreach (NetworkIssueDetail nid in newIssues)
                {
                    if (nid.IssueType == oldNid.IssueType)
                    {
                        currentNid = nid;
                        break;
                    }

                }

                if (oldNid != null)
                {
                    bool shouldShowCurrent = false;
                    // The current issue replaces the old one only when a match exists and its
                    // MitigationReason is non-empty.
                    if (oldNid != null && currentNid != null)
                    {
                        if (string.IsNullOrEmpty(currentNid.MitigationReason) == false)
                            shouldShowCurrent = true;

                    }
                    if (shouldShowCurrent)
                    {
                        //A technician has updated the status of the issue, so the current issue is shown
                        Issue.AddIssueParagraph(doc, currentNid, titleAndColon);
                        // Only this branch adds an empty paragraph here, because in the other
                        // branch AddAddressedIssueStatus ends with its own empty paragraph.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        Issue.AddIssueParagraph(doc, oldNid, titleAndColon);
                        AddAddressedIssueStatus(doc, oldNid, oldData, newData, currentNid, savedServices);
                    }

                }
            }

        }


        /// <summary>
        /// Lists every issue found for the current snapshot under the "Issue:" prefix, each
        /// followed by an empty paragraph. Issues come from the same helper AddAddressedIssues
        /// uses, with the current exception worksheet.
        /// </summary>
        private static void AddCurrentIssues(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData data, VulnerabilityScan vulnData, OpenVas5Scan[] scans, Survey.Model.Survey survey, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet)
        {
            string titleAndColon = IL8NHelper._getstring(category,"S80","Issue") + ":  ";
            var issues = NetworkAssessment.Reports.NetworkAssessmentReports.Util.NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(data, issueExceptionWorksheet, null, savedServices, reportParameterCollection);
            foreach (var issue in issues)
            {

                Issue.AddIssueParagraph(doc, issue, titleAndColon);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

		/// <summary>
		/// Writes the numbered Heading 1 for the issues review and then the Addressed Issues and
		/// Current Issues sub-sections, numbered n.1 and n.2. If one is excluded, the other becomes
		/// n.1. The sub-counters are reset here because the previous section may have advanced
		/// them.
		/// </summary>
		private static void AddIssuesReview(WordDocument doc, NetworkAssessment.SQLite.Data.AssessmentData oldData, NetworkAssessment.SQLite.Data.AssessmentData newData, VulnerabilityScan oldVulnData, VulnerabilityScan newVulnData, OpenVas5Scan[] oldScans, OpenVas5Scan[] newScans, IReportStyle reportStyle, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, Survey.Model.Survey issueExceptionWorksheet, Survey.Model.Survey oldIssueExceptionWorksheet, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
		{
			classVariables.sectionSubcount = 1;
			classVariables.sectionTertiaryCount = 1;

			string defaultSectionTitle = IL8NHelper._getstring(category,"S9","Issues Review");
			string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Issues Review", defaultSectionTitle);
			OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount) + sectionTitle, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);


            string defaultSectionText = "";
            string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Issues Review", defaultSectionText);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Addressed Issues"))
			{
				defaultSectionTitle = IL8NHelper._getstring(category,"S81","Addressed Issues");
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Addressed Issues", defaultSectionTitle);
				// Numbering uses the current top-level count. For example, with section 3, the
				// heading is "3.1 - Addressed Issues".
				OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
				OfficeWordAPIUtil.AddBookmark("AIssues", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Addressed Issues", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                // Both survey arguments are passed as null. The exception worksheets passed after
                // them are the ones AddAddressedIssues uses.
                AddAddressedIssues(doc, oldData, newData, oldVulnData, newVulnData, oldScans, newScans, null, null, reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
				classVariables.sectionSubcount++;
			}
			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Current Issues"))
			{
				defaultSectionTitle = IL8NHelper._getstring(category,"S82","Current Issues");
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Current Issues", defaultSectionTitle);
				OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
				OfficeWordAPIUtil.AddEmptyParagraph(doc);
				OfficeWordAPIUtil.AddBookmark("CIssues", doc, null, null);

                defaultSectionText = "";
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Current Issues", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                // Only current-snapshot data goes in; previous data is not needed to list current
                // issues.
                AddCurrentIssues(doc, newData, newVulnData, newScans, null, reportStyle, savedServices, reportParameterCollection, issueExceptionWorksheet, oldIssueExceptionWorksheet);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				classVariables.sectionSubcount++; 
			}
        }
        /// <summary>
        /// Groups the survey's key points into Strength, Weakness, Opportunity and Threat lists,
        /// then writes up to four numbered sub-sections in that order. Each sub-section lists its
        /// notes, or a "none identified" line when its list is empty. Sub-numbering skips omitted
        /// sub-sections, so with Weaknesses excluded, Opportunities becomes n.2.
        /// </summary>
        private static void AddSwot(WordDocument doc, Survey.Model.Survey data, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
        {
			classVariables.sectionSubcount = 1;
			classVariables.sectionTertiaryCount = 1;

			string defaultSectionTitle = IL8NHelper._getstring(category,"S11","SWOT Analysis");
			string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "SWOT Analysis", defaultSectionTitle);
			OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount) + sectionTitle, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			string defaultSectionText = IL8NHelper._getstring(category,"S83","We've conducted a review of your current strengths, weaknesses, opportunities and potential threats.  Understanding both your strengths and weaknesses can help us formulate an action plan that will allow us to improve the reliability and performance of your network.");
			string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "SWOT Analysis", defaultSectionText);
			OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);


			//Getting SWOT stuff setup
			var dict = new Dictionary<SurveyHelper.SwotType, List<Swot>>();
			// All four keys are added up front, so the indexer reads below always find a list,
			// even an empty one.
			dict.Add(SurveyHelper.SwotType.Opportunity, new List<Swot>());
			dict.Add(SurveyHelper.SwotType.Weakness, new List<Swot>());
			dict.Add(SurveyHelper.SwotType.Strength, new List<Swot>());
			dict.Add(SurveyHelper.SwotType.Threat, new List<Swot>());
			List<Swot> list = SurveyHelper.GetKeyPoints(data);

			// Each key point is added to at most one list, since its Type can equal only one of
			// the four values. A point whose Type is none of them is not shown.
			foreach (var swot in list)
			{
				if (swot.Type == SurveyHelper.SwotType.Strength)
				{
					dict[SurveyHelper.SwotType.Strength].Add(swot);
				}
				else if (swot.Type == SurveyHelper.SwotType.Opportunity)
				{
					dict[SurveyHelper.SwotType.Opportunity].Add(swot);
				}

				if (swot.Type == SurveyHelper.SwotType.Weakness)
				{
					dict[SurveyHelper.SwotType.Weakness].Add(swot);
				}
				if (swot.Type == SurveyHelper.SwotType.Threat)
				{
					dict[SurveyHelper.SwotType.Threat].Add(swot);
				}
			}

			string lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(classVariables.customReportTemplate);
            if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Strengths"))
            {
                defaultSectionTitle = IL8NHelper._getstring(category,"S84","Strengths");
                sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Strengths", defaultSectionTitle);
                OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
                OfficeWordAPIUtil.AddBookmark("Strengths", doc, null, null);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = IL8NHelper._getstring(category,"S85","These are the strengths we identified in your business.  These are both administrative and technical assets you have that you can build on.");
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Strengths", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                // Notes are written in the order GetKeyPoints returned them, one list paragraph
                // per note.
                for (var i = 0; i < dict[SurveyHelper.SwotType.Strength].Count; i++)
                {
                    var swot = dict[SurveyHelper.SwotType.Strength][i];
                    NetworkQuarterlyBusinessReviewReport2.AddListParagraph(swot.Note, 0, false, null, doc);
                }
                // The placeholder is only written when the list is empty, so a sub-section always
                // has at least one entry.
                if (dict[SurveyHelper.SwotType.Strength].Count == 0)
                {
                    NetworkQuarterlyBusinessReviewReport2.AddListParagraph(IL8NHelper._getstring(category,"S86","No strengths were identified"), 0, false, null, doc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				// Advancing after each included sub-section keeps the numbering contiguous:
				// Strengths n.1, Weaknesses n.2 and so on.
				classVariables.sectionSubcount++; 
			}

			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Weaknesses"))
			{
				defaultSectionTitle = IL8NHelper._getstring(category,"S87","Weaknesses");
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Weaknesses", defaultSectionTitle);
				OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
				OfficeWordAPIUtil.AddBookmark("Weaknesses", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = IL8NHelper._getstring(category,"S88","Weaknesses are areas where we have identified room for improvement.");
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Weaknesses", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                for (var i = 0; i < dict[SurveyHelper.SwotType.Weakness].Count; i++)
				{
					var swot = dict[SurveyHelper.SwotType.Weakness][i];
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(swot.Note, 0, false, null, doc);
				}
				if (dict[SurveyHelper.SwotType.Weakness].Count == 0)
				{
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(IL8NHelper._getstring(category,"S89","No weaknesses were identified"), 0, false, null, doc);
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				classVariables.sectionSubcount++; 
			}

			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Opportunities"))
			{
				defaultSectionTitle = IL8NHelper._getstring(category,"S90","Opportunities");
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Opportunities", defaultSectionTitle);
				OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
				OfficeWordAPIUtil.AddBookmark("Opportunities", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = IL8NHelper._getstring(category,"S91","These are potentials for improvements in your environment.  By leveraging opportunities, we can help you improve your infrastructure.");
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Opportunities", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                for (var i = 0; i < dict[SurveyHelper.SwotType.Opportunity].Count; i++)
				{
					var swot = dict[SurveyHelper.SwotType.Opportunity][i];
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(swot.Note, 0, false, null, doc);
				}
				if (dict[SurveyHelper.SwotType.Opportunity].Count == 0)
				{
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(IL8NHelper._getstring(category,"S92","No opportunities were identified"), 0, false, null, doc);
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				classVariables.sectionSubcount++; 
			}

			if (CustomReportHelperNA.IncludeSection(classVariables.customReportTemplate, "Threats"))
			{
				defaultSectionTitle = IL8NHelper._getstring(category,"S93","Threats");
				sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Threats", defaultSectionTitle);
				OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount, classVariables.sectionSubcount) + sectionTitle, "Heading 2");
				OfficeWordAPIUtil.AddBookmark("Threats", doc, null, null);
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                defaultSectionText = IL8NHelper._getstring(category,"S94","Threats are external dangers to your IT infrastructure. Some dangers are more immediate than others.");
                sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Threats", defaultSectionText);
                OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

                for (var i = 0; i < dict[SurveyHelper.SwotType.Threat].Count; i++)
				{
					var swot = dict[SurveyHelper.SwotType.Threat][i];
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(swot.Note, 0, false, null, doc);
				}
				if (dict[SurveyHelper.SwotType.Threat].Count == 0)
				{
					NetworkQuarterlyBusinessReviewReport2.AddListParagraph(IL8NHelper._getstring(category,"S95","No threats were identified"), 0, false, null, doc);
				}
				OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
				classVariables.sectionSubcount++; 
			}
		}
		/// <summary>
		/// Writes the numbered Action Plan heading and its intro text, then a yellow-highlighted
		/// "INSERT YOUR PROPOSED ACTION PLAN" line. No assessment data is read.
		/// </summary>
		private static void AddActionPlan(WordDocument doc, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
		{
			string defaultSectionTitle = IL8NHelper._getstring(category,"S13","Action Plan");
			string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(classVariables.customReportTemplate, "Action Plan", defaultSectionTitle);
			OfficeWordAPIUtil.AddParagraphStyle(doc, NumDots(classVariables.sectionCount) + sectionTitle, "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			string defaultSectionText = IL8NHelper._getstring(category,"S96","We propose the following action plan to address your current weaknesses and threats.");
			string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(classVariables.customReportTemplate, "Action Plan", defaultSectionText);
			// The intro is always written with AddParagraph, so a template override that is empty
			// still produces a paragraph here.
			OfficeWordAPIUtil.AddParagraph(doc, sectionText, HorizontalAlignmentType.Justify);
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);


			// The placeholder text is a single run inside its own paragraph, with the yellow
			// highlight set on the run.
			Run actionPlanLine = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category,"S97","INSERT YOUR PROPOSED ACTION PLAN"), false, false, false);
			actionPlanLine.HighlightColor = HighlightColor.Yellow;
			Paragraph p = new Paragraph();
			p.Add(actionPlanLine);
			doc.Body.Add(p);
		}
		/// <summary>
		/// Builds the heading number prefix. A level is printed whenever its value is above -1:
		/// NumDots(3) gives "3 - ", NumDots(3, 2) gives "3.2 - " and NumDots(3, 2, 1) gives "3.2.1
		/// - ". Zero is printed, so NumDots(3, 0) gives "3.0 - ". subCount2 does not depend on
		/// subCount, so NumDots(3, -1, 4) gives "3.4 - ".
		/// </summary>
		public static string NumDots(int count, int subCount = -1, int subCount2 = -1)
		{
			string ret = (count).ToString() ?? "";

			if (subCount > -1)
				ret += "." + subCount.ToString();

			if (subCount2 > -1)
				ret += "." + subCount2.ToString();

			ret += " - ";

			return ret;
		}
		/// <summary>
		/// Resets the counters, writes an unnumbered "Table of Contents" heading, lets the
		/// companion class's TableOfContentsNonmodernized fill in the entries using the same
		/// variables, and ends with a page break. MainSection resets the counters again afterwards,
		/// so counter changes made here do not affect body numbering.
		/// </summary>
		public static void TableOfContents(WordDocument doc, NetworkQuarterlyBusinessReviewReport2.NetworkQBRReportVariables classVariables)
		{
            classVariables.sectionCount = 1;
            classVariables.sectionSubcount = 1;
            classVariables.sectionTertiaryCount = 1;

			OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S4","Table of Contents"), "Heading 1");
			OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

			// The same classVariables instance is passed on, so the table of contents builder sees
			// the same custom template that MainSection will use.
			NetworkQuarterlyBusinessReviewReport2.TableOfContentsNonmodernized(doc, classVariables);

			OfficeWordAPIUtil.AddPageBreak(doc);//adding page break
		}
    }
}
